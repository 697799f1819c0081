/*
 * Flags that select territory reinforcement scores; each member has its own bit from 0x00001 to
 * 0x00010, so several can be combined, and None is zero.
 */
using System;
using Belmebex.GlobalUtil;
using Belmebex.Game;
using Belmebex.AI_Shared.Influence.Calculators.Move;
using Belmebex.AI_Shared.Node;

namespace Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single
{
  [Flags]
  enum TerritoryReinforceScoreType
  {
    None = 0x00000,

    ChanceConqueredForCard_OptimumCardsPot = 0x00001,

    ChanceConqueredForCard = 0x00002,

    ChanceConqueredForCont = 0x00004,

    PlayerCont_Armies_ContInfluence = 0x00008,

    MinDistance_HostileTerr = 0x00010,
  }
}
