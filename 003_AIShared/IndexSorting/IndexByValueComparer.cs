/*
 * Orders integer indices by the values they point to in an array set through SetValues, which must
 * run before Compare.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace IndexSorting
{
	internal class IndexByValueComparer : IComparer<int>
	{
		private int[] values;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal IndexByValueComparer()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void SetValues(int[] newValues)
		{
			values = newValues;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(int x, int y)
		{
			// Example: with values {5, 2}, Compare(0, 1) returns 3, so index 1 sorts first.
			int difference = values[x] - values[y];
			return difference;
		}
	}
}
