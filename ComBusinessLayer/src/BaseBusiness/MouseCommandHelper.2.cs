/*
 * Reports whether the mouse cursor has moved since the previous check. It reads the screen
 * position through the Windows GetCursorPos call and compares it with a cached point.
 */
using System.Runtime.InteropServices;
using System.Drawing;

namespace ComBusinessLayer.BaseBusiness
{
    public static class MouseCommandHelper
    {
        private static Point mousePoint;

        /// <summary>
        /// Returns true and stores the new position only when it differs from the cached one. The
        /// cache starts at (0,0), so the first call returns true unless the cursor is at the
        /// origin.
        /// </summary>
        public static bool HaveUsedTo()
        {
            var currentPoint = GetMousePoint();
            if (currentPoint == mousePoint)
            {
                return false;
            }
            mousePoint = currentPoint;
            return true;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "GetCursorPos")]
        static extern bool GetCursorPos(out CSMouseCommandPoint p0);

        public static Point GetMousePoint()
        {
            CSMouseCommandPoint point;
            GetCursorPos(out point);
            return new Point(point.X, point.Y);
        }

        /// <summary>
        /// Two sequential ints, X then Y, matching the native POINT layout that GetCursorPos fills.
        /// </summary>
        private struct CSMouseCommandPoint
        {
            public int X;
            public int Y;

            public CSMouseCommandPoint(int iX, int iY)
            {
                X = iX;
                Y = iY;
            }
        }
    }
}
