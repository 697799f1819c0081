/*
 * A line segment of an open curve that also carries an extra point, PGe. It exposes its curve as
 * OpenCurveFOW and always reports empty bounds.
 */
using System.Collections.Generic;

namespace Belmebex.GameRenderer
{
	using System.Drawing;
	using Belmebex.Map;

	public class LijnstukFOW : LijnstukOpenCurve
	{
		private Point _pGe;

		public Point PGe
		{
			get { return _pGe; }
		}

		internal new OpenCurveFOW OpenCurve
		{
			// The getter casts, so the curve set through the base must be an OpenCurveFOW or the
			// cast throws. The setter writes through OpenCurve_Internal.
			get { return (OpenCurveFOW)base.OpenCurve; }
			set { base.OpenCurve_Internal = value; }
		}

		internal LijnstukFOW(int index, Point p1, Point p2, Point pGe, MapObjectContainer mapObjectContainer) : base(index, p1, p2, mapObjectContainer)
		{
			_pGe = pGe;
		}

		protected override Rectangle CalculateBounds()
		{
			return Rectangle.Empty;
		}

		// Delete relationship with openCurve and The Mapobjectcontainer.
		internal new void Remove()
		{
			base.Remove();
		}
	}
}
