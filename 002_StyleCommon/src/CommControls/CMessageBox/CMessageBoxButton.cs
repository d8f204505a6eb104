/*
 * Lists the button sets a custom message box can show.
 */
namespace StyleCommon.CommControls.CMessageBox
{
    public enum CMessageBoxButton
    {
        OK,
        OKCancel,
        YesNO,
        YesNoCancel
    }
}
