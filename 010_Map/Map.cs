/*
 * Holds the state of one map: surface definitions loaded once from disk and shared by every map, a
 * grid of GridElement cells built in the constructor, index arrays of territories, continents,
 * roads and harbors taken lazily from the MapObjectContainer, cached coast and sea regions, and
 * display settings. The constructor runs in a fixed order: settings and noise offset, then the
 * hexagon calculator, the grid, the final pixel bounds, the object container, and last the
 * road-calculation fields and Calc_GESUitval. Fields marked NonSerialized, such as the lock, the
 * move history and the road-calculation buffers, are not part of the serialized map. Most
 * appearance setters raise MapModified; the plain text and longitude/latitude setters do not.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Threading;
using Belmebex.GlobalUtil;
using Belmebex.Map.MapStructures.OCS;
using Belmebex.Map.Plains;
using Belmebex.Map.Roads;
using Belmebex.Map.Surfaces;
using SizeF = System.Drawing.SizeF;
using Point = System.Drawing.Point;
using Container_Adjustment_Source_Dynamic = KKCECEKAFLBKJMHCONCDPDCGAOHEIIPBFEFG.DynamicSourceCache;

namespace Belmebex.Map {
  [Serializable()]
  public partial class Map {

    #region EVENT HANDLERS

    /// <summary>
    /// field: NonSerialized applies the attribute to the event's backing field, so subscribers are
    /// not serialized along with the map.
    /// </summary>
    [field: NonSerialized]
    public event EventHandlerMoveExecuted MoveExecutionStarted;

    [field: NonSerialized]
    public event EventHandlerMoveExecuted MoveExecutionEnded;

    [field: NonSerialized]
    public event MapModifiedDelegate MapModified;

    #endregion EVENT HANDLERS

    #region FIELDS

    /// <summary>
    /// Passed to the MapObjectContainer constructor together with the pixel bounds.
    /// </summary>
    private const int _widthDrawingRectangles = 16;
    /// <summary>
    /// Shared by all maps and filled once by the static constructor. The slot index is the number
    /// before the first '_' in each config file name.
    /// </summary>
    private static Surface[] _surfacesAvailable;
    /// <summary>
    /// Keyed by config file name without its extension, filled by the static constructor.
    /// </summary>
    private static Dictionary<string, ContinentGenerateSurfaces> _contName_ContinentGenerateSurfaces;
    private UniqueID _uniqueID;
    private NewMapSettings _newMapSettings;

    private bool _usedInRankingGame;

    private float _percHarbors;
    private float _percRoads;
    private int _distanceGES_Above_TerrCenter;
    private bool _updateFOWCompleted;
    private bool _finalizeNeeded;
    /// <summary>
    /// These four arrays stay null until the matching property is first read, and then hold a
    /// snapshot of the container.
    /// </summary>
    private Territory[] _territories;
    private Continent[] _continents;
    private Road[] _roads;
    private Harbor[] _harbors;
    /// <summary>
    /// Created by the constructor but not written when the map is serialized.
    /// </summary>
    [NonSerialized]
    private FastArrayList<Move> _movesHistory;
    /// <summary>
    /// Set to -1 by the constructor and exposed read-only through LastMove.
    /// </summary>
    private int _lastMove;

    //Het pixel gebied waar in wordt gecalculeerd. Als er via een map editor gewerkt wordt dan is deze
    //bounds echt gelijk aan het pixel gebied. Als er echter een game server mee geverkt wordt, dan wordt
    //er boven en onder ook een stukje uitgesneden om meteen aanliggende eilanden mee te kunnen nemen.
    private Rectangle _pixelBounds;

    private bool _crossMapBoundary;
    /// <summary>
    /// Each coordinate lies in 0..999, drawn from a seeded Random, and is handed to the
    /// GridElementHexagonCalculator.
    /// </summary>
    private Point _perlinNoiseOffset;
    private Color _colorNoContinent;
    private GridElementHexagonCalculator _geCalculator;
    private MapObjectContainer _mapObjectContainer;
    /// <summary>
    /// Created in the constructor and not serialized.
    /// </summary>
    [NonSerialized]
    private ReaderWriterLock _lock;
    private Image _imageSeaTile;
    private Image _imageSeaClamp;
    private Image _imageCoast;
    private WrapMode _wrapImageCoast;
    private Image _imageLandTile;
    private Image _imageLandClamp;
    private SkinType _skinType;
    private bool _skinTypePreference; //false == compatibility
    private string _creator;
    private string _description;
    private float _tensionOpenCurves;
    private bool _drawLongitude;
    private int _longitudeLeft;
    private int _longitudeRight;
    private int _drawIntervalLongitude;
    private LongitudeLatitudeDrawType _drawLongitudeType;
    private bool _drawLatitude;
    private int _latitudeTop;
    private int _latitudeBottom;
    private int _drawIntervalLatitude;
    private LongitudeLatitudeDrawType _drawLatitudeType;

    //field that is reused within the RoadCalculation
    [NonSerialized]
    private FastArrayList_IIndex _fringe_RoadCalc;

    //field used to keed the terts that are already processed
    [NonSerialized]
    private FastArrayList_IIndex _fringe_Done_RoadCalc;

    //field det contains all the nodes that were created during RoadCalculation. This field is needed
    //to return these nodes to the cache as soon as possible
    //field that is reused within the RoadCalculation 
    //field is used to indicate all the wegwijzen that may not be passed within this road calculation 
    //field field that is used to sort the node_pathfinding
    //field that is reused within the RoadCalculation 
    [NonSerialized]
    private List<Node_PathFinding> _nodes_ReturnToCache_RoadCalc;
    [NonSerialized]
    private Sort_Node_PathFinding _sort_RoadCalc;
    [NonSerialized]
    private List<ClosedCurve> _ccs_Restricted_RoadCalc;
    [NonSerialized]
    private RoadCreation_Data _rcData_TerritoryToTerritory;
    [NonSerialized]
    private RoadCreation_Data _rcData_WaterToWater;
    [NonSerialized]
    private RoadCreation_Data _rcData_TerritoryToWater;

    [NonSerialized]
    private RoadCreation_Data _rcData_WaterToWater_Test;
    [NonSerialized]
    private FastArrayList_Point _temp_GES_WtW_CalcDistance;

    //field is used to check for connecting Roads.
    [NonSerialized]
    private List<Road> _temp_Roads_GetConnectingRoads;

    [NonSerialized]
    private List<Territory> _temp_Terrs_GetConnectingTerritories;
    [NonSerialized]
    private List<Territory> _temp_Terrs_GetConnectingNeighbors;
    [NonSerialized]
    private Dictionary<int, List<Territory>> _indexLM_Territories;
    [NonSerialized]
    private FastArrayList_Point _temp_GES_CalcExtraPathCost;
    [NonSerialized]
    private Container_Adjustment_Source_Dynamic _container_Adjustment_Source_Dynamic;
    /// <summary>
    /// Serialized with the map; the constructor fills every cell so none stays null.
    /// </summary>
    private GridElement[,] _ges;
    [NonSerialized]
    private FastArrayList_Point[,] _ges_SurfaceObjects;
    [NonSerialized]
    private SkinType _ges_SurfaceObjects_SkinType;
    [NonSerialized]
    private bool _ges_SurfaceObjects_QuickView;
    private Plain[] _plains;
    private int[] _indexLM_CountGES;
    [NonSerialized]
    private Region _regionCCKusten;
    [NonSerialized]
    private Region _regionCCKusten_Cliffs;
    [NonSerialized]
    private Region _regionSea;
    protected object _objFutureExpansion;

    #endregion FIELDS

    #region STATIC METHODS/FIELDS -------------------------------------------------------------------------------

    #region STATIC CONSTRUCTORS

    /// <summary>
    /// Reads every file in two folders under the application base directory. Any exception here,
    /// such as a missing folder, a bad file name or a failed deserialization, surfaces as a
    /// TypeInitializationException and leaves the Map type unusable for the rest of the AppDomain.
    /// </summary>
    static Map() {
      string pad_ObjectsConfig = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
        Path.Combine(UtilConstants.DirectorySurface, Path.Combine("objects", "config")));
      string pad_GenerationConfig = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
        Path.Combine(UtilConstants.DirectorySurface, Path.Combine("generation", "config")));

      //surfaces
      string[] bestandenSurfaces = Directory.GetFiles(pad_ObjectsConfig);
      // The array has one slot per file, so each numeric prefix must lie in 0..count-1. With three
      // files named 0_, 1_ and 5_, index 5 throws IndexOutOfRangeException. A repeated prefix
      // overwrites the earlier slot and leaves another slot null.
      _surfacesAvailable = new Surface[bestandenSurfaces.Length];

      foreach (string bxbestand in bestandenSurfaces) {
        string bestandsnaam = Path.GetFileName(bxbestand); //13_HEATH.surfaceobject.surface
        // For "13_HEATH.surfaceobject.surface" this takes "13" and stores the surface in slot 13.
        // A name without '_' gives IndexOf -1, and Substring then throws.
        string indexAsString = bestandsnaam.Substring(0, bestandsnaam.IndexOf("_", 0));
        int index = int.Parse(indexAsString);
        _surfacesAvailable[index] = (Surface)UtilFile.DeSerializeObject_Soap(bxbestand, false);
      }

      //continent generation surfaces
      string[] bestandenGenerateSurfaces = Directory.GetFiles(pad_GenerationConfig);
      _contName_ContinentGenerateSurfaces = new Dictionary<string, ContinentGenerateSurfaces>();
      foreach (string bestand in bestandenGenerateSurfaces) {
        string contName = Path.GetFileNameWithoutExtension(bestand); //Bxxx
        // Dictionary.Add throws ArgumentException when two files share a name and differ only in
        // extension, because both map to the same key.
        _contName_ContinentGenerateSurfaces.Add(contName, (ContinentGenerateSurfaces)UtilFile.DeSerializeObject_Soap(bestand, false));
      }
    }

    #endregion STATIC CONSTRUCTORS

    #region STATIC PROPERTIES

    public static Surface[] SurfacesAvailable {
      get { return _surfacesAvailable; }
    }

    #endregion STATIC PROPERTIES

    #endregion STATIC METHODS/FIELDS ----------------------------------------------------------------------------

    #region CONSTRUCTORS

    /// <summary>
    /// Builds the grid at the size the calculator reports. The grid size comes from GridGrootte,
    /// not from the pixelbounds_gridgrootte argument directly.
    /// </summary>
    protected Map(Point pixelbounds_gridgrootte, Point pixelbounds_size, bool crossMapBoundary, NewMapSettings newMapSettings) {
      _uniqueID = new UniqueID();
      _temp_GES_CalcExtraPathCost = new FastArrayList_Point(6, -1, -1, false);

      //newMapSettings may be null; the seed is then derived from the UniqueID.
      if (newMapSettings != null) {
        // The map keeps the result of Clone, not the caller's instance. Note that PercHarbors and
        // PercRoads below are read from the argument.
        _newMapSettings = newMapSettings.Clone();

        //the seed for generation purposes can be controlled with seedOutput.
        System.Random output = new System.Random(_newMapSettings.SeedOutput);
        // The same SeedOutput gives the same sequence from System.Random, and so the same noise
        // offset and terrain noise.
        _perlinNoiseOffset = new Point(output.Next(1000), output.Next(1000));

        //other
        _percHarbors = newMapSettings.PercHarbors;
        _percRoads = newMapSettings.PercRoads;
      } else {
        // Without settings the offset depends on the UniqueID's hash, and both percentages default
        // to 0.5.
        System.Random output = new System.Random(_uniqueID.GetHashCode());
        _perlinNoiseOffset = new Point(output.Next(1000), output.Next(1000));

        _percHarbors = 0.5f;
        _percRoads = 0.5f;
      }

      // These are temporary bounds at the origin. The calculator receives them and may produce
      // different final bounds.
      _pixelBounds = new Rectangle(0, 0, pixelbounds_size.X, pixelbounds_size.Y);
      _geCalculator = new GridElementHexagonCalculator(pixelbounds_gridgrootte, _pixelBounds, _perlinNoiseOffset);
      _ges = new GridElement[_geCalculator.GridGrootte.X, _geCalculator.GridGrootte.Y];
      // GetUpperBound is inclusive, so both loops use <=. A 4x3 grid runs gesX 0..3 and gesY 0..2.
      int gesXMax = _ges.GetUpperBound(0);
      int gesYMax = _ges.GetUpperBound(1);
      for (int gesX = 0; gesX <= gesXMax; gesX++) {
        for (int gesY = 0; gesY <= gesYMax; gesY++) {
          _ges[gesX, gesY] = new GridElement(new Point(gesX, gesY), _geCalculator);
        }
      }

      //The adjust GridElementHexagonCalculator will generate a typical grid. However we need a initial grid
      //that can be doubled in each direction -> hence the _ges.
      //Due to this generation trick, the bounds will have to be reinit from here...it is a temporary situation
      //that will only occur during the creation of a map.
      //The Map_Adjustment_DynamicMap also makes use of this double type grid. For hence it must also reinit
      //its bounds.
      if (!(this is Map_Adjustment_Source)) {
        // This must happen before the MapObjectContainer is created below, so the container is
        // built with the final bounds. For Map_Adjustment_Source the rectangle from the size
        // argument is kept.
        _pixelBounds = _geCalculator.PixelBounds;
      }
      _crossMapBoundary = crossMapBoundary;
      _colorNoContinent = UtilColors.GetInstance().ColorNoContinent;
      _mapObjectContainer = new MapObjectContainer(_widthDrawingRectangles, _pixelBounds);
      _updateFOWCompleted = false;
      _finalizeNeeded = false;
      _lock = new ReaderWriterLock();

      _movesHistory = new FastArrayList<Move>(true);
      _lastMove = -1;

      _usedInRankingGame = false;

      //use 3D mode
      _skinType = SkinType.ThreeD;
      _skinTypePreference = true;

      _tensionOpenCurves = 0.25f;

      _longitudeLeft = -90;
      _longitudeRight = 90;
      _drawLongitude = false;
      _drawIntervalLongitude = 30;
      _drawLongitudeType = LongitudeLatitudeDrawType.Curved;

      _latitudeTop = -60;
      _latitudeBottom = 60;
      _drawLatitude = false;
      _drawIntervalLatitude = 20;
      _drawLatitudeType = LongitudeLatitudeDrawType.Straight;

      // These two calls come last, after the grid, bounds, container, lock, history and display
      // defaults are all set.
      RoadCalculation_InitializeFields();
      Calc_GESUitval();
    }

    #endregion CONSTRUCTORS

    #region PUBLIC PROPERTIES

    /// <summary>
    /// The first read copies the container's territories in enumeration order and gives each one
    /// its array position through SetIndexGameState. Territories added to the container afterwards
    /// are missing until _territories is set back to null.
    /// </summary>
    public Territory[] Territories {
      get {
        if (_territories == null) {
          _territories = new Territory[_mapObjectContainer.GetAllTerritories().Count];
          int index = 0;
          foreach (Territory terr in _mapObjectContainer.GetAllTerritories()) {
            _territories[index] = terr;
            terr.SetIndexGameState(index);
            index++;
          }
        }
        return _territories;
      }
    }

    /// <summary>
    /// Built the same way as Territories. Each continent's SetIndexGameState receives its position
    /// in this array.
    /// </summary>
    public Continent[] Continents {
      get {
        if (_continents == null) {
          _continents = new Continent[_mapObjectContainer.GetAllContinents().Count];
          int index = 0;
          foreach (Continent cont in _mapObjectContainer.GetAllContinents()) {
            _continents[index] = cont;
            cont.SetIndexGameState(index);
            index++;
          }
        }
        return _continents;
      }
    }

    /// <summary>
    /// Built the same way as Territories, but writes the position to IndexGameState.
    /// </summary>
    public Road[] Roads {
      get {
        if (_roads == null) {
          _roads = new Road[_mapObjectContainer.GetAllRoads().Count];
          int index = 0;
          foreach (Road road in _mapObjectContainer.GetAllRoads()) {
            _roads[index] = road;
            road.IndexGameState = index;
            index++;
          }
        }
        return _roads;
      }
    }

    /// <summary>
    /// Built the same way as Roads, using the container's harbors.
    /// </summary>
    public Harbor[] Harbors {
      get {
        if (_harbors == null) {
          _harbors = new Harbor[_mapObjectContainer.GetAllHarbors().Count];
          int index = 0;
          foreach (Harbor harbor in _mapObjectContainer.GetAllHarbors()) {
            _harbors[index] = harbor;
            harbor.IndexGameState = index;
            index++;
          }
        }
        return _harbors;
      }
    }

    public bool UpdateFOWCompleted {
      get { return _updateFOWCompleted; }
    }

    public Point GridGrootte {
      get { return _geCalculator.GridGrootte; }
    }

    public Rectangle PixelBounds {
      get { return _pixelBounds; }
    }

    public UtilIndexGenerator IndexGenerator {
      get { return _mapObjectContainer.IndexGenerator; }
    }

    public GridElementHexagonCalculator GECalculator {
      get { return _geCalculator; }
    }

    public MapObjectContainer MapObjectContainer {
      get { return _mapObjectContainer; }
    }

    /// <summary>
    /// An empty map counts as connected. Otherwise CreateNetworkedTerr fills fringe starting from
    /// Territories[0], and the result is true only when fringe ends up with as many entries as
    /// there are territories. With 5 territories and 4 entries it is false.
    /// </summary>
    public bool AreAllTerritoriesConnected {
      get {
        if (Territories.Length == 0) {
          return true;
        }

        System.Collections.Hashtable fringe = new System.Collections.Hashtable(Territories.Length);
        CreateNetworkedTerr(fringe, Territories[0]);

        if (fringe.Count == Territories.Length) {
          return true;
        } else {
          return false;
        }
      }
    }

    public UniqueID UniqueID { get { return _uniqueID; } }

    public NewMapSettings NewMapSettings { get { return _newMapSettings; } }

    public Point PerlinNoiseOffset { get { return _perlinNoiseOffset; } }

    public FastArrayList<Move> MovesHistory { get { return _movesHistory; } }
    public int LastMove { get { return _lastMove; } }
    public GridElement[,] GES { get { return _ges; } }
    public Plain[] Plains { get { return _plains; } }
    public int DistanceGES_Above_TerrCenter { get { return _distanceGES_Above_TerrCenter; } }

    /// <summary>
    /// Per GridElement (indices = x_y) wordt hier per SkinType een lijst van surfaceobjects bijgehouden, idee is dat hiermee het berekenen van het aantal surfacedifferences sneller verloopt
    /// Zie bijvoorbeeld methode _ges_SurfaceObjects_set_At(int x, int y, SkinType skinType)
    /// </summary>
    public FastArrayList_Point[,] GES_SurfaceObjects { get { return _ges_SurfaceObjects; } }

    /// <summary>
    /// Built on first read from the curve paths of every ClosedCurveKust for which IsBinnenMeer
    /// returns false, then cached. Passing false to AddPath keeps each coast as its own figure
    /// instead of joining it to the previous one.
    /// </summary>
    public Region RegionCCKusten {
      get {
        if (_regionCCKusten == null) {
          GraphicsPath gp = new GraphicsPath();
          foreach (ClosedCurveKust ccp in MapObjectContainer.GetAllMapObjects(typeof(ClosedCurveKust))) {
            if (!ccp.IsBinnenMeer()) {
              gp.AddPath(ccp.GraphicsPathCurves, false);
            }
          }
          _regionCCKusten = new Region(gp);
        }
        return _regionCCKusten;
      }
    }

    /// <summary>
    /// Built and cached like RegionCCKusten, but from each coast's GraphicsPathCurves_Cliff.
    /// </summary>
    public Region RegionCCKusten_Cliffs {
      get {
        if (_regionCCKusten_Cliffs == null) {
          GraphicsPath gp = new GraphicsPath();
          foreach (ClosedCurveKust ccp in MapObjectContainer.GetAllMapObjects(typeof(ClosedCurveKust))) {
            if (!ccp.IsBinnenMeer()) {
              gp.AddPath(ccp.GraphicsPathCurves_Cliff, false);
            }
          }
          _regionCCKusten_Cliffs = new Region(gp);
        }
        return _regionCCKusten_Cliffs;
      }
    }

    /// <summary>Regio van de zee, (dus alle gebied dat niet binnen de closedcurvekusten valt)</summary>
    public Region RegionSea {
      // Starts from the whole PixelBounds rectangle and cuts out the coast region, which builds
      // RegionCCKusten first if it is still null. The result is cached, so later coast changes do
      // not show until _regionSea is null again.
      get {
        if (_regionSea == null) {
          _regionSea = new Region(PixelBounds);
          _regionSea.Exclude(RegionCCKusten);
        }
        return _regionSea;
      }
    }

    public bool UsedInRankingGame { get { return _usedInRankingGame; } set { _usedInRankingGame = value; } }

    /// <summary>
    /// Setting the value raises MapModified with MapModificationType.ColorNoContinent. The value is
    /// not compared first, so assigning the same color still notifies.
    /// </summary>
    public Color ColorNoContinent {
      get { return _colorNoContinent; }
      set {
        _colorNoContinent = value;
        OnMapModified(MapObjectModifiedType.Modified, MapModificationType.ColorNoContinent);
      }
    }

    public bool CrossMapBoundary {
      get { return _crossMapBoundary; }
      set { _crossMapBoundary = value; }
    }

    /// <summary>
    /// Each of the six image and wrap-mode setters stores the value and then raises
    /// MapModificationType.Image, so listeners cannot tell which image changed.
    /// </summary>
    public Image ImageSeaTile {
      get { return _imageSeaTile; }
      set {
        _imageSeaTile = value;
        OnMapModified(MapObjectModifiedType.Modified, MapModificationType.Image);
      }
    }

    public Image ImageSeaClamp {
      get { return _imageSeaClamp; }
      set {
        _imageSeaClamp = value;
        OnMapModified(MapObjectModifiedType.Modified, MapModificationType.Image);
      }
    }

    public Image ImageCoast {
      get { return _imageCoast; }
      set {
        _imageCoast = value;
        OnMapModified(MapObjectModifiedType.Modified, MapModificationType.Image);
      }
    }

    public WrapMode WrapImageCoast {
      get { return _wrapImageCoast; }
      set {
        _wrapImageCoast = value;
        OnMapModified(MapObjectModifiedType.Modified, MapModificationType.Image);
      }
    }

    public Image ImageLandTile {
      get { return _imageLandTile; }
      set {
        _imageLandTile = value;
        OnMapModified(MapObjectModifiedType.Modified, MapModificationType.Image);
      }
    }

    public Image ImageLandClamp {
      get { return _imageLandClamp; }
      set {
        _imageLandClamp = value;
        OnMapModified(MapObjectModifiedType.Modified, MapModificationType.Image);
      }
    }

    /// <summary>
    /// This setter and SkinTypePreference both raise MapModificationType.SkinType.
    /// </summary>
    public SkinType SkinType {
      get { return _skinType; }
      set {
        _skinType = value;
        OnMapModified(MapObjectModifiedType.Modified, MapModificationType.SkinType);
      }
    }

    public bool SkinTypePreference {
      get { return _skinTypePreference; }
      set {
        _skinTypePreference = value;
        OnMapModified(MapObjectModifiedType.Modified, MapModificationType.SkinType);
      }
    }

    /// <summary>
    /// Creator and Description, like the curve tension and longitude/latitude properties below,
    /// store the value without raising MapModified.
    /// </summary>
    public string Creator {
      get { return _creator; }
      set { _creator = value; }
    }

    public string Description {
      get { return _description; }
      set { _description = value; }
    }

    public float TensionOpenCurves {
      get { return _tensionOpenCurves; }
      set { _tensionOpenCurves = value; }
    }

    /// <summary>
    /// The constructor defaults are -90 to 90 with an interval of 30. The setters store values as
    /// given, with no check of their order or range.
    /// </summary>
    public int LongitudeLeft {
      get { return _longitudeLeft; }
      set { _longitudeLeft = value; }
    }

    public int LongitudeRight {
      get { return _longitudeRight; }
      set { _longitudeRight = value; }
    }

    public bool DrawLongitude {
      get { return _drawLongitude; }
      set { _drawLongitude = value; }
    }

    public int DrawIntervalLongitude {
      get { return _drawIntervalLongitude; }
      set { _drawIntervalLongitude = value; }
    }

    public LongitudeLatitudeDrawType DrawLongitudeType {
      get { return _drawLongitudeType; }
      set { _drawLongitudeType = value; }
    }

    /// <summary>
    /// The constructor defaults are -60 to 60 with an interval of 20, drawn as straight lines,
    /// while longitude lines default to curved.
    /// </summary>
    public int LatitudeTop {
      get { return _latitudeTop; }
      set { _latitudeTop = value; }
    }

    public int LatitudeBottom {
      get { return _latitudeBottom; }
      set { _latitudeBottom = value; }
    }

    public bool DrawLatitude {
      get { return _drawLatitude; }
      set { _drawLatitude = value; }
    }

    public int DrawIntervalLatitude {
      get { return _drawIntervalLatitude; }
      set { _drawIntervalLatitude = value; }
    }

    #endregion PUBLIC PROPERTIES
  }
}
