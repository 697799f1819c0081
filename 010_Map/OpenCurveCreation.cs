/*
 * Collects a temporary open curve by walking outward from a starting segment along the segments
 * the container finds at each point, keeping only segments of the same type. From each endpoint of
 * the start segment it steps from segment to segment while exactly one new segment continues the
 * chain, and it stops at a point where three segments meet. It returns null when a walk reaches a
 * point with a single segment, and it returns early once both segments at a point already belong
 * to the curve, which is a closed loop. The constructor calls base.Remove() right away, and
 * CalculateBounds reports an empty rectangle.
 */
namespace Belmebex.Map
{
    using System;
    using System.Collections;
    using System.Drawing;

    public class OpenCurveCreation : OpenCurveBase
    {
        // Methods
        public OpenCurveCreation(int _index, MapObjectContainer _mapObjectContainer) : base(_index, _mapObjectContainer)
        {
            ModuleSupport.ModuleInitializer.Initialize();
            base.Remove();
        }

        protected override System.Drawing.Rectangle CalculateBounds() => 
            System.Drawing.Rectangle.Empty;

        public static OpenCurveCreation Create(MapObjectContainer mapObjectContainer, LijnstukOpenCurve ls)
        {
            System.Collections.ArrayList list;
            // The index is requested from the container's generator for this type.
            OpenCurveCreation curve = new OpenCurveCreation(mapObjectContainer.IndexGenerator.RequestIndex(typeof(OpenCurveCreation)), mapObjectContainer);
            // Only segments of the same runtime type as the start segment are looked up at hinges.
            Type type = ls.GetType();
            curve.AddLijnstuk(ls);
            // Each endpoint of the start segment gets its own walk.
            for (int i = 0; i < ls.PointsManualLength(); i++)
            {
                System.Drawing.Point pointManual = ls.GetPointManual(i);
                bool junctionReached = false;
                while (!junctionReached)
                {
                    LijnstukOpenCurve nextLijnstuk;
                    int count;
                    list = mapObjectContainer.GetLijnstukHinges(pointManual, type, true);
                    switch (list.Count)
                    {
                        case 0:
                            throw new Exception("OpenCurveCreation.Create error");

                        // One segment at the point means the chain ends loose there, and the whole
                        // creation yields null.
                        case 1:
                            return null;

                        // If both segments here are already in the curve, the walk has gone round
                        // a loop, and the curve is complete.
                        case 2:
                            if (curve.ContainsLijnstuk((LijnstukOpenCurve) list[0]) && curve.ContainsLijnstuk((LijnstukOpenCurve) list[1]))
                            {
                                return curve;
                            }
                            // Drops segments already taken. A remaining segment that already
                            // belongs to another open curve is an error.
                            count = 0;
                            while (count < list.Count)
                            {
                                if (curve.ContainsLijnstuk((LijnstukOpenCurve) list[count]))
                                {
                                    list.RemoveAt(count);
                                    continue;
                                }
                                if (((LijnstukOpenCurve) list[count]).OpenCurve != null)
                                {
                                    throw new Exception("OpenCurveCreation.Create error");
                                }
                                count++;
                            }
                            switch (list.Count)
                            {
                                case 0:
                                    throw new Exception("OpenCurveCreation.Create error");

                                case 1:
                                    nextLijnstuk = (LijnstukOpenCurve) list[0];
                                    curve.AddLijnstuk(nextLijnstuk);
                                    // Moves to the far end of the new segment: with points (a,b)
                                    // and the walk at a, the walk continues from b.
                                    pointManual = (nextLijnstuk.GetPointManual(0) == pointManual) ? nextLijnstuk.GetPointManual(1) : nextLijnstuk.GetPointManual(0);
                                    break;

                                case 2:
                                    throw new Exception("OpenCurveCreation.Create error");
                            }
                            break;

                        // Three segments meet here, so this direction of the walk ends and the
                        // next endpoint is tried.
                        case 3:
                            junctionReached = true;
                            break;
                    }
                }
            }
            return curve;
        }
    }
}
