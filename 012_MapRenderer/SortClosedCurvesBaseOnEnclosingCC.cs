/*
 * Comparer that orders closed curves by enclosing-curve chain membership rather than by position
 * or size.
 */
using System.Collections;
using System.Collections.Generic;
using Belmebex.Map;

namespace Belmebex.MapRenderer
{
    class SortClosedCurvesBaseOnEnclosingCC : IComparer<ClosedCurveBase>
    {
        public int Compare(ClosedCurveBase x, ClosedCurveBase y)
        {
            // Returns -1 when x lies in y's enclosing chain and 1 in the reverse case.
            if (y.IsInEnclosingClosedCurveChain(x))
                return -1;
            if (x.IsInEnclosingClosedCurveChain(y))
                return 1;
            // Curves unrelated in either direction compare equal.
            return 0;
        }
    }
}
