/*
 * Finds the default browser's executable and arguments in the registry and starts it with a given
 * address. The path and parameters are looked up once, on first use of either property, and kept
 * in static fields. The page helpers build their address from the fixed base and pass it to
 * LaunchDefaultBrowser.
 */
using System;
using System.Windows.Forms;

using Microsoft.Win32;
using System.Diagnostics;
namespace Belmebex.GlobalUtil
{
	public class UtilBrowser
	{
		private static readonly string _urlMain = "http://www.game-home.example";
		private static readonly string _urlSupport = "support.php";

		private static string _filePathBrowser = null;
		public static string FilePathBrowser
		{
			get
			{
				if (_filePathBrowser == null)
				{
					// A single lookup fills both fields; after a failed lookup they hold empty
					// strings rather than null, so the registry is not read again.
					GetDefaultBrowser(out _filePathBrowser, out _parametersBrowser);
				}
				return _filePathBrowser;
			}
		}
		private static string _parametersBrowser = null;
		public static string ParametersBrowser
		{
			get
			{
				if (_parametersBrowser == null)
				{
					GetDefaultBrowser(out _filePathBrowser, out _parametersBrowser);
				}
				return _parametersBrowser;
			}
		}

		private static bool GetDefaultBrowser(out string pathBrowser, out string parameters)
		{
			pathBrowser = string.Empty;
			parameters = string.Empty;
			try
			{
				//Get the extension class for the html files
				RegistryKey rkBrowserClass = Registry.ClassesRoot.OpenSubKey(".htm");

				//Get the value of the class, that holds the path and parameters for browser
				string hlpBrowserClass = (string)rkBrowserClass.GetValue("");

				//Get the path and parameters for default browser
				rkBrowserClass = Registry.ClassesRoot.OpenSubKey(hlpBrowserClass + "\\shell\\open\\command");

				string pathPlusParms = (string)rkBrowserClass.GetValue("");
				string seperator = ".exe";
				// Splits at the first ".exe", ignoring case: "C:\Apps\viewer.exe" -new "%1" gives
				// the path C:\Apps\viewer.exe once quotes are removed, and skipping the character
				// after ".exe" leaves the parameters -new "%1".
				int posFullStop = pathPlusParms.ToLower().IndexOf(seperator);

				if (posFullStop > -1)
				{
					posFullStop = posFullStop + seperator.Length;
					pathBrowser = pathPlusParms.Substring(0, posFullStop).Trim();
					pathBrowser = pathBrowser.Replace("\"", "");

					int posParmStart = posFullStop + 1;
					if (posParmStart < pathPlusParms.Length)
					{
						parameters = pathPlusParms.Substring(posParmStart, pathPlusParms.Length - posParmStart).Trim();
					}
				}
				return ((pathBrowser.Length > 0) && (parameters.Length > 0));
			}
			catch
			{
				return false;
			}
		}
		public static bool LaunchDefaultBrowser(string url)
		{
			if (FilePathBrowser.Length == 0)
			{
				return false;
			}
			ProcessStartInfo startInfo = new ProcessStartInfo(FilePathBrowser);

			//Create parameters
			string parameters = ParametersBrowser;
			// "%1" is the placeholder for the address; a command without it gets the address
			// appended after a space.
			if (parameters.IndexOf("%1") > -1)
			{
				parameters = parameters.Replace("%1", url);
			}
			else
			{
				parameters = parameters + " " + url;
			}
			startInfo.Arguments = parameters.Trim();
			try
			{
				Process.Start(startInfo);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public static bool Goto_HomePage()
		{
			return UtilBrowser.LaunchDefaultBrowser(_urlMain);
		}
		public static bool Goto_SupportPage()
		{
			return UtilBrowser.LaunchDefaultBrowser(_urlMain + "/" + _urlSupport);
		}
	}
}
