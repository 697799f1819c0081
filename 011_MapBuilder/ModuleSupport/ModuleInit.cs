/*
 * An empty Initialize method, called by the MapBuilder constructors; calling it has no effect.
 */
namespace ModuleSupport
{
    using System.Runtime.CompilerServices;

    internal class ModuleInit
    {
        private static bool initialized;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ModuleInit()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }
    }
}
