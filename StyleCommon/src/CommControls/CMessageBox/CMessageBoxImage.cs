/*
 * Names the icon a custom message box shows; None is the zero value.
 */
namespace StyleCommon.CommControls.CMessageBox
{
    public enum CMessageBoxImage
    {
        None,
        Error,
        Question,
        Warning,
        Success
    }
}
