// Test helper: the business calls the POS screens make (PosManageViewModel, SellOutManageViewModel and
// their dialogs), run inside a ProgramFolderCopy with its own linelaberConfig.db and a logged-in store
// (merchant 1, store 2, cashier u1); each returns plain values for the test to check.
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DravaTro.Tests.Pos
{
    public class PosProbe : MarshalByRefObject
    {
        public PosProbe()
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

        /// <summary>A product on sale at the POS, as the head office's rows carry it (status, show, sale and dish flags 1, stopflag 0).</summary>
        public void AddProduct(string productid, string name, string barcode, string typeid1, decimal sellprice, int qzsort)
        {
            DbHelper.ExecuteSql(@"insert into t_bi_product (spid, productid, name, barcode, typeid, typeid1, sellprice, qzsort,
                status, stopflag, pcshowflag, saleflag, dishesflag) values (@spid, @productid, @name, @barcode, @typeid1, @typeid1, @sellprice, @qzsort, 1, 0, 1, 1, 1)",
                new[] {
                    new System.Data.SQLite.SQLiteParameter("@spid", CommBusiness.GetSPID()),
                    new System.Data.SQLite.SQLiteParameter("@productid", productid), new System.Data.SQLite.SQLiteParameter("@name", name),
                    new System.Data.SQLite.SQLiteParameter("@barcode", barcode), new System.Data.SQLite.SQLiteParameter("@typeid1", typeid1),
                    new System.Data.SQLite.SQLiteParameter("@sellprice", sellprice), new System.Data.SQLite.SQLiteParameter("@qzsort", qzsort) });
        }

        /// <summary>ProductBusiness.GetBindProductList for a first-level category: the page's product ids, then total and page count.</summary>
        public string[] ProductsOfCategory(string typeid1, int pagesize, int page, int pagetype)
        {
            var result = new ProductBusiness().GetBindProductList(new t_bi_typeDto { typeid = typeid1, level = 1 }, null, pagesize, page, 0, pagetype);
            var list = (List<t_bi_productDto>)result.ArrayData[2];
            return list.Select(p => p.productid).Concat(new[] { "total=" + result.ArrayData[0], "pages=" + result.ArrayData[1] }).ToArray();
        }

        public string ProductOfBarcode(string barcode)
        {
            return new ProductBusiness().QueryProductByBarcode(barcode)?.productid;
        }

        /// <summary>A sale line of the product as the POS adds it, in the state the given edits leave it: qty, price, discount.</summary>
        public decimal[] Line(string productid, decimal qty, decimal price, decimal discount)
        {
            var bus = new SaleDetailTmpBusiness();
            var line = bus.NewSaleDetailTmpDto(new ProductBusiness().QueryProduct(productid));
            line.qty = qty;
            line.sellprice = price;
            line.rrprice = price;
            bus.DetailCalc(line);
            if (discount != 100)
                bus.DetailDiscount(line, discount, "r");
            return new[] { line.qty, line.sellprice, line.rrprice, line.rramt, line.discount, line.operamt, line.opertype };
        }

        /// <summary>A temporary product's line (no product row: the POS builds the product in the dialog).</summary>
        public decimal[] TempLine(string name, decimal sellprice)
        {
            var bus = new SaleDetailTmpBusiness();
            var line = bus.NewSaleDetailTmpDto(new t_bi_productDto { productid = "TEMP", name = name, sellprice = sellprice, typeid = "T" });
            bus.DetailCalc(line);
            return new[] { line.qty, line.rrprice, line.rramt };
        }

        /// <summary>The gift (赠送) line the POS adds for qty of a line of 2 at price: qty, rrprice, rramt, presentprice, presentflag, operamt.</summary>
        public decimal[] Present(string productid, decimal price, decimal qty)
        {
            var bus = new SaleDetailTmpBusiness();
            var line = bus.NewSaleDetailTmpDto(new ProductBusiness().QueryProduct(productid));
            line.qty = 2; line.sellprice = price; line.rrprice = price;
            bus.DetailCalc(line);
            var gift = bus.GetPresentDtail(line, qty, "gift");
            return new[] { gift.qty, gift.rrprice, gift.rramt, gift.presentprice, gift.presentflag, gift.operamt, line.rramt };
        }

        /// <summary>Holds a bill of one line (SaleMasterBusiness.RegisterOrder), then recalls it onto a new sale (TakeBill):
        /// held count after hold, held count after recall, lines under the new sale, lines under the old one.</summary>
        public int[] HoldAndRecall(string productid)
        {
            var bus = new SaleMasterBusiness();
            var master = new t_sale_master_tmpDto { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), saleid = "OLD", amt = 5 };
            var line = new SaleDetailTmpBusiness().NewSaleDetailTmpDto(new ProductBusiness().QueryProduct(productid));
            line.saleid = "OLD";
            new SaleDetailTmpBusiness().DetailCalc(line);
            var held = bus.RegisterOrder(master, new List<t_sale_detail_tmpDto> { line });
            int afterHold = held.Success ? bus.GetRegisterBillCount() : -1;
            bool taken = bus.TakeBill("NEW", "OLD");
            int afterRecall = taken ? bus.GetRegisterBillCount() : -1;
            return new[] { afterHold, afterRecall, Lines("NEW"), Lines("OLD") };
        }

        private int Lines(string saleid)
        {
            return Convert.ToInt32(DbHelper.ExecuteScalar("select count(*) from t_sale_detail where saleid = '" + saleid + "'"));
        }

        /// <summary>ProductWarnBusiness.CheckProductWarn of order lines (productid, qty) against one sold-out limit.</summary>
        public string CheckSoldOut(string[] productids, decimal[] qtys, string limitProduct, decimal warnqty, decimal saleqty)
        {
            var lines = productids.Select((p, i) => new t_sale_detail_tmpDto { productid = p, productname = p, specname = "", qty = qtys[i] }).ToList();
            var limits = new ObservableCollection<t_sale_detail_tmpDto> { new t_sale_detail_tmpDto { productid = limitProduct, warnqty = warnqty, saleqty = saleqty } };
            var result = new ProductWarnBusiness().CheckProductWarn(lines, limits);
            var entries = (List<t_productwarn_detail_tmpDto>)result.Data;
            return result.Success + "|" + string.Join(",", entries.Select(e => e.productid + ":" + e.saleqty + "/" + e.warnqty + "=" + e.leftqty));
        }

        private static System.Data.SQLite.SQLiteParameter P(string name, object value)
        {
            return new System.Data.SQLite.SQLiteParameter(name, value);
        }

        /// <summary>The typed search as the POS list loads it (InitButtonValues: selected first-level category, InputCode, touch pages).</summary>
        public string[] Search(string typeid1, string code)
        {
            var type = typeid1 == null ? null : new t_bi_typeDto { typeid = typeid1, level = 1 };
            var list = (List<t_bi_productDto>)new ProductBusiness().GetBindProductList(type, code, 20, 1, 0, 1).ArrayData[2];
            return list.Select(p => p.productid).ToArray();
        }

        /// <summary>A weighed product's line with the weight entered by hand (ProductCommand with no scale, then CalcDetail): weighflag, qty, rramt.</summary>
        public decimal[] WeighedLine(string productid, string entered)
        {
            var bus = new SaleDetailTmpBusiness();
            var line = bus.NewSaleDetailTmpDto(new ProductBusiness().QueryProduct(productid));
            line.qty = string.IsNullOrWhiteSpace(entered) ? 0 : Convert.ToDecimal(entered);
            bus.DetailCalc(line);
            return new[] { line.weighflag, line.qty, line.rramt };
        }

        /// <summary>
        /// A weighed product's line with the weight a serial scale sends: the settings screen's scale name, the POS's
        /// InitElecDev, then the port handler's GetBalWeight of the text received; result, qty, rramt.
        /// </summary>
        public decimal[] ScaleLine(string productid, string scale, string received)
        {
            CommBusiness.digitalScaleParam.ElecName = scale;
            var digitalScale = new ComBusinessLayer.BaseBusiness.DevBusiness.DigitalScaleBusiness(CommBusiness.digitalScaleParam);
            digitalScale.InitElecDev();
            int result = digitalScale.GetBalWeight(received, out decimal weight);
            var bus = new SaleDetailTmpBusiness();
            var line = bus.NewSaleDetailTmpDto(new ProductBusiness().QueryProduct(productid));
            line.qty = weight;
            bus.DetailCalc(line);
            return new[] { result, line.qty, line.rramt };
        }

        public void AddSpec(string productid, string specid, string specname, decimal sellprice, int status)
        {
            DbHelper.ExecuteSql(@"insert into t_bi_product_spec (spid, sid, productid, specid, specname, sellprice, status)
                values (@spid, @sid, @productid, @specid, @specname, @sellprice, @status)",
                new[] { P("@spid", CommBusiness.GetSPID()), P("@sid", CommBusiness.GetSID()), P("@productid", productid), P("@specid", specid),
                    P("@specname", specname), P("@sellprice", sellprice), P("@status", status) });
        }

        /// <summary>The specs the spec dialog offers (QueryProductSpecList), then the line after choosing one (RenewDetailUnitCook, CalcDetail)
        /// and the product info a saved line of that spec reloads (GetDetailProductInfo): names|rramt|reloaded price|reloaded spec name.</summary>
        public string SpecLine(string productid, string specid, decimal qty)
        {
            var specs = new ProductBusiness().QueryProductSpecList(productid);
            var spec = specs.First(s => s.specid == specid);
            var bus = new SaleDetailTmpBusiness();
            var line = bus.NewSaleDetailTmpDto(new ProductBusiness().QueryProduct(productid));
            line.specid = spec.specid;
            line.specname = spec.specname;
            line.sellprice = spec.sellprice;
            line.rrprice = spec.sellprice;
            line.qty = qty;
            bus.DetailCalc(line);
            var saved = new t_sale_detail_tmpDto { productid = productid, specid = specid };
            var info = bus.GetDetailProductInfo(saved);
            return string.Join(",", specs.Select(s => s.specname)) + "|" + line.rramt + "|" + info.sellprice + "|" + saved.specname;
        }

        /// <summary>A set meal's group (t_bi_comb) of this store and its items (t_bi_comb_set).</summary>
        public void AddSetMeal(string productid, string groupid, string[] items, decimal[] qtys, int[] defflags)
        {
            DbHelper.ExecuteSql("insert into t_bi_comb (spid, sid, groupid, groupname, productid, status) values (@spid, @sid, @groupid, @groupid, @productid, 1)",
                new[] { P("@spid", CommBusiness.GetSPID()), P("@sid", CommBusiness.GetSID()), P("@groupid", groupid), P("@productid", productid) });
            for (int i = 0; i < items.Length; i++)
            {
                DbHelper.ExecuteSql(@"insert into t_bi_comb_set (spid, sid, combid, productid, qty, defflag, groupid, status)
                    values (@spid, @sid, @combid, @item, @qty, @defflag, @groupid, 1)",
                    new[] { P("@spid", CommBusiness.GetSPID()), P("@sid", CommBusiness.GetSID()), P("@combid", productid), P("@item", items[i]),
                        P("@qty", qtys[i]), P("@defflag", defflags[i]), P("@groupid", groupid) });
            }
        }

        /// <summary>The set meal's lines as the POS adds them: the groups the set dialog shows (QueryProductCombGroupWithDtailList),
        /// then the default items (GetAutoCombDetailList) turned into lines (NewSaleDetailTmpDto of each item): "groups|item:qty,...".</summary>
        public string SetMealLines(string productid)
        {
            var bus = new ProductBusiness();
            var groups = bus.QueryProductCombGroupWithDtailList(productid);
            var items = bus.GetAutoCombDetailList(productid);
            var lines = items.Select(i => new SaleDetailTmpBusiness().NewSaleDetailTmpDto(i)).ToList();
            return groups.Count + "|" + string.Join(",", lines.Select((l, i) => l.productid + ":" + items[i].inputqty));
        }

        /// <summary>The store's categories, dishes and pay ways as it downloads them from the head office's shipped seed at its first
        /// start (StoreDownload); the POS then works offline.</summary>
        public void Seed(string url)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_bi_type", "t_bi_product", "t_bi_payway");
            CommBusiness.systemParam.IsOnline = false;
        }

        /// <summary>The POS's categories (GetLevel1TypeList), the first one's dishes (GetBindProductList as the touch list loads them),
        /// then the lines ProductCommand adds for the first dish touched and for a scanned barcode (GetCodeType, QueryProductByBarcode),
        /// past its stopped (stopflag 1) and date checks: "types|dishes|lines".</summary>
        public string TouchAndScan(string barcode)
        {
            var bus = new ProductBusiness();
            var types = bus.GetLevel1TypeList();
            var dishes = types.Count == 0 ? new List<t_bi_productDto>() : (List<t_bi_productDto>)bus.GetBindProductList(types[0], "", 20, 1, 0, 1).ArrayData[2];
            var scanned = new BarCodeBusiness().GetCodeType(barcode) == EnumBarcode.ProductCode ? bus.QueryProductByBarcode(barcode) : null;
            var lines = new[] { dishes.FirstOrDefault(), scanned }.Where(p => p != null && p.stopflag != 1 && bus.CheckProductDate(p))
                .Select(p => new SaleDetailTmpBusiness().NewSaleDetailTmpDto(p).productid);
            return string.Join(",", types.Select(t => t.typeid)) + "|" + string.Join(",", dishes.Select(p => p.productid)) + "|" + string.Join(",", lines);
        }

        /// <summary>A fast-food bill of qty of the product settled as PosManageViewModel.PayHandle and PayManageViewModel.PayForCash
        /// do: MasterCalc, then per tender (the pay screen's pay way of the id, amount) the due read, the line (InsertSalePaywayDto
        /// with the screen's change) and PayCalculation; once nothing is due, payment from the lines and SavePayInfo. Returns the
        /// due amount, the change, then the stored pay lines "payid rramt changeamt".</summary>
        public string[] Settle(string productid, decimal qty, string[] payids, decimal[] tenders)
        {
            var table = new tableMasterTmpDto { tmp = new SaleMasterTmpBusiness().NewMaster(false) };
            return Settle(table, Dish(table, productid, qty), payids, tenders);
        }

        private List<t_sale_detail_tmpDto> Dish(tableMasterTmpDto table, string productid, decimal qty)
        {
            var line = new SaleDetailTmpBusiness().NewSaleDetailTmpDto(new ProductBusiness().QueryProduct(productid));
            line.saleid = table.tmp.saleid;
            line.qty = qty;
            new SaleDetailTmpBusiness().DetailCalc(line);
            return new List<t_sale_detail_tmpDto> { line };
        }

        private string[] Settle(tableMasterTmpDto table, List<t_sale_detail_tmpDto> details, string[] payids, decimal[] tenders)
        {
            var pay = new PayBusiness();
            new SaleMasterTmpBusiness().MasterCalc(table, details);
            var master = table.tmp;
            master.billno = CommBusiness.GetCurrentBillNo();
            decimal due = master.Dueinamt;
            var lines = new ObservableCollection<t_sale_paywayDto>();
            for (int i = 0; i < payids.Length && master.Dueinamt != 0; i++)
            {
                var way = pay.QueryPaywayList().Single(w => w.payid == payids[i]);
                master.rate = way.rate;
                decimal change = way.changeflag == 1 && tenders[i] + master.ShowPayment > master.Showamt ? tenders[i] + master.ShowPayment - master.Showamt : 0;
                lines = pay.InsertSalePaywayDto(master.saleid, way, tenders[i], change, lines);
                pay.PayCalculation(master, way, tenders[i]);
            }
            if (master.Dueinamt != 0)
                return new[] { due.ToString("0.##"), "still due " + master.Dueinamt };
            master.payment = lines.Where(c => c.payid != Constants.PAY_REMOVE).Sum(c => c.payamt);
            bool saved = pay.SavePayInfo(master, new ObservableCollection<t_sale_detail_tmpDto>(details), lines);
            var stored = DbHelper.ExecuteList<DravaTro.Tests.Pay.PayProbe.Line>("SELECT payid, rramt, changeamt FROM t_sale_payway WHERE saleid = @saleid ORDER BY rowid",
                new { saleid = master.saleid }).Select(l => l.payid + " " + l.rramt.ToString("0.##") + " " + l.changeamt.ToString("0.##"));
            return new[] { due.ToString("0.##"), master.changeamt.ToString("0.##"), saved.ToString() }.Concat(stored).ToArray();
        }

        /// <summary>Order and pay on an opened table (host machine): ActionOrder's save of the dishes (upSaleMasterTmp), the
        /// dishes the bill then holds, then the pay (Settle) of the ordered bill.</summary>
        public string[] OrderAndPay(string productid, decimal cash)
        {
            var host = new ComBusinessLayer.HostBusiness.HostTableMasterTmpBusiness();
            var table = new tableMasterTmpDto { tableid = "T1", code = "1", name = "T1", person = 2, tmp = new t_sale_master_tmpDto() };
            host.TableOpeFull(table, false);
            table.tmp = new SaleMasterTmpBusiness().GetSaleMasterTmpDtoByTableID("T1");
            var details = Dish(table, productid, 1);
            var ordered = host.upSaleMasterTmp(table, details, false);
            int held = new SaleDetailTmpBusiness().QuerySaleDetailList(table.tmp.saleid).Count;
            return new[] { ordered.Success + " " + ordered.Message, held.ToString() }
                .Concat(Settle(table, details, new[] { Constants.PAY_CASH }, new[] { cash })).ToArray();
        }

        /// <summary>The default function buttons (FunctionButtonHelper.InitFunctionButton at login), then the POS bar's rows
        /// (InitPosTableButton: menusort 9 by sort) as "name:commandname", the method DaCaiCommand runs by name.</summary>
        public string[] FunctionBar()
        {
            DravaTro.ViewModelHelper.FunctionButtonHelper.InitFunctionButton(true);
            return CommBusiness.ButtonSortList.Where(m => m.menusort == 9).OrderBy(m => m.sort).Select(m => m.name + ":" + m.commandname).ToArray();
        }

        public void AddReason(string code, string value, string typeid)
        {
            DbHelper.ExecuteSql("insert into t_bi_reason_info (spid, sid, code, value, typeid) values (@spid, @sid, @code, @value, @typeid)",
                new[] { P("@spid", CommBusiness.GetSPID()), P("@sid", CommBusiness.GetSID()), P("@code", code), P("@value", value), P("@typeid", typeid) });
        }

        /// <summary>The bill-remark dialog's reasons (QueryReasonList of ReasonBillRemark); the remark put on the bill is held with it
        /// (RegisterOrder) and read back from the held bill: "reasons|stored remark".</summary>
        public string BillRemark(string productid, string remark)
        {
            var reasons = new ReasonBusiness().QueryReasonList(Constants.ReasonBillRemark);
            var master = new t_sale_master_tmpDto { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), saleid = "RM", amt = 5, remark = remark };
            var line = new SaleDetailTmpBusiness().NewSaleDetailTmpDto(new ProductBusiness().QueryProduct(productid));
            line.saleid = "RM";
            new SaleMasterBusiness().RegisterOrder(master, new List<t_sale_detail_tmpDto> { line });
            var stored = DbHelper.ExecuteScalar("select remark from t_sale_master where saleid = 'RM'");
            return string.Join(",", reasons.Select(r => r.value)) + "|" + stored;
        }
    }
}
