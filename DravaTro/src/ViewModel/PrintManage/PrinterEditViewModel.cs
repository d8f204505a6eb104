/*
 * Backs a dialog that adds or edits one printer, with CurrPrinter as the single object every stage
 * reads and writes. The constructor turns the stored connection code and size fields of a
 * Printer_SignDto into the display strings the form binds to. It then lists the printers installed
 * on the machine and sets the visibility of every input. RefreshVisibility chooses which inputs
 * show from the connection text and from _PrintType, which picks receipt paper or label sizes; the
 * view can rerun it through RefreshVisibilityCommand. OkCommandClick turns the chosen display
 * strings back into stored width, height and label type, sends the DTO to the print web API as an
 * add or a change, reports the outcome and closes.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using Models.PrintModels;
using SeviceLayer;
using System.IO.Ports;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using StyleCommon.CommControls.CMessageBox;


namespace DravaTro.ViewModel.PrintManage
{
    /// <summary>
    /// 编辑打印机
    /// </summary>
    public class PrinterEditViewModel : BaseViewModel
    {
        #region 属性
        #region 变量
        private IProductBusiness product = new ProductBusiness();
        /// <summary>
        /// 打印接口
        /// </summary>
        private IApiPrintBusiness printclient = new ApiPrintBusiness();
        /// <summary>
        /// The constructor fills this DTO with display strings, the view edits it, and
        /// OkCommandClick converts it back and saves it.
        /// </summary>
        private Printer_SignDto _CurrPrinter;

        /// <summary>
        /// Set once in the constructor; ISADD makes OkCommandClick call the add API, and any other
        /// value makes it call the modify API.
        /// </summary>
        private EnumOperateStatus _OperStatus;

        /// <summary>
        /// Only replacing the whole object raises notification here. Changing a property such as
        /// pcprintflag on the object does not pass through this setter, so the visibility fields
        /// change only when RefreshVisibility runs.
        /// </summary>
        public Printer_SignDto CurrPrinter
        {
            get { return _CurrPrinter; }
            set
            {
                _CurrPrinter = value;
                RaisePropertyChanged(() => CurrPrinter);
            }
        }

        private int _TabPrinterTypeSelIndex;

        public int TabPrinterTypeSelIndex
        {
            get { return _TabPrinterTypeSelIndex; }
            set
            {
                _TabPrinterTypeSelIndex = value;
                RaisePropertyChanged(() => TabPrinterTypeSelIndex);
            }
        }

        private int _TabPrinterBrandSelIndex;

        public int TabPrinterBrandSelIndex
        {
            get { return _TabPrinterBrandSelIndex; }
            set
            {
                _TabPrinterBrandSelIndex = value;
                RaisePropertyChanged(() => TabPrinterBrandSelIndex);
            }
        }


        private int _TabPrinterPageWidthSelIndex;

        public int TabPrinterPageWidthSelIndex
        {
            get { return _TabPrinterPageWidthSelIndex; }
            set
            {
                _TabPrinterPageWidthSelIndex = value;
                RaisePropertyChanged(() => TabPrinterPageWidthSelIndex);
            }
        }

        /// <summary>
        /// Visibility fields without an initializer start as Visibility.Visible, the enum's
        /// default, while those initialised to Collapsed start hidden; the constructor's
        /// RefreshVisibility call overwrites all of them before the view is shown.
        /// </summary>
        private Visibility _PrinterNameVisibility;

        public Visibility PrinterNameVisibility
        {
            get { return _PrinterNameVisibility; }
            set
            {
                _PrinterNameVisibility = value;
                RaisePropertyChanged(() => PrinterNameVisibility);
            }
        }

        private Visibility _DriverNameVisibility;

        public Visibility DriverNameVisibility
        {
            get { return _DriverNameVisibility; }
            set
            {
                _DriverNameVisibility = value;
                RaisePropertyChanged(() => DriverNameVisibility);
            }
        }

        private Visibility _PrintIPVisibility = Visibility.Collapsed;

        public Visibility PrintIPVisibility
        {
            get { return _PrintIPVisibility; }
            set
            {
                _PrintIPVisibility = value;
                RaisePropertyChanged(() => PrintIPVisibility);
            }
        }

        private Visibility _PrintBrandNameVisibility = Visibility.Collapsed;

        public Visibility PrintBrandNameVisibility
        {
            get { return _PrintBrandNameVisibility; }
            set
            {
                _PrintBrandNameVisibility = value;
                RaisePropertyChanged(() => PrintBrandNameVisibility);
            }
        }

        private Visibility _ComPortNoVisibility = Visibility.Collapsed;

        public Visibility ComPortNoVisibility
        {
            get { return _ComPortNoVisibility; }
            set
            {
                _ComPortNoVisibility = value;
                RaisePropertyChanged(() => ComPortNoVisibility);
            }
        }

        private Visibility _ComBaudVisibility = Visibility.Collapsed;

        public Visibility ComBaudVisibility
        {
            get { return _ComBaudVisibility; }
            set
            {
                _ComBaudVisibility = value;
                RaisePropertyChanged(() => ComBaudVisibility);
            }
        }

        private Visibility _LPTVisibility = Visibility.Collapsed;

        public Visibility LPTVisibility
        {
            get { return _LPTVisibility; }
            set
            {
                _LPTVisibility = value;
                RaisePropertyChanged(() => LPTVisibility);
            }
        }

        private Visibility _MakeNoVisibility = Visibility.Collapsed;

        public Visibility MakeNoVisibility
        {
            get { return _MakeNoVisibility; }
            set
            {
                _MakeNoVisibility = value;
                RaisePropertyChanged(() => MakeNoVisibility);
            }
        }

        private Visibility _CheckCodeVisibility = Visibility.Collapsed;

        public Visibility CheckCodeVisibility
        {
            get { return _CheckCodeVisibility; }
            set
            {
                _CheckCodeVisibility = value;
                RaisePropertyChanged(() => CheckCodeVisibility);
            }
        }

        /// <summary>
        /// RefreshVisibility hides this only for the cloud printer text and shows it for every
        /// other connection type.
        /// </summary>
        private Visibility _OtherVisibility;

        public Visibility OtherVisibility
        {
            get { return _OtherVisibility; }
            set
            {
                _OtherVisibility = value;
                RaisePropertyChanged(() => OtherVisibility);
            }
        }

        /// <summary>
        /// RefreshVisibility always sets this opposite to LabelPaperTypeVisibility: receipt paper
        /// choices show when _PrintType is 1, and label size choices show for any other value.
        /// </summary>
        private Visibility _PaperTypeVisibility;

        public Visibility PaperTypeVisibility
        {
            get { return _PaperTypeVisibility; }
            set
            {
                _PaperTypeVisibility = value;
                RaisePropertyChanged(() => PaperTypeVisibility);
            }
        }

        private Visibility _LabelPaperTypeVisibility = Visibility.Collapsed;

        public Visibility LabelPaperTypeVisibility
        {
            get { return _LabelPaperTypeVisibility; }
            set
            {
                _LabelPaperTypeVisibility = value;
                RaisePropertyChanged(() => LabelPaperTypeVisibility);
            }
        }


        /// <summary>
        /// Keys and values are the same display strings, so whichever side a binding uses yields
        /// the same text; the first entry is the not-set choice.
        /// </summary>
        public Dictionary<string, string> m_ComPortNoList = new Dictionary<string, string>
                                                                 {
                                                               {"COM口未设置", "COM口未设置"},
                                                               { "选择COM1","选择COM1"  },
                                                               { "选择COM2","选择COM2"  },
                                                               { "选择COM3","选择COM3"  },
                                                               { "选择COM4","选择COM4"  }
                                                          };

        /// <summary>
        /// Replacing the whole dictionary raises notification by property name; adding or removing
        /// entries in place raises nothing, because Dictionary has no change events.
        /// </summary>
        public Dictionary<string, string> ComPortNoList
        {
            get { return m_ComPortNoList; }
            set
            {
                m_ComPortNoList = value;
                RaisePropertyChanged("ComPortNoList");
            }
        }


        /// <summary>
        /// Five baud rates from 300 to 4800, stored as strings with key equal to value, so a chosen
        /// entry needs no conversion for display.
        /// </summary>
        public Dictionary<string, string> m_ComBaudList = new Dictionary<string, string>
                                                              {
                                                               {"300", "300"},
                                                               { "600","600"  },
                                                               { "1200","1200"  },
                                                               { "2400","2400"  },
                                                               { "4800","4800"  }
                                                          };

        public Dictionary<string, string> ComBaudList
        {
            get { return m_ComBaudList; }
            set
            {
                m_ComBaudList = value;
                RaisePropertyChanged("ComBaudList");
            }
        }

        /// <summary>
        /// Parallel port choices LPT1 to LPT5, again with key equal to value; RefreshVisibility
        /// shows this list only through LPTVisibility.
        /// </summary>
        public Dictionary<string, string> m_LPTList = new Dictionary<string, string>
                                                          {
                                                               {"选择LPT1", "选择LPT1"},
                                                               { "选择LPT2","选择LPT2"  },
                                                               { "选择LPT3","选择LPT3"  },
                                                               { "选择LPT4","选择LPT4"  },
                                                               { "选择LPT5","选择LPT5"  }
                                                          };


        public Dictionary<string, string> LPTList
        {
            get { return m_LPTList; }
            set
            {
                m_LPTList = value;
                RaisePropertyChanged("LPTList");
            }
        }

        /// <summary>
        /// Receipt widths and label sizes the view picks into pcwidth and labelwidth, named as the
        /// constructor names them and OkCommandClick turns them back.
        /// </summary>
        public Dictionary<string, string> PageWidthList { get; } = new Dictionary<string, string> { { "烧客", "烧客" }, { "标准", "标准" }, { "快餐", "快餐" }, { "呼叫器", "呼叫器" } };

        public Dictionary<string, string> LabelWidthList { get; } = new Dictionary<string, string> { { "标准标签", "标准标签" }, { "吊牌标签", "吊牌标签" }, { "鲜肉条码", "鲜肉条码" }, { "鲜肉合并", "鲜肉合并" }, { "特大标签", "特大标签" } };

        /// <summary>
        /// Starts as an empty dictionary, not null, and the constructor replaces it with the result
        /// of GetPrnNameList.
        /// </summary>
        private Dictionary<string, string> _PrinterDriverList = new Dictionary<string, string>();

        public Dictionary<string, string> PrinterDriverList
        {
            get { return _PrinterDriverList; }
            set
            {
                _PrinterDriverList = value;
                RaisePropertyChanged("PrinterDriverList");
            }
        }



        /// <summary>
        /// Read by RefreshVisibility and OkCommandClick; only the value 1 selects receipt handling,
        /// and every other value takes the label branches.
        /// </summary>
        private int _PrintType = 1;//1：小票 2：标签
        #endregion
        #endregion

        #region 命令
        /// <summary>
        /// Each get builds a new RelayCommand around the same handler with no CanExecute, so the
        /// command is always enabled.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelCommandClick); }
        }

        /// <summary>
        /// Runs OkCommandClick, which converts the display choices, saves through the web API and
        /// then closes the dialog.
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(OkCommandClick); }
        }

        /// <summary>
        /// Lets the view rerun RefreshVisibility after it changes the connection type text in
        /// CurrPrinter, since that change reaches no setter in this class.
        /// </summary>
        public ICommand RefreshVisibilityCommand
        {
            get { return new RelayCommand(RefreshVisibility); }
        }
        #endregion

        /// <summary>
        /// The order matters: CurrPrinter must be chosen first, then its display strings filled,
        /// then the driver list loaded, and RefreshVisibility called last, because that method
        /// switches on pcprintflag.
        /// </summary>
        public PrinterEditViewModel(EnumOperateStatus operstatu, Printer_SignDto SelPrinter, int printertype)
        {
            _PrintType = printertype;
            // In add mode the form starts from a new DTO with an empty name. Whatever printflag
            // and width Printer_SignDto starts with then go through the same mapping as an edited
            // printer.
            if (operstatu == EnumOperateStatus.Add)
            {
                CurrPrinter = new Printer_SignDto();
                CurrPrinter.name = "";
            }
            else
            {
                // In edit mode with a null selection, CurrPrinter stays null and the mapping block
                // below is skipped.
                if (SelPrinter != null)
                {
                    CurrPrinter = SelPrinter;
                }
            }

            _OperStatus = operstatu;

            if (CurrPrinter != null)
            {
                // Maps the stored connection code to the text that RefreshVisibility and the view
                // switch on; for example "69" gives "COM打印机". A code not listed leaves pcprintflag
                // holding whatever it already had.
                switch (CurrPrinter.printflag)
                {
                    case "80":
                        CurrPrinter.pcprintflag = "USB打印机";
                        break;
                    case "76":
                        CurrPrinter.pcprintflag = "并口打印机";
                        break;
                    case "75":
                        CurrPrinter.pcprintflag = "网络打印机";
                        break;
                    case "69":
                        CurrPrinter.pcprintflag = "COM打印机";
                        break;
                    case "73":
                        CurrPrinter.pcprintflag = "系统驱动打印机";
                        break;
                }
                // For receipts, width holds a code from "1" to "4"; for example "3" gives "快餐".
                // Any other value, including an empty or null width, takes the default and gives
                // "烧客".
                if (printertype == 1)
                {

                    switch (CurrPrinter.width)
                    {
                        case "1":
                            CurrPrinter.pcwidth = "烧客";
                            break;
                        case "2":
                            CurrPrinter.pcwidth = "标准";
                            break;
                        case "3":
                            CurrPrinter.pcwidth = "快餐";
                            break;
                        case "4":
                            CurrPrinter.pcwidth = "呼叫器";
                            break;
                        default:
                            CurrPrinter.pcwidth = "烧客";
                            break;
                    }
                }
                else
                {
                    // For labels, the text starts as the generic "标签", then width and height are
                    // compared as exact strings. The five pairs are distinct, so at most one if
                    // matches. For example, width "60" and height "40" give "鲜肉合并", while "60.0"
                    // or a size not listed keeps "标签".
                    CurrPrinter.labelwidth = "标签";
                    if (CurrPrinter.width == "30" && CurrPrinter.height == "15")
                    {
                        CurrPrinter.labelwidth = "吊牌标签";
                    }
                    if (CurrPrinter.width == "30" && CurrPrinter.height == "28")
                    {
                        CurrPrinter.labelwidth = "鲜肉条码";
                    }
                    if (CurrPrinter.width == "60" && CurrPrinter.height == "40")
                    {
                        CurrPrinter.labelwidth = "鲜肉合并";
                    }
                    if (CurrPrinter.width == "100" && CurrPrinter.height == "75")
                    {
                        CurrPrinter.labelwidth = "特大标签";
                    }
                    if (CurrPrinter.width == "58" && CurrPrinter.height == "40")
                    {
                        CurrPrinter.labelwidth = "标准标签";
                    }
                }
            }
            // Loaded here so the driver choice list is in place before the view first binds to it.
            PrinterDriverList = GetPrnNameList();

            // Must come after pcprintflag is set above, because RefreshVisibility picks its layout
            // from that text.
            RefreshVisibility();


        }

        /// <summary>
        /// Uses each installed printer name as both key and value. Any exception, including Add
        /// meeting a duplicate key, is logged, and the entries gathered up to that point are
        /// returned, so the result may be empty but is never null.
        /// </summary>
        public static Dictionary<string, string> GetPrnNameList()
        {
            var driverList = new Dictionary<string, string>();
            try
            {
                foreach (var driver in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
                {
                    driverList.Add(driver.ToString(), driver.ToString());
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取系统默认打印机名称失败：" + ex.Message);
            }
            return driverList;
        }


        /// <summary>
        /// Every case assigns all twelve visibility properties, so the layout depends only on
        /// pcprintflag and _PrintType and never on the previous state. PrinterNameVisibility is
        /// visible in every case, and the paper and label choices are decided by _PrintType alone.
        /// </summary>
        private void RefreshVisibility()
        {
            switch (CurrPrinter == null ? null : CurrPrinter.pcprintflag)
            {
                // USB shows the installed driver choice and hides the network, serial, parallel
                // and cloud inputs.
                case "USB打印机":
                    PrinterNameVisibility = Visibility.Visible;
                    DriverNameVisibility = Visibility.Visible;
                    PrintIPVisibility = Visibility.Collapsed;
                    PrintBrandNameVisibility = Visibility.Collapsed;
                    ComPortNoVisibility = Visibility.Collapsed;
                    ComBaudVisibility = Visibility.Collapsed;
                    LPTVisibility = Visibility.Collapsed;
                    MakeNoVisibility = Visibility.Collapsed;
                    CheckCodeVisibility = Visibility.Collapsed;
                    if (_PrintType == 1)
                    {
                        PaperTypeVisibility = System.Windows.Visibility.Visible;
                        LabelPaperTypeVisibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        PaperTypeVisibility = System.Windows.Visibility.Collapsed;
                        LabelPaperTypeVisibility = System.Windows.Visibility.Visible;
                    }
                    OtherVisibility = System.Windows.Visibility.Visible;
                    break;
                // Network printers show the IP and brand inputs but not the installed driver
                // choice.
                case "网络打印机":
                    PrinterNameVisibility = Visibility.Visible;
                    DriverNameVisibility = Visibility.Collapsed;
                    PrintIPVisibility = Visibility.Visible;
                    PrintBrandNameVisibility = Visibility.Visible;
                    ComPortNoVisibility = Visibility.Collapsed;
                    ComBaudVisibility = Visibility.Collapsed;
                    LPTVisibility = Visibility.Collapsed;
                    MakeNoVisibility = Visibility.Collapsed;
                    CheckCodeVisibility = Visibility.Collapsed;
                    if (_PrintType == 1)
                    {
                        PaperTypeVisibility = System.Windows.Visibility.Visible;
                        LabelPaperTypeVisibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        PaperTypeVisibility = System.Windows.Visibility.Collapsed;
                        LabelPaperTypeVisibility = System.Windows.Visibility.Visible;
                    }
                    OtherVisibility = System.Windows.Visibility.Visible;
                    break;
                // The constructor's code mapping never produces this text. This case alone shows
                // the MakeNo and CheckCode inputs, and it alone hides OtherVisibility.
                case "云打印机":
                    PrinterNameVisibility = Visibility.Visible;
                    DriverNameVisibility = Visibility.Collapsed;
                    PrintIPVisibility = Visibility.Collapsed;
                    PrintBrandNameVisibility = Visibility.Visible;
                    ComPortNoVisibility = Visibility.Collapsed;
                    ComBaudVisibility = Visibility.Collapsed;
                    LPTVisibility = Visibility.Collapsed;
                    MakeNoVisibility = Visibility.Visible;
                    CheckCodeVisibility = Visibility.Visible;
                    if (_PrintType == 1)
                    {
                        PaperTypeVisibility = System.Windows.Visibility.Visible;
                        LabelPaperTypeVisibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        PaperTypeVisibility = System.Windows.Visibility.Collapsed;
                        LabelPaperTypeVisibility = System.Windows.Visibility.Visible;
                    }
                    OtherVisibility = System.Windows.Visibility.Collapsed;
                    break;
                // The system driver text gets the same layout as USB: name plus installed driver
                // choice.
                case "系统驱动打印机":
                    PrinterNameVisibility = Visibility.Visible;
                    DriverNameVisibility = Visibility.Visible;
                    PrintIPVisibility = Visibility.Collapsed;
                    PrintBrandNameVisibility = Visibility.Collapsed;
                    ComPortNoVisibility = Visibility.Collapsed;
                    ComBaudVisibility = Visibility.Collapsed;
                    LPTVisibility = Visibility.Collapsed;
                    MakeNoVisibility = Visibility.Collapsed;
                    CheckCodeVisibility = Visibility.Collapsed;
                    if (_PrintType == 1)
                    {
                        PaperTypeVisibility = System.Windows.Visibility.Visible;
                        LabelPaperTypeVisibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        PaperTypeVisibility = System.Windows.Visibility.Collapsed;
                        LabelPaperTypeVisibility = System.Windows.Visibility.Visible;
                    }
                    OtherVisibility = System.Windows.Visibility.Visible;
                    break;
                // The COM text shows the port and baud lists taken from ComPortNoList and
                // ComBaudList, together with the brand input.
                case "COM打印机":
                    PrinterNameVisibility = Visibility.Visible;
                    DriverNameVisibility = Visibility.Collapsed;
                    PrintIPVisibility = Visibility.Collapsed;
                    PrintBrandNameVisibility = Visibility.Visible;
                    ComPortNoVisibility = Visibility.Visible;
                    ComBaudVisibility = Visibility.Visible;
                    LPTVisibility = Visibility.Collapsed;
                    MakeNoVisibility = Visibility.Collapsed;
                    CheckCodeVisibility = Visibility.Collapsed;
                    if (_PrintType == 1)
                    {
                        PaperTypeVisibility = System.Windows.Visibility.Visible;
                        LabelPaperTypeVisibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        PaperTypeVisibility = System.Windows.Visibility.Collapsed;
                        LabelPaperTypeVisibility = System.Windows.Visibility.Visible;
                    }
                    OtherVisibility = System.Windows.Visibility.Visible;
                    break;
                // The label printer text shows the LPT list and the brand input, the same layout
                // as the default branch below.
                case "标签打印机":
                    PrinterNameVisibility = Visibility.Visible;
                    DriverNameVisibility = Visibility.Collapsed;
                    PrintIPVisibility = Visibility.Collapsed;
                    PrintBrandNameVisibility = Visibility.Visible;
                    ComPortNoVisibility = Visibility.Collapsed;
                    ComBaudVisibility = Visibility.Collapsed;
                    LPTVisibility = Visibility.Visible;
                    MakeNoVisibility = Visibility.Collapsed;
                    CheckCodeVisibility = Visibility.Collapsed;
                    if (_PrintType == 1)
                    {
                        PaperTypeVisibility = System.Windows.Visibility.Visible;
                        LabelPaperTypeVisibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        PaperTypeVisibility = System.Windows.Visibility.Collapsed;
                        LabelPaperTypeVisibility = System.Windows.Visibility.Visible;
                    }
                    OtherVisibility = System.Windows.Visibility.Visible;
                    break;
                // Covers any unlisted text, including "并口打印机" from code "76", which has no case of
                // its own, and an empty or null pcprintflag; all of these get the LPT layout.
                default:
                    PrinterNameVisibility = Visibility.Visible;
                    DriverNameVisibility = Visibility.Collapsed;
                    PrintIPVisibility = Visibility.Collapsed;
                    PrintBrandNameVisibility = Visibility.Visible;
                    ComPortNoVisibility = Visibility.Collapsed;
                    ComBaudVisibility = Visibility.Collapsed;
                    LPTVisibility = Visibility.Visible;
                    MakeNoVisibility = Visibility.Collapsed;
                    CheckCodeVisibility = Visibility.Collapsed;
                    if (_PrintType == 1)
                    {
                        PaperTypeVisibility = System.Windows.Visibility.Visible;
                        LabelPaperTypeVisibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        PaperTypeVisibility = System.Windows.Visibility.Collapsed;
                        LabelPaperTypeVisibility = System.Windows.Visibility.Visible;
                    }
                    OtherVisibility = System.Windows.Visibility.Visible;
                    break;
            }

        }

        /// <summary>
        /// Closes without saving. Display strings the constructor wrote and edits typed into
        /// CurrPrinter remain on the object, which in edit mode is the SelPrinter instance that was
        /// passed in.
        /// </summary>
        private void CancelCommandClick()
        {
            BaseClose();
        }

        /// <summary>
        /// Rebuilds the stored fields from the display choices, saves once through the API and
        /// closes after a successful save. No input is validated, so whatever the form holds is sent.
        /// </summary>
        private void OkCommandClick()
        {
            if (_PrintType == 1)
            {//纸张类型

                #region 设置打印机纸张类型
                // labeltype 1 marks a receipt printer. The display text is then turned into a
                // width code; for example "快餐" saves "3". Any text not in the switch, including
                // null, saves "1".
                CurrPrinter.labeltype = 1;
                switch (CurrPrinter.pcwidth)
                {
                    case "烧客":
                        CurrPrinter.width = "1";
                        break;
                    case "标准":
                        CurrPrinter.width = "2";
                        break;
                    case "快餐":
                        CurrPrinter.width = "3";
                        break;
                    case "呼叫器":
                        CurrPrinter.width = "4";
                        break;
                    default:
                        CurrPrinter.width = "1";
                        break;
                }
                #endregion
            }
            else
            {//标签类型
                #region 设置打印机标签类型
                // labeltype 2 marks a label printer. Each size name sets both width and height to
                // the same strings the constructor compares against; for example "吊牌标签" saves 30
                // by 15. Unmatched text, such as the generic "标签", saves 58 by 40.
                CurrPrinter.labeltype = 2;

                switch (CurrPrinter.labelwidth)
                {
                    case "标准标签":
                        CurrPrinter.width = "58";
                        CurrPrinter.height = "40";
                        break;
                    case "吊牌标签":
                        CurrPrinter.width = "30";
                        CurrPrinter.height = "15";
                        break;
                    case "鲜肉条码":
                        CurrPrinter.width = "30";
                        CurrPrinter.height = "28";
                        break;
                    case "鲜肉合并":
                        CurrPrinter.width = "60";
                        CurrPrinter.height = "40";
                        break;
                    case "特大标签":
                        CurrPrinter.width = "100";
                        CurrPrinter.height = "75";
                        break;
                    default:
                        CurrPrinter.width = "58";
                        CurrPrinter.height = "40";
                        break;
                }

                #endregion

            }
            // The status fixed at construction picks the call. Both calls receive the whole
            // CurrPrinter object, including the pc display fields set earlier.
            if (_OperStatus == EnumOperateStatus.Add)
            {
                // The result carries Success and Message. On failure, the service's Message is
                // appended to the failure text so the user sees the reason.
                var b = printclient.PrintbindPrint(CurrPrinter, false);
                if (b.Success)
                {
                    CMessageBox.ShowOK("打印机添加成功！", "", 3);
                }
                else
                {
                    CMessageBox.ShowOK("打印机添加失败！" + b.Message, "", 3);
                    return;
                }
            }
            else
            {
                // The modify call takes the same object with two false flags. Its result is
                // reported the same way as the add result.
                var b = printclient.ModiprintSet(CurrPrinter,false,false);
                if (b.Success)
                {
                    CMessageBox.ShowOK("打印机修改成功！", "", 3);
                }
                else
                {
                    CMessageBox.ShowOK("打印机修改失败！" + b.Message, "", 3);
                    return;
                }
            }
            // Reached only after a successful save, once the message box has been shown; on
            // failure the dialog stays open with the user's edits.
            BaseOKClose();
        }


    }
}
