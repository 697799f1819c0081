namespace AttackInfluence
{
    /// <summary>
    /// The armies on each territory as the attack influence calculator last took them over from the game state.
    /// </summary>
    internal class ArmiesLookup
    {
        internal int[] Armies;
    }
}

namespace AttackInfluence
{
    internal static class InfluenceReUse
    {
        /// <summary>Makes an attack influence as new: not reached (Count int.MinValue), no previous territory, no next ones.</summary>
        internal static void ReUse(this Belmebex.Game.Influence.Attack.Influence influence)
        {
            influence.Count = int.MinValue;
            influence.Previous = int.MinValue;
            influence.Next.Clear();
        }
    }
}
