/*
 * The part of Constants that the start and login screens read and no copy of Constants declares.
 * LOGIN_SYSTEM and LOGIN_PHONE are the two login modes LoginViewModel.2 keeps in loginmethod and
 * hands to LocalLoginBusiness.OffLineLoginData; they hold the mode names its sibling copy
 * (LoginViewModel.3) passes there ("account", "mobile"). SEMICOLON joins the names of the
 * must-order rules that fail (MustHelper).
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static partial class Constants
    {
        public static string LOGIN_SYSTEM = "account";
        public static string LOGIN_PHONE = "mobile";
        public static string SEMICOLON = ";";
    }
}
