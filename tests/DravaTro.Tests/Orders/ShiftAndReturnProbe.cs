// Test helper: the business calls of the order list (filter, refund, return upload), the shift handover
// (HandOverManageViewModel: figures, save, slip and its print), the shift-record report and the goods
// collection, run inside a ProgramFolderCopy (its own linelaberConfig.db) against the head-office stand-in
// whose address the test passes. Each returns plain values.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.ClientModels;
using Models.DtoModels;
using Models.DtoModels.Leave;
using Models.PrintModels;
using Models.ReportCenterModels.ReportQueryModels;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DravaTro.Tests.Orders
{
    public class ShiftAndReturnProbe : MarshalByRefObject
    {
        public ShiftAndReturnProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
            CommBusiness.systemParam = new SystemParam { StoreInfo = new sys_store { code = "A1", name = "store" }, SysUserModel = new sys_user { userid = "u1", name = "cashier" }, IsOnline = true };
        }

        public void HeadOffice(string url)
        {
            Constants.SERVER_URL = url;
            DravaTro.Tests.WebApi.HeadOfficeFixture.WarmUp(url);
        }

        static string Bill(int billtype, decimal amt, DateTime createtime, DateTime billdate)
        {
            string id = "B" + Guid.NewGuid().ToString("N").Substring(0, 8);
            object values = new { id, spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), billtype, amt, mach = CommBusiness.GetMachNo(), cashid = CommBusiness.systemParam.SysUserModel.userid, createtime, billdate, payid = Constants.PAY_CASH };
            DbHelper.DbContext.Execute("INSERT INTO t_sale_master(saleid, billno, spid, sid, upflag, status, opertype, billtype, amt, machno, cashid, createtime, billdate) VALUES (@id, @id, @spid, @sid, 0, 1, 1, @billtype, @amt, @mach, @cashid, @createtime, @billdate)", values);
            DbHelper.DbContext.Execute("INSERT INTO t_sale_detail(saleid, onlyid, spid, sid, productid, qty, rramt) VALUES (@id, @id, @spid, @sid, 'P1', 1, @amt)", values);
            DbHelper.DbContext.Execute("INSERT INTO t_sale_payway(saleid, spid, sid, payid, payname, payamt, rramt) VALUES (@id, @spid, @sid, @payid, '现金', @amt, @amt)", values);
            return id;
        }

        /// <summary>
        /// A bill paid today on yesterday's business date, listed as OrderListViewModel lists the local
        /// bills: by creation time over today, by business date over yesterday (the picker's two keys).
        /// </summary>
        public int[] OrderList()
        {
            DateTime today = DateTime.Today, yesterday = today.AddDays(-1);
            Bill(1, 20m, DateTime.Now, yesterday.AddHours(12));
            var sales = new SaleMasterBusiness();
            Func<string, DateTime, int> count = (datetype, day) => sales.QuerySaleMasterList(new QueryOrderParameter
            { datetype = datetype, startdate = day, enddate = day.AddDays(1).AddSeconds(-1), currentpage = 1, pagesize = 20 })?.Count ?? -1;
            return new[] { count("CreateTime", today), count("BillDate", yesterday), count("CreateTime", yesterday) };
        }

        /// <summary>The refund of a WeChat line received as nothing: the order list shows ReturnMoney's message.</summary>
        public string RefundMessage()
        {
            var line = new t_sale_paywayDto { saleid = "S9", payid = Constants.PAY_WECHAT, payname = "微信", payamt = 0, rramt = 0 };
            object[] refund = new ApiReturnBusiness().ReturnMoney(new List<t_sale_paywayDto> { line }, "R9", false, "S9");
            return refund[0] + " " + refund[1];
        }

        /// <summary>
        /// The order list's return: a return bill (billtype 1) uploaded through ReverseOrderUpLoadSaleInfo,
        /// then its upload flag.
        /// </summary>
        public string[] ReturnUpload()
        {
            string id = Bill(1, -8m, DateTime.Now, DateTime.Today);
            bool uploaded = UpSaleOrderBusiness.ReverseOrderUpLoadSaleInfo(false);
            return new[] { uploaded.ToString(), DbHelper.ExecuteScalar("SELECT upflag FROM t_sale_master WHERE saleid = '" + id + "'", null).ToString() };
        }

        /// <summary>
        /// Two cash sales uploaded, then HandOverManageViewModel online: the constructor's InitJKD and filters,
        /// Refresh's OnlineQuery (type "1") and slip (GetJKDPrintInfo joined, as the screen and Prin1 split it
        /// on "\n"), SaveHandOver with the flow rows stamped as the view model stamps them, and Prin1's
        /// PrintAllTicketInfo (type 10) on the store's receipt printer with no template.
        /// Returns the save, the print, the header figures, the saved pay lines and the slip's lines.
        /// </summary>
        public string[] Handover()
        {
            // the handover's operator is the one logged in, whose sales alone it takes
            CommBusiness.systemParam.SysUserModel.userid = "C" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Bill(2, 30m, DateTime.Now, DateTime.Today);
            Bill(2, 12.5m, DateTime.Now, DateTime.Today);
            UpSaleOrderBusiness.UpLoadSaleInfo(false);
            DbHelper.DbContext.Execute("insert into t_printer_kitchen_set(spid, sid, machno, status, code, name, width, printflag) values(@spid, @sid, @machno, 0, 'P1', '前台', 0, 3)",
                new { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), machno = CommBusiness.GetMachNo() });

            var handOver = new HandOverBusiness();
            t_sale_jkdDto jkd = handOver.InitJKD();
            var result = new ApiHandOverBusiness().GetHandOverData(jkd, false, false, false, "1", "1", jkd.machno, jkd.operid, false);
            if (!result.Success)
            {
                return new[] { "failed " + result.Message };
            }
            var data = result.ArrayData;
            var figures = (t_sale_jkdDto)data[0];
            jkd.billnum = figures.billnum;
            jkd.amt = figures.amt;
            var flows = (List<t_sale_jkd_detailDto>)data[1];
            var none = new List<HandOverProTypeDto>();
            string printstring = string.Join("", handOver.GetJKDPrintInfo(jkd, flows, none, none, none, none, 32));
            var lines = printstring.Split('\n').ToList();

            jkd.createtime = CommBusiness.GetNow();
            foreach (var item in flows)
            {
                item.spid = jkd.spid;
                item.sid = jkd.sid;
                item.flowid = jkd.flowid;
                item.flowno = jkd.flowno;
                item.payflag = item.handoverflag;
            }
            var saved = handOver.SaveHandOver(jkd, flows, false);
            var ticket = lines.Select(l => new PrnTicketInfo { sPrnLineStr = l, iPrnFontNo = 8 }).ToList();
            var body = ticket.ToList();
            var printed = new PrnModelBusiness().PrintAllTicketInfo(null, 10, null, ticket, new object[] { body, body, body }, 0);
            var kept = handOver.GetSaleJKDDetailList(jkd.flowid).Select(d => d.payway + " " + d.billnum + " " + d.saleamt.ToString("0.##"));
            return new[] { saved.Success + " " + printed.Success + " " + printed.Message, jkd.billnum + " " + jkd.amt.ToString("0.##") }
                .Concat(kept).Concat(new[] { "--" }).Concat(lines).ToArray();
        }

        /// <summary>
        /// Two handovers on one day: the first from InitJKD, confirmed and saved as SaveHandOver stamps it,
        /// then the next InitJKD. Returns both flow numbers.
        /// </summary>
        public string[] HandoverFlowNumbers()
        {
            var handOver = new HandOverBusiness();
            t_sale_jkdDto first = handOver.InitJKD();
            first.createtime = CommBusiness.GetNow();
            handOver.SaveHandOver(first, new List<t_sale_jkd_detailDto>(), false);
            return new[] { first.flowno, handOver.InitJKD().flowno };
        }

        /// <summary>The report screen's shift records (ShiftRecordReportViewModel's query) for today.</summary>
        public string ShiftRecords()
        {
            var query = new ShiftRecordReportQueryParameter { startdate = DateTime.Today, enddate = DateTime.Today, machno = CommBusiness.GetMachNo(), operid = "u1", bsid = -1, currentpage = 1, pagesize = 10 };
            var r = new ApiReportBusiness().GetShiftRecordReportList(query);
            return r.Success + " " + r.Message;
        }
    }
}
