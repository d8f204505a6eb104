/*
 * The part of Constants that the start and login screens read and no copy of Constants declares.
 * LOGIN_SYSTEM and LOGIN_PHONE are the two login modes LoginViewModel.2 keeps in loginmethod and
 * hands to LocalLoginBusiness.OffLineLoginData; they hold the mode names its sibling copy
 * (LoginViewModel.3) passes there ("account", "mobile"). SEMICOLON joins the names of the
 * must-order rules that fail (MustHelper).
 * YRModifierKeys_* are the modifier names a shortcut key's modifierskeyshow holds, upper-cased, as the
 * sibling table screen (TablePosManageView.xaml.cs) spells them; YRSelectLike_2 is the SelectLike
 * setting "2" under which TablePosManage does not refresh the product list as the code is typed.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static partial class Constants
    {
        public static string LOGIN_SYSTEM = "account";
        public static string LOGIN_PHONE = "mobile";
        public static string SEMICOLON = ";";
        public static string YRModifierKeys_Alt = "ALT";
        public static string YRModifierKeys_Ctrl = "CTRL";
        public static string YRModifierKeys_Shift = "SHIFT";
        public static string YRSelectLike_2 = "2";

        // The back-office single sign-on addresses the main window opens (MainViewModel's server login):
        // {0} the back-office base address, {1} the session token (CommBusiness.stoken). No copy holds
        // them; written from that caller, the base address coming from the caller as it does.
        public static string SERVER_SSO_REDIRECT = "{0}/sso/redirect?token={1}";
        public static string OEM_SERVER_SSO_REDIRECT = "{0}/sso/redirect?token={1}";
    }

    /// <summary>
    /// The main server that an OEM brand's back-office address names after its prefix mark (MainViewModel's
    /// server login). Written from that caller: the configured SERVER_URL.
    /// </summary>
    public static class CPOS_255
    {
        public static string MAIN_SERVER_URL_OEM { get { return Constants.SERVER_URL.TrimEnd('/'); } }
    }
}
