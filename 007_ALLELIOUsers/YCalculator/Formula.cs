/*
 * Maps x to y along a power curve through (x1, y1) and (x2, y2): y = y1 + ((x - x1)/(x2 -
 * x1))^power * (y2 - y1).
 */
using System;

namespace Belmebex.GlobalUtil.YCalculator
{
    public class Formula
    {
        // --- Members

        public int _x1;
        public int _x2;

        private float _y1;
        private float _deltaX; // _x2 - _x1;
        private float _deltaY; // _y2 - _y1;
        private float _power;

        public Formula(int x1, float y1, int x2, float y2, float power)
        {
            // x2 must exceed x1, so _deltaX is positive and never zero.
            if (x2 <= x1)
            {
                throw new Exception("ScoreFormula constructor error");
            }

            _x1 = x1;
            _y1 = y1;
            _x2 = x2;
            _power = power;

            // A negative power is rejected. Power 0 gives y2 for every x, since Math.Pow then
            // returns 1.
            if (this._power < -1e-45f)
            {
                throw new Exception("ScoreFormula constructor error");
            }
            
            _deltaX = x2 - x1;
            _deltaY = y2 - y1;
        }

        public float CalcY(int x)
        {
            int xRelativeToXBegin = x - _x1;
            // With x1 0, y1 10, x2 100, y2 50 and power 2, x 50 gives 0.5^2 * 40 + 10 = 20. Power
            // 1 gives a straight line.
            double fraction = Math.Pow((xRelativeToXBegin / _deltaX), _power);

            float valueRelativeToYBegin = (float)(fraction * _deltaY);
            float value = valueRelativeToYBegin + _y1;  // Relative to 0
            return value;
        }

        public float CalcY(float x)
        {
            float xRelativeToXBegin = x - _x1;
            double fraction = Math.Pow((xRelativeToXBegin / _deltaX), _power);

            float valueRelativeToYBegin = (float)(fraction * _deltaY);
            float value = valueRelativeToYBegin + _y1;  // Relative to 0
            return value;
        }
    }
}
