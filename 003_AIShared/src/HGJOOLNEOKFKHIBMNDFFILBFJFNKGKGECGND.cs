using Belmebex.Game.TerritoryModel;
using Belmebex.GlobalUtil.Script;
using Belmebex.Game.Influence.Distance;
using Belmebex.Game;
using Belmebex.GlobalUtil.Elements.External.StaticTexts;

namespace Weighting
{
	internal class WeightedEntry
	{
        internal PLCAHMKABNMNIKEHFLJNHKJNANHNBIKPBFMK.BIEEEPGJOJLHMMNFAFKHNMCGJNIEOAIHBIKE Analyzer;

        internal float Weight;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public WeightedEntry()
		{
		}
	}
}
