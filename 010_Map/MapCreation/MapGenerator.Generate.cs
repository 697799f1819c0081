/*
 * Generates a random map into an existing Map object. The constructor derives land budgets from
 * the map's grid size and the caller's factors, sets up shared working state, and then runs
 * Generate, so constructing the object performs the whole generation. Generate calls a fixed
 * sequence of steps on this class and on the map, and each step reads and fills the shared fields
 * that earlier steps left behind, so the order of the calls matters. All randomness comes from
 * _random, which is derived from _seed, so a nonzero seed reproduces the same map only while the
 * order of random draws stays unchanged.
 */
using KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Belmebex.GlobalUtil;
using Belmebex.GlobalUtil.Sorters;
using Belmebex.Map;
using Belmebex.Map.MapStructures;
using System.Collections;
using System.Collections.Generic;

namespace Belmebex.Map.MapCreation {
	// ### INTERN ###
	internal partial class MapGenerator {
		#region FIELDS
		private int _seed;
		private Random _random;
		private Map _map;
		private int _islandElementCount;
		private int _mainlandElementCount;

		private EBLFMAFHENMKLCHNCBIOCMCNIFAJMAKCFANE _mapHelper;
		private readonly int[] _stepWeights;
		private int _currentLevel;
		private int _maxLevel;
		private int _iterationCount;
		private int _currentStep;
		private float _shapeFactor;
		private float _spreadFactor;
		private int _mainlandPlaced;
		private int _islandPlaced;
		private int _stepCount;
		private int _territoryCount;
		private int _continentCount;

		private Belmebex.Map.MapStructures.Cache _cache;
		private Belmebex.Editor.Group_Edit.GES.RandomMapGenerator _generationState;
		private const int StepSize = 1;
		private const float AngleLimit = 30.0F;

		private int _previousIndex;
		private Dictionary<ClosedCurve, int> _closedCurveCounts;
		private Dictionary<Point, int> _pointCounts;
		private Dictionary<OpenCurve, bool> _openCurveFlags;
		private Matrix _matrix;
		private GraphicsPath _path;
		private GridElement[,] _grid;
		private int _gridMaxX;
		private int _gridMaxY;
		private List<GridElement> _landElements;
		private List<GEMassa> _borderKinds;
		private List<IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF> _features;
		private FastArrayList_IIndex _openElements;
		private Dictionary<Territory, TerritoryCreation> _territoryInfo;
		private FastArrayList_Int32 _indexBuffer;
		private FastArrayList_Point _pointBufferA;
		private FastArrayList_Point _pointBufferB;
		private SortPointsOnDistance_ASC _sortPointsAscending;
		private SortPointsOnDistance_DESC _sortPointsDescending;
		private LKGPEFNODHAGHPEHKCPGPCANNKPPAJMFJKDB _primaryHelper;
		private LKFJCDCJGKAKAAGIJADBGPGEEFDBNPFDLEII _secondaryHelper;
		private Dictionary<Territory, Dictionary<GEMassa, FastArrayList_IIndex>> _borderElements;
		private Dictionary<Territory, Dictionary<GEMassa, List<Lijnstuk>>> _borderSegments;
		private Dictionary<Territory, Dictionary<GEMassa, List<OpenCurve>>> _borderCurves;
		private List<Territory> _territories;
		private ArrayList _pendingItems;
		private Dictionary<Continent, FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK> _continentInfo;
		private List<Continent> _continents;
		#endregion

		#region METHODS
		internal MapGenerator(
			Map map, int seed, float islandFactor,
			float landFactor, float shapeFactor, float spreadFactor, int territoryCount, int continentCount
			) {
			_stepWeights = new[] {10, 30, 10};
			_cache = Cache.GetInstance();
			_previousIndex = int.MinValue;

			_matrix =
				new Matrix();
			_path =
				new GraphicsPath();
			_borderKinds =
				new List<GEMassa>();
			_features =
				new List<IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF>();
			_territoryInfo =
				new Dictionary<Territory, TerritoryCreation>();
			_indexBuffer =
				new FastArrayList_Int32(5, 63, false);
			_pointBufferA =
				new FastArrayList_Point(10, -1, -1, false);
			_pointBufferB =
				new FastArrayList_Point(10, -1, -1, false);
			_sortPointsAscending =
				new SortPointsOnDistance_ASC();
			_sortPointsDescending =
				new SortPointsOnDistance_DESC();
			_primaryHelper =
				new LKGPEFNODHAGHPEHKCPGPCANNKPPAJMFJKDB();
			_secondaryHelper =
				new LKFJCDCJGKAKAAGIJADBGPGEEFDBNPFDLEII();
			_borderElements =
				new Dictionary<Territory, Dictionary<GEMassa, FastArrayList_IIndex>>();
			_borderSegments =
				new Dictionary<Territory, Dictionary<GEMassa, List<Lijnstuk>>>();
			_borderCurves =
				new Dictionary<Territory, Dictionary<GEMassa, List<OpenCurve>>>();
			_territories =
				new List<Territory>();
			_pendingItems =
				new ArrayList();
			_continentInfo =
				new Dictionary<Continent, FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK>();
			_continents =
				new List<Continent>();

			_map = map;
			_seed = seed;

			// A seed of 0 means "pick one": an unseeded Random draws a value in [1, int.MaxValue),
			// so _seed is nonzero from here on.
			if (_seed == 0) {
				_random = new Random();
				_seed = _random.Next(1, int.MaxValue);
			}

			// Replaces the temporary unseeded generator, so every later draw depends only on
			// _seed.
			_random = CreateRandom();

			// The cast truncates. For example, a 100x50 grid with landFactor 0.4 gives 2000 land
			// elements; with islandFactor 0.1, Ceiling(200.0) reserves 200 for islands and leaves
			// 1800 for the mainland.
			_mainlandElementCount =
				(int) (map.GridGrootte.X * map.GridGrootte.Y * landFactor);
			_islandElementCount = (int) Math.Ceiling(_mainlandElementCount*islandFactor);
			_mainlandElementCount -= _islandElementCount;

			_shapeFactor = shapeFactor;
			_spreadFactor = spreadFactor;

			_iterationCount = 4;

			_territoryCount = territoryCount;
			_continentCount = continentCount;

			_grid =
				_map.GES;
			// GetUpperBound returns the highest index, so these hold width-1 and height-1, not the
			// sizes.
			_gridMaxX = _grid.GetUpperBound(0);
			_gridMaxY = _grid.GetUpperBound(1);

			_mainlandPlaced = 0;
			_islandPlaced = 0;

			_openElements = new FastArrayList_IIndex(
				1, (_map.GridGrootte.X*_map.GridGrootte.Y) - 1, false
				);

			_mapHelper = 
				new EBLFMAFHENMKLCHNCBIOCMCNIFAJMAKCFANE(_map);

			// Runs the whole generation inside the constructor, so every field above must already
			// be set when this is reached.
			Generate();
		}

		private Random CreateRandom() {
			// Nieuwe random genereren (om te voorkomen dat er random values uitgelezen worden during of for de random map generation
			Random returnValue = null;
			returnValue = new Random(
				_seed);
			// The first draw from a generator seeded with _seed becomes the seed of the returned
			// one; the result still depends only on _seed.
			returnValue = new Random(returnValue.Next(1, int.MaxValue));
			return returnValue;
		}

		/// <summary>
		/// Steps that draw from _random, such as AssignContinentColors and SetupLongitudeLatitude,
		/// shift the values that every later step receives, so reordering or adding draws changes
		/// the map produced for a given seed.
		/// </summary>
		private void Generate() {
			JNMOOFNKNEFPIDNJGAIMOHLPKGAOLAMHJHDP();

			ELHHIBLBCKJMOEDCNHJFCALEJGFAALMJCAHE();

			_map.INFJILMIIEHLJBLIEMOFJMBGELFNHGLPALLJ();
			JGKMOMPMCFEGEHIOFNBEECBMGMCIBCNLBPLJ();
			DBLEDLDEMHPJENNHNMCJJKCNJECELOCOFCEH();

			PBHKKAODPDKGMEAAMMBKBPHCNBAOMCKKLMKF();

			BCGANBPFMJKOOKDNKCIIHGIAAIGCNICBNHPN();
			INNBDJKBJILNNGIKLNKJNNEDGILFOAODGGOJ();
			HMIDLHEAKNBJEACONIMPDBFDKONJIPOBEFLK();

			_map.LNKKKJAAJCMOJLCBKKHHDAKCNFJABMCNGBFM();
			_map.GEPLHNKAGDKKLPNCPHPFMLAFDBMJOHIGNEFD();
			_map.PGCDNFENCFCMJMFCIBHJCOILHMOMJACJGCJD();
			_map.BPJIOOFOOMFOHGEENEGBFGJDKPPCFDIDPAMJ();

			OEDAGNHOCJFGNJNDIPFJLOBMMCJHNJBHPNJG();
			NAKOCJIKJENKJJBCGNMCKLBPFIGCBLHFBHGG();

			LGINBLBEDAPLJEBBPBELBLIKCBIPHJKCKOIK();
			PCDKEKMIOBFOBOKKGEOPJDFJFGOOLAAIMKLH();

			ALKIFHGHGJFGFBCAJJOIGBKOGDIOPNEHMPFI();
			CNECKMEJPCDKFPMEECJFJHCMNEDFHAFAKOOB();

			BPFNLLBGPLLLGNDPLHLOIAAOEDFCGKAEGPKB();
			
			AssignContinentColors();

			// Every open curve in the container gets this call once here. Coast (Kust) curves get
			// it a second time after the step below.
			foreach (OpenCurve curve in
				_map.MapObjectContainer.PCACNECOKEADALHPFFAIDGCADFDNLODJPEGA()) {
				curve.LDBIHAEFFDOOLDBKKPPCHEJDHEHCIBHGFNKE();
			}

			OMFIJEMPHOJAKCIKGEGKMLNKBOPOEMANLDPF();

			foreach (OpenCurve curve in
				_map.MapObjectContainer.PCACNECOKEADALHPFFAIDGCADFDNLODJPEGA()) {
				if (curve.Type == OpenCurveType.Kust) {
					curve.LDBIHAEFFDOOLDBKKPPCHEJDHEHCIBHGFNKE();
				}
			}

			PGMOIBNCIKDBDKFCCNFEGIIBLHCNNBEIDJLL();
			_map.OOMGOABMJFCJGCECOBGPNEHOEONDLJAPLEJA();

			// The flag tells FinalizeMap whether the code is running inside the editor
			// environment.
			_map.FinalizeMap(
				UtilEnvironment.GetEnvironmentType() == EnvironmentType.Editor);

			SetupLongitudeLatitude();
			BGOIJJJGOLMMBLLDODJMAMLDCOGHOLCEAOKL();
			FCNGAIFKKDBLNKMHMPDOKBHGPJLNFMEKECGC();
			ICNJGIBNGNAOGFAEBOBBPHJAMMNGBJEKHMFP();

			AssignContinentArmies();
		}

		// A continent is worth what it costs to take and to hold: (its territories + its territories that border
		// another continent) / 2, at least 1.
		private void AssignContinentArmies() {
			foreach (Continent c in _continents) {
				int border = 0;
				foreach (Territory t in c.Territories) {
					foreach (Territory n in t.Neighbors) {
						if (n.Continent != c) {
							border++;
							// The break counts each territory at most once, however many foreign
							// neighbours it has.
							break;
						}
					}
				}
				// Worked example: 7 territories, 3 of which border another continent, give (7+3)/2
				// = 5. A single inland territory gives (1+0)/2 = 0, which Math.Max raises to 1.
				c.SetArmiesGenerated(Math.Max(1, (c.Territories.Count + border) / 2));
			}
		}

		private void AssignContinentColors() {
			UtilColors colors = UtilColors.GetInstance();

			int colorIndex = 0;

			ArrayList availableColors = new ArrayList();

			for (int i = 0; i < _continents.Count; i++) {
				Continent c = _continents[i];

				// Only continents that are still White and have no texture are coloured;
				// colorIndex advances only for these.
				if (!(c.Color != Color.White || c.Texture != string.Empty)) {
					// The first uncoloured continents take row 0 of the colour table in order.
					// Once that row runs out, a continent picks at random among row j's colours
					// that none of its neighbours use.
					if (colorIndex <= colors.ColorsContinents.GetUpperBound(1)
						) {
						c.Color = colors.ColorsContinents[
							0, colorIndex];
					} else {
						bool found = false;
						int j = 0;

						while (!found) {
							// The candidate list is rebuilt for each row j tried. If every colour
							// in a row is taken by neighbours, j moves to the next row.
							availableColors = new ArrayList();

							for (int k = 0; k <= colors.ColorsContinents.GetUpperBound(1); k++) {
								availableColors.Add(
									colors.ColorsContinents[j, k]);
							}

							foreach (Continent neighbor in c.Neighbors) {
								// ArrayList.Remove deletes only the first equal entry, so each
								// neighbour strikes out one occurrence of its colour.
								availableColors.Remove(neighbor.Color);
							}

							if (availableColors.Count > 0) {
								int index = _random.Next(0, availableColors.Count);
								c.Color = (Color) availableColors[index];
								found = true;
							} else {
								j++;
							}
						}
					}

					colorIndex++;
				}
			}
		}

		private ArrayList CreateClosedCurves(Territory territory, GEMassa borderKind) {
			ArrayList closedCurves = new ArrayList();
			ArrayList remainingCurves;

			remainingCurves = new ArrayList(
				_borderCurves[territory][borderKind]);

			// The loop ends only because ClosedCurveCreation.Create consumes curves from
			// remainingCurves; each pass yields one closed curve.
			while (remainingCurves.Count > 0) {
				ClosedCurveCreation creation =
					ClosedCurveCreation.Create(
						_map.MapObjectContainer, remainingCurves, typeof (ClosedCurve));
				closedCurves.Add(creation);
			}

			// Sort de closedcurves zodat de grootste eerste in de list staat (indien er niet maar 1 lijn is)
			if (closedCurves.Count > 1) {
				closedCurves.Sort(new CurveCreationAreaComparer(true));
			}

			// After the sort, index 0 holds the largest-area curve. This also holds when there is
			// just one curve.
			ClosedCurveCreation largestCurve = (ClosedCurveCreation) closedCurves[0];

			FastArrayList_Point coordinates =
				new FastArrayList_Point(
				10, _map.GridGrootte.X - 1, _map.GridGrootte.Y - 1, false
					);

			FastArrayList_IIndex elements = _borderElements[territory][borderKind];
			for (int i = 0, Count = elements.Count; i < Count; i++) {
				GridElement element = (GridElement) elements[i];
				coordinates.Add(element._coordinaatGrid);
			}

			// Only the largest curve receives the grid coordinates of all the territory's border
			// elements of this kind.
			largestCurve.KKLPOIGHIGEEDNBANFLCDMEBKLLBEBLJMKBP(coordinates);

			// There is no increment here: i advances only when a curve is kept. A removal shifts
			// the next curve into slot i.
			for (int i = 1; i < closedCurves.Count;) {
				ClosedCurveCreation curve =
					(ClosedCurveCreation) closedCurves[i];

				// These are the grid cells covering the curve's bounding box. Their map-space
				// centre points are tested for lying inside the curve.
				FastArrayList_Point gridPoints =
					_map.GECalculator.GetCoordinatenGrid(
						UtilGraphics.RectangleFToRectangle((curve.GraphicsPathLines.GetBounds())), true);

				bool insidePointFound = false;

				for (int j = 0; j < gridPoints.Count; j++) {
					Point p = gridPoints[j];

					if (curve.GraphicsPathLines.IsVisible(_map.GECalculator.GetMiddelpuntMap(p))) {
						insidePointFound = true;

						// The first cell centre found inside the curve decides its fate: water
						// keeps it, any other landscape removes it.
						if (_grid[(p.X), (p.Y)].Landscape == Landscape.Water) {
							// closedcurve node overslaat (niet removen)
							i++;
							break;
						} 
						curve.Remove();
						closedCurves.RemoveAt(i);
						break;
					}
				}

				// A curve that encloses no cell centre at all is also removed.
				if (!insidePointFound) {
					curve.Remove();
					closedCurves.RemoveAt(i);
				}
			}

			// The result holds the largest curve first, then only those smaller curves that
			// enclose water.
			return closedCurves;
		}

		private void SetupLongitudeLatitude() {
			_map.DrawLatitude = true;
			_map.DrawLongitude = true;

			_map.LongitudeLeft = -90;
			_map.LongitudeRight = 90;

			// Next(0, 4) returns 0 one time in four, giving straight lines; otherwise the lines
			// are curved.
			if (_random.Next(0, 4) == 0) {
				_map.DrawLongitudeType = LongitudeLatitudeDrawType.Straight;
			} else {
				_map.DrawLongitudeType = LongitudeLatitudeDrawType.Curved;
			}

			// Up to 30 territories gives an interval of 30, 31–45 gives 18, and more than 45 gives
			// 15.
			if (_territoryCount <= 30) {
				_map.DrawIntervalLongitude = 30;
			} else if (_territoryCount <= 45) {
				_map.DrawIntervalLongitude = 18;
			} else {
				_map.DrawIntervalLongitude = 15;
			}

			// Integer arithmetic multiplies before dividing: 30 gives 22, 18 gives 13, and 15
			// gives 11.
			_map.DrawIntervalLatitude =
				_map.DrawIntervalLongitude * 3/4;
		}

		#endregion
	}
}
