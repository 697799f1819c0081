using Belmebex.Game;
using Belmebex.AI_Shared.OpportunityMap;

namespace Belmebex.AI_Shared.Engines
{
	/// <summary>
	/// This engine traverses the opportunity map with iterative deepening and picks the best move.
	/// The opportunity map is kept as long as the game state it was computed for stays the same.
	/// </summary>
	internal class IterativeDeepeningEngine : Base
	{
		/// <summary>
		/// The sorter used to sort move evaluations.
		/// </summary>
		MoveEvaluationComparer _sorter;
		/// <summary>
		/// This holds the game state the whole opportunity map computed for initially passed state is valid for.
		/// </summary>
		GameStateVolatileAI _cachedState;
		/// <summary>
		/// This caches the instancecounter of the current game state to check if the opportunity map is valid cheaper. 
		/// </summary>
		int _cachedInstanceCounter;
		/// <summary>
		/// This caches the hashcode of the current game state to check if the opportunity map is valid cheaper. 
		/// </summary>
		uint _cachedHashCode;
		/// <summary>
		/// This holds the current search level threshold. Moves whose search level reaches it are not expanded further.
		/// This is an optimization technique to increase performance.
		/// </summary>
		int _levelThreshold;
		/// <summary>
		/// Constructor of the engine
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal IterativeDeepeningEngine(EngineSettings settings)
			: base(settings)
		{
			EngineRuntime.Initialize();
			_sorter = new MoveEvaluationComparer();
		}
		/// <summary>
		/// This method traverses the opportunity map recursively and picks the best move.
		/// </summary>
		/// <param name="moves">The list of opportunities ("opportunity map" root node).</param>
		/// <param name="depth">The current recursion depth.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		void TraverseOpportunityMap(BestMovesFilter moves, int depth)
		{
			if (ShouldAbort(depth))
			{
				return;
			}
			int countBefore = moves.Count;
			MoveGenerator.ExpandMoves(depth, moves, ref EvaluationCounter);
			int countAfter = moves.Count;
			// Sort only when expansion added moves, which keeps the existing order on reuse.
			if (countAfter > countBefore)
			{
				moves.Sort(_sorter);
			}
			for (int j = 0; j < countAfter; j++)
			{
				MoveFlowAggregator move = moves[j];
				// Only moves still short of the current threshold are expanded, so each sweep
				// reaches one level deeper than the one before.
				if (!IsSearchDone(move, depth))
				{
					MoveGenerator.ApplyMove(move);
					if (move.VolatileBestMoves == null)
					{
						// The child filter is created once and kept on the move, so later sweeps
						// reuse it while the cached state holds.
						move.VolatileBestMoves = BestMovesFilter.Create(5, move);
					}
					TraverseOpportunityMap(move.VolatileBestMoves, depth + 1);
					// Every ApplyMove needs this UndoMove before the next sibling, or siblings
					// would be searched from a changed position.
					MoveGenerator.UndoMove(move);
				}
			}
			// Runs after all children are done, so child results feed this level's evaluation.
			MoveGenerator.EvaluateLevel(depth, moves);
		}
		/// <summary>
		/// This method checks if a search should be stopped because the neccessary quality is reached.
		/// </summary>
		/// <param name="move">The aggregated moves.</param>
		/// <param name="depth">The current depth.</param>
		/// <returns>True if the search should be stopped.</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		bool IsSearchDone(MoveFlowAggregator move, int depth)
		{
			if (move.ActionScoreValid)
			{
				return true;
			}
			return _levelThreshold <= move.SearchLevel;
		}
		/// <summary>
		/// This method is the entry point to the recursive best move computation.
		/// The opportunity map is cached if possible.
		/// </summary>
		/// <param name="gameState">The game state the calculation is ran for.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal override void InitAtStartCalculateBestMove(GameStateVolatileAI gameState)
		{
			/*
			 * Reuse the opportunity map for faster calculation.
			 */
			bool valid = false;
			bool regenerate = false;
			OpportunityMapCache.Check(_cachedState, _cachedHashCode, _cachedInstanceCounter, gameState, out valid, out regenerate);
			// Call the base algorithm
			base.InitAtStartCalculateBestMove(gameState);
			// Make engine specific settings
			if (regenerate)
			{
				// Remember the state the opportunity map is valid for
				_cachedState = gameState;
				_cachedHashCode = ((GameStateVolatileBase)_cachedState).HashCode;
				_cachedInstanceCounter = ((GameStateVolatileBase)_cachedState).InstanceCounter;
				// Ensure we always start at zero level threshold to save time.
				_levelThreshold = 0;
			}
		}
		/// <summary>
		/// This recursion method is the engine entry point for analysis.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal override void CalculateBestMove()
		{
			int sweep = 0;
			MoveType hint;
			do
			{
				// Snapshot the evaluation count so the check after the sweep can tell whether it
				// evaluated anything new.
				sweep = EvaluationCounter;
				TraverseOpportunityMap(BestMoves, StartDepth);
				// Increment the level threshold, necessary for Iterative Deepening
				_levelThreshold++;
				// Break analysis when nothing new was evaluated
				if (sweep == EvaluationCounter || BestMoves.Count <= 1 || ShouldAbort(int.MaxValue))
				{
					break;
				}
				BestMovesFilter bestMoves = BestMoves;
				// Strip the HintRequest and Reevaluate bits and store the rest back, so another
				// sweep runs only while other pending move types remain.
				hint = bestMoves.PendingMoveTypes & ~(MoveType.HintRequest | MoveType.Reevaluate);
				bestMoves.PendingMoveTypes = hint;
			} while (hint != MoveType.None);
			MoveGenerator.FinishBestMoves(BestMoves);
		}
	}

}
