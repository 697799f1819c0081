/*
 * Orders Points by X by subtracting the X values, ascending or descending as chosen at
 * construction.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Belmebex.GlobalUtil.Sorters
{
	public class SortPointsOnX : IComparer<Point>
	{
		private bool		_ascending;

		public SortPointsOnX(bool ascending)
		{
			_ascending = ascending;
		}

#region IComparer Members

		public int Compare(Point p1, Point p2)
		{
			if (_ascending)
			{
				return p1.X - p2.X;
			}
			else
			{
				return p2.X - p1.X;
			}
		}

#endregion
	}
}
