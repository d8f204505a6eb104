// Test helper: the business calls of the partial return, take-out, handover history and business
// summary screens, run inside a ProgramFolderCopy (its own linelaberConfig.db); the take-out and
// summary calls go to the head-office stand-in whose address the test passes. Each returns plain values.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DravaTro.Tests.Orders
{
    public class OrderScreensProbe : MarshalByRefObject
    {
        public OrderScreensProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
            CommBusiness.systemParam = new SystemParam { StoreInfo = new sys_store { code = "A1" }, SysUserModel = new sys_user { userid = "u1", name = "cashier" } };
        }

        public void HeadOffice(string url)
        {
            Constants.SERVER_URL = url;
            Constants.TakeOutURI = url;
            DravaTro.Tests.WebApi.HeadOfficeFixture.WarmUp(url);
        }

        static void Sql(string sql, object values)
        {
            DbHelper.DbContext.Execute(sql, values);
        }

        /// <summary>
        /// A paid bill S1 (lines D1 2 x 20, D2 1 x 10; 50 cash) of which one D1 goes back with 0.50
        /// rounding, as OrderPartReturnViewModel and OrderListViewModel.OrderPartReturn do it: the rounding
        /// line, the refund, then the pay lines, bill flag and returned quantities written back.
        /// The pay ways are the store's download of the head office's shipped seed; the refund is made offline.
        /// Returns the refund's answer, the cash line's returned total and state, the bill flag and D1's subqty.
        /// </summary>
        public string[] PartReturn(string url)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_bi_payway");
            CommBusiness.systemParam.IsOnline = false;
            int spid = CommBusiness.SPID, sid = CommBusiness.SID;
            Sql("INSERT INTO t_sale_master(saleid, billno, spid, sid, upflag, amt, billflag, createtime, billdate) VALUES ('S1', 'S1', @spid, @sid, 1, 50, 0, @day, @day)", new { spid, sid, day = DateTime.Now });
            Sql("INSERT INTO t_sale_detail(saleid, onlyid, spid, sid, productid, qty, subqty, sellprice, rrprice, rramt) VALUES ('S1', 'D1', @spid, @sid, 'P1', 2, 0, 20, 20, 40)", new { spid, sid });
            Sql("INSERT INTO t_sale_detail(saleid, onlyid, spid, sid, productid, qty, subqty, sellprice, rrprice, rramt) VALUES ('S1', 'D2', @spid, @sid, 'P2', 1, 0, 10, 10, 10)", new { spid, sid });
            Sql("INSERT INTO t_sale_payway(saleid, spid, sid, payid, payname, payamt, rramt, returnTotalamt) VALUES ('S1', @spid, @sid, @payid, '现金', 50, 50, 0)", new { spid, sid, payid = Constants.PAY_CASH });

            var pay = new PayBusiness();
            var sales = new SaleMasterBusiness();
            OrderDetailDto order = sales.QueryMasterDetail("S1");
            // the return screen: one D1 back, the rounding line added from the catalogue, the rest refunded in cash
            var d1 = order.prolist.Single(d => d.onlyid == "D1");
            d1.rbqty = d1.qty - d1.subqty;
            d1.Displaysubqty = "1";
            var payway = pay.QueryPayway(Constants.PAY_REMOVE);
            var paylist = pay.InsertSalePaywayDto("S1", payway, 0.5m, 0, order.paylist);
            paylist.Single(p => p.payid == Constants.PAY_CASH).displayreturnrramt = "19.5";

            // the order list: the refund, then what it writes back
            var returnPaylist = paylist.Where(c => c.payid == Constants.PAY_REMOVE || c.returnrramt > 0).ToList();
            object[] refund = new ApiReturnBusiness().ReturnMoney(returnPaylist, "R1", true, "S1");
            if ((bool)refund[0])
            {
                sales.UpdateSalePaway(returnPaylist);
                d1.subqty += d1.lssubqty;
                sales.UpdateMasterBillflag("S1", (int)EnumBillFlag.PartReturn);
                sales.UpdateSaleMasterDetailSubqty(order.prolist.ToList());
            }
            var cash = DbHelper.DbContext.From<t_sale_payway>().Where(p => p.saleid == "S1").Select().Single();
            return new[]
            {
                refund[0] + " " + refund[1],
                returnPaylist.Count + " lines",
                cash.returnTotalamt.ToString("0.##") + " " + cash.paywaystatus,
                DbHelper.ExecuteScalar("SELECT billflag FROM t_sale_master WHERE saleid = 'S1'", null).ToString(),
                DbHelper.DbContext.From<t_sale_detail>().Where(d => d.onlyid == "D1").Select().Single().subqty.ToString("0.##")
            };
        }

        /// <summary>
        /// TakeoutOrderManageViewModel: accept (AutomaticOrderTaking) one order, refuse (cancel) another with a
        /// reason typed in TakeoutOrderReasonViewModel, which keeps it under its type; then accept the refused one.
        /// </summary>
        public string[] TakeOut(string reason)
        {
            var takeOut = CommBusiness.takeOutOrderBusiness;
            // an order paid on delivery (paytype 1) is accepted without a local bill
            var accepted = new t_takeout_order_master_ModelDto { id = 901, orderid = "E901", shopid = "1", takeout = 1, paytype = 1, orderstatus = 0 };
            var accept = takeOut.AutomaticOrderTaking(accepted);

            var reasons = new ReasonBusiness();
            if (!reasons.IsExistReason(reason, "3"))
            {
                reasons.InsertReason(new t_bi_reason_infoDto { sid = CommBusiness.SID, spid = CommBusiness.SPID, code = CommBusiness.GetVarcharPrimaryID(), status = 1, typeid = "3", value = reason });
            }
            var refused = new t_takeout_order_master_ModelDto { id = 902, orderid = "E902", shopid = "1", takeout = 1, orderstatus = 0 };
            var cancel = takeOut.CancelOrder(refused, reason);
            var after = takeOut.AutomaticOrderTaking(refused);
            return new[]
            {
                accept.Success + " " + accept.Message,
                cancel.Success + " " + ((t_takeout_order_master_ModelDto)cancel.Data).orderstatus,
                string.Join(",", reasons.QueryReasonList("3").Select(r => r.value)),
                after.Success + " " + after.Message
            };
        }

        /// <summary>
        /// A handover saved as HandOverManageViewModel confirms it (InitJKD, SaveHandOver), then
        /// HandOverHistoryViewModel's list and the chosen handover's pay lines.
        /// </summary>
        public string[] HandoverHistory()
        {
            var handOver = new HandOverBusiness();
            t_sale_jkdDto jkd = handOver.InitJKD();
            jkd.amt = 130m;
            var lines = new List<t_sale_jkd_detailDto>
            {
                new t_sale_jkd_detailDto { spid = jkd.spid, sid = jkd.sid, flowid = jkd.flowid, payway = "cash", itype = Constants.ITYPE_XJ, billnum = 2, saleamt = 100m },
                new t_sale_jkd_detailDto { spid = jkd.spid, sid = jkd.sid, flowid = jkd.flowid, payway = "card", itype = Constants.ITYPE_XJ, billnum = 1, saleamt = 30m }
            };
            var saved = handOver.SaveHandOver(jkd, lines);
            var listed = handOver.GetSaleJKDList() ?? new List<t_sale_jkdDto>();
            var chosen = listed.SingleOrDefault(j => j.flowid == jkd.flowid);
            var details = chosen == null ? new List<t_sale_jkd_detailDto>() : handOver.GetSaleJKDDetailList(chosen.flowid);
            return new[] { saved.Success + " " + saved.Message.Split(',')[0].StartsWith("成功"), listed.Count + " " + (chosen == null ? "-" : chosen.amt.ToString("0.##")) }
                .Concat(details.OrderBy(d => d.payway).Select(d => d.payway + " " + d.billnum + " " + d.saleamt.ToString("0.##"))).ToArray();
        }

        /// <summary>
        /// Two bills of this machine and cashier uploaded, then HandOverManageViewModel in summary mode
        /// (type 2, online): InitBusinessSummary's window and filters, GetHandOverData with type "6".
        /// Returns the summary's bill count and amount and its pay lines.
        /// </summary>
        public string[] BusinessSummary()
        {
            int spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID();
            string mach = CommBusiness.GetMachNo(), cashid = "C" + Guid.NewGuid().ToString("N").Substring(0, 6);
            foreach (var bill in new[] { new { id = "B" + Guid.NewGuid().ToString("N").Substring(0, 8), amt = 30m }, new { id = "B" + Guid.NewGuid().ToString("N").Substring(0, 8), amt = 12.5m } })
            {
                Sql("INSERT INTO t_sale_master(saleid, billno, spid, sid, upflag, status, amt, machno, cashid, createtime, billdate) VALUES (@id, @id, @spid, @sid, 0, 1, @amt, @mach, @cashid, @day, @day)", new { bill.id, spid, sid, bill.amt, mach, cashid, day = DateTime.Now });
                Sql("INSERT INTO t_sale_detail(saleid, onlyid, spid, sid, productid, qty, rramt) VALUES (@id, @id, @spid, @sid, 'P1', 1, @amt)", new { bill.id, spid, sid, bill.amt });
                Sql("INSERT INTO t_sale_payway(saleid, spid, sid, payid, payname, payamt, rramt) VALUES (@id, @spid, @sid, @payid, '现金', @amt, @amt)", new { bill.id, spid, sid, payid = Constants.PAY_CASH, bill.amt });
            }
            UpSaleOrderBusiness.UpLoadSaleInfo(false);

            // the operator whose bills the summary asks for is the one logged in
            CommBusiness.systemParam.SysUserModel.userid = cashid;
            t_sale_jkdDto jkd = new HandOverBusiness().InitBusinessSummary();
            var result = new ApiHandOverBusiness().GetHandOverData(jkd, false, false, false, "6", "1", jkd.machno, jkd.operid, false);
            if (!result.Success)
            {
                return new[] { "failed " + result.Message };
            }
            var model = (t_sale_jkdDto)result.ArrayData[0];
            var flows = (List<t_sale_jkd_detailDto>)result.ArrayData[1];
            return new[] { model.billnum + " " + model.amt.ToString("0.##") }
                .Concat(flows.Select(f => f.payway + " " + f.billnum + " " + f.saleamt.ToString("0.##"))).ToArray();
        }
    }
}
