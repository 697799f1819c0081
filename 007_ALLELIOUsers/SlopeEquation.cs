using System;
using System.Drawing;

namespace Belmebex.GlobalUtil
{
    public class SlopeEquation
    {
        double _slope;
        double _angle;
        double _constant;
        Point _start;
        Point _end;

        public Point Start
        {
            get { return _start; }
        }
        public Point End
        {
            get { return _end; }
        }
        public double Slope
        {
            get { return _slope; }
        }
        public double Angle
        {
            get { return _angle; }
        }
        public double Constant
        {
            get { return _constant; }
        }
        /// <summary>
        /// An end equal to EmptyPoint marks a ray made by RotateAndMakeInfinite, with no end bound.
        /// </summary>
        public bool IsInfinite
        {
            get
            {
                if (_end == UtilConstants.EmptyPoint)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Construct a line equation between 2 points 
        /// </summary>
        public SlopeEquation(Point start, Point end)
        {
            // A vertical segment divides by zero and gives an infinite slope; identical start and
            // end give NaN, which the infinity checks below do not catch.
            _slope = ((double)(end.Y - start.Y)) / ((double)(end.X - start.X));
            _angle = Math.Atan(_slope);
            // Intercept from the end point: start (0,1), end (2,5) gives slope 2 and constant 5 -
            // 2*2 = 1.
            _constant = end.Y - _slope*end.X;
            _start = start;
            _end = end;
        }

        /// <summary>
        ///  calculate y for x with the equation. this method maybe adjusted for rounding errors.
        ///  rounding irrelevant since using integer offset in 2D is used unless start,end relevant
        /// </summary>
        /// <returns>y</returns>
        public int CalcY(int x)
        {
            // For an infinite slope the formula cannot be used, so the start coordinate is
            // returned.
            if (Math.Abs(_slope) == double.PositiveInfinity)
            {
                return _start.Y;
            }
            // With slope 2 and constant 1, CalcY(3) is 7 and CalcX(7) is 3.
            return (int)Math.Round(_slope * x + _constant);
        }
        /// <summary>
        /// calculate x for y with the equation. this method maybe adjusted for rounding errors
        /// </summary>
        /// <returns>x</returns>
        public int CalcX(int y)
        {
            if (Math.Abs(_slope) == double.PositiveInfinity)
            {
                return _start.X;
            }
            return (int)Math.Round((y - _constant) / _slope);
        }
        /// <summary>
        ///  calculate y for x with the equation. this method maybe adjusted for rounding errors.
        /// </summary>
        /// <returns>y</returns>
        public double CalcY(double x)
        {
            if (Math.Abs(_slope) == double.PositiveInfinity)
            {
                return _start.Y;
            }
            return _slope * x + _constant;
        }
        /// <summary>
        /// calculate x for y with the equation. this method maybe adjusted for rounding errors
        /// </summary>
        /// <returns>x</returns>
        public double CalcX(double y)
        {
            if (Math.Abs(_slope) == double.PositiveInfinity)
            {
                return _start.X;
            }
            return (y - _constant) / _slope;
        }
        /// <summary>
        /// Check if a point is contained within the line segment of this slope equation.
        /// </summary>
        public bool ContainsPoint(Point p)
        {
            // Checks x-from-y first and y-from-x second; either match counts, so both steep and
            // shallow lines hit integer points.
            if (CalcX(p.Y) != p.X)
            {
                if (CalcY(p.X) != p.Y)
                    return false;
            }
            return IsPointBetweenStartEnd(p);
        }       
        internal bool IsPointBetweenStartEnd(Point p)
        {
            if (_end == UtilConstants.EmptyPoint)
            {
                return true;
            }
            return UtilGraphics.IsPointBetweenPoints(_start, _end, p);
        }
        public SlopeEquation Clone()
        {
            // The fields are copied after construction because a rotated ray's end is EmptyPoint,
            // and recomputing from start and end would give a different slope.
            SlopeEquation newSE = new SlopeEquation(_start,_end);
            newSE._slope = _slope;
            newSE._angle = _angle;
            newSE._constant = _constant;
            return newSE;
        }
        public void RotateAndMakeInfinite(int degreesRotation, Point newStart)
        {
            _start = newStart;
            _end = UtilConstants.EmptyPoint;
            // Degrees to radians: 90 becomes π/2.
            double rotationRadians = degreesRotation/360.0f*2*Math.PI;
            _angle +=  rotationRadians;
            // Only one turn is subtracted, and only above 2π; tan repeats every π, so the slope is
            // the same either way.
            _angle = _angle > (2*Math.PI)?_angle- (2*Math.PI):_angle;
            // Slope 1 (π/4) rotated by 90 degrees gives roughly -1; through new start (2,3) the
            // constant becomes 3 + 2 = 5.
            _slope = Math.Tan(_angle);
            _constant = _start.Y - _slope * _start.X;
        }
    }
    public enum ConnectRemoteType { LAN, Internet };
}
