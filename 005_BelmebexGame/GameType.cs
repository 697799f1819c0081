namespace Belmebex.Game
{
    /// <summary>
    /// GameType
    /// </summary>
    public enum GameType
    {
        /// <summary>
        /// Conquest is zero and therefore the default game type.
        /// </summary>
        Conquest,
        Explore
    }
}
