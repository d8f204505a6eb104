namespace StyleCommon.CommControls.CMessageBox
{
    /// <summary>
    /// 定义显示该消息框将返回的结果。
    /// 
    /// </summary>
    public enum CMessageBoxResult
    {
        /// <summary>
        /// 消息框未返回任何结果并将继续运行。
        /// </summary>
        None,
        /// <summary>
        /// 消息框的返回值是 OK（通常从标记为“OK”的按钮发送）。
        /// </summary>
        OK,
        /// <summary>
        /// 消息框的返回值是 Cancel（通常从标记为“Cancel”的按钮发送）。
        /// </summary>
        Cancel,
        /// <summary>
        /// 消息框的返回值是 Yes（通常从标记为“Yes”的按钮发送）。
        /// </summary>
        Yes,
        /// <summary>
        /// 消息框的返回值是 No（通常从标记为“No”的按钮发送）。
        /// </summary>
        No
    }
}
