using System;
using System.Collections.Generic;
using Belmebex.GlobalUtil;

namespace Belmebex.Map
{
	/// <summary>The path a road calculation found: its grid elements and where it crosses the map boundary.</summary>
	public class RoadCreation
	{
		private FastArrayList_Point _ges;
		/// <summary>
		/// Indices into the GES list where the path crosses the map boundary.
		/// </summary>
		private FastArrayList_Int32 _indexen_GES_StartCrossMapBoundary;

		public RoadCreation(FastArrayList_Point ges, FastArrayList_Int32 indexen_GES_StartCrossMapBoundary)
		{
			// Both lists are kept by reference, not copied, so the read-only views below show any
			// later change to them.
			_ges = ges;
			_indexen_GES_StartCrossMapBoundary = indexen_GES_StartCrossMapBoundary;
		}

		public FastArrayList_Point_ReadOnly GES
		{
			get { return _ges; }
		}

		public FastArrayList_Int32_ReadOnly Indexen_GES_StartCrossMapBoundary
		{
			get { return _indexen_GES_StartCrossMapBoundary; }
		}
	}

	/// <summary>The extra path costs of one kind of road calculation.</summary>
	internal class RoadCreation_Data
	{
		internal Dictionary<int, int> _extraCost_GELocationType;
		internal Dictionary<Landscape, int> _extraCost_Landscape;
		internal int _extraCost_PerRoad;
		internal int _extraCost_PerRoad_InNeighbor;
		internal int _extraCost_Harbor;
		internal int _extraCost_CrossMapBoundary;
		internal int[] _extraCost_MaxCountSameSurface_Neighbors;
	}
}
