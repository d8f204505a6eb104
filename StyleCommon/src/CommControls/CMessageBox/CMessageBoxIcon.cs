/*
 * Names the icon the program's views give CMessageBox.Show and ShowOK.
 */
namespace StyleCommon.CommControls.CMessageBox
{
    public enum CMessageBoxIcon
    {
        Information,
        Warning,
        Warn,
        Error,
        Prompt,
        Question,
        Check
    }
}
