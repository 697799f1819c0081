/*
 * Checks the random map generator behind Map.CreateMap against the rules a finished map keeps, and
 * against itself. Settings builds a NewMapSettings from the values the theory varies. CreateMap
 * turns those settings into a map, and AssertConsistent checks how territories, continents,
 * neighbors, roads and harbors refer to one another. Describe flattens a map into text lines so
 * that two runs on the same seed can be compared. Most facts share one lazily built map from the
 * default settings on seed 5, and the static constructor must set the environment field before any
 * map is built.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Belmebex.GlobalUtil;
using Belmebex.Map;
using Xunit;

namespace Belmebex.Tests
{
	public class MapGeneratorTests
	{
		/// <summary>
		/// Sets the private static field by reflection. If the field were renamed, GetField would
		/// return null and SetValue would throw, which fails the type initializer and so every test
		/// in the class.
		/// </summary>
		static MapGeneratorTests()
		{
			// the test host has no entry assembly to tell the environment by: run as the game does
			typeof(UtilEnvironment).GetField("_environmentType", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, EnvironmentType.Belmebex);
		}

		/// <summary>
		/// Only the values the theory varies come in as parameters. PixelGrootte, PercKristTovCond
		/// and PercTerritory stay fixed, so the two data rows differ only in what they pass.
		/// </summary>
		private static NewMapSettings Settings(int gridSize, int territories, int continents, float percHarbors, float percRoads, bool crossMapBoundary, int seed)
		{
			NewMapSettings settings = new NewMapSettings();
			settings.GridGrootte = gridSize;
			settings.PixelGrootte = new Point(1024, 768);
			settings.CountTerritories = territories;
			settings.CountContinents = continents;
			settings.PercKristTovCond = 0.012f;
			settings.PercTerritory = 0.4f;
			settings.PercHarbors = percHarbors;
			settings.PercRoads = percRoads;
			settings.CrossMapBoundary = crossMapBoundary;
			settings.SeedInput = seed;
			return settings;
		}

		// What a generated map holds, in a form two maps can be compared by.
		private static List<string> Describe(Map.Map map)
		{
			List<string> lines = new List<string>();
			foreach (Territory territory in map.Territories)
			{
				List<int> neighbors = new List<int>();
				foreach (Territory neighbor in territory.Neighbors)
				{
					neighbors.Add(neighbor.Index);
				}
				// Sorted so the line does not depend on the order Neighbors holds them in:
				// neighbors 7, 2 and 5 give "2,5,7" either way.
				neighbors.Sort();
				lines.Add(territory.Index + " " + territory.FullName + " " + territory.GECenter + " " + territory.Continent.Index + " " + string.Join(",", neighbors));
			}
			foreach (Continent continent in map.Continents)
			{
				lines.Add(continent.Index + " " + continent.FullName + " " + continent.Territories.Count);
			}
			// Roads and harbors are compared only by count, not by position or route.
			lines.Add("roads " + map.Roads.Length + " harbors " + map.Harbors.Length);
			return lines;
		}

		private static void AssertConsistent(Map.Map map, NewMapSettings settings)
		{
			Assert.NotEmpty(map.Territories);
			Assert.NotEmpty(map.Continents);
			Assert.Equal(settings.CountContinents, map.Continents.Length);

			// Every continent member must point back to that continent. The total over all
			// continents must also equal map.Territories.Length, so a territory missing from its
			// continent's list changes the count.
			int inContinents = 0;
			foreach (Continent continent in map.Continents)
			{
				Assert.NotEmpty(continent.Territories);
				foreach (Territory territory in continent.Territories)
				{
					Assert.Same(continent, territory.Continent);
					inContinents++;
				}
			}
			Assert.Equal(map.Territories.Length, inContinents);

			foreach (Territory territory in map.Territories)
			{
				Assert.NotNull(territory.Continent);
				Assert.NotEqual(UtilConstants.EmptyPoint, territory.GECenter);
				// GECenter must lie on land: the grid element at that point must have
				// Landscape.Territory.
				Assert.Equal(Landscape.Territory, map.GES[territory.GECenter.X, territory.GECenter.Y].Landscape);
				Assert.NotEmpty(territory.Neighbors);
				foreach (Territory neighbor in territory.Neighbors)
				{
					Assert.NotSame(territory, neighbor);
					// Neighborhood must be symmetric: if A lists B, then B must list A, and no
					// territory may list itself.
					Assert.True(neighbor.NeighborsContains(territory), territory.FullName + " -> " + neighbor.FullName + " is one-sided");
				}
			}

			foreach (Belmebex.Map.Roads.Road road in map.Roads)
			{
				for (int i = 0; i < road.GES.Count; i++)
				{
					// Each grid element that a road passes through must list that road back.
					Assert.Contains(road, map.GES[road.GES[i].X, road.GES[i].Y].Roads);
				}
			}

			foreach (Belmebex.Map.Roads.Harbor harbor in map.Harbors)
			{
				Assert.Same(harbor, map.GES[harbor.PGe.X, harbor.PGe.Y].Harbor);
			}
		}

		[Theory]
		[InlineData(24, 30, 6, 0.5f, 0.5f, true, 17)]
		[InlineData(16, 18, 4, 0.2f, 0.8f, false, 4242)]
		public void CreateMapGivesAConsistentMapAndTheSameMapForTheSameSeed(int gridSize, int territories, int continents, float percHarbors, float percRoads, bool crossMapBoundary, int seed)
		{
			NewMapSettings settings = Settings(gridSize, territories, continents, percHarbors, percRoads, crossMapBoundary, seed);

			Map.Map map = Map.Map.CreateMap(settings);

			AssertConsistent(map, settings);
			// The second map is built from a fresh settings object, so nothing left on the first
			// one can carry over. Equal Describe lists mean the same seed gave the same
			// territories, centers, continents, neighbors and road and harbor counts.
			Assert.Equal(Describe(map), Describe(Map.Map.CreateMap(Settings(gridSize, territories, continents, percHarbors, percRoads, crossMapBoundary, seed))));
		}

		/// <summary>
		/// Built once and shared by every fact that calls DefaultMap. xUnit makes a new class
		/// instance per test, but static fields stay, so a test that changed this map would change
		/// what later tests see.
		/// </summary>
		private static Map.Map _defaultMap;

		// the default settings on seed 5 give land that reaches the top edge of the map
		private static Map.Map DefaultMap()
		{
			if (_defaultMap == null)
			{
				NewMapSettings settings = new NewMapSettings();
				settings.SeedInput = 5;
				_defaultMap = Map.Map.CreateMap(settings);
			}
			return _defaultMap;
		}

		[Fact]
		public void CreateMapGivesEveryActivatedRoadTheArmiesItsGridElementsCost()
		{
			Map.Map map = DefaultMap();

			int activated = 0;
			foreach (Belmebex.Map.Roads.Road road in map.Roads)
			{
				if (!road.IsActivated)
					continue;
				activated++;
				float cost = 0;
				for (int i = 0; i < road.GES.Count; i++)
				{
					// Sums GetArmiesLost over the road's grid elements. road.ArmiesLost must be
					// positive and equal that sum to three decimal places: three elements of 0.5
					// each must give 1.5.
					cost += map.GES[road.GES[i].X, road.GES[i].Y].GetArmiesLost();
				}
				Assert.True(road.ArmiesLost > 0);
				Assert.Equal(cost, road.ArmiesLost, 3);
			}
			Assert.NotEqual(0, activated);
		}

		[Fact]
		public void RoadsOfAGeneratedMapJoinOnlyAtTheirEnds()
		{
			Map.Map map = DefaultMap();

			foreach (Belmebex.Map.Roads.Road road in map.Roads)
			{
				// Only the first and last grid elements are checked. The road itself is also
				// listed there, and it passes because it starts or ends at that point.
				foreach (Point end in new Point[] { road.GES[0], road.GES[road.GES.Count - 1] })
				{
					foreach (Belmebex.Map.Roads.Road other in map.GES[end.X, end.Y].Roads)
					{
						Assert.True(other.StartsOrEndsIn(end), "road " + road.Index + " ends in the middle of road " + other.Index + " at " + end);
					}
				}
			}
		}

		[Fact]
		public void TheDisplayPointsOfEveryRoadRunAlongItsGridElements()
		{
			Map.Map map = DefaultMap();
			// The tolerance is in map pixels: a display point passes if it lies within the larger
			// of GECalculator.Breedte and Hoogte of the middle of some grid element of the road.
			int reach = Math.Max(map.GECalculator.Breedte, map.GECalculator.Hoogte);

			foreach (Belmebex.Map.Roads.Road road in map.Roads)
			{
				if (road.Indexen_GES_StartCrossMapBoundary != null && road.Indexen_GES_StartCrossMapBoundary.Count > 0)
					continue;
				FastArrayList_Point[] parts = road.GetPointsDisplay();
				Assert.NotEmpty(parts);
				foreach (FastArrayList_Point part in parts)
				{
					for (int i = 0; i < part.Count; i++)
					{
						double nearest = double.MaxValue;
						for (int g = 0; g < road.GES.Count; g++)
						{
							nearest = Math.Min(nearest, UtilGraphics.CalcDistance(part[i], map.GECalculator.GetMiddelpuntMap(road.GES[g])));
						}
						Assert.True(nearest <= reach, road.Type + " road " + road.Index + " has display point " + part[i] + " away from its grid elements");
					}
				}
			}
		}

		[Fact]
		public void TheCoastsOfAGeneratedMapStayOnTheMap()
		{
			Map.Map map = DefaultMap();
			Rectangle bounds = map.PixelBounds;

			foreach (OpenCurve curve in map.MapObjectContainer.GetAllMapObjects(typeof(OpenCurve)))
			{
				if (curve.Type != OpenCurveType.Kust)
					continue;
				foreach (Point point in curve.PointsManual.ToArray())
				{
					// Rectangle.Contains excludes the right and bottom edges. With a width of
					// 1024, a point at x = 1024 already counts as off the map.
					Assert.True(bounds.Contains(point), "coast point " + point + " off the map " + bounds);
				}
			}
		}

		[Fact]
		public void CreateMapOnTooFewPixelsForTheGridGivesTheGridError()
		{
			NewMapSettings settings = Settings(24, 30, 6, 0.5f, 0.5f, true, 17);
			settings.PixelGrootte = new Point(5, 5);

			// Assert.Throws requires the exact Exception type, so a derived exception with the
			// same message would still fail the test.
			Exception error = Assert.Throws<Exception>(() => Map.Map.CreateMap(settings));
			Assert.Equal("invalid _gridGrootte", error.Message);
		}
	}
}
