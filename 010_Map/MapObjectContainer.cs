/*
 * Keeps every map object in a table keyed by runtime type and index, and places each one in a grid
 * of DrawingRectangle cells so that area queries only scan the cells a rectangle touches. For
 * LijnstukBase subclasses it also maps each manual point to the segments that use it, which is how
 * segments are found by their endpoints. AddMo registers an object and marks it Created, AddBounds
 * places it in the grid and AddLijnstuk records its points. Changes collect in _mosModified until
 * ProcessMosModified raises MapObjectModified for each object and MapInvalidated for their
 * combined bounds; GetIntersectedMapObjects flushes first. Only _mos and the sizing fields are
 * serialized, so after deserialization the grid and relation tables start empty until
 * ResubmitDrawingRectangles refills them from _mos.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Belmebex.Map.RectangleImage;
using Belmebex.GlobalUtil;
using Belmebex.Map.Roads;

namespace Belmebex.Map 
{
    /// <summary>
    /// Fields marked NonSerialized (the grid, the relation tables, the pending changes and the
    /// event handlers) are rebuilt or left empty by SetValuesOnDeserialized.
    /// </summary>
    [Serializable]
    public class MapObjectContainer
    {
        /// <summary>
        /// The type argument holds every change flag recorded for the object since the last flush,
        /// combined with bitwise OR.
        /// </summary>
        public delegate void MapObjectModifiedDelegate(MapObject mo, MapObjectModifiedType type);
        public delegate void MapInvalidatedDelegate(Rectangle r);

        /// <summary>
        /// Targets the compiler-generated backing field, so subscribers are not written out with
        /// the container and a deserialized container has no handlers until they subscribe again.
        /// </summary>
        [field: NonSerialized]
        public event MapObjectModifiedDelegate MapObjectModified;
        [field: NonSerialized]
        public event MapInvalidatedDelegate MapInvalidated;

        /// <summary>
        /// Positioned on 100x100 Bitmap rectangle outside Map bounds
        /// </summary>
        private static Rectangle _rectangleTopLeftRectMap = 
            new Rectangle(int.MinValue, int.MinValue, 100, 100);

        /// <summary>
        /// Invalidates full Map
        /// </summary>
        public static Rectangle RectangleTopLeftRectMap
        {
            get
            {
                return _rectangleTopLeftRectMap;
            }
        }

        /// <summary>
        /// System.Type, bool
        /// </summary>
        private static Dictionary<Type, bool> _relTypeIsLijnstuk = 
            new Dictionary<Type, bool>();

        /// <summary>
        /// Grid cells indexed [column, row], sized by ReplaceDrawingRectangles from _pixelBounds
        /// and _widthDrawingRectangles.
        /// </summary>
        [NonSerialized]
        private DrawingRectangle[,] _drawingRectangles;

        internal DrawingRectangle[,] DrawingRectangles
        {
            get
            {
                return _drawingRectangles;
            }
        }

        /// <summary>
        /// Shared result buffer of GetContainingDrawingRectangles; each call clears and refills it,
        /// so a returned list must be copied or consumed before the next call.
        /// </summary>
        [NonSerialized]
        private List<DrawingRectangle> _temp_DrawingRectangles;

        /// <summary>
        /// RelMultiObjectDrawingRectangles maintains a relation between a MapObject and 
        /// its containing DrawingRectangles. AddedToDrawingRectangle maintains a contained 
        /// MapObject by 'type', so called because 'type' gives shortcut to complete _mos 
        /// dictionary and the relation may already exists. Note that 'type' means a derivate 
        /// of MapObject, not its implicit System.Type in code. 
        /// 
        /// System.Type (MapObject derivates), Hashtable with MapObject (key)/ 
        /// ArrayList DrawingRectangle (values)
        /// </summary>
        [NonSerialized]
        private Hashtable _relMoDrawingRectangles;

        /// <summary>
        /// Mos modified keeps track of map objects that have been modified since 
        /// last ProcessMosModified
        /// </summary>
        [NonSerialized]
        private Hashtable _mosModified;

        /// <summary>
        /// System.Type (Lijnstuk or derivates), Hashtable (Point / ArrayList (Lijnstuk)) 
        /// </summary>
        [NonSerialized]
        private Hashtable _relPointLijnstuk;

        /// <summary>
        /// System.Type (MapObject derivates), Hashtable with MapObject (key)/ dummy (value)
        /// </summary>
        private Hashtable _mos;

        /*
        _DrawingRectangleSize needs setting in ReplaceDrawingRectangles (called from constructor). 
        Because _drawingRectangles depends on it:
        */
        private PointF _drawingRectangleSize;

        private Rectangle _pixelBounds;
        /// <summary>
        /// Number of grid columns; the row count is derived from the map's aspect ratio in
        /// ReplaceDrawingRectangles.
        /// </summary>
        private int _widthDrawingRectangles;
        private UtilIndexGenerator _indexGenerator;

        #region FutureExpansion

        protected object _objFutureExpansion;

        #endregion
        
        /// <summary>
        /// ReplaceDrawingRectangles must run before any AddBounds, because it sets
        /// _drawingRectangleSize, which GetContainingDrawingRectangles divides by.
        /// </summary>
        public MapObjectContainer(int widthDrawingRectangles, Rectangle pixelBounds)
        {
            _widthDrawingRectangles = widthDrawingRectangles;
            _pixelBounds = pixelBounds;
            ReplaceDrawingRectangles();
            _relMoDrawingRectangles = new Hashtable(10);
            _relPointLijnstuk = new Hashtable(10);
            _mos = new Hashtable(10);
            _mosModified = new Hashtable(10);
            _indexGenerator = new UtilIndexGenerator();
        }

        public Rectangle PixelBounds
        {
            get
            {
                return _pixelBounds;
            }
        }

        public UtilIndexGenerator IndexGenerator
        {
            get
            {
                return _indexGenerator;
            }
        }

        /// <summary>
        /// Set _mosModified otherwise empty
        /// </summary>
        public void ProcessMosModified()
        {
            // The table is copied and cleared before the events fire, so a handler that calls
            // ModifyMo adds to the fresh table instead of the one being enumerated; such entries
            // wait for the next flush.
            Hashtable mosModified = (Hashtable)_mosModified.Clone();
            _mosModified.Clear();
            Rectangle allBounds = Rectangle.Empty;
            foreach (MapObject mo in mosModified.Keys)
            {
                // Builds one rectangle covering every flushed object, so listeners get a single
                // MapInvalidated call instead of one call per object.
                allBounds = UtilGraphics.Union(allBounds, mo.Bounds);
                if(MapObjectModified != null)
                {
                    MapObjectModified(mo, (MapObjectModifiedType)mosModified[mo]);
                }
            }
            // Without pending objects allBounds stays Empty and no invalidation is raised.
            if(allBounds != Rectangle.Empty)
            {
                Invalidate(allBounds);
            }
        }

        /// <summary>
        /// Adds MapObject to a _mosModified hashtable (Hashtable key MapObject value MapObjectModifiedType collection). 
        /// </summary>
        /// <remarks>Also invalidates all for first modification</remarks>
        /// <param name="mo">MapObject</param>
        /// <param name="type">MapObjectModifiedType</param>
        private void AddMoToMosModified(MapObject mo, MapObjectModifiedType type)
        {
            // The first change after a flush raises MapInvalidated with RectangleTopLeftRectMap, a
            // 100x100 rectangle at int.MinValue, far outside any pixel bounds; later changes in
            // the same batch skip this.
            if(_mosModified.Count == 0)
            {
                Invalidate(RectangleTopLeftRectMap);
            }
            if(!_mosModified.ContainsKey(mo))
            {
                _mosModified.Add(mo, type);
                return;
            }
            // A repeated change merges flags, so an object created and then modified before a
            // flush is reported once with Created | Modified.
            _mosModified[mo] = (MapObjectModifiedType)_mosModified[mo] | type;
        }

		/// <summary>
		/// Replaces _dsdrawingrectangles and calculates drawingrectangle for each combination of x and y
		/// </summary>
        private void ReplaceDrawingRectangles()
        {
            // Rows follow the aspect ratio: a 1000x500 map with 10 columns gives round(0.5 * 10) =
            // 5 rows.
            int heightDrawingRectangles = (int)Math.Round((
                (float)_pixelBounds.Height / (float)_pixelBounds.Width) * _widthDrawingRectangles);
            // A very wide map can round to zero rows (1000x40 with 10 columns gives round(0.4) =
            // 0), so at least one row is kept.
            if(heightDrawingRectangles == 0)
            {
                heightDrawingRectangles = 1;
            }
            _drawingRectangles = new DrawingRectangle[_widthDrawingRectangles, heightDrawingRectangles];

            /*
            CALC DRAWINGRECTANGLES

            Length of map divided by drawingrectangles must result in a whole value. If not, result
            will be floored. This will hopefully only happen with a final drawingrectangle.
            */
            float width = (float)_pixelBounds.Width / (float)_drawingRectangles.GetLength(0);
            // Cell size stays fractional; 1000x500 over 10x5 cells gives 100x100.
            float height = (float)_pixelBounds.Height / (float)_drawingRectangles.GetLength(1);

            _drawingRectangleSize = new PointF(width, height);

            for (int x = 0; x <= _drawingRectangles.GetUpperBound(0); x++)
            {
                // Both edges come from truncating multiples of the same float width, so the right
                // edge of column x equals the left edge of column x+1 and the cells leave no gaps;
                // with width 83.33, column 0 spans 0 to 83 and column 1 spans 83 to 166.
                int mapleft = (int)(x * width);
                int mapright = (int)(((x + 1) * width) - 0);
                for (int y = 0; y <= _drawingRectangles.GetUpperBound(1); y++)
                {
                    int maptop = (int)(y * height);
                    int mapbottom = (int)(((y + 1) * height) - 0);
                    _drawingRectangles[x, y] = new DrawingRectangle(mapleft, maptop, mapright - mapleft, 
                        mapbottom - maptop);
                }
            }
        }

		/// <summary>
		/// Calculates DrawingRectangles containing Map coordinate rectangle (use _temp_DrawingRectangles)
		/// </summary>
		/// <param name="r">Map coordinates region</param>
		private List<DrawingRectangle> GetContainingDrawingRectangles(Rectangle r)
		{
            // Converts map coordinates to cell indices by dividing by the cell size and
            // truncating, then clamps each index into the grid, so a rectangle partly or fully
            // outside the map still yields at least the nearest edge cells.
            float width = _drawingRectangleSize.X;
            float height = _drawingRectangleSize.Y;
            
            int indexLeft = (int)(r.Left / width);
            if(indexLeft > _drawingRectangles.GetUpperBound(0))
            {
                indexLeft = _drawingRectangles.GetUpperBound(0);;
            }
            if(indexLeft < 0)
            {
                indexLeft = 0;
            }

            // Rectangle.Right is Left + Width, one past the last pixel, so a rectangle ending
            // exactly on a cell boundary also takes the next cell: with 100-wide cells, x 50 and
            // width 50 give Right 100, index 1, and cells 0 and 1.
            int indexRight = (int)(r.Right / width);
            if(indexRight > _drawingRectangles.GetUpperBound(0))
            {
                indexRight = _drawingRectangles.GetUpperBound(0);
            }
            if(indexRight < 0)
            {
                indexRight = 0;
            }
       
            int indexTop = (int)(r.Top / height);
            if(indexTop > _drawingRectangles.GetUpperBound(1))
            {
                indexTop = _drawingRectangles.GetUpperBound(1);
            }
            if(indexTop < 0)
            {
                indexTop = 0;
            }
            
            int indexBottom = (int)(r.Bottom / height);
            if(indexBottom > _drawingRectangles.GetUpperBound(1))
            {
                indexBottom = _drawingRectangles.GetUpperBound(1);
            }
            if(indexBottom < 0)
            {
                indexBottom = 0;
            }

            // Created lazily because the field is not serialized and SetValuesOnDeserialized does
            // not recreate it.
            if(_temp_DrawingRectangles == null)
            {
                _temp_DrawingRectangles = new List<DrawingRectangle>();
            }
            _temp_DrawingRectangles.Clear();
            for(int i = indexLeft; i <= indexRight; i++)
            {
                for(int j = indexTop; j <= indexBottom; j++)
                {
                    _temp_DrawingRectangles.Add(_drawingRectangles[i, j]);
                }
            }
           
            return _temp_DrawingRectangles;
        }

        /// <summary>
        /// Creates a new GetIntersectedMapObjects return or reuses a free one
        /// </summary>
        /// <returns></returns>
        private Dictionary<Type, Dictionary<int, MapObject>> CreateMapObjectsDict(MapObjectsDictCache mapObjectsDictCache)
        {
            // Without a cache every query gets a new dictionary; with one, the dictionary comes
            // from the cache's GetNextItem.
            if(mapObjectsDictCache == null)
            {
                return new Dictionary<Type, Dictionary<int, MapObject>>();
            }
            return mapObjectsDictCache.GetNextItem();
        }

        internal void Invalidate(MapObject mo, Rectangle bounds)
        {
            Invalidate(bounds);
        }

		/// <summary>
		/// Adds bounds to relationships
		/// </summary>
		/// <remarks>Doesn't set bounds in MapObject. Invalidates map. Removes mo from existing and adds it to 
		/// containing DrawingRectangles</remarks>
		internal void AddBounds(MapObject mo, Rectangle bounds)
		{
			/*
			ADD MAPOBJECT TO MULTI OBJECTS/ DRAWINGRECTANGLE RELATIONSHIPS
            
			Step 1: Remove relation with old drawingrectangles
			*/
			//mo.Bounds is still old
            if(!_relMoDrawingRectangles.ContainsKey(mo.GetType()))
			{
				// Per-type table of object to the list of cells that currently hold it, created
				// when the first object of that runtime type gets bounds.
				_relMoDrawingRectangles.Add(mo.GetType(), new Hashtable());
			}
            Hashtable moAddedToDrawingRectangles = (Hashtable)_relMoDrawingRectangles[mo.GetType()];
			if(!moAddedToDrawingRectangles.ContainsKey(mo))
			{
				moAddedToDrawingRectangles.Add(mo, new ArrayList());
			}
			ArrayList relPointDrawingRectangle = (ArrayList)moAddedToDrawingRectangles[mo];
			// The object is removed from the cells it was in before being added to new ones, so
			// moving it leaves no stale entries in cells it has left.
			for(int i = 0; i < relPointDrawingRectangle.Count; i++)
			{
                ((DrawingRectangle)relPointDrawingRectangle[i]).RemoveObject(mo);
			}
			relPointDrawingRectangle.Clear();
			/*
			Step 2: Execute actual add to containing new drawingrectangles
			*/
			relPointDrawingRectangle.AddRange(GetContainingDrawingRectangles(bounds));

			// The cell list was copied from the shared buffer by AddRange, so later grid queries
			// cannot change this relation.
			for(int i = 0; i < relPointDrawingRectangle.Count; i++)
			{
                ((DrawingRectangle)relPointDrawingRectangle[i]).AddObject(mo);
			}
			// Uses the bounds argument because mo.Bounds may still hold the old value at this
			// point.
			Invalidate(bounds);
		}

		/// <summary>
        /// Invalidate
		/// </summary>
		/// <param name="boundsOrRelevantBounds">Bounds or largest relevant bounds region</param>
        internal void Invalidate(Rectangle boundsOrRelevantBounds)
        {
            // With no subscribers the invalidation is dropped.
            if(MapInvalidated != null)
            {
                MapInvalidated(boundsOrRelevantBounds);
            }
        }

		/// <summary>
		/// Adds mo to _mos
		/// </summary>
		internal void AddMo(MapObject mo)
		{
            // Only records the object in _mos and marks it Created; it is not in any grid cell
            // until AddBounds is called for it.
            AddMoToMosModified(mo, MapObjectModifiedType.Created);
			//ADD NEW MAPOBJECT TO NEW TYPE AND INDEX COMBINATION
			Type type = mo.GetType();
			// Hashtable.Add throws ArgumentException if another object of the same runtime type
			// already has this index.
			if(!_mos.ContainsKey(type))
			{
				_mos.Add(type, new Hashtable());
			}
			//MapObjects collection
			((Hashtable)_mos[type]).Add(mo.Index, mo);
		}

		/// <summary>
		/// Adds line's (start and end) points to relationship
		/// </summary>
		internal void AddLijnstuk(LijnstukBase l)
		{
			// Keyed by the exact runtime type, so each LijnstukBase subclass has its own point
			// table and lookups must pass the same type.
			Type type = l.GetType();
			if(!_relPointLijnstuk.ContainsKey(type))
			{
				_relPointLijnstuk.Add(type, new Hashtable());
			}
            Hashtable relPointLijnstuk = (Hashtable)_relPointLijnstuk[type];
            // Every manual point maps to the list of segments using it; a point shared by two
            // segments lists both, which GetLijnstuk relies on.
            for(int i = 0; i < l.PointsManualLength(); i++)
            {
                Point p = l.GetPointManual(i);
                if(!relPointLijnstuk.ContainsKey(p))
                {
                    relPointLijnstuk.Add(p, new ArrayList());
                }
                ((ArrayList)relPointLijnstuk[p]).Add(l);
            }
		}

		/// <summary>
		/// Adds mo to _mosModified
		/// </summary>
		internal void ModifyMo(MapObject mo)
		{
            // Only marks the object; nothing is invalidated or reported until ProcessMosModified.
            AddMoToMosModified(mo, MapObjectModifiedType.Modified);
        }

        /// <summary>
        /// Calls RemoveMapObject to remove relationships
        /// </summary>
        internal void RemoveMapObject(MapObject mo)
        {
            // Marked Removed before the tables are cleared, so the next flush still reports the
            // object and includes its Bounds in the invalidation.
            AddMoToMosModified(mo, MapObjectModifiedType.Removed);
            // Precondition: AddMo was called for this type, since _mos[type] is cast and used
            // without a null check.
            Type type = mo.GetType();
            //REMOVE MAPOBJECT OF TYPE/ INDEX COMBINATION
            ((Hashtable)_mos[type]).Remove(mo.Index);
            
            //REMOVE CONTAINED DRAWINGRECTANGLES
            if(_relMoDrawingRectangles.ContainsKey(type))
            {
                Hashtable moAddedToDrawingRectangles = (Hashtable)_relMoDrawingRectangles[type];
                if(moAddedToDrawingRectangles.ContainsKey(mo))
                {
                    ArrayList relPointDrawingRectangle = (ArrayList)moAddedToDrawingRectangles[mo];
                    for(int i = 0; i < relPointDrawingRectangle.Count; i++)
                    {
                        ((DrawingRectangle)relPointDrawingRectangle[i]).RemoveObject(mo);
                    }
                    moAddedToDrawingRectangles.Remove(mo);
                }
            }

			//REMOVE LIJNSTUK FROM _PointLijnstuk RELATIONSHIP
			if(type.IsSubclassOf(typeof(LijnstukBase)))
			{
                LijnstukBaseRemoved((LijnstukBase)mo);
			}
		}

		internal void LijnstukBaseRemoved(LijnstukBase l)
		{
			// Precondition: AddLijnstuk ran for this type with the same points, since the point
			// table and each point's list are used without null checks.
			Type type = l.GetType();
            Hashtable relPointLijnstuk = (Hashtable)_relPointLijnstuk[type];
            for(int i = 0; i < l.PointsManualLength(); i++)
            {
                Point p = l.GetPointManual(i);
                ((ArrayList)relPointLijnstuk[p]).Remove(l);
            }
		}

        /// <summary>
        /// Lookups use the exact runtime type, so objects of types derived from Lijnstuk are not
        /// included.
        /// </summary>
        internal ICollection GetAllLijnstukken()
        {
            return GetAllMapObjects(typeof(Lijnstuk));
        }

        internal ICollection GetAllOpenCurves()
        {
            return GetAllMapObjects(typeof(OpenCurve));
        }

        internal ICollection GetAllClosedCurves()
        {
            return GetAllMapObjects(typeof(ClosedCurve));
        }

        internal ICollection GetAllTerritories()
        {
            return GetAllMapObjects(typeof(Territory));
        }

        internal ICollection GetAllContinents()
        {
            return GetAllMapObjects(typeof(Continent));
        }

        public ICollection GetAllRoads()
        {
            return GetAllMapObjects(typeof(Road));
        }

        public ICollection GetAllHarbors()
        {
            return GetAllMapObjects(typeof(Harbor));
        }

		/// <summary>
		/// Returns all MapObject that intersect/contain passed Point
		/// </summary>
		/// <returns>System.Type key value (map object type) Hashtable Index key value (Map Object)</returns>
		public Dictionary<Type, Dictionary<int, MapObject>> GetIntersectedMapObjects(Point pt, Type[] type,
            MapObjectsDictCache mapObjectsDictCache)
		{
            // A point query is a 1x1 rectangle at that point.
            return GetIntersectedMapObjects(new Rectangle(pt, new Size(1, 1)), type, mapObjectsDictCache);
		}
        
		/// <summary>
		/// Returns all MapObject that intersect/contain passed Rectangle
		/// </summary>
		/// <returns>System.Type key value (map object type) Hashtable Index key value (Map Object)</returns>
		public Dictionary<Type, Dictionary<int, MapObject>> GetIntersectedMapObjects(Rectangle r, Type[] type, 
            MapObjectsDictCache mapObjectsDictCache)
        {
            // Pending changes are flushed first, so a query can raise MapObjectModified and
            // MapInvalidated as a side effect.
            ProcessMosModified();
            List<DrawingRectangle> drawingRectangles = GetContainingDrawingRectangles(r);

            Dictionary<Type, Dictionary<int, MapObject>> mapObjects = 
                CreateMapObjectsDict(mapObjectsDictCache);

            // drawingRectangles is the shared buffer, and nothing in this loop refills it.
            int iCount = drawingRectangles.Count;
            for(int i = 0; i < iCount; i++)
            {
            	DrawingRectangle drawingRectangle = drawingRectangles[i];
            	Hashtable addedMapObjects = drawingRectangle.GetObjects();
                
                foreach(Type t in addedMapObjects.Keys)
                {
                    // A null type array accepts every type; otherwise types not in the array are
                    // skipped.
                    if(type != null)
                    {
                        if (Array.IndexOf(type, t) == -1)
                        {
                            continue;
                        }
                    }

                    Dictionary<int, MapObject> indexIndexedMapObject;
            		if(!mapObjects.ContainsKey(t))
            		{
            			mapObjects.Add(t, new Dictionary<int, MapObject>());
            		}
            		indexIndexedMapObject = mapObjects[t];
		            foreach(MapObject mo in ((Hashtable)addedMapObjects[t]).Values)
		            {
                        // An object spanning several cells is met once per cell; the index check
                        // keeps only the first.
                        if (indexIndexedMapObject.ContainsKey(mo.Index))
                        {
                            continue;
                        }
                        // Cells are coarse, so each candidate's own bounds are tested against r
                        // before it is added.
                        if(!UtilGraphics.RectanglesContainOrIntersect(r, mo.Bounds))
		                {
		                    continue;
		                }
		                indexIndexedMapObject.Add(mo.Index, mo);
		            }
                }
            }
            return mapObjects;
        }

		/// <summary>
        /// Returns MapObject by MapObject Type and MapObject Index. Searches _mos hashtable
		/// </summary>
        public MapObject GetMapObject(int moIndex, Type moType)
        {
            if(_mos.ContainsKey(moType))
            {
                // A missing index gives null from the Hashtable indexer.
                return (MapObject)((Hashtable)_mos[moType])[moIndex];
            }
            return null;
        }

		public ICollection GetAllMapObjects(Type moType)
        {
            if(_mos.ContainsKey(moType))
            {
                // Returns the table's live Values collection, not a copy, so later adds or removes
                // for this type show through it.
                return ((Hashtable)_mos[moType]).Values;
            }
            // An unknown type gives an empty collection, not null.
            return new ArrayList();
        }

        public Lijnstuk GetLijnstuk(int lijnstukIndex)
        {
            return (Lijnstuk)GetMapObject(lijnstukIndex, typeof(Lijnstuk));
        }

        public OpenCurve GetOpenCurve(int openCurveIndex)
        {
            return (OpenCurve)GetMapObject(openCurveIndex, typeof(OpenCurve));
        }

        public ClosedCurve GetClosedCurve(int closedCurveIndex)
        {
            return (ClosedCurve)GetMapObject(closedCurveIndex, typeof(ClosedCurve));
        }

        public Territory GetTerritory(int territoryIndex)
        {
            return (Territory)GetMapObject(territoryIndex, typeof(Territory));
        }

        public Continent GetContinent(int continentIndex)
        {
            return (Continent)GetMapObject(continentIndex, typeof(Continent));
        }

        public Base GetRectangleImage(int rectangleImageIndex)
        {
            return (Base)GetMapObject(rectangleImageIndex, typeof(Base));
        }

        /// <summary>
        /// Creates an empty point table for an unknown type, so the lookup below simply finds
        /// nothing.
        /// </summary>
        public LijnstukBase GetLijnstuk(Point p1, Point p2, Type type)
        {
            if(!_relPointLijnstuk.ContainsKey(type))
			{
				_relPointLijnstuk.Add(type, new Hashtable());
			}
			
            Hashtable relPointLijnstuk = (Hashtable)_relPointLijnstuk[type];
            if(!relPointLijnstuk.ContainsKey(p1) || !relPointLijnstuk.ContainsKey(p2))
            {
                return null;
            }

            ArrayList relPointLijnstukP1 = (ArrayList)relPointLijnstuk[p1];
            ArrayList relPointLijnstukP2 = (ArrayList)relPointLijnstuk[p2];

            // Returns the first segment in p1's list that also uses p2: with A from (0,0) to (5,0)
            // and B from (5,0) to (5,5), the lists for (0,0) and (5,0) are [A] and [A, B], giving
            // A.
            for(int i = 0; i < relPointLijnstukP1.Count; i++)
            {
                if(relPointLijnstukP2.Contains(relPointLijnstukP1[i]))
                {
                    return (LijnstukBase)relPointLijnstukP1[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Get LijnstukBases that contain p
        /// </summary>
        /// <param name="p">Point</param>
        /// <param name="type">Subclass of LijnstukBase</param>
        /// <returns>ArrayList LijnstukBases containing p</returns>
        public ArrayList GetLijnstukken(Point p, Type type)
        {
            if (!_relPointLijnstuk.ContainsKey(type))
            {
                _relPointLijnstuk.Add(type, new Hashtable());
            }

            Hashtable relPointLijnstuk = (Hashtable)_relPointLijnstuk[type];

            ArrayList lijnstukOrOpenCurves = null;
            if (relPointLijnstuk.ContainsKey(p))
            {
                // Cloned, so adding to the result does not change the point relation.
                lijnstukOrOpenCurves = (ArrayList)((ArrayList)relPointLijnstuk[p]).Clone();
            }
            else
            {
                lijnstukOrOpenCurves = new ArrayList();
            }
            
            // Also finds segments that pass through p without having it as a manual point;
            // ContainsPoint decides, and the Contains check avoids listing a segment twice.
            Dictionary<Type, Dictionary<int, MapObject>> intersectedLijnstukken = 
                GetIntersectedMapObjects(p, new Type[] { type }, null);
            if(intersectedLijnstukken.ContainsKey(type))
            {
                foreach (LijnstukBase l in intersectedLijnstukken[type].Values)
                {
                    if (!lijnstukOrOpenCurves.Contains(l) && l.ContainsPoint(p))
                    {
                        lijnstukOrOpenCurves.Add(l);
                    }
                }
            }

            return lijnstukOrOpenCurves;
        }

        /// <summary>
        /// Get Hinges (Lijnstuk start and end points) at passed position coordinates
        /// </summary>
        /// <param name="p">Coordinate</param>
        /// <param name="type">Type of LijnstukBase descendant</param>
        /// <returns>ArrayList Lijnstuk Hinges at p</returns>
        public ArrayList GetLijnstukHinges(Point p, Type type, bool clone)
        {
            if (!_relPointLijnstuk.ContainsKey(type))
            {
                _relPointLijnstuk.Add(type, new Hashtable());
            }

            Hashtable relPointLijnstuk = (Hashtable)_relPointLijnstuk[type];

            ArrayList lijnstukOrOpenCurves = null;

            if (relPointLijnstuk.ContainsKey(p))
            {
                // With clone false the caller gets the live list from the relation, and changing
                // it changes the relation itself.
                if (clone)
                {
                    lijnstukOrOpenCurves = (ArrayList)((ArrayList)relPointLijnstuk[p]).Clone();
                }
                else
                {
                    lijnstukOrOpenCurves = (ArrayList)relPointLijnstuk[p];
                }
            }
            else
            {
                lijnstukOrOpenCurves = new ArrayList();
            }
            return lijnstukOrOpenCurves;
        }

		/// <summary>
		/// Searches for nearest Lijnstuk point that is within grid tolerance distance
        /// from passed point (lineSearchTolerance)</summary>
		public Point GetNearestLijnstukPoint(Point pt, Type type, int pointSearchTolerance)
		{
			// A point already on a segment of this type is returned unchanged.
			if(GetLijnstukken(pt, type).Count > 0)
			{
				return pt;
			}
			// Stays UtilConstants.EmptyPoint when nothing lies within tolerance, which callers
			// must check.
			Point selectedPoint = UtilConstants.EmptyPoint;
            double selectedDistance = int.MaxValue;
            //Find nearby Curves by Rectangle
            Rectangle rectangleSearch = new Rectangle(pt.X - pointSearchTolerance, pt.Y - pointSearchTolerance,
                 (pointSearchTolerance * 2) + 1, (pointSearchTolerance * 2) + 1);
            // The search square runs from pt minus the tolerance to pt plus it, so tolerance 3
            // gives a 7x7 square.
            Dictionary<Type, Dictionary<int, MapObject>> intersectedLijnstukken 
                = GetIntersectedMapObjects(rectangleSearch, new Type[] { type }, null);
            if (intersectedLijnstukken.ContainsKey(type))
            {
                foreach (LijnstukBase l in intersectedLijnstukken[type].Values)
                {
                    //If no intersection (out of line), check the line's points
                    SlopeEquation ssRound = new SlopeEquation(l.GetPointManual(0), l.GetPointManual(1));
                    // Turns the line through the segment's first two points into a line
                    // perpendicular to it through pt; its crossing with the segment's infinite
                    // line is the point on that line nearest to pt.
                    ssRound.RotateAndMakeInfinite(90, pt);
                    Point intersectPoint = UtilGraphics.CalcSlopeEquationsIntersection(
                        l.SlopeEquationInfinite(), ssRound);
                    // When the intersection helper returns EmptyPoint, the segment's own points
                    // are measured instead.
                    if (intersectPoint == UtilConstants.EmptyPoint)
                    {
                        for(int i = 0; i < l.PointsManualLength(); i++)
                        {
                            Point p = l.GetPointManual(i);
                            double distance = UtilGraphics.CalcDistance(pt, p);
                            // The distance test makes the search circular inside the square, and
                            // the strict less-than keeps the first candidate found on ties.
                            if (distance <= pointSearchTolerance && distance < selectedDistance)
                            {
                                selectedDistance = (double)distance;
                                selectedPoint = p;
                            }
                        }
                    }
                    else
                    {
                        double distance = UtilGraphics.CalcDistance(
                            pt, intersectPoint);
                        if (distance <= pointSearchTolerance && distance < selectedDistance)
                        {
                            selectedDistance = (double)distance;
                            selectedPoint = intersectPoint;
                        }
                    }
                }
            }
            return selectedPoint;
		}

		/// <summary>
		/// Clears MosModified, Mos, MosMappedMosDrawingRectangle, LijnstukPoints for passed type
		/// </summary>
		public void Clear(Type type, bool invalidate)
		{
			//Clean up all
			if(_mos.ContainsKey(type))
			{
				// Removes only objects of this exact runtime type, not those of derived types.
				_mos.Remove(type);
			}
			if(_relMoDrawingRectangles.ContainsKey(type))
			{
				Hashtable moPointRelationship = (Hashtable)_relMoDrawingRectangles[type];
				// Each object is taken out of its grid cells before its relation table is dropped,
				// so the cells hold no stale entries.
				foreach(MapObject mo in moPointRelationship.Keys)
				{
					ArrayList relPointDrawingRectangle = (ArrayList)moPointRelationship[mo];
					for(int i = 0; i < relPointDrawingRectangle.Count; i++)
					{
                        ((DrawingRectangle)relPointDrawingRectangle[i]).RemoveObject(mo);
					}
				}
				_relMoDrawingRectangles.Remove(type);
			}
			if(_relPointLijnstuk.ContainsKey(type))
			{
				_relPointLijnstuk.Remove(type);
			}
			// Enumerates a copy because removing keys from a Hashtable while enumerating it throws
			// InvalidOperationException.
			Hashtable mosModified = (Hashtable)_mosModified.Clone();
			foreach(MapObject key in mosModified.Keys)
			{
				if(key.GetType() != type)
				{
					continue;
				}
				_mosModified.Remove(key);
			}
            // With invalidate false no MapInvalidated event is raised here.
            if(invalidate)
            {
                Invalidate(_pixelBounds);
            }
		}

		public bool IsOnEdge(Point pt)
		{
			// Edges are the first and last pixel: on a 1000x600 map starting at the origin, X 0 or
			// 999 and Y 0 or 599.
			return pt.X == 0 || pt.Y == 0 || pt.X == _pixelBounds.Right - 1 || pt.Y == _pixelBounds.Bottom - 1;
		}

        
        /// <summary>
        /// Invalidate all
        /// </summary>
        public void Invalidate()
        {
            // Delegates to Invalidate(Type) for every stored type, so each object's own Invalidate
            // decides what is repainted.
            foreach (Type t in _mos.Keys)
            {
                Invalidate(t);
            }
        }

        /// <summary>
        /// Invalidate bounds of all MapObjects of Type
        /// </summary>
        public void Invalidate(Type type)
        {
            // Precondition: the type is in _mos; an unknown type leaves a null table to enumerate.
            foreach (MapObject mo in ((Hashtable)_mos[type]).Values)
            {
                mo.Invalidate();
            }
        }

        //Other

        public static void AddMapObjects(
            Dictionary<Type, Dictionary<int, MapObject>> source, 
            Dictionary<Type, Dictionary<int, MapObject>> target)
        {
            // Merges source into target by type and index; an object whose index already exists in
            // target replaces that entry instead of throwing.
            foreach(Type type in source.Keys)
            {
                Dictionary<int, MapObject> mos = source[type];
                if(!target.ContainsKey(type))
                {
                    target.Add(type, new Dictionary<int, MapObject>());
                }
                Dictionary<int, MapObject> mosTarget = target[type];
                foreach(MapObject mo in mos.Values)
                {
                    mosTarget[mo.Index] = mo;
                }
            }
        }
        
        /// <summary>
        /// Runs after the object graph is deserialized: the grid is rebuilt from the serialized
        /// size fields, the relation tables and pending changes start empty, and
        /// ResubmitDrawingRectangles is needed to place objects again.
        /// </summary>
        [OnDeserialized]
        private void SetValuesOnDeserialized(StreamingContext context)
        {
            //Those members are not serializable
            ReplaceDrawingRectangles();
            _relMoDrawingRectangles = new Hashtable(10);
            _relPointLijnstuk = new Hashtable(10);

            _mosModified = new Hashtable(10);
        }
        
        internal void ResubmitDrawingRectangles(object o)
        {
            // Places every stored object back in the grid by its current Bounds; each AddBounds
            // call also raises MapInvalidated for that object.
            foreach(Hashtable h in _mos.Values)
            {
                foreach(MapObject mo in h.Values)
                {
                    AddBounds(mo, mo.Bounds);
                }
            }
            foreach (Type t in _mos.Keys)
            {
                // Then restores the point relation for all LijnstukBase subclasses, so GetLijnstuk
                // and GetLijnstukken find segments again.
                if (t.IsSubclassOf(typeof(LijnstukBase)))
                {
                    Hashtable mos = (Hashtable)_mos[t];
                    foreach (MapObject mo in mos.Values)
                    {
                        AddLijnstuk((LijnstukBase)mo);
                    }
                }
            }
        }
    }
}
