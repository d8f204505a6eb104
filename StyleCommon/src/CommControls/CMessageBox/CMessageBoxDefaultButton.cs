/*
 * Names a message box's default button; None is the zero value.
 */
namespace StyleCommon.CommControls.CMessageBox
{
    public enum CMessageBoxDefaultButton
    {
        None,
        OK,
        Cancel,
        Yes,
        No,
    }
}
