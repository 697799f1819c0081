/*
 * How a move is applied: none, new, taken forward or taken back.
 */
namespace Belmebex.Game
{
    /// <summary>
    /// MoveDirectionType
    /// </summary>
    public enum MoveDirectionType
    {
        None,
        New,
        TakeForward,
        TakeBack
    }
}
