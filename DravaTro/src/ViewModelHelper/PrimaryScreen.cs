/*
 * Reads screen metrics from the device context of the whole screen through GDI. Each property gets
 * that context, calls GetDeviceCaps with a fixed index, releases the context and returns the
 * value, so no handle is held between calls. DpiX and DpiY first mark the process DPI-aware.
 * ScaleX and ScaleY turn those DPI values into scaling factors relative to 96.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace DravaTro.ViewModelHelper
{
    /// <summary>
    /// 功能:获取系统可用宽度和设置DPI。
    /// </summary>
    public class PrimaryScreen
    {

        /// <summary>
        /// With a zero window handle, GetDC returns the context of the entire screen. Every call
        /// must be matched by a ReleaseDC, or the context leaks.
        /// </summary>
        [DllImport("User32.dll")]
        static extern IntPtr GetDC(
                  IntPtr hwnd
        );
        [DllImport("gdi32.dll")]
        static extern int GetDeviceCaps(
                  IntPtr hdc,
                  int nIndex
        );
        [DllImport("User32.dll")]
        static extern int ReleaseDC(
                  IntPtr hwnd,
                  IntPtr hdc
        );
        public static Size WorkingArea
        {
            get
            {
                IntPtr desktopDc = GetDC(IntPtr.Zero);
                Size size = new Size
                {
                    Width = GetDeviceCaps(desktopDc, 8),
                    Height = GetDeviceCaps(desktopDc, 10),
                };
                // The context is released only after both values have been read into size.
                ReleaseDC(IntPtr.Zero, desktopDc);
                return size;
            }
        }

        public static Size WorkingAreaSize
        {
            get
            {
                IntPtr desktopDc = GetDC(IntPtr.Zero);
                Size size = new Size
                {
                    Width = GetDeviceCaps(desktopDc, 4),
                    Height = GetDeviceCaps(desktopDc,6),
                };
                ReleaseDC(IntPtr.Zero, desktopDc);
                return size;
            }
        }
        /// <summary>
        /// 获取DPIX
        /// </summary>
        public static int DpiX
        {
            get
            {
                // The process must be DPI-aware before the query, or Windows may report a
                // virtualized DPI instead of the real setting. The call is skipped on OS versions
                // whose major number is below 6.
                if (Environment.OSVersion.Version.Major >= 6) { SetProcessDPIAware(); }
                var dc = GetDC(IntPtr.Zero);
                var r = GetDeviceCaps(dc, 88);
                ReleaseDC(IntPtr.Zero, dc);
                return r;
            }
        }

        public static int DpiY
        {
            get
            {
                if (Environment.OSVersion.Version.Major >= 6) { SetProcessDPIAware(); }
                var dc = GetDC(IntPtr.Zero);
                var r = GetDeviceCaps(dc, 90);
                ReleaseDC(IntPtr.Zero, dc);
                return r;
            }
        }
        public static Size DESKTOP
        {
            get
            {
                IntPtr desktopDc = GetDC(IntPtr.Zero);
                Size size = new Size
                {
                    Width = GetDeviceCaps(desktopDc, 118),
                    Height = GetDeviceCaps(desktopDc, 117),
                };
                ReleaseDC(IntPtr.Zero, desktopDc);
                return size;
            }
        }
        public static float ScaleX
        {
            // The double division avoids integer truncation. For example, 120 DPI gives 1.25,
            // whereas 120 / 96 in int would give 1; 144 DPI gives 1.5.
            get { return (float)(DpiX / 96d); }
        }

        public static float ScaleY
        {
            get { return (float)(DpiY / 96d); }
        }

        /// <summary>
        /// This is called on every DpiX and DpiY read rather than once at startup.
        /// </summary>
        [DllImport("User32.dll")]
        internal static extern bool SetProcessDPIAware();


    }
}
