/*
 * Orders territory nodes by ascending TerritoryCount and breaks ties with a per-node lookup
 * indexed through the owning evaluator.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace TerritoryEvaluation
{
	internal class TerritoryNodeComparer : IComparer<MMNGAIIMIDMIGOGNCMMCIJJGPKDNJDPOEPHG.CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public TerritoryNodeComparer()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(MMNGAIIMIDMIGOGNCMMCIJJGPKDNJDPOEPHG.CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM x, MMNGAIIMIDMIGOGNCMMCIJJGPKDNJDPOEPHG.CMLHIMDDGOMIOKLGFCMHNFCPNIKLADGPOHAM y)
		{
			// The identity check comes first because the tie-break below never returns 0, so
			// without it a node would compare unequal to itself.
			if ((object)y == (object)x)
			{
				return 0;
			}
			TerritoryNode left = (TerritoryNode)x;
			TerritoryNode right = (TerritoryNode)y;
			if (left.TerritoryCount == right.TerritoryCount)
			{
				// On equal counts, the node with the smaller looked-up value sorts first; equal
				// looked-up values give 1.
				if (left.IMLGNNKECGDIMEOCEGMDLFFHEKOHJBBIDCJO.FMALIIHCENEFKMEMLFJANFEGDHOKKFMCLCAJ[left.DMKDOBAKHGDPKMAGDKEKMHANIINDHMGENOND.HFGMLHEHKEBMIPEEABFPDHMIECKDAHMFOJOK] < right.IMLGNNKECGDIMEOCEGMDLFFHEKOHJBBIDCJO.FMALIIHCENEFKMEMLFJANFEGDHOKKFMCLCAJ[right.DMKDOBAKHGDPKMAGDKEKMHANIINDHMGENOND.HFGMLHEHKEBMIPEEABFPDHMIECKDAHMFOJOK])
				{
					return -1;
				}
				return 1;
			}
			// Example: counts of 3 and 5 give -2, so the node with 3 comes first.
			return left.TerritoryCount - right.TerritoryCount;
		}
	}
}
