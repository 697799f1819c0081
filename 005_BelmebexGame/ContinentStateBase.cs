/*
 * Holds the state common to all continent variants: owner, armies, territory and neighbor index
 * lists, and per-continent neighbor reference counts. The copy constructor makes independent
 * copies of the lists and counts. CopyDataFrom overwrites an existing instance in place, and its
 * reference-count array must be no longer than the source's. The neighbor list holds exactly the
 * continents whose reference count is above zero, maintained by AddNeighborReference and
 * RemoveNeighborReference.
 */
using Belmebex.GlobalUtil;
using Belmebex.Map;
using System;
using System.Runtime.CompilerServices;

namespace Belmebex.Game
{
	[Serializable]
	public abstract class ContinentStateBase : GameStateVolatileObject
	{
		protected int _player;
		protected int _armies;
		protected FastArrayList_Int32 _territories;
		protected FastArrayList_Int32 _neighbors;
		/// <summary>
		/// Indexed by continent index; counts how many references currently make each continent a
		/// neighbor.
		/// </summary>
		protected int[] _neighborsReferenceCount;
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected ContinentStateBase(int index, GameStateVolatileBase gsVol) : base(index, gsVol)
		{
			// int.MinValue marks an owner that is absent or unknown, the same marker the
			// fog-of-war variants check.
			this._player = int.MinValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected ContinentStateBase(ContinentStateBase source, GameStateVolatileBase gsVol) : base(source, gsVol)
		{
			this._player = source.Player;
			this._armies = source.Armies;
			this._territories = new FastArrayList_Int32(source._territories);
			this._neighbors = new FastArrayList_Int32(source._neighbors);
			// Cloned so that reference-count changes on the copy do not affect the source.
			this._neighborsReferenceCount = (int[])source._neighborsReferenceCount.Clone();
		}

		internal virtual int Player_Internal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._player;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._player = value;
			}
		}

		public int Player
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._player;
			}
		}

		public int Armies
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._armies;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set
			{
				this._armies = value;
			}
		}

		public FastArrayList_Int32_ReadOnly Territories
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._territories;
			}
		}

		public FastArrayList_Int32_ReadOnly Neighbors
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._neighbors;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal virtual void CopyDataFrom(ContinentStateBase continentState)
		{
			this._player = continentState.Player;
			this._armies = continentState.Armies;
			this._territories.Clear();
			this._territories.Add(continentState.Territories);
			this._neighbors.Clear();
			this._neighbors.Add(continentState.Neighbors);
			// Copies as many entries as this array holds; a shorter source array makes Array.Copy
			// throw.
			Array.Copy(continentState._neighborsReferenceCount, this._neighborsReferenceCount, this._neighborsReferenceCount.Length);
		}

		/// <summary>
		/// Example: the first reference to a continent adds it to the neighbor list and sets its
		/// count to 1; a second reference raises the count to 2 without adding a duplicate.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddNeighborReference(int index)
		{
			if (this._neighborsReferenceCount[index] == 0)
			{
				this._neighbors.Add(index);
			}
			this._neighborsReferenceCount[index]++;
		}

		/// <summary>
		/// The neighbor is removed only when its last reference goes, e.g. a count of 2 drops to 1
		/// and the entry stays.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RemoveNeighborReference(int index)
		{
			this._neighborsReferenceCount[index]--;
			if (this._neighborsReferenceCount[index] == 0)
			{
				this._neighbors.Remove(index);
			}
		}

		/// <summary>
		/// Looks up each territory through the volatile game state and returns false at the first
		/// one held by another player; a continent with no territories returns true.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual bool IsConqueredByPlayer(int player)
		{
			int count = this._territories.Count;
			for (int i = 0; i < count; i++)
			{
				TerritoryStateBase territoryState = this._gsVolBase.GetTerritoryState(this._territories[i]);
				if (territoryState.Player != player)
				{
					return false;
				}
			}
			return true;
		}
	}
}
