/*
 * Sort orderings for map objects. TerritoryCountComparer and ContinentValueComparer take untyped
 * objects that must be ContinentEntry instances, and a constructor flag picks ascending or
 * descending order. The two grid element comparers order GridElement objects by their _sortVal
 * field, and the descending one breaks ties by Index. SourceDestCombiComparer looks up territories
 * by the pair's indices and orders pairs by the source's neighbor count, then by center distance.
 * GridElementPair is a read-only holder for two grid elements and an integer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Belmebex.Map;
using Belmebex.GlobalUtil;

using System.Windows.Forms;
using Belmebex.GOF;
using Belmebex.GlobalUtil.Interfaces;

namespace Belmebex.Map.Comparers
{
    /// <summary>
    /// Compares entries by the number of territories they contain
    /// </summary>
    class TerritoryCountComparer : IComparer
    {

        private bool _descending = false;
        /// <summary>
        /// Passing true puts larger territory counts first; false puts smaller counts first.
        /// </summary>
        public TerritoryCountComparer(bool q)
        {
            _descending = q;
        }

        public int Compare(Object q,Object r)
        {
            // When both references are the same object, 0 is returned before any cast. Otherwise a
            // non-ContinentEntry argument makes the cast throw InvalidCastException.
            if (q == r) { return 0; }

            ContinentEntry a = (ContinentEntry)q;
            ContinentEntry b = (ContinentEntry)r;


            // Descending reverses the signs. With counts 5 and 3 this returns -1, so the entry
            // with 5 sorts first.
            if (_descending)
            {
                if (a.GetContinent().Territories.Count == b.GetContinent().Territories.Count) { return 0; }
                if (a.GetContinent().Territories.Count > b.GetContinent().Territories.Count) { return -1; }
                if (a.GetContinent().Territories.Count < b.GetContinent().Territories.Count) { return 1; }
                return 0;
            }
            else
            {
                if (a.GetContinent().Territories.Count == b.GetContinent().Territories.Count) { return 0; }
                if (a.GetContinent().Territories.Count < b.GetContinent().Territories.Count) { return -1; }
                if (a.GetContinent().Territories.Count > b.GetContinent().Territories.Count) { return 1; }
                return 0;
            }
        }
    }

    class GridElementSortValueDescendingComparer : IComparer<IIndex>
    {
        internal GridElementSortValueDescendingComparer() { }
        private int CalcManhattanDistance(GridElement q,GridElement r)
        {
            return UtilGraphics.CalcDistance_Manhattan(q._coordinaatGrid, r._coordinaatGrid);
        }
        int IComparer<IIndex>.Compare(IIndex q, IIndex r)
        {
            GridElement a = (GridElement)q;
            GridElement b = (GridElement)r;
            // Equal sort values fall back to ascending Index, which gives a fixed order among
            // ties.
            if (a._sortVal == b._sortVal)
            {
                return a.Index - b.Index;
            }
            // Subtracting a from b puts larger values first. With a at 4 and b at 7 the result is
            // 3, so b sorts before a.
            return b._sortVal - a._sortVal;
        }
    }

    /// <summary>
    /// Compare algoritm for comparint IIndex objects
    /// </summary>
    class GridElementSortValueComparer : IComparer<IIndex>
    {
        internal GridElementSortValueComparer() { }

        int IComparer<IIndex>.Compare(IIndex q, IIndex r)
        {
            GridElement a = (GridElement)q;
            GridElement b = (GridElement)r;
            // This gives ascending order with no tie-break, so equal sort values compare as 0.
            return a._sortVal - b._sortVal;
        }
    }




    class SourceDestCombiComparer : IComparer<SourceDestCombi>
    {
        /// <summary>
        /// Both _source and _dest of every compared pair must be valid indices into this array.
        /// </summary>
        private Territory[] _territories;

        internal SourceDestCombiComparer(Territory[] q) { _territories = q; }

        int IComparer<SourceDestCombi>.Compare(SourceDestCombi q, SourceDestCombi r)
        {
            // Pairs whose sources have more neighbors sort first: counts 4 and 2 give 2 - 4 = -2,
            // so q comes first. Only equal counts reach the distance test.
            if (_territories[q._source].Neighbors.Count == _territories[r._source].Neighbors.Count)
            {
                double db1 = UtilGraphics.CalcDistance(_territories[q._source].GECenter, _territories[q._dest].GECenter);
                double db2 = UtilGraphics.CalcDistance(_territories[r._source].GECenter, _territories[r._dest].GECenter);
                // A longer source-to-destination distance sorts first. Double.Epsilon is the
                // smallest positive double, so in practice this is a strict comparison.
                if (db1 > db2 + Double.Epsilon) { return -1; }
                if (db2 > db1 + Double.Epsilon) { return 1; }
                // The last tie-break is the smaller index sum. For (2,5) against (3,1) the result
                // is 7 - 4 = 3, so r sorts first.
                return (q._source + q._dest) - (r._source + r._dest);
            }
            return _territories[r._source].Neighbors.Count - _territories[q._source].Neighbors.Count;
        }
    }

    class ContinentValueComparer : IComparer
    {
        private bool _descending = false;
        public ContinentValueComparer(bool q)
        {
            _descending = q;
        }

        public int Compare(Object q, Object r)
        {
            if (q == r) { return 0; }

            ContinentEntry a = (ContinentEntry)q;
            ContinentEntry b = (ContinentEntry)r;


            // This mirrors TerritoryCountComparer but uses GetValue() as the key.
            if (_descending)
            {
                if (a.GetValue() == b.GetValue()) { return 0; }
                if (a.GetValue() > b.GetValue()) { return -1; }
                if (a.GetValue() < b.GetValue()) { return 1; }
                return 0;

            }
            else
            {
                if (a.GetValue() == b.GetValue()) { return 0; }
                if (a.GetValue() < b.GetValue()) { return -1; }
                if (a.GetValue() > b.GetValue()) { return 1; }
                return 0;
            }

        }
    }

    /// <summary>
    /// The fields are set only in the constructor and read through the getters, so a pair never
    /// changes after creation.
    /// </summary>
    class GridElementPair
    {

        private GridElement _first = null;
        private GridElement _second = null;
        private int _value = 0;

        internal GridElementPair(GridElement q, GridElement r, int s)
        {
            _first = q;
            _second = r;
            _value = s;
        }
        internal GridElement GetFirst() { return _first; }
        internal GridElement GetSecond() { return _second; }
        internal int GetValue() { return _value; }
    }
}
