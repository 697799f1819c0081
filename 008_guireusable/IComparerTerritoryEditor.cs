/*
 * Orders list items that carry a Territory in their Tag, first by continent name and then by
 * territory name, with territories that have no continent sorted first.
 */
using System.Collections;

using GlacialComponents.Controls;

using Belmebex.Map;

namespace Belmebex.GuiReusable
{
	public class IComparerTerritoryEditor : IComparer
	{
		public IComparerTerritoryEditor()
		{
		}

		public int Compare(object x, object y)
		{
			if (x == y) return 0;

			GLItem glItemX = (GLItem)x;
			GLItem glItemY = (GLItem)y;
			Territory territoryX = (Territory)glItemX.Tag;
			Territory territoryY = (Territory)glItemY.Tag;

			// Territories on the same continent, including both having none, are ordered by their
			// own FullName.
			if (territoryX.Continent == territoryY.Continent)
			{
				return string.Compare(territoryX.FullName, territoryY.FullName);
			}
			if (territoryX.Continent == null)
			{
				return -1;
			}
			if (territoryY.Continent == null)
			{
				return 1;
			}
			// Different continents that share a FullName compare as 0 here.
			return string.Compare(territoryX.Continent.FullName, territoryY.Continent.FullName);
		}
	}
}
