/*
 * Plays games of computer players on a generated map and checks that the GUI follows them. Covered
 * are the player and continent panels, the main window's reinforcement notice, the card table,
 * fog-of-war drawing, the player setup, the message box, the animations and road clicks. Shared
 * helpers build a started game, place a turn's armies and find an attack that changes a
 * continent's owner. The map is made once and reused by every test that builds a game. Some tests
 * need a shown window or a UI thread of their own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Thread = System.Threading.Thread;
using ApartmentState = System.Threading.ApartmentState;
using System.Windows.Forms;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using Belmebex.GameRenderer;
using Belmebex.GuiReusable;
using Belmebex.GuiReusable.Forms;
using Belmebex.GuiTemplates.Forms;
using GlacialComponents.Controls;
using Xunit;

namespace Belmebex.Tests
{
	public class GuiTests
	{
		/// <summary>
		/// NewGame creates this on first use and all tests share it; the fog-of-war test calls
		/// NewGame only to fill it.
		/// </summary>
		private static Belmebex.Map.Map _map;

		/// <summary>
		/// This runs before any test of the class, so every GUI type already sees the game
		/// environment.
		/// </summary>
		static GuiTests()
		{
			// the test host has no entry assembly to tell the environment by: run as the game does
			typeof(UtilEnvironment).GetField("_environmentType", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, EnvironmentType.Belmebex);
		}

		// A started game of computer players on a generated map.
		private static GameStateVolatile NewGame(int players, int seed)
		{
			// Map seed 5 is fixed, so every game has the same layout and only the game seed
			// varies.
			if (_map == null)
			{
				NewMapSettings mapSettings = new NewMapSettings();
				mapSettings.SeedInput = 5;
				_map = Belmebex.Map.Map.CreateMap(mapSettings);
			}
			NewGameSettings settings = new NewGameSettings(NewGameSettingsProfileType.Normal);
			settings.Map = _map;
			settings.Seed = seed;
			// The continent test precomputes an attack with AttackCalculation_Road_Battle and then
			// plays those numbers as a success move.
			settings.BattleType = BattleType.Exact;
			ArrayList entries = new ArrayList();
			for (int i = 0; i < players; i++)
			{
				// All players are computers with one personality, each coloured by its position in
				// the player colour list.
				entries.Add(new PlayerEntry(PlayerType.AI, new PersonalityAITimeBased("Barbarian", "barbarian", 5), UtilColors.GetInstance().ColorsPlayers[i]));
			}
			settings.SetPlayerEntriesProfile(settings.CurrentPlayerEntriesProfileType, entries);
			GameStateVolatile gs = new GameStateVolatile(settings);
			gs.Started = true;
			return gs;
		}

		private static void Execute(GameStateVolatile gs, Move move)
		{
			// Checking legality first makes a rejected move fail the test at the point where it
			// happens.
			Assert.True(gs.CanExecuteMove(move, MoveDirectionType.New));
			gs.ExecuteMove(move, MoveDirectionType.New);
		}

		// The player to move puts its armies to add on its territories, the given one first.
		internal static void PlaceArmies(GameStateVolatile gs, int first)
		{
			FastArrayList_Int32_ReadOnly own = gs.GetPlayerState(gs.PlayerTurn.Player).Territories;
			// i starts at -1, so the given territory is served before the player's own territories
			// in order, and the loop stops once nothing is left to add. For example, with 10 to
			// add and a maximum of 6 on the first territory, 6 go there and 4 to the next one that
			// takes armies.
			for (int i = -1; i < own.Count && gs.PlayerTurn.ArmiesToAdd > 0; i++)
			{
				int t = i < 0 ? first : own[i];
				int armies = Math.Min(gs.CalcArmiesMaxToAdd(t), gs.PlayerTurn.ArmiesToAdd);
				if (armies > 0)
					Execute(gs, gs.Create_Move_AddArmies(t, armies));
			}
		}

		// A territory of the player to move next to one whose taking changes the owner of its continent.
		private static bool FindAttack(GameStateVolatile gs, out int source, out int dest)
		{
			int attacker = gs.PlayerTurn.Player;
			source = -1;
			dest = -1;
			FastArrayList_Int32_ReadOnly own = gs.GetPlayerState(attacker).Territories;
			for (int i = 0; i < own.Count; i++)
			{
				int t = own[i];
				for (int j = 0; j < gs.GetTerritoryState(t).Neighbors.Count; j++)
				{
					int n = gs.GetTerritoryState(t).Neighbors[j];
					TerritoryState ts = gs.GetTerritoryState(n);
					ContinentState cs = gs.GetContinentState(ts.Continent);
					// completes stays true only if every other territory of the neighbour's
					// continent already belongs to the attacker, so that taking n gives it the
					// whole continent.
					bool completes = true;
					for (int k = 0; k < cs.Territories.Count; k++)
						completes &= cs.Territories[k] == n || gs.GetTerritoryState(cs.Territories[k]).Player == attacker;
					// An enemy neighbour qualifies if its owner holds its whole continent (taking
					// it breaks that hold) or if taking it completes the continent; source < 0
					// keeps the first pair found.
					if (ts.Player != attacker && (cs.Player == ts.Player || completes) && source < 0)
					{
						source = t;
						dest = n;
					}
				}
			}
			// When no pair qualifies it returns false, with both outs still -1.
			return source >= 0;
		}

		private static int SelectedPlayer(GlacialListUserControlPlayerGame panel)
		{
			// Returns the player index of the single selected row, or -1 if no row is selected; a
			// second selected row fails the test.
			int selected = -1;
			foreach (GLItem row in panel.GlacialList.Items)
			{
				if (row.Selected)
				{
					Assert.Equal(-1, selected);
					selected = ((PlayerState)row.Tag).Index;
				}
			}
			return selected;
		}

		private static Color OwnerFrame(GlacialListUserControlContinentGame panel, int continent)
		{
			// The owner colour is the top-left pixel of the picture in the row's second cell; an
			// unknown continent index throws.
			foreach (GLItem row in panel.GlacialList.Items)
			{
				if (((ContinentState)row.Tag).Index == continent)
					return ((Bitmap)((PictureBox)row.SubItems[1].Control).Image).GetPixel(0, 0);
			}
			throw new ArgumentException("no row for continent " + continent);
		}

		[Fact]
		public void ThePanelsFollowTheTurnsAndTheContinentOwnersOfAGame()
		{
			// a game where the first player, after placing, can take a continent from its owner or take a whole continent
			GameStateVolatile gs = null;
			GlacialListUserControlPlayerGame players = null;
			GlacialListUserControlContinentGame continents = null;
			int source = -1, dest = -1, continent = -1, ownerBefore = 0, armies = 0, arriving = 0, attackersLeft = 0, roadLeft, defendersLeft = 1;
			// defendersLeft starts at 1 so the loop runs at least once. It keeps trying seeds
			// until the precomputed attack leaves no defenders.
			for (int seed = 1; defendersLeft > 0; seed++)
			{
				gs = NewGame(2, seed);
				int attacker = gs.PlayerTurn.Player;
				// Seeds whose first player has no qualifying attack are skipped before any panel
				// is built.
				if (!FindAttack(gs, out source, out dest))
					continue;
				players = new GlacialListUserControlPlayerGame();
				continents = new GlacialListUserControlContinentGame();
				// Once GSGui is set the test never touches the panels again, so the later asserts
				// show that they follow the moves and select the player to move on their own.
				players.GSGui = gs;
				continents.GSGui = gs;
				Assert.Equal(gs.PlayerTurn.Player, SelectedPlayer(players));

				// placing: each player puts its armies on its territories and ends its turn
				for (int i = 0; i < gs.PlayersCount; i++)
				{
					int player = gs.PlayerTurn.Player;
					PlaceArmies(gs, player == attacker ? source : gs.GetPlayerState(player).Territories[0]);
					Execute(gs, gs.Create_Move_EndTurn());
					Assert.NotEqual(player, gs.PlayerTurn.Player);
					Assert.Equal(gs.PlayerTurn.Player, SelectedPlayer(players));
				}
				// After one round the game is in play and the turn is back with the attacker.
				Assert.Equal(GameStatusType.Playing, gs.GameStatus);
				Assert.Equal(attacker, gs.PlayerTurn.Player);

				continent = gs.GetTerritoryState(dest).Continent;
				ownerBefore = gs.GetContinentState(continent).Player;
				// Int32.MinValue marks a continent with no owner; its frame then shows the
				// continent's own colour instead of a player's.
				Color before = ownerBefore == Int32.MinValue ? gs.GetContinentState(continent).Continent.Color : gs.GetPlayerDescription(ownerBefore).Color;
				Assert.Equal(before.ToArgb(), OwnerFrame(continents, continent).ToArgb());

				// Any armies this turn brings go to the source first, and then all but one of its
				// armies attack.
				PlaceArmies(gs, source);
				armies = gs.GetTerritoryState(source).Armies - 1;
				// This precomputes the road travel and the battle: how many arrive, and how many
				// attackers and defenders are left.
				gs.AttackCalculation_Road_Battle(source, armies, out arriving, out attackersLeft, dest, out roadLeft, out defendersLeft);
			}
			// The precomputed numbers go into a success move, which changes the continent's owner
			// as FindAttack arranged.
			Execute(gs, gs.Create_Move_Attack_Succes(source, dest, armies, arriving, attackersLeft));

			int owner = gs.GetContinentState(continent).Player;
			Assert.NotEqual(ownerBefore, owner);
			// The frame must now show the new owner's colour, or the continent's colour if it has
			// no owner.
			Color expected = owner == Int32.MinValue ? gs.GetContinentState(continent).Continent.Color : gs.GetPlayerDescription(owner).Color;
			Assert.Equal(expected.ToArgb(), OwnerFrame(continents, continent).ToArgb());
		}

		[Fact]
		public void TheMainWindowShowsTheContinentArmiesATurnBeginsWith()
		{
			GameStateVolatile gs = NewGame(2, 4); // its first player holds a continent from the deal
			// Both players place but only the first ends its turn, so the end-turn below closes
			// the placing phase while the form is attached.
			PlaceArmies(gs, gs.GetPlayerState(gs.PlayerTurn.Player).Territories[0]);
			Execute(gs, gs.Create_Move_EndTurn());
			PlaceArmies(gs, gs.GetPlayerState(gs.PlayerTurn.Player).Territories[0]);
			using (Belmebex.Client.FormMain form = new Belmebex.Client.FormMain())
			{
				// The game is attached before the end-turn so the form sees the turn that begins.
				form.GameState = gs;

				Execute(gs, gs.Create_Move_EndTurn()); // the placing ends: the first player's turn begins

				// The first player gets continent armies, and the main window is expected to show
				// the information window titled with the continent-armies resource string; the
				// test hides it again afterwards.
				Assert.True(gs.PlayerTurn.PlayerState.ContReinforcements > 0);
				FormInformation information = FormInformation.GetInstance();
				Assert.True(information.Visible);
				Assert.Equal(Belmebex.Resources.UtilResource.GetInstance().GetResourceString("playerreceivescontarmiestitle"), information.Text);
				information.Hide();
			}
		}

		[Fact]
		public void TheCardTableOrdersTheTradeInsOfAHandAsTheRuleProfileValuesThem()
		{
			GameStateVolatile gs = NewGame(2, 1);
			// two soldiers, a sailor, an engineer and a joker
			gs.PlayerTurn.PlayerState.Cards.AddCards(new int[] { (int)CardType.Soldier, (int)CardType.Soldier, (int)CardType.Sailor, (int)CardType.Engineer, (int)CardType.Joker });
			TableLayoutPanelCards table = new TableLayoutPanelCards();
			// The first control of each row carries its CardCollectionResource in Tag, read below
			// as type, resource count and card count.
			table.AddRows(gs, false, 1000);

			List<string> rows = new List<string>();
			for (int row = 0; row < table.RowCount; row++)
			{
				CardCollectionResource kc = (CardCollectionResource)table.GetControlFromPosition(0, row).Tag;
				rows.Add(kc.ResourceType + " " + kc.ResourceCount + " " + kc.CardsCount);
			}
			// by resource type, then most resources first, then fewest cards
			Assert.Equal(new string[] { "ArmiesToAdd 14 3", "ArmiesToAdd 7 2", "ArmiesToAdd 5 2", "ArmiesToAdd 3 2", "ArmiesToMove 14 2", "ActivationRoad 1 2", "ActivationSeaBelmebex 1 2" }, rows.ToArray());
		}

		[Fact]
		public void AFogOfWarViewIsDrawnWithFogOverTheTerritoriesItsPlayerDoesNotSee()
		{
			// Only the shared map is needed here; the game built to create it is dropped.
			if (_map == null)
				NewGame(2, 1);
			NewGameSettings settings = new NewGameSettings(NewGameSettingsProfileType.Normal);
			settings.Map = _map;
			settings.Seed = 3;
			settings.FOWSettings = new FOWSettings();
			ArrayList entries = new ArrayList();
			for (int i = 0; i < 3; i++)
			{
				entries.Add(new PlayerEntry(PlayerType.AI, new PersonalityAITimeBased("Barbarian", "barbarian", 5), UtilColors.GetInstance().ColorsPlayers[i]));
			}
			settings.SetPlayerEntriesProfile(settings.CurrentPlayerEntriesProfileType, entries);
			GameStateVolatile real = new GameStateVolatile(settings);
			real.Started = true;
			// The first entry of GSSFOW is the game as its player sees it, and it has to be
			// started separately from the real game.
			GameStateVolatile view = real.GSSFOW[0];
			view.Started = true;

			int unseen = -1;
			// Finds the first territory the view does not currently see; the assert requires that
			// one exists with this seed and three players.
			for (int t = 0; t < view.TerritoriesCount && unseen < 0; t++)
			{
				if (((TerritoryStateFOW)view.GetTerritoryState(t)).FOWStatusDisplay != FOWStatusType.CurrentlyExplored)
					unseen = t;
			}
			Assert.True(unseen >= 0);
			// a point of the unseen territory away from its centre (army indicator) and its flag
			Belmebex.Map.ClosedCurveBase curve = null;
			// The last closed curve of the territory is the one used.
			foreach (Belmebex.Map.ClosedCurveBase cc in _map.Territories[unseen].ClosedCurves)
				curve = cc;
			Point inside = Point.Empty;
			Rectangle bounds = curve.Bounds;
			// Scans the bounding box in steps of 2 pixels for a point inside the curve whose
			// x-plus-y distance from the centre is over 30 pixels.
			for (int x = bounds.Left; x < bounds.Right && inside == Point.Empty; x += 2)
			{
				for (int y = bounds.Top; y < bounds.Bottom && inside == Point.Empty; y += 2)
				{
					if (curve.Region_GraphicsPathLines.IsVisible(x, y) && Math.Abs(x - _map.Territories[unseen].Center.X) + Math.Abs(y - _map.Territories[unseen].Center.Y) > 30)
						inside = new Point(x, y);
				}
			}

			Color withoutFog = Render(real).GetPixel(inside.X, inside.Y);
			Color withFog = Render(view).GetPixel(inside.X, inside.Y);
			// Fog must lower that pixel's HSB brightness by more than 0.1 compared with the same
			// map drawn from the real game.
			Assert.True(withFog.GetBrightness() < withoutFog.GetBrightness() - 0.1f);
		}

		/// <summary>
		/// Draws a game's whole map into a bitmap the size of the map's pixel bounds; the form only
		/// hosts the renderer and is not shown.
		/// </summary>
		private static Bitmap Render(GameStateVolatile gs)
		{
			FormTemplate form = new FormTemplate();
			form.ClientSize = _map.PixelBounds.Size;
			GameRendererSkins renderer = new GameRendererSkins(form, false);
			renderer.GSGui = gs;
			Bitmap bitmap = new Bitmap(form.ClientSize.Width, form.ClientSize.Height);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				renderer.Render(g, new Rectangle(Point.Empty, form.ClientSize));
			}
			return bitmap;
		}

		[Fact]
		public void ThePlayerSetupTakesItsSlidersFromTheFirstComputerAndCanBeShownBeforeItsSeats()
		{
			// The two personalities have different sliders, so the test can tell which one a seat
			// holds.
			PersonalityAITimeBased weak = new PersonalityAITimeBased("Monkey", "monkey", 2);
			PersonalityAITimeBased strong = new PersonalityAITimeBased("Knight", "knight", 8);
			weak.AgressionLevel = -4;
			weak.MilliSecondsPerMove = 7000;
			strong.AgressionLevel = 5;
			strong.MilliSecondsPerMove = 3000;
			PlayerTypeDisplay[] types = { new PlayerTypeDisplay(PlayerType.None), new PlayerTypeDisplay(PlayerType.Human), new PlayerTypeDisplay(PlayerType.AI) };
			PersonalityAIDisplay[] personalities = { new PersonalityAIDisplay(weak), new PersonalityAIDisplay(strong) };

			using (Form form = new Form())
			{
				PlayerEntriesControl setup = new PlayerEntriesControl();
				form.Controls.Add(setup);
				// The control is shown before Initialize sets up its four seats.
				form.Show();
				setup.Initialize(4, types, personalities, false);
				Color[] colors = UtilColors.GetInstance().ColorsPlayers;
				// entries as saved settings hold them: copies of the personalities
				setup.PlayerEntries = new ArrayList { new PlayerEntry(PlayerType.Human, (PersonalityAI)weak.Clone(), colors[0]),
					new PlayerEntry(PlayerType.AI, (PersonalityAI)strong.Clone(), colors[1]), new PlayerEntry(PlayerType.AI, (PersonalityAI)weak.Clone(), colors[2]) };

				// Only the three filled seats come back; the computer seat keeps the strong
				// personality's aggression of 5 and 3000 ms per move, not the values of the weak
				// one listed first.
				ArrayList entries = setup.PlayerEntries;
				Assert.Equal(3, entries.Count);
				Assert.Equal(PlayerType.Human, ((PlayerEntry)entries[0]).PlayerType);
				PlayerEntry computer = (PlayerEntry)entries[1];
				Assert.Equal(PlayerType.AI, computer.PlayerType);
				Assert.Equal(5, computer.PersonalityAI.AgressionLevel);
				Assert.Equal(3000, ((PersonalityAITimeBased)computer.PersonalityAI).MilliSecondsPerMove);
			}
		}

		[Fact]
		public void TheMessageBoxReturnsTheValueOfTheButtonChosen()
		{
			FormMessageBox box = FormMessageBox.GetInstance();
			// A WinForms timer ticks on the UI thread while ShowDialog's modal loop runs, and
			// after 300 ms it clicks the button labelled no.
			Timer timer = new Timer();
			timer.Interval = 300;
			timer.Tick += delegate
			{
				timer.Stop();
				foreach (Control control in box.Controls)
				{
					if (control is Button && control.Text == "no")
						((Button)control).PerformClick();
				}
			};
			timer.Start();
			// ShowDialog returns the text of the chosen button.
			Assert.Equal("no", box.ShowDialog(null, "Belmebex", "Stop the current game?", "yes", "no", "", "cancel", "yes"));
		}

		[Fact]
		public void AnAttackAndARoadsDestructionAreAnimatedToTheirEndOnAShownMap()
		{
			GameStateVolatile gs = NewGame(2, 1);
			int source = -1, dest = -1;
			// Finds the first territory with a neighbour held by another player, then the first
			// territory-to-territory road with points to draw.
			for (int t = 0; t < gs.TerritoriesCount && source < 0; t++)
			{
				TerritoryState ts = gs.GetTerritoryState(t);
				for (int j = 0; j < ts.Neighbors.Count && source < 0; j++)
				{
					if (gs.GetTerritoryState(ts.Neighbors[j]).Player != ts.Player)
					{
						source = t;
						dest = ts.Neighbors[j];
					}
				}
			}
			int road = -1;
			for (int r = 0; r < _map.Roads.Length && road < 0; r++)
			{
				if (gs.GetRoad(r).Type == Belmebex.Map.Roads.RoadType.TerritoryToTerritory && gs.GetRoad(r).GetPointsDisplay().Length > 0)
					road = r;
			}
			Assert.True(source >= 0 && road >= 0);

			// the animations run a frame loop on the UI thread until they are drawn to their end
			int played = 0;
			// The window and renderer are built on a new STA thread with its own message loop;
			// Shown fires only once that loop runs.
			Thread ui = new Thread(() =>
			{
				FormTemplate form = new FormTemplate();
				form.ClientSize = _map.PixelBounds.Size;
				GameRendererSkins renderer = new GameRendererSkins(form, false);
				renderer.GSGui = gs;
				form.Shown += delegate
				{
					renderer.PlayAnimation(new Belmebex.GameRenderer.Animation.Composite.Attack(renderer, source, dest, 1, 1, 0, 1, 1f));
					// played counts the animations that have returned; closing the form after both
					// ends Application.Run and the thread.
					played++;
					renderer.PlayAnimation(new Belmebex.GameRenderer.Animation.Composite.Destroy_TtT_TtW(renderer, road, 1f));
					played++;
					form.Close();
				};
				Application.Run(form);
			});
			ui.SetApartmentState(ApartmentState.STA);
			ui.IsBackground = true;
			ui.Start();
			// Both animations get up to a minute; a hung UI thread is a background thread, so it
			// fails the test without keeping the process alive.
			Assert.True(ui.Join(60000));
			Assert.Equal(2, played);
		}

		[Fact]
		public void ARoadClickedAfterARoadTradeInChangesAndTheTurnCanEnd()
		{
			GameStateVolatile gs = NewGame(2, 1);
			// This runs one pass more than there are players; the last pass places the first
			// playing turn's armies without ending the turn.
			for (int i = 0; i <= gs.PlayersCount; i++)
			{
				PlaceArmies(gs, gs.GetPlayerState(gs.PlayerTurn.Player).Territories[0]);
				if (i < gs.PlayersCount)
					Execute(gs, gs.Create_Move_EndTurn());
			}
			gs.PlayerTurn.PlayerState.Cards.AddCards(new int[] { (int)CardType.Engineer, (int)CardType.Engineer });
			// Trading two engineers for a road activation leaves a turn that cannot end until a
			// road is changed.
			Execute(gs, gs.Create_Move_HandInCards(gs.PlayerTurn.PlayerState.GetPossibleCardCollectionsResource(ResourceType.ActivationRoad)[0]));
			Assert.False(gs.PlayerTurn.CanEndTurn());

			// the middle of a road the turn may change, clicked on the map as the main window does
			Belmebex.Map.Roads.Road road = Array.Find(_map.Roads, r => gs.IsChangeActivationRoadAllowed(r.IndexGameState).Succes);
			FormTemplate form = new FormTemplate();
			form.ClientSize = _map.PixelBounds.Size;
			GameRendererSkins renderer = new GameRendererSkins(form, false);
			renderer.GSGui = gs;
			// The point at the road's middle GE is moved from map coordinates into client
			// coordinates by subtracting the corner of PixelBounds before it goes to GetRoads.
			Point point = _map.GECalculator.GetMiddelpuntMap(road.GES[road.GES.Count / 2]);
			// Several roads can lie under one point, so the first one that may be changed is
			// taken.
			Belmebex.Map.Roads.Road clicked = renderer.GetRoads(new Point(point.X - _map.PixelBounds.X, point.Y - _map.PixelBounds.Y)).Find(r => gs.IsChangeActivationRoadAllowed(r.IndexGameState).Succes);
			bool activated = gs.GetRoad(clicked.IndexGameState).IsActivated;
			// The move takes the road's game-state index as its only parameter.
			FastArrayList_Int32_NoBitIndex p = new FastArrayList_Int32_NoBitIndex(1, true);
			p.Add(clicked.IndexGameState);
			Execute(gs, (Move)gs.Create_Move(MoveType.ChangeActivationRoad, p));

			// Changing the road flips its activation and lets the turn end.
			Assert.NotEqual(activated, gs.GetRoad(clicked.IndexGameState).IsActivated);
			Assert.True(gs.PlayerTurn.CanEndTurn());
		}
	}
}
