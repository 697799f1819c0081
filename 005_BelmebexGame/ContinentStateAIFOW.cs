/*
 * Builds the AI's fog-of-war view of a continent from the game's fog-of-war continent state. The
 * owner and armies come from what the display status allows to be seen. The shared AI territory
 * states are then adjusted so the territories do not reveal more than the continent does. An
 * unknown owner is marked by int.MinValue throughout.
 */
using System;
using System.Runtime.CompilerServices;

namespace Belmebex.Game
{
	public class ContinentStateAIFOW : ContinentStateAI
	{
		private GameStateVolatileAIFOW _gsVolAIFOW;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal ContinentStateAIFOW(ContinentStateFOW continentStateFOW, GameStateVolatileAIFOW gsVolAIFOW, TerritoryStateAIFOW[] territoryStatesFOW, float armiesToPlacePerCardTypeAvg, Random random) : base(continentStateFOW, gsVolAIFOW)
		{
			this._gsVolAIFOW = gsVolAIFOW;
			SetVisibility_Private(continentStateFOW, territoryStatesFOW, armiesToPlacePerCardTypeAvg, random);
		}

		/// <summary>
		/// Copies the source first, then replaces owner and armies by display status and finally
		/// edits entries of territoryStates, an array indexed by game-state territory index.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void SetVisibility_Private(ContinentStateFOW continentStateFOW, TerritoryStateAIFOW[] territoryStates, float armiesToPlacePerCardTypeAvg, Random random)
		{
			base.CopyDataFrom(continentStateFOW);
			FOWStatusType fOWStatusDisplay = continentStateFOW.FOWStatusDisplay;
			switch (fOWStatusDisplay)
			{
			// A continent can display as never explored while its visibility is previously
			// explored, because ContinentStateFOW does that under the Light and Dark levels; the
			// AI then sees the owner frozen when visibility was lost.
			case FOWStatusType.NeverExplored:
				switch (continentStateFOW.FOWVisibility.Status)
				{
				case FOWStatusType.NeverExplored:
					this._player = int.MinValue;
					this._armies = 0;
					break;
				case FOWStatusType.PreviouslyExplored:
					this._player = continentStateFOW.Player_Frozen;
					this._armies = continentStateFOW.Armies;
					break;
				}
				break;
			// Any other display status keeps the owner and armies copied by CopyDataFrom.
			case FOWStatusType.CurrentlyExplored:
				this._player = continentStateFOW.Player;
				this._armies = continentStateFOW.Armies;
				break;
			}
			int[] territoryIndices = this._territories.Array;
			int count = this._territories.Count;
			// With the owner hidden, the loop checks whether every territory shows the same known
			// owner. If so, one territory is blanked, so the territory view does not reveal a
			// single owner of the continent.
			if (this._player == int.MinValue)
			{
				bool isOwnedBySinglePlayer = true;
				int ownerPlayer = int.MinValue;
				for (int i = 0; i < count; i++)
				{
					int territory = territoryIndices[i];
					if (territoryStates[territory].Player == int.MinValue)
					{
						isOwnedBySinglePlayer = false;
						break;
					}
					if (territoryStates[territory].Player != ownerPlayer && ownerPlayer != int.MinValue)
					{
						isOwnedBySinglePlayer = false;
						break;
					}
					ownerPlayer = territoryStates[territory].Player;
				}
				if (isOwnedBySinglePlayer)
				{
					// The first never-explored territory is blanked by preference; only when there
					// is none is a previously explored one blanked below. If all territories are
					// currently explored, nothing changes.
					for (int j = 0; j < count; j++)
					{
						int territory = territoryIndices[j];
						if (territoryStates[territory].FOWVisibility.Status == FOWStatusType.NeverExplored)
						{
							territoryStates[territory].Player_Internal = int.MinValue;
							territoryStates[territory].Armies_Internal = 0;
							isOwnedBySinglePlayer = false;
							break;
						}
					}
				}
				if (isOwnedBySinglePlayer)
				{
					for (int k = 0; k < count; k++)
					{
						int territory = territoryIndices[k];
						if (territoryStates[territory].FOWVisibility.Status == FOWStatusType.PreviouslyExplored)
						{
							territoryStates[territory].Player_Internal = int.MinValue;
							territoryStates[territory].Armies_Internal = 0;
							isOwnedBySinglePlayer = false;
							return;
						}
					}
					return;
				}
			}
			else if (this._player != int.MinValue)
			{
				int minArmies = 1;
				// The upper bound is round(2 * avg - 1), clamped to at least 1. For example, an
				// average of 2.5 gives random armies from 1 to 4, and an average of 0.8 gives
				// exactly 1. Random.Next excludes its upper bound, hence the +1.
				int maxArmies = (int)Math.Round((double)(armiesToPlacePerCardTypeAvg - (float)minArmies + armiesToPlacePerCardTypeAvg));
				if (maxArmies < minArmies)
				{
					maxArmies = minArmies;
				}
				for (int l = 0; l < count; l++)
				{
					int territory = territoryIndices[l];
					// Territories showing another owner are given the known continent owner, so
					// the territory view agrees with the continent.
					if (territoryStates[territory].Player != this._player)
					{
						territoryStates[territory].Player_Internal = this._player;
						territoryStates[territory].Armies_Internal = random.Next(minArmies, maxArmies + 1);
					}
				}
			}
		}
	}
}
