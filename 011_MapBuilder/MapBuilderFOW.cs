/*
 * Groups inland territory cells of a map by a nearby water ClosedCurve. BuildFOWInfo resets the
 * result table and runs BuildInlandAssignments, which first flags inland cells and then, for each
 * cell still flagged, searches outward by radius for a water cell whose curve belongs to a
 * territory with a continent. AssignLine walks the line from that cell to the water cell, moves
 * every flagged cell on it into the curve's point list and clears its flag. SplitWrappedLine
 * breaks a line that crosses the wrapped map edge into two segments. Setting the inherited stop
 * flag makes BuildFOWInfo return null.
 */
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
        /// <summary>
        /// Per-cell flag, true while a territory cell is inland and not yet assigned to a curve;
        /// AssignLine clears it, so each cell is assigned at most once.
        /// </summary>
        private bool[,] _inland;
        /// <summary>
        /// Maps each ClosedCurve to a FastArrayList_Point holding the cells assigned to it.
        /// </summary>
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
            // The search stops before this radius, so on an 80 by 50 grid radii 1 to 79 are tried.
            int maxRadius = (width > height) ? width : height;
            this._inland = new bool[width, height];
            for (gx = 0; gx < width; gx++)
            {
                for (gy = 0; gy < height; gy++)
                {
                    // A territory cell stays inland unless every bit of Coast_Land is set in its
                    // Location.
                    if ((gEs[gx, gy].Landscape == Landscape.Territory) && ((gEs[gx, gy].Location & GELocationType.Coast_Land) != GELocationType.Coast_Land))
                    {
                        this._inland[gx, gy] = true;
                    }
                }
            }
            for (cx = 0; cx < width; cx++)
            {
                // The stop flag is checked once per column; returning leaves _fowInfo partly
                // filled, and BuildFOWInfo then returns null.
                if (this._endBuild_MT)
                {
                    return;
                }
                for (cy = 0; cy < height; cy++)
                {
                    // Cells already cleared by a line from an earlier cell are skipped, so they
                    // get no search of their own.
                    if (this._inland[cx, cy])
                    {
                        Point pointA;
                        Point waterPoint;
                        ClosedCurve waterCurve;
                        pointA = new Point {
                            X = cx,
                            Y = cy
                        };
                        waterPoint = UtilConstants.EmptyPoint;
                        waterCurve = null;
                        // The first radius that yields a qualifying water cell ends the search,
                        // and within that radius the first such cell in list order wins.
                        for (radius = 1; (waterCurve == null) && (radius < maxRadius); radius++)
                        {
                            int index;
                            ClosedCurve candidateCurve;
                            FastArrayList_Point surroundingLineGrid = this._map.GECalculator.GetSurroundingLineGrid(pointA, radius, this._map.CrossMapBoundary, false, true);
                            int count = surroundingLineGrid.Count;
                            for (index = 0; index < count; index++)
                            {
                                waterPoint = surroundingLineGrid[index];
                                if (gEs[waterPoint.X, waterPoint.Y].Landscape == Landscape.Water)
                                {
                                    candidateCurve = gEs[waterPoint.X, waterPoint.Y].ClosedCurve;
                                    if (((candidateCurve != null) && (candidateCurve.Territory != null)) && (candidateCurve.Territory.Continent != null))
                                    {
                                        waterCurve = candidateCurve;
                                        break;
                                    }
                                }
                            }
                        }
                        if (waterCurve != null)
                        {
                            // Example on a 100 wide grid: X 95 and X 3 differ by 92, more than 50,
                            // so the line is drawn across the edge instead.
                            bool wrapsAround = this._map.CrossMapBoundary && (System.Math.Abs(pointA.X - waterPoint.X) > (width / 2));
                            if (wrapsAround)
                            {
                                Point[] lineParts;
                                lineParts = this.SplitWrappedLine(pointA, waterPoint);
                                this.AssignLine(lineParts[0], lineParts[1], waterCurve);
                                this.AssignLine(lineParts[2], lineParts[3], waterCurve);
                            }
                            else
                            {
                                this.AssignLine(pointA, waterPoint, waterCurve);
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
            Point[] lineParts = new Point[4];
            Point point = (a.X < b.X) ? a : b;
            Point rightPoint = (a.X >= b.X) ? a : b;
            // Share of the wrapped horizontal span lying left of the edge: left X 3 and right X 95
            // on a 100 wide grid give 3 / (3 + 4) ≈ 0.43; 0.5 when both points sit on the edges.
            float leftFraction = ((point.X + ((this._map.GridGrootte.X - 1) - rightPoint.X)) == 0) ? 0.5f : (((float) point.X) / ((float) (point.X + ((this._map.GridGrootte.X - 1) - rightPoint.X))));
            float rightFraction = 1f - leftFraction;
            // When a is the left point the line runs from a to the left edge, then from the right
            // edge to b. Example: (3,10) to (95,20) gives edge crossings at Y (int)(10 + 0.43 ×
            // 10) = 14 and (int)(20 − 0.57 × 10) = 14.
            if (a == point)
            {
                dyLeft = rightPoint.Y - point.Y;
                lineParts[0] = point;
                lineParts[1] = new Point(0, (int) (point.Y + (leftFraction * dyLeft)));
                lineParts[2] = new Point(this._map.GridGrootte.X - 1, (int) (rightPoint.Y - (rightFraction * dyLeft)));
                lineParts[3] = rightPoint;
                return lineParts;
            }
            // When a is the right point the segments run from a to the right edge and from the
            // left edge to b, so segment starts always lie on a's side.
            dyRight = point.Y - rightPoint.Y;
            lineParts[0] = rightPoint;
            lineParts[1] = new Point(this._map.GridGrootte.X - 1, (int) (rightPoint.Y + (rightFraction * dyRight)));
            lineParts[2] = new Point(0, (int) (point.Y - (leftFraction * dyRight)));
            lineParts[3] = point;
            return lineParts;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AssignLine(Point a, Point b, ClosedCurve c)
        {
            foreach (Point point in UtilGraphics.DrawLine(a, b))
            {
                // Only flagged cells are taken; water, coast and already assigned cells on the
                // line are passed over while the walk continues.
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
            // Returns null without running the build when the map reports its update completed.
            if (this._map.UpdateFOWCompleted)
            {
                return null;
            }
            // A new table on each call, so a returned table is not refilled by later calls.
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
