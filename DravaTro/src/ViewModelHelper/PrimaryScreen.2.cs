/*
 * Reads screen metrics through Win32 calls. Every property gets the whole-screen device context
 * with GetDC(IntPtr.Zero), asks GetDeviceCaps for one or two values and releases the context
 * before returning. Nothing is cached, so each read queries the system again. The DPI properties
 * first mark the process as DPI aware on Windows version 6 and later, and ScaleX and ScaleY divide
 * those DPI values by 96.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace DravaTro.ViewModelHelper
{
    /// <summary>
    /// 获取windows主屏幕分辨率
    /// </summary>
    public class PrimaryScreen
    {
        [DllImport("User32.dll", EntryPoint = "GetDC")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        [DllImport("User32.dll", EntryPoint = "ReleaseDC")]
        private static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("User32.dll", EntryPoint = "SetProcessDPIAware")]
        internal static extern bool SetProcessDPIAware();

        /// <summary>
        /// 工作区宽高
        /// </summary>
        public static Size WorkingArea
        {
            // Gives the full screen size in pixels, not excluding the taskbar. For a process that
            // is not DPI aware these can be scaled values.
            get
            {
                //取得设备上下文句柄
                IntPtr hDC = GetDC(IntPtr.Zero);

                Size workingArea = new Size();

                //8和10，表示获取缩放后屏幕的宽高
                workingArea.Width = GetDeviceCaps(hDC, 8); //HORZRES
                workingArea.Height = GetDeviceCaps(hDC, 10); //VERTRES

                //释放设备上下文句柄
                ReleaseDC(IntPtr.Zero, hDC);

                return workingArea;
            }
        }

        /// <summary>
        /// 工作区最大化
        /// </summary>
        public static Size WorkingAreaSize
        {
            get
            {
                //取得设备上下文句柄
                IntPtr hDC = GetDC(IntPtr.Zero);

                Size workingArea = new Size();

                // HORZSIZE and VERTSIZE give the physical screen size in millimetres, not pixels,
                // so these values cannot be compared with WorkingArea.
                workingArea.Width = GetDeviceCaps(hDC, 4); //HORZSIZE
                workingArea.Height = GetDeviceCaps(hDC, 6); //VERTSIZE

                //释放设备上下文句柄
                ReleaseDC(IntPtr.Zero, hDC);

                return workingArea;
            }
        }

        /// <summary>
        /// DPI宽
        /// </summary>
        public static int DpiX
        {
            get
            {
                if (Environment.OSVersion.Version.Major >= 6)  //是否是Vista以上系统
                {
                    // Once called, GetDeviceCaps reports the real logical DPI instead of 96 for a
                    // process that was not DPI aware. The setting applies to the whole process
                    // from then on, including later WorkingArea reads.
                    SetProcessDPIAware();  //不加在win10下会有问题
                }

                IntPtr hDC = GetDC(IntPtr.Zero);

                int dpiValue = GetDeviceCaps(hDC, 88); //LOGPIXELSX

                //释放设备上下文句柄
                ReleaseDC(IntPtr.Zero, hDC);
                return dpiValue;
            }
        }

        /// <summary>
        /// DPI高
        /// </summary>
        public static int DpiY
        {
            get
            {
                if (Environment.OSVersion.Version.Major >= 6)  //是否是Vista以上系统
                {
                    SetProcessDPIAware();  //不加在win10下会有问题
                }

                IntPtr hDC = GetDC(IntPtr.Zero);

                int dpiValue = GetDeviceCaps(hDC, 90); //LOGPIXELSY

                //释放设备上下文句柄
                ReleaseDC(IntPtr.Zero, hDC);
                return dpiValue;
            }
        }

        /// <summary>
        /// 电脑最大化宽高
        /// </summary>
        public static Size DESKTOP
        {
            get
            {
                //取得设备上下文句柄
                IntPtr hDC = GetDC(IntPtr.Zero);

                Size dpiDESKTOP = new Size();

                // Width uses index 118 and height uses 117. These report the unscaled desktop size
                // in pixels.
                dpiDESKTOP.Width = GetDeviceCaps(hDC, 118); //DESKTOPHORZRES
                dpiDESKTOP.Height = GetDeviceCaps(hDC, 117); //DESKTOPVERTRES

                //释放设备上下文句柄
                ReleaseDC(IntPtr.Zero, hDC);
                return dpiDESKTOP;
            }
        }

        /// <summary>
        /// 将getDpiX除以W7系统DPI96
        /// </summary>
        public static float ScaleX
        {
            // Example: 144 DPI gives 1.5 and 96 DPI gives 1.0. Each read calls DpiX again.
            get { return (float)(DpiX / 96.0); }
        }

        /// <summary>
        /// 将getDpiY除以W7系统DPI96
        /// </summary>
        public static float ScaleY
        {
            // Same as ScaleX for the vertical axis; 120 DPI gives 1.25.
            get { return (float)(DpiY / 96.0); }
        }
    }
}
