/*
 * Part of the map generator: it assigns surface types to grid cells, sets random plain sizes, sums
 * plain weights over a rectangle, and builds one editor object per activated territory road, per
 * harbor and per territory. GenerateSurfaces keeps drawing surface types from a pool that refills
 * once empty. Each pass collects the cells where the drawn type can be placed and grows it over
 * some of them, until the reserved share, the cells already surfaced and the rejected cells use up
 * the grid. The comparers order curves, territories and grid elements for sorting; the
 * neighbor-ratio comparer needs Initialize called before any comparison.
 */
using KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP;
using Belmebex.Map;
using System;
using System.Collections.Generic;
using System.Drawing;
using Belmebex.GlobalUtil;
using Belmebex.Map.Surfaces;
using System.Runtime.CompilerServices;

namespace Belmebex.Map.MapCreation
{
	partial class MapGenerator
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		void GenerateSurfaces()
		{
			Random random = GNBPCJCFIFDPFOPGGGLPFLECIJHAFBKMIECD();

			int gridSize = EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GridGrootte.X * EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GridGrootte.Y;

			FastArrayList_IIndex candidates = new FastArrayList_IIndex(gridSize, gridSize - 1, false);
			Belmebex.Map.Surfaces.ContinentGenerateSurfaces continentSurfaces = Map.GetContinentGenerateSurfaces("default");
			Belmebex.Map.Generation.SurfaceAreaGenerator generator = new Belmebex.Map.Generation.SurfaceAreaGenerator(random, EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF, 0.01f);
			_ = Map.SurfacesAvailable;
			List<GenerateSurface> surfaces = new List<GenerateSurface>();
			float percMin = 0.5f;
			float percMax = 0.5f;
			// With both percentages at 0.5, min equals max; for a 100-cell grid both are 50, and
			// Next(50, 50) returns 50.
			int min = (int)(gridSize * percMin);
			int max = (int)(gridSize * percMax);
			int reserved = random.Next(min, max);

			// The loop ends only through the break below, once no unreserved, unsurfaced and
			// unrejected cells remain.
			while (true)
			{
				// The pool starts empty and refills only after every drawn type has been removed,
				// so each non-null type is drawn once per round.
				if (surfaces.Count == 0)
				{
					for (int index = 0; index < continentSurfaces.GenerateSurfaces.Length; index++)
					{
						if (continentSurfaces.GenerateSurfaces[index] != null)
						{
							surfaces.Add(continentSurfaces.GenerateSurfaces[index]);
						}
					}
				}

				int surfaceIndex = random.Next(0, surfaces.Count);
				GenerateSurface surface = surfaces[surfaceIndex];
				surfaces.RemoveAt(surfaceIndex);

				int surfaceCount = 0;
				candidates.Clear();
				// Both bounds are inclusive, so the whole grid is scanned again on every pass.
				for (int x = 0; x <= FLFKJCOFLBAEMCJGDENBOBJDOOFFECCFOHFD; x++)
				{
					for (int y = 0; y <= GKKAMEKKFLLKNEDLHBFGCLKAPKJDCGMANGGA; y++)
					{
						GridElement element = JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM[x, y];
						if (generator.CanPlace(element, surface))
						{
							candidates.Add(element);
						}

						if (element._surface != null)
						{
							surfaceCount++;
						}
					}
				}

				// Example: a 100-cell grid with 50 reserved, 30 cells already surfaced and 5
				// rejected leaves 15.
				int remaining = gridSize - reserved - surfaceCount - generator.RejectedElements.Count;
				if (remaining <= 0)
				{
					break;
				}

				int terrsMin = (int)(gridSize * surface.PercGESTerrs_Min);
				int terrsMax = (int)(gridSize * surface.PercGESTerrs_Max);
				// The size is drawn in [terrsMin, terrsMax) and then capped so it never exceeds
				// the cells still free.
				int terrs = random.Next(terrsMin, terrsMax);
				if (terrs > remaining)
				{
					terrs = remaining;
				}

				// A PercCondensation of 0.3 rounds to 30, so 30 of the 100 possible draws choose a
				// compact cluster; otherwise the type grows along an outline.
				bool condense = random.Next(0, 100) < (int)(Math.Round(surface.PercCondensation * 100f));
				if (condense)
				{
					generator.GrowCluster(candidates, surface, terrs);
				}
				else
				{
					generator.GrowAlongOutline(candidates, surface, terrs);
				}
			}

			// After generation, the surface is cleared on non-coastal water, on water that has a
			// harbor, on territory centers and on land edges.
			for (int x = 0; x <= FLFKJCOFLBAEMCJGDENBOBJDOOFFECCFOHFD; x++)
			{
				for (int y = 0; y <= GKKAMEKKFLLKNEDLHBFGCLKAPKJDCGMANGGA; y++)
				{
					GridElement element = JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM[x, y];

					if (element._landscape == Landscape.Water && (element.Location & GELocationType.Coast_Water) != GELocationType.Coast_Water)
					{
						element._surface = null;
					}
					else if (element._landscape == Landscape.Water && element.Harbor != null)
					{
						element._surface = null;
					}
					else if ((element._location & GELocationType.TerrCenter) == GELocationType.TerrCenter)
					{
						element._surface = null;
					}
					else if ((element._location & GELocationType.Edge_Land) == GELocationType.Edge_Land)
					{
						element._surface = null;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void GeneratePlainsSizes(bool withLastPlain)
		{
			Random random = GNBPCJCFIFDPFOPGGGLPFLECIJHAFBKMIECD();

			int lastSize = 30;
			int outerSize = 30;
			int middleSize = 30;

			float factor = 1.25f;

			// The upper bound is (int)(30 * 1.25) = 37 and is exclusive, so each size falls
			// between 30 and 36.
			lastSize = random.Next(lastSize, (int)(lastSize * factor));
			outerSize = random.Next(outerSize, (int)(outerSize * factor));
			middleSize = random.Next(middleSize, (int)(middleSize * factor));

			// The five entries are mirrored around the middle: the first is 0, both outer entries
			// share one value, and the last is 0 unless withLastPlain is set.
			EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.Update_PlainsSizes(new int[] { 0, outerSize, middleSize, outerSize, withLastPlain ? lastSize : 0 });
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int CountPlainsWeight(Point from, Point to)
		{
			int total = 0;

			// The rectangle includes both corners. Each territory cell adds the weight of its
			// row's plain type, so cells of any other landscape add nothing.
			for (int y = from.Y; y <= to.Y; y++)
			{
				Belmebex.Map.Plains.PlainType plainType = EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.GetPlainType(y);
				for (int x = from.X; x <= to.X; x++)
				{
					if (JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM[x, y].Landscape == Landscape.Territory)
					{
						total += NHJOBCABIJMKBHPLMENNGCJBBNGHPMKBBIJF[(int)plainType];
					}
				}
			}

			return total;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void CreateRiverRoads()
		{
			int count = EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.Roads.Length;
			for (int index = 0; index < count; index++)
			{
				// Only activated roads of type TerritoryToTerritory produce an editor road.
				if (EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.Roads[index].Type == Belmebex.Map.Roads.RoadType.TerritoryToTerritory)
				{
					if (EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.Roads[index].IsActivated)
					{
						FastArrayList_Point[] points = EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.Roads[index].GetPointsDisplay();
						// The road runs from the first point of the first display segment to the
						// last point of the last segment.
						new Belmebex.Map.Editor.Road(EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer.IndexGenerator.RequestIndex(typeof(Belmebex.Map.Editor.Road)), points[0][0], points[points.Length - 1][points[points.Length - 1].Count - 1], EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer);
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void CreateHarbors()
		{
			int count = EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.Harbors.Length;
			for (int index = 0; index < count; index++)
			{
				// Every harbor gets an editor object placed at its PGe element, with an index
				// requested for the Harbor type.
				new Belmebex.Map.Editor.Harbor(EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer.IndexGenerator.RequestIndex(typeof(Belmebex.Map.Editor.Harbor)), EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF, EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.Harbors[index].PGe);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void CreateTerritoryCenters()
		{
			int count = EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.Territories.Length;
			for (int index = 0; index < count; index++)
			{
				// Every territory gets a center object at its GECenter, with an index requested
				// for the CC_GeCenter type.
				new Belmebex.Map.Editor.CC_GeCenter(EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer.IndexGenerator.RequestIndex(typeof(Belmebex.Map.Editor.CC_GeCenter)), EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF, EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.Territories[index].GECenter);
			}
		}
	}

	class ClosedCurveIndexComparer : IComparer<ClosedCurve>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal ClosedCurveIndexComparer()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int IComparer<ClosedCurve>.Compare(ClosedCurve first, ClosedCurve second)
		{
			// Sorts curves by ascending Index.
			return first.Index - second.Index;
		}
	}

	class TerritoryNeighborComparer : IComparer<Territory>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal TerritoryNeighborComparer()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int IComparer<Territory>.Compare(Territory first, Territory second)
		{
			// A territory compared with itself is equal. Otherwise fewer neighbors sort first, and
			// equal counts fall back to ascending Index.
			if (first == second)
			{
				return 0;
			}

			if (first.Neighbors.Count < second.Neighbors.Count)
			{
				return -1;
			}
			else if (first.Neighbors.Count > second.Neighbors.Count)
			{
				return 1;
			}

			return first.Index - second.Index;
		}
	}

	class ClosedCurveNeighborRatioComparer : IComparer<ClosedCurve>
	{
		int[] plainOrder;
		Dictionary<ClosedCurve, float> neighborRatios;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal ClosedCurveNeighborRatioComparer()
		{

			neighborRatios = new Dictionary<ClosedCurve, float>();

			// The array is sized to the number of PlainType values, and polar, moderate and desert
			// get ranks 0, 1 and 2.
			plainOrder = new int[Enum.GetValues(typeof(Belmebex.Map.Plains.PlainType)).Length];
			plainOrder[(int)Belmebex.Map.Plains.PlainType.Polar] = 0;
			plainOrder[(int)Belmebex.Map.Plains.PlainType.Moderate] = 1;
			plainOrder[(int)Belmebex.Map.Plains.PlainType.Desert] = 2;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Initialize(Map map)
		{
			// Ratios are rebuilt from scratch. Compare looks curves up in this dictionary, so any
			// curve left out of Initialize makes it throw KeyNotFoundException.
			neighborRatios.Clear();

			float ratio;
			foreach (ClosedCurve curve in map.MapObjectContainer.PCABOLPDMCEFDPILHMEBPMMBCEEKMALPELFC())
			{
				ratio = 0f;
				if (curve.CoordinatenGridTerritory.Count > 0)
				{
					// Example: 4 neighbors over 8 territory cells gives 0.5. A curve without
					// territory cells gets 0 instead of dividing by zero.
					ratio = curve.GetNeighbors().Count / (float)curve.CoordinatenGridTerritory.Count;
				}

				neighborRatios.Add(curve, ratio);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int IComparer<ClosedCurve>.Compare(ClosedCurve first, ClosedCurve second)
		{
			// A single-cell curve sorts ahead of any larger one. When both have one cell, or
			// neither does, the ratio decides.
			if (first.CoordinatenGridTerritory.Count == 1 && second.CoordinatenGridTerritory.Count > 1)
			{
				return -1;
			}
			else if (second.CoordinatenGridTerritory.Count == 1 && first.CoordinatenGridTerritory.Count > 1)
			{
				return 1;
			}

			// Higher ratios sort first, and ratios within float.Epsilon of each other compare as
			// equal.
			if (neighborRatios[first] > neighborRatios[second] + float.Epsilon)
			{
				return -1;
			}
			else if (neighborRatios[second] > neighborRatios[first] + float.Epsilon)
			{
				return 1;
			}

			return 0;
		}
	}

	class GridElementComparer : IComparer<IIndex>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public GridElementComparer()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(IIndex first, IIndex second)
		{
			// Both arguments must be GridElement instances, or the cast throws
			// InvalidCastException. Elements sort by ascending _sortVal.
			GridElement firstElement = (GridElement)first;
			GridElement secondElement = (GridElement)second;

			return firstElement._sortVal - secondElement._sortVal;
		}
	}
}
