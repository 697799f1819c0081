namespace Belmebex.MapBuilder
{
    using Belmebex.GlobalUtil;
    using Belmebex.Map;
    using System.Collections;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using ModuleSupport;

    public class MapBuilderFOW : MapBuilder
    {
        private bool[,] _inland;
        private Hashtable _fowInfo;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MapBuilderFOW()
        {
            ModuleInit.Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildInlandAssignments()
        {
            int radius;
            int gx;
            int gy;
            int cx;
            int cy;
            Belmebex.Map.GridElement[,] gEs = this._map.GES;
            Point gridGrootte = this._map.GridGrootte;
            int width = gridGrootte.X;
            int height = this._map.GridGrootte.Y;
            int maxRadius = (width > height) ? width : height;
            this._inland = new bool[width, height];
            for (gx = 0; gx < width; gx++)
            {
                for (gy = 0; gy < height; gy++)
                {
                    if ((gEs[gx, gy].Landscape == Landscape.Territory) && ((gEs[gx, gy].Location & GELocationType.Coast_Land) != GELocationType.Coast_Land))
                    {
                        this._inland[gx, gy] = true;
                    }
                }
            }
            for (cx = 0; cx < width; cx++)
            {
                if (this._endBuild_MT)
                {
                    return;
                }
                for (cy = 0; cy < height; cy++)
                {
                    if (this._inland[cx, cy])
                    {
                        Point pointA;
                        Point empty;
                        ClosedCurve b;
                        pointA = new Point {
                            X = cx,
                            Y = cy
                        };
                        empty = UtilConstants.EmptyPoint;
                        b = null;
                        for (radius = 1; (b == null) && (radius < maxRadius); radius++)
                        {
                            int index;
                            ClosedCurve baseReference;
                            FastArrayList_Point surroundingLineGrid = this._map.GECalculator.GetSurroundingLineGrid(pointA, radius, this._map.CrossMapBoundary, false, true);
                            int count = surroundingLineGrid.Count;
                            for (index = 0; index < count; index++)
                            {
                                empty = surroundingLineGrid[index];
                                if (gEs[empty.X, empty.Y].Landscape == Landscape.Water)
                                {
                                    baseReference = gEs[empty.X, empty.Y].ClosedCurve;
                                    if (((baseReference != null) && (baseReference.Territory != null)) && (baseReference.Territory.Continent != null))
                                    {
                                        b = baseReference;
                                        break;
                                    }
                                }
                            }
                        }
                        if (b != null)
                        {
                            bool flag = this._map.CrossMapBoundary && (System.Math.Abs(pointA.X - empty.X) > (width / 2));
                            if (flag)
                            {
                                Point[] pointArray;
                                pointArray = this.SplitWrappedLine(pointA, empty);
                                this.AssignLine(pointArray[0], pointArray[1], b);
                                this.AssignLine(pointArray[2], pointArray[3], b);
                            }
                            else
                            {
                                this.AssignLine(pointA, empty, b);
                            }
                        }
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Point[] SplitWrappedLine(Point a, Point b)
        {
            int dyLeft;
            int dyRight;
            Point[] pointArray = new Point[4];
            Point point = (a.X < b.X) ? a : b;
            Point point2 = (a.X >= b.X) ? a : b;
            float num = ((point.X + ((this._map.GridGrootte.X - 1) - point2.X)) == 0) ? 0.5f : (((float) point.X) / ((float) (point.X + ((this._map.GridGrootte.X - 1) - point2.X))));
            float num2 = 1f - num;
            if (a == point)
            {
                dyLeft = point2.Y - point.Y;
                pointArray[0] = point;
                pointArray[1] = new Point(0, (int) (point.Y + (num * dyLeft)));
                pointArray[2] = new Point(this._map.GridGrootte.X - 1, (int) (point2.Y - (num2 * dyLeft)));
                pointArray[3] = point2;
                return pointArray;
            }
            dyRight = point.Y - point2.Y;
            pointArray[0] = point2;
            pointArray[1] = new Point(this._map.GridGrootte.X - 1, (int) (point2.Y + (num2 * dyRight)));
            pointArray[2] = new Point(0, (int) (point.Y - (num * dyRight)));
            pointArray[3] = point;
            return pointArray;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AssignLine(Point a, Point b, ClosedCurve c)
        {
            foreach (Point point in UtilGraphics.DrawLine(a, b))
            {
                if (this._inland[point.X, point.Y])
                {
                    this._inland[point.X, point.Y] = false;
                    if (!this._fowInfo.ContainsKey(c))
                    {
                        this._fowInfo.Add(c, new FastArrayList_Point(10, this._map.GridGrootte.X - 1, this._map.GridGrootte.Y - 1, false));
                    }
                    ((FastArrayList_Point) this._fowInfo[c]).Add(point);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Hashtable BuildFOWInfo(Belmebex.Map.Map map)
        {
            this._map = map;
            if (this._map.UpdateFOWCompleted)
            {
                return null;
            }
            this._fowInfo = new Hashtable();
            this.BuildInlandAssignments();
            if (this._endBuild_MT)
            {
                return null;
            }
            return this._fowInfo;
        }
    }
}
