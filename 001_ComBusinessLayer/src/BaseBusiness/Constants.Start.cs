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
    }
}
