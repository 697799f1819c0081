/*
 * Adds fog of war to a continent state. A FOWVisibility object tracks the real exploration status
 * and raises an event whenever that status changes. The handler turns each change into the display
 * status, records the owner at the moment visibility is lost, and reports display changes to the
 * volatile game state. Name is hidden unless the continent is currently explored.
 */
using Belmebex.GlobalUtil;
using System;
using System.Runtime.CompilerServices;

namespace Belmebex.Game
{
	[Serializable]
	public class ContinentStateFOW : ContinentState
	{
		private FOWVisibility _fowVisibility;

		private FOWStatusType _fowStatusDisplay;

		/// <summary>
		/// Owner recorded when the status drops from currently to previously explored;
		/// ContinentStateAIFOW shows it when the display says never explored but visibility says
		/// previously explored.
		/// </summary>
		private int _player_Frozen;

		public FOWVisibility FOWVisibility
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._fowVisibility;
			}
		}

		/// <summary>
		/// The localized "Unknown" text is returned for any display status other than currently
		/// explored.
		/// </summary>
		public override string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (this._fowStatusDisplay == FOWStatusType.CurrentlyExplored)
				{
					return base.Name;
				}
				return this._utilResource.GetResourceStringFast("Unknown");
			}
		}

		public FOWStatusType FOWStatusDisplay
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._fowStatusDisplay;
			}
		}

		/// <summary>
		/// Reports to the game state only on a real change. The constructor sets the field
		/// directly, so construction sends no notification.
		/// </summary>
		private FOWStatusType FOWStatusDisplay_Internal
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (this._fowStatusDisplay != value)
				{
					this._fowStatusDisplay = value;
					this._gsVol.OnContinentPropertyValueChanged(this, ContinentStateModificationType.FOWStatusDisplay, (int)value);
				}
			}
		}

		public int Player_Frozen
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._player_Frozen;
			}
		}

		/// <summary>
		/// Copying from another fog-of-war state keeps its frozen owner, display status and a clone
		/// of its visibility. Starting from a plain continent state instead hides the owner and
		/// begins as never explored.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal ContinentStateFOW(ContinentState continentState, GameStateVolatileFOW gsVolFOW) : base(continentState, gsVolFOW)
		{
			if (continentState is ContinentStateFOW)
			{
				ContinentStateFOW continentStateFOW = (ContinentStateFOW)continentState;
				this._player_Frozen = continentStateFOW.Player_Frozen;
				// A clone gives this copy its own visibility object; the handler is attached to
				// the clone, so its changes update this instance only.
				this._fowVisibility = continentStateFOW.FOWVisibility.Clone();

				this._fowVisibility.FOWVisibilityChangedEvent += new FOWVisibilityChangedDelegate(_fowVisibility_FOWVisibilityChangedEvent);
				this._fowStatusDisplay = continentStateFOW._fowStatusDisplay;
				
				return;
			}
			// Overrides the owner copied by the base constructor, so the continent starts with no
			// known owner.
			this._player = int.MinValue;
			this._player_Frozen = int.MinValue;
			this._fowVisibility = new FOWVisibility();

			this._fowVisibility.FOWVisibilityChangedEvent += new FOWVisibilityChangedDelegate(_fowVisibility_FOWVisibilityChangedEvent);
			this._fowStatusDisplay = FOWStatusType.NeverExplored;
			// The handler is attached before this call, so any change event it raises already
			// reaches the display status.
			if (this._gsVol.GameStateConstant.NewGameSettings.FOWSettings.CommunicateHiddenContinents)
			{
				this.FOWVisibility_CommunicateHiddenToCurrentlyExplored();
			}
			
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void IncreaseVisibility()
		{
			this._fowVisibility.IncreaseVisibility();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void DecreaseVisibility()
		{
			this._fowVisibility.DecreaseVisibility();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void FOWVisibility_CommunicateHiddenToCurrentlyExplored()
		{
			this._fowVisibility.CommunicateHiddenToCurrentlyExplored();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void FOWVisibility_DecreaseInvisibleOpponentTerritoryCountWhenOppponentHasNoVisibleTerritories()
		{
			this._fowVisibility.DecreaseInvisibleOpponentTerritoryCountWhenOppponentHasNoVisibleTerritories();
		}

		/// <summary>
		/// Only a currently explored continent may become never or previously explored; any other
		/// prior status throws. Entering CurrentlyExplored always shows the continent.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void _fowVisibility_FOWVisibilityChangedEvent(FOWStatusType fowStatusNew, FOWStatusType fowStatusOld)
		{
			switch (fowStatusNew)
			{
			case FOWStatusType.NeverExplored:
				if (fowStatusOld != FOWStatusType.CurrentlyExplored)
				{
					throw new Exception("_fowVisibility_FOWVisibilityChangedEvent error");
				}
				this.FOWStatusDisplay_Internal = FOWStatusType.NeverExplored;
				return;
			case FOWStatusType.PreviouslyExplored:
				if (fowStatusOld != FOWStatusType.CurrentlyExplored)
				{
					throw new Exception("_fowVisibility_FOWVisibilityChangedEvent error");
				}
				// The owner is frozen before the display changes, so the last seen owner stays
				// available once the continent is hidden.
				this._player_Frozen = this._player;
				// Under the Light and Dark levels the display falls to never explored; under any
				// other level it stays currently explored.
				switch (this._gsVol.GameStateConstant.NewGameSettings.FOWSettings.FOWLevel)
				{
				case FOWLevelType.Light:
					this.FOWStatusDisplay_Internal = FOWStatusType.NeverExplored;
					return;
				case FOWLevelType.Dark:
					this.FOWStatusDisplay_Internal = FOWStatusType.NeverExplored;
					return;
				default:
					return;
				}
			case FOWStatusType.CurrentlyExplored:
				this.FOWStatusDisplay_Internal = FOWStatusType.CurrentlyExplored;
				return;
			default:
				return;
			}
		}

		/// <summary>
		/// The base call runs first to restore the resource helper, then the visibility handler is
		/// attached again.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
			this._fowVisibility.FOWVisibilityChangedEvent += new FOWVisibilityChangedDelegate(_fowVisibility_FOWVisibilityChangedEvent);
		}
	}
}
