namespace Belmebex.Map
{
    /// <summary>
    /// Het type kijkrichting.
    /// </summary>
    public enum KijkRichtingType
    {
        /// <summary>
        /// There is no None member, so a default value reads as Linksboven.
        /// </summary>
        Linksboven,
        Boven,
        Rechtsboven,
        Rechtsonder,
        Onder,
        Linksonder,
    }
}
