/*
 * Combinable flags recording how a map object is selected, allowing bitwise combinations.
 */
using System;
using Belmebex.Map;

namespace Belmebex.MapRenderer
{
    [Flags]
    public enum MapObjectSelectedType
    {
        None = 0,
        Mode_Default = 1,
        Mode_Special = 2,
        Once = 4,
    }
}
