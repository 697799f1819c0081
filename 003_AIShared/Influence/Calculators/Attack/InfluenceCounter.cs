using Belmebex.GlobalUtil;
using Belmebex.Game;
using Belmebex.AI_Shared.Influence.Calculators.Move;

namespace Belmebex.AI_Shared.Influence.Calculators.Attack
{
  /// <summary>
  /// This is not a flags enum. Values follow declaration order from 0, so reordering members
  /// changes their stored numbers.
  /// </summary>
  enum InfluenceCountMinType
  {

    MaxMax_1Player_EndTurn,
    /// <summary>
    /// Zero has the value 1 here, not 0.
    /// </summary>
    Zero,

    #region Info
    /// <summary>
    /// One player hostile using the max amount of cards it can possess per turn.
    /// Player beeing assaulted using the max amount of cards it can possess per turn.
    /// </summary>
    #endregion
    CardsMaxContMax,

    #region Info
    /// <summary>
    /// One player hostile using the max amount of cards it can possess per turn.
    /// Player beeing assaulted using its cards pot and continents.
    /// </summary>
    #endregion
    CardsContPlayer,

    #region Info
    /// <summary>
    /// One player hostile using the max amount of cards it can possess per turn.
    /// Player beeing assaulted using the number of cards he gets this turn. So this algorithm
    /// calculates fairly how many armies the player gets per turn.
    /// </summary>
    #endregion
    CardsCardsMaxPerTurnContPlayer

  }
}
