namespace Belmebex.MapRenderer
{
    public enum RenderMapStageType
    {
        BeforeGES,
        AfterGES,
        AfterTerrArmyIndicators
    }
}
