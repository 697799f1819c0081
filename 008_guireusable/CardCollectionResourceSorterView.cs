/*
 * Orders CardCollectionResource values for sorting, through both the generic and the non-generic
 * comparer interface, using the same four keys. The keys are EersteCard ascending, then
 * ResourceType ascending, then ResourceCount descending, then CardsCount ascending. Each key is
 * consulted only when all earlier keys tie.
 */
using System.Collections.Generic;
using Belmebex.Game;

namespace Belmebex.GuiReusable
{
    /// <summary>
    /// Has no fields, so one instance can be shared between any number of sorts.
    /// </summary>
    class CardCollectionResourceSorterView : IComparer<CardCollectionResource>, System.Collections.IComparer
    {
        internal CardCollectionResourceSorterView()
        {
        }

        #region IComparer Members

        /// <summary>
        /// For example, x with EersteCard 3 sorts before y with EersteCard 5 whatever the other
        /// keys hold; with equal EersteCard and ResourceType, a count of 4 sorts before a count of
        /// 2.
        /// </summary>
        public int Compare(CardCollectionResource kcx, CardCollectionResource kcy)
        {
            // Compare eerste kaart:
            if (kcx.EersteCard < kcy.EersteCard)
            {
                return -1;
            }
            else if (kcx.EersteCard > kcy.EersteCard)
            {
                return 1;
            }
            // resourcetype:
            if (kcx.ResourceType < kcy.ResourceType)
            {
                return -1;
            }
            else if (kcx.ResourceType > kcy.ResourceType)
            {
                return 1;
            }
            // resourcecount:
            if (kcx.ResourceCount > kcy.ResourceCount)
            {
                // The comparisons are reversed here, so the larger ResourceCount comes first.
                return -1;
            }
            else if (kcx.ResourceCount < kcy.ResourceCount)
            {
                return 1;
            }
            // Cardcount:
            if (kcx.CardsCount < kcy.CardsCount)
            {
                return -1;
            }
            else if (kcx.CardsCount > kcy.CardsCount)
            {
                return 1;
            }
            // Zero only when all four keys are equal.
            return 0;
        } // end of compare

        /// <summary>
        /// Repeats the generic ordering for APIs that take the non-generic IComparer.
        /// </summary>
        public int Compare(object x, object y)
        {
            // Both arguments must be CardCollectionResource; any other type makes the cast throw
            // InvalidCastException.
            CardCollectionResource kcx = (CardCollectionResource)x;
            CardCollectionResource kcy = (CardCollectionResource)y;
            // Compare eerste kaart:
            if (kcx.EersteCard < kcy.EersteCard)
            {
                return -1;
            }
            else if (kcx.EersteCard > kcy.EersteCard)
            {
                return 1;
            }
            // resourcetype:
            if (kcx.ResourceType < kcy.ResourceType)
            {
                return -1;
            }
            else if (kcx.ResourceType > kcy.ResourceType)
            {
                return 1;
            }
            // resourcecount:
            if (kcx.ResourceCount > kcy.ResourceCount)
            {
                return -1;
            }
            else if (kcx.ResourceCount < kcy.ResourceCount)
            {
                return 1;
            }
            // Cardcount:
            if (kcx.CardsCount < kcy.CardsCount)
            {
                return -1;
            }
            else if (kcx.CardsCount > kcy.CardsCount)
            {
                return 1;
            }
            return 0;
        } // end of compare

        #endregion
    } // end of class CardCollectionResourceSorterView
}
