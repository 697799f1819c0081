/*
 * Generates a random open-curve polyline over a row of stretches. Each stretch is 101 units wide,
 * and y ranges over 0..100 with centre 50. Each stretch has its own point count and SubGroupType,
 * and the type controls how far y may move between points. The constructor lets the base class
 * build the stretch rectangles first, clamps each point count to at least 1, and then builds
 * Shape_OC from the generated points. CreatePointsRandom walks x from left to right in random
 * steps and keeps y clamped to the band.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Belmebex.Map.MapStructures.OCS
{
    public partial class Adjustment_Source_Dynamic : Adjustment_Source
    {
        /// <summary>
        /// Width and height of one stretch. With the base class this gives yMin 0 and yMax 100,
        /// whose height of 101 is already odd.
        /// </summary>
        private static readonly int _defaultCount;
        private int _width;
        private readonly Random _random;
        private int[] _counts_LSS;
        private SubGroupType[] _subGroups_LSS;

        internal enum MainGroupType
        {
            OpenCurves,
            Roads
        }
        public enum SubGroupType
        {
            Flat,
            VeryQuiet,
            Quiet,
            Normal,
            Busy,
            VeryBusy,
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Adjustment_Source_Dynamic()
        {
            _defaultCount = 101;
        }

        /// <summary>One stretch (LSS) per unit, each with its own count of points and kind of curving (roads).</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Adjustment_Source_Dynamic(Random random, SubGroupType[] subGroups, int[] counts)
            : base(subGroups.Length, subGroups.Length * _defaultCount, 0, _defaultCount - 1)
        {
            _random = random;
            _width = subGroups.Length * _defaultCount;
            _subGroups_LSS = subGroups;
            _counts_LSS = new int[_count_LSS];
            for (int c = 0; c < _count_LSS; c++)
            {
                // Point counts below 1 become 1; counts needs at least as many entries as there
                // are stretches.
                _counts_LSS[c] = counts[c] < 1 ? 1 : counts[c];
            }
            Shape_OC = new Shape_Source_OC(this, GetPoints());
        }

        /// <summary>The default count of stretches, all of one kind, each with count points (int.MinValue: 2).</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Adjustment_Source_Dynamic(Random random, MainGroupType mainGroup, SubGroupType subGroup, int count)
            : this(random, Enumerable.Repeat(subGroup, _defaultCount).ToArray(), Enumerable.Repeat(count == int.MinValue ? 2 : count, _defaultCount).ToArray())
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Point[] GetPoints()
        {
            return CreatePointsRandom();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Point[] CreatePointsCentered()
        {
            List<Point> list = new List<Point>(_count_LSS);
            for (int j = 0; j < _count_LSS; j++)
            {
                int count = _counts_LSS[j];
                // Spreads count points evenly between Left and Right-1 at the centre height.
                // Example: Left 0 and Right 101 give an interval of 100/5 = 20 for 4 points, so x
                // is 20, 40, 60 and 80.
                float interval = (float)(Rects_LSS[j].Right - 1 - Rects_LSS[j].Left) / (float)(count + 1);
                for (int c = 0; c < count; c++)
                {
                    int x = Rects_LSS[j].Left + (int)Math.Round(interval * (c + 1));
                    int y = _yCenter;
                    list.Add(new Point(x, y));
                }
            }
            return list.ToArray();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Point[] CreatePointsRandom()
        {
            List<Point> list = new List<Point>(_count_LSS * 3);
            int i = 0;
            // i is the current x. The start point at x 0 sets the first y but is never added to
            // the list.
            int previousX = i;
            int jGroup = GetCounter(i);
            int yManual = _random.Next(_yMin, _yMax + 1);
            if (_subGroups_LSS[jGroup] == SubGroupType.Flat)
            {
                yManual = _yCenter;
            }
            int previousYManual = yManual;
            int counter = 0;
            // The first two points placed in each stretch may not step so far that the stretch
            // runs out of room for the rest of them.
            int entrances = 2;
            // sumRemains adds up the y movement allowed by the current stretch kind's rate, and
            // sumChanges adds up the movement actually applied. Busy stretches compare the two.
            int sumRemains = 0;
            int sumChanges = 0;

            while (i < _width)
            {
                bool busy = false;
                int correctionMax = 0;
                int correction = 0;

                int countLSS = _counts_LSS[GetCounter(i)];
                int distanceMin = 1;
                // Average step per point, the total width divided by all points: 101/countLSS for
                // equal counts. Example: countLSS 4 gives 25.25, so distanceMax is 2*25 = 50 and
                // steps range from 1 to 50.
                float distanceMinInexact = (float)_width / (float)(countLSS * _count_LSS);
                int distanceMax = 2 * (int)Math.Round(distanceMinInexact);
                switch (_subGroups_LSS[GetCounter(i)])
                {
                    case SubGroupType.Flat:
                        // A Flat stretch steps exactly to the next evenly spaced x, as in
                        // CreatePointsCentered, always at least one unit forward, with no y
                        // change.
                        float xInterval = (float)(Rects_LSS[jGroup].Right - 1 - Rects_LSS[jGroup].Left) / (float)(countLSS + 1);
                        int xTmp = Rects_LSS[jGroup].Left + (int)Math.Round(xInterval * (counter + 1));
                        if (xTmp <= previousX) xTmp = previousX + 1;
                        distanceMin = xTmp - previousX;
                        distanceMax = distanceMin;
                        correction = 0;
                        break;
                    case SubGroupType.VeryQuiet:
                        correction = 3;
                        break;
                    case SubGroupType.Quiet:
                        correction = 3;
                        break;
                    case SubGroupType.Normal:
                        correction = 5;
                        break;
                    case SubGroupType.Busy:
                        correction = 15;
                        // When the applied movement lags behind the allowed total, a draw with |c|
                        // under 7 is drawn once more.
                        if (sumRemains > sumChanges) correctionMax = correction / 2;
                        busy = true;
                        break;
                    case SubGroupType.VeryBusy:
                        break;
                }

                // Allowed y change per unit of x for this stretch kind.
                float coveringPerKilometer = (float)correction / distanceMinInexact;

                // previousY and maxY are the lowest and highest x allowed for the next point.
                int previousY = i + distanceMin;
                int maxY = i + distanceMax;
                if (counter < entrances)
                {
                    // Right is the exclusive end of the stretch. With counter 0 the next x may
                    // reach at most Right-2, which leaves room for the second point inside the
                    // stretch.
                    int maxRight = Rects_LSS[jGroup].Right - (entrances - counter);
                    if (maxY > maxRight) maxY = maxRight;
                }
                // If that limit drops below the minimum step, the minimum step wins.
                if (maxY < previousY) maxY = previousY;

                i = _random.Next(previousY, maxY + 1);
                // The y change is drawn from ±2×correction: ±6 for Quiet and VeryQuiet, ±10 for
                // Normal and ±30 for Busy.
                int c = _random.Next(-correction * 2, correction * 2 + 1);
                if (Math.Abs(c) < correctionMax)
                {
                    c = _random.Next(-correction * 2, correction * 2 + 1);
                }
                if (busy)
                {
                    // The slope of the step is capped at twice the allowed rate. Example: rate
                    // 15/25.25≈0.594 gives a cap of ≈1.19, so a step of 10 with c 20 (slope 2) is
                    // cut to c = round(1.188*10) = 12.
                    float multiIcationFactor = (float)c / (float)(i - previousX);
                    if (Math.Abs(multiIcationFactor) > coveringPerKilometer * 2)
                    {
                        if (multiIcationFactor < 0) multiIcationFactor = -coveringPerKilometer * 2;
                        else multiIcationFactor = coveringPerKilometer * 2;
                        c = (int)Math.Round(multiIcationFactor * (i - previousX));
                    }
                }
                yManual = previousYManual + c;
                if (yManual < _yMin) yManual = _yMin;
                if (yManual > _yMax) yManual = _yMax;
                // After clamping to the band, c holds the change actually applied, so sumChanges
                // counts real movement only.
                c = yManual - previousYManual;

                sumRemains += (int)Math.Round(coveringPerKilometer * (i - previousX));
                sumChanges += (int)Math.Round((double)Math.Abs(c));

                // An x at or past the total width is dropped and ends the loop.
                if (i < _width)
                {
                    list.Add(new Point(i, yManual));
                    counter++;
                    if (GetCounter(i) != jGroup)
                    {
                        jGroup = GetCounter(i);
                        // Entering a new stretch restarts the per-stretch point count that the
                        // entrance limit and the Flat spacing use.
                        counter = 0;
                    }
                    else if (_subGroups_LSS[jGroup] == SubGroupType.Flat && counter >= countLSS)
                    {
                        // Once a Flat stretch has all its points, x jumps to the start of the next
                        // stretch, and the next step is measured from there.
                        i = Rects_LSS[jGroup].Right;
                        jGroup++;
                        counter = 0;
                    }
                }
                previousX = i;
                previousYManual = yManual;
            }
            return list.ToArray();
        }
    }
}
