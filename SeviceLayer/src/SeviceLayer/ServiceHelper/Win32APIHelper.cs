/*
 * Whether the machine has a network connection, in the form of the Windows API call that the callers name
 * (InternetGetConnectedState). Answered from the machine's network interfaces, so it holds on Windows and under Mono.
 */
using System.Net.NetworkInformation;

namespace SeviceLayer.ServiceHelper
{
    public static class Win32APIHelper
    {
        public static bool InternetGetConnectedState(ref int dwFlag, int dwReserved)
        {
            dwFlag = 0;
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
