/*
 * Drives the pickup-number calling screen. It pages through sale-take orders filtered by
 * TakeStatus and InputCode, shows the selected order's dish lines and totals, and announces its
 * number by speech. Every list refresh goes through LoadSaleTakeList, which chains loads one after
 * another on background tasks, and the results reach bound properties through the WPF dispatcher.
 * A change to InputCode or to the status filter, a call, a take, or a message-bus notification
 * each reload page 1, while selecting an order loads its details. Calling moves an order from
 * status 1 to 2, and taking sets it to status 3.
 */
using Models.DtoModels;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.IWebApiBusiness;
using System;
using Models;
using SeviceLayer;
using Models.ReportModels;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using VelmeVel.ViewModelHelper;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.ObjectModel;
using Models.DataModels;
using Models.BaseModels;
using ComBusinessLayer.IBaseBusiness;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Text;

namespace DravaTro.ViewModel.VoiceCallManage
{
    /// <summary>
    /// 叫号管理
    /// </summary>
    public class VoiceCallManageViewModel : BaseViewModel
    {
        private IApiSaleTakeBusiness apiSaleTakeBiz = new ApiSaleTakeBusiness();

        private ISaleDetailTmpBusiness saleDetailTmpBiz = new SaleDetailTmpBusiness();

        /// <summary>
        /// 选中的外卖
        /// </summary>
        public t_sale_takeDto SelectTake
        {
            get => _SelectTake;
            set
            {
                _SelectTake = value;
                RaisePropertyChanged(() => SelectTake);
                // Every assignment starts a detail load, including the automatic selection after a
                // list load; LoadTableInfo ignores a null value.
                LoadTableInfo();
            }
        }

        /// <summary>
        /// 外卖列表
        /// </summary>
        public ObservableCollection<t_sale_takeDto> SaleTakeList
        {
            get => _SaleTakeList;
            set
            {
                _SaleTakeList = value;
                RaisePropertyChanged(() => SaleTakeList);
            }
        }

        /// <summary>
        /// 菜品列表
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> TakeDetailList
        {
            get => _TakeDetailList;
            set
            {
                _TakeDetailList = value;
                RaisePropertyChanged(() => TakeDetailList);
            }
        }

        /// <summary>
        /// 叫号按钮
        /// </summary>
        public bool CallButtonEnabled
        {
            get => _CallButtonEnabled;
            set
            {
                _CallButtonEnabled = value;
                RaisePropertyChanged(() => CallButtonEnabled);
            }
        }


        /// <summary>
        /// 外卖状态
        /// </summary>
        public int TakeStatus
        {
            get => _TakeStatus;
            set
            {
                _TakeStatus = value;
                RaisePropertyChanged(() => TakeStatus);
            }
        }

        /// <summary>
        /// 输入编码
        /// </summary>
        public string InputCode
        {
            get => _InputCode;
            set
            {
                _InputCode = value;
                RaisePropertyChanged(() => InputCode);
                // Each change of the code reloads page 1, so the list follows whatever is
                // currently entered.
                LoadSaleTakeList(1);
            }
        }

        /// <summary>
        /// 外卖分页页脚
        /// </summary>
        public PageFooterModel PageFooter
        {
            get => _PageFooter;
            set
            {
                _PageFooter = value;
                RaisePropertyChanged(() => PageFooter);
            }
        }

        /// <summary>
        /// 菜品宽度
        /// </summary>
        public double TakeItemWidth
        {
            get => _TakeItemWidth;
            set
            {
                _TakeItemWidth = value;
                RaisePropertyChanged(() => TakeItemWidth);
            }
        }

        public tableMasterTmpDto CurrentTable
        {
            get => _CurrentTable;
            set
            {
                _CurrentTable = value;
                RaisePropertyChanged(() => CurrentTable);
            }
        }

        /// <summary>
        /// 叫号分类1计数
        /// </summary>
        public int Status1Count
        {
            get => _Status1Count;
            set
            {
                _Status1Count = value;
                RaisePropertyChanged(() => Status1Count);
                // StatusCount is computed from the three counts, so its change is raised here as
                // well to refresh its bindings.
                RaisePropertyChanged(() => StatusCount);
            }
        }

        /// <summary>
        /// 叫号分类2计数
        /// </summary>
        public int Status2Count
        {
            get => _Status2Count;
            set
            {
                _Status2Count = value;
                RaisePropertyChanged(() => Status2Count);
                RaisePropertyChanged(() => StatusCount);
            }
        }

        /// <summary>
        /// 叫号分类3计数
        /// </summary>
        public int Status3Count
        {
            get => _Status3Count;
            set
            {
                _Status3Count = value;
                RaisePropertyChanged(() => Status3Count);
                RaisePropertyChanged(() => StatusCount);
            }
        }

        /// <summary>
        /// 领标数量
        /// </summary>
        public int StatusCount
        {
            get
            {
                // Computed on each read: counts 2, 5 and 1 give 8.
                return _Status1Count + _Status2Count + _Status3Count;
            }
            set
            {
                _StatusCount = value;
                RaisePropertyChanged(() => StatusCount);
            }
        }

        /// <summary>
        /// 上一页
        /// </summary>
        public ICommand PageUpCommand
        {
            get
            {
                return new RelayCommand(
                        () =>
                        {
                            DoPageUpCommand();
                        }
                    );
            }
        }

        /// <summary>
        ///  下一页
        /// </summary>
        public ICommand PageDownCommand
        {
            get
            {
                return new RelayCommand(
                        () =>
                        {
                            DoPageDownCommand();
                        }
                    );
            }
        }

        /// <summary>
        /// 选择外卖状态
        /// </summary>
        public ICommand SelectTakeStatusCommand
        {
            get
            {
                return new RelayCommand<object>(
                        (a) =>
                        {
                            DoSelectTakeStatusCommand(a);
                        }
                    );
            }
        }

        /// <summary>
        /// 叫号命令
        /// </summary>
        public ICommand CallCommand
        {
            get
            {
                return new RelayCommand<object>(
                        (a) =>
                        {
                            DoCallCommand(a);
                        }
                    );
            }
        }

        /// <summary>
        /// 领取命令
        /// </summary>
        public ICommand TakeCommand
        {
            get
            {
                return new RelayCommand<object>(
                        (a) =>
                        {
                            DoTakeCommand(a);
                        }
                    );
            }
        }

        private t_sale_takeDto _SelectTake;

        private ObservableCollection<t_sale_takeDto> _SaleTakeList = new ObservableCollection<t_sale_takeDto>();

        private ObservableCollection<t_sale_detail_tmpDto> _TakeDetailList = new ObservableCollection<t_sale_detail_tmpDto>();

        /// <summary>
        /// Starts at 1, so the first load queries status 1 orders.
        /// </summary>
        private int _TakeStatus = 1;

        private bool _CallButtonEnabled;

        private string _InputCode;

        private PageFooterModel _PageFooter;

        private double _TakeItemWidth;

        private tableMasterTmpDto _CurrentTable;

        private int _Status1Count = 0;

        private int _Status2Count = 0;

        private int _Status3Count = 0;

        private int _StatusCount = 0;

        /// <summary>
        /// Tail of the chain of list loads; each new load is queued as a continuation of it.
        /// </summary>
        private Task _voiceCallTask;

        /// <summary>
        /// Guards the read and replacement of _voiceCallTask, so two callers cannot both chain onto
        /// the same previous task.
        /// </summary>
        private readonly object _loadLock = new object();

        public VoiceCallManageViewModel()
        {
            // The page size must be set before the first load, because LoadSaleTakeData sends
            // PageFooter.PageSize with the query.
            InitPageSize();
            TakeStatus = 1;
            LoadSaleTakeList(1);

            // Assigning null drops any handler left by an earlier instance, so only this instance
            // reacts to refresh messages.
            MsgBusiness.RefreshVoiceCallAction = null;
            MsgBusiness.RefreshVoiceCallAction += (a) =>
            {
                if (a["note"] == null) {
                    return;
                }

                // The note is parsed as a JSON object. A note that is missing, or that has no
                // machno or nickname, triggers no refresh.
                var noteObj = (JObject)JsonConvert.DeserializeObject(a["note"].ToString());

                if(noteObj==null || noteObj["machno"]== null || noteObj["nickname"] == null)
                {
                    return;
                }

                var machno = noteObj["machno"].ToString();
                var nickname = noteObj["nickname"].ToString();

                // A notification that carries this machine's number together with the nickname
                // 超声呼叫 is ignored. Every other notification reloads page 1, including ones from
                // other machines.
                if(machno.Equals(CommBusiness.GetMachNo()) && nickname== "超声呼叫")
                {
                    return;
                }

                LoadSaleTakeList(1);
            };
        }


        /// <summary>
        /// 初始化页面大小
        /// </summary>
        public void InitPageSize()
        {

            PageFooter = new PageFooterModel();

            // Fixed offsets totalling 204 are subtracted from the main height, and the rest is
            // divided by 101 and truncated. For example, MainHeight 900 gives (900-204)/101 =
            // 6.89, so the page size is 6.
            var h = (int)(( CommViewModel.MainHeight - 47 - 46 - 63 - 48) / 101);

            // The width offsets total 796, so a MainWidth of 1400 leaves 604.
            TakeItemWidth = CommViewModel.MainWidth - 378 - 328 - 20 - 70;

            PageFooter.PageSize = h;
        }

        /// <summary>
        /// 叫号
        /// </summary>
        private void DoCallCommand(object a)
        {
            if (a != null)
            {
                // A row passed as the command parameter becomes the selection, which also loads
                // its details. With no parameter, the current selection is used.
                SelectTake = (t_sale_takeDto)a;
            }

            if (SelectTake == null)
            {
                CMessageBox.Show("请选择叫号的外卖信息！", 3, "");
                return;
            }
            // Speech starts on a background task before the status update, so it plays even if
            // that update fails.
            Task.Run(() => this.callVoice());

            // Only status 1 is moved to 2. An order already at status 2 or 3 is announced again
            // without any status change.
            if (SelectTake.status == 1)
            {
                var result = apiSaleTakeBiz.UpdateSaleTakeStatus(SelectTake, 2);
                if (!result.Success)
                {
                    CMessageBox.Show(result.Message, 3, "");
                    return;
                }

                LoadSaleTakeList(1);
            }

            CMessageBox.ShowOKTips(SelectTake.flowno + "开始叫号！", 1);
        }

        /// <summary>
        /// 领取
        /// </summary>
        private void DoTakeCommand(object a)
        {
            // Taking needs the row as its parameter. Without it nothing happens, unlike calling,
            // which falls back to the current selection.
            if (a == null)
            {
                return;
            }

            SelectTake = (t_sale_takeDto)a;

            // Any status other than 3 is set to 3, so an order at status 1 can be taken without
            // being called first.
            if (SelectTake.status != 3)
            {
                var result = apiSaleTakeBiz.UpdateSaleTakeStatus(SelectTake, 3);
                if (!result.Success)
                {
                    CMessageBox.Show(result.Message, 3, "");
                    return;
                }

                LoadSaleTakeList(1);
            }
        }

        /// <summary>
        /// 选择外卖状态
        /// </summary>
        private void DoSelectTakeStatusCommand(object a)
        {
            if (a==null)
            {
                return;
            }
            // The parameter goes through Convert.ToInt32, so a string value such as "2" is
            // accepted. The filter always restarts at page 1.
            TakeStatus = Convert.ToInt32(a);
            LoadSaleTakeList(1);
        }

        private void LoadSaleTakeList(int pageIndex)
        {
            lock (_loadLock)
            {
            // Task.FromResult(0) gives the first load a completed task to start from. Each
            // continuation blocks until its own load has finished, so loads run strictly in
            // request order and their dispatcher updates are queued in that same order.
            var previous = _voiceCallTask ?? Task.FromResult(0);
            _voiceCallTask = previous.ContinueWith(_ =>
            {
                try
                {

                    this.LoadSaleTakeData(pageIndex).Wait();
                }
                catch (Exception ex)
                {
                    // Failures are logged and swallowed, so the chain carries on with the next
                    // queued load.
                    Log4NetService.NotesToFile("VoiceCallManage" + ex.Message);
                }
            }, TaskScheduler.Default);
            }
        }


        /// <summary>
        /// 获取按编码关键字查询订单信息
        /// </summary>
        private Task LoadSaleTakeData(int pageIndex)
        {

            return Task.Run( () =>
            {

                // The call button stays disabled unless this load ends with the single-match
                // automatic selection below.
                CallButtonEnabled = false;

                var result = apiSaleTakeBiz.GetSaleTakeList(TakeStatus, InputCode, PageFooter.PageSize,pageIndex);

                if (!result.Success)
                {
                    return;
                }

                // CurrentPage is set as soon as the call succeeds, before the returned data is
                // checked.
                PageFooter.CurrentPage = pageIndex;

                if (result.ArrayData == null)
                {
                    return;
                }

                // Row and page totals are refreshed only on page 1, so paging keeps the totals
                // from the last page-1 load. ArrayData is read by position: 0 is the row count, 1
                // the page count, 2 the orders, and 3 to 5 the three status counts.
                if (pageIndex == 1)
                {
                    PageFooter.RowCount = 0;
                    if (result.ArrayData[0] != null)
                    {
                        PageFooter.RowCount = Convert.ToInt32(result.ArrayData[0]);
                    }

                    PageFooter.PageCount = 0;
                    if (result.ArrayData[1] != null)
                    {
                        PageFooter.PageCount = Convert.ToInt32(result.ArrayData[1]);
                    }

                   

                }

                // The bound collection and the counts are replaced on the UI thread through the
                // dispatcher.
                Application.Current.Dispatcher.BeginInvoke(
                                                            new Action(
                                                            () =>
                                                            {
                                                                this.SaleTakeList = (ObservableCollection<t_sale_takeDto>)result.ArrayData[2];

                                                                Status1Count = (int)result.ArrayData[3];

                                                                Status2Count = (int)result.ArrayData[4];

                                                                Status3Count = (int)result.ArrayData[5];

                                                                // When there is exactly one match for a non-blank
                                                                // code and that order is not yet at status 3, it is
                                                                // selected and made callable at once.
                                                                if (SaleTakeList.Count() == 1 && !string.IsNullOrWhiteSpace(InputCode) && SaleTakeList[0].status != 3)
                                                                {
                                                                    SelectTake = SaleTakeList[0];
                                                                    CallButtonEnabled = true;
                                                                }
                                                            }
                                                            ));

            });
        }


        /// <summary>
        /// 加载桌台信息
        /// </summary>
        private void LoadTableInfo()
        {
            if (SelectTake == null)
            {
                return;
            }

            if (CurrentTable == null)
            {
                // The table object is created on the first selection and then reused, so later
                // selections overwrite the amounts on the same object.
                CurrentTable = new tableMasterTmpDto();
            }

            CurrentTable.tmp.retailamt = SelectTake.retailamt;
            CurrentTable.tmp.amt = SelectTake.amt;
            CurrentTable.tmp.dscamt = SelectTake.dscamt;

            // Details load off the UI thread.
            Task.Run(() => LoadSaleDetialTask());
        }


        private void LoadSaleDetialTask()
        {
            // The selection is captured here so the results can later be checked against it.
            var take = SelectTake;

            Application.Current.Dispatcher.BeginInvoke(
                                    new Action(
                                    () =>
                                    {
                                        // The previous order's lines are cleared first, so they
                                        // are not shown while the new request runs.
                                        this.TakeDetailList?.Clear();
                                    }
                                 ));


            var result = apiSaleTakeBiz.GetSaleTakeDetailList(take);

            if (!result.Success)
            {
                return;
            }

            var list = (ObservableCollection<t_sale_detail_tmpDto>)result.Data;

            decimal i = 0;
            decimal qty = 0;

            // Lines for which IsCombDetail is true are left out of both the row count and the
            // quantity. For example, lines with qty 2 and 1 plus one combination line give
            // rowcount 2 and qty 3.
            foreach (var item in list)
            {
                if (!saleDetailTmpBiz.IsCombDetail(item))
                {
                    qty = qty + item.qty;
                    i++;
                }
            }
            Application.Current.Dispatcher.BeginInvoke(
                                    new Action(
                                    () =>
                                    {
                                        // If the selection changed while the request ran, these
                                        // results belong to an older order and are dropped.
                                        if (!ReferenceEquals(SelectTake, take))
                                        {
                                            return;
                                        }

                                        this.TakeDetailList = list;

                                        this.CurrentTable.tmp.rowcount = i;
                                        this.CurrentTable.tmp.qty = qty;
                                    }
                                 ));
        }

        private void DoPageUpCommand()
        {
            if (PageFooter == null)
            {
                return;
            }

            // Nothing happens when already on the first page.
            if (PageFooter.CurrentPage > 1)
            {
                LoadSaleTakeList(PageFooter.CurrentPage - 1);
            }
        }

        private void DoPageDownCommand()
        {
            if (PageFooter == null)
            {
                return;
            }

            // Moves forward only while below PageCount, which comes from the last page-1 load.
            if (PageFooter.CurrentPage < PageFooter.PageCount)
            {
                LoadSaleTakeList(PageFooter.CurrentPage + 1);
            }
        }


        private void callVoice()
        {
            // SelectTake is read when the task runs, not when the command fired.
            var flowno = SelectTake.flowno;

            System.Text.StringBuilder sb = new StringBuilder();

            // Each character is followed by 号 so the number is read out one character at a time:
            // flowno "A12" becomes "A号1号2号".
            for (int i = 0; i < flowno.Length; i++)
            {
                sb.Append(flowno.Substring(i, 1));
                sb.Append("号");
            }

            var brodcast = sb.ToString();

            var voiceCall = CommBusiness.voiceCallParamDto.VoiceCallContent;

            // A blank template falls back to the spelled-out number followed by 请领取. Otherwise
            // every {取餐号} placeholder is replaced, and a template without one is spoken unchanged.
            if (string.IsNullOrWhiteSpace(voiceCall))
            {
                voiceCall = brodcast + "请领取";
            }
            else
            {
                voiceCall = voiceCall.Replace("{取餐号}", brodcast);
            }

            int times = 0;
            // VoiceCallTimes is text. "3" gives three announcements with 100 ms pauses between
            // them, while an unparsable value or 0 gives one. A negative number leaves the loop
            // unrun.
            int.TryParse(CommBusiness.voiceCallParamDto.VoiceCallTimes, out times);

            if (times == 0)
            {
                times = 1;
            }

            while (times > 0)
            {
                PlayVoice.Speak(voiceCall, -1);
                times = times - 1;
                if (times > 0)
                {
                    Thread.Sleep(100);
                }
            }

        }
    }
}
