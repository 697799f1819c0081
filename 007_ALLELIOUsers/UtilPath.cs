/*
 * Path helpers. Combine always appends the second path to the first and returns forward slashes.
 * LaunchedFromCorrectPath reports false when the application base directory ends with the backup
 * or update subdirectory name.
 */
using System;
using System.IO;

namespace Belmebex.GlobalUtil
{
    public class UtilPath
    {
        public static string Combine(string path1, string path2)
        {
            // ce je druga path absolutna, bo path.combine shrambil vse
            // zato odstrani backslash in nato combinaj
            if (path2.Length > 0)
            {
                if (path2[0] == Path.DirectorySeparatorChar || path2[0] == Path.AltDirectorySeparatorChar)
                    path2 = path2.Substring(1, path2.Length - 1);
            }

            string path = Path.Combine(path1, path2);
            // With Windows separators, Combine("data", "\maps\a.map") gives "data/maps/a.map";
            // only one leading separator is stripped.
            path = path.Replace("\\", "/");

            return path;
        }

        /// <summary>
        /// Returns true if path does not represent help/ [updating] ... subfolder.
        /// </summary>
        public static bool LaunchedFromCorrectPath()
        {
            // GetDirectoryName drops the trailing separator that BaseDirectory normally has,
            // leaving the base directory itself for the suffix tests.
            string currentDirectory = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory);

            if (currentDirectory.Length > UtilUpdate.SubDirBackup.Length)
            {
                // Case-sensitive suffix match; the strict length test means a path exactly equal
                // to the subdirectory name is not rejected.
                if (currentDirectory.Substring(currentDirectory.Length - UtilUpdate.SubDirBackup.Length, UtilUpdate.SubDirBackup.Length) == UtilUpdate.SubDirBackup)
                {
                    return false;
                }
            }

            if (currentDirectory.Length > UtilUpdate.SubDirUpdate.Length)
            {
                if (currentDirectory.Substring(currentDirectory.Length - UtilUpdate.SubDirUpdate.Length, UtilUpdate.SubDirUpdate.Length) == UtilUpdate.SubDirUpdate)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
