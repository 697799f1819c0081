using System;

namespace Belmebex.Game
{
    /// <summary>
    /// A move of the real game (history, network, replay); see MoveBase.
    /// </summary>
    [Serializable]
    public class Move : MoveBase
    {
    }
}
