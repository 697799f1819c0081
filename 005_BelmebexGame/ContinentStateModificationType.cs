/*
 * Names which continent field changed: owning player or displayed fog-of-war status.
 */
namespace Belmebex.Game
{
    /// <summary>
    /// ContinentStateModificationType
    /// </summary>
    public enum ContinentStateModificationType
    {
        Player,
        FOWStatusDisplay
    }
}
