using System;
using Belmebex.Game;

namespace Belmebex.AI_Shared
{
  /// <summary>
  /// Type of Minimax algorithm to be used.
  /// </summary>
  enum MinMaxType
  {
    /// <summary>
    /// Minimax algorithm between two players.
    /// </summary>
    MinMax,

    /// <summary>
    /// Max max algorithm between two players. Suitable for player1 vs player2 algos.
    /// </summary>
    MaxMax,

    /// <summary>
    /// Max max algorithm between two players with calls to PlayerTurn.Reset() between update of 
    /// the game state. Calls to Reset() are needed so the algorithm consider the real number of armies a 
    /// player may have to add during its next turn.
    /// </summary>
    MaxMax_WithPlayerTurnResets,

  }
}
