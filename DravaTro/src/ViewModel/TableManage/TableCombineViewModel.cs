/*
 * Backs a dialog for joining other tables to one main table: it pages through table areas, which
 * start with a "全部" entry covering all areas, and through the tables of the chosen area filtered
 * by a keyword. Choosing an area or typing a keyword resets the table list to page 1 and reloads
 * it on a background thread. After each reload, CheckIsUnion re-marks tables already joined to the
 * main table and re-applies the user's pending ticks. Pending changes live in two lists matched by
 * tableid, so they survive paging. The OK command sends both lists with the main table's id and
 * closes the dialog only when the call succeeds.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.TableManage
{
    /// <summary>
    /// 桌台并台的视图模型
    /// </summary>
    public class TableCombineViewModel : BaseViewModel
    {
        private ITableBusiness _tableBusiness = new TableBusiness();
        private IApiSaleMasterTmpBusiness _apiSaleMasterTmpBusiness = new ApiSaleMasterTmpBusiness();
        private IHostTableMasterTmpBusiness _hostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();
        /// <summary>
        /// Paging state for the area strip; pageCount is overwritten by InitTableTypePageSize
        /// before the area list is first paged.
        /// </summary>
        private int pageIndex = 1;//区域列表页码
        private int pageCount = 8;//每页个数
        private int totalRecordCount;
        private int totalPageCount;
        /// <summary>
        /// Holds every area, with the "全部" entry at index 0; BindTableAreaList is the slice of it
        /// shown on the current area page.
        /// </summary>
        public List<t_table_areaDto> TableAreaList = new List<t_table_areaDto>();
        private ObservableCollection<t_table_areaDto> _bindTableAreaList = new ObservableCollection<t_table_areaDto>();
        /// <summary>
        /// Remembered by JumpToTableTypePage so the same area can be selected again if it appears
        /// on the new area page.
        /// </summary>
        private t_table_areaDto _lastTableArea;
        private t_table_areaDto _currentTableArea;
        private double _tableTypeItemWidth;
        /// <summary>
        /// Paging state for the table grid, 21 tables per page; the totals are refreshed only when
        /// page 1 is queried.
        /// </summary>
        private int _qPageIndex = 1;
        private int _qPageCount = 21;
        private int _qTotalRecordCount;
        private int _qTotalPageCount;
        //桌台查询序号, 只采用最近一次查询的结果
        private int _queryVersion;
        private ObservableCollection<tableMasterTmpDto> _bindTableList = new ObservableCollection<tableMasterTmpDto>();
        private tableMasterTmpDto _currentTable;
        /// <summary>
        /// The last table the user toggled, selected again by CheckIsUnion whenever it appears on a
        /// freshly loaded page.
        /// </summary>
        private tableMasterTmpDto _preSelectedTable;
        private t_table_infoDto _masterTable;
        private string _inputCode;
        //不可并台的桌台列表
        private List<tableMasterTmpDto> _unSelectedTableList = new List<tableMasterTmpDto>();
        //可并台的桌台列表
        private List<tableMasterTmpDto> _selectedTableList = new List<tableMasterTmpDto>();
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="masterTable">主台</param>
        public TableCombineViewModel(t_table_infoDto masterTable)
        {
            _masterTable = masterTable;
            WinTitle = "请选择【" + _masterTable.name + "】并台对象";
            // The page size must be known before RefreshTableAreaList slices the area list into
            // pages.
            InitTableTypePageSize();
            RefreshTableAreaList();
            // Index 0 always exists because RefreshTableAreaList inserts "全部" there; setting the
            // property also starts the first table query.
            CurrentTableArea = TableAreaList[0];
        }

        #region 区域列表的方法

        /// <summary>
        /// 初始化区域列表每页个数
        /// </summary>
        public void InitTableTypePageSize()
        {
            double width = 702;
            // Fits as many 112-wide slots as possible into 702, for example 702 / 112 = 6.27,
            // which truncates to 6 items per page, and the width becomes (702 - 4 * 6) / 6 = 113.
            int size = (int)(width / 112);
            TableTypeItemWidth = (width - 4 * size) / size;
            pageCount = size;
        }
        /// <summary>
        /// 刷新区域列表
        /// </summary>
        public void RefreshTableAreaList()
        {
            TableAreaList = _tableBusiness.QueryTableAreaList();
            // The "全部" entry has id 0, which QueryTableList treats as "no area filter".
            TableAreaList.Insert(0, new t_table_areaDto() { id = 0, name = "全部" });
            totalRecordCount = TableAreaList.Count;
            // Ceiling division, for example 13 areas with 6 per page give 13 / 6 = 2 plus 1 for
            // the remainder of 1, so 3 pages.
            totalPageCount = totalRecordCount / pageCount + ((totalRecordCount % pageCount) > 0 ? 1 : 0);

            JumpToTableTypePage(1);
        }
        private void JumpToTableTypePage(int page)
        {
            // During construction CurrentTableArea is still null, so nothing is remembered and no
            // area is selected again on that first call.
            if (CurrentTableArea != null)
            {
                _lastTableArea = CurrentTableArea;
            }
            //桌台分类分页
            BindTableAreaList = TableAreaList.Skip((page - 1) * pageCount).Take(pageCount).ToObservableCollection();
            pageIndex = page;

            if (_lastTableArea != null)
            {
                // Matches by areaid because BindTableAreaList holds items from the same
                // TableAreaList; selecting the area again also reloads its tables.
                var curArea = BindTableAreaList.FirstOrDefault(c => c.areaid == _lastTableArea.areaid);
                if (curArea != null)
                {
                    CurrentTableArea = curArea;
                }
            }
        }

        private void TableTypePageDown()
        {
            Task.Run(() =>
            {
                // Runs on a worker thread; the local pageIndex shadows the field, and
                // JumpToTableTypePage writes the new value back to the field.
                if (pageIndex > 0 && pageIndex < totalPageCount)
                {
                    int pageIndex = this.pageIndex + 1;
                    JumpToTableTypePage(pageIndex);
                }
            });
        }
        private void TableTypePageUp()
        {
            Task.Run(() =>
            {
                if (pageIndex > 1)
                {
                    int pageIndex = this.pageIndex - 1;
                    JumpToTableTypePage(pageIndex);
                }
            });
        }

        #endregion
        /// <summary>
        /// 台位列表项宽度
        /// </summary>
        public double TableTypeItemWidth
        {
            get { return _tableTypeItemWidth; }
            set
            {
                _tableTypeItemWidth = value;
                RaisePropertyChanged(() => TableTypeItemWidth);
            }
        }
        /// <summary>
        /// 桌台分类列表
        /// </summary>
        public ObservableCollection<t_table_areaDto> BindTableAreaList
        {
            get { return _bindTableAreaList; }
            set { _bindTableAreaList = value; RaisePropertyChanged(() => BindTableAreaList); }
        }
        /// <summary>
        /// 当前显示列表的所属桌台分类
        /// </summary>
        public t_table_areaDto CurrentTableArea
        {
            get { return _currentTableArea; }
            set
            {
                _currentTableArea = value;
                RaisePropertyChanged(() => CurrentTableArea);
                // Every area change reloads the table list from page 1 on a worker thread.
                Task.Run(() => RefreshTableList());
            }
        }

        /// <summary>
        /// 桌台列表
        /// </summary>
        public ObservableCollection<tableMasterTmpDto> BindTableList
        {
            get { return _bindTableList; }
            set { _bindTableList = value; RaisePropertyChanged(() => BindTableList); }
        }
        /// <summary>
        /// 当前选中的桌台
        /// </summary>
        public tableMasterTmpDto CurrentTable
        {
            get { return _currentTable; }
            set { _currentTable = value; RaisePropertyChanged(() => CurrentTable); }
        }

        /// <summary>
        /// 输入的关键字
        /// </summary>
        public string InputCode
        {
            get { return _inputCode; }
            set
            {
                _inputCode = value; RaisePropertyChanged(() => InputCode);
                // Unlike an area change, this runs on the caller's thread, and QueryTableList then
                // moves the query itself to a worker thread.
                RefreshTableList();
            }
        }
        /// <summary>
        /// Each read of these properties creates a new RelayCommand.
        /// </summary>
        public ICommand OkCommand => new RelayCommand(QueryTableByCombine);
        public ICommand CancelCommand => new RelayCommand(ClickCancel);
        public ICommand TablePageUpCommand => new RelayCommand(TablePageUp);
        public ICommand TablePageDownCommand => new RelayCommand(TablePageDown);

        public ICommand TableTypePageDownCommand => new RelayCommand(TableTypePageDown);
        public ICommand TableTypePageUpCommand => new RelayCommand(TableTypePageUp);
        /// <summary>
        /// 选择桌台
        /// </summary>
        public ICommand SelectedTableCommand => new RelayCommand(SelectedTable);
        /// <summary>
        /// 选择桌台
        /// </summary>
        private void SelectedTable()
        {
            if (CurrentTable == null)
            {
                return;
            }
            // The main table cannot be toggled against itself, so clicks on it are ignored.
            if (CurrentTable.tableid.Equals(_masterTable.tableid))
            {
                //选中的和原始无区别  实际 取消了原始并台还是当前操作 在开发中不要忽略这个状态
                return;
            }
            if (CurrentTable != null)
            {
                CurrentTable.isSelected = !CurrentTable.isSelected;
            }
            //记录当前选中的桌台
            _preSelectedTable = CurrentTable;
            // A table with a unitableid is already joined, so unticking it queues a release in
            // _unSelectedTableList and ticking it again cancels that release.
            if (!string.IsNullOrWhiteSpace(CurrentTable.unitableid))
            {
                //与之不可以合房
                if (!CurrentTable.isSelected)
                {
                    //取消
                    if (_unSelectedTableList.FirstOrDefault(c => c.tableid == CurrentTable.tableid) == null)
                    {
                        _unSelectedTableList.Add(CurrentTable);
                    }
                    return;
                }
                else
                {
                    // CurrentTable.isSelected true
                    //查询已禁用移除
                    var tableMaster = _unSelectedTableList.FirstOrDefault(c => c.tableid == CurrentTable.tableid);
                    if (tableMaster != null)
                    {
                        _unSelectedTableList.Remove(tableMaster);
                        return;
                    }
                }

            }
            else
            {
                //允许并台的
                if (CurrentTable.isSelected)
                {
                    if (_selectedTableList.FirstOrDefault(c => c.tableid == CurrentTable.tableid) == null)
                    {
                        _selectedTableList.Add(CurrentTable);
                    }
                    return;
                }
                else
                {
                    var tableMaster = _selectedTableList.FirstOrDefault(c => c.tableid == CurrentTable.tableid);
                    if (tableMaster != null)
                    {
                        _selectedTableList.Remove(tableMaster);
                    }
                }
            }
        }

        /// <summary>
        /// 确认并台
        /// </summary>
        private void QueryTableByCombine()
        {
            // At least one pending join or release is required before the user is asked to
            // confirm.
            if (_selectedTableList.Count <= 0 && _unSelectedTableList.Count <= 0)
            {
                _ = CMessageBox.Show("请选择要播台的桌台", 3);
                return;
            }
            if (CMessageBox.Show("请确认是否合房", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }
            // Sends the main table's id with both pending lists in a single call; on failure the
            // dialog stays open and the lists are kept.
            BusinessResult result = _hostTableMasterTmpBusiness.TableUnion(_masterTable.tableid, _selectedTableList, _unSelectedTableList);
            if (!result.Success)
            {
                _ = CMessageBox.Show(result.Message, 3);
                return;
            }
            BaseOKClose();
        }
        private void ClickCancel()
        {
            BaseClose();
        }
        /// <summary>
        /// 桌台列表上一页
        /// </summary>
        private void TablePageUp()
        {
            // The lower bound is page 1, and page down stops at _qTotalPageCount as reported by
            // the last page-1 query.
            if (_qPageIndex > 1)
            {
                int pageIndex = _qPageIndex - 1;
                PageChange(pageIndex);
            }
        }
        /// <summary>
        /// 桌台列表下一页
        /// </summary>
        private void TablePageDown()
        {
            if (_qPageIndex > 0 && _qPageIndex < _qTotalPageCount)
            {
                int pageIndex = _qPageIndex + 1;
                PageChange(pageIndex);
            }
        }
        /// <summary>
        /// 分页查询桌台列表
        /// </summary>
        /// <param name="pageIndex">页码</param>
        private void PageChange(int pageIndex)
        {
            // The page index must be stored first, because QueryTableList reads _qPageIndex when
            // it runs.
            _qPageIndex = pageIndex;
            QueryTableList();
        }
        /// <summary>
        /// 刷新桌台列表
        /// </summary>
        private void RefreshTableList()
        {
            PageChange(1);
        }
        /// <summary>
        /// 查询当前页的桌台列表
        /// </summary>
        private void QueryTableList()
        {
            string areaid = "";
            // A null area or the "全部" entry (id 0) sends an empty areaid; the value is read before
            // the worker thread starts.
            if (CurrentTableArea != null && CurrentTableArea.id != 0)
            {
                areaid = CurrentTableArea.areaid;
            }
            int version = Interlocked.Increment(ref _queryVersion);
            int qPageIndex = _qPageIndex;
            string inputCode = InputCode;
            Task.Run(() =>
            {
                // Clears the selection before the list is replaced; CheckIsUnion may set it again
                // afterwards.
                CurrentTable = null;
                BusinessResult result = _hostTableMasterTmpBusiness.GetCanUniTables(areaid, inputCode, _qPageCount, qPageIndex, _masterTable);
                // A failed query or empty data leaves the current list and the totals unchanged,
                // and no message is shown.
                if (!result.Success)
                {
                    return;
                }
                if (result.Data == null)
                {
                    return;
                }
                MasterTableListDto masterListInfo = result.Data as MasterTableListDto;

                // Only page 1 updates the totals; every area or keyword change passes through
                // RefreshTableList, which starts at page 1, so the totals follow the current
                // filter.
                // The bound collection is replaced on the UI thread because the view is bound to
                // it.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (version != Volatile.Read(ref _queryVersion))
                    {
                        return;
                    }
                    if (qPageIndex == 1)
                    {
                        _qTotalRecordCount = masterListInfo.total;
                        _qTotalPageCount = masterListInfo.pages;
                    }
                    BindTableList?.Clear();
                    BindTableList = masterListInfo.tableMasterTmpList;
                    // Runs on the UI thread with the newly bound list, so clicks cannot change the
                    // pending lists while it reads them.
                    CheckIsUnion();
                });
            });
        }
        /// <summary>
        /// 检查是否需要预选
        /// </summary>
        private void CheckIsUnion()
        {
            if (_preSelectedTable != null)
            {
                var preTable = BindTableList?.FirstOrDefault(c => c.tableid == _preSelectedTable.tableid);
                if (preTable != null)
                {
                    CurrentTable = preTable;
                }
            }
            //已设合房的
            List<tableMasterTmpDto> unionedTables = BindTableList?.ToList().FindAll(c => c.tmp != null && !string.IsNullOrWhiteSpace(c.unitableid) && c.unitableid.Equals(_masterTable.tableid));
            unionedTables?.ForEach(c => c.isSelected = true);
            // Runs after the joined tables are ticked, so pending releases override that default.
            // Reversing the order would tick the released tables again.
            if (_unSelectedTableList != null && _unSelectedTableList.Count > 0)
            {
                //中途改变选中和不选中的状态前端我们闭环处理了 但是分页查询丢失状态 先前把发生在数据列表中的变化加入到集合中
                foreach (var table in _unSelectedTableList)
                {
                    // Only tables that still show as joined and ticked are changed here.
                    var findTable = BindTableList?.FirstOrDefault(c => c.isSelected && !string.IsNullOrWhiteSpace(c.unitableid) && c.tableid == table.tableid);
                    if (findTable != null)
                    {
                        findTable.isSelected = false;//查询列表显示是数据库当前的数据 和 刚置未选中的格式不一致 同步前端
                    }
                }
            }
            if (_selectedTableList != null && _selectedTableList.Count > 0)
            {
                //中途改变选中和不选中的状态前端我们闭环处理了 但是分页查询丢失状态 先前把发生在数据列表中的变化加入到集合中
                foreach (var table in _selectedTableList)
                {
                    // Only free tables that are shown unticked get the pending join tick applied
                    // again.
                    var findTable = BindTableList?.FirstOrDefault(c => !c.isSelected && string.IsNullOrWhiteSpace(c.unitableid) && c.tableid == table.tableid);
                    if (findTable != null)
                    {
                        findTable.isSelected = true;//查询列表显示是数据库当前的数据 和 刚置未选中的格式不一致 同步前端
                    }
                }
            }
        }
    }
}
