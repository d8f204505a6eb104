/*
 * Reads primary display metrics through GDI. Each property gets the screen device context, queries
 * GetDeviceCaps with a fixed index and releases the context. Values are read fresh on every access
 * and never cached. DpiX and DpiY first mark the process DPI aware on Windows version 6 and later.
 * ScaleX and ScaleY turn those DPI values into a factor relative to 96.
 */
using System;
using System.Runtime.InteropServices;

using System.Windows;

namespace DravaTro.ViewModelHelper
{
    /// <summary>
    /// 对支持多个显示器的操作系统，提供对主屏幕的访问。
    /// </summary>
    public class PrimaryScreen
    {
        [DllImport("User32.dll", EntryPoint = "GetDC")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
        private static extern int GetDeviceCaps(IntPtr hdc, int index);

        [DllImport("User32.dll", EntryPoint = "ReleaseDC")]
        private static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hdc);

        /// <summary>
        /// A process-wide setting, so any read of DpiX or DpiY changes it for the whole
        /// application.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SetProcessDPIAware")]
        internal static extern bool SetProcessDPIAware();

        /// <summary>
        /// 指定当前屏幕的可用区域。
        /// </summary>
        public static Size WorkingArea
        {
            get
            {
                // GetDC with IntPtr.Zero returns the context for the entire screen. It is released
                // before returning, because each GetDC needs a matching ReleaseDC.
                IntPtr hdc = GetDC(IntPtr.Zero);
                Size wArea = new Size();
                wArea.Width = GetDeviceCaps(hdc, 8);
                wArea.Height = GetDeviceCaps(hdc, 10);
                ReleaseDC(IntPtr.Zero, hdc);

                return wArea;
            }
        }

        /// <summary>
        /// 获取屏幕的工作区域大小。
        /// </summary>
        public static Size WorkingAreaSize
        {
            get
            {
                IntPtr hdc = GetDC(IntPtr.Zero);
                Size wArea = new Size();
                wArea.Width = GetDeviceCaps(hdc, 4);
                wArea.Height = GetDeviceCaps(hdc, 6);
                ReleaseDC(IntPtr.Zero, hdc);

                return wArea;
            }
        }

        /// <summary>
        /// 获取一个值，该值指定在当前视频模式下 X 轴上的像素密度（以每英寸像素数为单位）。 
        /// </summary>
        public static int DpiX
        {
            get
            {
                // Without DPI awareness, a DPI-virtualized process would read 96 whatever the real
                // setting. The call repeats on every access.
                if (Environment.OSVersion.Version.Major >= 6)
                {
                    SetProcessDPIAware();
                }

                IntPtr hdc = GetDC(IntPtr.Zero);
                int dpix = GetDeviceCaps(hdc, 88);
                ReleaseDC(IntPtr.Zero, hdc);

                return dpix;
            }
        }

        /// <summary>
        /// 获取一个值，该值指定在当前视频模式下 Y 轴上的像素密度（按每英寸像素数为单位） 。 
        /// </summary>
        public static int DpiY
        {
            get
            {
                if (Environment.OSVersion.Version.Major >= 6)
                {
                    SetProcessDPIAware();
                }

                IntPtr hdc = GetDC(IntPtr.Zero);
                int dpiy = GetDeviceCaps(hdc, 90);
                ReleaseDC(IntPtr.Zero, hdc);

                return dpiy;
            }
        }

        /// <summary>
        /// 获取操作系统的桌面大小。（不是工作区域，是桌面区域）
        /// </summary>
        public static System.Windows.Size DESKTOP
        {
            get
            {
                IntPtr hdc = GetDC(IntPtr.Zero);

                Size wArea = new Size();
                wArea.Width = GetDeviceCaps(hdc, 118);
                wArea.Height = GetDeviceCaps(hdc, 117);
                ReleaseDC(IntPtr.Zero, hdc);
                return wArea;
            }
        }

        /// <summary>
        /// Print横向缩放系统
        /// </summary>
        public static float ScaleX
        {
            // The integer DPI is divided by a double, so fractions are kept. For example, 144 dpi
            // gives 1.5 and 120 dpi gives 1.25.
            get { return (float)(DpiX / 96.0); }
        }

        /// <summary>
        /// Print纵向缩放系统
        /// </summary>
        public static float ScaleY
        {
            // Same as ScaleX, but built from the vertical DPI. It re-reads DpiY, so it also makes
            // the process DPI aware.
            get { return (float)(DpiY / 96.0); }
        }
    }
}
