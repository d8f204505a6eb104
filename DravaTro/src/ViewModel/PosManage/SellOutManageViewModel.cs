/*
 * Runs the sold-out screen, where staff pick dishes through paged level-1 and level-2 category
 * bars and a paged product grid, then set or clear a remaining-quantity limit on them. DetailList
 * is the master list of limit rows. BindDetailList is only the current page slice of it, rebuilt
 * by GetProductWarnListPage, which also merges the local ledger rows into DetailList. A product's
 * IsSelected flag on the grid and on its detail row are kept in step through one match rule: same
 * productid, and either the same specid or a grid item with a blank specid. Saving and deleting
 * write to the local ledger through productWarnBusiness, then SynProductWarnData pages the cloud
 * records down and rebuilds the local detail rows. Many refreshes run inside Task.Run and hand
 * their results back through the WPF Dispatcher, so the lists and page counters are touched from
 * both pool threads and the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Models.DtoModels;
using DravaTro.View.PosManage;
using System.Data;
using DravaTro.ViewModel.MemberManage;
using Models.DBModels;
using Models;
using DravaTro.ViewModelHelper;
using SeviceLayer;
using SeviceLayer.DbService;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.IHostBusiness;
using Newtonsoft.Json;
using BelvaVo;
using System.Threading;
using StyleCommon.CommControls.CMessageBox;
using GalaSoft.MvvmLight.Command;
using ComBusinessLayer.HostBusiness;
using Newtonsoft.Json.Linq;
using System.Printing;
using StyleCommon.CommControls;
using StyleCommon;
using System.Diagnostics;

namespace DravaTro.ViewModel.PosManage
{
    /// <summary>
    /// 售清界面
    /// </summary>
    public class SellOutManageViewModel : BaseViewModel
    {
        #region 字段
        /// <summary>
        /// 产品查询业务服务类
        /// </summary>
        IProductBusiness productBusiness = new ProductBusiness();
        /// <summary>
        /// 临时账单业务服务类
        /// </summary>
        ISaleMasterTmpBusiness saleMasterTmpBusiness = new SaleMasterTmpBusiness();
        /// <summary>
        /// 临时账单明细业务服务类
        /// </summary>
        ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();

        IApiSaleMasterTmpBusiness apisalemastertmpbusiness = new ApiSaleMasterTmpBusiness();

        IApiSaleDetailTmpBusiness apisaledetailtmpbusiness = new ApiSaleDetailTmpBusiness();

        /// <summary>
        /// 正式账单业务服务类
        /// </summary>
        ISaleMasterBusiness saleMasterBusiness = new SaleMasterBusiness();
        /// <summary>
        /// 会员服务类
        /// </summary>
        IMemberBusinss memberBusinss = new MemberBusinss();
        /// <summary>
        /// 会员接口调用服务类
        /// </summary>
        IApiMemberBusiness apimemberbusiness = new ApiMemberBusiness();

        IApiProductWarnBusiness ApiproductWarnBusiness = new ApiProductWarnBusiness();

        /// <summary>
        /// Local sold-out ledger service. It lists, replaces and deletes limit rows, and turns
        /// selected detail rows into limit records when saving.
        /// </summary>
        IProductWarnBusiness productWarnBusiness = new ProductWarnBusiness();

        IHostProductWarnTmpBusiness HostproductWarnBusiness = new HostProductWarnTmpBusiness();
      
        /// <summary>
        /// 数据发布服务层
        /// </summary>
        IUpdateDataBusiness upDateBusiness = new UpdateDataBusiness();
        #endregion

        #region 通用字段

        public delegate void DelegateSellOutSuccess();
        public DelegateSellOutSuccess TableOrderSuccessFunc;
        /// <summary>
        /// Shown while "select all" is available. ActionAllSelectCommand and
        /// ActionCancelAllSelectCommand always set it opposite to CancelAllVisibility, so only one
        /// of the two buttons is visible.
        /// </summary>
        private Visibility _ShowAllVisibility = Visibility.Visible;
        public Visibility ShowAllVisibility
        {
            get
            {
                return _ShowAllVisibility;
            }
            set
            {
                _ShowAllVisibility = value;
                RaisePropertyChanged(m => m.ShowAllVisibility);
            }
        }
        /// <summary>
        /// Header check box state. The selection handlers recompute it after every change: it is
        /// true only when DetailList is non-empty and every row is selected. For example, 5 rows
        /// with 5 selected gives true, 5 rows with 4 selected gives false, and 0 rows gives false.
        /// </summary>
        private bool _allChecked;
        public bool allChecked
        {
            get { return _allChecked; }
            set
            {
                _allChecked = value;
                RaisePropertyChanged(() => allChecked);
            }
        }
        /// <summary>
        /// Quantity text typed on the keypad. ActionSaveCommand treats blank text as 0 and applies
        /// the parsed value to every selected row.
        /// </summary>
        private string _SellOutQty = "";
        public string SellOutQty
        {
            get
            {
                return _SellOutQty;
            }
            set
            {
                _SellOutQty = value;
                RaisePropertyChanged(m => m.SellOutQty);
            }

        }
        private Visibility _CancelAllVisibility = Visibility.Collapsed;
        public Visibility CancelAllVisibility
        {
            get
            {
                return _CancelAllVisibility;
            }
            set
            {
                _CancelAllVisibility = value;
                RaisePropertyChanged(m => m.CancelAllVisibility);
            }
        }

        private System.Action _goBack;
        public System.Action _actDetailShowLastPage;

        /// <summary>
        /// 快餐模式标识：0-有桌台，1-快餐
        /// </summary>
        public int FastFoodFlag;

        /// <summary>
        /// Bound to the editing controls. The constructor clears it when this terminal may not
        /// change limits; nothing else in this class sets it back to true.
        /// </summary>
        private bool _bCanEdit = true;
        /// <summary>
        /// 能否编辑
        /// </summary>
        public bool bCanEdit
        {
            get { return _bCanEdit; }
            set
            {
                _bCanEdit = value;
                RaisePropertyChanged(() => bCanEdit);
            }
        }
       
        #endregion

        /// <summary>
        /// The order of calls matters here. The page sizes are set first because ResProductTypeList
        /// and the product query read _typePageSize, _level2PageSize and _productPageSize. The
        /// ledger load then starts in the background, and the category list is built and its first
        /// entry selected last.
        /// </summary>
        public SellOutManageViewModel(System.Action goback, tableMasterTmpDto _masterTmpDto)
        {
            this._goBack = goback;
            // Starts from an empty master list. Limit rows come back only through the ledger merge
            // that RefreshProductWarnList starts.
            this.DetailList.Clear();
         
            System.Threading.Thread.Sleep(200);
           
            // A null table means quick-service mode, so FastFoodFlag becomes 1.
            HandlerTableOrder(_masterTmpDto);
            // InitProductPageSize runs before any category page exists, so its first height
            // calculation uses the default ProductBigTypeHeight of 55. It runs again after the
            // level-2 load has finished.
            InitProductTypePageSize();
            InitProductPageSize();
            InitProductWarnPageSize();

            // Loads the first page of saved limits asynchronously. The constructor does not wait
            // for it.
            RefreshProductWarnList();
          

            //初始化数据
            ResProductTypeList();

           
            // The first bound entry is the "全部分类" item with id 0. Selecting it loads level-2
            // categories and the first product page for all categories.
            if (BindProductTypeList.Count > 0)
            {
                SelectProductType = BindProductTypeList[0];
                ActionProductTypeSelected();
            }

            //如果不是主屏。且在营业中。禁止 修改售清数据
            if (!HostCommBusiness.MainMachFlag() && CommBusiness.systemParam.StoreInfo.miniverflag == 2)
            {
                bCanEdit = false;
            }

            //如果本机是走动管家模式。且处于离线模式。禁止 修改售清数据
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 1 && !CommBusiness.systemParam.IsOnline)
            {
                bCanEdit = false;
            }
            
        }

        /// <summary>
        /// 根据传入的桌台设置快餐模式标识
        /// </summary>
        private void HandlerTableOrder(tableMasterTmpDto masterTmpDto)
        {
            // Only nullness is checked; no field of the table object is read.
            if (masterTmpDto != null)
            {
                FastFoodFlag = 0;
                return;
            }
            FastFoodFlag = 1;
        }

        /// <summary>
        /// 初始化产品分类界面大小
        /// </summary>
        public void InitProductTypePageSize()
        {
            // A setting that fails to parse leaves row or cell at 0. Example: row 2 and cell 6
            // give a category page size of 12, an item width of (width - 24) / 6, and a level-2
            // page size of 6.
            int row;
            int.TryParse(CommBusiness.orderDishesParam.ProTypeShowStyleRow, out row); //行
            int cell;
            int.TryParse(CommBusiness.orderDishesParam.ProTypeShowStyleCell, out cell);//列
            // Available width is the main window width less the left table panel width and fixed
            // margins of 60 and 10.
            double width = CommViewModel.MainWidth - 60 - XamlBindingHelper.TableManageViewLeftWidth - 10;
            this.ProductTypeItemWidth = (width - (cell * 4)) / cell;
            this._typePageSize = row * cell;
            // The level-2 bar is a single line, so its page size is the column count alone.
            _level2PageSize = cell;
        }

        #region 获取产品种类
        private void ResProductTypeList()
        {
            // Fetches level-1 categories, then prepends a pseudo category so the first button
            // shows every dish.
            ProductTypeList = productBusiness.GetLevel1TypeList();

            t_bi_typeDto allType = new t_bi_typeDto {  //第一个是全部
                id = 0,
                name = "全部分类"
            };
            // Insert at index 0 keeps the pseudo category on the first page.
            ProductTypeList.Insert(0, allType);

            // The count includes the pseudo category.
            this._typeCount = ProductTypeList.Count;

            // The first page holds one slot fewer than the page size, leaving room for "下一页".
            // Later pages hold two slots fewer, leaving room for both paging buttons. Example with
            // _typePageSize 6 and 12 entries: page 1 shows 5 entries, v = 7, ceil(7 / 4) = 2, so
            // there are 3 pages.
            int pageSize = _typePageSize - 1;
            int pageSize2 = _typePageSize - 2;
            double v = this._typeCount - pageSize;
            // When everything fits on the first page, v is 0 or less and the page count is 1.
            this._typePageCount = (v <= 0 ? 0 : (int)Math.Ceiling(v / (double)pageSize2)) + 1;

            this.InitProductTypePage(1);
        }
        #endregion

        #region 初始化产品大类
        /// <summary>
        /// 初始化产品大类
        /// </summary>
        private void InitProductTypePage(int upOrDownFlag)
        {

            // Keeps the previous choice so it can be highlighted again after the bound list is
            // replaced.
            if (this.SelectProductType != null)
            {
                this._lastSelectedType = this.SelectProductType;
            }

            // start is the number of entries to Take and end is the number to Skip. Example with
            // page size 6: page 1 takes 5 and skips 0; page 2 takes 4 and skips 5; page 3 takes 4
            // and skips 5 + 1 * 4 = 9.
            int start = 0, end = 0;
            if (upOrDownFlag == 1)
            {
                start = _typePageSize - 1;
                end = 0;
            }
            else
            {
                start = (_typePageSize - 2);
                if (upOrDownFlag > 1)
                {
                    end = (_typePageSize - 1) + (((upOrDownFlag - 2) > 0 ? (upOrDownFlag - 2) : 0) * (_typePageSize - 2));
                }
            }
            // The bound collection is replaced rather than edited, so the view sees a new list on
            // each page change.
            this.BindProductTypeList = ViewModelHelper.BaseHelper.ToObservableCollection(this.ProductTypeList.Skip(end).Take(start));

            // The page number is recorded before the paging buttons are appended, because the
            // "下一页" test below compares it against _typePageCount.
            this._typeCurrentPage = upOrDownFlag;
            //  触发上下事件是需要显示上一页或者下一页，否则不需要
            if (upOrDownFlag > 1)
            {
                // Paging buttons are fake category entries marked only by typeid.
                // ActionProductTypeSelected recognises them by the Constants flags and pages
                // instead of filtering.
                this.BindProductTypeList.Add(new t_bi_typeDto()
                {
                    typeid = Constants.UpPageFlag,
                    name = "上一页",
                });
            }

            // The last page gets no "下一页" button.
            if (upOrDownFlag < _typePageCount)
            {
                this.BindProductTypeList.Add(new t_bi_typeDto()
                {
                    typeid = Constants.DownPageFlag,
                    name = "下一页",
                });
            }
            // The earlier choice is matched by typeid. If it is not on this page,
            // SelectProductType keeps whatever value it already had.
            if (_lastSelectedType != null)
            {
                var currenttype = BindProductTypeList.FirstOrDefault(a => a.typeid == _lastSelectedType.typeid);
                if (currenttype != null)
                {
                    SelectProductType = currenttype;
                }
            }


            // The two settings are read crosswise here: row receives the per-line item count and
            // cell the configured line count. This lets the real number of lines be worked out
            // from the bound list.
            int row;
            int.TryParse(CommBusiness.orderDishesParam.ProTypeShowStyleCell, out row);
            int cell;
            int.TryParse(CommBusiness.orderDishesParam.ProTypeShowStyleRow, out cell);
            // Lines needed equal the item count divided by items per line, rounded up. Example: 7
            // entries at 6 per line need 2 lines, giving a height of 53 * 2 + 3 = 109. A per-line
            // value of 0 keeps the configured line count.
            if (row != 0)
            {
                cell = this.BindProductTypeList.Count / row + (this.BindProductTypeList.Count % row > 0 ? 1 : 0);
            }

            // The product grid height in InitProductPageSize subtracts this value, so it must be
            // set before the grid is sized.
            ProductBigTypeHeight = 53 * cell + 3;
        }
        #endregion

        #region 显示下一页产品分类
        /// <summary>
        /// 下一页
        /// </summary>
        private void ActionProductTypePageDown()
        {
            // The page check runs on a pool thread, and the bound list is replaced on the UI thread.
            System.Threading.Tasks.Task.Run(() =>
            {
                // Does nothing on the last page or when no page has been set.
                if (this._typeCurrentPage > 0 && this._typeCurrentPage < this._typePageCount)
                {
                    int upOrDownFlag = this._typeCurrentPage + 1;
                    Application.Current.Dispatcher.Invoke(() => this.InitProductTypePage(upOrDownFlag));
                }
            });
        }
        #endregion

        #region 显示上一页产品分类
        /// <summary>
        /// 上一页
        /// </summary>
        private void ActionProductTypePageUp()
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                // Does nothing on the first page.
                if (this._typeCurrentPage > 1)
                {
                    int upOrDownFlag = this._typeCurrentPage - 1;
                    Application.Current.Dispatcher.Invoke(() => this.InitProductTypePage(upOrDownFlag));
                }
            });
        }
        #endregion
        /// <summary>
        /// Pages the right-hand limit list, not the category bars. It goes back one page only when
        /// not already on page 1.
        /// </summary>
        public void ActionPriorPage()
        {
            //上一页
            if (this.ProductWarnCurrentPage > 1)
            {
                ActionProductWarnPageCodeIndex(this.ProductWarnCurrentPage - 1);
            }
        }
        /// <summary>
        /// Moves forward only while the current page is below the page count last computed by
        /// GetProductWarnListPage.
        /// </summary>
        public void ActionNextPage()
        {
            //下一页
            if (this.ProductWarnCurrentPage > 0 && this.ProductWarnCurrentPage < this.ProductWarnPageCount)
            {
                ActionProductWarnPageCodeIndex(this.ProductWarnCurrentPage + 1);
            }
        }

        #region 选择产品分类
        /// <summary>
        /// Category clicks arrive here through SelectedProductTypeCommand. The paging buttons are
        /// handled first because they are entries of the same list.
        /// </summary>
        private void ActionProductTypeSelected()
        {
            if (this.SelectProductType == null)
                return;
            if (this.SelectProductType.typeid == Constants.UpPageFlag)
            {
                ActionProductTypePageUp();
                return;
            }

            if (this.SelectProductType.typeid == Constants.DownPageFlag)
            {
                ActionProductTypePageDown();
                return;
            }



            // The level-2 choice is cleared so the product query does not keep filtering by a
            // subcategory of the previous level-1 category.
            this.SelectProductTypeLevel2 = null;
            this._lastSelectedLevel2Type = null;

            // The call is async void, so it returns at its first await. The product refresh below
            // therefore runs with the level-1 filter only, and the method refreshes products again
            // once the level-2 list is ready.
            ActionInitProductTypeLevel2(this.SelectProductType);

            this.RefreshProductList();
            this._lastSelectedType = this.SelectProductType;
        }
        #endregion

        #region 初始化二级产品分类
        /// <summary>
        /// Loads the subcategories of the chosen level-1 category on a pool thread and pages them.
        /// Back on the calling context it resizes the product grid and reloads products, because
        /// showing or hiding the level-2 bar changes the grid height by 50.
        /// </summary>
        private async void ActionInitProductTypeLevel2(t_bi_typeDto typeDto)
        {
            await Task.Run(() =>
            {
                //获取所有二级分类
                this.ProductTypeLevel2List = this.productBusiness.GetLevel2TypeList(typeDto.typeid);
                // The "全部分类" entry has no typeid, so it always hides the level-2 bar, as does a
                // category with no subcategories.
                if (this.ProductTypeLevel2List == null || this.ProductTypeLevel2List.Count <= 0 || string.IsNullOrWhiteSpace(typeDto.typeid))
                {
                    this.ProductTypeLevel2Visibility = System.Windows.Visibility.Collapsed;
                    this.SelectProductTypeLevel2 = null;
                    this._lastSelectedLevel2Type = null;
                    return;
                }
                this.ProductTypeLevel2Visibility = System.Windows.Visibility.Visible;

                // Prepends an entry with id 0. AsyncInitProductPage uses a level-2 filter only
                // when its id is above 0, so this entry means the whole level-1 category.
                this.ProductTypeLevel2List.Insert(0, new t_bi_typeDto
                {
                    id = 0,
                    name = ConstantsHelper.of1RTChOYlB1()
                });


                this._level2Count = this.ProductTypeLevel2List.Count;

                // Same paging rule as the level-1 bar. Example with _level2PageSize 6 and 10
                // entries: page 1 shows 5, ceil(5 / 4) = 2, so there are 3 pages.
                int temp = (this._level2PageSize - 1);
                int temp2 = (this._level2PageSize - 2);
                double v1 = this._level2Count - temp;
                this._level2PageCount = (v1 <= 0 ? 0 : (int)Math.Ceiling(v1 / (double)temp2)) + 1;

                // Always starts at page 1, which also selects the id-0 entry.
                this.ActionInitProductTypeLevel2Page(1);
            });

            // The layout is recalculated here, after the await, so the new
            // ProductTypeLevel2Visibility is taken into account.
            this.InitProductPageSize();
            this.RefreshProductList();
        }
        #endregion

        /// <summary>
        /// 分页查询二级分类
        /// </summary>
        /// <param name="currentPage"></param>
        private void ActionInitProductTypeLevel2Page(int currentPage)
        {
            // Remembers the current subcategory before the page is rebuilt.
            if (this.SelectProductTypeLevel2 != null)
            {
                this._lastSelectedLevel2Type = this.SelectProductTypeLevel2;
            }

            // Same Take/Skip arithmetic as InitProductTypePage. Example with page size 6: page 2
            // takes 4 and skips 5.
            int start = 0, end = 0;
            if (currentPage == 1)
            {
                start = this._level2PageSize - 1;
                end = 0;
            }
            else
            {
                start = (this._level2PageSize - 2);
                if (currentPage > 1)
                {
                    end = (this._level2PageSize - 1) + (((currentPage - 2) > 0 ? (currentPage - 2) : 0) * (this._level2PageSize - 2));
                }
            }
            // Runs on the UI thread because every caller reaches this method from Task.Run.
            Application.Current.Dispatcher.Invoke(()=>
            {
                this.BindProductTypeLevel2List = ViewModelHelper.BaseHelper.ToObservableCollection(this.ProductTypeLevel2List.Skip(end).Take(start));

                //显示上一页或则下一页
                if (currentPage > 1)
                {
                    this.BindProductTypeLevel2List.Add(new t_bi_typeDto()
                    {
                        typeid = Constants.UpPageFlag,
                        name = "上一页"
                    });
                }
                if (currentPage < this._level2PageCount)
                {
                    this.BindProductTypeLevel2List.Add(new t_bi_typeDto()
                    {
                        typeid = Constants.DownPageFlag,
                        name = "下一页"
                    });
                }

                // On page 1 the first entry, the id-0 "all" item, becomes selected by default.
                if (currentPage == 1 && this.BindProductTypeLevel2List.Count > 0)
                {
                    this.SelectProductTypeLevel2 = this.BindProductTypeLevel2List[0];
                }
            });

            // Recorded after the dispatcher block, so the paging commands see the new page only
            // once the list is built.
            this._level2CurrentPage = currentPage;
            //是否要设置当前分类
            if (this._lastSelectedLevel2Type != null)
            {
                var currenttype = this.BindProductTypeLevel2List.FirstOrDefault(c => c.typeid == this._lastSelectedLevel2Type.typeid);
                if (currenttype != null)
                {
                    this.SelectProductTypeLevel2 = currenttype;
                }
            }
          
        }
        #region 显示下一页二级分类
        private void ActionProductTypeLevel2PageDown()
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                // Stops at the last page, and also when no page has been recorded.
                if (this._level2CurrentPage > 0 && this._level2CurrentPage < this._level2PageCount)
                {
                    int currentPage = this._level2CurrentPage + 1;
                    this.ActionInitProductTypeLevel2Page(currentPage);
                }
            });
        }
        #endregion

        #region 显示上一页二级分类
        private void ActionProductTypeLevel2PageUp()
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                if (this._level2CurrentPage > 1)
                {
                    int currentPage = this._level2CurrentPage - 1;
                    this.ActionInitProductTypeLevel2Page(currentPage);
                }
            });
        }

        #endregion
        #region 选择二级分类
        /// <summary>
        /// Subcategory clicks arrive here. Paging entries page the bar; any other entry reloads
        /// products from page 1 and is remembered.
        /// </summary>
        private void ActionProductTypeLevel2Selected()
        {
            if (this.SelectProductTypeLevel2 == null)
                return;
            if (this.SelectProductTypeLevel2.typeid == Constants.UpPageFlag)
            {
                ActionProductTypeLevel2PageUp();
                return;
            }

            if (this.SelectProductTypeLevel2.typeid == Constants.DownPageFlag)
            {
                ActionProductTypeLevel2PageDown();
                return;
            }
            this.RefreshProductList();
            this._lastSelectedLevel2Type = this.SelectProductTypeLevel2;
        }
        #endregion

        #region 查询产品列表
        /// <summary>
        /// Every filter change restarts the product grid at page 1, which also refreshes the total
        /// and page count.
        /// </summary>
        public void RefreshProductList()
        {
            this.ActionInitProductPage(1);
        }
        #endregion

        #region 产品分页显示
        /// <summary>
        /// Stores the page before the query starts; AsyncInitProductPage reads it from its pool
        /// thread.
        /// </summary>
        private void ActionInitProductPage(int currrentPage)
        {
            this._productCurrentPage = currrentPage;
            AsyncInitProductPage();
        }
        #endregion

        #region 初始化产品大小
        /// <summary>
        /// Sizes the product grid from the settings. Despite the names, productClo is the row count
        /// and productRow is the column count. Example with the defaults of 3 rows and 4 columns:
        /// the page size is 12, item width is (v1 - 36 - 10) / 4 and item height is (v2 - 27 - 20)
        /// / 3.
        /// </summary>
        public void InitProductPageSize()
        {
            int productClo = 0;   //产品列数
            if (!string.IsNullOrWhiteSpace(CommBusiness.orderDishesParam.ProShowStyleClo))
            {
                int.TryParse(CommBusiness.orderDishesParam.ProShowStyleClo, out productClo);
            }
            int productRow = 0;   //产品行数
            if (!string.IsNullOrWhiteSpace(CommBusiness.orderDishesParam.ProShowStyleCell))
            {
                int.TryParse(CommBusiness.orderDishesParam.ProShowStyleCell, out productRow);
            }
            // Uses the primary screen size rather than the main window width used for the category
            // bars.
            double screenWidth = SystemParameters.PrimaryScreenWidth;          //屏幕宽度
            double screenHeight = SystemParameters.PrimaryScreenHeight;        //屏幕高度
            double v1 = screenWidth - 60 - XamlBindingHelper.TableManageViewLeftWidth - 10; //计算宽度时减去产品到边框的宽度和产品项边框宽度，验证右侧未超出一个产品
            // Height left for the grid: screen height less 47, the level-1 bar height and 70. A
            // visible level-2 bar takes another 50.
            double v2 = screenHeight - 47 - this.ProductBigTypeHeight - 70;
            if (ProductTypeLevel2Visibility == Visibility.Visible)
            {
                v2 = v2 - 50;
            }

            // If either setting is missing or fails to parse, both fall back to 3 rows and 4
            // columns.
            if (productClo == 0 || productRow == 0)
            {
                productClo = 3;       //默认3行
                productRow = 4;       //默认4列
            }
            // The item size is stored on XamlBindingHelper, where the views read it, so it is not
            // a property of this view model.
            XamlBindingHelper.WarnProductListItemWidth = (v1 - productRow * 9 - 10) / productRow;       //列宽
            XamlBindingHelper.WarnProductListItemHeight = (v2 - productClo * 9 - 20) / productClo;       //行高
            this._productPageSize = productClo * productRow;
        }

        /// <summary>
        /// The right-hand list fits one 65-pixel row per step of the screen height above 450.
        /// Example: a height of 1080 leaves 630, and 630 / 65 gives 9 rows per page. On a screen of
        /// 450 or less the full height is divided instead.
        /// </summary>
        public void InitProductWarnPageSize()
        {
            double heightMargin = SystemParameters.PrimaryScreenHeight;
            double height2 = 65;
            if (heightMargin > 450)
            {
                heightMargin = heightMargin - 450;
            }      
            int pageSize = (int)(heightMargin / height2);
            this.ProductWarnPageSize = pageSize;
        }
        #endregion




        #region 产品分页

        #region  售清明细分页
        /// <summary>
        /// Sets the page first; GetProductWarnListPage reads ProductWarnCurrentPage to decide
        /// whether to reset the totals.
        /// </summary>
        private void ActionProductWarnPageCodeIndex(int currrentPage)
        {
            this.ProductWarnCurrentPage = currrentPage;
            GetProductWarnListPage(currrentPage);
        }

        #endregion

        #region 异步显示产品项
        /// <summary>
        /// Queries one page of products on a pool thread, filtered by category, InputCode and page
        /// size. ArrayData is an object array whose item 0 is the total, item 1 the page count and
        /// item 2 the product list. The grid is then rebuilt on the UI thread, and products that
        /// already have a selected detail row are marked selected again.
        /// </summary>
        private void AsyncInitProductPage()
        {
            Task.Run(() =>
            {
                #region  按分类查询产品

                var productTypeDto = SelectProductType;
                // A subcategory is used as the filter only when one is chosen and its id is above
                // 0; otherwise the level-1 category is used.
                if (this.SelectProductTypeLevel2 != null && this.SelectProductTypeLevel2.id > 0)
                {
                    productTypeDto = SelectProductTypeLevel2;
                }
                BusinessResult bResult = productBusiness.GetBindProductWarnList(productTypeDto, this.InputCode, this._productPageSize, this._productCurrentPage);
                #endregion

                // On failure or missing data the grid keeps its previous contents.
                if (!bResult.Success)
                    return;
                if (bResult.ArrayData == null)
                    return;

                // Totals are read only on page 1, so paging keeps the counts from the first query.
                if (_productCurrentPage == 1)
                {
                    this._productCount = 0;
                    if ((bResult.ArrayData as object[])[0] != null)
                    {
                        this._productCount = Convert.ToInt32((bResult.ArrayData as object[])[0]);
                    }

                    this._productPageCount = 0;
                    if ((bResult.ArrayData as object[])[1] != null)
                    {
                        this._productPageCount = Convert.ToInt32((bResult.ArrayData as object[])[1]);
                    }
                }
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // If item 2 is null, the grid is left empty after this Clear.
                    this.BindProductList.Clear();
                    if ((bResult.ArrayData as object[])[2] != null)
                    {
                        this.BindProductList =
                            ViewModelHelper.BaseHelper.ToObservableCollection((List<t_bi_productwarnDto>)((object[])bResult.ArrayData)[2]);
                    }

                    //选中的
                    if (this.DetailList != null)
                    {
                        // Selection lives on the detail rows, so it is copied onto each fresh grid
                        // page. Without this, paging would show selected dishes as unselected.
                        foreach (var detailDto in this.DetailList)
                        {
                            if (!detailDto.IsSelected)
                                continue;
                            // A grid product matches a detail when the productids are equal and
                            // either the specids are equal or the grid product has no specid, so a
                            // product without specs matches any spec row of that product.
                            if (this.BindProductList == null || this.BindProductList.FirstOrDefault(c => c.productid == detailDto.productid && (c.specid == detailDto.specid || string.IsNullOrWhiteSpace(c.specid))) == null)
                                continue;
                            this.BindProductList.FirstOrDefault(c => c.productid == detailDto.productid && (c.specid == detailDto.specid || string.IsNullOrWhiteSpace(c.specid))).IsSelected = true;
                        }
                    }
                });
            });
        }
        #endregion
        #region 选择产品
        /// <summary>
        /// 选择产品
        /// </summary>
        private void ActionProductSelected()
        {
            // The grid holds paging pseudo products marked by productid, and these only page the
            // grid.
            if (this.SelectProduct.productid == Constants.UpPageFlag)
            {
                ActionProductPageUp();
                return;
            }

            if (this.SelectProduct.productid == Constants.DownPageFlag)
            {
                ActionProductPageDown();
                return;
            }

            // Flips the grid item's selection, then ProductCommand passes the item to
            // DetailListAdd. There a selected item adds or selects a detail row, and an unselected
            // one deselects it or removes it when it has no saved limit.
            this._lastSelectedProduct = this.SelectProduct;
            if (this.SelectProduct.IsSelected == false)
            {
                this.SelectProduct.IsSelected = true;
            }
            else
            {
                this.SelectProduct.IsSelected = false;
            }
            //加到数据集合
            this.ProductCommand(this.SelectProduct);



        }
        #endregion
        #region 显示上一页、下一页产品
        /// <summary>
        /// 显示上一页产品列表
        /// </summary>
        private void ActionProductPageUp()
        {
            // Does nothing on page 1.
            if (this._productCurrentPage > 1)
            {
                ActionInitProductPage(this._productCurrentPage - 1);
            }
        }

        /// <summary>
        /// 显示下一页产品列表
        /// </summary>
        private void ActionProductPageDown()
        {
            // Stops at the page count read with page 1 of the last query.
            if (this._productCurrentPage > 0 && this._productCurrentPage < this._productPageCount)
            {
                ActionInitProductPage(this._productCurrentPage + 1);
            }
        }
        #endregion
        #endregion

        #region  售清明细选择命令

        #region 售清明细项选择事件

        /// <summary>
        /// Row click on the right-hand list toggles that row and mirrors the result onto the
        /// matching grid product. Unselecting a row whose warnqty is 0 or less drops it, since it
        /// holds no saved limit. Afterwards the selected count and header check box are recomputed
        /// and the current page is reloaded from the ledger.
        /// </summary>
        private void ActionProductWarnSelected()
        {
            if (this.CurrentDetail != null)
            {
                var productwarnDto = new t_bi_productwarnDto();
                // The object created on the line above is replaced here; productwarnDto is null
                // when the product is not on the current grid page.
                productwarnDto = this.BindProductList.FirstOrDefault(a => a.productid == this.CurrentDetail.productid && (a.specid == this.CurrentDetail.specid || string.IsNullOrWhiteSpace(a.specid)));
                if (this.CurrentDetail.IsSelected == false)
                {
                    this.CurrentDetail.IsSelected = true;
                    if (productwarnDto != null)
                        productwarnDto.IsSelected = true;
                }
                else
                {
                    if (this.CurrentDetail.warnqty <= 0)
                    {
                        this.DetailList.Remove(this.CurrentDetail);
                    }

                    // Checked again because the row may have just been removed from the list; the
                    // object itself is still referenced.
                    if (this.CurrentDetail != null)
                        this.CurrentDetail.IsSelected = false;

                    if (productwarnDto != null)
                        productwarnDto.IsSelected = false;

                }
                //同步到明细
                RefreshProductDetail();
                // The header check box is true only when every row is selected and at least one
                // row exists.
                ProductWarnSelCount = this.DetailList.Where(c => c.IsSelected == true).Count();
                if (ProductWarnSelCount < this.DetailList.Count())
                {
                    allChecked = false;
                }
                else if (this.DetailList.Count() > 0)
                {
                    allChecked = true;
                }
                else
                {
                    allChecked = false;
                }
                // The reload merges the ledger again, so removed rows that still have a saved
                // limit come back.
                this.GetProductWarnListPage(this.ProductWarnCurrentPage);
            }

        }

        #endregion

        #region 售清明细CheckBox选择事件
        /// <summary>
        /// Check box command. The binding has already flipped IsSelected on the row before this
        /// runs, so the row's current state is copied onto the grid product instead of being
        /// toggled again.
        /// </summary>
        private void DetailCheckItemCommand(object o)
        {
            if (o != null)
            {
                // The row arrives as the command parameter; a null parameter keeps the previous
                // CurrentDetail.
                CurrentDetail = (t_sale_detail_tmpDto)o;
            }
            if (this.CurrentDetail != null)
            {
                var productwarnDto = new t_bi_productwarnDto();
                productwarnDto = this.BindProductList.FirstOrDefault(a => a.productid == this.CurrentDetail.productid && (a.specid == this.CurrentDetail.specid || string.IsNullOrWhiteSpace(a.specid)));

                if (this.CurrentDetail.IsSelected == false)
                {
                    if (this.CurrentDetail.warnqty <= 0)
                    {
                        this.DetailList.Remove(this.CurrentDetail);
                    }
                    if (productwarnDto != null)
                        productwarnDto.IsSelected = false;
                    this.CurrentDetail.IsSelected = false;
                }
                else
                {
                    this.CurrentDetail.IsSelected = true;
                    if (productwarnDto != null)
                        productwarnDto.IsSelected = true;
                }
                //同步到明细
                RefreshProductDetail();


            }
            // Recomputed even when there is no current row, so the counters stay in step with the
            // list.
            ProductWarnSelCount = this.DetailList.Where(c => c.IsSelected == true).Count();
            if (ProductWarnSelCount < this.DetailList.Count())
            {
                allChecked = false;
            }
            else if (this.DetailList.Count() > 0)
            {
                allChecked = true;
            }
            else
            {
                allChecked = false;
            }
            this.GetProductWarnListPage(this.ProductWarnCurrentPage);
        }

        #endregion

        #region 删除
        /// <summary>
        /// Deletes the limits of all selected rows after confirmation. Each row's keys (sid, spid,
        /// productid, specid, onlyid) are sent to the ledger. If the ledger reports failure, its
        /// message is shown and the lists are left as they were. On success the rows leave both
        /// lists, the cloud data is pulled again and both panels reload.
        /// </summary>
        public void ActionDelSel()
        {
            if (CMessageBox.Show("是否确认删除选中的菜品?", CMessageBoxButton.OKCancel) ==
                CMessageBoxResult.Cancel)
                return;

            ObservableCollection<t_sale_detail_tmpDto> dtno = new ObservableCollection<t_sale_detail_tmpDto>();

            // Copies the selected rows into a separate collection so removing them from DetailList
            // below does not disturb the loop.
            dtno = ViewModelHelper.BaseHelper.ToObservableCollection(this.DetailList.Where(a => a.IsSelected == true));

            if (dtno != null)
            {
                foreach (var item in dtno)
                {
                    // Marks each row for deletion before the ledger call.
                    item.IsDelFlag = true;
                }
            }

            //发布更新沽清表
            List<t_productwarn_detail_tmpDto> delDetail = new List<t_productwarn_detail_tmpDto>();
            t_productwarn_detail_tmpDto t_ProductWarn_Detail_tmpDto = new t_productwarn_detail_tmpDto();
            if (dtno != null)
            {
                foreach (var item in dtno)
                {
                    t_ProductWarn_Detail_tmpDto = new t_productwarn_detail_tmpDto();
                    t_ProductWarn_Detail_tmpDto.sid = item.sid;
                    t_ProductWarn_Detail_tmpDto.spid = item.spid;
                    t_ProductWarn_Detail_tmpDto.productid = item.productid;
                    t_ProductWarn_Detail_tmpDto.specid = item.specid;
                    t_ProductWarn_Detail_tmpDto.onlyid = item.onlyid;
                    delDetail.Add(t_ProductWarn_Detail_tmpDto);
                }
            }
            //执行删除沽清表操作
            if (delDetail.Count() > 0)
            {
                // The second argument is passed as true here, and ActionSaveCommand's replace call
                // also passes true.
                var resDelMaster = productWarnBusiness.DeleteProductWarnListEntrance(delDetail.ToList(), true);
                if (!resDelMaster.Success)
                {
                    CMessageBox.Show(resDelMaster.Message, CMessageBoxImage.Information, "");
                    return;
                }
            }

            if (dtno != null)
            {
                foreach (var item in dtno)
                {
                    item.IsSelected = false;
                    // Each row is removed from the master list and from the visible page slice.
                    this.DetailList.Remove(item);
                    this.BindDetailList.Remove(item);
                }
            }


            ProductWarnSelCount = this.DetailList.Where(c => c.IsSelected == true).Count();
            if (ProductWarnSelCount < this.DetailList.Count())
            {
                allChecked = false;
            }
            else if (this.DetailList.Count() > 0)
            {
                allChecked = true;
            }
            else
            {
                allChecked = false;
            }
            System.Threading.Thread.Sleep(200);
            // Refreshes local data from the cloud ledger before the panels reload, so the reloaded
            // list shows the state after the deletion.
            SynProductWarnData();
            // The grid reloads at page 1 so the deleted dishes show as unselected.
            this.ActionInitProductPage(1);
            this.GetProductWarnListPage(this.ProductWarnCurrentPage);
        }

        #endregion

        #region 取消选择
        /// <summary>
        /// Clears the selection without touching saved limits. The grid and right-hand list then
        /// reload so both show the cleared state.
        /// </summary>
        public void ActionCancelSel()
        {
            if (this.DetailList.Where(a => a.IsSelected == true) != null)
            {
                // ToList takes a snapshot because the rows are changed while being enumerated.
                foreach (var item in this.DetailList.Where(a => a.IsSelected == true).ToList())
                {
                    item.IsSelected = false;
                }
            }

            ProductWarnSelCount = this.DetailList.Where(c => c.IsSelected == true).Count();
            if (ProductWarnSelCount < this.DetailList.Count())
            {
                allChecked = false;
            }
            else if (this.DetailList.Count() > 0)
            {
                allChecked = true;
            }
            else
            {
                allChecked = false;
            }
            ActionInitProductPage(1);
            this.GetProductWarnListPage(this.ProductWarnCurrentPage);
        }

        #endregion

        #region 全选或不选
        /// <summary>
        /// Header check box command. The binding has already stored the new state in allChecked, so
        /// this copies it onto every row and its matching grid product.
        /// </summary>
        private void ActionAllCheck()
        {
            if (allChecked)
            {
                allChecked = true;
                if (this.DetailList != null)
                {
                    foreach (var item in this.DetailList)
                    {
                        item.IsSelected = true;
                        if (this.BindProductList != null && this.BindProductList.FirstOrDefault(c => c.productid == item.productid && (c.specid == item.specid || string.IsNullOrWhiteSpace(c.specid))) != null)
                        {
                            this.BindProductList.FirstOrDefault(c => c.productid == item.productid && (c.specid == item.specid || string.IsNullOrWhiteSpace(c.specid))).IsSelected = true;
                        }
                    }
                }
            }
            else
            {
                allChecked = false;
                if (this.DetailList != null)
                {
                    foreach (var item in this.DetailList)
                    {
                        item.IsSelected = false;
                        if (this.BindProductList != null && this.BindProductList.FirstOrDefault(c => c.productid == item.productid && (c.specid == item.specid || string.IsNullOrWhiteSpace(c.specid))) != null)
                        {
                            this.BindProductList.FirstOrDefault(c => c.productid == item.productid && (c.specid == item.specid || string.IsNullOrWhiteSpace(c.specid))).IsSelected = false;
                        }
                    }
                }
            }
            RefreshProductDetail();
            ProductWarnSelCount = this.DetailList.Where(c => c.IsSelected == true).Count();
            // Passing isAll as true makes GetProductWarnListPage jump to the last page after
            // recounting, so the index given here is replaced.
            int warnPage = this.ProductWarnPageCount;
            GetProductWarnListPage(warnPage, true);
        }
        #endregion

        #endregion

        #region 售清界面

        #region 异步刷新产品分页



        /// <summary>
        /// 售清界面刷新显示产品列表
        /// </summary>
        /// <param name="currentIndex"></param>
        private void GetProductWarnListPage(int currentIndex, bool isAll = false)
        {
            Task.Run(() =>
            {
                Models.ProductWarnModels.warnfindListDto warnfindList = new Models.ProductWarnModels.warnfindListDto();
                // Only page 1 of size 100 is ever requested, whatever currentIndex is; the paging
                // on screen is done locally over DetailList.
                warnfindList.is_page = "true";
                warnfindList.page = "1";
                warnfindList.pagesize = "100";
                warnfindList.productid = "";
                warnfindList.specid = "";

                BusinessResult bResultlist = this.productWarnBusiness.GetProductWarnListEntrance(warnfindList, false);

                // On failure nothing in either list changes.
                if (!bResultlist.Success)
                    return;

                // The totals are zeroed only when viewing page 1; they are set again on the UI
                // thread below.
                if (this.ProductWarnCurrentPage == 1)
                {
                    this.ProductWarnCount = 0;
                    this.ProductWarnPageCount = 0;
                }

                ObservableCollection<t_sale_detail_tmpDto> dtno = new ObservableCollection<t_sale_detail_tmpDto>();
                if (bResultlist.Data != null)
                {
                    // Data is cast straight to the detail collection type; when it is null the
                    // loop below runs over an empty list.
                    dtno = (ObservableCollection<t_sale_detail_tmpDto>)bResultlist.Data;
                }

                foreach (var item in dtno)
                {
                    //具体是哪种菜名称的处理
                    if (item.ProductInfo == null)
                        item.ProductInfo = this.saleDetailTmpBusiness.GetDetailProductInfo(item);
                    item.productname = item.ProductInfo?.name;
                    // qty shows the limit in the list, and selloutonlyid keeps the ledger row id.
                    item.qty = item.warnqty;
                    item.selloutonlyid = item.onlyid;
                    // Uses the same productid/specid match rule as the grid, so a row with a blank
                    // specid absorbs any spec of that product.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        if (this.DetailList.Where(c => c.productid == item.productid && (c.specid == item.specid || string.IsNullOrWhiteSpace(c.specid))).Count() <= 0)
                        {

                            this.DetailList.Add(item);
                        }
                        else
                        {
                            var detailWarmQty = this.DetailList.Where(c => c.productid == item.productid && (c.specid == item.specid || string.IsNullOrWhiteSpace(c.specid))).FirstOrDefault();
                            detailWarmQty.warnqty = item.qty;
                            detailWarmQty.saleqty = item.saleqty;
                            detailWarmQty.onlyid = item.onlyid;
                        }
                    });
                }

                // BeginInvoke queues the UI update without blocking the pool thread.
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    this.ProductWarnCount = this.DetailList.Count;
                    // Page count is the row count divided by the page size, rounded up. Example:
                    // 19 rows at 8 per page give 2 full pages plus 1, so 3 pages.
                    this.ProductWarnPageCount = this.ProductWarnCount / this.ProductWarnPageSize + (this.ProductWarnCount % this.ProductWarnPageSize > 0 ? 1 : 0);
                    if (isAll)
                    {
                        // Used after adds and select-all so the newest rows at the end of the list
                        // are shown.
                        currentIndex = this.ProductWarnPageCount;
                    }
                    // Example: page 3 at 8 per page skips 16 rows and takes rows 17 to 19.
                    this.BindDetailList = ViewModelHelper.BaseHelper.ToObservableCollection(this.DetailList.Skip((currentIndex - 1) * this.ProductWarnPageSize).Take(this.ProductWarnPageSize));
                    this.ProductWarnCurrentPage = currentIndex;
                    // With an empty list the page is forced to 1, because the page count and so an
                    // isAll index would be 0.
                    if (this.DetailList.Count() <= 0)
                    {
                        this.ProductWarnCurrentPage = 1;
                    }

                    // Selection counts are recomputed from the merged list so they include rows
                    // just added.
                    ProductWarnSelCount = this.DetailList.Where(c => c.IsSelected == true).Count();
                    RefreshProductDetail();
                }));

            });
        }

        #endregion

        /// <summary>
        /// 刷新产品列表
        /// </summary>
        public void RefreshProductWarnList()
        {
            // Always reloads from page 1, which also resets ProductWarnCount and
            // ProductWarnPageCount.
            this.ActionProductWarnPageCodeIndex(1);
        }

        private void RefreshProductDetail()
        {

        }
        #region 添加选中的产品
        /// <summary>
        /// Adds or updates the detail row for a clicked grid product. The search text is cleared, a
        /// detail DTO is built from the product, priced and passed to DetailListAdd, and the
        /// right-hand list is reloaded on its last page so the new row is visible.
        /// </summary>
        public void ProductCommand(t_bi_productwarnDto productDto)
        {
            //清空搜索文本
            this.InputCode = "";
            Log4NetService.NotesToFile("Log => " + productDto.name);
            // Builds a fresh detail each time; DetailListAdd decides whether it is kept or only
            // used to update an existing row.
            t_sale_detail_tmpDto saleDetailDtoTmp = this.saleDetailTmpBusiness.NewSellOutSaleDetailTmpDto(productDto);
            SaleDetailAdd(saleDetailDtoTmp);
            this.GetProductWarnListPage(this._productCurrentPage, true);
        }

        /// <summary>
        /// 已点菜添加
        /// </summary>
        private void SaleDetailAdd(t_sale_detail_tmpDto saleDetailDtoTmp)
        {
            // Prices the new detail before it is stamped and stored.
            this.saleDetailTmpBusiness.ReloadPrice(saleDetailDtoTmp, null, 0, false);
            DetailListAdd(saleDetailDtoTmp);
            RefreshProductDetail();
        }

        /// <summary>
        /// Clears every row's selection without deleting limits, and swaps the select-all and
        /// cancel-all buttons back. The ledger reload is started first and runs on its own thread.
        /// </summary>
        public void ActionCancelAllSelectCommand()
        {
            RefreshProductWarnList();
            ShowAllVisibility = Visibility.Visible;
            CancelAllVisibility = Visibility.Collapsed;
            if (DetailList != null)
            {
                foreach (var item in DetailList)
                {
                    item.IsSelected = false;
                }
                RefreshProductDetail();
            }
        }


        /// <summary>
        /// Adds a detail row with warnqty 0 for every product, or for every spec of a product that
        /// has specs, skipping keys already in DetailList. The list then jumps to its last page.
        /// The buttons swap so "cancel all" becomes visible.
        /// </summary>
        public void ActionAllSelectCommand()
        {
            RefreshProductWarnList();

            ShowAllVisibility = Visibility.Collapsed;
            CancelAllVisibility = Visibility.Visible;

            // The ledger reload started above runs on another thread while this method blocks the
            // calling thread.
            System.Threading.Thread.Sleep(200);
            //获取全部估清数据
            var dataArr = productBusiness.GetAllProductData("");

            List<t_bi_product_specDto> specList = new List<t_bi_product_specDto>();

            //遍历有效估清数据
            if (dataArr != null)
            {

                for (int i = 0; i < dataArr.Rows.Count; i++)
                {
                    t_bi_productwarnDto productwarnDto = new t_bi_productwarnDto();
                    productwarnDto = productBusiness.DataRowToModel<t_bi_productwarnDto>(dataArr.Rows[i]);
                    t_sale_detail_tmpDto detail = this.saleDetailTmpBusiness.NewSellOutSaleDetailTmpDto(productwarnDto);
                    // New rows start with no limit until a quantity is saved.
                    detail.warnqty = 0;
                    //一个产品有多个规格时，每个规格都添加到明细里面
                    if (productBusiness.QueryProductSpecCount(detail.productid) > 0)
                    {
                        specList = productBusiness.QueryProductSpecList(detail.productid);
                        //这里添加一个遍历规格，将产品缓存的数据放入明细里面
                        if (specList != null)
                        {
                            foreach (var item in specList)
                            {
                                t_sale_detail_tmpDto detailSpec = this.saleDetailTmpBusiness.NewSellOutSaleDetailTmpDto(productwarnDto);
                                detailSpec.specid = item.specid;
                                detailSpec.specname = item.specname;
                                detailSpec.warnqty = 0;
                                // A spec row is skipped when a row with that productid already
                                // matches, using the same spec rule as the grid.
                                if (this.DetailList.Where(c => c.productid == detailSpec.productid && (c.specid == detailSpec.specid || string.IsNullOrWhiteSpace(c.specid))).Count() <= 0)
                                {
                                    DetailListAdd(detailSpec);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Products without specs are de-duplicated by productid alone.
                        if (this.DetailList.Where(c => c.productid == detail.productid).Count() <= 0)
                        {
                            detail.warnqty = 0;
                            DetailListAdd(detail);
                        }
                    }
                }
                // Only runs when product data was returned; a null table leaves the buttons
                // swapped but adds nothing.
                RefreshProductDetail();

                //全选后显示全部产品
                ProductWarnCount = this.DetailList.Count;
                GetProductWarnListPage(this.ProductWarnPageCount, true);
            }
        }

        #endregion

        #endregion



        /// <summary>
        /// Stamps a detail with sequence number, store ids, creator and time, then merges it by the
        /// productid/specid rule. A new key is appended with warnqty 0 and the grid product's
        /// selection, and becomes CurrentDetail. An existing key follows the grid. If the grid
        /// product is selected, the row is selected and becomes current. If not, the row is
        /// deselected, and removed when it has no saved limit, with CurrentDetail falling back to
        /// the first row or null.
        /// </summary>
        public void DetailListAdd(t_sale_detail_tmpDto detailDto)
        {
            // The sequence number is worked out from a snapshot of the current rows before the new
            // one is added.
            detailDto.seq = this.saleDetailTmpBusiness.GetMaxSeqNo(DetailList.ToList());
            detailDto.spid = CommBusiness.GetSPID();
            detailDto.sid = CommBusiness.GetSID();
            detailDto.createid = CommBusiness.systemParam.SysUserModel.userid;
            detailDto.createname = CommBusiness.systemParam.SysUserModel.name;
            detailDto.createtime = CommBusiness.GetNow();
            if (DetailList.Where(c => c.productid == detailDto.productid && (c.specid == detailDto.specid || string.IsNullOrWhiteSpace(c.specid))).Count() <= 0)
            {
                detailDto.warnqty = 0;
                // A product not on the current grid page counts as unselected, so the new row
                // starts unselected.
                if (this.BindProductList.FirstOrDefault(c => c.productid == detailDto.productid && (c.specid == detailDto.specid || string.IsNullOrWhiteSpace(c.specid))) != null && this.BindProductList.FirstOrDefault(c => c.productid == detailDto.productid && (c.specid == detailDto.specid || string.IsNullOrWhiteSpace(c.specid))).IsSelected)
                {
                    detailDto.IsSelected = true;
                }
                else
                {
                    detailDto.IsSelected = false;
                }
                DetailList.Add(detailDto);
                this.CurrentDetail = detailDto;
            }
            else
            {
                // Only the stamped incoming detail is discarded in this branch; the existing row
                // is updated in place.
                var detail = DetailList.Where(c => c.productid == detailDto.productid && (c.specid == detailDto.specid || string.IsNullOrWhiteSpace(c.specid))).FirstOrDefault();
                if (detail != null)
                {
                    if (this.BindProductList.FirstOrDefault(c => c.productid == detailDto.productid && (c.specid == detailDto.specid || string.IsNullOrWhiteSpace(c.specid))) != null && this.BindProductList.FirstOrDefault(c => c.productid == detailDto.productid && (c.specid == detailDto.specid || string.IsNullOrWhiteSpace(c.specid))).IsSelected)
                    {
                        detail.IsSelected = true;
                        CurrentDetail = detail;
                    }
                    else
                    {
                        detail.IsSelected = false;
                        // A row with warnqty of 0 or less has never been saved as a limit, so
                        // unselecting it drops it from the list.
                        if (detail.warnqty <= 0)
                        {
                            DetailList.Remove(detail);
                            if (DetailList != null && DetailList.Count() > 0)
                            {
                                this.CurrentDetail = DetailList[0];
                            }
                            else
                            {
                                this.CurrentDetail = null;
                            }
                        }
                        else
                        {
                            this.CurrentDetail = detail;
                        }
                    }
                }
            }

            // The log names the incoming detail even when an existing row was updated.
            Log4NetService.NotesToFile("DetailListAdd =>  " + detailDto.productname);
        }

        /// <summary>
        /// 添加组合
        /// </summary>
        /// <param name="detailDto"></param>
        /// <param name="combDetailList"></param>
        public void AddCombDetail(t_sale_detail_tmpDto detailDto, List<t_bi_comb_setDto> combDetailList)
        {

        }

        /// <summary>
        /// 产品数量加
        /// </summary>
        public void ActionDetailNumAdd()
        {

        }

        /// <summary>
        /// 产品数量减
        /// </summary>
        private void ActionDetailNumDec()
        {

        }

        /// <summary>
        /// 编辑数量
        /// </summary>
        private void ActionDetailNumEdit()
        {

        }

        #region 编辑数量
        /// <summary>
        /// 编辑数量
        /// </summary>
        public void EditQty(t_sale_detail_tmpDto detailDto, decimal qty)
        {
        }
        #endregion

        /// <summary>
        /// 返回规格选择状态
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        private int ShowSelectUnitDialog(t_sale_detail_tmpDto detailDto)
        {
            SelectUnitView selectUnitView = new SelectUnitView(detailDto);
            bool? nullable = selectUnitView.ShowDialog(this.OwnerWindow);
            bool flag = false;
            if (!(nullable.GetValueOrDefault() == flag & nullable.HasValue))
            {
                SelectUnitViewModel dataContext =
                    (SelectUnitViewModel)selectUnitView.DataContext;
                if (dataContext.SelectProductSpec != null)
                {
                    detailDto.specid = dataContext.SelectProductSpec.specid;
                    detailDto.specname = dataContext.SelectProductSpec.specname;
                    detailDto.sellprice = dataContext.SelectProductSpec.sellprice;
                    detailDto.rrprice = dataContext.SelectProductSpec.sellprice;
                }

                return 1;
            }
            return -1;
        }


        /// <summary>
        /// 删除
        /// </summary>
        private void ActionDetailDelete()
        {


        }

        /// <summary>
        /// 删除产品
        /// </summary>
        /// <param name="detailDto"></param>
        private void DeleteDetailProduct(t_sale_detail_tmpDto detailDto)
        {

        }

        /// <summary>
        /// 临时菜品
        /// </summary>
        private void ActionAddTempProduct()
        {
        }

        #region 保存
        /// <summary>
        /// Saves the typed quantity as the limit for every selected row. Asks for confirmation when
        /// more than one row is selected. The rows are converted to ledger records; an empty result
        /// shows a message and stops. Each record gets the new limit and a sold count of 0 and is
        /// written to the ledger. The cloud data is then pulled down, both panels reload and the
        /// quantity box is cleared.
        /// </summary>
        public void ActionSaveCommand()
        {
            int count = this.DetailList.Where(a => a.IsSelected == true).Count();
            if (count > 1)
            {
                if (CMessageBox.Show("确认批量添加吗?", CMessageBoxButton.OKCancel) ==
                                CMessageBoxResult.Cancel)
                    return;
            }

            // Only selected rows are converted; with none selected the list is empty and the
            // message below is shown.
            var list = productWarnBusiness.ChangeProductWarnDetail(this.DetailList.Where(a => a.IsSelected == true).ToList(), false);
            if (list == null || list.Count() == 0)
            {
                CMessageBox.Show("没有找到沽清信息", CMessageBoxImage.Information, "");
                return;
            }

            decimal currentQty = 0;
            if (!string.IsNullOrWhiteSpace(this.SellOutQty))
            {
                // Parsed with the current culture; text that is not a number shows a message
                // before anything is written.
                if (!decimal.TryParse(this.SellOutQty, out currentQty))
                {
                    CMessageBox.Show("沽清数量格式不正确！", CMessageBoxImage.Information, "");
                    return;
                }
            }


            foreach (var item in list)
            {
                // Example: SellOutQty "5" with 3 selected rows gives all three warnqty 5 and
                // saleqty 0. A blank box writes 0 to each.
                item.warnqty = currentQty;
                item.saleqty = 0;
            }


            var resReplace = productWarnBusiness.ReplaceProductWarnListEntrance(list, true);
            if (!resReplace.Success)
            {
                CMessageBox.Show(resReplace.Message, CMessageBoxImage.Information, "");
                return;
            }

            System.Threading.Thread.Sleep(200);
            // The pull from the cloud runs after the local write and before the reload, so the
            // list shows the merged result.
            SynProductWarnData();
            GetProductWarnListPage(this.ProductWarnCurrentPage, false);
            CMessageBox.Show("保存沽清成功!", CMessageBoxImage.Information, "");
            // Cleared only after the whole save has run.
            this.SellOutQty = "";
            ActionInitProductPage(1);
        }

        /// <summary>
        /// Pulls the t_productwarn records down from the cloud, then copies every row of the
        /// temporary detail table into the detail table. result and msg stay at true and empty, so
        /// the returned value always reports success.
        /// </summary>
        public BusinessResult SynProductWarnData()
        {
            Boolean result = true;
            string msg = "";

            // Also deletes detail rows whose master row arrived through sync, so the insert below
            // does not add duplicates of them.
            this.CheckHostCurrentSynHandler<t_product_warn>("t_productwarn", true);

            // NEWID() is SQL Server's generator for a fresh key. It supplies the first column, and
            // the tmp table's columns must follow in the detail table's column order.
            DbHelper.ExecuteSql(" Insert into t_sl_productwarn_detail SELECT NEWID(),* from  t_sl_productwarn_detail_tmp ");


            return new BusinessResult(result, msg);
        }


        /// <summary>
        /// 同步云账本数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="modelName"></param>
        /// <param name="isLimit"></param>
        private void CheckHostCurrentSynHandler<T>(string modelName, bool isLimit = false)
        {
            int page = 0;
            bool is_more = true;
            List<T> lst = new List<T>();
            do
            {
                page++;
                var arrlist = upDateBusiness.CheckTableDown<T>(false, modelName, page);
                if (arrlist == null)
                {
                    is_more = false;
                }
                else
                {
                    // When the total is an exact multiple of 5000, one extra request is made and
                    // returns fewer rows, which ends the loop.
                    is_more = arrlist.Count >= 5000;
                    lst.AddRange(arrlist);
                }
            } while (is_more);

            //临时表
            System.Diagnostics.Stopwatch watch = new Stopwatch();
            watch.Start();
            // The batch write is tied to the current store by CommBusiness.SID and SPID.
            DbHelper.DbContext.From<T>().BatchUpdateList(lst, CommBusiness.SID, CommBusiness.SPID);
            // Only the warn table triggers the cleanup of detail rows linked to masters with a
            // sync stream type.
            if (modelName == "t_productwarn")
            {
                DbHelper.ExecuteSql("DELETE  from t_sl_productwarn_detail where productwarnid  in (select id from t_sl_productwarn where streamtypeid in ('sync_t_productwarn','sync_t_productwarn_out'))");
            }
            watch.Stop();
            // Logs the elapsed seconds of the write and cleanup; the download time is not part of
            // it.
            Log4NetService.NotesToFile(modelName + " ## 总下载用时: " + watch.Elapsed.TotalSeconds.ToString());
        }
        #endregion
        #region 打印模式
        /// <summary>
        /// 打印账单
        /// </summary>
        /// <param name="Master">账单主表</param>
        /// <param name="DetailList">账单明细表</param>
        /// <param name="salePaywaylist">支付方式列表</param>
        public void Print(t_sale_master_tmpDto Master, List<t_sale_detail_tmpDto> DetailList, ObservableCollection<t_sale_paywayDto> salePaywaylist)
        {
        }
        #endregion

        #region 显示 隐藏 数字键盘
        /// <summary>
        /// 显示和隐藏虚拟键盘
        /// </summary>
        private void ActionShowKeyboard()
        {
            // Each call flips the keypad popup between shown and hidden.
            ShowKbPopup = !ShowKbPopup;
        }
        #endregion

        #region 绑定字段




        #region 左侧字段

        /// <summary>
        /// 绑定产品类型
        /// </summary>
        private ObservableCollection<t_bi_typeDto> _bindProductTypeList = new ObservableCollection<t_bi_typeDto>();
        /// <summary>
        /// 绑定
        /// </summary>
        public ObservableCollection<t_bi_typeDto> BindProductTypeList
        {
            get { return _bindProductTypeList; }
            set
            {
                // Replacing the collection raises change notification for the property, so bound
                // views pick up the new list.
                _bindProductTypeList = value;
                RaisePropertyChanged(() => BindProductTypeList);
            }
        }

        /// <summary>
        /// 售清数量
        /// </summary>
        private decimal _sellOutNums = 0;
        /// <summary>
        /// 售清数量
        /// </summary>
        public decimal SellOutNums
        {
            get { return _sellOutNums; }
            set
            {
                _sellOutNums = value;
                RaisePropertyChanged(() => SellOutNums);
            }
        }
        #endregion

        #region 产品分类字段

        /// <summary>
        /// 当前选择的产品类型
        /// </summary>
        private t_bi_typeDto _selectProductType;
        /// <summary>
        /// 当前选择的产品类型
        /// </summary>
        public t_bi_typeDto SelectProductType
        {
            get { return _selectProductType; }
            set
            {
                // Set by the view's selection and restored by InitProductTypePage; paging entries
                // pass through here before ActionProductTypeSelected handles them.
                _selectProductType = value;
                RaisePropertyChanged(() => SelectProductType);
            }
        }




        /// <summary>
        /// 产品大类高度
        /// </summary>
        private double _productBigTypeHeight = 55;
        /// <summary>
        /// 产品大类高度
        /// </summary>
        public double ProductBigTypeHeight
        {
            get { return _productBigTypeHeight; }
            set
            {
                // Set by InitProductTypePage and read by InitProductPageSize when working out the
                // grid height.
                _productBigTypeHeight = value;
                RaisePropertyChanged(() => ProductBigTypeHeight);
            }
        }

        /// <summary>
        /// 产品小类 显示可视化状态
        /// </summary>
        private Visibility _productTypeLevel2Visibility = Visibility.Collapsed;
        /// <summary>
        /// 产品小类 显示可视化状态
        /// </summary>
        public Visibility ProductTypeLevel2Visibility
        {
            get { return _productTypeLevel2Visibility; }
            set
            {
                // Set inside ActionInitProductTypeLevel2; InitProductPageSize subtracts 50 from
                // the grid height while it is Visible.
                _productTypeLevel2Visibility = value;
                RaisePropertyChanged(() => ProductTypeLevel2Visibility);
            }
        }

        /// <summary>
        /// 绑定的产品分类
        /// </summary>
        private ObservableCollection<t_bi_typeDto> _bindProductTypeLevel2List = new ObservableCollection<t_bi_typeDto>();
        /// <summary>
        /// 绑定的产品分类
        /// </summary>
        public ObservableCollection<t_bi_typeDto> BindProductTypeLevel2List
        {
            get { return _bindProductTypeLevel2List; }
            set
            {
                _bindProductTypeLevel2List = value;
                RaisePropertyChanged(() => BindProductTypeLevel2List);
            }
        }

        /// <summary>
        /// 当前选择的产品类型
        /// </summary>
        private t_bi_typeDto _selectProductTypeLevel2;
        /// <summary>
        /// 当前选择的产品类型
        /// </summary>
        public t_bi_typeDto SelectProductTypeLevel2
        {
            get { return _selectProductTypeLevel2; }
            set
            {
                // An id of 0 here means the whole level-1 category for the product query.
                _selectProductTypeLevel2 = value;
                RaisePropertyChanged(() => SelectProductTypeLevel2);
            }
        }
        #endregion


        #region  中间产品列表绑定字段

        /// <summary>
        /// 所有产品条目数
        /// </summary>
        private int _productWarnCount = 0;
        /// <summary>
        /// 所有产品条目数
        /// </summary>
        public int ProductWarnCount
        {
            get { return _productWarnCount; }
            set
            {
                // Row count of DetailList, recomputed on every ledger reload.
                this._productWarnCount = value;
                RaisePropertyChanged(() => ProductWarnCount);
            }
        }

        /// <summary>
        /// 选中产品条目数
        /// </summary>
        private int _productWarnSelCount = 0;
        /// <summary>
        /// 选中产品条目数
        /// </summary>
        public int ProductWarnSelCount
        {
            get { return _productWarnSelCount; }
            set
            {
                // Number of selected rows in DetailList, shown on screen and recomputed after
                // every selection change.
                this._productWarnSelCount = value;
                RaisePropertyChanged(() => ProductWarnSelCount);
            }
        }

        /// <summary>
        /// 售清界面当前页面数
        /// </summary>
        private int _productWarnCurrentPage = 1;
        /// <summary>
        /// 售清界面当前页面数
        /// </summary>
        public int ProductWarnCurrentPage
        {
            get { return _productWarnCurrentPage; }
            set
            {
                // 1-based page of the right-hand list; GetProductWarnListPage resets it to 1 when
                // the list is empty.
                this._productWarnCurrentPage = value;
                RaisePropertyChanged(() => ProductWarnCurrentPage);
            }
        }


        /// <summary>
        /// 总页数
        /// </summary>
        private int _productWarnPageCount;
        /// <summary>
        /// 总页数
        /// </summary>
        public int ProductWarnPageCount
        {
            get { return _productWarnPageCount; }
            set
            {
                // Computed on the UI thread from ProductWarnCount and ProductWarnPageSize;
                // ActionNextPage stops at it.
                _productWarnPageCount = value;
                RaisePropertyChanged(() => ProductWarnPageCount);
            }
        }

        /// <summary>
        /// 售清界面PageSize
        /// </summary>
        private int _productWarnPageSize = 8;
        /// <summary>
        /// 售清界面PageSize
        /// </summary>
        public int ProductWarnPageSize
        {
            get { return _productWarnPageSize; }
            set
            {
                // Starts at 8 and is replaced by InitProductWarnPageSize in the constructor.
                this._productWarnPageSize = value;
                RaisePropertyChanged(() => ProductWarnPageSize);
            }
        }


        /// <summary>
        /// 售清界面绑定产品
        /// </summary>
        private ObservableCollection<t_bi_productwarnDto> _bindProductList = new ObservableCollection<t_bi_productwarnDto>();
        /// <summary>
        /// 售清界面绑定产品
        /// </summary>
        public ObservableCollection<t_bi_productwarnDto> BindProductList
        {
            get { return _bindProductList; }
            set
            {
                // Replaced on every product page load; selection is then copied back from
                // DetailList.
                _bindProductList = value;
                RaisePropertyChanged(() => BindProductList);
            }
        }

        /// <summary>
        /// 当前选中产品
        /// </summary>
        private t_bi_productwarnDto _selectProduct;
        /// <summary>
        /// 当前选中产品
        /// </summary>
        public t_bi_productwarnDto SelectProduct
        {
            get { return _selectProduct; }
            set
            {
                // Set by the grid before SelectedProductCommand runs; ActionProductSelected reads
                // it.
                _selectProduct = value;
                RaisePropertyChanged(() => SelectProduct);
            }
        }




        #endregion

        #region 右侧字段
        /// <summary>
        /// 当前桌台对象
        /// </summary>
        private tableMasterTmpDto _currentTable;
        /// <summary>
        /// 当前桌台对象
        /// </summary>
        public tableMasterTmpDto CurrentTable
        {
            get { return _currentTable; }
            set
            {
                _currentTable = value;
                RaisePropertyChanged(() => CurrentTable);
            }
        }

        /// <summary>
        /// 点单集合
        /// </summary>
        private ObservableCollection<t_sale_detail_tmpDto> _detailList = new ObservableCollection<t_sale_detail_tmpDto>();
        /// <summary>
        /// 点单集合
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> DetailList
        {
            get { return _detailList; }
            set
            {
                // Master list of limit rows across all pages; every selection, add and delete goes
                // through it.
                _detailList = value;
                RaisePropertyChanged(() => DetailList);
            }
        }

        /// <summary>
        /// 售清集合
        /// </summary>
        private ObservableCollection<t_sale_detail_tmpDto> _bindDetailList = new ObservableCollection<t_sale_detail_tmpDto>();
        /// <summary>
        /// 售清集合
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> BindDetailList
        {
            get
            {
                return _bindDetailList;
            }
            set
            {
                // Only the current page of DetailList; it is rebuilt from the master list rather
                // than edited, except when rows are deleted.
                _bindDetailList = value;
                RaisePropertyChanged(() => BindDetailList);
            }
        }

        /// <summary>
        /// 当前的明细项
        /// </summary>
        private t_sale_detail_tmpDto _currentDetail;
        /// <summary>
        /// 当前的明细项
        /// </summary>
        public t_sale_detail_tmpDto CurrentDetail
        {
            get { return _currentDetail; }
            set
            {
                // Row the next row-click action works on; DetailCheckItemCommand sets it from its
                // parameter.
                _currentDetail = value;
                RaisePropertyChanged(() => CurrentDetail);
            }
        }

        /// <summary>
        /// 扫描输入条码
        /// </summary>
        private string _inputCode;
        /// <summary>
        /// 扫描输入条码
        /// </summary>
        public string InputCode
        {
            get { return _inputCode; }
            set
            {
                // Search text passed to the product query; ProductCommand clears it after each
                // pick.
                _inputCode = value;
                RaisePropertyChanged(() => InputCode);
            }
        }
        #endregion

        private double _productTypeItemWidth;
        /// <summary>
        /// 产品宽度
        /// </summary>
        public double ProductTypeItemWidth
        {
            get
            {
                return _productTypeItemWidth;
            }

            set
            {
                // Set once by InitProductTypePageSize from the available width and the column
                // count.
                this._productTypeItemWidth = value;
                RaisePropertyChanged(() => ProductTypeItemWidth);
            }
        }

        #region 数字键盘字段
        /// <summary>
        /// 显示和隐藏虚拟键盘
        /// </summary>
        private bool _showKbPopup;
        /// <summary>
        /// 显示和隐藏虚拟键盘
        /// </summary>
        public bool ShowKbPopup
        {
            get { return _showKbPopup; }
            set
            {
                // Toggled by ShowKeyboardCommand.
                _showKbPopup = value;
                RaisePropertyChanged(m => m.ShowKbPopup);
            }
        }
        #endregion

        #endregion

        #region 命令

        #region 已点菜 数量加、数量减、修改数量、删除命令
        /// <summary>
        /// 数量加
        /// </summary>
        public ICommand DetailNumAddCommand
        {
            // Each read of these command properties creates a new RelayCommand instance.
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionDetailNumAdd); }
        }


        /// <summary>
        /// 数量减
        /// </summary>
        public ICommand DetailNumDecCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionDetailNumDec); }
        }

        /// <summary>
        /// 数量修改
        /// </summary>
        public ICommand DetailNumEditCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionDetailNumEdit); }
        }



        /// <summary>
        /// 删除已点菜
        /// </summary>
        public ICommand DetailDeleteCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionDetailDelete); }
        }
        #endregion



        /// <summary>
        /// 保存售清
        /// </summary>
        public ICommand SaveCommand
        {
            // Bound to the save button; runs ActionSaveCommand on the UI thread.
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionSaveCommand); }
        }

        #region 产品类型选择下一页、上一页、选择分类命令
        public ICommand ProductTypePageDownCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionProductTypePageDown); }
        }
        /// <summary>
        /// 选择产品类型上一页
        /// </summary>
        public ICommand ProductTypePageUpCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionProductTypePageUp); }
        }


        /// <summary>
        /// Fired on a category click; the handler also processes the paging entries.
        /// </summary>
        public ICommand SelectedProductTypeCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionProductTypeSelected);
            }
        }

        #endregion

        #region 产品 上一页、下一页、选择、添加临时菜命令
        /// <summary>
        /// 选择产品上一页
        /// </summary>
        public ICommand ProductPageUpCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionProductPageUp); }
        }

        /// <summary>
        /// 选择产品下一页
        /// </summary>
        public ICommand ProductPageDownCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionProductPageDown); }
        }


        /// <summary>
        /// 选择产品
        /// </summary>
        public ICommand SelectedProductCommand
        {
            // Fired on a grid click; ActionProductSelected reads SelectProduct, so the binding
            // must set it before this command runs.
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionProductSelected);
            }
        }

        /// <summary>
        /// 添加临时菜
        /// </summary>
        public ICommand AddTempProductCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionAddTempProduct); }
        }
        #endregion

        #region 全选，全部取消,批量设置售清,取消售清命令

        /// <summary>
        /// 全选
        /// </summary>
        public ICommand AllSelectCommand
        {
            // Adds every product to the list with a zero limit.
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionAllSelectCommand); }
        }

        public ICommand CancelAllSelectCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionCancelAllSelectCommand); }
        }

        /// <summary>
        /// 售清界面选择产品命令
        /// </summary>
        public ICommand LeftSelectedProductCommand
        {
            // Row click on the right-hand list toggles selection.
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionProductWarnSelected); }
        }
        /// <summary>
        /// 售清界面选择产品CheckBox绑定命令
        /// </summary>
        public ICommand LeftCheckBoxProductCommand
        {
            // The parameter is the clicked row; it becomes CurrentDetail before its state is
            // mirrored.
            get { return new GalaSoft.MvvmLight.Command.RelayCommand<object>(DetailCheckItemCommand); }
        }



        /// <summary>
        /// 全选全取消
        /// </summary>
        public ICommand AllCheckBoxProductCommand
        {
            // Runs after the header check box binding has updated allChecked.
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionAllCheck); }
        }
        #endregion

        #region 批量设置售清、取消售清命令
        /// <summary>
        /// Deletes the limits of selected rows after confirmation, and un-selects rows without
        /// touching their limits.
        /// </summary>
        public ICommand DelSelCommand => new GalaSoft.MvvmLight.Command.RelayCommand(ActionDelSel);
        public ICommand CancelSelCommand => new GalaSoft.MvvmLight.Command.RelayCommand(ActionCancelSel);

        #region 分页事件
        /// <summary>
        /// Paging of the right-hand limit list, bounded by ProductWarnPageCount.
        /// </summary>
        public ICommand PriorPageCommand => new GalaSoft.MvvmLight.Command.RelayCommand(ActionPriorPage);
        public ICommand NextPageCommand => new GalaSoft.MvvmLight.Command.RelayCommand(ActionNextPage);
        #endregion
        #endregion

        #region 二级产品类型选择下一页、上一页、选择分类命令
        public ICommand ProductTypeLevel2PageDownCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionProductTypeLevel2PageDown); }
        }
        /// <summary>
        /// 选择产品类型上一页
        /// </summary>
        public ICommand ProductTypeLevel2PageUpCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionProductTypeLevel2PageUp); }
        }


        /// <summary>
        /// Fired on a subcategory click; the handler also processes the paging entries.
        /// </summary>
        public ICommand SelectedProductTypeLevel2Command
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionProductTypeLevel2Selected);
            }
        }



        #endregion
        /// <summary>
        /// 虚拟键盘
        /// </summary>
        public ICommand ShowKeyboardCommand => new GalaSoft.MvvmLight.Command.RelayCommand(ActionShowKeyboard);
        #endregion

        #region 全局范围字段

        /// <summary>
        /// 默认一页
        /// </summary>
        private int _typeCurrentPage = 1;
        /// <summary>
        /// 一次整页可以显示的总数
        /// </summary>
        private int _typePageSize = 6;
        /// <summary>
        /// 点击的大类分类
        /// </summary>
        private t_bi_typeDto _lastSelectedType;
        /// <summary>
        /// 大类分类集合
        /// </summary>
        public List<t_bi_typeDto> ProductTypeList = new List<t_bi_typeDto>();

        /// <summary>
        /// 大类分类总数
        /// </summary>
        private int _typeCount;
        /// <summary>
        /// 大类分类总页数
        /// </summary>
        private int _typePageCount;

        #endregion

        #region 二级分类全局范围字段

        /// <summary>
        /// 默认一页
        /// </summary>
        private int _level2CurrentPage = 1;
        /// <summary>
        /// 一次整页可以显示的总数
        /// </summary>
        private int _level2PageSize = 6;
        /// <summary>
        /// 点击的二级分类
        /// </summary>
        private t_bi_typeDto _lastSelectedLevel2Type;
        /// <summary>
        /// 产品类型集合
        /// </summary>
        public List<t_bi_typeDto> ProductTypeLevel2List = new List<t_bi_typeDto>();

        /// <summary>
        /// 二级分类总数
        /// </summary>
        private int _level2Count;
        /// <summary>
        /// 二级分类总页数
        /// </summary>
        private int _level2PageCount;

        #endregion

        #region 售清界面

        /// <summary>
        /// 产品当前页
        /// </summary>
        private int _productCurrentPage = 1;

        /// <summary>
        /// 一次整页可以显示的总数
        /// </summary>
        private int _productPageSize = 16;

        /// <summary>
        /// 产品总数
        /// </summary>
        private int _productCount;

        /// <summary>
        /// 产品总页数
        /// </summary>
        private int _productPageCount;

        /// <summary>
        /// 最近选择的产品
        /// </summary>
        private t_bi_productwarnDto _lastSelectedProduct;

        #endregion
    }
}
