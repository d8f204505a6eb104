// Test helper: kitchen tickets from a store's first start on the head-office stand-in's shipped seed, run inside a
// ProgramFolderCopy set up as Program.Main does; each step makes the program's own calls in the view models' order:
// the dish-set dialog's kitchen plan (DishSetViewModel Ok), the printer dialog's network printer bound to it
// (PrinterSetNewViewModel: its kitchen list, the tick, SaveAndBind), the print screen's start and sync
// (PrintManageViewModel.2), a counter pay and its kitchen rows (PosManageViewModel.PayHandle), a table order and a returned dish (HostTableMasterTmpBusiness.upSaleMasterTmp, as the
// table screen saves them), and the printer thread MainViewModel.Init starts (PrintService.InitThreadByPrinter).
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Models.PrintModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DravaTro.Tests.PrintKitchen
{
    public class KitchenProbe : MarshalByRefObject
    {
        private readonly HostTableMasterTmpBusiness _host = new HostTableMasterTmpBusiness();
        private readonly SaleDetailTmpBusiness _detailTmp = new SaleDetailTmpBusiness();
        private tableMasterTmpDto _table;

        public KitchenProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
        }

        /// <summary>Login and download, a kitchen plan for all areas and dishes, a network printer at ip bound to it and
        /// started, the print screen's sync, then the printer thread. Returns the plan's list code as the printer dialog
        /// reads it back and the local kitchen rows as "code dishid areatype typeid stopflag".</summary>
        public string[] SetUp(string url, string ip)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_bi_type", "t_bi_product", "t_table_area", "t_table_info", "t_bi_payway", "t_print_model", "t_print_detail");
            CommBusiness.MachGetMallOrder = "1"; // this machine is the store's host
            var api = new ApiPrintBusiness();
            // the dish-set dialog opened for a new plan and confirmed
            string name = "Kitchen-" + Guid.NewGuid().ToString("N").Substring(0, 6);
            api.kitchenadd(new Print_SignDto { name = name, areaids = "0", printdish = "0", productids = "0", opertype = "normal",
                btorder = "0", yjorder = "0", jzorder = "0", kdorder = "0", ydaorder = "0", czorder = "0", jborder = "0", ydorder = "0",
                gzorder = "0", qhorder = "0", jcorder = "0", yajorder = "0" }, false);
            // the printer dialog: its kitchen list, the plan ticked there (SelectedPrintSign by the plan's list code), saved
            var plan = ((ObservableCollection<Print_SignDto>)api.kitchengetList(new kitchengetListDto { opertype = "0" }).Data).Single(s => s.name == name);
            var printer = new Printer_SignDto { name = name, printflag = ((int)EnumPrinterPort.Net).ToString(), ip = ip, labeltype = 1, width = "80" };
            printer.code = ((Printer_SignDto)api.PrintbindPrint(printer).Data).code;
            printer.kitchenids = printer.dishids = plan.opertype == "0" ? plan.dishid : "";
            api.ModiprintSet(printer);
            // the print screen's start button on it, then its sync of the printers
            printer.stopflag = "1";
            api.ModiprintSet(printer, true, false);
            new DataSynBusiness().SynTableData<t_printer_kitchen_set>(TableNames.t_kitchen_set);
            new PrintService().InitThreadByPrinter();
            var rows = new PrnModelBusiness().GetPrinterKitchenList().Where(p => p.code == printer.code);
            return new[] { plan.opertype }.Concat(rows.Select(p => string.Join(" ", p.code, p.dishid, p.areatype, p.typeid, p.stopflag))).ToArray();
        }

        /// <summary>A counter pay of the dishes (code, qty pairs) in cash, then PayHandle's kitchen rows (lastbilltype 1,
        /// SavePrintLog); returns the bill number.</summary>
        public string CounterPay(params string[] dishes)
        {
            var sale = DravaTro.Tests.PrintTickets.PrintTicketsProbe.PayCash(dishes);
            sale.Item1.tmp.lastbilltype = 1;
            new PrintService().SavePrintLog(sale.Item1, sale.Item2, true);
            return sale.Item1.tmp.billno;
        }

        /// <summary>Table 01 of the seed as the table screen lists it, opened, and the dishes ordered (qty each) saved;
        /// returns the bill number.</summary>
        public string Order(params string[] dishes)
        {
            _table = ((MasterTableListDto)_host.GetTableInfoList("", "", 35, 1, "99", 1).Data).tableMasterTmpList.Single(t => t.code == "01");
            _host.TableOpeFull(_table, false);
            _table.tmp = new SaleMasterTmpBusiness().GetSaleMasterTmpDtoByTableID(_table.tableid);
            var lines = new List<t_sale_detail_tmpDto>();
            for (int i = 0; i < dishes.Length; i += 2)
            {
                var line = _detailTmp.NewSaleDetailTmpDto(new ProductBusiness().QueryProduct(dishes[i]));
                line.qty = decimal.Parse(dishes[i + 1]);
                _detailTmp.DetailListAdd(_table.tmp, lines, line);
            }
            _host.upSaleMasterTmp(_table, lines, false);
            return _table.tmp.billno;
        }

        /// <summary>The order screen's return of qty of the bill's first dish (TableRefund: GetRefundDtail, the save).</summary>
        public void Return(decimal qty)
        {
            var lines = _detailTmp.QuerySaleDetailList(_table.tmp.saleid);
            lines[0].subqty += qty;
            lines.Add(_detailTmp.GetRefundDtail(lines[0], qty, "cold"));
            _host.upSaleMasterTmp(_table, lines, false);
        }
    }
}
