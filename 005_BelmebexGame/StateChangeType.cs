namespace Belmebex.Game
{
    /// <summary>
    /// StateChangeType
    /// </summary>
    public enum StateChangeType
    {
        /// <summary>
        /// ExecuteMove
        /// </summary>
        ExecuteMove,
        /// <summary>
        /// StartNetworkGame
        /// </summary>
        StartNetworkGame,
        /// <summary>
        /// ModifyPlayerDescription
        /// </summary>
        ModifyPlayerDescription,
        /// <summary>
        /// GotoMove
        /// </summary>
        GotoMove,
        /// <summary>
        /// ResumeGame
        /// </summary>
        ResumeGame,
        /// <summary>
        /// ReplayGame
        /// </summary>
        ReplayGame
    }
}
