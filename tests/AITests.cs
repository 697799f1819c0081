/*
 * Checks the AI engines against real games made from new-game settings. Each engine gets its own
 * AI copy of the game: a GameStateVolatileAI, or under fog of war a GameStateVolatileAIFOW built
 * from the view of the player on turn. The move it returns is turned back into the game's own Move
 * and checked with CanExecuteMove before it is executed on the real game. NewGame builds a seeded
 * map with three AI players, and ToLegalMove and Execute convert and apply moves. MaxEvalBarbarian
 * sets an evaluation count on a clone of the loaded max-eval personality. The tests cover think
 * time per personality, whole games, fog of war, differing personalities and evaluation budgets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using Belmebex.AI_lib;
using Belmebex.AI_Shared.Engines;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using Xunit;

namespace Belmebex.Tests
{
	public class AITests
	{
		/// <summary>
		/// Passed as the speed argument to every time-based CalculateBestMove in the timing check;
		/// the 1500 ms limit there is sized from it.
		/// </summary>
		private const float SpeedFactor = 0.1f; // 1000 ms per move -> 100 ms

		/// <summary>
		/// Runs before the first test of the class creates an instance, so the environment is set
		/// before any map or game is built.
		/// </summary>
		static AITests()
		{
			// the test host has no entry assembly to tell the environment by: run as the game does
			typeof(UtilEnvironment).GetField("_environmentType", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, EnvironmentType.Belmebex);
		}

		// A new game from settings: a generated map and three AI players.
		private static GameStateVolatile NewGame(int seed)
		{
			return NewGame(seed, null);
		}

		private static GameStateVolatile NewGame(int seed, FOWSettings fow)
		{
			// The same seed goes into the map settings and the game settings.
			NewMapSettings mapSettings = new NewMapSettings();
			mapSettings.SeedInput = seed;
			mapSettings.GridGrootte = 24;
			mapSettings.CountTerritories = 30;
			mapSettings.CountContinents = 6;
			NewGameSettings settings = new NewGameSettings(NewGameSettingsProfileType.Normal);
			settings.Seed = seed;
			settings.Map = Belmebex.Map.Map.CreateMap(mapSettings);
			settings.FOWSettings = fow;
			ArrayList entries = new ArrayList();
			FactoryBMC factory = FactoryBMC.GetInstance();
			// Takes the first three time-based personalities; the first test asserts that eight
			// are loaded, so indices 0 to 2 exist.
			for (int i = 0; i < 3; i++)
				entries.Add(new PlayerEntry(PlayerType.AI, factory.PersAI_TB_Loaded[i], Color.Red));
			// Registers the entries under the current profile type; the GameStateVolatile
			// constructor then deals the game from these settings.
			settings.SetPlayerEntriesProfile(settings.CurrentPlayerEntriesProfileType, entries);
			return new GameStateVolatile(settings);
		}

		// The game's own move for an AI move, as the client makes it; null when the game refuses it.
		private static Move ToLegalMove(GameStateVolatile gs, MoveAI moveAI)
		{
			// Create_Move can return something other than a Move, such as a FunctionResult for
			// armies added to a territory the player does not own, and the as-cast turns that into
			// null.
			Move move = gs.Create_Move(moveAI.Type, moveAI.ParametersOriginal) as Move;
			// Creating the move is not enough: CanExecuteMove also checks it against the current
			// state as a new move.
			return move != null && gs.CanExecuteMove(move, MoveDirectionType.New) ? move : null;
		}

		private static void Execute(GameStateVolatile gs, MoveAI moveAI, string who)
		{
			Move move = ToLegalMove(gs, moveAI);
			Assert.True(move != null, who + " chose an illegal " + moveAI.Type + " in " + gs.GameStatus);
			// The change carries the game's own UniqueID; GameTests shows that a change with a
			// different ID is refused.
			Assert.True(gs.ExecuteStateChange(new StateChangeExecuteMove(move, MoveDirectionType.New, gs.GameStateConstant.UniqueID)));
		}

		private static BestMoveCalculatorBase MaxEvalBarbarian(int movesEvaluatedPerMove)
		{
			FactoryBMC factory = FactoryBMC.GetInstance();
			// The clone takes the new MovesEvaluatedPerMove, not the loaded personality. The first
			// test asserts exactly one max-eval personality, so index 0 exists.
			PersonalityAIMaxEvalBased pers = (PersonalityAIMaxEvalBased)factory.PersAI_MEB_Loaded[0].Clone();
			pers.MovesEvaluatedPerMove = movesEvaluatedPerMove;
			return factory.GetBestMoveCalculatorBase(pers);
		}

		private static void AssertEveryPersonalityMovesLegallyInTime(GameStateVolatile gs)
		{
			FactoryBMC factory = FactoryBMC.GetInstance();
			List<BestMoveCalculatorBase> all = new List<BestMoveCalculatorBase>();
			foreach (PersonalityAITimeBased pers in factory.PersAI_TB_Loaded)
				all.Add(factory.GetBestMoveCalculatorBase(pers));
			all.Add(MaxEvalBarbarian(300));
			foreach (BestMoveCalculatorBase bmcb in all)
			{
				Stopwatch watch = Stopwatch.StartNew();
				// Each engine gets a fresh AI copy, so all engines start from the same position
				// and none of them changes gs.
				MoveAI moveAI = bmcb.CalculateBestMove(new GameStateVolatileAI(gs), SpeedFactor);
				watch.Stop();
				// 100 ms think time, 200 ms the engine adds, the rest for Mono
				Assert.True(watch.ElapsedMilliseconds < 1500, bmcb.Description + " took " + watch.ElapsedMilliseconds + " ms");
				Assert.True(ToLegalMove(gs, moveAI) != null, bmcb.Description + " chose an illegal " + moveAI.Type + " in " + gs.GameStatus);
			}
			// the plug-in has a max-eval class for Barbarian only: the other engines counted the same way, straight from their factories
			Func<Base>[] engines = { Base.Create_Indian, Base.Create_Knight, Base.Create_Robot, Base.Create_Guard,
				Base.Create_Barbarian, Base.Create_Caveman, Base.Create_Dinosaur, Base.Create_Monkey };
			foreach (Func<Base> create in engines)
			{
				int budget = 300;
				// The budget is counted down through ref. Ending at -1 is accepted, which means at
				// most one evaluation past zero.
				MoveAI moveAI = create().CalculateBestMove(new GameStateVolatileAI(gs), ref budget, int.MinValue);
				Assert.True(budget >= -1, create.Method.Name + " evaluated past its budget");
				Assert.True(ToLegalMove(gs, moveAI) != null, create.Method.Name + " chose an illegal " + moveAI.Type + " in " + gs.GameStatus);
			}
		}

		[Fact]
		public void EveryPersonalityFromTheAiFolderMovesLegallyInTimeWhilePlacingAndPlaying()
		{
			FactoryBMC factory = FactoryBMC.GetInstance();
			// These counts fix the setup the timing check runs over: eight time-based
			// personalities and one max-eval personality.
			Assert.Equal(8, factory.PersAI_TB_Loaded.Length);
			Assert.Single(factory.PersAI_MEB_Loaded);

			GameStateVolatile gs = NewGame(7);
			Assert.Equal(GameStatusType.Placing, gs.GameStatus);
			AssertEveryPersonalityMovesLegallyInTime(gs);

			BestMoveCalculatorBase barbarian = MaxEvalBarbarian(300);
			// The Barbarian plays for whoever is on turn until placing ends. The cap of 500 only
			// stops the loop; the next assert fails if Playing was never reached.
			for (int i = 0; i < 500 && gs.GameStatus == GameStatusType.Placing; i++)
				Execute(gs, barbarian.CalculateBestMove(new GameStateVolatileAI(gs), 1f), "Barbarian");
			Assert.Equal(GameStatusType.Playing, gs.GameStatus);
			AssertEveryPersonalityMovesLegallyInTime(gs);
		}

		[Fact]
		public void ThreeAiPlayersPlayAGameWithLegalMovesUntilItEndsOrTheMoveCap()
		{
			GameStateVolatile gs = NewGame(11);
			// Players are indexed by the number of the player on turn, so this is 0 to 2 for the
			// three dealt players.
			BestMoveCalculatorBase[] players = { MaxEvalBarbarian(1000), MaxEvalBarbarian(1000), MaxEvalBarbarian(1000) };
			int conquered = 0;
			int moves = 0;
			// Stops when the game ends or after 3000 moves; the asserts below need more than 10
			// turns and more than 10 conquests either way.
			for (; moves < 3000 && gs.GameStatus != GameStatusType.Ended; moves++)
			{
				MoveAI moveAI = players[gs.PlayerTurn.Player].CalculateBestMove(new GameStateVolatileAI(gs), 1f);
				if (moveAI.Type == MoveType.AttackSucces)
					conquered++;
				Execute(gs, moveAI, "player " + gs.PlayerTurn.Player);
			}
			Assert.True(gs.TurnCount > 10, "turns: " + gs.TurnCount);
			Assert.True(conquered > 10, "conquests: " + conquered);
		}

		[Fact]
		public void InAFogOfWarGameTheEngineMovesLegallyFromWhatItsPlayerSees()
		{
			GameStateVolatile gs = NewGame(11, new FOWSettings());
			Assert.True(gs.IsFOWGame);
			BestMoveCalculatorBase barbarian = MaxEvalBarbarian(300);
			int conquered = 0;
			for (int moves = 0; moves < 600 && gs.GameStatus != GameStatusType.Ended; moves++)
			{
				// The engine sees only the fog-of-war view of the player on turn, but its move is
				// checked and executed on the full game.
				MoveAI moveAI = barbarian.CalculateBestMove(new GameStateVolatileAIFOW(gs.GSSFOW[gs.PlayerTurn.Player]), 1f);
				if (moveAI.Type == MoveType.AttackSucces)
					conquered++;
				Execute(gs, moveAI, "player " + gs.PlayerTurn.Player);
			}
			Assert.True(conquered > 10, "conquests: " + conquered);
		}

		[Fact]
		public void TwoPersonalitiesChooseDifferentlyOnTheSameStateAtLeastOnce()
		{
			GameStateVolatile gs = NewGame(5);
			Base barbarian = Base.Create_Barbarian();
			Base dinosaur = Base.Create_Dinosaur();
			bool differ = false;
			for (int i = 0; i < 500 && !differ && gs.GameStatus != GameStatusType.Ended; i++)
			{
				int budget = 300;
				// The Dinosaur only evaluates; its move is hashed and never executed.
				MoveAI other = dinosaur.CalculateBestMove(new GameStateVolatileAI(gs), ref budget, int.MinValue);
				int otherHash = MoveAI.CalcHashCode(other.Type, other.ParametersOriginal);
				budget = 300;
				MoveAI chosen = barbarian.CalculateBestMove(new GameStateVolatileAI(gs), ref budget, int.MinValue);
				// Moves are compared by the hash of their type and parameters rather than by
				// reference, since each call builds a new MoveAI.
				differ = MoveAI.CalcHashCode(chosen.Type, chosen.ParametersOriginal) != otherHash;
				// Only the Barbarian's move is executed. The loop stops at the first state where
				// the two choices differ.
				Execute(gs, chosen, "Barbarian");
			}
			Assert.True(differ);
		}

		[Fact]
		public void AnEvaluationBudgetIsKeptAndEvenNoneGivesALegalMove()
		{
			GameStateVolatile gs = NewGame(7);
			Base engine = Base.Create_Robot();
			foreach (int start in new[] { 20, 0 })
			{
				int budget = start;
				MoveAI moveAI = engine.CalculateBestMove(new GameStateVolatileAI(gs), ref budget, int.MinValue);
				// Starting from 20, at least one evaluation must be counted and at most one past
				// zero. Starting from 0, the budget must end at -1, and the move must still be
				// legal.
				Assert.InRange(budget, -1, start - 1);
				Assert.True(ToLegalMove(gs, moveAI) != null, moveAI.Type.ToString());
			}
		}
	}
}
