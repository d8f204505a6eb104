/*
 * Stand-in for the scale maker's OS2 SDK (a device library) that DigitalScaleBusiness calls. No scale is connected:
 * opening fails, no callback is ever raised, and the weight read is empty. Only the members the callers use.
 */
using System;

namespace SeviceLayer.ServiceHelper
{
    public static class DingJianOS2New
    {
        public delegate void SensorInfo(string sValue);

        public delegate void IS1Info(string sValue);

        public static void __SetCallBackFunc(string name, Delegate callBack)
        {
        }

        public static bool __Open(string port, int baud)
        {
            return false;
        }

        public static void __Close()
        {
        }

        public static IntPtr GetWeight()
        {
            return IntPtr.Zero;
        }
    }
}
