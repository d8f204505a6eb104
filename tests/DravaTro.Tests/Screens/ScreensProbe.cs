// Test helper: the business calls the order, hand-over and settings screens make, run inside a
// ProgramFolderCopy (its own linelaberConfig.db); each returns plain values for the test to check.
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using System;
using System.Collections.Generic;
using System.Linq;
using SeviceLayer.DbService;

namespace DravaTro.Tests.Screens
{
    public class ScreensProbe : MarshalByRefObject
    {
        public ScreensProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
        }

        /// <summary>SettingViewModel's save of one parameter, then its read by store and code.</summary>
        public string SaveAndReadParameter(int sid, int spid, string code, string value)
        {
            var business = new ParamBusiness();
            business.UpdateParameter(new t_bi_parameter(sid, spid, code, value, ""));
            return business.GetParameter(sid, code).value;
        }

        /// <summary>The cash-payment section of the handover print for one cash row.</summary>
        public string[] CashPrintLines(int billnum, decimal saleamt, int rebillnum, decimal resaleamt)
        {
            var row = new t_sale_jkd_detailDto
            {
                itype = Constants.ITYPE_XJ,
                payway = "cash",
                billnum = billnum,
                saleamt = saleamt,
                rebillnum = rebillnum,
                resaleamt = resaleamt
            };
            return new HandOverBusiness().GetMiddlePrintInfo(new t_sale_jkdDto(), new List<t_sale_jkd_detailDto> { row }).ToArray();
        }

        /// <summary>
        /// OrderListViewModel's query of paid orders over one day: saleids of rows listed, then the
        /// total the page text shows. Each order is (saleid, opertype).
        /// </summary>
        public string[] QueryOrders(params string[] orders)
        {
            var day = new DateTime(2026, 3, 2, 12, 0, 0);
            foreach (var order in orders)
            {
                var parts = order.Split(',');
                DbHelper.DbContext.Execute("INSERT INTO t_sale_master(saleid, billno, spid, sid, upflag, opertype, createtime, billdate) VALUES (@saleid, @saleid, @spid, @sid, 0, @opertype, @day, @day)",
                    new { saleid = parts[0], spid = CommBusiness.SPID, sid = CommBusiness.SID, opertype = int.Parse(parts[1]), day });
            }
            var query = new QueryOrderParameter { startdate = day.Date, enddate = day.Date.AddDays(1), datetype = "0", currentpage = 1, pagesize = 20 };
            var list = new SaleMasterBusiness().QuerySaleMasterList(query);
            return list.Select(m => m.saleid).OrderBy(x => x).Concat(new[] { "total=" + query.total }).ToArray();
        }
    }
}
