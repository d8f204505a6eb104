/*
 * Backs a dialog that lets the user pick more tables to join a given master table. Area tabs are
 * built once from all areas plus a leading "all" entry and are shown one page at a time. Choosing
 * an area or typing a code reloads the first page of addable tables in the background. Chosen
 * tables collect in NewCombineTableList, which is kept through paging and filtering, and
 * ExcutedSelect marks them again on each newly loaded page. Confirming hands that list to the
 * caller's delegate, whose result decides whether the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.TableManage
{
    public class TableAddTableViewModel : BaseViewModel
    {
        #region 业务实例
        ITableBusiness bll = new TableBusiness();
        IApiSaleMasterTmpBusiness Wabll = new ApiSaleMasterTmpBusiness();
        IHostTableMasterTmpBusiness HostBll = new HostTableMasterTmpBusiness();
        #endregion

        #region 桌台类型列表（分页）

        /// <summary>
        /// One-based index of the area tab page now shown; DownTableTypePage and UpTableTypePage
        /// keep it between 1 and tableTypeAllPage.
        /// </summary>
        private int tableTypePage = 1;
        //默认每页8条
        private int tableTypePageSize = 8;
        private int tableTypeCount = 0;
        /// <summary>
        /// Page count of the area tabs, set in RefreshTableAreaList by ceiling division. For
        /// example, 11 entries at 6 per page give 11/6 = 1, plus 1 for the remainder, so 2 pages.
        /// </summary>
        private int tableTypeAllPage = 0;
        private t_table_areaDto currentChangeTableType;
        /// <summary>
        /// Holds every area with an "all" entry at index 0 whose id is 0; BindTableAreaList is a
        /// page-sized slice of it.
        /// </summary>
        public List<t_table_areaDto> TableAreaList = new List<t_table_areaDto>();
        /// <summary>
        /// Tab sizing must run before RefreshTableAreaList because the page size it sets is the
        /// divisor for the page count. Index 0 always exists because the "all" entry is inserted,
        /// and assigning it starts the first table load.
        /// </summary>
        public TableAddTableViewModel(t_table_infoDto masterTable, delegateTableAdd delegateTableAdd)
        {
            this.masterTable = masterTable;
            this.WinTitle = "添加" + masterTable.name + "关联的桌台";
            this.ActionTableAddOpen = delegateTableAdd;
            InitTableTypePageSize();
            RefreshTableAreaList();
            this.CurrentTableArea = this.TableAreaList[0];
        }

        /// <summary>
        /// 初始化区域名称分页
        /// </summary>
        public void InitTableTypePageSize()
        {
            // Fits as many items of at least 112 as 702 allows, then shares out the width left
            // after taking 4 off per item. For example, 702/112 gives 6, so each item is
            // (702-24)/6 = 113.
            double allWidth = 702;
            int itemsPerRow = (int)(allWidth / 112);
            this.TableTypeItemWidth = (allWidth - itemsPerRow * 4) / itemsPerRow;
            //根据TableTypeItemWidth计算出一行最多有多少列
            this.tableTypePageSize = itemsPerRow;
        }
        /// <summary>
        /// 刷新区域名称列表
        /// </summary>
        public void RefreshTableAreaList()
        {
            //查询所有包厢
            this.TableAreaList = bll.QueryTableAreaList();
            //在包厢列表最前面添加一个全部
            this.TableAreaList.Insert(0,
                       new t_table_areaDto()
                       {
                           id = 0,
                           name = "全部",
                       });

            //查询所有包厢的数量
            tableTypeCount = this.TableAreaList.Count;
            //一共分了多少页
            tableTypeAllPage = tableTypeCount / tableTypePageSize + (tableTypeCount % tableTypePageSize > 0 ? 1 : 0);
            #region 初始化桌台类型
            //获得页面数据
            ShowPageDataTableType(1);
            #endregion

        }
        /// <summary>
        /// 需要绑定给包厢页面的属性
        /// </summary>
        private ObservableCollection<t_table_areaDto> bindTableAreaList = new ObservableCollection<t_table_areaDto>();

        /// <summary>
        /// 宽度
        /// </summary>
        private double tableTypeItemWidth;

        /// <summary>
        /// 宽度
        /// </summary>
        public double TableTypeItemWidth
        {
            get { return tableTypeItemWidth; }
            set
            {
                tableTypeItemWidth = value;
                this.RaisePropertyChanged(() => TableTypeItemWidth);
            }
        }

        /// <summary>
        /// 需要绑定给包厢页面的属性
        /// </summary>
        public ObservableCollection<t_table_areaDto> BindTableAreaList
        {
            get { return bindTableAreaList; }
            set
            {
                bindTableAreaList = value;
                this.RaisePropertyChanged(() => BindTableAreaList);
            }
        }

        /// <summary>
        /// 当前区域
        /// </summary>
        private t_table_areaDto currentTableArea;

        /// <summary>
        /// 当前区域
        /// </summary>
        public t_table_areaDto CurrentTableArea
        {
            get { return currentTableArea; }
            set
            {
                currentTableArea = value;
                this.RaisePropertyChanged(() => CurrentTableArea);
                // Each area change reloads page 1 of the tables on a worker thread, so the setter
                // returns before the list is refreshed. ShowPageDataTableType can also trigger
                // this when it sets the area again.
                Task.Run(() => ResetTable());
            }
        }
        #endregion

        #region 桌台列表（分页）
        //当前页
        private int tablePage = 1;
        //默认每页21条
        private int tablePageSize = 21;
        /// <summary>
        /// The total and the page count are only taken from page-1 results, so paging forward stops
        /// at the page count that the current filter reported.
        /// </summary>
        private int tableCount = 0;
        private int tableAllPage = 0;
        // Incremented for every load; only the newest load may show its results.
        private int loadVersion = 0;

        /// <summary>
        /// Receives the chosen tables on confirm; a negative return keeps the dialog open.
        /// </summary>
        public delegateTableAdd ActionTableAddOpen;

        private Models.DtoModels.t_table_infoDto masterTable;

        private tableMasterTmpDto currentTable;

        /// <summary>
        /// Last table clicked, kept so that ExcutedSelect can make the matching row of a reloaded
        /// page current again.
        /// </summary>
        private tableMasterTmpDto destTable;

        public ObservableCollection<tableMasterTmpDto> BindTableList
        {
            get { return bindTableList; }
            set
            {
                bindTableList = value;
                this.RaisePropertyChanged(() => BindTableList);
            }
        }

        public tableMasterTmpDto CurrentTable
        {
            get { return currentTable; }
            set
            {
                currentTable = value;
                this.RaisePropertyChanged(() => CurrentTable);
            }
        }

        /// <summary>
        /// 需要绑定给桌台页面的属性
        /// </summary>
        private ObservableCollection<tableMasterTmpDto> bindTableList = new ObservableCollection<tableMasterTmpDto>();

        /// <summary>
        /// Tables picked so far, unique by tableid. The list is kept across area, search and page
        /// changes and is what OnExecuteOk passes on.
        /// </summary>
        public List<tableMasterTmpDto> NewCombineTableList = new List<tableMasterTmpDto>();

        #endregion

        #region 输入检索

        private string inputCode;

        public string InputCode
        {
            get { return inputCode; }
            set
            {
                inputCode = value;
                this.RaisePropertyChanged(() => InputCode);
                // This runs on every change of the text, so each keystroke restarts the search at
                // page 1; the query itself still runs in the background inside LoadPageData.
                ResetTable();
            }
        }


        #endregion



        #region 按钮
        public ICommand OkCommand
        {
            get { return new RelayCommand(OnExecuteOk); }
        }

        public ICommand CancelCommand
        {
            get { return new RelayCommand(OnExecuteCancel); }
        }
        public ICommand TablePageUpCommand
        {
            get { return new RelayCommand(OnExecuteUpTablePage); }
        }
        public ICommand TablePageDownCommand
        {
            get { return new RelayCommand(OnExecuteDownTablePage); }
        }

        public ICommand TableTypePageDownCommand
        {
            get { return new RelayCommand(OnExecuteDownTableTypePage); }
        }

        public ICommand TableTypePageUpCommand
        {
            get { return new RelayCommand(OnExecuteUpTableTypePage); }
        }

        public ICommand SelectedTableCommand
        {
            get { return new RelayCommand(OnExecuteSelectedTable); }
        }

        /// <summary>
        /// 选中桌台
        /// </summary>
        private void OnExecuteSelectedTable()
        {
            // The master table itself can never be added, and a click with no current row does
            // nothing.
            if (this.CurrentTable == null || this.CurrentTable.tableid.Equals(masterTable.tableid))
            {
                return;
            }

            if (this.CurrentTable != null)
            {
                // Each click toggles selection, and the list is then brought in line: the table is
                // added if newly selected and not already present, and removed by tableid
                // otherwise.
                this.CurrentTable.isSelected = !this.CurrentTable.isSelected;
            }

            this.destTable = this.CurrentTable;

            if (this.CurrentTable.isSelected)
            {
                if (NewCombineTableList.FirstOrDefault(p => p.tableid == this.CurrentTable.tableid) == null)
                {
                    NewCombineTableList.Add(CurrentTable);
                }
            }
            else
            {
                var table = NewCombineTableList.FirstOrDefault(p => p.tableid == this.CurrentTable.tableid);
                if (table != null)
                {
                    NewCombineTableList.Remove(table);
                }
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void OnExecuteOk()
        {
            // An empty selection and a missing delegate each show a warning and keep the dialog
            // open.
            if (NewCombineTableList.Count <= 0)
            {
                CMessageBox.Show("请先选择要添加的桌台哦~", 3);
                return;
            }
            if (ActionTableAddOpen == null)
            {
                CMessageBox.Show("无效委托调用！", 3);
                return;
            }
            if (ActionTableAddOpen(NewCombineTableList) < 0)
            {
                return;
            }
            this.BaseOKClose();
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void OnExecuteCancel()
        {
            this.BaseClose();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        private void OnExecuteRefresh()
        {
            Task.Run(() => ResetTable());
        }

        #endregion

        #region 重置桌台列表
        private void ResetTable()
        {
            //加载当前页
            LoadPageData(1);
        }
        #endregion
        #region 翻页
        /// <summary>
        /// Takes a page-sized slice of TableAreaList; for example, page 2 at 6 per page skips 6 and
        /// takes up to 6. If the current area is on that page by areaid, it is assigned again,
        /// which reloads the tables.
        /// </summary>
        private void ShowPageDataTableType(int tableTypePage)
        {
            //记录当前区域
            if (this.CurrentTableArea != null)
            {
                this.currentChangeTableType = this.CurrentTableArea;
            }
            //获得页面数据
            this.BindTableAreaList = this.TableAreaList.Skip((tableTypePage - 1) * tableTypePageSize).Take(tableTypePageSize).ToList().ToObservableCollection();
            //显示最新页码
            this.tableTypePage = tableTypePage;
            if (this.currentChangeTableType != null)
            {
                //获取当前数据源
                t_table_areaDto data = this.BindTableAreaList.FirstOrDefault(q => q.areaid == this.currentChangeTableType.areaid);
                if (data != null)
                {
                    this.CurrentTableArea = data;
                }
            }
        }

        private void OnExecuteDownTableTypePage()
        {
            Task.Run(() => DownTableTypePage());
        }

        private void OnExecuteUpTableTypePage()
        {
            Task.Run(() => UpTableTypePage());
        }
        #endregion
        #region 更改选中状态
        private void ExcutedSelect()
        {
            // Rows are matched by tableid because BindTableList has just been replaced with the
            // query's rows.
            if (this.destTable != null)
            {
                var table = this.BindTableList.FirstOrDefault(p => p.tableid == this.destTable.tableid);
                if (table != null)
                {
                    this.CurrentTable = table;
                }
            }

            if (NewCombineTableList != null && NewCombineTableList.Count > 0)
            {
                foreach (var item in NewCombineTableList)
                {
                    // This only sets isSelected to true and never clears it, so rows outside the
                    // list keep whatever value the query returned.
                    var table = this.BindTableList?.FirstOrDefault(p => !p.isSelected && p.tableid == item.tableid);
                    if (table != null)
                    {
                        table.isSelected = true;
                    }
                }
            }
        }
        #endregion
        #region 加载数据
        private void LoadPageData(int page)
        {
            this.tablePage = page;
            // An empty areaid means no area filter. It is used for the "all" entry (id 0) or when
            // no area is set.
            string areaid = "";
            if (this.CurrentTableArea != null && this.CurrentTableArea.id != 0)
            {
                areaid = this.CurrentTableArea.areaid;
            }
            string code = this.InputCode;
            int version = System.Threading.Interlocked.Increment(ref this.loadVersion);
            Task.Run(() =>
            {
                //清空当前数据
                CurrentTable = null;
                //获取当前数据源
                BusinessResult bResult = HostBll.GetCanAddTables(areaid, code, tablePageSize, page, this.masterTable);
                // On failure or with no data, the old rows and counts stay as they are, and
                // selections are not applied again.
                if (!bResult.Success)
                {
                    return;
                }

                if (bResult.Data == null)
                {
                    return;
                }

                //需要展示的表台
                var mdl = bResult.Data as MasterTableListDto;

                //将表格实体模型上的应该列表数据拿过来赋值给this.BindTableList
                //--需要等资源释放，再赋值(否则容易报异常)
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (version != System.Threading.Volatile.Read(ref this.loadVersion))
                    {
                        return;
                    }

                    if (page == 1)
                    {
                        this.tableCount = mdl.total;
                        this.tableAllPage = mdl.pages;
                    }

                    this.BindTableList?.Clear();
                    this.BindTableList = mdl.tableMasterTmpList;

                    //更改选中状态
                    ExcutedSelect();
                });
            });
        }
        #endregion

        private void DownTableTypePage()
        {
            //如果当前页小于总页数
            if (this.tableTypePage > 0 && this.tableTypePage < this.tableTypeAllPage)
            {
                ShowPageDataTableType(this.tableTypePage + 1);
            }
        }

        private void UpTableTypePage()
        {
            //如果当前页大于1
            if (this.tableTypePage > 1)
            {
                ShowPageDataTableType(this.tableTypePage - 1);
            }
        }

        /// <summary>
        /// 翻页
        /// </summary>
        private void OnExecuteDownTablePage()
        {
            //如果当前页小于总页数
            if (this.tablePage > 0 && this.tablePage < this.tableAllPage)
            {
                LoadPageData(this.tablePage + 1);
            }
        }

        /// <summary>
        /// 翻页
        /// </summary>
        private void OnExecuteUpTablePage()
        {
            //如果当前页大于1
            if (this.tablePage > 1)
            {
                LoadPageData(this.tablePage - 1);
            }
        }
    }
}
