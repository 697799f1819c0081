/*
 * Event arguments that carry a per-instance Hashtable, created empty, for arbitrary key-value
 * data.
 */
using System;
using System.Collections;

namespace Belmebex.GlobalUtil
{
	public class EventArgs : System.EventArgs
	{
        private Hashtable _data;
        public Hashtable Data
		{
			get
			{
				return _data;
			}
		}

		#region Constructor

		public EventArgs()
		{
			_data = new Hashtable();
		}

		#endregion
    }
}
