/*
 * Sorts indices ascending by their entry in Values, which must be set first.
 */
using System.Collections.Generic;

namespace AI_Shared
{
	internal class ValueIndexComparer : IComparer<int>
	{
		internal ValueIndexComparer()
		{
		}

		public int Compare(int k, int l)
		{
			return this.Values[k] - this.Values[l];
		}

		internal int[] Values;
	}
}
