using System;
using System.Collections;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Belmebex.GlobalUtil;

namespace Belmebex.Map
{
    /// <summary>
    /// Computes the pixel geometry of a hexagon grid in which even columns sit half a cell lower
    /// than odd ones. Of the instance fields only _breedte, _hoogte, _gridGrootte, _pixelBounds,
    /// _perlinNoiseOffset and _objFutureExpansion are serialized. Every lookup table is rebuilt in
    /// OnDeserialization.
    /// </summary>
    [Serializable]
    public class GridElementHexagonCalculator : IDeserializationCallback
    {/**
      *Deze klasse berekent en bepaalt alles rondom het hexagon grid
      */
        #region member vars
        [NonSerialized]
        private const float _percbb = 0.5f;

        private int _breedte = 0;
        private int _hoogte = 0;
        private Point _gridGrootte = Point.Empty;
        private Rectangle _pixelBounds = Rectangle.Empty;
        private Point _perlinNoiseOffset = Point.Empty;

        protected object _objFutureExpansion = null;
        [NonSerialized]
        private int _bb = 0;
        [NonSerialized]
        private int _bz = 0;
        [NonSerialized]
        private Point[] _hoekpuntenStartMapDelta = null;
        [NonSerialized]
        private Size[] _translations_Middelpunt_Hoekpunten = null;
        [NonSerialized]
        private Amplituden[] _maxAmplituden = null;
        [NonSerialized]
        private Point[,] _xypairsdeltaafstand1;
        [NonSerialized]
        private int[,,] _deltamap;
        [NonSerialized]
        private FastArrayList_Point[,] _xypairsdelta;
        [NonSerialized]
        private int _countKijkRichtingTypes = 0;
        /// <summary>
        /// Indexed as [X + 2, Y]. The two spare columns on each side accept X from -2 to
        /// _gridGrootte.X + 1; Y has no padding and must lie in 0.._gridGrootte.Y - 1.
        /// </summary>
        [NonSerialized]
        VolatileState[,] _relPointVolatileState = null;
        [NonSerialized]
        private Point _coordinaatGrid = Point.Empty;
        [NonSerialized]
        private int _offset = 0;
        [NonSerialized]
        private Point _coordinaatMap = Point.Empty;
        [NonSerialized]
        private Point _middelpuntMap = Point.Empty;
        [NonSerialized]
        private Point[] _hoekpuntenStartMap = null;
        [NonSerialized]
        private Point[] _hoekpuntenEndMap = null;
        [NonSerialized]
        private bool[] _hoekpuntenEndMap_Corrected = null;

        //  temp ALs responsible for no GC.Collect due to heavy loads of memory to be GC.Collect'ed during repeated use,  2009-04-26
        [NonSerialized]
        private FastArrayList_Point _temp_FAL_LineGrid;
        [NonSerialized]
        private FastArrayList_Point _temp_FAL_BlokGrid;
        [NonSerialized]
        private FastArrayList_Point _temp_FAL_RectGrid;
        [NonSerialized]
        private FastArrayList_Point _temp_FAL_DrawLine;
        [NonSerialized]
        private FastArrayList_Point _temp_FAL_DrawLine_CMB;
        #endregion


        #region properties
        public Point[] HoekpuntenStartMapDelta
        {
            get { return _hoekpuntenStartMapDelta; }
        }

        public Point[,] XYpairsdeltaafstand1
        {
            get { return _xypairsdeltaafstand1; }
        }

        public int Breedte
        {
            get { return _breedte; }
        }
        public int BreedteBovenkant
        {
            get { return _bb; }
        }
        public int BreedteZijkant
        {
            get { return _bz; }
        }
        public int Hoogte
        {
            get { return _hoogte; }
        }

        public Point GridGrootte
        {
            get { return _gridGrootte; }
        }
        #region public Rectangle PixelBounds
        public Rectangle PixelBounds
        {
            get { return _pixelBounds; }
        }
        #endregion
        #endregion


        #region public GridElementHexagonCalculator(Point gridGrootte, Rectangle pixelBounds, Point perlinNoiseOffset)
        public GridElementHexagonCalculator(Point gridGrootte, Rectangle pixelBounds, Point perlinNoiseOffset)
        {/**
          * niet meer valideren, want we deserializen nu !!
          * */
            _gridGrootte = gridGrootte;
            _pixelBounds = pixelBounds;
            _perlinNoiseOffset = perlinNoiseOffset;
            // Sized from the requested grid size. _InitCalculations only ever lowers _gridGrootte,
            // so the array stays large enough.
            _relPointVolatileState = new VolatileState[gridGrootte.X + 4, gridGrootte.Y];
            _temp_FAL_LineGrid = new FastArrayList_Point(6, -1, -1, false);
            _temp_FAL_BlokGrid = new FastArrayList_Point(6, -1, -1, false);
            _temp_FAL_RectGrid = new FastArrayList_Point(6, -1, -1, false);
            _temp_FAL_DrawLine = new FastArrayList_Point(6, -1, -1, false);
            _temp_FAL_DrawLine_CMB = new FastArrayList_Point(6, -1, -1, false);
            _InitCalculations();
        }
        #endregion
        #region private void _InitCalculations()
        /// <summary>
        /// Fits cell sizes to the requested grid. If the cells come out too small, the grid is made
        /// coarser until _CalculateInvRealtiveAmpl accepts them. _pixelBounds is then replaced by
        /// the exact extent of the fitted grid.
        /// </summary>
        private void _InitCalculations()
        {
            #region initieer _breedte, _hoogte, _gridGrootte, _pixelBounds, _bb, _bz
            float floatWidth, floatHeight, oneMinStep, heightDivWidth;
            bool bMaximizedGrid = false;


            floatWidth = (float)(_gridGrootte.X);
            floatHeight = (float)(_gridGrootte.Y);
            oneMinStep = 1.0F;
            heightDivWidth = (float)floatHeight / (float)floatWidth;


            while (bMaximizedGrid == false)
            {//while (bMaximizedGrid == false)
                // A zero grid dimension throws DivideByZeroException here. Example: a 400 × 300
                // area with a 20 × 15 grid gives 21 × 21 pixel cells.
                _breedte            = _pixelBounds.Width    / _gridGrootte.X   + 1;
                _hoogte             = _pixelBounds.Height   / _gridGrootte.Y   + 1;

                // Cell width and height are forced odd so that the centre offsets (_bb - 1) / 2
                // and (_hoogte - 1) / 2 fall on whole pixels.
                while(_breedte % 2 != 1)
                    _breedte++;
                while (_hoogte % 2 != 1)
                    _hoogte++;

                bMaximizedGrid = _CalculateInvRealtiveAmpl();
                if (bMaximizedGrid == false)
                {
                    // Shrinking keeps the aspect ratio: 20 × 15 becomes 19 × 14.25, rounded to 19
                    // × 14.
                    floatWidth -= oneMinStep;
                    floatHeight -= heightDivWidth;

                    _gridGrootte.X = (int)Math.Round(floatWidth);
                    _gridGrootte.Y = (int)Math.Round(floatHeight);
                }//if (bMaximizedGrid == false)

                // Throws when even a 1 × 1 grid gives cells that fail the checks, i.e. the pixel
                // area is too small for one cell.
                if (_gridGrootte.X < 1 || _gridGrootte.Y < 1)
                {//if (_gridGrootte.X < 1 || _gridGrootte.Y < 1)
                    throw new Exception("invalid _gridGrootte");
                }//if (_gridGrootte.X < 1 || _gridGrootte.Y < 1)
            }//while (bMaximizedGrid == false)

            // The new bounds can differ from the requested ones. Example: 21 × 21 cells, _bz 12,
            // grid 20 × 15 gives 20·20 + 12 + 1 = 413 by 20·15 + 10 + 1 = 311. Right - 1 and
            // Bottom - 1 then equal the outermost corner of the last column and of the lowest
            // shifted cell.
            _pixelBounds = new Rectangle(0, 0, (_breedte - 1) * _gridGrootte.X + _bz + 1, (_hoogte - 1) * _gridGrootte.Y + _hoogte/2 + 1);
            #endregion
        }
        #endregion
        

        #region private bool _CalculateInvRealtiveAmpl()
        /// <summary>
        /// Builds the corner offsets, their bounds and the ring-1 neighbour tables for the current
        /// _breedte and _hoogte. Returns false when the cell is too small, which is only once
        /// _breedte is at least 11 and _hoogte at least 7. Partially filled arrays are then
        /// overwritten by the next attempt.
        /// </summary>
        private bool _CalculateInvRealtiveAmpl()
        {
            // Half the width, rounded down to an odd number: 21 gives 10, then 9. _bz takes the
            // rest (12). A width of 1 gives 0 and fails at once.
            _bb = (int)(_percbb * _breedte);
            while (_bb % 2 != 1 && _bb > 0)
            {
                _bb--;
            }//while (_bb % 2 != 1)
            if (_bb == 0)
            {
                return (false);
            }//if (_bb == 0)
            _bz = _breedte - _bb;

            // Resets the current-cell marker so _InitVolatileState does not reuse a cell computed
            // with older sizes.
            _coordinaatGrid = UtilConstants.EmptyPoint;
            _hoekpuntenStartMapDelta = new Point[Enum.GetValues(typeof(HoekpuntLokatie)).GetLength(0)];
            _translations_Middelpunt_Hoekpunten = new Size[Enum.GetValues(typeof(HoekpuntLokatie)).GetLength(0)];
            _maxAmplituden = new Amplituden[6];

            int q,r,s,t;
            int l = 0;
            // Corner x positions within one cell. With _breedte 21: bo 12, re 20, rb 32, mi 16.
            // Columns are placed _breedte - 1 = re apart, so a column's left corner lines up with
            // the previous column's top-right corner.
            int bo = l + _bz;
            int re = bo + _bb - 1;
            int rb = re + _bz;
            int mi = bo + (_bb - 1) / 2;
            int hoogtend = (_hoogte - 1) / 2;
            int o = 0;
            int m = o + hoogtend;
            int on = m + hoogtend;
            int midden = m;
            int lijndikte = 1;


            Point a = new Point(mi, midden);


            // Corners are numbered clockwise on screen from the top-left: 0 top-left, 1 top-right,
            // 2 right, 3 bottom-right, 4 bottom-left, 5 left.
            _hoekpuntenStartMapDelta[0] = new Point(bo, o);
            _translations_Middelpunt_Hoekpunten[0] = new Size(bo - mi, o - midden);
            // The int cast truncates toward zero: (0 - 12 + 1) / 2 = -5.5 gives -5. s and t are
            // computed once and shared by all six corners.
            q = (int)((l - bo + lijndikte) / 2.0f); //q = (l - bo) / 2
            r = (int)((re - bo - lijndikte) / 2.0f); //r = (re - bo) / 2
            s = (int)((hoogtend*-1 + lijndikte) / 2.0f); //s = (hoogtend*-1) / 2
            t = (int)((hoogtend - lijndikte) / 2.0f); //t = hoogtend / 2

            // Every bound must be strictly negative (q, s) or strictly positive (r, t); a zero
            // means the corner has no room.
            if (q >= 0 || r <= 0 || s >= 0 || t <= 0)
            {//if (q >= 0 || r <= 0 || s >= 0 || t <= 0)
                return (false);
            }//if (q >= 0 || r <= 0 || s >= 0 || t <= 0)


            _maxAmplituden[0] = new Amplituden(q, r, s, t) ;

            _hoekpuntenStartMapDelta[1] = new Point(re, o);
            _translations_Middelpunt_Hoekpunten[1] = new Size(re - mi, o - midden);
            q = (int)((bo - re + lijndikte) / 2.0f);//q = (bo - re)/2 
            r = (int)((rb - re - lijndikte) / 2.0f);//r = (rb - re)/2
            if (q >= 0 || r <= 0 || s >= 0 || t <= 0)
            {//if (q >= 0 || r <= 0 || s >= 0 || t <= 0)
                return (false);
            }//if (q >= 0 || r <= 0 || s >= 0 || t <= 0)
            _maxAmplituden[1] = new Amplituden(q, r, s, t);

            _hoekpuntenStartMapDelta[2] = new Point(rb, m);
            _translations_Middelpunt_Hoekpunten[2] = new Size(rb - mi, m - midden);
            q = (int)((re - rb + lijndikte) / 2.0f);//(re - rb)/2
            r = (int)((re - bo - lijndikte) / 2.0f);//(re - bo)/2
            if (q >= 0 || r <= 0 || s >= 0 || t <= 0)
            {//if (q >= 0 || r <= 0 || s >= 0 || t <= 0)
                return (false);
            }//if (q >= 0 || r <= 0 || s >= 0 || t <= 0)
            _maxAmplituden[2] = new Amplituden(q, r, s, t);

            _hoekpuntenStartMapDelta[3] = new Point(re, on);
            _translations_Middelpunt_Hoekpunten[3] = new Size(re - mi, on - midden);
            q = (int)((bo - re + lijndikte) / 2.0f);//(bo - re)/2
            r = (int)((rb - re - lijndikte) / 2.0f);//(rb - re)/2
            if (q >= 0 || r <= 0 || s >= 0 || t <= 0)
            {//if (q >= 0 || r <= 0 || s >= 0 || t <= 0)
                return (false);
            }//if (q >= 0 || r <= 0 || s >= 0 || t <= 0)
            _maxAmplituden[3] = new Amplituden(q, r, s, t);

            _hoekpuntenStartMapDelta[4] = new Point(bo, on);
            _translations_Middelpunt_Hoekpunten[4] = new Size(bo  - mi, on - midden);
            q = (int)((l - bo + lijndikte) / 2.0f);//(l - bo)/2
            r = (int)((re - bo - lijndikte) / 2.0f);//(re - bo)/2
            if (q >= 0 || r <= 0 || s >= 0 || t <= 0)
            {//if (q >= 0 || r <= 0 || s >= 0 || t <= 0)
                return (false);
            }//if (q >= 0 || r <= 0 || s >= 0 || t <= 0)
            _maxAmplituden[4] = new Amplituden(q, r, s, t);

            _hoekpuntenStartMapDelta[5] = new Point(l, m);
            _translations_Middelpunt_Hoekpunten[5] = new Size(l - mi, m - midden);
            q = (int)((bo - re + lijndikte) / 2.0f);
            r = (int)((bo - l - lijndikte) / 2.0f);
            if (q >= 0 || r <= 0 || s >= 0 || t <= 0)
            {//if (q >= 0 || r <= 0 || s >= 0 || t <= 0)
                return (false);
            }//if (q >= 0 || r <= 0 || s >= 0 || t <= 0)
            _maxAmplituden[5] = new Amplituden(q, r, s, t);



            // The delta tables span -size..size. Callers of GetSurroundingDeltaLine must therefore
            // keep afstand at or below max(_gridGrootte.X, _gridGrootte.Y).
            int size = _gridGrootte.X > _gridGrootte.Y ? _gridGrootte.X : _gridGrootte.Y;


            _xypairsdeltaafstand1 = new Point[2, 6];


            //       _____________        _________________        
            //      / \                  / \                
            //     /   \                /   \                  
            //    /     \              /     \     
            //   /       \            /       \     
            //  /         \          /         \    
            //  \         /          \         /
            //   \       /            \       /
            //    \     /              \     /
            //     \   /                \   /
            //      \_/                  \_/





            _xypairsdeltaafstand1[0, 0] = new Point(-1, -1);
            // Row 0 serves odd columns (offset 0). The second index is cast to and from
            // KijkRichtingType in GetNeighbor and GetKijkRichtingType, so this order must match
            // that enum's values.
            _xypairsdeltaafstand1[0, 1] = new Point(0, -1);

            _xypairsdeltaafstand1[0, 2] = new Point(1, -1);
            _xypairsdeltaafstand1[0, 3] = new Point(1, 0);

            _xypairsdeltaafstand1[0, 4] = new Point(0, 1);
            _xypairsdeltaafstand1[0, 5] = new Point(-1, 0);

            //              _____________        _________________        
            //             / \                  / \                
            //            /   \                /   \                  
            //           /     \              /     \     
            //          /       \            /       \     
            //         |         |          |         |    
            //         \         /          \         /
            //          \       /            \       /
            //           \     /              \     /
            //            \   /                \   /
            //             \_/                  \_/
            _xypairsdeltaafstand1[1, 0] = new Point(-1, 0);
            // Row 1 serves even columns, which sit half a cell lower. Their side neighbours are in
            // the same row going up and in the next row going down.
            _xypairsdeltaafstand1[1, 1] = new Point(0, -1);

            _xypairsdeltaafstand1[1, 2] = new Point(1, 0);
            _xypairsdeltaafstand1[1, 3] = new Point(1, 1);

            _xypairsdeltaafstand1[1, 4] = new Point(0, 1);
            _xypairsdeltaafstand1[1, 5] = new Point(-1, 1);

            // Holds the ring distance at which each delta was first reached; 0 means not reached
            // yet. The centre (0,0) stays 0 and is skipped explicitly.
            _deltamap = new int[2, size*2 + 1, size*2 + 1 ];
            _xypairsdelta = new FastArrayList_Point[2, size + 1];
            for (int i = 0; i <= 1; i++)
            {//for (int i = 0; i <= 1; i++)
                for (int j = 0; j <= _xypairsdeltaafstand1.GetUpperBound(1); j++)
                {//for (int j = 0; j <= _xypairsdeltaafstand1.GetUpperBound(1); j++)
                    // Index 0 of _xypairsdelta is never filled; ring 1 is seeded here and higher
                    // rings are grown on demand.
                    if (_xypairsdelta[i, 1] == null)
                    {//if (_xypairsdelta[i, 1] == null)
                        _xypairsdelta[i, 1] = new FastArrayList_Point(6, -1, -1, true);
                    }//if (_xypairsdelta[i, 1] == null)
                    _xypairsdelta[i, 1].Add(_xypairsdeltaafstand1[i,j]);
                    _deltamap[i, _xypairsdeltaafstand1[i, j].X + size, _xypairsdeltaafstand1[i, j].Y + size] = 1;
                }//for (int j = 0; j <= _xypairsdeltaafstand1.GetUpperBound(1); j++)
            }//for (int i = 0; i <= 1; i++)

            _countKijkRichtingTypes = Enum.GetValues(typeof(KijkRichtingType)).Length;
            return(true);


        }
        #endregion

        #region private void _InitVolatileState(Point pointGrid)
        /// <summary>
        /// Loads the corner coordinates of one cell into the working fields, computing them once
        /// per cell and caching them in _relPointVolatileState.
        /// </summary>
        private void _InitVolatileState(Point pointGrid)
        {
            // Same cell as the previous call, so the working fields are already current.
            if (_coordinaatGrid == pointGrid)
            {//if (_coordinaatGrid == pointGrid)
                return;
            }//if (_coordinaatGrid == pointGrid)
            _coordinaatGrid = pointGrid;

            Point toSet = new Point(pointGrid.X + 2, pointGrid.Y);
            VolatileState state = null;
            if (_relPointVolatileState[toSet.X, toSet.Y] == null)
            {//if (_relPointVolatileState[toSet.X, toSet.Y] == null)
                _hoekpuntenStartMap = new Point[Enum.GetValues(typeof(HoekpuntLokatie)).GetLength(0)];
                _hoekpuntenEndMap = new Point[Enum.GetValues(typeof(HoekpuntLokatie)).GetLength(0)];
                _hoekpuntenEndMap_Corrected = new bool[Enum.GetValues(typeof(HoekpuntLokatie)).GetLength(0)];
                
                // Even columns get offset 1 and are moved down by (_hoogte - 1) / 2. Example: cell
                // (0,0) starts at (0,10) and cell (1,0) at (20,0) with 21 × 21 cells.
                _offset = _coordinaatGrid.X % 2 != 0 ? 0 : 1;
                _coordinaatMap = new Point(_coordinaatGrid.X * (_breedte - 1), _coordinaatGrid.Y * (_hoogte - 1) + (_offset == 1 ? (_hoogte - 1) / 2 : 0));
                _middelpuntMap = new Point(_coordinaatMap.X + _bz + (_bb - 1) / 2, _coordinaatMap.Y + (_hoogte - 1) / 2);

                int ka;
                Point ze;
                foreach (HoekpuntLokatie hoekpuntLokatie in Enum.GetValues(typeof(HoekpuntLokatie)))
                {//foreach(Enum.GetValues(typeof(HoekpuntLocatie)))
                    ka = (int)hoekpuntLokatie;
                    ze = _hoekpuntenStartMapDelta[ka];
                    _hoekpuntenStartMap[ka] = new Point(ze.X + _coordinaatMap.X, ze.Y + _coordinaatMap.Y);
                    _hoekpuntenEndMap[ka] = _hoekpuntenStartMap[ka];
                }//foreach(Enum.GetValues(typeof(HoekpuntLocatie)))
                #region overal gridPt = 0,0, x & y,
                // Only the End corners are clamped onto the map edge; the Start corners keep the
                // unclamped hexagon. _hoekpuntenEndMap_Corrected records which corners moved.
                if (_coordinaatGrid.X == 0)
                {//if (_coordinaatGrid.X == 0)
                    // linkse delen van de bodem
                    _hoekpuntenEndMap[0].X = 0;
                    _hoekpuntenEndMap_Corrected[0] = true;
                    _hoekpuntenEndMap[5].X = 0;
                    _hoekpuntenEndMap_Corrected[5] = true;
                    _hoekpuntenEndMap[4].X = 0;
                    _hoekpuntenEndMap_Corrected[4] = true;
                }//if (_coordinaatGrid.X == 0)
                if (_coordinaatGrid.X == _gridGrootte.X - 1)
                {//if (_coordinaatGrid.X == _gridGrootte.X - 1)
                    //rechterhoek definitief "fixen", pixelbounds veld
                    _hoekpuntenEndMap[1].X = _pixelBounds.Right - 1;
                    _hoekpuntenEndMap_Corrected[1] = true;
                    _hoekpuntenEndMap[2].X = _pixelBounds.Right - 1;
                    _hoekpuntenEndMap_Corrected[2] = true;
                    _hoekpuntenEndMap[3].X = _pixelBounds.Right - 1;
                    _hoekpuntenEndMap_Corrected[3] = true;
                }//if (_coordinaatGrid.X == _gridGrootte.X - 1)
                if (_coordinaatGrid.Y == 0)
                {//if (_coordinaatGrid.Y == 0)
                    // bovenkant
                    _hoekpuntenEndMap[0].Y = 0;
                    _hoekpuntenEndMap_Corrected[0] = true;
                    _hoekpuntenEndMap[1].Y = 0;
                    _hoekpuntenEndMap_Corrected[1] = true;
                    // For unshifted columns the side corners are also pulled to y = 0, because the
                    // shifted neighbouring columns start (_hoogte - 1) / 2 lower. The edge columns
                    // are left out.
                    if (_offset == 0)
                    {//if (_offset == 0)
                        if (_coordinaatGrid.X != 0)
                        {//if (_coordinaatGrid.X != 0)
                            _hoekpuntenEndMap[5].Y = 0;
                            _hoekpuntenEndMap_Corrected[5] = true;
                        }//if (_coordinaatGrid.X != 0)
                        if (_coordinaatGrid.X != _gridGrootte.X - 1)
                        {//if (_coordinaatGrid.X != _gridGrootte.X - 1)
                            _hoekpuntenEndMap[2].Y = 0;
                            _hoekpuntenEndMap_Corrected[2] = true;
                        }//if (_coordinaatGrid.X != _gridGrootte.X - 1)
                    }//if (_offset == 0)
                }//if (_coordinaatGrid.Y == 0)
                // Mirror of the top edge: for shifted columns the side corners are pulled down to
                // the bottom edge as well.
                if (_coordinaatGrid.Y == _gridGrootte.Y - 1)
                {//if (_coordinaatGrid.Y == _gridGrootte.Y - 1)
                    // onderkant
                    _hoekpuntenEndMap[4].Y = _pixelBounds.Bottom - 1;
                    _hoekpuntenEndMap_Corrected[4] = true;
                    _hoekpuntenEndMap[3].Y = _pixelBounds.Bottom - 1;
                    _hoekpuntenEndMap_Corrected[3] = true;
                    if (_offset == 1)
                    {//if (_offset == 1)
                        if (_coordinaatGrid.X != 0)
                        {//if (_coordinaatGrid.X != 0)
                            _hoekpuntenEndMap[5].Y = _pixelBounds.Bottom - 1;
                            _hoekpuntenEndMap_Corrected[5] = true;
                        }//if (_coordinaatGrid.X != 0)
                        if (_coordinaatGrid.X != _gridGrootte.X - 1)
                        {//if (_coordinaatGrid.X != _gridGrootte.X - 1)
                            _hoekpuntenEndMap[2].Y = _pixelBounds.Bottom - 1;
                            _hoekpuntenEndMap_Corrected[2] = true;
                        }//if (_coordinaatGrid.X != _gridGrootte.X - 1)
                    }//if (_offset == 1)
                }//if (_coordinaatGrid.Y == _gridGrootte.Y - 1)
                #endregion
             



                // The arrays are stored by reference. The GetHoekpunten methods hand out these
                // same arrays, so changing them changes the cache.
                state = new VolatileState();
                state._offset = _offset;
                state._coordinaatMap = _coordinaatMap;
                state._middelpuntMap = _middelpuntMap;
                state._hoekpuntenStartMap = _hoekpuntenStartMap;
                state._hoekpuntenEndMap = _hoekpuntenEndMap;
                state._hoekpuntenEndMap_Corrected = _hoekpuntenEndMap_Corrected;
                _relPointVolatileState[toSet.X, toSet.Y] = state;
            }//if (_relPointVolatileState[toSet.X, toSet.Y] == null)
            state = _relPointVolatileState[toSet.X, toSet.Y];
            _offset = state._offset;
            _coordinaatMap = state._coordinaatMap;
            _middelpuntMap = state._middelpuntMap;
            _hoekpuntenStartMap = state._hoekpuntenStartMap;
            _hoekpuntenEndMap = state._hoekpuntenEndMap;
            _hoekpuntenEndMap_Corrected = state._hoekpuntenEndMap_Corrected;
        }
        #endregion

        #region public FastArrayList_Point GetSurroundingDeltaLine(int offset, int afstand)
        /// <summary>
        /// Returns the deltas at exactly ring distance afstand from a cell with the given offset.
        /// Rings are built lazily by growing outward from the highest ring already built. On a
        /// hexagon grid ring n holds 6n deltas, for example 12 at afstand 2.
        /// </summary>
        public FastArrayList_Point GetSurroundingDeltaLine(int offset, int afstand)
        {
            if (_xypairsdelta[offset, afstand] != null)
            {//if (_xypairsdelta[offset, afstand] != null)
                return(_xypairsdelta[offset, afstand]);
            }//if (_xypairsdelta[offset, afstand] != null)

            
            
            int size = _gridGrootte.X > _gridGrootte.Y ? _gridGrootte.X : _gridGrootte.Y;
            int afstandBegin = afstand - 1;
            // With afstand 0 this walks to index -1 and throws, so afstand must be at least 1.
            while (_xypairsdelta[offset, afstandBegin] == null)
            {//while (_xypairsdelta[offset, afstandBegin] == null)
                afstandBegin--;
            }//while (_xypairsdelta[offset, afstandBegin] == null)


            for (int afst = afstandBegin; afst < afstand; afst++)
            {//for (int afst = afstandBegin; afst < afstand; afst++)
                for (int i = 0; i < _xypairsdelta[offset, afst].Count; i++)
                {//for (int i = 0; i < _xypairsdelta[offset, afst].Count; i++)
                    Point currentPoint = _xypairsdelta[offset, afst][i];
                    // A delta with an odd X lands in a column of the other parity, so the other
                    // row of ring-1 deltas applies there.
                    int off = (currentPoint.X % 2) == 0 ? offset : offset == 1 ? 0 : 1;
                    for (int j = 0; j < _xypairsdelta[off, 1].Count; j++)
                    {//for (int j = 0; j < _xypairsdelta[off, 1].Count; j++)
                        Point pointDelta = _xypairsdelta[off, 1][j];
                        Point pointNew = new Point(currentPoint.X + pointDelta.X, currentPoint.Y + pointDelta.Y);
                        if (pointNew.X == 0 && pointNew.Y == 0)
                        {//if (pointNew.X == 0 && pointNew.Y == 0)
                            continue;
                        }//if (pointNew.X == 0 && pointNew.Y == 0)
                        // Only deltas not yet reached by a lower ring are added, so each ring
                        // holds only points at that exact distance.
                        if (_deltamap[offset, pointNew.X + size, pointNew.Y + size] == 0)
                        {//if (_deltamap[offset, pointNew.X + size, pointNew.Y + size] == 0)
                            _deltamap[offset, pointNew.X + size, pointNew.Y + size] = afst + 1;
                            if (_xypairsdelta[offset, afst+1] == null)
                            {//if (_xypairsdelta[offset, afst+1] == null)
                                _xypairsdelta[offset, afst+1] = new FastArrayList_Point(6, -1, -1, true);
                            }//if (_xypairsdelta[offset, afst+1] == null)
                            _xypairsdelta[offset, afst+1].Add(pointNew);
                        }//if (_deltamap[offset, pointNew.X + size, pointNew.Y + size] == 0)
                    }//for (int j = 0; j < _xypairsdelta[off, 1].Count; j++)
                }//for (int i = 0; i < _xypairsdelta[offset, afst].Count; i++)
            }//for (int afst = afstandBegin; afst < afstand; afst++)
            // The cached list itself is returned; callers must not modify it.
            return _xypairsdelta[offset, afstand];
        }
        #endregion

        #region public Point[] GetNeighbors_PerKijkRichtingType(Point point, bool tempPolarity)
        /// <summary>
        /// Entry i is the neighbour in direction (KijkRichtingType)i. Without tempPolarity, an
        /// off-grid neighbour appears as UtilConstants.EmptyPoint.
        /// </summary>
        public Point[] GetNeighbors_PerKijkRichtingType(Point point, bool tempPolarity)
        {
            Point[] ret = new Point[_countKijkRichtingTypes];
            for (int i = 0; i < _countKijkRichtingTypes; i++)
            {//for (int i = 0; i < _countKijkRichtingTypes; i++)
                ret[i] = GetNeighbor(point, (KijkRichtingType)i, tempPolarity);
            }//for (int i = 0; i < _countKijkRichtingTypes; i++)
            return (ret);
        }
        #endregion

        #region public KijkRichtingType GetKijkRichtingType(Point point1, Point point2)
        /// <summary>
        /// Vindt je de kijkrichting waarin point2 zich bevindt relatief aan point1.
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <returns></returns>
        public KijkRichtingType GetKijkRichtingType(Point point1, Point point2)
        {
            // Only direct neighbours are recognised, with no wrapping. Any other pair, including
            // equal points, throws.
            Point computed = new Point(point2.X - point1.X, point2.Y - point1.Y);


            int offset = GetOffset(point1);
            for (int i = 0; i < _countKijkRichtingTypes; i++)
            {//for (int i = 0; i < _countKijkRichtingTypes; i++)
                Point local = _xypairsdeltaafstand1[offset, i];
                if (local == computed)
                {//if (local == computed)
                    return ((KijkRichtingType)i);
                }//if (local == computed)
            }//for (int i = 0; i < _countKijkRichtingTypes; i++)
            throw new Exception("GridElementHexagonCalculator.GetKijkRichtingType error");
        }
        #endregion

        #region public KijkRichtingType InvertKijkRichtingType(KijkRichtingType kijkRichtingType)
        public KijkRichtingType InvertKijkRichtingType(KijkRichtingType kijkRichtingType)
        {
            switch (kijkRichtingType)
            {//switch (kijkRichtingType)
                case KijkRichtingType.Linksboven:  return(KijkRichtingType.Rechtsonder);
                case KijkRichtingType.Boven:       return(KijkRichtingType.Onder);
                case KijkRichtingType.Rechtsboven: return(KijkRichtingType.Linksonder);
                case KijkRichtingType.Rechtsonder: return(KijkRichtingType.Linksboven);
                case KijkRichtingType.Onder:       return (KijkRichtingType.Boven);
                case KijkRichtingType.Linksonder:  return (KijkRichtingType.Rechtsboven);
            }//switch (kijkRichtingType)
            throw new Exception("InvertKijkRichtingType error");
        }
        #endregion
        #region public Point GetNeighbor(Point gridPoint, KijkRichtingType kijkRichting, bool tempPolarity)
        /// <summary>
        /// Berekent het buur-gridpoint afhankelijk van de gripoint en de kijkrichting.
        /// </summary>
        /// <param name="gridPoint"></param>
        /// <param name="kijkRichting"></param>
        /// <param name="tempPolarity"></param>
        /// <returns></returns>
        public Point GetNeighbor(Point gridPoint, KijkRichtingType kijkRichting, bool tempPolarity)
        {
            // Deltas are at most one step, so one wrap per axis is enough. With tempPolarity both
            // X and Y wrap; otherwise an off-grid result returns UtilConstants.EmptyPoint.
            int offset = GetOffset(gridPoint);
            Point deltaPoint = _xypairsdeltaafstand1[offset, (int)kijkRichting];
            Point point = new Point( gridPoint.X + deltaPoint.X, gridPoint.Y + deltaPoint.Y);
            #region X out of range
            if (point.X < 0)
            {//if (point.X < 0)
                if (tempPolarity == true)
                {//if (tempPolarity == true)
                    point.X = _gridGrootte.X - 1;
                }//if (tempPolarity == true)
                else
                {//if (tempPolarity == false)
                    return(UtilConstants.EmptyPoint);
                }//if (tempPolarity == false)
            }//if (point.X < 0)
            if (point.X == _gridGrootte.X)
            {//if (point.X == _gridGrootte.X)
                if (tempPolarity == true)
                {//if (tempPolarity == true)
                    point.X = 0;
                }//if (tempPolarity == true)
                else
                {//if (tempPolarity == false)
                    return (UtilConstants.EmptyPoint);
                }//if (tempPolarity == false)
            }//if (point.X == _gridGrootte.X)
            #endregion
            #region Y out of range
            if (point.Y < 0)
            {//if (point.Y < 0)
                if (tempPolarity == true)
                {//if (tempPolarity == true)
                    point.Y = _gridGrootte.Y - 1;
                }//if (tempPolarity == true)
                else
                {//if (tempPolarity == false)
                    return (UtilConstants.EmptyPoint);
                }//if (tempPolarity == false)
            }//if (point.Y < 0)
            if (point.Y == _gridGrootte.Y)
            {//if (point.Y == _gridGrootte.Y)
                if (tempPolarity == true)
                {//if (tempPolarity == true)
                    point.Y = 0;
                }//if (tempPolarity == true)
                else
                {//if (tempPolarity == false)
                    return (UtilConstants.EmptyPoint);
                }//if (tempPolarity == false)
            }//if (point.Y == _gridGrootte.Y)
            #endregion
            return(point);
        }
        #endregion


        // O = huidige blok
        // 1 = eerste ring - 6
        //              |1|2|
        //              
        //             |1|*|*|1
        //              2 |0|1
        //               1|*|*|2
        //              1|2|1
        //               | |2|
        //               | |
        //
        #region public FastArrayList_Point GetSurroundingLineGrid(Point point, int afstand, bool tempPolarity, bool tempResultaat, bool clearTemp)
        /// <summary>
        /// Deze methode geeft de buur gridpoints bij een gridpoint.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="afstand">Afstand tot het gegeven gridpoint.</param>
        /// <param name="tempPolarity">True: er is toroide polariteit van toepassing, respawn binnen de Rectangle. Default is false.</param>
        /// <param name="tempResultaat">True: alle buren worden zonder grenscontrole toegevoegd.</param>
        /// <param name="clearTemp">True: er wordt een gepooled FastArrayList_Point geretourneerd, en tevens gecleared.</param>
        /// <returns></returns>
        public FastArrayList_Point GetSurroundingLineGrid(Point point, int afstand, bool tempPolarity, bool tempResultaat, bool clearTemp)
        {
            FastArrayList_Point retval = null;
            #region resultaatFal
            // With clearTemp the same pooled list is returned by every such call, so the previous
            // result is overwritten.
            if (clearTemp == true)
            {//if (clearTemp == true)
                _temp_FAL_LineGrid.Clear();
                retval = _temp_FAL_LineGrid;
            }//if (clearTemp == true)
            else
            {//if (clearTemp == false)
                retval = new FastArrayList_Point(4, -1, -1, false);
            }//if (clearTemp == false)
            #endregion
            FillWithSurroundingLineGrid(point, afstand, tempPolarity, tempResultaat, retval);
            return retval;
        }

        /// <summary>
        /// Deze methode vult bij ban de param results met de buur gridpoints van de param point.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="afstand">Afstand tot het gegeven gridpoint.</param>
        /// <param name="tempPolarity">True: er is toroide polariteit van toepassing, respawn binnen de Rectangle.</param>
        /// <param name="tempResultaat">True: alle buren worden zonder grenscontrole toegevoegd.</param>
        /// <param name="results">Met de buren gevulde ArrayList, wordt veronderstelt dat deze reeds gecleared is.</param>
        /// <returns></returns>
        public void FillWithSurroundingLineGrid(Point point, int afstand, bool tempPolarity, bool tempResultaat, FastArrayList_Point results)
        {

            // Appends to results without clearing, which GetSurroundingBlokGrid relies on to
            // gather several rings into one list.
            int x, y;
            int offset = GetOffset(point);
            FastArrayList_Point deltaList = GetSurroundingDeltaLine(offset, afstand);
            for (int i = 0; i < deltaList.Count; i++)
            {//for (int i = 0; i < deltaList.Count; i++)
                Point pointDelta = deltaList[i];
                x = point.X + pointDelta.X;
                y = point.Y + pointDelta.Y;
                // Unfiltered mode also yields negative and off-grid coordinates.
                if (tempResultaat == true)
                {//if (tempResultaat == true)
                    results.Add(new Point(x, y));
                    continue;
                }//if (tempResultaat == true)
                // Y is never wrapped here, unlike GetNeighbor; rows outside the grid are dropped.
                if (y < 0 || y >= _gridGrootte.Y)
                {//if (y < 0 || y >= _gridGrootte.Y)
                    continue;
                }//if (y < 0 || y >= _gridGrootte.Y)
                if (x < 0 || x >= _gridGrootte.X)
                {//if (x < 0 || x >= _gridGrootte.X)
                    if (tempPolarity == false)
                    {//if (tempPolarity == false)
                        continue;
                    }//if (tempPolarity == false)
                    // Wraps by one grid width only. The result is in range only while afstand does
                    // not exceed _gridGrootte.X.
                    x = (x < 0) ? (_gridGrootte.X + x) : x;
                    x = (x >= _gridGrootte.X) ? (x - _gridGrootte.X) : x;
                    results.Add(new Point(x, y));
                    continue;
                }//if (x < 0 || x >= _gridGrootte.X)
                results.Add(new Point(x, y));
            }//for (int i = 0; i < deltaList.Count; i++)
        }
        #endregion

        #region public FastArrayList_Point GetSurroundingBlokGrid(Point point, int afstandMin, int afstandMax, bool tempPolarity, bool clearTemp)
        /// <summary>
        /// Deze methode geeft de gridpoints die tussen een afstandMin en een afstandMax tot een gridpoint grenzen.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="afstandMin">Afstand tot het gegeven gridpoint.</param>
        /// <param name="afstandMax">Afstand tot het gegeven gridpoint.</param>
        /// <param name="tempPolarity">True: er is toroide polariteit van toepassing, respawn binnen de Rectangle. Default is false.</param>
        /// <param name="clearTemp">True: er wordt een gepooled FastArrayList_Point geretourneerd, en tevens gecleared.</param>
        /// <returns></returns>
        public FastArrayList_Point GetSurroundingBlokGrid(Point point, int afstandMin, int afstandMax, bool tempPolarity, bool clearTemp)
        {//public FastArrayList_Point GetSurroundingBlokGrid(Point point, int afstandMin, int afstandMax, bool tempPolarity, bool clearTemp)
            FastArrayList_Point retval = null;
            #region resultaatFal
            if (clearTemp == true)
            {//if (clearTemp == true)
                _temp_FAL_BlokGrid.Clear();
                retval = _temp_FAL_BlokGrid;
            }//if (clearTemp == true)
            else
            {//if (clearTemp == false)
                retval = new FastArrayList_Point(6, -1, -1, false);
            }//if (clearTemp == false)
            #endregion
            
            // Rings are disjoint, but with tempPolarity on a narrow grid wrapped points can
            // coincide, and duplicates are kept. afstandMin must be at least 1; afstandMin >
            // afstandMax gives an empty list.
            for (int i = afstandMin; i <= afstandMax; i++)
            {//for (int i = afstandMin; i <= afstandMax; i++)
                FillWithSurroundingLineGrid(point, i, tempPolarity, false, retval);
            }//for (int i = afstandMin; i <= afstandMax; i++)
            return (retval);
        }
        #endregion

        #region public Point GetTopLeftMap(Point point)
        public Point GetTopLeftMap(Point point)
        {
            int offset = GetOffset(point);
            // Even columns add half a cell height: (1,0) gives (20,0), (2,0) gives (40,10) with 21
            // × 21 cells.
            Point coordinaatMap = new Point(point.X * (_breedte - 1), point.Y * (_hoogte - 1) + (offset == 1 ? (_hoogte - 1) / 2 : 0));
            return (coordinaatMap);
        }
        #endregion
        #region public Point GetBottomRightMap(Point point)
        public Point GetBottomRightMap(Point point)
        {
            Point bottomRight = GetTopLeftMap(point);
            // Reaches the right corner rb and the bottom corner. Cell (1,0) spans (20,0) to
            // (52,20).
            bottomRight.X += _breedte + _bz - 1;
            bottomRight.Y += _hoogte - 1;
            return(bottomRight);
        }
        #endregion
        #region public Rectangle GetBounds(Point point)
        public Rectangle GetBounds(Point point)
        {
            Point topLeft = GetTopLeftMap(point);
            Point bottomRight = GetBottomRightMap(point);
            // Both corners are inclusive, hence + 1: cell (1,0) is 33 × 21.
            Rectangle retval = new Rectangle(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X + 1, bottomRight.Y - topLeft.Y + 1);
            return retval;
        }
        public Rectangle GetBounds(FastArrayList_Point pointGrid)
        {
            // An empty list gives Rectangle.Empty.
            Rectangle retval = Rectangle.Empty;
            for (int i = 0; i < pointGrid.Count; i++)
            {//for (int i = 0; i < pointGrid.Count; i++)
                retval = UtilGraphics.Union(retval, GetBounds(pointGrid[i]));
            }//for (int i = 0; i < pointGrid.Count; i++)
            return retval;
        }
        #endregion
        #region public Point GetMiddelpuntMap(Point point)
        public Point GetMiddelpuntMap(Point point)
        {
            int offset = GetOffset(point);
            Point coordinaatMap = new Point(point.X * (_breedte - 1), point.Y * (_hoogte - 1) + (offset == 1 ? (_hoogte - 1) / 2 : 0));
            // Must stay equal to the centre formula in _InitVolatileState. Cell (1,0) has its
            // centre at (20 + 12 + 4, 10) = (36,10).
            Point middelpunt = new Point(coordinaatMap.X + _bz + (_bb - 1) / 2, coordinaatMap.Y + (_hoogte - 1) / 2);
            return (middelpunt);
        }
        #endregion
        #region public int GetOffset(Point point)
        public int GetOffset(Point point)
        {
            // Even X gives 1. In C#, a negative odd X gives -1 % 2 = -1, which also counts as odd.
            int retval = point.X % 2 != 0 ? 0 : 1;
            return retval;
        }
        #endregion
        #region public int GetOffset(int X, int Y)
        public int GetOffset(int X, int Y)
        {
            return (X % 2 != 0 ? 0 : 1);
        }
        #endregion
        #region public Point GetCoordinaatGrid(Point point)
        /// <summary>
        /// Returns the cell whose centre is nearest to the map point. It returns
        /// UtilConstants.EmptyPoint when no valid cell lies in the search window.
        /// </summary>
        public Point GetCoordinaatGrid(Point point)
        {/**
          * Gegeven een coordinaat uit de map, wat is dan het bijbehoodende grid punt?
          * */
            Point retval = UtilConstants.EmptyPoint;
            Double dist = Double.MaxValue;


            #region range X
            // The window covers every column and row whose pixel span could contain the point,
            // plus one extra on the low side. Integer division truncates toward zero, and invalid
            // indices are filtered below.
            int xMin = (point.X - _bz)/(_breedte-1) - 1;
            int xMax = point.X/(_breedte-1);
            #endregion
            #region range Y
            int yMin = ((point.Y - (_hoogte-1)/2)/(_hoogte - 1)) - 1;
            int yMax = point.Y / (_hoogte-1);
            #endregion
            for (int X = xMin; X <= xMax; X++)
            {//for (int X = xMin; X <= xMax; X++)
                for (int Y = yMin; Y <= yMax; Y++)
                {//for (int Y = yMin; Y <= yMax; Y++)
                    Point newP = new Point(X, Y);
                    if (IsValidCoordinaatGrid(X, Y) == true)
                    {//if (IsValidCoordinaatGrid(X, Y) == true)

                        Double distTemp = UtilGraphics.CalcDistance(point, GetMiddelpuntMap(newP));
                        // Double.Epsilon is the smallest positive double, so this is effectively a
                        // strict comparison. On ties the first cell wins, i.e. lower X, then lower
                        // Y.
                        if (distTemp < dist - Double.Epsilon)
                        {//if (distTemp < dist - Double.Epsilon)
                            retval = newP;
                            dist = distTemp;
                        }//if (distTemp < dist - Double.Epsilon)
                    }//if (IsValidCoordinaatGrid(X, Y) == true)
                }//for (int Y = yMin; Y <= yMax; Y++)
            }//for (int X = xMin; X <= xMax; X++)		
            return (retval);
        }
        #endregion
        #region public FastArrayList_Point GetCoordinatenGrid(Rectangle clip, bool clearTemp)
        /// <summary>
        /// Returns a candidate set of cells near the clip, not an exact intersection test. Cells
        /// just outside the clip can be included.
        /// </summary>
        public FastArrayList_Point GetCoordinatenGrid(Rectangle clip, bool clearTemp)
        {

            FastArrayList_Point retval = null;

            if (clearTemp == true)
            {//if (clearTemp == true)
                _temp_FAL_RectGrid.Clear();
                retval = _temp_FAL_RectGrid;
            }//if (clearTemp == true)
            else
            {//if (clearTemp == false)
                retval = new FastArrayList_Point(8, -1, -1, false);
            }//if (clearTemp == false)

            #region range X
            int xMin = ((clip.Left - _bz)/(_breedte - 1)) - 1;
            int xMax = clip.Right/(_breedte - 1);
            #endregion
            #region range Y
            int yMin = ((clip.Top - (_hoogte - 1) / 2) / (_hoogte - 1)) - 1;
            int yMax = clip.Bottom / (_hoogte - 1);
            #endregion
            for (int X = xMin; X <= xMax; X++)
            {//for (int X = xMin; X <= xMax; X++)
                for (int Y = yMin; Y <= yMax; Y++)
                {//for (int Y = yMin; Y <= yMax; Y++)
                    if (IsValidCoordinaatGrid(X, Y) == true)
                    {//if (IsValidCoordinaatGrid(X, Y) == true)
                        retval.Add(new Point(X, Y));
                    }//if (IsValidCoordinaatGrid(X, Y) == true)
                }//for (int Y = yMin; Y <= yMax; Y++)
            }//for (int X = xMin; X <= xMax; X++)	
            return (retval);
        }
        #endregion


        #region public Point[] GetLijnstukCoord(Point pointGrid, KijkRichtingType kijkRichtingType)
        /// <summary>
        /// Returns the two End corners of the cell edge facing the given direction, clamped to the
        /// map where the cell touches its border.
        /// </summary>
        public Point[] GetLijnstukCoord(Point pointGrid, KijkRichtingType kijkRichtingType)
        {
            _InitVolatileState(pointGrid);
            return(_GetLijnstukCoordinates(kijkRichtingType));
        }
        #endregion
        #region public Point[] GetHoekpuntenStartMap(Point pointGrid)
        public Point[] GetHoekpuntenStartMap(Point pointGrid)
        {
            _InitVolatileState(pointGrid);
            return(_hoekpuntenStartMap);
        }
        #endregion
        #region public Point[] GetHoekpuntenEndMap(Point pointGrid)
        public Point[] GetHoekpuntenEndMap(Point pointGrid)
        {
            _InitVolatileState(pointGrid);
            return(_hoekpuntenEndMap);
        }
        #endregion
        #region public bool[] GetHoekpuntenEndMap_Corrected(Point pointGrid)
        public bool[] GetHoekpuntenEndMap_Corrected(Point pointGrid)
        {
            _InitVolatileState(pointGrid);
            return (_hoekpuntenEndMap_Corrected);
        }
        #endregion

        #region public FastArrayList_Point DrawLine(Point point1, Point point2, bool clearTemp)
        /// <summary>
        /// Walks greedily from point1, each step moving to the ring-1 neighbour whose centre is
        /// nearest point2's centre. point1 and every step are included.
        /// </summary>
        public FastArrayList_Point DrawLine(Point point1, Point point2, bool clearTemp)
        {
            #region resultaatFal
            FastArrayList_Point resFal = null;
            if (clearTemp == true)
            {//if (clearTemp == true)
                _temp_FAL_DrawLine.Clear();
                resFal = _temp_FAL_DrawLine;
            }//if (clearTemp == true)
            else
            {//if (clearTemp == false)
                resFal = new FastArrayList_Point(8, -1, -1, false);
            }//if (clearTemp == false)
            #endregion


            Point startPoint = point1;
            resFal.Add(startPoint);
            do
            {//do
                Double minDist = Double.MaxValue;
                // This uses the separate line-grid pool, so with clearTemp it does not overwrite
                // resFal.
                FastArrayList_Point res = GetSurroundingLineGrid(startPoint, 1, false, false, clearTemp);
                int nt = res.Count;
                for (int j = 0; j < nt; j++)
                {
                    Point pointToEC = res[j];
                    Double dist = UtilGraphics.CalcDistance(GetMiddelpuntMap(pointToEC), GetMiddelpuntMap(point2));
                    if (dist < minDist - Double.Epsilon)
                    {
                        minDist = dist;
                        startPoint = pointToEC;
                    }
                }
                resFal.Add(startPoint);
            } while (startPoint != point2);
            return resFal;
        }
        #endregion
 
        #region public FastArrayList_Point DrawLine_CrossMapBoundary(Point point1, Point point2, bool clearTemp)
        /// <summary>
        /// Like DrawLine, but the path crosses the left/right seam. It always runs from the point
        /// with the larger X to the one with the smaller X, whatever the argument order. Example
        /// with 20 columns: from (17,5) to (2,5) it goes via 18, 19, 0, 1.
        /// </summary>
        public FastArrayList_Point DrawLine_CrossMapBoundary(Point point1, Point point2, bool clearTemp)
        {
            #region resultaatFal
            FastArrayList_Point resFal = null;
            if (clearTemp == true)
            {//if (clearTemp == true)
                _temp_FAL_DrawLine_CMB.Clear();
                resFal = _temp_FAL_DrawLine_CMB;
            }//if (clearTemp == true)
            else
            {//if (clearTemp == false)
                resFal = new FastArrayList_Point(8, -1, -1, false);
            }//if (clearTemp == false)
            #endregion

            #region DrawLine_CrossMapBoundary
            Point pointCanBeDrawn = point1.X < point2.X ? point1 : point2;
            Point pointToBeDrawn = pointCanBeDrawn == point1 ? point2 : point1;
            // A copy of the target one grid width further right, so cells before the seam are
            // steered rightward across it.
            Point pointCanBeDrawn2 = new Point(pointCanBeDrawn.X + _gridGrootte.X, pointCanBeDrawn.Y);
            Point startPoint = pointToBeDrawn;


            resFal.Add(startPoint);
            do
            {//do
                Double minDist = Double.MaxValue;
                FastArrayList_Point res = GetSurroundingLineGrid(startPoint, 1, true, false, clearTemp);
                int nt = res.Count;
                for (int j = 0; j < nt; j++)
                {
                    Point pointToEC = res[j];
                    Double dist = 0.0;
                    // A neighbour at or left of the target column has already wrapped and is
                    // measured against the real target.
                    if (pointToEC.X <= pointCanBeDrawn.X)
                    {
                        dist = UtilGraphics.CalcDistance(GetMiddelpuntMap(pointToEC), GetMiddelpuntMap(pointCanBeDrawn));
                    }
                    else
                    {
                        dist = UtilGraphics.CalcDistance(GetMiddelpuntMap(pointToEC), GetMiddelpuntMap(pointCanBeDrawn2));
                    }

                    if (dist < minDist - Double.Epsilon)
                    {
                        minDist = dist;
                        startPoint = pointToEC;
                    }
                }
                resFal.Add(startPoint);
            } while (startPoint != pointCanBeDrawn);
            return resFal;
            #endregion
        }
        #endregion

        #region public bool IsValidCoordinaatGrid(Point point)
        public bool IsValidCoordinaatGrid(Point point)
        {
            return(this.IsValidCoordinaatGrid(point.X, point.Y));
        }

        #endregion
        #region public bool IsValidCoordinaatGrid(int x, int y)
        public bool IsValidCoordinaatGrid(int x, int y)
        {
            if (x < 0) return (false);
            if (x >= _gridGrootte.X) return (false);
            if (y < 0) return (false);
            if (y >= _gridGrootte.Y) return (false);
            return (true);
        }
        #endregion
        


        #region private Point[] _GetLijnstukCoordinates(KijkRichtingType kijkRichtingType)
        /// <summary>
        /// Returns a new two-point array of End corners, or null for a value outside the six
        /// directions.
        /// </summary>
        private Point[] _GetLijnstukCoordinates(KijkRichtingType kijkRichtingType)
        {
            switch (kijkRichtingType)
            {//switch (kijkRichtingType)
                case KijkRichtingType.Boven: 
                    return (new Point[2] { _hoekpuntenEndMap[0], _hoekpuntenEndMap[1] });
                case KijkRichtingType.Linksboven: 
                    return (new Point[2] { _hoekpuntenEndMap[0], _hoekpuntenEndMap[5] });
                case KijkRichtingType.Linksonder:
                    return (new Point[2] { _hoekpuntenEndMap[5], _hoekpuntenEndMap[4] });
                case KijkRichtingType.Onder:
                    return (new Point[2] { _hoekpuntenEndMap[4], _hoekpuntenEndMap[3] });
                case KijkRichtingType.Rechtsboven:
                    return (new Point[2] { _hoekpuntenEndMap[1], _hoekpuntenEndMap[2] });
                case KijkRichtingType.Rechtsonder:
                    return (new Point[2] { _hoekpuntenEndMap[3], _hoekpuntenEndMap[2] });
            }//switch (kijkRichtingType)
            return (null);
        }
        #endregion

        #region public void OnDeserialization(Object sender)
        /// <summary>
        /// After deserialization the NonSerialized tables are null, so they are rebuilt from the
        /// stored _breedte, _hoogte and _gridGrootte. _InitCalculations is not rerun, so the stored
        /// _gridGrootte and _pixelBounds stay as they were saved.
        /// </summary>
        public void OnDeserialization(Object sender)
        {
            if (_xypairsdeltaafstand1 == null)
            {//if (_xypairsdeltaafstand1 == null)
                // The per-cell cache starts empty and is refilled lazily by _InitVolatileState.
                _relPointVolatileState = new VolatileState[_gridGrootte.X + 4, _gridGrootte.Y];

                _temp_FAL_LineGrid = new FastArrayList_Point(6, -1, -1, false);
                _temp_FAL_BlokGrid = new FastArrayList_Point(6, -1, -1, false);
                _temp_FAL_RectGrid = new FastArrayList_Point(6, -1, -1, false);
                _temp_FAL_DrawLine = new FastArrayList_Point(6, -1, -1, false);
                _temp_FAL_DrawLine_CMB = new FastArrayList_Point(6, -1, -1, false);
                _CalculateInvRealtiveAmpl();
            }//if (_xypairsdeltaafstand1 == null)
        }
        #endregion
        #region class VolatileState
        /// <summary>
        /// Snapshot of one cell's corner state, so revisiting a cell only copies references back
        /// into the working fields.
        /// </summary>
        private class VolatileState
        {
            internal int _offset;
            internal Point _coordinaatMap;
            internal Point _middelpuntMap;
            internal Point[] _hoekpuntenStartMap;
            internal Point[] _hoekpuntenEndMap;
            internal bool[] _hoekpuntenEndMap_Corrected;
        }
        #endregion
    }
}
