namespace Belmebex.Map.RectangleImage
{
    /// <summary>
    /// Locatietype van een aanwijzer van rechthoekige afbeelding
    /// </summary>
    public enum LocationType
    {
        /// <summary>
        /// None is 0 and is the default, and the four directions are 1 to 4.
        /// </summary>
        None,
        North,
        East,
        South,
        West,
    }
}
