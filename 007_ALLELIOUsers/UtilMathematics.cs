using System;

namespace Belmebex.GlobalUtil
{
	public class UtilMathematics
	{
		#region Members Static

		#endregion

		#region Constructors

		public UtilMathematics()
		{
		}

		#endregion

		#region Methods Public Static

		public static int CalcBinomiaalCoefficient(int total, int selection)
		{
			// 20! is the largest factorial that fits in Int64, so total is capped there. For
			// example, C(5,2) = 120 / (2·6) = 10.
			if (total > 20) total = 20; // nec overflow

			Int64 n = CalcFactorial_Int64(total);
			Int64 k = CalcFactorial_Int64(selection);

			return (int)(n / (k * CalcFactorial_Int64(total-selection)));
		}


		private static Int64 CalcFactorial_Int64(int number)
		{
			Int64 ret = 1;
			for (int i = 2; i <= number; i++)
				ret = ret * i;
			return ret;
		}

		#endregion

		#region Methods Public Static

		/// <summary>
		/// Converts FlagEnumValue to Sequential index.
		/// Fastest if we had a SWITCH expression...
		/// </summary>
		/// <param name="valEnum"></param>
		/// <returns></returns>
		public static int FlagEnumValToSequentialVal(int valEnum)
		{
			// Rounds log2 up. A single flag 2^k maps to k; for example, 8 gives 3 and 1 gives 0.
			return (int)Math.Ceiling(Math.Log(valEnum, 2));
		}

		#endregion
	}
}
