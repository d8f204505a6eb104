/*
 * Holds the state behind one printer's settings screen and turns the printer record into display
 * fields. The constructor takes a printer, or makes an empty one, and derives pcprintflag, pcwidth
 * or labelwidth from its stored codes. In modify mode it also loads the printer's slips from the
 * print service into BindPrintSignList, with summary lines built per slip type. Commands open edit
 * dialogs that replace CurrPrinter or reload the slips, build and send a test slip through the
 * print-model business layer, and send enable, disable or delete requests through the API layer.
 * The stop, toggle and delete actions close the screen whatever the outcome, and printertype, set
 * once in the constructor, chooses receipt or label handling everywhere.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.View.PrintManage;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Models.DtoModels;
using Models.PrintModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

namespace DravaTro.ViewModel.PrintManage
{
    /// <summary>
    /// 打印机设置
    /// </summary>
    public class PrinterSetViewModel : BaseViewModel
    {
        #region 属性字段

        IProductBusiness productBll = new ProductBusiness();
        /// <summary>
        /// Service calls used here: PrintGetDetail to load slips, ModiprintSet to save the stop
        /// flag, and DelprintSet to delete the printer.
        /// </summary>
        IApiPrintBusiness apiPrintBll = new ApiPrintBusiness();
        /// <summary>
        /// Sends the test slip built by PrinterTest and returns the printer status that decides
        /// which message box appears.
        /// </summary>
        IPrnModelBusiness printBll = new PrnModelBusiness();

        private Printer_SignDto _CurrPrinter;
        /// <summary>
        /// 当前打印机
        /// </summary>
        public Printer_SignDto CurrPrinter
        {
            get { return _CurrPrinter; }
            // The setter raises PropertyChanged on every assignment, even of the same object, so a
            // printer returned by an edit dialog always refreshes the bound view.
            set
            {
                _CurrPrinter = value;
                this.RaisePropertyChanged(() => this.CurrPrinter);
            }
        }

        /// <summary>
        /// Raw result of the last PrintGetDetail call; GetPrintSet copies its items, with summary
        /// lines added, into BindPrintSignList.
        /// </summary>
        private ObservableCollection<Print_SignDto> _PrintSignList;
        /// <summary>
        /// 打印机打印单据 
        /// </summary>
        public ObservableCollection<Print_SignDto> PrintSignList
        {
            get { return _PrintSignList; }
            set
            {
                _PrintSignList = value;
                this.RaisePropertyChanged(() => this.PrintSignList);
            }
        }

        /// <summary>
        /// Created once in the constructor and afterwards only cleared and refilled, so a view
        /// bound to it keeps the same collection instance and sees changes through collection
        /// notifications.
        /// </summary>
        private ObservableCollection<Print_SignDto> _BindPrintSignList;
        /// <summary>
        /// 绑定用打印机打印单据
        /// </summary>
        public ObservableCollection<Print_SignDto> BindPrintSignList
        {
            get { return _BindPrintSignList; }
            set
            {
                _BindPrintSignList = value;
                this.RaisePropertyChanged(() => this.BindPrintSignList);
            }
        }

        /// <summary>
        /// Starts collapsed and is made visible only when the constructor runs in modify mode.
        /// </summary>
        private Visibility _ModiVisibility = Visibility.Collapsed;
        /// <summary>
        /// 修改删除可见
        /// </summary>
        public Visibility ModiVisibility
        {
            get { return _ModiVisibility; }
            set
            {
                _ModiVisibility = value;
                this.RaisePropertyChanged(() => this.ModiVisibility);
            }
        }

        /// <summary>
        /// The initial caption matches the text used for stopflag "1"; the constructor and
        /// PrinterstartCommand replace it to follow the printer's stop flag.
        /// </summary>
        private string _StartAndStopText = LangMgr.GetText(LangModule.Manage);
        /// <summary>
        /// 启用/停用
        /// </summary>
        public string StartAndStopText
        {
            get { return _StartAndStopText; }
            set
            {
                _StartAndStopText = value;
                this.RaisePropertyChanged(() => this.StartAndStopText);
            }
        }
        /// <summary>
        /// 打印机类型 1小票打印机 其他标签打印机
        /// </summary>
        int printertype = 1;
        #endregion


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="operstatu">操作状态</param>
        /// <param name="tmpPrinter">当前打印机</param>
        /// <param name="printertype">打印机类型 1小票打印机 其他标签打印机</param>

        public PrinterSetViewModel(EnumOperateStatus operstatu, Printer_SignDto tmpPrinter, int printertype)
        {
            // Kept in the field because GetPrintSet1, EditPrinter and EditPrintSign branch on it
            // after construction.
            this.printertype = printertype;
            // The given printer is used by reference, so every field set below also changes the
            // caller's object; a null printer gives a fresh empty record instead.
            if (tmpPrinter != null)
            {
                CurrPrinter = tmpPrinter;
            }
            if (CurrPrinter == null)
            {
                CurrPrinter = new Printer_SignDto();
            }
            // A non-blank dishids is copied over kitchenids before anything else reads the record.
            if (!string.IsNullOrWhiteSpace(CurrPrinter.dishids)) CurrPrinter.kitchenids = CurrPrinter.dishids;
            // Must be created here, before GetPrintSet runs in modify mode, because GetPrintSet
            // clears this collection and would throw a NullReferenceException on null.
            BindPrintSignList = new ObservableCollection<Print_SignDto>();
            // Maps the stored printflag to pcprintflag, mostly one lower: "1" becomes "0", "2"
            // becomes "1", up to "6" becoming "5", while both "0" and "4" become "3". Any other
            // value, null included, leaves pcprintflag as it was.
            if (CurrPrinter.printflag == "0")
                CurrPrinter.pcprintflag = "3";
            else if (CurrPrinter.printflag == "1")
            {
                CurrPrinter.pcprintflag = "0";
            }
            else if (CurrPrinter.printflag == "2")
            {
                CurrPrinter.pcprintflag = "1";
            }
            else if (CurrPrinter.printflag == "3")
            {
                CurrPrinter.pcprintflag = "2";
            }
            else if (CurrPrinter.printflag == "4")
            {
                CurrPrinter.pcprintflag = "3";
            }
            else if (CurrPrinter.printflag == "5")
            {
                CurrPrinter.pcprintflag = "4";
            }
            else if (CurrPrinter.printflag == "6")
            {
                CurrPrinter.pcprintflag = "5";
            }
            // Receipt printers map width to pcwidth: "32" to "0", "48" to "1", "72" to "3", and
            // any other width, null included, to "2".
            if (printertype == 1)
            {
                switch (CurrPrinter.width)
                {
                    case "48":
                        CurrPrinter.pcwidth = "1";
                        break;
                    case "72":
                        CurrPrinter.pcwidth = "3";
                        break;
                    case "32":
                        CurrPrinter.pcwidth = "0";
                        break;
                    default:
                        CurrPrinter.pcwidth= "2";
                        break;
                }
            }
            else
            {
                // Label printers start with labelwidth "30" and override it only for exact width
                // and height pairs; for example width "100" and height "40" gives "10", while an
                // unlisted pair such as "80" by "50" keeps "30".
                CurrPrinter.labelwidth = "30";
                if (CurrPrinter.width == "60" && CurrPrinter.height == "40")
                {
                    CurrPrinter.labelwidth = "40";
                }
                if (CurrPrinter.width == "70" && CurrPrinter.height == "15")
                {
                    CurrPrinter.labelwidth = "15";
                }
                if (CurrPrinter.width == "50" && CurrPrinter.height == "30")
                {
                    CurrPrinter.labelwidth = "20";
                }
                if (CurrPrinter.width == "75" && CurrPrinter.height == "40")
                {
                    CurrPrinter.labelwidth = "30";
                }
                if (CurrPrinter.width == "100" && CurrPrinter.height == "40")
                {
                    CurrPrinter.labelwidth = "10";
                }

            }

            // In modify mode ModiVisibility is shown and the printer's slips are fetched from the
            // service; create mode skips the call and leaves PrintSignList null.
            if (operstatu == EnumOperateStatus.Modfiy)
            {
                ModiVisibility = Visibility.Visible;
                GetPrintSet(tmpPrinter);
            }
            // Only stopflag "1" selects the Manage caption; "0", empty or null select the SaleOut
            // caption.
            if (CurrPrinter.stopflag == "1")
            {
                StartAndStopText = LangMgr.GetText(LangModule.Manage);
            }
            else
            {
                StartAndStopText = LangMgr.GetText(LangModule.SaleOut);
            }

        }

        /// <summary>
        /// 取样式设置
        /// </summary>
        /// <param name="tmpPrinter"></param>
        private void GetPrintSet(Printer_SignDto tmpPrinter)
        {
            kitchengetListDto kgDto = new kitchengetListDto();

            // Starts from an empty list, so a failed call or null data leaves an empty list rather
            // than the previous result.
            PrintSignList = new ObservableCollection<Print_SignDto>();
            BusinessResult apiSign = apiPrintBll.PrintGetDetail(tmpPrinter, false);
            // The data is cast directly, so the API layer must return an
            // ObservableCollection<Print_SignDto>; any other type throws InvalidCastException.
            if (apiSign.Success && apiSign.Data != null) PrintSignList = (ObservableCollection<Print_SignDto>)apiSign.Data;
            // Cleared in place rather than replaced, which keeps the bound instance; an empty or
            // failed load therefore shows no slips.
            BindPrintSignList.Clear();
            if (PrintSignList != null && PrintSignList.Count() > 0)
            {
                foreach (Print_SignDto item in PrintSignList)
                {
                    // For opertype "20" each positive order field adds a letter, its number and a
                    // semicolon, so yjorder "2" and kdorder "05" give lineinfo1 "Y2;K5;". Blank
                    // fields are skipped, and a non-numeric one throws FormatException out of
                    // GetPrintSet.
                    if (item.opertype == "20")
                    {
                        string lineinfo2 = "";
                        string lineinfo1 = "";
                        if (!string.IsNullOrWhiteSpace(item.yjorder) && Convert.ToInt32(item.yjorder) > 0)
                        {
                            lineinfo1 = lineinfo1 + "Y" + Convert.ToInt32(item.yjorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.jzorder) && Convert.ToInt32(item.jzorder) > 0)
                        {
                            lineinfo1 = lineinfo1 + "Z" + Convert.ToInt32(item.jzorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.kdorder) && Convert.ToInt32(item.kdorder) > 0)
                        {
                            lineinfo1 = lineinfo1 + "K" + Convert.ToInt32(item.kdorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.ydaorder) && Convert.ToInt32(item.ydaorder) > 0)
                        {
                            lineinfo1 = lineinfo1 + "D" + Convert.ToInt32(item.ydaorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.czorder) && Convert.ToInt32(item.czorder) > 0)
                        {
                            lineinfo1 = lineinfo1 + "C" + Convert.ToInt32(item.czorder).ToString() + ";";
                        }
                        item.lineinfo1 = lineinfo1;

                        // The second group of order fields builds lineinfo2 the same way, in the
                        // order J, D, Z, Y, Z.
                        if (!string.IsNullOrWhiteSpace(item.jborder) && Convert.ToInt32(item.jborder) > 0)
                        {
                            lineinfo2 = lineinfo2 + "J" + Convert.ToInt32(item.jborder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.ydorder) && Convert.ToInt32(item.ydorder) > 0)
                        {
                            lineinfo2 = lineinfo2 + "D" + Convert.ToInt32(item.ydorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.jcorder) && Convert.ToInt32(item.jcorder) > 0)
                        {
                            lineinfo2 = lineinfo2 + "Z" + Convert.ToInt32(item.jcorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.yajorder) && Convert.ToInt32(item.yajorder) > 0)
                        {
                            lineinfo2 = lineinfo2 + "Y" + Convert.ToInt32(item.yajorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.ztorder) && Convert.ToInt32(item.ztorder) > 0)
                        {
                            lineinfo2 = lineinfo2 + "Z" + Convert.ToInt32(item.ztorder).ToString() + ";";
                        }

                        item.lineinfo2 = lineinfo2;
                    }
                    // For opertype "40" lineinfo1 is a fixed prefix followed by the area name, and
                    // lineinfo2 is built from six order fields as above; with cporder "1" and
                    // tcorder "3" it starts "C1;T3;".
                    if (item.opertype == "40")
                    {
                        string lineinfo1 = "该工单为区域【" + item.areaname;
                        item.lineinfo1 = lineinfo1;
                        string lineinfo2 = "";
                        if (!string.IsNullOrWhiteSpace(item.cporder) && Convert.ToInt32(item.cporder) > 0)
                        {
                            lineinfo2 = lineinfo2 + "C" + Convert.ToInt32(item.cporder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.tcorder) && Convert.ToInt32(item.tcorder) > 0)
                        {
                            lineinfo2 = lineinfo2 + "T" + Convert.ToInt32(item.tcorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.ccorder) && Convert.ToInt32(item.ccorder) > 0)
                        {
                            lineinfo2 = lineinfo2 + "C" + Convert.ToInt32(item.ccorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.qcorder) && Convert.ToInt32(item.qcorder) > 0)
                        {
                            lineinfo2 = lineinfo2 + "C(" + Convert.ToInt32(item.qcorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.gqorder) && Convert.ToInt32(item.gqorder) > 0)
                        {
                            lineinfo2 = lineinfo2 + "C(" + Convert.ToInt32(item.gqorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.ztorder) && Convert.ToInt32(item.ztorder) > 0)
                        {
                            lineinfo2 = lineinfo2 + "Z(" + Convert.ToInt32(item.ztorder).ToString() + ";";
                        }
                        item.lineinfo2 = lineinfo2;
                    }
                    // Opertype "50" uses only btorder, so btorder "4" gives lineinfo2 "B4;" and
                    // leaves lineinfo1 as the service returned it.
                    if (item.opertype == "50")
                    {
                        string lineinfo2 = "";
                        if (!string.IsNullOrWhiteSpace(item.btorder) && Convert.ToInt32(item.btorder) > 0)
                        {
                            lineinfo2 = lineinfo2 + "B" + Convert.ToInt32(item.btorder).ToString() + ";";
                        }
                        item.lineinfo2 = lineinfo2;
                    }
                    // Every item is added, including those of other opertypes, which keep their
                    // fields unchanged.
                    BindPrintSignList.Add(item);
                }
            }
        }
        /// <summary>
        /// 取样式设置
        /// </summary>
        /// <param name="tmpPrinter"></param>
        private void GetPrintSet1(Printer_SignDto tmpPrinter)
        {
            // Fills lineinfo1 and lineinfo2 on the passed printer, which callers pass as
            // CurrPrinter. For receipt printers lineinfo2 is "TEST" unless width is "10", "20",
            // "30" or "40", each of which has its own text.
            if (printertype == 1)
            {
                string lineinfo1 = "";
                string lineinfo2 = "TEST";
                switch (tmpPrinter.width)
                {
                    case "10":
                        lineinfo2 = "test";
                        break;
                    case "20":
                        lineinfo2 = "Test1";
                        break;
                    case "30":
                        lineinfo2 = "Test2";
                        break;
                    case "40":
                        lineinfo2 = "Test3";
                        break;
                }
                // lineinfo1 pairs a prefix with the field that printflag selects: divername for
                // "1" and "4", ip for "2", pono for "3", and comno for "5" and "6"; any other
                // printflag leaves it empty.
                switch (tmpPrinter.printflag)
                {
                    case "1":
                        lineinfo1 = "桌号-" + tmpPrinter.divername;break;
                    case "2":
                        lineinfo1 = "IP-" + tmpPrinter.ip;
                        break;
                    case "3":
                        lineinfo1 = "串口-" + tmpPrinter.pono;
                        break;
                    case "4":
                        lineinfo1 = "打印类型-" + tmpPrinter.divername;
                        break;
                    case "5":
                        lineinfo1 = "区域-" + tmpPrinter.comno;
                        break;
                    case "6":
                        lineinfo1 = "服务器区域-" + tmpPrinter.comno;
                        break;
                }
                tmpPrinter.lineinfo1 = lineinfo1;
                // Both branches put the same leading bracket character before lineinfo2.
                tmpPrinter.lineinfo2 = "【" + lineinfo2;
            }
            else
            {
                string lineinfo1 = "";
                string lineinfo2 = "";
                // Label printers show the size instead, so width "60" and height "40" give
                // "60x40mm"; a null part joins as empty, giving for example "x40mm".
                lineinfo2 = tmpPrinter.width + "x" + tmpPrinter.height + "mm";
                switch (tmpPrinter.printflag)
                {
                    case "1":
                        lineinfo1 = "桌号-" + tmpPrinter.divername;
                        break;
                    case "2":
                        lineinfo1 = "IP-" + tmpPrinter.ip;
                        break;
                    case "3":
                        lineinfo1 = "串口-" + tmpPrinter.pono;
                        break;
                    case "4":
                        lineinfo1 = "打印类型-" + tmpPrinter.divername;
                        break;
                    case "5":
                        lineinfo1 = "区域-" + tmpPrinter.comno;
                        break;
                    case "6":
                        lineinfo1 = "服务器区域-" + tmpPrinter.comno;
                        break;
                }
                tmpPrinter.lineinfo1 = lineinfo1;
                tmpPrinter.lineinfo2 = "【" + lineinfo2;
            }
        }
        #region Command
        /// <summary>
        /// 样式测试
        /// </summary>
        private void PrinterTest()
        {
            try
            {
                // Builds the port settings, a short list of slip lines and the send options from
                // CurrPrinter, then prints one copy through AllPrnContent.
                if (CurrPrinter != null)
                {
                    PrinterParam prnPara = new PrinterParam();
                    PrnSendModel prnsend = new PrnSendModel();
                    List<PrnTicketInfo> ticketlist = new List<PrnTicketInfo>();
                    // printflag picks the port: 1 gives "NET", 2 gives "LPT", 3 and 6 give "COM"
                    // with comno as PrnPort, and 7 gives "WEBSOCKET" with ip and PrnPort "9100". A
                    // null printflag converts to 0, and 0, 4, 5 or other values match no case,
                    // leaving PrnPortType unset.
                    switch (Convert.ToInt32(CurrPrinter.printflag))
                    {
                        case 1:
                            prnPara.PrnPortType = "NET";
                            prnPara.PrnDrvByUSB = "停用";
                            break;
                        case 2:
                            prnPara.PrnPortType = "LPT";
                            prnPara.PrnDrvByUSB = "启用";
                            break;
                        case 3:
                            prnPara.PrnPortType = "COM";
                            prnPara.PrnPort = CurrPrinter.comno;
                            break;
                        case 6:
                            prnPara.PrnPortType = "COM";
                            prnPara.PrnPort = CurrPrinter.comno;
                            break;
                        case 7:
                            prnPara.PrnPortType = "WEBSOCKET";
                            prnPara.PrnIPAddress = CurrPrinter.ip;
                            prnPara.PrnPort = "9100";
                            break;
                    }
                    prnPara.PrnName = CurrPrinter.divername;
                    // Paper width sets the characters per line, using the same width codes the
                    // constructor maps: "48" gives "32", "72" gives "48", "32" gives "24", and
                    // anything else gives "42".
                    switch (CurrPrinter.width)
                    {
                        case "48":
                            prnPara.PrnWordWidth = "32";
                            break;
                        case "72":
                            prnPara.PrnWordWidth = "48";
                            break;
                        case "32":
                            prnPara.PrnWordWidth = "24";
                            break;
                        default:
                            prnPara.PrnWordWidth = "42";
                            break;
                    }
                    prnPara.PrnBaud = CurrPrinter.baudname;

                    // One copy is printed, and the raw width and height are sent along with it.
                    prnsend.PrnTicketNums = 1;
                    prnsend.RepWidth = CurrPrinter.width;
                    prnsend.RepHeight = CurrPrinter.height;
                    // Each line is a new PrnTicketInfo; ticket1 is reassigned before every Add, so
                    // the list never holds the same object twice and setting later lines cannot
                    // overwrite earlier ones.
                    PrnTicketInfo ticket1 = new PrnTicketInfo();
                    ticket1.sPrnLineStr = "＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝";
                    ticket1.iUnderLine = 0;
                    ticket1.iPrnFontNo = 16;
                    ticket1.iSolid = 1;
                    ticket1.iHeigtTimes = 0;
                    ticketlist.Add(ticket1);
                    ticket1 = new PrnTicketInfo();
                    // The test sentence is passed to SubStringByCharLeft with the line width as
                    // its limit, so for width "72" the limit is 48.
                    ticket1.sPrnLineStr = StringExtensions.SubStringByCharLeft("这是一个样式的试打印", Convert.ToInt32(prnPara.PrnWordWidth), "");
                    ticket1.iUnderLine = 0;
                    ticket1.iPrnFontNo = 8;
                    ticket1.iSolid = 0;
                    ticket1.iHeigtTimes = 0;
                    ticketlist.Add(ticket1);
                    ticket1 = new PrnTicketInfo();
                    ticket1.sPrnLineStr = "打印机名称:" + CurrPrinter.name;
                    ticket1.iUnderLine = 0;
                    ticket1.iPrnFontNo = 10;
                    ticket1.iSolid = 1;
                    ticket1.iHeigtTimes = 0;
                    ticketlist.Add(ticket1);
                    ticket1 = new PrnTicketInfo();
                    ticket1.sPrnLineStr = "打印时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    ticket1.iUnderLine = 0;
                    ticket1.iPrnFontNo = 10;
                    ticket1.iSolid = 1;
                    ticket1.iHeigtTimes = 0;
                    ticketlist.Add(ticket1);
                    if (!string.IsNullOrEmpty(CurrPrinter.ip) && CurrPrinter.ip != "0.0.0.0")
                    {
                        ticket1 = new PrnTicketInfo();
                        ticket1.sPrnLineStr = "打印机端口:" + CurrPrinter.ip;
                        ticket1.iUnderLine = 0;
                        ticket1.iPrnFontNo = 10;
                        ticket1.iSolid = 1;
                        ticket1.iHeigtTimes = 0;
                        ticketlist.Add(ticket1);
                    }
                    if (ticketlist != null)
                    {
                        // The fm settings are copied from the printer onto the port settings just
                        // before sending.
                        prnPara.fmflag = CurrPrinter.fmflag;
                        prnPara.fmcount = CurrPrinter.fmcount;
                        prnPara.fmtime = CurrPrinter.fmtime;
                        EnumPrinterStatus status = printBll.AllPrnContent(ticketlist, prnPara, prnsend, 1);
                        // Only EnumPrinterStatus.OK counts as success; every other status shows
                        // the same failure message.
                        if (status == EnumPrinterStatus.OK)
                            CMessageBox.ShowOK(LangMgr.GetText(LangModule.Manage, "LM00556"), "");//测试打印成功。
                        else
                            CMessageBox.Show(LangMgr.GetText(LangModule.Manage, "LM00074"), 3);//打印机打印失败！请检查打印机是否开机或与打印识器是否连接到。
                    }
                }
            }
            catch (Exception ex)
            {
                CMessageBox.Show(LangMgr.GetText(LangModule.Manage, "LM00074") + ex.Message, 3);//打印机打印失败！
            }
        }
        /// <summary>
        /// 打印机停用
        /// </summary>
        private void PrinterStopCommand()
        {
            if (CurrPrinter != null)
            {
                // The flag is set on CurrPrinter, which is also the caller's object, before the
                // call, and is put back if ModiprintSet fails.
                string oldflag = CurrPrinter.stopflag;
                CurrPrinter.stopflag = "0";
                BusinessResult busResult = apiPrintBll.ModiprintSet(CurrPrinter);
                if (busResult.Success)
                {
                    CMessageBox.ShowOK(LangMgr.GetText(LangModule.Manage, "LM00147"), "");//停用成功
                }
                else
                {
                    CMessageBox.Show(LangMgr.GetText(LangModule.Manage, "LM00319") + busResult.Message, 3);//门店打印机停用失败
                    CurrPrinter.stopflag = oldflag;
                }
            }
            else
            {
                CMessageBox.Show(LangMgr.GetText(LangModule.Manage, "LM00080"), 3);//请先选直打印机后再尝试
            }
            // The screen closes after every outcome, including the no-printer message.
            BaseClose();
        }
        /// <summary>
        /// 打印机开始
        /// </summary>
        private void PrinterstartCommand()
        {
            if (CurrPrinter != null)
            {
                // Toggles the printer: stopflag "0", empty or null enables it by saving "1", and
                // any other value, "1" included, disables it by saving "0".
                string oldflag = CurrPrinter.stopflag;
                if (CurrPrinter.stopflag == "0" || string.IsNullOrEmpty(CurrPrinter.stopflag))
                {
                    CurrPrinter.stopflag = "1";
                    BusinessResult busResult = apiPrintBll.ModiprintSet(CurrPrinter);
                    if (busResult.Success)
                    {
                        CMessageBox.ShowOK(LangMgr.GetText(LangModule.Manage, "LM00169"), "");//启用成功
                        // The caption follows the result, showing Manage after a successful enable
                        // and SaleOut after a successful disable; on failure it shows the text of
                        // the state the printer was in before.
                        StartAndStopText = LangMgr.GetText(LangModule.Manage);
                    }
                    else
                    {
                        CMessageBox.Show(LangMgr.GetText(LangModule.Manage, "LM00318") + busResult.Message, 3);//门店打印机开启失败 
                        CurrPrinter.stopflag = oldflag;
                        StartAndStopText = LangMgr.GetText(LangModule.SaleOut);
                    }

                }
                else
                {
                    CurrPrinter.stopflag = "0";
                    BusinessResult busResult = apiPrintBll.ModiprintSet(CurrPrinter);
                    if (busResult.Success)
                    {
                        CMessageBox.ShowOK(LangMgr.GetText(LangModule.Manage, "LM00147"), "");//停用成功
                        StartAndStopText = LangMgr.GetText(LangModule.SaleOut);
                    }
                    else
                    {
                        CMessageBox.Show(LangMgr.GetText(LangModule.Manage, "LM00319") + busResult.Message, 3);//门店打印机停用失败
                        CurrPrinter.stopflag = oldflag;
                        StartAndStopText = LangMgr.GetText(LangModule.Manage);
                    }

                }
            }
            else
            {
                CMessageBox.Show(LangMgr.GetText(LangModule.Manage, "LM00080"), 3);//请先选直打印机后再尝试
            }
            // Closes after every outcome, as PrinterStopCommand does.
            BaseClose();
        }

        /// <summary>
        /// 删除打印机
        /// </summary>
        private void DelPrinter()
        {
            if (CurrPrinter != null)
            {
                // The printer record itself is passed to DelprintSet, and the screen closes
                // afterwards whether or not the deletion succeeded.
                BusinessResult busResult = apiPrintBll.DelprintSet(CurrPrinter,false);
                if (busResult.Success)
                {
                    CMessageBox.ShowOK(LangMgr.GetText(LangModule.Manage, "LM00181"), "");//删除成功
                }
                else
                {
                    CMessageBox.Show(LangMgr.GetText(LangModule.Manage, "LM00320") + busResult.Message, 3);//门店打印机删除失败
                }
            }
            else
            {
                CMessageBox.Show(LangMgr.GetText(LangModule.Manage, "LM00080"), 3);//请先选直打印机后再尝试
            }
            BaseClose();
        }

        /// <summary>
        /// 编辑打印机对话框
        /// </summary>
        private void EditPrinter()
        {
            // A blank code opens the dialog in create mode with no printer; otherwise it opens in
            // modify mode on CurrPrinter.
            if (string.IsNullOrWhiteSpace(CurrPrinter.code))//新增新的打印机类型
            {
                var dialog = new PrinterEditView(EnumOperateStatus.Create, null, printertype);
                bool? result = dialog.ShowDialog(this.OwnerWindow);
                // Only an explicit false cancels; a null dialog result still goes on to take the
                // dialog's printer.
                if (result == false)
                {
                    return;
                }
                PrinterEditViewModel vm = (PrinterEditViewModel)dialog.DataContext;
                // CurrPrinter is replaced by the dialog view model's printer, and GetPrintSet1
                // then rebuilds its summary lines; the slip list is not reloaded here.
                CurrPrinter = vm.CurrPrinter;
                GetPrintSet1(CurrPrinter);
            }
            else
            {
                if (CurrPrinter != null)
                {
                    var dialog = new PrinterEditView(EnumOperateStatus.Modfiy, CurrPrinter, printertype);
                    bool? result = dialog.ShowDialog(this.OwnerWindow);
                    if (result == false)
                    {
                        return;
                    }
                    PrinterEditViewModel vm = (PrinterEditViewModel)dialog.DataContext;
                    CurrPrinter = vm.CurrPrinter;
                    GetPrintSet1(CurrPrinter);
                }
                else
                {
                    CMessageBox.Show(LangMgr.GetText(LangModule.Manage, "LM00074"), 3);//请先选直打印机后再尝试
                }
            }
        }
        /// <summary>
        /// 编辑打印单据
        /// </summary>
        private void EditPrintSign()
        {
            // Receipt printers edit slips in PrintSignView and label printers in
            // PrintLabelSignView; each opens in create mode when code is blank and in modify mode
            // otherwise, always on CurrPrinter.
            if (printertype == 1)
            {
                if (string.IsNullOrWhiteSpace(CurrPrinter.code))//新增新的打印机类型
                {
                    var dialog = new PrintSignView(EnumOperateStatus.Create, CurrPrinter, printertype);
                    bool? result = dialog.ShowDialog(this.OwnerWindow);
                    if (result == false)
                    {
                        return;
                    }
                    PrintSignViewModel vm = (PrintSignViewModel)dialog.DataContext;
                    // After the dialog the slips are fetched again from the service for the
                    // dialog's printer, so BindPrintSignList reflects the service's data for that
                    // printer.
                    GetPrintSet(vm.CurrPrinter);
                }
                else
                {
                    var dialog = new PrintSignView(EnumOperateStatus.Modfiy, CurrPrinter, printertype);
                    bool? result = dialog.ShowDialog(this.OwnerWindow);
                    if (result == false)
                    {
                        return;
                    }
                    PrintSignViewModel vm = (PrintSignViewModel)dialog.DataContext;
                    GetPrintSet(vm.CurrPrinter);

                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(CurrPrinter.code))//新增新的打印机类型
                {
                    var dialog = new PrintLabelSignView(EnumOperateStatus.Create, CurrPrinter, printertype);
                    bool? result = dialog.ShowDialog(this.OwnerWindow);
                    if (result == false)
                    {
                        return;
                    }
                    PrintLabelSignViewModel vm = (PrintLabelSignViewModel)dialog.DataContext;
                    GetPrintSet(vm.CurrPrinter);
                }
                else
                {
                    var dialog = new PrintLabelSignView(EnumOperateStatus.Modfiy, CurrPrinter, printertype);
                    bool? result = dialog.ShowDialog(this.OwnerWindow);
                    if (result == false)
                    {
                        return;
                    }
                    PrintLabelSignViewModel vm = (PrintLabelSignViewModel)dialog.DataContext;
                    GetPrintSet(vm.CurrPrinter);
                }
            }
        }
        /// <summary>
        /// 取消
        /// </summary>
        private void Cancel()
        {
            this.BaseClose();//调用关闭
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void Ok()
        {
            // Ok and Cancel differ only in which base close method they call.
            BaseOKClose();
        }
        #endregion

        #region ICommand
        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            // Each read of a command property creates a new RelayCommand with no CanExecute check,
            // so every command here can always execute.
            get { return new RelayCommand(Cancel); }
        }
        /// <summary>
        /// 确认
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(Ok); }
        }
        /// <summary>
        /// 打印机编辑
        /// </summary>
        public ICommand EditPrinterCommand
        {
            get { return new RelayCommand(EditPrinter); }
        }
        /// <summary>
        /// Opens the slip editor that matches printertype.
        /// </summary>
        public ICommand EditPrintSignCommand
        {
            get { return new RelayCommand(EditPrintSign); }
        }
        /// <summary>
        /// 停用打印机
        /// </summary>
        public ICommand StopPrinterCommand
        {
            // Bound to PrinterStopCommand, which always disables; StartPrinterCommand toggles
            // instead.
            get { return new RelayCommand(PrinterStopCommand); }
        }
        /// <summary>
        /// 启用打印机
        /// </summary>
        public ICommand StartPrinterCommand
        {
            get { return new RelayCommand(PrinterstartCommand); }
        }
        /// <summary>
        /// 测试打印机
        /// </summary>
        public ICommand PrinterTestCommand
        {
            // Runs PrinterTest, which opens no dialog and leaves the screen open.
            get { return new RelayCommand(PrinterTest); }
        }
        /// <summary>
        /// 删除打印机
        /// </summary>
        public ICommand DelPrinterCommand
        {
            get { return new RelayCommand(DelPrinter); }
        }
        #endregion
    }
}
