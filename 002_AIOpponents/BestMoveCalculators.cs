/*
 * Connects the AI_lib calculator bases to the shared engines. Each abstract class gets its engine
 * once in its constructor from CreateEngine, which each opponent subclass supplies. On each call
 * it scales its stored budget by speedFactor, then passes both the search and any stop request to
 * that one engine.
 */
global using Engines = Belmebex.AI_Shared.Engines;
using Belmebex.AI_Shared;
using Belmebex.Game;
using System;


namespace Belmebex.AI_Opponents
{
	public abstract class BestMoveCalculatorMaxEvalBased : AI_lib.BestMoveCalculatorMaxEvalBased
	{
		private Engines.Base engine;

		public BestMoveCalculatorMaxEvalBased(int movesEvaluatedPerMove, int opponentMovesFactor)
			: base(movesEvaluatedPerMove, opponentMovesFactor)
		{
			// The engine is created only when both arguments are in range, 1 to 100000 moves and
			// -10 to 10 for the factor; otherwise the field stays null.
			if ((movesEvaluatedPerMove >= 1) && (movesEvaluatedPerMove <= 100000) &&
				(opponentMovesFactor >= -10) && (opponentMovesFactor <= 10))
			{
				engine = CreateEngine();
			}
		}

		protected abstract Engines.Base CreateEngine();

		public override MoveAI CalculateBestMove(GameStateVolatileAI gameState, float speedFactor)
		{
			// recalculate parameters based on speedFactor
			int movesEvaluatedPerMove = (int)Math.Round(_movesEvaluatedPerMove * speedFactor);
			int dummy = Int32.MinValue;

			// Example: 1000 moves at speedFactor 1.5 gives 1500. That count goes by ref, with
			// Int32.MinValue in the time argument.
			return engine.CalculateBestMove(gameState, ref movesEvaluatedPerMove, dummy);
		}

		public override void StopCalculateBestMove()
		{
			engine.StopCalculateBestMove();
		}
	}

	public abstract class BestMoveCalculatorTimeBased : AI_lib.BestMoveCalculatorTimeBased
	{
		private Engines.Base engine;

		public BestMoveCalculatorTimeBased(int milliSecondsPerMove, int dummy)
			: base(milliSecondsPerMove, dummy)
		{
			// Here the budget must be 1000 to 10000 ms, and the second argument -10 to 10, before
			// an engine is created.
			if ((milliSecondsPerMove >= 1000) && (milliSecondsPerMove <= 10000) &&
				(dummy >= -10) && (dummy <= 10))
			{
				engine = CreateEngine();
			}
		}

		protected abstract Engines.Base CreateEngine();

		public override MoveAI CalculateBestMove(GameStateVolatileAI gameState, float speedFactor)
		{
			// recalculate parameters based on speedFactor
			int movesEvaluatedPerMove = Int32.MaxValue;
			// Example: 5000 ms at speedFactor 0.5 gives 2500. The move count is Int32.MaxValue, so
			// the scaled milliseconds are the only budget set here.
			int milliSecondsPerMove = (int)Math.Round(_milliSecondsPerMove * speedFactor);

			return engine.CalculateBestMove(gameState, ref movesEvaluatedPerMove, milliSecondsPerMove);
		}

		public override void StopCalculateBestMove()
		{
			engine.StopCalculateBestMove();
		}
	}
}
