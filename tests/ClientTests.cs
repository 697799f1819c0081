/*
 * Drives the program's singleton Client and its main window FormMain in-process, reaching private
 * fields, methods and events by reflection. NewGame builds started games of human or AI players.
 * Load hands a game to the Client and waits on GameStateChangedGUI for the copy the GUI shows, and
 * the tests then inspect that copy. Window tests build FormMain with MainWindow. Pump runs the
 * WinForms message loop so queued window work is handled, and UntilTheMoveHasEnded waits for
 * MoveExecutionEnded. Because the Client is shared, each test that loads a game unloads it with
 * LoadGameState(null) in a finally block, and Load ignores the null state that such an unload
 * reports.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Belmebex.AI_lib;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using Xunit;

namespace Belmebex.Tests
{
	/// <summary>
	/// Games loaded into the Client (the program's game session), as the main window does it.
	/// </summary>
	public class ClientTests
	{
		/// <summary>
		/// Runs before the first instance is made, so the Client and forms start with the
		/// environment already set.
		/// </summary>
		static ClientTests()
		{
			// the test host has no entry assembly to tell the environment by: run as the game does
			typeof(UtilEnvironment).GetField("_environmentType", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, EnvironmentType.Belmebex);
		}

		/// <summary>
		/// Every entry gets its own clone of the max-eval personality, human entries included, in
		/// the order of playerTypes.
		/// </summary>
		private static GameStateVolatile NewGame(int seed, params PlayerType[] playerTypes)
		{
			NewMapSettings mapSettings = new NewMapSettings();
			mapSettings.SeedInput = seed;
			mapSettings.GridGrootte = 24;
			mapSettings.CountTerritories = 16;
			mapSettings.CountContinents = 4;
			NewGameSettings settings = new NewGameSettings(NewGameSettingsProfileType.Normal);
			settings.Seed = seed;
			settings.Map = Belmebex.Map.Map.CreateMap(mapSettings);
			ArrayList entries = new ArrayList();
			FactoryBMC factory = FactoryBMC.GetInstance();
			for (int i = 0; i < playerTypes.Length; i++)
			{
				// the quick computer: the default barbarian that evaluates few moves
				PersonalityAIMaxEvalBased pers = (PersonalityAIMaxEvalBased)factory.PersAI_MEB_Loaded[0].Clone();
				// Five evaluations per move keep a whole AI game within the time limit of the AI
				// game test.
				pers.MovesEvaluatedPerMove = 5;
				entries.Add(new PlayerEntry(playerTypes[i], pers, Color.Red));
			}
			settings.SetPlayerEntriesProfile(settings.CurrentPlayerEntriesProfileType, entries);
			GameStateVolatile gs = new GameStateVolatile(settings);
			// Marked started before loading; the dialog test checks that a loaded game is shown
			// started.
			gs.Started = true;
			return gs;
		}

		// The game loaded into the Client; the GUI copy it shows.
		private static GameStateVolatile Load(Belmebex.Client.Client client, GameStateVolatile game)
		{
			GameStateVolatile gsGui = null;
			// The event lets the test block until the handler has stored the GUI copy, whichever
			// thread raises GameStateChangedGUI.
			ManualResetEvent shown = new ManualResetEvent(false);
			// the null state of the game a test before unloaded may still come: wait for this test's game
			Belmebex.Client.EventHandlerGameStateChangedGUI handler = delegate(GameStateVolatile gs) { if (gs != null) { gsGui = gs; shown.Set(); } };
			client.GameStateChangedGUI += handler;
			client.LoadGameState(game);
			bool loaded = shown.WaitOne(10000);
			// The handler comes off before the assert, so a timed-out wait leaves no handler on
			// the shared Client.
			client.GameStateChangedGUI -= handler;
			Assert.True(loaded);
			return gsGui;
		}

		[Fact]
		public void ALocalGameOfComputersIsPlayedByTheAIUntilAPlayerHasWon()
		{
			Belmebex.Client.Client client = Belmebex.Client.Client.GetInstance();
			try
			{
				GameStateVolatile game = NewGame(11, PlayerType.AI, PlayerType.AI, PlayerType.AI);
				GameStateVolatile gsGui = Load(client, game);
				// The GUI works on its own copy, so the tests below read gsGui, not the game they
				// passed in.
				Assert.NotSame(game, gsGui);

				const int MoveCap = 3000;
				// Polls every 100 ms. It stops when the game ends, when 3000 moves are reached, or
				// after 240 s, whichever comes first.
				DateTime end = DateTime.Now.AddSeconds(240);
				while (gsGui.GameStatus != GameStatusType.Ended && gsGui.LastMove < MoveCap && DateTime.Now < end)
				{
					Thread.Sleep(100);
				}
				Assert.True(gsGui.LastMove > 50, "moves: " + gsGui.LastMove);
				// A run that hits the time limit before the move cap without the game ending fails
				// here.
				Assert.True(gsGui.GameStatus == GameStatusType.Ended || gsGui.LastMove >= MoveCap, "status " + gsGui.GameStatus + " after " + gsGui.LastMove + " moves");
				if (gsGui.GameStatus == GameStatusType.Ended)
				{
					int winners = 0;
					// When the game has ended, exactly one player may still hold territories.
					for (int p = 0; p < gsGui.PlayersCount; p++)
					{
						if (gsGui.GetPlayerState(p).Territories.Count > 0)
							winners++;
					}
					Assert.Equal(1, winners);
				}
			}
			finally
			{
				// Stops the AI before unloading, so it does not keep playing on the shared Client
				// into the next test.
				client.StopAI();
				client.LoadGameState(null);
			}
		}
	
		/// <summary>
		/// Receives the manager's internal event. Report's signature must match the event's handler
		/// type for CreateDelegate to bind it.
		/// </summary>
		private class IllegalStateChangeRecorder
		{
			public UniqueID Reported;
			public ManualResetEvent ReportedEvent = new ManualResetEvent(false);

			public void Report(UniqueID uniqueIDGSConst)
			{
				Reported = uniqueIDGSConst;
				ReportedEvent.Set();
			}
		}

		[Fact]
		public void AnIllegalStateChangeIsReportedThroughIllegalStateChangeReceived()
		{
			Belmebex.Client.Client client = Belmebex.Client.Client.GetInstance();
			// the Client's game state manager and its internal event, as the Client subscribes to it
			object manager = typeof(Belmebex.Client.Client).GetField("_gsManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client);
			EventInfo illegalStateChangeReceived = manager.GetType().GetEvent("IllegalStateChangeReceived", BindingFlags.NonPublic | BindingFlags.Instance);
			IllegalStateChangeRecorder recorder = new IllegalStateChangeRecorder();
			// Binds Report on this recorder to the event's delegate type; CreateDelegate throws if
			// the signatures differ.
			Delegate report = Delegate.CreateDelegate(illegalStateChangeReceived.EventHandlerType, recorder, typeof(IllegalStateChangeRecorder).GetMethod("Report"));
			// GetAddMethod(true) returns the non-public add accessor, so a handler can be attached
			// to an internal event.
			illegalStateChangeReceived.GetAddMethod(true).Invoke(manager, new object[] { report });
			try
			{
				GameStateVolatile game = NewGame(12, PlayerType.Human, PlayerType.Human);
				GameStateVolatile gsGui = Load(client, game);

				int player = gsGui.PlayerTurn.Player;
				int notOwned = 0;
				// Finds the first territory not held by the player on turn. Both human players
				// were dealt territories, so such a territory exists.
				while (gsGui.GetTerritoryState(notOwned).Player == player)
					notOwned++;
				int armiesBefore = gsGui.GetTerritoryState(notOwned).Armies;
				// Adding armies to another player's territory is refused. The report must carry
				// the loaded game's ID, and the army count must stay as it was.
				client.ExecuteMoveLocally(gsGui.Create_Move_AddArmies(notOwned, 1), MoveDirectionType.New, gsGui.GameStateConstant.UniqueID);

				Assert.True(recorder.ReportedEvent.WaitOne(10000), "the illegal change was not reported");
				Assert.Equal(game.GameStateConstant.UniqueID, recorder.Reported);
				Assert.Equal(armiesBefore, gsGui.GetTerritoryState(notOwned).Armies);
			}
			finally
			{
				// Detaches through the non-public remove accessor so the recorder does not stay on
				// the shared manager.
				illegalStateChangeReceived.GetRemoveMethod(true).Invoke(manager, new object[] { report });
				client.LoadGameState(null);
			}
		}
	
		[Fact]
		public void TheNewGameDialogWithFogOfWarCheckedMakesAFogOfWarGameShownStarted()
		{
			Belmebex.Client.Client client = Belmebex.Client.Client.GetInstance();
			try
			{
				GameStateVolatile gsGui;
				using (Belmebex.Client.FormNewGame form = new Belmebex.Client.FormNewGame())
				{
					((CheckBox)typeof(Belmebex.Client.FormNewGame).GetField("_checkBoxFOW", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Checked = true;
					typeof(Belmebex.Client.FormNewGame).GetMethod("buttonOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, System.EventArgs.Empty });
					Assert.True(form.GameState.IsFOWGame);
					// Loaded inside the using block, so form.GameState is read before the form is
					// disposed.
					gsGui = Load(client, form.GameState);
				}
				// the human's view of the game, started as the game is
				Assert.True(gsGui is GameStateVolatileFOW && gsGui.Started);
			}
			finally
			{
				client.LoadGameState(null);
			}
		}
	
		/// <summary>
		/// Invokes a non-public instance method by name. GetMethod throws if the name is
		/// overloaded, and an exception from the method arrives wrapped in
		/// TargetInvocationException.
		/// </summary>
		private static object Call(object target, string method, params object[] args)
		{
			return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
		}

		[Fact]
		public void AServerStateCallThatFailsLeavesTheLockFreeForTheNextConnect()
		{
			Belmebex.Client.Client client = Belmebex.Client.Client.GetInstance();
			MethodInvocation failing = new MethodInvocation();
			failing.MethodName = "NoSuchMethod";
			failing.ParamValues = new object[0];
			// Any exception type is accepted, because reflection wraps the one the method throws.
			Assert.ThrowsAny<Exception>(() => Call(client, "_queueServerState_ProcessMessage", failing));
			ReaderWriterLock lockServerState = (ReaderWriterLock)typeof(Belmebex.Client.Client).GetField("_lockServerState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client);
			// IsReaderLockHeld reports on the calling thread, which is the thread that ran the
			// failing call.
			Assert.False(lockServerState.IsReaderLockHeld);
		}

		[Fact]
		public void TheMainWindowSaysWhyAMoveIsRefusedAndShowsAServersMessageTranslated()
		{
			using (Belmebex.Client.FormMain form = new Belmebex.Client.FormMain())
			{
				GameStateVolatile gs = NewGame(14, PlayerType.Human, PlayerType.Human);
				// The window is built without a Client; the game is handed straight to its GUI
				// state handler.
				Call(form, "InitializeGameView");
				Call(form, "_client_GameStateChangedGUI", gs);
				int notOwned = 0;
				while (gs.GetTerritoryState(notOwned).Player == gs.PlayerTurn.Player)
					notOwned++;
				// Adding an army to another player's territory must be refused with the status
				// text checked below.
				Call(form, "ExecuteMove", MoveType.AddArmies, new int[] { notOwned, 1 });
				Assert.Equal("Select one of your territories.", ((Label)typeof(Belmebex.Client.FormMain).GetField("_labelStatus", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text);

				// the server stand-in refuses an alias in use with "{networkaliasinuse} <alias>"
				Belmebex.GuiReusable.Forms.FormMessageBox box = Belmebex.GuiReusable.Forms.FormMessageBox.GetInstance();
				string shown = null;
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Interval = 300;
				// The assert after the call expects the text already read, so the timer must read
				// the label and close the box while the call is still showing it.
				timer.Tick += delegate
				{
					timer.Stop();
					shown = ((Control)typeof(Belmebex.GuiReusable.Forms.FormMessageBox).GetField("labelMessage", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box)).Text;
					box.Close();
				};
				timer.Start();
				// The message's braced key is replaced by translated text, and the alias after it
				// is kept.
				Call(form, "_client_MessageBoxInfoReceived", "erroroccurred", "{networkaliasinuse} root");
				Assert.Equal("This network alias is in use already: root", shown);
			}
		}
	
		// A main window showing the Client's game; its events come back to this thread, as in the program.
		private static Belmebex.Client.FormMain MainWindow(Belmebex.Client.Client client, GameStateVolatile gsGui)
		{
			Belmebex.Client.FormMain form = new Belmebex.Client.FormMain();
			// Puts the shared Client into the form's private field, so the window acts on the game
			// that Client has loaded.
			typeof(Belmebex.Client.FormMain).GetField("_client", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, client);
			// Reading Handle creates the window handle, which the form needs before calls can be
			// marshalled to it.
			IntPtr handle = form.Handle;
			Call(form, "InitializeGameView");
			Call(form, "_client_GameStateChangedGUI", gsGui);
			return form;
		}

		// Runs the window's events until done, 10 s at most.
		private static void Pump(Func<bool> done)
		{
			// Returns after 10 s even if done never turns true; callers assert the outcome. The
			// final DoEvents handles messages queued by the last step.
			DateTime end = DateTime.Now.AddSeconds(10);
			while (!done() && DateTime.Now < end)
				Application.DoEvents();
			Application.DoEvents();
		}

		// Waits until the move the action sends has ended, so the main window has handled its end too.
		private static void UntilTheMoveHasEnded(GameStateVolatile gsGui, Action action)
		{
			bool ended = false;
			GameStateVolatile.EventHandlerMoveExecuted handler = delegate { ended = true; };
			// Subscribes before running the action, so an ending raised during the action itself
			// is not missed.
			gsGui.MoveExecutionEnded += handler;
			action();
			Pump(() => ended);
			gsGui.MoveExecutionEnded -= handler;
		}

		// The human on turn places an army on his first territory through the main window, and the game takes it.
		private static int PlaceAnArmy(Belmebex.Client.FormMain form, GameStateVolatile gsGui)
		{
			// Uses the first territory of the player on turn; the assert checks that exactly one
			// army arrived there.
			int territory = gsGui.GetPlayerState(gsGui.PlayerTurn.Player).Territories[0];
			int armies = gsGui.GetTerritoryState(territory).Armies;
			UntilTheMoveHasEnded(gsGui, () => Call(form, "ExecuteMove", MoveType.AddArmies, new int[] { territory, 1 }));
			Assert.Equal(armies + 1, gsGui.GetTerritoryState(territory).Armies);
			return territory;
		}

		[Fact]
		public void ACardSetSelectedWhileArmiesAreToBePlacedLeavesTheGameTakingThePlacing()
		{
			Belmebex.Client.Client client = Belmebex.Client.Client.GetInstance();
			try
			{
				GameStateVolatile game = NewGame(15, PlayerType.Human, PlayerType.Human);
				// The cards are added to the game before loading, so the GUI copy starts with the
				// three Soldier cards.
				game.PlayerTurn.PlayerState.Cards.AddCards(new int[] { (int)CardType.Soldier, (int)CardType.Soldier, (int)CardType.Soldier });
				GameStateVolatile gsGui = Load(client, game);
				using (Belmebex.Client.FormMain form = MainWindow(client, gsGui))
				{
					Assert.True(gsGui.PlayerTurn.ArmiesToAdd > 0);

					// the player clicks a set in the card table, then places an army
					Belmebex.GuiReusable.TableLayoutPanelCards table = (Belmebex.GuiReusable.TableLayoutPanelCards)typeof(Belmebex.Client.FormMain).GetField("_tableCards", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
					RadioButton set = (RadioButton)table.GetControlFromPosition(0, 0);
					// Selecting a set while armies still wait to be placed must be refused, and
					// the button unchecks itself.
					set.Checked = true;
					Assert.False(set.Checked); // refused, and to be selected again once allowed
					PlaceAnArmy(form, gsGui);
					// All three cards are still held, so the refused selection handed nothing in.
					Assert.Equal(3, gsGui.PlayerTurn.PlayerState.Cards.CardsToInt.Length);
				}
			}
			finally
			{
				client.LoadGameState(null);
			}
		}

		[Fact]
		public void ALoneSetTheCardTableSelectsAfterAMoveIsHandedInOnceAndTheGameGoesOn()
		{
			Belmebex.Client.Client client = Belmebex.Client.Client.GetInstance();
			try
			{
				GameStateVolatile game = NewGame(16, PlayerType.Human, PlayerType.Human);
				for (int i = 0; i <= game.PlayersCount; i++) // each player places his armies, then the first one's turn begins
				{
					// Runs for each player and then once more, so the first player's new turn also
					// has its armies placed before the cards are added.
					GuiTests.PlaceArmies(game, game.GetPlayerState(game.PlayerTurn.Player).Territories[0]);
					if (i < game.PlayersCount)
						game.ExecuteMove(game.Create_Move_EndTurn(), MoveDirectionType.New);
				}
				game.PlayerTurn.PlayerState.Cards.AddCards(new int[] { (int)CardType.Soldier, (int)CardType.Soldier }); // one set only
				GameStateVolatile gsGui = Load(client, game);
				int handedIn = 0;
				// Counts only hand-ins executed as new moves; taking the move back does not count.
				gsGui.MoveExecutionEnded += delegate(Move move, MoveDirectionType md) { if (move.Type == MoveType.HandInCards && md == MoveDirectionType.New) handedIn++; };
				using (Belmebex.Client.FormMain form = MainWindow(client, gsGui))
				{
					// the table selects the lone set and hands it in; taken back, the cards come back in one move that
					// raises AddCards twice, and the table selects the set again
					Pump(() => handedIn == 1);
					// Taking back the hand-in returns the cards, and the window must hand them in
					// once more, bringing the count to two.
					client.GotoMove(gsGui.LastMove - 1, true, gsGui.GameStateConstant.UniqueID);
					Pump(() => handedIn == 2);
					PlaceAnArmy(form, gsGui);
					// After the placement there is still no third hand-in.
					Assert.Equal(2, handedIn);
				}
			}
			finally
			{
				client.LoadGameState(null);
			}
		}
	
		[Fact]
		public void TakeForwardAtTheNewestMoveSendsNothingAndTheNextPlacementIsTaken()
		{
			Belmebex.Client.Client client = Belmebex.Client.Client.GetInstance();
			try
			{
				GameStateVolatile gsGui = Load(client, NewGame(17, PlayerType.Human, PlayerType.Human));
				using (Belmebex.Client.FormMain form = MainWindow(client, gsGui))
				{
					// Moving forward from the newest move sends nothing and shows this refusal.
					Call(form, "GotoMove", 1);
					Assert.Equal("That move is not allowed now.", ((Label)typeof(Belmebex.Client.FormMain).GetField("_labelStatus", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text);
					int territory = PlaceAnArmy(form, gsGui);
					// The army count before the placement that PlaceAnArmy just made.
					int armies = gsGui.GetTerritoryState(territory).Armies - 1;

					// and Take back move undoes it
					UntilTheMoveHasEnded(gsGui, () => Call(form, "GotoMove", -1));
					Assert.Equal(armies, gsGui.GetTerritoryState(territory).Armies);
				}
			}
			finally
			{
				client.LoadGameState(null);
			}
		}

		[Fact]
		public void AMoveIsTakenBackAndForwardAndTheGameIsReplayedFromItsStart()
		{
			Belmebex.Client.Client client = Belmebex.Client.Client.GetInstance();
			// An AutoResetEvent is used, so each GUI state satisfies one wait, including the new
			// state that the replay shows later.
			AutoResetEvent shown = new AutoResetEvent(false);
			GameStateVolatile gsGui = null;
			Belmebex.Client.EventHandlerGameStateChangedGUI handler = delegate(GameStateVolatile gs) { if (gs != null) { gsGui = gs; shown.Set(); } };
			client.GameStateChangedGUI += handler;
			try
			{
				GameStateVolatile game = NewGame(13, PlayerType.Human, PlayerType.Human);
				client.LoadGameState(game);
				Assert.True(shown.WaitOne(10000));
				int lastMove = gsGui.LastMove;
				int territory = gsGui.GetPlayerState(gsGui.PlayerTurn.Player).Territories[0];
				int armies = gsGui.GetTerritoryState(territory).Armies;
				ManualResetEvent moved = new ManualResetEvent(false);
				// Attached to this GUI copy; the replay below delivers a new copy, and this
				// handler is not moved to it.
				gsGui.MoveExecutionEnded += delegate { moved.Set(); };

				client.ExecuteMove(gsGui.Create_Move_AddArmies(territory, 1), MoveDirectionType.New, gsGui.GameStateConstant.UniqueID);
				Assert.True(moved.WaitOne(10000));
				Assert.Equal(lastMove + 1, gsGui.LastMove);
				// Reset before each step, so each wait sees only that step's move ending.
				moved.Reset();
				client.GotoMove(lastMove, true, gsGui.GameStateConstant.UniqueID);
				Assert.True(moved.WaitOne(10000));
				Assert.Equal(lastMove, gsGui.LastMove);
				Assert.Equal(armies, gsGui.GetTerritoryState(territory).Armies);
				moved.Reset();
				client.GotoMove(lastMove + 1, true, gsGui.GameStateConstant.UniqueID);
				Assert.True(moved.WaitOne(10000));
				Assert.Equal(armies + 1, gsGui.GetTerritoryState(territory).Armies);

				// The replay delivers a new GUI state, which the handler stores in gsGui. It
				// starts before the first move, at LastMove -1.
				client.ReplayGameAfterEnded(gsGui);
				Assert.True(shown.WaitOne(10000));
				Assert.True(gsGui.Replay);
				Assert.Equal(-1, gsGui.LastMove);
			}
			finally
			{
				client.GameStateChangedGUI -= handler;
				client.LoadGameState(null);
			}
		}
	}
}
