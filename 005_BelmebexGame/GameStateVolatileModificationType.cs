/*
 * Names which changeable game-state field was modified, such as the status, the start flag or the
 * turn count.
 */
namespace Belmebex.Game
{
    /// <summary>
    /// GameStateVolatileModificationType
    /// </summary>
    public enum GameStateVolatileModificationType
    {
        GameStatus,
        Started,
        PossibleSeaNeighbors,
        PlayerDescription,
        TurnCount
    }
}
