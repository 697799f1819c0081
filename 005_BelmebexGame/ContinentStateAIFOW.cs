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

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void SetVisibility_Private(ContinentStateFOW continentStateFOW, TerritoryStateAIFOW[] territoryStates, float armiesToPlacePerCardTypeAvg, Random random)
		{
			base.CopyDataFrom(continentStateFOW);
			FOWStatusType fOWStatusDisplay = continentStateFOW.FOWStatusDisplay;
			switch (fOWStatusDisplay)
			{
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
			case FOWStatusType.CurrentlyExplored:
				this._player = continentStateFOW.Player;
				this._armies = continentStateFOW.Armies;
				break;
			}
			int[] array = this._territories.Array;
			int count = this._territories.Count;
			if (this._player == int.MinValue)
			{
				bool flag = true;
				int num = int.MinValue;
				for (int i = 0; i < count; i++)
				{
					int num2 = array[i];
					if (territoryStates[num2].Player == int.MinValue)
					{
						flag = false;
						break;
					}
					if (territoryStates[num2].Player != num && num != int.MinValue)
					{
						flag = false;
						break;
					}
					num = territoryStates[num2].Player;
				}
				if (flag)
				{
					for (int j = 0; j < count; j++)
					{
						int num3 = array[j];
						if (territoryStates[num3].FOWVisibility.Status == FOWStatusType.NeverExplored)
						{
							territoryStates[num3].Player_Internal = int.MinValue;
							territoryStates[num3].Armies_Internal = 0;
							flag = false;
							break;
						}
					}
				}
				if (flag)
				{
					for (int k = 0; k < count; k++)
					{
						int num4 = array[k];
						if (territoryStates[num4].FOWVisibility.Status == FOWStatusType.PreviouslyExplored)
						{
							territoryStates[num4].Player_Internal = int.MinValue;
							territoryStates[num4].Armies_Internal = 0;
							flag = false;
							return;
						}
					}
					return;
				}
			}
			else if (this._player != int.MinValue)
			{
				int num5 = 1;
				int num6 = (int)Math.Round((double)(armiesToPlacePerCardTypeAvg - (float)num5 + armiesToPlacePerCardTypeAvg));
				if (num6 < num5)
				{
					num6 = num5;
				}
				for (int l = 0; l < count; l++)
				{
					int num7 = array[l];
					if (territoryStates[num7].Player != this._player)
					{
						territoryStates[num7].Player_Internal = this._player;
						territoryStates[num7].Armies_Internal = random.Next(num5, num6 + 1);
					}
				}
			}
		}
	}
}
