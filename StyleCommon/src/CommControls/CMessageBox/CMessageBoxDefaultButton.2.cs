namespace StyleCommon.CommControls.CMessageBox
{
    /// <summary>
    /// 定义指示消息框的默认按钮的常数。
    /// </summary>
    public enum CMessageBoxDefaultButton 
    {
        /// <summary>
        /// 消息框没有默认按钮。默认值为 None。
        /// </summary>
        None,
        /// <summary>
        /// “OK”按钮是消息框的默认按钮，并用作激活按钮。
        /// </summary>
        OK,
        /// <summary>
        /// “Cancel”按钮是消息框的默认按钮，并用作激活按钮。
        /// </summary>
        Cancel,
        /// <summary>
        /// “Yes”按钮是消息框的默认按钮，并用作激活按钮。
        /// </summary>
        Yes,
        /// <summary>
        /// “No”按钮是消息框的默认按钮，并用作激活按钮。
        /// </summary>
        No
    }
}
