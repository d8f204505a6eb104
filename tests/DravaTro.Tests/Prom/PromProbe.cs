// Test helper: the checkout promotions as the payment screen reaches them (PromBusinessManage.LoadPromotion
// at the main screen's start, then PromotionsHelper.GetPresent's three calculators and SaleMasterTmpBusiness.MasterCalc
// through PayManageViewModel.CalcMasterTotal), run inside a ProgramFolderCopy (its own linelaberConfig.db)
// with a logged-in store (merchant 1, store 2); each returns plain values.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.PromBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace DravaTro.Tests.Prom
{
    public class PromProbe : MarshalByRefObject
    {
        public PromProbe()
        {
            new DBModelHelper().CheckModelUpdate();
            CommBusiness.systemParam = new SystemParam
            {
                StoreInfo = new sys_store { spid = 1, id = 2 },
                SysUserModel = new sys_user { userid = "u1", name = "cashier" }
            };
            CommBusiness.GetSPID();
            CommBusiness.GetSID();
        }

        /// <summary>A promotion of this store, every day, all day, on the whole order: from amt on, the lines at discount percent.</summary>
        public void AddFullDiscount(string billid, decimal amt, decimal discount)
        {
            var now = DateTime.Now;
            var p = new Func<SQLiteParameter[]>(() => new[] {
                new SQLiteParameter("@spid", CommBusiness.SPID), new SQLiteParameter("@sid", CommBusiness.SID),
                new SQLiteParameter("@billid", billid), new SQLiteParameter("@amt", amt), new SQLiteParameter("@discount", discount),
                new SQLiteParameter("@from", now.AddDays(-1)), new SQLiteParameter("@to", now.AddDays(1)) });
            DbHelper.ExecuteSql(@"insert into t_mp_pt_master (spid, sid, billid, billno, name, dateflag, startdate, enddate, billtype,
                effectday, applytype, vipflag, status, createtime) values (@spid, @sid, @billid, @billid, @billid, 0, @from, @to, 8, '1111111', 0, 0, 1, @from)", p());
            DbHelper.ExecuteSql("insert into t_mp_pt_time (spid, sid, billid, starttime, endtime) values (@spid, @sid, @billid, @from, @to)", p());
            DbHelper.ExecuteSql("insert into t_mp_pt_rule (id, spid, sid, billid, ruleid, amt, discount) values (@billid, @spid, @sid, @billid, @billid, @amt, @discount)", p());
        }

        /// <summary>Checks out lines (qty at price each): the bill's retailamt, amt and dscamt after the checkout promotions.</summary>
        public decimal[] Checkout(decimal[] qtys, decimal[] prices)
        {
            var details = qtys.Select((q, i) => new t_sale_detail_tmpDto { productid = "P" + i, productname = "P" + i, qty = q, sellprice = prices[i], rrprice = prices[i], discount = 100 }).ToList();
            var detailBusiness = new SaleDetailTmpBusiness();
            details.ForEach(d => detailBusiness.DetailCalc(d));

            PromBusinessManage.LoadPromotion();
            // PromotionsHelper.GetPresent: the three checkout calculators search, a lone promotion is taken
            var nums = new PromFullNumsToDiscount(details, null);
            nums.GetPromotion();
            var discount = new PromFullToDiscount(details, null);
            discount.GetPromotion();
            var money = new PromFullToMoney(details, null);
            money.GetPromotion();
            var found = nums.OKPromotionList.Concat(discount.OKPromotionList).Concat(money.OKPromotionList).ToList();
            var table = new tableMasterTmpDto { tmp = new t_sale_master_tmpDto() };
            if (found.Count == 1)
            {
                switch (found[0].promMaster.billtype)
                {
                    case 5: nums.GetResult(found[0]); break;
                    case 6: table.tmp.cxreduceamt = found[0].totalReduceAmt; break;
                    case 8: discount.GetResult(found[0]); break;
                }
            }
            new SaleMasterTmpBusiness().MasterCalc(table, details, true);
            return new[] { table.tmp.retailamt, table.tmp.amt, table.tmp.dscamt };
        }
    }
}
