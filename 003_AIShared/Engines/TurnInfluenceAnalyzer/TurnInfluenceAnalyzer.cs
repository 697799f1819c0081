/*
 * Scores a game state per player in three passes: over territories (armies, land value, penalties
 * for armies missing against threats, while counting territories per continent and player and
 * building base income), over continents (bonus income from held or partly held continents), and
 * over players (income, armies in hand, cards, final factor). The helper methods read the
 * influence tables of the three calculators, so these must have been set up for the same state.
 * The scratch arrays are kept between calls and reset at the start of each.
 */
using System;
using System.Runtime.CompilerServices;
using Belmebex.Game;
using Belmebex.GlobalUtil;
using Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single;


namespace Belmebex.AI_Shared.Engines.TurnInfluenceAnalyzer
{
	/// <summary>
	/// Scores a game state per player with the Config whose AI_Implementation is the current game status
	/// (the first Config when none matches): armies on the board and in hand, land, the income of the coming
	/// turns (territories, continents held or nearly held) and cards, less the armies missing on threatened borders.
	/// </summary>
	internal class Calculator
	{
		private readonly Config[] configs;
		private readonly TerritoryBonus.Calculator territoryBonus;
		private readonly TerritoryAttacksMovement.Calculator territoryAttacksMovement;
		private readonly TerritoryAttackCost.Calculator territoryAttackCost;
		/// <summary>
		/// Territory count per continent and player at index continent × playersCount + player;
		/// reallocated only when the size changes.
		/// </summary>
		private int[] continentTerritories;
		/// <summary>
		/// Expected armies per player from the coming turns, summed over the first two passes and
		/// used in the third.
		/// </summary>
		private float[] income;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Calculator(Config[] configs, TerritoryBonus.Calculator territoryBonus,
			TerritoryAttacksMovement.Calculator territoryAttacksMovement, TerritoryAttackCost.Calculator territoryAttackCost)
		{
			this.configs = configs;
			this.territoryBonus = territoryBonus;
			this.territoryAttacksMovement = territoryAttacksMovement;
			this.territoryAttackCost = territoryAttackCost;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Config GetConfig(Config[] configs, GameStatusType gameStatus)
		{
			// The first Config whose AI_Implementation matches wins; with no match configs[0] is
			// used.
			for (int i = 0; i < configs.Length; i++)
				if (configs[i].AI_Implementation == gameStatus)
					return configs[i];
			return configs[0];
		}

		/// <summary>Steps from territory to the nearest territory of another player (the distance influence), 1 for a border.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int MinDistance_HostileTerr(GameStateVolatileAI gameState, int territory)
		{
			int player = gameState.GetTerritoryState(territory).Player;
			int count = gameState.TerritoriesCount;
			// Starting at the territory count makes that the result when no hostile territory is
			// found.
			int min = count;
			for (int u = 0; u < count; u++)
			{
				int owner = gameState.GetTerritoryState(u).Player;
				if (owner == player || owner == int.MinValue)
					continue;
				int distance = territoryAttackCost.Influences[territory, u].Distance;
				if (distance < min)
					min = distance;
			}
			// Clamped to at least 1, so a border and anything closer both count as 1.
			return min < 1 ? 1 : min;
		}

		/// <summary>The most armies a territory of another player can bring onto territory (the attack influence), 0 when none can.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int StrongestOpponentInfluence(GameStateVolatileAI gameState, int territory)
		{
			int player = gameState.GetTerritoryState(territory).Player;
			int strongest = 0;
			for (int s = 0; s < gameState.TerritoriesCount; s++)
			{
				int owner = gameState.GetTerritoryState(s).Player;
				if (owner == player || owner == int.MinValue)
					continue;
				int count = territoryBonus.Influences[s, territory].Count;
				// int.MinValue marks no influence and is skipped; with no influence at all the
				// result stays 0.
				if (count != int.MinValue && count > strongest)
					strongest = count;
			}
			return strongest;
		}

		/// <summary>Whether the armies of territory can move (the move influence) onto a continent its player holds.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool IsConnectedTo_OccCont(GameStateVolatileAI gameState, int territory)
		{
			// Only continents held by the territory's own player count; a Distance of int.MaxValue
			// means unreachable, and the first reachable territory returns true.
			var continents = gameState.GetPlayerState(gameState.GetTerritoryState(territory).Player).Continents;
			for (int i = 0; i < continents.Count; i++)
			{
				var territories = gameState.GetContinentState(continents[i]).Territories;
				for (int k = 0; k < territories.Count; k++)
					if (territoryAttacksMovement.InfluenceMap[territory, territories[k]].Distance != int.MaxValue)
						return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void CalculateScores(GameStateVolatileAI gameState, PlayerValueArray result)
		{
			var config = GetConfig(configs, gameState.GameStatus);
			int playersCount = gameState.PlayersCount;
			int continentsCount = gameState.ContinentsCount;
			// Every player's score is reset before the passes add to it.
			result.ReUse_And_InitEmpty(playersCount);
			var scores = result.PlayerScores;
			if (continentTerritories == null || continentTerritories.Length != continentsCount * playersCount)
				continentTerritories = new int[continentsCount * playersCount];
			Array.Clear(continentTerritories, 0, continentTerritories.Length);
			if (income == null || income.Length != playersCount)
				income = new float[playersCount];
			Array.Clear(income, 0, playersCount);

			for (int t = 0; t < gameState.TerritoriesCount; t++)
			{
				var ts = gameState.GetTerritoryState(t);
				int p = ts.Player;
				// Unowned territories add nothing to any pass.
				if (p < 0 || p >= playersCount)
					continue;
				// Continent 2, four players, player 1: index 2 × 4 + 1 = 9.
				continentTerritories[ts.Continent * playersCount + p]++;
				float bonus = territoryBonus.GetBonus(gameState, t);
				float armies = ts.Armies;
				// Armies far from the enemy count less: with multiplier 0.5 and distance 3 they
				// are divided by 2; at distance 1 they keep full value.
				if ((config.TerrReinf_score_ForChance & TerritoryReinforceScoreType.MinDistance_HostileTerr) != 0)
					armies /= 1f + config.score_DestinationTerr_VertexDistanceMult * (MinDistance_HostileTerr(gameState, t) - 1);
				// When the player holds a continent and this territory's armies cannot reach one,
				// they are scaled by the percentage, 50 halving them.
				if ((config.godPlayerArmyTypes & PlayerArmiesType.ArmiesPresent_Real_ConnectedTo_OccCont) != 0
					&& gameState.GetPlayerState(p).Continents.Count > 0 && !IsConnectedTo_OccCont(gameState, t))
					armies *= config.percArmies_Continents_ConnectedLands_ReinfMovesPerc / 100f;
				scores[p] += armies + config.mult_ArmiesToAdd_Land * bonus;
				// With ReinforceTerritoriesPerArmy 3, each territory adds a third of an army of
				// income.
				income[p] += 1f / gameState.GameStateConstant.RuleProfile.ReinforceTerritoriesPerArmy;

				int threat = territoryAttacksMovement.GetThreat(gameState, t);
				if ((config.TerrCOcc_score_ForChance & TerritoryContinentOccupiedScoreType.NetInfluenceFirstLineStrongestOpponent) != 0
					&& gameState.GetContinentState(ts.Continent).Player == p)
					threat = Math.Max(threat, StrongestOpponentInfluence(gameState, t));
				if (threat > 0)
				{
					// Only the shortfall is punished: threat 10 × 0.8 needs 8, 5 armies present
					// leave 3, multiplied by minPerc × 100 × bonus.
					float needed = threat * config.percArmiesInTerrNeeded_ForDefense;
					if ((config.ContinentOccupiedScoreTypes & ContinentOccupiedScoreType.Armies_NeededForDefense) != 0
						&& gameState.GetContinentState(ts.Continent).Player == p)
						needed *= 1f + config.percArmies_Continents_ConnectedLands_InterruptOuterBorders / 100f;
					if (needed > ts.Armies)
						scores[p] -= (needed - ts.Armies) * config.minPerc_TerritoryInfluence * 100f * bonus;
				}
			}

			for (int c = 0; c < continentsCount; c++)
			{
				var cs = gameState.GetContinentState(c);
				int count = cs.Territories.Count;
				if (count == 0)
					continue;
				for (int p = 0; p < playersCount; p++)
				{
					int owned = continentTerritories[c * playersCount + p];
					// A fully held continent gives its bonus armies times the multiplier plus a
					// fixed amount per continent.
					if (owned == count)
						income[p] += cs.Armies * config.mult_ArmiesToAdd_ContBonus + config.mult_ArmiesToAdd_ContCount;
					else if (owned > 0)
					{
						// Holding 3 of 4 gives a share of 0.75; the Conquer term squares it to
						// 0.5625, so nearly held continents weigh more.
						float perc = (float)owned / count;
						if ((config.ContinentNotOccupiedScoreType & ContinentNotOccupiedScoreType.PercTerrOccupied) != 0)
							income[p] += perc * cs.Armies * config.BonusArmiesPerc_Input_Use * config.mult_ArmiesToAdd_ContBonus;
						if ((config.ContinentNotOccupiedScoreType & ContinentNotOccupiedScoreType.Conquer) != 0)
							income[p] += perc * perc * cs.Armies * config.BonusArmiesPerc_Input_Use;
					}
				}
			}

			for (int p = 0; p < playersCount; p++)
			{
				var ps = gameState.GetPlayerState(p);
				// A player without territories scores 0 and skips the rest.
				if (ps.Territories.Count == 0)
				{
					scores[p] = 0;
					continue;
				}
				if ((config.godPlayerArmyTypes & PlayerArmiesType.ArmiesToAddReinforce_Estimate) != 0)
					income[p] *= config.mult_ArmiesToAdd_Reinforce;
				scores[p] += income[p] * config.mult_ArmiesToAdd_DifflvlEndturnBonus;
				// Only the player to move gets the armies already in hand.
				if (p == gameState.PlayerTurn.Player)
					scores[p] += gameState.PlayerTurn.ArmiesToAdd;
				if ((config.godPlayerArmyTypes & PlayerArmiesType.ArmiesToAddCards) != 0)
				{
					int cards = ps.Cards.CardsCount;
					// The card percentage is picked by card count, clamped to the last entry: with
					// 3 entries, 5 cards use index 2; a null or empty table gives 1.
					float perc = config.cardBonusDefense_Corr_Perc == null || config.cardBonusDefense_Corr_Perc.Length == 0 ? 1f
						: config.cardBonusDefense_Corr_Perc[Math.Min(cards, config.cardBonusDefense_Corr_Perc.Length - 1)];
					scores[p] += cards * config.mult_ArmiesToAdd_Cards * config.cardsCountEstimate * (1f - perc * config.percCardsInterruptFromOutside);
				}
				// The factor scales the whole score of the player.
				scores[p] *= config.rewardFactor;
			}
		}
	}
}
