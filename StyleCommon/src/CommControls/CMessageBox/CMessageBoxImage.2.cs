namespace StyleCommon.CommControls.CMessageBox
{
    /// <summary>
    ///  定义指示消息框中显示的图标的常数。
    /// </summary>
    public enum CMessageBoxImage
    {
        /// <summary>
        /// 使消息框不显示任何图标信息。
        /// </summary>
        None,
        /// <summary>
        /// 使消息框显示错误图标。
        /// </summary>
        Error,
        /// <summary>
        /// 使消息框显示疑问图标。
        /// </summary>
        Question,
        /// <summary>
        /// 使消息框显示警告图标。
        /// </summary>
        Warning,
        /// <summary>
        /// 使消息框显示成功图标。
        /// </summary>
        Success
    }
}
