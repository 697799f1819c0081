/*
 * Orders points by UtilGraphics.CalcDistance to _pTarget, farthest first; _pTarget must be set
 * before sorting.
 */
using System.Drawing;
using System.Collections.Generic;

namespace Belmebex.GlobalUtil.Sorters
{
	public class SortPointsOnDistance_DESC : IComparer<Point>
	{
		public Point _pTarget;
		public SortPointsOnDistance_DESC()
		{
			_pTarget = UtilConstants.EmptyPoint;
		}
		private int CalcDistance_Manhattan(Point pGe1, Point pGe2)
		{
			return UtilGraphics.CalcDistance_Manhattan(pGe1, pGe2);
		}
		int IComparer<Point>.Compare(Point x, Point y)
		{
			double dblDistanceX = UtilGraphics.CalcDistance(x, _pTarget);
			double dblDistanceY = UtilGraphics.CalcDistance(y, _pTarget);
			// A closer x returns 1, so it sorts after y: distances 3 and 5 give 1, and 5 and 3
			// give -1.
			if (dblDistanceX < dblDistanceY - double.Epsilon)
			{
				return 1;
			}
			if (dblDistanceX > dblDistanceY + double.Epsilon)
			{
				return -1;
			}
			return 0;
		}
	}
}
