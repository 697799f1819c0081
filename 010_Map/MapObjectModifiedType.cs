using System;

namespace Belmebex.Map
{
    /// <summary>
    /// Verandering van een GB
    /// </summary>
    [Flags]
    public enum MapObjectModifiedType
    {
        /// <summary>
        /// No member is zero, so a default value matches none of the named changes.
        /// </summary>
        Created = 1,
        Modified = 2,
        Removed = 4,
    }
}
