/*
 * Reports whether the current Windows identity is in the built-in Administrators role, using a
 * WindowsPrincipal built from that identity.
 */
using System.Security.Principal;
using System.Windows;

namespace ComBusinessLayer.ServiceHelper
{
    public static class AdministratorCheck
    {
        public static bool IsRunningAsAdministrator()
        {
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
