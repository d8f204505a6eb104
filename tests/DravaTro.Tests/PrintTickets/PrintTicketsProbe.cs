// Test helper: the sale ticket, the handover slip and the order list's reprint as the program prints them on the store's
// receipt printer, inside a ProgramFolderCopy: a first start on the shipped seed (StoreDownload), the printer dialog's
// network printer "Front 80" (PrinterSetNewViewModel.SaveAndBind) and the print screen's sync of the printers; then the
// view models' calls in their order. Each print is made on the calling thread (the view models start it on a task).
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Models.PrintModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DravaTro.Tests.PrintTickets
{
    public class PrintTicketsProbe : MarshalByRefObject
    {
        public PrintTicketsProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
        }

        /// <summary>Login and download, then the printer dialog's add (PrintbindPrint, then BindPrintSign's ModiprintSet) of a
        /// network receipt printer at 127.0.0.1, 80 mm (SavePrinter's width), and the print screen's sync of the printers.</summary>
        public void Start(string url)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url, "t_bi_type", "t_bi_product", "t_bi_payway", "t_print_model", "t_print_detail");
            var api = new ApiPrintBusiness();
            var printer = new Printer_SignDto { name = "Front 80", printflag = "7", ip = "127.0.0.1", width = "80", labeltype = 1 };
            printer.code = ((Printer_SignDto)api.PrintbindPrint(printer).Data).code;
            printer.kitchenids = printer.dishids = "";
            api.ModiprintSet(printer);
            new DataSynBusiness().SynTableData<t_printer_kitchen_set>(TableNames.t_kitchen_set);
        }

        /// <summary>A counter sale of one P0001 paid in cash (PosManageViewModel.PayHandle, the pay dialog, ActionCommonAfterPay),
        /// then Print: the sale ticket when the store's PayoutPrinterState is "1". Returns the bill number and the print's result.</summary>
        public string[] CounterPay()
        {
            var sale = PayCash("P0001", "1");
            var master = sale.Item1.tmp;
            if (CommBusiness.GetParameterValue("PayoutPrinterState", "") != "1")
                return new[] { master.billno, "not printed" };
            var r = new PrnModelBusiness().PrintAllTicketInfo(null, (int)EnumTicketType.Checkout, null, null, new object[] { master, sale.Item2, sale.Item3 });
            return new[] { master.billno, r.Success + " " + r.Message };
        }

        /// <summary>The pay dialog's cash pay of a counter sale of the dishes (code, qty pairs), its upload and the next bill
        /// number. Returns the bill (master in tmp, no table), its dishes and its pay lines.</summary>
        internal static Tuple<tableMasterTmpDto, List<t_sale_detail_tmpDto>, List<t_sale_paywayDto>> PayCash(params string[] dishes)
        {
            var pay = new PayBusiness();
            var cash = pay.QueryPaywayList().Single(w => w.payid == Constants.PAY_CASH);
            var table = new tableMasterTmpDto { tmp = new SaleMasterTmpBusiness().NewMaster(false) };
            var details = new List<t_sale_detail_tmpDto>();
            for (int i = 0; i < dishes.Length; i += 2)
            {
                var dish = new SaleDetailTmpBusiness().NewSaleDetailTmpDto(new ProductBusiness().QueryProduct(dishes[i]));
                dish.saleid = table.tmp.saleid;
                dish.qty = decimal.Parse(dishes[i + 1]);
                new SaleDetailTmpBusiness().DetailCalc(dish);
                details.Add(dish);
            }
            new SaleMasterTmpBusiness().MasterCalc(table, details);
            var master = table.tmp;
            master.billno = CommBusiness.GetCurrentBillNo();
            var lines = pay.InsertSalePaywayDto(master.saleid, cash, master.Dueinamt, 0, new ObservableCollection<t_sale_paywayDto>());
            pay.PayCalculation(master, cash, master.Dueinamt);
            master.payment = lines.Sum(c => c.payamt);
            pay.SavePayInfo(master, new ObservableCollection<t_sale_detail_tmpDto>(details), lines);
            UpSaleOrderBusiness.Run();
            CommBusiness.GenBillNo();
            return Tuple.Create(table, details, lines.ToList());
        }

        /// <summary>HandOverManageViewModel online: InitJKD, Refresh's OnlineQuery and slips (GetJKDPrintInfo at 32, 40, 60 and the
        /// screen's 42 columns), then the print button's Prin: the slip's lines to PrintAllTicketInfo (type 10).</summary>
        public string Handover()
        {
            var handOver = new HandOverBusiness();
            t_sale_jkdDto jkd = handOver.InitJKD();
            var result = new ApiHandOverBusiness().GetHandOverData(jkd, false, false, false, "1", "1", jkd.machno, jkd.operid, false);
            var data = result.ArrayData ?? new object[6];
            var flows = data[1] as List<t_sale_jkd_detailDto> ?? new List<t_sale_jkd_detailDto>();
            var none = new List<HandOverProTypeDto>();
            Func<int, List<PrnTicketInfo>> slip = width => handOver.GetJKDPrintInfo(jkd, flows, none, none, none, none, width)
                .Select(l => new PrnTicketInfo { sPrnLineStr = l.Replace(Environment.NewLine, ""), iUnderLine = 0, iPrnFontNo = 8, iSolid = 0, iHeigtTimes = 0 }).ToList();
            var screen = string.Join("", handOver.GetJKDPrintInfo(jkd, flows, none, none, none, none, 42)).Split('\n')
                .Select(l => new PrnTicketInfo { sPrnLineStr = l, iUnderLine = 0, iPrnFontNo = 8, iSolid = 0, iHeigtTimes = 0 }).ToList();
            var r = new PrnModelBusiness().PrintAllTicketInfo(null, 10, null, screen, new object[] { slip(32), slip(40), slip(60) }, 0);
            return result.Success + " " + r.Success + " " + r.Message;
        }

        /// <summary>OrderListViewModel (local list): the query of today's bills, the bill selected (GetOrderDetailBySaleid's
        /// QueryMasterDetail), then ReprintOrder's PrintOrderReceipt: the ticket marked as a reprint, and the reprint task.</summary>
        public string Reprint(string billno)
        {
            var sales = new SaleMasterBusiness();
            var order = sales.QuerySaleMasterList(new QueryOrderParameter { pagesize = 10 }).Single(o => o.billno == billno);
            var detail = sales.QueryMasterDetail(order.saleid);
            var tmp = DtoMapper.Convert<t_sale_masterDto, t_sale_master_tmpDto>(order);
            var r = new PrnModelBusiness().PrintAllTicketInfo(new PrnSendModel { TicketRePrint = true }, (int)EnumTicketType.Checkout, null, null,
                new object[] { tmp, detail.prolist?.ToList(), detail.paylist?.ToList() });
            new ApiPrintBusiness().restPrint(new printTaskDto { billno = tmp.billno, opertype = "18", jobcontent = tmp.saleid }, false);
            return r.Success + " " + r.Message;
        }
    }
}
