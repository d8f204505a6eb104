/*
 * Backs a form that builds a leave bill: the user browses product types in two levels, pages
 * through products, adds lines with quantities, enters a mobile and a name (which a member lookup
 * can fill), and saves through the leave business, optionally printing a ticket. The constructor
 * sizes the type row and the product grid from screen dimensions, loads the first-level types,
 * selects the first one, and fetches the users and a bill number. Both type levels are paged
 * locally from full lists, while products are paged by the server. Each page change replaces its
 * bound collection, so the *Temp fields cache selections and re-select them after rebuilds.
 * Level-2 loading and product queries run on pool threads and marshal collection rebuilds to the
 * UI dispatcher.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DravaTro.Language;
using DravaTro.Message;
using DravaTro.View.LeaveManage;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.Leave;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.ViewModelHelper;
using Models.PrintModels;
using System.Threading.Tasks;
using DravaTro.View.PosManage;
using DravaTro.ViewModel.PosManage;

namespace DravaTro.ViewModel.LeaveManage
{
    public class LeaveAddViewModel : BaseViewModel
    {
        private IProductBusiness _productBusiness = new ProductBusiness();
        private ILeaveBusiness _leaveBusiness = new LeaveBusiness();
        private IPrnModelBusiness _prnModelBusiness = new PrnModelBusiness();
        private IUserBusiness _userBusiness = new UserBusiness();

        #region 商品
        /// <summary>
        /// 商品编码/名称
        /// </summary>
        private string _inputCode="";
        public string InputCode
        {
            get { return _inputCode; }
            set
            {
                _inputCode = value;
                RaisePropertyChanged(() => InputCode);
            }
        }
        //商品分类
        private int _productTypeCurrPageIndex = 1;
        /// <summary>
        /// 一行显示的数量
        /// </summary>
        private int _productTypeRowPageSize = 6;


        /// <summary>
        /// Full first-level type list used for paging; it holds the server list plus a leading
        /// entry with id 0, and each page of BindProductTypeList is cut from it.
        /// </summary>
        public List<t_bi_typeDto> ProductTypeList = new List<t_bi_typeDto>();

        /// <summary>
        /// Current page of first-level types; it is replaced with a new collection on every page
        /// change, so the selected item must be found again by typeid afterwards.
        /// </summary>
        private ObservableCollection<t_bi_typeDto> _bindProductTypeList = new ObservableCollection<t_bi_typeDto>();
        /// <summary>
        /// 绑定商品分类列表
        /// </summary>
        public ObservableCollection<t_bi_typeDto> BindProductTypeList
        {
            get { return _bindProductTypeList; }
            set
            {
                _bindProductTypeList = value;
                RaisePropertyChanged(() => BindProductTypeList);
            }
        }


        private t_bi_typeDto _selectProductType;
        /// <summary>
        /// 选中的一级商品分类
        /// </summary>
        public t_bi_typeDto SelectProductType
        {
            get { return _selectProductType; }
            set
            {
                _selectProductType = value;
                RaisePropertyChanged(() => SelectProductType);
            }
        }

        /// <summary>
        /// 缓存的一级商品分类
        /// </summary>
        private t_bi_typeDto SelectProductTypeTemp;

        //商品分类二
        private int _productTypeCurrPageLevel2 = 1;
        /// <summary>
        /// 二级分类总数
        /// </summary>
        private int _typePageSumLevel2;
        /// <summary>
        /// 二级分类最大的分页
        /// </summary>
        private int _typePageMaxIndexLevel2;
        /// <summary>
        /// 缓存的二级商品分类
        /// </summary>
        private t_bi_typeDto SelectProductTypeLevel2Temp;

        /// <summary>
        /// Width of one first-level type button, computed in InitProductTypePageSize so that a row
        /// of _productTypeRowPageSize buttons fills the space.
        /// </summary>
        private double _productTypeItemWidth;
        public double ProductTypeItemWidth
        {
            get { return _productTypeItemWidth; }
            set
            {
                _productTypeItemWidth = value;
                RaisePropertyChanged(() => ProductTypeItemWidth);
            }
        }

        /// <summary>
        /// Starts collapsed; the level-2 loader shows it only when the chosen first-level type has
        /// subtypes.
        /// </summary>
        private Visibility _productTypeLevel2Visibility = Visibility.Collapsed;
        public Visibility ProductTypeLevel2Visibility
        {
            get { return _productTypeLevel2Visibility; }
            set
            {
                _productTypeLevel2Visibility = value;
                RaisePropertyChanged(() => ProductTypeLevel2Visibility);
            }
        }

        /// <summary>
        /// 点完1级后再次加载的2级数据
        /// </summary>
        public List<t_bi_typeDto> ProductTypeLevel2List = new List<t_bi_typeDto>();
        /// <summary>
        /// 绑定商品二级分类列表
        /// </summary>
        private ObservableCollection<t_bi_typeDto> _bindProductTypeLevel2List = new ObservableCollection<t_bi_typeDto>();
        public ObservableCollection<t_bi_typeDto> BindProductTypeLevel2List
        {
            get { return _bindProductTypeLevel2List; }
            set
            {
                _bindProductTypeLevel2List = value;
                RaisePropertyChanged(() => BindProductTypeLevel2List);
            }
        }

        private t_bi_typeDto _selectProductTypeLevel2;
        public t_bi_typeDto SelectProductTypeLevel2
        {
            get { return _selectProductTypeLevel2; }
            set
            {
                _selectProductTypeLevel2 = value;
                RaisePropertyChanged(() => SelectProductTypeLevel2);
            }
        }
        //商品
        /// <summary>
        /// 绑定商品列表
        /// </summary>
        private ObservableCollection<t_bi_productDto> _bindProductList = new ObservableCollection<t_bi_productDto>();
        public ObservableCollection<t_bi_productDto> BindProductList
        {
            get { return _bindProductList; }
            set
            {
                _bindProductList = value;
                RaisePropertyChanged(() => BindProductList);
            }
        }

        private t_bi_productDto _selectProduct;
        public t_bi_productDto SelectProduct
        {
            get { return _selectProduct; }
            set
            {
                _selectProduct = value;
                RaisePropertyChanged(() => SelectProduct);
            }
        }

        /// <summary>
        /// 缓存的商品
        /// </summary>
        private t_bi_productDto SelectProductTemp;

        /// <summary>
        /// 调入商品列表
        /// </summary>
        private ObservableCollection<LeaveAddProductDto> _leaveProductList = new ObservableCollection<LeaveAddProductDto>();
        /// <summary>
        /// Lines picked for the bill: ProductCommand appends, Add and Subtract edit displayQty,
        /// Delete and Clear remove, and Save sends the lines whose qty is above zero.
        /// </summary>
        public ObservableCollection<LeaveAddProductDto> LeaveProductList
        {
            get { return _leaveProductList; }
            set
            {
                _leaveProductList = value;
                RaisePropertyChanged(() => LeaveProductList);
            }
        }
        #endregion

        /// <summary>
        /// 客用联打印
        /// </summary>
        public int FastFoodFlag;

        /// <summary>
        /// 打印标志 0 不打印 1打印
        /// </summary>
        private bool _leavePrintFlag;
        /// <summary>
        /// When true, a successful Save prints a ticket instead of showing the extra notice
        /// message.
        /// </summary>
        public bool LeavePrintFlag
        {
            get { return _leavePrintFlag; }
            set
            {
                _leavePrintFlag = value;
                RaisePropertyChanged(() => LeavePrintFlag);
            }
        }

        /// <summary>
        /// 申请单
        /// </summary>
        private SaveLeaveParameter _saveLeaveInfoParameter = new SaveLeaveParameter();
        /// <summary>
        /// Holds the bill being edited: the constructor sets saleid and billno, MemberSearch fills
        /// mobile and name, and Save adds prolist and salename.
        /// </summary>
        public SaveLeaveParameter SaveLeaveInfoParameter
        {
            get { return _saveLeaveInfoParameter; }
            set
            {
                _saveLeaveInfoParameter = value;
                // The property name is looked up through Lan.Loanguage rather than given as an
                // expression, so it must resolve to the name the view binds to, or the
                // notification will not reach the binding.
                RaisePropertyChanged(Lan.Loanguage.GetString(-1113902552 ^ -1113878668));
            }
        }

        /// <summary>
        /// 制单人
        /// </summary>
        private ObservableCollection<sys_user> _userList;
        public ObservableCollection<sys_user> UserList
        {
            get { return _userList; }
            set
            {
                _userList = value;
                RaisePropertyChanged(() => UserList);
            }
        }

        private sys_user _selectUser;
        public sys_user SelectUser
        {
            get { return _selectUser; }
            set
            {
                _selectUser = value;
                RaisePropertyChanged(() => SelectUser);
            }
        }

        /// <summary>
        /// Both type paging commands run through Task.Run, so GetBindProductTypeList(int) executes
        /// on a pool thread when reached from them.
        /// </summary>
        public ICommand ProductTypePageDownCommand
        {
            get { return new RelayCommand(() =>Task.Run(()=> ProductTypePageDown())); }
        }

        public ICommand ProductTypePageUpCommand
        {
            get { return new RelayCommand(() => Task.Run(() => ProductTypePageUp())); }
        }

        /// <summary>
        /// Runs on the UI thread, unlike the type paging commands, and starts its own background
        /// work for subtypes and products.
        /// </summary>
        public ICommand SelectedProductTypeCommand
        {
            get { return new RelayCommand(() => SelectedProductType()); }
        }

        /// <summary>
        /// Each getter builds a new RelayCommand with no can-execute check, so the paging methods
        /// guard the page bounds themselves.
        /// </summary>
        public ICommand ProductPageUpCommand
        {
            get { return new RelayCommand(ProductPageUp); }
        }

        public ICommand ProductPageDownCommand
        {
            get { return new RelayCommand(ProductPageDown); }
        }

        public ICommand SelectedProductCommand
        {
            get { return new RelayCommand(SelectedProduct); }
        }

        public ICommand GetBackCommand
        {
            get { return new RelayCommand(() => GetBack()); }
        }

        /// <summary>
        /// The parameter is the list row the button belongs to; Add, Subtract and Delete change
        /// that row in place.
        /// </summary>
        public ICommand AddCommand
        {
            get { return new RelayCommand<LeaveAddProductDto>((parameter) => Add(parameter)); }
        }

        public ICommand SubtractCommand
        {
            get { return new RelayCommand<LeaveAddProductDto>((parameter) => Subtract(parameter)); }
        }

        public ICommand ClearCommand
        {
            get { return new RelayCommand(() => Clear()); }
        }

        public ICommand DeleteCommand
        {
            get { return new RelayCommand<LeaveAddProductDto>((parameter) => Delete(parameter)); }
        }

        public ICommand SaveCommand
        {
            get { return new RelayCommand(() => Save()); }
        }

        public ICommand MemberSearchCommand
        {
            get { return new RelayCommand(() => MemberSearch()); }
        }

        /// <summary>
        /// Supplied by the view; GetBack and a successful Save call it to close the form.
        /// </summary>
        private Action _closeAction;
        /// <summary>
        /// 初始化
        /// </summary>
        public LeaveAddViewModel(Action action)
        {
            _closeAction = action;
            // Sizes are computed before any list loads, because type paging uses
            // _productTypeRowPageSize and the product query uses _productPageSize.
            InitProductTypePageSize();
            InitProductPageSize();
            GetBindProductTypeList();
            // Selecting the first type loads its subtypes and the first product page, so the form
            // opens with products shown.
            if (BindProductTypeList.Count > 0)
            {
                SelectProductType = BindProductTypeList[0];
                SelectedProductType();
            }

            // The users fill the maker list, and the first user's id becomes the default saleid;
            // salename is only set at save time, from SelectUser.
            UserList = BaseHelper.ToObservableCollection(_userBusiness.QueryUserList());
            if (UserList != null)
            {
                SaveLeaveInfoParameter.leave.saleid = UserList.FirstOrDefault().userid;
            }
            //获取编号
            GetLeaveBillNo();
        }
        /// <summary>
        /// 返回
        /// </summary>
        private void GetBack()
        {
            _closeAction();
        }

        #region 商品分类
        /// <summary>
        /// 商品分类每页显示的数量
        /// </summary>
        private int _eachTypePageSize = 6;

        /// <summary>
        /// 商品分类总的页数
        /// </summary>
        private int _typePageSum;
        /// <summary>
        /// 初始化商品分类的大小
        /// </summary>
        public void InitProductTypePageSize()
        {
            // Usable width is the main window width minus fixed margins totalling 698. Example:
            // MainWidth 1920 gives width 1222, rowPageSize 1222/120 = 10, and item width (1222 −
            // 10·4)/10 = 118.2, which leaves 4 units of gap per button.
            double width = CommViewModel.MainWidth - 60 - 426 - 102 - 50 - 50 - 10;
            int rowPageSize = (int)(width / 120);
            ProductTypeItemWidth = (width - rowPageSize * 4) / rowPageSize;
            _productTypeRowPageSize = rowPageSize;
        }

        /// <summary>
        /// 获取商品一级分类列表
        /// </summary>
        private void GetBindProductTypeList()
        {
            // The server list gets a leading entry with id 0 and no typeid; choosing it hides
            // level 2 and queries products with that entry as the type.
            ProductTypeList = _productBusiness.GetLevel1TypeList();
            t_bi_typeDto typeDto = new t_bi_typeDto()
            {
                id = 0,
                name = Lan.Loanguage.GetString(1271123575 >> 3 ^ 158862272),
            };
            ProductTypeList.Insert(0, typeDto);

            _typePageSum = ProductTypeList.Count;
            // Ceiling division for the page count. Example: 13 entries at 10 per row gives 13/10 =
            // 1, plus 1 for the remainder 3, so 2 pages.
            _typeMaxPageIndex = _typePageSum / _productTypeRowPageSize + (_typePageSum % _productTypeRowPageSize > 0 ? 1 : 0);
            GetBindProductTypeList(1);
        }

        /// <summary>
        /// 最大的分页
        /// </summary>
        private int _typeMaxPageIndex;
        /// <summary>
        /// 刷新商品分类1列表
        /// </summary>
        /// <param name="pageIndex"></param>
        private void GetBindProductTypeList(int pageIndex)
        {
            // Keeps the current selection before the collection is replaced, because the new items
            // are different objects and a plain binding would lose it.
            if (SelectProductType != null)
            {
                SelectProductTypeTemp = SelectProductType;
            }
            // Page p covers entries (p−1)·size to p·size−1; with size 10, page 2 holds entries 10
            // to 19, and the last page may be shorter.
            BindProductTypeList = BaseHelper.ToObservableCollection(ProductTypeList.Skip((pageIndex - 1) * _productTypeRowPageSize).Take(_productTypeRowPageSize));

            //刷新页码
            _productTypeCurrPageIndex = pageIndex;
            //重新选择缓存的商品分类
            if (SelectProductTypeTemp != null)
            {
                // Matching by typeid re-selects the cached type only if it lies on the new page;
                // otherwise SelectProductType keeps its previous value.
                t_bi_typeDto typeDto = BindProductTypeList.FirstOrDefault(c => c.typeid == SelectProductTypeTemp.typeid);
                if (typeDto != null)
                {
                    SelectProductType = typeDto;
                }
            }
        }

        /// <summary>
        /// 商品一级分类往上移
        /// </summary>
        private void ProductTypePageDown()
        {
            //一级分类点击下页
            if (_productTypeCurrPageIndex > 0 && _productTypeCurrPageIndex < _typeMaxPageIndex)
            {
                // Forward paging stops at _typeMaxPageIndex, and the lower check rejects an index
                // of 0 or below.
                int pageIndex = _productTypeCurrPageIndex + 1;
                GetBindProductTypeList(pageIndex);
            }
        }

        /// <summary>
        /// 商品一级分类往下移
        /// </summary>
        private void ProductTypePageUp()
        {
            // Backward paging stops at page 1, the first valid index.
            if (_productTypeCurrPageIndex > 1)
            {
                int pageIndex = _productTypeCurrPageIndex - 1;
                GetBindProductTypeList(pageIndex);
            }
        }


        /// <summary>
        /// 选择的商品分类
        /// </summary>
        private void SelectedProductType()
        {
            // Clearing the level-2 selection first makes RefreshProductList query by the
            // first-level type rather than by a stale subtype.
            SelectProductTypeLevel2 = null;
            SetBindProductTypeLevel2List(SelectProductType);
            RefreshProductList();
            // Cached so that later page rebuilds of the first-level list re-select this type.
            SelectProductTypeTemp = SelectProductType;
        }

        /// <summary>
        /// 点1级分类后再次加载2级
        /// </summary>
        private void SetBindProductTypeLevel2List(t_bi_typeDto value)
        {
            //点1级分类后再次加载2级
            Task.Run(() =>
            {
                // Runs on a pool thread; the subtype query and these property updates happen off
                // the UI thread, and only the collection rebuild in
                // SetBindProductTypeLevel2List(int) goes to the dispatcher.
                ProductTypeLevel2List = _productBusiness.GetLevel2TypeList(value.typeid);
                // Hides level 2 when there are no subtypes or the chosen type has a blank typeid,
                // as the inserted leading entry does; the product item height then returns to the
                // full value from InitProductPageSize.
                if (ProductTypeLevel2List == null || ProductTypeLevel2List.Count <= 0 || string.IsNullOrWhiteSpace(value.typeid))
                {
                    //隐藏第二层菜品分类
                    ProductTypeLevel2Visibility = Visibility.Collapsed;
                    SelectProductTypeLevel2 = null;
                    SelectProductTypeLevel2Temp = null;
                    //商品列表显示高度回到最大
                    XamlBindingHelper.ProductListItemHeight = _productListItemHeightOld;
                    return;
                }

                //显示第二层菜品分类
                ProductTypeLevel2Visibility = Visibility.Visible;
                //商品列表显示高度提升
                XamlBindingHelper.ProductListItemHeight = _productListItemHeight2;


                // Subtypes get their own leading entry with id 0; RefreshProductList2 ignores a
                // level-2 selection with id 0, so choosing this entry lists the products of the
                // first-level type.
                ProductTypeLevel2List.Insert(0, new t_bi_typeDto()
                {
                    id = 0,
                    name = Lan.Loanguage.GetString(580700502 ^ 580656230),
                });

                _typePageSumLevel2 = ProductTypeLevel2List.Count;
                // Same ceiling division and the same per-row size as level 1, so both rows page
                // alike.
                _typePageMaxIndexLevel2 = _typePageSumLevel2 / _productTypeRowPageSize + (_typePageSumLevel2 % _productTypeRowPageSize > 0 ? 1 : 0);
                // Always starts at page 1, which auto-selects the leading entry.
                SetBindProductTypeLevel2List(1);
            });
        }

        /// <summary>
        /// 根据返回的条数进行分页展示
        /// </summary>
        /// <param name="pageIndex"></param>
        private void SetBindProductTypeLevel2List(int pageIndex)
        {
            // Caches the level-2 selection before the rebuild, as in the level-1 case.
            if (SelectProductTypeLevel2 != null)
            {
                SelectProductTypeLevel2Temp = SelectProductTypeLevel2;
            }

            // Invoke blocks the pool thread until the UI thread has rebuilt the collection, so the
            // code after it sees the new page.
            Application.Current.Dispatcher.Invoke(() =>
            {
                BindProductTypeLevel2List = BaseHelper.ToObservableCollection(ProductTypeLevel2List.Skip((pageIndex - 1) * _productTypeRowPageSize).Take(_productTypeRowPageSize));

                // Only page 1 auto-selects its first item; on other pages the selection stays
                // unless the cached subtype is found below.
                if (pageIndex == 1 && BindProductTypeLevel2List.Count > 0)
                {
                    SelectProductTypeLevel2 = BindProductTypeLevel2List[0];
                }
            });

            //刷新页码
            _productTypeCurrPageLevel2 = pageIndex;
            //重新选择缓存的二级分类
            if (SelectProductTypeLevel2Temp != null)
            {
                // Runs after the page-1 default, so a cached subtype found on the new page
                // overrides the leading entry.
                t_bi_typeDto typeDto = BindProductTypeLevel2List.FirstOrDefault(c => c.typeid == SelectProductTypeLevel2Temp.typeid);
                if (typeDto != null)
                {
                    SelectProductTypeLevel2 = typeDto;
                }
            }
        }

        /// <summary>
        /// 商品分类二分页上
        /// </summary>
        private void ProductTypeLevel2PageDown()
        {
            // Level-2 page bounds are checked on the pool thread before the rebuild.
            Task.Run(() =>
            {
                //点击商品分类2下页
                if (_productTypeCurrPageLevel2 > 0 && _productTypeCurrPageLevel2 < _typePageMaxIndexLevel2)
                {
                    int pageIndex = _productTypeCurrPageLevel2 + 1;
                    SetBindProductTypeLevel2List(pageIndex);
                }
            });

        }

        /// <summary>
        /// 商品分类二分页下
        /// </summary>
        private void ProductTypeLevel2PageUp()
        {
            Task.Run(() =>
            {
                //点击商品分类2上页
                if (_productTypeCurrPageLevel2 > 1)
                {
                    int pageIndex = _productTypeCurrPageLevel2 - 1;
                    SetBindProductTypeLevel2List(pageIndex);
                }
            });

        }

        /// <summary>
        /// 二级分类选中事件
        /// </summary>
        private void SelectedProductTypeLevel2()
        {
            // Products reload from page 1 for the chosen subtype, and the subtype is cached for
            // later rebuilds.
            RefreshProductList();
            SelectProductTypeLevel2Temp = SelectProductTypeLevel2;
        }
        #endregion

        #region 商品列表
        /// <summary>
        /// 每页显示的商品数量
        /// </summary>
        private int _productPageSize = 16;

        /// <summary>
        /// 商品列表总的记录数
        /// </summary>
        private int _productPageSum;

        /// <summary>
        /// 商品列表最大的分页
        /// </summary>
        private int _productPageMaxIndex;

        /// <summary>
        /// 商品列表显示的默认高度
        /// </summary>
        private double _productListItemHeightOld;
        /// <summary>
        /// 商品列表第二级显示的高度
        /// </summary>
        private double _productListItemHeight2;
        /// <summary>
        /// 设置商品列表大小
        /// </summary>
        public void InitProductPageSize()
        {
            // Both grid counts come from configured strings; a blank or non-numeric value leaves
            // 0, which selects the screen-based defaults below.
            int eachRowPageSize = 0;
            if (!string.IsNullOrWhiteSpace(CommBusiness.orderDishesParam.ProShowStyleClo))
            {
                int.TryParse(CommBusiness.orderDishesParam.ProShowStyleClo, out eachRowPageSize);
            }
            int eachListPageSize = 0;
            if (!string.IsNullOrWhiteSpace(CommBusiness.orderDishesParam.ProShowStyleCell))
            {
                int.TryParse(CommBusiness.orderDishesParam.ProShowStyleCell, out eachListPageSize);
            }
            // The product grid gets the primary screen size minus fixed margins: 588 across and
            // 172 down, and 66 more down when FastFoodFlag is 1.
            double width = SystemParameters.PrimaryScreenWidth - 60 - 426 - 102;
            double height = SystemParameters.PrimaryScreenHeight - 47 - 55 - 70;
            if (FastFoodFlag == 1)
            {
                height = height - 66;
            }

            // If either configured count is missing, both are computed. Example on a 1920×1080
            // screen with FastFoodFlag 0: width 1332, height 908, rows 908/145 = 6, columns
            // 1332/119 = 11, item height (908 − 54 − 20)/6 = 139, and with level 2 shown (908 − 50
            // − 54 − 20)/6 ≈ 130.7.
            if (eachListPageSize == 0 || eachRowPageSize == 0)
            {
                // This branch stores only the two heights; the item width and height in
                // XamlBindingHelper are not set here.
                eachRowPageSize = (int)(height / 145);
                eachListPageSize = (int)(width / 119);
                _productListItemHeightOld = (height - (eachRowPageSize * 9) - 20) / eachRowPageSize;
                _productListItemHeight2 = (height - 50 - (eachRowPageSize * 9) - 20) / eachRowPageSize;
            }
            else
            {
                // With configured counts the item size is set directly; each item takes 9 units of
                // gap, plus 10 across the row and 20 down the column.
                XamlBindingHelper.ProductListItemWidth = (width - (eachListPageSize * 9) - 10) / eachListPageSize;
                XamlBindingHelper.ProductListItemHeight = (height - (eachRowPageSize * 9) - 20) / eachRowPageSize;
                _productListItemHeightOld = XamlBindingHelper.ProductListItemHeight;
                // 50 units of height are reserved for the level-2 row, as in the default branch.
                _productListItemHeight2 = (height - 50 - (eachRowPageSize * 9) - 20) / eachRowPageSize;
            }
            // Page size is rows times columns, for example 6 × 11 = 66 products per request.
            _productPageSize = eachRowPageSize * eachListPageSize;
        }

        /// <summary>
        /// 当前刷新列表
        /// </summary>
        public void RefreshProductList()
        {
            // Any new filter or type choice restarts at page 1, the only page whose result also
            // refreshes the total count and the page count.
            RefreshProductList(1);
        }

        /// <summary>
        /// 当前页
        /// </summary>
        private int _maintainProductListPageIndex = 1;
        /// <summary>
        /// 当期页面下页数据
        /// </summary>
        /// <param name="pageIndex"></param>
        private void RefreshProductList(int pageIndex)
        {
            // The page index is stored before the query, so RefreshProductList2 and the paging
            // guards read the same value.
            _maintainProductListPageIndex = pageIndex;
            RefreshProductList2();
        }

        /// <summary>
        /// 刷新商品列表
        /// </summary>
        private void RefreshProductList2()
        {
            Task.Run(() =>
            {
                // The level-1 type is the default filter; a level-2 selection replaces it only
                // when its id is above 0, so the leading entry with id 0 keeps the level-1 filter.
                t_bi_typeDto item = SelectProductType;
                if (SelectProductTypeLevel2 != null && SelectProductTypeLevel2.id > 0)
                {
                    item = SelectProductTypeLevel2;
                }
                //查询商品信息
                BusinessResult result = _productBusiness.GetBindProductList(item, InputCode, _productPageSize, _maintainProductListPageIndex, 0);

                // A failed or empty result leaves the current product page on screen unchanged.
                if (result.Success == false)
                {
                    return;
                }

                if (result.ArrayData == null)
                {
                    return;
                }

                // ArrayData is read as an object array: index 0 holds the total count, index 1 the
                // max page index and index 2 the page's product list. The two counts are refreshed
                // only for page 1 and are kept for later pages, and null entries count as 0.
                if (_maintainProductListPageIndex == 1)
                {
                    //查询总记录数
                    _productPageSum = 0;
                    if (((object[])result.ArrayData)[0] != null)
                    {
                        _productPageSum = Convert.ToInt32(((object[])result.ArrayData)[0]);
                    }

                    _productPageMaxIndex = 0;
                    if (((object[])result.ArrayData)[1] != null)
                    {
                        _productPageMaxIndex = Convert.ToInt32(((object[])result.ArrayData)[1]);
                    }
                }

                // The collection is replaced on the UI thread; if index 2 is null, the list is
                // left cleared.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    //获取该页数据
                    BindProductList.Clear();
                    if (((object[])result.ArrayData)[2] != null)
                    {
                        BindProductList = BaseHelper.ToObservableCollection((List<t_bi_productDto>)((object[])result.ArrayData)[2]);
                    }
                });

                //重新选择缓存的商品
                if (SelectProductTemp != null)
                {
                    // Re-selects the last chosen product, matched by productid, when it appears on
                    // the new page.
                    t_bi_productDto productDto = BindProductList.FirstOrDefault(c => c.productid == SelectProductTemp.productid);
                    if (productDto != null)
                    {
                        SelectProduct = productDto;
                    }
                }
            });

        }

        /// <summary>
        /// 商品信息往上翻
        /// </summary>
        private void ProductPageUp()
        {
            // Backward paging stops at page 1.
            if (_maintainProductListPageIndex > 1)
            {
                RefreshProductList(_maintainProductListPageIndex - 1);
            }
        }

        /// <summary>
        /// 商品信息往下翻
        /// </summary>
        private void ProductPageDown()
        {
            // Forward paging stops at the _productPageMaxIndex that the server reported for page
            // 1; with a max of 0 it never moves.
            if (_maintainProductListPageIndex > 0 && _maintainProductListPageIndex < _productPageMaxIndex)
            {
                RefreshProductList(_maintainProductListPageIndex + 1);
            }
        }

        /// <summary>
        /// 选择商品命令
        /// </summary>
        private void SelectedProduct()
        {
            // The product is cached before it is added, so later page reloads keep it selected.
            SelectProductTemp = SelectProduct;
            ProductCommand(SelectProduct);
        }

        /// <summary>
        /// 调取商品
        /// </summary>
        /// <param name="productDto"></param>
        public void ProductCommand(t_bi_productDto productDto)
        {
            // Without a spec choice both stay empty strings, and the line is added with no spec.
            string specId = "";
            string specName = "";
            //查询多规格
            if (productDto.specflag == 1)
            {
                // Products with specflag 1 open a modal spec picker; closing it without a choice
                // still adds the product, only without a spec.
                SelectUnitView selectUnitView = new SelectUnitView(new Models.DtoModels.t_sale_detail_tmpDto
                {
                    productid = productDto.productid
                });
                selectUnitView.ShowDialog(OwnerWindow);
                SelectUnitViewModel viewModel = (SelectUnitViewModel)selectUnitView.DataContext;
                if (viewModel.SelectProductSpec != null)
                {
                    specId = viewModel.SelectProductSpec.specid;
                    // The spec name is wrapped between two localized strings and appended to the
                    // product name shown on the line.
                    specName = Lan.Loanguage.GetString(unchecked(-133899435 + -1085004593) ^ -1218883640) + viewModel.SelectProductSpec.specname + Lan.Loanguage.GetString(-218847706 ^ -218845356);
                }
            }

            // Each call adds a new line even if the same product and spec are already listed, so
            // lines are not merged; the initial quantity text comes from a localized string.
            LeaveProductList.Add(new LeaveAddProductDto
            {
                productid = productDto.productid,
                displayQty = Lan.Loanguage.GetString(unchecked(-2072822237 + -421465555) ^ 1800680676),
                productname = productDto.name+ specName,
                typename = productDto.typename,
                unit = productDto.unit,
                specid = specId,
                specname = specName
            });
        }

        /// <summary>
        /// 减
        /// </summary>
        /// <param name="parameter"></param>
        private void Subtract(LeaveAddProductDto parameter)
        {
            // Text that does not parse counts as 0 and is left unchanged, and the result is never
            // below 0. Example: "1" becomes "0", "0" stays "0", and "2.5" becomes "1.5".
            _ = decimal.TryParse(parameter.displayQty, out decimal qty);
            if (qty - 1 >= 0)
            {
                parameter.displayQty = (qty - 1).ToString();
            }
        }

        /// <summary>
        /// 加
        /// </summary>
        /// <param name="parameter"></param>
        private void Add(LeaveAddProductDto parameter)
        {
            // Text that does not parse counts as 0 and becomes "1"; "2.5" becomes "3.5".
            _ = decimal.TryParse(parameter.displayQty, out decimal qty);
            parameter.displayQty = (qty + 1).ToString();
        }

        /// <summary>
        /// 清除
        /// </summary>
        private void Clear()
        {
            LeaveProductList.Clear();
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="parameter"></param>
        private void Delete(LeaveAddProductDto parameter)
        {
            // A null row from the command parameter is ignored.
            if (parameter == null)
            {
                return;
            }
            LeaveProductList.Remove(parameter);
        }

        /// <summary>
        /// 保存调入
        /// </summary>
        private void Save()
        {
            // CheckParameter shows its own message on each failure, so Save just stops.
            if (!CheckParameter(SaveLeaveInfoParameter))
            {
                return;
            }
            // Only lines with qty above 0 are sent; qty is cast to decimal for the request, and
            // specid travels with each line.
            SaveLeaveInfoParameter.leave.prolist = LeaveProductList.Where(j => j.qty > 0).Select(i => new LeaveProductDto
            {
                productid = i.productid,
                qty = (decimal)i.qty,
                specid = i.specid
            }).ToList();
            // salename comes from the user picked in the form, while saleid was preset in the
            // constructor.
            if (SelectUser != null)
            {
                SaveLeaveInfoParameter.leave.salename = SelectUser.name;
            }
            // Saving is a synchronous call on the UI thread.
            BusinessResult result = _leaveBusiness.SaveLeave(SaveLeaveInfoParameter);
            if (result.Success)
            {
                // With printing on, the ticket data is the saved parameter plus a detail object
                // that carries only the remark as memo; a print failure shows its message after a
                // localized prefix but does not undo the save.
                if (LeavePrintFlag)
                {
                    LeaveDetailInfoDto info = new LeaveDetailInfoDto();
                    info.memo = SaveLeaveInfoParameter.leave.remark;
                    object[] dataParam = new object[] {SaveLeaveInfoParameter, info };
                    BusinessResult resultPrint = _prnModelBusiness.PrintAllTicketInfo(12, null, null, dataParam, 0);
                    if (resultPrint.Success==false)
                    {
                        CMessageBox.Show(Lan.Loanguage.GetString(804010031 ^ 804017437) + resultPrint.Message);
                    }
                }
                else
                {
                    // Without printing, one more message is shown before the common success
                    // message.
                    CMessageBox.Show(Lan.Loanguage.GetString(-1357853370 >> 6 ^ -21168455));
                }
                // Replacing the parameter discards the saved bill before the form closes.
                SaveLeaveInfoParameter = new SaveLeaveParameter();

                CMessageBox.Show(Lan.Loanguage.GetString(-1687995949 ^ -1687971961));
                _closeAction();

            }
            else
            {
                // On failure the form stays open with the entered data, so the user can retry.
                CMessageBox.Show(result.Message);
            }
        }

        /// <summary>
        /// 获取报损单号
        /// </summary>
        private void GetLeaveBillNo()
        {
            // Called once from the constructor; on failure billno stays unset and CheckParameter
            // blocks Save.
            BusinessResult result = _leaveBusiness.GetLeaveBillNo();
            if (result.Success)
            {
                // Data that is not a string becomes null through "as", which also fails the billno
                // check.
                SaveLeaveInfoParameter.leave.billno = result.Data as string;
            }
        }

        /// <summary>
        /// 验证数据
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private bool CheckParameter(SaveLeaveParameter info)
        {
            // Checks run in a fixed order and stop at the first failure with one message: mobile,
            // name, bill number, a non-empty product list, then at least one line with qty above
            // 0.
            if (string.IsNullOrWhiteSpace(info.leave.mobile))
            {
                CMessageBox.Show(Lan.Loanguage.GetString(unchecked(-2072822237 + -421465555) ^ 1800703438));
                return false;
            }

            if (string.IsNullOrWhiteSpace(info.leave.name))
            {
                CMessageBox.Show(Lan.Loanguage.GetString(-1137125095 ^ -963974161 ^ 2058522438));
                return false;
            }

            if (string.IsNullOrWhiteSpace(info.leave.billno))
            {
                CMessageBox.Show(Lan.Loanguage.GetString(unchecked(2091929208 + -359142173) ^ 1732806373));
                return false;
            }


            if (LeaveProductList == null || LeaveProductList.Count == 0)
            {
                CMessageBox.Show(Lan.Loanguage.GetString(-222340142 ^ -222304738));
                return false;
            }

            // A list holding only zero-quantity lines passes the emptiness check but fails here.
            if (LeaveProductList.All(i => i.qty <= 0))
            {
                CMessageBox.Show(Lan.Loanguage.GetString(537746913 >> 5 ^ 16832305));
                return false;
            }

            return true;
        }

        /// <summary>
        /// 会员检索
        /// </summary>
        private void MemberSearch()
        {
            // The lookup needs a mobile number to be typed in first.
            if (string.IsNullOrWhiteSpace(SaveLeaveInfoParameter.leave.mobile))
            {
                CMessageBox.Show(Lan.Loanguage.GetString(1284460566 ^ 1284500964));
                return;
            }

            // The helper receives OwnerWindow; a null result leaves the entered fields untouched.
            t_vip_infoDto vip = MemberManageHelper.QueryMember(SaveLeaveInfoParameter.leave.mobile, OwnerWindow);

            if (vip != null)
            {
                //写回对象
                SaveLeaveInfoParameter.leave.mobile = vip.mobile;
                // Both mobile and name are overwritten from the member record, so the name then
                // passes the name check in CheckParameter.
                SaveLeaveInfoParameter.leave.name = vip.vipname;
            }
        }
        #endregion
    }
}
