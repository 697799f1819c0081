using System;
using Belmebex.GlobalUtil;

namespace Belmebex.Game.Influence
{
    /// <summary>
    /// What an influence calculator knows about reaching DestTerritory from SourceTerritory: the territory it is
    /// reached from (Previous, Int32.MinValue = none) and the territories reached from it (Next).
    /// </summary>
    [Serializable]
    public class Influence
    {
        /// <summary>
        /// Source and destination are fixed at construction; they have no setters.
        /// </summary>
        protected int _sourceTerritory;
        protected int _destTerritory;
        protected int _previous;
        /// <summary>
        /// Next is created once and only ever cleared by the subclasses' ReUse, so a reference
        /// taken from Next stays the same list object.
        /// </summary>
        protected FastArrayList_Int32 _next;

        public Influence(int sourceTerritory, int destTerritory)
        {
            _sourceTerritory = sourceTerritory;
            _destTerritory = destTerritory;
            // Int32.MinValue: no previous territory yet.
            _previous = Int32.MinValue;
            _next = new FastArrayList_Int32(false);
        }

        public int SourceTerritory
        {
            get { return _sourceTerritory; }
        }

        public int DestTerritory
        {
            get { return _destTerritory; }
        }

        public int Previous
        {
            get { return _previous; }
            set { _previous = value; }
        }

        public FastArrayList_Int32 Next
        {
            get { return _next; }
        }
    }
}
