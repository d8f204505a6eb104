/*
 * Reports whether the screen cursor has moved since the last check. It reads the position through
 * the Win32 GetCursorPos call and compares it with a point kept in static state.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace ComBusinessLayer.BaseBusiness
{
    public static class MouseCommandHelper
    {
        private static Point _lastPoint;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool GetCursorPos(out MousePoint p);

        /// <summary>
        /// The stored point starts at (0,0), so the first call returns true unless the cursor sits
        /// at the origin. Each true result replaces the stored point with the new position.
        /// </summary>
        public static bool HaveUsedTo()
        {
            var point = GetMousePoint();
            if (point == _lastPoint)
            {
                return false;
            }
            _lastPoint = point;
            return true;
        }

        public static Point GetMousePoint()
        {
            MousePoint p;
            GetCursorPos(out p);

            return new Point(p.X, p.Y);
        }


        private struct MousePoint
        {
            public int X;
            public int Y;

            public MousePoint(int x, int y)
            {
                X = x;
                Y = y;
            }
        }
    }
}
