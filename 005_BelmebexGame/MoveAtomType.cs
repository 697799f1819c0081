/*
 * Kinds of elementary state change that a move is built from: territory, card, player, turn,
 * game-status, road, neighbor and display-value edits. Values count up from 0 in declared order,
 * so inserting a member renumbers every member after it.
 */
namespace Belmebex.Game
{
    /// <summary>
    /// MoveAtomType
    /// </summary>
    public enum MoveAtomType
    {
        ModifyTerritory,
        OccupyTerritory,
        ReceiveCards,
        RemoveCards,
        ModifyPlayerState,
        ModifyPlayerTurn,
        ChangeTurn,
        ChangeTurnCount,
        ChangeGameStatus,
        ChangeCountEndTurnSpecial,
        ChangeArmiesToAddReinforce_EndTurnSpecial,
        ChangeArmiesToAddContinents_EndTurnSpecial,
        ChangeRoadIsActivated,
        ChangeRoadCanBeDeactivated,
        SetRoadGES,
        SetRoadIndexen_GES_StartCrossMapBoundary,
        ArmiesLost,
        AddNeighbor,
        RemoveNeighbor,
        RoadsUsed,
        ChangeDisplayVal
    }
}
