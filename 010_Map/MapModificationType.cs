/*
 * Kinds of map modification, with values 0 to 2 in order.
 */
namespace Belmebex.Map
{
    public enum MapModificationType
    {
        ColorNoContinent,
        Image,
        SkinType,
    }
}
