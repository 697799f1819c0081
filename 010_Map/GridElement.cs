/*
 * Holds the state of one hexagonal map cell: its grid coordinate, an index derived from it,
 * landscape, surface, roads and harbor, plus working fields used only while the map is built. The
 * constructor gets a calculator that supplies the grid size and offset. It uses the grid size both
 * for the index and to size the neighbor lists. Road methods share a single list, and the road
 * comparisons look for a road object present in both cells. Movement loss depends on landscape and
 * an optional surface factor, and CompareTo orders cells by X, then Y.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Belmebex.GlobalUtil;
using Belmebex.Map.Roads;
using Belmebex.Map.Surfaces;
using Belmebex.Map;
using Belmebex.Map.MapCreation;

namespace Belmebex.Map
{
    /// <summary>
    /// A single hexagon on the map.
    /// </summary> 
    [Serializable]
    public class GridElement : IIndex, System.IComparable
    {
        /// <summary>
        /// Kept after construction so the combined-neighbor getter can still read GridGrootte when
        /// it builds its list later.
        /// </summary>
        private GridElementHexagonCalculator _geCalculator;

        internal Point _coordinaatGrid;
        internal int _offset;
        private int _index;

        internal Landscape _landscape;
        internal ClosedCurve _closedCurve;
        /// <summary>
        /// Starts at int.MinValue rather than 0, so an unassigned value cannot be mistaken for
        /// index 0; the same holds for _index_LandMassa.
        /// </summary>
        internal int _index_Watermassa;
        internal int _index_LandMassa;
        internal GELocationType _location;
        
        internal Surface _surface;
        internal List<Road> _roads;
        internal Harbor _harbor;
        
        /// <summary>
        /// Serialization skips the fields marked NonSerialized. A deserialized element has them at
        /// their default values: null for references and 0 for ints.
        /// </summary>
        [NonSerialized]
        internal MapGenerator.TerritoryCreation _territoryCreation;
        [NonSerialized]
        internal Territory _territory;
        [NonSerialized]
        internal MapGenerator.GEMassa _gesMassa;
        [NonSerialized]
        internal FastArrayList_IIndex _territoryNeighbors;
        [NonSerialized]
        internal FastArrayList_IIndex _seaNeighbors;
        [NonSerialized]
        private FastArrayList_IIndex _territorySeaNeighbors;

        [NonSerialized]
        internal int _sortVal;
        [NonSerialized]
        internal int _plainType_WeightFactor;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        internal GridElement(System.Drawing.Point coordinaatGrid, GridElementHexagonCalculator geCalculator)
        {
            _geCalculator = geCalculator;

            _coordinaatGrid = coordinaatGrid;
            // The offset comes entirely from the calculator for this coordinate and is stored
            // once; it is not recomputed if the calculator changes.
            _offset = _geCalculator.GetOffset(_coordinaatGrid);

            // Row-major index: a grid 10 wide maps point (3,2) to 10*2+3 = 23, so Index is unique
            // for each cell within the grid.
            _index = _geCalculator.GridGrootte.X * _coordinaatGrid.Y + _coordinaatGrid.X;
            
            _landscape = Belmebex.Map.Landscape.Empty;
            _closedCurve = null;
            _index_Watermassa = int.MinValue;
            _index_LandMassa = int.MinValue;
            _location = GELocationType.None;
            _surface = null;
            // Capacity 1, as most cells hold at most a few roads; the list grows as roads are
            // added.
            _roads = new List<Road>(1);

            _territoryCreation = null;
            _territory = null;
            _gesMassa = null;
            // Capacity 6 matches the six sides of a hexagon, and the second argument equals the
            // highest possible Index. For example, a 10 by 8 grid gives 79.
            _territoryNeighbors = new FastArrayList_IIndex(6, (_geCalculator.GridGrootte.X * _geCalculator.GridGrootte.Y) - 1);
            _seaNeighbors = new FastArrayList_IIndex(1, (_geCalculator.GridGrootte.X * _geCalculator.GridGrootte.Y) - 1);
            _territorySeaNeighbors = null;
        }

        internal FastArrayList_IIndex BuurenWaarVanuitTerritorium
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get
            {
                // The combined list is built on the first read from the territory and sea
                // neighbors present at that moment, then cached; it is not rebuilt if either
                // source list changes afterwards.
                if (_territorySeaNeighbors == null)
                {
                    _territorySeaNeighbors = new FastArrayList_IIndex(6, (_geCalculator.GridGrootte.X * _geCalculator.GridGrootte.Y) - 1);
                    _territorySeaNeighbors.Add(_territoryNeighbors);
                    _territorySeaNeighbors.Add(_seaNeighbors);
                }

                return _territorySeaNeighbors;
            }
        }

        public int Index
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get { return _index; }
        }

        public Point CoordinaatGrid
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get { return _coordinaatGrid; }
        }

        public Landscape Landscape
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get { return _landscape; }
        }

        public ClosedCurve ClosedCurve
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get { return _closedCurve; }
        }

        public GELocationType Location
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get { return _location; }
        }

        public Surface Surface
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get { return _surface; }
        }

        public List<Road> Roads
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get { return _roads; }
        }

        public Harbor Harbor
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            get { return _harbor; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        internal void AddRoad(Road road)
        {
            _roads.Add(road);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        internal void RemoveRoad(Road road)
        {
            _roads.Remove(road);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        internal void RemoveRoads()
        {
            _roads.Clear();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        internal int CountRoads()
        {
            return _roads.Count;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public bool ContainSameRoads(GridElement ge)
        {
            // Returns true at the first road of ge that this element also holds. It returns false
            // when ge has no roads, and loops only over ge's list.
            for (int nlRoads = 0; nlRoads < ge._roads.Count; nlRoads++)
            {
                if (_roads.Contains(ge._roads[nlRoads]))
                {
                    return true;
                }
            }

            return false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public Road GetSameRoad(GridElement ge)
        {
            for (int nlRoads = 0; nlRoads < ge._roads.Count; nlRoads++)
            {
                if (_roads.Contains(ge._roads[nlRoads]))
                {
                    // When several roads are shared, the first one in ge's list order is returned;
                    // null means there is no shared road.
                    return ge._roads[nlRoads];
                }
            }

            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public float GetArmiesLost()
        {
            // Water yields the sea constant and Territory the plain constant. Every other
            // landscape, including the initial Empty, yields 0.
            switch (_landscape)
            {
                case Belmebex.Map.Landscape.Water: // sea
                    return UtilConstants.ArmiesLost_PerGE_Sea;
                case Belmebex.Map.Landscape.Territory: // plain
                    if (_surface == null)
                    {
                        return UtilConstants.ArmiesLost_PerGE_Plain;
                    }
                    else
                    {
                        // The surface scales the plain loss, so a surface whose Factor_ArmiesLost
                        // is 2 doubles the plain loss for that cell.
                        return UtilConstants.ArmiesLost_PerGE_Plain * _surface.Factor_ArmiesLost;
                    }
                default:
                    return 0;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public int CompareTo(object obj)
        {
            // A non-GridElement argument throws InvalidCastException on the cast. A null argument
            // passes the cast but throws NullReferenceException on the field access below.
            GridElement other = (GridElement)obj;
            if (this._coordinaatGrid == other._coordinaatGrid)
            {
                return 0;
            }
            // Ordering is by X first and by Y only when X is equal, so (2,9) sorts before (3,0).
            if (this._coordinaatGrid.X > other._coordinaatGrid.X)
            {
                return 1;
            }
            if (this._coordinaatGrid.X < other._coordinaatGrid.X)
            {
                return -1;
            }
            if (this._coordinaatGrid.X == other._coordinaatGrid.X)
            {
                if (this._coordinaatGrid.Y > other._coordinaatGrid.Y)
                {
                    return 1;
                }
                else if (this._coordinaatGrid.Y < other._coordinaatGrid.Y)
                {
                    return -1;
                }
            }

            return 0;
        }
    }
}
