using System;

namespace Belmebex.Game.Influence.Distance
{
    /// <summary>
    /// Distance influence: Distance in territories to the destination, then the armies lost on the way; less is closer.
    /// </summary>
    [Serializable]
    public class Influence : Belmebex.Game.Influence.Influence
    {
        private int _distance;
        private int _armiesLost;

        public Influence(int sourceTerritory, int destTerritory)
            : base(sourceTerritory, destTerritory)
        {
            // Int32.MaxValue for both means not reached yet, so any reached distance compares as
            // closer.
            _distance = Int32.MaxValue;
            _armiesLost = Int32.MaxValue;
        }

        public int Distance
        {
            get { return _distance; }
            set { _distance = value; }
        }

        public int ArmiesLost
        {
            get { return _armiesLost; }
            set { _armiesLost = value; }
        }

        /// <summary>
        /// Fewer territories first, then fewer armies lost. On a full tie the lower previous
        /// territory index wins, so the result never depends on the order in which candidates are
        /// tried.
        /// </summary>
        public bool IsOtherCloser(int distance, int armiesLost, int previous)
        {
            if (distance != _distance)
                return distance < _distance;
            if (armiesLost != _armiesLost)
                return armiesLost < _armiesLost;
            return previous < _previous;
        }

        public bool IsOtherCloser(Influence other)
        {
            return IsOtherCloser(other.Distance, other.ArmiesLost, other.Previous);
        }

        /// <summary>
        /// Copies the comparison fields and Previous only; Next and the source and destination
        /// territories of this instance are kept.
        /// </summary>
        public void CopyFrom(Influence other)
        {
            _distance = other.Distance;
            _armiesLost = other.ArmiesLost;
            _previous = other.Previous;
        }

        /// <summary>Makes the influence as new: not reached, no previous territory, no next ones.</summary>
        public void ReUse()
        {
            _distance = Int32.MaxValue;
            _armiesLost = Int32.MaxValue;
            _previous = Int32.MinValue;
            _next.Clear();
        }
    }
}
