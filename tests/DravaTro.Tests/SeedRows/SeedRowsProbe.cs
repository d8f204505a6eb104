// Test helper: the POS, pay and print screens' business calls on the dishes, pay ways and print templates of the
// head-office stand-in's shipped seed (PosManageViewModel and PosManageHelper, PayManageViewModel, the checkout
// print), in their view models' order, run inside a ProgramFolderCopy after an online login and the loading screen's
// download (StoreDownload); each returns plain values for the test to check.
using ComBusinessLayer.BaseBusiness;
using DravaTro.ViewModelHelper;
using Models.DtoModels;
using Models.PrintModels;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DravaTro.Tests.SeedRows
{
    public class SeedRowsProbe : MarshalByRefObject
    {
        public SeedRowsProbe()
        {
            MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
        }

        static t_sale_detail_tmpDto Line(string productid, decimal qty)
        {
            var bus = new SaleDetailTmpBusiness();
            var line = bus.NewSaleDetailTmpDto(new ProductBusiness().QueryProduct(productid));
            line.qty = qty;
            bus.DetailCalc(line);
            return line;
        }

        /// <summary>
        /// ActionDetailDiscount on a line of 2 fried rice (the cashier's right, CheckDetailDiscount, then the dialog's
        /// 90 %), and ActionDetailPresent giving a whole line of noodle soup (right, CheckDetailPresent, the line turned
        /// into a gift, CalcDetail). Returns each check's answer and the lines' amounts.
        /// </summary>
        public string[] DiscountAndGift(string url)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "sys_auth", "t_bi_type", "t_bi_product");
            var bus = new SaleDetailTmpBusiness();

            var discounted = Line("P0001", 2);
            bool discountRight = UserAuthManageHelper.CheckMenuAuthOnly("PC-PosManage-Discount");
            int discountCheck = PosManageHelper.CheckDetailDiscount(discounted);
            bus.DetailDiscount(discounted, 90, "Regular guest");

            var given = Line("P0002", 1);
            bool giftRight = UserAuthManageHelper.CheckMenuAuthOnly("PC-PosManage-GiftFood");
            int giftCheck = PosManageHelper.CheckDetailPresent(given);
            given.presentprice = given.rrprice;
            given.presentflag = 1;
            given.rrprice = 0;
            given.opertype = 3;
            given.operamt = given.rramt;
            bus.DetailCalc(given);

            return new[]
            {
                discountRight + " " + discountCheck + " " + discounted.rramt.ToString("0.00"),
                giftRight + " " + giftCheck + " " + given.rramt.ToString("0.00") + " " + given.presentprice.ToString("0.00")
            };
        }

        /// <summary>
        /// The POS's weighed dish: ProductCommand sends a dish whose line carries weighflag 1 to the scale
        /// (SalePluWeight), whose dialog weighs 0.75 and is repriced to 40 (discount reset); ActionDetailAdd then
        /// prices the line (ReloadPrice). Returns the dishes of the category with weighflag 1, then the line's qty,
        /// rrprice and rramt.
        /// </summary>
        public string[] WeighedRepriced(string url)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_bi_type", "t_bi_product");
            var products = (List<t_bi_productDto>)new ProductBusiness().GetBindProductList(new t_bi_typeDto { typeid = "T01", level = 1 }, null, 20, 1, 0, 1).ArrayData[2];
            var weighed = products.Where(p => new SaleDetailTmpBusiness().NewSaleDetailTmpDto(p).weighflag == 1).ToList();

            var product = weighed.First();
            var bus = new SaleDetailTmpBusiness();
            var line = bus.NewSaleDetailTmpDto(product);
            var weight = new Models.DeviceModels.WeightData { ProductsPrice = product.sellprice, ProductsStableWeight = 0.75m };
            weight.ProductsPrice = 40;
            weight.discount = 100;
            line.qty = weight.ProductsStableWeight;
            line.rrprice = weight.ProductsPrice;
            line.discount = weight.discount;
            bus.ReloadPrice(line, null, 0, false);
            return new[] { string.Join(",", weighed.Select(p => p.name)), line.qty.ToString("0.00") + " " + line.rrprice.ToString("0.00") + " " + line.rramt.ToString("0.00") };
        }

        /// <summary>
        /// The pay screen on a bill of 82.50: its pay ways (InitPaywayList's QueryPaywayList), the small-change
        /// button (RemoveZeroPay: the right, RemoveZero, HangeRemoveZeroMoney's line on the listed REMOVE way), then
        /// cash for what is due. Returns the ways listed, the due after the removal, the REMOVE line and the change.
        /// </summary>
        public string[] RemoveSmallChange(string url)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "sys_auth", "t_bi_payway");
            var pay = new PayBusiness();
            var master = new t_sale_master_tmpDto { saleid = "SR1", billno = "SR1", amt = 82.5m, rate = 1 };
            var paywayList = pay.QueryPaywayList();
            var lines = new ObservableCollection<t_sale_paywayDto>();

            bool right = UserAuthManageHelper.CheckMenuAuthOnly(ConstantMessages.SaleRemoveZeroAuth);
            master.RemoveZero += 0.5m;
            master.HandRemoveZeroAmt += 0.5m;
            var remove = paywayList.FirstOrDefault(c => c.payid == Constants.PAY_REMOVE);
            if (remove != null)
                lines = pay.InsertSalePaywayDto(master.saleid, remove, 0.5m, 0, lines);
            decimal due = master.Dueinamt;

            var cash = paywayList.First(c => c.payid == Constants.PAY_CASH);
            pay.PayCalculation(master, cash, 100);
            return new[]
            {
                string.Join(",", paywayList.Select(p => p.payid)),
                right + " " + due.ToString("0.00"),
                string.Join(",", lines.Select(l => l.payid + " " + l.rramt.ToString("0.00"))),
                master.changeamt.ToString("0.00")
            };
        }

        /// <summary>
        /// The checkout ticket (PosManageViewModel.Print: PrintAllTicketInfo, Checkout) of a paid bill of two dishes on
        /// this machine's receipt printer, with the sale template the store downloads from the shipped seed; then that
        /// template laid out (GetPrintModelDetailList) with the values PrintAllTicketInfo fills for a checkout ticket:
        /// each dish's name-qty-amount and the bill's total and pay ways. Returns the print's answer and the lines.
        /// </summary>
        public string[] SaleTicket(string url)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_print_model", "t_print_detail");
            int spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID();
            string machno = CommBusiness.GetMachNo();
            DbHelper.DbContext.Execute("insert into t_printer_kitchen_set(spid, sid, machno, status, code, name, width, printflag) values(@spid, @sid, @machno, 0, 'P1', '前台', 0, 3)",
                new { spid, sid, machno });
            var master = new t_sale_master_tmpDto { billno = "B-SR-1", amt = 42, retailamt = 42, createtime = DateTime.Now, billdate = DateTime.Now };
            var dishes = new List<t_sale_detail_tmpDto>
            {
                new t_sale_detail_tmpDto { productname = "Fried rice", qty = 2, rrprice = 10, rramt = 20 },
                new t_sale_detail_tmpDto { productname = "Noodle soup", qty = 1, rrprice = 22, rramt = 22 }
            };
            var payways = new List<t_sale_paywayDto> { new t_sale_paywayDto { payname = "Cash", payamt = 50, changeamt = 8 } };
            var bus = new PrnModelBusiness();
            var printed = bus.PrintAllTicketInfo(null, (int)EnumTicketType.Checkout, null, null, new object[] { master, dishes, payways });

            var model = bus.GetAllPrintModel((int)EnumTicketType.Checkout).First();
            var two = dishes.Select(d => new t_print_valuetwoDto
            {
                productname = d.productname,
                productname_qty_amt = d.productname.SubStringByCharRight(20) + StringExtensions.SubStringByCharLeft(d.qty.ToString("0.00"), 6) + StringExtensions.SubStringByCharLeft(d.rramt.ToString("0.00"), 6)
            }).ToList();
            var three = new t_print_valuethreeDto { amt = master.retailamt.ToString("0.00"), payinfo = string.Join("", payways.Select(p => p.payname + ":" + (p.payamt - p.changeamt).ToString("0.00") + ",")) };
            var ticket = bus.GetPrintModelDetailList(null, (int)EnumTicketType.Checkout, model.code, model.name, 32,
                new t_print_valueoneDto { storename = CommBusiness.systemParam.StoreInfo.name, billno = master.billno }, two, three, new t_print_valuefourDto(), "");
            return new[] { printed.Success + " " + printed.Message }.Concat(ticket.Select(t => t.sPrnLineStr.TrimEnd())).ToArray();
        }
    }
}
