using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Belmebex.GlobalUtil;

namespace Belmebex.Map
{
	[Serializable()]
	public class Territory : MapObject
	{
		private Hashtable _closedCurves = new Hashtable();
		private Hashtable _neighbors = new Hashtable();
		[NonSerialized]
		private List<Territory> _neighbors_CCS;
		private Continent _continent;
		private string _fullName = "";
		private string _shortName = "";
		private int _indexGameState = -1;
		private Map _map;
		private Point _geCenter = UtilConstants.EmptyPoint;
		private Point _geCenterStored = UtilConstants.EmptyPoint;

		public Territory(int index, Map map)
			: base(index, map.MapObjectContainer)
		{
			_map = map;
		}

		public int IndexGameState
		{
			get { return _indexGameState; }
		}

		internal void SetIndexGameState(int q)
		{
			_indexGameState = q;
		}

		public Continent Continent
		{
			get { return _continent; }
		}

		internal void SetContinent(Continent q)
		{
			_continent = q;
			Invalidate();
		}

		public string FullName
		{
			get { return _fullName; }
		}

		public string ShortName
		{
			get { return _shortName; }
		}

		internal void SetLandscapeText(string q)
		{
			_fullName = q;
			Invalidate();
		}

		internal void SetPopText(string q)
		{
			_shortName = q;
			Invalidate();
		}

		/// <summary>Grid coordinates of the territory center.</summary>
		public Point GECenter
		{
			get { return _geCenter; }
			internal set { _geCenter = value; }
		}

		/// <summary>Pixel coordinates of the territory center.</summary>
		public Point Center
		{
			get
			{
				// An unset grid center gives EmptyPoint rather than a pixel position.
				if (_geCenter == UtilConstants.EmptyPoint)
				{
					return UtilConstants.EmptyPoint;
				}
				return _map.GECalculator.GetMiddelpuntMap(_geCenter);
			}
		}

		public ICollection ClosedCurves
		{
			get { return _closedCurves.Values; }
		}

		internal void AddClosedCurveDuringCreation(ClosedCurve q)
		{
			// Hashtable.Add throws if a curve with the same Index is already held.
			_closedCurves.Add(q.Index, q);
			_neighbors_CCS = null;
			Invalidate();
		}

		internal void RemoveClosedCurve(ClosedCurve q)
		{
			_closedCurves.Remove(q.Index);
			_neighbors_CCS = null;
			Invalidate();
		}

		/// <summary>The biggest closed curve of the territory.</summary>
		public ClosedCurve GetPrincipalClosedCurve()
		{
			ClosedCurve q = null;
			foreach (ClosedCurve r in _closedCurves.Values)
			{
				// Ties on grid cell count go to the lower Index, so the result does not depend on
				// Hashtable order. Returns null when there are no curves.
				if (q == null || r.CoordinatenGridTerritory.Count > q.CoordinatenGridTerritory.Count
					|| (r.CoordinatenGridTerritory.Count == q.CoordinatenGridTerritory.Count && r.Index < q.Index))
				{
					q = r;
				}
			}
			return q;
		}

		/// <summary>The closed curve that holds the territory center.</summary>
		public ClosedCurve GetClosedCurveGECenter()
		{
			// Lookup order: a curve whose own center matches, then the curve owning the grid cell
			// at the center, then the biggest curve.
			foreach (ClosedCurve q in _closedCurves.Values)
			{
				if (q.GECenter == _geCenter && _geCenter != UtilConstants.EmptyPoint)
				{
					return q;
				}
			}
			if (_geCenter != UtilConstants.EmptyPoint)
			{
				ClosedCurve r = _map.GES[_geCenter.X, _geCenter.Y]._closedCurve;
				if (r != null && _closedCurves.ContainsKey(r.Index))
				{
					return r;
				}
			}
			return GetPrincipalClosedCurve();
		}

		/// <summary>Territories connected to this one (by road).</summary>
		public ICollection Neighbors
		{
			get { return _neighbors.Values; }
		}

		public bool NeighborsContains(Territory q)
		{
			return _neighbors.ContainsKey(q.Index);
		}

		/// <summary>
		/// Links both sides and ignores duplicates, so the relation stays symmetric.
		/// </summary>
		internal void AddNeighbor(Territory q)
		{
			if (!_neighbors.ContainsKey(q.Index))
			{
				_neighbors.Add(q.Index, q);
			}
			if (!q._neighbors.ContainsKey(Index))
			{
				q._neighbors.Add(Index, this);
			}
		}

		public int Count_Neighbors_OtherCont
		{
			get
			{
				int q = 0;
				foreach (Territory r in _neighbors.Values)
				{
					if (r.Continent != _continent)
					{
						q++;
					}
				}
				return q;
			}
		}

		/// <summary>Territories whose closed curves border the closed curves of this one.</summary>
		public List<Territory> Neighbors_CCS
		{
			get
			{
				if (_neighbors_CCS == null)
				{
					UpdateNeighbors();
				}
				return _neighbors_CCS;
			}
		}

		internal void UpdateNeighbors()
		{
			List<Territory> q = new List<Territory>();
			foreach (ClosedCurve r in _closedCurves.Values)
			{
				foreach (ClosedCurveBase s in r.GetNeighbors().Values)
				{
					ClosedCurve t = s as ClosedCurve;
					// Skips curves that are not ClosedCurve, curves with no territory and this
					// territory itself; each territory is listed once.
					if (t != null && t.Territory != null && t.Territory != this && !q.Contains(t.Territory))
					{
						q.Add(t.Territory);
					}
				}
			}
			_neighbors_CCS = q;
		}

		internal void ResetFinalization()
		{
			_neighbors.Clear();
			_neighbors_CCS = null;
			// Puts back the center saved by StoreGECenter; neighbors must be rebuilt afterwards.
			_geCenter = _geCenterStored;
		}

		internal void FinalizeTerritory()
		{
			UpdateNeighbors();
			Invalidate();
		}

		internal void UpdateGECenter()
		{
			ClosedCurve q = GetPrincipalClosedCurve();
			if (q != null && q.GECenter != UtilConstants.EmptyPoint)
			{
				_geCenter = q.GECenter;
				return;
			}
			// Fallback when the biggest curve has no center: the first curve with one, in
			// Hashtable order. If none has one, the center is left as it was.
			foreach (ClosedCurve r in _closedCurves.Values)
			{
				if (r.GECenter != UtilConstants.EmptyPoint)
				{
					_geCenter = r.GECenter;
					return;
				}
			}
		}

		internal void StoreGECenter()
		{
			_geCenterStored = _geCenter;
		}

		protected override Rectangle CalculateBounds()
		{
			// No curves gives Rectangle.Empty.
			Rectangle q = Rectangle.Empty;
			foreach (ClosedCurve r in _closedCurves.Values)
			{
				q = UtilGraphics.Union(q, r.Bounds);
			}
			return q;
		}

		protected internal override void Invalidate()
		{
			base.Invalidate();
		}
	}
}
