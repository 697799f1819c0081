/*
 * Pairs a search-tree node with a float weight; both fields stay at their defaults, null and 0,
 * until a caller sets them.
 */
using Belmebex.Game.Influence.Distance;
using Belmebex.Game;

namespace Weighting
{
	internal class WeightedEntry
	{
        internal Belmebex.AI_Shared.Engines.SearchTree.Node Analyzer;

        internal float Weight;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public WeightedEntry()
		{
		}
	}
}
