/*
 * Reports whether the current Windows identity belongs to the built-in Administrators role.
 */
using System.Security.Principal;

namespace ComBusinessLayer.ServiceHelper
{
    public static class AdministratorCheck
    {
        public static bool IsRunningAsAdministrator()
        {
            var wp = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            return wp.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
