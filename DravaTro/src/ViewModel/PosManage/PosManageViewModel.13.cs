/*
 * Drives the middle ordering panel of the point of sale. On construction it shows the given table
 * order and sizes the category grid from the stored row and column settings, saving a default when
 * none exist. It then loads the top-level categories with a helper entry in front and selects the
 * first one so that its products load. Categories and fast-food subcategories are shown one page
 * at a time, and the extra "上一页"/"下一页" entries in the bound lists act as paging buttons that the
 * selection handlers catch and turn into page switches. A background worker refreshes sales data
 * about every ten seconds, and the function button lists are filtered by type from a shared sort
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.DBModels;
using Models.DeviceModels;
using log4net;
using Models.ClientModels;
using Models.DtoModels;
using Models.DtoModels.AIModels;
using Models.DtoModels.Setting;
using Newtonsoft.Json;
using StyleCommon.CommControls;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel.Design;
using System.Threading;
using System.Collections.ObjectModel;
using StyleCommon;
using DravaTro.ViewModelHelper;


namespace DravaTro.ViewModel.PosManage
{
    /// <summary>
    /// POS机中间点餐界面ViewModel
    /// </summary>
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// Created once in the constructor; its loop has no exit condition, so it keeps polling on
        /// its own thread after it is started.
        /// </summary>
        BackgroundWorker backgroundWorker;
        public DelegateTableOrderSuccess TableOrderSuccessFunc;
        private Action _goBackDelegate;
        public int AICounter;
        private int _aiStatus;
        private Visibility _visibility1;
        private Visibility _visibility2;
        private Visibility _visibility3;
        private bool _flag1;
        private bool _flag2;
        private string _text1;
        private Visibility _visibility4;
        private string _text2;
        private int _number1;
        private bool _flag3;
        public Action _actDetailShowLastPage;
        public bool UnionOrderFlag;
        private int totalTypePageNum;
        private int typePageNum;
        private t_bi_typeDto currJustSelTypeDto;
        private t_bi_typeDto _selectProductType;
        private double _productTypeItemWidth;
        private int totalProductType2Num;
        private int productTypePage2Num;
        private t_bi_typeDto currJustSelLevel2TypeDto;
        private t_bi_typeDto _selectProductTypeLevel2;
        private int totalProductNum;
        private int productPageNum;
        private t_bi_productDto _selectProduct;
        private t_bi_productDto currJustSelProductDto;
        private tableMasterTmpDto masterTmpDto;
        private t_sale_detail_tmpDto _selectDetail;
        public int FastFoodFlag;
        private int _number2;
        private bool _flag4;
        private bool _flag5;
        private SettleAmtDto _settleAmt;
        private t_vip_infoDto _vipInfo;
        private bool _flag6;
        public decimal AccuWeight;
        public decimal StartLastWeight;
        public decimal StartWeightVal;
        /// <summary>
        /// Counts the one-second ticks of the background loop; it is reset to 0 each time it
        /// reaches 10 and sales info is refreshed.
        /// </summary>
        public int RefreshProductDateCounter;
        private ObservableCollection<t_bi_button_sortDto> _snackButtonList;
        private ObservableCollection<t_bi_button_sortDto> _snackGDButtonList;
        private bool _flag7;
        private ObservableCollection<t_bi_button_sortDto> _dinnerButtonList;
        private ObservableCollection<t_bi_button_sortDto> _dinnerGDButtonList;

        public IProductBusiness productBusiness = new ProductBusiness();
        private ISaleMasterTmpBusiness saleMasterTmpBusiness = new SaleMasterTmpBusiness();
        private ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();
        private IApiSaleMasterTmpBusiness apiSaleMasterTmpBusiness = new ApiSaleMasterTmpBusiness();
        private IApiSaleDetailTmpBusiness apiSaleDetailTmpBusiness = new ApiSaleDetailTmpBusiness();
        private ISaleMasterBusiness saleMasterBusiness = new SaleMasterBusiness();
        private IMemberBusinss memberBusiness = new MemberBusinss();
        private IApiMemberBusiness apiMemberBusiness = new ApiMemberBusiness();
        private IBarCodeBusiness barCodeBusiness = new BarCodeBusiness();
        private IPayBusiness payBusiness = new PayBusiness();
        private IApiProductWarnBusiness apiProductWarnBusiness = new ApiProductWarnBusiness();
        private IOrderLogBusiness orderLogBusiness = new OrderLogBusiness();
        private IDigitalScaleBusiness digitalScaleBusiness = new DigitalScaleBusiness(CommBusiness.digitalScaleParam);
        private IDisplayBusiness displayBusiness = new DisplayBusiness();
        public IHostTableMasterTmpBusiness hostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();
        public IHostTableDetailTmpBusiness hostTableDetailTmpBusiness = new HostTableDetailTmpBusiness();
        private IHostProductWarnTmpBusiness hostProductWarnTmpBusiness = new HostProductWarnTmpBusiness();
        private IPrnModelBusiness prnModelBusiness = new PrnModelBusiness();
        private IApiPrintBusiness apiPrintBusiness = new ApiPrintBusiness();
        private IMustBusiness mustBusiness = new MustBusiness();
        private IProductWarnBusiness productWarnBusiness = new ProductWarnBusiness();
        private IPrintService printService = new PrintService();
        private IApiCouponBusiness apiCouponBusiness = new ApiCouponBusiness();
        private ICashBoxBusiness cashBoxBusiness = new CashBoxBusiness();
        public List<AIFoods> AIFoodsList = new List<AIFoods>();
        public string LastReturnFoodsCode = "";
        public string LastAddFoodsCode = "";
        private Visibility _visibility5 = Visibility.Collapsed;
        private Visibility _visibility6 = Visibility.Collapsed;
        private string _text3 = "";
        private bool _flag8 = true;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="goback">返回上层界面的delegate</param>
        /// <param name="_masterTmpDto">点餐主台单记录</param>
        /// <param name="unionOrderFlag">联台点餐标志</param>
        public PosManageViewModel(Action goback, tableMasterTmpDto _masterTmpDto,bool unionOrderFlag)
        {
            _goBackDelegate = goback;
            UnionOrderFlag = unionOrderFlag;
        
            ShowSelProInfo(_masterTmpDto);
            // The page size must be known before GetProductTypes runs, because that method's page
            // count and first page both use the showMaxButtonNum computed here.
            InitProductTypePageSize();
            InitProductPageSize();
            GetProductTypes();

            // Whenever the first page holds at least one item, the first bound entry is the
            // inserted helper entry, and BindingProductType then loads its products.
            if (BindProductTypeList.Count > 0)
            {
                SelectProductType = BindProductTypeList[0];

                BindingProductType();
            }
         
            // The null check keeps one worker per instance; RunWorkerAsync starts WorkWatch on a
            // thread-pool thread and returns at once.
            if (backgroundWorker == null)
            {
                backgroundWorker = new BackgroundWorker();
                // Set to true so that the CancelAsync call in WorkWatchCompleted does not throw,
                // since BackgroundWorker rejects cancellation requests otherwise.
                backgroundWorker.WorkerSupportsCancellation = true;
                backgroundWorker.DoWork += new DoWorkEventHandler(WorkWatch);
                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkWatchCompleted);
                backgroundWorker.RunWorkerAsync();
            }

            InitPosTableButton();
        }
        /// <summary>
        /// Splits the shared button sort list by operType into snack (3), snack GD (7), dinner (5)
        /// and dinner GD (8) lists, each ordered by orderNo. If the shared list is null, all four
        /// properties become null, because ?. skips the rest of the chain.
        /// </summary>
        public void InitPosTableButton()
        {
            SnackButtonList = CommBusiness.ButtonSortList?.Where(a => a.operType == 3).OrderBy(a => a.orderNo).ToObservableCollection();
            SnackGDButtonList = CommBusiness.ButtonSortList?.Where(a => a.operType == 7).OrderBy(a => a.orderNo).ToObservableCollection();
            DinnerButtonList = CommBusiness.ButtonSortList?.Where(a => a.operType == 5).OrderBy(a => a.orderNo).ToObservableCollection();
            DinnerGDButtonList = CommBusiness.ButtonSortList?.Where(a => a.operType == 8).OrderBy(a => a.orderNo).ToObservableCollection();
        }
        /// <summary>
        /// Runs only if WorkWatch returns or throws, since its loop never breaks; it calls
        /// CancelAsync on the worker that raised the event and starts it again after an error.
        /// </summary>
        private void WorkWatchCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker)sender).CancelAsync();
            if (e.Error != null)
            {
                ((BackgroundWorker)sender).RunWorkerAsync();
            }
        }

        /// <summary>
        /// Ticks once a second on the worker thread. Every tenth tick resets the counter and calls
        /// RefreshSalseInfo, so sales data refresh about every 10 seconds plus the run time of the
        /// refresh itself.
        /// </summary>
        private void WorkWatch(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                // The counter is a public field, so other code can change it to move the next
                // refresh earlier or later.
                RefreshProductDateCounter++;
                if (RefreshProductDateCounter >= 10)
                {
                    RefreshProductDateCounter = 0;
                    RefreshSalseInfo();
                }
                System.Threading.Thread.Sleep(1000);
            }
        }


        #region 初始化界面排版
        /// <summary>
        /// 初始化界面分类按钮排版数量
        /// </summary>
        public void InitProductTypePageSize()
        {
            //存储格式（一页超过5行显示方式） 1*4
            //显示行数
            int row;
            // TryParse leaves row or cell at 0 when the stored text is empty or not a number, and
            // the cell == 0 branch below treats that as first use.
            int.TryParse(CommBusiness.orderDishesParam.ProTypeShowStyleRow, out row);
            //显示列数
            int cell;
            int.TryParse(CommBusiness.orderDishesParam.ProTypeShowStyleCell, out cell);

            //菜单类目一行的宽度
            double menuMenuClassWidth = CommViewModel.MainWidth - 60 - XamlBindingHelper.TableManageViewLeftWidth - 102 - 20;

            // In AI fast-food mode the grid is fixed at 4 columns inside the AI panel width.
            // During the constructor FastFoodFlag still holds its default 0, so this branch can
            // only apply when the method is called again after the flag is set.
            if (CommBusiness.aiPosParam.OpenFlag == "1"&&FastFoodFlag==1&&AIOperType==2)     //如果是快餐模式 AI找菜界面 
            {
                menuMenuClassWidth = XamlBindingHelper.AIPosManageViewLeftWidth - 10;
                cell = 4;
                if (row == 0)
                {
                    row = 1;
                }
            }

            //判断是否存在初次进入界面否需要初始化标志
            if (cell == 0)
            {
                // With no stored layout, one row is used and the column count fits 120-pixel
                // buttons: a 1000-pixel width gives (int)(1000 / 120) = 8 columns.
                row = 1;
                //按钮宽度最大为120 计算出一行最大显示按钮个数
                cell = (int)(menuMenuClassWidth / 120);

                // Both the in-memory settings and the saved parameters are updated, so later calls
                // read these values and skip this branch.
                CommBusiness.orderDishesParam.ProTypeShowStyleRow = row.ToString();
                CommBusiness.orderDishesParam.ProTypeShowStyleCell = cell.ToString();
                var parameters = new List<t_bi_parameter>();
                parameters.Add(new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID, PosCommon.POM_PROTYPE_ROW, row.ToString(), 10.ToString()));
                parameters.Add(new t_bi_parameter(CommBusiness.SID, CommBusiness.SPID, PosCommon.POM_PROTYPE_CELL, cell.ToString(), 10.ToString()));

                ParameterManager.paramBusiness.UpdateParameter(parameters);
            }

            // Each button gets an equal share of the width after 4 pixels per column of spacing: a
            // width of 1000 with 8 columns gives (1000 - 32) / 8 = 121.
            ProductTypeItemWidth = (menuMenuClassWidth - (cell * 4)) / cell;

            // This is the capacity of one level-1 page, paging buttons included: 1 row of 8 gives
            // 8 slots.
            showMaxButtonNum = row * cell;

            // Level-2 pages use a single row with this many slots; see ProductType2PageNo.
            gridProTypeWidth = cell;
        }

        private double _DtoProductBigTypeHeight = 55;


        /// <summary>
        /// 初始化大类分类信息
        /// </summary>
        private void GetProductTypes()
        {
            //获取大类列表
            ProductTypeList = productBusiness.GetLevel1TypeList();

            // A helper entry with id 0 goes first, so it is always the first button on page 1 and
            // counts toward the page total.
            var addSaleType = new t_bi_typeDto
            {
                id = 0,
                name = "商品助手"
            };

            ProductTypeList.Insert(0, addSaleType);

            #region 计算总页数
            // Holds the number of entries, helper included; the page count goes into typePageNum
            // below.
            totalTypePageNum = ProductTypeList.Count;

            //每页显示个数
            int eachPageSize = showMaxButtonNum - 1;
            //有向上一页按钮的每页数量
            int eachPageHaveUpSize = showMaxButtonNum - 2;

            // Page 1 holds showMaxButtonNum - 1 entries plus a next button, and later pages hold
            // showMaxButtonNum - 2 plus up and next. With 6 slots and 12 entries, 12 - 5 = 7 are
            // left and ceil(7 / 4) = 2, so there are 3 pages. With 5 or fewer entries, pageLeftNum
            // <= 0 gives 1 page.
            double pageLeftNum = totalTypePageNum - eachPageSize;
            //计算总页数
            typePageNum = (pageLeftNum <= 0 ? 0 : (int)Math.Ceiling(pageLeftNum / eachPageHaveUpSize)) + 1;
            #endregion

            //第一页按钮显示
            switchPageByType(1);
        }


        public int uniontables = 1;
        //当前显示在第一分类位置按钮的序号
        int currTypePageNo = 1;
        /// <summary>
        /// Defaults to 6 slots until InitProductTypePageSize sets it to row * cell.
        /// </summary>
        int showMaxButtonNum = 6;
        /// <summary>
        /// The full level-1 list with the helper entry at index 0; switchPageByType slices it into
        /// pages.
        /// </summary>
        public List<t_bi_typeDto> ProductTypeList = new List<t_bi_typeDto>();
        private ObservableCollection<t_bi_typeDto> _bindProductTypeList = new ObservableCollection<t_bi_typeDto>();
        /// <summary>
        /// 按钮每行菜品大类显示列数
        /// </summary>
        int gridProTypeWidth = 6;
        private Visibility _visibility7 = Visibility.Collapsed;
        /// <summary>
        /// The full subcategory list for fast-food mode, filled by LevelTypeProduct and sliced into
        /// pages by ProductType2PageNo.
        /// </summary>
        public List<t_bi_typeDto> ProductTypeLevel2List = new List<t_bi_typeDto>();
        private ObservableCollection<t_bi_typeDto> _bindProductTypeLevel2List = new ObservableCollection<t_bi_typeDto>();
        private int currProductPageNo = 1;
        private int productPageSize = 16;
        private ObservableCollection<t_bi_productDto> _productList = new ObservableCollection<t_bi_productDto>();
        public List<t_sale_detail_tmpDto> DetailList = new List<t_sale_detail_tmpDto>();
        private ObservableCollection<t_sale_detail_tmpDto> _detailBindList = new ObservableCollection<t_sale_detail_tmpDto>();
        private string _text4 = "";
        private string _text5 = "";
        private int _selectIndex = -1;
        private string _text6 = "";
        private string _text7 = "";
        private string _text8 = "";
        private string _text9 = "";
        private string _text10 = "";
        private List<t_order_logDto> orderLogList = new List<t_order_logDto>();
        private ObservableCollection<t_bi_paywayDto> _paywayList = new ObservableCollection<t_bi_paywayDto>();
        private WeightData CurrWeightData = new WeightData();
        private bool _flag9 = true;

        /// <summary>
        /// 切换页面
        /// </summary>
        /// <param name="pageNo">页码</param>
        private void switchPageByType(int pageNo)
        {

            // Remembers the current selection so that it can be restored if it appears on the new
            // page. When a paging button was pressed, that paging entry is the current selection.
            if (SelectProductType != null)
            {
                currJustSelTypeDto = SelectProductType;
            }

            int eachPageSize = 0;
            int skipNum = 0;
            //如果是第一页显示数量不一样
            if (pageNo == 1)
            {
                eachPageSize = showMaxButtonNum - 1;
                skipNum = 0;
            }
            else
            {
                eachPageSize = showMaxButtonNum - 2;
                if (pageNo > 1)
                {
                    // Later pages skip the first page's showMaxButtonNum - 1 entries plus
                    // showMaxButtonNum - 2 entries for each page in between: with 6 slots, page 2
                    // skips 5 and page 3 skips 5 + 4 = 9.
                    skipNum = showMaxButtonNum - 1 + (pageNo - 2 > 0 ? ((pageNo - 2) * (showMaxButtonNum - 2)) : 0);
                }
            }


            // The paging entries added below are new objects marked only by typeid; they are never
            // taken from ProductTypeList.
            BindProductTypeList = (ProductTypeList.Skip(skipNum).Take(eachPageSize)).ToObservableCollection();

            currTypePageNo = pageNo;

            // The up entry appears only after page 1 and the down entry only before the last page,
            // so a single page has no paging buttons.
            if (pageNo > 1)
            {
                BindProductTypeList.Add(new t_bi_typeDto() { typeid = Constants.UpPageFlag, name = "上一页" });
            }
            if (pageNo < typePageNum)
            {
                BindProductTypeList.Add(new t_bi_typeDto() { typeid = Constants.DownPageFlag, name = "下一页" });
            }


            // The remembered type is looked up by id in the new collection. If it is not on this
            // page, the selection stays as it was.
            if (currJustSelTypeDto != null)
            {
                var selTypeDto = BindProductTypeList.FirstOrDefault(p => p.id == currJustSelTypeDto.id);
                if (selTypeDto != null)
                {
                    SelectProductType = selTypeDto;
                }
            }

            int row, cell;
            int.TryParse(CommBusiness.orderDishesParam.ProTypeShowStyleCell, out cell);
            int.TryParse(CommBusiness.orderDishesParam.ProTypeShowStyleRow, out row);

            // The row count is the entry count divided by cell, rounded up: 6 entries in 4 columns
            // give 1 + 1 = 2 rows, so the height below is 53 * 2 + 3 = 109. When cell is 0, the
            // stored row value is used instead.
            if (cell != 0)
            {
                row = (BindProductTypeList.Count / cell + (BindProductTypeList.Count % cell > 0 ? 1 : 0));
            }

            ProductBigTypeHeight = 53 * row + 3;

        }


        /// <summary>
        /// 下翻页面
        /// </summary>
        private void DownProductLevel1Page()
        {
            // The page switch runs in a thread-pool task, so this returns before the page changes;
            // from the last page it wraps to page 1.
            Task.Run(() =>
            {
                if (currTypePageNo < typePageNum)
                {
                    int currPageNo = currTypePageNo + 1;
                    switchPageByType(currPageNo);
                }
                else
                {
                    switchPageByType(1);
                }
            });
        }
        /// <summary>
        /// 上翻页面
        /// </summary>
        private void UpProductLevel1Page()
        {
            // From page 1 it wraps to the last page, typePageNum.
            Task.Run(() =>
            {
                if (currTypePageNo > 1)
                {
                    int currPageNo = currTypePageNo - 1;
                    switchPageByType(currPageNo);
                }
                else
                {
                    switchPageByType(typePageNum);
                }
            });
        }

        /// <summary>
        /// 一级分类选择
        /// </summary>
        private void BindingProductType()
        {
            if (SelectProductType == null)
                return;

            // Paging entries only turn the page; they load no products and leave the level-2 state
            // alone.
            if (SelectProductType.typeid == Constants.UpPageFlag)
            {
                UpProductLevel1Page();
                return;
            }
            else if (SelectProductType.typeid == Constants.DownPageFlag)
            {
                DownProductLevel1Page();
                return;
            }

            // A new level-1 type clears both the level-2 selection and its remembered entry, so no
            // subcategory from the previous type is restored.
            SelectProductTypeLevel2 = null;
            currJustSelLevel2TypeDto = null;

            LevelTypeProduct(SelectProductType);

            // Remembered after loading so that later page switches can reselect this type.
            currJustSelTypeDto = SelectProductType;
        }


        /// <summary>
        /// 初始化菜品菜品类目
        /// </summary>
        /// <param name="typeDto"></param>
        private async void LevelTypeProduct(t_bi_typeDto typeDto)
        {
            RefreshProductList(productBusiness.GetProductTypeByTypeCode(typeDto.typeid), "0");
            // Only fast-food mode has a subcategory row; its width is the screen width minus both
            // fast-food side panels and fixed margins.
            if (FastFoodFlag == 1)
            {
                double width = CommViewModel.MainWidth - StyleCommon.CommControls.XamlBindingHelper.FastFoodCategoryViewLeftWidth - StyleCommon.CommControls.XamlBindingHelper.FastFoodCategoryViewRightWidth - 80 - 25;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // gridProTypeWidth is read again from the stored column setting, replacing the
                    // value InitProductTypePageSize set; TryParse sets it to 0 when the text is
                    // not a number.
                    int.TryParse(CommBusiness.orderDishesParam.ProTypeShowStyleCell, out gridProTypeWidth);
                    ProductTypeLevel2List = InitProductType(new ObservableCollection<t_bi_typeDto>(productBusiness.GetFastFoodType(typeDto.typeid)), gridProTypeWidth, width, out int _);
                });
                // The first subcategory is selected, or null when the type has none.
                SelectProductTypeLevel2 = ProductTypeLevel2List.FirstOrDefault();
            }

            // Both display names take the chosen type's name, helper entry included.
            DtoProductLevel1CurrCat = typeDto.name;
            ProTypetextName = typeDto.name;
        }

        #region 分类切换
        /// <summary>
        /// 下翻页面
        /// </summary>
        private void DownProductLevel2Page()
        {
            // Same wrap rule as level 1: past the last subcategory page it goes back to page 1,
            // using currProductTypePage2No and productTypePage2Num.
            Task.Run(() =>
            {
                if (currProductTypePage2No < productTypePage2Num)
                {
                    int currPageNo = currProductTypePage2No + 1;
                    ProductType2PageNo(currPageNo);
                }
                else
                {
                    ProductType2PageNo(1);
                }
            });
        }

        /// <summary>
        /// 上翻页面
        /// </summary>
        private void UpProductLevel2Page()
        {
            // From subcategory page 1 it wraps to page productTypePage2Num.
            Task.Run(() =>
            {
                if (currProductTypePage2No > 1)
                {
                    int currPageNo = currProductTypePage2No - 1;
                    ProductType2PageNo(currPageNo);
                }
                else
                {
                    ProductType2PageNo(productTypePage2Num);
                }
            });
        }

        //当前显示在第一分类位置按钮的序号
        int currProductTypePage2No = 1;

        /// <summary>
        /// 显示下拉菜单第几页
        /// </summary>
        /// <param name="pageNo"></param>
        private void ProductType2PageNo(int pageNo)
        {
            // Remembers the current subcategory so that it can be reselected by id once the new
            // page is bound.
            if (SelectProductTypeLevel2 != null)
            {
                currJustSelLevel2TypeDto = SelectProductTypeLevel2;
            }

            int eachPageSize = 0;
            int skipNum = 0;
            //如果是第一页显示数量不一样
            if (pageNo == 1)
            {
                // Same paging scheme as level 1, but a page is one row of gridProTypeWidth slots:
                // with 6, page 1 shows 5 entries, and page 2 skips 5 and shows 4.
                eachPageSize = gridProTypeWidth - 1;
                skipNum = 0;
            }
            else
            {
                eachPageSize = gridProTypeWidth - 2;
                if (pageNo > 1)
                {
                    skipNum = gridProTypeWidth - 1 + (pageNo - 2 > 0 ? ((pageNo - 2) * (gridProTypeWidth - 2)) : 0);
                }
            }

            // Invoke waits until the list is rebuilt on the UI thread, so the reselection below
            // works on the new page even when this runs from Task.Run.
            Application.Current.Dispatcher.Invoke(() =>
            {
                BindProductTypeLevel2List = (ProductTypeLevel2List.Skip(skipNum).Take(eachPageSize)).ToObservableCollection();

                if (pageNo > 1)
                {
                    BindProductTypeLevel2List.Add(new t_bi_typeDto() { typeid = Constants.UpPageFlag, name = "上一页" });
                }
                if (pageNo < productTypePage2Num)
                {
                    BindProductTypeLevel2List.Add(new t_bi_typeDto() { typeid = Constants.DownPageFlag, name = "下一页" });
                }
            });

            // Updated after the list is bound, so the next up or down press steps from this page.
            currProductTypePage2No = pageNo;

            if (currJustSelLevel2TypeDto != null)
            {
                var selTypeDto = BindProductTypeLevel2List.FirstOrDefault(p => p.id == currJustSelLevel2TypeDto.id);
                if (selTypeDto != null)
                {
                    SelectProductTypeLevel2 = selTypeDto;
                }
            }
        }

        /// <summary>
        /// 二级分类选择
        /// </summary>
        private void SelectProductTypeLevel2Change()
        {
            // Paging entries turn the page and return; any other entry reloads the product list
            // and is remembered for reselection after later page switches.
            if (SelectProductTypeLevel2.typeid == Constants.UpPageFlag)
            {
                UpProductLevel2Page();
                return;
            }
            else if (SelectProductTypeLevel2.typeid == Constants.DownPageFlag)
            {
                DownProductLevel2Page();
                return;
            }

            RefreshProductList();
            currJustSelLevel2TypeDto = SelectProductTypeLevel2;

        }
        #endregion
        #endregion
    }
}
