/*
 * Turns one submitted order into kitchen print-log rows, and prints those rows from one background
 * thread per printer. SavePrintLog matches each dish against the enabled printer settings by
 * dining area, by dishid and by category or product id. It gives each row a status and a batch id,
 * then inserts all rows through ibll in one call. InitThreadByPrinter groups the enabled settings
 * by printer code and starts a PrintByCPrinter loop for each code. Each loop polls pending rows
 * every half second, expires rows whose timeout is above 120, groups the rest with GetSendList,
 * renders them with MakeCDDTicket, sends them through PrintHandle and marks the printed rows done.
 */
using Models.DBModels;
using Models.DtoModels;
using Models.PrintModels;
using Models.ResultModels;
using System.Collections.Generic;
using System.Linq;
using System;
using SeviceLayer;
using SeviceLayer.DbService;
using System.Data;
using ComBusinessLayer.IBaseBusiness;
using System.Threading;
using Newtonsoft.Json;
using Models.Module;
using System.Text;
using https_request;

using System.Net.Sockets;
using System.IO.Ports;

using YuTooAiFoodPb;
using Grpc.Core;
using System.Net.NetworkInformation;
using System.Data.SQLite;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Threading;
using DevicesDataService;
using System.Windows;
using Dapper;
using System.Collections.Concurrent;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// One instance is shared by every printer thread it starts, so the list fields below are read
    /// and written from several threads at once; the two lock objects guard the lists that the
    /// threads touch.
    /// </summary>
    public class PrintService : IPrintService
    {
        /// <summary>
        /// Table ids that SavePrintLog routes like a missing table. ReservedTableId1 always gives
        /// the no-area route. ReservedTableId2 starts as no area, but an area id on the order or a
        /// table lookup can still replace it.
        /// </summary>
        private const string ReservedTableId1 = "RESERVED_TABLE_ID_1";
        private const string ReservedTableId2 = "RESERVED_TABLE_ID_2";

        /// <summary>
        /// Guards SuccessLogList. SavePrintSuccessLog appends to it and CheckIsSuccess reads it,
        /// from any printer thread.
        /// </summary>
        object lockobj1 = new object();
        /// <summary>
        /// Guards SendList, so that GetSendPrintList can copy and remove one printer's entries as a
        /// single step with no other caller of that method in between.
        /// </summary>
        object lockobj2 = new object();
     
        /// <summary>
        /// Data access for printer settings, print-log rows and print templates. All threads
        /// started by InitThreadByPrinter use this one instance.
        /// </summary>
        private IPrnModelBusiness ibll = new PrnModelBusiness();
        /// <summary>
        /// Used to find a table's area when the order has no area id, and to look up table details
        /// by code for the ticket header.
        /// </summary>
        private ITableBusiness tablebll = new TableBusiness();
        /// <summary>
        /// Turns the cooking-option rows of one ticket line into the cook text that MakeCDDTicket
        /// prints under that line.
        /// </summary>
        private ISaleDetailTmpBusiness saledetailbll = new SaleDetailTmpBusiness();
        public  List<Thread>  PrintThreadList;

        /// <summary>
        /// Filled by InitThreadByPrinter with every enabled settings row that has a printer code,
        /// one entry per row, so a printer with several schemes appears several times.
        /// </summary>
        public List<t_printer_kitchen_setDto> PrinterList;
        /// <summary>
        /// Every kitchen settings row as loaded in InitThreadByPrinter, including stopped rows and
        /// rows without a printer code.
        /// </summary>
        public List<t_printer_kitchen_setDto> PrinterALLList;

        /// <summary>
        /// Pending send entries, each tied to a printer through its Printer field. GetSendPrintList
        /// takes one printer's entries out of this list under lockobj2.
        /// </summary>
        public List<print_send_infoDto> SendList;


        /// <summary>
        /// Print-log rows that PrintHandle reported as printed, appended by the printer threads.
        /// InitThreadByPrinter replaces it with an empty list each time it runs.
        /// </summary>
        public List<t_print_logDto> SuccessLogList;



        /// <summary>
        /// 保存打印任务
        /// </summary>
        /// <param name="master"></param>
        /// 
        /// <param name="tmpdetaillist"></param>
        public void SavePrintLog(tableMasterTmpDto master, List<t_sale_detail_tmpDto> tmpdetaillist)
        {
            // Builds every print-log row for one order in three passes over the enabled settings
            // rows, then inserts them together. Nothing is written when a guard below returns
            // early, or when no settings row matches any dish.
            List<t_printer_kitchen_setDto> printerlist = new List<t_printer_kitchen_setDto>();
            List<t_sale_detail_tmpDto> printdetaillist = new List<t_sale_detail_tmpDto>();
            // Each settings row joins one printer code to one areatype, one dishid and one typeid.
            // Several rows share a code when one printer covers several of these.
            printerlist = ibll.GetPrinterKitchenList();
            var f = 0;
            if (printerlist == null || printerlist.Count <= 0)
            {
                Log4NetService.NotesToFile("未查到厨打设置.无法进行打印任务创建");
                return;
            }

            if (master == null)
            {
                Log4NetService.NotesToFile("未查到菜品主表.无法进行打印任务创建");
                return;
            }
            if (master.tmp == null)
            {
                Log4NetService.NotesToFile("未查到菜品临时主表tmp.无法进行打印任务创建");
                return;
            }
            // Drops the product ids held in Constants.packproductid and Constants.psproductid, so
            // those lines never produce kitchen rows; every later check works on this filtered
            // list.
            printdetaillist = tmpdetaillist.Where(c => c.productid != Constants.packproductid && c.productid != Constants.psproductid).ToList();
            if (printdetaillist == null)
            {
                Log4NetService.NotesToFile("未查到菜品细表.无法进行打印任务创建");
                return;
            }
            if (printdetaillist.Count() <= 0)
            {
                Log4NetService.NotesToFile("本次下单数量为0");
                return;
            }

            // When no remaining dish has printflag 1, the whole order is skipped. This happens
            // even though dishes with tpdishflag 1 are later matched without looking at printflag.
            if (printdetaillist.Where(c => c.printflag == 1).Count() <= 0)
            {
                Log4NetService.NotesToFile("本次下单菜品默认不打印");
                return;
            }
            // Resolves the area that the whole order is routed by, starting from
            // Constants.AllArea. Example: tableid T5, with no areaid and master.tmp.tableid T5,
            // takes the areaid of the table that QueryTable returns for T5. If that lookup returns
            // null, the area stays Constants.AllArea.
            string area = Constants.AllArea;
            if (string.IsNullOrWhiteSpace(master.tableid))
            {
                area = Constants.NoArea;
            }
            else if (master.tableid == ReservedTableId1)
            {
                area = Constants.NoArea;
            }
            else
            {
                // A tableid equal to Constants.NoArea or ReservedTableId2 starts as no area, but
                // the area id or the table lookup below can still replace it.
                if (master.tableid == Constants.NoArea || master.tableid == ReservedTableId2)
                {
                    area = Constants.NoArea;
                }
                // The order's own areaid wins over the table lookup. The lookup uses
                // master.tmp.tableid, not master.tableid.
                if (!string.IsNullOrEmpty(master.areaid))
                {
                    area = master.areaid;
                }
                else if (!string.IsNullOrEmpty(master.tmp.tableid))
                {
                    var table = tablebll.QueryTable(master.tmp.tableid);
                    if (table != null)
                    {
                        area = table.areaid;
                    }
                }
            }

            foreach (var s in printdetaillist)
            {
                // Logs every dish and whether it is flagged to print, before any routing, so the
                // log shows the full order even when no settings row matches.
                string printtext = s.printflag == 1 ? "打印" : "不打印";
                Log4NetService.NotesToFile("下单菜品:" + s.productname + "|" + printtext + "|saleid:" + s.saleid + "|" + s.createtime.ToString("yyyy-MM-dd HH:mm:ss"));
            }



            // Collects rows from all three passes. They are inserted together at the end, so an
            // exception in any pass means nothing is written for this order.
            List<t_print_logDto> logs = new List<t_print_logDto>();


            List<t_printer_kitchen_setDto> kitprinterlist = null;
            // First pass: enabled (stopflag 1) settings with printstyle 0. In this pass, all rows
            // that one scheme produces in this call share one timestamp and one batch id
            // (masteronlyid). GetSendList later prints rows that share saleid and batch id on one
            // ticket.
            kitprinterlist = printerlist.Where(c => c.printstyle == 0 && c.stopflag == 1).ToList();


            if (kitprinterlist != null && kitprinterlist != null && kitprinterlist.Count() > 0)
            {
                List<t_printer_kitchen_setDto> printplist = new List<t_printer_kitchen_setDto>();
                List<t_area_typeunionDto> ptypelist = new List<t_area_typeunionDto>();
                // Rows that share code, areatype and dishid collapse into one scheme, and the
                // first row of each group stands for it. Example: rows (K1, A, D1, typeid 3) and
                // (K1, A, D1, typeid 7) become one scheme whose alltypeid is ",3,7,".
                var gp = kitprinterlist.GroupBy(c => new { c.code, c.areatype, c.dishid }).Select(c => new { c.Key.code, c.Key.areatype, c.Key.dishid });
                if (gp != null)
                {
                    foreach (var i in gp)
                    {
                        // FirstOrDefault returns the settings row object itself. So alltypeid is
                        // written onto objects that also sit in printerlist, and those same
                        // objects are what the log constructor receives.
                        printplist.Add(kitprinterlist.Where(c => c.areatype == i.areatype && c.dishid == i.dishid && c.code == i.code).FirstOrDefault());
                    }
                }
                foreach (var p in printplist)
                {
                    // The leading and trailing commas let the Contains checks below match whole
                    // ids only. Example: ",3,7," contains ",7," but not ",17,", so id 17 is not
                    // taken for id 7.
                    string alltypeid = ",";
                    foreach (var pt in kitprinterlist.Where(c => c.areatype == p.areatype && c.dishid == p.dishid && c.code == p.code))
                    {


                        alltypeid = alltypeid + pt.typeid + ",";
                    }
                    p.alltypeid = alltypeid;
                }


                // Each scheme is tested against the order's area, then against every dish of the
                // order. One dish can yield rows from several schemes and printers.
                foreach (var h in printplist)
                {

                    SeviceLayer.Log4NetService.NotesToFile("基础打印方案" + h.areatype + "|" + area + "|" + h.dishid + "|" + h.code);
                    // Outer area filter. An order with no area passes every scheme here; any other
                    // order needs a scheme for all areas or for its own area.
                    if (area == Constants.NoArea || h.areatype == Constants.AllArea || area == h.areatype)
                    {
                        // Taken once per scheme, so every row this scheme yields in this call
                        // shares this timestamp and the batch id below.
                        DateTime nowtime = CommBusiness.GetNowWithMillisecond();

                        //原来的更新状态语句,出现过两个及以上打印方式的区域时,虽然是两个打印方式,但是过期时间是一样的，出现item打印不完全的情况，所以改为打印唯一标识
                        string onlyid = Guid.NewGuid().ToString().Replace("-", "");
                        // Together with the outer test, this limits a no-area order to schemes
                        // whose areatype is Constants.AllArea or Constants.NoArea; for any other
                        // area it is always true. Example: area NoArea with a scheme for area A
                        // passes the outer test but fails here.
                        if ((area == Constants.NoArea && h.areatype == Constants.AllArea) || area == h.areatype || (area != Constants.NoArea))
                        {
                            foreach (var d in printdetaillist)
                            {
                                SeviceLayer.Log4NetService.NotesToFile("打印方案开始查菜品:" + "打印菜品:" + d.productname + "||" + area + "---area" + h.areatype + "-areatype" + "---" + h.typeid + "-allid--" + h.alltypeid + "--stid" + d.typeid);
                                // Dishes with tpdishflag 1 carry their own scheme ids, tpdishid
                                // and tpdishidzd. They go only to schemes whose dishid equals one
                                // of these, and printflag is not checked on this path.
                                if (d.tpdishflag == 1)
                                {
                                    // Match on tpdishid. The tpdishidzd test further down is
                                    // separate, so a dish whose two ids are equal gets two rows
                                    // from the same scheme.
                                    if (h.dishid == d.tpdishid)
                                    {
                                        // printdish 0 means the scheme's typeid values are
                                        // compared with the dish's category typeid. printdish 1,
                                        // handled below, compares them with productid instead. A
                                        // scheme typeid of Constants.AllArea accepts every dish.
                                        if (h.printdish == 0)
                                        {
                                            if (h.typeid == Constants.AllArea || h.alltypeid.Contains("," + d.typeid + ","))
                                            {

                                                // The constructor receives the resolved area, this
                                                // machine's number, the order header, the dish and
                                                // the scheme row. The fields set after it add to or
                                                // replace what it fills in.
                                                t_print_logDto log = (new t_print_logDto(area, CommBusiness.GetMachNo(), master.tmp, d, h));
                                                if (master.tmp.togoflag == 1)
                                                {
                                                    log.togoinfo = master.tmp.togoinfo;
                                                }
                                                if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                                {
                                                    log.remark = master.tmp.remark;
                                                }
                                                // Status precedence follows assignment order: each
                                                // later match overwrites the earlier one, and a
                                                // negative quantity is checked last. Example:
                                                // urgeflag 1 with qty -1 ends as IndentT. urgeflag 1
                                                // with a header prodchgflag of IndentSend and a
                                                // positive qty ends as IndentSend.
                                                log.prodchgflag = (int)EnumIndentStatus.IndentX;
                                                if (d.hangflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentHang;
                                                }
                                                if (d.callflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Call;
                                                }
                                                if (d.urgeflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Urge;
                                                }
                                                if (master.tmp.prodchgflag == (int)EnumIndentStatus.IndentSend)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentSend;
                                                }
                                                // A negative quantity marks a returned dish. It
                                                // overrides every flag above, so MakeCDDTicket picks
                                                // the Print_Tc template for it.
                                                if (d.qty < 0)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentT;
                                                }
                                                // Timestamp and batch id come from the scheme-level
                                                // values taken above, not from the moment this row
                                                // was built.
                                                log.createtime = nowtime;
                                                log.masteronlyid = onlyid;
                                                log.realbillno = master.tmp.realbillno;
                                                log.billno = master.tmp.localbillno;
                                                // For datatype 3, ordernumber is copied as is and
                                                // may be null. Any other dish gets an empty string
                                                // when the header's ordernumber is null or blank.
                                                if (d.datatype == 3)
                                                {
                                                    log.ordernumber = master.tmp.ordernumber;
                                                }
                                                else
                                                {
                                                    if (string.IsNullOrWhiteSpace(master.tmp.ordernumber))
                                                    {
                                                        log.ordernumber = "";
                                                    }
                                                    else
                                                    {
                                                        log.ordernumber = master.tmp.ordernumber;
                                                    }
                                                }
                                                // Takeout data and the person count are copied from
                                                // the header onto every row, so a ticket can show
                                                // them from its first row alone.
                                                log.takeout = master.tmp.takeout;
                                                log.takeoutsort = master.tmp.takeoutsort;
                                                log.personnum = master.tmp.personnum;
                                                logs.Add(log);


                                            }
                                        }

                                        // Product-id match for the tpdishid scheme. Both printdish
                                        // branches are tested, but a scheme has one printdish
                                        // value, so at most one of them adds a row.
                                        if (h.printdish == 1)
                                        {
                                            if (h.typeid == Constants.AllArea || h.alltypeid.Contains("," + d.productid + ","))
                                            {


                                                // Same fields and the same status precedence as the
                                                // row built in the category branch above.
                                                t_print_logDto log = (new t_print_logDto(area, CommBusiness.GetMachNo(), master.tmp, d, h));
                                                if (master.tmp.togoflag == 1)
                                                {
                                                    log.togoinfo = master.tmp.togoinfo;
                                                }
                                                if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                                {
                                                    log.remark = master.tmp.remark;
                                                }
                                                log.prodchgflag = (int)EnumIndentStatus.IndentX;
                                                if (d.hangflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentHang;
                                                }
                                                if (d.callflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Call;
                                                }
                                                if (d.urgeflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Urge;
                                                }
                                                if (master.tmp.prodchgflag == (int)EnumIndentStatus.IndentSend)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentSend;
                                                }
                                                if (d.qty < 0)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentT;
                                                }
                                                log.createtime = nowtime;
                                                log.masteronlyid = onlyid;
                                                log.realbillno = master.tmp.realbillno;
                                                log.billno = master.tmp.localbillno;
                                                if (d.datatype == 3)
                                                {
                                                    log.ordernumber = master.tmp.ordernumber;
                                                }
                                                else
                                                {
                                                    if (string.IsNullOrWhiteSpace(master.tmp.ordernumber))
                                                    {
                                                        log.ordernumber = "";
                                                    }
                                                    else
                                                    {
                                                        log.ordernumber = master.tmp.ordernumber;
                                                    }
                                                }
                                                log.takeout = master.tmp.takeout;
                                                log.takeoutsort = master.tmp.takeoutsort;
                                                log.personnum = master.tmp.personnum;
                                                logs.Add(log);


                                            }
                                        }

                                    }

                                    // Second scheme id of the dish. It is checked even when
                                    // tpdishid already matched, so one dish can reach two schemes
                                    // of the same printer.
                                    if (h.dishid == d.tpdishidzd)
                                    {
                                        if (h.printdish == 0)
                                        {
                                            // Category match for the tpdishidzd scheme, with the
                                            // same comma-bounded Contains test as for tpdishid.
                                            if (h.typeid == Constants.AllArea || h.alltypeid.Contains("," + d.typeid + ","))
                                            {


                                                // Same fields, status precedence and ordernumber
                                                // rule as the rows built for tpdishid.
                                                t_print_logDto log = (new t_print_logDto(area, CommBusiness.GetMachNo(), master.tmp, d, h));
                                                if (master.tmp.togoflag == 1)
                                                {
                                                    log.togoinfo = master.tmp.togoinfo;
                                                }
                                                if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                                {
                                                    log.remark = master.tmp.remark;
                                                }
                                                log.prodchgflag = (int)EnumIndentStatus.IndentX;
                                                if (d.hangflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentHang;
                                                }
                                                if (d.callflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Call;
                                                }
                                                if (d.urgeflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Urge;
                                                }
                                                if (master.tmp.prodchgflag == (int)EnumIndentStatus.IndentSend)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentSend;
                                                }
                                                if (d.qty < 0)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentT;
                                                }
                                                log.createtime = nowtime;
                                                log.masteronlyid = onlyid;
                                                log.realbillno = master.tmp.realbillno;
                                                log.billno = master.tmp.localbillno;
                                                if (d.datatype == 3)
                                                {
                                                    log.ordernumber = master.tmp.ordernumber;
                                                }
                                                else
                                                {
                                                    if (string.IsNullOrWhiteSpace(master.tmp.ordernumber))
                                                    {
                                                        log.ordernumber = "";
                                                    }
                                                    else
                                                    {
                                                        log.ordernumber = master.tmp.ordernumber;
                                                    }
                                                }
                                                log.takeout = master.tmp.takeout;
                                                log.takeoutsort = master.tmp.takeoutsort;
                                                log.personnum = master.tmp.personnum;
                                                logs.Add(log);


                                            }
                                        }
                                        // Product-id match for the tpdishidzd scheme.
                                        if (h.printdish == 1)
                                        {
                                            if (h.typeid == Constants.AllArea || h.alltypeid.Contains("," + d.productid + ","))
                                            {

                                                // Built like every other first-pass row: the shared
                                                // timestamp and batch id, and the header values
                                                // copied over.
                                                t_print_logDto log = (new t_print_logDto(area, CommBusiness.GetMachNo(), master.tmp, d, h));
                                                if (master.tmp.togoflag == 1)
                                                {
                                                    log.togoinfo = master.tmp.togoinfo;
                                                }
                                                if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                                {
                                                    log.remark = master.tmp.remark;
                                                }
                                                log.prodchgflag = (int)EnumIndentStatus.IndentX;
                                                if (d.hangflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentHang;
                                                }
                                                if (d.callflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Call;
                                                }
                                                if (d.urgeflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Urge;
                                                }
                                                if (master.tmp.prodchgflag == (int)EnumIndentStatus.IndentSend)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentSend;
                                                }
                                                if (d.qty < 0)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentT;
                                                }
                                                log.createtime = nowtime;
                                                log.masteronlyid = onlyid;
                                                log.realbillno = master.tmp.realbillno;
                                                log.billno = master.tmp.localbillno;
                                                if (d.datatype == 3)
                                                {
                                                    log.ordernumber = master.tmp.ordernumber;
                                                }
                                                else
                                                {
                                                    if (string.IsNullOrWhiteSpace(master.tmp.ordernumber))
                                                    {
                                                        log.ordernumber = "";
                                                    }
                                                    else
                                                    {
                                                        log.ordernumber = master.tmp.ordernumber;
                                                    }
                                                }
                                                log.takeout = master.tmp.takeout;
                                                log.takeoutsort = master.tmp.takeoutsort;
                                                log.personnum = master.tmp.personnum;
                                                logs.Add(log);


                                            }
                                        }

                                    }
                                }
                                else
                                {
                                    // Dishes without their own scheme ids go to every scheme whose
                                    // area and category or product filter fits, but only when
                                    // printflag is 1. The scheme's dishid is not compared on this
                                    // path.
                                    if (d.printflag == 1)
                                    {
                                        if (h.printdish == 0)
                                        {
                                            // Category match: the dish typeid must appear between
                                            // commas in alltypeid, or the scheme must accept all
                                            // types.
                                            if (h.typeid == Constants.AllArea || h.alltypeid.Contains("," + d.typeid + ","))
                                            {


                                                // Same row layout as the tpdishflag branches, with
                                                // the shared timestamp and batch id of this scheme.
                                                t_print_logDto log = (new t_print_logDto(area, CommBusiness.GetMachNo(), master.tmp, d, h));
                                                if (master.tmp.togoflag == 1)
                                                {
                                                    log.togoinfo = master.tmp.togoinfo;
                                                }
                                                if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                                {
                                                    log.remark = master.tmp.remark;
                                                }
                                                log.prodchgflag = (int)EnumIndentStatus.IndentX;
                                                if (d.hangflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentHang;
                                                }
                                                if (d.callflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Call;
                                                }
                                                if (d.urgeflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Urge;
                                                }
                                                if (master.tmp.prodchgflag == (int)EnumIndentStatus.IndentSend)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentSend;
                                                }
                                                if (d.qty < 0)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentT;
                                                }
                                                log.createtime = nowtime;
                                                log.masteronlyid = onlyid;
                                                log.realbillno = master.tmp.realbillno;
                                                log.billno = master.tmp.localbillno;
                                                if (d.datatype == 3)
                                                {
                                                    log.ordernumber = master.tmp.ordernumber;
                                                }
                                                else
                                                {
                                                    if (string.IsNullOrWhiteSpace(master.tmp.ordernumber))
                                                    {
                                                        log.ordernumber = "";
                                                    }
                                                    else
                                                    {
                                                        log.ordernumber = master.tmp.ordernumber;
                                                    }
                                                }
                                                log.takeout = master.tmp.takeout;
                                                log.takeoutsort = master.tmp.takeoutsort;
                                                log.personnum = master.tmp.personnum;
                                                logs.Add(log);


                                            }
                                        }

                                        // Product-id match for dishes without their own scheme
                                        // ids.
                                        if (h.printdish == 1)
                                        {
                                            if (h.typeid == Constants.AllArea || h.alltypeid.Contains("," + d.productid + ","))
                                            {

                                                // Same fields and status precedence as the
                                                // category-matched row above.
                                                t_print_logDto log = (new t_print_logDto(area, CommBusiness.GetMachNo(), master.tmp, d, h));
                                                if (master.tmp.togoflag == 1)
                                                {
                                                    log.togoinfo = master.tmp.togoinfo;
                                                }
                                                if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                                {
                                                    log.remark = master.tmp.remark;
                                                }
                                                log.prodchgflag = (int)EnumIndentStatus.IndentX;
                                                if (d.hangflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentHang;
                                                }
                                                if (d.callflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Call;
                                                }
                                                if (d.urgeflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Urge;
                                                }
                                                if (master.tmp.prodchgflag == (int)EnumIndentStatus.IndentSend)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentSend;
                                                }
                                                if (d.qty < 0)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentT;
                                                }
                                                log.createtime = nowtime;
                                                log.masteronlyid = onlyid;
                                                log.realbillno = master.tmp.realbillno;
                                                log.billno = master.tmp.localbillno;
                                                if (d.datatype == 3)
                                                {
                                                    log.ordernumber = master.tmp.ordernumber;
                                                }
                                                else
                                                {
                                                    if (string.IsNullOrWhiteSpace(master.tmp.ordernumber))
                                                    {
                                                        log.ordernumber = "";
                                                    }
                                                    else
                                                    {
                                                        log.ordernumber = master.tmp.ordernumber;
                                                    }
                                                }
                                                log.takeout = master.tmp.takeout;
                                                log.takeoutsort = master.tmp.takeoutsort;
                                                log.personnum = master.tmp.personnum;
                                                logs.Add(log);


                                            }
                                        }
                                    }
                                }



                                f++;
                            }
                        }
                    }

                }


            }
            // Second pass: enabled settings with printstyle 1 and printdish 1, matched by
            // productid. Unlike the first pass, each row gets its own timestamp and batch id, so
            // no two rows from this pass share a batch id.
            var pri = printerlist.Where(c => c.printstyle == 1 && c.stopflag == 1).ToList();

            List<t_printer_kitchen_setDto> indentprinterlist = new List<t_printer_kitchen_setDto>();

            if (pri == null)
            {
                indentprinterlist = null;
            }
            else
            {
                indentprinterlist = pri.ToList();
            }

            List<t_area_typeunionDto> indentptypelist = new List<t_area_typeunionDto>();
            if (indentprinterlist != null && indentprinterlist != null && indentprinterlist.Count() > 0)
            {
                // Only printdish 1 schemes are handled here. The printdish 0 schemes of the same
                // style are handled by the third pass.
                var prin = indentprinterlist.Where(c => c.printdish == 1).ToList();

                List<t_printer_kitchen_setDto> indentprintplist = new List<t_printer_kitchen_setDto>();


                if (prin != null && prin != null && prin.Count() > 0)
                {
                    indentprintplist = new List<t_printer_kitchen_setDto>();
                    // Same grouping and alltypeid building as the first pass, limited to these
                    // schemes. The alltypeid written here replaces nothing from the first pass,
                    // because the rows differ in printstyle.
                    var indentgp = prin.GroupBy(c => new { c.code, c.areatype, c.dishid }).Select(c => new { c.Key.code, c.Key.areatype, c.Key.dishid });
                    if (indentgp != null)
                    {
                        foreach (var i in indentgp)
                        {
                            indentprintplist.Add(prin.Where(c => c.areatype == i.areatype && c.dishid == i.dishid && c.code == i.code).FirstOrDefault());
                        }
                    }
                    foreach (var p in indentprintplist)
                    {
                        string alltypeid = ",";
                        foreach (var pt in prin.Where(c => c.areatype == p.areatype && c.dishid == p.dishid && c.code == p.code))
                        {


                            alltypeid = alltypeid + pt.typeid + ",";
                        }
                        p.alltypeid = alltypeid;
                    }


                    foreach (var h in indentprintplist)
                    {

                        SeviceLayer.Log4NetService.NotesToFile("分单打印方案" + h.areatype + "|" + area);
                        // Same two area tests as the first pass. A no-area order again reaches
                        // only schemes for all areas or for no area.
                        if (area == Constants.NoArea || h.areatype == Constants.AllArea || area == h.areatype)
                        {
                            if ((area == Constants.NoArea && h.areatype == Constants.AllArea) || area == h.areatype || (area != Constants.NoArea))
                            {
                                foreach (var d in printdetaillist)
                                {
                                    SeviceLayer.Log4NetService.NotesToFile("分单打印方案开始查菜品:" + "打印菜品:" + d.productname + "||" + area + "---area" + h.areatype + "-areatype" + "---" + h.typeid + "-allid--" + h.alltypeid + "--stid" + d.typeid);
                                    // For dishes with their own scheme ids, tpdishid and
                                    // tpdishidzd are each compared with the scheme's dishid, as in
                                    // the first pass.
                                    if (d.tpdishflag == 1)
                                    {
                                        if (h.dishid == d.tpdishid)
                                        {
                                            // Product ids only, whatever the dish's category. Both
                                            // alltypeid and the AllArea shortcut work as in the
                                            // first pass.
                                            if (h.typeid == Constants.AllArea || h.alltypeid.Contains("," + d.productid + ","))
                                            {
                                                // Time and batch id are taken per row in this pass,
                                                // not per scheme.
                                                DateTime nowtime = CommBusiness.GetNowWithMillisecond();
                                                string onlyid = Guid.NewGuid().ToString().Replace("-", "");
                                                t_print_logDto log = (new t_print_logDto(area, CommBusiness.GetMachNo(), master.tmp, d, h));
                                                if (master.tmp.togoflag == 1)
                                                {
                                                    log.togoinfo = master.tmp.togoinfo;
                                                }
                                                if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                                {
                                                    log.remark = master.tmp.remark;
                                                }
                                                log.prodchgflag = (int)EnumIndentStatus.IndentX;
                                                if (d.hangflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentHang;
                                                }
                                                if (d.callflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Call;
                                                }
                                                if (d.urgeflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Urge;
                                                }
                                                if (master.tmp.prodchgflag == (int)EnumIndentStatus.IndentSend)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentSend;
                                                }
                                                if (d.qty < 0)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentT;
                                                }
                                                log.createtime = nowtime;
                                                log.masteronlyid = onlyid;
                                                log.realbillno = master.tmp.realbillno;
                                                log.billno = master.tmp.localbillno;
                                                // Rows from this pass and from the third pass leave
                                                // ordernumber as the constructor set it.
                                                log.takeout = master.tmp.takeout;
                                                log.takeoutsort = master.tmp.takeoutsort;
                                                log.personnum = master.tmp.personnum;
                                                logs.Add(log);


                                            }
                                        }
                                        if (h.dishid == d.tpdishidzd)
                                        {
                                            // Product-id match for the tpdishidzd scheme; it also
                                            // gets its own timestamp and batch id.
                                            if (h.typeid == Constants.AllArea || h.alltypeid.Contains("," + d.productid + ","))
                                            {
                                                DateTime nowtime = CommBusiness.GetNowWithMillisecond();
                                                string onlyid = Guid.NewGuid().ToString().Replace("-", "");
                                                t_print_logDto log = (new t_print_logDto(area, CommBusiness.GetMachNo(), master.tmp, d, h));
                                                if (master.tmp.togoflag == 1)
                                                {
                                                    log.togoinfo = master.tmp.togoinfo;
                                                }
                                                if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                                {
                                                    log.remark = master.tmp.remark;
                                                }
                                                log.prodchgflag = (int)EnumIndentStatus.IndentX;
                                                if (d.hangflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentHang;
                                                }
                                                if (d.callflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Call;
                                                }
                                                if (d.urgeflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Urge;
                                                }
                                                if (master.tmp.prodchgflag == (int)EnumIndentStatus.IndentSend)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentSend;
                                                }
                                                if (d.qty < 0)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentT;
                                                }
                                                log.createtime = nowtime;
                                                log.masteronlyid = onlyid;
                                                log.realbillno = master.tmp.realbillno;
                                                log.billno = master.tmp.localbillno;
                                                log.takeout = master.tmp.takeout;
                                                log.takeoutsort = master.tmp.takeoutsort;
                                                log.personnum = master.tmp.personnum;
                                                logs.Add(log);
                                            }
                                        }


                                    }
                                    else
                                    {
                                        // Dishes without tpdishflag 1 are matched on productid
                                        // alone. printflag and the scheme's dishid are not looked
                                        // at in this pass.
                                        if (h.typeid == Constants.AllArea || h.alltypeid.Contains("," + d.productid + ","))
                                        {
                                            // A fresh timestamp and batch id for every row, as in
                                            // the other branches of this pass.
                                            DateTime nowtime = CommBusiness.GetNowWithMillisecond();
                                            string onlyid = Guid.NewGuid().ToString().Replace("-", "");
                                            t_print_logDto log = (new t_print_logDto(area, CommBusiness.GetMachNo(), master.tmp, d, h));
                                            if (master.tmp.togoflag == 1)
                                            {
                                                log.togoinfo = master.tmp.togoinfo;
                                            }
                                            if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                            {
                                                log.remark = master.tmp.remark;
                                            }
                                            log.prodchgflag = (int)EnumIndentStatus.IndentX;
                                            if (d.hangflag == 1)
                                            {
                                                log.prodchgflag = (int)EnumIndentStatus.IndentHang;
                                            }
                                            if (d.callflag == 1)
                                            {
                                                log.prodchgflag = (int)EnumIndentStatus.Call;
                                            }
                                            if (d.urgeflag == 1)
                                            {
                                                log.prodchgflag = (int)EnumIndentStatus.Urge;
                                            }
                                            if (master.tmp.prodchgflag == (int)EnumIndentStatus.IndentSend)
                                            {
                                                log.prodchgflag = (int)EnumIndentStatus.IndentSend;
                                            }
                                            if (d.qty < 0)
                                            {
                                                log.prodchgflag = (int)EnumIndentStatus.IndentT;
                                            }
                                            log.createtime = nowtime;
                                            log.masteronlyid = onlyid;
                                            log.realbillno = master.tmp.realbillno;
                                            log.billno = master.tmp.localbillno;
                                            log.takeout = master.tmp.takeout;
                                            log.takeoutsort = master.tmp.takeoutsort;
                                            log.personnum = master.tmp.personnum;
                                            logs.Add(log);
                                        }
                                    }
                                }
                            }
                        }

                    }


                }
            }

            // Third pass: enabled settings with printstyle 1 and printdish 0, matched by the
            // dish's category typeid.
            var prin1 = printerlist.Where(c => c.printstyle == 1 && c.stopflag == 1).ToList();

            List<t_printer_kitchen_setDto> indentprinterlist1 = new List<t_printer_kitchen_setDto>();
            if (prin1 == null)
            {
                indentprinterlist1 = null;
            }
            else
            {
                indentprinterlist1 = prin1.ToList();
            }

            List<t_area_typeunionDto> indentptypelist1 = new List<t_area_typeunionDto>();
            if (indentprinterlist1 != null && indentprinterlist1 != null && indentprinterlist1.Count() > 0)
            {
                // printdish 0 only, so no scheme is handled by both the second and the third pass.
                var prin = indentprinterlist1.Where(c => c.printdish == 0).ToList();

                List<t_printer_kitchen_setDto> indentprintplist1 = new List<t_printer_kitchen_setDto>();


                if (prin != null && prin != null && prin.Count() > 0)
                {
                    indentprintplist1 = new List<t_printer_kitchen_setDto>();
                    // Same grouping by code, areatype and dishid, and the same comma-bounded
                    // alltypeid, as the other passes.
                    var indentgp1 = prin.GroupBy(c => new { c.code, c.areatype, c.dishid }).Select(c => new { c.Key.code, c.Key.areatype, c.Key.dishid });
                    if (indentgp1 != null)
                    {
                        foreach (var i in indentgp1)
                        {
                            indentprintplist1.Add(prin.Where(c => c.areatype == i.areatype && c.dishid == i.dishid && c.code == i.code).FirstOrDefault());
                        }
                    }
                    foreach (var p in indentprintplist1)
                    {
                        string alltypeid = ",";
                        foreach (var pt in prin.Where(c => c.areatype == p.areatype && c.dishid == p.dishid && c.code == p.code))
                        {


                            alltypeid = alltypeid + pt.typeid + ",";
                        }
                        p.alltypeid = alltypeid;
                    }


                    foreach (var h in indentprintplist1)
                    {

                        SeviceLayer.Log4NetService.NotesToFile("单菜打印方案" + h.areatype + "|" + area);
                        // Same outer area test as the other passes.
                        if (area == Constants.NoArea || h.areatype == Constants.AllArea || area == h.areatype)
                        {
                            // Shared per scheme, as in the first pass: all rows of this scheme in
                            // this call carry one timestamp and one batch id.
                            DateTime nowtime = CommBusiness.GetNowWithMillisecond();

                            string onlyid = Guid.NewGuid().ToString().Replace("-", "");


                            // Narrows a no-area order to schemes for all areas or for no area;
                            // always true for any other area.
                            if ((area == Constants.NoArea && h.areatype == Constants.AllArea) || area == h.areatype || (area != Constants.NoArea))
                            {
                                //原来的更新状态语句,出现过两个及以上打印方式的区域时,虽然是两个打印方式,但是过期时间是一样的，出现item打印不完全的情况，所以改为打印唯一标识
                                foreach (var d in printdetaillist)
                                {
                                    SeviceLayer.Log4NetService.NotesToFile("单菜打印方案开始查菜品:" + "打印菜品:" + d.productname + "||" + area + "---area" + h.areatype + "-areatype" + "---" + h.typeid + "-allid--" + h.alltypeid + "--stid" + d.typeid);
                                    if (d.tpdishflag == 1)
                                    {
                                        if (h.dishid == d.tpdishid)
                                        {
                                            // Category match for the tpdishid scheme.
                                            if (h.typeid == Constants.AllArea || h.alltypeid.Contains("," + d.typeid + ","))
                                            {
                                                t_print_logDto log = (new t_print_logDto(area, CommBusiness.GetMachNo(), master.tmp, d, h));
                                                if (master.tmp.togoflag == 1)
                                                {
                                                    log.togoinfo = master.tmp.togoinfo;
                                                }
                                                if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                                {
                                                    log.remark = master.tmp.remark;
                                                }
                                                log.prodchgflag = (int)EnumIndentStatus.IndentX;
                                                if (d.hangflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentHang;
                                                }
                                                if (d.callflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Call;
                                                }
                                                if (d.urgeflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Urge;
                                                }
                                                if (master.tmp.prodchgflag == (int)EnumIndentStatus.IndentSend)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentSend;
                                                }
                                                if (d.qty < 0)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentT;
                                                }
                                                log.createtime = nowtime;
                                                log.masteronlyid = onlyid;
                                                log.realbillno = master.tmp.realbillno;
                                                log.billno = master.tmp.localbillno;
                                                log.takeout = master.tmp.takeout;
                                                log.takeoutsort = master.tmp.takeoutsort;
                                                log.personnum = master.tmp.personnum;
                                                logs.Add(log);


                                            }
                                        }
                                        if (h.dishid == d.tpdishidzd)
                                        {
                                            // Category match for the tpdishidzd scheme; it can add
                                            // a second row for the same dish.
                                            if (h.typeid == Constants.AllArea || h.alltypeid.Contains("," + d.typeid + ","))
                                            {
                                                t_print_logDto log = (new t_print_logDto(area, CommBusiness.GetMachNo(), master.tmp, d, h));
                                                if (master.tmp.togoflag == 1)
                                                {
                                                    log.togoinfo = master.tmp.togoinfo;
                                                }
                                                if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                                {
                                                    log.remark = master.tmp.remark;
                                                }
                                                log.prodchgflag = (int)EnumIndentStatus.IndentX;
                                                if (d.hangflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentHang;
                                                }
                                                if (d.callflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Call;
                                                }
                                                if (d.urgeflag == 1)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.Urge;
                                                }
                                                if (master.tmp.prodchgflag == (int)EnumIndentStatus.IndentSend)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentSend;
                                                }
                                                if (d.qty < 0)
                                                {
                                                    log.prodchgflag = (int)EnumIndentStatus.IndentT;
                                                }
                                                log.createtime = nowtime;
                                                log.masteronlyid = onlyid;
                                                log.realbillno = master.tmp.realbillno;
                                                log.billno = master.tmp.localbillno;
                                                log.takeout = master.tmp.takeout;
                                                log.takeoutsort = master.tmp.takeoutsort;
                                                log.personnum = master.tmp.personnum;
                                                logs.Add(log);
                                            }
                                        }


                                    }
                                    else
                                    {
                                        // Dishes without their own scheme ids: category match
                                        // only. printflag and the scheme's dishid are not
                                        // compared.
                                        if (h.typeid == Constants.AllArea || h.alltypeid.Contains("," + d.typeid + ","))
                                        {
                                            t_print_logDto log = (new t_print_logDto(area, CommBusiness.GetMachNo(), master.tmp, d, h));
                                            if (master.tmp.togoflag == 1)
                                            {
                                                log.togoinfo = master.tmp.togoinfo;
                                            }
                                            if (!string.IsNullOrWhiteSpace(master.tmp.remark))
                                            {
                                                log.remark = master.tmp.remark;
                                            }
                                            log.prodchgflag = (int)EnumIndentStatus.IndentX;
                                            if (d.hangflag == 1)
                                            {
                                                log.prodchgflag = (int)EnumIndentStatus.IndentHang;
                                            }
                                            if (d.callflag == 1)
                                            {
                                                log.prodchgflag = (int)EnumIndentStatus.Call;
                                            }
                                            if (d.urgeflag == 1)
                                            {
                                                log.prodchgflag = (int)EnumIndentStatus.Urge;
                                            }
                                            if (master.tmp.prodchgflag == (int)EnumIndentStatus.IndentSend)
                                            {
                                                log.prodchgflag = (int)EnumIndentStatus.IndentSend;
                                            }
                                            if (d.qty < 0)
                                            {
                                                log.prodchgflag = (int)EnumIndentStatus.IndentT;
                                            }
                                            log.createtime = nowtime;
                                            log.masteronlyid = onlyid;
                                            log.realbillno = master.tmp.realbillno;
                                            log.billno = master.tmp.localbillno;
                                            log.takeout = master.tmp.takeout;
                                            log.takeoutsort = master.tmp.takeoutsort;
                                            log.personnum = master.tmp.personnum;
                                            logs.Add(log);
                                        }
                                    }
                                }


                            }
                        }

                    }


                }
            }

            // No insert happens when no scheme matched any dish.
            if (logs.Count > 0)
            {

                // Orders the rows by printerid, then by onlyid, before the single insert.
                logs = logs.OrderBy(c => c.printerid).ThenBy(i => i.onlyid).ToList();

                ibll.InsertPrintLog(logs);
            }



        }


        /// <summary>
        /// Seeds each Random from a new Guid's hash, so calls made within the same clock tick do
        /// not repeat a value. Returns 10000 through 99998, because the upper bound of Next is
        /// exclusive.
        /// </summary>
        public int GenRandomID()
        {

            return new Random(Guid.NewGuid().GetHashCode()).Next(10000, 99999);
        }


        private void ChangePrinterStatus(EnumPrinterStatus status, t_printer_kitchen_setDto printer)
        {
        }
        /// <summary>
        /// 初始化ation
        /// </summary>
        /// 
        public void InitThreadByPrinter()
        {


            // Resets the shared lists and starts one polling thread per enabled printer code. The
            // threads are background threads with endless loops, so they run until the process
            // exits. Nothing here stops threads started by an earlier call.
            PrinterList = new List<t_printer_kitchen_setDto>();


            SuccessLogList = new List<t_print_logDto>();
            PrinterALLList = new List<t_printer_kitchen_setDto>();

            PrinterALLList = ibll.GetPrinterKitchenList();
            // Returns without starting any thread when no settings row exists. PrinterList and
            // SuccessLogList are then left empty.
            if (PrinterALLList.Count <= 0)
            {
                return;
            }


            //生产打印机
            StringBuilder strb = new StringBuilder();
            List<cprinterinfoDto> cprinterlist = new List<cprinterinfoDto>();
            foreach (var c in PrinterALLList)
            {
                // Stopped rows (stopflag 0) and rows without a printer code get no thread and are
                // left out of PrinterList.
                if (c.stopflag == 0 || string.IsNullOrWhiteSpace(c.code))
                {
                    continue;
                }
                cprinterinfoDto cprinter = null;
                // Rows are folded by printer code. The first row with a code creates the printer
                // entry and supplies its connection data: port type, ip, com port and driver name.
                // Later rows with that code only add schemes.
                cprinter = cprinterlist.FirstOrDefault(e => e.code == c.code);
                if (cprinter == null)
                {
                    cprinter = new cprinterinfoDto();
                    cprinter.PrinterPortType = Convert.ToInt32(c.printflag);
                    cprinter.IP = c.ip;
                    cprinter.Port = c.comno;
                    cprinter.sPrinterName = c.divername;
                    cprinter.code = c.code;
                    cprinter.dishid = c.dishid;
                    cprinter.printSolutionsList = new List<t_printer_kitchen_setDto>();
                    cprinter.printSolutionsList.Add(c);

                    // Network printers are probed once at startup. An unreachable ip is noted, and
                    // any exception from the probe is ignored, so a printer that cannot be reached
                    // still gets its thread.
                    if (c.printflag == (int)EnumPrintInterface.Network)
                    {
                        try
                        {
                            if (!NetService.TestNetConnectity(c.ip))
                            {
                                strb.Append(c.ip + "|");
                                ChangePrinterStatus(EnumPrinterStatus.NetError, c);
                            }
                        }
                        catch
                        {

                        }
                    }
                    else
                    {
                        ChangePrinterStatus(EnumPrinterStatus.Normal, c);
                    }
                    cprinterlist.Add(cprinter);
                }
                else if (cprinter.printSolutionsList.Where(d => d.dishid == c.dishid).Count() <= 0)
                {
                    // A later row becomes a scheme only when no scheme of this printer has the
                    // same dishid, so each printer polls each dishid once. Example: rows (K1, D1,
                    // typeid 3) and (K1, D1, typeid 7) give K1 a single D1 scheme.
                    cprinter.printSolutionsList.Add(c);
                }
                // Every enabled row with a code is added here, including rows that were not added
                // as a new scheme.
                PrinterList.Add(c);
            }



            foreach (var p in cprinterlist)
            {
                if (string.IsNullOrWhiteSpace(p.code))
                {
                    continue;
                }
                // foreach gives each iteration its own p, so each thread gets its own printer. The
                // STA apartment state is set before Start, and the background flag lets the
                // process exit with these loops still running.
                Thread thr = new Thread(() => PrintByCPrinter(p));
                thr.SetApartmentState(ApartmentState.STA);
                thr.IsBackground = true;
                thr.Start();
                SeviceLayer.Log4NetService.NotesToFile("打印任务线程:" + p.code + "启动成功");
            }

        }

        /// <summary>
        /// 清除过期的打印任务
        /// </summary>
        /// <param name="logs"></param>
        private void ClearPastDatePrintTask(List<t_print_logDto> logs)
        {

            // Returns at once on an empty list. Example: rows with ids 7 and 9 build "7," and then
            // "7,9,", which is trimmed to "7,9" and passed to UpdatePrintLogTimeOut in one call.
            if (logs.Count <= 0)
            {
                return;
            }
            string ids = "";
            foreach (var c in logs)
            {
                ids = ids + c.id.ToString() + ",";
            }
            if (ids.Length > 0)
            {

                ids = ids.TrimEnd(',');

                ibll.UpdatePrintLogTimeOut(ids);
            }
        }
        /// <summary>
        /// 获取打印机任务
        /// </summary>
        /// <param name="printerid"></param>
        /// <returns></returns>
        private List<print_send_infoDto> GetSendPrintList(int printerid)
        {
            // The copy and the removal happen under one lock, so no other caller of this method
            // can receive the same entry. The caller gets deep clones, the originals leave
            // SendList, and entries for other printers stay.
            lock (lockobj2)
            {

                var find = SendList.FindAll(
                    delegate (print_send_infoDto c)
                    {
                        return c.Printer.id == printerid;
                    }
                    );
                var list = new List<print_send_infoDto>();
                foreach (var i in find)
                {
                    list.Add(i.DeepClone());
                }
                SendList.RemoveAll(c => c.Printer.id == printerid);

                return list;

            }
        }
        /// <summary>
        /// 获取打印内容
        /// </summary>
        /// <param name="printer"></param>
        /// <param name="detaillist"></param>
        /// <returns></returns>
        public string GetPrintText(t_printer_kitchen_setDto printer, List<t_print_logDto> detaillist)
        {
            // Returns an empty string for an empty list. Otherwise the text uses only the first
            // row's tablecode and billno, followed by two fixed text fields given to
            // SubStringByCharRight and SubStringByCharLeft with widths 20 and 10 and a space fill.
            if (detaillist.Count <= 0)
            {
                return "";
            }
            StringBuilder strbuilder = new StringBuilder();

            //商铺名称
            int titlelength = 10;
            int servicelength = 20;
            strbuilder.Append("台号:" + detaillist[0].tablecode + " ");
            strbuilder.Append("  账单号:" + detaillist[0].billno + " ");
            strbuilder.Append(StringExtensions.SubStringByCharRight("服务员:zhang san nihaoshijie", servicelength, " "));


            strbuilder.Append(StringExtensions.SubStringByCharLeft("结帐人:zhangsan", titlelength, " ") + " ");
            return strbuilder.ToString();


        }


        /// <summary>
        /// Builds the ticket for a group of print-log rows. The first row picks the template type
        /// and fills the header, every row becomes one line, and ibll.GetPrintModelDetailList fills
        /// the chosen template. Returns an empty list for null or empty input.
        /// </summary>
        public List<PrnTicketInfo> MakeCDDTicket(List<t_print_logDto> printloglist, int ipagewidth, t_printer_kitchen_setDto printer, PrinterParam tmpPrinterParam = null)
        {
            List<PrnTicketInfo> ticketlist = new List<PrnTicketInfo>();
            t_print_valueoneDto conthead = new t_print_valueoneDto();
            List<t_print_valuetwoDto> contshop = new List<t_print_valuetwoDto>();
            t_print_valuethreeDto contsale = new t_print_valuethreeDto();
            t_print_valuefourDto contpay = new t_print_valuefourDto();
            t_print_valuetwoDto contother = new t_print_valuetwoDto();
            //打印模板类型
            int printmodeltype = (int)EnumPrintModelType.Print_Cp;
            int prodchgflag = 0;

            var textColumnWidth = 14;//菜品栏宽度
            var priceColumnWidth = 6;//单价栏宽度
            var countColumnWidth = 6;//数量计算字符位数
            var sumColumnWidth3 = 6;//总价计算字符位数

            var pagewidth = ipagewidth;
            if (printloglist == null)
            {
                Log4NetService.NotesToFile("未查到日志记录");
                return ticketlist;
            }
            if (printloglist.Count() <= 0)
            {
                Log4NetService.NotesToFile("打印日志条数为0");
                return ticketlist;
            }
            if (printloglist != null && printloglist.Count() > 0)
            {
                // The first row's prodchgflag decides the template for the whole ticket, so rows
                // of mixed status print under the first row's template. A value outside the six
                // handled below keeps Print_Cp.
                prodchgflag = printloglist[0].prodchgflag;


            }


            if (printer == null)
            {
                // A null printer becomes an empty settings object, so the width and printflag
                // switches below read from that empty object.
                printer = new t_printer_kitchen_setDto();
            }

            switch (prodchgflag)
            {
                case (int)EnumIndentStatus.IndentX:
                    printmodeltype = (int)EnumPrintModelType.Print_Cp;
                    break;
                case (int)EnumIndentStatus.IndentT:
                    printmodeltype = (int)EnumPrintModelType.Print_Tc;
                    break;
                case (int)EnumIndentStatus.Urge:
                    printmodeltype = (int)EnumPrintModelType.Print_Cc;
                    break;
                case (int)EnumIndentStatus.Call:
                    printmodeltype = (int)EnumPrintModelType.Print_Qc;
                    break;
                case (int)EnumIndentStatus.IndentHang:
                    printmodeltype = (int)EnumPrintModelType.Print_Gq;
                    break;
                case (int)EnumIndentStatus.IndentSend:
                    printmodeltype = (int)EnumPrintModelType.Print_ZT;
                    break;

            }

            // Column widths add up to the page width in characters. Example: TicketWidth_80 gives
            // name 22 + price 6 + quantity 6 + amount 8 = 42, and TicketWidth_58 gives 12 + 6 + 6
            // + 8 = 32. Any value not in EnumTicketWidth falls back to the 32-character layout.
            switch (pagewidth)
            {
                case (int)EnumTicketWidth.TicketWidth_58:
                    textColumnWidth = 12;
                    priceColumnWidth = 6;
                    countColumnWidth = 6;
                    sumColumnWidth3 = 8;
                    pagewidth = 32;
                    break;
                case (int)EnumTicketWidth.TicketWidth_76:
                    textColumnWidth = 20;
                    priceColumnWidth = 6;
                    countColumnWidth = 6;
                    sumColumnWidth3 = 8;
                    pagewidth = 40;
                    break;
                case (int)EnumTicketWidth.TicketWidth_80:
                    textColumnWidth = 22;
                    priceColumnWidth = 6;
                    countColumnWidth = 6;
                    sumColumnWidth3 = 8;
                    pagewidth = 42;
                    break;
                case (int)EnumTicketWidth.TicketWidth_110:
                    textColumnWidth = 40;
                    priceColumnWidth = 6;
                    countColumnWidth = 6;
                    sumColumnWidth3 = 8;
                    pagewidth = 60;
                    break;
                default:
                    textColumnWidth = 12;
                    priceColumnWidth = 6;
                    countColumnWidth = 6;
                    sumColumnWidth3 = 8;
                    pagewidth = 32;
                    break;
            }




            string prnname = "";
            string prnmodelname = "";
            string sWidth = StockDataService.StockConstants.PrinterWith58;



            int prnmodelstatus = 2;

            // POS printers use the POS template status; every other interface uses the LPT one.
            if (printer.printflag == (int)EnumPrintInterface.POS)
            {
                prnmodelstatus = (int)EnumPrintModelStatus.POS_USE;
            }
            else
            {
                prnmodelstatus = (int)EnumPrintModelStatus.LPT_USE;
            }

            // The template lookup uses the printer's own width field, not ipagewidth. Widths other
            // than 58, 76, 80 and 110 look up the 58 templates.
            switch (printer.width)
            {
                case 58:
                    sWidth = StockDataService.StockConstants.PrinterWith58;
                    break;
                case 76:
                    sWidth = StockDataService.StockConstants.PrinterWith76;
                    break;
                case 80:
                    sWidth = StockDataService.StockConstants.PrinterWith80;
                    break;
                case 110:
                    sWidth = StockDataService.StockConstants.PrinterWith110;
                    break;
                default:
                    sWidth = StockDataService.StockConstants.PrinterWith58;
                    break;
            }

            // Takes the first template of this type, status and width that has useflag 1. When
            // none exists, the template code and name stay empty strings for
            // GetPrintModelDetailList.
            var tmpPrintMode = ibll.GetSpecPrintModel(printmodeltype, prnmodelstatus, sWidth).Where(c => c.useflag == 1).FirstOrDefault();
            if (tmpPrintMode != null)
            {
                prnmodelname = tmpPrintMode.code;
                prnname = tmpPrintMode.name;
            }
            OrderDetailDto order = new OrderDetailDto();
            {

                // 店铺名称
                conthead.storename = CommBusiness.systemParam.StoreInfo.name;
                // Header values come from the first row only. The creation and update times are
                // the current clock at rendering, not the order's own time.
                conthead.machno = CommBusiness.GetMachNo();
                conthead.createtime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                conthead.updatetime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                //是否换台		
                conthead.oldtablename = printloglist[0].tablename;
                conthead.oldtableno = printloglist[0].tablecode;
                conthead.newtablename = printloglist[0].newtablename;
                conthead.newtableno = printloglist[0].newtablecode;
                conthead.person = printloglist[0].personnum.ToString();
                conthead.takecode = printloglist[0].takecode;
                // Cancel and return bills get their own labels, and TrddtlTrddtTables bills are
                // labelled by mealtype. Other bills label DineIn, ToGo and PackToGo separately;
                // any other mealtype leaves zctype unset.
                if (printloglist[0].billtype == (int)EnumTradeQueryType.CancelIndent || printloglist[0].billtype == (int)EnumTradeQueryType.ReturnProd)
                {
                    if (printloglist[0].billtype == (int)EnumTradeQueryType.CancelIndent)
                    {
                        conthead.zctype = AppResources.strCancelIndent.ToString();
                    }
                    else
                    {
                        conthead.zctype = AppResources.strReturnGoods.ToString();
                    }
                }
                else if (printloglist[0].billtype == (int)EnumTradeQueryType.TrddtlTrddtTables)
                {
                    if (printloglist[0].mealtype == (int)EnumTradeType.DineIn)
                    {
                        conthead.zctype = "外带";
                    }
                    else
                    {
                        conthead.zctype = "外卖";
                    }

                }
                else
                {
                    if (printloglist[0].mealtype == (int)EnumTradeType.DineIn)
                    {
                        conthead.zctype = AppResources.strEatIn.ToString();
                    }
                    else if (printloglist[0].mealtype == (int)EnumTradeType.ToGo)
                    {
                        // strTogo is used only when every row of the ticket is ToGo; a mix of meal
                        // types gives strTogoCompleted.
                        if (printloglist.Count(c => c.mealtype == (int)EnumTradeType.ToGo) == printloglist.Count)
                        {
                            conthead.zctype = AppResources.strTogo.ToString();

                        }
                        else
                        {
                            conthead.zctype = AppResources.strTogoCompleted;
                        }
                    }

                    else if (printloglist[0].mealtype == (int)EnumTradeType.PackToGo)
                    {
                        conthead.zctype = AppResources.strPackToGo.ToString();

                    }
                }
                {
                    //打印单号
                    conthead.billno = printloglist[0].billno;
                    conthead.salename = printloglist[0].opername;
                    conthead.servername = printloglist[0].opername;

                    // Single quotes in the table code are doubled before it goes into the
                    // condition string, so a quote in the code cannot end the literal early. A
                    // null code becomes an empty string.
                    var tlist = tablebll.QueryTableListByCondition("code='" + (printloglist[0].tablecode ?? "").Replace("'", "''") + "'");
                    if (tlist != null && tlist.Count() > 0)
                    {
                        if (string.IsNullOrEmpty(conthead.tablename))
                        {
                            conthead.tablecode = tlist[0].code;
                            conthead.tablename = tlist[0].name;
                        }

                    }
                }
            }

            if (printloglist != null)
            {
                // Groups rows by combid and orders each group by combflag, highest first, so the
                // row with the highest combflag leads its combo. GroupBy keeps the groups in the
                // order their first row appears.
                var gl = printloglist.GroupBy(i => i.combid).Select(g => g.OrderByDescending(i => i.combflag)).SelectMany(sortedGroup => sortedGroup).ToList();
                // Line numbers on the ticket start at 1 and follow the regrouped order, not the
                // order of the input rows.
                var i = 1;

                foreach (var p in gl)
                {
                    string productname = "";
                    contother = new t_print_valuetwoDto();
                    contother.productname = p.productname;
                    contother.index = i++.ToString();
                    contother.unit = p.unit;
                    // Prefixes stack in order: presentflag, then showpromflag, then combo child,
                    // so the last one added sits leftmost. With all three set, the name reads "∟ 促
                    // 赠送 " followed by the product name.
                    if (p.presentflag == 1)
                    {
                        productname = "赠送 " + p.productname;
                    }
                    else
                    {
                        productname = p.productname;
                    }
                    if (p.showpromflag == 1)
                    {
                        productname = "促 " + productname;
                    }

                    // A row counts as a combo child when combflag is 0 and combgroupid is not
                    // blank.
                    if (p.combflag == 0 && !string.IsNullOrWhiteSpace(p.combgroupid))
                    {
                        productname = "∟ " + productname;
                    }
                    contother.productname = productname;
                    // Money and quantity fields use two decimals, so 12.5 becomes "12.50". These
                    // plain fields carry the prefixed name; the column fields below use the raw
                    // productname.
                    contother.price = p.rrprice.ToString("f2");
                    contother.amt = p.rramt.ToString("f2");
                    contother.rramt = p.rramt.ToString("f2");
                    contother.rrprice = p.rrprice.ToString("f2");
                    contother.qty = p.qty.ToString("f2");
                    {
                        //优化单菜模板打印计算方式
                        contother.productname_qty_amt = StringExtensions.SubStringByCharRight(p.productname, textColumnWidth + priceColumnWidth, " ")
                       + StringExtensions.SubStringByCharLeft(p.qty.ToString("f2"), countColumnWidth, " ")
                       + StringExtensions.SubStringByCharLeft(p.rramt.ToString("f2"), sumColumnWidth3, " ");

                        // Same layout as productname_qty_amt: the raw productname gets the
                        // text-plus-price width, then quantity and amount. Example at
                        // TicketWidth_80: 28 + 6 + 8 = 42 characters.
                        contother.productname_qty_rramt = StringExtensions.SubStringByCharRight(p.productname, textColumnWidth + priceColumnWidth, " ")
                       + StringExtensions.SubStringByCharLeft(p.qty.ToString("f2"), countColumnWidth, " ")
                       + StringExtensions.SubStringByCharLeft(p.rramt.ToString("f2"), sumColumnWidth3, " ");

                        // Name-and-quantity form: the name takes the text, price and amount widths
                        // together, 22 + 6 + 8 = 36 at TicketWidth_80, then 6 for quantity.
                        contother.productname_qty = StringExtensions.SubStringByCharRight(p.productname, textColumnWidth + priceColumnWidth + sumColumnWidth3, " ")
                     + StringExtensions.SubStringByCharLeft(p.qty.ToString("f2"), countColumnWidth, " ");

                        // Four-column form: at TicketWidth_80 the name takes 22, then price 6,
                        // quantity 6 and amount 8.
                        contother.productname_rrprice_qty_rramt = StringExtensions.SubStringByCharRight(p.productname, textColumnWidth, " ")
                       + StringExtensions.SubStringByCharLeft(p.rrprice.ToString("f2"), priceColumnWidth, " ")
                       + StringExtensions.SubStringByCharLeft(p.qty.ToString("f2"), countColumnWidth, " ")
                       + StringExtensions.SubStringByCharLeft(p.rramt.ToString("f2"), sumColumnWidth3, " ");

                        contother.qty = p.qty.ToString("f2");


                    }
                    string menmo = "";
                    // Cook options are queried per line by saleid, then narrowed to this row's
                    // onlyid, so each ticket line costs one database query.
                    var tmpCookList = QuerySaleCookList(p.saleid);

                    var cookPath = new List<t_sale_cook_tmpDto>();
                    if (tmpCookList != null)
                    {
                        cookPath = tmpCookList.Where(c => c.onlyid.Equals(p.onlyid)).ToList();

                        if (cookPath != null)
                        {
                            menmo = saledetailbll.GetCookDesc(cookPath);
                        }
                    }

                    // Fallback order for the cook text: cook options first, then memoname, and
                    // then, for the temporary product only, the row's remark.
                    if (string.IsNullOrWhiteSpace(menmo))
                    {
                        menmo = p.memoname;
                    }

                    if (p.productid == Constants.TempProductID && string.IsNullOrWhiteSpace(menmo) && !string.IsNullOrWhiteSpace(p.remark))
                    {
                        menmo = p.remark;
                    }
                    Log4NetService.NotesToFile("做法:" + p.saleid + "|" + menmo);
                    contother.cooktext = menmo;
                    contshop.Add(contother);
                }
            }

            {
                // The ticket remark is the first row's. The total sums rramt over all rows, so
                // 12.50 and 8.00 give "20.50".
                contsale.remark = printloglist[0].remark;
                contsale.sumamt = printloglist.Sum(c => c.rramt).ToString("f2");
            }

            // contpay stays empty. The false flag and tmpPrinterParam are passed through to the
            // template filler as they are.
            ticketlist = ibll.GetPrintModelDetailList(null, printmodeltype,
                prnmodelname, prnname, pagewidth, conthead,
                 contshop, contsale, contpay, false, tmpPrinterParam);
            return ticketlist;
        }


        /// <summary>
        /// 销售--查询厨打列表
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public List<t_sale_cook_tmpDto> QuerySaleCookList(string saleid)
        {
            // Filters by the SPID and SID held in CommBusiness as well as by saleid, so rows of
            // another SPID or SID with the same saleid are not returned. Returns null only when
            // the query itself returns null.
            var list = DbHelper.DbContext.From<t_sale_cook_tmp>().Where(c => c.spid == CommBusiness.SPID && c.sid == CommBusiness.SID && c.saleid == saleid).Select();

            if (list != null)
            {
                return DtoMapper.Convert<List<t_sale_cook_tmp>, List<t_sale_cook_tmpDto>>(list);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 分解数据
        /// </summary>
        /// <param name="printer"></param>
        /// <param name="printLogList"></param>
        /// <returns></returns>
        public List<print_send_infoDto> GetSendList(t_printer_kitchen_setDto printer, List<t_print_logDto> printLogList)
        {
            // Splits one printer's pending rows into send entries, each with its rendered tickets
            // and copy count. Any exception inside the try ends the split and returns the entries
            // built so far.
            List<print_send_infoDto> sendlist = new List<print_send_infoDto>();
            try
            {
                int printmodeltype = (int)EnumPrintModelType.Print_Yj;//打印模块类型
                int printProdStatus = (int)EnumIndentStatus.IndentX; //打印功能类型标记变量
                PrinterParam prnpara = new PrinterParam();
                PrnSendModel sendmodel = new PrnSendModel();
                // Character widths: 58 gives 32, 76 gives 40, 80 gives 42, and anything else, 110
                // included, gives 32. The value becomes PrnWordWidth in the parameters passed to
                // MakeCDDTicket.
                int ipagewidth = 42;

                if (printer != null)
                {
                    //计算打印模块字符长度

                    switch (printer.width)
                    {
                        case 58:
                            ipagewidth = 32;
                            break;
                        case 76:
                            ipagewidth = 40;
                            break;
                        case 80:
                            ipagewidth = 42;
                            break;
                        default:
                            ipagewidth = 32;
                            break;
                    }

                    // Port settings by interface. Network printers are reached through the
                    // printer's ip at the Port_9100 value. COM and LPT_USB use comno as the port,
                    // and LPT2 is the only interface given the PrintDev_Win driver value.
                    switch (printer.printflag)
                    {
                        case (int)EnumPrintInterface.LPT1:
                            prnpara.PrnPortType = EnumPrintInterface.LPT1.ToString();
                            prnpara.PrnDrvByUSB = ((int)PrintDev.PrintDev_WinCom).ToString();
                            break;
                        case (int)EnumPrintInterface.LPT2:
                            prnpara.PrnPortType = EnumPrintInterface.LPT2.ToString();
                            prnpara.PrnDrvByUSB = ((int)PrintDev.PrintDev_Win).ToString();
                            break;
                        case (int)EnumPrintInterface.COM:
                            prnpara.PrnPortType = EnumPrintInterface.COM.ToString();
                            prnpara.PrnPort = printer.comno;
                            prnpara.PrnDrvByUSB = ((int)PrintDev.PrintDev_WinCom).ToString();
                            break;
                        case (int)EnumPrintInterface.LPT_USB:
                            prnpara.PrnPortType = EnumPrintInterface.LPT_USB.ToString();
                            prnpara.PrnPort = printer.comno;
                            prnpara.PrnDrvByUSB = ((int)PrintDev.PrintDev_WinCom).ToString();
                            break;
                        case (int)EnumPrintInterface.Network:
                            prnpara.PrnPortType = EnumPrintInterface.Network.ToString();
                            prnpara.PrnIPAddress = printer.ip;
                            prnpara.PrnPort = ((int)PrintIpProt.Port_9100).ToString();
                            prnpara.PrnDrvByUSB = ((int)PrintDev.PrintDev_WinCom).ToString();
                            break;
                    }
                    prnpara.PrnName = printer.divername;
                    prnpara.PrnWordWidth = ipagewidth.ToString();
                    prnpara.PrnBaud = printer.baudname;
                    // One copy is the default; the template-type switch below replaces it with the
                    // printer's configured count.
                    sendmodel.PrnTicketNums = 1;
                }


                // PbdPrint style: every row becomes its own entry, with a ticket built from that
                // row alone.
                if (printer.printstyle == (int)PrintStyle.PbdPrint)
                {
                    foreach (var g in printLogList)
                    {
                        print_send_infoDto sendinfo = new print_send_infoDto();
                        sendinfo.PrintLogList = new List<t_print_logDto>();
                        sendinfo.PrintLogList.Add(g);
                        sendinfo.Printer = printer;
                        List<t_print_logDto> garray = new List<t_print_logDto>();
                        garray.Add(g);
                        sendinfo.PrnTicketInfoList = new List<PrnTicketInfo>();
                        // printer.width is passed as ipagewidth, so MakeCDDTicket chooses its
                        // columns by matching the raw width against EnumTicketWidth.
                        sendinfo.PrnTicketInfoList = MakeCDDTicket(garray, printer.width, printer, prnpara);

                        if (garray != null && garray.Count() > 0)
                        {
                            printProdStatus = garray[0].prodchgflag;

                            // Maps the row's status to a template type in the same way as
                            // MakeCDDTicket. A status outside these six gives Print_Yj.
                            printmodeltype = (int)EnumPrintModelType.Print_Yj;
                            switch (printProdStatus)
                            {
                                case (int)EnumIndentStatus.IndentX:
                                    printmodeltype = (int)EnumPrintModelType.Print_Cp;
                                    break;
                                case (int)EnumIndentStatus.IndentT:
                                    printmodeltype = (int)EnumPrintModelType.Print_Tc;
                                    break;
                                case (int)EnumIndentStatus.Urge:
                                    printmodeltype = (int)EnumPrintModelType.Print_Cc;
                                    break;
                                case (int)EnumIndentStatus.Call:
                                    printmodeltype = (int)EnumPrintModelType.Print_Qc;
                                    break;
                                case (int)EnumIndentStatus.IndentHang:
                                    printmodeltype = (int)EnumPrintModelType.Print_Gq;
                                    break;
                                case (int)EnumIndentStatus.IndentSend:
                                    printmodeltype = (int)EnumPrintModelType.Print_ZT;
                                    break;

                            }

                            // The copy count comes from the printer's setting for that template
                            // type.
                            switch (printmodeltype)
                            {
                                case (int)EnumPrintModelType.Print_Yj:
                                    sendmodel.PrnTicketNums = printer.yjorder;
                                    break;
                                case (int)EnumPrintModelType.Print_Jz:
                                    sendmodel.PrnTicketNums = printer.jzorder;
                                    break;
                                case (int)EnumPrintModelType.Print_Cp:
                                    sendmodel.PrnTicketNums = printer.cporder;
                                    break;
                                case (int)EnumPrintModelType.Print_Tc:
                                    sendmodel.PrnTicketNums = printer.tcorder;
                                    break;
                                case (int)EnumPrintModelType.Print_Cc:
                                    sendmodel.PrnTicketNums = printer.ccorder;
                                    break;
                                case (int)EnumPrintModelType.Print_Gq:
                                    sendmodel.PrnTicketNums = printer.gqorder;
                                    break;
                                case (int)EnumPrintModelType.Print_Qc:
                                    sendmodel.PrnTicketNums = printer.qcorder;
                                    break;
                                case (int)EnumPrintModelType.Print_Ydu:
                                    sendmodel.PrnTicketNums = printer.ydaorder;
                                    break;
                                case (int)EnumPrintModelType.Print_CZAN:
                                    sendmodel.PrnTicketNums = printer.czorder;
                                    break;
                                case (int)EnumPrintModelType.Print_JBAN:
                                    sendmodel.PrnTicketNums = printer.jborder;
                                    break;
                                case (int)EnumPrintModelType.Print_YD:
                                    sendmodel.PrnTicketNums = printer.ydorder;
                                    break;
                                case (int)EnumPrintModelType.Print_JC:
                                    sendmodel.PrnTicketNums = printer.jcorder;
                                    break;
                                case (int)EnumPrintModelType.Print_YAJ:
                                    sendmodel.PrnTicketNums = printer.yajorder;
                                    break;
                                case (int)EnumPrintModelType.Print_BT:
                                    sendmodel.PrnTicketNums = printer.btorder;
                                    break;
                                case (int)EnumPrintModelType.Print_KD:
                                    sendmodel.PrnTicketNums = printer.kdorder;
                                    break;
                                case (int)EnumPrintModelType.Print_ZT:
                                    sendmodel.PrnTicketNums = printer.ztorder;
                                    break;

                            }

                            sendinfo.PrintNums = sendmodel.PrnTicketNums;
                            // A deep clone is stored for this style; the grouped style below adds
                            // the entry object itself.
                            sendlist.Add(sendinfo.DeepClone());

                        }
                    }
                }
                else
                {

                    // Other styles: rows that share saleid and masteronlyid form one entry and one
                    // ticket. Example: three first-pass rows with the same saleid from one scheme
                    // in one SavePrintLog call share both keys and print on one ticket. A second
                    // submission gets a new batch id and a new ticket.
                    var newgp = printLogList.GroupBy(p => new { p.saleid, p.masteronlyid }).Select(g => g.First()).ToList();

                    if (newgp != null)
                    {
                        foreach (var g in newgp)
                        {
                            var filterLogList = printLogList.FindAll(c => c.saleid == g.saleid && c.masteronlyid == g.masteronlyid);
                            if (filterLogList != null && filterLogList.Count > 0)
                            {
                                print_send_infoDto sendinfo = new print_send_infoDto();
                                sendinfo.PrintLogList = new List<t_print_logDto>();
                                // Filtering filterLogList by saleid again yields the same rows, so
                                // PrintLogList and the ticket cover the same rows.
                                sendinfo.PrintLogList = filterLogList.FindAll(c => c.saleid == g.saleid);
                                sendinfo.Printer = printer;
                                sendinfo.PrnTicketInfoList = new List<PrnTicketInfo>();
                                sendinfo.PrnTicketInfoList = MakeCDDTicket(filterLogList, printer.width, printer, prnpara);

                                if (filterLogList != null && filterLogList.Count() > 0)
                                {
                                    // Status, template type and copy count are taken from the
                                    // first row of the group.
                                    printProdStatus = filterLogList[0].prodchgflag;

                                    printmodeltype = (int)EnumPrintModelType.Print_Yj;
                                    switch (printProdStatus)
                                    {
                                        case (int)EnumIndentStatus.IndentX:
                                            printmodeltype = (int)EnumPrintModelType.Print_Cp;
                                            break;
                                        case (int)EnumIndentStatus.IndentT:
                                            printmodeltype = (int)EnumPrintModelType.Print_Tc;
                                            break;
                                        case (int)EnumIndentStatus.Urge:
                                            printmodeltype = (int)EnumPrintModelType.Print_Cc;
                                            break;
                                        case (int)EnumIndentStatus.Call:
                                            printmodeltype = (int)EnumPrintModelType.Print_Qc;
                                            break;
                                        case (int)EnumIndentStatus.IndentHang:
                                            printmodeltype = (int)EnumPrintModelType.Print_Gq;
                                            break;
                                        case (int)EnumIndentStatus.IndentSend:
                                            printmodeltype = (int)EnumPrintModelType.Print_ZT;
                                            break;

                                    }

                                    switch (printmodeltype)
                                    {
                                        case (int)EnumPrintModelType.Print_Yj:
                                            sendmodel.PrnTicketNums = printer.yjorder;
                                            break;
                                        case (int)EnumPrintModelType.Print_Jz:
                                            sendmodel.PrnTicketNums = printer.jzorder;
                                            break;
                                        case (int)EnumPrintModelType.Print_Cp:
                                            sendmodel.PrnTicketNums = printer.cporder;
                                            break;
                                        case (int)EnumPrintModelType.Print_Tc:
                                            sendmodel.PrnTicketNums = printer.tcorder;
                                            break;
                                        case (int)EnumPrintModelType.Print_Cc:
                                            sendmodel.PrnTicketNums = printer.ccorder;
                                            break;
                                        case (int)EnumPrintModelType.Print_Gq:
                                            sendmodel.PrnTicketNums = printer.gqorder;
                                            break;
                                        case (int)EnumPrintModelType.Print_Qc:
                                            sendmodel.PrnTicketNums = printer.qcorder;
                                            break;
                                        case (int)EnumPrintModelType.Print_Ydu:
                                            sendmodel.PrnTicketNums = printer.ydaorder;
                                            break;
                                        case (int)EnumPrintModelType.Print_CZAN:
                                            sendmodel.PrnTicketNums = printer.czorder;
                                            break;
                                        case (int)EnumPrintModelType.Print_JBAN:
                                            sendmodel.PrnTicketNums = printer.jborder;
                                            break;
                                        case (int)EnumPrintModelType.Print_YD:
                                            sendmodel.PrnTicketNums = printer.ydorder;
                                            break;
                                        case (int)EnumPrintModelType.Print_JC:
                                            sendmodel.PrnTicketNums = printer.jcorder;
                                            break;
                                        case (int)EnumPrintModelType.Print_YAJ:
                                            sendmodel.PrnTicketNums = printer.yajorder;
                                            break;
                                        case (int)EnumPrintModelType.Print_BT:
                                            sendmodel.PrnTicketNums = printer.btorder;
                                            break;
                                        case (int)EnumPrintModelType.Print_KD:
                                            sendmodel.PrnTicketNums = printer.kdorder;
                                            break;
                                        case (int)EnumPrintModelType.Print_ZT:
                                            sendmodel.PrnTicketNums = printer.ztorder;
                                            break;

                                    }

                                    sendinfo.PrintNums = sendmodel.PrnTicketNums;
                                    sendlist.Add(sendinfo);


                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SeviceLayer.Log4NetService.NotesToFile("拆分打印数据异常:" + e.Message);
            }
            return sendlist;
        }

        /// <summary>
        /// Endless polling loop for one physical printer, run on its own thread. Each pass visits
        /// every scheme of the printer, then sleeps before the next pass.
        /// </summary>
        public void PrintByCPrinter(cprinterinfoDto CPrinter)
        {

            // Rows whose timeout is above logtime are expired instead of printed. SecToCheck sets
            // the pause between passes.
            int logtime = 120;//查找打印任务的时间2分钟查询一次
            float SecToCheck = 0.5F;//0.5秒查询一次
            if (SecToCheck <= 0)
            {
                SecToCheck = 0.5F;
            }
            // 0.5 seconds × 1000 gives a 500 ms pause between passes.
            int haspickTime = (int)(SecToCheck * 1000);
            while (true)
            {
                foreach (var d in CPrinter.printSolutionsList)
                {

                    // Rows are fetched by SID and by the scheme's dishid, then narrowed to this
                    // printer's code, so rows for other printers that share a dishid are left for
                    // their own threads.
                    var LogList = ibll.GetPrintLogListByID(CommBusiness.GetSID(), d.dishid);
                    if (LogList.Count > 0)
                    {
                        // Rows whose timeout is above 120 are marked timed out in one update and
                        // never printed. Rows at or below 120 are printed, so timeout 121 is
                        // expired and 120 is still printed.
                        var oLogList = LogList.FindAll(c => c.timeout > logtime && c.printercode == CPrinter.code); //2分钟时间可调

                        if (oLogList != null && oLogList.Count > 0)
                        {
                            ClearPastDatePrintTask(oLogList);
                        }





                        List<t_print_logDto> printlogList = LogList.FindAll(c => c.timeout <= logtime && c.printercode == CPrinter.code);  //2分钟时间可调

                        if (printlogList != null && printlogList.Count > 0)
                        {
                            Log4NetService.NotesToFile("打印方案:" + d.name + "|" + d.id + "|待打印任务数:" + printlogList.Count + "|");

                            foreach (var log in printlogList)
                            {
                                Log4NetService.NotesToFile("打印方案:" + d.name + "|" +
                                          d.code + "|" + log.billno + "||" + log.saleid + "||" + log.onlyid + "||" +
                                          log.productname + "|数量：" + log.qty + "|台号" + log.tablecode + "," + log.status + "|" + log.id);
                            }

                            var datanum = printlogList.Count;//列表总数
                            if (datanum > 0)//查询的列表的数量必须大于0时才进行循环查找打印机
                            {
                                // Sets printway on the in-memory settings row each time a pass
                                // finds work; the database row is not touched here.
                                d.printway = 2;

                                string sendStr = "";
                                List<print_send_infoDto> sendlist = GetSendList(d, printlogList);


                                if (sendlist != null)
                                {
                                    foreach (print_send_infoDto p in sendlist)
                                    {
                                        byte[] content = p.PrintBytes;
                                        if (content != null)
                                        {
                                            foreach (var i in content)
                                            {
                                                sendStr = sendStr + i.ToString("X2") + " ";
                                            }
                                        }

                                    }
                                }

                                string jsonDish = Newtonsoft.Json.JsonConvert.SerializeObject(sendlist);

                                // With no entries the scheme is skipped and its rows stay pending.
                                // They are tried again on the next pass until their timeout passes
                                // 120.
                                if (sendlist.Count <= 0)
                                {
                                    SeviceLayer.Log4NetService.NotesToFile("打印方案:" + d.name + "|" + d.id + "|未拆分数据");
                                    continue;
                                }

                                var index = 0;

                                var sendNumber = sendlist.Count();


                                // Entries are printed one after another. The status starts as
                                // Exception, so a thrown error or an entry without rows counts as
                                // failed.
                                foreach (var sp in sendlist)
                                {
                                    EnumPrinterStatus prnret = EnumPrinterStatus.Exception;
                                    index++;
                                    try
                                    {
                                        if (sp.PrintLogList != null && sp.PrintLogList.Count() > 0)
                                        {
                                            // Passes the first row's prodchgflag and prnretflag,
                                            // which PrintHandle uses to decide whether a return
                                            // row is sent at all.
                                            prnret = PrintHandle(sp.PrnTicketInfoList, sp.Printer,
                                                sp.PrintLogList[0].prodchgflag, sp.PrintNums, 1, sp.PrintLogList[0].prnretflag);
                                        }
                                    }
                                    catch (Exception e)
                                    {

                                        SeviceLayer.Log4NetService.NotesToFile("打印异常:" + e.Message);
                                    }

                                    // Only a Normal result records the rows as done. Failed rows
                                    // stay pending and are retried on later passes until they
                                    // expire.
                                    if (prnret == EnumPrinterStatus.Normal)
                                    {
                                        //日志记录
                                        string allname = "";


                                        string[] nanearray = { sp.PrintLogList[0].id.ToString(), ":", sp.PrintLogList[0].billno, "，任务菜品:", sp.PrintLogList[0].productname };
                                        allname = string.Concat(nanearray);
                                        SeviceLayer.Log4NetService.NotesToFile("打印机:" + sp.Printer.name + "成功,记录打印日志" + allname + "■■■■■■■■■■■■■■■■■■■■■");
                                        SavePrintSuccessLog(sp.PrintLogList);

                                        // Marking the rows done here is what stops later passes
                                        // from fetching and printing them again.
                                        ibll.UpdatePrintLogStatus(sp.PrintLogList);
                                    }

                                    ChangePrinterStatus(prnret, d);

                                    // Waits one second between entries but not after the last one.
                                    // Example: three entries add two seconds before the next
                                    // scheme is polled.
                                    if (index != sendNumber)
                                    {
                                        Thread.Sleep(1000);
                                    }
                                }
                            }
                        }
                    }
                }


                // Pauses 500 ms after visiting every scheme, so a printer with many schemes polls
                // each of them less often.
                Thread.Sleep(haspickTime);
            }
        }

        private void SavePrintSuccessLog(List<t_print_logDto> loglist)
        {
            // Several printer threads append here, so the list is only changed under lockobj1, the
            // same lock that CheckIsSuccess reads under.
            lock (lockobj1)
            {
                SuccessLogList.AddRange(loglist);
            }
        }

        /// <summary>
        /// Sends rendered tickets to one printer and reduces the outcome to Normal or Exception.
        /// Empty input or a null printer count as Normal, so PrintByCPrinter marks those rows as
        /// printed.
        /// </summary>
        public EnumPrinterStatus PrintHandle(List<PrnTicketInfo> prninfolist, t_printer_kitchen_setDto printerinfo,
         int prnrepflag, int printnums = 1, int prndishflag = (int)(EnumPrintDishFlag.Normal), int prnretdishflag = 1)
        {
            if (prninfolist == null || prninfolist.Count <= 0)
            {
                return EnumPrinterStatus.Normal;
            }

            if (printerinfo == null)
            {
                return EnumPrinterStatus.Normal;
            }

            // Sets a shared default for ReturnDishPrintFlag when it is blank; this method does not
            // read the value afterwards.
            if (string.IsNullOrWhiteSpace(CommBusiness.ReturnDishPrintFlag))
            {
                CommBusiness.ReturnDishPrintFlag = Constants.Status_Off;
            }


            // A BackCai status is sent only when prnretdishflag equals ReturnDish. Otherwise the
            // method returns Normal without sending anything, and the caller still marks the rows
            // done.
            if (prnrepflag == (int)EnumReportFormsType.BackCai && prnretdishflag != (int)EnumPrintDishFlag.ReturnDish)
            {
                return EnumPrinterStatus.Normal;
            }

            PrinterParam prnpara = new PrinterParam();
            PrnSendModel sendmodel = new PrnSendModel();
            // Same port mapping as GetSendList, except that no driver value is set here for COM,
            // LPT_USB and Network.
            switch (printerinfo.printflag)
            {


                case (int)EnumPrintInterface.LPT1:
                    prnpara.PrnPortType = EnumPrintInterface.LPT1.ToString();
                    prnpara.PrnDrvByUSB = ((int)PrintDev.PrintDev_WinCom).ToString();
                    break;
                case (int)EnumPrintInterface.LPT2:
                    prnpara.PrnPortType = EnumPrintInterface.LPT2.ToString();
                    prnpara.PrnDrvByUSB = ((int)PrintDev.PrintDev_Win).ToString();
                    break;
                case (int)EnumPrintInterface.COM:
                    prnpara.PrnPortType = EnumPrintInterface.COM.ToString();
                    prnpara.PrnPort = printerinfo.comno;
                    break;
                case (int)EnumPrintInterface.LPT_USB:
                    prnpara.PrnPortType = EnumPrintInterface.LPT_USB.ToString();
                    prnpara.PrnPort = printerinfo.comno;
                    break;
                case (int)EnumPrintInterface.Network:
                    prnpara.PrnPortType = EnumPrintInterface.Network.ToString();
                    prnpara.PrnIPAddress = printerinfo.ip;
                    prnpara.PrnPort = ((int)PrintIpProt.Port_9100).ToString();
                    break;
            }
            prnpara.PrnName = printerinfo.divername;
            prnpara.PrnWordWidth = (printerinfo.width == 76 ? 40 : printerinfo.width == 80 ? 42 : 32).ToString();
            prnpara.PrnBaud = printerinfo.baudname;
            sendmodel.PrnTicketNums = 1;
            // The fm settings are copied from the printer row unchanged for the send call.
            prnpara.fmflag = printerinfo.fmflag;
            prnpara.fmcount = printerinfo.fmcount;
            prnpara.fmtime = printerinfo.fmtime;

            // Only NetError from AllPrnContent counts as a failure; every other status is reported
            // as Normal. printnums sets the number of copies, and prndishflag is passed through.
            if (ibll.AllPrnContent(prninfolist, prnpara, sendmodel, printnums, prndishflag) == EnumPrinterStatus.NetError)
            {
                return EnumPrinterStatus.Exception;
            }
            return EnumPrinterStatus.Normal;
        }

        /// <summary>
        /// Returns true only when every row's id is in SuccessLogList, and an empty list gives
        /// true. Each id is found by a linear scan under lockobj1.
        /// </summary>
        private bool CheckIsSuccess(List<t_print_logDto> loglist)
        {
            lock (lockobj1)
            {
                foreach (var c in loglist)
                {
                    var t = SuccessLogList.FirstOrDefault(e => e.id == c.id);
                    if (t == null)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }

}
