/*
 * The part of Constants that the settings screen (SettingViewModel) reads and no copy of Constants
 * declares. SYS_AreaParam names the table the button order is written to, as the other copy of that
 * screen writes it ("t_bi_button_sort"). SYS_SYSTEMSIDEBAR is the parameter code the side-bar
 * setting is saved under; no file holds its code, so it takes its own name, as SYS_AUTOPAY does.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static partial class Constants
    {
        public static string SYS_AreaParam = "t_bi_button_sort";
        public static string SYS_SYSTEMSIDEBAR = "SYS_SYSTEMSIDEBAR";
    }
}
