/*
 * Runs the print management screen: it loads receipt printers, label printers and the three kinds
 * of print tag (pay, kitchen/order and label) from the print API, then turns them into display
 * rows on the UI thread. InitDataAsync puts that load on a background worker and is called again
 * after every add, edit or delete, so each change rebuilds all the bound lists. Template previews
 * are rendered from four fixed sample-data objects that the constructor fills in. Every template
 * refresh passes them to GetSpecPrinRepList, together with a tab index, a template type and a
 * paper-size code. The print-log tab pages through past jobs and shows one row per masteronlyid.
 * RePrint resends every log of the chosen group through IPrintService.
 */
using DravaTro.Update;
using DravaTro.View.PrintManage;
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Google.Protobuf;
using Models.DBModels;
using Models.DtoModels;
using Models.PrintModels;
using Models.ReportModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DravaTro.ViewModel.PrintManage
{
    /// <summary>
    ///打印管理主窗口ViewModel
    /// </summary>
    public class PrintManageViewModel : BaseViewModel
    {
        /// <summary>
        /// Server-side printer and tag operations go through this object: list, modify, delete,
        /// kitchen tag list/delete and template style switching. Each view model instance creates
        /// its own business objects rather than receiving them.
        /// </summary>
        ComBusinessLayer.IWebApiBusiness.IApiPrintBusiness IApiPrintBusiness = new WebApiBusiness.ApiPrintBusiness();
        /// <summary>
        /// Local-side helper for template lists, printer and bill-type dropdowns, print-log paging
        /// and the printer-kitchen settings that RePrint uses.
        /// </summary>
        private ComBusinessLayer.IBaseBusiness.IPrnModelBusiness IPrnModelBusiness = new BaseBusiness.PrnModelBusiness();
        /// <summary>
        /// Used only at the start of GetAllPrinter, to sync three local tables before the printer
        /// and tag lists are read.
        /// </summary>
        private ComBusinessLayer.IBaseBusiness.IDataSynBusiness IDataSynBusiness = new BaseBusiness.DataSynBusiness();
        /// <summary>
        /// Kept with the other business objects; no member shown here calls it.
        /// </summary>
        private ComBusinessLayer.IBaseBusiness.IimgBusiness IImgBusiness = new BaseBusiness.ImgBusiness();
        /// <summary>
        /// Builds kitchen tickets from print logs and sends them, for RePrint.
        /// </summary>
        private ComBusinessLayer.IBaseBusiness.IPrintService IPrintService= new BaseBusiness.PrintService();

        #region 单报表内容
        /// <summary>
        /// Sample header values for template previews. These four objects are passed together, in
        /// this order, to every GetSpecPrinRepList call in this class.
        /// </summary>
        t_print_valueoneDto t_Print_Valueone = new t_print_valueoneDto();

        /// <summary>
        /// Sample dish lines for previews; the constructor adds exactly two rows.
        /// </summary>
        List<t_print_valuetwoDto> t_Print_Valuetwo = new List<t_print_valuetwoDto>();
        /// <summary>
        /// Sample totals section for previews.
        /// </summary>
        t_print_valuethreeDto t_Print_Valuethree = new t_print_valuethreeDto();
        /// <summary>
        /// Sample cashier/payment section for previews.
        /// </summary>
        t_print_valuefourDto t_Print_Valuefour = new t_print_valuefourDto();
        #endregion

        /// <summary>
        /// Raw receipt printers as returned by PrintGetList; the view shows BindPrinterList, which
        /// is derived from this list.
        /// </summary>
        private ObservableCollection<Printer_SignDto> _PrinterList;
        /// <summary>
        /// 打印机列表
        /// </summary>
        public ObservableCollection<Printer_SignDto> PrinterList
        {
            get
            {
                return _PrinterList;
            }
            set
            {
                _PrinterList = value;
                RaisePropertyChanged(() => PrinterList);
            }
        }

        /// <summary>
        /// The window opens maximized because of this initial value.
        /// </summary>
        private WindowState _WindowState = WindowState.Maximized;
        public WindowState WindowState
        {
            get
            {
                return _WindowState;
            }
            set
            {
                _WindowState = value;
                RaisePropertyChanged(() => WindowState);
            }
        }
        /// <summary>
        /// Raw label printers from PrintLabelGetList; BindLabelPrinterList is built from it.
        /// </summary>
        private ObservableCollection<Printer_SignDto> _LabelPrinterList;
        /// <summary>
        /// 标签打印机列表
        /// </summary>
        public ObservableCollection<Printer_SignDto> LabelPrinterList
        {
            get
            {
                return _LabelPrinterList;
            }
            set
            {
                _LabelPrinterList = value;
                RaisePropertyChanged(() => LabelPrinterList);
            }
        }
        /// <summary>
        /// Second argument to GetSpecPrinRepList for receipt templates; the constructor sets it to
        /// 1 again before the first load.
        /// </summary>
        private int _ModelRepType = 1;
        /// <summary>
        /// 小票类型
        /// </summary>
        public int ModelRepType
        {
            get
            {
                return _ModelRepType;
            }
            set
            {
                _ModelRepType = value;
                RaisePropertyChanged(() => ModelRepType);
            }
        }
        /// <summary>
        /// Second argument to GetSpecPrinRepList for label templates; the constructor keeps it at
        /// 2.
        /// </summary>
        private int _LabelModelRepType = 2;//标签
        /// <summary>
        /// 标签小票类型
        /// </summary>
        public int LabelModelRepType
        {
            get
            {
                return _LabelModelRepType;
            }
            set
            {
                _LabelModelRepType = value;
                RaisePropertyChanged(() => LabelModelRepType);
            }
        }
        /// <summary>
        /// Receipt paper width selector. In the three receipt refresh handlers, 0 to 3 each pick a
        /// size code and any other value takes the default branch.
        /// </summary>
        private int _PaperWidthSelectedIndex;
        /// <summary>
        /// 小票纸宽选择项
        /// </summary>
        public int PaperWidthSelectedIndex
        {
            get
            {
                return _PaperWidthSelectedIndex;
            }
            set
            {
                _PaperWidthSelectedIndex = value;
                RaisePropertyChanged(() => PaperWidthSelectedIndex);
            }
        }
        /// <summary>
        /// Label paper width selector. Values 0 to 4 each pick a size code in the three label
        /// handlers; any other value takes the default branch.
        /// </summary>
        private int _LabelPaperWidthSelectedIndex;
        /// <summary>
        /// 标签纸宽
        /// </summary>
        public int LabelPaperWidthSelectedIndex
        {
            get
            {
                return _LabelPaperWidthSelectedIndex;
            }
            set
            {
                _LabelPaperWidthSelectedIndex = value;
                RaisePropertyChanged(() => LabelPaperWidthSelectedIndex);
            }
        }

        /// <summary>
        /// Starts as StopPrint. StartPrinter sets it from the new stop state and the outcome of the
        /// save.
        /// </summary>
        private string _StartAndStopText = ByHelper.HLocalValue.StopPrint;
        /// <summary>
        /// 停启按钮
        /// </summary>
        public string StartAndStopText
        {
            get
            {
                return _StartAndStopText;
            }
            set
            {
                _StartAndStopText = value;
                RaisePropertyChanged(() => StartAndStopText);
            }
        }
        /// <summary>
        /// Printer dropdown for the print-log filter, reloaded on every GetAllPrinter run.
        /// </summary>
        private Dictionary<string, string> _SelectPrinterList;
        /// <summary>
        /// 打印机下拉列表源
        /// </summary>
        public Dictionary<string, string> SelectPrinterList
        {
            get
            {
                return _SelectPrinterList;
            }
            set
            {
                _SelectPrinterList = value;
                RaisePropertyChanged(() => SelectPrinterList);
            }
        }
        /// <summary>
        /// Bill type dropdown for the print-log filter, reloaded on every GetAllPrinter run.
        /// </summary>
        private Dictionary<string, string> _SelectBillTypeList;
        /// <summary>
        /// 小票类型下拉列表源
        /// </summary>
        public Dictionary<string, string> SelectBillTypeList
        {
            get
            {
                return _SelectBillTypeList;
            }
            set
            {
                _SelectBillTypeList = value;
                RaisePropertyChanged(() => SelectBillTypeList);
            }
        }

        private ObservableCollection<Print_SignDto> _PrintSignList;
        public ObservableCollection<Print_SignDto> PrintSignList
        {
            get
            {
                return _PrintSignList;
            }
            set
            {
                _PrintSignList = value;
                RaisePropertyChanged(() => PrintSignList);
            }
        }
        /// <summary>
        /// Print-log printer filter. When it equals ByHelper.ALL, GetPrintTaskListPageData sends an
        /// empty string so that no printer filter applies.
        /// </summary>
        private string _SelectPrintpono = "";
        /// <summary>
        /// 选择打印机串口类型
        /// </summary>
        public string SelectPrintpono
        {
            get
            {
                return _SelectPrintpono;
            }
            set
            {
                _SelectPrintpono = value;
                RaisePropertyChanged(() => SelectPrintpono);
            }
        }
        /// <summary>
        /// Print-log bill type filter. When it equals ByHelper.HLocalValue.grne57, an empty string
        /// is sent instead.
        /// </summary>
        private string _SelectBillType = "";
        /// <summary>
        /// 选择小票类型
        /// </summary>
        public string SelectBillType
        {
            get
            {
                return _SelectBillType;
            }
            set
            {
                _SelectBillType = value;
                RaisePropertyChanged(() => SelectBillType);
            }
        }
        /// <summary>
        /// Reset to 0 in the constructor.
        /// </summary>
        private int _LeftTabSelectedIndex;
        /// <summary>
        /// 左侧标签页索引
        /// </summary>
        public int LeftTabSelectedIndex
        {
            get
            {
                return _LeftTabSelectedIndex;
            }
            set
            {
                _LeftTabSelectedIndex = value;
                RaisePropertyChanged(() => LeftTabSelectedIndex);
            }
        }
        /// <summary>
        /// 0 means the receipt printer tab and any other value means the label tab. StartPrinter,
        /// PrinterOperate and AddPrinterSet turn this into flag 1 or 2.
        /// </summary>
        private int _LeftTabPrinterSelectedIndex;
        /// <summary>
        /// 左侧打印机标签页索引
        /// </summary>
        public int LeftTabPrinterSelectedIndex
        {
            get
            {
                return _LeftTabPrinterSelectedIndex;
            }
            set
            {
                _LeftTabPrinterSelectedIndex = value;
                RaisePropertyChanged(() => LeftTabPrinterSelectedIndex);
            }
        }
        /// <summary>
        /// First argument of every receipt GetSpecPrinRepList call. The constructor sets it to 1,
        /// matching the literal used for the first receipt load.
        /// </summary>
        private int _RepTabSelectedIndex;
        /// <summary>
        /// 打印模板标签页索引
        /// </summary>
        public int RepTabSelectedIndex
        {
            get
            {
                return _RepTabSelectedIndex;
            }
            set
            {
                _RepTabSelectedIndex = value;
                RaisePropertyChanged(() => RepTabSelectedIndex);
            }
        }
        /// <summary>
        /// First argument of every label GetSpecPrinRepList call. The constructor sets it to 14,
        /// which is also the template type that BillRepetorEdit treats as a label template.
        /// </summary>
        private int _RepLabelTabSelectedIndex;
        /// <summary>
        /// 标签打印模板标签页索引
        /// </summary>
        public int RepLabelTabSelectedIndex
        {
            get
            {
                return _RepLabelTabSelectedIndex;
            }
            set
            {
                _RepLabelTabSelectedIndex = value;
                RaisePropertyChanged(() => RepLabelTabSelectedIndex);
            }
        }


        /// <summary>
        /// Tag tab selector: 0 is pay tags, 1 is kitchen tags and 2 is label tags. For any other
        /// value, AddAllPrinSign falls back to pay tags and PrintSignOperate does nothing.
        /// </summary>
        private int _LeftTabSignSelectedIndex;
        /// <summary>
        /// 打印签标签默认选择页
        /// </summary>
        public int LeftTabSignSelectedIndex
        {
            get
            {
                return _LeftTabSignSelectedIndex;
            }
            set
            {
                _LeftTabSignSelectedIndex = value;
                RaisePropertyChanged(() => LeftTabSignSelectedIndex);
            }
        }

        /// <summary>
        /// Top tab selector. The constructor moves it to 1 when an automatic local print was
        /// requested, and RepModelManage moves it to 5.
        /// </summary>
        private int _TopTabSelectedIndex;
        /// <summary>
        /// 顶部部标签页索引
        /// </summary>
        public int TopTabSelectedIndex
        {
            get
            {
                return _TopTabSelectedIndex;
            }
            set
            {
                _TopTabSelectedIndex = value;
                RaisePropertyChanged(() => TopTabSelectedIndex);
            }
        }

        /// <summary>
        /// Free-text print-log filter, passed unchanged as the first filter to GetBindPrintLogList;
        /// it stays null until the user types something.
        /// </summary>
        private string _InputCode;
        /// <summary>
        /// 输入号
        /// </summary>
        public string InputCode
        {
            get
            {
                return _InputCode;
            }
            set
            {
                _InputCode = value;
                RaisePropertyChanged(() => InputCode);
            }
        }

        /// <summary>
        /// Replaced as a whole by every receipt template refresh, not edited in place.
        /// </summary>
        private ObservableCollection<PrintRepListDto> _BillRepList = new ObservableCollection<PrintRepListDto>();
        /// <summary>
        /// 小票模板下拉列表
        /// </summary>
        public ObservableCollection<PrintRepListDto> BillRepList
        {
            get
            {
                return _BillRepList;
            }
            set
            {
                _BillRepList = value;
                RaisePropertyChanged(() => BillRepList);
            }
        }
        /// <summary>
        /// Replaced as a whole by every label template refresh.
        /// </summary>
        private ObservableCollection<PrintRepListDto> _LabelBillRepList = new ObservableCollection<PrintRepListDto>();
        /// <summary>
        /// 标签模板下拉列表
        /// </summary>
        public ObservableCollection<PrintRepListDto> LabelBillRepList
        {
            get
            {
                return _LabelBillRepList;
            }
            set
            {
                _LabelBillRepList = value;
                RaisePropertyChanged(() => LabelBillRepList);
            }
        }
        /// <summary>
        /// Template row chosen in the grid; BillRepetorOperate reads its repmodel to switch the
        /// active template.
        /// </summary>
        private PrintRepListDto _SelectBillRep = null;
        /// <summary>
        /// 选择的小模板
        /// </summary>
        public PrintRepListDto SelectBillRep
        {
            get
            {
                return _SelectBillRep;
            }
            set
            {
                _SelectBillRep = value;
                RaisePropertyChanged(() => SelectBillRep);
            }
        }
        /// <summary>
        /// Template whose sample-data preview popup is open, set by BillRepetorPreview.
        /// </summary>
        private PrintRepListDto _PreviewBillRep = null;
        /// <summary>
        /// 预览的小模板
        /// </summary>
        public PrintRepListDto PreviewBillRep
        {
            get
            {
                return _PreviewBillRep;
            }
            set
            {
                _PreviewBillRep = value;
                RaisePropertyChanged(() => PreviewBillRep);
            }
        }

        /// <summary>
        /// Display rows for receipt printers on this machine, with a trailing add tile, rebuilt by
        /// GetAllPrinter.
        /// </summary>
        private ObservableCollection<Printer_SignDto> _BindPrinterList;
        /// <summary>
        /// 绑定页打印机列表
        /// </summary>
        public ObservableCollection<Printer_SignDto> BindPrinterList
        {
            get
            {
                return _BindPrinterList;
            }
            set
            {
                _BindPrinterList = value;
                RaisePropertyChanged(() => BindPrinterList);
            }
        }

        /// <summary>
        /// Label printer display rows, built the same way as BindPrinterList.
        /// </summary>
        private ObservableCollection<Printer_SignDto> _BindLabelPrinterList;
        /// <summary>
        /// 绑定页标签打印机列表
        /// </summary>
        public ObservableCollection<Printer_SignDto> BindLabelPrinterList
        {
            get
            {
                return _BindLabelPrinterList;
            }
            set
            {
                _BindLabelPrinterList = value;
                RaisePropertyChanged(() => BindLabelPrinterList);
            }
        }
        /// <summary>
        /// Shows the preview popup; BillRepetorPreview sets it and ActionCloseRepPreviewCommand
        /// clears it.
        /// </summary>
        private bool _bShowpopRep;
        /// <summary>
        /// 是否显示预览打印模板行动
        /// </summary>
        public bool bShowpopRep
        {
            get
            {
                return _bShowpopRep;
            }
            set
            {
                _bShowpopRep = value;
                RaisePropertyChanged(() => bShowpopRep);
            }
        }

        /// <summary>
        /// Kitchen/order tag display rows with a trailing add tile.
        /// </summary>
        private ObservableCollection<Print_SignDto> _BindPrintSignList;
        /// <summary>
        /// 绑定页打印签列表
        /// </summary>
        public ObservableCollection<Print_SignDto> BindPrintSignList
        {
            get
            {
                return _BindPrintSignList;
            }
            set
            {
                _BindPrintSignList = value;
                RaisePropertyChanged(() => BindPrintSignList);
            }
        }
        /// <summary>
        /// Pay tag display rows with a trailing add tile.
        /// </summary>
        private ObservableCollection<Print_SignDto> _BindPayPrintSignList;
        /// <summary>
        /// 绑定页打印签支付联列表
        /// </summary>
        public ObservableCollection<Print_SignDto> BindPayPrintSignList
        {
            get
            {
                return _BindPayPrintSignList;
            }
            set
            {
                _BindPayPrintSignList = value;
                RaisePropertyChanged(() => BindPayPrintSignList);
            }
        }
        /// <summary>
        /// Label tag display rows with a trailing add tile.
        /// </summary>
        private ObservableCollection<Print_SignDto> _BindLabelPrintSignList;
        /// <summary>
        /// 绑定页打印标签列表
        /// </summary>
        public ObservableCollection<Print_SignDto> BindLabelPrintSignList
        {
            get
            {
                return _BindLabelPrintSignList;
            }
            set
            {
                _BindLabelPrintSignList = value;
                RaisePropertyChanged(() => BindLabelPrintSignList);
            }
        }
        /// <summary>
        /// 当前选择打印机
        /// </summary>
        private Printer_SignDto _CurrPrinter;
        /// <summary>
        /// 当前选择打印机
        /// </summary>
        public Printer_SignDto CurrPrinter
        {
            // Set from the row parameter by StartPrinter, PrinterDelete and PrinterOperate.
            // SetPrinterFlag reads it as left by those calls.
            get
            {
                return _CurrPrinter;
            }
            set
            {
                _CurrPrinter = value;
                RaisePropertyChanged(() => CurrPrinter);
            }
        }
        /// <summary>
        /// 当前选择打印签
        /// </summary>
        private Print_SignDto _CurrPrintSign;
        /// <summary>
        /// 当前选择打印签
        /// </summary>
        public Print_SignDto CurrPrintSign
        {
            // Kitchen tag passed to DishSetView for editing. PrintSignDelete also writes it on
            // every tab and deletes whatever it holds.
            get
            {
                return _CurrPrintSign;
            }
            set
            {
                _CurrPrintSign = value;
                RaisePropertyChanged(() => CurrPrintSign);
            }
        }
        /// <summary>
        /// 当前选择打印签支付联
        /// </summary>
        private Print_SignDto _CurrPayPrintSign;
        /// <summary>
        /// 当前选择打印签支付联
        /// </summary>
        public Print_SignDto CurrPayPrintSign
        {
            // Pay tag passed to PayPrintSetView for editing.
            get
            {
                return _CurrPayPrintSign;
            }
            set
            {
                _CurrPayPrintSign = value;
                RaisePropertyChanged(() => CurrPayPrintSign);
            }
        }
        /// <summary>
        /// 当前选择打印签标签
        /// </summary>
        private Print_SignDto _CurrLabelPrintSign;
        /// <summary>
        /// 当前选择打印签标签
        /// </summary>
        public Print_SignDto CurrLabelPrintSign
        {
            // Label tag passed to LabelPrintSetView for editing.
            get
            {
                return _CurrLabelPrintSign;
            }
            set
            {
                _CurrLabelPrintSign = value;
                RaisePropertyChanged(() => CurrLabelPrintSign);
            }
        }

        /// <summary>
        /// The raw page read from ArrayData[2]; it can hold several rows that share one
        /// masteronlyid.
        /// </summary>
        private ObservableCollection<t_print_logDto> _OrgprintTaskDtoList = new ObservableCollection<t_print_logDto>();
        /// <summary>
        /// 打印任务包含已审核和已打印的源数据
        /// </summary>
        public ObservableCollection<t_print_logDto> OrgprintTaskDtoList
        {
            get
            {
                return _OrgprintTaskDtoList;
            }
            set
            {
                _OrgprintTaskDtoList = value;
                RaisePropertyChanged(() => OrgprintTaskDtoList);
            }
        }

        /// <summary>
        /// One row per masteronlyid. It is cleared, never replaced, so the grid binding keeps the
        /// same collection instance.
        /// </summary>
        private ObservableCollection<t_print_logDto> _printTaskDtoList = new ObservableCollection<t_print_logDto>();
        /// <summary>
        /// 打印任务列表集合 未审核的
        /// </summary>
        public ObservableCollection<t_print_logDto> printTaskDtoList
        {
            get
            {
                return _printTaskDtoList;
            }
            set
            {
                _printTaskDtoList = value;
                RaisePropertyChanged(() => printTaskDtoList);
            }
        }
        /// <summary>
        /// Selected print-log row. RePrint needs it: its masteronlyid picks the logs to resend and
        /// its dishid picks the printer.
        /// </summary>
        private t_print_logDto _CurrprintTaskDto;
        /// <summary>
        /// 当前打印任务
        /// </summary>
        public t_print_logDto CurrprintTaskDto
        {
            get
            {
                return _CurrprintTaskDto;
            }
            set
            {
                _CurrprintTaskDto = value;
                RaisePropertyChanged(() => CurrprintTaskDto);
            }
        }
        /// <summary>
        /// Paging state for the print-log grid. The constructor fixes PageSize at 15, and the
        /// totals are refreshed only when page 1 is queried.
        /// </summary>
        private PageFooterModel _PrintTaskListFooter;
        /// <summary>
        /// 打印任务集合页码模型
        /// </summary>
        public PageFooterModel PrintTaskListFooter
        {
            get
            {
                return _PrintTaskListFooter;
            }
            set
            {
                _PrintTaskListFooter = value;
                RaisePropertyChanged(() => PrintTaskListFooter);
            }
        }

        /// <summary>
        /// 非缓存打印设置列表
        /// </summary>
        private List<t_printer_kitchen_setDto> printerkitchenList = new List<t_printer_kitchen_setDto>();

        /// <summary>
        /// 保存参数
        /// </summary>
        public ICommand SaveParamCommand
        {
            get
            {
                // Each read of a command property builds a new RelayCommand; this one only shows a
                // localized message.
                return new RelayCommand(delegate
                {
                    CMessageBox.Show(ByHelper.HLocalValue.PrintPaperWidthChange);
                });
            }
        }

        #region 打印任务
        /// <summary>
        /// 打印任务集合页向上
        /// </summary>
        public ICommand PrintTaskListPageUpCommand
        {
            get
            {
                // Pages back; PrintTaskListPageUp does nothing on page 1.
                return new RelayCommand(delegate
                {
                    PrintTaskListPageUp();
                });
            }
        }
        /// <summary>
        /// 打印任务集合页向下
        /// </summary>
        public ICommand PrintTaskListPageDownCommand
        {
            get
            {
                // Pages forward; PrintTaskListPageDown stops at PageCount.
                return new RelayCommand(delegate
                {
                    PrintTaskListPageDown();
                });
            }
        }
        /// <summary>
        /// 查询打印任务按钮
        /// </summary>
        public ICommand QueryCommand
        {
            get
            {
                // A new query always restarts at page 1, so the footer totals are recomputed.
                return new RelayCommand(delegate
                {
                    QueryBindPrintLogList();
                });
            }
        }
        /// <summary>
        /// 重置打印任务按钮
        /// </summary>
        public ICommand ResetCommand
        {
            get
            {
                // Clears only the visible grid; the filters and footer keep their values.
                return new RelayCommand(delegate
                {
                    ResetBindPrintLogList();
                });
            }
        }
        /// <summary>
        /// 补打按钮
        /// </summary>
        public ICommand ReprintCommand
        {
            get
            {
                // Reprints the whole group of the selected log row after a confirmation prompt.
                return new RelayCommand(delegate
                {
                    RePrint();
                });
            }
        }
        #endregion

        #region 打印机
        /// <summary>
        /// 添加打印机命令
        /// </summary>
        public ICommand AddPrinterCommand
        {
            get
            {
                // Opens the add-printer dialog for the active printer tab.
                return new RelayCommand(delegate
                {
                    AddPrinterSet();
                });
            }
        }
        /// <summary>
        /// 暂停打印机任务
        /// </summary>
        public ICommand StopPrinterCommand
        {
            get
            {
                // Marks CurrPrinter as stopped; no row parameter is taken.
                return new RelayCommand(delegate
                {
                    SetPrinterFlag();
                });
            }
        }
        /// <summary>
        /// 恢复打印任务
        /// </summary>
        public ICommand StartPrinterCommand
        {
            get
            {
                // The row object is passed so that StartPrinter can make it the current printer
                // before toggling.
                return new RelayCommand<object>(delegate (object a)
                {
                    StartPrinter(a);
                });
            }
        }
        /// <summary>
        /// 删除打印机
        /// </summary>
        public ICommand DelPrinterCommand
        {
            get
            {
                // Deletes the clicked printer row, or CurrPrinter when the parameter is not a
                // printer.
                return new RelayCommand<object>(delegate (object a)
                {
                    PrinterDelete(a);
                });
            }
        }
        #endregion

        #region 打印签
        /// <summary>
        /// 添加所有打印签
        /// </summary>
        public ICommand AddAllPrintSignCommand
        {
            get
            {
                // Adds a tag of the kind shown on the active tag tab.
                return new RelayCommand(delegate
                {
                    AddAllPrinSign();
                });
            }
        }
        /// <summary>
        /// 加打印签
        /// </summary>
        public ICommand AddPrintSignCommand
        {
            get
            {
                // Opens the kitchen tag dialog; only allowed on the machine for which MainMachFlag
                // is true.
                return new RelayCommand(delegate
                {
                    AddPrintSignSet();
                });
            }
        }
        /// <summary>
        /// 加打印签
        /// </summary>
        public ICommand AddPayPrintSignCommand
        {
            get
            {
                // Opens the pay tag dialog.
                return new RelayCommand(delegate
                {
                    AddPayPrintSignSet();
                });
            }
        }
        /// <summary>
        /// 加打印签标签
        /// </summary>
        public ICommand AddLabelPrintSignCommand
        {
            get
            {
                // Opens the label tag dialog.
                return new RelayCommand(delegate
                {
                    AddLabelPrintSignSet();
                });
            }
        }
        #endregion

        #region 打印模板
        /// <summary>
        /// 打印模板修改
        /// </summary>
        public ICommand RepModelManageCommand
        {
            get
            {
                // Opens the web template manager in a browser.
                return new RelayCommand(delegate
                {
                    RepModelManage();
                });
            }
        }
        #endregion

        public ICommand PrintSignOperateCommand
        {
            get
            {
                // Edits the clicked tag with the dialog for the active tag tab.
                return new RelayCommand<object>(delegate (object param)
                {
                    PrintSignOperate(param);
                });
            }
        }
        public ICommand PrintSignDeleteCommand
        {
            get
            {
                // Deletes the clicked tag through the kitchen tag API.
                return new RelayCommand<object>(delegate (object param)
                {
                    PrintSignDelete(param);
                });
            }
        }
        /// <summary>
        /// 选择打印机
        /// </summary>
        public ICommand SelectPrintCommand
        {
            get
            {
                // SelectPrint ignores its parameter, so this command does nothing.
                return new RelayCommand<object>(delegate (object param)
                {
                    SelectPrint(param);
                });
            }
        }
        /// <summary>
        /// 打印机行命令
        /// </summary>
        public ICommand PrinterOperateCommand
        {
            get
            {
                // Opens the edit dialog for the clicked printer row.
                return new RelayCommand<object>(delegate (object param)
                {
                    PrinterOperate(param);
                });
            }
        }
        /// <summary>
        /// 选择打印签
        /// </summary>
        public ICommand SelectedPrintSignCommand
        {
            get
            {
                // SelectPrintSign ignores its parameter, so this command does nothing.
                return new RelayCommand<object>(delegate (object param)
                {
                    SelectPrintSign(param);
                });
            }
        }
        /// <summary>
        /// 打印模板行模板命令
        /// </summary>
        public ICommand BillRepOperateCommand
        {
            get
            {
                // Makes the clicked template the active one on the server and in the local store.
                return new RelayCommand<object>(delegate (object param)
                {
                    BillRepetorOperate(param);
                });
            }
        }
        /// <summary>
        /// 打印模板行命令--预览模板变量值数据
        /// </summary>
        public ICommand BillRepPreviewCommand
        {
            get
            {
                // Opens the sample-data preview for the clicked template.
                return new RelayCommand<object>(delegate (object param)
                {
                    BillRepetorPreview(param);
                });
            }
        }
        /// <summary>
        /// 关闭打印模板变量预览弹窗
        /// </summary>
        public ICommand CloseRepPreviewCommand
        {
            get
            {
                // Hides the preview popup; the parameter is ignored.
                return new RelayCommand<object>(delegate (object param)
                {
                    ActionCloseRepPreviewCommand(param);
                });
            }
        }
        /// <summary>
        /// 打印模板编辑按钮--含小票打印模板和标签打印模板
        /// </summary>
        public ICommand BillRepEditCommand
        {
            get
            {
                // Opens the web editor for the clicked template.
                return new RelayCommand<object>(delegate (object param)
                {
                    BillRepetorEdit(param);
                });
            }
        }
        /// <summary>
        /// 选择打印模板
        /// </summary>
        public ICommand SelectedBillRepCommand
        {
            get
            {
                // Only records the clicked template; no switch happens here.
                return new RelayCommand<object>(delegate (object param)
                {
                    SelectedBillRep(param);
                });
            }
        }
        #region 
        /// <summary>
        /// 小票打印模板切页
        /// </summary>
        public ICommand RepSelectionChangedCommand
        {
            get
            {
                return new RelayCommand<object>(delegate (object param)
                {
                    // Parameter ignored; the handler reads PaperWidthSelectedIndex instead.
                    ActionRepSelectionChangedCommand(param);
                });
            }
        }
        /// <summary>
        /// 标签打印模板切页
        /// </summary>
        public ICommand LabelRepSelectionChangedCommand
        {
            get
            {
                return new RelayCommand<object>(delegate (object param)
                {
                    // Parameter ignored; the handler reads LabelPaperWidthSelectedIndex instead.
                    ActionLabelRepSelectionChangedCommand(param);
                });
            }
        }
        /// <summary>
        /// 小票打印模板纸张宽度切换
        /// </summary>
        public ICommand RepSizeSelectionChangedCommand
        {
            get
            {
                return new RelayCommand<object>(delegate (object param)
                {
                    // Parameter ignored; reloads receipt templates for the selected width.
                    ActionRepSizeSelectionChangedCommand(param);
                });
            }
        }
        /// <summary>
        /// 标签打印模板纸张宽度切换
        /// </summary>
        public ICommand LabelRepSizeSelectionChangedCommand
        {
            get
            {
                return new RelayCommand<object>(delegate (object param)
                {
                    // Parameter ignored; reloads label templates for the selected width.
                    ActionLabelRepSizeSelectionChangedCommand(param);
                });
            }
        }
        /// <summary>
        /// 小票打印模板类型切换
        /// </summary>
        public ICommand RepModeTypeSelectionChangedCommand
        {
            get
            {
                return new RelayCommand<object>(delegate (object param)
                {
                    // Parameter ignored. The handler still picks its size code from
                    // PaperWidthSelectedIndex and reloads with the current ModelRepType.
                    ActionRepModeTypeSelectionChangedCommand(param);
                });
            }
        }
        /// <summary>
        /// 标签打印模板类型切换
        /// </summary>
        public ICommand LabelRepModeTypeSelectionChangedCommand
        {
            get
            {
                return new RelayCommand<object>(delegate (object param)
                {
                    // Parameter ignored. The handler picks its size code from
                    // LabelPaperWidthSelectedIndex and reloads with the current LabelModelRepType.
                    ActionLabelRepModeTypeSelectionChangedCommand(param);
                });
            }
        }
        /// <summary>
        /// 鼠标小提示命令
        /// </summary>
        public ICommand ShowTipsCommand
        {
            get
            {
                return new RelayCommand<object>(delegate (object param)
                {
                    // The parameter must be the hovered Button; its Tag picks the tooltip text.
                    ActionShowTipsCommand(param);
                });
            }
        }
        #endregion

        /// <summary>
        /// 构造主窗口ViewModel
        /// </summary>
        public PrintManageViewModel()
        {
            // Tabs start on their first page unless the automatic local-print flag below overrides
            // the top tab.
            LeftTabSelectedIndex = 0;
            TopTabSelectedIndex = 0;
            LeftTabPrinterSelectedIndex = 0;

            // One-shot request: it opens top tab 1 and clears the shared flag, so the next time
            // the screen opens it starts on tab 0 again.
            if (CommBusiness.bautolocalprint)
            {
                TopTabSelectedIndex = 1;
                CommBusiness.bautolocalprint = false;
            }

            // The footer must exist before GetPrintTaskListPageData at the end of the constructor,
            // because that method reads PageSize and writes CurrentPage, RowCount and PageCount.
            PrintTaskListFooter = new PageFooterModel();
            PrintTaskListFooter.PageSize = 15;
            // Loads printers, tags and dropdowns on a background worker behind a loading dialog,
            // before any sample data exists; the template lists below do not depend on it.
            InitDataAsync(true);
            #region 单报表内容
            // Sample header values. Every template list passes them to GetSpecPrinRepList, so
            // template previews render with this content rather than with real orders.
            t_Print_Valueone = new t_print_valueoneDto();//收费小票相关内容赋值
            t_Print_Valueone.amt = "300";//应收
            t_Print_Valueone.arrivalmin = "10";
            // Dates are formatted from the current clock, so previews show today's date (three
            // days ahead for arrivaltime) in yyyy/MM/dd form.
            t_Print_Valueone.arrivaltime = DateTime.Now.AddDays(3).ToString("yyyy/MM/dd");
            t_Print_Valueone.billno = "202101080001";
            t_Print_Valueone.capitalmoney = "叁佰圆 整";
            t_Print_Valueone.createtime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
            t_Print_Valueone.downpayment = "100";
            t_Print_Valueone.giveamt = "101.1";
            t_Print_Valueone.givemoney = "髍鬟";
            t_Print_Valueone.logintime =   "12:30";
            t_Print_Valueone.logouttime = "14:30";
            // Machine number and store name come from live settings.
            // CommBusiness.systemParam.StoreInfo must already be loaded, or reading name throws
            // and the view model is not created.
            t_Print_Valueone.machno = CommBusiness.GetMachNo();
            t_Print_Valueone.mobile = "13212345678";
            t_Print_Valueone.name = "202101080001";
            t_Print_Valueone.nowmoney = "321.0";
            t_Print_Valueone.opername = "小顺";
            t_Print_Valueone.payway = "微信";
            t_Print_Valueone.perpersonprice = "30";
            t_Print_Valueone.person = "AA";
            t_Print_Valueone.personnum = "10";
            t_Print_Valueone.remark = "备注：帅哥优先打折";
            t_Print_Valueone.salecnt = "20";
            t_Print_Valueone.salename = "张三";
            t_Print_Valueone.servername = "小刘";
            t_Print_Valueone.storename = CommBusiness.systemParam.StoreInfo.name;
            t_Print_Valueone.tablecode = "A101";
            t_Print_Valueone.tablenames = "大桌A002";
            t_Print_Valueone.tableno = "A102";
            t_Print_Valueone.takecode = "1234";
            t_Print_Valueone.totalamt = "500.0";
            t_Print_Valueone.typename = "大桌";
            t_Print_Valueone.validate = "2121/12/30";
            t_Print_Valueone.vipno = "12345678";
            t_Print_Valueone.vipname = "12345678";
            t_Print_Valueone.tablename = "A2";
            t_Print_Valueone.isort = "1";
            t_Print_Valueone.customername = "小客户";
            t_Print_Valueone.tel = "小无无";
            t_Print_Valueone.address = "弗洛阿银行王国送到;firuf送达弗兰库罗,克里斯蒂;格林菲尔;客户端封层;覆盖率;古代人返回";
            t_Print_Valueone.phoneList = "132222222222;2345ssss";
            t_Print_Valueone.customer = "小顾";
            t_Print_Valueone.oldtablename = "A1桌";
            t_Print_Valueone.oldtableno = "";
            t_Print_Valueone.newtablename = "A1桌";
            t_Print_Valueone.newtableno = "";
            t_Print_Valueone.zctype = "";
            t_Print_Valueone.updatetime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
            t_Print_Valueone.printrulename = "";
            t_Print_Valueone.titlename = "";
            t_Print_Valueone.orderpayment = "捌佰圆整";
            t_Print_Valueone.printtime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
            t_Print_Valueone.createtime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");

            #region 菜品内容相关赋值
            // First sample dish row; its index value "1" orders it before the second row.
            t_print_valuetwoDto t_Print_Valuetwo1 = new t_print_valuetwoDto();//收费小票产品菜谱列表内容
            t_Print_Valuetwo1.amt = "200";
            t_Print_Valuetwo1.cooktext = "微辣";
            t_Print_Valuetwo1.rrprice = "30";
            t_Print_Valuetwo1.inqty = "2";
            t_Print_Valuetwo1.price = "20.0";
            t_Print_Valuetwo1.sellprice = "30";
            t_Print_Valuetwo1.qty = "20";
            t_Print_Valuetwo1.remark = "加薯条";
            t_Print_Valuetwo1.productname = "麦辣鸡腿";
            t_Print_Valuetwo1.productname_qty_amt = "麦辣鸡腿X1   单价5元  小计：5元";
            t_Print_Valuetwo1.productname_qty_rramt = "麦辣鸡腿 x 1  原价：20元";
            t_Print_Valuetwo1.productname_rrprice_qty_rramt = "麦辣鸡腿  20.0 X1 30";
            t_Print_Valuetwo1.qty = "1";
            t_Print_Valuetwo1.unit = "份";
            t_Print_Valuetwo1.index = "1";
            t_Print_Valuetwo1.protypename = "热销";
            // The list is a field initialised empty and filled only here, so it holds exactly
            // these two rows.
            t_Print_Valuetwo.Add(t_Print_Valuetwo1);

            // Second sample dish row, built like the first but with index "2"; it leaves rrprice
            // and remark unset and sets no explicit qty overwrite.
            t_print_valuetwoDto t_Print_Valuetwoa = new t_print_valuetwoDto();//收费小票产品菜谱列表内容
            t_Print_Valuetwoa.amt = "200";
            t_Print_Valuetwoa.cooktext = "微辣";
            t_Print_Valuetwoa.inqty = "2";
            t_Print_Valuetwoa.price = "20.0";
            t_Print_Valuetwoa.sellprice = "30";
            t_Print_Valuetwoa.productname = "麦辣鸡腿";
            t_Print_Valuetwoa.productname_qty_amt = "麦辣鸡腿X1   单价5元  小计：5元";
            t_Print_Valuetwoa.productname_qty_rramt = "麦辣鸡腿 x 1  原价：20元";
            t_Print_Valuetwoa.productname_rrprice_qty_rramt = "麦辣鸡腿  20.0 X1 30";
            t_Print_Valuetwoa.qty = "1";
            t_Print_Valuetwoa.index = "2";
            t_Print_Valuetwoa.unit = "份";
            t_Print_Valuetwoa.protypename = "热销";
            t_Print_Valuetwo.Add(t_Print_Valuetwoa);
            #endregion

            #region 合计内容相关赋值
            // Totals sample: only amounts and favour fields carry values, and the rest are blank
            // strings so that template fields render empty rather than null.
            t_Print_Valuethree.amt = "300";
            t_Print_Valuethree.rramt = "500";
            t_Print_Valuethree.dscamt = "20";
            t_Print_Valuethree.hjsr = "";
            t_Print_Valuethree.lowamt = "100";
            t_Print_Valuethree.payamt = "-20";
            t_Print_Valuethree.payinfo = "";
            t_Print_Valuethree.payment = "";
            t_Print_Valuethree.qianming = "";
            t_Print_Valuethree.remark = "";
            t_Print_Valuethree.serviceamt = "";
            t_Print_Valuethree.storeaddress = "";
            t_Print_Valuethree.storemobile = "";
            t_Print_Valuethree.sumamt = "";
            t_Print_Valuethree.tablesumamt = "";
            t_Print_Valuethree.vipsr = "";
            t_Print_Valuethree.yysr = "";
            t_Print_Valuethree.zdyt = "";
            t_Print_Valuethree.zdyt1 = "";
            t_Print_Valuethree.zdyt2 = "";
            t_Print_Valuethree.zdyt3 = "";
            t_Print_Valuethree.zdyt4 = "";
            t_Print_Valuethree.zdyt5 = "";
            t_Print_Valuethree.zdyt6 = "";
            t_Print_Valuethree.zdyt7 = "";
            t_Print_Valuethree.zdyt8 = "";
            t_Print_Valuethree.zdyt9 = "";
            t_Print_Valuethree.vipinfo = "";
            t_Print_Valuethree.vipname = "";
            t_Print_Valuethree.vipno = "";
            t_Print_Valuethree.nowmoney = "";
            t_Print_Valuethree.psprice = "";
            t_Print_Valuethree.bagamt = "";
            t_Print_Valuethree.sumqty = "";
            t_Print_Valuethree.packageamt = "";

            t_Print_Valuethree.deliverfee = "";

            t_Print_Valuethree.takeoutfavour = "5.0";
            t_Print_Valuethree.shopfavour = "";
            t_Print_Valuethree.sumfavour = "11";
            t_Print_Valuethree.billno = "";
            // createtime here is a DateTime, unlike the string timestamps in the other sample
            // objects.
            t_Print_Valuethree.createtime = DateTime.Now;
            t_Print_Valuethree.salename = "";
            #endregion

            #region  收银单相关数据
            // Cashier section sample: payment method and times are filled, and the custom fields
            // zdyt to zdyt9 are blank.
            t_Print_Valuefour.cashname = "微信";
            t_Print_Valuefour.payscan = "";
            t_Print_Valuefour.paytime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
            t_Print_Valuefour.printname = "";
            t_Print_Valuefour.opername = "";
            t_Print_Valuefour.authname = "";
            t_Print_Valuefour.printtime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
            t_Print_Valuefour.salename = "";
            t_Print_Valuefour.storeaddress = "";
            t_Print_Valuefour.storemobile = "";
            t_Print_Valuefour.zdyt = "";
            t_Print_Valuefour.zdyt1 = "";
            t_Print_Valuefour.zdyt2 = "";
            t_Print_Valuefour.zdyt3 = "";
            t_Print_Valuefour.zdyt4 = "";
            t_Print_Valuefour.zdyt5 = "";
            t_Print_Valuefour.zdyt6 = "";
            t_Print_Valuefour.zdyt7 = "";
            t_Print_Valuefour.zdyt8 = "";
            t_Print_Valuefour.zdyt9 = "";
            t_Print_Valuefour.payinfo = "";
            #endregion
            #endregion

            // These indexes match the literals 1 and 14 passed to the first loads below. Later
            // refreshes read the properties, so both must stay in step.
            RepTabSelectedIndex = 1;
            RepLabelTabSelectedIndex = 14;
            // The type values are reset here as well, although they equal the field defaults.
            ModelRepType = 1;
            LabelModelRepType = 2;

            // First receipt template list: tab 1, type 1, size code "9" and 42, the same fourth
            // argument used by every refresh in this class.
            BillRepList = IPrnModelBusiness.GetSpecPrinRepList(1, ModelRepType, "9", 42, t_Print_Valueone, t_Print_Valuetwo, t_Print_Valuethree, t_Print_Valuefour);
            // First label template list: tab 14, type 2, size code "10" and 42.
            LabelBillRepList = IPrnModelBusiness.GetSpecPrinRepList(14, LabelModelRepType, "10", 42, t_Print_Valueone, t_Print_Valuetwo, t_Print_Valuethree, t_Print_Valuefour);
            // Loads the first print-log page with empty filters; page 1 also fills RowCount and
            // PageCount.
            GetPrintTaskListPageData(1);
        }
       
       

        #region 打印机
        /// <summary>
        /// 停止打印机任务
        /// </summary>
        private void SetPrinterFlag()
        {
            // Uses whatever CurrPrinter holds; this command takes no row parameter, so a printer
            // must have been set by an earlier row action.
            if (CurrPrinter != null)
            {
                // The stop flag is written on the shared object before the save, so it stays "1"
                // in memory even when ModiprintSet fails.
                CurrPrinter.stopflag = "1";

                BusinessResult ret = IApiPrintBusiness.ModiprintSet(CurrPrinter, true, false);
                if (ret.Success)
                {
                    CMessageBox.ShowOK(ByHelper.HLocalValue.Success);
                }
                else
                {
                    CMessageBox.Show(ByHelper.HLocalValue.Error + ret.Message);
                }
            }
            else
            {
                CMessageBox.Show(ByHelper.HLocalValue.NoPrinter);
            }
            // BaseClose runs on every path, including the no-printer path.
            BaseClose();
        }
        /// <summary>
        /// 恢复打印机打印任务
        /// </summary>
        /// <param name="a"></param>
        private void StartPrinter(object a)
        {
            //打印机打印方式标志【1\标签打印机UBS打印】【2\标签打印机网线方式】【3\标签打印机串口方式】【4、USB打印方式】【5、串口打印方式】【6、以太网方式打印】【7以太网-网线打印方式】
            int flag = 1;
            // Flag 1 is the receipt printer tab and flag 2 any other tab. It decides which width
            // translation below is applied.
            if (LeftTabPrinterSelectedIndex == 0)
            {
                flag = 1;
            }
            else
            {
                flag = 2;
            }
            // When the parameter is not a Printer_SignDto, the method falls back to the printer
            // selected earlier.
            if (a is Printer_SignDto)
            {
                CurrPrinter = (Printer_SignDto)a;
            }
            if (CurrPrinter != null)
            {
                #region 打印方式
                // Translates printflag into pcprintflag: 1→1, 2→4, 3→5, 4→3, 5→7, 6→6, 7→2. For
                // example printflag "4" saves pcprintflag "3". Any other value leaves pcprintflag
                // as it was.
                switch (CurrPrinter.printflag)
                {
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
                    default:
                        break;
                }
                #endregion

                #region 小票纸张宽度
                // Receipt widths are translated into pcwidth; any width not matched by a case gets
                // the same value as the first case.
                if (flag == 1)
                {
                    switch (CurrPrinter.width)
                    {
                        case ByHelper.HLocalValue.quny56:
                            CurrPrinter.pcwidth = ByHelper.HLocalValue.grtny74;
                            break;
                        case "74":
                            CurrPrinter.pcwidth = ByHelper.HLocalValue.saty79;
                            break;
                        case "78":
                            CurrPrinter.pcwidth = ByHelper.HLocalValue.quny56;
                            break;
                        default:
                            CurrPrinter.pcwidth = ByHelper.HLocalValue.grtny74;
                            break;
                    }
                }
                else if (flag == 2)
                {
                    // Starts from a default label width. Each of the following width/height checks
                    // overwrites it when both values match, so only an exact pair changes it.
                    CurrPrinter.labelwidth = ByHelper.HLocalValue.SQCDTQ;
                    if (CurrPrinter.width == ByHelper.HLocalValue.quny56
                        && CurrPrinter.height == ByHelper.HLocalValue.quny74)
                    {
                        CurrPrinter.labelwidth = ByHelper.HLocalValue.quny56;
                    }
                    // Example: width "57" with height "40" sets labelwidth to quy56; width "57"
                    // with any other height keeps the default.
                    if (CurrPrinter.width == "57"
                        && CurrPrinter.height == "40")
                    {
                        CurrPrinter.labelwidth = ByHelper.HLocalValue.quy56;
                    }
                    if (CurrPrinter.width == "58"
                        && CurrPrinter.height == "30")
                    {
                        CurrPrinter.labelwidth = ByHelper.HLocalValue.quny59;
                    }
                    if (CurrPrinter.width == ByHelper.HLocalValue.wgwj60
                        && CurrPrinter.height == ByHelper.HLocalValue.quny74)
                    {
                        CurrPrinter.labelwidth = ByHelper.HLocalValue.SQCDTA;
                    }
                    if (CurrPrinter.width == ByHelper.HLocalValue.qwwge5
                        && CurrPrinter.height == ByHelper.HLocalValue.srwe35)
                    {
                        CurrPrinter.labelwidth = ByHelper.HLocalValue.grny71;
                    }
                }
                #endregion

                // A stop flag of "0" or empty counts as running. That branch writes a new stop
                // value and, on success, shows StartPrint as the next action.
                if (CurrPrinter.stopflag == "0"
                    || string.IsNullOrEmpty(CurrPrinter.stopflag))
                {
                    CurrPrinter.stopflag = ByHelper.HLocalValue.grne57;

                    // Saves the whole printer, including the translated pcprintflag and width
                    // fields set above. The button text changes only after the result is known.
                    BusinessResult ret = IApiPrintBusiness.ModiprintSet(CurrPrinter, true, false);
                    if (ret.Success)
                    {
                        CMessageBox.ShowOK(ByHelper.HLocalValue.Success);
                        StartAndStopText = ByHelper.HLocalValue.StartPrint;
                    }
                    else
                    {
                        CMessageBox.Show(ByHelper.HLocalValue.Error + ret.Message);
                        StartAndStopText = ByHelper.HLocalValue.StopPrint;
                    }
                }
                else
                {
                    // Any other stop value is treated as stopped: the flag is set to the resume
                    // value, and on success StopPrint is shown.
                    CurrPrinter.stopflag = ByHelper.HLocalValue.quny56;

                    BusinessResult ret = IApiPrintBusiness.ModiprintSet(CurrPrinter, true, false);
                    if (ret.Success)
                    {
                        CMessageBox.ShowOK(ByHelper.HLocalValue.Success);
                        StartAndStopText = ByHelper.HLocalValue.StopPrint;
                    }
                    else
                    {
                        CMessageBox.Show(ByHelper.HLocalValue.Error + ret.Message);
                        StartAndStopText = ByHelper.HLocalValue.StartPrint;
                    }
                }
            }
            else
            {
                CMessageBox.Show(ByHelper.HLocalValue.NoPrinter);
            }
            // Runs after both the toggle and the no-printer message.
            BaseClose();
        }
        /// <summary>
        /// 输出数据库打印机列表执行删除动作
        /// </summary>
        /// <param name="a"></param>
        private void PrinterDelete(object a)
        {
            // The clicked row becomes CurrPrinter. Any other parameter keeps the previous
            // CurrPrinter, so the earlier selection is the one deleted.
            if (a is Printer_SignDto)
            {
                Printer_SignDto t = (Printer_SignDto)a;
                CurrPrinter = t;
            }
            if (CurrPrinter != null)
            {
                // Cancelling the confirmation deletes nothing, but BaseClose below still runs.
                if (CMessageBox.Show(ByHelper.HLocalValue.IsSure, ByHelper.HLocalValue.DeletePrinter, CMessageBoxButton.OKCancel) == CMessageBoxResult.OK)
                {
                    // On success all lists are rebuilt by a full reload, not by removing the
                    // single row.
                    BusinessResult ret = IApiPrintBusiness.DelprintSet(CurrPrinter, false);
                    if (ret.Success)
                    {
                        InitDataAsync();
                        CMessageBox.ShowOK(ByHelper.HLocalValue.Deleted);
                    }
                    else
                    {
                        CMessageBox.Show("失败！" + ret.Message);
                    }
                }
            }
            else
            {
                CMessageBox.Show(ByHelper.HLocalValue.NoPrinter);
            }
            // BaseClose runs after success, failure, cancel and the no-printer path.
            BaseClose();
        }
        #endregion

        #region 打印签
        /// <summary>
        /// 异步加载打印机和打印签列表
        /// </summary>
        /// <param name="isInit"></param>
        private void InitDataAsync(bool isInit = false)
        {
            // GetAllPrinter runs inside the worker's DoWork. Its UI-side list building is posted
            // back to the dispatcher, so it may finish after the dialog returns.
            BusLoadingWait loading = new BusLoadingWait(ByHelper.HLocalValue.WaitLoad);
            loading.BWAsyn.DoWork += delegate { GetAllPrinter(isInit); };
            // The worker is started before the loading dialog is shown.
            loading.RunBWAsyn();
            loading.ShowDialog();
        }
        /// <summary>
        /// 获取打印机和打印签列表
        /// </summary>
        private void GetAllPrinter(bool isInit = false)
        {
            //绑定页面菜谱列表集合初始化
            BindPrinterList = new ObservableCollection<Printer_SignDto>();
            // Every reload starts from new, empty display collections, so removed printers and
            // tags disappear without any diffing.
            BindLabelPrinterList = new ObservableCollection<Printer_SignDto>();
            BindPrintSignList = new ObservableCollection<Print_SignDto>();
            BindPayPrintSignList = new ObservableCollection<Print_SignDto>();
            BindLabelPrintSignList = new ObservableCollection<Print_SignDto>();

            // These locals collect the three tag kinds off the UI thread, for use inside the
            // dispatcher block below. They stay empty when their API call fails.
            ObservableCollection<Print_SignDto> printSign1 = new ObservableCollection<Print_SignDto>();
            ObservableCollection<Print_SignDto> printSign2 = new ObservableCollection<Print_SignDto>();
            ObservableCollection<Print_SignDto> printSign3 = new ObservableCollection<Print_SignDto>();

            // Dropdown sources for the print-log filters are refreshed on each reload.
            SelectPrinterList = IPrnModelBusiness.GetAllLocalPrinterList();
            SelectBillTypeList = IPrnModelBusiness.GetBillTypeList();

            //小票打印机列表集合初始化
            PrinterList = new ObservableCollection<Printer_SignDto>();
            // Reset to empty first, so a failed API call leaves an empty list rather than stale
            // data.
            LabelPrinterList = new ObservableCollection<Printer_SignDto>();

            // One dto is created per query below; only opertype changes, selecting the tag kind.
            kitchengetListDto dto = new kitchengetListDto();

            //要同步打印签和打印机的话要额外调用下面两个方法，但是API打印签传的类型以前没这个字段
            IDataSynBusiness.SynTableData<t_kitchen_set>(ByHelper.HLocalValue.KitchenSet);
            // Local tables are synced before the lists are read, so that what follows reflects the
            // latest server state.
            IDataSynBusiness.SynTableData<t_cloudprinter_set>(ByHelper.HLocalValue.PrinterDish);
            IDataSynBusiness.SynTableData<t_mp_store_type>(ByHelper.HLocalValue.StoreType);

            //设置列表中打印机库列表
            BusinessResult busResult = IApiPrintBusiness.PrintGetList(false);
            // The cast assumes the API's Data is an ObservableCollection<Printer_SignDto>; a
            // failed or empty call leaves the empty list set above.
            if (busResult.Success && busResult.Data != null)
            {
                PrinterList = (ObservableCollection<Printer_SignDto>)busResult.Data;
            }

            //设置列表中打印机库列表
            BusinessResult busResult2 = IApiPrintBusiness.PrintLabelGetList(false);
            if (busResult2.Success && busResult2.Data != null)
            {
                LabelPrinterList = (ObservableCollection<Printer_SignDto>)busResult2.Data;
            }

            //设置列表中打印机库列表
            dto.opertype = ((int)HEnumBase.EnumPrintSignType.Pay).ToString();
            // opertype Pay selects pay tags.
            BusinessResult busResult3 = IApiPrintBusiness.kitchengetList(dto, false);
            if (busResult3.Success && busResult3.Data != null)
            {
                printSign1 = (ObservableCollection<Print_SignDto>)busResult3.Data;
            }
            //设置列表中打印机库列表
            dto = new kitchengetListDto();
            // opertype Order selects kitchen/order tags.
            dto.opertype = ((int)HEnumBase.EnumPrintSignType.Order).ToString();
            busResult3 = IApiPrintBusiness.kitchengetList(dto, false);
            if (busResult3.Success && busResult3.Data != null)
            {
                printSign2 = (ObservableCollection<Print_SignDto>)busResult3.Data;
            }
            //设置列表中打印机库列表
            dto = new kitchengetListDto();
            // opertype Label selects label tags.
            dto.opertype = ((int)HEnumBase.EnumPrintSignType.Label).ToString();
            busResult3 = IApiPrintBusiness.kitchengetList(dto, false);
            if (busResult3.Success && busResult3.Data != null)
            {
                printSign3 = (ObservableCollection<Print_SignDto>)busResult3.Data;
            }

            //切换到UI线程
            System.Windows.Application.Current.Dispatcher.BeginInvoke(
            new Action(delegate
            {
                // Runs on the UI thread because it fills the bound collections. Any exception is
                // logged, and the remaining lists are left without rows or add tiles.
                try
                {
                    int itemrow = 1;

                    #region 小票打印机

                    // Builds one display row per receipt printer rather than binding the API
                    // objects directly.
                    if (PrinterList != null && PrinterList.Count() > 0)
                    {

                        foreach (Printer_SignDto s in PrinterList)//菜谱表
                        {
                            itemrow = itemrow + 1;

                            Printer_SignDto b = new Printer_SignDto();
                            b.name = s.name;
                            string engtype = "";
                            string engtext1 = "";
                            string engtext2 = "";

                            // The second line shows the width followed by a localized suffix.
                            engtext2 = s.width + ByHelper.HLocalValue.grne56;

                            //打印机打印方式标志【1\标签打印机UBS打印】【2\标签打印机网线方式】【3\标签打印机串口方式】【4、USB打印方式】【5、串口打印方式】【6、以太网方式打印】【7以太网-网线打印方式】
                            switch (s.printflag)
                            {
                                // The first display line depends on how the printer connects: the
                                // USB constant and "7" show the driver name, "5" the IP, "6" the
                                // port number, "8" comno under a MAC label, and everything else
                                // comno as a COM port.
                                case ByHelper.HLocalValue.USB:
                                    engtext1 = ByHelper.HLocalValue.Printers + s.divername;
                                    break;
                                case "5":
                                    engtext1 = ByHelper.HLocalValue.IP + s.ip;
                                    break;
                                case "6":
                                    engtext1 = ByHelper.HLocalValue.PortName + s.pono;
                                    break;
                                case "7":
                                    engtext1 = ByHelper.HLocalValue.Printers + s.divername;
                                    break;
                                case "8":
                                    engtext1 = ByHelper.HLocalValue.MACAddress + s.comno;
                                    break;
                                default:
                                    engtext1 = ByHelper.HLocalValue.COMPort + s.comno;
                                    break;
                            }

                            b.lineinfo1 = engtext1;
                            b.lineinfo2 = ByHelper.HLocalValue.PrinterParam + engtext2;
                            b.PrinterListVisibility = Visibility.Visible;
                            b.PrinterListAddVisibility = Visibility.Hidden;
                            // Only printers on this machine, or with no machine number, are
                            // listed. Printers belonging to other terminals stay hidden.
                            if (s.machno == CommBusiness.MachNo
                                || string.IsNullOrWhiteSpace(s.machno))
                            {
                                BindPrinterList.Add(b);
                            }
                        }
                    }
                    // A final placeholder row with the list content hidden and the add button
                    // visible, so the grid always ends with an add tile, even when empty.
                    Printer_SignDto c = new Printer_SignDto();
                    c.PrinterListVisibility = Visibility.Hidden;
                    c.PrinterListAddVisibility = Visibility.Visible;
                    BindPrinterList.Add(c);
                    #endregion
                    #region 标签打印机
                    if (LabelPrinterList != null && LabelPrinterList.Count() > 0)
                    {
                        foreach (Printer_SignDto s in LabelPrinterList)//菜谱表
                        {
                            itemrow = itemrow + 1;

                            Printer_SignDto b = new Printer_SignDto();
                            b.name = s.name;
                            string engtype = "";
                            string engtext1 = "";
                            string engtext2 = "";

                            // The label size text reads width, separator, height and suffix.
                            engtext2 = s.width
                                + ByHelper.HLocalValue.grns34
                                + s.height
                                + ByHelper.HLocalValue.gbcj89;

                            //打印机打印方式标志【1\标签打印机UBS打印】【2\标签打印机网线方式】【3\标签打印机串口方式】【4、USB打印方式】【5、串口打印方式】【6、以太网方式打印】【7以太网-网线打印方式】
                            switch (s.printflag)
                            {
                                // The same connection mapping as for receipt printers, with
                                // label-specific prefixes.
                                case ByHelper.HLocalValue.USB:
                                    engtext1 = ByHelper.HLocalValue.PrinterName + s.divername;
                                    break;
                                case "5":
                                    engtext1 = ByHelper.HLocalValue.erfg21 + s.ip;
                                    break;
                                case "6":
                                    engtext1 = ByHelper.HLocalValue.gbnh90 + s.pono;
                                    break;
                                case "7":
                                    engtext1 = ByHelper.HLocalValue.PrinterName + s.divername;
                                    break;
                                case "8":
                                    engtext1 = ByHelper.HLocalValue.bgy6 + s.comno;
                                    break;
                                default:
                                    engtext1 = ByHelper.HLocalValue.vfge45 + s.comno;
                                    break;
                            }

                            b.lineinfo1 = engtext1;
                            b.lineinfo2 = ByHelper.HLocalValue.srye35 + engtext2;
                            b.PrinterListVisibility = Visibility.Visible;
                            b.PrinterListAddVisibility = Visibility.Hidden;
                            // The same machine filter applies to label printers.
                            if (s.machno == CommBusiness.MachNo
                                || string.IsNullOrWhiteSpace(s.machno))
                            {
                                BindLabelPrinterList.Add(b);
                            }
                        }
                    }
                    // Trailing add tile for label printers.
                    Printer_SignDto d = new Printer_SignDto();
                    d.PrinterListVisibility = Visibility.Hidden;
                    d.PrinterListAddVisibility = Visibility.Visible;
                    BindLabelPrinterList.Add(d);
                    #endregion
                    #region 打印签
                    // Pay tags: each count field adds a text fragment only when it is non-blank
                    // and greater than zero.
                    if (printSign1 != null && printSign1.Count() > 0)
                    {
                        foreach (Print_SignDto s in printSign1)//菜谱表
                        {
                            Print_SignDto b = new Print_SignDto();
                            b.name = s.name;
                            b.orderprintflag = s.orderprintflag;
                            b.kcprintflag = s.kcprintflag;
                            b.yjprintflag = s.yjprintflag;
                            b.jzprintflag = s.jzprintflag;
                            string engtype = "";
                            string engtext1 = "";
                            string engtext2 = "";
                            // Convert.ToInt32 throws on non-numeric text. That exception goes to
                            // the catch at the end, so later tags and lists are not built.
                            if (!string.IsNullOrWhiteSpace(s.yjorder) && Convert.ToInt32(s.yjorder) > 0)
                            {
                                engtext1 += ByHelper.HLocalValue.dgfd13 + Convert.ToInt32(s.yjorder).ToString() + ByHelper.HLocalValue.fhgd36;
                            }
                            if (!string.IsNullOrWhiteSpace(s.jzorder) && Convert.ToInt32(s.jzorder) > 0)
                            {
                                engtext1 += ByHelper.HLocalValue.fjde46 + Convert.ToInt32(s.jzorder).ToString() + ByHelper.HLocalValue.srfg35;
                            }
                            if (!string.IsNullOrWhiteSpace(s.kdorder) && Convert.ToInt32(s.kdorder) > 0)
                            {
                                engtext1 += ByHelper.HLocalValue.erge54 + Convert.ToInt32(s.kdorder).ToString() + ByHelper.HLocalValue.gahd38;
                            }
                            if (!string.IsNullOrWhiteSpace(s.ydaorder) && Convert.ToInt32(s.ydaorder) > 0)
                            {
                                engtext1 += ByHelper.HLocalValue.fhnm66 + Convert.ToInt32(s.ydaorder).ToString() + ByHelper.HLocalValue.uygf46;
                            }
                            if (!string.IsNullOrWhiteSpace(s.czorder) && Convert.ToInt32(s.czorder) > 0)
                            {
                                engtext1 += ByHelper.HLocalValue.rgdg35 + Convert.ToInt32(s.czorder).ToString() + ByHelper.HLocalValue.vhdj47;
                            }

                            b.lineinfo1 = engtext1;
                            if (!string.IsNullOrWhiteSpace(s.jborder) && Convert.ToInt32(s.jborder) > 0)
                            {
                                engtype += ByHelper.HLocalValue.vfdh49 + Convert.ToInt32(s.jborder).ToString() + ByHelper.HLocalValue.hnrk36;
                            }
                            if (!string.IsNullOrWhiteSpace(s.ydorder) && Convert.ToInt32(s.ydorder) > 0)
                            {
                                engtype += ByHelper.HLocalValue.fhfg35 + Convert.ToInt32(s.ydorder).ToString() + ByHelper.HLocalValue.gfdg33;
                            }
                            if (!string.IsNullOrWhiteSpace(s.jcorder) && Convert.ToInt32(s.jcorder) > 0)
                            {
                                engtype += ByHelper.HLocalValue.gvfd38 + Convert.ToInt32(s.jcorder).ToString() + ByHelper.HLocalValue.gfds32;
                            }
                            if (!string.IsNullOrWhiteSpace(s.yajorder) && Convert.ToInt32(s.yajorder) > 0)
                            {
                                engtype += ByHelper.HLocalValue.vfde44 + Convert.ToInt32(s.yajorder).ToString() + "；";
                            }
                            if (!string.IsNullOrWhiteSpace(s.ztorder) && Convert.ToInt32(s.ztorder) > 0)
                            {
                                engtype += ByHelper.HLocalValue.vfgd34 + Convert.ToInt32(s.ztorder).ToString() + ByHelper.HLocalValue.jhdg28;
                            }

                            b.lineinfo2 = engtype;
                            b.PrintSignListVisibility = Visibility.Visible;
                            b.PrintSignListAddVisibility = Visibility.Hidden;
                            BindPayPrintSignList.Add(b);
                        }
                    }
                    // Trailing add tile for pay tags.
                    Print_SignDto e = new Print_SignDto();
                    e.PrintSignListVisibility = Visibility.Hidden;
                    e.PrintSignListAddVisibility = Visibility.Visible;
                    BindPayPrintSignList.Add(e);

                    if (printSign2 != null && printSign2.Count() > 0)
                    {
                        foreach (Print_SignDto s in printSign2)//菜谱表
                        {
                            Print_SignDto b = new Print_SignDto();
                            b.name = s.name;
                            string engtype = ByHelper.HLocalValue.rgje36 + s.areaname;
                            string engtext1 = "";
                            string engtext2 = "";

                            b.lineinfo1 = engtype;
                            // Example: a cporder of "2" adds its prefix, then "2", then its
                            // suffix; "0" or blank adds nothing.
                            if (!string.IsNullOrWhiteSpace(s.cporder) && Convert.ToInt32(s.cporder) > 0)
                            {
                                engtext2 += ByHelper.HLocalValue.erfd22 + Convert.ToInt32(s.cporder).ToString() + ByHelper.HLocalValue.dgvj52;
                            }
                            if (!string.IsNullOrWhiteSpace(s.tcorder) && Convert.ToInt32(s.tcorder) > 0)
                            {
                                engtext2 += ByHelper.HLocalValue.gvfe44 + Convert.ToInt32(s.tcorder).ToString() + ByHelper.HLocalValue.fhgc37;
                            }
                            if (!string.IsNullOrWhiteSpace(s.ccorder) && Convert.ToInt32(s.ccorder) > 0)
                            {
                                engtext2 += ByHelper.HLocalValue.fjde46 + Convert.ToInt32(s.ccorder).ToString() + ByHelper.HLocalValue.rgrk36;
                            }
                            if (!string.IsNullOrWhiteSpace(s.qcorder) && Convert.ToInt32(s.qcorder) > 0)
                            {
                                engtext2 += ByHelper.HLocalValue.gfvd12 + Convert.ToInt32(s.qcorder).ToString() + ByHelper.HLocalValue.ryul29;
                            }
                            if (!string.IsNullOrWhiteSpace(s.gqorder) && Convert.ToInt32(s.gqorder) > 0)
                            {
                                engtext2 += ByHelper.HLocalValue.rtkf47 + Convert.ToInt32(s.gqorder).ToString() + ByHelper.HLocalValue.erfb25;
                            }
                            if (!string.IsNullOrWhiteSpace(s.ztorder) && Convert.ToInt32(s.ztorder) > 0)
                            {
                                engtext2 += ByHelper.HLocalValue.egtm84 + Convert.ToInt32(s.ztorder).ToString() + ByHelper.HLocalValue.rtth35;
                            }

                            b.lineinfo2 = engtext2;
                            b.PrintSignListVisibility = Visibility.Visible;
                            b.PrintSignListAddVisibility = Visibility.Hidden;
                            BindPrintSignList.Add(b);
                        }
                    }
                    // Trailing add tile for kitchen tags.
                    Print_SignDto f = new Print_SignDto();
                    f.PrintSignListVisibility = Visibility.Hidden;
                    f.PrintSignListAddVisibility = Visibility.Visible;
                    BindPrintSignList.Add(f);

                    //打印标签签列表
                    if (printSign3 != null && printSign3.Count() > 0)
                    {
                        foreach (Print_SignDto s in printSign3)//菜谱表
                        {
                            Print_SignDto b = new Print_SignDto();
                            b.name = s.name;
                            string engtext1 = "";
                            string engtext2 = "";

                            if (!string.IsNullOrWhiteSpace(s.btorder) && Convert.ToInt32(s.btorder) > 0)
                            {
                                engtext2 += ByHelper.HLocalValue.qwwe52 + Convert.ToInt32(s.btorder).ToString() + ByHelper.HLocalValue.hnxcvs33;
                            }

                            b.lineinfo2 = engtext2;
                            b.PrintSignListVisibility = Visibility.Visible;
                            b.PrintSignListAddVisibility = Visibility.Hidden;
                            BindLabelPrintSignList.Add(b);
                        }
                    }
                    // Trailing add tile for label tags.
                    Print_SignDto g = new Print_SignDto();
                    g.PrintSignListVisibility = Visibility.Hidden;
                    g.PrintSignListAddVisibility = Visibility.Visible;
                    BindLabelPrintSignList.Add(g);

                    #endregion
                }
                catch (Exception ex)
                {
                    // Only the message text is logged; no error is shown to the user.
                    Log4NetService.NotesToFile(ByHelper.HLocalValue.mnhy67 + ex.Message);
                }
            })
            , null);
        }
        /// <summary>
        /// 添加打印签
        /// </summary>
        private void AddAllPrinSign()
        {
            // Routes by the active tag tab: 0 pay, 1 kitchen, 2 label. Any other index behaves
            // like 0.
            switch (LeftTabSignSelectedIndex)
            {
                case 0://收银签
                    AddPayPrintSignSet();
                    break;
                case 1://厨打签
                    AddPrintSignSet();
                    break;
                case 2://标签签
                    AddLabelPrintSignSet();
                    break;
                default://收银签
                    AddPayPrintSignSet();
                    break;
            }
        }

        /// <summary>
        /// 加打印签
        /// </summary>
        private void AddPrintSignSet()
        {
            // Kitchen tags can be added only where MainMachFlag is true; elsewhere a message is
            // shown and no dialog opens.
            if (!HostCommBusiness.MainMachFlag())
            {
                CMessageBox.Show(ByHelper.HLocalValue.wgsd63, 3, "");
                return;
            }

            // ShowDialog returns bool?: both true and null trigger a reload, and only an explicit
            // false skips it.
            bool? result = new DishSetView(EnumOperateStatus.Add, null).ShowDialog(OwnerWindow);
            if (result != false)
            {
                InitDataAsync();
            }
        }
        /// <summary>
        /// 加打印签
        /// </summary>
        private void AddPayPrintSignSet()
        {
            // No main-machine check applies to pay tags.
            bool? result = new PayPrintSetView(EnumOperateStatus.Add, null).ShowDialog(OwnerWindow);
            if (result != false)
            {
                InitDataAsync();
            }
        }
        /// <summary>
        /// 加打印签标签
        /// </summary>
        private void AddLabelPrintSignSet()
        {
            // No main-machine check applies to label tags.
            bool? result = new LabelPrintSetView(EnumOperateStatus.Add, null).ShowDialog(OwnerWindow);
            if (result != false)
            {
                InitDataAsync();
            }
        }

        /// <summary>
        /// 操作打印签
        /// </summary>
        private void PrintSignOperate(object a)
        {
            // A null t leaves the previous current tag in place, so the dialog edits whichever tag
            // was last chosen on that tab.
            Print_SignDto t = a as Print_SignDto;
            switch (LeftTabSignSelectedIndex)
            {
                case 0://收银签
                    if (t != null)
                    {
                        CurrPayPrintSign = (Print_SignDto)t;
                    }
                    // An explicit false from the dialog skips the reload; any other result reloads
                    // everything.
                    bool? resultpay = new PayPrintSetView(EnumOperateStatus.Modi, CurrPayPrintSign).ShowDialog(OwnerWindow);
                    if (resultpay == false)
                    {
                        return;
                    }
                    else
                    {
                        InitDataAsync();
                    }
                    break;
                case 1://厨打签
                    // Kitchen tag editing has the same main-machine rule as adding.
                    if (!HostCommBusiness.MainMachFlag())
                    {
                        CMessageBox.Show(ByHelper.HLocalValue.gbdm81, 3, "");
                        return;
                    }
                    if (t != null)
                    {
                        CurrPrintSign = (Print_SignDto)t;
                    }
                    bool? result = new DishSetView(EnumOperateStatus.Modi, CurrPrintSign).ShowDialog(OwnerWindow);
                    if (result == false)
                    {
                        return;
                    }
                    else
                    {
                        InitDataAsync();
                    }
                    break;

                case 2://标签签
                    if (t != null)
                    {
                        CurrLabelPrintSign = (Print_SignDto)t;
                    }
                    // Label tags are edited through LabelPrintSetView; a non-false result reloads.
                    bool? resultlable = new LabelPrintSetView(EnumOperateStatus.Modi, CurrLabelPrintSign).ShowDialog(OwnerWindow);
                    if (resultlable == false)
                    {
                        return;
                    }
                    else
                    {
                        InitDataAsync();
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 删除打印签
        /// </summary>
        /// <param name="a"></param>
        private void PrintSignDelete(object a)
        {
            // The main-machine rule applies only on the kitchen tab; pay and label tags can be
            // deleted from any machine.
            if (LeftTabSignSelectedIndex == 1 && !HostCommBusiness.MainMachFlag())
            {
                CMessageBox.Show(ByHelper.HLocalValue.gbdm81, 3, "");
                return;
            }
            Print_SignDto t = a as Print_SignDto;
            if (t != null)
            {
                // The clicked tag is stored in CurrPrintSign on every tab, and kitchendel below is
                // used for all three tag kinds.
                CurrPrintSign = t;
            }
            // With neither a clicked row nor an earlier selection there is nothing to delete.
            if (CurrPrintSign == null)
            {
                CMessageBox.Show(ByHelper.HLocalValue.NoPrintSign, 3, "");
                return;
            }
            // Only an explicit Cancel aborts; any other result goes on to delete.
            if (CMessageBox.Show(ByHelper.HLocalValue.dfdg77, "", CMessageBoxButton.OKCancel) == CMessageBoxResult.Cancel)
            {
                return;
            }

            // On success the lists are reloaded, a confirmation shows, and BaseOKClose runs. On
            // failure only an error message shows.
            BusinessResult ret = IApiPrintBusiness.kitchendel(CurrPrintSign, false);
            if (ret.Success)
            {
                InitDataAsync();
                CMessageBox.ShowOK(ByHelper.HLocalValue.irtgd83, "", 15);
                BaseOKClose();

            }
            else
            {
                CMessageBox.Show(ByHelper.HLocalValue.axcff12 + ret.Message, 3, "");
            }
        }
        #endregion

        #region 打印模板

        /// <summary>
        /// 修改打印模板
        /// </summary>
        private void RepModelManage()
        {
            // Switches the top tab before the browser opens.
            TopTabSelectedIndex = 5;

            // Defaults to the configured server domain. A non-empty ModifyWebUrl setting replaces
            // it with the part before the marker string.
            string url = Constants.SERVER_DOMAIN_NAME;
            //自建打印模板采用URL传参密码方式
            string configUrl = System.Configuration.ConfigurationManager.AppSettings["ModifyWebUrl"];
            if (!string.IsNullOrWhiteSpace(configUrl))
            {
                // The setting must contain the marker: IndexOf returns -1 otherwise, and Substring
                // rejects a negative length.
                int index = configUrl.IndexOf(ByHelper.HLocalValue.argfdg62);
                url = configUrl.Substring(0, index);
            }

            string accountID = CommBusiness.systemParam.StoreInfo.account;
            string ucode = CommBusiness.systemParam.SysUserModel.code;
            string upwd = CommBusiness.systemParam.SysUserModel.pwd;
            // The logged copy uses six asterisks in place of the password; the opened URL carries
            // the real one.
            string logUrl = string.Format(ByHelper.HLocalValue.etiuer13, url, accountID, ucode, "******");
            url = string.Format(ByHelper.HLocalValue.etiuer13, url, accountID, ucode, upwd);

            // The full URL, password included, is placed on the clipboard before the browser
            // opens.
            ClipboardText(url);
            Log4NetService.NotesToFile(ByHelper.HLocalValue.tktryr36 + logUrl);
            // Process.Start with a URL hands it to the system's default handler, usually the
            // browser.
            Process.Start(url);

            // Shows the template-manager notice after the browser launches.
            CMessageBox.ShowRepManage(ByHelper.HLocalValue.gnth87, ByHelper.HLocalValue.ngfed33);

            try
            {
                // Minimizing is best effort: any exception is logged and the method returns
                // normally.
                MsgBusiness.RepModelMinWindowState(null);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(ByHelper.HLocalValue.qsfadd18 + ex.Message);
            }
        }

        /// <summary>
        /// 执行打印模板行操作（本地打印和标签打印）
        /// </summary>
        /// <param name="a"></param>
        private void BillRepetorOperate(object a)
        {
            // A non-null parameter must be a PrintRepListDto or the cast throws. A null parameter
            // reuses the earlier SelectBillRep.
            if (a != null)
            {
                PrintRepListDto t = (PrintRepListDto)a;
                SelectBillRep = t;
            }
            if (SelectBillRep != null)
            {
                // Asks the server to make this template active, sending its id, a fixed localized
                // value, its type, printtype and printsize.
                BusinessResult busResult = IApiPrintBusiness.UpdatePrintStyle(SelectBillRep.repmodel.id.ToString(), ByHelper.HLocalValue.grf32,
                    SelectBillRep.repmodel.type.ToString(), SelectBillRep.repmodel.printtype, SelectBillRep.repmodel.printsize, false);
                if (busResult.Success)
                {
                    string t = "";
                    // The server's returned value goes into the local use-flag update. Only then
                    // is the receipt list reloaded, so the active marker shows.
                    if (busResult.Data != null)
                    {
                        t = busResult.Data.ToString();

                        IPrnModelBusiness.UpdatePrintModelUseFlag(t, SelectBillRep.repmodel.type, SelectBillRep.repmodel.printtype, SelectBillRep.repmodel.printsize);

                        // The reload uses the selected template's printtype and printsize instead
                        // of ModelRepType and the width selector. The list then shows that
                        // template's group.
                        BillRepList = IPrnModelBusiness.GetSpecPrinRepList(
                            RepTabSelectedIndex, SelectBillRep.repmodel.printtype, SelectBillRep.repmodel.printsize, 42,
                            t_Print_Valueone, t_Print_Valuetwo, t_Print_Valuethree, t_Print_Valuefour);
                    }
                    // The success message is shown even when Data is null and no local update took
                    // place.
                    CMessageBox.Show(ByHelper.HLocalValue.SwitchSuccess, 3, "");
                }
                else
                {
                    CMessageBox.Show(ByHelper.HLocalValue.SwitchFailed + busResult.Message, 3, "");
                }
            }
            else
            {
                // No template was clicked or previously selected.
                CMessageBox.Show(ByHelper.HLocalValue.ServeQrr3, 3, "");
            }
        }
        /// <summary>
        /// 预览打印模板行执行预览动作
        /// </summary>
        /// <param name="a"></param>
        private void BillRepetorPreview(object a)
        {
            // A null parameter keeps the previous PreviewBillRep, but the popup is still shown.
            if (a != null)
            {
                PreviewBillRep = (PrintRepListDto)a;
            }
            bShowpopRep = true;
        }

        /// <summary>
        /// 编辑打印模板行执行编辑动作
        /// </summary>
        /// <param name="a"></param>
        private void BillRepetorEdit(object a)
        {
            PrintRepListDto t = new PrintRepListDto();
            // A null parameter stops with a message before any URL is built.
            if (a != null)
            {
                t = (PrintRepListDto)a;
            }
            else
            {
                CMessageBox.Show(ByHelper.HLocalValue.WrongOpt85, 3, "");
                return;
            }

            // Base URL derivation, with the same marker precondition as RepModelManage.
            string url = Constants.SERVER_DOMAIN_NAME;
            //自建打印模板采用URL传参密码方式
            string configUrl = System.Configuration.ConfigurationManager.AppSettings["ModifyWebUrl"];
            if (!string.IsNullOrWhiteSpace(configUrl))
            {
                int index = configUrl.IndexOf(ByHelper.HLocalValue.argfdg62);
                url = configUrl.Substring(0, index);
            }

            string accountID = CommBusiness.systemParam.StoreInfo.account;
            string ucode = CommBusiness.systemParam.SysUserModel.code;
            string upwd = CommBusiness.systemParam.SysUserModel.pwd;
            string logUrl;
            // Type 14 is formatted as a label template URL and everything else as a receipt
            // template URL. Both carry type, id, printtype, printsize and code.
            if (t.repmodel.type == 14)//标签小票
            {
                // The log copy masks the password; the opened URL below carries the real one.
                logUrl = string.Format(ByHelper.HLocalValue.ertr60, url, accountID, ucode, "******", t.repmodel.type, t.repmodel.id, t.repmodel.printtype, t.repmodel.printsize, t.repmodel.code);
                url = string.Format(ByHelper.HLocalValue.ertr60, url, accountID, ucode, upwd, t.repmodel.type, t.repmodel.id, t.repmodel.printtype, t.repmodel.printsize, t.repmodel.code);
            }
            else
            {
                logUrl = string.Format(ByHelper.HLocalValue.iouk57, url, accountID, ucode, "******", t.repmodel.type, t.repmodel.id, t.repmodel.printtype, t.repmodel.printsize, t.repmodel.code);
                url = string.Format(ByHelper.HLocalValue.iouk57, url, accountID, ucode, upwd, t.repmodel.type, t.repmodel.id, t.repmodel.printtype, t.repmodel.printsize, t.repmodel.code);
            }


            // The clipboard gets the full URL, as in RepModelManage.
            ClipboardText(url);
            Log4NetService.NotesToFile(ByHelper.HLocalValue.rdrk62 + logUrl);
            Process.Start(url);

            // Shows the editor notice, then tries to minimize, as in RepModelManage.
            CMessageBox.ShowRepManage(ByHelper.HLocalValue.rtyu57, ByHelper.HLocalValue.rksd27);

            try
            {
                MsgBusiness.RepModelMinWindowState(null);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(ByHelper.HLocalValue.iufr39 + ex.Message);
            }
        }
        /// <summary>
        /// 执行关闭预览变量弹层
        /// </summary>
        /// <param name="a"></param>
        private void ActionCloseRepPreviewCommand(object a)
        {
            // Only hides the popup; PreviewBillRep keeps its value.
            bShowpopRep = false;
        }
        /// <summary>
        /// 选择打印模板
        /// </summary>
        /// <param name="a"></param>
        private void SelectedBillRep(object a)
        {
            // Only records the selection; switching the active template happens in
            // BillRepetorOperate.
            if (a != null)
            {
                PrintRepListDto t = (PrintRepListDto)a;
                SelectBillRep = t;
            }
        }

        /// <summary>
        /// 选择打印机
        /// </summary>
        /// <param name="a"></param>
        private void SelectPrint(object a)
        {

        }
        /// <summary>
        /// 选择打印签
        /// </summary>
        /// <param name="a"></param>
        private void SelectPrintSign(object a)
        {

        }
        /// <summary>
        /// 执行打印机行操作（暂停\启动\删除）
        /// </summary>
        /// <param name="a"></param>
        private void PrinterOperate(object a)
        {
            //打印机打印方式标志【1\标签打印机UBS打印】【2\标签打印机网线方式】【3\标签打印机串口方式】【4、USB打印方式】【5、串口打印方式】【6、以太网方式打印】【7以太网-网线打印方式】
            int flag = 1;
            // Flag 1 opens the dialog in receipt printer mode and 2 in label printer mode,
            // following the active printer tab.
            if (LeftTabPrinterSelectedIndex == 0)
            {
                flag = 1;
            }
            else
            {
                flag = 2;
            }
            // Unlike StartPrinter, a parameter that is not a printer does nothing: there is no
            // fallback to CurrPrinter.
            Printer_SignDto t = a as Printer_SignDto;
            if (t != null)
            {
                CurrPrinter = t;
                // Any result other than an explicit false reloads all lists.
                bool? result = new PrinterSetNewView(EnumOperateStatus.Modi, CurrPrinter, flag).ShowDialog(OwnerWindow);
                if (result != false)
                {
                    InitDataAsync();
                }
            }

        }
        /// <summary>
        /// 添加打印机设置
        /// </summary>
        private void AddPrinterSet()
        {
            //打印机打印方式标志【1\标签打印机UBS打印】【2\标签打印机网线方式】【3\标签打印机串口方式】【4、USB打印方式】【5、串口打印方式】【6、以太网方式打印】【7以太网-网线打印方式】
            int flag = 1;
            // Same tab-to-flag rule as PrinterOperate, so the new printer is created as receipt or
            // label to match the tab.
            if (LeftTabPrinterSelectedIndex == 0)
            {
                flag = 1;
            }
            else
            {
                flag = 2;
            }

            // Add mode passes a null printer; a non-false result reloads all lists.
            bool? result = new PrinterSetNewView(EnumOperateStatus.Add, null, flag).ShowDialog(OwnerWindow);
            if (result != false)
            {
                InitDataAsync();
            }
        }

        /// <summary>
        /// 表格宽度变化执行改变动作
        /// </summary>
        /// <param name="obj"></param>
        public void ActionRepSelectionChangedCommand(object obj)
        {

            // The initial value is always replaced, because every branch of the switch assigns
            // str.
            string str = ByHelper.HLocalValue.ty99;
            // Maps indexes 0 to 3 to their own size codes; any other index takes the default code.
            switch (PaperWidthSelectedIndex)
            {
                case 0:
                    str = ByHelper.HLocalValue.yu100;
                    break;
                case 1:
                    str = ByHelper.HLocalValue.tyu101;
                    break;
                case 2:
                    str = ByHelper.HLocalValue.tyu102;
                    break;
                case 3:
                    str = ByHelper.HLocalValue.uyt103;
                    break;
                default:
                    str = ByHelper.HLocalValue.tyu104;
                    break;
            }
            // The tab and template type stay as they are, and only the size code changes.
            BillRepList = IPrnModelBusiness.GetSpecPrinRepList(
                RepTabSelectedIndex, ModelRepType, str, 42,
                t_Print_Valueone, t_Print_Valuetwo, t_Print_Valuethree, t_Print_Valuefour);
        }
        /// <summary>
        /// 标签表格宽度变化执行改变动作
        /// </summary>
        /// <param name="obj"></param>
        public void ActionLabelRepSelectionChangedCommand(object obj)
        {
            // Starts null, but every branch including the default assigns a code.
            string str = null;
            // Indexes 0 to 4 map to their own size codes; anything else takes the default code.
            switch (LabelPaperWidthSelectedIndex)
            {
                case 0:
                    str = ByHelper.HLocalValue.fghy67;
                    break;
                case 1:
                    str = ByHelper.HLocalValue.fgt66;
                    break;
                case 2:
                    str = ByHelper.HLocalValue.gru62;
                    break;
                case 3:
                    str = ByHelper.HLocalValue.dfghj97;
                    break;
                case 4:
                    str = ByHelper.HLocalValue.tyu96;
                    break;
                default:
                    str = ByHelper.HLocalValue.uyt95;
                    break;
            }
            // Reloads label templates with the current label tab and type.
            LabelBillRepList = IPrnModelBusiness.GetSpecPrinRepList(
                RepLabelTabSelectedIndex, LabelModelRepType, str, 42,
                t_Print_Valueone, t_Print_Valuetwo, t_Print_Valuethree, t_Print_Valuefour);
        }
        /// <summary>
        /// 执行文本复制到粘贴板
        /// </summary>
        /// <param name="url"></param>
        private void ClipboardText(string url)
        {
            // Clipboard access can throw, for example when another process holds the clipboard.
            // Any exception is logged and swallowed.
            try
            {
                DataObject dataObject = new DataObject();
                if (dataObject != null)
                {
                    // An empty or null URL leaves the DataObject empty, yet it is still set on the
                    // clipboard, so the earlier clipboard content is replaced.
                    if (!string.IsNullOrEmpty(url))
                    {
                        dataObject.SetText(url);
                    }
                }
                System.Windows.Clipboard.SetDataObject(dataObject);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(ByHelper.HLocalValue.gndn48 + ex.Message);
            }
        }

        /// <summary>
        /// 打印模板纸宽切换执行改变动作
        /// </summary>
        /// <param name="obj"></param>
        public void ActionRepSizeSelectionChangedCommand(object obj)
        {
            // Same structure as the receipt selection handler, but with its own set of size codes
            // for each index.
            string str = ByHelper.HLocalValue.yuih63;
            switch (PaperWidthSelectedIndex)
            {
                case 0:
                    str = ByHelper.HLocalValue.vvmn66;
                    break;
                case 1:
                    str = ByHelper.HLocalValue.rjbn65;
                    break;
                case 2:
                    str = ByHelper.HLocalValue.uioj64;
                    break;
                case 3:
                    str = ByHelper.HLocalValue.runi66;
                    break;
                default:
                    str = ByHelper.HLocalValue.tyi65;
                    break;
            }
            // Reloads receipt templates for the new width, keeping the current tab and type.
            BillRepList = IPrnModelBusiness.GetSpecPrinRepList(
                RepTabSelectedIndex, ModelRepType, str, 42,
                t_Print_Valueone, t_Print_Valuetwo, t_Print_Valuethree, t_Print_Valuefour);
        }
        /// <summary>
        /// 打印模板标签纸宽切换执行改变动作
        /// </summary>
        /// <param name="obj"></param>
        public void ActionLabelRepSizeSelectionChangedCommand(object obj)
        {
            // Label width change: indexes 0 to 4 and a default each give a size code.
            string str = null;
            switch (LabelPaperWidthSelectedIndex)
            {
                case 0:
                    str = ByHelper.HLocalValue.uyui66;
                    break;
                case 1:
                    str = ByHelper.HLocalValue.tq20;
                    break;
                case 2:
                    str = ByHelper.HLocalValue.erg49;
                    break;
                case 3:
                    str = ByHelper.HLocalValue.dfij86;
                    break;
                case 4:
                    str = ByHelper.HLocalValue.dfgdf95;
                    break;
                default:
                    str = ByHelper.HLocalValue.dfgf96;
                    break;
            }
            // Reloads label templates for the new width.
            LabelBillRepList = IPrnModelBusiness.GetSpecPrinRepList(
                RepLabelTabSelectedIndex, LabelModelRepType, str, 42,
                t_Print_Valueone, t_Print_Valuetwo, t_Print_Valuethree, t_Print_Valuefour);
        }

        /// <summary>
        /// 打印模板类型切换执行改变动作
        /// </summary>
        /// <param name="obj"></param>
        public void ActionRepModeTypeSelectionChangedCommand(object obj)
        {
            // Type change for receipts: the code still comes from PaperWidthSelectedIndex, while
            // the new type reaches the call through ModelRepType.
            string str = ByHelper.HLocalValue.trfw16;
            switch (PaperWidthSelectedIndex)
            {
                case 0:
                    str = ByHelper.HLocalValue.rsw12;
                    break;
                case 1:
                    str = ByHelper.HLocalValue.vrg31;
                    break;
                case 2:
                    str = ByHelper.HLocalValue.bfd37;
                    break;
                case 3:
                    str = ByHelper.HLocalValue.trew17;
                    break;
                default:
                    str = ByHelper.HLocalValue.ty0;
                    break;
            }
            // Picks up whatever ModelRepType the view has bound by now.
            BillRepList = IPrnModelBusiness.GetSpecPrinRepList(
                RepTabSelectedIndex, ModelRepType, str, 42,
                t_Print_Valueone, t_Print_Valuetwo, t_Print_Valuethree, t_Print_Valuefour);
        }
        /// <summary>
        /// 打印模板标签纸类型宽切换执行改变动作
        /// </summary>
        /// <param name="obj"></param>
        public void ActionLabelRepModeTypeSelectionChangedCommand(object obj)
        {
            // Type change for labels: the size code comes from LabelPaperWidthSelectedIndex, and
            // the new type comes through LabelModelRepType.
            string str = null;
            switch (LabelPaperWidthSelectedIndex)
            {
                case 0:
                    str = ByHelper.HLocalValue.vfty72;
                    break;
                case 1:
                    str = ByHelper.HLocalValue.fgth85;
                    break;
                case 2:
                    str = ByHelper.HLocalValue.howin78;
                    break;
                case 3:
                    str = ByHelper.HLocalValue.verf52;
                    break;
                case 4:
                    str = ByHelper.HLocalValue.dfryt66;
                    break;
                default:
                    str = ByHelper.HLocalValue.vfr69;
                    break;
            }
            // Reloads label templates with the new type.
            LabelBillRepList = IPrnModelBusiness.GetSpecPrinRepList(
                RepLabelTabSelectedIndex, LabelModelRepType, str, 42,
                t_Print_Valueone, t_Print_Valuetwo, t_Print_Valuethree, t_Print_Valuefour);
        }

        /// <summary>
        /// 获取打印机队列中的任务数
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>
        public int ListPrinterQueue(string printerName)
        {
            // Returns 0 when the queue reports no job collection.
            int jobCount = 0;
            // Reads the Windows spooler on this machine; GetPrintQueue throws when no queue has
            // that name.
            using (LocalPrintServer printServer = new LocalPrintServer())
            using (PrintQueue printQueue = printServer.GetPrintQueue(printerName))
            {
                // Refresh reloads the queue's properties, so the job count is read as of this call.
                printQueue.Refresh();
                using (PrintJobInfoCollection jobs = printQueue.GetPrintJobInfoCollection())
                {
                    if (jobs != null)
                    {
                        // The job collection's entries are counted.
                        jobCount = jobs.Count();
                    }
                }
            }
            return jobCount;
        }

        /// <summary>
        /// 展示提示执行动作
        /// </summary>
        /// <param name="obj"></param>
        private void ActionShowTipsCommand(object obj)
        {
            // A null sender shows no tooltip.
            if (obj == null) return;
            Button _button = null;
            try
            {
                // A sender that is not a Button throws here. The error is logged, and the null
                // check below then returns.
                _button = (Button)obj;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(ByHelper.HLocalValue.efgbg4 + ex.ToString());
            }
            // Buttons without a Tag get no tooltip.
            if (_button == null || _button.Tag == null) return;
            string _tag = _button.Tag.ToString();
            // The Tag text selects one of two tooltip messages; any other tag shows nothing.
            if (_tag.Equals(ByHelper.HLocalValue.EKKL))
            {
                CMessageBox.ToopTipShow(_button, ByHelper.HLocalValue.BYCLOUDFW);
            }
            else if (_tag.Equals(ByHelper.HLocalValue.ByCloud))
            {
                CMessageBox.ToopTipShow(_button, ByHelper.HLocalValue.EditPrintReport);
            }
        }
        /// <summary>
        /// 输出打印任务集合页向上
        /// </summary>
        private void PrintTaskListPageUp()
        {
            // Does nothing before the footer exists.
            if (PrintTaskListFooter == null) return;
            // Example: from page 3 this loads page 2; on page 1 nothing happens.
            if (PrintTaskListFooter.CurrentPage > 1)
            {
                GetPrintTaskListPageData(PrintTaskListFooter.CurrentPage - 1);
            }
        }
        /// <summary>
        /// 输出打印任务集合页向下
        /// </summary>
        private void PrintTaskListPageDown()
        {
            if (PrintTaskListFooter == null) return;
            // Example: with PageCount 4, page 3 loads page 4, and page 4 stays where it is.
            // PageCount comes from the last page-1 query.
            if (PrintTaskListFooter.CurrentPage < PrintTaskListFooter.PageCount)
            {
                GetPrintTaskListPageData(PrintTaskListFooter.CurrentPage + 1);
            }
        }
        /// <summary>
        /// 输出查询绑定打印任务集合
        /// </summary>
        private void QueryBindPrintLogList()
        {
            // Restarts at page 1, which also recomputes RowCount and PageCount.
            GetPrintTaskListPageData(1);
        }
        /// <summary>
        /// 打印所选打印任务选中的单据
        /// 对应t_print_log表里一次生成的数据打印
        /// </summary>
        private void RePrint()
        {
            // A print-log row must be selected; otherwise a message shows and nothing is sent.
            if (CurrprintTaskDto == null)
            {
                CMessageBox.Show(ByHelper.HLocalValue.Beeo12, 3, "");
                return;
            }

            // Anything other than OK cancels.
            if (CMessageBox.Show(ByHelper.HLocalValue.grg50, ByHelper.HLocalValue.mura43, CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }

            // Fetches every log row that shares the selected masteronlyid, so the whole group is
            // reprinted rather than a single row.
            List<t_print_logDto> PrintLogList = IPrnModelBusiness.GetPrintLogListByMasterOnlyID(CommBusiness.GetSID(), CurrprintTaskDto.masteronlyid);
            t_printer_kitchen_setDto printer = new t_printer_kitchen_setDto();
            //获取打印机
            printerkitchenList = IPrnModelBusiness.GetPrinterKitchenList();
            int maxnumber = 42;
            if (printerkitchenList != null)
            {
                // The printer is found by the selected row's dishid. With no match a message
                // shows; with a null list the method ends silently.
                t_printer_kitchen_setDto s = printerkitchenList.FirstOrDefault(a => a.dishid == CurrprintTaskDto.dishid);
                if (s != null)
                {
                    printer = printerkitchenList.FirstOrDefault(a => a.dishid == CurrprintTaskDto.dishid);

                    PrinterParam printParam = new PrinterParam();
                    //获取打印次数
                    PrnSendModel prnModel = new PrnSendModel();

                    // Characters per line follow the printer width: 58 gives 32, 76 gives 40, 80
                    // gives 42, and any other width gives 32. For example a width 76 printer sends
                    // PrnWordWidth "40".
                    switch (printer.width)
                    {
                        case 58:
                            maxnumber = 32;
                            break;
                        case 76:
                            maxnumber = 40;
                            break;
                        case 80:
                            maxnumber = 42;
                            break;
                        default:
                            maxnumber = 32;
                            break;

                    }
                    // Connection parameters depend on printflag, which is 1, 2, 3, 6 or 7. Any
                    // other value leaves PrnPortType and the port fields unset, and only the name,
                    // width and baud are filled below.
                    switch (printer.printflag)
                    {
                        case 1:
                            printParam.PrnPortType = ByHelper.HLocalValue.USB;
                            printParam.PrnDrvByUSB = ByHelper.HLocalValue.hjtg34;
                            break;
                        case 2:
                            printParam.PrnPortType = ByHelper.HLocalValue.USB;
                            printParam.PrnDrvByUSB = ByHelper.HLocalValue.UBSTag;
                            break;
                        case 3:
                            printParam.PrnPortType = ByHelper.HLocalValue.norn90;
                            printParam.PrnPort = s.comno;
                            printParam.PrnDrvByUSB = ByHelper.HLocalValue.PrintEXEMessage;
                            break;
                        case 6:
                            printParam.PrnPortType = ByHelper.HLocalValue.ui66;
                            printParam.PrnPort = ByHelper.HLocalValue.FFe998;
                            printParam.PrnDrvByUSB = ByHelper.HLocalValue.hjtg34;
                            break;
                        case 7:
                            printParam.PrnPortType = ByHelper.HLocalValue.nbcv57;
                            printParam.PrnIPAddress = s.ip;
                            printParam.PrnPort = ByHelper.HLocalValue.ry54;
                            printParam.PrnDrvByUSB = ByHelper.HLocalValue.vbxd99;
                            break;
                    }
                    // Name, character width and baud are set for every connection type.
                    printParam.PrnName = s.divername;
                    printParam.PrnWordWidth = maxnumber.ToString();
                    printParam.PrnBaud = s.baudname;
                    // A reprint always sends one copy and is marked as a reprint.
                    prnModel.PrnTicketNums = 1;//打印张数
                    prnModel.TicketRePrint = true; //是否补打

                    // With no logs in the group, nothing is printed and no message is shown.
                    if (PrintLogList != null && PrintLogList.Count() > 0)
                    {
                        print_send_infoDto data = new print_send_infoDto();
                        data.PrintLogList = new List<t_print_logDto>();
                        data.PrintLogList = PrintLogList;
                        data.Printer = s;

                        data.PrnTicketInfoList = new List<PrnTicketInfo>();
                        // MakeCDDTicket builds the tickets from the logs, the printer width, the
                        // printer settings and the reprint flag. The result replaces the empty
                        // list created on the line before.
                        data.PrnTicketInfoList = IPrintService.MakeCDDTicket(PrintLogList, s.width, s, printParam, prnModel.TicketRePrint);

                        // Sets a shared CommBusiness flag before printing.
                        CommBusiness.ReturnDishPrintFlag = ByHelper.HLocalValue.gfd15;

                        // Sends the tickets. prodchgflag is taken from the first log in the group,
                        // so all logs in a group share that setting.
                        IPrintService.PrintHandle(data.PrnTicketInfoList, data.Printer,
                            data.PrintLogList[0].prodchgflag, prnModel.PrnTicketNums, 1, 1, data.TicketAddPrint,
                            prnModel.TicketRePrint);

                        return;
                    }
                }
                else
                {
                    // The selected row's dish has no printer setting, so there is nothing to
                    // reprint to.
                    CMessageBox.Show(ByHelper.HLocalValue.NoPrinterCan, 3, "");
                    return;
                }
            }
        }
        /// <summary>
        /// 执行绑定打印任务集合重置
        /// </summary>
        private void ResetBindPrintLogList()
        {
            // Clears only the grid rows; the footer and filters keep their values until the next
            // query.
            printTaskDtoList.Clear();
        }
        #region 内部方法
        /// <summary>
        ///  输出执行查询绑定打印任务集合
        /// </summary>
        /// <param name="PageIndex"></param>
        private void GetPrintTaskListPageData(int PageIndex)
        {
            // Empty strings mean no filter, so the "all" choices are turned into empty strings
            // before the query.
            string s_printpono = "";
            string s_billtype = "";
            // ByHelper.ALL on the printer filter becomes an empty string.
            if (SelectPrintpono == ByHelper.ALL)
            {
                s_printpono = "";
            }
            else
            {
                s_printpono = SelectPrintpono;
            }
            // The grne57 value on the bill type filter becomes an empty string.
            if (SelectBillType == ByHelper.HLocalValue.grne57)
            {
                s_billtype = "";
            }
            else
            {
                s_billtype = SelectBillType;
            }


            // Cleared before the query, so a failed query leaves the grid empty rather than
            // showing the previous page.
            printTaskDtoList.Clear();
            // Sends the InputCode text, the printer and bill type filters, PageSize and the page
            // number.
            BusinessResult busResult = IPrnModelBusiness.GetBindPrintLogList(InputCode, s_printpono, s_billtype, PrintTaskListFooter.PageSize, PageIndex);
            // The requested page is recorded even when no data comes back.
            PrintTaskListFooter.CurrentPage = PageIndex;
            // No array means no rows and no totals change.
            if (busResult.ArrayData == null)
            {
                return;
            }
            // ArrayData is an object array: index 0 holds the row count, index 1 the page count
            // and index 2 the page's log rows.
            if (((object[])busResult.ArrayData)[2] != null)
            {
                OrgprintTaskDtoList = (ObservableCollection<t_print_logDto>)((object[])busResult.ArrayData)[2];

                if (OrgprintTaskDtoList != null && OrgprintTaskDtoList.Count() > 0)
                {
                    foreach (t_print_logDto c in OrgprintTaskDtoList)
                    {
                        // Adds a row only when no row with its masteronlyid is shown yet. Example:
                        // three logs of one job show as a single row, the first one returned.
                        if (printTaskDtoList.Where(u => u.masteronlyid == c.masteronlyid).Count() <= 0)
                        {
                            printTaskDtoList.Add(c);
                        }
                    }
                }
            }
            //查询页码第一页时才赋值
            if (PageIndex == 1)
            {
                // Reset to 0 first, so a missing value shows 0 instead of the previous query's
                // count.
                PrintTaskListFooter.RowCount = 0;
                if (((object[])busResult.ArrayData)[0] != null)
                {
                    PrintTaskListFooter.RowCount = Convert.ToInt32(((object[])busResult.ArrayData)[0]);
                }
                // Reset to 0 first, so a missing page count disables page down;
                // PrintTaskListPageDown then sees CurrentPage ≥ PageCount.
                PrintTaskListFooter.PageCount = 0;
                if (((object[])busResult.ArrayData)[1] != null)
                {
                    PrintTaskListFooter.PageCount = Convert.ToInt32(((object[])busResult.ArrayData)[1]);
                }
            }
        }
        #endregion
        #endregion

    }
}
