/*
 * Influence analyzer kinds whose explicit numeric values do not follow their declaration order.
 */
namespace Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers
{
  enum InfluenceAnalyzerType
  {
    Real = 0,

    MaxMax_1Player_EndTurn_Real = 5,

    SourceSafe_Reinforce = 1,

    Placing = 2,

    AddArmies = 3,

    ContWeakestTerr = 4,
  }
}
