/*
 * Simplifies a point list by repeatedly dropping vertices whose angle between their two
 * neighbours, in degrees, is below minAnglePixels. A list whose first and last points are equal is
 * treated as a closed polygon, and its shared start vertex is tested too. Both RemoveSharpAngles
 * overloads run the same algorithm, one on FastArrayList_Point and one on List<Point>.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Belmebex.GlobalUtil
{
	public class UtilGraphics_SharpAngles
	{
		private static bool ShouldRemoveSharpAngles(Point p0, Point p1, Point p2, float minAnglePixels)
		{
			// A NaN angle, such as when a neighbour coincides with the vertex and the 0/0 division
			// yields NaN, also marks the vertex for removal.
			float	relAngle = CalcAngleDegrees_Between_P0P1_P0P2(p0, p1, p2);
			return (float.IsNaN(relAngle) || relAngle < minAnglePixels);
		}
		/// <summary>
		/// Angle at p0 from the dot product, e.g. p0 (0,0), p1 (1,0), p2 (0,1): dot 0, acos 0 = 90
		/// degrees.
		/// </summary>
		private static float CalcAngleDegrees_Between_P0P1_P0P2(Point p0, Point p1, Point p2)
		{
			// translate p0 to origin
			p1 = new Point(p1.X - p0.X, p1.Y - p0.Y);
			p2 = new Point(p2.X - p0.X, p2.Y - p0.Y);
			p0 = new Point(0, 0);

			// cos = (a.b) / (|a||b|)
			double angle = Math.Acos(
				(p1.X * p2.X + p1.Y * p2.Y) / (UtilGraphics.CalcDistance(p0, p1) * UtilGraphics.CalcDistance(p0, p2)));
			return (float)(angle * 180 / Math.PI);
		}

		public static void RemoveSharpAngles(FastArrayList_Point points, float minAnglePixels)
		{
			// Reads points[0], so the list must not be empty.
			bool	joinedPolygon = points[0] == points[points.Count-1];
			bool	modified = true;
			while (modified)
			{
				int i = 0;
				modified = false;
				// After a removal i stays put, so the vertex that moved into i + 1 is tested
				// against its new neighbours; the outer loop repeats until a full pass removes
				// nothing.
				while (i < points.Count - 2)
				{
					if (ShouldRemoveSharpAngles(points[i + 1], points[i], points[i + 2], minAnglePixels))
					{
						points.RemoveAt(i + 1);
						modified = true;
					}
					else
						i++;
				}

				// For a closed polygon, the start vertex's neighbours are points[1] and
				// points[Count-2], since the last point duplicates the first.
				if (joinedPolygon && points.Count > 3 && 
							 ShouldRemoveSharpAngles(points[0], points[1], points[points.Count-2], minAnglePixels))
				{
					points.RemoveAt(0);
					points.RemoveAt(points.Count - 1);
					modified = true;

					// After both copies of the old start are removed, the polygon is closed again
					// by repeating the new first point at the end.
					if (points[0] != points[points.Count-1])
					{
						points.Add(points[0]);
					}
				}
			}
		}

		public static void RemoveSharpAngles(System.Collections.Generic.List<Point> points, float minAnglePixels)
		{
			bool joinedPolygon = points[0] == points[points.Count - 1];
			bool modified = true;
			while (modified)
			{
				int i = 0;
				modified = false;
				while (i < points.Count - 2)
				{
					if (ShouldRemoveSharpAngles(points[i + 1], points[i], points[i + 2], minAnglePixels))
					{
						points.RemoveAt(i + 1);
						modified = true;
					}
					else
						i++;
				}

				if (joinedPolygon && points.Count > 3 &&
							 ShouldRemoveSharpAngles(points[0], points[1], points[points.Count - 2], minAnglePixels))
				{
					points.RemoveAt(0);
					points.RemoveAt(points.Count - 1);
					modified = true;

					if (points[0] != points[points.Count - 1])
					{
						points.Add(points[0]);
					}
				}
			}
		}
	}

}
