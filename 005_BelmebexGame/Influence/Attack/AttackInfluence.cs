using System;

namespace Belmebex.Game.Influence.Attack
{
    /// <summary>
    /// Attack influence: Count = armies that can arrive at the destination; more is closer.
    /// </summary>
    [Serializable]
    public class Influence : Belmebex.Game.Influence.Influence
    {
        private int _count;

        public Influence(int sourceTerritory, int destTerritory)
            : base(sourceTerritory, destTerritory)
        {
            _count = 0;
        }

        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        /// <summary>
        /// More armies arriving is closer. On an equal Count the lower previous territory index
        /// wins, so ties never depend on the order in which territories are visited.
        /// </summary>
        public bool IsOtherCloser(int count, int previous)
        {
            if (count != _count)
                return count > _count;
            return previous < _previous;
        }

        /// <summary>Makes the influence as new: not reached (Count Int32.MinValue), no previous territory, no next ones.</summary>
        public void ReUse()
        {
            // Int32.MinValue is below any real Count, so any reached value compares as closer.
            _count = Int32.MinValue;
            _previous = Int32.MinValue;
            _next.Clear();
        }
    }
}
