/*
 * Game-state road that can hold its own GES point list, boundary-cross indexes and bounds, which
 * take the place of the map road's values once set. It reports each change of activation,
 * deactivation permission, display value or GES to the owning GameStateVolatile. While _ges is
 * null, GES, Indexen_GES_StartCrossMapBoundary, Bounds and GetPointsDisplay fall through to
 * RoadBase, which reads the map road at the same index. Both setters clear the cached display
 * points, so the next GetPointsDisplay recomputes them.
 */
#region

using System;
using System.Drawing;
using Belmebex.GlobalUtil;
using Belmebex.Map;
using Belmebex.Map.Roads;
using GameStateChangeType = Belmebex.Game.RoadModificationType;

#endregion

namespace Belmebex.Game
{
    [Serializable]
    public class Road : RoadBase
    {
        #region Fields (7) 

        /// <summary>
        /// Owner that receives the change notifications raised by the setters below.
        /// </summary>
        private GameStateVolatile _gsVol;

        /// <summary>
        /// Own GES points; null means the map road's GES, indexes and bounds are used instead.
        /// </summary>
        private FastArrayList_Point _ges;
        /// <summary>
        /// Computed by the map in SetGES and read only while _ges is non-null.
        /// </summary>
        private Rectangle _gesBounds;

        /// <summary>
        /// Hulp bij het tekenen. 
        /// Alle delen van de g­² die over de ­­randn van de map gaan moel ge­²vertaald worden so'dat alle delen daarna binnen de map vallen. Dit hulp veld geeft de ­indx n (op basis van _gesPoints) aan 
        /// waar een gere±¬ch­¬ng de map ­verl²ten heeft. </summary>
        private FastArrayList_Int32 _indexen_GES_StartCrossMapBoundary;
        /// <summary>
        /// Starts at 0 when built from a map road and is copied when built from another Road.
        /// </summary>
        private int _displayVal;
        /// <summary>
        /// Filled lazily by GetPointsDisplay and cleared by both setters. Because it is not
        /// serialized, a deserialized road rebuilds it on first use.
        /// </summary>
        [NonSerialized]
        private FastArrayList_Point[] _pointsDisplay;
        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// Starts with no own GES, so geometry reads go to the map road until SetGES is called.
        /// </summary>
        internal Road(Belmebex.Map.Roads.Road mapRoad, GameStateVolatile gsVol) : base(mapRoad, gsVol)
        {
            _gsVol = gsVol;
            _displayVal = 0;
            _ges = null;
        }

        /// <summary>
        /// The three own-geometry fields are taken from the source only when it has its own GES.
        /// Otherwise this copy also falls back to the map road.
        /// </summary>
        internal Road(Road road, GameStateVolatile gsVol) : base(road, gsVol)
        {
            _gsVol = gsVol;

            _displayVal = road.DisplayVal;

            _ges = null;
            if (road._ges != null)
            {
                _ges = (FastArrayList_Point)road._ges.Clone();
                // The source's _ges is non-null here, so its Bounds property returns its own
                // _gesBounds rather than the map's bounds.
                _gesBounds = road.Bounds;
                // Requires the source's index list to be set whenever its GES is set.
                _indexen_GES_StartCrossMapBoundary = (FastArrayList_Int32)road._indexen_GES_StartCrossMapBoundary.Clone();
            }
        }
        #endregion Constructors 

        #region Properties (13) 

        /// <summary>
        /// Notifies only on an actual change, so assigning the current value raises no event.
        /// </summary>
        public override bool IsActivated
        {
            get
            {
                return base.IsActivated;
            }
            internal set
            {
                if (base.IsActivated != value)
                {
                    base.IsActivated = value;
                    _gsVol.NotifyChanged(this, GameStateChangeType.IsActivated, base.IsActivated);
                }
            }
        }

        public override bool CanBeDeactivated
        {
            get
            {
                return base.CanBeDeactivated;
            }
            internal set
            {
                if (base.CanBeDeactivated != value)
                {
                    base.CanBeDeactivated = value;
                    _gsVol.NotifyChanged(this, GameStateChangeType.CanBeDeactivated, base.CanBeDeactivated);
                }
            }
        }

        /// <summary>
        /// Same change-only pattern, reported through NotifyChangedInt.
        /// </summary>
        public int DisplayVal
        {
            get
            {
                return _displayVal;
            }
            internal set
            {
                if (_displayVal != value)
                {
                    _displayVal = value;
                    _gsVol.NotifyChangedInt(this, GameStateChangeType.DisplayVal, _displayVal);
                }
            }
        }


        /// <summary>
        /// Returns only this road's own GES, null when none is set, with no fallback to the map
        /// road.
        /// </summary>
        public FastArrayList_Point_ReadOnly GES_NotInherited
        {
            get
            {
                return _ges;
            }
        }
        public override FastArrayList_Point_ReadOnly GES
        {
            get
            {
                if (_ges == null) return base.GES;
                return _ges;
            }
        }
        public FastArrayList_Int32_ReadOnly Indexen_GES_StartCrossMapBoundary_NotInherited
        {
            get
            {
                return _indexen_GES_StartCrossMapBoundary;
            }
        }
        /// <summary>
        /// Chooses by _ges, not by the index list, so with an own GES and no own indexes this
        /// returns null rather than the map's indexes.
        /// </summary>
        public override FastArrayList_Int32_ReadOnly Indexen_GES_StartCrossMapBoundary
        {
            get
            {
                if (_ges == null) return base.Indexen_GES_StartCrossMapBoundary;
                return _indexen_GES_StartCrossMapBoundary;
            }
        }


        public override Rectangle Bounds
        {
            get
            {
                if (_ges == null) return base.Bounds;
                return _gesBounds;
            }
        }

        /// <summary>
        /// A null array drops the own GES so reads fall back to the map; otherwise the points are
        /// stored in a new list and the map recomputes the bounds. The cache is cleared before
        /// notifying, so a listener calling GetPointsDisplay gets points for the new GES.
        /// </summary>
        internal void SetGES(Point[] points)
        {
            if (points == null)
            {
                _ges = null;
            }
            else
            {
                _ges = new FastArrayList_Point(points.Length, _gsVol.GameStateConstant.Map.GridGrootte.X, _gsVol.GameStateConstant.Map.GridGrootte.Y, true);
                _ges.Add(points);
                _gesBounds = _gsVol.GameStateConstant.Map.CalculateBounds(_ges);
            }

            _pointsDisplay = null;
            _gsVol.NotifyChanged(this, GameStateChangeType.GES, _ges);
        }

        /// <summary>
        /// Unlike SetGES this raises no notification and only clears the display cache; its values
        /// are read only while an own GES is set.
        /// </summary>
        internal void SetIndexen_GES_StartCrossMapBoundary(int[] indexen)
        {
            if (indexen == null)
            {
                _indexen_GES_StartCrossMapBoundary = null;
            }
            else
            {
                _indexen_GES_StartCrossMapBoundary = new FastArrayList_Int32(indexen.Length, 63, true);
                _indexen_GES_StartCrossMapBoundary.Add(indexen);
            }

            _pointsDisplay = null;
        }
        /// <summary>
        /// Without an own GES this defers to the map road. Otherwise it computes the points once
        /// from the own GES, the own indexes and the road type, and reuses them until a setter
        /// clears the cache.
        /// </summary>
        public override FastArrayList_Point[] GetPointsDisplay()
        {
            if (_ges == null) return base.GetPointsDisplay();

            if (_pointsDisplay == null) _pointsDisplay = Belmebex.Map.Roads.Road.CalcPointsDisplay(_gsVolBase.GameStateConstant.Map, _ges, _indexen_GES_StartCrossMapBoundary, Type);
            return _pointsDisplay;
        }
        #endregion Methods 
    }
}
