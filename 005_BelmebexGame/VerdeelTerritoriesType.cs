/*
 * Five difficulty levels from VeryEasy to VeryHard, numbered 0 to 4.
 */
namespace Belmebex.Game
{
    /// <summary>
    /// VerdeelTerritoriesType
    /// </summary>
    public enum VerdeelTerritoriesType
    {
        VeryEasy,
        Easy,
        Normal,
        Hard,
        VeryHard
    }
}
