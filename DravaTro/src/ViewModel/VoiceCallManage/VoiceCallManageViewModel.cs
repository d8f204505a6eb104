/*
 * Manages take-out pickup numbers: it pages orders by status, announces numbers by voice and marks
 * orders collected. Every list load goes through LoadTakeList, which starts a background task.
 * That task waits for the previous load, queries one page from the business layer and pushes the
 * results back onto the UI dispatcher. Calling a number puts its flow number into QueueVoice under
 * Locker, and a background thread started in the constructor drains that queue and speaks each
 * number. Selecting an order loads its totals and detail lines, and push messages trigger a reload
 * of page 1.
 */
using DravaTro.Properties;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Models.DtoModels;
using Models.ReportModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.VoiceCallManage
{
    public class VoiceCallManageViewModel : BaseViewModel
    {
        private t_sale_takeDto _selectTake;
        private bool _callButtonEnabled;
        private string _inputCode;
        private PageFooterModel _pageFooter;
        private double _takeItemWidth;
        private tableMasterTmpDto _currentTable;
        private int _status1Count;
        private int _status2Count;
        private int _status3Count;
        private int _statusCount;
        private bool _rightToggleButtonChecked;

        public t_sale_takeDto SelectTake
        {
            get { return _selectTake; }
            set
            {
                _selectTake = value;
                RaisePropertyChanged<Models.DtoModels.t_sale_takeDto>(() => SelectTake);
                // Every assignment reloads the order's totals and detail lines in the background,
                // including assignments made by list loads and by the call and take commands;
                // LoadCurrentTable ignores null.
                LoadCurrentTable();
            }
        }

        public ObservableCollection<t_sale_takeDto> SaleTakeList
        {
            get { return _saleTakeList; }
            set
            {
                _saleTakeList = value;
                RaisePropertyChanged<ObservableCollection<Models.DtoModels.t_sale_takeDto>>(() => SaleTakeList);
            }
        }

        public ObservableCollection<t_sale_detail_tmpDto> TakeDetailList
        {
            get { return _takeDetailList; }
            set
            {
                _takeDetailList = value;
                RaisePropertyChanged<ObservableCollection<Models.DtoModels.t_sale_detail_tmpDto>>(() => TakeDetailList);
            }
        }

        public bool CallButtonEnabled
        {
            get { return _callButtonEnabled; }
            set
            {
                _callButtonEnabled = value;
                RaisePropertyChanged<bool>(() => CallButtonEnabled);
            }
        }

        //选中的状态：1待叫号 2已叫号 3已取菜
        public int TakeStatus
        {
            get { return _takeStatus; }
            set
            {
                _takeStatus = value;
                RaisePropertyChanged<int>(() => TakeStatus);
            }
        }

        public string InputCode
        {
            get { return _inputCode; }
            set
            {
                _inputCode = value;
                RaisePropertyChanged<string>(() => InputCode);
                // Each change to the search code starts a new query from page 1, so the filter
                // takes effect without a separate search step.
                LoadTakeList(1);
            }
        }

        public PageFooterModel PageFooter
        {
            get { return _pageFooter; }
            set
            {
                _pageFooter = value;
                RaisePropertyChanged<Models.ReportModels.PageFooterModel>(() => PageFooter);
            }
        }

        public double TakeItemWidth
        {
            get { return _takeItemWidth; }
            set
            {
                _takeItemWidth = value;
                RaisePropertyChanged<double>(() => TakeItemWidth);
            }
        }

        public tableMasterTmpDto CurrentTable
        {
            get { return _currentTable; }
            set
            {
                _currentTable = value;
                RaisePropertyChanged<Models.DtoModels.tableMasterTmpDto>(() => CurrentTable);
            }
        }

        public int Status1Count
        {
            get { return _status1Count; }
            set
            {
                _status1Count = value;
                RaisePropertyChanged<int>(() => Status1Count);
                RaisePropertyChanged<int>(() => StatusCount);
            }
        }

        public int Status2Count
        {
            get { return _status2Count; }
            set
            {
                _status2Count = value;
                RaisePropertyChanged<int>(() => Status2Count);
                RaisePropertyChanged<int>(() => StatusCount);
            }
        }
        public int Status3Count
        {
            get { return _status3Count; }
            set
            {
                _status3Count = value;
                RaisePropertyChanged<int>(() => Status3Count);
                RaisePropertyChanged<int>(() => StatusCount);
            }
        }

        public int StatusCount
        {
            // The total is always the sum of the three per-status counts, and each of their
            // setters raises the change for StatusCount so the total refreshes with them.
            get { return _status1Count+_status2Count+_status3Count; }
            set
            {
                _statusCount = value;
                RaisePropertyChanged<int>(() => _statusCount);
            }
        }

        public bool RightToggleButtonChecked
        {
            get { return _rightToggleButtonChecked; }
            set
            {
                _rightToggleButtonChecked = value;
                RaisePropertyChanged<bool>(() => RightToggleButtonChecked);
            }
        }

        public ICommand PageUpCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    if (PageFooter == null)
                    {
                        return;
                    }
                    // Pages are numbered from 1, so this only moves back when the list is past the
                    // first page.
                    if (PageFooter.CurrentPage > 1)
                    {
                        LoadTakeList(PageFooter.CurrentPage - 1);
                    }
                });
            }
        }

        public ICommand PageDownCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    if (PageFooter == null)
                    {
                        return;
                    }
                    // PageCount is refreshed only by page-1 loads, so paging forward relies on the
                    // count from the last such load.
                    if (PageFooter.CurrentPage < PageFooter.PageCount)
                    {
                        LoadTakeList(PageFooter.CurrentPage + 1);
                    }
                });
            }
        }

        public ICommand SelectTakeStatusCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand<Object>((o) =>
                {
                    if (o == null)
                    {
                        return;
                    }
                    // The parameter carries the status number (1, 2 or 3) as any convertible
                    // value, such as a string from XAML. The list restarts at page 1 because the
                    // new filter may have fewer pages.
                    TakeStatus = Convert.ToInt32(o);
                    LoadTakeList(1);
                });
            }
        }

        public ICommand CallCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand<Object>((o) =>
                {
                    // A row passed as the parameter becomes the selection. With no parameter the
                    // current selection is called, and with neither the user is warned and nothing
                    // else happens.
                    if (o != null)
                    {
                        SelectTake = (t_sale_takeDto)o;
                    }
                    if (SelectTake == null)
                    {
                        CMessageBox.Show("请选择要叫号的记录！", 3,"");
                        return;
                    }
                    // The Contains check and the Enqueue share the lock with the speaking thread's
                    // Dequeue, so a number that is already waiting is queued only once. For
                    // example, pressing call twice for A012 before it is spoken announces it once.
                    lock (Locker)
                    {
                        //先添加进队列，这样校验队列和添加队列保持原子操作，因为不同线程，对LIST做这2个操作，会出现 前后顺序不一致的情况
                        if (!QueueVoice.Contains(SelectTake.flowno))
                        {
                            QueueVoice.Enqueue(SelectTake.flowno);
                        }
                    }
                    //单号状态改为 已叫号，等待语音叫号

                    BusinessResult result = _saleTakeBusiness.UpdateSaleTakeStatus(SelectTake, 2);
                    // The number is queued before the status changes to 2 (called). If the update
                    // fails, the error is shown and the list is not reloaded.
                    if (!result.Success)
                    {
                        CMessageBox.Show(result.Message, 3,"");
                        return;
                    }
                    // Reloading from page 1 refreshes both the list and the per-status counts
                    // after the change.
                    LoadTakeList(1);
                    CMessageBox.ShowOKTips(SelectTake.flowno + " 正在叫号，请稍等...！",1);

                });
            }
        }

        public ICommand TakeCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand<Object>((o) =>
                {
                    if (o == null)
                    {
                        return;
                    }
                    SelectTake = (t_sale_takeDto)o;
                    // Status 3 means collected. Orders that are already collected are left
                    // untouched, so pressing take twice sends only one update.
                    if (SelectTake.status != 3)
                    {
                        BusinessResult result = _saleTakeBusiness.UpdateSaleTakeStatus(SelectTake, 3);
                        if (!result.Success)
                        {
                            CMessageBox.Show(result.Message, 3,"");
                            return;
                        }
                        LoadTakeList(1);
                    }
                });
            }
        }

        public ICommand GlassSearchButtonCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    RightToggleButtonChecked = true;
                });
            }
        }


        /// <summary>
        /// The speaking thread is marked as a background thread, so it does not keep the process
        /// alive after the application exits.
        /// </summary>
        private System.Threading.Thread th;

        /// <summary>
        /// Loops for the life of the process. Each pass takes at most one number under Locker, then
        /// speaks it outside the lock so the UI thread can keep queuing during speech, then sleeps
        /// 200 ms. With three numbers queued, they are spoken one after another with a 200 ms pause
        /// after each.
        /// </summary>
        private void VoiceSpeak()
        {
            while (true)
            {
                string val = "";
                lock (Locker)
                {
                    try
                    {
                        if (QueueVoice.Count > 0)
                        {
                            val = QueueVoice.Dequeue();
                        }
                    }
                    catch
                    {

                    }
                }

                if (!string.IsNullOrWhiteSpace(val))
                {
                    VoiceCallSpeakBusiness.Speak(val);
                }
                // Without this pause an empty queue would make the loop spin continuously on a CPU
                // core.
                System.Threading.Thread.Sleep(200);
            }
        }

        private void MsgBusiness_RefreshVoiceCallAction(JObject json)
        {
            if (json[Constants.DATA] == null)
            {
                return;
            }

            // The DATA field holds JSON text, so it is parsed a second time to reach the machine
            // number and the message type.
            JObject jobj = (JObject)JsonConvert.DeserializeObject(json[Constants.DATA].ToString());
            if (jobj == null || jobj[Constants.MACHNO] == null || jobj["cType"] == null)
            {
                return;
            }

            var machNo = jobj[Constants.MACHNO].ToString();
            var cType = jobj["cType"].ToString();

            //去享易从的叫号消息推送，本机不刷新
            if (machNo.Equals(CommBusiness.GetMachNo()) && cType == "takecall")
            {
                // A call made on this machine has already reloaded the list in CallCommand, so its
                // own takecall message is skipped. Messages of any other type, or from other
                // machines, reload page 1.
                return;
            }
            LoadTakeList(1);
        }


        private IApiSaleTakeBusiness _saleTakeBusiness = new ApiSaleTakeBusiness();
        private ISaleDetailTmpBusiness _saleDetailTmpBusiness = new SaleDetailTmpBusiness();


        private ObservableCollection<t_sale_takeDto> _saleTakeList = new ObservableCollection<t_sale_takeDto>();
        private ObservableCollection<t_sale_detail_tmpDto> _takeDetailList = new ObservableCollection<t_sale_detail_tmpDto>();

        private int _takeStatus = 1;

        /// <summary>
        /// The UI thread enqueues and the speaking thread dequeues, so every access to this queue
        /// holds Locker.
        /// </summary>
        public Queue<string> QueueVoice = new Queue<string>();
        public object Locker = new object();

        public VoiceCallManageViewModel()
        {
            // The page size must be set before the first load, because LoadTakeListBase passes
            // PageFooter.PageSize to the query.
            InitPageSize();
            TakeStatus = 1;
            LoadTakeList(1);

            //监听消息刷新
            MsgBusiness.RefreshVoiceCallAction = null;
            // Clearing the delegate before subscribing leaves only this instance's handler
            // attached, so no handler from an earlier view model stays subscribed.
            MsgBusiness.RefreshVoiceCallAction += new MsgBusiness.MsgBusinessAction(MsgBusiness_RefreshVoiceCallAction);

            th = new Thread(VoiceSpeak);
            th.IsBackground = true;
            th.SetApartmentState(ApartmentState.STA);//貌似一定要修改线程的单元状态
            th.Start();
        }

        public void InitPageSize()
        {
            PageFooter = new PageFooterModel();
            // The item width is the main width minus both side panels and 100 fixed pixels (5 + 5
            // + 20 + 70).
            TakeItemWidth = CommViewModel.MainWidth - XamlBindingHelper.TableManageViewLeftWidth - 5 - XamlBindingHelper.VoiceCallManageViewRightWidth - 5 - 20 - 70;
            // Rows per page are the main height minus 204 fixed pixels (47 + 46 + 63 + 48),
            // divided by a 101-pixel row and truncated. A 768-pixel height gives 564 / 101 = 5
            // rows.
            int tableRowCount = (int)((CommViewModel.MainHeight - 47 - 46 - 63 - 48)/ 101);
            PageFooter.PageSize = tableRowCount;
        }

        private Task _lastTask;
        private readonly object _loadLocker = new object();
        private void LoadTakeList(int currentPage)
        {

            // Returns at once. Each load is chained after the previous one, so quick paging or
            // typing runs loads one after another in the order they were requested.
            // Exceptions are logged rather than thrown.
            lock (_loadLocker)
            {
                Task previous = _lastTask ?? Task.FromResult(0);
                _lastTask = previous.ContinueWith(t =>
                {
                    try
                    {
                        LoadTakeListBase(currentPage).Wait();
                    }
                    catch (Exception ex)
                    {
                        SeviceLayer.Log4NetService.NotesToFile("分页获取叫号取菜集合失败：" + ex.Message);
                    }
                }, TaskScheduler.Default);
            }
        }

        private Task LoadTakeListBase(int currentPage)
        {
            return Task.Run(new Action(
                 delegate
                 {
                     // The call button stays disabled unless this load finds exactly one
                     // uncollected match for a search code.
                     CallButtonEnabled = false;
                     BusinessResult result = _saleTakeBusiness.GetSaleTakeList(TakeStatus, InputCode, PageFooter.PageSize, currentPage);
                     if (!result.Success)
                     {
                         // When the query fails, nothing on screen changes, not even the current
                         // page.
                         return;
                     }
                     PageFooter.CurrentPage = currentPage;
                     if (result.ArrayData == null)
                     {
                         return;
                     }

                     // ArrayData holds, by position: 0 the row count, 1 the page count, 2 the
                     // page's orders, and 3 to 5 the counts for statuses 1 to 3. Row and page
                     // totals are read only on page 1, and a null entry resets them to 0.
                     if (currentPage == 1)
                     {
                         PageFooter.RowCount = 0;
                         if (result.ArrayData.GetValue(0) != null)
                         {
                             PageFooter.RowCount = Convert.ToInt32(result.ArrayData.GetValue(0));
                         }
                         PageFooter.PageCount = 0;
                         if (result.ArrayData.GetValue(1) != null)
                         {
                             PageFooter.PageCount = Convert.ToInt32(result.ArrayData.GetValue(1));
                         }
                     }
                     // The bound collection and the counts are set on the dispatcher because the
                     // view binds to them.
                     Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                     {
                         SaleTakeList = (ObservableCollection<t_sale_takeDto>)result.ArrayData.GetValue(2);
                         Status1Count = (int)result.ArrayData.GetValue(3);
                         Status2Count = (int)result.ArrayData.GetValue(4);
                         Status3Count = (int)result.ArrayData.GetValue(5);
                         // When a search code narrows the page to exactly one order that is not
                         // yet collected, that order is selected automatically so it can be called
                         // at once.
                         if (SaleTakeList.Count() == 1)
                         {
                             if (!string.IsNullOrWhiteSpace(InputCode))
                             {
                                 if (SaleTakeList[0].status != 3)
                                 {
                                     SelectTake = SaleTakeList[0];
                                     CallButtonEnabled = true;
                                 }
                             }
                         }
                     }), null);
                 }));
        }

        private void LoadCurrentTable()
        {
            if (SelectTake == null)
            {
                return;
            }
            // CurrentTable is created once and reused, so later selections overwrite its tmp
            // totals in place.
            if (CurrentTable == null)
            {
                CurrentTable = new tableMasterTmpDto();
            }
            CurrentTable.tmp.retailamt = SelectTake.retailamt;
            CurrentTable.tmp.amt = SelectTake.amt;
            CurrentTable.tmp.dscamt = SelectTake.dscamt;
            //单据明细
            t_sale_takeDto take = SelectTake;

            Task.Run(new Action(
            delegate
            {

                Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                    // The old lines are cleared first so the previous order's details are not
                    // shown while the new ones load.
                    TakeDetailList?.Clear();
                }), null);

                BusinessResult result = _saleTakeBusiness.GetSaleTakeDetailList(take);
                if (!result.Success)
                {
                    return;
                }
                ObservableCollection<t_sale_detail_tmpDto> list = (ObservableCollection<t_sale_detail_tmpDto>)result.Data;
                decimal rowcount = 0;
                decimal qty = 0;
                // Lines and quantity are counted only for details that IsCombDetail rejects. For
                // lines with qty 2, 1 and 3 where only the last is flagged, rowcount is 2 and qty
                // is 3.
                foreach (var query in list)
                {
                    if (!_saleDetailTmpBusiness.IsCombDetail(query))
                    {
                        qty += query.qty;
                        rowcount++;
                    }
                }
                // The list and the totals go through the dispatcher together, so the view shows
                // the lines and their counts from the same order.
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                    if (!ReferenceEquals(SelectTake, take))
                    {
                        return;
                    }
                    TakeDetailList = list;
                    CurrentTable.tmp.rowcount = rowcount;
                    CurrentTable.tmp.qty = qty;
                }), null);
            }));
        }
    }
}
