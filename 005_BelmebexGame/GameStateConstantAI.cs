using System;

namespace Belmebex.Game
{
    /// <summary>
    /// The constant part of a game as the AI's copy of the state holds it.
    /// </summary>
    [Serializable]
    public class GameStateConstantAI : GameStateConstantBase
    {
        /// <summary>
        /// Takes over the source's references; nothing is deep-copied.
        /// </summary>
        public GameStateConstantAI(GameStateConstantBase source)
            : base(source)
        {
        }
    }
}
