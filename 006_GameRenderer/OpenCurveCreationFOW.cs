/*
 * Builds a closed fog-of-war curve from one starting line segment. It follows each segment's far
 * end point to the single other segment of the same runtime type hinged there, and stops when it
 * returns to a segment already in the curve. The end points passed are collected as manual points
 * and stored on the curve at the end. The curve removes itself from its container when constructed
 * and reports empty bounds. Any point joined to a number of segments other than two throws an
 * exception.
 */
using System;
using System.Collections;
using System.Drawing;

using Belmebex.GlobalUtil;
using Belmebex.Map;

namespace Belmebex.GameRenderer
{
    public class OpenCurveCreationFOW : OpenCurveBase
    {
        public OpenCurveCreationFOW(int index, MapObjectContainer mapObjectContainer)
            : base(index, mapObjectContainer)
        {
            this.Remove();
        }

        protected override Rectangle CalculateBounds()
        {
            return Rectangle.Empty;
        }

        public static OpenCurveCreationFOW Create(MapObjectContainer mapObjectContainerFOW, LijnstukOpenCurve ls)
        {
            OpenCurveCreationFOW openCurve = new OpenCurveCreationFOW(mapObjectContainerFOW.IndexGenerator.RequestIndex(typeof(OpenCurveCreationFOW)), mapObjectContainerFOW);

            // Only segments of exactly this runtime type are followed at each hinge.
            Type lsType = ls.GetType();
            FastArrayList_Point pointsManual = new FastArrayList_Point(8, -1, -1, true);

            pointsManual.Add(ls.GetPointManual(0));
            Point pNext = ls.GetPointManual(1);

            bool closed = false;

            while (!closed)
            {
                openCurve.AddLijnstuk(ls);
                pointsManual.Add(pNext);

                // The segment just added is among the hinges at pNext, so a clean chain returns
                // exactly two.
                ArrayList ls1_i = mapObjectContainerFOW.GetLijnstukHinges(pNext, lsType, true);

                switch (ls1_i.Count)
                {
                    case 0:
                        throw new Exception("OpenCurveCreationFOW.Create error");

                    case 1:
                        throw new Exception("OpenCurveCreationFOW.Create error");

                    case 2:
                        ls1_i.Remove(ls);
                        ls = (LijnstukOpenCurve)ls1_i[0];
                        // The next point is whichever end of the new segment is not the shared
                        // point.
                        pNext = (ls.GetPointManual(0) == pNext ? ls.GetPointManual(1) : ls.GetPointManual(0));

                        // The loop ends when the walk reaches a segment the curve already
                        // contains, which happens on returning to the start.
                        closed = openCurve.ContainsLijnstuk(ls);
                        break;

                    case 3:
                        throw new Exception("OpenCurveCreationFOW.Create error");

                    default:
                        throw new Exception("OpenCurveCreationFOW.Create error");
                }
            }
            // The points are assigned only after the loop finishes, once the curve has closed.
            openCurve.SetPointsManual(pointsManual);

            return openCurve;
        }

        internal void SetPointsManual(FastArrayList_Point pointsManual)
        {
            this.PointsManual = pointsManual;
        }
    }
}
