/*
 * Caches one object per file path, and the object counts as valid only while the file's last-write
 * time still matches the time recorded when it was stored. The single shared instance is created
 * lazily on the first GetInstance call. The two hashtables are keyed by the same path strings and
 * are always added to or removed from together.
 */
using System;
using System.Collections;
using System.IO;

namespace Belmebex.GlobalUtil
{

	public class FileCache
	{
		private static FileCache _singleInstance;

		public static FileCache GetInstance()
		{
			if (_singleInstance == null)
			{
				_singleInstance = new FileCache();
			}
			return _singleInstance;
		}

		private Hashtable		_pathObject = new Hashtable();		// [string] -> [object]
		private Hashtable		_pathLastModified = new Hashtable();// [string] -> [DateTime]

		private FileCache()
		{
		}

		/// <summary>
		/// Returns null when the file is gone, was never cached, or has been written since caching,
		/// so callers reload on null and then call LoadObjectInCache.
		/// </summary>
		public object GetObjectFromCache(string fullPathFile)
		{
			if (File.Exists(fullPathFile))
			{
				FileInfo fi = new FileInfo(fullPathFile);
				if (_pathLastModified.ContainsKey(fullPathFile))
				{
					DateTime	dt = (DateTime)_pathLastModified[fullPathFile];
					if (dt != fi.LastWriteTime)
						return null;
					return _pathObject[fullPathFile];
				}
				else
					return null;
			}
			else
				return null;
		}

		public void RemoveObjectFromCache(string fullPathFile)
		{
			if (_pathLastModified.ContainsKey(fullPathFile))
			{
				_pathLastModified.Remove(fullPathFile);
				_pathObject.Remove(fullPathFile);
			}
		}

		/// <summary>
		/// Nothing is stored for a path that does not exist, so a later lookup of that path returns
		/// null.
		/// </summary>
		public void LoadObjectInCache(string fullPathFile, object obj)
		{
			if (File.Exists(fullPathFile))
			{
				FileInfo	fi = new FileInfo(fullPathFile);
				if (_pathLastModified.ContainsKey(fullPathFile))
				{
					_pathLastModified[fullPathFile] = fi.LastWriteTime;
					_pathObject[fullPathFile] = obj;
				}
				else
				{
					_pathLastModified.Add(fullPathFile, fi.LastWriteTime);
					_pathObject.Add(fullPathFile, obj);
				}
			}
		}
	}

}
