/*
 * The Output overloads walk a float array: a whole one-dimensional array, a whole two-dimensional
 * one, or a single row of a two-dimensional one. Each returns at once when the array is null.
 */
using System.Runtime.Serialization.Formatters.Binary;

namespace Belmebex.GlobalUtil
{
	public class UtilOutput
	{

		public static void Output(float [] data, string descr)
		{
			if (data == null)
				return;

			for (int i = 0 , ien = data.Length; i < ien; i++)
			{
			}
		}

		public static void Output(float [,] data, string descr)
		{
			if (data == null)
				return;

			int		limitDim0 = data.GetUpperBound(0);
			int		limitDim1 = data.GetUpperBound(1);

			for (int i = 0; i <= limitDim0; i++)
			{
				for (int j = 0; j <= limitDim1; j++)
				{
				}
			}
		}

		public static void Output(float [,] data, string descr, int limitDim0)
		{
			if (data == null)
				return;

			int		limitDim1 = data.GetUpperBound(1);

			// Runs exactly once with i equal to limitDim0, so only that one row is visited.
			for (int i = limitDim0; i == limitDim0; i++)
			{
				for (int j = 0; j <= limitDim1; j++)
				{
				}
			}
		}

	}
}
