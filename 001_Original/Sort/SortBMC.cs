/*
 * Orders time-based personalities by ascending algorithm strength, then by description. The
 * subtraction gives the sign: strengths 3 and 5 return -2, so the weaker one sorts first. Equal
 * strengths fall back to comparing the description strings.
 */
using System;
using System.Collections.Generic;

using Belmebex.Game;
using System.Collections;

using Belmebex.AI_lib;

namespace Belmebex.AI_lib.Sort
{
    public class SortBMC : IComparer<PersonalityAITimeBased>
    {
        #region IComparer<PersonalityAI> Membres

        int IComparer<PersonalityAITimeBased>.Compare(PersonalityAITimeBased x, PersonalityAITimeBased y) {
            if (x.AlgorithmStrengthBMC == y.AlgorithmStrengthBMC)
                return x.DescriptionBMC.CompareTo(y.DescriptionBMC);
            // if algorithm are equal, compare descriptions alphabetically

            return x.AlgorithmStrengthBMC - y.AlgorithmStrengthBMC;
        }

        #endregion        
    }
}
