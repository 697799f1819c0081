using System;

namespace Belmebex.Game.Influence.Distance
{
	/// <summary>
	/// The road changes the distance calculator works through: the armies lost on each road between two territories,
	/// as the game state holds them (Terr_SourceDest_ArmiesLost).
	/// </summary>
	internal class Influence_Road_ChangeIsNow_Arr
	{
		internal int[,] RoadArmiesLost;
	}

	internal static class InfluenceReUse
	{
		/// <summary>Makes a distance influence as new: not reached, no previous territory, no next ones.</summary>
		internal static void ReUse(this Influence influence)
		{
			influence.Distance = Int32.MaxValue;
			influence.ArmiesLost = Int32.MaxValue;
			influence.Previous = Int32.MinValue;
			influence.Next.Clear();
		}
	}
}
