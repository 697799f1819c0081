/*
 * Calculator base with a per-move evaluation budget; FactoryBMC passes this budget first and the
 * aggression level second when it builds subclasses by reflection.
 */
using Belmebex.Game;

namespace Belmebex.AI_lib
{
    public abstract class BestMoveCalculatorMaxEvalBased : BestMoveCalculatorBase
    {
        protected int _movesEvaluatedPerMove;
        public int MovesEvaluatedPerMove { get { return _movesEvaluatedPerMove; } }

        public BestMoveCalculatorMaxEvalBased(int movesEvaluatedPerMove, int agressionLevel) : base(agressionLevel) {
            _movesEvaluatedPerMove = movesEvaluatedPerMove;
        }
    }
}
