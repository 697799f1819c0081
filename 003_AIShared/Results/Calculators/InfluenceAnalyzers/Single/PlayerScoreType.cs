using System;
using Belmebex.Game;
using Belmebex.GlobalUtil;

namespace Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single
{
  /// <summary>
  /// If a single flag is only used by Belmebex AI or in the viewer (that is calculated only 
  /// for the player at the root) it will be specified.
  /// </summary>
  [Flags]
  enum PlayerScoreType
  {
    ///<summary>
    ///PlayerArmiesToAdd (all kind of armies)/ SumPlayerArmiesToAdd
    ///
    ///SAPA on relative values.
    ///
    ///How much is the ratio of possible adition for this player compared to others in a one step 
    ///ahead version. Give sensible hypotetical values for the number of armies added by the 
    ///opposite players allow the recurrent function to identify a turn where no (or few) 
    ///armies will be aqquired to the players (as end if turns or turns in which the player has lst 
    ///of the continents or reacht is max).
    ///
    ///Observations
    ///Unlike the AI version with absolute SAPA this one gives a constant sensible result that 
    ///does not require virtual players (can be exected on the users side).
    ///</summary>
    ArmiesToAdd_Perc = 0x0000001,

    ///<summary>
    ///An absolute percentage of how many players he has now over the total players (like in the AI).
    ///
    ///Observations
    ///This statistical measure is composed for the otherwise overly rational behavior of the AI 
    ///stimation in other scores. 
    ///</summary>
    CountOpponents = 0x0000004,

    ///<summary>
    ///This score is a two step form of SAPA. A safer way than giving it afterwards by 
    ///recalculating with a specific seed. SAPA is corrected by calculating SAPA to the others.
    ///</summary>
    ArmiesToAdd_PercBoosted = 0x0000008,

    /// <summary>
    /// Is the same to ArmiesToAdd_Perc but divided by the max of the list.
    /// </summary>
    ArmiesToAdd_PercCorrected = 0x0000010,

    /// <summary>
    /// The assigned bits are 0x1, 0x4, 0x8, 0x10 and 0x20, and 0x2 is not among them. A new member
    /// must take a bit outside this set, or combined scores become ambiguous. This member is the
    /// highest, so 0x40 is the next bit above the list.
    /// </summary>
    Absolute_ArmiesToAdd = 0x0000020,
  }
}
