using System;

namespace Belmebex.Map
{
    /// <summary>
    /// Waardetype van de BtegrensObject bits. Het aantal opties is even dus we kunnen gebruik maken van XOR.
    /// </summary>
    [Flags]
    public enum BitsValType
    {
        /// <summary>
        /// Zero means no bit is set, so a test such as (v &amp; Road) == None checks that Road is
        /// clear. Each member has its own bit, 0 to 6, so a new member needs an unused bit.
        /// </summary>
        None = 0,
        /// <summary>
        /// Het hok is per definitie wel bruikbaar. Soms niet echter want bij territorium ontstaat onbruikbaarheid in externe berekeningen (dubbele kust).
        /// </summary>
        Usable = 1 << 0,
        KijkRichting = 1 << 1,
        Road = 1 << 2,
        /// <summary>
        /// Op hok zit een object.
        /// </summary>
        Object = 1 << 3,
        /// <summary>
        /// Buurman is een hok waar op een of meer objecten ps zit.
        /// </summary>
        Object_Neighbor = 1 << 4,
        /// <summary>
        /// Construeerhok.
        /// </summary>
        Constructor = 1 << 5,
        /// <summary>
        /// Hok zit op de grens met een ander ge, maar het is niet mogelijk een object te zetten dat zichtbaar is over de grens heen.
        /// Alleen wordt gebruikt in de route finder.
        /// </summary>
        Cont_Border = 1 << 6,
    }
}
