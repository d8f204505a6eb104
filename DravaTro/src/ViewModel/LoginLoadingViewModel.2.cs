/*
 * Drives the loading window that brings the local database up to date from the server, uploading
 * local data first when the user starts it by hand. The constructor wires one BackgroundWorker: in
 * login mode it starts at once, otherwise the window waits for the OK command. The worker runs
 * DowmTableData, which may clear or upload local data and then walks a fixed list of tables
 * through CheckTableDown or DownloadTableData. After each step it advances NowValue and Tips
 * through UpDataToBuild, and it returns early whenever cancellation is pending. When the worker
 * completes, login mode opens MainWindow and manual mode closes the window. The shared _DefFlag
 * field is set at the start of every download call and decides whether pages are written one by
 * one or in one batch.
 */
using DravaTro.View.Window;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DravaTro.View.UserControls;
using DravaTro.ViewModelHelper;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.RequestModels.Syn;
using StyleCommon.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using Models.DtoModels.Setting;
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer.DbService;

namespace DravaTro.ViewModel
{
    /// <summary>
    /// Mutable state lives in instance fields shared by the constructor, the worker thread running
    /// DowmTableData and the completion handler; every start path checks _Bw.IsBusy, so one
    /// instance runs at most one download at a time.
    /// </summary>
    public class LoginLoadingViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts at 99 and is replaced by 42 when a download begins; the progress percentage is
        /// NowValue divided by this value.
        /// </summary>
        private double _MaxValue = 99;
        private string _Tips = string.Empty;
        /// <summary>
        /// True when opened from login: the worker starts in the constructor, server clear flags
        /// are honoured, uploads are skipped and completion opens MainWindow. False means the
        /// worker waits for OK, pending data is uploaded first and completion only closes the
        /// window.
        /// </summary>
        private bool _Logloading = true;
        /// <summary>
        /// Set from the constructor argument; a value of 1 gives ordinary tables _DefFlag true and
        /// any other value gives false, and it also picks which start note ActionOKCommand logs.
        /// </summary>
        private int _increment = 1;
        /// <summary>
        /// Stays Collapsed in login mode; the constructor makes it Visible only when the worker is
        /// not started automatically.
        /// </summary>
        private Visibility _loadvisibility = Visibility.Collapsed;
        /// <summary>
        /// Single worker used by both start paths; cancellation support is enabled and
        /// DowmTableData polls CancellationPending between tables.
        /// </summary>
        private BackgroundWorker _Bw;
        private double _NowValue;
        private bool _InitFlag;
        /// <summary>
        /// Written at the top of CheckTableDown and DownloadTableData and passed with every page
        /// request, so each call sets it before its loop; in CheckTableDown true writes each page
        /// at once with ReplaceData, false collects all pages and writes them together.
        /// </summary>
        private bool _DefFlag;
        private Visibility _ProgressBarVisibility = Visibility.Collapsed;
        public virtual double NowValue
        {
            get { return _NowValue; }
            set { _NowValue = value; RaisePropertyChanged(() => NowValue); }
        }

        public virtual double MaxValue
        {
            get { return _MaxValue; }
            set { _MaxValue = value; RaisePropertyChanged(() => MaxValue); }
        }

        public virtual string Tips
        {
            get { return _Tips; }
            set { _Tips = value; RaisePropertyChanged(() => Tips); }
        }

        public int increment
        {
            get { return _increment; }
            set { _increment = value; RaisePropertyChanged(() => increment); }
        }
        public Visibility LoadVisibility
        {
            get { return _loadvisibility; }
            set { _loadvisibility = value; RaisePropertyChanged(() => LoadVisibility); }
        }

        /// <summary>
        /// 进度条是否显示
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return _ProgressBarVisibility; }
            set { _ProgressBarVisibility = value; RaisePropertyChanged(() => ProgressBarVisibility); }
        }

        /// <summary>
        /// 确认按钮命令
        /// </summary>
        public ICommand OKCommand
        {
            // Builds a new RelayCommand on each read, with no CanExecute check; the IsBusy test
            // inside ActionOKCommand is what blocks a second start.
            get { return new RelayCommand(ActionOKCommand); }
        }

        /// <summary>
        /// 获取参数业务
        /// </summary>
        private IParamBusiness _paramBusiness = new ParamBusiness();

        /// <summary>
        /// 下载数据业务
        /// </summary>
        private ComBusinessLayer.IWebApiBusiness.IUpdateDataBusiness _updateDataBusiness = new ComBusinessLayer.WebApiBusiness.UpdateDataBusiness();

        /// <summary>
        /// 图片业务business
        /// </summary>
        private IimgBusiness _imgBusiness = new ImgBusiness();

        /// <summary>
        /// Local temporary sale tables: reads recent clear-table records and orders not yet
        /// uploaded, and clears tables by sale id.
        /// </summary>
        private ISaleMasterTmpBusiness _TmpBusiness = new SaleMasterTmpBusiness();
        /// <summary>
        /// Receives the batch of local clear-table records uploaded during table-order sync.
        /// </summary>
        private ComBusinessLayer.IWebApiBusiness.IApiSaleMasterTmpBusiness _apiSaleMasterTmpBusiness = new ComBusinessLayer.WebApiBusiness.ApiSaleMasterTmpBusiness();

        /// <summary>
        /// Reads print detail models after the print tables are downloaded, so their images can be
        /// fetched.
        /// </summary>
        private IPrnModelBusiness _prnModelBusiness = new PrnModelBusiness();


        /// <summary>
        /// constructure
        /// </summary>
        /// <param name="logloading"></param>
        /// <param name="incrementUpdate"></param>
        public LoginLoadingViewModel(bool logloading = true, int incrementUpdate = 1)
        {
            // Both values are read later on the worker thread by DowmTableData and CheckTableDown,
            // so they are set before Login can start the worker.
            increment = incrementUpdate;
            _Logloading = logloading;

            _Bw = new BackgroundWorker();
            _Bw.WorkerSupportsCancellation = true;
            _Bw.DoWork += new DoWorkEventHandler(dowork);
            // The completed handler is raised when DoWork returns, whether it finished, returned
            // early on cancellation or threw.
            _Bw.RunWorkerCompleted += Bw_RunWorkerCompleted;

            if (logloading)
            {
                // Login mode starts the download immediately; Login ignores its argument.
                Login(null);
            }
            else
            {
                LoadVisibility = Visibility.Visible;
            }
        }

        private void Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A failed download is reported; in manual mode it keeps this window open with the OK
            // button shown so it can be run again. Otherwise completion branches on the same mode
            // flag: login goes on to the main window, manual mode closes this window, first
            // showing a restart message when _InitFlag is set.
            if (e.Error != null)
            {
                SeviceLayer.Log4NetService.NotesToFile("服务器下载" + e.Error.Message);
                CMessageBox.Show("数据下载失败，请重试", 3, "");
                if (!_Logloading)
                {
                    NowValue = 0;
                    LoadVisibility = Visibility.Visible;
                    return;
                }
            }
            if (_Logloading)
            {
                LoginFinish();
            }
            else
            {
                //退出窗体
                if (_InitFlag)
                {
                    CMessageBox.Show("数据初始化成功，请重新启动系统", 3, "");
                }
                BaseClose();
            }
        }

        /// <summary>
        /// 登录完成
        /// </summary>
        private void LoginFinish()
        {
            // BeginInvoke queues the MainWindow creation on the UI dispatcher and returns at once,
            // so BaseClose below does not wait for the new window to appear.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow home = new MainWindow();
                    home.Show();
                }));

            BaseClose();
        }

        /// <summary>
        /// 确认按钮执行方法
        /// </summary>
        public void ActionOKCommand()
        {
            // RunWorkerAsync throws InvalidOperationException on a busy worker; this check turns a
            // repeated press into a no-op.
            if (!_Bw.IsBusy)
            {
                // Only the log note differs here; increment itself takes effect later in
                // CheckTableDown and DownloadTableData.
                if (increment == 1)
                {
                    SeviceLayer.Log4NetService.NotesToFile("本地模式-开始下载服务器数据-Start");
                }
                else
                {
                    SeviceLayer.Log4NetService.NotesToFile("外卖模式-开始下载服务器数据-Start");
                }
                _Bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// BackgroundWorker dowork
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void dowork(object sender, DoWorkEventArgs e)
        {
            // Checked after the download returns, so the completed event reports Cancelled
            // whenever a stop was requested, even if every table had already finished.
            DowmTableData();
            if (_Bw.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 服务器下载方法
        /// </summary>
        private void DowmTableData()
        {
            // Runs on the worker thread; all progress properties below are set from here through
            // RaisePropertyChanged.
            ProgressBarVisibility = Visibility.Visible;
            // A blank sync time is replaced by a fixed default before parsing, so
            // Convert.ToDateTime never receives blank text.
            CommBusiness.RequestSynDataTime = string.IsNullOrWhiteSpace(CommBusiness.RequestSynDataTime) ? "2018-01-01 00:00:00" : CommBusiness.RequestSynDataTime;
            DateTime requestTime = Convert.ToDateTime(CommBusiness.RequestSynDataTime);
            // The time saved at the very end is 30 seconds before RequestSynDataTime; for example
            // 10:00:30 is saved as 10:00:00.
            requestTime = requestTime.AddSeconds(-30);

            // When the current SPID differs from the last-login SPID, the stored LAST_REQUEST_TIME
            // is overwritten with an empty value before any table is fetched.
            if (CommBusiness.GetLastLoginSPID() != CommBusiness.SPID.ToString())
            {
                _paramBusiness.UpdateParameter(new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID, Constants.LAST_REQUEST_TIME, "", Constants.SYS_PARAMETER));
            }

            //初始化用户功能菜单
            Task.Factory.StartNew(() => { FunctionButtonHelper.InitFunctionButton(true); InsertNewButton(); });

            //显示登录界面，并清除相关数据
            if (_Logloading)
            {
                //服务器现重置了销售标记，本地需要清空销售数据 单据转移标志
                if (ClearDataBusiness.GetClearSalesDataFlag())
                {
                    // The backup runs before DeleteSalesData, so the sales rows are copied before
                    // they are removed; this extra progress step can push the count past MaxValue,
                    // which UpDataToBuild clamps.
                    UpDataToBuild("销售数据清理数据库备份");
                    ((IUpLogBusiness)new UpLogBusiness()).BackupDB();
                    ClearDataBusiness.DeleteSalesData();
                }
                //193<清除会员数据>
                if (ClearDataBusiness.GetClearVipDataFlag())
                {
                    // Member data is deleted on its own server flag, with no backup step.
                    ClearDataBusiness.DeleteVipData();
                }
            }

            // Uploads run only in manual mode and before any download, so orders, hand-over and
            // sale-take records reach the server before local tables are replaced.
            if (!_Logloading)
            {
                //上传订单
                ComBusinessLayer.WebApiBusiness.UpSaleOrderBusiness.UpLoadSaleInfo(false);
                // The payment-way upload runs only on the master machine type.
                if ((CommBusiness.GetMachGetMallOrderFlag() == Constants.MACH_TYPE_MASTER))
                {
                    ComBusinessLayer.WebApiBusiness.UpSaleOrderBusiness.UpLoadSalePaywayFornow();
                }

                //上传厨打信息
                ComBusinessLayer.WebApiBusiness.UpSaleOrderBusiness.UpLoadHandOver("douploading");

                //上传赠送记录
                ComBusinessLayer.WebApiBusiness.UpSaleOrderBusiness.UpLoadSaleTake();
            }

            // Progress is scaled to 42 steps. The unconditional steps number 39; the sales clear
            // and the table-order sync can add five more, which UpDataToBuild caps at 42.
            MaxValue = 42.0;

            // Each check between tables returns early; tables already fetched stay written, and
            // LAST_REQUEST_TIME is not updated because that save comes last.
            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("") ;
            // Uses the default isRegist false, so this table follows the per-table clear flag on
            // login and the increment value otherwise; CheckTableDown also starts the user image
            // download for it.
            CheckTableDown<sys_user>("sys_user");

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<sys_role>("sys_role");

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("门店");
            CheckTableDown<sys_store>("sys_store");

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("基础数据");
            // isRegist true forces _DefFlag false whatever increment is, so all pages of this
            // table are buffered and written in one BatchUpdateList call.
            CheckTableDown<sys_menu>("sys_menu", true);

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<sys_auth>("sys_auth");

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("商品分类");
            //需要返回商品数据
            var productList = CheckTableDown<t_bi_product>("t_bi_product");

            // Images are fetched only when rows arrived and products are shown as images.
            if (productList != null && productList.Count > 0 && CommBusiness.orderDishesParam.ProductShowType == Constants.PRODUCTSHOWTYPE_IMG)
            {
                //开启线程下载图片
                try
                {
                    Thread thread = new Thread(() =>
                    {
                        _imgBusiness.DownProductImage(productList);
                    });
                    // STA and background: the thread does not keep the process alive on exit, and
                    // the loading work goes on without waiting for images.
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.IsBackground = true;
                    thread.Start();
                }
                catch (Exception ex)
                {
                    // The catch covers creating and starting the thread; an exception inside the
                    // thread body is outside it.
                    SeviceLayer.Log4NetService.NotesToFile("服务器下载" + ex.Message);
                }
            }

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("票面分类");
            CheckTableDown<t_bi_type>("t_bi_type");

            if (_Bw.CancellationPending)
            {
                return;
            }
            // Three table tables share one progress step and one cancellation check.
            UpDataToBuild("桌位资料");
            CheckTableDown<t_table_area>("t_table_area");
            CheckTableDown<t_table_info>("t_table_info");
            CheckTableDown<t_table_type>("t_table_type");

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_cook_group>("t_cook_group");

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_cook_info>("t_cook_info");

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_product_cook>("t_product_cook");

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_bi_unit>("t_bi_unit");

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_bi_spec>("t_bi_spec");

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_bi_product_spec>("t_bi_product_spec");

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_bi_product_date>("t_bi_product_date");

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_bi_comb_set>("t_bi_comb_set");

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("付款方式");
            CheckTableDown<t_bi_payway>("t_bi_payway");

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_bi_reason_info>("t_bi_reason_info");

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_vip_type>("t_vip_type", true);

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_vip_info>("t_vip_info");

            // No cancellation check sits between this table and t_vip_info, so both are fetched
            // once t_vip_info starts.
            UpDataToBuild("");
            CheckTableDown<t_bi_reason_type>("t_bi_reason_type");


            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_mp_pt_master>("t_mp_pt_master", true);

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_mp_pt_rule>("t_mp_pt_rule", true);

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_mp_store>("t_mp_store", true);

            if (_Bw.CancellationPending)
            {
                return;
            }
            UpDataToBuild("");
            CheckTableDown<t_mp_pt_nodate>("t_mp_pt_nodate", true);

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_mp_pt_time>("t_mp_pt_time", true);

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_mp_pt_product_or_type>("t_mp_pt_product_or_type", true);

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_mp_pt_vip_type>("t_mp_pt_vip_type", true);

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_print_model>("t_print_model", true);

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_print_detail>("t_print_detail", true);

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_kitchen_set>("t_kitchen_set", true);

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_cloudprinter_set>("t_cloudprinter_set", true);

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_mp_store_type>("t_mp_store_type", true);


            if (_Bw.CancellationPending)
            {
                return;
            }
            UpDataToBuild("");
            // false is the default, so this table follows the same clear-flag and increment rules
            // as the unflagged tables.
            CheckTableDown<t_kitchen_set_dish>("t_kitchen_set_dish", false);
            if (_Bw.CancellationPending)
            {
                return;
            }
            UpDataToBuild("");
            CheckTableDown<t_product_warn>("t_product_warn", true);

            //开启线程下载图片
            try
            {
                // The thread reads print detail models from the local database, so it has to start
                // after t_print_model and t_print_detail are written above.
                Thread thread = new Thread(() =>
                {
                    var list = _prnModelBusiness.GetMultiPrintDetailModel();
                    if (list != null && list.Count() > 0)
                    {
                        _imgBusiness.DownRepModelImage(list);
                    }
                   
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("服务器下载" + ex.Message);
            }

            #region  桌台订单同步

            // Table-order sync runs only on the master machine type with miniverflag 2 and adds up
            // to four progress steps.
            if (CommBusiness.GetMachGetMallOrderFlag() == Constants.MACH_TYPE_MASTER && CommBusiness.systemParam.StoreInfo.miniverflag == 2)
            {
                if (_Bw.CancellationPending)
                {
                    return;
                }

                UpDataToBuild("");
                //上传近三天的清台记录
                DateTime clearTime = DateTime.Now.AddDays(-3);
                // Clear-table records from the last three days are uploaded before the server
                // clear list is downloaded.
                var localClearList = _TmpBusiness.QueryLocalSaleTableClearList(clearTime);
                if (localClearList != null && localClearList.Count > 0)
                {
                    _apiSaleMasterTmpBusiness.upLoadClearTableBatch(localClearList);
                }

                // DownloadTableData returns an empty list rather than null, so Count is read
                // directly; isRegist true makes the request use _DefFlag false.
                var clearList = DownloadTableData<t_sale_table_clear>("t_sale_table_clear", true);
                if (clearList.Count > 0)
                {
                    // Joining and splitting on commas flattens saleid values that hold several
                    // ids; for example saleids a,b and c become the array a, b, c.
                    string[] saleIds = string.Join(",", clearList.Select(s => s.saleid)).Split(new char[] { ',' });
                    _TmpBusiness.TableClearByMsg(saleIds, false);
                    SeviceLayer.Log4NetService.NotesToFile(string.Format("TableClearByMsg:{0}", string.Join(",", saleIds)));
                }

                //本地未上传的订单
                var notUpList = _TmpBusiness.QueryNotUpFlagList();

                if (_Bw.CancellationPending)
                {
                    return;
                }

                UpDataToBuild("");
                var masterList = DownloadTableData<t_sale_master_tmp>("t_sale_master_tmp", true);
                if (masterList != null && masterList.Count() > 0)
                {
                    // Server rows whose saleid matches a local order not yet uploaded are dropped,
                    // so the unsent local version is not replaced.
                    masterList = masterList.Where(m => !notUpList.Any(t => m.saleid == t.saleid)).ToList();
                    // Rows taken from the server are marked upflag 1 before they are written.
                    masterList.ForEach(m => m.upflag = 1);
                    ReplaceTableData("t_sale_master_tmp", masterList);
                }

                if (_Bw.CancellationPending)
                {
                    return;
                }

                UpDataToBuild("");
                var detailList = DownloadTableData<t_sale_detail_tmp>("t_sale_detail_tmp", true);
                if (detailList != null && detailList.Count() > 0)
                {
                    // Details and cook rows use the same filter, so all three tables keep the same
                    // local orders; if every row is filtered out, ReplaceTableData leaves the
                    // table untouched.
                    detailList = detailList.Where(d => !notUpList.Any(t => d.saleid == t.saleid)).ToList();
                    ReplaceTableData("t_sale_detail_tmp", detailList);
                }

                if (_Bw.CancellationPending)
                {
                    return;
                }

                UpDataToBuild("");
                var cookList = DownloadTableData<t_sale_cook_tmp>("t_sale_cook_tmp", true);
                if (cookList != null && cookList.Count() > 0)
                {
                    cookList = cookList.Where(c => !notUpList.Any(t => c.saleid == t.saleid)).ToList();
                    ReplaceTableData("t_sale_cook_tmp", cookList);
                }

                // The sync time is updated only in manual mode.
                if (!_Logloading)
                {
                    ComBusinessLayer.HostBusiness.HostCommBusiness.UpdateSyncTime();
                }
            }

            #endregion

            #region  扫码点餐 获取挂起订单

            if (CommBusiness.GetMachGetMallOrderFlag() == Constants.MACH_TYPE_MASTER)
            {
                // Unfinished scan-code orders are fetched synchronously; only after that does a
                // separate, unawaited task write the master sale records.
                CommBusiness.scanCodeOrderBusiness.GetUnFinishOrder();// 获取挂起的订单

                Task.Factory.StartNew(() =>
                {
                    CommBusiness.scanCodeOrderBusiness.SaveSanCodePaySaleMaster();//写入总单信息
                });
            }

            #endregion

            if (_Bw.CancellationPending)
            {
                return;
            }
            UpDataToBuild("设备");
            CheckTableDown<sys_machine>("sys_machine", true);//注册标记去同步服务器

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_must_master>("t_must_master", true);

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_must_product>("t_must_product", true);

            if (_Bw.CancellationPending)
            {
                return;
            }

            UpDataToBuild("");
            CheckTableDown<t_must_tablearea>("t_must_tablearea", true);

            // Forces the bar to 100 percent whatever number of steps actually ran.
            NowValue = MaxValue;

            if (_Logloading)
            {
                // The server is notified of the reset on a background task, only in login mode and
                // only when the clear flag is set.
                if (ClearDataBusiness.GetClearFlag())
                {
                    Task.Factory.StartNew(() => { ClearDataBusiness.ResetServerMachNofity(); });
                }
            }

            // Not awaited, so the worker can complete before the IP refresh finishes.
            Task.Run(() => { CommBusiness.RefreshExternalIPAddress();});
            //注册机器同步
            ComBusinessLayer.WebApiBusiness.ClientSynBusiness.UpdateRegistByInfo();

            // Saved last, so this happens only when no cancellation return was taken; the value
            // written is the one computed at the start, 30 seconds before RequestSynDataTime.
            _paramBusiness.UpdateParameter(new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID, Constants.LAST_REQUEST_TIME, requestTime.ToString("yyyy-MM-dd HH:mm:ss"), Constants.SYS_PARAMETER));
        }

        #region 基础数据
        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="parameters">parameters</param>
        private void Login(object parameters)
        {
            // parameters is not used; a call while a download runs does nothing.
            if (!_Bw.IsBusy)
            {
                _Bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 覆盖进度信息
        /// </summary>
        /// <param name="str">string</param>
        private void UpDataToBuild(string str)
        {
            // Each call adds one step and caps NowValue at MaxValue, so extra optional steps never
            // show more than 100 percent.
            NowValue = NowValue + 1;
            if (NowValue > MaxValue)
            {
                NowValue = MaxValue;
            }
            // With MaxValue 42 and NowValue 11: 11/42 = 0.2619 rounds to 0.262, times 100 is 26.2,
            // floored to 26, giving a Tips ending in 26%.
            Tips = "正在更新" + str + ",完成" + Math.Floor(Math.Round(NowValue / MaxValue, 3) * 100).ToString() + "%";
        }

        #endregion

        #region 下载

        /// <summary>
        /// 根据时间下载数据
        /// 返回 增量
        /// </summary>
        private List<Tstr> CheckTableDown<Tstr>(string tableName, bool isRegist = false)
        {
            // isRegist forces false; in login mode a server clear flag for this table forces
            // false; otherwise increment 1 gives true and any other value false.
            if (isRegist)
            {
                _DefFlag = false;
            }
            else if (_Logloading && ClearDataBusiness.GetClearTableDataFlag(tableName))
            {
                _DefFlag = false;
            }
            else
            {
                if (increment == 1)
                {
                    _DefFlag = true;
                }
                else
                {
                    _DefFlag = false;
                }
            }

            // page is one-based: it is incremented before the first request.
            int page = 0;

            bool next = true;

            List<sys_user> userAllList = new List<sys_user>();

            List<sys_user> userList = new List<sys_user>();

            bool isMuchDel = false;

            List<Tstr> result = new List<Tstr>();

            List<Tstr> resultDownLoad = new List<Tstr>();

            // Paging goes on while a page returns at least 5000 rows; a null or shorter page ends
            // it. For 12000 rows the requests return 5000, 5000 and 2000 rows; for exactly 10000 a
            // third request is made and its short or null result stops the loop.
            do
            {
                page++;
                var dataList = _updateDataBusiness.CheckTableDown<Tstr>(_DefFlag, tableName, page);
                if (dataList == null)
                {
                    next = false;
                    // A null page ends paging; isMuchDel stays set when earlier pages were
                    // buffered, so those rows are still written below.
                    isMuchDel = resultDownLoad.Count > 0;
                }
                else
                {
                    next = dataList.Count >= 5000;
                    // result gathers every row of every page in both modes and is what the caller
                    // receives.
                    result.AddRange(dataList);
                    if (!_DefFlag)
                    {
                        isMuchDel = true;
                        // In batch mode pages are only buffered here; nothing reaches the local
                        // table until all pages are in.
                        resultDownLoad.AddRange(dataList);
                        if (tableName == "sys_user")
                        {
                            foreach (var user in dataList)
                            {
                                // Only sys_user rows are gathered, for the user image download
                                // after the write.
                                userAllList.Add(user as sys_user);
                            }
                        }
                    }
                    else
                    {
                        if (tableName == "sys_user")
                        {
                            foreach (var user in dataList)
                            {
                                userList.Add(user as sys_user);
                            }
                        }
                        // In per-page mode each page is written with ReplaceData as soon as it
                        // arrives, so rows from earlier pages are already stored if a later
                        // request fails.
                        DbHelper.DbContext.From<Tstr>().ReplaceData(tableName, "", dataList);
                    }                   
                }
            } while (next);

            //插入
            if (!_DefFlag & isMuchDel)
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // One BatchUpdateList call writes all buffered rows for the current SID and SPID,
                // and its elapsed seconds are logged.
                DbHelper.DbContext.From<Tstr>().BatchUpdateList(resultDownLoad, CommBusiness.SID, CommBusiness.SPID);

                stopwatch.Stop();
                SeviceLayer.Log4NetService.NotesToFile("插入list时间秒数" + stopwatch.Elapsed.TotalSeconds);

                //开启线程下载图片
                if (tableName == "sys_user" && userAllList != null && userAllList.Count > 0)
                {

                    // User images are fetched on a background STA thread only after the batch
                    // write has finished.
                    try
                    {
                        Thread thread = new Thread(() =>
                        {
                            _imgBusiness.DownUserImage(userAllList);
                        });
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.IsBackground = true;
                        thread.Start();
                    }
                    catch (Exception ex)
                    {
                        SeviceLayer.Log4NetService.NotesToFile("服务器下载" + ex.Message);
                    }
                }
            }
            else
            {
                // In per-page mode the users gathered across all pages feed the same image
                // download.
                if (tableName == "sys_user" && userList != null && userList.Count > 0)
                {
                    //开启线程下载图片
                    try
                    {
                        Thread thread = new Thread(() =>
                        {
                            _imgBusiness.DownUserImage(userList);
                        });
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.IsBackground = true;
                        thread.Start();
                    }
                    catch (Exception ex)
                    {
                        SeviceLayer.Log4NetService.NotesToFile("服务器下载" + ex.Message);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 根据时间下载数据
        /// 返回 增量
        /// </summary>
        private List<T1> DownloadTableData<T1>(string tableName, bool isRegist = false)
        {
            // Unlike CheckTableDown, no per-table clear flag is read and nothing is written
            // locally; callers filter the rows and write them through ReplaceTableData.
            if (isRegist)
            {
                _DefFlag = false;
            }
            else
            {
                if (increment == 1)
                {
                    _DefFlag = true;
                }
                else
                {
                    _DefFlag = false;
                }
            }

            int page = 0;

            bool next = true;

            List<T1> result = new List<T1>();

            // Same paging rule as CheckTableDown: continue while a page holds at least 5000 rows,
            // stop on null or a shorter page.
            do
            {
                page++;
                var dataList = _updateDataBusiness.CheckTableDown<T1>(_DefFlag, tableName, page);
                if (dataList == null)
                {
                    next = false;
                }
                else
                {
                    next = dataList.Count >= 5000;
                    result.AddRange(dataList);
                }
            } while (next);

            // Returns an empty list, not null, when the first page is null.
            return result;
        }

        /// <summary>
        /// 用下载的数据替换本地表数据
        /// </summary>
        private void ReplaceTableData<Tstr>(string tableName, List<Tstr> result)
        {
            // Null or empty input leaves the local table unchanged.
            if (result == null || result.Count <= 0)
            {
                return;
            }
            DbHelper.DbContext.From<Tstr>().ReplaceData(tableName, "", result);
        }

        /// <summary>
        /// 添加方法
        /// </summary>
        private void InsertNewButton()
        {
            // Five buttons are built for the current SID and SPID; the last two share code 44 and
            // sort 44 and differ in buttontype and commandname.
            var buttoninsert = new List<t_bi_button_sortDto>
            {
                new t_bi_button_sortDto { buttontype = 0, code = 41, name = "折扣销售",commandname="zhekouxiaoshou",
                                          sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 41, type = 0 },
                new t_bi_button_sortDto { buttontype = 2, code = 42, name = "商品赠送",commandname="zenpin",
                                            sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 42, type = 0 },
                new t_bi_button_sortDto { buttontype = 1, code = 43, name = "整单赠送",commandname="zhengdanzengsong",
                                            sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 43, type = 0 },
                new t_bi_button_sortDto { buttontype = 0, code = 44, name = "拆台",commandname="taichai",
                                            sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 44, type = 0 },
                 new t_bi_button_sortDto { buttontype = 1, code = 44, name = "合台",commandname="hetai",
                                            sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), sort = 44, type = 0 }
            };
            // Runs on the same task right after InitFunctionButton(true), so the function buttons
            // are initialised before these are inserted.
            FunctionButtonHelper.InsertNewButton(buttoninsert);
        }
        #endregion
    }
}
