// Stand-in for Belikov.GenuineChannels.Messaging.Message (GenuineChannels, not served by any registry here): the
// transport message a network message came in, with the host that sent it (read by 004 Client.cs).
using System;
using Belikov.GenuineChannels.TransportContext;

namespace Belikov.GenuineChannels.Messaging
{
	[Serializable]
	public class Message
	{
		public HostInformation Sender;

		public Message(HostInformation sender)
		{
			this.Sender = sender;
		}
	}
}
