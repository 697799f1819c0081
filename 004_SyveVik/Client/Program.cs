using System;
using System.Windows.Forms;
using Belmebex.GlobalUtil;
using Belmebex.GuiReusable.Forms;

namespace Belmebex.Client
{
	/// <summary>
	/// The program's start: checks where it was started from and for a pending update, then opens the main window.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Windows Forms requires a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			//a copy in the update or backup folder is not the program
			if (!UtilPath.LaunchedFromCorrectPath())
			{
				return;
			}
			// When an update is pending, the updater runs instead of the program.
			if (UtilUpdate.ShouldLaunchUpdater())
			{
				UtilUpdate.LaunchUpdater();
				return;
			}

			// Registered before Run, so unhandled exceptions from the main window also reach the
			// error dialog.
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new FormMain());
		}

		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			// ExceptionObject need not be an Exception, in which case the message is empty.
			Exception ex = e.ExceptionObject as Exception;
			ErrorReport errorReport = new ErrorReport(ex);
			FormMessageBox.GetInstance().ShowDialog(null, "Error", ex == null ? string.Empty : ex.Message, "OK", null, null, null, "OK", errorReport.ToString());
		}
	}
}
