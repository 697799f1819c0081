using System;
using Belmebex.GlobalUtil;
using Belmebex.Game;
using Belmebex.AI_Shared.Influence.Calculators.Move;
using Belmebex.AI_Shared.Node;

namespace Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single
{
  /// <summary>
  /// If a single flag is only used by Belmebex AI or in the viewer (that is calculated only 
  /// for the player at the root) it will be specified.
  /// </summary>
  [Flags]
  enum TerritoryContinentOccupiedScoreType
  {
    /// <summary>
    /// None is 0, and the two members below are separate bits that may be combined.
    /// </summary>
    None = 0,

    ///<summary>
    ///Calculates the influence of this territory over the neighboring ones when 
    ///Influence_PT_D0 is None.
    ///
    /// Is only calculated if territory player and is not border territory.
    ///
    ///Observations
    ///Is better to attack a slightly stronger territory that has a very few strong neighboring enemies that 
    ///a weak blocked within a continent.
    ///If the territory is a good defensive front get the territory score multiplied by the lower value got 
    ///marking as analyzed successfully all first depth terrs conected to territories of opponents players.
    ///</summary>
    NetInfluenceFirstLine = 0x0001,

    /// <summary>
    /// The StrongestOpponent variant is bit 0x2, next to 0x1, so setting both gives 0x3.
    /// </summary>
    NetInfluenceFirstLineStrongestOpponent = 0x0002,
  }
}
