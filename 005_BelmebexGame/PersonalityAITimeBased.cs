/*
 * An AI personality that limits its engine by thinking time per move in milliseconds, starting at
 * the lowest value MilliSecondsPerMoveMinMaxType allows.
 */
using System;

namespace Belmebex.Game
{
    /// <summary>
    /// AI personality whose engine thinks a fixed time per move.
    /// </summary>
    [Serializable]
    public class PersonalityAITimeBased : PersonalityAI
    {
        int _milliSecondsPerMove;

        public PersonalityAITimeBased(string typeNameBMC, string description, int algorithmStrength)
            : base(typeNameBMC, description, algorithmStrength)
        {
            _milliSecondsPerMove = (int)MilliSecondsPerMoveMinMaxType.Min;
        }

        public int MilliSecondsPerMove
        {
            get { return (_milliSecondsPerMove); }
            set
            {
                _milliSecondsPerMove = value;
                // Out-of-range values are not rejected but clamped to Min or Max, so any int can
                // be assigned.
                if (_milliSecondsPerMove < (int)MilliSecondsPerMoveMinMaxType.Min)
                    _milliSecondsPerMove = (int)MilliSecondsPerMoveMinMaxType.Min;
                if (_milliSecondsPerMove > (int)MilliSecondsPerMoveMinMaxType.Max)
                    _milliSecondsPerMove = (int)MilliSecondsPerMoveMinMaxType.Max;
            }
        }

        public override object Clone()
        {
            // This is a shallow copy: reference fields are shared with the original.
            return MemberwiseClone();
        }
    }
}
