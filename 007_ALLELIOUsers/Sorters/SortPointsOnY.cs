/*
 * Compares points by Y alone, ascending or descending according to the constructor flag: (0, 3)
 * against (0, 7) gives -4 when ascending.
 */
using System.Drawing;
using System.Collections.Generic;

namespace Belmebex.GlobalUtil.Sorters
{
	public class SortPointsOnY : IComparer<Point>
	{
		private bool _ascending;
		public SortPointsOnY(bool ascending) 
		{
			_ascending = ascending;
		}
		public int Compare(Point p1, Point p2)
		{
			if (_ascending)
			{
				return p1.Y - p2.Y;
			}
			return p2.Y - p1.Y;
		}
	}
}
