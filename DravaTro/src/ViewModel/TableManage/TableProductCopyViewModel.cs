/*
 * Runs a dialog that picks a target table for a source table (BaseTable), in a mode set by
 * CopyType. The constructor sizes the area strip and loads the area list with an "all" entry at
 * index 0. It then selects that entry, which starts the first table query. Every change to the
 * area, the input code or the table page re-runs chooseTreeStatus on a background task, which
 * replaces BindTableList through the Dispatcher and clears CurrentTable. Ok dispatches by mode:
 * ProductCopy validates the target (opening it first if free), while ProductChange hands both
 * tables to a second dialog. ProductChangeTableCommand moves every detail line from the source
 * bill to the target bill, recalculates and batch-saves both, then optionally logs a kitchen print
 * and syncs online.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Models.ReportModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System;
using System.Threading;
using System.Threading.Tasks;
using DravaTro.ViewModelHelper;
using DravaTro.View.TableManage;

namespace DravaTro.ViewModel.TableManage
{
    public class TableProductCopyViewModel : BaseViewModel
    {
        /// <summary>
        /// Each dialog instance builds its own business and service objects; nothing here is shared
        /// with other view models.
        /// </summary>
        private ITableBusiness TableBusiness = new TableBusiness();
        private ISaleMasterTmpBusiness SaleMasterTmpBusiness = new SaleMasterTmpBusiness();

        private IApiSaleMasterTmpBusiness ApiSaleTmpBusiness = new ApiSaleMasterTmpBusiness();

        private IHostTableMasterTmpBusiness HostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();

        private IPrnModelBusiness BllPrn = new PrnModelBusiness();

        private IApiOrderBusiness OrderBusiness = new ApiOrderBusiness();
        private ISaleMasterBusiness SaleMasterBusiness = new SaleMasterBusiness();
        private IHostTableDetailTmpBusiness HostTableDetailTmpBusiness = new HostTableDetailTmpBusiness();

        private IApiPrintBusiness PrintBusiness = new ApiPrintBusiness();
        private IPrintService PrintService = new PrintService();
        /// <summary>
        /// 1-based index of the area page now shown in BindTableAreaList.
        /// </summary>
        private int CurrentTableAreaPage = 1;

        /// <summary>
        /// Overwritten by InitTableTypePageSize before any paging runs, so the 8 is never used for
        /// slicing.
        /// </summary>
        private int TableAreaPageCount = 8;

        /// <summary>
        /// Full area list; index 0 is always the entry inserted by RefreshAreaPageList's caller
        /// with id 0, meaning "no area filter".
        /// </summary>
        public List<t_table_areaDto> TableAreaList = new List<t_table_areaDto>();

        /// <summary>
        /// Holds only the current page slice of TableAreaList, at most TableAreaPageCount entries.
        /// </summary>
        private ObservableCollection<t_table_areaDto> _BindTableAreaList = new ObservableCollection<t_table_areaDto>();

        /// <summary>
        /// 帐户温层列表
        /// </summary>
        public ObservableCollection<t_table_areaDto> BindTableAreaList
        {
            get
            {
                return _BindTableAreaList;
            }
            set
            {
                _BindTableAreaList = value;
                RaisePropertyChanged(() => BindTableAreaList);
            }
        }

        private double _TableTypeItemWidth;
        /// <summary>
        /// 单个温层宽度
        /// </summary>
        public double TableTypeItemWidth
        {
            get
            {
                return _TableTypeItemWidth;
            }
            set
            {
                _TableTypeItemWidth = value;
                RaisePropertyChanged(() => TableTypeItemWidth);
            }
        }
        #region 属性

        /// <summary>
        /// 温层页数
        /// </summary>
        private int TableAreaTotalCount;
        /// <summary>
        /// 温层总页码数
        /// </summary>
        private int TableAreaMaxPage;

        /// <summary>
        /// 选中的温层
        /// </summary>
        private t_table_areaDto SelectedArea;

        /// <summary>
        /// 桌台总数
        /// </summary>
        private int TableTotalCount;
        /// <summary>
        /// 桌台总页码数
        /// </summary>
        private int _TableMaxPage;

        /// <summary>
        /// Rows requested per table page from GetTableInfoList.
        /// </summary>
        private int TablePageSize = 21;

        private OrderDetailDto OrderDetail = new OrderDetailDto();
        /// <summary>
        /// 当前温层
        /// </summary>
        private t_table_areaDto _CurrentTableArea;
        /// <summary>
        /// 当前温层
        /// </summary>
        public t_table_areaDto CurrentTableArea
        {
            get { return _CurrentTableArea; }
            // Every assignment, including the one made by RefreshAreaPageList when restoring a
            // selection, resets the table list to page 1 and re-queries.
            set
            {
                _CurrentTableArea = value;
                RaisePropertyChanged(() => CurrentTableArea);
                // Runs off the UI thread; chooseTreeStatus starts its own task and marshals the
                // list replacement back through the Dispatcher.
                Task.Run(() =>
                {
                    RefreshTableList();
                });
            }
        }
        private ObservableCollection<tableMasterTmpDto> _BindTableList = new ObservableCollection<tableMasterTmpDto>();
        /// <summary>
        /// 桌台列表
        /// </summary>
        public ObservableCollection<tableMasterTmpDto> BindTableList
        {
            get { return _BindTableList; }
            set
            {
                _BindTableList = value;
                RaisePropertyChanged(() => BindTableList);
            }
        }

        /// <summary>
        /// 当前桌台
        /// </summary>
        private tableMasterTmpDto _CurrentTable;
        /// <summary>
        /// 当前桌台
        /// </summary>
        public tableMasterTmpDto CurrentTable
        {
            get { return _CurrentTable; }
            // Set by the view's selection; chooseTreeStatus sets it to null at the start of each
            // query, so Ok and the move command see no target until the user picks again.
            set
            {
                _CurrentTable = value;
                RaisePropertyChanged(() => CurrentTable);
            }

        }

        /// <summary>
        /// 桌台页码
        /// </summary>
        private int _TablePageCount = 1;

        /// <summary>
        /// Incremented for each table query; only the latest query may update the list and footer.
        /// </summary>
        private int _tableQueryVersion;
        /// <summary>
        /// 桌台输入编码
        /// </summary>
        private string _InputCode;
        /// <summary>
        /// 桌台输入编码
        /// </summary>
        public string InputCode
        {
            get { return _InputCode; }
            // Each keystroke re-queries from page 1, combined with the currently selected area.
            set
            {
                _InputCode = value;
                RaisePropertyChanged(() => InputCode);
                Task.Run(() =>
                {
                    RefreshTableList();
                }); ;
            }
        }

        private PageFooterModel _Footer;
        /// <summary>
        ///底部分页
        /// </summary>
        public PageFooterModel Footer
        {
            get
            {
                return _Footer;
            }

            set
            {
                _Footer = value;
                RaisePropertyChanged(() => Footer);
            }
        }
        /// <summary>
        /// When 1, ProductChangeTableCommand stamps and logs a kitchen print for the moved lines;
        /// it is also passed on to TableProducChangetPartView.
        /// </summary>
        private int _ChangePrintFlag = 1;
        /// <summary>
        /// 厨打标志
        /// 为1时，转菜、并菜、换台会自动厨打
        /// </summary>
        public int ChangePrintFlag
        {
            get { return _ChangePrintFlag; }
            set
            {
                _ChangePrintFlag = value;
                RaisePropertyChanged(() => ChangePrintFlag);
            }
        }

        /// <summary>
        /// Integer mirror of the EnumTableProductCopyType passed to the constructor, exposed for
        /// binding.
        /// </summary>
        private int _operType = 1;
        /// <summary>
        /// operType
        /// </summary>
        public int operType
        {
            get { return _operType; }
            set
            {
                _operType = value;
                RaisePropertyChanged(() => operType);
            }
        }

        /// <summary>
        /// Source table; its tableid is compared against the target, and its bill is the one
        /// emptied by the move.
        /// </summary>
        private tableMasterTmpDto BaseTable;

        private EnumTableProductCopyType CopyType;

        /// <summary>
        /// Passed as the last filter argument of GetTableInfoList; the constructor replaces it in
        /// ProductChange mode, so the two modes list tables differently.
        /// </summary>
        private string _orderType = DravaTro.View.BusinessHelper.PublicHelper.Decrypt("ISZPRFs9LzA=");
        #endregion

        #region 命令

        public ICommand OkCommand
        {
            // Each read returns a new RelayCommand with no CanExecute, so the buttons are always
            // enabled and each handler does its own validation.
            get { return new RelayCommand(Ok); }
        }

        public ICommand CancelCommand
        {
            get { return new RelayCommand(Cancel); }
        }

        public ICommand TablePageUpCommand
        {
            get { return new RelayCommand(TablePageUp); }
        }

        public ICommand TablePageDownCommand
        {
            get { return new RelayCommand(TablePageDown); }
        }

        public ICommand TableTypePageDownCommand
        {
            get { return new RelayCommand(TableTypePageDown); }
        }

        public ICommand TableTypePageUpCommand
        {
            get { return new RelayCommand(TableTypePageUp); }
        }

        /// <summary>
        /// Bound separately from OkCommand; this is the command that performs the full dish move.
        /// </summary>
        public ICommand ProductChangeByTableCommand
        {
            get { return new RelayCommand(ProductChangeTable); }
        }

        #endregion
        #region 初始化

        /// <summary>
        /// The order of steps matters: the page size must be set before RefreshTableAreaList
        /// computes the page count, and Footer must exist before the first query writes to it.
        /// </summary>
        public TableProductCopyViewModel(tableMasterTmpDto copyTable, EnumTableProductCopyType type)
        {
            BaseTable = copyTable;
            CopyType = type;
            operType =(int) type;
            switch (CopyType)
            {
                case EnumTableProductCopyType.ProductCopy:
                    WinTitle = $"{DravaTro.View.BusinessHelper.PublicHelper.Decrypt("5aSN5Yi25Zyw6Z2i")}{BaseTable.name}{DravaTro.View.BusinessHelper.PublicHelper.Decrypt("563J5b6F5Y6f")}";
                    break;
                case EnumTableProductCopyType.ProductChange:
                    WinTitle =$"{DravaTro.View.BusinessHelper.PublicHelper.Decrypt("6L2s5Y+w5Zyw6Z2i")}{BaseTable.name}{DravaTro.View.BusinessHelper.PublicHelper.Decrypt("562J5b6F5Y6f")}";
                    _orderType = DravaTro.View.BusinessHelper.PublicHelper.Decrypt("IcfTr9TX");
                    break;
                default:
                    break;
            }
            // chooseTreeStatus writes CurrentPage, PageCount and RowCount on this object, so it
            // must be created before CurrentTableArea is set.
            Footer = new PageFooterModel();
          
            InitTableTypePageSize();
            RefreshTableAreaList();
            // Index 0 is the inserted entry with id 0, so the first query runs with an empty area
            // id, i.e. across all areas; this setter call starts it.
            CurrentTableArea = TableAreaList[0];
        }
        /// <summary>
        /// 初始化温层页面数
        /// </summary>
        public void InitTableTypePageSize()
        {
            // Example: 702 / 112 gives 6 columns, and (702 - 6 * 4) / 6 gives an item width of
            // 113, leaving room for a margin of 4 per item.
            double itemPanelWidth = 702;
            int Colcount = (int)(itemPanelWidth / 112);
            TableTypeItemWidth = (itemPanelWidth - (Colcount * 4)) / Colcount;
            TableAreaPageCount = Colcount;
        }
        /// <summary>
        /// 刷新桌台温层列表
        /// </summary>
        public void RefreshTableAreaList()
        {
            //刷新桌台温层列表
            TableAreaList = TableBusiness.QueryTableAreaList();
            // The synthetic entry carries id 0, which chooseTreeStatus treats as "no area filter";
            // its areaid is left unset.
            TableAreaList.Insert(0, new t_table_areaDto() { id = 0, name = DravaTro.View.BusinessHelper.PublicHelper.Decrypt("5YWo6YOo") });
            TableAreaTotalCount = TableAreaList.Count;
            // Ceiling division. For example, 12 areas plus this entry make 13, and with 6 per page
            // that gives 13 / 6 = 2 plus 1 for the remainder, so 3 pages.
            TableAreaMaxPage = TableAreaTotalCount / TableAreaPageCount + (TableAreaTotalCount % TableAreaPageCount > 0 ? 1 : 0);
            // During construction CurrentTableArea is still null here, so no selection is restored
            // on this first call.
            RefreshAreaPageList(1);
        }

        /// <summary>
        /// 刷新温层列表
        /// </summary>
        /// <param name="pageIndex"></param>
        private void RefreshAreaPageList(int pageIndex)
        {
            //刷新温层
            if (CurrentTableArea != null)
            {
                // Remembers the selection before the slice changes, so it can be restored if the
                // new page shows the same area.
                SelectedArea = CurrentTableArea;
            }
            // Example: page 2 with 6 per page skips 6 entries and takes entries 7 to 12.
            BindTableAreaList = TableAreaList.Skip((pageIndex - 1) * TableAreaPageCount).Take(TableAreaPageCount).ToObservableCollection<t_table_areaDto>();
            CurrentTableAreaPage = pageIndex;
            if (SelectedArea != null)
            {
                // Matches by areaid, not by reference, because the rebuilt page holds the same
                // objects only by chance. If no match is found, CurrentTableArea keeps the old
                // area and the table list stays filtered by an area that is off-screen.
                t_table_areaDto table_Areas = BindTableAreaList.FirstOrDefault(p => p.areaid == SelectedArea.areaid);
                if (table_Areas != null)
                {
                    // The setter re-runs the table query from page 1.
                    CurrentTableArea = table_Areas;
                }
            }
        }

        #endregion
        #region 按钮

        /// <summary>
        /// 温层上一页
        /// </summary>
        private void TableTypePageUp()
        {
            Task.Run(() =>
            {
                // Keeps the page index at 1 or above.
                if (CurrentTableAreaPage > 1)
                {
                    RefreshAreaPageList(CurrentTableAreaPage - 1);
                }
            });
        }
        /// <summary>
        /// 温层下一页
        /// </summary>
        private void TableTypePageDown()
        {
            Task.Run(() =>
            {
                // Stops at TableAreaMaxPage; with 3 pages, a request from page 3 does nothing.
                if (CurrentTableAreaPage > 0 && CurrentTableAreaPage < TableAreaMaxPage)
                {
                    RefreshAreaPageList(CurrentTableAreaPage + 1);
                }
            });
        }

        #endregion

        #region 查询桌台列表
        /// <summary>
        /// 查询桌台列表
        /// </summary>
        private void RefreshTableList()
        {
            // Area and code changes come through here, so they always start from the first table
            // page.
            RefreshTableList(1);
        }

        private void RefreshTableList(int pageIndex)
        {
            // Stored before the query because chooseTreeStatus reads the page from this field, and
            // TablePageUp and TablePageDown step from it.
            _TablePageCount = pageIndex;
            chooseTreeStatus();
        }

        /// <summary>
        /// 状态查询数据
        /// </summary>
        private void chooseTreeStatus()
        {
            // An empty area id means all areas; it is used for the synthetic entry with id 0 and
            // when no area is selected.
            string _chageareaid = "";
            int queryVersion = Interlocked.Increment(ref _tableQueryVersion);
            if (CurrentTableArea != null && CurrentTableArea.id != 0)
            {
                _chageareaid = CurrentTableArea.areaid;
            }

            Task.Run(() =>
            {
                // Dropping the selection prevents a table from the previous list being used as the
                // target while the new page loads.
                CurrentTable = null;
                BusinessResult result = HostTableMasterTmpBusiness.GetTableInfoList(_chageareaid, InputCode,
                    TablePageSize, _TablePageCount, _orderType);
                if (!result.Success || queryVersion != Volatile.Read(ref _tableQueryVersion))
                {
                    return;
                }
                // Set before the null-data check, so the footer shows the requested page even when
                // no data comes back.
                Footer.CurrentPage = _TablePageCount;
                if (result.Data == null) return;
                MasterTableListDto tableModel = result.Data as MasterTableListDto;


                // Totals and the page count are refreshed only by page-1 queries; later pages
                // reuse _TableMaxPage, which TablePageDown checks.
                if (_TablePageCount == 1)
                {
                    TableTotalCount = tableModel.total;
                    _TableMaxPage = 0;
                    _TableMaxPage = tableModel.pages;
                    Footer.PageCount = _TableMaxPage;
                    Footer.RowCount = TableTotalCount;
                }
                // The bound collection is replaced on the UI thread; Clear empties the old
                // instance before the new list from the result takes its place.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (queryVersion != Volatile.Read(ref _tableQueryVersion)) return;
                    BindTableList.Clear();
                    BindTableList = tableModel.tableMasterTmpList;
                });
            });
        }


        /// <summary>
        /// 上一页
        /// </summary>
        private void TablePageUp()

        {
            // Stops at page 1.
            if (_TablePageCount > 1)
            {
                int page = _TablePageCount - 1;
                RefreshTableList(page);
            }
        }


        /// <summary>
        /// 下一页
        /// </summary>
        private void TablePageDown()
        {
            // _TableMaxPage is 0 until a page-1 query succeeds, so paging down is blocked until
            // then. If pages reports 3, paging down stops at page 3.
            if (_TablePageCount > 0 && _TablePageCount < _TableMaxPage)
            {
                int page = _TablePageCount + 1;
                RefreshTableList(page);
            }
        }

        #endregion

        #region 窗体交互

        private void Cancel()
        {
            //转菜并台取消
            BaseClose();
        }

        private void Ok()
        {
            // The return values of both handlers are ignored; each handler shows its own messages
            // and closes the dialog only on success.
            switch (CopyType)
            {
                case EnumTableProductCopyType.ProductCopy:
                    TableProductCopy();
                    break;
                case EnumTableProductCopyType.ProductChange:
                    ChangeTable();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 换台、转菜等操作。
        /// </summary>
        /// <returns></returns>
        private int TableProductCopy()
        {
            // Each failed check shows a message and returns -1 with the dialog left open; only the
            // success path closes it with BaseOKClose.
            if (CurrentTable == null)
            {
                CMessageBox.Show(DravaTro.View.BusinessHelper.PublicHelper.Decrypt("6K+36YCJ5oup55uu5qCH5Y+w"), 3);
                return -1;
            }

            // A negative result from the lock check aborts; the decrypted string is passed only as
            // a message argument.
            if (TableOperationHelper.CheckIsLockTable(CurrentTable, DravaTro.View.BusinessHelper.PublicHelper.Decrypt("556s5Y+w5Y6f5Z2Q")) < 0)
            {
                return -1;
            }

            
            // A free target must first be opened through TableOrder; if the user cancels there,
            // nothing closes.
            if (SaleMasterTmpBusiness.isFreeTable(CurrentTable))
            {
                //空闲桌台开台
                if (TableOrder() < 0)
                {
                    return -1;
                }
            }
            else
            {
                //开台状态不可操作
                if (CurrentTable.tmp.tablestatus == EnumTableStatus.已预结)
                {
                    CMessageBox.Show(DravaTro.View.BusinessHelper.PublicHelper.Decrypt("6K+35YWI6YCA6K6i5Y2V5ZCO5YaN6L2s6I+c"), 3);
                    return -1;
                }
            }

            BaseOKClose();
            return 1;
        }

        /// <summary>
        /// 桌台开台
        /// </summary>
        public int TableOrder()
        {
            CurrentTable.DeepClone();
            // Permission check against the owner window; when it is denied, -1 is returned before
            // the open dialog is shown.
            if (!UserAuthManageHelper.CheckMenuAuth(DravaTro.View.BusinessHelper.PublicHelper.Decrypt("IDY7W3RyYC42UTlyZzpbcWcvIFtrb2twdGs5ayRrcCg="), OwnerWindow))
            {
                return -1;
            }
            TableOpenView tableOpenView = new TableOpenView(CurrentTable, EnumTableOpenOperType.Open);
            // If the user cancels, CurrentTable is cleared, so a later Ok shows the select-table
            // prompt instead of reusing this table.
            if (tableOpenView.ShowDialog(OwnerWindow) == false)
            {
                CurrentTable = null;
                return -1;
            }
            TableOpenViewModel dataContext = tableOpenView.DataContext as TableOpenViewModel;
            // Only the tmp part is taken from the dialog's view model, so CurrentTable now
            // reflects the opened bill state.
            CurrentTable.tmp = dataContext.CurrentTable.tmp;
            return 1;
        }

        /// <summary>
        /// 产品换台
        /// </summary>
        /// <returns></returns>
        private void ProductChangeTable()
        {
            // A negative result aborts before any bill data is read or the confirmation is shown.
            if (DravaTro.ViewModelHelper.TableOperationHelper.ProductChangeTableCheck(CurrentTable) < 0)
            {
                return;
            }

            // Moving onto the same table would both empty and refill one bill, so matching
            // tableids are refused.
            if (CurrentTable.tableid.Equals(BaseTable.tableid))
            {
                CMessageBox.Show(DravaTro.View.BusinessHelper.PublicHelper.Decrypt("6K+36YCJ5oup5LiN5ZCM55qE5Y+w5Y2w67yB"), 3);
                return;
            }


            // The confirmation shows both table names; any answer other than OK aborts with
            // nothing changed.
            if (CMessageBox.Show(
                    $"{DravaTro.View.BusinessHelper.PublicHelper.Decrypt("56Gu5a6a")}{BaseTable.name}{DravaTro.View.BusinessHelper.PublicHelper.Decrypt("6I+c5ZOB6L2s56e75Yiw")}{CurrentTable.name}{DravaTro.View.BusinessHelper.PublicHelper.Decrypt("5Y+w5Y2w?")}", CMessageBoxButton.OKCancel) !=
                CMessageBoxResult.OK)
            {
                return;
            }
            UpSaleMasterTmpParmDto BaseSaleTmpParm = null;
            UpSaleMasterTmpParmDto ChangeSaleTmpParm = null;
            List<t_sale_detail_tmpDto> changeDetails;

            //判断桌台是否有开台记录
            BusinessResult result = HostTableDetailTmpBusiness.GetDetailList(BaseTable, false);
            // The source bill must load successfully, be non-null, have tableMaster and tmp, and
            // hold at least one detail line. Each failure shows a message and returns before
            // anything is modified.
            if (!result.Success)
            {
                CMessageBox.Show($"{ DravaTro.View.BusinessHelper.PublicHelper.Decrypt("5oyH5a6a5Y+w5Y6f"  ) }{BaseTable.name}{DravaTro.View.BusinessHelper.PublicHelper.Decrypt("6LSm5Y2VIOWksei0pe+8gQA=")}", 3);
                return;
            }

            if (result.Data == null)
            {
                CMessageBox.Show($"{DravaTro.View.BusinessHelper.PublicHelper.Decrypt("5oyH5a6a5Y+w5Y6f")}{BaseTable.name}{DravaTro.View.BusinessHelper.PublicHelper.Decrypt("5rKh5pyJ6LSm5Y2V77yB")}", 3);
                return;
            }

            BaseSaleTmpParm = result.Data as UpSaleMasterTmpParmDto;
            if (BaseSaleTmpParm.tableMaster == null || BaseSaleTmpParm.tableMaster.tmp == null)
            {
                CMessageBox.Show($"{DravaTro.View.BusinessHelper.PublicHelper.Decrypt("5oyH5a6a5Y+w5Y6f" )}{BaseTable.name}{DravaTro.View.BusinessHelper.PublicHelper.Decrypt("5rKh5pyJ6LSm5Y2V77yB" )}", 3);
                return;
            }

            // A source bill with no lines has nothing to move.
            if (BaseSaleTmpParm.detailList == null || BaseSaleTmpParm.detailList.Count <= 0)
            {
                CMessageBox.Show($"{DravaTro.View.BusinessHelper.PublicHelper.Decrypt("5oyH5a6a5Y+w5Y6fIA==" )}{BaseTable.name}{DravaTro.View.BusinessHelper.PublicHelper.Decrypt("5rKh5pyJ6LSm5Y2VIQ==" )}", 3);
                return;
            }

            //换台数量
            int changeTableCount = BaseSaleTmpParm.detailList.Count();

            // ToList builds a separate list, so removing lines from detailList in the loop below
            // still leaves changeDetails with every moved line for the print and sync steps.
            changeDetails = BaseSaleTmpParm.detailList.ToList();

            //获取目标桌台数据
            result = HostTableDetailTmpBusiness.GetDetailList(CurrentTable, false);
            // The target bill gets the same checks as the source, except that an empty detail list
            // is allowed.
            if (!result.Success)
            {
                CMessageBox.Show($"{ DravaTro.View.BusinessHelper.PublicHelper.Decrypt("5oyH5a6a5Y+w5Y6fIA==" )}{CurrentTable.name}{DravaTro.View.BusinessHelper.PublicHelper.Decrypt("6LSm5Y2VIQ==" )}", 3);
                return;
            }

            if (result.Data == null)
            {
                CMessageBox.Show($"{DravaTro.View.BusinessHelper.PublicHelper.Decrypt("5oyH5a6a5Y+w5Y6fIA==" )}{CurrentTable.name}{DravaTro.View.BusinessHelper.PublicHelper.Decrypt("5rKh5pyJ6LSm5Y2VIQ==")}", 3);
                return;
            }

            ChangeSaleTmpParm = result.Data as UpSaleMasterTmpParmDto;
            if (ChangeSaleTmpParm.tableMaster == null || ChangeSaleTmpParm.tableMaster.tmp == null)
            {
                CMessageBox.Show($"{DravaTro.View.BusinessHelper.PublicHelper.Decrypt("5oyH5a6a5Y+w5Y6fIA==" )}{CurrentTable.name}{DravaTro.View.BusinessHelper.PublicHelper.Decrypt("5rKh5pyJ6LSm5Y2VIQ==" )}", 3);
                return;
            }

            // A freshly opened target may have no lines yet; an empty list lets the loop below Add
            // to it.
            if (ChangeSaleTmpParm.detailList == null)
            {
                ChangeSaleTmpParm.detailList = new List<t_sale_detail_tmpDto>();
            }


            //修改账单销售和使用桌台信息
            for (int i = BaseSaleTmpParm.detailList.Count() - 1; i >= 0; i--)
            {
                // The loop walks backwards so that Remove(d) never shifts an index still to be
                // visited; a forward loop would skip every other line. With 3 lines, indices 2, 1
                // and 0 are each copied and then removed.
                t_sale_detail_tmpDto d = BaseSaleTmpParm.detailList[i];
                // Each line and its cook entries take the target's saleid, so after saving they
                // belong to the target bill.
                d.saleid = ChangeSaleTmpParm.tableMaster.tmp.saleid;
                d.updatetime = CommBusiness.GetDateTimeNow();
                // With a null cooklist, ?. yields null, the comparison is false, and the inner
                // loop is skipped.
                if (d.cooklist?.Count() > 0)
                {
                    foreach (t_sale_cook_tmpDto c in d.cooklist)
                    {
                        c.saleid = d.saleid;
                        c.updatetime = CommBusiness.GetDateTimeNow();
                    }
                }
                //更新目标桌台
                ChangeSaleTmpParm.detailList.Add(d.DeepClone());
                //源桌台去除
                BaseSaleTmpParm.detailList.Remove(d);
            }

            //目标桌台如果为空台改为已点菜
            if (ChangeSaleTmpParm.tableMaster.tmp.tablestatus == EnumTableStatus.空闲)
            {
                // A free target now holds dishes, so it becomes 已点菜; any other status is kept.
                ChangeSaleTmpParm.tableMaster.tmp.tablestatus = EnumTableStatus.已点菜;
            }

            // Both masters are recalculated from their new line lists; the source list is empty at
            // this point, so its totals are computed from no lines.
            SaleMasterTmpBusiness.MasterCalc(BaseSaleTmpParm.tableMaster, BaseSaleTmpParm.detailList, false);
            SaleMasterTmpBusiness.MasterCalc(ChangeSaleTmpParm.tableMaster, ChangeSaleTmpParm.detailList, false);

            List<UpSaleMasterTmpParmDto> tmpList = new List<UpSaleMasterTmpParmDto>();
            tmpList.Add(BaseSaleTmpParm);
            tmpList.Add(ChangeSaleTmpParm);

            // Both bills are saved in one batch call, source first and then target. On failure the
            // message is shown and the dialog stays open without printing or syncing.
            result = HostTableMasterTmpBusiness.BatchUpdateSaleTmpData(tmpList, true);
            //更新数据保存失败
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 3);
                return;
            }

            if (ChangePrintFlag == 1 && changeDetails != null)
            {
                // The names and codes come from the saved masters and are stamped on every moved
                // line with dishzcflag = 1, so the print can show both the old and the new table.
                string oldtablename = BaseSaleTmpParm.tableMaster.tmp.tablename;
                string newtablename = ChangeSaleTmpParm.tableMaster.tmp.tablename;
                string oldtablecode = BaseSaleTmpParm.tableMaster.tmp.tablecode;
                string newtablecode = ChangeSaleTmpParm.tableMaster.tmp.tablecode;
                foreach (var item in changeDetails)
                {
                    item.dishzcflag = 1;
                    item.oldtablename = oldtablename;
                    item.newtablename = newtablename;
                    item.oldtablecode = oldtablecode;
                    item.newtablecode = newtablecode;
                }
                // The cloud print task is sent only when online; the print log below is saved
                // whenever the print flag is 1.
                if (CommBusiness.systemParam.IsOnline && ChangeSaleTmpParm.tableMaster != null)
                {
                    PrintBusiness.SendCloudPrintTask(ChangeSaleTmpParm.tableMaster.tmp, changeDetails, false);
                }
                ChangeSaleTmpParm.tableMaster.tmp.lastbilltype = 1;
                PrintService.SavePrintLog(ChangeSaleTmpParm.tableMaster, changeDetails, true);
            }

            // The online sync is fire-and-forget on a background task, so the dialog closes
            // without waiting for it.
            if (CommBusiness.systemParam.IsOnline)
            {
                Task.Run(() =>
                {
                    ApiSaleTmpBusiness.ChangeProduct(BaseTable, ChangeSaleTmpParm.tableMaster, changeDetails);
                });
            }

            // changeTableCount was taken before the loop emptied the source list, so it records
            // how many lines were moved.
            Log4NetService.NotesToFile($"转菜{changeTableCount}个菜：源桌台{BaseSaleTmpParm.tableMaster.tmp.tablename}账单{BaseSaleTmpParm.tableMaster.tmp.saleid},;目标桌台{ChangeSaleTmpParm.tableMaster.tmp.tablename}账单{ChangeSaleTmpParm.tableMaster.tmp.saleid}");
            CMessageBox.ShowOK(DravaTro.View.BusinessHelper.PublicHelper.Decrypt("6L2s6I+c5oiQ5Yqf"), "", 3);
            BaseOKClose();
        }
        /// <summary>
        /// 桌位换台
        /// </summary>
        private int ChangeTable()
        {
            // Uses the same target checks as the move command, then delegates the whole operation
            // to TableProducChangetPartView, passing both tables and the print flag.
            if (DravaTro.ViewModelHelper.TableOperationHelper.ProductChangeTableCheck(CurrentTable) < 0)
            {
                return -1;
            }

            if (CurrentTable.tableid.Equals(BaseTable.tableid))
            {
                CMessageBox.Show(DravaTro.View.BusinessHelper.PublicHelper.Decrypt("6K+36YCJ5oup5LiN5ZCM55qE5Y+w5Y2w5oiQ"), 3);
                return -1;
            }
            TableProducChangetPartView orderDefrayView = new TableProducChangetPartView(BaseTable, CurrentTable, ChangePrintFlag);
            bool? dialogResult = orderDefrayView.ShowDialog(OwnerWindow);

            // The dialog closes only on a true result; 1 is returned even when the user cancels
            // the part view.
            if (dialogResult == true)
            {
                BaseOKClose();
            }
            return 1;
        }

        #endregion

    }
}
