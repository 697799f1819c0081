using System;
using System.Runtime.CompilerServices;
using Belmebex.Game;


namespace Belmebex.AI_Shared.Engines.TerritoryBonus
{
	/// <summary>
	/// Value of holding a territory: one for the land, plus its share of the bonus armies of its continent;
	/// as the attack influence calculator it knows the armies each territory can bring onto any other.
	/// </summary>
	internal class Calculator : Belmebex.Game.Influence.Calculators.Attack.InfluenceCountMinType_Adjusted
	{
		private readonly bool useContinentBonus;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Calculator(bool isMultiPlayer, bool useContinentBonus)
			: base(isMultiPlayer, useContinentBonus)
		{
			this.useContinentBonus = useContinentBonus;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal float GetBonus(GameStateVolatileAI gameState, int territory)
		{
			// Without continent bonus every territory is worth 1.
			if (!useContinentBonus)
				return 1f;
			var continent = gameState.GetContinentState(gameState.GetTerritoryState(territory).Continent);
			int count = continent.Territories.Count;
			if (count == 0)
				return 1f;
			// A continent with 5 bonus armies and 4 territories gives 1 + 5 / 4 = 2.25; an empty
			// continent returns 1 above.
			return 1f + (float)continent.Armies / count;
		}
	}
}
