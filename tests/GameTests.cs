/*
 * Exercises the game rules on GameStateVolatile directly, without a Client or window. One
 * generated map is built on first use and shared by the tests, and NewGame deals three players
 * onto it with exact battle, road and card calculation, so the outcome a test computes beforehand
 * is the one that gets executed. The helpers make up a simple player. PlaceArmies puts armies on
 * border territories first, Attack builds the move from the game's own battle calculation,
 * BestAttack and FindAttack choose targets, and PlayTurn strings them into a turn. Tests use these
 * helpers to bring the game to the state they check. Every move goes through Execute, which
 * returns whether the game accepted it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using Belmebex.Game;
using Belmebex.Game.Util;
using Belmebex.GlobalUtil;
using Xunit;

namespace Belmebex.Tests
{
	/// <summary>
	/// Games made from new-game settings with 3 players on a generated map, played through the moves the program makes.
	/// </summary>
	public class GameTests
	{
		/// <summary>
		/// Built once and shared by every game of the class. The continent test puts back any
		/// change it makes to it.
		/// </summary>
		private static Belmebex.Map.Map _map;

		private static Belmebex.Map.Map TestMap()
		{
			// Every NewGame passes through here first, so the environment is set before the first
			// map or game is created.
			if (_map == null)
			{
				// the test host has no entry assembly to tell the environment by: run as the game does
				typeof(UtilEnvironment).GetField("_environmentType", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, EnvironmentType.Belmebex);
				NewMapSettings settings = new NewMapSettings();
				settings.GridGrootte = 24;
				settings.PixelGrootte = new Point(1024, 768);
				settings.CountTerritories = 30;
				settings.CountContinents = 6;
				settings.PercKristTovCond = 0.012f;
				settings.PercTerritory = 0.4f;
				settings.PercHarbors = 0.5f;
				settings.PercRoads = 0.5f;
				settings.CrossMapBoundary = true;
				settings.SeedInput = 17;
				_map = Belmebex.Map.Map.CreateMap(settings);
			}
			return _map;
		}

		private static GameStateVolatile NewGame(bool fow = false, int seed = 1)
		{
			NewGameSettings settings = new NewGameSettings(NewGameSettingsProfileType.Normal);
			// All games share the one map object, so a change made to the map is seen by later
			// games.
			settings.Map = TestMap();
			settings.Seed = seed;
			settings.BattleType = BattleType.Exact;
			settings.RoadType = BattleType.Exact;
			settings.CardPickingType = BattleType.Exact; // every new card is a joker
			if (fow)
				settings.FOWSettings = new FOWSettings();
			ArrayList entries = new ArrayList();
			// No personality is given; these tests play every move themselves through the helpers.
			entries.Add(new PlayerEntry(PlayerType.AI, null, Color.Red));
			entries.Add(new PlayerEntry(PlayerType.AI, null, Color.Green));
			entries.Add(new PlayerEntry(PlayerType.AI, null, Color.Blue));
			settings.SetPlayerEntriesProfile(settings.CurrentPlayerEntriesProfileType, entries);
			return new GameStateVolatile(settings);
		}

		private static bool Execute(GameStateVolatile game, Move move)
		{
			// Returns false, without throwing, when the game refuses the change; callers assert
			// the result.
			return game.ExecuteStateChange(new StateChangeExecuteMove(move, MoveDirectionType.New, game.GameStateConstant.UniqueID));
		}

		private static bool IsBorder(GameStateVolatile game, int territory)
		{
			// A territory counts as border if any neighbor has another owner. A territory without
			// neighbors is not border.
			TerritoryState ts = game.GetTerritoryState(territory);
			for (int i = 0; i < ts.Neighbors.Count; i++)
			{
				if (game.GetTerritoryState(ts.Neighbors[i]).Player != ts.Player)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Places the armies of the player on turn, border territories first.
		/// </summary>
		private static void PlaceArmies(GameStateVolatile game)
		{
			PlayerState ps = game.GetPlayerState(game.PlayerTurn.Player);
			// Pass 0 fills border territories only, and pass 1 spreads what is left over any
			// territory. Each placement is capped by CalcArmiesMaxToAdd. For example, with 7
			// armies to add and a cap of 5 on the first border territory, 5 go there and 2 go to
			// the next one. Armies can remain if every territory hits its cap.
			for (int pass = 0; pass < 2 && game.PlayerTurn.ArmiesToAdd > 0; pass++)
			{
				for (int i = 0; i < ps.Territories.Count && game.PlayerTurn.ArmiesToAdd > 0; i++)
				{
					int t = ps.Territories[i];
					if (pass == 0 && !IsBorder(game, t))
						continue;
					int armies = Math.Min(game.PlayerTurn.ArmiesToAdd, game.CalcArmiesMaxToAdd(t));
					if (armies > 0)
						Assert.True(Execute(game, game.Create_Move_AddArmies(t, armies)));
				}
			}
		}

		private static void PlaceUntilPlaying(GameStateVolatile game)
		{
			// Place and end turn, at most 10 times; the assert requires the Playing state
			// afterwards.
			for (int i = 0; i < 10 && game.GameStatus == GameStatusType.Placing; i++)
			{
				PlaceArmies(game);
				Assert.True(Execute(game, game.Create_Move_EndTurn()));
			}
			Assert.Equal(GameStatusType.Playing, game.GameStatus);
		}

		/// <summary>
		/// An attack with all but one army from source on dest, its outcome as the game calculates it.
		/// </summary>
		private static Move Attack(GameStateVolatile game, int source, int dest)
		{
			// All armies but one attack, since the source must keep one.
			int armies = game.GetTerritoryState(source).Armies - 1;
			int arriving, attackersLeft, roadLeft, defendersLeft;
			game.AttackCalculation_Road_Battle(source, armies, out arriving, out attackersLeft, dest, out roadLeft, out defendersLeft);
			// The exact result decides the move type. For example, 5 attacking 3 leave 2 and no
			// defenders, so the move is a success that places 2 armies. A failure records the
			// defenders left at parameter index 4, which the lost-attack test reads.
			if (defendersLeft > 0)
				return game.Create_Move_Attack_Failure(source, dest, armies, arriving, defendersLeft);
			return game.Create_Move_Attack_Succes(source, dest, armies, arriving, attackersLeft);
		}

		/// <summary>
		/// The strongest territory of the player on turn and its weakest enemy neighbor (or -1).
		/// </summary>
		private static int[] BestAttack(GameStateVolatile game)
		{
			// Stays {-1, -1} when no attack is allowed; PlayTurn checks the first entry.
			int[] best = { -1, -1 };
			int bestMargin = Int32.MinValue;
			PlayerState ps = game.GetPlayerState(game.PlayerTurn.Player);
			for (int i = 0; i < ps.Territories.Count; i++)
			{
				int source = ps.Territories[i];
				TerritoryState ts = game.GetTerritoryState(source);
				for (int j = 0; j < ts.Neighbors.Count; j++)
				{
					int dest = ts.Neighbors[j];
					if (!game.IsAttackAllowed(source, dest).Succes)
						continue;
					// The margin is what would survive after the route's road losses and the
					// defenders. For example, 8 armies with a loss of 2 against 3 defenders give
					// 8-1-2-3 = 2. Only a strictly larger margin replaces the best, so the first
					// of equal margins is kept.
					int margin = ts.Armies - 1 - game.Terr_SourceDest_ArmiesLost[source, dest] - game.GetTerritoryState(dest).Armies;
					if (margin > bestMargin)
					{
						bestMargin = margin;
						best = new[] { source, dest };
					}
				}
			}
			return best;
		}

		/// <summary>
		/// One turn of a simple player: hands in cards when it must, places, attacks while it wins, reinforces, ends.
		/// </summary>
		private static void PlayTurn(GameStateVolatile game)
		{
			PlaceArmies(game);
			HandInWhenMust(game);
			// At most 20 attacks. The loop stops when the game leaves Playing, no target remains,
			// or the predicted outcome is a loss.
			for (int i = 0; i < 20 && game.GameStatus == GameStatusType.Playing && game.PlayerTurn.CanAttack(); i++)
			{
				int[] attack = BestAttack(game);
				if (attack[0] < 0)
					break;
				Move move = Attack(game, attack[0], attack[1]);
				if (move.Type != MoveType.AttackSucces)
					break;
				Assert.True(Execute(game, move), "attack");
			}
			// Returns early once a conquest has ended the game, since reinforcing or ending the
			// turn would then be refused.
			if (game.GameStatus != GameStatusType.Playing)
				return;
			// Reinforcing brings armies, which are placed before the turn ends.
			if (game.PlayerTurn.CanReinforce())
				Assert.True(Execute(game, game.Create_Move_Reinforce()), "reinforce");
			PlaceArmies(game);
			HandInWhenMust(game);
			Assert.True(Execute(game, game.Create_Move_EndTurn()), "end turn");
		}

		private static void HandInWhenMust(GameStateVolatile game)
		{
			// Hands in the first set giving armies and places those armies, repeating while the
			// rules still demand a hand-in.
			while (game.GameStatus == GameStatusType.Playing && game.PlayerTurn.MustHandInCards())
			{
				CardCollectionResourceList sets = game.PlayerTurn.PlayerState.GetPossibleCardCollectionsResource(ResourceType.ArmiesToAdd);
				Assert.True(Execute(game, game.Create_Move_HandInCards(sets[0])), "hand in");
				PlaceArmies(game);
			}
		}

		/// <summary>
		/// Returns the first allowed attack whose predicted outcome matches win, or null when there
		/// is none.
		/// </summary>
		private static int[] FindAttack(GameStateVolatile game, bool win)
		{
			PlayerState ps = game.GetPlayerState(game.PlayerTurn.Player);
			for (int i = 0; i < ps.Territories.Count; i++)
			{
				int source = ps.Territories[i];
				TerritoryState ts = game.GetTerritoryState(source);
				for (int j = 0; j < ts.Neighbors.Count; j++)
				{
					int dest = ts.Neighbors[j];
					// Attack here only builds the move to read its type; nothing is executed.
					if (game.IsAttackAllowed(source, dest).Succes && (Attack(game, source, dest).Type == MoveType.AttackSucces) == win)
						return new[] { source, dest };
				}
			}
			return null;
		}

		[Fact]
		public void NewGameDealsEveryTerritoryWithOneArmyAndStartsPlacing()
		{
			GameStateVolatile game = NewGame();

			Assert.Equal(GameStatusType.Placing, game.GameStatus);
			Assert.Equal(3, game.PlayersCount);
			// The game has one territory for each territory of the shared map.
			Assert.Equal(TestMap().Territories.Length, game.TerritoriesCount);
			int owned = 0;
			for (int t = 0; t < game.TerritoriesCount; t++)
			{
				Assert.Equal(1, game.GetTerritoryState(t).Armies);
				owned += game.GetTerritoryState(t).Player >= 0 ? 1 : 0;
			}
			Assert.Equal(game.TerritoriesCount, owned);
			int first = game.PlayerTurn.Player;
			// Every territory already holds one army, so the first player places the placing total
			// minus the number of its territories.
			Assert.Equal(game.PlacingArmiesToAdd - game.GetPlayerState(first).Territories.Count, game.PlayerTurn.ArmiesToAdd);
			// -1 means no move has been made yet.
			Assert.Equal(-1, game.LastMove);
		}

		[Fact]
		public void PlacingArmiesEndsInPlayingWithinThePlacingMaximum()
		{
			GameStateVolatile game = NewGame();
			int first = game.PlayerTurn.Player;

			PlaceUntilPlaying(game);

			// After placing, the turn is back with the player who started.
			Assert.Equal(first, game.PlayerTurn.Player);
			for (int t = 0; t < game.TerritoriesCount; t++)
				Assert.True(game.GetTerritoryState(t).Armies <= game.GameStateConstant.RuleProfile.PlacingArmiesMaxPerTerritory);
			for (int p = 0; p < game.PlayersCount; p++)
				Assert.True(game.GetPlayerState(p).HasPlaced);
		}

		[Fact]
		public void AttackWonOccupiesTheTerritoryAndGivesACard()
		{
			GameStateVolatile game = NewGame();
			PlaceUntilPlaying(game);
			int[] attack = null;
			// Tries up to 30 turns to find a winnable attack, finishing a turn with PlayTurn
			// whenever there is none.
			for (int turn = 0; turn < 30 && attack == null; turn++)
			{
				PlaceArmies(game);
				HandInWhenMust(game);
				attack = game.PlayerTurn.CanAttack() ? FindAttack(game, true) : null;
				if (attack == null)
					PlayTurn(game);
			}
			Assert.NotNull(attack);
			int player = game.PlayerTurn.Player;
			int cards = game.GetPlayerState(player).Cards.CardsCount;
			int armies = game.GetTerritoryState(attack[0]).Armies - 1;
			int defender = game.GetTerritoryState(attack[1]).Player;
			int arriving, attackersLeft, roadLeft, defendersLeft;
			// Computed before the attack, so the asserts below compare the executed result with
			// the prediction.
			game.AttackCalculation_Road_Battle(attack[0], armies, out arriving, out attackersLeft, attack[1], out roadLeft, out defendersLeft);

			Assert.True(Execute(game, Attack(game, attack[0], attack[1])));

			Assert.Equal(player, game.GetTerritoryState(attack[1]).Player);
			Assert.Equal(attackersLeft, game.GetTerritoryState(attack[1]).Armies);
			Assert.Equal(1, game.GetTerritoryState(attack[0]).Armies);
			Assert.False(game.GetPlayerState(defender).Territories.Contains(attack[1]));
			Assert.Equal(cards + 1, game.GetPlayerState(player).Cards.CardsCount);
			// The new card is appended at the old count's index, and exact card picking makes it a
			// joker.
			Assert.Equal(CardType.Joker, game.GetPlayerState(player).Cards[cards]);
			Assert.True(game.PlayerTurn.HasAttacked);
		}

		[Fact]
		public void AttackLostLeavesTheDefenderWithWhatTheBattleLeft()
		{
			GameStateVolatile game = NewGame();
			PlaceUntilPlaying(game);
			PlaceArmies(game); // the armies of a continent held from the start come first
			int[] attack = FindAttack(game, false);
			Assert.NotNull(attack);
			int defender = game.GetTerritoryState(attack[1]).Player;
			Move move = Attack(game, attack[0], attack[1]);
			// Index 4 holds the defenders left, the last parameter given to
			// Create_Move_Attack_Failure.
			int defendersLeft = move.ParametersOriginal[4];

			Assert.True(Execute(game, move));

			Assert.Equal(defender, game.GetTerritoryState(attack[1]).Player);
			Assert.Equal(defendersLeft, game.GetTerritoryState(attack[1]).Armies);
			Assert.Equal(1, game.GetTerritoryState(attack[0]).Armies);
			// This is the first turn of play and the attack is lost, so the attacker holds no
			// card.
			Assert.Equal(0, game.GetPlayerState(game.PlayerTurn.Player).Cards.CardsCount);
		}

		[Fact]
		public void BattleCalculationExactAndRandom()
		{
			int left, defenders;
			BattleCalculation.BattleCalculation_Exact(5, out left, 3, out defenders);
			Assert.Equal(new[] { 2, 0 }, new[] { left, defenders });
			BattleCalculation.BattleCalculation_Exact(3, out left, 3, out defenders); // a tie is the defender's
			Assert.Equal(new[] { 0, 1 }, new[] { left, defenders });
			BattleCalculation.RoadCalculation_Exact(3, out left, 3, out defenders); // the road takes all, nothing stays
			Assert.Equal(new[] { 0, 0 }, new[] { left, defenders });

			// A fixed seed makes the 50 random battles repeat from run to run.
			Random random = new Random(5);
			for (int i = 0; i < 50; i++)
			{
				BattleCalculation.BattleCalculation_Random(6, out left, 4, out defenders, random);
				// Exactly one side ends with no armies, never both and never neither.
				Assert.True(left == 0 ^ defenders == 0);
				Assert.InRange(left, 0, 6);
				Assert.InRange(defenders, 0, 4);
			}
		}

		[Fact]
		public void MovingArmiesAlongARoadLosesTheRoadsArmies()
		{
			GameStateVolatile game = NewGame();
			PlaceUntilPlaying(game);
			PlaceArmies(game);
			int player = game.PlayerTurn.Player;
			int source = -1, dest = -1;
			PlayerState ps = game.GetPlayerState(player);
			for (int i = 0; i < ps.Territories.Count && source < 0; i++)
			{
				TerritoryState ts = game.GetTerritoryState(ps.Territories[i]);
				for (int j = 0; j < ts.Neighbors.Count && ts.Armies > 1; j++)
				{
					if (game.GetTerritoryState(ts.Neighbors[j]).Player == player)
					{
						source = ps.Territories[i];
						dest = ts.Neighbors[j];
						break;
					}
				}
			}
			Assert.True(source >= 0);
			// Limited both by the armies the source can spare and by what the turn still allows to
			// move.
			int armies = Math.Min(game.GetTerritoryState(source).Armies - 1, game.PlayerTurn.ArmiesToMove);
			int arriving, roadLeft;
			game.MoveCalculation_Road(source, armies, out arriving, dest, out roadLeft);
			// The road's loss comes off the armies moved, with a floor of 0. For example, moving 4
			// over a road that loses 1 delivers 3.
			Assert.Equal(Math.Max(0, armies - game.Terr_SourceDest_ArmiesLost[source, dest]), arriving);
			int sourceBefore = game.GetTerritoryState(source).Armies;
			int destBefore = game.GetTerritoryState(dest).Armies;

			Assert.True(Execute(game, game.Create_Move_Move(source, dest, armies, arriving)));

			// The source loses every army sent, while the destination gains only those that
			// arrive.
			Assert.Equal(sourceBefore - armies, game.GetTerritoryState(source).Armies);
			Assert.Equal(destBefore + arriving, game.GetTerritoryState(dest).Armies);
			Assert.True(game.PlayerTurn.HasMoved);
		}

		[Fact]
		public void HandingInTwoJokersGivesArmiesUnderTheDefaultProfile()
		{
			GameStateVolatile game = NewGame();
			PlaceUntilPlaying(game);
			for (int turn = 0; turn < 60 && game.GameStatus == GameStatusType.Playing; turn++)
			{
				// Placing first means the armies to add are compared below against the set alone.
				PlaceArmies(game);
				if (game.PlayerTurn.CanHandInCards())
					break;
				PlayTurn(game);
			}
			Assert.True(game.PlayerTurn.CanHandInCards());
			CardCollectionResourceList sets = game.PlayerTurn.PlayerState.GetPossibleCardCollectionsResource(ResourceType.ArmiesToAdd);
			Assert.True(sets.Count > 0);
			CardCollectionResource set = sets[0];
			int cardsBefore = game.PlayerTurn.PlayerState.Cards.CardsCount;

			Assert.True(Execute(game, game.Create_Move_HandInCards(set)));

			// Under exact card picking every card is a joker, and the default profile gives at
			// least 3 armies for the set.
			Assert.Equal(set.ResourceCount, game.PlayerTurn.ArmiesToAdd);
			Assert.True(set.ResourceCount >= 3);
			Assert.Equal(cardsBefore - set.CardsCount, game.PlayerTurn.PlayerState.Cards.CardsCount);
			Assert.True(game.PlayerTurn.HasHandedInCards);
		}

		[Fact]
		public void ActivatingARoadChangesItAndTheDistances()
		{
			GameStateVolatile game = NewGame();
			PlaceUntilPlaying(game);
			for (int turn = 0; turn < 60 && game.GameStatus == GameStatusType.Playing; turn++)
			{
				PlaceArmies(game);
				// Stops at the first turn that holds a set able to activate roads.
				if (game.PlayerTurn.CanHandInCards() && game.PlayerTurn.PlayerState.GetPossibleCardCollectionsResource(ResourceType.ActivationRoad).Count > 0)
					break;
				PlayTurn(game);
			}
			CardCollectionResourceList sets = game.PlayerTurn.PlayerState.GetPossibleCardCollectionsResource(ResourceType.ActivationRoad);
			Assert.True(sets.Count > 0, "no sets");
			Assert.True(Execute(game, game.Create_Move_HandInCards(sets[0])));
			Assert.True(game.PlayerTurn.RoadActionCountToDo > 0);
			// a road to activate, where possible one on the best route of two territories whose other roads are activated
			int road = -1, terr1 = -1, terr2 = -1;
			// Takes the first road that can be activated. It prefers one that is the only inactive
			// road on the best route of some pair of territories, since activating it must make
			// that route the pair's distance.
			for (int r = 0; r < game.RoadsCount && terr1 < 0; r++)
			{
				if (game.GetRoad(r).IsActivated || !game.IsChangeActivationRoadAllowed(r).Succes)
					continue;
				if (road < 0)
					road = r;
				for (int i = 0; i < game.TerritoriesCount && terr1 < 0; i++)
					for (int j = i + 1; j < game.TerritoriesCount && terr1 < 0; j++)
						if (OnlyInactiveRoadIs(game, game.Terr_SourceDest_RoadsUsed_Best[i, j], r))
						{
							road = r;
							terr1 = i;
							terr2 = j;
						}
			}
			Assert.True(road >= 0, "no road");
			int[,] lostBefore = (int[,])game.Terr_SourceDest_ArmiesLost.Clone();

			Assert.True(Execute(game, game.Create_Move_ChangeActivationRoad(road)));

			Assert.True(game.GetRoad(road).IsActivated);
			Assert.Equal(0, game.PlayerTurn.RoadActionCountToDo);
			if (terr1 >= 0)
			{
				// With its last inactive road activated, the pair's distance equals its best
				// distance, and the pair become neighbors.
				Assert.Equal(game.Terr_SourceDest_ArmiesLost_Best[terr1, terr2], game.Terr_SourceDest_ArmiesLost[terr1, terr2]);
				Assert.True(game.GetTerritoryState(terr1).Neighbors.Contains(terr2));
			}
			for (int i = 0; i < game.TerritoriesCount; i++)
				for (int j = 0; j < game.TerritoriesCount; j++)
					Assert.True(game.Terr_SourceDest_ArmiesLost[i, j] <= lostBefore[i, j]); // an activated road only shortens routes

			// Taking the move back must undo the activation.
			game.GotoMove(game.LastMove - 1, false);
			Assert.False(game.GetRoad(road).IsActivated);
		}

		private static bool OnlyInactiveRoadIs(GameStateVolatile game, int[] roads, int road)
		{
			// False when there is no route or the road is not on it. Otherwise true only if every
			// other road of the route is already activated.
			if (roads == null || Array.IndexOf(roads, road) < 0)
				return false;
			foreach (int r in roads)
			{
				if (r != road && !game.GetRoad(r).IsActivated)
					return false;
			}
			return true;
		}

		[Fact]
		public void EndOfTurnGoesToTheNextPlayerWithArmiesToPlace()
		{
			GameStateVolatile game = NewGame();
			PlaceUntilPlaying(game);
			int player = game.PlayerTurn.Player;
			Assert.False(game.CanExecuteMove(game.Create_Move_EndTurn(), MoveDirectionType.New)); // must reinforce first
			PlaceArmies(game);
			Assert.True(Execute(game, game.Create_Move_Reinforce()));
			// Reinforcing gives at least the profile's minimum.
			Assert.True(game.PlayerTurn.ArmiesToAdd >= game.GameStateConstant.RuleProfile.ReinforceMin);
			PlaceArmies(game);

			Assert.True(Execute(game, game.Create_Move_EndTurn()));

			Assert.Equal(game.CalcNextPlayer(player), game.PlayerTurn.Player);
			Assert.False(game.PlayerTurn.HasReinforced);
			// The next player starts with only the armies of the continents it holds.
			Assert.Equal(game.CalcArmiesToAddContinents(game.PlayerTurn.Player, true), game.PlayerTurn.ArmiesToAdd);
		}

		[Fact]
		public void AHeldContinentAddsItsGeneratedArmiesAndAManualValueWins()
		{
			GameStateVolatile game = NewGame();
			PlaceUntilPlaying(game);
			// Plays up to 300 turns until the player on turn holds a continent.
			for (int turn = 0; turn < 300 && game.PlayerTurn.PlayerState.Continents.Count == 0; turn++)
				PlayTurn(game);
			PlayerState ps = game.PlayerTurn.PlayerState;
			Belmebex.Map.Map map = game.GameStateConstant.Map;
			int armies = 0;
			for (int i = 0; i < ps.Continents.Count; i++)
				armies += map.Continents[ps.Continents[i]].Armies;

			// Each held continent adds at least one army.
			Assert.True(armies >= ps.Continents.Count && ps.Continents.Count > 0);
			Assert.Equal(armies, game.CalcArmiesToAddContinents(game.PlayerTurn.Player, false));

			Belmebex.Map.Continent continent = map.Continents[ps.Continents[0]];
			int generated = continent.Armies;
			// A manual value replaces the generated one.
			Assert.True(map.ExecuteMove(map.SetContinentProps_Move(continent, generated + 5, continent.FullName, continent.Texture, continent.Color, continent.Transparency), Belmebex.Map.MoveDirectionType.New));
			Assert.Equal(generated + 5, continent.Armies);
			// no manual value (0) again: the generated one, and the shared map as it was
			Assert.True(map.ExecuteMove(map.SetContinentProps_Move(continent, 0, continent.FullName, continent.Texture, continent.Color, continent.Transparency), Belmebex.Map.MoveDirectionType.New));
			// Setting 0 again restores the generated value, which leaves the shared map as later
			// tests expect it.
			Assert.Equal(generated, continent.Armies);
		}

		[Fact]
		public void EliminatedPlayersAreSkippedAndTheLastOneEndsTheGame()
		{
			GameStateVolatile game = NewGame();
			PlaceUntilPlaying(game);
			bool eliminated = false;
			for (int turn = 0; turn < 1500 && game.GameStatus == GameStatusType.Playing; turn++)
			{
				PlayTurn(game);
				eliminated |= game.PlayersAliveCount < game.PlayersCount;
				// An eliminated player is never on turn: the player on turn always holds
				// territories.
				Assert.True(game.GetPlayerState(game.PlayerTurn.Player).Territories.Count > 0);
			}

			Assert.True(eliminated);
			Assert.Equal(GameStatusType.Ended, game.GameStatus);
			Assert.Equal(1, game.PlayersAliveCount);
			Assert.Equal(game.TerritoriesCount, game.GetPlayerState(game.PlayerTurn.Player).Territories.Count);
			// No move is accepted once the game has ended.
			Assert.False(game.CanExecuteMove(game.Create_Move_EndTurn(), MoveDirectionType.New));
		}

		[Fact]
		public void GotoMoveBackAndForwardGivesEqualHashes()
		{
			GameStateVolatile game = NewGame();
			uint dealt = game.HashCode;
			PlaceUntilPlaying(game);
			for (int turn = 0; turn < 6; turn++)
				PlayTurn(game);
			uint now = game.HashCode;
			int last = game.LastMove;
			int[] armies = new int[game.TerritoriesCount];
			for (int t = 0; t < armies.Length; t++)
				armies[t] = game.GetTerritoryState(t).Armies;

			// Going back to before the first move restores the hash of the dealt game and the
			// Placing state.
			game.GotoMove(-1, false);
			Assert.Equal(dealt, game.HashCode);
			Assert.Equal(GameStatusType.Placing, game.GameStatus);

			game.GotoMove(last, false);
			Assert.Equal(now, game.HashCode);
			for (int t = 0; t < armies.Length; t++)
				Assert.Equal(armies[t], game.GetTerritoryState(t).Armies);
			// Goes to the middle of the game through a state change; integer division rounds down,
			// so a last move of 41 gives 20.
			Assert.True(game.ExecuteStateChange(new StateChangeGotoMove(last / 2, true, game.GameStateConstant.UniqueID)));
			Assert.Equal(last / 2, game.LastMove);
		}

		[Fact]
		public void TheGuiHearsOfEveryChangeUnlessAGotoMoveSilencesIt()
		{
			GameStateVolatile game = NewGame();
			ArrayList heard = new ArrayList();
			int executed = 0;
			// Records each notice as object, type and value, so the checks below can match all
			// three.
			game.GSVolObjModifiedIntValue += delegate(object obj, int type, int value) { heard.Add(new object[] { obj, type, value }); };
			game.MoveExecutionEnded += delegate(Move move, MoveDirectionType direction) { executed++; };
			int territory = game.GetPlayerState(game.PlayerTurn.Player).Territories[0];

			Assert.True(Execute(game, game.Create_Move_AddArmies(territory, 2)));

			Assert.Equal(1, executed);
			Assert.Contains(heard.ToArray(), h => ((object[])h)[0] == game.GetTerritoryState(territory)
				&& (int)((object[])h)[1] == (int)TerritoryStateModificationType.Armies && (int)((object[])h)[2] == 1);
			Assert.Contains(heard.ToArray(), h => ((object[])h)[0] is PlayerTurn && (int)((object[])h)[1] == (int)GameStateVolatile.PlayerTurnParamNames.ArmiesToAdd);

			heard.Clear();
			// Going back this way raises no notices and no move ending, yet the armies are
			// restored.
			game.GotoMove(-1, false);
			Assert.Empty(heard);
			Assert.Equal(1, executed);
			Assert.Equal(1, game.GetTerritoryState(territory).Armies);
		}

		[Fact]
		public void InAFogOfWarGameAPlayerSeesOnlyItsOwnAndNeighboringTerritories()
		{
			GameStateVolatile game = NewGame(true);
			PlaceUntilPlaying(game);
			for (int turn = 0; turn < 4; turn++)
				PlayTurn(game);

			for (int p = 0; p < game.PlayersCount; p++)
			{
				GameStateVolatileFOW view = game.GSSFOW[p];
				Assert.Equal(p, view.Viewpoint);
				for (int t = 0; t < game.TerritoriesCount; t++)
				{
					// A player's view shows a territory as currently explored only if the player
					// holds it or a neighbor of it; every other territory is never explored.
					bool sees = game.GetTerritoryState(t).Player == p;
					TerritoryState ts = game.GetTerritoryState(t);
					for (int n = 0; n < ts.Neighbors.Count; n++)
						sees |= game.GetTerritoryState(ts.Neighbors[n]).Player == p;
					Assert.Equal(sees ? FOWStatusType.CurrentlyExplored : FOWStatusType.NeverExplored, view.GetTerritoryState(t).FOWStatusDisplay);
				}
			}
		}

		[Fact]
		public void TheAiCopyPlaysAndTakesBackAMoveWithoutTouchingTheGame()
		{
			GameStateVolatile game = NewGame(true);
			int territory = game.GetPlayerState(game.PlayerTurn.Player).Territories[0];
			GameStateVolatileAI ai = new GameStateVolatileAI(game);
			// A fresh AI copy starts with the game's hash.
			Assert.Equal(game.HashCode, ai.HashCode);
			MoveAI move = new MoveAI();

			ai.Create_Move(MoveType.AddArmies, Parameters(territory, 2), move, 0);
			ai.ExecuteMove(move, MoveDirectionType.New);
			Assert.Equal(3, ai.GetTerritoryState(territory).Armies);
			// The move changes only the copy; the game keeps 1 army.
			Assert.Equal(1, game.GetTerritoryState(territory).Armies);
			Assert.NotEqual(game.HashCode, ai.HashCode);
			ai.ExecuteMove(move, MoveDirectionType.TakeBack);
			// Taking the move back restores the copy's hash.
			Assert.Equal(game.HashCode, ai.HashCode);

			GameStateVolatileAIFOW aiFOW = new GameStateVolatileAIFOW(game.GSSFOW[game.PlayerTurn.Player]);
			// An AI copy of a player's view also starts from the game as dealt.
			Assert.Equal(1, aiFOW.GetTerritoryState(territory).Armies);
		}

		[Fact]
		public void IllegalMovesAreRefused()
		{
			GameStateVolatile game = NewGame();
			PlaceUntilPlaying(game);
			PlaceArmies(game);
			int player = game.PlayerTurn.Player;
			int lastMove = game.LastMove;
			// A losing attack is chosen, so the player's territories are left as they are for the
			// refusals below.
			int[] attack = FindAttack(game, false);
			int notOwned = attack[1];
			int neighborOfIt = attack[0];

			Move fromNotOwned = game.Create_Move_Attack_Failure(notOwned, neighborOfIt, 1, 1, 1);
			Assert.False(game.CanExecuteMove(fromNotOwned, MoveDirectionType.New));
			Assert.False(Execute(game, fromNotOwned));
			int tooMany = game.GetTerritoryState(attack[0]).Armies;
			// Attacking with every army leaves none behind, so the move is refused.
			Assert.False(game.CanExecuteMove(game.Create_Move_Attack_Failure(attack[0], attack[1], tooMany, tooMany, 1), MoveDirectionType.New));
			Assert.True(game.Create_Move(MoveType.AddArmies, Parameters(notOwned, 1)) is FunctionResult);
			// The same reinforcement is refused under a new UniqueID and accepted under the game's
			// own ID.
			Assert.False(game.ExecuteStateChange(new StateChangeExecuteMove(game.Create_Move_Reinforce(), MoveDirectionType.New, new UniqueID())));
			Assert.True(Execute(game, game.Create_Move_Reinforce()));
			lastMove = game.LastMove;
			// No attack is allowed after reinforcing, and the refusal leaves the move count and
			// the turn unchanged.
			Assert.False(Execute(game, Attack(game, attack[0], attack[1]))); // no attack after reinforcing
			Assert.Equal(lastMove, game.LastMove);
			Assert.Equal(player, game.PlayerTurn.Player);
		}

		private static FastArrayList_Int32_NoBitIndex Parameters(params int[] values)
		{
			// Builds the parameter list the game's Create_Move takes from plain integers.
			FastArrayList_Int32_NoBitIndex list = new FastArrayList_Int32_NoBitIndex(true);
			list.Add(values);
			return list;
		}

		[Fact]
		public void RuleProfilesAndNewGameSettingsProfilesAreSavedAndLoaded()
		{
			RuleProfiles ruleProfiles = RuleProfiles.GetInstance();
			// The default profile cannot be edited, so the test adds its own profile.
			Assert.False(((RuleProfile)ruleProfiles.Profiles[RuleProfile.DefaultName]).Editable);
			RuleProfile mine = new RuleProfile("belmebextest");
			mine.CardsMax = 4;
			ruleProfiles.Profiles["belmebextest"] = mine;
			NewGameSettings settings = NewGameSettingsProfiles.GetInstance().GetCurrentProfile();
			settings.Seed = 4242;
			settings.RuleProfile = "belmebextest";
			try
			{
				ruleProfiles.Serialize();
				NewGameSettingsProfiles.GetInstance().Serialize();
				// Clearing both singletons makes the next GetInstance build new instances, which
				// must hold what Serialize wrote.
				typeof(RuleProfiles).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
				typeof(NewGameSettingsProfiles).GetField("_singleInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

				RuleProfile loaded = (RuleProfile)RuleProfiles.GetInstance().Profiles["belmebextest"];
				Assert.Equal(4, loaded.CardsMax);
				Assert.True(loaded.CardChanceCalculator.EstimateMaxResourceCount(ResourceType.ArmiesToAdd, 2) > 0);
				NewGameSettings back = NewGameSettingsProfiles.GetInstance().GetCurrentProfile();
				Assert.Equal(4242, back.Seed);
				Assert.Equal("belmebextest", back.RuleProfile);
			}
			finally
			{
				// Removes the test profile and writes the default profile name and seed 0 back
				// into the current settings, saving both.
				RuleProfiles.GetInstance().Profiles.Remove("belmebextest");
				RuleProfiles.GetInstance().Serialize();
				NewGameSettingsProfiles.GetInstance().GetCurrentProfile().RuleProfile = RuleProfile.DefaultName;
				NewGameSettingsProfiles.GetInstance().GetCurrentProfile().Seed = 0;
				NewGameSettingsProfiles.GetInstance().Serialize();
			}
		}
	}
}
