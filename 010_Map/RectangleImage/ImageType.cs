/*
 * Image kinds; None takes 0, so each trailing number equals the value.
 */
namespace Belmebex.Map.RectangleImage
{
    /// <summary>
    /// Type afbeelding
    /// </summary>
    public enum ImageType
    {
        None,
        SeaShip, //1
        SeaCreature, //2
        CompassRose, //3
        Loxodrome, //4
    }
}
