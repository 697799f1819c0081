/*
 * Represents one rectangular drawing area of the map: it holds the map objects placed in it,
 * grouped by runtime type and then by Index, and it keeps the four edges as slope equations so
 * that a segment can be tested for crossing the border.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.CompilerServices;
using Belmebex.GlobalUtil;

namespace Belmebex.Map
{
	public class DrawingRectangle
	{
		private Rectangle _drawingRectangle;
		private Hashtable _objects;
		private SlopeEquation _slopeEquationLeft;
		private SlopeEquation _slopeEquationTop;
		private SlopeEquation _slopeEquationRight;
		private SlopeEquation _slopeEquationBottom;

		/// <summary>
		/// Takes x, y, width and height; the edges are built from Left, Top, Right and Bottom,
		/// where Right is x plus width.
		/// </summary>
		public DrawingRectangle(int q, int r, int s, int t)
		{
			_drawingRectangle = new Rectangle(q, r, s, t);
			_objects = new Hashtable();
			_slopeEquationLeft = new SlopeEquation(
				new Point(_drawingRectangle.Left, _drawingRectangle.Top), 
				new Point(_drawingRectangle.Left, _drawingRectangle.Bottom)
				);
			_slopeEquationTop = new SlopeEquation(
				new Point(_drawingRectangle.Left, _drawingRectangle.Top), 
				new Point(_drawingRectangle.Right, _drawingRectangle.Top)
				);
			_slopeEquationRight = new SlopeEquation(
				new Point(_drawingRectangle.Right, _drawingRectangle.Top), 
				new Point(_drawingRectangle.Right, _drawingRectangle.Bottom)
				);
			_slopeEquationBottom = new SlopeEquation(
				new Point(_drawingRectangle.Left, _drawingRectangle.Bottom), 
				new Point(_drawingRectangle.Right, _drawingRectangle.Bottom)
				);
		}

		public Rectangle Rectangle
		{
			get { return _drawingRectangle; }
		}

		internal void AddObject(MapObject q)
		{
			Type r = q.GetType();
			if (!_objects.ContainsKey(r)) {
				_objects.Add(r, new Hashtable());
			}
			Hashtable s = (Hashtable)_objects[r];
			// Adding an object that is already present is ignored.
			if (!s.ContainsKey(q.Index)) {
				s.Add(q.Index, q);
			}
		}

		internal void RemoveObject(MapObject q)
		{
			Type r = q.GetType();
			// Unlike AddObject, removal is strict: an unknown type or Index throws.
			if (!_objects.ContainsKey(r)) {
				throw new Exception("Remove error");
			}
			Hashtable s = (Hashtable)_objects[r];
			if (!s.ContainsKey(q.Index)) {
				throw new Exception("Remove error");
			}
			s.Remove(q.Index);
		}

		/// <summary>
		/// Returns the live table of per-type tables itself, so changes made through it affect this
		/// rectangle.
		/// </summary>
		internal Hashtable GetObjects()
		{
			return _objects;
		}

		internal bool IntersectsBorder(SlopeEquation q)
		{
			// UtilConstants.EmptyPoint stands for no intersection; the edges are tested in the
			// order left, top, right, bottom, and the first hit returns true.
			if (Belmebex.GlobalUtil.UtilGraphics.CalcSlopeEquationsIntersection(_slopeEquationLeft, q) != UtilConstants.EmptyPoint) {
				return true;
			}
			if (Belmebex.GlobalUtil.UtilGraphics.CalcSlopeEquationsIntersection(_slopeEquationTop, q) != UtilConstants.EmptyPoint) {
				return true;
			}
			if (Belmebex.GlobalUtil.UtilGraphics.CalcSlopeEquationsIntersection(_slopeEquationRight, q) != UtilConstants.EmptyPoint) {
				return true;
			}
			if (Belmebex.GlobalUtil.UtilGraphics.CalcSlopeEquationsIntersection(_slopeEquationBottom, q) != UtilConstants.EmptyPoint) {
				return true;
			}
			return false;
		}
	}
}
