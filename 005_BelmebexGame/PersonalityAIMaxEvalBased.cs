/*
 * An AI personality that limits its engine by a count of moves evaluated per move, starting at 100
 * and kept within the bounds of MovesEvaluatedPerMoveMinMaxType.
 */
using System;

namespace Belmebex.Game
{
    /// <summary>
    /// AI personality whose engine evaluates a fixed number of moves per move.
    /// </summary>
    [Serializable]
    public class PersonalityAIMaxEvalBased : PersonalityAI
    {
        int _movesEvaluatedPerMove;

        public PersonalityAIMaxEvalBased(string typeNameBMC, string description, int algorithmStrength)
            : base(typeNameBMC, description, algorithmStrength)
        {
            _movesEvaluatedPerMove = 100;
        }

        public int MovesEvaluatedPerMove
        {
            get { return (_movesEvaluatedPerMove); }
            set
            {
                _movesEvaluatedPerMove = value;
                // The value is clamped after it is stored: a value below Min becomes Min and one
                // above Max becomes Max, so the field never leaves that range.
                if (_movesEvaluatedPerMove < (int)MovesEvaluatedPerMoveMinMaxType.Min)
                    _movesEvaluatedPerMove = (int)MovesEvaluatedPerMoveMinMaxType.Min;
                if (_movesEvaluatedPerMove > (int)MovesEvaluatedPerMoveMinMaxType.Max)
                    _movesEvaluatedPerMove = (int)MovesEvaluatedPerMoveMinMaxType.Max;
            }
        }

        public override object Clone()
        {
            // This is a shallow copy: reference fields are shared with the original.
            return MemberwiseClone();
        }
    }
}
