/*
 * Reads the Windows account name of the process identity once, in the static constructor, and
 * exposes it read-only.
 */
using System.Security.Principal;
using System.Security.AccessControl;

namespace Belmebex.GlobalUtil {
  public class UtilSecurity {


    private static DirectorySecurity _dirSecurityDefault = null;
    private static string            _currentUser        = null;


    public static string CurrentUser {
      get {
        return (_currentUser);
      }
    }


    static UtilSecurity() {
			_currentUser = WindowsIdentity.GetCurrent().Name;
    }


    private UtilSecurity() {
    }

  }

}
