namespace StyleCommon.CommControls
{
    /// <summary>
    /// 用存储屏幕当前窗体信息，主要保持在修改分辨率时，可以记忆分辨率修改后的窗体状态
    /// </summary>
    public static class SELDERAAppInfo
    {
        /// <summary>
        /// 应用程序当前窗体的高
        /// </summary>
        public static double AppWinHeight;
        /// <summary>
        /// 应用程序当前窗体的宽
        /// </summary>
        public static double AppWinWidth;
        /// <summary>
        /// 应用程序当前窗体的top
        /// </summary>
        public static double AppWinTop;
        /// <summary>
        /// 应用程序当前窗体的left
        /// </summary>
        public static double AppWinLeft;
    }
}
