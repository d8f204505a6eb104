/*
 * Backs the point-of-sale ordering screen. It picks dine-in or fast-food mode, sizes the category
 * and product panels to the screen, then shows paged first- and second-level categories and
 * products. The constructor runs DataInit first because FastFoodFlag, which it sets, changes the
 * sizes both sizing methods compute. Data loads run on background tasks and are applied to bound
 * collections through the WPF Dispatcher. A version counter and a lock let only the newest product
 * load publish results. ProductCommand turns a chosen product into a sale detail, checks price,
 * stop flag, stock warning and weight, then passes it to the must-product or list-sync path.
 */
using AutoMapper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Models;
using Models.ClientModels;
using Models.DBModels;
using Models.DeviceModels;
using Models.DtoModels;
using Models.DtoModels.AIModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using DravaTro.View;
using DravaTro.View.PosManage;
using DravaTro.ViewModelHelper;
using BelvaVo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using Google.Protobuf;
using System.Net.NetworkInformation;
using DravaTro.Update;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        #region AI智能
        public int AICounter = 0;
        #endregion

        /// <summary>
        /// Each business object is created with `new` when the view model is built, so every
        /// PosManageViewModel instance holds its own set of these objects.
        /// </summary>
        public IProductBusiness productBusiness = new ProductBusiness();
        private ISaleMasterTmpBusiness master_tmpBusiness = new SaleMasterTmpBusiness();
        private ISaleDetailTmpBusiness salemaster_tmpBusiness = new SaleDetailTmpBusiness();
        private IApiSaleMasterTmpBusiness WebApiSaleMasterTmpBusiness = new ApiSaleMasterTmpBusiness();
        private IApiSaleDetailTmpBusiness WebApiSaleDetailTmpBusiness = new ApiSaleDetailTmpBusiness();
        private ISaleMasterBusiness SaleMasterBusiness = new SaleMasterBusiness();
        private IMemberBusinss memberBusiness = new MemberBusinss();
        private IApiMemberBusiness ApiVipInfoBusiness = new ApiMemberBusiness();
        private IBarCodeBusiness BarCodeBusiness = new BarCodeBusiness();
        private IPayBusiness payBusiness = new PayBusiness();
        private IApiProductWarnBusiness WebApiProductWarnBusiness = new ApiProductWarnBusiness();
        private IOrderLogBusiness orderLogBusiness = new OrderLogBusiness();

        /// <summary>
        /// The scale object is built from CommBusiness.digitalScaleParam as read when the field
        /// initialisers run, which is before the constructor body and DataInit execute.
        /// </summary>
        private IDigitalScaleBusiness digitalScaleBusiness = new DigitalScaleBusiness(CommBusiness.digitalScaleParam);
        private IDisplayBusiness displayBusiness = new DisplayBusiness();

        private IHostTableMasterTmpBusiness hostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();
        private IHostTableDetailTmpBusiness hostTableDetailTmpBusiness = new HostTableDetailTmpBusiness();
        private IHostProductWarnTmpBusiness hostProductWarnTmpBusiness = new HostProductWarnTmpBusiness();

        private IPrnModelBusiness prnModelBusiness = new PrnModelBusiness();
        private IApiPrintBusiness webApiPrintBusiness = new ApiPrintBusiness();
        private ComBusinessLayer.BaseBusiness.IMustBusiness mustBusiness = new MustBusiness();
        private IProductWarnBusiness productWarnBusiness = new ProductWarnBusiness();
        private IPrintService printService = new PrintService();
        private Models.DeviceModels.WeightData CurrWeightData = new Models.DeviceModels.WeightData();
        
        /// <summary>
        /// 是否弹出必选
        /// </summary>
        public bool ischeckmust
        {
            set;
            get;
        } = true;
        public List<AIFoods> AIFoodsList = new List<AIFoods>();
        public string LastReturnFoodsCode = "";
        public string LastAddFoodsCode = "";
        public decimal AccuWeight;//累加重量，用于双屏展示
        public decimal StartLastWeight;
        public decimal StartWeightVal;
        public DelegateTableOrderSuccess TableOrderSuccessFunc;//合台下单完成回调
        #region 私有变量
        private System.Windows.Visibility _ctrlTipUnionPanelVisi = System.Windows.Visibility.Collapsed;
        private System.Action _actGoback;
        private System.Windows.Visibility _FastNumberPanelVis = System.Windows.Visibility.Collapsed;
        private string _PayText = myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(934707642 ^ 934677024);
        #endregion

        #region AI视频分析面板
        private int _AIQueueIndex = 0;
        private System.Windows.Visibility _CtrlShowVideoPanelVis;

        private System.Windows.Visibility _AINumPanelVis;
        private bool _IsAIOpen = false;
        private bool _BoolReturnFood = false;
        private string _AIFoodDis;
        private System.Windows.Visibility _AlertMsgPanelVis;
        private string _AlertMsg;
        #endregion

        #region 公共变量

        public System.Action _actDetailShowLastPage;
        /// <summary>
        /// Number of tables in a union order. When UnionOrderFlag is set, ProductCommand multiplies
        /// the requested quantity by this for the stock-warning check; for example, quantity 2
        /// across 3 tables checks 6. The default of 1 leaves the quantity unchanged.
        /// </summary>
        public int uniontables = 1;
        public bool UnionOrderFlag = false;//合台下单
        #endregion
        #region 商品分类相关

        /// <summary>
        /// Full first-level list, with the synthetic id 0 entry at index 0. BindProductTypeList
        /// only ever holds one page slice of it.
        /// </summary>
        public List<t_bi_typeDto> ProductTypeList = new List<t_bi_typeDto>();

        private int _ProductTypeCurrPageNum = 1;

        /// <summary>
        /// Starts at 6, but InitProductTypePageSize replaces it with the number of buttons that fit
        /// the panel width.
        /// </summary>
        private int _ProductTypeCurrPageSize = 6;

        private System.Collections.ObjectModel.ObservableCollection<t_bi_typeDto> _BindProductTypeList = new ObservableCollection<t_bi_typeDto>();

        /// <summary>
        /// Total entry count and page count of ProductTypeList. Both are set in
        /// InitProductTypeData, and the page count uses ceiling division.
        /// </summary>
        private int _TypeChangeTotalNum = 0;
        private int _TypeChangePageNum = 0;

        private t_bi_typeDto _CurrentProductType;
        private double _ProductTypePanelWidth;


        private System.Windows.Visibility _TypeChangeVis = System.Windows.Visibility.Collapsed;


        #endregion

        #region 二级商品分类相关

        public List<t_bi_typeDto> ProductTypeLevel2List = new List<t_bi_typeDto>();

        private int _ProductTypeLevel2CurrPageNum = 1;

        private int _ProductTypeLevel2CurrPageSize = 6;

        private int _ProductTypeLevel2TotalNum;
        private int _ProductTypeLevel2PageNum;

        /// <summary>
        /// Remembered selections. After a page change the code looks for an item with the same id
        /// on the new page and reselects it, so the highlight survives re-slicing even though new
        /// item objects are bound.
        /// </summary>
        private t_bi_typeDto _RegetSelectProductTypeLevel2;
        private t_bi_typeDto _RegetSelectProductType;
        /// <summary>
        /// Second-level filter passed to PageProduct only when _IsQueryByProductTypeLevel2 is true;
        /// otherwise PageProduct receives null.
        /// </summary>
        private t_bi_typeDto CurrentQueryByProductTypeLeve2Param;
        private System.Collections.ObjectModel.ObservableCollection<t_bi_typeDto> _BindProductTypeLevel2List = new ObservableCollection<t_bi_typeDto>();


        #endregion

        #region 商品相关
        #region 分页



        private int _ProductCurrPageNum = 1;
        /// <summary>
        /// Starts at 16, but InitProductPageSize replaces it with rows × columns.
        /// </summary>
        private int _CurrPageSize = 16;
        private int _ProductTotalNum;
        private int _ProductTotalPageNum;
        /// <summary>
        /// Incremented once per product-load request. Each background task captures its own value
        /// and drops its work if a newer request was issued before it got the lock.
        /// </summary>
        private int _productLoadVersion;
        /// <summary>
        /// Serialises product loads, so _ProductList, the page number and the totals are never
        /// written by two tasks at once.
        /// </summary>
        private readonly object _productLoadLock = new object();
        #endregion

        #region 绑定对象





        private System.Collections.ObjectModel.ObservableCollection<t_bi_productDto> _BindProductList = new ObservableCollection<t_bi_productDto>();

        private double _ProductListItemHeight;
        private double _AIProductItemHeight;

        private t_bi_productDto _CurrentProduct;
        private t_bi_productDto _RegetSelectProduct;
        private bool _IsQueryByProductTypeLevel2;




        #endregion

        #region 当前台桌相关

        /// <summary>
        /// Plain list of every detail line. The bound view list is rebuilt from a filtered copy of
        /// it, not kept in sync item by item.
        /// </summary>
        public System.Collections.Generic.List<t_sale_detail_tmpDto> DetailList = new List<Models.DtoModels.t_sale_detail_tmpDto>();

        private ObservableCollection<Models.DtoModels.t_sale_detail_tmpDto> _DetailList = new ObservableCollection<t_sale_detail_tmpDto>();

        private Models.DtoModels.tableMasterTmpDto _BackupTable;
        private Models.DtoModels.t_sale_detail_tmpDto _SelectDetail;

        private string _InputCode = "";
        private string _FastFoodTableNo = "";
        private string _Ringcdnumro=myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(1955938800 ^ 1955934238);
        private string _CashIn = myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(115250591 ^ 115270761);
        private string _CashInTips = myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(~1744345746 ^ -1744366445);
        private string _CashChange = myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(748225458 ^ 748253620);
        private string _AccountsReceivable = myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(1958329644 ^ 1958336502);

        private List<t_order_logDto> orderLogList = new List<t_order_logDto>();
        #endregion

        #region 挂单面板相关
        private ObservableCollection<t_bi_paywayDto> _BindPayWayList = new ObservableCollection<t_bi_paywayDto>();



        #endregion

        #endregion

        #region 快餐
        /// <summary>
        /// 是否快餐
        /// </summary>
        public int FastFoodFlag = 0;
        private int _FastFoodflag = 0;
        private System.Windows.Visibility _FastNumbervis;
        private bool _IsBusy;
        private bool _IsSettling;
        #endregion

        private Models.DtoModels.t_vip_infoDto checkoutvip=null;
        private SettleAmtDto _LastSettleAmt;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="goback"></param>
        /// <param name="_masterTmpDto"></param>
        public PosManageViewModel(System.Action goback, Models.DtoModels.tableMasterTmpDto _masterTmpDto)
        {
            _actGoback = goback;
            // Must run before the sizing calls. It sets FastFoodFlag, and both
            // InitProductTypePageSize and InitProductPageSize read that flag.
            DataInit(_masterTmpDto);
            InitProductTypePageSize();

            InitProductPageSize();

            // Binds page 1 of the categories. The first bound item is then selected, and
            // ProductTypeSelectHandler is called directly to load its second-level types and its
            // products.
            InitProductTypeData();
            if (BindProductTypeList.Count > 0)
            {
                SelectProductType = BindProductTypeList[0];
                ProductTypeSelectHandler();
            }
        }


        /// <summary>
        /// 初始化商品分类面板的尺寸大小
        /// </summary>
        public void InitProductTypePageSize()
        {
            // Width left for category buttons after fixed side areas. For MainWidth 1920:
            // 1920-60-426-102-100-10 = 1222, so itemCount = 10 and each button is (1222-40)/10 =
            // 118.2 wide, with 4 px of spacing per button.
            double BtnWidth = CommViewModel.MainWidth - 60d - 426d - 102d - 50d*2d - 10d;
            if (ComBusinessLayer.BaseBusiness.CommBusiness.aiPosParam.OpenFlag == myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(537746913 >> 5 ^ 16805467) && FastFoodFlag == 1&&AIOperType==2)//开启AI点菜,并且小票区域较小
            {
                // With this fixed width, itemCount is 3 and each button is (426-12)/3 = 138, so
                // each page holds 3 categories.
                BtnWidth = 426d;
            }
            int itemCount = (int)(BtnWidth / 120d);
            ProductTypeItemWidth = (BtnWidth-(itemCount * 4))/itemCount;
            _ProductTypeCurrPageSize = itemCount;
        }

        #region 商品分类
        /// <summary>
        /// 初始化商品分类
        /// </summary>
        private void InitProductTypeData()
        {
            // Prepends a synthetic type with id 0 ahead of the stored level-1 types. That id later
            // goes to GetPosLevel2TypeList and PageProduct like any real type id.
            ProductTypeList = productBusiness.GetLevel1TypeList();
			t_bi_typeDto productType = new t_bi_typeDto() { id = 0, name = myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(unchecked(-1242169869 - 980686919) ^ 2072090530) };
			ProductTypeList.Insert(0, productType);
            _TypeChangeTotalNum = ProductTypeList.Count;
            // Ceiling division. For example, 13 types at 6 per page gives 2 full pages plus 1
            // partial page, so 3 pages.
            _TypeChangePageNum = _TypeChangeTotalNum / _ProductTypeCurrPageSize + (_TypeChangeTotalNum % _ProductTypeCurrPageSize > 0 ? 1 : 0);
            ProductTypeChagePageSelectHandler(1);
        }

        /// <summary>
        /// 商品分类翻页
        /// </summary>
        /// <param name="currnum"></param>
        private void ProductTypeChagePageSelectHandler(int currnum)
        {
            if (SelectProductType != null)
            {
                _RegetSelectProductType = SelectProductType;
            }
            // Takes the page slice: currnum 2 with size 6 skips 6 entries and takes entries 7 to
            // 12. The current selection is saved just before so it can be matched against the new
            // page.
            BindProductTypeList = ProductTypeList.Skip((currnum - 1) * _ProductTypeCurrPageSize).Take(_ProductTypeCurrPageSize).ToObservableCollection();
            _ProductTypeCurrPageNum = currnum;

            if (_RegetSelectProductType != null)
            {
				// Matching is by id, not reference, because the slice holds items from
				// ProductTypeList while the saved selection may be a different object. If no item
				// matches, SelectProductType is left as it was.
				t_bi_typeDto FirstMatchItem = BindProductTypeList.FirstOrDefault(x => x.id == _RegetSelectProductType.id);
                if (FirstMatchItem != null)
                {
                    SelectProductType = FirstMatchItem;
                }
            }

        }

        /// <summary>
        /// 商品分类上一页
        /// </summary>
        private void ProductTypeUpPageCommand()
        {
            Task.Run(() =>
            {
            });

        }
        /// <summary>
        /// 商品分类下一页
        /// </summary>
        private void ProductTypeDownPageCommand()
        {
            Task.Run(() =>
            {
            });

        }

        /// <summary>
        /// 选择商品分类查询商品
        /// </summary>
        private void ProductTypeSelectHandler()
        {
            // Both calls only start background work and return, so the second-level list and the
            // product list can finish in either order. The selection is recorded after both have
            // started.
            LoadProductTypeProduct(SelectProductType);
            RefreshProductList(); _RegetSelectProductType = SelectProductType;
        }

        private void LoadProductTypeProduct(t_bi_typeDto ProductType)
        {
            Task.Run(() =>
            {
                // Runs the query on a thread-pool thread. The bound collection is then replaced
                // through Dispatcher.Invoke so the UI-bound property is set on the UI thread.
                List<t_bi_typeDto> typeList = productBusiness.GetPosLevel2TypeList(ProductType.id);
                 Application.Current.Dispatcher.Invoke(delegate
                {
                    BindProductTypeLevel2List = ViewModelHelper.BaseHelper.ToObservableCollection(typeList);
                    if (SelectProductType != null)
                    {
                        // Clears any second-level selection whenever a new second-level list is
                        // bound, so a filter from the previous first-level type is not left
                        // selected.
                        SelectProductTypeLevel2 = null;
                    }
                });
            });
        }

        #endregion


        #region 商品二级分类
        /// <summary>
        /// 二级分类翻页
        /// </summary>
        /// <param name="currentnum"></param>
        private void ProductTypeLevel2ChangePageCommand(int currentnum)
        {

            if (SelectProductTypeLevel2 != null)
            {
                _RegetSelectProductTypeLevel2 = SelectProductTypeLevel2;
            }

            // Dispatcher.Invoke is synchronous, so the id match below sees the newly sliced page.
            // Running the slice on the UI thread lets this method be called from a background
            // task.
            Application.Current.Dispatcher.Invoke(delegate
            {
                BindProductTypeLevel2List = ProductTypeLevel2List.Skip((currentnum - 1) * _ProductTypeLevel2CurrPageSize).Take(_ProductTypeLevel2CurrPageSize).ToObservableCollection();
            });
            _ProductTypeLevel2CurrPageNum = currentnum;

            if (_RegetSelectProductTypeLevel2 != null)
            {
                t_bi_typeDto FirstMatchItem = BindProductTypeLevel2List.FirstOrDefault(x => x.id == _RegetSelectProductTypeLevel2.id);
                if (FirstMatchItem != null)
                {
                    SelectProductTypeLevel2 = FirstMatchItem;
                }
            }
        }

        /// <summary>
        /// 上一页
        /// </summary>
        private void ProductTypeLevel2UpPageCommand()
        {
            Task.Run(() =>
            {
            });
        }

        /// <summary>
        /// 下一页
        /// </summary>
        private void ProductTypeLevel2DownPageCommand()
        {
            Task.Run(() =>
            {
            });
        }
        /// <summary>
        /// 选择二级分类
        /// </summary>
        private void ProductTypeLevel2SelectHandler()
        {
            // Restarts the product list at page 1 for the new second-level choice before
            // remembering it for later page changes.
            RefreshProductList();
            _RegetSelectProductTypeLevel2 = SelectProductTypeLevel2;
        }
        #endregion

        /// <summary>
        /// 初始化每夜商品数量
        /// </summary>
        public void InitProductPageSize()
        {
            int rowNum = 0;
            // A row count that is blank or fails to parse leaves rowNum at 0, and the same holds
            // for the column count below. Either zero triggers automatic sizing.
            if (!string.IsNullOrWhiteSpace(ComBusinessLayer.BaseBusiness.CommBusiness.orderDishesParam.ProShowStyleClo))//行数
            {
                int.TryParse(ComBusinessLayer.BaseBusiness.CommBusiness.orderDishesParam.ProShowStyleClo, out rowNum);
            }

            int coluNum = 0;
            if (!string.IsNullOrWhiteSpace(ComBusinessLayer.BaseBusiness.CommBusiness.orderDishesParam.ProShowStyleCell))//列数
            {
                int.TryParse(ComBusinessLayer.BaseBusiness.CommBusiness.orderDishesParam.ProShowStyleCell, out coluNum);
            }

            // Uses the primary screen's size, while the category panel uses
            // CommViewModel.MainWidth.
            double Width = SystemParameters.PrimaryScreenWidth;
            double Height= SystemParameters.PrimaryScreenHeight;
            double BtnWidth = Width - 60d - 426d - 102d;
            double BtnHeight = Height - 47d - 55d - 70d;

            // Fits the grid to the screen. On 1920×1080, the width 1332 and height 908 give
            // 908/180 = 5 rows and 1332/145 = 9 columns. These values are written back to
            // orderDishesParam and saved through UpdateParameter, so the next start uses them
            // without recomputing.
            if (coluNum == 0 || rowNum == 0)
            {
                rowNum = (int)(BtnHeight / 180d);
                coluNum = (int)(BtnWidth / 145d);

                ComBusinessLayer.BaseBusiness.CommBusiness.orderDishesParam.ProShowStyleClo = rowNum.ToString();
                ComBusinessLayer.BaseBusiness.CommBusiness.orderDishesParam.ProShowStyleCell = coluNum.ToString();
                List<Models.DBModels.t_bi_parameter> paramlist = new List<Models.DBModels.t_bi_parameter>();
                paramlist.Add(new Models.DBModels.t_bi_parameter(ComBusinessLayer.BaseBusiness.CommBusiness.SID, ComBusinessLayer.BaseBusiness.CommBusiness.SPID, myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(115250591 ^ 115220007), rowNum.ToString(), 10.ToString()));
                paramlist.Add(new Models.DBModels.t_bi_parameter(ComBusinessLayer.BaseBusiness.CommBusiness.SID, ComBusinessLayer.BaseBusiness.CommBusiness.SPID, myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(unchecked(-(293509115)) ^ -293477409), coluNum.ToString(), 10.ToString()));
                ComBusinessLayer.BaseBusiness.ParameterManager.paramBusiness.UpdateParameter(paramlist);
            }

            // In fast-food mode, the grid gives up height to the panel below it: 72 px and 6 px of
            // width when the AI OpenFlag matches, otherwise 66 px.
            if (FastFoodFlag == 1)//快餐
            {
                if (ComBusinessLayer.BaseBusiness.CommBusiness.aiPosParam.OpenFlag == myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(-341671993 << 2 ^ -1366688856))//如果开启了AI识别则要关闭AI识别面板高度
                {
                    BtnHeight = BtnHeight - 60d - 12d;
                    BtnWidth = BtnWidth - 6d;
                }
                else
                {
                    BtnHeight = BtnHeight - 66d;
                }
            }
            // Each cell reserves 9 px of gap, plus fixed padding for the whole grid. For 9 columns
            // over 1332: (1332-81-10)/9 ≈ 137.9. For 5 rows over 908 in dine-in mode:
            // (908-45-20)/5 = 168.6.
            StyleCommon.CommControls.XamlBindingHelper.ProductListItemWidth = (BtnWidth - ((coluNum) * 9) - 10) / coluNum;//左右padding10
            StyleCommon.CommControls.XamlBindingHelper.ProductListItemHeight = (BtnHeight - ((rowNum) * 9) - 20) / rowNum;

            _ProductListItemHeight = StyleCommon.CommControls.XamlBindingHelper.ProductListItemHeight;

            // Same row split as above, minus another 50 px, for product items shown while the AI
            // panel is open.
            _AIProductItemHeight = (BtnHeight - 50d - ((rowNum) * 9) - 20d) / rowNum;

            // One page holds exactly one screen of cells, for example 5 × 9 = 45 products.
            _CurrPageSize = rowNum * coluNum;
        }


        /// <summary>
        /// 刷新商品
        /// </summary>
        public void RefreshProductList()
        {
            // Every refresh starts at page 1, whatever page was showing before.
            LoadProductList(1);
        }

        #region 商品区域相关
        /// <summary>
        /// 加载商品并自动分配页码
        /// </summary>
        private void LoadProductList(int pageNum)
        {
            _ProductCurrPageNum = pageNum;
            LoadProductListData();
        }

        private void LoadProductListData()
        {
            // The version is taken on the calling thread before the task starts, so a later click
            // always gets a higher number than any queued earlier one.
            int loadVersion = System.Threading.Interlocked.Increment(ref _productLoadVersion);
            Task.Run(() =>
            {
                lock (_productLoadLock)
                {
                // A request that reaches the lock after a newer one was issued returns without
                // touching any state. A request that already holds the lock still finishes.
                if (loadVersion != _productLoadVersion)
                    return;
                bool flag = true;
                if (_IsQueryByProductTypeLevel2)
                {
                    // For a second-level query, the previously loaded list is checked for products
                    // of that type. If there are none, the page number is reset to 1 so an old
                    // page number is not applied to a different result set.
                    flag = _ProductList.Any(p => p.typelevel2 != null && p.typelevel2.id == CurrentQueryByProductTypeLeve2Param.id);
                }
                if (!flag)
                {
                    _ProductCurrPageNum = 1;
                }
                // PageProduct returns the product list and writes the total count through the out
                // parameter. The bound page is then cut from _ProductList by page number; for
                // example, page 2 at size 45 skips 45 items.
                _ProductList = productBusiness.PageProduct(SelectProductType.id, _ProductCurrPageNum, _CurrPageSize, out _ProductTotalNum, _IsQueryByProductTypeLevel2, _IsQueryByProductTypeLevel2 ? CurrentQueryByProductTypeLeve2Param : null);
                StyleCommon.CommControls.XamlBindingHelper.ProductListCOunt ++ ;
                if (_ProductList.Count > 0)
                {
                    // Stock flags are applied to _ProductList before the page is bound, so the UI
                    // never shows items without them.
                    CheckProductListStock();
                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        BindProductList = _ProductList.Skip((_ProductCurrPageNum - 1) * _CurrPageSize).Take(_CurrPageSize).ToObservableCollection();
                        InitProductListCount = BindProductList.Count();
                    });
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        BindProductList = _ProductList.ToObservableCollection();
                        InitProductListCount = 0;
                    });
                    // A zero total gives a page count of 0, so ProdictListDownPageCommand will not
                    // move past the empty page.
                    _ProductTotalNum = 0;
                }
                // Ceiling division. For example, 100 products at 45 per page gives 2 + 1 = 3
                // pages.
                _ProductTotalPageNum = _ProductTotalNum / _CurrPageSize + (_ProductTotalNum % _CurrPageSize > 0 ? 1 : 0);
                }
            });
        }

        private void ReloadProductList()
        {
            Task.Run(() =>
            {
            });
        }


        #endregion

        #region 商品区翻页相关
        /// <summary>
        /// 商品分页上一页
        /// </summary>
        private void ProdictListUpPageCommand()
        {
            // Page 1 is the lower bound, so nothing happens there.
            if (_ProductCurrPageNum > 1)
            {
                LoadProductList(_ProductCurrPageNum - 1);
            }
        }
        /// <summary>
        /// 商品分页下一页
        /// </summary>
        private void ProdictListDownPageCommand()
        {
            // _ProductTotalPageNum is written by the background load, so until a new load finishes
            // this check uses the previous load's page count.
            if (_ProductCurrPageNum > 0 && _ProductCurrPageNum < _ProductTotalPageNum)
            {
                LoadProductList(_ProductCurrPageNum + 1);
            }
        }
        #endregion

        /// <summary>
        /// 选择商品
        /// </summary>
        private void SelectProductHandler()
        {
            _RegetSelectProduct = SelectProduct;
            // In fast-food mode, before the first line is added, POSMustProcutCheck runs. If it
            // returns false, the product is not added.
            if (FastFoodFlag == 1 && DetailList != null && DetailList.Count == 0)
            {
                if (!POSMustProcutCheck("", 1))
                {
                    return;
                }
            }
            ProductCommand(SelectProduct);
        }

        #region 表格模式本地设置

        private void DataInit(Models.DtoModels.tableMasterTmpDto _masterTmpDto)
        {
            // A table passed in means dine-in: the table is kept in CurrentTable and loaded. Null
            // means fast-food: a new master record, fast number and table number are created.
            if (_masterTmpDto != null)
            {
                FastFoodFlag = 0;//堂食
                CurrentTable = _masterTmpDto.DeepClone();
                SeviceLayer.Log4NetService.NotesToFile(myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(-1178129648 ^ -1178116236) + CurrentTable.name + myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(~718786688 ^ -718756735));
                DataLoad();
            }
            else
            {
                FastFoodFlag = 1;//快餐
                InitNewMasterTmp();
                UpdateFastNumber_Load();
                InitFastFoodTableNo();
            }
        }

        private void InitFastFoodTableNo()
        {
            // Only fast-food orders get an automatic table number.
            if (FastFoodFlag != 1)
                return;
            if (CurrentTable.tmp.tablenobyinput == 1)//如果有已经输入的流水号，不再重新生成流水号
                return;
            // When TableAutoBillNo matches, the next number comes from GetFastFoodMaxTableNo;
            // otherwise the number is blanked for manual entry.
            if (CommBusiness.mSystemParam.TableAutoBillNo == myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(-801922747 ^ -801921551))//如果参数中设置按小票序列表进行生成，则根据上次小票获取，否则清空
            {
                FastFoodTableNo = SaleMasterBusiness.GetFastFoodMaxTableNo();
            }
            else
            {
                FastFoodTableNo = "";
            }
        }

        /// <summary>
        /// 加载台桌数据
        /// </summary>
        private void DataLoad()
        {
            // Both loads start on background tasks without being awaited, so this method returns
            // before the detail view or member data is ready. The member lookup runs only when a
            // vipid is present.
            Task.Run(SetMasterTmpView);
            if (!string.IsNullOrWhiteSpace(CurrentTable.tmp.vipid))
            {
                Task.Run(GetVipInfo);
            }

        }


        #endregion
        private void ActionDetailSwitchToOrderChecked()
        {
            DetailOrderCheckedFlag = 1;
            // Only lines whose combocode equals string.Empty are bound. Lines with any combo code,
            // and lines whose combocode is null, are left out of the view.
            BindDetailList = ViewModelHelper.BaseHelper.ToObservableCollection(DetailList.FindAll(posm => posm.combocode == string.Empty));
        }
        public void ActionDetailSwitchToNewChecked()
        {
            DetailOrderCheckedFlag = 0;
            BindDetailList = ViewModelHelper.BaseHelper.ToObservableCollection(DetailList.FindAll(posm => posm.combocode == string.Empty));
            // Only the switch to new items asks the view to jump to its last page, so that the
            // latest added lines are visible.
            if (_actDetailShowLastPage != null)
                _actDetailShowLastPage();
        }
        public void ProductCommand(t_bi_productDto productDto, decimal qty = 1, bool ismust = false)
        {
            // Input and the last settlement figures are cleared before the null check, so they are
            // reset even when no product is passed.
            InputCode = "";
            SettleAmtInfo = null;
            if (productDto == null) return;
            // InitFastFoodTableNo has no effect outside fast-food mode or when a number was typed
            // in.
            if (DetailList.Count() == 0)//点第一个菜有可能是通过条码扫描
            {
                InitFastFoodTableNo();
            }
            // Zero-price products follow SellProByZeroType. One setting only shows a prompt and
            // lets the sale continue; the other shows the banned message and stops.
            if (productDto.sellprice == 0 && CommBusiness.orderDishesParam.SellProByZeroType == myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(1408674597 ^ 1408675729))
            {
                CMessageBox.Show(ConstantMessages.ProductPromptMsg, 3);
            }
            else if (productDto.sellprice == 0 && CommBusiness.orderDishesParam.SellProByZeroType == myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(580700502 ^ 580694274))
            {
                CMessageBox.Show(ConstantMessages.ProductBannedSaleMsg, 3);
                return;
            }

            //断货类别提示
            if (productDto.stopflag == 1)
            {
                CMessageBox.Show(myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(unchecked(1962210523 + 1353077955) ^ -979682376) + productDto.name + myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(-1809682591 >> 3 ^ -226180640), 3);
                return;
            }

            SeviceLayer.Log4NetService.NotesToFile(myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(-1097953694 ^ -1097925564) + productDto.name + myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(35748347 ^ 35720139));
            decimal defaultqty = qty;

            var detailDto = salemaster_tmpBusiness.NewSaleDetailTmpDto(productDto);
            detailDto.saleid = CurrentTable.tmp.saleid;
            // Only a quantity above 1 overrides the default set by NewSaleDetailTmpDto. For
            // example, qty 0.5 or 1 keeps whatever that call set.
            if (defaultqty > 1)
            {
                detailDto.qty = defaultqty;
            }
            var checkDto = detailDto.DeepClone();

            Models.DtoModels.BusinessResult result = null;
            // For a union order, the warning check uses quantity × uniontables. The detail line
            // itself keeps the per-table quantity.
            if (!UnionOrderFlag)
                result = ViewModelHelper.PosManageHelper.CheckProductWarn(checkDto, defaultqty);
            else
                result = ViewModelHelper.PosManageHelper.CheckProductWarn(checkDto, defaultqty * uniontables);
            if (!result.Success)
                return;

            //称重

            if (detailDto.weighflag == 1)
            {
                // Weighed products get their quantity from the scale via GetWeightHandler when
                // ElecName differs from the compared value. Otherwise a manual entry dialog opens,
                // validated by WeigthDataCallbackHandler.
                if (CommBusiness.digitalScaleParam.ElecName != myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(-513148858 >> 3 ^ -64133972))
                {
                    detailDto = GetWeightHandler(productDto, true, detailDto);
                }
                else
                {
                    var inputView = new View.InputDataValueView(1, WeigthDataCallbackHandler);
                    if (inputView.ShowDialog() == true)
                    {
                        InputDataValueViewModel vm = inputView.DataContext as InputDataValueViewModel;
                        // A blank entry becomes 0. Cancelling the dialog sets detailDto to null,
                        // and nothing is added.
                        detailDto.qty = string.IsNullOrWhiteSpace(vm.CurrShowValue) ? 0 : Convert.ToDecimal(vm.CurrShowValue);
                    }
                    else
                    {
                        detailDto = null;
                    }
                }
            }

            if (detailDto != null)
            {
                // Required add-on items go to MustProductHandler. All other products are merged
                // into the order through SyncMasterDetailList.
                if (ismust)
                {
                    MustProductHandler(detailDto);
                }
                else
                {
                    SyncMasterDetailList(detailDto);
                }
            }
        }

        /// <summary>
        /// 秤参数后的回调方法
        /// </summary>
        /// <param name="data"></param>
        private int WeigthDataCallbackHandler(string data)
        {
            // Returns -1 after showing a message to reject input, and 1 to accept it.
            if (string.IsNullOrWhiteSpace(data))
            {
                CMessageBox.Show(Constants.InputNumsWarning, 3);
                return -1;
            }
            decimal qty = 0;
            // A parse failure leaves qty at 0, so text such as "abc" is rejected by the same check
            // as "0" or "-1". An entry such as "0.35" returns 1.
            decimal.TryParse(data, out qty);
            if (qty <= 0)
            {
                CMessageBox.Show(Constants.NumsMustBeLargeThanZero, 3);
                return -1;
            }
            return 1;
        }
    }
}
