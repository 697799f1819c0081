/*
 * Card kinds: Soldier, Sailor, Engineer, a joker and Joker_Virtueel.
 */
namespace Belmebex.Game
{
    /// <summary>
    /// CardType
    /// </summary>
    public enum CardType
    {
        Soldier,
        Sailor,
        Engineer,
        Joker,
        Joker_Virtueel
    }
}
