/*
 * Sets the PC's clock from a date-time text (CommBusiness.SyncServerTime, LoginViewModel), through
 * the Windows call SetLocalTime. Windows only.
 */
using System;
using System.Runtime.InteropServices;

namespace ComBusinessLayer.BaseBusiness
{
    public static class SetLocalTimeBusiness
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEMTIME
        {
            public ushort wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetLocalTime(ref SYSTEMTIME time);

        public static bool SetLocalTimeByStr(string timestr)
        {
            DateTime t = Convert.ToDateTime(timestr);
            SYSTEMTIME st = new SYSTEMTIME
            {
                wYear = (ushort)t.Year, wMonth = (ushort)t.Month, wDayOfWeek = (ushort)t.DayOfWeek, wDay = (ushort)t.Day,
                wHour = (ushort)t.Hour, wMinute = (ushort)t.Minute, wSecond = (ushort)t.Second, wMilliseconds = (ushort)t.Millisecond
            };
            return SetLocalTime(ref st);
        }
    }
}
