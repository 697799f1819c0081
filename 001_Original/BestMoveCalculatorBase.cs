/*
 * Defines the abstract contract for move calculators: an aggression level fixed at construction, a
 * description and an algorithm strength, and a best-move calculation on a game state that is
 * paired with StopCalculateBestMove.
 */
using Belmebex.Game;

namespace Belmebex.AI_lib
{
    public abstract class BestMoveCalculatorBase
    {
        protected int _agressionLevel;

        public int AgressionLevel { get { return _agressionLevel; } }

        public abstract string Description { get; }
        public abstract int AlgorithmStrength { get; }

        public BestMoveCalculatorBase(int agressionLevel) {
            _agressionLevel = agressionLevel;
        }

        public abstract MoveAI CalculateBestMove(GameStateVolatileAI gsVolAI, float percNodes);
        public abstract void StopCalculateBestMove();
    }
}
