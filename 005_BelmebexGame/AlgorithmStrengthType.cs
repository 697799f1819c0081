/*
 * Five strength levels with odd values from 1 to 9, stepping by 2.
 */
namespace Belmebex.Game
{
    /// <summary>
    /// AlgorithmStrengthType
    /// </summary>
    public enum AlgorithmStrengthType
    {
        VeryWeak = 1,
        Weak = 3,
        Medium = 5,
        Strong = 7,
        VeryStrong = 9
    }
}
