/*
 * Windows API calls: whether the machine has an internet connection (wininet). Windows only.
 */
using System.Runtime.InteropServices;

namespace SeviceLayer.ServiceHelper
{
    public static class Win32APIHelper
    {
        [DllImport("wininet.dll")]
        public static extern bool InternetGetConnectedState(ref int dwFlag, int dwReserved);
    }
}
