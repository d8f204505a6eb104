/*
 * Shuts the till's computer down (the exit screen's "shut down" choice). Windows only.
 */
using System.Diagnostics;

namespace SeviceLayer.ComputerHelper
{
    public static class MyComputer
    {
        public static void ShutDown()
        {
            Process.Start(new ProcessStartInfo("shutdown.exe", "-s -t 0") { CreateNoWindow = true, UseShellExecute = false });
        }
    }
}
