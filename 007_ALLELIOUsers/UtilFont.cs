/*
 * An empty utility class with only an empty static constructor.
 */
namespace Belmebex.GlobalUtil
{
	public class UtilFont
	{
		static UtilFont() {}
	}
}
