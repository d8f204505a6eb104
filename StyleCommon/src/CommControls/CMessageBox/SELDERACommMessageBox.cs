using System.Windows;

namespace StyleCommon.CommControls.CMessageBox
{
    /// <summary>
    /// 对话框结果枚举
    /// </summary>
    public enum CMessageBoxResult
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// OK
        /// </summary>
        OK,

        /// <summary>
        /// Cancel
        /// </summary>
        Cancel,

        /// <summary>
        /// Yes
        /// </summary>
        Yes,

        /// <summary>
        /// No
        /// </summary>
        No
    }

    /// <summary>
    /// 对话框按钮枚举
    /// </summary>
    public enum CMessageBoxButton
    {
        /// <summary>
        /// OK
        /// </summary>
        OK,

        /// <summary>
        /// OKCancel
        /// </summary>
        OKCancel,

        /// <summary>
        /// YesNO
        /// </summary>
        YesNO,

        /// <summary>
        /// YesNoCancel
        /// </summary>
        YesNoCancel
    }

    /// <summary>
    /// 对话框提示图标按钮枚举
    /// </summary>
    public enum CMessageBoxImage
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Error
        /// </summary>
        Error,

        /// <summary>
        /// Question
        /// </summary>
        Question,

        /// <summary>
        /// Warning
        /// </summary>
        Warning,

        /// <summary>
        /// Success
        /// </summary>
        Success
    }

    /// <summary>
    /// 对话框按钮枚举
    /// </summary>
    public enum CMessageBoxDefaultButton
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// OK
        /// </summary>
        OK,

        /// <summary>
        /// Cancel
        /// </summary>
        Cancel,

        /// <summary>
        /// Yes
        /// </summary>
        Yes,

        /// <summary>
        /// No
        /// </summary>
        No
    }
}
