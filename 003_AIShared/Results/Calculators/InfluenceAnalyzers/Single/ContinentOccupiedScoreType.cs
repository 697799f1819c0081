using System;
using Belmebex.GlobalUtil;
using Belmebex.Game;
using Belmebex.AI_Shared.Node;

namespace Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single
{
  /// <summary>
  /// If a single flag is only used by Belmebex AI or in the viewer (that is calculated only 
  /// for the player at the root) it will be specified.
  /// </summary>
  [Flags]
  enum ContinentOccupiedScoreType
  {
    /// <summary>
    /// No score calculated.
    /// </summary>
    None = 0x000,

    ///<summary>
    ///All masks are returned sorted by punic frequency ascending.
    ///Mask patern: "111"
    ///
    ///Observations
    ///This one was really helpful to improve the AI but since is much similar to the one that follows “Armies needed for defense” its going out.
    ///</summary>
    WeakestTerr = 0x00001,

    /// <summary>
    /// WeakestTerr and its variants take bits 0x1 to 0x8, so several variants can be combined. For
    /// example, WeakestTerr | WeakestTerr_SO is 0x3.
    /// </summary>
    WeakestTerr_SO = 0x00002,

    WeakestTerr_CardsCardsPotCont = 0x00004,

    WeakestTerr_CardsMaxCont = 0x00008,

    ///<summary>
    ///For each player we calculate how many armies he needs to occupy the continent occupied after 
    ///the next turn (that the player to whom belong can fairly predict with CardsCardsPerTurn).
    ///The continent score is negative so indicate danger of losing.
    ///If the territory is in danger is important for the AI to know how much armies it needs to influence 
    ///the enemies to keep it.
    ///
    ///The minus obtained for each opponent is minused to the score.
    ///
    ///Observations
    ///If scarce information is available about the player, set it to static (useful to create computer 
    ///opponents that behave similarly)
    ///The score for player continents the player has conquered one step before are not penalized
    ///The AI does conquer continents in the first depth if founds pertinent.
    ///For a good performance it has to be calculated with the min player shorty than the attacker 
    ///(like STType.Static)
    ///</summary>
    Armies_NeededForDefense = 0x00010,

    /// <summary>
    /// The defense group repeats the same four variants in the next four bits, 0x10 to 0x80, so no
    /// member overlaps a WeakestTerr bit.
    /// </summary>
    Armies_NeededForDefense_SO = 0x00020,

    Armies_NeededForDefense_CardsCardsPotCont = 0x00040,

    Armies_NeededForDefense_CardsMaxCont = 0x00080,

    /// <summary>
    /// This takes the next bit after both groups, so a new member needs 0x200 or above.
    /// </summary>
    PlayerCont_CountTerr_HostileNeighbors = 0x00100,
  }
}
