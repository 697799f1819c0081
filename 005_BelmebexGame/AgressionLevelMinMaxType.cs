/*
 * Bounds a symmetric aggression range from -10 to 10, centred on 0.
 */
namespace Belmebex.Game
{
    /// <summary>
    /// AgressionLevelMinMaxType
    /// </summary>
    public enum AgressionLevelMinMaxType
    {
        Min = -10,
        Average = 0,
        Max = 10
    }
}
