using System.Drawing;
using System.Drawing.Drawing2D;

namespace Belmebex.Map
{
	/// <summary>
	/// GraphicsPath.Warp in its bilinear form, for the paths of lines a road warps its shape pieces with.
	/// libgdiplus (Mono) does not implement GdipWarpPath and leaves the path as it was, so the points stayed in the shape's own rectangle.
	/// </summary>
	internal static class PathWarp
	{
		/// <summary>Maps srcRect onto the quadrangle destPoints (upper left, upper right, lower left, lower right), then applies matrix.</summary>
		internal static void Warp(GraphicsPath path, PointF[] destPoints, RectangleF srcRect, Matrix matrix)
		{
			if (path.PointCount == 0)
				return;
			PointF[] points = path.PathPoints;
			byte[] types = path.PathTypes;
			for (int i = 0; i < points.Length; i++)
			{
				// A zero-sized source side gives u or v of 0, which avoids a division by zero. All
				// points then land on that edge of the quadrangle.
				float u = srcRect.Width == 0 ? 0 : (points[i].X - srcRect.X) / srcRect.Width;
				float v = srcRect.Height == 0 ? 0 : (points[i].Y - srcRect.Y) / srcRect.Height;
				// Bilinear blend of the four corners. u = v = 0 gives destPoints[0], u = v = 1
				// gives destPoints[3], and u = v = 0.5 gives their average.
				points[i] = new PointF(
					(1 - u) * (1 - v) * destPoints[0].X + u * (1 - v) * destPoints[1].X + (1 - u) * v * destPoints[2].X + u * v * destPoints[3].X,
					(1 - u) * (1 - v) * destPoints[0].Y + u * (1 - v) * destPoints[1].Y + (1 - u) * v * destPoints[2].Y + u * v * destPoints[3].Y);
			}
			// The path is rebuilt from the warped arrays, and the original point types keep its
			// figure starts and ends.
			path.Reset();
			using (GraphicsPath warped = new GraphicsPath(points, types))
			{
				path.AddPath(warped, false);
			}
			path.Transform(matrix);
		}
	}
}
