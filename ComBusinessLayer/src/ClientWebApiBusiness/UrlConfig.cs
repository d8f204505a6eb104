/*
 * Routes of the host machine's LAN API (BelvaVo's TableController, prefix api/table) that
 * TableClientWebApiBusiness appends to HostCommBusiness.LocalHostServerURL ("http://ip:port/").
 * Written from its callers and the controller's routes.
 */
namespace ComBusinessLayer.ClientWebApiBusiness
{
    public static class UrlConfig
    {
        public const string FindGetMasterTableList = "api/table/GetTableInfoList";
        public const string FindGetTableDetailList = "api/table/GetTableDetailList";
        public const string FindGetTableLockStatus = "api/table/GetTableLockStatus";
        public const string FindTableLock = "api/table/TableLock";
        public const string FindTableOpen = "api/table/TableOpeFull";
        public const string FindUpdateTableMaster = "api/table/UpSaleMasterTmp";
        public const string FindKuiCanPrintTmp = "api/table/KuiCanPrintTmp";
        public const string FindClearTable = "api/table/TableClear";
        public const string FindContractRoom = "api/table/TableCancel";
        public const string FindGetSalePayFornowList = "api/table/GetTableSalePayFornowList";
        public const string FindInsertPayawyFornow = "api/table/InsertPayawyFornow";
        public const string FindGetUnionALLDetailList = "api/table/GetUnionALLDetailList";
        public const string Findupdatesalemastertmp = "api/table/UpdateSaleMasterTmp";
        public const string FindTableChange = "api/table/TableChange";
        public const string FindTableCleanupClick = "api/table/TableToBeClear";
        public const string FindTableToBePrePaid = "api/table/TableToBePrePaid";
        public const string FindUpUnionSaleMasterTmp = "api/table/UpUnionSaleMasterTmp";
        public const string FindtableLockByUnion = "api/table/TableLockByUnion";
        public const string GetCanUnionTables = "api/table/GetCanUniTables";
        public const string TableUnion = "api/table/TableUnion";
        public const string TableDaTai = "api/table/TableDaTai";
        public const string TableOpenFullOrderDishes = "api/table/TableOpeFullOrderDishes";
        public const string GetCanAddTables = "api/table/GetCanAddTables";
        public const string FindSaveProduct = "api/table/SaveProduct";
        public const string FindGetDetailTmpList = "api/table/GetSaveProductList";
        public const string FindSaleDetailTmpList = "api/table/GetSaleDetailTmpList";
        public const string FindReturnFornow = "api/table/ReturnFornow";
        public const string BatchUpdateSaleTmpData = "api/table/BatchUpdateSaleTmpData";
        public const string FindDeleteReturnList = "api/table/CancelReturnList";
    }
}
