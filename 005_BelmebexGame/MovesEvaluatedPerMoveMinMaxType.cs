/*
 * Limits on moves evaluated per move: at least 1, at most 100000.
 */
namespace Belmebex.Game
{
    /// <summary>
    /// MovesEvaluatedPerMoveMinMaxType
    /// </summary>
    public enum MovesEvaluatedPerMoveMinMaxType
    {
        Min = 1,
        Max = 100000
    }
}
