/*
 * Names which player-state field changed: territories, added or removed cards, continents,
 * placement, fog display or armies lost.
 */
namespace Belmebex.Game
{
    /// <summary>
    /// PlayerStateModificationType
    /// </summary>
    public enum PlayerStateModificationType
    {
        Territories,
        AddCards,
        RemoveCards,
        Continents,
        HasPlaced,
        FOWStatusDisplay,
        ArmiesLost
    }
}
