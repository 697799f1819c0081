/*
 * Packs a Point into one int, with X in the upper 16 bits and Y in the lower 16, and unpacks it
 * again, for single values or whole arrays.
 */
using System.Drawing;

namespace Belmebex.GlobalUtil
{
	public class UtilConvert
	{
		static UtilConvert() {}
		private static int CombineXY(int x, int y)
		{
			return (x << 16) + (y & 0xFFFF);
		}
		private static void GetXY(int combinationXY, out int x, out int y)
		{
			x = combinationXY >> 16;
			// Shifting left and then arithmetically right sign-extends the low half: (3, -2) packs
			// to 262142 and unpacks to 3 and -2. Values outside -32768 to 32767 do not round-trip.
			y = combinationXY << 16 >> 16;
		}

		public static int ToInt32(Point p)
		{
			return CombineXY(p.X, p.Y);
		}
		public static Point ToPoint(int combinationXY)
		{
			int x, y;
			GetXY(combinationXY, out x, out y);
			return new Point(x, y);
		}

		public static int[] ToInt32Array(FastArrayList_Point_ReadOnly fal)
		{
			int[] arrInt = new int[fal.Count];
			for (int i = 0; i < fal.Count; i++)
			{
				arrInt[i] = ToInt32(fal[i]);
			}
			return arrInt;
		}
		public static Point[] ToPointArray(int[] combinationsXY)
		{
			Point[] points = new Point[combinationsXY.Length];
			for (int i = 0; i < combinationsXY.Length; i++)
			{
				points[i] = UtilConvert.ToPoint(combinationsXY[i]);
			}
			return points;
		}
	}
}
