/*
 * Builds, shows, prints and saves the end-of-shift handover report. Refresh clears the working
 * lists and starts the master, sale, member and deposit queries, plus up to four optional product
 * summaries, all in parallel on the thread pool. When they finish, it folds the detail rows into
 * per-payment groups and totals on JKDInfo. The report is then rendered at screen width for
 * display and at widths 32, 40 and 60 for the printer, and the joined screen text goes to the
 * delegate given to the constructor. Printing and saving both read what the last refresh left, so
 * a refresh must have completed first.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Models.DtoModels;
using ComBusinessLayer.WebApiBusiness;
using Models.ClientModels;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using StyleCommon.CommControls.CMessageBox;
using SeviceLayer;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Models.PrintModels;
using Models;
using DravaTro.Common;
using DravaTro.ViewModelHelper;
using StyleCommon.CommControls;
using DravaTro.ViewModel.IndexManage;

namespace DravaTro.ViewModel.HandOverManage
{
    /// <summary>
    /// View model behind the handover screen; parType 2 selects the business-summary variant for
    /// both the starting header and the print layout.
    /// </summary>
    public class HandOverManageViewModel : BaseViewModel
    {
        #region 构造函数

        /// <summary>
        /// No query runs here: the header comes from the business layer's initializer, and the
        /// detail rows, totals and print text appear only after the first Refresh completes.
        /// </summary>
        public HandOverManageViewModel(int type, delegateFormatHandOver formatHandOver)
        {
            this.parType = type;
            HandOverFormatHandler = formatHandOver;
            // Two radio buttons in one group, the first (value 0) checked at start; the summary
            // threads and the history view only test whether the first one is checked.
            SortTypeList = new ObservableCollection<RadioButtonDto>(new List<RadioButtonDto>()
            {
                new RadioButtonDto()
                { Name = LanguagesHelper.Translate("CSM_SUM"), IsChecked = true, Value = "0", GroupName = LanguagesHelper.Translate("CSM_SORT_BY") },
                new RadioButtonDto()
                { Name = LanguagesHelper.Translate("CSM_DETAIL"), Value = "1", GroupName = LanguagesHelper.Translate("CSM_SORT_BY") }
            });

            // The same parType test is repeated in LoadHandOverData to choose between the handover
            // and business-summary print layouts.
            if (type == 2)
            {
                JKDInfo = this.ibHandOverBusiness.InitBusinessSummary();
            }
            else
            {
                JKDInfo = this.ibHandOverBusiness.InitJKD();
            }
        }

        #endregion

        #region 内部变量

        /// <summary>
        /// Receives the joined report text at the end of every load, so the owner can display it.
        /// </summary>
        public delegate void delegateFormatHandOver(string text);

        /// <summary>
        /// Set only by the constructor and invoked once per completed load, after printstring has
        /// been updated.
        /// </summary>
        public delegateFormatHandOver HandOverFormatHandler;

        /// <summary>
        /// Each view model creates its own business-layer objects; the query tasks of one load all
        /// call this same handover instance at the same time.
        /// </summary>
        IHandOverBusiness ibHandOverBusiness = new HandOverBusiness();
        IApiHandOverBusiness iApiHandOverBusiness = new ApiHandOverBusiness();

        /// <summary>
        /// Used only on the print threads started by PrintCommand and OkCommand.
        /// </summary>
        private IPrnModelBusiness ibPrnModelBusiness = new PrnModelBusiness();


        /// <summary>
        /// 手工打印标志
        /// </summary>
        private bool printFlag;
        /// <summary>
        /// 手工打印标志
        /// </summary>
        public bool PrintFlag
        {
            get
            {
                return printFlag;
            }
            // When true at save time, OkCommand prints a copy and tells the upload "1" instead of
            // "0".
            set
            {
                printFlag = value;
                RaisePropertyChanged(() => PrintFlag);
            }
        }

        /// <summary>
        /// 打印商品汇总标志
        /// </summary>
        private bool proFlag;
        /// <summary>
        /// 打印商品汇总标志
        /// </summary>
        public bool ProFlag
        {
            get
            {
                return proFlag;
            }
            // The setter reruns the queries only once InitFlag is true, so assigning flags during
            // setup does not start a load for each one; turning the flag on adds the product
            // summary query to the load.
            set
            {
                proFlag = value;
                if (InitFlag)
                {
                    this.Refresh();
                }
                RaisePropertyChanged(() => ProFlag);
            }
        }

        /// <summary>
        /// 打印商品类型汇总标志
        /// </summary>
        private bool proTypeFlag;
        /// <summary>
        /// 打印商品类型汇总标志
        /// </summary>
        public bool ProTypeFlag
        {
            get
            {
                return proTypeFlag;
            }
            // Controls whether JKDTask adds the type summary query; the change takes effect
            // through the same InitFlag-gated refresh.
            set
            {
                proTypeFlag = value;
                if (InitFlag)
                {
                    this.Refresh();
                }
                RaisePropertyChanged(() => ProTypeFlag);
            }
        }

        /// <summary>
        /// 打印退菜商品汇总标志
        /// </summary>
        private bool retireFlag;
        /// <summary>
        /// 打印退菜商品汇总标志
        /// </summary>
        public bool RetireFlag
        {
            get
            {
                return retireFlag;
            }
            // Turning this on adds the refund summary query to the next load, and its list is
            // handed to the print layout.
            set
            {
                retireFlag = value;
                if (InitFlag)
                {
                    this.Refresh();
                }
                RaisePropertyChanged(() => RetireFlag);
            }
        }

        /// <summary>
        /// 打印赠菜商品汇总标志
        /// </summary>
        private bool presentFlag;
        /// <summary>
        /// 打印赠菜商品汇总标志
        /// </summary>
        public bool PresentFlag
        {
            get
            {
                return presentFlag;
            }
            // Turning this on adds the gift summary query to the next load, and its list is handed
            // to the print layout.
            set
            {
                presentFlag = value;
                if (InitFlag)
                {
                    this.Refresh();
                }
                RaisePropertyChanged(() => PresentFlag);
            }
        }

        /// <summary>
        /// 交班类型（2：营业汇总）
        /// </summary>
        private int parType { get; set; }

        /// <summary>
        /// 排序单选
        /// </summary>
        private ObservableCollection<RadioButtonDto> _SortTypeList = new ObservableCollection<RadioButtonDto>();
        /// <summary>
        /// 排序单选
        /// </summary>
        public ObservableCollection<RadioButtonDto> SortTypeList
        {
            get
            {
                return _SortTypeList;
            }
            // Replacing the collection raises change notification; the summary threads read
            // element 0 of whatever collection is current when they run.
            set
            {
                _SortTypeList = value;
                RaisePropertyChanged(() => SortTypeList);
            }
        }

        /// <summary>
        /// 交班单
        /// </summary>
        private t_sale_jkdDto _JKDInfo;
        /// <summary>
        /// 交班单
        /// </summary>
        public t_sale_jkdDto JKDInfo
        {
            get
            {
                return _JKDInfo;
            }
            // The header that queries are built from and totals are written into; JKDMerge
            // overwrites its totals on every load.
            set
            {
                _JKDInfo = value;
                RaisePropertyChanged(() => JKDInfo);
            }
        }

        /// <summary>
        /// 交班明细单
        /// </summary>
        private List<t_sale_jkd_detailDto> jkdFlowList = new List<t_sale_jkd_detailDto>();
        /// <summary>
        /// 交班明细单
        /// </summary>
        public List<t_sale_jkd_detailDto> JKDFlowList
        {
            get
            {
                return jkdFlowList;
            }
            // Holds the merged payment groups; JKDFormat clears this same list in place at the
            // start of each load.
            set
            {
                jkdFlowList = value;
                RaisePropertyChanged(() => JKDFlowList);
            }
        }

        /// <summary>
        /// 打印串
        /// </summary>
        private List<string> jkdPrintItems;
        /// <summary>
        /// 打印串
        /// </summary>
        public List<string> JKDPrintItems
        {
            get
            {
                return jkdPrintItems;
            }
            // The report rendered at screen width; its items are concatenated into printstring.
            set
            {
                jkdPrintItems = value;
                RaisePropertyChanged(() => JKDPrintItems);
            }
        }

        /// <summary>
        /// 打印字符串
        /// </summary>
        private string _printstring;
        /// <summary>
        /// 打印字符串
        /// </summary>
        public string printstring
        {
            get
            {
                return _printstring;
            }
            set
            {
                _printstring = value;
                RaisePropertyChanged(() => this.printstring);
            }
        }

        /// <summary>
        /// The report rendered at width 32; both print methods pass it as the first section list.
        /// </summary>
        private List<string> POrdereCode;

        /// <summary>
        /// The report rendered at width 40; passed as the second section list.
        /// </summary>
        private List<string> Pereceptionsamouns;

        /// <summary>
        /// The report rendered at width 60; passed as the third section list.
        /// </summary>
        private List<string> PDepositAmount;

        /// <summary>
        /// Gate for the flag setters; it is not assigned in this class, so the owner sets it once
        /// the initial flag values are in place.
        /// </summary>
        public bool InitFlag;

        /// <summary>
        /// Completes when the most recently started load has finished; each load waits for the one
        /// before it, so loads never share the working lists at the same time.
        /// </summary>
        private Task loadTask = Task.FromResult(true);

        #region 交班表

        /// <summary>
        /// 交班基本数据
        /// </summary>
        private t_sale_jkdDto jkdBaseDto;

        /// <summary>
        /// 商品汇总单
        /// </summary>
        private List<HandOverProTypeDto> prolist;

        /// <summary>
        /// 类型汇总
        /// </summary>
        private List<HandOverProTypeDto> typeList;

        /// <summary>
        /// 退菜商品汇总
        /// </summary>
        private List<HandOverProTypeDto> retireList;

        /// <summary>
        /// 赠菜商品汇总
        /// </summary>
        private List<HandOverProTypeDto> presentList;

        /// <summary>
        /// 交班明细单
        /// </summary>
        private List<t_sale_jkd_detailDto> JKDXQ;

        /// <summary>
        /// 预收款剩余金额
        /// </summary>
        private decimal yjamt;

        #endregion

        #endregion

        #region 页面命令

        /// <summary>
        /// 单选选择改变（查询交班记录）
        /// </summary>
        public ICommand RadioboxECommand
        {
            // Each read of the property builds a new RelayCommand; the radio's value parameter is
            // ignored, and the new sort choice is picked up when the summary threads read
            // SortTypeList.
            get
            {
                return new RelayCommand<string>((text) =>
                {
                    //依照条件查询交班记录

                    Refresh();
                });
            }
        }

        /// <summary>
        /// 打印交班商品汇总设置
        /// </summary>
        public ICommand PrintProSummarySetCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Offline, the command stops with a warning and opens no dialog.
                    if (!CommBusiness.systemParam.IsOnline)
                    {
                        CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxButton.OK, "");
                        return;
                    }
                    DravaTro.View.HandOverManage.HandOverTypePrintSetView view = new View.HandOverManage.HandOverTypePrintSetView(EnumHandOverTypePrintSetType.ProTypeSet);
                    var re = view.ShowDialog(OwnerWindow);
                    // Only an explicit false result leaves without reloading.
                    if (re == false) return;

                    // When the dialog's view model reports CancelParaFlag, the product summary is
                    // switched off; Refresh below then reloads with the dialog's changes either
                    // way.
                    if (((HandOverTypePrintSetViewModel)view.DataContext).CancelParaFlag)
                    {
                        ProFlag = false;
                    }
                    Refresh();

                });
            }
        }

        /// <summary>
        /// 打印交班类型汇总设置
        /// </summary>
        public ICommand PrintProTypeSetCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    if (!CommBusiness.systemParam.IsOnline)
                    {
                        CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxButton.OK, "");
                        return;
                    }
                    DravaTro.View.HandOverManage.HandOverTypePrintSetView view = new View.HandOverManage.HandOverTypePrintSetView(EnumHandOverTypePrintSetType.TypeSet);
                    var re = view.ShowDialog(OwnerWindow);
                    if (re == false) return;

                    // Same handling as the product settings, but CancelParaFlag switches off the
                    // type summary instead.
                    if (((HandOverTypePrintSetViewModel)view.DataContext).CancelParaFlag)
                    {
                        ProTypeFlag = false;
                    }
                    Refresh();

                });
            }
        }

        /// <summary>
        /// 查看交班历史
        /// </summary>
        public ICommand ShowHistoryCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Permission check by menu code; on failure the command does nothing more.
                    if (!UserAuthManageHelper.CheckMenuAuth("1441", OwnerWindow))
                        return;

                    // The history view gets the sort choice as the numeric value of
                    // EnumBusinessDetailType.Summary or Detail in string form, plus the four
                    // summary flags, so it can show the same sections.
                    DravaTro.View.HandOverManage.HandOverHistoryView view = new View.HandOverManage.HandOverHistoryView(
                        SortTypeList[0].IsChecked ? ((int)EnumBusinessDetailType.Summary).ToString() : ((int)EnumBusinessDetailType.Detail).ToString(),
                        ProFlag,
                        ProTypeFlag,
                        RetireFlag,
                        PresentFlag);
                    view.ShowDialog(OwnerWindow);
                });
            }
        }

        /// <summary>
        /// 打印
        /// </summary>
        public ICommand PrintCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    if (!UserAuthManageHelper.CheckMenuAuth("1327", OwnerWindow))
                        return;
                    // Printing runs off the UI thread; IsBackground keeps the thread from holding
                    // the process open, and the apartment state has to be set before Start.
                    Thread threadprint = new Thread(new ThreadStart(HandPrint));
                    threadprint.SetApartmentState(ApartmentState.STA);
                    threadprint.IsBackground = true;
                    threadprint.Start();
                });
            }
        }

        /// <summary>
        /// 保存交班
        /// </summary>
        public ICommand OkCommand
        {
            get
            {

                return new RelayCommand(() =>
                {
                    if (!UserAuthManageHelper.CheckMenuAuth("1330", OwnerWindow))
                        return;
                    // Saving needs at least one merged payment group, so an empty list stops here
                    // with a message and nothing is stored.
                    if (JKDFlowList == null || JKDFlowList.Count <= 0)
                    {
                        CMessageBox.Show("暂无交班记录", CMessageBoxButton.OK, "");
                        return;
                    }

                    // Only a Yes result continues; any other answer leaves the handover unsaved.
                    if (CMessageBox.Show(LanguagesHelper.Translate("CSM_HINT"), ConstantMessages.ConfirmExit, CMessageBoxButton.OKCancel) != CMessageBoxResult.Yes)
                        return;

                    //保存交班单据
                    JKDInfo.createtime = CommBusiness.GetNow();

                    // JKDMerge creates the groups without identifiers, so spid, sid, flowid and
                    // flowno are copied from the header here, and payflag takes the group's
                    // handoverflag.
                    foreach (var single in JKDFlowList)
                    {
                        single.spid = JKDInfo.spid;
                        single.sid = JKDInfo.sid;
                        single.flowid = JKDInfo.flowid;
                        single.flowno = JKDInfo.flowno;
                        single.payflag = single.handoverflag;
                    }

                    // The print copy starts before the save and runs on its own thread, using the
                    // text and section lists from the last completed refresh.
                    if (PrintFlag)//手工打印
                    {
                        //打印
                        Thread threadprint = new Thread(new ThreadStart(KBPrint));
                        threadprint.SetApartmentState(ApartmentState.STA);
                        threadprint.IsBackground = true;
                        threadprint.Start();
                    }

                    //交班
                    BusinessResult MyResult = this.ibHandOverBusiness.SaveHandOver(JKDInfo, JKDFlowList, false);
                    // A failed save shows the business layer's message and stops before the upload
                    // and exit dialog; the print thread may already be running.
                    if (!MyResult.Success)
                    {
                        CMessageBox.Show(MyResult.Message, CMessageBoxButton.OK, "");
                        return;
                    }

                    // The upload runs only when online and is told with "1" or "0" whether a
                    // printed copy was requested.
                    if (CommBusiness.systemParam.IsOnline)
                    {
                        UpSaleOrderBusiness.UpLoadHandOver(PrintFlag ? "1" : "0");
                    }
                    // After a successful save the exit dialog opens in its handover mode.
                    new View.IndexManage.HandOverExitSystemView(EnumExitSystemType.ByHandOver).ShowDialog(OwnerWindow);
                });

            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        public ICommand SummaryQueryCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    Refresh();
                });
            }
        }
        #endregion

        #region 内部方法

        /// <summary>
        /// 刷新（相当于点击查询按钮）
        /// </summary>
        public void Refresh()
        {
            // Returns as soon as LoadHandOverData reaches its first await, so the report is not
            // ready when this call returns.
            LoadHandOverData();
        }

        /// <summary>
        /// 查询交班数据并生成打印串
        /// </summary>
        private async void LoadHandOverData()
        {
            // async void: exceptions go to the synchronization context, not to Refresh's caller,
            // and after the await the rest resumes on the caller's context when there is one, such
            // as the UI thread.
            bool isBusinessSummary = parType == 2;
            var done = new TaskCompletionSource<bool>();
            Task previous = Interlocked.Exchange(ref loadTask, done.Task);
            try
            {
                await previous;
                // Order matters: JKDFormat empties the lists that the query tasks append to, the tasks
                // fill them concurrently, and JKDMerge reads them only after all tasks have finished.
                JKDFormat();
                await Task.WhenAll(JKDTask());
                JKDMerge();

                // Display width is 32 on a 1024-wide screen and 42 otherwise; the three fixed widths
                // below are for the printer and do not depend on the screen.
                int width = XamlBindingHelper.Is1024Screen ? 32 : 42;
                // Both branches build the same four renderings from the same data; only the layout
                // method differs, chosen by parType.
                if (!isBusinessSummary)
                {
                    POrdereCode = this.ibHandOverBusiness.GetJKDPrintInfo(JKDInfo, JKDFlowList, prolist, typeList, retireList, presentList, 32);
                    Pereceptionsamouns = this.ibHandOverBusiness.GetJKDPrintInfo(JKDInfo, JKDFlowList, prolist, typeList, retireList, presentList, 40);
                    PDepositAmount = this.ibHandOverBusiness.GetJKDPrintInfo(JKDInfo, JKDFlowList, prolist, typeList, retireList, presentList, 60);
                    JKDPrintItems = this.ibHandOverBusiness.GetJKDPrintInfo(JKDInfo, JKDFlowList, prolist, typeList, retireList, presentList, width);
                }
                else
                {
                    POrdereCode = this.ibHandOverBusiness.GetBusinessSummaryPrintInfo(JKDInfo, JKDFlowList, prolist, typeList, retireList, presentList, 32);
                    Pereceptionsamouns = this.ibHandOverBusiness.GetBusinessSummaryPrintInfo(JKDInfo, JKDFlowList, prolist, typeList, retireList, presentList, 40);
                    PDepositAmount = this.ibHandOverBusiness.GetBusinessSummaryPrintInfo(JKDInfo, JKDFlowList, prolist, typeList, retireList, presentList, 60);
                    JKDPrintItems = this.ibHandOverBusiness.GetBusinessSummaryPrintInfo(JKDInfo, JKDFlowList, prolist, typeList, retireList, presentList, width);
                }

                // Items are joined with no separator, so line breaks must already be inside them; the
                // print methods split this text on '\n' to get their lines.
                printstring = string.Join("", JKDPrintItems);
                //委托（所属分配）
                HandOverFormatHandler(printstring);
            }
            finally
            {
                done.SetResult(true);
            }
        }


        /// <summary>
        /// 交班数据处理
        /// </summary>
        private void JKDFormat()
        {

            #region 数据处理

            // A fresh header object gives zero totals when the master query returns null, instead
            // of keeping the previous load's values.
            jkdBaseDto = new t_sale_jkdDto();

            // Existing lists are cleared in place, so references to JKDFlowList stay valid and
            // JKDXQ stays the object the detail threads lock on; a list is created only on the
            // first load.
            if (JKDFlowList != null)
            {
                JKDFlowList.Clear();
            }
            else
            {
                JKDFlowList = new List<t_sale_jkd_detailDto>();
            }

            if (prolist != null)
            {
                prolist.Clear();
            }
            else
            {
                prolist = new List<HandOverProTypeDto>();
            }

            if (typeList != null)
            {
                typeList.Clear();
            }
            else
            {
                typeList = new List<HandOverProTypeDto>();
            }

            if (retireList != null)
            {
                retireList.Clear();
            }
            else
            {
                retireList = new List<HandOverProTypeDto>();
            }

            if (JKDXQ != null)
            {
                JKDXQ.Clear();
            }
            else
            {
                JKDXQ = new List<t_sale_jkd_detailDto>();
            }

            if (presentList != null)
            {
                presentList.Clear();
            }
            else
            {
                presentList = new List<HandOverProTypeDto>();
            }
            #endregion
        }

        /// <summary>
        /// 合并交班明细并汇总交班单
        /// </summary>
        private void JKDMerge()
        {
            // Merges the sale, member and deposit rows into one row per itype, pay way id, pay way
            // name and handoverflag. resaleamt is summed and negated, so rows of 30 and 20 give
            // -50. payableamt counts only rows with handoverflag 1, as saleamt minus resaleamt, so
            // 200 and 30 give 170. Because handoverflag is part of the key, a group is never
            // mixed, and groups with any other flag get 0.
            List<t_sale_jkd_detailDto> groupList = JKDXQ
                .GroupBy(x => new { x.itype, x.paywayid, x.payway, x.handoverflag })
                .Select(g => new t_sale_jkd_detailDto()
                {
                    itype = g.Key.itype,
                    paywayid = g.Key.paywayid,
                    payway = g.Key.payway,
                    handoverflag = g.Key.handoverflag,
                    billnum = g.Sum(x => x.billnum),
                    rebillnum = g.Sum(x => x.rebillnum),
                    saleamt = g.Sum(x => x.saleamt),
                    resaleamt = g.Sum(x => x.resaleamt) * -1,
                    givemoney = g.Sum(x => x.givemoney),
                    payableamt = g.Sum(x => x.handoverflag != 1 ? 0 : x.saleamt + x.resaleamt * -1)
                }).ToList();
            if (groupList != null)
            {
                JKDFlowList.AddRange(groupList);
            }

            // Counts and amounts come straight from the master query result, or are zero from
            // JKDFormat's fresh object.
            JKDInfo.billnum = jkdBaseDto.billnum;
            JKDInfo.amt = jkdBaseDto.amt;
            JKDInfo.personnum = jkdBaseDto.personnum;
            JKDInfo.salecnt = jkdBaseDto.salecnt;
            JKDInfo.saleamt = jkdBaseDto.saleamt;
            JKDInfo.returncnt = jkdBaseDto.returncnt;
            JKDInfo.returnamt = jkdBaseDto.returnamt;
            JKDInfo.dscamt = jkdBaseDto.dscamt;
            // Average per person, rounded to 2 places with Math.Round's default midpoint-to-even
            // rule: 250 over 3 people gives 83.33; with no people the result is 0 and no division
            // happens.
            JKDInfo.perpersonprice = JKDInfo.personnum != 0 ? Math.Round(JKDInfo.amt / (decimal)JKDInfo.personnum, 2) : 0m;
            // The totals below come from the grouped rows, selected by itype: 1 feeds payableamt,
            // 10 the reserve fields, 2 the recharge fields, 3 vipcardamt and 11 depositpayableamt.
            // In these rows resaleamt already carries the negation.
            JKDInfo.payableamt = JKDFlowList.Where(x => x.itype == 1).Sum(x => x.payableamt);
            JKDInfo.reservecnt = JKDFlowList.Where(x => x.itype == 10).Sum(x => x.billnum);
            // The grouped resaleamt is already negated, so it is added as it is: saleamt 100 with
            // raw resaleamt 30 gives 70.
            JKDInfo.reserveamt = JKDFlowList.Where(x => x.itype == 10).Sum(x => x.saleamt + x.resaleamt);
            JKDInfo.reservepayamt = JKDFlowList.Where(x => x.itype == 10).Sum(x => x.payableamt);
            // Here the grouped value is added as it is, so saleamt 100 with raw resaleamt 30 gives
            // 70; vipcardamt below works the same way.
            JKDInfo.rechargeamt = JKDFlowList.Where(x => x.itype == 2).Sum(x => x.saleamt + x.resaleamt);
            JKDInfo.rechargesubmitamt = JKDFlowList.Where(x => x.itype == 2).Sum(x => x.payableamt);
            JKDInfo.serviceamt = jkdBaseDto.serviceamt;
            JKDInfo.lowamt = jkdBaseDto.lowamt;
            JKDInfo.vipcardamt = JKDFlowList.Where(x => x.itype == 3).Sum(x => x.saleamt + x.resaleamt);
            // Reads the ungrouped JKDXQ rows, because usedepositflag is not in the grouping key
            // and is not carried into the grouped rows; saleamt 100 with resaleamt 30 gives 70.
            JKDInfo.depositdedamt = JKDXQ.Where(x => x.itype == 1 && x.usedepositflag == 1).Sum(x => x.saleamt + x.resaleamt * -1);
            // yjamt was set by the deposit query task, which has finished before the merge runs.
            JKDInfo.lastdepositremamt = this.yjamt;
            // Takes the deduction off the itype 11 payable total: 500 payable with 120 deducted
            // gives 380.
            JKDInfo.depositpayableamt = JKDFlowList.Where(x => x.itype == 11).Sum(x => x.payableamt) - JKDInfo.depositdedamt;
        }

        private List<Task> JKDTask()
        {
            // Each Task.Run starts at once on the thread pool, so the queries overlap and the
            // WhenAll in LoadHandOverData only waits. The sale, member and deposit tasks append to
            // JKDXQ under a lock on it; each other task writes fields that only it touches.
            var lt = new List<Task>();
            var taskMainJKD = Task.Run(() => GetJKDBySaleMasterThread());
            var taskFlowSale = Task.Run(() => GetJKDBySaleFlowThread());
            var taskFlowVip = Task.Run(() => GetJKDByByVipThread());
            var taskFlowDeposit = Task.Run(() => GetJKDByByDepositThread());

            lt.Add(taskMainJKD);
            lt.Add(taskFlowSale);
            lt.Add(taskFlowVip);
            lt.Add(taskFlowDeposit);

            // The optional summaries are chosen from the flags at the moment the load starts; a
            // summary that is off keeps the empty list left by JKDFormat.
            if (ProFlag)
            {
                lt.Add(Task.Run(() => GetJKDByProductThread()));
            }
            if (ProTypeFlag)
            {
                lt.Add(Task.Run(() => GetJKDByTypeThread()));
            }
            if (RetireFlag)
            {
                lt.Add(Task.Run(() => GetJKDByRefundThread()));
            }
            if (PresentFlag)
            {
                lt.Add(Task.Run(() => GetJKDByPresentThread()));
            }
            return lt;
        }

        /// <summary>
        /// Runs on a pool thread, times the header query and writes the duration to the log.
        /// </summary>
        private void GetJKDBySaleMasterThread()
        {
            Log4NetService.NotesToFile("交班主表查询开始");
            Stopwatch watch = new Stopwatch();
            watch.Start();
            var master = this.ibHandOverBusiness.GetJKDMasterDataList(JKDInfo);
            // A null result keeps the zeroed header created by JKDFormat.
            if (master != null)
            {
                this.jkdBaseDto = master;
            }
            watch.Stop();
            Log4NetService.NotesToFile(string.Format("交班主表查询结束，耗时{0}ms", watch.ElapsedMilliseconds));
        }

        private void GetJKDBySaleFlowThread()
        {
            Log4NetService.NotesToFile("交班销售明细查询开始");
            Stopwatch watch = new Stopwatch();
            watch.Start();
            var dlist = this.ibHandOverBusiness.GetJKDSaleDataList(JKDInfo);
            if (dlist != null)
            {
                // The three detail tasks append to the same List, which is not safe to change from
                // several threads at once, so each append holds the lock on JKDXQ.
                lock (JKDXQ)
                {
                    JKDXQ.AddRange(dlist);
                }
            }
            watch.Stop();
            // When the query returned null, dlist?.Count leaves the count empty in the log text.
            Log4NetService.NotesToFile(string.Format("交班销售明细查询结束，条数{0}，耗时{1}ms", dlist?.Count, watch.ElapsedMilliseconds));
        }

        /// <summary>
        /// Same pattern as the sale detail task, for member rows.
        /// </summary>
        private void GetJKDByByVipThread()
        {
            Log4NetService.NotesToFile("交班会员明细查询开始");
            Stopwatch watch = new Stopwatch();
            watch.Start();
            var dlist = this.ibHandOverBusiness.GetJKDVipDataList(JKDInfo);
            if (dlist != null)
            {
                lock (JKDXQ)
                {
                    JKDXQ.AddRange(dlist);
                }
            }
            watch.Stop();
            Log4NetService.NotesToFile(string.Format("交班会员明细查询结束，条数{0}，耗时{1}ms", dlist?.Count, watch.ElapsedMilliseconds));
        }

        /// <summary>
        /// Same pattern for deposit rows, plus the remaining deposit balance.
        /// </summary>
        private void GetJKDByByDepositThread()
        {
            Log4NetService.NotesToFile("交班预收款明细查询开始");
            Stopwatch watch = new Stopwatch();
            watch.Start();
            var dlist = this.ibHandOverBusiness.GetDepositDataList(JKDInfo);
            if (dlist != null)
            {
                lock (JKDXQ)
                {
                    JKDXQ.AddRange(dlist);
                }
            }
            // The balance is fetched even when no deposit rows came back, and JKDMerge copies it
            // into lastdepositremamt.
            this.yjamt = this.ibHandOverBusiness.GetDepositRemAmt(JKDInfo);//查询预收款剩余
            watch.Stop();
            Log4NetService.NotesToFile(string.Format("交班预收款明细查询结束，条数{0}，耗时{1}ms", dlist?.Count, watch.ElapsedMilliseconds));
        }

        /// <summary>
        /// Appends the product summary to prolist; no other task touches prolist during a load, so
        /// no lock is taken.
        /// </summary>
        private void GetJKDByProductThread()
        {
            Log4NetService.NotesToFile("商品汇总查询开始");
            Stopwatch watch = new Stopwatch();
            watch.Start();
            //排序方式  0：数量  1：金额
            string SortOrder = SortTypeList[0].IsChecked ? "0" : "1";
            var prolistSingle = this.ibHandOverBusiness.GetJKDProductDataList(JKDInfo);
            if (prolistSingle != null)
            {
                this.prolist.AddRange(prolistSingle);
                if (SortOrder == "1")
                {
                    // Sorts by rramt, largest first, and replaces the field with the new list;
                    // OrderByDescending is stable, so equal amounts keep the query's order.
                    // LoadHandOverData reads the field after WhenAll, so it sees the sorted list.
                    this.prolist = this.prolist.OrderByDescending(p => p.rramt).ToList();
                }
            }
            watch.Stop();
            Log4NetService.NotesToFile(string.Format("商品汇总查询结束，条数{0}，耗时{1}ms", prolistSingle?.Count, watch.ElapsedMilliseconds));
        }

        /// <summary>
        /// Same pattern as the product summary, writing only typeList.
        /// </summary>
        private void GetJKDByTypeThread()
        {
            Log4NetService.NotesToFile("类型汇总查询开始");
            Stopwatch watch = new Stopwatch();
            watch.Start();
            //排序方式  0：数量  1：金额
            string SortOrder = SortTypeList[0].IsChecked ? "0" : "1";
            var typeListSingle = this.ibHandOverBusiness.GetJKDTypeDataList(JKDInfo);
            if (typeListSingle != null)
            {
                this.typeList.AddRange(typeListSingle);
                if (SortOrder == "1")
                {
                    this.typeList = this.typeList.OrderByDescending(p => p.rramt).ToList();
                }
            }
            watch.Stop();
            Log4NetService.NotesToFile(string.Format("类型汇总查询结束，条数{0}，耗时{1}ms", typeListSingle?.Count, watch.ElapsedMilliseconds));
        }

        /// <summary>
        /// Same pattern as the product summary, writing only retireList.
        /// </summary>
        private void GetJKDByRefundThread()
        {
            Log4NetService.NotesToFile("退菜商品汇总查询开始");
            Stopwatch watch = new Stopwatch();
            watch.Start();
            //排序方式  0：数量  1：金额
            string SortOrder = SortTypeList[0].IsChecked ? "0" : "1";
            var retireListSingle = this.ibHandOverBusiness.GetJKDRefundProductDataList(JKDInfo);
            if (retireListSingle != null)
            {
                this.retireList.AddRange(retireListSingle);
                if (SortOrder == "1")
                {
                    this.retireList = this.retireList.OrderByDescending(p => p.rramt).ToList();
                }
            }
            watch.Stop();
            Log4NetService.NotesToFile(string.Format("退菜商品汇总查询结束，条数{0}，耗时{1}ms", retireListSingle?.Count, watch.ElapsedMilliseconds));
        }

        /// <summary>
        /// Same pattern as the product summary, writing only presentList.
        /// </summary>
        private void GetJKDByPresentThread()
        {
            Log4NetService.NotesToFile("赠菜商品汇总查询开始");
            Stopwatch watch = new Stopwatch();
            watch.Start();
            //排序方式  0：数量  1：金额
            string SortOrder = SortTypeList[0].IsChecked ? "0" : "1";
            var presentListSingle = this.ibHandOverBusiness.GetJKDPresentProductDataList(JKDInfo);
            if (presentListSingle != null)
            {
                this.presentList.AddRange(presentListSingle);
                if (SortOrder == "1")
                {
                    this.presentList = this.presentList.OrderByDescending(p => p.rramt).ToList();
                }
            }
            watch.Stop();
            Log4NetService.NotesToFile(string.Format("赠菜商品汇总查询结束，条数{0}，耗时{1}ms", presentListSingle?.Count, watch.ElapsedMilliseconds));
        }



        /// <summary>
        /// 手工打印
        /// </summary>
        private void HandPrint()
        {
            // Runs on the print thread and needs a completed load, because printstring and the
            // three width lists are set only by LoadHandOverData; the screen text is split back
            // into lines at '\n'.
            List<string> iteminfos0 = new List<string>(printstring.Split('\n'));
            List<PrnTicketInfo> iteminfo = new List<PrnTicketInfo>();
            foreach (string s in iteminfos0)
            {
                PrnTicketInfo ptinfo = new PrnTicketInfo();
                // An ASCII "(" is swapped for the full-width "（" except on lines containing
                // BYCUST; this test comes first, so a heading line that also has "(" skips the
                // heading handling below.
                if (s.Contains("(") && !s.Contains("BYCUST"))
                {
                    ptinfo.sPrnLineStr = s.Replace("(", "（");
                }
                else if (s?.Contains(LanguagesHelper.Translate("CSM_SUM")) == true)
                {
                    ptinfo.sPrnLineStr = StringExtensions.SubStringByCharCenter(s, 46, LanguagesHelper.Translate("CSM_SUM"), 1);
                }
                else if (s?.Contains(LanguagesHelper.Translate("CSM_BUSINESS_SUMMARY")) == true)
                {
                    ptinfo.sPrnLineStr = StringExtensions.SubStringByCharCenter(s, 46, LanguagesHelper.Translate("CSM_BUSINESS_SUMMARY"), 1);
                }
                else
                {
                    ptinfo.sPrnLineStr = s;
                }

                // Every line, here and in the sections, gets the same four format values.
                ptinfo.iUnderLine = 0;
                ptinfo.iPrnFontNo = 8;
                ptinfo.iSolid = 0;
                ptinfo.iHeigtTimes = 0;
                iteminfo.Add(ptinfo);
            }
            List<PrnTicketInfo> Line1 = new List<PrnTicketInfo>();//分类1数据
            List<PrnTicketInfo> Line2 = new List<PrnTicketInfo>();//分类2数据
            List<PrnTicketInfo> Line3 = new List<PrnTicketInfo>();//分类3数据
            // The width-32 text becomes the first section; here the bracket swap is skipped for
            // lines containing 退菜 rather than BYCUST.
            foreach (string s in POrdereCode)
            {
                PrnTicketInfo ptinfo = new PrnTicketInfo();
                if (s.Contains("(") && !s.Contains("退菜"))
                {
                    ptinfo.sPrnLineStr = s.Replace("(", "（");
                }
                else
                {
                    ptinfo.sPrnLineStr = s;
                }
                ptinfo.iUnderLine = 0;
                ptinfo.iPrnFontNo = 8;
                ptinfo.iSolid = 0;
                ptinfo.iHeigtTimes = 0;
                Line1.Add(ptinfo);
            }


            // The width-40 section uses the same BYCUST exception as the main text.
            foreach (string s in Pereceptionsamouns)
            {
                PrnTicketInfo ptinfo = new PrnTicketInfo();
                if (s.Contains("(") && !s.Contains("BYCUST"))
                {
                    ptinfo.sPrnLineStr = s.Replace("(", "（");
                }
                else
                {
                    ptinfo.sPrnLineStr = s;
                }
                ptinfo.iUnderLine = 0;
                ptinfo.iPrnFontNo = 8;
                ptinfo.iSolid = 0;
                ptinfo.iHeigtTimes = 0;
                Line2.Add(ptinfo);
            }
            // The width-60 section uses the 退菜 exception, like the first section.
            foreach (string s in PDepositAmount)
            {
                PrnTicketInfo ptinfo = new PrnTicketInfo();
                if (s.Contains("(") && !s.Contains("退菜"))
                {
                    ptinfo.sPrnLineStr = s.Replace("(", "（");
                }
                else
                {
                    ptinfo.sPrnLineStr = s;
                }
                ptinfo.iUnderLine = 0;
                ptinfo.iPrnFontNo = 8;
                ptinfo.iSolid = 0;
                ptinfo.iHeigtTimes = 0;
                Line3.Add(ptinfo);
            }

            // The sections are passed as one object array in width order 32, 40, 60, next to the
            // main lines.
            Object[] LineList = new Object[] { Line1, Line2, Line3 };
            //打印
            BusinessResult rePrint = ibPrnModelBusiness.PrintAllTicketInfo(null, 10, null, iteminfo, LineList, 0);
            // A failed print is only logged; nothing is shown to the user from this thread.
            if (!rePrint.Success)
            {
                Log4NetService.NotesToFile(rePrint.Message);
            }

            return;
        }

        /// <summary>
        /// 手工打印
        /// </summary>
        private void KBPrint()
        {
            // Print path taken by OkCommand when PrintFlag is set; like HandPrint it needs a
            // completed load. Unlike HandPrint, it swaps no brackets and ignores the print result.
            List<string> iteminfos0 = new List<string>(printstring.Split('\n'));
            List<PrnTicketInfo> iteminfo = new List<PrnTicketInfo>();
            foreach (string s in iteminfos0)
            {
                PrnTicketInfo ptinfo = new PrnTicketInfo();
                if (s?.Contains(LanguagesHelper.Translate("CSM_SUM")) == true)
                {
                    ptinfo.sPrnLineStr = StringExtensions.SubStringByCharCenter(s, 46, LanguagesHelper.Translate("CSM_SUM"), 1);
                }
                else if (s?.Contains(LanguagesHelper.Translate("CSM_BUSINESS_SUMMARY")) == true)
                {
                    ptinfo.sPrnLineStr = StringExtensions.SubStringByCharCenter(s, 46, LanguagesHelper.Translate("CSM_BUSINESS_SUMMARY"), 1);
                }
                else
                {
                    ptinfo.sPrnLineStr = s;
                }
                ptinfo.iUnderLine = 0;
                ptinfo.iPrnFontNo = 8;
                ptinfo.iSolid = 0;
                ptinfo.iHeigtTimes = 0;
                iteminfo.Add(ptinfo);
            }
            List<PrnTicketInfo> Line1 = new List<PrnTicketInfo>();//分类1数据
            List<PrnTicketInfo> Line2 = new List<PrnTicketInfo>();//分类2数据
            List<PrnTicketInfo> Line3 = new List<PrnTicketInfo>();//分类3数据
            // Section lines are printed exactly as rendered, with the same format values as the
            // main text.
            foreach (string s in POrdereCode)
            {
                PrnTicketInfo ptinfo = new PrnTicketInfo();
                ptinfo.sPrnLineStr = s;
                ptinfo.iUnderLine = 0;
                ptinfo.iPrnFontNo = 8;
                ptinfo.iSolid = 0;
                ptinfo.iHeigtTimes = 0;
                Line1.Add(ptinfo);
            }
            foreach (string s in Pereceptionsamouns)
            {
                PrnTicketInfo ptinfo = new PrnTicketInfo();
                ptinfo.sPrnLineStr = s;
                ptinfo.iUnderLine = 0;
                ptinfo.iPrnFontNo = 8;
                ptinfo.iSolid = 0;
                ptinfo.iHeigtTimes = 0;
                Line2.Add(ptinfo);
            }
            foreach (string s in PDepositAmount)
            {
                PrnTicketInfo ptinfo = new PrnTicketInfo();
                ptinfo.sPrnLineStr = s;
                ptinfo.iUnderLine = 0;
                ptinfo.iPrnFontNo = 8;
                ptinfo.iSolid = 0;
                ptinfo.iHeigtTimes = 0;
                Line3.Add(ptinfo);
            }
            // Section order matches HandPrint: widths 32, 40 and 60.
            Object[] LineList = new Object[] { Line1, Line2, Line3 };
            //打印
            ibPrnModelBusiness.PrintAllTicketInfo(null, 10, null, iteminfo, LineList, 0);
        }
        #endregion
        
    }
}
