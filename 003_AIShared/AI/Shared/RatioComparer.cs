/*
 * Orders row indices by the ratio of cells taken from two parallel tables in one column, with the
 * highest ratio first. Initialize stores both tables and the column, and each Compare works out
 * both ratios again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
namespace AI.Shared
{
    class RatioComparer : IComparer<int>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal RatioComparer()
        {
        }

        internal int Index;
        int[,] Numerators;
        int[,] Denominators;
        int Column;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Initialize(int[,] k, int[,] l, int m)
        {
            Numerators = k;
            Denominators = l;
            Column = m;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(int k, int l)
        {
            // Casting to float before dividing keeps the fraction, where integer division would
            // turn 3/4 into 0.
            float m = (float)Numerators[k, Column] / (float)Denominators[k, Column];
            float n = (float)Numerators[l, Column] / (float)Denominators[l, Column];
            // Ratios 0.75 for k and 0.5 for l make m larger, so -1 puts k first; when neither test
            // holds, as with a 0/0 NaN, the rows count as equal.
            if (m > n + float.Epsilon)
            {
                return -1;
            }
            if (n > m + float.Epsilon)
            {
                return 1;
            }
            return 0;
        }
    }
}
