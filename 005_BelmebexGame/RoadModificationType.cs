/*
 * Names which road field changed: activation, deactivation permission, GES, fog display or display
 * value.
 */
namespace Belmebex.Game
{
    /// <summary>
    /// RoadModificationType
    /// </summary>
    public enum RoadModificationType
    {
        IsActivated,
        CanBeDeactivated,
        GES,
        FOWStatusDisplay,
        DisplayVal
    }
}
