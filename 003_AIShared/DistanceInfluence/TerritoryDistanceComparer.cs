/*
 * Orders territory indices by how far each is from SourceIndex, reading row SourceIndex of
 * Distances; both fields must be set before a sort uses it.
 */
using System.Collections.Generic;
using Belmebex.Game;

namespace DistanceInfluence
{
	internal class TerritoryDistanceComparer : System.Collections.Generic.IComparer<int>
	{
		internal int SourceIndex;

		internal int[,] Distances;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal TerritoryDistanceComparer()
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public int Compare(int first, int second)
		{
			// For distances 2 and 5 this returns -3, so the first territory sorts as closer.
			return this.Distances[this.SourceIndex, first] - this.Distances[this.SourceIndex, second];
		}
	}
}
