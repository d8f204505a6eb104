/*
 * Builds the reservation order screen. A two-level category strip and a paged product grid turn
 * clicks into lines in LeaveProductList, which the user edits before SaveLeave validates them,
 * sends them and optionally prints a ticket. The constructor sets page sizes from screen metrics,
 * loads the level-1 types, selects the first one to trigger the level-2 and product loads, fills
 * the employee list and asks for a bill number. Category and product loading run on thread-pool
 * tasks and pass collection updates to the WPF dispatcher. SaveLeaveInfoParameter holds the header
 * fields shared by member search, validation and save, and is replaced after a successful save.
 */
using DravaTro.View.PosManage;
using DravaTro.ViewModel.PosManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.Leave;
using Models.PrintModels;
using SeviceLayer;
using StyleCommon;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using BaseHelper = DravaTro.ViewModelHelper.BaseHelper;

namespace DravaTro.ViewModel.LeaveManage
{
    /// <summary>
    /// Keeps three separate pagers (level-1 types, level-2 types and products), each as a 1-based
    /// index plus a total page count. The back action given to the constructor is invoked by
    /// GetBackCommand and again after a successful save.
    /// </summary>
    public class LeaveAddViewModel : BaseViewModel
    {
        /// <summary>
        /// Read only by InitProductPageSize. The constructor calls that before any caller can
        /// assign this field, so a value of 1 takes effect only if InitProductPageSize is called
        /// again afterwards.
        /// </summary>
        public int FastFoodFlag = 0;
        /// <summary>
        /// Both counts include the inserted all-categories entry and are set once, in
        /// InitProductTypeList.
        /// </summary>
        int totalTypeCount = 0;
        int totalPageCount = 0;

        int pageTypeIndex = 1;
        /// <summary>
        /// This is only a starting value. InitProductTypePageSize overwrites it from the window
        /// width, and the level-2 list is paged with this same size.
        /// </summary>
        int pageProTypeSize = 6;

        #region 商品分类
        /// <summary>
        /// 搜索框
        /// </summary>
        string inputCode = "";
        /// <summary>
        /// Sent as the search text with every product query. Setting it does not reload the
        /// products, so the next refresh or page change picks it up.
        /// </summary>
        public string InputCode
        {
            get { return inputCode; }
            set { inputCode = value; RaisePropertyChanged(() => InputCode); }
        }
        /// <summary>
        /// 商品分类
        /// </summary>
        ComBusinessLayer.IBaseBusiness.IProductBusiness ProductBusiness = new ComBusinessLayer.BaseBusiness.ProductBusiness();
        /// <summary>
        /// 商品类型列表
        /// </summary>
        public List<t_bi_typeDto> ProductTypeList = new List<t_bi_typeDto>();

        /// <summary>
        /// Holds the visible page of ProductTypeList. Each page change assigns a new collection
        /// instead of editing this one in place.
        /// </summary>
        ObservableCollection<t_bi_typeDto> bindProductTypeList = new ObservableCollection<t_bi_typeDto>();
        public ObservableCollection<t_bi_typeDto> BindProductTypeList
        {
            get { return bindProductTypeList; }
            set { bindProductTypeList = value; RaisePropertyChanged(() => BindProductTypeList); }
        }
        /// <summary>
        /// 用于刷新界面回到上次展示的分类
        /// </summary>
        t_bi_typeDto lastProductType = null;

        /// <summary>
        /// 下页（分类）
        /// </summary>
        public ICommand ProductTypePageDownCommand
        {
            get { return new RelayCommand(PageProductTypeDown); }
        }
        /// <summary>
        /// 上页（分类）
        /// </summary>
        public ICommand ProductTypePageUpCommand
        {
            get
            {
                return new RelayCommand(PageProductTypeUp);
            }
        }

        t_bi_typeDto selectProductType = null;
        /// <summary>
        /// SelectedProductTypeCommand takes no parameter and acts on this property, so the property
        /// must already hold the clicked type when the command fires.
        /// </summary>
        public t_bi_typeDto SelectProductType
        {
            get { return selectProductType; }
            set { selectProductType = value; RaisePropertyChanged(() => SelectProductType); }
        }

        /// <summary>
        /// 商品分类宽度（用于商品分类按钮间隔）
        /// </summary>
        double productTypeItemWidth;
        /// <summary>
        /// Computed in InitProductTypePageSize so that a whole page of type buttons fills the
        /// available width.
        /// </summary>
        public double ProductTypeItemWidth
        {
            get { return productTypeItemWidth; }
            set { productTypeItemWidth = value; RaisePropertyChanged(() => ProductTypeItemWidth); }
        }

        public ICommand SelectedProductTypeCommand
        {
            get
            {
                return new RelayCommand(ProductTypeCommand);
            }
        }

        Visibility productTypeLevel2Visibility = Visibility.Collapsed;
        public Visibility ProductTypeLevel2Visibility
        {
            get { return productTypeLevel2Visibility; }
            set { productTypeLevel2Visibility = value; RaisePropertyChanged(() => ProductTypeLevel2Visibility); }
        }

        /// <summary>
        /// Replaced on every level-1 click by the service result. When that result has entries, an
        /// all-categories entry is added at the front.
        /// </summary>
        public List<t_bi_typeDto> ProductTypeLevel2List = new List<t_bi_typeDto>();

        ObservableCollection<t_bi_typeDto> bindProductTypeLevel2List = new ObservableCollection<t_bi_typeDto>();
        public ObservableCollection<t_bi_typeDto> BindProductTypeLevel2List
        {
            get { return bindProductTypeLevel2List; }
            set { bindProductTypeLevel2List = value; RaisePropertyChanged(() => BindProductTypeLevel2List); }
        }
        /// <summary>
        /// 用于刷新界面回到上次展示的分类
        /// </summary>
        t_bi_typeDto lastProductTypeLevel2 = null;

        int totalTypeLevel2Count = 0;
        int totalTypeLevel2PageCount = 0;
        /// <summary>
        /// Level-2 pages are cut with pageProTypeSize, so both category strips show the same number
        /// of buttons per page.
        /// </summary>
        int pageTypeLevel2Index = 1;
        int pageProTypeLevel2Size = 6;

        t_bi_typeDto selectProductTypeLevel2 = null;
        public t_bi_typeDto SelectProductTypeLevel2
        {
            get { return selectProductTypeLevel2; }
            set { selectProductTypeLevel2 = value; RaisePropertyChanged(() => SelectProductTypeLevel2); }
        }
        #endregion

        #region 商品
        /// <summary>
        /// Set from the result of page 1 only, and kept unchanged while later pages load.
        /// </summary>
        int productTotalCount;//总数量
        int productPageCount;//总页数
        /// <summary>
        /// 当前页数
        /// </summary>
        int productPageIndex = 1;
        /// <summary>
        /// 显示行数
        /// </summary>
        int productPageSize = 16;

        /// <summary>
        /// Tile heights set in InitProductPageSize. Without both configured grid values, both keep
        /// the current tile height. The first is the full height, used while the level-2 strip is hidden. The
        /// second, when configured, subtracts 50 before dividing by rows, for use while the strip is shown.
        /// </summary>
        double productListItemHeightOld;
        double productListItemHeightCopy;

        ObservableCollection<t_bi_productDto> bindProductList = new ObservableCollection<t_bi_productDto>();
        public ObservableCollection<t_bi_productDto> BindProductList
        {
            get { return bindProductList; }
            set { bindProductList = value; RaisePropertyChanged(() => BindProductList); }
        }

        public ICommand ProductPageUpCommand
        {
            get
            {
                return new RelayCommand(ProductPageUp);
            }
        }

        public ICommand ProductPageDownCommand
        {
            get
            {
                return new RelayCommand(ProductPageDown);
            }
        }

        t_bi_productDto selectProduct = null;
        public t_bi_productDto SelectProduct
        {
            get { return selectProduct; }
            set { selectProduct = value; RaisePropertyChanged(() => SelectProduct); }
        }
        public ICommand SelectedProductCommand
        {
            get
            {
                return new RelayCommand(SelectProductCommand);
            }
        }
        /// <summary>
        /// 返回
        /// </summary>
        Action backAction = null;

        /// <summary>
        /// The order lines being built. Every product click appends new lines and never merges them
        /// with existing ones. SaveLeave turns these lines into leave.prolist.
        /// </summary>
        ObservableCollection<LeaveAddProductDto> leaveProductList = new ObservableCollection<LeaveAddProductDto>();
        public ObservableCollection<LeaveAddProductDto> LeaveProductList
        {
            get { return leaveProductList; }
            set { leaveProductList = value; RaisePropertyChanged(() => LeaveProductList); }
        }
        #endregion

        #region 保存
        bool leavePrintFlag = false;
        /// <summary>
        /// When true, a successful save also prints a ticket for the saved order.
        /// </summary>
        public bool LeavePrintFlag
        {
            get { return leavePrintFlag; }
            set { leavePrintFlag = value; RaisePropertyChanged(() => LeavePrintFlag); }
        }
        ComBusinessLayer.IWebApiBusiness.ILeaveBusiness LeaveBusiness = new ComBusinessLayer.WebApiBusiness.LeaveBusiness();
        /// <summary>
        /// The constructor writes saleid and billno into leave right after this field is created,
        /// so a new SaveLeaveParameter must come with a non-null leave.
        /// </summary>
        SaveLeaveParameter saveLeaveInfoParameter = new SaveLeaveParameter();
        public SaveLeaveParameter SaveLeaveInfoParameter
        {
            get { return saveLeaveInfoParameter; }
            set { saveLeaveInfoParameter = value; RaisePropertyChanged(); }
        }
        IPrnModelBusiness PrnModelBusiness = new PrnModelBusiness();
        #endregion

        IUserBusiness UserBusiness = new UserBusiness();
        ObservableCollection<sys_user> userList = new ObservableCollection<sys_user>();
        public ObservableCollection<sys_user> UserList
        {
            get { return userList; }
            set { userList = value; RaisePropertyChanged(() => UserList); }
        }

        sys_user selectUser;
        public sys_user SelectUser
        {
            get { return selectUser; }
            set { selectUser = value; RaisePropertyChanged(() => SelectUser); }
        }

        Visibility productWarehousingVisibilitity;
        public Visibility ProductWarehousingVisibilitity
        {
            get { return productWarehousingVisibilitity; }
            set { productWarehousingVisibilitity = value; RaisePropertyChanged(() => ProductWarehousingVisibilitity); }
        }


        /// <summary>
        /// The order of calls matters. InitProductTypeList divides by pageProTypeSize. The product
        /// query and the level-2 tile heights use values set by InitProductPageSize. So both size
        /// methods must run before anything is loaded.
        /// </summary>
        public LeaveAddViewModel(Action action)
        {
            backAction = action;

            InitProductTypePageSize();
            InitProductPageSize();

            InitProductTypeList();//初始化商品分类

            if (BindProductTypeList.Count > 0)
            {
                // Page 1 starts with the all-categories entry, so that entry becomes the first
                // selection. The click handler then runs as if the user had pressed it.
                SelectProductType = BindProductTypeList[0];

                ProductTypeCommand();
            }

            #region 员工
            UserList = BaseHelper.ToObservableCollection(UserBusiness.QueryUserList());
            if (UserList != null && UserList.Count > 0)
            {
                // The first user becomes the default employee through saleid. SelectUser is not
                // set here; salename is filled at save time from whatever SelectUser holds then.
                SaveLeaveInfoParameter.leave.saleid = UserList.FirstOrDefault().userid;//员工
            }
            #endregion

            // If this query fails, billno stays unset, and IfPass will block saving until a bill
            // number is entered.
            LeaveBillNoQuery();//单据编号

            // The warehousing option is shown only when the system parameter LeaveProStockFlag is
            // 0.
            ProductWarehousingVisibilitity = CommBusiness.mSystemParam.LeaveProStockFlag == "0" ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// 返回
        /// </summary>
        public ICommand GetBackCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    backAction();
                });
            }
        }

        #region 商品分类
        /// <summary>
        /// 初始化商品分类每页数量
        /// </summary>
        public void InitProductTypePageSize()
        {
            // Example: with MainWidth 1366, the fixed deductions total 698, which leaves 668. Then
            // 668 / 120 gives 5 buttons per page, each (668 - 5*4) / 5 = 129.6 wide. The 4 per
            // button leaves room for the gaps between them.
            double width = CommViewModel.MainWidth - 60 - 426 - 102 - 50 - 50 - 10; ;
            int itemCount = (int)(width / 120);

            ProductTypeItemWidth = (width - itemCount * 4) / itemCount;
            pageProTypeSize = itemCount;
        }
        /// <summary>
        /// 商品分类界面分类
        /// </summary>
        private void InitProductTypeList()
        {
            // Level-1 types come from ProductBusiness. A synthetic entry with id 0 is placed first
            // so the user can choose every category.
            ProductTypeList = ProductBusiness.GetLevel1TypeList();
            t_bi_typeDto allType = new t_bi_typeDto()
            {
                id = 0,
                name = "\t全部分类"
            };
            ProductTypeList.Insert(0, allType);

            totalTypeCount = ProductTypeList.Count;
            // This is a ceiling division. For example, 13 types with a page size of 6 give 13 / 6
            // = 2, plus 1 for the remainder, so 3 pages.
            totalPageCount = (totalTypeCount / pageProTypeSize) + (totalTypeCount % pageProTypeSize > 0 ? 1 : 0);

            ShowProductTypePage(1);
        }

        /// <summary>
        /// Shows one page of level-1 types and keeps the current selection across the page change.
        /// The selection is first recorded in lastProductType and then matched by typeid on the new
        /// page. If no entry on the new page matches, SelectProductType keeps pointing at the type
        /// from the earlier page.
        /// </summary>
        private void ShowProductTypePage(int pageIndex)
        {
            // 记录目前位置
            if (SelectProductType != null)
            {
                lastProductType = SelectProductType;
            }

            // For page 2 with a size of 6, this skips 6 and takes 6, so types 7 to 12 are shown.
            // The last page may hold fewer.
            BindProductTypeList = BaseHelper.ToObservableCollection(ProductTypeList.Skip((pageIndex - 1) * pageProTypeSize).Take(pageProTypeSize));
            pageTypeIndex = pageIndex;

            // 重新赋值（跳转后）
            if (lastProductType != null)
            {
                t_bi_typeDto type = BindProductTypeList.FirstOrDefault(a => a.typeid == lastProductType.typeid);
                if (type != null)
                {
                    SelectProductType = type;
                }
            }
        }
        /// <summary>
        /// 向下翻页
        /// </summary>
        private void PageProductTypeDown()
        {
            // Runs on a thread-pool task. The bounds check stops at totalPageCount, and the guard
            // against 0 keeps an uninitialised index from advancing.
            var task = Task.Run(() =>
            {
                if (pageTypeIndex > 0 && pageTypeIndex < totalPageCount)
                {
                    int index = pageTypeIndex + 1;
                    ShowProductTypePage(index);
                }
            });
        }
        /// <summary>
        /// 向上翻页
        /// </summary>
        private void PageProductTypeUp()
        {
            var task = Task.Run(() =>
            {
                // Stops at page 1 and does not wrap around to the last page.
                if (pageTypeIndex > 1)
                {
                    int index = pageTypeIndex - 1;
                    ShowProductTypePage(index);
                }
            });
        }

        /// <summary>
        /// 商品分类单击事件
        /// </summary>
        private void ProductTypeCommand()
        {
            // Both calls start background work, and neither waits for the other. The level-2
            // selection is cleared first, so the product query uses the new level-1 type.
            SelectProductTypeLevel2 = null;
            LoadProductTypeLevel2(SelectProductType);
            RefreshProductList();
            lastProductType = SelectProductType;
        }

        private void LoadProductTypeLevel2(t_bi_typeDto productType)
        {
            var task = Task.Run(() =>
            {
                // The service is asked for level-2 types even when typeid is blank. A blank typeid
                // still collapses the strip through the check below.
                ProductTypeLevel2List = ProductBusiness.GetLevel2TypeList(productType.typeid);

                if (ProductTypeLevel2List == null || ProductTypeLevel2List.Count <= 0 || string.IsNullOrWhiteSpace(productType.typeid))
                {
                    ProductTypeLevel2Visibility = Visibility.Collapsed;
                    SelectProductTypeLevel2 = null;
                    lastProductTypeLevel2 = null;
                    // With no level-2 strip, the product tiles return to the full height saved by
                    // InitProductPageSize, and any level-2 selection is cleared. This lets
                    // LoadProductList fall back to the level-1 type.
                    XamlBindingHelper.ProductListItemHeight = productListItemHeightOld;
                    return;
                }

                ProductTypeLevel2Visibility = Visibility.Visible;
                XamlBindingHelper.ProductListItemHeight = productListItemHeightCopy;
                // The leading entry has id 0, so selecting it makes LoadProductList use the
                // level-1 type instead.
                ProductTypeLevel2List.Insert(0, new t_bi_typeDto() { id = 0, name = "\t全部分类" });

                totalTypeLevel2Count = ProductTypeLevel2List.Count;
                // Uses the same ceiling division as the level-1 page count, with the same page
                // size.
                totalTypeLevel2PageCount = (totalTypeLevel2Count / pageProTypeSize) + (totalTypeLevel2Count % pageProTypeSize > 0 ? 1 : 0);
                ShowProductTypeLevel2Page(1);
            });
        }

        /// <summary>
        /// Works like ShowProductTypePage, except that it is called from background tasks. For that
        /// reason the bound collection is replaced through the dispatcher.
        /// </summary>
        private void ShowProductTypeLevel2Page(int pageIndex)
        {
            if (SelectProductTypeLevel2 != null)
            {
                // 记录目前位置
                lastProductTypeLevel2 = SelectProductTypeLevel2;
            }

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                BindProductTypeLevel2List = BaseHelper.ToObservableCollection(ProductTypeLevel2List.Skip((pageIndex - 1) * pageProTypeSize).Take(pageProTypeSize));

                // On the first page the leading all-categories entry is selected by default. A
                // remembered entry found on the page then overrides it below.
                if (pageIndex == 1 && BindProductTypeLevel2List.Count > 0)
                {
                    SelectProductTypeLevel2 = BindProductTypeLevel2List[0];
                }
            }));

            pageTypeLevel2Index = pageIndex;

            // 重新赋值（跳转后）
            if (lastProductTypeLevel2 != null)
            {
                // The match is by typeid. A selection remembered under a different level-1 type
                // usually has no match, so the default selection stays.
                t_bi_typeDto type = BindProductTypeLevel2List.FirstOrDefault(a => a.typeid == lastProductTypeLevel2.typeid);
                if (type != null)
                {
                    SelectProductTypeLevel2 = type;
                }
            }
        }
        private void PageProductTypeLevel2Down()
        {
            var task = Task.Run(() =>
            {
                // Uses the same bounds rule as the level-1 pager, against
                // totalTypeLevel2PageCount.
                if (pageTypeLevel2Index > 0 && pageTypeLevel2Index < totalTypeLevel2PageCount)
                {
                    int index = pageTypeLevel2Index + 1;
                    ShowProductTypeLevel2Page(index);
                }
            });
        }
        private void PageProductTypeLevel2Up()
        {
            var task = Task.Run(() =>
            {
                if (pageTypeLevel2Index > 1)
                {
                    int index = pageTypeLevel2Index - 1;
                    ShowProductTypeLevel2Page(index);
                }
            });
        }
        #endregion

        #region
        /// <summary>
        /// 商品分类二级菜单单击事件
        /// </summary>
        private void ProductTypeLevel2Command()
        {
            // Reloads products from page 1, using the newly selected level-2 type when its id is
            // above 0.
            RefreshProductList();

            //获取记录，下次进菜单定位到此
            lastProductTypeLevel2 = SelectProductTypeLevel2;
        }
        #endregion

        #region 商品
        /// <summary>
        /// Sets the product grid size and tile dimensions from the primary screen size and the
        /// configured grid values. productListClo is derived from height and productListLow from
        /// width. productPageSize is their product, so one query fills exactly one screen of tiles.
        /// </summary>
        public void InitProductPageSize()
        {
            int productListClo = 0;
            if (!string.IsNullOrWhiteSpace(CommBusiness.orderDishesParam.ProShowStyleClo))
            {
                // If the text does not parse, TryParse leaves 0, which sends the method into the
                // automatic sizing below.
                int.TryParse(CommBusiness.orderDishesParam.ProShowStyleClo, out productListClo);
            }
            int productListLow = 0;
            if (!string.IsNullOrWhiteSpace(CommBusiness.orderDishesParam.ProShowStyleCell))
            {
                int.TryParse(CommBusiness.orderDishesParam.ProShowStyleCell, out productListLow);
            }
            double width = SystemParameters.PrimaryScreenWidth;
            double height = SystemParameters.PrimaryScreenHeight;

            double widthCopy = width - 60 - 426 - 102;
            double heightCopy = height - 47 - 55 - 70;
            if (FastFoodFlag == 1)
            {
                heightCopy = heightCopy - 66;
            }
            // Automatic sizing example on a 1920x1080 screen: heightCopy is 908 and widthCopy is
            // 1332. That gives 908 / 145 = 6 and 1332 / 119 = 11, so a page size of 66. This
            // branch leaves the XamlBindingHelper dimensions untouched.
            if (productListLow == 0 || productListClo == 0)
            {
                productListClo = (int)(heightCopy / 145);
                productListLow = (int)(widthCopy / 119);
                productListItemHeightOld = XamlBindingHelper.ProductListItemHeight;
                productListItemHeightCopy = XamlBindingHelper.ProductListItemHeight;
            }
            else
            {
                // Example with 8 configured as productListLow and widthCopy 1332: (1332 - 8*9 -
                // 10) / 8 = 156.25 per tile. The 9 per tile is the spacing between tiles.
                XamlBindingHelper.ProductListItemWidth = (widthCopy - productListLow * 9 - 10) / productListLow;
                XamlBindingHelper.ProductListItemHeight = (heightCopy - productListClo * 9 - 20) / productListClo;

                productListItemHeightOld = XamlBindingHelper.ProductListItemHeight;
                productListItemHeightCopy = (heightCopy - 50 - productListClo * 9 - 20) / productListClo;
            }
            productPageSize = productListClo * productListLow;
        }

        /// <summary>
        /// 加载/刷新商品列表
        /// </summary>
        public void RefreshProductList()
        {
            // Always restarts at page 1, because the total and page counts are read from page 1's
            // result only.
            GoToProductPage(1);
        }
        private void GoToProductPage(int pageIndex)
        {
            // The index must be set before the query, because LoadProductList reads
            // productPageIndex from the background task.
            productPageIndex = pageIndex;
            QueryProductList();
        }
        private void QueryProductList()
        {
            var task = Task.Run(() =>
            {
                LoadProductList();
            });
        }
        private void LoadProductList()
        {
            // A level-2 selection with an id above 0 narrows the query. The all-categories entry
            // (id 0) or no selection falls back to the level-1 type.
            t_bi_typeDto productType = SelectProductType;
            if (SelectProductTypeLevel2 != null && SelectProductTypeLevel2.id > 0)
            {
                productType = SelectProductTypeLevel2;
            }

            BusinessResult result = ProductBusiness.GetBindProductList(productType, InputCode, productPageSize, productPageIndex, 0, 0);
            if (!result.Success)
            {
                // If the call fails or returns no data, the current product page and counts stay
                // as they were.
                return;
            }
            object[] arrayData = result.ArrayData;
            if (arrayData == null)
            {
                return;
            }

            // ArrayData holds the total count at index 0, the page count at index 1 and the page's
            // product list at index 2.
            if (productPageIndex == 1)
            {
                productTotalCount = 0;
                if (arrayData[0] != null)
                {
                    productTotalCount = Convert.ToInt32(arrayData[0]);
                }
                productPageCount = 0;
                if (arrayData[1] != null)
                {
                    productPageCount = Convert.ToInt32(arrayData[1]);
                }
            }

            // The dispatcher is needed because this code runs on a thread-pool task while the grid
            // is bound to this collection. A null list at index 2 leaves the grid empty.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                BindProductList.Clear();
                if (arrayData[2] != null)
                {
                    BindProductList = BaseHelper.ToObservableCollection((List<t_bi_productDto>)arrayData[2]);
                }
            }));

            // Restores the last clicked product if it is on the new page, so the highlight
            // survives paging.
            if (lastSelectProduct != null)
            {
                t_bi_productDto product = BindProductList.FirstOrDefault(a => a.productid == lastSelectProduct.productid);
                if (product != null)
                {
                    SelectProduct = product;
                }
            }
        }
        /// <summary>
        /// 向上翻页（不可循环）
        /// </summary>
        private void ProductPageUp()
        {
            if (productPageIndex > 1)
            {
                GoToProductPage(productPageIndex - 1);
            }
        }
        /// <summary>
        /// 向下翻页（不可循环）
        /// </summary>
        private void ProductPageDown()
        {
            // When productPageCount is 0 (no data or a failed first query), this never advances.
            if (productPageIndex > 0 && productPageIndex < productPageCount)
            {
                GoToProductPage(productPageIndex + 1);
            }
        }

        /// <summary>
        /// 商品单击事件
        /// </summary>
        private void SelectProductCommand()
        {
            // Remembered so that LoadProductList can select this product again after a reload or
            // page change.
            lastSelectProduct = SelectProduct;

            ProductCommand(SelectProduct);
        }

        t_bi_productDto lastSelectProduct;
        /// <summary>
        /// 商品单击事件
        /// </summary>
        public void ProductCommand(t_bi_productDto productDto)
        {
            // Turns one product click into order lines. A multi-spec product opens a spec dialog
            // and adds one line. A combo either opens a selection dialog or loads its fixed
            // components, and adds one line per component, without a line for the combo itself.
            // Any other product adds a single line with quantity 1.
            string specId = "";
            string specName = "";
            if (productDto.specflag == 1)//多规格
            {
                SelectUnitView unitView = new SelectUnitView(new t_sale_detail_tmpDto()
                {
                    productid = productDto.productid
                });
                var result = unitView.ShowDialog(OwnerWindow);
                // Only an explicit false from the dialog cancels, in which case no line is added.
                if (result == false)
                {
                    return;
                }
                SelectUnitViewModel unitViewModel = (SelectUnitViewModel)unitView.DataContext;
                if (unitViewModel.SelectProductSpec != null)
                {
                    specId = unitViewModel.SelectProductSpec.specid;
                    // The spec name is stored with its parentheses and appended to the product
                    // name. For example, "Tea" with spec "Large" becomes "Tea(Large)".
                    specName = "(" + unitViewModel.SelectProductSpec.specname + ")";
                }

                LeaveProductList.Add(new LeaveAddProductDto
                {
                    productid = productDto.productid,
                    displayQty = "1",
                    productname = productDto.name + specName,
                    typename = productDto.typename,
                    unit = productDto.unit,

                    specid = specId,
                    specname = specName,
                    DirectsaleflagIsEnable = productDto.directsaleflag == 1 ? true : false
                });
            }
            else if (productDto.combflag == 1)
            {
                // A combtype of 0 means the user picks components in PosCombSelectView. Any other
                // value takes the preset list from GetAutoCombDetailList.
                if (productDto.combtype == 0)
                {
                    PosCombSelectView combView = new PosCombSelectView(new t_sale_detail_tmpDto()
                    {
                        productid = productDto.productid,
                        productname = productDto.name,
                        rrprice = productDto.sellprice
                    }, null);
                    var result = combView.ShowDialog(OwnerWindow);
                    if (result == false)
                    {
                        return;
                    }
                    PosCombSelectViewModel combViewModel = (PosCombSelectViewModel)combView.DataContext;
                    AddCombProducts(combViewModel.ReturnCombDetailList, productDto);
                }
                else
                {
                    List<t_bi_comb_setDto> combList = ProductBusiness.GetAutoCombDetailList(productDto.productid);
                    // An empty or null preset list adds nothing, and gives no message.
                    if (combList != null && combList.Count > 0)
                    {
                        AddCombProducts(combList, productDto);
                    }
                }
            }
            else
            {
                LeaveProductList.Add(new LeaveAddProductDto
                {
                    productid = productDto.productid,
                    displayQty = "1",
                    productname = productDto.name + specName,
                    typename = productDto.typename,
                    unit = productDto.unit,

                    specid = specId,
                    specname = specName,
                    DirectsaleflagIsEnable = productDto.directsaleflag == 1 ? true : false
                });
            }
        }

        /// <summary>
        /// Each combo component becomes its own line with the component's selectqty as quantity and
        /// its size as unit. The direct-sale flag comes from the parent combo, and typename and
        /// spec are left unset.
        /// </summary>
        private void AddCombProducts(List<t_bi_comb_setDto> combList, t_bi_productDto productDto)
        {
            foreach (var p in combList)
            {
                LeaveProductList.Add(new LeaveAddProductDto
                {
                    productid = p.productid,
                    displayQty = p.selectqty.ToString(),
                    productname = p.productname,
                    unit = p.size,

                    DirectsaleflagIsEnable = productDto.directsaleflag == 1 ? true : false
                });
            }
        }

        /// <summary>
        /// 数量加
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                // The command parameter is the order line whose quantity changes.
                return new RelayCommand<LeaveAddProductDto>(AddQty);
            }
        }
        /// <summary>
        /// 数量减
        /// </summary>
        public ICommand SubtractCommand
        {
            get
            {
                return new RelayCommand<LeaveAddProductDto>(SubtractQty);
            }
        }

        /// <summary>
        /// 数量减
        /// </summary>
        private void SubtractQty(LeaveAddProductDto leaveProduct)
        {
            // Text that does not parse counts as 0, and the quantity never goes below 0. "3"
            // becomes "2", while "0" and unparsable text both stay unchanged.
            decimal qty = 0;
            decimal.TryParse(leaveProduct.displayQty, out qty);
            if (qty - 1 >= 0)
            {
                leaveProduct.displayQty = (qty - 1).ToString();
            }
        }
        /// <summary>
        /// 数量加
        /// </summary>
        private void AddQty(LeaveAddProductDto leaveProduct)
        {
            // Text that does not parse counts as 0, so "abc" becomes "1". Decimal values keep
            // their fraction, so "2.5" becomes "3.5".
            decimal qty = 0;
            decimal.TryParse(leaveProduct.displayQty, out qty);
            leaveProduct.displayQty = (qty + 1).ToString();
        }

        #endregion

        #region 保存
        /// <summary>
        /// 单据编号
        /// </summary>
        private void LeaveBillNoQuery()
        {
            // Asks the leave service for the next bill number. It is called once, from the
            // constructor.
            BusinessResult result = LeaveBusiness.GetLeaveBillNo();
            if (result.Success)
            {
                SaveLeaveInfoParameter.leave.billno = result.Data as string;
            }
        }

        /// <summary>
        /// 重置（清空）
        /// </summary>
        public ICommand ClearCommand
        {
            get
            {
                return new RelayCommand(ClearProducts);
            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return new RelayCommand<LeaveAddProductDto>(DeleteProduct);
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return new RelayCommand(SaveLeave);
            }
        }
        /// <summary>
        /// 会员查询
        /// </summary>
        public ICommand MemberSearchCommand
        {
            get
            {
                return new RelayCommand(SearchMember);
            }
        }

        /// <summary>
        /// 重置（清空）
        /// </summary>
        private void ClearProducts()
        {
            // Removes only the lines. The member, bill number and other header fields in
            // SaveLeaveInfoParameter are kept.
            LeaveProductList.Clear();
        }
        /// <summary>
        /// 删除
        /// </summary>
        private void DeleteProduct(LeaveAddProductDto leaveProduct)
        {
            if (leaveProduct == null)
            {
                return;
            }
            // Removal is by reference, so only the clicked line goes, even if other lines share
            // its product.
            LeaveProductList.Remove(leaveProduct);
        }
        /// <summary>
        /// 保存
        /// </summary>
        private void SaveLeave()
        {
            // Validation runs first. Any failure shows its message and stops before the line list
            // is built or anything is sent.
            if (!IfPass(SaveLeaveInfoParameter))
            {
                return;
            }
            // Lines with qty 0 or below are dropped. Only the product,
            // quantity, spec and rkflag of each line reach the service.
            SaveLeaveInfoParameter.leave.prolist = LeaveProductList.Where(j => j.qty > 0).Select(i => new LeaveProductDto()
            {
                productid = i.productid,
                qty = i.qty,
                specid = i.specid,
                rkflag = i.rkflag
            }).ToList();

            if (SelectUser != null)
            {
                SaveLeaveInfoParameter.leave.salename = SelectUser.name;
            }


            // The service reply decides everything that follows. On success, Data is expected to
            // hold the saved lines as a List<LeaveProductDto>.
            BusinessResult result = LeaveBusiness.SaveLeave(SaveLeaveInfoParameter);
            if (result.Success)
            {
                #region 保存成功后打印
                if (LeavePrintFlag == true)
                {
                    // Copies orderqty back by productid. When several lines share a product, only
                    // the first of them receives the value.
                    foreach (var i in result.Data as List<LeaveProductDto>)
                    {
                        var p = SaveLeaveInfoParameter.leave.prolist.FirstOrDefault(m => m.productid == i.productid);
                        if (p != null)
                        {
                            p.orderqty = i.orderqty;
                        }
                    }
                    var detailInfo = new LeaveDetailInfoDto() { memo = SaveLeaveInfoParameter.leave.remark };
                    object[] printData = new object[] { SaveLeaveInfoParameter, detailInfo };
                    // The print data holds the save parameter first and the detail carrying the
                    // remark second.
                    var printResult = PrnModelBusiness.PrintAllTicketInfo(null, 12, null, null, printData, 0);
                    // A failed print is only logged, and the save still counts as successful.
                    if (!printResult.Success)
                    {
                        Log4NetService.NotesToFile("打印失败:" + printResult.Message);
                    }
                }
                #endregion

                // The parameter is replaced before leaving the screen, so the saved header cannot
                // be reused by accident.
                SaveLeaveInfoParameter = new SaveLeaveParameter();
                CMessageBox.Show("保存成功", 3);
                backAction();
            }
            else
            {
                // On failure the service message is shown, and all entered data stays in place for
                // another attempt.
                CMessageBox.Show(result.Message, 3);
            }
        }
        /// <summary>
        /// 检查
        /// </summary>
        /// <param name="saveLeaveParameter"></param>
        /// <returns></returns>
        private bool IfPass(SaveLeaveParameter saveLeaveParameter)
        {
            // Checks run in a fixed order, and only the first failure is reported: mobile, name,
            // bill number, non-empty lines, a positive quantity, then the validity date.
            if (string.IsNullOrWhiteSpace(saveLeaveParameter.leave.mobile))
            {
                CMessageBox.Show("请输入意向会员手机号！", 3);
                return false;
            }
            if (string.IsNullOrWhiteSpace(saveLeaveParameter.leave.name))
            {
                CMessageBox.Show("请输入意向会员姓名！", 3);
                return false;
            }
            if (string.IsNullOrWhiteSpace(saveLeaveParameter.leave.billno))
            {
                CMessageBox.Show("请输入订单编号！", 3);
                return false;
            }
            if (LeaveProductList == null || LeaveProductList.Count == 0)
            {
                CMessageBox.Show("请选择商品！", 3);
                return false;
            }
            // Passes as long as at least one line has a qty above 0.
            if (LeaveProductList.All(i => i.qty <= 0))
            {
                CMessageBox.Show("预定总价不能为0", 3);
                return false;
            }
            DateTime dat;
            // The date is checked only when it parses. An empty or unparsable validate passes. A
            // parsed time at or before now, such as one minute ago, is rejected.
            if (DateTime.TryParse(saveLeaveParameter.leave.validate, out dat) && dat <= DateTime.Now)
            {
                CMessageBox.Show("失效时间必须大于当前时间！", 3);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 会员查询
        /// </summary>
        private void SearchMember()
        {
            // A member lookup needs the mobile number typed into the header first.
            if (string.IsNullOrWhiteSpace(SaveLeaveInfoParameter.leave.mobile))
            {
                CMessageBox.Show("请输入会员手机号！", 3);
                return;
            }

            t_vip_infoDto member = MemberManageHelper.QueryMember(SaveLeaveInfoParameter.leave.mobile, OwnerWindow);
            if (member != null)
            {
                // A found member overwrites both the mobile and the name, so the saved header
                // matches the member record. If no member is found, both fields keep what the user
                // typed.
                SaveLeaveInfoParameter.leave.mobile = member.mobile;
                SaveLeaveInfoParameter.leave.name = member.vipname;
            }
        }
        #endregion
    }
}
