/*
 * Models a map line segment that reserves room around its ends for hinge marks and tests whether
 * it crosses other segments. The hinge sizes are shared by all instances and fixed by the static
 * constructor. Bounds come from the base segment bounds and are then widened by the rounded hinge
 * width. The crossing test relies on the container's hinge lookup and its spatial query.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using Belmebex.GlobalUtil;

namespace Belmebex.Map
{
	[Serializable]
	public class Lijnstuk : LijnstukOpenCurve
	{
#region Fields (2)

		/// <summary>
		/// Shared hinge width, set to 4 by the static constructor and used to pad the bounds.
		/// </summary>
		private static float _hingeWidthBase;
		private static float _hingeHeightBase;

		internal Lijnstuk(int objectId, Point point0, Point point1, MapObjectContainer mapObjectContainer)
			: base(objectId, point0, point1, mapObjectContainer)
		{
		}

		static Lijnstuk()
		{
			_hingeWidthBase = 4f;
			_hingeHeightBase = 3f;
		}

		public static float HingeWidthBase
		{
			get
			{
				return _hingeWidthBase;
			}
		}

		public static float HingeHeightBase
		{
			get
			{
				return _hingeHeightBase;
			}
		}
#endregion Constructors

#region Methods (2)
		/// <summary>
		/// Pads the endpoint bounds by the hinge width (4) on every side. For example, X=10, Y=10,
		/// Width=20, Height=0 becomes X=6, Y=6, Width=28, Height=8.
		/// </summary>
		protected override Rectangle CalculateBounds()
		{
			Rectangle rect = base.CalculateBounds();
			int width = (int)Math.Round(_hingeWidthBase);
			rect = new Rectangle(rect.X - width, rect.Y - width, rect.Width + 2 * width, rect.Height + 2 * width);
			return rect;
		}

		/// <summary>
		/// Returns true as soon as a segment whose bounds meet these bounds crosses this segment's
		/// slope equation, unless it is joined at one of this segment's endpoints.
		/// </summary>
		internal bool HandleOpenCurveTouchEachOther()
		{
			ArrayList hinges = new ArrayList();
			// Segments found at either endpoint count as joined, so they are not treated as
			// crossings.
			hinges.AddRange(MapObjectContainer.GetLijnstukHinges(this.GetPointManual(0), typeof(Lijnstuk), false));
			hinges.AddRange(MapObjectContainer.GetLijnstukHinges(this.GetPointManual(1), typeof(Lijnstuk), false));

			ArrayList loops = new ArrayList();
			foreach (Lijnstuk lijn in hinges)
			{
				if (lijn.OpenCurve != null)
				{
					loops.AddRange(lijn.OpenCurve.ClosedCurves);
				}
			}

			var intersected = MapObjectContainer.GetIntersectedMapObjects(Bounds, new Type[] { typeof(Lijnstuk) }, (MapObjectsDictCache)null);
			if (intersected.ContainsKey(typeof(Lijnstuk)))
			{
				foreach (Lijnstuk lijn in intersected[typeof(Lijnstuk)].Values)
				{
					// Segments joined at an endpoint always meet this one there, so they are
					// skipped.
					if (!hinges.Contains(lijn))
					{
						Point intersect = UtilGraphics.CalcSlopeEquationsIntersection(lijn.SlopeEquation, this.SlopeEquation);
						if (intersect != UtilConstants.EmptyPoint)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
#endregion Methods
	}
}
