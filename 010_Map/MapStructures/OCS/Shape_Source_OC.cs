/*
 * Shape_Source_OC adds searches over the LSS stretches held by _adjustmentOC to Shape_Source.
 * Match_LSS tests the entrance counts at two stretch indexes, and each must be exactly 1 or
 * exactly 0. Stripes_BreadthFirst walks pairs of indexes outward from a start index and returns
 * the first pair that Match_LSS accepts. GetManualBounds turns a window of stretches into x
 * bounds. CalculatePoints orders a boundary by its end points so that it runs left to right.
 */
using System;
using System.Drawing;

namespace Belmebex.Map.MapStructures.OCS
{
    [Serializable]
    public class Shape_Source_OC : Shape_Source
    {
        internal Shape_Source_OC(Adjustment_Source source, Point[] boundariesOnlyPoints)
            : base(source, boundariesOnlyPoints)
        {
        }

        /// <summary>
        /// A true flag requires exactly one entrance at that index and a false flag requires none,
        /// so a count of 2 fails either way. Both indexes must pass, and the same index may be
        /// given for both.
        /// </summary>
        private bool Match_LSS(int index1, int index2, bool shape1_can_have_entrance, bool shape2_can_have_entrance)
        {
            if (shape1_can_have_entrance)
            {
                if (_countEntrance_LSS[index1] != 1)
                {
                    return false;
                }
            }
            else
            {
                if (_countEntrance_LSS[index1] != 0)
                {
                    return false;
                }
            }

            if (shape2_can_have_entrance)
            {
                if (_countEntrance_LSS[index2] != 1)
                {
                    return false;
                }
            }
            else
            {
                if (_countEntrance_LSS[index2] != 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>The manual x bounds of a window of stretches (LSS): from stretch leftX (from 0 when noLeft), rightX stretches wide.</summary>
        internal bool GetManualBounds(int leftX, bool noLeft, int rightX, int widthFull, out int xManualLeft, out int xManualRight)
        {
            int count = _adjustmentOC.GetCount();
            int first = noLeft ? 0 : leftX;
            // A rightX of 0 or less counts as one stretch, so the window always covers at least
            // one stretch.
            int units = rightX < 1 ? 1 : rightX;
            // A negative start, or a window wider than all stretches together, fails and sets both
            // outputs to int.MinValue.
            if (first < 0 || units > count)
            {
                xManualLeft = int.MinValue;
                xManualRight = int.MinValue;
                return false;
            }
            // A window that runs past the end is moved left instead of shrunk. With count 5, leftX
            // 4 and rightX 3, first becomes 2, and the bounds run from Rects_LSS[2].Left to
            // Rects_LSS[4].Right.
            if (first + units > count)
            {
                first = count - units;
            }
            xManualLeft = _adjustmentOC.Rects_LSS[first].Left;
            xManualRight = _adjustmentOC.Rects_LSS[first + units - 1].Right;
            return true;
        }

        /// <summary>
        /// The array is kept as it is when its first X is below its last X. Otherwise a reversed
        /// copy is returned, so equal end X values are also reversed. An empty array throws at
        /// points[0].
        /// </summary>
        protected override Point[] CalculatePoints(Point[] points)
        {
            if (points[0].X < points[points.Length - 1].X)
            {
                return points;
            }

            Point[] newPoints = new Point[points.Length];
            for (int i = (points.Length - 1), j = 0; i >= 0; i--, j++)
            {
                newPoints[j] = points[i];
            }

            return newPoints;
        }

        /// <summary>
        /// Lower indexes run from startIndex down to 0 and then from startIndex+1 upward. For each
        /// one, upper indexes run from lower+step, capped at the last stretch, down to the lower
        /// index itself. The lower stretch must match AtoB. The upper stretch must have one
        /// entrance when the span equals width, and none otherwise. With count 5, startIndex 3 and
        /// step 2, the order is (3,4), (3,3), (2,4), (2,3), (2,2), (1,3) and so on.
        /// </summary>
        internal bool Stripes_BreadthFirst(int startIndex, bool AtoB, int step, int width, out int atIndex_l, out int atIndex_u)
        {
            for (atIndex_l = startIndex; atIndex_l >= 0; atIndex_l--)
            {
                atIndex_u = (((atIndex_l + step) < _adjustmentOC.GetCount()) ? (atIndex_l + step) : (_adjustmentOC.GetCount() - 1));

                while (atIndex_u >= atIndex_l)
                {
                    bool foundStripe = ((atIndex_u - atIndex_l) == width);
                    if (Match_LSS(atIndex_l, atIndex_u, AtoB, foundStripe))
                    {
                        return true;
                    }

                    atIndex_u--;
                }
            }

            for (atIndex_l = (startIndex + 1); atIndex_l < _adjustmentOC.GetCount(); atIndex_l++)
            {
                atIndex_u = (((atIndex_l + step) < _adjustmentOC.GetCount()) ? (atIndex_l + step) : (_adjustmentOC.GetCount() - 1));

                while (atIndex_u >= atIndex_l)
                {
                    bool foundStripe = ((atIndex_u - atIndex_l) == width);
                    if (Match_LSS(atIndex_l, atIndex_u, AtoB, foundStripe))
                    {
                        return true;
                    }

                    atIndex_u--;
                }
            }

            // No pair matched, so both outputs get int.MinValue.
            atIndex_l = int.MinValue;
            atIndex_u = int.MinValue;

            return false;
        }
    }
}
