using System.Collections.Generic;

namespace Belmebex.Game.Sort
{
    /// <summary>
    /// Sorts road indices by DisplayVal ascending; call InitArrays first.
    /// </summary>
    public class Road_DisplayVal_Asc : IComparer<int>
    {
        private RoadBase[] _roads;
        private int _missCount;
        public Road_DisplayVal_Asc()
        {
        }
        //deze interface gebruikt op volgorde.. je kan er blijkbaar niet meerdere infos meegeven..
        public void InitArrays(RoadBase[] roads, int missCount)
        {
            _roads = roads;
            _missCount = missCount;
        }
        //equal wordt vaak gebruikt vergeleken, daar moet je eigenlijk rekening mee houden als je i.p.v. 0 10 terug wilt geven
        public int Compare(int indexKey1, int indexKey2)
        {
            if (indexKey1 == indexKey2) return 0;

            // The _missCount key always sorts last and is never looked up in _roads.
            if (indexKey1 == _missCount) return 1; // it should never happen, but we are VERY sure we're not comparing with the miss...
            if (indexKey2 == _missCount) return -1; // it should never happen, but we are VERY sure we're not comparing with the miss...

            int val1 = ((Road)_roads[indexKey1]).DisplayVal;
            int val2 = ((Road)_roads[indexKey2]).DisplayVal;
            // Ties order by index, so distinct keys never compare equal: keys 3 and 5 give -2.
            if (val1 == val2) return indexKey1 - indexKey2;
            return val1 - val2;
        }
    }
}
