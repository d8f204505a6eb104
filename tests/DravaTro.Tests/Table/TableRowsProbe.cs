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

        /// <summary>Login's store: the store's ids that every bill and table row carries.</summary>
        public void Store(int sid, int spid)
        {
            CommBusiness.systemParam.StoreInfo = new sys_store { id = sid, spid = spid };
            CommBusiness.GetSID();
            CommBusiness.GetSPID();
        }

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

        /// <summary>ResevreManageViewModel.OpenTableCommand for one booked table with its dishes (a new saleid, the dishes
        /// stamped, MasterCalc, TableOpeFullOrderDishes), then the table screen's refresh (GetTableInfoList): the open's
        /// result, whether the table shows the bill, its status, bill number and date.</summary>
        public string[] Seat(tableMasterTmpDto booked, List<t_sale_detail_tmpDto> dishes)
        {
            booked.tmp.personnum = 4;
            booked.tmp.saleid = CommBusiness.GetVarcharPrimaryID();
            booked.tmp.tablecode = booked.code;
            booked.tmp.machno = CommBusiness.MachNo;
            foreach (var sale in dishes)
            {
                sale.saleid = booked.tmp.saleid;
                sale.billno = CommBusiness.GetCurrentBillNo();
                sale.onlyid = CommBusiness.GetPrimaryID();
            }
            _saleTmp.MasterCalc(booked, dishes, false);
            var r = _host.TableOpeFullOrderDishes(booked, dishes, EnumTableStatus.ToBePay, true);
            var shown = ((MasterTableListDto)_host.GetTableInfoList("", "", 35, 1, "99", 1).Data).tableMasterTmpList.First(t => t.tableid == booked.tableid);
            return new[] { r.Success + " " + r.Message, (shown.tmp.saleid == booked.tmp.saleid).ToString(), ((int)shown.tmp.tablestatus).ToString(),
                string.IsNullOrEmpty(shown.tmp.billno) ? "no number" : "numbered", (shown.tmp.billdate.Date == DateTime.Today).ToString() };
        }

        /// <summary>pay(): the bill loaded (GetDetailList) and totalled (MasterCalc) as it goes to the pay dialog.</summary>
        private UpSaleMasterTmpParmDto Bill(tableMasterTmpDto table)
        {
            var bill = (UpSaleMasterTmpParmDto)new HostTableDetailTmpBusiness().GetDetailList(table, true).Data;
            _saleTmp.MasterCalc(bill.tableMaster, bill.detailList);
            bill.tableMaster.tmp.billno = CommBusiness.GetCurrentBillNo();
            return bill;
        }

        /// <summary>A table ordered p1 is paid temporarily (pay(2): the pay dialog's SavePayawyFornow, TableToBePrePaid),
        /// then p2 is ordered (SaveProduct) and the table paid (pay(1): the whole bill; the dialog's InitReckon counts
        /// the temporary payments as paid; the rest in cash: SavePayInfo, clearDesk): the bill's amount and due, the
        /// sale's payments, the save and whether a bill still stands on the table.</summary>
        public string[] PayAfterTempPay(string tableid, string code)
        {
            CommBusiness.tableParam.TableStopPay = "1";
            var pay = new PayBusiness();
            var cash = new t_bi_paywayDto { payid = "01", name = "cash", rate = 1, changeflag = 1 };
            var table = Opened(tableid, code);
            _host.SaveProduct(table, new List<t_sale_detail_tmpDto> { Dish("p1") }, false, false);
            var temp = Bill(table);
            var tempPaid = pay.SavePayawyFornow(temp.tableMaster.tmp, CommBusiness.GetVarcharPrimaryID(), temp.detailList,
                pay.InsertSalePaywayDto(temp.tableMaster.tmp.saleid, cash, temp.tableMaster.tmp.amt, 0, new ObservableCollection<t_sale_paywayDto>()));
            _host.TableToBePrePaid(table);
            _host.SaveProduct(table, new List<t_sale_detail_tmpDto> { Dish("p2") }, false, false);

            var bill = Bill(table);
            var master = bill.tableMaster.tmp;
            var lines = new ObservableCollection<t_sale_paywayDto>();
            if (master.tablestatus == EnumTableStatus.PrePaid) // InitReckon reloads the temporary payments of a prepaid table only
                lines = new ObservableCollection<t_sale_paywayDto>(pay.ToSalePaywayList(((List<t_sale_payway_fornowDto>)new HostTablePayTmpBusiness()
                    .GetSalePayFornowList(master.saleid, true).Data).Where(c => c.paystatus == 1).ToList()));
            master.payment += lines.Sum(c => c.rramt);
            var due = master.Dueinamt;
            lines = pay.InsertSalePaywayDto(master.saleid, cash, due, 0, lines);
            var saved = pay.SavePayInfo(master, new ObservableCollection<t_sale_detail_tmpDto>(bill.detailList), lines);
            _host.TableClear(bill.tableMaster, true);
            return new[] { tempPaid.Success + " " + tempPaid.Message, master.amt.ToString("0.##"), due.ToString("0.##"),
                pay.GetSalePaywayList(master.saleid).Sum(c => c.rramt).ToString("0.##"), saved.ToString(),
                (_saleTmp.GetSaleMasterTmpDtoByTableID(tableid) != null).ToString() };
        }

        private t_sale_detail_tmpDto Dish(string productid)
        {
            var dish = NewDish(productid);
            dish.rramt = 10;
            return dish;
        }
    }
}
