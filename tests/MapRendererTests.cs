/*
 * Renders a generated map through MapRendererSkins into bitmaps and checks the pixels, selection
 * and saving. GeneratedMap builds one map on seed 5 and keeps it for every test. CreateRenderer
 * puts a renderer on a FormTemplate sized to the map's PixelBounds, and Render draws the whole
 * client area into a new Bitmap that the caller must dispose. CollectInnerGEs picks grid elements
 * whose neighborhood is all one landscape, giving map points whose color should not depend on
 * coast or road drawing. TransformRectangle_Map_MapDisplay then turns those map points into bitmap
 * points.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using Belmebex.GlobalUtil;
using Belmebex.GuiTemplates.Forms;
using Belmebex.Map;
using Belmebex.MapRenderer;
using Xunit;

namespace Belmebex.Tests
{
	public class MapRendererTests
	{
		/// <summary>
		/// Static, so one map serves every test of the class; the tests here render it, select on
		/// it and save it.
		/// </summary>
		private static Belmebex.Map.Map _map;

		static MapRendererTests()
		{
			// the test host has no entry assembly to tell the environment by: run as the game does
			typeof(UtilEnvironment).GetField("_environmentType", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, EnvironmentType.Belmebex);
		}

		private static Belmebex.Map.Map GeneratedMap()
		{
			if (_map == null)
			{
				NewMapSettings settings = new NewMapSettings();
				settings.SeedInput = 5;
				_map = Belmebex.Map.Map.CreateMap(settings);
			}
			return _map;
		}

		private static MapRendererSkins CreateRenderer(Belmebex.Map.Map map, SkinType skinType)
		{
			return CreateRenderer(map, skinType, false);
		}

		private static MapRendererSkins CreateRenderer(Belmebex.Map.Map map, SkinType skinType, bool generateContinentNames)
		{
			FormTemplate form = new FormTemplate();
			// The renderer is given this form, and Render later takes its bitmap size from the
			// same ClientSize.
			form.ClientSize = map.PixelBounds.Size;
			MapRendererSkins renderer = new MapRendererSkins(form, generateContinentNames, false);
			renderer.SkinType = skinType;
			renderer.Map = map;
			return renderer;
		}

		private static Bitmap Render(MapRendererSkins renderer)
		{
			Size size = renderer.MapForm.ClientSize;
			Bitmap bitmap = new Bitmap(size.Width, size.Height);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				renderer.Render(g, new Rectangle(Point.Empty, size));
			}
			return bitmap;
		}

		//Grid elements without road or harbor whose neighbourhood is all sea, or all land
		private static void CollectInnerGEs(Belmebex.Map.Map map, List<Point> sea, List<Point> land)
		{
			GridElement[,] ges = map.GES;
			// The loops start at 1 and stop below GetUpperBound, so border elements, whose 3x3
			// neighborhood would index outside the array, are skipped. On an array of 20 columns,
			// x runs from 1 to 18.
			for (int x = 1; x < ges.GetUpperBound(0); x++)
			{
				for (int y = 1; y < ges.GetUpperBound(1); y++)
				{
					GridElement ge = ges[x, y];
					// An element with a road or a harbor starts as not uniform and so is never
					// collected. The inner loops stop at the first neighbor of a different
					// landscape.
					bool same = (ge.Roads == null || ge.Roads.Count == 0) && ge.Harbor == null;
					for (int dx = -1; dx <= 1 && same; dx++)
					{
						for (int dy = -1; dy <= 1 && same; dy++)
						{
							same = ges[x + dx, y + dy].Landscape == ge.Landscape;
						}
					}
					// Uniform elements of any landscape other than Water or Territory are dropped.
					if (same && ge.Landscape == Landscape.Water)
						sea.Add(map.GECalculator.GetMiddelpuntMap(ge.CoordinaatGrid));
					else if (same && ge.Landscape == Landscape.Territory)
						land.Add(map.GECalculator.GetMiddelpuntMap(ge.CoordinaatGrid));
				}
			}
		}

		[Fact]
		public void RenderingAGeneratedMapPaintsSeaAndLandWhereTheGridElementsAre()
		{
			Belmebex.Map.Map map = GeneratedMap();
			List<Point> sea = new List<Point>(), land = new List<Point>();
			CollectInnerGEs(map, sea, land);
			Assert.NotEmpty(sea);
			Assert.NotEmpty(land);

			Color[] seaColors = new Color[2];
			SkinType[] skinTypes = new SkinType[] { SkinType.ThreeD, SkinType.World };
			for (int i = 0; i < skinTypes.Length; i++)
			{
				MapRendererSkins renderer = CreateRenderer(map, skinTypes[i]);
				// The display location of the map origin is used as the offset for every map
				// point, which treats the transform as a pure shift.
				Point offset = renderer.TransformRectangle_Map_MapDisplay(new Rectangle(0, 0, 1, 1)).Location;
				using (Bitmap bitmap = Render(renderer))
				{
					seaColors[i] = bitmap.GetPixel(sea[0].X + offset.X, sea[0].Y + offset.Y);
					// The sea color is taken from the first sea point. At least nine tenths of the
					// sea points must match it, and nine tenths of the land points must differ
					// from it: with 50 sea points, integer division gives 50 * 9 / 10 = 45 that
					// must match.
					int seaSame = sea.FindAll(p => bitmap.GetPixel(p.X + offset.X, p.Y + offset.Y) == seaColors[i]).Count;
					int landOther = land.FindAll(p => bitmap.GetPixel(p.X + offset.X, p.Y + offset.Y) != seaColors[i]).Count;
					Assert.True(seaSame >= sea.Count * 9 / 10, skinTypes[i] + ": sea " + seaSame + " of " + sea.Count);
					Assert.True(landOther >= land.Count * 9 / 10, skinTypes[i] + ": land " + landOther + " of " + land.Count);
				}
			}
			// The two skins must paint the sea in different colors, so the check cannot pass by
			// both skins drawing the same thing.
			Assert.NotEqual(seaColors[0], seaColors[1]);
		}

		[Fact]
		public void AMapShownWithContinentNamesCanStillBeSaved()
		{
			Belmebex.Map.Map map = GeneratedMap();
			// The map is drawn with continent names turned on before saving, so the save covers a
			// map the renderer has already drawn. The bitmap is disposed at once.
			Render(CreateRenderer(map, SkinType.ThreeD, true)).Dispose();

			Assert.True(UtilFile.SerializeObject(map, Path.Combine(Path.GetTempPath(), "belmebex-tests", "shownmap.bin")).Succes);
		}

		[Fact]
		public void SkinTypesWithoutASkinOfTheirOwnStillDrawTheMap()
		{
			Belmebex.Map.Map map = GeneratedMap();
			foreach (SkinType skinType in new SkinType[] { SkinType.Demo, SkinType.None })
			{
				using (Bitmap bitmap = Render(CreateRenderer(map, skinType)))
				{
					Color corner = bitmap.GetPixel(0, 0);
					// Only the top-left pixel is read. A new Bitmap starts fully transparent, so a
					// nonzero alpha means something was painted there.
					Assert.NotEqual(0, corner.A);
				}
			}
		}

		[Fact]
		public void SelectingByPointReturnsTheTerritoryThereAndDeselectsThePreviousOne()
		{
			Belmebex.Map.Map map = GeneratedMap();
			MapRendererSkins renderer = CreateRenderer(map, SkinType.ThreeD);
			Territory first = map.Territories[0];
			Territory second = map.Territories[map.Territories.Length - 1];

			// ToDisplay maps a territory's GECenter to the display point of that grid element's
			// middle, so the selection point lands inside the territory.
			Assert.Same(first, renderer.SelectTerritory(ToDisplay(renderer, map, first.GECenter)));
			Assert.True(renderer.IsSelected(first));
			Assert.Same(second, renderer.SelectTerritory(ToDisplay(renderer, map, second.GECenter)));
			Assert.True(renderer.IsSelected(second));
			Assert.False(renderer.IsSelected(first));

			List<Point> sea = new List<Point>(), land = new List<Point>();
			CollectInnerGEs(map, sea, land);
			Point seaDisplay = renderer.TransformRectangle_Map_MapDisplay(new Rectangle(sea[0], new Size(1, 1))).Location;
			// Selecting at a point of open sea returns null and also clears the previous
			// selection.
			Assert.Null(renderer.SelectTerritory(seaDisplay));
			Assert.False(renderer.IsSelected(second));
		}

		[Fact]
		public void MapObjectsKeptByUpdateBitMapStayDrawnUntilTheBitmapIsDropped()
		{
			Belmebex.Map.Map map = GeneratedMap();
			MapRendererSkins renderer = CreateRenderer(map, SkinType.ThreeD);
			Territory territory = map.Territories[0];
			// The region around the territory's ring is the bounds of GP_TerrCont_Circles moved to
			// territory.Center and grown by 4 pixels on each side.
			Rectangle boundsRing = Rectangle.Ceiling(renderer.GP_TerrCont_Circles.GetBounds());
			boundsRing.Offset(territory.Center);
			boundsRing.Inflate(4, 4);
			// Intersecting with the client area keeps CountDifferences from reading pixels outside
			// the bitmaps.
			Rectangle boundsDisplay = Rectangle.Intersect(renderer.TransformRectangle_Map_MapDisplay(boundsRing), new Rectangle(Point.Empty, renderer.MapForm.ClientSize));

			using (Bitmap plain = Render(renderer))
			{
				renderer.SelectMapObject(territory);
				int selected = CountDifferences(plain, renderer, boundsDisplay);
				Assert.True(selected > 0);

				// UpdateBitMap over the ring bounds keeps the selection drawn, so after
				// deselecting, more than half of the differing pixels must remain: 40 differing
				// pixels before means more than 20 after.
				renderer.UpdateBitMap(boundsRing, RenderMapObjectsType.Territory);
				renderer.DeSelectMapObject(territory);
				Assert.True(CountDifferences(plain, renderer, boundsDisplay) > selected / 2);

				// Passing Rectangle.Empty drops what was kept, and the region must then match the
				// plain render pixel for pixel.
				renderer.UpdateBitMap(Rectangle.Empty, RenderMapObjectsType.Territory);
				Assert.Equal(0, CountDifferences(plain, renderer, boundsDisplay));
			}
		}

		/// <summary>
		/// Renders the current state anew and counts the pixels inside bounds that differ from
		/// before; bounds must lie inside both bitmaps.
		/// </summary>
		private static int CountDifferences(Bitmap before, MapRendererSkins renderer, Rectangle bounds)
		{
			int count = 0;
			using (Bitmap after = Render(renderer))
			{
				for (int x = bounds.Left; x < bounds.Right; x++)
					for (int y = bounds.Top; y < bounds.Bottom; y++)
						if (before.GetPixel(x, y) != after.GetPixel(x, y))
							count++;
			}
			return count;
		}

		private static Point ToDisplay(MapRendererSkins renderer, Belmebex.Map.Map map, Point pointGrid)
		{
			Point pointMap = map.GECalculator.GetMiddelpuntMap(pointGrid);
			return renderer.TransformRectangle_Map_MapDisplay(new Rectangle(pointMap, new Size(1, 1))).Location;
		}
	}
}
