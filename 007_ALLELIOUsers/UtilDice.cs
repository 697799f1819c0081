using System;
using System.Collections.Generic;

namespace Belmebex.GlobalUtil
{
    public class UtilDice
    {
        /// <summary>
        /// Memoizes results, keyed by a hash of (no1, no2), across all calls.
        /// </summary>
        private static Dictionary<int, float> _cache = new Dictionary<int, float>();

        /// <summary>
        /// Calculates chance of defeat no1 when no1 and no2 are random variables.
        /// </summary>
        /// <param name="no1">How much states winning no1 has.</param>
        /// <param name="no2">How much states losing no1 has.</param>
        /// <returns></returns>
        public static float CalcChanceOfDefeatNo1(int no1, int no2)
        {
            // no1 is checked first, so (0, 0) gives 1.
            if (no1 <= 0)
                return 1; // not possible

            if (no2 <= 0)
                return 0; //no1 always wins!

            // Only no1 <= no2 reaches the recursion and the cache; other cases use the complement.
            if (no1 > no2) // invert
                return 1 - CalcChanceOfDefeatNo1(no2, no1);


            // limit recursion: fix no2 < 500
            float multiplier;
            // Caps no2 at 500 and scales no1 by the same ratio; for example, (300, 1000) becomes
            // (150, 500). This bounds the recursion depth.
            if (no2 > 500)
            {
                multiplier = no2 / 500.0F;

                // you never lose or win on every event
                no1 = (int)Math.Round((float)no1 / multiplier);
                no2 = 500;

                return CalcChanceOfDefeatNo1(no1, no2);
            }

            int hash = UtilMemory.MakeHashCode(no1, no2);
            if (!_cache.ContainsKey(hash))
            {
                // Each step is equally likely to reduce either side by one, so the chance is the
                // average of the two outcomes. For example, (1, 1) gives 1/2·1 + 1/2·0 = 0.5.
                float chanceToComeThere = CalcChanceOfDefeatNo1(no1 - 1, no2) / 2 + CalcChanceOfDefeatNo1(no1, no2 - 1) / 2;

                _cache.Add(hash, chanceToComeThere);
            }

            return _cache[hash];
        }

        /// <summary>
        /// Calculates chance of victory no1 when no1 and no2 are random variables.
        /// </summary>
        /// <param name="no1">How much states winning no1 has.</param>
        /// <param name="no2">How much states losing no1 has.</param>
        /// <returns></returns>
        public static float CalcChanceOfVictoryNo1(int no1, int no2)
        {
            // A victory for no1 is a defeat of the other side, so the arguments are swapped.
            return CalcChanceOfDefeatNo1(no2, no1);
        }
    }
}
