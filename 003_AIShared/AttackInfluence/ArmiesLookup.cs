namespace AttackInfluence
{
    /// <summary>
    /// The armies on each territory as the attack influence calculator last took them over from the game state.
    /// </summary>
    internal class ArmiesLookup
    {
        /// <summary>
        /// This is the calculator's territoryArmies array itself, so updates show here without
        /// copying.
        /// </summary>
        internal int[] Armies;
    }
}
