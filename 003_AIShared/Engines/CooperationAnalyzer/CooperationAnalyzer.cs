using System;
using System.Runtime.CompilerServices;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single;


namespace Belmebex.AI_Shared.Engines.CooperationAnalyzer
{
	/// <summary>
	/// Cooperation against the leader: how far the strongest opponent of a player runs ahead of the other opponents
	/// (strength and land, weighted by the AI_Cooperation_* values of the Config). The engine subtracts it, so the
	/// players that are behind take on the leader together.
	/// </summary>
	internal class Calculator
	{
		private readonly Config[] configs;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Calculator(Config[] configs, TerritoryBonus.Calculator territoryBonus,
			TerritoryAttacksMovement.Calculator territoryAttacksMovement, TerritoryAttackCost.Calculator territoryAttackCost)
		{
			this.configs = configs;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal float CalculateLeaderLead(GameStateVolatileAI gameState, PlayerValueArray scores, int player)
		{
			Config config = TurnInfluenceAnalyzer.Calculator.GetConfig(configs, gameState.GameStatus);
			int leader = int.MinValue;
			float sum = 0;
			int count = 0;
			var s = scores.PlayerScores;
			for (int p = 0; p < s.Length; p++)
			{
				if (p == player || gameState.GetPlayerState(p).Territories.Count == 0)
					continue;
				sum += s[p];
				count++;
				if (leader == int.MinValue || s[p] > s[leader])
					leader = p;
			}
			// With fewer than two other players on the board there is no rest to compare the
			// leader with, and count - 1 would be zero below.
			if (count < 2)
				return 0f;
			// Leader minus the mean of the other opponents: scores 30, 20 and 10 give 30 - (60 -
			// 30) / 2 = 15.
			float lead = s[leader] - (sum - s[leader]) / (count - 1);
			// Land above an even share over the opponents and the player: 42 territories and 2
			// opponents give a share of 14, so 20 held is 6.
			float landLead = gameState.GetPlayerState(leader).Territories.Count - (float)gameState.TerritoriesCount / (count + 1);
			if (landLead < 0)
				landLead = 0;
			return lead * config.AI_Cooperation_StrengthPerc + landLead * config.AI_Cooperation_CountTerrPerc * config.AI_Cooperation_LinkGuardBonus;
		}
	}
}
