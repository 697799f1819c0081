namespace Belmebex.Game
{
    /// <summary>
    /// GameStatusChangeDelegate
    /// </summary>
    public delegate void GameStatusChangeDelegate(GameStatusType sFrom, GameStatusType sTo);
}
