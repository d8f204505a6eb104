// Test helper: the print calls of the table screen (TableManageViewModel.8: TableRePrint), run inside a ProgramFolderCopy (its own linelaberConfig.db);
// each returns plain values for the test to check.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.PrintModels;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DravaTro.Tests.Print
{
    public class PrintProbe : MarshalByRefObject
    {
        public PrintProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
            // what login leaves: the cashier and the store
            CommBusiness.systemParam = new SystemParam { SysUserModel = new sys_user { userid = "u1", name = "cashier" }, StoreInfo = new sys_store(), IsOnline = false };
        }

        /// <summary>ActionTableRePrint's print task: the reprint request sent to the head office for the table's bill.</summary>
        public string[] TableReprint(string url, string billno, string saleid)
        {
            Constants.SERVER_URL = url;
            CommBusiness.systemParam.IsOnline = true;
            DravaTro.Tests.WebApi.HeadOfficeFixture.WarmUp(url);
            var r = new ApiPrintBusiness().restPrint(new printTaskDto { billno = billno, jobcontent = saleid, opertype = "重打印" }, false);
            return new[] { r.Success.ToString(), r.Message };
        }

        /// <summary>ActionTableRePrint's local print: PrintAllTicketInfo with the bill and its lines, on this machine's printer
        /// and the bill template the store downloads from the head office's shipped seed (t_print_model, t_print_detail); then
        /// the template lines filled with the bill number, as PrintAllTicketInfo fills them before sending them out.</summary>
        public string[] TablePrePrint(string url, string billno)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_print_model", "t_print_detail");
            int spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID();
            string machno = CommBusiness.GetMachNo();
            int type = (int)EnumTicketType.厨打重打印;
            DbHelper.DbContext.Execute("insert into t_printer_kitchen_set(spid, sid, machno, status, code, name, width, printflag) values(@spid, @sid, @machno, 0, 'P1', '前台', 0, 3)",
                new { spid, sid, machno });
            var master = new t_sale_master_tmpDto { billno = billno, tablename = "A1", amt = 12 };
            var lines = new List<t_sale_detail_tmpDto> { new t_sale_detail_tmpDto { productname = "dish", qty = 1, rrprice = 12, rramt = 12 } };
            var bus = new PrnModelBusiness();
            var r = bus.PrintAllTicketInfo(null, type, null, null, new object[] { master, lines });
            var model = bus.GetAllPrintModel(type).FirstOrDefault();
            var ticket = model == null ? new List<PrnTicketInfo>()
                : bus.GetPrintModelDetailList(null, type, model.code, model.name, 32, new t_print_valueoneDto { billno = billno }, new List<t_print_valuetwoDto>(), new t_print_valuethreeDto(), new t_print_valuefourDto(), "");
            return new[] { r.Success.ToString(), r.Message, string.Join("\n", ticket.Select(t => t.sPrnLineStr)) };
        }

        /// <summary>The kitchen print log: InsertPrintLog writes a bill's line for a printer, the print settings screen
        /// reads the job's lines back by its masteronlyid (GetPrintLogListByMasterOnlyID).</summary>
        public string[] KitchenPrintLog(string masteronlyid)
        {
            var bus = new PrnModelBusiness();
            bus.InsertPrintLog(new List<t_print_logDto> { new t_print_logDto { billno = "B-K-1", saleid = "S-K-1", onlyid = "L1", productname = "dish", qty = 2, printercode = "P1", masteronlyid = masteronlyid, createtime = DateTime.Now, operid = "u1", opername = "cashier" } });
            var back = bus.GetPrintLogListByMasterOnlyID(CommBusiness.GetSID(), masteronlyid);
            return new[] { back.Count.ToString(), string.Join(",", back.Select(l => l.productname + "x" + l.qty.ToString("0"))) };
        }

        /// <summary>The print screen's choice of a bill template (PrintManageViewModel.2 ActionBillRepOperateCommand:
        /// UpdatePrintModelUseFlag with the template id the office returns), where the local database also holds another
        /// store's template of the same kind; returns the useflag of this store's old and new template and the other store's.</summary>
        public string TemplateChoice()
        {
            int spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID();
            foreach (var row in new[] { new { sid, code = "T1", useflag = 1 }, new { sid, code = "T2", useflag = 0 }, new { sid = sid + 1, code = "T3", useflag = 1 } })
                DbHelper.DbContext.Execute("insert into t_print_model(spid, sid, code, name, type, useflag, printtype, printsize, reptype) values(@spid, @sid, @code, @code, 1, @useflag, 1, '80', 1)",
                    new { spid, row.sid, row.code, row.useflag });
            int id = DbHelper.DbContext.Query<int>("select id from t_print_model where code = 'T2'").Single();
            new PrnModelBusiness().UpdatePrintModelUseFlag(id.ToString(), 1, 1, "80");
            return string.Join(",", DbHelper.DbContext.Query<int>("select useflag from t_print_model where code in ('T1', 'T2', 'T3') order by code"));
        }
    }
}
