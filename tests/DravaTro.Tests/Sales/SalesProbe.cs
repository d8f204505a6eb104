// Test helper: the sale-line business the POS, payment and sold-out screens call (buy-X-get-X gifts through
// PromotionsHelper.GetXtoX, the checkout promotions PromBusinessManage loads, the sold-out check and the
// sold-out screen's dish pages), run inside a ProgramFolderCopy (its own linelaberConfig.db) with a
// logged-in store (merchant 1, store 2, cashier u1); each returns plain values.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.PromBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Linq;

namespace DravaTro.Tests.Sales
{
    public class SalesProbe : MarshalByRefObject
    {
        public SalesProbe()
        {
            new DBModelHelper().CheckModelUpdate();
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            CommBusiness.systemParam = new SystemParam
            {
                StoreInfo = new sys_store { spid = 1, id = 2 },
                SysUserModel = new sys_user { userid = "u1", name = "cashier" }
            };
            CommBusiness.GetSPID();
            CommBusiness.GetSID();
        }

        /// <summary>A product on sale at the POS, as the head office's rows carry it.</summary>
        public void AddProduct(string productid, decimal sellprice)
        {
            DbHelper.ExecuteSql(@"insert into t_bi_product (spid, productid, name, barcode, typeid, typeid1, sellprice, qzsort,
                status, stopflag, pcshowflag, saleflag, dishesflag) values (@spid, @productid, @productid, @productid, '01', '01', @sellprice, 1, 1, 0, 1, 1, 1)",
                new[] { new SQLiteParameter("@spid", CommBusiness.GetSPID()), new SQLiteParameter("@productid", productid), new SQLiteParameter("@sellprice", sellprice) });
        }

        /// <summary>A spec of a product at this store.</summary>
        public void AddSpec(string productid, string specid)
        {
            DbHelper.ExecuteSql(@"insert into t_bi_product_spec (spid, sid, productid, specid, specname, sellprice, status) values (@spid, @sid, @productid, @specid, @specid, 5, 1)",
                new[] { new SQLiteParameter("@spid", CommBusiness.GetSPID()), new SQLiteParameter("@sid", CommBusiness.GetSID()),
                    new SQLiteParameter("@productid", productid), new SQLiteParameter("@specid", specid) });
        }

        /// <summary>A promotion of this store, every weekday, all day, dated from yesterday to the given end (dateflag 1).</summary>
        private void AddMaster(string billid, int billtype, DateTime enddate)
        {
            DbHelper.ExecuteSql(@"insert into t_mp_pt_master (spid, sid, billid, billno, name, dateflag, startdate, enddate, billtype,
                effectday, applytype, vipflag, status, createtime) values (@spid, @sid, @billid, @billid, @billid, 1, @from, @to, @billtype, '1111111', 0, 0, 1, @from)",
                new[] { new SQLiteParameter("@spid", CommBusiness.SPID), new SQLiteParameter("@sid", CommBusiness.SID), new SQLiteParameter("@billid", billid),
                    new SQLiteParameter("@billtype", billtype), new SQLiteParameter("@from", DateTime.Today.AddDays(-1)), new SQLiteParameter("@to", enddate) });
            DbHelper.ExecuteSql("insert into t_mp_pt_time (spid, sid, billid, starttime, endtime) values (@spid, @sid, @billid, @from, @to)",
                new[] { new SQLiteParameter("@spid", CommBusiness.SPID), new SQLiteParameter("@sid", CommBusiness.SID), new SQLiteParameter("@billid", billid),
                    new SQLiteParameter("@from", DateTime.Now.AddDays(-1)), new SQLiteParameter("@to", DateTime.Now.AddDays(1)) });
        }

        /// <summary>A whole-order discount (billtype 8) from amt on, at discount percent, whose last day is today (enddate stored as the date).</summary>
        public void AddFullDiscountEndingToday(string billid, decimal amt, decimal discount)
        {
            AddMaster(billid, 8, DateTime.Today);
            DbHelper.ExecuteSql("insert into t_mp_pt_rule (id, spid, sid, billid, ruleid, amt, discount) values (@billid, @spid, @sid, @billid, @billid, @amt, @discount)",
                new[] { new SQLiteParameter("@spid", CommBusiness.SPID), new SQLiteParameter("@sid", CommBusiness.SID), new SQLiteParameter("@billid", billid),
                    new SQLiteParameter("@amt", amt), new SQLiteParameter("@discount", discount) });
        }

        /// <summary>Checks out lines (qty at price each) as the payment screen does (PromotionsHelper.GetPresent with one
        /// promotion found, then MasterCalc): the bill's retailamt, amt and dscamt.</summary>
        public decimal[] Checkout(decimal[] qtys, decimal[] prices)
        {
            var details = qtys.Select((q, i) => new t_sale_detail_tmpDto { productid = "P" + i, productname = "P" + i, qty = q, sellprice = prices[i], rrprice = prices[i], discount = 100 }).ToList();
            var detailBusiness = new SaleDetailTmpBusiness();
            details.ForEach(d => detailBusiness.DetailCalc(d));

            PromBusinessManage.LoadPromotion();
            var discount = new PromFullToDiscount(details, null);
            discount.GetPromotion();
            if (discount.OKPromotionList.Count == 1)
                discount.GetResult(discount.OKPromotionList[0]);
            var table = new tableMasterTmpDto { tmp = new t_sale_master_tmpDto() };
            new SaleMasterTmpBusiness().MasterCalc(table, details, true);
            return new[] { table.tmp.retailamt, table.tmp.amt, table.tmp.dscamt };
        }

        /// <summary>A buy-X-get-X promotion (billtype 4) running until tomorrow: buying qty of buy gives giveqty of gift.</summary>
        public void AddBuyXGetX(string billid, string buy, decimal qty, string gift, decimal giveqty)
        {
            AddMaster(billid, 4, DateTime.Today.AddDays(1));
            var p = new Func<SQLiteParameter[]>(() => new[] { new SQLiteParameter("@spid", CommBusiness.SPID), new SQLiteParameter("@sid", CommBusiness.SID),
                new SQLiteParameter("@billid", billid), new SQLiteParameter("@qty", qty), new SQLiteParameter("@giveqty", giveqty),
                new SQLiteParameter("@buy", buy), new SQLiteParameter("@gift", gift) });
            DbHelper.ExecuteSql("insert into t_mp_pt_rule (id, spid, sid, billid, ruleid, qty, giveqty) values (@billid, @spid, @sid, @billid, @billid, @qty, @giveqty)", p());
            DbHelper.ExecuteSql("insert into t_mp_pt_product_or_type (id, spid, sid, billid, ruleid, productid, saletype) values (@billid || @buy, @spid, @sid, @billid, @billid, @buy, 1)", p());
            DbHelper.ExecuteSql("insert into t_mp_pt_product_or_type (id, spid, sid, billid, ruleid, productid, saletype) values (@billid || @gift, @spid, @sid, @billid, @billid, @gift, 2)", p());
        }

        /// <summary>A bill of the buy product's line and a line of the gift product, then the buy-X-get-X promotion applied
        /// on the buy line as PromotionsHelper.GetXtoX does with one promotion and one gift: each gift-product line as
        /// "qty/rramt/presentflag".</summary>
        public string[] GiftLines(string buy, decimal buyQty, string gift, decimal giftQty)
        {
            var bus = new SaleDetailTmpBusiness();
            var master = new t_sale_master_tmpDto { saleid = "S1", billno = "B1" };
            var details = new List<t_sale_detail_tmpDto>();
            foreach (var line in new[] { Tuple.Create(buy, buyQty), Tuple.Create(gift, giftQty) })
            {
                var d = bus.NewSaleDetailTmpDto(new ProductBusiness().QueryProduct(line.Item1));
                d.qty = line.Item2;
                bus.DetailCalc(d);
                bus.DetailListAdd(master, details, d);
            }
            PromBusinessManage.LoadPromotion();
            var xtox = new PromXtoX(details, null);
            xtox.GetPromotion(details[0]);
            var prom = xtox.OKPromotionList.Single();
            prom.IsSelected = true;
            prom.PresentList[0].giveqty = prom.totalGiveQty;
            prom.PresentList[0].IsSelected = true;
            xtox.GetPresent(master, prom, details[0]);
            return details.Where(d => d.productid == gift).Select(d => d.qty.ToString("0.##") + "/" + d.rramt.ToString("0.##") + "/" + d.presentflag).ToArray();
        }

        /// <summary>ProductWarnBusiness.CheckProductWarn of order lines (productid, specid, qty) against one product-wide limit.</summary>
        public bool CheckSoldOut(string[] productids, string[] specids, decimal[] qtys, string limitProduct, decimal warnqty, decimal saleqty)
        {
            var lines = productids.Select((p, i) => new t_sale_detail_tmpDto { productid = p, specid = specids[i], productname = p, specname = specids[i], qty = qtys[i] }).ToList();
            var limits = new ObservableCollection<t_sale_detail_tmpDto> { new t_sale_detail_tmpDto { productid = limitProduct, specid = "", warnqty = warnqty, saleqty = saleqty } };
            return new ProductWarnBusiness().CheckProductWarn(lines, limits).Success;
        }

        /// <summary>The sold-out screen's dish list (SellOutManageViewModel.AsyncInitProductPage, no category): the page's
        /// rows as "productid specid", then total and page count, with the store's row stored as the login stores sys_store.</summary>
        public string[] SoldOutPage(int pagesize, int page)
        {
            DbHelper.DbContext.From<sys_store>().BatchUpdateList(new List<sys_store> { CommBusiness.systemParam.StoreInfo }, CommBusiness.GetSID(), CommBusiness.GetSPID());
            var result = new ProductBusiness().GetBindProductWarnList(null, "", pagesize, page);
            var rows = ((List<t_bi_productwarnDto>)result.ArrayData[2]).Select(p => p.productid == Constants.DownPageFlag ? "DownPageFlag"
                : p.productid == Constants.UpPageFlag ? "UpPageFlag" : p.productid + " " + p.specid);
            return rows.Concat(new[] { "total=" + result.ArrayData[0], "pages=" + result.ArrayData[1] }).ToArray();
        }
    }
}
