/*
 * Drives a dialog that moves an open order from one table to another chosen table. The constructor
 * stores the source table, sizes and loads a paged strip of table areas headed by an all-areas
 * entry, then selects that entry, which starts a background query for the first page of tables.
 * Changing the area or the search code reruns that query from page one, and a shared version
 * counter lets only the newest query replace the bound table list on the UI thread. Confirming
 * checks that a target is chosen and free, asks the user, calls the host service to change the
 * table, logs the move and closes.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.TableManage
{
    public class TableChangeViewModel : BaseViewModel
    {
        #region Service
        /// <summary>
        /// Table 服务
        /// </summary>
        private ITableBusiness _iTableBusiness = new TableBusiness();

        /// <summary>
        /// SaleMasterTmp 服务
        /// </summary>
        private ISaleMasterTmpBusiness _iSaleMasterTmpBusiness = new SaleMasterTmpBusiness();

        /// <summary>
        /// SaleMasterTmp Api服务
        /// </summary>
        private ComBusinessLayer.IWebApiBusiness.IApiSaleMasterTmpBusiness _iApiSaleMasterTmpBusiness = new ComBusinessLayer.WebApiBusiness.ApiSaleMasterTmpBusiness();

        /// <summary>
        /// TableMasterTmp Host服务
        /// </summary>
        private ComBusinessLayer.IHostBusiness.IHostTableMasterTmpBusiness _iHostTableMasterTmpBusiness = new ComBusinessLayer.HostBusiness.HostTableMasterTmpBusiness();
         #endregion

        #region 属性
        /// <summary>
        /// PageIndex
        /// </summary>
        private int _PageIndex = 1;

        /// <summary>
        /// Areas shown per strip page; the starting value is replaced by InitTableTypePageSize in
        /// the constructor.
        /// </summary>
        private int _PageSize = 8;

        /// <summary>
        /// 记录总数
        /// </summary>
        private int _TableTypeTotal;

        /// <summary>
        /// 总页数
        /// </summary>
        private int _TableTypePageMaxIndex;

        /// <summary>
        /// Full area list including the all-areas entry at index 0; BindTableAreaList holds only
        /// the slice for the current strip page.
        /// </summary>
        public List<t_table_areaDto> TableAreaList = new List<t_table_areaDto>();
        private ObservableCollection<t_table_areaDto> _BindTableAreaList = new ObservableCollection<t_table_areaDto>();


        /// <summary>
        /// Page number for the table grid; each query asks the host service for _PageDeskSize
        /// tables of this page.
        /// </summary>
        private int _PageDeskIndex = 1;

        private int _PageDeskSize = 15;

        /// <summary>
        /// 记录总数
        /// </summary>
        private int _Total;

        /// <summary>
        /// 总页数
        /// </summary>
        private int _PageMaxIndex;

        private ObservableCollection<tableMasterTmpDto> _BindTableList = new ObservableCollection<tableMasterTmpDto>();

        /// <summary>
        /// Incremented for every table query; a query whose number no longer matches this value
        /// drops its result, so a slow earlier query cannot overwrite a newer one.
        /// </summary>
        private int _TableQueryVersion;
        public ObservableCollection<t_table_areaDto> BindTableAreaList
        {
            get
            {
                return _BindTableAreaList;
            }

            set
            {
                _BindTableAreaList = value;
                this.RaisePropertyChanged(() => BindTableAreaList);
            }
        }

        private t_table_areaDto _CurrentTableArea;
        public t_table_areaDto CurrentTableArea
        {
            get
            {
                return _CurrentTableArea;
            }

            set
            {
                _CurrentTableArea = value;
                this.RaisePropertyChanged(() => CurrentTableArea);
                // Every area change reloads tables from page one on a worker thread; this also
                // fires when CreateBindTableAreaList reselects the remembered area.
                Task.Run(() => GetPageSale());
            }
        }

        private double _TableTypeItemWidth;
        public double TableTypeItemWidth
        {
            get
            {
                return _TableTypeItemWidth;
            }

            set
            {
                _TableTypeItemWidth = value;
                this.RaisePropertyChanged(() => TableTypeItemWidth);
            }
        }

        public ObservableCollection<tableMasterTmpDto> BindTableList
        {
            get
            {
                return _BindTableList;
            }

            set
            {
                _BindTableList = value;
                this.RaisePropertyChanged(() => BindTableList);
            }
        }
        private tableMasterTmpDto _CurrentTable;
        public tableMasterTmpDto CurrentTable
        {
            get
            {
                return _CurrentTable;
            }

            set
            {
                _CurrentTable = value;
                this.RaisePropertyChanged(() => CurrentTable);
            }
        }

        private string _InputCode;
        public string InputCode
        {
            get
            {
                return _InputCode;
            }

            set
            {
                _InputCode = value;
                this.RaisePropertyChanged(() => InputCode);
                // Each change of the search code reruns the table query from page one; the version
                // counter discards results of superseded runs.
                Task.Run(() => GetPageSale());
            }
        }
        #endregion
        #region 命令
        /// <summary>
        /// 确定
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(Ok);
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(Cancel);
            }
        }
        /// <summary>
        /// TablePage上一页
        /// </summary>
        public ICommand TablePageUpCommand
        {
            get
            {
                return new RelayCommand(TablePageUp);
            }
        }

        /// <summary>
        /// TablePage下一页
        /// </summary>
        public ICommand TablePageDownCommand
        {
            get
            {
                return new RelayCommand(TablePageDown);
            }
        }
        /// <summary>
        /// 桌台类别下一页
        /// </summary>
        public ICommand TableTypePageDownCommand
        {
            get
            {
                return new RelayCommand(ShopNameDown);
            }
        }

        /// <summary>
        /// 桌台类别上一页
        /// </summary>
        public ICommand TableTypePageUpCommand
        {
            get
            {
                return new RelayCommand(ShopNameUp);
            }
        }
        #endregion

        public TableChangeViewModel(tableMasterTmpDto outTable)
        {
            // _TableAreaModel holds the source table; Ok passes it to the host service as the
            // table being moved from.
            _TableAreaModel = outTable;
            WinTitle = "换桌至" + _TableAreaModel.name;
            InitTableTypePageSize();
            RefreshTableAreaList();
            // Index 0 is the all-areas entry inserted by RefreshTableAreaList, so the dialog opens
            // listing tables of every area; assigning it starts the first query.
            CurrentTableArea = TableAreaList[0];
        }

        /// <summary>
        /// 初始化分页大小
        /// </summary>
        public void InitTableTypePageSize()
        {
            // Fixed strip width in pixels: 702 / 112 gives 6 columns, each (702 - 6*4) / 6 = 113
            // wide, so 6 areas per page; 4 per column is subtracted as spacing before dividing.
            double ActualWidth = 702;
            int ItemColumns = (int)(ActualWidth / 112);
            TableTypeItemWidth = (ActualWidth - (ItemColumns * 4)) / ItemColumns;
            _PageSize = ItemColumns;
        }
       
        public void RefreshTableAreaList()
        {
            TableAreaList = _iTableBusiness.QueryTableAreaList();
            // Id 0 marks the all-areas entry; RefreshTableTableData sends an empty area id for it,
            // so the query is not filtered by area.
            TableAreaList.Insert(0, new t_table_areaDto { id = 0, name = "全部" });
            int RecordCount = TableAreaList.Count;
            _TableTypeTotal = RecordCount;
            // Ceiling division: 13 entries with 6 per page gives 13/6 = 2 plus 1 for the
            // remainder, so 3 pages.
            _TableTypePageMaxIndex = _TableTypeTotal / _PageSize + (_TableTypeTotal % _PageSize > 0 ? 1 : 0);
            CreateBindTableAreaList(1);
        }
        private t_table_areaDto oldCurrentType;
        /// <summary>
        /// Shows one page of the area strip and keeps the selection if that area is on the new
        /// page, matching by areaid. oldCurrentType keeps the last non-null selection across calls,
        /// so paging away and back restores it; reselecting reruns the table query.
        /// </summary>
        private void CreateBindTableAreaList(int pageindex)
        {
            if (CurrentTableArea != null)
            {
                oldCurrentType = CurrentTableArea;
            }
            BindTableAreaList = TableAreaList.Skip((pageindex - 1) * _PageSize).Take(_PageSize).ToObservableCollection();
            _PageIndex = pageindex;
            if (oldCurrentType != null)
            {
                var item = BindTableAreaList.FirstOrDefault(a => a.areaid == oldCurrentType.areaid);
                if (item != null)
                {
                    CurrentTableArea = item;
                }
            }
        }
        /// <summary>
        /// 下一页
        /// </summary>
        private void ShopNameDown()
        {
            Task.Run(() => Down());
        }
        private void ShopNameUp()
        {
            Task.Run(() => Up());
        }

        private void Down()
        {
            // Stops at the last page: with 3 pages, index 3 is not advanced.
            if (_PageIndex > 0 && _PageIndex < _TableTypePageMaxIndex)
            {
                int newPageIndex = _PageIndex + 1;
                CreateBindTableAreaList(newPageIndex);
            }
        }
        private void Up()
        {
            // Page 1 is the first page, so going up stops there.
            if (_PageIndex > 1)
            {
                int newPageIndex = (_PageIndex - 1);
                CreateBindTableAreaList(newPageIndex);
            }
        }

        private void EthernetPage()
        {
            Task.Run(() => GetPageSale());
        }
        private void GetPageSale()
        {
            // Any reload from a selection or search change starts at page one of the tables.
            CreateTableList(1);
        }
        /// <summary>
        /// 控制当前页码
        /// </summary>
        /// <param name="pageIndex"></param>
        private void CreateTableList(int pageIndex)
        {
            _PageDeskIndex = pageIndex;
            RefreshTableTableData();
        }
        /// <summary>
        /// 根据选择的桌台类别刷新数据
        /// </summary>
        private void RefreshTableTableData()
        {
            // Taking the number before any work means every later call, even one started before
            // this one finishes, makes this result stale.
            int version = System.Threading.Interlocked.Increment(ref _TableQueryVersion);
            // An empty area id queries every area; used when nothing is selected or the all-areas
            // entry (id 0) is chosen.
            string areaid = "";
            if (CurrentTableArea != null && CurrentTableArea.id != 0)
            {
                areaid = CurrentTableArea.areaid;
            }
            Task.Run(() =>
            {
                // Clearing the target first keeps Ok from acting on a table from the previous
                // list.
                CurrentTable = null;
                BusinessResult TableData = _iHostTableMasterTmpBusiness.GetTableInfoList(areaid, InputCode, _PageDeskSize, _PageDeskIndex);
                // Failed or empty results leave the current list as it is.
                if (!TableData.Success)
                {
                    return;
                }
                if (TableData.Data == null)
                {
                    return;
                }
                MasterTableListDto List = TableData.Data as MasterTableListDto;
                // First staleness check, after the slow service call, so an outdated result does
                // not update the totals.
                if (version != System.Threading.Volatile.Read(ref _TableQueryVersion))
                {
                    return;
                }
                // Totals and page count are taken only when the first page loads and kept while
                // paging, bounding TablePageDown.
                if (_PageDeskIndex == 1)
                {
                    _Total = List.total;
                    _PageMaxIndex = 0;
                    _PageMaxIndex = List.pages;
                }
                // The bound collection is replaced on the UI thread, which WPF requires for
                // collections bound to controls.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Checked again because a newer query may have started while waiting for the
                    // dispatcher.
                    if (version != System.Threading.Volatile.Read(ref _TableQueryVersion))
                    {
                        return;
                    }
                    // The old collection is emptied, then the property points at the list returned
                    // by the service and the setter raises the change.
                    BindTableList.Clear();
                    BindTableList = List.tableMasterTmpList;
                });
            });
        }
        #region 命令
        /// <summary>
        /// 下一页
        /// </summary>
        private void TablePageDown()
        {
            // Advances only below _PageMaxIndex, the page count from the last page-one query.
            if (_PageDeskIndex > 0 && _PageDeskIndex < _PageMaxIndex)
            {
                int newPageIndex = _PageDeskIndex + 1;
                CreateTableList(newPageIndex);
            }
        }

        /// <summary>
        /// 上一页
        /// </summary>
        private void TablePageUp()
        {
            if (_PageDeskIndex > 1)
            {
                int newPageIndex = (_PageDeskIndex - 1);
                CreateTableList(newPageIndex);
            }
        }



        private tableMasterTmpDto _TableAreaModel;
        /// <summary>
        /// Moves the order only after three gates: a target is selected, the service reports it
        /// free, and the user confirms; each failing gate shows a message or returns and leaves the
        /// dialog open.
        /// </summary>
        private void Ok()
        {
            if(CurrentTable==null)
            {
                CMessageBox.Show("客流目标桌台为空，请选择换桌桌位!", 3);
                return;
            }
            if (!_iSaleMasterTmpBusiness.isFreeTable(CurrentTable))
            {
                CMessageBox.Show("客流目标桌台单据非空闲，不能执行换桌！", 3);
                return;
            }
            if(CMessageBox.Show("起始桌号“"+ _TableAreaModel.name+ "“目标桌号“" + CurrentTable.name + "“,建议通知顾客换桌?", CMessageBoxButton.OKCancel) !=  CMessageBoxResult.OK)
            {
                return;
            }
            // On failure the service's message is shown and the dialog stays open so another
            // target can be chosen.
            BusinessResult backResult = _iHostTableMasterTmpBusiness.TableChange(_TableAreaModel,CurrentTable);
            if(!backResult.Success)
            {
                CMessageBox.Show(backResult.Message, 3);
                return;
            }
            // Success is logged with both table names before the dialog closes with an OK result.
            Log4NetService.NotesToFile("起始桌号“" + _TableAreaModel.name + "“目标桌号“" + CurrentTable.name + "“,执行换桌成功!");
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", 1);
            BaseOKClose();
        }

        private void Cancel()
        {
            // Closes without changing any table.
            BaseClose();
        }
        #endregion
    }
}
