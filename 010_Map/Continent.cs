/*
 * Groups territories, keyed by Index, into a continent and finds the neighbouring continents
 * through territory adjacency, counting border links for each neighbour. The army setters call
 * ModifyMo on the container, while territory and name changes call Invalidate. The texture, color
 * and transparency setters do neither. The reference-count array is null until CalculateNeighbors
 * has run.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.CompilerServices;
using Belmebex.GlobalUtil;

namespace Belmebex.Map
{
	[Serializable()]
	public class Continent : MapObject
	{
		private Hashtable _territories = new Hashtable();
		private Hashtable _neighbors = new Hashtable();
		/// <summary>
		/// Indexed by a neighbour's IndexGameState and sized to the map's continent count when
		/// CalculateNeighbors runs.
		/// </summary>
		private int[] _neighborsReferenceCount;
		private int _armiesGenerated = 0;
		private int _armiesManual = 0;
		private string _fullName = "";
		private int _indexGameState = -1;
		private Map _map;
		private string _texture = "";
		private Color _color = Color.White;
		private int _transparency = 100;


		public Continent(int index, Map map)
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

		public ICollection Territories
		{
			get { return _territories.Values; }
		}

		public ICollection Neighbors
		{
			get { return _neighbors.Values; }
		}

		public int[] NeighborsReferenceCount
		{
			// Returns a copy, so callers cannot change the stored counts.
			get { return (int[])_neighborsReferenceCount.Clone(); }
		}

		public int Armies
		{
			// A nonzero manual value overrides the generated one: with manual 0 and generated 5
			// the result is 5, and with manual 3 it is 3.
			get { return _armiesManual != 0 ? _armiesManual : _armiesGenerated; }
		}

		internal void SetArmiesGenerated(int q)
		{
			_armiesGenerated = q;
			MapObjectContainer.ModifyMo(this);
		}

		public int ArmiesManual
		{
			get { return _armiesManual; }
		}

		internal void SetArmiesManual(int q)
		{
			_armiesManual = q;
			MapObjectContainer.ModifyMo(this);
		}

		public string FullName
		{
			get { return _fullName; }
		}

		internal void SetFullName(string q)
		{
			_fullName = q;
			Invalidate();
		}

		public string Texture
		{
			get { return _texture; }
			internal set { _texture = value; }
		}

		public Color Color
		{
			get { return _color; }
			internal set { _color = value; }
		}

		public int Transparency
		{
			get { return _transparency; }
			internal set { _transparency = value; }
		}

		protected override Rectangle CalculateBounds()
		{
			Rectangle q = Rectangle.Empty;
			foreach (Territory r in _territories.Values) {
				q = UtilGraphics.Union(q, r.Bounds);
			}
			return q;
		}

		internal void AddTerritory(Territory q)
		{
			// Hashtable.Add throws if a territory with the same Index is already present.
			_territories.Add(q.Index, q);
			Invalidate();
		}

		internal void RemoveTerritory(Territory q)
		{
			_territories.Remove(q.Index);
			Invalidate();
		}

		internal void ResetClosedCurves()
		{
			Invalidate();
		}

		internal void CalculateNeighbors()
		{
			_neighbors.Clear();
			// Every run starts a fresh array, so counts from earlier runs do not carry over.
			_neighborsReferenceCount = new int[_map.Continents.Length];
			foreach (Territory q in _territories.Values) {
				foreach (Territory r in q.Neighbors) {
					Continent s = r.Continent;
					// Territories without a continent and those in this same continent, compared
					// by reference, are skipped.
					if (s != null && (object)s != (object)this) {
						// One territory pair crossing the border counts once here; for example,
						// two own territories that each touch the continent at IndexGameState 2
						// give a count of 2 there, while Neighbors holds that continent only once.
						_neighborsReferenceCount[s.IndexGameState]++;
						if (!_neighbors.Contains(s.Index)) {
							_neighbors.Add(s.Index, s);
						}
					}
				}
			}
		}

		#region IMapTimerRefresh Leden

		protected internal override void Invalidate()
		{
			base.Invalidate();
		}

		#endregion
	}
}
