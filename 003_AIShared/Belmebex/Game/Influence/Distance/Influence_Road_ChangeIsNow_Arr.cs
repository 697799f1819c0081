namespace Belmebex.Game.Influence.Distance
{
	/// <summary>
	/// The road changes the distance calculator works through: the armies lost on each road between two territories,
	/// as the game state holds them (Terr_SourceDest_ArmiesLost).
	/// </summary>
	internal class Influence_Road_ChangeIsNow_Arr
	{
		/// <summary>
		/// Indexed [source, dest]. Reassigned from the calculator's armiesLost on every full
		/// rebuild.
		/// </summary>
		internal int[,] RoadArmiesLost;
	}
}
