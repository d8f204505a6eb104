/*
 * Turns pending print-log records into kitchen tickets and sends them, printer setting by printer
 * setting, in an endless polling loop. PrintByCPrinter drives everything: for each setting of the
 * given printer it reads records, hands status -1 records to HandleErrorStatusList, and passes
 * status 3 records to GetSendList. GetSendList builds the connection parameters from the setting,
 * splits the records into groups by printstyle and printtypeorder, renders each group with
 * MakeCDDTicket and picks a copy count from the group's change flag. Each group is then sent
 * through PrintHandle. Successful groups are appended to SuccessLogList under a lock and written
 * back with UpdatePrintLogStatus, and NextPrintView sees every outcome.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using Newtonsoft.Json;
using AutoMapper;
using Models.DtoModels;
using Models.PrintModels;
using Models;
using ComBusinessLayer.IBaseBusiness;
using System.Threading;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 打印服务
    /// </summary>
    public partial class PrintService : IPrintService
    {
        /// <summary>
        /// 获取打印数据
        /// </summary>
        /// <param name="printer"></param>
        /// <param name="printLogList"></param>
        /// <returns></returns>
        public List<print_send_infoDto> GetSendList(t_printer_kitchen_setDto printer, List<t_print_logDto> printLogList)
        {
            // Holds the groups that are returned. The catch at the end only logs, so if an
            // exception stops the method partway, the groups added before it are still returned.
            List<print_send_infoDto> sendlist = new List<print_send_infoDto>();//打印组列表
            try
            {
                // ptype, pflag and aflag are declared once, outside every loop. ptype is reset to
                // 1 before each group, so a group whose first record has a prodchgflag outside
                // 1 to 7 uses 1, which selects yjorder.
                int ptype = 1;//打印类型 默认1
                int pflag = 1; //打印标识
                int aflag = 0; //追加标识
                #region 创建打印
                // printerParam and SendModel are built once per call and shared by every group
                // below. All groups therefore get the same connection settings, and each group's
                // copy count is read from SendModel right after it is set.
                global::Models.PrintModels.PrinterParam printerParam = new PrinterParam();
                PrnSendModel SendModel = new PrnSendModel();
                // Characters per line come from the paper width: 58 gives 32, 76 gives 40, 80
                // gives 42, and any other width falls back to 32. For example, a width of 76
                // stores "40" in PrnWordWidth.
                var txtwidth = 42;//一行显示多少个字符，出纸宽度  默认80
                if (printer != null)
                {

                    switch (printer.width)
                    {
                        case 58: txtwidth = 32;
                            break;
                        case 76: txtwidth = 40;
                            break;
                        case 80: txtwidth = 42;
                            break;
                        default: txtwidth = 32;
                            break;
                    }

                    // printflag selects the connection kind. Cases 3 and 6 also take the port from
                    // comno, and case 7 takes the address from ip. Any other printflag value
                    // leaves the port type, port and driver fields unset and only fills the name,
                    // width and baud below.
                    switch (printer.printflag)
                    {
                        case 1:
                            printerParam.PrnPortType = MelrolixEnterprise2019.word.easyword.strings.ParString.WordReverse(18414);
                            printerParam.PrnDrvByUSB = MelrolixEnterprise2019.word.easyword.strings.ParString.Decode(31755);
                            break;//USB
                        case 2:
                            printerParam.PrnPortType = MelrolixEnterprise2019.word.easyword.strings.ParString.WordReverse(-728682);
                            printerParam.PrnDrvByUSB = MelrolixEnterprise2019.word.easyword.strings.ParString.Decode(10400238); ;
                            break;//并口
                        case 3:
                            printerParam.PrnPortType = MelrolixEnterprise2019.word.easyword.strings.ParString.WordReverse(-712688);
                            printerParam.PrnPort = printer.comno;
                            printerParam.PrnDrvByUSB = MelrolixEnterprise2019.word.easyword.strings.ParString.Decode(18876425);
                            break;//串口
                        case 6:
                            // Uses the same port-type value as case 1, but also sets PrnPort from
                            // comno and passes a different driver value.
                            printerParam.PrnPortType = MelrolixEnterprise2019.word.easyword.strings.ParString.WordReverse(18414);
                            printerParam.PrnPort = printer.comno;
                            printerParam.PrnDrvByUSB = MelrolixEnterprise2019.word.easyword.strings.ParString.Decode(7904718);
                            break;
                        case 7:
                            printerParam.PrnPortType = MelrolixEnterprise2019.word.easyword.strings.ParString.Decode(-1734017);
                            printerParam.PrnIPAddress = printer.ip;
                            printerParam.PrnPort = MelrolixEnterprise2019.word.easyword.strings.ParString.WordReverse(10122);

                            printerParam.PrnDrvByUSB = MelrolixEnterprise2019.word.easyword.strings.ParString.Decode(10400227);
                            break;//网络
                    }
                    printerParam.PrnName = printer.divername;
                    printerParam.PrnWordWidth = txtwidth.ToString();
                    printerParam.PrnBaud = printer.baudname;
                    // Starts the copy count at 1.
                    SendModel.PrnTicketNums = 1;



                }

                #endregion
                #region [分类打印]

                // printstyle 1 produces per-record or per-unit groups, 2 produces one group per
                // bill, and any other value produces one group per onlyid.
                if (printer.printstyle == 1)//分类打印 
                {
                    // printtypeorder 1 gives one group per record, whatever its quantity. Any
                    // other value splits each record into single-unit groups.
                    if (printer.printtypeorder == 1)//按商品分单打印
                    {
                        foreach (var cellprintdata in printLogList)
                        {
                            print_send_infoDto PrnAnalyInfo = new print_send_infoDto();
                            PrnAnalyInfo.PrintLogList = new List<t_print_logDto>();
                            PrnAnalyInfo.PrintLogList.Add(cellprintdata);
                            PrnAnalyInfo.Printer = printer;
                            List<t_print_logDto> tempprintLogList = new List<t_print_logDto>();
                            tempprintLogList.Add(cellprintdata);
                            PrnAnalyInfo.PrnTicketInfoList = new List<PrnTicketInfo>();
                            // MakeCDDTicket gets a one-element list, so each ticket shows exactly
                            // one record.
                            PrnAnalyInfo.PrnTicketInfoList = MakeCDDTicket(tempprintLogList, printer.width, printer, printerParam, false);
                            if (tempprintLogList != null && tempprintLogList.Count() > 0)
                            {
                                // The copy count comes from the change flag through two lookups.
                                // For example, prodchgflag 2 sets ptype 4, and ptype 4 takes
                                // printer.tcorder as the number of copies.
                                pflag = tempprintLogList[0].prodchgflag;
                                aflag = tempprintLogList[0].addflag;
                            }
                            ptype = 1;
                            switch (pflag)
                            {
                                case 1: ptype = 3; break;//添加
                                case 2: ptype = 4; break;//退货
                                case 3: ptype = 5; break;//并单
                                case 4: ptype = 7; break;//拆单
                                case 5: ptype = 6; break;//换菜
                                case 6: ptype = 18; break;//折台
                                case 7: ptype = 21; break;//转菜
                                default:
                                    break;
                            }
                            // Maps ptype to the setting's per-kind copy-count field. The chosen
                            // value goes to PrintNums and is later passed to PrintHandle as the
                            // number of copies.
                            switch (ptype)
                            {
                                case 1:
                                    SendModel.PrnTicketNums = printer.yjorder;
                                    break;
                                case 2:
                                    SendModel.PrnTicketNums = printer.jzorder;
                                    break;
                                case 3:
                                    SendModel.PrnTicketNums = printer.cporder;
                                    break;
                                case 4:
                                    SendModel.PrnTicketNums = printer.tcorder;
                                    break;
                                case 5:
                                    SendModel.PrnTicketNums = printer.ccorder;
                                    break;
                                case 6:
                                    SendModel.PrnTicketNums = printer.gqorder;
                                    break;
                                case 7:
                                    SendModel.PrnTicketNums = printer.qcorder;
                                    break;
                                case 8:
                                    SendModel.PrnTicketNums = printer.ydaorder;
                                    break;
                                case 9:
                                    SendModel.PrnTicketNums = printer.czorder;
                                    break;
                                case 10:
                                    SendModel.PrnTicketNums = printer.jborder;
                                    break;
                                case 11:
                                    SendModel.PrnTicketNums = printer.ydorder;
                                    break;
                                case 12:
                                    SendModel.PrnTicketNums = printer.jcorder;
                                    break;
                                case 13:
                                    SendModel.PrnTicketNums = printer.yajorder;
                                    break;
                                case 14:
                                    SendModel.PrnTicketNums = printer.btorder;
                                    break;
                                case 15:
                                    SendModel.PrnTicketNums = printer.kdorder;
                                    break;
                                case 18:
                                    SendModel.PrnTicketNums = printer.ztorder;
                                    break;
                                case 19:
                                    SendModel.PrnTicketNums = printer.gzorder;
                                    break;
                                case 20:
                                    SendModel.PrnTicketNums = printer.qhorder;
                                    break;
                                case 21:
                                    SendModel.PrnTicketNums = printer.zcorder;
                                    break;
                                default:
                                    break;
                            }

                            PrnAnalyInfo.PrintNums = SendModel.PrnTicketNums;
                            // Only an addflag of exactly 1 marks the ticket as an add-on print;
                            // every other value gives false.
                            PrnAnalyInfo.TicketAddPrint = aflag == 1 ? true : false;
                            sendlist.Add(PrnAnalyInfo.DeepClone());
                        }
                    }
                    else//所有商品合计为一张打印
                    {
                        foreach (var cellprintdata in printLogList)
                        {
                            //此处返回的单数个数要根据打印个数，判断拆分打印
                            var sendNums = 0;
                            // The repeat count is taken before qty is overwritten below, so the
                            // loop still runs the full original count. A fractional quantity is
                            // rounded up, a quantity of 0 yields no groups at all, and a
                            // value above 32767 throws OverflowException, which ends the whole
                            // method through the outer catch.
                            sendNums = Convert.ToInt16(Math.Ceiling(Math.Abs(cellprintdata.qty)));
                            for (var iflg = 0; iflg < sendNums; iflg++)
                            {
                                print_send_infoDto PrnAnalyInfo = new print_send_infoDto();
                                PrnAnalyInfo.PrintLogList = new List<t_print_logDto>();
                                // cellprintdata is the caller's own record, so this rewrite also
                                // changes qty and rramt in printLogList. For example, qty 3 with
                                // rrprice 12 becomes three groups, each holding the same record
                                // with qty 1 and rramt 12. qty -2 gives two groups with qty -1 and
                                // rramt -12. From the second pass on, qty is already ±1, so the
                                // sign test picks the same branch and writes the same values
                                // again.
                                if (cellprintdata.qty > 0)
                                {
                                    cellprintdata.qty = 1;
                                    cellprintdata.rramt = cellprintdata.rrprice;
                                }
                                else
                                {
                                    cellprintdata.qty = -1;
                                    cellprintdata.rramt = 0 - cellprintdata.rrprice;
                                }
                                // Every group made from one record holds that same record object,
                                // not a separate copy per unit.
                                PrnAnalyInfo.PrintLogList.Add(cellprintdata);
                                PrnAnalyInfo.Printer = printer;
                                List<t_print_logDto> tempprintLogList = new List<t_print_logDto>();
                                tempprintLogList.Add(cellprintdata);
                                PrnAnalyInfo.PrnTicketInfoList = new List<PrnTicketInfo>();
                                PrnAnalyInfo.PrnTicketInfoList = MakeCDDTicket(tempprintLogList, printer.width, printer, printerParam, false);
                                if (tempprintLogList != null && tempprintLogList.Count() > 0)
                                {
                                  
                                    // Each group here holds one record, so that record alone
                                    // decides the change flag and the add-on flag.
                                    pflag = tempprintLogList[0].prodchgflag;
                                    aflag = tempprintLogList[0].addflag;
                                }
                                ptype = 1;
                                switch (pflag)
                                {
                                    case 1: ptype = 3; break;//添加
                                    case 2: ptype = 4; break;//退货
                                    case 3: ptype = 5; break;//并单
                                    case 4: ptype = 7; break;//拆单
                                    case 5: ptype = 6; break;//换菜
                                    case 6: ptype = 18; break;//折台
                                    case 7: ptype = 21; break;//转菜
                                    default:
                                        break;
                                }
                                switch (ptype)
                                {
                                    case 1:
                                        SendModel.PrnTicketNums = printer.yjorder;
                                        break;
                                    case 2:
                                        SendModel.PrnTicketNums = printer.jzorder;
                                        break;
                                    case 3:
                                        SendModel.PrnTicketNums = printer.cporder;
                                        break;
                                    case 4:
                                        SendModel.PrnTicketNums = printer.tcorder;
                                        break;
                                    case 5:
                                        SendModel.PrnTicketNums = printer.ccorder;
                                        break;
                                    case 6:
                                        SendModel.PrnTicketNums = printer.gqorder;
                                        break;
                                    case 7:
                                        SendModel.PrnTicketNums = printer.qcorder;
                                        break;
                                    case 8:
                                        SendModel.PrnTicketNums = printer.ydaorder;
                                        break;
                                    case 9:
                                        SendModel.PrnTicketNums = printer.czorder;
                                        break;
                                    case 10:
                                        SendModel.PrnTicketNums = printer.jborder;
                                        break;
                                    case 11:
                                        SendModel.PrnTicketNums = printer.ydorder;
                                        break;
                                    case 12:
                                        SendModel.PrnTicketNums = printer.jcorder;
                                        break;
                                    case 13:
                                        SendModel.PrnTicketNums = printer.yajorder;
                                        break;
                                    case 14:
                                        SendModel.PrnTicketNums = printer.btorder;
                                        break;
                                    case 15:
                                        SendModel.PrnTicketNums = printer.kdorder;
                                        break;
                                    case 18:
                                        SendModel.PrnTicketNums = printer.ztorder;
                                        break;
                                    case 19:
                                        SendModel.PrnTicketNums = printer.gzorder;
                                        break;
                                    case 20:
                                        SendModel.PrnTicketNums = printer.qhorder;
                                        break;
                                    case 21:
                                        SendModel.PrnTicketNums = printer.zcorder;
                                        break;
                                    default:
                                        break;
                                }

                                PrnAnalyInfo.PrintNums = SendModel.PrnTicketNums;
                                PrnAnalyInfo.TicketAddPrint = aflag == 1 ? true : false;
                                // Adds a DeepClone of the group, as the per-record branch does.
                                // The whole-bill and per-item branches below add the group object
                                // itself.
                                sendlist.Add(PrnAnalyInfo.DeepClone());
                            }



                        }



                    }

                }
                #endregion
                #region [整单打印]
                else if (printer.printstyle == 2)//整单打印 
                {
                    //需要拆分商品,按单据进行分类
                    List<t_print_logDto> FinalBillNoList = printLogList.GroupBy(u => new
                    {
                        billno = u.billno
                    }).Select(g => g.FirstOrDefault()).ToList();
                    // FinalBillNoList holds the first record of each distinct billno. Each such
                    // record acts as its bill's representative for both the membership test and
                    // the batch count.
                    if (FinalBillNoList != null)
                    {
                        foreach (var cellbillno in FinalBillNoList)
                        {
                            // A group holds only records that match the representative's billno
                            // and saleid. The grouping above used billno alone, so a record with
                            // the same bill but another saleid joins neither this group nor a
                            // group of its own.
                            List<t_print_logDto> PrintDataList = printLogList.FindAll(t => t.billno == cellbillno.billno && t.saleid == cellbillno.saleid);
                            //全都是出品的情况下才去打印
                            if (PrintDataList != null && PrintDataList.Count() > 0 && PrintDataList.Count() == cellbillno.prnbatchnums)
                            {
                                // Reached only when the group's size equals the representative's
                                // prnbatchnums. For example, if prnbatchnums is 4 and only 3
                                // status-3 records have arrived, nothing is sent for the bill in
                                // this pass. The records are not written back either, so a later
                                // poll can send the complete batch.
                                print_send_infoDto PrnAnalyInfo = new print_send_infoDto();
                                PrnAnalyInfo.PrintLogList = new List<t_print_logDto>();
                                // PrintLogList is the FindAll result itself. The same list is
                                // rendered into the ticket and later written back as printed.
                                PrnAnalyInfo.PrintLogList = PrintDataList;
                                PrnAnalyInfo.Printer = printer;
                                PrnAnalyInfo.PrnTicketInfoList = new List<PrnTicketInfo>();
                                PrnAnalyInfo.PrnTicketInfoList = MakeCDDTicket(PrintDataList, printer.width, printer, printerParam, false);
                                if (PrintDataList != null && PrintDataList.Count() > 0)
                                {

                                    // The change flag and add-on flag of the whole bill come from
                                    // its first record only; the flags of the other records in the
                                    // group do not affect the copy count.
                                    pflag = PrintDataList[0].prodchgflag;
                                    aflag = PrintDataList[0].addflag;
                                }
                                ptype = 1;
                                switch (pflag)
                                {
                                    case 1: ptype = 3; break;//添加
                                    case 2: ptype = 4; break;//退货
                                    case 3: ptype = 5; break;//并单
                                    case 4: ptype = 7; break;//拆单
                                    case 5: ptype = 6; break;//换菜
                                    case 6: ptype = 18; break;//折台
                                    case 7: ptype = 21; break;//转菜
                                    default:
                                        break;
                                }
                                switch (ptype)
                                {
                                    case 1:
                                        SendModel.PrnTicketNums = printer.yjorder;
                                        break;
                                    case 2:
                                        SendModel.PrnTicketNums = printer.jzorder;
                                        break;
                                    case 3:
                                        SendModel.PrnTicketNums = printer.cporder;
                                        break;
                                    case 4:
                                        SendModel.PrnTicketNums = printer.tcorder;
                                        break;
                                    case 5:
                                        SendModel.PrnTicketNums = printer.ccorder;
                                        break;
                                    case 6:
                                        SendModel.PrnTicketNums = printer.gqorder;
                                        break;
                                    case 7:
                                        SendModel.PrnTicketNums = printer.qcorder;
                                        break;
                                    case 8:
                                        SendModel.PrnTicketNums = printer.ydaorder;
                                        break;
                                    case 9:
                                        SendModel.PrnTicketNums = printer.czorder;
                                        break;
                                    case 10:
                                        SendModel.PrnTicketNums = printer.jborder;
                                        break;
                                    case 11:
                                        SendModel.PrnTicketNums = printer.ydorder;
                                        break;
                                    case 12:
                                        SendModel.PrnTicketNums = printer.jcorder;
                                        break;
                                    case 13:
                                        SendModel.PrnTicketNums = printer.yajorder;
                                        break;
                                    case 14:
                                        SendModel.PrnTicketNums = printer.btorder;
                                        break;
                                    case 15:
                                        SendModel.PrnTicketNums = printer.kdorder;
                                        break;
                                    case 18:
                                        SendModel.PrnTicketNums = printer.ztorder;
                                        break;
                                    case 19:
                                        SendModel.PrnTicketNums = printer.gzorder;
                                        break;
                                    case 20:
                                        SendModel.PrnTicketNums = printer.qhorder;
                                        break;
                                    case 21:
                                        SendModel.PrnTicketNums = printer.zcorder;
                                        break;
                                    default:
                                        break;
                                }

                                PrnAnalyInfo.PrintNums = SendModel.PrnTicketNums;
                                PrnAnalyInfo.TicketAddPrint = aflag == 1 ? true : false;
                                // Stores the group object itself rather than a DeepClone.
                                sendlist.Add(PrnAnalyInfo);
                            }
                        }
                    }


                }
                #endregion
                #region [单品打印]
                else //按商品
                {
                    // Keeps one representative record per distinct onlyid. Each representative
                    // yields at most one group, holding every record that shares its onlyid.
                    List<t_print_logDto> FinalBillNoList = printLogList.GroupBy(u => new
                    {
                        onlyid = u.onlyid
                    }).Select(g => g.FirstOrDefault()).ToList();
                    if (FinalBillNoList != null)
                    {
                        foreach (var cellbillno in FinalBillNoList)
                        {
                            // Unlike the whole-bill branch, membership here depends on onlyid
                            // alone, with no saleid test.
                            List<t_print_logDto> PrintDataList = printLogList.FindAll(t => t.onlyid == cellbillno.onlyid);
                            //全都是出品的情况下才去打印
                            if (PrintDataList != null && PrintDataList.Count() > 0 && PrintDataList.Count() == cellbillno.prnbatchnums)
                            {
                                // The same completeness rule as for bills applies: the group is
                                // built only when the number of records sharing the onlyid equals
                                // the representative's prnbatchnums.
                                print_send_infoDto PrnAnalyInfo = new print_send_infoDto();
                                PrnAnalyInfo.PrintLogList = new List<t_print_logDto>();
                                PrnAnalyInfo.PrintLogList = PrintDataList;
                                PrnAnalyInfo.Printer = printer;
                                PrnAnalyInfo.PrnTicketInfoList = new List<PrnTicketInfo>();
                                PrnAnalyInfo.PrnTicketInfoList = MakeCDDTicket(PrintDataList, printer.width, printer, printerParam, false);
                                if (PrintDataList != null && PrintDataList.Count() > 0)
                                {
                                    
                                    // The first record of the onlyid group decides the copy count
                                    // and the add-on flag for all of its records.
                                    pflag = PrintDataList[0].prodchgflag;
                                    aflag = PrintDataList[0].addflag;
                                }
                                ptype = 1;
                                switch (pflag)
                                {
                                    case 1: ptype = 3; break;//添加
                                    case 2: ptype = 4; break;//退货
                                    case 3: ptype = 5; break;//并单
                                    case 4: ptype = 7; break;//拆单
                                    case 5: ptype = 6; break;//换菜
                                    case 6: ptype = 18; break;//折台
                                    case 7: ptype = 21; break;//转菜
                                    default:
                                        break;
                                }
                                switch (ptype)
                                {
                                    case 1:
                                        SendModel.PrnTicketNums = printer.yjorder;
                                        break;
                                    case 2:
                                        SendModel.PrnTicketNums = printer.jzorder;
                                        break;
                                    case 3:
                                        SendModel.PrnTicketNums = printer.cporder;
                                        break;
                                    case 4:
                                        SendModel.PrnTicketNums = printer.tcorder;
                                        break;
                                    case 5:
                                        SendModel.PrnTicketNums = printer.ccorder;
                                        break;
                                    case 6:
                                        SendModel.PrnTicketNums = printer.gqorder;
                                        break;
                                    case 7:
                                        SendModel.PrnTicketNums = printer.qcorder;
                                        break;
                                    case 8:
                                        SendModel.PrnTicketNums = printer.ydaorder;
                                        break;
                                    case 9:
                                        SendModel.PrnTicketNums = printer.czorder;
                                        break;
                                    case 10:
                                        SendModel.PrnTicketNums = printer.jborder;
                                        break;
                                    case 11:
                                        SendModel.PrnTicketNums = printer.ydorder;
                                        break;
                                    case 12:
                                        SendModel.PrnTicketNums = printer.jcorder;
                                        break;
                                    case 13:
                                        SendModel.PrnTicketNums = printer.yajorder;
                                        break;
                                    case 14:
                                        SendModel.PrnTicketNums = printer.btorder;
                                        break;
                                    case 15:
                                        SendModel.PrnTicketNums = printer.kdorder;
                                        break;
                                    case 18:
                                        SendModel.PrnTicketNums = printer.ztorder;
                                        break;
                                    case 19:
                                        SendModel.PrnTicketNums = printer.gzorder;
                                        break;
                                    case 20:
                                        SendModel.PrnTicketNums = printer.qhorder;
                                        break;
                                    case 21:
                                        SendModel.PrnTicketNums = printer.zcorder;
                                        break;
                                    default:
                                        break;
                                }

                                PrnAnalyInfo.PrintNums = SendModel.PrnTicketNums;
                                PrnAnalyInfo.TicketAddPrint = aflag == 1 ? true : false;
                                sendlist.Add(PrnAnalyInfo);
                            }
                        }
                    }


                }

                #endregion
            }
            catch (Exception ex)
            {
                // Logs only the message. The groups built before the failure are still returned,
                // so the caller may send a partial set.
                SeviceLayer.Log4NetService.NotesToFile("PrintService-GetSendList-打印发送出错," + ex.Message);
            }
            return sendlist;
        }


        /// <summary>
        /// 根据制定打印机进行打印
        /// </summary>
        public void PrintByCPrinter(cprinterinfoDto CPrinter)
        {
            //开始让每个打印机根据自己的信息去进行打印操作，单个打印机操作由线程来控制
            //此处考虑到USB等特殊打印机的线程处理相对较慢，所以为瞬间打印的效果直接采用并行执行模式，异步交互，但是单个打印机的具体打印工作还是执行顺序方式
            //需要考虑网口和本机的情况处理，本机会有某种特定打印机限制，导致处理相对较慢
            //读取打印中间表中进行处理

            var CurrentPrinter = CPrinter;
            // This starting value is always replaced: sleepTime is recomputed from the interval
            // setting before the loop starts.
            int sleepTime = 120;
            var printWaitTime = 0.5f;
            var printStringWaitTime = 0.5m;
            var printIntervelTime = 0.5f;
            // PrintCtrlIntervel is read once, as seconds in decimal form, and its absolute value
            // is used. Text that does not convert falls back to 0.5 seconds.
            if (!string.IsNullOrWhiteSpace(CommBusiness.mSystemParam.PrintCtrlIntervel))
            {
                try
                {
                    printStringWaitTime = Math.Abs(Convert.ToDecimal(CommBusiness.mSystemParam.PrintCtrlIntervel));
                }
                catch
                {
                    printStringWaitTime = 0.5m;
                }
            }

            printWaitTime = (float)printStringWaitTime;
            // Clamps the interval to the range 0.5 to 10 seconds before turning it into
            // milliseconds. For example, "3" gives 3000 ms, "-2" gives 2000 ms, "0.2" or "abc"
            // gives 500 ms, and "25" gives 10000 ms.
            if (printWaitTime <= 0.5) printWaitTime = 0.5f;
            if (printWaitTime > 10) printWaitTime = 10;
            printIntervelTime = printWaitTime;
            sleepTime = (int)(printIntervelTime * 1000);

            #region 读取本机打印机打印列表
            // The loop never exits, so this method blocks its calling thread for as long as it
            // runs. Each pass visits every setting in printSolutionsList and then sleeps for
            // sleepTime.
            while (true)
            {
                // Each setting is read by its dishid and is later passed to GetSendList as the
                // printer, so its width, printflag, print style and copy counts govern its own
                // tickets.
                foreach (var item in CurrentPrinter.printSolutionsList)
                {
                    //自行处理等待打印数据，追加打印按照默认切割队列为50单
                    List<t_print_logDto> localprintLogList = pMWUL7QNih5.GetPrintLogListByID(CommBusiness.GetSID(), item.dishid);

                    // Records are split by status. -1 goes to HandleErrorStatusList, 3 is grouped
                    // and printed, and any other status is left alone in this pass.
                    if (localprintLogList.Count > 0)
                    {
                        List<t_print_logDto> errorprintLogList = localprintLogList.FindAll(t => t.status == -1);
                        if (errorprintLogList != null && errorprintLogList.Count > 0)
                        {
                            SeviceLayer.Log4NetService.NotesToFile($"处理历史异常数据开始...");
                            // The error records are handled before the status-3 records of the
                            // same setting are sent.
                            HandleErrorStatusList(errorprintLogList);
                            SeviceLayer.Log4NetService.NotesToFile($"处理历史异常数据结束!");
                        }

                        List<t_print_logDto> localprintLogs = localprintLogList.FindAll(t => t.status == 3);
                        if (localprintLogs != null && localprintLogs.Count > 0)
                        {
                            // Logs the setting and record count, then one line per record. This
                            // makes the pass's input visible even when no group can be formed from
                            // it.
                            SeviceLayer.Log4NetService.NotesToFile($"一台打印机开始,打印机:{item.name}-打印机描述ID:{item.id},读取数据条数为{localprintLogs.Count},");
                            foreach (var log in localprintLogs)
                            {
                                string mes = $"正在当前打印机中检查打印数据 item.name:{item.name},item.code:{item.code}-log.billno:{log.billno }-log.saleid:{log.saleid}-log.onlyid:{log.onlyid}-log.productname:{log.productname}-log.qty:{log.qty}(続)log.tablecode:{log.tablecode}(続)log.status:{log.status}(続)log.id:{log.id}";
                                SeviceLayer.Log4NetService.NotesToFile(mes);
                            }

                            // Sets printway on the shared setting object before grouping, so
                            // GetSendList and PrintHandle see this setting with that print way.
                            item.printway = (int)PrintWayEnum.只打印打印机配置设定的路线打印;
                            //组织打印数据                    
                            List<print_send_infoDto> SendPrintList = GetSendList(item, localprintLogs);
                            //向打印机发送组织好的打印指令数据
                            if (SendPrintList.Count() > 0)
                            {

                            }
                            else
                            {
                                // An empty group list means no batch was complete, or every
                                // quantity was zero. The setting is skipped until the next pass,
                                // and its records stay as they are.
                                SeviceLayer.Log4NetService.NotesToFile("项目组织之后不合法提示，打印机:" + item.name + "-打印机描述ID:" + item.id);
                                continue;
                            }
                            //按照循序发送
                            var oabc = 0;
                            // Groups are sent one after another. oabc counts the groups sent so
                            // far, so the one-second pause after a group is skipped after the last
                            // one.
                            foreach (var sendLists in SendPrintList)
                            {
                                // The status starts as Exception, so a group with no records, or a
                                // throw from PrintHandle, counts as a failed print.
                                EnumPrinterStatus printEnum = EnumPrinterStatus.Exception;
                                oabc = oabc + 1;
                                try
                                {

                                    // PrintHandle gets the rendered tickets, the setting, the
                                    // first record's change flag and prnretflag, the copy count,
                                    // the constant 1, the add-on flag and false.
                                    if (sendLists.PrintLogList != null && sendLists.PrintLogList.Count() > 0)
                                    {
                                        //发送数据出去进行打印
                                        printEnum = PrintHandle(sendLists.PrnTicketInfoList, sendLists.Printer, sendLists.PrintLogList[0].prodchgflag, sendLists.PrintNums, 1, sendLists.PrintLogList[0].prnretflag, sendLists.TicketAddPrint, false);
                                    }
                                }
                                catch (Exception ec)
                                {
                                    SeviceLayer.Log4NetService.NotesToFile($"当前打印机发送打印信息：错误>{ec.Message}");
                                }


                                var printlogObj = "";
                                // Only a Normal result records the group as printed. A failed
                                // group is neither added to SuccessLogList nor written back here.
                                if (printEnum == EnumPrinterStatus.Normal)
                                {
                                    //回写本机打印中间表
                                    printlogObj = $"{sendLists.PrintLogList[0].id},单号:{sendLists.PrintLogList[0].billno},菜品名:{sendLists.PrintLogList[0].productname}";//打印数据
                                    SeviceLayer.Log4NetService.NotesToFile("成功打印机为:" + sendLists.Printer.name + "--状态:" + printlogObj);
                                    // The records go into SuccessLogList before
                                    // UpdatePrintLogStatus writes them back.
                                    AssembleSuccessPrintLogList(sendLists.PrintLogList);
                                    pMWUL7QNih5.UpdatePrintLogStatus(sendLists.PrintLogList);
                                }
                                // NextPrintView is called after every group, with the status of
                                // either a success or a failure.
                                NextPrintView(printEnum, item);
                                if (oabc != SendPrintList.Count)
                                {
                                    Thread.Sleep(1000);
                                }
                            }
                        }
                    }
                }
                // The pause between full passes over all settings, taken from the clamped
                // interval.
                Thread.Sleep(sleepTime);
            }
            #endregion


        }

        /// <summary>
        /// Appends under a lock on ot6ULjvH948 so that calls from several threads do not interleave
        /// on the shared SuccessLogList. This only holds if every other access to SuccessLogList
        /// takes the same lock.
        /// </summary>
        private void AssembleSuccessPrintLogList(List<t_print_logDto> list)
        {
            lock (ot6ULjvH948)
            {
                SuccessLogList.AddRange(list);
            }
        }

    }
}
