/*
 * Names the button a message box closed with; None is the zero value.
 */
namespace StyleCommon.CommControls.CMessageBox
{
    public enum CMessageBoxResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No
    }
}
