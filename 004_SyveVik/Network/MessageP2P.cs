/*
 * Defines the serializable messages between a client and its server. A base class carries the
 * client-to-server and server-to-client type codes, a send time, an id and the transport message,
 * and each subclass adds one payload. The chat, error and client-state constructors preset their
 * type codes, and chat is the only one that sets both directions. The client-state-manager and
 * forced-disconnect messages leave both codes at NONE for the sender to set.
 */
using System;
using System.Collections;
using Belmebex.GlobalUtil;

namespace Belmebex.Network
{
	/// <summary>
	/// A message between a client and its server. A reply carries the UniqueID of the request it answers.
	/// </summary>
	[Serializable]
	public class MessageP2P
	{
		private MessageCTSType _typeCTS = MessageCTSType.NONE;
		private MessageSTCType _typeSTC = MessageSTCType.NONE;
		private DateTime _sentByClient;
		private UniqueID _uniqueID = new UniqueID();
		private Belikov.GenuineChannels.Messaging.Message _message;

		public MessageP2P()
		{
		}

		public MessageCTSType TypeCTS { get { return _typeCTS; } set { _typeCTS = value; } }
		public MessageSTCType TypeSTC { get { return _typeSTC; } set { _typeSTC = value; } }
		/// <summary>
		/// No constructor here fills this in, so it stays at DateTime's default until the sender
		/// sets it.
		/// </summary>
		public DateTime SentByClient { get { return _sentByClient; } set { _sentByClient = value; } }
		public UniqueID UniqueID { get { return _uniqueID; } set { _uniqueID = value; } }

		/// <summary>
		/// The transport message a remote server's message came in (with its sender); null from the local server.
		/// </summary>
		public Belikov.GenuineChannels.Messaging.Message Message { get { return _message; } set { _message = value; } }
	}

	[Serializable]
	public class MessageChat : MessageP2P
	{
		private string _messageText;
		private ArrayList _receivers;
		private string _sender;

		public MessageChat(string messageText, ArrayList receivers, string sender)
		{
			_messageText = messageText;
			// The caller's list is stored by reference, not copied, so later changes to it show
			// through this message.
			_receivers = receivers;
			_sender = sender;
			this.TypeCTS = MessageCTSType.CHAT;
			this.TypeSTC = MessageSTCType.CHAT;
		}

		public string MessageText { get { return _messageText; } }
		public ArrayList Receivers { get { return _receivers; } }
		public string Sender { get { return _sender; } }
	}

	[Serializable]
	public class MessageError : MessageP2P
	{
		private string _messageText;

		public MessageError(string messageText)
		{
			_messageText = messageText;
			this.TypeSTC = MessageSTCType.ERROR;
		}

		public string MessageText { get { return _messageText; } }
	}

	[Serializable]
	public class MessageClientState : MessageP2P
	{
		/// <summary>
		/// Typed as object, so a reader must cast it back to whatever the sender put in.
		/// </summary>
		private object _clientStateModified;
		private ModificationType _modificationType;

		public MessageClientState(object clientStateModified, ModificationType modificationType)
		{
			_clientStateModified = clientStateModified;
			_modificationType = modificationType;
			this.TypeSTC = MessageSTCType.CLIENTSTATE;
		}

		public object ClientStateModified { get { return _clientStateModified; } }
		public ModificationType ModificationType { get { return _modificationType; } }
	}

	[Serializable]
	public class MessageClientStateManager : MessageP2P
	{
		private object _clientStateManager;

		public MessageClientStateManager()
		{
		}

		public object ClientStateManager { get { return _clientStateManager; } set { _clientStateManager = value; } }
	}

	[Serializable]
	public class MessageForcedDisconnect : MessageP2P
	{
		private ArrayList _clientStates;

		public MessageForcedDisconnect(ArrayList clientStates)
		{
			// Stored by reference as given, like the receivers of MessageChat.
			_clientStates = clientStates;
		}

		public ArrayList ClientStates { get { return _clientStates; } }
	}
}
