using System.Runtime.CompilerServices;
using Belmebex.GlobalUtil;

namespace Belmebex.Game.Util
{
    /// <summary>
    /// All algorithms to calculate which person wins a battle should be in this file
    /// </summary>
    public static class BattleCalculation // static: wihtout any first-time-variable intialization
    {
        #region Subfunctions

        /// <summary>
        /// Equal counts give 0.5. Otherwise the smaller count is raised by one before asking
        /// UtilDice, and when n1 is the smaller, the complement is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static float fi_GetChance(int n1, int n2)
        {
            if (n1 == n2)
            {
                return 0.5f;
            }
            if (n1 > n2)
            {
                return UtilDice.CalcChanceOfDefeatNo1(n1, n2 + 1);
            }
            return 1f - UtilDice.CalcChanceOfVictoryNo1(n1 + 1, n2);
        }

        /// <summary>
        /// Both sides lose the smaller count, e.g. 5 against 3 ends 2 against 0. For an attack, a
        /// tie such as 3 against 3 leaves the defender 1, so an attack never ends with both sides
        /// empty; a road can.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void sf_TwoBattle_Exact(int n1_StatStart, out int n1_StatEnd, int n2_StatStart, out int n2_StatEnd, bool isAttack)
        {
            int losses = (n1_StatStart < n2_StatStart) ? n1_StatStart : n2_StatStart;
            n1_StatEnd = n1_StatStart - losses;
            n2_StatEnd = n2_StatStart - losses;
            if (isAttack && n1_StatEnd == 0 && n2_StatEnd == 0)
            {
                n2_StatEnd = 1;
            }
        }

        /// <summary>
        /// Each round, one side chosen with equal odds by rnd.Next(0, 2) loses one unit, until a
        /// side has none. Exactly one side ends at zero unless a side started at zero. Attack and
        /// road use this unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void sf_TwoBattle_Rand(int n1_StatStart, out int n1_StatEnd, int n2_StatStart, out int n2_StatEnd, System.Random rnd)
        {
            n1_StatEnd = n1_StatStart;
            n2_StatEnd = n2_StatStart;
            while (n1_StatEnd > 0 && n2_StatEnd > 0)
            {
                int loser = rnd.Next(0, 2);
                switch (loser)
                {
                    case (0):
                        n1_StatEnd--;
                        break;
                    case (1):
                        n2_StatEnd--;
                        break;
                }
            }
        }

        /// <summary>
        /// Starts from the exact result, then for up to iterations passes shifts units so the
        /// losses move toward chancePlayerToWin.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void sf_TwoBattle_Agres(int n1_StatStart, float chancePlayerToWin, int iterations, out int n1_StatEnd, int n2_StatStart, out int n2_StatEnd, bool isAttack)
        {
            sf_TwoBattle_Exact(n1_StatStart, out n1_StatEnd, n2_StatStart, out n2_StatEnd, isAttack);

            // Why a non-zero dif_StatEnd
            // If a player has units to lose and the computer playes agressive
            // then by randomness the computer may have won some battles
            // (and lost troops) whereas the player stays unregarded. 
            // This dif_StatEnd testifies that the player indeed has to be rewarded.

            // Note: dif_StatEnd tends to zero for situations where chancePlayerToWin << 0.5f

            float factorRandStat = 1.5f; // empirical value
            // Serves as the previous correction on the first pass. A correction never exceeds the
            // total losses divided by 1.5, so the damping below cannot trigger then.
            int n1_stat = n1_StatStart + n2_StatStart;

            while (iterations > 0)
            {
                iterations--;

                int dif_StatEnd_Old = n1_stat;
                int n1_StatEnd_Exp = n1_StatStart - n1_StatEnd;
                int n2_StatEnd_Exp = n2_StatStart - n2_StatEnd;
                int n1_n2_stat = n1_StatEnd_Exp + n2_StatEnd_Exp;
                float chanceOldState = fi_GetChance(n1_StatEnd_Exp, n2_StatEnd_Exp);

                // Correction = (target chance - chance of the current losses) × total losses /
                // 1.5, truncated toward zero. E.g. 5 against 3 gives losses 3 and 3 at chance 0.5;
                // with a target of 0.8 that is 0.3 × 6 / 1.5 = 1.2, so 1, and n1_StatEnd goes from
                // 2 to 3.
                n1_stat = (int)(((chancePlayerToWin - chanceOldState) * n1_n2_stat) / factorRandStat);

                // Stops as soon as the correction truncates to zero.
                if (n1_stat == 0)
                {
                    return;
                }

                float diffFactor;
                // A correction larger than the previous one divided by 1.5 is cut to that size, so
                // corrections shrink pass by pass. E.g. previous 3, new 4: 4 / (4 / 3 × 1.5) = 2.
                if (((int)(System.Math.Abs(n1_stat) * factorRandStat) > System.Math.Abs(dif_StatEnd_Old)) && (System.Math.Abs(dif_StatEnd_Old) > 0))
                {
                    diffFactor = ((float)System.Math.Abs(n1_stat)) / ((float)System.Math.Abs(dif_StatEnd_Old));
                    diffFactor *= factorRandStat;
                    n1_stat = (int)(n1_stat / diffFactor);
                }

                int dif_StatEnd_Stat = n1_stat;

                // To avoid numerical problems we iterate 5 times
                int correctionCount = 0;
                while (dif_StatEnd_Stat != 0 && correctionCount < 5)
                {
                    correctionCount++;
                    // A positive correction is taken from n2_StatEnd, and what n2 cannot give is
                    // added to n1_StatEnd, capped at n1_StatStart. A negative correction mirrors
                    // this with the sides swapped.
                    if (dif_StatEnd_Stat > 0)
                    {
                        // steal n2_StatEnd
                        if (n2_StatEnd > 0)
                        {
                            n2_StatEnd -= dif_StatEnd_Stat;
                            dif_StatEnd_Stat = 0;
                        }

                        // return spare territories to n1_StatEnd
                        if (n2_StatEnd < 0)
                        {
                            // Take territories from n1_StatEnd_Exp and give them to n1_Stat
                            dif_StatEnd_Stat -= n2_StatEnd;
                            n2_StatEnd = 0;
                        }

                        // Take from n1_StatEnd_Exp, give to n1_Stat
                        if (n2_StatEnd == 0)
                        {
                            n1_StatEnd += dif_StatEnd_Stat;
                            dif_StatEnd_Stat = 0;

                            // n1_StatEnd can never be larger than n1_StatStart
                            if (n1_StatEnd > n1_StatStart)
                            {
                                n1_StatEnd = n1_StatStart;
                            }
                        }
                    }

                    if (dif_StatEnd_Stat < 0)
                    {
                        // steal n1_StatEnd
                        if (n1_StatEnd > 0)
                        {
                            n1_StatEnd += dif_StatEnd_Stat;
                            dif_StatEnd_Stat = 0;
                        }

                        // return spare territories to n1_StatEnd
                        if (n1_StatEnd < 0)
                        {
                            // Take territories from n1_StatEnd_Exp and give them to n1_Stat
                            dif_StatEnd_Stat += n1_StatEnd;
                            n1_StatEnd = 0;
                        }

                        // Take from n2_StatEnd_Exp and give to n2_Stat
                        if (n1_StatEnd == 0)
                        {
                            n2_StatEnd -= dif_StatEnd_Stat;
                            dif_StatEnd_Stat = 0;

                            // n2_StatEnd can never be larger than n2_StatStart
                            if (n2_StatEnd > n2_StatStart)
                            {
                                n2_StatEnd = n2_StatStart;
                            }
                        }
                    }
                }

                // As in the exact calculation, an attack never leaves both sides empty after a
                // pass.
                if (isAttack)
                {
                    if (n1_StatEnd == 0 && n2_StatEnd == 0)
                    {
                        n2_StatEnd = 1;
                    }
                }
            }
        }

        #endregion

        #region Battle (attack)

        /// <summary>
        /// Get statistics defeat for a battle
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void BattleCalculation_Exact(int n1_StatStart, out int n1_StatEnd, int n2_StatStart, out int n2_StatEnd)
        {
            // Battle variants give a tie to the defender, Road variants do not. The two random
            // variants behave identically.
            sf_TwoBattle_Exact(n1_StatStart, out n1_StatEnd, n2_StatStart, out n2_StatEnd, true);
        }


        /// <summary>
        /// Get statistics for an attack or a road
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RoadCalculation_Exact(int n1_StatStart, out int n1_StatEnd, int n2_StatStart, out int n2_StatEnd)
        {
            sf_TwoBattle_Exact(n1_StatStart, out n1_StatEnd, n2_StatStart, out n2_StatEnd, false);
        }

        /// <summary>
        /// BattleCalculation_Random
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void BattleCalculation_Random(int n1_StatStart, out int n1_StatEnd, int n2_StatStart, out int n2_StatEnd, System.Random rnd)
        {
            sf_TwoBattle_Rand(n1_StatStart, out n1_StatEnd, n2_StatStart, out n2_StatEnd, rnd);
        }

        /// <summary>
        /// RoadCalculation_Random
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RoadCalculation_Random(int n1_StatStart, out int n1_StatEnd, int n2_StatStart, out int n2_StatEnd, System.Random rnd)
        {
            sf_TwoBattle_Rand(n1_StatStart, out n1_StatEnd, n2_StatStart, out n2_StatEnd, rnd);
        }

        /// <summary>
        /// BattleCalculation_Random_AI
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void BattleCalculation_Random_AI(int n1_StatStart, float chancePlayerToWin, int iterations, out int n1_StatEnd, int n2_StatStart, out int n2_StatEnd)
        {
            sf_TwoBattle_Agres(n1_StatStart, chancePlayerToWin, iterations, out n1_StatEnd, n2_StatStart, out n2_StatEnd, true);
        }

        /// <summary>
        /// RoadCalculation_Random_AI
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RoadCalculation_Random_AI(int n1_StatStart, float chancePlayerToWin, int iterations, out int n1_StatEnd, int n2_StatStart, out int n2_StatEnd)
        {
            sf_TwoBattle_Agres(n1_StatStart, chancePlayerToWin, iterations, out n1_StatEnd, n2_StatStart, out n2_StatEnd, false);
        }
        #endregion
    }
}
