/*
 * Names of the server tables the print-template screen syncs (PrintManageViewModel). The names are
 * the ones the other copy of that screen passes to SynTableData for the same row types.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public static class TableNames
    {
        public const string t_kitchen_set = "t_printer_kitchen_set";
        public const string t_cloudprinter_set = "t_printer_info";
        public const string t_mp_store_type = "T_MP_STORE_TYPE";
    }
}
