/*
 * Drives a dialog that moves the order of one table, given at construction, onto another table the
 * user picks. Area buttons are paged in memory from a list loaded once with an "all" entry put
 * first. Tables are paged through a host query filtered by the selected area and the typed code.
 * Table queries run on background tasks, and their results are put into the bound list on the UI
 * dispatcher. Confirming checks that a table is picked and free, asks Yes/No, moves the order,
 * then tries to send a change slip and save a print log before logging and closing.
 */
using Models.DtoModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.IHostBusiness;
using SeviceLayer;
using DravaTro.ViewModelHelper;
using Models.DtoModels.WabApi;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.TableManage
{
    /// <summary>
    /// 餐位拼台
    /// </summary>
    public class TableChangeViewModel : BaseViewModel
    {
        #region 变量

        /// <summary>
        /// 餐位类型总数
        /// </summary>
        private int feeTypePageTotal = 0;
        /// <summary>
        /// 餐位类型总页数
        /// </summary>
        private int feeTypeMaxRow = 0;
        /// <summary>
        /// 当前页数
        /// </summary>
        private int currentPage = 1;
        /// <summary>
        /// 每页显示数
        /// </summary>
        private int itemPageSize = 8;

        /// <summary>
        /// 餐位类型
        /// </summary>
        public List<t_table_areaDto> TableAreaList = new List<t_table_areaDto>();
        /// <summary>
        /// Remembers the area that was selected before a page of area buttons is rebuilt, so it can
        /// be selected again if it appears on the new page; it keeps its last value when
        /// CurrentTableArea is null.
        /// </summary>
        private t_table_areaDto temArea = null;
        private double _tableTypeItemWidth;
        private ObservableCollection<t_table_areaDto> _bindTableAreaList = new ObservableCollection<t_table_areaDto>();
        private t_table_areaDto _CurrentTableArea;

        /// <summary>
        /// tablePage is the 1-based table page last requested, tablePageTotal is the page count
        /// taken from the last page-1 query, and PageTableSize is the number of rows asked for per
        /// query.
        /// </summary>
        private int tablePage = 1;
        private int tablePageTotal = 0;
        private int PageTableSize = 21;
        private int tableQueryVersion = 0;

        private OrderDetailDto OrderDetail = new OrderDetailDto();

        private ObservableCollection<tableMasterTmpDto> _bindTableList = new ObservableCollection<tableMasterTmpDto>();
        private tableMasterTmpDto _CurrentTable;

        private int tablePageTotalLeft = 0;//左边餐位的总数

        /// <summary>
        /// 转出的餐位
        /// </summary>
        private tableMasterTmpDto OutTable = null;
        /// <summary>
        /// Every business and service object is created directly for each view model instance.
        /// </summary>
        private ITableBusiness TableBusiness = new TableBusiness();
        private ISaleMasterTmpBusiness SaleMasterTmpBusiness = new SaleMasterTmpBusiness();
        private IApiSaleMasterTmpBusiness ApiSaleMasterTmpBusiness = new ApiSaleMasterTmpBusiness();
        private IHostTableMasterTmpBusiness HostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();
        private IPrnModelBusiness PrnModelBusiness = new PrnModelBusiness();
        private IApiOrderBusiness ApiOrderBusiness = new ApiOrderBusiness();
        private ISaleMasterBusiness SaleMasterBusiness = new SaleMasterBusiness();
        private IHostTableDetailTmpBusiness HostTableDetailTmpBusiness = new HostTableDetailTmpBusiness();
        private IApiPrintBusiness ApiPrintBusiness = new ApiPrintBusiness();
        private IPrintService PrintService = new PrintService();

        #endregion

        #region 属性

        /// <summary>
        /// 确定按钮
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                // Each read of a command property builds a new RelayCommand with no can-execute
                // check, so the buttons are always enabled.
                return new GalaSoft.MvvmLight.Command.RelayCommand(ExcOkCommand, false);
            }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ExcCancelCommand, false);
            }
        }

        /// <summary>
        /// 餐位列表操作上一页命令
        /// </summary>
        public ICommand TablePageUpCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ExcTablePageUpCommand, false);
            }
        }

        /// <summary>
        /// 餐位列表操作下一页命令
        /// </summary>
        public ICommand TablePageDownCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ExcTablePageDownCommand, false);
            }
        }

        /// <summary>
        /// 餐位类型操作下一页命令
        /// </summary>
        public ICommand TableTypePageDownCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ExcTableTypePageDownCommand, false);
            }
        }

        /// <summary>
        /// 餐位类型操作上一页命令
        /// </summary>
        public ICommand TableTypePageUpCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ExcTableTypePageUpCommand, false);
            }
        }

        /// <summary>
        /// Width of one area button, set by InitTableTypePageSize so that a page of buttons fills
        /// the strip.
        /// </summary>
        public double TableTypeItemWidth
        {
            get
            {
                return _tableTypeItemWidth;
            }
            set
            {
                _tableTypeItemWidth = value;
                RaisePropertyChanged(() => this.TableTypeItemWidth);
            }
        }

        /// <summary>
        /// 餐位类型列表
        /// </summary>
        public ObservableCollection<t_table_areaDto> BindTableAreaList
        {
            get
            {
                return _bindTableAreaList;
            }
            set
            {
                _bindTableAreaList = value;
                RaisePropertyChanged(() => this.BindTableAreaList);
            }
        }
        /// <summary>
        /// 当前餐位类型
        /// </summary>
        public t_table_areaDto CurrentTableArea
        {
            get
            {
                return _CurrentTableArea;
            }
            // Any change of area, including the constructor's first selection and a reselection in
            // SearchTableAreaByPage, restarts the table search at page 1 on a background task.
            set
            {
                _CurrentTableArea = value;
                RaisePropertyChanged(() => this.CurrentTableArea);
                Task.Run(() =>
                {
                    SearchTableListByPage(1);
                });
            }
        }
        /// <summary>
        /// 当前餐位列表
        /// </summary>
        public ObservableCollection<tableMasterTmpDto> BindTableList
        {
            get
            {
                return _bindTableList;
            }
            set
            {
                _bindTableList = value;
                RaisePropertyChanged(() => this.BindTableList);
            }
        }

        /// <summary>
        /// 当前选择餐位
        /// </summary>
        public tableMasterTmpDto CurrentTable
        {
            get
            {
                return _CurrentTable;
            }
            set
            {
                _CurrentTable = value;
                RaisePropertyChanged(() => this.CurrentTable);
            }
        }

        private string _inputCode;
        /// <summary>
        /// 当前录入号
        /// </summary>
        public string InputCode
        {
            get
            {
                return _inputCode;
            }
            // Every change of the typed code, so every keystroke, reruns the table search from
            // page 1 with the code as filter.
            set
            {
                _inputCode = value;
                RaisePropertyChanged(() => this.InputCode);

                Task.Run(() =>
                {
                    //搜索
                    SearchTableListByPage(1);
                });
            }
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public TableChangeViewModel(tableMasterTmpDto outTable)
        {
            // outTable must not be null, because its name goes straight into the window title.
            OutTable = outTable;

            WinTitle = "餐位拼台:" + OutTable.name;

            // Must run before RefreshTableAreaList, because the area page count there divides by
            // the itemPageSize set here.
            InitTableTypePageSize();

            // After loading, the constructor selects index 0, which is always the inserted "all"
            // entry, and that selection starts the first table search.
            RefreshTableAreaList();

            //初始化焦点
            CurrentTableArea = TableAreaList[0];
        }

        /// <summary>
        /// 初始化餐位类型空余
        /// </summary>
        public void InitTableTypePageSize()
        {
            // Example: 702 / 112 = 6.27, which Convert.ToInt32 rounds to 6 columns; the width is
            // (702 - 6 * 4) / 6 = 113, leaving 4 units of gap per button, and a page holds 6
            // areas.
            double totalWidth = 702;
            int PageColNum = Convert.ToInt32(totalWidth / 112);
            TableTypeItemWidth = (totalWidth - PageColNum * 4) / PageColNum;
            itemPageSize = PageColNum;
        }

        #endregion

        #region 数据请求

        /// <summary>
        /// 刷新餐位类型列表
        /// </summary>
        public void RefreshTableAreaList()
        {
            TableAreaList = TableBusiness.QueryTableAreaList();
            // The inserted entry has id 0, which SearchTableList reads as "no area filter";
            // because of it the list is never empty.
            TableAreaList.Insert(0, new t_table_areaDto() { id = 0, name = "全部" });

            feeTypePageTotal = TableAreaList.Count;

            // Ceiling division: 13 entries at 6 per page give 13 / 6 = 2 plus 1 for the remainder,
            // so 3 pages; the "all" entry guarantees at least 1.
            feeTypeMaxRow = (feeTypePageTotal / itemPageSize) + ((feeTypePageTotal % itemPageSize) > 0 ? 1 : 0);

            SearchTableAreaByPage(1);
        }
        /// <summary>
        /// 执行底部翻页的时候的命令
        /// </summary>
        /// <param name="page"></param>
        private void SearchTableAreaByPage(int page)
        {
            if (CurrentTableArea != null)
            {
                temArea = CurrentTableArea;
            }
            // Page 2 at 6 per page skips entries 0–5 and shows 6–11; the last page may hold fewer.
            BindTableAreaList = TableAreaList.Skip((page - 1) * itemPageSize).Take(itemPageSize).ToObservableCollection();
            currentPage = page;
            if (temArea != null)
            {
                // Matching is by areaid; when the remembered area is on the new page, reassigning
                // it restarts the table search, and otherwise the current selection is left as it
                // is.
                var entiytyButton = BindTableAreaList.FirstOrDefault(t => t.areaid == temArea.areaid);
                if (entiytyButton != null)
                {
                    CurrentTableArea = entiytyButton;
                }
            }
        }

        #endregion

        #region 命令

        /// <summary>
        /// 餐位类型操作页加一
        /// </summary>
        private void ExcTableTypePageDownCommand()
        {
            Task.Run(() =>
            {
                // Moves forward only while a later page exists, so the last page does nothing.
                if (currentPage > 0 && currentPage < feeTypeMaxRow)
                {
                    SearchTableAreaByPage(currentPage + 1);
                }
            });
        }

        /// <summary>
        /// 餐位类型操作页减一
        /// </summary>
        private void ExcTableTypePageUpCommand()
        {
            Task.Run(() =>
            {
                if (currentPage > 1)
                {
                    SearchTableAreaByPage(currentPage - 1);
                }
            });
        }

        /// <summary>
        /// 餐位列表下一页
        /// </summary>
        private void ExcTablePageDownCommand()
        {
            // The upper bound comes from the page count stored by the most recent page-1 query,
            // since later pages do not update it.
            if (tablePage > 0 && tablePage < tablePageTotal)
            {
                SearchTableListByPage(tablePage + 1);
            }
        }

        /// <summary>
        /// 餐位列表上一页
        /// </summary>
        private void ExcTablePageUpCommand()
        {
            if (tablePage > 1)
            {
                SearchTableListByPage(tablePage - 1);
            }
        }

        /// <summary>
        /// Reloads the table list from its first page with the current area and code.
        /// </summary>
        private void ExcTablePageTotalCommand()
        {
            SearchTableListByPage(1);
        }

        private void SearchTableListByPage(int pageIndex)
        {
            // Stored before the query because SearchTableList reads tablePage both for the request
            // and to decide whether to refresh the totals.
            tablePage = pageIndex;

            SearchTableList();
        }

        private void SearchTableList()
        {
            // The area code is read on the calling thread; an empty string, used for the "all"
            // entry (id 0) or no area, means no area filter.
            var tmpCode = "";
            if (CurrentTableArea != null && CurrentTableArea.id != 0)
            {
                tmpCode = CurrentTableArea.areaid;
            }
            var tmpPage = tablePage;
            var tmpVersion = Interlocked.Increment(ref tableQueryVersion);
            Task.Run(() =>
            {
                // The selection is cleared before each reload, so confirming needs a table picked
                // from the new list.
                if (tmpVersion == Volatile.Read(ref tableQueryVersion))
                {
                    CurrentTable = null;
                }
                // Passes area code, typed code, rows per page and page index; the trailing empty
                // string and 0 are passed as they stand.
                var businessResult = HostTableMasterTmpBusiness.GetTableInfoList(tmpCode, this.InputCode,
                    PageTableSize, tmpPage, "", 0);
                // On a failed query or empty data the method returns quietly and the previously
                // shown tables stay on screen.
                if (!businessResult.Success)
                {
                    return;
                }
                if (businessResult.Data == null)
                {
                    return;
                }
                var tmpData = businessResult.Data as MasterTableListDto;
                if (tmpVersion != Volatile.Read(ref tableQueryVersion))
                {
                    return;
                }
                // Only a first-page result refreshes the total count and the page count used by
                // next-page paging.
                if (tmpPage == 1)
                {
                    tablePageTotalLeft = tmpData.total;
                    tablePageTotal = 0;
                    tablePageTotal = tmpData.pages;
                }
                // The bound collection is replaced inside the UI dispatcher, because this code
                // runs on a background task.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (tmpVersion != Volatile.Read(ref tableQueryVersion))
                    {
                        return;
                    }
                    BindTableList.Clear();
                    BindTableList = tmpData.tableMasterTmpList;
                }));
            });
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        private void ExcOkCommand()
        {
            //检查是否选择了餐位
            if (CurrentTable == null)
            {
                CMessageBox.Show("请选择餐位", 3, "");
                return;
            }

            // Only a free target table is accepted; for an occupied one the message sends the user
            // to the other table function and the dialog stays open.
            if (!SaleMasterTmpBusiness.isFreeTable(CurrentTable))
            {
                CMessageBox.Show("餐位正在用餐请使用餐位并台!", 3, "");
                return;
            }

            // Answering No leaves the dialog open with nothing changed.
            if (CMessageBox.Show("确实要把[" + OutTable.name + "]拼至餐位[" + CurrentTable.name + "]么?", CMessageBoxButton.YesNo) == CMessageBoxResult.Yes)
            {
                // If the move fails, its message is shown and the dialog stays open; nothing is
                // printed or logged.
                var tmpResult = HostTableMasterTmpBusiness.TableChange(OutTable, CurrentTable);
                if (!tmpResult.Success)
                {
                    CMessageBox.Show(tmpResult.Message, 3, "");
                    return;
                }
                //打印品名总单
                try
                {
                    // Any exception while building or sending the slip is swallowed, so a
                    // completed move is still reported as successful.
                    var DetilList = new List<t_sale_detail_tmpDto>();
                    DetilList = getAllDetailList(OutTable);
                    // The slip is built on a deep clone of the source table, filled with the new
                    // table's code and name, the source table's own code and name, and change flag
                    // 6.
                    tableMasterTmpDto tableTmpDelet = OutTable.DeepClone<tableMasterTmpDto>();
                    tableTmpDelet.tmp.newtablecode = CurrentTable.code;
                    tableTmpDelet.tmp.newtablename = CurrentTable.name;
                    tableTmpDelet.tmp.tablecode = tableTmpDelet.code;
                    tableTmpDelet.tmp.tablename = tableTmpDelet.name;
                    tableTmpDelet.tmp.prodchgflag = 6;
                    // The cloud print task is sent only when the system is online; the print log
                    // below is saved either way, after setting lastbilltype to 1.
                    if (CommBusiness.systemParam.IsOnline)
                    {
                        if (tableTmpDelet != null)
                        {
                            ApiPrintBusiness.SendCloudPrintTask(tableTmpDelet.tmp, DetilList, false);
                        }
                    }
                    tableTmpDelet.tmp.lastbilltype = 1;
                    PrintService.SavePrintLog(tableTmpDelet, DetilList, true);
                }
                catch { }

                // Reached only after a successful move: the change is written to the log file,
                // success is shown, and the dialog closes through the base OK path.
                Log4NetService.NotesToFile("[" + OutTable.name + "]转至[" + CurrentTable.name + "]成功");
                CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", 1);
                base.BaseOKClose();
            }
        }
        /// <summary>
        /// 获取餐位明细列表
        /// </summary>
        private List<t_sale_detail_tmpDto> getAllDetailList(tableMasterTmpDto tableMaste)
        {
            // Returns an empty list when the query fails or has no data; otherwise it returns the
            // detailList of the result.
            var DetailsList = new List<t_sale_detail_tmpDto>();
            var businessResult = HostTableDetailTmpBusiness.GetDetailList(tableMaste, false);
            if (!businessResult.Success)
            {
                return DetailsList;
            }
            if (businessResult.Data == null)
            {
                return DetailsList;
            }
            DetailsList = (businessResult.Data as UpSaleMasterTmpParmDto).detailList;
            return DetailsList;
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        private void ExcCancelCommand()
        {
            // Closes through the base close path without moving anything.
            base.BaseClose();
        }

        /// <summary>
        /// 重新读取餐位列表
        /// </summary>
        private void ExcSearchfeeTypeTotalCommand()
        {
            // Reloads the tables from page 1 on a background task.
            Task.Run(() =>
            {
                ExcTablePageTotalCommand();
            });
        }
        #endregion

    }
}
