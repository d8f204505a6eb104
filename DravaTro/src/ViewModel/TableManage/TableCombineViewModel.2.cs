/*
 * Drives a dialog that links other tables to a master table. It pages through table areas, loads
 * the tables that can be linked for the chosen area and search text, and records which tables the
 * user toggles. Choosing an area or typing a code starts a background query whose result replaces
 * BindTableList on the UI thread, after which SetTableCheck marks tables already linked to the
 * master and reapplies pending toggles. SelectedTable keeps two pending lists, tables to link and
 * linked tables to unlink, and OK sends both to TableUnion in one call. The constructor must size
 * the area page before loading areas, because the area page count depends on that size.
 */
#pragma warning disable 414, 3021

namespace DravaTro.ViewModel.TableManage
{
    using DravaTro.ViewModelHelper;
    using ComBusinessLayer.BaseBusiness;
    using ComBusinessLayer.IBaseBusiness;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using Models.DtoModels;
    using Models.DtoModels.WabApi;
    using StyleCommon.CommControls.CMessageBox;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// 餐桌区域合并页面请求数据业务
    /// </summary>
    /// 
    public class TableCombineViewModel : BaseViewModel
    {
        /// <summary>
        /// 区域列表数量
        /// </summary>
        private int areaRecNum = 0;
        /// <summary>
        /// 区域列表页数
        /// </summary>
        private int areaPageNum = 0;
        /// <summary>
        /// 区域当前页区域列表条数
        /// </summary>
        private int areaBindPageSize = 8;

        /// <summary>
        /// 当前选中区域
        /// </summary>
        private t_table_areaDto _currentTableArea;

        /// <summary>
        /// 区域列表项宽度
        /// </summary>
        private double areaItemWidth;
        /// <summary>
        /// Area remembered across an area page change, so the same area can be selected again if it
        /// appears on the new page.
        /// </summary>
        private Models.DtoModels.t_table_areaDto temp_tableArea;
        public Models.DtoModels.t_table_areaDto CurrentTableArea
        {
            get
            {
                return _currentTableArea;
            }
            set
            {
                _currentTableArea = value;
                RaisePropertyChanged(() => CurrentTableArea);
                // Every assignment, including the one made while paging areas, starts a fresh
                // table query from page 1 off the UI thread.
                Task.Run(() => QueryTableList());
            }
        }

        /// <summary>
        /// 区域列表项宽度
        /// </summary>
        public double TableTypeItemWidth
        {
            get
            {
                return areaItemWidth;
            }
            set
            {
                areaItemWidth = value;
                RaisePropertyChanged(() => TableTypeItemWidth);
            }
        }

        /// <summary>
        /// 当前页区域列表
        /// </summary>
        public ObservableCollection<t_table_areaDto> BindTableAreaList
        {
            get { return bindTableAreaList; }
            set { bindTableAreaList = value; RaisePropertyChanged(() => BindTableAreaList); }
        }

        /// <summary>
        /// 餐桌区域列表
        /// </summary>
        private ObservableCollection<t_table_areaDto> bindTableAreaList = new ObservableCollection<t_table_areaDto>();

        /// <summary>
        /// 区域列表
        /// </summary>
        public List<t_table_areaDto> TableAreaList = new List<t_table_areaDto>();

        /// <summary>
        /// 区域当前页
        /// </summary>        
        private int areaPage = 1;

        /// <summary>
        /// 餐台基础业务
        /// </summary>
        private ITableBusiness iTableBusiness = new TableBusiness();

        /// <summary>
        /// 请求数据接口业务     
        /// </summary>
        private ComBusinessLayer.IWebApiBusiness.IApiSaleMasterTmpBusiness apiSaleMasterTmpBusiness = new ComBusinessLayer.WebApiBusiness.ApiSaleMasterTmpBusiness();

        /// <summary>
        /// 餐台主单业务
        /// </summary>
        private ComBusinessLayer.IHostBusiness.IHostTableMasterTmpBusiness tableMasterTmpBusiness = new ComBusinessLayer.HostBusiness.HostTableMasterTmpBusiness();

        #region 餐台搜索
        /// <summary>
        /// Table page currently shown, counted from 1; every new area or search query resets it to
        /// 1.
        /// </summary>
        private int PageNo = 1;
        /// <summary>
        /// Counter for table queries; each GetTable call takes the next value, and a response is
        /// applied only if its value is still the latest, so a slow reply cannot overwrite a newer
        /// one.
        /// </summary>
        private int queryVersion = 0;
        /// <summary>
        /// Number of tables requested per page.
        /// </summary>
        private int defaultPageSize = 21;
        public ObservableCollection<tableMasterTmpDto> BindTableList
        {
            get { return bindTableList; }
            set { bindTableList = value; RaisePropertyChanged(() => BindTableList); }
        }
        /// <summary>
        /// 餐台列表
        /// </summary>
        private ObservableCollection<tableMasterTmpDto> bindTableList = new ObservableCollection<tableMasterTmpDto>();
        public tableMasterTmpDto CurrentTable
        {
            get { return _currentTable; }
            set { _currentTable = value; RaisePropertyChanged(() => CurrentTable); }
        }

        public string InputCode
        {
            get
            {
                return _inputCode;
            }
            set
            {
                _inputCode = value;
                RaisePropertyChanged(() => InputCode);
                // Each change to the search text reloads the table list from page 1; GetTable
                // moves the actual work off the UI thread.
                QueryTableList();
            }
        }
        /// <summary>
        /// 房台搜索
        /// </summary>
        private string _inputCode;
        #endregion

        #region 餐台关联

        /// <summary>
        /// 当前餐台
        /// </summary>
        private tableMasterTmpDto _currentTable;

        /// <summary>
        /// Total count from the page 1 response only.
        /// </summary>
        private int total;

        /// <summary>
        /// Page count from the page 1 response only; TablePageDown uses it as the upper bound and
        /// it stays 0 until the first response arrives.
        /// </summary>
        private int pages;

        /// <summary>
        /// Tables that have a unitableid and that the user has deselected, to be unlinked on OK.
        /// </summary>
        List<tableMasterTmpDto> lisSelectTable = new List<tableMasterTmpDto>();
        /// <summary>
        /// Tables without a unitableid that the user has selected, to be linked on OK.
        /// </summary>
        List<tableMasterTmpDto> LisUnSelectTable = new List<tableMasterTmpDto>();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="masterTable"></param>
        public TableCombineViewModel(t_table_infoDto masterTable)
        {
            this.masterTable = masterTable;
            WinTitle = "合并房台_" + this.masterTable.name + "_关联分台";
            //设置页面大小
            InitTableTypePageSize();
            //加载区域列表
            RefreshTableAreaList();
            // Index 0 is always the 全部区域 entry added by RefreshTableAreaList, so the first query
            // covers all areas; assigning it starts the initial table load.
            CurrentTableArea = TableAreaList[0];
        }

        /// <summary>
        /// 初始化设置餐台类型页面大小
        /// </summary>
        public void InitTableTypePageSize()
        {
            //获取数量
            double bindWidth = 702;
            // With the fixed width of 702, 702/112 truncates to 6 columns, each item is (702 -
            // 6*4)/6 = 113 wide, and 6 areas fit on one page.
            int columnNumber = (int)(bindWidth / 112);
            TableTypeItemWidth = (bindWidth - columnNumber * 4) / columnNumber;
            areaBindPageSize = columnNumber; //每页绑定大小
        }

        public void RefreshTableAreaList()
        {
            TableAreaList = iTableBusiness.QueryTableAreaList();
            // Pseudo-area with id 0; GetTable treats id 0 as no area filter.
            TableAreaList.Insert(0, new t_table_areaDto { id = 0, name = "全部区域" });
            areaRecNum = TableAreaList.Count;
            // Ceiling division: for 14 areas at 6 per page, 14/6 = 2, plus 1 for the remainder of
            // 2, gives 3 pages.
            areaPageNum = areaRecNum / areaBindPageSize + (areaRecNum % areaBindPageSize > 0 ? 1 : 0);
            RefreshAreaBindPage(1);
        }
        /// <summary>
        /// 刷新列表绑定分页
        /// </summary>
        /// <param name="pageNo"></param>
        private void RefreshAreaBindPage(int pageNo)
        {
            // Keeps the selected area so it can be restored if it is on the page being shown;
            // during construction nothing is selected yet, so this step is skipped.
            if (null != CurrentTableArea)
            {
                temp_tableArea = CurrentTableArea;
            }
            BindTableAreaList = TableAreaList.Skip((pageNo - 1) * areaBindPageSize).Take(areaBindPageSize).ToList().ToObservableCollection();
            areaPage = pageNo;
            if (temp_tableArea != null)
            {
                // If the remembered area is on the new page it is selected again, which reloads
                // the table list through the setter; otherwise the selection is left unchanged.
                t_table_areaDto currTableType = BindTableAreaList.FirstOrDefault(m => m.areaid == temp_tableArea.areaid);
                if (null != currTableType)
                    CurrentTableArea = currTableType;
            }

        }
        #region "命令处理"

        /// <summary>
        /// 餐台类型  -翻页命令
        /// </summary>
        public ICommand TableTypePageDownCommand
        {
            get
            {
                return new RelayCommand(TableAreaPageDown);
            }
        }

        /// <summary>
        /// 餐台类型  -翻页命令
        /// </summary>
        public ICommand TableTypePageUpCommand
        {
            get
            {
                return new RelayCommand(TableAreaPageUp);
            }
        }

        /// <summary>
        /// 餐台命令  -翻页命令
        /// </summary>
        public ICommand TablePageUpCommand
        {
            get
            {
                return new RelayCommand(TablePageUp);
            }
        }
        /// <summary>
        /// 餐台命令  -翻页命令
        /// </summary>
        public ICommand TablePageDownCommand
        {
            get
            {
                return new RelayCommand(TablePageDown);
            }
        }

        /// <summary>
        /// 选择餐台命令
        /// </summary>
        public ICommand SelectedTableCommand
        {
            get
            {
                return new RelayCommand(SelectedTable);
            }
        }

        /// <summary>
        /// 确定操作
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(OK);
            }
        }

        /// <summary>
        /// 取消操作
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(Cancel);
            }
        }
        #endregion
        private Models.DtoModels.t_table_infoDto masterTable;
        private tableMasterTmpDto temp_uniTable;

        /// <summary>
        /// 查询数据
        /// </summary>
        void QueryTableList()
        {
            QueryTable(1);
        }

        /// <summary>
        /// 查询餐台
        /// </summary>
        /// <param name="pageNo">页号</param>
        void QueryTable(int pageNo)
        {
            PageNo = pageNo;
            GetTable();
        }

        /// <summary>
        /// 获取餐台
        /// </summary>
        private void GetTable()
        {
            // An empty areaid means no area filter; it stays empty for the 全部区域 entry (id 0) or
            // when no area is selected.
            string areaid = "";
            if (CurrentTableArea != null)
                if (CurrentTableArea.id != 0)
                areaid = CurrentTableArea.areaid;

            // Interlocked gives each call a unique, increasing version even when queries start
            // from several threads.
            int version = Interlocked.Increment(ref queryVersion);
            Task.Run(() =>
            {
                // Clears the highlighted table before the list is replaced.
                CurrentTable = null;
                var ret = tableMasterTmpBusiness.GetCanUniTables(areaid, InputCode, defaultPageSize, PageNo, masterTable);
                if (!ret.Success)
                    return;
                if (null == ret.Data)
                    return;
                var lis = ret.Data as MasterTableListDto;
                // Drops the result if a newer query started while this one was waiting on the
                // business call.
                if (version != Volatile.Read(ref queryVersion))
                    return;
                // Totals are refreshed only for the first page, because every new filter restarts
                // at page 1; later pages keep the page count already known.
                if (PageNo == 1)
                {
                    //总共
                    total = lis.total;
                    pages = lis.pages;
                }

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Checked again on the UI thread, because another query may have started
                    // between the first check and this dispatch.
                    if (version != Volatile.Read(ref queryVersion))
                        return;
                    BindTableList.Clear();
                    // The response collection replaces the bound one, so the pending toggles held
                    // in the two lists must be reapplied to the fresh items.
                    BindTableList = lis.tableMasterTmpList;
                    SetTableCheck();
                });
            });
        }
        /// <summary>
        /// Sets selection flags on freshly loaded tables. It reselects the last clicked table,
        /// marks the tables linked to this master, then applies the user's pending unlinks and
        /// links. Pending changes come last so they override the linked state returned by the
        /// query.
        /// </summary>
        void SetTableCheck()
        {
            if (temp_uniTable != null)
            {
                var lastTable = BindTableList.FirstOrDefault(m => m.tableid == temp_uniTable.tableid);
                if (lastTable != null)
                    CurrentTable = lastTable;
            }

            // A table counts as linked to this master when it has tmp data and its unitableid
            // equals the master's tableid.
            var selectTable = BindTableList.ToList().FindAll(m => m.tmp != null
                    && !string.IsNullOrWhiteSpace(m.unitableid) && m.unitableid.Equals(masterTable.tableid));
            if (selectTable != null)
            {
                selectTable.ForEach(m => m.isSelected = true);
            }

            // Pending unlinks: clears tables that have a unitableid and are currently marked
            // selected.
            if (lisSelectTable != null&&lisSelectTable.Count>0)
            {
                foreach (var table in lisSelectTable)
                {
                    var myTable = BindTableList.FirstOrDefault(m => m.isSelected
                    && !string.IsNullOrWhiteSpace(m.unitableid) && m.tableid == table.tableid);
                    if (myTable != null)
                        myTable.isSelected = false;
                }
            }
            // Pending links: marks tables without a unitableid that the user had selected on an
            // earlier load.
            if (LisUnSelectTable != null && LisUnSelectTable.Count>0)
            {
                foreach (var table in LisUnSelectTable)
                {
                    var myTable = BindTableList.FirstOrDefault(m => !m.isSelected 
                    && string.IsNullOrWhiteSpace(m.unitableid) && m.tableid == table.tableid);
                    if (myTable!=null)
                        myTable.isSelected = true;
                }
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        void TableAreaPageDown()
        {
            Task.Run(() =>
            {
                // Moves forward only while a later area page exists; areaPageNum comes from
                // RefreshTableAreaList.
                if (areaPage > 0 && areaPage < areaPageNum)
                    RefreshAreaBindPage(areaPage + 1);
            });
        }
        /// <summary>
        /// 上一页
        /// </summary>
        void TableAreaPageUp()
        {
            Task.Run(() =>
            {
                // Stops at the first area page.
                if (areaPage > 1)
                    RefreshAreaBindPage(areaPage - 1);
            });
        }
        /// <summary>
        /// 下页
        /// </summary>
        void TablePageDown()
        {
            // Because pages is 0 before the first response, paging forward does nothing until a
            // result has arrived.
            if (PageNo > 0 && PageNo < pages)
                QueryTable(PageNo + 1);
        }
        /// <summary>
        /// 上一页
        /// </summary>
        void TablePageUp()
        {
            // Stops at the first table page.
            if (PageNo > 1)
                QueryTable(PageNo - 1);
        }

        /// <summary>
        /// 选择台
        /// </summary>
        void SelectedTable()
        {
            // Clicking nothing, or clicking the master table itself, changes nothing.
            if (CurrentTable == null || masterTable.tableid == CurrentTable.tableid)
                return;
            if (CurrentTable != null)
                CurrentTable.isSelected = !CurrentTable.isSelected;

            // Remembered so SetTableCheck can highlight the same table after the list reloads.
            temp_uniTable = CurrentTable;
            // For a table that already has a unitableid, deselecting queues it for unlinking and
            // reselecting cancels that. For any other table, selecting queues it for linking and
            // deselecting cancels it. Lookups by tableid keep each list free of duplicates.
            if (!string.IsNullOrWhiteSpace(CurrentTable.unitableid))
            {
                if (CurrentTable.isSelected == false)
                {
                    var existTable = lisSelectTable.FirstOrDefault(m => m.tableid == CurrentTable.tableid);
                    if (null == existTable)
                        lisSelectTable.Add(CurrentTable);
                }
                else
                {
                    var existTable = lisSelectTable.FirstOrDefault(m => m.tableid == CurrentTable.tableid);
                    if (existTable != null)
                        lisSelectTable.Remove(existTable);

                }
            }
            else
            {
                if (CurrentTable.isSelected == true)
                {
                    var existTable = LisUnSelectTable.FirstOrDefault(m => m.tableid == CurrentTable.tableid);
                    if (null == existTable)
                        LisUnSelectTable.Add(CurrentTable);
                }
                else
                {
                    var existTable = LisUnSelectTable.FirstOrDefault(m => m.tableid == CurrentTable.tableid);
                    if (existTable != null)
                        LisUnSelectTable.Remove(existTable);
                }
            }
        }
        /// <summary>
        /// 确认
        /// </summary>
        void OK()
        {
            // If both lists are empty, there is no change to send.
            if (LisUnSelectTable.Count <= 0 && lisSelectTable.Count <= 0)
            {
                CMessageBox.Show("请选择要关联的房台!");
                return;
            }
            if (CMessageBox.Show("确定要关联左边选中的房台吗？", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                return;
            // Sends the master's tableid with the tables to link and the tables to unlink; on
            // failure the dialog stays open, shows the returned message and keeps the pending
            // lists.
            var ret = tableMasterTmpBusiness.TableUnion(masterTable.tableid, LisUnSelectTable, lisSelectTable);
            if (!ret.Success)
            {

                CMessageBox.Show(ret.Message);
                return;
            }
            // Closes with an OK result only after TableUnion reports success.
            BaseOKClose();

        }
        /// <summary>
        /// 关闭页面
        /// </summary>
        void Cancel()
        {
            // Closes without sending the pending changes.
            BaseClose();
        }

        #endregion
    }
}
