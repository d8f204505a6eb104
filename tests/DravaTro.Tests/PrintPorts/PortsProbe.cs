// Test helper: the printer dialog (PrinterSetNewViewModel) and the print screen (PrintManageViewModel.2) of a store
// logged in online to the head-office stand-in on its shipped seed, run inside a ProgramFolderCopy; plain values back.
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DBModels;
using Models.PrintModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DravaTro.Tests.PrintPorts
{
    public class PortsProbe : MarshalByRefObject
    {
        readonly ApiPrintBusiness api = new ApiPrintBusiness();

        public PortsProbe()
        {
            DravaTro.ViewModelHelper.MapperProfile.InitMapperConfig();
            new DBModelHelper().CheckModelUpdate();
        }

        /// <summary>The printer dialog's Ok on a new receipt printer (SaveAndBind: SavePrinter's width and PrintbindPrint,
        /// then BindPrintSign's ModiprintSet), then the print screen's list (PrintGetList) holding it.</summary>
        Printer_SignDto AddPrinter(string url, string name, string printflag, string ip)
        {
            DravaTro.Tests.Start.StoreDownload.Seed(url);
            // SavePrinter of a receipt printer whose paper width is 80
            var printer = new Printer_SignDto { name = name, printflag = printflag, ip = ip, labeltype = 1, width = "80" };
            printer.code = ((Printer_SignDto)api.PrintbindPrint(printer).Data).code;
            printer.kitchenids = printer.dishids = "";
            api.ModiprintSet(printer);
            return ((ObservableCollection<Printer_SignDto>)api.PrintGetList().Data).Single(p => p.code == printer.code);
        }

        /// <summary>The printer dialog's test print (PrinterTest) on the printer added, opened from the print screen's list.</summary>
        public string TestPrint(string url, string name, string printflag, string ip)
        {
            var curr = AddPrinter(url, name, printflag, ip);
            var tt = new PrinterParam();
            var reqTicket = new PrnSendModel();
            switch (Convert.ToInt32(curr.printflag))
            {
                case 7:
                    tt.PrnPortType = "2";
                    tt.PrnIPAddress = curr.ip;
                    tt.PrnPort = "9100";
                    break;
            }
            tt.PrnName = curr.divername;
            tt.PrnWordWidth = curr.width == "80" ? "64" : "48";
            tt.PrnBaud = curr.baudname;
            reqTicket.PrnTicketNums = 1;
            reqTicket.RepWidth = curr.width;
            reqTicket.RepHeight = curr.height;
            var lines = new List<PrnTicketInfo>
            {
                new PrnTicketInfo { sPrnLineStr = "===================", iUnderLine = 0, iPrnFontNo = 16, iSolid = 1, iHeigtTimes = 0 },
                new PrnTicketInfo { sPrnLineStr = "打印机名：" + curr.name, iUnderLine = 0, iPrnFontNo = 10, iSolid = 1, iHeigtTimes = 0 },
                new PrnTicketInfo { sPrnLineStr = "打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), iUnderLine = 0, iPrnFontNo = 10, iSolid = 1, iHeigtTimes = 0 },
            };
            tt.fmflag = curr.fmflag;
            tt.fmcount = curr.fmcount;
            tt.fmtime = curr.fmtime;
            tt.printercode = curr.code;
            tt.printername = curr.name;
            tt.ireptype = 1;
            tt.printnums = reqTicket.PrnTicketNums;
            return new PrnModelBusiness().AllPrnContent(lines, tt, reqTicket, 1, 0, true).ToString();
        }

        /// <summary>One press of the print screen's start (ActionStartPrinterCommand) on a new printer, then the print
        /// screen's sync of t_printer_kitchen_set; the stopflag the store's printer row then holds, which the printer
        /// thread (PrintService.InitThreadByPrinter) skips when it is 0.</summary>
        public int StartOnce(string url, string name)
        {
            var curr = AddPrinter(url, name, "7", "127.0.0.1");
            curr.stopflag = curr.stopflag == "0" || string.IsNullOrEmpty(curr.stopflag) ? "1" : "0";
            if (!api.ModiprintSet(curr, true, false).Success)
                throw new InvalidOperationException("start refused");
            new DataSynBusiness().SynTableData<t_printer_kitchen_set>(TableNames.t_kitchen_set);
            return new PrnModelBusiness().GetPrinterPayList().Single(p => p.code == curr.code).stopflag;
        }
    }
}
