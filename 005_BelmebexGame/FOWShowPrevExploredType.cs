/*
 * Three ways to show previously explored areas: completely, as outline, or not.
 */
namespace Belmebex.Game
{
    /// <summary>
    /// FOWShowPrevExploredType
    /// </summary>
    public enum FOWShowPrevExploredType
    {
        Completely,
        Outline,
        Not
    }
}
