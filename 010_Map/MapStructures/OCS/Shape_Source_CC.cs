/*
 * A closed-curve shape that carries a Landscape and stores its points rotated to start at the
 * leftmost point. IsInRange tells whether the stretches this shape enters all lie inside a given
 * stretch range.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Belmebex.Map.MapStructures.OCS
{
    [Serializable]
    public class Shape_Source_CC : Shape_Source
    {
        private Landscape _landscape;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Shape_Source_CC(Adjustment_Source adjustment, Point[] points_manual, Landscape landscape) : base (adjustment, points_manual)
        {
            _landscape = landscape;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Landscape GetLandscape()
        {
            return _landscape;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override Point[] CalculatePoints(Point[] points_manual)
        {
            Point[] result = new Point[points_manual.Length];
            int lowest = 0;
            int i;
            for (i = 1; i < points_manual.Length; i++)
            {
                // On equal x the first such index is kept. Example: x values [5,2,8,2] give lowest
                // 1, so the result is [2,8,2,5].
                if (points_manual[i].X < points_manual[lowest].X) lowest = i;
            }
            int j = 0;
            for (i = lowest; i < points_manual.Length; i++)
            {
                result[j] = points_manual[i];
                j++;
            }
            for (i = 0; i < lowest; i++)
            {
                result[j] = points_manual[i];
                j++;
            }
            return result;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsInRange(int indexLeft, int indexRight, bool noLeft, bool noRight)
        {
            // noLeft and noRight each narrow the range by one stretch at that side.
            if (noLeft) indexLeft++;
            if (noRight) indexRight--;
            bool result = false;
            int i;
            for (i = indexLeft; i <= indexRight; i++)
            {
                if (_countEntrance_LSS[i] > 0)
                {
                    result = true;
                    break;
                }
            }
            // The result is true only if some stretch inside the range is entered and no stretch
            // outside it is.
            if (result)
            {
                for (i = 0; i < indexLeft; i++)
                {
                    if (_countEntrance_LSS[i] > 0) return false;
                }
                for (i = indexRight + 1; i < _adjustmentOC.GetCount(); i++)
                {
                    if (_countEntrance_LSS[i] > 0) return false;
                }
            }
            return result;
        }
    }
}
