/*
 * A shared stopwatch based on DateTime.Now: StartTimer records the start, and each Stop method
 * returns the elapsed time as a string without resetting it.
 */
using System;

namespace Belmebex.GlobalUtil
{
	public class UtilTimeInterval
	{
		private static UtilTimeInterval _singleInstance;
		private DateTime _timer;

		public static UtilTimeInterval GetInstance()
		{
			if ( _singleInstance == null )
			{
				_singleInstance = new UtilTimeInterval();
			}
			return _singleInstance;
		}

		public UtilTimeInterval()
		{
		}

		public void StartTimer()
		{
			// Must run before any Stop call; otherwise the elapsed time is measured from
			// DateTime.MinValue.
			_timer = DateTime.Now;
		}
		public string StopTimerTotalMilliseconds()
		{
			TimeSpan ts = DateTime.Now - _timer;
			return ts.TotalMilliseconds.ToString();
		}
		public string StopTimerTicks()
		{
			TimeSpan ts = DateTime.Now - _timer;
			return ts.Ticks.ToString();
		}
	}
}
