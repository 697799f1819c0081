/*
 * Names which territory field changed. TerritoryStateFOW passes FOWStatusDisplay, cast to int, to
 * OnTerritoryModified.
 */
namespace Belmebex.Game
{
    /// <summary>
    /// TerritoryStateModificationType
    /// </summary>
    public enum TerritoryStateModificationType
    {
        Player,
        Armies,
        AddNeighbor,
        RemoveNeighbor,
        FOWStatusDisplay
    }
}
