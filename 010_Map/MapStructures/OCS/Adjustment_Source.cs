/*
 * Divides a horizontal span into a number of equal-width stretches (LSS) that share one vertical
 * band from yMin to yMax. It holds one open-curve shape and a list of closed-curve shapes that are
 * measured against those stretches. The constructor works out a fractional stretch width and
 * stores one rectangle per stretch, and GetCounter maps an x back to its stretch index. GetShapes
 * asks the open-curve shape for a range of stretches and keeps only the closed-curve shapes that
 * fit that range, so Shape_OC must be set before GetShapes is called.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Belmebex.Map.MapStructures.OCS
{
    [Serializable]
    public class Adjustment_Source
    {
        /// <summary>
        /// Stretch width as a float, so the rounding error is spread over all stretches and does
        /// not pile up in the last one.
        /// </summary>
        private readonly float _width_LS;
        protected readonly int _yMin;
        protected readonly int _yMax;
        protected readonly int _yCenter;
        protected readonly int _count_LSS;
        private Rectangle[] _rects_LSS;
        private Shape_Source_OC _shape_Source_OC;
        private System.Collections.Generic.List<Shape_Source_CC> _shapes_Source_CCS;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Adjustment_Source(int count, int width, int yMin, int yMax)
        {
            _count_LSS = count;
            // A count below 1 becomes 1, which keeps the division below from dividing by zero.
            if (_count_LSS < 1) _count_LSS = 1;
            _width_LS = (float)width / (float)_count_LSS;
            _yMin = yMin;
            _yMax = yMax;
            int heightAvailable = _yMax - _yMin + 1;
            // An even band height is made odd by raising _yMax by one, so the band has a true
            // middle row. Example: yMin 0 and yMax 99 give height 100, so _yMax becomes 100 and
            // the centre is 0 + 100/2 = 50. _yCenter uses the height from before this adjustment.
            if (heightAvailable % 2 != 1) _yMax += 1;
            _yCenter = _yMin + heightAvailable / 2;
            _rects_LSS = new Rectangle[_count_LSS];
            for (int c = 0; c < _rects_LSS.Length; c++)
            {
                _rects_LSS[c] = GetRectCounter(c);
            }
            _shapes_Source_CCS = new System.Collections.Generic.List<Shape_Source_CC>();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetCount()
        {
            return _count_LSS;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetYMin()
        {
            return _yMin;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetYMax()
        {
            return _yMax;
        }

        public int YCenter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _yCenter; }
        }

        public Rectangle[] Rects_LSS
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _rects_LSS; }
        }

        public Shape_Source_OC Shape_OC
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _shape_Source_OC; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _shape_Source_OC = value; }
        }

        public System.Collections.Generic.List<Shape_Source_CC> Shapes_CCS
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _shapes_Source_CCS; }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int[] GetLeftRight(int q)
        {
            int[] leftright = new int[2];
            // Left is round(q*w) and right is round((q+1)*w)-1, so neighbouring stretches meet
            // with no gap or overlap. Example: width 10 and count 3 give w≈3.333 and the ranges
            // 0..2, 3..6 and 7..9.
            leftright[0] = (int)Math.Round(q * _width_LS);
            leftright[1] = (int)Math.Round((q + 1) * _width_LS) - 1;
            return leftright;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Rectangle GetRectCounter(int q)
        {
            int[] leftright = GetLeftRight(q);
            // Height uses the possibly raised _yMax, so every rectangle covers the whole
            // odd-height band.
            Rectangle result = new Rectangle(leftright[0], _yMin, leftright[1] - leftright[0] + 1, _yMax - _yMin + 1);
            return result;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetCounter(int xManual)
        {
            // Truncates x/w, which matches the rounded edges in GetLeftRight away from half-way
            // points. Example: with w≈3.333, x 6 gives 1.8, which is stretch 1, and x 7 gives 2.1,
            // which is stretch 2.
            return (int)(xManual / _width_LS);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetShapes(int leftX, bool noLeft, int rightX, int widthFull, out int xManualLeft, out int xManualRight, out Shape_Source_OC shape_Source_OC, out System.Collections.Generic.List<Shape_Source_CC> shapes_Source_CCS)
        {
            // Out parameters must all be assigned before the early return, so on failure the shape
            // and the list stay null.
            xManualLeft = int.MinValue;
            xManualRight = int.MinValue;
            shape_Source_OC = null;
            shapes_Source_CCS = null;
            if (!_shape_Source_OC.GetManualBounds(leftX, noLeft, rightX, widthFull, out xManualLeft, out xManualRight)) return false;
            int width = xManualRight - xManualLeft;
            // True when the returned bounds span the full width. It is passed to IsInRange as its
            // noRight argument.
            bool fullWidth = width == widthFull;
            shape_Source_OC = _shape_Source_OC;
            shapes_Source_CCS = new System.Collections.Generic.List<Shape_Source_CC>();
            foreach (var shape_CC in _shapes_Source_CCS)
            {
                // The bounds are passed to IsInRange as stretch indices, and the filtered list is
                // a new list, so the shared _shapes_Source_CCS is not changed.
                if (shape_CC.IsInRange(xManualLeft, xManualRight, noLeft, fullWidth)) shapes_Source_CCS.Add(shape_CC);
            }
            return true;
        }
    }
}
