namespace Belmebex.Game
{
    /// <summary>
    /// FOWVisibilityChangedDelegate
    /// </summary>
    internal delegate void FOWVisibilityChangedDelegate(FOWStatusType newStatus, FOWStatusType oldStatus);
}
