/*
 * Drives a sell-out screen with two paged lists: a product grid filtered by first- and
 * second-level category and an input code, and a list of sell-out lines that each carry a limit
 * quantity (warnqty) and a selection flag. Tapping a product builds a line through the sale-detail
 * business object and merges it into DetailList, keyed by product id plus spec id.
 * GetProductWarnList then reloads the stored sell-out records, merges them in and rebuilds the
 * visible page BindDetailList. Selection flags are mirrored between DetailList and BindProductList
 * by the same key, and ProductWarnSelCount and allChecked are recomputed after each change. Saving
 * writes one quantity to every selected line through the product-warn business object, then
 * downloads the product-warn table page by page and batch-writes it to the local database. The
 * constructor sets the page sizes before the first loads, because every Skip/Take paging step
 * slices or divides by them.
 */
using DravaTro.Update;
using DravaTro.View;
using DravaTro.View.PosManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DtoModels;
using Models.ProductWarnModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.DbService;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer;

namespace DravaTro.ViewModel.PosManage
{
    /// <summary>
    /// 沽清管理ViewModel
    /// </summary>
    public class SellOutManageViewModel : BaseViewModel
    {
        /// <summary>
        /// Toggled by the two bulk commands: ActionCancelAllSelectCommand makes it Visible and
        /// ActionAllSelectCommand collapses it, always the reverse of CancelAllVisibility. Until
        /// either runs it holds the Visibility default, Visible.
        /// </summary>
        private System.Windows.Visibility _showAllVisibility;
        public System.Windows.Visibility ShowAllVisibility
        {
            get => _showAllVisibility;
            set
            {
                _showAllVisibility = value;
                RaisePropertyChanged(() => ShowAllVisibility);
            }
        }
        /// <summary>
        /// True only when DetailList has at least one line and every line is selected. The
        /// selection handlers recompute it after each change, and ActionAllCheckBoxProductCommand
        /// reads it to decide whether to select or clear every line.
        /// </summary>
        private bool _allChecked;
        public bool allChecked
        {
            get => _allChecked;
            set
            {
                _allChecked = value;
                RaisePropertyChanged(() => allChecked);
            }
        }
        /// <summary>
        /// Raw text of the quantity applied on save. ActionSaveCommand parses it as a decimal,
        /// treats blank or whitespace as 0, and clears it after a successful save.
        /// </summary>
        private string _selloutqty = "";
        public string SellOutQty
        {
            get => _selloutqty;
            set
            {
                _selloutqty = value;
                RaisePropertyChanged(() => SellOutQty);
            }
        }
        /// <summary>
        /// Starts Collapsed and is always set opposite to ShowAllVisibility by the two bulk-select
        /// commands.
        /// </summary>
        private System.Windows.Visibility _cancelAllVisibility = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility CancelAllVisibility
        {
            get => _cancelAllVisibility;
            set
            {
                _cancelAllVisibility = value;
                RaisePropertyChanged(() => CancelAllVisibility);
            }
        }
        /// <summary>
        /// Starts true. The constructor clears it in two configurations, checked against
        /// HostCommBusiness.MainMachFlag, StoreInfo.miniverflag and IsOnline.
        /// </summary>
        private bool _bCanEdit = true;
        public bool bCanEdit
        {
            get => _bCanEdit;
            set
            {
                _bCanEdit = value;
                RaisePropertyChanged(() => bCanEdit);
            }
        }
        #region 全局变量
        /// <summary>
        /// ProductBus
        /// </summary>
        private IProductBusiness _productBus = new ProductBusiness();
        /// <summary>
        /// SaleMasterTmpBus
        /// </summary>
        private ISaleMasterTmpBusiness _saleMasterTmpBus = new SaleMasterTmpBusiness();
        /// <summary>
        /// SaleDetailTmpBus
        /// </summary>
        private ISaleDetailTmpBusiness _saleDetailTmpBus = new SaleDetailTmpBusiness();

        private IApiSaleMasterTmpBusiness _apiSaleMasterTmpBus = new ApiSaleMasterTmpBusiness();

        private IApiSaleDetailTmpBusiness _apiSaleDetailTmpBus = new ApiSaleDetailTmpBusiness();

        private ISaleMasterBusiness _saleMasterBus = new SaleMasterBusiness();

        private IMemberBusinss _memberBus = new MemberBusinss();

        private IApiMemberBusiness _apiMemberBus = new ApiMemberBusiness();

        private IApiProductWarnBusiness _apiproductWarnBus = new ApiProductWarnBusiness();

        /// <summary>
        /// Reads, replaces and deletes the stored sell-out records. EditQty, ActionDelSel,
        /// ActionDetailDelete and ActionSaveCommand each go through it before they change the local
        /// lists.
        /// </summary>
        private IProductWarnBusiness _productWarnBus = new ProductWarnBusiness();

        private IHostProductWarnTmpBusiness _hostTmpProductWarnBus = new HostProductWarnTmpBusiness();

		/// <summary>
		/// SynData downloads the product-warn table through it, page by page, after a save.
		/// </summary>
		private IUpdateDataBusiness _updateDataBusiness = new UpdateDataBusiness();
        #endregion
        public DelegateSellOutSuccess TableOrderSuccessFunc;
        /// <summary>
        /// curProductTypePage
        /// </summary>
        private int _curProductTypePage = 1;
        /// <summary>
        /// listTypeSize
        /// </summary>
        private int _listTypeSize = 6;
        /// <summary>
        /// 类型总数
        /// </summary>
        private int _productTypePageCount;
        /// <summary>
        /// 类型最大页数
        /// </summary>
        private int _maxProductTypePage;
        /// <summary>
        /// 上次选中类型
        /// </summary>
        private t_bi_typeDto _oldProductType;
        /// <summary>
        /// ProductTypeList
        /// </summary>
        public List<t_bi_typeDto> ProductTypeList = new List<t_bi_typeDto>();
        /// <summary>
        /// BindProductTypeList
        /// </summary>
        private ObservableCollection<t_bi_typeDto> _bindProductTypeList = new ObservableCollection<t_bi_typeDto>();

        /// <summary>
        /// BindProductTypeList
        /// </summary>
        public ObservableCollection<t_bi_typeDto> BindProductTypeList
        {
            // Slice of ProductTypeList for the current page. BindProductTypeData replaces it whole
            // rather than editing it in place.
            get => _bindProductTypeList;
            set
            {
                _bindProductTypeList = value;

                RaisePropertyChanged(() => this.BindProductTypeList);
            }
        }

        /// <summary>
        /// SellOutNums
        /// </summary>
        private decimal _sellOutNums = 0;
        

        /// <summary>
        /// SellOutNums
        /// </summary>
        public decimal SellOutNums
        {
            get => _sellOutNums;
            set
            {
                _sellOutNums = value;

                RaisePropertyChanged(() => this.SellOutNums);
            }
        }
        /// <summary>
        /// SelectProductType
        /// </summary>
        private t_bi_typeDto _selectProductType;

        /// <summary>
        /// SelectProductType
        /// </summary>
        public t_bi_typeDto SelectProductType
        {
            // Set by the view and restored by BindProductTypeData. BindProductInfo filters by it
            // unless a second-level entry with an id above 0 is selected.
            get => _selectProductType;
            set
            {
                _selectProductType = value;

                RaisePropertyChanged(() => this.SelectProductType);
            }
        }

        /// <summary>
        /// ProductTypeItemWidth
        /// </summary>
        private double _productTypeItemWidth = 0;

        /// <summary>
        /// ProductTypeItemWidth
        /// </summary>
        public double ProductTypeItemWidth
        {
            // Width of one first-level type button, computed once by InitProductTypePageSize.
            get => _productTypeItemWidth;
            set
            {
                _productTypeItemWidth = value;

                RaisePropertyChanged(() => this.ProductTypeItemWidth);
            }
        }
        /// <summary>
        /// ProductTypeLevel2Visibility
        /// </summary>
        private Visibility _productTypeLevel2Visibility = Visibility.Collapsed;

        /// <summary>
        /// ProductTypeLevel2Visibility
        /// </summary>
        public Visibility ProductTypeLevel2Visibility
        {
            // Visible only when the selected type has second-level children. The 全部 entry always
            // hides the row.
            get => _productTypeLevel2Visibility;
            set
            {
                _productTypeLevel2Visibility = value;

                RaisePropertyChanged(() => this.ProductTypeLevel2Visibility);
            }
        }

        /// <summary>
        /// ProductTypeLevel2List
        /// </summary>
        public List<t_bi_typeDto> ProductTypeLevel2List = new List<t_bi_typeDto>();

        /// <summary>
        /// BindProductTypeLevel2List
        /// </summary>
        private ObservableCollection<t_bi_typeDto> _bindProductTypeLevel2List = new ObservableCollection<t_bi_typeDto>();

        /// <summary>
        /// BindProductTypeLevel2List
        /// </summary>
        public ObservableCollection<t_bi_typeDto> BindProductTypeLevel2List
        {
            // Current page of ProductTypeLevel2List, replaced on the UI thread by
            // BindProductTypeLevel2.
            get => _bindProductTypeLevel2List;
            set
            {
                _bindProductTypeLevel2List = value;

                RaisePropertyChanged(() => this.BindProductTypeLevel2List);
            }
        }
        /// <summary>
        /// 当前二级类型页
        /// </summary>
        private int _curProductTypeLevel2Page = 1;
        /// <summary>
        /// 二级类型总数
        /// </summary>
        private int _productTypeLevel2Count;
        /// <summary>
        /// 二级类型最大页数
        /// </summary>
        private int _productTypeLevel2PageCount;
        /// <summary>
        /// 二级类型每页数量
        /// </summary>
        private int _listTypeLevel2Size = 6;
        /// <summary>
        /// 上次选中二级类型
        /// </summary>
        private t_bi_typeDto _oldProductTypeLevel2;
        /// <summary>
        /// 鲜菜商品2级分类已选中ID
        /// </summary>
        private t_bi_typeDto _selectProductTypeLevel2;

        /// <summary>
        /// 鲜菜商品2级分类已选中ID
        /// </summary>
        public t_bi_typeDto SelectProductTypeLevel2
        {
            // Both null and the blank id-0 entry mean no second-level filter when products are
            // loaded.
            get => _selectProductTypeLevel2;
            set
            {
                _selectProductTypeLevel2 = value;

                RaisePropertyChanged(() => this.SelectProductTypeLevel2);
            }
        }
        /// <summary>
        /// 当前商品页
        /// </summary>
        private int _curProductPage = 1;
        /// <summary>
        /// productListPageSize
        /// </summary>
        private int _productListPageSize = 16;
        /// <summary>
        /// 商品总数
        /// </summary>
        private int _productCount;
        /// <summary>
        /// 商品总页数
        /// </summary>
        private int _pageCount;
        /// <summary>
        /// productListItemHeight
        /// </summary>
        private double _productListItemHeight;
        /// <summary>
        /// productListItemNoSpecHeight
        /// </summary>
        private double _productListItemNoSpecHeight;
        /// <summary>
        /// FastFoodFlag
        /// </summary>
        public int FastFoodFlag = 0;
        /// <summary>
        /// productWarnCount
        /// </summary>
        private int _productWarnCount = 0;

        /// <summary>
        /// productWarnCount
        /// </summary>
        public int ProductWarnCount
        {
            // Count of every line in DetailList, not just the visible page. It is recomputed on
            // each reload of the sell-out list.
            get => _productWarnCount;
            set
            {
                _productWarnCount = value;

                RaisePropertyChanged(() => this.ProductWarnCount);
            }
        }
        /// <summary>
        /// productWarnSelCount
        /// </summary>
        private int _productWarnSelCount = 0;

        /// <summary>
        /// productWarnSelCount
        /// </summary>
        public int ProductWarnSelCount
        {
            // Number of selected lines in DetailList, counted across all pages.
            get => _productWarnSelCount;
            set
            {
                _productWarnSelCount = value;

                RaisePropertyChanged(() => this.ProductWarnSelCount);
            }
        }
        /// <summary>
        /// productWarnCurrentPage
        /// </summary>
        private int _productWarnCurrentPage = 1;

        /// <summary>
        /// productWarnPageCount
        /// </summary>
        private int _productWarnPageCount = 0;

        /// <summary>
        /// productWarnCurrentPage
        /// </summary>
        public int ProductWarnCurrentPage
        {
            // One-based page of DetailList that is shown in BindDetailList.
            get => _productWarnCurrentPage;
            set
            {
                _productWarnCurrentPage = value;

                RaisePropertyChanged(() => this.ProductWarnCurrentPage);
            }
        }

        /// <summary>
        /// productWarnPageCount
        /// </summary>
        public int ProductWarnPageCount
        {
            // Ceiling of ProductWarnCount over ProductWarnPageSize. It is 0 while the list is
            // empty.
            get => _productWarnPageCount;
            set
            {
                _productWarnPageCount = value;

                RaisePropertyChanged(() => this.ProductWarnPageCount);
            }
        }
        /// <summary>
        /// productWarnPageSize
        /// </summary>
        private int _productWarnPageSize = 8;

        /// <summary>
        /// productWarnPageSize
        /// </summary>
        public int ProductWarnPageSize
        {
            // Defaults to 8. The constructor replaces it with the row count that
            // InitProductWarnPageSize fits on screen.
            get => _productWarnPageSize;
            set
            {
                _productWarnPageSize = value;

                RaisePropertyChanged(() => this.ProductWarnPageSize);
            }
        }

        /// <summary>
        /// BindProductList
        /// </summary>
        private ObservableCollection<t_bi_productwarnDto> _bindProductList = new ObservableCollection<t_bi_productwarnDto>();

        /// <summary>
        /// BindProductList
        /// </summary>
        public ObservableCollection<t_bi_productwarnDto> BindProductList
        {
            // Current product grid page. Each product's IsSelected mirrors whether a selected
            // sell-out line has the same product and spec id.
            get => _bindProductList;
            set
            {
                _bindProductList = value;

                RaisePropertyChanged(() => this.BindProductList);
            }
        }

        /// <summary>
        /// SelectProduct
        /// </summary>
        private t_bi_productwarnDto _selectProduct;

        /// <summary>
        /// 上次点击商品
        /// </summary>
        private t_bi_productwarnDto _oldProduct;

        /// <summary>
        /// SelectProduct
        /// </summary>
        public t_bi_productwarnDto SelectProduct
        {
            // Tapped product. ActionSelectedProduct toggles its highlight and remembers it in
            // _oldProduct.
            get => _selectProduct;
            set
            {
                _selectProduct = value;

                RaisePropertyChanged(() => this.SelectProduct);
            }
        }
        /// <summary>
        /// 当前桌位信息
        /// </summary>
        private tableMasterTmpDto _currentTable;

        /// <summary>
        /// 当前桌位信息
        /// </summary>
        public tableMasterTmpDto CurrentTable
        {
            get => _currentTable;
            set
            {
                _currentTable = value;

                RaisePropertyChanged(() => this.CurrentTable);
            }
        }

        /// <summary>
        /// 详情数据源
        /// </summary>
        private ObservableCollection<t_sale_detail_tmpDto> _detailList = new ObservableCollection<t_sale_detail_tmpDto>();
        public Action _actDetailShowLastPage;
        /// <summary>
        /// Back-navigation callback taken from the constructor.
        /// </summary>
        Action _actionGoBack;
        /// <summary>
        /// 详情数据源
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> DetailList
        {
            // Full set of sell-out lines, keyed by product id plus spec id. Paging, counts and
            // selection all work over this list.
            get => _detailList;
            set
            {
                _detailList = value;

                RaisePropertyChanged(() => this.DetailList);
            }
        }

        /// <summary>
        /// 详情数据源
        /// </summary>
        private ObservableCollection<t_sale_detail_tmpDto> _bindDetailList = new ObservableCollection<t_sale_detail_tmpDto>();

        /// <summary>
        /// 详情数据源
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> BindDetailList
        {
            // Page of DetailList shown on screen, rebuilt by GetProductWarnList. The delete
            // commands also remove lines from it directly.
            get => _bindDetailList;
            set
            {
                _bindDetailList = value;

                RaisePropertyChanged(() => this.BindDetailList);
            }
        }

        /// <summary>
        /// CurrentDetail
        /// </summary>
        private t_sale_detail_tmpDto _currentDetail;

        /// <summary>
        /// CurrentDetail
        /// </summary>
        public t_sale_detail_tmpDto CurrentDetail
        {
            // Line that the plus, minus, edit and delete commands act on. The row handlers and
            // DetailListAdd set it.
            get => _currentDetail;
            set
            {
                _currentDetail = value;

                RaisePropertyChanged(() => this.CurrentDetail);
            }
        }

        /// <summary>
        /// InputCode
        /// </summary>
        private string _inputCode;

        /// <summary>
        /// InputCode
        /// </summary>
        public string InputCode
        {
            // Code filter passed to GetBindProductWarnList. ProductCommand clears it.
            get => _inputCode;
            set
            {
                _inputCode = value;

                RaisePropertyChanged(() => this.InputCode);
            }
        }
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="goback"></param>
        /// <param name="_masterTmpDto"></param>
        public SellOutManageViewModel(Action goback, tableMasterTmpDto _masterTmpDto)
        {
            // Stores the back-navigation callback, then sets up the screen in a fixed order. Show
            // mode comes first because FastFoodFlag feeds the product grid height. The three page
            // sizes come next, and the sell-out list and category loads, which page by those
            // sizes, come last.
            this._actionGoBack = goback;
            this.DetailList.Clear();
            // Blocks the calling thread for 200 ms before the setup continues.
            Thread.Sleep(200);
            SetShowMode(_masterTmpDto);

            InitProductTypePageSize();
            InitProductPageSize();
            InitProductWarnPageSize();
            // Starts the sell-out list load on a worker task without waiting for it, so the
            // category setup below runs alongside it.
            RefreshProductWarnList();
            GetLevel1ProductType();
            // Index 0 is the synthetic 全部 entry inserted by GetLevel1ProductType, so the screen
            // opens unfiltered. BindSelectedProductType then loads its second-level row and the
            // first product page.
            if (BindProductTypeList.Count > 0)
            {
                SelectProductType = BindProductTypeList[0];
                BindSelectedProductType();
            }
            // Editing is turned off when HostCommBusiness does not flag this machine as the main
            // one and miniverflag is 2. The check below also turns it off when miniverflag is 1
            // and the system is offline.
            if (!HostCommBusiness.MainMachFlag() && CommBusiness.systemParam.StoreInfo.miniverflag == 2)
            {
                bCanEdit = false;
            }
            if(CommBusiness.systemParam.StoreInfo.miniverflag==1&&!CommBusiness.systemParam.IsOnline)
            {
                this.bCanEdit = false;
            }
        }
        #endregion

        #region 商品类型

        /// <summary>
        /// 初始化商品类型分页大小
        /// </summary>
        public void InitProductTypePageSize()
        {
            // Subtracts fixed margins from the main width, fits as many 120-unit slots as it can,
            // then spreads the width over them with 4 units per item held back. Example: MainWidth
            // 1920 leaves 1222, 1222 / 120 gives 10 per page, and (1222 - 40) / 10 gives 118.2 per
            // item. At least 120 must remain here, because later page counts divide by this page
            // size.
            double typeWidth = CommViewModel.MainWidth - 60 - 426 - 102 - 50 - 50 - 10; //基础宽度
            int onePageSize = (int)(typeWidth / 120);
            double typeItemWidth = (typeWidth - onePageSize * 4) / onePageSize;
            ProductTypeItemWidth = typeItemWidth;
            _listTypeSize = onePageSize;
        }

        /// <summary>
        /// 获取一级分类
        /// </summary>
        private void GetLevel1ProductType()
        {
            // Builds the first-level type list with a synthetic 全部 entry (id 0, no typeid) in
            // front. It counts the entries into _productTypePageCount, which holds the number of
            // types rather than pages, and then shows the first page.
            this.ProductTypeList = this._productBus.GetLevel1TypeList();
            t_bi_typeDto allType = new t_bi_typeDto();
            allType.id = 0;
            allType.name = "全部";
            this.ProductTypeList.Insert(0, allType);
            _productTypePageCount = this.ProductTypeList.Count;
            // Ceiling division. Example: 13 types at 10 per page give 13 / 10 = 1, plus 1 for the
            // remainder of 3, so 2 pages.
            this._maxProductTypePage = (_productTypePageCount / this._listTypeSize) + (_productTypePageCount % this._listTypeSize > 0 ? 1 : 0);

            BindProductTypeData(1);
        }

        /// <summary>
        /// 绑定类型商品
        /// </summary>
        private void BindProductTypeData(int pageIndex)
        {
            // Remembers the current selection before the visible slice is replaced, so it can be
            // re-selected if it falls on the new page. When it is on another page, it stays in
            // _oldProductType and SelectProductType is left as it was.
            if (this.SelectProductType != null)
            {
                _oldProductType = this.SelectProductType;
            }
            // Example: page 2 at 10 per page skips 10 entries and takes up to 10. The last page
            // may hold fewer.
            this.BindProductTypeList = this.ProductTypeList.Skip((pageIndex - 1) * this._listTypeSize).Take(this._listTypeSize).ToObservableCollection();
            this._curProductTypePage = pageIndex;
            if (_oldProductType != null)
            {
                var selectType = this.BindProductTypeList.FirstOrDefault((a) => a.typeid == _oldProductType.typeid);
                if (selectType != null)
                {
                    this.SelectProductType = selectType;
                }
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        private void ActionProductTypePageDown()
        {
            // Runs on a worker task. The guard keeps the page within 1 to _maxProductTypePage, so
            // on the last page the command does nothing.
            Task.Run(() =>
            {
                if (this._curProductTypePage > 0 && this._curProductTypePage < this._maxProductTypePage)
                {
                    int pageIndex = this._curProductTypePage + 1;
                    this.BindProductTypeData(pageIndex);
                }
            });
        }
        /// <summary>
        /// 上一页
        /// </summary>
        private void ActionProductTypePageUp()
        {
            // Same pattern going down; page 1 is the floor.
            Task.Run(() =>
            {
                if (this._curProductTypePage > 1)
                {
                    int pageIndex = this._curProductTypePage - 1;
                    this.BindProductTypeData(pageIndex);
                }
            });
        }
        /// <summary>
        /// 绑定选中菜品类型
        /// </summary>
        private void BindSelectedProductType()
        {
            // Clears the second-level selection first, so the product reload below is not filtered
            // by a child of the previous type. GetProductTypeLevel2 and RefreshProductList each
            // start their own worker task and neither is awaited. The page-1 default chosen for
            // the second level is the blank id-0 entry, which BindProductInfo treats as no filter.
            SelectProductTypeLevel2 = null;
            this._oldProductTypeLevel2 = null;
            GetProductTypeLevel2(SelectProductType);
            this.RefreshProductList();
            this._oldProductType = this.SelectProductType;
        }
        /// <summary>
        /// 获取二级分类
        /// </summary>
        private void GetProductTypeLevel2(t_bi_typeDto typeDto)
        {
            Task.Run(() =>
            {
                // Loads the children of the given type. The 全部 entry has a blank typeid, so the
                // row is hidden for it even if the call returns entries.
                ProductTypeLevel2List = _productBus.GetLevel2TypeList(typeDto.typeid);
                if (ProductTypeLevel2List == null || ProductTypeLevel2List.Count <= 0 || string.IsNullOrWhiteSpace(typeDto.typeid))
                {
                    ProductTypeLevel2Visibility = Visibility.Collapsed;
                    SelectProductTypeLevel2 = null;
                    this._oldProductTypeLevel2 = null;
                    return;
                }
                else
                {
                    ProductTypeLevel2Visibility = Visibility.Visible;
                    // Prepends a blank entry with id 0 that stands for no second-level filter.
                    // BindProductInfo only narrows by the second level when the selected id is
                    // above 0.
                    ProductTypeLevel2List.Insert(0, new t_bi_typeDto()
                    {
                        id = 0,
                        name = " "
                    });
                    this._productTypeLevel2Count = ProductTypeLevel2List.Count;
                    // Paged with _listTypeSize, the first-level page size, using the same ceiling
                    // division as the first level. The count includes the blank entry.
                    this._productTypeLevel2PageCount = (this._productTypeLevel2Count / this._listTypeSize) + (this._productTypeLevel2Count % this._listTypeSize > 0 ? 1 : 0);
                    //绑定子类型，并默认
                    BindProductTypeLevel2(1);
                }
            });

        }
        /// <summary>
        /// 绑定二级
        /// </summary>
        /// <param name="index"></param>
        private void BindProductTypeLevel2(int index)
        {
            // Called from worker tasks, so the bound collection is replaced and the default is
            // picked inside Dispatcher.Invoke on the UI thread.
            if (this.SelectProductTypeLevel2 != null)
            {
                this._oldProductTypeLevel2 = this.SelectProductTypeLevel2;
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.BindProductTypeLevel2List = ProductTypeLevel2List.Skip((index - 1) * this._listTypeSize).Take(this._listTypeSize).ToObservableCollection();
                // On page 1 the blank no-filter entry is selected by default. A remembered
                // selection found on the page then overrides it below.
                if (index == 1 && this.BindProductTypeLevel2List.Count > 0)
                {
                    SelectProductTypeLevel2 = BindProductTypeLevel2List[0];
                }
            });
            this._curProductTypeLevel2Page = index;
            // Re-selects the remembered second-level entry by typeid when it lies on this page;
            // otherwise the selection is left as it is.
            if (this._oldProductTypeLevel2 != null)
            {
                t_bi_typeDto selectType = this.BindProductTypeLevel2List.FirstOrDefault((c) => c.typeid == this._oldProductTypeLevel2.typeid);
                if (selectType != null)
                {
                    this.SelectProductTypeLevel2 = selectType;
                }
            }
        }
        /// <summary>
        /// 二级分类下一页
        /// </summary>
        private void ActionProductTypeLevel2PageDown()
        {
            Task.Run(() =>
            {
                // Pages forward on a worker task, bounded by _productTypeLevel2PageCount. On the
                // last page nothing happens.
                if (this._curProductTypeLevel2Page > 0 && this._curProductTypeLevel2Page < this._productTypeLevel2PageCount)
                {
                    int index = this._curProductTypeLevel2Page + 1;
                    this.BindProductTypeLevel2(index);
                }
            });
        }
        /// <summary>
        /// 二级分类上一页
        /// </summary>
        private void ActionProductTypeLevel2PageUp()
        {
            Task.Run(() =>
            {
                // Page 1 is the lower bound.
                if (this._curProductTypeLevel2Page > 1)
                {
                    int index = this._curProductTypeLevel2Page - 1;
                    this.BindProductTypeLevel2(index);
                }
            });
        }

        private void SelectedProductTypeLevel2()
        {
            // Reloads page 1 of the products under the newly chosen second-level entry, then
            // remembers that entry for the next page switch.
            this.RefreshProductList();
            this._oldProductTypeLevel2 = this.SelectProductTypeLevel2;
        }
        #endregion
        #region 菜品列表
        /// <summary>
        /// 初始化商品分页大小
        /// </summary>
        public void InitProductPageSize()
        {
            // Reads the configured grid layout. TryParse leaves 0 for text that is not an integer,
            // which sends the method to the automatic layout below. The value named Column divides
            // the height and so counts rows; the value named Row divides the width and so counts
            // columns.
            int productListStyleColumnLayout = 0;
            if (!string.IsNullOrWhiteSpace(CommBusiness.orderDishesParam.ProShowStyleClo))
            {
                int.TryParse(CommBusiness.orderDishesParam.ProShowStyleClo, out productListStyleColumnLayout);
            }
            int productListStyleRowLayout = 0;
            if (!string.IsNullOrWhiteSpace(CommBusiness.orderDishesParam.ProShowStyleCell))
            {
                int.TryParse(CommBusiness.orderDishesParam.ProShowStyleCell, out productListStyleRowLayout);
            }

            // Uses the primary screen size rather than MainWidth. Example for 1920 x 1080: the
            // width becomes 1920 - 588 = 1332 and the height 1080 - 172 = 908, or 842 when
            // FastFoodFlag is 1.
            double width = SystemParameters.PrimaryScreenWidth;
            double height = SystemParameters.PrimaryScreenHeight;
            double productWidth = width - 60 - 426 - 102;
            double productHeight = height - 47 - 55 - 70;
            if (this.FastFoodFlag == 1)
            {
                productHeight -= 66;
            }
            // Automatic layout: 908 / 145 gives 6 rows and 1332 / 119 gives 11 columns, so 66
            // products per page. The XamlBindingHelper item sizes are left as they were.
            if (productListStyleRowLayout == 0 || productListStyleColumnLayout == 0)
            {
                productListStyleColumnLayout = (int)(productHeight / 145);
                productListStyleRowLayout = (int)(productWidth / 119);
            }
            else
            {
                // Example with 4 rows and 8 columns configured: item width is (1332 - 72 - 10) / 8
                // = 156.25 and item height is (908 - 36 - 20) / 4 = 213. The no-spec height holds
                // back another 50, giving 200.5.
                XamlBindingHelper.ProductListItemWidth = (productWidth - productListStyleRowLayout * 9 - 10) / productListStyleRowLayout;
                XamlBindingHelper.ProductListItemHeight = (productHeight - productListStyleColumnLayout * 9 - 20) / productListStyleColumnLayout;
                _productListItemHeight = XamlBindingHelper.ProductListItemHeight;
                _productListItemNoSpecHeight = (productHeight - 50 - productListStyleColumnLayout * 9 - 20) / productListStyleColumnLayout;
            }
            // Page size is rows times columns: 66 and 32 in the two examples above.
            this._productListPageSize = productListStyleColumnLayout * productListStyleRowLayout;
        }
        /// <summary>
        /// 初始化沽清列表分页大小
        /// </summary>
        public void InitProductWarnPageSize()
        {
            // When the screen is taller than 450, that much height is set aside, and 65-unit rows
            // are fitted into the rest: 1080 gives 630 / 65 = 9 rows. A screen of 450 or less
            // keeps its full height, so 400 gives 6 rows.
            double width = SystemParameters.PrimaryScreenWidth;
            double height = SystemParameters.PrimaryScreenHeight;
            double itemHeight = 65;
            if(height>450)
            {
                height -= 450;
            }
            int pageSize = (int)(height / itemHeight);
            this.ProductWarnPageSize = pageSize;
        }

        /// <summary>
        /// 绑定菜品列表
        /// </summary>
        public void RefreshProductList()
        {
            // Both refreshes restart at page 1.
            this.BindProductPage(1);
        }

        /// <summary>
        /// 绑定沽清列表
        /// </summary>
        public void RefreshProductWarnList()
        {
            this.BindProductWarnList(1);
        }

        /// <summary>
        /// 绑定商品
        /// </summary>
        private void BindProductPage(int index)
        {
            // Records the page before the background load, which reads _curProductPage to choose
            // the slice and to decide whether to refresh the totals.
            this._curProductPage = index;
            LoadProductInfo();
        }

        /// <summary>
        /// 绑定沽清商品
        /// </summary>
        private void BindProductWarnList(int index)
        {
            // Sets the page first, because GetProductWarnList checks ProductWarnCurrentPage == 1
            // to reset the counters and slices from the index passed here.
            this.ProductWarnCurrentPage = index;
            GetProductWarnList(index, false);
        }

        /// <summary>
        /// 后台加载商品
        /// </summary>
        private void LoadProductInfo()
        {
            // Not awaited, so callers return before BindProductList changes.
            Task.Run(() => BindProductInfo());
        }
        /// <summary>
        /// 绑定商品
        /// </summary>
        private void BindProductInfo()
        {
            BusinessResult result;
            // A second-level entry with an id above 0 narrows the query. The blank id-0 entry and
            // null both fall back to the first-level type.
            t_bi_typeDto selecttype = this.SelectProductType;
            if (SelectProductTypeLevel2 != null && SelectProductTypeLevel2.id > 0)
            {
                selecttype = SelectProductTypeLevel2;
            }
            // The business call pages on its side using _productListPageSize and _curProductPage.
            // It returns ArrayData with the total product count at index 0, the page count at
            // index 1 and the page's List<t_bi_productwarnDto> at index 2.
            result = this._productBus.GetBindProductWarnList(selecttype, InputCode, this._productListPageSize, this._curProductPage);
            if (!result.Success)
            {
                return;
            }
            if (result.ArrayData == null)
            {
                return;
            }
            // Totals are read only when loading page 1 and reused for later pages.
            // ActionProductPageDown therefore uses the bound from the last page-1 load.
            if (this._curProductPage == 1)
            {
                this._productCount = 0;
                if (result.ArrayData[0] != null)
                {
                    this._productCount = Convert.ToInt32(result.ArrayData[0]);
                }
                this._pageCount = 0;
                if (result.ArrayData[1] != null)
                {
                    this._pageCount = Convert.ToInt32(result.ArrayData[1]);
                }
            }
            // The bound collection is replaced on the UI thread. When index 2 is null, the grid
            // stays empty after the Clear.
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.BindProductList.Clear();
                if (result.ArrayData[2] != null)
                {
                    this.BindProductList = ((List<t_bi_productwarnDto>)result.ArrayData[2]).ToObservableCollection();
                }
                // Re-applies highlighting: each selected sell-out line marks the product with the
                // same product and spec id on the new page, so selections survive paging and
                // category changes.
                if (DetailList != null)
                {
                    foreach (t_sale_detail_tmpDto product in this.DetailList)
                    {
                        if (product.IsSelected && BindProductList != null && BindProductList.FirstOrDefault((c) => c.productid == product.productid && c.specid == product.specid) != null)
                        {
                            BindProductList.FirstOrDefault((c) => c.productid == product.productid && c.specid == product.specid).IsSelected = true;
                        }
                    }
                }
            });

        }

        #endregion
        #region 菜品列表事件

        /// <summary>
        /// PriorPagCommand
        /// </summary>
        public void ActionPriorPage()
        {
            // Steps the sell-out list back one page; page 1 is the floor.
            if (this.ProductWarnCurrentPage > 1)
            {
                int index = this.ProductWarnCurrentPage - 1;
                this.BindProductWarnList(index);
            }
        }

        /// <summary>
        /// NextPageCommand
        /// </summary>
        public void ActionNextPage()
        {
            // Steps forward while below ProductWarnPageCount, which GetProductWarnList recomputes
            // on every reload.
            if (this.ProductWarnCurrentPage > 0 && this.ProductWarnCurrentPage < this.ProductWarnPageCount)
            {
                int index = this.ProductWarnCurrentPage + 1;
                this.BindProductWarnList(index);
            }
        }
        #endregion
        #region 菜品列表事件

        /// <summary>
        /// 获取沽清列表
        /// </summary>
        private void GetProductWarnList(int currentpage, bool bchangepage = false)
        {
            // Runs on a worker task. The request's paging fields are all "0", and the returned
            // records are merged whole into DetailList; paging is then done here with Skip/Take
            // over DetailList. When bchangepage is true, the page index passed in is ignored and
            // the last page is shown.
            Task.Run(() =>
            {
                int pageindex = currentpage;
                warnfindListDto productWarnfindListSearch = new warnfindListDto();
                productWarnfindListSearch.is_page = "0";
                productWarnfindListSearch.page = "0";
                productWarnfindListSearch.pagesize = "0";
                productWarnfindListSearch.productid = "";
                productWarnfindListSearch.specid = "";
                BusinessResult result;
                result = _productWarnBus.GetProductWarnListEntrance(productWarnfindListSearch, false);
                // On failure the lists and counters are left untouched and nothing is reported.
                if (!result.Success)
                {
                    return;
                }
                if (ProductWarnCurrentPage == 1)
                {
                    ProductWarnCount = 0;
                    ProductWarnPageCount = 0;
                }
                //获取数据完成，生成表格
                ObservableCollection<t_sale_detail_tmpDto> productWarnList = new ObservableCollection<t_sale_detail_tmpDto>();
                if (result.Data != null)
                {
                    // result.Data must be an ObservableCollection<t_sale_detail_tmpDto>, or the
                    // cast throws.
                    productWarnList = (ObservableCollection<t_sale_detail_tmpDto>)result.Data;
                }
                if (productWarnList.Count >= 0)
                {
                    foreach (t_sale_detail_tmpDto detail in productWarnList)
                    {
                        // Lines without product info are completed through the sale-detail
                        // business object before the name is copied from it.
                        if (detail.ProductInfo == null)
                        {
                            detail.ProductInfo = this._saleDetailTmpBus.GetDetailProductInfo(detail);
                        }
                        detail.productname = detail.ProductInfo?.name;
                        // qty mirrors the stored limit, and selloutonlyid copies the record's
                        // onlyid.
                        detail.qty = detail.warnqty;
                        detail.selloutonlyid = detail.onlyid;
                        detail.id = detail.id;
                        // Merges each record on the UI thread by product id plus spec id. An
                        // unknown pair is appended; a known one only has its warnqty and saleqty
                        // refreshed and keeps its selection. Merging never removes lines, so a
                        // line missing from the store stays until a delete command, or an unselect
                        // with a limit of 0, takes it out.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            if (DetailList.Where(c => c.productid == detail.productid && c.specid == detail.specid).Count() <= 0)
                            {
                                DetailList.Add(detail);
                            }
                            else
                            {
                                t_sale_detail_tmpDto dtoModel = DetailList.Where(c => c.productid == detail.productid && c.specid == detail.specid).FirstOrDefault();
                                dtoModel.warnqty = detail.qty;
                                dtoModel.saleqty = detail.saleqty;
                            }
                        });
                    }
                    // BeginInvoke queues this block after the per-record Invoke calls above, so
                    // the counts see the merged list. Example: 19 lines at 9 per page give 2 + 1 =
                    // 3 pages, and jumping to the last page skips 18 lines and shows the 19th
                    // alone.
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        //刷新总页数
                        ProductWarnCount = DetailList.Count();
                        ProductWarnPageCount = ProductWarnCount / ProductWarnPageSize + (ProductWarnCount % ProductWarnPageSize > 0 ? 1 : 0);
                        //跳到最后一页
                        if(bchangepage)
                        {
                            pageindex = this.ProductWarnPageCount;
                        }
                        this.BindDetailList = DetailList.Skip((pageindex - 1) * ProductWarnPageSize).Take(ProductWarnPageSize).ToObservableCollection();
                        //刷新当前页数
                        ProductWarnCurrentPage = pageindex;
                        // An empty list resets to page 1, so the pager never shows page 0.
                        if (DetailList.Count() <= 0)
                        {
                            this.ProductWarnCurrentPage = 1;
                        }
                        // The selection count covers every line in DetailList, not only the
                        // visible page.
                        ProductWarnSelCount = DetailList.Where(c => c.IsSelected).Count();
                        UpdateShowRight();
                    });
                }
            });
        }
        #endregion
        #region 事件


        /// <summary>
        /// DetailNumAddCommand
        /// </summary>
        public ICommand DetailNumAddCommand
        {
            // Each command property builds a new RelayCommand on every read. The handlers keep all
            // the state, so the command objects hold none of their own.
            get => new RelayCommand(this.ActionDetailNumAdd);
        }

        /// <summary>
        /// DetailNumDecCommand
        /// </summary>
        public ICommand DetailNumDecCommand
        {
            get => new RelayCommand(this.ActionDetailNumDec);
        }

        /// <summary>
        /// DetailNumEditCommand
        /// </summary>
        public ICommand DetailNumEditCommand
        {
            get => new RelayCommand(this.ActionDetailNumEdit);
        }
        /// <summary>
        /// DetailDeleteCommand
        /// </summary>
        public ICommand DetailDeleteCommand
        {
            get => new RelayCommand(this.ActionDetailDelete);
        }
        /// <summary>
        /// SaveCommand
        /// </summary>
        public ICommand SaveCommand
        {
            get => new RelayCommand(this.ActionSaveCommand);
        }

        /// <summary>
        /// ProductTypePageDownCommand
        /// </summary>
        public ICommand ProductTypePageDownCommand
        {
            get => new RelayCommand(this.ActionProductTypePageDown);
        }

        /// <summary>
        /// ProductTypePageUpCommand
        /// </summary>
        public ICommand ProductTypePageUpCommand
        {
            get => new RelayCommand(this.ActionProductTypePageUp);
        }

        /// <summary>
        /// SelectedProductTypeCommand
        /// </summary>
        public ICommand SelectedProductTypeCommand
        {
            get => new RelayCommand(this.BindSelectedProductType);
        }

        /// <summary>
        /// ProductPageUpCommand
        /// </summary>
        public ICommand ProductPageUpCommand
        {
            get => new RelayCommand(this.ActionProductPageUp);
        }

        /// <summary>
        /// ProductPageDownCommand
        /// </summary>
        public ICommand ProductPageDownCommand
        {
            get => new RelayCommand(this.ActionProductPageDown);
        }
        /// <summary>
        /// SelectedProductCommand
        /// </summary>
        public ICommand SelectedProductCommand
        {
            get => new RelayCommand(this.ActionSelectedProduct);
        }

        /// <summary>
        /// AddTempProductCommand
        /// </summary>
        public ICommand AddTempProductCommand
        {
            get => new RelayCommand(this.ActionAddTempProduct);
        }

        /// <summary>
        /// AllSelectCommand
        /// </summary>
        public ICommand AllSelectCommand
        {
            get => new RelayCommand(this.ActionAllSelectCommand);
        }

        /// <summary>
        /// CancelAllSelectCommand
        /// </summary>
        public ICommand CancelAllSelectCommand
        {
            get => new RelayCommand(this.ActionCancelAllSelectCommand);
        }
        /// <summary>
        /// LeftSelectedProductCommand
        /// </summary>
        public ICommand LeftSelectedProductCommand
        {
            get => new RelayCommand(this.ActionLeftSelectedProductCommand);
        }

        public ICommand LeftCheckBoxProductCommand
        {
            // The generic form passes the command parameter, the sell-out row whose check box
            // changed, on to the handler.
            get => new RelayCommand<object>(this.ActionLeftCheckBoxProductCommand);
        }

        public ICommand AllCheckBoxProductCommand
        {
            get => new RelayCommand(this.ActionAllCheckBoxProductCommand);
        }
        /// <summary>
        /// DelSelCommand
        /// </summary>
        public ICommand DelSelCommand
        {
            get => new RelayCommand(this.ActionDelSel);
        }
        public ICommand CancelSelCommand
        {
            get => new RelayCommand(this.ActionCancelSel);
        }
        /// <summary>
        /// PriorPagCommand
        /// </summary>
        public ICommand PriorPageCommand
        {
            get => new RelayCommand(this.ActionPriorPage);
        }


        /// <summary>
        /// NextProductPageCommand
        /// </summary>
        public ICommand NextPageCommand
        {
            get => new RelayCommand(this.ActionNextPage);
        }

        /// <summary>
        /// ProductTypeLevel2PageDownCommand
        /// </summary>
        public ICommand ProductTypeLevel2PageDownCommand
        {
            get => new RelayCommand(this.ActionProductTypeLevel2PageDown);
        }

        /// <summary>
        /// ProductTypeLevel2PageUpCommand
        /// </summary>
        public ICommand ProductTypeLevel2PageUpCommand
        {
            get => new RelayCommand(this.ActionProductTypeLevel2PageUp);
        }

        /// <summary>
        /// SelectedProductTypeLevel2Command
        /// </summary>
        public ICommand SelectedProductTypeLevel2Command
        {
            get => new RelayCommand(this.SelectedProductTypeLevel2);
        }

        #endregion

        #region 方法
        /// <summary>
        /// 上一页
        /// </summary>
        private void ActionProductPageUp()
        {
            // Product grid paging; page 1 is the floor.
            if (this._curProductPage > 1)
            {
                this.BindProductPage(this._curProductPage - 1);
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        private void ActionProductPageDown()
        {
            // Bounded by _pageCount, the page count returned with the last page-1 load.
            if (this._curProductPage > 0 && this._curProductPage < this._pageCount)
            {
                this.BindProductPage(this._curProductPage + 1);
            }
        }

        /// <summary>
        /// 左侧列表点击
        /// </summary>
        private void ActionLeftSelectedProductCommand()
        {
            // A row click toggles the clicked line and mirrors the new state onto the matching
            // product, if that product is on the current grid page. Unselecting a line whose limit
            // is 0 or less also removes it from DetailList.
            if (CurrentDetail != null)
            {
                t_bi_productwarnDto product = BindProductList.FirstOrDefault(c => c.productid == CurrentDetail.productid && c.specid == CurrentDetail.specid);
                if (!CurrentDetail.IsSelected)
                {
                    CurrentDetail.IsSelected = true;
                    if (product != null)
                    {
                        product.IsSelected = true;
                    }
                }
                else
                {
                    if (CurrentDetail.warnqty <= 0)
                    {
                        DetailList.Remove(CurrentDetail);
                    }
                    if (CurrentDetail != null)
                    {
                        CurrentDetail.IsSelected = false;
                    }
                    if (product != null)
                    {
                        product.IsSelected = false;
                    }
                }
                UpdateShowRight();
                ProductWarnSelCount = DetailList.Where(c => c.IsSelected).Count();
                // Example with 3 lines: 3 selected gives true, 2 selected gives false, and an
                // empty list gives false.
                if (ProductWarnSelCount < DetailList.Count())
                {
                    allChecked = false;
                }
                else if (DetailList.Count() > 0)
                {
                    allChecked = true;
                }
                else
                {
                    allChecked = false;
                }
            }
        }

        /// <summary>
        /// 左侧列表勾选
        /// </summary>
        private void ActionLeftCheckBoxProductCommand(object obj)
        {
            // Unlike the row click, which flips IsSelected, this handler takes the flag's current
            // value as given and only propagates it. An unselected line with a limit of 0 or less
            // is also removed. A null parameter falls back to CurrentDetail.
            if (obj != null)
            {
                CurrentDetail = (t_sale_detail_tmpDto)obj;
            }
            if (CurrentDetail != null)
            {
                t_bi_productwarnDto product = BindProductList.FirstOrDefault(c => c.productid == CurrentDetail.productid && c.specid == CurrentDetail.specid);
                if (!CurrentDetail.IsSelected)
                {
                    if (CurrentDetail.warnqty <= 0)
                    {
                        DetailList.Remove(CurrentDetail);
                    }
                    if (product != null)
                    {
                        product.IsSelected = false;
                    }
                    CurrentDetail.IsSelected = false;
                }
                else
                {
                    CurrentDetail.IsSelected = true;
                    if (product != null)
                    {
                        product.IsSelected = true;
                    }
                }
                UpdateShowRight();
            }
            // The counters and allChecked are recomputed even when there was no line to act on.
            ProductWarnSelCount = DetailList.Where(c => c.IsSelected).Count();
            if (ProductWarnSelCount < DetailList.Count())
            {
                allChecked = false;
            }
            else if (DetailList.Count() > 0)
            {
                allChecked = true;
            }
            else
            {
                allChecked = false;
            }
        }

        /// <summary>
        /// 删除选中
        /// </summary>
        public void ActionDelSel()
        {
            // Asks for confirmation first; Cancel leaves everything as it is.
            if (CMessageBox.Show("", CMessageBoxButton.OKCancel) == CMessageBoxResult.Cancel)
            {
                return;
            }
            IEnumerable<t_sale_detail_tmpDto> selected = DetailList.Where(c => c.IsSelected);
            // The selection is copied into its own collection, because the loop below removes
            // lines from DetailList and that must not change the sequence being enumerated.
            ObservableCollection<t_sale_detail_tmpDto> selList = selected == null ? null : selected.ToObservableCollection();
            if (selList != null)
            {
                foreach (t_sale_detail_tmpDto detail in selList)
                {
                    // Marks the lines before the store call; they keep the mark if the call fails.
                    detail.IsDelFlag = true;
                }
            }
            // Each key carries sid, spid, productid, specid and onlyid. With nothing selected, an
            // empty list is sent.
            List<t_productwarn_detail_tmpDto> list = new List<t_productwarn_detail_tmpDto>();
            if (selList != null)
            {
                foreach (t_sale_detail_tmpDto detail in selList)
                {
                    t_productwarn_detail_tmpDto warnDetail = new t_productwarn_detail_tmpDto();
                    warnDetail.sid = detail.sid;
                    warnDetail.spid = detail.spid;
                    warnDetail.productid = detail.productid;
                    warnDetail.specid = detail.specid;
                    warnDetail.onlyid = detail.onlyid;
                    list.Add(warnDetail);
                }
            }
            // The store is updated first. On failure the message is shown and the local lists are
            // left as they were.
            BusinessResult result = _productWarnBus.DeleteProductWarnListEntrance(list.ToList(), true);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 3, "");
                return;
            }
            // On success the lines leave both the full list and the visible page. The counters,
            // product grid page 1 and the sell-out list are then reloaded.
            if (selList != null)
            {
                foreach (t_sale_detail_tmpDto detail in selList)
                {
                    detail.IsSelected = false;
                    DetailList.Remove(detail);
                    BindDetailList.Remove(detail);
                }
            }
            ProductWarnSelCount = DetailList.Where(c => c.IsSelected).Count();
            if (ProductWarnSelCount < DetailList.Count())
            {
                allChecked = false;
            }
            else if (DetailList.Count() > 0)
            {
                allChecked = true;
            }
            else
            {
                allChecked = false;
            }
            this.BindProductPage(1);
            GetProductWarnList(this.ProductWarnCurrentPage, false);
        }

        /// <summary>
        /// 取消选中
        /// </summary>
        public void ActionCancelSel()
        {
            // Clears every selection flag and recomputes the counters, so allChecked ends false.
            // It then reloads product grid page 1, which drops its highlighting, and the sell-out
            // list at the current page.
            if (DetailList.Where(c => c.IsSelected) != null)
            {
                IEnumerable<t_sale_detail_tmpDto> selected = DetailList.Where(c => c.IsSelected);
                List<t_sale_detail_tmpDto> selList = selected == null ? null : selected.ToList();
                foreach (t_sale_detail_tmpDto detail in selList)
                {
                    detail.IsSelected = false;
                }
            }
            ProductWarnSelCount = DetailList.Where(c => c.IsSelected).Count();
            if (ProductWarnSelCount < DetailList.Count())
            {
                allChecked = false;
            }
            else if (DetailList.Count() > 0)
            {
                allChecked = true;
            }
            else
            {
                allChecked = false;
            }
            this.BindProductPage(1);
            GetProductWarnList(this.ProductWarnCurrentPage, false);
        }

        /// <summary>
        /// 全选勾选
        /// </summary>
        private void ActionAllCheckBoxProductCommand()
        {
            // Applies the current allChecked value to every line and to the matching products on
            // the grid page, then reloads the sell-out list.
            if (allChecked)
            {
                allChecked = true;
                if (DetailList != null)
                {
                    foreach (t_sale_detail_tmpDto detail in DetailList)
                    {
                        detail.IsSelected = true;
                        if (BindProductList != null && BindProductList.FirstOrDefault((c) => c.productid == detail.productid && c.specid == detail.specid) != null)
                        {
                            BindProductList.FirstOrDefault((c) => c.productid == detail.productid && c.specid == detail.specid).IsSelected = true;
                        }
                    }
                }
            }
            else
            {
                allChecked = false;
                if (DetailList != null)
                {
                    foreach (t_sale_detail_tmpDto detail in DetailList)
                    {
                        detail.IsSelected = false;
                        if (BindProductList != null && BindProductList.FirstOrDefault((c) => c.productid == detail.productid && c.specid == detail.specid) != null)
                        {
                            BindProductList.FirstOrDefault((c) => c.productid == detail.productid && c.specid == detail.specid).IsSelected = false;
                        }
                    }
                }
            }
            UpdateShowRight();
            ProductWarnSelCount = DetailList.Where(c => c.IsSelected).Count();
            // GetProductWarnList replaces this page argument because bchangepage is true, so the
            // list jumps to its recomputed last page.
            GetProductWarnList(this.ProductWarnPageCount, true);
        }

        private void ActionSelectedProduct()
        {
            // Toggles the product's highlight before ProductCommand runs, because DetailListAdd
            // copies that flag onto the line. The first tap adds a selected line; a second tap
            // unselects it and removes it if its limit is 0 or less. SelectProduct must not be
            // null here.
            _oldProduct = SelectProduct;
            if (SelectProduct.IsSelected)
                SelectProduct.IsSelected = false;
            else
                SelectProduct.IsSelected = true;
            ProductCommand(SelectProduct);
        }

        /// <summary>
        /// 设置显示模式
        /// </summary>
        /// <param name="dtoModel"></param>
        private void SetShowMode(tableMasterTmpDto dtoModel)
        {
            // A null table means the screen was opened without one. FastFoodFlag 1 then makes
            // InitProductPageSize give the grid 66 units less height.
            if (dtoModel != null)
            {
                FastFoodFlag = 0;

            }
            else
            {
                FastFoodFlag = 1;
            }
        }

        /// <summary>
        /// 刷新右侧显示
        /// </summary>
        private void UpdateShowRight()
        {
        }
        #endregion

        #region DetailList操作
        #region 绑定菜品列表
        /// <summary>
        /// MasterProductCommand
        /// </summary>
        public void ProductCommand(t_bi_productwarnDto productDto)
        {
            // Clears the search code, builds a sell-out line for the product, merges it and
            // reloads the sell-out list.
            InputCode = "";
            Log4NetService.NotesToFile("点菜：" + productDto.name + " 加菜操作");
            t_sale_detail_tmpDto detailDto = this._saleDetailTmpBus.NewSellOutSaleDetailTmpDto(productDto);
            AddDetail(detailDto);
            // GetProductWarnList replaces this product page index because bchangepage is true, so
            // the list shows its last page, where new lines are appended.
            GetProductWarnList(this._curProductPage, true);
        }

        private void AddDetail(t_sale_detail_tmpDto detailDto)
        {
            // Reprices the line through ReloadPrice with no member record and 0 as the last
            // argument, then merges it through DetailListAdd.
            t_vip_infoDto detailVipDto = null;
            this._saleDetailTmpBus.ReloadPrice(detailDto, detailVipDto, 0);
            this.DetailListAdd(detailDto);
            this.UpdateShowRight();
        }

        public void ActionCancelAllSelectCommand()
        {

            // Starts a page-1 reload of the sell-out list on a worker task, swaps the bulk
            // buttons, and clears the flags of the lines already loaded.
            this.RefreshProductWarnList();
            this.ShowAllVisibility = Visibility.Visible;
            this.CancelAllVisibility = Visibility.Collapsed;
            if (DetailList != null)
            {
                foreach (t_sale_detail_tmpDto detail in DetailList)
                {
                    detail.IsSelected = false;
                }
                UpdateShowRight();
            }
        }

        public void ActionAllSelectCommand()
        {
            // Adds a line with a limit of 0 for every product not yet listed, one per spec for
            // products with specs, then reloads and jumps to the last page. DetailListAdd takes
            // each new line's selection from the matching product on the grid page, so lines whose
            // product is not highlighted there start unselected.
            this.RefreshProductWarnList();
            this.ShowAllVisibility = Visibility.Collapsed;
            this.CancelAllVisibility = Visibility.Visible;
            // Blocks the calling thread for 200 ms while the reload started above runs on its
            // worker task.
            Thread.Sleep(200);
            DataTable dt = _productBus.GetAllProductData("");
            List<t_bi_product_specDto> list = new List<t_bi_product_specDto>();
            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    t_bi_productwarnDto productDto = new t_bi_productwarnDto();
                    productDto = this._productBus.DataRowToModel<t_bi_productwarnDto>(dt.Rows[i]);
                    //判断下该商品是否已加入，没有的话直接新增
                    t_sale_detail_tmpDto detail = _saleDetailTmpBus.NewSellOutSaleDetailTmpDto(productDto);
                    detail.warnqty = 0;
                    // Products with specs get one line per spec, each checked against DetailList
                    // by product and spec id. The continue then skips the spec-less line.
                    if (_productBus.QueryProductSpecCount(detail.productid) > 0)
                    {
                        //有规格的情况，按规格逐个增加
                        list = _productBus.QueryProductSpecList(detail.productid);
                        if (list != null)
                        {
                            foreach (var item in list)
                            {
                                t_sale_detail_tmpDto specdetail = _saleDetailTmpBus.NewSellOutSaleDetailTmpDto(productDto);
                                specdetail.specid = item.specid;
                                specdetail.specname = item.specname;
                                specdetail.warnqty = 0;
                                if (DetailList.Where(c => c.productid == specdetail.productid && c.specid == specdetail.specid).Count() <= 0)
                                {
                                    DetailListAdd(specdetail);
                                }
                            }
                        }
                        continue;
                    }
                    else
                    {
                        // Spec-less products are matched by product id alone, so any existing line
                        // for the product, whatever its spec, stops a new one being added.
                        if (DetailList.Where(c => c.productid == detail.productid).Count() <= 0)
                        {
                            detail.warnqty = 0;
                            DetailListAdd(detail);
                        }
                    }
                }
                UpdateShowRight();
                // Also set here, though the reload below recomputes it from DetailList.
                ProductWarnCount = DetailList.Count();
                GetProductWarnList(this.ProductWarnPageCount, true);
            }

        }
        public void DetailListAdd(t_sale_detail_tmpDto detailDto)
        {
            // Stamps the incoming line with the next sequence number (from a copy of DetailList),
            // the store ids, the current user and the current time. The stamps are applied even
            // when the pair is already listed, in which case the incoming object is dropped.
            detailDto.seq = this._saleDetailTmpBus.GetMaxSeqNo(this.DetailList.ToList());
            detailDto.spid = CommBusiness.GetSPID();
            detailDto.sid = CommBusiness.GetSID();
            detailDto.createid = CommBusiness.systemParam.SysUserModel.userid;
            detailDto.createname = CommBusiness.systemParam.SysUserModel.name;
            detailDto.createtime = CommBusiness.GetNow();
            //查一下是否有相同商品，如果有的话，则直接更新选中状态
            if (this.DetailList.Where(c => c.productid == detailDto.productid && c.specid == detailDto.specid).Count() <= 0)
            {
                detailDto.warnqty = 0;
                detailDto.IsSelected = BindProductList?.FirstOrDefault(c => c.productid == detailDto.productid && c.specid == detailDto.specid)?.IsSelected ?? false;
                DetailList.Add(detailDto);
                this.CurrentDetail = detailDto;
            }
            else
            {
                // An existing line follows the grid product's highlight. If highlighted, it
                // becomes current. If unhighlighted with a limit of 0 or less, it is removed and
                // the first remaining line, or null, becomes current. If unhighlighted with a
                // positive limit, it stays and becomes current.
                t_sale_detail_tmpDto detail = this.DetailList.FirstOrDefault(c => c.productid == detailDto.productid && c.specid == detailDto.specid);
                if (detail != null)
                {
                    detail.IsSelected = BindProductList?.FirstOrDefault(c => c.productid == detailDto.productid && c.specid == detailDto.specid)?.IsSelected ?? false;
                    if (detail.IsSelected)
                    {
                        detail.IsSelected = true;
                        this.CurrentDetail = detail;
                    }
                    else
                    {
                        detail.IsSelected = false;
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
            Log4NetService.NotesToFile("加菜完成：" + detailDto.productname);
        }

        /// <summary>
        /// AddCombDetail
        /// </summary>
        public void AddCombDetail(t_sale_detail_tmpDto detailDto, List<t_bi_comb_setDto> combDetailList)
        {

        }

        /// <summary>
        /// ActionDetailNumAdd
        /// </summary>
        public void ActionDetailNumAdd()
        {
            // Raises the current line's limit by 1 (3 to 4, for instance) and saves it at once
            // through EditQty.
            if (null == CurrentDetail)
            {
                return;
            }
            EditQty(CurrentDetail, CurrentDetail.warnqty + 1);
        }

        /// <summary>
        /// ActionDetailNumDec
        /// </summary>
        private void ActionDetailNumDec()
        {
            // A limit of 0 means sold out; it goes no lower.
            if (null == CurrentDetail || CurrentDetail.warnqty <= 0)
            {
                return;
            }
            // Example: a limit of 3 is saved as 2 through EditQty.
            EditQty(CurrentDetail, CurrentDetail.warnqty - 1);
        }
        /// <summary>
        /// ActionDetailNumEdit
        /// </summary>
        private void ActionDetailNumEdit()
        {
            // Opens the quantity dialog for the current line and saves only when the dialog
            // returns true, using the Qty from its view model.
            if (null == CurrentDetail)
            {
                return;
            }
            PosEditQtyView editQtyView = new PosEditQtyView(CurrentDetail);
            if (editQtyView.ShowDialog(OwnerWindow) == true)
            {
                EditQty(CurrentDetail, ((PosEditQtyViewModel)editQtyView.DataContext).Qty);
            }
        }
        /// <summary>
        /// EditQty
        /// </summary>
        /// <param name="detailDto"></param>
        /// <param name="qty"></param>
        public void EditQty(t_sale_detail_tmpDto detailDto, decimal qty)
        {
            // The line's quantity is its limit; the new limit is saved as the save button saves it.
            detailDto.qty = qty;
            detailDto.warnqty = qty;
            // Converts the single line with ChangeProductWarnDetail and replaces its stored
            // record. On failure the message is shown and no reload runs, while the line object
            // keeps the qty and warnqty set above.
            BusinessResult result = _productWarnBus.ReplaceProductWarnListEntrance(_productWarnBus.ChangeProductWarnDetail(new List<t_sale_detail_tmpDto> { detailDto }), true);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 3, "");
                return;
            }
            // Reloads the sell-out list at the current page so the line shows the stored values.
            GetProductWarnList(this.ProductWarnCurrentPage);
        }
        /// <summary>
        /// 修改规格
        /// </summary>
        /// <param name="detailDto"></param>
        private int EditProductSpec(t_sale_detail_tmpDto detailDto)
        {
            //规格品
            SelectUnitView dlg = new SelectUnitView(detailDto);
            // Opens the spec dialog. A false result returns -1 with the line unchanged; true or
            // null continue.
            bool? dlgResult = dlg.ShowDialog(this.OwnerWindow);
            if (dlgResult == false)
            {
                return -1;//退出没编辑
            }
            SelectUnitViewModel vm = (SelectUnitViewModel)dlg.DataContext;
            // Copies the chosen spec's id, name and price, and also puts sellprice into rrprice.
            // When no spec was chosen, the method still returns 1 with nothing changed.
            if (vm.SelectProductSpec != null)
            {
                detailDto.specid = vm.SelectProductSpec.specid;
                detailDto.specname = vm.SelectProductSpec.specname;
                detailDto.sellprice = vm.SelectProductSpec.sellprice;
                detailDto.rrprice = vm.SelectProductSpec.sellprice;
            }
            return 1;
        }
        /// <summary>
        /// ActionDetailDelete
        /// </summary>
        private void ActionDetailDelete()
        {
            if (null == CurrentDetail)
            {
                return;
            }
            // Captures the current line and deletes its stored record by sid, spid, productid,
            // specid and onlyid. The line is removed locally only when the store call succeeds.
            t_sale_detail_tmpDto detail = CurrentDetail;
            List<t_productwarn_detail_tmpDto> list = new List<t_productwarn_detail_tmpDto>
            {
                new t_productwarn_detail_tmpDto { sid = detail.sid, spid = detail.spid, productid = detail.productid, specid = detail.specid, onlyid = detail.onlyid }
            };
            BusinessResult result = _productWarnBus.DeleteProductWarnListEntrance(list, true);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 3, "");
                return;
            }
            DetailList.Remove(detail);
            BindDetailList.Remove(detail);
            ProductWarnSelCount = DetailList.Where(c => c.IsSelected).Count();
            // After removal the product grid returns to page 1 and the sell-out list reloads at
            // the current page.
            this.BindProductPage(1);
            GetProductWarnList(this.ProductWarnCurrentPage, false);
        }
        /// <summary>
        /// ActionDetailSpecDec
        /// </summary>
        private void ActionDetailSpecDec(t_sale_detail_tmpDto detailDto)
        {
        }
        /// <summary>
        /// ActionAddTempProduct
        /// </summary>
        private void ActionAddTempProduct()
        {
            PosAddTempProductView addTempProductView = new PosAddTempProductView(SelectProductType);
            // Only a false dialog result cancels; true or null continue.
            if (addTempProductView.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            PosAddTempProductViewModel addTempProductViewModel = (PosAddTempProductViewModel)addTempProductView.DataContext;
            // The ?. stops the log call from throwing on a null ProductInfo. The JSON round-trip
            // below copies ProductInfo into a new t_bi_productwarnDto, filling the properties
            // whose names match.
            Log4NetService.NotesToFile(string.Format("成功创建临时菜：{0}", addTempProductViewModel.ProductInfo?.name));
            // The dish joins the list as a tapped product does.
            ProductCommand(JsonConvert.DeserializeObject<t_bi_productwarnDto>(JsonConvert.SerializeObject(addTempProductViewModel.ProductInfo)));
        }

        #endregion
        #endregion

        #region 保存单据
        /// <summary>
        /// SaveCommand
        /// </summary>
        public void ActionSaveCommand()
        {
            // Asks for confirmation only when more than one line is selected. With a single
            // selected line the save goes ahead directly.
            if (DetailList.Where(c => c.IsSelected).Count() > 1 && CMessageBox.Show("当前所有选择将默认大于0的均备货，是否保存？", CMessageBoxButton.OKCancel) == CMessageBoxResult.Cancel)
            {
                return;
            }
            // Only selected lines are converted into stored-record form. With none, an error
            // message is shown and nothing is written.
            List<t_productwarn_detail_tmpDto> list = _productWarnBus.ChangeProductWarnDetail(DetailList.Where(c => c.IsSelected).ToList());

            if (list == null||list.Count()<=0)
            {
                CMessageBox.Show("保存失败，您没有选择任何数据！", 3);
                return;
            }
            // A blank SellOutQty means 0 and "5" gives 5. Text that is not a decimal stops the
            // save with an error.
            decimal qty = 0;
            if (!string.IsNullOrWhiteSpace(SellOutQty))
            {
                if (!decimal.TryParse(SellOutQty, out qty))
                {
                    CMessageBox.Show("沽清数量格式不正确！", 3);
                    return;
                }
            }
            // Every selected record gets the same limit and has its sold quantity reset to 0, so
            // limits set per line through EditQty are overwritten for these lines.
            foreach (t_productwarn_detail_tmpDto detail in list)
            {
                detail.warnqty = qty;
                detail.saleqty = 0;
            }
            // If the replace fails, the message is shown and neither the download nor the reload
            // runs.
            BusinessResult saveResult = _productWarnBus.ReplaceProductWarnListEntrance(list, true);
            if (!saveResult.Success)
            {
                CMessageBox.Show(saveResult.Message, 3, "");
                return;
            }
            // Order after success: download the product-warn table into the local database, reload
            // the sell-out list, report success, clear the input, then return the grid to page 1.
            SynProductWarnData();
            GetProductWarnList(this.ProductWarnCurrentPage);
            CMessageBox.Show("保存并提交设置成功！", 3);
            SellOutQty = "";
            this.BindProductPage(1);
        }
        public BusinessResult SynProductWarnData()
        {
            // Builds its result from fixed values, so it reports success whatever SynData did.
            bool Success = true;
            string Message = "";
            SynData<t_product_warn>("product_common_mng/productwarn/getlist", true);
            return new BusinessResult(Success, Message);
        }
        private void SynData<T>(string url, bool is_all = false)
        {
            // Requests pages from 1 upward. A page of 5000 or more rows means another page is
            // fetched; a null or shorter page ends the loop. Example: 12000 rows arrive as 5000,
            // 5000 and 2000 in three requests, while exactly 5000 rows leads to a second request.
            int current = 0;
            bool hasMorePages = true;
            List<T> tableList = new List<T>();
            do
            {
                current++;
                List<T> result = _updateDataBusiness.CheckTableDown<T>(false, url, current);
                if (result == null)
                {
                    hasMorePages = false;
                }
                else
                {
                    hasMorePages = result.Count >= 5000;
                    tableList.AddRange(result);
                }
            } while (hasMorePages);
            // The stopwatch times only the batch write, not the downloads.
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            // Writes every downloaded row in one batch, scoped by the store ids CommBusiness.SID
            // and CommBusiness.SPID.
            DbHelper.DbContext.From<T>().BatchUpdateList(tableList, CommBusiness.SID, CommBusiness.SPID);
            stopwatch.Stop();
            Log4NetService.NotesToFile("ProductWarN修改完成：累计耗时：" + stopwatch.Elapsed.TotalSeconds.ToString());
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="Master"></param>
        /// <param name="DetailList"></param>
        /// <param name="salePaywaylist"></param>
        public void Print(t_sale_master_tmpDto Master, List<t_sale_detail_tmpDto> DetailList, ObservableCollection<t_sale_paywayDto> salePaywaylist)
        {

        }
        #endregion
    }
}
