/*
 * Named timers kept in static Hashtables keyed by string. StartTimer and CheckTimer measure
 * wall-clock time from DateTime.Now, and the TotalProcessorTime variants measure the process's CPU
 * time. The first exception while reading CPU time switches those variants to wall-clock timers
 * for the rest of the process. A key must therefore be started and checked through the same pair
 * of methods.
 */
using System;
using System.Collections;
using System.Diagnostics;

namespace Belmebex.GlobalUtil
{
	public class UtilTimer
	{
		#region Members Static

		private static Hashtable _timers;
		private static Hashtable _timersTotalProcessorTime;
		private static bool _timersTotalProcessorTime_Possible;

		#endregion

		#region Constructors

		public UtilTimer()
		{
		}

		static UtilTimer()
		{
			_timersTotalProcessorTime_Possible = true;

			_timers = new Hashtable();
			_timersTotalProcessorTime = new Hashtable();
		}

		#endregion

		#region Methods Public Static (originated: UtilVizualize.zip_FILES/rtsclient4.3b - SCStuff/PTimer.java)

        public static void StartTimer(string key)
        {
            if (!_timers.ContainsKey(key))
            {
                _timers.Add(key, null);
            }

            // Restarting an existing key overwrites its start time.
            _timers[key] = DateTime.Now;
        }

		/// <summary>
		/// Only wall-clock timers are looked up, so a key started as a CPU-time timer while CPU
		/// time works is not found.
		/// </summary>
		public static bool TimerExists(string key)
		{
			return _timers.ContainsKey(key);
		}

        public static void StartTimer_TotalProcessorTime(string key)
        {
            if (!_timersTotalProcessorTime_Possible)
            {
                StartTimer(key);
                return;
            }

            try
            {
                if (!_timersTotalProcessorTime.ContainsKey(key))
                {
                    _timersTotalProcessorTime.Add(key, null);
                }

                _timersTotalProcessorTime[key] = Process.GetCurrentProcess().TotalProcessorTime;
            }
            catch
            {   // verjetno mono... nema TotalProcessorTime
                _timersTotalProcessorTime_Possible = false;
                StartTimer(key);
            }
        }

		#endregion

		#region Methods Public Static (originated: UtilVizualize.zip_FILES/rtsclient4.3b - SCStuff/PTimer.java)

        public static TimeSpan CheckTimer(string key, bool outputToDebug)
        {
            // An unknown key makes the Hashtable return null, and the unboxing cast then throws
            // NullReferenceException.
            TimeSpan sp = DateTime.Now - (DateTime)_timers[key];

            return sp;
        }

        public static TimeSpan CheckTimer_TotalProcessorTime(string key, bool outputToDebug)
        {
            if (!_timersTotalProcessorTime_Possible)
                return CheckTimer(key, outputToDebug);

            try
            {
                // Any exception here, including one from an unknown key, also switches all later
                // CPU-time calls to wall-clock time.
                TimeSpan sp = Process.GetCurrentProcess().TotalProcessorTime - (TimeSpan)_timersTotalProcessorTime[key];

                return sp;
            }
            catch
            {   // verjetno mono... nema TotalProcessorTime
                _timersTotalProcessorTime_Possible = false;
                return CheckTimer(key, outputToDebug);
            }
        }

		#endregion
    }
}
