/*
 * Calculator base with a per-move time budget in milliseconds; FactoryBMC passes this budget first
 * and the aggression level second when it builds subclasses.
 */
using Belmebex.Game;

namespace Belmebex.AI_lib
{
    public abstract class BestMoveCalculatorTimeBased : BestMoveCalculatorBase
    {
        protected int _milliSecondsPerMove;
        public int MilliSecondsPerMove { get { return _milliSecondsPerMove; } }

        public BestMoveCalculatorTimeBased(int milliSecondsPerMove, int agressionLevel) : base(agressionLevel) {
            _milliSecondsPerMove = milliSecondsPerMove;
        }
    }
}
