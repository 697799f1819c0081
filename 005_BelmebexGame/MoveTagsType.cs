/*
 * Single-bit tags describing a move, which combine with |. None is 0, and All (int.MaxValue) has
 * every bit set.
 */
using System;

namespace Belmebex.Game
{
    /// <summary>
    /// MoveTagsType
    /// </summary>
    [Flags]
    public enum MoveTagsType
    {
        None = 0,
        ConquersContinent = 1,
        MoveSourceArmiesMaxPerTerritory = 2,
        MoveSourceAllMoved = 4,
        MoveDestArmiesMaxPerTerritory = 8,
        AddArmiesAllAdded = 16,
        ActivateRoad = 64,
        DeActivateRoad = 128,
        Illegal_HIC = 256,
        All = 2147483647
    }
}
