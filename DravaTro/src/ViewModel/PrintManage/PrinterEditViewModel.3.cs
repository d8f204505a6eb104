/*
 * Backs a WPF dialog that adds or edits one printer record, held in CurrPrinter. The constructor
 * picks a new or a given Printer_SignDto based on the operate status. It turns the record's
 * printflag code into a pcprintflag label, loads the names of the printers installed on this
 * machine, and then runs RefreshVisibility. RefreshVisibility shows or collapses each group of
 * input fields to suit the chosen connection type. The view binds to the properties and the three
 * commands, and RefreshVisibilityCommand runs the layout switch again after the type changes. Ok
 * sends the record to the print API, choosing the add or the modify call by the same operate
 * status, and closes the dialog only when that call succeeds.
 */
using AutoMapper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.PrintModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;

namespace DravaTro.ViewModel.PrintManage
{
    /// <summary>
    /// 打印机信息的编辑
    /// </summary>
    public class PrinterEditViewModel : BaseViewModel
    {
        #region 属性
        /// <summary>
        /// Each view model instance creates its own service objects; in this class only
        /// m_IApiPrintBusiness is called, and only from Ok.
        /// </summary>
        IProductBusiness m_IProduct = new ProductBusiness();
        IApiPrintBusiness m_IApiPrintBusiness = new ApiPrintBusiness();

        /// <summary>
        /// 操作状态
        /// </summary>
        private EnumOperateStatus m_OperateStatus;

        #region 基本属性值

        /// <summary>
        /// Holds the printer being edited. The constructor sets it once, and Ok passes it to the
        /// API, so any view edits bound to its members end up in the record that is sent.
        /// </summary>
        private Printer_SignDto _CurrPrinter;

        /// <summary>
        /// 选择的打印机
        /// </summary>
        public Printer_SignDto CurrPrinter
        {
            get
            {
                return _CurrPrinter;
            }

            set
            {
                // Raises a change only when the whole object is replaced; changing one of its
                // members raises nothing from here.
                _CurrPrinter = value; this.RaisePropertyChanged(() => this.CurrPrinter);
            }
        }

        /// <summary>
        /// Selected index bound from the view; no method in this class reads it, so changing it
        /// does not touch CurrPrinter or the field layout.
        /// </summary>
        private int _TabPrinterTypeSelIndex;

        /// <summary>
        /// 打印机类型
        /// </summary>
        public int TabPrinterTypeSelIndex
        {
            get
            {
                return _TabPrinterTypeSelIndex;
            }

            set
            {
                _TabPrinterTypeSelIndex = value;
                this.RaisePropertyChanged(() => this.TabPrinterTypeSelIndex);
            }
        }

        /// <summary>
        /// A plain bound index with change notification; nothing here reads it.
        /// </summary>
        private int _TabPrinterBrandSelIndex;

        /// <summary>
        /// 打印机品牌
        /// </summary>
        public int TabPrinterBrandSelIndex
        {
            get
            {
                return _TabPrinterBrandSelIndex;
            }

            set
            {
                _TabPrinterBrandSelIndex = value;
                this.RaisePropertyChanged(() => this.TabPrinterBrandSelIndex);
            }
        }



        /// <summary>
        /// A plain bound index with change notification; no method in this class reads it.
        /// </summary>
        private int _TabPrinterPageWidthSelIndex;

        /// <summary>
        /// 打印机纸张宽度
        /// </summary>
        public int TabPrinterPageWidthSelIndex
        {
            get
            {
                return _TabPrinterPageWidthSelIndex;
            }

            set
            {
                _TabPrinterPageWidthSelIndex = value;
                this.RaisePropertyChanged(() => this.TabPrinterPageWidthSelIndex);
            }
        }

        #endregion

        #region 显示与隐藏

        /// <summary>
        /// This field has no initializer, so it starts at Visibility's zero value, Visible, unlike
        /// the Collapsed fields below. The constructor's RefreshVisibility call overwrites it
        /// anyway, because every branch of that switch assigns all eleven Visibility properties.
        /// </summary>
        private System.Windows.Visibility _PrinterNameVisibility;

        /// <summary>
        /// 是否显示打印机名称
        /// </summary>
        public System.Windows.Visibility PrinterNameVisibility
        {
            get
            {
                return _PrinterNameVisibility;
            }

            set { _PrinterNameVisibility = value; this.RaisePropertyChanged(() => this.PrinterNameVisibility); }
        }

        /// <summary>
        /// Also starts as Visible by default. RefreshVisibility sets it Visible only for the
        /// "1-客户单" driver mode.
        /// </summary>
        private System.Windows.Visibility _DriverNameVisibility;

        /// <summary>
        /// 是否显示打印机驱动
        /// </summary>
        public System.Windows.Visibility DriverNameVisibility
        {
            get
            {
                return _DriverNameVisibility;
            }

            set { _DriverNameVisibility = value; this.RaisePropertyChanged(() => this.DriverNameVisibility); }
        }

        /// <summary>
        /// The Collapsed starting values matter only until the end of the constructor, where
        /// RefreshVisibility runs.
        /// </summary>
        private System.Windows.Visibility _PrintIPVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// 是否显示打印机IP
        /// </summary>
        public System.Windows.Visibility PrintIPVisibility
        {
            get
            {
                return _PrintIPVisibility;
            }

            set { _PrintIPVisibility = value; this.RaisePropertyChanged(() => this.PrintIPVisibility); }
        }

        private System.Windows.Visibility _PrintBrandNameVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// 是否显示打印机品牌名
        /// </summary>
        public System.Windows.Visibility PrintBrandNameVisibility
        {
            get
            {
                return _PrintBrandNameVisibility;
            }

            set { _PrintBrandNameVisibility = value; this.RaisePropertyChanged(() => this.PrintBrandNameVisibility); }
        }

        /// <summary>
        /// Visible only in the "4-客户单" branch of RefreshVisibility, together with
        /// ComBaudVisibility.
        /// </summary>
        private System.Windows.Visibility _ComPortNoVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// 是否显示串口
        /// </summary>
        public System.Windows.Visibility ComPortNoVisibility
        {
            get
            {
                return _ComPortNoVisibility;
            }

            set { _ComPortNoVisibility = value; this.RaisePropertyChanged(() => this.ComPortNoVisibility); }
        }

        private System.Windows.Visibility _ComBaudVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// 是否显示串口波特率
        /// </summary>
        public System.Windows.Visibility ComBaudVisibility
        {
            get
            {
                return _ComBaudVisibility;
            }

            set { _ComBaudVisibility = value; this.RaisePropertyChanged(() => this.ComBaudVisibility); }
        }

        /// <summary>
        /// Visible in the "5-客户单" branch and in the default branch.
        /// </summary>
        private System.Windows.Visibility _LPTVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// 是否显示并口地址
        /// </summary>
        public System.Windows.Visibility LPTVisibility
        {
            get
            {
                return _LPTVisibility;
            }

            set { _LPTVisibility = value; this.RaisePropertyChanged(() => this.LPTVisibility); }
        }

        /// <summary>
        /// Every branch of RefreshVisibility leaves this Collapsed, and CheckCodeVisibility too, so
        /// this view model never shows those two fields.
        /// </summary>
        private System.Windows.Visibility _MakeNoVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// 是否显示门号
        /// </summary>
        public System.Windows.Visibility MakeNoVisibility
        {
            get
            {
                return _MakeNoVisibility;
            }

            set { _MakeNoVisibility = value; this.RaisePropertyChanged(() => this.MakeNoVisibility); }
        }

        private System.Windows.Visibility _CheckCodeVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// 是否显示门店简码
        /// </summary>
        public System.Windows.Visibility CheckCodeVisibility
        {
            get
            {
                return _CheckCodeVisibility;
            }

            set { _CheckCodeVisibility = value; this.RaisePropertyChanged(() => this.CheckCodeVisibility); }
        }

        private System.Windows.Visibility _OtherVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// 是否显示其它
        /// </summary>
        public System.Windows.Visibility OtherVisibility
        {
            get
            {
                return _OtherVisibility;
            }
            set { _OtherVisibility = value; this.RaisePropertyChanged(() => this.OtherVisibility); }
        }

        /// <summary>
        /// Every branch sets this and OtherVisibility to Visible, so once the constructor has run
        /// they are always shown.
        /// </summary>
        private System.Windows.Visibility _PaperTypeVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// 是否显示纸张类型
        /// </summary>
        public System.Windows.Visibility PaperTypeVisibility
        {
            get
            {
                return _PaperTypeVisibility;
            }
            set { _PaperTypeVisibility = value; this.RaisePropertyChanged(() => this.PaperTypeVisibility); }
        }
        #endregion

        #region 下拉列表

        /// <summary>
        /// 串口号下拉列表
        /// </summary>
        public Dictionary<string, string> m_ComPortNoList = new Dictionary<string, string>()
        {
            { "COM1", "COM1" },{ "COM2", "COM2" },{ "COM3", "COM3" },  { "COM4", "COM4" },   { "COM5", "COM5" }
        };

        /// <summary>
        /// Key and value hold the same text, so a combo box can bind either one as the display text
        /// or the selected value. Assigning a new dictionary through this property raises
        /// PropertyChanged. Adding to the existing dictionary, or writing the public backing field,
        /// does not notify the view, because Dictionary raises no collection events.
        /// </summary>
        public Dictionary<string, string> ComPortNoList
        {
            get
            {
                return m_ComPortNoList;
            }
            set
            {
                m_ComPortNoList = value;
                this.RaisePropertyChanged(() => ComPortNoList);

            }
        }

        /// <summary>
        /// 串口波特率下拉列表
        /// </summary>
        public Dictionary<string, string> m_ComBaudList = new Dictionary<string, string>()
        {
            { "1200", "1200" }, { "2400", "2400" },
            { "4800", "4800" }, { "9600", "9600" },
            { "14400", "14400" }
        };

        /// <summary>
        /// Baud rates are kept as strings, so the selected value is text such as "9600", not a
        /// number.
        /// </summary>
        public Dictionary<string, string> ComBaudList
        {
            get
            {
                return m_ComBaudList;
            }
            set
            {
                m_ComBaudList = value;
                this.RaisePropertyChanged(() => ComBaudList);

            }
        }

        //并口地址下拉列表
        public Dictionary<string, string> m_LPTList = new Dictionary<string, string>()
        {
            { "LPT1", "LPT1" },{ "LPT2", "LPT2" },{ "LPT3", "LPT3" },
            { "LPT4", "LPT4" },{ "LPT5", "LPT5" }
        };

        /// <summary>
        /// Works like the serial port list, with five fixed parallel port names, and notifies only
        /// when the whole dictionary is replaced.
        /// </summary>
        public Dictionary<string, string> LPTList
        {
            get
            {
                return m_LPTList;
            }
            set
            {
                m_LPTList = value;
                this.RaisePropertyChanged(() => LPTList);
            }
        }

        //打印机驱动名称
        private Dictionary<string, string> _PrinterDriverList = new Dictionary<string, string>();

        /// <summary>
        /// The constructor fills this from GetPrnNameList. Replacing the whole dictionary through
        /// this setter is what refreshes the bound list.
        /// </summary>
        public Dictionary<string, string> PrinterDriverList
        {
            get
            {
                return _PrinterDriverList;
            }
            set
            {
                _PrinterDriverList = value;
                this.RaisePropertyChanged(() => PrinterDriverList);

            }
        }

        #endregion

        #endregion

        #region 命令

        /// <summary>
        /// Each read builds a new RelayCommand around the private method. No CanExecute delegate is
        /// given, so the command is always enabled.
        /// </summary>
        public System.Windows.Input.ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(Cancel);
            }
        }

        public System.Windows.Input.ICommand OkCommand
        {
            get
            {
                return new RelayCommand(Ok);
            }
        }

        /// <summary>
        /// Lets the view lay the fields out again after pcprintflag changes; nothing else in this
        /// class watches that member.
        /// </summary>
        public System.Windows.Input.ICommand RefreshVisibilityCommand
        {
            get
            {
                return new RelayCommand(RefreshVisibility);
            }
        }

        #endregion

        #region 构造方法
        /// <summary>
        /// The order of steps matters: CurrPrinter must be chosen and its pcprintflag set before
        /// RefreshVisibility reads it at the end.
        /// </summary>
        public PrinterEditViewModel(EnumOperateStatus operstatu, Printer_SignDto SelPrinter)
        {
            // Add mode ignores SelPrinter and starts from a new DTO whose name is an empty string.
            // Any other status uses SelPrinter, and if that is null, CurrPrinter stays null.
            if (operstatu == EnumOperateStatus.新增)
            {
                CurrPrinter = new Printer_SignDto();
                CurrPrinter.name = "";
            }
            else
            {
                if (SelPrinter != null)
                {
                    CurrPrinter = SelPrinter;
                }
            }

            // Stored for Ok, which uses it to choose between the add and the modify API call.
            m_OperateStatus = operstatu;

            // Maps the stored printflag code to the label RefreshVisibility switches on: 91→1,
            // 92→2, 52→3, 51→4, 53→5. For example, printflag "51" becomes "4-客户单", which shows the
            // COM port and baud rate fields. Any other code leaves pcprintflag as it was.
            if (CurrPrinter != null)
            {
                switch (CurrPrinter.printflag)     //打印方式
                {
                    case "91":    //驱动驱动 
                        {
                            CurrPrinter.pcprintflag = "1-客户单";
                            break;
                        }
                    case "92":    //防火墙网口 
                        {
                            CurrPrinter.pcprintflag = "2-客户单";
                            break;
                        }
                    case "52":    //网口 
                        {
                            CurrPrinter.pcprintflag = "3-客户单";
                            break;
                        }
                    case "51":    //串口 
                        {
                            CurrPrinter.pcprintflag = "4-客户单";
                            break;
                        }
                    case "53":    //LPT并口 
                        {
                            CurrPrinter.pcprintflag = "5-客户单";
                            break;
                        }
                }

            }

            // Loaded on every construction, in both add and edit mode, by calling the static
            // helper.
            PrinterDriverList = PrinterEditViewModel.GetPrnNameList();

            // Runs once here; later changes to the connection type need RefreshVisibilityCommand.
            RefreshVisibility();
        }

        #endregion

        #region 辅助方法

        /// <summary>
        /// 获取打印机名称列表
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetPrnNameList()
        { 

            // Keys and values are the printer names returned by PrinterSettings.InstalledPrinters.
            // If enumeration or Add throws (Add throws on a duplicate key), the message is logged
            // and the names gathered so far are returned. So the caller always gets a dictionary,
            // which may be empty or partial.
            Dictionary<string, string> prnNames = new Dictionary<string, string>();
            try
            {
                foreach (string sPrinterName in PrinterSettings.InstalledPrinters)
                {
                    prnNames.Add(sPrinterName, sPrinterName);
                }
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("获取打印机驱动名称失败：" + ex.Message);
            }

            return prnNames;

        }

        /// <summary>
        /// 刷新控件的状态
        /// </summary>
        private void RefreshVisibility()
        {
            // A null CurrPrinter gives a null label and goes to the default branch. Each branch
            // assigns all eleven Visibility properties, so the result never depends on the
            // previous layout. The printer name, the paper type and the other options are visible
            // in every branch.
            switch (this.CurrPrinter == null ? null : this.CurrPrinter.pcprintflag)     //打印方式
            {
                // Driver mode is the only branch that shows the driver name list. It hides the IP,
                // brand, serial and parallel fields.
                case "1-客户单":    //驱动驱动 
                    {
                        //打印机名称
                        PrinterNameVisibility = System.Windows.Visibility.Visible;
                        //驱动类型
                        DriverNameVisibility = System.Windows.Visibility.Visible;
                        //IP
                        PrintIPVisibility = System.Windows.Visibility.Collapsed;
                        //打印机品牌
                        PrintBrandNameVisibility = System.Windows.Visibility.Collapsed;

                        //串口
                        ComPortNoVisibility = System.Windows.Visibility.Collapsed;
                        //串口波特率
                        ComBaudVisibility = System.Windows.Visibility.Collapsed;
                        //并口地址
                        LPTVisibility = System.Windows.Visibility.Collapsed;

                        //门店
                        MakeNoVisibility = System.Windows.Visibility.Collapsed;
                        //SAAS门店简码
                        CheckCodeVisibility = System.Windows.Visibility.Collapsed;

                        // 打印机纸张宽度
                        PaperTypeVisibility = System.Windows.Visibility.Visible;

                        // 样板打印，打印份数，内容补行，禁止打印
                        OtherVisibility = System.Windows.Visibility.Visible;

                        break;
                    }
                // Same layout as "3-客户单": IP and brand are shown, and the driver and port fields
                // are hidden.
                case "2-客户单":    //防火墙网口 
                    {
                        //打印机名称
                        PrinterNameVisibility = System.Windows.Visibility.Visible;
                        //驱动类型
                        DriverNameVisibility = System.Windows.Visibility.Collapsed;
                        //IP
                        PrintIPVisibility = System.Windows.Visibility.Visible;
                        //打印机品牌
                        PrintBrandNameVisibility = System.Windows.Visibility.Visible;

                        //串口
                        ComPortNoVisibility = System.Windows.Visibility.Collapsed;
                        //串口波特率
                        ComBaudVisibility = System.Windows.Visibility.Collapsed;
                        //并口地址
                        LPTVisibility = System.Windows.Visibility.Collapsed;

                        //门店
                        MakeNoVisibility = System.Windows.Visibility.Collapsed;
                        //SAAS门店简码
                        CheckCodeVisibility = System.Windows.Visibility.Collapsed;

                        // 打印机纸张宽度
                        PaperTypeVisibility = System.Windows.Visibility.Visible;

                        // 样板打印，打印份数，内容补行，禁止打印
                        OtherVisibility = System.Windows.Visibility.Visible;

                        break;
                    }
                // Network mode: the IP and brand fields are visible, and the driver, COM, baud and
                // LPT fields are collapsed.
                case "3-客户单":    //网口 
                    {
                        //打印机名称
                        PrinterNameVisibility = System.Windows.Visibility.Visible;
                        //驱动类型
                        DriverNameVisibility = System.Windows.Visibility.Collapsed;
                        //IP
                        PrintIPVisibility = System.Windows.Visibility.Visible;
                        //打印机品牌
                        PrintBrandNameVisibility = System.Windows.Visibility.Visible;

                        //串口
                        ComPortNoVisibility = System.Windows.Visibility.Collapsed;
                        //串口波特率
                        ComBaudVisibility = System.Windows.Visibility.Collapsed;
                        //并口地址
                        LPTVisibility = System.Windows.Visibility.Collapsed;

                        //门店
                        MakeNoVisibility = System.Windows.Visibility.Collapsed;
                        //SAAS门店简码
                        CheckCodeVisibility = System.Windows.Visibility.Collapsed;

                        // 打印机纸张宽度
                        PaperTypeVisibility = System.Windows.Visibility.Visible;

                        // 样板打印，打印份数，内容补行，禁止打印
                        OtherVisibility = System.Windows.Visibility.Visible;
                        break;
                    }
                // Parallel mode shows the LPT address and the brand. The default branch below uses
                // exactly this layout.
                case "5-客户单":    //LPT并口 
                    {
                        //打印机名称
                        PrinterNameVisibility = System.Windows.Visibility.Visible;
                        //驱动类型
                        DriverNameVisibility = System.Windows.Visibility.Collapsed;
                        //IP
                        PrintIPVisibility = System.Windows.Visibility.Collapsed;
                        //打印机品牌
                        PrintBrandNameVisibility = System.Windows.Visibility.Visible;

                        //串口
                        ComPortNoVisibility = System.Windows.Visibility.Collapsed;
                        //串口波特率
                        ComBaudVisibility = System.Windows.Visibility.Collapsed;
                        //并口地址
                        LPTVisibility = System.Windows.Visibility.Visible;

                        //门店
                        MakeNoVisibility = System.Windows.Visibility.Collapsed;
                        //SAAS门店简码
                        CheckCodeVisibility = System.Windows.Visibility.Collapsed;

                        // 打印机纸张宽度
                        PaperTypeVisibility = System.Windows.Visibility.Visible;

                        // 样板打印，打印份数，内容补行，禁止打印
                        OtherVisibility = System.Windows.Visibility.Visible;
                        break;
                    }
                // Serial mode is the only branch that shows the COM port and baud rate lists; IP
                // and LPT stay hidden.
                case "4-客户单":    //串口 
                    {
                        //打印机名称
                        PrinterNameVisibility = System.Windows.Visibility.Visible;
                        //驱动类型
                        DriverNameVisibility = System.Windows.Visibility.Collapsed;
                        //IP
                        PrintIPVisibility = System.Windows.Visibility.Collapsed;
                        //打印机品牌
                        PrintBrandNameVisibility = System.Windows.Visibility.Visible;

                        //串口
                        ComPortNoVisibility = System.Windows.Visibility.Visible;
                        //串口波特率
                        ComBaudVisibility = System.Windows.Visibility.Visible;
                        //并口地址
                        LPTVisibility = System.Windows.Visibility.Collapsed;

                        //门店
                        MakeNoVisibility = System.Windows.Visibility.Collapsed;
                        //SAAS门店简码
                        CheckCodeVisibility = System.Windows.Visibility.Collapsed;

                        // 打印机纸张宽度
                        PaperTypeVisibility = System.Windows.Visibility.Visible;

                        // 样板打印，打印份数，内容补行，禁止打印
                        OtherVisibility = System.Windows.Visibility.Visible;
                        break;
                    }
                // Reached when CurrPrinter is null, or when pcprintflag holds none of the five
                // labels, for example if the constructor's printflag switch matched no code and
                // the label was not already set. The result matches the "5-客户单" layout.
                default:
                    {
                        //打印机名称
                        PrinterNameVisibility = System.Windows.Visibility.Visible;
                        //驱动类型
                        DriverNameVisibility = System.Windows.Visibility.Collapsed;
                        //IP
                        PrintIPVisibility = System.Windows.Visibility.Collapsed;
                        //打印机品牌
                        PrintBrandNameVisibility = System.Windows.Visibility.Visible;

                        //串口
                        ComPortNoVisibility = System.Windows.Visibility.Collapsed;
                        //串口波特率
                        ComBaudVisibility = System.Windows.Visibility.Collapsed;
                        //并口地址
                        LPTVisibility = System.Windows.Visibility.Visible;

                        //门店
                        MakeNoVisibility = System.Windows.Visibility.Collapsed;
                        //SAAS门店简码
                        CheckCodeVisibility = System.Windows.Visibility.Collapsed;

                        // 打印机纸张宽度
                        PaperTypeVisibility = System.Windows.Visibility.Visible;

                        // 样板打印，打印份数，内容补行，禁止打印
                        OtherVisibility = System.Windows.Visibility.Visible;
                        break;
                    }

            }

        }

        /// <summary>
        /// 取消
        /// </summary>
        private void Cancel()
        {
            // Closes through the base class without calling the print API.
            this.BaseClose();
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void Ok()
        {
            // Add and edit share this method, and the status saved by the constructor picks the
            // API call. Both calls receive the whole CurrPrinter together with fixed false flags.
            if (m_OperateStatus == EnumOperateStatus.新增)
            {
                var data = m_IApiPrintBusiness.PrintbindPrint(CurrPrinter, false);
                // On failure the API's Message is appended to the error text and the method
                // returns early, so the dialog stays open with the user's input. On success the
                // message box appears before the dialog closes.
                if (data.Success)
                {
                    CMessageBox.ShowOK("新建打印机成功。", "", 3);
                }
                else
                {
                    CMessageBox.ShowOK("新建打印机失败！：" + data.Message, "", 3);
                    return;
                }
            }
            else
            {
                var data = m_IApiPrintBusiness.ModiprintSet(CurrPrinter, false, false);
                // The edit path follows the add path, using the modify call and its own messages.
                if (data.Success)
                {
                    CMessageBox.ShowOK("打印机修改成功。", "", 3);
                }
                else
                {
                    CMessageBox.ShowOK("打印机修改失败！：" + data.Message, "", 3);
                    return;
                }
            }

            // Reached only after a successful add or modify, because both failure branches return
            // before this line.
            this.BaseOKClose();
        }

        #endregion
    }

}
