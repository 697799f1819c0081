/*
 * Writes objects to files and reads them back using .NET binary or SOAP formatting, optionally
 * gzip-compressed; it also extracts zip archives and copies files and directory trees. Each save
 * method first makes sure the target folder exists through UtilDirectory.CreateDirectory and then
 * overwrites the file. Save and extract methods report failure as a FunctionResult carrying an
 * ErrorResult instead of throwing. Load methods return either the deserialized object or such a
 * FunctionResult, so callers must check the returned type. The copy methods do throw, and
 * CopyDirectoryContents recurses through CopyDirectory for each subfolder.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Belikov.GenuineChannels;
using Belikov.GenuineChannels.Messaging;
using System.Runtime.Serialization.Formatters.Soap;
using ICSharpCode.SharpZipLib.Zip;

namespace Belmebex.GlobalUtil
{

	public class UtilFile
	{

		
		static UtilFile()
		{
		}
		/// <summary>
		/// The class holds only static helpers; this private constructor stops instances from being
		/// created.
		/// </summary>
		private UtilFile()
		{
		}
	
		/// <summary>
		/// Replaces each character the platform rejects in file names with a space, so the length
		/// stays the same; for example, on Windows "a:b?.txt" becomes "a b .txt".
		/// </summary>
		public static string MakeValidFileName(string fileName)
		{
			char [] invalidPathChars = Path.GetInvalidFileNameChars();
			foreach (char invalidPathChar in invalidPathChars)
			{
				fileName = fileName.Replace(invalidPathChar, ' ');
			}
			return fileName;
		}


		public static FunctionResult SerializeObject(object obj, string filePath)
		{
			try
			{
				if (!Directory.Exists(Path.GetDirectoryName(filePath)))
				{
					UtilDirectory.CreateDirectory(Path.GetDirectoryName(filePath));
				}
				IFormatter	formatter = new BinaryFormatter();
				// FileMode.Create truncates an existing file, so a successful save fully replaces
				// the previous content.
				Stream		stream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None);
				formatter.Serialize(stream, obj);
				stream.Close();
			}
			catch (Exception e)
			{
				return new FunctionResult(false, new ErrorResult("Unable to save " + filePath, e));
			}
			return new FunctionResult(true);
		}

		public static FunctionResult SerializeObjectCompressed(object obj, string filePath)
		{
			try
			{
				if (!Directory.Exists(Path.GetDirectoryName(filePath)))
				{
					UtilDirectory.CreateDirectory(Path.GetDirectoryName(filePath));
				}
				IFormatter	formatter = new BinaryFormatter();
				GenuineChunkedStream	chunkStream = new GenuineChunkedStream(false);
				// The object is serialized into the chunked stream before the file is opened, so a
				// serialization failure leaves any existing file untouched.
				formatter.Serialize(chunkStream, obj);

				Stream		stream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None);
				ICSharpCode.SharpZipLib.GZip.GZipOutputStream	gzipStream = new ICSharpCode.SharpZipLib.GZip.GZipOutputStream(stream);
				GenuineUtility.CopyStreamToStream(chunkStream, gzipStream);
				// Finish writes the remaining compressed data and the gzip trailer without closing
				// anything; only then is the file stream closed. Without this step the file would
				// be truncated.
				gzipStream.Finish();
				stream.Close();
			}
			catch (Exception e)
			{
				return new FunctionResult(false, new ErrorResult("Unable to save " + filePath, e));
			}
			return new FunctionResult(true);
		}
		public static FunctionResult SerializeObject_Soap(object obj, string filePath)
		{
			try
			{
				if (!Directory.Exists(Path.GetDirectoryName(filePath)))
				{
					UtilDirectory.CreateDirectory(Path.GetDirectoryName(filePath));
				}
				IFormatter	formatter = new SoapFormatter();
				Stream		stream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None);
				formatter.Serialize(stream, obj);
				stream.Close();
			}
			catch (Exception e)
			{
				return new FunctionResult(false, new ErrorResult("Unable to save " + filePath, e));
			}
			return new FunctionResult(true);
		}

		public static object DeSerializeObject(string filePath, bool checkAllowDeserialization)
		{
			// A missing file yields a failure FunctionResult rather than an exception, returned
			// through the same object return type as a real result.
			if (!File.Exists(filePath))
				return new FunctionResult(false, new ErrorResult(filePath + " does not exist.", null));
			try
			{
				IFormatter	formatter = new BinaryFormatter();
				// When requested, the formatter's Binder, which is consulted to resolve each type
				// named in the stream, is set to a BinderDeserialization instance.
				if (checkAllowDeserialization)
					formatter.Binder = new BinderDeserialization();
				Stream		stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
				object		objRet = formatter.Deserialize(stream);
				stream.Close();
				return objRet;
			}
			catch (Exception e)
			{
				return new FunctionResult(false, new ErrorResult("Unable to load " + filePath, e));
			}
		}

		public static object DeSerializeObjectCompressed(string filePath, bool checkAllowDeserialization)
		{
			if (!File.Exists(filePath))
				return new FunctionResult(false, new ErrorResult(filePath + " does not exist.", null));
			try
			{
				IFormatter	formatter = new BinaryFormatter();
				if (checkAllowDeserialization)
					formatter.Binder = new BinderDeserialization();
				Stream		stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
				// The file is decompressed as it is read, so this method reads what
				// SerializeObjectCompressed writes; the same binary formatter then deserializes
				// it.
				stream =  new ICSharpCode.SharpZipLib.GZip.GZipInputStream(stream);
				object		objRet = formatter.Deserialize(stream);
				stream.Close();
				return objRet;
			}
			catch (Exception e)
			{
				return new FunctionResult(false, new ErrorResult("Unable to load " + filePath, e));
			}
		}
		public static object DeSerializeObject_Soap(string filePath, bool checkAllowDeserialization)
		{
			if (!File.Exists(filePath))
				return new FunctionResult(false, new ErrorResult(filePath + " does not exist.", null));

			try
			{
				IFormatter	formatter = new SoapFormatter();
				if (checkAllowDeserialization)
					formatter.Binder = new BinderDeserialization();
				// Opening with FileShare.Read lets other readers open the file at the same time
				// but keeps writers out until the stream is closed.
				Stream		stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
				object		objRet = formatter.Deserialize(stream);
				stream.Close();
				return objRet;
			}
			catch (Exception e)
			{
				return new FunctionResult(false, new ErrorResult("Unable to load " + filePath, e));
			}
		}

		public static FunctionResult ExtractZipFile(string filePath, string destDir)
		{
			if (!File.Exists(filePath))
				return new FunctionResult(false, new ErrorResult("File not present : " + filePath));
			try
			{
				if (!Directory.Exists(destDir))
				{
					UtilDirectory.CreateDirectory(destDir);
				}
				using (ZipInputStream s = new ZipInputStream(File.OpenRead(filePath)))
				{
					ZipEntry theEntry;
					while ((theEntry = s.GetNextEntry()) != null) 
					{
						string directoryName = Path.GetDirectoryName(theEntry.Name);
						string fileName      = Path.GetFileName(theEntry.Name);
						// Resolves the entry against destDir and requires the result to start with
						// destDir plus a separator. For example, destDir "C:\out" and entry
						// "..\x.txt" resolve to "C:\x.txt", which fails the check. The exception
						// ends extraction and becomes a failure result, and files already written
						// stay in place.
						if (!Path.GetFullPath(Path.Combine(destDir, theEntry.Name)).StartsWith(Path.GetFullPath(destDir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.Ordinal))
						{
							throw new IOException("Entry outside " + destDir + " : " + theEntry.Name);
						}

						// create directory
						if (directoryName.Length > 0 && !Directory.Exists(Path.Combine(destDir, directoryName))) 
						{
							UtilDirectory.CreateDirectory(Path.Combine(destDir, directoryName));
						}

						// Directory entries have names ending in a separator, so their file-name
						// part is empty and only their folder is created above.
						if (fileName != String.Empty) 
						{
							using (FileStream streamWriter = new FileStream(Path.Combine(destDir, theEntry.Name), FileMode.Create, FileAccess.Write, FileShare.None)) 
							{
								int	size = 2048;
								byte[] data = new byte[2048];
								while (true) 
								{
									// Read returns 0 at the end of the current entry's data, which
									// ends this copy before GetNextEntry moves to the next entry.
									size = s.Read(data, 0, data.Length);
									if (size > 0) 
									{
										streamWriter.Write(data, 0, size);
									} 
									else 
									{
										break;
									}
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				return new FunctionResult(false, new ErrorResult("Unable to extract " + filePath, e));
			}
			return new FunctionResult(true);
		}

		public static void CopyFile(string sourceFilePath, string destFilePath)
		{
			if (!Directory.Exists(Path.GetDirectoryName(destFilePath)))
			{
				UtilDirectory.CreateDirectory(Path.GetDirectoryName(destFilePath));
			}
			// The true argument overwrites an existing destination file instead of failing.
			File.Copy(sourceFilePath, destFilePath, true);
		}

		public static void CopyDirectory(string sourceDir, string destDir, bool exceptionAtFileInUse)
		{
			CopyDirectoryContents(sourceDir, destDir, exceptionAtFileInUse);
		}
		/// <summary>
		/// Copies the files first, then recurses into each subfolder through CopyDirectory under
		/// the same folder name. A missing source folder makes the call do nothing.
		/// </summary>
		public static void CopyDirectoryContents(string sourceDir, string destDir, bool exceptionAtFileInUse)
		{
			if (!Directory.Exists(sourceDir))
				return;
			if (!Directory.Exists(destDir))
			{
				UtilDirectory.CreateDirectory(destDir);
			}
			foreach(string filePath in Directory.GetFiles(sourceDir))
			{
				try
				{
					CopyFile(filePath, Path.Combine(destDir, Path.GetFileName(filePath)));
				}
				catch (Exception e)
				{
					// Any failure while copying a file is rethrown when the flag is true, whatever
					// its cause; when the flag is false, the file is skipped and copying
					// continues.
					if (exceptionAtFileInUse)
						throw e;
				}
			}
			foreach (string dirPath in Directory.GetDirectories(sourceDir))
			{
				DirectoryInfo	di = new DirectoryInfo(dirPath);
				CopyDirectory(dirPath, Path.Combine(destDir, di.Name), exceptionAtFileInUse);
			}
		}

	}

}
