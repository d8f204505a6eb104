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
        // the name most callers (DravaTro) use for YesNO
        YesNo = YesNO,
        YesNoCancel
    }
}
