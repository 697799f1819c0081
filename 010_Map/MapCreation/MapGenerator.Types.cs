using System;

namespace Belmebex.Map.MapCreation
{
	internal partial class MapGenerator
	{
		/// <summary>The territory a grid element is given to while the generator grows territories (GridElement._territoryCreation).</summary>
		internal partial class TerritoryCreation
		{
		}

		/// <summary>The land mass a grid element belongs to while the generator groups land (GridElement._gesMassa).</summary>
		internal partial class GEMassa
		{
		}
	}
}
