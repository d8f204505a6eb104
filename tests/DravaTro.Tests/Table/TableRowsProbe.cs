// Test helper: the combine dialog, the reservation's seating and the pay after a temporary pay, through the business
// calls in the order TableCombineViewModel, ResevreManageViewModel and TableManageViewModel.8 / PayManageViewModel
// make them, inside a ProgramFolderCopy (TableProbe's set-up); plain values back.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DravaTro.Tests.Table
{
    public class TableRowsProbe : TableProbe
    {
        private readonly HostTableMasterTmpBusiness _host = new HostTableMasterTmpBusiness();
        private readonly SaleMasterTmpBusiness _saleTmp = new SaleMasterTmpBusiness();

        /// <summary>The combine dialog's rows (GetCanUniTables) ticked as CheckIsUnion ticks them: the codes.</summary>
        private List<tableMasterTmpDto> Ticked(t_table_infoDto main)
        {
            var rows = ((MasterTableListDto)_host.GetCanUniTables("", "", 21, 1, main).Data).tableMasterTmpList;
            return rows.Where(c => c.tmp != null && !string.IsNullOrWhiteSpace(c.unitableid) && c.unitableid.Equals(main.tableid)).ToList();
        }

        /// <summary>Join a and b to main (the dialog's OK), open the dialog again, untick a and OK (TableUnion with a to
        /// release); then: the join, the rows ticked, the release, the rows ticked after, a's and b's union ids.</summary>
        public string[] CombineAndRelease(tableMasterTmpDto main, tableMasterTmpDto a, tableMasterTmpDto b)
        {
            var info = new t_table_infoDto { tableid = main.tableid, code = main.code, name = main.name };
            var joined = _host.TableUnion(main.tableid, new List<tableMasterTmpDto> { a, b }, new List<tableMasterTmpDto>());
            var ticked = Ticked(info);
            var row = ticked.FirstOrDefault(c => c.tableid == a.tableid);
            var released = row == null ? new BusinessResult(false, "not listed")
                : _host.TableUnion(main.tableid, new List<tableMasterTmpDto>(), new List<tableMasterTmpDto> { row });
            return new[] { joined.Success + " " + joined.Message, string.Join(",", ticked.Select(c => c.code)), released.Success + " " + released.Message,
                string.Join(",", Ticked(info).Select(c => c.code)), _saleTmp.GetSaleMasterTmpDtoByTableID(a.tableid)?.unitableid,
                _saleTmp.GetSaleMasterTmpDtoByTableID(b.tableid)?.unitableid };
        }

        /// <summary>A first start on the shipped seed (online), the seed's table booked with a dish on the booking dialog
        /// (UpdateResevreViewModel's ReserveSave), its details read as the reservation screen shows them (GetReserveInfo),
        /// then OpenTableCommand's calls for each booked table in its order (the free check, a new saleid, the dishes stamped
        /// and their product's flags, MasterCalc, the cloud print task and print log, TableOpeFullOrderDishes, the deposit's
        /// pay way, the sold-out check, the union of the tables, the reservation seated), then the table screen's refresh
        /// (GetTableInfoList): the open's result, whether the table shows the bill, its status, bill number and date, the seat.</summary>
        public string[] SeatBooking(string url, string code)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_table_area", "t_table_info", "t_bi_type", "t_bi_product", "t_bi_payway");
            var reserves = new ComBusinessLayer.WebApiBusiness.ApiResevreBusiness();
            var table = ((MasterTableListDto)_host.GetTableInfoList("", "", 35, 1, "99", 1).Data).tableMasterTmpList.First(t => t.code == code);
            var arrival = DateTime.Today.AddDays(200 + new Random().Next(300)).AddHours(19);
            // the booking's dish as its ordering screen adds it (ResevrePosManageViewModel.ProductCommand: ReloadPrice, DetailCalc)
            var dish = new SaleDetailTmpBusiness().NewSaleDetailTmpDto(new ProductBusiness().QueryProduct("P0001"));
            new SaleDetailTmpBusiness().ReloadPrice(dish, null, dish.rramt, false);
            new SaleDetailTmpBusiness().DetailCalc(dish);
            var saved = reserves.ReserveSave(new ResevreModelDto { name = "Seated Wu", mobile = "13800000077", person = "3", downpayment = "0", arrivalmin = "60",
                sex = "1", rtype = "0", arrivaltime = arrival, remindtime = arrival.AddHours(-1), tablelist = new List<tableMasterTmpDto> { table },
                productlist = new List<t_sale_detail_tmpDto> { dish } });
            if (!saved.Success)
                return new[] { "booking: " + saved.Message };
            var booking = (ResevreModelDto)reserves.GetReserveInfo((string)saved.Data).Data;

            BusinessResult r = null;
            foreach (var item in booking.reservetable)
            {
                if (_saleTmp.GetSaleMasterTmpDtoByTableID(item.tableid) is t_sale_master_tmpDto busy && busy.tablestatus != EnumTableStatus.Free)
                    return new[] { "busy " + item.tableid };
                item.tmp.personnum = int.Parse(booking.person);
                item.tmp.saleid = CommBusiness.GetVarcharPrimaryID();
                item.tmp.tablecode = item.code;
                item.tmp.machno = CommBusiness.MachNo;
                foreach (var sale in booking.reserveproduct)
                {
                    sale.saleid = item.tmp.saleid;
                    sale.billno = CommBusiness.GetCurrentBillNo();
                    sale.onlyid = CommBusiness.GetPrimaryID();
                    var product = new SaleDetailTmpBusiness().GetDetailProductInfo(sale);
                    if (product != null)
                    {
                        sale.printflag = product.printflag;
                        sale.labelflag = product.labelflag;
                    }
                }
                var list = booking.reserveproduct.ToList();
                _saleTmp.MasterCalc(item, list, false);
                new ComBusinessLayer.WebApiBusiness.ApiPrintBusiness().SendCloudPrintTask(item.tmp, list);
                item.tmp.lastbilltype = 1;
                new PrintService().SavePrintLog(item, list, true);
                r = _host.TableOpeFullOrderDishes(item, booking.reserveproduct?.ToList(), EnumTableStatus.ToBePay, true);
                if (!r.Success)
                    break;
                new PayBusiness().QueryPayway(booking.payid);
                // the sold-out check (PosManageHelper.CheckProductWarn): the store's limits, then the dishes against them
                var limits = new ProductWarnBusiness().GetProductWarnALL(true);
                if (!limits.Success)
                    return new[] { "sold-out limits: " + limits.Message };
                if (limits.Data is ObservableCollection<t_sale_detail_tmpDto> warned && warned.Count > 0
                    && !new ProductWarnBusiness().CheckProductWarn(booking.reserveproduct.Where(c => c.id == 0).ToList(), warned).Success)
                    return new[] { "sold out" };
            }
            var first = booking.reservetable.First();
            _host.TableUnion(first.tableid, booking.reservetable.Where(i => i.tableid != first.tableid).ToList(), new List<tableMasterTmpDto>());
            var seated = reserves.OpenTable(booking.billid);
            var shown = ((MasterTableListDto)_host.GetTableInfoList("", "", 35, 1, "99", 1).Data).tableMasterTmpList.First(t => t.tableid == table.tableid);
            return new[] { r.Success + " " + r.Message, (shown.tmp.saleid == first.tmp.saleid).ToString(), ((int)shown.tmp.tablestatus).ToString(),
                string.IsNullOrEmpty(shown.tmp.billno) ? "no number" : "numbered", (shown.tmp.billdate.Date == DateTime.Today).ToString(),
                shown.tmp.amt.ToString("0.##"), seated.Success + " " + seated.Message };
        }

        /// <summary>pay(): the bill loaded (GetDetailList) and totalled (MasterCalc) as it goes to the pay dialog.</summary>
        private UpSaleMasterTmpParmDto Bill(tableMasterTmpDto table)
        {
            var bill = (UpSaleMasterTmpParmDto)new HostTableDetailTmpBusiness().GetDetailList(table, true).Data;
            _saleTmp.MasterCalc(bill.tableMaster, bill.detailList);
            bill.tableMaster.tmp.billno = CommBusiness.GetCurrentBillNo();
            return bill;
        }

        /// <summary>A first start on the shipped seed (tables, dishes, pay ways; online): the table of the code opened and
        /// ordered P0001, paid temporarily (pay(2): the pay dialog's SavePayawyFornow, TableToBePrePaid), then P0002 is
        /// ordered (SaveProduct) and the table paid (pay(1): no sale saved yet, the whole bill; the dialog's InitReckon counts
        /// the temporary payments of the prepaid table as paid; the rest in cash: SavePayInfo, clearDesk): the bill's amount
        /// and due, the sale's payments, the save and whether a bill still stands on the table.</summary>
        public string[] PayAfterTempPay(string url, string code)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_table_area", "t_table_info", "t_bi_type", "t_bi_product", "t_bi_payway");
            CommBusiness.tableParam.TableStopPay = "1";
            var pay = new PayBusiness();
            var cash = pay.QueryPaywayList().Single(w => w.payid == Constants.PAY_CASH);
            var table = ((MasterTableListDto)_host.GetTableInfoList("", "", 35, 1, "99", 1).Data).tableMasterTmpList.First(t => t.code == code);
            string tableid = table.tableid;
            table.person = 2;
            _host.TableOpeFull(table, false);
            table.tmp = _saleTmp.GetSaleMasterTmpDtoByTableID(tableid);
            _host.SaveProduct(table, new List<t_sale_detail_tmpDto> { Dish("P0001") }, false, false);
            var temp = Bill(table);
            var tempPaid = pay.SavePayawyFornow(temp.tableMaster.tmp, CommBusiness.GetVarcharPrimaryID(), temp.detailList,
                pay.InsertSalePaywayDto(temp.tableMaster.tmp.saleid, cash, temp.tableMaster.tmp.amt, 0, new ObservableCollection<t_sale_paywayDto>()));
            _host.TableToBePrePaid(table);
            table.tmp = _saleTmp.GetSaleMasterTmpDtoByTableID(tableid);
            _host.SaveProduct(table, new List<t_sale_detail_tmpDto> { Dish("P0002") }, false, false);

            if (new SaleMasterBusiness().QuerySaleMaster(table.tmp.saleid) != null)
                return new[] { "a sale already stands: the table is cleared unpaid" };
            var bill = Bill(table);
            var master = bill.tableMaster.tmp;
            var lines = new ObservableCollection<t_sale_paywayDto>();
            if (master.tablestatus == EnumTableStatus.PrePaid) // InitReckon reloads the temporary payments of a prepaid table only
                lines = new ObservableCollection<t_sale_paywayDto>(pay.ToSalePaywayList(((List<t_sale_payway_fornowDto>)new HostTablePayTmpBusiness()
                    .GetSalePayFornowList(master.saleid, true).Data).Where(c => c.paystatus == 1).ToList()));
            master.payment += lines.Sum(c => c.rramt);
            var due = master.Dueinamt;
            lines = pay.InsertSalePaywayDto(master.saleid, cash, due, 0, lines);
            pay.PayCalculation(master, cash, due);
            master.payment = lines.Where(c => c.payid != Constants.PAY_REMOVE).Sum(c => c.payamt);
            var saved = pay.SavePayInfo(master, new ObservableCollection<t_sale_detail_tmpDto>(bill.detailList), lines);
            _host.TableClear(bill.tableMaster, true);
            return new[] { tempPaid.Success + " " + tempPaid.Message, master.amt.ToString("0.##"), due.ToString("0.##"),
                pay.GetSalePaywayList(master.saleid).Sum(c => c.rramt).ToString("0.##"), saved.ToString(),
                (_saleTmp.GetSaleMasterTmpDtoByTableID(tableid) != null).ToString() };
        }

        /// <summary>A dish as the table's ordering screen adds it (ProductCommand: NewSaleDetailTmpDto, ReloadPrice, DetailCalc).</summary>
        private t_sale_detail_tmpDto Dish(string productid)
        {
            var dish = new SaleDetailTmpBusiness().NewSaleDetailTmpDto(new ProductBusiness().QueryProduct(productid));
            new SaleDetailTmpBusiness().ReloadPrice(dish, null, dish.rramt, false);
            new SaleDetailTmpBusiness().DetailCalc(dish);
            return dish;
        }
    }
}
