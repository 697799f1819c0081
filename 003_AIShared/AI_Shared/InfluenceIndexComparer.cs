/*
 * Sorts column indices of row Row in Influences by how close each entry is; set Row and Influences
 * before sorting.
 */
using System.Collections.Generic;
using Belmebex.Game.Influence.Attack;

namespace AI_Shared
{
	internal class InfluenceIndexComparer : IComparer<int>
	{
		internal InfluenceIndexComparer()
		{
		}

		public int Compare(int k, int l)
		{
			Influence influence = this.Influences[this.Row, k];
			Influence influence2 = this.Influences[this.Row, l];
			if (k == l)
			{
				return 0;
			}
			// If l's entry is closer, k sorts after it.
			if (influence.IsOtherCloser(influence2.Count, influence2.Previous))
			{
				return 1;
			}
			return -1;
		}

		internal int Row;

		internal Influence[,] Influences;
	}
}
