namespace Belmebex.Map.Plains
{
    /// <summary>
    /// Type vlakte
    /// </summary>
    public enum PlainType
    {
        /// <summary>
        /// There is no None member, so a default value is Polar.
        /// </summary>
        Polar,
        Moderate,
        Desert,
    }
}
