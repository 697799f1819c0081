/*
 * Non-generic comparer that sorts territories by ascending GECenter Y and breaks ties by Center Y.
 */
using System.Collections;

namespace Belmebex.MapRenderer
{
    public class Sort_Terr_Y_ASC : IComparer
    {
        public Sort_Terr_Y_ASC()
        {
        }

        public int Compare(object x, object y)
        {
            // Both casts throw InvalidCastException if either item is not a Territory.
            Belmebex.Map.Territory territory1 = (Belmebex.Map.Territory)x;
            Belmebex.Map.Territory territory2 = (Belmebex.Map.Territory)y;
            // Subtraction gives the sign directly, e.g. 5 against 9 yields -4, so the first
            // territory sorts earlier.
            if (territory1.GECenter.Y == territory2.GECenter.Y)
                return territory1.Center.Y - territory2.Center.Y;
            else
                return territory1.GECenter.Y - territory2.GECenter.Y;
        }
    }
}
