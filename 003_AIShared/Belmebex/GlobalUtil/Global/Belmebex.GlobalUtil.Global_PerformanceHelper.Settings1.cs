/*
 * Provides a static Initialize method with an empty body and a private static flag.
 */
using Belmebex.Game;
using Belmebex.GlobalUtil;
using System.Windows.Forms;
using Belmebex.Game.Influence.Move;

namespace Belmebex.GlobalUtil.Global
{
	internal class PerformanceHelper
	{
        static bool _initialized;

        internal static void Initialize()
        {
        }
	}
}
