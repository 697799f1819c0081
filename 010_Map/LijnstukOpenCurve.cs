/*
 * Adds a link to the open curve that owns the segment. The curve can be read publicly but is set
 * only through the internal property. Setting it invalidates the segment's cached geometry.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Windows.Forms;
using Belmebex.GlobalUtil;

namespace Belmebex.Map
{
	[Serializable]
	public abstract class LijnstukOpenCurve : LijnstukBase
	{
		private OpenCurveBase _openCurve;

		protected LijnstukOpenCurve(int objectId, Point point0, Point point1, MapObjectContainer mapObjectContainer)
			: base(objectId, point0, point1, mapObjectContainer)
		{
		}

		public OpenCurveBase OpenCurve
		{
			get
			{
				return _openCurve;
			}
		}

		protected internal OpenCurveBase OpenCurve_Internal
		{
			get
			{
				return _openCurve;
			}
			set
			{
				_openCurve = value;
				this.Invalidate();
			}
		}
	}
}
