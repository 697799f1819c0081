/*
 * Builds and caches the shapes and statistics of one closed coast curve that is made from sorted
 * open curves: two fill paths (without beach and cliff), a count of grid cells per plain type, and
 * a small-desert-island flag. Each value is computed on the first read of its property and then
 * kept in a field. Invalidate drops only the two paths, so they are rebuilt on the next read. The
 * enclosed and enclosing curves kept by the base class supply the holes in the paths and the
 * nesting depth used by IsBinnenMeer.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using Belmebex.GlobalUtil;
using Belmebex.Map.Plains;

namespace Belmebex.Map
{
	[Serializable()]
	public class ClosedCurveKust : ClosedCurveBase
	{
		private Map _map;
		/// <summary>
		/// Null means not yet computed; unlike the paths and counts below, this field is
		/// serialized, so a computed answer survives saving and loading.
		/// </summary>
		private bool? _isSmallDesertIsland;

		/// <summary>
		/// The cached paths and counts are not serialized, so they are rebuilt from the curves
		/// after loading.
		/// </summary>
		[NonSerialized()]
		private GraphicsPath _graphicsPathCurves_WithoutBeach;
		[NonSerialized()]
		private GraphicsPath _graphicsPathCurves_Cliff;
		[NonSerialized()]
		private int[] _plainType_CountGES;

		internal ClosedCurveKust(int q, MapObjectContainer r, Map s) : base(q, r)
		{
			_map = s;
		}

		internal ClosedCurveKust GetEnclosingClosedCurveKust()
		{
			return (ClosedCurveKust)EnclosingClosedCurve;
		}

		internal void SetEnclosingClosedCurveKust(ClosedCurveKust q)
		{
			EnclosingClosedCurve_Internal = q;
		}

		public GraphicsPath GraphicsPathCurves_WithoutBeach
		{
			get
			{
				if (_graphicsPathCurves_WithoutBeach == null) {
					_graphicsPathCurves_WithoutBeach = CreateGraphicsPathCurves_WithoutBeach();
				}
				return _graphicsPathCurves_WithoutBeach;
			}
		}

		public GraphicsPath GraphicsPathCurves_Cliff
		{
			get
			{
				if (_graphicsPathCurves_Cliff == null) {
					_graphicsPathCurves_Cliff = CreateGraphicsPathCurves_Cliff();
				}
				return _graphicsPathCurves_Cliff;
			}
		}

		public bool IsSmallDesertIsland
		{
			get
			{
				if (!_isSmallDesertIsland.HasValue) {
					_isSmallDesertIsland = CalculateIsSmallDesertIsland();
				}
				if (_isSmallDesertIsland.HasValue) {
					return _isSmallDesertIsland.GetValueOrDefault() && _isSmallDesertIsland.HasValue;
				}
				return false;
			}
		}

		public int[] PlainType_CountGES
		{
			get
			{
				if (_plainType_CountGES == null) {
					_plainType_CountGES = CalculatePlainType_CountGES();
				}
				return _plainType_CountGES;
			}
		}

		private GraphicsPath CreateGraphicsPathCurves_WithoutBeach()
		{
			FastArrayList_ReadOnly<OpenCurveBase> q = OpenCurvesSorted;
			FastArrayList_ReadOnly<bool> r = OpenCurvesSortedReverse;
			GraphicsPath s = new GraphicsPath(FillMode.Alternate);
			s.StartFigure();
			// The open curves are added in sorted order with connect set to true, which joins them
			// into one figure; where the reverse flag is set, the reversed path is used so that
			// the end of one curve meets the start of the next.
			for (int t = 0; t < q.Count; t++) {
				if (r[t]) {
					s.AddPath(((OpenCurve)q[t]).GraphicsPathCurvesReverse_WithoutBeach, true);
				} else {
					s.AddPath(((OpenCurve)q[t]).GraphicsPathCurves_WithoutBeach, true);
				}
			}
			s.CloseFigure();
			// Each enclosed curve becomes its own figure, and with FillMode.Alternate it fills as
			// a hole; its path comes from its own cached property, so deeper nesting is built the
			// same way.
			foreach (ClosedCurveKust u in (IEnumerable)EnclosedClosedCurves) {
				s.StartFigure();
				s.AddPath(u.GraphicsPathCurves_WithoutBeach, false);
				s.CloseFigure();
			}
			return s;
		}

		/// <summary>
		/// Built the same way as CreateGraphicsPathCurves_WithoutBeach, but from the cliff paths of
		/// the open curves.
		/// </summary>
		private GraphicsPath CreateGraphicsPathCurves_Cliff()
		{
			FastArrayList_ReadOnly<OpenCurveBase> q = OpenCurvesSorted;
			FastArrayList_ReadOnly<bool> r = OpenCurvesSortedReverse;
			GraphicsPath s = new GraphicsPath(FillMode.Alternate);
			s.StartFigure();
			for (int t = 0; t < q.Count; t++) {
				if (r[t]) {
					s.AddPath(((OpenCurve)q[t]).GraphicsPathCurvesReverse_Cliff, true);
				} else {
					s.AddPath(((OpenCurve)q[t]).GraphicsPathCurves_Cliff, true);
				}
			}
			s.CloseFigure();
			foreach (ClosedCurveKust u in (IEnumerable)EnclosedClosedCurves) {
				s.StartFigure();
				s.AddPath(u.GraphicsPathCurves_Cliff, false);
				s.CloseFigure();
			}
			return s;
		}

		private bool CalculateIsSmallDesertIsland()
		{
			FastArrayList_ReadOnly<OpenCurveBase> q = OpenCurvesSorted;
			// Only a coast made of a single open curve can count as a small desert island.
			if (q.Count > 1) {
				return false;
			}
			// One buffer is reused for every neighbour lookup instead of allocating a new one per
			// cell.
			FastArrayList_Point r = new FastArrayList_Point(6, -1, -1, false);
			int s = 0;
			// Because t starts at 1, the first cell that is surrounded by territory already makes
			// the result false.
			int t = 1;
			int u = 0;
			foreach (ClosedCurve v in q[0].ClosedCurves) {
				int w = v.CoordinatenGridTerritory.Count;
				s += w;
				for (int x = 0; x < w; x++) {
					Point y = v.CoordinatenGridTerritory[x];
					if (IsSurroundedByTerritory(y, r)) {
						t--;
						if (t <= 0) {
							return false;
						}
					}
					// The plain type is looked up from the cell's Y coordinate alone.
					if (_map.GetPlainType(y.Y) == PlainType.Desert) {
						u++;
					}
				}
			}
			// When the closed curves hold no grid cells at all, the answer comes from the grid
			// cell that contains the first manual point.
			if (s == 0) {
				Point z = _map.GECalculator.GetCoordinaatGrid(q[0].PointsManual[0]);
				return _map.GetPlainType(z.Y) == PlainType.Desert;
			}
			return u > 0;
		}

		private bool IsSurroundedByTerritory(Point q, FastArrayList_Point r)
		{
			// The cell counts as surrounded once at least 3 of the cells returned around it are
			// territory; for example, 3 territory cells bring s to 0 and the method returns true.
			int s = 3;
			// The shared buffer is cleared first so that cells from the previous call are not
			// counted again.
			r.Clear();
			_map.GECalculator.FillWithSurroundingLineGrid(q, 1, false, false, r);
			for (int t = 0; t < r.Count; t++) {
				Point u = r[t];
				if (_map.GES[u.X, u.Y].Landscape == Landscape.Territory) {
					s--;
				}
			}
			return s <= 0;
		}

		private int[] CalculatePlainType_CountGES()
		{
			FastArrayList_ReadOnly<OpenCurveBase> q = OpenCurvesSorted;
			int[] r = new int[Enum.GetValues(typeof(PlainType)).Length];
			Hashtable s = new Hashtable();
			for (int t = 0; t < q.Count; t++) {
				OpenCurveBase u = q[t];
				foreach (ClosedCurve v in u.ClosedCurves) {
					// Closed curves are collected by Index, so a curve shared by several open
					// curves is counted only once.
					if (!s.ContainsKey(v.Index)) {
						s.Add(v.Index, v);
					}
				}
			}
			foreach (ClosedCurve w in s.Values) {
				// Closed curves without counts add nothing; the other arrays are summed element by
				// element for each plain type.
				if (w.PlainType_CountGES != null) {
					for (int x = 0; x < r.Length; x++) {
						r[x] += w.PlainType_CountGES[x];
					}
				}
			}
			return r;
		}

		#region IMapTimerRefresh Leden

		protected internal override void Invalidate()
		{
			base.Invalidate();
			// Only the two paths are dropped here; the island flag and the plain-type counts stay
			// cached.
			_graphicsPathCurves_WithoutBeach = null;
			_graphicsPathCurves_Cliff = null;
		}

		#endregion

		/// <summary>
		/// The result alternates with nesting depth: a curve with no enclosing curve gives false,
		/// one level inside gives true, and two levels inside gives false.
		/// </summary>
		public bool IsBinnenMeer()
		{
			if (GetEnclosingClosedCurveKust() == null) {
				return false;
			}
			return !GetEnclosingClosedCurveKust().IsBinnenMeer();
		}
	}
}
