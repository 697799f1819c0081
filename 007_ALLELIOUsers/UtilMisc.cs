/*
 * Returns the larger of two ints; on a tie it returns val2.
 */
namespace Belmebex.GlobalUtil
{
	public class UtilMisc
	{
		static UtilMisc() {}

		public static int GetMaxVal(int val1, int val2)
		{
			if (val1 > val2)
			{
				return val1;
			}
			return val2;
		}
	}
}
