/*
 * Edits maps by hand through moves and checks undo and redo, move ordering, saving and loading,
 * finalizing, and fog-of-war data. MapWithTriangle builds a blank map, adds a continent and a
 * territory by executed moves, then draws three lines that close one ClosedCurve, which most tests
 * assign to the territory. Every edit is made by a Create..._Move or Set..._Move call followed by
 * ExecuteMove. A move made before another one was executed is refused, so the tests create each
 * move just before executing it. The last test generates a map from settings instead and feeds it
 * to MapBuilderFOW.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using Belmebex.GlobalUtil;
using Belmebex.Map;
using Belmebex.MapBuilder;
using Xunit;

namespace Belmebex.Tests
{
	using Map = Belmebex.Map.Map;

	public class MapTests
	{
		static MapTests()
		{
			// the test host has no entry assembly to tell the environment by: run as the game does
			typeof(UtilEnvironment).GetField("_environmentType", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, EnvironmentType.Belmebex);
		}

		// An empty map with one continent, one territory and a triangle of lines that closes one curve.
		private static Map MapWithTriangle(out Territory territory, out ClosedCurve closedCurve)
		{
			Map map = Map.CreateMap(new Point(20, 20), new Point(800, 600), false);
			map.ExecuteMove(map.CreateContinent_Move(5, "Europe", "", Color.Red, 100), MoveDirectionType.New);
			map.ExecuteMove(map.CreateTerritory_Move(map.Continents[0], "France", "FR"), MoveDirectionType.New);
			territory = map.Territories[0];
			Point[] corners = { new Point(100, 100), new Point(600, 120), new Point(350, 500) };
			for (int i = 0; i < 3; i++)
			{
				// (i + 1) % 3 wraps the last line back to the first corner: i = 2 draws from
				// (350,500) to (100,100), which closes the triangle.
				map.ExecuteMove(map.CreateLijnstuk_Move(corners[i], corners[(i + 1) % 3]), MoveDirectionType.New);
			}
			closedCurve = null;
			// The loop keeps the last ClosedCurve found. closedCurve stays null if the lines
			// closed none, which the first test checks.
			foreach (ClosedCurve cc in map.MapObjectContainer.GetAllMapObjects(typeof(ClosedCurve)))
			{
				closedCurve = cc;
			}
			return map;
		}

		[Fact]
		public void AnEditThroughAMoveIsUndoneAndRedone()
		{
			Territory territory;
			ClosedCurve closedCurve;
			Map map = MapWithTriangle(out territory, out closedCurve);
			int ended = 0;
			// The handler is attached after setup, so the moves made in MapWithTriangle are not
			// counted. Executing, taking back and taking forward give the 3 checked at the end.
			map.MoveExecutionEnded += (move, direction) => ended++;

			Assert.NotNull(closedCurve);
			Assert.Same(map.Continents[0], territory.Continent);
			Assert.True(map.ExecuteMove(map.SetClosedCurveTerritory_Move(closedCurve, territory), MoveDirectionType.New));
			Assert.Same(territory, closedCurve.Territory);
			// Assigning a territory also turns the curve's landscape from water to territory, and
			// taking the move back restores both.
			Assert.Equal(Landscape.Territory, closedCurve.Landscape);
			Assert.Equal(1, territory.ClosedCurves.Count);

			map.TakeBackMove();
			Assert.Null(closedCurve.Territory);
			Assert.Equal(Landscape.Water, closedCurve.Landscape);
			Assert.Equal(0, territory.ClosedCurves.Count);

			map.TakeForwardMove();
			Assert.Same(territory, closedCurve.Territory);
			Assert.Equal(3, ended);
		}

		[Fact]
		public void AMoveOutOfTurnIsRefused()
		{
			Territory territory;
			ClosedCurve closedCurve;
			Map map = MapWithTriangle(out territory, out closedCurve);
			// Both moves are created against the same map state, before first is executed.
			Move first = map.SetClosedCurveTerritory_Move(closedCurve, territory);
			Move second = map.SetClosedCurveLandscape_Move(closedCurve, Landscape.Water);
			Assert.True(map.ExecuteMove(first, MoveDirectionType.New));

			// second was made before first was done: its previous move is not the last one
			Assert.False(map.ExecuteMove(second, MoveDirectionType.New));
			// only the last move can be taken back
			Assert.False(map.ExecuteMove(second, MoveDirectionType.TakeBack));
			// The refused moves leave the first move's result in place.
			Assert.Same(territory, closedCurve.Territory);
			// a line that crosses the triangle is not allowed
			Assert.Null(map.CreateLijnstuk_Move(new Point(50, 300), new Point(700, 300)));
		}

		[Fact]
		public void ASavedMapLoadsBackEqual()
		{
			Territory territory;
			ClosedCurve closedCurve;
			Map map = MapWithTriangle(out territory, out closedCurve);
			map.ExecuteMove(map.SetClosedCurveTerritory_Move(closedCurve, territory), MoveDirectionType.New);
			// The file goes under a belmebex-tests folder in the temp directory, and the same path
			// is reused on every run.
			string path = Path.Combine(Path.GetTempPath(), "belmebex-tests", "map.bin");

			Assert.True(UtilFile.SerializeObject(map, path).Succes);
			Map back = (Map)UtilFile.DeSerializeObject(path, true);
			// OnDeserialization is called by hand after loading; the checks below depend on it
			// having run.
			back.OnDeserialization(null);

			Assert.Equal(map.GridGrootte, back.GridGrootte);
			Assert.Equal(map.UniqueID, back.UniqueID);
			Assert.Equal("France", back.Territories[0].FullName);
			Assert.Equal("FR", back.Territories[0].ShortName);
			Assert.Same(back.Continents[0], back.Territories[0].Continent);
			// The curve is looked up in the loaded map by the original curve's Index, so indexes
			// must survive the round trip. Its territory must be the loaded territory object.
			ClosedCurve backCurve = (ClosedCurve)back.MapObjectContainer.GetClosedCurve(closedCurve.Index);
			Assert.Same(back.Territories[0], backCurve.Territory);
			Assert.Equal(closedCurve.Bounds, backCurve.Bounds);
			// the loaded map is editable again
			Assert.True(back.ExecuteMove(back.CreateTerritory_Move(null, "Spain", "ES"), MoveDirectionType.New));
			Assert.Equal(2, back.Territories.Length);
		}

		[Fact]
		public void FinalizingTwoBorderingTerritoriesForTheEditorJoinsThemByARoad()
		{
			Map map = Map.CreateMap(new Point(30, 30), new Point(900, 900), false);
			map.ExecuteMove(map.CreateContinent_Move(5, "Europe", "", Color.Red, 100), MoveDirectionType.New);
			map.ExecuteMove(map.CreateTerritory_Move(map.Continents[0], "France", "FR"), MoveDirectionType.New);
			map.ExecuteMove(map.CreateTerritory_Move(map.Continents[0], "Spain", "ES"), MoveDirectionType.New);
			// a rectangle split in two by a middle line
			Point[] corners = { new Point(100, 100), new Point(450, 100), new Point(800, 100), new Point(800, 700), new Point(450, 700), new Point(100, 700) };
			for (int i = 0; i < corners.Length; i++)
			{
				map.ExecuteMove(map.CreateLijnstuk_Move(corners[i], corners[(i + 1) % corners.Length]), MoveDirectionType.New);
			}
			map.ExecuteMove(map.CreateLijnstuk_Move(corners[1], corners[4]), MoveDirectionType.New);
			ArrayList closedCurves = new ArrayList(map.MapObjectContainer.GetAllMapObjects(typeof(ClosedCurve)));
			Assert.Equal(2, closedCurves.Count);
			for (int i = 0; i < 2; i++)
			{
				// Curve i goes to territory i, so the two territories share the middle line.
				map.ExecuteMove(map.SetClosedCurveTerritory_Move((ClosedCurve)closedCurves[i], map.Territories[i]), MoveDirectionType.New);
			}

			// Everything checked below is read only after FinalizeMap: each territory must then
			// have a GECenter of its own, neighbors on both sides, and roads.
			map.FinalizeMap(true);

			Territory first = map.Territories[0];
			Territory second = map.Territories[1];
			Assert.NotEqual(UtilConstants.EmptyPoint, first.GECenter);
			Assert.NotEqual(first.GECenter, second.GECenter);
			// The first territory's Neighbors_CCS must hold the second and nothing else.
			Assert.Equal(new[] { second }, first.Neighbors_CCS.ToArray());
			Assert.True(first.NeighborsContains(second) && second.NeighborsContains(first));
			Assert.NotEmpty(map.Roads);
			Assert.True(map.AreAllTerritoriesConnected);
		}

		[Fact]
		public void FogOfWarInfoOfAGeneratedMapGivesInlandToCoastalTerritories()
		{
			NewMapSettings settings = new NewMapSettings();
			settings.GridGrootte = 24;
			settings.CountTerritories = 30;
			settings.CountContinents = 6;
			settings.SeedInput = 7;
			Map map = Map.CreateMap(settings);
			MapBuilderFOW builder = new MapBuilderFOW();
			Hashtable fow = builder.BuildFOWInfo(map);

			Assert.NotEmpty(fow);
			int inland = 0;
			foreach (GridElement ge in map.GES)
			{
				// A land grid element counts as inland when the Coast_Land bits are clear in its
				// Location flags; other bits do not matter.
				if (ge.Landscape == Landscape.Territory && (ge.Location & GELocationType.Coast_Land) == GELocationType.None)
				{
					inland++;
				}
			}
			int assigned = 0;
			foreach (DictionaryEntry entry in fow)
			{
				ClosedCurve closedCurve = (ClosedCurve)entry.Key;
				Assert.NotNull(closedCurve.Territory.Continent);
				FastArrayList_Point points = (FastArrayList_Point)entry.Value;
				// Points are summed over all entries, so an inland element given to two closed
				// curves would push the total above the inland count.
				assigned += points.Count;
				for (int i = 0; i < points.Count; i++)
				{
					GridElement ge = map.GES[points[i].X, points[i].Y];
					Assert.Equal(Landscape.Territory, ge.Landscape);
					Assert.Equal(GELocationType.None, ge.Location & GELocationType.Coast_Land);
				}
			}
			// every inland grid element is given to one coastal closed curve
			Assert.Equal(inland, assigned);
			map.UpdateFOW(fow);
			Assert.True(map.UpdateFOWCompleted);
			// Once UpdateFOW has completed, building the info again gives null.
			Assert.Null(new MapBuilderFOW().BuildFOWInfo(map));
			// on a map that wraps, a line from the left edge to the right edge is split at the edges, between the two rows
			Point[] split = (Point[])typeof(MapBuilderFOW).GetMethod("SplitWrappedLine", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(builder, new object[] { new Point(0, 3), new Point(map.GridGrootte.X - 1, 5) });
			Assert.All(split, p => Assert.InRange(p.Y, 3, 5));
		}
	}
}
