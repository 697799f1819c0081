/*
 * Base class for a polyline stored against an Adjustment_Source. The subclass CalculatePoints
 * turns the manual points into the stored points. For each stretch, the constructor then records
 * how many times the polyline enters it and the index of its first point there. GetScaledPoints
 * returns the run of consecutive points inside one stretch, with y pulled toward YCenter near the
 * chosen corners.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Belmebex.Map.MapStructures.OCS
{
    [Serializable]
    public abstract class Shape_Source
    {
        protected Adjustment_Source _adjustmentOC;
        private Point[] _points;
        protected int[] _countEntrance_LSS;
        protected int[] _index_FirstEntrance_LSS;
        protected abstract Point[] CalculatePoints(Point[] points_manual);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Shape_Source(Adjustment_Source adjustment, Point[] points_manual)
        {
            _adjustmentOC = adjustment;
            _countEntrance_LSS = new int[_adjustmentOC.GetCount()];
            _index_FirstEntrance_LSS = new int[_adjustmentOC.GetCount()];
            // CalculatePoints is a virtual call made from the base constructor, so it runs before
            // any subclass constructor body and cannot use subclass fields.
            _points = CalculatePoints(points_manual);
            CalcCountAndIndexEntrance();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int[] GetIndexFirstEntrance_LSS()
        {
            return _index_FirstEntrance_LSS;
        }

        public Point[] Points
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _points; }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CalcCountAndIndexEntrance()
        {
            int i = 0;
            // int.MinValue marks a stretch that no point falls in.
            for (i = 0; i < _index_FirstEntrance_LSS.Length; i++) _index_FirstEntrance_LSS[i] =int.MinValue;
            i = int.MinValue;
            for (int c = 0; c < _points.Length; c++)
            {
                int previous = i;
                i = _adjustmentOC.GetCounter(_points[c].X);
                // i starts at int.MinValue, so the first point always counts as an entrance.
                // Example: points in stretches 0,0,1,1,0 give counts [2,1] and first indices
                // [0,2].
                if (i != previous)
                {
                    _countEntrance_LSS[i]++;
                    if (_index_FirstEntrance_LSS[i] == int.MinValue) _index_FirstEntrance_LSS[i] = c;
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<Point> GetScaledPoints(int startIndex, bool onLeftTop, bool onLeftBottom, bool onRightTop, bool onRightBottom, out int endPartStartIndex)
        {
            List<Point> result = new List<Point>();
            int iCounter = _adjustmentOC.GetCounter(_points[startIndex].X);
            int i = startIndex;
            int curCounter = iCounter;
            Rectangle current = _adjustmentOC.Rects_LSS[iCounter];
            endPartStartIndex = int.MinValue;
            while (i < _points.Length && curCounter == iCounter)
            {
                Point point = _points[i];
                // The factor starts at 1 and becomes the smallest relative distance to any enabled
                // edge, so the nearest edge decides it.
                float leftOrRight = 1, topOrBottom = 1;
                // Top means y above YCenter (smaller y) and bottom means below it; points on
                // YCenter are never scaled.
                if (onLeftTop && point.Y < _adjustmentOC.YCenter)
                {
                    leftOrRight = (float)(point.X - current.Left) / (float)(current.Width - 1);
                    if (leftOrRight < topOrBottom) topOrBottom = leftOrRight;
                }
                if (onRightTop && point.Y < _adjustmentOC.YCenter)
                {
                    leftOrRight = (float)(current.Right - 1 - point.X) / (float)(current.Width - 1);
                    if (leftOrRight < topOrBottom) topOrBottom = leftOrRight;

                }
                if (onLeftBottom && point.Y > _adjustmentOC.YCenter)
                {
                    leftOrRight = (float)(point.X - current.Left) / (float)(current.Width - 1);
                    if (leftOrRight < topOrBottom) topOrBottom = leftOrRight;
                }
                if (onRightBottom && point.Y > _adjustmentOC.YCenter)
                {
                    leftOrRight = (float)(current.Right - 1 - point.X) / (float)(current.Width - 1);
                    if (leftOrRight < topOrBottom) topOrBottom = leftOrRight;
                }
                int dist = point.Y - _adjustmentOC.YCenter;
                // Example: Left 0, Width 101, point (25,30), YCenter 50 with onLeftTop gives a
                // factor of 25/100 = 0.25, so y becomes 50 + round(-20*0.25) = 45.
                result.Add(new Point(point.X, _adjustmentOC.YCenter + (int)Math.Round(dist * topOrBottom)));
                i++;
                if (i < _points.Length)
                {
                    curCounter = _adjustmentOC.GetCounter(_points[i].X);
                    // endPartStartIndex becomes the first index past this stretch's run. It stays
                    // int.MinValue if the run reaches the end of the array.
                    if (curCounter != iCounter) endPartStartIndex = i;
                }
            }
            return result;
        }
    }
}
