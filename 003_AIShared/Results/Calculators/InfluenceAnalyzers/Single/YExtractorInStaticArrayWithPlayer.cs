/*
 * Compares square indices by their value in one player's row of a float table, putting larger
 * values first. SetData must be called before any comparison. The comparer keeps the array
 * reference itself, so later writes to the table change the results.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Belmebex.AI_Shared.Results.Calculators.InfluenceAnalyzers.Single
{
    class YExtractorInStaticArrayWithPlayer : IComparer<int>
    {
        private int YExtractor_player;

        private float[,] staticArray;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public YExtractorInStaticArrayWithPlayer()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetData(int player_, float[,] array_)
        {
            YExtractor_player = player_;
            staticArray = array_;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(int x, int y)
        {
            if (x == y)
            {
                return 0;
            }

            // If x holds 3.0 and y holds 1.0, the result is -1 and x sorts first. A smaller or
            // equal value for x returns 1.
            if (staticArray[YExtractor_player, x] > staticArray[YExtractor_player, y])
            {
                return -1;
            }

            return 1;
        }
    }
}
