/*
 * Reports whether the current Windows identity's token is in the built-in Administrators role.
 */
using System.Security.Principal;

namespace ComBusinessLayer.ServiceHelper
{
    public static class AdministratorCheck
    {
        public static bool IsRunningAsAdministrator()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            // With UAC, an unelevated token returns false here.
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
