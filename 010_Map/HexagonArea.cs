/*
 * Holds a template bit grid for one six-cornered map area and, per area, a working copy on which
 * roads, removal footprints and grid elements are stamped as bit masks and then searched for
 * placement cells. The constructor takes corner offsets from the map's hexagon calculator, derives
 * edge midpoints and per-edge noise ranges, then sizes and marks Bits once. Init_Bits_Copy must
 * run first for each area: it sets the per-area translations, resets Bits_Copy from Bits and
 * collects nearby road points. The Update_Bits_Copy overloads then OR masks into Bits_Copy,
 * spreading each stamp by per-direction lengths from Init_TolerantieArr, and the Find_ methods
 * scan Bits_Copy for cells equal to a road mask. A map point p lands in bits coordinates as p +
 * PTranslation_CopyToOrig + PTranslation_MapToBits.
 */
using Belmebex.GlobalUtil;
using Belmebex.Map.Roads;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Belmebex.Map
{
  public class HexagonArea
  {
    /// <summary>
    /// The eight neighbour offsets, starting at (0,-1) and going round through (1,-1) to (-1,-1);
    /// _tolerantieArr uses the same index, so the two arrays must stay in step.
    /// </summary>
    static readonly Point[] KIJK_RICHTING_DELTAS = new Point[] {
      new Point(0, -1),
      new Point(1, -1),
      new Point(1, 0),
      new Point(1, 1),
      new Point(0, 1),
      new Point(-1, 1),
      new Point(-1, 0),
      new Point(-1, -1)
    };

    /// <summary>
    /// Each KijkRichtingType value stored at its own integer value as index; the static constructor
    /// throws if the enum values do not run 0..n-1 without gaps.
    /// </summary>
    static readonly KijkRichtingType[] KIJK_RICHTING_TYPES;

    /// <summary>
    /// Source of the corner offsets and of area centres in map coordinates (GetMiddelpuntMap).
    /// </summary>
    readonly GridElementHexagonCalculator gridElementHexagonCalculator;

    /// <summary>
    /// Map-wide offset added to both noise sample coordinates in CalcPerlinnoise.
    /// </summary>
    readonly Point PERLIN_NOISE_OFFSET;

    /// <summary>
    /// Per-direction spread lengths, indexed like KIJK_RICHTING_DELTAS; every Init_TolerantieArr
    /// call overwrites it, so each Update_Bits_Copy overload sets it right before spreading.
    /// </summary>
    readonly int[] _tolerantieArr;

    /// <summary>
    /// Zero shift passed to the line and rectangle writers when points are already in bits
    /// coordinates.
    /// </summary>
    readonly Point pBitsOffsetZero = new Point(0, 0);

    /// <summary>
    /// Road points, and midpoints between successive road points, in bits coordinates and inside
    /// the grid; filled by Init_Bits_Copy and used as distance targets by Find_PBits_Bits_Copy.
    /// </summary>
    readonly FastArrayList_Point PBitsList = new FastArrayList_Point(10, -1, -1, false);

    /// <summary>
    /// Scratch lists for the two-argument Find_PBits_Bits_Copy_2: list 1 collects run ends of bit-4
    /// cells, list 2 run ends of exact road cells; both are cleared at the start of each call.
    /// </summary>
    readonly List<Point> PBitsCloestList1 = new List<Point>();
    readonly List<Point> PBitsCloestList2 = new List<Point>();

    /// <summary>
    /// Template grid; only the constructor writes it, and Init_Bits_Copy copies it into Bits_Copy
    /// for each area.
    /// </summary>
    int[,] Bits;

    /// <summary>
    /// The whole grid as a rectangle at (0,0): the inside test for road points and the base the
    /// update methods widen into acceptance rectangles.
    /// </summary>
    Rectangle PBitsCopyRect;

    /// <summary>
    /// Point in the template's own frame that is placed on an area centre; the per-area
    /// translations are that centre minus this point.
    /// </summary>
    Point PerlinNoiseCenter;

    /// <summary>
    /// Fills KIJK_RICHTING_TYPES so a direction can be looked up by its integer value.
    /// </summary>
    static HexagonArea()
    {
      KIJK_RICHTING_TYPES = new KijkRichtingType[Enum.GetValues(typeof(KijkRichtingType)).Length];
      foreach (KijkRichtingType deze in Enum.GetValues(typeof(KijkRichtingType)))
      {
        KIJK_RICHTING_TYPES[(int)deze] = deze;
      }
    }

    /// <summary>
    /// Builds the template once. Order matters: Bits' height and PTranslation_MapToBits come from
    /// the ZuidOst amplitude, so the amplitudes must exist first, and UbX_Bits must be set before
    /// Write_Lines2 fills up to it.
    /// </summary>
    public HexagonArea(Map map, float pTolerantieMap)
    {
      this.gridElementHexagonCalculator = map.GECalculator;
      this.PERLIN_NOISE_OFFSET = map.PerlinNoiseOffset;
      this._tolerantieArr = new int[KIJK_RICHTING_DELTAS.Length];

      // Setup Hoekpunten *************************************
      Hoekpunten = (Point[])this.gridElementHexagonCalculator.HoekpuntenStartMapDelta.Clone();

      // Setup Hoekpunt Lines *********************************
      HoekpuntLines = new Point[KIJK_RICHTING_TYPES.Length];

      // Each edge is rasterised between its two corners and only its middle point is kept in
      // HoekpuntLines; a 7-point edge keeps index 3, an 8-point edge index 4, the later of the two
      // middles.
      Point[][] hoekpuntPointsGroup = new Point[KIJK_RICHTING_TYPES.Length][];
      hoekpuntPointsGroup[(int)KijkRichtingType.NordWest] = UtilGraphics.DrawLine(Hoekpunten[0], Hoekpunten[5]);
      hoekpuntPointsGroup[(int)KijkRichtingType.NordOst] = UtilGraphics.DrawLine(Hoekpunten[0], Hoekpunten[1]);
      hoekpuntPointsGroup[(int)KijkRichtingType.OostNoord] = UtilGraphics.DrawLine(Hoekpunten[1], Hoekpunten[2]);
      hoekpuntPointsGroup[(int)KijkRichtingType.OostZuid] = UtilGraphics.DrawLine(Hoekpunten[2], Hoekpunten[3]);
      hoekpuntPointsGroup[(int)KijkRichtingType.ZuidOst] = UtilGraphics.DrawLine(Hoekpunten[4], Hoekpunten[3]);
      hoekpuntPointsGroup[(int)KijkRichtingType.ZuidWest] = UtilGraphics.DrawLine(Hoekpunten[5], Hoekpunten[4]);
      foreach (KijkRichtingType deze in Enum.GetValues(typeof(KijkRichtingType)))
      {
        HoekpuntLines[(int)deze] = hoekpuntPointsGroup[(int)deze][hoekpuntPointsGroup[(int)deze].Length / 2];
      }

      // Setup PerlinnoiseCenter ***********************************************
      int PERLINNOISE_AMPLITUDE_DELTA = 1;
      // Centre x is half of corner 2's x and centre y is corner 5's y; PERLINNOISE_AMPLITUDE_DELTA
      // = 1 pulls every noise range in by one cell from the corners.
      this.PerlinNoiseCenter = new Point(Hoekpunten[2].X / 2, Hoekpunten[5].Y);

      // Setup Amplituden Corners **********************************************
      this.Amplituden_Corners = new Amplituden[KIJK_RICHTING_TYPES.Length];

      // NordOst and ZuidOst use GetAmplitude2, whose y range is symmetric about PerlinNoiseCenter;
      // the other four take their y range from the edge corners alone. Each range is then passed
      // through Amplituden.Modify with pTolerantieMap.
      this.Amplituden_Corners[(int)KijkRichtingType.NordWest] = this.GetAmplitude(this.HoekpuntLines[(int)KijkRichtingType.NordWest], new[] { this.Hoekpunten[5], this.Hoekpunten[0] }, PERLINNOISE_AMPLITUDE_DELTA);
      this.Amplituden_Corners[(int)KijkRichtingType.NordOst] = this.GetAmplitude2(this.HoekpuntLines[(int)KijkRichtingType.NordOst], new[] { this.Hoekpunten[0], this.Hoekpunten[1] }, this.PerlinNoiseCenter, PERLINNOISE_AMPLITUDE_DELTA);
      this.Amplituden_Corners[(int)KijkRichtingType.OostNoord] = this.GetAmplitude(this.HoekpuntLines[(int)KijkRichtingType.OostNoord], new[] { this.Hoekpunten[1], this.Hoekpunten[2] }, PERLINNOISE_AMPLITUDE_DELTA);
      this.Amplituden_Corners[(int)KijkRichtingType.OostZuid] = this.GetAmplitude(this.HoekpuntLines[(int)KijkRichtingType.OostZuid], new[] { this.Hoekpunten[2], this.Hoekpunten[3] }, PERLINNOISE_AMPLITUDE_DELTA);
      this.Amplituden_Corners[(int)KijkRichtingType.ZuidOst] = this.GetAmplitude2(this.HoekpuntLines[(int)KijkRichtingType.ZuidOst], new[] { this.Hoekpunten[4], this.Hoekpunten[3] }, this.PerlinNoiseCenter, PERLINNOISE_AMPLITUDE_DELTA);
      this.Amplituden_Corners[(int)KijkRichtingType.ZuidWest] = this.GetAmplitude(this.HoekpuntLines[(int)KijkRichtingType.ZuidWest], new[] { this.Hoekpunten[5], this.Hoekpunten[4] }, PERLINNOISE_AMPLITUDE_DELTA);
      foreach (KijkRichtingType richting in Enum.GetValues(typeof(KijkRichtingType)))
      {
        this.Amplituden_Corners[(int)richting].Modify(pTolerantieMap);
      }

      // Setup Bits *******************************************

      // Lijnen
      this.Bits = new int[this.Hoekpunten[2].X + 1, this.Hoekpunten[3].Y + 1 + this.Amplituden_Corners[(int)KijkRichtingType.ZuidOst].Pos.Y * 2];

      // Bits has columns 0 to corner 2's x and, in height, corner 3's y plus one plus twice the
      // ZuidOst positive y range; shifting map y down by that range leaves that many spare rows
      // above and below. Example: corner 3 y = 40 and Pos.Y = 6 give 53 rows, and map y = 0 lands
      // on row 6.
      this.PTranslation_MapToBits = new Point(0, this.Amplituden_Corners[(int)KijkRichtingType.ZuidOst].Pos.Y);
      // Exact inverse of PTranslation_MapToBits.
      this.PTranslation_BitsToMap = new Point(-this.PTranslation_MapToBits.X, -this.PTranslation_MapToBits.Y);

      // Inclusive upper bounds, used by every clip test and fill loop.
      this.UbX_Bits = this.Bits.GetUpperBound(0);
      this.UbY_Bits = this.Bits.GetUpperBound(1);
      this.PBitsCopyRect = new Rectangle(0, 0, this.UbX_Bits + 1, this.UbY_Bits + 1);
      // Same dimensions as Bits, so the Array.Copy in Init_Bits_Copy fills it completely.
      this.Bits_Copy = new int[this.UbX_Bits + 1, this.UbY_Bits + 1];
      // A vertical line down column 0 with a fill to UbX_Bits on every row puts mask 1 in every
      // cell of Bits before the outer marks are added.
      this.Write_Lines2(this.Bits, new Point(0, 0), new Point(0, this.UbY_Bits), this.pBitsOffsetZero, 1, true);
      // The four mask-32 marks: each vertical line runs from the top or bottom row to a translated
      // corner and, with includeLastPoint false, marks cells strictly left (Write_Lines) or
      // strictly right (Write_Lines2) of that corner's column on those rows. Example: corner 0 at
      // x = 12 marks columns 0–11 from row 0 down to the corner's translated row.
      this.Write_Lines(this.Bits, new Point(this.Hoekpunten[0].X, 0), UtilGraphics.TranslatePoint(this.Hoekpunten[0], this.PTranslation_MapToBits), this.pBitsOffsetZero, 32, false);
      this.Write_Lines2(this.Bits, new Point(this.Hoekpunten[1].X, 0), UtilGraphics.TranslatePoint(this.Hoekpunten[1], this.PTranslation_MapToBits), this.pBitsOffsetZero, 32, false);
      this.Write_Lines2(this.Bits, new Point(this.Hoekpunten[3].X, this.UbY_Bits), UtilGraphics.TranslatePoint(this.Hoekpunten[3], this.PTranslation_MapToBits), this.pBitsOffsetZero, 32, false);
      this.Write_Lines(this.Bits, new Point(this.Hoekpunten[4].X, this.UbY_Bits), UtilGraphics.TranslatePoint(this.Hoekpunten[4], this.PTranslation_MapToBits), this.pBitsOffsetZero, 32, false);
    }

    /// <summary>
    /// Copy of the calculator's corner offsets (indices 0–5 are used); the Clone gives this
    /// instance its own array.
    /// </summary>
    public Point[] Hoekpunten { get; }

    /// <summary>
    /// Roads with at least one point or midpoint inside the grid for the current area; rebuilt by
    /// Init_Bits_Copy.
    /// </summary>
    public List<Road> Roads { get; } = new List<Road>();

    public int UbX_Bits { get; }
    public int UbY_Bits { get; }

    /// <summary>
    /// Per-area working grid: reset from Bits by Init_Bits_Copy, written by the Update_Bits_Copy
    /// overloads and read by the Find_ methods.
    /// </summary>
    public int[,] Bits_Copy { get; }

    /// <summary>
    /// Template-frame shifts between map and bits; only y is non-zero.
    /// </summary>
    public Point PTranslation_BitsToMap { get; }
    public Point PTranslation_MapToBits { get; }
    /// <summary>
    /// Per-area shifts between the template frame and the area's place on the map, set by
    /// Init_Bits_Copy; they stay (0,0) until it runs.
    /// </summary>
    public Point PTranslation_CopyToOrig { get; private set; }
    public Point PTranslation_OrigToCopy { get; private set; }

    /// <summary>
    /// Builds a noise range around edge midpoint hoekpuntenLine from its corners: per axis, a
    /// corner below the midpoint sets Neg to corner minus midpoint plus perlinnoiseDelta, a corner
    /// above sets Pos to corner minus midpoint minus perlinnoiseDelta, and a later corner on the
    /// same side overwrites an earlier one. Example: midpoint (10,5), corners (0,5) and (20,5),
    /// delta 1 give Neg (-9,0) and Pos (9,0); an axis where both corners equal the midpoint stays
    /// 0.
    /// </summary>
    Amplituden GetAmplitude(Point hoekpuntenLine, Point[] startHoekpuntLinePoints, int perlinnoiseDelta)
    {
      var perlinnoiseAmplitude = new Amplituden(0, 0, 0, 0);

      for (int di = 0; di < startHoekpuntLinePoints.Length; di++)
      {
        if (hoekpuntenLine.X > startHoekpuntLinePoints[di].X)
        {
          perlinnoiseAmplitude.Neg.X = startHoekpuntLinePoints[di].X - hoekpuntenLine.X + perlinnoiseDelta;
        }

        if (hoekpuntenLine.X < startHoekpuntLinePoints[di].X)
        {
          perlinnoiseAmplitude.Pos.X = startHoekpuntLinePoints[di].X - hoekpuntenLine.X - perlinnoiseDelta;
        }

        if (hoekpuntenLine.Y > startHoekpuntLinePoints[di].Y)
        {
          perlinnoiseAmplitude.Neg.Y = startHoekpuntLinePoints[di].Y - hoekpuntenLine.Y + perlinnoiseDelta;
        }

        if (hoekpuntenLine.Y < startHoekpuntLinePoints[di].Y)
        {
          perlinnoiseAmplitude.Pos.Y = startHoekpuntLinePoints[di].Y - hoekpuntenLine.Y - perlinnoiseDelta;
        }
      }

      // Clamping keeps Neg ≤ 0 ≤ Pos when a corner lies closer than perlinnoiseDelta; a corner one
      // cell left with delta 2 would give Neg.X = 1 and becomes 0.
      if (perlinnoiseAmplitude.Neg.X > 0)
        perlinnoiseAmplitude.Neg.X = 0;
      if (perlinnoiseAmplitude.Neg.Y > 0)
        perlinnoiseAmplitude.Neg.Y = 0;

      if (perlinnoiseAmplitude.Pos.X < 0)
        perlinnoiseAmplitude.Pos.X = 0;
      if (perlinnoiseAmplitude.Pos.Y < 0)
        perlinnoiseAmplitude.Pos.Y = 0;

      return perlinnoiseAmplitude;
    }

    /// <summary>
    /// X range as in GetAmplitude; the y range instead mirrors the midpoint's distance from
    /// perlinnoiseCenter's y, less perlinnoiseDelta, to both sides. Example: midpoint y 30, centre
    /// y 20, delta 1 give Neg.Y -9 and Pos.Y 9; a midpoint on the centre's y leaves both 0.
    /// </summary>
    Amplituden GetAmplitude2(Point hoekpuntenLine, Point[] startHoekpuntLinePoints, Point perlinnoiseCenter, int perlinnoiseDelta)
    {
      var perlinnoiseAmplitude = new Amplituden(0, 0, 0, 0);

      for (int di = 0; di < startHoekpuntLinePoints.Length; di++)
      {
        if (hoekpuntenLine.X > startHoekpuntLinePoints[di].X)
        {
          perlinnoiseAmplitude.Neg.X = startHoekpuntLinePoints[di].X - hoekpuntenLine.X + perlinnoiseDelta;
        }

        if (hoekpuntenLine.X < startHoekpuntLinePoints[di].X)
        {
          perlinnoiseAmplitude.Pos.X = startHoekpuntLinePoints[di].X - hoekpuntenLine.X - perlinnoiseDelta;
        }
      }

      if (hoekpuntenLine.Y > perlinnoiseCenter.Y)
      {
        perlinnoiseAmplitude.Neg.Y = perlinnoiseCenter.Y - hoekpuntenLine.Y + perlinnoiseDelta;
        perlinnoiseAmplitude.Pos.Y = -perlinnoiseAmplitude.Neg.Y;
      }
      else if (hoekpuntenLine.Y < perlinnoiseCenter.Y)
      {
        perlinnoiseAmplitude.Pos.Y = perlinnoiseCenter.Y - hoekpuntenLine.Y - perlinnoiseDelta;
        perlinnoiseAmplitude.Neg.Y = -perlinnoiseAmplitude.Pos.Y;
      }

      if (perlinnoiseAmplitude.Neg.X > 0)
        perlinnoiseAmplitude.Neg.X = 0;
      if (perlinnoiseAmplitude.Neg.Y > 0)
        perlinnoiseAmplitude.Neg.Y = 0;

      if (perlinnoiseAmplitude.Pos.X < 0)
        perlinnoiseAmplitude.Pos.X = 0;
      if (perlinnoiseAmplitude.Pos.Y < 0)
        perlinnoiseAmplitude.Pos.Y = 0;

      return perlinnoiseAmplitude;
    }

    /// <summary>
    /// Middle rasterised point of each edge, indexed by KijkRichtingType.
    /// </summary>
    Point[] HoekpuntLines { get; }

    /// <summary>
    /// Noise range per edge, indexed by KijkRichtingType; the ZuidOst entry's Pos.Y also sets the
    /// template's vertical margin.
    /// </summary>
    Amplituden[] Amplituden_Corners;


    /// <summary>
    /// Moves an edge midpoint to the current area's map position, samples two noise values there
    /// with that edge's Neg and Pos as range arguments (the y sample swaps the coordinates, so it
    /// reads a different spot), and returns the midpoint shifted back to the template frame plus
    /// both displacements. It reads PTranslation_OrigToCopy, so Init_Bits_Copy must have run for
    /// the area.
    /// </summary>
    Point CalcPerlinnoise(KijkRichtingType richtingType)
    {
      Point hoekpuntLineMapped = UtilGraphics.TranslatePoint(this.HoekpuntLines[(int)richtingType], this.PTranslation_OrigToCopy);
      Amplituden amplituden = this.Amplituden_Corners[(int)richtingType];

      int perlinnoiseCornerX = UtilPerlinNoise.PerlinNoiseCalcNoise2(hoekpuntLineMapped.X + this.PERLIN_NOISE_OFFSET.X, hoekpuntLineMapped.Y + this.PERLIN_NOISE_OFFSET.Y, amplituden.Neg.X, amplituden.Pos.X, 1, 10000d);
      int perlinnoiseCornerY = UtilPerlinNoise.PerlinNoiseCalcNoise2(hoekpuntLineMapped.Y + this.PERLIN_NOISE_OFFSET.X, hoekpuntLineMapped.X + this.PERLIN_NOISE_OFFSET.Y, amplituden.Neg.Y, amplituden.Pos.Y, 1, 10000d);

      hoekpuntLineMapped = UtilGraphics.TranslatePoint(hoekpuntLineMapped, new Point(this.PTranslation_CopyToOrig.X + perlinnoiseCornerX, this.PTranslation_CopyToOrig.Y + perlinnoiseCornerY));
      return hoekpuntLineMapped;
    }

    /// <summary>
    /// Shifts both ends by pBitsOffset and rasterises the segment without clipping; the callers
    /// that do not clip need the ends inside the grid or the array access throws.
    /// </summary>
    Point[] GetLinePointsBits(Point startPointMapped, Point endPointMapped, Point pBitsOffset)
    {
      startPointMapped = UtilGraphics.TranslatePoint(startPointMapped, pBitsOffset);
      endPointMapped = UtilGraphics.TranslatePoint(endPointMapped, pBitsOffset);
      return UtilGraphics.DrawLine(startPointMapped, endPointMapped);
    }


    #region Write

    /// <summary>
    /// For each rasterised point, ORs lineMask into its row from column 0 to the point's column, or
    /// one column short when includeLastPoint is false. Example: point (5,3) without the last point
    /// marks (0..4,3); a point at column 0 then marks nothing.
    /// </summary>
    void Write_Lines(int[,] bits, Point startPointMapped, Point endPointMapped, Point pBitsOffset, int lineMask, bool includeLastPoint)
    {
      Point[] delen = this.GetLinePointsBits(startPointMapped, endPointMapped, pBitsOffset);
      for (int i = delen.Length, j = 0; j < i; j++)
      {
        int aXBits = delen[j].X;
        if (!includeLastPoint)
          aXBits--;
        int aYBits = delen[j].Y;
        for (int ax = 0; ax <= aXBits; ax++)
        {
          bits[ax, aYBits] |= lineMask;
        }
      }
    }

    /// <summary>
    /// Mirror of Write_Lines: fills from the point's column, or the next one when includeLastPoint
    /// is false, through UbX_Bits.
    /// </summary>
    void Write_Lines2(int[,] bits, Point startPointMapped, Point endPointMapped, Point pBitsOffset, int lineMask, bool includeLastPoint)
    {
      Point[] delen = this.GetLinePointsBits(startPointMapped, endPointMapped, pBitsOffset);
      for (int i3 = delen.Length, j = 0; j < i3; j++)
      {
        int xBits = delen[j].X;
        if (!includeLastPoint)
          xBits++;
        int yBits = delen[j].Y;
        for (int ax = xBits; ax <= this.UbX_Bits; ax++)
        {
          bits[ax, yBits] |= lineMask;
        }
      }
    }

    /// <summary>
    /// Column counterpart of Write_Lines: fills the point's column from row 0 down to the point's
    /// row, or one row short when includeLastPoint is false.
    /// </summary>
    void Write_Lines3(int[,] bits, Point startPointMapped, Point endPointMapped, Point pBitsOffset, int lineMask, bool includeLastPoint)
    {
      Point[] delen = this.GetLinePointsBits(startPointMapped, endPointMapped, pBitsOffset);
      for (int i = delen.Length, j = 0; j < i; j++)
      {
        int yBits = delen[j].Y;
        if (!includeLastPoint)
          yBits--;
        int xBits = delen[j].X;
        for (int ay = 0; ay <= yBits; ay++)
        {
          bits[xBits, ay] |= lineMask;
        }
      }
    }

    /// <summary>
    /// Column counterpart of Write_Lines2: fills from the point's row, or the next one, through
    /// UbY_Bits.
    /// </summary>
    void Write_Lines4(int[,] bits, Point startPointMapped, Point endPointMapped, Point pBitsOffset, int lineMask, bool includeLastPoint)
    {
      Point[] delen = this.GetLinePointsBits(startPointMapped, endPointMapped, pBitsOffset);
      for (int i = delen.Length, j = 0; j < i; j++)
      {
        int yBits = delen[j].Y;
        if (!includeLastPoint)
          yBits++;
        int xBits = delen[j].X;
        for (int ay = yBits; ay <= this.UbY_Bits; ay++)
        {
          bits[xBits, ay] |= lineMask;
        }
      }
    }

    /// <summary>
    /// ORs lineMask into the half-open rectangle [Left,Right)×[Top,Bottom) after shifting, skipping
    /// cells off the grid, so a rectangle partly or wholly outside is allowed. Example: Left -2
    /// with width 5 touches columns 0–2 only.
    /// </summary>
    void Write_Rectangle(int[,] bits, Rectangle rect, Point pBitsOffset, int lineMask)
    {
      var rectMapped = UtilGraphics.TranslateRectangle(rect, pBitsOffset);
      var rightMapped = rectMapped.Right;
      var bottomMapped = rectMapped.Bottom;
      for (int ax = rectMapped.Left; ax < rightMapped; ax++)
      {
        for (int ay = rectMapped.Top; ay < bottomMapped; ay++)
        {
          if (ax >= 0 && ax <= this.UbX_Bits && ay >= 0 && ay <= this.UbY_Bits)
            bits[ax, ay] |= lineMask;
        }
      }
    }

    #endregion


    # region Tolerantie

    /// <summary>
    /// Sets how far a stamp spreads in each direction, from primarySize when usePrimarySize is
    /// true, else secondarySize: the three negative-y directions get 0, left and right half the
    /// width, straight down height minus 1, the two lower diagonals the smaller of those two;
    /// tolerantieDelta is then added to all eight. Example: 8×6 with delta 2 gives 2 for negative
    /// y, 6 sideways, 7 down and 6 on the lower diagonals.
    /// </summary>
    void Init_TolerantieArr(Size primarySize, Size secondarySize, int tolerantieDelta, bool usePrimarySize)
    {
      for (int i = 0; i < KIJK_RICHTING_DELTAS.Length; i++)
      {
        int x = KIJK_RICHTING_DELTAS[i].X;
        int y = KIJK_RICHTING_DELTAS[i].Y;

        if (y < 0)
        {
          this._tolerantieArr[i] = 0;
        }
        else if (y == 0)
        {
          if (usePrimarySize)
          {
            this._tolerantieArr[i] = primarySize.Width / 2;
          }
          else
          {
            this._tolerantieArr[i] = secondarySize.Width / 2;
          }
        }
        else
        {
          int halfWidth = 0;
          int heightMinOne = 0;
          if (usePrimarySize)
          {
            halfWidth = primarySize.Width / 2;
            heightMinOne = primarySize.Height - 1;
          }
          else
          {
            halfWidth = secondarySize.Width / 2;
            heightMinOne = secondarySize.Height - 1;
          }

          if (x == 0)
          {
            this._tolerantieArr[i] = heightMinOne;
          }
          else
          {
            this._tolerantieArr[i] = halfWidth < heightMinOne ? halfWidth : heightMinOne;
          }
        }

        this._tolerantieArr[i] += tolerantieDelta;
      }
    }

    /// <summary>
    /// Steps along (xOffset,yOffset) from (xBits,yBits) and ORs lineMask into Bits_Copy, skipping
    /// off-grid cells. Without includeLastPoint the steps are 1..tolerantieBits, leaving out the
    /// start cell; with it they are 0..tolerantieBits-1, so the start is marked and the far end
    /// dropped. A length of 0 or less writes nothing either way.
    /// </summary>
    void Write_Tolerantie(int xBits, int yBits, int xOffset, int yOffset, int lineMask, int tolerantieBits, bool includeLastPoint)
    {
      int startIndex = 1;
      int endIndex_inclusive = tolerantieBits;
      if (includeLastPoint)
      {
        startIndex--;
        endIndex_inclusive--;
      }
      for (int i = startIndex; i <= endIndex_inclusive; i++)
      {
        int bitsIndex_X = xBits + xOffset * i;
        int bitsIndex_Y = yBits + yOffset * i;
        if (bitsIndex_X >= 0 && bitsIndex_X <= this.UbX_Bits && bitsIndex_Y >= 0 && bitsIndex_Y <= this.UbY_Bits)
        {
          this.Bits_Copy[bitsIndex_X, bitsIndex_Y] |= lineMask;
        }
      }
      return;
    }

    /// <summary>
    /// Spreads one cell in all eight directions with the lengths currently in _tolerantieArr.
    /// </summary>
    void Write_Tolerantie(int xBits, int yBits, int lineMask, bool includeLastPoint)
    {
      for (int i = 0; i < KIJK_RICHTING_DELTAS.Length; i++)
      {
        int x = KIJK_RICHTING_DELTAS[i].X;
        int y = KIJK_RICHTING_DELTAS[i].Y;
        int toleranceBits = _tolerantieArr[i];
        this.Write_Tolerantie(xBits, yBits, x, y, lineMask, toleranceBits, includeLastPoint);
      }
    }

    /// <summary>
    /// Spreads every rasterised cell of the segment; when two successive cells differ in both x and
    /// y, the two corner cells of that diagonal step are spread too, leaving no diagonal gaps.
    /// Example: a step from (3,3) to (4,4) also spreads (4,3) and (3,4).
    /// </summary>
    void Write_Tolerantie(Point startPointMapped, Point endPointMapped, Point pBitsOffset, int lineMask, bool includeLastPoint)
    {
      Point[] delen = this.GetLinePointsBits(startPointMapped, endPointMapped, pBitsOffset);
      for (int i = 0; i < delen.Length; i++)
      {
        var deel = delen[i];
        var xBits = deel.X;
        var yBits = deel.Y;
        this.Write_Tolerantie(xBits, yBits, lineMask, includeLastPoint);

        if (i > 0)
        {
          var voorDeel = delen[i - 1];
          var xDelta = xBits - voorDeel.X;
          var yDelta = yBits - voorDeel.Y;
          if (xDelta != 0 && yDelta != 0)
          {
            this.Write_Tolerantie(voorDeel.X + xDelta, voorDeel.Y, lineMask, includeLastPoint);
            this.Write_Tolerantie(voorDeel.X, voorDeel.Y + yDelta, lineMask, includeLastPoint);
          }
        }
      }
    }

    #endregion


    /// <summary>
    /// Returns the shift that turns a bits cell of area pHexArea into map coordinates: area centre
    /// minus PerlinNoiseCenter, plus PTranslation_BitsToMap; it needs no prior Init_Bits_Copy.
    /// Example: centre (100,50), PerlinNoiseCenter (10,20) and PTranslation_BitsToMap (0,-6) give
    /// (90,24).
    /// </summary>
    public Point GetTranslation_BitsToMap(Point pHexArea)
    {
      var hexAreaCenter = this.gridElementHexagonCalculator.GetMiddelpuntMap(pHexArea);
      var deltaPoint = new Point(hexAreaCenter.X - this.PerlinNoiseCenter.X, hexAreaCenter.Y - this.PerlinNoiseCenter.Y);
      var pBitsOffset = UtilGraphics.TranslatePoint(this.PTranslation_BitsToMap, deltaPoint);
      return pBitsOffset;
    }

    /// <summary>
    /// Prepares Bits_Copy for one area and must precede the Update_ and Find_ calls for it: the
    /// translations put PerlinNoiseCenter on the area centre, Bits_Copy is reset from Bits, and
    /// each road point plus the midpoint of each successive pair is converted to bits coordinates
    /// and kept in PBitsList when inside the grid. A road joins Roads once, on its first such
    /// point.
    /// </summary>
    public void Init_Bits_Copy(Point pHexArea, bool[] tolerantieMaximaalGeforceerdType, List<Roads.Road> roads)
    {
      var hexAreaCenter = this.gridElementHexagonCalculator.GetMiddelpuntMap(pHexArea);
      this.PTranslation_OrigToCopy = new Point(hexAreaCenter.X - this.PerlinNoiseCenter.X, hexAreaCenter.Y - this.PerlinNoiseCenter.Y);
      this.PTranslation_CopyToOrig = new Point(-this.PTranslation_OrigToCopy.X, -this.PTranslation_OrigToCopy.Y);

      // init Bits_Copy
      Array.Copy(this.Bits, this.Bits_Copy, this.Bits.Length);

      // Both collections are rebuilt from scratch, so nothing carries over from a previous area.
      this.Roads.Clear();
      this.PBitsList.Clear();
      for (int ir = 0; ir < roads.Count; ir++)
      {
        var addedRoad = false;
        foreach (var pointsDisplay in roads[ir].GetPointsDisplay())
        {
          var pointsDisplayArray = pointsDisplay.Array;
          for (int ip = pointsDisplay.Count, ipString = 0; ipString < ip; ipString++)
          {
            if (ipString > 0)
            {
              // Midpoints add a denser sample of each road to PBitsList for the distance checks in
              // Find_PBits_Bits_Copy.
              var pMidden = UtilGraphics.GetPointBetweenPoints(pointsDisplayArray[ipString - 1], pointsDisplayArray[ipString]);
              // Map to bits: apply the area offset (CopyToOrig), then the template's vertical
              // margin (MapToBits).
              var pBits = UtilGraphics.TranslatePoint(UtilGraphics.TranslatePoint(pMidden, this.PTranslation_CopyToOrig), this.PTranslation_MapToBits);
              if (this.PBitsCopyRect.Contains(pBits))
              {
                this.PBitsList.Add(pBits);
                if (!addedRoad)
                {
                  addedRoad = true;
                  this.Roads.Add(roads[ir]);
                }
              }
            }
            var p = UtilGraphics.TranslatePoint(UtilGraphics.TranslatePoint(pointsDisplayArray[ipString], this.PTranslation_CopyToOrig), this.PTranslation_MapToBits);
            if (this.PBitsCopyRect.Contains(p))
            {
              this.PBitsList.Add(p);
              if (!addedRoad)
              {
                addedRoad = true;
                this.Roads.Add(roads[ir]);
              }
            }
          }
        }
      }
      // Each direction's flag is read and discarded, so tolerantieMaximaalGeforceerdType must hold
      // at least as many entries as KIJK_RICHTING_TYPES or this throws.
      for (int iel = 0; iel < KIJK_RICHTING_TYPES.Length; iel++)
      {
        _ = tolerantieMaximaalGeforceerdType[iel];
      }
    }

    /// <summary>
    /// Stamps a polyline given in map coordinates: each segment is converted to bits coordinates
    /// and, if either end lies in the widened rectangle, spread with mask bitsVal, marking each
    /// segment cell itself too. A segment whose two ends both lie outside is skipped even if it
    /// crosses the grid; fewer than two points write nothing.
    /// </summary>
    public void Update_Bits_Copy(Size gridSize, Size campingSize, int tolerantie, FastArrayList_Point points, bool useGridSize, BitsValType bitsVal)
    {
      int pointsCount = points.Count;
      // Half of tolerantie, rounded down, is added to every direction; 5 adds 2.
      this.Init_TolerantieArr(gridSize, campingSize, tolerantie / 2, useGridSize);

      // The rectangle extends half the camping width past each side and one footprint height (grid
      // or camping, per useGridSize) above the top, not below the bottom. Example: a 40×53 grid
      // with camping 10×6 gives x -5..44 and y -6..52.
      var campingRect = new Rectangle(this.PBitsCopyRect.X - campingSize.Width / 2, this.PBitsCopyRect.Y - (useGridSize ? gridSize.Height : campingSize.Height), this.PBitsCopyRect.Width + campingSize.Width, this.PBitsCopyRect.Height + (useGridSize ? gridSize.Height : campingSize.Height));
      for (int i = 1; i < pointsCount; i++)
      {
        var startPointMapped = UtilGraphics.TranslatePoint(points[i - 1], this.PTranslation_CopyToOrig);
        startPointMapped = UtilGraphics.TranslatePoint(startPointMapped, this.PTranslation_MapToBits);
        var endPointMapped = UtilGraphics.TranslatePoint(points[i], this.PTranslation_CopyToOrig);
        endPointMapped = UtilGraphics.TranslatePoint(endPointMapped, this.PTranslation_MapToBits);
        if (campingRect.Contains(startPointMapped) || campingRect.Contains(endPointMapped))
        {
          this.Write_Tolerantie(startPointMapped, endPointMapped, this.pBitsOffsetZero, (int)bitsVal, true);
        }
      }
    }

    /// <summary>
    /// Marks a removal footprint in bits coordinates with mask 8: toRemoveSize wide, centred on
    /// aPBits.X, bottom row on aPBits.Y, then spreads from its four border lines (top, left, right,
    /// bottom) with toRemoveSize-based lengths and no extra delta. Example: aPBits (20,30) and 5×4
    /// give columns 18–22 and rows 27–30.
    /// </summary>
    public void Update_Bits_Copy(Point aPBits, Size toRemoveSize, Size campingSize)
    {
      var toRemovePBitsRect = new Rectangle(aPBits.X - toRemoveSize.Width / 2, aPBits.Y - (toRemoveSize.Height - 1), toRemoveSize.Width, toRemoveSize.Height);
      this.Write_Rectangle(this.Bits_Copy, toRemovePBitsRect, this.pBitsOffsetZero, 8);

      this.Init_TolerantieArr(toRemoveSize, campingSize, 0, true);
      this.Write_Tolerantie(new Point(toRemovePBitsRect.Left, toRemovePBitsRect.Top), new Point(toRemovePBitsRect.Right - 1, toRemovePBitsRect.Top), this.pBitsOffsetZero, 8, false);
      this.Write_Tolerantie(new Point(toRemovePBitsRect.Left, toRemovePBitsRect.Top), new Point(toRemovePBitsRect.Left, toRemovePBitsRect.Bottom - 1), this.pBitsOffsetZero, 8, false);
      this.Write_Tolerantie(new Point(toRemovePBitsRect.Right - 1, toRemovePBitsRect.Top), new Point(toRemovePBitsRect.Right - 1, toRemovePBitsRect.Bottom - 1), this.pBitsOffsetZero, 8, false);
      this.Write_Tolerantie(new Point(toRemovePBitsRect.Left, toRemovePBitsRect.Bottom - 1), new Point(toRemovePBitsRect.Right - 1, toRemovePBitsRect.Bottom - 1), this.pBitsOffsetZero, 8, false);
    }

    /// <summary>
    /// Same footprint and border spread as the removal stamp, but with mask 16, lengths from
    /// gridCampingSize, and a centre in map coordinates converted to bits first; nothing is written
    /// when the footprint does not touch the grid widened by gridCampingSize (half its width each
    /// side, its height above).
    /// </summary>
    public void Update_Bits_Copy(Point gridElementCenterBits, Size gridElementSize, Size bitsCampingSize, Size gridCampingSize, Size gridSize)
    {
      gridElementCenterBits = UtilGraphics.TranslatePoint(gridElementCenterBits, this.PTranslation_CopyToOrig);
      Point pointMapped = UtilGraphics.TranslatePoint(gridElementCenterBits, this.PTranslation_MapToBits);
      var gridElementRectBits = new Rectangle(pointMapped.X - gridElementSize.Width / 2, pointMapped.Y - (gridElementSize.Height - 1), gridElementSize.Width, gridElementSize.Height);


      var campingStartRect = new Rectangle(this.PBitsCopyRect.X - gridCampingSize.Width / 2, this.PBitsCopyRect.Y - gridCampingSize.Height, this.PBitsCopyRect.Width + gridCampingSize.Width, this.PBitsCopyRect.Height + gridCampingSize.Height);
      if (!campingStartRect.Contains(gridElementRectBits) && !campingStartRect.IntersectsWith(gridElementRectBits))
        return;

      this.Write_Rectangle(this.Bits_Copy, gridElementRectBits, this.pBitsOffsetZero, 16);

      this.Init_TolerantieArr(gridCampingSize, gridSize, 0, true);
      this.Write_Tolerantie(new Point(gridElementRectBits.Left, gridElementRectBits.Top), new Point(gridElementRectBits.Right - 1, gridElementRectBits.Top), this.pBitsOffsetZero, 16, false);
      this.Write_Tolerantie(new Point(gridElementRectBits.Left, gridElementRectBits.Top), new Point(gridElementRectBits.Left, gridElementRectBits.Bottom - 1), this.pBitsOffsetZero, 16, false);
      this.Write_Tolerantie(new Point(gridElementRectBits.Right - 1, gridElementRectBits.Top), new Point(gridElementRectBits.Right - 1, gridElementRectBits.Bottom - 1), this.pBitsOffsetZero, 16, false);
      this.Write_Tolerantie(new Point(gridElementRectBits.Left, gridElementRectBits.Bottom - 1), new Point(gridElementRectBits.Right - 1, gridElementRectBits.Bottom - 1), this.pBitsOffsetZero, 16, false);
    }

    /// <summary>
    /// Picks a cell whose Bits_Copy value equals _roadmaskPBits exactly. With either flag it scans
    /// every cell and counts, among in-grid neighbours, bit-4 cells and exact road cells; it
    /// returns the best first-kind candidate when _find_nietGeclearedCampingPBitsNabij holds and
    /// one exists, else the best second-kind one, else UtilConstants.EmptyPoint. With neither flag
    /// it returns a random road cell.
    /// </summary>
    public Point Find_PBits_Bits_Copy(Size _campingSize, Size _camping_Start_Size, int _roadmaskPBits, Random _random, bool _find_nietGeclearedCampingPBitsNabij, bool _find_randomCampingPBitsNabijCampingStartPBits)
    {
      if (_find_nietGeclearedCampingPBitsNabij || _find_randomCampingPBitsNabijCampingStartPBits)
      {
        Point[] _pBitsArray = this.PBitsList.Array;
        int _pBitsCount = this.PBitsList.Count;

        // find_nietGeclearedCampingPBitsNabij
        int _clostestCampingPBits_Geklaard_X = int.MinValue;
        int _clostestCampingPBits_Geklaard_Y = int.MinValue;
        int _geklaadNabuurhoek = int.MaxValue;

        double _clostestCampingPBits_NietGeklaard_PBitsDistance_IncludingCampingStartSize = double.MaxValue;

        // find_randomCampingPBitsNabijCampingStartPBits
        int _clostestCampingStartPBits_X = int.MinValue;
        int _clostestCampingStartPBits_Y = int.MinValue;
        int _clostestCampingStartPBitsWaardeNabuurhoek = int.MaxValue;


        for (int ax = 0; ax <= this.UbX_Bits; ax++)
        {
          var isBitsColumnAtEdge = ax == 0 || ax == this.UbX_Bits;
          for (int ay = 0; ay <= this.UbY_Bits; ay++)
          {
            // A road cell that also carries any other bit is passed over.
            if (this.Bits_Copy[ax, ay] != _roadmaskPBits)
              continue; // ga door, als we niet op een weg zitten

            var isBitsRowAtEdge = ay == 0 || ay == this.UbY_Bits;
            // The road-neighbour count only grows when
            // _find_randomCampingPBitsNabijCampingStartPBits is set; otherwise it stays 0, so the
            // first candidate wins on count and later ones compete by distance alone.
            int _bitsCampingNabuurhoekGecleard = 0;
            int _bitsCampingStartNabuurhoek = 0;
            // Kijk hoeveel buren wel en niet camping kunnen bevatten
            for (int ix = -1, ixString = 1; ix <= ixString; ix++)
            {
              for (int iy = -1, iyString = 1; iy <= iyString; iy++)
              {
                if (ix != 0 || iy != 0)
                {
                  var nAX = ax + ix;
                  var nAY = ay + iy;

                  // Skips neighbours off the grid; a negative index only arises on an edge column
                  // or row, which the edge flags cover.
                  if (isBitsColumnAtEdge && nAX < 0 || nAX > this.UbX_Bits)
                    continue;
                  if (isBitsRowAtEdge && nAY < 0 || nAY > this.UbY_Bits)
                    continue;

                  if (_find_nietGeclearedCampingPBitsNabij && (this.Bits_Copy[nAX, nAY] & 4) == 4)
                    _bitsCampingNabuurhoekGecleard++;
                  if (_find_randomCampingPBitsNabijCampingStartPBits && this.Bits_Copy[nAX, nAY] == _roadmaskPBits)
                    _bitsCampingStartNabuurhoek++;
                }
              }
            }

            // First kind: a road cell touching at least one bit-4 cell. Fewer road neighbours wins
            // outright; on a tie, the cell whose point at y minus half the camping-start height
            // lies nearer to any PBitsList point wins against the distance kept from earlier tie
            // winners.
            if (_find_nietGeclearedCampingPBitsNabij && _bitsCampingNabuurhoekGecleard > 0)
            {
              if (_bitsCampingStartNabuurhoek < _geklaadNabuurhoek)
              {
                _clostestCampingPBits_Geklaard_X = ax;
                _clostestCampingPBits_Geklaard_Y = ay;
                _geklaadNabuurhoek = _bitsCampingStartNabuurhoek;
              }
              else if (_bitsCampingStartNabuurhoek == _geklaadNabuurhoek)
              {
                var startPoint = new Point(ax, ay - _camping_Start_Size.Height / 2);
                // With an empty PBitsList this stays double.MaxValue and can never beat the kept
                // distance.
                double closestPBits_IncludingCampingStartSize = double.MaxValue;
                for (int pBitsIndex = 0; pBitsIndex < _pBitsCount; pBitsIndex++)
                {
                  var distance = UtilGraphics.CalcDistance(startPoint, _pBitsArray[pBitsIndex]);
                  if (distance < closestPBits_IncludingCampingStartSize)
                  {
                    closestPBits_IncludingCampingStartSize = distance;
                  }
                }
                if (closestPBits_IncludingCampingStartSize < _clostestCampingPBits_NietGeklaard_PBitsDistance_IncludingCampingStartSize)
                {
                  _clostestCampingPBits_Geklaard_X = ax;
                  _clostestCampingPBits_Geklaard_Y = ay;
                  _clostestCampingPBits_NietGeklaard_PBitsDistance_IncludingCampingStartSize = closestPBits_IncludingCampingStartSize;
                }
              }
            }
            // Second kind: the road cell with the fewest road neighbours; ties go to the first in
            // scan order, x outer and y inner.
            if (_find_randomCampingPBitsNabijCampingStartPBits && _bitsCampingStartNabuurhoek < _clostestCampingStartPBitsWaardeNabuurhoek)
            {
              _clostestCampingStartPBits_X = ax;
              _clostestCampingStartPBits_Y = ay;
              _clostestCampingStartPBitsWaardeNabuurhoek = _bitsCampingStartNabuurhoek;
            }
          }
        }
        // int.MinValue in X means none of that kind was found.
        if (_find_nietGeclearedCampingPBitsNabij && _clostestCampingPBits_Geklaard_X != int.MinValue)
        {
          return new Point(_clostestCampingPBits_Geklaard_X, _clostestCampingPBits_Geklaard_Y);
        }
        else if (_find_randomCampingPBitsNabijCampingStartPBits && _clostestCampingStartPBits_X != int.MinValue)
        {
          return new Point(_clostestCampingStartPBits_X, _clostestCampingStartPBits_Y); // Prioriteit 2
        }
        else
        {
          return UtilConstants.EmptyPoint;
        }
      }
      else
      {
        // Random start, then a walk along rows that wraps to the next row and from the last row to
        // row 0, visiting every cell once; the first road cell goes to Find_PBits_Bits_Copy_0,
        // which returns it or a road cell to its right in the same row.
        int bitsDeltaX = _random.Next(0, this.UbX_Bits + 1);
        int bitsDeltaY = _random.Next(0, this.UbY_Bits + 1);
        int numOfPointsCalced = (this.UbX_Bits + 1) * (this.UbY_Bits + 1);
        for (int numOfPointsCalcedIndex = 0; numOfPointsCalcedIndex < numOfPointsCalced; numOfPointsCalcedIndex++)
        {
          if (this.Bits_Copy[bitsDeltaX, bitsDeltaY] == _roadmaskPBits)
          {
            var pBits = this.Find_PBits_Bits_Copy_0(new Point(bitsDeltaX, bitsDeltaY), _roadmaskPBits, _random);
            return pBits;
          }

          bitsDeltaX++;

          if (bitsDeltaX > this.UbX_Bits)
          {
            bitsDeltaX = 0;
            bitsDeltaY++;
            if (bitsDeltaY > this.UbY_Bits)
            {
              bitsDeltaY = 0;
            }
          }
        }
        return UtilConstants.EmptyPoint;
      }
    }

    /// <summary>
    /// With p equal to UtilConstants.EmptyPoint, finds a road cell by the same wrapping scan and
    /// refines it: the nearest road-run end to a bit-4 run when the first flag holds and one
    /// exists, otherwise a walk into a random quadrant when the second flag holds, otherwise
    /// Find_PBits_Bits_Copy_0. Any other p searches the ring around p's camping-start footprint
    /// instead.
    /// </summary>
    public Point Find_PBits_Bits_Copy_Old(Point p, Size camping_Start_Size, Size campingSize, int roadmaskPBits, Random random, bool find_nietGeclearedCampingPBitsNabij, bool find_randomCampingPBitsNabijCampingStartPBits)
    {
      if (p == UtilConstants.EmptyPoint)
      {
        int bitsDeltaX = random.Next(0, this.UbX_Bits + 1);
        int bitsDeltaY = random.Next(0, this.UbY_Bits + 1);
        int xyAantal_Calculations = (this.UbX_Bits + 1) * (this.UbY_Bits + 1);

        for (int controleLusTeller = 0; controleLusTeller < xyAantal_Calculations; controleLusTeller++)
        {
          if (this.Bits_Copy[bitsDeltaX, bitsDeltaY] == roadmaskPBits)
          {
            var pBits = new Point(bitsDeltaX, bitsDeltaY);

            if (find_nietGeclearedCampingPBitsNabij)
            {
              // EmptyPoint here means the row or column through pBits lacked one of the two run
              // types; the scanned cell is then refined by the other branches.
              pBits = this.Find_PBits_Bits_Copy_2(pBits, roadmaskPBits);
              if (pBits == UtilConstants.EmptyPoint)
                pBits = new Point(bitsDeltaX, bitsDeltaY);
              else
                return pBits;
            }
            if (find_randomCampingPBitsNabijCampingStartPBits)
            {

              int deltaX = -1;
              int maxDeltaX = 0;
              int deltaY = -1;
              int maxDeltaY = 0;
              // Each coin toss picks one axis's direction, 0..1 or -1..0, so the walk heads into
              // one of four quadrants.
              if (random.Next(0, 2) == 0)
              {
                deltaX = 0;
                maxDeltaX = 1;
              }
              if (random.Next(0, 2) == 0)
              {
                deltaY = 0;
                maxDeltaY = 1;
              }
              pBits = this.Find_PBits_Bits_Copy_2(pBits, roadmaskPBits, deltaX, maxDeltaX, deltaY, maxDeltaY);
            }
            else
            {
              pBits = this.Find_PBits_Bits_Copy_0(new Point(bitsDeltaX, bitsDeltaY), roadmaskPBits, random);
            }
            return pBits;
          }
          bitsDeltaX++;

          if (bitsDeltaX > this.UbX_Bits)
          {
            bitsDeltaX = 0;
            bitsDeltaY++;
            if (bitsDeltaY > this.UbY_Bits)
            {
              bitsDeltaY = 0;
            }
          }
        }
        return UtilConstants.EmptyPoint;
      }
      else
      {
        return this.Find_PBits_Bits_Copy_3(p, camping_Start_Size, campingSize, roadmaskPBits, random);
      }
    }

    /// <summary>
    /// Draws a random column between pBits.X and UbX_Bits and scans left back to pBits.X in pBits'
    /// row, returning the first road cell met, the rightmost in that span; if pBits itself equals
    /// the mask the result is never EmptyPoint. Example: pBits (4,9) and draw 10 check columns 10
    /// down to 4 of row 9.
    /// </summary>
    Point Find_PBits_Bits_Copy_0(Point pBits, int roadmaskPBits, Random random)
    {
      int maxAX = random.Next(pBits.X, this.UbX_Bits + 1);
      int minAX = pBits.X;
      int aY = pBits.Y;
      for (int ax = maxAX; ax >= minAX; ax--)
      {
        if (this.Bits_Copy[ax, aY] == roadmaskPBits)
          return new Point(ax, aY);
      }

      return UtilConstants.EmptyPoint;
    }

    /// <summary>
    /// Walks from pBits through road cells: each pass tests the neighbours in the offset window and
    /// moves onto each match in turn, the position updating as it goes; passes repeat until one
    /// makes no move. With the windows built in Find_PBits_Bits_Copy_Old each axis never reverses,
    /// so the walk ends at the grid edge at the latest. Returns pBits when no neighbour matches.
    /// </summary>
    Point Find_PBits_Bits_Copy_2(Point pBits, int roadmaskPBits, int deltaX, int maxDeltaX, int deltaY, int maxDeltaY)
    {
      Point cPBits = UtilConstants.EmptyPoint;
      Point nPBits = pBits;
      while (nPBits != cPBits)
      {
        cPBits = nPBits;

        for (int ix = deltaX; ix <= maxDeltaX; ix++)
        {
          for (int iy = deltaY; iy <= maxDeltaY; iy++)
          {
            if (ix != 0 || iy != 0)
            {
              var bitsDeltaX = nPBits.X + ix;
              var bitsDeltaY = nPBits.Y + iy;
              if (bitsDeltaX >= 0 && bitsDeltaX <= this.UbX_Bits && bitsDeltaY >= 0 && bitsDeltaY <= this.UbY_Bits && this.Bits_Copy[bitsDeltaX, bitsDeltaY] == roadmaskPBits)
              {
                nPBits = new Point(bitsDeltaX, bitsDeltaY);
              }
            }
          }
        }
      }
      return nPBits;
    }

    /// <summary>
    /// Scans pBits' full row, then its full column, recording first and last cell of each bit-4 run
    /// in list 1 and of each exact road run in list 2; a run reaching the last cell records only
    /// its first. Returns the list-2 cell nearest any list-1 cell, first one on ties, or EmptyPoint
    /// if a list is empty. Example: road at x 3–5 and bit 4 at x 6–7 give (5,y), one step from
    /// (6,y).
    /// </summary>
    Point Find_PBits_Bits_Copy_2(Point pBits, int roadmaskPBits)
    {
      this.PBitsCloestList1.Clear();
      this.PBitsCloestList2.Clear();

      int aX_Bits = pBits.X;
      int aY_Bits = pBits.Y;

      bool valueFound = false;
      bool nonClearedFound = false;
      int mX_Bits = 0;

      for (mX_Bits = 0; mX_Bits <= this.UbX_Bits; mX_Bits++)
      {
        if ((this.Bits_Copy[mX_Bits, aY_Bits] & 4) == 4)
        {
          if (!valueFound)
          {
            valueFound = true;
            this.PBitsCloestList1.Add(new Point(mX_Bits, aY_Bits));
          }
        }
        else if (valueFound)
        {
          valueFound = false;
          this.PBitsCloestList1.Add(new Point(mX_Bits - 1, aY_Bits));
        }

        if (this.Bits_Copy[mX_Bits, aY_Bits] == roadmaskPBits)
        {
          if (!nonClearedFound)
          {
            nonClearedFound = true;
            this.PBitsCloestList2.Add(new Point(mX_Bits, aY_Bits));
          }
        }
        else if (nonClearedFound)
        {
          nonClearedFound = false;
          this.PBitsCloestList2.Add(new Point(mX_Bits - 1, aY_Bits));
        }
      }

      valueFound = false;
      nonClearedFound = false;
      int mY_Bits = 0;
      for (mY_Bits = 0; mY_Bits <= this.UbY_Bits; mY_Bits++)
      {
        if ((this.Bits_Copy[aX_Bits, mY_Bits] & 4) == 4)
        {
          if (!valueFound)
          {
            valueFound = true;
            this.PBitsCloestList1.Add(new Point(aX_Bits, mY_Bits));
          }
        }
        else if (valueFound)
        {
          valueFound = false;
          this.PBitsCloestList1.Add(new Point(aX_Bits, mY_Bits - 1));
        }

        if (this.Bits_Copy[aX_Bits, mY_Bits] == roadmaskPBits)
        {
          if (!nonClearedFound)
          {
            nonClearedFound = true;
            this.PBitsCloestList2.Add(new Point(aX_Bits, mY_Bits));
          }
        }
        else if (nonClearedFound)
        {
          nonClearedFound = false;
          this.PBitsCloestList2.Add(new Point(aX_Bits, mY_Bits - 1));
        }
      }

      Point closest = UtilConstants.EmptyPoint;
      double closest_Distance = double.MaxValue;
      int close2Count = this.PBitsCloestList2.Count;
      int close1Count = this.PBitsCloestList1.Count;
      for (int close2Index = 0; close2Index < close2Count; close2Index++)
      {
        var ptClose2 = this.PBitsCloestList2[close2Index];
        for (int close1Index = 0; close1Index < close1Count; close1Index++)
        {
          var ptClose1 = this.PBitsCloestList1[close1Index];
          double distance = UtilGraphics.CalcDistance(ptClose2, ptClose1);
          if (distance < closest_Distance)
          {
            closest = ptClose2;
            closest_Distance = distance;
          }
        }
      }
      return closest;
    }

    /// <summary>
    /// Searches pBits' row outward from a random column, one step left then one step right per
    /// round: a road cell met after a bit-4 cell on the same side is returned, and a bit-4 cell met
    /// after a road cell returns that side's latest road column. Otherwise it returns the first
    /// road column met, or int.MinValue if the row has none. Example: start 10, bit 4 at 8, road at
    /// 6 returns 6.
    /// </summary>
    int Find_PBits_Bits_Copy_2(Point pBits, int roadmaskPBits, Random random)
    {
      int startBitsDeltaX = random.Next(0, this.UbX_Bits + 1);
      int startPBitsY = pBits.Y;

      int firstRoadX = int.MinValue;
      int leftRoadX = int.MinValue;
      int rightRoadX = int.MinValue;
      int leftClearedX = int.MinValue;
      int rightClearedX = int.MinValue;
      // maxAX is the larger distance to either row end, so the rounds reach both ends.
      int xGapMax = this.UbX_Bits - startBitsDeltaX;
      int maxAX = startBitsDeltaX;
      if (xGapMax > maxAX)
        maxAX = xGapMax;

      for (int axDelta = 0; axDelta <= maxAX; axDelta++)
      {
        int aXLeft_Bits = startBitsDeltaX - axDelta;
        if (aXLeft_Bits >= 0)
        {
          // Left
          if (this.Bits_Copy[aXLeft_Bits, startPBitsY] == roadmaskPBits)
          {
            if (firstRoadX == int.MinValue)
            {
              firstRoadX = aXLeft_Bits;
            }
            if (leftClearedX != int.MinValue)
            {
              return aXLeft_Bits;
            }
            leftRoadX = aXLeft_Bits;
          }
          if ((this.Bits_Copy[aXLeft_Bits, startPBitsY] & 4) == 4)
          {
            if (leftRoadX != int.MinValue)
            {
              return leftRoadX;
            }
            leftClearedX = aXLeft_Bits;
          }
        }

        int aXRight_Bits = startBitsDeltaX + axDelta;

        if (aXRight_Bits <= this.UbX_Bits)
        {
          // Right
          if (this.Bits_Copy[aXRight_Bits, startPBitsY] == roadmaskPBits)
          {
            if (firstRoadX == int.MinValue)
            {
              firstRoadX = aXRight_Bits;
            }
            if (rightClearedX != int.MinValue)
            {
              return aXRight_Bits;
            }
            rightRoadX = aXRight_Bits;
          }
          if ((this.Bits_Copy[aXRight_Bits, startPBitsY] & 4) == 4)
          {
            if (rightRoadX != int.MinValue)
            {
              return rightRoadX;
            }
            rightClearedX = aXRight_Bits;
          }
        }
      }
      return firstRoadX;
    }

    /// <summary>
    /// Converts map point pBits to bits coordinates and builds a ring one cell outside the
    /// camping-start footprint (centred on the point's x, bottom row on its y), then tries up to
    /// all four sides from a random one, wrapping, and returns the first road cell found or
    /// EmptyPoint. Example: point (20,30) and 4×3 give a ring over columns 17–22 and rows 27–31.
    /// </summary>
    Point Find_PBits_Bits_Copy_3(Point pBits, Size camping_Start_Size, Size campingSize, int roadmaskPBits, Random random)
    {
      var pNew = UtilGraphics.TranslatePoint(pBits, this.PTranslation_CopyToOrig);
      pNew = UtilGraphics.TranslatePoint(pNew, this.PTranslation_MapToBits);
      var campingCenterRectNew = new Rectangle(pNew.X - camping_Start_Size.Width / 2 - 1, pNew.Y - (camping_Start_Size.Height - 1) - 1, camping_Start_Size.Width + 2, camping_Start_Size.Height + 2);

      int startSide = random.Next(0, 4);
      int i = 0;
      Point result = UtilConstants.EmptyPoint;
      while (i < 4 && result == UtilConstants.EmptyPoint)
      {
        switch (startSide)
        {
          // Sides run top left to right, right top to bottom, bottom right to left, left bottom to
          // top; neighbouring sides share their corner cell.
          case 0: result = this.Find_PBits_Bits_Copy_3(new Point(campingCenterRectNew.Left, campingCenterRectNew.Top), new Point(campingCenterRectNew.Right - 1, campingCenterRectNew.Top), roadmaskPBits, random); break;
          case 1: result = this.Find_PBits_Bits_Copy_3(new Point(campingCenterRectNew.Right - 1, campingCenterRectNew.Top), new Point(campingCenterRectNew.Right - 1, campingCenterRectNew.Bottom - 1), roadmaskPBits, random); break;
          case 2: result = this.Find_PBits_Bits_Copy_3(new Point(campingCenterRectNew.Right - 1, campingCenterRectNew.Bottom - 1), new Point(campingCenterRectNew.Left, campingCenterRectNew.Bottom - 1), roadmaskPBits, random); break;
          case 3: result = this.Find_PBits_Bits_Copy_3(new Point(campingCenterRectNew.Left, campingCenterRectNew.Bottom - 1), new Point(campingCenterRectNew.Left, campingCenterRectNew.Top), roadmaskPBits, random); break;
        }
        i++;
        startSide++;
        if (startSide == 4)
        {
          startSide = 0;
        }
      }
      return result;
    }

    /// <summary>
    /// Rasterises the segment and checks each point once, starting at a random index and wrapping,
    /// returning the first in-grid point whose Bits_Copy value equals the mask; off-grid points are
    /// skipped and EmptyPoint is returned when none match.
    /// </summary>
    Point Find_PBits_Bits_Copy_3(Point startPBits, Point endPBits, int roadmaskPBits, Random random)
    {
      var points = UtilGraphics.DrawLine(startPBits, endPBits);
      var index = random.Next(0, points.Length);
      for (int ipString = 0; ipString < points.Length; ipString++)
      {
        var bitsDeltaX = points[index].X;
        var bitsDeltaY = points[index].Y;
        if (bitsDeltaX >= 0 && bitsDeltaX <= this.UbX_Bits && bitsDeltaY >= 0 && bitsDeltaY <= this.UbY_Bits && this.Bits_Copy[bitsDeltaX, bitsDeltaY] == roadmaskPBits)
        {
          return new Point(bitsDeltaX, bitsDeltaY);
        }

        index++;
        if (index == points.Length)
        {
          index = 0;
        }
      }

      return UtilConstants.EmptyPoint;
    }
  }
}
