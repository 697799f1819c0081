/*
 * Orders search-tree nodes by Score from highest to lowest, except that a node scoring at or below
 * float.MinValue sorts ahead of the others.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace MoveSorting
{
	internal class MoveScoreComparer : IComparer<Belmebex.AI_Shared.Engines.SearchTree.Node>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MoveScoreComparer()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int IComparer<Belmebex.AI_Shared.Engines.SearchTree.Node>.Compare(Belmebex.AI_Shared.Engines.SearchTree.Node x, Belmebex.AI_Shared.Engines.SearchTree.Node y)
		{
			// Only scores less than float.Epsilon apart, in practice identical ones, count as
			// equal; this includes two nodes both at float.MinValue.
			if (Math.Abs(x.Score - y.Score) < float.Epsilon)
			{
				return 0;
			}
			if (x.Score <= float.MinValue)
			{
				return -1;
			}
			if (y.Score <= float.MinValue)
			{
				return 1;
			}
			// Example: x at 2.0 and y at 5.0 returns 1, so y comes before x.
			if (y.Score > x.Score)
			{
				return 1;
			}
			if (x.Score > y.Score)
			{
				return -1;
			}
			return 0;
		}
	}
}
