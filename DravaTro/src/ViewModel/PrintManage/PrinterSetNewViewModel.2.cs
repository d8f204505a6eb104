/*
 * Backs a printer settings dialog. The constructor takes an add or modify status, the printer
 * being edited and a printer type (1 for receipts, any other value for labels). It turns the
 * stored connection flag and paper size into the screen's selector codes, loads the three
 * print-group lists from the print service, ticks the groups already bound to the printer, and
 * then sets which fields are shown. Saving makes two service calls in a fixed order: the printer
 * record first, which for a new printer yields its code, then the group bindings built from the
 * ticked rows. The test command builds a short ticket from the current printer values and sends it
 * to the print layer. CurrPrinter is the state every step reads and writes, so the codes written
 * by the constructor must agree with the size and flag tables in the save and test paths.
 */
using DravaTro.ComBusinessLayer;
using DravaTro.ComBusinessLayer.BaseBusiness;
using DravaTro.ComBusinessLayer.HostBusiness;
using DravaTro.ComBusinessLayer.IBaseBusiness;
using DravaTro.ComBusinessLayer.IWebApiBusiness;
using DravaTro.SeviceLayer;
using DravaTro.ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Drawing.Printing;
using DravaTro.Models;
using StyleCommon.CommControls.CMessageBox;
using Models.DtoModels;
using Models;
using DravaTro.Models.PrintModels;

namespace DravaTro.ViewModel.PrintManage
{
    /// <summary>
    /// All screen state lives on this instance and nothing is reloaded after construction. The
    /// group lists, the ticked rows and the printer's selector codes therefore reflect the service
    /// data as it was when the dialog opened.
    /// </summary>
    public class PrinterSetNewViewModel : BaseViewModel
    {
        private IProductBusiness m_ProductBusiness = new ProductBusiness();  //操作菜品类
        /// <summary>
        /// This is the client for every service call here: kitchengetList for the three group
        /// lists, PrintGetDetail for existing bindings, PrintbindPrint to create a printer, and
        /// ModiprintSet both to update a printer and to store its bindings.
        /// </summary>
        private IApiPrintBusiness m_ApiPrintClient = new ApiPrintBusiness(); //操作打印机
        /// <summary>
        /// Only the test command uses this. It passes in the built ticket lines, the port
        /// parameters and the page model, and any result other than EnumPrinterStatus.Succeed
        /// counts as a failed test.
        /// </summary>
        private IPrnModelBusiness prnBusiness = new PrnModelBusiness();  //操作打印类
        /// <summary>
        /// A value of 1 selects the receipt path everywhere. SaveSetBase treats every other value
        /// as a label printer, but the test command acts only on 1 or 2, so with any other value
        /// the test prints nothing. The constructor overwrites the default of 1 before reading it.
        /// </summary>
        private int m_PrinterType = 1; //打印机类型
        /// <summary>
        /// Set once in the constructor from its operstatu argument. SaveSetBase reads it later to
        /// choose between creating and updating the printer on the service.
        /// </summary>
        private EnumOperateStatus m_OperateStatus; //操作状态
        #region 属性

        #region 取消WCF
        private Printer_SignDto _currprinter;
        /// <summary>
        /// This is the record the whole screen edits. The constructor fills its pcprintflag,
        /// pcwidth or labelwidth selector codes. Saving and testing write width, height, labeltype,
        /// code, kitchenids and dishids back into it. In modify mode it is the same object the
        /// caller passed in, so those writes land on the caller's object even if the dialog is
        /// cancelled.
        /// </summary>
        public Printer_SignDto CurrPrinter
        {
            get { return _currprinter; }
            set
            {
                _currprinter = value;
                RaisePropertyChanged(() => CurrPrinter);
            }
        }

        private bool _ismaindev;
        /// <summary>
        /// Copied once in the constructor from HostCommBusiness.MainMachFlag(); nothing in this
        /// class changes it afterwards.
        /// </summary>
        public bool IsMainDevFlag
        {
            get { return _ismaindev; }
            set
            {
                _ismaindev = value;
                RaisePropertyChanged(() => IsMainDevFlag);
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

        #region 显示/隐藏参数

        /// <summary>
        /// Visibility fields with no initializer start as Visible, because Visible is the zero
        /// value of the Visibility enum. ReSetVisibility assigns this whole group at the end of the
        /// constructor, so these starting values only hold until then.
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

        private Visibility _PrintBeepVisibility = Visibility.Collapsed;

        public Visibility PrintBeepVisibility
        {
            get { return _PrintBeepVisibility; }
            set
            {
                _PrintBeepVisibility = value;
                RaisePropertyChanged(() => PrintBeepVisibility);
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

        private Visibility _PaperTypeVisibility;

        /// <summary>
        /// Every branch of ReSetVisibility sets this to Visible, so the paper selector is shown for
        /// every connection type.
        /// </summary>
        public Visibility PaperTypeVisibility
        {
            get { return _PaperTypeVisibility; }
            set
            {
                _PaperTypeVisibility = value;
                RaisePropertyChanged(() => PaperTypeVisibility);
            }
        }

        /// <summary>
        /// LabelVisibility and CashVisibility are set only in the constructor, from m_PrinterType,
        /// and never by ReSetVisibility. Type 1 shows the receipt paper choice and hides the label
        /// size choice; any other type does the reverse.
        /// </summary>
        private Visibility _LabelVisibility;

        public Visibility LabelVisibility
        {
            get { return _LabelVisibility; }
            set
            {
                _LabelVisibility = value;
                RaisePropertyChanged(() => LabelVisibility);
            }
        }

        private Visibility _CashVisibility;

        public Visibility CashVisibility
        {
            get { return _CashVisibility; }
            set
            {
                _CashVisibility = value;
                RaisePropertyChanged(() => CashVisibility);
            }
        }
        #endregion

        #region 端口号选项字典
        /// <summary>
        /// Keys are the selector codes and values the labels shown. Key "0" is USB both here and in
        /// LPTList, so the two port lists use the same code for a USB connection.
        /// </summary>
        public Dictionary<string, string> m_ComPortNoList = new Dictionary<string, string> { { "0", "USB" }, { "1", "COM1" }, { "2", "COM2" }, { "3", "COM3" }, { "4", "COM4" } };
        public Dictionary<string, string> ComPortNoList
        {
            get
            {
                return m_ComPortNoList;
            }
            set
            {
                m_ComPortNoList = value;
                RaisePropertyChanged("ComPortNoList");
            }
        }
        #endregion

        #region 波特率选项字典
        /// <summary>
        /// Codes "0" to "4" map to the rates shown in ascending order. The test command passes
        /// CurrPrinter.baudname to the print layer as it stands, not one of these keys.
        /// </summary>
        public Dictionary<string, string> m_ComBaudList = new Dictionary<string, string>() { { "0", "2400" }, { "1", "4800" }, { "2", "9600" }, { "3", "14400" }, { "4", "19200" } };
        public Dictionary<string, string> ComBaudList
        {
            get
            {
                return m_ComBaudList;
            }
            set
            {
                m_ComBaudList = value;
                RaisePropertyChanged("ComBaudList");
            }
        }
        #endregion

        #region LPT选项字典
        public Dictionary<string, string> m_LPTList = new Dictionary<string, string> { { "0", "USB" }, { "1", "LPT1" }, { "2", "LPT2" }, { "3", "LPT3" }, { "4", "LPT4" } };
        public Dictionary<string, string> LPTList
        {
            get
            {
                return m_LPTList;
            }
            set
            {
                m_LPTList = value;
                RaisePropertyChanged("LPTList");
            }
        }
        #endregion

        #region 打印机驱动选项字典
        private Dictionary<string, string> _m_PrinterDriverList = new Dictionary<string, string>();
        /// <summary>
        /// Filled once in the constructor from GetPrnNameList, with each installed printer's name
        /// as both key and value. It is empty when the enumeration fails before the first entry.
        /// </summary>
        public Dictionary<string, string> PrinterDriverList
        {
            get
            {
                return _m_PrinterDriverList;
            }
            set
            {
                _m_PrinterDriverList = value;
                RaisePropertyChanged("PrinterDriverList");
            }
        }
        #endregion
        #endregion

        #region 打印机提示文字

        private string _printtiptext;
        /// <summary>
        /// Holds the name of the printer passed to the constructor, or an empty string when none
        /// was passed. Later edits to CurrPrinter.name do not change it.
        /// </summary>
        public string SignName
        {
            get { return _printtiptext; }
            set
            {
                _printtiptext = value;
                RaisePropertyChanged(() => SignName);
            }
        }

        /// <summary>
        /// Starts with the add-mode text. The constructor then sets the add text again or the
        /// modify text, according to the operation status.
        /// </summary>
        private string _printertiptext = Properties.Resources.System_String34;
        public string PrinterTipInfo
        {
            get { return _printertiptext; }
            set
            {
                _printertiptext = value;
                RaisePropertyChanged(() => PrinterTipInfo);
            }
        }
        #endregion

        #region 打印租列表属性
        /// <summary>
        /// The constructor reuses this as a scratch holder for each of its three fetches.
        /// Afterwards it holds the opertype "3" result, whose items are the same objects as in
        /// BindLabelPrintSignList, or an empty collection if that fetch failed.
        /// </summary>
        private ObservableCollection<Print_SignDto> _PrintSignList;
        /// <summary>
        /// 打印租列表源
        /// </summary>
        public ObservableCollection<Print_SignDto> PrintSignList
        {
            get { return _PrintSignList; }
            set
            {
                _PrintSignList = value;
                RaisePropertyChanged(() => PrintSignList);
            }
        }
        /// <summary>
        /// Holds the groups fetched with opertype "2". The constructor composes each item's
        /// lineinfo1 and lineinfo2, and SignBindPrints reads each item's IsSelected flag when
        /// saving.
        /// </summary>
        private ObservableCollection<Print_SignDto> _bindPrintSignList;
        /// <summary>
        /// 界面绑定打印租列表源
        /// </summary>
        public ObservableCollection<Print_SignDto> BindPrintSignList
        {
            get { return _bindPrintSignList; }
            set
            {
                _bindPrintSignList = value;
                RaisePropertyChanged(() => BindPrintSignList);
            }
        }

        /// <summary>
        /// Holds the groups fetched with opertype "1". SelectedPrintSign toggles rows here through
        /// CurrPayPrintSign, and SignBindPrints takes the ticked dishid values from this list first
        /// when building the binding string.
        /// </summary>
        private ObservableCollection<Print_SignDto> _bindPayPrintSignList;
        /// <summary>
        /// 界面绑定打印租列表源【收银小票结算小票】
        /// </summary>
        public ObservableCollection<Print_SignDto> BindPayPrintSignList
        {
            get { return _bindPayPrintSignList; }
            set
            {
                _bindPayPrintSignList = value;
                RaisePropertyChanged(() => BindPayPrintSignList);
            }
        } 

        /// <summary>
        /// Holds the groups fetched with opertype "3". SignBindPrints appends their ticked dishid
        /// values last.
        /// </summary>
        private ObservableCollection<Print_SignDto> _bindLabelPrintSignList;
        /// <summary>
        /// 界面绑定打印租列表源【标签】
        /// </summary>
        public ObservableCollection<Print_SignDto> BindLabelPrintSignList
        {
            get { return _bindLabelPrintSignList; }
            set
            {
                _bindLabelPrintSignList = value;
                RaisePropertyChanged(() => BindLabelPrintSignList);
            }
        }

        /// <summary>
        /// Each of the three lists has a pair of flags that the constructor always sets opposite
        /// each other. If the fetch returned items, the list is shown and the no-data note
        /// collapsed; if it returned none or failed, the reverse.
        /// </summary>
        private Visibility bindPrintVisibility;
        /// <summary>
        /// 绑定菜组现在控制
        /// </summary>
        public Visibility BindPrintVisibility
        {
            get { return bindPrintVisibility; }
            set
            {
                bindPrintVisibility = value;
                RaisePropertyChanged(() => BindPrintVisibility);
            }
        }

        private Visibility bindPrintNoDataVisibility = Visibility.Collapsed;
        /// <summary>
        /// 绑定无数据控制
        /// </summary>
        public Visibility BindPrintNoDataVisibility
        {
            get { return bindPrintNoDataVisibility; }
            set
            {
                bindPrintNoDataVisibility = value;
                RaisePropertyChanged(() => BindPrintNoDataVisibility);
            }
        }

        private Visibility bindPayVisibility;
        /// <summary>
        /// 绑定结算小票控制
        /// </summary>
        public Visibility BindPayVisibility
        {
            get { return bindPayVisibility; }
            set
            {
                bindPayVisibility = value;
                RaisePropertyChanged(() => BindPayVisibility);
            }
        }

        private Visibility bindPayNoDataVisibility = Visibility.Collapsed;
        /// <summary>
        /// 绑定结算小票无数据控制
        /// </summary>
        public Visibility BindPayNoDataVisibility
        {
            get { return bindPayNoDataVisibility; }
            set
            {
                bindPayNoDataVisibility = value;
                RaisePropertyChanged(() => BindPayNoDataVisibility);
            }
        }

        private Visibility bindLabelVisibility;
        /// <summary>
        /// 绑定标签控制
        /// </summary>
        public Visibility BindLabelVisibility
        {
            get { return bindLabelVisibility; }
            set
            {
                bindLabelVisibility = value;
                RaisePropertyChanged(() => BindLabelVisibility);
            }
        }

        private Visibility bindLabelNoDataVisibility = Visibility.Collapsed;
        /// <summary>
        /// 绑定标签无数据控制
        /// </summary>
        public Visibility BindLabelNoDataVisibility
        {
            get { return bindLabelNoDataVisibility; }
            set
            {
                bindLabelNoDataVisibility = value;
                RaisePropertyChanged(() => BindLabelNoDataVisibility);
            }
        }

        /// <summary>
        /// Holds the result of PrintGetDetail for the printer passed in. Its items are matched to
        /// the three lists by dishid alone, so a bound group is ticked in every list that contains
        /// the same dishid.
        /// </summary>
        private ObservableCollection<Print_SignDto> _currPrintSignList;
        /// <summary>
        /// 当前打印机所绑定打印租源
        /// </summary>
        public ObservableCollection<Print_SignDto> CurrPrintSignList
        {
            get { return _currPrintSignList; }
            set
            {
                _currPrintSignList = value;
                RaisePropertyChanged(() => CurrPrintSignList);
            }
        }

        /// <summary>
        /// The pay list's current row. SelectedPrintSign flips its IsSelected when the command
        /// parameter carries opertype "1", acting on whichever row this property holds at that
        /// moment.
        /// </summary>
        private Print_SignDto _CurrPayPrintSign;
        /// <summary>
        /// 当前支付小票绑定列表【收银小票结算小票】
        /// </summary>
        public Print_SignDto CurrPayPrintSign
        {
            get { return _CurrPayPrintSign; }
            set
            {
                _CurrPayPrintSign = value;
                RaisePropertyChanged(() => CurrPayPrintSign);
            }
        }

        /// <summary>
        /// The label list's current row, toggled by SelectedPrintSign when the parameter carries
        /// opertype "3".
        /// </summary>
        private Print_SignDto _CurrLabelPrintSign;
        /// <summary>
        /// 当前打印标签绑定列表【标签】
        /// </summary>
        public Print_SignDto CurrLabelPrintSign
        {
            get { return _CurrLabelPrintSign; }
            set
            {
                _CurrLabelPrintSign = value;
                RaisePropertyChanged(() => CurrLabelPrintSign);
            }
        }

        /// <summary>
        /// The print list's current row, toggled by SelectedPrintSign when the parameter carries
        /// opertype "2".
        /// </summary>
        private Print_SignDto _currPrintSign;
        /// <summary>
        /// 当前打印菜组绑定列表
        /// </summary>
        public Print_SignDto CurrPrintSign
        {
            get { return _currPrintSign; }
            set
            {
                _currPrintSign = value;
                RaisePropertyChanged(() => CurrPrintSign);
            }
        }
        #endregion
        #endregion
        #region 命令

        #region 取消WCF

        #region 取消命令
        /// <summary>
        /// 取消命令
        /// </summary>
        public ICommand CancelCommand
        {
            // Each read of a command property builds a new RelayCommand. These commands keep no
            // state of their own, so the separate instances differ only in identity.
            get
            {
                // Closes without calling the service, so nothing is saved. Selector codes the
                // constructor wrote into CurrPrinter stay on that object.
                return new RelayCommand(() =>
                {
                    BaseClose();
                });
            }
        }
        #endregion

        #region 确定-保存命令
        /// <summary>
        /// 确定-保存命令
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                // A blank code marks a printer the service has not created yet. The add path saves
                // the record first so that the code returned in comm.Data can be written into
                // CurrPrinter before the bindings are saved against it. If the two calls were
                // swapped, the bindings would go out with a blank code.
                return new RelayCommand(() =>
                {
                    //打印机没有code的情况是新增，打印机没有code保存，就要新增
                    BusinessResult comm = new BusinessResult(false, "");
                    // This stays empty if the add call succeeds but returns no Data.
                    // SignBindPrints then leaves CurrPrinter.code untouched, and it is still
                    // blank.
                    string getcode = "";
                    if (CurrPrinter != null)
                    {
                        if (String.IsNullOrWhiteSpace(CurrPrinter.code))//打印机新增
                        {
                            comm = SaveSetBase(EnumOperateStatus.Add);
                            if (comm.Success)
                            {
                                if (comm.Data != null)
                                {
                                    // Data is cast to Printer_SignDto, so the add call must return
                                    // that type. Only its code is taken; the rest of the returned
                                    // record is not copied into CurrPrinter.
                                    getcode = ((Printer_SignDto)comm.Data).code;
                                    CurrPrinter.code = getcode;
                                }
                                comm = SignBindPrints(EnumOperateStatus.Add, getcode);
                                if (comm.Success)
                                {
                                    CMessageBox.ShowOK(Properties.Resources.NewSucceed, "", 3);
                                }
                                else
                                {
                                    // At this point the printer record exists and its code is in
                                    // CurrPrinter, but the group bindings were not saved.
                                    CMessageBox.ShowOK(Properties.Resources.NewSignBindError + comm.Message, "", 3);
                                }
                            }
                            else
                            {
                                // When the printer record fails to save, the binding call is
                                // skipped, so no group data is sent.
                                CMessageBox.ShowOK(Properties.Resources.NewError + comm.Message, "", 3);
                            }
                        }
                        else//打印机有code的时候为修改
                        {
                            // For an existing printer both calls are updates. The binding call
                            // passes no code because CurrPrinter already carries one.
                            comm = SaveSetBase(EnumOperateStatus.Modify);
                            if (comm.Success)
                            {
                                comm = SignBindPrints(EnumOperateStatus.Modify, "");
                                if (comm.Success)
                                {
                                    CMessageBox.ShowOK(Properties.Resources.ModifySucceed, "", 3);
                                }
                                else
                                {
                                    CMessageBox.ShowOK(Properties.Resources.ModifySignBindError + comm.Message, "", 3);
                                }
                            }
                            else
                            {
                                CMessageBox.ShowOK(Properties.Resources.ModifyError + comm.Message, "", 3);
                            }
                        }
                    }
                    // Reached on every path, including failures and a null CurrPrinter. The dialog
                    // therefore closes after the message box whether or not anything was saved.
                    BaseOKClose();
                });
            }
        }
        #endregion

        #region [继续保存命令][在本窗口不关闭]
        public ICommand OkContinueCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                });
            }
        }
        #endregion

        #region 选择打印租命令
        /// <summary>
        /// 选择打印租命令
        /// </summary>
        public ICommand SelectedPrintSignCommand
        {
            get
            {
                // The clicked row arrives as the parameter, and SelectedPrintSign uses it only to
                // read opertype.
                return new RelayCommand<object>(SelectedPrintSign);
            }
        }
        #endregion

        #region 可视化控制命令
        public ICommand RefreshVisibilityCommand
        {
            get
            {
                // Reapplies ReSetVisibility from the current CurrPrinter.pcprintflag. The
                // constructor runs it only once, so a later change to pcprintflag changes the
                // shown fields only through this command.
                return new RelayCommand(() =>
                {
                    ReSetVisibility();
                });
            }
        }
        #endregion

        #region 打印机测试命令
        /// <summary>
        /// 打印机测试命令
        /// </summary>
        public ICommand PrinterTestCommand
        {
            get
            {
                return new RelayCommand(() =>
                {

                    // Any exception ends the test with the test-failure message. This includes a
                    // non-numeric printflag and any failure inside the print layer.
                    try
                    {
                        if (CurrPrinter != null)
                        {
                            PrinterParam tmpParam = new PrinterParam();
                            PrnSendModel PrnModel = new PrnSendModel();
                            List<PrnTicketInfo> ReceiptList = new List<PrnTicketInfo>();
                            //获取端口类型
                            switch (Convert.ToInt32(CurrPrinter.printflag))
                            {
                                // The switch reads printflag, the stored code, not the screen's
                                // pcprintflag selector. Flags 1 and 2 both use the COM port type
                                // and differ only in PrnDrvByUSB. Flags 3 and 6 take the port from
                                // comno. Flag 7 sends to the IP address on port 9100, the usual
                                // raw TCP printing port. Any other value, including a null flag
                                // (Convert.ToInt32 turns null into 0), leaves the port type unset.
                                case 1:
                                    tmpParam.PrnPortType = "COM";
                                    tmpParam.PrnDrvByUSB = "0";
                                    break;
                                case 2:
                                    tmpParam.PrnPortType = "COM";
                                    tmpParam.PrnDrvByUSB = "1";
                                    break;
                                case 3:
                                    tmpParam.PrnPortType = "NET";
                                    tmpParam.PrnPort = CurrPrinter.comno;
                                    break;
                                case 6:
                                    tmpParam.PrnPortType = "NET";
                                    tmpParam.PrnPort = CurrPrinter.comno;
                                    break;
                                case 7:
                                    tmpParam.PrnPortType = "NET";
                                    tmpParam.PrnIPAddress = CurrPrinter.ip;
                                    tmpParam.PrnPort = "9100";
                                    break;
                            }
                            // PrnName always takes the driver name, whatever port type was chosen
                            // above.
                            tmpParam.PrnName = CurrPrinter.divername;
                            //获取打印机字符宽度
                            switch (CurrPrinter.width)
                            {
                                // Maps paper width to characters per line: "80" gives 48, "72"
                                // gives 40 and "57" gives 32. Anything else, including "110" and a
                                // null width, falls back to 48. The width used is the one on
                                // CurrPrinter at that moment; within this class it is derived from
                                // pcwidth only in SaveSetBase.
                                case "80": tmpParam.PrnWordWidth = "48"; break;
                                case "72": tmpParam.PrnWordWidth = "40"; break;
                                case "57": tmpParam.PrnWordWidth = "32"; break;
                                default:
                                    tmpParam.PrnWordWidth = "48";
                                    break;
                            }
                            tmpParam.PrnBaud = CurrPrinter.baudname;
                            // One copy is requested. On the label path below, width and height are
                            // set again from labelwidth.
                            PrnModel.PrnTicketNums = 1;
                            PrnModel.RepWidth = CurrPrinter.width;
                            PrnModel.RepHeight = CurrPrinter.height;
                            // 打印打印机名
                            PrnTicketInfo tmpLine = new PrnTicketInfo { sPrnLineStr = "=======================", iUnderLine = 0, iPrnFontNo = 0x10, iSolid = 1, iHeigtTimes = 0 };
                            ReceiptList.Add(tmpLine);
                            tmpLine = new PrnTicketInfo
                            {
                                sPrnLineStr = "名称（名称不要超过12个字符）".SubStringByCharLeft(Convert.ToInt32(tmpParam.PrnWordWidth), "="),
                                iUnderLine = 0,
                                iPrnFontNo = 0x8,
                                iSolid = 0,
                                iHeigtTimes = 0
                            };
                            ReceiptList.Add(tmpLine);
                            // CurrPrinter.name is read at test time, so the ticket shows the
                            // current in-memory name whether or not it has been saved.
                            tmpLine = new PrnTicketInfo { sPrnLineStr = "打印机：" + CurrPrinter.name, iUnderLine = 0, iPrnFontNo = 0xa, iSolid = 1, iHeigtTimes = 0 };
                            ReceiptList.Add(tmpLine);
                            tmpLine = new PrnTicketInfo { sPrnLineStr = "时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), iUnderLine = 0, iPrnFontNo = 0xa, iSolid = 1, iHeigtTimes = 0 };
                            ReceiptList.Add(tmpLine);
                            // An empty ip, or the text "0", counts as no network address, and the
                            // IP line is left out.
                            if (!String.IsNullOrEmpty(CurrPrinter.ip) && CurrPrinter.ip != "0")
                            {
                                tmpLine = new PrnTicketInfo { sPrnLineStr = "网口：" + CurrPrinter.ip, iUnderLine = 0, iPrnFontNo = 0xa, iSolid = 1, iHeigtTimes = 0 };
                                ReceiptList.Add(tmpLine);
                            }
                            if (ReceiptList != null)
                            {
                                // Receipt test: the fm fields are copied across unchanged, and the
                                // ticket is sent with the page size taken from CurrPrinter above.
                                if (m_PrinterType == 1)//打印小票
                                {
                                    tmpParam.fmflag = CurrPrinter.fmflag;
                                    tmpParam.fmcount = CurrPrinter.fmcount;
                                    tmpParam.fmtime = CurrPrinter.fmtime;
                                    if (prnBusiness.AllPrnContent(ReceiptList, tmpParam, PrnModel, 1, 0) == EnumPrinterStatus.Succeed)
                                    {
                                        CMessageBox.ShowOK(Properties.Resources.PrinterTestSucceed, "", 3);
                                    }
                                    else
                                    {
                                        CMessageBox.Show(Properties.Resources.PrinterTestError, 3, "");
                                    }
                                }
                                // Label test: this size table repeats the one in SaveSetBase and
                                // must stay in step with it and with the reverse table in the
                                // constructor. It writes width and height straight into
                                // CurrPrinter, so running a test changes the record that a later
                                // save sends. Example: labelwidth "2" gives width "30" and height
                                // "60".
                                if (m_PrinterType == 2)//打印标签
                                {
                                    //根据卷纸类型获取打印宽度和高度
                                    switch (CurrPrinter.labelwidth)
                                    {
                                        case "0":
                                            CurrPrinter.width = "40";
                                            CurrPrinter.height = "60";
                                            break;
                                        case "1":
                                            CurrPrinter.width = "40";
                                            CurrPrinter.height = "50";
                                            break;
                                        case "2":
                                            CurrPrinter.width = "30";
                                            CurrPrinter.height = "60";
                                            break;
                                        case "3":
                                            CurrPrinter.width = "40";
                                            CurrPrinter.height = "30";
                                            break;
                                        case "4":
                                            CurrPrinter.width = "60";
                                            CurrPrinter.height = "30";
                                            break;
                                        default:
                                            CurrPrinter.width = "40";
                                            CurrPrinter.height = "60";
                                            break;
                                    }
                                    // Only the label path sets RepType; the receipt path leaves it
                                    // as the new PrnSendModel had it. Height and width are then
                                    // refreshed from the values just derived.
                                    PrnModel.RepType = 14;
                                    PrnModel.RepHeight = CurrPrinter.height;
                                    PrnModel.RepWidth = CurrPrinter.width;
                                    tmpParam.fmflag = CurrPrinter.fmflag;
                                    tmpParam.fmcount = CurrPrinter.fmcount;
                                    tmpParam.fmtime = CurrPrinter.fmtime;
                                    if (prnBusiness.AllPrnContent(ReceiptList, tmpParam, PrnModel, 1, 0) == EnumPrinterStatus.Succeed)
                                    {
                                        CMessageBox.ShowOK(Properties.Resources.PrinterTestSucceed, "", 3);
                                    }
                                    else
                                    {
                                        CMessageBox.Show(Properties.Resources.PrinterTestError, 3, "");
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile(Properties.Resources.PrinterTestError + ex.Message);
                        CMessageBox.Show(Properties.Resources.PrinterTestError + ex.Message, 3, "");
                    }
                });
            }
        }

        /// <summary>
        /// Lists the printers installed on this machine, using each name as both key and value. On
        /// an exception it logs the message and returns the names gathered so far. A repeated name
        /// would also make Dictionary.Add throw and stop the listing at that point.
        /// </summary>
        public static Dictionary<string, string> GetPrnNameList()
        {
            Dictionary<string, string> PrnNameList = new Dictionary<string, string>();
            try
            {
                foreach (string sPrint in PrinterSettings.InstalledPrinters)
                {
                    PrnNameList.Add(sPrint, sPrint);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取本机打印机驱动名失败：" + ex.Message);
            }
            return PrnNameList;
        }

        /// <summary>
        /// Sets twelve field flags from CurrPrinter.pcprintflag, and every branch assigns all
        /// twelve, so no flag carries over from an earlier type. "1" and "4" show the driver name.
        /// "2" shows IP and beep. "3" shows MakeNo and CheckCode and hides Other. "5" shows COM
        /// port and baud. "6" and anything else, "7" included, show LPT. CurrPrinter is
        /// dereferenced without a null check. Example: printflag "7" becomes pcprintflag "2" in the
        /// constructor, so that printer shows its IP field.
        /// </summary>
        private void ReSetVisibility()
        {
            switch (CurrPrinter.pcprintflag)
            {
                case "1":
                    PrinterNameVisibility = Visibility.Visible;//显示打印名称
                    DriverNameVisibility = Visibility.Visible;//显示驱动名称
                    PrintIPVisibility = Visibility.Collapsed;//隐藏ip
                    PrintBrandNameVisibility = Visibility.Collapsed;//隐藏品牌
                    ComPortNoVisibility = Visibility.Collapsed;//隐藏串口号
                    ComBaudVisibility = Visibility.Collapsed;//隐藏波特率
                    LPTVisibility = Visibility.Collapsed;//隐藏lpt
                    MakeNoVisibility = Visibility.Collapsed;//隐藏机器编号
                    CheckCodeVisibility = Visibility.Collapsed;//隐藏效验码
                    PaperTypeVisibility = Visibility.Visible;//显示纸张
                    OtherVisibility = Visibility.Visible;//显示自定义上传范围
                    PrintBeepVisibility = Visibility.Collapsed;//隐藏下载灯显示
                    break;
                case "2":
                    PrinterNameVisibility = Visibility.Visible;//显示打印名称
                    DriverNameVisibility = Visibility.Collapsed;//隐藏驱动名称
                    PrintIPVisibility = Visibility.Visible;//显示ip
                    PrintBrandNameVisibility = Visibility.Visible;//显示品牌
                    ComPortNoVisibility = Visibility.Collapsed;//隐藏COM
                    ComBaudVisibility = Visibility.Collapsed;//隐藏波特率
                    LPTVisibility = Visibility.Collapsed;//隐藏lpt
                    MakeNoVisibility = Visibility.Collapsed;//隐藏机器编号
                    CheckCodeVisibility = Visibility.Collapsed;//隐藏效验码
                    PaperTypeVisibility = Visibility.Visible;//显示纸张宽度
                    OtherVisibility = Visibility.Visible;//显示自定义上传范围
                    PrintBeepVisibility = Visibility.Visible;//显示下载灯显示
                    break;
                case "3":
                    PrinterNameVisibility = Visibility.Visible;//显示打印名称
                    DriverNameVisibility = Visibility.Collapsed;//隐藏驱动名称
                    PrintIPVisibility = Visibility.Collapsed;//隐藏ip
                    PrintBrandNameVisibility = Visibility.Visible;//显示品牌
                    ComPortNoVisibility = Visibility.Collapsed;//隐藏COM
                    ComBaudVisibility = Visibility.Collapsed;//隐藏波特率
                    LPTVisibility = Visibility.Collapsed;//隐藏lpt
                    MakeNoVisibility = Visibility.Visible;//显示机器编号
                    CheckCodeVisibility = Visibility.Visible;//显示效验码
                    PaperTypeVisibility = Visibility.Visible;//显示纸张宽度
                    OtherVisibility = Visibility.Collapsed;//隐藏自定义上传范围
                    PrintBeepVisibility = Visibility.Collapsed;//隐藏下载灯显示
                    break;
                case "4":
                    PrinterNameVisibility = Visibility.Visible;//显示打印名称
                    DriverNameVisibility = Visibility.Visible;//显示驱动名称
                    PrintIPVisibility = Visibility.Collapsed;//隐藏ip
                    PrintBrandNameVisibility = Visibility.Collapsed;//隐藏品牌
                    ComPortNoVisibility = Visibility.Collapsed;//隐藏COM
                    ComBaudVisibility = Visibility.Collapsed;//隐藏波特率
                    LPTVisibility = Visibility.Collapsed;//隐藏lpt
                    MakeNoVisibility = Visibility.Collapsed;//隐藏机器编号
                    CheckCodeVisibility = Visibility.Collapsed;//隐藏效验码
                    PaperTypeVisibility = Visibility.Visible;//显示纸张宽度
                    OtherVisibility = Visibility.Visible;//显示自定义上传范围
                    PrintBeepVisibility = Visibility.Visible;//显示下载灯显示
                    break;
                case "5":
                    PrinterNameVisibility = Visibility.Visible;//显示打印名称
                    DriverNameVisibility = Visibility.Collapsed;//隐藏驱动名称
                    PrintIPVisibility = Visibility.Collapsed;//隐藏ip
                    PrintBrandNameVisibility = Visibility.Visible;//显示品牌
                    ComPortNoVisibility = Visibility.Visible;//显示COM
                    ComBaudVisibility = Visibility.Visible;//显示波特率
                    LPTVisibility = Visibility.Collapsed;//隐藏lpt
                    MakeNoVisibility = Visibility.Collapsed;//隐藏机器编号
                    CheckCodeVisibility = Visibility.Collapsed;//隐藏效验码
                    PaperTypeVisibility = Visibility.Visible;//显示纸张宽度
                    OtherVisibility = Visibility.Visible;//显示自定义上传范围
                    PrintBeepVisibility = Visibility.Visible;//显示下载灯显示
                    break;
                case "6":
                    PrinterNameVisibility = Visibility.Visible;//显示打印名称
                    DriverNameVisibility = Visibility.Collapsed;//隐藏驱动名称
                    PrintIPVisibility = Visibility.Collapsed;//隐藏ip
                    PrintBrandNameVisibility = Visibility.Visible;//显示品牌
                    ComPortNoVisibility = Visibility.Collapsed;//隐藏COM
                    ComBaudVisibility = Visibility.Collapsed;//隐藏波特率
                    LPTVisibility = Visibility.Visible;//显示lpt端口
                    MakeNoVisibility = Visibility.Collapsed;//隐藏机器编号
                    CheckCodeVisibility = Visibility.Collapsed;//隐藏效验码
                    PaperTypeVisibility = Visibility.Visible;//显示纸张宽度
                    OtherVisibility = Visibility.Visible;//显示自定义上传范围
                    PrintBeepVisibility = Visibility.Collapsed;//隐藏下载灯显示
                    break;
                default:
                    PrinterNameVisibility = Visibility.Visible;//显示打印名称
                    DriverNameVisibility = Visibility.Collapsed;//隐藏驱动名称
                    PrintIPVisibility = Visibility.Collapsed;//隐藏ip
                    PrintBrandNameVisibility = Visibility.Visible;//显示品牌
                    ComPortNoVisibility = Visibility.Collapsed;//隐藏COM
                    ComBaudVisibility = Visibility.Collapsed;//隐藏波特率
                    LPTVisibility = Visibility.Visible;//显示lpt
                    MakeNoVisibility = Visibility.Collapsed;//隐藏机器编号
                    CheckCodeVisibility = Visibility.Collapsed;//隐藏效验码
                    PaperTypeVisibility = Visibility.Visible;//显示纸张宽度
                    OtherVisibility = Visibility.Visible;//显示自定义上传范围
                    PrintBeepVisibility = Visibility.Collapsed;//隐藏下载灯显示
                    break;
            }
        }

        #endregion

        #region 保存执行-[新增或修改打印机]
        /// <summary>
        /// 保存执行-[新增或修改打印机]
        /// </summary>
        /// <param name="operstatu"></param>
        /// <returns></returns>
        private BusinessResult SaveSetBase(EnumOperateStatus operstatu)
        {
            // Derives the size fields from the selector codes, then saves the record. Receipt
            // printers get labeltype 1 and a width from pcwidth, and keep their height. Label
            // printers get labeltype 2 and both width and height from labelwidth. The create or
            // update call is chosen by m_OperateStatus, set in the constructor, and operstatu is
            // not read. OkCommand checks CurrPrinter for null before calling, because this method
            // dereferences it directly.
            BusinessResult comm = new BusinessResult(false, "");
            //如果为点菜机类型
            if (m_PrinterType == 1)
            {
                CurrPrinter.labeltype = 1;
                //根据纸张类型获取打印宽度
                switch (CurrPrinter.pcwidth)
                {
                    // This is the reverse of the constructor's width-to-pcwidth table. A stored
                    // width outside that table opens as "0" and is saved back as "80". For
                    // example, a stored "76" opens as "0" and becomes "80" on save.
                    case "0":
                        CurrPrinter.width = "80";
                        break;
                    case "1":
                        CurrPrinter.width = "72";
                        break;
                    case "2":
                        CurrPrinter.width = "57";
                        break;
                    case "3":
                        CurrPrinter.width = "110";
                        break;
                    default:
                        CurrPrinter.width = "80";
                        break;
                }
            }
            else //标签类型
            {
                CurrPrinter.labeltype = 2;//label类型
                //根据纸张类型获取打印宽度和高度
                switch (CurrPrinter.labelwidth)
                {
                    // This table and the constructor's matching of width and height pairs must
                    // agree. A printer stored as width "50" and height "40" matches no pair in the
                    // constructor, opens as labelwidth "0", and is saved back as width "40" and
                    // height "60".
                    case "0":
                        CurrPrinter.width = "40";
                        CurrPrinter.height = "60";
                        break;
                    case "1":
                        CurrPrinter.width = "40";
                        CurrPrinter.height = "50";
                        break;
                    case "2":
                        CurrPrinter.width = "30";
                        CurrPrinter.height = "60";
                        break;
                    case "3":
                        CurrPrinter.width = "40";
                        CurrPrinter.height = "30";
                        break;
                    case "4":
                        CurrPrinter.width = "60";
                        CurrPrinter.height = "30";
                        break;
                    default:
                        CurrPrinter.width = "40";
                        CurrPrinter.height = "60";
                        break;
                }
            }
            // An Add status creates the printer through PrintbindPrint; every other status sends
            // the whole CurrPrinter to ModiprintSet as an update.
            if (m_OperateStatus == EnumOperateStatus.Add)//新增
            {
                comm = m_ApiPrintClient.PrintbindPrint(CurrPrinter);
            }
            else//修改
            {
                comm = m_ApiPrintClient.ModiprintSet(CurrPrinter);
            }
            return comm;
        }
        #endregion

        #region 保存执行-[打印机绑定打印租]
        /// <summary>
        /// 保存执行-[打印机绑定打印租]
        /// </summary>
        /// <param name="operstatu"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        private BusinessResult SignBindPrints(EnumOperateStatus operstatu, string c = "")
        {
            // Collects the dishid of every ticked group into one comma-separated string and stores
            // it in both kitchenids and dishids, then sends the printer through ModiprintSet. A
            // non-empty c replaces CurrPrinter.code first, so the update targets the printer just
            // created. The lists are read in a fixed order: pay, then print, then label. A dishid
            // ticked in two lists appears twice.
            BusinessResult comm = new BusinessResult(false, "");
            if (CurrPrinter != null)
            {
                if (!String.IsNullOrEmpty(c))
                {
                    CurrPrinter.code = c;
                }
                string kitchenids = "";
                if (BindPayPrintSignList != null)
                {
                    // Example: a ticked pay row with dishid "5" and ticked print rows "8" and "9"
                    // build "5,8,9,". The trailing comma is cut below, giving "5,8,9".
                    if (BindPayPrintSignList.Where(p => p.IsSelected).Count() > 0)
                    {
                        foreach (var d in BindPayPrintSignList.Where(p => p.IsSelected))
                        {
                            kitchenids += d.dishid + ",";
                        }
                    }
                }
                if (BindPrintSignList != null)
                {
                    if (BindPrintSignList.Where(p => p.IsSelected).Count() > 0)
                    {
                        foreach (var d in BindPrintSignList.Where(p => p.IsSelected))
                        {
                            kitchenids += d.dishid + ",";
                        }
                    }
                }

                if (BindLabelPrintSignList != null)
                {
                    if (BindLabelPrintSignList.Where(p => p.IsSelected).Count() > 0)
                    {
                        foreach (var d in BindLabelPrintSignList.Where(p => p.IsSelected))
                        {
                            kitchenids += d.dishid + ",";
                        }
                    }
                }

                // Trimming happens only when something was added. With nothing ticked the string
                // stays empty, and that empty string is sent in both fields.
                if (kitchenids.Length > 0)
                {
                    kitchenids = kitchenids.Substring(0, kitchenids.Length - 1);
                }

                CurrPrinter.kitchenids = kitchenids;
                CurrPrinter.dishids = kitchenids;
            }
            // This is always an update call, even after an add, because SaveSetBase has already
            // created the record by the time this runs.
            return comm = m_ApiPrintClient.ModiprintSet(CurrPrinter);
        }
        #endregion

        #region 选择打印租
        /// <summary>
        /// 选择打印租
        /// </summary>
        private void SelectedPrintSign(object obj)
        {
            // Toggles IsSelected on the current row of the list named by the parameter's opertype:
            // "1" for pay, "2" for print, "3" for label. The parameter only picks the list; the
            // row flipped is the matching Curr property. A null parameter, or an opertype outside
            // these three, changes nothing.
            if (obj != null)
            {
                Print_SignDto t = (Print_SignDto)obj;
                try
                {
                    switch (t.opertype)
                    {
                        case "1":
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
                        case "2":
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
                        case "3":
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
                catch { }
            }
        }
        #endregion
        #endregion

        #endregion

        /// <summary>
        /// The steps must run in this order. m_PrinterType must be set before the visibility and
        /// size-code steps that read it. CurrPrinter must exist before the flag mapping.
        /// ReSetVisibility runs last because it reads the pcprintflag that the mapping produces.
        /// The four service reads happen synchronously here, so the dialog is built only after all
        /// of them return.
        /// </summary>
        public PrinterSetNewViewModel(EnumOperateStatus operstatu, Printer_SignDto SelPrinter, int printertype)
        {
            this.m_PrinterType = printertype;
            // In add mode a fresh record replaces any SelPrinter that was passed. SelPrinter is
            // still used below for SignName and for the PrintGetDetail lookup.
            if (operstatu == EnumOperateStatus.Add)
            {
                CurrPrinter = new Printer_SignDto();
                CurrPrinter.name = "";
                PrinterTipInfo = Properties.Resources.System_String34;
            }
            else
            {
                if (SelPrinter != null)
                    CurrPrinter = SelPrinter;

                PrinterTipInfo = Properties.Resources.System_String36;
            }
            //选择显示内容已选择的菜组
            if (SelPrinter != null)
                SignName = SelPrinter.name;
            else
                SignName = "";

            //控制收银小票/标签栏位可视化
            if (m_PrinterType == 1)
            {
                CashVisibility = Visibility.Visible;
                LabelVisibility = Visibility.Collapsed;
            }
            else
            {
                CashVisibility = Visibility.Collapsed;
                LabelVisibility = Visibility.Visible;
            }

            if (HostCommBusiness.MainMachFlag())//是主机
            {
                IsMainDevFlag = true;
            }
            else//是从机
            {
                IsMainDevFlag = false;
            }

            // Recorded after the mode branch; SaveSetBase reads it later to pick create or update.
            m_OperateStatus = operstatu;

            //选择打印机类型
            if (CurrPrinter != null)
            {
                //注入打印机类型
                switch (CurrPrinter.printflag)
                {
                    // Translates the stored printflag into the screen's pcprintflag code: 1 to
                    // "1", 2 to "4", 3 to "5", 4 to "3", 5 to "7", 6 to "6", 7 to "2". Any other
                    // value, a null flag included, leaves pcprintflag as it was on the record.
                    case "1":
                        CurrPrinter.pcprintflag = "1";
                        break;
                    case "2":
                        CurrPrinter.pcprintflag = "4";
                        break;
                    case "3":
                        CurrPrinter.pcprintflag = "5";
                        break;
                    case "4":
                        CurrPrinter.pcprintflag = "3";
                        break;
                    case "5":
                        CurrPrinter.pcprintflag = "7";
                        break;
                    case "6":
                        CurrPrinter.pcprintflag = "6";
                        break;
                    case "7":
                        CurrPrinter.pcprintflag = "2";
                        break;
                }

                // Receipt printers get pcwidth from the stored width: "80" gives "0", "72" gives
                // "1", "57" gives "2" and "110" gives "3". Anything else gives "0", which
                // SaveSetBase turns back into "80".
                if (printertype == 1)
                {
                    switch (CurrPrinter.width)
                    {
                        case "80": CurrPrinter.pcwidth = "0"; break;
                        case "72": CurrPrinter.pcwidth = "1"; break;
                        case "57": CurrPrinter.pcwidth = "2"; break;
                        case "110": CurrPrinter.pcwidth = "3"; break;
                        default:
                            CurrPrinter.pcwidth = "0";
                            break;
                    }
                }
                else
                {
                    // Starts at "0" and is overwritten by whichever width and height pair matches.
                    // The five pairs are distinct, so at most one matches, and an unmatched pair
                    // stays at "0".
                    CurrPrinter.labelwidth = "0";
                    if (CurrPrinter.width == "40" && CurrPrinter.height == "60")
                    {
                        CurrPrinter.labelwidth = "0";
                    }
                    if (CurrPrinter.width == "40" && CurrPrinter.height == "50")
                    {
                        CurrPrinter.labelwidth = "1";
                    }
                    if (CurrPrinter.width == "30" && CurrPrinter.height == "60")
                    {
                        CurrPrinter.labelwidth = "2";
                    }
                    if (CurrPrinter.width == "40" && CurrPrinter.height == "30")
                    {
                        CurrPrinter.labelwidth = "3";
                    }
                    if (CurrPrinter.width == "60" && CurrPrinter.height == "30")
                    {
                        CurrPrinter.labelwidth = "4";
                    }
                }
            }

            // Printers are enumerated on each construction, so a driver installed while the dialog
            // is open appears only after the dialog is opened again.
            PrinterDriverList = GetPrnNameList();

            // A fresh request object is built for each fetch, and its opertype selects the list:
            // "1" for the pay list, "2" for the print list, "3" for the label list.
            Models.PrintModels.kitchengetListDto param = new Models.PrintModels.kitchengetListDto();
            //初始化数据
            PrintSignList = new ObservableCollection<Print_SignDto>();
            // The Bind lists start empty and are only ever added to. CurrPrintSignList starts
            // empty, so the ticking step at the end is skipped when PrintGetDetail fails.
            CurrPrintSignList = new ObservableCollection<Print_SignDto>();
            BindPrintSignList = new ObservableCollection<Print_SignDto>();
            BindPayPrintSignList = new ObservableCollection<Print_SignDto>();
            BindLabelPrintSignList = new ObservableCollection<Print_SignDto>();
            //绑定结算小票菜组列表
            param.opertype = "1";
            // A failed call or null Data leaves the empty collection set above, and the count
            // check below turns that into the no-data state.
            BusinessResult comm = m_ApiPrintClient.kitchengetList(param, false);
            if (comm.Success && comm.Data != null)
            {
                // Data is cast directly, so the service must return an
                // ObservableCollection<Print_SignDto>.
                PrintSignList = (ObservableCollection<Print_SignDto>)comm.Data;
            }
            if (PrintSignList != null && PrintSignList.Count() > 0)
            {
                foreach (var t in PrintSignList)
                {
                    //添加菜组列表/加送/赠送
                    //总单
                    string strLineInfo1 = "";
                    string strLineInfo2 = "";
                    // Each count is appended only when it is non-blank and above zero. Blank text
                    // is filtered out before Convert.ToInt32, so zero, negative and missing counts
                    // add nothing. Example: yjorder "2" with every other field blank yields a
                    // single segment carrying the number 2.
                    if (!String.IsNullOrWhiteSpace(t.yjorder) && Convert.ToInt32(t.yjorder) > 0)
                        strLineInfo2 = strLineInfo2 + "总单加菜" + Convert.ToInt32(t.yjorder) + "份；";
                    //加送
                    if (!String.IsNullOrWhiteSpace(t.jzorder) && Convert.ToInt32(t.jzorder) > 0)
                        strLineInfo2 = strLineInfo2 + "总单加送" + Convert.ToInt32(t.jzorder) + "份；";
                    //赠送
                    if (!String.IsNullOrWhiteSpace(t.ydaorder) && Convert.ToInt32(t.ydaorder) > 0)
                        strLineInfo2 = strLineInfo2 + "总单赠送" + Convert.ToInt32(t.ydaorder) + "份；";
                    //抵扣
                    if (!String.IsNullOrWhiteSpace(t.kdorder) && Convert.ToInt32(t.kdorder) > 0)
                        strLineInfo2 = strLineInfo2 + "总单抵扣" + Convert.ToInt32(t.kdorder) + "份；";
                    //冲账
                    if (!String.IsNullOrWhiteSpace(t.czorder) && Convert.ToInt32(t.czorder) > 0)
                        strLineInfo2 = strLineInfo2 + "总单冲账" + Convert.ToInt32(t.czorder) + "份；";
                    // The whole-order counts go into lineinfo1, and the per-unit counts built next
                    // go into lineinfo2.
                    t.lineinfo1 = strLineInfo2;

                    //单位
                    if (!String.IsNullOrWhiteSpace(t.jborder) && Convert.ToInt32(t.jborder) > 0)
                        strLineInfo1 = strLineInfo1 + "基础单位退菜" + Convert.ToInt32(t.jborder) + "份；";
                    if (!String.IsNullOrWhiteSpace(t.ydorder) && Convert.ToInt32(t.ydorder) > 0)
                        strLineInfo1 = strLineInfo1 + "优酷单位赠送" + Convert.ToInt32(t.ydorder) + "份；";
                    if (!String.IsNullOrWhiteSpace(t.jcorder) && Convert.ToInt32(t.jcorder) > 0)
                        strLineInfo1 = strLineInfo1 + "基础单位冲账" + Convert.ToInt32(t.jcorder) + "份；";
                    if (!String.IsNullOrWhiteSpace(t.yajorder) && Convert.ToInt32(t.yajorder) > 0)
                        strLineInfo1 = strLineInfo1 + "优酷安加菜" + Convert.ToInt32(t.yajorder) + "份；";
                    if (!String.IsNullOrWhiteSpace(t.ztorder) && Convert.ToInt32(t.ztorder) > 0)
                        strLineInfo1 = strLineInfo1 + "主题单份赠送" + Convert.ToInt32(t.ztorder) + "份；";

                    t.lineinfo2 = strLineInfo1;
                    // The fetched object itself is added, so ticking the row later also changes
                    // the item that PrintSignList held.
                    this.BindPayPrintSignList.Add(t);
                }
                BindPayVisibility = Visibility.Visible;
                BindPayNoDataVisibility = Visibility.Collapsed;
            }
            else
            {
                BindPayVisibility = Visibility.Collapsed;
                BindPayNoDataVisibility = Visibility.Visible;
            }


            //绑定出单菜组列表
            param = new Models.PrintModels.kitchengetListDto();
            //初始化数据
            PrintSignList = new ObservableCollection<Print_SignDto>();
            // The print list follows the same pattern. lineinfo1 always shows the area label
            // followed by areaname, even when areaname is empty, and lineinfo2 lists the non-zero
            // counts.
            param.opertype = "2";
            comm = m_ApiPrintClient.kitchengetList(param, false);
            if (comm.Success && comm.Data != null)
            {
                PrintSignList = (ObservableCollection<Print_SignDto>)comm.Data;
            }
            if (PrintSignList != null && PrintSignList.Count() > 0)
            {
                foreach (var t in PrintSignList)
                {
                    //添加菜组列表/厨打单
                    string strLineInfo1 = "区域：" + t.areaname;
                    // lineinfo1 is assigned before the counts are built, so it never depends on
                    // them.
                    t.lineinfo1 = strLineInfo1;
                    string strLineInfo2 = "";
                    //厨打单
                    if (!String.IsNullOrWhiteSpace(t.cporder) && Convert.ToInt32(t.cporder) > 0)
                        strLineInfo2 = strLineInfo2 + "厨打单退菜" + Convert.ToInt32(t.cporder) + "份；";
                    //厨打单流程单
                    if (!String.IsNullOrWhiteSpace(t.tcorder) && Convert.ToInt32(t.tcorder) > 0)
                        strLineInfo2 = strLineInfo2 + "流程单退菜" + Convert.ToInt32(t.tcorder) + "份；";
                    //厨打单赠菜
                    if (!String.IsNullOrWhiteSpace(t.ccorder) && Convert.ToInt32(t.ccorder) > 0)
                        strLineInfo2 = strLineInfo2 + "厨打单赠菜" + Convert.ToInt32(t.ccorder) + "份；";
                    //划菜单
                    if (!String.IsNullOrWhiteSpace(t.qcorder) && Convert.ToInt32(t.qcorder) > 0)
                        strLineInfo2 = strLineInfo2 + "厨打划菜" + Convert.ToInt32(t.qcorder) + "份；";
                    if (!String.IsNullOrWhiteSpace(t.gqorder) && Convert.ToInt32(t.gqorder) > 0)
                        strLineInfo2 = strLineInfo2 + "过期划菜" + Convert.ToInt32(t.gqorder) + "份；";
                    //主题单
                    if (!String.IsNullOrWhiteSpace(t.ztorder) && Convert.ToInt32(t.ztorder) > 0)
                        strLineInfo2 = strLineInfo2 + "主题单退菜" + Convert.ToInt32(t.ztorder) + "份；";

                    t.lineinfo2 = strLineInfo2;
                    this.BindPrintSignList.Add(t);
                }
                BindPrintVisibility = Visibility.Visible;
                BindPrintNoDataVisibility = Visibility.Collapsed;
            }
            else
            {
                BindPrintVisibility = Visibility.Collapsed;
                BindPrintNoDataVisibility = Visibility.Visible;
            }

            //绑定标签菜组列表
            param = new Models.PrintModels.kitchengetListDto();
            //初始化数据
            PrintSignList = new ObservableCollection<Print_SignDto>();
            // The label list follows the same pattern. Only btorder feeds lineinfo2, and lineinfo1
            // is left as the service returned it.
            param.opertype = "3";
            comm = m_ApiPrintClient.kitchengetList(param, false);
            if (comm.Success && comm.Data != null)
            {
                PrintSignList = (ObservableCollection<Print_SignDto>)comm.Data;
            }
            if (PrintSignList != null && PrintSignList.Count() > 0)
            {
                foreach (var t in PrintSignList)
                {
                    string strLineInfo1 = "";
                    //退打标签
                    if (!String.IsNullOrWhiteSpace(t.btorder) && Convert.ToInt32(t.btorder) > 0)
                        strLineInfo1 = strLineInfo1 + "退菜标签" + Convert.ToInt32(t.btorder) + "份；";
                    // An item with no positive btorder gets an empty lineinfo2 and is still added
                    // to the list.
                    t.lineinfo2 = strLineInfo1;
                    this.BindLabelPrintSignList.Add(t);
                }
                BindLabelVisibility = Visibility.Visible;
                BindLabelNoDataVisibility = Visibility.Collapsed;
            }
            else
            {
                BindLabelVisibility = Visibility.Collapsed;
                BindLabelNoDataVisibility = Visibility.Visible;
            }

            //绑定已绑定菜组列表
            BusinessResult tempres = m_ApiPrintClient.PrintGetDetail(SelPrinter, false);
            // PrintGetDetail receives SelPrinter, not CurrPrinter. In add mode it therefore looks
            // up whatever SelPrinter was passed, possibly null, rather than the fresh record.
            if (tempres.Success && tempres.Data != null)
            {
                CurrPrintSignList = (ObservableCollection<Print_SignDto>)tempres.Data;
            }
            // Ticks every row in any of the three lists whose dishid appears among the bound
            // groups. Rows are only ever set to true here, never cleared.
            if (CurrPrintSignList != null && CurrPrintSignList.Count() > 0)
            {
                //绑定显示结算小票【只列出对应的菜组】
                if (BindPayPrintSignList != null && BindPayPrintSignList.Count() > 0)
                {
                    foreach (var Paytemp in BindPayPrintSignList)
                    {
                        // Example: bound dishids "5" and "9" tick the pay row with dishid "5" and
                        // any print or label row whose dishid is "5" or "9".
                        if (CurrPrintSignList.Where(p => p.dishid == Paytemp.dishid).Count() > 0)
                        {
                            Paytemp.IsSelected = true;
                        }
                    }
                }
                //绑定显示打印单据
                if (BindPrintSignList != null && BindPrintSignList.Count() > 0)
                {
                    foreach (var Printemp in BindPrintSignList)
                    {
                        if (CurrPrintSignList.Where(p => p.dishid == Printemp.dishid).Count() > 0)
                        {
                            Printemp.IsSelected = true;
                        }
                    }
                }
                //绑定显示标签
                if (BindLabelPrintSignList != null && BindLabelPrintSignList.Count() > 0)
                {
                    foreach (var Lablemp in BindLabelPrintSignList)
                    {
                        if (CurrPrintSignList.Where(p => p.dishid == Lablemp.dishid).Count() > 0)
                        {
                            Lablemp.IsSelected = true;
                        }
                    }
                }
            }

            // Runs last so the shown fields match the pcprintflag derived above. In add mode this
            // uses whatever pcprintflag the fresh record holds.
            ReSetVisibility();
        }
    }
}
