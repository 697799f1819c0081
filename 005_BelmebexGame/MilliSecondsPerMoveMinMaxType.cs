/*
 * Lower and upper limits for milliseconds per move: 1000 and 10000.
 */
namespace Belmebex.Game
{
    /// <summary>
    /// MilliSecondsPerMoveMinMaxType
    /// </summary>
    public enum MilliSecondsPerMoveMinMaxType
    {
        Min = 1000,
        Max = 10000
    }
}
