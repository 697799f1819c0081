/*
 * Reshapes the open curves of a generated map. CalculatePointMargins first measures how much room
 * each closed-curve point has. PrepareCurve then fixes and records each curve's direction of
 * travel. AdjustCurve builds a quad around every segment from those margins and replaces runs of
 * segments with shapes from an adjustment source, warped into the quads. ReplacePoints stores the
 * result, rebuilds the Lijnstuk objects on the client and invalidates the closed curves. One
 * shared Matrix and one shared GraphicsPath are reset and reused for every rotation and warp, and
 * ClampToBottom runs before each store to PointsManual.
 */
using KMGKDOEAMIGHCJAFBDAOALPCGEODKMFAMIEP;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

using Belmebex.GlobalUtil;
using Belmebex.Map;
using Belmebex.Map.MapStructures.OCS;
using KKCECEKAFLBKJMHCONCDPDCGAOHEIIPBFEFG;

namespace Belmebex.Map.MapCreation
{
    internal partial class MapGenerator
    {
        /// <summary>
        /// Returns one segment per consecutive point pair, walked from start to end. Edge-to-edge
        /// pairs are only flagged. Every other pair gets four corners, two on each side of its end
        /// points, placed margin units away.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ADKLMCDHGBLKBCNJPGEEHENIODBABJHDDPOB[] BuildSegments(OpenCurve curve, FastArrayList_Point points, int start, int end, int step)
        {
            // The loop visits count - 1 pairs in either direction, so every slot is filled and
            // segment 0 always starts at points[start].
            ADKLMCDHGBLKBCNJPGEEHENIODBABJHDDPOB[] segments = new ADKLMCDHGBLKBCNJPGEEHENIODBABJHDDPOB[points.Count - 1];

            Point first = points[start];
            Point last = points[end];

            int segmentIndex = 0;

            for(int index = start; index != end; index += step)
            {
                segments[segmentIndex] = new ADKLMCDHGBLKBCNJPGEEHENIODBABJHDDPOB();
                ADKLMCDHGBLKBCNJPGEEHENIODBABJHDDPOB segment = segments[segmentIndex];

                Point from = points[index];
                Point to = points[index + step];

                // The half-width of the quad at each end is the point's entry from
                // CalculatePointMargins, or KIIFEDLAKANEKKDLFAIMJGNBJNHGGLIAHOPD when the point
                // has no entry.
                int fromMargin = KIIFEDLAKANEKKDLFAIMJGNBJNHGGLIAHOPD;
                if(ALIBIDOBJFEGPFKDMMFJIEGLPIPHFCAKEIAA.ContainsKey(from))
                    fromMargin = ALIBIDOBJFEGPFKDMMFJIEGLPIPHFCAKEIAA[from];

                int toMargin = KIIFEDLAKANEKKDLFAIMJGNBJNHGGLIAHOPD;
                if(ALIBIDOBJFEGPFKDMMFJIEGLPIPHFCAKEIAA.ContainsKey(to))
                    toMargin = ALIBIDOBJFEGPFKDMMFJIEGLPIPHFCAKEIAA[to];

                segment.FJHPIFDAAJDIBAFKHKCFHBEHPLEGHDMPCDOD = from;
                segment.GOEDNEMANGLHLIBBDEFHNAOGEIFNEMFGJNDI = to;

                // Segments joining two edge points get no quad, and AdjustCurve copies them
                // through unchanged.
                if(EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer.IsOnEdge(from) && EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer.IsOnEdge(to))
                {
                    segment.NFDPEEADJDAAHFGMEMKINCFJOHKMNGJOHPGE = true;
                    segmentIndex++;
                }
                else
                {
                    int dx = to.X - from.X;

                    // Only open curves mark their end segments; these flag pairs are later passed
                    // to the shape source together with each shape.
                    if(!curve.IsClosed)
                    {
                        if(from == first)
                        {
                            segment.AFEIPLLALKELMOCMIAONGDHGLHHBJKCOANML = true;
                            segment.HMPBDCPDKHCMNKBLCPIMKFKCDAEBHMDPABKA = true;
                        }

                        if(to == last)
                        {
                            segment.DOKEOCMOMHMJMGHMGCEMCIAJLHPFFBIINCKA = true;
                            segment.HOOCODOOIINOCALEIJDACNFMLAEGLMHLGOMJ = true;
                        }
                    }

                    Point fromSideA = UtilConstants.EmptyPoint;
                    Point toSideA = UtilConstants.EmptyPoint;
                    Point fromSideB = UtilConstants.EmptyPoint;
                    Point toSideB = UtilConstants.EmptyPoint;

                    // The first point has no predecessor, so its corners sit straight above and
                    // below it. For from (10, 20), margin 5 and dx >= 0, side A is (10, 15) and
                    // side B is (10, 25). For dx < 0 the two swap, so A stays on the same side of
                    // the direction of travel.
                    if(from == first)
                    {
                        if(dx >= 0)
                        {
                            fromSideA = new Point(from.X, from.Y - fromMargin);
                            fromSideB = new Point(from.X, from.Y + fromMargin);
                        }
                        else if(dx < 0)
                        {
                            fromSideA = new Point(from.X, from.Y + fromMargin);
                            fromSideB = new Point(from.X, from.Y - fromMargin);
                        }
                    }
                    else
                    {
                        // Elsewhere the corner lies on the bisector of the bend. A point margin
                        // units toward the previous point is rotated by half the clockwise angle
                        // to the next point. Negative angles are wrapped first, so -90 becomes 270
                        // and turns by 135 rather than -45.
                        float fromAngle = UtilGraphics.CalcAngleDegrees_ClockWise_FromP0P1_ToP0P2(from, points[index - step], to);
                        if(fromAngle < 0)
                            fromAngle += 360;

                        Point[] fromRotated = new Point[] { UtilGraphics.GetPointOnLine(from, points[index - step], fromMargin) };

                        LANCIAINGEDBEFLGOOKHKGCBAFOCHKADMBJP.Reset();
                        LANCIAINGEDBEFLGOOKHKGCBAFOCHKADMBJP.RotateAt(fromAngle / 2, new PointF(from.X, from.Y));
                        LANCIAINGEDBEFLGOOKHKGCBAFOCHKADMBJP.TransformPoints(fromRotated);

                        fromSideA = fromRotated[0];

                        // After the reset, a 180 degree turn about from carries side A's point to
                        // the opposite side at the same distance, giving side B.
                        LANCIAINGEDBEFLGOOKHKGCBAFOCHKADMBJP.Reset();
                        LANCIAINGEDBEFLGOOKHKGCBAFOCHKADMBJP.RotateAt(180, new PointF(from.X, from.Y), MatrixOrder.Append);
                        LANCIAINGEDBEFLGOOKHKGCBAFOCHKADMBJP.TransformPoints(fromRotated);

                        fromSideB = fromRotated[0];
                    }

                    if(to == last)
                    {
                        if(dx >= 0)
                        {
                            toSideA = new Point(to.X, to.Y - toMargin);
                            toSideB = new Point(to.X, to.Y + toMargin);
                        }
                        else if(dx < 0)
                        {
                            toSideA = new Point(to.X, to.Y + toMargin);
                            toSideB = new Point(to.X, to.Y - toMargin);
                        }
                    }
                    else
                    {
                        // Same bisector construction at to. points[index + step * 2] is only read
                        // when to differs from last, so a point after to exists.
                        float toAngle = UtilGraphics.CalcAngleDegrees_ClockWise_FromP0P1_ToP0P2(to, from, points[index + step * 2]);
                        if(toAngle < 0)
                            toAngle += 360;

                        Point[] toRotated = new Point[] { UtilGraphics.GetPointOnLine(to, from, toMargin) };

                        LANCIAINGEDBEFLGOOKHKGCBAFOCHKADMBJP.Reset();
                        LANCIAINGEDBEFLGOOKHKGCBAFOCHKADMBJP.RotateAt(toAngle / 2, new PointF(to.X, to.Y));
                        LANCIAINGEDBEFLGOOKHKGCBAFOCHKADMBJP.TransformPoints(toRotated);

                        toSideA = toRotated[0];

                        LANCIAINGEDBEFLGOOKHKGCBAFOCHKADMBJP.Reset();
                        LANCIAINGEDBEFLGOOKHKGCBAFOCHKADMBJP.RotateAt(180, new PointF(to.X, to.Y), MatrixOrder.Append);
                        LANCIAINGEDBEFLGOOKHKGCBAFOCHKADMBJP.TransformPoints(toRotated);

                        toSideB = toRotated[0];
                    }

                    // Each corner is pulled 1 unit toward its partner on the same side. toSideA is
                    // measured from the already moved fromSideA, and B likewise.
                    fromSideA = UtilGraphics.GetPointOnLine(fromSideA, toSideA, 1);
                    toSideA = UtilGraphics.GetPointOnLine(toSideA, fromSideA, 1);

                    fromSideB = UtilGraphics.GetPointOnLine(fromSideB, toSideB, 1);
                    toSideB = UtilGraphics.GetPointOnLine(toSideB, fromSideB, 1);

                    // The order from A, to A, from B, to B matches the upper-left, upper-right,
                    // lower-left, lower-right order GraphicsPath.Warp expects. Side A therefore
                    // becomes the top edge of the warped shape's rectangle.
                    segment.ACFPLIDCDFBNOCJEHGKPFNEAHIMHPNCHGIKC = new PointF[] { new PointF(fromSideA.X, fromSideA.Y), new PointF(toSideA.X, toSideA.Y), new PointF(fromSideB.X, fromSideB.Y), new PointF(toSideB.X, toSideB.Y) };

                    segmentIndex++;
                }
            }

            return segments;
        }

        /// <summary>
        /// Curves of any type other than Kust always get a dynamic OpenCurves source, with its
        /// subgroup drawn by Next(2, 5). Kust curves get a dynamic source with a subgroup from
        /// Next(2, 4) when forceDynamic is set or Next(0, 5) returns 0, 1 or 2. Otherwise a random
        /// map structure is cast to Map_Adjustment_Source, which throws InvalidCastException for
        /// any other kind of structure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Adjustment_Source PickAdjustmentSource(OpenCurve curve, bool forceDynamic)
        {
            if(curve.Type != OpenCurveType.Kust)
            {
                int subGroup = DIFGPOPFMIBMPMBICKPJIMMGKNDFBBDGBNMD.Next(2, 5);
                Adjustment_Source_Dynamic.SubGroupType subGroupType = (Adjustment_Source_Dynamic.SubGroupType)subGroup;
                return EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.BLCMKDNFFHJCJAENEBBFFJIKBNBBFJGDFKGG(Adjustment_Source_Dynamic.MainGroupType.OpenCurves, subGroupType);
            }
            else
            {
                if(forceDynamic == true || DIFGPOPFMIBMPMBICKPJIMMGKNDFBBDGBNMD.Next(0, 5) < 3)
                {
                    int coastSubGroup = DIFGPOPFMIBMPMBICKPJIMMGKNDFBBDGBNMD.Next(2, 4);
                    Adjustment_Source_Dynamic.SubGroupType coastSubGroupType = (Adjustment_Source_Dynamic.SubGroupType)coastSubGroup;
                    return EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.BLCMKDNFFHJCJAENEBBFFJIKBNBBFJGDFKGG(Adjustment_Source_Dynamic.MainGroupType.OpenCurves, coastSubGroupType);
                }
                else
                {
                    int structureIndex = DIFGPOPFMIBMPMBICKPJIMMGKNDFBBDGBNMD.Next(0, DHGEILDAHEBHGDADCAJKNKKMPEKECOEKCBEO.PFBBEHGPKCCDOPIOJNLNIHGJGCCFPNNOGGGH().GetCountMapStructures());
                    Map_Adjustment_Source structure = (Map_Adjustment_Source)DHGEILDAHEBHGDADCAJKNKKMPEKECOEKCBEO.PFBBEHGPKCCDOPIOJNLNIHGJGCCFPNNOGGGH().GetMapStructure(structureIndex);

                    return structure.Adjustment_Source;
                }
            }
        }

        /// <summary>
        /// The old Lijnstuk objects are detached and removed. New ones are built only in the client
        /// environment. The points are then clamped and stored, and each closed curve using this
        /// curve is invalidated so it reflects the new geometry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReplacePoints(OpenCurve curve, FastArrayList_Point points)
        {
            // The loop detaches every piece from the curve, so it walks a copy rather than the
            // curve's own collection.
            ArrayList lijnstukken = new ArrayList(curve.Lijnstukken);
            foreach(Lijnstuk lijnstuk in lijnstukken)
            {
                curve.GLGAONEHHGEOMLMCCJBADBMNLHEBFPPIECCC(lijnstuk);
                lijnstuk.OpenCurve_Internal = null;
                lijnstuk.Remove();
            }

            // One Lijnstuk per consecutive pair, each with a fresh index from the container's
            // generator; 5 points give 4 pieces.
            if(UtilEnvironment.GetEnvironmentType() == EnvironmentType.Client)
            {
                int count = points.Count;
                for(int i = 0; i < count - 1; i++)
                {
                    Lijnstuk newLijnstuk = new Lijnstuk(EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer.IndexGenerator.RequestIndex(typeof(Lijnstuk)), points[i], points[i + 1], EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer);
                    curve.AddLijnstuk(newLijnstuk);
                    newLijnstuk.OpenCurve_Internal = curve;
                }
            }

            ClampToBottom(points);
            curve.PointsManual = points;

            foreach(ClosedCurve closedCurve in curve.ClosedCurves)
                closedCurve.Invalidate();
        }

        /// <summary>
        /// For each closed curve, pools the points of all its open curves. Each point gets half the
        /// per-axis distance, less 1, to its nearest different point, but only when that is below
        /// KIIFEDLAKANEKKDLFAIMJGNBJNHGGLIAHOPD. Example: (0, 0) against (7, 3) gives dx 6, dy 2,
        /// distance 6, margin 3. Horizontally adjacent points give margin 0. Every pair is
        /// compared, so the cost grows with the square of the point count.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CalculatePointMargins()
        {
            // Both dictionaries start empty on every call. A point that never beats the default
            // gets no entry, and BuildSegments then uses the default.
            JLANJCOPFDPPGNHNENEAHDOEENLLMLPMCGOE = new Dictionary<ClosedCurve, int>();
            ALIBIDOBJFEGPFKDMMFJIEGLPIPHFCAKEIAA = new Dictionary<Point, int>();

            FastArrayList_Point points = new FastArrayList_Point(50, -1, -1, false);
            foreach(ClosedCurve closedCurve in EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.MapObjectContainer.PCABOLPDMCEFDPILHMEBPMMBCEEKMALPELFC())
            {
                // One list is reused for every closed curve, so it is emptied first.
                points.Clear();

                foreach(OpenCurve openCurve in closedCurve.OpenCurves)
                    points.Add(openCurve.PointsManual);

                int count = points.Count;
                Point[] array = points.ToArray(true);

                for(int i = 0; i < count; i++)
                {
                    int margin = KIIFEDLAKANEKKDLFAIMJGNBJNHGGLIAHOPD;
                    for(int j = 0; j < count; j++)
                    {
                        int dx = Math.Abs(array[i].X - array[j].X) - 1;
                        int dy = Math.Abs(array[i].Y - array[j].Y) - 1;

                        int distance = dx > dy ? dx : dy;

                        // Identical points, such as an endpoint shared by two open curves, are
                        // skipped. Integer division rounds down, so distance 5 gives margin 2.
                        if(distance / 2 < margin && array[i] != array[j])
                        {
                            margin = distance / 2;

                            if(ALIBIDOBJFEGPFKDMMFJIEGLPIPHFCAKEIAA.ContainsKey(array[i]))
                                ALIBIDOBJFEGPFKDMMFJIEGLPIPHFCAKEIAA[array[i]] = margin;
                            else
                                ALIBIDOBJFEGPFKDMMFJIEGLPIPHFCAKEIAA.Add(array[i], margin);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the smallest JLANJCOPFDPPGNHNENEAHDOEENLLMLPMCGOE value among the curve's closed
        /// curves, or the default when it has none. The indexer throws KeyNotFoundException for a
        /// closed curve with no entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetMinimumMargin(OpenCurve curve)
        {
            int margin = KIIFEDLAKANEKKDLFAIMJGNBJNHGGLIAHOPD;

            foreach(ClosedCurve closedCurve in curve.ClosedCurves)
                if(JLANJCOPFDPPGNHNENEAHDOEENLLMLPMCGOE[closedCurve] < margin)
                    margin = JLANJCOPFDPPGNHNENEAHDOEENLLMLPMCGOE[closedCurve];

            return margin;
        }

        /// <summary>
        /// Chooses the direction of travel: forward when HKKGKMAHBPAEEHBOBGIGIMKCPIAKOFOHBFNO
        /// returns true, else from the last point back to the first. The choice is recorded for
        /// AdjustCurve. Dictionary.Add throws on a curve already recorded, so each curve is
        /// prepared once per lifetime of that dictionary.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PrepareCurve(OpenCurve curve)
        {
            FastArrayList_Point points = curve.PointsManual;
            int count = points.Count;

            int start = 0;
            int end = count - 1;
            int step = 1;

            if(HKKGKMAHBPAEEHBOBGIGIMKCPIAKOFOHBFNO(curve))
                CIBIEHDJKJOBFCJMPLMDGDIJHKEGMKKDJIFI.Add(curve, true);
            else
            {
                start = count - 1;
                end = 0;
                step = -1;

                CIBIEHDJKJOBFCJMPLMDGDIJHKEGMKKDJIFI.Add(curve, false);
            }

            // This call may change the list's length, so the indices below are refreshed against
            // the new count.
            ODDKMGOPDBLHIDBFHENLMNFBHFGEHHHBPBPK(points, start, end, step);

            count = points.Count;
            if(step == 1)
                end = count - 1;
            else
                start = count - 1;

            ClampToBottom(points);
            curve.PointsManual = points;
        }

        /// <summary>
        /// Rebuilds the curve's points in its recorded direction and stores them through
        /// ReplacePoints. PrepareCurve must have run on the curve, and CalculatePointMargins must
        /// have created the margin dictionary that BuildSegments reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AdjustCurve(OpenCurve curve)
        {
            FastArrayList_Point points = curve.PointsManual;
            int count = points.Count;

            int start = 0;
            int end = count - 1;
            int step = 1;

            // The indexer throws KeyNotFoundException if PrepareCurve never recorded this curve.
            if(!CIBIEHDJKJOBFCJMPLMDGDIJHKEGMKKDJIFI[curve])
            {
                start = count - 1;
                end = 0;
                step = -1;
            }

            Point first = points[start];
            Point last = points[end];

            ADKLMCDHGBLKBCNJPGEEHENIODBABJHDDPOB[] segments = BuildSegments(curve, points, start, end, step);
            FastArrayList_Point result = new FastArrayList_Point(count, -1, -1, true);

            {
                for(int index = 0; index < segments.Length;)
                {
                    if(segments[index].NFDPEEADJDAAHFGMEMKINCFJOHKMNGJOHPGE)
                    {
                        // A segment's start point is skipped when it equals the last point in
                        // result, so joined segments do not repeat their shared point.
                        if(result.Count == 0 || result[result.Count - 1] != segments[index].FJHPIFDAAJDIBAFKHKCFHBEHPLEGHDMPCDOD)
                            result.Add(segments[index].FJHPIFDAAJDIBAFKHKCFHBEHPLEGHDMPCDOD);

                        result.Add(segments[index].GOEDNEMANGLHLIBBDEFHNAOGEIFNEMFGJNDI);

                        index++;
                        continue;
                    }

                    // lastFree becomes the last segment before the next edge segment or the
                    // array's end. For edge, free, free, free, edge with index 1, it becomes 3.
                    int lastFree = index;

                    for(int j = index + 1; j < segments.Length; j++)
                    {
                        if(segments[j].NFDPEEADJDAAHFGMEMKINCFJOHKMNGJOHPGE)
                            break;
                        else
                            lastFree = j;
                    }

                    Adjustment_Source source = PickAdjustmentSource(curve, true);

                    int firstShape = int.MinValue;
                    int lastShape = int.MinValue;

                    Shape_Source_OC shapeSource = null;
                    List<Shape_Source_CC> closedShapes = null;

                    // Passes a random start below the source's
                    // DJCDGBDGECFIMHHKNKBEOAFFKBCOAGNNEJJD() count, the first segment's flag, and
                    // lastFree - index. When the final segment's flag is set it also passes the
                    // distance to the final segment, otherwise int.MinValue. On success firstShape
                    // and lastShape give an inclusive shape range laid one per segment from index
                    // on.
                    bool found = source.GetShapes(DIFGPOPFMIBMPMBICKPJIMMGKNDFBBDGBNMD.Next(0, source.DJCDGBDGECFIMHHKNKBEOAFFKBCOAGNNEJJD()), segments[index].AALODOFFMCHICDBHDKDBAFJDGDFOPIAMEIEH(), lastFree - index, segments[segments.Length - 1].AALODOFFMCHICDBHDKDBAFJDGDFOPIAMEIEH() ? segments.Length - 1 - index : int.MinValue, out firstShape, out lastShape, out shapeSource, out closedShapes);

                    // The one retry asks a freshly picked source.
                    if(!found)
                    {
                        source = PickAdjustmentSource(curve, true);
                        found = source.GetShapes(DIFGPOPFMIBMPMBICKPJIMMGKNDFBBDGBNMD.Next(0, source.DJCDGBDGECFIMHHKNKBEOAFFKBCOAGNNEJJD()), segments[index].AALODOFFMCHICDBHDKDBAFJDGDFOPIAMEIEH(), lastFree - index, segments[segments.Length - 1].AALODOFFMCHICDBHDKDBAFJDGDFOPIAMEIEH() ? segments.Length - 1 - index : int.MinValue, out firstShape, out lastShape, out shapeSource, out closedShapes);
                    }

                    // If no shapes were found, the whole run is copied straight, with the same
                    // duplicate check as edge segments, and the loop resumes at lastFree + 1.
                    if(!found)
                    {
                        for(; index <= lastFree; index++)
                        {
                            if(result.Count == 0 || result[result.Count - 1] != segments[index].FJHPIFDAAJDIBAFKHKCFHBEHPLEGHDMPCDOD)
                                result.Add(segments[index].FJHPIFDAAJDIBAFKHKCFHBEHPLEGHDMPCDOD);

                            result.Add(segments[index].GOEDNEMANGLHLIBBDEFHNAOGEIFNEMFGJNDI);
                        }

                        continue;
                    }

                    // shapePointIndex tracks the position in the source's points.
                    // JBOBFEHGEOLACKGPKJHAIJAKOPJGAGDPKLGI returns it updated through out, and it
                    // picks the next shape.
                    int shapePointIndex = shapeSource.JNNNCMOAIAKFBFIOFMHNBKDAMKOJIOKAIPHB()[firstShape];

                    // The loop runs while shapeIndex stays inside firstShape..lastShape;
                    // int.MinValue or any index outside that range ends it.
                    for(int shapeIndex = firstShape; shapeIndex >= firstShape && shapeIndex <= lastShape; )
                    {
                        // Shape k of the range goes on segment index + k; with index 10,
                        // firstShape 4 and shapeIndex 6 that is segment 12.
                        int segmentIndex = index + (shapeIndex - firstShape);

                        List<Point> shapePoints = shapeSource.JBOBFEHGEOLACKGPKJHAIJAKOPJGAGDPKLGI(shapePointIndex, segments[segmentIndex].HMPBDCPDKHCMNKBLCPIMKFKCDAEBHMDPABKA, segments[segmentIndex].AFEIPLLALKELMOCMIAONGDHGLHHBJKCOANML, segments[segmentIndex].HOOCODOOIINOCALEIJDACNFMLAEGLMHLGOMJ, segments[segmentIndex].DOKEOCMOMHMJMGHMGCEMCIAJLHPFFBIINCKA, out shapePointIndex);

                        Rectangle rect = source.Rects_LSS[shapeIndex];

                        // Keeps at least two points for AddLines: an empty shape becomes its
                        // rectangle's centre, and a single point is doubled into a zero-length
                        // line.
                        if(shapePoints.Count < 2)
                        {
                            if(shapePoints.Count == 0)
                                shapePoints.Add(new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2));

                            shapePoints.Add(shapePoints[0]);
                        }

                        OFPOHOAOKLLOMAALCAIANCBKMGJKPJIDGMKC.Reset();
                        OFPOHOAOKLLOMAALCAIANCBKMGJKPJIDGMKC.AddLines(shapePoints.ToArray());

                        LANCIAINGEDBEFLGOOKHKGCBAFOCHKADMBJP.Reset();
                        // Maps the shape's rectangle onto the segment's quad with bilinear warping
                        // and flatness 0.5, using the freshly reset matrix as identity.
                        OFPOHOAOKLLOMAALCAIANCBKMGJKPJIDGMKC.Warp(segments[segmentIndex].ACFPLIDCDFBNOCJEHGKPFNEAHIMHPNCHGIKC, new RectangleF(rect.X, rect.Y, rect.Width, rect.Height), LANCIAINGEDBEFLGOOKHKGCBAFOCHKADMBJP, WarpMode.Bilinear, 0.5f);

                        int startIndex = 0;

                        for(int k = 0; k < OFPOHOAOKLLOMAALCAIANCBKMGJKPJIDGMKC.PointCount; k++)
                        {
                            Point point = Point.Round(OFPOHOAOKLLOMAALCAIANCBKMGJKPJIDGMKC.PathPoints[k]);
                            bool isNew = true;

                            // startIndex stays 0, so each warped point is checked against the
                            // whole result and dropped if it lies under 1 unit from any kept
                            // point.
                            for(int m = startIndex; m < result.Count; m++)
                                if(UtilGraphics.CalcDistance(result[m], point) < 1)
                                {
                                    isNew = false;
                                    break;
                                }

                            if(isNew)
                                result.Add(point);
                        }

                        // int.MinValue from the shape source ends the run. Otherwise the next
                        // shape is looked up from the X of the shape point now reached.
                        if(shapePointIndex == int.MinValue)
                            shapeIndex = int.MinValue;
                        else
                            shapeIndex = source.JDNBOGKMDGGFANPEBENOFCKICJDIDOMBJCJJ(shapeSource.Points[shapePointIndex].X);
                    }

                    // Skips the segments the shapes covered; shapes 2 to 4 advance index by 3. Any
                    // later segments of the run form a new run on the next pass.
                    index += lastShape - firstShape + 1;
                }

                // A closed curve must end where it begins. Its first point is appended when
                // missing, and the point before it is dropped when under 1 unit away.
                if(curve.IsClosed)
                {
                    if(result[0] != result[result.Count - 1])
                    {
                        result.Add(result[0]);

                        if(UtilGraphics.CalcDistance(result[result.Count - 2], result[result.Count - 1]) < 1)
                            result.RemoveAt(result.Count - 2);
                    }
                }
                else
                {
                    // Open curves keep their exact end points. first and last are restored if the
                    // shapes moved them, and a neighbour within 1 unit is dropped.
                    if(result[0] != first)
                    {
                        result.InsertAt(0, first);

                        if(UtilGraphics.CalcDistance(result[1], first) < 1)
                            result.RemoveAt(1);
                    }

                    if(result[result.Count - 1] != last)
                    {
                        result.Add(last);

                        if(UtilGraphics.CalcDistance(result[result.Count - 2], last) < 1)
                            result.RemoveAt(result.Count - 2);
                    }
                }

                ReplacePoints(curve, result);
            }
        }

        /// <summary>
        /// Caps every Y at PixelBounds.Bottom - 1, the last row inside a Rectangle whose Bottom is
        /// exclusive. With Bottom 600, Y 612 becomes 599. X and the top edge are left untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClampToBottom(FastArrayList_Point points)
        {
            int maxY = EOCBMABNHHLEINNKPNODCDIJEMPHNLLNPMBF.PixelBounds.Bottom - 1;

            // Writes go straight into the backing array, and only the first Count entries are
            // touched. Assigning .Y works on an array element even though Point is a struct.
            Point[] array = points.Array;
            for(int count = points.Count, i = 0; i < count; i++)
                if(array[i].Y > maxY)
                    array[i].Y = maxY;
        }
    }
}
