/*
 * Maps the random map generator's alternate names for its state and steps onto the fields and
 * methods they refer to. The first region holds properties that pass straight through to backing
 * fields. The second region holds step methods that forward to named step methods. Every alias
 * resolves to the same object, so work done under one name is visible under all the others. After
 * the aliases come a wrap test for lines and two comparers for continent infos. The second
 * namespace adds extension methods that route the generator's other names to members of the map,
 * its container, curves, territories, continents, caches and shape sources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using Belmebex.GlobalUtil;
using Belmebex.Map;
using Belmebex.Map.MapStructures;
using Belmebex.Map.MapStructures.OCS;
using Belmebex.Map.MapCreation;

namespace Belmebex.Map.MapCreation
{
	using KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP;

	// The pieces of the random map generator call each other under three sets of names: the readable fields of the
	// main piece, the obfuscated names of the step pieces and the readable names of the MapGenerator piece.
	// Here the other names are tied to the fields and steps they stand for.
	internal partial class MapGenerator
	{
		#region FIELDS under their other names

		/// <summary>
		/// Each property in this region only returns its backing field and stores nothing of its
		/// own, so these properties cost nothing extra and always reflect the field's current
		/// value.
		/// </summary>
		private Map EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF { get { return _map; } }
		private Random DIFGPOPFMIBMPMBICKPJIMMGKNDFBBDGBNMD { get { return _random; } }
		private int ELBMJAPCMPIBCEEGKHLCOBOGGBBGMNNJBNBH { get { return _seed; } }
		private int EHJLEBLOKOGLHCHIFLJPEFJOEIMIKIEKOHFC { get { return _mainlandElementCount; } }
		private int CHJBKBMODEMJIAEKNABELOPNJBADGJIFACHP { get { return _islandElementCount; } }
		private int CBCGHNOEFJHGEMMLDEHKGCODNAEFLGNFIFJG { get { return _territoryCount; } }
		private int PBIPIABAAEDDLMMMDGMKHCHHPEBPEFBGBIBE { get { return _continentCount; } }
		private int LNLCLLKBELBIPIHNIKCEEHIKPJAALNJKKAND { get { return _iterationCount; } }
		private float CIOEHFCBACEJGAPIIDGLLFFFMJAFMMIJFECM { get { return _shapeFactor; } }
		private int[] NHJOBCABIJMKBHPLMENNGCJBBNGHPMKBBIJF { get { return _stepWeights; } }
		/// <summary>
		/// This property and the next both return _grid, so a cell written through one is seen
		/// through the other.
		/// </summary>
		private GridElement[,] JMEDIBDFACEPIEINEFAMNGBNOFJGLMAOFMAM { get { return _grid; } }
		private GridElement[,] _gridElements { get { return _grid; } }
		private int FLFKJCOFLBAEMCJGDENBOBJDOOFFECCFOHFD { get { return _gridMaxX; } }
		private int GKKAMEKKFLLKNEDLHBFGCLKAPKJDCGMANGGA { get { return _gridMaxY; } }
		/// <summary>
		/// Assigning through this setter replaces _landElements itself, so every other reader of
		/// that field sees the new list from then on.
		/// </summary>
		private List<GridElement> NCPDJPKPGLHDNPGNBBMDFIJMGLBBJKCFOCEE { get { return _landElements; } set { _landElements = value; } }
		private List<GEMassa> PAPOCLPHIDKCIKJLNCJAKJAGOJNGENIDCPJJ { get { return _borderKinds; } }
		private List<IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF> ABMEHKMDJMNCGPKEKGNNGLNDMAGGJBOEGMDG { get { return _features; } }
		/// <summary>
		/// This is a second name for _features, the same list the property above returns.
		/// </summary>
		private List<IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF> _territoryGroups { get { return _features; } }
		private FastArrayList_IIndex PGNGEKOODPGEECMCGBFAHENELIFOEJAOOGLH { get { return _openElements; } }
		private Dictionary<Territory, TerritoryCreation> OIBLFOCGMADPKGIHAENANKFBCCFNLPNJPAFH { get { return _territoryInfo; } }
		private Dictionary<Territory, TerritoryCreation> _territoryInfos { get { return _territoryInfo; } }
		private FastArrayList_Int32 ENHBCMMJHBBLGDLFLJOKKGMKLKAKBBFIOLCD { get { return _indexBuffer; } }
		private FastArrayList_Point AJBDNGLKNMMDALJCGIBDNBDANNBCKPEFDCGG { get { return _pointBufferA; } }
		private FastArrayList_Point HFMOBDEHBNIMBBFAOEOBJGPBEEGNHEHGGBDD { get { return _pointBufferB; } }
		/// <summary>
		/// This property and _territoryLinks below both return _borderElements, the per-territory,
		/// per-mass lists of border elements.
		/// </summary>
		private Dictionary<Territory, Dictionary<GEMassa, FastArrayList_IIndex>> JFNGGFGDBFAOFCDENJONKBFAEMCDANCABNBB { get { return _borderElements; } }
		private Dictionary<Territory, Dictionary<GEMassa, FastArrayList_IIndex>> _territoryLinks { get { return _borderElements; } }
		private Dictionary<Territory, Dictionary<GEMassa, List<Lijnstuk>>> PGDPKKPCOOEOFEBLMONDMAPFDNFLCLFPIBOO { get { return _borderSegments; } }
		private Dictionary<Territory, Dictionary<GEMassa, List<OpenCurve>>> FDILDMOOJPPPGGMKJMOAKPNHGBHKOGLCMGDL { get { return _borderCurves; } }
		private List<Territory> GOHOEKMLMMNEEMGJNGHBPLCDLEIDNBBKBGDJ { get { return _territories; } }
		private ArrayList OAHBNNIIGIOEAPCDKGAEGMPIBCJJOAECMLDA { get { return _pendingItems; } }
		private ArrayList _continentInfoList { get { return _pendingItems; } }
		private Dictionary<Continent, FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK> LLJNHNLFMBKKGLLJLDJEPGCNHFEBDNGLNGOH { get { return _continentInfo; } }
		private Dictionary<Continent, FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK> _continentInfos { get { return _continentInfo; } }
		private List<Continent> OFLKENOEOJHKOABFGEIPDEKEHBJKNFIGALAC { get { return _continents; } }
		/// <summary>
		/// The setter replaces _generationState, which _poles below also returns; GetNorthPole and
		/// GetSouthPole read the poles from that same object.
		/// </summary>
		private Belmebex.Editor.Group_Edit.GES.RandomMapGenerator BFNKNOOGFHHELEABPEGEPCPBKGGBKGCOJNEO { get { return _generationState; } set { _generationState = value; } }
		private Belmebex.Editor.Group_Edit.GES.RandomMapGenerator _poles { get { return _generationState; } }
		private Cache DHGEILDAHEBHGDADCAJKNKKMPEKECOEKCBEO { get { return _cache; } }
		/// <summary>
		/// Like the other properties with setters here, assigning replaces the dictionary in its
		/// backing field rather than copying entries into it.
		/// </summary>
		private Dictionary<ClosedCurve, int> JLANJCOPFDPPGNHNENEAHDOEENLLMLPMCGOE { get { return _closedCurveCounts; } set { _closedCurveCounts = value; } }
		private Dictionary<Point, int> ALIBIDOBJFEGPFKDMMFJIEGLPIPHFCAKEIAA { get { return _pointCounts; } set { _pointCounts = value; } }
		private Dictionary<OpenCurve, bool> CIBIEHDJKJOBFCJMPLMDGDIJHKEGMKKDJIFI { get { return _openCurveFlags; } set { _openCurveFlags = value; } }
		private Matrix LANCIAINGEDBEFLGOOKHKGCBAFOCHKADMBJP { get { return _matrix; } }
		private GraphicsPath OFPOHOAOKLLOMAALCAIANCBKMGJKPJIDGMKC { get { return _path; } }

		// the generator's own values that only the step pieces name
		private bool _hasPoles;
		private int BMBGLAPFMMGMBHPLGNHKGDJOICCICDNLMENF;	// weight of all land
		private int NEDMMBHMBPKPCBOHAMNEEIKGCFIAAODJCANH;	// smallest weight of a territory
		private int EAOLOMGBNMGHCNODHIMGLOJNFHLFPBKINADA = 2;	// fewest territories of a continent
		private int HLBPAFGCNHLAHGPFDPAJJKIJFIJPFDINMAIN;	// smallest weight of a continent group
		private int HDFACGHDDHODFEDFNLCCCEGDNALIKOPNBHDE;	// weight of a continent group that needs no more land
		private int KIIFEDLAKANEKKDLFAIMJGNBJNHGGLIAHOPD;	// largest shift of a coast point
		/// <summary>
		/// These two fields are separate instances of the same comparer type, so each step that
		/// uses one does not share that instance with the other.
		/// </summary>
		private GridElementComparer JJFHOJCFELCAAKJDHGBGMDCJFOLPDEECNEPA = new GridElementComparer();
		private GridElementComparer MLCMHBEHAOGBDALBBBEELBKNFJNPJJHBNLAE = new GridElementComparer();
		/// <summary>
		/// This is the backing field of the lazily created comparer below; it stays null until the
		/// first read.
		/// </summary>
		private SourceDestDistanceComparer _sourceDestComparerField;
		private SourceDestDistanceComparer DGKAPJCPLPOJDMGJIBOOPEBFEOJOCMKDEKOG { get { return _sourceDestComparer; } }
		/// <summary>
		/// The comparer is built on first use with the current _map, so _map must already be set by
		/// then; later reads return that same instance.
		/// </summary>
		private SourceDestDistanceComparer _sourceDestComparer
		{
			get
			{
				if (_sourceDestComparerField == null)
				{
					_sourceDestComparerField = new SourceDestDistanceComparer(_map);
				}
				return _sourceDestComparerField;
			}
		}

		#endregion

		#region STEPS under their other names

		/// <summary>
		/// Each call returns whatever CreateRandom yields, so the caller gets the generator it
		/// hands out and no state is kept here.
		/// </summary>
		private Random GNBPCJCFIFDPFOPGGGLPFLECIJHAFBKMIECD() { return CreateRandom(); }

		private void JNMOOFNKNEFPIDNJGAIMOHLPKGAOLAMHJHDP()
		{
			// the territory weights are read per plain (the map made its plains when it was built)
			GeneratePlainsSizes(true);
			// This runs after GeneratePlainsSizes(true) in the same step, and callers rely on that
			// fixed order.
			PrepareTerritoryGrid();
		}
		/// <summary>
		/// Each step in this block is a bare forward with no arguments; the order of the steps is
		/// set by the code that calls them, not here.
		/// </summary>
		private void ELHHIBLBCKJMOEDCNHJFCALEJGFAALMJCAHE() { FillTerritoryNeighbors(); }
		private void JGKMOMPMCFEGEHIOFNBEECBMGMCIBCNLBPLJ() { BuildLandMasses(); }
		private void DBLEDLDEMHPJENNHNMCJJKCNJECELOCOFCEH() { GroupMassesIntoContinents(); }
		private void PBHKKAODPDKGMEAAMMBKBPHCNBAOMCKKLMKF() { SetContinentCounts(); }
		private void BCGANBPFMJKOOKDNKCIIHGIAAIGCNICBNHPN() { CreateRegions(); }
		private void INNBDJKBJILNNGIKLNKJNNEDGILFOAODGGOJ() { SplitContinents(); }
		private void OEDAGNHOCJFGNJNDIPFJLOBMMCJHNJBHPNJG() { ConnectSeparatedTerritories(); }
		private void NAKOCJIKJENKJJBCGNMCKLBPFIGCBLHFBHGG() { RecountContinentTerritories(); }
		/// <summary>
		/// This is the only step in the block that takes an argument, and it hands the source group
		/// straight to CreateContinents.
		/// </summary>
		private void LGINBLBEDAPLJEBBPBELBLIKCBIPHJKCKOIK(IAOCJBFLOFGAEPGDBEHPCDHBGEEGADCAEKCF source) { CreateContinents(source); }
		private void PCDKEKMIOBFOBOKKGEOPJDFJFGOOLAAIMKLH() { ConnectContinents(); }
		private void ALKIFHGHGJFGFBCAJJOIGBKOGDIOPNEHMPFI() { AssignContinentNames(); }
		private void CNECKMEJPCDKFPMEECJFJHCMNEDFHAFAKOOB() { AssignTerritoryNames(); }
		private void BPFNLLBGPLLLGNDPLHLOIAAOEDFCGKAEGPKB() { PlaceHarbors(); }
		private void OMFIJEMPHOJAKCIKGEGKMLNKBOPOEMANLDPF() { DistortCoastlines(); }
		private void PGMOIBNCIKDBDKFCCNFEGIIBLHCNNBEIDJLL() { GenerateSurfaces(); }
		private void BGOIJJJGOLMMBLLDODJMAMLDCOGHOLCEAOKL() { CreateRiverRoads(); }
		private void FCNGAIFKKDBLNKMHMPDOKBHGPJLNFMEKECGC() { CreateHarbors(); }
		private void ICNJGIBNGNAOGFAEBOBBPHJAMMNGBJEKHMFP() { CreateTerritoryCenters(); }

		/// <summary>
		/// These curve steps take the curve and return nothing, so any change lands on the passed
		/// curve or on generator state.
		/// </summary>
		private void ECINJIGJKPKOIBKKILKCBEAKEBJPLHIPBEOI(OpenCurve curve) { PrepareCurve(curve); }
		private void DGHBNIMFHBOPNABBLCNFPDPGGGGDHKBDNHKB() { CalculatePointMargins(); }
		// the coast is shifted by noise here; AdjustCurve, which warps coast shapes onto the curve, needs
		// GraphicsPath.Warp, which Mono's libgdiplus does not implement
		private void PEBOFDNLJGOOHOBINEMPPGPFOHHPCEGNEHLN(OpenCurve curve) { DistortCoastline(curve); }
		/// <summary>
		/// The point list goes to ReplacePoints unchanged; the list passed in is the one that
		/// callee works on.
		/// </summary>
		private void BCEOOPDGJJBOLDNJGIKLGECFFEGFNNJMKFJE(OpenCurve curve, FastArrayList_Point points) { ReplacePoints(curve, points); }
		private bool HKKGKMAHBPAEEHBOBGIGIMKCPIAKOFOHBFNO(OpenCurve curve) { return IsNormalInsideCurve(curve); }
		/// <summary>
		/// The start, end and step values are passed through unchanged, so their range rules are
		/// those of JitterVerticalSpikes.
		/// </summary>
		private void ODDKMGOPDBLHIDBFHENLMNFBHFGEHHHBPBPK(FastArrayList_Point points, int start, int end, int step) { JitterVerticalSpikes(points, start, end, step); }

		/// <summary>
		/// The result is the plains weight CountPlainsWeight computes between the two grid points.
		/// </summary>
		private int ALBEBMEKHIBMNKDLOBGINJANMNIHOGDOLDAM(Point from, Point to) { return CountPlainsWeight(from, to); }
		/// <summary>
		/// This returns CompareRegionSize's int for the two regions, which are passed in the order
		/// v then u.
		/// </summary>
		private int IKIGLBKEHDOGIOIDAKPJKAHODCGNAJPNBCKN(BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH v, BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH u) { return CompareRegionSize(v, u); }
		private System.Collections.ArrayList PJBDAMLIHOEIOIGAHHCOFBEKNCLIOHBFKCEJ(Territory territory, GEMassa mass) { return CreateClosedCurves(territory, mass); }
		/// <summary>
		/// The three out values are filled by MeasureConnection and handed back as they are,
		/// together with its bool result.
		/// </summary>
		private bool HJIDIIIAOHBEKOGBJPHKDCBGHJHKLCFIDHON(ClosedCurve first, ClosedCurve second, int maxLength, out bool crossMapBoundary, out bool wrapsVertically, out int length) { return MeasureConnection(first, second, maxLength, out crossMapBoundary, out wrapsVertically, out length); }
		private bool KCPDMCKADIGKCAFBKCBMBABOOGAKGHEFEEJD(ClosedCurve first, ClosedCurve second, bool crossMapBoundary) { return ConnectClosedCurves(first, second, crossMapBoundary); }
		/// <summary>
		/// The four out points are set by FindClosestConnection; here only the readable name
		/// changes.
		/// </summary>
		private bool FindConnectionPoints(ClosedCurve fromCurve, ClosedCurve toCurve, out Point fromHarbor, out Point toHarbor, out Point fromCoast, out Point toCoast) { return FindClosestConnection(fromCurve, toCurve, out fromHarbor, out toHarbor, out fromCoast, out toCoast); }

		// whether the landscape painter placed the poles
		private void LJCLNFNKPOAKPLAAGMLEBHDOANOELMIDCKKF(bool hasPoles) { _hasPoles = hasPoles; }

		#endregion

		#region STEPS no piece holds

		// a line that wraps over the map edge jumps from one side of the grid to the other
		private bool WrapsVertically(FastArrayList_Point_ReadOnly line)
		{
			// Starting at 1 compares each point with the one before it, so an empty or one-point
			// line skips the loop and returns false.
			for (int i = 1; i < line.Count; i++)
			{
				// A step counts as a wrap only when it jumps more than half the grid height.
				// Example: with a grid height of 100 the limit is 50 (integer division), so going
				// from Y 2 to Y 97 (a jump of 95) is a wrap, while a jump of exactly 50 is not.
				if (Math.Abs(line[i].Y - line[i - 1].Y) > _map.GridGrootte.Y / 2)
				{
					return true;
				}
			}
			// No step was large enough, so the line stays on one side of the map edge.
			return false;
		}

		// orders continent infos on the count of their connections
		private class ContinentConnectionComparer : IComparer
		{
			/// <summary>
			/// This flag is set once in the constructor; when true, the comparer sorts from most to
			/// fewest.
			/// </summary>
			private bool _descending;

			internal ContinentConnectionComparer(bool descending) { _descending = descending; }

			public int Compare(object x, object y)
			{
				// The result is x's connection count minus y's, so the sign gives the order.
				// Example: counts 3 and 5 give -2, which puts x first.
				int result = ((FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK)x).GetConnectionCount() - ((FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK)y).GetConnectionCount();
				// Negating the result flips the order. Example: the -2 above becomes 2, so the
				// info with 5 connections sorts first when descending.
				return _descending ? -result : result;
			}
		}

		// orders continent infos on the count of their territories
		private class ContinentSizeComparer : IComparer
		{
			private bool _descending;

			internal ContinentSizeComparer(bool descending) { _descending = descending; }

			public int Compare(object x, object y)
			{
				// The result is x's territory count minus y's, with the same sign rule and the
				// same descending flip as the connection comparer.
				int result = ((FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK)x).GetContinent().Territories.Count - ((FGFCCHGILCNAIEGHCNDACCEINCJGOBJBDOAK)y).GetContinent().Territories.Count;
				return _descending ? -result : result;
			}
		}

		#endregion
	}
}

namespace KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP
{
	// The map and map-object members the generator pieces call under obfuscated names.
	internal static class MapGeneratorNames
	{
		// Map
		// a closed curve of a territory is land; the lakes in it are set to water by the caller
		internal static ClosedCurve KELBPLJIGKOMLGLJBDCJBGBMBGDOPDKIJPPP(this Map map, int id, int[] openCurveIds, int territoryId, int[] closedCurveIds, int enclosingClosedCurveId)
		{
			// The map builds the closed curve from its id, open curve ids, territory id, inner
			// closed curve ids and enclosing curve id.
			ClosedCurve curve = map.CreateClosedCurve(id, openCurveIds, territoryId, closedCurveIds, enclosingClosedCurveId);
			// A territoryId of int.MinValue skips this step and leaves the landscape as
			// CreateClosedCurve set it; any other value marks the curve as land.
			if (territoryId != int.MinValue)
			{
				curve.SetLandscape(Landscape.Territory);
			}
			return curve;
		}
		/// <summary>
		/// This method and IsHarborPossible below are two names for the same IsPossibleHarbor call.
		/// </summary>
		internal static bool ABJOHDJLEKNECCHCEAEHGDJEHINAJKJCLGKE(this Map map, Point point, bool addDestinationRoadIfCMB) { return map.IsPossibleHarbor(point, addDestinationRoadIfCMB); }
		internal static bool IsHarborPossible(this Map map, Point point, bool addDestinationRoadIfCMB) { return map.IsPossibleHarbor(point, addDestinationRoadIfCMB); }
		internal static void MNNMCBFCJLCPIKJPCKENCHBGDFLPAAHODJLL(this Map map, Point point, bool createRoad) { map.CreateHarbor(point, createRoad); }
		/// <summary>
		/// The read-only lists are cast to their mutable types, so the objects passed in must
		/// really be FastArrayList_Point and FastArrayList_Int32; otherwise the cast throws
		/// InvalidCastException.
		/// </summary>
		internal static Belmebex.Map.Roads.Road CreateRoad(this Map map, FastArrayList_Point_ReadOnly ges, FastArrayList_Int32_ReadOnly startCrossMapBoundaryIndexes) { return map.PerformRoadCreation((FastArrayList_Point)ges, (FastArrayList_Int32)startCrossMapBoundaryIndexes); }
		/// <summary>
		/// Despite the name, this activates the road through GetRoadActivated; it does not create a
		/// road.
		/// </summary>
		internal static void AddRoad(this Map map, Belmebex.Map.Roads.Road road) { map.GetRoadActivated(road); }
		// a harbour no road reaches is taken away again
		internal static void RegisterHarbor(this Map map, Belmebex.Map.Roads.Harbor harbor) { map.RemoveHarbor(harbor); }
		internal static Adjustment_Source BLCMKDNFFHJCJAENEBBFFJIKBNBBFJGDFKGG(this Map map, Adjustment_Source_Dynamic.MainGroupType mainGroup, Adjustment_Source_Dynamic.SubGroupType subGroup) { return map.GetAdjustmentSource(mainGroup, subGroup); }

		// map object container
		internal static ICollection PCACNECOKEADALHPFFAIDGCADFDNLODJPEGA(this MapObjectContainer container) { return container.GetAllOpenCurves(); }
		/// <summary>
		/// This and the open-curve accessor above return whatever collection the container gives,
		/// with no filtering.
		/// </summary>
		internal static ICollection PCABOLPDMCEFDPILHMEBPMMBCEEKMALPELFC(this MapObjectContainer container) { return container.GetAllClosedCurves(); }

		// grid element: the territory elements around it
		internal static FastArrayList_IIndex DPMMJKEPOFAICAGIPKOMGBGMFBBDBBOACCLH(this GridElement element) { return element._territoryNeighbors; }

		// closed curves
		internal static FastArrayList_Point_ReadOnly LDCCBKKPLHOIPDJJCBPFHONONKLFJDPAMCCF(this ClosedCurve curve) { return curve.GetCoastalPoints(); }
		/// <summary>
		/// These closed-curve extensions pass their argument on unchanged to the curve or creation
		/// method of the same purpose.
		/// </summary>
		internal static void BCKFOALBFJPKLGPKELNIOCMKNBKKGJAIIKAI(this ClosedCurve curve, Landscape landscape) { curve.SetLandscape(landscape); }
		internal static void ADFMPPEHFGCIBFDFMBDCJLEDPKADNOJPIBDH(this ClosedCurve curve, FastArrayList_Point coordinatenGrid) { curve.SetCoordinatenGridTerritory(coordinatenGrid); }
		internal static FastArrayList_Point JJIMKOKNLBFDPGDLCLDKELHFKEBLKFJFADFE(this ClosedCurveCreation creation) { return creation.GetPoints(); }
		internal static void KKLPOIGHIGEEDNBANFLCDMEBKLLBEBLJMKBP(this ClosedCurveCreation creation, FastArrayList_Point points) { creation.SetPoints(points); }

		// the link between two curves across the water is the road ConnectClosedCurves builds next; the curves keep nothing of it
		internal static void ConnectTo(this ClosedCurve curve, ClosedCurve other, bool crossMapBoundary) { }

		// open curves
		internal static void LDBIHAEFFDOOLDBKKPPCHEJDHEHCIBHGFNKE(this OpenCurve curve) { curve.UpdateOpenCurveType(); }
		/// <summary>
		/// This removes the line piece from the curve through RemoveLijnstuk.
		/// </summary>
		internal static void GLGAONEHHGEOMLMCCJBADBMNLHEBFPPIECCC(this OpenCurve curve, Lijnstuk lijnstuk) { curve.RemoveLijnstuk(lijnstuk); }

		// territories and continents
		internal static void DKPEFEFOFAGNIPKFGBMMDPHDHOFAFLNCNMMD(this Territory territory, Continent continent) { territory.SetContinent(continent); }
		/// <summary>
		/// The territory's name is stored through SetLandscapeText.
		/// </summary>
		internal static void BGBHAHLBAPNMJLPOMNFFHFJHNMBGMDLFKAMC(this Territory territory, string name) { territory.SetLandscapeText(name); }
		internal static void DHGCELFKLKDFFOILHAKEFHMLHHBCFIMEPICF(this Continent continent, Territory territory) { continent.AddTerritory(territory); }
		/// <summary>
		/// This makes the continent calculate its neighbors now, through CalculateNeighbors.
		/// </summary>
		internal static void NBNNFPGCDHJENGANDFGIPLHMEGBPCPGMINLJ(this Continent continent) { continent.CalculateNeighbors(); }
		internal static void SetName(this Continent continent, string name) { continent.SetFullName(name); }
		/// <summary>
		/// This returns the region's territory creation list by calling the region's own method of
		/// that name.
		/// </summary>
		internal static List<MapGenerator.TerritoryCreation> GetTerritoryInfos(this BAMJGMKADJINFPGFHDCMIOIJCOJPDHKMHCOH region) { return region.HIPHOIFGIKLKIPONPLKPBFJJKFOLGMJMMNBO(); }

		// map structures: the coast shapes and the large and small landscape shapes
		internal static CacheDirectory PFBBEHGPKCCDOPIOJNLNIHGJGCCFPNNOGGGH(this Cache cache) { return cache.OCSKust; }
		/// <summary>
		/// Each cache accessor returns one cache directory; only the name differs.
		/// </summary>
		internal static CacheDirectory BEFGKMCCFNDPOEGLFBOJHNHFKIOMPHHDBIJL(this Cache cache) { return cache.GESLarge; }
		internal static CacheDirectory NICKPLHGJDAGCFLFNGLMOHLCIMFLKFEBGLDI(this Cache cache) { return cache.GESSmall; }

		// shape sources
		internal static int DJCDGBDGECFIMHHKNKBEOAFFKBCOAGNNEJJD(this Adjustment_Source source) { return source.GetCount(); }
		internal static int JDNBOGKMDGGFANPEBENOFCKICJDIDOMBJCJJ(this Adjustment_Source source, int xManual) { return source.GetCounter(xManual); }
		internal static int[] JNNNCMOAIAKFBFIOFMHNBKDAMKOJIOKAIPHB(this Shape_Source_OC source) { return source.GetIndexFirstEntrance_LSS(); }
		/// <summary>
		/// nextIndex is set by GetScaledPoints; index and the four side flags are passed through as
		/// given.
		/// </summary>
		internal static List<Point> JBOBFEHGEOLACKGPKJHAIJAKOPJGAGDPKLGI(this Shape_Source_OC source, int index, bool left, bool top, bool right, bool bottom, out int nextIndex) { return source.GetScaledPoints(index, left, top, right, bottom, out nextIndex); }

		// the landscape painter: the poles are where it started and ended
		internal static Point GetNorthPole(this Belmebex.Editor.Group_Edit.GES.RandomMapGenerator painter) { return painter.StartGE; }
		/// <summary>
		/// The south pole is EndGE of the same painter object whose StartGE serves as the north
		/// pole.
		/// </summary>
		internal static Point GetSouthPole(this Belmebex.Editor.Group_Edit.GES.RandomMapGenerator painter) { return painter.EndGE; }
	}
}
