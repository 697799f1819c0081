/*
 * Single-bit resource flags that combine with |. None is 0, and All (int.MaxValue) has every bit
 * set.
 */
using System;

namespace Belmebex.Game
{
    /// <summary>
    /// ResourceType contains flags
    /// </summary>
    [Flags]
    public enum ResourceType
    {
        None = 0,
        ArmiesToAdd = 1,
        ArmiesToMove = 2,
        ActivationRoad = 4,
        ActivationSeaBelmebex = 8,
        All = 2147483647
    }
}
