namespace Belmebex.Map
{
    /// <summary>
    /// Het type longitude/latitude afbeelden.
    /// </summary>
    public enum LongitudeLatitudeDrawType
    {
        /// <summary>
        /// Straight is 0, so it is the default drawing type.
        /// </summary>
        Straight, // lat: één recht verticaal streepje.
        Curved, // lat: twee identieke gebogen streepjes.
    }
}
