using System;
using Belmebex.GlobalUtil;
using Belmebex.Game;
using Belmebex.AI_Shared.Influence.Calculators.Move;
using Belmebex.AI_Shared.Node;

namespace Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single
{
  enum ResourceCountForCountCardsType
  {
    /// <summary>
    /// None is 0, the default of an unassigned field of this type. This is not a flags enum, so
    /// Avg_AddCardPotential is 1.
    /// </summary>
    None,

    ///<summary>
    ///Select cards to be traded in based on a outcome armies-card ratio and traded with the 
    ///highest value of all posible (no matter ryhmic position). the examination of the real 
    ///significance of the value in an excetuted board is that this is the alogrythm that form the cards 
    ///times stream that all BreadAndButter players identified.
    ///All cards are assumed to be in use by the player.
    ///</summary>
    Avg_AddCardPotential,
  }
}
