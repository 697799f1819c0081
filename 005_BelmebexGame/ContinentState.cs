/*
 * Continent state used in the main game state. A new instance copies territory and neighbor
 * indices from the map continent at its index. Owner changes are reported to the owning volatile
 * game state, and the display name comes from the localized resource strings. The resource helper
 * is not serialized, so OnDeserialization fetches it again.
 */
using Belmebex.GlobalUtil;
using Belmebex.Map;
using Belmebex.Resources;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Belmebex.Game
{
	[Serializable]
	public class ContinentState : ContinentStateBase, IDeserializationCallback
	{
		/// <summary>
		/// Excluded from serialization, so OnDeserialization must reassign it before Name is read.
		/// </summary>
		[NonSerialized]
		protected UtilResource _utilResource;
		protected GameStateVolatile _gsVol;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal ContinentState(ContinentState source, GameStateVolatile gsVol) : base(source, gsVol)
		{
			this._utilResource = UtilResource.GetInstance();
			this._gsVol = gsVol;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal ContinentState(int index, GameStateVolatile gsVol) : base(index, gsVol)
		{
			this._utilResource = UtilResource.GetInstance();
			this._gsVol = gsVol;
			Belmebex.Map.Map map = this._gsVol.GameStateConstant.Map;
			Continent continent = map.Continents[this._index];
			// Both lists store game-state indices (IndexGameState) rather than map objects, each
			// sized to the continent's count.
			this._territories = new FastArrayList_Int32(continent.Territories.Count, 63, false);
			foreach (Territory current in continent.Territories)
			{
				this._territories.Add(current.IndexGameState);
			}
			this._neighbors = new FastArrayList_Int32(continent.Neighbors.Count, 63, false);
			foreach (Continent current2 in continent.Neighbors)
			{
				this._neighbors.Add(current2.IndexGameState);
			}
			this._neighborsReferenceCount = continent.NeighborsReferenceCount;
		}

		internal override int Player_Internal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._player;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Setting the same owner again sends no notification. The base setter runs first,
				// so listeners already see the new owner.
				if (this._player != value)
				{
					base.Player_Internal = value;
					this._gsVol.OnContinentPropertyValueChanged(this, ContinentStateModificationType.Player, value);
				}
			}
		}

		public virtual string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// The map continent's FullName is used as a resource key and looked up as a
				// localized string.
				return this._utilResource.GetResourceString(this._gsVol.GameStateConstant.Map.Continents[this._index].FullName);
			}
		}

		public Continent Continent
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._gsVol.GameStateConstant.Map.Continents[this._index];
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void OnDeserialization(object sender)
		{
			this._utilResource = UtilResource.GetInstance();
		}
	}
}
