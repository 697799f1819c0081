/*
 * Holds the sort comparers and the result and cache holders used when grid elements and
 * territories are moved between map regions. GridElementComparer sorts grid elements on the shared
 * _sortVal field, and MoveRule_SwapFarAway_ResultsAndCache.Add lowers that same field on
 * neighbours, so a later sort pushes those neighbours down. The cache classes only gather lists,
 * totals and references for a move or a continent. Territory_Comparer_ResultsAndCache computes all
 * its sort keys once, in its constructor, from the map's closed curves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Belmebex.GlobalUtil;
using System.Drawing;

namespace Belmebex.Map
{
    /// <summary>
    /// Orders items that must be GridElement instances, or the casts throw. Higher _sortVal comes
    /// first. Equal values fall back to Index ascending while PokeLocation is EmptyPoint, and
    /// otherwise to distance from PokeLocation, with the farther element first.
    /// </summary>
    class GridElementComparer : IComparer<GlobalUtil.IIndex>
    {
        /// <summary>
        /// Starts as EmptyPoint, which turns the distance tie-break off until a caller assigns a
        /// real point.
        /// </summary>
        internal Point PokeLocation;

        internal GridElementComparer()
        {
            this.PokeLocation = GlobalUtil.UtilConstants.EmptyPoint;
        }

        /// <summary>
        /// With _sortVal 5 for x and 3 for y, 3 - 5 = -2 puts x first. With equal values and
        /// distances 2.0 for x and 4.5 for y, the first test returns 1, so y, the farther one,
        /// sorts before x. Distances that differ by no more than Double.Epsilon count as equal.
        /// </summary>
        int IComparer<GlobalUtil.IIndex>.Compare(GlobalUtil.IIndex x, GlobalUtil.IIndex y)
        {
            GridElement geX = (GridElement)x;
            GridElement geY = (GridElement)y;

            if (geX._sortVal == geY._sortVal)
            {
                if (PokeLocation == GlobalUtil.UtilConstants.EmptyPoint)
                    return geX.Index - geY.Index;

                Double distX = UtilGraphics.CalcDistance(geX._coordinaatGrid, PokeLocation);
                Double distY = UtilGraphics.CalcDistance(geY._coordinaatGrid, PokeLocation);

                if (distX < distY - Double.Epsilon)
                    return 1;
                if (distY < distX - Double.Epsilon)
                    return -1;

                return 0;
            }

            return geY._sortVal - geX._sortVal;
        }

        /// <summary>
        /// Gives the Manhattan distance between the two elements' grid coordinates as an int,
        /// unlike the Double distance Compare uses.
        /// </summary>
        int _GlobalUtil_Distance(GridElement gX, GridElement gY)
        {
            return UtilGraphics.CalcDistance_Manhattan(gX._coordinaatGrid, gY._coordinaatGrid);
        }
    }

    /// <summary>
    /// Holds one continent's working state. The three lists start empty, OriginalSize starts at 0,
    /// Continent stays null until assigned, and the three public ints default to 0.
    /// </summary>
    class Continent_ResultsAndCache
    {
        internal List<Territory> ToTerritoriesRemove;
        internal List<Territory> ToTerritoriesAdd;
        internal List<Territory> LargestTerritoriesConnectedByMovingGridElements;

        int _sizeOriginal;
        Continent _continent;
        internal int Score;
        internal int TangentialConnectedness;
        internal int SimilarScore;

        internal Continent_ResultsAndCache()
        {
            this.ToTerritoriesRemove = new List<Territory>();
            this.ToTerritoriesAdd = new List<Territory>();
            this.LargestTerritoriesConnectedByMovingGridElements = new List<Territory>();
            this._sizeOriginal = 0;
        }

        #region Get/Set>Property

        internal int OriginalSize
        {
            get
            {
                return _sizeOriginal;
            }
            set
            {
                _sizeOriginal = value;
            }
        }

        internal Continent Continent
        {
            get
            {
                return _continent;
            }
            set
            {
                _continent = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Collects the grid elements chosen for one swap-far-away move, with their running weight
    /// total, the target territory, the centre-surround and success flags. Both flags start false.
    /// </summary>
    class MoveRule_SwapFarAway_ResultsAndCache
    {
        FastArrayList_IIndex _toMove;
        internal FastArrayList_IIndex Candidates;
        internal int X;
        internal int Y;

        int _sumWeightFactors;
        BCenterSurround _cs;
        Territory _territory;
        Boolean _succeeded;
        Boolean _completed;

        internal MoveRule_SwapFarAway_ResultsAndCache(Belmebex.Map.Map inputMap)
        {
            // The second argument is the grid cell count minus one, so a 10 by 10 grid gives 99.
            // It is the same position where the BelmebexSet cache passes its capacity.
            this._toMove = new FastArrayList_IIndex(8, inputMap.GridGrootte.X * inputMap.GridGrootte.Y - 1, false);
            this.Candidates = new FastArrayList_IIndex(8, inputMap.GridGrootte.X * inputMap.GridGrootte.Y - 1, false);
            this._succeeded = false;
            this._completed = false;
            this._sumWeightFactors = 0;
        }

        #region Get/Set>Property

        internal BCenterSurround CS
        {
            get
            {
                return _cs;
            }
            set
            {
                _cs = value;
            }
        }

        internal Territory Territory
        {
            get
            {
                return _territory;
            }
            set
            {
                _territory = value;
            }
        }

        internal Boolean Succeeded
        {
            get
            {
                return _succeeded;
            }
            set
            {
                _succeeded = value;
            }
        }

        internal Boolean Completed
        {
            get
            {
                return _completed;
            }
            set
            {
                _completed = value;
            }
        }

        /// <summary>
        /// Exposed only through the read-only list type, so entries reach it only through Add. That
        /// keeps SumWeightFactors in step with the listed elements.
        /// </summary>
        internal FastArrayList_IIndex_ReadOnly ToMove
        {
            get
            {
                return _toMove;
            }
        }

        internal int SumWeightFactors
        {
            get
            {
                return _sumWeightFactors;
            }
        }
        #endregion

        /// <summary>
        /// Appends the element, adds its weight factor to the total, and lowers each territory
        /// neighbour's _sortVal by one. Because GridElementComparer sorts _sortVal in descending
        /// order, neighbours of chosen elements fall later in any sort made afterwards. Nothing
        /// checks for duplicates: adding the same element twice counts its weight twice and lowers
        /// its neighbours twice.
        /// </summary>
        internal void Add(GridElement ge)
        {
            this._toMove.Add(ge);
            this._sumWeightFactors += ge._plainType_WeightFactor;

            // Every neighbour is cast to GridElement, and a non-GridElement entry would throw
            // here.
            for (int i = 0; i < ge._territoryNeighbors.Count; i++)
            {
                ((GridElement)ge._territoryNeighbors[i])._sortVal--;
            }
        }
    }

    /// <summary>
    /// Collects the grid elements to move for one BelmebexSet move and totals their weight factors.
    /// Unlike the swap-far-away holder, it leaves _sortVal alone.
    /// </summary>
    class MoveRule_BelmebexSet_ResultsAndCache
    {
        /// <summary>
        /// This field is internal. Elements added straight to it, rather than through
        /// AddGridElement, do not change SumWeightFactors.
        /// </summary>
        internal FastArrayList_IIndex _toMove;
        BelmebexSet_Cache _belmebexSetCache;
        BCenterSurround _cs;
        int _toMoveSum;

        internal MoveRule_BelmebexSet_ResultsAndCache(int capacity)
        {
            this._toMove = new FastArrayList_IIndex(10, capacity, false);
            this._toMoveSum = 0;
        }

        #region Get/Set>Property

        internal FastArrayList_IIndex_ReadOnly ToMove
        {
            get
            {
                return _toMove;
            }
        }

        internal int Count
        {
            get
            {
                return _toMove.Count;
            }
        }

        internal int SumWeightFactors
        {
            get
            {
                return _toMoveSum;
            }
        }

        internal BCenterSurround CS
        {
            get
            {
                return _cs;
            }
            set
            {
                _cs = value;
            }
        }

        internal BelmebexSet_Cache BelmebexSetCache
        {
            get
            {
                return _belmebexSetCache;
            }
            set
            {
                _belmebexSetCache = value;
            }
        }
        #endregion

        internal void AddGridElement(GridElement ge)
        {
            this._toMove.Add(ge);
            this._toMoveSum += ge._plainType_WeightFactor;
        }
    }

    /// <summary>
    /// Pairs a new BelmebexSet with an empty centre-surround list. Both have getters only, so the
    /// references stay fixed while their contents can change. Score and Length stay 0 until set.
    /// </summary>
    class BelmebexSet_Cache
    {
        BelmebexSet _belmebexSet;
        List<BCenterSurround> _CSs;
        int _score;
        int _length;

        internal BelmebexSet_Cache()
        {
            this._belmebexSet = new BelmebexSet();
            this._CSs = new List<BCenterSurround>();
        }

        #region Get/Set>Property

        internal BelmebexSet BelmebexSet
        {
            get
            {
                return _belmebexSet;
            }
        }

        internal List<BCenterSurround> CSs
        {
            get
            {
                return _CSs;
            }
        }

        internal int Score
        {
            get
            {
                return _score;
            }
            set
            {
                _score = value;
            }
        }

        internal int Length
        {
            get
            {
                return _length;
            }
            set
            {
                _length = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Orders closed curves using three keys fixed at construction. A curve created after
    /// construction, or missing from the map's container, makes Compare throw on the dictionary
    /// lookup.
    /// </summary>
    class Territory_Comparer_ResultsAndCache : IComparer<Belmebex.Map.ClosedCurve>
    {
        private Dictionary<Belmebex.Map.ClosedCurve, int> _Dict_Starting_Token;
        private Dictionary<Belmebex.Map.ClosedCurve, int> _Dict_Neighbors_Min_StartingToken;
        private Dictionary<Belmebex.Map.ClosedCurve, int> _Dict_Neighbors_Min_StartingToken_Count;

        internal Territory_Comparer_ResultsAndCache(Belmebex.Map.Map inputMap)
        {
            this._Dict_Starting_Token = new Dictionary<Belmebex.Map.ClosedCurve, int>();
            this._Dict_Neighbors_Min_StartingToken = new Dictionary<Belmebex.Map.ClosedCurve, int>();
            this._Dict_Neighbors_Min_StartingToken_Count = new Dictionary<Belmebex.Map.ClosedCurve, int>();

            // This first pass has to finish before the second, because the second looks up each
            // neighbour's cell count here. If the enumeration yields the same curve twice, Add
            // throws.
            foreach (ClosedCurve iClosedCurve in inputMap.MapObjectContainer.GetMapObjectsOfType<ClosedCurve>())
            {
                this._Dict_Starting_Token.Add(iClosedCurve, iClosedCurve.CoordinatenGridTerritory.Count);
            }

            foreach (ClosedCurve iClosedCurve in inputMap.MapObjectContainer.GetMapObjectsOfType<ClosedCurve>())
            {
                // Neighbours with cell counts 4, 2 and 2 give a minimum of 2 and a count of 2. A
                // curve with no neighbours keeps int.MaxValue with a count of 0.
                int iNewval = int.MaxValue;
                int iCount = 0;
                Hashtable iNeighbors = iClosedCurve.GetNeighbors();

                foreach (ClosedCurve jClosedCurve in iNeighbors.Values)
                {
                    // If a neighbour returned by GetNeighbors is not among the map's closed
                    // curves, this lookup throws.
                    int jVal = _Dict_Starting_Token[jClosedCurve];
                    if (jVal < iNewval)
                    {
                        iNewval = jVal;
                        iCount = 1;
                    }
                    else if (jVal == iNewval)
                    {
                        iCount++;
                    }
                }
                _Dict_Neighbors_Min_StartingToken.Add(iClosedCurve, iNewval);
                _Dict_Neighbors_Min_StartingToken_Count.Add(iClosedCurve, iCount);
            }
        }

        /// <summary>
        /// Fewer cells come first. Next, a smaller neighbour minimum comes first. Next, more
        /// neighbours at that minimum come first, since y's count is taken from x's. The last
        /// tie-break is Index ascending, so distinct indices never compare equal.
        /// </summary>
        int IComparer<Belmebex.Map.ClosedCurve>.Compare(Belmebex.Map.ClosedCurve x, Belmebex.Map.ClosedCurve y)
        {
            if (_Dict_Starting_Token[x] == _Dict_Starting_Token[y])
            {
                if (_Dict_Neighbors_Min_StartingToken[x] == _Dict_Neighbors_Min_StartingToken[y])
                {
                    if (_Dict_Neighbors_Min_StartingToken_Count[x] == _Dict_Neighbors_Min_StartingToken_Count[y])
                        return x.Index - y.Index;

                    return _Dict_Neighbors_Min_StartingToken_Count[y] - _Dict_Neighbors_Min_StartingToken_Count[x];
                }

                return _Dict_Neighbors_Min_StartingToken[x] - _Dict_Neighbors_Min_StartingToken[y];
            }

            return _Dict_Starting_Token[x] - _Dict_Starting_Token[y];
        }
    }

    /// <summary>
    /// Despite the parameter names, the items must be Continent objects. They are ordered by
    /// Territories.Count, descending when BiggestToSmallest is true and ascending otherwise.
    /// </summary>
    class Territory_ByLength_Comparer : IComparer
    {
        Boolean BiggestToSmallest;

        public Territory_ByLength_Comparer(Boolean parBiggestToSmallest)
        {
            this.BiggestToSmallest = parBiggestToSmallest;
        }

        public int Compare(Object x, Object y)
        {
            // Checks reference equality before the casts, so an item compared with itself returns
            // 0 without being cast.
            if (x == y) return 0;

            Continent terX = (Continent)x;
            Continent terY = (Continent)y;

            if (BiggestToSmallest)
            {
                // Equal counts return 0, so an unstable sort can leave same-sized continents in
                // any order.
                if (terX.Territories.Count == terY.Territories.Count) return 0;
                if (terX.Territories.Count > terY.Territories.Count) return -1;
                if (terX.Territories.Count < terY.Territories.Count) return 1;

                return 0;
            }
            else
            {
                if (terX.Territories.Count == terY.Territories.Count) return 0;
                if (terX.Territories.Count < terY.Territories.Count) return -1;
                if (terX.Territories.Count > terY.Territories.Count) return 1;

                return 0;
            }
        }
    }

    /// <summary>
    /// Sorts open curves by their first point, taken with GetPointManual(0): X ascending, then Y
    /// ascending.
    /// </summary>
    class CornerPoint_ClockWise_InitialDirToLeft : IComparer
    {
        public int Compare(Object x, Object y)
        {
            Belmebex.Map.OpenCurveBase xOcb = (Belmebex.Map.OpenCurveBase)x;
            Belmebex.Map.OpenCurveBase yOcb = (Belmebex.Map.OpenCurveBase)y;

            // First points (3,5) and (3,2) share X, so 5 - 2 = 3 places the second curve first.
            // Points (1,9) and (4,0) give 1 - 4 = -3, placing the first curve first.
            if (xOcb.GetPointManual(0).X == yOcb.GetPointManual(0).X)
            {
                return xOcb.GetPointManual(0).Y - yOcb.GetPointManual(0).Y;
            }
            else
            {
                return xOcb.GetPointManual(0).X - yOcb.GetPointManual(0).X;
            }
        }
    }
}
