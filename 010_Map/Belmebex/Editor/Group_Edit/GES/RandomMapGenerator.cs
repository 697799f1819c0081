/*
 * Builds a random map by writing Territory and Water into the inherited cell grid _ges. Generate
 * lays down water borders, side water and a coast, then one large shape or a cached map structure,
 * then smaller features scattered over grid rectangles; it then grows territory up to its quota,
 * skews the rows, cuts long straight runs and turns every remaining empty cell into water. Most
 * writes go through ModifyGE, whose CanAddGE check only fills empty cells within the territory and
 * water quotas, so whatever is drawn first keeps a cell. Point sets pass through the shared
 * _matrix, so each drawing step first resets or sets it. One Random seeded from the seed drives
 * every choice, so the map depends on the exact order of calls.
 */
using KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Belmebex.GlobalUtil;

using Belmebex.Map;
using Belmebex.Map.MapStructures;

namespace Belmebex.Editor.Group_Edit.GES
{
    /// <summary>
    /// Derives from the GES base class, which supplies _ges, _gesMaxX, _gesMaxY, _countGES,
    /// ModifyGE_NoCheck and the bounds checks used throughout; _gesMaxX and _gesMaxY are the
    /// highest valid indices, not the sizes.
    /// </summary>
    internal class RandomMapGenerator : Belmebex.Map.MapStructures.GES.Base
    {
        /// <summary>
        /// Territory cells that may still have empty neighbours; growth methods pick random seeds
        /// from here and remove a seed once it has no empty neighbour left.
        /// </summary>
        private FastArrayList_Point _territoryGEs;
        private int _seed;
        /// <summary>
        /// The single generator behind nearly every choice, seeded once in the constructor; adding
        /// or removing any Next call changes all later output for the same seed.
        /// </summary>
        private Random _random;
        /// <summary>
        /// Territory quota that CanAddGE enforces and the growth loops aim for.
        /// </summary>
        private int _maxTerritory;
        /// <summary>
        /// Water quota: every cell not reserved for territory.
        /// </summary>
        private int _maxWater;
        private int _variant;
        private GridElementHexagonCalculator _calculator;
        /// <summary>
        /// Receives the RectangleImage objects created by TryAddRectangleImage.
        /// </summary>
        private MapObjectContainer _mapObjects;
        /// <summary>
        /// Shared transform that Apply runs on every point array; callers reset it or build it with
        /// MatrixOrder.Append, so operations take effect in the order they are added.
        /// </summary>
        private Matrix _matrix;
        private Cache _cache;
        /// <summary>
        /// For each cell, how many territory cells placed through ModifyGE lie in its ring-1
        /// surroundings; the compact growth methods use it to prefer enclosed cells. Writes through
        /// ModifyGE_NoCheck leave it unchanged.
        /// </summary>
        private int[,] _territoryNeighbours;
        private Point _startGE;
        /// <summary>
        /// Set by CreateCoast to the first territory cell in the bottom row, and moved along with
        /// that cell by ShiftRow.
        /// </summary>
        private Point _endGE;
        /// <summary>
        /// Image areas built by CreateRectangleImages; TryAddRectangleImage checks new centers
        /// against these for spacing.
        /// </summary>
        private System.Collections.Generic.List<Belmebex.Map.RectangleImage.Base> _rectangleImages;
        /// <summary>
        /// Horizontal shift of the top row in SkewRows; the bottom row gets the opposite shift.
        /// AddSideWater uses the same pair to place water before the skew.
        /// </summary>
        private int _shiftTop;
        private int _shiftBottom;

        /// <summary>
        /// Sets up every piece of state before any generation method runs; _shiftTop is read from
        /// _gesMaxX, which the base constructor has already set by then.
        /// </summary>
        internal RandomMapGenerator(GridElement[,] ges, int seed, int variant, int maxTerritory, GridElementHexagonCalculator calculator, MapObjectContainer mapObjects) : base(ges)
        {
            this._matrix = new Matrix();
            this._cache = Cache.GetInstance();
            this._startGE = UtilConstants.EmptyPoint;
            this._endGE = UtilConstants.EmptyPoint;
            this._rectangleImages = new System.Collections.Generic.List<Belmebex.Map.RectangleImage.Base>();

            this._calculator = calculator;
            // Initial capacity is a fifth of all cells.
            this._territoryGEs = new FastArrayList_Point(_calculator.GridGrootte.X * _calculator.GridGrootte.Y / 5, -1, -1, false);
            this._seed = seed;

            this._random = new Random(_seed);
            this._variant = variant;
            this._maxTerritory = maxTerritory;
            // Example: a 64 by 64 grid with maxTerritory 1000 allows 4096 - 1000 = 3096 water
            // cells.
            this._maxWater = _calculator.GridGrootte.X * _calculator.GridGrootte.Y - _maxTerritory;
            this._mapObjects = mapObjects;
            this._territoryNeighbours = new int[_calculator.GridGrootte.X, _calculator.GridGrootte.Y];

            // Example: _gesMaxX 63 gives a top shift of 32 and a bottom shift of -32, so the rows
            // shear across half the width in each direction.
            this._shiftTop = (this._gesMaxX + 1) / 2;
            this._shiftBottom = -_shiftTop;
        }

        internal Point StartGE
        {
            get { return this._startGE; }
        }

        /// <summary>
        /// Stays EmptyPoint unless CreateCoast runs, which Generate does for every non-demo map.
        /// </summary>
        internal Point EndGE
        {
            get { return this._endGE; }
        }

        /// <summary>
        /// Removes a share of 1 - keepFraction of the points, chosen at random, so roughly
        /// keepFraction of them remain. Example: 20 points with keepFraction 0.25 gives s = 15, so
        /// 15 random points go and 5 stay.
        /// </summary>
        private void ThinOut(FastArrayList_Point points, float keepFraction)
        {
            int s = (int)((float)points.Count * (1 - keepFraction));
            // Caps the removals at the count, which matters only for a negative keepFraction.
            if (s > points.Count)
                s = points.Count;
            for (int i = 0; i < s; i++)
            {
                points.RemoveAt(this._random.Next(0, points.Count));
            }
        }

        /// <summary>
        /// Same random thinning for a List&lt;Point&gt;, with the same count rule and the same
        /// draws from _random.
        /// </summary>
        private void ThinOut(System.Collections.Generic.List<Point> points, float keepFraction)
        {
            int s = (int)((float)points.Count * (1 - keepFraction));
            if (s > points.Count)
                s = points.Count;
            for (int i = 0; i < s; i++)
            {
                points.RemoveAt(this._random.Next(0, points.Count));
            }
        }

        /// <summary>
        /// The one checked write: sets a cell only if CanAddGE allows it and returns whether it
        /// did. Territory cells are also recorded as growth seeds and raise the neighbour counts of
        /// the cells around them.
        /// </summary>
        protected override bool ModifyGE(Point ge, Landscape landscape)
        {
            if (this.CanAddGE(ge, landscape))
            {
                this.ModifyGE_NoCheck(ge, landscape);
                switch (landscape)
                {
                    case Landscape.Territory:
                        this._territoryGEs.Add(ge);
                        // Every cell in the ring at distance 1 gets its count raised, which
                        // GrowTerritoryCompact later reads.
                        FastArrayList_Point surrounding = this._calculator.GetSurroundingLineGrid(ge, 1, false, false, true);
                        for (int i = 0; i < surrounding.Count; i++)
                        {
                            Point p2 = surrounding[i];
                            this._territoryNeighbours[p2.X, p2.Y]++;
                        }
                        break;
                    default:
                        break;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the generator's rules to the base check: Empty can't be written, an occupied cell
        /// is never overwritten, and territory or water stop once their counts reach _maxTerritory
        /// or _maxWater. Other landscapes face only the base check and the occupied-cell rule.
        /// </summary>
        protected override bool CanAddGE(Point ge, Landscape landscape)
        {
            if (base.CanAddGE(ge, landscape))
            {
                if (landscape == Landscape.Empty)
                    return false;
                // Because occupied cells are refused, the order of drawing steps decides which
                // landscape keeps a contested cell.
                if (this._ges[ge.X, ge.Y]._landscape != Landscape.Empty)
                    return false;
                if (landscape == Landscape.Territory && this._countGES[(int)Landscape.Territory] >= this._maxTerritory)
                    return false;
                if (landscape == Landscape.Water && this._countGES[(int)Landscape.Water] >= this._maxWater)
                    return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the points through _matrix in place and writes each one with ModifyGE; the caller's
        /// array therefore holds the transformed points afterwards, and points the checks refuse
        /// are skipped.
        /// </summary>
        private void Apply(Point[] points, Landscape landscape)
        {
            int t = points.Length;
            // Skips the transform for an empty array.
            if (t > 0)
                this._matrix.TransformPoints(points);
            for (int i = 0; i < t; i++)
            {
                this.ModifyGE(points[i], landscape);
            }
        }

        /// <summary>
        /// Whether ToArray(false) gives a separate array decides whether the list's points change;
        /// this overload does not depend on it.
        /// </summary>
        private void Apply(FastArrayList_Point points, Landscape landscape)
        {
            this.Apply(points.ToArray(false), landscape);
        }

        /// <summary>
        /// List.ToArray copies, so the list keeps its untransformed points and can be drawn again.
        /// </summary>
        private void Apply(System.Collections.Generic.List<Point> points, Landscape landscape)
        {
            this.Apply(points.ToArray(), landscape);
        }

        /// <summary>
        /// Thickens a shape by drawing it again at each point of a line that runs from start at
        /// right angles to start-end, up to length points. Because Apply moves shape in place, each
        /// step translates only by the offset from the previous point, and start tracks that
        /// previous point.
        /// </summary>
        private void Extrude(Point start, Point end, Point[] shape, Landscape landscape, int length)
        {
            SlopeEquation SE = new SlopeEquation(start, end);
            // Turns the start-end slope by 90 degrees around start, giving the direction in which
            // the copies are stacked.
            SE.RotateAndMakeInfinite(90, start);
            Point[] ps = UtilGraphics.DrawLine(start, length, SE);
            for (int i = 0; i < ps.Length; i++)
            {
                // A fresh matrix each step holds only the step offset, since shape already carries
                // all earlier offsets.
                this._matrix.Reset();
                this._matrix.Translate(ps[i].X - start.X, ps[i].Y - start.Y, MatrixOrder.Append);
                this.Apply(shape, landscape);
                start = ps[i];
            }
        }

        /// <summary>
        /// Places a cached structure at a random center near the middle of the grid, within the
        /// structure's own _maxTranslation limits. Example: _gesMaxX 63 and _maxTranslationX 5 give
        /// x in 26..35, as the upper bound of Random.Next is exclusive.
        /// </summary>
        private void Apply(Belmebex.Map.MapStructures.GES.GuiCreated structure)
        {
            Point p = new Point(this._random.Next(this._gesMaxX / 2 - structure._maxTranslationX, this._gesMaxX / 2 + structure._maxTranslationX), this._random.Next(this._gesMaxY / 2 - structure._maxTranslationY, this._gesMaxY / 2 + structure._maxTranslationY));
            this.Apply(structure, p);
        }

        /// <summary>
        /// Builds a transform that moves the structure's middle to the origin, may rotate it,
        /// shrinks it if needed and moves it to center, then draws its territory and water cells in
        /// the order the structure asks for.
        /// </summary>
        private void Apply(Belmebex.Map.MapStructures.GES.GuiCreated structure, Point center)
        {
            this._matrix.Reset();
            // Centering on the structure's own middle makes the rotation and scaling below act
            // about that point.
            this._matrix.Translate(-structure.GESMaxX / 2, -structure.GESMaxY / 2, MatrixOrder.Append);

            float scaleX = 1;
            float scaleY = 1;

            // A structure larger than the grid is scaled down to fit. Example: 100 columns on a
            // grid with _gesMaxX 63 gives scaleX 0.63.
            if (structure.GESMaxX > this._gesMaxX)
                scaleX = (float)this._gesMaxX / (float)structure.GESMaxX;

            if (structure.GESMaxY > this._gesMaxY)
                scaleY = (float)this._gesMaxY / (float)structure.GESMaxY;


            // With _percRotation percent chance the shape turns by a random whole angle, and its
            // scale is capped at 0.8. Example: a 40-column structure on a 63-column grid keeps
            // scaleX 1 unless rotated, then drops to 0.8.
            if (this._random.Next(0, 100) < structure._percRotation)
            {
                this._matrix.Rotate(((float)this._random.Next(0, 360)), MatrixOrder.Append);

                if (scaleX > 0.8f)
                    scaleX = 0.8f;
                if (scaleY > 0.8f)
                    scaleY = 0.8f;

            }

            // Scaling is appended only when it actually shrinks the shape.
            if (scaleX < 1 || scaleY < 1)
                this._matrix.Scale(scaleX, scaleY, MatrixOrder.Append);


            // Added last so that rotation and scaling stay centered on the structure before it is
            // placed.
            this._matrix.Translate(center.X, center.Y, MatrixOrder.Append);

            // A single draw decides whether both passes swap territory and water, so a swapped
            // structure is inverted as a whole.
            bool b = this._random.Next(0, 100) < structure._percSwitchTerrWater;

            // The landscape drawn first wins every cell both sets claim, since ModifyGE never
            // overwrites.
            if (structure._applyTerrFirst)
            {
                this.Apply(structure, Landscape.Territory, b);
                this.Apply(structure, Landscape.Water, b);
            }
            else
            {
                this.Apply(structure, Landscape.Water, b);
                this.Apply(structure, Landscape.Territory, b);
            }
        }

        /// <summary>
        /// Draws the structure's cells of one landscape through the current _matrix, written as the
        /// other landscape when switchLandscape is set.
        /// </summary>
        private void Apply(Belmebex.Map.MapStructures.GES.GuiCreated structure, Landscape landscape, bool switchLandscape)
        {
            // Cloned because Apply transforms the array in place; without it the structure's
            // stored points would be moved by every use.
            Point[] points = (Point[])structure.GetGEsOfType(landscape).Clone();
            if (switchLandscape)
                landscape = landscape == Landscape.Water ? Belmebex.Map.Landscape.Territory : Belmebex.Map.Landscape.Water;

            this.Apply(points, landscape);
        }

        /// <summary>
        /// Splits the grid into at least _size rectangles laid out as x columns by y rows, each
        /// rectangle starting where the previous one ended so that together they cover the grid
        /// without gaps. A _size of 0 gives an empty list.
        /// </summary>
        private System.Collections.Generic.List<Rectangle> DivideIntoRectangles(int _size)
        {

            System.Collections.Generic.List<Rectangle> rs = new System.Collections.Generic.List<Rectangle>(_size);

            // Example: _size 5 gives sqrt 2.24, so x = 3 and y = 2, and 6 rectangles; _size 7
            // gives 3 by 2 = 6, which is short, so y becomes 3 and there are 9.
            double sqrt = System.Math.Sqrt(_size);
            int x = (int)System.Math.Ceiling(sqrt);
            int y = (int)sqrt;
            if (x * y < _size)
                y++;


            // Float steps spread the rounding over all columns. Example: _gesMaxX 63 and x = 3
            // give a step of 21.33, so the columns run over 0..20, 21..41 and 42..63.
            float stepx = (float)(this._gesMaxX + 1) / (float)x;
            float stepy = (float)(this._gesMaxY + 1) / (float)y;

            int x1 = 0;
            int x2 = 0;
            for (int i = 0; i < x; i++)
            {
                // Each column starts at the previous column's end boundary, which is exclusive in
                // Rectangle, so no cell is covered twice.
                x1 = x2;
                x2 = (int)((i + 1) * stepx);

                int y1 = 0;
                int y2 = 0;
                for (int j = 0; j < y; j++)
                {
                    y1 = y2;
                    y2 = (int)((j + 1) * stepy);

                    rs.Add(new Rectangle(x1, y1, x2 - x1, y2 - y1));
                }
            }

            return rs;
        }

        /// <summary>
        /// Returns the grid rectangle shrunk by the same random margin on all four sides, with the
        /// margin taken from minMargin..maxMargin inclusive. Example: _gesMaxX 63 and margin 5 give
        /// x 5..58, width 54.
        /// </summary>
        private Rectangle GetInnerRectangle(int minMargin, int maxMargin)
        {
            int i;
            if (minMargin == maxMargin)
                i = minMargin;
            else
                i = this._random.Next(minMargin, maxMargin + 1);


            int x1 = i;
            int x2 = this._gesMaxX - i;
            int y1 = i;
            int y2 = this._gesMaxY - i;

            // The + 1 converts the inclusive end indices into Rectangle's width and height.
            Rectangle rs = new Rectangle(x1, y1, x2 - x1 + 1, y2 - y1 + 1);

            return rs;

        }

        /// <summary>
        /// Returns a random empty cell in area, or EmptyPoint when none exists; with
        /// skipIfTerritory it also gives up as soon as area holds any territory. Right and Bottom
        /// are exclusive bounds.
        /// </summary>
        private Point FindEmptyPoint(Rectangle area, bool skipIfTerritory)
        {
            int x = 0;
            int y = 0;


            // This full scan lets callers seed at most one feature per untouched rectangle.
            if (skipIfTerritory)
            {
                for (x = area.Left; x < area.Right; x++)
                {
                    for (y = area.Top; y < area.Bottom; y++)
                    {
                        if (this._ges[x, y]._landscape == Landscape.Territory)
                            return UtilConstants.EmptyPoint;
                    }
                }
            }

            // A random start avoids always picking the top-left empty cell.
            Point start = new Point(this._random.Next(area.Left, area.Right), this._random.Next(area.Top, area.Bottom));
            x = start.X;
            y = start.Y;

            if (this._ges[x, y]._landscape == Landscape.Empty)
            {
                return start;
            }

            // Scans row by row from the start, wrapping from Right to Left and from Bottom to Top,
            // until it comes back to the start cell, so every cell in area is checked once.
            do
            {
                x++;

                if (x == area.Right)
                {
                    x = area.Left;
                    y++;

                    if (y == area.Bottom)
                    {
                        y = area.Top;
                    }
                }


                if (this._ges[x, y]._landscape == Landscape.Empty)
                {
                    return new Point(x, y);
                }
            } while (!(x == start.X && y == start.Y));

            // Reached only when the scan found every cell occupied.
            return UtilConstants.EmptyPoint;
        }

        /// <summary>
        /// Fills area one row at a time through DrawLine and the current _matrix. With rotate it
        /// appends a random rotation about the area's center to whatever the matrix already holds,
        /// so callers reset it first.
        /// </summary>
        private void FillRectangle(Rectangle area, Landscape landscape, bool rotate)
        {
            if (rotate)
            {
                Point center = new Point((area.Left + (area.Width / 2)), (area.Top + (area.Height / 2)));
                this._matrix.Translate((float)-center.X, (float)-center.Y, MatrixOrder.Append);
                this._matrix.Rotate((float)this._random.Next(0, 360), MatrixOrder.Append);
                this._matrix.Translate((float)center.X, (float)center.Y, MatrixOrder.Append);
            }

            for (int i = area.Top; i < area.Bottom; i++)
            {
                this.DrawLine(new Point(area.Left, i), new Point(area.Right - 1, i), landscape);
            }
        }

        /// <summary>
        /// Writes a line through the current _matrix, so the result depends on what the caller last
        /// left in it.
        /// </summary>
        private void DrawLine(Point from, Point to, Landscape landscape)
        {
            this.Apply(UtilGraphics.DrawLine(from, to), landscape);
        }

        /// <summary>
        /// Writes each point of the line with a probability of chance, checked per point. Example:
        /// chance 0.75 keeps points whose draw from 0..99 is under 75. This overload goes straight
        /// to ModifyGE and ignores _matrix.
        /// </summary>
        private void DrawLine(Point from, Point to, float chance, Landscape landscape)
        {
            Point[] points = UtilGraphics.DrawLine(from, to);
            for (int i = 0; i < points.Length; i++)
            {
                if (this._random.Next(0, 100) < (int)(chance * 100))
                    this.ModifyGE(points[i], landscape);
            }
        }

        /// <summary>
        /// Draws a coast of shrinking territory rows starting at startRow with fixed size ranges.
        /// Example: _gesMaxX 63 and _gesMaxY 63 give widths 15..42 and depths 6..10.
        /// </summary>
        private void CreateCoast(int startRow)
        {
            this._matrix.Reset();
            bool waterSides = true;
            // Seven chances in eight of closing the coast's tip with water rows.
            bool waterEnd = this._random.Next(0, 8) < 7;

            this.CreateCoast(startRow, this._gesMaxX / 4, (int)((float)this._gesMaxX / 1.5f), this._gesMaxY / 10, this._gesMaxY / 6, 0.75f, waterSides, waterEnd);

        }

        /// <summary>
        /// Builds a tapering peninsula: a full-width row at startRow, then up to depth - 1 rows
        /// each narrower than the last and lying within the previous row's span, with water
        /// optionally scattered beside each row and beyond the tip. Needs _gesMaxX - width - 1 to
        /// be greater than 1 so that Random.Next accepts the range for left.
        /// </summary>
        private void CreateCoast(int startRow, int minWidth, int maxWidth, int minDepth, int maxDepth, float minShrink, bool waterSides, bool waterEnd)
        {
            int direction = 1;

            // Grows upward from the bottom row and downward from any other row.
            if (startRow == this._gesMaxY)
                direction = -1;


            int width = _random.Next(minWidth, maxWidth + 1);
            int depth = _random.Next(minDepth, maxDepth + 1);

            // The first segment spans left..left + width - 1 and stays clear of both edge columns.
            int left = _random.Next(1, this._gesMaxX - width - 1);
            int row = startRow;

            // Territory is drawn before the water line so that the water only fills the rest of
            // the row and can't cover the segment.
            this.DrawLine(new Point(left, row), new Point(left + width - 1, row), Landscape.Territory);
            this.DrawLine(new Point(0, startRow), new Point(this._gesMaxX, startRow), Landscape.Water);

            // Stops early once a row has shrunk to nothing.
            for (int i = 1; i < depth && width > 0; i++)
            {
                int prevLeft = left;
                int prevRow = row;
                int prevWidth = width;


                // Each row keeps between minShrink and 99 percent of the previous width. Example:
                // previous width 40 and a draw of 80 give (int)(3200 / 100f) = 32.
                width = (int)(prevWidth * _random.Next((int)(minShrink * 100), 100) / 100f);
                // Keeps the new segment inside the previous one. Example: prevLeft 10, prevWidth
                // 40 and width 32 give left in 10..18.
                left = _random.Next(prevLeft, prevLeft + prevWidth + 1 - width);
                row += direction;

                if (width > 0)
                {
                    // On the last row about half the segment is claimed as water first, which
                    // makes the tip ragged before the territory pass.
                    if (i == depth - 1)
                    {
                        this.DrawLine(new Point(left, row), new Point(left + width - 1, row), 0.5f, Landscape.Water);
                    }

                    this.DrawLine(new Point(left, row), new Point(left + width - 1, row), 0.75f, Landscape.Territory);
                    // Scatters water over the cells the row lost compared with the row before, on
                    // both sides.
                    if (waterSides)
                    {
                        this.DrawLine(new Point(prevLeft - 1, row), new Point(left - 1, row), 0.75f, Landscape.Water);
                        this.DrawLine(new Point(left + width, row), new Point(prevLeft + prevWidth, row), 0.75f, Landscape.Water);
                    }


                }

                // Closes the coast with two water rows, at 75 and 85 percent chance, beyond the
                // last row drawn, or beyond the previous row when the width shrank to zero.
                if (waterEnd)
                {
                    if (width == 0)
                    {
                        this.DrawLine(new Point(prevLeft - 1, prevRow + direction), new Point(prevLeft + prevWidth, prevRow + direction), 0.75f, Landscape.Water);
                        this.DrawLine(new Point(prevLeft - 1, prevRow + (direction * 2)), new Point(prevLeft + prevWidth, prevRow + (direction * 2)), 0.85f, Landscape.Water);
                    }
                    else if (i == depth - 1)
                    {
                        this.DrawLine(new Point(left - 1, row + direction), new Point(left + width, row + direction), 0.75f, Landscape.Water);
                        this.DrawLine(new Point(left - 1, row + (direction * 2)), new Point(left + width, row + (direction * 2)), 0.85f, Landscape.Water);
                    }
                }
            }

            // Records the first territory cell of the bottom row as the end point, whichever row
            // the coast started from.
            for (int i = 0; i <= this._gesMaxX; i++)
            {
                if (this._ges[i, this._gesMaxY].Landscape == Landscape.Territory)
                {
                    this._endGE = new Point(i, this._gesMaxY);
                    break;
                }
            }
        }

        /// <summary>
        /// Makes the two outer columns solid water and the next columns inward partly water, about
        /// 35 percent of their cells, so the side coasts look ragged instead of straight.
        /// </summary>
        private void AddVerticalBorders()
        {
            this._matrix.Reset();
            // DrawLine goes through _matrix, which is why the reset above comes first.
            this.DrawLine(new Point(0, 0), new Point(0, this._gesMaxY), Landscape.Water);
            this.DrawLine(new Point(this._gesMaxX, 0), new Point(this._gesMaxX, this._gesMaxY), Landscape.Water);

            // Add(Point[]) appends every point of the column before the random thinning.
            FastArrayList_Point points = new FastArrayList_Point(this._gesMaxY, -1, -1, false);
            points.Add(UtilGraphics.DrawLine(new Point(1, 0), new Point(1, this._gesMaxY)));
            this.ThinOut(points, 0.35f);
            this.Apply(points, Landscape.Water);

            points = new FastArrayList_Point(this._gesMaxY, -1, -1, false);
            points.Add(UtilGraphics.DrawLine(new Point(this._gesMaxX - 1, 0), new Point(this._gesMaxX - 1, this._gesMaxY)));
            this.ThinOut(points, 0.35f);
            this.Apply(points, Landscape.Water);
        }

        /// <summary>
        /// Same treatment for the top and bottom rows: the outer rows are solid water and the next
        /// rows inward keep about 35 percent of their water cells.
        /// </summary>
        private void AddHorizontalBorders()
        {
            this._matrix.Reset();
            this.DrawLine(new Point(0, 0), new Point(this._gesMaxX, 0), Landscape.Water);
            this.DrawLine(new Point(0, this._gesMaxY), new Point(this._gesMaxX, this._gesMaxY), Landscape.Water);

            FastArrayList_Point points = new FastArrayList_Point(this._gesMaxX, -1, -1, false);
            points.Add(UtilGraphics.DrawLine(new Point(0, 1), new Point(this._gesMaxX, 1)));
            this.ThinOut(points, 0.35f);
            this.Apply(points, Landscape.Water);

            points = new FastArrayList_Point(this._gesMaxX, -1, -1, false);
            points.Add(UtilGraphics.DrawLine(new Point(0, this._gesMaxY - 1), new Point(this._gesMaxX, this._gesMaxY - 1)));
            this.ThinOut(points, 0.35f);
            this.Apply(points, Landscape.Water);
        }

        /// <summary>
        /// Reserves circular water areas for map images: four near the west, east, north and south
        /// edges and then further ones at random spots until the water quota is met or the
        /// allowance runs out.
        /// </summary>
        private void CreateRectangleImages()
        {
            this._rectangleImages.Clear();
            Point start = new Point(0, 0);
            Point startinpixels = this._calculator.GetMiddelpuntMap(start);

            int step = 0;
            int x_step_inpix = 0;
            int y_step_inpix = 0;
            // Finds the smallest step for which 2 * step columns and step rows both span at least
            // SizeMax_Images_Map in pixels; step then serves as the image radius in cells and as
            // the margin from the borders.
            while ((x_step_inpix < UtilConstants.SizeMax_Images_Map.Width) || (y_step_inpix < UtilConstants.SizeMax_Images_Map.Height))
            {
                step++;
                Point stepPoint = new Point(step * 2, 0);
                Point stepPointinpixels = this._calculator.GetMiddelpuntMap(stepPoint);

                x_step_inpix = stepPointinpixels.X - startinpixels.X;

                stepPoint = new Point(0, step);
                stepPointinpixels = this._calculator.GetMiddelpuntMap(stepPoint);
                y_step_inpix = stepPointinpixels.Y - startinpixels.Y;
            }

            // Share of the grid reserved for water, which sets how many images are tried. Example:
            // 3000 water cells out of 4096 gives 0.73, and Math.Round(14.6) makes the allowance
            // 15.
            float percWater = (float)this._maxWater / (float)((this._gesMaxX + 1) * (this._gesMaxY + 1));
            int size = (int)System.Math.Round((float)percWater * 20);

            int minimumDistToBorder = step;
            int borderMargin = (int)System.Math.Ceiling((float)step / 2);

            // Each of the four edge images uses up one unit of the allowance whether or not it is
            // placed.
            size--;
            Point locati = new Point(minimumDistToBorder, this._random.Next(borderMargin, this._gesMaxY + 1 - borderMargin));
            this.TryAddRectangleImage(locati, step, Belmebex.Map.RectangleImage.LocationType.West);
            size--;
            locati = new Point(this._gesMaxX - minimumDistToBorder, this._random.Next(borderMargin, this._gesMaxY + 1 - borderMargin));
            this.TryAddRectangleImage(locati, step, Belmebex.Map.RectangleImage.LocationType.East);
            size--;
            locati = new Point(this._random.Next(minimumDistToBorder, this._gesMaxX + 1 - minimumDistToBorder), borderMargin);
            this.TryAddRectangleImage(locati, step, Belmebex.Map.RectangleImage.LocationType.North);
            size--;
            locati = new Point(this._random.Next(minimumDistToBorder, this._gesMaxX + 1 - minimumDistToBorder), this._gesMaxY - borderMargin);
            this.TryAddRectangleImage(locati, step, Belmebex.Map.RectangleImage.LocationType.South);

            // Further images are tried only while water is still below its quota.
            while ((this._countGES[(int)Landscape.Water] < this._maxWater) && (size > 0))
            {
                size--;
                locati = new Point(this._random.Next(minimumDistToBorder, this._gesMaxX + 1 - minimumDistToBorder), this._random.Next(borderMargin, this._gesMaxY + 1 - borderMargin));
                this.TryAddRectangleImage(locati, step, Belmebex.Map.RectangleImage.LocationType.None);
            }
        }

        /// <summary>
        /// Claims center and every ring up to radius as water through ModifyGE, and returns false
        /// at the first cell that does not end up water, leaving the cells written so far in place.
        /// A cell that was already water counts as success; territory or a full water quota makes
        /// it fail.
        /// </summary>
        private bool FillWaterArea(Point center, int radius)
        {
            this.ModifyGE(center, Landscape.Water);
            // Checks the cell itself, since ModifyGE also fails when the cell was already water,
            // which is accepted here.
            if (this._ges[center.X, center.Y]._landscape != Landscape.Water)
                return false;

            for (int i = 1; i <= radius; i++)
            {
                FastArrayList_Point grids = this._calculator.GetSurroundingLineGrid(center, i, false, false, true);

                for (int j = 0; j < grids.Count; j++)
                {
                    Point p2 = grids[j];

                    this.ModifyGE(p2, Landscape.Water);
                    if (this._ges[p2.X, p2.Y]._landscape != Landscape.Water)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Adds an image only if its whole water area could be claimed and its center is not too
        /// close to an existing image's center.
        /// </summary>
        private void TryAddRectangleImage(Point center, int radius, Belmebex.Map.RectangleImage.LocationType location)
        {
            if (this.FillWaterArea(center, radius))
            {
                // Spacing box: for radius 3 a new center is rejected when it lies within 6 columns
                // and 3 rows of an existing center, as x = 7 and y = 4 with strict comparisons.
                int x = radius * 2 + 1;
                int y = radius + 1;
                bool add = true;

                for (int i = 0; i < this._rectangleImages.Count; i++)
                {
                    var c = this._rectangleImages[i];
                    Point p = c.GECenter;

                    if ((System.Math.Abs(p.X - center.X) < x) && (System.Math.Abs(p.Y - center.Y) < y))
                    {
                        add = false;
                        break;
                    }
                }

                if (add)
                {
                    // The new image receives an index from the container's IndexGenerator and is
                    // kept in _rectangleImages.
                    Belmebex.Map.RectangleImage.Base rect = new Belmebex.Map.RectangleImage.Base(this._mapObjects.IndexGenerator.RequestIndex(typeof(Belmebex.Map.RectangleImage.Base)), this._mapObjects);
                    rect.GECenter = center;
                    rect.PixelCenter = this._calculator.GetMiddelpuntMap(center);
                    rect.Location = location;
                    rect.Radius = radius;

                    this._rectangleImages.Add(rect);
                }
            }
        }

        /// <summary>
        /// Measures each image's distance to territory in four directions and assigns image types:
        /// the south-edge image becomes the compass rose, then about a third of the other images
        /// become sea creatures, and the rest become ships.
        /// </summary>
        private void AssignImageTypes()
        {
            // One quota per ImageType value, indexed by the enum's integer value.
            int[] imageCount = new int[System.Enum.GetValues(typeof(Belmebex.Map.RectangleImage.ImageType)).Length];

            int count = this._rectangleImages.Count;
            imageCount[(int)Belmebex.Map.RectangleImage.ImageType.Loxodrome] = 0;
            imageCount[(int)Belmebex.Map.RectangleImage.ImageType.CompassRose] = 1;
            count--;
            imageCount[(int)Belmebex.Map.RectangleImage.ImageType.None] = 0;
            // Example: 10 images leave count 9 after the compass rose, so Math.Round(3.0) gives 3
            // sea creatures; ships have no limit.
            imageCount[(int)Belmebex.Map.RectangleImage.ImageType.SeaCreature] = (int)System.Math.Round((float)count / 3);
            imageCount[(int)Belmebex.Map.RectangleImage.ImageType.SeaShip] = int.MaxValue;

            FastArrayList_Int32 fai = new FastArrayList_Int32(false);
            for (int i = 0; i < 6; i++)
            {
                fai.Add(i);
            }

            foreach (var rect in this._rectangleImages)
            {
                // The four directions step one cell at a time along x or y and are stored by
                // GridType index.
                rect.Direction_GEDistanceToTerr[(int)Belmebex.Map.GridType.Hex_East] = this.DistanceToTerritory(rect.GECenter, 1, 0);
                rect.Direction_GEDistanceToTerr[(int)Belmebex.Map.GridType.Hex_North] = this.DistanceToTerritory(rect.GECenter, 0, -1);
                rect.Direction_GEDistanceToTerr[(int)Belmebex.Map.GridType.Hex_South] = this.DistanceToTerritory(rect.GECenter, 0, 1);
                rect.Direction_GEDistanceToTerr[(int)Belmebex.Map.GridType.Hex_West] = this.DistanceToTerritory(rect.GECenter, -1, 0);

                // CreateRectangleImages places at most one South image, so at most one compass
                // rose is assigned.
                if (rect.Location == Belmebex.Map.RectangleImage.LocationType.South)
                {
                    rect.ImageType = Belmebex.Map.RectangleImage.ImageType.CompassRose;
                    imageCount[(int)Belmebex.Map.RectangleImage.ImageType.CompassRose]--;
                }
                else if (imageCount[(int)Belmebex.Map.RectangleImage.ImageType.SeaCreature] > 0)
                {
                    rect.ImageType = Belmebex.Map.RectangleImage.ImageType.SeaCreature;
                    imageCount[(int)Belmebex.Map.RectangleImage.ImageType.SeaCreature]--;
                }
                else if (imageCount[(int)Belmebex.Map.RectangleImage.ImageType.SeaShip] > 0)
                {
                    rect.ImageType = Belmebex.Map.RectangleImage.ImageType.SeaShip;
                    imageCount[(int)Belmebex.Map.RectangleImage.ImageType.SeaShip]--;
                }
            }
        }

        /// <summary>
        /// True when land lies within sight in at least three directions and the average distance
        /// to it is less than the radius plus one. Example: distances 2, 3, 4 and int.MaxValue with
        /// radius 3 give three directions and an average of 3, which is less than 4.
        /// </summary>
        private bool IsSurroundedByLand(Belmebex.Map.RectangleImage.Base rect)
        {
            int numDirectionsWithLand = 0;
            int addedDirectionValues = 0;
            float avgDirectionValues = 0;

            foreach (Belmebex.Map.RectangleImage.LocationType direction in System.Enum.GetValues(typeof(Belmebex.Map.RectangleImage.LocationType)))
            {
                if (direction != Belmebex.Map.RectangleImage.LocationType.None)
                {
                    // int.MaxValue marks a direction where DistanceToTerritory reached the grid
                    // edge without finding land.
                    if (rect.Direction_GEDistanceToTerr[(int)direction] != int.MaxValue)
                    {
                        numDirectionsWithLand++;
                        addedDirectionValues += rect.Direction_GEDistanceToTerr[(int)direction];
                    }
                }
            }
            if (numDirectionsWithLand > 0)
                avgDirectionValues = (float)addedDirectionValues / (float)numDirectionsWithLand;

            // Fewer than three directions with land always yields false, whatever the average.
            if (numDirectionsWithLand < 3)
                return false;

            return avgDirectionValues < rect.Radius + 1;
        }

        /// <summary>
        /// Steps from from by (dx, dy) and returns the step count at the first territory cell, or
        /// int.MaxValue if it leaves the grid or runs past the longer grid side first. Step 0
        /// checks from itself, so a territory start returns 0.
        /// </summary>
        private int DistanceToTerritory(Point from, int dx, int dy)
        {
            int max = this._gesMaxX > this._gesMaxY ? this._gesMaxX : this._gesMaxY;
            for (int i = 0; i <= max; i++)
            {
                Point p = new Point(from.X + dx * i, from.Y + dy * i);

                if (this.IsGEWithinBounds(p))
                {
                    if (this._ges[p.X, p.Y]._landscape == Landscape.Territory)
                        return i;
                }
                else
                    return int.MaxValue;
            }
            return int.MaxValue;
        }

        /// <summary>
        /// Draws nested ellipse outlines, rotated by angle about center, from the maximum radii
        /// down to the minimum, which fills the shape ring by ring.
        /// </summary>
        private void DrawEllipseRings(Point center, int minRadiusX, int maxRadiusX, int minRadiusY, int maxRadiusY, Landscape landscape, int angle)
        {
            int x = maxRadiusX;
            int y = maxRadiusY;
            // Both radii drop by one per ring; if one reaches its minimum first it stays there
            // while the other keeps shrinking. Example: x 5..1 and y 2..1 draw (5,2), (4,1),
            // (3,1), (2,1) and (1,1), then stop.
            while (x >= minRadiusX && y >= minRadiusY)
            {
                System.Collections.Generic.List<Point> circle = UtilGraphics.DrawEllipse(center.X, center.Y, x, y);
                this._matrix.Reset();
                // Reset and set for each ring, since the earlier rings leave their transform in
                // _matrix.
                this._matrix.RotateAt((float)angle, center, MatrixOrder.Append);
                this.Apply(circle, landscape);

                x--;
                y--;
                if (x < minRadiusX && y >= minRadiusY)
                    x = minRadiusX;

                if (y < minRadiusY && x >= minRadiusX)
                    y = minRadiusY;


            }
        }

        /// <summary>
        /// Solid version that shrinks both radii down to 1.
        /// </summary>
        private void DrawEllipseRings(Point center, int radiusX, int radiusY, Landscape landscape, int angle)
        {
            this.DrawEllipseRings(center, 1, radiusX, 1, radiusY, landscape, angle);
        }

        /// <summary>
        /// Draws only an outline, as territory, with about keepFraction of its points left after
        /// random thinning, so the ring is broken into scattered cells.
        /// </summary>
        private void DrawScatteredEllipse(Point center, int radiusX, int radiusY, float keepFraction)
        {
            System.Collections.Generic.List<Point> ellips = UtilGraphics.DrawEllipse(center.X, center.Y, radiusX, radiusY);

            this.ThinOut(ellips, keepFraction);
            this.Apply(ellips, Landscape.Territory);
        }

        /// <summary>
        /// Draws one ellipse outline; one time in four it is thinned, keeping 70 to 99 percent of
        /// its points. Points go through the current _matrix.
        /// </summary>
        private void DrawIsland(Point center, int radiusX, int radiusY, Landscape landscape)
        {
            System.Collections.Generic.List<Point> ellips = UtilGraphics.DrawEllipse(center.X, center.Y, radiusX, radiusY);

            if (this._random.Next(0, 4) == 0)
            {
                float p = this._random.Next(70, 100) / 100f;
                this.ThinOut(ellips, p);
            }
            this.Apply(ellips, landscape);
        }

        /// <summary>
        /// Draws shrinking territory rings from randomly chosen outer radii, then further rings
        /// inside as water, giving a land ring around an inner lagoon. Needs _gesMaxX of at least
        /// 12 so that the range for partsForward is valid.
        /// </summary>
        private void DrawIsland(Point center, int minRadiusX, int maxRadiusX, int minRadiusY, int maxRadiusY)
        {

            int i = this._random.Next(minRadiusX, maxRadiusX + 1);
            int j = this._random.Next(minRadiusY, maxRadiusY + 1);

            // Example: _gesMaxX 63 gives 63 / 12 = 5, so 1..4 territory rings and 0..4 water
            // rings.
            int partsForward = this._random.Next(1, this._gesMaxX / 12);
            int partsBackward = this._random.Next(0, this._gesMaxX / 12);

            for (int k = 0; k < partsForward; k++)
            {
                this.DrawIsland(center, i, j, Landscape.Territory);

                i--;
                j--;
            }

            // Continues from the radii where the territory rings stopped, so the water rings sit
            // inside the land.
            for (int k = 0; k < partsBackward; k++)
            {
                this.DrawIsland(center, i, j, Landscape.Water);
                i--;
                j--;
            }


            // One time in four the center cell is set to territory as well.
            if (this._random.Next(0, 4) == 0)
                this.ModifyGE(center, Landscape.Territory);

        }

        /// <summary>
        /// Draws islands at the same center with radii stepping from the minimums to the maximums.
        /// </summary>
        private void DrawIslands(Point center, int minRadiusX, int maxRadiusX, int minRadiusY, int maxRadiusY)
        {

            // Random.Next(2, 3) always yields 2, so there are two islands, at the minimum and at
            // the maximum radii; the call still advances _random.
            int parts = this._random.Next(2, 3);

            // Example: radii 8..20 with two parts give a step of 12 and islands of radius 8 and
            // 20.
            int stepI = (maxRadiusX - minRadiusX) / (parts - 1);
            int stepJ = (maxRadiusY - minRadiusY) / (parts - 1);

            int i = minRadiusX;
            int j = minRadiusY;



            for (int k = 0; k < parts; k++)
            {
                this.DrawIsland(center, i, i, j, j);

                i += stepI;
                j += stepJ;
            }



        }

        /// <summary>
        /// Draws count circle outlines, each later center pulled into contact with earlier circles,
        /// so the circles form a chain of touching rings.
        /// </summary>
        private void DrawConnectedCircles(Point center, int radius, int count)
        {
            int partsize = 0;
            System.Collections.Generic.List<Circle> parts = new System.Collections.Generic.List<Circle>();

            do
            {
                this.DrawIsland(center, radius, radius, Landscape.Territory);
                partsize++;

                parts.Add(new Circle() { Center = center, RadiusMajor = radius, RadiusMinor = radius });

                // The next circle starts at a random spot with a radius between a fifth and a
                // third of the width.
                center = new Point(this._random.Next(0, this._gesMaxX), this._random.Next(0, this._gesMaxY));
                radius = this._random.Next(this._gesMaxX / 5, this._gesMaxX / 3);

                // For each earlier circle in turn, moves the new center along the line from that
                // circle's center to a distance equal to the sum of both radii; a later circle's
                // adjustment can undo an earlier one, so only the last is certain.
                for (int i = 0; i < parts.Count; i++)
                {
                    Circle FromPart = parts[i];

                    double a = UtilGraphics.CalcDistance(FromPart.Center, center);
                    double b = FromPart.RadiusMajor + radius;

                    // Example: an earlier circle at (10,10) with radius 5 and a new center (30,10)
                    // with radius 6 give a = 20 and b = 11, so x becomes 20 * 11 / 20 + 10 = 21.
                    center.X = (int)((center.X - FromPart.Center.X) * b / a) + FromPart.Center.X;
                    center.Y = (int)((center.Y - FromPart.Center.Y) * b / a) + FromPart.Center.Y;
                }
            } while (partsize < count);
        }


        /// <summary>
        /// Builds rays from center to tip rotated by equal whole-degree steps. Example: 7 rays give
        /// 51 degree steps, ending at 306 degrees rather than a full turn.
        /// </summary>
        private FastArrayList_Point CreateStar(Point center, Point tip, int rays, float remaining)
        {
            FastArrayList_Point rs = new FastArrayList_Point();

            int changerot_deg = 360 / rays;
            int rot_deg = 0;
            for (int i = 0; i < rays; i++)
            {
                this._matrix.Reset();
                this._matrix.RotateAt(rot_deg, center, MatrixOrder.Append);

                Point nq = UtilGraphics.TransformPoint(tip, this._matrix);


                Point[] lineremainder = UtilGraphics.DrawLine(center, nq);

                // For remaining below 1, drops the first total_r points of each ray array and
                // keeps the rest. Example: a ray of 11 points with remaining 0.6 gives total_r 6
                // and keeps the last 5 points.
                if (remaining < 1)
                {
                    int total_r = (int)System.Math.Round(lineremainder.GetUpperBound(0) * remaining);
                    int length = lineremainder.GetUpperBound(0) - total_r + 1;

                    Point[] result = new Point[length];
                    Array.Copy(lineremainder, total_r, result, 0, length);
                    rs.Add(result);
                }
                else
                {
                    rs.Add(lineremainder);
                }

                rot_deg += changerot_deg;
            }

            return rs;
        }

        /// <summary>
        /// Draws a star of minRays..maxRays rays as territory, which may be shortened or thinned,
        /// then stamps it up to maxThickness - 1 more times, one row lower.
        /// </summary>
        private void DrawStar(Point center, Point tip, int minRays, int maxRays, float shortenChance, int maxThickness)
        {
            int size_forward = this._random.Next(minRays, maxRays + 1);

            float totalremaining = 1.0f;
            // With shortenChance probability, remaining becomes 0.5..0.89, cutting that share from
            // the start of each ray.
            if (this._random.Next(0, 100) < (int)(shortenChance * 100))
                totalremaining = (this._random.Next(50, 90) / 100f);

            FastArrayList_Point lines = this.CreateStar(center, tip, size_forward, totalremaining);

            // One time in five the rays are thinned to 40 to 99 percent of their points.
            if (this._random.Next(0, 5) == 0)
            {
                this.ThinOut(lines, this._random.Next(40, 100) / 100f);

            }

            this._matrix.Reset();
            this.Apply(lines, Landscape.Territory);

            // size_backward is 1..maxThickness, so the loop below adds size_backward - 1 extra
            // passes.
            int size_backward = this._random.Next(1, maxThickness + 1);
            for (int i = 1; i < size_backward; i++)
            {
                this._matrix.Reset();
                this._matrix.Translate(0, 1, MatrixOrder.Append);
                this.Apply(lines, Landscape.Territory);
            }
        }

        /// <summary>
        /// Draws minRays..maxRays thick main rays from center toward a random empty point in
        /// target, then a smaller star at the end of each ray, whose spread depends on the main
        /// ray's length.
        /// </summary>
        private void DrawStarWithBranches(Point center, Rectangle target, int minRays, int maxRays, int minBranchRays, int maxBranchRays, int maxBrushSize, int maxBranchThickness)
        {
            int points = this._random.Next(minRays, maxRays + 1);
            // The tip sets both the length and the starting angle of every main ray.
            Point tip = this.FindEmptyPoint(target, false);
            int distance = (int)UtilGraphics.CalcDistance(center, tip);

            // Number of stamps per main ray, which sets its thickness.
            int brushsize = this._random.Next(1, maxBrushSize + 1);
            int changerot_deg = 360 / points;
            int rot_deg = 0;
            for (int i = 0; i < points; i++)
            {
                this._matrix.Reset();
                this._matrix.RotateAt(rot_deg, center, MatrixOrder.Append);

                Point nr = UtilGraphics.TransformPoint(tip, this._matrix);

                Point[] lin = UtilGraphics.DrawLine(center, nr);

                this._matrix.Reset();

                // Apply moves lin in place, so each later pass, with its one-row translation,
                // lands one row further down than the pass before.
                for (int b = 0; b < brushsize; b++)
                {
                    this.Apply(lin, Landscape.Territory);
                    this._matrix.Reset();
                    this._matrix.Translate(0, 1, MatrixOrder.Append);
                }

                // The branch star's tip lies within a third of the main ray's length of the ray
                // end, in both x and y.
                this.DrawStar(nr, new Point(this._random.Next(nr.X - (distance / 3), nr.X + (distance / 3)), this._random.Next(nr.Y - (distance / 3), nr.Y + (distance / 3))), minBranchRays, maxBranchRays, 0.2f, this._random.Next(1, maxBranchThickness + 1));


                rot_deg += changerot_deg;
            }



        }

        /// <summary>
        /// Samples a sine curve into length + 1 points at x = 0..length, covering startCycle to
        /// endCycle full turns, with y truncated to int. Example: length 4, amplitude 10 and 0..1
        /// give y values 0, 10, 0, -10, 0.
        /// </summary>
        private FastArrayList_Point CreateSine(int length, int amplitude, float startCycle, float endCycle)
        {
            FastArrayList_Point rs = new FastArrayList_Point();

            double startrad = (2 * System.Math.PI) * startCycle;
            double endrad = (2 * System.Math.PI) * endCycle;

            // Splits the angle range into length equal steps, so the last point lands on endrad.
            double stepsize_rad = (endrad - startrad) / length;
            double rad = startrad;
            for (int i = 0; i <= length; i++)
            {
                rs.Add(new Point(i, (int)(System.Math.Sin(rad) * amplitude)));
                rad += stepsize_rad;
            }
            return rs;
        }

        /// <summary>
        /// Lays a sine curve along the line from from to to and thickens it with Extrude by
        /// minThickness..maxThickness copies.
        /// </summary>
        private void DrawSine(Point from, Point to, int amplitude, float startCycle, float endCycle, int minThickness, int maxThickness, Landscape landscape)
        {
            // Curve length in cells equals the rounded distance between the two points.
            int length = (int)System.Math.Round(UtilGraphics.CalcDistance(from, to));

            FastArrayList_Point sine = this.CreateSine(length, amplitude, startCycle, endCycle);

            if (this._random.Next(0, 4) == 0)
            {
                float p = this._random.Next(70, 100) / 100f;
                this.ThinOut(sine, p);
            }

            this._matrix.Reset();
            // Rotates the horizontal curve to the angle between from-to and the positive x axis,
            // then moves it to from.
            this._matrix.Rotate(UtilGraphics.CalcAngleDegrees_ClockWise_FromP0P1_ToP0P2(from, to, new Point(from.X + 1, from.Y)), MatrixOrder.Append);
            this._matrix.Translate(from.X, from.Y, MatrixOrder.Append);

            Point[] sineremainder = sine.ToArray(false);
            // The points are transformed here once, and Extrude then moves them further through
            // its own matrix.
            this._matrix.TransformPoints(sineremainder);

            int size = this._random.Next(minThickness, maxThickness + 1);

            this.Extrude(from, to, sineremainder, landscape, size);
        }

        /// <summary>
        /// Picks a random phase so the curve runs from 0..0.49 to 1..1.49 cycles, roughly one full
        /// wave.
        /// </summary>
        private void DrawSine(Point from, Point to, int amplitude, int maxThickness, Landscape landscape)
        {
            float up = (this._random.Next(0, 50) / 100f);
            float down = (this._random.Next(100, 150) / 100f);

            this.DrawSine(from, to, amplitude, up, down, 1, maxThickness, landscape);
        }

        /// <summary>
        /// Stacks up to three bands along the same wave from the same start: an optional water
        /// band, a wider territory band and an optional wider water band. Each band starts at from,
        /// so only its extra width beyond the previous band's cells is left for it to claim.
        /// </summary>
        private void DrawSineBand(Point from, Point to, float waterChance)
        {
            float up = (this._random.Next(0, 50) / 100f);
            float down = (this._random.Next(100, 150) / 100f);
            int length = (int)System.Math.Round(UtilGraphics.CalcDistance(from, to));
            // Amplitude scales with length. Example: length 40 and a divisor of 5 give 9.
            int pixsizeforindividual = 1 + (length / this._random.Next(2, 15));

            int minsize = 0;

            // Each water band appears with waterChance probability, tested separately before and
            // after the territory band.
            if (this._random.Next(0, 100) < (int)(waterChance * 100))
            {
                minsize += this._random.Next(1, this._gesMaxX / 9 + 1);
                this.DrawSine(from, to, pixsizeforindividual, up, down, minsize, minsize, Landscape.Water);
            }

            // minsize keeps growing, so each band is at least one copy wider than all bands before
            // it.
            minsize += this._random.Next(1, this._gesMaxX / 9 + 1);
            this.DrawSine(from, to, pixsizeforindividual, up, down, minsize, minsize, Landscape.Territory);

            if (this._random.Next(0, 100) < (int)(waterChance * 100))
            {
                minsize += this._random.Next(1, this._gesMaxX / 9 + 1);
                this.DrawSine(from, to, pixsizeforindividual, up, down, minsize, minsize, Landscape.Water);
            }
        }

        /// <summary>
        /// Grows territory by amount cells, up to _maxTerritory, each time picking a random seed
        /// and turning one of its empty neighbours at random into territory, which gives irregular
        /// outlines.
        /// </summary>
        private void GrowTerritory(int amount)
        {
            int totalsize = this._countGES[(int)Landscape.Territory] + amount;
            if (totalsize > this._maxTerritory)
                totalsize = this._maxTerritory;

            while (this._countGES[(int)Landscape.Territory] < totalsize)
            {
                Point p;
                // With no seeds left, an empty cell anywhere becomes a new seed; if the grid has
                // no empty cell the growth stops.
                if (this._territoryGEs.Count == 0)
                {
                    p = this.FindEmptyPoint(new Rectangle(0, 0, this._gesMaxX + 1, this._gesMaxY + 1), false);
                    if (p == UtilConstants.EmptyPoint)
                        break;

                    this.ModifyGE(p, Landscape.Territory);
                }

                int Seed = this._random.Next(0, this._territoryGEs.Count);
                FastArrayList_Point arr = this.GetEmptyNeighbours(this._territoryGEs[Seed]);

                // A seed without empty neighbours can no longer grow and is dropped from the list.
                if (arr.Count == 0)
                    this._territoryGEs.RemoveAt(Seed);
                else
                {
                    int Target = this._random.Next(0, arr.Count);
                    this.ModifyGE(arr[Target], Landscape.Territory);
                }
            }
        }

        /// <summary>
        /// Like GrowTerritory, but of a seed's empty neighbours it takes the one with the most
        /// territory around it, so shapes fill in and stay rounded; ties go to the first one found.
        /// Stops when the seeds run out.
        /// </summary>
        private void GrowTerritoryCompact(int amount)
        {
            int totalsize = this._countGES[(int)Landscape.Territory] + amount;
            if (totalsize > this._maxTerritory)
                totalsize = this._maxTerritory;

            while (this._countGES[(int)Landscape.Territory] < totalsize && this._territoryGEs.Count > 0)
            {
                int Seed = this._random.Next(0, this._territoryGEs.Count);
                FastArrayList_Point arr = this.GetEmptyNeighbours(this._territoryGEs[Seed]);

                if (arr.Count == 0)
                    this._territoryGEs.RemoveAt(Seed);
                else
                {
                    // Any neighbour has a count of 0 or more, so one is always chosen.
                    int highest = -1;
                    Point working = UtilConstants.EmptyPoint;

                    for (int i = 0; i < arr.Count; i++)
                    {
                        Point p = arr[i];
                        int val = this._territoryNeighbours[p.X, p.Y];

                        if (val > highest)
                        {
                            highest = val;
                            working = p;
                        }
                    }

                    this.ModifyGE(working, Landscape.Territory);
                }
            }
        }

        /// <summary>
        /// Compact growth that takes seeds only from an index window of _territoryGEs between
        /// minFraction and maxFraction of its length. Example: 50 seeds with 0.2 and 0.6 give
        /// indices 10..29.
        /// </summary>
        private void GrowTerritoryCompact(int amount, float minFraction, float maxFraction)
        {
            int totalsize = this._countGES[(int)Landscape.Territory] + amount;
            if (totalsize > this._maxTerritory)
                totalsize = this._maxTerritory;

            while (this._countGES[(int)Landscape.Territory] < totalsize && this._territoryGEs.Count > 0)
            {
                int count = this._territoryGEs.Count;

                int min = (int)(count * minFraction);
                int max = (int)System.Math.Round(count * maxFraction);

                if (max > count)
                    max = count;

                // An empty window, as with 3 seeds, 0.1 and 0.2, where both ends round to 0,
                // widens to the whole list.
                if (min == max)
                {
                    min = 0;
                    max = count;
                }

                int Seed = this._random.Next(min, max);
                FastArrayList_Point arr = this.GetEmptyNeighbours(this._territoryGEs[Seed]);

                if (arr.Count == 0)
                    this._territoryGEs.RemoveAt(Seed);
                else
                {
                    int highest = -1;
                    Point working = UtilConstants.EmptyPoint;

                    for (int i = 0; i < arr.Count; i++)
                    {
                        Point p = arr[i];
                        int val = this._territoryNeighbours[p.X, p.Y];

                        if (val > highest)
                        {
                            highest = val;
                            working = p;
                        }
                    }

                    this.ModifyGE(working, Landscape.Territory);
                }
            }
        }

        /// <summary>
        /// Grows any landscape outward from seeds by amount cells; each new cell joins seeds, and
        /// seeds without empty neighbours are removed, so the caller's list changes.
        /// </summary>
        private void GrowFrom(FastArrayList_Point seeds, int amount, Landscape landscape)
        {
            int totalsize = this._countGES[(int)landscape] + amount;


            while (this._countGES[(int)landscape] < totalsize && seeds.Count > 0)
            {
                int Seed = this._random.Next(0, seeds.Count);
                FastArrayList_Point arr = this.GetEmptyNeighbours(seeds[Seed]);
                if (arr.Count == 0)
                    seeds.RemoveAt(Seed);
                else
                {
                    int x = this._random.Next(0, arr.Count);
                    // Only cells ModifyGE actually wrote become new seeds.
                    if (this.ModifyGE(arr[x], landscape))
                        seeds.Add(arr[x]);
                }
            }
        }

        /// <summary>
        /// Returns the ring-1 cells around ge that are still Empty.
        /// </summary>
        private FastArrayList_Point GetEmptyNeighbours(Point ge)
        {
            FastArrayList_Point rs = new FastArrayList_Point(4, -1, -1, false);
            FastArrayList_Point fast = this._calculator.GetSurroundingLineGrid(ge, 1, false, false, true);
            for (int i = 0; i < fast.Count; i++)
            {
                Point p2 = fast[i];
                if (this._ges[p2.X, p2.Y]._landscape == Landscape.Empty)
                    rs.Add(p2);
            }
            return rs;
        }

        /// <summary>
        /// Turns every remaining Empty cell into water with ModifyGE_NoCheck, which sidesteps the
        /// water quota so that no cell stays empty.
        /// </summary>
        private void FillEmptyWithWater(int amount)
        {
            for (int i = 0; i <= this._gesMaxX; i++)
            {
                for (int j = 0; j <= this._gesMaxY; j++)
                {
                    if (this._ges[i, j]._landscape == Landscape.Empty)
                    {
                        Point p = new Point(i, j);
                        this.ModifyGE_NoCheck(p, Landscape.Water);
                    }
                }
            }
        }

        /// <summary>
        /// Cuts long straight edges in four passes, by left, right, top and bottom neighbour,
        /// turning territory cells into water along runs that exceed the limit. Outer rows and
        /// columns are skipped, so the neighbour checked is always inside the grid.
        /// </summary>
        private void BreakUpLongRuns(int maxHorizontal, int maxVertical)
        {
            int startdir = -1;
            // Each column is scanned top to bottom; a found run is handled and the scan resumes
            // after its end.
            for (int i = 1; i < this._gesMaxX; i++)
            {
                for (int j = 0; j <= this._gesMaxY; )
                {
                    Point p = new Point(i, j);
                    Point p2 = this.FindRunEnd(p, startdir, 0, 0, 1, i, this._gesMaxY);

                    if (p2 == UtilConstants.EmptyPoint)
                    {
                        j++;
                    }
                    else
                    {
                        // Example: a run from y 4 to y 10 is 7 cells; with a limit of 3, 4 cuts
                        // are made.
                        int size = p2.Y - p.Y + 1;
                        if (size > maxVertical)
                        {
                            int overpix = size - maxVertical;
                            this.CutRun(p, p2, 0, 1, overpix);
                        }
                        j = p2.Y + 1;
                    }
                }
            }

            // Same scan, checking the right neighbour instead.
            startdir = 1;
            for (int i = this._gesMaxX - 1; i > 0; i--)
            {
                for (int j = 0; j <= this._gesMaxY; )
                {
                    Point p = new Point(i, j);
                    Point p2 = this.FindRunEnd(p, startdir, 0, 0, 1, i, this._gesMaxY);

                    if (p2 == UtilConstants.EmptyPoint)
                    {
                        j++;
                    }
                    else
                    {
                        int size = p2.Y - p.Y + 1;
                        if (size > maxVertical)
                        {
                            int overpix = size - maxVertical;
                            this.CutRun(p, p2, 0, 1, overpix);
                        }
                        j = p2.Y + 1;
                    }
                }
            }

            // Rows scanned left to right, checking the cell above.
            startdir = -1;
            for (int j = 1; j < this._gesMaxY; j++)
            {
                for (int i = 0; i <= this._gesMaxX; )
                {
                    Point p = new Point(i, j);
                    Point p2 = this.FindRunEnd(p, 0, startdir, 1, 0, this._gesMaxX, j);

                    if (p2 == UtilConstants.EmptyPoint)
                    {
                        i++;
                    }
                    else
                    {
                        int size = p2.X - p.X + 1;
                        if (size > maxHorizontal)
                        {
                            int overpix = size - maxVertical;
                            this.CutRun(p, p2, 1, 0, overpix);
                        }
                        i = p2.X + 1;
                    }
                }
            }

            // Rows again, checking the cell below.
            startdir = 1;
            for (int j = this._gesMaxY - 1; j > 0; j--)
            {
                for (int i = 0; i <= this._gesMaxX; )
                {
                    Point p = new Point(i, j);
                    Point p2 = this.FindRunEnd(p, 0, startdir, 1, 0, this._gesMaxX, j);

                    if (p2 == UtilConstants.EmptyPoint)
                    {
                        i++;
                    }
                    else
                    {
                        int size = p2.X - p.X + 1;
                        if (size > maxHorizontal)
                        {
                            int overpix = size - maxVertical;
                            this.CutRun(p, p2, 1, 0, overpix);
                        }
                        i = p2.X + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Walks from start by (stepX, stepY) and returns the last cell of a run of non-water cells
        /// whose neighbour at (checkDX, checkDY) is not territory, so the run is an exposed edge.
        /// Returns EmptyPoint if start itself ends the run.
        /// </summary>
        private Point FindRunEnd(Point start, int checkDX, int checkDY, int stepX, int stepY, int maxX, int maxY)
        {
            Point p = UtilConstants.EmptyPoint;
            Point p2 = start;
            while (p2.X <= maxX && p2.Y <= maxY)
            {
                // Water ends the run, as does a neighbour on the checked side being territory.
                if (this._ges[p2.X, p2.Y]._landscape == Landscape.Water)
                    return p;


                Point p3 = new Point(p2.X + checkDX, p2.Y + checkDY);
                if (this._ges[p3.X, p3.Y]._landscape == Landscape.Territory)
                    return p;

                p = p2;
                p2 = new Point(p2.X + stepX, p2.Y + stepY);

            }

            return p;
        }

        /// <summary>
        /// Turns territory cells between from and to into water at cuts places, spaced by weight so
        /// that cells near the middle are hit more often. Each cell weighs midval minus its
        /// Manhattan distance to the midpoint: five cells with the middle one as midpoint weigh 0,
        /// 1, 2, 1, 0.
        /// </summary>
        private void CutRun(Point from, Point to, int stepX, int stepY, int cuts)
        {
            Point p = UtilGraphics.GetPointBetweenPoints(from, to);
            // midval is the larger distance from either end to the midpoint, so the weights are 0
            // or above.
            int midval = UtilMisc.GetMaxVal(UtilGraphics.CalcDistance_Manhattan(from, p), UtilGraphics.CalcDistance_Manhattan(to, p));

            int total = 0;

            Point p2 = from;
            while (true)
            {
                // First pass totals the weights from from to to inclusive.
                total += (midval - UtilGraphics.CalcDistance_Manhattan(p2, p));


                if (p2 == to)
                    break;

                p2 = new Point(p2.X + stepX, p2.Y + stepY);
            }

            p2 = from;
            int workingval = (midval - UtilGraphics.CalcDistance_Manhattan(p2, p));


            while (true)
            {
                if (cuts == 0)
                    return;


                int workingval_extra = total - workingval;
                // Each cut advances by a random weight of up to an even share of the weight left;
                // the range starts at the current value, so a cut may repeat on the same cell.
                int Seed = this._random.Next(workingval, workingval + (workingval_extra / cuts) + 1);

                while (workingval < Seed)
                {
                    p2 = new Point(p2.X + stepX, p2.Y + stepY);
                    workingval += (midval - UtilGraphics.CalcDistance_Manhattan(p2, p));
                }

                cuts--;

                // Only territory is cut; empty cells in the run are left as they are.
                if (this._ges[p2.X, p2.Y]._landscape == Landscape.Territory)
                    this.ModifyGE_NoCheck(p2, Landscape.Water);
            }
        }

        /// <summary>
        /// Shears the map by shifting each row sideways by an amount that moves evenly from
        /// _shiftTop on row 0 to _shiftBottom on the last row. Example: _gesMaxX 63 and _gesMaxY 63
        /// give shifts of 32 on row 0 and -32 on row 63.
        /// </summary>
        private void SkewRows()
        {
            float increased = (float)(this._shiftBottom - this._shiftTop) / (float)(this._gesMaxY);
            float val = this._shiftTop;

            // One buffer serves every row, sized to a full row.
            Landscape[] store = new Landscape[this._gesMaxX + 1];

            for (int j = 0; j <= this._gesMaxY; j++)
            {
                this.ShiftRow(j, (int)System.Math.Round(val), store);
                val += increased;

            }
        }

        /// <summary>
        /// Shifts only the territory of one row: the row is copied to the buffer, overwritten with
        /// water, and each territory cell is written at its shifted column. Writing every cell
        /// leaves no empty cell in the row, and _territoryGEs and _territoryNeighbours are not
        /// updated here.
        /// </summary>
        private void ShiftRow(int row, int shift, Landscape[] buffer)
        {
            for (int i = 0; i <= this._gesMaxX; i++)
            {
                buffer[i] = this._ges[i, row]._landscape;
                this.ModifyGE_NoCheck(new Point(i, row), Landscape.Water);
            }


            for (int i = 0; i <= this._gesMaxX; i++)
            {
                if (buffer[i] == Landscape.Territory)
                {
                    int newi = i + shift;


                    // Wraps over columns 1..gesMaxX-1 so the water edge columns stay clear.
                    // Example: _gesMaxX 63 and column 50 shifted by 20 give 70, which wraps to 8.
                    if (newi <= 0)
                        newi += this._gesMaxX - 1;
                    if (newi >= this._gesMaxX)
                        newi -= this._gesMaxX - 1;


                    // The end point moves with its cell.
                    if (this._endGE.X == i && this._endGE.Y == row)
                    {
                        this._endGE = new Point(newi, row);
                    }



                    this.ModifyGE_NoCheck(new Point(newi, row), Landscape.Territory);
                }
            }

        }

        /// <summary>
        /// Places two water bands with falling density: a left one widest on the top row and a
        /// right one widest on the bottom row, where the skew will push land toward each side.
        /// Example: _shiftTop 32 makes the left band span columns 1..16 on row 0 and shrink to
        /// column 1 by the last row.
        /// </summary>
        private void AddSideWater(bool shifted)
        {

            AddSideWater(shifted, 1, this._shiftTop / 2, 0.9f, 0.1f, 1, 1, 0.1f, 0.1f);
            AddSideWater(shifted, this._gesMaxX - 1, this._gesMaxX - 1, 0.1f, 0.1f, this._gesMaxX + this._shiftBottom / 2, this._gesMaxX - 1, 0.1f, 0.9f);
        }

        /// <summary>
        /// Sweeps each row from beginpos to endpos, both moving linearly down the rows, and sets
        /// water with a chance that runs from up to down across the band. With shifted, each column
        /// is first moved back by the upcoming SkewRows shift, so that reserved cells, which block
        /// territory, end up at the intended column once only the territory is shifted.
        /// </summary>
        private void AddSideWater(bool shifted, int beginStart, int endStart, float upStart, float downStart, int beginEnd, int endEnd, float upEnd, float downEnd)
        {
            // A fresh UtilRandom with the same seed per call gives both sides the same sequence
            // and leaves _random unchanged.
            UtilRandom RandomWater = new UtilRandom(this._seed);

            float incri = (float)(beginEnd - beginStart) / (float)(this._gesMaxY);
            float incrj = (float)(endEnd - endStart) / (float)(this._gesMaxY);
            float incrup = (float)(upEnd - upStart) / (float)(this._gesMaxY);
            float incrdown = (float)(downEnd - downStart) / (float)(this._gesMaxY);

            float i = beginStart;
            float j = endStart;
            float up = upStart;
            float down = downStart;
            float increased = (float)(this._shiftBottom - this._shiftTop) / (float)(this._gesMaxY);
            float orgvalue = this._shiftTop;

            for (int row = 0; row <= this._gesMaxY; row++)
            {
                int beginpos = (int)System.Math.Round(i);
                int endpos = (int)System.Math.Round(j);

                // Step of the chance per column inside the band.
                float incr_insideperc = (float)(down - up) / (float)(endpos - beginpos);

                float perc = up;

                for (int k = beginpos; k <= endpos; k++)
                {
                    if (RandomWater.Next(0f, 1f) < perc)
                    {
                        if (shifted)
                        {
                            // Reverses the shift ShiftRow will apply to this row, using the same
                            // wrap over 1..gesMaxX-1.
                            int newk = k - (int)System.Math.Round(orgvalue);


                            if (newk <= 0)
                                newk += this._gesMaxX - 1;
                            if (newk >= this._gesMaxX)
                                newk -= this._gesMaxX - 1;

                            this.ModifyGE(new Point(newk, row), Landscape.Water);
                        }
                        else
                        {
                            // Without shifting, the cell is forced to water, except the end point.
                            if (this._endGE.X != k || this._endGE.Y != row)
                                this.ModifyGE_NoCheck(new Point(k, row), Landscape.Water);
                        }
                    }

                    perc += incr_insideperc;
                }

                i += incri;
                j += incrj;
                up += incrup;
                down += incrdown;

                orgvalue += increased;
            }
        }

        /// <summary>
        /// Simpler layout for the demo grid: water borders, one territory seed in each of some
        /// rectangles that hold no territory, then random growth up to the territory quota.
        /// </summary>
        internal void GenerateDemo()
        {
            this.AddVerticalBorders();
            this.AddHorizontalBorders();

            // randomstart is a half to a quarter of the remaining quota, and seeding stops once
            // that many are placed or the rectangles run out.
            int size = this._maxTerritory - this._countGES[(int)Landscape.Territory];
            int randomstart = size / _random.Next(2, 5);
            int totalsize = this._countGES[(int)Landscape.Territory] + randomstart;

            // 3 to 5 requested gives 4 or 6 rectangles.
            System.Collections.Generic.List<Rectangle> rs = this.DivideIntoRectangles(_random.Next(3, 6));
            while (this._countGES[(int)Landscape.Territory] < totalsize && rs.Count > 0)
            {
                int index = _random.Next(0, rs.Count);
                Rectangle r = rs[index];
                rs.RemoveAt(index);

                Point p = this.FindEmptyPoint(r, true);
                if (p != UtilConstants.EmptyPoint)
                    this.ModifyGE(p, Landscape.Territory);
            }


            // Grows the rest of the quota from the seeds just placed.
            totalsize = this._maxTerritory - this._countGES[(int)Landscape.Territory];
            this.GrowTerritory(totalsize);
        }

        /// <summary>
        /// Entry point: the demo grid gets the simpler layout; any other grid gets the full
        /// sequence of water framing, main shape, scattered features, growth, skew, edge cutting
        /// and water fill. Step order matters, since earlier writes keep their cells.
        /// </summary>
        internal void Generate()
        {
            int tex = UtilConstants.GridGrootteDemoMap;

            // The demo layout is used when the grid is exactly GridGrootteDemoMap cells on each
            // side.
            if (this._gesMaxX == tex - 1 && this._gesMaxY == tex - 1)
            {
                this.GenerateDemo();
                this.FillEmptyWithWater(0);
                return;
            }
            // The two top rows become solid water while _matrix is still the identity set in the
            // constructor.
            this.DrawLine(new Point(0, 0), new Point(this._gesMaxX, 0), Belmebex.Map.Landscape.Water);
            this.DrawLine(new Point(0, 1), new Point(this._gesMaxX, 1), Belmebex.Map.Landscape.Water);

            // Side water is placed in pre-skew columns, because SkewRows runs at the end.
            this.AddSideWater(true);

            // The draw still advances _random, and since its result is always below 3 the coast is
            // drawn.
            if (this._random.Next(0, 3) < 3)
                this.CreateCoast(this._gesMaxY);

            // After the coast, so the coast's cells are kept where the border columns cross them.
            this.AddVerticalBorders();

            int makesomething = 31;

            // One draw chooses either a cached map structure, when it is below their count, or one
            // of 31 built-in shapes, when it is at or above it.
            int rand = this._random.Next(0, this._cache.BEFGKMCCFNDPOEGLFBOJHNHFKIOMPHHDBIJL().GetCountMapStructures() + makesomething);
            if (rand < this._cache.BEFGKMCCFNDPOEGLFBOJHNHFKIOMPHHDBIJL().GetCountMapStructures())
            {
                // The structure is placed before the horizontal borders, so its cells win over the
                // border rows.
                Belmebex.Map.MapStructures.GES.GuiCreated MapStructure = (Belmebex.Map.MapStructures.GES.GuiCreated)this._cache.BEFGKMCCFNDPOEGLFBOJHNHFKIOMPHHDBIJL().GetMapStructure(rand);
                this.Apply(MapStructure);
                this.AddHorizontalBorders();
            }
            else
            {
                // Here the borders come first and the shape fills around them.
                this.AddHorizontalBorders();
                rand -= this._cache.BEFGKMCCFNDPOEGLFBOJHNHFKIOMPHHDBIJL().GetCountMapStructures();

                Point p1 = UtilConstants.EmptyPoint;
                Point p2 = UtilConstants.EmptyPoint;
                Point p3 = UtilConstants.EmptyPoint;
                Point p4 = UtilConstants.EmptyPoint;
                int i = 0;

                // DrawIsland and DrawStar use whatever _matrix holds, so it is cleared here.
                this._matrix.Reset();
                // Each case draws one large shape centered or spread over the map; values without
                // a case add no shape here.
                switch (rand)
                {
                    case 0:
                        p1 = new Point(this._gesMaxX / 2, this._gesMaxY / 2);
                        this.DrawIslands(p1, _random.Next(this._gesMaxX / 8, this._gesMaxX / 4), _random.Next(this._gesMaxX / 3, this._gesMaxX / 2), _random.Next(this._gesMaxY / 8, this._gesMaxY / 4), _random.Next(this._gesMaxY / 3, this._gesMaxY / 2));
                        break;

                    case 1:
                        p1 = new Point(this._gesMaxX / 2, this._gesMaxY / 2);
                        int size = this._random.Next(30, 60);
                        // Two crossed water ellipses: a tall narrow one and a wide flat one, both
                        // tilted by the same 30..59 degrees.
                        this.DrawEllipseRings(p1, _random.Next(this._gesMaxX / 16, this._gesMaxX / 8), this._gesMaxY / 2, Belmebex.Map.Landscape.Water, size);
                        this.DrawEllipseRings(p1, this._gesMaxX / 2, _random.Next(this._gesMaxY / 16, this._gesMaxY / 8), Belmebex.Map.Landscape.Water, size);
                        break;
                    case 2:
                        p1 = new Point(this._gesMaxX / 2, this._gesMaxY / 2);
                        this.DrawEllipseRings(p1, _random.Next(this._gesMaxX / 5, this._gesMaxX / 3), _random.Next(this._gesMaxY / 5, this._gesMaxY / 3), Belmebex.Map.Landscape.Water, 0);
                        this.DrawEllipseRings(p1, this._gesMaxX / 2, _random.Next(this._gesMaxY / 16, this._gesMaxY / 8), Belmebex.Map.Landscape.Water, this._random.Next(0, 90));
                        break;
                    case 3:
                        p1 = new Point(this._random.Next(this._gesMaxX / 4, this._gesMaxX * 3 / 4), this._random.Next(this._gesMaxY / 4, this._gesMaxY * 3 / 4));
                        this.DrawEllipseRings(p1, _random.Next(this._gesMaxX / 6, this._gesMaxX / 4), _random.Next(this._gesMaxY / 6, this._gesMaxY / 4), Belmebex.Map.Landscape.Water, 0);
                        this.DrawEllipseRings(p1, _random.Next(this._gesMaxX / 16, this._gesMaxX / 8), this._gesMaxY / 2, Belmebex.Map.Landscape.Water, this._random.Next(0, 90));
                        break;
                    case 4:
                        p1 = new Point(_random.Next(this._gesMaxX / 8, this._gesMaxX * 3 / 8), _random.Next(this._gesMaxY * 2 / 8, this._gesMaxY * 6 / 8));
                        i = _random.Next(this._gesMaxX / 8, this._gesMaxX * 2 / 8);
                        // The inner radius is 4/8 to 7/8 of the outer one, so only the rings
                        // between them become water.
                        int j = i * _random.Next(4, 8) / 8;
                        this.DrawEllipseRings(p1, j, i, j, i, Belmebex.Map.Landscape.Water, 0);

                        p1 = new Point(_random.Next(this._gesMaxX * 5 / 8, this._gesMaxX * 7 / 8), _random.Next(this._gesMaxY * 2 / 8, this._gesMaxY * 6 / 8));
                        i = _random.Next(this._gesMaxX / 8, this._gesMaxX * 2 / 8);
                        j = i * _random.Next(4, 8) / 8;
                        this.DrawEllipseRings(p1, j, i, j, i, Belmebex.Map.Landscape.Water, 0);
                        break;

                    case 8:
                        p1 = new Point(this._gesMaxX / 2, this._gesMaxY / 2);
                        this.DrawIsland(p1, _random.Next(this._gesMaxX / 6, this._gesMaxX / 3), _random.Next(this._gesMaxX / 3, this._gesMaxX / 2), _random.Next(this._gesMaxY / 6, this._gesMaxY / 3), _random.Next(this._gesMaxY / 3, this._gesMaxY / 2));
                        break;
                    case 9:
                        p1 = new Point(_random.Next(this._gesMaxX / 4, this._gesMaxX * 3 / 4), _random.Next(this._gesMaxY / 4, this._gesMaxY * 3 / 4));
                        this.DrawIsland(p1, _random.Next(this._gesMaxX / 6, this._gesMaxX / 3), _random.Next(this._gesMaxX / 3, this._gesMaxX / 2), _random.Next(this._gesMaxY / 6, this._gesMaxY / 3), _random.Next(this._gesMaxY / 3, this._gesMaxY / 2));
                        break;
                    case 10:
                        p1 = new Point(this._random.Next(this._gesMaxX * 4 / 9, this._gesMaxX * 5 / 9), this._random.Next(this._gesMaxY * 4 / 9, this._gesMaxY * 5 / 9));
                        p2 = new Point(this._random.Next(0, this._gesMaxX), _random.Next(0, this._gesMaxY));
                        this.DrawStar(p1, p2, 3, 8, 0.5f, this._gesMaxX / 10);
                        break;

                    case 11:
                        p1 = new Point(this._gesMaxX / 2, this._gesMaxY / 2);
                        this.DrawScatteredEllipse(p1, _random.Next(this._gesMaxX * 6 / 14, this._gesMaxX / 2), _random.Next(this._gesMaxY * 6 / 14, this._gesMaxY / 2), 0.2f);
                        break;
                    case 12:
                        p1 = new Point(this._gesMaxX / 2, this._gesMaxY / 2);
                        this.DrawScatteredEllipse(p1, _random.Next(this._gesMaxX * 6 / 14, this._gesMaxX / 2), _random.Next(this._gesMaxY * 6 / 14, this._gesMaxY / 2), 0.2f);
                        this.DrawEllipseRings(p1, _random.Next(this._gesMaxX / 5, this._gesMaxX / 3), _random.Next(this._gesMaxY / 5, this._gesMaxY / 3), Belmebex.Map.Landscape.Water, 0);
                        break;
                    case 13:
                        p1 = new Point(_random.Next(this._gesMaxX * 2 / 9, this._gesMaxX * 7 / 9), _random.Next(this._gesMaxY * 2 / 9, this._gesMaxY * 7 / 9));
                        this.DrawConnectedCircles(p1, this._random.Next(this._gesMaxX / 5, this._gesMaxX / 3), 2);
                        break;
                    case 14:
                        p1 = new Point(_random.Next(this._gesMaxX * 2 / 9, this._gesMaxX * 7 / 9), _random.Next(this._gesMaxY * 2 / 9, this._gesMaxY * 7 / 9));
                        this.DrawConnectedCircles(p1, this._random.Next(this._gesMaxX / 5, this._gesMaxX / 3), 3);
                        break;
                    case 15:
                        p1 = new Point((int)(this._gesMaxX / 2), this._gesMaxY / 2);
                        i = this._random.Next(this._gesMaxY / 6, this._gesMaxY / 2);
                        p2 = new Point(p1.X - i, p1.Y);
                        // A ring island at the middle with a star reaching out from it to the
                        // point i columns to the left.
                        this.DrawIsland(p1, i, i, i, i);
                        this.DrawStar(p1, p2, 3, 8, 0.5f, this._gesMaxX / 15);
                        break;
                    case 16:
                        p1 = new Point(this._gesMaxX / 2, this._gesMaxY / 2);
                        // Branched star centered in the map, with its tip searched over the whole
                        // grid.
                        this.DrawStarWithBranches(p1, new Rectangle(0, 0, this._gesMaxX + 1, this._gesMaxY + 1), 3, 8, 3, 8, this._gesMaxX / 10, this._gesMaxX / 15);
                        break;
                    case 17:
                        p1 = new Point(this._gesMaxX / 2, this._gesMaxY / 2);
                        this.DrawEllipseRings(p1, _random.Next(this._gesMaxX / 16, this._gesMaxX / 8), this._gesMaxY / 2, Belmebex.Map.Landscape.Water, _random.Next(-45, 45));

                        p1 = new Point(this._gesMaxX / 4, this._gesMaxY / 2);
                        // Each star's tip is searched only in its own half of the map.
                        this.DrawStarWithBranches(p1, new Rectangle(0, 0, this._gesMaxX / 2, this._gesMaxY + 1), 3, 5, 3, 5, this._gesMaxX / 10, this._gesMaxX / 15);

                        p1 = new Point(this._gesMaxX * 3 / 4, this._gesMaxY / 2);
                        this.DrawStarWithBranches(p1, new Rectangle(this._gesMaxX / 2, 0, this._gesMaxX / 2, this._gesMaxY + 1), 3, 5, 3, 5, this._gesMaxX / 10, this._gesMaxX / 15);
                        break;
                    case 18:
                        p1 = new Point(this._random.Next(0, this._gesMaxX * 2 / 9), _random.Next(0, this._gesMaxY));
                        p2 = new Point(_random.Next(this._gesMaxX * 7 / 9, this._gesMaxX), _random.Next(0, this._gesMaxY));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 10, Landscape.Territory);
                        break;
                    case 19:
                        p1 = new Point(_random.Next(0, this._gesMaxX * 2 / 9), _random.Next(0, this._gesMaxY * 2 / 9));
                        p2 = new Point(this._random.Next(this._gesMaxX * 7 / 9, this._gesMaxX), _random.Next(this._gesMaxY * 7 / 9, this._gesMaxY));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 10, Landscape.Territory);

                        p1 = new Point(this._random.Next(0, this._gesMaxX * 2 / 9), _random.Next(this._gesMaxY * 7 / 9, this._gesMaxY));
                        p2 = new Point(this._random.Next(this._gesMaxX * 7 / 9, this._gesMaxX), _random.Next(0, this._gesMaxY * 2 / 9));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 10, Landscape.Territory);
                        break;

                    case 20:
                        p1 = new Point(this._random.Next(0, this._gesMaxX * 2 / 9), _random.Next(0, this._gesMaxY * 2 / 9));
                        p2 = new Point(this._random.Next(this._gesMaxX * 7 / 9, this._gesMaxX), _random.Next(this._gesMaxY * 7 / 9, this._gesMaxY));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 7, Landscape.Water);
                        p1 = new Point(_random.Next(0, this._gesMaxX * 2 / 9), _random.Next(this._gesMaxY * 7 / 9, this._gesMaxY));
                        p2 = new Point(this._random.Next(this._gesMaxX * 7 / 9, this._gesMaxX), _random.Next(0, this._gesMaxY * 2 / 9));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 7, Landscape.Water);
                        break;
                    case 21:
                        p1 = new Point(_random.Next(0, this._gesMaxX * 2 / 9), _random.Next(0, this._gesMaxY * 3 / 9));
                        p2 = new Point(this._random.Next(this._gesMaxX * 7 / 9, this._gesMaxX), _random.Next(0, this._gesMaxY * 3 / 9));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 10, Landscape.Territory);
                        p1 = new Point(_random.Next(0, this._gesMaxX * 2 / 9), _random.Next(this._gesMaxY * 3 / 9, this._gesMaxY * 6 / 9));
                        p2 = new Point(this._random.Next(this._gesMaxX * 7 / 9, this._gesMaxX), _random.Next(this._gesMaxY * 3 / 9, this._gesMaxY * 6 / 9));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 7, Landscape.Territory);
                        p1 = new Point(_random.Next(0, this._gesMaxX * 2 / 9), _random.Next(this._gesMaxY * 6 / 9, this._gesMaxY));
                        p2 = new Point(this._random.Next(this._gesMaxX * 7 / 9, this._gesMaxX), _random.Next(this._gesMaxY * 6 / 9, this._gesMaxY));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 10, Landscape.Territory);
                        break;
                    case 22:
                        p1 = new Point(_random.Next(0, this._gesMaxX * 2 / 9), _random.Next(0, this._gesMaxY * 3 / 9));
                        p2 = new Point(this._random.Next(this._gesMaxX * 7 / 9, this._gesMaxX), _random.Next(0, this._gesMaxY * 3 / 9));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 10, Landscape.Territory);
                        p1 = new Point(_random.Next(0, this._gesMaxX * 2 / 9), _random.Next(this._gesMaxY * 3 / 9, this._gesMaxY * 6 / 9));
                        p2 = new Point(this._random.Next(this._gesMaxX * 7 / 9, this._gesMaxX), _random.Next(this._gesMaxY * 3 / 9, this._gesMaxY * 6 / 9));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 7, Landscape.Water);
                        p1 = new Point(_random.Next(0, this._gesMaxX * 2 / 9), _random.Next(this._gesMaxY * 6 / 9, this._gesMaxY));
                        p2 = new Point(this._random.Next(this._gesMaxX * 7 / 9, this._gesMaxX), _random.Next(this._gesMaxY * 6 / 9, this._gesMaxY));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 10, Landscape.Territory);
                        break;
                    case 23:
                        p1 = new Point(_random.Next(0, this._gesMaxX * 2 / 9), _random.Next(this._gesMaxY * 3 / 9, this._gesMaxY * 6 / 9));
                        p2 = new Point(this._random.Next(this._gesMaxX * 7 / 9, this._gesMaxX), _random.Next(this._gesMaxY * 3 / 9, this._gesMaxY * 6 / 9));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 7, Landscape.Water);
                        break;
                    case 24:
                        p1 = new Point(_random.Next(this._gesMaxX * 3 / 9, this._gesMaxX * 6 / 9), _random.Next(0, this._gesMaxY * 2 / 9));
                        p2 = new Point(_random.Next(this._gesMaxX * 3 / 9, this._gesMaxX * 6 / 9), _random.Next(this._gesMaxY * 7 / 9, this._gesMaxY));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 7, Landscape.Water);
                        break;
                    case 25:
                        p1 = new Point(this._random.Next(0, this._gesMaxX * 4 / 9), _random.Next(0, this._gesMaxY * 2 / 9));
                        p2 = new Point(this._random.Next(0, this._gesMaxX * 4 / 9), _random.Next(this._gesMaxY * 7 / 9, this._gesMaxY));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 10, Landscape.Water);
                        p1 = new Point(this._random.Next(this._gesMaxX * 5 / 9, this._gesMaxX), _random.Next(0, this._gesMaxY * 2 / 9));
                        p2 = new Point(this._random.Next(this._gesMaxX * 5 / 9, this._gesMaxX), _random.Next(this._gesMaxY * 7 / 9, this._gesMaxY));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 7, Landscape.Water);
                        p1 = new Point(this._random.Next(0, this._gesMaxX * 2 / 9), _random.Next(this._gesMaxY * 3 / 9, this._gesMaxY * 6 / 9));
                        p2 = new Point(this._random.Next(this._gesMaxX * 7 / 9, this._gesMaxX), _random.Next(this._gesMaxY * 3 / 9, this._gesMaxY * 6 / 9));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 10, Landscape.Water);
                        break;
                    case 26:
                        p1 = new Point(this._random.Next(0, this._gesMaxX * 4 / 9), _random.Next(0, this._gesMaxY * 2 / 9));
                        p2 = new Point(this._random.Next(0, this._gesMaxX * 4 / 9), _random.Next(this._gesMaxY * 7 / 9, this._gesMaxY));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 10, Landscape.Water);
                        p1 = new Point(this._random.Next(this._gesMaxX * 5 / 9, this._gesMaxX), _random.Next(0, this._gesMaxY * 2 / 9));
                        p2 = new Point(this._random.Next(this._gesMaxX * 5 / 9, this._gesMaxX), _random.Next(this._gesMaxY * 7 / 9, this._gesMaxY));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 7, Landscape.Water);
                        p1 = new Point(_random.Next(0, this._gesMaxX * 2 / 9), _random.Next(this._gesMaxY * 2 / 9, this._gesMaxY * 4 / 9));
                        p2 = new Point(this._random.Next(this._gesMaxX * 7 / 9, this._gesMaxX), _random.Next(this._gesMaxY * 2 / 9, this._gesMaxY * 4 / 9));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 7, Landscape.Water);
                        p1 = new Point(_random.Next(0, this._gesMaxX * 2 / 9), _random.Next(this._gesMaxY * 5 / 9, this._gesMaxY * 7 / 9));
                        p2 = new Point(this._random.Next(this._gesMaxX * 7 / 9, this._gesMaxX), _random.Next(this._gesMaxY * 5 / 9, this._gesMaxY * 7 / 9));
                        this.DrawSine(p1, p2, this._gesMaxX / 9, this._gesMaxX / 10, Landscape.Water);
                        break;
                }
            }

            // Target for the scattered features: a fifth of all cells. Example: a 64 by 64 grid
            // gives 819 cells.
            int count = (int)((this._gesMaxX + 1) * (this._gesMaxY + 1) * 0.2f);
            int tt = count - this._countGES[(int)Landscape.Territory];


            // Example: with 300 territory cells, tt is 519, so the requested rectangle count lies
            // between 5 and up to 259, depending on the inner draw; tt of 0 or less gives no
            // rectangles.
            System.Collections.Generic.List<Rectangle> rs = (tt <= 0) ? new System.Collections.Generic.List<Rectangle>() : this.DivideIntoRectangles(_random.Next(tt / 100, tt / _random.Next(2, 6)));

            while (this._countGES[(int)Landscape.Territory] < count && rs.Count > 0)
            {
                int makesomething_max = 4;
                int index = _random.Next(0, rs.Count);
                Rectangle r = rs[index];
                rs.RemoveAt(index);

                Point p = this.FindEmptyPoint(r, true);

                if (p != UtilConstants.EmptyPoint)
                {

                    Point p_2 = UtilConstants.EmptyPoint;
                    // When the rectangles left plus the current territory already exceed the
                    // target, single cells are placed so the target isn't overshot.
                    if (rs.Count + this._countGES[(int)Landscape.Territory] > count)
                    {
                        this.ModifyGE(p, Landscape.Territory);
                    }
                    else
                    {
                        // Chooses between a structure from the second cached list and four small
                        // built-in features.
                        rand = this._random.Next(0, this._cache.NICKPLHGJDAGCFLFNGLMOHLCIMFLKFEBGLDI().GetCountMapStructures() + makesomething_max);
                        if (rand < this._cache.NICKPLHGJDAGCFLFNGLMOHLCIMFLKFEBGLDI().GetCountMapStructures())
                        {
                            Belmebex.Map.MapStructures.GES.GuiCreated MapStructure = (Belmebex.Map.MapStructures.GES.GuiCreated)this._cache.NICKPLHGJDAGCFLFNGLMOHLCIMFLKFEBGLDI().GetMapStructure(rand);
                            this.Apply(MapStructure, p);
                        }
                        else
                        {
                            rand -= this._cache.NICKPLHGJDAGCFLFNGLMOHLCIMFLKFEBGLDI().GetCountMapStructures();
                            this._matrix.Reset();
                            // Features sized from the rectangle: an island, a vertical or
                            // horizontal sine band, or a single cell.
                            switch (rand)
                            {
                                case 0:
                                case 1:
                                    // Radii range from half to twice the rectangle's width and
                                    // height.
                                    this.DrawIsland(p, r.Width / 2, r.Width * 2, r.Height / 2, r.Height * 2);
                                    break;

                                case 2:
                                    // The band runs down from p over twice the rectangle's height
                                    // divided by 1..4.
                                    p_2 = new Point(p.X, p.Y + (r.Height * 2 / this._random.Next(1, 5)));
                                    this.DrawSineBand(p, p_2, 0.7f);
                                    break;
                                case 3:
                                    p_2 = new Point(p.X + (r.Width * 2 / this._random.Next(1, 5)), p.Y);
                                    this.DrawSineBand(p, p_2, 0.7f);
                                    break;
                                case 4:
                                    this.ModifyGE(p, Landscape.Territory);
                                    break;

                                case 5:
                                    this.ModifyGE(p, Landscape.Territory);
                                    break;
                            }
                        }
                    }
                }
            }

            // Grows territory up to the quota before the rows are skewed.
            int gapsize = _maxTerritory - _countGES[(int)Landscape.Territory];
            this.GrowTerritory(gapsize);


            // Skew, then edge cutting: the runs are measured on the sheared shape.
            this.SkewRows();
            // Runs of more than 3 cells are cut in every direction.
            this.BreakUpLongRuns(3, 3);
            // Every remaining empty cell becomes water, so the finished map holds only territory
            // and water.
            this.FillEmptyWithWater((int)Math.Round(this._ges.Length * 3f / 576f));
        }

        /// <summary>
        /// Holds a circle already drawn by DrawConnectedCircles; only Center and RadiusMajor are
        /// read there.
        /// </summary>
        private class Circle
        {
            internal Point Center;
            internal int RadiusMajor;
            internal int RadiusMinor;
        }
    }
}
