/*
 * Starts a program and ends every running process of a given name (e.g. the on-screen keyboard).
 */
using System.Diagnostics;

namespace SeviceLayer.ServiceHelper
{
    public static class ProcessHelper
    {
        public static void KillProcess(string processName)
        {
            foreach (var process in Process.GetProcessesByName(processName))
            {
                process.Kill();
            }
        }

        public static void StartProcess(string fileName, string arguments)
        {
            Process.Start(fileName, arguments);
        }
    }
}
