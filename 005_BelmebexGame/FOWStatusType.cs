/*
 * Fog-of-war status as single bits, with None (0) meaning no status. TerritoryStateFOW starts new
 * territories at NeverExplored.
 */
using System;

namespace Belmebex.Game
{
    /// <summary>
    /// FOWStatusType
    /// </summary>
    [Flags]
    public enum FOWStatusType
    {
        None = 0,
        NeverExplored = 1,
        PreviouslyExplored = 2,
        CurrentlyExplored = 4
    }
}
