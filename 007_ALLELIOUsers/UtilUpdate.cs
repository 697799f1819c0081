/*
 * Handles the application's self-update handshake. The static constructor fixes the update, backup
 * and updater file paths relative to the application base directory. The running application calls
 * ShouldLaunchUpdater and then LaunchUpdater. LaunchUpdater backs up the current updater, swaps in
 * the copy from the update directory, and starts it with this process's ID, module name and UI
 * culture. CallingAppTerminated polls that process ID to wait for the caller to exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Threading;

namespace Belmebex.GlobalUtil
{

	public class UtilUpdate
	{
		private static string _subdirUpdate;
		private static string _subdirBackup;
		private static string _dirUpdate;
		private static string _dirBackup;
		private static string _fileUpdaterExe;
		private static string _fileUpdaterPdb;
		private static string _fileUpdateZip;

		public static string SubDirUpdate
		{
			get {return _subdirUpdate;}
		}
		public static string SubDirBackup
		{
			get {return _subdirBackup;}
		}
		public static string DirUpdate
		{
			get {return _dirUpdate;}
		}
		public static string DirBackup
		{
			get { return _dirBackup; }
		}
		public static string FileUpdaterExe
		{
			get { return _fileUpdaterExe; }
		}
		public static string FileUpdaterPdb
		{
			get { return _fileUpdaterPdb; }
		}
		public static string FileUpdateZip
		{
			get {return _fileUpdateZip;}
		}

		static UtilUpdate()
		{
			_subdirUpdate  = "update";
			_subdirBackup  = "backup";
			// BaseDirectory is joined by plain concatenation, so these paths rely on it ending
			// with a directory separator.
			_dirUpdate     = AppDomain.CurrentDomain.BaseDirectory + _subdirUpdate;
			_dirBackup	   = AppDomain.CurrentDomain.BaseDirectory + _subdirBackup;
			_fileUpdaterExe= AppDomain.CurrentDomain.BaseDirectory + "Updater.exe";
			_fileUpdaterPdb= AppDomain.CurrentDomain.BaseDirectory + "Updater.pdb";
			_fileUpdateZip = Path.Combine(_dirUpdate, "update.zip");
		}

		private UtilUpdate()
		{
		}
	
		/// <summary>
		/// True only when the update directory exists, update.zip is absent from it, and no other
		/// process is running an exe from the base directory.
		/// </summary>
		public static bool ShouldLaunchUpdater()
		{
			if (!Directory.Exists(_dirUpdate))
				return false;

			if (File.Exists(_fileUpdateZip))
				return false;

			foreach (string exeFile in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.exe"))
			{
				Process [] processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exeFile));
				foreach (Process process in processes)
				{
					// The own process is excluded, and the main module path must match, so a
					// same-named exe started from another folder does not block the update.
					if (process.Id != Process.GetCurrentProcess().Id && 
						process.MainModule.FileName == exeFile)
					{
						return false;
					}
				}
			}
			return true;
		}

		public static void LaunchUpdater()
		{
			// The backup directory is recreated empty so it holds only the updater about to be
			// replaced.
			if (Directory.Exists(_dirBackup))
				Directory.Delete(_dirBackup, true);
			UtilDirectory.CreateDirectory(_dirBackup);
			File.Copy(_fileUpdaterExe, Path.Combine(_dirBackup, Path.GetFileName(_fileUpdaterExe)), true);
			if (File.Exists(_fileUpdaterPdb))
				File.Copy(_fileUpdaterPdb, Path.Combine(_dirBackup, Path.GetFileName(_fileUpdaterPdb)), true);
			// The updater is replaced before it is started, so the newly delivered version is what
			// runs.
			File.Copy(Path.Combine(_dirUpdate, Path.GetFileName(_fileUpdaterExe)), _fileUpdaterExe, true);
			if (File.Exists(Path.Combine(_dirUpdate, Path.GetFileName(_fileUpdaterPdb))))
				File.Copy(Path.Combine(_dirUpdate, Path.GetFileName(_fileUpdaterPdb)), _fileUpdaterPdb, true);

			// Start the child process.
 			ProcessStartInfo positStartInfo = new ProcessStartInfo(_fileUpdaterExe);
			// Arguments are separated by spaces: process ID, main module name, then UI culture
			// name.
			positStartInfo.Arguments	= Process.GetCurrentProcess().Id.ToString() 
										+ " " + Process.GetCurrentProcess().MainModule.ModuleName
										+ " " + CultureInfo.CurrentUICulture.Name;
			Process.Start(positStartInfo);
		}

		// waits until application, whose id is idCallingApp terminates or mSecToWait expires
		// returns true if idCallingApp has terminated
		public static bool CallingAppTerminated(int idCallingApp, int mSecToWait)
		{
			int	 mSec = 0;
			bool appTerminated = false;
			// Polls every 100 ms; GetProcessById throws once no process has that ID, which counts
			// as terminated. With mSecToWait 1000 there are at most 10 polls before returning
			// false.
			while (!appTerminated && mSec <  mSecToWait)
			{
				try
				{
					Process  callingProcess = Process.GetProcessById(idCallingApp);
					Thread.Sleep(100);
					mSec += 100;
				}
				catch
				{
					appTerminated = true;
				}
			}
			return appTerminated;
		}

	}

}
