/*
 * Works out, for a resource type and a count of unknown cards, three things: the expected resource
 * value, the expected value over hands that are worth something, and the largest value reachable.
 * Calculate runs every split of the cards into the three non-joker types and jokers. It weights
 * each split by its multinomial chance and values it by the best matching allowed set. The public
 * methods fill the cache on first use and then only read it.
 */
using System;
using System.Collections.Generic;

namespace Belmebex.Game
{
    /// <summary>
    /// Estimates what a number of unknown cards is worth under a rule profile: every hand of that size is weighed with
    /// its chance (ChanceAtJoker per joker, ChanceAtNonJoker per other card) and valued with the profile's best hand-in
    /// for the resource type (the best allowed set the hand matches). Results are kept per resource type and card count.
    /// </summary>
    public class CardChanceCalculator
    {
        private RuleProfile _ruleProfile;
        /// <summary>
        /// Calculate fills all three dictionaries together for a key, so checking one tells whether
        /// all hold it.
        /// </summary>
        private Dictionary<long, float> _avg = new Dictionary<long, float>();
        private Dictionary<long, float> _avgAboveZero = new Dictionary<long, float>();
        private Dictionary<long, int> _max = new Dictionary<long, int>();

        public CardChanceCalculator(RuleProfile ruleProfile)
        {
            _ruleProfile = ruleProfile;
        }

        public float EstimateAvgResourceCount(ResourceType resourceType, int cardsCount)
        {
            Calculate(resourceType, cardsCount);
            return _avg[Key(resourceType, cardsCount)];
        }

        public float EstimateAvgResourceCount_AlwaysResultAboveZeroCards(ResourceType resourceType, int cardsCount)
        {
            Calculate(resourceType, cardsCount);
            return _avgAboveZero[Key(resourceType, cardsCount)];
        }

        public int EstimateMaxResourceCount(ResourceType resourceType, int cardsCount)
        {
            Calculate(resourceType, cardsCount);
            return _max[Key(resourceType, cardsCount)];
        }

        private static long Key(ResourceType resourceType, int cardsCount)
        {
            // Type goes in the upper 32 bits and count in the lower; the uint cast stops a
            // negative count from sign-extending over the type. Example: type 2, count 3 gives
            // 2·2^32 + 3.
            return ((long)resourceType << 32) | (uint)cardsCount;
        }

        private void Calculate(ResourceType resourceType, int cardsCount)
        {
            long key = Key(resourceType, cardsCount);
            if (_avg.ContainsKey(key))
                return;

            // A negative count runs no hand and stores 0 for all three results; 0 cards runs only
            // the empty hand, with chance 1.
            float sum = 0f, sumAboveZero = 0f, chanceAboveZero = 0f;
            int max = 0;
            int[] counts = new int[Enum.GetValues(typeof(CardType)).Length];
            // card types a new card can be: all but Joker_Virtueel
            for (int soldier = 0; soldier <= cardsCount; soldier++)
                for (int sailor = 0; soldier + sailor <= cardsCount; sailor++)
                    for (int engineer = 0; soldier + sailor + engineer <= cardsCount; engineer++)
                    {
                        int joker = cardsCount - soldier - sailor - engineer;
                        // Example for 2 cards, one soldier and one joker: 2!/(1!·0!·0!·1!) ·
                        // ChanceAtNonJoker · ChanceAtJoker. All the chances add up to
                        // (3·ChanceAtNonJoker + ChanceAtJoker)^cardsCount.
                        double chance = Multinomial(cardsCount, soldier, sailor, engineer, joker)
                            * Math.Pow(_ruleProfile.ChanceAtNonJoker, soldier + sailor + engineer)
                            * Math.Pow(_ruleProfile.ChanceAtJoker, joker);
                        counts[(int)CardType.Soldier] = soldier;
                        counts[(int)CardType.Sailor] = sailor;
                        counts[(int)CardType.Engineer] = engineer;
                        counts[(int)CardType.Joker] = joker;
                        CardCollection hand = new CardCollection();
                        hand.AddCardTypes(counts);
                        int value = 0;
                        foreach (CardCollectionResource ccr in _ruleProfile.CardCollectionsRuleProfileAllowed)
                        {
                            // The ResourceCount > value test skips matching for sets that could
                            // not raise the value; with no match the hand is worth 0.
                            if (ccr.ResourceType == resourceType && ccr.ResourceCount > value && ccr.IsMatchingCardCollection(hand))
                                value = ccr.ResourceCount;
                        }
                        sum += (float)chance * value;
                        if (value > 0)
                        {
                            sumAboveZero += (float)chance * value;
                            chanceAboveZero += (float)chance;
                            if (value > max)
                                max = value;
                        }
                    }

            _avg[key] = sum;
            // In float arithmetic 0/0 gives NaN, so when no hand is worth anything the result is 0
            // instead.
            _avgAboveZero[key] = chanceAboveZero > 0f ? sumAboveZero / chanceAboveZero : 0f;
            _max[key] = max;
        }

        private static double Multinomial(int n, int a, int b, int c, int d)
        {
            return Factorial(n) / (Factorial(a) * Factorial(b) * Factorial(c) * Factorial(d));
        }

        private static double Factorial(int n)
        {
            double result = 1d;
            for (int i = 2; i <= n; i++)
                result *= i;
            return result;
        }
    }
}
