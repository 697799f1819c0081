/*
 * Orders item indices by one chosen score component of a shared vector array, either ascending or
 * descending. Prepare stores the component index, the direction and the array, and it must be
 * called before Compare. The same instance can be prepared again to sort by another component.
 */
namespace NGDDHLCEMKBAJNGOFDJKOCILJNKBKJFCPJBL
{
    internal class ComponentComparer : System.Collections.Generic.IComparer<int>
    {
        private int componentIndex;
        private bool ascending;
        private Belmebex.GlobalUtil.PlayerValueArray[] vectors;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal ComponentComparer()
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Prepare(int index, bool sortAscending, Belmebex.GlobalUtil.PlayerValueArray[] items)
        {
            componentIndex = index;
            ascending = sortAscending;
            // The array itself is kept rather than a copy of its values, so changes to its vectors
            // show up in later comparisons.
            vectors = items;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int Compare(int x, int y)
        {
            // When both indices are the same, the method returns 0 without reading the vectors.
            if (x == y)
            {
                return 0;
            }
            // For example, with componentIndex 1 the scores (0, 7) and (0, 3) give a difference of
            // 4, so ascending returns +1 and descending returns -1.
            float difference = vectors[x].PlayerScores[componentIndex] - vectors[y].PlayerScores[componentIndex];
            if (ascending)
            {
                if (difference < -float.Epsilon)
                {
                    return -1;
                }
                else if (difference > +float.Epsilon)
                {
                    return +1;
                }
                // Ties return 0 with no index tie-break, so equal items stay in whatever order the
                // sorting routine leaves them.
                return 0;
            }
            else
            {
                if (difference < -float.Epsilon)
                {
                    return +1;
                }
                else if (difference > +float.Epsilon)
                {
                    return -1;
                }
                return 0;
            }
        }
    }
}
