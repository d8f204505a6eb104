namespace StyleCommon.CommControls.CMessageBox
{
    /// <summary>
    ///  定义指示消息框中显示的按钮的常数。该值会影响消息框可返回的 MessageBoxResult。
    /// 
    /// </summary>
    public enum CMessageBoxButton
    {
        /// <summary>
        /// 使消息框显示“确定”按钮。可能返回 MessageBoxResult.OK。
        /// </summary>
        OK,
        /// <summary>
        /// 使消息框显示“确定”按钮和“取消”按钮。可能返回 CMessageBoxResult.OK 或 CMessageBoxResult.Cancel。
        /// </summary>
        OKCancel,
        /// <summary>
        /// 使消息框显示“是”按钮和“否”按钮。可能返回 CMessageBoxResult.Yes 或 CMessageBoxResult.No。
        /// </summary>
        YesNO,
        /// <summary>
        ///  使消息框显示“是”按钮、“否”按钮和“取消”按钮。可能返回 CMessageBoxResult.Yes、CMessageBoxResult.No 或 CMessageBoxResult.Cancel。
        /// </summary>
        YesNoCancel
    }
}
