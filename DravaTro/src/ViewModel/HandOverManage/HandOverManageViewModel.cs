/*
 * Totals a shift's figures and builds a handover or business-summary slip, then prints it and, on
 * confirmation, saves it. Refresh loads the figures in one of two ways: it runs local queries in
 * parallel and merges them here, or it makes a single server call. It then asks the handover
 * business object for slip lines at the screen width and at 32, 40 and 60 columns, and passes the
 * joined text to the view's delegate. The section flags, the sort radio list and the machine and
 * user filters all feed that refresh, and the flag setters re-run it once InitFlag is set. The
 * master record and working lists are shared fields that Initialize resets before every run, so
 * the query tasks, the merge and the print methods all read the same state. Printing and
 * confirming reuse the lines from the last refresh; confirming also saves, uploads when online,
 * pushes the cash-drawer command and opens the exit dialog.
 */
using DravaTro.View.HandOverManage;
using DravaTro.View.IndexManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.ClientModels;
using Models;
using SeviceLayer;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Models.PrintModels;
using ComBusinessLayer.BaseBusiness;

namespace DravaTro.ViewModel.HandOverManage
{
    /// <summary>
    /// TypeFlag 2 selects the business-summary mode, which has its own permission code, server
    /// query and summary slip layout; any other value gives the plain handover. The fields
    /// masterinfo, prolist, protypelist, retirelist, presentlist and jkdetaillist hold one
    /// refresh's raw results. JKDFlowList holds the grouped rows that are displayed, printed and
    /// saved. The business objects are created once per instance and shared by every method.
    /// </summary>
    public class HandOverManageViewModel : BaseViewModel
    {
        #region 成员变量

        /// <summary>
        /// 交班Business
        /// </summary>
        IHandOverBusiness m_handOver = new HandOverBusiness();

        /// <summary>
        /// 交班WebApiBusiness
        /// </summary>
        IApiHandOverBusiness m_ApihandOver = new ApiHandOverBusiness();

        /// <summary>
        /// 小票打印
        /// </summary>
        IPrnModelBusiness m_PrnModelBusiness = new PrnModelBusiness();

        /// <summary>
        /// 钱箱Business
        /// </summary>
        ICashBoxBusiness m_CashBoxBusiness = new CashBoxBusiness();

        /// <summary>
        /// 视图类型
        /// </summary>
        private int TypeFlag;

        /// <summary>
        /// 汇总方式集合
        /// </summary>
        private ObservableCollection<RadioButtonDto> sortTypeList = new ObservableCollection<RadioButtonDto>();

        /// <summary>
        /// 交班类型接口
        /// </summary>
        public HandOverManageViewModel.delegateFormatHandOver HandOverFormatHandler;

        /// <summary>
        /// 是否查询过交班报表权限
        /// </summary>
        public Boolean CheckQueryAuthFlag = false;

        /// <summary>
        /// 是否初始化完成
        /// </summary>
        public bool InitFlag = false;

        /// <summary>
        /// 打印标志
        /// </summary>
        private Boolean _printFlag = false;

        /// <summary>
        /// 按商品汇总标志
        /// </summary>
        private Boolean _proFlag = false;

        /// <summary>
        /// 按类别汇总标志
        /// </summary>
        private Boolean _proTypeFlag = false;

        /// <summary>
        /// 在线数据查询标志
        /// </summary>
        private Boolean _onlineQueryFlag = false;

        /// <summary>
        /// 退货汇总标志
        /// </summary>
        private Boolean _retireFlag = false;

        /// <summary>
        /// 赠送汇总标志
        /// </summary>
        private Boolean _presentFlag = false;

        /// <summary>
        /// 交班对象
        /// </summary>
        private t_sale_jkdDto _jkdInfo;

        /// <summary>
        /// 小票打印行
        /// </summary>
        private List<String> _jkdPrintItems;

        /// <summary>
        /// 小票打印行（宽度32）
        /// </summary>
        private List<String> jkdPrintItems32;

        /// <summary>
        /// 小票打印行（宽度40）
        /// </summary>
        private List<String> jkdPrintItems40;

        /// <summary>
        /// 小票打印行（宽度60）
        /// </summary>
        private List<String> jkdPrintItems60;

        /// <summary>
        /// 小票打印内容
        /// </summary>
        private String _printstring;

        /// <summary>
        /// 交班流水
        /// </summary>
        private List<t_sale_jkd_detailDto> jkdFlowList = new List<t_sale_jkd_detailDto>();


        /// <summary>
        /// 主营业数据
        /// </summary>
        t_sale_jkdDto masterinfo = null;

        /// <summary>
        /// 按商品
        /// </summary>
        List<HandOverProTypeDto> prolist = null;

        /// <summary>
        /// 按类别
        /// </summary>
        List<HandOverProTypeDto> protypelist = null;

        /// <summary>
        /// 退货
        /// </summary>
        List<HandOverProTypeDto> retirelist = null;

        /// <summary>
        /// 交班明细
        /// </summary>
        List<t_sale_jkd_detailDto> jkdetaillist = null;

        /// <summary>
        /// 赠送
        /// </summary>
        List<HandOverProTypeDto> presentlist = null;

        /// <summary>
        /// 余额
        /// </summary>
        private decimal depositRemAmt;

        #endregion

        #region 属性

        /// <summary>
        /// 是否打开小票
        /// </summary>
        public Boolean PrintFlag
        {
            get
            {
                return _printFlag;
            }
            set
            {
                // SaveHandOver reads this flag twice: once to decide whether to print while
                // saving, and once to tell the upload whether the slip was printed.
                _printFlag = value;
                RaisePropertyChanged(() => PrintFlag);
            }
        }

        /// <summary>
        /// 按商品汇总
        /// </summary>
        public Boolean ProFlag
        {
            get
            {
                return _proFlag;
            }
            set
            {
                _proFlag = value;
                // Until InitFlag is set, a change is only stored. After that, every change re-runs
                // Refresh before the change notification, so the product section is queried or
                // dropped at once.
                if (InitFlag)
                {
                    Refresh();
                }
                RaisePropertyChanged(() => ProFlag);
            }
        }

        /// <summary>
        /// 按类别汇总
        /// </summary>
        public Boolean ProTypeFlag
        {
            get
            {
                return _proTypeFlag;
            }
            set
            {
                _proTypeFlag = value;
                // Same gating as ProFlag; the category query only runs when this flag is true.
                if (InitFlag)
                {
                    Refresh();
                }
                RaisePropertyChanged(() => ProTypeFlag);
            }
        }

        /// <summary>
        /// 在线数据查询
        /// </summary>
        public Boolean OnlineQueryFlag
        {
            get
            {
                return _onlineQueryFlag;
            }
            set
            {
                _onlineQueryFlag = value;
                // Switching the source triggers a refresh only after initialization; before that
                // the value is just stored for the first Refresh.
                if (InitFlag)
                {
                    // Going back to local data restores the local machine number and the current
                    // user's name, because OnlineQuery overwrote both with the filter values.
                    if (!value)
                    {
                        if (JKDInfo != null)
                        {
                            JKDInfo.machno = CommBusiness.GetMachNo();
                            JKDInfo.opername = CommBusiness.systemParam.SysUserModel.name;
                        }
                    }
                    Refresh();
                }
                RaisePropertyChanged(() => OnlineQueryFlag);
            }
        }

        /// <summary>
        /// 退货汇总
        /// </summary>
        public Boolean RetireFlag
        {
            get
            {
                return _retireFlag;
            }
            set
            {
                _retireFlag = value;
                // Controls whether the refund query runs offline, and is passed to the server
                // query and to the history view.
                if (InitFlag)
                {
                    Refresh();
                }
                RaisePropertyChanged(() => RetireFlag);
            }
        }

        /// <summary>
        /// 赠送汇总
        /// </summary>
        public Boolean PresentFlag
        {
            get
            {
                return _presentFlag;
            }
            set
            {
                _presentFlag = value;
                // This flag is sent to the server query and the history view; the local gift query
                // runs whatever its value.
                if (InitFlag)
                {
                    Refresh();
                }
                RaisePropertyChanged(() => PresentFlag);
            }
        }

        /// <summary>
        /// 汇总方式
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<RadioButtonDto> SortTypeList
        {
            get { return sortTypeList; }
            set
            {
                // Every query reads SortTypeList[0].IsChecked, so replacing the list must keep the
                // first entry as the first sort option.
                sortTypeList = value;
                RaisePropertyChanged("SortTypeList");
            }
        }

        /// <summary>
        /// 交班单对象
        /// </summary>
        public t_sale_jkdDto JKDInfo
        {
            get { return _jkdInfo; }
            set
            {
                // Replaced by the constructor; the refresh paths and SaveHandOver then change this
                // same object's fields in place.
                _jkdInfo = value;
                RaisePropertyChanged(() => JKDInfo);
            }
        }

        /// <summary>
        /// 交班流水
        /// </summary>
        public List<t_sale_jkd_detailDto> JKDFlowList
        {
            get { return jkdFlowList; }
            set
            {
                jkdFlowList = value;
                RaisePropertyChanged("JKDFlowList");
            }
        }

        /// <summary>
        /// 小票打印
        /// </summary>
        public List<String> JKDPrintItems
        {
            // These are the lines at the screen width only; the 32, 40 and 60 column lines live in
            // separate fields used for printing.
            get { return _jkdPrintItems; }
            set
            {
                _jkdPrintItems = value;
                RaisePropertyChanged("JKDPrintItems");
            }
        }

        /// <summary>
        /// 打印提示
        /// </summary>
        public String printstring
        {
            get { return _printstring; }
            set
            {
                // Holds the screen-width lines joined with no separator; the view shows it and
                // Prin and Prin1 split it on '\n'.
                _printstring = value;
                RaisePropertyChanged("printstring");
            }
        }

        /// <summary>
        /// 机台号筛选
        /// </summary>
        private string filtMachNo = "";

        /// <summary>
        /// 营业员编号筛选
        /// </summary>
        private string filtUserId = "";

        /// <summary>
        /// 营业员名称筛选
        /// </summary>
        private string filtUserName = "";

        #endregion

        #region 命令

        /// <summary>
        /// 交班类型选择改变事件
        /// </summary>
        public ICommand RadioboxECommand
        {
            // Each getter returns a new RelayCommand. The radio's string parameter is ignored, and
            // the chosen sort option is read from SortTypeList during the refresh.
            get { return new RelayCommand<String>(RadioboxEventCommand); }
        }

        /// <summary>
        /// 按商品汇总设置
        /// </summary>
        public ICommand PrintProSummarySetCommand
        {
            get { return new RelayCommand(PrintProSummarySet); }
        }

        /// <summary>
        /// 按类别汇总设置
        /// </summary>
        public ICommand PrintProTypeSetCommand
        {
            get { return new RelayCommand(PrintProTypeSet); }
        }

        /// <summary>
        /// 显示历史记录
        /// </summary>
        public ICommand ShowHistoryCommand
        {
            get { return new RelayCommand(ShowHistory); }
        }

        /// <summary>
        /// 打印命令
        /// </summary>
        public ICommand PrintCommand
        {
            // Printing depends on the lines built by the last refresh.
            get { return new RelayCommand(PrintHandOverData); }
        }

        /// <summary>
        /// 确定交班
        /// </summary>
        public ICommand OkCommand
        {
            // Confirmation saves the JKDFlowList from the last refresh, so the figures saved are
            // the ones on screen.
            get { return new RelayCommand(SaveHandOver); }
        }

        /// <summary>
        /// 查询
        /// </summary>
        public ICommand SummaryQueryCommand
        {
            get { return new RelayCommand(SummaryQuery); }
        }

        /// <summary>
        /// 机台号桢选
        /// </summary>
        public ICommand FilterMachNoCommand
        {
            // Both filter commands change only the strings sent to the server query.
            get { return new RelayCommand(FilterMachNo); }
        }

        /// <summary>
        /// 营业员桢选
        /// </summary>
        public ICommand FilterUserCommand
        {
            get { return new RelayCommand(FilterUser); }
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="type"></param>
        /// <param name="formatHandOver"></param>
        public HandOverManageViewModel(int type, delegateFormatHandOver formatHandOver)
        {
            // TypeFlag is fixed for the instance; it picks the permission codes, the data source
            // choice and the slip layout.
            TypeFlag = type;
            HandOverFormatHandler = formatHandOver;

            // The first option (value 1) starts checked. Everywhere in the code, a checked first
            // option maps to way "1" and anything else to way "2".
            SortTypeList = new System.Collections.ObjectModel.ObservableCollection<RadioButtonDto>
            {
                new RadioButtonDto() { Name = "按金额",IsChecked=true,Value="1",GroupName="Sort" },
                new RadioButtonDto() { Name = "按数量",Value="2",GroupName="Sort" }
            };

            // The filters start from the record that InitBusinessSummary or InitJKD returns.
            // The first online query is limited to that machine, operator id and name until the
            // filter dialogs change them.
            if (type == 2)
            {
                JKDInfo = m_handOver.InitBusinessSummary();
            }
            else
            {
                // A plain handover starts from the record InitJKD returns; its online query is
                // limited to this machine and operator by the same filter strings.
                JKDInfo = m_handOver.InitJKD();
            }
            filtMachNo = JKDInfo.machno;
            filtUserId = JKDInfo.operid;
            filtUserName = JKDInfo.opername;
        }
        #endregion

        #region 方法

        #region 刷新

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            // Summary mode checks menu permission 402012 only until one check passes.
            // CheckQueryAuthFlag then stays true for the life of the instance, so later refreshes
            // skip the check. A refused check leaves the previous slip as it was.
            if (TypeFlag == 2 && !CheckQueryAuthFlag)
            {
                //检查营业汇总报表查权限
                if (!UserAuthManageHelper.CheckMenuAuth("402012", Program.MainViewModel.OwnerWindow))
                {
                    return;
                }
            }
            // The flag is also set in handover mode, where no check is needed.
            CheckQueryAuthFlag = true;

            // Summary mode uses the server when the online flag is set; the plain handover uses
            // it whenever the register is online.
            if (TypeFlag == 2 ? OnlineQueryFlag : CommBusiness.systemParam.IsOnline)
            {
                OnlinePrint();
            }
            else
            {
                OfflinePrint();
            }
        }

        /// <summary>
        /// 离线数据准备
        /// </summary>
        private async void OfflinePrint()
        {
            // Initialize must run before the tasks start, because they append to the shared lists
            // and would otherwise add to the previous refresh's rows.
            Initialize();
            // The await returns control to the caller while the queries run on thread-pool tasks;
            // the merge and slip building continue only after every task has finished.
            await Task.WhenAll(InitTask());
            // Merging needs all raw rows, the master record and the deposit balance, which is why
            // it waits for every task.
            MergeHandOverData();
            // Preview width is 32 columns on a 1024 screen and 42 otherwise. The 32, 40 and 60
            // column lists are kept because Prin and Prin1 send all three to the printer.
            var PageWidth = XamlBindingHelper.Is1024Screen ? 32 : 42;
            if (TypeFlag != 2)
            {
                jkdPrintItems32 = m_handOver.GetJKDPrintInfo(JKDInfo, JKDFlowList, prolist, protypelist, retirelist, presentlist, 32);
                jkdPrintItems40 = m_handOver.GetJKDPrintInfo(JKDInfo, JKDFlowList, prolist, protypelist, retirelist, presentlist, 40);
                jkdPrintItems60 = m_handOver.GetJKDPrintInfo(JKDInfo, JKDFlowList, prolist, protypelist, retirelist, presentlist, 60);
                JKDPrintItems = m_handOver.GetJKDPrintInfo(JKDInfo, JKDFlowList, prolist, protypelist, retirelist, presentlist, PageWidth);
            }
            else
            {
                jkdPrintItems32 = m_handOver.GetBusinessSummaryPrintInfo(JKDInfo, JKDFlowList, prolist, protypelist, retirelist, presentlist, 32);
                jkdPrintItems40 = m_handOver.GetBusinessSummaryPrintInfo(JKDInfo, JKDFlowList, prolist, protypelist, retirelist, presentlist, 40);
                jkdPrintItems60 = m_handOver.GetBusinessSummaryPrintInfo(JKDInfo, JKDFlowList, prolist, protypelist, retirelist, presentlist, 60);
                JKDPrintItems = m_handOver.GetBusinessSummaryPrintInfo(JKDInfo, JKDFlowList, prolist, protypelist, retirelist, presentlist, PageWidth);
            }
            // Lines are joined with no separator, so any line breaks come from the lines
            // themselves.
            printstring = string.Join("", JKDPrintItems);
            // The delegate given to the constructor is called without a null check, so it must be
            // supplied.
            HandOverFormatHandler(printstring);
        }

        /// <summary>
        /// 在线打印执行
        /// </summary>
        private void OnlinePrint()
        {
            string type = TypeFlag == 2 ? "6" : "1";
            // Unlike the offline path, the server call runs synchronously on the calling thread,
            // and its results replace the lists that were just cleared.
            Initialize();
            OnlineQuery();
            // Same width rule as the offline path: 32 columns on a 1024 screen, otherwise 42.
            var PageWidth = XamlBindingHelper.Is1024Screen ? 32 : 42;
            if (type == "1")
            {
                jkdPrintItems32 = m_handOver.GetJKDPrintInfo(JKDInfo, JKDFlowList, prolist, protypelist, retirelist, presentlist, 32);
                jkdPrintItems40 = m_handOver.GetJKDPrintInfo(JKDInfo, JKDFlowList, prolist, protypelist, retirelist, presentlist, 40);
                jkdPrintItems60 = m_handOver.GetJKDPrintInfo(JKDInfo, JKDFlowList, prolist, protypelist, retirelist, presentlist, 60);
                JKDPrintItems = m_handOver.GetJKDPrintInfo(JKDInfo, JKDFlowList, prolist, protypelist, retirelist, presentlist, PageWidth);
            }
            else
            {
                jkdPrintItems32 = m_handOver.GetBusinessSummaryPrintInfo(JKDInfo, JKDFlowList, prolist, protypelist, retirelist, presentlist, 32);
                jkdPrintItems40 = m_handOver.GetBusinessSummaryPrintInfo(JKDInfo, JKDFlowList, prolist, protypelist, retirelist, presentlist, 40);
                jkdPrintItems60 = m_handOver.GetBusinessSummaryPrintInfo(JKDInfo, JKDFlowList, prolist, protypelist, retirelist, presentlist, 60);
                JKDPrintItems = m_handOver.GetBusinessSummaryPrintInfo(JKDInfo, JKDFlowList, prolist, protypelist, retirelist, presentlist, PageWidth);
            }
            // The joined text goes to the view exactly as in the offline path.
            printstring = string.Join("", JKDPrintItems);
            HandOverFormatHandler(printstring);
        }

        /// <summary>
        /// 在线数据查询
        /// </summary>
        private void OnlineQuery()
        {
            // Summary mode requests report type "6" and the handover type "1". Way "1" is sent
            // when the first sort option is checked, otherwise "2".
            string type = TypeFlag == 2 ? "6" : "1";
            string way = SortTypeList[0].IsChecked ? "1" : "2";
            // The filter strings are the '|'-joined codes from FilterMachNo and FilterUser, or the
            // values seeded by the constructor.
            var HandviewResult = m_ApihandOver.GetHandOverData(JKDInfo, ProFlag, ProTypeFlag, RetireFlag, type, way, filtMachNo, filtUserId, PresentFlag);
            // On failure a warning is shown and every list stays as Initialize left it. The slip
            // is then built from empty lists and from the JKDInfo figures already present.
            if (!HandviewResult.Success)
            {
                CMessageBox.Show(HandviewResult.Message, CMessageBoxIcon.Warning);
                return;
            }
            // ArrayData is read as an object array with six slots, in order: master record, flow
            // rows, by-product, by-category, refund and gift lists. A null slot leaves the
            // matching field unchanged.
            if (HandviewResult.ArrayData[0] != null)
            {
                t_sale_jkdDto Orderviewinfo = (t_sale_jkdDto)HandviewResult.ArrayData[0];
                // A login time that is already set is kept; only an empty one is taken from the
                // server record.
                if (JKDInfo.logintime == null)
                {
                    JKDInfo.logintime = Orderviewinfo.logintime;
                }
                // The slip shows the filter values as machine and operator, so a filter with
                // several selections prints as a '|'-joined list.
                JKDInfo.machno = filtMachNo;
                JKDInfo.opername = filtUserName;
                // From here on the server's figures replace the local header figures one by one;
                // discountamt is taken from the server's dscamt.
                JKDInfo.flowno = Orderviewinfo.flowno;
                JKDInfo.billnum = Orderviewinfo.billnum;
                JKDInfo.amt = Orderviewinfo.amt;
                JKDInfo.personnum = Orderviewinfo.personnum;
                JKDInfo.perpersonprice = Orderviewinfo.perpersonprice;
                JKDInfo.payableamt = Orderviewinfo.payableamt;
                JKDInfo.salecnt = Orderviewinfo.salecnt;
                JKDInfo.saleamt = Orderviewinfo.saleamt;
                JKDInfo.returncnt = Orderviewinfo.returncnt;
                JKDInfo.returnamt = Orderviewinfo.returnamt;
                JKDInfo.reservecnt = Orderviewinfo.reservecnt;
                JKDInfo.reserveamt = Orderviewinfo.reserveamt;
                JKDInfo.reservepayamt = Orderviewinfo.reservepayamt;
                JKDInfo.rechargeamt = Orderviewinfo.rechargeamt;
                JKDInfo.rechargesubmitamt = Orderviewinfo.rechargesubmitamt;
                JKDInfo.dscamt = Orderviewinfo.dscamt;
                JKDInfo.discountamt = Orderviewinfo.dscamt;
                JKDInfo.perpersonprice = Orderviewinfo.perpersonprice;
                JKDInfo.payableamt = Orderviewinfo.payableamt;
                JKDInfo.reservecnt = Orderviewinfo.reservecnt;
                JKDInfo.reserveamt = Orderviewinfo.reserveamt;
                JKDInfo.rechargesubmitamt = Orderviewinfo.rechargesubmitamt;
                JKDInfo.rechargeamt = Orderviewinfo.rechargeamt;
                JKDInfo.rechargesubmitamt = Orderviewinfo.rechargesubmitamt;
                JKDInfo.serviceamt = Orderviewinfo.serviceamt;
                JKDInfo.lowamt = Orderviewinfo.lowamt;
                JKDInfo.vipcardamt = Orderviewinfo.vipcardamt;
                JKDInfo.depositdedamt = Orderviewinfo.depositdedamt;
                JKDInfo.lastdepositremamt = Orderviewinfo.lastdepositremamt;
                JKDInfo.depositpayableamt = Orderviewinfo.depositpayableamt;
                JKDInfo.presentqty = Orderviewinfo.presentqty;
                JKDInfo.presentamt = Orderviewinfo.presentamt;
                JKDInfo.totalreceipts = Orderviewinfo.totalreceipts;
                JKDInfo.salegivemoney = Orderviewinfo.salegivemoney;
                JKDInfo.salecapitalmoney = Orderviewinfo.salecapitalmoney;
            }

            if (HandviewResult.ArrayData[1] != null)
            {
                // Each later slot replaces the whole list, so the server decides the order of the
                // rows, including the sort by amount.
                JKDFlowList = HandviewResult.ArrayData[1] as List<t_sale_jkd_detailDto>;
            }
            if (HandviewResult.ArrayData[2] != null)
            {
                prolist = HandviewResult.ArrayData[2] as List<HandOverProTypeDto>;
            }
            if (HandviewResult.ArrayData[3] != null)
            {
                protypelist = HandviewResult.ArrayData[3] as List<HandOverProTypeDto>;
            }
            if (HandviewResult.ArrayData[4] != null)
            {
                retirelist = HandviewResult.ArrayData[4] as List<HandOverProTypeDto>;
            }
            if (HandviewResult.ArrayData[5] != null)
            {
                presentlist = HandviewResult.ArrayData[5] as List<HandOverProTypeDto>;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Initialize()
        {
            //主营业数据
            if (masterinfo != null)
            {
                // A new master record is created each time. If the master query returns null, the
                // merge then sees zeros instead of the previous refresh's figures.
                masterinfo = null;
            }
            masterinfo = new t_sale_jkdDto();
            //本次交班流水
            if (JKDFlowList != null)
            {
                // Lists that exist are cleared in place. The sort steps may have swapped in a new
                // list object, and that object is the one cleared here.
                JKDFlowList.Clear();
            }
            else
            {
                JKDFlowList = new List<t_sale_jkd_detailDto>();
            }
            //按商品
            if (prolist != null)
            {
                prolist.Clear();
            }
            else
            {
                prolist = new List<HandOverProTypeDto>();
            }
            //按类别
            if (protypelist != null)
            {
                protypelist.Clear();
            }
            else
            {
                protypelist = new List<HandOverProTypeDto>();
            }
            //退货
            if (retirelist != null)
            {
                retirelist.Clear();
            }
            else
            {
                retirelist = new List<HandOverProTypeDto>();
            }
            //交班明细数据
            if (jkdetaillist != null)
            {
                // jkdetaillist collects raw rows from the sale, member and deposit tasks; only
                // MergeHandOverData turns it into JKDFlowList.
                jkdetaillist.Clear();
            }
            else
            {
                jkdetaillist = new List<t_sale_jkd_detailDto>();
            }
            //赠送数据
            if (presentlist != null)
            {
                presentlist.Clear();
            }
            else
            {
                presentlist = new List<HandOverProTypeDto>();
            }
        }

        /// <summary>
        /// 离线数据查询任务列表
        /// </summary>
        private List<Task> InitTask()
        {
            // Each query runs on a thread-pool task with JKDInfo as its query key. The sale,
            // member and deposit tasks all append to jkdetaillist; the other tasks write their own
            // fields.
            List<Task> tasks = new List<Task>();
            tasks.Add(Task.Run(() => InitJKDV2Data()));

            tasks.Add(Task.Run(() => InitJKDV2SaleData()));

            tasks.Add(Task.Run(() => InitJKDV2VipData()));

            tasks.Add(Task.Run(() => InitJKDV2DepositUseData()));

            // The product, category and refund queries run only when their flags are set, so a
            // cleared flag leaves that list empty after Initialize.
            if (ProFlag)
            {
                tasks.Add(Task.Run(() => InitJKDV2ByGoodData()));
            }
            if (ProTypeFlag)
            {
                tasks.Add(Task.Run(() => GetJKDTypeData()));
            }
            if (RetireFlag)
            {
                tasks.Add(Task.Run(() => GetJKDRetireData()));
            }
            //赠送
            tasks.Add(Task.Run(() => InitJKDPrepaidProductData()));

            // The gift query runs on every refresh because MergeHandOverData always totals
            // presentqty and presentamt from presentlist.
            return tasks;
        }

        /// <summary>
        /// 合并交班数据
        /// </summary>
        private void MergeHandOverData()
        {
            // Raw rows are grouped by itype, pay-way id, pay-way name and handover flag, then
            // summed. The refund total is negated. payableamt counts only handoverflag 1 rows, as
            // sale minus refund: saleamt 100 and resaleamt 20 give 80, while a handoverflag 0
            // group gives 0. unusedepositamt sums the saleamt of itype 11 rows with usedepositflag
            // 0, because the grouped rows do not keep usedepositflag.
            var dataTmp = jkdetaillist.GroupBy(c => new { c.itype, c.paywayid, c.payway, c.handoverflag })
               .Select(c => new t_sale_jkd_detailDto()
               {
                   itype = c.Key.itype,
                   paywayid = c.Key.paywayid,
                   payway = c.Key.payway,
                   handoverflag = c.Key.handoverflag,
                   billnum = c.Sum(d => d.billnum),
                   rebillnum = c.Sum(d => d.rebillnum),
                   saleamt = c.Sum(d => d.saleamt),
                   resaleamt = c.Sum(d => d.resaleamt) * -1,
                   givemoney = c.Sum(d => d.givemoney),
                   salecapitalmoney = c.Sum(d => d.salecapitalmoney),
                   salegivemoney = c.Sum(d => d.salegivemoney),
                   payableamt = c.Sum(d => d.handoverflag != 1 ? 0 : d.saleamt + d.resaleamt * -1),
                   unusedepositamt = c.Where(d => d.itype == 11 && d.usedepositflag == 0).Sum(d => d.saleamt)
               }).ToList();

            // Initialize emptied JKDFlowList, so afterwards it holds only this refresh's grouped
            // rows.
            if (dataTmp != null)
            {
                JKDFlowList.AddRange(dataTmp);
            }
            // Header counts and amounts come from the master query, rounded to two places.
            JKDInfo.billnum = masterinfo.billnum;
            JKDInfo.amt = Math.Round(masterinfo.amt, 2);
            JKDInfo.personnum = masterinfo.personnum;
            JKDInfo.salecnt = masterinfo.salecnt;
            JKDInfo.saleamt = Math.Round(masterinfo.saleamt, 2);
            JKDInfo.returncnt = masterinfo.returncnt;
            JKDInfo.returnamt = Math.Round(masterinfo.returnamt, 2);
            JKDInfo.dscamt = Math.Round(masterinfo.dscamt, 2);
            JKDInfo.discountamt = JKDInfo.dscamt;
            // Per-person average is amt divided by personnum: 250.00 over 4 people gives 62.50.
            // With zero people it is 0 instead of a division by zero.
            JKDInfo.perpersonprice = JKDInfo.personnum != 0 ? Math.Round(JKDInfo.amt / JKDInfo.personnum, 2) : 0;
            //（资金方式应保净额）
            JKDInfo.payableamt = Math.Round(JKDFlowList.Where(c => c.itype == 1).Sum(c => c.payableamt), 2);
            //（预约开台）
            JKDInfo.reservecnt = JKDFlowList.Where(c => c.itype == 10).Sum(c => c.billnum);
            //（预约台位费）
            JKDInfo.reserveamt = Math.Round(JKDFlowList.Where(c => c.itype == 10).Sum(c => c.saleamt + c.resaleamt), 2);
            //预约加款
            JKDInfo.reservepayamt = Math.Round(JKDFlowList.Where(c => c.itype == 10).Sum(c => c.payableamt), 2);
            //（充值）
            JKDInfo.rechargeamt = Math.Round(JKDFlowList.Where(c => c.itype == 2).Sum(c => c.saleamt + c.resaleamt), 2);
            //（充值赠送）
            JKDInfo.rechargesubmitamt = Math.Round(JKDFlowList.Where(c => c.itype == 2).Sum(c => c.payableamt), 2);

            // serviceamt and lowamt are taken directly from the master record. The totals above
            // them come from the grouped rows, selected by itype.
            JKDInfo.serviceamt = Math.Round(masterinfo.serviceamt, 2);
            //(单头低消)
            JKDInfo.lowamt = Math.Round(masterinfo.lowamt, 2);
            //(会员卡消费)
            JKDInfo.vipcardamt = Math.Round(JKDFlowList.Where(c => c.itype == 3).Sum(c => c.saleamt + c.resaleamt), 2);
            //（预存充抵）
            JKDInfo.depositdedamt = Math.Round(jkdetaillist.Where(c => c.itype == 1 && c.usedepositflag == 1).Sum(c => c.saleamt + c.resaleamt * -1), 2);
            // The remaining deposit balance was stored by InitJKDV2DepositUseData during the tasks
            // and is copied unrounded.
            JKDInfo.lastdepositremamt = depositRemAmt;
            // This is the payableamt of itype 11 grouped rows minus the deposit deduction computed
            // above from the raw rows, e.g. 300 minus 50 gives 250. It depends on depositdedamt
            // being assigned first.
            JKDInfo.depositpayableamt = Math.Round(JKDFlowList.Where(c => c.itype == 11).Sum(c => c.payableamt) - JKDInfo.depositdedamt, 2);

            // presentlist is filled on every refresh, so the gift figures are set whether or not
            // the gift section is shown.
            JKDInfo.presentqty = presentlist.Sum(c => c.qty);
            JKDInfo.presentamt = Math.Round(presentlist.Sum(c => c.rramt), 2);

            //总收入
            JKDInfo.totalreceipts = Math.Round(JKDFlowList.Sum(c => c.handoverflag != 0 ? (c.itype != 11 ? c.saleamt + c.resaleamt : c.unusedepositamt) : 0), 2);

            // Both totals sum every grouped row regardless of itype. Total receipts, by contrast,
            // skips handoverflag 0 rows and uses unusedepositamt for itype 11. For example,
            // saleamt 100 with a raw refund of 20, merged as -20, adds 80.
            JKDInfo.salegivemoney = Math.Round(JKDFlowList.Sum(c => c.salegivemoney), 2);
            JKDInfo.salecapitalmoney = Math.Round(JKDFlowList.Sum(c => c.salecapitalmoney), 2);
        }
        #endregion

        #region 离线交班数据查询任务

        /// <summary>
        /// 交班主业务数据查询
        /// </summary>
        private void InitJKDV2Data()
        {
            Log4NetService.NotesToFile(" ---> 打印计时开始 ---> 主营业数据(离线)");
            // Each task logs its start and its elapsed milliseconds, plus the row count for list
            // queries, so a slow query in a refresh can be found in the log.
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            // A null result keeps the empty record that Initialize created.
            var masterDataInfo = m_handOver.GetJKDMasterDataList(JKDInfo);
            if (masterDataInfo != null)
            {
                masterinfo = masterDataInfo;
            }
            stopwatch.Stop();
            Log4NetService.NotesToFile(string.Format(" ---> 打印计时停止 ---> 主营业数据(离线)耗时 {0}", stopwatch.ElapsedMilliseconds));
        }

        /// <summary>
        /// 交班餐饮数据查询任务
        /// </summary>
        private void InitJKDV2SaleData()
        {
            Log4NetService.NotesToFile(" ---> 打印计时开始 ---> 餐饮数据(离线)");
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            // Sale rows are appended to the shared raw list, which the member and deposit tasks
            // also fill.
            var JKDSaleList = m_handOver.GetJKDSaleDataList(JKDInfo);
            if (JKDSaleList != null)
            {
                lock (jkdetaillist)
                {
                    jkdetaillist.AddRange(JKDSaleList);
                }
            }
            stopwatch.Stop();
            Log4NetService.NotesToFile(string.Format(" ---> 打印计时停止 ---> 餐饮数据(离线){0}条 耗时 {1}", JKDSaleList?.Count, stopwatch.ElapsedMilliseconds));
        }

        /// <summary>
        /// 交班会员数据查询任务
        /// </summary>
        private void InitJKDV2VipData()
        {
            Log4NetService.NotesToFile(" ---> 打印计时开始 ---> 会员数据(离线)");
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            // Member rows join the same raw list and are grouped with the sale rows by itype in
            // the merge.
            var JKDSaleList = m_handOver.GetJKDVipDataList(JKDInfo);
            if (JKDSaleList != null)
            {
                lock (jkdetaillist)
                {
                    jkdetaillist.AddRange(JKDSaleList);
                }
            }
            stopwatch.Stop();
            Log4NetService.NotesToFile(string.Format(" ---> 打印计时停止 ---> 会员数据{0}条 耗时 {1}", JKDSaleList?.Count, stopwatch.ElapsedMilliseconds));
        }

        /// <summary>
        /// 交班余额数据查询任务
        /// </summary>
        private void InitJKDV2DepositUseData()
        {
            Log4NetService.NotesToFile(" ---> 打印计时开始 ---> 余额数据(离线)");
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            // Deposit rows also go into the raw list; the merge uses their usedepositflag for the
            // deduction and the unused-deposit amount.
            var JKDSaleList = m_handOver.GetDepositDataList(JKDInfo);

            if (JKDSaleList != null)
            {
                lock (jkdetaillist)
                {
                    jkdetaillist.AddRange(JKDSaleList);
                }
            }

            // Besides the rows, this task records the remaining balance, which MergeHandOverData
            // later copies to lastdepositremamt.
            depositRemAmt = m_handOver.GetDepositRemAmt(JKDInfo);

            stopwatch.Stop();
            Log4NetService.NotesToFile(string.Format(" ---> 打印计时停止 ---> 余额数据(离线){0}条 耗时 {1}", JKDSaleList?.Count, stopwatch.ElapsedMilliseconds));
        }

        /// <summary>
        /// 交班按商品汇总数据查询任务
        /// </summary>
        private void InitJKDV2ByGoodData()
        {
            Log4NetService.NotesToFile(" ---> 打印计时开始 ---> 按商品汇总数据(离线)");
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            // The sort option is read on the worker thread. Way "1" sorts by rramt descending
            // after loading; way "2" keeps the order the query returned.
            var TypeByFlag = SortTypeList[0].IsChecked ? "1" : "2";
            var JKDGoodList = m_handOver.GetJKDProductDataList(JKDInfo);
            if (JKDGoodList != null)
            {
                prolist.AddRange(JKDGoodList);
                if (TypeByFlag == "1")
                {
                    // OrderByDescending builds a new list, so the field now refers to a different
                    // object from the one Initialize cleared.
                    prolist = prolist.OrderByDescending(c => c.rramt).ToList();
                }
            }

            stopwatch.Stop();
            Log4NetService.NotesToFile(String.Format(" ---> 打印计时停止 ---> 按商品汇总数据(离线){0}条 耗时 {1}", JKDGoodList?.Count, stopwatch.ElapsedMilliseconds));
        }

        /// <summary>
        /// 交班按类别汇总数据查询
        /// </summary>
        private void GetJKDTypeData()
        {
            Log4NetService.NotesToFile(" ---> 打印计时开始 ---> 按类别汇总数据(离线)");
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            // Same sort rule as the product list: descending by rramt only when the first option
            // is checked.
            var TypeByFlag = SortTypeList[0].IsChecked ? "1" : "2";
            var JKDTypeList = m_handOver.GetJKDTypeDataList(JKDInfo);
            if (JKDTypeList != null)
            {
                protypelist.AddRange(JKDTypeList);
                if (TypeByFlag == "1")
                {
                    // The sorted copy replaces the field, as with the product list.
                    protypelist = protypelist.OrderByDescending(c => c.rramt).ToList();
                }

            }

            stopwatch.Stop();
            Log4NetService.NotesToFile(String.Format(" ---> 打印计时停止 ---> 按类别汇总数据(离线){0}条 耗时 {1}", JKDTypeList?.Count, stopwatch.ElapsedMilliseconds));
        }

        /// <summary>
        /// 交班退货数据查询任务
        /// </summary>
        private void GetJKDRetireData()
        {
            Log4NetService.NotesToFile(" ---> 打印计时开始 ---> 退货数据(离线)");
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            // Refund lines follow the same rule: descending by rramt when sorting by amount.
            var TypeByFlag = SortTypeList[0].IsChecked ? "1" : "2";
            var JKDReProList = m_handOver.GetJKDRefundProductDataList(JKDInfo);
            if (JKDReProList != null)
            {
                retirelist.AddRange(JKDReProList);
                if (TypeByFlag == "1")
                {
                    retirelist = retirelist.OrderByDescending(c => c.rramt).ToList();
                }
            }

            stopwatch.Stop();
            Log4NetService.NotesToFile(String.Format(" ---> 打印计时停止 ---> 退货数据(离线){0}条 耗时 {1}", JKDReProList?.Count, stopwatch.ElapsedMilliseconds));
        }

        /// <summary>
        /// 交班赠送数据查询任务
        /// </summary>
        private void InitJKDPrepaidProductData()
        {
            Log4NetService.NotesToFile(" ---> 打印计时开始 ---> 预结单退订(离线)");
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            // Gift lines are sorted the same way, so the largest gift amount comes first when
            // sorting by amount.
            var TypeByFlag = SortTypeList[0].IsChecked ? "1" : "2";
            var JKDProList = m_handOver.GetJKDPresentProductDataList(JKDInfo);
            if (JKDProList != null)
            {
                presentlist.AddRange(JKDProList);
                if (TypeByFlag == "1")
                {
                    // MergeHandOverData sums this list, so its order affects only the printed
                    // section, not the totals.
                    presentlist = presentlist.OrderByDescending(c => c.rramt).ToList();
                }
            }

            stopwatch.Stop();
            Log4NetService.NotesToFile(String.Format(" ---> 打印计时停止 ---> 预结单退订(离线){0}条 耗时 {1}", JKDProList?.Count, stopwatch.ElapsedMilliseconds));
        }
        #endregion
        #endregion

        #region 事件

        /// <summary>
        /// 打印命令
        /// </summary>
        private void PrintHandOverData()
        {
            // Summary mode needs permission 402012 and the handover needs 402001; a refused check
            // prints nothing.
            if (!UserAuthManageHelper.CheckMenuAuth(TypeFlag == 2 ? "402012" : "402001", OwnerWindow))
            {
                return;
            }

            // Printing runs on a thread-pool task so the screen does not wait. It reads
            // printstring and the 32, 40 and 60 column lists from the last refresh, so a refresh
            // must have completed first.
            System.Threading.Tasks.Task.Run(() =>
            {
                Prin();
            });
        }

        /// <summary>
        /// 确定交班
        /// </summary>
        private void SaveHandOver()
        {
            // Confirmation needs permission 402002 in either mode.
            if (!UserAuthManageHelper.CheckMenuAuth("402002", OwnerWindow))
            {
                return;
            }

            // With no grouped rows there is nothing to hand over, so the save is refused with a
            // warning.
            if (JKDFlowList == null || JKDFlowList.Count <= 0)
            {
                CMessageBox.Show(ConstantMessages.HandOverNoDataExecutionWaning, CMessageBoxIcon.Warning);
                return;
            }

            // Only an explicit Yes continues; any other answer returns without changing anything.
            if (CMessageBox.Show(ConstantMessages.ConfirmBillWaning, ConstantMessages.ConfirmButtonContent, CMessageBoxButton.YesNO)
                != CMessageBoxResult.Yes)
            {
                return;
            }

            // createtime is taken from CommBusiness.GetNow at confirmation, not from the time of
            // the query.
            JKDInfo.createtime = CommBusiness.GetNow();

            foreach (var item in JKDFlowList)
            {
                // Each detail row gets the header's spid, sid, flowid and flowno so the saved rows
                // point to this header, and payflag copies handoverflag.
                item.spid = JKDInfo.spid;
                item.sid = JKDInfo.sid;
                item.flowid = JKDInfo.flowid;
                item.flowno = JKDInfo.flowno;
                item.payflag = item.handoverflag;
            }

            // When PrintFlag is set, the slip prints on a background task that runs alongside the
            // save below; the save does not wait for it.
            if (PrintFlag)
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    Prin1();
                });
            }
            // A failed save shows the message and stops, so no upload, drawer command or exit
            // dialog follows.
            var result = m_handOver.SaveHandOver(JKDInfo, JKDFlowList, false);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, CMessageBoxIcon.Warning);
                return;
            }

            #region 上传数据

            // Upload happens only when the register is online. The argument passes "1" if the slip
            // was printed and "0" if not.
            if (CommBusiness.systemParam.IsOnline)
            {
                ComBusinessLayer.WebApiBusiness.UpSaleOrderBusiness.UpLoadHandOver(PrintFlag ? "1" : "0");
            }

            #endregion

            #region 推送钱箱命令

            //推送钱箱命令
            m_CashBoxBusiness.PushCashBoxHandle();

            #endregion

            #region 退出系统

            //等待交班数据上传成功退出系统
            new HandOverExitSystemView(DravaTro.ViewModel.IndexManage.EnumExitSystemType.ByHandOver).ShowDialog(OwnerWindow);


            #endregion
        }

        /// <summary>
        /// 小票打印
        /// 打印命令使用，打印失败写入日志
        /// </summary>
        private void Prin()
        {
            // The screen text is split on '\n' to form the first ticket's lines.
            var list = new List<String>(printstring.Split('\n')); ;//获取单据的所有行
            List<PrnTicketInfo> lineModelList = new List<PrnTicketInfo>();
            //交班单数据
            foreach (var item in list)
            {
                var line = new PrnTicketInfo();
                // A line that still holds Environment.NewLine has it removed, unless it contains
                // the "留言:" label.
                if (item.Contains(Environment.NewLine) && !item.Contains("留言:"))
                {
                    line.sPrnLineStr = item.Replace(Environment.NewLine, "");
                }
                else if (item?.Contains("X") == true)
                {
                    // A line containing "X" or "*" goes through
                    // StringExtensions.SubStringByCharCenter with 46 and that character; any other
                    // line is used as it is.
                    line.sPrnLineStr = StringExtensions.SubStringByCharCenter(item, 46, "X", 1);
                }
                else if (item?.Contains("*") == true)
                {
                    line.sPrnLineStr = StringExtensions.SubStringByCharCenter(item, 46, "*", 1);
                }
                else
                {
                    line.sPrnLineStr = item;
                }
                // Every line in all four lists gets the same attributes: font 8, with underline,
                // iSolid and iHeigtTimes all set to 0.
                line.iUnderLine = 0;
                line.iPrnFontNo = 8;
                line.iSolid = 0;
                line.iHeigtTimes = 0;
                lineModelList.Add(line);
            }
            var billBodyPramObj = new List<PrnTicketInfo>();
            var billBodyInfoObj = new List<PrnTicketInfo>();
            var billBodyPayObj = new List<PrnTicketInfo>();
            //交班单数据
            foreach (var item in jkdPrintItems32)
            {
                // The fixed-width lines are converted the same way but without the "X" and "*"
                // handling, giving the 32, 40 and 60 column bodies.
                var line = new PrnTicketInfo();
                if (item.Contains(Environment.NewLine) && !item.Contains("留言:"))
                {
                    line.sPrnLineStr = item.Replace(Environment.NewLine, "");
                }
                else
                {
                    line.sPrnLineStr = item;
                }
                line.iUnderLine = 0;
                line.iPrnFontNo = 8;
                line.iSolid = 0;
                line.iHeigtTimes = 0;
                billBodyPramObj.Add(line);
            }
            //交班单数据
            foreach (var item in jkdPrintItems40)
            {
                var line = new PrnTicketInfo();
                if (item.Contains(Environment.NewLine) && !item.Contains("留言:"))
                {
                    line.sPrnLineStr = item.Replace(Environment.NewLine, "");
                }
                else
                {
                    line.sPrnLineStr = item;
                }
                line.iUnderLine = 0;
                line.iPrnFontNo = 8;
                line.iSolid = 0;
                line.iHeigtTimes = 0;
                billBodyInfoObj.Add(line);
            }
            //交班单数据
            foreach (var item in jkdPrintItems60)
            {
                var line = new PrnTicketInfo();
                if (item.Contains(Environment.NewLine) && !item.Contains("留言:"))
                {
                    line.sPrnLineStr = item.Replace(Environment.NewLine, "");
                }
                else
                {
                    line.sPrnLineStr = item;
                }
                line.iUnderLine = 0;
                line.iPrnFontNo = 8;
                line.iSolid = 0;
                line.iHeigtTimes = 0;
                billBodyPayObj.Add(line);
            }
            // The body array is ordered 32, 40, 60 columns and is passed to PrintAllTicketInfo
            // together with the screen-width lines.
            var billBodies = new Object[] { billBodyPramObj, billBodyInfoObj, billBodyPayObj };
            //多张小票打印
            var result = m_PrnModelBusiness.PrintAllTicketInfo(null, 10, null, lineModelList, billBodies,0);
            // This runs on a background task with no dialog, so a failed print is only written to
            // the log.
            if (!result.Success)//打印不成功，写入日志
            {
                Log4NetService.NotesToFile("交班打印：" + result.Message);
            }
        }

        /// <summary>
        /// 小票打印
        /// 确定交班时使用
        /// </summary>
        private void Prin1()
        {
            // Builds the same tickets as Prin, but without removing Environment.NewLine; the
            // fixed-width lines are passed on unchanged.
            var list = new List<String>(printstring.Split('\n'));//获取单据的所有行
            List<PrnTicketInfo> lineModelList = new List<PrnTicketInfo>();
            //交班单数据
            foreach (var item in list)
            {
                var line = new PrnTicketInfo();
                // Lines with "X" or "*" go through the same SubStringByCharCenter call with 46 as
                // in Prin.
                if (item?.Contains("X") == true)
                {
                    line.sPrnLineStr = StringExtensions.SubStringByCharCenter(item, 46, "X", 1);
                }
                else if (item?.Contains("*") == true)
                {
                    line.sPrnLineStr = StringExtensions.SubStringByCharCenter(item, 46, "*", 1);
                }
                else
                {
                    line.sPrnLineStr = item;
                }
                line.iUnderLine = 0;
                line.iPrnFontNo = 8;
                line.iSolid = 0;
                line.iHeigtTimes = 0;
                lineModelList.Add(line);
            }
            var billBodyPramObj = new List<PrnTicketInfo>();
            var billBodyInfoObj = new List<PrnTicketInfo>();
            var billBodyPayObj = new List<PrnTicketInfo>();
            //交班单数据
            foreach (var item in jkdPrintItems32)
            {
                // Each fixed-width line is copied as it is, with the same attributes as in Prin.
                var line = new PrnTicketInfo();
                line.sPrnLineStr = item;
                line.iUnderLine = 0;
                line.iPrnFontNo = 8;
                line.iSolid = 0;
                line.iHeigtTimes = 0;
                billBodyPramObj.Add(line);
            }
            //交班单数据
            foreach (var item in jkdPrintItems40)
            {
                var line = new PrnTicketInfo();
                line.sPrnLineStr = item;
                line.iUnderLine = 0;
                line.iPrnFontNo = 8;
                line.iSolid = 0;
                line.iHeigtTimes = 0;
                billBodyInfoObj.Add(line);
            }
            //交班单数据
            foreach (var item in jkdPrintItems60)
            {
                var line = new PrnTicketInfo();
                line.sPrnLineStr = item;
                line.iUnderLine = 0;
                line.iPrnFontNo = 8;
                line.iSolid = 0;
                line.iHeigtTimes = 0;
                billBodyPayObj.Add(line);
            }
            // Same body order as Prin: 32, 40, then 60 columns. Unlike Prin, the result of
            // PrintAllTicketInfo is not read.
            var billBodies = new Object[] { billBodyPramObj, billBodyInfoObj, billBodyPayObj };
            //多张小票打印
            m_PrnModelBusiness.PrintAllTicketInfo(null, 10, null, lineModelList, billBodies,0);
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void SummaryQuery()
        {
            // The query button runs the same Refresh that the flags and filters use.
            Refresh();
        }

        /// <summary>
        /// 交班类型选择改变事件
        /// </summary>
        /// <param name="obj"></param>
        private void RadioboxEventCommand(string obj)
        {
            // The radio parameter is not used; Refresh reads the checked option from SortTypeList.
            Refresh();
        }

        /// <summary>
        /// 按商品汇总设置
        /// </summary>
        private void PrintProSummarySet()
        {
            // The settings dialog is available only online; offline, a warning is shown and the
            // flag is left alone.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Warning);
                return;
            }

            // Passes ProTypeSet to the settings dialog; if the dialog returns false, nothing
            // changes and no refresh runs.
            var HandOverTypePrintSetView = new HandOverTypePrintSetView(EnumHandOverTypePrintSetType.ProTypeSet);
            if (HandOverTypePrintSetView.ShowDialog(OwnerWindow) == false) return;

            var vm = HandOverTypePrintSetView.DataContext as HandOverTypePrintSetViewModel;
            // If the dialog reports its parameters were cancelled, the product flag is cleared.
            // The flag is cleared without its setter, so only the Refresh below runs.
            if (vm.CancelParaFlag)
            {
                _proFlag = false;
                RaisePropertyChanged(() => ProFlag);
            }

            Refresh();
        }

        /// <summary>
        /// 按类别汇总设置
        /// </summary>
        private void PrintProTypeSet()
        {
            // Same online-only rule as the product settings.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Warning);
                return;
            }

            // Passes TypeSet to the dialog; a false result leaves the flags and slip as they were.
            var HandOverTypePrintSetView = new HandOverTypePrintSetView(EnumHandOverTypePrintSetType.TypeSet);
            if (HandOverTypePrintSetView.ShowDialog(OwnerWindow) == false) return;

            var vm = HandOverTypePrintSetView.DataContext as HandOverTypePrintSetViewModel;
            // A cancelled parameter set clears the category flag, which also turns off the
            // category query. The flag is cleared without its setter, so only the Refresh below runs.
            if (vm.CancelParaFlag)
            {
                _proTypeFlag = false;
                RaisePropertyChanged(() => ProTypeFlag);
            }

            Refresh();
        }

        /// <summary>
        /// 显示历史记录
        /// </summary>
        private void ShowHistory()
        {
            // Viewing history needs permission 402009.
            if (!UserAuthManageHelper.CheckMenuAuth("402009", OwnerWindow))
            {
                return;
            }

            // The history view receives the current sort way and section flags, so past handovers
            // are shown with the same options.
            var HandOverHistoryView = new HandOverHistoryView(SortTypeList[0].IsChecked ? "1" : "2", ProFlag, ProTypeFlag, RetireFlag, PresentFlag);
            HandOverHistoryView.ShowDialog(OwnerWindow);
        }

        /// <summary>
        /// 机台号桢选
        /// </summary>
        private void FilterMachNo()
        {
            // The current filter is passed to the dialog; if the dialog returns false, the filter
            // and slip stay as they were.
            SelectMachineView SelectMachineView = new SelectMachineView(filtMachNo);
            if (SelectMachineView.ShowDialog(OwnerWindow) == false) return;
            // Codes of the selected machines are joined with '|', e.g. 01 and 03 become "01|03";
            // an empty selection gives an empty filter.
            var MachList = SelectMachineView.vm.ALLMachineList.Where(s => s.IsSelected == true).Select(r => r.code);
            filtMachNo = String.Join("|", MachList);
            // The filter is used only by the server query, which Refresh runs in summary mode
            // when OnlineQueryFlag is set.
            SummaryQuery();
        }

        /// <summary>
        /// 营业员桢选
        /// </summary>
        private void FilterUser()
        {
            SelectUserView SelectUserView = new SelectUserView(filtUserId);
            if (SelectUserView.ShowDialog(OwnerWindow) == false) return;

            // Ids and names are joined in the same order, so the nth id matches the nth name.
            // OnlineQuery shows the names as the slip's operator.
            var LoginUserList = SelectUserView.vm.ALLUserList.Where(s => s.IsSelected == true).ToList();
            filtUserId = String.Join("|", LoginUserList.Select(r => r.userid));
            filtUserName = String.Join("|", LoginUserList.Select(r => r.name));
            // Refreshes right away so the slip reflects the new operator filter.
            SummaryQuery();
        }

        #endregion

        /// <summary>
        /// 交班类型接口
        /// </summary>
        /// <param name="text"></param>
        public delegate void delegateFormatHandOver(string text);
    }
}
