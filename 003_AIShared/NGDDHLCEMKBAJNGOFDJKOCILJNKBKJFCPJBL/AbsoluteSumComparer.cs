/*
 * Orders item indices by the sum of absolute values of each item's score vector, for use as an
 * IComparer<int> when sorting an index array. Prepare fills sums from the vectors first; Compare
 * then reads only sums and breaks ties by index, so equal items keep a fixed order.
 */
namespace NGDDHLCEMKBAJNGOFDJKOCILJNKBKJFCPJBL
{
    internal class AbsoluteSumComparer : System.Collections.Generic.IComparer<int>
    {
        private int count;
        private int dimension;
        /// <summary>
        /// sums[i] holds the absolute score sum of vectors[i], so every index passed to Compare
        /// must be below the item count.
        /// </summary>
        internal float[] sums;
        private bool ascending;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal AbsoluteSumComparer(int itemCount, int itemDimension)
        {
            sums = new float[itemCount];
            count = itemCount;
            dimension = itemDimension;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void Prepare(bool sortAscending, Belmebex.GlobalUtil.PlayerValueArray[] vectors)
        {
            ascending = sortAscending;
            // For example, with dimension 2 the scores (2, -3) sum to 5 and (4, 0) sum to 4, so an
            // ascending sort puts the second item first.
            for (int i = 0; i < count; i++)
            {
                float sum = 0.0f;
                for (int j = 0; j < dimension; j++)
                {
                    sum += System.Math.Abs(vectors[i].PlayerScores[j]);
                }
                sums[i] = sum;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int Compare(int x, int y)
        {
            float difference = sums[x] - sums[y];
            if (ascending)
            {
                // float.Epsilon is the smallest positive float, so in practice only a difference
                // of exactly zero counts as a tie.
                if (difference < -float.Epsilon) return -1;
                else if (difference > +float.Epsilon) return +1;
                // A tie falls back to index order here, and to reversed index order in the
                // descending branch.
                return x - y;
            }
            else
            {
                if (difference < -float.Epsilon) return +1;
                else if (difference > +float.Epsilon) return -1;
                return y - x;
            }
        }
    }
}
