/*
 * Builds the shift handover report, or a business summary when the constructor type is 2, and
 * handles the commands that print it and close the shift. Refresh starts Init, which holds a
 * semaphore, clears the shared accumulator lists and starts parallel background loads through the
 * handover business layer. Once all loads finish, GetDishNumInfo merges the flow rows into
 * JKDFlowList and the JKDInfo header. The print text is then built, joined and passed to the
 * delegate given to the constructor. OkClick requires that data first, stamps it and saves it,
 * then uploads it when the system is online.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DravaTro.View.HandOverManage;
using DravaTro.View.IndexManage;
using DravaTro.ViewModel.IndexManage;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.ClientModels;
using Models.DtoModels;
using Models.PrintModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.HandOverManage
{
    public class HandOverManageViewModel : BaseViewModel
    {
        #region 声明
        /// <summary>
        /// Callback signature that receives the complete print text each time the report is
        /// rebuilt.
        /// </summary>
        public delegate void delegateFormatHandOver(string text);
        /// <summary>
        /// Invoked without a null check at the end of Init and InfoOnLineQuery, so the constructor
        /// must receive a non-null delegate.
        /// </summary>
        public delegateFormatHandOver HandOverFormatHandler;



        /// <summary>
        /// 交接班、打印汇总、打印本班小票
        /// </summary>
        private int _type = 0;

        /// <summary>
        ///     是否已初始化
        /// </summary>
        public bool InitFlag;

        /// <summary>
        /// 是否打印
        /// </summary>
        private bool _printFlag;
        /// <summary>
        /// Plain toggle with no reload; OkClick reads it to decide whether to print before saving,
        /// and to choose the value passed to UpLoadHandOver.
        /// </summary>
        public bool PrintFlag
        {
            get { return _printFlag; }
            set
            {
                _printFlag = value;
                RaisePropertyChanged(() => PrintFlag);
            }
        }

        /// <summary>
        /// 打印商品汇总
        /// </summary>
        private bool _proFlag;
        /// <summary>
        /// The field is assigned before Refresh so the reload sees the new value; GetInfoFromDB
        /// adds the product summary task only while this is true. Before InitFlag is set, the
        /// setter only stores the value.
        /// </summary>
        public bool ProFlag
        {
            get { return _proFlag; }
            set
            {
                _proFlag = value;
                if (InitFlag)
                {
                    Refresh();
                }
                RaisePropertyChanged(() => ProFlag);
            }
        }

        /// <summary>
        /// 打印分类汇总
        /// </summary>
        private bool _proTypeFlag;
        /// <summary>
        /// Same pattern as ProFlag; controls whether the category summary task runs during a
        /// refresh.
        /// </summary>
        public bool ProTypeFlag
        {
            get { return _proTypeFlag; }
            set
            {
                _proTypeFlag = value;
                if (InitFlag)
                {
                    Refresh();
                }
                RaisePropertyChanged(() => ProTypeFlag);
            }
        }

        /// <summary>
        /// 打印退菜汇总
        /// </summary>
        private bool _retireFlag;
        /// <summary>
        /// Same pattern as ProFlag; controls whether the returned-dish summary task runs.
        /// </summary>
        public bool RetireFlag
        {
            get { return _retireFlag; }
            set
            {
                _retireFlag = value;
                if (InitFlag)
                {
                    Refresh();
                }
                RaisePropertyChanged(() => RetireFlag);
            }
        }

        /// <summary>
        /// 打印赠送汇总
        /// </summary>
        private bool _presentFlag;
        /// <summary>
        /// Same pattern as ProFlag; controls whether the gift summary task runs.
        /// </summary>
        public bool PresentFlag
        {
            get { return _presentFlag; }
            set
            {
                _presentFlag = value;
                if (InitFlag)
                {
                    Refresh();
                }
                RaisePropertyChanged(() => PresentFlag);
            }
        }


        /// <summary>
        /// 筛选排序
        /// </summary>
        private ObservableCollection<RadioButtonDto> _sortTypeList = new ObservableCollection<RadioButtonDto>();
        /// <summary>
        /// Only element 0 is read: if it is checked, the sort code is "0" and loaded order is kept;
        /// otherwise the summaries are sorted by rramt, highest first.
        /// </summary>
        public ObservableCollection<RadioButtonDto> SortTypeList
        {
            get { return _sortTypeList; }
            set
            {
                _sortTypeList = value;
                RaisePropertyChanged(() => SortTypeList);
            }
        }


        /// <summary>
        /// 交接班记录
        /// </summary>
        private IHandOverBusiness HandOverBusiness = new HandOverBusiness();

        /// <summary>
        /// 交接班webapi
        /// </summary>
        private IApiHandOverBusiness ApiHandOverBusiness = new ApiHandOverBusiness();

        /// <summary>
        /// 交接班明细
        /// </summary>
        private t_sale_jkdDto _jkdInfo;
        /// <summary>
        /// Serves as the query argument for every loader and as the target that GetDishNumInfo and
        /// InfoOnLineQuery overwrite with totals.
        /// </summary>
        public t_sale_jkdDto JKDInfo
        {
            get { return _jkdInfo; }
            set
            {
                _jkdInfo = value;
                RaisePropertyChanged(() => JKDInfo);
            }
        }

        /// <summary>
        /// 交接班明细
        /// </summary>
        private List<t_sale_jkd_detailDto> _jkdFlowList = new List<t_sale_jkd_detailDto>();
        /// <summary>
        /// InitInfo clears this list in place and GetDishNumInfo appends to the same instance, so
        /// those steps raise no change notification; OkClick refuses to hand over while it is null
        /// or empty.
        /// </summary>
        public List<t_sale_jkd_detailDto> JKDFlowList
        {
            get { return _jkdFlowList; }
            set
            {
                _jkdFlowList = value;
                RaisePropertyChanged(() => JKDFlowList);
            }
        }

        /// <summary>
        /// 交接班打印模板
        /// </summary>
        private List<string> _jkdPrintItems;
        /// <summary>
        /// Text fragments returned by the business layer's template methods; printstring is built
        /// from them.
        /// </summary>
        public List<string> JKDPrintItems
        {
            get { return _jkdPrintItems; }
            set
            {
                _jkdPrintItems = value;
                RaisePropertyChanged(() => JKDPrintItems);
            }
        }

        /// <summary>
        /// 打印交接班字符串
        /// </summary>
        private string _printstring;
        /// <summary>
        /// Fragments are joined with no separator, and the print commands split on '\n', so each
        /// printed line break must already be inside the fragments.
        /// </summary>
        public string printstring
        {
            get { return _printstring; }
            set
            {
                _printstring = value;
                RaisePropertyChanged(() => printstring);
            }
        }

        /// <summary>
        /// 中间数据
        /// </summary>
        private t_sale_jkdDto _jkdInfoTemp;

        /// <summary>
        /// 商品汇总
        /// </summary>
        private List<HandOverProTypeDto> prolist;

        /// <summary>
        /// 商品分类汇总
        /// </summary>
        private List<HandOverProTypeDto> protypelist;

        /// <summary>
        /// 退菜汇总
        /// </summary>
        private List<HandOverProTypeDto> refundprolist;

        /// <summary>
        /// 赠送汇总
        /// </summary>
        private List<HandOverProTypeDto> presentprolist;

        /// <summary>
        /// 硬销售
        /// </summary>
        private List<t_sale_jkd_detailDto> _saleflowlist = new List<t_sale_jkd_detailDto>();

        /// <summary>
        /// 刷新串行
        /// </summary>
        private readonly SemaphoreSlim _refreshLock = new SemaphoreSlim(1, 1);
        #endregion
        #region 构造方法
        /// <summary>
        /// The type is stored for every later refresh: 2 selects the business summary header and
        /// layout, and any other value selects the handover ones.
        /// </summary>
        public HandOverManageViewModel(int type, delegateFormatHandOver formatHandOver)
        {
            _type = type;
            HandOverFormatHandler = formatHandOver;
            // Both buttons share one group name, so checking one unchecks the other; sorting by
            // dish count is the default.
            SortTypeList = new ObservableCollection<RadioButtonDto>()
            {
                new RadioButtonDto(){Name=GlobalHelper.LoadLanguage("ByDishNum"),IsChecked=true,Value="0",GroupName="RadioboxE"},
                new RadioButtonDto(){Name=GlobalHelper.LoadLanguage("ByTotalMoney"),IsChecked=false,Value="1",GroupName="RadioboxE"}
            };
            // Sets up the header whose fields the loaders read as query input, before the first
            // refresh.
            if (type == 2)
            {
                JKDInfo = HandOverBusiness.InitBusinessSummary();
            }
            else
            {
                JKDInfo = HandOverBusiness.InitJKD();
            }


        }
        #endregion
        #region 方法
        /// <summary>
        /// 刷新页面
        /// </summary>
        public void Refresh()
        {
            // Starts the async-void Init and returns at once, before any data is loaded;
            // overlapping calls queue on the semaphore.
            Init();
        }
        /// <summary>
        /// 初始化中间变量
        /// </summary>
        private void InitInfo()
        {
            // Resets every accumulator before a load; the background tasks append to these lists,
            // so stale rows would otherwise double the totals. A fresh _jkdInfoTemp leaves the
            // header totals at their defaults when the master query returns null.
            if (_jkdInfoTemp != null)
            {
                _jkdInfoTemp = null;
            }
            _jkdInfoTemp = new t_sale_jkdDto();

            // Existing instances are cleared rather than replaced, so the first refresh creates
            // the summary lists and later ones reuse them.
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
            if (protypelist != null)
            {
                protypelist.Clear();
            }
            else
            {
                protypelist = new List<HandOverProTypeDto>();
            }
            if (refundprolist != null)
            {
                refundprolist.Clear();
            }
            else
            {
                refundprolist = new List<HandOverProTypeDto>();
            }
            if (_saleflowlist != null)
            {
                _saleflowlist.Clear();
            }
            else
            {
                _saleflowlist = new List<t_sale_jkd_detailDto>();
            }
            if (presentprolist != null)
            {
                presentprolist.Clear();
            }
            else
            {
                presentprolist = new List<HandOverProTypeDto>();
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        private async void Init()
        {
            // Serializes refreshes: toggling two flags quickly runs two full reloads one after
            // another instead of two sets of tasks writing into the same lists.
            await _refreshLock.WaitAsync();
            try
            {
                // Layout code: _type 2 gives "3" (business summary), any other type gives "0"
                // (handover).
                var str = "";
                if (_type == 2)
                {
                    str += "3";
                }
                else
                {
                    str += "0";
                }
                // Must run while the lock is held and before the tasks start, because the tasks
                // write into the lists it clears.
                InitInfo();
                // The tasks are already running when the list comes back, because each was created
                // with Task.Run.
                var tasks = GetInfoFromDB();
                // If any load throws, the exception surfaces here; the finally block still
                // releases the lock and no print text is produced.
                await Task.WhenAll(tasks);
                // Runs only after every load has finished, since it reads _saleflowlist and
                // _jkdInfoTemp.
                GetDishNumInfo();
                // For example, with _type 2, str is "3" and the business summary template is used.
                if (str == "0")
                {
                    JKDPrintItems = HandOverBusiness.GetJKDPrintInfo(JKDInfo, JKDFlowList
                            , prolist, protypelist, refundprolist, presentprolist);
                }
                else
                {
                    JKDPrintItems = HandOverBusiness.GetBusinessSummaryPrintInfo(JKDInfo, JKDFlowList
                        , prolist, protypelist, refundprolist, presentprolist);
                }
                printstring = string.Join("", JKDPrintItems);
                // Sends the new text to the view on each successful refresh.
                HandOverFormatHandler(printstring);
            }
            finally
            {
                // Releasing in finally keeps a failed refresh from blocking every later one.
                _refreshLock.Release();
            }
        }
        /// <summary>
        /// 初始化页面数据
        /// </summary>
        private List<Task> GetInfoFromDB()
        {
            // Creates one task for each independent query. The three header and flow queries
            // always run; the four summaries run only when their flags are set at the moment of
            // this call.
            List<Task> tasks = new List<Task>();
            ///获取交接班main信息
            Task task = Task.Run(() =>
            {
                Log4NetService.NotesToFile("初始化交接班main信息");
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // A null result leaves the empty header from InitInfo in place.
                var jkdInfo = HandOverBusiness.GetJKDMasterDataList(JKDInfo);
                if (jkdInfo != null)
                {
                    _jkdInfoTemp = jkdInfo;
                }
                stopWatch.Stop();
                Log4NetService.NotesToFile(string.Format("初始化交接班main信息--结束,用时{0}毫秒", stopWatch.ElapsedMilliseconds));
            });
            tasks.Add(task);
            ///获取交接班明细，销售类型小计
            Task taskmin = Task.Run(() =>
            {
                Log4NetService.NotesToFile("初始化交接班明细信息，销售类型小计");
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                var jkdInfo = HandOverBusiness.GetJKDSaleDataList(JKDInfo);
                if (jkdInfo != null)
                {
                    // Two tasks append to this list concurrently, and List<T> is not thread-safe,
                    // so both take the same lock.
                    lock (_saleflowlist)
                    {
                        _saleflowlist.AddRange(jkdInfo);
                    }
                }
                stopWatch.Stop();
                Log4NetService.NotesToFile(string.Format("初始化交接班明细信息，销售类型小计--结束,共计{0}条数据,用时{1}毫秒", jkdInfo?.Count, stopWatch.ElapsedMilliseconds));
            });
            tasks.Add(taskmin);
            Task taskinfo = Task.Run(() =>
            {
                Log4NetService.NotesToFile("初始化交接班明细信息，移动支付小计");
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                // Its rows join the same flow list as the sale rows and are merged with them by
                // the grouping in GetDishNumInfo.
                var jkdInfo = HandOverBusiness.GetJKDVipDataList(JKDInfo);
                if (jkdInfo != null)
                {
                    lock (_saleflowlist)
                    {
                        _saleflowlist.AddRange(jkdInfo);
                    }
                }
                stopWatch.Stop();
                Log4NetService.NotesToFile(string.Format("初始化交接班明细信息，移动支付小计--结束,共计{0}条数据,用时{1}毫秒", jkdInfo?.Count, stopWatch.ElapsedMilliseconds));
            });
            tasks.Add(taskinfo);
            // Flags are read once here; changing one later triggers its own refresh through the
            // setter.
            if (ProFlag)
            {
                ///商品汇总
                Task taskPro = Task.Run(() =>
                {
                    Log4NetService.NotesToFile("初始化商品汇总");
                    Stopwatch stopWatch = new Stopwatch();
                    stopWatch.Start();

                    // Read on a worker thread; the value comes from SortTypeList[0] as set on the
                    // UI side.
                    string sort = SortTypeList[0].IsChecked == true ? "0" : "1";
                    var jkdInfo = HandOverBusiness.GetJKDProductDataList(JKDInfo);
                    if (jkdInfo != null)
                    {
                        // Appends to the list InitInfo cleared; only this task touches it, so no
                        // lock is taken.
                        prolist.AddRange(jkdInfo);
                        if (sort == "1")
                        {
                            //ByTotalMoney
                            prolist = prolist.OrderByDescending(a => a.rramt).ToList();
                        }
                    }
                    stopWatch.Stop();
                    Log4NetService.NotesToFile(string.Format("初始化商品汇总--结束,共计{0}条数据,用时{1}毫秒", jkdInfo?.Count, stopWatch.ElapsedMilliseconds));
                });
                tasks.Add(taskPro);
            }

            // Same pattern as the product summary, filling protypelist from the category query.
            if (ProTypeFlag)
            {
                ///商品小类汇总
                Task taskProType = Task.Run(() =>
                {
                    Log4NetService.NotesToFile("初始化商品小类汇总");
                    Stopwatch stopWatch = new Stopwatch();
                    stopWatch.Start();
                    var jkdInfo = HandOverBusiness.GetJKDTypeDataList(JKDInfo);
                    string sort = SortTypeList[0].IsChecked == true ? "0" : "1";

                    if (jkdInfo != null)
                    {
                        protypelist.AddRange(jkdInfo);
                        if (sort == "1")
                        {
                            //ByTotalMoney
                            protypelist = protypelist.OrderByDescending(a => a.rramt).ToList();
                        }
                    }
                    stopWatch.Stop();
                    Log4NetService.NotesToFile(string.Format("初始化商品小类汇总--结束,共计{0}条数据,用时{1}毫秒", jkdInfo?.Count, stopWatch.ElapsedMilliseconds));
                });
                tasks.Add(taskProType);
            }

            // Same pattern, filling refundprolist from the returned-product query.
            if (RetireFlag)
            {
                ///退菜汇总
                Task taskRetire = Task.Run(() =>
                {
                    Log4NetService.NotesToFile("初始化退菜汇总");
                    Stopwatch stopWatch = new Stopwatch();
                    stopWatch.Start();
                    var jkdInfo = HandOverBusiness.GetJKDRefundProductDataList(JKDInfo);
                    string sort = SortTypeList[0].IsChecked == true ? "0" : "1";

                    if (jkdInfo != null)
                    {
                        refundprolist.AddRange(jkdInfo);
                        if (sort == "1")
                        {
                            //ByTotalMoney
                            refundprolist = refundprolist.OrderByDescending(a => a.rramt).ToList();
                        }
                    }
                    stopWatch.Stop();
                    Log4NetService.NotesToFile(string.Format("初始化退菜汇总--结束,共计{0}条数据,用时{1}毫秒", jkdInfo?.Count, stopWatch.ElapsedMilliseconds));
                });
                tasks.Add(taskRetire);
            }

            // Same pattern, filling presentprolist from the gift query.
            if (PresentFlag)
            {
                ///赠送汇总
                Task taskPresent = Task.Run(() =>
                {
                    Log4NetService.NotesToFile("初始化赠送汇总");
                    Stopwatch stopWatch = new Stopwatch();
                    stopWatch.Start();
                    var jkdInfo = HandOverBusiness.GetJKDPresentProductDataList(JKDInfo);
                    string sort = SortTypeList[0].IsChecked == true ? "0" : "1";

                    if (jkdInfo != null)
                    {
                        presentprolist.AddRange(jkdInfo);
                        if (sort == "1")
                        {
                            //ByTotalMoney
                            presentprolist = presentprolist.OrderByDescending(a => a.rramt).ToList();
                        }
                    }
                    stopWatch.Stop();
                    Log4NetService.NotesToFile(string.Format("初始化赠送汇总--结束,共计{0}条数据,用时{1}毫秒", jkdInfo?.Count, stopWatch.ElapsedMilliseconds));
                });
                tasks.Add(taskPresent);
            }
            return tasks;
        }
        /// <summary>
        /// 方案刷新交接班main表头数据
        /// </summary>
        private void GetDishNumInfo()
        {
            // Merges rows from both flow queries that share itype, pay method and handover flag,
            // summing the counts and amounts. resaleamt is summed and then negated. payableamt
            // counts only rows with handoverflag 1, as saleamt minus resaleamt: two rows with
            // saleamt 100 and resaleamt 20 give resaleamt -40 and payableamt 160.
            var flowlist = _saleflowlist.GroupBy(x => new { x.itype, x.paywayid, x.payway, x.handoverflag })
                .Select(g => new t_sale_jkd_detailDto()
                {
                    itype = g.Key.itype,
                    paywayid = g.Key.paywayid,
                    payway = g.Key.payway,
                    handoverflag = g.Key.handoverflag,
                    billnum = g.Sum(c => c.billnum),
                    rebillnum = g.Sum(c => c.rebillnum),
                    saleamt = g.Sum(c => c.saleamt),
                    resaleamt = g.Sum(c => c.resaleamt) * -1,
                    givemoney = g.Sum(c => c.givemoney),
                    payableamt = g.Sum(c => c.handoverflag == 1 ? c.saleamt + c.resaleamt * -1 : 0m)
                }).ToList();
            if (flowlist != null)
            {
                // Appends to the existing list that InitInfo cleared, so the grouped rows replace
                // the previous refresh's rows.
                JKDFlowList.AddRange(flowlist);
            }
            // Copies the header totals from the master query into the bound header; they stay at
            // their defaults if that query returned null.
            JKDInfo.billnum = _jkdInfoTemp.billnum;
            JKDInfo.amt = _jkdInfoTemp.amt;
            JKDInfo.personnum = _jkdInfoTemp.personnum;
            JKDInfo.salecnt = _jkdInfoTemp.salecnt;
            JKDInfo.saleamt = _jkdInfoTemp.saleamt;
            JKDInfo.returncnt = _jkdInfoTemp.returncnt;
            JKDInfo.returnamt = _jkdInfoTemp.returnamt;
            JKDInfo.dscamt = _jkdInfoTemp.dscamt;
            // Average per bill, rounded to 2 places with decimal banker's rounding: amt 100.5 over
            // 4 bills gives 25.125, stored as 25.12. Zero bills give 0 instead of a division
            // error.
            JKDInfo.perpersonprice = JKDInfo.billnum != 0 ? Math.Round(JKDInfo.amt / JKDInfo.billnum, 2) : 0m;

            //实收金额
            JKDInfo.payableamt = JKDFlowList.Where(x => x.itype == 1).Sum(c => c.payableamt);
            //备用金
            JKDInfo.reservecnt = JKDFlowList.Where(x => x.itype == 10).Sum(c => c.billnum);
            // Uses the grouped rows, where resaleamt is already negative, so saleamt 100 with
            // returns 20 gives 80.
            JKDInfo.reserveamt = JKDFlowList.Where(x => x.itype == 10).Sum(c => c.saleamt + c.resaleamt);
            JKDInfo.reservepayamt = JKDFlowList.Where(x => x.itype == 10).Sum(c => c.payableamt);
            //充值
            JKDInfo.rechargeamt = JKDFlowList.Where(x => x.itype == 2).Sum(c => c.saleamt + c.resaleamt * -1);
            // Uses the payableamt already restricted to handoverflag 1 rows by the grouping.
            JKDInfo.rechargesubmitamt = JKDFlowList.Where(x => x.itype == 2).Sum(c => c.payableamt);
        }
        #endregion
        #region webapi数据
        /// <summary>
        /// 从服务器获取数据
        /// </summary>
        private void InfoOnLineQuery()
        {
            // Server-side variant of the refresh: type "1" requests the business summary when
            // _type is 2, and the sort code follows the same SortTypeList rule as the local
            // loaders.
            var type = _type == 2 ? "1" : "0";
            string sort = SortTypeList[0].IsChecked == true ? "0" : "1";
            var result = ApiHandOverBusiness.GetHandOverData(JKDInfo, ProFlag, ProTypeFlag,
                    RetireFlag, type, sort);
            // On failure the server message is shown and nothing on the view model changes.
            if (result.Success == false)
            {
                CMessageBox.Show(result.Message, CMessageBoxIcon.Warning);
                return;
            }
            //main表头赋值
            if (result.ArrayData[0] != null)
            {
                // Slot 0 holds the header; its totals replace the local ones field by field, while
                // the identifiers and other settings already in JKDInfo are kept.
                var x = (t_sale_jkdDto)result.ArrayData[0];
                // A login time already on the header takes precedence over the one from the
                // server.
                if (!JKDInfo.logintime.HasValue)
                {
                    JKDInfo.logintime = x.logintime;
                }
                JKDInfo.flowno = x.flowno;
                JKDInfo.billnum = x.billnum;
                JKDInfo.amt = x.amt;
                JKDInfo.personnum = x.personnum;
                JKDInfo.perpersonprice = x.perpersonprice;
                JKDInfo.payableamt = x.payableamt;
                JKDInfo.salecnt = x.salecnt;
                JKDInfo.saleamt = x.saleamt;
                JKDInfo.returncnt = x.returncnt;
                JKDInfo.returnamt = x.returnamt;
                JKDInfo.reservecnt = x.reservecnt;
                JKDInfo.reserveamt = x.reserveamt;
                JKDInfo.reservepayamt = x.reservepayamt;
                JKDInfo.rechargeamt = x.rechargeamt;
                JKDInfo.rechargesubmitamt = x.rechargesubmitamt;
                JKDInfo.dscamt = x.dscamt;       //优惠
            }
            //明细赋值
            if (result.ArrayData[1] != null)
            {
                // Replaces the list instance, so this assignment raises the property change
                // notification.
                JKDFlowList = (List<t_sale_jkd_detailDto>)result.ArrayData[1];
            }
            if (result.ArrayData[2] != null)
            {
                prolist = (List<HandOverProTypeDto>)result.ArrayData[2];
            }
            if (result.ArrayData[3] != null)
            {
                protypelist = (List<HandOverProTypeDto>)result.ArrayData[3];
            }
            if (result.ArrayData[4] != null)
            {
                refundprolist = (List<HandOverProTypeDto>)result.ArrayData[4];
            }
            //打印模板
            if (type == "0")
            {
                // Builds and publishes the print text the same way Init does, using whatever lists
                // now hold.
                JKDPrintItems = HandOverBusiness.GetJKDPrintInfo(JKDInfo, JKDFlowList
                        , prolist, protypelist, refundprolist, presentprolist);
            }
            else
            {
                JKDPrintItems = HandOverBusiness.GetBusinessSummaryPrintInfo(JKDInfo, JKDFlowList
                    , prolist, protypelist, refundprolist, presentprolist);
            }
            printstring = string.Join("", JKDPrintItems);
            HandOverFormatHandler(printstring);
        }
        #endregion
        #region 数据访问
        /// <summary>
        ///     单选按钮命令
        /// </summary>
        public ICommand RadioboxECommand => new RelayCommand<string>(RadioboxEClick);

        /// <summary>
        /// 打印商品汇总
        /// </summary>
        public ICommand PrintProSummarySetCommand => new RelayCommand(PrintProSummarySetClick);
        /// <summary>
        /// 打印品类汇总
        /// </summary>
        public ICommand PrintProTypeSetCommand => new RelayCommand(PrintProTypeSetClick);
        /// <summary>
        /// 历史交接班记录
        /// </summary>
        public ICommand ShowHistoryCommand => new RelayCommand(ShowHistoryClick);

        /// <summary>
        /// 打印
        /// </summary>
        public ICommand PrintCommand => new RelayCommand(PrintClick);

        /// <summary>
        /// 交接班
        /// </summary>
        public ICommand OkCommand => new RelayCommand(OkClick);
        /// <summary>
        /// 查询
        /// </summary>
        public ICommand SummaryQueryCommand => new RelayCommand(SummaryQueryClick);
        #region 命令事件
        /// <summary>
        /// Printer layer shared by PrintClick and OkClick.
        /// </summary>
        private IPrnModelBusiness TicketPrintBusiness = new PrnModelBusiness();

        /// <summary>
        /// 单选按钮命令事件
        /// </summary>
        /// <param name="o"></param>
        private void RadioboxEClick(string o)
        {
            // The parameter is ignored; the binding has already updated IsChecked on SortTypeList,
            // and Refresh reads it from there.
            Refresh();
        }

        /// <summary>
        /// 打印商品汇总事件
        /// </summary>
        private void PrintProSummarySetClick()
        {
            // The print-setting dialog is only opened while online; offline, only a warning is
            // shown.
            if (CommBusiness.systemParam.IsOnline == false)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Warning);
                return;
            }
            // Opens the print-setting dialog in product-summary mode; a false result means it was
            // closed without confirming, and nothing changes.
            var wid = new HandOverTypePrintSetView(EnumHandOverTypePrintSetType.ProTypeSet);
            var result = wid.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            var model = (HandOverTypePrintSetViewModel)(wid.DataContext);
            // If the dialog reports the setting was cancelled, turning ProFlag off also triggers a
            // refresh when InitFlag is set; the call below then queues a second one behind the
            // semaphore.
            if (model.CancelParaFlag)
            {
                ProFlag = false;
            }
            Refresh();
        }
        /// <summary>
        /// 打印品类汇总事件
        /// </summary>
        private void PrintProTypeSetClick()
        {
            if (CommBusiness.systemParam.IsOnline == false)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxIcon.Warning);
                return;
            }
            // Same flow as PrintProSummarySetClick, in category mode, clearing ProTypeFlag on
            // cancel.
            var wid = new HandOverTypePrintSetView(EnumHandOverTypePrintSetType.TypeSet);
            var result = wid.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            var model = (HandOverTypePrintSetViewModel)(wid.DataContext);
            if (model.CancelParaFlag)
            {
                ProTypeFlag = false;
            }
            Refresh();
        }
        /// <summary>
        /// 历史交接班记录事件
        /// </summary>
        private void ShowHistoryClick()
        {
            // The history window opens only after the permission check for that menu key passes.
            if (!UserAuthManageHelper.CheckMenuAuth("history", OwnerWindow))
            {
                return;
            }
            var window = new HandOverHistoryView();
            window.ShowDialog(OwnerWindow);
        }

        /// <summary>
        /// 打印
        /// </summary>
        private void PrintClick()
        {
            // Reprint is gated by its own permission key.
            if (!UserAuthManageHelper.CheckMenuAuth("re_print", OwnerWindow))
            {
                return;
            }
            // Requires a finished refresh: printstring is split into one printer line per '\n',
            // all with the same font and style settings.
            List<string> strarr = new List<string>(printstring.Split('\n'));
            List<PrnTicketInfo> printStrs = new List<PrnTicketInfo>();
            foreach (var x in strarr)
            {
                PrnTicketInfo printTicketInfo = new PrnTicketInfo();
                printTicketInfo.sPrnLineStr = x;
                printTicketInfo.iUnderLine = 0;
                printTicketInfo.iPrnFontNo = 8;
                printTicketInfo.iSolid = 0;
                printTicketInfo.iHeigtTimes = 0;
                printStrs.Add(printTicketInfo);
            }
            // A failed print shows the printer layer's message; no other state changes.
            var result = TicketPrintBusiness.PrintAllTicketInfo(10, null, printStrs, null, 0);
            if (!result.Success)
            {
                CMessageBox.Show("蓝牙打印:" + result.Message, CMessageBoxIcon.Warning);
                return;
            }
        }

        /// <summary>
        /// 交接班命令事件
        /// </summary>
        private void OkClick()
        {
            // Handover needs the do_handover permission, then a non-empty JKDFlowList, then a Yes
            // in the confirmation box, checked in that order.
            if (!UserAuthManageHelper.CheckMenuAuth("do_handover", OwnerWindow))
            {
                return;
            }
            if (JKDFlowList == null || JKDFlowList.Count <= 0)
            {
                CMessageBox.Show("无数据无法交班，请先查询数据后交班", CMessageBoxIcon.Warning);
                return;
            }
            //点击确定结果
            var result = CMessageBox.Show("交接班会关闭整个系统，是否确认交班?", "交接班", CMessageBoxButton.YesNo);
            // Any answer other than Yes leaves the data unsaved.
            if (result != CMessageBoxResult.Yes)
            {
                return;
            }
            #region 处理数据

            // The creation time comes from CommBusiness.GetNow and is set before the rows are
            // stamped and saved.
            JKDInfo.createtime = CommBusiness.GetNow();

            // Each flow row gets the header's identifiers, so the saved rows point to this
            // handover record, and its pay flag is copied from the handover flag used in the
            // grouping.
            foreach (var x in JKDFlowList)
            {
                x.spid = JKDInfo.spid;
                x.sid = JKDInfo.sid;
                x.flowid = JKDInfo.flowid;
                x.flowno = JKDInfo.flowno;
                x.payflag = x.handoverflag;    //给支付标志赋值
            }
            // When PrintFlag is set, printing happens before the save, using the text from the
            // last refresh.
            if (PrintFlag)
            {
                List<string> strarr = new List<string>(printstring.Split('\n'));
                List<PrnTicketInfo> printStrs = new List<PrnTicketInfo>();
                foreach (var x in strarr)
                {
                    PrnTicketInfo printTicketInfo = new PrnTicketInfo();
                    printTicketInfo.sPrnLineStr = x;
                    printTicketInfo.iUnderLine = 0;
                    printTicketInfo.iPrnFontNo = 8;
                    printTicketInfo.iSolid = 0;
                    printTicketInfo.iHeigtTimes = 0;
                    printStrs.Add(printTicketInfo);
                }
                TicketPrintBusiness.PrintAllTicketInfo(10, null, printStrs, null, 0);
            }
            // If the save fails, the message is shown and the method returns before any upload or
            // exit window.
            var saveresult = HandOverBusiness.SaveHandOver(JKDInfo, JKDFlowList, false);
            if (!saveresult.Success)
            {
                CMessageBox.Show(saveresult.Message, CMessageBoxIcon.Warning);

                return;
            }
            #endregion

            #region 上传数据
            ///上传数据
            if (CommBusiness.systemParam.IsOnline)
            {
                // Runs only online; the argument is "0" when the ticket was printed and "1"
                // otherwise.
                UpSaleOrderBusiness.UpLoadHandOver(PrintFlag ? "0" : "1");
            }
            #endregion
            // Opens the exit window in handover mode once the save has succeeded.
            var window = new HandOverExitSystemView(EnumExitSystemType.ByHandOver);
            window.ShowDialog(OwnerWindow);
        }


        /// <summary>
        /// 查询命令事件
        /// </summary>
        private void SummaryQueryClick()
        {
            // Query just reloads with the current flags and sort choice.
            Refresh();
        }
        #endregion
        #endregion
    }
}
