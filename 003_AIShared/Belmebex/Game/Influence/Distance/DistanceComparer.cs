/*
 * Orders territory indices by their Influence entries for source src before border recalculation;
 * src and GlobalCosts must be set first.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Belmebex.Game.Influence.Distance;

namespace Belmebex.Game.Influence.Distance
{
	internal class DistanceComparer : IComparer<int>
	{
		internal int src;
		internal Influence[,] GlobalCosts;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal DistanceComparer()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(int x, int y)
		{
			Influence first = this.GlobalCosts[this.src, x];
			Influence second = this.GlobalCosts[this.src, y];
			// Distinct indices never compare equal; IsOtherCloser alone decides the order.
			if (x == y)
			{
				return 0;
			}

			/* Longer is Less */
			if (first.IsOtherCloser(second))
			{
				return 1;
			}
			return -1;
		}
	}
}
