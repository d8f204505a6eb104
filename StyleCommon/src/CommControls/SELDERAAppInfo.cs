/*
 * Exposes the desktop work area's size and position for sizing and placing the main window.
 */
namespace StyleCommon.CommControls
{
    public static class SELDERAAppInfo
    {
        /// <summary>
        /// These are read once, when the class is first used, so later work-area changes are not
        /// picked up.
        /// </summary>
        public static double AppWinHeight = System.Windows.SystemParameters.WorkArea.Height;
        public static double AppWinWidth = System.Windows.SystemParameters.WorkArea.Width;
        public static double AppWinTop = System.Windows.SystemParameters.WorkArea.Top;
        public static double AppWinLeft = System.Windows.SystemParameters.WorkArea.Left;
    }
}
