namespace Belmebex.Game
{
    /// <summary>
    /// GameStateOptimizationType
    /// </summary>
    public enum GameStateOptimizationType
    {
        /// <summary>
        /// This is the only member, and its value of zero is also the type's default.
        /// </summary>
        None
    }
}
