/*
 * Backs the print management screen: it loads printers and three kinds of station lists from the
 * print service, pages through print log records for reprinting, and lets the user switch or
 * preview the report template for each report tab. The constructor starts a background refresh of
 * the printer and station lists, fills the four print-value objects that every report-list load
 * passes along, loads the report list for tab 1 and queries the first page of print logs. Add and
 * edit commands open dialogs and then call BindPrintSign to rebuild the bound lists. The paging
 * commands and QueryPrintTaskList share PrintTaskListFooter as their page state. BindPrintSign and
 * BindPrintSignInBackground run the same sync, fetch and label-building steps, differing only in
 * the thread they start on and the flag they pass to the service calls.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Models;
using Models.BaseModels;
using Models.DBModels;
using Models.DtoModels;
using Models.EqualMapper;
using Models.LicenceModels;
using Models.PrintModels;
using Newtonsoft.Json;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Models.ReportModels;
using SeviceLayer;
using Models.DtoModels.WebSkdbModels;

namespace DravaTro.ViewModel.PrintManage
{
    /// <summary>
    /// 打印管理ViewModel
    /// </summary>
    public class PrintManageViewModel : BaseViewModel
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public PrintManageViewModel()
        {
            //默认选择项
            this.LeftTabSelectedIndex = 0;
            // Both navigation indexes start at the first tab; the report tab index is set further
            // down, just before the first report list load that reads it.
            this.TopTabSelectedIndex = 0;
            //初始化页尾模型
            this.PrintTaskListFooter = new PageFooterModel();
            // The 15 here matches the page size QueryPrintTaskList requests. The footer must exist
            // before QueryPrintTaskList runs at the end of the constructor, because that method
            // writes CurrentPage without a null check.
            this.PrintTaskListFooter.PageSize = 15;

            // Passing true hands the work to a thread-pool task and returns at once, so the
            // constructor goes on while tables sync and the service lists load; the bound printer
            // and station lists are filled later through the dispatcher.
            BindPrintSign(true);

            #region 初始模拟数据
            // Fixed header-level values for the print fields. Together with details,
            // orderArrayData and orderPayArrayData they are passed to every GetAllPrinRepList
            // call, so each report in the list is built with this content. Times use the
            // yyyy-MM-dd HH:mm:ss pattern, and the arrival time is now plus three days.
            formArrayData.amt = "1000";
            formArrayData.arrivalmin = "30";
            formArrayData.arrivaltime = System.DateTime.Now.AddDays(3).ToString("yyyy-MM-dd HH:mm:ss");
            formArrayData.billno = "12345";
            formArrayData.capitalmoney = "壹佰贰拾圆整";
            formArrayData.createtime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            formArrayData.downpayment = "20";
            formArrayData.giveamt = "10";
            formArrayData.givemoney = "30";
            formArrayData.logintime = "2019-07-02 14:24:00";
            formArrayData.logouttime = "2019-07-08 18:22:00";
            // Unlike the literal values around it, the machine number is read from CommBusiness,
            // so it is the one of the running machine.
            formArrayData.machno = CommBusiness.GetMachNo();
            formArrayData.mobile = "135888888888";
            formArrayData.name = "张三";
            formArrayData.nowmoney = "89.5";
            formArrayData.opername = "管理员";
            formArrayData.payway = "现金";
            formArrayData.perpersonprice = "40";
            formArrayData.person = "4";
            formArrayData.personnum = "10";
            formArrayData.remark = "预订备注";
            formArrayData.salecnt = "90";
            formArrayData.salename = "市场";
            formArrayData.servername = "员工";
            formArrayData.storename = "示例餐厅";
            formArrayData.tablecode = "222";
            formArrayData.tablenames = "101,102";
            formArrayData.tableno = "101";
            formArrayData.takecode = "2";
            formArrayData.totalamt = "1900";
            formArrayData.typename = "大包间";
            formArrayData.validate = "2019-07-03 12:10:22";
            formArrayData.vipno = "12000";
            formArrayData.tablename = "101";
            formArrayData.isort = "2";
            formArrayData.customername = "客户";
            formArrayData.tel = "4008888888";
            formArrayData.address = "长沙";
            formArrayData.phoneList = "13788888888";
            formArrayData.customer = "20+10";

            // Two detail rows whose text fields are all empty are added, so the details list
            // handed to report rendering holds two entries.
            t_print_valuetwoDto detail = new t_print_valuetwoDto();
            detail.amt = "";
            detail.cooktext = "";
            detail.inqty = "";
            detail.price = "";
            detail.productname = "";
            detail.productname_qty_amt = "";
            detail.productname_qty_rramt = "";
            detail.productname_rrprice_qty_rramt = "";
            detail.qty = "";
            details.Add(detail);

            detail = new t_print_valuetwoDto();
            detail.amt = "";
            detail.cooktext = "";
            detail.inqty = "";
            detail.price = "";
            detail.productname = "";
            detail.productname_qty_amt = "";
            detail.productname_qty_rramt = "";
            detail.productname_rrprice_qty_rramt = "";
            detail.qty = "";
            details.Add(detail);

            //实收金额
            orderArrayData.amt = "2000";
            ////抵扣金额
            orderArrayData.dscamt = "150";
            ////合计实收
            orderArrayData.hjsr = "1950";
            //低消金额
            orderArrayData.lowamt = "200";
            //付款金额
            orderArrayData.payamt = "700";
            //付款信息
            orderArrayData.payinfo = "现金";
            //菜品付款
            orderArrayData.payment = "10";
            //付款签名图片
            orderArrayData.qianming = "";
            //备注
            orderArrayData.remark = "这是备注";
            //服务费
            orderArrayData.serviceamt = "30";
            //门店地址
            orderArrayData.storeaddress = "长沙市雨花区";
            //门店电话
            orderArrayData.storemobile = "4008888888";
            //结算金额
            orderArrayData.sumamt = "1890";
            //总桌台数
            orderArrayData.tablesumamt = "1";
            //Vip实收
            orderArrayData.vipsr = "1950";
            //营业实收
            orderArrayData.yysr = "1900";
            //左单原台
            orderArrayData.zdyt = "备用";
            //配送费-商家
            orderArrayData.psprice = "22";
            //打包费
            orderArrayData.bagamt = "22";
            //结算总数量
            orderArrayData.sumqty = "22";
            //包装费
            orderArrayData.packageamt = "10";
            //外卖配送费
            orderArrayData.deliverfee = "10";
            //外卖折扣
            orderArrayData.takeoutfavour = "10";
            //商家优惠
            orderArrayData.shopfavour = "10";
            //商家优惠总汇
            orderArrayData.sumfavour = "10";

            // Pay-level fields. paytime and printtime use the compact yyyyMMddHHmmss pattern,
            // fourteen digits from year to second, unlike the dash-separated times in
            // formArrayData.
            orderPayArrayData.cashname = "现金";
            orderPayArrayData.payscan = "";
            orderPayArrayData.paytime = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            orderPayArrayData.printname = "美味快餐";
            orderPayArrayData.printtime = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            orderPayArrayData.salename = "营业员1";
            orderPayArrayData.storeaddress = "长沙市雨花区";
            orderPayArrayData.storemobile = "4008888888";
            orderPayArrayData.zdyt = "";
            orderPayArrayData.payinfo = "现金";
            #endregion

            //1财务 2厨打 3标签 默认查看财务所有报表
            this.RepTabSelectedIndex = 1;
            //初始化模拟打印所需参数，可用于模拟打印报表
            BillRepList = prnModelBus.GetAllPrinRepList(1, 42, formArrayData, details, orderArrayData, orderPayArrayData);
            // Loads page 1 of the print logs. SelectPrintpono still holds
            // CommBusiness.g_PrintOrderNo at this point, so the query runs without an order-number
            // filter and also sets the row and page totals.
            QueryPrintTaskList(1);
        }

        #endregion 构造函数

        #region 私有属性

        /// <summary>
        /// Service objects created for each view model instance. apiPrintService supplies the
        /// printer list, the station lists and report style switching, each as a result with
        /// Success, Data and Message. prnModelBus covers report lists, print logs, kitchen settings
        /// and local printers. dataSynBus syncs tables before the lists are rebuilt.
        /// </summary>
        IApiPrintBusiness apiPrintService = new ApiPrintBusiness();
        IPrnModelBusiness prnModelBus = new PrnModelBusiness();
        IDataSynBusiness dataSynBus = new DataSynBusiness();
        //用于补打的打印数据
        IPrintService printService = new PrintService();

        #endregion 私有属性

        #region 模拟打印所用到的部分转换参数对象
        /// <summary>
        /// These four objects are filled once in the constructor and never reassigned in this
        /// class, so every report-list reload renders with the same values.
        /// </summary>
        t_print_valueoneDto formArrayData = new t_print_valueoneDto();
        List<t_print_valuetwoDto> details = new List<t_print_valuetwoDto>();
        t_print_valuethreeDto orderArrayData = new t_print_valuethreeDto();
        t_print_valuefourDto orderPayArrayData = new t_print_valuefourDto();
        #endregion

        /// <summary>
        /// Starts as CommBusiness.g_PrintOrderNo. QueryPrintTaskList treats that value as "no order
        /// chosen" and sends an empty order number; any other value is sent as entered.
        /// </summary>
        private string _SelectPrintpono = CommBusiness.g_PrintOrderNo;
        /// <summary>
        /// 输入预览订单号
        /// </summary>
        public string SelectPrintpono
        {
            get { return _SelectPrintpono; }
            set
            {
                _SelectPrintpono = value;
                RaisePropertyChanged(() => SelectPrintpono);

            }
        }

        /// <summary>
        /// QueryPrintTaskList replaces this collection with the one returned for the page rather
        /// than refilling it; ResetCommand clears whichever instance is current.
        /// </summary>
        private ObservableCollection<t_print_logDto> _printTaskDtoList = new ObservableCollection<t_print_logDto>();

        /// <summary>
        /// 打印任务列表输出
        /// </summary>
        public ObservableCollection<t_print_logDto> printTaskDtoList
        {
            get { return _printTaskDtoList; }
            set
            {
                _printTaskDtoList = value;
                RaisePropertyChanged(() => printTaskDtoList);
            }
        }

        /// <summary>
        /// Reloaded from prnModelBus on every reprint and searched by dish id to find the kitchen
        /// printer settings for the ticket.
        /// </summary>
        private List<t_printer_kitchen_setDto> _dishkitchensetlist = new List<t_printer_kitchen_setDto>();

        #region 页头页尾属性

        /// <summary>
        /// Holds the printers returned by PrintGetList. BindPrintSign first sets it to an empty
        /// collection, so it stays empty when the call fails or returns no data.
        /// </summary>
        private ObservableCollection<Printer_SignDto> _PrinterList;
        /// <summary>
        /// 选择打印机列表
        /// </summary>
        public ObservableCollection<Printer_SignDto> PrinterList
        {
            get { return _PrinterList; }
            set
            {
                _PrinterList = value;
                RaisePropertyChanged(() => PrinterList);
            }
        }

        /// <summary>
        /// Refilled from prnModelBus.GetAllLocalPrinterList on every BindPrintSign run.
        /// </summary>
        private Dictionary<string, string> _SelectPrinterList;
        /// <summary>
        /// /本地读取的打印机列表
        /// </summary>
        public Dictionary<string, string> SelectPrinterList
        {
            get { return _SelectPrinterList; }
            set
            {
                _SelectPrinterList = value;
                RaisePropertyChanged(() => SelectPrinterList);
            }
        }

        private ObservableCollection<Print_SignDto> _PrintSignList;
        /// <summary>
        /// 选择菜品档口打印列表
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

        #endregion

        #region 辅助属性

        private int _LeftTabSelectedIndex;
        /// <summary>
        /// 左导航
        /// </summary>
        public int LeftTabSelectedIndex
        {
            get { return _LeftTabSelectedIndex; }
            set
            {
                _LeftTabSelectedIndex = value;
                RaisePropertyChanged(() => LeftTabSelectedIndex);
            }
        }

        /// <summary>
        /// Report tab passed to GetAllPrinRepList when the report list is reloaded after a tab
        /// change or a style switch.
        /// </summary>
        private int _RepTabSelectedIndex;
        public int RepTabSelectedIndex
        {
            get { return _RepTabSelectedIndex; }
            set
            {
                _RepTabSelectedIndex = value;
                RaisePropertyChanged(() => RepTabSelectedIndex);
            }
        }

        /// <summary>
        /// Chooses the dialog PrintSignOperateCommand opens: 0 uses PayPrintSetView, 1 uses
        /// DishSetView and 2 uses LabelPrintSetView. Any other value skips the dialog and only
        /// rebuilds the lists.
        /// </summary>
        private int _LeftTabSignSelectedIndex;
        public int LeftTabSignSelectedIndex
        {
            get { return _LeftTabSignSelectedIndex; }
            set
            {
                _LeftTabSignSelectedIndex = value;
                RaisePropertyChanged(() => LeftTabSignSelectedIndex);
            }
        }

        private int _TopTabSelectedIndex;
        /// <summary>
        /// 右导航
        /// </summary>
        public int TopTabSelectedIndex
        {
            get { return _TopTabSelectedIndex; }
            set
            {
                _TopTabSelectedIndex = value;
                RaisePropertyChanged(() => TopTabSelectedIndex);
            }
        }

        /// <summary>
        /// Search text passed as the first argument of GetBindPrintLogList; null or empty values
        /// are passed through unchanged.
        /// </summary>
        private string _InputCode;

        public string InputCode
        {
            get { return _InputCode; }
            set
            {
                _InputCode = value;
                RaisePropertyChanged(() => InputCode);
            }
        }

        #endregion

        /// <summary>
        /// Replaced as a whole by GetAllPrinRepList at construction, on a report tab change, and
        /// after a successful style switch that returned data.
        /// </summary>
        ObservableCollection<PrintRepListDto> _BillRepList;
        /// <summary>
        /// 集合
        /// </summary>
        public ObservableCollection<PrintRepListDto> BillRepList
        {
            get { return _BillRepList; }
            set
            {
                _BillRepList = value;
                RaisePropertyChanged(() => BillRepList);
            }
        }



        /// <summary>
        /// Set by SelectedBillRepCommand or BillRepOperateCommand. BillRepOperateCommand reads
        /// repmodel.id and repmodel.type from it.
        /// </summary>
        PrintRepListDto _SelectBillRep;
        /// <summary>
        /// 报表选择
        /// </summary>
        public PrintRepListDto SelectBillRep
        {
            get { return _SelectBillRep; }
            set
            {
                _SelectBillRep = value;
                RaisePropertyChanged(() => SelectBillRep);
            }
        }
        /// <summary>
        /// Shown in the popup while bShowpopRep is true. A preview opened without an argument shows
        /// whichever report was set last.
        /// </summary>
        PrintRepListDto _PreviewBillRep;
        /// <summary>
        /// 报表预览
        /// </summary>
        public PrintRepListDto PreviewBillRep
        {
            get { return _PreviewBillRep; }
            set
            {
                _PreviewBillRep = value;
                RaisePropertyChanged(() => PreviewBillRep);
            }
        }
        #region 辅助属性

        /// <summary>
        /// Rebuilt by BindPrintSign from PrinterList, with two display lines set on each entry.
        /// </summary>
        private ObservableCollection<Printer_SignDto> _BindPrinterList;
        /// <summary>
        /// 绑定打印机列表
        /// </summary>
        public ObservableCollection<Printer_SignDto> BindPrinterList
        {
            get { return _BindPrinterList; }
            set
            {
                _BindPrinterList = value;
                RaisePropertyChanged(() => BindPrinterList);
            }
        }

        /// <summary>
        /// Set by BillRepPreviewCommand and cleared by CloseRepPreviewCommand to show or hide the
        /// report preview popup.
        /// </summary>
        private bool _bShowpopRep;
        public bool bShowpopRep
        {
            get { return _bShowpopRep; }
            set
            {
                _bShowpopRep = value;
                RaisePropertyChanged(() => bShowpopRep);
            }
        }

        /// <summary>
        /// Filled from the opertype 2 station query, with an area line and a line of the nonzero
        /// order fields.
        /// </summary>
        private ObservableCollection<Print_SignDto> _BindPrintSignList;
        /// <summary>
        /// 绑定档口打印列表
        /// </summary>
        public ObservableCollection<Print_SignDto> BindPrintSignList
        {
            get { return _BindPrintSignList; }
            set
            {
                _BindPrintSignList = value;
                RaisePropertyChanged(() => BindPrintSignList);
            }
        }

        /// <summary>
        /// Filled from the opertype 1 station query; each entry gets two lines built from nine
        /// order fields.
        /// </summary>
        private ObservableCollection<Print_SignDto> _BindPayPrintSignList;
        /// <summary>
        /// 绑定挂账打印列表
        /// </summary>
        public ObservableCollection<Print_SignDto> BindPayPrintSignList
        {
            get { return _BindPayPrintSignList; }
            set
            {
                _BindPayPrintSignList = value;
                RaisePropertyChanged(() => BindPayPrintSignList);
            }
        }

        /// <summary>
        /// Filled from the opertype 4 station query; only btorder contributes to its second line.
        /// </summary>
        private ObservableCollection<Print_SignDto> _BindLabelPrintSignList;
        public ObservableCollection<Print_SignDto> BindLabelPrintSignList
        {
            get { return _BindLabelPrintSignList; }
            set
            {
                _BindLabelPrintSignList = value;
                RaisePropertyChanged(() => BindLabelPrintSignList);
            }
        }

        /// <summary>
        /// Last printer passed to PrinterOperateCommand; it is handed to PrinterSetView for
        /// editing.
        /// </summary>
        private Printer_SignDto _CurrPrinter;
        /// <summary>
        /// 当前打印机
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

        /// <summary>
        /// Kept between calls, so PrintSignOperateCommand called without a Print_SignDto reopens
        /// the last station edited on that tab, or passes null if there was none.
        /// </summary>
        private Print_SignDto _CurrPrintSign;
        /// <summary>
        /// 通用选择档口
        /// </summary>
        public Print_SignDto CurrPrintSign
        {
            get { return _CurrPrintSign; }
            set
            {
                _CurrPrintSign = value;
                RaisePropertyChanged(() => CurrPrintSign);
            }
        }

        private Print_SignDto _CurrPayPrintSign;
        /// <summary>
        /// 选择档口-挂账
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

        private Print_SignDto _CurrLabelPrintSign;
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
        /// Selected print log record. ReprintCommand requires it to be non-null and uses its
        /// masteronlyid and dishid.
        /// </summary>
        private t_print_logDto _CurrprintTaskDto;
        /// <summary>
        /// 当前重印
        /// </summary>
        public t_print_logDto CurrprintTaskDto
        {
            get { return _CurrprintTaskDto; }
            set
            {
                _CurrprintTaskDto = value;
                RaisePropertyChanged(() => CurrprintTaskDto);
            }
        }

        #endregion

        /// <summary>
        /// Shared page state. QueryPrintTaskList writes CurrentPage on every call but writes
        /// RowCount and PageCount only for page 1; the paging commands read CurrentPage and
        /// PageCount to decide whether to move.
        /// </summary>
        private PageFooterModel _PrintTaskListFooter;
        /// <summary>
        /// 重印页尾
        /// </summary>
        public PageFooterModel PrintTaskListFooter
        {
            get { return _PrintTaskListFooter; }
            set
            {
                _PrintTaskListFooter = value;
                RaisePropertyChanged(() => PrintTaskListFooter);
            }
        }

        #region 打印机设置相关

        /// <summary>
        /// 查询
        /// </summary>
        public ICommand QueryCommand => new RelayCommand(() =>
        {
            // Restarts from page 1, which also recomputes the row and page totals for the current
            // InputCode and order number.
            QueryPrintTaskList(1);
        });
        /// <summary>
        /// 重置
        /// </summary>
        public ICommand ResetCommand => new RelayCommand(() =>
        {
            //重置
            printTaskDtoList.Clear();
        });
        /// <summary>
        /// 重打
        /// </summary>
        public ICommand ReprintCommand => new RelayCommand(() =>
        {
            // The confirm dialog is reached only when a record is selected; any answer other than
            // Yes cancels with no change.
            if (CurrprintTaskDto == null)
            {
                CMessageBox.Show("请选择需重印的记录！");
                return;
            }
            if (CMessageBox.Show("温馨提醒", "确定进行重打该次的打印任务", CMessageBoxButton.YesNo) != CMessageBoxResult.Yes)
                return;
            #region 异常机制增加重打逻辑
            // Every log row that shares the selected record's masteronlyid under the current SID
            // is reprinted together, not only the selected row.
            var PrintLogList = prnModelBus.GetPrintLogListByMasterOnlyID((long)CommBusiness.GetSID(), CurrprintTaskDto.masteronlyid);
            var dishkitchenSet = new t_printer_kitchen_setDto();
            // The kitchen settings are reloaded each time, so edits made in the set-up dialogs
            // apply to the next reprint.
            _dishkitchensetlist = prnModelBus.GetPrinterKitchenList();

            // When the settings list is null, nothing is printed and no message appears.
            if (_dishkitchensetlist != null)
            {
                // Matches on dishid and takes the first hit; if several settings share a dish id,
                // only the first one is used.
                if (_dishkitchensetlist.FirstOrDefault(p => p.dishid == CurrprintTaskDto.dishid) != null)
                {
                    dishkitchenSet = _dishkitchensetlist.FirstOrDefault(p => p.dishid == CurrprintTaskDto.dishid);
                    // A null or empty log list also ends without printing and without a message.
                    if (PrintLogList != null && PrintLogList.Count() > 0)
                    {
                        print_send_infoDto printInfo = new print_send_infoDto();
                        printInfo.PrintLogList = new List<t_print_logDto>();
                        printInfo.PrintLogList = PrintLogList;
                        printInfo.Printer = dishkitchenSet;
                        printInfo.PrnTicketInfoList = new List<PrnTicketInfo>();
                        // Tickets are laid out for the matched printer's width and sent to that
                        // printer. The prodchgflag of the first log row is passed for the whole
                        // batch.
                        printInfo.PrnTicketInfoList = printService.MakeCDDTicket(PrintLogList, dishkitchenSet.width);
                        printService.PrintHandle(printInfo.PrnTicketInfoList, printInfo.Printer, printInfo.PrintLogList[0].prodchgflag);
                    }
                }
                else
                {
                    // Reached when the settings list exists but no entry has the selected record's
                    // dish id.
                    CMessageBox.Show("未找到此档口的厨打机参数，无法打印此菜品小票", 3);
                    return;
                }
            }
            #endregion
        });

        /// <summary>
        /// 打印机列表页码向上翻页
        /// </summary>
        public ICommand PrintTaskListPageUpCommand => new RelayCommand(() =>
        {
            // With no footer, both paging commands do nothing; the constructor creates the footer,
            // so this only matters if it is later set to null.
            if (PrintTaskListFooter == null)
            {
                return;
            }

            // Example: on page 3, page up queries page 2; on page 1 nothing happens.
            if (PrintTaskListFooter.CurrentPage > 1)
            {
                QueryPrintTaskList(PrintTaskListFooter.CurrentPage - 1);
            }
        });

        /// <summary>
        /// 打印机列表页码向下翻页
        /// </summary>
        public ICommand PrintTaskListPageDownCommand => new RelayCommand(() =>
        {
            if (PrintTaskListFooter == null)
            {
                return;
            }

            // PageCount comes only from the page-1 query. With PageCount 4 and CurrentPage 4, page
            // down does nothing; with PageCount 0 it never moves.
            if (PrintTaskListFooter.CurrentPage < PrintTaskListFooter.PageCount)
            {
                QueryPrintTaskList(PrintTaskListFooter.CurrentPage + 1);
            }
        });

        #endregion

        /// <summary>
        /// 保存参数
        /// </summary>
        public ICommand SaveParamCommand => new RelayCommand(() =>
        {
            CMessageBox.Show("开发中");
        });

        /// <summary>
        /// 添加打印机
        /// </summary>
        public ICommand AddPrinterCommand => new RelayCommand(() =>
        {
            // The dialog opens in EnumOperateStatus.新增 mode with no item. The lists are rebuilt
            // afterwards whatever the dialog returns, on the calling thread, so the screen waits
            // for the sync and service calls.
            new View.PrintManage.PrinterSetView(EnumOperateStatus.新增, null).ShowDialog(OwnerWindow);
            BindPrintSign();
        });
        /// <summary>
        /// 添加档口
        /// </summary>
        public ICommand AddPrintSignCommand => new RelayCommand(() =>
        {
            // Same open-then-rebuild pattern as AddPrinterCommand, here with DishSetView for the
            // opertype 2 stations.
            new View.PrintManage.DishSetView(EnumOperateStatus.新增, null).ShowDialog(OwnerWindow);
            BindPrintSign();
        });
        /// <summary>
        /// 添加档口
        /// </summary>
        public ICommand AddPayPrintSignCommand => new RelayCommand(() =>
        {
            // Same pattern, with PayPrintSetView for the stations shown in BindPayPrintSignList.
            new View.PrintManage.PayPrintSetView(EnumOperateStatus.新增, null).ShowDialog(OwnerWindow);
            BindPrintSign();
        });
        /// <summary>
        /// 添加档口
        /// </summary>
        public ICommand AddLabelPrintSignCommand => new RelayCommand(() =>
        {
            // Same pattern, with LabelPrintSetView for the stations shown in
            // BindLabelPrintSignList.
            new View.PrintManage.LabelPrintSetView(EnumOperateStatus.新增, null).ShowDialog(OwnerWindow);
            BindPrintSign();
        });

        /// <summary>
        /// 档口操作
        /// </summary>
        public ICommand PrintSignOperateCommand => new RelayCommand<object>((obj) =>
        {
            // An argument that is not a Print_SignDto yields null; in that case the current item
            // for the tab is kept rather than overwritten.
            var printsign = obj as Print_SignDto;
            switch (LeftTabSignSelectedIndex)
            {
                case 0:
                    if (printsign != null)
                    {
                        CurrPayPrintSign = printsign;
                    }

                    var res1 = new View.PrintManage.PayPrintSetView(EnumOperateStatus.修改, CurrPayPrintSign).ShowDialog(OwnerWindow);
                    // A result of false returns before the rebuild; any other result falls through
                    // to BindPrintSign after the switch.
                    if (res1 == false)
                    {
                        return;
                    }
                    break;
                case 1:
                    if (printsign != null)
                    {
                        CurrPrintSign = printsign;
                    }

                    // The dish station dialog follows the same rule: false skips the rebuild.
                    var res = new View.PrintManage.DishSetView(EnumOperateStatus.修改, CurrPrintSign).ShowDialog(OwnerWindow);
                    if (res == false)
                    {
                        return;
                    }
                    break;
                case 2:
                    if (printsign != null)
                    {
                        CurrLabelPrintSign = printsign;
                    }

                    // The label dialog follows the same rule as the other two cases.
                    var res2 = new View.PrintManage.LabelPrintSetView(EnumOperateStatus.修改, CurrLabelPrintSign).ShowDialog(OwnerWindow);
                    if (res2 == false)
                    {
                        return;
                    }
                    break;
            }
            // Reached after a dialog that did not return false, or at once when
            // LeftTabSignSelectedIndex is outside 0 to 2.
            BindPrintSign();
        });
        /// <summary>
        /// 返回选中
        /// </summary>
        public ICommand SelectPrintCommand => new RelayCommand<object>((obj) =>
        {
        });

        /// <summary>
        /// 打印机操作
        /// </summary>
        public ICommand PrinterOperateCommand => new RelayCommand<object>((obj) =>
        {
            // When the argument is not a Printer_SignDto, no dialog opens but the lists are still
            // rebuilt.
            var printer = obj as Printer_SignDto;
            if (printer != null)
            {
                CurrPrinter = printer;

                new View.PrintManage.PrinterSetView(EnumOperateStatus.修改, CurrPrinter).ShowDialog(OwnerWindow);
            }
            BindPrintSign();
        });

        /// <summary>
        /// 返回选中
        /// </summary>
        public ICommand SelectedPrintSignCommand => new RelayCommand<object>((obj) =>
        {
        });

        /// <summary>
        /// 切换使用的报表
        /// </summary>
        public ICommand BillRepOperateCommand => new RelayCommand<object>((obj) =>
        {
            // A non-null argument must be a PrintRepListDto, because the direct cast throws on any
            // other type; with no argument the current selection is used.
            if (obj != null)
            {
                var printsign = (PrintRepListDto)obj;
                SelectBillRep = printsign;
            }
            if (SelectBillRep == null)
            {
                CMessageBox.Show("请选择报表");
                return;
            }

            //单表切换
            var res = apiPrintService.UpdatePrintStyle(SelectBillRep.repmodel.id.ToString(), SelectBillRep.repmodel.type.ToString(), SelectBillRep.repmodel.type.ToString(), false);
            // The style update receives the report id, its type twice, and false. On success, a
            // non-null Data value is stored locally for that type, and the current tab's list is
            // then reloaded so it reflects the new in-use mark.
            if (res.Success)
            {
                string DataStrAndFlag = "";
                // When Data is null, no local flag is written and the list is not reloaded, but
                // the success message still shows.
                if (res.Data != null)
                {
                    DataStrAndFlag = res.Data.ToString();
                    //更新本地标记
                    prnModelBus.UpdatePrintModelUseFlag(DataStrAndFlag, SelectBillRep.repmodel.type);
                    //刷新列表
                    BillRepList = prnModelBus.GetAllPrinRepList(RepTabSelectedIndex, 42, formArrayData, details, orderArrayData, orderPayArrayData);

                }
                CMessageBox.Show("操作成功！");
            }
            else
            {
                // The service's message is appended to the failure text.
                CMessageBox.Show("操作失败！" + res.Message);
            }
        });

        /// <summary>
        /// 打印修改后报表预览
        /// </summary>
        public ICommand BillRepPreviewCommand => new RelayCommand<object>((obj) =>
        {
            // The direct cast throws on other types. With a null argument the earlier
            // PreviewBillRep stays and is shown again.
            if (obj != null)
            {
                PreviewBillRep = (PrintRepListDto)obj;
            }
            bShowpopRep = true;
        });

        /// <summary>
        /// 关闭报表预览
        /// </summary>
        public ICommand CloseRepPreviewCommand => new RelayCommand<object>((obj) =>
        {
            // Hides the popup but leaves PreviewBillRep set.
            bShowpopRep = false;
        });

        /// <summary>
        /// 选择打印报表任务
        /// </summary>
        public ICommand SelectedBillRepCommand => new RelayCommand<object>((obj) =>
        {
            // Only changes the selection; nothing is sent to the service until
            // BillRepOperateCommand runs.
            if (obj != null)
            {
                var printsign = (PrintRepListDto)obj;
                SelectBillRep = printsign;
            }
        });

        /// <summary>
        /// 报表选择切换
        /// </summary>
        public ICommand RepSelectionChangedCommand => new RelayCommand<object>(ActionRepSelectionChangedCommand);

        /// <summary>
        /// 重印任务
        /// </summary>
        /// <param name="pageNum"></param>
        private void QueryPrintTaskList(int pageNum)
        {
            var POno = "";
            // CommBusiness.g_PrintOrderNo marks that no order is chosen and maps to an empty order
            // number; any other value, including null, is passed as it stands.
            if (SelectPrintpono == CommBusiness.g_PrintOrderNo)
            {
                POno = "";
            }
            else
            {
                POno = SelectPrintpono;
            }
            // Requests 15 rows of the given page. ArrayData is read as an object array: index 0
            // holds the row count, index 1 the page count and index 2 the collection of log
            // records.
            var listDtos = prnModelBus.GetBindPrintLogList(InputCode, POno, 15, pageNum);
            // CurrentPage is set before the null check, so a query that returns no ArrayData still
            // moves the footer to the requested page.
            PrintTaskListFooter.CurrentPage = pageNum;
            if (listDtos.ArrayData == null)
            {
                return;
            }

            // A null list at index 2 leaves the previous rows on screen.
            if (((object[])listDtos.ArrayData)[2] != null)
            {
                printTaskDtoList = (ObservableCollection<t_print_logDto>)((object[])listDtos.ArrayData)[2];
            }

            // Totals are read only with the first page, and later pages keep them. Example: if
            // page 1 reports 3 pages, moving to page 2 or 3 keeps PageCount at 3.
            if (pageNum == 1)
            {
                // The counts are reset to 0 first, so a missing value does not leave an older
                // total in place.
                PrintTaskListFooter.RowCount = 0;
                if (((object[])listDtos.ArrayData)[0] != null)
                {
                    // Convert.ToInt32 accepts the boxed number or numeric text; any other content
                    // throws.
                    PrintTaskListFooter.RowCount = Convert.ToInt32(((object[])listDtos.ArrayData)[0]);
                }
                PrintTaskListFooter.PageCount = 0;
                if (((object[])listDtos.ArrayData)[1] != null)
                {
                    PrintTaskListFooter.PageCount = Convert.ToInt32(((object[])listDtos.ArrayData)[1]);
                }
            }
        }

        /// <summary>
        /// 报表选择切换
        /// </summary>
        /// <param name="obj"></param>
        public void ActionRepSelectionChangedCommand(object obj)
        {
            // Ignores the argument and reloads with RepTabSelectedIndex, so the binding must have
            // updated that index before the command fires; otherwise the old tab's list is
            // reloaded.
            BillRepList = prnModelBus.GetAllPrinRepList(RepTabSelectedIndex, 42, formArrayData, details, orderArrayData, orderPayArrayData);
        }

        /// <summary>
        /// Runs on the calling thread unless runInBackground is true. The background path is a
        /// separate copy of the same steps that passes false instead of true to PrintGetList and
        /// kitchengetList.
        /// </summary>
        private void BindPrintSign(bool runInBackground = false)
        {
            if (runInBackground)
            {
                // The task is not awaited, so this method returns before any table is synced or
                // any list is rebuilt.
                System.Threading.Tasks.Task.Run(() => BindPrintSignInBackground());
                return;
            }
            // Three tables are synced in this order before any printer or station list is read.
            dataSynBus.SynTableData<t_kitchen_set>("t_printer_kitchen_set");
            dataSynBus.SynTableData<t_cloudprinter_set>("t_printer_info");
            dataSynBus.SynTableData<t_mp_store_type>("T_MP_STORE_TYPE");
            // The bound collections are replaced with new empty ones before the service calls, so
            // the screen shows empty lists until the dispatcher block fills them.
            BindPrinterList = new ObservableCollection<Printer_SignDto>();
            BindPrintSignList = new ObservableCollection<Print_SignDto>();
            BindPayPrintSignList = new ObservableCollection<Print_SignDto>();
            BindLabelPrintSignList = new ObservableCollection<Print_SignDto>();
            SelectPrinterList = prnModelBus.GetAllLocalPrinterList();
            PrinterList = new ObservableCollection<Printer_SignDto>();
            // A failed call or null Data leaves PrinterList as the empty collection set just
            // above.
            var printResult = apiPrintService.PrintGetList(true);
            if (printResult.Success && printResult.Data != null)
            {
                PrinterList = (ObservableCollection<Printer_SignDto>)printResult.Data;

            }
            // The three station queries differ only in opertype: 1 feeds BindPayPrintSignList, 2
            // feeds BindPrintSignList and 4 feeds BindLabelPrintSignList. Each query falls back to
            // an empty collection when the call fails.
            kitchengetListDto temDto = new kitchengetListDto();
            var synchroRes = new ObservableCollection<Print_SignDto>();
            temDto.opertype = "1";
            var kitchenResult = apiPrintService.kitchengetList(temDto, true);
            if (kitchenResult.Success && kitchenResult.Data != null)
            {
                synchroRes = (ObservableCollection<Print_SignDto>)kitchenResult.Data;

            }
            temDto = new kitchengetListDto();
            var areaRes = new ObservableCollection<Print_SignDto>();
            temDto.opertype = "2";
            var areaResult = apiPrintService.kitchengetList(temDto, true);
            if (areaResult.Success && areaResult.Data != null)
            {
                areaRes = (ObservableCollection<Print_SignDto>)areaResult.Data;

            }
            temDto = new kitchengetListDto();
            var lableRes = new ObservableCollection<Print_SignDto>();
            temDto.opertype = "4";
            var lablResult = apiPrintService.kitchengetList(temDto, true);
            if (lablResult.Success && lablResult.Data != null)
            {
                lableRes = (ObservableCollection<Print_SignDto>)lablResult.Data;

            }
            // Dispatcher.Invoke runs the list filling on the application's UI thread and blocks
            // the caller until it finishes; when called from the UI thread it runs inline.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // Any exception, such as an order field that Convert.ToInt32 cannot parse, is
                // logged and stops the filling. The lists keep whatever entries were added before
                // it.
                try
                {
                    //需要更新云端的厨打机
                    if (PrinterList != null && PrinterList.Count() > 0)
                    {
                        // The service's own printer objects get display lines and are added, so
                        // the same instances appear in both PrinterList and BindPrinterList.
                        foreach (var ppsDto in PrinterList)
                        {
                            var printSignDto = new Printer_SignDto();
                            printSignDto.name = ppsDto.name;
                            var temp = "";
                            temp = printSignDto.name;
                            // Only widths 58, 57 and 80 add a suffix. Example: a printer named Bar
                            // with width 80 shows as Bar 80mm; with width 76 it shows just Bar.
                            switch (ppsDto.width)
                            {
                                case "58":
                                    temp += " 58mm";
                                    break;
                                case "57":
                                    temp += " 57mm";
                                    break;
                                case "80":
                                    temp += " 80mm";
                                    break;
                            }
                            ppsDto.lineinfo1 = temp;
                            // The second line is a fixed label followed by chkno.
                            ppsDto.lineinfo2 = "编号：" + ppsDto.chkno;
                            BindPrinterList.Add(ppsDto);
                        }
                    }
                    if (synchroRes != null && synchroRes.Count() > 0)
                    {
                        foreach (var ppsDto in synchroRes)
                        {
                            // Each order field is shown only when it is non-blank and parses to
                            // more than zero, as its label plus the parsed number. Blank values
                            // are skipped without parsing.
                            string temp = "";
                            string temp1 = "";
                            //显示出档口不为空的
                            if (!string.IsNullOrWhiteSpace(ppsDto.yjorder) && Convert.ToInt32(ppsDto.yjorder) > 0)
                            {
                                // Example: yjorder "3", jzorder "0" and kdorder "02" give
                                // yjorder's label with 3, two spaces, then kdorder's label with 2.
                                // The zero value is dropped and the leading zero is lost in
                                // parsing.
                                temp1 += "一级:" + Convert.ToInt32(ppsDto.yjorder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.jzorder) && Convert.ToInt32(ppsDto.jzorder) > 0)
                            {
                                temp1 += "  主食:" + Convert.ToInt32(ppsDto.jzorder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.kdorder) && Convert.ToInt32(ppsDto.kdorder) > 0)
                            {
                                temp1 += "  可对:" + Convert.ToInt32(ppsDto.kdorder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.ydaorder) && Convert.ToInt32(ppsDto.ydaorder) > 0)
                            {
                                temp1 += "  右第一:" + Convert.ToInt32(ppsDto.ydaorder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.czorder) && Convert.ToInt32(ppsDto.czorder) > 0)
                            {
                                temp1 += "  成套:" + Convert.ToInt32(ppsDto.czorder).ToString() + "";
                            }
                            // Five fields build lineinfo1 and four build lineinfo2. Only the
                            // yjorder item has no leading spaces; every other item in both lines
                            // starts with two spaces.
                            ppsDto.lineinfo1 = temp1;
                            if (!string.IsNullOrWhiteSpace(ppsDto.jborder) && Convert.ToInt32(ppsDto.jborder) > 0)
                            {
                                temp += "  冷菜:" + Convert.ToInt32(ppsDto.jborder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.ydorder) && Convert.ToInt32(ppsDto.ydorder) > 0)
                            {
                                temp += "  右定:" + Convert.ToInt32(ppsDto.ydorder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.jcorder) && Convert.ToInt32(ppsDto.jcorder) > 0)
                            {
                                temp += "  禁传:" + Convert.ToInt32(ppsDto.jcorder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.yajorder) && Convert.ToInt32(ppsDto.yajorder) > 0)
                            {
                                temp += "  预加:" + Convert.ToInt32(ppsDto.yajorder).ToString() + "";
                            }
                            ppsDto.lineinfo2 = temp;
                            // Entries from the opertype 1 query go to BindPayPrintSignList.
                            BindPayPrintSignList.Add(ppsDto);
                        }
                    }

                    if (areaRes != null && areaRes.Count() > 0)
                    {
                        foreach (var ppsDto in areaRes)
                        {
                            // The area line is built even when areaname is null or empty, leaving
                            // just the label.
                            ppsDto.lineinfo1 = "区域：" + ppsDto.areaname;

                            string temp = "";
                            //显示出档口不为空的
                            if (!string.IsNullOrWhiteSpace(ppsDto.cporder) && Convert.ToInt32(ppsDto.cporder) > 0)
                            {
                                // Only the cporder item lacks leading spaces, so when cporder is
                                // not shown the line starts with two spaces.
                                temp += "冲菜:" + Convert.ToInt32(ppsDto.cporder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.tcorder) && Convert.ToInt32(ppsDto.tcorder) > 0)
                            {
                                temp += "  退菜:" + Convert.ToInt32(ppsDto.tcorder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.ccorder) && Convert.ToInt32(ppsDto.ccorder) > 0)
                            {
                                temp += "  传菜:" + Convert.ToInt32(ppsDto.ccorder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.qcorder) && Convert.ToInt32(ppsDto.qcorder) > 0)
                            {
                                temp += "  起菜:" + Convert.ToInt32(ppsDto.qcorder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.gqorder) && Convert.ToInt32(ppsDto.gqorder) > 0)
                            {
                                temp += "  估清:" + Convert.ToInt32(ppsDto.gqorder).ToString() + "";
                            }
                            ppsDto.lineinfo2 = temp;
                            // Entries from the opertype 2 query go to BindPrintSignList.
                            BindPrintSignList.Add(ppsDto);
                        }
                    }

                    if (lableRes != null && lableRes.Count() > 0)
                    {
                        foreach (var ppsDto in lableRes)
                        {
                            string temp = "";
                            // Only btorder is considered here, and lineinfo1 is left as the
                            // service returned it.
                            if (!string.IsNullOrWhiteSpace(ppsDto.btorder) && Convert.ToInt32(ppsDto.btorder) > 0)
                            {
                                temp += "标签:" + Convert.ToInt32(ppsDto.btorder).ToString() + "";
                            }
                            ppsDto.lineinfo2 = temp;
                            BindLabelPrintSignList.Add(ppsDto);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logs the exception message with a prefix and does not rethrow, so the caller
                    // gets no signal that the filling stopped.
                    Log4NetService.NotesToFile("加载档口列表失败" + ex.Message);
                }
            });
        }

        /// <summary>
        /// Started through Task.Run by BindPrintSign(true), so the sync and service calls run on a
        /// pool thread and only the list filling is passed to the UI thread.
        /// </summary>
        private void BindPrintSignInBackground()
        {
            dataSynBus.SynTableData<t_kitchen_set>("t_printer_kitchen_set");
            dataSynBus.SynTableData<t_cloudprinter_set>("t_printer_info");
            dataSynBus.SynTableData<t_mp_store_type>("T_MP_STORE_TYPE");
            BindPrinterList = new ObservableCollection<Printer_SignDto>();
            BindPrintSignList = new ObservableCollection<Print_SignDto>();
            BindPayPrintSignList = new ObservableCollection<Print_SignDto>();
            BindLabelPrintSignList = new ObservableCollection<Print_SignDto>();
            SelectPrinterList = prnModelBus.GetAllLocalPrinterList();
            PrinterList = new ObservableCollection<Printer_SignDto>();
            // Apart from the thread, passing false here instead of true is the only difference
            // from BindPrintSign's service calls.
            var printResult = apiPrintService.PrintGetList(false);
            if (printResult.Success && printResult.Data != null)
            {
                PrinterList = (ObservableCollection<Printer_SignDto>)printResult.Data;

            }
            kitchengetListDto temDto = new kitchengetListDto();
            var synchroRes = new ObservableCollection<Print_SignDto>();
            temDto.opertype = "1";
            var kitchenResult = apiPrintService.kitchengetList(temDto, false);
            if (kitchenResult.Success && kitchenResult.Data != null)
            {
                synchroRes = (ObservableCollection<Print_SignDto>)kitchenResult.Data;

            }
            temDto = new kitchengetListDto();
            var areaRes = new ObservableCollection<Print_SignDto>();
            temDto.opertype = "2";
            var areaResult = apiPrintService.kitchengetList(temDto, false);
            if (areaResult.Success && areaResult.Data != null)
            {
                areaRes = (ObservableCollection<Print_SignDto>)areaResult.Data;

            }
            temDto = new kitchengetListDto();
            var lableRes = new ObservableCollection<Print_SignDto>();
            temDto.opertype = "4";
            var lablResult = apiPrintService.kitchengetList(temDto, false);
            if (lablResult.Success && lablResult.Data != null)
            {
                lableRes = (ObservableCollection<Print_SignDto>)lablResult.Data;

            }
            // Invoke blocks this pool thread until the UI thread has filled all four lists or the
            // catch block has logged an error.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    //需要更新云端的厨打机
                    if (PrinterList != null && PrinterList.Count() > 0)
                    {
                        foreach (var ppsDto in PrinterList)
                        {
                            var printSignDto = new Printer_SignDto();
                            printSignDto.name = ppsDto.name;
                            var temp = "";
                            temp = printSignDto.name;
                            // The same width rule applies: only 58, 57 and 80 add a millimetre
                            // suffix to the name.
                            switch (ppsDto.width)
                            {
                                case "58":
                                    temp += " 58mm";
                                    break;
                                case "57":
                                    temp += " 57mm";
                                    break;
                                case "80":
                                    temp += " 80mm";
                                    break;
                            }
                            ppsDto.lineinfo1 = temp;
                            ppsDto.lineinfo2 = "编号：" + ppsDto.chkno;
                            BindPrinterList.Add(ppsDto);
                        }
                    }
                    if (synchroRes != null && synchroRes.Count() > 0)
                    {
                        foreach (var ppsDto in synchroRes)
                        {
                            string temp = "";
                            string temp1 = "";
                            //显示出档口不为空的
                            if (!string.IsNullOrWhiteSpace(ppsDto.yjorder) && Convert.ToInt32(ppsDto.yjorder) > 0)
                            {
                                temp1 += "一级:" + Convert.ToInt32(ppsDto.yjorder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.jzorder) && Convert.ToInt32(ppsDto.jzorder) > 0)
                            {
                                temp1 += "  主食:" + Convert.ToInt32(ppsDto.jzorder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.kdorder) && Convert.ToInt32(ppsDto.kdorder) > 0)
                            {
                                temp1 += "  可对:" + Convert.ToInt32(ppsDto.kdorder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.ydaorder) && Convert.ToInt32(ppsDto.ydaorder) > 0)
                            {
                                temp1 += "  右第一:" + Convert.ToInt32(ppsDto.ydaorder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.czorder) && Convert.ToInt32(ppsDto.czorder) > 0)
                            {
                                temp1 += "  成套:" + Convert.ToInt32(ppsDto.czorder).ToString() + "";
                            }
                            ppsDto.lineinfo1 = temp1;
                            if (!string.IsNullOrWhiteSpace(ppsDto.jborder) && Convert.ToInt32(ppsDto.jborder) > 0)
                            {
                                temp += "  冷菜:" + Convert.ToInt32(ppsDto.jborder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.ydorder) && Convert.ToInt32(ppsDto.ydorder) > 0)
                            {
                                temp += "  右定:" + Convert.ToInt32(ppsDto.ydorder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.jcorder) && Convert.ToInt32(ppsDto.jcorder) > 0)
                            {
                                temp += "  禁传:" + Convert.ToInt32(ppsDto.jcorder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.yajorder) && Convert.ToInt32(ppsDto.yajorder) > 0)
                            {
                                temp += "  预加:" + Convert.ToInt32(ppsDto.yajorder).ToString() + "";
                            }
                            ppsDto.lineinfo2 = temp;
                            BindPayPrintSignList.Add(ppsDto);
                        }
                    }

                    if (areaRes != null && areaRes.Count() > 0)
                    {
                        foreach (var ppsDto in areaRes)
                        {
                            // As in BindPrintSign, an empty area name leaves only the label on the
                            // first line.
                            ppsDto.lineinfo1 = "区域：" + ppsDto.areaname;

                            string temp = "";
                            //显示出档口不为空的
                            if (!string.IsNullOrWhiteSpace(ppsDto.cporder) && Convert.ToInt32(ppsDto.cporder) > 0)
                            {
                                temp += "冲菜:" + Convert.ToInt32(ppsDto.cporder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.tcorder) && Convert.ToInt32(ppsDto.tcorder) > 0)
                            {
                                temp += "  退菜:" + Convert.ToInt32(ppsDto.tcorder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.ccorder) && Convert.ToInt32(ppsDto.ccorder) > 0)
                            {
                                temp += "  传菜:" + Convert.ToInt32(ppsDto.ccorder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.qcorder) && Convert.ToInt32(ppsDto.qcorder) > 0)
                            {
                                temp += "  起菜:" + Convert.ToInt32(ppsDto.qcorder).ToString() + "";
                            }
                            if (!string.IsNullOrWhiteSpace(ppsDto.gqorder) && Convert.ToInt32(ppsDto.gqorder) > 0)
                            {
                                temp += "  估清:" + Convert.ToInt32(ppsDto.gqorder).ToString() + "";
                            }
                            ppsDto.lineinfo2 = temp;
                            BindPrintSignList.Add(ppsDto);
                        }
                    }

                    if (lableRes != null && lableRes.Count() > 0)
                    {
                        foreach (var ppsDto in lableRes)
                        {
                            string temp = "";
                            // Only btorder is checked, as in the synchronous path, so label
                            // stations show at most one item.
                            if (!string.IsNullOrWhiteSpace(ppsDto.btorder) && Convert.ToInt32(ppsDto.btorder) > 0)
                            {
                                temp += "标签:" + Convert.ToInt32(ppsDto.btorder).ToString() + "";
                            }
                            ppsDto.lineinfo2 = temp;
                            BindLabelPrintSignList.Add(ppsDto);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("加载档口列表失败" + ex.Message);
                }
            });
        }
    }
}
