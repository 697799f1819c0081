using System;

namespace Belmebex.Network
{
	/// <summary>
	/// A client's mailbox on its server: the server hands each message to ReceiveMessageSTC (in this process or over
	/// the network), the client takes it from ProcessMessage.
	/// </summary>
	public class ClientReceiver : MarshalByRefObject, IDisposable
	{
		public delegate void EventHandlerProcessMessageP2P(MessageP2P msg);
		public event EventHandlerProcessMessageP2P ProcessMessage;

		private volatile bool _disposed = false;

		public ClientReceiver()
		{
		}

		public Belmebex.GlobalUtil.FunctionResult ReceiveMessageSTC(MessageP2P msg)
		{
			EventHandlerProcessMessageP2P processMessage = ProcessMessage;
			if (_disposed || processMessage == null)
			{
				return new Belmebex.GlobalUtil.FunctionResult(false);
			}
			processMessage(msg);
			return new Belmebex.GlobalUtil.FunctionResult(true);
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		public void Dispose()
		{
			_disposed = true;
		}
	}
}
