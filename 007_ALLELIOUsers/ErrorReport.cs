/*
 * Collects a diagnostic snapshot when it is constructed: the entry assembly's major.minor version,
 * the OS and runtime versions, the current call stack and the optional exception's text. ToString
 * lays these out as labelled sections separated by blank lines.
 */
using System;
using System.Text;
using System.Reflection;
using System.Globalization;

namespace Belmebex.GlobalUtil
{
	public class ErrorReport
	{
		public float Version;
		public string VersionWindows;
		public string VersionDotNET;
		public string StackTrace;
		public string Exception;

		public ErrorReport(Exception ex)
		{
			Assembly entryAssembly = Assembly.GetEntryAssembly();
			Version version = entryAssembly.GetName().Version;
			// Joins major and minor with the current culture's decimal separator, so Single.Parse,
			// which also reads the current culture, accepts it: version 3.2 becomes "3.2" or "3,2"
			// and then 3.2f.
			Version = Single.Parse(version.Major.ToString() + NumberFormatInfo.CurrentInfo.NumberDecimalSeparator + version.Minor.ToString(), NumberStyles.Number);
			VersionWindows = Environment.OSVersion.ToString();
			VersionDotNET = Environment.Version.ToString();
			StackTrace = Environment.StackTrace;
			Exception = string.Empty;
			if (ex != null)
			{
				Exception = ex.ToString();
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("Belmebex : " + this.Version.ToString() + Environment.NewLine);
			sb.Append(Environment.NewLine);
			sb.Append("Windows : " + this.VersionWindows);
			sb.Append(Environment.NewLine);
			sb.Append(Environment.NewLine);
			sb.Append(".NET : " + this.VersionDotNET);
			sb.Append(Environment.NewLine);
			sb.Append(Environment.NewLine);
			sb.Append("StackTrace : " + Environment.NewLine + this.StackTrace);
			sb.Append(Environment.NewLine);
			sb.Append(Environment.NewLine);
			sb.Append("Exception : " + Environment.NewLine + this.Exception);

			return sb.ToString();
		}
	}
}
