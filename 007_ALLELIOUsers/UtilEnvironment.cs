/*
 * Tells whether the process runs as the map editor or the game by comparing the entry assembly's
 * file name with UtilConstants.FileNameMapEditor, and caches the answer in a static field.
 */
using System.IO;
using System.Reflection;

namespace Belmebex.GlobalUtil
{
    public class UtilEnvironment
    {
        private static EnvironmentType _environmentType;

        /// <summary>
        /// dont call it from constructors of static methods!
        /// </summary>
        /// <returns></returns>
        public static EnvironmentType GetEnvironmentType()
        {
            // The check runs only while the cached value is None.
            if (_environmentType == EnvironmentType.None)
            {
                // belmebex.exe ali maap.exe
                if (Path.GetFileName(Assembly.GetEntryAssembly().Location) == UtilConstants.FileNameMapEditor)
                    _environmentType = EnvironmentType.MapEditor;
                else
                    _environmentType = EnvironmentType.Belmebex;
            }

            return _environmentType;
        }
    }
}
