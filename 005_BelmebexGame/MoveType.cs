/*
 * Move kinds as single bits, so a set of kinds can be tested with &. AttackSuccesSpecial is
 * declared last but holds 256, between 128 and 512.
 */
using System;

namespace Belmebex.Game
{
    /// <summary>
    /// MoveType
    /// </summary>
    [Flags]
    public enum MoveType
    {
        None = 0,
        AttackFailure = 1,
        AttackSucces = 2,
        Move = 4,
        Reinforce = 8,
        AddArmies = 16,
        HandInCards = 32,
        EndTurn = 64,
        ChangeActivationRoad = 128,
        Resign = 512,
        EndTurnSpecial = 1024,
        AttackFailureSpecial = 2048,
        AttackSuccesSpecial = 256
    }
}
