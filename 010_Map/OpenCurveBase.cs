/*
 * Builds an open map curve out of segments (lijnstukken) that are stored by index, and chains
 * their endpoints into one ordered point list when first asked. Drawing paths are derived from
 * that list and cached: a smooth curve, a flattened curve and a polyline, plus reversed copies of
 * each. Adding or removing a segment calls Invalidate, which clears the point list and all the
 * paths so the getters rebuild them on next access. Closed curves linked to this curve are kept in
 * a separate table, and changing them only reports the object to the container through ModifyMo.
 */
namespace Belmebex.Map
{
    using Belmebex.GlobalUtil;
    using System;
    using System.Collections;
    using System.Drawing.Drawing2D;

    [Serializable]
    public abstract class OpenCurveBase : MapObject
    {
        // Fields
        private Hashtable _closedCurves;
        private Hashtable _lijnstukken;
        /// <summary>
        /// The path caches are not serialized, so after deserialization they are null and are
        /// rebuilt by their getters.
        /// </summary>
        [NonSerialized]
        private GraphicsPath _graphicsPathCurves;
        [NonSerialized]
        private GraphicsPath _graphicsPathCurvesReverse;
        [NonSerialized]
        private GraphicsPath _graphicsPathCurvesFlattened;
        [NonSerialized]
        private GraphicsPath _graphicsPathCurvesReverseFlattened;
        [NonSerialized]
        private GraphicsPath _graphicsPathLines;
        [NonSerialized]
        private GraphicsPath _graphicsPathLinesReverse;
        /// <summary>
        /// Unlike the paths, the chained point list is serialized with the object.
        /// </summary>
        private FastArrayList_Point _pointsManual;

        // Methods
        protected OpenCurveBase(int _index, MapObjectContainer _mapObjectContainer) : base(_index, _mapObjectContainer)
        {
            ModuleSupport.ModuleInitializer.Initialize();
            this._closedCurves = new Hashtable(1);
            this._lijnstukken = new Hashtable(4);
        }

        protected internal void AddClosedCurve(ClosedCurveBase cc)
        {
            // Hashtable.Add throws if a closed curve with this Index is already present.
            this._closedCurves.Add(cc.Index, cc);
            // Geometry does not depend on closed curves, so nothing is invalidated here.
            base.MapObjectContainer.ModifyMo(this);
        }

        protected internal void AddLijnstuk(LijnstukOpenCurve lijnstuk)
        {
            this._lijnstukken.Add(lijnstuk.Index, lijnstuk);
            // Invalidating makes the next PointsManual read re-chain the points with the new
            // segment included.
            this.Invalidate();
        }

        protected override System.Drawing.Rectangle CalculateBounds()
        {
            // The bounds of the spline and of the polyline through the same points are joined,
            // because the spline can bulge past the straight segments.
            System.Drawing.Rectangle one = UtilGraphics.RectangleFToRectangle(this.GraphicsPathCurves.GetBounds());
            return System.Drawing.Rectangle.Union(one, UtilGraphics.RectangleFToRectangle(this.GraphicsPathLines.GetBounds()));
        }

        protected virtual GraphicsPath CalcGraphicsPathCurves()
        {
            GraphicsPath path = new GraphicsPath();
            // Cardinal spline with tension 0.5 through the chained points in their order.
            path.AddCurve(this.PointsManual.ToArray(false), 0.5f);
            return path;
        }

        protected virtual GraphicsPath CalcGraphicsPathCurvesFlattened()
        {
            // Flattens the manual points using the container's pixel bounds and whether the chain
            // closes on itself, then fits a spline through the result.
            FastArrayList_Point points = UtilOpenCurve.FlattenOpenCurve(this.PointsManual, 5, base.MapObjectContainer.PixelBounds, 0.6f, this.IsClosed, 2);
            GraphicsPath path = new GraphicsPath();
            path.AddCurve(points.ToArray(false), 0.5f);
            return path;
        }

        protected virtual GraphicsPath CalcGraphicsPathLines()
        {
            GraphicsPath path = new GraphicsPath();
            path.AddLines(this.PointsManual.ToArray(false));
            return path;
        }

        protected virtual FastArrayList_Point CalcPointsManual()
        {
            FastArrayList_Point points = new FastArrayList_Point(8, -1, -1, true);
            System.Drawing.Point emptyPoint = UtilConstants.EmptyPoint;
            // Works on a copy so that removing matched segments leaves _lijnstukken untouched.
            ArrayList list = new ArrayList(this._lijnstukken.Values);
            // Each pass attaches one segment, the first one that shares an endpoint with either
            // end of the chain, and adds its other endpoint at that end. For example, with
            // B(p3,p2), A(p1,p2) and C(p3,p4), a chain seeded by B gives [p3,p2], then A gives
            // [p3,p2,p1], then C gives [p4,p3,p2,p1]. With no segments the loop is skipped and an
            // empty list is returned.
            while (list.Count > 0)
            {
                bool lijnstukAdded = false;
                for (int i = 0; i < list.Count; i++)
                {
                    LijnstukOpenCurve ls = (LijnstukOpenCurve) list[i];
                    // The first segment seeds the chain in its own point order.
                    if (points.Count == 0)
                    {
                        points.Add(ls.GetPointManual(0));
                        points.Add(ls.GetPointManual(1));
                        lijnstukAdded = true;
                        list.RemoveAt(i);
                        break;
                    }
                    // The start of the chain is tested before the end. A segment touching both
                    // ends, which closes a loop, is therefore prepended, and first and last point
                    // become equal.
                    if (points[0] == ls.GetPointManual(0))
                    {
                        points.InsertAt(0, ls.GetPointManual(1));
                        lijnstukAdded = true;
                        list.RemoveAt(i);
                        break;
                    }
                    if (points[0] == ls.GetPointManual(1))
                    {
                        points.InsertAt(0, ls.GetPointManual(0));
                        lijnstukAdded = true;
                        list.RemoveAt(i);
                        break;
                    }
                    if (points[points.Count - 1] == ls.GetPointManual(0))
                    {
                        points.Add(ls.GetPointManual(1));
                        lijnstukAdded = true;
                        list.RemoveAt(i);
                        break;
                    }
                    if (points[points.Count - 1] == ls.GetPointManual(1))
                    {
                        points.Add(ls.GetPointManual(0));
                        lijnstukAdded = true;
                        list.RemoveAt(i);
                        break;
                    }
                }
                // No remaining segment touches either end, so the segments do not form a single
                // chain.
                if (!lijnstukAdded)
                {
                    throw new Exception("CalcPointsManual error");
                }
            }
            return points;
        }

        public bool ContainsLijnstuk(LijnstukOpenCurve ls) => 
            this._lijnstukken.ContainsKey(ls.Index);

        internal void RemoveLijnstuk(LijnstukOpenCurve ls)
        {
            this._lijnstukken.Remove(ls.Index);
            this.Invalidate();
        }

        internal void DetachLijnstukken()
        {
            // Reading PointsManual first builds and caches the chain from the current segments.
            // Clear does not call Invalidate, so the curve keeps its points after the segments are
            // detached.
            FastArrayList_Point pointsManual = this.PointsManual;
            this._lijnstukken.Clear();
        }

        internal void RemoveClosedCurve(ClosedCurveBase cc)
        {
            this._closedCurves.Remove(cc.Index);
            base.MapObjectContainer.ModifyMo(this);
        }

        protected internal override void Invalidate()
        {
            base.Invalidate();
            // Also discards a list stored through the PointsManual setter.
            this._pointsManual = null;
            this._graphicsPathCurves = null;
            this._graphicsPathCurvesReverse = null;
            this._graphicsPathCurvesFlattened = null;
            this._graphicsPathCurvesReverseFlattened = null;
            this._graphicsPathLines = null;
            this._graphicsPathLinesReverse = null;
        }

        internal GraphicsPath GetGraphicsPathCurvesFlattened()
        {
            if (this._graphicsPathCurvesFlattened == null)
            {
                this._graphicsPathCurvesFlattened = this.CalcGraphicsPathCurvesFlattened();
            }
            return this._graphicsPathCurvesFlattened;
        }

        /// <summary>
        /// True when any endpoint of q equals any endpoint of r; all four first/last pairings are
        /// compared.
        /// </summary>
        public static bool OpenCurvesConnected(OpenCurveBase q, OpenCurveBase r) => 
            ((q.PointsManual[0] == r.PointsManual[0]) || (q.PointsManual[q.PointsManual.Count - 1] == r.PointsManual[0]) || (q.PointsManual[0] == r.PointsManual[r.PointsManual.Count - 1])) || (q.PointsManual[q.PointsManual.Count - 1] == r.PointsManual[r.PointsManual.Count - 1]);

        public int PointsManualLength() => 
            this.PointsManual.Count;

        public System.Drawing.Point GetPointManual(int index) => 
            this.PointsManual[index];

        internal GraphicsPath GetGraphicsPathCurvesReverseFlattened()
        {
            if (this._graphicsPathCurvesReverseFlattened == null)
            {
                // The forward flattened path is cloned before Reverse, so the cached forward path
                // keeps its point order.
                this._graphicsPathCurvesReverseFlattened = (GraphicsPath) this.GetGraphicsPathCurvesFlattened().Clone();
                this._graphicsPathCurvesReverseFlattened.Reverse();
            }
            return this._graphicsPathCurvesReverseFlattened;
        }

        // Properties
        public ICollection ClosedCurves =>
            this._closedCurves.Values;

        public GraphicsPath GraphicsPathCurves
        {
            get
            {
                if (this._graphicsPathCurves == null)
                {
                    this._graphicsPathCurves = this.CalcGraphicsPathCurves();
                }
                return this._graphicsPathCurves;
            }
        }

        public GraphicsPath GraphicsPathCurvesReverse
        {
            get
            {
                if (this._graphicsPathCurvesReverse == null)
                {
                    // Cloned first, for the same reason as the reversed flattened path.
                    this._graphicsPathCurvesReverse = (GraphicsPath) this.GraphicsPathCurves.Clone();
                    this._graphicsPathCurvesReverse.Reverse();
                }
                return this._graphicsPathCurvesReverse;
            }
        }

        public GraphicsPath GraphicsPathLines
        {
            get
            {
                if (this._graphicsPathLines == null)
                {
                    this._graphicsPathLines = this.CalcGraphicsPathLines();
                }
                return this._graphicsPathLines;
            }
        }

        public GraphicsPath GraphicsPathLinesReverse
        {
            get
            {
                if (this._graphicsPathLinesReverse == null)
                {
                    this._graphicsPathLinesReverse = (GraphicsPath) this.GraphicsPathLines.Clone();
                    this._graphicsPathLinesReverse.Reverse();
                }
                return this._graphicsPathLinesReverse;
            }
        }

        /// <summary>
        /// True when the chain ends where it starts, which happens when a loop's last segment joins
        /// both ends.
        /// </summary>
        public bool IsClosed =>
            (this.PointsManual[0] == this.PointsManual[this.PointsManual.Count - 1]);

        public System.Collections.ICollection Lijnstukken =>
            this._lijnstukken.Values;

        public FastArrayList_Point PointsManual
        {
            get
            {
                if (this._pointsManual == null)
                {
                    this._pointsManual = this.CalcPointsManual();
                }
                return this._pointsManual;
            }
            protected internal set
            {
                // Stores the given list as the cache directly; the next Invalidate discards it.
                this._pointsManual = value;
            }
        }
    }
}
