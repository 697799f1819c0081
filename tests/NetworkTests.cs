/*
 * Runs a game server and its clients over loopback in one process. It checks connecting, chat,
 * game-state loading, state changes, disconnecting, and which players each program controls. Each
 * network test makes a GenuineTcpChannel and puts a Server on it. It then connects a
 * ClientReceiver directly, a remoting proxy of the server got by URL, or the process-wide Client
 * singleton by address. Messages arrive on other threads, so handlers push them into
 * BlockingCollections and the test thread takes them with a ten-second timeout. Tests using the
 * singleton remove their handlers and call LeaveTheServer in finally, because the singleton
 * outlives each test.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using Belikov.GenuineChannels.GenuineTcp;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using Belmebex.Network;
using Xunit;

namespace Belmebex.Tests
{
	/// <summary>
	/// Two channels of one process talk over loopback as two programs would: a game server on one, a client on the other.
	/// </summary>
	public class NetworkTests
	{
		static NetworkTests()
		{
			// the Client sends the entry assembly's version when it connects, and the test host has none: run an empty program
			AssemblyName name = new AssemblyName("EmptyProgram");
			// The assembly is created with Save access in the temp directory; it must be saved
			// there before ExecuteAssembly can load it from that path.
			AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, Path.GetTempPath());
			TypeBuilder program = assembly.DefineDynamicModule(name.Name, name.Name + ".exe").DefineType("Program");
			MethodBuilder main = program.DefineMethod("Main", MethodAttributes.Static | MethodAttributes.Public, typeof(void), Type.EmptyTypes);
			main.GetILGenerator().Emit(OpCodes.Ret);
			program.CreateType();
			// The entry point is set before Save so the file is written with Main as its entry.
			// Main only returns, so ExecuteAssembly finishes at once.
			assembly.SetEntryPoint(main);
			assembly.Save(name.Name + ".exe");
			AppDomain.CurrentDomain.ExecuteAssembly(Path.Combine(Path.GetTempPath(), name.Name + ".exe"));
		}

		private static GameStateVolatile NewGameOfTwoHumans()
		{
			// This class's static constructor does not set the environment field, so it is set
			// here before the map is created.
			typeof(UtilEnvironment).GetField("_environmentType", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, EnvironmentType.Belmebex);
			NewMapSettings mapSettings = new NewMapSettings();
			mapSettings.CountTerritories = 20;
			mapSettings.CountContinents = 4;
			mapSettings.SeedInput = 5;
			NewGameSettings settings = new NewGameSettings(NewGameSettingsProfileType.Normal);
			settings.Map = Belmebex.Map.Map.CreateMap(mapSettings);
			settings.Seed = 3;
			ArrayList entries = new ArrayList();
			// There are two players, a Human one and a Network one. The last test relies on player
			// 1 having no ApplicationID, so another program can take it.
			entries.Add(new PlayerEntry(PlayerType.Human, null, Color.Red));
			entries.Add(new PlayerEntry(PlayerType.Network, null, Color.Green));
			settings.SetPlayerEntriesProfile(settings.CurrentPlayerEntriesProfileType, entries);
			return new GameStateVolatile(settings);
		}

		/// <summary>
		/// Leaves the server as closing a network game does. The Client queues the call: wait until it has run, else it
		/// leaves the next test's server.
		/// </summary>
		private static void LeaveTheServer(Belmebex.Client.Client client)
		{
			client.LoadGameState(null);
			PropertyInfo connectedRemote = typeof(Belmebex.Client.Client).GetProperty("ConnectedRemote", BindingFlags.NonPublic | BindingFlags.Instance);
			// Polls ConnectedRemote up to 200 times, 50 ms apart, which is about ten seconds, and
			// then goes on even if the client is still connected.
			for (int i = 0; i < 200 && (bool)connectedRemote.GetValue(client, null); i++)
				Thread.Sleep(50);
		}

		private static T Next<T>(BlockingCollection<MessageP2P> queue, MessageSTCType type) where T : MessageP2P
		{
			MessageP2P msg;
			// Messages of other types are taken and dropped, so a later Next cannot see them. Each
			// take allows ten seconds, and a TimeoutException naming the missing type ends the
			// wait.
			while (queue.TryTake(out msg, 10000))
			{
				if (msg.TypeSTC == type)
					return (T)msg;
			}
			throw new TimeoutException("no " + type + " message");
		}

		[Fact]
		public void ChatAndStateChangeFromTheRemoteClientReachTheLocalOne()
		{
			// The two channels get different number pairs, and every test uses pairs of its own,
			// so no channels share them.
			GenuineTcpChannel channelA = (GenuineTcpChannel)UtilNetwork.CreateGenuineTcpChannel(28737, 28740);
			GenuineTcpChannel channelB = (GenuineTcpChannel)UtilNetwork.CreateGenuineTcpChannel(28741, 28744);
			Belmebex.Server.Server server = new Belmebex.Server.Server(channelA);
			try
			{
				BlockingCollection<MessageP2P> atA = new BlockingCollection<MessageP2P>();
				BlockingCollection<MessageP2P> atB = new BlockingCollection<MessageP2P>();
				ClientReceiver receiverA = new ClientReceiver();
				receiverA.ProcessMessage += delegate(MessageP2P msg) { atA.Add(msg); };
				ClientReceiver receiverB = new ClientReceiver();
				receiverB.ProcessMessage += delegate(MessageP2P msg) { atB.Add(msg); };
				// A connects on the server object itself, not through the channel; B below goes
				// through the remote proxy.
				Assert.True(server.Connect(string.Empty, receiverA, "pw", Guid.NewGuid(), "A", null, 1f).Succes);

				// The URL is made of the channel's prefix, this machine's address, the channel's
				// port and the server's ServerURI, as another program would build it.
				string url = channelA.UrlPrefix + "://" + UtilNetwork.GetIPAddress() + ":" + channelA.LocalPort + "/" + Belmebex.Server.Server.ServerURI;
				Belmebex.Server.Server remote = (Belmebex.Server.Server)Activator.GetObject(typeof(Belmebex.Server.Server), url);
				// Two connects are refused: one with a wrong password, then one with the alias
				// "A", already in use. Only then does B connect with a fresh alias.
				Assert.False(remote.Connect(string.Empty, receiverB, "wrong", Guid.NewGuid(), "B", null, 1f).Succes);
				Assert.False(remote.Connect(string.Empty, receiverB, "pw", Guid.NewGuid(), "A", null, 1f).Succes);
				Assert.True(remote.Connect(string.Empty, receiverB, "pw", Guid.NewGuid(), "B", null, 1f).Succes);
				// A is told of both clients in the order they connected, itself first and then B.
				Assert.Equal("A", ((Belmebex.Server.ClientState)Next<MessageClientState>(atA, MessageSTCType.CLIENTSTATE).ClientStateModified).NetworkAlias);
				Assert.Equal("B", ((Belmebex.Server.ClientState)Next<MessageClientState>(atA, MessageSTCType.CLIENTSTATE).ClientStateModified).NetworkAlias);

				Assert.True(remote.SendMessageCTS(new MessageChat("hello", null, string.Empty)).Succes);
				MessageChat chat = Next<MessageChat>(atA, MessageSTCType.CHAT);
				Assert.Equal("hello", chat.MessageText);
				Assert.Equal("B", chat.Sender);
				Assert.Null(chat.Message);

				GameStateVolatile gsA = NewGameOfTwoHumans();
				MessageGameState load = new MessageGameState();
				load.GameState = gsA;
				load.TypeCTS = MessageCTSType.LOAD_GAMESTATE;
				// The local client loads the game on the server. The copy that reaches B carries
				// the channel's address and port as its sender.
				Assert.True(server.SendMessageCTS(load).Succes);
				MessageGameState loaded = Next<MessageGameState>(atB, MessageSTCType.LOAD_GAMESTATE);
				Assert.Equal(UtilNetwork.GetIPAddress() + ":" + channelA.LocalPort, loaded.Message.Sender.PhysicalAddress.ToString());
				// A's own copy is taken from its queue, so the move below is applied to the state
				// A received.
				gsA = Next<MessageGameState>(atA, MessageSTCType.LOAD_GAMESTATE).GameState;

				GameStateVolatile gsB = loaded.GameState;
				int territory = gsB.GetPlayerState(gsB.PlayerTurn.Player).Territories[0];
				// Adds one army to the first territory of the player whose turn it is, using B's
				// copy of the game.
				Move move = gsB.Create_Move_AddArmies(territory, 1);
				MessageGameStateChange change = new MessageGameStateChange(new StateChangeExecuteMove(move, MoveDirectionType.New, gsB.GameStateConstant.UniqueID));
				change.TypeCTS = MessageCTSType.GAMESTATE_CHANGE;
				Assert.True(remote.SendMessageCTS(change).Succes);
				MessageGameStateChange changed = Next<MessageGameStateChange>(atA, MessageSTCType.GAMESTATE_CHANGE);
				// The same UniqueID shows that A got B's message. A then applies the change
				// itself, and the army count must rise by exactly one.
				Assert.Equal(change.UniqueID, changed.UniqueID);
				int armiesBefore = gsA.GetTerritoryState(territory).Armies;
				Assert.True(gsA.ExecuteStateChange(changed.StateChange));
				Assert.Equal(armiesBefore + 1, gsA.GetTerritoryState(territory).Armies);

				remote.Disconnect();
				// B's leaving reaches A as a CLIENTSTATE message with ModificationType.Removal.
				Assert.Equal(ModificationType.Removal, Next<MessageClientState>(atA, MessageSTCType.CLIENTSTATE).ModificationType);
			}
			finally
			{
				// Disposing in finally releases the server even when an assert has failed.
				server.Dispose();
			}
		}

		[Fact]
		public void AClientConnectedByTheLoopbackAddressGetsChatAndTheGameBack()
		{
			GenuineTcpChannel channel = (GenuineTcpChannel)UtilNetwork.CreateGenuineTcpChannel(28745, 28748);
			Belmebex.Server.Server server = new Belmebex.Server.Server(channel);
			// GetInstance returns the one Client of the process, shared with the other tests,
			// which is why its handlers are removed in finally.
			Belmebex.Client.Client client = Belmebex.Client.Client.GetInstance();
			BlockingCollection<string> chat = new BlockingCollection<string>();
			BlockingCollection<GameStateVolatile> shown = new BlockingCollection<GameStateVolatile>();
			Belmebex.Client.Client.EventHandlerChatMessageReceived chatHandler = delegate(string message, ArrayList receivers, string sender) { chat.Add(message); };
			// Only non-null game states are queued.
			Belmebex.Client.EventHandlerGameStateChangedGUI gsHandler = delegate(GameStateVolatile gs) { if (gs != null) shown.Add(gs); };
			client.ChatMessageReceived += chatHandler;
			client.GameStateChangedGUI += gsHandler;
			try
			{
				Assert.True(server.Connect(string.Empty, new ClientReceiver(), NetworkSettings.GetInstance().RemotePassword, Guid.NewGuid(), "admin", null, 1f).Succes);
				Assert.True(client.ConnectToRemoteServer("127.0.0.1:" + channel.LocalPort, null).Succes);
				client.SendChatMessage("hello", null);
				string text;
				do
				{
					Assert.True(chat.TryTake(out text, 10000), "no chat message came back");
				} while (text != "hello");

				GameStateVolatile gs = NewGameOfTwoHumans();
				MessageGameState load = new MessageGameState();
				load.GameState = gs;
				load.TypeCTS = MessageCTSType.LOAD_GAMESTATE;
				Assert.True(server.SendMessageCTS(load).Succes);
				GameStateVolatile gsGui;
				Assert.True(shown.TryTake(out gsGui, 10000));
				// The state the Client shows must have the UniqueID of the game the server loaded.
				Assert.Equal(gs.GameStateConstant.UniqueID, gsGui.GameStateConstant.UniqueID);
			}
			finally
			{
				client.ChatMessageReceived -= chatHandler;
				client.GameStateChangedGUI -= gsHandler;
				LeaveTheServer(client);
				server.Dispose();
			}
		}

		[Fact]
		public void TheAdminsClientDisconnectsAUserFromTheServer()
		{
			GenuineTcpChannel channel = (GenuineTcpChannel)UtilNetwork.CreateGenuineTcpChannel(28749, 28752);
			Belmebex.Server.Server server = new Belmebex.Server.Server(channel);
			Belmebex.Client.Client client = Belmebex.Client.Client.GetInstance();
			BlockingCollection<object> added = new BlockingCollection<object>(), removed = new BlockingCollection<object>();
			EventHandlerGUI addedHandler = delegate(object cs, Hashtable data) { added.Add(cs); };
			EventHandlerGUI removedHandler = delegate(object cs, Hashtable data) { removed.Add(cs); };
			client.ClientStateAdded += addedHandler;
			client.ClientStateRemoved += removedHandler;
			try
			{
				// the first client of a server is its admin
				Assert.True(client.ConnectToRemoteServer("127.0.0.1:" + channel.LocalPort, null).Succes);
				BlockingCollection<MessageP2P> atB = new BlockingCollection<MessageP2P>();
				ClientReceiver receiverB = new ClientReceiver();
				receiverB.ProcessMessage += delegate(MessageP2P msg) { atB.Add(msg); };
				Assert.True(server.Connect(string.Empty, receiverB, NetworkSettings.GetInstance().RemotePassword, Guid.NewGuid(), "B", null, 1f).Succes);
				object csB;
				do
				{
					// Other client states, such as the Client's own, can be listed first, so the
					// loop waits for B's.
					Assert.True(added.TryTake(out csB, 10000), "B was not listed");
				} while (((Belmebex.Server.ClientState)csB).NetworkAlias != "B");

				client.DisconnectClientStates(new ArrayList { csB });
				// B is told of its removal by a SERVER_SHUTDOWN message; the call only waits for
				// it, and the result is not used.
				Next<MessageP2P>(atB, MessageSTCType.SERVER_SHUTDOWN);
				object csRemoved;
				Assert.True(removed.TryTake(out csRemoved, 10000), "B was not removed");
				Assert.Equal("B", ((Belmebex.Server.ClientState)csRemoved).NetworkAlias);
			}
			finally
			{
				client.ClientStateAdded -= addedHandler;
				client.ClientStateRemoved -= removedHandler;
				LeaveTheServer(client);
				server.Dispose();
			}
		}
	
		[Fact]
		public void EachProgramHasOnlyItsOwnPlayersAndTakesAFreeNetworkPlayer()
		{
			Guid host = Guid.NewGuid(), guest = Guid.NewGuid();
			GameStateVolatile gs = NewGameOfTwoHumans();
			// Player 0 is bound to the host program, while player 1 keeps no ApplicationID.
			gs.GetPlayerDescription(0).ApplicationID = host;

			gs.ApplicationID = host;
			// LocalPlayersHuman follows the game state's ApplicationID: the host sees player 0 and
			// the guest sees none.
			Assert.Equal(new int[] { 0 }, gs.LocalPlayersHuman.ToArray(false));
			gs.ApplicationID = guest;
			Assert.Equal(0, gs.LocalPlayersHuman.Count);

			PlayerDescription free = gs.GetPlayerDescription(1);
			// A copy of player 1's description with the guest's ID, applied through a state
			// change, binds the free player to the guest.
			PlayerDescription taken = new PlayerDescription(free.Name, free.PlayerType, free.PersonalityAI);
			taken.ApplicationID = guest;
			Assert.True(gs.ExecuteStateChange(new StateChangeModifyPlayerDescription(taken, gs.GameStateConstant.UniqueID)));
			Assert.Equal(new int[] { 1 }, gs.LocalPlayersHuman.ToArray(false));
			gs.ApplicationID = host;
			Assert.Equal(new int[] { 0 }, gs.LocalPlayersHuman.ToArray(false));
			// Both players count in PlayersHuman, including the one entered as Network.
			Assert.Equal(2, gs.PlayersHuman.Count);
		}
	}
}
