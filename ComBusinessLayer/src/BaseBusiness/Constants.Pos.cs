/*
 * The part of Constants that the POS screens read and no copy of Constants declares.
 * PosSelectProPractice_only is the "1" of the SelectProPractice setting, which the settings screen
 * lists as "1: show only the chosen cooking methods" (SettingViewModel.2's SelectProPracticeList).
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static partial class Constants
    {
        public static string PosSelectProPractice_only = "1";
        // parameter code of the cashier's multiple-print setting, read before the print preview
        public static string PARAM_CASHIER_MULTIPLE_PRINT = "CASHIER_MULTIPLE_PRINT";
    }
}
