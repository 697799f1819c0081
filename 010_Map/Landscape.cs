namespace Belmebex.Map
{
    /// <summary>
    /// waardetype van de landschap waarde op een hok
    /// </summary>
    public enum Landscape
    {
        /// <summary>
        /// Empty is 0, so a default value means no landscape.
        /// </summary>
        Empty,
        Water,
        Territory
    }
}
