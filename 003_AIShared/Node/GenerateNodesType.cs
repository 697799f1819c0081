using System;
using Belmebex.GlobalUtil;
using Belmebex.Game;

namespace Belmebex.AI_Shared.Node
{
  /// <summary>
  /// Options to control the result of GenerateNodesAddArmies(). It is used for AddArmies nodes.
  /// </summary>
  [Flags]
  enum GenerateNodesAddArmiesType
  {
    /// <summary>
    /// No flags.
    /// </summary>
    None = 0,

    /// <summary>
    /// Bits do not follow declaration order: Max is 0x1, SafeFirstLineStrongestOpponent 0x2,
    /// SafeFirstLine 0x4 and MaxDiv2 0x8. Check the whole list before taking a bit.
    /// </summary>
    Max = 0x0001,

    /// <summary>
    /// FirstLineAddArmiesAI passes this on the first placing when the target list was not widened.
    /// </summary>
    MaxDiv2 = 0x0008,

    MaxDiv3 = 0x0010,

    MaxDiv4 = 0x0020,

    MaxDiv8 = 0x0040,

    SafeFirstLine = 0x0004,

    SafeFirstLineStrongestOpponent = 0x0002,

    /// <summary>
    /// ConquerMaxCardsPerTurn takes 0x400, above the chain flags 0x80 to 0x200, so 0x800 is the
    /// next free bit.
    /// </summary>
    ConquerMaxCardsPerTurn = 0x0400,

    ConquerEntireChain = 0x0080,

    ConquerOccupyEntireChain = 0x0100,

    ConquerOccupyEntireChain_LimitContinent = 0x0200,

    /// <summary>
    /// All flags.
    /// </summary>
    All = Int32.MaxValue,
  }

  /// <summary>
  /// Options to control the result of GenerateNodes().
  /// </summary>
  [Flags]
  enum GenerateNodesEndTurnSpecialType
  {
    /// <summary>
    /// No flags for tactics in GenerateNodes().
    /// </summary>
    None = 0,

    /// <summary>
    /// Both flags may be set together, giving the value 3.
    /// </summary>
    AddCardsPot = 1,

    AddCardsPot_MaxIfArmiesToAddCont = 2,

    /// <summary>
    /// All flags.
    /// </summary>
    All = Int32.MaxValue
  }

  /// <summary>
  /// Options to control the result of GenerateNodesAttack(). It is used for Attack nodes.
  /// </summary>
  [Flags]
  enum GenerateNodesAttackType
  {
    /// <summary>
    /// No flags for tactics in GenerateNodesAttack(). Attack nodes are mostly calculated to predict what will 
    /// happen at a given time in a game. For normal attacks (no attacks to players not visible, 
    /// no complicated situations) the affect borders and losses are very low and the same applies 
    /// to wins, and that's why the default is None. 
    /// </summary>
    None = 0,

    /// <summary>
    /// Generate the maximum amount of attack nodes. 
    /// </summary>
    Max = 0x0001,

    /// <summary>
    /// Generate maximum /2 attacks.
    /// </summary>
    MaxDiv2 = 0x0002,

    /// <summary>
    /// Generate maximum /4 attacks.
    /// </summary>
    MaxDiv4 = 0x0004,

    /// <summary>
    /// Each member shifts the previous one left: 0x8, 0x10, 0x20, 0x40, 0x80, and Conquer1 is
    /// 0x100. Inserting a member moves every later value.
    /// </summary>
    SofteningUp = MaxDiv4 << 1,

    ConquerMaxCardsPerTurn = SofteningUp << 1,

    ConquerEntireChain = ConquerMaxCardsPerTurn << 1,

    ConquerOccupyEntireChain = ConquerEntireChain << 1,
    
    ConquerOccupyEntireChain_LimitContinent = ConquerOccupyEntireChain << 1,

    Conquer1 = ConquerOccupyEntireChain_LimitContinent << 1,

    /// <summary>
    /// All flags.
    /// </summary>
    All = Int32.MaxValue,

  }

  /// <summary>
  /// Options to control the result of GenerateNodesMove(). It is used for Move nodes.
  /// </summary>
  [Flags]
  enum GenerateNodesMoveType
  {
    /// <summary>
    /// No flags for tactics in GenerateNodesMove().
    /// </summary>
    None = 0,

    /// <summary>
    /// Bits 0x1 to 0x800 are all taken, scattered out of declaration order, so a new member needs
    /// 0x1000.
    /// </summary>
    SafeSourceFirstLine = 0x0100,

    SafeSourceFirstLineStrongestOpponent = 0x0800,

    SafeDestFirstLine = 0x0004,

    SafeDestFirstLineStrongestOpponent = 0x0008,

    ConquerMaxCardsPerTurn = 0x0010,

    ConquerEntireChain = 0x0020,

    ConquerOccupyEntireChain = 0x0040,

    ConquerOccupyEntireChain_LimitContinent = 0x0080,

    Max = 0x0001,

    MaxDiv2 = 0x0200,

    MaxDiv4 = 0x0400,

    Move1 = 0x0002,

    /// <summary>
    /// All flags.
    /// </summary>
    All = Int32.MaxValue,

  }

  /// <summary>
  /// Options to control the result of GenerateNodes(). It is used for Attack nodes and Move nodes.
  /// </summary>
  [Flags]
  enum GenerateNodes_Props_AttackType
  {
    /// <summary>
    /// No flags.
    /// </summary>
    None = 0x00000000,

    AllowCardMutations = 0x00000001,

    /// <summary>
    /// All flags.
    /// </summary>
    All = Int32.MaxValue
  }
}
