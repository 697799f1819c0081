/*
 * Turns an assembly's major and minor version into a float or a dotted string.
 */
using System;
using System.Reflection;
using System.Globalization;

namespace Belmebex.GlobalUtil
{
    public class UtilVersion
	{
		private UtilVersion()
		{
		}

        public static float GetAssemblyVersion(Assembly assembly)
        {
            Version version = assembly.GetName().Version;
            int majorVersion = version.Major;
            // The text is built with the current culture's decimal separator because float.Parse
            // reads it with that culture. Version 2.5 gives 2.5f.
            return float.Parse(majorVersion.ToString() + NumberFormatInfo.CurrentInfo.NumberDecimalSeparator + version.Minor.ToString(), NumberStyles.Number);
        }

		public static float GetEntryAssemblyVersionFloat()
		{
			Assembly assembly = Assembly.GetEntryAssembly();
			return UtilVersion.GetAssemblyVersion(assembly);
		}

        public static string GetEntryAssemblyVersionString()
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            Version version = assembly.GetName().Version;
            int majorVersion = version.Major;
            // Always uses a dot, whatever the culture.
            return majorVersion.ToString() + "." + version.Minor.ToString();
        }
	}
}
