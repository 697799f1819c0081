/*
 * Orders integer column indices of a two-dimensional Influence table within one fixed row, so a
 * list of indices can be sorted by how IsOtherCloser ranks their entries; the row and the table
 * must be set before sorting.
 */
namespace DJGLDHACNIAIEHPKDBGCOJDAPPGCNMEEFIMI
{
	internal class HCPBPANJGLENPAKFMFOPKNBOJNJNDKCMHDNM : System.Collections.Generic.IComparer<int>
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal HCPBPANJGLENPAKFMFOPKNBOJNJNDKCMHDNM()
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public int Compare(int x, int y)
		{
			Belmebex.Game.Influence.Move.Influence first = AFMCLFKGFNKLABKBFNFMJPHAEIMBDLDIJINE[LKJKIFMOFKKGFBFMBPALAKGEKEOJDLJCHJED, x];
			Belmebex.Game.Influence.Move.Influence second = AFMCLFKGFNKLABKBFNFMJPHAEIMBDLDIJINE[LKJKIFMOFKKGFBFMBPALAKGEKEOJDLJCHJED, y];
			if (x == y)
			{
				return 0;
			}
			// Equal indices alone give 0; otherwise x goes after y when its entry reports y's
			// entry as closer, so sorting puts closer entries first.
			if (first.IsOtherCloser(second))
			{
				return 1;
			}
			return -1;
		}

		internal int LKJKIFMOFKKGFBFMBPALAKGEKEOJDLJCHJED;

		internal Belmebex.Game.Influence.Move.Influence[,] AFMCLFKGFNKLABKBFNFMJPHAEIMBDLDIJINE;
	}
}
