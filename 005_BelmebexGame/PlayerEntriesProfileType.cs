/*
 * Player line-up profiles: computer game, random computer game, or network game.
 */
namespace Belmebex.Game
{
    /// <summary>
    /// PlayerEntriesProfileType
    /// </summary>
    public enum PlayerEntriesProfileType
    {
        ComputerGame,
        ComputerGameRandom,
        NetworkGame
    }
}
