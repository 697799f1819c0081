using System;
using System.Runtime.CompilerServices;
using Belmebex.Game;


namespace Belmebex.AI_Shared.Engines.TerritoryAttacksMovement
{
	/// <summary>
	/// Threat on a territory: the armies that hostile neighbours can bring into an attack on it, after the road losses;
	/// as the move influence calculator it knows where the armies of each territory can move to.
	/// </summary>
	internal class Calculator : Belmebex.AI_Shared.Influence.Calculators.Move.MoveImprovedCalculator
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Calculator(bool isMultiPlayer)
			: base(isMultiPlayer)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal int GetThreat(GameStateVolatileAI gameState, int territory)
		{
			var t = gameState.GetTerritoryState(territory);
			var armiesLost = gameState.Terr_SourceDest_ArmiesLost;
			int threat = 0;
			var neighbors = t.Neighbors;
			for (int i = 0; i < neighbors.Count; i++)
			{
				int n = neighbors[i];
				var tn = gameState.GetTerritoryState(n);
				// Own and unowned (int.MinValue) neighbours add no threat.
				if (tn.Player == t.Player || tn.Player == int.MinValue)
					continue;
				// Indexed from the neighbour onto this territory, the way an attack would go.
				int lost = armiesLost[n, territory];
				if (lost == int.MaxValue)
					continue;
				// One army stays on the neighbour: 8 armies with 2 lost on the road give a threat
				// of 5.
				int armies = tn.Armies - 1 - lost;
				if (armies > 0)
					threat += armies;
			}
			return threat;
		}
	}
}
