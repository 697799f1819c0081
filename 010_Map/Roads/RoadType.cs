/*
 * Road kinds numbered 0 to 2, with undefined kept apart as -1.
 */
namespace Belmebex.Map.Roads
{
    /// <summary>
    /// RoadType waardes
    /// </summary>
    public enum RoadType
    {
        WaterToWater,
        TerritoryToTerritory,
        TerritoryToWater,
        undefined = -1,
    }
}
