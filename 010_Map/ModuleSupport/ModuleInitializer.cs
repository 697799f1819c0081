/*
 * Holds an internal class with an empty constructor and an empty static Initialize, which
 * Amplituden's constructor calls.
 */
using System.Runtime.CompilerServices;

namespace ModuleSupport
{
	internal class ModuleInitializer
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ModuleInitializer()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
		}

		private static bool _initialized;
	}
}
