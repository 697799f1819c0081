/*
 * Lazily creates one shared EventLog wrapper whose Source is set once in the private constructor,
 * so every caller writes under the same source name.
 */
using System.Diagnostics;

namespace Belmebex.GlobalUtil 
{
	public class UtilEventLog
	{
		private static UtilEventLog _singleInstance;
		private EventLog _eventLog = new EventLog();

		public EventLog EventLog
		{
			get
			{
				return _eventLog;
			}
		}

		public static UtilEventLog GetInstance()
		{
			if ( _singleInstance == null )
			{
				_singleInstance = new UtilEventLog();
			}
			return _singleInstance;
		}

		private UtilEventLog() 
		{
			_eventLog.Source = "Belmebex";
		}
	}
}
