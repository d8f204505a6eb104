/*
 * Drives a loading screen that runs one synchronization pass on a BackgroundWorker and then either
 * opens the main window or closes. The constructor wires up the worker and, in login mode, starts
 * it at once; otherwise the screen waits for OKCommand. UpdateData runs on the worker. It first
 * backs up and clears local data (login) or uploads sales (shift close), then downloads each table
 * in a fixed order through GetTableData, which pages through CheckTableDown and writes the rows
 * locally while AddProcess advances NowValue and Tips. The stored last request time is read at the
 * start and written back only if the pass reaches its end, after which RunWorkerCompleted picks
 * the exit path from logLoading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Models.DBModels;
using Models.DtoModels;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using SeviceLayer.DbService;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using StyleCommon.CommControls.CMessageBox;
using System.Threading;
using System.Threading.Tasks;
using DravaTro.ViewModelHelper;
using log4net;


namespace DravaTro.ViewModel
{
    /// <summary>
    /// Holds state shared by the whole pass. logLoading and increment are fixed by the constructor
    /// and read by UpdateData and both table readers. sigUserRefresh is rewritten by every table
    /// read, so the reads have to stay on the one worker thread, one after another.
    /// </summary>
    public class LoginLoadingViewModel : BaseViewModel
    {
        /// <summary>
        /// Created and wired in the constructor. Its CancellationPending is polled between download
        /// steps, and its IsBusy guards both start paths against a second concurrent run.
        /// </summary>
        public BackgroundWorker BWLoading;

        private bool isCheckSuccess;

        /// <summary>
        /// Progress counter raised by one per AddProcess step and forced to MaxValue when the
        /// downloads finish; nothing here sets it back, so it starts from zero only on a new
        /// instance.
        /// </summary>
        private double _NowValue;
        public virtual double NowValue
        {
            get { return _NowValue; }
            set
            {
                _NowValue = value;
                RaisePropertyChanged("NowValue");
            }
        }

        /// <summary>
        /// Starts at 99 and is changed to 42 just before the table downloads, so a backup step that
        /// runs earlier is measured against 99.
        /// </summary>
        private double _MaxValue = 99;
        public virtual double MaxValue
        {
            get { return _MaxValue; }
            set
            {
                _MaxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }


        /// <summary>
        /// Status text rebuilt by AddProcess from the step name and the floored percentage.
        /// </summary>
        private string _Tips = string.Empty;

        public virtual string Tips
        {
            get { return _Tips; }
            set
            {
                _Tips = value;
                RaisePropertyChanged(() => Tips);
            }
        }

        //窗口进度条递增值
        private int _increment = 1;

        /// <summary>
        /// Not read by AddProcess. A value of 1 picks the initial-load log message in
        /// ActionOKCommand and makes table reads that are not marked firstDownload pass true as the
        /// refresh flag to CheckTableDown; any other value passes false.
        /// </summary>
        public int increment
        {
            get { return _increment; }
            set
            {
                _increment = value;
                RaisePropertyChanged(() => increment);
            }
        }

        /// <summary>
        /// True for the login pass, which clears old data and opens MainWindow afterwards. False
        /// for shift close, which uploads sales, may show a message and then closes. It also
        /// decides whether per-table clear flags are honored in GetTableData.
        /// </summary>
        public bool logLoading = true;

        /// <summary>
        /// Made visible only when the constructor does not start the worker, so the user can start
        /// the pass through OKCommand.
        /// </summary>
        private Visibility _LoadVisibility = Visibility.Collapsed;

        public Visibility LoadVisibility
        {
            get { return _LoadVisibility; }
            set
            {
                _LoadVisibility = value;
                RaisePropertyChanged(() => LoadVisibility);
            }
        }

        /// <summary>
        /// Set visible when UpdateData begins; nothing in this class hides it again.
        /// </summary>
        private Visibility _ProgressBarVisibility = Visibility.Collapsed;

        public Visibility ProgressBarVisibility
        {
            get { return _ProgressBarVisibility; }
            set
            {
                _ProgressBarVisibility = value;
                RaisePropertyChanged(() => ProgressBarVisibility);
            }
        }

        #region 实体

        /// <summary>
        /// Business objects used by the pass. Ibll_UpdateData serves every paged table download,
        /// Ibll_param stores the last request time, Ibll_img fetches product, user and template
        /// images, and the sale temp pair handles takeaway orders and table clearing.
        /// </summary>
        IParamBusiness Ibll_param = new ParamBusiness();
        IUpdateDataBusiness Ibll_UpdateData = new UpdateDataBusiness();
        IimgBusiness Ibll_img = new ImgBusiness();
        ISaleMasterTmpBusiness ibll_saleMasterTmp = new SaleMasterTmpBusiness();
        IApiSaleMasterTmpBusiness IBLL_api_saleMasterTmp = new ApiSaleMasterTmpBusiness();
        IPrnModelBusiness ibll_pnModel = new PrnModelBusiness();
 
        #endregion

        #region 窗体命令

        /// <summary>
        /// 菜单命令
        /// </summary>
        public System.Windows.Input.ICommand OKCommand
        {
            // Builds a new RelayCommand on each read and gives it no CanExecute, so the IsBusy
            // check in ActionOKCommand is what stops a second start.
            get
            {
                return new RelayCommand(ActionOKCommand);
            }
        }

        #endregion

        #region 实例化实体

        /// <summary>
        /// The defaults give the login pass. With logloading true the worker starts before the
        /// constructor returns; with false the constructor only reveals the load panel and leaves
        /// starting to OKCommand.
        /// </summary>
        public LoginLoadingViewModel(bool logloading = true, int incrementUpdate = 1)
        {
            increment = incrementUpdate;
            logLoading = logloading;
            BWLoading = new BackgroundWorker();
            BWLoading.WorkerSupportsCancellation = true;
            BWLoading.DoWork += new DoWorkEventHandler(BWLoading_DoWork);
            BWLoading.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BWLoading_RunWorkerCompleted);
            //根据页面传值选择执行线程的操作
            if (logloading)
            {
                StartLoading(null);
            }
            else
            {
                LoadVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 下载结束
        /// </summary>
        /// <param name="a"></param>
        /// <param name="c"></param>
        private void BWLoading_RunWorkerCompleted(object a, RunWorkerCompletedEventArgs c)
        {
            if (c.Error != null)
            {
                SeviceLayer.Log4NetService.NotesToFile("数据同步出错:" + c.Error.Message);
                CMessageBox.Show("数据同步失败:" + c.Error.Message, (int)CMessageBoxButton.OK, "");
                if (!logLoading)
                {
                    LoadVisibility = Visibility.Visible;
                    return;
                }
            }
            //启动登录界面 启动
            if (logLoading)
            {
                // A failed pass is reported above; in login mode a failed, cancelled or finished
                // pass then takes the same exit, which opens MainWindow on the local data.
                LoginOK();
            }
            else
            {
                // Only isCheckSuccess decides whether the success message appears before closing;
                // without it the screen closes silently.
                if (isCheckSuccess)
                {
                    CMessageBox.Show("班结成功", (int)CMessageBoxButton.OK, "");
                }
                BaseClose();
            }
        }

        /// <summary>
        /// 数据下载完毕 时打开登录框
        /// </summary>
        private void LoginOK()
        {
            // The new window is queued on the application dispatcher instead of being created
            // inline, and BaseClose below is called without waiting for it.
            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                MainWindow m = new MainWindow();
                m.Show();
            }));
            BaseClose();
        }

        /// <summary>
        /// 点击确定后的方法 启动线程
        /// </summary>
        public void ActionOKCommand()
        {
            // The IsBusy check makes repeated clicks during a running pass do nothing; increment
            // only changes which start message is logged.
            if (!BWLoading.IsBusy)
            {
                if (increment == 1)
                {
                    SeviceLayer.Log4NetService.NotesToFile("开始初始化数据！");
                }
                else
                {
                    SeviceLayer.Log4NetService.NotesToFile("开始更新数据！");
                }
                BWLoading.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 线程开启执行
        /// </summary>
        /// <param name="a"></param>
        /// <param name="c"></param>
        void BWLoading_DoWork(object a, DoWorkEventArgs c)
        {
            // UpdateData returns early when cancellation is requested between steps, and the check
            // after it marks the worker result as cancelled.
            UpdateData();

            if (BWLoading.CancellationPending)
            {
                c.Cancel = true;
                return;
            }
        }
        #endregion

        #region 实例化数据表

        /// <summary>
        /// 数据更新
        /// </summary>
        void UpdateData()
        {
            // Runs on the worker thread. Each download step first polls CancellationPending and
            // returns early, which also skips the final write of the request time at the end.
            ProgressBarVisibility = Visibility.Visible;
            #region 主参数更新
            // An empty stored request time is replaced by the fixed default before parsing, so
            // Convert.ToDateTime always receives a non-blank string.
            CommBusiness.RequestSynDataTime = string.IsNullOrWhiteSpace(CommBusiness.RequestSynDataTime) ? "2000-01-01 00:00:00" : CommBusiness.RequestSynDataTime;
            DateTime lastRequestSynDatetime = Convert.ToDateTime(CommBusiness.RequestSynDataTime);
            // The captured time is moved back 30 seconds (10:00:00 becomes 09:59:30) and is
            // written back at the end of the pass. It is taken before any download, not read from
            // the clock afterwards.
            lastRequestSynDatetime = lastRequestSynDatetime.AddSeconds(-30);
            //不同的设备 重刷比值
            if (CommBusiness.GetLastLoginSPID() != CommBusiness.SPID.ToString())
            {
                // When the last login came from a different SPID, the stored LAST_REQUEST_TIME is
                // set to an empty value. The time captured above is unaffected and is still
                // written back at the end.
                Ibll_param.UpdateParameter(new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID, Constants.LAST_REQUEST_TIME, "", Constants.SYS_PARAMETER));
            }
            #endregion

            #region 启用快捷按钮线程
            // Function buttons are initialized and checked on a task that nothing waits for, so it
            // can still be running while the downloads below and the exit handler run.
            Task.Factory.StartNew(() =>
                  {
                      //批量初始化按钮
                      FunctionButtonHelper.InitFunctionButton(true);
                      //检查更新菜单
                      FunctionButtonHelper.InsertNewButton();
                  });
            #endregion

            #region 删除相应业务逻辑
            // Only the login pass backs up and clears data, and the backup is taken before
            // DeleteSalesData removes anything.
            if (logLoading)
            {
                //根据标记清除上个月的销售、流水、优惠统计。每月1号执行
                if (ClearDataBusiness.GetClearSalesDataFlag())
                {
                    //备份数据库
                    AddProcess("备份数据库");
                    SeviceLayer.Log4NetService.NotesToFile("开始备份数据库");

                    new UpLogBusiness().BackupDB();
                    SeviceLayer.Log4NetService.NotesToFile("结束备份数据库");
                    SeviceLayer.Log4NetService.NotesToFile("开始删除相应业务");
                    ClearDataBusiness.DeleteSalesData();
                    SeviceLayer.Log4NetService.NotesToFile("结束删除相应业务");
                }

                //根据标记删除会员数据
                if (ClearDataBusiness.GetClearVipDataFlag())
                {
                    // VIP data is cleared under its own flag, independently of the sales flag.
                    ClearDataBusiness.DeleteVipData();
                }
            }
            #endregion

            #region 上传销售单逻辑
            //上传销售单及退货单
            if (!logLoading)
            {
                // Shift close uploads sales, then payment ways (only when the mall order flag is
                // "1"), then handover and takes, all before any table is downloaded.
                UpSaleOrderBusiness.UpLoadSaleInfo(false);

                //上传支付方式
                if (CommBusiness.GetMachGetMallOrderFlag() == "1")
                {
                    UpSaleOrderBusiness.UpLoadSalePaywayFornow();
                }

                //上传交接班
                UpSaleOrderBusiness.UpLoadHandOver("7");

                UpSaleOrderBusiness.UpLoadSaleTake();
            }
            #endregion

            // Fixed scale for the progress bar. The unconditional steps after this line number 40,
            // and the takeaway branch adds four more, so AddProcess clamps at 42 rather than going
            // past 100%. A backup step that counted against 99 carries its 1 into this scale.
            MaxValue = 42;

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载用户信息");
            // Reading sys_user also starts a background download of user images inside
            // GetTableData.
            List<sys_user> userList11 = GetTableData<sys_user>("sys_user");

            #region 权限下载
            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载角色列表");
            List<sys_role> roleList6 = GetTableData<sys_role>("sys_role");

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载门店列表");
            List<sys_store> storeList2 = GetTableData<sys_store>("sys_store");

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载菜单列表");
            // Tables read with true always pass false as the refresh flag and are stored in one
            // batch, whatever the clear flags or increment say; tables read with false follow
            // those rules.
            List<sys_menu> menuList5 = GetTableData<sys_menu>("sys_menu", true);

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载权限列表");
            List<sys_auth> authList2 = GetTableData<sys_auth>("sys_auth", true);
            #endregion

            #region 基础参数
            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载菜品列表");
            List<t_bi_product> productList2 = GetTableData<t_bi_product>("t_bi_product");

            //下载图片
            if (productList2 != null && productList2.Count > 0)
            {
                if (CommBusiness.orderDishesParam.ProductShowType == "1")
                {
                    try
                    {
                        // Product images are fetched only when products came back and
                        // ProductShowType is "1". The thread is a background thread, so it does
                        // not keep the process alive. The catch only covers creating and starting
                        // it, not errors raised inside DownProductImage.
                        Thread t = new Thread(new ThreadStart(delegate
                        {
                            Ibll_img.DownProductImage(productList2);
                        }));
                        t.SetApartmentState(ApartmentState.STA);
                        t.IsBackground = true;
                        t.Start();
                    }
                    catch (Exception ex)
                    {
                        SeviceLayer.Log4NetService.NotesToFile("线程出错:" + ex.Message);
                    }
                }
            }

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载菜类列表");
            List<t_bi_type> typeList7 = GetTableData<t_bi_type>("t_bi_type");

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载餐桌区域");
            List<t_table_area> areaList1 = GetTableData<t_table_area>("t_table_area");
            // Areas, tables and table types share one progress step, so these three reads advance
            // NowValue only once.
            List<t_table_info> tableList1 = GetTableData<t_table_info>("t_table_info");
            List<t_table_type> tabletypeList3 = GetTableData<t_table_type>("t_table_type");

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载厨师组");
            List<t_cook_group> cookgroupList2 = GetTableData<t_cook_group>("t_cook_group");

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载厨师信息");
            List<t_cook_info> cookList1 = GetTableData<t_cook_info>("t_cook_info");

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载每日菜品厨师");
            List<t_product_cook> productcookList2 = GetTableData<t_product_cook>("t_product_cook");

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载单位列表");
            List<t_bi_unit> unitList2 = GetTableData<t_bi_unit>("t_bi_unit");

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载规格列表");
            List<t_bi_spec> specList5 = GetTableData<t_bi_spec>("t_bi_spec");

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载每日规格列表");
            List<t_bi_product_spec> productspecList2 = GetTableData<t_bi_product_spec>("t_bi_product_spec");

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载每日设置信息");
            List<t_bi_product_date> productdateList2 = GetTableData<t_bi_product_date>("t_bi_product_date");

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载明细套餐设置");
            List<t_bi_comb> listComb = GetTableData<t_bi_comb>("t_bi_comb", true);
            List<t_bi_comb_set> listDetailSet = GetTableData<t_bi_comb_set>("t_bi_comb_set", true);

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载支付方式");
            List<t_bi_payway> listPayWay = GetTableData<t_bi_payway>("t_bi_payway", false);

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载原因信息");
            List<t_bi_reason_info> listReason = GetTableData<t_bi_reason_info>("t_bi_reason_info", false);

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载会员类型");
            List<t_vip_type> listViptypeInfo = GetTableData<t_vip_type>("t_vip_type", true);

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载会员信息");
            List<t_vip_info> listVipInfo = GetTableData<t_vip_info>("t_vip_info", false);

            AddProcess("开始下载原因类别");
            List<t_bi_reason_type> listReasonType = GetTableData<t_bi_reason_type>("t_bi_reason_type", false);

            #region 优惠
            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载优惠方案");
            List<t_mp_pt_master> listPreferential = GetTableData<t_mp_pt_master>("t_mp_pt_master", true);

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载优惠规则");
            List<t_mp_pt_rule> listPreferentialRule = GetTableData<t_mp_pt_rule>("t_mp_pt_rule", true);

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载优惠门店");
            List<t_mp_store> liststores = GetTableData<t_mp_store>("t_mp_store", true);

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载永久优惠");
            List<t_mp_pt_nodate> listPreferentialNodate = GetTableData<t_mp_pt_nodate>("t_mp_pt_nodate", true);

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载重复优惠");
            List<t_mp_pt_time> listPreferentialTime = GetTableData<t_mp_pt_time>("t_mp_pt_time", true);

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载菜品或菜类优惠");
            List<t_mp_pt_product_or_type> listPreferentialOrProductType = GetTableData<t_mp_pt_product_or_type>("t_mp_pt_product_or_type", true);

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载会员优惠");
            List<t_mp_pt_vip_type> listPreferentialViptype = GetTableData<t_mp_pt_vip_type>("t_mp_pt_vip_type", true);
            #endregion

            #region 打印模板开始结束
            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载打印模板");
            List<t_print_model> listPrintModel = GetTableData<t_print_model>("t_print_model", true);

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载打印项目");
            List<t_print_detail> listPrintDetail = GetTableData<t_print_detail>("t_print_detail", true);

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载打印信息");
            List<t_print_detail_data> listPrintDetailData = GetTableData<t_print_detail_data>("t_print_detail_data", true);

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载功能按钮");
            List<t_kitchen_set> listKitchen_SetData = GetTableData<t_kitchen_set>("t_kitchen_set", true);

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载云食印数据");
            List<t_cloudprinter_set> listCloudPrinter = GetTableData<t_cloudprinter_set>("t_cloudprinter_set", true);

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载门店状态");
            List<t_mp_store_type> listStoreType = GetTableData<t_mp_store_type>("t_mp_store_type", true);
            #endregion
            #endregion

            #region 厨打信息设置

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载厨打菜品设置");
            List<t_kitchen_set_dish> listKitchen_SetDishData = GetTableData<t_kitchen_set_dish>("t_kitchen_set_dish");
            #endregion

            #region 信息预警
            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载菜品预警");
            List<t_product_warn> listWarnData = GetTableData<t_product_warn>("t_product_warn", true);
            #endregion

            #region 生成模板
            try
            {
                // Template images are fetched on a background thread after the print tables above
                // have been stored, reading the templates back through GetMultiPrintDetailModel;
                // the pass does not wait for it.
                Thread t = new Thread(new ThreadStart(delegate
                {
                    List<t_print_detailDto> printModelList = ibll_pnModel.GetMultiPrintDetailModel();
                    if (printModelList != null && printModelList.Count() > 0)
                    {
                        Ibll_img.DownRepModelImage(printModelList);
                    }
                }));
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("线程出错:" + ex.Message);
            }
            #endregion

            #region 外卖单接收
            // Takeaway sync runs only when the mall order flag is "1" and the store's miniverflag
            // is 2. Local table clears are pushed first, then server clears and order tables are
            // pulled.
            if (CommBusiness.GetMachGetMallOrderFlag() == "1" && CommBusiness.systemParam.StoreInfo.miniverflag == 2)
            {
                if (BWLoading.CancellationPending) return;
                AddProcess("开始下载清台信息");
                //更新台位清台信息，取3天历史数据
                DateTime tableClearActionDate = DateTime.Now.AddDays(-3);

                // Local table-clear records from the last three days are uploaded before the
                // server list is read back, so this device's clears reach the server first.
                List<t_sale_table_clear> listTableClear = ibll_saleMasterTmp.QueryLocalSaleTableClearList(tableClearActionDate);
                if (listTableClear != null && listTableClear.Count > 0)
                {
                    IBLL_api_saleMasterTmp.upLoadClearTableBatch(listTableClear);
                }

                // GetTableDataMach never returns null, so Count needs no null check here. It also
                // writes nothing itself, leaving local changes to the calls below.
                List<t_sale_table_clear> listSetTableClear = this.GetTableDataMach<t_sale_table_clear>("t_sale_table_clear", true);
                if (listSetTableClear.Count > 0)
                {
                    // Sale ids are joined with commas and split again, giving one string per id
                    // for TableClearByMsg.
                    string[] array1= string.Join(",",listSetTableClear.Select(s => s.saleid)).Split(',');
                    ibll_saleMasterTmp.TableClearByMsg(array1, false);
                    SeviceLayer.Log4NetService.NotesToFile("本地更新清台信息结束");
                }

                // Orders returned by QueryNotUpFlagList are read before the downloads. Every
                // downloaded master, detail or cook row whose saleid matches one of them is
                // dropped, so the server copies never replace those local orders.
                List<t_sale_master_tmpDto> listNotFlagTemp = ibll_saleMasterTmp.QueryNotUpFlagList();

                if (BWLoading.CancellationPending) return;
                AddProcess("开始下载外卖销售主表");
                List<t_sale_master_tmp> listMasterTemp = this.GetTableDataMach<t_sale_master_tmp>("t_sale_master_tmp", true);
                if (listMasterTemp != null && listMasterTemp.Count() > 0)
                {
                    listMasterTemp = listMasterTemp.Where(a => !listNotFlagTemp.Any(t => t.saleid == a.saleid)).ToList();
                    // Kept master rows are marked upflag 1 before the replace, while detail and
                    // cook rows are stored as received.
                    listMasterTemp.ForEach(c => c.upflag = 1);
                    this.ReplaceTableData<t_sale_master_tmp>("t_sale_master_tmp", listMasterTemp);
                }

                if (BWLoading.CancellationPending) return;
                AddProcess("开始下载外卖销售单菜");
                List<t_sale_detail_tmp> listDetailTemp = this.GetTableDataMach<t_sale_detail_tmp>("t_sale_detail_tmp", true);
                if (listDetailTemp != null && listDetailTemp.Count() > 0)
                {

                    listDetailTemp = listDetailTemp.Where(a => !listNotFlagTemp.Any(t => t.saleid == a.saleid)).ToList();
                    this.ReplaceTableData<t_sale_detail_tmp>("t_sale_detail_tmp", listDetailTemp);
                }

                if (BWLoading.CancellationPending) return;
                AddProcess("开始下载外卖销售厨打");
                List<t_sale_cook_tmp> listCookTemp = this.GetTableDataMach<t_sale_cook_tmp>("t_sale_cook_tmp", true);
                if (listCookTemp != null && listCookTemp.Count() > 0)
                {
                    listCookTemp = listCookTemp.Where(a => !listNotFlagTemp.Any(t => t.saleid == a.saleid)).ToList();

                    this.ReplaceTableData<t_sale_cook_tmp>("t_sale_cook_tmp", listCookTemp);
                }
                // Only the shift-close pass calls UpdateSyncTime, and only inside this takeaway
                // branch.
                if (!logLoading)
                {
                    HostCommBusiness.UpdateSyncTime();
                }
            }
            #endregion

            #region 扫码点餐的订单 在下载完菜品信息后下载订单信息
            // Flag "2" loads unfinished scan-code orders synchronously, after the product tables
            // are stored, then runs SaveSanCodePaySaleMaster on a task nothing waits for.
            if (CommBusiness.GetMachGetMallOrderFlag() == "2")
            {
                CommBusiness.scanCodeOrderBusiness.GetUnFinishOrder();

                Task.Factory.StartNew(() =>
                {
                    CommBusiness.scanCodeOrderBusiness.SaveSanCodePaySaleMaster();
                });
            }

            #endregion

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载沽清计划表");
            List<sys_machine> machList4 = GetTableData<sys_machine>("sys_machine", true);

            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载微信推荐数据表");
            List<t_must_master> mustMasterlist = GetTableData<t_must_master>("t_must_master", true);
            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载微信推荐菜品设置数据表");
            List<t_must_product> mustProductlist = GetTableData<t_must_product>("t_must_product", true);
            if (BWLoading.CancellationPending) return;
            AddProcess("开始下载微信推荐桌位区域设置");
            List<t_must_tablearea> mustTableArealist = GetTableData<t_must_tablearea>("t_must_tablearea", true);

            if (BWLoading.CancellationPending) return;

            ClientSynBusiness.CheckOEM();

            // Forces the bar to full even when fewer than 42 steps ran; Tips keeps its last
            // message.
            NowValue = MaxValue;

            #region 清理兼下载本地配置信息参数

            // Only the login pass with the clear flag set resets the server notification, on a
            // task the pass does not wait for.
            if (logLoading && ClearDataBusiness.GetClearFlag())
            {
                Task.Factory.StartNew(() =>
                {
                    ClearDataBusiness.ResetServerMachNofity();
                });
            }

            #endregion

            #region 更新本地IP

            // The external IP refresh also runs without being awaited and may finish after the
            // screen has closed.
            Task.Run(() =>
            {
                CommBusiness.RefreshExternalIPAddress();
            });

            #endregion

            // Reached only when no cancellation was seen. After the registration info is updated,
            // the start-of-pass time minus 30 seconds is saved as LAST_REQUEST_TIME in yyyy-MM-dd
            // HH:mm:ss form, replacing the empty value written when the SPID changed.
            ClientSynBusiness.UpdateRegistByInfo();

            //最后更新一次参数
            Ibll_param.UpdateParameter(new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID, Constants.LAST_REQUEST_TIME, lastRequestSynDatetime.ToString("yyyy-MM-dd HH:mm:ss"), Constants.SYS_PARAMETER));
        }
        #endregion

        #region  方法
        /// <summary>
        /// Same IsBusy guard as ActionOKCommand but without the log line; the parameter is not
        /// used.
        /// </summary>
        void StartLoading(object a)
        {
            if (!BWLoading.IsBusy)
            {
                BWLoading.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Adds one, clamps to MaxValue, then rounds the ratio to three places before flooring the
        /// percentage. With MaxValue 42, step 1 gives 0.0238 → 0.024 → 2.4 → 2%, step 21 gives 50%,
        /// and step 41 gives 0.976 → 97%.
        /// </summary>
        void AddProcess(string a)
        {
            NowValue = NowValue + 1;
            if (NowValue > MaxValue)
                NowValue = MaxValue;
            Tips = "下载" + a + ":" + Math.Floor(Math.Round((NowValue / MaxValue), 3) * 100) + "%";
        }

        /// <summary>
        /// Refresh flag handed to CheckTableDown. Each call of GetTableData or GetTableDataMach
        /// sets it afresh before reading. In GetTableData, true also selects a ReplaceData write
        /// per page instead of one batch update.
        /// </summary>
        bool sigUserRefresh = false;


        /// <summary>
        /// 下载表的数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tablename"></param>
        /// <param name="firstDownload"></param>
        /// <returns></returns>
        List<T> GetTableData<T>(string tablename, bool firstDownload = false)
        {
            #region 线程
            // The flag is false when firstDownload is set, when every table is to be cleared, or
            // when the login pass has a clear flag for this table; otherwise it is true only when
            // increment is 1. For example, GetTableData("t_bi_unit") in a login pass with
            // increment 1 and no clear flags passes true, and the same call with increment 2
            // passes false.
            if (firstDownload)
            {
                sigUserRefresh = false;
            }
            else if (ClearDataBusiness.deleteAllFlag || (logLoading && ClearDataBusiness.GetClearTableDataFlag(tablename)))
            {
                sigUserRefresh = false;
            }
            else
            {
                if (increment == 1)
                    sigUserRefresh = true;
                else
                    sigUserRefresh = false;
            }

            // Filled only when tablename is sys_user: allUser collects rows for the batch path and
            // updateUser for the per-page path, and each feeds the image download below.
            List<sys_user> allUser = new List<sys_user>();
            List<sys_user> updateUser = new List<sys_user>();

            int pageIndex = 0;
            bool requestData = true;
            bool syn = false;
            List<T> resultList = new List<T>();
            List<T> listUpdate = new List<T>();
            do
            {
                // Pages are numbered from 1 and requested until one returns null or fewer than
                // 5000 rows. For example, 12000 rows arrive as 5000, 5000 and 2000 and stop after
                // page 3, while exactly 10000 rows need a third request to end the loop.
                pageIndex++;
                List<T> list = Ibll_UpdateData.CheckTableDown<T>(sigUserRefresh, tablename, pageIndex);

                if (list == null)
                {
                    requestData = false;
                    syn = false;
                }
                else
                {
                    requestData = list.Count >= 5000;
                    resultList.AddRange(list);
                    // With the flag false, rows are only gathered here and written once by
                    // BatchUpdateList after the loop. With it true, each page is written at once
                    // by ReplaceData, so an exception on a later page leaves the earlier pages
                    // stored.
                    if (!sigUserRefresh)
                    {
                        syn = true;
                        listUpdate.AddRange(list);
                        if (tablename == "sys_user")
                        {
                            foreach (var item in list)
                            {
                                allUser.Add(item as sys_user);
                            }
                        }
                    }
                    else
                    {
                        if (tablename == "sys_user")
                        {
                            foreach (var item in list)
                            {
                                updateUser.Add(item as sys_user);
                            }
                        }
                        SeviceLayer.DbService.DbHelper.DbContext.From<T>().ReplaceData<T>(tablename, "", list);
                    }
                }
            } while (requestData);

            // syn is set by every non-null page and cleared by a null one, so the batch write
            // depends on the last request. It runs once per table with SID and SPID, and the
            // stopwatch seconds go to the log.
            if (!sigUserRefresh && syn)
            {
                Stopwatch syncWatch = new Stopwatch();
                syncWatch.Start();
                SeviceLayer.DbService.DbHelper.DbContext.From<T>().BatchUpdateList(listUpdate, CommBusiness.SID, CommBusiness.SPID);
                syncWatch.Stop();
                SeviceLayer.Log4NetService.NotesToFile(tablename + " 更新使用的时间（秒）：" + syncWatch.Elapsed.TotalSeconds);
                if ((tablename == "sys_user") && allUser != null && allUser.Count > 0)
                {
                    try
                    {
                        // User images download on a background STA thread that the pass does not
                        // wait for, and the catch only sees errors from starting that thread.
                        Thread t = new Thread(new ThreadStart(delegate
                        {
                            Ibll_img.DownUserImage(allUser);
                        }));
                        t.SetApartmentState(ApartmentState.STA);
                        t.IsBackground = true;
                        t.Start();
                    }
                    catch (Exception ex)
                    {
                        SeviceLayer.Log4NetService.NotesToFile("线程出错:" + ex.Message);
                    }
                }
            }
            else if ((tablename == "sys_user") && updateUser != null && updateUser.Count > 0)
            {
                // Per-page path: images are fetched for the rows collected in updateUser.
                try
                {
                    Thread t = new Thread(new ThreadStart(delegate
                    {
                        Ibll_img.DownUserImage(updateUser);
                    }));
                    t.SetApartmentState(ApartmentState.STA);
                    t.IsBackground = true;
                    t.Start();
                }
                catch (Exception ex)
                {
                    SeviceLayer.Log4NetService.NotesToFile("线程出错:" + ex.Message);
                }
            }
            // All pages are returned whichever write path ran; the result is an empty list, never
            // null, when the first request returned null.
            return resultList;
            #endregion

        }


        /// <summary>
        /// 获取本机配置数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tablename"></param>
        /// <param name="firstDownload"></param>
        /// <returns></returns>
        List<T> GetTableDataMach<T>(string tablename, bool firstDownload = false)
        {
            #region 线程
            // Pages exactly like GetTableData, but it ignores the clear flags, writes nothing
            // locally and keeps no user lists; callers filter the result and store it through
            // ReplaceTableData.
            if (firstDownload)
            {
                sigUserRefresh = false;
            }
            else
            {
                if (increment == 1)
                    sigUserRefresh = true;
                else
                    sigUserRefresh = false;
            }

            int pageIndex = 0;
            bool requestData = true;

            List<T> resultList = new List<T>();
            do
            {
                pageIndex++;
                List<T> list = Ibll_UpdateData.CheckTableDown<T>(sigUserRefresh, tablename, pageIndex);

                if (list == null)
                {
                    requestData = false;
                }
                else
                {
                    requestData = list.Count >= 5000;
                    resultList.AddRange(list);
                }
            } while (requestData);

            return resultList;
            #endregion

        }

        void ReplaceTableData<T>(string tablename, List<T> updateSource)
        {
            // Null or empty input returns without touching the table, so a filter that removes
            // every row leaves the local rows as they were.
            if (updateSource == null || updateSource.Count <= 0)
            {
                return;
            }

            SeviceLayer.DbService.DbHelper.DbContext.From<T>().ReplaceData<T>(tablename, "", updateSource);
        }
        #endregion
    }
}
