/*
 * Orders indices by the int array passed to SetValues, with larger values first, so SetValues must
 * run before any sort.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
namespace AI.Shared
{
    class ValueComparer : IComparer<int>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ValueComparer()
        {
        }
        int[] Values;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetValues(int[] k)
        {
            Values = k;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(int k, int l)
        {
            // A value of 2 at k and 9 at l gives 7, so k sorts after l.
            int m = Values[l] - Values[k];
            return m;
        }
    }
}
