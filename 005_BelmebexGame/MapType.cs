using System;

namespace Belmebex.Game
{
    /// <summary>
    /// MapType
    /// </summary>
    public enum MapType
    {
        /// <summary>Random</summary>
        Random,
        /// <summary>Saved</summary>
        Saved
    }
}
