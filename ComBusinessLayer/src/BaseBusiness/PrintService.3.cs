/*
 * Drives kitchen ticket printing. InitThreadByPrinter loads the kitchen print setups, keeps the
 * active ones and groups them by the physical printer they point to. It then starts one background
 * polling thread per group. Each thread fetches that printer's pending log entries, passes them to
 * UpdatePrintLogTimeOut, renders them with GetPrintText and prints them, splitting tag or eating
 * entries into their own tickets when a batch mixes them. On a failed print it sends a status
 * packet built from CallGlobalConfigService.SendList entries that appeared during the attempt,
 * then falls into a catch path that records a printer status and marks the batch. PrinterList,
 * PrinterALLList and SuccessLogList are shared with those threads, and ReturnList drains the
 * member SendList under a lock.
 */
using Models.DtoModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using ComBusinessLayer.IBaseBusiness;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Management;
using ICSharpCode.SharpZipLib.Zip;
using System.Drawing.Printing;
using System.Text;
using System.Threading;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Speech;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrintService : IPrintService
    {
        /// <summary>
        /// Returns a five-digit number from 10000 to 99998, since the upper bound of Random.Next is
        /// exclusive.
        /// </summary>
        public int GenRandomID()
        {
            //利用Guid获取一个唯一的种子 
            Random rd = new Random(Guid.NewGuid().GetHashCode());

            // Seeding from a fresh Guid hash makes two Random instances created within the same
            // clock tick draw different values, which the default time-based seed would not do.
            return rd.Next(10000, 99999);
        }

        private void UpdatePrinterStauts(EnumPrinterStatus status, t_printer_kitchen_setDto model)
        {
        }

        /// <summary>
        /// Must run before printing starts. It replaces the shared lists with new ones, so any
        /// thread still holding the old lists keeps working on those.
        /// </summary>
        public void InitThreadByPrinter()
        {
            PrinterList = new List<t_printer_kitchen_setDto>();
            SuccessLogList = new List<t_print_logDto>();
            PrinterALLList = new List<t_printer_kitchen_setDto>();

            // The lists created just above for PrinterALLList are replaced here by whatever
            // pMWUL7QNih5.GetPrinterKitchenList returns.
            PrinterALLList = pMWUL7QNih5.GetPrinterKitchenList();

            // With no setups configured, no printer thread is started at all.
            if (PrinterALLList.Count <= 0)
            {
                return;
            }

            StringBuilder builderPrinterMsg = new StringBuilder();

            // One entry per distinct physical printer. Several setups sharing the same port type,
            // ip, comno and divername collapse into one entry and later into one thread.
            List<cprinterinfoDto> printerInfoList = new List<cprinterinfoDto>();
            //判断打印机是否能接受通过连通性校验
            foreach (var printSolution in PrinterALLList)
            {
                // A setup counts only when stopflag is nonzero, printflag is neither 4 nor 5 and
                // code is not blank. Setups failing this go into no group and are left out of
                // PrinterList.
                if (printSolution.stopflag != 0 && printSolution.printflag != 4 && printSolution.printflag != 5 && !String.IsNullOrWhiteSpace(printSolution.code))
                {

                    cprinterinfoDto existPrinterInfo = null;

                    // Grouping key is port type plus ip, comno and divername, all four compared
                    // exactly. For example, two setups on the same ip and comno but with different
                    // divername values get separate threads.
                    existPrinterInfo = printerInfoList.FirstOrDefault(printerinfo => printerinfo.PrinterPortType == Convert.ToInt32(printSolution.printflag) &&
                                                     printerinfo.IP == printSolution.ip &&
                                                     printerinfo.Port == printSolution.comno &&
                                                     printerinfo.sPrinterName == printSolution.divername);

                    if (existPrinterInfo == null)
                    {
                        // The first setup seen for a printer supplies the group's code and dishid.
                        // Later setups that join the group leave both unchanged.
                        existPrinterInfo = new cprinterinfoDto();
                        existPrinterInfo.PrinterPortType = Convert.ToInt32(printSolution.printflag);
                        existPrinterInfo.IP = printSolution.ip;
                        existPrinterInfo.Port = printSolution.comno;
                        existPrinterInfo.sPrinterName = printSolution.divername;
                        existPrinterInfo.code = printSolution.code;
                        existPrinterInfo.dishid = printSolution.dishid;
                        existPrinterInfo.printSolutionsList = new List<t_printer_kitchen_setDto>();
                        existPrinterInfo.printSolutionsList.Add(printSolution);

                        // 检查网络
                        if (printSolution.printflag == 7)
                        {
                            // Reachability is checked only once per group, for the setup that
                            // created it. Any exception from the check is swallowed, so one
                            // unreachable printer does not stop the other groups from being set
                            // up.
                            try
                            {
                                if (!NetService.TestNetConnectity(printSolution.ip))
                                {
                                    builderPrinterMsg.Append(printSolution.ip + "连接异常" + "，");
                                    UpdatePrinterStauts(EnumPrinterStatus.NetError, printSolution);
                                }
                            }
                            catch
                            {

                            }
                        }
                        else
                        {
                            UpdatePrinterStauts(EnumPrinterStatus.Normal, printSolution);
                        }

                        printerInfoList.Add(existPrinterInfo);
                    }
                    else
                    {
                        // Within a group a setup code is kept only once. A second setup with the
                        // same code is still added to PrinterList below but not to the group.
                        if (existPrinterInfo.printSolutionsList.Where(x => x.code == printSolution.code).Count() <= 0)
                        {
                            existPrinterInfo.printSolutionsList.Add(printSolution);
                        }
                    }
                    // PrinterList receives every setup that passed the filter, including ones
                    // merged into an existing group or skipped as duplicate codes.
                    PrinterList.Add(printSolution);

                }
            }
            //开启打印线程
            foreach (var printerinfo in printerInfoList)
            {
                // Every group's code comes from a setup that passed the blank-code filter, so each
                // group built above gets a thread.
                if (!String.IsNullOrWhiteSpace(printerinfo.code))
                {
                    // The lambda captures printerinfo. Since C# 5 each foreach iteration has its
                    // own variable, so every thread sees only its own group.
                    Thread thrdPrint = new Thread(() =>
                    {
                        // The loop runs while CallGlobalConfigService.ThreadFlag stays true.
                        // Clearing that flag lets each thread leave after its current cycle.
                        while (CallGlobalConfigService.ThreadFlag)
                        {
                            // When this port type is not in PrinterPortTypeList the thread does no
                            // work that cycle and only sleeps the two seconds at the bottom before
                            // checking again.
                            if (CallGlobalConfigService.PrinterPortTypeList.Contains(printerinfo.PrinterPortType))
                            {
                                try
                                {
                                    // Pending entries are fetched by the group's port type and
                                    // code, so setups merged into the group under other codes are
                                    // not queried here.
                                    List<t_print_logDto> printlog = PrintLogService.GetPrintLog(printerinfo.PrinterPortType, printerinfo.code);

                                    // Every fetched entry is marked through UpdatePrintLogTimeOut
                                    // before the dishid filter below, so this also covers entries
                                    // that this thread will not print.
                                    UpdatePrintLogTimeOut(printlog);

                                    // Only entries whose dishid is the text "0" are printed. For
                                    // example, of entries with dishid "0", "12" and "0", two stay
                                    // in the batch.
                                    printlog = printlog.Where(x => x.dishid == 0.ToString()).ToList();

                                    if (printlog.Count <= 0)
                                    {
                                        Thread.Sleep(1000);
                                        // The continue skips the two-second sleep at the end of
                                        // the loop, so an idle printer is polled about once per
                                        // second.
                                        continue;
                                    }

                                    Thread.Sleep(5000);

                                    List<print_send_infoDto> sendlistbefore = new List<print_send_infoDto>();
                                    // sendlistbefore is a separate list filled by AddRange,
                                    // holding the SendList entries present before printing. The
                                    // failure path compares against it to pick out entries added
                                    // during this attempt.
                                    sendlistbefore.AddRange(CallGlobalConfigService.SendList);

                                    // The group's own setup is always found here, because the
                                    // setup that created the group has the group's code.
                                    string sendinfo = GetPrintText(printerinfo.printSolutionsList.First(x => x.code == printerinfo.code),
                                        printlog);

                                    bool printResult = false;
                                    // sendList holds whatever SendList returns at this moment,
                                    // read after the snapshot above and used only in the failure
                                    // path.
                                    List<print_send_infoDto> sendList = CallGlobalConfigService.SendList;
                                    try
                                    {
                                        // The batch type is decided by its first entry only. If
                                        // the first entry is neither tag nor eating, the whole
                                        // batch prints as one ticket even if later entries are
                                        // tags.
                                        if (printlog.First().istag == false && printlog.First().iseating == false)
                                        {
                                            printResult = PrintHelper.PrintFormat(sendinfo, printerinfo.PrinterPortType);
                                        }
                                        else if (printlog.First().istag)
                                        {
                                            // Mixed batches print twice, non-tag entries first and
                                            // tag entries second. For example, with three entries
                                            // of which one is non-tag, a one-line ticket is
                                            // followed by a two-line ticket.
                                            if (printlog.Where(p => p.istag).ToList().Count == printlog.ToList().Count)
                                            {
                                                printResult = PrintHelper.PrintFormat(sendinfo, printerinfo.PrinterPortType);
                                            }
                                            else
                                            {
                                                var printlogNotag = printlog.Where(p => p.istag == false).ToList();
                                                if (printlogNotag.Count > 0)
                                                {
                                                    var sendinfoNotag = GetPrintText(printerinfo.printSolutionsList.First(x => x.code == printerinfo.code),
                                                       printlogNotag);

                                                    printResult = PrintHelper.PrintFormat(sendinfoNotag, printerinfo.PrinterPortType);
                                                }

                                                var printlogTag = printlog.Where(p => p.istag).ToList();
                                                if (printlogTag.Count > 0)
                                                {
                                                    var sendinfoTag = GetPrintText(printerinfo.printSolutionsList.First(x => x.code == printerinfo.code),
                                                       printlogTag);

                                                    // printResult combines both tickets, so for a mixed
                                                    // batch it is true only when both print.
                                                    printResult = PrintHelper.PrintFormat(sendinfoTag, printerinfo.PrinterPortType) && printResult;
                                                }
                                            }
                                        }
                                        else if (printlog.First().iseating)
                                        {
                                            // Same split as for tags, keyed on iseating.
                                            // Non-eating entries print first and eating entries
                                            // second, and printResult is true only when both print.
                                            if (printlog.Where(p => p.iseating).ToList().Count == printlog.ToList().Count)
                                            {
                                                printResult = PrintHelper.PrintFormat(sendinfo, printerinfo.PrinterPortType);
                                            }
                                            else
                                            {
                                                var printlogNotag = printlog.Where(p => p.iseating == false).ToList();
                                                if (printlogNotag.Count > 0)
                                                {
                                                    var sendinfoNotag = GetPrintText(printerinfo.printSolutionsList.First(x => x.code == printerinfo.code),
                                                       printlogNotag);

                                                    printResult = PrintHelper.PrintFormat(sendinfoNotag, printerinfo.PrinterPortType);
                                                }

                                                var printlogTag = printlog.Where(p => p.iseating).ToList();
                                                if (printlogTag.Count > 0)
                                                {
                                                    var sendinfoTag = GetPrintText(printerinfo.printSolutionsList.First(x => x.code == printerinfo.code),
                                                       printlogTag);

                                                    printResult = PrintHelper.PrintFormat(sendinfoTag, printerinfo.PrinterPortType) && printResult;
                                                }
                                            }
                                        }

                                        // On success the whole filtered batch is appended to
                                        // SuccessLogList, which is shared by all printer threads.
                                        if (printResult)
                                        {
                                            var successList = SuccessLogList;
                                            lock (successList)
                                            {
                                                successList.AddRange(printlog);
                                            }

                                            UpdatePrinterStauts(EnumPrinterStatus.Normal, printerinfo.printSolutionsList.First(x => x.code == printerinfo.code));
                                        }
                                        else
                                        {
                                            // When sendList is null or empty a failed print raises
                                            // nothing here and the loop moves on to its next
                                            // cycle.
                                            if (sendList != null && sendList.Count > 0)
                                            {
                                                List<print_send_infoDto> newSendlist = new List<print_send_infoDto>();

                                                foreach (print_send_infoDto SostatusInfo in sendList)
                                                {
                                                    // An entry counts as new when no snapshot entry has
                                                    // the same id on its first detail. Both lists'
                                                    // detaillist must therefore hold at least one
                                                    // element.
                                                    if (sendlistbefore.Where(p => p.detaillist.First().id == SostatusInfo.detaillist.First().id).ToList().Count == 0)
                                                    {
                                                        newSendlist.Add(SostatusInfo);
                                                    }
                                                }

                                                print_send_infoDto sendinfoStatus = new print_send_infoDto();

                                                // With several new entries their print data are
                                                // merged into one packet. USB printers get dtype 1
                                                // with usbPrintData, network types get dtype 3 with
                                                // netPrintData, and other port types get an empty
                                                // packet.
                                                if (newSendlist.Count() > 1)
                                                {
                                                    if (printerinfo.PrinterPortType == (int)PrintEnum.Usb)
                                                    {
                                                        List<JYUsbPrintService.printData_t> printdata = new List<JYUsbPrintService.printData_t>();
                                                        foreach (print_send_infoDto x in newSendlist)
                                                        {
                                                            foreach (JYUsbPrintService.printData_t y in x.usbPrintData)
                                                            {
                                                                printdata.Add(y);
                                                            }
                                                        }
                                                        sendinfoStatus.dtype = 1;
                                                        sendinfoStatus.usbPrintData = printdata;
                                                    }
                                                    else if (printerinfo.PrinterPortType == (int)PrintEnum.Net
                                                        || printerinfo.PrinterPortType == (int)PrintEnum.NetAndDisplay)
                                                    {
                                                        List<JYNetReturn.printData_t> printdata = new List<JYNetReturn.printData_t>();
                                                        foreach (print_send_infoDto x in newSendlist)
                                                        {
                                                            foreach (JYNetReturn.printData_t y in x.netPrintData)
                                                            {
                                                                printdata.Add(y);
                                                            }
                                                        }
                                                        sendinfoStatus.dtype = 3;
                                                        sendinfoStatus.netPrintData = printdata;
                                                    }
                                                }
                                                else
                                                {
                                                    // With exactly one new entry that entry itself is
                                                    // used as the packet rather than a merged copy.
                                                    sendinfoStatus = newSendlist.FirstOrDefault();
                                                }



                                                //传打印机型号
                                                sendinfoStatus.printflag = printerinfo.PrinterPortType;

                                                // printflag carries the group's port type, and
                                                // djflag is set to 5 before the packet is sent.
                                                sendinfoStatus.djflag = 5;

                                                // The packet goes out twice. bStatus holds the first
                                                // result and bt the second, and both end up in the
                                                // exception message below.
                                                bool bStatus = PrintHelper.PrintFormat(sendinfoStatus, printerinfo.PrinterPortType);
                                                //传打印机型号
                                                sendinfoStatus.printflag = printerinfo.PrinterPortType;

                                                bool bt = PrintHelper.PrintFormat(sendinfoStatus, printerinfo.PrinterPortType);

                                                //加入打印状态校验时间控制开始
                                                Thread.Sleep(500);

                                                // This path always ends in this exception. Control
                                                // then moves to the catch below, which records the
                                                // printer status and marks the batch.
                                                throw new Exception("状态包：" + bt + "," + "实际打印：" + bStatus + "," + "打印机打印出状态异常");
                                            }
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        // This repeats the packet assembly from the failure path,
                                        // and any error in it is swallowed so the status and log
                                        // marking below still run.
                                        try
                                        {
                                            if (sendList != null && sendList.Count > 0)
                                            {
                                                List<print_send_infoDto> newSendlist = new List<print_send_infoDto>();

                                                foreach (print_send_infoDto SostatusInfo in sendList)
                                                {
                                                    if (sendlistbefore.Where(p => p.detaillist.First().id == SostatusInfo.detaillist.First().id).ToList().Count == 0)
                                                    {
                                                        newSendlist.Add(SostatusInfo);
                                                    }
                                                }

                                                print_send_infoDto sendinfoStatus = new print_send_infoDto();

                                                if (newSendlist.Count() > 1)
                                                {
                                                    if (printerinfo.PrinterPortType == (int)PrintEnum.Usb)
                                                    {
                                                        List<JYUsbPrintService.printData_t> printdata = new List<JYUsbPrintService.printData_t>();
                                                        foreach (print_send_infoDto x in newSendlist)
                                                        {
                                                            foreach (JYUsbPrintService.printData_t y in x.usbPrintData)
                                                            {
                                                                printdata.Add(y);
                                                            }
                                                        }
                                                        sendinfoStatus.dtype = 1;
                                                        sendinfoStatus.usbPrintData = printdata;
                                                    }
                                                    else if (printerinfo.PrinterPortType == (int)PrintEnum.Net
                                                        || printerinfo.PrinterPortType == (int)PrintEnum.NetAndDisplay)
                                                    {
                                                        List<JYNetReturn.printData_t> printdata = new List<JYNetReturn.printData_t>();
                                                        foreach (print_send_infoDto x in newSendlist)
                                                        {
                                                            foreach (JYNetReturn.printData_t y in x.netPrintData)
                                                            {
                                                                printdata.Add(y);
                                                            }
                                                        }
                                                        sendinfoStatus.dtype = 3;
                                                        sendinfoStatus.netPrintData = printdata;
                                                    }
                                                }
                                                else
                                                {
                                                    sendinfoStatus = newSendlist.FirstOrDefault();
                                                }

                                                //传打印机型号
                                                sendinfoStatus.printflag = printerinfo.PrinterPortType;
                                            }
                                        }
                                        catch
                                        {
                                        }

                                        // Paper-out is recognised only by an exact match of the
                                        // exception message text. Every other message, including
                                        // the status exception thrown above, records Unkproblem.
                                        if (ex.Message == String.Format("线程打印纸张用完！请检查打印机!"))
                                        {
                                            UpdatePrinterStauts(EnumPrinterStatus.PeperOut, printerinfo.printSolutionsList.First(x => x.code == printerinfo.code));
                                        }
                                        else
                                        {
                                            UpdatePrinterStauts(EnumPrinterStatus.Unkproblem, printerinfo.printSolutionsList.First(x => x.code == printerinfo.code));
                                        }

                                        {
                                            try
                                            {
                                                // Each element is the text of one id from the
                                                // filtered batch. A failure of the following update
                                                // is swallowed so the timeout marking below still
                                                // runs.
                                                string[] actualIDs = printlog.Select(x => string.Join(",", x.id)).ToArray();

                                                pMWUL7QNih5.UpdateprintLogListIsdzByCode(actualIDs, "");

                                            }
                                            catch (Exception moex)
                                            {

                                            }

                                            // The filtered batch ids are joined with commas, for
                                            // example ids 4 and 9 give "4,9", and passed to
                                            // UpdatePrintLogTimeOut.
                                            string[] actualIDString = printlog.Select(x => x.id.ToString()).ToArray();

                                            pMWUL7QNih5.UpdatePrintLogTimeOut(string.Join(",", actualIDString));
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Errors outside the inner print handling, for example from
                                    // GetPrintLog, land here and are written to the log file with
                                    // a timestamp.
                                    Log4NetService.NotesToFile(DateTime.Now.ToString() + "=====打印发生异常线程未知异常==" + ex.Message);

                                    UpdatePrinterStauts(EnumPrinterStatus.Unkproblem, printerinfo.printSolutionsList.First(x => x.code == printerinfo.code));

                                    // The pending entries are fetched again rather than reusing
                                    // the cycle's batch, and all of them, unfiltered by dishid,
                                    // are marked as timed out.
                                    try
                                    {
                                        var logList = PrintLogService.GetPrintLog(printerinfo.PrinterPortType, printerinfo.code);
                                        if (logList != null && logList.Count > 0)
                                        {
                                            pMWUL7QNih5.UpdatePrintLogTimeOut(string.Join(",", logList.Select(x => x.id).ToArray()));
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                            }

                            // This pause separates cycles after a print attempt and also paces
                            // polling while the port type is disabled.
                            Thread.Sleep(2000);
                        }
                    });
                    // Each thread runs in a single-threaded apartment and as a background thread,
                    // so open printer threads do not keep the process alive when it exits.
                    thrdPrint.SetApartmentState(ApartmentState.STA);
                    thrdPrint.IsBackground = true;
                    thrdPrint.Start();
                    Log4NetService.NotesToFile("线程编码:" + printerinfo.code + "开启");
                }
            }
        }

        /// <summary>
        /// Builds one comma-separated id string and makes a single update call. For example, ids 3,
        /// 7 and 8 build "3,7,8," and then trim to "3,7,8". An empty list makes no call.
        /// </summary>
        private void UpdatePrintLogTimeOut(List<t_print_logDto> printlogList)
        {
            if (printlogList.Count <= 0)
            {
                return;
            }

            string printID = "";

            foreach (var log in printlogList)
            {
                printID += log.id.ToString() + ",";
            }

            if (printID.Length > 0)
            {
                printID = printID.TrimEnd(',');
                pMWUL7QNih5.UpdatePrintLogTimeOut(printID);
            }
        }

        /// <summary>
        /// Takes every member SendList entry whose printflag equals leftOrRight and removes them
        /// from SendList, returning the results of DeepClone rather than the removed entries.
        /// </summary>
        private List<print_send_infoDto> ReturnList(int leftOrRight)
        {
            // Holding GufULIEnIfR for both the search and RemoveAll keeps other code that locks
            // the same object from adding or taking entries between the two steps.
            lock (GufULIEnIfR)
            {
                List<print_send_infoDto> templist = SendList.FindAll(item => item.printflag == leftOrRight);

                List<print_send_infoDto> returnlist = new List<print_send_infoDto>();
                foreach (var item in templist)
                {
                    returnlist.Add(item.DeepClone());
                }

                // Entries are removed by the same printflag test used to find them, so each call
                // empties that flag's entries from SendList.
                SendList.RemoveAll(item => item.printflag == leftOrRight);
                return returnlist;
            }
        }

        /// <summary>
        /// Builds only the ticket header from the first entry: table code, bill number and a line
        /// of column captions. Entries beyond the first do not change the text, and an empty list
        /// yields an empty string, which callers still pass to the printer.
        /// </summary>
        public string GetPrintText(t_printer_kitchen_setDto printer, List<t_print_logDto> detaillist)
        {
            if (detaillist.Count <= 0)
            {
                return "";
            }
            // The captions are laid out with these widths through StringExtensions, 20 characters
            // for the left column and 10 for the right.
            int rightWidth = 10;
            int leftWidth = 20;
            StringBuilder returnString = new StringBuilder();
            // Table code and bill number come from detaillist[0] only, so the caller's batch is
            // expected to share one table and bill.
            returnString.Append("桌台号：" + detaillist[0].tablecode + "\r\n");
            returnString.Append("          单号：" + detaillist[0].billno + "\r\n");
            returnString.Append(StringExtensions.SubStringByCharRight("份量", leftWidth, " "));
            returnString.Append(StringExtensions.SubStringByCharLeft("数量", rightWidth, " ") + "\r\n");
            return returnString.ToString();
        }
    }
}
