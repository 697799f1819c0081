namespace Belmebex.Map
{
    /// <summary>
    /// The sides of the grid, seen from a grid element; the values follow RectangleImage.LocationType,
    /// whose count sizes RectangleImage.Base.Direction_GEDistanceToTerr.
    /// </summary>
    public enum GridType
    {
        /// <summary>
        /// None is 0, so a default GridType means no side.
        /// </summary>
        None,
        Hex_North,
        Hex_East,
        Hex_South,
        Hex_West,
    }
}
