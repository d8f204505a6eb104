/*
 * Backs the print management screen, where printers, print channels, the print log and receipt and
 * label templates are managed. LoadingData refreshes the printer and channel lists after syncing
 * three local tables, then fills the bound lists on the UI dispatcher and ends each list with an
 * empty "add" tile. The Curr* properties hold the item last clicked, and the left-side tab indexes
 * decide which dialog, list or paper-size table a command uses. After a dialog saves, or after a
 * delete, the screen reloads through LodingDataAsync. Template previews are built from sample DTOs
 * filled in the constructor, and the designer and editor open in the browser.
 */
namespace DravaTro.ViewModel.PrintManage
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Configuration;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using DravaTro.Update;
    using DravaTro.View.PrintManage;
    using ComBusinessLayer;
    using ComBusinessLayer.BaseBusiness;
    using ComBusinessLayer.HostBusiness;
    using ComBusinessLayer.IBaseBusiness;
    using ComBusinessLayer.IWebApiBusiness;
    using ComBusinessLayer.WebApiBusiness;
    using GalaSoft.MvvmLight.Command;
    using Models.DBModels;
    using Models.DtoModels;
    using Models.PrintModels;
    using Models.ReportModels;
    using Newtonsoft.Json.Linq;
    using SeviceLayer;
    using StyleCommon.CommControls.CMessageBox;

    /// <summary>
    /// 小票设置视图
    /// </summary>
    public class PrintManageViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// 实现接口的实例变量--通用接口
        /// </summary>
        private IApiPrintBusiness apiPrintBusiness = new ApiPrintBusiness();
        /// <summary>
        /// Template business object. It supplies the local printer and bill-type dropdowns, the
        /// rendered template lists, the print log pages, the log rows for a reprint and the kitchen
        /// set lookup.
        /// </summary>
        private IPrnModelBusiness prnModelBus = new PrnModelBusiness();
        /// <summary>
        /// Sync service. LoadingData calls SynTableData on it for the kitchen set, cloud printer
        /// set and store type tables before it queries the printer and channel lists.
        /// </summary>
        private IDataSynBusiness ids = new DataSynBusiness();
        /// <summary>
        /// Print service used only by the reprint path. MakeCDDTicket builds the ticket content
        /// there, and PrintHandle sends it to the resolved printer.
        /// </summary>
        private IPrintService printService = new PrintService();
        /// <summary>
        /// Image business object. No method in this class reads it.
        /// </summary>
        private IimgBusiness imgBusiness = new ImgBusiness();

        #region 小票模版内容测试数据
        /// <summary>
        /// Sample header values (bill, table, customer, operator). They are filled once in the
        /// constructor and passed to every GetSpecPrinRepList call so that template previews show
        /// realistic text.
        /// </summary>
        private t_print_valueoneDto tmpRepVal1Dto = new t_print_valueoneDto();
        /// <summary>
        /// Sample dish lines for previews. The constructor adds two rows, so list templates render
        /// more than one item.
        /// </summary>
        private List<t_print_valuetwoDto> tmpRepVal2Dto = new List<t_print_valuetwoDto>();
        /// <summary>
        /// Sample totals and store block for previews. The constructor fills it with amounts,
        /// favours, custom-use fields and a creation time.
        /// </summary>
        private t_print_valuethreeDto tmpRepVal3Dto = new t_print_valuethreeDto();
        /// <summary>
        /// Sample payment block for previews. Its payinfo holds three CRLF-separated lines, so
        /// multi-line payment sections can be checked.
        /// </summary>
        private t_print_valuefourDto tmpRepVal4Dto = new t_print_valuefourDto();
        #endregion

        /// <summary>
        /// 记录窗口ShowState,是否最大化
        /// </summary>
        private System.Windows.WindowState windowState = System.Windows.WindowState.Maximized;

        /// <summary>
        /// 小票样式类型，1-点餐，2-账单，3-二维码，4-会员卡充值；
        /// </summary>
        private int modelRepType = 1;
        /// <summary>
        /// Mode passed to GetSpecPrinRepList for label templates. It starts at 2, and the
        /// constructor sets it to 2 again before the first label list load.
        /// </summary>
        private int labelModelRepType = 2;

        /// <summary>
        /// 启动停止文本内容
        /// </summary>
        private string startAndStopText = CStrings.Start;

        /// <summary>
        /// 流水号
        /// </summary>
        private string selectPrintpono = "0";

        /// <summary>
        /// 记录流水类型
        /// </summary>
        private string selectBillType = "0";

        /// <summary>
        /// 流水记录列表原始数据
        /// </summary>
        private ObservableCollection<t_print_logDto> orgprintTaskDtoList = new ObservableCollection<t_print_logDto>();

        /// <summary>
        /// 流水记录列表
        /// </summary>
        private ObservableCollection<t_print_logDto> printTaskDtos = new ObservableCollection<t_print_logDto>();

        /// <summary>
        /// Kitchen set rows searched by dishid during a reprint. ActionReprintCommand reloads it
        /// from prnModelBus on each call, so it reflects the settings at the time of that reprint.
        /// </summary>
        private List<t_printer_kitchen_setDto> printerKitchenSetList = new List<t_printer_kitchen_setDto>(); 
        #endregion

        #region Properties
        /// <summary>
        /// 打印机列表
        /// </summary>
        public ObservableCollection<Printer_SignDto> PrinterList
        {
            // Raw printer list as returned by PrintGetList. LoadingData copies it into
            // BindPrinterList, keeping only rows for this machine or with no machno.
            get
            {
                return this.printerList;
            }

            set
            {
                // Replacing the collection raises PropertyChanged for PrinterList, so bindings
                // pick up the new instance. Adding to the existing instance relies on
                // ObservableCollection's own notifications.
                this.printerList = value;
                this.RaisePropertyChanged(() => this.PrinterList);
            }
        }

        /// <summary>
        /// 窗口显示状态,是否最大化
        /// </summary>
        public System.Windows.WindowState WindowState
        {
            // Window state of the screen. The field starts as Maximized.
            get
            {
                return this.windowState;
            }

            set
            {
                this.windowState = value;
                this.RaisePropertyChanged(() => this.WindowState);
            }
        }

        /// <summary>
        /// 标签打印机列表
        /// </summary>
        public ObservableCollection<Printer_SignDto> LabelPrinterList
        {
            get
            {
                // Raw label printer list from PrintLabelGetList. LoadingData filters it by machno
                // into BindLabelPrinterList.
                return this.labelPrinterList;
            }

            set
            {
                this.labelPrinterList = value;
                this.RaisePropertyChanged(() => this.LabelPrinterList);
            }
        }

        /// <summary>
        /// 小票样式类型，1-点餐，2-账单，3-二维码，4-会员卡充值；
        /// </summary>
        public int ModelRepType
        {
            // Receipt template mode passed to GetSpecPrinRepList by the three receipt selection
            // handlers. The constructor sets it to 1 before the first BillRepList load.
            get
            {
                return this.modelRepType;
            }

            set
            {
                this.modelRepType = value;
                this.RaisePropertyChanged(() => this.ModelRepType);
            }
        }

        /// <summary>
        /// 选中列表
        /// </summary>
        public int PaperWidthSelectedIndex
        {
            // Receipt paper-size dropdown index. 0 maps to 56mm, 1 to 76mm, 2 to 80mm and 3 to the
            // all-goods ticket. Any other value falls back to 56mm in every receipt handler.
            get
            {
                return this.paperWidthSelectedIndex;
            }

            set
            {
                this.paperWidthSelectedIndex = value;
                this.RaisePropertyChanged(() => this.PaperWidthSelectedIndex);
            }
        }

        /// <summary>
        /// 纸张宽度选中列表
        /// </summary>
        public int LabelPaperWidthSelectedIndex
        {
            // Label paper-size dropdown index. 0 maps to 20x10, 1 to 25x25, 2 to 30x15, 3 to 40x30
            // and 4 to 50x40. Anything else uses 15x15.
            get
            {
                return this.labelPaperWidthSelectedIndex;
            }

            set
            {
                this.labelPaperWidthSelectedIndex = value;
                this.RaisePropertyChanged(() => this.LabelPaperWidthSelectedIndex);
            }
        }

        /// <summary>
        /// 标签纸张样式，2-标签打印模版
        /// </summary>
        public int LabelModelRepType
        {
            // Label template mode, passed to GetSpecPrinRepList by the three label handlers.
            get
            {
                return this.labelModelRepType;
            }

            set
            {
                this.labelModelRepType = value;
                this.RaisePropertyChanged(() => this.LabelModelRepType);
            }
        }

        /// <summary>
        /// 启动停止文本内容
        /// </summary>
        public string StartAndStopText
        {
            // Caption of the start/stop button. ActionSelectPrintCommand and
            // ActionStartPrinterCommand rewrite it from the printer's stopflag and from the save
            // result.
            get
            {
                return this.startAndStopText;
            }

            set
            {
                this.startAndStopText = value;
                this.RaisePropertyChanged(() => this.StartAndStopText);
            }
        }

        /// <summary>
        /// 打印机下拉框内容
        /// </summary>
        public Dictionary<string, string> SelectPrinterList
        {
            // Local printer names for the dropdown, returned by GetAllLocalPrinterList at each
            // LoadingData run.
            get
            {
                return this.selectPrinterList;
            }

            set
            {
                this.selectPrinterList = value;
                this.RaisePropertyChanged(() => this.SelectPrinterList);
            }
        }

        /// <summary>
        /// 小票类型
        /// </summary>
        public Dictionary<string, string> SelectBillTypeList
        {
            // Bill types for the print log filter dropdown. It is reloaded on each LoadingData
            // run.
            get
            {
                return this.selectBillTypeList;
            }

            set
            {
                this.selectBillTypeList = value;
                this.RaisePropertyChanged(() => this.SelectBillTypeList);
            }
        }

        /// <summary>
        /// 打印通道列表
        /// </summary>
        public ObservableCollection<Print_SignDto> PrintSignList
        {
            // Channel list property. No method in this class assigns it; the channel tiles come
            // from the three Bind*PrintSignList collections.
            get
            {
                return this.printSignList;
            }

            set
            {
                this.printSignList = value;
                this.RaisePropertyChanged(() => this.PrintSignList);
            }
        }

        /// <summary>
        /// 流水号
        /// </summary>
        public string SelectPrintpono
        {
            // Serial number filter for the print log. The value "0" means no filter:
            // LodingPrintTaskList sends an empty string instead.
            get
            {
                return this.selectPrintpono;
            }

            set
            {
                this.selectPrintpono = value;
                this.RaisePropertyChanged(() => this.SelectPrintpono);
            }
        }

        /// <summary>
        /// 记录流水类型
        /// </summary>
        public string SelectBillType
        {
            // Bill type filter for the print log. As with SelectPrintpono, "0" is sent as an empty
            // string.
            get
            {
                return this.selectBillType;
            }

            set
            {
                this.selectBillType = value;
                this.RaisePropertyChanged(() => this.SelectBillType);
            }
        }

        /// <summary>
        /// 左边中间Tab标签索引
        /// </summary>
        public int LeftTabSelectedIndex
        {
            // Left tab index. The constructor resets it to 0.
            get
            {
                return this.leftTabSelectedIndex;
            }

            set
            {
                this.leftTabSelectedIndex = value;
                this.RaisePropertyChanged(() => this.LeftTabSelectedIndex);
            }
        }

        /// <summary>
        /// 打印机虚拟打印标签索引
        /// </summary>
        public int LeftTabPrinterSelectedIndex
        {
            // Printer tab index. 0 selects receipt printers (printer print flag 1); any other
            // value selects label printers (flag 2). The add, modify and start paths read this to
            // choose the dialog mode and the width mapping.
            get
            {
                return this.leftTabPrinterSelectedIndex;
            }

            set
            {
                this.leftTabPrinterSelectedIndex = value;
                this.RaisePropertyChanged(() => this.LeftTabPrinterSelectedIndex);
            }
        }

        /// <summary>
        /// 模版管理小票样式Tab标签索引
        /// </summary>
        public int RepTabSelectedIndex
        {
            // Receipt template tab index, passed as the first argument to GetSpecPrinRepList. The
            // constructor sets it to 1.
            get
            {
                return this.repTabSelectedIndex;
            }

            set
            {
                this.repTabSelectedIndex = value;
                this.RaisePropertyChanged(() => this.RepTabSelectedIndex);
            }
        }

        /// <summary>
        /// 模版管理标签样式Tab标签索引
        /// </summary>
        public int RepLabelTabSelectedIndex
        {
            // Label template tab index, passed as the first argument of the label template
            // queries. The constructor sets it to 14, the same value the initial label load uses.
            get
            {
                return this.repLabelTabSelectedIndex;
            }

            set
            {
                this.repLabelTabSelectedIndex = value;
                this.RaisePropertyChanged(() => this.RepLabelTabSelectedIndex);
            }
        }

        /// <summary>
        /// 小票标签打印Tab标签索引
        /// </summary>
        public int LeftTabSignSelectedIndex
        {
            // Channel tab index. 0 is pay channels, 1 is dish/kitchen channels, which only the
            // main machine may add, edit or delete, and 2 is label channels. The add, edit, select
            // and delete handlers branch on it.
            get
            {
                return this.leftTabSignSelectedIndex;
            }

            set
            {
                this.leftTabSignSelectedIndex = value;
                this.RaisePropertyChanged(() => this.LeftTabSignSelectedIndex);
            }
        }

        /// <summary>
        /// 顶部菜单Tag索引
        /// </summary>
        public int TopTabSelectedIndex
        {
            // Top tab index. The constructor sets it to 1 when auto-open is requested, and
            // ActionRepModelManageCommand sets it to 5 before opening the designer.
            get
            {
                return this.topTabSelectedIndex;
            }

            set
            {
                this.topTabSelectedIndex = value;
                this.RaisePropertyChanged(() => this.TopTabSelectedIndex);
            }
        }

        /// <summary>
        /// 查询字符串
        /// </summary>
        public string InputCode
        {
            // Search text, passed unchanged as the first argument of GetBindPrintLogList. The
            // field starts as CStrings.AllPrintTask, not as an empty string.
            get
            {
                return this.inputCode;
            }

            set
            {
                this.inputCode = value;
                this.RaisePropertyChanged(() => this.InputCode);
            }
        }

        /// <summary>
        /// 模版样式列表
        /// </summary>
        public ObservableCollection<PrintRepListDto> BillRepList
        {
            // Rendered receipt templates. The constructor, every receipt selection handler and a
            // successful template apply all replace this list.
            get
            {
                return this.billRepList;
            }

            set
            {
                this.billRepList = value;
                this.RaisePropertyChanged(() => this.BillRepList);
            }
        }

        /// <summary>
        /// 标签页模版列表
        /// </summary>
        public ObservableCollection<PrintRepListDto> LabelBillRepList
        {
            // Rendered label templates. It is replaced by the constructor and by the three label
            // selection handlers.
            get
            {
                return this.labelBillRepList;
            }

            set
            {
                this.labelBillRepList = value;
                this.RaisePropertyChanged(() => this.LabelBillRepList);
            }
        }

        /// <summary>
        /// 选中模版样式
        /// </summary>
        public PrintRepListDto SelectBillRep
        {
            // Template chosen to apply. ActionSelectedBillRepCommand and
            // ActionBillRepOperateCommand set it, and the apply path reads its repmodel.
            get
            {
                return this.selectBillRep;
            }

            set
            {
                this.selectBillRep = value;
                this.RaisePropertyChanged(() => this.SelectBillRep);
            }
        }

        /// <summary>
        /// 预览模版样式
        /// </summary>
        public PrintRepListDto PreviewBillRep
        {
            // Template shown in the preview popup. It is set by ActionBillRepPreviewCommand before
            // the popup is shown.
            get
            {
                return this.previewRepStyleDto;
            }

            set
            {
                this.previewRepStyleDto = value;
                this.RaisePropertyChanged(() => this.PreviewBillRep);
            }
        }

        /// <summary>
        /// 事件操作打印机列表
        /// </summary>
        public ObservableCollection<Printer_SignDto> BindPrinterList
        {
            // Printer tiles shown on screen. LoadingData replaces this collection with a new one,
            // fills it on the dispatcher, and always appends one add tile last when no exception
            // stops it.
            get
            {
                return this.bindPrinterList;
            }

            set
            {
                this.bindPrinterList = value;
                this.RaisePropertyChanged(() => this.BindPrinterList);
            }
        }

        /// <summary>
        /// 事件操作标签打印机列表
        /// </summary>
        public ObservableCollection<Printer_SignDto> BindLabelPrinterList
        {
            // Label printer tiles, built like BindPrinterList and ending with one add tile.
            get
            {
                return this.bindLabelPrinterList;
            }

            set
            {
                this.bindLabelPrinterList = value;
                this.RaisePropertyChanged(() => this.BindLabelPrinterList);
            }
        }

        /// <summary>
        /// 显示预览窗口
        /// </summary>
        public bool bShowpopRep
        {
            // Visibility flag of the preview popup. Preview sets it to true and close sets it to
            // false.
            get
            {
                return this.showpopRep;
            }

            set
            {
                this.showpopRep = value;
                this.RaisePropertyChanged(() => this.bShowpopRep);
            }
        }

        /// <summary>
        /// 打印通道列表
        /// </summary>
        public ObservableCollection<Print_SignDto> BindPrintSignList
        {
            // Channel tiles filled from the opertype "0" query, followed by an add tile.
            get
            {
                return this.bindPrintSignList;
            }

            set
            {
                this.bindPrintSignList = value;
                this.RaisePropertyChanged(() => this.BindPrintSignList);
            }
        }

        /// <summary>
        /// 事件操作支付打印通道集合
        /// </summary>
        public ObservableCollection<Print_SignDto> BindPayPrintSignList
        {
            // Channel tiles filled from the opertype "1" query, followed by an add tile.
            get
            {
                return this.bindPayPrintSignList;
            }

            set
            {
                this.bindPayPrintSignList = value;
                this.RaisePropertyChanged(() => this.BindPayPrintSignList);
            }
        }

        /// <summary>
        /// 事件操作标签打印通道集合
        /// </summary>
        public ObservableCollection<Print_SignDto> BindLabelPrintSignList
        {
            // Label channel tiles filled from the opertype "4" query, followed by an add tile.
            get
            {
                return this.bindLabelPrintSignList;
            }

            set
            {
                this.bindLabelPrintSignList = value;
                this.RaisePropertyChanged(() => this.BindLabelPrintSignList);
            }
        }

        /// <summary>
        /// 当前打印机
        /// </summary>
        public Printer_SignDto CurrPrinter
        {
            // Printer last clicked. The select, start, delete and operate commands set it from
            // their parameter. When the parameter is not a Printer_SignDto, the previous value
            // stays and is used.
            get
            {
                return this.currPrinter;
            }

            set
            {
                this.currPrinter = value;
                this.RaisePropertyChanged(() => this.CurrPrinter);
            }
        }

        /// <summary>
        /// 当前打印通道属性
        /// </summary>
        public Print_SignDto CurrPrintSign
        {
            // Dish/kitchen channel last targeted. The delete, operate (tab 1) and select (tab 1)
            // handlers set it.
            get
            {
                return this.currPrintSign;
            }

            set
            {
                this.currPrintSign = value;
                this.RaisePropertyChanged(() => this.CurrPrintSign);
            }
        }

        /// <summary>
        /// 当前支付打印通道属性
        /// </summary>
        public Print_SignDto CurrPayPrintSign
        {
            // Pay channel last targeted, set on tab 0 by the operate and select handlers.
            get
            {
                return this.currPayPrintSign;
            }

            set
            {
                this.currPayPrintSign = value;
                this.RaisePropertyChanged(() => this.CurrPayPrintSign);
            }
        }

        /// <summary>
        /// 当前标签打印通道属性
        /// </summary>
        public Print_SignDto CurrLabelPrintSign
        {
            // Label channel last targeted, set on tab 2 by the operate and select handlers.
            get
            {
                return this.currLabelPrintSign;
            }

            set
            {
                this.currLabelPrintSign = value;
                this.RaisePropertyChanged(() => this.CurrLabelPrintSign);
            }
        }

        /// <summary>
        /// 打印任务记录列表
        /// </summary>
        public ObservableCollection<t_print_logDto> OrgprintTaskDtoList
        {
            // Full page of log rows as returned by the query, before rows with the same
            // masteronlyid are merged.
            get
            {
                return this.orgprintTaskDtoList;
            }

            set
            {
                this.orgprintTaskDtoList = value;
                this.RaisePropertyChanged(() => this.OrgprintTaskDtoList);
            }
        }

        /// <summary>
        /// 打印任务记录列表
        /// </summary>
        public ObservableCollection<t_print_logDto> printTaskDtoList
        {
            // Displayed log rows, one per masteronlyid. LodingPrintTaskList and ActionResetCommand
            // clear this collection in place rather than replacing it, so the bound grid keeps the
            // same instance.
            get
            {
                return this.printTaskDtos;
            }

            set
            {
                this.printTaskDtos = value;
                this.RaisePropertyChanged(() => this.printTaskDtoList);
            }
        }

        /// <summary>
        /// 当前打印任务记录
        /// </summary>
        public t_print_logDto CurrprintTaskDto
        {
            // Log row selected in the grid. ActionReprintCommand reads its masteronlyid and
            // dishid.
            get
            {
                return this.currprinttaskDto;
            }

            set
            {
                this.currprinttaskDto = value;
                this.RaisePropertyChanged(() => this.CurrprintTaskDto);
            }
        }

        /// <summary>
        /// 页块控件
        /// </summary>
        public PageFooterModel PrintTaskListFooter
        {
            // Paging state of the print log. The constructor creates it with PageSize 15 before
            // any page load, because LodingPrintTaskList writes CurrentPage without a null check.
            get
            {
                return this.pagePrintTaskListfooter;
            }

            set
            {
                this.pagePrintTaskListfooter = value;
                this.RaisePropertyChanged(() => this.PrintTaskListFooter);
            }
        }
        #endregion

        #region	Commands

        /// <summary>
        /// 保存整机打印机参数
        /// </summary>
        public ICommand SaveParamCommand
        {
            get
            {
                // Every read of a command property builds a new RelayCommand around the handler. A
                // binding uses the instance it read, so handler state must live on the view model,
                // not on the command.
                return new RelayCommand(this.ActionSaveParamCommand);
            }
        }

        /// <summary>
        /// 打印任务上页操作
        /// </summary>
        public ICommand PrintTaskListPageUpCommand
        {
            get
            {
                // Moves to the previous page, only when CurrentPage is above 1.
                return new RelayCommand(this.ActionPrintTaskListPageUpCommand);
            }
        }

        /// <summary>
        /// 打印任务下页操作
        /// </summary>
        public ICommand PrintTaskListPageDownCommand
        {
            get
            {
                // Moves to the next page, only while CurrentPage is below PageCount.
                return new RelayCommand(this.ActionPrintTaskListPageDownCommand);
            }
        }

        /// <summary>
        /// 打印任务查询操作
        /// </summary>
        public ICommand QueryCommand
        {
            get
            {
                // Runs the log query again from page 1 with the current filters.
                return new RelayCommand(this.ActionQueryCommand);
            }
        }

        /// <summary>
        /// 打印任务清空查询结果
        /// </summary>
        public ICommand ResetCommand
        {
            get
            {
                // Clears only the displayed log rows. The footer counts stay as they were.
                return new RelayCommand(this.ActionResetCommand);
            }
        }

        /// <summary>
        /// 打印任务补打
        /// </summary>
        public ICommand ReprintCommand
        {
            get
            {
                // Reprints the selected log entry after a confirmation.
                return new RelayCommand(this.ActionReprintCommand);
            }
        }

        /// <summary>
        /// 添加打印机操作
        /// </summary>
        public ICommand AddPrinterCommand
        {
            get
            {
                // Opens the printer dialog in Add mode. The mode depends on
                // LeftTabPrinterSelectedIndex.
                return new RelayCommand(this.ActionAddPrinterCommand);
            }
        }

        /// <summary>
        /// 停止打印机操作
        /// </summary>
        public ICommand StopPrinterCommand
        {
            get
            {
                // Parameterless command, so it always acts on CurrPrinter as it stands.
                return new RelayCommand(this.ActionStopPrinterCommand);
            }
        }

        /// <summary>
        /// 启动打印机操作
        /// </summary>
        public ICommand StartPrinterCommand
        {
            get
            {
                // The command parameter is the clicked tile. Null or any other type leaves
                // CurrPrinter unchanged.
                return new RelayCommand<object>(this.ActionStartPrinterCommand);
            }
        }

        /// <summary>
        /// 删除打印机操作
        /// </summary>
        public ICommand DelPrinterCommand
        {
            get
            {
                // Deletes the tile passed as parameter, or CurrPrinter when the parameter is not a
                // Printer_SignDto.
                return new RelayCommand<object>(this.ActionDelPrinterCommand);
            }
        }

        /// <summary>
        /// 添加所有打印通道操作
        /// </summary>
        public ICommand AddAllPrintSignCommand
        {
            get
            {
                // Adds a channel of the kind shown on the current channel tab.
                return new RelayCommand(this.ActionAddAllPrintSignCommand);
            }
        }

        /// <summary>
        /// 添加打印通道操作
        /// </summary>
        public ICommand AddPrintSignCommand
        {
            get
            {
                // Adds a dish/kitchen channel. The handler refuses unless this is the main
                // machine.
                return new RelayCommand(this.ActionAddPrintSignCommand);
            }
        }

        /// <summary>
        /// 支付单打印通道操作
        /// </summary>
        public ICommand AddPayPrintSignCommand
        {
            get
            {
                // Adds a pay channel. This path has no main-machine check.
                return new RelayCommand(this.ActionAddPayPrintSignCommand);
            }
        }

        /// <summary>
        /// 添加标签打印通道操作
        /// </summary>
        public ICommand AddLabelPrintSignCommand
        {
            get
            {
                // Adds a label channel. This path has no main-machine check.
                return new RelayCommand(this.ActionAddLabelPrintSignCommand);
            }
        }

        /// <summary>
        /// 进入小票模版样式管理设计系统
        /// </summary>
        public ICommand RepModelManageCommand
        {
            get
            {
                // Opens the template designer in the browser.
                return new RelayCommand(this.ActionRepModelManageCommand);
            }
        }

        /// <summary>
        /// 打印通道操作
        /// </summary>
        public ICommand PrintSignOperateCommand
        {
            get
            {
                // Opens the channel editor of the current channel tab for the clicked tile.
                return new RelayCommand<object>(this.ActionPrintSignOperateCommand);
            }
        }

        /// <summary>
        /// 打印通道删除操作
        /// </summary>
        public ICommand PrintSignDeleteCommand
        {
            get
            {
                // Deletes the channel passed as parameter or CurrPrintSign. On tab 1 it is
                // restricted to the main machine.
                return new RelayCommand<object>(this.ActionPrintSignDeleteCommand);
            }
        }

        /// <summary>
        /// 选中通道
        /// </summary>
        public ICommand SelectPrintCommand
        {
            get
            {
                // Selects a printer tile and updates the start/stop caption from its stopflag.
                return new RelayCommand<object>(this.ActionSelectPrintCommand);
            }
        }

        /// <summary>
        /// 打印机操作
        /// </summary>
        public ICommand PrinterOperateCommand
        {
            get
            {
                // Opens the printer editor in Modify mode. The editor is only opened when the
                // parameter is a Printer_SignDto.
                return new RelayCommand<object>(this.ActionPrinterOperateCommand);
            }
        }

        /// <summary>
        /// 选中打印通道
        /// </summary>
        public ICommand SelectedPrintSignCommand
        {
            get
            {
                // Records the clicked channel as current for the active channel tab.
                return new RelayCommand<object>(this.ActionSelectedPrintSignCommand);
            }
        }

        /// <summary>
        /// 模版管理操作
        /// </summary>
        public ICommand BillRepOperateCommand
        {
            get
            {
                // Applies the template passed as parameter, or SelectBillRep, through the API.
                return new RelayCommand<object>(this.ActionBillRepOperateCommand);
            }
        }

        /// <summary>
        /// 模版预览操作
        /// </summary>
        public ICommand BillRepPreviewCommand
        {
            get
            {
                // Shows the preview popup, showing the template passed as parameter when there is
                // one.
                return new RelayCommand<object>(this.ActionBillRepPreviewCommand);
            }
        }

        /// <summary>
        /// 关闭预览操作
        /// </summary>
        public ICommand CloseRepPreviewCommand
        {
            get
            {
                // Hides the preview popup. The parameter is ignored.
                return new RelayCommand<object>(this.ActionCloseRepPreviewCommand);
            }
        }

        /// <summary>
        /// 模版编辑操作
        /// </summary>
        public ICommand BillRepEditCommand
        {
            get
            {
                // Opens the clicked template in the browser editor. A null parameter only shows a
                // prompt.
                return new RelayCommand<object>(this.ActionBillRepEditCommand);
            }
        }

        /// <summary>
        /// 选择模版操作
        /// </summary>
        public ICommand SelectedBillRepCommand
        {
            get
            {
                // Stores the clicked template as SelectBillRep. A null parameter is ignored.
                return new RelayCommand<object>(this.ActionSelectedBillRepCommand);
            }
        }

        /// <summary>
        /// 样式选择事件
        /// </summary>
        public ICommand RepSelectionChangedCommand
        {
            get
            {
                // Reloads the receipt templates for the current tab, mode and paper size.
                return new RelayCommand<object>(this.ActionRepSelectionChangedCommand);
            }
        }

        /// <summary>
        /// 标签样式选择事件
        /// </summary>
        public ICommand LabelRepSelectionChangedCommand
        {
            get
            {
                // Reloads the label templates for the current tab, mode and label size.
                return new RelayCommand<object>(this.ActionLabelRepSelectionChangedCommand);
            }
        }

        /// <summary>
        /// 样式尺寸选择事件
        /// </summary>
        public ICommand RepSizeSelectionChangedCommand
        {
            get
            {
                // Reloads the receipt templates after a paper-size change. It takes the same steps
                // as RepSelectionChangedCommand.
                return new RelayCommand<object>(this.ActionRepSizeSelectionChangedCommand);
            }
        }

        /// <summary>
        /// 标签样式尺寸选择事件
        /// </summary>
        public ICommand LabelRepSizeSelectionChangedCommand
        {
            get
            {
                // Reloads the label templates after a label size change.
                return new RelayCommand<object>(this.ActionLabelRepSizeSelectionChangedCommand);
            }
        }

        /// <summary>
        /// 样式类型选择事件
        /// </summary>
        public ICommand RepModeTypeSelectionChangedCommand
        {
            get
            {
                // Reloads the receipt templates after a mode change.
                return new RelayCommand<object>(this.ActionRepModeTypeSelectionChangedCommand);
            }
        }

        /// <summary>
        /// 标签样式类型选择事件
        /// </summary>
        public ICommand LabelRepModeTypeSelectionChangedCommand
        {
            get
            {
                // Reloads the label templates after a mode change.
                return new RelayCommand<object>(this.ActionLabelRepModeTypeSelectionChangedCommand);
            }
        }

        /// <summary>
        /// 显示提示
        /// </summary>
        public ICommand ShowTipsCommand
        {
            get
            {
                // Shows a tooltip chosen by the Tag of the button passed as parameter.
                return new RelayCommand<object>(this.ActionShowTipsCommand);
            }
        }
        #endregion
        /// <summary>
        /// Sets the starting tabs, loads the printer and channel lists, builds the sample preview
        /// data, loads the first receipt and label template lists, and then loads page 1 of the
        /// print log. The footer is created before LodingPrintTaskList runs, because that method
        /// writes CurrentPage on it.
        /// </summary>
        public PrintManageViewModel()
        {
            this.LeftTabSelectedIndex = 0;
            this.TopTabSelectedIndex = 0;
            this.LeftTabPrinterSelectedIndex = 0;

            //自动打开打印机管理
            if (CommBusiness.bautolocalprint)
            {
                // The auto-open flag is read once and then cleared, so only the screen opened
                // right after the request starts on the printer tab; later openings start on tab
                // 0.
                this.TopTabSelectedIndex = 1;
                CommBusiness.bautolocalprint = false;
            }

            // The footer must exist before the first LodingPrintTaskList call at the end of the
            // constructor. Its PageSize of 15 matches the page size that method passes to
            // GetBindPrintLogList.
            this.PrintTaskListFooter = new PageFooterModel();
            this.PrintTaskListFooter.PageSize = 15;

            // Passes refreshCache as true on the first load. The later reloads after dialogs and
            // deletes pass false.
            this.LodingDataAsync(true);

            #region 模版数据测试准备
            //小票信息(打印小票)
            this.tmpRepVal1Dto.amt = "50元";
            // From here on, the sample values only feed template previews; nothing here is saved
            // or printed. Fixed strings keep the previews stable from run to run.
            this.tmpRepVal1Dto.arrivalmin = "3";
            // The arrival date is three days from now, formatted as year-month-day, so date fields
            // in the previews show a plausible future date.
            this.tmpRepVal1Dto.arrivaltime = DateTime.Now.AddDays(3).ToString("yyyy-MM-dd");
            this.tmpRepVal1Dto.billno = "111111111";
            this.tmpRepVal1Dto.capitalmoney = "伍拾元";
            this.tmpRepVal1Dto.createtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            this.tmpRepVal1Dto.downpayment = "10";
            this.tmpRepVal1Dto.giveamt = "0";
            this.tmpRepVal1Dto.givemoney = "0";
            this.tmpRepVal1Dto.logintime = "2019-07-20 12:00:00";
            this.tmpRepVal1Dto.logouttime = "2019-07-20 13:00:00";
            // The machine number and store name come from the running terminal, so previews show
            // real header values. This requires systemParam.StoreInfo to be loaded before the
            // screen is built.
            this.tmpRepVal1Dto.machno = CommBusiness.GetMachNo();
            this.tmpRepVal1Dto.mobile = "13000000000";
            this.tmpRepVal1Dto.name = "简单就是美";
            this.tmpRepVal1Dto.nowmoney = "10";
            this.tmpRepVal1Dto.opername = "管理员";
            this.tmpRepVal1Dto.payway = "现金";
            this.tmpRepVal1Dto.perpersonprice = "50";
            this.tmpRepVal1Dto.person = "5";
            this.tmpRepVal1Dto.personnum = "5";
            this.tmpRepVal1Dto.remark = "备注";
            this.tmpRepVal1Dto.salecnt = "3";
            this.tmpRepVal1Dto.salename = "服务员";
            this.tmpRepVal1Dto.servername = "服务员";
            this.tmpRepVal1Dto.storename = CommBusiness.systemParam.StoreInfo.name;
            this.tmpRepVal1Dto.tablecode = "001";
            this.tmpRepVal1Dto.tablenames = "大厅占3";
            this.tmpRepVal1Dto.tableno = "3";
            this.tmpRepVal1Dto.takecode = "5643";
            this.tmpRepVal1Dto.totalamt = "111";
            this.tmpRepVal1Dto.typename = "堂食";
            this.tmpRepVal1Dto.validate = "2018-11-01 09:11:11";
            this.tmpRepVal1Dto.vipno = "12345";

            this.tmpRepVal1Dto.tablename = "1号桌";
            this.tmpRepVal1Dto.isort = "1";//档口序号
            this.tmpRepVal1Dto.customername = "汤姆";
            this.tmpRepVal1Dto.tel = "33333";
            this.tmpRepVal1Dto.address = "庆余年长治路100号";//送达地址
            this.tmpRepVal1Dto.phoneList = "66666";//备注电话
            this.tmpRepVal1Dto.customer = "3桌";//客户(人员)
            this.tmpRepVal1Dto.oldtablename = "二桌";//操作前桌台名称
            this.tmpRepVal1Dto.oldtableno = "2#";//操作前桌台编码
            this.tmpRepVal1Dto.newtablename = "三桌";//操作后桌台名称
            this.tmpRepVal1Dto.newtableno = "3#";//操作后桌台编码
            this.tmpRepVal1Dto.zctype = "南非";//暂存类型
            this.tmpRepVal1Dto.updatetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            //菜品信息
            var tmpval_Dto = new t_print_valuetwoDto();
            // First sample dish. It also fills the precomposed name/quantity/amount column
            // strings, because templates may use those combined fields instead of the separate
            // ones.
            tmpval_Dto.amt = "40元";
            tmpval_Dto.cooktext = "辣";
            tmpval_Dto.rrprice = "10";
            tmpval_Dto.inqty = "4";
            tmpval_Dto.price = "10";
            tmpval_Dto.qty = "1";
            tmpval_Dto.remark = "多加辣椒";
            tmpval_Dto.productname = "西红柿鸡蛋";
            tmpval_Dto.productname_qty_amt = "西红柿鸡蛋 1 40元";
            tmpval_Dto.productname_qty_rramt = "西红柿鸡蛋 1 10.0";
            tmpval_Dto.productname_rrprice_qty_rramt = "西红柿鸡蛋 10 1 10.0";
            tmpval_Dto.qty = "1";
            tmpval_Dto.index = (1).ToString();
            tmpval_Dto.unit = "份";
            // The list keeps insertion order, so the sample index values 1 and 2 match the row
            // order in previews.
            this.tmpRepVal2Dto.Add(tmpval_Dto);

            //菜品信息2
            tmpval_Dto = new t_print_valuetwoDto();
            // Second sample dish. It sets no remark and no rrprice, so previews also show a row
            // with those fields left at their default values.
            tmpval_Dto.amt = "25元";
            tmpval_Dto.cooktext = "巨辣";
            tmpval_Dto.inqty = "3";
            tmpval_Dto.price = "25";
            tmpval_Dto.productname = "水煮牛肉";
            tmpval_Dto.productname_qty_amt = "水煮牛肉 1 25";
            tmpval_Dto.productname_qty_rramt = "水煮牛肉 1 25.0";
            tmpval_Dto.productname_rrprice_qty_rramt = "水煮牛肉 25 1 25.0";
            tmpval_Dto.qty = "1";
            tmpval_Dto.index = (2).ToString();
            tmpval_Dto.unit = "份";
            this.tmpRepVal2Dto.Add(tmpval_Dto);

            //小票15
            this.tmpRepVal3Dto.amt = "50元";
            // Sample totals block. Most income and discount fields are "0", so previews show those
            // fields with zero values.
            this.tmpRepVal3Dto.rramt = "40元";
            this.tmpRepVal3Dto.dscamt = "0";
            this.tmpRepVal3Dto.hjsr = "0";
            this.tmpRepVal3Dto.lowamt = "0";
            this.tmpRepVal3Dto.payamt = "0";
            this.tmpRepVal3Dto.payinfo = "线下支付宝 20 元";
            this.tmpRepVal3Dto.payment = "0";
            this.tmpRepVal3Dto.qianming = "0";
            this.tmpRepVal3Dto.remark = "备注";
            this.tmpRepVal3Dto.serviceamt = "0";
            this.tmpRepVal3Dto.storeaddress = "示例市示例路1号";
            this.tmpRepVal3Dto.storemobile = "010-00000000";
            this.tmpRepVal3Dto.sumamt = "50";//原始金额
            this.tmpRepVal3Dto.tablesumamt = "50";
            this.tmpRepVal3Dto.vipsr = "0";
            this.tmpRepVal3Dto.yysr = "0";
            this.tmpRepVal3Dto.zdyt = "自定义用途1";
            this.tmpRepVal3Dto.zdyt1 = "自定义用途2";
            this.tmpRepVal3Dto.zdyt2 = "自定义用途3";
            this.tmpRepVal3Dto.zdyt3 = "自定义用途4";
            this.tmpRepVal3Dto.vipinfo = "13000000001";
            this.tmpRepVal3Dto.vipname = "安山";
            this.tmpRepVal3Dto.vipno = "10015043001";
            this.tmpRepVal3Dto.nowmoney = "18元";
            this.tmpRepVal3Dto.psprice = "15";
            this.tmpRepVal3Dto.bagamt = "5元";
            this.tmpRepVal3Dto.sumqty = "2";
            this.tmpRepVal3Dto.packageamt = "打包费";
            this.tmpRepVal3Dto.deliverfee = "配送费";
            this.tmpRepVal3Dto.takeoutfavour = "外卖优惠";
            this.tmpRepVal3Dto.shopfavour = "店铺优惠";
            this.tmpRepVal3Dto.sumfavour = "优惠合计";
            this.tmpRepVal3Dto.billno = "BillNo";
            // createtime on this DTO is a DateTime, unlike the formatted strings on the other
            // sample DTOs, so the template side formats it.
            this.tmpRepVal3Dto.createtime = DateTime.Now;
            this.tmpRepVal3Dto.salename = "服务1";

            //付款信息
            this.tmpRepVal4Dto.cashname = CStrings.Cash;
            // payscan is left empty so previews render a payment block with no scan value.
            this.tmpRepVal4Dto.payscan = "";
            this.tmpRepVal4Dto.paytime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            this.tmpRepVal4Dto.printname = "线下支付宝";
            this.tmpRepVal4Dto.opername = "管理员";
            this.tmpRepVal4Dto.authname = "某某微信";
            this.tmpRepVal4Dto.printtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            this.tmpRepVal4Dto.salename = "服务员2";
            this.tmpRepVal4Dto.storeaddress = "示例省-示例市";
            this.tmpRepVal4Dto.storemobile = "010-00000000";

            //各种自定义字段
            this.tmpRepVal4Dto.zdyt = "自定义用途1";
            this.tmpRepVal4Dto.zdyt1 = "自定义用途2";
            this.tmpRepVal4Dto.zdyt2 = "自定义用途3";
            this.tmpRepVal4Dto.zdyt3 = "自定义用途4";
            // Three payment lines joined with CRLF show how multi-line payment text wraps in a
            // template.
            this.tmpRepVal4Dto.payinfo = "线下支付宝： 20 元\r\n线下现金： 20 元\r\n线下微信： 10 元";
            #endregion

            //2.模板样式加载
            this.RepTabSelectedIndex = 1;
            // The label template tab starts at 14, the same value the first label list load below
            // passes as its tab argument.
            this.RepLabelTabSelectedIndex = 14;//标签模版样式管理
            this.ModelRepType = 1;
            this.LabelModelRepType = 2;
            // First receipt template load: tab 1, mode 1, 56mm paper, 42 characters per line. 56mm
            // is also what PaperWidthSelectedIndex 0 maps to in the receipt selection handlers.
            this.BillRepList = this.prnModelBus.GetSpecPrinRepList(1, this.ModelRepType, CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter56mm], 42, this.tmpRepVal1Dto, this.tmpRepVal2Dto, this.tmpRepVal3Dto, this.tmpRepVal4Dto);
            // First label template load: tab 14, mode 2, 15x15 label size, with the same
            // 42-character width and the same sample data.
            this.LabelBillRepList = this.prnModelBus.GetSpecPrinRepList(14, this.LabelModelRepType, CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter15mm15mm], 42, this.tmpRepVal1Dto, this.tmpRepVal2Dto, this.tmpRepVal3Dto, this.tmpRepVal4Dto);
            // Loads page 1 of the log. Because the page index is 1, the footer's RowCount and
            // PageCount are filled here too.
            this.LodingPrintTaskList(1);
        }

        #region Functions

        /// <summary>
        /// Sets stopflag to "0" on CurrPrinter and saves it through ModiprintSet. A message reports
        /// success or the API's error text. BaseClose runs whatever the outcome, including when no
        /// printer is selected.
        /// </summary>
        private void ActionStopPrinterCommand()
        {
            if (this.CurrPrinter != null)
            {
                // The flag is changed on the object the UI is bound to before the save. If the
                // save fails, the in-memory value stays "0".
                this.CurrPrinter.stopflag = "0";

                // The two boolean arguments are the same ones the start path passes to this call.
                var br = this.apiPrintBusiness.ModiprintSet(this.CurrPrinter, true, false);
                if (br.Success)
                {
                    CMessageBox.ShowOK(CStrings.OperSucessfully, string.Empty, 3);
                }
                else
                {
                    CMessageBox.Show(CStrings.OperFailure + br.Message, 3, string.Empty);
                }
            }
            else
            {
                CMessageBox.Show(CStrings.NotSelectedPrinter, 3, string.Empty);
            }

            BaseClose();
        }

        /// <summary>
        /// 启动打印机
        /// </summary>
        private void ActionStartPrinterCommand(object a)
        {
            // Flag 1 means the receipt printer tab, where widths map to pcwidth; flag 2 means the
            // label tab, where width and height map to labelwidth.
            var printerPrintFlag = 1;
            if (this.LeftTabPrinterSelectedIndex == 0)
            {
                printerPrintFlag = 1;
            }
            else
            {
                printerPrintFlag = 2;
            }

            // A parameter that is a printer tile becomes the current printer. Otherwise the
            // command works on CurrPrinter as it was.
            Printer_SignDto treesingle = a as Printer_SignDto;
            if (treesingle != null)
            {
                this.CurrPrinter = treesingle;
            }

            if (this.CurrPrinter != null)
            {
                // Translates printflag into the pcprintflag code stored with the printer. For
                // example, printflag "2" becomes "4" and "7" becomes "2". Values outside "1" to
                // "7" leave pcprintflag unchanged.
                switch (this.CurrPrinter.printflag)
                {
                    case "1":
                        this.CurrPrinter.pcprintflag = "1";
                        break;
                    case "2":
                        this.CurrPrinter.pcprintflag = "4";
                        break;
                    case "3":
                        this.CurrPrinter.pcprintflag = "5";
                        break;
                    case "4":
                        this.CurrPrinter.pcprintflag = "3";
                        break;
                    case "5":
                        this.CurrPrinter.pcprintflag = "7";
                        break;
                    case "6":
                        this.CurrPrinter.pcprintflag = "6";
                        break;
                    case "7":
                        this.CurrPrinter.pcprintflag = "2";
                        break;
                }

                if (printerPrintFlag == 1)
                {
                    // Receipt widths map to pcwidth: "58" gives "59", "76" stays "76", "80" gives
                    // "82", and any other value, including null, gives "116".
                    switch (this.CurrPrinter.width)
                    {
                        case "58":
                            this.CurrPrinter.pcwidth = "59";
                            break;
                        case "76":
                            this.CurrPrinter.pcwidth = "76";
                            break;
                        case "80":
                            this.CurrPrinter.pcwidth = "82";
                            break;
                        default:
                            this.CurrPrinter.pcwidth = "116";
                            break;
                    }
                }
                else
                {
                    // Labels start at code "0". Each matching width/height pair then overwrites
                    // it. For example, width "30" with height "20" gives "2". A pair that matches
                    // none of the checks stays "0", the same code as 15x15.
                    this.CurrPrinter.labelwidth = "0";
                    if (this.CurrPrinter.width == "15" && this.CurrPrinter.height == "15")
                    {
                        this.CurrPrinter.labelwidth = "0";
                    }

                    if (this.CurrPrinter.width == "25" && this.CurrPrinter.height == "16")
                    {
                        this.CurrPrinter.labelwidth = "1";
                    }

                    if (this.CurrPrinter.width == "30" && this.CurrPrinter.height == "20")
                    {
                        this.CurrPrinter.labelwidth = "2";
                    }

                    if (this.CurrPrinter.width == "100" && this.CurrPrinter.height == "80")
                    {
                        this.CurrPrinter.labelwidth = "3";
                    }

                    if (this.CurrPrinter.width == "12" && this.CurrPrinter.height == "8")
                    {
                        this.CurrPrinter.labelwidth = "4";
                    }
                }

                // The flag toggles. "0" or empty becomes "1", and any other value becomes "0". The
                // button caption after the save depends on both the new flag and whether the save
                // succeeded.
                if (this.CurrPrinter.stopflag == "0" || string.IsNullOrEmpty(this.CurrPrinter.stopflag))
                {
                    // Stopflag "1" is saved here, and on success the caption becomes Start.
                    // ActionSelectPrintCommand also shows Start for stopflag "1".
                    this.CurrPrinter.stopflag = "1";
                    var br = this.apiPrintBusiness.ModiprintSet(this.CurrPrinter, true, false);
                    if (br.Success)
                    {
                        CMessageBox.ShowOK(CStrings.OperSucessfully, string.Empty, 3);
                        this.StartAndStopText = CStrings.Start;
                    }
                    else
                    {
                        CMessageBox.Show(CStrings.OperFailure + br.Message, 3, string.Empty);
                        this.StartAndStopText = CStrings.BtnStopPrinter;
                    }
                }
                else
                {
                    // Stopflag "0" is saved here, and on success the caption becomes
                    // BtnStopPrinter, the same caption selection gives any flag other than "1".
                    this.CurrPrinter.stopflag = "0";
                    var br = this.apiPrintBusiness.ModiprintSet(this.CurrPrinter, true, false);
                    if (br.Success)
                    {
                        CMessageBox.ShowOK(CStrings.OperSucessfully, string.Empty, 3);
                        this.StartAndStopText = CStrings.BtnStopPrinter;
                    }
                    else
                    {
                        CMessageBox.Show(CStrings.OperFailure + br.Message, 3, string.Empty);
                        this.StartAndStopText = CStrings.Start;
                    }
                }
            }
            else
            {
                CMessageBox.Show(CStrings.NotSelectedPrinter, 3, string.Empty);
            }

            // Runs after every branch, including the one for no selected printer.
            BaseClose();
        }

        /// <summary>
        /// 删除打印机
        /// </summary>
        private void ActionDelPrinterCommand(object a)
        {
            // The clicked tile, when there is one, becomes CurrPrinter before the confirmation
            // prompt, so the prompt and the delete act on the same printer.
            Printer_SignDto treesingle = a as Printer_SignDto;
            if (treesingle != null)
            {
                this.CurrPrinter = treesingle;
            }

            if (this.CurrPrinter != null)
            {
                // Nothing is deleted unless the prompt returns OK. Cancelling still reaches
                // BaseClose below.
                if (CMessageBox.Show(CStrings.DelConfirmation, CStrings.Tips, CMessageBoxButton.OKCancel) == CMessageBoxResult.OK)
                {
                    var br = this.apiPrintBusiness.DelprintSet(this.CurrPrinter);
                    if (br.Success)
                    {
                        // On success the lists are reloaded before the success message, so the
                        // deleted tile is gone when the user sees the message.
                        this.LodingDataAsync(false);
                        CMessageBox.ShowOK(CStrings.Successfu, string.Empty, 3);
                    }
                    else
                    {
                        CMessageBox.Show(CStrings.OperFailure + br.Message, 3, string.Empty);
                    }
                }
            }
            else
            {
                CMessageBox.Show(CStrings.NotChoiced, 3, string.Empty);
            }

            BaseClose();
        }
        /// <summary>
        /// 异步加载数据
        /// </summary>
        private void LodingDataAsync(bool refreshCache = false)
        {
            // The wait dialog shows CStrings.LoadingWait while LoadingData runs as the DoWork
            // handler of the dialog's worker.
            var busLoadingWait = new BusLoadingWait(CStrings.LoadingWait);

            busLoadingWait.BWAsyn.DoWork += (s, e) =>
            {
                // refreshCache is passed through to LoadingData.
                this.LoadingData(refreshCache);
            };
            // The worker is started before ShowDialog, so the load begins while the dialog is
            // coming up.
            busLoadingWait.RunBWAsyn();
            busLoadingWait.ShowDialog();
        }

        /// <summary>
        /// 加载打印机配置（用户本地保存，添加时更新数据库，用本机IP地址结合后台进行查询）
        /// </summary>
        private void LoadingData(bool refreshCache = false)
        {
            // Each reload first replaces all five bound collections with new empty ones. Tiles
            // from the previous load are dropped even if a query below fails, and the new ones are
            // filled later on the dispatcher.
            this.BindPrinterList = new ObservableCollection<Printer_SignDto>();
            this.BindLabelPrinterList = new ObservableCollection<Printer_SignDto>();
            this.BindPrintSignList = new ObservableCollection<Print_SignDto>();
            this.BindPayPrintSignList = new ObservableCollection<Print_SignDto>();
            this.BindLabelPrintSignList = new ObservableCollection<Print_SignDto>();
            // Local holders for the three channel queries. They stay empty when a query fails, so
            // the matching list then shows only its add tile.
            ObservableCollection<Print_SignDto> printSignAndKitchenSetList = new ObservableCollection<Print_SignDto>();
            ObservableCollection<Print_SignDto> printPaySignList = new ObservableCollection<Print_SignDto>();
            ObservableCollection<Print_SignDto> printLabelSignList = new ObservableCollection<Print_SignDto>();//标签打印通道数据集合

            //打印机本地下拉框数据
            this.SelectPrinterList = this.prnModelBus.GetAllLocalPrinterList();
            this.SelectBillTypeList = this.prnModelBus.GetBillTypeList();

            // Reset to empty lists, so a failed printer query leaves an empty list rather than the
            // previous one.
            this.PrinterList = new ObservableCollection<Printer_SignDto>();
            this.LabelPrinterList = new ObservableCollection<Printer_SignDto>();

            // Request DTO whose opertype selects which channel list kitchengetList returns. A
            // fresh DTO is built for each of the three queries.
            var reqDto = new kitchengetListDto();

            // The three tables are synced before any list query below runs.
            this.ids.SynTableData<t_printer_kitchen_set>(TableNames.t_kitchen_set);
            this.ids.SynTableData<t_cloudprinter_set>(TableNames.t_cloudprinter_set);
            this.ids.SynTableData<t_mp_store_type>(TableNames.t_mp_store_type);

            //打印机列表数据查询绑定
            var br = this.apiPrintBusiness.PrintGetList();
            // Data is cast directly to ObservableCollection<Printer_SignDto>. This cast is outside
            // the try block, so data of any other type throws out of LoadingData.
            if (br.Success && br.Data != null)
            {
                this.PrinterList = (ObservableCollection<Printer_SignDto>)br.Data;
            }

            br = this.apiPrintBusiness.PrintLabelGetList();
            if (br.Success && br.Data != null)
            {
                this.LabelPrinterList = (ObservableCollection<Printer_SignDto>)br.Data;
            }

            // opertype "1": its result later fills BindPayPrintSignList.
            reqDto.opertype = "1";

            br = this.apiPrintBusiness.kitchengetList(reqDto);
            if (br.Success && br.Data != null)
            {
                printSignAndKitchenSetList = (ObservableCollection<Print_SignDto>)br.Data;
            }

            reqDto = new kitchengetListDto();
            // opertype "0": its result later fills BindPrintSignList.
            reqDto.opertype = "0";
            br = this.apiPrintBusiness.kitchengetList(reqDto);
            if (br.Success && br.Data != null)
            {
                printPaySignList = (ObservableCollection<Print_SignDto>)br.Data;
            }

            //查询标签打印通道绑定
            reqDto = new kitchengetListDto();
            // opertype "4": its result fills BindLabelPrintSignList.
            reqDto.opertype = "4";
            br = this.apiPrintBusiness.kitchengetList(reqDto);
            if (br.Success && br.Data != null)
            {
                printLabelSignList = (ObservableCollection<Print_SignDto>)br.Data;
            }

            // The tiles are built on the UI dispatcher because ObservableCollections bound to WPF
            // views must be changed on the UI thread. BeginInvoke only queues the work, so
            // LoadingData returns before these lists are filled.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Any exception inside this block stops the remaining filling. Lists built so far
                // stay partly filled, and the lists after the failure point get no add tile. A
                // non-numeric order field passed to Convert.ToInt32 is one such exception.
                try
                {
                    //同步本地打印机列表配置数据
                    int index = 1;
                    if (this.PrinterList != null && this.PrinterList.Count() > 0)
                    {
                        foreach (Printer_SignDto printer in this.PrinterList)
                        {
                            index++;

                            //绑定数据到打印机列表
                            string lineinfo1 = "";
                            // The second line of the tile shows the width with "mm", for example
                            // width "80" gives "分类:80mm".
                            string typeinfo = printer.width + "mm";

                            // The first line of the tile depends on printflag. It shows the driver
                            // name, IP, pono or COM port. Flag "5" and unknown flags leave it
                            // empty.
                            switch (printer.printflag)
                            {
                                case "1":
                                    lineinfo1 = "打印机名称:" + printer.divername;
                                    break;
                                case "7"://网络打印机
                                    lineinfo1 = "IP地址:" + printer.ip;
                                    break;
                                case "4"://显示器
                                    lineinfo1 = "显示器:" + printer.pono;
                                    break;
                                case "2":
                                    lineinfo1 = "虚打标签:" + printer.divername;
                                    break;
                                case "3"://串口打印机
                                    lineinfo1 = "机打端口:" + printer.comno;
                                    break;
                                case "6":
                                    lineinfo1 = "标签端口:" + printer.comno;
                                    break;
                            }

                            printer.lineinfo1 = lineinfo1;
                            printer.lineinfo2 = "分类:" + typeinfo;
                            printer.PrinterListVisibility = System.Windows.Visibility.Visible;
                            printer.PrinterListAddVisibility = System.Windows.Visibility.Collapsed;
                            // Only printers for this machine, or with no machno, get a tile. Rows
                            // for other machines stay in PrinterList but are not shown.
                            if (printer.machno == CommBusiness.MachNo || string.IsNullOrWhiteSpace(printer.machno))
                            {
                                this.BindPrinterList.Add(printer);
                            }
                        }
                    }

                    //绑定加载打印机添加图表
                    Printer_SignDto pp = new Printer_SignDto();
                    // Trailing placeholder. Its hidden list part and visible add part make it the
                    // "add printer" tile, and it is added after all real printers so it comes
                    // last.
                    pp.PrinterListVisibility = System.Windows.Visibility.Collapsed;
                    pp.PrinterListAddVisibility = System.Windows.Visibility.Visible;
                    this.BindPrinterList.Add(pp);

                    //同步本地标签打印机列表配置数据
                    if (this.LabelPrinterList != null && this.LabelPrinterList.Count() > 0)
                    {
                        foreach (Printer_SignDto printer in this.LabelPrinterList)
                        {
                            index++;

                            //绑定标签打印机数据到打印机列表
                            string lineinfo1 = "";
                            // Label tiles show width and height together. For example, width "30"
                            // and height "20" give "30mm20mm".
                            string typeinfo = printer.width + "mm" + printer.height + "mm";
                            switch (printer.printflag)
                            {
                                case "1":
                                    lineinfo1 = "打印机名称:" + printer.divername;
                                    break;
                                case "7"://网络打印机
                                    lineinfo1 = "IP地址:" + printer.ip;
                                    break;
                                case "4"://显示器
                                    lineinfo1 = "显示器:" + printer.pono;
                                    break;
                                case "2":
                                    lineinfo1 = "虚打标签:" + printer.divername;
                                    break;
                                case "3"://串口打印机
                                    lineinfo1 = "机打端口:" + printer.comno;
                                    break;
                                case "6":
                                    lineinfo1 = "标签端口:" + printer.comno;
                                    break;
                            }

                            printer.lineinfo1 = lineinfo1;
                            printer.lineinfo2 = "分类:" + typeinfo;
                            printer.PrinterListVisibility = System.Windows.Visibility.Visible;
                            printer.PrinterListAddVisibility = System.Windows.Visibility.Collapsed;

                            // Same machine filter as for receipt printers: rows for this machine
                            // or with a blank machno.
                            if (printer.machno == CommBusiness.MachNo || string.IsNullOrWhiteSpace(printer.machno))
                            {
                                this.BindLabelPrinterList.Add(printer);
                            }
                        }
                    }

                    //绑定加载标签打印机添加图表
                    var qq = new Printer_SignDto();
                    // Add tile for label printers, appended after all label printer tiles.
                    qq.PrinterListVisibility = System.Windows.Visibility.Collapsed;
                    qq.PrinterListAddVisibility = System.Windows.Visibility.Visible;
                    this.BindLabelPrinterList.Add(qq);

                    if (printSignAndKitchenSetList != null && printSignAndKitchenSetList.Count() > 0)
                    {
                        foreach (Print_SignDto printsign in printSignAndKitchenSetList)
                        {
                            //绑定可编辑打印通道数据
                            var a = string.Empty;
                            // Each positive order field adds one "label:value |" part.
                            // Convert.ToInt32 normalises the text, so yjorder "02" with kdorder
                            // "1" gives "出品顺序:2 | 开单顺序:1 | ". Zero, negative or blank fields are
                            // skipped.
                            if (!string.IsNullOrWhiteSpace(printsign.yjorder) && Convert.ToInt32(printsign.yjorder) > 0)
                            {
                                a = a + "出品顺序:" + Convert.ToInt32(printsign.yjorder).ToString() + " | ";
                            }

                            if (!string.IsNullOrWhiteSpace(printsign.jzorder) && Convert.ToInt32(printsign.jzorder) > 0)
                            {
                                a = a + "今至顺序:" + Convert.ToInt32(printsign.jzorder).ToString() + " | ";
                            }

                            if (!string.IsNullOrWhiteSpace(printsign.kdorder) && Convert.ToInt32(printsign.kdorder) > 0)
                            {
                                a = a + "开单顺序:" + Convert.ToInt32(printsign.kdorder).ToString() + " | ";
                            }

                            if (!string.IsNullOrWhiteSpace(printsign.ydaorder) && Convert.ToInt32(printsign.ydaorder) > 0)
                            {
                                a = a + "印打顺序:" + Convert.ToInt32(printsign.ydaorder).ToString() + " | ";
                            }

                            if (!string.IsNullOrWhiteSpace(printsign.czorder) && Convert.ToInt32(printsign.czorder) > 0)
                            {
                                a = a + "重量顺序:" + Convert.ToInt32(printsign.czorder).ToString() + " | ";
                            }

                            // The first five order fields form line one of the tile.
                            printsign.lineinfo1 = a;

                            // The next five order fields, checked the same way, form line two.
                            var q = string.Empty;
                            if (!string.IsNullOrWhiteSpace(printsign.jborder) && Convert.ToInt32(printsign.jborder) > 0)
                            {
                                q = q + "单据顺序:" + Convert.ToInt32(printsign.jborder).ToString() + " | ";
                            }

                            if (!string.IsNullOrWhiteSpace(printsign.ydorder) && Convert.ToInt32(printsign.ydorder) > 0)
                            {
                                q = q + "印单顺序:" + Convert.ToInt32(printsign.ydorder).ToString() + " | ";
                            }

                            if (!string.IsNullOrWhiteSpace(printsign.jcorder) && Convert.ToInt32(printsign.jcorder) > 0)
                            {
                                q = q + "结单顺序:" + Convert.ToInt32(printsign.jcorder).ToString() + " | ";
                            }

                            if (!string.IsNullOrWhiteSpace(printsign.yajorder) && Convert.ToInt32(printsign.yajorder) > 0)
                            {
                                q = q + "印接顺序:" + Convert.ToInt32(printsign.yajorder).ToString() + " | ";
                            }

                            if (!string.IsNullOrWhiteSpace(printsign.ztorder) && Convert.ToInt32(printsign.ztorder) > 0)
                            {
                                q = q + "暂停顺序:" + Convert.ToInt32(printsign.ztorder).ToString() + " | ";
                            }

                            printsign.lineinfo2 = q;

                            // Real channel tiles show their content and hide the add part; the
                            // placeholder tiles do the reverse.
                            printsign.PrintSignListVisibility = System.Windows.Visibility.Visible;
                            printsign.PrintSignListAddVisibility = System.Windows.Visibility.Collapsed;
                            this.BindPayPrintSignList.Add(printsign);
                        }
                    }

                    //绑定加载支付打印通道添加图表
                    Print_SignDto ss = new Print_SignDto();
                    // Add tile of the pay channel list, placed after the opertype "1" rows.
                    ss.PrintSignListVisibility = System.Windows.Visibility.Collapsed;
                    ss.PrintSignListAddVisibility = System.Windows.Visibility.Visible;
                    this.BindPayPrintSignList.Add(ss);

                    if (printPaySignList != null && printPaySignList.Count() > 0)
                    {
                        foreach (Print_SignDto printsign in printPaySignList)
                        {
                            //绑定可编辑打印通道数据
                            string typeinfo = "打印通道关联打印机:" + printsign.areaname;
                            printsign.lineinfo1 = typeinfo;

                            string labelA = string.Empty;
                            // Same positive-value rule as above, applied to the six order fields
                            // of these channels.
                            if (!string.IsNullOrWhiteSpace(printsign.cporder) && System.Convert.ToInt32(printsign.cporder) > 0)
                            {
                                labelA = labelA + "出品顺序:" + System.Convert.ToInt32(printsign.cporder).ToString() + " | ";
                            }

                            if (!string.IsNullOrWhiteSpace(printsign.tcorder) && System.Convert.ToInt32(printsign.tcorder) > 0)
                            {
                                labelA = labelA + "打标顺序:" + System.Convert.ToInt32(printsign.tcorder).ToString() + " | ";
                            }

                            if (!string.IsNullOrWhiteSpace(printsign.ccorder) && System.Convert.ToInt32(printsign.ccorder) > 0)
                            {
                                labelA = labelA + "打印顺序:" + System.Convert.ToInt32(printsign.ccorder).ToString() + " | ";
                            }

                            if (!string.IsNullOrWhiteSpace(printsign.qcorder) && System.Convert.ToInt32(printsign.qcorder) > 0)
                            {
                                labelA = labelA + "读取顺序:" + System.Convert.ToInt32(printsign.qcorder).ToString() + " | ";
                            }

                            if (!string.IsNullOrWhiteSpace(printsign.gqorder) && System.Convert.ToInt32(printsign.gqorder) > 0)
                            {
                                labelA = labelA + "亘墙顺序:" + System.Convert.ToInt32(printsign.gqorder).ToString() + " | ";
                            }

                            if (!string.IsNullOrWhiteSpace(printsign.ztorder) && System.Convert.ToInt32(printsign.ztorder) > 0)
                            {
                                labelA = labelA + "暂停顺序:" + System.Convert.ToInt32(printsign.ztorder).ToString() + " | ";
                            }

                            printsign.lineinfo2 = labelA;

                            printsign.PrintSignListVisibility = System.Windows.Visibility.Visible;
                            printsign.PrintSignListAddVisibility = System.Windows.Visibility.Collapsed;
                            this.BindPrintSignList.Add(printsign);
                        }
                    }

                    //绑定加载打印通道添加图表
                    Print_SignDto tt = new Print_SignDto();
                    // Add tile of the list filled from opertype "0".
                    tt.PrintSignListVisibility = System.Windows.Visibility.Collapsed;
                    tt.PrintSignListAddVisibility = System.Windows.Visibility.Visible;
                    this.BindPrintSignList.Add(tt);

                    //同步标签打印通道
                    if (printLabelSignList != null && printLabelSignList.Count() > 0)
                    {
                        foreach (Print_SignDto printsign in printLabelSignList)
                        {
                            //绑定可编辑标签打印通道数据
                            string labelB = string.Empty;
                            // Label channels only build line two, from btorder. Their lineinfo1
                            // keeps whatever the API returned.
                            if (!string.IsNullOrWhiteSpace(printsign.btorder) && Convert.ToInt32(printsign.btorder) > 0)
                            {
                                labelB = labelB + "标签顺序:" + Convert.ToInt32(printsign.btorder).ToString() + " | ";
                            }

                            printsign.lineinfo2 = labelB;

                            printsign.PrintSignListVisibility = System.Windows.Visibility.Visible;
                            printsign.PrintSignListAddVisibility = System.Windows.Visibility.Collapsed;
                            this.BindLabelPrintSignList.Add(printsign);
                        }
                    }

                    //绑定加载标签打印通道添加图表
                    Print_SignDto uu = new Print_SignDto();
                    // Add tile of the label channel list.
                    uu.PrintSignListVisibility = System.Windows.Visibility.Collapsed;
                    uu.PrintSignListAddVisibility = System.Windows.Visibility.Visible;
                    this.BindLabelPrintSignList.Add(uu);
                }
                catch (Exception e)
                {
                    // A failure here is only logged. The user sees lists that are empty or only
                    // partly filled.
                    Log4NetService.NotesToFile("打印机配置--刷新配置参数--访问瑜伽接口错误码：" + e.Message);
                }
            }));
        }

        /// <summary>
        /// 上一页操作
        /// </summary>
        private void ActionPrintTaskListPageUpCommand()
        {
            // With no footer there is nothing to page against, so the command does nothing.
            if (this.PrintTaskListFooter == null)
            {
                return;
            }

            // Page 1 is the lower bound. For example, from page 3 this loads page 2, and from page
            // 1 it does nothing.
            if (this.PrintTaskListFooter.CurrentPage > 1)
            {
                this.LodingPrintTaskList(this.PrintTaskListFooter.CurrentPage - 1);
            }
        }

        /// <summary>
        /// 下一页操作
        /// </summary>
        private void ActionPrintTaskListPageDownCommand()
        {
            if (this.PrintTaskListFooter == null)
            {
                return;
            }

            // PageCount is only refreshed when page 1 loads, so moving down uses the count from
            // the last page-1 query.
            if (this.PrintTaskListFooter.CurrentPage < this.PrintTaskListFooter.PageCount)
            {
                this.LodingPrintTaskList(this.PrintTaskListFooter.CurrentPage + 1);
            }
        }

        /// <summary>
        /// 执行查询操作
        /// </summary>
        private void ActionQueryCommand()
        {
            // A new query always restarts at page 1, which also refreshes RowCount and PageCount.
            this.LodingPrintTaskList(1);
        }


        /// <summary>
        /// 打印机操作
        /// </summary>
        private void ActionPrinterOperateCommand(object a)
        {
            // Flag 1 opens the editor for the receipt printer tab, and flag 2 for the label tab.
            var printerPrintFlag = 1;
            if (this.LeftTabPrinterSelectedIndex == 0)
            {
                printerPrintFlag = 1;
            }
            else
            {
                printerPrintFlag = 2;
            }

            Printer_SignDto printer = a as Printer_SignDto;
            if (printer != null)
            {
                this.CurrPrinter = printer;
                // The editor gets the live tile object in Modify mode. The result is compared with
                // false, so any result other than false triggers a reload.
                var wfrom = new PrinterSetNewView(EnumOperateStatus.Modi, this.CurrPrinter, printerPrintFlag).ShowDialog(this.OwnerWindow);
                if (wfrom != false)
                {
                    this.LodingDataAsync(false);
                }
            }
        }

        /// <summary>
        /// 创建打印机操作
        /// </summary>
        private void ActionAddPrinterCommand()
        {
            // The Add dialog uses the same tab-to-flag rule as the modify path.
            var printerPrintFlag = 1;
            if (this.LeftTabPrinterSelectedIndex == 0)
            {
                printerPrintFlag = 1;
            }
            else
            {
                printerPrintFlag = 2;
            }

            //窗口创建
            var wfrom = new PrinterSetNewView(EnumOperateStatus.Add, null, printerPrintFlag).ShowDialog(this.OwnerWindow);
            // The list is reloaded unless the dialog returns false.
            if (wfrom != false)
            {
                this.LodingDataAsync(false);
            }
        }
        /// <summary>
        /// 删除小票打印通道
        /// </summary>
        private void ActionPrintSignDeleteCommand(object a)
        {
            //判断是否为主机操作，只有主机才可以进行打印通道管理
            if (this.LeftTabSignSelectedIndex == 1 && !HostCommBusiness.MainMachFlag())
            {
                // Only the dish/kitchen tab (index 1) needs the main machine. On the pay and label
                // tabs any machine can delete.
                CMessageBox.Show(CStrings.MainMachCanOperate, 3, string.Empty);
                return;
            }

            // The clicked tile becomes CurrPrintSign whatever tab it came from, so a deletion
            // always targets CurrPrintSign.
            Print_SignDto printer = a as Print_SignDto;
            if (printer != null)
            {
                this.CurrPrintSign = printer;
            }

            // Runs after the parameter is applied, so it only fires when there was no parameter
            // and no earlier selection.
            if (this.CurrPrintSign == null)
            {
                CMessageBox.Show(CStrings.NotSelectDeletedPrintChannel, 3, string.Empty);
                return;
            }

            //询问是否执行删除操作
            if (CMessageBox.Show(CStrings.DelPrintChannel, string.Empty, CMessageBoxButton.OKCancel) == CMessageBoxResult.Cancel)
            {
                return;
            }

            // Deletes through kitchendel.
            var br = this.apiPrintBusiness.kitchendel(this.CurrPrintSign);

            if (br.Success)
            {
                this.LodingDataAsync(false);
                CMessageBox.ShowOK(CStrings.Successfu, string.Empty, 15);
                // The success message is given 15 rather than the 3 used elsewhere, and
                // BaseOKClose runs after it.
                this.BaseOKClose();
            }
            else
            {
                CMessageBox.Show(CStrings.OperFailure + br.Message, 3, string.Empty);
            }
        }

        /// <summary>
        /// 添加所有打印系统打印通道，包括小票和标签打印通道
        /// </summary>
        private void ActionAddAllPrintSignCommand()
        {
            // Each channel tab opens its own add dialog. Indexes outside 0 to 2 fall back to the
            // pay channel dialog.
            switch (this.LeftTabSignSelectedIndex)
            {
                case 0:
                    this.ActionAddPayPrintSignCommand();
                    break;
                case 1:
                    this.ActionAddPrintSignCommand();
                    break;
                case 2:
                    this.ActionAddLabelPrintSignCommand();
                    break;
                default:
                    this.ActionAddPayPrintSignCommand();
                    break;
            }
        }

        /// <summary>
        /// 添加小票打印通道
        /// </summary>
        private void ActionAddPrintSignCommand()
        {
            //判断是否为主机操作，只有主机才可以进行打印通道管理
            if (!HostCommBusiness.MainMachFlag())
            {
                // Adding a dish/kitchen channel is refused before any dialog opens when this is
                // not the main machine.
                CMessageBox.Show(CStrings.MainMachCanOperate, 3, string.Empty);
                return;
            }

            //窗口创建
            var wfrom = new DishSetView(EnumOperateStatus.Add, null).ShowDialog(this.OwnerWindow);
            if (wfrom != false)
            {
                this.LodingDataAsync(false);
            }
        }

        /// <summary>
        /// 新增打印通道页面
        /// </summary>
        private void ActionAddPayPrintSignCommand()
        {
            // The pay channel dialog opens in Add mode with no source object. Any result other
            // than false reloads the lists.
            var wfrom = new PayPrintSetView(EnumOperateStatus.Add, null).ShowDialog(this.OwnerWindow);

            if (wfrom != false)
            {
                this.LodingDataAsync(false);
            }
        }

        /// <summary>
        /// 新增标签打印通道页面
        /// </summary>
        private void ActionAddLabelPrintSignCommand()
        {
            // Same as the pay path, but with the label channel dialog.
            var wfrom = new LabelPrintSetView(EnumOperateStatus.Add, null).ShowDialog(this.OwnerWindow);

            if (wfrom != false)
            {
                this.LodingDataAsync(false);
            }
        }

        /// <summary>
        /// 打印通道操作
        /// </summary>
        private void ActionPrintSignOperateCommand(object a)
        {
            //小票和标签打印通道
            Print_SignDto printer = a as Print_SignDto;

            // Each channel tab keeps its own current channel, so editing a pay channel does not
            // disturb the selection on the other tabs.
            switch (this.LeftTabSignSelectedIndex)
            {
                case 0://支付打印通道
                    if (printer != null)
                    {
                        this.CurrPayPrintSign = printer;
                    }

                    // When the parameter is not a channel, the dialog opens in Modify mode with
                    // the previous CurrPayPrintSign, which may be null.
                    var wlfrom = new PayPrintSetView(EnumOperateStatus.Modi, this.CurrPayPrintSign).ShowDialog(this.OwnerWindow);
                    if (wlfrom != false)
                    {
                        this.LodingDataAsync(false);
                    }

                    break;

                case 1://点餐and厨房档口
                    //判断是否为主机操作，只有主机才可以进行打印通道管理
                    if (!HostCommBusiness.MainMachFlag())
                    {
                        CMessageBox.Show(CStrings.MainMachCanOperate, 3, string.Empty);
                        // The check runs before CurrPrintSign is updated, so a refused edit leaves
                        // the previous selection in place.
                        return;
                    }

                    if (printer != null)
                    {
                        this.CurrPrintSign = printer;
                    }

                    // Dish/kitchen channels are edited in DishSetView. The other tabs use their
                    // own views.
                    var wfrom = new DishSetView(EnumOperateStatus.Modi, this.CurrPrintSign).ShowDialog(this.OwnerWindow);
                    if (wfrom != false)
                    {
                        this.LodingDataAsync(false);
                    }

                    break;

                case 2://标签打印通道
                    if (printer != null)
                    {
                        this.CurrLabelPrintSign = printer;
                    }

                    // Label channels are edited in LabelPrintSetView with CurrLabelPrintSign. Any
                    // other tab index opens no dialog.
                    var labelfrom = new LabelPrintSetView(EnumOperateStatus.Modi, this.CurrLabelPrintSign).ShowDialog(this.OwnerWindow);
                    if (labelfrom != false)
                    {
                        this.LodingDataAsync(false);
                    }

                    break;
            }
        }

        /// <summary>
        /// 重写重置功能,清除查询结果
        /// </summary>
        private void ActionResetCommand()
        {
            // Clears only the displayed rows. OrgprintTaskDtoList, the footer counts and the
            // filters stay, so the next query or page command brings rows back.
            this.printTaskDtoList.Clear();
        }

        /// <summary>
        /// 补打流水
        /// </summary>
        private void ActionReprintCommand()
        {
            // Reprinting needs a selected log row. Without one, a message is shown and nothing is
            // queried.
            if (this.CurrprintTaskDto == null)
            {
                CMessageBox.Show(CStrings.NotSelectDeletedPrintTask, 3, string.Empty);
                return;
            }

            //询问是否执行补打操作
            if (CMessageBox.Show(CStrings.PrintTaskConfirmation, CStrings.Tips, CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }

            // Fetches every log row sharing the selected row's masteronlyid for the current store
            // SID, so the reprint covers the whole merged entry, not just the displayed row.
            var list = this.prnModelBus.GetPrintLogListByMasterOnlyID(CommBusiness.GetSID(), this.CurrprintTaskDto.masteronlyid);

            //重新渲染打印通包 dishid
            var pp = new t_printer_kitchen_setDto();
            // Reloaded on every reprint, so a change to the kitchen settings takes effect without
            // reopening the screen.
            this.printerKitchenSetList = this.prnModelBus.GetPrinterKitchenList();
            // Default characters per line. It is overwritten by the width switch before use
            // whenever a kitchen set is found.
            int fontWidth = 42;
            // When the kitchen list is null, the method ends without a message or a print.
            if (this.printerKitchenSetList != null)
            {
                // The printer is found through the dishid of the selected row. Without a matching
                // kitchen set, the NoPrinterSettings message is shown instead.
                if (this.printerKitchenSetList.FirstOrDefault(p => p.dishid == this.CurrprintTaskDto.dishid) != null)
                {
                    pp = this.printerKitchenSetList.FirstOrDefault(p => p.dishid == this.CurrprintTaskDto.dishid);

                    PrinterParam printParam = new PrinterParam();//打印参数
                    PrnSendModel prnSendModel = new PrnSendModel();

                    // Paper width in mm maps to characters per line: 58 gives 32, 76 gives 40 and
                    // 80 gives 42. Any other width, for example 110, gets the narrow 32.
                    switch (pp.width)
                    {
                        case 58:
                            fontWidth = 32;
                            break;
                        case 76:
                            fontWidth = 40;
                            break;
                        case 80:
                            fontWidth = 42;
                            break;
                        default:
                            fontWidth = 32;
                            break;
                    }

                    // printflag chooses the port type and port settings. Any flag not listed
                    // leaves printParam at its defaults, apart from the name, width and baud set
                    // just below.
                    switch (pp.printflag)
                    {
                        case 1:
                            printParam.PrnPortType = "LPT1";
                            printParam.PrnDrvByUSB = "0";
                            break;
                        case 2:
                            printParam.PrnPortType = "NET";
                            printParam.PrnDrvByUSB = "1";
                            break;
                        case 3://串口打印机
                            printParam.PrnPortType = "COMPORT";
                            // Serial printers take their port straight from comno.
                            printParam.PrnPort = pp.comno;//COM7、COM1，数据库字段连接为com4
                            printParam.PrnDrvByUSB = "0";
                            break;
                        case 6:
                            printParam.PrnPortType = "NET";
                            printParam.PrnPort = "9100";
                            printParam.PrnDrvByUSB = "0";
                            break;
                        case 7:
                            printParam.PrnPortType = "LOCAL_KX";
                            // Flag 7 sends to the printer's IP address, with port value "8" and
                            // port type LOCAL_KX.
                            printParam.PrnIPAddress = pp.ip;
                            printParam.PrnPort = "8";
                            printParam.PrnDrvByUSB = "0";
                            break;
                    }

                    // Name, line width and baud are set for every printflag after the switch.
                    printParam.PrnName = pp.divername;
                    printParam.PrnWordWidth = fontWidth.ToString();
                    printParam.PrnBaud = pp.baudname;
                    // A reprint produces one copy.
                    prnSendModel.PrnTicketNums = 1;

                    // Nothing is printed when the master id returns no log rows. No message is
                    // shown in that case.
                    if (list != null && list.Count() > 0)
                    {

                        print_send_infoDto send_Dto = new print_send_infoDto();
                        send_Dto.PrintLogList = new List<t_print_logDto>();
                        send_Dto.PrintLogList = list;
                        send_Dto.Printer = pp;
                        send_Dto.PrnTicketInfoList = new List<PrnTicketInfo>();

                        // The ticket content is built from all fetched rows at the kitchen set's
                        // width, with the port settings above.
                        send_Dto.PrnTicketInfoList = this.printService.MakeCDDTicket(list, pp.width, pp, printParam);
                        // ReturnDishPrintFlag is set to "1" just before PrintHandle is called.
                        CommBusiness.ReturnDishPrintFlag = "1";
                        // The product change flag of the first fetched row is passed to
                        // PrintHandle for the whole batch.
                        this.printService.PrintHandle(send_Dto.PrnTicketInfoList, send_Dto.Printer, send_Dto.PrintLogList[0].prodchgflag, 1, 0, 1);
                    }
                }
                else
                {
                    CMessageBox.Show(CStrings.NoPrinterSettings, 3, string.Empty);
                }
            }
        }

        /// <summary>
        /// 加载打印任务列表
        /// </summary>
        /// <param name="pageIndex">页码</param>
        private void LodingPrintTaskList(int pageIndex)
        {
            // The "0" entries of the two filter dropdowns mean "all" and are sent as empty
            // strings.
            var printpono = string.Empty;
            var billType = string.Empty;
            if (this.SelectPrintpono == "0")
            {
                printpono = string.Empty;
            }
            else
            {
                printpono = this.SelectPrintpono;
            }

            if (this.SelectBillType == "0")
            {
                billType = string.Empty;
            }
            else
            {
                billType = this.SelectBillType;
            }

            // Cleared before the query so a failed or empty result leaves an empty grid rather
            // than the previous page.
            this.printTaskDtoList.Clear();
            // Requests 15 rows of the given page using the search text and both filters.
            var br = this.prnModelBus.GetBindPrintLogList(this.InputCode, printpono, billType, 15, pageIndex);
            // The page number is recorded before the result is checked, so a null result still
            // moves CurrentPage to the requested page.
            this.PrintTaskListFooter.CurrentPage = pageIndex;
            var arrayData = br.ArrayData;
            // A null ArrayData ends the load with an empty grid and unchanged counts.
            if (arrayData == null)
            {
                return;
            }

            // Slot 2 holds the page's rows. Slot 0 holds the row count and slot 1 the page count.
            if (arrayData[2] != null)
            {
                this.OrgprintTaskDtoList = (ObservableCollection<t_print_logDto>)arrayData[2];
                if (this.OrgprintTaskDtoList != null && this.OrgprintTaskDtoList.Count() > 0)
                {
                    foreach (var task in this.OrgprintTaskDtoList)
                    {
                        // Only the first row of each masteronlyid is shown. For example, a page
                        // holding three rows for one master and two for another displays two rows.
                        // The merge only applies within one page.
                        if (this.printTaskDtoList.Where(p => p.masteronlyid == task.masteronlyid).Count() <= 0)
                        {
                            this.printTaskDtoList.Add(task);
                        }
                    }
                }
            }

            // The counts are only read on page 1. Paging keeps the counts of the last page-1 query
            // even if the data has changed since.
            if (pageIndex == 1)
            {
                this.PrintTaskListFooter.RowCount = 0;
                if (arrayData[0] != null)
                {
                    this.PrintTaskListFooter.RowCount = Convert.ToInt32(arrayData[0]);
                }

                this.PrintTaskListFooter.PageCount = 0;
                if (arrayData[1] != null)
                {
                    this.PrintTaskListFooter.PageCount = Convert.ToInt32(arrayData[1]);
                }
            }
        }

        /// <summary>
        /// 保存参数
        /// </summary>
        private void ActionSaveParamCommand()
        {
            // The print parameters are saved as the settings screen saves its own: each property
            // that holds a value becomes one row, filed in the print group.
            List<t_bi_parameter> list = new List<t_bi_parameter>();
            // Each public property of sysPrnParam is read by reflection. Adding a property to that
            // class adds a saved parameter with no change here.
            foreach (var param in CommBusiness.sysPrnParam.GetType().GetProperties())
            {
                var value = param.GetValue(CommBusiness.sysPrnParam, null);
                // A property whose value is null produces no row, so it is not sent to
                // UpdatePrnParameter.
                if (value != null)
                {
                    // Each row stores the property name as the key and value.ToString() as the
                    // value, together with the current store SID and SPID.
                    list.Add(new t_bi_parameter(CommBusiness.GetSID(), CommBusiness.GetSPID(), param.Name, value.ToString(), Constants.SYS_PRNPARAM));
                }
            }
            // All rows are sent in one call. Any exception it throws is not caught here.
            new ParamBusiness().UpdatePrnParameter(list);
            CMessageBox.Show("参数已保存", 3, string.Empty);
        }

        /// <summary>
        /// 选中打印通道
        /// </summary>
        private void ActionSelectPrintCommand(object a)
        {
            // Only a printer tile changes the selection. Any other parameter leaves CurrPrinter
            // and the caption as they were.
            Printer_SignDto printer = a as Printer_SignDto;
            if (printer != null)
            {
                this.CurrPrinter = printer;
                // The start/stop button offers what the chosen printer's state allows.
                this.StartAndStopText = printer.stopflag == "1" ? CStrings.Start : CStrings.BtnStopPrinter;
            }
        }

        /// <summary>
        /// 选中打印通道
        /// </summary>
        private void ActionSelectedPrintSignCommand(object a)
        {
            // A parameter that is not a Print_SignDto is ignored, and no current channel changes.
            Print_SignDto sign = a as Print_SignDto;
            if (sign == null)
            {
                return;
            }
            // The sign becomes the current one of the tab it is listed on.
            switch (this.LeftTabSignSelectedIndex)
            {
                // Channel tab indexes other than 0, 1 and 2 leave all three current channels
                // unchanged.
                case 0:
                    this.CurrPayPrintSign = sign;
                    break;
                case 1:
                    this.CurrPrintSign = sign;
                    break;
                case 2:
                    this.CurrLabelPrintSign = sign;
                    break;
            }
        }

        /// <summary>
        /// 选中模版
        /// </summary>
        /// <param name="a"></param>
        private void ActionSelectedBillRepCommand(object a)
        {
            // A null parameter keeps the previous SelectBillRep.
            if (a != null)
            {
                // A direct cast, so a parameter of any other type throws InvalidCastException.
                PrintRepListDto Tree = (PrintRepListDto)a;
                this.SelectBillRep = Tree;
            }
        }

        /// <summary>
        /// 进入模版设计系统
        /// </summary>
        private void ActionRepModelManageCommand()
        {
            // The top tab is switched to index 5 before the browser opens.
            this.TopTabSelectedIndex = 5;

            //使用默认浏览器
            string url = Constants.SERVER_DOMAIN_NAME;
            // A configured ServerDesignerUrl overrides SERVER_DOMAIN_NAME. Only the part before
            // the first "/api" is kept as the designer base.
            string serverUrl = System.Configuration.ConfigurationManager.AppSettings["ServerDesignerUrl"];
            if (!string.IsNullOrWhiteSpace(serverUrl))
            {
                // The configured value must contain "/api". Without it, IndexOf returns -1 and
                // Substring throws, and this method does not catch that.
                int index = serverUrl.IndexOf("/api");
                url = serverUrl.Substring(0, index);
            }

            // The store account and the current operator's code and password become the StoreCode,
            // OperCode and OperPwd query values of the designer URL.
            string storeCode = CommBusiness.systemParam.StoreInfo.account;
            string operCode = CommBusiness.systemParam.SysUserModel.code;
            string operPwd = CommBusiness.systemParam.SysUserModel.pwd;
            string designerDomain = url;
            // The list page is opened with no template parameters. The edit path adds type, id,
            // print type, size and code.
            url = string.Format("{0}/PrintRepDesigner/RepModels/LoadPrintRepModel.aspx?StoreCode={1}&OperCode={2}&OperPwd={3}", url, storeCode, operCode, operPwd);

            // The full URL is put on the clipboard before the browser starts, so it can be pasted
            // if the browser does not open.
            this.CopyToClipboard(url);
            Log4NetService.NotesToFile("设计器地址:" + designerDomain);
            // On .NET Framework, Process.Start with a URL hands it to the shell, which opens it in
            // the default browser.
            Process.Start(url);
            CMessageBox.ShowRepManage("模版设计器已在浏览器中打开", CStrings.Tips);
            try
            {
                // The delegate call is wrapped in try/catch. When RepModelMinWindowState is unset
                // or throws, the error is only logged.
                MsgBusiness.RepModelMinWindowState.Invoke(null);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("最小化主窗口异常:" + ex.Message);
            }
        }

        /// <summary>
        /// 关闭模版预览窗口
        /// </summary>
        /// <param name="a"></param>
        private void ActionCloseRepPreviewCommand(object a)
        {
            // Hides the preview popup. PreviewBillRep keeps its value for the next preview.
            this.bShowpopRep = false;
        }

        /// <summary>
        /// 编辑模版打印窗口
        /// </summary>
        /// <param name="a"></param>
        private void ActionBillRepEditCommand(object a)
        {
            // The placeholder object is replaced by the cast parameter. A null parameter returns
            // after the prompt, so the placeholder is never used.
            PrintRepListDto tree = new PrintRepListDto();
            if (a != null)
            {
                tree = (PrintRepListDto)a;
            }
            else
            {
                CMessageBox.Show("请选择需要编辑的模版样式", 3, string.Empty);
                return;
            }

            // The designer base URL is worked out as in ActionRepModelManageCommand, with the same
            // "/api" requirement.
            string url = Constants.SERVER_DOMAIN_NAME;
            string serverUrl = System.Configuration.ConfigurationManager.AppSettings["ServerDesignerUrl"];
            if (!string.IsNullOrWhiteSpace(serverUrl))
            {
                int index = serverUrl.IndexOf("/api");
                url = serverUrl.Substring(0, index);
            }

            string StoreCode = CommBusiness.systemParam.StoreInfo.account;
            string Opercode = CommBusiness.systemParam.SysUserModel.code;
            string OperPwd = CommBusiness.systemParam.SysUserModel.pwd;
            string designerDomain = url;

            // Type 14 templates get an extra isselect=1 parameter. Every other type gets the same
            // URL without it.
            if (tree.repmodel.type == 14)
            { url = string.Format("{0}/PrintRepDesigner/RepModels/LoadPrintRepModel.aspx?StoreCode={1}&OperCode={2}&OperPwd={3}&Ptype={4}&Rid={5}&Printtype={6}&Printsize={7}&repcode={8}&isselect=1", url, StoreCode, Opercode, OperPwd, tree.repmodel.type, tree.repmodel.id, tree.repmodel.printtype, tree.repmodel.printsize, tree.repmodel.code); }
            else
            { url = string.Format("{0}/PrintRepDesigner/RepModels/LoadPrintRepModel.aspx?StoreCode={1}&OperCode={2}&OperPwd={3}&Ptype={4}&Rid={5}&Printtype={6}&Printsize={7}&repcode={8}", url, StoreCode, Opercode, OperPwd, tree.repmodel.type, tree.repmodel.id, tree.repmodel.printtype, tree.repmodel.printsize, tree.repmodel.code); }

            // The same sequence as for the designer: copy, log the base address, open the browser,
            // show the notice, then minimise the main window.
            this.CopyToClipboard(url);
            Log4NetService.NotesToFile("设计器地址:" + designerDomain);//记录地址
            Process.Start(url);//弹出浏览器窗口
            CMessageBox.ShowRepManage(CStrings.EditAPrintTemplateAndPreview, CStrings.Tips);
            try
            {
                MsgBusiness.RepModelMinWindowState.Invoke(null);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("最小化主窗口异常:" + ex.Message);
            }
        }

        /// <summary>
        /// 模版下拉从选操作
        /// </summary>
        /// <param name="obj"></param>
        public void ActionRepSelectionChangedCommand(object obj)
        {
            // Maps the receipt paper index to a size key from systemParam.RepsPaperList. For
            // example, index 2 selects the 80mm entry, and out-of-range indexes select 56mm.
            var repsizeType = string.Empty;
            switch (this.PaperWidthSelectedIndex)
            {
                case 0:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter56mm];
                    break;
                case 1:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter76mm];
                    break;
                case 2:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter80mm];
                    break;
                case 3:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepAllGoodsTicket];
                    break;
                default:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter56mm];
                    break;
            }

            // The list is rendered again for the current tab and mode with the shared sample data.
            // The width argument stays 42 whatever paper size was chosen.
            this.BillRepList = this.prnModelBus.GetSpecPrinRepList(this.RepTabSelectedIndex, this.ModelRepType, repsizeType, 42, this.tmpRepVal1Dto, this.tmpRepVal2Dto, this.tmpRepVal3Dto, this.tmpRepVal4Dto);
        }

        /// <summary>
        /// 标签模版下拉从选操作
        /// </summary>
        /// <param name="obj"></param>
        public void ActionLabelRepSelectionChangedCommand(object obj)
        {
            // Maps the label size index to a size key. For example, index 3 selects the 40x30
            // entry, and indexes outside 0 to 4 select 15x15.
            var repsizeType = string.Empty;
            switch (this.LabelPaperWidthSelectedIndex)
            {
                case 0:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter20mm10mm];// "20mm*10mm";
                    break;
                case 1:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter25mm25mm];// "25mm*25mm";
                    break;
                case 2:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter30mm15mm];// "30mm*15mm";
                    break;
                case 3:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter40mmto30mm];// "40mm*30mm";
                    break;
                case 4:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter50mm40mm];// "50mm*40mm";
                    break;
                default:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter15mm15mm];// "15mm*15mm";
                    break;
            }

            // Renders the label list again for the label tab and mode with the shared sample data.
            this.LabelBillRepList = this.prnModelBus.GetSpecPrinRepList(this.RepLabelTabSelectedIndex, this.LabelModelRepType, repsizeType, 42, this.tmpRepVal1Dto, this.tmpRepVal2Dto, this.tmpRepVal3Dto, this.tmpRepVal4Dto);
        }

        /// <summary>
        /// 纸张规格选择变化
        /// </summary>
        /// <param name="obj"></param>
        public void ActionRepSizeSelectionChangedCommand(object obj)
        {
            // Same mapping and reload as ActionRepSelectionChangedCommand. It is kept as a
            // separate handler for the size dropdown.
            var repsizeType = string.Empty;
            switch (this.PaperWidthSelectedIndex)
            {
                case 0:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter56mm];
                    break;
                case 1:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter76mm];
                    break;
                case 2:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter80mm];
                    break;
                case 3:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepAllGoodsTicket];
                    break;
                default:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter56mm];
                    break;
            }

            // Reloads the receipt list with the size just chosen and the current mode.
            this.BillRepList = this.prnModelBus.GetSpecPrinRepList(this.RepTabSelectedIndex, this.ModelRepType, repsizeType, 42, this.tmpRepVal1Dto, this.tmpRepVal2Dto, this.tmpRepVal3Dto, this.tmpRepVal4Dto);
        }

        /// <summary>
        /// 标签纸张规格选择变化
        /// </summary>
        /// <param name="obj"></param>
        public void ActionLabelRepSizeSelectionChangedCommand(object obj)
        {
            // Same label mapping as the other two label handlers. Any change to the size table has
            // to be made in all three.
            var repsizeType = string.Empty;
            switch (this.LabelPaperWidthSelectedIndex)
            {
                case 0:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter20mm10mm];// "20mm*10mm";
                    break;
                case 1:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter25mm25mm];// "25mm*25mm";
                    break;
                case 2:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter30mm15mm];// "30mm*15mm";
                    break;
                case 3:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter40mmto30mm];// "40mm*30mm";
                    break;
                case 4:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter50mm40mm];// "50mm*40mm";
                    break;
                default:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter15mm15mm];// "15mm*15mm";
                    break;
            }

            // Reloads the label list with the size just chosen.
            this.LabelBillRepList = this.prnModelBus.GetSpecPrinRepList(this.RepLabelTabSelectedIndex, this.LabelModelRepType, repsizeType, 42, this.tmpRepVal1Dto, this.tmpRepVal2Dto, this.tmpRepVal3Dto, this.tmpRepVal4Dto);
        }

        /// <summary>
        /// 模版类型选择变化
        /// </summary>
        /// <param name="obj"></param>
        public void ActionRepModeTypeSelectionChangedCommand(object obj)
        {
            // Same receipt mapping as the other two receipt handlers. Any change to the size table
            // has to be made in all three.
            var repsizeType = string.Empty;
            switch (this.PaperWidthSelectedIndex)
            {
                case 0:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter56mm];
                    break;
                case 1:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter76mm];
                    break;
                case 2:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter80mm];
                    break;
                case 3:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepAllGoodsTicket];
                    break;

                default:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter56mm];
                    break;
            }

            // Reloads the receipt list with the current ModelRepType.
            this.BillRepList = this.prnModelBus.GetSpecPrinRepList(this.RepTabSelectedIndex, this.ModelRepType, repsizeType, 42, this.tmpRepVal1Dto, this.tmpRepVal2Dto, this.tmpRepVal3Dto, this.tmpRepVal4Dto);
        }

        /// <summary>
        /// 标签模版类型选择变化
        /// </summary>
        /// <param name="obj"></param>
        public void ActionLabelRepModeTypeSelectionChangedCommand(object obj)
        {
            // Same label mapping again, reached when the label mode changes.
            var repsizeType = string.Empty;
            switch (this.LabelPaperWidthSelectedIndex)
            {
                case 0:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter20mm10mm];// "20mm*10mm";
                    break;
                case 1:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter25mm25mm];// "25mm*25mm";
                    break;
                case 2:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter30mm15mm];// "30mm*15mm";
                    break;
                case 3:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter40mmto30mm];// "40mm*30mm";
                    break;
                case 4:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter50mm40mm];// "50mm*40mm";
                    break;

                default:
                    repsizeType = CommBusiness.systemParam.RepsPaperList[(int)PaperWidthType.RepThermalPrinter15mm15mm];// "15mm*15mm";
                    break;
            }

            // Reloads the label list with the current LabelModelRepType.
            this.LabelBillRepList = this.prnModelBus.GetSpecPrinRepList(this.RepLabelTabSelectedIndex, this.LabelModelRepType, repsizeType, 42, this.tmpRepVal1Dto, this.tmpRepVal2Dto, this.tmpRepVal3Dto, this.tmpRepVal4Dto);
        }

        /// <summary>
        /// 模版管理中复制地址操作
        /// </summary>
        /// <param name="text"></param>
        private void CopyToClipboard(string text)
        {
            // Clipboard errors are logged instead of thrown, so a failed copy does not stop the
            // browser from opening.
            try
            {
                DataObject tmpDataObj = new DataObject();
                // With null or empty text the DataObject gets no text, and an empty DataObject is
                // still placed on the clipboard.
                if (tmpDataObj != null && !string.IsNullOrEmpty(text))
                {
                    tmpDataObj.SetText(text);
                }

                // Replaces the clipboard content with the DataObject. If another process holds the
                // clipboard, this can throw, and the catch logs it.
                Clipboard.SetDataObject(tmpDataObj);
            }
            catch (Exception ee)
            {
                SeviceLayer.Log4NetService.NotesToFile("设计器复制地址异常:" + ee.Message);
            }
        }

        /// <summary>
        /// 显示模版预览窗口
        /// </summary>
        /// <param name="a"></param>
        private void ActionBillRepPreviewCommand(object a)
        {
            // A null parameter keeps the previous PreviewBillRep, so the popup can reopen on the
            // last template previewed.
            if (a != null)
            {
                //报表选择列表
                PrintRepListDto tree = (PrintRepListDto)a;
                this.PreviewBillRep = tree;
            }

            // The popup opens even when no template has ever been set.
            this.bShowpopRep = true;
        }

        /// <summary>
        /// 确定模版样式操作
        /// </summary>
        /// <param name="a"></param>
        private void ActionBillRepOperateCommand(object a)
        {
            // The clicked template becomes SelectBillRep before it is applied. A null parameter
            // applies the last selection.
            if (a != null)
            {
                PrintRepListDto tree = (PrintRepListDto)a;
                this.SelectBillRep = tree;
            }

            // Without any selection, only the TheStyleChosea prompt is shown.
            if (this.SelectBillRep != null)
            {
                // Sends the template id, "1", the type, print type and size to the API.
                var br = this.apiPrintBusiness.UpdatePrintStyle(this.SelectBillRep.repmodel.id.ToString(), "1", this.SelectBillRep.repmodel.type.ToString(), this.SelectBillRep.repmodel.printtype, this.SelectBillRep.repmodel.printsize);
                if (br.Success)
                {
                    var dt = string.Empty;
                    // Local use flags and the list are only refreshed when the API returns data. A
                    // successful call without data still shows the success message.
                    if (br.Data != null)
                    {
                        dt = br.Data.ToString();
                        //更新小票模版样式
                        this.prnModelBus.UpdatePrintModelUseFlag(dt, this.SelectBillRep.repmodel.type, this.SelectBillRep.repmodel.printtype, this.SelectBillRep.repmodel.printsize);
                        // The list is reloaded with the applied template's print type as the mode
                        // and its size as the size, not with the dropdown values. Only BillRepList
                        // is reloaded.
                        this.BillRepList = this.prnModelBus.GetSpecPrinRepList(this.RepTabSelectedIndex, this.SelectBillRep.repmodel.printtype, this.SelectBillRep.repmodel.printsize, 42, this.tmpRepVal1Dto, this.tmpRepVal2Dto, this.tmpRepVal3Dto, this.tmpRepVal4Dto);
                    }

                    // Shown after any successful API call, whether or not data came back.
                    CMessageBox.Show(CStrings.OperSucessfully, 3, string.Empty);
                }
                else
                {
                    CMessageBox.Show(CStrings.OperFailure + br.Message, 3, string.Empty);
                }
            }
            else
            {
                // Nothing is sent to the API in this case.
                CMessageBox.Show(CStrings.TheStyleChosea, 3, string.Empty);
            }
        }

        /// <summary>
        /// 模版提示
        /// </summary>
        private void ActionShowTipsCommand(object a)
        {
            // A null parameter returns at once without logging.
            if (a == null)
            {
                return;
            }

            Button btn = null;
            // A parameter that is not a Button is logged and then ignored through the null check
            // below.
            try
            {
                btn = (Button)a;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(CStrings.TipsError + ex.ToString());
            }

            // Buttons without a Tag show no tooltip.
            if (btn == null || btn.Tag == null)
            {
                return;
            }

            // The tag text is matched exactly, with case, against two known captions.
            string tag = btn.Tag.ToString();

            //复制地址
            if (tag.Equals(CStrings.CnTheAddress))
            {
                // The copy-address button shows the "pasted" tooltip. The copy itself happens in
                // the designer and editor handlers.
                CMessageBox.ToopTipShow(btn, CStrings.DesignerPlaceHasBeenPasted);
                return;
            }

            //编辑模版
            if (tag.Equals(CStrings.EditTemplates1))
            {
                // The edit button shows the "browser opened" tooltip. Tags matching neither
                // caption show nothing.
                CMessageBox.ToopTipShow(btn, CStrings.BrowserHasPopup);
                return;
            }
        }

        #endregion

        /// <summary>
        /// 打印机列表
        /// </summary>
        private ObservableCollection<Printer_SignDto> printerList = null;

        /// <summary>
        /// 标签打印机列表
        /// </summary>
        private ObservableCollection<Printer_SignDto> labelPrinterList = null;

        /// <summary>
        /// 小票尺寸
        /// </summary>
        private int paperWidthSelectedIndex = 0;

        /// <summary>
        /// 标签纸张尺寸
        /// </summary>
        private int labelPaperWidthSelectedIndex = 0;

        /// <summary>
        /// 打印机字典
        /// </summary>
        private Dictionary<string, string> selectPrinterList = null;

        /// <summary>
        /// 流水类型
        /// </summary>
        private Dictionary<string, string> selectBillTypeList = null;

        /// <summary>
        /// 打印通道列表
        /// </summary>
        private ObservableCollection<Print_SignDto> printSignList = null;

        /// <summary>
        /// 左边Tab标签索引
        /// </summary>
        private int leftTabSelectedIndex = 0;

        /// <summary>
        /// 打印机标签索引
        /// </summary>
        private int leftTabPrinterSelectedIndex = 0;

        /// <summary>
        /// 左边模版管理Tab标签索引
        /// </summary>
        private int repTabSelectedIndex = 0;

        /// <summary>
        /// 左边小票标签打印Tab标签索引
        /// </summary>
        private int leftTabSignSelectedIndex = 0;

        /// <summary>
        /// 模版管理标签样式Tab标签索引
        /// </summary>
        private int repLabelTabSelectedIndex = 0;

        /// <summary>
        /// 顶部菜单Tab标签索引
        /// </summary>
        private int topTabSelectedIndex = 0;

        /// <summary>
        /// 字符串
        /// </summary>
        private string inputCode = CStrings.AllPrintTask;

        /// <summary>
        /// 模版选择列表
        /// </summary>
        private ObservableCollection<PrintRepListDto> billRepList = new ObservableCollection<PrintRepListDto>();

        /// <summary>
        /// 标签模版选择列表
        /// </summary>
        private ObservableCollection<PrintRepListDto> labelBillRepList = new ObservableCollection<PrintRepListDto>();

        /// <summary>
        /// 选取的选择样式
        /// </summary>
        private PrintRepListDto selectBillRep;

        /// <summary>
        /// 预览的选取的选择样式
        /// </summary>
        private PrintRepListDto previewRepStyleDto;

        /// <summary>
        /// 绑定集合打印机列表
        /// </summary>
        private ObservableCollection<Printer_SignDto> bindPrinterList = null;

        /// <summary>
        /// 绑定标签打印机列表
        /// </summary>
        private ObservableCollection<Printer_SignDto> bindLabelPrinterList = null;

        /// <summary>
        /// 是否显示预览窗口
        /// </summary>
        private bool showpopRep = false;

        /// <summary>
        /// 绑定小票打印通道列表
        /// </summary>
        private ObservableCollection<Print_SignDto> bindPrintSignList = null;

        /// <summary>
        /// 绑定支付单打印通道列表
        /// </summary>
        private ObservableCollection<Print_SignDto> bindPayPrintSignList = null;

        /// <summary>
        /// 绑定标签打印通道列表
        /// </summary>
        private ObservableCollection<Print_SignDto> bindLabelPrintSignList = null;

        /// <summary>
        /// 当前打印机
        /// </summary>
        private Printer_SignDto currPrinter = null;

        /// <summary>
        /// 当前小票打印通道
        /// </summary>
        private Print_SignDto currPrintSign = null;

        /// <summary>
        /// 当前支付单打印通道
        /// </summary>
        private Print_SignDto currPayPrintSign = null;

        /// <summary>
        /// 当前标签打印通道
        /// </summary>
        private Print_SignDto currLabelPrintSign = null;

        /// <summary>
        /// 当前打印任务
        /// </summary>
        private t_print_logDto currprinttaskDto = null;

        /// <summary>
        /// 页块控制台标识
        /// </summary>
        private PageFooterModel pagePrintTaskListfooter = null;
    }
}
