/*
 * Who controls a player: a human, the AI, the network, or None.
 */
namespace Belmebex.Game
{
    /// <summary>
    /// PlayerType
    /// </summary>
    public enum PlayerType
    {
        Human,
        AI,
        Network,
        None
    }
}
