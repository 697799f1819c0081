/*
 * Pairs a file path with a display name, which is the file's name with every occurrence of a given
 * substring removed; equality and hashing use only the full path.
 */
using System;
using System.IO;

namespace Belmebex.GlobalUtil {
    public class FileName {
        string _fullPath;
        String _fileNameFiltered;


        public string FileNameFiltered {
            get { return _fileNameFiltered; }
        }

        public string FullPath {
            get { return _fullPath; }
        }

        public FileName(string fullPath, string excludeFromDisplay) {
            _fullPath = fullPath;
            // For example, "C:\docs\report_old.txt" with "_old" yields "report.txt"; an empty
            // excludeFromDisplay makes Replace throw.
            _fileNameFiltered = Path.GetFileName(_fullPath).Replace(excludeFromDisplay, "");
        }

        public static bool operator ==(FileName f1, FileName f2)
        {
            return Equals(f1, f2);
        }

        public static bool operator !=(FileName f1, FileName f2)
        {
            return !Equals(f1, f2);
        }

        /// <summary>
        /// Null checks come first so that FullPath is read only on non-null instances; the path
        /// comparison is ordinal and case-sensitive.
        /// </summary>
        public static bool Equals(FileName f1, FileName f2)
        {
            if (ReferenceEquals(f1, null) && ReferenceEquals(f2, null))
            {
                return true;
            }

            if (ReferenceEquals(f1, null))
            {
                return false;
            }

            if (ReferenceEquals(f2, null))
            {
                return false;
            }

            return f1.FullPath == f2.FullPath;
        }

        public override bool Equals(object obj)
        {
            return Equals(this, (FileName)obj);
        }

        public override int GetHashCode()
        {
            // Hashes the same field that equality compares, so equal instances hash alike.
            return _fullPath.GetHashCode();
        }
    }
}
