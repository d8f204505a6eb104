/*
 * Drives an ordering screen: it pages first- and second-level product categories and their
 * products, turns product clicks into sale lines in DetailList, and edits those lines through
 * modal dialogs. A category choice restarts the product list at page 1; the query runs on a worker
 * thread and rebinds on the UI dispatcher. A product click runs a stock check, optional cook, spec
 * and combo dialogs and a member price reload. It then adds the line, recomputes the header and
 * rebinds BindDetailList, a filtered copy of DetailList. New lines have id 0; edits to saved lines
 * are written at once by ActionSaveTable. Payment runs only in fast-food mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DravaTro.View.PayManage;
using DravaTro.View.PosManage;
using DravaTro.View.TableManage;
using DravaTro.ViewModel.PayManage;
using DravaTro.ViewModel.PosManage;
using DravaTro.ViewModel.TableManage;
using DravaTro.ViewModelHelper;
using GalaSoft.MvvmLight.Command;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IHostBusiness;
using Models.ClientModels;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.Resevre
{
    /// <summary>
    /// 信筹收银管理
    /// </summary>
    public class ResevrePosManageViewModel : BaseViewModel
    {
        #region 变量定义

        /// <summary>
        /// 商品业务
        /// </summary>
        IProductBusiness busProduct = new ProductBusiness();

        /// <summary>
        /// 餐台主单临时业务
        /// </summary>
        ISaleMasterTmpBusiness busSaleMasterTmp = new SaleMasterTmpBusiness();

        /// <summary>
        /// 餐台详单临时业务
        /// </summary>
        ISaleDetailTmpBusiness busSaleDetailTmp = new SaleDetailTmpBusiness();

        /// <summary>
        /// web餐台主单临时业务
        /// </summary>
        IApiSaleMasterTmpBusiness busApiSaleMasterTmp = new ApiSaleMasterTmpBusiness();

        /// <summary>
        /// web餐台详单临时业务
        /// </summary>
        IApiSaleDetailTmpBusiness busApiSaleDetailTmp = new ApiSaleDetailTmpBusiness();

        /// <summary>
        /// web会员业务
        /// </summary>
        IApiMemberBusiness busApiMember = new ApiMemberBusiness();

        /// <summary>
        /// 商品预警业务
        /// </summary>
        IProductWarnBusiness busProductWarn = new ProductWarnBusiness();

        /// <summary>
        /// web商品预警业务
        /// </summary>
        IApiProductWarnBusiness busApiProductWarn = new ApiProductWarnBusiness();

        /// <summary>
        /// HOST餐台主单临时业务接口
        /// </summary>
        IHostTableMasterTmpBusiness busHostTableMasterTmp = new HostTableMasterTmpBusiness();

        /// <summary>
        /// HOST餐台详单临时业务接口
        /// </summary>
        IHostTableDetailTmpBusiness busHostTableDetailTmp = new HostTableDetailTmpBusiness();

        /// <summary>
        /// host商品预警业务
        /// </summary>
        IHostProductWarnTmpBusiness busHostProductWarnTmp = new HostProductWarnTmpBusiness();

        /// <summary>
        /// 打印模板业务
        /// </summary>
        IPrnModelBusiness busPrnModel = new PrnModelBusiness();

        #region 商品类

        /// <summary>
        /// 当前商品类查询页
        /// </summary>
        private int productTypeIndex = 1;

        /// <summary>
        /// 商品类一页行数
        /// </summary>
        private int productTypePageSize = 6;

        /// <summary>
        /// 商品类总行数
        /// </summary>
        private int productTypeRowTotal;

        /// <summary>
        /// 商品类总页数
        /// </summary>
        private int productTypePageTotal;

        /// <summary>
        /// 临时保存的一级商品类
        /// </summary>
        private t_bi_typeDto typelevel1Select;

        /// <summary>
        /// 商品类列表
        /// </summary>
        public List<t_bi_typeDto> ProductTypeList = new List<t_bi_typeDto>();

        /// <summary>
        /// 绑定商品类列表
        /// </summary>
        private ObservableCollection<t_bi_typeDto> bindProductTypeList = new ObservableCollection<t_bi_typeDto>();
        /// <summary>
        /// 绑定商品类列表
        /// </summary>
        public ObservableCollection<t_bi_typeDto> BindProductTypeList
        {
            // SelectTypePage replaces this collection on every page flip instead of editing it, so
            // the setter's change notification is what makes the category strip redraw.
            get { return bindProductTypeList; }
            set
            {
                bindProductTypeList = value;
                RaisePropertyChanged(() => BindProductTypeList);
            }
        }

        /// <summary>
        /// 选择的商品类
        /// </summary>
        private t_bi_typeDto selectProductType = null;
        /// <summary>
        /// 选定的商品类
        /// </summary>
        public t_bi_typeDto SelectProductType
        {
            // The category selection commands take no parameter and read this property, so it must
            // already hold the clicked category when the command runs; LoadLevel2TypeList and
            // ProductListPageTask both depend on it.
            get { return selectProductType; }
            set
            {
                selectProductType = value;
                RaisePropertyChanged(() => SelectProductType);
            }
        }

        /// <summary>
        /// 商品类正方形宽度
        /// </summary>
        private double productTypeItemWidth = 0d;
        /// <summary>
        /// 商品类正方形宽度
        /// </summary>
        public double ProductTypeItemWidth
        {
            // Set only by InitProductTypePageSize, from the same width that fixes how many
            // categories fit on a page, so the tiles of one page fill the row.
            get { return productTypeItemWidth; }
            set
            {
                productTypeItemWidth = value;
                RaisePropertyChanged(() => ProductTypeItemWidth);
            }
        }

        /// <summary>
        /// 二级商品类显示状态
        /// </summary>
        private Visibility productTypeLevel2Visibility = Visibility.Collapsed;
        /// <summary>
        /// 二级商品类显示状态
        /// </summary>
        public Visibility ProductTypeLevel2Visibility
        {
            // Written from the worker task in ProductListLevel2: Collapsed when the chosen
            // category has no children or no typeid, Visible otherwise.
            get { return productTypeLevel2Visibility; }
            set
            {
                productTypeLevel2Visibility = value;
                RaisePropertyChanged(() => ProductTypeLevel2Visibility);
            }
        }

        /// <summary>
        /// 当前二级商品类查询页
        /// </summary>
        private int productTypeLevel2Index = 1;

        /// <summary>
        /// 二级商品类一页行数
        /// </summary>
        private int productTypeLevel2PageSize = 6;

        /// <summary>
        /// 二级商品类总行数
        /// </summary>
        private int level2RowTotal;

        /// <summary>
        /// 二级商品类总页数
        /// </summary>
        private int level2PageTotal;

        /// <summary>
        /// 临时保存的二级商品类
        /// </summary>
        private t_bi_typeDto typelevel2Select;

        /// <summary>
        /// 二级商品类列表
        /// </summary>
        public List<t_bi_typeDto> ProductTypeLevel2List = new List<t_bi_typeDto>();

        /// <summary>
        /// 绑定二级商品类列表
        /// </summary>
        private ObservableCollection<t_bi_typeDto> bindProductTypeLevel2List = new ObservableCollection<t_bi_typeDto>();
        /// <summary>
        /// 绑定二级商品类列表
        /// </summary>
        public ObservableCollection<t_bi_typeDto> BindProductTypeLevel2List
        {
            // Rebuilt on the UI dispatcher by SelectTypePageLevel2, one page of
            // ProductTypeLevel2List at a time.
            get { return bindProductTypeLevel2List; }
            set
            {
                bindProductTypeLevel2List = value;
                RaisePropertyChanged(() => BindProductTypeLevel2List);
            }
        }

        /// <summary>
        /// 选择的二级商品类
        /// </summary>
        private t_bi_typeDto selectProductTypeLevel2 = null;
        /// <summary>
        /// 选定的二级商品类
        /// </summary>
        public t_bi_typeDto SelectProductTypeLevel2
        {
            // Null here, or the inserted "全部" entry with id 0, makes ProductListPageTask fall back
            // to the first-level category as its filter.
            get { return selectProductTypeLevel2; }
            set
            {
                selectProductTypeLevel2 = value;
                RaisePropertyChanged(() => SelectProductTypeLevel2);
            }
        }

        #endregion

        #region 商品

        /// <summary>
        /// 绑定商品列表
        /// </summary>
        private ObservableCollection<t_bi_productDto> bindProductList = new ObservableCollection<t_bi_productDto>();
        /// <summary>
        /// 绑定商品列表
        /// </summary>
        public ObservableCollection<t_bi_productDto> BindProductList
        {
            // ProductListPageTask clears this collection and then replaces it on the dispatcher;
            // when the query returns no product list it stays empty.
            get { return bindProductList; }
            set
            {
                bindProductList = value;
                RaisePropertyChanged(() => BindProductList);
            }
        }

        /// <summary>
        /// 当前商品查询页
        /// </summary>
        private int productIndex = 1;

        /// <summary>
        /// 一页行数
        /// </summary>
        private int productPageSize = 16;

        /// <summary>
        /// 商品列表总页数
        /// </summary>
        private int productPageTotal;

        /// <summary>
        /// 商品列表总行数
        /// </summary>
        private int productTotal;

        /// <summary>
        /// 临时保存的选中商品
        /// </summary>
        private t_bi_productDto typetmp1;

        /// <summary>
        /// 选择的商品
        /// </summary>
        private t_bi_productDto selectProduct = null;
        /// <summary>
        /// 选定的商品
        /// </summary>
        public t_bi_productDto SelectProduct
        {
            // ActionSelectedProduct reads this property, so the view has to set it before
            // SelectedProductCommand fires.
            get { return selectProduct; }
            set
            {
                selectProduct = value;
                RaisePropertyChanged(() => SelectProduct);
            }
        }

        #endregion

        #region 详单类

        /// <summary>
        /// 收银模式 1 快餐 0 餐台
        /// </summary>
        public int FastFoodFlag;

        /// <summary>
        /// 整单挂单标记
        /// </summary>
        private bool hangAllFlag;

        /// <summary>
        /// 结账进行中标记
        /// </summary>
        private bool payButtonFlag;

        /// <summary>
        /// 当前餐台主单临时
        /// </summary>
        private tableMasterTmpDto currentTable = new tableMasterTmpDto();

        /// <summary>
        /// 当前餐台主单临时
        /// </summary>
        public tableMasterTmpDto CurrentTable
        {
            // In table mode SetCurrentTable stores a DeepClone here and SetEmptyTable swaps in a
            // fresh header; its tmp part carries the member fields and is passed to DetailListAdd
            // with every new line.
            get { return currentTable; }
            set
            {
                currentTable = value;
                RaisePropertyChanged(() => CurrentTable);
            }
        }

        /// <summary>
        /// 详单列表
        /// </summary>
        public List<t_sale_detail_tmpDto> DetailList = new List<t_sale_detail_tmpDto>();

        /// <summary>
        /// 绑定详单列表
        /// </summary>
        private ObservableCollection<t_sale_detail_tmpDto> bindDetailList = new ObservableCollection<t_sale_detail_tmpDto>();
        /// <summary>
        /// 绑定详单列表
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> BindDetailList
        {
            // A filtered snapshot of DetailList: DetailOrderCheckedNew binds every line,
            // DetailOrderCheckedAll only saved lines (id > 0). Changes to DetailList appear only
            // after one of those two rebinds it.
            get { return bindDetailList; }
            set
            {
                bindDetailList = value;
                RaisePropertyChanged(() => BindDetailList);
            }
        }

        /// <summary>
        /// 当前详单
        /// </summary>
        private t_sale_detail_tmpDto currentDetail;
        /// <summary>
        /// 当前详单
        /// </summary>
        public t_sale_detail_tmpDto CurrentDetail
        {
            get { return currentDetail; }
            set
            {
                currentDetail = value;
                RaisePropertyChanged(() => CurrentDetail);
                // Keeps the present, hang, call and urge captions in step with the newly selected
                // line; a null selection restores all four default captions.
                RefreshButtonContent();
            }
        }

        /// <summary>
        /// 商品输入码
        /// </summary>
        private string inputCode;
        /// <summary>
        /// 商品输入码
        /// </summary>
        public string InputCode
        {
            // Sent as a search filter to GetBindProductList; ProductCommand clears it after a
            // product is picked but does not rerun the product query.
            get { return inputCode; }
            set
            {
                inputCode = value;
                RaisePropertyChanged(() => InputCode);
            }
        }

        /// <summary>
        /// 详单显示标记   默认为0  0代表查看所有，1代表查看已下单
        /// </summary>
        private int detailOrderCheckedFlag = 0;

        /// <summary>
        /// 详单显示标记
        /// </summary>
        public int DetailOrderCheckedFlag
        {
            // 0 means BindDetailList holds every line, 1 means only saved lines; the two rebind
            // methods set it.
            get { return detailOrderCheckedFlag; }
            set
            {
                detailOrderCheckedFlag = value;
                RaisePropertyChanged(() => DetailOrderCheckedFlag);
            }
        }

        /// <summary>
        /// 赠送按钮显示名
        /// </summary>
        private string presentButtonContent = "赠送";
        /// <summary>
        /// 赠送按钮显示名
        /// </summary>
        public string PresentButtonContent
        {
            get { return presentButtonContent; }
            set
            {
                presentButtonContent = value;
                RaisePropertyChanged(() => PresentButtonContent);
            }
        }

        /// <summary>
        /// 挂单按钮显示名
        /// </summary>
        private string hangButtonContent = "挂单";
        /// <summary>
        /// 挂单按钮显示名
        /// </summary>
        public string HangButtonContent
        {
            get { return hangButtonContent; }
            set
            {
                hangButtonContent = value;
                RaisePropertyChanged(() => HangButtonContent);
            }
        }

        /// <summary>
        /// 叫起按钮显示名
        /// </summary>
        private string callButtonContent = "叫起";
        /// <summary>
        /// 叫起按钮显示名
        /// </summary>
        public string CallButtonContent
        {
            get { return callButtonContent; }
            set
            {
                callButtonContent = value;
                RaisePropertyChanged(() => CallButtonContent);
            }
        }

        /// <summary>
        /// 催菜按钮显示名
        /// </summary>
        private string urgeButtonContent = "催菜";
        /// <summary>
        /// 催菜按钮显示名
        /// </summary>
        public string UrgeButtonContent
        {
            get { return urgeButtonContent; }
            set
            {
                urgeButtonContent = value;
                RaisePropertyChanged(() => UrgeButtonContent);
            }
        }

        /// <summary>
        /// 输入结算金额数据信息
        /// </summary>
        private SettleAmtDto settleAmtInfo;

        /// <summary>
        /// 输入结算金额数据信息
        /// </summary>
        public SettleAmtDto SettleAmtInfo
        {
            // Filled by ShowSettleAmtInfo after a confirmed payment and set to null by
            // ProductCommand, so the settlement summary stays on screen until the next product is
            // added.
            get { return settleAmtInfo; }
            set
            {
                settleAmtInfo = value;
                RaisePropertyChanged(() => SettleAmtInfo);
            }
        }

        #endregion

        #region 会员类

        /// <summary>
        /// 会员信息
        /// </summary>
        private t_vip_infoDto member;

        /// <summary>
        /// 会员信息
        /// </summary>
        public t_vip_infoDto Member
        {
            // Passed to ReloadPrice so line prices follow the logged-in member; null means no
            // member. The setter also raises MemberLoginButtonContent because that caption is
            // computed from this field.
            get { return member; }
            set
            {
                member = value;
                RaisePropertyChanged(() => Member);
                RaisePropertyChanged(() => MemberLoginButtonContent);
            }
        }

        /// <summary>
        /// 会员登陆按钮内容
        /// </summary>
        public string MemberLoginButtonContent
        {
            get
            {
                // The caption is computed from member alone: "会员：" when a member is loaded, "会员登录"
                // otherwise.
                if (member != null)
                    return "会员：";
                else
                    return "会员登录";
            }
            set
            {
                memberLoginButtonContent = value;
                RaisePropertyChanged(() => MemberLoginButtonContent);
            }
        }
        /// <summary>
        /// 会员登陆按钮内容
        /// </summary>
        private string memberLoginButtonContent = "会员登录";

        #endregion

        #endregion

        #region 委托和动作

        /// <summary>
        /// 餐台收银成功时触发
        /// </summary>
        public DelegateTableOrderSuccess TableOrderSuccessFunc;

        /// <summary>
        /// 开台返回
        /// </summary>
        private Action actGoBack;

        /// <summary>
        /// 餐台下单时动作
        /// </summary>
        private DelegateTableOrderSuccess actOrderSuccess;

        /// <summary>
        /// 详单列表定位到最后动作
        /// </summary>
        public Action _actDetailShowLastPage;

        #endregion

        #region 命令

        /// <summary>
        /// Every command property builds a fresh RelayCommand on each read and gives no CanExecute,
        /// so each handler checks its own preconditions (selected line, saved state, empty list)
        /// and simply returns when they fail.
        /// </summary>
        public ICommand TablePosGoBackCommand
        {
            get { return new RelayCommand(ActionTablePosGoBack); }
        }

        public ICommand DetailNumAddCommand
        {
            get { return new RelayCommand(ActionDetailNumAdd); }
        }

        public ICommand DetailNumDecCommand
        {
            get { return new RelayCommand(DetailNumDec); }
        }

        public ICommand DetailNumEditCommand
        {
            get { return new RelayCommand(DetailNumEdit); }
        }

        public ICommand DetailUnitMemoCommand
        {
            get { return new RelayCommand(DetailUnitMemo); }
        }

        public ICommand DetailDeleteCommand
        {
            get { return new RelayCommand(DetailDelete); }
        }

        public ICommand DetailDiscountCommand
        {
            get { return new RelayCommand(DetailDiscount); }
        }

        public ICommand DetailPriceCommand
        {
            get { return new RelayCommand(DetailChangePrice); }
        }

        public ICommand DetailReturnCommand
        {
            get { return new RelayCommand(DetailReturn); }
        }

        public ICommand DetailPresentCommand
        {
            get { return new RelayCommand(DetailPresent); }
        }

        public ICommand DetailHangCommand
        {
            get { return new RelayCommand(DetailHang); }
        }

        public ICommand DetailCallCommand
        {
            get { return new RelayCommand(DetailCall); }
        }

        public ICommand DetailHurryCommand
        {
            get { return new RelayCommand(DetailHurry); }
        }

        public ICommand OrderCommand
        {
            get { return new RelayCommand(ActionOrder); }
        }

        public ICommand OrderAndPayCommand
        {
            get { return new RelayCommand(ActionOrderAndPay); }
        }

        public ICommand PayCommand
        {
            get { return new RelayCommand(ActionPay); }
        }

        public ICommand ProductTypePageDownCommand
        {
            get { return new RelayCommand(LevelTypePageDown); }
        }

        public ICommand ProductTypePageUpCommand
        {
            get { return new RelayCommand(LevelTypePageUp); }
        }

        public ICommand SelectedProductTypeCommand
        {
            // Choosing a first-level category reloads its second level and restarts the product
            // list at page 1.
            get { return new RelayCommand(LoadLevel2TypeList); }
        }

        public ICommand ProductPageUpCommand
        {
            get { return new RelayCommand(SelectProductPageUp); }
        }

        public ICommand ProductPageDownCommand
        {
            get { return new RelayCommand(SelectProductPageDown); }
        }

        public ICommand SelectedProductCommand
        {
            get { return new RelayCommand(ActionSelectedProduct); }
        }

        public ICommand DetailSwitchToNewCheckedCommand
        {
            // Maps to DetailOrderCheckedNew, which binds every line and scrolls to the end;
            // DetailSwitchToOldCheckedCommand maps to the method that shows only saved lines.
            get { return new RelayCommand(DetailOrderCheckedNew); }
        }

        public ICommand DetailSwitchToOldCheckedCommand
        {
            get { return new RelayCommand(DetailOrderCheckedAll); }
        }

        public ICommand DetailDeleteALLCommand
        {
            get { return new RelayCommand(DetailDeleteALL); }
        }

        public ICommand DetailMoreCommand
        {
            get { return new RelayCommand(DetailMore); }
        }

        public ICommand DetailPackageCommand
        {
            get { return new RelayCommand(ActionDetailPackage); }
        }

        public ICommand EditPersonCommand
        {
            get { return new RelayCommand(DetailOrderEditPerson); }
        }

        public ICommand BillDiscountCommand
        {
            // Both this command and option 5 of the "more" dialog end in DetailAllDiscount.
            get { return new RelayCommand(DetailBillDiscount); }
        }

        public ICommand AddTempProductCommand
        {
            get { return new RelayCommand(AddTempProduct); }
        }

        public ICommand DetailSelectCombCommand
        {
            get { return new RelayCommand(DetailSelectComb); }
        }

        public ICommand MemberLoginCommand
        {
            get { return new RelayCommand(MemberLogin); }
        }

        public ICommand ProductTypeLevel2PageDownCommand
        {
            get { return new RelayCommand(LevelTypeLevel2PageDown); }
        }

        public ICommand ProductTypeLevel2PageUpCommand
        {
            get { return new RelayCommand(LevelTypeLevel2PageUp); }
        }

        public ICommand SelectedProductTypeLevel2Command
        {
            // A second-level choice only refreshes the products; it reloads no category list.
            get { return new RelayCommand(LoadProductList2); }
        }

        #endregion

        #region 构造函数和方法

        /// <summary>
        /// Order matters here: the category page size must exist before LoadLevel1TypeList computes
        /// its page total, and InitProductPageSize must fix productPageSize before the first
        /// product query that LoadLevel2TypeList starts. FastFoodFlag is still 0 at this point, so
        /// product tiles are sized for table mode.
        /// </summary>
        public ResevrePosManageViewModel(Action goback, DelegateTableOrderSuccess successAction, List<t_sale_detail_tmpDto> t_sale_detaillist)
        {
            //动作
            actGoBack = goback;
            actOrderSuccess = successAction;

            //商品分类部分
            InitProductTypePageSize();
            //初始化商品列表
            InitProductPageSize(770d, 594d);
            //加载一级商品类
            LoadLevel1TypeList();
            //加载商品列表
            if (BindProductTypeList.Count > 0)
            {
                // Selecting the first entry, the inserted "全部分类", and loading its second level
                // gives the screen an initial product list without a click.
                SelectProductType = BindProductTypeList[0];
                LoadLevel2TypeList();
            }

            //如果有详单数据， 生成详单数据
            if (t_sale_detaillist != null && t_sale_detaillist.Count > 0)
            {
                // DetailList takes the caller's list object itself, so later adds, removes and
                // SetEmptyTable's Clear act on the caller's list as well.
                DetailList = t_sale_detaillist;
                BindDetailList = DravaTro.ViewModelHelper.BaseHelper.ToObservableCollection(t_sale_detaillist);
            }
        }
        #region 1 商品分类

        public void InitProductTypePageSize()
        {
            // Works out how many category tiles fit in one row, 120 units per tile with 4 units of
            // spacing each. Example: MainWidth 1366 gives tw = 668, pagesize = 5 and an item width
            // of (668 − 20) / 5 = 129.6. The width has to leave at least 120 so pagesize is at
            // least 1, because both category page counts divide by it.
            var tw = CommViewModel.MainWidth - 60 - 426 - 102 - 50 - 50 - 10;

            var pagesize = (int)(tw / 120);
            ProductTypeItemWidth = (((tw) - (pagesize * 4)) / pagesize);
            productTypePageSize = pagesize;
        }

        private void LoadLevel1TypeList()
        {
            ProductTypeList = busProduct.GetLevel1TypeList();

            // The extra entry has id 0 and no typeid; when it is chosen, ProductListLevel2 hides
            // the second level and the product query receives it as the filter.
            t_bi_typeDto t = new t_bi_typeDto() { id = 0, name = "全部分类" };
            ProductTypeList.Insert(0, t);

            productTypeRowTotal = ProductTypeList.Count;
            // Ceiling division over the list including the extra entry. Example: 11 categories
            // plus "全部分类" give 12 rows; with a page size of 5, 12 / 5 = 2 plus 1 for the remainder
            // makes 3 pages.
            productTypePageTotal = productTypeRowTotal / productTypePageSize + (productTypeRowTotal % productTypePageSize > 0 ? 1 : 0);
            SelectTypePage(1);
        }

        /// <summary>
        /// 选择一级商品类
        /// </summary>
        /// <param name="pageIndex"></param>
        private void SelectTypePage(int pageIndex)
        {
            // The current choice is remembered before the page's items are replaced; below, the
            // item with the same typeid is reselected if it is on the new page, otherwise
            // SelectProductType keeps pointing at an item no longer shown.
            if (SelectProductType != null)
            {
                typelevel1Select = SelectProductType;
            }
            BindProductTypeList = BaseHelper.ToObservableCollection(ProductTypeList.Skip((pageIndex - 1) * productTypePageSize).Take(productTypePageSize));
            productTypeIndex = pageIndex;
            if (typelevel1Select != null)
            {
                var kk = BindProductTypeList.FirstOrDefault(c => c.typeid == typelevel1Select.typeid);
                if (kk != null)
                {
                    SelectProductType = kk;
                }
            }
        }

        /// <summary>
        /// 写到线程内，提高界面响应速度
        /// </summary>
        private void LevelTypePageDown()
        {
            // LevelTypePageDownTask runs on a thread-pool thread, so SelectTypePage assigns the
            // bound collection and selection from that thread.
            Task.Run(LevelTypePageDownTask);
        }

        /// <summary>
        /// 写到线程内，提高界面响应速度
        /// </summary>
        private void LevelTypePageUp()
        {
            Task.Run(LevelTypePageUpTask);
        }

        /// <summary>
        /// 一级商品类下一页
        /// </summary>
        private void LevelTypePageDownTask()
        {
            // Moves forward only while the current page is below the total; with a total of 0
            // nothing happens.
            if (productTypeIndex > 0 && productTypeIndex < productTypePageTotal)
            {
                SelectTypePage(productTypeIndex + 1);
            }
        }

        /// <summary>
        /// 一级商品类上一页
        /// </summary>
        private void LevelTypePageUpTask()
        {
            // Page 1 is the floor; going back from it does nothing.
            if (productTypeIndex > 1)
            {
                SelectTypePage(productTypeIndex - 1);
            }
        }

        private void LoadLevel2TypeList()
        {
            // Clearing the second-level choice first makes the product query started by
            // RefreshProductList filter by the first-level category. ProductListLevel2 and that
            // query then run as separate tasks with no ordering between them.
            SelectProductTypeLevel2 = null;
            ProductListLevel2(SelectProductType);
            RefreshProductList();
            // Recorded after both loads have started so SelectTypePage can restore this category
            // when the user pages the strip.
            typelevel1Select = SelectProductType;
        }

        /// <summary>
        /// 加载二级商品类
        /// </summary>
        /// <param name="_productTypeDto"></param>
        private void ProductListLevel2(t_bi_typeDto _productTypeDto)
        {
            Task.Run(() =>
            {
                // The lookup runs before the typeid check, so the "全部分类" entry also triggers a
                // query; a null or empty result, or a blank typeid, hides the second-level row and
                // clears its selection.
                ProductTypeLevel2List = busProduct.GetLevel2TypeList(_productTypeDto.typeid);
                if ((ProductTypeLevel2List == null) || (ProductTypeLevel2List.Count <= 0) || (string.IsNullOrWhiteSpace(_productTypeDto.typeid)))
                {
                    ProductTypeLevel2Visibility = Visibility.Collapsed;
                    SelectProductTypeLevel2 = null;
                    typelevel2Select = null;

                    // Without a second-level row, product tiles get the taller height from
                    // InitProductPageSize; the branch below switches to the height that leaves 50
                    // units for the row.
                    StyleCommon.CommControls.XamlBindingHelper.ProductListItemHeight = productListItemHeightTmp1;

                    return;
                }

                ProductTypeLevel2Visibility = Visibility.Visible;
                StyleCommon.CommControls.XamlBindingHelper.ProductListItemHeight = productListItemHeightTmp2;
                // "全部" has id 0, so selecting it makes ProductListPageTask use the first-level
                // category.
                ProductTypeLevel2List.Insert(0, new t_bi_typeDto() { id = 0, name = "全部" });
                level2RowTotal = ProductTypeLevel2List.Count;
                // Uses the first-level page size, not productTypeLevel2PageSize. Example: 8
                // children plus "全部" make 9 rows; at 5 per page that is 1 + 1 = 2 pages.
                level2PageTotal = level2RowTotal / productTypePageSize + (level2RowTotal % productTypePageSize > 0 ? 1 : 0);
                SelectTypePageLevel2(1);
            });
        }

        /// <summary>
        /// 选择二级商品类
        /// </summary>
        /// <param name="pageIndex"></param>
        private void SelectTypePageLevel2(int pageIndex)
        {
            //临时保存当前的选择类，确保页面重置时，选中类不被清除
            if (SelectProductTypeLevel2 != null)
            {
                typelevel2Select = SelectProductTypeLevel2;
            }
            // The collection is rebuilt on the UI dispatcher because this method is reached from
            // worker tasks. On page 1 the first entry ("全部") becomes the default, but a remembered
            // typelevel2Select found on the page overrides it afterwards.
            Application.Current.Dispatcher.Invoke(() =>
            {
                BindProductTypeLevel2List = BaseHelper.ToObservableCollection(ProductTypeLevel2List.Skip((pageIndex - 1) * productTypePageSize).Take(productTypePageSize));
                if (pageIndex == 1 && BindProductTypeLevel2List.Count > 0)
                {
                    SelectProductTypeLevel2 = BindProductTypeLevel2List[0];
                }
            });
            productTypeLevel2Index = pageIndex;
            // This lookup runs after Invoke has returned, so it searches the newly bound page.
            if (typelevel2Select != null)
            {
                var kk = BindProductTypeLevel2List.FirstOrDefault(c => c.typeid == typelevel2Select.typeid);
                if (kk != null)
                {
                    SelectProductTypeLevel2 = kk;
                }
            }
        }

        /// <summary>
        /// 写到线程内，提高界面响应速度
        /// </summary>
        private void LevelTypeLevel2PageDown()
        {
            // Like the first level, the paging task runs on a thread-pool thread and
            // SelectTypePageLevel2 marshals the rebinding itself.
            Task.Run(LevelTypeLevel2PageDownTask);
        }

        /// <summary>
        /// 写到线程内，提高界面响应速度
        /// </summary>
        private void LevelTypeLevel2PageUp()
        {
            Task.Run(LevelTypeLevel2PageUpTask);
        }

        /// <summary>
        /// 二级商品类下一页
        /// </summary>
        private void LevelTypeLevel2PageDownTask()
        {
            // Same bounds as the first level: forward only while below level2PageTotal.
            if (productTypeLevel2Index > 0 && productTypeLevel2Index < level2PageTotal)
            {
                SelectTypePageLevel2(productTypeLevel2Index + 1);
            }
        }

        /// <summary>
        /// 二级商品类上一页
        /// </summary>
        private void LevelTypeLevel2PageUpTask()
        {
            // Page 1 is the floor for the second level too.
            if (productTypeLevel2Index > 1)
            {
                SelectTypePageLevel2(productTypeLevel2Index - 1);
            }
        }

        private void LoadProductList2()
        {
            RefreshProductList();
            // Remembered after the refresh starts so SelectTypePageLevel2 can restore this choice
            // when the strip is paged.
            typelevel2Select = SelectProductTypeLevel2;
        }

        #endregion

        #region 2 商品

        //商品项高度（无二级分类/有二级分类）
        private double productListItemHeightTmp1 = 0f;
        /// <summary>
        /// Tile height when a second-level row is shown: the same formula with 50 units taken off
        /// the available height. ProductListLevel2 switches XamlBindingHelper.ProductListItemHeight
        /// between this value and the one above.
        /// </summary>
        private double productListItemHeightTmp2 = 0f;

        /// <summary>
        /// 初始化商品分页尺寸
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void InitProductPageSize(double width, double height)
        {
            //计数
            int rowCount = 0, colCount = 0;
            // ProShowStyleClo is read into rowCount and ProShowStyleCell into colCount;
            // int.TryParse leaves 0 for bad text, which falls through to the screen-based layout
            // below.
            if (!string.IsNullOrWhiteSpace(CommBusiness.orderDishesParam.ProShowStyleClo))
            {
                int.TryParse(CommBusiness.orderDishesParam.ProShowStyleClo, out rowCount);
            }
            if (!string.IsNullOrWhiteSpace(CommBusiness.orderDishesParam.ProShowStyleCell))
            {
                int.TryParse(CommBusiness.orderDishesParam.ProShowStyleCell, out colCount);
            }


            // Available space comes from the primary screen size minus fixed margins.
            double windowwidth = SystemParameters.PrimaryScreenWidth;
            double windowheight = SystemParameters.PrimaryScreenHeight;

            //可用区域总宽度
            var viewWidth = (windowwidth - 60 - 426 - 102);
            //可用区域总高度
            var viewheight = (windowheight - 47 - 55 - 70);
            //快餐模式时
            if (FastFoodFlag == 1)
            {
                // Fast-food mode takes another 66 units of height; FastFoodFlag must already be 1
                // when this runs for it to apply.
                viewheight = viewheight - 66;
            }

            if (colCount == 0 || rowCount == 0)
            {
                // Example on a 1920 × 1080 screen: viewWidth = 1332 and viewheight = 908, giving 6
                // rows (908 / 145) and 11 columns (1332 / 119).
                rowCount = (int)(viewheight / 145);
                colCount = (int)(viewWidth / 119);

                //实际商品单位宽度
                StyleCommon.CommControls.XamlBindingHelper.ProductListItemWidth = ((viewWidth) - (colCount * 9) - 10) / colCount;
                StyleCommon.CommControls.XamlBindingHelper.ProductListItemHeight = ((viewheight) - (rowCount * 9) - 20) / rowCount;

                productListItemHeightTmp1 = StyleCommon.CommControls.XamlBindingHelper.ProductListItemHeight;
                productListItemHeightTmp2 = ((viewheight) - 50 - (rowCount * 9) - 20) / rowCount;
            }
            else
            {
                //实际商品单位宽度
                StyleCommon.CommControls.XamlBindingHelper.ProductListItemWidth = ((viewWidth) - (colCount * 9) - 10) / colCount;
                StyleCommon.CommControls.XamlBindingHelper.ProductListItemHeight = ((viewheight) - (rowCount * 9) - 20) / rowCount;

                productListItemHeightTmp1 = StyleCommon.CommControls.XamlBindingHelper.ProductListItemHeight;
                productListItemHeightTmp2 = ((viewheight) - 50 - (rowCount * 9) - 20) / rowCount;
            }

            // With the example above a page holds 66 products; this value is the page size sent to
            // GetBindProductList.
            productPageSize = rowCount * colCount;//更正每页的数量
        }

        /// <summary>
        /// 刷新商品列表
        /// </summary>
        public void RefreshProductList()
        {
            // Always restarts at page 1, the only page on which ProductListPageTask refreshes the
            // totals.
            ProductListPageNum(1);
        }

        /// <summary>
        /// 商品列表查询
        /// </summary>
        /// <param name="pageIndex"></param>
        private void ProductListPageNum(int pageIndex)
        {
            // productIndex is set before the task starts, so the task queries the page requested
            // here.
            productIndex = pageIndex;
            ProductListPage();
        }

        /// <summary>
        /// 加载商品
        /// </summary>
        private void ProductListPage()
        {
            Task.Run(ProductListPageTask);
        }

        /// <summary>
        /// 查询商品并绑定
        /// </summary>
        private void ProductListPageTask()
        {
            // A second-level choice is used only when its id is above 0, so null or the "全部" entry
            // falls back to the first-level category.
            var productType = SelectProductType;
            if (SelectProductTypeLevel2 != null && SelectProductTypeLevel2.id > 0)
            {
                productType = SelectProductTypeLevel2;
            }

            // ArrayData is read as object[]: [0] total rows, [1] total pages, [2] the product
            // list. A failed result or a null array returns early and leaves the current list on
            // screen.
            var result = busProduct.GetBindProductList(productType, InputCode, productPageSize, productIndex, 0);
            if (!result.Success)
            {
                return;
            }
            var arrayData = (object[])result.ArrayData;
            if (arrayData == null)
            {
                return;
            }

            // Totals are taken only on page 1; later pages keep them, so the paging bounds come
            // from the last refresh.
            if (productIndex == 1)
            {
                productTotal = 0;
                if (arrayData[0] != null)
                {
                    productTotal = Convert.ToInt32(arrayData[0]);
                }
                productPageTotal = 0;
                if (arrayData[1] != null)
                {
                    productPageTotal = Convert.ToInt32(arrayData[1]);
                }
            }

            // Cleared first so the view empties even when no list comes back, then replaced on the
            // dispatcher.
            Application.Current.Dispatcher.Invoke(() =>
            {
                BindProductList.Clear();
                if (arrayData[2] != null)
                {
                    BindProductList = BaseHelper.ToObservableCollection((List<t_bi_productDto>)arrayData[2]);
                }
            });

            // Reselects the last clicked product when it appears on this page, matched by
            // productid.
            if (typetmp1 != null)
            {
                var kk = BindProductList.FirstOrDefault(c => c.productid == typetmp1.productid);
                if (kk != null)
                {
                    SelectProduct = kk;
                }
            }
        }

        private void SelectProductPageUp()
        {
            // Page 1 is the floor; each move starts a new background query.
            if (productIndex > 1)
            {
                ProductListPageNum(productIndex - 1);
            }
        }

        private void SelectProductPageDown()
        {
            // Forward only while below productPageTotal, which stays 0 until a page-1 query
            // succeeds.
            if ((productIndex > 0) && (productIndex < productPageTotal))
            {
                ProductListPageNum(productIndex + 1);
            }
        }

        /// <summary>
        /// 点击选中商品
        /// </summary>
        private void ActionSelectedProduct()
        {
            // Remembered so later product refreshes reselect it. SelectProduct must be set, since
            // ProductCommand reads its name.
            typetmp1 = SelectProduct;
            ProductCommand(SelectProduct);
        }

        #endregion

        #region 3 详单

        /// <summary>
        /// 设置当前餐台
        /// </summary>
        /// <param name="_tmpDto"></param>
        private void SetCurrentTable(tableMasterTmpDto _tmpDto)
        {
            // A table header means table mode: a DeepClone of it is stored, its saved lines load
            // in the background, and a stored vipid triggers a member lookup. Null means fast-food
            // mode with a fresh empty header.
            if (_tmpDto != null)
            {
                FastFoodFlag = 0;
                CurrentTable = _tmpDto.DeepClone();
                Log4NetService.NotesToFile("餐台收银管理--设置当前台数：" + CurrentTable.name);
                LoadDetailTask();
                if (!string.IsNullOrWhiteSpace(CurrentTable.tmp.vipid))
                {
                    LoadVipInfo();
                }
            }
            else
            {
                //快餐
                FastFoodFlag = 1;

                SetEmptyTable();
            }
        }

        /// <summary>
        /// 载入详单
        /// </summary>
        private void LoadDetailTask()
        {
            Task.Run(() =>
            {
                // Saved lines for this table come from the host business wrapped in an
                // UpSaleMasterTmpParmDto; a failure or null data leaves DetailList as it is.
                var tmpresult = busHostTableDetailTmp.GetDetailList(CurrentTable, false);

                if (!tmpresult.Success)
                {
                    return;
                }
                if (tmpresult.Data == null)
                {
                    return;
                }
                var detailTmps = (tmpresult.Data as UpSaleMasterTmpParmDto).detailList;
                if (detailTmps.Count > 0)
                {
                    // Appended, not replaced, so lines already in DetailList remain. When no
                    // unsaved (id 0) line is present afterwards, only saved lines are bound, on
                    // the UI thread.
                    DetailList.AddRange(detailTmps);

                    CalcMasterTotal();

                    if (!DetailList.Any(c => c.id == 0))
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            DetailOrderCheckedAll();
                        });
                    }
                }
            });
        }

        /// <summary>
        /// 取会员信息
        /// </summary>
        private void LoadVipInfo()
        {
            Task.Run(() =>
            {
                // Member is assigned on the worker thread; its setter raises both Member and the
                // login caption.
                var resultVip = busApiMember.GetMemberInfo(CurrentTable.tmp.vipid);
                Member = resultVip;
            });
        }

        /// <summary>
        /// 绑定所有详单
        /// </summary>
        private void DetailOrderCheckedNew()
        {
            // Flag 0: binds every line, saved and new, then asks the view to scroll to the last
            // line through _actDetailShowLastPage when one is set.
            DetailOrderCheckedFlag = 0;
            BindDetailList = BaseHelper.ToObservableCollection(DetailList);
            if (_actDetailShowLastPage != null)
            {
                _actDetailShowLastPage();
            }
        }

        /// <summary>
        /// 绑定已下单详单
        /// </summary>
        private void DetailOrderCheckedAll()
        {
            // Flag 1: binds only saved lines (id > 0), so new lines are hidden until they are
            // saved.
            DetailOrderCheckedFlag = 1;
            BindDetailList = BaseHelper.ToObservableCollection(DetailList.FindAll(c => c.id > 0));
        }

        /// <summary>
        /// 点击产品
        /// </summary>
        /// <param name="productDto"></param>
        public void ProductCommand(t_bi_productDto productDto)
        {
            InputCode = "";
            // Clearing SettleAmtInfo removes the previous payment summary once a new order starts.
            SettleAmtInfo = null;
            Log4NetService.NotesToFile("ProductCommand 产品：" + productDto.name + " 点击开始");

            var dtoObj = busSaleDetailTmp.NewSaleDetailTmpDto(productDto);

            // Stock-warning check for a quantity of 1; when it fails the line is dropped before
            // any dialog opens.
            var checkDishes = PosManageHelper.CheckProductWarn(dtoObj, 1, true);
            if (!checkDishes.Success)
            {
                return;
            }

            ProductCommandTask(dtoObj);
        }
        private void ProductCommandTask(t_sale_detail_tmpDto detailTmpDto)
        {
            //是否有做法配置
            var count = busProduct.QueryProductCookCount(detailTmpDto.productid);
            // Products with cook options or specs open the cook dialog in cash mode (0), and
            // cancelling it drops the line. Because the new line is not yet in DetailList,
            // apply-to-all choices in that dialog only touch lines already in the list.
            var countSpc = busProduct.QueryProductSpecCount(detailTmpDto.productid);
            if (count > 0 || countSpc > 0)
            {
                //数量确认
                var result = EditUnitCook(detailTmpDto, 0);
                if (result < 0)
                {
                    return;
                }
            }

            var combDetailList = new List<t_bi_comb_setDto>();
            // Combo products need their components picked; cancelling drops the line, confirming
            // collects the chosen components.
            if (detailTmpDto.combflag == 1)
            {
                PosCombSelectView posCombSelectView = new PosCombSelectView(detailTmpDto, null);
                var dialogResult = posCombSelectView.ShowDialog(OwnerWindow);
                if (dialogResult == false)
                {
                    return;
                }

                var vm = (PosCombSelectViewModel)posCombSelectView.DataContext;
                combDetailList.AddRange(vm.ReturnCombDetailList);
            }

            // Prices are reloaded for the current member (null when none) before the line is
            // calculated and added.
            busSaleDetailTmp.ReloadPrice(detailTmpDto, Member, false);
            CalcDetail(detailTmpDto);

            // The parent goes in before its components so they can be linked to it through its
            // onlyid.
            DetailListAdd(detailTmpDto);

            if (detailTmpDto.combflag == 1 && combDetailList.Count > 0)
            {
                //明细详单临时
                AddCombDetail(detailTmpDto, combDetailList);
            }

            CalcMasterTotal();

            // Rebinds all lines and scrolls to the end so the new line is visible.
            DetailOrderCheckedNew();
        }

        /// <summary>
        /// 添加一个详单
        /// </summary>
        /// <param name="detailDto"></param> 
        public void DetailListAdd(t_sale_detail_tmpDto detailDto)
        {
            // The header's tmp part is passed along with the list; how the line is stamped and
            // stored is decided by the sale-detail business.
            busSaleDetailTmp.DetailListAdd(CurrentTable.tmp, DetailList, detailDto);
        }

        /// <summary>
        /// 添加一个套餐明细详单
        /// </summary>
        /// <param name="detailDto"></param>
        /// <param name="combDetailList"></param>
        public void AddCombDetail(t_sale_detail_tmpDto detailDto, List<t_bi_comb_setDto> combDetailList)
        {
            // Each chosen component becomes a child line: combflag 0 marks it as a child, combid
            // holds the parent's onlyid (the key DetailDeleteTask, DetailComRefund and
            // DetailSelectComb search by), rrprice is set to 0 and qty comes from inputqty. No
            // per-line calculation runs here; callers recompute the header.
            foreach (var combDetail in combDetailList)
            {
                //餐台主单临时详细
                t_sale_detail_tmpDto combTmpDto = busSaleDetailTmp.NewSaleDetailTmpDto(combDetail);
                //初始化套餐参数
                combTmpDto.combflag = 0;
                combTmpDto.combid = detailDto.onlyid;
                combTmpDto.combproductid = detailDto.productid;
                combTmpDto.combgroupid = combDetail.groupid;
                combTmpDto.rrprice = 0;
                //套餐里明细数量
                combTmpDto.qty = combDetail.inputqty;
                DetailListAdd(combTmpDto);
            }
        }

        /// <summary>
        /// 重算主单
        /// </summary>
        public void CalcMasterTotal()
        {
            // Recomputes the header totals from every line in DetailList; almost every edit ends
            // here, often more than once.
            busSaleMasterTmp.MasterCalc(CurrentTable, DetailList);
        }

        /// <summary>
        /// 返回
        /// </summary>
        public void ActionTablePosGoBack()
        {
            Log4NetService.NotesToFile("餐台收银管理--点击返回");
            // actGoBack is invoked without a null check, so the constructor's goback must not be
            // null for this command.
            actGoBack();
        }

        /// <summary>
        /// 详单  数量 加号
        /// </summary>
        public void ActionDetailNumAdd()
        {
            if (CurrentDetail == null) return;

            // A negative result from CheckEditQty blocks the quantity change.
            var checkEdit = PosManageHelper.CheckEditQty(CurrentDetail);
            if (checkEdit < 0)
            {
                return;
            }

            //是否负单
            int negativeFlag = (CurrentDetail.qty >= 0 ? 1 : -1);//正负数加减
            // The sign is kept and the size grows by one: 2 becomes 3, and a refund line of −2
            // becomes −3.
            decimal qty = Math.Abs(CurrentDetail.qty) + 1;

            EditQty(CurrentDetail, qty * negativeFlag);
        }

        /// <summary>
        /// 详单  数量 减号
        /// </summary>
        private void DetailNumDec()
        {
            if (CurrentDetail == null) return;

            var checkEdit = PosManageHelper.CheckEditQty(CurrentDetail);
            if (checkEdit < 0)
            {
                return;
            }

            //是否负单
            int negativeFlag = (CurrentDetail.qty >= 0 ? 1 : -1);//正负数加减
            // The size shrinks by one with the sign kept: 3 becomes 2, −3 becomes −2. Reaching
            // exactly 0 deletes the line through DetailDelete instead of keeping a zero-quantity
            // line.
            decimal qty = Math.Abs(CurrentDetail.qty) - 1;
            if (qty == 0)
            {
                DetailDelete();
                return;
            }

            EditQty(CurrentDetail, qty * negativeFlag);
        }

        /// <summary>
        /// 详单  数量 编辑
        /// </summary>
        private void DetailNumEdit()
        {
            if (CurrentDetail == null) return;

            var checkEdit = PosManageHelper.CheckEditQty(CurrentDetail);
            if (checkEdit < 0)
            {
                return;
            }

            PosEditQtyView posEditQtyView = new PosEditQtyView(CurrentDetail);
            var dialogResult = posEditQtyView.ShowDialog(OwnerWindow);
            // Only a confirmed dialog applies the typed quantity; no stock check runs for it here.
            if (dialogResult == true)
            {
                var vm = (PosEditQtyViewModel)posEditQtyView.DataContext;
                EditQty(CurrentDetail, vm.Qty);
            }
        }

        /// <summary>
        /// 编辑数量
        /// </summary>
        /// <param name="detailDto"></param>
        /// <param name="qty"></param>
        public void EditQty(t_sale_detail_tmpDto detailDto, decimal qty)
        {
            // Sets the quantity and recalculates the line and the header; this method does no
            // validation of its own.
            detailDto.qty = qty;
            CalcDetail(detailDto);
        }

        /// <summary>
        /// 详单  做法备注
        /// </summary>
        private void DetailUnitMemo()
        {
            if (CurrentDetail == null) return;

            // Edit mode (1); the return value is not needed here because a cancel simply changes
            // nothing.
            EditUnitCook(CurrentDetail, 1);
        }

        /// <summary>
        /// 编辑做法
        /// </summary>
        /// <param name="detail"></param>
        /// <param name="useType">使用方式 0 收银 1 编辑 2 口味方案</param>
        private int EditUnitCook(t_sale_detail_tmpDto detail, int useType = 0)
        {
            PosUnitCookView posUnitCookView = new PosUnitCookView(detail, useType);
            var dialogResult = posUnitCookView.ShowDialog(OwnerWindow);
            // Returns −1 on cancel so ProductCommandTask can drop a new line, and 1 otherwise.
            if (dialogResult == false)
            {
                return -1;
            }

            var vm = (PosUnitCookViewModel)posUnitCookView.DataContext;
            // A chosen spec replaces spec id and name and sets both sell and real price to the
            // spec's price before the line is recalculated.
            if (vm.SelectProductSpec != null)
            {
                detail.specid = vm.SelectProductSpec.specid;
                detail.specname = vm.SelectProductSpec.specname;
                detail.sellprice = vm.SelectProductSpec.sellprice; //减价与加价已记录在cookdiscount中
                detail.rrprice = vm.SelectProductSpec.sellprice;   //减价与加价已记录在cookdiscount中
                CalcDetail(detail);
            }
            // CookApplyType 1 sets this line's cooks, 2 copies the returned cooks to every unsaved
            // line, 3 clears the cooks of every unsaved line; any other value leaves cooks
            // unchanged.
            switch (vm.CookApplyType)
            {
                //更改单条记录
                case 1:
                    ChangeDetailCook(detail, vm.ReturnCookList);
                    break;
                //更改所有记录
                case 2:
                    ChangeAllDetailCook(vm.ReturnCookList);
                    break;
                //更改新记录
                case 3:
                    ChangeAllDetailCook();
                    break;
            }

            return 1;
        }

        /// <summary>
        /// 修改详单做法
        /// </summary>
        /// <param name="detail"></param>
        /// <param name="cookList"></param>
        private void ChangeDetailCook(t_sale_detail_tmpDto detail, List<t_product_cookDto> cookList)
        {
            //删除原有做法
            if (detail.cooklist == null)
            {
                // Cooks are replaced, not merged; a missing list is created first.
                detail.cooklist = new List<t_sale_cook_tmpDto>();
            }
            else
            {
                detail.cooklist.Clear();
            }
            //添加新做法
            foreach (var cook in cookList)
            {
                // Each cook is tied to its line through the line's saleid and onlyid.
                t_sale_cook_tmpDto tmpDto = busSaleDetailTmp.NewSaleCookTmpDto(cook);
                tmpDto.saleid = detail.saleid;
                tmpDto.onlyid = detail.onlyid;
                detail.cooklist.Add(tmpDto);
            }
            // The line is recalculated before cooktext is rebuilt, then the header is recomputed.
            CalcDetail(detail);
            //详单做法展示
            detail.cooktext = busSaleDetailTmp.GetCookDesc(detail.cooklist);
            //重算数据
            CalcMasterTotal();
        }

        private void ChangeAllDetailCook(List<t_product_cookDto> cookList)
        {
            foreach (var detail in DetailList)
            {
                // Only unsaved lines (id 0) are changed; saved lines keep their cooks.
                if (detail.id == 0)
                {
                    ChangeDetailCook(detail, cookList);
                }
            }
        }

        private void ChangeAllDetailCook()
        {
            // An empty list, so every unsaved line ends up with no cooks at all.
            List<t_product_cookDto> cookList = new List<t_product_cookDto>();
            foreach (var detail in DetailList)
            {
                if (detail.id == 0)
                {
                    ChangeDetailCook(detail, cookList);
                }
            }
        }

        /// <summary>
        /// 详单  打包
        /// </summary>
        private void ActionDetailPackage()
        {
            if (CurrentDetail == null) return;

            // A negative result from CheckDetailPackage blocks packaging.
            if (PosManageHelper.CheckDetailPackage(CurrentDetail) < 0)
            {
                return;
            }

            PosDetailPackageView posDetailPackageView = new PosDetailPackageView(CurrentDetail);
            var dialogResult = posDetailPackageView.ShowDialog();
            if (dialogResult == false)
            {
                return;
            }
            var vm = (PosDetailPackageViewModel)posDetailPackageView.DataContext;
            // ReturnType 1 sets the packaging fee, 2 removes it; other values do nothing.
            switch (vm.ReturnType)
            {
                //打包
                case 1:
                    DetailPackage(CurrentDetail, vm.Price);
                    break;
                //取消打包
                case 2:
                    CancelPackage(CurrentDetail);
                    break;
            }
        }

        /// <summary>
        /// 设置详单打包费
        /// </summary>
        /// <param name="detailTmpDto"></param>
        /// <param name="packageAmt"></param>
        public void DetailPackage(t_sale_detail_tmpDto detailTmpDto, decimal packageAmt)
        {
            t_sale_cook_tmpDto packageCook = null;
            if (detailTmpDto.cooklist != null && detailTmpDto.cooklist.Count > 0)
            {
                // Packaging is stored as a cook entry with Constants.PackageCookCode; only the
                // first such entry is looked up, so repeating the action updates its price instead
                // of adding another.
                packageCook = detailTmpDto.cooklist.FirstOrDefault(c => !string.IsNullOrWhiteSpace(c.code) && c.code.Equals(Constants.PackageCookCode));
            }
            if (packageCook == null)
            {
                // A new packaging entry has quantity 1, ptype 1 and the fee as its price, and is
                // tied to the line by saleid and onlyid.
                packageCook = new t_sale_cook_tmpDto();
                packageCook.code = Constants.PackageCookCode;
                packageCook.name = "打包";
                packageCook.qty = 1;
                packageCook.ptype = 1;
                packageCook.price = packageAmt;
                packageCook.saleid = detailTmpDto.saleid;
                packageCook.onlyid = detailTmpDto.onlyid;
                if (detailTmpDto.cooklist == null)
                {
                    detailTmpDto.cooklist = new List<t_sale_cook_tmpDto>();
                }
                detailTmpDto.cooklist.Add(packageCook);
            }
            else
            {
                packageCook.price = packageAmt;
            }
            //详单做法展示
            detailTmpDto.cooktext = busSaleDetailTmp.GetCookDesc(detailTmpDto.cooklist);
            // The cook text is rebuilt first, then the line and the header are recalculated so the
            // fee shows in the totals.
            CalcDetail(detailTmpDto);
            //重算数据
            CalcMasterTotal();
            Log4NetService.NotesToFile(string.Format("打包 产品:{0}; 打包费:{1}", detailTmpDto.productname, packageAmt));
        }

        /// <summary>
        /// 取消详单打包
        /// </summary>
        /// <param name="detailTmpDto"></param>
        public void CancelPackage(t_sale_detail_tmpDto detailTmpDto)
        {
            // Nothing to remove when there are no cooks or no packaging entry; the line is then
            // left untouched.
            if (detailTmpDto.cooklist == null || detailTmpDto.cooklist.Count <= 0)
            {
                return;
            }
            var packageCook = detailTmpDto.cooklist.FirstOrDefault(c => !string.IsNullOrWhiteSpace(c.code) && c.code.Equals(Constants.PackageCookCode));
            if (packageCook == null)
            {
                return;
            }
            detailTmpDto.cooklist.Remove(packageCook);
            //详单做法展示
            detailTmpDto.cooktext = busSaleDetailTmp.GetCookDesc(detailTmpDto.cooklist);
            CalcDetail(detailTmpDto);
            //重算数据
            CalcMasterTotal();
            Log4NetService.NotesToFile("取消打包 产品:" + detailTmpDto.productname);
        }

        /// <summary>
        /// 详单  删除
        /// </summary>
        private void DetailDelete()
        {
            if (CurrentDetail == null) return;

            // A negative result from CheckDetailDelete blocks the deletion.
            var checkrt = PosManageHelper.CheckDetailDelete(CurrentDetail);
            if (checkrt < 0)
            {
                return;
            }

            DetailDeleteTask(CurrentDetail);

            //重算详单数据
            CalcMasterTotal();

            //刷新详单界面
            DetailOrderCheckedNew();
        }

        /// <summary>
        /// 详单 单个 删除
        /// </summary>
        /// <param name="detailTmpDto"></param>
        private void DetailDeleteTask(t_sale_detail_tmpDto detailTmpDto)
        {
            // Taken before removal because child lines are found by this onlyid afterwards.
            string onlyId = detailTmpDto.onlyid;

            Log4NetService.NotesToFile("删除详单编码：" + detailTmpDto.productname + "; 数量:" + detailTmpDto.qty + "; 单价:" + detailTmpDto.rrprice + "; 金额:" + detailTmpDto.rramt);

            DetailList.Remove(detailTmpDto);

            //如果是套餐，删除套餐子商品详单
            if (detailTmpDto.combflag == 1)
            {
                //删除套餐子商品详单
                for (int i = DetailList.Count - 1; i >= 0; i--)
                {
                    // The loop walks backwards so removing an item does not shift the ones still
                    // to be checked. Deleting a child line on its own leaves its parent in place.
                    if (!string.IsNullOrWhiteSpace(DetailList[i].combid) && (DetailList[i].combid.Equals(onlyId)))
                    {
                        Log4NetService.NotesToFile("    套餐子明细：" + DetailList[i].productname + "; 数量:" + DetailList[i].qty + "; 单价:" + detailTmpDto.rrprice + "; 金额:" + detailTmpDto.rramt);
                        DetailList.Remove(DetailList[i]);
                    }
                }
            }
        }

        /// <summary>
        /// 详单  单品折扣
        /// </summary>
        private void DetailDiscount()
        {
            if (CurrentDetail == null) return;
            // For a saved line this refuses while unsaved lines exist, as DetailDiscountTask
            // explains.
            if (DetailDiscountTask(CurrentDetail) < 0) return;

            var checkrt = PosManageHelper.CheckDetailDiscount(CurrentDetail);
            if (checkrt < 0)
            {
                return;
            }

            PosDiscountView posDiscountView = new PosDiscountView(CurrentDetail);
            var dialogResult = posDiscountView.ShowDialog(OwnerWindow);
            if (dialogResult == false)
            {
                return;
            }

            var vm = (PosDiscountViewModel)posDiscountView.DataContext;
            //设置折扣默认值
            if (CurrentDetail.discount == vm.Discount)
            {
                // 数据未改变
                return;
            }
            // Choosing the same discount as before has already returned above with nothing saved.
            // The business call applies discount and reason to the line, the header is recomputed,
            // and a saved line is written back at once through ActionSaveTable.
            busSaleDetailTmp.DetailDiscount(CurrentDetail, vm.Discount, vm.Reason);

            //重算数据
            CalcMasterTotal();

            Log4NetService.NotesToFile("产品:" + CurrentDetail.productname + "; 折扣:" + vm.Discount + "; 折后金额:" + CurrentDetail.rramt);

            //更新到数据表中
            if (CurrentDetail.id > 0)
            {
                ActionSaveTable();
            }
        }

        /// <summary>
        /// 详单  改价
        /// </summary>
        private void DetailChangePrice()
        {
            if (CurrentDetail == null) return;
            if (DetailDiscountTask(CurrentDetail) < 0) return;

            var checkrt = PosManageHelper.CheckDetailChangePrice(CurrentDetail);
            if (checkrt < 0)
            {
                return;
            }
            // Kept only for the log entry below.
            var oldprice = CurrentDetail.rrprice;

            PosEditPriceView posEditPriceView = new PosEditPriceView(CurrentDetail);
            var dialogResult = posEditPriceView.ShowDialog(OwnerWindow);
            if (dialogResult == false)
            {
                return;
            }
            var vm = (PosEditPriceViewModel)posEditPriceView.DataContext;
            CurrentDetail.rrprice = vm.Price;
            // A line with a sell price of 0 also takes the new price as its sell price; otherwise
            // only rrprice changes.
            if (CurrentDetail.sellprice == 0)
            {
                CurrentDetail.sellprice = vm.Price;
            }

            CalcDetail(CurrentDetail);

            Log4NetService.NotesToFile("产品:" + CurrentDetail.productname + "; 原价:" + oldprice + "; 新价:" + vm.Price);

            //更新到数据表中
            if (CurrentDetail.id > 0)
            {
                // A saved line is written back immediately; a new line keeps the price until the
                // next save.
                ActionSaveTable();
            }
        }

        /// <summary>
        /// 详单  退菜
        /// </summary>
        private void DetailReturn()
        {
            if (CurrentDetail == null) return;
            // Only saved lines can be returned; new lines (id 0) are ignored here.
            if (CurrentDetail.id == 0) return;
            if (DetailDiscountTask(CurrentDetail) < 0) return;

            var checkrt = PosManageHelper.CheckDetailRefund(CurrentDetail);
            if (checkrt < 0)
            {
                return;
            }

            Log4NetService.NotesToFile("退菜 产品:" + CurrentDetail.ShowProductName);

            PosReturnDishView posReturnDishView = new PosReturnDishView(CurrentDetail);
            var dialogResult = posReturnDishView.ShowDialog(OwnerWindow);
            if (dialogResult == false)
            {
                return;
            }
            var vm = (PosReturnDishViewModel)posReturnDishView.DataContext;
            // Adds a refund line and raises the original's subqty by the returned quantity.
            DetailRefund(CurrentDetail, vm.Qty, vm.Reason);

            //重算数据
            CalcMasterTotal();

            // After a successful save the screen goes back through actGoBack; if saving fails, all
            // lines are rebound so the refund line stays visible.
            if (ActionSaveTable() > 0)
            {
                ActionTablePosGoBack();
                return;
            }
            DetailOrderCheckedNew();
        }

        /// <summary>
        /// 详单  赠送
        /// </summary>
        private void DetailPresent()
        {
            if (CurrentDetail == null) return;
            if (DetailDiscountTask(CurrentDetail) < 0) return;

            var checkrt = PosManageHelper.CheckDetailPresent(CurrentDetail);
            if (checkrt < 0)
            {
                return;
            }

            // presentprice doubles as the toggle state, with 0 meaning not presented. Presenting
            // moves the price into presentprice and sets rrprice to 0 (28 becomes presentprice 28,
            // rrprice 0); undoing moves it back. A negative-quantity line gets presentflag 2
            // either way. A line priced 0 stays in the presenting branch because presentprice
            // remains 0.
            if (CurrentDetail.presentprice == 0)
            {
                PosDetailPersentView posDetailPersentView = new PosDetailPersentView(CurrentDetail);
                var dialogResult = posDetailPersentView.ShowDialog();
                if (dialogResult == false)
                {
                    return;
                }
                var vm = (PosDetailPersentViewModel)posDetailPersentView.DataContext;
                string reason = vm.Reason;

                CurrentDetail.presentprice = CurrentDetail.rrprice;
                if (CurrentDetail.qty < 0)
                {
                    CurrentDetail.presentflag = 2;//负单转赠
                }
                else
                {
                    CurrentDetail.presentflag = 1;
                }
                CurrentDetail.rrprice = 0;

                Log4NetService.NotesToFile("转赠产品编码:" + CurrentDetail.productcode + ";产品名称:" + CurrentDetail.productname + ";数量:" + CurrentDetail.qty);
            }
            else
            {
                if (CurrentDetail.qty < 0)
                {
                    CurrentDetail.presentflag = 2;//负单转赠
                }
                else
                {
                    CurrentDetail.presentflag = 0;
                }
                CurrentDetail.rrprice = CurrentDetail.presentprice;
                CurrentDetail.presentprice = 0;

                Log4NetService.NotesToFile("取消转赠产品编码:" + CurrentDetail.productcode + ";产品名称:" + CurrentDetail.productname + ";数量:" + CurrentDetail.qty);
            }

            // Captions are refreshed before the line is recalculated; a saved line is then written
            // back.
            RefreshButtonContent();
            CalcDetail(CurrentDetail);

            //更新到数据表中
            if (CurrentDetail.id > 0)
            {
                ActionSaveTable();
            }
        }

        /// <summary>
        /// 计算详单
        /// </summary>
        /// <param name="_detailDto"></param>
        public void CalcDetail(t_sale_detail_tmpDto _detailDto)
        {
            // Line figures come from the sale-detail business, and the header is always recomputed
            // afterwards.
            busSaleDetailTmp.DetailCalc(_detailDto);

            //重算数据
            CalcMasterTotal();
        }

        /// <summary>
        /// 详单  挂单
        /// </summary>
        private void DetailHang()
        {
            if (CurrentDetail == null) return;

            // Hanging applies only to unsaved lines with non-negative quantity, and nothing is
            // saved here.
            if (CurrentDetail.id != 0) return;
            if (CurrentDetail.qty < 0) return;

            if (CurrentDetail.hangflag == 1)
            {
                CurrentDetail.hangflag = 0;
                Log4NetService.NotesToFile("挂单 取消产品编码：" + CurrentDetail.productcode + ";产品名称:" + CurrentDetail.productname + ";数量:" + CurrentDetail.qty);
            }
            else
            {
                CurrentDetail.hangflag = 1;
                Log4NetService.NotesToFile("挂单 产品编码：" + CurrentDetail.productcode + ";产品名称:" + CurrentDetail.productname + ";数量:" + CurrentDetail.qty);
            }

            //按钮调整
            RefreshButtonContent();
        }

        /// <summary>
        /// 详单  叫起
        /// </summary>
        private void DetailCall()
        {
            if (CurrentDetail == null) return;
            if (CurrentDetail.id == 0) return;
            if (DetailDiscountTask(CurrentDetail) < 0) return;

            // Calling is allowed only for saved lines that are hung; otherwise a message explains
            // why.
            if (CurrentDetail.hangflag != 1)
            {
                CMessageBox.Show("非挂单商品，不能叫起");
                return;
            }

            if (CurrentDetail.callflag == 1)
            {
                CurrentDetail.callflag = 0;
                Log4NetService.NotesToFile("叫起 取消产品编码：" + CurrentDetail.productcode + ";产品名称:" + CurrentDetail.productname + ";数量:" + CurrentDetail.qty);
            }
            else
            {
                CurrentDetail.callflag = 1;
                // Setting the call also sets hascallflag to 99; clearing the call leaves
                // hascallflag as it was.
                CurrentDetail.hascallflag = 99;
                Log4NetService.NotesToFile("叫起 产品编码：" + CurrentDetail.productcode + ";产品名称:" + CurrentDetail.productname + ";数量:" + CurrentDetail.qty);
            }

            //按钮调整
            RefreshButtonContent();

            //更新到数据表中
            if (CurrentDetail.id > 0)
            {
                ActionSaveTable();
            }
        }

        /// <summary>
        /// 详单  催菜
        /// </summary>
        private void DetailHurry()
        {
            if (CurrentDetail == null) return;
            if (DetailDiscountTask(CurrentDetail) < 0) return;
            // This check comes after DetailDiscountTask, which returns 1 for new lines, so new
            // lines reach this id check and stop here.
            if (CurrentDetail.id == 0) return;

            if (CurrentDetail.urgeflag == 1)
            {
                CurrentDetail.urgeflag = 0;
                Log4NetService.NotesToFile("催菜 取消产品编码：" + CurrentDetail.productcode + ";产品名称:" + CurrentDetail.productname + ";数量:" + CurrentDetail.qty);
            }
            else
            {
                CurrentDetail.urgeflag = 1;
                // Same pattern as calling: setting the urge also sets hasurgeflag to 99, clearing
                // it does not touch hasurgeflag.
                CurrentDetail.hasurgeflag = 99;
                Log4NetService.NotesToFile("催菜 产品编码：" + CurrentDetail.productcode + ";产品名称:" + CurrentDetail.productname + ";数量:" + CurrentDetail.qty);
            }

            //按钮调整
            RefreshButtonContent();

            //更新到数据表中
            if (CurrentDetail.id > 0)
            {
                ActionSaveTable();
            }
        }

        /// <summary>
        /// 刷新 更多显示名
        /// </summary>
        public void RefreshButtonContent()
        {
            #region 赠送

            // Each caption mirrors one field of the selected line: non-zero presentprice, hangflag
            // 1, callflag 1, urgeflag 1; with no selection all four show their default text.
            if (CurrentDetail != null && CurrentDetail.presentprice != 0)
            {
                PresentButtonContent = "取消赠送";
            }
            else
            {
                PresentButtonContent = "赠送";
            }

            #endregion

            #region 挂单

            if ((CurrentDetail != null) && (CurrentDetail.hangflag == 1))
            {
                HangButtonContent = "取消挂单";
            }
            else
            {
                HangButtonContent = "挂单";
            }

            #endregion

            #region 叫起

            if ((CurrentDetail != null) && (CurrentDetail.callflag == 1))
            {
                CallButtonContent = "取消叫起";
            }
            else
            {
                CallButtonContent = "叫起";
            }


            #endregion 

            #region 催菜

            if ((CurrentDetail != null) && (CurrentDetail.urgeflag == 1))
            {
                UrgeButtonContent = "取消催菜";
            }
            else
            {
                UrgeButtonContent = "催菜";
            }

            #endregion

        }

        /// <summary>
        /// 单个商品退菜
        /// </summary>
        /// <param name="detailDto"></param>
        /// <param name="qty"></param>
        /// <param name="reason"></param>
        private void DetailRefund(t_sale_detail_tmpDto detailDto, decimal qty, string reason)
        {
            // The business builds the refund line from the original, the quantity and the reason;
            // the original's subqty then records how much has been returned. Example: a line of 3
            // refunded by 1 gets subqty 1, leaving 2 returnable for DetailOrderRetreat.
            t_sale_detail_tmpDto detailRefundDto = busSaleDetailTmp.GetRefundDtail(detailDto, qty, reason, "");

            DetailListAdd(detailRefundDto);

            //如果是套餐，退套餐子商品
            if (detailDto.combflag == 1)
            {
                //下套餐主商品退菜时，套餐子商品退菜
                DetailComRefund(detailDto, qty, detailRefundDto);
            }
            detailDto.subqty += qty;
        }

        /// <summary>
        /// 退 套餐子商品
        /// </summary>
        /// <param name="detailDto"></param>
        /// <param name="qty"></param>
        /// <param name="detailRefundDto"></param>
        private void DetailComRefund(t_sale_detail_tmpDto detailDto, decimal qty, t_sale_detail_tmpDto detailRefundDto)
        {
            // Children are the combflag 0 lines whose combid equals the parent's onlyid.
            var combdetailList = DetailList.FindAll(c => !string.IsNullOrWhiteSpace(c.combid) && c.combid.Equals(detailDto.onlyid) && c.combflag == 0);
            if (combdetailList == null || combdetailList.Count <= 0)
                return;

            foreach (var combTmp in combdetailList)
            {
                // Each child is refunded in proportion: child qty × returned qty ÷ parent qty.
                // Example: parent 2, child 4, returning 1 gives a child refund of 2. Here the
                // refund line's onlyid goes in the third argument, where DetailRefund passes the
                // reason. A parent quantity of 0 would make the decimal division throw.
                t_sale_detail_tmpDto combRefundTmp = busSaleDetailTmp.GetRefundDtail(combTmp, combTmp.qty * qty / detailDto.qty, detailRefundDto.onlyid, "");

                DetailListAdd(combRefundTmp);
            }
        }

        #endregion

        #region 4 右则按钮方法

        #region 4.1 功能区

        /// <summary>
        /// 保存
        /// </summary>
        private int ActionSaveTable()
        {
            Log4NetService.NotesToFile("执行保存 餐台：" + CurrentTable.name);

            //记录当前选中的详单
            int currentDetailId = 0;
            // The selected line's id is remembered because the bound list is rebuilt below; a
            // selected new line (id 0) is not looked up again.
            if (CurrentDetail != null)
            {
                currentDetailId = CurrentDetail.id;
            }

            var newDetailList = DetailList.Where(c => c.id == 0).ToList();
            // The stock-warning check covers only unsaved lines; a failure returns −1 before
            // anything is sent.
            if (!PosManageHelper.CheckProductWarn(newDetailList, true, true).Success)
            {
                return -1;
            }

            // The whole header and DetailList go to the host business in one call; on failure its
            // message is shown and −1 returned. Callers treat a positive result as saved.
            var result = busHostTableMasterTmp.upSaleMasterTmp(CurrentTable, DetailList, true);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return -1;
            }

            // After saving, only saved lines are shown, and the previous selection is found again
            // by id in a snapshot of DetailList.
            DetailOrderCheckedAll();

            //恢复选中的详单
            if (currentDetailId > 0)
            {
                CurrentDetail = DetailList.ToList().FirstOrDefault(c => c.id == currentDetailId);
            }
            return 1;
        }

        #endregion

        #region 4.2 流程区

        /// <summary>
        /// 点餐返回
        /// </summary>
        private void ActionOrder()
        {
            // An empty list is refused; otherwise the order-success callback runs and then the
            // go-back action, each only when set. Nothing is saved here.
            if (DetailList.Count == 0)
            {
                CMessageBox.Show("点餐列表为空，请点菜！");
                return;
            }
            if (actOrderSuccess != null)
            {
                actOrderSuccess();
            }
            if (actGoBack != null)
                actGoBack();
        }

        /// <summary>
        /// 下单并结账
        /// </summary>
        private void ActionOrderAndPay()
        {
            CMessageBox.Show("暂不支持下单并结账");
        }

        /// <summary>
        /// 查询是否存在新点详单
        /// </summary>
        /// <returns></returns>
        private bool CheckChangeDetail()
        {
            // True when any unsaved line (id 0) exists; several bulk actions refuse to run in that
            // state.
            if (DetailList.Any(c => c.id == 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        ///  1结账
        /// </summary>
        public void ActionPay()
        {
            // Payment only runs in fast-food mode; with FastFoodFlag 0 the command does nothing.
            // payButtonFlag blocks a second entry while a payment is in progress, and the catch
            // lets the flag be cleared after an exception.
            if (FastFoodFlag == 0)
            {
                return;
            }
            if (payButtonFlag)
            {
                return;
            }
            payButtonFlag = true;
            try
            {
                PayOrderTask(1);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("结账 异常:" + ex.ToString());
            }
            payButtonFlag = false;
        }

        /// <summary>
        /// 执行结账
        /// </summary>
        /// <param name="payFlag">结账标志 1端菜机结账 2收银结账</param>
        private void PayOrderTask(int payFlag)
        {
            #region 校验

            // Payment stops quietly, with a log entry, unless CommBusiness reports a successful
            // WeChat Pay signature check; an empty list also stops it.
            if (!CommBusiness.WhechatPayCheckSignSuccess)
            {
                Log4NetService.NotesToFile("执行结账 微信支付接口验签失败 ");
                return;
            }

            if (DetailList.Count() <= 0)
            {
                return;
            }
            #endregion

            // The payment works on a DeepClone of the header that receives the new bill number, so
            // CurrentTable itself is not given one.
            var masterTmpPay = CurrentTable.DeepClone();
            masterTmpPay.tmp.billno = CommBusiness.GetCurrentBillNo();//先获取单号
            try
            {
                PayManage(payFlag, masterTmpPay);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("执行结账 异常：" + ex.ToString());
            }
        }

        /// <summary>
        /// 结帐 打印
        /// </summary>
        /// <param name="payState">1点菜机 结账 2 收银结账</param>
        /// <param name="masterTmpDto"></param>
        private void PayManage(int payState, tableMasterTmpDto masterTmpDto)
        {
            Log4NetService.NotesToFile("结账  结账=结算+打印");
            // Only payState 1 opens payment; other values return at once.
            if (payState != 1)
            {
                return;
            }
            var detailTmpDtoCopy = DetailList.ToList();
            // The dialog receives a DeepClone of a snapshot of the lines rather than DetailList
            // itself.
            PayManageView payManageView = new PayManageView(masterTmpDto, detailTmpDtoCopy.DeepClone(), null, EnumPayType.Pay);
            var dialogResult = payManageView.ShowDialog(OwnerWindow);
            // On a confirmed payment the table is cleared first; the summary and receipt then use
            // the payment dialog's own master, lines and payments, not the cleared ones.
            if (dialogResult == true)
            {
                var payManageViewModel = payManageView.DataContext as PayManageViewModel;

                //结帐后清空餐台
                SetEmptyTable();

                #region 结算后显示展现界面（显示实收，优惠信息）

                this.ShowSettleAmtInfo(payManageViewModel.Master, payManageViewModel.SalePaywaylist);
                #endregion

                //打印
                Print(payManageViewModel.Master, payManageViewModel.DetailList, payManageViewModel.SalePaywaylist);

            }
        }

        /// <summary>
        /// 清空餐台
        /// </summary>
        private void SetEmptyTable()
        {
            Log4NetService.NotesToFile("清空餐台" );
            // A new header with a fresh tmp from NewMaster; DetailList is cleared in place, so a
            // list handed in through the constructor is emptied too.
            CurrentTable = new tableMasterTmpDto();
            DetailList.Clear();
            CurrentTable.tmp = busSaleMasterTmp.NewMaster();

            // Clearing the selection resets the button captions; the rebind then shows the empty
            // list.
            CurrentDetail = null;
            DetailOrderCheckedNew();
        }

        #endregion

        #region 4.3 详单区

        /// <summary>
        /// 清空新点
        /// </summary>
        private void DetailDeleteALL()
        {
            // Nothing to clear without unsaved lines, and the user must confirm before anything is
            // removed.
            if (!CheckChangeDetail())
            {
                return;
            }
            if (CMessageBox.Show("确定清空新点商品吗？", CMessageBoxButton.OKCancel) == CMessageBoxResult.Cancel)
            {
                return;
            }
            DetailDeleteAllTask();
            Log4NetService.NotesToFile("清空新点商品 餐台：" + CurrentTable.name);
        }

        /// <summary>
        /// 点餐区 清空所有新点
        /// </summary>
        private void DetailDeleteAllTask()
        {
            // Removes every unsaved line, walking backwards so indices stay valid; saved lines
            // stay, then the header is recomputed and all lines rebound.
            for (int i = DetailList.Count - 1; i >= 0; i--)
            {
                if (DetailList[i].id == 0)
                {
                    DetailList.RemoveAt(i);
                }
            }
            //重算数据
            CalcMasterTotal();

            DetailOrderCheckedNew();
        }

        /// <summary>
        /// 更多
        /// </summary>
        private void DetailMore()
        {
            PosOperateMoreView posOperateMoreView = new PosOperateMoreView();
            var dialogResult = posOperateMoreView.ShowDialog(OwnerWindow);
            if (dialogResult == false)
            {
                return;
            }
            var vm = (PosOperateMoreViewModel)posOperateMoreView.DataContext;
            // Type 1 returns the whole order, 2 hangs new lines, 3 calls hung lines, 4 urges
            // everything, 5 discounts the whole order; other values do nothing.
            switch (vm.Type)
            {
                case 1:
                    DetailOrderRetreat();
                    break;
                case 2:
                    DetailOrderHang();
                    break;
                case 3:
                    DetailOrderCall();
                    break;
                case 4:
                    Detail_OrderHurry();
                    break;
                case 5:
                    DetailAllDiscount();
                    break;

            }
        }

        /// <summary>
        /// 整单折扣
        /// </summary>
        private void DetailAllDiscount()
        {
            if (!DetailList.Any())
            {
                return;
            }

            // A selected line is required because the discount dialog is seeded with it; the
            // chosen discount is then applied to the lines below.
            if (CurrentDetail == null)
            {
                return;
            }
            PosDiscountView posDiscountView = new PosDiscountView(CurrentDetail);
            var dialogResult = posDiscountView.ShowDialog(OwnerWindow);
            if (dialogResult == false)
            {
                return;
            }

            var vm = (PosDiscountViewModel)posDiscountView.DataContext;
            Log4NetService.NotesToFile("整单折扣 折扣:" + vm.Discount);

            // Lines with a returned quantity (subqty not 0), products whose ProductInfo has
            // dscflag other than 1, and presented lines (presentflag 1) are skipped. ProductInfo
            // is loaded on demand, and a line whose info cannot be found is still discounted. Only
            // the header is recomputed; nothing is saved.
            foreach (var detail in DetailList)
            {
                //已退明细不执行折扣
                if (detail.subqty != 0)
                {
                    Log4NetService.NotesToFile("套餐子明细不执行折扣:" + detail.productname);
                    continue;
                }
                if (detail.ProductInfo == null)
                {
                    detail.ProductInfo = busSaleDetailTmp.GetDetailProductInfo(detail);
                }
                if (detail.ProductInfo != null && detail.ProductInfo.dscflag != 1)
                {
                    Log4NetService.NotesToFile("商品:" + detail.productname + " " + ConstantMessages.GoodsNoDiscount);
                    continue;
                }
                if (detail.presentflag == 1)
                {
                    Log4NetService.NotesToFile("赠送商品:" + detail.productname + " " + ConstantMessages.PresentProdNoDiscount);
                    continue;
                }

                busSaleDetailTmp.DetailDiscount(detail, vm.Discount, vm.Reason);
            }

            //重算数据
            CalcMasterTotal();
        }

        /// <summary>全单折扣</summary>
        private void DetailBillDiscount()
        {
            // Same path as option 5 of the "more" dialog.
            DetailAllDiscount();
        }

        /// <summary>
        /// 全退
        /// </summary>
        private void DetailOrderRetreat()
        {
            // Requires a saved line with quantity still to return (subqty below qty), refuses
            // while unsaved lines exist, and then asks for confirmation.
            if (!DetailList.Any(c => c.id != 0 && c.subqty < c.qty))
            {
                CMessageBox.Show("点餐列表为空，不能退整单！");
                return;
            }

            if (DetailList.Any(c => c.id == 0))
            {
                CMessageBox.Show(ConstantMessages.OrderDetailWarning);
                return;
            }

            if (CMessageBox.Show("确定退整单吗？", "确认退整单", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }

            Log4NetService.NotesToFile("详单 整单退菜");

            foreach (var detail in DetailList.FindAll(c => c.id != 0))
            {
                // Each saved, positive, non-child line is refunded its remaining quantity, qty −
                // subqty; combo children are covered by their parent's refund. Example: qty 4 with
                // subqty 1 returns 3.
                if (detail.id != 0 && detail.qty > 0 && !busSaleDetailTmp.IsCombDetail(detail))
                {
                    //可退数量 = 数量 - 已退数量
                    var qty = detail.qty - detail.subqty;
                    if (qty > 0)
                    {
                        DetailRefund(detail, qty, "");
                    }
                }
            }

            //重算数据
            CalcMasterTotal();

            // A successful save leaves the screen; a failed save keeps the refund lines and shows
            // all lines.
            if (ActionSaveTable() > 0)
            {
                ActionTablePosGoBack();
                return;
            }
            DetailOrderCheckedNew();
        }

        /// <summary>
        /// 挂单
        /// </summary>
        private void DetailOrderHang()
        {
            if (!CheckChangeDetail())
            {
                CMessageBox.Show(ConstantMessages.EmptyNewDetailWarning);
                return;
            }

            // Refused when any new line has a negative quantity.
            if (DetailList.Any(c => c.id == 0 && c.qty < 0))
            {
                CMessageBox.Show("点餐列表中，存在新点商品，不能挂单！");
                return;
            }

            if (CMessageBox.Show("确定当前消费单挂单吗 ？", "确认挂单", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }

            Log4NetService.NotesToFile("执行挂单，全单所有商品挂起操作");
            // hangAllFlag turns this into a toggle: the first run sets hangflag 1 on every unsaved
            // line, the next sets 0, and so on; the flag flips on every run. ActionSaveTable then
            // sends the list with these flags.
            foreach (var detail in DetailList)
            {
                if (detail.id == 0)
                {
                    if (hangAllFlag)
                    {
                        detail.hangflag = 0;
                    }
                    else
                    {
                        detail.hangflag = 1;
                    }
                }
            }

            #region 挂单 取消挂单按钮的状态变化

            hangAllFlag = !hangAllFlag;

            #endregion

            ActionSaveTable();
        }

        /// <summary>
        /// 叫起
        /// </summary>
        private void DetailOrderCall()
        {
            // Needs saved hung lines and no unsaved lines. After confirmation every saved hung
            // line gets callflag 1, without the hascallflag mark the single-line call sets, and
            // the list is saved.
            if (!DetailList.Any(c => c.id != 0 && c.hangflag == 1))
            {
                CMessageBox.Show("不存在挂单商品，不用叫起！");
                return;
            }

            if (DetailList.Any(c => c.id == 0))
            {
                CMessageBox.Show(ConstantMessages.OrderDetailWarning);
                return;
            }

            if (CMessageBox.Show("确定把所有挂单叫起来？", "确认叫起", CMessageBoxButton.OKCancel) == CMessageBoxResult.OK)
            {
                Log4NetService.NotesToFile("执行叫起，挂单叫起");
                foreach (var detail in DetailList)
                {
                    if (detail.id != 0 && detail.hangflag == 1)
                    {
                        detail.callflag = 1;
                    }
                }
                ActionSaveTable();
            }
        }

        /// <summary>
        /// 催菜
        /// </summary>
        private void Detail_OrderHurry()
        {
            // Refused while unsaved lines exist; after confirmation every saved, non-child line
            // with non-negative quantity gets urgeflag 1 and the list is saved.
            if (DetailList.Any(c => c.id == 0))
            {
                CMessageBox.Show(ConstantMessages.OrderDetailWarning);
                return;
            }
            if (CMessageBox.Show("确定将所有商品全部标记催菜?", "标记催菜", CMessageBoxButton.OKCancel) == CMessageBoxResult.OK)
            {
                Log4NetService.NotesToFile("全部产品催菜");
                foreach (var detail in DetailList)
                {
                    if (detail.id != 0 && busSaleDetailTmp.IsCombDetail(detail) == false && detail.qty >= 0)
                    {
                        detail.urgeflag = 1;
                    }
                }
                ActionSaveTable();
            }
        }

        /// <summary>
        /// 编辑人数
        /// </summary>
        private void DetailOrderEditPerson()
        {
            // Opens the table dialog in edit mode and copies back only person count, remark and
            // server id and name; nothing is saved here.
            TableOpenView view = new TableOpenView(CurrentTable, EnumTableOpenOperType.EditTable);
            var dialogResult = view.ShowDialog(OwnerWindow);
            if (dialogResult == false)
            {
                return;
            }
            var vm = (TableOpenViewModel)view.DataContext;
            if (vm.CurrentTable != null)
            {
                CurrentTable.tmp.personnum = vm.CurrentTable.tmp.personnum;
                CurrentTable.tmp.remark = vm.CurrentTable.tmp.remark;
                CurrentTable.tmp.serverid = vm.CurrentTable.tmp.serverid;
                CurrentTable.tmp.servername = vm.CurrentTable.tmp.servername;
            }
        }

        /// <summary>
        /// 添加临时商品
        /// </summary>
        private void AddTempProduct()
        {
            // The dialog is seeded with the current first-level category, and the product it
            // returns goes through the normal ProductCommand path, stock check included.
            PosAddTempProductView posAddTempProductView = new PosAddTempProductView(SelectProductType);
            var dialogResult = posAddTempProductView.ShowDialog(OwnerWindow);
            if (dialogResult == false)
            {
                return;
            }

            var vm = (PosAddTempProductViewModel)posAddTempProductView.DataContext;
            Log4NetService.NotesToFile("添加临时商品：" + vm.ProductInfo);
            ProductCommand(vm.ProductInfo);
        }

        /// <summary>
        /// 选择套餐明细
        /// </summary>
        private void DetailSelectComb()
        {
            if (CurrentDetail == null) return;
            // Only lines with a combid count as combo lines here, and only unsaved ones can be
            // edited.
            if (string.IsNullOrWhiteSpace(CurrentDetail.combid))
            {
                CMessageBox.Show("非套餐明细");
                return;
            }

            if (CurrentDetail.id > 0)
            {
                Log4NetService.NotesToFile(CurrentDetail.productname + "不能编辑已保存套餐子商品");
                return;
            }

            //新点的所有套餐明细,套餐父明细
            t_sale_detail_tmpDto combFatherDetail = null;
            // From a parent line a DeepClone of it is used; from a child line the live parent is
            // found by matching its onlyid to the child's combid.
            if (CurrentDetail.combflag == 1)
            {
                combFatherDetail = CurrentDetail.DeepClone();
            }
            else
            {//套餐子明细
                combFatherDetail = DetailList.FirstOrDefault(c => c.onlyid == CurrentDetail.combid);
            }
            if (combFatherDetail == null)
            {
                CMessageBox.Show("非套餐明细");
                return;
            }

            Log4NetService.NotesToFile("编辑套餐:" + combFatherDetail.productname);
            // The current components are passed to the dialog so it can start from them.
            var detailCombListOld = DetailList.FindAll(c => !string.IsNullOrWhiteSpace(c.combid) && c.combid.Equals(combFatherDetail.onlyid) && c.combflag == 0);

            var combDetailListNew = new List<t_bi_comb_setDto>();
            PosCombSelectView posCombSelectView = new PosCombSelectView(combFatherDetail, detailCombListOld);
            var dialogResult = posCombSelectView.ShowDialog(OwnerWindow);
            if (dialogResult == false)
            {
                return;
            }
            var vm = (PosCombSelectViewModel)posCombSelectView.DataContext;
            combDetailListNew.AddRange(vm.ReturnCombDetailList);

            // The live parent, or the clone when none is found by onlyid, is deleted with its
            // children; the parent object is then added back through DetailListAdd and the new
            // components are attached to it.
            DetailDeleteTask(DetailList.FirstOrDefault(c => c.onlyid == combFatherDetail.onlyid) ?? combFatherDetail);
            DetailListAdd(combFatherDetail);
            AddCombDetail(combFatherDetail, combDetailListNew);
            //重算数据
            CalcMasterTotal();

            DetailOrderCheckedNew();
        }

        #endregion

        #endregion

        #region 会员相关功能

        /// <summary>
        /// 会员登陆
        /// </summary>
        private void MemberLogin()
        {
            // Acts as a toggle: with no member it starts card reading, with a loaded member it
            // offers logout.
            if (Member == null)
            {
                MemberRead();
            }
            else
            {
                if (CMessageBox.Show("是否注销当前会员？", CMessageBoxButton.OKCancel) == CMessageBoxResult.OK)
                {
                    MemberLoginCancel();
                }
            }
        }

        /// <summary>
        /// 会员读卡
        /// </summary>
        private void MemberRead()
        {
            t_vip_infoDto result = MemberManageHelper.MemberRead(OwnerWindow);
            // Null from the card reader means nothing was read, so nothing changes.
            if (result == null) return;
            MemberSale(result);
        }

        /// <summary>
        /// 会员登录后加载会员并重算价格
        /// </summary>
        public void MemberSale(t_vip_infoDto model)
        {
            #region 校验

            // A negative result from CheckMemberOkStatus rejects the member.
            var checkResult = MemberManageHelper.CheckMemberOkStatus(model);
            if (checkResult < 0)
            {
                return;
            }

            #endregion

            var isMemberChange = 0;
            // Prices are reloaded only when the member differs by id from the current one; the
            // same member is still stored again.
            if (Member != null && Member.id == model.id)
            { }
            else
            {
                isMemberChange = 1;
            }

            SetMemberInfo(model);//加载会员信息

            #region 更改会员后重新计算详价格
            if (isMemberChange != 0)
            {
                ChangeDetailPriceTo();
            }
            #endregion
        }

        /// <summary>
        /// 设置当前会员数据
        /// </summary>
        /// <param name="model"></param>
        public void SetMemberInfo(t_vip_infoDto model)
        {
            if (Member == null)
            {
                Member = new t_vip_infoDto();
            }

            // Member holds a DeepClone of the model, and its id, number, name and mobile are
            // copied into the table header.
            Member = model.DeepClone();

            //更新 会员标志
            CurrentTable.tmp.vipid = Member.vipid;
            CurrentTable.tmp.vipno = Member.vipno;
            CurrentTable.tmp.vipname = Member.vipname;
            CurrentTable.tmp.vipmobile = Member.mobile;
        }

        /// <summary>
        /// 会员注销
        /// </summary>
        private void MemberLoginCancel()
        {
            //清空会员状态
            Member = null;

            // The header's member fields are blanked and every line is then repriced with no
            // member.
            CurrentTable.tmp.vipid = "";
            CurrentTable.tmp.vipno = "";
            CurrentTable.tmp.vipname = "";
            CurrentTable.tmp.vipmobile = "";

            ChangeDetailPriceTo();//设置为默认的取值方案
        }

        /// <summary>
        /// 更改会员后重新计算详细价格
        /// </summary>
        private void ChangeDetailPriceTo()
        {
            // ReloadPrice is called with true here and with false in ProductCommandTask. The loop
            // runs backwards over every line, saved ones included, before a single header
            // recompute.
            for (int i = DetailList.Count() - 1; i >= 0; i--)
            {
                var item = DetailList[i];
                busSaleDetailTmp.ReloadPrice(item, Member, true);
            }
            //重算数据
            CalcMasterTotal();
        }
        #endregion

        #region 关于价格相关方法

        /// <summary>
        /// 单品是否支持打折或改价
        /// </summary>
        /// <returns></returns>
        private int DetailDiscountTask(t_sale_detail_tmpDto detailTmpDto)
        {
            // New lines pass straight through. A saved line is refused while any unsaved line
            // exists, because saving it through ActionSaveTable would send the whole DetailList,
            // new lines included.
            if (detailTmpDto.id == 0)
            {
                //新单，无需询问
                return 1;
            }
            var checkedHasNewItem = CheckChangeDetail();
            if (checkedHasNewItem == true)
            {
                CMessageBox.Show(ConstantMessages.OrderDetailWarning);
                return -1;
            }
            return 1;
        }

        #endregion

        #region 打印

        /// <summary>
        /// 打印小票
        /// </summary>
        /// <param name="Master"></param>
        /// <param name="DetailList"></param>
        /// <param name="salePaywaylist"></param>
        public void Print(t_sale_master_tmpDto Master, List<t_sale_detail_tmpDto> DetailList, ObservableCollection<t_sale_paywayDto> salePaywaylist)
        {
            var configFlag = CommBusiness.GetParameterValue("PrintInvoceDeploy", "");
            // Receipts print only when the PrintInvoceDeploy parameter is "1". The three objects
            // are master, lines and payments as a list (null stays null). The Master and
            // DetailList parameters hide the class members of the same names inside this method.
            if ("1".Equals(configFlag))
            {
                object[] objects1 = new object[3];
                objects1[0] = Master;
                objects1[1] = DetailList;
                objects1[2] = (salePaywaylist == null ? null : salePaywaylist.ToList());
                var printInvoceResult = busPrnModel.PrintAllTicketInfo(2, null, null, objects1);
                if (!printInvoceResult.Success)
                {
                    CMessageBox.Show("打印小票出错：" + printInvoceResult.Message);
                }
            }
        }

        #endregion

        #region 展现结算信息
        /// <summary>
        ///  展现结算信息（实收，优惠信息）
        /// </summary>
        private void ShowSettleAmtInfo(t_sale_master_tmpDto master, ObservableCollection<t_sale_paywayDto> salepaywaylist)
        {
            // The helper builds the summary from the paid master and payments; ProductCommand
            // clears it when the next order starts.
            SettleAmtInfo = PosManageHelper.ShowSettleAmtInfo(master, salepaywaylist);
        }
        #endregion

        #endregion
    }
}
