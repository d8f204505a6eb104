using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Interactivity;
using System.Timers;
namespace StyleCommon.CommControls
{
    /// <summary>
    /// 应用程序相关信息
    /// </summary>
    public static class SELDERAAppInfo
    {
        /// <summary>
        /// 窗口高度
        /// </summary>
        public static double AppWinHeight;

        /// <summary>
        /// 窗口宽度
        /// </summary>
        public static double AppWinWidth;

        /// <summary>
        /// 窗口顶部位置
        /// </summary>
        public static double AppWinTop;

        /// <summary>
        /// 窗口左侧位置
        /// </summary>
        public static double AppWinLeft;
    }
}
