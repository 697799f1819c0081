using System;
using Belmebex.GlobalUtil;
using Belmebex.Game;
using Belmebex.AI_Shared.Node;

namespace Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single
{
  /// <summary>
  /// Single only calculated at the end of a move during evaluation.
  /// </summary>
  enum CalcScoreType
  {
    /// <summary>
    /// Influence_PT_D0
    /// </summary>
    NodeTree_PT_D0,

    /// <summary>
    /// Used to score opponent-turn nodes in FirstLineAddArmiesAI.InitResults. This is not a flags
    /// enum, and values run 0 to 4 in declaration order, so this member is 1.
    /// </summary>
    NodeTree_Opponents_AddArmies,

    NodeTree_Opponents_CWT,

    /// <summary>
    /// A snapshot is added when an algorithm is trying to calculate the best 
    /// position of a border territory to move armies to. 
    /// * Only used while generating an attack node after a move node with a STType.Real. 
    /// * Only used when the attacked territory has hostile neighborghs.
    /// </summary>
    Snapshot_AddArmies,

    /// <summary>
    /// A snapshot is added when an algorithm is trying to calculate the weakest 
    /// territory of an occupied continent while adding armies to a territory. 
    /// * Not used while generating an attack node after a move node with a STType.Real. 
    /// * Only used while adding armies to a territory that has hostile neighborghs.
    /// </summary>
    Snapshot_CWT,

  }
}
