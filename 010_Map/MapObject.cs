namespace Belmebex.Map
{
    using Belmebex.GlobalUtil;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Drawing;

    public partial class Map
    {
        public delegate void EventHandlerMoveExecuted(Move _move, MoveDirectionType _moveDirectionType);
        public delegate void MapModifiedDelegate(MapObjectModifiedType _mapModifiedType, MapModificationType _mapModificationType);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDeserialization(object _dummy)
        {
            _mapObjectContainer.ResubmitDrawingRectangles(this);
            _temp_GES_CalcExtraPathCost = new FastArrayList_Point(6, -1, -1, false);
            _lastMove = -1;
            _movesHistory = new FastArrayList<Move>(true);

            if (UtilEnvironment.GetEnvironmentType() is EnvironmentType.MapEditor) // Fix for the MapEditor when the headers of version 1.03 serialized data are read (old version).
                if (_mapObjectContainer.GetAllLijnstukken().Count == 0) // But the Pipes are available (_mapObject.OpenCurves.Count > 0).
                { // Create Lijnstukken and  add them to the OpenCurves, so the pipes work in the MapEditor version 1.0.
                    foreach (OpenCurve _openCurve in _mapObjectContainer.GetAllOpenCurves())
                    {
                        var _points = _openCurve.PointsManual;
                        for (int i = 0; i < _points.Count - 1; i++)
                        {
                            int _objIndex = _mapObjectContainer.IndexGenerator.RequestIndex(typeof(Lijnstuk));
                            var _point = _points[i];
                            var _nextPoint = _points[i + 1];
                            var _lijnstuk_Internal = new Lijnstuk(_objIndex, _point, _nextPoint, _mapObjectContainer);
                            _lijnstuk_Internal.OpenCurve_Internal = _openCurve;
                            _openCurve.AddLijnstuk(_lijnstuk_Internal);
                        }
                    }
                }
        }
    }

    [Serializable]
    public abstract class MapObject : IIndex
    {
        [NonSerialized] private Rectangle _bounds;
        [NonSerialized] private bool _removed;
        [NonSerialized] private bool _boundsInvalid;
        private MapObjectContainer _mapObjectContainer;

        private int _index;
        protected object _objFutureExpansion;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected MapObject(int _index, MapObjectContainer _mapObjectContainer)
        {
            PerformanceID.IncrementCount(typeof(MapObject));
            this._mapObjectContainer = _mapObjectContainer;
            this._index = _index;
            _bounds = Rectangle.Empty;
            _removed = false;
            _boundsInvalid = true;
            _mapObjectContainer.AddMo(this);
        }

        public Rectangle Bounds
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (_boundsInvalid && _removed == false)
                {
                    Rectangle _oldBounds = _bounds;
                    _boundsInvalid = false;
                    _bounds = CalculateBounds();
                    if (_oldBounds != _bounds)
                    {
                        _mapObjectContainer.AddBounds(this, _bounds);
                    }
                }
                return _bounds;
            }
        }

        protected abstract Rectangle CalculateBounds();

        public bool Removed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _removed;
            }
        }
        public int Index
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _index;
            }
        }
        public MapObjectContainer MapObjectContainer
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _mapObjectContainer;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal virtual void Invalidate()
        {
            _boundsInvalid = true;
            _mapObjectContainer.Invalidate(this, _bounds);
            _mapObjectContainer.ModifyMo(this);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected internal virtual void Remove()
        {
#if DEBUG
            if (_removed) { throw new Exception("MapObject.Remove(): Already removed"); }
#endif
            _removed = true;
            _mapObjectContainer.ModifyMo(this);
            _mapObjectContainer.RemoveMapObject(this);
        }

        [OnDeserialized()]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDeserialize(StreamingContext _streamingContext)
        {
            _bounds = Rectangle.Empty;
            _removed = false;
            _boundsInvalid = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Int32[] MapObjectsToInts(System.Collections.ICollection _mapObjects)
        {
            Int32[] _arr = new Int32[_mapObjects.Count];
            Int32 _i = 0;
            foreach (MapObject _mapObject in _mapObjects)
            {
                _arr[_i] = _mapObject.Index;
                _i++;
            }
            return _arr;
        }
    }
}
