/*
 * Marks a harbor at a grid position on a map. Its bounds and map point are computed from that
 * position by the map's GECalculator. IndexGameState starts at -1 and can only be changed from
 * inside the assembly.
 */
namespace Belmebex.Map.Roads
{
    using Belmebex.GlobalUtil;
    using System;
    using System.Drawing;

    [Serializable]
    public class Harbor : MapObject
    {
        // Fields
        private Belmebex.Map.Map _map;
        private Point _pGe;
        private int _indexGameState;

        // Methods
        public Harbor(int index, Belmebex.Map.Map map, Point pGe)
            : base(index, map.MapObjectContainer)
        {
            this._map = map;
            this._pGe = pGe;
            // -1 means no game-state index has been assigned yet.
            this._indexGameState = -1;
        }

        protected override System.Drawing.Rectangle CalculateBounds() => 
            this._map.GECalculator.GetBounds(this._pGe);

        // Properties
        public int IndexGameState
        {
            get => 
                this._indexGameState;
            internal set
            {
                this._indexGameState = value;
            }
        }

        public Belmebex.Map.Map Map =>
            this._map;

        public Point PGe =>
            this._pGe;

        public Point PMap
        {
            get
            {
                // An empty grid point means the harbor has no position, so the empty point is
                // passed through instead of being converted.
                if (this._pGe == UtilConstants.EmptyPoint)
                {
                    return UtilConstants.EmptyPoint;
                }
                return this._map.GECalculator.GetMiddelpuntMap(this._pGe);
            }
        }
    }
}
