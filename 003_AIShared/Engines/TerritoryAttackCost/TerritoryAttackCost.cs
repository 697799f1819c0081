using System;
using System.Runtime.CompilerServices;
using Belmebex.Game;
using Belmebex.Game.Util;


namespace Belmebex.AI_Shared.Engines.TerritoryAttackCost
{
	/// <summary>
	/// Expected outcome of an attack or a move over the road between two neighbours (exact calculation, no dice);
	/// as the distance influence calculator it knows the distance and the armies lost between any two territories.
	/// </summary>
	internal class Calculator : Belmebex.Game.Influence.Distance.Calculator
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Calculator(int playersCountMax, bool isMultiPlayer)
			: base(playersCountMax, isMultiPlayer)
		{
		}

		/// <summary>Armies that arrive at dest when armies leave source.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int CalcArrived(GameStateVolatileAI gameState, int source, int dest, int armies)
		{
			int lost = gameState.Terr_SourceDest_ArmiesLost[source, dest];
			// int.MaxValue means no road between source and dest; nothing arrives.
			if (lost == int.MaxValue)
				return 0;
			int arrived, roadLeft;
			BattleCalculation.RoadCalculation_Exact(armies, out arrived, lost, out roadLeft);
			return arrived;
		}

		/// <summary>
		/// Returns true when the attack conquers dest; armiesLeft is then the attacker's, else the defender's.
		/// bias is the chance of the attacker to win the dice that the estimate assumes (0.5: the exact outcome).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal bool CalcAttack(GameStateVolatileAI gameState, int source, int dest, int armies, float bias, out int arrived, out int armiesLeft)
		{
			arrived = CalcArrived(gameState, source, dest, armies);
			int defenders = gameState.GetTerritoryState(dest).Armies;
			int attackersLeft, defendersLeft;
			// Only a bias of exactly 0.5f takes the exact calculation; any other value takes the
			// random estimate with that bias.
			if (bias == 0.5f)
				BattleCalculation.BattleCalculation_Exact(arrived, out attackersLeft, defenders, out defendersLeft);
			else
				BattleCalculation.BattleCalculation_Random_AI(arrived, bias, 10, out attackersLeft, defenders, out defendersLeft);
			// Conquered only when no defenders are left and at least one attacker is; with both at
			// 0 the attack fails and armiesLeft is 0.
			if (defendersLeft == 0 && attackersLeft > 0)
			{
				armiesLeft = attackersLeft;
				return true;
			}
			armiesLeft = defendersLeft;
			return false;
		}
	}
}
