namespace Belmebex.Game
{
    /// <summary>
    /// BattleType
    /// </summary>
    public enum BattleType
    {
        /// <summary>
        /// Exact is zero, so it is the default value of a BattleType.
        /// </summary>
        Exact,
        Random
    }
}
