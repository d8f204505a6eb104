/*
 * Lets staff replace the product that automatic recognition put on a sale line by drilling through
 * first-level categories, optional second-level categories and a paged product grid. Loading sizes
 * the grids, fetches the first-level categories with a leading 全部 (all) entry, and selects that
 * entry, which starts fetching sub-categories and the first product page. Category paging slices
 * lists already held in memory, while product paging asks the product business layer for each page
 * and then fetches learning counts for it. Much of the loading runs on Task.Run, with several
 * collection replacements sent through the dispatcher. Confirming passes the chosen product and
 * the original recognition ids to the study call, and closes the dialog on success.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.AIBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.DtoModels;
using Models.DtoModels.AIModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.PosManage
{
    /// <summary>
    /// AI修正商品
    /// </summary>
    public class AIPosCorrectViewModel : BaseViewModel
    {
        /// <summary>
        /// One business instance serves every category and product query in this view model.
        /// </summary>
        public IProductBusiness productBusiness = new ProductBusiness();

        #region 属性


        /// <summary>
        /// 商品类型-页码
        /// </summary>
        private int _PrototypePageIndex = 1;

        /// <summary>
        /// 商品类型-每页数量
        /// </summary>
        private int _PrototypePageSize = 6;

        /// <summary>
        /// 商品类型-列表
        /// </summary>
        public List<t_bi_typeDto> ProductTypeList = new List<t_bi_typeDto>();

        /// <summary>
        /// 商品类型-绑定
        /// </summary>
        private ObservableCollection<t_bi_typeDto> _BindProductTypeList = new ObservableCollection<t_bi_typeDto>();

        public ObservableCollection<t_bi_typeDto> BindProductTypeList
        {
            get { return _BindProductTypeList; }
            set { _BindProductTypeList = value; RaisePropertyChanged(() => BindProductTypeList); }
        }

        /// <summary>
        /// Count of first-level categories, including the inserted all entry; it is used only to
        /// derive the page count.
        /// </summary>
        private int _ProductTypeTotal = 0;

        /// <summary>
        /// Number of first-level category pages, rounded up; it is the upper bound the page-down
        /// command checks.
        /// </summary>
        private int _MaxGetProductTypeIndex = 0;

        /// <summary>
        /// 商品类型-选中
        /// </summary>
        private t_bi_typeDto _SelectProductType = null;

        public t_bi_typeDto SelectProductType
        {
            get { return _SelectProductType; }
            set { _SelectProductType = value; RaisePropertyChanged(() => SelectProductType); }
        }

        /// <summary>
        /// 商品类型-记录上一次的商品类型
        /// </summary>
        private t_bi_typeDto _PrototypeOld = null;

        /// <summary>
        /// 商品类型-宽度
        /// </summary>
        private double _ProductTypeItemWidth = 0;

        public double ProductTypeItemWidth
        {
            get { return _ProductTypeItemWidth; }
            set { _ProductTypeItemWidth = value; RaisePropertyChanged(() => ProductTypeItemWidth); }
        }


        /// <summary>
        /// 商品类型二级类型-显示隐藏
        /// </summary>
        private Visibility _ProductTypeLevel2Visibility = Visibility.Collapsed;

        public Visibility ProductTypeLevel2Visibility
        {
            get { return _ProductTypeLevel2Visibility; }
            set { _ProductTypeLevel2Visibility = value; RaisePropertyChanged(() => ProductTypeLevel2Visibility); }
        }

        /// <summary>
        /// 商品类型二级-列表
        /// </summary>
        public List<t_bi_typeDto> ProductTypeLevel2List = new List<t_bi_typeDto>();

        /// <summary>
        /// 商品类型二级-绑定
        /// </summary>
        private ObservableCollection<t_bi_typeDto> _BindProductTypeLevel2List = new ObservableCollection<t_bi_typeDto>();

        public ObservableCollection<t_bi_typeDto> BindProductTypeLevel2List
        {
            get { return _BindProductTypeLevel2List; }
            set { _BindProductTypeLevel2List = value; RaisePropertyChanged(() => BindProductTypeLevel2List); }
        }

        /// <summary>
        /// 商品类型-页码
        /// </summary>
        private int _PrototypeLevel2PageIndex = 1;

        /// <summary>
        /// 商品类型-每页数量
        /// </summary>
        private int _PrototypeLevel2PageSize = 6;

        /// <summary>
        /// Count of sub-categories, including their inserted all entry.
        /// </summary>
        private int _ProductTypeLevel2Total = 0;

        /// <summary>
        /// Number of sub-category pages, rounded up; it is the bound for sub-category page-down.
        /// </summary>
        private int _MaxGetProductTypeLevel2Index = 0;

        /// <summary>
        /// 商品类型二级-选中
        /// </summary>
        private t_bi_typeDto _SelectProductTypeLevel2 = null;

        public t_bi_typeDto SelectProductTypeLevel2
        {
            get { return _SelectProductTypeLevel2; }
            set { _SelectProductTypeLevel2 = value; RaisePropertyChanged(() => SelectProductTypeLevel2); }
        }

        /// <summary>
        /// 商品类型-记录上一次的商品类型
        /// </summary>
        private t_bi_typeDto _ProductTypeLevel2Old = null;


        /// <summary>
        /// 商品
        /// </summary>
        private ObservableCollection<t_bi_productDto> _BindProductList = new ObservableCollection<t_bi_productDto>();

        public ObservableCollection<t_bi_productDto> BindProductList
        {
            get { return _BindProductList; }
            set { _BindProductList = value; RaisePropertyChanged(() => BindProductList); }
        }

        /// <summary>
        /// 商品-页码
        /// </summary>
        private int _ProductPageIndex = 1;

        /// <summary>
        /// 商品-每页数量
        /// </summary>
        private int _ProductPageSize = 16;

        /// <summary>
        /// 商品-最大页码
        /// </summary>
        private int _MaxProductPageIndex = 0;

        /// <summary>
        /// 商品-记录数
        /// </summary>
        private int _ProductTotal = 0;

        /// <summary>
        /// 商品-高度(不含更多)
        /// </summary>
        private double _ProductNoMoreHeight;

        /// <summary>
        /// 商品-选中
        /// </summary>
        private t_bi_productDto _SelectProduct = null;

        public t_bi_productDto SelectProduct
        {
            get { return _SelectProduct; }
            set { _SelectProduct = value; RaisePropertyChanged(() => SelectProduct); }
        }

        /// <summary>
        /// 商品-记录上一次选中的商品
        /// </summary>
        private t_bi_productDto _OldProduct;

        /// <summary>
        /// 商品类型-输入的输入码
        /// </summary>
        private string _InputCode = "";

        public string InputCode
        {
            get { return _InputCode; }
            set { _InputCode = value; RaisePropertyChanged(() => InputCode); }
        }

        /// <summary>
        /// 商品-宽度
        /// </summary>
        private double _ProductListItemWidth = 145;

        public double ProductListItemWidth
        {
            get { return _ProductListItemWidth; }
            set { _ProductListItemWidth = value; RaisePropertyChanged(() => ProductListItemWidth); }
        }

        /// <summary>
        /// 商品-高度
        /// </summary>
        private double _ProductListItemHeight = 117;

        public double ProductListItemHeight
        {
            get { return _ProductListItemHeight; }
            set { _ProductListItemHeight = value; RaisePropertyChanged(() => ProductListItemHeight); }
        }

        /// <summary>
        /// The sale line being corrected. Its productid blocks choosing the same product again, and
        /// its AiMatchID and AiTargetID are reused in the study request.
        /// </summary>
        private t_sale_detail_tmpDto OldFoodDto;

        /// <summary>
        /// Set by OkCommandExcute just before the study call, and left in place after the
        /// successful close.
        /// </summary>
        public AIFoods NewFood;

        /// <summary>
        /// Flipped by ShowKeyboardCommand to open or close the study keyboard popup.
        /// </summary>
        public bool ShowAIStudyKbPopup { get { return _ShowAIStudyKbPopup; } set { _ShowAIStudyKbPopup = value; RaisePropertyChanged(() => ShowAIStudyKbPopup); } }

        private bool _ShowAIStudyKbPopup = false;

        #endregion

        #region 命令
        public ICommand CancelCommand { get { return new RelayCommand(CancelCommandExcute); } }

        public ICommand OkCommand { get { return new RelayCommand(OkCommandExcute); } }

        public ICommand ShowKeyboardCommand { get { return new RelayCommand(ShowKeyboardCommandExcute); } }

        public ICommand ProductTypePageDownCommand { get { return new RelayCommand(ProductTypePageDownCommandCommandExcute); } }

        public ICommand ProductTypePageUpCommand { get { return new RelayCommand(ProductTypePageUpCommandCommandExcute); } }

        public ICommand SelectedProductTypeCommand { get { return new RelayCommand(SelectedProductTypeCommandExcute); } }

        public ICommand ProductTypeLevel2PageDownCommand { get { return new RelayCommand(ProductTypeLevel2PageDownCommandExcute); } }

        public ICommand ProductTypeLevel2PageUpCommand { get { return new RelayCommand(ProductTypeLevel2PageUpCommandExcute); } }

        public ICommand SelectedProductTypeLevel2Command { get { return new RelayCommand(SelectedProductTypeLevel2CommandExcute); } }

        public ICommand AISelectedStudyProductCommand { get { return new RelayCommand(AISelectedStudyProductCommandExcute); } }
        #endregion

        /// <summary>
        /// Stores the sale line and then loads at once, so the first category and its products are
        /// already being fetched when the view binds.
        /// </summary>
        public AIPosCorrectViewModel(t_sale_detail_tmpDto saleDetailTmpDto)
        {
            OldFoodDto = saleDetailTmpDto;
            Load();
        }

        /// <summary>
        /// 加载
        /// </summary>
        private void Load()
        {
            // Order matters here. Both page sizes must be set before GetProductTypeList, which
            // divides by _PrototypePageSize to get the page count. The first category is selected
            // only after that list exists.
            InputCode = "";
            InitProductTypePageSize();
            InitStudyProductPageSize();
            GetProductTypeList();
            if (BindProductTypeList.Count > 0)
            {
                // The first item is always the inserted all entry, so the dialog opens on the all
                // category.
                SelectProductType = BindProductTypeList[0];
                SelectedProductTypeCommandExcute();
            }
        }

        #region 初始化页面大小
        /// <summary>
        /// 初始化商品类型页面大小
        /// </summary>
        public void InitProductTypePageSize()
        {
            //获得当前窗口宽度
            double windowWidth = 800;
            //获得一行可以显示ItemControl个数
            int oneRowCount = (int)(windowWidth / 120);
            //计算出Control的宽度
            double itemControlWidth = (windowWidth - oneRowCount * 4) / oneRowCount;
            // With the fixed width of 800, 800 / 120 gives 6 items per row, and each item is (800
            // - 6 * 4) / 6 ≈ 129.3 wide. The per-row count also becomes the first-level page size,
            // so one page fills exactly one row.
            ProductTypeItemWidth = itemControlWidth;
            _PrototypePageSize = oneRowCount;
        }

        /// <summary>
        /// 初始化学习商品的页面大小
        /// </summary>
        public void InitStudyProductPageSize()
        {

            // Products are laid out as 3 rows of 5 in an 800 by 379 area. Each item is (800 - 45 -
            // 10) / 5 = 149 wide and (379 - 27 - 20) / 3 ≈ 110.7 high, so a page holds 15
            // products.
            int row = 3;
            int line = 5;
            double windowWidth = 800;

            double windowHeight = 379;

            ProductListItemWidth = (windowWidth - line * 9 - 10) / line;
            ProductListItemHeight = (windowHeight - row * 9 - 20) / row;

            // Taking a further 50 off the height gives (379 - 50 - 27 - 20) / 3 = 94.
            _ProductNoMoreHeight = (windowHeight - 50 - row * 9 - 20) / row;

            _ProductPageSize = row * line;
        }
        #endregion

        #region 初始化商品类型绑定信息
        /// <summary>
        /// 获得所有商品类型
        /// </summary>
        private void GetProductTypeList()
        {
            ProductTypeList = productBusiness.GetLevel1TypeList();
            // The all entry gets id 0 and goes in at index 0, so it always lands first on page 1.
            t_bi_typeDto allTypeDto = new t_bi_typeDto();
            allTypeDto.id = 0;
            allTypeDto.name = "全部";
            ProductTypeList.Insert(0, allTypeDto);
            _ProductTypeTotal = ProductTypeList.Count;
            // The page count rounds up. For example, 14 entries at 6 per page give 14 / 6 = 2,
            // plus 1 for the remainder of 2, so 3 pages.
            _MaxGetProductTypeIndex = (_ProductTypeTotal / _PrototypePageSize) + (_ProductTypeTotal % _PrototypePageSize > 0 ? 1 : 0);
            GetBindProdutTypeList(1);

        }
        /// <summary>
        /// 获得绑定商品类型
        /// </summary>
        /// <param name="pageIndex"></param>
        private void GetBindProdutTypeList(int pageIndex)
        {
            // The current selection is remembered before the page is replaced, so that if it is on
            // the new page the matching object from that page can be selected again by typeid.
            if (SelectProductType != null)
            {
                _PrototypeOld = SelectProductType;
            }
            //绑定所有商品类型
            BindProductTypeList = ProductTypeList.Skip((pageIndex - 1) * _PrototypePageSize).Take(_PrototypePageSize).ToObservableCollection();
            // Pages are 1-based: page 2 at size 6 skips 6 entries and takes up to 6. The stored
            // index is what the page-up and page-down commands step from.
            _PrototypePageIndex = pageIndex;
            //自动选中原来的商品
            if (_PrototypeOld != null)
            {
                // Selection is restored only when the remembered category is on this page.
                // Otherwise SelectProductType keeps its previous object, even though that object
                // is no longer shown.
                var productTypeDtoList = BindProductTypeList.FirstOrDefault(a => a.typeid == _PrototypeOld.typeid);
                if (productTypeDtoList != null)
                {
                    SelectProductType = productTypeDtoList;
                }
            }
        }

        #endregion

        #region 商品类型
        /// <summary>
        /// 商品类型 下一页
        /// </summary>
        private void ProductTypePageDownCommandCommandExcute()
        {
            // Runs on a worker task. The check allows a step forward only from a positive index
            // below the rounded-up page count, so paging past the last page does nothing.
            Task.Run(() =>
            {
                if (_PrototypePageIndex > 0 && _PrototypePageIndex < _MaxGetProductTypeIndex)
                {
                    int pageIndex = _PrototypePageIndex + 1;
                    GetBindProdutTypeList(pageIndex);
                }
            });
        }

        /// <summary>
        /// 商品类型 上一页
        /// </summary>
        private void ProductTypePageUpCommandCommandExcute()
        {
            // Stops at page 1, so paging up from the first page does nothing.
            Task.Run(() =>
            {
                if (_PrototypePageIndex > 1)
                {
                    int pageIndex = _PrototypePageIndex - 1;
                    GetBindProdutTypeList(pageIndex);
                }
            });

        }

        /// <summary>
        /// 点击选中商品类型
        /// </summary>
        private void SelectedProductTypeCommandExcute()
        {
            // The sub-category selection and its memory are cleared first, so the product refresh
            // below queries the newly chosen first-level category rather than a stale
            // sub-category. _PrototypeOld then records the choice so it can be restored after
            // paging.
            SelectProductTypeLevel2 = null;
            _ProductTypeLevel2Old = null;
            GetProductTypeLevel2List(SelectProductType);
            RefreshProductList();
            _PrototypeOld = SelectProductType;
        }

        /// <summary>
        /// 根据选中的商品类型-获得下级商品类型
        /// </summary>
        /// <param name="t_Bi_TypeDto"></param>
        private void GetProductTypeLevel2List(t_bi_typeDto t_Bi_TypeDto)
        {
            // This runs on a worker task, so the method returns before the sub-categories arrive,
            // and the product refresh in the caller starts without waiting for them.
            Task.Run(() =>
            {
                // The lookup also runs for the all entry, whose dto was created with only id and
                // name set. The condition below additionally requires a non-blank typeid before
                // the sub-category row is shown.
                ProductTypeLevel2List = productBusiness.GetLevel2TypeList(t_Bi_TypeDto.typeid);
                //当选中的商品类型有下级类型时,选中的第一个自动在列表中显示
                if (ProductTypeLevel2List != null && ProductTypeLevel2List.Count > 0 && !string.IsNullOrWhiteSpace(t_Bi_TypeDto.typeid))
                {
                    ProductTypeLevel2Visibility = Visibility.Visible;
                    // The sub-category all entry also has id 0, which GetAllBindProductList treats
                    // as no sub-category filter. The page count rounds up as at level 1, with the
                    // page size left at 6.
                    ProductTypeLevel2List.Insert(0, new t_bi_typeDto() { id = 0, name = "全部" });
                    _ProductTypeLevel2Total = ProductTypeLevel2List.Count;
                    _MaxGetProductTypeLevel2Index = (_ProductTypeLevel2Total / _PrototypeLevel2PageSize) + (_ProductTypeLevel2Total % _PrototypeLevel2PageSize > 0 ? 1 : 0);
                    GetBindProdutTypeLevel2List(1);
                }
                else
                {
                    // With no sub-categories the row is hidden and both sub-category selection
                    // fields are cleared, so product queries use the first-level category alone.
                    ProductTypeLevel2Visibility = Visibility.Collapsed;
                    SelectProductTypeLevel2 = null;
                    _ProductTypeLevel2Old = null;
                }
            });
        }
        /// <summary>
        /// 获得绑定商品类型
        /// </summary>
        /// <param name="pageIndex"></param>
        private void GetBindProdutTypeLevel2List(int pageIndex)
        {
            // The current sub-category is remembered before the page is replaced, so it can be
            // reselected by typeid afterwards.
            if (SelectProductTypeLevel2 != null)
            {
                _ProductTypeLevel2Old = SelectProductTypeLevel2;
            }
            // The list is replaced on the UI thread because this method is reached from worker
            // tasks. On page 1 the first entry, the all entry, is selected. A remembered
            // sub-category found on the page then overrides that choice.
            Application.Current.Dispatcher.Invoke(() =>
            {
                //绑定所有商品类型
                BindProductTypeLevel2List = ProductTypeLevel2List.Skip((pageIndex - 1) * _PrototypeLevel2PageSize).Take(_PrototypeLevel2PageSize).ToObservableCollection();
                if (pageIndex == 1 && BindProductTypeLevel2List.Count > 0)
                {
                    SelectProductTypeLevel2 = BindProductTypeLevel2List[0];
                }
            });

            _PrototypeLevel2PageIndex = pageIndex;
            //自动选中原来的商品
            if (_ProductTypeLevel2Old != null)
            {
                var productTypeDtoList = BindProductTypeLevel2List.FirstOrDefault(a => a.typeid == _ProductTypeLevel2Old.typeid);
                if (productTypeDtoList != null)
                {
                    SelectProductTypeLevel2 = productTypeDtoList;
                }
            }

        }
        #endregion

        #region 商品类型2级
        /// <summary>
        /// 商品类型2级 下一页
        /// </summary>
        private void ProductTypeLevel2PageDownCommandExcute()
        {
            // Uses the same bound as first-level paging: it moves forward only while the index is
            // below the rounded-up sub-category page count.
            Task.Run(() =>
            {
                if (_PrototypeLevel2PageIndex > 0 && _PrototypeLevel2PageIndex < _MaxGetProductTypeLevel2Index)
                {
                    int pageIndex = _PrototypeLevel2PageIndex + 1;
                    GetBindProdutTypeLevel2List(pageIndex);

                }
            });
        }

        /// <summary>
        /// 商品类型2级 上一页
        /// </summary>
        private void ProductTypeLevel2PageUpCommandExcute()
        {
            // Stops at page 1.
            Task.Run(() =>
            {
                if (_PrototypeLevel2PageIndex > 1)
                {
                    int pageIndex = _PrototypeLevel2PageIndex - 1;
                    GetBindProdutTypeLevel2List(pageIndex);

                }
            });
        }

        /// <summary>
        /// 点击选中商品类型2级
        /// </summary>
        private void SelectedProductTypeLevel2CommandExcute()
        {
            // Products are fetched again from page 1 for the new sub-category, and then the choice
            // is remembered for reselection after paging.
            RefreshProductList();
            _ProductTypeLevel2Old = SelectProductTypeLevel2;
        }
        #endregion

        #region 商品
        /// <summary>
        /// 刷新商品列表
        /// </summary>
        public void RefreshProductList()
        {
            // Any category change restarts product paging at page 1, which is also the only page
            // on which the total and page count are refreshed.
            GetBindProductList(1);
        }

        /// <summary>
        /// 获得绑定商品列表
        /// </summary>
        /// <param name="pageIndex"></param>
        private void GetBindProductList(int pageIndex)
        {
            // The index is stored in a field because the worker task in GetAllBindProductList
            // reads it, together with the selections and InputCode, when it runs.
            _ProductPageIndex = pageIndex;
            GetAllBindProductList();
        }

        private void GetAllBindProductList()
        {
            Task.Run(() =>
            {
                // A sub-category with id above 0 narrows the query. The sub-category all entry (id
                // 0), or no sub-category selection, falls back to the first-level category.
                t_bi_typeDto typeDto = SelectProductType;
                if (SelectProductTypeLevel2 != null && SelectProductTypeLevel2.id > 0)
                {
                    typeDto = SelectProductTypeLevel2;
                }
                // The query passes the typed InputCode, the page size and index, a goods state of
                // 1 and a final argument of 1. A failed result or null ArrayData leaves the
                // current products as they are.
                int goodsstate = 1;
                BusinessResult businessResult = productBusiness.GetBindProductList(typeDto, InputCode, _ProductPageSize, _ProductPageIndex, goodsstate, 1);
                if (!businessResult.Success)
                {
                    return;
                }
                object[] arrays = businessResult.ArrayData;
                if (arrays == null)
                {
                    return;
                }
                // ArrayData holds the page count at index 0, the record count at index 1 and the
                // product list at index 2. The counts are read only for page 1, so later pages
                // keep the values from the first page of the same query.
                if (_ProductPageIndex == 1)
                {

                    //设置最大页码
                    _MaxProductPageIndex = 0;
                    if (arrays[0] != null)
                    {
                        _MaxProductPageIndex = Convert.ToInt32(arrays[0]);
                    }
                    //设置最大记录数量
                    _ProductTotal = 0;
                    if (arrays[1] != null)
                    {
                        _ProductTotal = Convert.ToInt32(arrays[1]);
                    }
                }
                List<t_bi_productDto> productDtoList = (List<t_bi_productDto>)arrays[2];
                // The list is cleared and replaced on the UI thread. When index 2 is null, the
                // bound list simply stays empty.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    BindProductList.Clear();
                    if (arrays[2] != null)
                    {
                        BindProductList = productDtoList.ToObservableCollection();
                    }
                });
                //如果已经选中相对应的商品,则自动选中对应的商品
                if (_OldProduct != null)
                {
                    // Reselects the remembered product, matched by productid, if it appears on the
                    // new page.
                    var productDtoFirstOrDefault = BindProductList.FirstOrDefault(a => a.productid == _OldProduct.productid);
                    if (productDtoFirstOrDefault != null)
                    {
                        SelectProduct = productDtoFirstOrDefault;
                    }
                }

                // Learning counts are fetched only after the page is in place, because that query
                // is built from BindProductList.
                GetProductAiFeatNum();
            });
        }

        /// <summary>
        /// 商品 上一页
        /// </summary>
        private void ProductPageUp()
        {
            // Product paging is reached only through the paging tiles handled in
            // AISelectedStudyProductCommandExcute.
            if (_ProductPageIndex > 1)
            {
                GetBindProductList(_ProductPageIndex - 1);
            }
        }

        /// <summary>
        /// 商品 下一页
        /// </summary>
        private void ProductPageDown()
        {
            if (_ProductPageIndex > 0 && _ProductPageIndex < _ProductTotal)
            {
                GetBindProductList(_ProductPageIndex + 1);
            }
        }

        /// <summary>
        /// 获取学习次数
        /// </summary>
        private void GetProductAiFeatNum()
        {
            Task.Run(() =>
            {
                // Sends the current page to QueryPluFeat and copies each returned AIFeatNum onto
                // the bound product with the same productid. Products missing from the reply keep
                // their value, and a failed call or null data changes nothing.
                List<t_bi_productDto> productList = Application.Current.Dispatcher.Invoke(() => BindProductList.ToList());
                BusinessResult webApi = AIFoodBusiness.QueryPluFeat(productList);
                if (!webApi.Success)
                {
                    return;
                }
                List<t_bi_productDto> t_Bi_Products = (List<t_bi_productDto>)webApi.Data;
                foreach (t_bi_productDto item in productList)
                {
                    t_bi_productDto itemProduct = t_Bi_Products?.FirstOrDefault(a => a.productid == item.productid);
                    if (itemProduct != null)
                    {
                        // Each update is dispatched to the UI thread because the item is bound to
                        // the view.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            item.AIFeatNum = itemProduct.AIFeatNum;
                        });
                    }
                }

            });
        }
        #endregion

        /// <summary>
        /// 显示学习键盘
        /// </summary>
        private void ShowKeyboardCommandExcute()
        {
            // Toggles, so the same command both opens and closes the popup.
            ShowAIStudyKbPopup = !ShowAIStudyKbPopup;
        }

        #region command
        /// <summary>
        /// 取消
        /// </summary>
        private void CancelCommandExcute()
        {
            BaseClose();
        }

        /// <summary>
        /// ok
        /// </summary>
        private void OkCommandExcute()
        {
            // Two checks come before learning: a product must be chosen, and its productid must
            // differ from the sale line's current product. Either failure shows a message and
            // keeps the dialog open.
            if (SelectProduct == null || SelectProduct.productid == Constants.UpPageFlag || SelectProduct.productid == Constants.DownPageFlag)
            {
                CMessageBox.Show("请选择商品", 3, "");
                return;
            }
            if (SelectProduct.productid.Equals(OldFoodDto.productid))
            {
                CMessageBox.Show("修正商品与原商品相同", 3, "");
                return;
            }
            // The correction carries the original recognition's AiMatchID and AiTargetID, together
            // with the chosen product, its barcode and its name.
            NewFood = new AIFoods()
            {
                AiMatchID = OldFoodDto.AiMatchID,
                TargetID = OldFoodDto.AiTargetID,
                productDto = SelectProduct,
                FoodsCode = SelectProduct.barcode,
                FoodsName = SelectProduct.name
            };
            // On failure the business layer's message is shown and the dialog stays open, so the
            // user can pick again or cancel. On success a confirmation is shown, the old and new
            // products with their ids are logged, and the dialog closes through BaseOKClose.
            BusinessResult studyResult = AIFoodBusiness.Study(NewFood);
            if (!studyResult.Success)
            {
                CMessageBox.Show(studyResult.Message, 3, "");
                return;
            }
            CMessageBox.ShowOK("学习成功", "", 1);
            Log4NetService.NotesToFile(string.Format("AI修正:原商品{0},MatchID:{1},TargetID:{2};修正为{3},MatchID:{4},TargetID:{5}", OldFoodDto.productname, OldFoodDto.AiMatchID, OldFoodDto.AiTargetID, SelectProduct.name, NewFood.AiMatchID, NewFood.TargetID));
            BaseOKClose();
        }

        /// <summary>
        /// 点击学习商品(翻页)
        /// </summary>
        private void AISelectedStudyProductCommandExcute()
        {
            // Paging tiles sit among the products as entries whose productid equals
            // Constants.UpPageFlag or Constants.DownPageFlag, and picking one pages the product
            // list. Picking a real product does nothing here beyond the SelectProduct already set
            // by the binding.
            if (SelectProduct.productid == Constants.UpPageFlag)
            {
                ProductPageUp();
                return;
            }
            if (SelectProduct.productid == Constants.DownPageFlag)
            {
                ProductPageDown();
                return;
            }
        }
        #endregion
    }


}
