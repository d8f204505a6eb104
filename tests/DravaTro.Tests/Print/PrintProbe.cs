// Test helper: the print calls of the table screen (TableManageViewModel.8: TableRePrint), run inside a ProgramFolderCopy (its own linelaberConfig.db);
// each returns plain values for the test to check.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.PrintModels;
using System;

namespace DravaTro.Tests.Print
{
    public class PrintProbe : MarshalByRefObject
    {
        public PrintProbe()
        {
            new DBModelHelper().CheckModelUpdate();
            // what login leaves: the cashier and the store
            CommBusiness.systemParam = new SystemParam { SysUserModel = new sys_user { userid = "u1", name = "cashier" }, StoreInfo = new sys_store(), IsOnline = false };
        }

        /// <summary>ActionTableRePrint's print task: the reprint request sent to the head office for the table's bill.</summary>
        public string[] TableReprint(string url, string billno, string saleid)
        {
            Constants.SERVER_URL = url;
            CommBusiness.systemParam.IsOnline = true;
            var r = new ApiPrintBusiness().restPrint(new printTaskDto { billno = billno, jobcontent = saleid, opertype = "重打印" }, false);
            return new[] { r.Success.ToString(), r.Message };
        }
    }
}
