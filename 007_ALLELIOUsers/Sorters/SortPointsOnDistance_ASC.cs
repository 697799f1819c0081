/*
 * Orders points by ascending UtilGraphics.CalcDistance to _pTarget, and counts distances within
 * double.Epsilon of each other as equal. _pTarget starts as UtilConstants.EmptyPoint, so callers
 * set it before sorting.
 */
using System.Drawing;
using System.Collections.Generic;

namespace Belmebex.GlobalUtil.Sorters
{
	public class SortPointsOnDistance_ASC: IComparer<Point>
	{
		public Point _pTarget;

		public SortPointsOnDistance_ASC()
		{
            _pTarget = UtilConstants.EmptyPoint;
		}

        private int CalcDistance_Manhattan(Point pGe1, Point pGe2)
        {
            return UtilGraphics.CalcDistance_Manhattan(pGe1, pGe2);
        }

        #region IComparer<Point> Members

        int IComparer<Point>.Compare(Point x, Point y)
        {
            double xd = UtilGraphics.CalcDistance(x, _pTarget);
            double yd = UtilGraphics.CalcDistance(y, _pTarget);
            if (xd < yd - double.Epsilon)
            {
                return -1;
            }
            if (xd > yd + double.Epsilon)
            {
                return 1;
            }
            return 0;
        }

        #endregion
    }
}
