using System;

namespace Belmebex.Game
{
    /// <summary>
    /// Base of the state objects (territory, player, continent, road) of a game state: its index and its game state.
    /// </summary>
    [Serializable]
    public abstract class GameStateVolatileObject
    {
        protected int _index;
        protected GameStateVolatileBase _gsVolBase;

        protected GameStateVolatileObject(int index, GameStateVolatileBase gsVolBase)
        {
            _index = index;
            _gsVolBase = gsVolBase;
        }

        /// <summary>
        /// Keeps the source's index but binds to the given game state, so a copy refers to its new
        /// state, not the source's.
        /// </summary>
        protected GameStateVolatileObject(GameStateVolatileObject source, GameStateVolatileBase gsVolBase)
            : this(source.Index, gsVolBase)
        {
        }

        public int Index
        {
            get { return _index; }
        }
    }
}
