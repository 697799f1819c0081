/*
 * Render stage identifiers with implicit sequential values from zero; unlike the neighbouring
 * enums, they are not combinable flags.
 */
namespace Belmebex.MapRenderer
{
    public enum RenderMapStageType
    {
        BeforeGES,
        AfterGES,
        MapExtras_BeforeVisitedCache,
        Under,
        BelowPlayers,
        ObjectsIndicatorsPlayer,
        AfterTerrArmyIndicators,
        OnTop
    }
}
