// Stand-in for the game server a program opens for a network game, Belmebex.Server.Server (not part of this source).
// Written from its caller, 004 Client.cs: it keeps the game state and the connected clients, answers each request with
// the request's UniqueID, hands state changes, chat and client-state changes on to its clients and fills the sender
// (this server, as the address that program connected to) on every message that goes to another program. Remote
// programs reach it through the GenuineTcpChannel stand-in at <UrlPrefix>://address:port/ServerURI.
using System;
using System.Collections;
using System.Net;
using System.Runtime.Remoting;
using Belikov.GenuineChannels;
using Belikov.GenuineChannels.GenuineTcp;
using Belikov.GenuineChannels.TransportContext;
using Belmebex.GlobalUtil;
using Belmebex.Game;
using Belmebex.Network;

namespace Belmebex.Server
{
	public class Server : MarshalByRefObject, IDisposable
	{
		public static readonly string ServerURI = "BelmebexServer";

		private class Connection
		{
			public ClientReceiver Receiver;
			public ClientState ClientState;
			public HostInformation Host;
			public Belikov.GenuineChannels.Messaging.Message Message;
		}

		private ArrayList _connections = new ArrayList();
		private ClientStateManager _clientStateManager = new ClientStateManager();
		private GameStateVolatile _gs;
		private string _password;
		private Belikov.GenuineChannels.Messaging.Message _transportMessage;
		private bool _disposed;

		public Server(GenuineTcpChannel channel)
		{
			IPEndPoint physicalAddress = new IPEndPoint(UtilNetwork.GetIPAddress(), channel.LocalPort);
			_transportMessage = new Belikov.GenuineChannels.Messaging.Message(new HostInformation(channel.UrlPrefix + "://" + physicalAddress, physicalAddress));
			RemotingServices.Marshal(this, ServerURI);
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>
		/// Connects the calling program. The first client is the admin and sets the password the others must give;
		/// each network alias is taken once.
		/// </summary>
		public FunctionResult Connect(string str1, ClientReceiver receiver, string password, Guid applicationID, string networkAlias, UniqueID uniqueIDGSConstClient, float clientVersion)
		{
			Connection connection;
			lock (this)
			{
				if (_disposed)
				{
					return new FunctionResult(false, new ErrorResult("{unabletoconnect}"));
				}
				connection = FindCaller();
				if (connection != null)
				{
					connection.Receiver = receiver;
					return new FunctionResult(true);
				}
				if (_connections.Count == 0)
				{
					_password = password;
				}
				else if (password != _password)
				{
					return new FunctionResult(false, new ErrorResult("{wrongpassword}"));
				}
				if (_clientStateManager.FindByNetworkAlias(networkAlias) != null)
				{
					return new FunctionResult(false, new ErrorResult("{networkaliasinuse} " + networkAlias));
				}
				connection = new Connection();
				connection.Receiver = receiver;
				connection.Host = GenuineUtility.CurrentRemoteHost;
				connection.Message = new Belikov.GenuineChannels.Messaging.Message(GenuineUtility.CurrentLocalHost);
				connection.ClientState = new ClientState(networkAlias, _connections.Count == 0, connection.Host == null);
				_connections.Add(connection);
				_clientStateManager.Add(connection.ClientState);
				Broadcast(new MessageClientState(connection.ClientState, ModificationType.Addition));
			}
			return new FunctionResult(true);
		}

		public void Disconnect()
		{
			lock (this)
			{
				Connection connection = FindCaller();
				if (connection != null)
				{
					RemoveConnection(connection);
				}
			}
		}

		/// <summary>
		/// Answers a ping from a connected program (throws for one that is not connected).
		/// </summary>
		public void Ping()
		{
			lock (this)
			{
				if (FindCaller() == null)
				{
					throw new InvalidOperationException("not connected");
				}
			}
		}

		public FunctionResult SendMessageCTS(MessageP2P msg)
		{
			lock (this)
			{
				Connection caller = FindCaller();
				if (caller == null || _disposed)
				{
					return new FunctionResult(false, new ErrorResult("{unabletoconnect}"));
				}
				switch (msg.TypeCTS)
				{
					case MessageCTSType.REQUEST_CLIENTSTATEMANAGER:
						MessageClientStateManager msgCSM = new MessageClientStateManager();
						msgCSM.ClientStateManager = _clientStateManager;
						Send(caller, Reply(msgCSM, MessageSTCType.CLIENTSTATE_MANAGER, msg));
						break;
					case MessageCTSType.REQUEST_GAMESTATE:
						MessageGameState msgTell = new MessageGameState();
						msgTell.GameState = _gs;
						Send(caller, Reply(msgTell, MessageSTCType.TELL_GAMESTATE, msg));
						break;
					case MessageCTSType.LOAD_GAMESTATE:
						if (!caller.ClientState.IsAdmin)
						{
							Send(caller, Reply(new MessageError("{onlyadmin}"), MessageSTCType.ERROR, msg));
							break;
						}
						GameStateVolatile gs = ((MessageGameState)msg).GameState;
						_gs = gs == null ? null : (GameStateVolatile)UtilMemory.DeepCopy(gs);
						MessageGameState msgLoad = new MessageGameState();
						msgLoad.GameState = _gs;
						Broadcast(Reply(msgLoad, MessageSTCType.LOAD_GAMESTATE, msg));
						break;
					case MessageCTSType.GAMESTATE_CHANGE:
						StateChange sc = ((MessageGameStateChange)msg).StateChange;
						if (_gs == null || !_gs.ExecuteStateChange(sc))
						{
							Send(caller, Reply(new MessageError("{illegalstatechange}"), MessageSTCType.ERROR, msg));
							break;
						}
						Broadcast(Reply(new MessageGameStateChange(sc), MessageSTCType.GAMESTATE_CHANGE, msg));
						break;
					case MessageCTSType.CHAT:
						MessageChat msgChat = (MessageChat)msg;
						MessageChat msgChatOut = (MessageChat)Reply(new MessageChat(msgChat.MessageText, msgChat.Receivers, caller.ClientState.NetworkAlias), MessageSTCType.CHAT, msg);
						foreach (Connection connection in new ArrayList(_connections))
						{
							if (msgChat.Receivers == null || msgChat.Receivers.Count == 0 || connection == caller || msgChat.Receivers.Contains(connection.ClientState.NetworkAlias))
							{
								Send(connection, msgChatOut);
							}
						}
						break;
					case MessageCTSType.FORCED_DISCONNECT:
						if (!caller.ClientState.IsAdmin)
						{
							Send(caller, Reply(new MessageError("{onlyadmin}"), MessageSTCType.ERROR, msg));
							break;
						}
						foreach (ClientState cs in ((MessageForcedDisconnect)msg).ClientStates)
						{
							foreach (Connection connection in new ArrayList(_connections))
							{
								if (connection != caller && connection.ClientState.NetworkAlias == cs.NetworkAlias)
								{
									Send(connection, Reply(new MessageP2P(), MessageSTCType.SERVER_SHUTDOWN, msg));
									RemoveConnection(connection);
								}
							}
						}
						break;
					case MessageCTSType.CLIENT_REGISTRATION:
						if (_gs != null)
						{
							Belmebex.Network.GameServer.GameServer.GetInstance().RegisterGame(caller.ClientState.NetworkAlias, _transportMessage.Sender.Uri, _gs);
						}
						break;
				}
			}
			return new FunctionResult(true);
		}

		public void Dispose()
		{
			lock (this)
			{
				if (_disposed)
				{
					return;
				}
				MessageP2P msgShutdown = new MessageP2P();
				msgShutdown.TypeSTC = MessageSTCType.SERVER_SHUTDOWN;
				Broadcast(msgShutdown);
				_connections.Clear();
				_clientStateManager.Clear();
				_disposed = true;
				RemotingServices.Disconnect(this);
			}
		}

		/// <summary>
		/// The connection of the program whose call is being served (the local one for a call within this program).
		/// </summary>
		private Connection FindCaller()
		{
			HostInformation host = GenuineUtility.CurrentRemoteHost;
			foreach (Connection connection in _connections)
			{
				if (host == null ? connection.Host == null : (connection.Host != null && connection.Host.Uri == host.Uri))
				{
					return connection;
				}
			}
			return null;
		}

		private void RemoveConnection(Connection connection)
		{
			_connections.Remove(connection);
			_clientStateManager.Remove(connection.ClientState);
			Broadcast(new MessageClientState(connection.ClientState, ModificationType.Removal));
		}

		private static MessageP2P Reply(MessageP2P reply, MessageSTCType type, MessageP2P request)
		{
			reply.TypeSTC = type;
			reply.UniqueID = request.UniqueID;
			return reply;
		}

		private void Broadcast(MessageP2P msg)
		{
			foreach (Connection connection in new ArrayList(_connections))
			{
				Send(connection, msg);
			}
		}

		/// <summary>
		/// Hands a copy of the message to a client (as the network would); a client that can't be reached is dropped.
		/// </summary>
		private void Send(Connection connection, MessageP2P msg)
		{
			MessageP2P copy = (MessageP2P)UtilMemory.DeepCopy(msg);
			if (connection.Host != null)
			{
				copy.Message = connection.Message;
			}
			try
			{
				connection.Receiver.ReceiveMessageSTC(copy);
			}
			catch (Exception)
			{
				if (_connections.Contains(connection))
				{
					RemoveConnection(connection);
				}
			}
		}
	}
}
