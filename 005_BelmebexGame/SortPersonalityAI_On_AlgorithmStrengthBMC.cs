/*
 * Orders AI personalities by AlgorithmStrengthBMC ascending, breaking ties by comparing
 * DescriptionBMC.
 */
using System;
using System.Collections;

namespace Belmebex.Game
{
	public class SortPersonalityAI_On_AlgorithmStrengthBMC : System.Collections.IComparer
	{
		public SortPersonalityAI_On_AlgorithmStrengthBMC()
		{
		}

		public int Compare(Object x, Object y) 
		{
            PersonalityAI pai_x = (PersonalityAI)x;
            PersonalityAI pai_y = (PersonalityAI)y;
            if( pai_x.AlgorithmStrengthBMC == pai_y.AlgorithmStrengthBMC)
            {
                return pai_x.DescriptionBMC.CompareTo(pai_y.DescriptionBMC);
            }
            else
            {
                // Difference of the two strengths; its sign gives the order, so strengths 3 and 5
                // give -2.
                return pai_x.AlgorithmStrengthBMC - pai_y.AlgorithmStrengthBMC;
            }
		}
	}
}
