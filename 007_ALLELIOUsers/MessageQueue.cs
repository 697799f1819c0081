using System;
using System.Collections;
using System.Threading;
using System.Runtime.CompilerServices;

namespace Belmebex.GlobalUtil
{
	/// <summary>
	/// Represents a queue of messages, which are processed by a single thread to preserve the chronology of processing.
	/// </summary>
	public class MessageQueue
		: IDisposable
	{
		#region Members Static

		#endregion

		#region Members Instance

		/// <summary>
		/// The handler list is changed under the instance lock through the event accessors.
		/// </summary>
		private EventHandlerProcessObject _processMessage;
		private ArrayList _queue;
		private Thread _thread;
		
		private ThreadPriority _threadPriority;
		/// <summary>
		/// Signaled on each add, start and stop. One wake-up drains every queued message.
		/// </summary>
		private AutoResetEvent _switch;
		/// <summary>
		/// volatile so the worker sees a stop request set from another thread.
		/// </summary>
		private volatile bool _endThread;

		#endregion

		#region Properties

		/// <summary>
		/// Current number of messages in MessageQueue.
		/// </summary>
		public int Count
		{
			get
			{
				return _queue.Count;
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// A delegate to process a single object in a separate thread.
		/// </summary>
		public delegate void EventHandlerProcessObject(object obj);

		/// <summary>
		/// An event occurs when a message needes to be processed. 
		/// </summary>
		public event MessageQueue.EventHandlerProcessObject ProcessMessage
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_processMessage += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_processMessage -= value;
			}
		}

		#endregion

		#region Constructors

		public MessageQueue() :
			this(ThreadPriority.Normal)
		{
		}

		public MessageQueue(ThreadPriority threadPriority) :
			this(threadPriority, true)
		{
		}
		
		/// <summary>
		/// Initializes MessageQueue using specified parameters.
		/// </summary>
		public MessageQueue(ThreadPriority threadPriority, bool start)
		{
			// A synchronized wrapper, so callers can add while the worker removes.
			_queue = ArrayList.Synchronized(new ArrayList());
			_switch = new AutoResetEvent(false);
			
			_threadPriority = threadPriority;
			if(start)
				this.Start();
		}

		#endregion

		#region Private

		/// <summary>
		/// Runs on the single worker thread, so messages are handled one at a time in arrival
		/// order.
		/// </summary>
		private void ProcessQueue()
		{
			while(!_endThread)
			{
				_switch.WaitOne();
				// After a wake-up it drains the queue until empty. A stop request ends the loop
				// before the next message, leaving the rest queued.
				while(_queue.Count > 0 && !_endThread)
				{
					object obj = _queue[0];
					_queue.RemoveAt(0);
					// With no handler attached, messages are dequeued and dropped.
					if(_processMessage != null)
					{
						_processMessage(obj);
					}
				}
			}
		}

		#endregion

		#region Public

		/// <summary>
		/// Abandon the MessageQueue service thread.
		/// (Not recommended)
		/// </summary>
		public void Abort()
		{
			if(_thread != null && _thread.IsAlive)
			{
				_thread.Abort();
				_thread.Join();

				_thread = null;
			}
		}

		/// <summary>
		/// Adds new message to tail of the queue.
		/// </summary>
		/// <param name="obj">Message to process.</param>
		public void AddMessage(object obj)
		{
			_queue.Add(obj);
			// Signals after adding, so the worker finds the message when it wakes.
			_switch.Set();
		}

		/// <summary>
		/// Clears the queue.
		/// </summary>
		public void Clear()
		{
			_queue.Clear();
		}
		
		/// <summary>
		/// Stops the MessageQueue.
		/// </summary>
		public void Stop()
		{
			if(_thread != null && _thread.IsAlive)
			{
				_endThread = true;
				_switch.Set();
				// Waits for the current message to finish. Called from the worker thread itself,
				// Join would wait on itself; IsMessageQueueThread lets callers check for that.
				_thread.Join();
			}
		}

		/// <summary>
		/// Stops the MessageQueue.
		/// </summary>
		public void StopASync()
		{
			if(_thread != null && _thread.IsAlive)
			{
				_endThread = true;
				_switch.Set();
			}
		}

		/// <summary>
		/// Starts the MessageQueue.
		/// </summary>
		public void Start()
		{
			if(_thread == null || !_thread.IsAlive)
			{
				_endThread = false;
				_thread = new Thread(new ThreadStart(ProcessQueue));
				_thread.Priority = _threadPriority;
				// A background thread does not keep the process alive.
				_thread.IsBackground = true;
				_thread.Start();
			}
			
			// Signals even when the thread is already running, so messages added before Start get
			// processed.
			_switch.Set();
		}

		public bool IsMessageQueueThread()
		{
			if(_thread == null)
				return false;

			return Thread.CurrentThread == _thread;
		}

		#endregion
		#region IDisposable Members

		public void Dispose()
		{
			// Only sets the stop flag and drops queued messages. It neither signals nor joins the
			// thread.
			_endThread = true;
			Clear();
		}

		#endregion
	}
}
