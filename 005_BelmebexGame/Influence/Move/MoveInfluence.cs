/*
 * Holds the path-search values for reaching DestTerritory by movement and ranks a candidate route
 * against the stored one. A calculator calls IsOtherCloser with a candidate's values and, when the
 * candidate wins, takes them over through the properties or CopyFrom; ReUse resets the object
 * between searches.
 */
using System;

namespace Belmebex.Game.Influence.Move
{
    /// <summary>
    /// Move influence: Distance = movement cost to the destination (less is closer), then the extra movements and
    /// extra armies left for the first army (more is closer).
    /// </summary>
    [Serializable]
    public class Influence : Belmebex.Game.Influence.Influence
    {
        private int _distance;
        private int _extraMovements1stArmy;
        private int _extraArmies1stArmy;

        public Influence(int sourceTerritory, int destTerritory)
            : base(sourceTerritory, destTerritory)
        {
            _distance = Int32.MaxValue;
            _extraMovements1stArmy = 0;
            _extraArmies1stArmy = 0;
        }

        public int Distance
        {
            get { return _distance; }
            set { _distance = value; }
        }

        public int ExtraMovements1stArmy
        {
            get { return _extraMovements1stArmy; }
            set { _extraMovements1stArmy = value; }
        }

        public int ExtraArmies1stArmy
        {
            get { return _extraArmies1stArmy; }
            set { _extraArmies1stArmy = value; }
        }

        /// <summary>
        /// The values are compared in order: a lower distance wins, then more extra movements, then
        /// more extra armies, and on a full tie the lower previous territory number, so the choice
        /// is repeatable. For example, a stored 3/1/0 loses to a candidate 3/2/0.
        /// </summary>
        public bool IsOtherCloser(int distance, int extraMovements, int extraArmies, int previous)
        {
            if (distance != _distance)
                return distance < _distance;
            if (extraMovements != _extraMovements1stArmy)
                return extraMovements > _extraMovements1stArmy;
            if (extraArmies != _extraArmies1stArmy)
                return extraArmies > _extraArmies1stArmy;
            return previous < _previous;
        }

        public bool IsOtherCloser(Influence other)
        {
            return IsOtherCloser(other.Distance, other.ExtraMovements1stArmy, other.ExtraArmies1stArmy, other.Previous);
        }

        /// <summary>
        /// Only the ranking values and Previous are copied; SourceTerritory, DestTerritory and the
        /// Next list stay this object's own.
        /// </summary>
        public void CopyFrom(Influence other)
        {
            _distance = other.Distance;
            _extraMovements1stArmy = other.ExtraMovements1stArmy;
            _extraArmies1stArmy = other.ExtraArmies1stArmy;
            _previous = other.Previous;
        }

        /// <summary>Makes the influence as new: not reached, no previous territory, no next ones.</summary>
        public void ReUse()
        {
            // A distance of Int32.MaxValue makes any reached candidate closer at the first test.
            _distance = Int32.MaxValue;
            _extraMovements1stArmy = Int32.MaxValue;
            _extraArmies1stArmy = Int32.MaxValue;
            _previous = Int32.MinValue;
            _next.Clear();
        }
    }
}
