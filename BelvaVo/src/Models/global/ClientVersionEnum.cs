/*
 * The table status that api/table/GetTableInfoList lists when the request names none: 99, all
 * statuses, the default of the clients (TableClientWebApiBusiness, HostTableMasterTmpBusiness).
 * Written from its caller, TableController.
 */
namespace Models.global
{
    public static class ClientVersionEnum
    {
        public const string AllDeskStatus = "99";
    }
}
