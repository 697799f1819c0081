/*
 * Builds a GDI+ transform that maps one rectangle onto another by giving the destination's
 * top-left, top-right and bottom-left corners, which fix its scaling and offset.
 */
using System.Drawing.Drawing2D;

using System.Drawing;

namespace Belmebex.GlobalUtil
{
    public class UtilMatrix
    {
        public static Matrix CreateMatrixSourceToDest(Rectangle rectSource, Rectangle rectDest)
        {
            Point[] ptDest = new Point[3];
            ptDest[0] = new Point(rectDest.Left, rectDest.Top);
            ptDest[1] = new Point(rectDest.Right, rectDest.Top);
            ptDest[2] = new Point(rectDest.Left, rectDest.Bottom);

            return new Matrix(rectSource, ptDest);
        }
    }
}
