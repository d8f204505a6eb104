/*
 * Turns a kitchen printer's settings and a list of tickets into one print job, hands it to the
 * print model layer and reports the outcome as an EnumPrinterStatus. PrintHandle checks its
 * inputs, maps printflag to a port type and device or address, and copies printer and order fields
 * into PrinterParam and PrnSendModel. It then calls AllPrnContent. IsSuccess checks a printer's
 * log entries against SuccessLogList while holding successLogLock, so it can run alongside other
 * threads that take the same lock. The business objects are created once for each PrintService
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Models.DtoModels;
using Models.PrintModels;
using ComBusinessLayer.BaseBusiness;
using Models;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight.Messaging;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 厨房打印业务类
    /// </summary>
    public partial class PrintService : IPrintService
    {
        private object lockObj = new object();
        /// <summary>
        /// Held by IsSuccess while it reads SuccessLogList.
        /// </summary>
        private object successLogLock = new object();
        private IPrnModelBusiness prnModelBusiness = new PrnModelBusiness();
        private ITableBusiness tableBusiness = new TableBusiness();
        private ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();
        private IProductBusiness productBusiness = new ProductBusiness();
        private ComBusinessLayer.IWebApiBusiness.IApiPrintBusiness apiPrintBusiness = new ComBusinessLayer.WebApiBusiness.ApiPrintBusiness();
        public EnumPrinterStatus PrintHandle(List<PrnTicketInfo> prninfolist, t_printer_kitchen_setDto printerinfo, int prnrepflag, int printnums = 1, int prndishflag = 0, int prnretdishflag = 1, bool prnaddflag = false, bool reprintflag = false)
        {
            // An empty or null ticket list counts as a successful print, not a failure.
            if (prninfolist == null || prninfolist.Count <= 0)
            {
                return EnumPrinterStatus.Normal;
            }
            // Without printer settings there is no port to print to, so this is reported as a
            // network error.
            if (printerinfo == null)
            {
                return EnumPrinterStatus.NetError;
            }

            // Sets the shared ReturnDishPrintFlag to a default when it is blank, so it is never
            // left blank after this call.
            if (string.IsNullOrWhiteSpace(CommBusiness.ReturnDishPrintFlag))
            {
                CommBusiness.ReturnDishPrintFlag = "ReturnDishPrint";
            }
            // Return-dish tickets (prnrepflag 2) are skipped and reported as Normal unless
            // prnretdishflag is 1, its default value.
            if (prnrepflag == 2 && prnretdishflag != 1)
            {
                return EnumPrinterStatus.Normal;
            }
            //打印对象信息
            PrinterParam param = new PrinterParam();
            //打印模式信息
            PrnSendModel prninfo = new PrnSendModel();
            // USB and serial use fixed device paths, the two LPT types take their port from comno,
            // and network printers use the printer IP on port 9100; any other printflag leaves the
            // port fields unset.
            switch (printerinfo.printflag)
            {
                case 1://仅USB
                    param.PrnPortType = "USB";
                    param.PrnDrvByUSB = "/dev/usb/lp0";
                    break;
                case 2://串口

                    param.PrnPortType = "SERIES";
                    param.PrnDrvByUSB = "/dev/ttyS1";

                    break;
                case 3:
                    param.PrnPortType = "LPT";
                    param.PrnPort = printerinfo.comno;
                    break;
                case 6:
                    param.PrnPortType = "LPT2";
                    param.PrnPort = printerinfo.comno;
                    break;
                case 7://网口
                    param.PrnPortType = "NET";
                    param.PrnIPAddress = printerinfo.ip;
                    param.PrnPort = "9100";
                    break;

            }
            param.PrnName = printerinfo.divername;
            param.PrnWordWidth = (printerinfo.width == 76 ? 40 : printerinfo.width == 80 ? 42 : 32).ToString();
            param.PrnBaud = printerinfo.baudname;

            // The job is always set to one ticket here, while the printnums argument is passed to
            // AllPrnContent separately.
            prninfo.PrnTicketNums = 1;
            param.fmflag = printerinfo.fmflag;
            param.fmcount = printerinfo.fmcount;
            param.fmtime = printerinfo.fmtime;
            prninfo.TicketAddPrint = prnaddflag;
            prninfo.TicketRePrint = reprintflag;
            param.printercode = printerinfo.code;//id
            param.printername = printerinfo.name;//名称
            param.tablename = printerinfo.tablename;
            param.sendtime = DateTime.Now;
            param.printtime = DateTime.Now;
            param.billno = printerinfo.billno;//订单号
            param.ireptype = printerinfo.ireptype;
            param.printername = printerinfo.name;
            param.printstatus = 0;
            param.printmode = 1;
            param.reprintnums = 0;
            param.printnums = prninfo.PrnTicketNums;
            param.dishid = printerinfo.dishid;
            // Only a Normal result from AllPrnContent counts as success; every other status is
            // reported as Exception.
            if (prnModelBusiness.AllPrnContent(prninfolist, param, prninfo, printnums, prndishflag, false) == EnumPrinterStatus.Normal)
            {
                return EnumPrinterStatus.Normal;
            }
            return EnumPrinterStatus.Exception;
        }

        /// <summary>
        /// 获取当前打印机是否所有记录都通过判断
        /// </summary>
        /// <returns></returns>
        private bool IsSuccess(List<t_print_logDto> lstLogs)
        {
            object obj = this.successLogLock;
            //2020-06-03:加线程锁
            lock (obj)
            {
                // Returns true only if every log id has a matching entry in SuccessLogList, so an
                // empty list gives true and the first unmatched id returns false.
                foreach (t_print_logDto log in lstLogs)
                {
                    var success = SuccessLogList.FirstOrDefault(c => c.id == log.id);
                    if (success == null) return false;
                }
                return true;
            }
        }
    }
}
