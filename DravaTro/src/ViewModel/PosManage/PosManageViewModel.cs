/*
 * Builds the point-of-sale ordering screen's state: the category and subcategory button pages, the
 * custom menu button lists and a background product refresh. The constructor runs the setup in a
 * fixed order: order data first, then page sizes, then the category list. It then selects the
 * first category, which loads that category's subcategories and products, and starts the refresh
 * loop. Categories are split into pages whose size comes from configured rows and columns, or from
 * the screen width when none is configured. Every page keeps slots for previous-page and next-page
 * entries, which are marked with Constants flags in typeid. The subcategory row reuses the same
 * paging rules with one row of columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.HostBusiness;
using Models.DtoModels;
using Models.DBModels;
using System.Collections.ObjectModel;
using DravaTro.ViewModelHelper;
using BaseHelper = DravaTro.ViewModelHelper.BaseHelper;
using Models.ClientModels;
using GalaSoft.MvvmLight;
using System.Threading;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using StyleCommon;
using StyleCommon.CommControls;
using Models.DeviceModels;
using Models.DtoModels.Setting;
using System.IO.Ports;
using Models.DtoModels.AIModels;
namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        #region Model
        /// <summary>
        /// Runs the refresh loop in RefreshProductWorker_DoWork until it is cancelled; it is created
        /// and started once, in the constructor.
        /// </summary>
        private System.ComponentModel.BackgroundWorker refreshProductWorker;
        private bool refreshProductStopped;
        public DelegateTableOrderSuccess TableOrderSuccessFunc;
        private Action goBackAction;
        public Action _actionTxtFocus;
        private bool isProcessing;
        public int AICounter;
        private int aiCheckCount;
        private Visibility statusVisibility;
        private Visibility discountVisibility;
        private Visibility couponVisibility;
        private bool isSettling;
        private bool _isPaying;
        private bool isPrinting;
        private string inputText;
        private Visibility inputVisibility;
        private string tableName;
        private int guestCount;
        private bool isReadOnly;
        public Action _actDetailShowLastPage;
        public bool UnionOrderFlag;

        /// <summary>
        /// 原始商品总大类
        /// </summary>
        public List<t_bi_typeDto> ProductTypeList = new List<t_bi_typeDto>();

        /// <summary>
        /// The categories shown on the current page, followed by any previous-page or next-page
        /// flag entries; this list is rebuilt on every page change.
        /// </summary>
        private ObservableCollection<t_bi_typeDto> bindProductTypeList = new ObservableCollection<t_bi_typeDto>();

        private t_bi_typeDto selectProductType;

        /// <summary>
        /// Overwritten by InitProductTypePageSize with the available width divided across the
        /// configured columns.
        /// </summary>
        private double productTypeItemWidth = 55.0;

        /// <summary>
        /// Set by LoadProductTypePage to 53 per visible button row plus 3.
        /// </summary>
        private double productBigTypeHeight;

        /// <summary>
        /// 当前页码
        /// </summary>
        private int productTypePageNum = 1;

        /// <summary>
        /// 一页加载多少条
        /// </summary>
        private int productTypePageSize = 6;

        /// <summary>
        /// 分页总数量
        /// </summary>
        private int productTypeTotalCount;

        /// <summary>
        /// 分页总页数
        /// </summary>
        private int productTypePageCount;

        /// <summary>
        /// 上一次选中类型实体
        /// </summary>
        private t_bi_typeDto lastSelectProductType;

        /// <summary>
        /// 商品大类详情当前页码
        /// </summary>
        private int productTypeLevel2PageNum = 1;

        /// <summary>
        /// 商品大类 列对齐
        /// </summary>
        private int productTypeColumnCount = 6;

        /// <summary>
        /// Shown only when the selected category has subcategories and a non-blank typeid.
        /// </summary>
        private Visibility productTypeLevel2Visibility = Visibility.Collapsed;
        /// <summary>
        /// 商品大类详情原始根
        /// </summary>
        public List<t_bi_typeDto> ProductTypeLevel2List = new List<t_bi_typeDto>();
        /// <summary>
        /// 商品大类详情
        /// </summary>
        private ObservableCollection<t_bi_typeDto> bindProductTypeLevel2List = new ObservableCollection<t_bi_typeDto>();

        private t_bi_typeDto selectProductTypeLevel2;

        /// <summary>
        /// 分页总数量
        /// </summary>
        private int productTypeLevel2TotalCount;
        /// <summary>
        /// 分页总页数
        /// </summary>
        private int productTypeLevel2PageCount;
        /// <summary>
        /// 上一次选中类型实体
        /// </summary>
        private t_bi_typeDto lastSelectProductTypeLevel2;

        /// <summary>
        /// Paging state for the product buttons; 16 per page until the product page-size methods
        /// recompute it.
        /// </summary>
        private int productPageNum = 1;
        private int productPageSize = 16;
        private int productTotalCount;
        private int productPageCount;
        private ObservableCollection<t_bi_productDto> bindProductList = new ObservableCollection<t_bi_productDto>();
        private t_bi_productDto selectProduct;
        private t_bi_productDto lastSelectProduct;

        private tableMasterTmpDto masterTmpDto;
        private t_sale_detail_tmpDto selectDetail;
        public List<t_sale_detail_tmpDto> DetailList = new List<t_sale_detail_tmpDto>();
        public List<t_sale_detail_tmpDto> CancelReturnDetailList = new List<t_sale_detail_tmpDto>();
        private ObservableCollection<t_sale_detail_tmpDto> bindDetailList = new ObservableCollection<t_sale_detail_tmpDto>();
        private int selectDetailIndex = -1;

        /// <summary>
        /// Its DoWork runs InitButtonValues off the UI thread; the constructor creates it and wires
        /// its handlers but does not start it.
        /// </summary>
        private System.ComponentModel.BackgroundWorker buttonWorker;
        private bool isWeighing;
        public int FastFoodFlag;
        private int aiState;
        private bool isSettled;
        private bool isMemberLogin;
        private bool isVipPrice;

        public decimal AccuWeight;
        public decimal StartLastWeight;
        public decimal StartWeightVal;
        private WeightData CurrWeightData = new WeightData();

        /// <summary>
        /// Incremented once per second by the refresh worker's thread; it wraps to 0 at 10, which
        /// triggers a product refresh.
        /// </summary>
        public int RefreshProductDateCounter;

        /// <summary>
        /// 总菜单按钮
        /// </summary>
        private ObservableCollection<Models.DtoModels.Setting.t_bi_button_sortDto> snackButtonList;
        /// <summary>
        /// Each of the four button lists is filled by InitPosTableButton from its own menusort code
        /// and is null when CommBusiness.ButtonSortList is null.
        /// </summary>
        private ObservableCollection<Models.DtoModels.Setting.t_bi_button_sortDto> snackGDButtonList;
        private bool dinnerMenuFlag;
        private ObservableCollection<Models.DtoModels.Setting.t_bi_button_sortDto> dinnerButtonList;
        private ObservableCollection<Models.DtoModels.Setting.t_bi_button_sortDto> dinnerGDButtonList;

        private List<t_sale_detail_tmpDto> newSaleDetailTmpDtos;

        public List<t_product_cookDto> FastCookList;
        private ObservableCollection<t_product_cookDto> bindFastCookList;
        private int cookPageNum;
        private int cookPageSize;
        private int cookPageCount;
        private int cookTotalCount;
        private t_product_cookDto selectFastCook;

        public List<AIFoods> AIFoodsList = new List<AIFoods>();
        public string LastReturnFoodsCode = "";
        public string LastAddFoodsCode = "";
        private Visibility weighVisibility = Visibility.Collapsed;
        private Visibility aiVisibility = Visibility.Collapsed;
        private string statusText = "";
        private bool isFirstLoad = true;
        public int uniontables = 1;

        private string barCode = "";
        private string searchText = "";
        private string firstText = "";
        private string secondText = "";
        private string thirdText = "";
        private string fourthText = "";
        private string fifthText = "";
        private List<t_order_logDto> orderLogList = new List<t_order_logDto>();
        private ObservableCollection<t_bi_paywayDto> paywayList = new ObservableCollection<t_bi_paywayDto>();
        private bool isEnabled = true;
        private int payPageNum = 1;

        /// <summary>
        /// Each view model creates its own business objects, so nothing here is shared between
        /// screen instances.
        /// </summary>
        public IProductBusiness productBusiness = new ProductBusiness();
        private ISaleMasterTmpBusiness saleMasterTmpBusiness = new SaleMasterTmpBusiness();
        private ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();

        private IApiSaleMasterTmpBusiness apiSaleMasterTmpBusiness = new ApiSaleMasterTmpBusiness();
        private IApiSaleDetailTmpBusiness apiSaleDetailTmpBusiness = new ApiSaleDetailTmpBusiness();

        private ISaleMasterBusiness saleMasterBusiness = new SaleMasterBusiness();
        private ISaleDetailBusiness saleDetailBusiness = new SaleDetailBusiness();

        private IMemberBusinss memberBusiness = new MemberBusinss();
        private IApiMemberBusiness apiMemberBusiness = new ApiMemberBusiness();

        private IBarCodeBusiness barCodeBusiness = new BarCodeBusiness();

        private IPayBusiness payBusiness = new PayBusiness();

        IApiProductWarnBusiness apiProductWarnBusiness = new ApiProductWarnBusiness();
        IOrderLogBusiness orderLogBusiness = new OrderLogBusiness();


        // 数电秤实体
        IDigitalScaleBusiness digitalScaleBusiness = new DigitalScaleBusiness(CommBusiness.digitalScaleParam);

        // 客显
        private IDisplayBusiness displayBusiness = new DisplayBusiness();

        /// <summary>
        /// 云端相关
        /// </summary>
        public IHostTableMasterTmpBusiness hostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();

        public IHostTableDetailTmpBusiness hostTableDetailTmpBusiness = new HostTableDetailTmpBusiness();

        IHostProductWarnTmpBusiness hostProductWarnTmpBusiness = new HostProductWarnTmpBusiness();

        private IPrnModelBusiness prnModelBusiness = new PrnModelBusiness();
        private IApiPrintBusiness apiPrintBusiness = new ApiPrintBusiness();

        private Models.ClientModels.SettleAmtDto settleAmt;

        IMustBusiness mustBusiness = new MustBusiness();

        IProductWarnBusiness productWarnBusiness = new ProductWarnBusiness();

        IPrintService printService = new PrintService();

        IApiCouponBusiness apiCouponBusiness = new ApiCouponBusiness();

        ICashBoxBusiness cashBoxBusiness = new CashBoxBusiness();

        private t_vip_infoDto vipInfo;

        // backing fields of the screen properties in PosManageViewModel.PropertiesAndCommands.cs
        private bool stopRefreshProductFlag;
        private string fastFoodTableNo;
        private int detailOrderCheckedFlag;
        private int detailReWeightFlag;
        private string presentButtonContent;
        private string hangButtonContent;
        private string callButtonContent;
        private string urgeButtonContent;
        private bool showKbPopup;
        private string memberLoginButtonContent;
        // set meals are checked for must-order items unless switched off (as in the other versions' default)
        private bool isCheckMust = true;
        private bool posMoreIsOpen;
        // set while PosManageViewModel.ProductAndTableSelection.cs refreshes the dish list, so a nested refresh is skipped
        private bool loadProductFlag;
        // whether PosManageViewModel.xaml.cs last held (true) or released the unsent rows
        private bool tableHangFlag;

        // backing fields of the AI panel properties in PosManageViewModel.RegisterBillAndFastCook.cs
        private Visibility _aiShopListVisility;
        private Visibility _aiRedioVisility;
        private Visibility _aiDishProductVisility;
        private Visibility _aiLearnProductVisility;
        private Visibility _aiStudyModeVisility;
        private bool _showAIKbPopup;
        private bool _showAIStudyKbPopup;
        private bool _showAIMatchKbPopup;
        private string _aiOperTips;
        private string _aiSubOperTips;
        private Visibility _aiOperTipsVisibility;
        #endregion

        public PosManageViewModel(Action goback, tableMasterTmpDto _masterTmpDto = null, bool unionOrderFlag = false, List<t_sale_detail_tmpDto> newSaleDetailTmpDtos = null)
        {
            goBackAction = () =>
            {
                // Only a table screen's view model is replaced on its next visit; the quick-sale
                // and AI screens keep theirs, so their refresh goes on.
                if (_masterTmpDto != null)
                {
                    refreshProductStopped = true;
                    refreshProductWorker?.CancelAsync();
                }
                goback?.Invoke();
            };
            UnionOrderFlag = unionOrderFlag;
            this.newSaleDetailTmpDtos = newSaleDetailTmpDtos;
            // Runs before any page sizing, so any order state it sets, such as FastFoodFlag, is
            // already in place when InitProductTypePageSize checks it.
            ActionTableSelected(_masterTmpDto);

            // 创建给按钮赋值的线程
            if (buttonWorker == null)
            {
                // Only created here; the null check matters only if the field was already set
                // before the constructor body ran.
                buttonWorker = new System.ComponentModel.BackgroundWorker();
                buttonWorker.WorkerSupportsCancellation = true;
                buttonWorker.DoWork += new DoWorkEventHandler(ButtonWorker_DoWork);
                buttonWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ButtonWorker_RunWorkerCompleted);
            }

            // Page sizes must be computed before InitProductType, because the category page count
            // is derived from productTypePageSize.
            InitProductTypePageSize();
            InitProductPageSize();
            InitProductType();

            // The first bound entry is the "all" entry inserted by InitProductType; selecting it
            // and calling ChangeProductType loads the initial subcategories and products.
            if (BindProductTypeList.Count > 0)
            {
                SelectProductType = BindProductTypeList[0];
                ChangeProductType();
            }

            // 开启一个定点刷线程
            if (refreshProductWorker == null && goback != null)
            {
                // Started after the first category load, so the initial product list already
                // exists before the first timed refresh. A view model built without a way back
                // (the table-open dialog's) is never shown, and nothing would stop its worker.
                refreshProductWorker = new System.ComponentModel.BackgroundWorker();
                refreshProductWorker.WorkerSupportsCancellation = true;
                refreshProductWorker.DoWork += new DoWorkEventHandler(RefreshProductWorker_DoWork);
                refreshProductWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RefreshProductWorker_RunWorkerCompleted);
                refreshProductWorker.RunWorkerAsync();
            }

            InitPosTableButton();

            // The fast-food menu is loaded last, after the buttons and lists it may rely on are
            // set up.
            if (FastFoodFlag == 1)
            {
                RefreshSnackButton("");
            }
        }

        /// <summary>
        /// CancelAsync here only sets CancellationPending after the work has already ended; DoWork
        /// never checks it.
        /// </summary>
        private void ButtonWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker)sender).CancelAsync();
        }

        private void ButtonWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread, so InitButtonValues must not touch UI elements
            // directly.
            InitButtonValues();
        }

        /// <summary>
        /// 初始化餐牌按钮
        /// </summary>
        public void InitPosTableButton()
        {
            // 加载最外层的自定义菜单
            SnackButtonList = CommBusiness.ButtonSortList == null ? null : BaseHelper.ToObservableCollection(CommBusiness.ButtonSortList.Where(m => m.menusort == 9).OrderBy(m => m.sort));
            // Each list keeps the sort order from the sort field; a null source list gives a null
            // button list, not an empty one.
            SnackGDButtonList = CommBusiness.ButtonSortList == null ? null : BaseHelper.ToObservableCollection(CommBusiness.ButtonSortList.Where(m => m.menusort == 15).OrderBy(m => m.sort));
            DinnerButtonList = CommBusiness.ButtonSortList == null ? null : BaseHelper.ToObservableCollection(CommBusiness.ButtonSortList.Where(m => m.menusort == 10).OrderBy(m => m.sort));
            DinnerGDButtonList = CommBusiness.ButtonSortList == null ? null : BaseHelper.ToObservableCollection(CommBusiness.ButtonSortList.Where(m => m.menusort == 16).OrderBy(m => m.sort));
        }

        private void RefreshProductWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker)sender).CancelAsync();
            if (e.Error != null && !refreshProductStopped)
            {
                ((BackgroundWorker)sender).RunWorkerAsync();
            }
        }

        /// <summary>
        /// 开启定时刷新商品线程
        /// </summary>
        private void RefreshProductWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The loop runs until cancellation is requested; an exception from RefreshProductData
            // ends DoWork, and the completed handler starts the worker again.
            BackgroundWorker worker = (BackgroundWorker)sender;
            while (!worker.CancellationPending)
            {
                RefreshProductDateCounter++;
                // With one-second sleeps, the counter reaches 10 after about ten passes, for
                // example 0→1…→10, so a refresh runs about every ten seconds plus its own run
                // time.
                if (RefreshProductDateCounter >= 10)
                {
                    RefreshProductDateCounter = 0;
                    // 刷新商品
                    RefreshProductData();
                }
                // The sleep comes after the refresh check, so the first refresh runs about nine
                // seconds after the worker starts.
                Thread.Sleep(1000);
            }
            e.Cancel = true;
        }

        #region 商品大类

        /// <summary>
        /// 初始化一页展示多少行列和算出列对齐
        /// </summary>
        public void InitProductTypePageSize()
        {
            // 配置多少行
            int.TryParse(CommBusiness.orderDishesParam.ProTypeShowStyleRow, out int ProTypeShowStyleRow);
            // 配置多少列
            int.TryParse(CommBusiness.orderDishesParam.ProTypeShowStyleCell, out int ProTypeShowStyleCell);

            // The available width is the main width minus fixed margins and the table panel; for
            // example 1366 − 60 − 300 − 102 − 20 = 884, which with 7 columns gives item width (884
            // − 28) / 7 ≈ 122.3 and a page size of 7 × rows.
            double MainGridWidth = CommViewModel.MainWidth - 60 - XamlBindingHelper.TableManageViewLeftWidth - 102 - 20;

            // 判断当前是否是餐牌点餐
            if (CommBusiness.aiPosParam.OpenFlag == "" && FastFoodFlag == 1 && AIOperType == 2)
            {
                // 如果是餐牌点餐
                MainGridWidth = XamlBindingHelper.AIPosManageViewLeftWidth - 10;
                // Food-card ordering uses the narrower AI side panel and always four columns,
                // whatever the stored setting.
                ProTypeShowStyleCell = 4;
                if (ProTypeShowStyleRow == 0)
                {
                    ProTypeShowStyleRow = 1;
                }
            }

            // 先计算列再计算行
            if (ProTypeShowStyleCell == 0)
            {
                // A missing or unparsable column setting parses to 0 and triggers this default:
                // one row, with as many 120-wide columns as fit, so 884 / 120 truncates to 7.
                ProTypeShowStyleRow = 1;
                ProTypeShowStyleCell = (int)(MainGridWidth / 120);
                // 数据库存储的样式属性
                CommBusiness.orderDishesParam.ProTypeShowStyleRow = ProTypeShowStyleRow.ToString();
                CommBusiness.orderDishesParam.ProTypeShowStyleCell = ProTypeShowStyleCell.ToString();
                List<t_bi_parameter> ParamList = new List<t_bi_parameter>();
                // The computed row and column counts are written back both to the in-memory
                // settings and to stored parameters, so this default is worked out only once.
                ParamList.Add(new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID, "", ProTypeShowStyleRow.ToString(), 10.ToString()));
                ParamList.Add(new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID, "", ProTypeShowStyleCell.ToString(), 10.ToString()));
                ParameterManager.paramBusiness.UpdateParameter(ParamList);
            }
            //计算宽度
            //计算列 总宽度/列数
            ProductTypeItemWidth = (MainGridWidth - (ProTypeShowStyleCell * 4)) / ProTypeShowStyleCell;

            // 一次加载的数量
            productTypePageSize = ProTypeShowStyleRow * ProTypeShowStyleCell;

            // 列对齐
            productTypeColumnCount = ProTypeShowStyleCell;
        }

        /// <summary>
        /// 初始化商品大类
        /// </summary>
        private void InitProductType()
        {
            // 获取商品大类列表
            ProductTypeList = productBusiness.GetLevel1TypeList();
            // 增加一个全部
            t_bi_typeDto t_Bi_TypeDto = new t_bi_typeDto() { id = 0, name = "" };
            // The "all" entry gets id 0 and no typeid; it is always the first item on page 1.
            ProductTypeList.Insert(0, t_Bi_TypeDto);
            // 分页总数 
            productTypeTotalCount = ProductTypeList.Count;
            // 计算 首页一次性加载多少条数据  和  剩余页面一次性加载多少条数据（留2个位置给上一页和下一页）
            int First = productTypePageSize - 1;
            // Page 1 holds pageSize − 1 items plus a next button, and later pages hold pageSize −
            // 2 items plus both buttons. For example, size 6 with 12 entries gives First 5 and
            // other 4, so stay is 7, ceil(7 / 4) = 2, and 2 + 1 = 3 pages.
            int other = productTypePageSize - 2;
            // 总量 - 首页量
            double stay = productTypeTotalCount - First;
            // 计算有几页 
            productTypePageCount = (stay > 0 ? (int)Math.Ceiling(stay / other) : 0) + 1;
            // 给按钮初始化数量
            LoadProductTypePage(1);
        }

        /// <summary>
        /// 商品大类分页
        /// </summary>
        /// <param name="pageNum"></param>
        private void LoadProductTypePage(int pageNum)
        {
            // When paging came from a page button, that flag entry is what gets recorded, so the
            // reselect below matches the new page's flag entry of the same kind if it has one.
            if (SelectProductType != null)
            {
                // 记录
                lastSelectProductType = SelectProductType;
            }
            // 第一页显示两个按钮
            int showNum = 0;
            // 要略过的量 是否需要略过
            int skipNum = 0;
            if (pageNum == 1)
            {
                // Page 1 reserves only one slot, because no previous button is needed.
                showNum = productTypePageSize - 1;
                skipNum = 0;
            }
            else
            {
                //如果页面中间
                showNum = productTypePageSize - 2;
                if (pageNum > 1)
                {
                    // Skip is the first page's count plus the full middle pages before this one.
                    // For size 6 and page 3: 5 + 1 × 4 = 9, so items 9 to 12 are shown.
                    skipNum = productTypePageSize - 1 + (((pageNum - 2) > 0) ? ((pageNum - 2) * (productTypePageSize - 2)) : 0);
                }
            }
            // 截取数量
            BindProductTypeList = BaseHelper.ToObservableCollection(ProductTypeList.Skip(skipNum).Take(showNum));
            // 纪录当前页面 页码
            productTypePageNum = pageNum;

            // 如果页面大于1 第一个加上一页
            if (pageNum > 1)
            {
                // Flag entries are added after the items, previous before next; the last page
                // still shows only pageSize − 2 items even though it has no next button.
                BindProductTypeList.Add(new t_bi_typeDto() { typeid = Constants.UpPageFlag, name = "" });
            }
            if (pageNum < productTypePageCount)
            {
                BindProductTypeList.Add(new t_bi_typeDto() { typeid = Constants.DownPageFlag, name = "" });
            }

            // 如果原点存在解决按钮定位
            if (lastSelectProductType != null)
            {
                // Entries are matched by typeid, because the page holds new collection contents
                // and reference equality with the old selection cannot be relied on.
                t_bi_typeDto model = BindProductTypeList.FirstOrDefault(m => m.typeid == lastSelectProductType.typeid);
                if (model != null)
                {
                    SelectProductType = model;
                }
            }
            int ProTypeShowStyleCell = productTypeColumnCount;
            int.TryParse(CommBusiness.orderDishesParam.ProTypeShowStyleRow, out int ProTypeShowStyleRow);
            // 按列排
            if (ProTypeShowStyleCell != 0)
            {
                // The row count is recomputed from what is actually bound: 4 buttons in 6 columns
                // gives 0 full rows plus 1, so 1 row. With a column setting of 0 the stored row
                // count is used unchanged.
                ProTypeShowStyleRow = (BindProductTypeList.Count / ProTypeShowStyleCell) + ((BindProductTypeList.Count % ProTypeShowStyleCell) > 0 ? 1 : 0);
            }
            // One row gives 53 + 3 = 56, and two rows give 109.
            ProductBigTypeHeight = (53 * ProTypeShowStyleRow) + 3;
        }

        /// <summary>
        /// 下一页
        /// </summary>
        private void ProductTypeNextPage()
        {
            // 当前页码要大于0 要小于总页数 
            if (productTypePageNum > 0 && productTypePageNum < productTypePageCount)
            {
                // 下一页页码
                int newpage = productTypePageNum + 1;
                // The guard keeps the next button from moving past the last computed page.
                LoadProductTypePage(newpage);
            }
        }

        /// <summary>
        /// 上一页
        /// </summary>
        private void ProductTypePreviousPage()
        {
            // Page 1 has no previous button, so anything at or below 1 is ignored.
            if (productTypePageNum > 1)
            {
                int newpage = productTypePageNum - 1;
                LoadProductTypePage(newpage);
            }
        }

        /// <summary>
        /// 切换商品类型
        /// </summary>
        private void ChangeProductType()
        {
            // Page flag entries are handled first, so they never reach the subcategory loading
            // below.
            if (SelectProductType == null)
            {
                return;
            }
            if (SelectProductType.typeid == Constants.UpPageFlag)
            {
                // 上一页
                ProductTypePreviousPage();
                return;
            }
            if (SelectProductType.typeid == Constants.DownPageFlag)
            {
                // 下一页
                ProductTypeNextPage();
                return;
            }

            // 点击类型 获取该类型的详情列表
            SelectProductTypeLevel2 = null;
            // The subcategory selection is cleared before loading, so a subcategory from the
            // previous category is not reselected by typeid on the new row.
            lastSelectProductTypeLevel2 = null;
            LoadProductTypeLevel2(SelectProductType);
            lastSelectProductType = SelectProductType;
        }

        #endregion

        #region 商品大类详情

        /// <summary>
        /// 获取商品大类详情根
        /// </summary>
        private void LoadProductTypeLevel2(t_bi_typeDto t_Bi_TypeDto)
        {
            // 获取该类型的详情
            ProductTypeLevel2List = productBusiness.GetLevel2TypeList(t_Bi_TypeDto.typeid);
            // The "all" entry has a null typeid, so choosing it always hides the subcategory row,
            // whatever GetLevel2TypeList returned for that null id.
            if (ProductTypeLevel2List == null || ProductTypeLevel2List.Count <= 0 || string.IsNullOrWhiteSpace(t_Bi_TypeDto.typeid))
            {
                // 如果详情集合为空 或者点击的菜单类型id为空
                ProductTypeLevel2Visibility = Visibility.Collapsed;
                SelectProductTypeLevel2 = null;
                lastSelectProductTypeLevel2 = null;
            }
            else
            {
                // The list returned by GetLevel2TypeList is modified in place when its own "all"
                // entry is inserted.
                ProductTypeLevel2Visibility = Visibility.Visible;
                // 增加一个全部
                ProductTypeLevel2List.Insert(0, new t_bi_typeDto() { id = 0, name = "" });
                // 分页总数 
                productTypeLevel2TotalCount = ProductTypeLevel2List.Count;
                // 计算 首页一次性加载多少条数据  和  剩余页面一次性加载多少条数据（留2个位置给上一页和下一页）
                int First = productTypeColumnCount - 1;
                // The subcategory row pages by the column count alone, as a single row. For
                // example, 6 columns and 10 entries give First 5 and other 4, so stay is 5, ceil(5
                // / 4) = 2, and 2 + 1 = 3 pages.
                int other = productTypeColumnCount - 2;
                // 总量 - 首页量
                double stay = productTypeLevel2TotalCount - First;
                // 计算有几页 
                productTypeLevel2PageCount = (stay > 0 ? (int)Math.Ceiling(stay / other) : 0) + 1;
                // 给大类详情初始化数量
                LoadProductTypeLevel2Page(1);

            }
            // 判断当前是否是餐牌点餐
            if (AIOperType == 2)
            {
                // The product page size is recomputed on every category change, because
                // subcategory visibility can change the space available for products.
                InitStudyProductPageSize();
            }
            else {
                InitProductPageSize();
            }

            // 刷新商品
            RefreshProductList();
        }

        /// <summary>
        /// 大类详情
        /// </summary>
        /// <param name="pageNum"></param>
        private void LoadProductTypeLevel2Page(int pageNum)
        {
            // 第一页显示两个按钮
            int showNum = 0;
            // 要略过的量 是否需要略过
            int skipNum = 0;
            // The current subcategory is recorded before the bound list is replaced, so the same
            // entry can be found again on the new page.
            if (SelectProductTypeLevel2 != null)
            {
                // 记录
                lastSelectProductTypeLevel2 = SelectProductTypeLevel2;
            }
            if (pageNum == 1)
            {
                showNum = productTypeColumnCount - 1;
                skipNum = 0;
            }
            else
            {
                //如果页面中间
                showNum = productTypeColumnCount - 2;
                if (pageNum > 1)
                {
                    // Uses the same skip formula as the category pages, with the column count as
                    // the page size; page 2 skips 5 and page 3 skips 9 when there are 6 columns.
                    skipNum = productTypeColumnCount - 1 + (((pageNum - 2) > 0) ? ((pageNum - 2) * (productTypeColumnCount - 2)) : 0);
                }
            }

            // 主线程更新UI布局
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Dispatcher.Invoke blocks until the UI thread has replaced the list, so the
                // reselect after it reads the new page even when this runs on a worker thread.
                BindProductTypeLevel2List = BaseHelper.ToObservableCollection(ProductTypeLevel2List.Skip(skipNum).Take(showNum));
                // 是第二页的话 需要点击增加上一页的按钮
                if (pageNum > 1)
                {
                    BindProductTypeLevel2List.Add(new t_bi_typeDto() { typeid = Constants.UpPageFlag, name = "" });
                }
                if (pageNum < productTypeLevel2PageCount)
                {
                    BindProductTypeLevel2List.Add(new t_bi_typeDto() { typeid = Constants.DownPageFlag, name = "" });
                }
            });
            // 纪录当前页面 页码
            productTypeLevel2PageNum = pageNum;
            // 如果原点存在解决按钮定位
            if (lastSelectProductTypeLevel2 != null)
            {
                // This lookup runs outside the dispatcher call and reads the list the UI thread
                // has just set.
                t_bi_typeDto newLevel2ProductType = BindProductTypeLevel2List.FirstOrDefault(m => m.typeid == lastSelectProductTypeLevel2.typeid);
                if (newLevel2ProductType != null)
                {
                    SelectProductTypeLevel2 = newLevel2ProductType;
                }
            }
        }
        #endregion
    }
}
