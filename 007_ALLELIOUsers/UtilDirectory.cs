/*
 * Static helpers for directories: one grants a user or group full-control access on an existing
 * directory, and one creates a directory unless it already exists.
 */
using System;
using System.IO;
using System.Security.AccessControl;

namespace Belmebex.GlobalUtil {
  public class UtilDirectory {

    static UtilDirectory() {
    }


    private UtilDirectory() {
    }


    public static void AddFullControlToDirectory(string directory, string userGroup) {
      // A trailing backslash is removed before checking existence. A missing directory returns
      // silently.
      directory = directory.TrimEnd('\\');

      if (!Directory.Exists(directory)) {
        return;
      }

      try {
        DirectoryInfo di = new DirectoryInfo(directory);
        FileSystemRights fsr = FileSystemRights.FullControl;
        FileSystemAccessRule fsar1 = new FileSystemAccessRule(userGroup, fsr, InheritanceFlags.None, PropagationFlags.NoPropagateInherit, AccessControlType.Allow);
        DirectorySecurity dirSecurity = di.GetAccessControl(AccessControlSections.Access);
        bool aclAdded;
        
        // Set replaces any allow rules this identity already has with full control on the
        // directory itself, without inheritance.
        dirSecurity.ModifyAccessRule(AccessControlModification.Set, fsar1, out aclAdded);
        
        // A second rule, inherit-only, passes full control to files and subdirectories but not to
        // the directory itself.
        FileSystemAccessRule fsar2 = new FileSystemAccessRule(userGroup, fsr, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.InheritOnly, AccessControlType.Allow);
        
        dirSecurity.ModifyAccessRule(AccessControlModification.Add, fsar2, out aclAdded);
        // Only PlatformNotSupportedException is swallowed; access or IO errors propagate to the
        // caller.
        di.SetAccessControl(dirSecurity);
      }
      catch (PlatformNotSupportedException) {
      }
    }

    public static void CreateDirectory(string dirPath) {
      if (Directory.Exists(dirPath)) {
        return;
      }

      Directory.CreateDirectory(dirPath);
    }


  }

}
