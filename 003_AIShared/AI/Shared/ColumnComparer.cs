/*
 * Orders integer row indices of a two-dimensional table so that rows with larger values in one
 * chosen column come first. Initialize must store the table and column before any Compare.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
namespace AI.Shared
{
    class ColumnComparer : IComparer<int>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ColumnComparer()
        {
        }

        internal int Index;
        int[,] Table;
        int Column;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Initialize(int[,] k, int v)
        {
            Table = k;
            Column = v;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(int k, int l)
        {

            // Subtracting k's cell from l's gives descending order: cells 3 and 7 give 4, so row k
            // sorts after row l.
            return Table[l, Column] - Table[k, Column];
        }
    }
}
