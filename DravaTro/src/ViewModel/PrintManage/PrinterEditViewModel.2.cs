/*
 * Backs a dialog that adds or edits one printer record. The constructor takes the operation, the
 * selected record and a printer type. It copies the stored print flag and paper size into the pc*
 * fields the form binds to. OnRefreshVisibilityCommand then shows or collapses each input group
 * according to pcprintflag and the printer type, and runs again whenever the view invokes
 * RefreshVisibilityCommand. On OK, OnOkCommand turns the pc* selections back into width, height
 * and labeltype, sends the record to the print service as an add or a modify, shows the outcome
 * and closes. CurrPrinter is the one object all three steps share, and nPrinterType is set only in
 * the constructor, yet the load, visibility and save paths all branch on it.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DictModels;
using Models.DtoModels;
using Models.PrintModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows;

namespace DravaTro.ViewModel.PrintManage
{
    public class PrinterEditViewModel : BaseViewModel
    {
        IProductBusiness _iProductBusiness = new ProductBusiness();

        /// <summary>
        /// Print service client that OnOkCommand uses for both adds and edits; each view model
        /// creates its own instance.
        /// </summary>
        IApiPrintBusiness _IApiPrintBusiness = new ApiPrintBusiness();

        /// <summary>
        /// Fixed in the constructor. OnOkCommand calls PrintbindPrint when it is
        /// EnumOperateStatus.增加 and ModiprintSet for any other value.
        /// </summary>
        private EnumOperateStatus operateStatus;

        /// <summary>
        /// The record being edited. For an edit this is the caller's own object, not a copy,
        /// because Printer_SignDto is a reference type (its members are assigned through the
        /// property getter). Changes made by the constructor, the form and OnOkCommand therefore
        /// reach the caller.
        /// </summary>
        private Printer_SignDto currPrinter;
        public Printer_SignDto CurrPrinter
        {
            get { return currPrinter; }
            set
            {
                this.currPrinter = value;
                RaisePropertyChanged(() => this.CurrPrinter);
            }
        }
        private int tabPrinterTypeSelIndex;
        private int tabPrinterBrandSelIndex;
        private int tabPrinterPageWidthSelIndex;

        public int TabPrinterTypeSelIndex
        {
            get { return tabPrinterTypeSelIndex; }
            set
            {
                this.tabPrinterTypeSelIndex = value;
                RaisePropertyChanged(() => this.TabPrinterTypeSelIndex);
            }
        }

        public int TabPrinterBrandSelIndex
        {
            get { return tabPrinterBrandSelIndex; }
            set
            {
                this.tabPrinterBrandSelIndex = value;
                RaisePropertyChanged(() => this.TabPrinterBrandSelIndex);
            }
        }

        public int TabPrinterPageWidthSelIndex
        {
            get { return tabPrinterPageWidthSelIndex; }
            set
            {
                this.tabPrinterPageWidthSelIndex = value;
                RaisePropertyChanged(() => this.TabPrinterPageWidthSelIndex);
            }
        }

        /// <summary>
        /// Fields without an initializer start as default(Visibility), which is Visible, and the
        /// rest start Collapsed. The constructor's call to OnRefreshVisibilityCommand overwrites
        /// all twelve before it returns, so these starting values never reach the form.
        /// </summary>
        private Visibility m_printernamevisibility;
        public Visibility PrinterNameVisibility
        {
            get { return m_printernamevisibility; }
            set
            {
                this.m_printernamevisibility = value;
                RaisePropertyChanged(() => this.PrinterNameVisibility);
            }
        }

        private Visibility m_drivernamevisibility;
        public Visibility DriverNameVisibility
        {
            get { return m_drivernamevisibility; }
            set
            {
                this.m_drivernamevisibility = value;
                RaisePropertyChanged(() => this.DriverNameVisibility);
            }
        }

        private Visibility m_printipvisibility = Visibility.Collapsed;
        public Visibility PrintIPVisibility
        {
            get { return m_printipvisibility; }
            set
            {
                this.m_printipvisibility = value;
                RaisePropertyChanged(() => this.PrintIPVisibility);
            }
        }

        private Visibility m_printbrandnamevisibility = Visibility.Collapsed;
        public Visibility PrintBrandNameVisibility
        {
            get { return m_printbrandnamevisibility; }
            set
            {
                this.m_printbrandnamevisibility = value;
                RaisePropertyChanged(() => this.PrintBrandNameVisibility);
            }
        }

        private Visibility m_comportnovisibility = Visibility.Collapsed;
        public Visibility ComPortNoVisibility
        {
            get { return m_comportnovisibility; }
            set
            {
                this.m_comportnovisibility = value;
                RaisePropertyChanged(() => this.ComPortNoVisibility);
            }
        }

        private Visibility m_combaudvisibility = Visibility.Collapsed;
        public Visibility ComBaudVisibility
        {
            get { return m_combaudvisibility; }
            set
            {
                this.m_combaudvisibility = value;
                RaisePropertyChanged(() => this.ComBaudVisibility);
            }
        }

        private Visibility m_lptvisibility = Visibility.Collapsed;
        public Visibility LPTVisibility
        {
            get { return m_lptvisibility; }
            set
            {
                this.m_lptvisibility = value;
                RaisePropertyChanged(() => this.LPTVisibility);
            }
        }

        private Visibility m_makenovisibility = Visibility.Collapsed;
        public Visibility MakeNoVisibility
        {
            get { return m_makenovisibility; }
            set
            {
                this.m_makenovisibility = value;
                RaisePropertyChanged(() => this.MakeNoVisibility);
            }
        }

        private Visibility m_checkcodevisibility = Visibility.Collapsed;
        public Visibility CheckCodeVisibility
        {
            get { return m_checkcodevisibility; }
            set
            {
                this.m_checkcodevisibility = value;
                RaisePropertyChanged(() => this.CheckCodeVisibility);
            }
        }

        private Visibility m_othervisibility;
        public Visibility OtherVisibility
        {
            get { return m_othervisibility; }
            set
            {
                this.m_othervisibility = value;
                RaisePropertyChanged(() => this.OtherVisibility);
            }
        }

        private Visibility m_papertypevisibility;
        public Visibility PaperTypeVisibility
        {
            get { return m_papertypevisibility; }
            set
            {
                this.m_papertypevisibility = value;
                RaisePropertyChanged(() => this.PaperTypeVisibility);
            }
        }

        private Visibility m_labelpapertypevisibility = Visibility.Collapsed;
        public Visibility LabelPaperTypeVisibility
        {
            get { return m_labelpapertypevisibility; }
            set
            {
                this.m_labelpapertypevisibility = value;
                RaisePropertyChanged(() => this.LabelPaperTypeVisibility);
            }
        }

        /// <summary>
        /// Key and value hold the same text, so the same port name comes through whether the view
        /// binds Key or Value. The field is public as well as wrapped, and only a write through the
        /// property raises change notification.
        /// </summary>
        public Dictionary<string, string> m_ComPortNoList = new Dictionary<string, string>
        {
            {"COM1","COM1"},{"COM2","COM2"},{"COM3","COM3"},{"COM4","COM4"},{"COM5","COM5"},
        };
        public Dictionary<string, string> ComPortNoList
        {
            get { return m_ComPortNoList; }
            set
            {
                this.m_ComPortNoList = value;
                RaisePropertyChanged(() => this.ComPortNoList);
            }
        }

        /// <summary>
        /// Baud rates are stored as strings in both key and value. There are five fixed choices,
        /// from 1200 to 19200.
        /// </summary>
        public Dictionary<string, string> m_ComBaudList = new Dictionary<string, string>
        {
            {"1200","1200"},{"2400","2400"},{"4800","4800"},{"9600","9600"},{"19200","19200"},
        };
        public Dictionary<string, string> ComBaudList
        {
            get { return m_ComBaudList; }
            set
            {
                this.m_ComBaudList = value;
                RaisePropertyChanged(() => this.ComBaudList);
            }
        }

        /// <summary>
        /// Parallel port names, built the same way as the COM list: five fixed entries, with key
        /// equal to value.
        /// </summary>
        public Dictionary<string, string> m_LPTList = new Dictionary<string, string>
        {
            {"LPT1","LPT1"},{"LPT2","LPT2"},{"LPT3","LPT3"},{"LPT4","LPT4"},{"LPT5","LPT5"},
        };
        public Dictionary<string, string> LPTList
        {
            get { return m_LPTList; }
            set
            {
                this.m_LPTList = value;
                RaisePropertyChanged(() => this.LPTList);
            }
        }

        /// <summary>
        /// Within this class only the constructor fills this list, from GetPrnNameList. Printers
        /// installed while the dialog is open therefore do not appear.
        /// </summary>
        private Dictionary<string, string> m_PrinterDriverList = new Dictionary<string, string>();
        public Dictionary<string, string> PrinterDriverList
        {
            get { return m_PrinterDriverList; }
            set
            {
                this.m_PrinterDriverList = value;
                RaisePropertyChanged(() => this.PrinterDriverList);
            }
        }

        // 1 小票打印机  2 标签打印机
        int nPrinterType = 1;

        /// <summary>
        /// Builds a name-to-name map of the printers installed on this machine, in the same
        /// key-equals-value shape as the port lists, so the view can bind it the same way.
        /// </summary>
        public static Dictionary<string, string> GetPrnNameList()
        {
            Dictionary<string, string> FindPrinterTest = new Dictionary<string, string>();
            // 取得本机打印机名称
            try
            {
                foreach (String sPrint in PrinterSettings.InstalledPrinters)
                {
                    // Dictionary.Add throws on a repeated key, so a repeated printer name would
                    // end the loop at that point.
                    FindPrinterTest.Add(sPrint, sPrint);
                }
            }
            catch (Exception ex)
            {
                // Any failure is written to the log and the method returns the names gathered so
                // far. The caller never sees an exception and can receive an empty list.
                Log4NetService.NotesToFile("系统打印设备：" + ex.Message);
            }
            return FindPrinterTest;
        }
        /// <summary>
        /// printertype 1 means a receipt printer. Every other value, not only 2, takes the
        /// label-printer path here, in OnRefreshVisibilityCommand and in OnOkCommand.
        /// </summary>
        public PrinterEditViewModel(EnumOperateStatus operstatu, Printer_SignDto SelPrinter, int printertype)
        {
            nPrinterType = printertype;
            if (operstatu == EnumOperateStatus.增加)
            {
                // For an add, a fresh record is created and name is set to an empty string, so the
                // bound name field starts blank instead of at the type's default.
                CurrPrinter = new Printer_SignDto();
                CurrPrinter.name = "";
            }
            else
            {
                // For an edit, the selected record is used as is. With a null selection
                // a blank record is created, as for an add.
                if (SelPrinter != null)
                {
                    CurrPrinter = SelPrinter;
                }
                else
                {
                    CurrPrinter = new Printer_SignDto();
                    CurrPrinter.name = "";
                }
            }

            this.operateStatus = operstatu;

            if (this.CurrPrinter != null)
            {
                #region 打印模式
                // Copies the stored printflag into pcprintflag, which the visibility table reads.
                // Each flag maps to itself except 打印20, which becomes 打印80, so a record stored as
                // 打印20 gets the 打印80 field set. 打印70 maps to itself but has no case of its own in
                // OnRefreshVisibilityCommand, so it gets the default layout. Any other value
                // leaves pcprintflag unchanged.
                switch (this.CurrPrinter.printflag)
                {
                    default:
                        break;
                    case DictLBModel.打印10:
                        this.CurrPrinter.pcprintflag = Models.DictModels.DictLBModel.打印10;
                        break;
                    case DictLBModel.打印20:
                        this.CurrPrinter.pcprintflag = Models.DictModels.DictLBModel.打印80;
                        break;
                    case DictLBModel.打印30:
                        this.CurrPrinter.pcprintflag = Models.DictModels.DictLBModel.打印30;
                        break;
                    case DictLBModel.打印40:
                        this.CurrPrinter.pcprintflag = Models.DictModels.DictLBModel.打印40;
                        break;
                    case DictLBModel.打印50:
                        this.CurrPrinter.pcprintflag = Models.DictModels.DictLBModel.打印50;
                        break;
                    case DictLBModel.打印60:
                        this.CurrPrinter.pcprintflag = Models.DictModels.DictLBModel.打印60;
                        break;
                    case DictLBModel.打印70:
                        this.CurrPrinter.pcprintflag = Models.DictModels.DictLBModel.打印70;
                        break;
                }
                #region 纸张宽度
                // For receipt printers the form offers four widths. Any stored width other than
                // 页宽58, 页宽60, 页宽76 or 页宽80 is shown as 页宽80, and unless the user changes it
                // OnOkCommand then saves 页宽80. Height is neither read nor changed on this path.
                if (printertype == 1)
                {
                    switch (this.CurrPrinter.width)
                    {
                        default:
                            this.CurrPrinter.pcwidth = Models.DictModels.DictPageWidthModel.页宽80;
                            break;
                        case DictPageWidthModel.页宽58:
                            this.CurrPrinter.pcwidth = Models.DictModels.DictPageWidthModel.页宽58;
                            break;
                        case DictPageWidthModel.页宽60:
                            this.CurrPrinter.pcwidth = Models.DictModels.DictPageWidthModel.页宽60;
                            break;
                        case DictPageWidthModel.页宽76:
                            this.CurrPrinter.pcwidth = Models.DictModels.DictPageWidthModel.页宽76;
                            break;
                        case DictPageWidthModel.页宽80:
                            this.CurrPrinter.pcwidth = Models.DictModels.DictPageWidthModel.页宽80;
                            break;
                    }
                }
                else
                {
                    // Label printers start at 标签纸50x30. The checks below replace that only when
                    // width and height together match a known pair. For example, width 页宽80 with
                    // height 页宽50 gives 标签纸80x50, but width 页宽80 with any other height stays
                    // 标签纸50x30. The checks are independent ifs, so if more than one matched, the
                    // last one would win.
                    this.CurrPrinter.labelwidth = Models.DictModels.DictLBModel.标签纸50x30;
                    if (this.CurrPrinter.width == DictPageWidthModel.页宽50 && this.CurrPrinter.height == DictPageWidthModel.页宽30) this.CurrPrinter.labelwidth = Models.DictModels.DictLBModel.标签纸50x30;
                    if (this.CurrPrinter.width == DictPageWidthModel.页宽80 && this.CurrPrinter.height == DictPageWidthModel.页宽50) this.CurrPrinter.labelwidth = Models.DictModels.DictLBModel.标签纸80x50;
                    if (this.CurrPrinter.width == DictPageWidthModel.页宽100 && this.CurrPrinter.height == DictPageWidthModel.页宽180) this.CurrPrinter.labelwidth = Models.DictModels.DictLBModel.标签纸100x180;
                    if (this.CurrPrinter.width == DictPageWidthModel.页宽600 && this.CurrPrinter.height == DictPageWidthModel.页宽394) this.CurrPrinter.labelwidth = Models.DictModels.DictLBModel.标签纸600x394;
                    if (this.CurrPrinter.width == DictPageWidthModel.页宽600 && this.CurrPrinter.height == DictPageWidthModel.页宽400) this.CurrPrinter.labelwidth = Models.DictModels.DictLBModel.标签纸600x400;

                }
                #endregion
                #endregion

            }
            // OnRefreshVisibilityCommand runs last because it reads the pcprintflag set above. It
            // assigns every visibility property once, so the form opens with the layout for the
            // stored mode.
            PrinterDriverList = GetPrnNameList();
            this.OnRefreshVisibilityCommand();
        }

        /// <summary>
        /// Applies a fixed table keyed by pcprintflag and sets all twelve visibility properties in
        /// every branch, so nothing from a previous mode survives a switch. PrinterName is visible
        /// in every branch. The paper choice is made the same way everywhere: nPrinterType 1 shows
        /// the paper width list and hides the label size list, and every other type does the
        /// reverse.
        /// </summary>
        private void OnRefreshVisibilityCommand()
        {
            switch (this.CurrPrinter.pcprintflag)
            {
                // Used for any flag without its own case, including 打印70. It shows printer name,
                // brand, the LPT port list and the other fields, and hides the driver, network and
                // serial inputs.
                default:
                    this.PrinterNameVisibility = Visibility.Visible;
                    this.DriverNameVisibility = Visibility.Collapsed;
                    this.PrintIPVisibility = Visibility.Collapsed;
                    this.PrintBrandNameVisibility = Visibility.Visible;
                    this.ComPortNoVisibility = Visibility.Collapsed;
                    this.ComBaudVisibility = Visibility.Collapsed;
                    this.LPTVisibility = Visibility.Visible;
                    this.MakeNoVisibility = Visibility.Collapsed;
                    this.CheckCodeVisibility = Visibility.Collapsed;
                    {
                        if (nPrinterType == 1)
                        {
                            this.PaperTypeVisibility = Visibility.Visible;
                            this.LabelPaperTypeVisibility = Visibility.Collapsed;
                        }
                        else
                        {
                            this.PaperTypeVisibility = Visibility.Collapsed;
                            this.LabelPaperTypeVisibility = Visibility.Visible;
                        }
                    }
                    this.OtherVisibility = Visibility.Visible;
                    break;
                #region 打印
                // Shows the driver name list, which is filled from the installed printers, and
                // hides brand and every port field. 打印50 produces exactly the same layout.
                case DictLBModel.打印10:
                    this.PrinterNameVisibility = Visibility.Visible;
                    this.DriverNameVisibility = Visibility.Visible;
                    this.PrintIPVisibility = Visibility.Collapsed;
                    this.PrintBrandNameVisibility = Visibility.Collapsed;
                    this.ComPortNoVisibility = Visibility.Collapsed;
                    this.ComBaudVisibility = Visibility.Collapsed;
                    this.LPTVisibility = Visibility.Collapsed;
                    this.MakeNoVisibility = Visibility.Collapsed;
                    this.CheckCodeVisibility = Visibility.Collapsed;
                    {
                        if (nPrinterType == 1)
                        {
                            this.PaperTypeVisibility = Visibility.Visible;
                            this.LabelPaperTypeVisibility = Visibility.Collapsed;
                        }
                        else
                        {
                            this.PaperTypeVisibility = Visibility.Collapsed;
                            this.LabelPaperTypeVisibility = Visibility.Visible;
                        }
                    }
                    this.OtherVisibility = Visibility.Visible;
                    break;
                // Also reached by records stored as 打印20, because the constructor maps that flag
                // here. It is the only mode that shows the IP field, which appears together with
                // brand.
                case DictLBModel.打印80:
                    this.PrinterNameVisibility = Visibility.Visible;
                    this.DriverNameVisibility = Visibility.Collapsed;
                    this.PrintIPVisibility = Visibility.Visible;
                    this.PrintBrandNameVisibility = Visibility.Visible;
                    this.ComPortNoVisibility = Visibility.Collapsed;
                    this.ComBaudVisibility = Visibility.Collapsed;
                    this.LPTVisibility = Visibility.Collapsed;
                    this.MakeNoVisibility = Visibility.Collapsed;
                    this.CheckCodeVisibility = Visibility.Collapsed;
                    {
                        if (nPrinterType == 1)
                        {
                            this.PaperTypeVisibility = Visibility.Visible;
                            this.LabelPaperTypeVisibility = Visibility.Collapsed;
                        }
                        else
                        {
                            this.PaperTypeVisibility = Visibility.Collapsed;
                            this.LabelPaperTypeVisibility = Visibility.Visible;
                        }
                    }
                    this.OtherVisibility = Visibility.Visible;
                    break;
                // The only mode that shows MakeNo and CheckCode, and the only one that hides the
                // Other group. No port or driver field appears with it.
                case DictLBModel.打印30:
                    this.PrinterNameVisibility = Visibility.Visible;
                    this.DriverNameVisibility = Visibility.Collapsed;
                    this.PrintIPVisibility = Visibility.Collapsed;
                    this.PrintBrandNameVisibility = Visibility.Visible;
                    this.ComPortNoVisibility = Visibility.Collapsed;
                    this.ComBaudVisibility = Visibility.Collapsed;
                    this.LPTVisibility = Visibility.Collapsed;
                    this.MakeNoVisibility = Visibility.Visible;
                    this.CheckCodeVisibility = Visibility.Visible;
                    {
                        if (nPrinterType == 1)
                        {
                            this.PaperTypeVisibility = Visibility.Visible;
                            this.LabelPaperTypeVisibility = Visibility.Collapsed;
                        }
                        else
                        {
                            this.PaperTypeVisibility = Visibility.Collapsed;
                            this.LabelPaperTypeVisibility = Visibility.Visible;
                        }
                    }
                    this.OtherVisibility = Visibility.Collapsed;
                    break;
                // Identical to the 打印10 branch: the driver list is shown, and brand and ports are
                // hidden.
                case DictLBModel.打印50:
                    this.PrinterNameVisibility = Visibility.Visible;
                    this.DriverNameVisibility = Visibility.Visible;
                    this.PrintIPVisibility = Visibility.Collapsed;
                    this.PrintBrandNameVisibility = Visibility.Collapsed;
                    this.ComPortNoVisibility = Visibility.Collapsed;
                    this.ComBaudVisibility = Visibility.Collapsed;
                    this.LPTVisibility = Visibility.Collapsed;
                    this.MakeNoVisibility = Visibility.Collapsed;
                    this.CheckCodeVisibility = Visibility.Collapsed;
                    {
                        if (nPrinterType == 1)
                        {
                            this.PaperTypeVisibility = Visibility.Visible;
                            this.LabelPaperTypeVisibility = Visibility.Collapsed;
                        }
                        else
                        {
                            this.PaperTypeVisibility = Visibility.Collapsed;
                            this.LabelPaperTypeVisibility = Visibility.Visible;
                        }
                    }
                    this.OtherVisibility = Visibility.Visible;
                    break;
                // The only mode that shows the serial inputs, the COM port and baud rate lists,
                // next to brand.
                case DictLBModel.打印60:
                    this.PrinterNameVisibility = Visibility.Visible;
                    this.DriverNameVisibility = Visibility.Collapsed;
                    this.PrintIPVisibility = Visibility.Collapsed;
                    this.PrintBrandNameVisibility = Visibility.Visible;
                    this.ComPortNoVisibility = Visibility.Visible;
                    this.ComBaudVisibility = Visibility.Visible;
                    this.LPTVisibility = Visibility.Collapsed;
                    this.MakeNoVisibility = Visibility.Collapsed;
                    this.CheckCodeVisibility = Visibility.Collapsed;
                    {
                        if (nPrinterType == 1)
                        {
                            this.PaperTypeVisibility = Visibility.Visible;
                            this.LabelPaperTypeVisibility = Visibility.Collapsed;
                        }
                        else
                        {
                            this.PaperTypeVisibility = Visibility.Collapsed;
                            this.LabelPaperTypeVisibility = Visibility.Visible;
                        }
                    }
                    this.OtherVisibility = Visibility.Visible;
                    break;
                // Gives the same layout as the default branch: brand with the LPT port list.
                case DictLBModel.打印40:
                    this.PrinterNameVisibility = Visibility.Visible;
                    this.DriverNameVisibility = Visibility.Collapsed;
                    this.PrintIPVisibility = Visibility.Collapsed;
                    this.PrintBrandNameVisibility = Visibility.Visible;
                    this.ComPortNoVisibility = Visibility.Collapsed;
                    this.ComBaudVisibility = Visibility.Collapsed;
                    this.LPTVisibility = Visibility.Visible;
                    this.MakeNoVisibility = Visibility.Collapsed;
                    this.CheckCodeVisibility = Visibility.Collapsed;
                    {
                        if (nPrinterType == 1)
                        {
                            this.PaperTypeVisibility = Visibility.Visible;
                            this.LabelPaperTypeVisibility = Visibility.Collapsed;
                        }
                        else
                        {
                            this.PaperTypeVisibility = Visibility.Collapsed;
                            this.LabelPaperTypeVisibility = Visibility.Visible;
                        }
                    }
                    this.OtherVisibility = Visibility.Visible;
                    break;
                #endregion
            }
        }

        /// <summary>
        /// Each read of this property builds a new RelayCommand. The false argument is MVVM Light's
        /// keepTargetAlive, so the command holds only a weak reference to this view model.
        /// </summary>
        public System.Windows.Input.ICommand CancelCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(this.OnCancelCommand, false);
            }
        }

        /// <summary>
        /// Closes without saving. The constructor has already written pcprintflag and the pc width
        /// or label field into CurrPrinter, and for an edit that is the caller's object.
        /// </summary>
        private void OnCancelCommand()
        {
            this.BaseClose();
        }

        /// <summary>
        /// Built the same way as CancelCommand, with a new weakly bound RelayCommand on every read.
        /// </summary>
        public System.Windows.Input.ICommand OkCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(this.OnOkCommand, false);
            }
        }

        /// <summary>
        /// Converts the form's selections back into stored fields, then saves. Receipt printers get
        /// labeltype 1 and a width taken from pcwidth, with height left as it was. Label printers
        /// get labeltype 2, and both width and height come from labelwidth.
        /// </summary>
        private void OnOkCommand()
        {
            if (nPrinterType == 1)
            {
                this.CurrPrinter.labeltype = 1;
                switch (this.CurrPrinter.pcwidth)
                {
                    // An unknown pcwidth saves 页宽80, the same default the constructor shows, so a
                    // receipt record always leaves here with one of the four known widths.
                    default:
                        this.CurrPrinter.width = DictPageWidthModel.页宽80;
                        break;
                    case DictPageWidthModel.页宽58:
                        this.CurrPrinter.width = DictPageWidthModel.页宽58;
                        break;
                    case DictPageWidthModel.页宽60:
                        this.CurrPrinter.width = DictPageWidthModel.页宽60;
                        break;
                    case DictPageWidthModel.页宽76:
                        this.CurrPrinter.width = DictPageWidthModel.页宽76;
                        break;
                    case DictPageWidthModel.页宽80:
                        this.CurrPrinter.width = DictPageWidthModel.页宽80;
                        break;
                }
            }
            else
            {
                this.CurrPrinter.labeltype = 2;
                switch (this.CurrPrinter.labelwidth)
                {
                    // An unknown label size saves 页宽50 by 页宽30, the constructor's default. Each
                    // known size writes the pair the constructor maps back to it. For example,
                    // 标签纸600x394 saves width 页宽600 and height 页宽394, which reopens as 标签纸600x394.
                    default:
                        this.CurrPrinter.width = DictPageWidthModel.页宽50;
                        this.CurrPrinter.height = DictPageWidthModel.页宽30;
                        break;
                    case DictLBModel.标签纸50x30:
                        this.CurrPrinter.width = DictPageWidthModel.页宽50;
                        this.CurrPrinter.height = DictPageWidthModel.页宽30;
                        break;
                    case DictLBModel.标签纸80x50:
                        this.CurrPrinter.width = DictPageWidthModel.页宽80;
                        this.CurrPrinter.height = DictPageWidthModel.页宽50;
                        break;
                    case DictLBModel.标签纸100x180:
                        this.CurrPrinter.width = DictPageWidthModel.页宽100;
                        this.CurrPrinter.height = DictPageWidthModel.页宽180;
                        break;
                    case DictLBModel.标签纸600x394:
                        this.CurrPrinter.width = DictPageWidthModel.页宽600;
                        this.CurrPrinter.height = DictPageWidthModel.页宽394;
                        break;
                    case DictLBModel.标签纸600x400:
                        this.CurrPrinter.width = DictPageWidthModel.页宽600;
                        this.CurrPrinter.height = DictPageWidthModel.页宽400;
                        break;
                }
            }

            // Adds go to PrintbindPrint and edits to ModiprintSet. In both cases Success decides
            // which message is shown, and Message is appended to the text on failure.
            if (operateStatus == EnumOperateStatus.增加)
            {
                BusinessResult ret = _IApiPrintBusiness.PrintbindPrint(CurrPrinter, false);

                if (ret.Success == true)
                {
                    StyleCommon.CommControls.CMessageBox.CMessageBox.ShowOK("添加成功！", "", 3);
                }
                else
                {
                    StyleCommon.CommControls.CMessageBox.CMessageBox.ShowOK("添加失败！，" + ret.Message, "", 3);
                    return;
                }
            }
            else
            {
                // The edit call passes two false flags, where the add call passes one. The result
                // is handled the same way as for an add.
                BusinessResult result = _IApiPrintBusiness.ModiprintSet(CurrPrinter, false,false);
                if (result.Success == true)
                {
                    StyleCommon.CommControls.CMessageBox.CMessageBox.ShowOK("修改成功！", "", 3);
                }
                else
                {
                    StyleCommon.CommControls.CMessageBox.CMessageBox.ShowOK("修改失败！," + result.Message, "", 3);
                    return;
                }
            }
            // Runs only after a successful save; on failure the dialog stays open with the
            // user's edits.
            this.BaseOKClose();
        }

        /// <summary>
        /// Lets the view rerun the visibility table after the user picks another print mode.
        /// Nothing in this class reacts by itself when pcprintflag changes, so without this command
        /// the fields would stay laid out for the previous mode.
        /// </summary>
        public System.Windows.Input.ICommand RefreshVisibilityCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(this.OnRefreshVisibilityCommand, false);
            }
        }
    }
}
