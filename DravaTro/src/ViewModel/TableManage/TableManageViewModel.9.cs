/*
 * Drives the table-management screen of the point-of-sale client. It pages table areas and tables
 * loaded from the host, keeps the selected table and its order details loaded, and runs table
 * operations: open, order, union order, lock, cancel, clear, combine, big table, change, reprint
 * and settle. Most operations follow the same pattern: check menu permission, deep-clone
 * CurrentTable, check the lock state, open a dialog or the order page, then call
 * RefreshCurrentPage so the grid reloads from the host. A background worker polls the host sync
 * time once a second, refreshing the grid when it changes and marking the host offline after
 * repeated null replies. A one-second dispatcher timer drives wait-clear cleanup, reservation
 * reminders and periodic uploads. CurrentTable, DetailList and BindTableList are shared between
 * the UI thread and background tasks, and several of their updates are pushed through
 * Application.Current.Dispatcher.
 */
using DravaTro.View.PosManage;
using DravaTro.View.TableManage;
using DravaTro.ViewModel.PayManage;
using DravaTro.ViewModel.PosManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Models.BaseModels;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Models.PrintModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace DravaTro.ViewModel.TableManage
{
    public class TableManageViewModel : BaseViewModel
    {
        /// <summary>
        /// Order page view, created on first use by TableOrderFinal or ActionTableUnionOrder and
        /// reused afterwards; Init is called on it with the cloned table before every ShowPage.
        /// </summary>
        public View.PosManage.TablePosManageView tablePosManageView;

        #region 变量
        /// <summary>
        /// 桌台业务逻辑对象
        /// </summary>
        ITableBusiness iTableBLL = new TableBusiness();
        /// <summary>
        /// Business objects created once per view model instance and used both on the UI thread and
        /// from the Task.Run and BackgroundWorker code below.
        /// </summary>
        IApiTableBusiness iApiTBLL = new ApiTableBusiness();
        ISaleMasterTmpBusiness iSaleMasterBLL = new SaleMasterTmpBusiness();
        ISaleDetailBusiness iSaleDetailBLL = new SaleDetailBusiness();
        IApiSaleMasterTmpBusiness iApiSMBLL = new ApiSaleMasterTmpBusiness();
        IApiSaleDetailTmpBusiness iApiSDBLL = new ApiSaleDetailTmpBusiness();
        IPrnModelBusiness iPrnBLL = new PrnModelBusiness();
        IApiPrintBusiness iApiPBLL = new ApiPrintBusiness();
        IOrderLogBusiness iOrderLogBLL = new OrderLogBusiness();
        ICashBoxBusiness iCashBLL = new CashBoxBusiness();
        /// <summary>
        /// iHttmBLL handles most table state changes on this screen: the paged table query, the
        /// sync-time poll, lock, union lock, open, cancel, clear, to-be-cleared and to-be-prepaid
        /// marking.
        /// </summary>
        IHostTableMasterTmpBusiness iHttmBLL = new HostTableMasterTmpBusiness();
        IHostTableDetailTmpBusiness iHtdBLL = new HostTableDetailTmpBusiness();
        /// <summary>
        /// Source of the reservation list that RefreshResevre stores in CommBusiness.resevreList.
        /// </summary>
        IApiResevreBusiness iResevreApiBLL = new ApiResevreBusiness();

        /// <summary>
        /// 当前桌台区域页面
        /// </summary>
        private int m_PageCurrentAreaNumber = 1;

        /// <summary>
        /// 桌台区域总数
        /// </summary>
        private int m_pTotalAreaNumber;

        /// <summary>
        /// 每页桌台类型显示的数量
        /// </summary>
        private int m_PageTableTypeSize = 6;
        /// <summary>
        /// Full area list with the "全部" entry inserted at index 0 by RefreshTableAreaList;
        /// BindTableAreaList holds only the slice for the current area page.
        /// </summary>
        public List<t_table_areaDto> TableAreaList = new List<t_table_areaDto>();

        /// <summary>
        /// 桌台区域列表List
        /// </summary>
        private ObservableCollection<t_table_areaDto> m_BindTableAreaList = new ObservableCollection<t_table_areaDto>();

        /// <summary>
        /// 上次选中的桌台区域
        /// </summary>
        private t_table_areaDto m_CurrentTableArea;

        /// <summary>
        /// 当前选中的桌台区域
        /// </summary>
        private t_table_areaDto m_CurrentTableAreaValue;

        /// <summary>
        /// 桌位类型每条记录的宽度
        /// </summary>
        private double m_TableTypeItemWidth;

        /// <summary>
        /// 当前桌台页面
        /// </summary>
        private int m_PageCurrentNumber = 1;

        /// <summary>
        /// 桌台总页数
        /// </summary>
        private int m_PageTotalNumber;

        /// <summary>
        /// 每页桌台显示的数量
        /// </summary>
        private int m_PageTableSize = 16;

        /// <summary>
        /// 桌台列表List
        /// </summary>
        private ObservableCollection<tableMasterTmpDto> m_BindTableList = new ObservableCollection<tableMasterTmpDto>();

        /// <summary>
        /// 上次操作的桌台
        /// </summary>
        private tableMasterTmpDto m_CurrentTable;

        /// <summary>
        /// 当前选中的桌台
        /// </summary>
        private tableMasterTmpDto m_CurrentTableValue;

        /// <summary>
        /// 桌台总个数
        /// </summary>
        private int m_TableCount = 50;

        /// <summary>
        /// 菜品列表List
        /// </summary>
        private ObservableCollection<t_sale_detail_tmpDto> m_DetailList = new ObservableCollection<t_sale_detail_tmpDto>();

        /// <summary>
        /// 搜索条件
        /// </summary>
        private string m_InputCode;

        /// <summary>
        /// 桌台清理按钮权限控制
        /// </summary>
        private Visibility m_TableClearVisibility = Visibility.Collapsed;
        /// <summary>
        /// Last wait-clear task started by DelTablesForWaitClear; it is read and replaced only
        /// inside the lock on m_DelTableWaitClearLock, so a new cleanup starts only after the
        /// previous one has finished.
        /// </summary>
        private Task deltableWaitClearTask;
        private readonly object m_DelTableWaitClearLock = new object();
        /// <summary>
        /// Last upload task; CheckUploadTableTmpData waits on it before starting the next, so
        /// uploads do not overlap.
        /// </summary>
        private Task upTabletmpDataTsak;
        /// <summary>
        /// Counts one-second ticks while online in the non-mall-order mode; it is reset to 0 each
        /// time it reaches 5.
        /// </summary>
        private int m_UploadTickCount;
        /// <summary>
        /// Consecutive null sync-time replies counted by the host poller; reset to 0 by any
        /// non-null reply.
        /// </summary>
        private int m_HostMachineLoseStatusCount;
        private bool m_HostMachineStatus;

        /// <summary>
        /// Fires once a second for the whole life of the view model, whether or not the page is
        /// visible.
        /// </summary>
        private DispatcherTimer m_DispatcherTimer = new DispatcherTimer();
        /// <summary>
        /// Started only on the main machine, with a two-minute interval, to reload reservations.
        /// </summary>
        private DispatcherTimer m_DispatcherHostTimer = new DispatcherTimer();

        /// <summary>
        /// 桌台区域汇总业务信息
        /// </summary>
        private tableStatusCountDto m_TableStatusCountDto = new tableStatusCountDto();
        /// <summary>
        /// Holds the number of area pages computed in RefreshTableAreaList; TableTypePageDown uses
        /// it as the upper bound.
        /// </summary>
        private int m_pPageCurrentAreaNumber;

        /// <summary>
        /// 临时结算按钮权限控制
        /// </summary>
        private Visibility m_TempPayVisibility = Visibility.Collapsed;

        /// <summary>
        /// 转台标志
        /// </summary>
        public bool goTablePosFlag = false;

        /// <summary>
        /// 结算提交flag
        /// </summary>
        private bool m_SettleSumbmitFlag = false;

        /// <summary>
        /// 结算金额统计信息
        /// </summary>
        private SettleAmtDto m_SettleAmtInfo;
        /// <summary>
        /// Re-entrancy guard shared by ActionTempPay, ActionPay and ActionUnionPay, so a second pay
        /// request made while a settle dialog is running is ignored.
        /// </summary>
        private bool doUploadFlag = false;
        /// <summary>
        /// Starts at default(Visibility), which is Visible, until HostMachineStatus is first
        /// assigned by the poller.
        /// </summary>
        public Visibility m_HostMachineStatusVisibility;
        /// <summary>
        /// Last host sync time the poller acted on. It starts at default(DateTime), so the first
        /// non-null reply normally counts as a change and triggers a refresh.
        /// </summary>
        private DateTime m_HoseDataTime;

        private BackgroundWorker bwHostWork = null;
        /// <summary>
        /// Status filter passed as-is to GetTableInfoList; TableStatusFilter replaces the initial
        /// 99 with the command parameter.
        /// </summary>
        private int m_SelectedTableStatus = 99;
        private bool m_ShowKbPopup = false;

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public TableManageViewModel()
        {
            // The tick handler is attached and started before any data loads. It checks
            // BindTableList for null and iterates whatever list is bound at the time.
            m_DispatcherTimer.Tick += DispatcherTimer_Tick;
            m_DispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            m_DispatcherTimer.Start();

            // Area page size must be known before RefreshTableAreaList slices the areas, and table
            // page size before ActionSelectedTableArea runs the first table query, so these calls
            // come first.
            InitTableTypePageSize();
            InitTablePageSize();
            RefreshTableAreaList();
            // RefreshTableAreaList always inserts the "全部" entry, so the first area is selected
            // and its tables are loaded here.
            if (TableAreaList.Count > 0)
            {
                CurrentTableArea = TableAreaList[0];
                ActionSelectedTableArea();
            }
            // "1" enables the to-be-cleared workflow: the clear button is shown, and GoHome later
            // marks settled tables for clearing instead of clearing them at once.
            if (BaseBusiness.CommBusiness.tableParam.TableWaitClearStatus == "1")
            {
                TableClearVisibility = Visibility.Visible;
            }

            // 刷新切换桌台
            MsgBusiness.UpdateTableAction = null;
            // Each MsgBusiness action is set to null before += so that any handler attached
            // earlier, including one from a previous instance, is dropped and only this instance's
            // method runs.
            MsgBusiness.UpdateTableAction += SanRefreshCurrentPage;
            // 补打简易小票
            MsgBusiness.PrintTicketAction = null;
            MsgBusiness.PrintTicketAction += printallticketinfo;
            // 替换桌台数据
            MsgBusiness.ReplaceTableTmpAction = null;
            MsgBusiness.ReplaceTableTmpAction += FuncReplaceTableTmp;
            // 清理桌台
            MsgBusiness.ClearTableTmpAction = null;
            MsgBusiness.ClearTableTmpAction += FuncClearTableTmp;
            // TableStopPay "1" shows the temporary-settle button; the same flag makes
            // RefreshDetailInfo hide deferred dishes on tables in TempPay status.
            if (BaseBusiness.CommBusiness.tableParam.TableStopPay == "1")
            {
                TempPayVisibility = Visibility.Visible;
            }
            // Started once here; its DoWork loop polls the host once a second on a thread-pool
            // thread.
            bwHostWork = new BackgroundWorker();
            bwHostWork.DoWork += new DoWorkEventHandler(bwHostWork_DoWork);
            bwHostWork.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwHostWork_RunWorkerCompleted);
            if (!bwHostWork.IsBusy)
            {
                bwHostWork.RunWorkerAsync();
            }
            // Only the main machine reloads reservations every two minutes. Other machines load
            // them here at startup and whenever a QueryResevreMsg message arrives.
            if (HostCommBusiness.MainMachFlag())
            {
                m_DispatcherHostTimer.Tick += M_DispatcherHostTimer_Tick;
                m_DispatcherHostTimer.Interval = new TimeSpan(0, 2, 0);
                m_DispatcherHostTimer.Start();
            }
            RefreshResevre();
            //预定桌台查询消息
            Messenger.Default.Register<string>(this, Constants.QueryResevreMsg, RefreshResevreAll);
        }

        /// <summary>
        /// The message payload is ignored; any QueryResevreMsg simply triggers a reservation
        /// reload.
        /// </summary>
        private void RefreshResevreAll(string _obj)
        {
            RefreshResevre();
        }

        /// <summary>
        /// Requests cancellation on the worker once DoWork has returned.
        /// </summary>
        private void bwHostWork_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker)sender).CancelAsync();
        }

        /// <summary>
        /// Polls the host sync time in a loop with a one-second sleep. A new non-null time reloads
        /// the visible page and marks the host online. Null replies increase
        /// HostMachineLoseStatusCount, and the online state is broadcast through Messenger on every
        /// pass.
        /// </summary>
        private void bwHostWork_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                var tt = iHttmBLL.GetSyncDateTime();
                // tt is nullable. The lifted != is true when the value differs from the stored
                // one, and the tt != null test keeps a failed read from being taken as a change.
                // For example, stored 10:00:00 and reply 10:00:05 refresh the page, while a second
                // 10:00:05 reply does nothing.
                if (m_HoseDataTime != tt && tt != null)
                {
                    m_HoseDataTime = tt.Value;
                    RefreshCurrentPage();
                    HostMachineLoseStatusCount = 0;
                    HostMachineStatus = true;
                    CommBusiness.systemParam.IsHostOnline = true;
                }

                // 连续3次失败认为服务器离线,3次是为了防止偶发性故障
                if (tt == null)
                {
                    HostMachineLoseStatusCount++;
                }
                else
                {
                    HostMachineLoseStatusCount = 0;
                }
                // The counter must exceed 3, so the grid is emptied on the fourth consecutive null
                // reply, about four seconds of failures, and again on every further null. A single
                // good reply resets the counter above, but only a changed time sets the status
                // back to online.
                if (HostMachineLoseStatusCount > 3)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        BindTableList.Clear();
                    });
                    HostMachineStatus = false;
                    CommBusiness.systemParam.IsHostOnline = false;
                }
                // Sent every second, whether or not the status changed, to the GetHostStatusMsg
                // subscribers.
                Messenger.Default.Send(HostMachineStatus, Constants.GetHostStatusMsg);
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Attached to MsgBusiness.PrintTicketAction in the constructor; null lists are dropped
        /// before the list is handed on.
        /// </summary>
        public void printallticketinfo(List<ReceivePrintInfoDto> printinfo)
        {
            if (printinfo == null)
            {
                return;
            }
            ReceprintKitchenTicketInfo(printinfo);
        }

        /// <summary>
        /// 根据语音打印小票
        /// </summary>
        /// <param name="list"></param>
        private void ReceprintKitchenTicketInfo(List<ReceivePrintInfoDto> list)
        {
        }

        /// <summary>
        /// 桌台页面定时刷新事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Assigning billdate to itself leaves the value unchanged. Its only effect is whatever
            // the billdate member's setter does, run once per second for every bound table.
            if (BindTableList != null)
            {
                foreach (var item in BindTableList)
                {
                    item.tmp.billdate = item.tmp.billdate;
                }
            }
            // Wait-clear cleanup runs in the background only when the to-be-cleared workflow is on
            // and the mall-order flag is "1"; DelTablesForWaitClear serialises the calls queued
            // from successive ticks.
            if (BaseBusiness.CommBusiness.tableParam.TableWaitClearStatus == "1"
                && CommBusiness.GetMachGetMallOrderFlag() == "1")
            {
                Task.Run(() =>
                {
                    DelTablesForWaitClear();
                });
            }
            // Runs on the UI thread every tick against the current page of tables.
            CheckTableResevreUp();
            // Uploads happen only with mall-order flag "0" while online. Ticks 1 to 4 only count,
            // and tick 5 resets the counter and queues CheckUploadTableTmpData, so uploads run
            // about every five seconds. Offline ticks leave the counter where it is.
            if (CommBusiness.GetMachGetMallOrderFlag() == "0" && CommBusiness.systemParam.IsOnline)
            {
                m_UploadTickCount++;
                if (m_UploadTickCount >= 5)
                {
                    m_UploadTickCount = 0;
                    Task.Run(() =>
                    {
                        CheckUploadTableTmpData();
                    });
                }
            }
        }

        /// <summary>
        /// Main-machine reservation reload, every two minutes.
        /// </summary>
        private void M_DispatcherHostTimer_Tick(object sender, EventArgs e)
        {
            RefreshResevre();
        }

        /// <summary>
        /// 刷新预定桌台数据
        /// </summary>
        private void RefreshResevre()
        {
            // Runs on a background task. The shared list is replaced only on success. The as cast
            // yields null when Data is another type, and CheckTableResevreUp then leaves every
            // table unchanged.
            Task.Factory.StartNew(() =>
            {
                var rt = iResevreApiBLL.GetReserveList();
                if (rt.Success)
                {
                    BaseBusiness.CommBusiness.resevreList = rt.Data as ObservableCollection<ResevreModelDto>;
                }
            });
        }

        /// <summary>
        /// Moves each table's resevrestatus between 0 and 1 from the shared reservation list;
        /// tables holding any other value are left alone.
        /// </summary>
        private void CheckTableResevreUp()
        {
            foreach (var item in BindTableList)
            {
                if (CommBusiness.resevreList != null)
                {
                    // A table needs a reminder when any reservation has status 0, its remindtime
                    // is already past, and its reservetable entries include this tableid. For
                    // example, a reservation for this table reminding at 18:00 with status 0 turns
                    // the flag to 1 from 18:00:01, and back to 0 once that reservation leaves the
                    // list or changes status.
                    if (CommBusiness.resevreList.Any(i => i.status == 0 && DateTime.Compare(DateTime.Now, i.remindtime) > 0 && i.reservetable.Any(j => j.tableid == item.tableid)))
                    {
                        if (item.tmp.resevrestatus == 0)
                        {
                            //提醒预定客人
                            item.tmp.resevrestatus = 1;
                        }
                    }
                    else
                    {
                        if (item.tmp.resevrestatus == 1)
                        {
                            item.tmp.resevrestatus = 0;
                        }
                    }
                }
            }
        }
        #endregion

        #region 初始化数据信息
        /// <summary>
        /// 初始化桌台区域显示信息
        /// </summary>
        public void InitTableTypePageSize()
        {
            // The area strip width is the main window width minus fixed margins, and each area
            // button takes 112 units. With MainWidth 1920 the width is 1922 − 700 = 1222, and
            // (int)(1222 / 112) = 10 buttons per page.
            double tableTypeListWidth = CommViewModel.MainWidth - 60 - 426 - 102 - 50 - 50 - 10;
            int x4 = (int)(tableTypeListWidth / 112);
            // Spreads the leftover width across the buttons after 4 units per button: (1222 − 40)
            // / 10 = 118.2 each in the example above. A narrow window giving x4 = 0 divides by
            // zero here.
            TableTypeItemWidth = (tableTypeListWidth - (x4 * 4)) / x4;
            m_PageTableTypeSize = x4;
        }

        /// <summary>
        /// 刷新桌台区域List
        /// </summary>
        public void RefreshTableAreaList()
        {
            // Reloads areas from the local business layer, prepends the "全部" entry with id 0,
            // which RefreshCurrentPage treats as no area filter, and shows page 1.
            TableAreaList = iTableBLL.QueryTableAreaList();
            TableAreaList.Insert(0, new t_table_areaDto() { id = 0, name = "全部" });
            m_pTotalAreaNumber = TableAreaList.Count;
            // Ceiling division: 13 areas with 10 per page gives 13 / 10 = 1, plus 1 for the
            // remainder 3, so 2 pages; 20 areas give exactly 2.
            m_pPageCurrentAreaNumber = m_pTotalAreaNumber / m_PageTableTypeSize + (m_pTotalAreaNumber % m_PageTableTypeSize > 0 ? 1 : 0);
            UpdateTableAreaTypePageSize(1);
        }

        /// <summary>
        /// Replaces BindTableAreaList with page _currentPage and keeps the selected area when it
        /// appears on that page. It compares by areaid, because the page slice may contain
        /// different object instances from the ones previously selected.
        /// </summary>
        private void UpdateTableAreaTypePageSize(int _currentPage)
        {
            // Remembers the selection before BindTableAreaList is replaced, because replacing the
            // bound list can change or clear the selected tab.
            if (CurrentTableArea != null)
            {
                m_CurrentTableArea = CurrentTableArea;
            }
            BindTableAreaList = TableAreaList.Skip((_currentPage - 1) * m_PageTableTypeSize).Take(m_PageTableTypeSize).ToObservableCollection();
            m_PageCurrentAreaNumber = _currentPage;
            if (m_CurrentTableArea != null)
            {
                // If the selected area is not on the new page, CurrentTableArea keeps its old
                // value, so the table list still shows that area.
                var d = BindTableAreaList.FirstOrDefault(a => a.areaid == m_CurrentTableArea.areaid);
                if (d != null)
                {
                    CurrentTableArea = d;
                }
            }
        }

        /// <summary>
        /// Runs off the UI thread. The page stays within 1 and m_pPageCurrentAreaNumber; on the
        /// last page the call does nothing.
        /// </summary>
        private void TableTypePageDown()
        {
            Task.Run(() =>
            {
                if (m_PageCurrentAreaNumber > 0 && m_PageCurrentAreaNumber < m_pPageCurrentAreaNumber)
                {
                    var currentpageNumber = m_PageCurrentAreaNumber + 1;
                    UpdateTableAreaTypePageSize(currentpageNumber);
                }
            }
            );
        }

        private void TableTypePageUp()
        {
            Task.Run(() =>
            {
                // Page 1 is the lower bound; nothing happens there.
                if (m_PageCurrentAreaNumber > 1)
                {
                    var currentpageNumber = m_PageCurrentAreaNumber - 1;
                    UpdateTableAreaTypePageSize(currentpageNumber);
                }
            }
            );
        }

        /// <summary>
        /// 区域切换刷新桌台列表
        /// </summary>
        public void ActionSelectedTableArea()
        {
            // Loads page 1 of the new area, then records the area so a later area-page change can
            // reselect it.
            RefreshTableList();
            m_CurrentTableArea = CurrentTableArea;
        }

        /// <summary>
        /// 初始化桌台显示信息
        /// </summary>
        public void InitTablePageSize()
        {
            // TableShowClo sets the number of rows (it divides the height) and TableShowCell the
            // number of columns (it divides the width). A missing or unparsable value stays 0.
            int tableShowClo = 0;
            if (!string.IsNullOrWhiteSpace(CommBusiness.tableParam.TableShowClo))
            {
                int.TryParse(CommBusiness.tableParam.TableShowClo, out tableShowClo);
            }
            int tableShowCell = 0;
            if (!string.IsNullOrWhiteSpace(CommBusiness.tableParam.TableShowCell))
            {
                int.TryParse(CommBusiness.tableParam.TableShowCell, out tableShowCell);
            }
            var screenwidth = SystemParameters.PrimaryScreenWidth;
            var screenheight = SystemParameters.PrimaryScreenHeight;
            double tableListWidth = screenwidth - 60 - 426 - 102;
            double tableListHeight = screenheight - 47 - 55 - 50 - 70;
            // If either stored value is 0, both are recomputed from the primary screen and saved
            // as parameters. On 1920×1080 the list area is 1332 × 858, giving (int)(858 / 125) = 6
            // rows and (int)(1332 / 153) = 8 columns, so the saved values are "6" and "8".
            if (tableShowCell == 0 || tableShowClo == 0)
            {
                tableShowClo = (int)(tableListHeight / 125);
                tableShowCell = (int)(tableListWidth / 153);
                CommBusiness.tableParam.TableShowClo = tableShowClo.ToString();
                CommBusiness.tableParam.TableShowCell = tableShowCell.ToString();
                List<t_bi_parameter> list = new List<t_bi_parameter>();
                list.Add(new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID, Constants.TableShowClo, tableShowClo.ToString(), 9.ToString()));
                list.Add(new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID, Constants.TableShowCell, tableShowCell.ToString(), 9.ToString()));
                ParameterManager.paramBusiness.UpdateParameter(list);
                // Cell size after 8 units of spacing per item plus a fixed margin: (1332 − 64 −
                // 10) / 8 = 157.25 wide and (858 − 48 − 20) / 6 ≈ 131.7 high in the example above.
                XamlBindingHelper.TableListItemWidth = (tableListWidth - (tableShowCell * 8) - 10) / tableShowCell;
                XamlBindingHelper.TableListItemHeight = (tableListHeight - (tableShowClo * 8) - 20) / tableShowClo;
            }
            else
            {
                XamlBindingHelper.TableListItemWidth = (tableListWidth - (tableShowCell * 8) - 10) / tableShowCell;
                XamlBindingHelper.TableListItemHeight = (tableListHeight - (tableShowClo * 8) - 20) / tableShowClo;
            }
            // One grid page holds rows × columns tables, for example 6 × 8 = 48, which is the page
            // size sent to GetTableInfoList.
            m_PageTableSize = tableShowClo * tableShowCell;
        }

        /// <summary>
        /// 刷新桌台列表
        /// </summary>
        public void RefreshTableList()
        {
            // Any change of area, search text or status filter goes back to page 1, so totals and
            // page count are re-read by RefreshCurrentPage.
            UpdateTableTypePageSize(1);
            RefreshTableStatusCount();
        }

        private void UpdateTableTypePageSize(int _currentPage)
        {
            m_PageCurrentNumber = _currentPage;
            RefreshCurrentPage();
        }

        private void RefreshTableStatusCount()
        {
        }

        /// <summary>
        /// 刷新当前页面所有数据
        /// </summary>
        public void SanRefreshCurrentPage()
        {
            // Clears the settle summary first, which also pushes a refresh to the secondary
            // screen, then reloads the page.
            SettleAmtInfo = null;
            RefreshCurrentPage();
        }

        /// <summary>
        /// 刷新当前页面所有数据
        /// </summary>
        public void RefreshCurrentPage()
        {
            // The area id is read on the calling thread before the task starts. The "全部" entry (id
            // 0) or no selection sends an empty area id.
            var areaid = "";
            if (CurrentTableArea != null && CurrentTableArea.id != 0)
            {
                areaid = CurrentTableArea.areaid;
            }
            Task.Run(() =>
            {
                // The query uses the current search text, page size, page number and status
                // filter; unsuccessful or empty results leave the grid unchanged.
                var rt = iHttmBLL.GetTableInfoList(areaid, InputCode, m_PageTableSize, m_PageCurrentNumber, SelectedTableStatus);
                if (!rt.Success)
                {
                    return;
                }
                if (rt.Data == null)
                {
                    return;
                }
                var stuM = rt.Data as MasterTableListDto;
                // Only a page-1 query updates TableCount and m_PageTotalNumber, so later pages
                // reuse the totals read when paging started.
                if (m_PageCurrentNumber == 1)
                {
                    TableCount = 0;
                    TableCount = stuM.total;
                    m_PageTotalNumber = 0;
                    m_PageTotalNumber = stuM.pages;
                }
                // The bound collection is replaced on the UI thread; Invoke blocks this task until
                // that is done, so the code after it sees the new list.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    BindTableList.Clear();
                    BindTableList = stuM.tableMasterTmpList;
                    foreach (var item in BindTableList)
                    {
                        if (item.tmp != null)
                        {
                            // Self-assignment that runs the tablestatus setter for each table that
                            // has a tmp record.
                            item.tmp.tablestatus = item.tmp.tablestatus;
                        }
                    }
                });

                // The status summary comes from the same reply; CalcStatus0Count is given the
                // total table count read on page 1.
                TableStatusCountDto = stuM.tableStatusCountDto;
                TableStatusCountDto.CalcStatus0Count(TableCount);
                //刷新当前选中的桌台数据
                if (m_CurrentTable != null)
                {
                    // Reselects the previously chosen table by newtableid in the new list and
                    // reloads its details asynchronously, so the details panel follows host
                    // changes.
                    var d = BindTableList.FirstOrDefault(c => c.newtableid == m_CurrentTable.newtableid);
                    if (d != null)
                    {
                        CurrentTable = d;
                        RefreshDetailInfo(true);
                    }
                }
            });
        }
        #endregion

        #region 桌台操作
        /// <summary>
        /// 上一页
        /// </summary>
        private void TablePageUp()
        {
            // m_PageCurrentNumber stays at 1 or above.
            if (m_PageCurrentNumber > 1)
            {
                UpdateTableTypePageSize(m_PageCurrentNumber - 1);
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        private void TablePageDown()
        {
            // Moves forward only while below the page count read from the last page-1 query.
            if (m_PageCurrentNumber > 0 && m_PageCurrentNumber < m_PageTotalNumber)
            {
                UpdateTableTypePageSize(m_PageCurrentNumber + 1);
            }
        }

        /// <summary>
        /// 切换选中的桌台
        /// </summary>
        private void ActionSelectedTable()
        {
            // A free table starts the open flow. A table in ToBeCleared status asks to be cleared.
            // Any other table loads its details and becomes the remembered table that dialogs fall
            // back to.
            SettleAmtInfo = null;
            if (CurrentTable != null && iSaleMasterBLL.isFreeTable(CurrentTable))
            {
                TableOrderFinal();
                RefreshDetailInfo(true);
            }
            else if (CurrentTable?.tmp != null && CurrentTable.tmp.tablestatus == EnumTableStatus.ToBeCleared)
            {
                TableClearFromSelected();
            }
            else
            {
                RefreshDetailInfo(true);
                m_CurrentTable = CurrentTable;
            }
        }

        /// <summary>
        /// Clears a to-be-cleared table after confirmation. On cancel or on a failed host call the
        /// selection goes back to m_CurrentTable, the last table handled. Success reloads the page
        /// before showing the OK message.
        /// </summary>
        private void TableClearFromSelected()
        {
            var dtoNow = CurrentTable.DeepClone();
            if (CMessageBox.Show("确认要清理当前台【" + dtoNow.name + "】吗吗？", CMessageBoxButton.YesNo) != CMessageBoxResult.Yes)
            {
                CurrentTable = m_CurrentTable;
                return;
            }
            var res = iHttmBLL.TableClear(dtoNow, true);
            if (!res.Success)
            {
                CMessageBox.Show(res.Message);
                CurrentTable = m_CurrentTable;
                return;
            }
            Log4NetService.NotesToFile("桌台清理 --【" + dtoNow.name + "】服务器处理成功！");
            RefreshCurrentPage();

            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully);
        }

        /// <summary>
        /// 计算菜品汇总信息
        /// </summary>
        public void CalcMasterTotal()
        {
            // Recomputes the totals of CurrentTable from the details currently shown.
            iSaleMasterBLL.MasterCalc(CurrentTable, DetailList.ToList());
        }

        /// <summary>
        /// 刷新桌台点餐信息
        /// </summary>
        /// <param name="saveBusinessDb">是否异步刷新</param>
        /// <param name="errflag">是否显示挂单的菜</param>
        private void RefreshDetailInfo(bool saveBusinessDb = true, bool errflag = false)
        {
            // Reloads the details of CurrentTable from the host. With saveBusinessDb true the
            // reload runs in the background and returns at once; with false it runs inline, so
            // callers such as SettleOrder see the new DetailList as soon as it returns. With
            // errflag true, deferred dishes are kept even for a table in temporary-settle status.
            if (CurrentTable == null)
            {
                return;
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The old details are cleared first, so a table without a saleid ends with an
                // empty detail list.
                DetailList.Clear();
            });
            if (string.IsNullOrWhiteSpace(CurrentTable?.tmp?.saleid))
            {
                return;
            }
            if (saveBusinessDb)
            {
                Task.Run(() =>
                { //刷新操作为异步
                    // m_SettleSumbmitFlag drops, rather than queues, a background reload requested
                    // while another is running. It is reset after the try block, so an exception
                    // inside does not leave it set.
                    if (m_SettleSumbmitFlag)
                    {
                        return;
                    }
                    m_SettleSumbmitFlag = true;
                    try
                    {
                        var saleRt = iHtdBLL.GetDetailList(CurrentTable, false);
                        if (saleRt.Success && saleRt.Data != null)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                var extM = saleRt.Data as UpSaleMasterTmpParmDto;
                                // CurrentTable and DetailList are replaced with the host's copies,
                                // and these setters push the new data to the secondary screen.
                                CurrentTable = extM.tableMaster;
                                DetailList = extM.detailList.ToObservableCollection();
                                // Only when temporary settling is enabled and the table is in
                                // TempPay status, and errflag is false, dishes with a fornowid are
                                // hidden. For example, three dishes with one deferred leave two
                                // shown and totalled.
                                if (!errflag && CommBusiness.tableParam.TableStopPay == "1" && CurrentTable.tmp != null && CurrentTable.tmp.tablestatus == EnumTableStatus.TempPay)  //桌台为临时结账状态
                                {
                                    //隐藏挂单的菜
                                    if (DetailList?.Count > 0)
                                    {
                                        DetailList = DetailList.ToList().FindAll(c => string.IsNullOrWhiteSpace(c.fornowid)).ToObservableCollection();
                                    }
                                }
                                CalcMasterTotal();
                            });
                        }
                    }
                    catch
                    {
                    }
                    m_SettleSumbmitFlag = false;
                });
                return;
            }
            // The inline path passes true to GetDetailList where the background path passes false,
            // and it returns early without changes on failure or empty data.
            var rt = iHtdBLL.GetDetailList(CurrentTable, true);
            if (!rt.Success)
            {
                return;
            }
            if (rt.Data == null)
            {
                return;
            }
            var m = rt.Data as UpSaleMasterTmpParmDto;
            CurrentTable = m.tableMaster;
            DetailList = m.detailList.ToObservableCollection();
            if (!errflag && CommBusiness.tableParam.TableStopPay == "1" && CurrentTable.tmp != null
            && CurrentTable.tmp.tablestatus == EnumTableStatus.TempPay)  //桌台为临时结账状态
            {
                //隐藏挂单的菜
                if (DetailList?.Count > 0)
                {
                    DetailList = DetailList.ToList().FindAll(c => string.IsNullOrWhiteSpace(c.fornowid)).ToObservableCollection();
                }
            }
            CalcMasterTotal();
        }

        /// <summary>
        /// 编辑就餐人数
        /// </summary>
        private void EditPerson()
        {
            // Opens the open-table dialog in edit mode on a clone. A false dialog result stops
            // here, while true or null continues.
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }

            var dtoNow = CurrentTable.DeepClone();
            if (iSaleMasterBLL.isFreeTable(dtoNow))
            {
                CMessageBox.Show(ConstantMessages.FreeTableWarning);
                return;
            }
            TableOpenView view = new TableOpenView(dtoNow, EnumTableOpenOperType.EditTable);
            bool? dialogResult = view.ShowDialog(this.OwnerWindow);
            if (dialogResult == false)
            {
                return;
            }
            TableOpenViewModel viewModel = (TableOpenViewModel)view.DataContext;
            //更新客单中的营业员信息
            if (CurrentTable != null && viewModel.CurrentTable != null && CurrentTable.tableid.Equals(viewModel.CurrentTable.tableid))
            {
                CurrentTable.tmp.personnum = viewModel.CurrentTable.tmp.personnum;
                CurrentTable.tmp.remark = viewModel.CurrentTable.tmp.remark;
                CurrentTable.tmp.serverid = viewModel.CurrentTable.tmp.serverid;
                CurrentTable.tmp.servername = viewModel.CurrentTable.tmp.servername;
                if (DetailList != null && DetailList.Count > 0)
                {
                    //保持和主机一致
                    foreach (var item in DetailList)
                    {
                        // Every shown dish takes the new server, and the change is stored for the
                        // whole sale by saleid.
                        item.salesid = viewModel.CurrentTable.tmp.serverid;
                        item.salesname = viewModel.CurrentTable.tmp.servername;
                    }
                    iSaleDetailBLL.UpdateSalesBysaleid(viewModel.CurrentTable.tmp.saleid, viewModel.CurrentTable.tmp.serverid, viewModel.CurrentTable.tmp.servername);
                }
            }
        }

        /// <summary>
        /// 会员登录
        /// </summary>
        public void ActionMemberLogin()
        {
            CMessageBox.Show("敬请期待...........");
        }

        /// <summary>
        /// 桌台下单
        /// </summary>
        public void ActionTableOrder()
        {
            // Only occupied tables go to the order page from here; free tables get a warning,
            // because opening a free table goes through table selection.
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }
            if (!iSaleMasterBLL.isFreeTable(CurrentTable))
            {
                SettleAmtInfo = null;
                TableOrderFinal();
                return;
            }
            CMessageBox.Show(ConstantMessages.FreeTableWarning);
        }

        /// <summary>
        /// 桌台开台
        /// </summary>
        public void TableOrderFinal(bool autoOpenFlag = false)
        {
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }
            // Works on a deep clone so that dialog and order-page edits do not touch the bound
            // table until the page reloads.
            var dtoNow = CurrentTable.DeepClone();
            if (iSaleMasterBLL.isFreeTable(dtoNow))//自由桌无需验证菜品
            {
                if (!UserAuthManageHelper.CheckMenuAuth(AuthCodeEnums.TableOpen, this.OwnerWindow))
                {
                    return;
                }
                // Auto-open skips the dialog only when the table has a positive person value,
                // initialising the sale data and opening it on the host in one call.
                if (autoOpenFlag && dtoNow.person > 0)
                {
                    iSaleMasterBLL.InitData(dtoNow);
                    var opentktm = iHttmBLL.TableOpeFull(dtoNow, true);
                    if (!opentktm.Success)
                    {
                        CMessageBox.Show(opentktm.Message);
                        return;
                    }
                }
                else
                {
                    // A false dialog result deselects the table. Otherwise the page is reloaded so
                    // the grid shows the opened table, and the flow continues to ordering only if
                    // the dialog's OrderFlag asks for it, taking the new tmp record from the
                    // dialog.
                    TableOpenView view = new TableOpenView(dtoNow, EnumTableOpenOperType.Open);
                    bool? dialogResult = view.ShowDialog(this.OwnerWindow);
                    if (dialogResult == false)
                    {
                        CurrentTable = null;
                        return;
                    }
                    TableOpenViewModel viewModel = (TableOpenViewModel)view.DataContext;
                    RefreshCurrentPage();
                    if (!viewModel.OrderFlag)
                    {
                        return;
                    }
                    dtoNow.tmp = viewModel.CurrentTable.tmp;
                }
            }
            else
            {
                // Occupied tables need the order permission and must pass CheckIsLockTable; a
                // negative result aborts.
                if (!UserAuthManageHelper.CheckMenuAuth(AuthCodeEnums.TableOrder, this.OwnerWindow))
                {
                    return;
                }
                if (TableOperationHelper.CheckIsLockTable(dtoNow, "桌台操作") < 0)
                {
                    return;
                }
            }
            // Locks the table (state 1) before the order page opens. The table is unlocked on
            // return only if the order page or its callback does so.
            iHttmBLL.TableLock(dtoNow, 1, true);
            if (tablePosManageView == null)
            {
                tablePosManageView = new TablePosManageView();
            }
            // The callback runs when ordering finishes; it reloads details and page and clears
            // goTablePosFlag.
            DelegateTableOrderSuccess cb = new DelegateTableOrderSuccess(DelegateTableActionTableOrder);
            tablePosManageView.Init(this.OwnerWindow, dtoNow, cb, false, 1);
            Program.MainViewModel.ShowPage(tablePosManageView);
            goTablePosFlag = true;
        }

        /// <summary>
        /// 委托回调函数
        /// </summary>
        private void DelegateTableActionTableOrder()
        {
            // Reloads the selected table's details in the background, refreshes the grid, and
            // marks the order page as left.
            RefreshDetailInfo(true, false);
            RefreshCurrentPage();
            goTablePosFlag = false;
        }

        #endregion

        #region 桌台并台
        /// <summary>
        /// 桌台并台
        /// </summary>
        public void ActionTableUnionOrder()
        {
            // Union ordering needs permission, a non-free table that passes the lock check, and a
            // non-empty unitableid.
            if (!UserAuthManageHelper.CheckMenuAuth(AuthCodeEnums.TableUnionOrder, this.OwnerWindow))
            {
                return;
            }
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }
            var dtoNow = CurrentTable.DeepClone();
            if (iSaleMasterBLL.isFreeTable(dtoNow))//自由桌无需验证菜品
            {
                CMessageBox.Show("该桌台为自由桌,不能转台");
                return;
            }
            if (TableOperationHelper.CheckIsLockTable(dtoNow, AuthCodeEnums.TableUnionOrder) < 0)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(dtoNow.tmp.unitableid))
            {
                CMessageBox.Show("并台id不能为空");
                return;
            }
            Log4NetService.NotesToFile("餐台并台--【" + dtoNow.name + "】");
            // Locks every table of the union before opening the order page.
            iHttmBLL.TableLockByUnion(dtoNow, 1, true);
            if (tablePosManageView == null)
            {
                tablePosManageView = new TablePosManageView();
            }
            DelegateTableOrderSuccess cb = new DelegateTableOrderSuccess(DelegateTableActionTableUnionOrder);
            var rtCom = iApiSMBLL.GetUnionTableInfoList(dtoNow.tmp.unitableid);
            // The union size defaults to 1 and is raised to the number of tables the API returns
            // only when that number is above 1. A failed call still opens the page with 1.
            int tableuionnum = 1;
            if (rtCom.Success)
            {
                var _tableComplistRes = (List<tableMasterTmpDto>)rtCom.Data;
                if (_tableComplistRes?.Count > 1)
                {
                    tableuionnum = _tableComplistRes.Count;
                }
            }
            tablePosManageView.Init(this.OwnerWindow, dtoNow, cb, true, tableuionnum);
            Program.MainViewModel.ShowPage(tablePosManageView);
            goTablePosFlag = true;
        }

        /// <summary>
        /// 委托回调函数
        /// </summary>
        private void DelegateTableActionTableUnionOrder()
        {
            RefreshDetailInfo(true, false);
            RefreshCurrentPage();
            goTablePosFlag = false;
        }
        #endregion

        #region 桌台加锁
        /// <summary>
        /// 桌台加解锁
        /// </summary>
        public void ActionTableLock()
        {
            // Toggles the lock on the host: lockflag 1 sends 0 (unlock) and any other value sends
            // 1 (lock).
            if (!UserAuthManageHelper.CheckMenuAuth(AuthCodeEnums.TableLock, this.OwnerWindow))
            {
                return;
            }
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }
            var dtoNow = CurrentTable.DeepClone();
            if (iSaleMasterBLL.isFreeTable(dtoNow))
            {
                CMessageBox.Show(ConstantMessages.FreeTableWarning);
                return;
            }
            BusinessResult res;
            if (dtoNow.tmp.lockflag == 1)
            {
                res = iHttmBLL.TableLock(dtoNow, 0, true);
            }
            else
            {
                res = iHttmBLL.TableLock(dtoNow, 1, true);
            }
            if (!res.Success)
            {
                CMessageBox.Show(res.Message);
                return;
            }
            // Flips only the clone's flag, so the log and the message below name the new state,
            // for example 0 becomes 1 and the message reads "加锁".
            dtoNow.tmp.lockflag = dtoNow.tmp.lockflag == 1 ? 0 : 1;
            // Self-assignment re-raises CurrentTable together with TableOperLockText and the other
            // dependent notifications.
            CurrentTable = CurrentTable;
            var _msg = "桌台锁台--【" + dtoNow.name + "】" + (dtoNow.tmp.lockflag == 1 ? "加锁" : "解锁") + "成功！";
            Log4NetService.NotesToFile("执行" + _msg);
            RefreshCurrentPage();
            CMessageBox.ShowOK(_msg);
        }
        #endregion

        #region 桌台退台
        /// <summary>
        /// 桌台退台
        /// </summary>
        public void ActionTableCancel()
        {
            // Cancel needs permission and the lock check. It applies only to tables in WaitOpen
            // status, and a free table returns without a message.
            if (!UserAuthManageHelper.CheckMenuAuth(AuthCodeEnums.TableCancel, this.OwnerWindow))
            {
                return;
            }
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }
            var dtoNow = CurrentTable.DeepClone();
            if (TableOperationHelper.CheckIsLockTable(dtoNow, AuthCodeEnums.TableCancel) < 0)
            {
                return;
            }
            if (iSaleMasterBLL.isFreeTable(dtoNow))//自由桌无需验证菜品
            {
                return;
            }
            if (dtoNow.tmp.tablestatus != EnumTableStatus.WaitOpen)
            {
                CMessageBox.Show("当前桌台不能取消退台，请联系管理员");
                return;
            }
            if (CMessageBox.Show("确定要对【" + dtoNow.name + "】进行退台操作吗？", CMessageBoxButton.YesNo) != CMessageBoxResult.Yes)
            {
                return;
            }
            var res = iHttmBLL.TableCancel(dtoNow);
            if (!res.Success)
            {
                CMessageBox.Show(res.Message);
                return;
            }

            Log4NetService.NotesToFile("执行桌台退台--【" + dtoNow.name + "】");
            RefreshCurrentPage();
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully);
        }

        /// <summary>
        /// 桌台清理
        /// </summary>
        public void ActionTableClear()
        {
            // Manual clear needs permission, a non-free table in ToBeCleared status, a passing
            // lock check and a Yes answer. The host clears it, and the page reloads on success.
            if (!UserAuthManageHelper.CheckMenuAuth(AuthCodeEnums.TableClear, this.OwnerWindow))
            {
                return;
            }
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }
            var dtoNow = CurrentTable.DeepClone();
            if (iSaleMasterBLL.isFreeTable(dtoNow))//自由桌无需验证菜品
            {
                CMessageBox.Show("该桌台为自由桌,不能清理");
                return;
            }
            if (dtoNow.tmp.tablestatus != EnumTableStatus.ToBeCleared)
            {
                CMessageBox.Show(ConstantMessages.NotToBeClearTableWarning);
                return;
            }
            if (TableOperationHelper.CheckIsLockTable(dtoNow, AuthCodeEnums.TableClear) < 0)
            {
                return;
            }

            if (CMessageBox.Show("确认要清理当前台【" + dtoNow.name + "】吗吗？", CMessageBoxButton.YesNo) != CMessageBoxResult.Yes)
            {
                return;
            }
            var res = iHttmBLL.TableClear(dtoNow, true);
            if (!res.Success)
            {
                CMessageBox.Show(res.Message);
                return;
            }
            Log4NetService.NotesToFile("执行桌台清理--【" + dtoNow.name + "】服务器处理成功！");
            RefreshCurrentPage();
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully);
        }
        #endregion

        #region 桌台合并/转台/复制
        /// <summary>
        /// 后台清理待清理桌台
        /// </summary>
        private void DelTablesForWaitClear()
        {
            // Called from a thread-pool task every second. The lock serialises callers, and
            // waiting on the previous task means only one cleanup runs at a time, working on a
            // snapshot of the currently bound tables. Exceptions, including those from the awaited
            // task, are only logged.
            try
            {
                lock (m_DelTableWaitClearLock)
                {
                    deltableWaitClearTask?.Wait();
                    deltableWaitClearTask = TableOperationHelper.TableWaitClear(BindTableList.ToList());
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("6秒桌台执行出错！" + ex.Message);
            }
        }

        /// <summary>
        /// 后台上传桌台数据
        /// </summary>
        private void CheckUploadTableTmpData()
        {
            try
            {
                // No lock here; the five-tick counter spaces the calls. Waiting on the previous
                // upload first keeps two uploads from running at once.
                upTabletmpDataTsak?.Wait();
                upTabletmpDataTsak = TableOperationHelper.UploadTableTmpData();
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("数据上传服务出错！" + ex.Message);
            }
        }

        /// <summary>
        /// 桌台合并
        /// </summary>
        public void ActionTableCombine()
        {
            // Combining needs a table with dataiflag other than 1 and not in ToBeCleared status.
            // If the table belongs to a union, the union's main table id (unitableid) is looked up
            // locally instead of its own id.
            if (!UserAuthManageHelper.CheckMenuAuth(AuthCodeEnums.TableCombine, this.OwnerWindow))
            {
                return;
            }
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }
            var dtoNow = CurrentTable.DeepClone();
            if (iSaleMasterBLL.isFreeTable(dtoNow))//自由桌无需验证菜品
            {
                CMessageBox.Show("该桌台为自由桌,不能合台");
                return;
            }
            if (TableOperationHelper.CheckIsLockTable(dtoNow, AuthCodeEnums.TableCombine) < 0)
            {
                return;
            }
            if (dtoNow.dataiflag == 1)
            {
                CMessageBox.Show("该桌不是新桌台不能合并");
                return;
            }
            if (dtoNow.tmp.tablestatus == EnumTableStatus.ToBeCleared)
            {
                CMessageBox.Show(ConstantMessages.ToBeClearTableWarning);
                return;
            }
            var ptabid = dtoNow.tableid;
            if (!string.IsNullOrWhiteSpace(dtoNow.tmp.unitableid))
            {
                ptabid = dtoNow.tmp.unitableid;
            }
            var _table = iTableBLL.QueryTable(ptabid);
            if (_table == null)
            {
                CMessageBox.Show("查询本机桌台信息为空");
                return;
            }
            TableCombineView view = new TableCombineView(_table);
            bool? dialogResult = view.ShowDialog(this.OwnerWindow);
            if (dialogResult == false)
            {
                return;
            }
            RefreshCurrentPage();
        }

        /// <summary>
        /// 大台
        /// </summary>
        public void ActionTableDaTai()
        {
            // Opens a big table from a table with dataiflag other than 1. The API supplies the
            // code and name for the new table.
            if (!UserAuthManageHelper.CheckMenuAuth(AuthCodeEnums.TableDaTai, this.OwnerWindow))
            {
                return;
            }
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }
            var dtoNow = CurrentTable.DeepClone();
            if (iSaleMasterBLL.isFreeTable(dtoNow))//自由桌无需验证菜品
            {
                CMessageBox.Show("该桌台为自由桌,不能大台");
                return;
            }
            if (TableOperationHelper.CheckIsLockTable(dtoNow, AuthCodeEnums.TableDaTai) < 0)
            {
                return;
            }
            if (dtoNow.dataiflag == 1)
            {
                CMessageBox.Show("该桌不是新桌台不允许开大台，请清理后再操作！");
                return;
            }
            var res = iApiSMBLL.GetDataiCode(dtoNow.tableid);
            if (!res.Success)
            {
                CMessageBox.Show(res.Message);
                return;
            }
            // Only a reply with at least two values is used: element 0 becomes the code and
            // element 1 the name of the clone. Otherwise the dialog shows the table's own code and
            // name.
            if (res.ArrayData != null && res.ArrayData.Length > 1)
            {
                dtoNow.code = res.ArrayData[0].ToString();
                dtoNow.name = res.ArrayData[1].ToString();
            }
            TableOpenView view = new TableOpenView(dtoNow, EnumTableOpenOperType.DaTai);
            bool? dialogResult = view.ShowDialog(this.OwnerWindow);
            if (dialogResult == false)
            {
                return;
            }
            RefreshCurrentPage();
        }

        /// <summary>
        /// 桌台转台
        /// </summary>
        public void ActionTableChange()
        {
            // A false dialog result stops here. Otherwise the selection moves to the original
            // tableid in the list bound now, before the asynchronous reload below replaces that
            // list.
            if (!UserAuthManageHelper.CheckMenuAuth(AuthCodeEnums.TableChange, this.OwnerWindow))
            {
                return;
            }
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }
            var dtoNow = CurrentTable.DeepClone();
            if (iSaleMasterBLL.isFreeTable(dtoNow))//自由桌无需验证菜品
            {
                CMessageBox.Show(ConstantMessages.FreeTableWarning);
                return;
            }
            if (TableOperationHelper.CheckIsLockTable(dtoNow, AuthCodeEnums.TableChange) < 0)
            {
                return;
            }
            TableChangeView view = new TableChangeView(dtoNow);
            bool? dialogResult = view.ShowDialog(this.OwnerWindow);
            if (dialogResult == false)
            {
                return;
            }
            TableChangeViewModel viewModel = (TableChangeViewModel)view.DataContext;
            if (dtoNow != null)
            {
                SelectTableAfterChanged(dtoNow.tableid);
            }
            RefreshCurrentPage();
        }

        private void SelectTableAfterChanged(string tableId)
        {
            // When no table with that id is on the bound page, the selection stays as it is.
            var d = BindTableList.FirstOrDefault(c => c.tableid.Equals(tableId));
            if (d != null)
            {
                CurrentTable = d;
                m_CurrentTable = d;
            }
        }

        /// <summary>
        /// 补打简易小票
        /// </summary>
        public void ActionTableRePrint()
        {
            if (!UserAuthManageHelper.CheckMenuAuth(AuthCodeEnums.TableReprint, this.OwnerWindow))
            {
                return;
            }
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }
            var printid = CommBusiness.GetParameterValue(Constants.OrderSelectPrintId, "");
            printTaskDto printTaskinfo = new printTaskDto();
            printTaskinfo.billno = CurrentTable.tmp.billno;
            printTaskinfo.jobcontent = CurrentTable.tmp.saleid;
            // Queues a reprint task for the current bill through the print API with operation code
            // "4", then prints locally with print type 8 from the table's tmp record and the
            // details now shown.
            printTaskinfo.opertype = "4";

            iApiPBLL.restPrint(printTaskinfo, false);

            var obj = new object[2] { CurrentTable.tmp, DetailList.ToList() };
            var rt = iPrnBLL.PrintAllTicketInfo(8, null, null, obj);
            if (!rt.Success)
            {
                CMessageBox.Show(ConstantMessages.PrintError + rt.Message);
            }
        }

        /// <summary>
        /// 临时结算
        /// </summary>
        public void ActionTempPay()
        {
            // doUploadFlag is set around the call and cleared afterwards even if SettleOrder
            // throws, since exceptions are caught and logged.
            if (!UserAuthManageHelper.CheckMenuAuth(AuthCodeEnums.TableTempPay, this.OwnerWindow))
            {
                return;
            }
            if (doUploadFlag)
            {
                return;
            }
            doUploadFlag = true;
            try
            {
                SettleOrder(2);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("临时结算异常|" + ex.ToString());
            }
            doUploadFlag = false;
        }

        /// <summary>
        /// 桌台买单
        /// </summary>
        public void ActionPay()
        {
            // Full settle of the selected table, mode 1, under the same doUploadFlag guard.
            if (!UserAuthManageHelper.CheckMenuAuth(AuthCodeEnums.TableAccount, this.OwnerWindow))
            {
                return;
            }
            if (doUploadFlag)
            {
                return;
            }
            doUploadFlag = true;
            try
            {
                SettleOrder(1);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("买单结算异常|" + ex.ToString());
            }
            doUploadFlag = false;
        }

        /// <summary>
        /// Union settle, mode 3; SettleOrder then gathers the details of every table in the union.
        /// </summary>
        public void ActionUnionPay()
        {
            if (!UserAuthManageHelper.CheckMenuAuth(AuthCodeEnums.TableAccount, this.OwnerWindow))
            {
                return;
            }
            if (doUploadFlag)
            {
                return;
            }
            doUploadFlag = true;
            try
            {
                SettleOrder(3);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("并台买单|" + ex.ToString());
            }
            doUploadFlag = false;
        }

        /// <summary>
        /// 打开支付界面
        /// </summary>
        private void SettleOrder(int _entTypeFlag)
        {
            if (!CommBusiness.WhechatPayCheckSignSuccess)
            {
                Log4NetService.NotesToFile("未通过授权认证");
                return;
            }
            if (CurrentTable == null)
            {
                return;
            }

            if (TableOperationHelper.CheckIsLockTable(CurrentTable, AuthCodeEnums.TableAccount) < 0)
            {
                return;
            }
            if (iSaleMasterBLL.isFreeTable(CurrentTable))
            {
                return;
            }
            if (_entTypeFlag == 3 && string.IsNullOrWhiteSpace(CurrentTable.tmp.unitableid))
            {
                CMessageBox.Show("并台id不能为空");
                return;
            }
            // Failed mandatory-item checks can be overridden: the user sees the reason and may
            // still choose to settle.
            BusunessResult res = MustHelper.PayCheckMust(0, CurrentTable, DetailList.ToList(), 1);
            if (!res.Success)
            {
                if (CMessageBox.Show(ConstantMessages.CannotSettle + System.Environment.NewLine + res.Message, ConstantMessages.AllowSettle, CMessageBoxButton.YesNo) != CMessageBoxResult.Yes)
                {
                    return;
                }
            }
            var dtoNow = CurrentTable.DeepClone();
            List<t_sale_detail_tmpDto> _DetailList = new List<t_sale_detail_tmpDto>();
            // Mode 2 reloads inline with deferred dishes hidden. Mode 3 gathers the details of the
            // whole union and stops if none come back. Modes 1 and others reload inline keeping
            // deferred dishes. Each path copies the details, so later changes do not touch
            // DetailList.
            switch (_entTypeFlag)
            {
                case 2:
                    RefreshDetailInfo(false);//保存当前桌台数据
                    _DetailList = ObjectCopierExtensions.DeepClone(DetailList.ToList());
                    break;
                case 3:
                    var alldetailinfo = TableOperationHelper.GetUnionSaleDetailList(dtoNow);
                    if (alldetailinfo == null)
                    {
                        return;
                    }
                    _DetailList.AddRange(alldetailinfo);
                    break;
                default:
                    RefreshDetailInfo(false, true);//保存当前桌台数据
                    _DetailList = ObjectCopierExtensions.DeepClone(DetailList.ToList());
                    break;
            }
            if (_DetailList.Count() <= 0)
            {
                return;
            }

            // Any dish with hangflag 1 that has not been called (callflag other than 1) blocks
            // settling.
            if (_DetailList.Any(c => c.hangflag == 1 && !(c.callflag == 1)))
            {
                CMessageBox.Show("没有下单的商品，请联系服务员确认！");
                return;
            }
            // Snapshot taken before promotions are added, passed to the payment view together with
            // the promoted list.
            var detailListList = ObjectCopierExtensions.DeepClone(_DetailList);
            if (dtoNow.tmp.tablestatus != EnumTableStatus.TempPay)
            {
                // Promotions are added only when the table is not already in TempPay status, so a
                // second settle does not add them again. MasterCalc then totals the final list.
                PromotionsHelper.GetPresent(_DetailList, dtoNow);
            }
            iSaleMasterBLL.MasterCalc(dtoNow, _DetailList);

            // Each settle attempt gets the current bill number on the clone.
            dtoNow.tmp.billno = CommBusiness.GetCurrentBillNo();

            // The table (or every union table for mode 3) is locked while the payment dialog is
            // open and unlocked after it, whether payment succeeded, was cancelled or threw, since
            // exceptions are caught and logged in between.
            if (_entTypeFlag == 3)
            {
                iHttmBLL.TableLockByUnion(dtoNow, 1, true);
            }
            else
            {
                iHttmBLL.TableLock(dtoNow, 1, true);
            }
            try
            {
                GoToPayManage(_entTypeFlag, dtoNow, _DetailList, detailListList);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("买单异常:" + ex.ToString());
            }
            if (_entTypeFlag == 3)
            {
                iHttmBLL.TableLockByUnion(dtoNow, 0, true);
            }
            else
            {
                iHttmBLL.TableLock(dtoNow, 0, true);
            }
            RefreshCurrentPage();
        }

        /// <summary>
        /// Shows the payment dialog. Only a true result acts: modes 1 and 3 clear the table, show
        /// the summary, print and upload a Settle or JoinPaySettle log, while mode 2 marks the
        /// table to be prepaid, prints a temporary ticket and logs TempSettle.
        /// </summary>
        private void GoToPayManage(int _entTypeFlag, tableMasterTmpDto dtoNow, List<t_sale_detail_tmpDto> _DetailList, List<t_sale_detail_tmpDto> detailListList)
        {
            Log4NetService.NotesToFile("--开台桌台-" + dtoNow.name + "--结算开始");
            //打开界面
            switch (_entTypeFlag)
            {
                case 1:
                case 3:
                    // Mode 3 pays as JoinPay; every other value reaching this case pays as Settle.
                    EnumPayType _enumPayType = _entTypeFlag == 3 ? EnumPayType.JoinPay : EnumPayType.Settle;
                    View.PayManage.PayManageView view1 = new View.PayManage.PayManageView(dtoNow, _DetailList, detailListList, _enumPayType);
                    bool? dialogResult1 = view1.ShowDialog(this.OwnerWindow);
                    if (dialogResult1 == true)
                    {
                        PayManage.PayManageViewModel viewModel = (PayManage.PayManageViewModel)view1.DataContext;
                        GoHome(dtoNow);
                        ShowSettleInfo(viewModel.Master, viewModel.SalePaywaylist);
                        Print(viewModel.Master, viewModel.DetailList, viewModel.SalePaywaylist);
                        //上传订单成功后日志
                        var logtype = _entTypeFlag == 3 ? EnumOrderLogType.JoinPaySettle : EnumOrderLogType.Settle;
                        UpSaleOrderBusiness.UpOrderLog(iOrderLogBLL.NewPayLog(viewModel.Master, viewModel.SalePaywaylist, logtype));
                    }
                    break;

                case 2:
                    View.PayManage.PayManageView view = new View.PayManage.PayManageView(dtoNow, _DetailList, detailListList, EnumPayType.TempPay);
                    bool? dialogResult = view.ShowDialog(this.OwnerWindow);
                    if (dialogResult == true)
                    {
                        PayManage.PayManageViewModel viewModel = (PayManage.PayManageViewModel)view.DataContext;
                        // After a temporary settle the table stays open in prepaid status; the
                        // selection and details are cleared so the next action starts fresh.
                        ShowTableToBePrepaidFlag(dtoNow);
                        ShowSettleInfo(viewModel.Master, viewModel.SalePaywaylist);
                        //上传订单后成功日志
                        TempPrint(viewModel.Master, viewModel.DetailList, viewModel.SalePaywaylist);
                        UpSaleOrderBusiness.UpOrderLog(iOrderLogBLL.NewPayLog(viewModel.Master, viewModel.SalePaywaylist, EnumOrderLogType.TempSettle));
                    }
                    break;
            }
        }

        private void ShowTableToBePrepaidFlag(tableMasterTmpDto _tableMaster)
        {
            iHttmBLL.TableToBePrePaid(_tableMaster);
            CurrentTable = null;
            DetailList.Clear();
            Log4NetService.NotesToFile("桌台清理完毕");
        }

        /// <summary>
        /// With the wait-clear workflow on, the settled table becomes to-be-cleared and the
        /// remembered table is dropped so a later refresh does not reselect it. Otherwise it is
        /// cleared at once. Either way the order upload runs, the selection and details are reset,
        /// and a new bill number is generated.
        /// </summary>
        private void GoHome(tableMasterTmpDto _tableMaster)
        {
            if (_tableMaster != null && !string.IsNullOrWhiteSpace(_tableMaster.tableid))
            {
                if (CommBusiness.tableParam.TableWaitClearStatus == "1")
                {
                    iHttmBLL.TableToBeClear(_tableMaster, true);
                    m_CurrentTable = null;
                }
                else
                {
                    iHttmBLL.TableClear(_tableMaster, true);
                }
            }

            UpSaleOrderBusiness.Run();

            CurrentTable = null;
            DetailList.Clear();
            CommBusiness.GenBillNo();
            Log4NetService.NotesToFile("桌台清理完毕");
        }

        /// <summary>
        /// The summary assignment also pushes the totals to the secondary screen through the
        /// SettleAmtInfo setter.
        /// </summary>
        private void ShowSettleInfo(t_sale_master_tmpDto Master, ObservableCollection<t_sale_paywayDto> salePaywaylist)
        {
            SettleAmtInfo = PosManageHelper.ShowSettleAmtInfo(Master, salePaywaylist);
        }

        /// <summary>
        /// 根据设定自动打印小票
        /// </summary>
        public void Print(t_sale_master_tmpDto Master, List<t_sale_detail_tmpDto> DetailList, ObservableCollection<t_sale_paywayDto> salePaywaylist)
        {
            // Prints the settle ticket (print type 2) only when OrderAutoPrint is "1"; a null pay
            // list is passed as null.
            if (CommBusiness.GetParameterValue(Constants.OrderAutoPrint, "") == "1")
            {
                var salePaywaylistNew = salePaywaylist != null ? salePaywaylist.ToList() : null;
                Object[] content = new Object[3] { Master, DetailList, salePaywaylistNew };
                var bRt = iPrnBLL.PrintAllTicketInfo(2, null, null, content);
                if (!bRt.Success)
                {
                    CMessageBox.Show(ConstantMessages.PrintError + bRt.Message);
                }
            }
        }

        /// <summary>
        /// 根据设定自动打印临时单小票
        /// </summary>
        public void TempPrint(t_sale_master_tmpDto Master, List<t_sale_detail_tmpDto> DetailList, ObservableCollection<t_sale_paywayDto> salePaywaylist)
        {
            // Prints the temporary-settle ticket (print type 1) only when TempPaymentTicketRp is
            // "1".
            if (CommBusiness.GetParameterValue(Constants.TempPaymentTicketRp, "") == "1")
            {
                Object[] content = new Object[3] { Master, DetailList, salePaywaylist.ToList() };
                var bRt = iPrnBLL.PrintAllTicketInfo(1, null, null, content);
                if (!bRt.Success)
                {
                    CMessageBox.Show(ConstantMessages.PrintError + bRt.Message);
                }
            }
        }
        #endregion

        #region 页面快捷键命令
        /// <summary>
        /// Maps configured shortcut function codes to the same actions as the buttons; codes not
        /// listed do nothing.
        /// </summary>
        public void ShortcutKeyCommand(string funName)
        {
            //桌台功能快捷键配置
            switch (funName)
            {
                case FunCodeConfigCache.TableOrder://下单
                    this.ActionTableOrder();
                    break;

                case FunCodeConfigCache.TableUnionOrder://并台
                    this.ActionTableUnionOrder();
                    break;

                case FunCodeConfigCache.TableLock://锁台
                    this.ActionTableLock();
                    break;

                case FunCodeConfigCache.TableCancel://退台
                    this.ActionTableCancel();
                    break;

                case FunCodeConfigCache.TableClear://清理
                    this.ActionTableClear();
                    break;

                case FunCodeConfigCache.TableCombine://合台
                    this.ActionTableCombine();
                    break;

                case FunCodeConfigCache.TableDaTai://大台
                    this.ActionTableDaTai();
                    break;

                case FunCodeConfigCache.TableChange://转台
                    this.ActionTableChange();
                    break;

                case FunCodeConfigCache.TableRePrint://补打简易小票
                    this.ActionTableRePrint();
                    break;

                case FunCodeConfigCache.TempPay://临时结算
                    this.ActionTempPay();
                    break;

                case FunCodeConfigCache.Table://买单
                    this.ActionPay();
                    break;
            }
        }

        #endregion

        #region 桌台消息
        /// <summary>
        /// 根据消息替换桌台数据
        /// </summary>
        private void FuncReplaceTableTmp(JObject obj)
        {
            // The data field holds JSON text that is parsed again, and its saletmp part is
            // deserialised as the sale master. A missing or blank saletmp ends the handler.
            if (obj["data"] == null)
            {
                return;
            }
            JObject msg = (JObject)JsonConvert.DeserializeObject(obj["data"].ToString());
            t_sale_master_tmpDto master = null;
            if (msg["saletmp"] == null || string.IsNullOrWhiteSpace(msg["saletmp"].ToString()))
            {
                return;
            }
            master = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(msg["saletmp"].ToString());
            // upflag 1 is set on the received master before it replaces local data.
            master.upflag = 1;
            Log4NetService.NotesToFile(string.Format("替换桌台数据--桌台【{0}】单号【{1}】金额【{2}】明细数【{3}】", master.tablename, master.saleid, master.amt, master.detailList?.Count));
            // Runs in the background with its own business object. The host sync time is advanced
            // only when the replace succeeds.
            Task.Run(() =>
            {
                ISaleMasterTmpBusiness saleMasterBLL = new SaleMasterTmpBusiness();
                if (saleMasterBLL.ReplaceMasterTmpDtoByMsg(master))
                {
                    HostCommBusiness.UpdateSyncTime();
                }
            });
        }

        /// <summary>
        /// 根据消息清理桌台
        /// </summary>
        private void FuncClearTableTmp(JObject obj)
        {
            // Requires a non-blank saleid. tableinfo is optional and used only for the log line,
            // so a message without it still clears the sale.
            if (obj["data"] == null)
            {
                return;
            }
            JObject msg = (JObject)JsonConvert.DeserializeObject(obj["data"].ToString());
            if (msg == null || msg["saleid"] == null || string.IsNullOrWhiteSpace(msg["saleid"].ToString()))
            {
                return;
            }
            Task.Run(() =>
            {
                t_table_info table = null;
                if (msg["tableinfo"] != null && !string.IsNullOrWhiteSpace(msg["tableinfo"].ToString()))
                {
                    table = JsonConvert.DeserializeObject<t_table_info>(msg["tableinfo"].ToString());
                }
                string saleid = msg["saleid"].ToString();
                Log4NetService.NotesToFile("清理桌台消息--【" + table?.name + "】单号：" + saleid);
                ISaleMasterTmpBusiness saleMasterBLL = new SaleMasterTmpBusiness();
                string[] saleids = new string[] { saleid };
                // Clears by the single saleid; the sync time is advanced only on success.
                if (saleMasterBLL.TableClearByMsg(saleids, false).Success)
                {
                    HostCommBusiness.UpdateSyncTime();
                }
            });
        }
        #endregion

        #region 桌台过滤
        /// <summary>
        /// 按桌台状态过滤桌台
        /// </summary>
        private void TableStatusFilter(object obj)
        {
            // The command parameter is converted with Convert.ToInt32, so a string "2" or a boxed
            // 2 both give 2; the list then reloads from page 1 with that filter.
            SelectedTableStatus = Convert.ToInt32(obj);
            RefreshTableList();
        }

        /// <summary>
        /// 当前过滤的桌台状态
        /// </summary>
        public int SelectedTableStatus
        {
            get { return m_SelectedTableStatus; }
            set
            {
                m_SelectedTableStatus = value;
                this.RaisePropertyChanged(() => SelectedTableStatus);
            }
        }

        /// <summary>
        /// 临时结算按钮权限控制
        /// </summary>
        public Visibility TempPayVisibility
        {
            get { return m_TempPayVisibility; }
            set
            {
                m_TempPayVisibility = value;
                this.RaisePropertyChanged(() => TempPayVisibility);
            }
        }

        /// <summary>
        /// 桌台区域汇总业务信息
        /// </summary>
        public tableStatusCountDto TableStatusCountDto
        {
            get { return m_TableStatusCountDto; }
            set
            {
                m_TableStatusCountDto = value;
                this.RaisePropertyChanged(() => TableStatusCountDto);
            }
        }

        /// <summary>
        /// 桌台清理按钮权限控制
        /// </summary>
        public Visibility TableClearVisibility
        {
            get { return m_TableClearVisibility; }
            set
            {
                m_TableClearVisibility = value;
                this.RaisePropertyChanged(() => TableClearVisibility);
            }
        }

        /// <summary>
        /// 桌台区域信息列表，Tab显示
        /// </summary>
        public ObservableCollection<t_table_areaDto> BindTableAreaList
        {
            get
            {
                return m_BindTableAreaList;
            }
            set
            {
                m_BindTableAreaList = value;
                this.RaisePropertyChanged(() => BindTableAreaList);
            }
        }

        /// <summary>
        /// 桌台区域信息，tab选中项,通过选择的桌位区域刷新桌位
        /// </summary>
        public t_table_areaDto CurrentTableArea
        {
            get
            {
                return m_CurrentTableAreaValue;
            }
            set
            {
                m_CurrentTableAreaValue = value;
                this.RaisePropertyChanged(() => CurrentTableArea);
            }
        }

        /// <summary>
        /// 桌位类型每条记录的宽度
        /// </summary>
        public double TableTypeItemWidth
        {
            get
            {
                return m_TableTypeItemWidth;
            }
            set
            {
                m_TableTypeItemWidth = value;
                this.RaisePropertyChanged(() => TableTypeItemWidth);
            }
        }

        /// <summary>
        /// 桌台信息列表，ListBox显示
        /// </summary>
        public ObservableCollection<tableMasterTmpDto> BindTableList
        {
            get
            {
                return m_BindTableList;
            }
            set
            {
                m_BindTableList = value;
                this.RaisePropertyChanged(() => BindTableList);
            }
        }

        /// <summary>
        /// 桌台信息选中项,通过选择的桌台对象填充订单明细数据
        /// </summary>
        public tableMasterTmpDto CurrentTable
        {
            get
            {
                return m_CurrentTableValue;
            }
            set
            {
                // Selection changes also re-raise the three derived properties below, so button
                // text and enabled state follow the selected table.
                m_CurrentTableValue = value;
                this.RaisePropertyChanged(() => CurrentTable);

                this.RaisePropertyChanged(() => TableOperOrderText); //操作桌台的文字变化
                this.RaisePropertyChanged(() => TableOpenIsEnabled);//开台按钮

                this.RaisePropertyChanged(() => TableOperLockText); //桌台锁定按钮显示变化
            }
        }

        /// <summary>
        /// 当前桌选择点菜按钮的文字
        /// </summary>
        public virtual string TableOperOrderText
        {
            get
            {
                // A table with a tmp record in Free status offers "open"; any other status offers
                // ordering; no selection or no tmp gives the no-table text.
                if (CurrentTable != null && CurrentTable.tmp != null)
                {
                    if (CurrentTable.tmp.tablestatus == EnumTableStatus.Free)
                    {
                        return ConstantMessages.Opening;
                    }
                    return ConstantMessages.OrderMenu;
                }
                return ConstantMessages.NoTableSelected;
            }
        }

        /// <summary>
        /// 当前桌是否可操作
        /// </summary>
        public virtual bool TableOpenIsEnabled
        {
            get
            {
                // Enabled only for a selected table with a tmp record whose status is not Free.
                if (CurrentTable != null && CurrentTable.tmp != null)
                {
                    if (CurrentTable.tmp.tablestatus == EnumTableStatus.Free)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 当前桌台锁定桌台
        /// </summary>
        public virtual string TableOperLockText
        {
            get
            {
                // Shows the unlock text only when the selected table's tmp record has lockflag 1.
                if (CurrentTable != null && CurrentTable.tmp != null && CurrentTable.tmp.lockflag == 1)
                {
                    return ConstantMessages.UnlockingTable;
                }
                return ConstantMessages.LockingTable;
            }
        }

        /// <summary>
        /// 桌台总个数
        /// </summary>
        public int TableCount
        {
            get
            {
                return m_TableCount;
            }
            set
            {
                m_TableCount = value;
                this.RaisePropertyChanged(() => TableCount);
            }
        }

        /// <summary>
        /// 菜品详情列表，ListBox显示
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> DetailList
        {
            get
            {
                return m_DetailList;
            }
            set
            {
                // Every replacement of the detail list is pushed to the secondary screen with the
                // current totals and table before change notification is raised. Clear() on the
                // existing collection does not go through this setter.
                m_DetailList = value;
                SecondaryScreenRefresh(value, this.SettleAmtInfo, this.CurrentTable);
                this.RaisePropertyChanged(() => DetailList);
            }
        }

        /// <summary>
        /// 桌台搜索条件
        /// </summary>
        public string InputCode
        {
            get
            {
                return m_InputCode;
            }
            set
            {
                // Every change of the search text runs a new page-1 table query.
                m_InputCode = value;
                this.RaisePropertyChanged(() => InputCode);
                RefreshTableList();
            }
        }

        /// <summary>
        /// 结算金额统计信息
        /// </summary>
        public SettleAmtDto SettleAmtInfo
        {
            get
            {
                return m_SettleAmtInfo;
            }
            set
            {
                // Pushes the new totals to the secondary screen together with the current details
                // and table.
                m_SettleAmtInfo = value;
                SecondaryScreenRefresh(DetailList, value, this.CurrentTable);
                this.RaisePropertyChanged(() => SettleAmtInfo);
            }
        }

        /// <summary>
        /// Bundles details, totals and table into one message for the RefreshSecondaryScreen
        /// subscribers.
        /// </summary>
        private void SecondaryScreenRefresh(ObservableCollection<t_sale_detail_tmpDto> salesDetailList, SettleAmtDto settleAmtInfo, tableMasterTmpDto tableMaster)
        {
            SecondaryScreenRefreshDto model = new SecondaryScreenRefreshDto
            {
                SettleAmtInfo = settleAmtInfo,
                DetailList = salesDetailList,
                CurrentTable = tableMaster
            };
            Messenger.Default.Send(model, Constants.RefreshSecondaryScreen);
        }

        /// <summary>
        /// 主机连续失败次数
        /// </summary>
        public int HostMachineLoseStatusCount
        {
            get
            {
                return m_HostMachineLoseStatusCount;
            }
            // No change notification is raised; the value is only read and written by the host
            // poller.
            set
            {
                m_HostMachineLoseStatusCount = value;
            }
        }

        /// <summary>
        /// 当前的网络状态,True为连接正常，false为失败
        /// </summary>
        public bool HostMachineStatus
        {
            get
            {
                return m_HostMachineStatus;
            }
            set
            {
                // Online hides the offline indicator (Collapsed) and offline shows it (Visible).
                m_HostMachineStatus = value;
                if (value)
                {
                    HostMachineStatusVisibility = Visibility.Collapsed;
                }
                else
                {
                    HostMachineStatusVisibility = Visibility.Visible;
                }
            }
        }

        public Visibility HostMachineStatusVisibility
        {
            get
            {
                return m_HostMachineStatusVisibility;
            }
            set
            {
                m_HostMachineStatusVisibility = value;
                this.RaisePropertyChanged("HostMachineStatusVisibility");
            }
        }

        /// <summary>
        /// 控制键盘是否显示
        /// </summary>
        public bool ShowKbPopup
        {
            get
            {
                return m_ShowKbPopup;
            }
            set
            {
                m_ShowKbPopup = value;
                this.RaisePropertyChanged("ShowKbPopup");
            }
        }
        #endregion

        #region 命令
        /// <summary>
        /// 选择桌台区域命令
        /// </summary>
        public ICommand SelectedTableTypeCommand
        {
            get
            {
                // Each read of a command property builds a new RelayCommand bound to the same
                // action method.
                return new RelayCommand(ActionSelectedTableArea);
            }
        }

        /// <summary>
        /// 选择桌台命令
        /// </summary>
        public ICommand SelectedTableCommand
        {
            get
            {
                return new RelayCommand(ActionSelectedTable);
            }
        }

        /// <summary>
        /// 会员登录命令
        /// </summary>
        public ICommand MemberLoginCommand
        {
            get
            {
                return new RelayCommand(ActionMemberLogin);
            }
        }

        /// <summary>
        /// 桌台下单命令
        /// </summary>
        public ICommand TableOrderCommand
        {
            get
            {
                return new RelayCommand(ActionTableOrder);
            }
        }

        /// <summary>
        /// 桌台并台
        /// </summary>
        public ICommand TableUnionOrderCommand
        {
            get
            {
                return new RelayCommand(ActionTableUnionOrder);
            }
        }

        /// <summary>
        /// 桌台锁定命令
        /// </summary>
        public ICommand TableLockCommand
        {
            get
            {
                return new RelayCommand(ActionTableLock);
            }
        }

        /// <summary>
        /// 桌台清理命令
        /// </summary>
        public ICommand TableClearCommand
        {
            get
            {
                return new RelayCommand(ActionTableClear);
            }
        }

        /// <summary>
        /// 桌台取消
        /// </summary>
        public ICommand TableCancelCommand
        {
            get
            {
                return new RelayCommand(ActionTableCancel);
            }
        }

        /// <summary>
        /// 桌台合并
        /// </summary>
        public ICommand TableCombineCommand
        {
            get
            {
                return new RelayCommand(ActionTableCombine);
            }
        }

        /// <summary>
        /// 大台
        /// </summary>
        public ICommand TableDaTaiCommand
        {
            get
            {
                return new RelayCommand(ActionTableDaTai);
            }
        }

        /// <summary>
        /// 桌台转台
        /// </summary>
        public ICommand TableChangeCommand
        {
            get
            {
                return new RelayCommand(ActionTableChange);
            }
        }

        /// <summary>
        /// 补打简易小票
        /// </summary>
        public ICommand TableRePrintCommand
        {
            get
            {
                return new RelayCommand(ActionTableRePrint);
            }
        }

        /// <summary>
        /// 临时结算
        /// </summary>
        public ICommand TempPayCommand
        {
            get
            {
                return new RelayCommand(ActionTempPay);
            }
        }

        /// <summary>
        /// 买单
        /// </summary>
        public ICommand PayCommand
        {
            get
            {
                return new RelayCommand(ActionPay);
            }
        }

        /// <summary>
        /// 桌台左翻
        /// </summary>
        public ICommand TablePageUpCommand
        {
            get
            {
                return new RelayCommand(TablePageUp);
            }
        }

        /// <summary>
        /// 桌台右翻
        /// </summary>
        public ICommand TablePageDownCommand
        {
            get
            {
                return new RelayCommand(TablePageDown);
            }
        }

        /// <summary>
        /// 桌台类型下一页
        /// </summary>
        public ICommand TableTypePageDownCommand
        {
            get
            {
                return new RelayCommand(TableTypePageDown);
            }
        }

        /// <summary>
        /// 桌台类型上一页
        /// </summary>
        public ICommand TableTypePageUpCommand
        {
            get
            {
                return new RelayCommand(TableTypePageUp);
            }
        }

        /// <summary>
        /// 重新编辑人数
        /// </summary>
        public ICommand EditPersonCommand
        {
            get
            {
                return new RelayCommand(EditPerson);
            }
        }

        /// <summary>
        /// 并台买单
        /// </summary>
        public ICommand UnionPayCommand
        {
            get
            {
                return new RelayCommand(ActionUnionPay);
            }
        }

        public ICommand TableStatusFilterCommand
        {
            get
            {
                // Passes the command parameter on to TableStatusFilter unchanged.
                return new RelayCommand<object>(TableStatusFilter);
            }
        }

        public ICommand ShowKeyboardCommand
        {
            get
            {
                return new RelayCommand(ActionShowKeyboard);
            }
        }

        private void ActionShowKeyboard()
        {
            // Toggles the on-screen keyboard popup.
            ShowKbPopup = !ShowKbPopup;
        }

        /// <summary>
        /// 合并附属桌台显示
        /// </summary>
        public ICommand ClickConbimeFlagCommand
        {
            get
            {
                return new RelayCommand<object>(ClickConbimeFlagInfo);
            }
        }

        private void ClickConbimeFlagInfo(object obj)
        {
            // Expects the clicked Button as the parameter. A null parameter returns, and the
            // button's DataContext table supplies the main table name shown in the tooltip.
            Button button = (Button)obj;
            if (button == null)
            {
                return;
            }
            tableMasterTmpDto _f = (tableMasterTmpDto)button.DataContext;
            if (_f != null)
            {
                CMessageBox.ToopTipShow(button, "主台号:" + _f.tmp.unitablename);
            }
        }

        #endregion
    }
}
