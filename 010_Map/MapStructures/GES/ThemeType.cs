using System;

namespace Belmebex.Map.MapStructures.GES
{
    /// <summary>
    /// Theme type van ge.
    /// </summary>
    [Flags]
    public enum ThemeType
    {
        /// <summary>
        /// None is 0, and Natural and Abstract are separate bits that combine to 3.
        /// </summary>
        None = 0,
        Natural = 1 << 0,
        Abstract = 1 << 1,
    }
}
