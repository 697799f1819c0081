/*
 * Settings profile for a new game: a normal game or a ranking game.
 */
namespace Belmebex.Game
{
    /// <summary>
    /// NewGameSettingsProfileType
    /// </summary>
    public enum NewGameSettingsProfileType
    {
        Normal,
        RankingGame
    }
}
