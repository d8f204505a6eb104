/*
 * Runs a sync of store data from the back end in a background worker and shows its progress. The
 * constructor either starts the worker at once or shows a panel and waits for OKCommand. DownData
 * first resets or clears local data as flags require and, outside login mode, uploads local sales.
 * It then pulls each table through DownLoadDataTable in a fixed order, checking for cancellation
 * between most tables. PTCompleted then either opens MainWindow or closes the view, and the shared
 * _bNow field picks full replace or batch update for each table.
 */
using DravaTro.View;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.PrcRequestParam;
using ComBusinessLayer.RequestDataResult;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using SeviceLayer;
using SeviceLayer.DbService;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using StyleCommon.WinForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel
{
    public class LoginLoadingViewModel : BaseViewModel
    {
        /// <summary>
        /// Business objects are created per view model instance and used only from the worker
        /// thread inside DownData and the download helpers.
        /// </summary>
        IParamBusiness ibllysparam = new ParamBusiness();
        ComBusinessLayer.IWebApiBusiness.IUpdateDataBusiness ibllyupdateData = new ComBusinessLayer.WebApiBusiness.UpdateDataBusiness();
        IimgBusiness imgBLL = new ImgBusiness();

        ISaleMasterTmpBusiness ibllSmt = new SaleMasterTmpBusiness();
        IApiSaleMasterTmpBusiness ibllsrvSmt = new ApiSaleMasterTmpBusiness();
        /// <summary>
        /// One worker serves both the automatic start and OKCommand; IsBusy checks in both entry
        /// points stop a second run from overlapping the first.
        /// </summary>
        BackgroundWorker _initWorker;

        /// <summary>
        /// The starting maximum of 99 only matters before DownData runs, since DownData sets
        /// MaxValue to 40 before its first progress step.
        /// </summary>
        double maxvalue = 99;
        private double nowValue = 0;
        private string tipsvalue = string.Empty;
        /// <summary>
        /// A value of 1 means full download, where pages replace local rows; any other value makes
        /// DownLoadDataTable collect pages and batch-update them. Set once from the constructor.
        /// </summary>
        private int _increment = 1;
        /// <summary>
        /// Holds the constructor's logloading argument. True selects the path that may clear local
        /// data and opens MainWindow on completion; false uploads local sales first and closes the
        /// view on completion.
        /// </summary>
        private bool isNotLoginLoading = true;
        /// <summary>
        /// Only read in PTCompleted, where it adds a warning box before the view closes in the
        /// non-login path.
        /// </summary>
        private bool flag;
        private Visibility loadvisible = Visibility.Collapsed;
        private Visibility progressbarVisibility = Visibility.Collapsed;

        public virtual double NowValue
        {
            get { return nowValue; }
            set
            {
                nowValue = value;
                RaisePropertyChanged("NowValue");
            }
        }

        public virtual double MaxValue
        {
            get { return maxvalue; }
            set
            {
                maxvalue = value;
                RaisePropertyChanged("MaxValue");
            }
        }

        public virtual string Tips
        {
            get { return tipsvalue; }
            set
            {
                tipsvalue = value;
                RaisePropertyChanged("Tips");
            }
        }

        public int increment
        {
            get { return _increment; }
            set
            {
                _increment = value;
                RaisePropertyChanged("increment");
            }
        }

        public Visibility LoadVisibility
        {
            get { return loadvisible; }
            set
            {
                loadvisible = value;
                RaisePropertyChanged("LoadVisibility");
            }
        }

        public Visibility ProgressBarVisibility
        {
            get { return progressbarVisibility; }
            set
            {
                progressbarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// A new RelayCommand is built on every get; ActionOKCommand guards against a second run,
        /// so repeated binding reads do not start extra work.
        /// </summary>
        public ICommand OKCommand
        {
            get { return new RelayCommand(ActionOKCommand); }
        }

        /// <summary>
        /// logloading true starts the download immediately through UploadHttp. False only reveals
        /// the load panel, so the user must trigger OKCommand to begin.
        /// </summary>
        public LoginLoadingViewModel(bool logloading = true, int incrementUpdate = 1)
        {
            increment = incrementUpdate;
            isNotLoginLoading = logloading;

            _initWorker = new BackgroundWorker();
            _initWorker.WorkerSupportsCancellation = true;
            _initWorker.DoWork += new DoWorkEventHandler(InitWork);
            _initWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(PTCompleted);

            if (logloading)
            {
                UploadHttp(null);
            }
            else
            {
                LoadVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Exceptions thrown in DoWork arrive here as e.Error. In the non-login path the panel is
        /// shown again and the method returns, so the user can retry through OKCommand instead of
        /// the view closing.
        /// </summary>
        void PTCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Log4NetService.NotesToFile("下载资料出错:" + e.Error.Message);
                CMessageBox.Show("下载资料失败:" + e.Error.Message, 3);
                if (!isNotLoginLoading)
                {
                    LoadVisibility = Visibility.Visible;
                    return;
                }
            }
            // A run that ended through cancellation also reaches this branch, because Cancelled is
            // not read.
            if (isNotLoginLoading)
            {
                Flush();
            }
            else
            {
                if (flag)
                {
                    CMessageBox.Show("与智慧餐饮后台连接异常,将清空系统数据，请重启系统再使用!", 3);
                }
                BaseClose();
            }
        }

        /// <summary>
        /// MainWindow is created through the dispatcher so it is built on the UI thread, while
        /// BaseClose runs right away without waiting for that queued action.
        /// </summary>
        void Flush()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var shell = new MainWindow();
                shell.Show();
            }));
            BaseClose();
        }

        /// <summary>
        /// Logs whether this is a full or an incremental download, using the same _increment value
        /// that DownLoadDataTable reads, and then starts the worker.
        /// </summary>
        public void ActionOKCommand()
        {
            if (!_initWorker.IsBusy)
            {
                if (_increment == 1)
                {
                    Log4NetService.NotesToFile("开始下载资料");
                }
                else
                {
                    Log4NetService.NotesToFile("开始增量下载资料");
                }

                _initWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on the worker thread. A cancel request makes DownData return early at its next
        /// check, and e.Cancel is then set after it returns.
        /// </summary>
        void InitWork(object sender, DoWorkEventArgs e)
        {
            DownData();
            if (_initWorker.CancellationPending)
            {
                //如果用户点击取消，阻止线程的执行。  
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Most steps check CancellationPending first and return early. An early return skips the
        /// final write of the last request time, so the next run still uses the earlier value.
        /// </summary>
        void DownData()
        {
            ProgressBarVisibility = Visibility.Visible;

            #region Temp

            CommBusiness.RequestSynDataTime = string.IsNullOrWhiteSpace(CommBusiness.RequestSynDataTime) ? "" : CommBusiness.RequestSynDataTime;
            // The time captured here, before any download starts, is what gets saved at the end.
            // With no stored value the current time is used instead. Either way it is moved back
            // 30 seconds, so 12:00:30 is saved as 12:00:00, which overlaps the next sync window
            // slightly.
            var lasttime = string.IsNullOrWhiteSpace(CommBusiness.RequestSynDataTime) ? DateTime.Now : Convert.ToDateTime(CommBusiness.RequestSynDataTime);
            lasttime = lasttime.AddSeconds(-30);

            // When this machine last logged in with another SPID, the last request time is blanked
            // so the stored sync point of the other SPID is not reused.
            if (CommBusiness.GetLastLoginSPID() != CommBusiness.SPID.ToString())
            {
                ibllysparam.UpdateParameter(new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID, Constants.LAST_REQUEST_TIME, "", Constants.SYS_PARAMETER));
            }

            #endregion

            #region  是否需要清空业务数据

            // Clearing only happens in login mode. The sales database is backed up before sales
            // data is deleted, and member data is deleted under its own flag.
            if (isNotLoginLoading)
            {
                if (ClearDataBusiness.GetClearSalesDataFlag())
                {
                    ReadProgressBarText("清空销售数据中...");
                    IUpLogBusiness bllLog = new UpLogBusiness();
                    bllLog.BackupDB();

                    ClearDataBusiness.DeleteSalesData();
                }

                if (ClearDataBusiness.GetClearVipDataFlag())
                {
                    ClearDataBusiness.DeleteVipData();
                }
            }

            #endregion

            #region 先上传本地数据

            // In the non-login path, local sales, pay ways (only when the mall order flag is "1"),
            // hand-overs and takes are uploaded before anything is downloaded.
            if (!isNotLoginLoading)
            {
                UpSaleOrderBusiness.UpLoadSaleInfo(false);
                if (CommBusiness.GetMachGetMallOrderFlag() == "1")
                    UpSaleOrderBusiness.UpLoadSalePaywayFornow();

                UpSaleOrderBusiness.UpLoadHandOver();

                UpSaleOrderBusiness.UpLoadSaleTake();
            }

            #endregion

            // Progress is measured against 40 steps. ReadProgressBarText clamps NowValue at this
            // maximum, so steps past 40 keep showing 100%.
            MaxValue = 40;

            #region 下载员工 DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载员工中...");
            DownLoadDataTable<sys_user>("sys_user");
            #endregion

            #region 下载员工角色  DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载员工角色中...");
            //4员工角色 sys_role
            DownLoadDataTable<sys_role>("sys_role");

            #endregion

            #region 下载门店 DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载门店中...");
            //6门店(不同平台节点信息非必需) sys_store
            DownLoadDataTable<sys_store>("sys_store");
            #endregion

            #region 下载Menu权限表 DONE

            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载界面菜单中...");

            // Passing true for ignoreSID forces _bNow false, so this table is always collected and
            // batch-updated rather than replaced page by page, whatever _increment is.
            DownLoadDataTable<sys_menu>("sys_menu", true);

            #endregion

            #region 下载Auth权限表 不用DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }

            ReadProgressBarText("下载按键权限中...");
            // sys_auth
            DownLoadDataTable<sys_auth>("sys_auth");

            #endregion

            #region 下载菜单信息 DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载菜品中...");

            // The returned list is every row fetched for the table in this run, whether it was
            // replaced page by page or batch-updated.
            List<t_bi_product> typeList=DownLoadDataTable<t_bi_product>("t_bi_product");

            // Product images are fetched only when rows came back and ProductShowType is "1", on a
            // background STA thread so DownData does not wait for them. A failure to start the
            // thread is logged and the sync continues.
            if (typeList != null && typeList.Count > 0 && CommBusiness.orderDishesParam.ProductShowType == "1")
            {
                //开启一个线程下载
                try
                {
                    Thread thr = new Thread(() => imgBLL.DownProductImage(typeList));
                    thr.SetApartmentState(ApartmentState.STA);
                    thr.IsBackground = true;
                    thr.Start();
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("开启下载菜品图片线程失败:" + ex.Message);
                }
            }
            #endregion

            #region 下载菜品分类表 DONE
            //22菜单属性表	t_bi_type
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载菜品分类中...");
            DownLoadDataTable<t_bi_type>("t_bi_type");


            #endregion

            #region 下载营业点桌台 DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载营业点桌台中...");
            // These three table downloads share one progress step and one cancellation check.
            DownLoadDataTable<t_table_area>("t_table_area");

            DownLoadDataTable<t_table_info>("t_table_info");

            DownLoadDataTable<t_table_type>("t_table_type");

            #endregion

            #region 下载档口（下单厨打系统） DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载档口中...");
            //26档口基础资料	t_cook_group
            DownLoadDataTable<t_cook_group>("t_cook_group");
            #endregion

            #region 下载菜品做法（下单厨打系统）DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载菜品做法中...");
            // 27厨房制作标签表	t_cook_info
            DownLoadDataTable<t_cook_info>("t_cook_info");
            #endregion

            #region 下载菜品默认做法（下单厨打系统）DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载菜品默认做法中...");
            //28 菜品制作标签关系表	t_product_cook
            DownLoadDataTable<t_product_cook>("t_product_cook");

            #endregion

            #region 下载单位 DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载单位中...");
            //29单位表 t_bi_unit
            DownLoadDataTable<t_bi_unit>("t_bi_unit");

            #endregion

            #region 下载规格表 DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载规格中...");
            //30产品规格表 t_bi_spec
            DownLoadDataTable<t_bi_spec>("t_bi_spec");

            #endregion

            #region 下载产品规格关系表 DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载产品规格关系表中...");
            //31产品规格的收费子表	t_bi_product_spec
            DownLoadDataTable<t_bi_product_spec>("t_bi_product_spec");
            #endregion

            #region 下载套餐表 DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载套餐表中...");
            // 32套餐单头表	t_bi_comb_set
            DownLoadDataTable<t_bi_comb_set>("t_bi_comb_set");

            #endregion

            #region 下载附加功能列表 DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载附加功能列表中...");
            //20 付款方式表	t_bi_payway
            DownLoadDataTable<t_bi_payway>("t_bi_payway");

            #endregion

            #region 下载操作原因表 DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载操作原因表中...");
            // 28操作原因表 t_bi_reason_info
            DownLoadDataTable<t_bi_reason_info>("t_bi_reason_info");

            #endregion

            #region 下载会员信息 sid=''跳过 done目前sid都跳过

            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载会员信息中...");
            DownLoadDataTable<t_vip_type>("t_vip_type", true);

            #endregion

            #region 下载会员类型表

            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载会员类型表中...");
            DownLoadDataTable<t_vip_info>("t_vip_info");

            #endregion
            #region 下载操作原因表 DONE
            // This step has no cancellation check of its own, so it runs even when a cancel was
            // requested during the previous table.
            ReadProgressBarText("下载操作原因类型表中...");
            // t_bi_reason_type
            DownLoadDataTable<t_bi_reason_type>("t_bi_reason_type");

            #endregion

            #region 活动系统

            #region 下载活动

            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载活动主表中...");
            DownLoadDataTable<t_mp_pt_master>("t_mp_pt_master", true);

            #endregion

            #region 下载每一条活动具体规则

            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载活动规则表中...");
            DownLoadDataTable<t_mp_pt_rule>("t_mp_pt_rule", true);

            #endregion

            #region 下载活动门店关系

            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载活动门店关系表中...");
            DownLoadDataTable<t_mp_store>("t_mp_store", true);

            #endregion

            #region 下载不受日期控制的表

            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载不受日期控制的表中...");
            DownLoadDataTable<t_mp_pt_nodate>("t_mp_pt_nodate", true);

            #endregion

            #region 下载活动时间段表

            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载活动时间段表中...");
            DownLoadDataTable<t_mp_pt_time>("t_mp_pt_time", true);

            #endregion

            #region 下载类型或商品的关系

            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载类型或商品的关系表中...");
            DownLoadDataTable<t_mp_pt_product_or_type>("t_mp_pt_product_or_type", true);

            #endregion

            //t_mp_pt_useage(已经不使用)
            #endregion

            #region 下载打印样式 DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载打印样式中...");

            //打印模版主档 t_print_model
            DownLoadDataTable<t_print_model>("t_print_model");

            #endregion

            #region 下载打印模版明细档
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载打印模板明细档中...");
            //打印模版明细档 t_print_detail
            DownLoadDataTable<t_print_detail>("t_print_detail");

            #endregion

            #region 下载门店厨房打印设置 DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载门店厨房打印设置中...");
            // 7门店厨房打印设置	t_kitchen_set
            DownLoadDataTable<t_kitchen_set>("t_kitchen_set");

            #endregion

            #region 下载云打印机列表
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载云打印机列表中...");
            // 5云打印机列表 t_cloudprinter_set
            DownLoadDataTable<t_cloudprinter_set>("t_cloudprinter_set");
            #endregion

            #region 下载门店菜谱信息关系表 DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载门店菜谱信息中...");
            DownLoadDataTable<t_mp_store_type>("t_mp_store_type");

            #endregion

            #region 下载档口设置下单厨打 DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载档口设置下单厨打中...");
            //25门店的厨房组基础资料	t_kitchen_set_dish
            DownLoadDataTable<t_kitchen_set_dish>("t_kitchen_set_dish");
            #endregion

            #region 下载厨打预警打印信息 DONE
            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载厨打预警打印信息中...");
            //29厨打预警打印表 t_product_warn
            DownLoadDataTable<t_product_warn>("t_product_warn", true);

            #endregion

            #region 下载Minip设置
            // This block runs only when the mall order flag is "1" and the store's miniverflag is
            // 2. It uploads local table-clear records, applies remote ones and pulls mini-program
            // orders.
            if (CommBusiness.GetMachGetMallOrderFlag() == "1" && CommBusiness.systemParam.StoreInfo.miniverflag == 2)
            {
                if (_initWorker.CancellationPending)
                {
                    return;
                }
                //需上传的内容
                //t_sale_cook_tmp,t_sale_detail_tmp,t_sale_master_tmp
                //备注：小程序桌台释放时清空的单据尚未上传需要变为删除状态并一次性上传后端
                ReadProgressBarText("单据数据上传中...");
                // Local clear records from the last three days are selected and sent in one batch
                // before the remote clear list is downloaded.
                var stimeClear = DateTime.Now.AddDays(-3);

                List<t_sale_table_clear> needupinfoClear = ibllSmt.QueryLocalSaleTableClearList(stimeClear);
                if (needupinfoClear != null && needupinfoClear.Count > 0)
                {
                    ibllsrvSmt.upLoadClearTableBatch(needupinfoClear);
                }

                // DownLoadDataTableClear always returns a list, never null, so Count can be read
                // without a null check.
                List<t_sale_table_clear> updatelist = DownLoadDataTableClear<t_sale_table_clear>("t_sale_table_clear", true);
                if (updatelist.Count > 0)
                {
                    // Sale ids are joined with commas and split again, so an id that itself holds
                    // commas becomes several keys. For example, ids "A" and "B,C" give the keys A,
                    // B and C.
                    var strsalekeys = string.Join(",", updatelist.Select(s => s.saleid)).Split(',');
                    ibllSmt.TableClearByMsg(strsalekeys);
                    Log4NetService.NotesToFile(string.Format("收到同步清空桌台 {0} 小程序单据标记已同步", string.Join(",", strsalekeys)));
                }

                //判断是否有需要上报的单据
                IList<t_sale_master_tmpDto> salekeylist = ibllSmt.QueryNotUpFlagList();
                //推送新下单的单据
                if (_initWorker.CancellationPending)
                {
                    return;
                }
                ReadProgressBarText("订单数据上传中...");
                // Downloaded masters whose saleid matches a local record not yet uploaded are
                // dropped, so local unsent edits are not overwritten. The rest are marked upflag 1
                // before being written.
                List<t_sale_master_tmp> curlist1 = DownLoadDataTableClear<t_sale_master_tmp>("t_sale_master_tmp", true);
                if (curlist1 != null && curlist1.Count() > 0)
                {
                    //已同步过的不处理
                    curlist1 = curlist1.Where(a => !salekeylist.Any(t => t.saleid == a.saleid)).ToList();
                    curlist1.ForEach(c => c.upflag = 1);
                    ReplaceTableInfoBatch<t_sale_master_tmp>("t_sale_master_tmp", curlist1);
                }

                if (_initWorker.CancellationPending)
                {
                    return;
                }
                ReadProgressBarText("明细上传中...");
                // Details and cook rows are filtered against the same not-uploaded sale ids.
                // Unlike masters, their upflag is left as downloaded.
                List<t_sale_detail_tmp> curlist2 = DownLoadDataTableClear<t_sale_detail_tmp>("t_sale_detail_tmp", true);
                if (curlist2 != null && curlist2.Count() > 0)
                {
                    //已同步过的不处理
                    curlist2 = curlist2.Where(a => !salekeylist.Any(t => t.saleid == a.saleid)).ToList();
                    ReplaceTableInfoBatch<t_sale_detail_tmp>("t_sale_detail_tmp", curlist2);
                }

                if (_initWorker.CancellationPending)
                {
                    return;
                }
                ReadProgressBarText("做法上传中...");
                List<t_sale_cook_tmp> curlist3 = DownLoadDataTableClear<t_sale_cook_tmp>("t_sale_cook_tmp", true);
                if (curlist3 != null && curlist3.Count() > 0)
                {
                    //已同步过的不处理
                    curlist3 = curlist3.Where(a => !salekeylist.Any(t => t.saleid == a.saleid)).ToList();
                    ReplaceTableInfoBatch<t_sale_cook_tmp>("t_sale_cook_tmp", curlist3);
                }
                // The sync time is updated here only in the non-login path and only when the
                // mini-program block ran.
                if (!isNotLoginLoading)
                {
                    HostCommBusiness.UpdateSyncTime();
                }
            }
            #endregion
            #region 添加本机门店标识符项

            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("取本机门店标识符项中...");
            DownLoadDataTable<sys_machine>("sys_machine", true);
            #endregion

            #region 强制提醒

            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载强制提醒信息中...");
            DownLoadDataTable<t_must_master>("t_must_master", true);

            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载强制提醒菜品中...");
            DownLoadDataTable<t_must_product>("t_must_product", true);

            if (_initWorker.CancellationPending)
            {
                return;
            }
            ReadProgressBarText("下载强制提醒区域中...");
            DownLoadDataTable<t_must_tablearea>("t_must_tablearea", true);

            #endregion

            // Setting NowValue to the maximum shows full progress even when fewer steps than
            // MaxValue ran.
            NowValue = MaxValue;

            if (isNotLoginLoading && ClearDataBusiness.GetClearFlag())
            {
                // The server notify reset is started on the thread pool and not awaited, so
                // DownData and the completion handler go on without it.
                Task.Factory.StartNew(() =>
                {
                    ClearDataBusiness.ResetServerMachNofity();
                });
            }

            CommBusiness.RefreshExternalIPAddress();
            ClientSynBusiness.UpdateRegistByInfo();
            // Saves the time captured at the start of DownData, not the finish time, so rows
            // changed on the server during this run fall after the saved point.
            ibllysparam.UpdateParameter(new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID, Constants.LAST_REQUEST_TIME, lasttime.ToString("yyyy-MM-dd HH:mm:ss"), Constants.SYS_PARAMETER));
        }

        #region Method

        /// <summary>
        /// Shared by both download helpers, each setting it first and then passing it to
        /// CheckTableDown. True makes DownLoadDataTable replace rows page by page; false makes it
        /// collect pages for one batch update.
        /// </summary>
        private bool _bNow;

        /// <summary>
        /// The state argument is not read; the method only starts the worker when it is idle.
        /// </summary>
        private void UploadHttp(object state)
        {
            if (!_initWorker.IsBusy)
            {
                _initWorker.RunWorkerAsync(); //运行背景作业 
            }
        }

        /// <summary>
        /// Each call moves progress by one step before building the text. Example with MaxValue 40:
        /// the first call sets NowValue 1, 1/40 rounds to 0.025, which times 100 is 2.5 and floors
        /// to 2, giving "(2%)".
        /// </summary>
        void ReadProgressBarText(string str)
        {
            NowValue += 1;
            if (NowValue > MaxValue)
            {
                NowValue = MaxValue;
            }
            Tips = "正在" + str + "(" + Math.Floor(Math.Round(NowValue / MaxValue, 3) * 100).ToString() + "%)";
        }

        /// <summary>
        /// 下载数据表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName"></param>
        /// <param name="ignoreSID">是否不限制sid</param>
        List<T> DownLoadDataTable<T>(string tableName, bool ignoreSID = false)
        {
            // Mode decision: ignoreSID always gives false. In login mode, a table flagged for
            // clearing gives false; otherwise _increment 1 gives true and other values give false.
            // Outside login mode only _increment decides.
            if (ignoreSID)
            {
                _bNow = false;
            }
            else if (isNotLoginLoading)
            {
                if (ClearDataBusiness.GetClearTableDataFlag(tableName))
                {
                    _bNow = false;
                }
                else if (_increment == 1)
                {
                    _bNow = true;
                }
                else
                {
                    _bNow = false;
                }
            }
            else
            {
                if (_increment == 1)
                {
                    _bNow = true;
                }
                else
                {
                    _bNow = false;
                }
            }

            // Pages are numbered from 1. A page of 5000 or more rows makes the loop ask for the
            // next one, so 12000 rows come as 5000, 5000 and 2000 and stop after page 3. Exactly
            // 5000 rows cost one extra request for an empty page.
            var curindex = 0;
            var isRecordExists = true;
            var isUpdataInfo = false;
            //分段下载
            List<sys_user> userAllList = new List<sys_user>(), userList = new List<sys_user>();
            List<T> lstAllInfo = new List<T>();
            List<T> lstUpdateInfo = new List<T>();
            do
            {
                curindex += 1;
                var curlist = ibllyupdateData.CheckTableDown<T>(_bNow, tableName, curindex);
                // A null page ends the download. It also clears isUpdataInfo, so in batch mode
                // rows collected from earlier pages are not batch-updated, though they are still
                // returned.
                if (curlist == null)
                {
                    isRecordExists = false;
                    isUpdataInfo = false;
                    break;
                }
                isRecordExists = curlist.Count >= 5000 ? true : false;
                lstAllInfo.AddRange(curlist);
                // In batch mode pages are only collected here and nothing is written to the
                // database until the loop ends; continue still evaluates the loop condition.
                if (!_bNow)
                {
                    isUpdataInfo = true;
                    lstUpdateInfo.AddRange(curlist);
                    if (tableName == "sys_user")
                    {
                        foreach (var item in curlist)
                        {
                            userAllList.Add(item as sys_user);
                        }
                    }
                    continue;
                }

                if (tableName == "sys_user")
                {
                    foreach (var item in curlist)
                    {
                        userList.Add(item as sys_user);
                    }
                }
                // In replace mode each page is written as soon as it arrives, so a failure on a
                // later page leaves earlier pages already stored.
                DbHelper.DbContext.From<T>().ReplaceData(tableName, "", curlist);
            } while (isRecordExists);

            // Batch mode writes all collected rows in one BatchUpdateList call scoped to the
            // current SID and SPID, and logs how many seconds it took.
            if (!_bNow && isUpdataInfo)
            {
                Stopwatch watch1 = new Stopwatch();
                watch1.Start();

                DbHelper.DbContext.From<T>().BatchUpdateList(lstUpdateInfo, CommBusiness.SID, CommBusiness.SPID);

                watch1.Stop();

                Log4NetService.NotesToFile("批量更新用时：" + watch1.Elapsed.TotalSeconds);
                //进行图片下载
                if (tableName == "sys_user" && userAllList != null && userAllList.Count > 0)
                {
                    //开启一个线程下载
                    try
                    {
                        Thread thr = new Thread(() => imgBLL.DownUserImage(userAllList));
                        thr.SetApartmentState(ApartmentState.STA);
                        thr.IsBackground = true;
                        thr.Start();
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("开启下载用户图片线程失败:" + ex.Message);
                    }
                }
            }
            else
            {
                if (tableName == "sys_user" && userList != null && userList.Count > 0)
                {
                    //开启一个线程下载
                    try
                    {
                        Thread thr = new Thread(() => imgBLL.DownUserImage(userList));
                        thr.SetApartmentState(ApartmentState.STA);
                        thr.IsBackground = true;
                        thr.Start();
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("开启下载用户图片线程失败:" + ex.Message);
                    }
                }
            }
            // Returns rows from every page received, in page order, or an empty list when the
            // first page was null.
            return lstAllInfo;
        }

        /// <summary>
        /// 下载小程序桌台清空传过来的已同步标记
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName"></param>
        /// <param name="ignoreSID">是否不限制sid</param>
        /// <returns></returns>
        List<T> DownLoadDataTableClear<T>(string tableName, bool ignoreSID = false)
        {
            if (ignoreSID)
            {
                _bNow = false;
            }
            else if (_increment == 1)
            {
                _bNow = true;
            }
            else
            {
                _bNow = false;
            }

            var curindex = 0;
            var isRecordExists = true;
            //分段下载
            List<T> lstAllInfo = new List<T>();
            do
            {
                curindex += 1;
                var curlist = ibllyupdateData.CheckTableDown<T>(_bNow, tableName, curindex);
                if (curlist == null)
                {
                    isRecordExists = false;
                    break;
                }
                // Same paging rule as DownLoadDataTable: only a page of at least 5000 rows asks
                // for the next page number.
                isRecordExists = curlist.Count >= 5000 ? true : false;
                lstAllInfo.AddRange(curlist);
                
            } while (isRecordExists);
            return lstAllInfo;
        }

        /// <summary>
        /// Skips empty or null lists so no database call is made when filtering removed every
        /// downloaded row.
        /// </summary>
        void ReplaceTableInfoBatch<T>(string tableName, List<T> curlist)
        {
            if (curlist == null || curlist.Count <= 0)
            {
                return;
            }
            DbHelper.DbContext.From<T>().ReplaceData<T>(tableName, "", curlist);
        }

        #endregion

    }
}
