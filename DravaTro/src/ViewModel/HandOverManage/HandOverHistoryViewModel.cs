/*
 * Loads every handover record newest first and selects the first one, which starts loading that
 * record's details. Each selection clears the shared result lists. It then runs the detail query
 * and each enabled statistics query in parallel on the thread pool, and builds four text versions
 * of the handover from the filled lists. The last version is joined into the header text and
 * passed to HandOverFormatHandler on the UI dispatcher; the other three are kept for printing.
 * Printing turns the header and those three versions into ticket lines on a background task while
 * the screen closes at once.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.ClientModels;
using Models.DtoModels;
using Models.PrintModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SeviceLayer;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.HandOverManage
{
    // 交班记录视图
    public class HandOverHistoryViewModel : BaseViewModel
    {
        /// <summary>
        /// Receives the joined header text built by GetInfoData. The call goes through the UI
        /// dispatcher without a null check, so a handler must be attached before a selection's
        /// queries finish.
        /// </summary>
        public delegate void delegateFormatHandOver(string text);
        public delegateFormatHandOver HandOverFormatHandler;
        /// <summary>
        /// The four text versions are rebuilt for every selection. The first three become the
        /// printed sections in SetSysOrgInfo, and the fourth only feeds titleStr.
        /// </summary>
        List<string> prtList1;
        List<string> prtList2;
        List<string> prtList3;
        List<string> prtList4;
        private readonly IHandOverBusiness dal = new HandOverBusiness();
        private readonly IApiHandOverBusiness apidal = new ApiHandOverBusiness();
        private readonly IPrnModelBusiness pmdal = new PrnModelBusiness();
        /// <summary>
        /// Only the value "sellsum" changes ordering: each statistics list is then sorted by rramt,
        /// highest first. Any other value keeps the order the query returned.
        /// </summary>
        private string sortType;

        public HandOverHistoryViewModel(string sorttype, bool ProFlag, bool ProTypeFlag, bool RetireFlag, bool PresentFlag)
        {
            sortType = sorttype;
            // The flags are stored before InitInfoSysData because selecting the first record
            // immediately reads them to decide which queries to start.
            this.ProFlag = ProFlag;
            this.ProTypeFlag = ProTypeFlag;
            this.RetireFlag = RetireFlag;
            this.PresentFlag = PresentFlag;
            InitInfoSysData();
        }

        #region 属性

        private ObservableCollection<t_sale_jkdDto> _JKDList = new ObservableCollection<t_sale_jkdDto>();
        public ObservableCollection<t_sale_jkdDto> JKDList
        {
            get { return _JKDList; }
            set
            {
                _JKDList = value;
                RaisePropertyChanged(() => JKDList);
            }
        }

        private t_sale_jkdDto _SelectedJKD;
        public t_sale_jkdDto SelectedJKD
        {
            get { return _SelectedJKD; }
            set
            {
                // The field is set before GetInfoData because every query reads SelectedJKD.
                // GetInfoData is async void, so the setter returns once the queries have started,
                // before the lists are filled.
                _SelectedJKD = value;
                GetInfoData();
                RaisePropertyChanged(() => SelectedJKD);
            }
        }

        private List<t_sale_jkd_detailDto> _JKDFlowList = new List<t_sale_jkd_detailDto>();
        public List<t_sale_jkd_detailDto> JKDFlowList
        {
            get { return _JKDFlowList; }
            set
            {
                _JKDFlowList = value;
                RaisePropertyChanged("JKDFlowList");
            }
        }

        /// <summary>
        /// Each flag enables one statistics query in GetTranDataActionAsync. The flags are read
        /// only when a record is selected, so a later change affects the next selection only.
        /// </summary>
        private bool _ProFlag = false;//菜品销售统计
        public bool ProFlag { get { return _ProFlag; } set { _ProFlag = value; } }
        private bool _ProTypeFlag = false;//分类统计
        public bool ProTypeFlag { get { return _ProTypeFlag; } set { _ProTypeFlag = value; } }
        private bool _RetireFlag = false;//退菜统计
        public bool RetireFlag { get { return _RetireFlag; } set { _RetireFlag = value; } }
        private bool _PresentFlag = false;//赠送菜品统计
        public bool PresentFlag { get { return _PresentFlag; } set { _PresentFlag = value; } }
        #endregion

        #region 命令

        /// <summary>
        /// Each read of the property builds a new RelayCommand.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(GoQuitFunc); }
        }

        private void GoQuitFunc()
        {
            BaseClose();
        }

        public ICommand PrintCommand
        {
            get { return new RelayCommand(GoPrintFunc); }
        }

        #endregion

        #region 方法

        private void InitInfoSysData()
        {
            List<t_sale_jkdDto> jkdlist = dal.GetSaleJKDList();

            // If the query returns null, JKDList keeps its current collection, which starts empty,
            // and nothing is selected.
            if (jkdlist != null)
            {
                // Records are sorted by createtime, latest first, so the most recently created
                // handover becomes JKDList[0] and is selected below.
                JKDList = jkdlist.OrderByDescending(c => c.createtime).ToObservableCollection();
            }
            if (JKDList != null && JKDList.Count > 0)
            {
                SelectedJKD = JKDList[0];
            }
        }

        private readonly SemaphoreSlim infoLock = new SemaphoreSlim(1, 1);

        //获取信息数据
        private async void GetInfoData()
        {
            t_sale_jkdDto jkd = SelectedJKD;
            await infoLock.WaitAsync();
            try
            {
                // The lists are cleared in place because the statistics loaders append to them with
                // AddRange. Without this, rows from the previous selection would mix with the new
                // ones.
                InitTabItemSource();//清空列表
                // WhenAll waits for the detail task plus one task per enabled flag. The continuation
                // then reads every list the tasks filled.
                await Task.WhenAll(GetTranDataActionAsync());
                if (jkd != SelectedJKD)
                {
                    return;
                }
                //获取交接班打印数据
                prtList1 = dal.GetJKDHistoryPrintInfo(SelectedJKD, JKDFlowList, prolist, typelist, retirelist, presentlist, 32);
                prtList2 = dal.GetJKDHistoryPrintInfo(SelectedJKD, JKDFlowList, prolist, typelist, retirelist, presentlist, 40);
                prtList3 = dal.GetJKDHistoryPrintInfo(SelectedJKD, JKDFlowList, prolist, typelist, retirelist, presentlist, 110);
                prtList4 = dal.GetJKDHistoryPrintInfo(SelectedJKD, JKDFlowList, prolist, typelist, retirelist, presentlist, 42);
                string titleStr = string.Join("", prtList4);
                this.titleStr = titleStr;

                //更换交接班文字头部
                Application.Current.Dispatcher.Invoke(() => HandOverFormatHandler(titleStr));
            }
            finally
            {
                infoLock.Release();
            }
        }

        private List<HandOverProTypeDto> prolist;//菜品销售统计
        private List<HandOverProTypeDto> typelist;//分类统计
        private List<HandOverProTypeDto> retirelist;//退菜统计
        private List<HandOverProTypeDto> presentlist;//赠送菜品统计

        //清空加载数据
        private void InitTabItemSource()
        {

            // Each list is either emptied or created, so the queries and the builders never see
            // null.
            if (JKDFlowList != null) { JKDFlowList.Clear(); } else { JKDFlowList = new List<t_sale_jkd_detailDto>(); }
            if (prolist != null) { prolist.Clear(); } else { prolist = new List<HandOverProTypeDto>(); }
            if (typelist != null) { typelist.Clear(); } else { typelist = new List<HandOverProTypeDto>(); }
            if (retirelist != null) { retirelist.Clear(); } else { retirelist = new List<HandOverProTypeDto>(); }
            if (presentlist != null) { presentlist.Clear(); } else { presentlist = new List<HandOverProTypeDto>(); }

        }
        private List<Task> GetTranDataActionAsync()
        {
            List<Task> actionList = new List<Task>();
            // The detail query always runs, and each enabled flag adds one more task. For example,
            // ProFlag and RetireFlag set gives three tasks.
            actionList.Add(Task.Run(() => GetJKDFlowListData()));
            if (this.ProFlag)
            {
                actionList.Add(Task.Run(() => GetJKDProListData()));
            }
            if (this.ProTypeFlag)
            {
                actionList.Add(Task.Run(() => GetJKDTypeListData()));
            }
            if (this.RetireFlag)
            {
                actionList.Add(Task.Run(() => GetJKDRefundListData()));
            }
            if (this.PresentFlag)
            {
                actionList.Add(Task.Run(() => GetJKDPresentListData()));
            }


            return actionList;
        }
        /// <summary>
        /// 加载交班流水列表
        /// </summary>
        private void GetJKDFlowListData()
        {
            // The list is replaced rather than appended, and the setter raises JKDFlowList's
            // change notification from the worker thread.
            JKDFlowList = dal.GetSaleJKDDetailList(SelectedJKD.flowid);
        }
        /// <summary>
        /// 加载菜品销售统计列表
        /// </summary>
        private void GetJKDProListData()
        {
            Log4NetService.NotesToFile("开始查询菜品销售统计数量,线程");
            Stopwatch sw = new Stopwatch();
            sw.Start();
            List<HandOverProTypeDto> dataList = dal.GetJKDProductDataList(SelectedJKD);
            // A null result leaves prolist empty, and the closing log shows a blank count.
            if (dataList != null)
            {
                prolist.AddRange(dataList);
                if (sortType == "sellsum")
                {
                    // The sort replaces the field with a new list. For example, rramt values 5,
                    // 12, 8 become 12, 8, 5, and GetInfoData then reads the sorted list.
                    prolist = prolist.OrderByDescending(p => p.rramt).ToList();
                }
            }
            sw.Stop();
            Log4NetService.NotesToFile($"结束查询菜品销售统计数量，一共加载菜品数量{dataList?.Count}，消耗{sw.ElapsedMilliseconds}ms");
        }
        /// <summary>
        /// 加载菜品分类统计列表
        /// </summary>
        private void GetJKDTypeListData()
        {
            Log4NetService.NotesToFile("开始查询菜品分类统计数量,线程");
            Stopwatch sw = new Stopwatch();
            sw.Start();
            List<HandOverProTypeDto> dataList = dal.GetJKDTypeDataList(SelectedJKD);
            if (dataList != null)
            {
                // Same pattern as the product loader: append to the cleared list, then re-sort by
                // rramt only for "sellsum".
                typelist.AddRange(dataList);
                if (sortType == "sellsum")
                {
                    typelist = typelist.OrderByDescending(p => p.rramt).ToList();
                }
            }
            sw.Stop();
            Log4NetService.NotesToFile($"结束查询菜品分类统计数量，一共加载菜品分类数量{dataList?.Count}，消耗{sw.ElapsedMilliseconds}ms");
        }
        /// <summary>
        /// 加载退菜统计列表
        /// </summary>
        private void GetJKDRefundListData()
        {
            Log4NetService.NotesToFile("开始查询退菜统计数量,线程");
            Stopwatch sw = new Stopwatch();
            sw.Start();
            List<HandOverProTypeDto> dataList = dal.GetJKDRefundProductDataList(SelectedJKD);
            if (dataList != null)
            {
                // Returned items follow the same append and optional rramt sort as the other
                // statistics.
                retirelist.AddRange(dataList);
                if (sortType == "sellsum")
                {
                    retirelist = retirelist.OrderByDescending(p => p.rramt).ToList();
                }
            }
            sw.Stop();
            Log4NetService.NotesToFile($"结束查询退菜统计数量，一共加载退菜数量{dataList?.Count}，消耗{sw.ElapsedMilliseconds}ms");
        }
        /// <summary>
        /// 加载赠送统计列表
        /// </summary>
        private void GetJKDPresentListData()
        {
            Log4NetService.NotesToFile("开始查询赠送菜品统计数量,线程");
            Stopwatch sw = new Stopwatch();
            sw.Start();
            List<HandOverProTypeDto> dataList = dal.GetJKDPresentProductDataList(SelectedJKD);
            if (dataList != null)
            {
                // Free items follow the same append and optional rramt sort as the other
                // statistics.
                presentlist.AddRange(dataList);
                if (sortType == "sellsum")
                {
                    presentlist = presentlist.OrderByDescending(p => p.rramt).ToList();
                }
            }
            sw.Stop();
            Log4NetService.NotesToFile($"结束查询赠送菜品统计数量，一共加载菜品数量{dataList?.Count}，消耗{sw.ElapsedMilliseconds}ms");
        }
        //交接班的文字头部信息
        string titleStr = "";
        //格式化交接班文字信息-打印机使用
        void SetSysOrgInfo()
        {
            // Each '\n'-separated line becomes one ticket line. A line containing ★ or ◆ is passed
            // through SubStringByCharCenter with that mark, ★ checked first, so a line with both
            // uses ★.
            List<string> topList = new List<string>(titleStr.Split('\n'));
            List<PrnTicketInfo> PnTiList = new List<PrnTicketInfo>();
            foreach (string HobjItem in topList)
            {
                PrnTicketInfo AddPrnItem = new PrnTicketInfo();
                if (HobjItem?.Contains("★") == true)
                {
                    AddPrnItem.sPrnLineStr = StringExtensions.SubStringByCharCenter(HobjItem, 46, "★", 1);
                }
                else if (HobjItem?.Contains("◆") == true)
                {
                    AddPrnItem.sPrnLineStr = StringExtensions.SubStringByCharCenter(HobjItem, 46, "◆", 1);
                }
                else
                {
                    AddPrnItem.sPrnLineStr = HobjItem;
                }
                // Every header line gets the same fixed format values; the section lines below use
                // the same values.
                AddPrnItem.iUnderLine = 0;
                AddPrnItem.iPrnFontNo = 8;
                AddPrnItem.iSolid = 0;
                AddPrnItem.iHeigtTimes = 0;
                PnTiList.Add(AddPrnItem);
            }

            // The three section lists go into the object array in order prtList1, prtList2,
            // prtList3. They use the versions from the last loaded selection.
            List<PrnTicketInfo> prtList1Listmodle = new List<PrnTicketInfo>();
            List<PrnTicketInfo> prtList2Listmodle = new List<PrnTicketInfo>();
            List<PrnTicketInfo> prtList3Listmodle = new List<PrnTicketInfo>();
            if (prtList1 == null || prtList2 == null || prtList3 == null)
            {
                Log4NetService.NotesToFile("交接班打印失败,原因:打印数据未加载");
                return;
            }
            foreach (string strlist in prtList1)
            {
                PrnTicketInfo AddPrnItem = new PrnTicketInfo();
                AddPrnItem.sPrnLineStr = strlist;
                AddPrnItem.iUnderLine = 0;
                AddPrnItem.iPrnFontNo = 8;
                AddPrnItem.iSolid = 0;
                AddPrnItem.iHeigtTimes = 0;
                prtList1Listmodle.Add(AddPrnItem);
            }
            foreach (string strlist in prtList2)
            {
                PrnTicketInfo AddPrnItem = new PrnTicketInfo();
                AddPrnItem.sPrnLineStr = strlist;
                AddPrnItem.iUnderLine = 0;
                AddPrnItem.iPrnFontNo = 8;
                AddPrnItem.iSolid = 0;
                AddPrnItem.iHeigtTimes = 0;
                prtList2Listmodle.Add(AddPrnItem);
            }
            foreach (string strlist in prtList3)
            {
                PrnTicketInfo AddPrnItem = new PrnTicketInfo();
                AddPrnItem.sPrnLineStr = strlist;
                AddPrnItem.iUnderLine = 0;
                AddPrnItem.iPrnFontNo = 8;
                AddPrnItem.iSolid = 0;
                AddPrnItem.iHeigtTimes = 0;
                prtList3Listmodle.Add(AddPrnItem);
            }

            object[] contextkeyValue = new object[] { prtList1Listmodle, prtList2Listmodle, prtList3Listmodle };

            // A failed result is only logged. The screen has already closed by then, so the user
            // gets no message.
            var result = pmdal.PrintAllTicketInfo(null, 10, null, PnTiList, contextkeyValue, 0);
            if (!result.Success)
            {
                Log4NetService.NotesToFile("交接班打印失败,原因:" + result.Message);
            }
        }
        /// <summary>
        /// 开启快餐台班打印.
        /// </summary>
        private void GoPrintFunc()
        {
            //开启线程执行数据打印
            Task.Run(() => SetSysOrgInfo());
            BaseOKClose();
        }
        #endregion
    }
}
