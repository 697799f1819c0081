/*
 * Flag set of end-turn extras. Each value is one bit, so values combine with |. None is 0, and All
 * (int.MaxValue) has every bit set.
 */
using System;

namespace Belmebex.Game
{
    /// <summary>
    /// EndTurnSpecialType
    /// </summary>
    [Flags]
    public enum EndTurnSpecialType
    {
        None = 0,
        AddArmiesToMove = 1,
        AddArmiesToAddCont = 2,
        AddArmiesToAddReinforce = 4,
        HIC_MaxResCount = 8,
        HIC_ArmiesToAdd = 16,
        HIC_ActivationRoad = 32,
        HIC_ActivationSeaBelmebex = 64,
        All = 2147483647
    }
}
