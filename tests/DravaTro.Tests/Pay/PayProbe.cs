// Test helper: the payment screen's business calls (PayManageViewModel: PayCalculation, InsertSalePaywayDto,
// SavePayInfo), run inside a ProgramFolderCopy (its own linelaberConfig.db); each returns plain values.
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.DbService;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace DravaTro.Tests.Pay
{
    public class PayProbe : MarshalByRefObject
    {
        private readonly PayBusiness pay = new PayBusiness();

        public PayProbe()
        {
            new DBModelHelper().CheckModelUpdate();
            CommBusiness.systemParam = new SystemParam
            {
                StoreInfo = new sys_store(),
                SysUserModel = new sys_user { userid = "u1", name = "cashier" }
            };
        }

        public static t_bi_paywayDto Payway(string payid, int changeflag)
        {
            return new t_bi_paywayDto { payid = payid, name = payid, rate = 1, changeflag = changeflag };
        }

        public static t_sale_master_tmpDto Master(string saleid, decimal amt)
        {
            return new t_sale_master_tmpDto { saleid = saleid, billno = saleid, amt = amt, rate = 1 };
        }

        /// <summary>The cashier's tenders, one by one as PayManageViewModel adds them; returns the master's
        /// change and the lines' rramt/changeamt.</summary>
        public decimal[] Tender(decimal amt, string[] payids, int[] changeflags, decimal[] tenders)
        {
            var master = Master("S1", amt);
            var lines = new ObservableCollection<t_sale_paywayDto>();
            for (int i = 0; i < payids.Length; i++)
            {
                var way = Payway(payids[i], changeflags[i]);
                // the screen reads what is due before each tender (PayForCash)
                var due = master.Dueinamt;
                pay.PayCalculation(master, way, tenders[i]);
                pay.InsertSalePaywayDto(master.saleid, way, tenders[i], way.changeflag == 1 ? master.changeamt : 0, lines);
            }
            return new[] { master.changeamt }.Concat(lines.SelectMany(l => new[] { l.rramt, l.changeamt })).ToArray();
        }

        /// <summary>Small change taken off as PayManageViewModel.RemoveZeroPay does (RemoveZero and a REMOVE line),
        /// then cash tendered: returns what is due, the change and the REMOVE line's rramt.</summary>
        public decimal[] RemoveZero(decimal amt, decimal remove, decimal cash)
        {
            var master = Master("S3", amt);
            master.RemoveZero += remove;
            var lines = pay.InsertSalePaywayDto(master.saleid, Payway(Constants.PAY_REMOVE, 0), remove, 0, new ObservableCollection<t_sale_paywayDto>());
            var due = master.Dueinamt;
            pay.PayCalculation(master, Payway(Constants.PAY_CASH, 1), cash);
            return new[] { due, master.changeamt, lines.Single().rramt };
        }

        /// <summary>Settles a bill of amt with the given lines (payid, rramt) and returns what the local DB then
        /// holds: the master's roundamt, the stored lines as "payid rramt changeamt" and what the upload finds.</summary>
        public string[] Save(decimal amt, string[] payids, decimal[] rramts, decimal change)
        {
            var master = Master("S2", amt);
            var details = new ObservableCollection<t_sale_detail_tmpDto>
            {
                new t_sale_detail_tmpDto { saleid = "S2", onlyid = "D1", productid = "P1", rramt = amt - 2.5m, qty = 1 },
                new t_sale_detail_tmpDto { saleid = "S2", onlyid = "D2", productid = "P2", rramt = 2.5m, qty = 1 }
            };
            var lines = new ObservableCollection<t_sale_paywayDto>();
            for (int i = 0; i < payids.Length; i++)
            {
                pay.InsertSalePaywayDto(master.saleid, Payway(payids[i], 1), rramts[i] + (i == 0 ? change : 0), i == 0 ? change : 0, lines);
            }
            var log = new log4net.Appender.MemoryAppender();
            log4net.Config.BasicConfigurator.Configure(log);
            if (!pay.SavePayInfo(master, details, lines))
            {
                return log.GetEvents().Select(e => e.RenderedMessage + " " + e.ExceptionObject).ToArray();
            }
            var stored = DbHelper.ExecuteList<Line>("SELECT payid, rramt, changeamt FROM t_sale_payway WHERE saleid = 'S2' ORDER BY payid")
                .Select(l => l.payid + " " + l.rramt.ToString("0.##") + " " + l.changeamt.ToString("0.##"));
            // what the sales upload (UpSaleOrderBusiness.Run after the pay) then finds: bills, their lines (productid:rramt), pay lines
            var upload = new SaleMasterBusiness().GetUpLoadSaleInfo(true);
            var uploaded = "upload " + (upload == null ? "none" : upload.Count + " "
                + string.Join(",", upload.SelectMany(u => u.t_sale_detail).Select(d => d.productid + ":" + d.rramt.ToString("0.##")))
                + " " + upload.Sum(u => u.t_sale_payway.Count));
            return new[] { master.roundamt.ToString("0.##") }.Concat(stored).Concat(new[] { uploaded }).ToArray();
        }

        public class Line
        {
            public string payid { get; set; }
            public decimal rramt { get; set; }
            public decimal changeamt { get; set; }
        }
    }
}
