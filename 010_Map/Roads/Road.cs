/*
 * Models a road on the map as an ordered list of grid-element coordinates and turns that list into
 * display polylines. The constructor classifies the road by the landscape at its two ends.
 * GetPointsDisplay lazily runs a static pipeline: CalcPointsDisplay cuts the path at map-boundary
 * crossings, and CalcPointsInSubPart draws a seeded random wiggle size for every element of each
 * part. CalculateBordering_GES_Trapezoids splits each hexagonal element into one or two
 * trapezoids, and CalculatePointsOnGESObject warps a shape into each trapezoid and appends the
 * resulting points. Army percentage, losses, activation and the game-state index are plain fields,
 * while display points and end territories are caches excluded from serialization.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Belmebex.GlobalUtil;
using System.Runtime.CompilerServices;
using Belmebex.Map.MapStructures.OCS;
using Trapezoide = Belmebex.GlobalUtil.Trapezoide;

namespace Belmebex.Map.Roads
{
    /// <summary>
    /// Serializable, so the path, boundary indices, type and game state are saved with the road.
    /// The two fields marked NonSerialized come back null after loading; their getters test for
    /// null and rebuild them on first use.
    /// </summary>
    [Serializable()]
    public class Road : MapObject
    {
        #region Fields

        /// <summary>
        /// Map the road lies on. It is used for grid lookups, the centre and corner geometry of
        /// elements, bounds, and the seed of the display randomness.
        /// </summary>
        private Map _map;

        /// <summary>
        /// Ordered coordinates of the grid elements the road passes through, first to last. The
        /// first and last entries decide the road type and the end territories, so the list must
        /// hold at least one point that is a valid index into map.GES.
        /// </summary>
        private FastArrayList_Point _ges;
        /// <summary>
        /// Indices into _ges where the path crosses the map boundary. Index k makes _ges[k] the
        /// first element of a new display part. It may be null or empty for a road that never
        /// crosses.
        /// </summary>
        private FastArrayList_Int32 _indexen_GES_StartCrossMapBoundary;

        /// <summary>
        /// Fraction of armies remaining on the road. It starts at 1 and can only be changed from
        /// inside the assembly.
        /// </summary>
        private float _percArmiesLeft;
        /// <summary>
        /// Armies lost on this road. It starts at 0 and is written only through the internal
        /// setter.
        /// </summary>
        private float _armiesLost;

        /// <summary>
        /// Fixed at construction from the landscape of the two end elements. CalcPointsInSubPart
        /// reads it to decide whether a one-element territory-to-territory part collapses to a
        /// single centre point.
        /// </summary>
        private RoadType _type;

        /// <summary>
        /// Starts false; only the internal setter of IsActivated changes it.
        /// </summary>
        private bool _isActivated;

        /// <summary>
        /// -1 until a game-state index is assigned through the internal setter.
        /// </summary>
        private int _indexGameState;

        /// <summary>
        /// Cached display polylines, one per boundary-delimited part, filled by GetPointsDisplay on
        /// first request.
        /// </summary>
        [NonSerialized]
        private FastArrayList_Point[] _pointsDisplay;
        //Territories waar deze weg 1 van de 2 uiteindes in ligt
        [NonSerialized]
        private FastArrayList_Int32 _territories;

        /// <summary>
        /// Starts with full armies, no losses, not activated and no game-state index, then derives
        /// the type. Both ges[0] and the last point are indexed straight into map.GES, so ges must
        /// be non-empty and its ends must lie on the grid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Road(int index, Map map, FastArrayList_Point ges, FastArrayList_Int32 indexen_GES_StartCrossMapBoundary)
            : base(index, map.MapObjectContainer)
        {
            this._map = map;
            this._ges = ges;
            this._indexen_GES_StartCrossMapBoundary = indexen_GES_StartCrossMapBoundary;
            this._percArmiesLeft = 1f;
            this._armiesLost = 0f;
            this._isActivated = false;
            this._indexGameState = -1;

            //het type volgt uit het landschap van begin en eind van de weg
            Landscape first = map.GES[ges[0].X, ges[0].Y].Landscape;
            Landscape last = map.GES[ges[ges.Count - 1].X, ges[ges.Count - 1].Y].Landscape;
            // Only water at both ends gives WaterToWater. Water at exactly one end gives
            // TerritoryToWater, whichever end it is, so a land-to-water road and a water-to-land
            // road get the same type. Any other pair of landscapes gives TerritoryToTerritory.
            if (first == Landscape.Water && last == Landscape.Water)
                this._type = RoadType.WaterToWater;
            else if (first == Landscape.Water || last == Landscape.Water)
                this._type = RoadType.TerritoryToWater;
            else
                this._type = RoadType.TerritoryToTerritory;
        }

        #endregion

        # region Properties

        //een object is geactiveerd wanneer de gebruiker er op heeft geklikt; 
        public bool IsActivated
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._isActivated;
            }

            // Internal, so only code in the same assembly can mark the road activated or
            // deactivated.
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                this._isActivated = value;
            }
        }

        /// <summary>
        /// Returns the stored path under its read-only list type. The points are the same ones the
        /// display and territory caches were built from.
        /// </summary>
        public FastArrayList_Point_ReadOnly GES
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._ges;
            }
        }

        /// <summary>
        /// Returns the stored boundary-crossing indices, which may be null when the road was built
        /// without them.
        /// </summary>
        public FastArrayList_Int32_ReadOnly Indexen_GES_StartCrossMapBoundary
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._indexen_GES_StartCrossMapBoundary;
            }
        }


        /// <summary>
        /// Starts at 1 after construction; outside the assembly it can only be read.
        /// </summary>
        public float PercArmiesLeft
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._percArmiesLeft;
            }

            // Internal setter; the value is stored as given, with no clamping to a range.
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                this._percArmiesLeft = value;
            }
        }

        public float ArmiesLost
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._armiesLost;
            }

            // Internal setter; the value is stored as given.
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                this._armiesLost = value;
            }
        }

        /// <summary>
        /// Has no setter, so the type stays what the constructor derived from the end landscapes.
        /// </summary>
        public RoadType Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _type;
            }
        }

        /// <summary>
        /// -1 means no game-state index has been assigned yet.
        /// </summary>
        public int IndexGameState
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this._indexGameState;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                this._indexGameState = value;
            }
        }

        #endregion


        #region Methods

        #region Static

        /// <summary>
        /// Builds one output polyline per part of the road, where the parts are separated by the
        /// boundary-crossing indices. It depends only on its arguments, so it can run for any path
        /// and not just a stored road. The array length is crossings plus one, or 1 when the
        /// indices are null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FastArrayList_Point[] CalcPointsDisplay(Map map, FastArrayList_Point ges, FastArrayList_Int32 indexen_GES_StartCrossMapBoundary, RoadType type)
        {
            //vul puntenszs[0] voor de gehele weg met indexen_GES_StartCrossMapBoundary == null
            FastArrayList_Point[] puntenszs = new FastArrayList_Point[indexen_GES_StartCrossMapBoundary == null ? 1 : indexen_GES_StartCrossMapBoundary.Count + 1];
            // One GraphicsPath and one Matrix serve every part and every trapezoid.
            // CalculatePointsOnGESObject resets both before each use, so nothing carries over from
            // one piece to the next.
            GraphicsPath graphicsPath = new GraphicsPath();
            Matrix matrix = new Matrix();

            // Null and empty both give a single part spanning the whole path. The array above
            // already has length 1 in both cases, because an empty list gives Count + 1 = 1.
            if (indexen_GES_StartCrossMapBoundary == null || indexen_GES_StartCrossMapBoundary.Count == 0)
            {
                //idx0 en idxn1 zijn on allowed values in _indexen_GES_StartCrossMapBoundary, dus 1 hangt
                //niet af ervan of op de rand begint of eindigt!
                puntenszs[0] = CalcPointsInSubPart(map, ges, indexen_GES_StartCrossMapBoundary, type, graphicsPath, matrix, 0, ges.Count - 1);
            }
            else
            {
                //bepaal puntenszs[0..#Ubnds] voor de idx'en van GES welkes GES[idx+1] op de rand begint
                int beginIdx = -1;
                // Runs Count + 1 times, once per part. Example with ges.Count 10 and indices [4,
                // 7]: i=0 gives 0..3, i=1 gives 4..6, and i=2 gives 7..9. For every part to be
                // non-empty, the indices must rise and lie between 1 and ges.Count - 1.
                for (int i = 0; i <= indexen_GES_StartCrossMapBoundary.Count; i++)
                {
                    //begin index
                    int firstidx = beginIdx + 1;

                    //eind index
                    int lastidx = i == indexen_GES_StartCrossMapBoundary.Count ? ges.Count - 1 : indexen_GES_StartCrossMapBoundary[i] - 1;
                    // beginIdx carries this part's last index, so the next part starts on the
                    // element right after it and no element is skipped or repeated.
                    beginIdx = lastidx;

                    //bepaal punten deel van de weg.
                    puntenszs[i] = CalcPointsInSubPart(map, ges, indexen_GES_StartCrossMapBoundary, type, graphicsPath, matrix, firstidx, lastidx);
                }
            }

            // Part i holds the points between crossing i-1 and crossing i, in path order.
            return puntenszs;
        }

        //tussenliggende punten worden in de sectie voor GES uitgespreid, (0, 0) -> (0, 0), maar in het bol(GES: [255, 0] ... [0, 0] ... [1, 0]), (255, 0) -> (256, 0) -> (0, 0) -> (1, 0)
        //first'en lastidx'en van puntenszs_RwBtw zijn respectievelijk first'en last punten van ges
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static FastArrayList_Point GetGESInSubPart(Map map, FastArrayList_Point ges, int firstidx, int lastidx)
        {
            //E_Road: Niets gewijsigd, bespaar hier optimalisatieredenen
            if (firstidx == 0 && lastidx == ges.Count - 1)
            {
                // A request for the whole road returns the input list itself rather than a new
                // list. The only caller here just reads it, so no copy is needed.
                return ges;
            }
            
            // For a part cut out of the middle, each cut end gets the neighbouring element from
            // across the boundary. That neighbour is shifted by one grid width, so it sits just
            // outside the grid, adjacent to the part, and the road is shaped toward the edge
            // instead of stopping at the last in-grid element.
            FastArrayList_Point puntenszs_RwBtw = new FastArrayList_Point(lastidx - firstidx + 1, -1, -1, true);

            //de eerste GES
            if (firstidx > 0)
            {
                // Example with GridGrootte.X 256: a part starting at X=0 whose previous element is
                // at X=255 gets (-1, y) prepended. A part starting at X=255 whose previous element
                // is at X=0 gets (256, y).
                if (ges[firstidx].X == 0)
                {
                    puntenszs_RwBtw.Add(new Point(ges[firstidx - 1].X - map.GridGrootte.X, ges[firstidx - 1].Y));                    
                }
                else
                {
                    puntenszs_RwBtw.Add(new Point(ges[firstidx - 1].X + map.GridGrootte.X, ges[firstidx - 1].Y));                    
                }
            }

            //alle GES in het gebied
            for (int i = firstidx; i <= lastidx; i++)
            {
                // In-grid elements of the part are copied unchanged, in order, between the
                // optional shifted neighbours.
                puntenszs_RwBtw.Add(ges[i]);
            }

            //de laatste GES
            if (lastidx < ges.Count - 1)
            {
                // Same rule at the cut end: a last element at X=0 with the next element at X=255
                // appends (-1, y). Any other last element appends the next element shifted right
                // by one grid width.
                if (ges[lastidx].X == 0)
                {
                    puntenszs_RwBtw.Add(new Point(ges[lastidx + 1].X - map.GridGrootte.X, ges[lastidx + 1].Y));
                }
                else
                {
                    puntenszs_RwBtw.Add(new Point(ges[lastidx + 1].X + map.GridGrootte.X, ges[lastidx + 1].Y));
                }
            }

            return puntenszs_RwBtw;
        }

        //tussenliggende punten worden in de sectie voor GES uitgespreid, (0, 0) -> (0, 0), maar in het bol(GES: [255, 0] ... [0, 0] ... [1, 0]), (255, 0) -> (256, 0) -> (0, 0) -> (1, 0)
        //first'en lastidx'en van puntenszs_RwBtw zijn respectievelijk first'en last punten van ges
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static FastArrayList_Point CalcPointsInSubPart(Map map, FastArrayList_Point ges, FastArrayList_Int32 indexen_GES_StartCrossMapBoundary, RoadType type, GraphicsPath graphicsPath, Matrix matrix, int firstidx, int lastidx)
        {
            // Extended part, possibly carrying off-grid neighbours at its cut ends. Those points
            // fail IsValidCoordinaatGrid below, so they get subgroup type 0 and are treated like
            // water when the trapezoids and points are built.
            FastArrayList_Point puntenszs_RwBtw = GetGESInSubPart(map, ges, firstidx, lastidx);
            // Output polyline. Every point reaches it through AddPoint, so it never holds two
            // equal points in a row.
            FastArrayList_Point puntenszs_RwAftr = new FastArrayList_Point(lastidx - firstidx + 1, -1, -1, true);            

            #region Elements

            // Counts the extended points, so the shifted neighbours take part in the units and
            // trapezoids just like in-grid elements.
            int g2tpCount = puntenszs_RwBtw.Count;

            // A territory-to-territory part of a single element collapses to that element's centre
            // point. No randomness, units or trapezoids are involved in that case.
            if (type == RoadType.TerritoryToTerritory && g2tpCount == 1)
            {
                AddPoint(puntenszs_RwAftr, map.GECalculator.GetMiddelpuntMap(puntenszs_RwBtw[0]));                    
            }
            else
            {
                #region Calculations

                //deze factoren!!! zijn aan te passen            
                float factor = map.GECalculator.Hoogte / 32.0f;

                //compile distribution
                int minvalue = (int)Math.Round(3 * factor); // x units minimal
                // factor scales the bounds with the element height. Example: Hoogte 64 gives
                // factor 2, so these starting bounds are 6 and 12. They are only used when an
                // element's subgroup type matches no case of the switch below. Bounds also persist
                // between loop passes, so an unmatched element reuses whatever the previous
                // element set.
                int maxvalue = (int)Math.Round(6 * factor); // x units maximal
                // Holds one slot per end element and two per inner element: 1 + 1 + 2*(n-2) = 2n-2
                // entries. Example: n=4 gives 6 slots laid out as [e0, e1, e1, e2, e2, e3].
                int[] units = new int[(g2tpCount - 1) * 2];
                // Subgroup type for each slot, in the same layout as units, so slot k of both
                // arrays describes the same element.
                Adjustment_Source_Dynamic.SubGroupType[] unitssubGroupType = new Adjustment_Source_Dynamic.SubGroupType[(g2tpCount - 1) * 2];

                // Next free slot in units and unitssubGroupType.
                int index = 0;
                Random ran = null;

                // The seed is the map's unique-id hash, or the new-map seed, plus the coordinate
                // sum of the part's first and last extended points. Example: SeedOutput 100 with
                // ends (3,4) and (10,2) gives 119. Equal seeds replay the same draws, and a
                // reversed path gives the same seed.
                if (map.NewMapSettings == null)
                    ran = new Random(map.UniqueID.GetHashCode() + puntenszs_RwBtw[0].X + puntenszs_RwBtw[g2tpCount - 1].X + puntenszs_RwBtw[0].Y + puntenszs_RwBtw[g2tpCount - 1].Y);
                else
                    ran = new Random(map.NewMapSettings.SeedOutput + puntenszs_RwBtw[0].X + puntenszs_RwBtw[g2tpCount - 1].X + puntenszs_RwBtw[0].Y + puntenszs_RwBtw[g2tpCount - 1].Y);
                    
                // One pass per extended element, in path order, filling one or two slots.
                for (int i = 0; i < g2tpCount; i++)
                {
                    int subGroupType = 0;
                    // Off-grid points, such as the shifted neighbours at cut ends, get type 0
                    // without touching map.GES.
                    if (map.GECalculator.IsValidCoordinaatGrid(puntenszs_RwBtw[i]))
                    {
                        GridElement GESatual = map.GES[puntenszs_RwBtw[i].X, puntenszs_RwBtw[i].Y];

                        // Water gives 0. Land without a surface object uses the plains constant.
                        // Other land takes its surface's CurvesRoads value.
                        if (GESatual.Landscape == Landscape.Water)
                            subGroupType = 0;    // = Adjustment_OCS.Adjustment_Source_Dynamic.SubGroupType.Flat
                        else if (GESatual._surface == null)
                            subGroupType = UtilConstants.CurvesRoads_Plains;
                        else
                            subGroupType = (int)GESatual._surface.CurvesRoads;
                    }
                    else
                        subGroupType = 0;


                    // Picks the draw bounds for the element's type. Flat is fixed at 2 whatever
                    // the factor; all other cases scale with factor through Math.Round, which
                    // rounds halves to even. Example: Hoogte 48 gives factor 1.5, and VeryQuiet
                    // then gets round(4.5)=4 and round(9)=9.
                    switch ((Adjustment_Source_Dynamic.SubGroupType)subGroupType)
                    {
                        case Adjustment_Source_Dynamic.SubGroupType.Flat:
                            {
                                minvalue = 2;
                                maxvalue = 2;
                            }
                            break;

                        case Adjustment_Source_Dynamic.SubGroupType.VeryQuiet:
                            {
                                minvalue = (int)Math.Round(3 * factor);
                                maxvalue = (int)Math.Round(6 * factor);
                            }
                            break;

                        case Adjustment_Source_Dynamic.SubGroupType.Quiet:
                            {
                                minvalue = (int)Math.Round(6 * factor);
                                maxvalue = (int)Math.Round(12 * factor);
                            }
                            break;

                        case Adjustment_Source_Dynamic.SubGroupType.Normal: // ==  default
                            {
                                minvalue = (int)Math.Round(12 * factor);
                                maxvalue = (int)Math.Round(12 * factor);
                            }
                            break;

                        case Adjustment_Source_Dynamic.SubGroupType.Busy:
                            {
                                minvalue = (int)Math.Round(9 * factor);
                                maxvalue = (int)Math.Round(9 * factor);
                            }
                            break;

                        case Adjustment_Source_Dynamic.SubGroupType.VeryBusy:
                            {
                                minvalue = (int)Math.Round(3 * factor);
                                maxvalue = (int)Math.Round(3 * factor);
                            }
                            break;
                    }

                    // Random.Next excludes its upper bound, so maxvalue + 1 makes the range
                    // inclusive. Equal bounds give a fixed value. Example: Quiet with factor 1
                    // draws from 6 to 12; Busy always yields 9.
                    int valuetoadd = ran.Next(minvalue, maxvalue + 1);

                    // First slot of this element, used by both end and inner elements.
                    units[index] = valuetoadd;
                    unitssubGroupType[index] = (Adjustment_Source_Dynamic.SubGroupType)subGroupType;
                    index++;

                    // Inner elements write the same value and type into a second slot. This
                    // matches trap_units_index advancing by two for them in the loop below.
                    if (i > 0 && i < g2tpCount - 1)
                    {
                        units[index] = valuetoadd;
                        unitssubGroupType[index] = (Adjustment_Source_Dynamic.SubGroupType)subGroupType;
                        index++;
                    }
                }

                // Gets the same Random, so its draws continue the sequence after the unit draws.
                // Adding or removing a draw above shifts all randomness taken later.
                Adjustment_Source_Dynamic adj = new Adjustment_Source_Dynamic(ran, unitssubGroupType, units);

                #endregion

                //bereken punten midden in wegen en elk GES
                Trapezoide.Multiple m = new Trapezoide.Multiple();

                // Offset of the current element's first slot in adj's per-slot data. It advances
                // in step with the units layout: one for an end element and two for an inner one.
                int trap_units_index = 0;

                // Each element is processed with its neighbours. EmptyPoint stands in for a
                // missing neighbour at either end, which makes the callee add a centre point and
                // build only one trapezoid.
                for (int i = 0; i < g2tpCount; i++)
                {
                    //gebruik afwisselend nieuwe GES met huidig GES, en huidig GES met nieuwe GES als reference point en construeer wegstukjes hier
                    CalculatePointsOnGESObject(map, m, ges, type, graphicsPath, matrix, puntenszs_RwAftr, i > 0 ? puntenszs_RwBtw[i - 1] : UtilConstants.EmptyPoint, puntenszs_RwBtw[i], i < g2tpCount - 1 ? puntenszs_RwBtw[i + 1] : UtilConstants.EmptyPoint, adj, trap_units_index);

                    //eerste GES
                    if (i == 0)
                        trap_units_index++;
                    //laatste GES
                    else if (i == g2tpCount - 1)
                        trap_units_index++;
                    //tussenliggende GES
                    else
                        trap_units_index += 2;
                }
            }

            #endregion

            // Holds the whole part's points in path order, with consecutive repeats already
            // removed.
            return puntenszs_RwAftr;
        }

        /// <summary>
        /// Appends the point unless it equals the list's current last point, so only consecutive
        /// repeats are dropped. Example: adding (5,5), (5,5), (6,6), (5,5) leaves three points.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddPoint(FastArrayList_Point list, Point point)
        {
            // An empty list has no last element to compare against, so the point is added
            // directly.
            if (list.Count == 0)
            {
                list.Add(point);
                return;
            }

            if (list[list.Count - 1] != point)
            {
                list.Add(point);
            }
        }

        /// <summary>
        /// Appends the points of one element to the output. It computes the element's trapezoids,
        /// takes the next stretch of adj's road shape for each trapezoid, and warps that shape into
        /// the trapezoid. It then appends either one chosen point (water or off-grid pieces that
        /// warp to two points) or every warped point. index comes in as the element's first slot
        /// and moves up by one per trapezoid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CalculatePointsOnGESObject(Map map, Trapezoide.Multiple m, FastArrayList_Point puntenszs_RwBtw_Full, RoadType type, GraphicsPath graphicsPath, Matrix matrix, FastArrayList_Point puntenszs_RwAftr, Point pointPrev, Point pointActual, Point pointNext, Adjustment_Source_Dynamic adj, int index)
        {
            // Each result[j] is a trapezoid's corner array. The loop below uses it as the warp
            // destination.
            PointF[][] result = CalculateBordering_GES_Trapezoids(map, m, pointPrev, pointActual, pointNext);

            #region Voeg eerste punt toe

            // The first element of a part starts the polyline at its centre, before any warped
            // points.
            if (pointPrev == UtilConstants.EmptyPoint)
                AddPoint(puntenszs_RwAftr, map.GECalculator.GetMiddelpuntMap(pointActual));

            #endregion

            //Bereken punten per individueel (bolvan op elk) wegstukje (trapezium)
            int units_index = adj.Shape_OC.GetIndexFirstEntrance_LSS()[index];// trapezums == middle center, left, right

            //foreach trapezium
            for (int j = 0; j <= result.GetUpperBound(0); j++)
            {
                #region Trapeziums pasvorm maken
                // GetScaledPoints reads the shape from units_index and returns, through its out
                // parameter, where the next trapezoid continues. This makes consecutive trapezoids
                // of one element draw consecutive stretches of the shape. The source rectangle, by
                // contrast, is looked up per trapezoid through index.
                List<Point> puntenszq_shaperoad = adj.Shape_OC.GetScaledPoints(units_index, false, false, false, false, out units_index);
                Rectangle rect = adj.Rects_LSS[index];

                // The path and matrix are shared by all trapezoids of all parts, so both are reset
                // before the new shape is loaded.
                graphicsPath.Reset();
                graphicsPath.AddLines(puntenszq_shaperoad.ToArray());
                matrix.Reset();

                // Given the shape path, the trapezoid corners result[j] and the source rectangle.
                // Afterwards, graphicsPath's points are read as this trapezoid's piece of road.
                PathWarp.Warp(graphicsPath, result[j], new RectangleF(rect.X, rect.Y, rect.Width, rect.Height), matrix);
                #endregion

                #region Filteren en toevoegen wegpunten

                //= maar representatie(mid1-2, left1-2, right1-2), voor eerste / laatste van weg is dit al ende met punt in GES centrum
                if (!map.GECalculator.IsValidCoordinaatGrid(pointActual) || map.GES[pointActual.X, pointActual.Y].Landscape == Landscape.Water)
                {
                    // For an off-grid or water element whose piece warped to exactly two points,
                    // only one point is kept instead of the segment. With any other point count,
                    // execution falls through and all points are appended as on land.
                    if (graphicsPath.PointCount == 2)
                    {
                        // Midpoint of the two warped points, rounded to integers. Example: (0,0)
                        // and (10,4) give (5,2).
                        Point center = Point.Round(UtilGraphics.GetPointBetweenPoints(graphicsPath.PathPoints[0], graphicsPath.PathPoints[1], 0.5f));

                        // A water element flagged as coast water does not take the midpoint
                        // blindly. It tries candidates in order and keeps the first one outside
                        // the coast regions.
                        if (map.GECalculator.IsValidCoordinaatGrid(pointActual) && (map.GES[pointActual.X, pointActual.Y]._location & GELocationType.Coast_Water) == GELocationType.Coast_Water)
                        {
                            // The hexagon corners are labelled with index 0 as F and indices 1 to
                            // 5 as A to E. A_C is taken between D and C, and F_A between F and A,
                            // as they stand.
                            Point[] allpointsmap = map.GECalculator.GetHoekpuntenStartMap(pointActual);
                            Point A = allpointsmap[1];
                            Point B = allpointsmap[2];
                            Point C = allpointsmap[3];
                            Point D = allpointsmap[4];
                            Point E = allpointsmap[5];
                            Point F = allpointsmap[0];
                            Point mid = map.GECalculator.GetMiddelpuntMap(pointActual);
                            Point A_C = UtilGraphics.GetPointBetweenPoints(D, C);
                            Point F_A = UtilGraphics.GetPointBetweenPoints(F, A);
                            // The order sets the preference: the midpoint first, then the two
                            // warped points, then the element centre, then points halfway from the
                            // centre toward the two side midpoints and toward corners B and E.
                            Point[] cornerpoints = new Point[] { center, Point.Round(graphicsPath.PathPoints[0]), Point.Round(graphicsPath.PathPoints[1]), mid, UtilGraphics.GetPointBetweenPoints(mid, A_C), UtilGraphics.GetPointBetweenPoints(mid, F_A), UtilGraphics.GetPointBetweenPoints(mid, B), UtilGraphics.GetPointBetweenPoints(mid, E) };

                            foreach (Point p in cornerpoints)
                            {
                                // A candidate is accepted only if neither the coast region nor the
                                // cliff region contains it. The jump to EP ends this trapezoid
                                // after one point.
                                if (!map.RegionCCKusten.IsVisible(p) && !map.RegionCCKusten_Cliffs.IsVisible(p))
                                {
                                    AddPoint(puntenszs_RwAftr, p);
                                    goto EP;
                                }
                            }

                            // If every candidate falls inside a coast region, nothing is added for
                            // this trapezoid.
                            goto EP;
                        }
                        else
                        {
                            // Off-grid elements and water elements without the coast-water flag
                            // keep just the midpoint.
                            AddPoint(puntenszs_RwAftr, center);
                            goto EP;
                        }
                    }
                }
                #endregion

                #region Voeg eindpunt toe

                // Every warped point is rounded to integers in path order. Rounding can make
                // neighbours equal, and AddPoint then merges them.
                for (int i = 0; i < graphicsPath.PointCount; i++)
                {
                    //elke puntenszs_RwAftr in 1 trap uitsplitsen; eenvoudiger, zo krijg je veel punten, bij punten hoekpunten wordt dat relevant
                    Point pp = Point.Round(graphicsPath.PathPoints[i]);

                    // filter is always true here, so every rounded point goes to AddPoint.
                    bool filter = true;                    
                    if (filter)
                        AddPoint(puntenszs_RwAftr, pp);
                }

                #endregion

            // Every route through the loop body, including the gotos, ends here, so index moves to
            // the next trapezoid's rectangle exactly once per trapezoid.
            EP: index++;
            }

            #region Voeg eindpunt toe

            // The last element of a part ends the polyline at its centre, after its warped points.
            if (pointNext == UtilConstants.EmptyPoint)
                AddPoint(puntenszs_RwAftr, map.GECalculator.GetMiddelpuntMap(pointActual));

            #endregion
        }

        /// <summary>
        /// Beneden en boven GES:
        ///    LO        RO
        ///       \\    //
        /// LB ------------- RB
        ///       //    \\
        ///    LO        RO
        ///    
        /// Link / Rechts GES
        ///    LO    RB
        ///     \\  //
        ///      LB
        ///       |
        ///       | RO
        ///       | \\
        ///       | //
        ///      LB
        ///     //  \\
        ///    LO    RB
        ///    
        /// Meest bovenste, onderste punt:
        /// RB - LB ////////////////////// RO - LO
        /// </summary>
        /// <param name="map"></param>
        /// <param name="pointPrev"></param>
        /// <param name="pointActual"></param>
        /// <param name="pointNext"></param>
        /// <returns>Eerste trapezium = [0], [LO, RO, LB, RB], pointPrev == UtilConstants.EmptyPoint</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static PointF[][] CalculateBordering_GES_Trapezoids(Map map, Trapezoide.Multiple multiple, Point pointPrev, Point pointActual, Point pointNext)
        {
            // One Multiple is shared by all elements of a part, so it is reset before being filled
            // for this element. A corner that no case below assigns keeps whatever Reset leaves.
            multiple.Reset();

            // Strength passed to ApplyDemping for trapezoids next to a coast.
            float demping = 0.5f;
            bool prevCoast = false;
            bool actualCoast = false;
            bool nextCoast = false;

            // Off-grid elements count as full water. A missing neighbour leaves its flag false, so
            // the all-water case below can only arise at inner elements.
            bool prevFullWater = false;
            bool actualFullWater = false;
            bool nextFullWater = false;

            // Defaults used when a neighbour is missing. For a one-element part with neither
            // neighbour, iActual stays Boven and the first-element table picks side F–A.
            KijkRichtingType iPrev = KijkRichtingType.Boven;
            KijkRichtingType iActual = KijkRichtingType.Boven;


            if (pointPrev != UtilConstants.EmptyPoint)
            {
                // iPrev is the direction of the step from the previous element into this one;
                // iActual, set below, is the step from this one to the next.
                iPrev = map.GECalculator.GetKijkRichtingType(pointPrev, pointActual);

                if (map.GECalculator.IsValidCoordinaatGrid(pointPrev))
                {
                    // The coast test uses the Coast_Land bit, while the water handling in
                    // CalculatePointsOnGESObject tests Coast_Water.
                    prevCoast = (map.GES[pointPrev.X, pointPrev.Y].Location & GELocationType.Coast_Land) == GELocationType.Coast_Land;
                    prevFullWater = map.GES[pointPrev.X, pointPrev.Y].Landscape == Landscape.Water;
                }
                else
                    prevFullWater = true;
            }

            if (map.GECalculator.IsValidCoordinaatGrid(pointActual))
            {
                actualCoast = (map.GES[pointActual.X, pointActual.Y].Location & GELocationType.Coast_Land) == GELocationType.Coast_Land;
                actualFullWater = map.GES[pointActual.X, pointActual.Y].Landscape == Landscape.Water;
            }
            else
                actualFullWater = true;

            if (pointNext != UtilConstants.EmptyPoint)
            {
                iActual = map.GECalculator.GetKijkRichtingType(pointActual, pointNext);

                if (map.GECalculator.IsValidCoordinaatGrid(pointNext))
                {
                    nextCoast = (map.GES[pointNext.X, pointNext.Y].Location & GELocationType.Coast_Land) == GELocationType.Coast_Land;
                    nextFullWater = map.GES[pointNext.X, pointNext.Y].Landscape == Landscape.Water;
                }
                else
                    nextFullWater = true;

            }

            // By the case tables, side F–A faces Boven, A–B Rechtsboven, B–C Rechtsonder, C–D
            // Onder, D–E Linksonder and E–F Linksboven. A piece leaves through the side facing its
            // direction and enters through the opposite side.
            Point[] allpointsmap = map.GECalculator.GetHoekpuntenStartMap(pointActual);
            Point A = allpointsmap[1];
            Point B = allpointsmap[2];
            Point C = allpointsmap[3];
            Point D = allpointsmap[4];
            Point E = allpointsmap[5];
            Point F = allpointsmap[0];
            Point mid = map.GECalculator.GetMiddelpuntMap(pointActual);


            #region Hexagon

            //Definieer trapezoide richtingen t.o.v. referentie-GES
            if (pointPrev == UtilConstants.EmptyPoint)
            {
                // First element: only Single2 is set. It is a triangle from the centre (LB and LO
                // both mid) to the side facing the next element. Example: next lies Rechtsboven,
                // so RB=A and RO=B.
                switch (iActual)
                {
                    case KijkRichtingType.Linksboven:
                        {
                            multiple.Single2._LB = mid;
                            multiple.Single2._RB = E;
                            multiple.Single2._LO = mid;
                            multiple.Single2._RO = F;
                        }
                        break;

                    case KijkRichtingType.Boven:
                        {
                            multiple.Single2._LB = mid;
                            multiple.Single2._RB = F;
                            multiple.Single2._LO = mid;
                            multiple.Single2._RO = A;
                        }
                        break;

                    case KijkRichtingType.Rechtsboven:
                        {
                            multiple.Single2._LB = mid;
                            multiple.Single2._RB = A;
                            multiple.Single2._LO = mid;
                            multiple.Single2._RO = B;
                        }
                        break;

                    case KijkRichtingType.Rechtsonder:
                        {
                            multiple.Single2._LB = mid;
                            multiple.Single2._RB = B;
                            multiple.Single2._LO = mid;
                            multiple.Single2._RO = C;
                        }
                        break;

                    case KijkRichtingType.Onder:
                        {
                            multiple.Single2._LB = mid;
                            multiple.Single2._RB = C;
                            multiple.Single2._LO = mid;
                            multiple.Single2._RO = D;
                        }
                        break;

                    case KijkRichtingType.Linksonder:
                        {
                            multiple.Single2._LB = mid;
                            multiple.Single2._RB = D;
                            multiple.Single2._LO = mid;
                            multiple.Single2._RO = E;
                        }
                        break;
                }
            }
            else if (pointNext == UtilConstants.EmptyPoint)
            {
                // Last element: only Single1 is set. It runs from the entry side, opposite the
                // travel direction, into the centre. Example: the last step went Boven, so the
                // piece enters across D–C at the bottom.
                switch (iPrev)
                {
                    case KijkRichtingType.Linksboven:
                        {
                            multiple.Single1._LB = C;
                            multiple.Single1._RB = mid;
                            multiple.Single1._LO = B;
                            multiple.Single1._RO = mid;
                        }
                        break;

                    case KijkRichtingType.Boven:
                        {
                            multiple.Single1._LB = D;
                            multiple.Single1._RB = mid;
                            multiple.Single1._LO = C;
                            multiple.Single1._RO = mid;
                        }
                        break;

                    case KijkRichtingType.Rechtsboven:
                        {
                            multiple.Single1._LB = E;
                            multiple.Single1._RB = mid;
                            multiple.Single1._LO = D;
                            multiple.Single1._RO = mid;
                            
                        }
                        break;

                    case KijkRichtingType.Rechtsonder:
                        {
                            multiple.Single1._LB = F;
                            multiple.Single1._RB = mid;
                            multiple.Single1._LO = E;
                            multiple.Single1._RO = mid;
                        }
                        break;

                    case KijkRichtingType.Onder:
                        {
                            multiple.Single1._LB = A;
                            multiple.Single1._RB = mid;
                            multiple.Single1._LO = F;
                            multiple.Single1._RO = mid;
                        }
                        break;

                    case KijkRichtingType.Linksonder:
                        {
                            multiple.Single1._LB = B;
                            multiple.Single1._RB = mid;
                            multiple.Single1._LO = A;
                            multiple.Single1._RO = mid;
                        }
                        break;
                }
            }
            else
            {
                // Inner element: Single1 runs from the entry side to a dividing edge, and Single2
                // from that edge to the exit side. Each inner switch covers five directions; the
                // direction reversing straight back toward the previous element has no case.
                switch (iPrev)
                {
                    case KijkRichtingType.Linksboven:
                        {
                            switch (iActual)
                            {
                                case KijkRichtingType.Linksboven:
                                    {
                                        // Straight through: the hexagon is split along the D–A
                                        // diagonal into two trapezoids, and no damping units are
                                        // set.
                                        multiple.Single1._LB = C;
                                        multiple.Single1._RB = D;
                                        multiple.Single1._LO = B;
                                        multiple.Single1._RO = A;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = E;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = F;
                                    }
                                    break;

                                case KijkRichtingType.Boven:
                                    {
                                        // Turn: the dividing edge runs from the centre to the
                                        // midpoint of side B–A. The damping unit on both sides of
                                        // the shared outer corner is set to 1.
                                        multiple.Single1._LB = C;
                                        multiple.Single1._RB = mid;
                                        multiple.Single1._LO = B;
                                        multiple.Single1._RO = UtilGraphics.GetPointBetweenPoints(B, A);

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = F;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = A;

                                        // Both trapezoids get the same value at their shared
                                        // corner, so the two halves meet without a step.
                                        multiple.Single1._units_Demping_RO = multiple.Single2._units_Demping_LO = 1;
                                    }
                                    break;

                                case KijkRichtingType.Rechtsboven:
                                    {
                                        multiple.Single1._LB = C;
                                        multiple.Single1._RB = mid;
                                        multiple.Single1._LO = B;
                                        // Sharp turn: Single1's RO and LO are both B, so the outer
                                        // end of the dividing edge collapses onto a corner.
                                        multiple.Single1._RO = B;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = A;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = B;

                                        multiple.Single1._units_Demping_RO = multiple.Single2._units_Demping_LO = 1;                                        
                                    }
                                    break;

                                case KijkRichtingType.Onder:
                                    {
                                        multiple.Single1._LB = C;
                                        // Sharp turn to the other side: the inner end of the
                                        // dividing edge is corner C itself, and the damping moves
                                        // to the RB/LB corners.
                                        multiple.Single1._RB = C;
                                        multiple.Single1._LO = B;
                                        multiple.Single1._RO = mid;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = C;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = D;

                                        multiple.Single1._units_Demping_RB = multiple.Single2._units_Demping_LB = 1;
                                    }
                                    break;

                                case KijkRichtingType.Linksonder:
                                    {
                                        multiple.Single1._LB = C;
                                        multiple.Single1._RB = UtilGraphics.GetPointBetweenPoints(C, D);
                                        multiple.Single1._LO = B;
                                        multiple.Single1._RO = mid;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = D;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = E;

                                        multiple.Single1._units_Demping_RB = multiple.Single2._units_Demping_LB = 1;
                                    }
                                    break;
                            }
                        }
                        break;

                    case KijkRichtingType.Boven:
                        {
                            switch (iActual)
                            {
                                case KijkRichtingType.Linksboven:
                                    {
                                        multiple.Single1._LB = D;
                                        // Turn left from Boven: the dividing edge runs from the
                                        // midpoint of side D–E to the centre.
                                        multiple.Single1._RB = UtilGraphics.GetPointBetweenPoints(D, E);
                                        multiple.Single1._LO = C;
                                        multiple.Single1._RO = mid;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = E;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = F;

                                        multiple.Single1._units_Demping_RB = multiple.Single2._units_Demping_LB = 1;
                                    }
                                    break;

                                case KijkRichtingType.Boven:
                                    {
                                        // Straight through upward: the hexagon is split along the
                                        // E–B diagonal.
                                        multiple.Single1._LB = D;
                                        multiple.Single1._RB = E;
                                        multiple.Single1._LO = C;
                                        multiple.Single1._RO = B;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = F;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = A;
                                    }
                                    break;

                                case KijkRichtingType.Rechtsboven:
                                    {
                                        multiple.Single1._LB = D;
                                        multiple.Single1._RB = mid;
                                        multiple.Single1._LO = C;
                                        // Turn right from Boven: the dividing edge runs from the
                                        // centre to the midpoint of side C–B.
                                        multiple.Single1._RO = UtilGraphics.GetPointBetweenPoints(C, B);

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = A;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = B;

                                        multiple.Single1._units_Demping_RO = multiple.Single2._units_Demping_LO = 1;                                        
                                    }
                                    break;

                                case KijkRichtingType.Rechtsonder:
                                    {
                                        multiple.Single1._LB = D;
                                        multiple.Single1._RB = mid;
                                        multiple.Single1._LO = C;
                                        multiple.Single1._RO = C;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = B;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = C;

                                        multiple.Single1._units_Demping_RO = multiple.Single2._units_Demping_LO = 1;
                                    }
                                    break;

                                case KijkRichtingType.Linksonder:
                                    {
                                        multiple.Single1._LB = D;
                                        multiple.Single1._RB = D;
                                        multiple.Single1._LO = C;
                                        multiple.Single1._RO = mid;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = D;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = E;

                                        multiple.Single1._units_Demping_RB = multiple.Single2._units_Demping_LB = 1;
                                    }
                                    break;
                            }
                        }
                        break;

                    case KijkRichtingType.Rechtsboven:
                        {
                            switch (iActual)
                            {
                                case KijkRichtingType.Linksboven:
                                    {
                                        multiple.Single1._LB = E;
                                        multiple.Single1._RB = E;
                                        multiple.Single1._LO = D;
                                        multiple.Single1._RO = mid;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = E;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = F;

                                        multiple.Single1._units_Demping_RB = multiple.Single2._units_Demping_LB = 1;
                                    }
                                    break;

                                case KijkRichtingType.Boven:
                                    {
                                        multiple.Single1._LB = E;
                                        multiple.Single1._RB = UtilGraphics.GetPointBetweenPoints(E, F);
                                        multiple.Single1._LO = D;
                                        multiple.Single1._RO = mid;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = F;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = A;

                                        multiple.Single1._units_Demping_RB = multiple.Single2._units_Demping_LB = 1;
                                    }
                                    break;

                                case KijkRichtingType.Rechtsboven:
                                    {
                                        // Straight through toward Rechtsboven: the hexagon is
                                        // split along the F–C diagonal.
                                        multiple.Single1._LB = E;
                                        multiple.Single1._RB = F;
                                        multiple.Single1._LO = D;
                                        multiple.Single1._RO = C;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = A;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = B;
                                    }
                                    break;

                                case KijkRichtingType.Rechtsonder:
                                    {
                                        multiple.Single1._LB = E;
                                        multiple.Single1._RB = mid;
                                        multiple.Single1._LO = D;
                                        multiple.Single1._RO = UtilGraphics.GetPointBetweenPoints(D, C);

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = B;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = C;

                                        multiple.Single1._units_Demping_RO = multiple.Single2._units_Demping_LO = 1;
                                    }
                                    break;

                                case KijkRichtingType.Onder:
                                    {
                                        multiple.Single1._LB = E;
                                        multiple.Single1._RB = mid;
                                        multiple.Single1._LO = D;
                                        multiple.Single1._RO = D;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = C;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = D;

                                        multiple.Single1._units_Demping_RO = multiple.Single2._units_Demping_LO = 1;
                                    }
                                    break;
                            }
                        }
                        break;

                    case KijkRichtingType.Rechtsonder:
                        {
                            switch (iActual)
                            {
                                case KijkRichtingType.Boven:
                                    {
                                        multiple.Single1._LB = F;
                                        multiple.Single1._RB = F;
                                        multiple.Single1._LO = E;
                                        multiple.Single1._RO = mid;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = F;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = A;

                                        multiple.Single1._units_Demping_RB = multiple.Single2._units_Demping_LB = 1;
                                    }
                                    break;

                                case KijkRichtingType.Rechtsboven:
                                    {
                                        multiple.Single1._LB = F;
                                        multiple.Single1._RB = UtilGraphics.GetPointBetweenPoints(F, A);
                                        multiple.Single1._LO = E;
                                        multiple.Single1._RO = mid;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = A;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = B;

                                        multiple.Single1._units_Demping_RB = multiple.Single2._units_Demping_LB = 1;
                                    }
                                    break;

                                case KijkRichtingType.Rechtsonder:
                                    {
                                        // Straight through toward Rechtsonder: the hexagon is
                                        // split along the A–D diagonal.
                                        multiple.Single1._LB = F;
                                        multiple.Single1._RB = A;
                                        multiple.Single1._LO = E;
                                        multiple.Single1._RO = D;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = B;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = C;
                                    }
                                    break;

                                case KijkRichtingType.Onder:
                                    {
                                        multiple.Single1._LB = F;
                                        multiple.Single1._RB = mid;
                                        multiple.Single1._LO = E;
                                        multiple.Single1._RO = UtilGraphics.GetPointBetweenPoints(E, D);

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = C;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = D;

                                        multiple.Single1._units_Demping_RO = multiple.Single2._units_Demping_LO = 1;
                                    }
                                    break;

                                case KijkRichtingType.Linksonder:
                                    {
                                        multiple.Single1._LB = F;
                                        multiple.Single1._RB = mid;
                                        multiple.Single1._LO = E;
                                        multiple.Single1._RO = E;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = D;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = E;

                                        multiple.Single1._units_Demping_RO = multiple.Single2._units_Demping_LO = 1;
                                    }
                                    break;
                            }
                        }
                        break;

                    case KijkRichtingType.Onder:
                        {
                            switch (iActual)
                            {
                                case KijkRichtingType.Linksboven:
                                    {
                                        multiple.Single1._LB = A;
                                        multiple.Single1._RB = mid;
                                        multiple.Single1._LO = F;
                                        multiple.Single1._RO = F;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = E;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = F;

                                        multiple.Single1._units_Demping_RO = multiple.Single2._units_Demping_LO = 1;
                                    }
                                    break;

                                case KijkRichtingType.Rechtsboven:
                                    {
                                        multiple.Single1._LB = A;
                                        multiple.Single1._RB = A;
                                        multiple.Single1._LO = F;
                                        multiple.Single1._RO = mid;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = A;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = B;

                                        multiple.Single1._units_Demping_RB = multiple.Single2._units_Demping_LB = 1;
                                    }
                                    break;

                                case KijkRichtingType.Rechtsonder:
                                    {
                                        multiple.Single1._LB = A;
                                        multiple.Single1._RB = UtilGraphics.GetPointBetweenPoints(A, B);
                                        multiple.Single1._LO = F;
                                        multiple.Single1._RO = mid;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = B;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = C;

                                        multiple.Single1._units_Demping_RB = multiple.Single2._units_Demping_LB = 1;
                                    }
                                    break;

                                case KijkRichtingType.Onder:
                                    {
                                        // Straight through downward: the hexagon is split along
                                        // the B–E diagonal.
                                        multiple.Single1._LB = A;
                                        multiple.Single1._RB = B;
                                        multiple.Single1._LO = F;
                                        multiple.Single1._RO = E;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = C;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = D;
                                    }
                                    break;

                                case KijkRichtingType.Linksonder:
                                    {
                                        multiple.Single1._LB = A;
                                        multiple.Single1._RB = mid;
                                        multiple.Single1._LO = F;
                                        multiple.Single1._RO = UtilGraphics.GetPointBetweenPoints(F, E);

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = D;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = E;

                                        multiple.Single1._units_Demping_RO = multiple.Single2._units_Demping_LO = 1;
                                    }
                                    break;
                            }
                        }
                        break;

                    case KijkRichtingType.Linksonder:
                        {
                            switch (iActual)
                            {
                                case KijkRichtingType.Linksboven:
                                    {
                                        multiple.Single1._LB = B;
                                        multiple.Single1._RB = mid;
                                        multiple.Single1._LO = A;
                                        multiple.Single1._RO = UtilGraphics.GetPointBetweenPoints(A, F);

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = E;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = F;

                                        multiple.Single1._units_Demping_RO = multiple.Single2._units_Demping_LO = 1;
                                    }
                                    break;

                                case KijkRichtingType.Boven:
                                    {
                                        multiple.Single1._LB = B;
                                        multiple.Single1._RB = mid;
                                        multiple.Single1._LO = A;
                                        multiple.Single1._RO = A;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = F;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = A;

                                        multiple.Single1._units_Demping_RO = multiple.Single2._units_Demping_LO = 1;
                                    }
                                    break;

                                case KijkRichtingType.Rechtsonder:
                                    {
                                        multiple.Single1._LB = B;
                                        multiple.Single1._RB = B;
                                        multiple.Single1._LO = A;
                                        multiple.Single1._RO = mid;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = B;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = C;

                                        multiple.Single1._units_Demping_RB = multiple.Single2._units_Demping_LB = 1;
                                    }
                                    break;

                                case KijkRichtingType.Onder:
                                    {
                                        multiple.Single1._LB = B;
                                        multiple.Single1._RB = UtilGraphics.GetPointBetweenPoints(B, C);
                                        multiple.Single1._LO = A;
                                        multiple.Single1._RO = mid;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = C;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = D;

                                        multiple.Single1._units_Demping_RB = multiple.Single2._units_Demping_LB = 1;
                                    }
                                    break;

                                case KijkRichtingType.Linksonder:
                                    {
                                        // Straight through toward Linksonder: the hexagon is split
                                        // along the C–F diagonal.
                                        multiple.Single1._LB = B;
                                        multiple.Single1._RB = C;
                                        multiple.Single1._LO = A;
                                        multiple.Single1._RO = F;

                                        multiple.Single2._LB = multiple.Single1._RB;
                                        multiple.Single2._RB = D;
                                        multiple.Single2._LO = multiple.Single1._RO;
                                        multiple.Single2._RO = E;
                                    }
                                    break;
                            }
                        }
                        break;
                }
            }

            #endregion

            // When the element and both neighbours are full water, no damping is applied at all.
            if (prevFullWater && actualFullWater && nextFullWater)
            {
                // FULL WATER
            }
            else
            {
                // A coast on the previous or current element damps Single1. All four corner units
                // are set to 0.5, which overwrites the value 1 written at shared corners in the
                // turn cases.
                if (prevCoast || actualCoast)
                {
                    // A trapezoid whose _LB is EmptyPoint is skipped, so no damping is applied to
                    // it.
                    if (multiple.Single1._LB != UtilConstants.EmptyPoint)
                    {
                        multiple.Single1._units_Demping_LB = multiple.Single1._units_Demping_RB = multiple.Single1._units_Demping_LO = multiple.Single1._units_Demping_RO = 0.5f;
                        multiple.Single1.ApplyDemping(demping);
                    }
                }

                // A coast on the current or next element damps Single2 in the same way.
                if (actualCoast || nextCoast)
                {
                    if (multiple.Single2._LB != UtilConstants.EmptyPoint)
                    {
                        multiple.Single2._units_Demping_LB = multiple.Single2._units_Demping_RB = multiple.Single2._units_Demping_LO = multiple.Single2._units_Demping_RO = 0.5f;
                        multiple.Single2.ApplyDemping(demping);
                    }
                }
            }

            // The caller loops over every array in the export and warps one shape stretch into
            // each.
            return multiple.Export();
        }

        #endregion

        #region Object methods

        /// <summary>
        /// Bounds come from the full path, including elements on both sides of any boundary
        /// crossing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override Rectangle CalculateBounds()
        {
            return _map.CalculateBounds(this._ges);
        }

        /// <summary>
        /// Bepaal of de road start of begint in GES q
        /// </summary>
        /// <param name="q"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool StartsOrEndsIn(Point q)
        {
            // Only the two end elements are compared, by exact Point equality; passing through q
            // in the middle returns false.
            return this._ges[0] == q || this._ges[this._ges.Count - 1] == q;
        }

        #endregion

        /// <summary>
        /// Computed on the first call and then reused. The cache is not serialized, so it is
        /// rebuilt once after loading.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FastArrayList_Point[] GetPointsDisplay()
        {
            if (this._pointsDisplay == null)
            {
                this._pointsDisplay = CalcPointsDisplay(this._map, this._ges, this._indexen_GES_StartCrossMapBoundary, this._type);
            }

            return this._pointsDisplay;
        }

        /// <summary>
        /// Lazily collects the game-state indices of the territories whose centre lies at either
        /// end of the road: start first, then end. The list can hold 0, 1 or 2 entries, and there
        /// is no duplicate check if both ends name the same territory.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FastArrayList_Int32 GetTerritories()
        {
            if (this._territories == null)
            {
                // Capacity 2, since at most the two end elements can contribute.
                this._territories = new FastArrayList_Int32(2, 63, false);

                Point pt1 = _ges[0];
                GridElement el1 = _map.GES[pt1.X, pt1.Y];
                // An end counts only when its element carries the TerrCenter bit; other ends add
                // nothing.
                if ((el1._location & GELocationType.TerrCenter) == GELocationType.TerrCenter)
                {
                    this._territories.Add(el1._closedCurve.Territory.IndexGameState);
                }

                Point pt2 = _ges[_ges.Count - 1];
                GridElement el2 = _map.GES[pt2.X, pt2.Y];
                if ((el2._location & GELocationType.TerrCenter) == GELocationType.TerrCenter)
                {
                    this._territories.Add(el2._closedCurve.Territory.IndexGameState);
                }
            }

            return this._territories;
        }

        #endregion        
    }
}
