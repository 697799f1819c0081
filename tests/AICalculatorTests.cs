/*
 * Plays a generated three-player AI game with the Barbarian engine until a chosen state is
 * reached, then lets one engine think on it and checks that engine's private calculators. The
 * helpers Get, Set and Call reach private fields and methods by name. They are used to confirm
 * that the calculators held in engineControl.settings are the same objects attached to the
 * GameStateVolatileAI. They also check what those calculators hold: distances, attack counts and
 * move reach. Two tests compare the calculators left after the search with a fresh calculation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Belmebex.AI_lib;
using Belmebex.AI_Shared.Engines;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using Xunit;

namespace Belmebex.Tests
{
	// The engine's calculators (003's internal types, reached by reflection as the engine holds them).
	public class AICalculatorTests
	{
		/// <summary>
		/// Public and non-public instance members; Call adds Static so static methods are found
		/// too.
		/// </summary>
		private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>
		/// Runs once, before the first test of this class builds a game or engine, and sets the
		/// private static environment field to Belmebex.
		/// </summary>
		static AICalculatorTests()
		{
			typeof(UtilEnvironment).GetField("_environmentType", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, EnvironmentType.Belmebex);
		}

		/// <summary>
		/// Walks from the runtime type up through each base type with DeclaredOnly, because
		/// GetField never returns a private field declared on a base type. Throws
		/// MissingFieldException naming the runtime type when no level declares the field.
		/// </summary>
		private static object Get(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
				if (f != null)
					return f.GetValue(o);
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		/// <summary>
		/// Looks only at the runtime type, so the field must be declared there or be a non-private
		/// inherited one.
		/// </summary>
		private static void Set(object o, string name, object value)
		{
			o.GetType().GetField(name, Any).SetValue(o, value);
		}

		/// <summary>
		/// For a static method the target o is ignored by Invoke; args must match the parameter
		/// list in order.
		/// </summary>
		private static object Call(object o, string name, params object[] args)
		{
			return o.GetType().GetMethod(name, Any | BindingFlags.Static).Invoke(o, args);
		}

		// A game of three AI players on a generated map, played by the Barbarian until the state found holds.
		private static GameStateVolatile PlayedGame(int seed, Func<GameStateVolatileAI, bool> found)
		{
			// The same seed feeds both the map and the game settings.
			NewMapSettings mapSettings = new NewMapSettings();
			mapSettings.SeedInput = seed;
			mapSettings.GridGrootte = 24;
			mapSettings.CountTerritories = 30;
			mapSettings.CountContinents = 6;
			NewGameSettings settings = new NewGameSettings(NewGameSettingsProfileType.Normal);
			settings.Seed = seed;
			settings.Map = Belmebex.Map.Map.CreateMap(mapSettings);
			ArrayList entries = new ArrayList();
			FactoryBMC factory = FactoryBMC.GetInstance();
			for (int i = 0; i < 3; i++)
				entries.Add(new PlayerEntry(PlayerType.AI, factory.PersAI_TB_Loaded[i], Color.Red));
			settings.SetPlayerEntriesProfile(settings.CurrentPlayerEntriesProfileType, entries);
			GameStateVolatile gs = new GameStateVolatile(settings);
			Base barbarian = Base.Create_Barbarian();
			// At most 1500 moves. Each pass the Barbarian picks a move for the current state and
			// it is executed. The loop stops early only once the status is Playing and the
			// predicate holds on a fresh GameStateVolatileAI view.
			for (int i = 0; i < 1500 && (gs.GameStatus != GameStatusType.Playing || !found(new GameStateVolatileAI(gs))); i++)
				Execute(gs, Think(barbarian, new GameStateVolatileAI(gs)));
			// Fails the test rather than returning a game in which the predicate never held.
			Assert.True(gs.GameStatus == GameStatusType.Playing && found(new GameStateVolatileAI(gs)), "no such state in the game");
			return gs;
		}

		private static MoveAI Think(Base engine, GameStateVolatileAI gs)
		{
			// The budget is passed by ref, so CalculateBestMove may change it; a fresh 100 is used
			// per call.
			int budget = 100;
			return engine.CalculateBestMove(gs, ref budget, int.MinValue);
		}

		private static void Execute(GameStateVolatile gs, MoveAI moveAI)
		{
			// Turns the AI move back into a game move from its type and original parameters. It is
			// executed as a new move under the game's UniqueID, and the assertion fails if the
			// state change is rejected.
			Move move = (Move)gs.Create_Move(moveAI.Type, moveAI.ParametersOriginal);
			Assert.True(gs.ExecuteStateChange(new StateChangeExecuteMove(move, MoveDirectionType.New, gs.GameStateConstant.UniqueID)));
		}

		[Fact]
		public void EachPersonalitysEngineThinksWithItsOwnInfluenceCalculators()
		{
			// The predicate always holds, so the game is taken at the first Playing state.
			GameStateVolatile gs = PlayedGame(3, state => true);
			Func<Base>[] engines = { Base.Create_Indian, Base.Create_Knight, Base.Create_Robot, Base.Create_Guard,
				Base.Create_Barbarian, Base.Create_Caveman, Base.Create_Dinosaur, Base.Create_Monkey };
			foreach (Func<Base> create in engines)
			{
				Base engine = create();
				GameStateVolatileAI ai = new GameStateVolatileAI(gs);
				Think(engine, ai);
				// After thinking, all three calculators on ai must be the very objects the
				// engine's settings hold, for each of the eight personalities.
				object settings = Get(Get(engine, "engineControl"), "settings");
				Assert.Same(Get(settings, "territoryAttackCost"), ai.InfluenceDistanceCalculator);
				Assert.Same(Get(settings, "territoryBonus"), ai.InfluenceAttackCalculator);
				Assert.Same(Get(settings, "territoryAttacksMovement"), ai.InfluenceMoveCalculator);
			}
		}

		[Fact]
		public void TheEngineScoresArmiesByTheirDistanceToTheEnemyAsItsConfigSays()
		{
			// a player with armies away from the front
			Func<GameStateVolatileAI, int> behindFront = state =>
			{
				// Returns the first territory with at least 2 armies whose neighbours all share
				// its owner, or -1 if none.
				for (int t = 0; t < state.TerritoriesCount; t++)
				{
					if (state.GetTerritoryState(t).Armies < 2)
						continue;
					bool border = false;
					var neighbors = state.GetTerritoryState(t).Neighbors;
					for (int k = 0; k < neighbors.Count; k++)
						border |= state.GetTerritoryState(neighbors[k]).Player != state.GetTerritoryState(t).Player;
					if (!border)
						return t;
				}
				return -1;
			};
			GameStateVolatile gs = PlayedGame(7, state => behindFront(state) >= 0);
			Base engine = Base.Create_Indian();
			GameStateVolatileAI ai = new GameStateVolatileAI(gs);
			Think(engine, ai);

			object settings = Get(Get(engine, "engineControl"), "settings");
			object analyzer = Get(settings, "influenceAnalyzer");
			object distance = Get(settings, "territoryAttackCost");
			Assert.Same(distance, ai.InfluenceDistanceCalculator);

			int territory = behindFront(ai);
			int player = ai.GetTerritoryState(territory).Player;
			// A territory with no hostile neighbour must be more than one step from any hostile
			// territory.
			Assert.True((int)Call(analyzer, "MinDistance_HostileTerr", ai, territory) > 1);

			// Picks the config for the current game status. The score array is built through its
			// non-public constructor with a null argument.
			object config = Call(analyzer, "GetConfig", Get(analyzer, "configs"), ai.GameStatus);
			object scores = Activator.CreateInstance(typeof(Base).Assembly.GetType("Belmebex.GlobalUtil.PlayerValueArray"), Any, null, new object[] { null }, null);
			// Recomputes the scores and reads the player's entry from _maxValues, so each call
			// reflects the config as it is at that moment.
			Func<float> score = () =>
			{
				Call(analyzer, "CalculateScores", ai, scores);
				return ((float[])Get(scores, "_maxValues"))[player];
			};
			float near = score();
			// Doubling the distance multiplier must lower the player's score. Clearing the
			// ForChance flags to 0 must then raise it above the first score.
			Set(config, "score_DestinationTerr_VertexDistanceMult", 2f);
			float far = score();
			Assert.True(far < near, far + " < " + near);
			object flags = Get(config, "TerrReinf_score_ForChance");
			Set(config, "TerrReinf_score_ForChance", Enum.ToObject(flags.GetType(), 0));
			Assert.True(score() > near);
		}

		[Fact]
		public void DistancesRunAlongNeighboursFromEachTerritory()
		{
			GameStateVolatile gs = PlayedGame(11, state => true);
			Base engine = Base.Create_Robot();
			GameStateVolatileAI ai = new GameStateVolatileAI(gs);
			Think(engine, ai);
			object distance = Get(Get(Get(engine, "engineControl"), "settings"), "territoryAttackCost");
			int count = ai.TerritoriesCount;
			Array influences = (Array)Get(distance, "Influences");
			for (int s = 0; s < count; s++)
			{
				// Each territory is at distance 0 from itself; unreached pairs hold int.MaxValue
				// and are skipped.
				Assert.Equal(0, ((Belmebex.Game.Influence.Distance.Influence)influences.GetValue(s, s)).Distance);
				for (int t = 0; t < count; t++)
				{
					var influence = (Belmebex.Game.Influence.Distance.Influence)influences.GetValue(s, t);
					if (s == t || influence.Distance == int.MaxValue)
						continue;
					// reached from a neighbour, a neighbour itself at one step
					Assert.True(ai.GetTerritoryState(influence.Previous).Neighbors.Contains(t));
					// A direct neighbour whose road costs at most 12 armies must be exactly one
					// step away.
					if (ai.GetTerritoryState(s).Neighbors.Contains(t) && ai.Terr_SourceDest_ArmiesLost[s, t] <= 12)
						Assert.Equal(1, influence.Distance);
				}
			}
		}

		// Armies each territory can bring onto every other, as the engine's attack influence calculator holds them.
		private static int[,] AttackCounts(object calculator, int count)
		{
			// Indexed [source, target]; every pair is read, including a territory on itself.
			Array influences = (Array)Get(calculator, "Influences");
			int[,] counts = new int[count, count];
			for (int s = 0; s < count; s++)
				for (int t = 0; t < count; t++)
				{
					var influence = (Belmebex.Game.Influence.Attack.Influence)influences.GetValue(s, t);
					counts[s, t] = influence.Count;
				}
			return counts;
		}

		[Fact]
		public void AttackInfluenceFollowsTheSearchAsAFreshCalculationFindsIt()
		{
			GameStateVolatile gs = PlayedGame(5, state => state.TurnCount > 3);
			Base engine = Base.Create_Dinosaur();
			GameStateVolatileAI ai = new GameStateVolatileAI(gs);
			Think(engine, ai);
			object attack = Get(Get(Get(engine, "engineControl"), "settings"), "territoryBonus");
			Assert.Same(attack, ai.InfluenceAttackCalculator);
			int count = ai.TerritoriesCount;
			int[,] followed = AttackCounts(attack, count);

			// a hostile neighbour gets the armies that leave a territory, less the road's losses
			int[] countMin = (int[])Get(attack, "countMinPerPlayer");
			int checkedNeighbors = 0;
			for (int s = 0; s < count; s++)
			{
				var source = ai.GetTerritoryState(s);
				for (int k = 0; k < source.Neighbors.Count; k++)
				{
					int t = source.Neighbors[k];
					int player = ai.GetTerritoryState(t).Player;
					// Own territories and targets whose player is int.MinValue are skipped.
					if (player == source.Player || player == int.MinValue)
						continue;
					// One army stays behind and the road's losses are taken off. For example, 10
					// armies with a loss of 3 bring 6. The pair is checked only when this reaches
					// the owner's minimum, or 0 when countMinPerPlayer is null.
					int arriving = source.Armies - 1 - ai.Terr_SourceDest_ArmiesLost[s, t];
					if (arriving >= (countMin == null ? 0 : countMin[source.Player]))
					{
						Assert.Equal(arriving, followed[s, t]);
						checkedNeighbors++;
					}
				}
			}
			// Guards against a game where no neighbour pair qualified and the loop checked
			// nothing.
			Assert.True(checkedNeighbors > 0);

			// the moves tried and taken back in the search leave it as a calculation from scratch
			object fresh = Activator.CreateInstance(attack.GetType(), Any, null, new object[] { false, true }, null);
			Call(fresh, "InitAtStartCalculateBestMove", ai, true);
			Assert.Equal(AttackCounts(fresh, count), followed);
		}

		// Steps of the move influence of every territory on every other.
		private static int[,] MoveDistances(object calculator, int count)
		{
			// This calculator keeps its table in InfluenceMap, not Influences.
			Array influences = (Array)Get(calculator, "InfluenceMap");
			int[,] d = new int[count, count];
			for (int s = 0; s < count; s++)
				for (int t = 0; t < count; t++)
					d[s, t] = ((Belmebex.Game.Influence.Move.Influence)influences.GetValue(s, t)).Distance;
			return d;
		}

		[Fact]
		public void MoveInfluenceStaysOnOwnLandAndFollowsTheSearchAsAFreshCalculationFindsIt()
		{
			GameStateVolatile gs = PlayedGame(5, state => state.TurnCount > 3);
			Base engine = Base.Create_Guard();
			GameStateVolatileAI ai = new GameStateVolatileAI(gs);
			Think(engine, ai);
			object move = Get(Get(Get(engine, "engineControl"), "settings"), "territoryAttacksMovement");
			Assert.Same(move, ai.InfluenceMoveCalculator);
			int count = ai.TerritoriesCount;
			int[,] followed = MoveDistances(move, count);
			int reached = 0;
			for (int s = 0; s < count; s++)
				for (int t = 0; t < count; t++)
				{
					// Unreached pairs are skipped; every pair that is reached must have the same
					// owner at both ends.
					if (followed[s, t] == int.MaxValue)
						continue;
					Assert.Equal(ai.GetTerritoryState(s).Player, ai.GetTerritoryState(t).Player);
					if (s != t)
						reached++;
				}
			// Ensures at least one territory reaches another, so the owner check above was not
			// vacuous.
			Assert.True(reached > 0);

			// Built with a single false argument, then initialised on the same state for
			// comparison with the distances left after the search.
			object fresh = Activator.CreateInstance(move.GetType(), Any, null, new object[] { false }, null);
			Call(fresh, "InitAtStartCalculateBestMove", ai, true);
			Assert.Equal(MoveDistances(fresh, count), followed);
		}
	}
}
