/*
 * Backs the settings dialog for one receipt or label printer. The constructor takes a printer
 * record, an operation mode and a printer type, and fills derived display fields (pcprintflag,
 * pcwidth or labelwidth) on that record. In update mode it also loads the printer's assignment
 * rows from apiprn into BindPrintSignList and builds summary text for each row. Edit commands open
 * child dialogs; when a child returns, the code either replaces CurrPrinter and rebuilds its info
 * lines, or reloads the assignment rows. Enable, disable and delete write through apiprn and then
 * close this dialog, and the test command builds a short fixed slip and sends it through
 * prnmodelbus.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.PrintModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using SeviceLayer;

namespace DravaTro.ViewModel.PrintManage
{
    /// <summary>
    /// 打印机设置视图模型。
    /// </summary>
    public class PrinterSetViewModel : BaseViewModel
    {
        private IProductBusiness proBussiness = new ProductBusiness();
        /// <summary>
        /// Print API client: the code uses it to load assignment rows (PrintGetDetail), save the
        /// enabled flag (ModiprintSet) and delete the printer (DelprintSet).
        /// </summary>
        private IApiPrintBusiness apiprn = new ApiPrintBusiness();
        /// <summary>
        /// Used only by PrinterTestCommandMethod to send the assembled test lines to the printer.
        /// </summary>
        private IPrnModelBusiness prnmodelbus = new PrnModelBusiness();
        /// <summary>
        /// modiVisibility starts Collapsed and only the constructor's update branch sets it to
        /// Visible, so modify-only controls stay hidden when adding a printer. currPrinter is the
        /// record that every command reads and writes.
        /// </summary>
        private Visibility modiVisibility = Visibility.Collapsed;  private Printer_SignDto currPrinter;
        /// <summary>
        /// 当前打印机。
        /// </summary>
        public Printer_SignDto CurrPrinter
        {
            get { return currPrinter; }
            set
            {
                // Assigns the reference as given; EditPrinterCommandMethod replaces it with the
                // child editor's record after a completed edit.
                currPrinter = value;
                RaisePropertyChanged(() => CurrPrinter);
            }
        }
        /// <summary>
        /// Holds the rows exactly as PrintGetDetail returned them; initPrintSignList resets it to
        /// an empty collection before each load, so it is never left null after a load.
        /// </summary>
        private ObservableCollection<Print_SignDto> _printsignlist;
        public ObservableCollection<Print_SignDto> PrintSignList
        {
            get { return _printsignlist; }
            set
            {
                _printsignlist = value;
                RaisePropertyChanged(() => PrintSignList);
            }
        }
        /// <summary>
        /// The list the view binds to. It is created once in the constructor, and initPrintSignList
        /// then clears and refills it in place rather than swapping the instance, so the bound
        /// control receives Clear and Add notifications.
        /// </summary>
        private ObservableCollection<Print_SignDto> _bindprintsignlist;
        public ObservableCollection<Print_SignDto> BindPrintSignList
        {
            get { return _bindprintsignlist; }
            set
            {
                _bindprintsignlist = value;
                RaisePropertyChanged(() => BindPrintSignList);
            }
        }
        /// <summary>
        /// 模式。
        /// </summary>
        public Visibility ModiVisibility
        {
            get { return modiVisibility; }
            set
            {
                modiVisibility = value;
                RaisePropertyChanged(() => ModiVisibility);
            }
        }
        /// <summary>
        /// Printer type, 1 for receipt and any other value for label. The constructor overwrites
        /// this default, and every later branch between receipt and label behaviour reads this
        /// field.
        /// </summary>
        private int printtypes = 1;
        /// <summary>
        /// Initial caption only; the constructor replaces it from stopflag before the view shows
        /// it.
        /// </summary>
        private string stopandstartext = "停用";
        /// <summary>
        /// 取消。
        /// </summary>
        public ICommand CancelCommand { get { return new RelayCommand(CancelCommandMethod, false); } }
        /// <summary>
        /// OK。
        /// </summary>
        public ICommand OkCommand { get { return new RelayCommand(OkCommandMethod, false); } }
        /// <summary>
        /// edit打印机。
        /// </summary>
        public ICommand EditPrinterCommand { get { return new RelayCommand(EditPrinterCommandMethod, false); } }
        /// <summary>
        /// edit打印标签。
        /// </summary>
        public ICommand EditPrintSignCommand { get { return new RelayCommand(EditPrintSignCommandMethod, false); } }
        /// <summary>
        /// 停用。
        /// </summary>
        public ICommand StopPrinterCommand { get { return new RelayCommand(StopPrinterCommandMethod, false); } }
        /// <summary>
        /// 启用。
        /// </summary>
        public ICommand StartPrinterCommand { get { return new RelayCommand(StartPrinterCommandMethod, false); } }
        /// <summary>
        /// 打印机测试。
        /// </summary>
        public ICommand PrinterTestCommand { get { return new RelayCommand(PrinterTestCommandMethod, false); } }
        /// <summary>
        /// del打印机。
        /// </summary>
        public ICommand DelPrinterCommand { get { return new RelayCommand(DelPrinterCommandMethod, false); } }
        /// <summary>
        /// Caption of the enable/disable toggle. StartPrinterCommandMethod flips it after each save
        /// so it always offers the opposite of the state just written.
        /// </summary>
        public string StartAndStopText
        {
            get
            {
                return stopandstartext;
            }
            set
            {
                stopandstartext = value;
                RaisePropertyChanged(() => StartAndStopText);
            }
        }
        /// <summary>
        /// 实例化<see cref="PrinterSetViewModel"/>。
        /// </summary>
        /// <param name="operstatu"></param>
        /// <param name="tmpPrinter"></param>
        public PrinterSetViewModel(EnumOperateStatus operstatu, Printer_SignDto tmpPrinter,int printertype)
        {
            // Stored first because the width mapping below, and every command later on, branches
            // on the printer type.
            printtypes = printertype;
            // A null tmpPrinter leaves CurrPrinter null, so the next check creates an empty record
            // and the rest of the constructor never dereferences null.
            if (tmpPrinter != null)
            {
                CurrPrinter = tmpPrinter;
            }
            if (CurrPrinter == null)
            {
                CurrPrinter = new Printer_SignDto();
            }
            // Copies dishids into kitchenids only when dishids has visible text; otherwise the
            // record keeps its existing kitchenids value.
            if (!string.IsNullOrWhiteSpace(CurrPrinter.dishids))
            {
                CurrPrinter.kitchenids = CurrPrinter.dishids;
            }
            // Must be created before initPrintSignList runs, because that method calls Clear on it
            // and would fail on a null collection.
            BindPrintSignList = new ObservableCollection<Print_SignDto>();
            // Maps the printflag model string to the pcprintflag code; several models share a
            // code, for example "2000", "3300" and "3306" all give "3", while "33209" and "6699"
            // give "4". Any other printflag, including the numeric port codes used elsewhere,
            // leaves pcprintflag as it was.
            switch (CurrPrinter.printflag)
            {
                case "9917":
                    {
                        CurrPrinter.pcprintflag = "1";
                    }
                    break;
                case "9917W":
                    {
                        CurrPrinter.pcprintflag = "2";
                    }
                    break;
                case "3300":
                    {
                        CurrPrinter.pcprintflag = "3";
                    }
                    break;
                case "2000":
                    {
                        CurrPrinter.pcprintflag = "3";
                    }
                    break;
                case "33209":
                    {
                        CurrPrinter.pcprintflag = "4";
                    }
                    break;
                case "3306":
                    {
                        CurrPrinter.pcprintflag = "3";
                    }
                    break;
                case "6699":
                    {
                        CurrPrinter.pcprintflag = "4";
                    }
                    break;
                default:
                    {

                    }
                    break;
            }
            // Receipt printers: turns the width code into pcwidth, so "1" gives "58", "2" gives
            // "80" and "3" gives "76". Any other value, null included, gives "40".
            if (printertype == 1)
            {
                switch (CurrPrinter.width)
                {
                    case "1":
                        {
                           CurrPrinter.pcwidth = "58";
                        }
                        break;
                    case "2":
                        {
                            CurrPrinter.pcwidth = "80";
                        }
                        break;
                    case "3":
                        {
                            CurrPrinter.pcwidth = "76";
                        }
                        break;
                    default:
                        {
                            CurrPrinter.pcwidth = "40";
                        }
                        break;
                }
            }
            else
            {
                // Label printers: labelwidth defaults to "30.0" and is overridden only by an exact
                // string match on both width and height. For example, width "60.0" with height
                // "40.0" gives "45.2", while "60" and "40" match nothing and keep "30.0". pcwidth
                // is not touched on this path.
                CurrPrinter.labelwidth = "30.0";
                if (CurrPrinter.width == "76.0" && CurrPrinter.height == "51.0")
                {
                    CurrPrinter.labelwidth = "24.5";
                }
                if (CurrPrinter.width == "50.0" && CurrPrinter.height == "30.0")
                {
                    CurrPrinter.labelwidth = "30.0";
                }
                if (CurrPrinter.width == "40.0" && CurrPrinter.height == "25.0")
                {
                    CurrPrinter.labelwidth = "30.0";
                }
                if (CurrPrinter.width == "58.0" && CurrPrinter.height == "40.0")
                {
                    CurrPrinter.labelwidth = "45.0";
                }
                if (CurrPrinter.width == "60.0" && CurrPrinter.height == "40.0")
                {
                    CurrPrinter.labelwidth = "45.2";
                }
            }
            // Update mode only: shows the modify controls and loads the assignment rows for the
            // record passed in. In add mode the list stays empty until EditPrintSignCommandMethod
            // reloads it.
            if (operstatu == EnumOperateStatus.Modi)
            {
                ModiVisibility = Visibility.Visible;
                initPrintSignList(tmpPrinter);
            }
            //设置启用和停用
            if (CurrPrinter.stopflag == "1")
            {
                // stopflag "1" is the enabled state (StartPrinterCommandMethod writes "1" when
                // enabling), so the toggle offers 停用. Any other value, empty or null included,
                // falls to the else branch and offers 启用.
                StartAndStopText = "停用";
            }
            else
            {
                StartAndStopText = "启用";
            }
        }
        /// <summary>
        /// 初始化打印排序。
        /// </summary>
        /// <param name="printer"></param>
        private void initPrintSignList( Printer_SignDto printer)
        {
            kitchengetListDto businesskitchenlist = new kitchengetListDto();
            // Reset first so a failed or empty API result leaves an empty list rather than the
            // rows from a previous load.
            PrintSignList = new ObservableCollection<Print_SignDto>();
            BusinessResult printergetrs = apiprn.PrintGetDetail(printer, false);
            if (printergetrs.Success && printergetrs.Data != null)
            {
                // The cast assumes Data is exactly an ObservableCollection<Print_SignDto>; any
                // other type throws InvalidCastException, which this method does not catch.
                PrintSignList = (ObservableCollection<Print_SignDto>)printergetrs.Data;            
            }
            // Cleared in place so the binding keeps the same collection instance. Rows from a
            // previous load disappear even when the new call returned nothing.
            BindPrintSignList.Clear();
            if (PrintSignList != null && PrintSignList.Count() > 0)
            {
                foreach (Print_SignDto item in PrintSignList)
                {
                    // opertype "1" rows get two summary lines built from their order fields. A
                    // field is shown only when it is non-blank and parses above zero, and
                    // Convert.ToInt32 throws FormatException on non-numeric text. For example,
                    // yjorder "2", jzorder "0" and kdorder "03" give lineinfo1 "预结:2;开单:3;",
                    // because zero is skipped and the leading zero disappears on reformatting.
                    if (item.opertype == "1")
                    {
                        string showText2 = "";
                        string showText1 = "";
                        if (!string.IsNullOrWhiteSpace(item.yjorder) && Convert.ToInt32(item.yjorder) > 0)
                        {
                            showText1 = showText1 + "预结:" + Convert.ToInt32(item.yjorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.jzorder) && Convert.ToInt32(item.jzorder) > 0)
                        {
                            showText1 = showText1 + "加赠:" + Convert.ToInt32(item.jzorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.kdorder) && Convert.ToInt32(item.kdorder) > 0)
                        {
                            showText1 = showText1 + "开单:" + Convert.ToInt32(item.kdorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.ydaorder) && Convert.ToInt32(item.ydaorder) > 0)
                        {
                            showText1 = showText1 + "已打菜:" + Convert.ToInt32(item.ydaorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.czorder) && Convert.ToInt32(item.czorder) > 0)
                        {
                            showText1 = showText1 + "重做:" + Convert.ToInt32(item.czorder).ToString() + ";";
                        }
                        // Always assigned, so a row with no positive fields in this group ends up
                        // with an empty first line rather than keeping any text it arrived with.
                        item.lineinfo1 = showText1;

                        // The second line uses a separate set of order fields, with the same rule
                        // of non-blank and above zero, in this fixed order: jborder, ydorder,
                        // jcorder, yajorder, ztorder.
                        if (!string.IsNullOrWhiteSpace(item.jborder) && Convert.ToInt32(item.jborder) > 0)
                        {
                            showText2 = showText2 + "急标:" + Convert.ToInt32(item.jborder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.ydorder) && Convert.ToInt32(item.ydorder) > 0)
                        {
                            showText2 = showText2 + "已打:" + Convert.ToInt32(item.ydorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.jcorder) && Convert.ToInt32(item.jcorder) > 0)
                        {
                            showText2 = showText2 + "究查:" + Convert.ToInt32(item.jcorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.yajorder) && Convert.ToInt32(item.yajorder) > 0)
                        {
                            showText2 = showText2 + "已加急:" + Convert.ToInt32(item.yajorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.ztorder) && Convert.ToInt32(item.ztorder) > 0)
                        {
                            showText2 = showText2 + "暂停:" + Convert.ToInt32(item.ztorder).ToString() + ";";
                        }
                        item.lineinfo2 = showText2;
                    }
                    // opertype "2" rows: the first line is the area name after a fixed label, and
                    // a null areaname still yields the label alone. The second line lists the
                    // positive label-order fields, with ztorder shared with the type "1" rules.
                    if (item.opertype == "2")
                    {
                        string labled = "标签区域:" + item.areaname;
                        item.lineinfo1 = labled;
                        string showText2 = "";
                        if (!string.IsNullOrWhiteSpace(item.cporder) && Convert.ToInt32(item.cporder) > 0)
                        {
                            showText2 = showText2 + "出品:" + Convert.ToInt32(item.cporder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.tcorder) && Convert.ToInt32(item.tcorder) > 0)
                        {
                            showText2 = showText2 + "特出品:" + Convert.ToInt32(item.tcorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.ccorder) && Convert.ToInt32(item.ccorder) > 0)
                        {
                            showText2 = showText2 + "超期:" + Convert.ToInt32(item.ccorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.qcorder) && Convert.ToInt32(item.qcorder) > 0)
                        {
                            showText2 = showText2 + "缺菜:" + Convert.ToInt32(item.qcorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.gqorder) && Convert.ToInt32(item.gqorder) > 0)
                        {
                            showText2 = showText2 + "估清:" + Convert.ToInt32(item.gqorder).ToString() + ";";
                        }
                        if (!string.IsNullOrWhiteSpace(item.ztorder) && Convert.ToInt32(item.ztorder) > 0)
                        {
                            showText2 = showText2 + "暂停:" + Convert.ToInt32(item.ztorder).ToString() + ";";
                        }
                        item.lineinfo2 = showText2;
                    }
                    // opertype "3" rows only get lineinfo2 from btorder; their lineinfo1 keeps
                    // whatever value the API supplied.
                    if (item.opertype == "3")
                    {
                        string showText2 = "";
                        if (!string.IsNullOrWhiteSpace(item.btorder) && Convert.ToInt32(item.btorder) > 0)
                        {
                            showText2 = showText2 + "宝塔:" + Convert.ToInt32(item.btorder).ToString() + ";";
                        }
                        item.lineinfo2 = showText2;
                    }                  
                    // Every row is added whatever its opertype; rows with other opertype values
                    // appear with their lineinfo fields untouched.
                    BindPrintSignList.Add(item);
                }
            }
        }

        /// <summary>
        /// 初始化 打印机信息。
        /// </summary>
        /// <param name="printer"></param>
        private void initPrinterMsg(Printer_SignDto printer)
        {
            // Writes two display lines onto the given record: lineinfo1 names the connection and
            // lineinfo2 the paper. It runs after each printer edit, because the editor hands back
            // a record whose lines were not built here.
            string machinseno = "";
            string config1 = "";
            if (printtypes == 1)
            {
                machinseno = "";
                config1 = "纸张参数";
                // Receipt width codes "1" to "4" map to the paper value shown; any other code
                // leaves config1 as the bare label with no value.
                switch (printer.width)
                {
                    case "1":
                        {
                            config1 = "纸张参数:58";
                        }
                        break;
                    case "2":
                        {
                            config1 = "纸张参数:80";
                        }
                        break;
                    case "3":
                        {
                            config1 = "纸张参数:76";
                        }
                        break;
                    case "4":
                        {
                            config1 = "纸张参数:40";
                        }
                        break;
                }
                // Here printflag is read as a numeric connection code, not the model strings
                // matched in the constructor. Codes 1 and 5 show the driver name, 2 the IP, 4
                // pono, and 6 and 7 comno, while any other code leaves machinseno empty.
                switch (printer.printflag)
                {
                    case "1":
                        {
                            machinseno = "USB驱动:" + printer.divername;
                        }
                        break;
                    case "2":
                        {
                            machinseno = "IP?" + printer.ip;
                        }
                        break;
                    case "4":
                        {
                            machinseno = "机号?" + printer.pono;
                        }
                        break;
                    case "5":
                        {
                            machinseno = "USB驱动:" + printer.divername;
                        }
                        break;
                    case "6":
                        {
                            machinseno = "串口号:" + printer.comno;
                        }
                        break;
                    case "7":
                        {
                            machinseno = "端口号:" + printer.comno;
                        }
                        break;
                }
                printer.lineinfo1 = machinseno;
                // Always prefixes config1, so even an unmatched width still produces a non-empty
                // second line.
                printer.lineinfo2 = "?" + config1;
            }
            else
            {
                string paper = "";
                string prnflag = "";
                // Label paper text joins the raw width and height strings, for example "60.0" and
                // "40.0" give "60.0X40.0?|", and null parts simply contribute nothing.
                prnflag = printer.width + "X" + printer.height + "?|";
                // Same connection-code mapping as the receipt branch, except that code 6 is
                // labelled as a port number here instead of a serial number.
                switch (printer.printflag)
                {
                    case "1":
                        {
                            paper = "USB驱动:" + printer.divername;
                        }
                        break;
                    case "2":
                        {
                            paper = "IP:" + printer.ip;
                        }
                        break;
                    case "4":
                        {
                            paper = "机号:" + printer.pono;
                        }
                        break;
                    case "5":
                        {
                            paper = "USB驱动:" + printer.divername;
                        }
                        break;
                    case "6":
                        {
                            paper = "端口号:" + printer.comno;
                        }
                        break;
                    case "7":
                        {
                            paper = "端口号:" + printer.comno;
                        }
                        break;
                }
                printer.lineinfo1 = paper;
                printer.lineinfo2 = "纸张参数" + prnflag;
            }
        }

        /// <summary>
        /// 打印机测试。
        /// </summary>
        private void PrinterTestCommandMethod()
        {
            // Any exception, such as a non-numeric printflag or a failure inside the print call,
            // is caught and the failure message is shown.
            try
            {
                if (CurrPrinter != null)
                {
                    PrinterParam prinparam = new PrinterParam();//打印参数
                    PrnSendModel mode = new PrnSendModel(); //打印方式
                    List<PrnTicketInfo> prn4CPContentList = new List<PrnTicketInfo>();
                    PrnTicketInfo prnInfo;
                    // Convert.ToInt32 turns a null printflag into 0, which falls to the default
                    // case. A model string such as "9917W" throws FormatException and ends the
                    // test through the catch.
                    int prnport = Convert.ToInt32(CurrPrinter.printflag);
                    // Picks the port type from the connection code. Codes 4 and 5, and any unknown
                    // value, hit the default branch and leave PrnPortType unset.
                    switch (prnport)
                    {
                        case 1://usb端口
                            {
                                prinparam.PrnPortType = "USB";
                                prinparam.PrnDrvByUSB = "USB";
                                break;
                            }
                        case 2://网络端口
                            {
                                prinparam.PrnPortType = "NET";
                                prinparam.PrnDrvByUSB = "USB";
                                break;
                            }
                        case 3://RS232串口
                            {
                                prinparam.PrnPortType = "SERIAL";
                                prinparam.PrnPort = CurrPrinter.comno;
                                break;
                            }
                        case 6://RS422串口
                            {
                                prinparam.PrnPortType = "Serial422";
                                prinparam.PrnPort = CurrPrinter.comno;
                                break;
                            }
                        case 7://兼容模式
                            {
                                prinparam.PrnPortType = "Serial422";
                                prinparam.PrnIPAddress = CurrPrinter.ip;
                                prinparam.PrnPort = "9100";
                            }
                            break;
                        default:
                            {
                                break;
                            }
                    }
                    // The driver name is set for every port type, not just USB.
                    prinparam.PrnName = CurrPrinter.divername;
                    // The width code picks the line width in characters, which bounds the second
                    // test line. For example, width "2" gives "46", and any code other than "1" to
                    // "3" gives "30".
                    switch (CurrPrinter.width)
                    {
                        case "1":
                            {
                                prinparam.PrnWordWidth = "4";
                            }
                            break;
                        case "2":
                            {
                                prinparam.PrnWordWidth = "46";
                            }
                            break;
                        case "3":
                            {
                                prinparam.PrnWordWidth = "44";
                            }
                            break;
                        default:
                            {
                                prinparam.PrnWordWidth = "30";
                            }
                            break;
                    }
                    prinparam.PrnBaud = CurrPrinter.baudname;
                    mode.PrnTicketNums = 1;
                    // The raw width and height strings go to the send model unchanged; for receipt
                    // printers width holds the code ("1" to "3") rather than the mapped value.
                    mode.RepWidth = CurrPrinter.width;
                    mode.RepHeight = CurrPrinter.height;

                    // Each PrnTicketInfo is one printed line; the font number and the bold flag
                    // (iSolid) differ per line, and lines print in the order they are added to the
                    // list.
                    prnInfo = new PrnTicketInfo();
                    prnInfo.sPrnLineStr = "这是一个测试热敏电脑 小票打印机的内容					";
                    prnInfo.iUnderLine = 0;
                    prnInfo.iPrnFontNo = 16;
                    prnInfo.iSolid = 1;
                    prnInfo.iHeigtTimes = 0;
                    prn4CPContentList.Add(prnInfo);

                    prnInfo = new PrnTicketInfo();
                    // The line-width value from the switch above is passed to the cut, so the
                    // length of this sample line follows the paper code.
                    prnInfo.sPrnLineStr = StringExtensions.SubStringByCharLeft("asd特特易是asdasadasdafasda时asd萨阿大苏打阿时代阿萨德阿萨德啊打开啊大啊佛啊啊发撒飞洒发发阿时代发萨达", Convert.ToInt32(prinparam.PrnWordWidth), "");
                    prnInfo.iUnderLine = 0;
                    prnInfo.iPrnFontNo = 8;
                    prnInfo.iSolid = 0;
                    prnInfo.iHeigtTimes = 0;
                    prn4CPContentList.Add(prnInfo);

                    prnInfo = new PrnTicketInfo();
                    prnInfo.sPrnLineStr = "打印机名称:" + CurrPrinter.name;
                    prnInfo.iUnderLine = 0;
                    prnInfo.iPrnFontNo = 10;
                    prnInfo.iSolid = 1;
                    prnInfo.iHeigtTimes = 0;
                    prn4CPContentList.Add(prnInfo);

                    prnInfo = new PrnTicketInfo();
                    // A timestamp on the slip lets staff tell successive test prints apart.
                    prnInfo.sPrnLineStr = "打印时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    prnInfo.iUnderLine = 0;
                    prnInfo.iPrnFontNo = 10;
                    prnInfo.iSolid = 1;
                    prnInfo.iHeigtTimes = 0;
                    prn4CPContentList.Add(prnInfo);

                    // The IP line is printed only when ip holds real text; an empty value or a
                    // lone "/" is skipped.
                    if (!string.IsNullOrEmpty(CurrPrinter.ip) && CurrPrinter.ip != "/")
                    {
                        prnInfo = new PrnTicketInfo();
                        prnInfo.sPrnLineStr = "IP地址:" + CurrPrinter.ip;
                        prnInfo.iUnderLine = 0;
                        prnInfo.iPrnFontNo = 10;
                        prnInfo.iSolid = 1;
                        prnInfo.iHeigtTimes = 0;
                        prn4CPContentList.Add(prnInfo);
                    }

                    if (prn4CPContentList != null)
                    {
                        // Copies the printer's fm settings and identity fields into the parameter
                        // block; printnums follows the single copy set on mode above.
                        prinparam.fmflag = CurrPrinter.fmflag;
                        prinparam.fmcount = CurrPrinter.fmcount;
                        prinparam.fmtime = CurrPrinter.fmtime;
                        prinparam.printercode = CurrPrinter.code;
                        prinparam.printername = CurrPrinter.name;
                        prinparam.tablename = "";
                        prinparam.sendtime = DateTime.Now;
                        prinparam.printtime = DateTime.Now;
                        prinparam.billno = "";
                        prinparam.ireptype = 1;
                        prinparam.printername = CurrPrinter.name;
                        prinparam.printstatus = 0;
                        prinparam.printmode = 1;
                        prinparam.reprintnums = 0;
                        prinparam.printnums = mode.PrnTicketNums;
                        prinparam.dishid = "";
                        // Only an EnumPrinterStatus.Normal result shows the success box; every
                        // other status shows the failure message.
                        if (prnmodelbus.AllPrnContent(prn4CPContentList, prinparam, mode, 1, 0, true) == EnumPrinterStatus.Normal)
                        {
                            CMessageBox.ShowOK("打印完成。", "", 3);
                        }
                        else
                        {
                            CMessageBox.Show("打印失败。", 3, "");
                        }
                    }
                }
            }
            catch
            {
                CMessageBox.Show("打印失败。", 3, "");
            }
        }
        //停用打印机。
        private void StopPrinterCommandMethod()
        {
            if (CurrPrinter != null)
            {
                // Written to the local record before the save, then the whole record goes to
                // ModiprintSet; a failed save puts the old flag back.
                string oldflag = CurrPrinter.stopflag;
                CurrPrinter.stopflag = "0";
                var result = apiprn.ModiprintSet(CurrPrinter, true, false);
                if (result.Success == true)
                {
                    CMessageBox.ShowOK("停用成功。", "", 3);
                }
                else
                {
                    CMessageBox.Show("修改失败，原因:" + result.Message, 3,"");
                    CurrPrinter.stopflag = oldflag;
                }
            }
            else
            {
                CMessageBox.Show("修改失败。", 3, "");
            }
            // Closes in every path, including failure, so the caller has to reload to see the
            // stored state.
            BaseClose();
        }
        /// <summary>
        /// 启用打印机。
        /// </summary>
        private void StartPrinterCommandMethod()
        {
            if (CurrPrinter != null)
            {
                // Acts as a toggle: "0" or empty enables the printer, and any other value, such as
                // "1", disables it, so this one command handles both directions.
                string oldflag = CurrPrinter.stopflag;
                if (CurrPrinter.stopflag == "0" || string.IsNullOrEmpty(CurrPrinter.stopflag))
                {
                    CurrPrinter.stopflag = "1";
                    var result = apiprn.ModiprintSet(CurrPrinter, true, false);
                    if (result.Success == true)
                    {
                        CMessageBox.ShowOK("启用成功。", "", 3);
                        // The caption is set from the save result: after a successful enable it
                        // offers disabling, and after a failure it keeps offering enabling.
                        StartAndStopText = "停用";
                    }
                    else
                    {
                        CMessageBox.Show("操作失败，原因:" + result.Message, 3, "");
                        CurrPrinter.stopflag = oldflag;
                        StartAndStopText = "启用";
                    }
                }
                else
                {
                    // Disable branch: writes "0" and saves; on success the caption switches to
                    // offer enabling again.
                    CurrPrinter.stopflag = "0";
                    var result = apiprn.ModiprintSet(CurrPrinter, true, false);
                    if (result.Success == true)
                    {
                        CMessageBox.ShowOK("停用成功。", "", 3);
                        StartAndStopText = "启用";
                    }
                    else
                    {
                        CMessageBox.Show("操作失败，原因:" + result.Message, 3, "");
                        CurrPrinter.stopflag = oldflag;
                        StartAndStopText = "停用";
                    }
                }
            }
            else
            {
                CMessageBox.Show("修改失败，无此打印机。", 3,"");
            }

            // Always closes the dialog once the save attempt or the missing-printer message has
            // finished.
            BaseClose();
        }
        /// <summary>
        /// 删除打印机。
        /// </summary>
        private void DelPrinterCommandMethod()
        {
            if (CurrPrinter!=null)
            {
                // Sends the current record to DelprintSet; the outcome message includes the
                // server's reason on failure.
                var result = apiprn.DelprintSet(CurrPrinter,false);
                if (result.Success== true)
                {
                    CMessageBox.ShowOK("删除成功。", "", 3);
                }
                else
                {
                    CMessageBox.Show("删除失败，原因:" + result.Message, 3, "");
                }
            }
            else
            {
                CMessageBox.Show("删除失败，无此打印机。", 3,"");
            }
            // Closes in every path, so a failed delete still dismisses the dialog after its
            // message.
            BaseClose();
        }
        /// <summary>
        /// edit打印机。
        /// </summary>
        private void EditPrinterCommandMethod()
        {
            // A blank code marks a printer not yet saved, so the editor opens in ADD mode with no
            // record; otherwise it opens in UPT mode on the current record.
            if (string.IsNullOrWhiteSpace(CurrPrinter.code))
            {
                View.PrintManage.PrinterEditView PrinteradddView = new View.PrintManage.PrinterEditView(EnumOperateStatus.Add, null,printtypes);//设置操作选项
                bool? res = PrinteradddView.ShowDialog(OwnerWindow);
                // Only an explicit false cancels; a null dialog result goes on to read the
                // editor's record.
                if (res == false)
                {
                    return;
                }
                PrinterEditViewModel PrinteradddViewMode = (PrinterEditViewModel)PrinteradddView.DataContext;
                // The editor's record replaces the current one, then initPrinterMsg rebuilds its
                // two display lines.
                CurrPrinter = PrinteradddViewMode.CurrPrinter;
                initPrinterMsg(CurrPrinter);           
            }
            else
            {
                if (CurrPrinter != null)
                {
                    View.PrintManage.PrinterEditView PrinteruptView = new View.PrintManage.PrinterEditView(EnumOperateStatus.Modi, CurrPrinter,printtypes);//设置操作选项
                    bool? res = PrinteruptView.ShowDialog(OwnerWindow);
                    if (res == false)
                    {
                        return;
                    }
                    PrinterEditViewModel PrinterUptViewMode = (PrinterEditViewModel)PrinteruptView.DataContext;
                    // Same replace-and-refresh step as the add path, so the view shows the edited
                    // connection and paper text.
                    CurrPrinter = PrinterUptViewMode.CurrPrinter;
                    initPrinterMsg(CurrPrinter);  //刷新打印机信息
                }
                else
                {
                    // Reached only when code is non-blank yet CurrPrinter is null.
                    CMessageBox.Show("修改失败，无此打印机。", 3, "");
                }
            }
        }
        /// <summary>
        /// 修改打印标签。
        /// </summary>
        private void EditPrintSignCommandMethod()
        {
            //小票
            if (printtypes == 1)
            {
                // Receipt printers use PrintSignView. A blank code opens it in ADD mode, otherwise
                // in UPT mode, and both pass the current record.
                if (string.IsNullOrWhiteSpace(CurrPrinter.code))
                {
                    View.PrintManage.PrintSignView PrintadddView = new View.PrintManage.PrintSignView(EnumOperateStatus.Add, CurrPrinter,printtypes);//设置操作选项
                    bool? res = PrintadddView.ShowDialog(OwnerWindow);
                    if (res == false)
                    {
                        return;
                    }
                    PrintSignViewModel PrintadddViewMode = (PrintSignViewModel)PrintadddView.DataContext;
                    // Reloads the assignment rows for the record held by the child view model, so
                    // BindPrintSignList shows what the child saved.
                    initPrintSignList(PrintadddViewMode.CurrPrinter);  //刷新打印设置信息
                }
                else
                {
                    View.PrintManage.PrintSignView PrintuptView = new View.PrintManage.PrintSignView(EnumOperateStatus.Modi, CurrPrinter,printtypes);//设置操作选项
                    bool? res = PrintuptView.ShowDialog(OwnerWindow);
                    if (res == false)
                    {
                        return;
                    }
                    PrintSignViewModel PrintadddViewMode = (PrintSignViewModel)PrintuptView.DataContext;
                    // Same reload as the add path after a completed update.
                    initPrintSignList(PrintadddViewMode.CurrPrinter);  //刷新打印设置信息
                }
            }
            else
            {
                // Label printers use PrintLabelSignView with the same ADD/UPT choice on a blank
                // code.
                if (string.IsNullOrWhiteSpace(CurrPrinter.code))
                {
                    View.PrintManage.PrintLabelSignView PrintadddView = new View.PrintManage.PrintLabelSignView(EnumOperateStatus.Add, CurrPrinter, printtypes);//设置操作选项
                    bool? res = PrintadddView.ShowDialog(OwnerWindow);
                    if (res == false)
                    {
                        return;
                    }
                    PrintLabelSignViewModel PrintadddViewMode = (PrintLabelSignViewModel)PrintadddView.DataContext;
                    // Reloads from the child's record so the label area and order summaries are
                    // rebuilt.
                    initPrintSignList(PrintadddViewMode.CurrPrinter);  //刷新打印设置信息
                }
                else
                {
                    View.PrintManage.PrintLabelSignView PrintuptView = new View.PrintManage.PrintLabelSignView(EnumOperateStatus.Modi, CurrPrinter, printtypes);//设置操作选项
                    bool? res = PrintuptView.ShowDialog(OwnerWindow);
                    if (res == false)
                    {
                        return;
                    }
                    PrintLabelSignViewModel PrintadddViewMode = (PrintLabelSignViewModel)PrintuptView.DataContext;
                    // After a completed update, reloads the rows from the label child's record.
                    initPrintSignList(PrintadddViewMode.CurrPrinter);  //刷新打印设置信息
                }
            }
        }
        /// <summary>
        /// 取消操作。
        /// </summary>
        private void CancelCommandMethod()
        {
            // Closes through the base helper without the OK variant used by OkCommandMethod.
            BaseClose();
        }
        /// <summary>
        /// OK操作。
        /// </summary>
        private void OkCommandMethod()
        {
            // Uses the base OK close helper, which is the only difference from
            // CancelCommandMethod.
            BaseOKClose();
        }
    }
}
