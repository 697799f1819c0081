/*
 * Holds the four corners of a quadrilateral, pulls each corner toward its partner on the same
 * side, and exports the corners as floats. _LB pairs with _LO and _RB pairs with _RO. Reset
 * returns every corner to UtilConstants.EmptyPoint, and ApplyDemping and Export both throw while
 * _LB is still unset.
 */
using System;
using System.Drawing;


namespace Belmebex.GlobalUtil.Trapezoide
{
    public class Single
    {
        // --- Corners, set by user
        public Point _LB, _RB, _LO, _RO;

        public float _units_Demping_LB, _units_Demping_RB, _units_Demping_LO, _units_Demping_RO;

        //--- Methods

        public void ApplyDemping(float demping_PerUnit)
        {
            if (_LB == UtilConstants.EmptyPoint)
            {
                throw new Exception("Trapezoide error");
            }
            // The corners are copied first so that all four moves start from the original
            // positions. Without the copies, _LO would move toward the already shifted _LB.
            Point LB = _LB;
            Point RB = _RB;
            Point LO = _LO;
            Point RO = _RO;

            // Each corner's fraction is its own unit count times demping_PerUnit, capped at 0.5.
            // At 0.1 per unit, 4 units give 0.4, while 6 units give 0.6 and so become 0.5.
            float units_Demping_LB = _units_Demping_LB * demping_PerUnit;
            if (units_Demping_LB > 0.5f)
            {
                units_Demping_LB = 0.5f;
            }

            float units_Demping_RB = _units_Demping_RB * demping_PerUnit;
            if (units_Demping_RB > 0.5f)
            {
                units_Demping_RB = 0.5f;
            }

            float units_Demping_LO = _units_Demping_LO * demping_PerUnit;
            if (units_Demping_LO > 0.5f)
            {
                units_Demping_LO = 0.5f;
            }

            float units_Demping_RO = _units_Demping_RO * demping_PerUnit;
            if (units_Demping_RO > 0.5f)
            {
                units_Demping_RO = 0.5f;
            }

            _LB = UtilGraphics.GetPointBetweenPoints(LB, LO, units_Demping_LB);
            _RB = UtilGraphics.GetPointBetweenPoints(RB, RO, units_Demping_RB);
            _LO = UtilGraphics.GetPointBetweenPoints(LO, LB, units_Demping_LO);
            _RO = UtilGraphics.GetPointBetweenPoints(RO, RB, units_Demping_RO);
        }

        internal void Reset()
        {
            _LB = UtilConstants.EmptyPoint;
            _RB = UtilConstants.EmptyPoint;
            _LO = UtilConstants.EmptyPoint;
            _RO = UtilConstants.EmptyPoint;

            _units_Demping_LB = 0;
            _units_Demping_RB = 0;
            _units_Demping_LO = 0;
            _units_Demping_RO = 0;
        }

        internal PointF[] Export()
        {
            if (_LB == UtilConstants.EmptyPoint)
            {
                throw new Exception("Trapezoide error");
            }

            // The output order is LB, RB, LO, RO.
            PointF[] aPointF = new PointF[4];
            aPointF[0] = new PointF(_LB.X, _LB.Y);
            aPointF[1] = new PointF(_RB.X, _RB.Y);
            aPointF[2] = new PointF(_LO.X, _LO.Y);
            aPointF[3] = new PointF(_RO.X, _RO.Y);

            return aPointF;
        }
    }
}
