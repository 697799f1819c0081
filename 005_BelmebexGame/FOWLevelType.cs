namespace Belmebex.Game
{
    /// <summary>
    /// FOW level type
    /// </summary>
    public enum FOWLevelType
    {
        /// <summary>Light</summary>
        Light,
        /// <summary>Dark</summary>
        Dark
    }
}
