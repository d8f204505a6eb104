/*
 * Drives the printer setup dialog. The constructor turns a stored printer record into the values
 * the view edits, loads three lists of dishes that can be bound to the printer (pay, kitchen and
 * label), and ticks the dishes the printer already holds. ShowVisibilityProperty decides which
 * input fields show for the chosen connection mode, and RefreshVisibilityCommand reruns it. The
 * test command builds a short ticket from the current settings and sends it through the print
 * model business. The OK command saves in two calls, first the printer itself and then the
 * comma-joined ids of every ticked dish; both calls read and rewrite the shared CurrPrinter
 * object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.PrintModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.PrintManage
{
    /// <summary>
    /// 智云打印机维护
    /// </summary>
    public class PrinterSetNewViewModel : BaseViewModel
    {
        /// <summary>
        /// Each view model instance creates its own business objects. kitchengetList,
        /// PrintGetDetail, PrintbindPrint and ModiprintSet all go through iPrinterBusiness, while
        /// iPrnModelBll only sends the test ticket.
        /// </summary>
        IProductBusiness iProductBusiness = new ProductBusiness();//厨打菜品业务
        IApiPrintBusiness iPrinterBusiness = new ApiPrintBusiness();//打印机业务
        IPrnModelBusiness iPrnModelBll = new PrnModelBusiness();//打印机业务类

        /// <summary>
        /// Shared by every command. The constructor fills its derived pcprintflag, pcwidth and
        /// labelwidth fields, and SavePrinter, BindPrintSign and PrinterTest write width, height,
        /// code and the dish id lists back onto this same object.
        /// </summary>
        private Printer_SignDto m_CurrPrinter; //当前打印机
        private bool m_IsMainDevFlag; //是否主机
        private int m_TabPrinterTypeSelIndex;
        private int m_TabPrinterBrandSelIndex;
        private int m_TabPrinterPageWidthSelIndex;
        /// <summary>
        /// Has no initializer, so it starts as Visible, the zero value of Visibility, until
        /// ShowVisibilityProperty sets it at the end of the constructor.
        /// </summary>
        private Visibility m_PrinterNameVisibility; //打印机名称显示
        private Visibility m_DriverNameVisibility; //驱动显示
        /// <summary>
        /// Set once in the constructor; SavePrinter reads it to choose between adding and modifying
        /// the printer.
        /// </summary>
        private EnumOperateStatus clOperStatus; //操作状态
        /// <summary>
        /// Fixed by the constructor argument. Value 1 selects the receipt layout and receipt width
        /// mapping, and any other value selects the label layout in the constructor and
        /// SavePrinter. PrinterTest sends a ticket only for 1 or 2.
        /// </summary>
        private int PrintType = 1; //1小票 2标签

        /// <summary>
        /// These start Collapsed, so a field that a ShowVisibilityProperty branch does not name
        /// stays hidden until some branch sets it.
        /// </summary>
        private Visibility m_PrintBeepVisibility = Visibility.Collapsed; //声响显示
        private Visibility m_PrintIPVisibility = Visibility.Collapsed; //前置IP显示
        private Visibility m_PrintBrandNameVisibility = Visibility.Collapsed; //品牌显示
        private Visibility m_ComPortNoVisibility = Visibility.Collapsed; //com口显示
        private Visibility m_ComBaudVisibility = Visibility.Collapsed; //串行比特率显示
        private Visibility m_LPTVisibility = Visibility.Collapsed; //并行口显示
        private Visibility m_MakeNoVisibility = Visibility.Collapsed; //厂家编号显示
        private Visibility m_CheckCodeVisibility = Visibility.Collapsed; //验证码显示
        /// <summary>
        /// Has no initializer, so it starts as Visible, the zero value of Visibility.
        /// </summary>
        private Visibility m_OtherVisibility; //其他设备显示
        private Visibility m_SaiXiangVisibility = Visibility.Collapsed; //赛翔设备显示
        private Visibility m_FeiEVisibility = Visibility.Collapsed; //飞鹅设备显示
        #region 变量属性
        /// <summary>
        /// Key and value are identical, so whichever side the view binds, the selected text is the
        /// port name itself.
        /// </summary>
        public Dictionary<string, string> m_ComPortNoList = new Dictionary<string, string>() //串口Com口编号列表绑定
        {
            {"COM1","COM1"},
            {"COM2","COM2"},
            {"COM3","COM3"},
            {"COM4","COM4"},
            {"COM5","COM5"},
        };
        /// <summary>
        /// Baud rates are kept as strings; PrinterTest copies the printer's baudname into PrnBaud
        /// unchanged.
        /// </summary>
        public Dictionary<string, string> m_ComBaudList = new Dictionary<string, string>() //串口COM口的串行位速率
        {
            {"9600","9600"},
            {"19200","19200"},
            {"38400","38400"},
            {"57600","57600"},
            {"115200","115200"},
        };
        /// <summary>
        /// Parallel port names. In its printflag 6 case PrinterTest reads the port name from comno,
        /// the same field its serial case uses.
        /// </summary>
        public Dictionary<string, string> m_LPTList = new Dictionary<string, string>() //并行LPT口号
        {
            {"LPT1","LPT1"},
            {"LPT2","LPT2"},
            {"LPT3","LPT3"},
            {"LPT4","LPT4"},
            {"LPT5","LPT5"},
        };
        /// <summary>
        /// Replaced in the constructor by GetPrnNameList, which keys each installed printer by its
        /// own name.
        /// </summary>
        private Dictionary<string, string> m_PrinterDriverList = new Dictionary<string, string>();//驱动列表绑定
        private Visibility m_LabelVisibility;
        private Visibility m_PaperTypeVisibility;
        private Visibility m_CashVisibility;
        private string m_SignName;

        /// <summary>
        /// 当前打印机
        /// </summary>
        public Printer_SignDto CurrPrinter
        {
            get { return m_CurrPrinter; }
            set
            {
                // Every setter in this class raises PropertyChanged even when the value is
                // unchanged, so assigning the same object again still makes bound controls re-read
                // it.
                m_CurrPrinter = value;
                RaisePropertyChanged(() => CurrPrinter);
            }
        }
        /// <summary>
        /// 是否主机
        /// </summary>
        public bool IsMainDevFlag
        {
            get { return m_IsMainDevFlag; }
            set
            {
                m_IsMainDevFlag = value;
                RaisePropertyChanged(() => IsMainDevFlag);
            }
        }
        public int TabPrinterTypeSelIndex
        {
            get { return m_TabPrinterTypeSelIndex; }
            set
            {
                m_TabPrinterTypeSelIndex = value;
                RaisePropertyChanged(() => TabPrinterTypeSelIndex);
            }
        }
        public int TabPrinterBrandSelIndex
        {
            get { return m_TabPrinterBrandSelIndex; }
            set
            {
                m_TabPrinterBrandSelIndex = value;
                RaisePropertyChanged(() => TabPrinterBrandSelIndex);
            }
        }
        public int TabPrinterPageWidthSelIndex
        {
            get { return m_TabPrinterPageWidthSelIndex; }
            set
            {
                m_TabPrinterPageWidthSelIndex = value;
                RaisePropertyChanged(() => TabPrinterPageWidthSelIndex);
            }
        }
        /// <summary>
        /// 打印机名称显示
        /// </summary>
        public Visibility PrinterNameVisibility
        {
            get { return m_PrinterNameVisibility; }
            set
            {
                m_PrinterNameVisibility = value;
                RaisePropertyChanged(() => PrinterNameVisibility);
            }
        }
        /// <summary>
        /// 驱动显示
        /// </summary>
        public Visibility DriverNameVisibility
        {
            get { return m_DriverNameVisibility; }
            set
            {
                m_DriverNameVisibility = value;
                RaisePropertyChanged(() => DriverNameVisibility);
            }
        }
        /// <summary>
        /// ComPortNoList, ComBaudList and LPTList return the public fields above, but only a
        /// replacement made through the property raises PropertyChanged for the view.
        /// </summary>
        public Dictionary<string, string> ComPortNoList //串口Com口编号列表绑定
        {
            get { return m_ComPortNoList; }
            set
            {
                m_ComPortNoList = value;
                RaisePropertyChanged(() => ComPortNoList);
            }
        }
        public Dictionary<string, string> ComBaudList //串口COM口的串行位速率，
        {
            get { return m_ComBaudList; }
            set
            {
                m_ComBaudList = value;
                RaisePropertyChanged(() => ComBaudList);
            }
        }
        public Dictionary<string, string> LPTList //并行LPT口号
        {
            get { return m_LPTList; }
            set
            {
                m_LPTList = value;
                RaisePropertyChanged(() => LPTList);
            }
        }
        public Dictionary<string, string> PrinterDriverList
        {
            get { return m_PrinterDriverList; }
            set
            {
                m_PrinterDriverList = value;
                RaisePropertyChanged(() => PrinterDriverList);
            }
        }

        private string m_PrinterTipInfo = "提示:请点击左上方按钮进行关键信息录入!";
        private Visibility m_BindPrintVisibility;
        private Visibility m_BindPrintNoDataVisibility = Visibility.Collapsed;
        private Visibility m_BindPayVisibility;
        private Visibility m_BindPayNoDataVisibility = Visibility.Collapsed;
        private Visibility m_BindLabelVisibility;
        private Visibility m_BindLabelNoDataVisibility = Visibility.Collapsed;
        /// <summary>
        /// Scratch list reused for each of the three kitchengetList calls in the constructor; after
        /// construction it holds only the last (label) result.
        /// </summary>
        private ObservableCollection<Print_SignDto> m_PrintSignList;
        /// <summary>
        /// The three Bind lists hold the very Print_SignDto objects returned by the service, so a
        /// change to IsSelected on a shown row is what BindPrintSign later reads.
        /// </summary>
        private ObservableCollection<Print_SignDto> m_BindPrintSignList;
        private ObservableCollection<Print_SignDto> m_BindPayPrintSignList;
        private ObservableCollection<Print_SignDto> m_BindLabelPrintSignList;
        /// <summary>
        /// Dishes already bound to the printer being edited, as returned by PrintGetDetail; used
        /// only to pre-tick entries with a matching dishid.
        /// </summary>
        private ObservableCollection<Print_SignDto> m_CurrPrintSignList;
        /// <summary>
        /// The three Curr*PrintSign fields hold the row currently selected in each list;
        /// SelectedPrintSign toggles whichever one matches the clicked item's opertype.
        /// </summary>
        private Print_SignDto m_CurrPayPrintSign;
        private Print_SignDto m_CurrLabelPrintSign;
        private Print_SignDto m_CurrPrintSign;
        /// <summary>
        /// 声响显示
        /// </summary>
        public Visibility PrintBeepVisibility
        {
            get { return m_PrintBeepVisibility; }
            set
            {
                m_PrintBeepVisibility = value;
                RaisePropertyChanged(() => PrintBeepVisibility);
            }
        }
        /// <summary>
        /// 前置IP显示
        /// </summary>
        public Visibility PrintIPVisibility
        {
            get { return m_PrintIPVisibility; }
            set
            {
                m_PrintIPVisibility = value;
                RaisePropertyChanged(() => PrintIPVisibility);
            }
        }
        /// <summary>
        /// 品牌显示
        /// </summary>
        public Visibility PrintBrandNameVisibility
        {
            get { return m_PrintBrandNameVisibility; }
            set
            {
                m_PrintBrandNameVisibility = value;
                RaisePropertyChanged(() => PrintBrandNameVisibility);
            }
        }
        /// <summary>
        /// com口显示
        /// </summary>
        public Visibility ComPortNoVisibility
        {
            get { return m_ComPortNoVisibility; }
            set
            {
                m_ComPortNoVisibility = value;
                RaisePropertyChanged(() => ComPortNoVisibility);
            }
        }
        /// <summary>
        /// com口波特率
        /// </summary>
        public Visibility ComBaudVisibility
        {
            get { return m_ComBaudVisibility; }
            set
            {
                m_ComBaudVisibility = value;
                RaisePropertyChanged(() => ComBaudVisibility);
            }
        }
        /// <summary>
        /// LPT口显示
        /// </summary>
        public Visibility LPTVisibility
        {
            get { return m_LPTVisibility; }
            set
            {
                m_LPTVisibility = value;
                RaisePropertyChanged(() => LPTVisibility);
            }
        }
        /// <summary>
        /// 厂家编号显示
        /// </summary>
        public Visibility MakeNoVisibility
        {
            get { return m_MakeNoVisibility; }
            set
            {
                m_MakeNoVisibility = value;
                RaisePropertyChanged(() => MakeNoVisibility);
            }
        }
        /// <summary>
        /// 验证码显示
        /// </summary>
        public Visibility CheckCodeVisibility
        {
            get { return m_CheckCodeVisibility; }
            set
            {
                m_CheckCodeVisibility = value;
                RaisePropertyChanged(() => CheckCodeVisibility);
            }
        }
        /// <summary>
        /// 其他设备显示
        /// </summary>
        public Visibility OtherVisibility
        {
            get { return m_OtherVisibility; }
            set
            {
                m_OtherVisibility = value;
                RaisePropertyChanged(() => OtherVisibility);
            }
        }
        /// <summary>
        /// 赛翔设备显示
        /// </summary>
        public Visibility SaiXiangVisibility
        {
            get { return m_SaiXiangVisibility; }
            set
            {
                m_SaiXiangVisibility = value;
                RaisePropertyChanged(() => SaiXiangVisibility);
            }
        }
        /// <summary>
        /// 飞鹅设备显示
        /// </summary>
        public Visibility FeiEVisibility
        {
            get { return m_FeiEVisibility; }
            set
            {
                m_FeiEVisibility = value;
                RaisePropertyChanged(() => FeiEVisibility);
            }
        }
        /// <summary>
        /// 纸张类型显示
        /// </summary>
        public Visibility PaperTypeVisibility
        {
            get { return m_PaperTypeVisibility; }
            set
            {
                m_PaperTypeVisibility = value;
                RaisePropertyChanged(() => PaperTypeVisibility);
            }
        }
        /// <summary>
        /// 标签显示
        /// </summary>
        public Visibility LabelVisibility
        {
            get { return m_LabelVisibility; }
            set
            {
                m_LabelVisibility = value;
                RaisePropertyChanged(() => LabelVisibility);
            }
        }
        /// <summary>
        /// 小票显示
        /// </summary>
        public Visibility CashVisibility
        {
            get { return m_CashVisibility; }
            set
            {
                m_CashVisibility = value;
                RaisePropertyChanged(() => CashVisibility);
            }
        }
        /// <summary>
        /// 打印机名称
        /// </summary>
        public string SignName
        {
            get { return m_SignName; }
            set
            {
                m_SignName = value;
                RaisePropertyChanged(() => SignName);
            }
        }
        /// <summary>
        /// 打印机状态提示信息
        /// </summary>
        public string PrinterTipInfo
        {
            get { return m_PrinterTipInfo; }
            set
            {
                m_PrinterTipInfo = value;
                RaisePropertyChanged(() => PrinterTipInfo);
            }
        }

        /// <summary>
        /// 加载绑定厨打菜单
        /// </summary>
        public ObservableCollection<Print_SignDto> PrintSignList
        {
            get { return m_PrintSignList; }
            set
            {
                m_PrintSignList = value;
                RaisePropertyChanged(() => PrintSignList);
            }
        }
        /// <summary>
        /// 厨打绑定菜单
        /// </summary>
        public ObservableCollection<Print_SignDto> BindPrintSignList
        {
            get { return m_BindPrintSignList; }
            set
            {
                m_BindPrintSignList = value;
                RaisePropertyChanged(() => BindPrintSignList);
            }
        }
        /// <summary>
        /// 支付账户下对应厨打绑定菜单
        /// </summary>
        public ObservableCollection<Print_SignDto> BindPayPrintSignList
        {
            get { return m_BindPayPrintSignList; }
            set
            {
                m_BindPayPrintSignList = value;
                RaisePropertyChanged(() => BindPayPrintSignList);
            }
        }
        /// <summary>
        /// 标签打印绑定
        /// </summary>
        public ObservableCollection<Print_SignDto> BindLabelPrintSignList
        {
            get { return m_BindLabelPrintSignList; }
            set
            {
                m_BindLabelPrintSignList = value;
                RaisePropertyChanged(() => BindLabelPrintSignList);
            }
        }
        /// <summary>
        /// Shows the kitchen dish list; the constructor always sets it together with
        /// BindPrintNoDataVisibility so that exactly one of the two is visible.
        /// </summary>
        public Visibility BindPrintVisibility
        {
            get { return m_BindPrintVisibility; }
            set
            {
                m_BindPrintVisibility = value;
                RaisePropertyChanged(() => BindPrintVisibility);
            }
        }
        /// <summary>
        /// 没有绑定厨打信息
        /// </summary>
        public Visibility BindPrintNoDataVisibility
        {
            get { return m_BindPrintNoDataVisibility; }
            set
            {
                m_BindPrintNoDataVisibility = value;
                RaisePropertyChanged(() => BindPrintNoDataVisibility);
            }
        }
        /// <summary>
        /// 绑定支付打印
        /// </summary>
        public Visibility BindPayVisibility
        {
            get { return m_BindPayVisibility; }
            set
            {
                m_BindPayVisibility = value;
                RaisePropertyChanged(() => BindPayVisibility);
            }
        }
        /// <summary>
        /// 没有绑定支付打印信息
        /// </summary>
        public Visibility BindPayNoDataVisibility
        {
            get { return m_BindPayNoDataVisibility; }
            set
            {
                m_BindPayNoDataVisibility = value;
                RaisePropertyChanged(() => BindPayNoDataVisibility);
            }
        }
        /// <summary>
        /// 绑定标签打印信息
        /// </summary>
        public Visibility BindLabelVisibility
        {
            get { return m_BindLabelVisibility; }
            set
            {
                m_BindLabelVisibility = value;
                RaisePropertyChanged(() => BindLabelVisibility);
            }
        }
        /// <summary>
        /// 没有绑定标签信息
        /// </summary>
        public Visibility BindLabelNoDataVisibility
        {
            get { return m_BindLabelNoDataVisibility; }
            set
            {
                m_BindLabelNoDataVisibility = value;
                RaisePropertyChanged(() => BindLabelNoDataVisibility);
            }
        }

        /// <summary>
        /// 当前打印机选中的厨打打印菜单，现金账户
        /// </summary>
        public ObservableCollection<Print_SignDto> CurrPrintSignList
        {
            get { return m_CurrPrintSignList; }
            set
            {
                m_CurrPrintSignList = value;
                RaisePropertyChanged(() => CurrPrintSignList);
            }
        }
        /// <summary>
        /// 支付账户下的厨打菜单
        /// </summary>
        public Print_SignDto CurrPayPrintSign
        {
            get { return m_CurrPayPrintSign; }
            set
            {
                m_CurrPayPrintSign = value;
                RaisePropertyChanged(() => CurrPayPrintSign);
            }
        }
        /// <summary>
        /// 标签账户下的厨打菜单、
        /// </summary>
        public Print_SignDto CurrLabelPrintSign
        {
            get { return m_CurrLabelPrintSign; }
            set
            {
                m_CurrLabelPrintSign = value;
                RaisePropertyChanged(() => CurrLabelPrintSign);
            }
        }
        /// <summary>
        /// 当前选中的厨打菜单
        /// </summary>
        public Print_SignDto CurrPrintSign
        {
            get { return m_CurrPrintSign; }
            set
            {
                m_CurrPrintSign = value;
                RaisePropertyChanged(() => CurrPrintSign);
            }
        }
        #endregion

        /// <summary>
        /// Builds the whole editing state synchronously, with three list calls and one detail call
        /// to the service. operstatu 添加 starts a blank printer, and any other status edits
        /// SelPrinter. printertype becomes PrintType and picks the receipt or label layout.
        /// </summary>
        public PrinterSetNewViewModel(EnumOperateStatus operstatu, Printer_SignDto SelPrinter, int printertype)
        {
            #region 初始化数据

            PrintType = printertype;
            // In add mode SelPrinter is still used below for SignName and PrintGetDetail, while
            // CurrPrinter is a fresh object.
            if (operstatu == EnumOperateStatus.Add)
            {
                // Only name is initialised here; every other field keeps Printer_SignDto's own
                // initial value.
                CurrPrinter = new Printer_SignDto();
                CurrPrinter.name = "";
                PrinterTipInfo = "提示:需要在左上方按钮进行厨打菜品的添加!";
            }
            else
            {
                if (SelPrinter != null)
                {
                    // Assigns the caller's object by reference. Any change made to CurrPrinter,
                    // including the width rewrites in PrinterTest and SavePrinter, is therefore
                    // visible through the caller's reference even if the dialog is cancelled.
                    CurrPrinter = SelPrinter;
                }
                PrinterTipInfo = "";
            }
            // SignName is taken from SelPrinter in both modes. In add mode with a non-null
            // SelPrinter it shows that printer's name while CurrPrinter.name is empty.
            if (SelPrinter != null)
            {
                SignName = SelPrinter.name;
            }
            else
            {
                SignName = "";
            }
            // Only PrintType 1 shows the receipt section; every other value shows the label
            // section.
            if (PrintType == 1)
            {
                CashVisibility = Visibility.Visible;
                LabelVisibility = Visibility.Collapsed;
            }
            else
            {
                CashVisibility = Visibility.Collapsed;
                LabelVisibility = Visibility.Visible;
            }
            // Copied once at construction and not re-read while the dialog is open.
            if (HostCommBusiness.MainMachFlag())
            {
                IsMainDevFlag = true;
            }
            else
            {
                IsMainDevFlag = false;
            }
            // Kept for SavePrinter, which decides between PrintbindPrint and ModiprintSet from
            // this value.
            clOperStatus = operstatu;
            #endregion

            #region 界面显示
            if (CurrPrinter != null)
            {
                // Converts the stored printflag into the pcprintflag numbering that
                // ShowVisibilityProperty switches on. Values 1 and 2 keep their value and 5 to 9
                // shift down by two, so printflag "7" gives pcprintflag "5". Any other printflag,
                // including "3", "4" or null, leaves pcprintflag as it already was on the object.
                switch (CurrPrinter.printflag)
                {
                    case "1":
                        CurrPrinter.pcprintflag = "1";
                        break;
                    case "2":
                        CurrPrinter.pcprintflag = "2";
                        break;
                    case "5":
                        CurrPrinter.pcprintflag = "3";
                        break;
                    case "6":
                        CurrPrinter.pcprintflag = "4";
                        break;
                    case "7":
                        CurrPrinter.pcprintflag = "5";
                        break;
                    case "8":
                        CurrPrinter.pcprintflag = "6";
                        break;
                    case "9":
                        CurrPrinter.pcprintflag = "7";
                        break;
                }
                // For receipts, the stored width is folded into the choices the view offers. "58"
                // and "76" both show as "58", "80" and "112" keep their value, and anything else,
                // including null, shows as "80".
                if (printertype == 1)
                {
                    switch (CurrPrinter.width)
                    {
                        case "58":
                            CurrPrinter.pcwidth = "58";
                            break;
                        case "76":
                            CurrPrinter.pcwidth = "58";
                            break;
                        case "80":
                            CurrPrinter.pcwidth = "80";
                            break;
                        case "112":
                            CurrPrinter.pcwidth = "112";
                            break;
                        default:
                            CurrPrinter.pcwidth = "80";
                            break;
                    }
                }
                else
                {
                    // Label sizes are recognised by the exact width and height pair, with "58" as
                    // the value when no pair matches. The pairs are distinct, so at most one check
                    // can match. For example, width "76" and height "13" give labelwidth "60".
                    CurrPrinter.labelwidth = "58";
                    if (CurrPrinter.width == "76" && CurrPrinter.height == "46")
                    {
                        CurrPrinter.labelwidth = "40";
                    }
                    if (CurrPrinter.width == "50" && CurrPrinter.height == "30")
                    {
                        CurrPrinter.labelwidth = "50";
                    }
                    if (CurrPrinter.width == "48" && CurrPrinter.height == "40")
                    {
                        CurrPrinter.labelwidth = "30";
                    }
                    if (CurrPrinter.width == "76" && CurrPrinter.height == "13")
                    {
                        CurrPrinter.labelwidth = "60";
                    }
                    if (CurrPrinter.width == "48" && CurrPrinter.height == "8")
                    {
                        CurrPrinter.labelwidth = "70";
                    }
                }
            }
            // Read from the local machine every time the dialog opens.
            PrinterDriverList = GetPrnNameList();//驱动列表绑定
            #endregion

            #region 厨打菜单信息
            // Dish lists are fetched one after another with opertype "1" (pay), "0" (kitchen) and
            // "4" (label). Each call replaces PrintSignList and copies its items into the matching
            // Bind list.
            kitchengetListDto selSignnParam = new kitchengetListDto();
            // All five collections are created before any service call, so the Bind lists exist
            // and accept Add even when every call fails.
            PrintSignList = new ObservableCollection<Print_SignDto>();
            CurrPrintSignList = new ObservableCollection<Print_SignDto>();
            BindPrintSignList = new ObservableCollection<Print_SignDto>();
            BindPayPrintSignList = new ObservableCollection<Print_SignDto>();
            BindLabelPrintSignList = new ObservableCollection<Print_SignDto>();
            selSignnParam.opertype = "1";
            // A failed call, or one with no data, leaves PrintSignList as the empty collection
            // created just above, which leads to the no-data branch.
            BusinessResult result = iPrinterBusiness.kitchengetList(selSignnParam);
            if (result.Success && result.Data != null)
            {
                // The cast assumes Data is an ObservableCollection<Print_SignDto>; any other type
                // throws InvalidCastException out of the constructor.
                PrintSignList = (ObservableCollection<Print_SignDto>)result.Data;
            }
            if (PrintSignList != null && PrintSignList.Count() > 0)
            {
                foreach (var item in PrintSignList)
                {
                    string lineInfo1 = "";
                    string lineInfo2 = "";
                    // Each count field adds a fragment (three spaces, the number, a space, 份 and
                    // two spaces) only when it is non-blank and above zero. For example, yjorder
                    // "2", jzorder "0" and kdorder "5" give lineinfo1 "   2 份     5 份  ". A
                    // non-numeric value makes Convert.ToInt32 throw, and nothing here catches it.
                    if (!string.IsNullOrWhiteSpace(item.yjorder) && Convert.ToInt32(item.yjorder) > 0)
                    {
                        lineInfo1 = lineInfo1 + " " + "  " + Convert.ToInt32(item.yjorder).ToString() + " " + "份" + " " + " ";
                    }
                    if (!string.IsNullOrWhiteSpace(item.jzorder) && Convert.ToInt32(item.jzorder) > 0)
                    {
                        lineInfo1 = lineInfo1 + " " + "  " + Convert.ToInt32(item.jzorder).ToString() + " " + "份" + " " + " ";
                    }
                    if (!string.IsNullOrWhiteSpace(item.ydaorder) && Convert.ToInt32(item.ydaorder) > 0)
                    {
                        lineInfo1 = lineInfo1 + " " + "  " + Convert.ToInt32(item.ydaorder).ToString() + " " + "份" + " " + " ";
                    }
                    if (!string.IsNullOrWhiteSpace(item.kdorder) && Convert.ToInt32(item.kdorder) > 0)
                    {
                        lineInfo1 = lineInfo1 + " " + "  " + Convert.ToInt32(item.kdorder).ToString() + " " + "份" + " " + " ";
                    }
                    if (!string.IsNullOrWhiteSpace(item.czorder) && Convert.ToInt32(item.czorder) > 0)
                    {
                        lineInfo1 = lineInfo1 + " " + "  " + Convert.ToInt32(item.czorder).ToString() + " " + "份" + " " + " ";
                    }
                    item.lineinfo1 = lineInfo1;

                    // The second display line uses a separate group of count fields; ztorder also
                    // feeds the kitchen list's second line below.
                    if (!string.IsNullOrWhiteSpace(item.jborder) && Convert.ToInt32(item.jborder) > 0)
                    {
                        lineInfo2 = lineInfo2 + " " + "  " + Convert.ToInt32(item.jborder).ToString() + " " + "份" + " " + " ";
                    }
                    if (!string.IsNullOrWhiteSpace(item.ydorder) && Convert.ToInt32(item.ydorder) > 0)
                    {
                        lineInfo2 = lineInfo2 + " " + "  " + Convert.ToInt32(item.ydorder).ToString() + " " + "份" + " " + " ";
                    }
                    if (!string.IsNullOrWhiteSpace(item.jcorder) && Convert.ToInt32(item.jcorder) > 0)
                    {
                        lineInfo2 = lineInfo2 + " " + "  " + Convert.ToInt32(item.jcorder).ToString() + " " + "份" + " " + " ";
                    }
                    if (!string.IsNullOrWhiteSpace(item.yajorder) && Convert.ToInt32(item.yajorder) > 0)
                    {
                        lineInfo2 = lineInfo2 + " " + "  " + Convert.ToInt32(item.yajorder).ToString() + " " + "份" + " " + " ";
                    }
                    if (!string.IsNullOrWhiteSpace(item.ztorder) && Convert.ToInt32(item.ztorder) > 0)
                    {
                        lineInfo2 = lineInfo2 + " " + "  " + Convert.ToInt32(item.ztorder).ToString() + " " + "份" + " " + " ";
                    }
                    item.lineinfo2 = lineInfo2;
                    BindPayPrintSignList.Add(item);
                }
                // The list and its empty-state message are toggled as a pair so exactly one of
                // them shows.
                BindPayVisibility = Visibility.Visible;
                BindPayNoDataVisibility = Visibility.Collapsed;
            }
            else
            {
                BindPayVisibility = Visibility.Collapsed;
                BindPayNoDataVisibility = Visibility.Visible;
            }

            selSignnParam = new kitchengetListDto();
            PrintSignList = new ObservableCollection<Print_SignDto>();
            selSignnParam.opertype = "0";
            result = iPrinterBusiness.kitchengetList(selSignnParam);
            if (result.Success && result.Data != null)
            {
                PrintSignList = (ObservableCollection<Print_SignDto>)result.Data;
            }
            if (PrintSignList != null && PrintSignList.Count() > 0)
            {
                foreach (var item in PrintSignList)
                {
                    // Kitchen rows always start their first line with the stall label followed by
                    // areaname, even when areaname is empty.
                    string lineInfo1 = "档口：" + item.areaname;
                    item.lineinfo1 = lineInfo1;
                    string lineInfo2 = "";
                    if (!string.IsNullOrWhiteSpace(item.cporder) && Convert.ToInt32(item.cporder) > 0)
                    {
                        lineInfo2 = lineInfo2 + " " + "  " + Convert.ToInt32(item.cporder).ToString() + " " + "份" + " " + " ";
                    }
                    if (!string.IsNullOrWhiteSpace(item.tcorder) && Convert.ToInt32(item.tcorder) > 0)
                    {
                        lineInfo2 = lineInfo2 + " " + "  " + Convert.ToInt32(item.tcorder).ToString() + " " + "份" + " " + " ";
                    }
                    if (!string.IsNullOrWhiteSpace(item.ccorder) && Convert.ToInt32(item.ccorder) > 0)
                    {
                        lineInfo2 = lineInfo2 + " " + "  " + Convert.ToInt32(item.ccorder).ToString() + " " + "份" + " " + " ";
                    }
                    if (!string.IsNullOrWhiteSpace(item.qcorder) && Convert.ToInt32(item.qcorder) > 0)
                    {
                        lineInfo2 = lineInfo2 + " " + "  " + Convert.ToInt32(item.qcorder).ToString() + " " + "份" + " " + " ";
                    }
                    if (!string.IsNullOrWhiteSpace(item.gqorder) && Convert.ToInt32(item.gqorder) > 0)
                    {
                        lineInfo2 = lineInfo2 + " " + "  " + Convert.ToInt32(item.gqorder).ToString() + " " + "份" + " " + " ";
                    }
                    if (!string.IsNullOrWhiteSpace(item.ztorder) && Convert.ToInt32(item.ztorder) > 0)
                    {
                        lineInfo2 = lineInfo2 + " " + "  " + Convert.ToInt32(item.ztorder).ToString() + " " + "份" + " " + " ";
                    }
                    item.lineinfo2 = lineInfo2;
                    BindPrintSignList.Add(item);
                }
                BindPrintVisibility = Visibility.Visible;
                BindPrintNoDataVisibility = Visibility.Collapsed;
            }
            else
            {
                BindPrintVisibility = Visibility.Collapsed;
                BindPrintNoDataVisibility = Visibility.Visible;
            }

            selSignnParam = new kitchengetListDto();
            PrintSignList = new ObservableCollection<Print_SignDto>();
            selSignnParam.opertype = "4";
            result = iPrinterBusiness.kitchengetList(selSignnParam);
            if (result.Success && result.Data != null)
            {
                PrintSignList = (ObservableCollection<Print_SignDto>)result.Data;
            }
            if (PrintSignList != null && PrintSignList.Count() > 0)
            {
                foreach (var item in PrintSignList)
                {
                    // Label rows only get a second line, built from btorder; lineinfo1 keeps
                    // whatever the service returned.
                    string lineInfo2 = "";
                    if (!string.IsNullOrWhiteSpace(item.btorder) && Convert.ToInt32(item.btorder) > 0)
                    {
                        lineInfo2 = lineInfo2 + " " + "  " + Convert.ToInt32(item.btorder).ToString() + " " + "份" + " " + " ";
                    }
                    item.lineinfo2 = lineInfo2;
                    BindLabelPrintSignList.Add(item);
                }
                BindLabelVisibility = Visibility.Visible;
                BindLabelNoDataVisibility = Visibility.Collapsed;
            }
            else
            {
                BindLabelVisibility = Visibility.Collapsed;
                BindLabelNoDataVisibility = Visibility.Visible;
            }

            #endregion

            #region 获取打印机绑定厨打菜单信息
            // Called with SelPrinter rather than CurrPrinter, in add mode as well as edit mode.
            result = iPrinterBusiness.PrintGetDetail(SelPrinter);
            if (result.Success && result.Data != null)
            {
                CurrPrintSignList = (ObservableCollection<Print_SignDto>)result.Data;
            }
            // Pre-ticks items by dishid only. A dishid present in the pay, kitchen and label lists
            // is ticked in all three, and no item is ever unticked here.
            if (CurrPrintSignList != null && CurrPrintSignList.Count() > 0)
            {
                if (BindPayPrintSignList != null && BindPayPrintSignList.Count() > 0)
                {
                    foreach (var item in BindPayPrintSignList)
                    {
                        if (CurrPrintSignList.Where(c => c.dishid == item.dishid).Count() > 0)
                        {
                            item.IsSelected = true;
                        }
                    }
                }
                if (BindPrintSignList != null && BindPrintSignList.Count() > 0)
                {
                    foreach (var item in BindPrintSignList)
                    {
                        if (CurrPrintSignList.Where(c => c.dishid == item.dishid).Count() > 0)
                        {
                            item.IsSelected = true;
                        }
                    }
                }
                if (BindLabelPrintSignList != null && BindLabelPrintSignList.Count() > 0)
                {
                    foreach (var item in BindLabelPrintSignList)
                    {
                        if (CurrPrintSignList.Where(c => c.dishid == item.dishid).Count() > 0)
                        {
                            item.IsSelected = true;
                        }
                    }
                }
            }
            #endregion
            #region 显示内容属性现实
            // Must run after the printflag mapping above because it switches on
            // CurrPrinter.pcprintflag, so CurrPrinter has to be non-null by this point.
            ShowVisibilityProperty();//根据打印机对应的打印方式，显示对应的选择信息
            #endregion
        }

        #region 事件处理

        /// <summary>
        /// 打印机测试
        /// </summary>
        public ICommand PrinterTestCommand
        {
            get
            {
                // A new RelayCommand is created on every read of the property. It has no
                // CanExecute predicate, so the command is always executable.
                return new RelayCommand(PrinterTest);
            }
        }
        /// <summary>
        /// Builds a four- or five-line test ticket from the current, unsaved values on CurrPrinter
        /// and sends it through AllPrnContent. Any exception, for example Convert.ToInt32 on a
        /// non-numeric printflag, is caught and shown as a failed test.
        /// </summary>
        private void PrinterTest()
        {
            try
            {
                if (CurrPrinter != null)
                {
                    PrinterParam tt = new PrinterParam();
                    PrnSendModel reqTicket = new PrnSendModel();
                    List<PrnTicketInfo> prnTicketInfoList = new List<PrnTicketInfo>(); //返回内容实体

                    PrnTicketInfo ticketInfo;
                    // Switches on the stored printflag, not pcprintflag, and sets only the port
                    // fields each case needs. A printflag without a case leaves PrnPortType and
                    // PrnPort unset on tt.
                    switch (Convert.ToInt32(CurrPrinter.printflag))
                    {
                        case 1:
                            tt.PrnPortType = "1";
                            tt.PrnDrvByUSB = "1";
                            break;
                        case 2:
                            tt.PrnPortType = "1";
                            tt.PrnDrvByUSB = "0";
                            break;
                        case 3:
                            tt.PrnPortType = "2";
                            tt.PrnPort = CurrPrinter.comno;
                            break;
                        case 6:
                            tt.PrnPortType = "1";
                            tt.PrnPort = CurrPrinter.comno;
                            break;
                        case 7:
                            tt.PrnPortType = "2";
                            tt.PrnIPAddress = CurrPrinter.ip;
                            tt.PrnPort = "9100";
                            break;
                    }
                    // The driver name is sent for every connection type, not only the driver-based
                    // ones.
                    tt.PrnName = CurrPrinter.divername;
                    // PrnWordWidth is a character count handed to the print layer. "80" gives 64,
                    // and every other width, including "58" and null, gives 48.
                    switch (CurrPrinter.width)
                    {
                        case "80":
                            tt.PrnWordWidth = "64";
                            break;
                        case "58":
                            tt.PrnWordWidth = "48";
                            break;
                        default:
                            tt.PrnWordWidth = "48";
                            break;

                    }
                    tt.PrnBaud = CurrPrinter.baudname;
                    // One copy is requested; printnums below copies this count into the job
                    // record.
                    reqTicket.PrnTicketNums = 1;
                    reqTicket.RepWidth = CurrPrinter.width;
                    reqTicket.RepHeight = CurrPrinter.height;
                    //打印内容
                    ticketInfo = new PrnTicketInfo();
                    ticketInfo.sPrnLineStr = "===================";
                    ticketInfo.iUnderLine = 0;
                    ticketInfo.iPrnFontNo = 16;
                    ticketInfo.iSolid = 1;
                    ticketInfo.iHeigtTimes = 0;
                    prnTicketInfoList.Add(ticketInfo);
                    ticketInfo = new PrnTicketInfo();
                    // A run of '=' characters is passed with PrnWordWidth to
                    // StringExtensions.SubStringByCharLeft, so the rule's length follows the 64 or
                    // 48 chosen above.
                    ticketInfo.sPrnLineStr = StringExtensions.SubStringByCharLeft("========================" + "==========================", Convert.ToInt32(tt.PrnWordWidth), "=");
                    ticketInfo.iUnderLine = 0;
                    ticketInfo.iPrnFontNo = 8;
                    ticketInfo.iSolid = 0;
                    ticketInfo.iHeigtTimes = 0;
                    prnTicketInfoList.Add(ticketInfo);
                    ticketInfo = new PrnTicketInfo();
                    ticketInfo.sPrnLineStr = "打印机名：" + CurrPrinter.name;
                    ticketInfo.iUnderLine = 0;
                    ticketInfo.iPrnFontNo = 10;
                    ticketInfo.iSolid = 1;
                    ticketInfo.iHeigtTimes = 0;
                    prnTicketInfoList.Add(ticketInfo);
                    ticketInfo = new PrnTicketInfo();
                    // The timestamp uses 24-hour time with seconds, taken when the test runs.
                    ticketInfo.sPrnLineStr = "打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    ticketInfo.iUnderLine = 0;
                    ticketInfo.iPrnFontNo = 10;
                    ticketInfo.iSolid = 1;
                    ticketInfo.iHeigtTimes = 0;
                    prnTicketInfoList.Add(ticketInfo);
                    if (!string.IsNullOrEmpty(CurrPrinter.ip) && CurrPrinter.ip != "127.0.0.1")
                    {
                        ticketInfo = new PrnTicketInfo();
                        ticketInfo.sPrnLineStr = "前置IP：" + CurrPrinter.ip;
                        ticketInfo.iUnderLine = 0;
                        ticketInfo.iPrnFontNo = 10;
                        ticketInfo.iSolid = 1;
                        ticketInfo.iHeigtTimes = 0;
                        prnTicketInfoList.Add(ticketInfo);
                    }
                    if (prnTicketInfoList != null) //发送打印信息
                    {
                        // Receipt and label tests fill the same tt fields. The label branch also
                        // rewrites CurrPrinter.width and height and sets RepType 14 before
                        // sending.
                        if (PrintType == 1)
                        {
                            // Copies the printer's fmflag, fmcount and fmtime settings and adds
                            // fixed job values: no table or bill number, printstatus 0, printmode
                            // 1 and no reprints.
                            tt.fmflag = CurrPrinter.fmflag;
                            tt.fmcount = CurrPrinter.fmcount;
                            tt.fmtime = CurrPrinter.fmtime;
                            tt.printercode = CurrPrinter.code;
                            tt.printername = CurrPrinter.name;
                            tt.tablename = "";
                            // sendtime and printtime are both the moment the test runs.
                            tt.sendtime = DateTime.Now;
                            tt.printtime = DateTime.Now;
                            tt.billno = "";
                            tt.ireptype = 1;
                            tt.printername = CurrPrinter.name;
                            tt.printstatus = 0;
                            tt.printmode = 1;
                            tt.reprintnums = 0;
                            tt.printnums = reqTicket.PrnTicketNums;
                            tt.dishid = "";

                            // Only EnumPrinterStatus.Normal counts as a pass; every other status
                            // shows the failure box.
                            if (iPrnModelBll.AllPrnContent(prnTicketInfoList, tt, reqTicket, 1, 0, true)
                                == EnumPrinterStatus.Normal)
                            {
                                CMessageBox.ShowOK("打印机测试成功", "");
                            }
                            else
                            {
                                CMessageBox.Show("打印机测试失败", 3);
                            }
                        }
                        if (PrintType == 2)
                        {
                            // Uses the same labelwidth-to-size table as SavePrinter and writes the
                            // result onto CurrPrinter itself, so running a test changes the object
                            // that is later saved. For example, labelwidth "40" sets width "76"
                            // and height "46".
                            switch (CurrPrinter.labelwidth)
                            {
                                case "30":
                                    CurrPrinter.width = "48";
                                    CurrPrinter.height = "40";
                                    break;
                                case "40":
                                    CurrPrinter.width = "76";
                                    CurrPrinter.height = "46";
                                    break;
                                case "50":
                                    CurrPrinter.width = "50";
                                    CurrPrinter.height = "30";
                                    break;
                                case "60":
                                    CurrPrinter.width = "76";
                                    CurrPrinter.height = "13";
                                    break;
                                case "70":
                                    CurrPrinter.width = "48";
                                    CurrPrinter.height = "8";
                                    break;
                                default:
                                    CurrPrinter.width = "50";
                                    CurrPrinter.height = "30";
                                    break;
                            }
                            // RepHeight and RepWidth were filled from the old values above. They
                            // are set again here so the label request carries the mapped size.
                            reqTicket.RepType = 14;
                            reqTicket.RepHeight = CurrPrinter.height;
                            reqTicket.RepWidth = CurrPrinter.width;
                            tt.fmflag = CurrPrinter.fmflag;
                            tt.fmcount = CurrPrinter.fmcount;
                            tt.fmtime = CurrPrinter.fmtime;
                            tt.printercode = CurrPrinter.code;
                            tt.printername = CurrPrinter.name;
                            tt.tablename = "";
                            tt.sendtime = DateTime.Now;
                            tt.printtime = DateTime.Now;
                            tt.billno = "";
                            tt.ireptype = 1;
                            tt.printername = CurrPrinter.name;
                            tt.printstatus = 0;
                            tt.printmode = 1;
                            tt.reprintnums = 0;
                            tt.printnums = reqTicket.PrnTicketNums;
                            tt.dishid = "";
                            if (iPrnModelBll.AllPrnContent(prnTicketInfoList, tt, reqTicket, 1, 0, true)
                                == EnumPrinterStatus.Normal)
                            {
                                CMessageBox.ShowOK("标签机测试成功", "");
                            }
                            else
                            {
                                CMessageBox.Show("标签机测试失败", 3);
                            }
                        }
                    }
                }
            }
            catch
            {
                CMessageBox.Show(PrintType == 2 ? "标签机测试失败" : "打印机测试失败", 3);
            }

        }

        /// <summary>
        /// 获取打印机名字
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetPrnNameList()
        {
            // Static and independent of instance state. Each installed printer name becomes both
            // key and value. If enumeration or an Add throws, the error is logged and the names
            // gathered so far are returned.
            Dictionary<string, string> PrinterDriverList = new Dictionary<string, string>();
            try
            {
                foreach (string str in PrinterSettings.InstalledPrinters)
                {
                    PrinterDriverList.Add(str, str);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("纯打印结果：" + ex.Message);
            }
            return PrinterDriverList;
        }
        /// <summary>
        /// 根据打印方式刷新显示
        /// </summary>
        private void ShowVisibilityProperty()
        {
            // Each branch sets the field visibilities for one pcprintflag value. "1" and "4" show
            // the driver picker, "2" the IP field, "3" the MakeNo and CheckCode fields, "5" the
            // COM port and baud pickers, and "6" and the default the LPT picker.
            // PrinterNameVisibility and PaperTypeVisibility are Visible in every branch. Branch
            // "4" does not touch SaiXiangVisibility or FeiEVisibility, so they keep what the
            // previous mode left.
            switch (CurrPrinter.pcprintflag)
            {
                case "1":
                    PrinterNameVisibility = Visibility.Visible;
                    DriverNameVisibility = Visibility.Visible;
                    PrintIPVisibility = Visibility.Collapsed;
                    PrintBrandNameVisibility = Visibility.Collapsed;
                    ComPortNoVisibility = Visibility.Collapsed;
                    ComBaudVisibility = Visibility.Collapsed;
                    LPTVisibility = Visibility.Collapsed;
                    MakeNoVisibility = Visibility.Collapsed;
                    CheckCodeVisibility = Visibility.Collapsed;
                    PaperTypeVisibility = Visibility.Visible;
                    OtherVisibility = Visibility.Visible;
                    PrintBeepVisibility = Visibility.Collapsed;
                    SaiXiangVisibility = Visibility.Collapsed;
                    FeiEVisibility = Visibility.Collapsed;
                    break;
                case "2"://内网打印机，具备前置打印
                    {
                        PrinterNameVisibility = Visibility.Visible;
                        DriverNameVisibility = Visibility.Collapsed;
                        PrintIPVisibility = Visibility.Visible;
                        PrintBrandNameVisibility = Visibility.Visible;
                        ComPortNoVisibility = Visibility.Collapsed;
                        ComBaudVisibility = Visibility.Collapsed;
                        LPTVisibility = Visibility.Collapsed;
                        MakeNoVisibility = Visibility.Collapsed;
                        CheckCodeVisibility = Visibility.Collapsed;
                        PaperTypeVisibility = Visibility.Visible;
                        OtherVisibility = Visibility.Visible;
                        SaiXiangVisibility = Visibility.Visible;
                        FeiEVisibility = Visibility.Collapsed;
                        PrintBeepVisibility = Visibility.Visible;
                        break;
                    }
                case "3":
                    {
                        PrinterNameVisibility = Visibility.Visible;
                        DriverNameVisibility = Visibility.Collapsed;
                        PrintIPVisibility = Visibility.Collapsed;
                        PrintBrandNameVisibility = Visibility.Visible;
                        ComPortNoVisibility = Visibility.Collapsed;
                        ComBaudVisibility = Visibility.Collapsed;
                        LPTVisibility = Visibility.Collapsed;
                        MakeNoVisibility = Visibility.Visible;
                        CheckCodeVisibility = Visibility.Visible;
                        PaperTypeVisibility = Visibility.Visible;
                        OtherVisibility = Visibility.Collapsed;
                        PrintBeepVisibility = Visibility.Collapsed;
                        SaiXiangVisibility = Visibility.Visible;
                        FeiEVisibility = Visibility.Visible;
                        break;
                    }
                case "4":
                    {
                        PrinterNameVisibility = Visibility.Visible;
                        DriverNameVisibility = Visibility.Visible;
                        PrintIPVisibility = Visibility.Collapsed;
                        PrintBrandNameVisibility = Visibility.Collapsed;
                        ComPortNoVisibility = Visibility.Collapsed;
                        ComBaudVisibility = Visibility.Collapsed;
                        LPTVisibility = Visibility.Collapsed;
                        MakeNoVisibility = Visibility.Collapsed;
                        CheckCodeVisibility = Visibility.Collapsed;
                        PaperTypeVisibility = Visibility.Visible;
                        OtherVisibility = Visibility.Visible;
                        PrintBeepVisibility = Visibility.Visible;
                        break;
                    }
                case "5":
                    {
                        PrinterNameVisibility = Visibility.Visible;
                        DriverNameVisibility = Visibility.Collapsed;
                        PrintIPVisibility = Visibility.Collapsed;
                        PrintBrandNameVisibility = Visibility.Visible;
                        ComPortNoVisibility = Visibility.Visible;
                        ComBaudVisibility = Visibility.Visible;
                        LPTVisibility = Visibility.Collapsed;
                        MakeNoVisibility = Visibility.Collapsed;
                        CheckCodeVisibility = Visibility.Collapsed;
                        PaperTypeVisibility = Visibility.Visible;
                        OtherVisibility = Visibility.Visible;
                        PrintBeepVisibility = Visibility.Visible;
                        SaiXiangVisibility = Visibility.Collapsed;
                        FeiEVisibility = Visibility.Collapsed;
                        break;
                    }
                case "6":
                    {
                        PrinterNameVisibility = Visibility.Visible;
                        DriverNameVisibility = Visibility.Collapsed;
                        PrintIPVisibility = Visibility.Collapsed;
                        PrintBrandNameVisibility = Visibility.Visible;
                        ComPortNoVisibility = Visibility.Collapsed;
                        ComBaudVisibility = Visibility.Collapsed;
                        LPTVisibility = Visibility.Visible;
                        MakeNoVisibility = Visibility.Collapsed;
                        CheckCodeVisibility = Visibility.Collapsed;
                        PaperTypeVisibility = Visibility.Visible;
                        OtherVisibility = Visibility.Visible;
                        PrintBeepVisibility = Visibility.Collapsed;
                        SaiXiangVisibility = Visibility.Collapsed;
                        FeiEVisibility = Visibility.Collapsed;
                        break;
                    }
                // Reached for pcprintflag "7", null or any unlisted value, and sets the same
                // values as branch "6".
                default:
                    {
                        PrinterNameVisibility = Visibility.Visible;
                        DriverNameVisibility = Visibility.Collapsed;
                        PrintIPVisibility = Visibility.Collapsed;
                        PrintBrandNameVisibility = Visibility.Visible;
                        ComPortNoVisibility = Visibility.Collapsed;
                        ComBaudVisibility = Visibility.Collapsed;
                        LPTVisibility = Visibility.Visible;
                        MakeNoVisibility = Visibility.Collapsed;
                        CheckCodeVisibility = Visibility.Collapsed;
                        PaperTypeVisibility = Visibility.Visible;
                        OtherVisibility = Visibility.Visible;
                        PrintBeepVisibility = Visibility.Collapsed;
                        SaiXiangVisibility = Visibility.Collapsed;
                        FeiEVisibility = Visibility.Collapsed;
                        break;
                    }
            }
        }



        /// <summary>
        /// 取消按钮命令
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(Cancel);
            }
        }
        /// <summary>
        /// Closes without saving. Changes already made to CurrPrinter stay on the object the caller
        /// passed in edit mode.
        /// </summary>
        private void Cancel()
        {
            BaseClose();
        }

        /// <summary>
        /// 保存打印机对应的信息
        /// </summary>
        /// <param name="iAddoReEdit"></param>
        private BusinessResult SavePrinter(EnumOperateStatus iAddoReEdit)
        {
            BusinessResult result = new BusinessResult(false, "");
            // Converts the view's width choice back to the stored width and sets labeltype 1 or 2
            // before the service call. For receipts only width is written. For example, pcwidth
            // "76" and "58" store width "58", "112" stores "112", and any unlisted value stores "80".
            if (PrintType == 1)
            {
                CurrPrinter.labeltype = 1;
                switch (CurrPrinter.pcwidth)
                {
                    case "58":
                        CurrPrinter.width = "58";
                        break;
                    case "76":
                        CurrPrinter.width = "58";
                        break;
                    case "50":
                        CurrPrinter.width = "50";
                        break;
                    case "40":
                        CurrPrinter.width = "40";
                        break;
                    case "112":
                        CurrPrinter.width = "112";
                        break;
                    default:
                        CurrPrinter.width = "80";
                        break;
                }
            }
            else
            {
                CurrPrinter.labeltype = 2;
                // Labels store both width and height. For example, labelwidth "60" becomes 76 by
                // 13, and any unlisted value, including the constructor's fallback "58", becomes
                // 50 by 30.
                switch (CurrPrinter.labelwidth)
                {
                    case "30":
                        CurrPrinter.width = "48";
                        CurrPrinter.height = "40";
                        break;
                    case "40":
                        CurrPrinter.width = "76";
                        CurrPrinter.height = "46";
                        break;
                    case "50":
                        CurrPrinter.width = "50";
                        CurrPrinter.height = "30";
                        break;
                    case "60":
                        CurrPrinter.width = "76";
                        CurrPrinter.height = "13";
                        break;
                    case "70":
                        CurrPrinter.width = "48";
                        CurrPrinter.height = "8";
                        break;
                    default:
                        CurrPrinter.width = "50";
                        CurrPrinter.height = "30";
                        break;
                }
            }
            // Chooses the service call from the constructor's operation status: add mode calls
            // PrintbindPrint, and any other status calls ModiprintSet.
            if (clOperStatus == EnumOperateStatus.Add)
            {
                result = iPrinterBusiness.PrintbindPrint(CurrPrinter);
            }
            else
            {
                result = iPrinterBusiness.ModiprintSet(CurrPrinter);
            }
            return result;
        }

        /// <summary>
        /// 绑定菜单
        /// </summary>
        /// <param name="iAddoReEdit"></param>
        private BusinessResult BindPrintSign(EnumOperateStatus iAddoReEdit, string code = "")
        {
            BusinessResult result = new BusinessResult(false, "");
            // Gathers the dishid of every ticked item in the pay, kitchen and label lists, in that
            // order, each followed by a comma. For example, pay ticks 11 and kitchen ticks 12 and
            // 13, giving "11,12,13" once the trailing comma is dropped. With no ticks both id
            // fields become empty, and a dishid ticked in two lists is written twice.
            if (CurrPrinter != null)
            {
                // A non-empty code, such as the one just returned by an add, replaces
                // CurrPrinter.code so that ModiprintSet targets that printer.
                if (!string.IsNullOrEmpty(code))
                {
                    CurrPrinter.code = code;
                }
                string strIds = "";
                if (BindPayPrintSignList != null)
                {
                    if (BindPayPrintSignList.Where(c => c.IsSelected).Count() > 0)
                    {
                        foreach (var item in BindPayPrintSignList.Where(c => c.IsSelected))
                        {
                            strIds = strIds + item.dishid + ",";
                        }
                    }
                }
                if (BindPrintSignList != null)
                {
                    if (BindPrintSignList.Where(c => c.IsSelected).Count() > 0)
                    {
                        foreach (var item in BindPrintSignList.Where(c => c.IsSelected))
                        {
                            strIds = strIds + item.dishid + ",";
                        }
                    }
                }
                if (BindLabelPrintSignList != null)
                {
                    if (BindLabelPrintSignList.Where(c => c.IsSelected).Count() > 0)
                    {
                        foreach (var item in BindLabelPrintSignList.Where(c => c.IsSelected))
                        {
                            strIds = strIds + item.dishid + ",";
                        }
                    }
                }
                // Drops the final comma. The length check matters because Substring with length -1
                // on an empty string would throw.
                if (strIds.Length > 0)
                {
                    strIds = strIds.Substring(0, strIds.Length - 1);
                }
                // kitchenids and dishids receive the same string.
                CurrPrinter.kitchenids = strIds;
                CurrPrinter.dishids = strIds;
            }
            // Always a modify call, since it only runs after the printer itself has been saved. It
            // sends the whole CurrPrinter, including the printer fields saved a moment ago.
            result = iPrinterBusiness.ModiprintSet(CurrPrinter);
            return result;
        }
        /// <summary>
        /// 确定命令
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(Ok);
            }
        }
        /// <summary>
        /// Saves in two steps and reports each outcome in a message box; the dish binding runs only
        /// if the printer save succeeded. BaseOKClose closes the window afterwards in every case,
        /// including failures and a null CurrPrinter.
        /// </summary>
        private void Ok()
        {
            SaveAndBind();
            BaseOKClose();
        }

        /// <summary>
        /// The printer save and its dish binding of Ok and OkContinue; returns the last step's result.
        /// </summary>
        private BusinessResult SaveAndBind()
        {
            BusinessResult result = new BusinessResult(false, "");
            string code = "";
            if (CurrPrinter != null)
            {
                // An empty code means the printer has no stored record yet, so the add path runs;
                // the new code comes back on result.Data and is passed on to BindPrintSign.
                if (string.IsNullOrWhiteSpace(CurrPrinter.code))
                {
                    result = SavePrinter(EnumOperateStatus.Add);
                    if (result.Success)
                    {
                        // If Data is null the code stays empty, and BindPrintSign leaves
                        // CurrPrinter.code unchanged.
                        if (result.Data != null)
                        {
                            // The cast assumes Data is a Printer_SignDto; any other type throws
                            // here, and nothing catches it.
                            code = ((Printer_SignDto)result.Data).code;
                            CurrPrinter.code = code;
                        }
                        result = BindPrintSign(EnumOperateStatus.Add, code);
                        if (result.Success)
                        {
                            CMessageBox.ShowOK("绑定打印机成功", "");
                        }
                        else
                        {
                            CMessageBox.ShowOK("关联绑定失败" + result.Message, "");
                        }
                    }
                    else
                    {
                        CMessageBox.ShowOK("打印机添加失败" + result.Message, "");
                    }
                }
                else
                {
                    // A printer that already has a code is updated, and then its dish ids are
                    // rewritten.
                    result = SavePrinter(EnumOperateStatus.Modi);
                    if (result.Success)
                    {
                        result = BindPrintSign(EnumOperateStatus.Modi);
                        if (result.Success)
                        {
                            CMessageBox.ShowOK("绑定打印机成功", "");
                        }
                        else
                        {
                            CMessageBox.ShowOK("关联绑定失败" + result.Message, "");
                        }
                    }
                    else
                    {
                        CMessageBox.ShowOK("打印机添加失败" + result.Message, "");
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// 选中厨打菜单命令
        /// </summary>
        public ICommand SelectedPrintSignCommand
        {
            get
            {
                // RelayCommand<object> passes the command parameter straight to SelectedPrintSign.
                return new RelayCommand<object>(SelectedPrintSign);
            }
        }
        /// <summary>
        /// Toggles IsSelected on the list's current selection, not on the clicked argument: aParams
        /// only supplies the opertype that picks which of CurrPayPrintSign, CurrPrintSign or
        /// CurrLabelPrintSign flips. A null selection or an unknown opertype changes nothing. A
        /// non-Print_SignDto argument throws InvalidCastException at the cast, which sits outside
        /// the try.
        /// </summary>
        private void SelectedPrintSign(object aParams)
        {
            if (aParams != null)
            {
                Print_SignDto curr = (Print_SignDto)aParams;
                try
                {
                    // opertype uses the same codes as the kitchengetList calls in the constructor:
                    // "1" for pay, "0" for kitchen and "4" for label.
                    switch (curr.opertype)
                    {
                        case "1":
                            {
                                if (CurrPayPrintSign != null)
                                {
                                    if (CurrPayPrintSign.IsSelected)
                                    {
                                        CurrPayPrintSign.IsSelected = false;
                                    }
                                    else
                                    {
                                        CurrPayPrintSign.IsSelected = true;
                                    }
                                }
                                break;
                            }
                        case "0":
                            {
                                if (CurrPrintSign != null)
                                {
                                    if (CurrPrintSign.IsSelected)
                                    {
                                        CurrPrintSign.IsSelected = false;
                                    }
                                    else
                                    {
                                        CurrPrintSign.IsSelected = true;
                                    }
                                }
                                break;
                            }
                        case "4":
                            {
                                if (CurrLabelPrintSign != null)
                                {
                                    if (CurrLabelPrintSign.IsSelected)
                                    {
                                        CurrLabelPrintSign.IsSelected = false;
                                    }
                                    else
                                    {
                                        CurrLabelPrintSign.IsSelected = true;
                                    }
                                }
                                break;
                            }
                    }
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// 确定继续添加命令
        /// </summary>
        public ICommand OkContinueCommand
        {
            get
            {
                return new RelayCommand(OkContinue);
            }
        }
        /// <summary>
        /// 继续添加
        /// </summary>
        private void OkContinue()
        {
            // Saves as Ok does but keeps the window open on a blank printer, to be added next.
            if (!SaveAndBind().Success)
            {
                return;
            }
            clOperStatus = EnumOperateStatus.Add;
            CurrPrinter = new Printer_SignDto();
            CurrPrinter.name = "";
            ShowVisibilityProperty();
        }


        /// <summary>
        /// 刷新界面显示
        /// </summary>
        public ICommand RefreshVisibilityCommand
        {
            get
            {
                return new RelayCommand(RefreshVisibility);
            }
        }
        /// <summary>
        /// Lets the view reapply field visibility after the connection mode changes. It reads
        /// pcprintflag, so the new value must already be on CurrPrinter when the command runs.
        /// </summary>
        private void RefreshVisibility()
        {
            ShowVisibilityProperty();
        }

        #endregion
    }
}
