/*
 * Models a map region whose border is a ring of open curves, with inner closed curves drawn as
 * holes and an optional enclosing curve above it. Open curves and enclosed curves are kept in
 * hashtables keyed by Index. CalculatePointsManual chains the open curves end to end into one
 * point ring. As a side effect it records their order and direction, which the three path builders
 * follow to join each curve's own paths into one figure. Each derived result here is cached in a
 * field that is filled on first read. Invalidate clears them all and climbs the enclosing chain,
 * so every change to the tables or the parent link goes through a method that calls it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Belmebex.GlobalUtil;
using System.Diagnostics.Contracts;
using System.Runtime.CompilerServices;

namespace Belmebex.Map
{
    [Serializable]
    public class ClosedCurveBase : MapObject
    {
        #region Constructors

        /// <Classification>Method</Classification>
        /// <Contract>
        /// Requires(q >= 0);
        /// Requires(r != null);
        /// Ensures(this.MapObjectContainer == r);
        /// </Contract>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected ClosedCurveBase(int q, MapObjectContainer r)
            : base(q, r)
        {
            // Both arguments pass straight to MapObject; the contracts require a non-negative
            // first argument and a non-null container.
            Contract.Requires(q >= 0);
            Contract.Requires(r != null);
            Contract.Ensures(base.MapObjectContainer == r);

            // These capacities are only starting sizes; both tables grow as AddOpenCurve and
            // AddEnclosedClosedCurve insert entries keyed by each curve's Index.
            _openCurves = new Hashtable(3);
            _enclosedClosedCurves = new Hashtable(1);

            // EmptyPoint is the marker that PointInGraphicsPathLines reads as "not yet computed".
            _pointInGraphicsPathLines = UtilConstants.EmptyPoint;
        }

        /// <Classification>Method</Classification>
        /// <Contract>
        /// Requires(q >= 0);
        /// Requires(r != null);
        /// Requires(s != null);
        /// Ensures(this.MapObjectContainer == r);
        /// </Contract>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected ClosedCurveBase(int q, MapObjectContainer r, ClosedCurveBase s)
            : base(q, r)
        {
            Contract.Requires(q >= 0);
            Contract.Requires(r != null);
            Contract.Requires(s != null);
            Contract.Ensures(base.MapObjectContainer == r);

            // Hashtable.Clone is shallow: the copy gets its own tables, so later adds or removes
            // don't touch s, but the curve objects inside stay shared with s, as does the
            // enclosing curve reference.
            _openCurves = (Hashtable)s._openCurves.Clone();
            _enclosedClosedCurves = (Hashtable)s._enclosedClosedCurves.Clone();
            _enclosingClosedCurve = s.EnclosingClosedCurve;

            _pointInGraphicsPathLines = UtilConstants.EmptyPoint;

            // The interior point found for s is reused unless s is a ClosedCurveCreation; then the
            // field stays EmptyPoint and is searched afresh on first read.
            if (!(s is ClosedCurveCreation))
            {
                _pointInGraphicsPathLines = s.PointInGraphicsPathLines;
            }
        }

        #endregion

        #region Static Fields & Constructor

        /// <summary>
        /// One shared comparer gives every CalculatePointsManual call a fixed starting order, since
        /// Hashtable values come back in no set order.
        /// </summary>
        private static MapComparers.OpenCurveBaseComparer _sortOpenCurveBase;

        /// <summary>
        /// Static initialization.
        /// </summary>
        /// <Classification>Method</Classification>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static ClosedCurveBase()
        {
            _sortOpenCurveBase = new MapComparers.OpenCurveBaseComparer();
        }

        #endregion

        #region Properties

        #region Fields

        /// <summary>
        /// Border curves keyed by Index; the order of this table doesn't matter, because
        /// CalculatePointsManual decides the ring order.
        /// </summary>
        private Hashtable _openCurves;
        /// <summary>
        /// Inner curves keyed by Index; every path built here adds each of them as a separate
        /// figure.
        /// </summary>
        private Hashtable _enclosedClosedCurves;
        /// <summary>
        /// Parent curve; Invalidate passes its invalidation on to this one.
        /// </summary>
        private ClosedCurveBase _enclosingClosedCurve;

        /// <summary>
        /// The NonSerialized fields are derived caches. After deserialization they are null, and
        /// each getter rebuilds its value on first read.
        /// </summary>
        [NonSerialized]
        private FastArrayList_Point _pointsManual;

        [NonSerialized]
        private GraphicsPath _graphicsPathCurves;

        [NonSerialized]
        private GraphicsPath _graphicsPathCurvesFlattened;

        [NonSerialized]
        private GraphicsPath _graphicsPathLines;

        [NonSerialized]
        private Region _region_GraphicsPathLines;

        /// <summary>
        /// Filled only inside CalculatePointsManual, in step with _pointsManual; entry i of
        /// _openCurvesSortedReverse tells whether entry i here was chained back to front.
        /// </summary>
        [NonSerialized]
        private FastArrayList<OpenCurveBase> _openCurvesSorted;

        [NonSerialized]
        private FastArrayList<Boolean> _openCurvesSortedReverse;

        /// <summary>
        /// Serialized, unlike the other caches, so a found interior point survives a round trip;
        /// EmptyPoint marks it as unset.
        /// </summary>
        private Point _pointInGraphicsPathLines;
        #endregion

        /// <Classification>Property</Classification>
        /// <Contract>
        /// Ensures(Result != null);
        /// </Contract>
        public FastArrayList_Point PointsManual
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Contract.Ensures(Contract.Result<FastArrayList_Point>() != null);

                // Null means stale or never built; rebuilding also refills both sorted lists as a
                // side effect.
                if (_pointsManual == null)
                {
                    _pointsManual = CalculatePointsManual();
                }
                return _pointsManual;
            }
        }

        /// <Classification>Property</Classification>
        /// <Contract>
        /// Ensures(Result != null);
        /// </Contract>
        public ICollection EnclosedClosedCurves
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Contract.Ensures(Contract.Result<ICollection>() != null);
                // Hashtable.Values is a live view, so the returned collection reflects later adds
                // and removes; its order follows no rule.
                return _enclosedClosedCurves.Values;
            }
        }

        /// <Classification>Property</Classification>
        /// <Contract>
        /// Ensures(Result != null);
        /// </Contract>
        public ICollection OpenCurves
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Contract.Ensures(Contract.Result<ICollection>() != null);
                // Live, unordered view; use OpenCurvesSorted for the order around the ring.
                return _openCurves.Values;
            }
        }

        /// <ValueType>ClosedCurveBase</ValueType>
        /// <Classification>PropertyReadOnly</Classification>
        public ClosedCurveBase EnclosingClosedCurve
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _enclosingClosedCurve; }
        }

        /// <ValueType>ClosedCurveBase</ValueType>
        /// <Classification>Property</Classification>
        protected internal ClosedCurveBase EnclosingClosedCurve_Internal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The field is set before Invalidate runs, so the climb up the chain reaches the
                // new parent.
                _enclosingClosedCurve = value;
                Invalidate();
            }
        }

        /// <ValueType>GraphicsPath</ValueType>
        /// <Classification>PropertyReadOnly</Classification>
        /// <Contract>
        /// Ensures(Result != null);
        /// </Contract>
        public GraphicsPath GraphicsPathCurves
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Contract.Ensures(Contract.Result<GraphicsPath>() != null);
                if (_graphicsPathCurves == null)
                {
                    _graphicsPathCurves = CalculateGraphicsPathCurves();
                }
                return _graphicsPathCurves;
            }
        }

        /// <ValueType>GraphicsPath</ValueType>
        /// <Classification>PropertyReadOnly</Classification>
        /// <Contract>
        /// Ensures(Result != null);
        /// </Contract>
        internal GraphicsPath GraphicsPathCurvesFlattened_Internal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Contract.Ensures(Contract.Result<GraphicsPath>() != null);
                if (_graphicsPathCurvesFlattened == null)
                {
                    _graphicsPathCurvesFlattened = CalculateGraphicsPathCurvesFlattened();
                }
                return _graphicsPathCurvesFlattened;
            }
        }

        /// <Classification>Property</Classification>
        /// <Contract>
        /// Ensures(Result != null);
        /// </Contract>
        public GraphicsPath GraphicsPathLines
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Contract.Ensures(Contract.Result<GraphicsPath>() != null);
                if (_graphicsPathLines == null)
                {
                    _graphicsPathLines = CalculateGraphicsPathLines();
                }
                return _graphicsPathLines;
            }
        }

        /// <Classification>Property</Classification>
        /// <Contract>
        /// Ensures(Result != null);
        /// </Contract>
        public Region Region_GraphicsPathLines
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Contract.Ensures(Contract.Result<Region>() != null);
                if (_region_GraphicsPathLines == null)
                {
                    // The region is built from the line path, not the curve path, and its holes
                    // match that path's Alternate fill.
                    _region_GraphicsPathLines = new Region(GraphicsPathLines);
                }
                return _region_GraphicsPathLines;
            }
        }

        /// <ValueType>FastArrayList of OpenCurve (Sorted)</ValueType>
        /// <Classification>Property</Classification>
        /// <Contract>
        /// Ensures(Result != null);
        /// </Contract>
        public FastArrayList_ReadOnly<OpenCurveBase> OpenCurvesSorted
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Contract.Ensures(Contract.Result<FastArrayList_ReadOnly<OpenCurveBase>>() != null);

                if (_openCurvesSorted == null)
                {
                    // The sorted list is only built inside CalculatePointsManual, so PointsManual
                    // is read here just for that side effect; the local itself is unused.
                    var pointsManual = PointsManual;
                }
                return _openCurvesSorted;
            }
        }

        /// <ValueType>Boolean FastArrayList</ValueType>
        /// <Classification>Property</Classification>
        /// <Contract>
        /// Ensures(Result != null);
        /// </Contract>
        public FastArrayList_ReadOnly<Boolean> OpenCurvesSortedReverse
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                Contract.Ensures(Contract.Result<FastArrayList_ReadOnly<Boolean>>() != null);

                if (_openCurvesSortedReverse == null)
                {
                    // Same side-effect read as in OpenCurvesSorted, which keeps both lists built
                    // together.
                    var pointsManual = PointsManual;
                }
                return _openCurvesSortedReverse;
            }
        }

        /// <ValueType>Point</ValueType>
        /// <Classification>Property</Classification>
        public Point PointInGraphicsPathLines
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The search runs only while the point is unset and the path has points; an empty
                // path returns EmptyPoint.
                if (_pointInGraphicsPathLines == UtilConstants.EmptyPoint && GraphicsPathLines.PointCount > 0)
                {
                    var matrix = new Matrix();
                    // Walks consecutive path points and stops at the first inside hit; segments
                    // for which CalcCountPoints_Line gives 3 or less are skipped.
                    for (Int32 i = 0; i < GraphicsPathLines.PointCount - 1 && _pointInGraphicsPathLines == UtilConstants.EmptyPoint; i++)
                    {
                        Point point1 = Point.Round(GraphicsPathLines.PathPoints[i]);
                        Point point2 = Point.Round(GraphicsPathLines.PathPoints[i + 1]);
                        if (UtilGraphics.CalcCountPoints_Line(point1, point2) > 3)
                        {
                            // The candidate is the point GetPointOnLine gives for this segment
                            // with argument 2, then swung about point1 to one side of the segment.
                            Point[] pointsNew = new Point[1] { UtilGraphics.GetPointOnLine(point1, point2, 2) };
                            matrix.Reset();
                            // GDI+ rotation by 90 about point1 maps a candidate at (2,0) around
                            // (0,0) to (0,2). IsVisible follows the Alternate fill, so a point
                            // inside a hole counts as outside.
                            matrix.RotateAt(90, new PointF(point1.X, point1.Y), MatrixOrder.Append);
                            matrix.TransformPoints(pointsNew);
                            if (this.GraphicsPathLines.IsVisible(pointsNew[0]))
                            {
                                _pointInGraphicsPathLines = pointsNew[0];
                                break;
                            }
                            matrix.Reset();
                            // The candidate was already turned by 90, so 180 more makes 270 in
                            // total, on the opposite side: (0,2) becomes (0,-2).
                            matrix.RotateAt(180, new PointF(point1.X, point1.Y), MatrixOrder.Append);
                            matrix.TransformPoints(pointsNew);
                            if (this.GraphicsPathLines.IsVisible(pointsNew[0]))
                            {
                                _pointInGraphicsPathLines = pointsNew[0];
                                break;
                            }
                        }
                    }
                    // When no segment gave an inside point, the first path point, which lies on
                    // the border itself, is used instead.
                    if (_pointInGraphicsPathLines == UtilConstants.EmptyPoint)
                    {
                        _pointInGraphicsPathLines = Point.Round(GraphicsPathLines.PathPoints[0]);
                    }
                }
                return _pointInGraphicsPathLines;
            }
        }
		#endregion

        #region Public Methods & Overrides

        /// <Classification>Method</Classification>
        /// <Contract>
        /// Ensures(Result != null);
        /// Ensures(Forall(0, Result.Count, i => Result[i] == this.PointsManual[i]))
        /// </Contract>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected FastArrayList_Point CalculatePointsManual()
        {
            // Chains the open curves into one ring by matching endpoints. After sorting, each pass
            // scans from the front and takes the first curve that fits. The first curve goes in
            // whole. A curve whose first point equals the current end is appended without that
            // point. A curve whose last point equals the current end is appended reversed without
            // that point and flagged true. Example: A=(0,0),(5,0), then B=(5,5),(5,0) gives
            // (0,0),(5,0),(5,5) with flags false,true.
            Contract.Ensures(Contract.Result<FastArrayList_Point>() != null);
            Contract.Ensures(Contract.ForAll(0, Contract.Result<FastArrayList_Point>().Count, i => Contract.Result<FastArrayList_Point>()[i] == this.PointsManual[i]));

            var resultPointsManual = new FastArrayList_Point(8, -1, -1, true);
            // Both lists are rebuilt from scratch here on every call; OpenCurvesSorted and
            // OpenCurvesSortedReverse depend on this.
            _openCurvesSorted = new FastArrayList<OpenCurveBase>(_openCurves.Count, true);
            _openCurvesSortedReverse = new FastArrayList<bool>(_openCurves.Count, true);

            // Working copy; each matched curve is removed from it, and the loop ends once none
            // remain.
            var pointsManualList = new ArrayList(_openCurves.Values);
            pointsManualList.Sort(_sortOpenCurveBase);
            while (pointsManualList.Count > 0)
            {
                bool found = false;
                for (Int32 i = 0; i < pointsManualList.Count; i++)
                {
                    var pointsManual = (OpenCurveBase)pointsManualList[i];
                    if (resultPointsManual.Count == 0)
                    {
                        resultPointsManual.Add(pointsManual.PointsManual);
                        _openCurvesSorted.Add(pointsManual);
                        _openCurvesSortedReverse.Add(false);
                        found = true;
                        pointsManualList.RemoveAt(i);
                        break;
                    }
                    else if (resultPointsManual[resultPointsManual.Count - 1] == pointsManual.PointsManual[0])
                    {
                        // Points are compared by value, so curves only join where the endpoints
                        // have identical coordinates. GetRange(1, length-1) drops the shared start
                        // point so the joint appears once.
                        resultPointsManual.Add(pointsManual.PointsManual.GetRange(1, pointsManual.PointsManualLength() - 1));
                        _openCurvesSorted.Add(pointsManual);
                        _openCurvesSortedReverse.Add(false);
                        found = true;
                        pointsManualList.RemoveAt(i);
                        break;
                    }
                    else if (resultPointsManual[resultPointsManual.Count - 1] == pointsManual.PointsManual[pointsManual.PointsManualLength() - 1])
                    {
                        // GetRange(0, length-1) drops the last point, which equals the current
                        // end, before the rest is reversed.
                        var points = pointsManual.PointsManual.GetRange(0, pointsManual.PointsManualLength() - 1);
                        points.Reverse();
                        resultPointsManual.Add(points);
                        _openCurvesSorted.Add(pointsManual);
                        _openCurvesSortedReverse.Add(true);
                        found = true;
                        pointsManualList.RemoveAt(i);
                        break;
                    }
                }
                // No remaining curve touches the current end, so this throws instead of returning
                // a partial ring. With no open curves at all, the loop never runs and the result
                // is empty.
                if (!found)
                {
                    throw new Exception("CalculatePointsManual error");
                }
            }
            return resultPointsManual;
        }

        /// <Classification>Method</Classification>
        /// <Contract>
        /// Ensures(Result != null);
        /// </Contract>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual GraphicsPath CalculateGraphicsPathCurves()
        {
            // Traces the ring in the order and direction CalculatePointsManual chose, taking each
            // curve's reverse path where it is flagged, so the pieces run head to tail.
            Contract.Ensures(Contract.Result<GraphicsPath>() != null);

            var openCurves = OpenCurvesSorted;
            var openCurvesReverse = OpenCurvesSortedReverse;
            var graphicsPath = new GraphicsPath(FillMode.Alternate);
            // AddPath with connect set to true joins each piece onto this open figure, so the
            // whole border becomes one figure.
            graphicsPath.StartFigure();
            for (Int32 i = 0; i < openCurves.Count; i++)
            {
                if (openCurvesReverse[i])
                {
                    // A reversed curve must supply its reverse path, or its start would not meet
                    // the previous piece's end.
                    graphicsPath.AddPath(openCurves[i].GraphicsPathCurvesReverse, true);
                }
                else
                {
                    graphicsPath.AddPath(openCurves[i].GraphicsPathCurves, true);
                }
            }
            graphicsPath.CloseFigure();

            // Each enclosed curve is added as its own unconnected figure. Under FillMode.Alternate
            // an area inside two figures is unfilled, which makes it a hole; a hole inside a hole
            // fills again.
            foreach (var closedCurveBase in _enclosedClosedCurves.Values)
            {
                graphicsPath.StartFigure();
                graphicsPath.AddPath(((ClosedCurveBase)closedCurveBase).GraphicsPathCurves, false);
                graphicsPath.CloseFigure();
            }
            return graphicsPath;
        }

        /// <Classification>Method</Classification>
        /// <Contract>
        /// Ensures(Result != null);
        /// </Contract>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private GraphicsPath CalculateGraphicsPathCurvesFlattened()
        {
            // Same layout as CalculateGraphicsPathCurves, but built from the open curves'
            // flattened paths and each enclosed curve's flattened cache.
            Contract.Ensures(Contract.Result<GraphicsPath>() != null);

            var openCurves = OpenCurvesSorted;
            var openCurvesReverse = OpenCurvesSortedReverse;
            var graphicsPath = new GraphicsPath(FillMode.Alternate);
            graphicsPath.StartFigure();
            for (Int32 i = 0; i < openCurves.Count; i++)
            {
                if (openCurvesReverse[i])
                {
                    graphicsPath.AddPath(openCurves[i].GetGraphicsPathCurvesReverseFlattened(), true);
                }
                else
                {
                    graphicsPath.AddPath(openCurves[i].GetGraphicsPathCurvesFlattened(), true);
                }
            }
            graphicsPath.CloseFigure();

            foreach (var closedCurveBase in _enclosedClosedCurves.Values)
            {
                graphicsPath.StartFigure();
                graphicsPath.AddPath(((ClosedCurveBase)closedCurveBase).GraphicsPathCurvesFlattened_Internal, false);
                graphicsPath.CloseFigure();
            }
            return graphicsPath;
        }

        /// <Classification>Method</Classification>
        /// <Contract>
        /// Ensures(Result != null);
        /// </Contract>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual GraphicsPath CalculateGraphicsPathLines()
        {
            // Same assembly over the open curves' line paths. This path backs the IsVisible tests,
            // Region_GraphicsPathLines and part of the bounds.
            Contract.Ensures(Contract.Result<GraphicsPath>() != null);

            var openCurves = OpenCurvesSorted;
            var openCurvesReverse = OpenCurvesSortedReverse;
            var graphicsPath = new GraphicsPath(FillMode.Alternate);
            graphicsPath.StartFigure();
            for (Int32 i = 0; i < openCurves.Count; i++)
            {
                if (openCurvesReverse[i])
                {
                    graphicsPath.AddPath(openCurves[i].GraphicsPathLinesReverse, true);
                }
                else
                {
                    graphicsPath.AddPath(openCurves[i].GraphicsPathLines, true);
                }
            }
            graphicsPath.CloseFigure();

            foreach (var closedCurveBase in _enclosedClosedCurves.Values)
            {
                graphicsPath.StartFigure();
                graphicsPath.AddPath(((ClosedCurveBase)closedCurveBase).GraphicsPathLines, false);
                graphicsPath.CloseFigure();
            }
            return graphicsPath;
        }

        /// <Classification>ProtectedMethod</Classification>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override Rectangle CalculateBounds()
        {
            // The union covers both the curve path and the line path, so whichever outline reaches
            // further sets the rectangle.
            Rectangle bounds = UtilGraphics.RectangleFToRectangle(GraphicsPathCurves.GetBounds());
            bounds = Rectangle.Union(bounds, UtilGraphics.RectangleFToRectangle(GraphicsPathLines.GetBounds()));
            return bounds;
        }

        /// <Classification>ProtectedMethod</Classification>
        /// <Contract>
        /// Requires(openCurve != null);
        /// </Contract>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal virtual void AddOpenCurve(OpenCurveBase openCurve)
        {
            Contract.Requires(openCurve != null);

            // Hashtable.Add throws ArgumentException if a curve with the same Index is already
            // present.
            _openCurves.Add(openCurve.Index, openCurve);

            // Drops the cached ring, paths and region here and up the enclosing chain, so they are
            // rebuilt with the new curve.
            Invalidate();
        }

        /// <Classification>Method</Classification>
        /// <Contract>
        /// Requires(openCurve != null);
        /// Requires(this.ContainsOpenCurve(openCurve))
        /// </Contract>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal virtual void RemoveOpenCurve(OpenCurveBase openCurve)
        {
            Contract.Requires(openCurve != null);
            Contract.Requires(this.ContainsOpenCurve(openCurve));

            // Hashtable.Remove ignores a missing key, so Invalidate runs even when nothing was
            // removed.
            _openCurves.Remove(openCurve.Index);

            Invalidate();
        }

        /// <Classification>Method</Classification>
        /// <Contract>
        /// Requires(enclosedClosedCurve != null);
        /// </Contract>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal virtual void AddEnclosedClosedCurve(ClosedCurveBase enclosedClosedCurve)
        {
            Contract.Requires(enclosedClosedCurve != null);

            // Throws ArgumentException on a duplicate Index. Only this table changes; the enclosed
            // curve's own enclosing link is not set here.
            _enclosedClosedCurves.Add(enclosedClosedCurve.Index, enclosedClosedCurve);

            Invalidate();
        }

        /// <Classification>Method</Classification>
        /// <Contract>
        /// Requires(enclosedClosedCurve != null);
        /// Requires(this.ContainsEnclosedClosedCurve(enclosedClosedCurve));
        /// </Contract>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal virtual void RemoveEnclosedClosedCurve(ClosedCurveBase enclosedClosedCurve)
        {
            Contract.Requires(enclosedClosedCurve != null);
            Contract.Requires(this.ContainsEnclosedClosedCurve(enclosedClosedCurve));

            _enclosedClosedCurves.Remove(enclosedClosedCurve.Index);

            Invalidate();
        }

        /// <Classification>Method</Classification>
        /// <Contract>
        /// Requires(closedCurveBaseEnclosing != null);
        /// </Contract>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Boolean EnclosesClosedCurveBase(ClosedCurveBase closedCurveBaseEnclosing)
        {
            // Answers by shared border pieces, not by geometry. It is true once any open curve of
            // the argument lists this curve among its ClosedCurves. It is false when the argument
            // has no open curves.
            Contract.Requires(closedCurveBaseEnclosing != null);

            foreach (OpenCurveBase openCurve in closedCurveBaseEnclosing.OpenCurves)
            {
                foreach (ClosedCurveBase closedCurveBase in openCurve.ClosedCurves)
                {
                    if (closedCurveBase == this)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <Classification>Method</Classification>
        /// <Contract>
        /// Requires(closedCurve != null);
        /// </Contract>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Boolean Overlaps(ClosedCurveBase closedCurve)
        {
            // Returns true when the bounds test passes, a test point of closedCurve lies inside
            // this curve's line path, and OpenCurvesConnected finds no link between any open curve
            // of this curve and any open curve of the other.
            Contract.Requires(closedCurve != null);

            // Eerst doen we een crude check via de rectangle die iedere polygoon omsluit, daarna verder testen; anders duren grote paths er te lang over om te controleren of twee paths overlappen.
            if (UtilGraphics.RectangleContains(Bounds, closedCurve.Bounds))
            {
                // The test point is the first point of the first open curve whose ClosedCurves
                // count is one; when there is no such curve, closedCurve's interior point is used
                // instead.
                var point = UtilConstants.EmptyPoint;
                foreach (OpenCurveBase openCurve in closedCurve.OpenCurves)
                {
                    if (openCurve.ClosedCurves.Count == 1)
                    {
                        point = openCurve.PointsManual[0];
                        break;
                    }
                }
                if (point == UtilConstants.EmptyPoint)
                {
                    point = closedCurve.PointInGraphicsPathLines;
                }
                // IsVisible follows the Alternate fill, so a point inside one of this curve's
                // holes doesn't count.
                if (GraphicsPathLines.IsVisible(point))
                {
                    foreach (OpenCurveBase openCurveLocal in OpenCurves)
                    {
                        foreach (OpenCurveBase openCurveSource in closedCurve.OpenCurves)
                        {
                            // Any link between the two borders makes the result false, even after
                            // the point test passed; this costs one call per pair of open curves.
                            if (OpenCurveBase.OpenCurvesConnected(openCurveLocal, openCurveSource))
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <Classification>ProtectedInternalMethod</Classification>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal override void Invalidate()
        {
            // base.Invalidate runs first, then every cache here is dropped. The enclosing curve is
            // invalidated too, because each curve's paths take in the paths of the curves in its
            // enclosed table.
            base.Invalidate();

            _pointsManual = null;
            _graphicsPathCurves = null;
            _graphicsPathCurvesFlattened = null;
            _graphicsPathLines = null;
            _region_GraphicsPathLines = null;
            _openCurvesSorted = null;
            _openCurvesSortedReverse = null;
            _pointInGraphicsPathLines = UtilConstants.EmptyPoint;

            // The recursion climbs one parent per call and stops at a curve with no enclosing
            // curve.
            if (_enclosingClosedCurve != null)
            {
                _enclosingClosedCurve.Invalidate();
            }
        }

        /// <Classification>Method</Classification>
        /// <Contract>
        /// Requires(openCurve != null);
        /// </Contract>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ContainsOpenCurve(OpenCurveBase openCurve)
        {
            Contract.Requires(openCurve != null);

            // Membership is by Index only, so a different object with the same Index also counts
            // as contained.
            return _openCurves.Contains(openCurve.Index);
        }

        /// <Classification>Method</Classification>
        /// <Contract>
        /// Requires(index >= 0);
        /// </Contract>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ContainsOpenCurve(Int32 index)
        {
            Contract.Requires(index >= 0);

            return _openCurves.Contains(index);
        }

        /// <Classification>Method</Classification>
        /// <Contract>
        /// Requires(closedCurve != null);
        /// </Contract>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean ContainsEnclosedClosedCurve(ClosedCurveBase closedCurve)
        {
            Contract.Requires(closedCurve != null);

            return _enclosedClosedCurves.Contains(closedCurve.Index);
        }

        /// <Classification>Method</Classification>
        /// <Contract>
        /// Requires(enclosingClosedCurveChainCandidate != null);
        /// </Contract>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean IsInEnclosingClosedCurveChain(ClosedCurveBase enclosingClosedCurveChainCandidate)
        {
            Contract.Requires(enclosingClosedCurveChainCandidate != null);

            // Walks up parent by parent: it returns true when the candidate is any ancestor and
            // false at the top. The curve itself is never compared with the candidate.
            if (_enclosingClosedCurve == null)
            {
                return false;
            }
            if (_enclosingClosedCurve == enclosingClosedCurveChainCandidate)
            {
                return true;
            }
            return _enclosingClosedCurve.IsInEnclosingClosedCurveChain(enclosingClosedCurveChainCandidate);
        }

        /// <Classification>Method</Classification>
        /// <Contract>
        /// Ensures(Result != null);
        /// </Contract>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Hashtable GetNeighbors()
        {
            Contract.Ensures(Contract.Result<Hashtable>() != null);

            // Collects every other curve that shares an open curve with this one, once each and
            // keyed by Index; this curve is skipped if it appears.
            var result = new Hashtable();
            foreach (OpenCurveBase openCurve in _openCurves.Values)
            {
                foreach (ClosedCurveBase closedCurve in openCurve.ClosedCurves)
                {
                    if (closedCurve != this && result.ContainsKey(closedCurve.Index) == false)
                    {
                        result.Add(closedCurve.Index, closedCurve);
                    }
                }
            }
            return result;
        }

        /// <Classification>Method</Classification>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean GetNeighbors_AreIsolated()
        {
            // True as soon as two distinct neighbors are not neighbors of each other. False when
            // every pair is mutually adjacent, which includes having no neighbors or just one.
            // Example: with neighbors A, B and C, and B missing from A.GetNeighbors(), the result
            // is true. The loops cast each neighbor to ClosedCurve, and GetNeighbors is recomputed
            // for every pair.
            var neighbors = GetNeighbors();
            foreach (ClosedCurve closedCurve in neighbors.Values)
            {
                foreach (ClosedCurve closedCurveMember in neighbors.Values)
                {
                    if (closedCurve != closedCurveMember && closedCurve.GetNeighbors().ContainsKey(closedCurveMember.Index) == false)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion
    }
}
