using System;
using Belmebex.Game;
using Belmebex.GlobalUtil;

namespace Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single
{
  /// <summary>
  /// This flags enum has no None member, so the value 0 has no name.
  /// </summary>
  [Flags]
  enum PlayerArmiesType
  {
    /// <summary>
    /// Though listed first, this is the highest bit, 0x200. Bits 0x1 to 0x200 are all taken, so a
    /// new member needs 0x400.
    /// </summary>
    ArmiesToAddPlayerTurn_Real = 0x00000200,

    /// <summary>
    ///will wipeout or serously disarm players with lots of cards dues to the high 
    ///number of armies gained by getting the cards. 
    ///it also feds the the systen with information to make the security algorithms 
    ///work propperly with lots of cards
    ///</summary>
    ArmiesPresent_Real = 0x00000001,

    /// <summary>
    /// It is useful to help the AI move its armies from single continents limiting the Snapshots to those that can be connected from others.
    /// It is also useful for the user to see if AI is using its armies right.
    /// </summary>
    ArmiesPresent_Real_ConnectedTo_OccCont = 0x00000080,

    ArmiesPresent_Estimate = 0x00000002,

    /// <summary>
    /// Use it to help AI predict the probbability of getting cards and how much will be.
    /// Use it for critical turns, endings rounds or adverse incremental environments.
    /// </summary>
    ArmiesToAddCards = 0x00000004,

    ArmiesToAddCardsPot = 0x00000100,

    /// <summary>
    /// Real and Estimate of the same quantity are separate bits, so both may be set at once.
    /// </summary>
    ArmiesToAddReinforce_Real = 0x00000008,

    ArmiesToAddReinforce_Estimate = 0x00000010,

    ArmiesToAddContinents_Real = 0x00000020,

    ArmiesToAddContinents_Estimate = 0x00000040,
  }
}
