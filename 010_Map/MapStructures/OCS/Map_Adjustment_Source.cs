/*
 * A map that owns an Adjustment_Source sized to its pixel bounds and fills it when the map is
 * finalised. FinalizeMap first runs the base finalisation, then joins connected line pieces
 * (Lijnstuk) into one new open curve. It then sets the source's open-curve shape from an open
 * curve with no closed curve, and collects a closed-curve shape for each closed curve bordered by
 * exactly one open curve. Finally it removes the open curves that have no closed curve. Setting
 * Count_LSS replaces the Adjustment_Source, which drops any shapes set on the old one.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Belmebex.Map.MapStructures.OCS
{
    [Serializable]
    public class Map_Adjustment_Source : Map
    {
        private int _count_LSS;
        private Adjustment_Source _adjustment_Source;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Map_Adjustment_Source(Point pix1, Point pix2, int count_LSS) : base(pix1, pix2, false, null)
        {
            Count_LSS = count_LSS;
        }

        public int Count_LSS
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _count_LSS; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _count_LSS = value;
                // Rectangle.Bottom is exclusive, so Bottom-1 is the last pixel row inside the
                // bounds.
                _adjustment_Source = new Adjustment_Source(_count_LSS, PixelBounds.Width, PixelBounds.Top, PixelBounds.Bottom - 1);
            }
        }

        public Adjustment_Source Adjustment_Source
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _adjustment_Source; }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveOpenCurvesWithoutClosedCurve()
        {
            // Loops over a copy, so curves can be removed inside the loop without enumerating the
            // container's own collection.
            ArrayList list = new ArrayList(MapObjectContainer.GetAllOpenCurves());
            foreach (OpenCurve oc in list)
            {
                if (oc.ClosedCurves.Count <= 0)
                {
                    foreach (Lijnstuk item in oc.Lijnstukken)
                    {
                        // Each piece is detached from the curve before the curve is removed.
                        item.OpenCurve_Internal = null;
                    }
                    oc.Remove();
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private OpenCurve CreateOpenCurve()
        {
            OpenCurveCreation occ = CreateOpenCurveCreation();
            // Null when every piece already belongs to an open curve.
            if (occ == null) return null;

            OpenCurve result = new OpenCurve(MapObjectContainer.IndexGenerator.RequestIndex(typeof(OpenCurve)), MapObjectContainer, CreatedByType.Code_Initial, this);
            foreach (Lijnstuk ls in occ.Lijnstukken)
            {
                result.AddLijnstuk(ls);
                // Links both ways: the curve lists the piece and the piece points back to the
                // curve.
                ls.OpenCurve_Internal = result;
            }
            return result;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private OpenCurveCreation CreateOpenCurveCreation()
        {
            // Starts from the first piece with no open curve and grows the chain from it.
            Lijnstuk startLijnstuk = null;
            foreach (Lijnstuk ls in MapObjectContainer.GetAllLijnstukken())
            {
                if (ls.OpenCurve == null)
                {
                    startLijnstuk = ls;
                    break;
                }
            }
            if (startLijnstuk == null) return null;
            OpenCurveCreation occ = new OpenCurveCreation(MapObjectContainer.IndexGenerator.RequestIndex(typeof(OpenCurveCreation)), MapObjectContainer);

            Type t = startLijnstuk.GetType();
            occ.AddLijnstuk(startLijnstuk);

            // Walks outward from each manual point of the start piece in turn, so both ends of the
            // chain are followed.
            for (int p = 0; p < startLijnstuk.PointsManualLength(); p++)
            {
                var point = startLijnstuk.GetPointManual(p);
                bool foundNext = false;
                while (!foundNext)
                {
                    // Pieces of the start piece's type that meet at the current point.
                    var possibleLijnstukken = MapObjectContainer.GetLijnstukHinges(point, t, true);
                    switch (possibleLijnstukken.Count)
                    {
                        case 0: throw new Exception("OpenCurveCreation.Create error");
                        // Only the piece already reached meets here, so this end of the chain is
                        // done.
                        case 1: foundNext = true; break;
                        case 2:
                            if (occ.ContainsLijnstuk((LijnstukOpenCurve)possibleLijnstukken[0]) && occ.ContainsLijnstuk((LijnstukOpenCurve)possibleLijnstukken[1]))
                            {
                                // Both pieces at this point are already in the chain, so the chain
                                // has closed on itself and is returned at once.
                                return occ;
                            }
                            int i = 0;
                            while (i < possibleLijnstukken.Count)
                            {
                                if (occ.ContainsLijnstuk((LijnstukOpenCurve)possibleLijnstukken[i]))
                                {
                                    possibleLijnstukken.RemoveAt(i);
                                    continue;
                                }
                                if (((LijnstukOpenCurve)possibleLijnstukken[i]).OpenCurve != null)
                                {
                                    // A neighbour that already belongs to another open curve stops
                                    // the build with an exception.
                                    throw new Exception("OpenCurveCreation.Create error");
                                }
                                i++;
                            }
                            switch (possibleLijnstukken.Count)
                            {
                                case 0: throw new Exception("OpenCurveCreation.Create error");
                                case 1:
                                    LijnstukOpenCurve current = (LijnstukOpenCurve)possibleLijnstukken[0];
                                    occ.AddLijnstuk(current);
                                    // Moves on to the far end of the new piece, whichever of its
                                    // points 0 and 1 is not the current point.
                                    point = current.GetPointManual(0) == point ? current.GetPointManual(1) : current.GetPointManual(0);
                                    break;
                                case 2: throw new Exception("OpenCurveCreation.Create error");
                            }
                            break;
                        case 3: throw new Exception("OpenCurveCreation.Create error");
                    }
                }
            }
            return occ;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private OpenCurve GetOpenCurveWithoutClosedCurve()
        {
            foreach (OpenCurve oc in MapObjectContainer.GetAllOpenCurves())
            {
                if (oc.ClosedCurves.Count == 0) return oc;
            }
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FinalizeMap(bool onlyManualData)
        {
            base.FinalizeMap(onlyManualData);

            OpenCurve oc = CreateOpenCurve();
            if (oc != null)
            {
                // The open-curve shape is built from the points of the first open curve with no
                // closed curve, not necessarily from the curve just created.
                _adjustment_Source.Shape_OC = new Shape_Source_OC(_adjustment_Source, ((GlobalUtil.FastArrayList_Point_ReadOnly)GetOpenCurveWithoutClosedCurve().PointsManual).ToArray(false));
                _adjustment_Source.Shapes_CCS.Clear();
                ClosedCurve cc;
                foreach (var ccTmp in MapObjectContainer.GetAllClosedCurves())
                {
                    cc = (ClosedCurve)ccTmp;
                    // Only closed curves bordered by exactly one open curve give a closed-curve
                    // shape, along with their Landscape.
                    if (cc.OpenCurves.Count == 1)
                    {
                        foreach (OpenCurve p in cc.OpenCurves)
                        {
                            _adjustment_Source.Shapes_CCS.Add(new Shape_Source_CC(_adjustment_Source, ((GlobalUtil.FastArrayList_Point_ReadOnly)p.PointsManual).ToArray(false), cc.Landscape));
                        }
                    }
                }
                // Runs after the point arrays have been copied into the shapes, so removing the
                // curves leaves the shapes intact.
                RemoveOpenCurvesWithoutClosedCurve();
            }
        }
    }
}
