/*
 * Game phases in declared order: placing armies, playing, then ended.
 */
namespace Belmebex.Game
{
    /// <summary>
    /// GameStatusType
    /// </summary>
    public enum GameStatusType
    {
        Placing,
        Playing,
        Ended
    }
}
