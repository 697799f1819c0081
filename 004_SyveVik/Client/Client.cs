/*
 * Client-side hub of a networked game: it keeps the single connection to either a locally hosted
 * server or a remote one, sends outgoing messages, filters and dispatches incoming ones, and holds
 * the current game state and the list of connected clients. Work is split across three
 * MessageQueues: one sends client-to-server messages, one runs game-state methods, and one runs
 * server-state methods while holding a reader lock on _lockServerState. Most public and handler
 * methods first call IsEnqueued, which re-posts the call to its queue unless it is already on that
 * queue's thread. A ping timer and a list of requests awaiting replies detect a remote server that
 * stops answering; either failure enqueues a plain object that the send queue treats as a
 * connection failure. Subscribers learn of changes only through the events, which stop firing once
 * Dispose starts, except Disposed itself.
 */
using System;
using System.Timers;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Belmebex.GlobalUtil;
using Belmebex.Network;
using Belmebex.Server;
using Belmebex.Resources;
using Belmebex.Game;
using Belikov.GenuineChannels.DotNetRemotingLayer;
using Belikov.GenuineChannels.GenuineTcp;
using Belikov.GenuineChannels.TransportContext;
using Belikov.GenuineChannels.Connection;
using Belikov.GenuineChannels;
using EventHandler = System.EventHandler;
using EventArgs = System.EventArgs;

namespace Belmebex.Client
{
   /// <summary>
   /// Single shared instance obtained through GetInstance; the private constructor wires all
   /// queues, managers and the ping timer, and Dispose tears them down on another thread.
   /// </summary>
   [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
   public class Client : IDisposable
   {
      #region Delegates
      /// <summary>
      /// Signatures of the events raised toward subscribers; receivers is null for local status
      /// lines such as the connected and local-server-created notices.
      /// </summary>
      public delegate void EventHandlerChatMessageReceived(string message, ArrayList receivers, string sender);
      public delegate void EventHandlerRemoteConnectionStatusChanged(GenuineEventType type);
      public delegate void EventHandlerMessageBoxInfoReceived(string title, string message);
      public delegate void EventHandlerActiveServerChanged(ServerState activeServer);
      #endregion Delegates

      #region Events

      #region EventChatMessageReceived
      private event EventHandlerChatMessageReceived _eventHandlerChatMessageReceived;
      /// <summary>
      /// Each public event wraps a private delegate field and locks on this instance while
      /// subscribing or unsubscribing, so subscriptions made from different threads do not race
      /// with each other.
      /// </summary>
      public event EventHandlerChatMessageReceived ChatMessageReceived
      {
         add { lock(this) { _eventHandlerChatMessageReceived += value; } }
         remove { lock(this) { _eventHandlerChatMessageReceived -= value; } }
      }
      #endregion EventChatMessageReceived

      #region EventRemoteConnectionStatusChanged
      private event EventHandlerRemoteConnectionStatusChanged _eventHandlerRemoteConnectionStatusChanged;
      public event EventHandlerRemoteConnectionStatusChanged RemoteConnectionStatusChanged
      {
         add { lock(this) { _eventHandlerRemoteConnectionStatusChanged += value; } }
         remove { lock(this) { _eventHandlerRemoteConnectionStatusChanged -= value; } }
      }
      #endregion EventRemoteConnectionStatusChanged

      #region EventRemoteServerShutdown
      /// <summary>
      /// Uses the title-and-message signature: the title argument is a resource key and the message
      /// is already resolved text naming the server's admin alias.
      /// </summary>
      private event EventHandlerMessageBoxInfoReceived _eventHandlerRemoteServerShutdown;
      public event EventHandlerMessageBoxInfoReceived RemoteServerShutdown
      {
         add { lock(this) { _eventHandlerRemoteServerShutdown += value; } }
         remove { lock(this) { _eventHandlerRemoteServerShutdown -= value; } }
      }
      #endregion EventRemoteServerShutdown

      #region EventErrorOccurred
      /// <summary>
      /// Raised with the key 'erroroccurred' as title and either resolved resource text or the
      /// server's error text as message.
      /// </summary>
      private event EventHandlerMessageBoxInfoReceived _eventHandlerErrorOccurred;
      public event EventHandlerMessageBoxInfoReceived ErrorOccurred
      {
         add { lock(this) { _eventHandlerErrorOccurred += value; } }
         remove { lock(this) { _eventHandlerErrorOccurred -= value; } }
      }
      #endregion EventErrorOccurred

      #region EventHandlerGameStateChangedGUI
      private event EventHandlerGameStateChangedGUI _eventHandlerGameStateChangedGUI;
      public event EventHandlerGameStateChangedGUI GameStateChangedGUI
      {
         add { lock(this) { _eventHandlerGameStateChangedGUI += value; } }
         remove { lock(this) { _eventHandlerGameStateChangedGUI -= value; } }
      }
      #endregion EventHandlerGameStateChangedGUI

      #region EventActiveServerChanged
      private event EventHandlerActiveServerChanged _eventHandlerActiveServerChanged;
      public event EventHandlerActiveServerChanged ActiveServerChanged
      {
         add { lock(this) { _eventHandlerActiveServerChanged += value; } }
         remove { lock(this) { _eventHandlerActiveServerChanged -= value; } }
      }
      #endregion EventActiveServerChanged

      #region EventClientStatesCleared
      /// <summary>
      /// The client-state events forward ClientStateManager notifications; Cleared passes the
      /// manager itself as sender, Added and Removed pass the affected state.
      /// </summary>
      private event EventHandlerGUI _eventClientStatesCleared;
      public event EventHandlerGUI ClientStatesCleared
      {
         add { lock(this) { _eventClientStatesCleared += value; } }
         remove { lock(this) { _eventClientStatesCleared -= value; } }
      }
      #endregion EventClientStatesCleared

      #region EventClientStateAdded
      private event EventHandlerGUI _eventClientStateAdded;
      public event EventHandlerGUI ClientStateAdded
      {
         add { lock(this) { _eventClientStateAdded += value; } }
         remove { lock(this) { _eventClientStateAdded -= value; } }
      }
      #endregion EventClientStateAdded

      #region EventClientStateRemoved
      private event EventHandlerGUI _eventClientStateRemoved;
      public event EventHandlerGUI ClientStateRemoved
      {
         add { lock(this) { _eventClientStateRemoved += value; } }
         remove { lock(this) { _eventClientStateRemoved -= value; } }
      }
      #endregion EventClientStateRemoved

      #region EventDisposed
      private event EventHandlerGUI _eventDisposed;
      public event EventHandlerGUI Disposed
      {
         add { lock(this) { _eventDisposed += value; } }
         remove { lock(this) { _eventDisposed -= value; } }
      }
      #endregion EventDisposed

      #endregion Events

      #region Singleton
      private static Client _singleInstance = null;

      /// <summary>
      /// Creates the instance on the first call and returns that same instance afterwards; the
      /// constructor is private, so this is the only way to get one.
      /// </summary>
      public static Client GetInstance()
      {
         if (_singleInstance == null)
         {
            _singleInstance = new Client();
         }

         return _singleInstance;
      }
      #endregion Singleton

      #region Members
      private UtilResource _utilResource = null;
      /// <summary>
      /// Guards lazy creation of _tcpChannel in the TCPChannel getter.
      /// </summary>
      private ReaderWriterLock _lockTCPChannel = null;
      private GenuineTcpChannel _tcpChannel = null;
      private NetworkSettings _networkSettings = null;
      private ClientReceiver _clientReceiver = null;
      /// <summary>
      /// Outgoing queue: its handler sends each MessageP2P to the active server, and any other
      /// object placed in it is treated as a connection failure.
      /// </summary>
      private MessageQueue _queueCTS = null;
      /// <summary>
      /// Game-state queue: holds MethodInvocation records that are replayed on its thread, so the
      /// methods that route through it change _gsManager on one thread.
      /// </summary>
      private MessageQueue _queueGS = null;
      private System.Threading.Timer _timerPing = null;
      /// <summary>
      /// Server-state queue: replays MethodInvocation records while holding a reader lock on
      /// _lockServerState, which lets those methods read _serverState and upgrade to a writer lock
      /// when they switch servers.
      /// </summary>
      private MessageQueue _queueServerState = null;
      /// <summary>
      /// Requests sent to the server that still await a reply, each stamped with its send time;
      /// read and changed on the server-state queue thread.
      /// </summary>
      private ArrayList _msgsSentToServer_PendingResponse = null;
      /// <summary>
      /// Protects _serverState and _localServerState; connecting takes the writer lock, while
      /// sending, pinging and queued server-state work take reader locks.
      /// </summary>
      private ReaderWriterLock _lockServerState = null;
      /// <summary>
      /// Created once by ConnectToLocalServer and kept, so switching away from the local server and
      /// back reuses the same Server object.
      /// </summary>
      private ServerState _localServerState = null;
      /// <summary>
      /// The active server, or null when disconnected; it is the same reference as
      /// _localServerState when the local server is active, which is how ConnectedLocal and
      /// ConnectedRemote tell the two apart.
      /// </summary>
      private ServerState _serverState = null;
      private GameStateManager _gsManager = null;
      private ClientStateManager _clientStateManager = null;
      /// <summary>
      /// Passed unchanged as the first argument of every Server.Connect call; set through Str1.
      /// </summary>
      private string _str1 = string.Empty;
      private ManualResetEvent _switchDispose = null;
      /// <summary>
      /// Set first thing in Dispose and checked by InvokeEvent_MT, so no events reach subscribers
      /// during teardown.
      /// </summary>
      private volatile bool _disposed = false;
      #endregion Members

      #region Construction&Destruction
      /// <summary>
      /// Queues and managers are created before their handlers are attached. The timer is created
      /// with both due time and period infinite, so pinging starts only when SetServerState or
      /// ReConnectToRemoteServer arms it.
      /// </summary>
      private Client()
      {
         _utilResource = UtilResource.GetInstance();
         _lockTCPChannel = new ReaderWriterLock();
         _networkSettings = NetworkSettings.GetInstance();
         _queueCTS = new MessageQueue();
         _queueCTS.ProcessMessage += new MessageQueue.EventHandlerProcessObject(_queueCTS_ProcessMessage);
         _queueGS = new MessageQueue();
         _queueGS.ProcessMessage += new MessageQueue.EventHandlerProcessObject(_queueGS_ProcessMessage);
         _queueServerState = new MessageQueue();
         _queueServerState.ProcessMessage += new MessageQueue.EventHandlerProcessObject(_queueServerState_ProcessMessage);
         _msgsSentToServer_PendingResponse = new ArrayList();
         _lockServerState = new ReaderWriterLock();
         _clientReceiver = new ClientReceiver();
         _clientReceiver.ProcessMessage += new ClientReceiver.EventHandlerProcessMessageP2P(_clientReceiver_ProcessMessage);
         _gsManager = new GameStateManager();
         _gsManager.IllegalStateChangeReceived += new EventHandlerIllegalStateChangeReceived(_gsManager_IllegalStateChangeReceived);
         _gsManager.MoveCalculatedAI += new EventHandlerMoveCalculatedAI(_gsManager_MoveCalculatedAI);
         _gsManager.GameStateChangedGUI += new EventHandlerGameStateChangedGUI(_gsManager_GameStateChangedGUI);
         _clientStateManager = new ClientStateManager();
         _clientStateManager.Cleared += new System.EventHandler(_clientStateManager_Cleared);
         _clientStateManager.ClientStateAdded += new System.EventHandler(_clientStateManager_ClientStateAdded);
         _clientStateManager.ClientStateRemoved += new System.EventHandler(_clientStateManager_ClientStateRemoved);
         _switchDispose = new ManualResetEvent(true);
         _timerPing = new System.Threading.Timer(new System.Threading.TimerCallback(_timerPingCallback), null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
      }
      #endregion Construction&Destruction

      #region AssociatedWithTCPChannel
      /// <summary>
      /// Creates the Genuine TCP channel on first use and caches it; the writer lock keeps
      /// concurrent first calls from creating two channels. Returns null when creation failed, and
      /// both connect paths check for that before touching _tcpChannel.
      /// </summary>
      private GenuineTcpChannel TCPChannel
      {
         get
         {
            _lockTCPChannel.AcquireWriterLock(Timeout.Infinite);
            try
            {
               if (_tcpChannel == null)
               {
                  // The utility gets the configured port and that port plus three, e.g. 8000 and
                  // 8003, and returns an object that is a GenuineTcpChannel only on success.
                  object channel = UtilNetwork.CreateGenuineTcpChannel(_networkSettings.PortNumberOriginal, _networkSettings.PortNumberOriginal + 3);
                  if (channel is GenuineTcpChannel)
                  {
                     _tcpChannel = (GenuineTcpChannel)channel;
                     // Records the channel's actual local port as the live port.
                     _networkSettings.PortNumberLive = _tcpChannel.LocalPort;
                  }
                  else if (!_queueServerState.IsMessageQueueThread())
                  {
                     // The error event is skipped when this getter runs on the server-state queue
                     // thread; callers there still get null back.
                     InvokeEvent_MT(_eventHandlerErrorOccurred, new object[] { "erroroccurred", _utilResource.GetResourceString("tcpchannelcreateerror", new string[] { _networkSettings.PortNumberOriginal.ToString() }) }, true); //Error occurred.Failed to create GenuineTcpChannel on port | <PortNumber>
                  }
               }
            }
            finally
            {
               _lockTCPChannel.ReleaseWriterLock();
            }

            return _tcpChannel;
         }
      }
      #endregion AssociatedWithTCPChannel

      #region DiscoverRemoteInformation
      /// <summary>
      /// Resolves the remote host behind a remoting proxy: GenuineUtility extracts the channel URI
      /// and transport context from the proxy, the URI is parsed, and the host is looked up among
      /// the context's known hosts. The result can be null, which SetServerState checks.
      /// </summary>
      private HostInformation FetchHostInformationFromMbr(System.MarshalByRefObject marshalByRefObject)
      {
         string channels = null;
         ITransportContext context = null;
         GenuineUtility.FetchChannelUriFromMbr(marshalByRefObject, out channels, out context);
         string objectUriFromUrl;
         HostInformation hostInformation = context.KnownHosts.Get(GenuineUtility.Parse(channels, out objectUriFromUrl));
         
         return hostInformation;
      }
      #endregion DiscoverRemoteInformation

      #region AssociatedWithServer

      /// <summary>
      /// Runs with the server-state writer lock held, since LoadGameState upgrades to it before
      /// calling. Makes the local server the active one, connects to it with the local password,
      /// then asks it for the client list and the game state.
      /// </summary>
      private void ConnectToLocalServer()
      {
         if (TCPChannel == null)
         {
            return;
         }

         // The local Server is built once on the shared channel; its physical address is this
         // machine's IP plus the channel's port, the same endpoint ConnectToRemoteServer compares
         // against to refuse connecting to itself.
         if (_localServerState == null)
         {
            Belmebex.Server.Server localSever = new Belmebex.Server.Server(_tcpChannel);
            IPEndPoint pa = new IPEndPoint(UtilNetwork.GetIPAddress(), _tcpChannel.LocalPort);
            _localServerState = new ServerState(localSever, pa, true);
         }
         // The switch first disconnects any previous server and clears queued work, so the Connect
         // below starts from a clean state.
         SetServerState(_localServerState);

         // Unlike remote connections, no game constant ID is passed to the local server.
         _serverState.Server.Connect(_str1, _clientReceiver, _networkSettings.LocalPassword, UtilMemory.ApplicationID, _networkSettings.NetworkAlias, null, UtilVersion.GetEntryAssemblyVersionFloat());
         // A completed call counts as a successful contact, so the failure counter restarts at
         // zero.
         _serverState.NumberOfFails = 0;

         InvokeEvent_MT(_eventHandlerChatMessageReceived, new object[] { "{chatlocalservercreated} " + _localServerState.PhysicalAddress.ToString(), null, string.Empty }, true); //Local server has been created at | <ServerAddress>

         // Both requests go through _queueCTS, which now targets the server just set.
         RequestClientStateManager();
         RequestGameState();
      }

      /// <summary>
      /// Switches the active server, null meaning none. Callers other than DisposeASync hold the
      /// server-state writer lock around this call. Queued outgoing messages, pending replies, the
      /// ping timer and the client list are cleared before the old server is released, so nothing
      /// queued for the old server is sent to the new one.
      /// </summary>
      private void SetServerState(ServerState serverState)
      {
         _queueCTS.Clear();
         Clear_SentToServer_PendingResponse();
         _timerPing.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
         _clientStateManager.Clear();

         // Detaches from the old server's connection events before replacing it, so a late
         // disconnect notice from it cannot stop the ping timer armed for the next server.
         if (_serverState != null)
         {
            _serverState.ServerStateDisconnected -= new EventHandler(_serverState_ServerStateDisconnected);
            _serverState.ServerStateConnected -= new EventHandler(_serverState_ServerStateConnected);
            ConnectionManager connectionManager = _tcpChannel.ITransportContext.ConnectionManager;

            // The local server is always told to disconnect, and its connections are released
            // without naming a host.
            if (_serverState == _localServerState)
            {
               _serverState.Server.Disconnect();
               connectionManager.ReleaseConnections(null, (GenuineConnectionType)255, new Exception());
            }
            else
            {
               // A remote server is only told to disconnect when the last contact with it
               // succeeded (NumberOfFails is 0), and any exception from that call is ignored. Its
               // connections are then released by host, when the host can be resolved.
               if (_serverState.NumberOfFails == 0)
               {
                  try
                  {
                     _serverState.Server.Disconnect();
                  }
                  catch
                  {
                     //do nothing
                  }
               }
               HostInformation hostInformation = FetchHostInformationFromMbr(_serverState.Server);
               if (hostInformation != null)
               {
                  connectionManager.ReleaseConnections(hostInformation, (GenuineConnectionType)255, new Exception());
               }
            }
         }

         _serverState = serverState;

         if (_serverState != null)
         {
            _serverState.ServerStateDisconnected += new EventHandler(_serverState_ServerStateDisconnected);
            _serverState.ServerStateConnected += new EventHandler(_serverState_ServerStateConnected);
            
            // Only a remote server is pinged; the period equals the timeout, e.g. TimeoutSeconds
            // 30 gives a first ping after 30000 ms and one every 30000 ms after that.
            if (!_serverState.IsLocal)
            {
               _timerPing.Change(_networkSettings.TimeoutSeconds * 1000, _networkSettings.TimeoutSeconds * 1000);
            }
         }

         // Raised even when the new server is null, so subscribers also learn of disconnection.
         InvokeEvent_MT(_eventHandlerActiveServerChanged, new object[] { _serverState }, true);
      }

      #endregion AssociatedWithServer

      #region PrivateUtilities
      /// <summary>
      /// Returns true when the caller is already on the queue's thread, meaning it should go on
      /// with its work; otherwise it packs the method name and arguments into a MethodInvocation,
      /// queues it, and returns false so the caller returns at once. Each caller passes its own
      /// name, so the queued call later re-enters that same method on the queue thread and this
      /// time passes the check; the string must keep matching the method's name.
      /// </summary>
      private bool IsEnqueued(MessageQueue queue, string methodName, object[] paramValues)
      {
         if (queue.IsMessageQueueThread())
         {
            return true;
         }

         MethodInvocation mi = new MethodInvocation();
         mi.MethodName = methodName;
         mi.ParamValues = paramValues;
         queue.AddMessage(mi);

         return false;
      }

      /// <summary>
      /// Sets the game state directly on the game-state thread, bypassing any server; null clears
      /// the current game.
      /// </summary>
      private void LoadGameStateLocally(GameStateVolatile gsReal)
      {
         if (!IsEnqueued(_queueGS, "LoadGameStateLocally", new object[] { gsReal }))
         {
            return;
         }

         _gsManager.SetGSReal(gsReal);
      }

      /// <summary>
      /// Every event except Disposed goes through here, so none fire once _disposed is set; aSync
      /// false is used only for the game-state GUI event.
      /// </summary>
      private void InvokeEvent_MT(MulticastDelegate mDel, object[] parameters, bool aSync)
      {
         if (!_disposed)
         {
            UtilThreading.InvokeEvent_MT(mDel, parameters, aSync);
         }
      }

      /// <summary>
      /// Asks the active server for its full client list; a CLIENTSTATE_MANAGER reply is handled by
      /// _clientReceiver_MessageClientStateManager, which rebuilds the list.
      /// </summary>
      private void RequestClientStateManager()
      {
         MessageClientStateManager msgCSM = new MessageClientStateManager();
         msgCSM.TypeCTS = MessageCTSType.REQUEST_CLIENTSTATEMANAGER;
         _queueCTS.AddMessage(msgCSM);
      }

      /// <summary>
      /// Runs on the game-state thread so GSReal is read there; the request carries the ID of the
      /// game's constant part when a game is loaded, or null otherwise.
      /// </summary>
      private void RequestGameState()
      {
         if (!IsEnqueued(_queueGS, "RequestGameState", new object[]{}))
         {
            return;
         }

         MessageGameState msgGS = new MessageGameState();
         msgGS.UniqueIDGSConstClient = null;
         if (_gsManager.GSReal != null)
         {
            msgGS.UniqueIDGSConstClient = _gsManager.GSReal.GameStateConstant.UniqueID;
         }
         msgGS.TypeCTS = MessageCTSType.REQUEST_GAMESTATE;
         _queueCTS.AddMessage(msgGS);
      }

      /// <summary>
      /// Records a request whose reply is awaited, stamped with the current time for
      /// CheckForOutdated_SentToServer_PendingResponse. Only state and client-list requests and
      /// three kinds of game-state change are tracked; all other message types and state changes,
      /// such as StartNetworkGame, are sent untracked.
      /// </summary>
      private void Add_SentToServer_PendingResponse(MessageP2P msg)
      {
         if (!IsEnqueued(_queueServerState, "Add_SentToServer_PendingResponse", new object[] { msg }))
         {
            return;
         }

         msg.SentByClient = DateTime.Now;

         switch (msg.TypeCTS)
         {
            case MessageCTSType.REQUEST_GAMESTATE:
            case MessageCTSType.REQUEST_CLIENTSTATEMANAGER:
               _msgsSentToServer_PendingResponse.Add(msg);
               break;
            case MessageCTSType.GAMESTATE_CHANGE:
               StateChange sc = ((MessageGameStateChange)msg).StateChange;
               switch (sc.Type)
               {
                  case StateChangeType.ExecuteMove:
                  case StateChangeType.GotoMove:
                  case StateChangeType.ModifyPlayerDescription:
                     _msgsSentToServer_PendingResponse.Add(msg);
                     break;
               }
               break;
         }
      }

      /// <summary>
      /// Removes every pending entry whose UniqueID matches the reply; the index advances only when
      /// nothing was removed, so entries shifted down by RemoveAt are not skipped. A reply with no
      /// matching entry changes nothing.
      /// </summary>
      private void Remove_SentToServer_PendingResponse(MessageP2P msg)
      {
         if (!IsEnqueued(_queueServerState, "Remove_SentToServer_PendingResponse", new object[] { msg }))
         {
            return;
         }

         int index = 0;
         while (index < _msgsSentToServer_PendingResponse.Count)
         {
            if (((MessageP2P)_msgsSentToServer_PendingResponse[index]).UniqueID == msg.UniqueID)
            {
               _msgsSentToServer_PendingResponse.RemoveAt(index);
            }
            else
            {
               index += 1;
            }
         }
      }

      /// <summary>
      /// Called after each successful ping. If any pending request is older than the timeout, e.g.
      /// sent 31 s ago with TimeoutSeconds 30 (31000 &gt; 30000 ms), the whole list is dropped and
      /// a plain object is queued on _queueCTS, which its handler counts as a failure.
      /// </summary>
      private void CheckForOutdated_SentToServer_PendingResponse()
      {
         if (!IsEnqueued(_queueServerState, "CheckForOutdated_SentToServer_PendingResponse", new object[] {}))
         {
            return;
         }

         DateTime now = DateTime.Now;
         for (int index = 0; index < _msgsSentToServer_PendingResponse.Count; index++)
         {
            if ((now - ((MessageP2P)_msgsSentToServer_PendingResponse[index]).SentByClient).TotalMilliseconds > _networkSettings.TimeoutSeconds * 1000)
            {
               _msgsSentToServer_PendingResponse.Clear();
               _queueCTS.AddMessage(new object());
            }
         }
      }

      /// <summary>
      /// When called from another thread, such as the send queue or a connecting caller, the clear
      /// happens later on the server-state thread.
      /// </summary>
      private void Clear_SentToServer_PendingResponse()
      {
         if (!IsEnqueued(_queueServerState, "Clear_SentToServer_PendingResponse", new object[] { }))
         {
            return;
         }

         _msgsSentToServer_PendingResponse.Clear();
      }

      private void _clientReceiver_MessageChat(MessageChat msg)
      {
         InvokeEvent_MT(_eventHandlerChatMessageReceived, new object[] { msg.MessageText, msg.Receivers, msg.Sender }, true);
      }

      private void _clientReceiver_Error(MessageError msg)
      {
         InvokeEvent_MT(_eventHandlerErrorOccurred, new object[] { "erroroccurred", msg.MessageText }, true); //Error occurred
      }

      /// <summary>
      /// Client states are keyed by network alias: Addition and Update both replace any existing
      /// entry with the received one, and Removal drops the entry if present; a removal for an
      /// unknown alias is ignored.
      /// </summary>
      private void _clientReceiver_MessageClientState(MessageClientState msg)
      {
         ClientState cs = (ClientState)msg.ClientStateModified;
         ClientState existingCS = _clientStateManager.FindByNetworkAlias(cs.NetworkAlias);

         switch (msg.ModificationType)
         {
            case ModificationType.Addition:
               if (existingCS != null)
               {
                  _clientStateManager.Remove(existingCS);
               }
               _clientStateManager.Add(cs);
               break;
            case ModificationType.Update:
               if (existingCS != null)
               {
                  _clientStateManager.Remove(existingCS);
               }
               _clientStateManager.Add(cs);
               break;
            case ModificationType.Removal:
               if (existingCS != null)
               {
                  _clientStateManager.Remove(existingCS);
               }
               break;
         }
      }

      /// <summary>
      /// Clears the list and re-adds every received state, so the local list mirrors the server's
      /// snapshot.
      /// </summary>
      private void _clientReceiver_MessageClientStateManager(MessageClientStateManager msg)
      {
         ClientStateManager csm = (ClientStateManager)msg.ClientStateManager;
         _clientStateManager.Clear();
         ArrayList cs = csm.GetAllClientStates();
         foreach (ClientState csItem in cs)
         {
            _clientStateManager.Add(csItem);
         }
      }

      private void _clientReceiver_MessageServerShutdown(MessageP2P msg)
      {
         // A shutdown message without an inner Message is ignored.
         if (msg.Message == null)
         {
            return;
         }

         // The admin's alias is read before SetServerState clears the client list, so the notice
         // can still name the server; 'Unknown' is used when no admin is known.
         ClientState csAdmin = _clientStateManager.ClientStateAdmin;
         string remoteServerAlias = csAdmin == null ? "Unknown" : csAdmin.NetworkAlias;

         // Runs on the server-state queue thread, which holds a reader lock, so the lock is
         // upgraded for the switch and downgraded afterwards, leaving the reader lock for the
         // queue handler to release.
         LockCookie lockCookie = _lockServerState.UpgradeToWriterLock(Timeout.Infinite);
         SetServerState(null);
         _lockServerState.DowngradeFromWriterLock(ref lockCookie);

         // Clears the game state; this call is queued to the game-state thread.
         LoadGameStateLocally(null);
         InvokeEvent_MT(_eventHandlerRemoteServerShutdown, new object[] { "remoteservershutdowntitle", _utilResource.GetResourceString("remoteservershutdown", new string[] { remoteServerAlias }) }, true); //Remote Server Shutdown!

      }

      /// <summary>
      /// Applies a full or partial game state sent by the server, on the game-state thread.
      /// </summary>
      private void _clientReceiver_MessageGameState(MessageGameState msg)
      {
         if (!IsEnqueued(_queueGS, "_clientReceiver_MessageGameState", new object[] { msg }))
         {
            return;
         }

         GameStateVolatile gsServer = msg.GameState;

         // A null state from the server does not wipe a game that is being replayed or is still
         // being played.
         if (gsServer == null && _gsManager.GSReal != null)
         {
            if (_gsManager.GSReal.Replay)
            {
               return;
            }
            if (_gsManager.GSReal.GameStatus == GameStatusType.Playing)
            {
               return;
            }
         }

         if (gsServer != null)
         {
            // The local ApplicationID replaces whatever the server sent.
            gsServer.ApplicationID = UtilMemory.ApplicationID;
            // A state without its constant part reuses the local one when the server's constant ID
            // matches the current game's; if the constant is missing and the IDs differ, the
            // message is dropped.
            if (gsServer.GameStateConstant == null && _gsManager.GSReal != null && _gsManager.GSReal.GameStateConstant.UniqueID == msg.UniqueIDGSConstServer)
            {
               gsServer.GameStateConstant = _gsManager.GSReal.GameStateConstant;
               _gsManager.SetGSReal(gsServer);
            }
            else if (gsServer.GameStateConstant != null)
            {
               // A state that brings its constant part has its map finished after deserialization
               // before the state is applied.
               gsServer.GameStateConstant.Map.OnDeserialization(this);
               _gsManager.SetGSReal(gsServer);
            }
         }
         else if (gsServer == null)
         {
            // A null state clears the current game unless the checks above kept it.
            _gsManager.SetGSReal(gsServer);
         }
      }

      /// <summary>
      /// State changes sent by the server are applied on the game-state thread.
      /// </summary>
      private void _clientReceiver_MessageGameStateChange(MessageGameStateChange msg)
      {
         if (!IsEnqueued(_queueGS, "_clientReceiver_MessageGameStateChange", new object[] { msg }))
         {
            return;
         }

         _gsManager.ExecuteStateChange(msg.StateChange);
      }
      #endregion PrivateUtilities

      #region IClient
      /// <summary>
      /// Queued onto the server-state thread so the reader lock held there can be upgraded for the
      /// switch to no server.
      /// </summary>
      public void DisconnectFromActiveServer()
      {
         if (!IsEnqueued(_queueServerState, "DisconnectFromActiveServer", new object[] { }))
         {
            return;
         }

         LockCookie lockCookie = _lockServerState.UpgradeToWriterLock(Timeout.Infinite);
         SetServerState(null);
         _lockServerState.DowngradeFromWriterLock(ref lockCookie);
      }

      /// <summary>
      /// Connects on the caller's thread under the server-state writer lock, which the finally
      /// block releases on every return. Returns a failed FunctionResult when the channel cannot be
      /// created, the address does not resolve, the target is this machine, or Connect throws;
      /// otherwise the FunctionResult from Connect is returned as is.
      /// </summary>
      public FunctionResult ConnectToRemoteServer(string remoteServerURL, UniqueID uniqueIDGSConstClient)
      {
         try
         {
            _lockServerState.AcquireWriterLock(Timeout.Infinite);

            if (TCPChannel == null)
            {
               return new FunctionResult(false, new ErrorResult(_utilResource.GetResourceString("tcpchannelcreateerror", new string[]{_networkSettings.PortNumberOriginal.ToString()}))); //Failed to create GenuineTcpChannel on port | <PortNumber>
            }

            string remoteServicePoint = remoteServerURL;
            // A URL without a colon gets the configured port, e.g. a host name plus ':8000' when
            // PortNumberOriginal is 8000; one with a colon is split as given.
            if (remoteServicePoint.IndexOf(":") == -1)
            {
               remoteServicePoint = remoteServicePoint + ":" + _networkSettings.PortNumberOriginal.ToString();
            }
            int port;
            IPAddress remoteServerAddress = UtilNetwork.SplitToHostAndPort(remoteServicePoint, out port);
            if (remoteServerAddress == null)
            {
               return new FunctionResult(false, new ErrorResult("{unabletoconnect} " + remoteServerURL)); //Cannot connect to remote server.Check URL
            }
            IPEndPoint remoteEP = new IPEndPoint(remoteServerAddress, port);

            // Builds the remoting URL from the channel's prefix, the resolved endpoint and the
            // server's object URI.
            string url = _tcpChannel.UrlPrefix + "://" + remoteEP.ToString() + "/" + Belmebex.Server.Server.ServerURI;

            //check if it is the same with the local server
            if ((_localServerState != null && remoteEP.Equals(_localServerState.PhysicalAddress)) || remoteEP.Equals(new IPEndPoint(UtilNetwork.GetIPAddress(), _tcpChannel.LocalPort))) // If remote server and self same, then...
            {
               // The endpoint is refused when it equals the local server's address or this
               // machine's IP with the channel's own port.
               return new FunctionResult(false, new ErrorResult("unabletoconnecttoself")); //Cannot connect remote server from either its local server or itself client
            }

            // Activator.GetObject only builds a proxy for the URL; the first real network call is
            // the Connect below, so an unreachable server shows up as an exception there.
            Belmebex.Server.Server server = (Belmebex.Server.Server)Activator.GetObject(typeof(Belmebex.Server.Server), url);
            ServerState serverState = new ServerState(server, remoteEP, false);
            try
            {
               // Passes _clientReceiver, the object whose ProcessMessage event feeds
               // _clientReceiver_ProcessMessage.
               FunctionResult funcResult = serverState.Server.Connect(_str1, _clientReceiver, _networkSettings.RemotePassword, UtilMemory.ApplicationID, _networkSettings.NetworkAlias, uniqueIDGSConstClient, UtilVersion.GetEntryAssemblyVersionFloat());
               serverState.NumberOfFails = 0;
               if (funcResult.Succes)
               {
                  // Only a successful Connect makes this the active server; a refused one leaves
                  // the previous server active.
                  SetServerState(serverState);
                  InvokeEvent_MT(_eventHandlerChatMessageReceived, new object[] { "{connectedto} " + remoteEP.ToString(), null, string.Empty }, true); //Connected to | <ServerAddress>

                  RequestClientStateManager();
                  RequestGameState();
               }
               return funcResult;
            }
            catch (Exception ex)
            {
               return new FunctionResult(false, new ErrorResult("{unabletoconnect} " + remoteServerURL, ex));
            }
         }
         finally
         {
            _lockServerState.ReleaseWriterLock();
         }
      }

      /// <summary>
      /// Retries Connect on the current remote server without switching servers, so only a reader
      /// lock is taken. Fails at once when no server or only the local server is active.
      /// </summary>
      public FunctionResult ReConnectToRemoteServer(UniqueID uniqueIDGSConstClient)
      {
         try
         {
            _lockServerState.AcquireReaderLock(Timeout.Infinite);

            if (_serverState != null && _serverState != _localServerState)
            {
               try
               {
                  FunctionResult funcResult = _serverState.Server.Connect(_str1, _clientReceiver, _networkSettings.RemotePassword, UtilMemory.ApplicationID, _networkSettings.NetworkAlias, uniqueIDGSConstClient, UtilVersion.GetEntryAssemblyVersionFloat());
                  _serverState.NumberOfFails = 0;

                  if (funcResult.Succes)
                  {
                     // Re-arms the ping timer, which the disconnect handler stops.
                     _timerPing.Change(_networkSettings.TimeoutSeconds * 1000, _networkSettings.TimeoutSeconds * 1000);
                     InvokeEvent_MT(_eventHandlerChatMessageReceived, new object[] { "{connectedto} " + _serverState.PhysicalAddress.ToString(), null, string.Empty }, true); //Connected to | <ServerAddress>

                     RequestClientStateManager();
                     RequestGameState();
                  }

                  return funcResult;
               }
               catch (Exception ex)
               {
                  // A thrown Connect counts as one more failure; with NumberOfFails above zero, a
                  // later SetServerState skips telling this server to disconnect.
                  _serverState.NumberOfFails = _serverState.NumberOfFails + 1;
                  return new FunctionResult(false, new ErrorResult("{unabletoconnect} " + _serverState.PhysicalAddress.ToString(), ex));
               }
            }
            else
            {
               return new FunctionResult(false, new ErrorResult("{unabletoconnect}")); //Not connected to a server
            }
         }
         finally
         {
            _lockServerState.ReleaseReaderLock();
         }
      }

      public string Str1
      {
         get
         {
            return _str1;
         }
         set
         {
            _str1 = value;
         }
      }

      /// <summary>
      /// These three methods only queue a message for the active server; with no active server the
      /// send handler drops it.
      /// </summary>
      public void SendChatMessage(string message, ArrayList receivers)
      {
         _queueCTS.AddMessage(new MessageChat(message, receivers, string.Empty));
      }

      public void DisconnectClientStates(ArrayList clientStatesToDisconnect)
      {
         MessageForcedDisconnect msgFD = new MessageForcedDisconnect(clientStatesToDisconnect);
         msgFD.TypeCTS = MessageCTSType.FORCED_DISCONNECT;
         _queueCTS.AddMessage(msgFD);
      }

      public void RegisterAtGameServer()
      {
         MessageP2P msgCR = new MessageP2P();
         msgCR.TypeCTS = MessageCTSType.CLIENT_REGISTRATION;
         _queueCTS.AddMessage(msgCR);
      }

      /// <summary>
      /// Decides where a game state is loaded, on the server-state thread so the lock can be
      /// upgraded. Null clears the game: locally after leaving a remote server, through the local
      /// server when it is active, or directly when unconnected. A replay or non-network game drops
      /// any server and loads locally. A network game leaves a remote server, starts the local one
      /// if needed, and hands the state to it in a LOAD_GAMESTATE message.
      /// </summary>
      public void LoadGameState(GameStateVolatile gs)
      {
         if (!IsEnqueued(_queueServerState, "LoadGameState", new object[] { gs }))
         {
            return;
         }

         if (gs == null)
         {
            if (ConnectedRemote)
            {
               LockCookie lockCookie = _lockServerState.UpgradeToWriterLock(Timeout.Infinite);
               SetServerState(null);
               _lockServerState.DowngradeFromWriterLock(ref lockCookie);
               LoadGameStateLocally(gs);
            }
            else if (ConnectedLocal)
            {
               MessageGameState msgGS = new MessageGameState();
               msgGS.GameState = gs;
               msgGS.UniqueIDGSConstClient = null;
               msgGS.TypeCTS = MessageCTSType.LOAD_GAMESTATE;
               _queueCTS.AddMessage(msgGS);
            }
            else
            {
               LoadGameStateLocally(gs);
            }
         }
         else
         {
            if (gs.Replay)
            {
               LockCookie lockCookie = _lockServerState.UpgradeToWriterLock(Timeout.Infinite);
               SetServerState(null);
               _lockServerState.DowngradeFromWriterLock(ref lockCookie);
               LoadGameStateLocally(gs);
            }
            else if (!gs.IsNetworkGame)
            {
               LockCookie lockCookie = _lockServerState.UpgradeToWriterLock(Timeout.Infinite);
               SetServerState(null);
               _lockServerState.DowngradeFromWriterLock(ref lockCookie);
               LoadGameStateLocally(gs);
            }
            else
            {
               if (ConnectedRemote)
               {
                  LockCookie lockCookie = _lockServerState.UpgradeToWriterLock(Timeout.Infinite);
                  SetServerState(null);
                  _lockServerState.DowngradeFromWriterLock(ref lockCookie);
               }
               // ConnectToLocalServer switches the active server, so it runs under the upgraded
               // writer lock like SetServerState.
               if (!ConnectedLocal)
               {
                  LockCookie lockCookie = _lockServerState.UpgradeToWriterLock(Timeout.Infinite);
                  ConnectToLocalServer();
                  _lockServerState.DowngradeFromWriterLock(ref lockCookie);
               }

               MessageGameState msgGS = new MessageGameState();
               msgGS.GameState = gs;
               msgGS.UniqueIDGSConstClient = gs.GameStateConstant.UniqueID;
               msgGS.TypeCTS = MessageCTSType.LOAD_GAMESTATE;
               _queueCTS.AddMessage(msgGS);
            }
         }
      }

      /// <summary>
      /// In a loaded network game that is not a replay, the move goes to the server as a
      /// GAMESTATE_CHANGE instead of being applied here; in any other case, including replays and
      /// no game, it is applied locally at once.
      /// </summary>
      public void ExecuteMove(Move move, MoveDirectionType md, UniqueID uniqueIDGSConst)
      {
         if (!IsEnqueued(_queueGS, "ExecuteMove", new object[] { move, md, uniqueIDGSConst}))
         {
            return;
         }

         StateChange sc = new StateChangeExecuteMove(move, md, uniqueIDGSConst);
         if (_gsManager.GSReal != null && _gsManager.GSReal.IsNetworkGame && !_gsManager.GSReal.Replay)
         {
            MessageGameStateChange msgGSC = new MessageGameStateChange(sc);
            msgGSC.TypeCTS = MessageCTSType.GAMESTATE_CHANGE;
            _queueCTS.AddMessage(msgGSC);
         }
         else
         {
            _gsManager.ExecuteStateChange(sc);
         }
      }

      /// <summary>
      /// Always applies the move locally, whatever kind of game is loaded.
      /// </summary>
      public void ExecuteMoveLocally(Move move, MoveDirectionType md, UniqueID uniqueIDGSConst)
      {
         if (!IsEnqueued(_queueGS, "ExecuteMoveLocally", new object[] { move, md, uniqueIDGSConst }))
         {
            return;
         }

         StateChange sc = new StateChangeExecuteMove(move, md, uniqueIDGSConst);
         _gsManager.ExecuteStateChange(sc);
      }

      /// <summary>
      /// Follows the same rule as ExecuteMove: sent to the server in a live network game, applied
      /// locally otherwise.
      /// </summary>
      public void GotoMove(int newLastMove, bool enableGUIMoveEvents, UniqueID uniqueIDGSConst)
      {
         if (!IsEnqueued(_queueGS, "GotoMove", new object[] { newLastMove, enableGUIMoveEvents, uniqueIDGSConst }))
         {
            return;
         }

         StateChange sc = new StateChangeGotoMove(newLastMove, enableGUIMoveEvents, uniqueIDGSConst);
         if (_gsManager.GSReal != null && _gsManager.GSReal.IsNetworkGame && !_gsManager.GSReal.Replay)
         {
            MessageGameStateChange msgGSC = new MessageGameStateChange(sc);
            msgGSC.TypeCTS = MessageCTSType.GAMESTATE_CHANGE;
            _queueCTS.AddMessage(msgGSC);
         }
         else
         {
            _gsManager.ExecuteStateChange(sc);
         }
      }

      /// <summary>
      /// StartNetworkGame and ModifyPlayerDescription are always sent to the server and never
      /// applied here; only the player description change is tracked as pending.
      /// </summary>
      public void StartNetworkGame(UniqueID uniqueIDGSConst)
      {
         if (!IsEnqueued(_queueGS, "StartNetworkGame", new object[] { uniqueIDGSConst }))
         {
            return;
         }

         StateChange sc = new StateChange(StateChangeType.StartNetworkGame, uniqueIDGSConst);
         MessageGameStateChange msgGSC = new MessageGameStateChange(sc);
         msgGSC.TypeCTS = MessageCTSType.GAMESTATE_CHANGE;
         _queueCTS.AddMessage(msgGSC);
      }

      public void ModifyPlayerDescription(PlayerDescription pd, UniqueID uniqueIDGSConst)
      {
         if (!IsEnqueued(_queueGS, "ModifyPlayerDescription", new object[] { pd, uniqueIDGSConst }))
         {
            return;
         }

         StateChange sc = new StateChangeModifyPlayerDescription(pd, uniqueIDGSConst);
         MessageGameStateChange msgGSC = new MessageGameStateChange(sc);
         msgGSC.TypeCTS = MessageCTSType.GAMESTATE_CHANGE;
         _queueCTS.AddMessage(msgGSC);
      }

      /// <summary>
      /// Only replays the game that is currently loaded; a state for another game, or no current
      /// game, is ignored.
      /// </summary>
      public void ReplayGameAfterEnded(GameStateVolatile gsReal)
      {
         if (!IsEnqueued(_queueGS, "ReplayGameAfterEnded", new object[] { gsReal }))
         {
            return;
         }

         if (_gsManager.GSReal == null || gsReal.GameStateConstant.UniqueID != _gsManager.GSReal.GameStateConstant.UniqueID)
         {
            return;
         }

         StateChange sc = new StateChange(StateChangeType.ReplayGame, gsReal.GameStateConstant.UniqueID);
         _gsManager.ExecuteStateChange(sc);
      }
      #endregion IClient

      #region ImplementsIAI
      /// <summary>
      /// The AI flags are set on the game-state thread.
      /// </summary>
      public void StopAI()
      {
         if (!IsEnqueued(_queueGS, "StopAI", new object[] { }))
         {
            return;
         }

         _gsManager.ContinueCalcMoveGUIFromAI = false;
      }

      public void StartAI()
      {
         if (!IsEnqueued(_queueGS, "StartAI", new object[] { }))
         {
            return;
         }

         _gsManager.ContinueCalcMoveGUIFromAI = true;
      }
      #endregion ImplementsIAI

      #region ClientEventHandlers
      /// <summary>
      /// Sends queued items to the active server under a reader lock; items are dropped when there
      /// is none. A MessageP2P is recorded as pending, then sent; a plain object is a failure
      /// marker from the ping or timeout check and only clears the queue and pending list and
      /// counts a failure.
      /// </summary>
      private void _queueCTS_ProcessMessage(object obj)
      {
         _lockServerState.AcquireReaderLock(Timeout.Infinite);
         if (_serverState != null)
         {
            if (obj is MessageP2P)
            {
               try
               {
                  FunctionResult funcRes = null;
                  MessageP2P msg = (MessageP2P)obj;
                  // The pending record is queued to the server-state thread, so it is added
                  // separately from this send.
                  Add_SentToServer_PendingResponse(msg);
                  funcRes = _serverState.Server.SendMessageCTS(msg);

                  _serverState.NumberOfFails = 0;

                  // A refusal from the server drops everything queued and reports the connection
                  // as broken; the failure counter stays at zero since the call itself went
                  // through.
                  if (!funcRes.Succes)
                  {
                     _queueCTS.Clear();
                     Clear_SentToServer_PendingResponse();
                     InvokeEvent_MT(_eventHandlerRemoteConnectionStatusChanged, new object[] { GenuineEventType.ConnectionBroken }, true);
                  }
               }
               catch
               {
                  // An exception drops everything queued and adds one failure, without raising an
                  // event.
                  _queueCTS.Clear();
                  Clear_SentToServer_PendingResponse();
                  _serverState.NumberOfFails = _serverState.NumberOfFails + 1;
               }
            }
            else
            {
               _queueCTS.Clear();
               Clear_SentToServer_PendingResponse();
               _serverState.NumberOfFails = _serverState.NumberOfFails + 1;
            }
         }
         _lockServerState.ReleaseReaderLock();
      }

      /// <summary>
      /// Replays a queued method call on the game-state thread, where IsEnqueued now lets it run.
      /// </summary>
      private void _queueGS_ProcessMessage(object obj)
      {
         MethodInvocation mi = (MethodInvocation)obj;
         UtilThreading.InvokeMemberSync(this, mi);
      }

      /// <summary>
      /// Like the game-state handler, but holds a reader lock for the whole call so the replayed
      /// method can read _serverState and upgrade when switching servers.
      /// </summary>
      private void _queueServerState_ProcessMessage(object obj)
      {
         _lockServerState.AcquireReaderLock(Timeout.Infinite);
         try
         {
            MethodInvocation mi = (MethodInvocation)obj;
            UtilThreading.InvokeMemberSync(this, mi);
         }
         finally
         {
            _lockServerState.ReleaseReaderLock();
         }
      }

      /// <summary>
      /// Entry point for every message from any server; it is moved to the server-state thread
      /// first.
      /// </summary>
      private void _clientReceiver_ProcessMessage(MessageP2P msg)
      {
         if (!IsEnqueued(_queueServerState, "_clientReceiver_ProcessMessage", new object[] { msg }))
         {
            return;
         }

         if (_serverState != null)
         {
            // Messages from anything but the active server are ignored: one with no inner Message
            // is accepted only while the local server is active, and one with an inner Message
            // only when its sender's physical address equals the active server's.
            if ((msg.Message == null && _serverState == _localServerState) || ((msg.Message != null) && msg.Message.Sender.PhysicalAddress.Equals(_serverState.PhysicalAddress)))
            {
               // Any accepted message with a matching UniqueID counts as the reply to a pending
               // request.
               Remove_SentToServer_PendingResponse(msg);

               // TELL_GAMESTATE and LOAD_GAMESTATE share one handler; unlisted types are ignored.
               switch (msg.TypeSTC)
               {
                  case MessageSTCType.CHAT:
                     _clientReceiver_MessageChat((MessageChat)msg);
                     break;
                  case MessageSTCType.ERROR:
                     _clientReceiver_Error((MessageError)msg);
                     break;
                  case MessageSTCType.GAMESTATE_CHANGE:
                     _clientReceiver_MessageGameStateChange((MessageGameStateChange)msg);
                     break;
                  case MessageSTCType.TELL_GAMESTATE:
                     _clientReceiver_MessageGameState((MessageGameState)msg);
                     break;
                  case MessageSTCType.LOAD_GAMESTATE:
                     _clientReceiver_MessageGameState((MessageGameState)msg);
                     break;
                  case MessageSTCType.SERVER_SHUTDOWN:
                     _clientReceiver_MessageServerShutdown(msg);
                     break;
                  case MessageSTCType.CLIENTSTATE:
                     _clientReceiver_MessageClientState((MessageClientState)msg);
                     break;
                  case MessageSTCType.CLIENTSTATE_MANAGER:
                     _clientReceiver_MessageClientStateManager((MessageClientStateManager)msg);
                     break;
               }
            }
         }
      }

      /// <summary>
      /// Runs on a timer thread under a reader lock. A successful ping resets the failure count and
      /// checks for stale pending requests; a failed one queues a plain object so the send queue
      /// clears itself and counts the failure.
      /// </summary>
      private void _timerPingCallback(Object state)
      {
         _lockServerState.AcquireReaderLock(Timeout.Infinite);
         if (_serverState != null)
         {
            try
            {
               _serverState.Server.Ping();

               _serverState.NumberOfFails = 0;
               CheckForOutdated_SentToServer_PendingResponse();
            }
            catch
            {
               _queueCTS.AddMessage(new object());
            }
         }
         _lockServerState.ReleaseReaderLock();
      }

      /// <summary>
      /// Sets _disposed at once so events stop, then runs DisposeASync on another thread and
      /// returns.
      /// </summary>
      public void Dispose()
      {
         _disposed = true;
         UtilThreading.InvokeMemberASync(this, "DisposeASync", new object[] {});
      }

      /// <summary>
      /// Disposes the game-state manager and server-state queue before dropping the server, then
      /// the receiver, timer and send queue, the local Server if one was created, the game-state
      /// queue, and finally the AI.
      /// </summary>
      private void DisposeASync()
      {
         _gsManager.Dispose();
         _queueServerState.Dispose();
         SetServerState(null);
         _clientReceiver.Dispose();
         _timerPing.Dispose();
         _queueCTS.Dispose();
         if (_localServerState != null)
         {
            _localServerState.Server.Dispose();
         }
         _queueGS.Dispose();
         _gsManager.DisposeAI();

         // Raised through UtilThreading directly; InvokeEvent_MT would drop it since _disposed is
         // set.
         UtilThreading.InvokeEvent_MT(_eventDisposed, new object[] { null, null }, true);
      }

      #region manager and gamestate event handlers
      /// <summary>
      /// On an illegal state change report, asks the server for the full state of that game, naming
      /// its constant ID.
      /// </summary>
      private void _gsManager_IllegalStateChangeReceived(UniqueID uniqueIDGSConst)
      {
         MessageGameState msgGS = new MessageGameState();
         msgGS.UniqueIDGSConstClient = uniqueIDGSConst;

         msgGS.TypeCTS = MessageCTSType.REQUEST_GAMESTATE;
         _queueCTS.AddMessage(msgGS);
      }

      /// <summary>
      /// An AI move is used only if the same game is still loaded and the move is legal as a new
      /// move; it then goes through ExecuteMove, so in a network game it is sent to the server.
      /// </summary>
      private void _gsManager_MoveCalculatedAI(Move move, UniqueID uniqueIDGSConst)
      {
         if (!IsEnqueued(_queueGS, "_gsManager_MoveCalculatedAI", new object[] { move, uniqueIDGSConst }))
         {
            return;
         }

         if (_gsManager.GSReal != null && _gsManager.GSReal.GameStateConstant.UniqueID == uniqueIDGSConst)
         {
            if (_gsManager.GSReal.CanExecuteMove(move, MoveDirectionType.New))
            {
               ExecuteMove(move, MoveDirectionType.New, uniqueIDGSConst);
            }
         }
      }

      private void _gsManager_GameStateChangedGUI(GameStateVolatile gsGui)
      {
         // Raised synchronously, unlike the other events.
         InvokeEvent_MT(_eventHandlerGameStateChangedGUI, new object[] { gsGui }, false);
      }

      private void _clientStateManager_Cleared(object sender, System.EventArgs e)
      {
         InvokeEvent_MT(_eventClientStatesCleared, new object[] {_clientStateManager, null}, true);
      }

      private void _clientStateManager_ClientStateAdded(object cs, System.EventArgs e)
      {
         InvokeEvent_MT(_eventClientStateAdded, new object[] { cs, null }, true);
      }

      private void _clientStateManager_ClientStateRemoved(object cs, System.EventArgs e)
      {
         InvokeEvent_MT(_eventClientStateRemoved, new object[] { cs, null }, true);
      }

      #endregion manager and gamestate event handlers

      /// <summary>
      /// Stops pinging when the active server's connection closes; ReConnectToRemoteServer re-arms
      /// the timer.
      /// </summary>
      private void _serverState_ServerStateDisconnected(object sender, EventArgs e)
      {
         _timerPing.Change(Timeout.Infinite, Timeout.Infinite);
         InvokeEvent_MT(_eventHandlerRemoteConnectionStatusChanged, new object[] { GenuineEventType.ConnectionClosed }, true);
      }

      private void _serverState_ServerStateConnected(object sender, EventArgs e)
      {
         InvokeEvent_MT(_eventHandlerRemoteConnectionStatusChanged, new object[] { GenuineEventType.NewConnectionEstablished }, true);
      }
      #endregion ClientEventHandlers

      #region Properties
      /// <summary>
      /// True when the cached local server is the active one.
      /// </summary>
      private bool ConnectedLocal
      {
         get
         {
            return _serverState != null && _serverState == _localServerState;
         }
      }

      /// <summary>
      /// True when some server other than the local one is active.
      /// </summary>
      private bool ConnectedRemote
      {
         get
         {
            return _serverState != null && _serverState != _localServerState;
         }
      }

      /// <summary>
      /// The client list kept in step with the active server's client-state messages.
      /// </summary>
      public ClientStateManager ClientStateManager
      {
         get
         {
            return _clientStateManager;
         }
      }
      #endregion Properties

   }
}
