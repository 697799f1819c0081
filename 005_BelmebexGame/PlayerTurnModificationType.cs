/*
 * Names which field of the current turn changed, from the player and the has-done flags to the
 * army and road counters, plus All.
 */
namespace Belmebex.Game
{
    /// <summary>
    /// PlayerTurnModificationType
    /// </summary>
    public enum PlayerTurnModificationType
    {
        Player,
        HasMoved,
        HasAttacked,
        HasReinforced,
        HasHandedInCards,
        ArmiesToMove,
        ArmiesToAdd,
        CountTerritoriesConquered,
        RoadActionCountToDo,
        RoadActionTypeToDo,
        All
    }
}
