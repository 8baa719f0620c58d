using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Collections;
using System.Text;

namespace Prism.Runtime.Common.Win32
{
	public class HiPerfTimer
	{
		[DllImport("Kernel32.dll")]
		private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

		[DllImport("Kernel32.dll")]
		private static extern bool QueryPerformanceFrequency(out long lpFrequency);

		private long _startTime;	 // stores the high-res performance counter value
		private long _stopTime;		 // stores the high-res performance counter value 
		private long _freq;			 // stores the high performance counter frequency

		StringBuilder _log = new StringBuilder();
		Hashtable _durationTable = new Hashtable();
		ArrayList _keys = new ArrayList();

		public HiPerfTimer()
		{
			_startTime	= 0;
			_stopTime	= 0;
			if (QueryPerformanceFrequency(out _freq) == false)
			{		
				throw new Win32Exception();      // high-performance counter not supported
			
			}
		}	
		
		// start the timer
		public void Start()
		{
			Thread.Sleep(0);		 // let the thread sleep for 0 milliseconds to be in sync with the system time
			QueryPerformanceCounter(out _startTime);
		}

		// start the timer for a keyed duration
		public void Start(string key)
		{
			double duration = 0;
			_startTime	= 0;

			// makes sure there is a key
			if (_durationTable.ContainsKey(key) == false)
			{
				// adds the key
				_durationTable.Add(key, duration);
				_keys.Add(key);
			}

			// let the thread sleep for 0 milliseconds to be in sync with the system time
			Thread.Sleep(0);

			// get the counter
			QueryPerformanceCounter(out _startTime);
		}


		// stop the timer
		public void Stop()
		{
			QueryPerformanceCounter(out _stopTime);
		}

		public void Stop(string description, string key)
		{
			_stopTime	= 0;
			
			// get the counter
			QueryPerformanceCounter(out _stopTime);

			// log the timer
			_log.Append(description + " " + Duration.ToString());
					
			// gets the value of the time
			double val = (double) _durationTable[key];

			// adds up
			val += Duration;

			// sets the value
			_durationTable[key] = val;
		}

		// we want to know how long elapsed
		public double Duration
		{
			get 
			{
				return (double)(_stopTime - _startTime) / (double) _freq;
			}
		}

		// restart log
		public void RestartLog()
		{
			// starts a new log
			_log = new StringBuilder();
		}

		// prints the recorded durations
		public void PrintLog()
		{
			StringBuilder log = new StringBuilder();

			for (int i = 0; i < _keys.Count; i++)
			{
				log.Append(_keys[i].ToString() + ": " + _durationTable[_keys[i]].ToString());
				log.Append(" ");
			}

			_keys.Clear();
			_durationTable.Clear();

			System.Console.WriteLine(log.ToString());
		}

		public Hashtable DurationTable
		{
			get { 
				
				return _durationTable; 
			}
		}
	}
}
