/*
 * Defines a two-point map segment that registers with its container when built. It caches its
 * slope equation and sort code, and Invalidate clears both caches. Moving an endpoint takes the
 * segment out of the container, changes the point and registers it again. It then invalidates, so
 * the caches are rebuilt from the new points. Neighbors and ContainsPoint build on the container's
 * hinge lookup and on the slope equation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Windows.Forms;
using Belmebex.GlobalUtil;
using System.Collections;

namespace Belmebex.Map
{
	[Serializable]
	public abstract class LijnstukBase : MapObject
	{
		private Point[] _pointsManual;
		[NonSerialized]
		private SlopeEquation _slopeEquation;
		[NonSerialized]
		private int _sortCode;

		protected LijnstukBase(int objectId, Point point0, Point point1, MapObjectContainer mapObjectContainer)
			: base(objectId, mapObjectContainer)
		{
			_pointsManual = new Point[] { point0, point1 };
			MapObjectContainer.AddLijnstuk(this);
		}
		
		/// <summary>
		/// Sum of both endpoints' coordinates, e.g. (1,2)-(3,4) gives 10. Zero marks an unset
		/// cache, so a segment whose coordinates sum to 0 recomputes it on every read.
		/// </summary>
		public int SortCode
		{
			get
			{
				if (_sortCode == 0)
					_sortCode = _pointsManual[0].X + _pointsManual[0].Y + _pointsManual[1].X + _pointsManual[1].Y;
				return _sortCode;
			}
		}

		internal SlopeEquation SlopeEquation
		{
			get
			{
				if (_slopeEquation == null)
					_slopeEquation = new SlopeEquation(_pointsManual[0], _pointsManual[1]);
				return _slopeEquation;
			}
		}

		/// <summary>
		/// Works on a clone, so the rotation leaves the cached slope equation unchanged.
		/// </summary>
		internal SlopeEquation SlopeEquationInfinite()
		{
			SlopeEquation q = SlopeEquation.Clone();
			q.RotateAndMakeInfinite(0, _pointsManual[0]);
			return q;
		}

		internal bool LengthIsZero()
		{
			return _pointsManual[0] == _pointsManual[1];
		}

		/// <summary>
		/// Gathers segments of the same runtime type at both endpoints. It then drops repeats (a
		/// segment found at both ends) and this segment itself.
		/// </summary>
		public ArrayList Neighbors
		{
			get
			{
				ArrayList destinationMapObjects1 = new ArrayList();

				destinationMapObjects1.AddRange(MapObjectContainer.GetLijnstukHinges(_pointsManual[0], this.GetType(), false));
				destinationMapObjects1.AddRange(MapObjectContainer.GetLijnstukHinges(_pointsManual[1], this.GetType(), false));
				ArrayList destinationMapObjects2 = new ArrayList();
				foreach (LijnstukBase LijnstukBase in destinationMapObjects1)
					if (!destinationMapObjects2.Contains(LijnstukBase) && LijnstukBase != this)
						destinationMapObjects2.Add(LijnstukBase);
				return destinationMapObjects2;

			}
		}

		protected override Rectangle CalculateBounds()
		{
			return UtilGraphics.CalculateBounds(this._pointsManual);
		}

		/// <summary>
		/// The container entry is removed before the point changes and added again afterwards, so
		/// the container sees the old endpoint on removal and the new one on insertion.
		/// </summary>
		internal void ChangePointManual(int pointIndex, Point newPosition)
		{
			MapObjectContainer.LijnstukBaseRemoved(this);
			_pointsManual[pointIndex] = newPosition;
			MapObjectContainer.AddLijnstuk(this);
			this.Invalidate();
		}

		/// <summary>
		/// The old point must be one of the endpoints; if both are equal, index 0 is changed.
		/// </summary>
		internal void ChangePointManual(Point oldPoint, Point newPosition)
		{
			ChangePointManual(Array.IndexOf(_pointsManual, oldPoint), newPosition);
		}

		protected internal override void Invalidate()
		{
			base.Invalidate();
			_slopeEquation = null;
			_sortCode = 0;
		}

		#region Basic implementation by class (3)

		public int PointsManualLength()
		{
			return _pointsManual.Length;
		}

		public Point GetPointManual(int pPointIndex)
		{
			return _pointsManual[pPointIndex];
		}

		/// <summary>
		/// The endpoint checks run first; any other point is decided by the slope equation.
		/// </summary>
		public bool ContainsPoint(Point point)
		{
			if (_pointsManual[0] == point)
				return true;
			if (_pointsManual[1] == point)
				return true;
			return SlopeEquation.ContainsPoint(point);
		}

		#endregion
	}
}
