/*
 * Six corner position values, numbered 0 to 5 in declaration order.
 */
namespace Belmebex.Map
{
    public enum HoekpuntLokatie
    {
        Linksboven,
        Rechtsboven,
        Rechts,
        Rechtsonder,
        Linksonder,
        Links
    }
}
