/*
 * Backs the WPF settings screen: it loads several parameter groups, device option lists, reason
 * lists, meal-board tables and dual-screen settings, exposes them for binding, and writes them
 * back on Save. The constructor fills the device option lists and queues LoadParams to run later
 * on the dispatcher. Selecting some top tabs triggers lazy loads: reasons come from the API on tab
 * 1, the dual-screen record and carousel timer on tab 4, and the four meal-board lists on tab 6.
 * Save persists every group to the local database and starts a background cloud upload. It then
 * replaces the CommBusiness shared parameters with this view model's instances, and finally
 * regenerates the meal-board config files. Reason edits go straight to the API and mirror the
 * result into the local reason store, independently of Save.
 */
using AutoMapper;
using DravaTro.Update;
using DravaTro.View.ParamSetManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer;
using ComBusinessLayer.AIBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Models;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.MealOrder;
using Models.SetModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using YuTooAiFoodPb;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using Screen = System.Windows.Forms.Screen;

namespace DravaTro.ViewModel.ParamSetManage
{
    /// <summary>
    /// 系统设置业务逻辑
    /// </summary>
    public class SettingViewModel : BaseViewModel
    {
        /// <summary>
        /// 左菜单TabItem Index
        /// </summary>
        private int leftTabSelectedIndex;

        public int LeftTabSelectedIndex
        {
            get { return leftTabSelectedIndex; }
            set
            {
                leftTabSelectedIndex = value;
                RaisePropertyChanged(() => LeftTabSelectedIndex);
            }
        }

        /// <summary>
        /// 上部菜单TabItem Index
        /// </summary>
        private int topTabSelectedIndex;

        /// <summary>
        /// Setting this index does more than store it: values 1, 4 and 6 each trigger a load before
        /// PropertyChanged is raised. So the view sees the new tab only after the reason list, the
        /// dual-screen record or the meal-board lists are already in place. Any other value only
        /// stores the index and raises the change.
        /// </summary>
        public int TopTabSelectedIndex
        {
            get { return topTabSelectedIndex; }
            set
            {
                topTabSelectedIndex = value;
                //进入原因页面
                if (value == 1)
                {
                    InitDeleteReason();
                }
                
                //进入双屏设置后的操作
                if (value == 4)
                {
                    InitSecondaryScreenParameter();
                }

                if (value == 6)//进入点菜列表显示
                {
                    // The null check makes the meal-board load happen once per view model
                    // instance, and later visits to tab 6 keep the edited lists. It runs again
                    // only if the earlier attempt left MealBaseInfoList null, either through the
                    // catch below or because GetMealBaseInfo returned null.
                    if (MealBaseInfoList == null)
                    {
                        try
                        {
                            // The four collections and the type list are fetched one after
                            // another. If a later call throws, the earlier properties keep their
                            // new values, and only MealBaseInfoList is reset in the catch.
                            MealBaseInfoList = productBusinessLayer.GetMealBaseInfo()?.ToObservableCollection();
                            MealOrderInfoList = productBusinessLayer.GetMealOrderInfo()?.ToObservableCollection();
                            RecommendedProductInfoList = productBusinessLayer.GetRecommendedProductInfo()?.ToObservableCollection();
                            ShortMessageList = productBusinessLayer.GetShortMessage()?.ToObservableCollection();
                            ProductTypeList = productBusinessLayer.GetBindTypeList();
                        }
                        catch (Exception ex)
                        {
                            Log4NetService.NotesToFile("加载餐牌数据异常：" + ex.Message);
                            // Resetting to null both blocks the InitMealInfoList and
                            // OrderOtherMealSort calls below and lets the next visit to tab 6
                            // retry the whole load.
                            MealBaseInfoList = null;
                            CMessageBox.Show("加载餐牌数据失败，请稍后重试", 3);
                        }
                        // InitMealInfoList adds a blank row to any of the four lists that came
                        // back empty, and OrderOtherMealSort then numbers the rows of every list
                        // from 1.
                        if (MealBaseInfoList != null)
                        {
                            InitMealInfoList();
                            OrderOtherMealSort();
                        }
                    }
                }
                RaisePropertyChanged(() => TopTabSelectedIndex);
            }
        }

        /// <summary>
        /// 快捷键TabItem Index
        /// </summary>
        private int shortcutKeyTabSelectedIndex;

        public int ShortcutKeyTabSelectedIndex
        {
            get { return shortcutKeyTabSelectedIndex; }
            set
            {
                shortcutKeyTabSelectedIndex = value;
                RaisePropertyChanged(() => ShortcutKeyTabSelectedIndex);
            }
        }

        // 业务层接口
        private IParamBusiness paramBusinessLayer = new ParamBusiness();
        private IApiParameterBusiness apiParamLayer = new ApiParameterBusiness();
        private IProductBusiness productBusinessLayer = new ProductBusiness();
        private IReasonBusiness reasonBusinessLayer = new ReasonBusiness();
        private IApiReasonBusiness apiReasonBusinessLayer = new ApiReasonBusiness();
        private ICashBoxBusiness iCashBoxBusiness = new CashBoxBusiness();
        /// <summary>
        /// The business object receives the value CommBusiness.digitalScaleParam held when this
        /// view model was built. Save later assigns a different object to
        /// CommBusiness.digitalScaleParam, but this field is not rebuilt.
        /// </summary>
        private IDigitalScaleBusiness iDigitalScaleBusiness = new DigitalScaleBusiness(CommBusiness.digitalScaleParam);
        private IDisplayBusiness iDisplayBusiness = new DisplayBusiness();

        /// <summary>
        /// 系统参数
        /// </summary>
        private SyetemParamDto systemParam = new SyetemParamDto();

        /// <summary>
        /// 系统参数
        /// </summary>
        public SyetemParamDto SystemParam
        {
            get
            {
                // Save assigns this same instance to CommBusiness.mSystemParam, so edits made on
                // the screen after a save also change the shared object. The same holds for the
                // other parameter groups Save copies into CommBusiness.
                return systemParam;
            }

            set
            {
                systemParam = value;
                RaisePropertyChanged(() => SystemParam);
            }
        }

        /// <summary>
        /// 桌台参数
        /// </summary>
        private TableParamDto tableParam = new TableParamDto();

        /// <summary>
        /// 桌台参数
        /// </summary>
        public TableParamDto TableParam
        {
            get { return tableParam; }

            set
            {
                tableParam = value;
                RaisePropertyChanged(() => TableParam);
            }
        }

        /// <summary>
        /// 点菜参数
        /// </summary>
        private OrderDishesParamDto orderDishesParam = new OrderDishesParamDto();

        /// <summary>
        /// 点菜参数
        /// </summary>
        public OrderDishesParamDto OrderDishesParam
        {
            get { return orderDishesParam; }

            set
            {
                orderDishesParam = value;
                RaisePropertyChanged(() => OrderDishesParam);
            }
        }

        /// <summary>
        /// ai参数
        /// </summary>
        private AIPosParamDto aiPosParam = new AIPosParamDto();

        /// <summary>
        /// ai参数
        /// </summary>
        public AIPosParamDto AIPosParam
        {
            get { return aiPosParam; }

            set
            {
                aiPosParam = value;
                RaisePropertyChanged(() => AIPosParam);
            }
        }

        /// <summary>
        /// 账单参数
        /// </summary>
        private CashRegisterParamDto cashRegisterParam = new CashRegisterParamDto();
        /// <summary>
        /// 账单参数
        /// </summary>
        public CashRegisterParamDto CashRegisterParam
        {
            get { return cashRegisterParam; }

            set
            {
                cashRegisterParam = value;
                RaisePropertyChanged(() => CashRegisterParam);
            }
        }

        /// <summary>
        /// 账单序号打印规则
        /// </summary>
        private Dictionary<string, string> saleBillNoCaseList = new Dictionary<string, string>
        {
           { "0","加入报表"},
           { "1","不加入报表"},
        };

        /// <summary>
        /// Like the other lookup dictionaries here, the keys are the stored parameter values and
        /// the values are the labels shown. The setter raises no change notification, so a replaced
        /// dictionary is not picked up by existing bindings.
        /// </summary>
        public Dictionary<string, string> SaleBillNoCaseList
        {
            get { return saleBillNoCaseList; }

            set
            {
                saleBillNoCaseList = value;
            }
        }

        /// <summary>
        /// //时候过滤桌台
        /// </summary>
        private Dictionary<string, string> filterTableTypeList = new Dictionary<string, string>
        {
            { "N","非管理员范围内的桌台不会显示"},
            { "Y","全部显示,在菜单顶部以红色标记"}
        };


        public Dictionary<string, string> FilterTableTypeList
        {
            get { return filterTableTypeList; }

            set
            {
                filterTableTypeList = value;
            }
        }

        private Dictionary<string, string> selectProPracticeList = new Dictionary<string, string>
        {
            {"1","进入菜谱时选择做法"},
            {"2","加菜时选择做法"}
        };


        public Dictionary<string, string> SelectProPracticeList
        {
            get { return selectProPracticeList; }

            set
            {
                selectProPracticeList = value;
            }
        }




        private Dictionary<string, string> smallChangeTypeList = new Dictionary<string, string>
        {
           { "1","四舍五入保留到元"},
            { "2","四舍五入保留到角"},
             { "3","四舍五入保留到分"}
        };

        public Dictionary<string, string> SmallChangeTypeList
        {
            get { return smallChangeTypeList; }

            set
            {
                smallChangeTypeList = value;
            }
        }

        /// <summary>
        /// 全场折扣适用范围
        /// </summary>
        private Dictionary<string, string> allDiscountFlagTypeList = new Dictionary<string, string>
        {
            {"1","适用于所有桌台类型" },
            {"2","适用于堂食桌台" },
        };

        /// <summary>
        /// Key "1" matters beyond display: CloudUpParams uploads category discounts only when
        /// AllDiscountFlagType is "1" and AllDiscountFlag is also "1".
        /// </summary>
        public Dictionary<string, string> AllDiscountFlagTypeList
        {
            get { return allDiscountFlagTypeList; }

            set
            {
                allDiscountFlagTypeList = value;
            }
        }

        /// <summary>
        /// Holds only the categories ticked in the discount dialog, set by SetProductTypeDiscount.
        /// It stays null until that dialog is confirmed, and CloudUpParams skips the category
        /// upload while it is null or empty.
        /// </summary>
        private List<t_bi_typeDto> typeList;

        /// <summary>
        /// 类别集合
        /// </summary>
        public List<t_bi_typeDto> TypeList
        {
            get
            {
                return typeList;
            }

            set
            {
                typeList = value;
                RaisePropertyChanged("TypeList");
            }
        }

        /// <summary>
        /// 菜牌样式
        /// </summary>
        private Dictionary<string, string> productShowTypeList = new Dictionary<string, string>
        {
           { "1","图文菜单界面"},
           { "2","纯文字菜单界面"},

        };

        /// <summary>
        /// ProductShowTypeSelectionChanged checks OrderDishesParam.ProductShowType against key "1"
        /// to choose the 180-unit row height. Every other key uses 108.
        /// </summary>
        public Dictionary<string, string> ProductShowTypeList
        {
            get { return productShowTypeList; }

            set
            {
                productShowTypeList = value;
            }
        }

        #region 餐牌设置

        private ObservableCollection<t_mealbase_infoDto> mealBaseInfoList;

        /// <summary>
        /// 餐牌配置集合
        /// </summary>
        public ObservableCollection<t_mealbase_infoDto> MealBaseInfoList 
        {
            get
            {
                // A null value means the meal-board data has not been loaded yet. Save, CheckParam
                // and OrderOtherMealSort skip the meal-board work while it is null.
                return mealBaseInfoList;
            }
            set
            {
                mealBaseInfoList = value;
                RaisePropertyChanged("MealBaseInfoList");
            }
        }

        private t_mealbase_infoDto selectedMealBaseInfoItem;
        /// <summary>
        /// 选中的餐牌配置项
        /// </summary>
        public t_mealbase_infoDto SelectedMealBaseInfoItem
        {
            // DeleteMealInfo removes this item when MealOrderIndex is 0. AddMealInfo and
            // InitMealInfoList set it to the row they create, so a newly added row becomes the
            // selected one.
            get { return selectedMealBaseInfoItem; }
            set
            {
                selectedMealBaseInfoItem = value;
                RaisePropertyChanged("SelectedMealBaseInfoItem");
           }
        }

        private ObservableCollection<t_mealorder_infoDto> mealOrderInfoList;

        /// <summary>
        /// 叫号规则集合
        /// </summary>
        public ObservableCollection<t_mealorder_infoDto> MealOrderInfoList
        {
            get
            {
                return mealOrderInfoList;
            }
            set
            {
                mealOrderInfoList = value;
                RaisePropertyChanged("MealOrderInfoList");
            }
        }

        private t_mealorder_infoDto selectedMealOrderInfoItem;
        /// <summary>
        /// 选中的叫号规则
        /// </summary>
        public t_mealorder_infoDto SelectedMealOrderInfoItem
        {
            get { return selectedMealOrderInfoItem; }
            set
            {
                selectedMealOrderInfoItem = value;
                RaisePropertyChanged("SelectedMealOrderInfoItem");
            }
        }

        private ObservableCollection<t_recommended_productDto> recommendedProductInfoList;

        /// <summary>
        /// 推荐产品集合
        /// </summary>
        public ObservableCollection<t_recommended_productDto> RecommendedProductInfoList
        {
            get
            {
                return recommendedProductInfoList;
            }
            set
            {
                recommendedProductInfoList = value;
                RaisePropertyChanged("RecommendedProductInfoList");
            }
        }

        private t_recommended_productDto selectedRecommendedProductInfoItem;
        /// <summary>
        /// 选中的推荐产品
        /// </summary>
        public t_recommended_productDto SelectedRecommendedProductInfoItem
        {
            get { return selectedRecommendedProductInfoItem; }
            set
            {
                selectedRecommendedProductInfoItem = value;
                RaisePropertyChanged("SelectedRecommendedProductInfoItem");
            }
        }

        private ObservableCollection<t_cook_infoDto> customerRequestList;

        /// <summary>
        /// 客户要求集合
        /// </summary>
        public ObservableCollection<t_cook_infoDto> CustomerRequestList
        {
            get
            {
                return customerRequestList;
            }
            set
            {
                customerRequestList = value;
                RaisePropertyChanged("CustomerRequestList");
            }
        }
        
        private ObservableCollection<t_short_messageDto> shortMessageList;

        /// <summary>
        /// 短语集合
        /// </summary>
        public ObservableCollection<t_short_messageDto> ShortMessageList
        {
            get
            {
                return shortMessageList;
            }
            set
            {
                shortMessageList = value;
                RaisePropertyChanged("ShortMessageList");
            }
        }

        private t_short_messageDto selectedShortMessageItem;
        /// <summary>
        /// 选中的短语
        /// </summary>
        public t_short_messageDto SelectedShortMessageItem
        {
            get { return selectedShortMessageItem; }
            set
            {
                selectedShortMessageItem = value;
                RaisePropertyChanged("SelectedShortMessageItem");
            }
        }
        private int mealOrderIndex;
        /// <summary>
        /// Chooses which list AddMealInfo and DeleteMealInfo act on: 0 base info, 1 order info, 2
        /// recommended products, 4 short messages. Any other value, including 3, changes no list,
        /// though the renumbering still runs.
        /// </summary>
        public int MealOrderIndex
        {
            get
            {
                return mealOrderIndex;
            }
            set
            {
                mealOrderIndex = value;
                RaisePropertyChanged(() => MealOrderIndex);
            }
        }
        #endregion

        /// <summary>
        /// 大类编号
        /// </summary>
        private List<t_bi_typeDto> productTypeList;

        /// <summary>
        /// 大类编号
        /// </summary>
        public List<t_bi_typeDto> ProductTypeList
        {
            // The setter raises no change notification. The list is loaded with the other
            // meal-board data on tab 6, and SaveMealInfoList reads it to write the product-type
            // config file.
            get
            {
                return productTypeList;
            }

            set
            {
                productTypeList = value;
            }
        }

        /// <summary>
        /// 桌台原因集合
        /// </summary>
        private ObservableCollection<t_bi_reason_typeDto> reasonTypeList;

        /// <summary>
        /// 桌台原因集合
        /// </summary>
        public ObservableCollection<t_bi_reason_typeDto> ReasonTypeList
        {
            get
            {
                return reasonTypeList;
            }
            set
            {
                reasonTypeList = value;
                RaisePropertyChanged(() => ReasonTypeList);
            }
        }

        private t_bi_reason_typeDto selectReasonType;

        /// <summary>
        /// 操作的原因类型
        /// 
        /// </summary>
        public t_bi_reason_typeDto SelectReasonType
        {
            get
            {
                // Add, refresh and delete of reason rows all read typeid from this property.
                // AddReasonCommand checks it for null first, while RefreshReasonList and
                // RemoveTableReasonInfo read it without a check.
                return selectReasonType;
            }
            set
            {
                selectReasonType = value;
                RaisePropertyChanged(() => SelectReasonType);
            }
        }

        private ObservableCollection<t_bi_reason_infoDto> reasonInfoList;

        /// <summary>
        /// 当前选择的原因集合
        /// </summary>
        public ObservableCollection<t_bi_reason_infoDto> ReasonInfoList
        {
            get { return reasonInfoList; }

            set
            {
                reasonInfoList = value;
                RaisePropertyChanged(() => ReasonInfoList);
            }
        }

        private ObservableCollection<string> drawerPorts;//钱箱端口

        public ObservableCollection<string> DrawerPorts
        {
            // This list and the other device option lists below are filled once in the constructor
            // from DeviceService and are not refreshed later by this class.
            get { return drawerPorts; }

            set
            {
                drawerPorts = value;
                RaisePropertyChanged(() => DrawerPorts);
            }
        }

        private ObservableCollection<string> openCashierBoxCmds;//开钱箱报文

        public ObservableCollection<string> OpenCashierBoxCmds
        {
            get { return openCashierBoxCmds; }

            set
            {
                openCashierBoxCmds = value;
                RaisePropertyChanged(() => OpenCashierBoxCmds);
            }
        }
        private ObservableCollection<string> displayTypes;

        public ObservableCollection<string> DisplayTypes
        {
            get { return displayTypes; }

            set
            {
                displayTypes = value;
                RaisePropertyChanged(() => DisplayTypes);
            }
        }

        private ObservableCollection<string> displayShowAmtTypes;

        public ObservableCollection<string> DisplayShowAmtTypes
        {
            get { return displayShowAmtTypes; }

            set
            {
                displayShowAmtTypes = value;
                RaisePropertyChanged(() => DisplayShowAmtTypes);
            }
        }

        private ObservableCollection<string> displayBaudRates;

        public ObservableCollection<string> DisplayBaudRates
        {
            get { return displayBaudRates; }

            set
            {
                displayBaudRates = value;
                RaisePropertyChanged(() => DisplayBaudRates);
            }
        }

        private ObservableCollection<string> cardReaderPorts;//刷卡器端口

        public ObservableCollection<string> CardReaderPorts
        {
            get { return cardReaderPorts; }

            set
            {
                cardReaderPorts = value;
                RaisePropertyChanged(() => CardReaderPorts);
            }
        }

        private ObservableCollection<string> baudRate;//刷卡器波特率

        public ObservableCollection<string> BaudRate
        {
            get { return baudRate; }

            set
            {
                baudRate = value;
                RaisePropertyChanged(() => BaudRate);
            }
        }

        private ObservableCollection<string> displayPorts;

        /// <summary>
        /// 客显端口对象
        /// </summary>
        public ObservableCollection<string> DisplayPorts
        {
            get { return displayPorts; }

            set
            {
                displayPorts = value;
                RaisePropertyChanged(() => DisplayPorts);
            }
        }

        /// <summary>
        /// 客显钱箱对象
        /// </summary>
        private t_bi_displaycashboxDto displaycashbox;

        /// <summary>
        /// 客显钱箱对象
        /// </summary>
        public t_bi_displaycashboxDto Displaycashbox
        {
            // Loaded by GetDisplaycashboxInfo during LoadParams and written back by Save through
            // UpdateDisplayCashBox. Save also makes it the shared
            // CommBusiness.displayCashboxParam.
            get { return displaycashbox; }

            set
            {
                displaycashbox = value;
                RaisePropertyChanged(() => Displaycashbox);
            }
        }

        private ObservableCollection<string> digitalScalePorts;//电子称端口

        public ObservableCollection<string> DigitalScalePorts
        {
            get { return digitalScalePorts; }

            set
            {
                digitalScalePorts = value;
                RaisePropertyChanged(() => DigitalScalePorts);
            }
        }
        private ObservableCollection<string> digitalScaleTypes;//电子称类型

        public ObservableCollection<string> DigitalScaleTypes
        {
            get { return digitalScaleTypes; }

            set
            {
                digitalScaleTypes = value;
                RaisePropertyChanged(() => DigitalScaleTypes);
            }
        }
        private ObservableCollection<string> digitalScaleBaudRates;

        public ObservableCollection<string> DigitalScaleBaudRates
        {
            get { return digitalScaleBaudRates; }

            set
            {
                digitalScaleBaudRates = value;
                RaisePropertyChanged(() => DigitalScaleBaudRates);
            }
        }

        private ObservableCollection<string> digitalScaleUnits;

        public ObservableCollection<string> DigitalScaleUnits
        {
            get { return digitalScaleUnits; }

            set
            {
                digitalScaleUnits = value;
                RaisePropertyChanged(() => DigitalScaleUnits);
            }
        }

        private ObservableCollection<string> digitalScaleModes;

        public ObservableCollection<string> DigitalScaleModes
        {
            get { return digitalScaleModes; }

            set
            {
                digitalScaleModes = value;
                RaisePropertyChanged(() => DigitalScaleModes);
            }
        }

        /// <summary>
        /// 电子秤参数
        /// </summary>
        private DigitalScaleParamDto digitalScaleParam = new DigitalScaleParamDto();
        public DigitalScaleParamDto DigitalScaleParam
        {
            // Loaded and saved under Constants.SYS_DigitalScaleParam rather than a literal type
            // code. The load and save calls must keep using the same key so the rows round-trip.
            get { return digitalScaleParam; }

            set
            {
                digitalScaleParam = value;
                RaisePropertyChanged(() => DigitalScaleParam);
            }
        }

        /// <summary>
        /// 桌牌快捷键
        /// </summary>
        private t_bi_tableshortcutkeyDto tableShortcutkey = new t_bi_tableshortcutkeyDto();

        public t_bi_tableshortcutkeyDto TableShortcutkey
        {
            // Loaded and saved through the separate shortcut-key calls, not the generic parameter
            // rows. CheckIsExist scans every property of this object by reflection.
            get { return tableShortcutkey; }

            set
            {
                tableShortcutkey = value;
                RaisePropertyChanged(() => TableShortcutkey);
            }
        }

        /// <summary>
        /// 点菜快捷键
        /// </summary>
        private t_bi_posshortcutkeyDto posShortcutkey = new t_bi_posshortcutkeyDto();

        public t_bi_posshortcutkeyDto PosShortcutkey
        {
            get { return posShortcutkey; }

            set
            {
                posShortcutkey = value;
                RaisePropertyChanged(() => PosShortcutkey);
            }
        }

        public ICommand SelectReasonTypeCommand
        {
            get
            {
                // Each read of a command property builds a new RelayCommand. The commands
                // therefore hold no state, and a null argument from the view is handled inside
                // FilterReason.
                return new RelayCommand<t_bi_reason_typeDto>(
                     (param) => this.FilterReason(param));
            }
        }

        #region 原因相关操作

        public ICommand AddReasonCommand
        {
            get
            {
                // Resolves to the single-argument ReasonIsExsit overload, which checks for a
                // selected reason type before it opens the add dialog.
                return new RelayCommand(() => this.ReasonIsExsit(0));
            }
        }

        public ICommand UpdateReasonCommand
        {
            get
            {
                // Passes the bound row to the two-argument overload with cmdType 1. The dialog
                // edits that row, and the result is sent to UpdateReasonInfo.
                return new RelayCommand<t_bi_reason_infoDto>(
                    (param) => this.ReasonIsExsit(1, param));
            }
        }

        public ICommand DeleteReasonCommand
        {
            get
            {
                // The row is deleted only after the confirmation box returns OK.
                return new RelayCommand<t_bi_reason_infoDto>(
                    (param) => this.RemoveTableReasonInfo(param));
            }
        }
        #endregion

        #region 钱箱及客显测试

        public ICommand OpenCashBoxComamnd
        {
            get
            {
                // Sends the cash drawer open command through the business object created with this
                // view model; no parameter from the screen is passed.
                return new RelayCommand(() => this.OpenCashBox());
            }
        }

        public ICommand DisplayCommand
        {
            get
            {
                return new RelayCommand(() => this.TestDisplay());
            }
        }

        #endregion 钱箱及客显测试


        #region 双屏管理参数设置

        private Models.DtoModels.t_bi_secondaryscreen_parameterDto secondaryScreenParameter;
        public Models.DtoModels.t_bi_secondaryscreen_parameterDto SecondaryScreenParameter
        {
            get
            {
                return secondaryScreenParameter;
            }
            set
            {
                secondaryScreenParameter = value;
                RaisePropertyChanged(() => SecondaryScreenParameter);
            }
        }

        private double secondaryScreenWidth;

        /// <summary>
        /// 双屏管理宽度
        /// </summary>
        public double SecondaryScreenWidth
        {
            get
            {
                // Set once in the constructor from the primary screen width; the view model does
                // not update it later.
                return secondaryScreenWidth;
            }
            set
            {
                secondaryScreenWidth = value;
                RaisePropertyChanged(() => SecondaryScreenWidth);
            }
        }

        private ObservableCollection<string> carouselMapImgList;

        /// <summary>
        /// 轮播图路径集合
        /// </summary>
        public ObservableCollection<string> CarouselMapImgList
        {
            get
            {
                return carouselMapImgList;
            }
            set
            {
                carouselMapImgList = value;
                RaisePropertyChanged(() => CarouselMapImgList);
            }
        }

        private string currentImg;

        /// <summary>
        /// 当前显示的轮播图
        /// </summary>
        public string CurrentImg
        {
            get
            {
                // Updated only by LBTTimer_Tick, which steps through CarouselMapImgList in order.
                return currentImg;
            }
            set
            {
                currentImg = value;
                RaisePropertyChanged(() => CurrentImg);
            }
        }

        private Visibility lBTVisibility;
        /// <summary>
        /// 轮播图是否显示
        /// </summary>
        public Visibility LBTVisibility
        {
            get
            {
                // This property and CPImgVisibility are always set as a pair, one Visible and the
                // other Collapsed. InitSecondaryScreenParameter sets them from prderdisplay and
                // SelectLBType sets them from the command argument.
                return lBTVisibility;
            }
            set
            {
                lBTVisibility = value;
                RaisePropertyChanged(() => LBTVisibility);
            }
        }

        private Visibility cPImgVisibility;
        /// <summary>
        /// 菜牌图是否显示
        /// </summary>
        public Visibility CPImgVisibility
        {
            get
            {
                return cPImgVisibility;
            }
            set
            {
                cPImgVisibility = value;
                RaisePropertyChanged(() => CPImgVisibility);
            }
        }

        /// <summary>
        /// 当前轮播图序号
        /// </summary>
        private int currentIndex;

        /// <summary>
        /// 轮播定时器
        /// </summary>
        private DispatcherTimer LBTTimer;
        #endregion

        /// <summary>
        /// 上传图片
        /// </summary>
        public ICommand UploadImgCommand
        {
            get
            {
                // UploadImg allows at most three images, so adding while the list already holds
                // three only shows a prompt.
                return new RelayCommand(UploadImg);
            }
        }

        /// <summary>
        /// 删除图片
        /// </summary>
        public ICommand DeleteImgCommand
        {
            get
            {
                return new RelayCommand<string>(DeleteImg);
            }
        }

        /// <summary>
        /// 选择轮播图还是菜牌图
        /// </summary>
        public ICommand SelectLBTypeCommand
        {
            get
            {
                // The argument "0" shows the carousel and hides the menu image. Any other string,
                // including null, does the opposite.
                return new RelayCommand<string>(SelectLBType);
            }
        }

        /// <summary>
        /// 文本改变命令
        /// </summary>
        public ICommand TextChangeCommand
        {
            get
            {
                // Restarts the carousel timer so that a changed interval takes effect; see
                // TextChange.
                return new RelayCommand(TextChange);
            }
        }

        #region ai相关控件（序列化/反序列化）
        /// <summary>
        /// cdkey是否可用控制
        /// </summary>
        private bool aICDKeyIsEnabled = true;
        /// <summary>
        /// cdkey是否可用控制
        /// </summary>
        public bool AICDKeyIsEnabled
        {
            // False while the AI SDK already holds a cdkey, as SetCDKeyState decides. AIResetCdKey
            // sets it back to true.
            get { return aICDKeyIsEnabled; }

            set
            {
                aICDKeyIsEnabled = value;
                RaisePropertyChanged(() => AICDKeyIsEnabled);
            }
        }

        /// <summary>
        /// 平台集合
        /// </summary>
        private Dictionary<int, string> platformList = new Dictionary<int, string>
        {
           { 0,"线上"},
           { 1,"线下"},
        };

        /// <summary>
        /// 平台集合
        /// </summary>
        public Dictionary<int, string> AIPlatformList
        {
            // The keys are the numeric Platform values stored in AIPosParam. AIActive rejects
            // Platform 0 with a prompt to choose a platform.
            get { return platformList; }

            set
            {
                platformList = value;
            }
        }

        /// <summary>
        /// 加载时的AI参数
        /// </summary>
        private AIPosParamDto defaultAIPosParam;



        #endregion

        /// <summary>
        /// 保存事件
        /// </summary>
        public ICommand SaveParamCommand
        {
            get
            {
                // Save validates first and stops before writing anything when CheckParam returns
                // false.
                return new RelayCommand(Save);
            }
        }

        /// <summary>
        /// 设置产品类型打折率
        /// </summary>
        public ICommand SetProductTypeDiscountComamnd
        {
            get
            {
                // Opens the category discount dialog; the result is uploaded only on the next
                // Save.
                return new RelayCommand(() => SetProductTypeDiscount());
            }
        }

        /// <summary>
        /// 返回默认界面
        /// </summary>
        public ICommand GoBackCommand
        {
            get
            {
                return new RelayCommand(GoBackToDefault);
            }
        }

        /// <summary>
        /// 删除餐牌数据
        /// </summary>
        public ICommand DeleteMealInfoCommand
        {
            get
            {
                return new RelayCommand(DeleteMealInfo);
            }
        }

        /// <summary>
        /// 添加餐牌数据
        /// </summary>
        public ICommand AddMealInfoCommand
        {
            get
            {
                return new RelayCommand(AddMealInfo);
            }
        }

        /// <summary>
        /// 菜牌样式改变时
        /// </summary>
        public ICommand ProductShowTypeSelectionChangedCommand
        {
            get
            {
                return new RelayCommand(ProductShowTypeSelectionChanged);
            }
        }

        /// <summary>
        /// 激活或者重新激活AI
        /// </summary>
        public ICommand AIActiveCommand
        {
            get
            {
                return new RelayCommand(AIActive);
            }
        }

        /// <summary>
        /// 重置CDKey
        /// </summary>
        public ICommand AIResetCdKeyCommand
        {
            get
            {
                return new RelayCommand(AIResetCdKey);
            }
        }

        /// <summary>
        /// 上传学习数据
        /// </summary>
        public ICommand AIUpLoadStudyDataCommand
        {
            get
            {
                return new RelayCommand(AIUpLoadStudyData);
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public SettingViewModel()
        {
            // These option lists are assigned before any parameters load, so the combo boxes have
            // items when LoadParams later fills the selected values.
            DrawerPorts = DeviceService.GetDrawerPorts();//用钱箱
            OpenCashierBoxCmds = DeviceService.GetOpenCashierBoxCmds();//钱箱开钱箱报文
            DisplayTypes = DeviceService.GetDisplayTypes();//客显的类型
            DisplayShowAmtTypes = DeviceService.GetDisplayShowAmtTypes();//客显显示场景
            DisplayBaudRates = DeviceService.GetDisplayBaudRates();//客显波特率

            CardReaderPorts = DeviceService.GetCardReaderPorts();//使用刷卡器
            BaudRate = DeviceService.GetBaudRate();//刷卡器波特率

            DisplayPorts = DeviceService.GetDisplayPorts();//获取客显
            DigitalScalePorts = DeviceService.GetDigitalScalePorts();//获取电子秤

            DigitalScaleTypes = DeviceService.GetDigitalScaleTypes();//获取电子秤类型
            DigitalScaleBaudRates = DeviceService.GetDigitalScaleBaudRates();//获取电子秤波特率
            DigitalScaleUnits = DeviceService.GetDigitalScaleUnits();//获取电子称称重单位
            DigitalScaleModes = DeviceService.GetDigitalScaleModes();//获取电子称称重模式
            //双屏管理
            carouselMapImgList = new System.Collections.ObjectModel.ObservableCollection<string>();
            //初始化时都默认到第一个tab
            LeftTabSelectedIndex = 0;
            // Index 0 triggers none of the lazy loads in the TopTabSelectedIndex setter, so
            // construction does not call the reason API or the meal-board queries.
            TopTabSelectedIndex = 0;
            if (CommBusiness.systemParam.StoreInfo.miniverflag != 2)
            {
                // The shortcut-key tab starts at index 1 unless the store's miniverflag is 2, in
                // which case it keeps the default 0.
                ShortcutKeyTabSelectedIndex = 1;
            }

            //获取所有参数
            Task.Factory.StartNew(() => LoadParamsOnUIThread());
            //界面布局大小
            System.Drawing.Rectangle rect = Screen.PrimaryScreen.Bounds;
            // Subtracts three fixed widths from the primary screen width. For example, a 1920-wide
            // screen gives 1920 - 80 - 5 - 452 = 1383.
            SecondaryScreenWidth = rect.Width - 80 - 5 - 452;
        }

        /// <summary>
        /// 加载参数
        /// </summary>
        private void LoadParams()
        {
            // Each call fills the instance already bound to the view, so bindings keep pointing at
            // the same objects. The type codes "8", "9", "10", "11" and "21" must match the codes
            // Save passes to GetPropertyInfoList for the same groups.
            paramBusinessLayer.LoadParameter(SystemParam, "8");//加载系统参数
            paramBusinessLayer.LoadParameter(TableParam, "9");//加载桌台参数
            paramBusinessLayer.LoadParameter(DigitalScaleParam, Constants.SYS_DigitalScaleParam);//加载电子秤参数
            paramBusinessLayer.LoadParameter(OrderDishesParam, "10");//点菜参数
            paramBusinessLayer.LoadParameter(CashRegisterParam, "11");//加载账单参数
            paramBusinessLayer.LoadShortcutKeyParameter(TableShortcutkey, Constants.SYS_TableshortcutKeyPARAMETER);//加载桌台快捷键
            paramBusinessLayer.LoadShortcutKeyParameter(PosShortcutkey, Constants.SYS_PoshortcutKeyPARAMETER);//加载点菜快捷键
            paramBusinessLayer.LoadParameter(AIPosParam, "21");//加载AI菜牌
            // The display and cash box record comes from its own call instead of the parameter
            // rows, and Save writes it back with UpdateDisplayCashBox.
            GetDisplaycashboxInfo();
            // The snapshot is taken after AIPosParam is loaded and before SetCDKeyState writes the
            // SDK key. IsOpenMealOrder compares OpenFlag and StudyModeFlag against it, which
            // relies on DeepClone returning an object separate from AIPosParam.
            defaultAIPosParam = AIPosParam.DeepClone();
            SetCDKeyState();
        }

        //选择原因类型
        //选择原因类别时切换当前的原因列表
        private void FilterReason(t_bi_reason_typeDto param)
        {
            //类型不变或者null
            if (param==null)
            {
                return;
            }
            // Switching the reason type loads that type's reasons from the API and replaces
            // ReasonInfoList entirely.
            LoadReasonInfoList(param.typeid);
        }

        /// <summary>
        /// 区域，类别，桌台，原因等参数保存
        /// </summary>
        private void Save()
        {
            // CheckParam already shows its own message box, so the early return only has to stop
            // the save.
            if (!CheckParam()) { return; }
            // Collects one row per non-null property of each parameter group, tagged with the
            // group's type code; the database update then takes the whole list at once.
            List<t_bi_parameter> parameters = new List<t_bi_parameter>();
            List<t_bi_shortcutkey> shortcutkeys = new List<t_bi_shortcutkey>();
            ////云参数
            PropertyInfo[] propertiesSystemParam = SystemParam.GetType().GetProperties();
            //桌台参数
            PropertyInfo[] propertiesTableParam = TableParam.GetType().GetProperties();
            //电子秤参数
            PropertyInfo[] propertiesDigitalScaleParam = this.DigitalScaleParam.GetType().GetProperties();
            //点菜参数
            PropertyInfo[] propertiesOrderDishesParam = OrderDishesParam.GetType().GetProperties();
            //账单参数
            PropertyInfo[] propertiesCashRegisterParam = CashRegisterParam.GetType().GetProperties();
            //桌台快捷键
            PropertyInfo[] propertiesShortTableCut = TableShortcutkey.GetType().GetProperties();
            //点菜快捷键
            PropertyInfo[] propertiesShortPOSCut = PosShortcutkey.GetType().GetProperties();
            //AI参数
            PropertyInfo[] propertiesAIPosParam = AIPosParam.GetType().GetProperties();

            // The order of these calls only sets the order of rows in the list. Each group's rows
            // are told apart by the type argument, which must match LoadParams.
            GetPropertyInfoList(parameters, propertiesSystemParam, this.SystemParam, "8");
            GetPropertyInfoList(parameters, propertiesTableParam, this.TableParam, "9");
            GetPropertyInfoList(parameters, propertiesDigitalScaleParam, this.DigitalScaleParam, Constants.SYS_DigitalScaleParam);
            GetPropertyInfoList(parameters, propertiesOrderDishesParam, this.OrderDishesParam, "10");
            GetPropertyInfoList(parameters, propertiesCashRegisterParam, this.CashRegisterParam, "11");
            // Shortcut keys are collected into their own list by the business layer and saved
            // through UpdateShortcutkeyParameter, not UpdateParameter.
            paramBusinessLayer.SetShortcutkeyParam(shortcutkeys, propertiesShortTableCut, this.TableShortcutkey, Constants.SYS_TableshortcutKeyPARAMETER);
            paramBusinessLayer.SetShortcutkeyParam(shortcutkeys, propertiesShortPOSCut, this.PosShortcutkey, Constants.SYS_PoshortcutKeyPARAMETER);
            GetPropertyInfoList(parameters, propertiesAIPosParam, this.AIPosParam, "21");

            //保存参数
            //数据库
            paramBusinessLayer.UpdateParameter(parameters);
            // The local writes finish before the cloud upload is started below, so a failed upload
            // does not affect the database save.
            paramBusinessLayer.UpdateShortcutkeyParameter(shortcutkeys);
            paramBusinessLayer.UpdateDisplayCashBox(Displaycashbox);

            //保存到线上

            //设置部门参数
            AllParamDto saveParams = new AllParamDto();
            //处理参数
            saveParams.systemParam = SystemParam;
            saveParams.orderDishesParam = OrderDishesParam;
            saveParams.tableParam = TableParam;
            saveParams.cashRegisterParam = CashRegisterParam;
            saveParams.aiPosParam = AIPosParam;
            // The upload runs on a thread-pool task. Its failures are only logged, and Save shows
            // its success message without waiting for the upload.
            Task.Factory.StartNew(() => CloudUpParams(saveParams));

            //修改公共参数
            CommBusiness.cashRegisterParam = this.CashRegisterParam;
            // From here the shared CommBusiness parameters are the same objects edited on this
            // screen. Other screens reading CommBusiness see the saved values at once, and later
            // see any further edits made here.
            CommBusiness.tableParam = this.TableParam;
            CommBusiness.mSystemParam = this.SystemParam;
            CommBusiness.orderDishesParam = this.OrderDishesParam;
            CommBusiness.displayCashboxParam = this.Displaycashbox;
            CommBusiness.digitalScaleParam = this.DigitalScaleParam;
            CommBusiness.aiPosParam = this.AIPosParam;
            // Rebuilds the binding helper from the new shared table and order parameters; it must
            // run after the CommBusiness assignments above.
            XamlBindingHelper.Init(CommBusiness.tableParam, CommBusiness.orderDishesParam);
            //双屏参数
            if (SecondaryScreenParameter != null)
            {
                // The record is stamped with the current store ids before saving. This branch runs
                // only if tab 4 was opened, because SecondaryScreenParameter stays null until
                // InitSecondaryScreenParameter runs.
                SecondaryScreenParameter.sid = CommBusiness.SID;
                SecondaryScreenParameter.spid = CommBusiness.SPID;

                if (CarouselMapImgList != null && CarouselMapImgList.Count > 0)
                {
                    // The image names are stored as one comma-separated string, for example
                    // "a.png,b.png". InitSecondaryScreenParameter splits on commas and drops empty
                    // entries, so the two round-trip. An empty list is stored as null.
                    string s = string.Join(",", CarouselMapImgList);
                    SecondaryScreenParameter.imgs = s;
                }
                else
                {
                    SecondaryScreenParameter.imgs = null;
                }
                paramBusinessLayer.UpdateSecondaryscreenParameter(SecondaryScreenParameter);
            }

            //保存餐牌集合
            mealInfoSaveFailed = false;
            // The failure flag is cleared first because SaveMealInfoList only sets it on an
            // exception. When the meal-board lists were never loaded, the flag stays false and the
            // meal-board files are not rewritten.
            if (MealBaseInfoList != null)
            {
                SaveMealInfoList();
            }

            //打开，关闭后台定时任务
            Messenger.Default.Send<string>("", Constants.EnablingNackgroundMsg);
            // A meal-board failure takes precedence in the message. A successful save reports the
            // call-number update only when the AI open or study-mode flag differs from the values
            // captured at load.
            if (mealInfoSaveFailed)
            {
                CMessageBox.Show("餐牌设置保存失败，请重试！", 3);
            }
            else if (IsOpenMealOrder())
            {
                CMessageBox.ShowOK("保存成功！订单叫号参数已更新至服务器", "", 3);
            }
            else
            {
                CMessageBox.ShowOK("保存成功！", "", 3);
            }
        }

        /// <summary>
        /// 上传参数到线上
        /// </summary>
        /// <param name="saveParams"></param>
        private void CloudUpParams(AllParamDto saveParams)
        {
            //上传类别折扣
            if (CashRegisterParam.AllDiscountFlag == "1" && CashRegisterParam.AllDiscountFlagType == "1" && TypeList != null && TypeList.Count > 0)
            {
                // Category discounts are written locally first and then sent to the API. An API
                // failure is logged but does not undo the local write.
                productBusinessLayer.UpdateProductTypeList(TypeList);
                BusinessResult typeResult = apiParamLayer.SetProTypeDiscount(TypeList);
                if (!typeResult.Success)
                {
                    Log4NetService.NotesToFile(typeResult.Message);
                }
            }
            // Note that this reads CashRegisterParam and TypeList from the view model directly, on
            // the background thread; only the general upload uses the saveParams snapshot object.
            BusinessResult result = apiParamLayer.SetParams(saveParams);
            if (!result.Success)
            {
                Log4NetService.NotesToFile(result.Message);
            }
        }

        /// <summary>
        /// 判断AI参数是否发生变化
        /// </summary>
        /// <returns></returns>
        private bool IsOpenMealOrder()
        {
            // The comparison is against the values captured in LoadParams, not those of the last
            // save. If the snapshot is null, the lifted comparison reports a change unless the
            // current flag is also null.
            if (defaultAIPosParam?.OpenFlag != this.AIPosParam.OpenFlag)
            {
                return true;
            }
            if (defaultAIPosParam?.StudyModeFlag != this.AIPosParam.StudyModeFlag)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 餐牌集合保存是否失败
        /// </summary>
        private bool mealInfoSaveFailed;

        /// <summary>
        /// 保存餐牌集合
        /// </summary>
        private void SaveMealInfoList()
        {
            try
            {
                // All stored meal-board rows are deleted first, and then the four edited lists are
                // inserted, so the stored rows end up mirroring the collections. An exception
                // anywhere in this block sets mealInfoSaveFailed and skips the remaining steps.
                productBusinessLayer.DeleteAllMealInfo();
                productBusinessLayer.InsertMealBaseInfo(MealBaseInfoList.ToList());
                productBusinessLayer.InsertMealOrderInfo(MealOrderInfoList.ToList());
                productBusinessLayer.InsertRecommendedProductInfo(RecommendedProductInfoList.ToList());
                productBusinessLayer.InsertShortMessage(ShortMessageList.ToList());
                //生成餐牌说明文件
                string item = "";
                // The header config file is written with the store name before the per-list files
                // that follow.
                CommBusiness.MealOrderSaveFile(Constants.MealConfigType, CommBusiness.systemParam.StoreInfo.name);
                //餐牌设置
                foreach (t_mealbase_infoDto info in MealBaseInfoList)
                {
                    // Each output line joins several fields, each trimmed by the
                    // SubStringByCharRight/Left helpers with the count shown, and ends with "="
                    // and CRLF. The field order and counts define the file layout, so changing
                    // them changes the file the reader must parse.
                    item += info.mealbaseno.SubStringByCharRight(1) + "".SubStringByCharRight(1) + info.comno.SubStringByCharRight(4) + "=" + "\r\n";
                }
                CommBusiness.MealOrderSaveFile(Constants.MealConfigTypeMB, item);
                //餐牌与叫号关联
                item = "";
                foreach (t_mealorder_infoDto info in MealOrderInfoList)
                {
                    item += info.mealorderno.SubStringByCharRight(3) + "".SubStringByCharRight(1) + info.mealbaseno.SubStringByCharRight(1) + "=" + "\r\n";
                }
                CommBusiness.MealOrderSaveFile(Constants.MealConfigTypeMO, item);
                string productCode = "";

                List<t_product_cookDto> productcooks = new List<t_product_cookDto>();
                List<t_cook_infoDto> cookinfos = new List<t_cook_infoDto>();
                List<t_bi_productDto> productlist = new List<t_bi_productDto>();
                //菜品信息
                productlist = this.productBusinessLayer.QueryProductMore("");
                // Maps product id text to product name and is passed to GetChineseSpell. The
                // result is looked up by the same id text for each product below.
                Dictionary<string, string> words = new Dictionary<string, string>();

                if (productlist != null)
                {
                    foreach (t_bi_productDto dto in productlist)
                    {
                        // Dictionary.Add throws on a repeated productid. That exception lands in
                        // the catch, which marks the meal-board save as failed.
                        words.Add(dto.productid.ToString(), dto.name);
                    }
                    Dictionary<string, string> dics = new Dictionary<string, string>();
                    if (words.Count() > 0)
                    {
                        dics = CommBusiness.GetChineseSpell(words);
                    }

                    foreach (t_bi_productDto dto in productlist)
                    {
                        //打印机口味
                        string praceinfo = "";
                        if (productcooks != null)
                        {
                            //获取打印机口味信息
                            foreach (t_product_cookDto cook in productcooks)
                            {
                                //用ID做判断
                                if (cookinfos.FirstOrDefault(c => c.id == cook.id) != null && !string.IsNullOrWhiteSpace(cookinfos.FirstOrDefault(c => c.id == cook.id).code))
                                {
                                    praceinfo += cookinfos.FirstOrDefault(c => c.id == cook.id).code.SubStringByCharLeft(3);
                                }
                            }
                        }
                        string pinYinZiTou = "0";
                        if (dics != null && dics.Count() > 0)
                        {
                            // When GetChineseSpell returned entries, every product id must be
                            // present, because the indexer throws KeyNotFoundException for a
                            // missing key. When nothing was returned, the value stays "0".
                            pinYinZiTou = dics[dto.productid.ToString()];
                        }
                        //单个菜品的写入文件
                        productCode += dto.code.SubStringByCharLeft(5) +
                            dto.typeid.ToString().SubStringByCharRight(2) +
                            dto.name.SubStringByCharRight(20) +
                            dto.sellprice.ToString().SubStringByCharLeft(9) +
                            dto.unit.SubStringByCharRight(4) +
                            dto.unit.SubStringByCharRight(4) + "=" +
                            praceinfo.SubStringByCharRight(45) +
                            pinYinZiTou.ToUpper().SubStringByCharRight(10) +
                            "\r\n";
                    }
                    CommBusiness.MealOrderSaveFile(Constants.MealConfigTypeDishesProduct, productCode);
                }

                //菜品类型
                productCode = "";
                if (ProductTypeList != null)
                {
                    foreach (t_bi_typeDto dto in ProductTypeList)
                    {
                        // One line per product category, written only when ProductTypeList was
                        // loaded with the tab 6 data.
                        productCode += dto.code.SubStringByCharLeft(2) + dto.name.SubStringByCharRight(10) + "=" + "\r\n";
                    }
                    CommBusiness.MealOrderSaveFile(Constants.MealConfigTypeDishesType, productCode);
                }

                //套菜类型
                productCode = "";
                List<combGroupDto> combgroup = new List<combGroupDto>();
                if (combgroup != null)
                {
                    foreach (combGroupDto dto in combgroup)
                    {
                        productCode += dto.groupid.SubStringByCharLeft(2) + dto.groupname.SubStringByCharRight(20) + "=" + "\r\n";
                    }
                    CommBusiness.MealOrderSaveFile(Constants.MealConfigTypeDishesCombGroup, productCode);
                }

                //套菜明细
                productCode = "";
                List<t_bi_comb_setDto> combset = new List<t_bi_comb_setDto>();
                combset = new List<t_bi_comb_setDto>();

                if (combset != null)
                {
                    foreach (t_bi_comb_setDto dto in combset)
                    {
                        var product = new t_bi_productDto();
                        if (product != null)
                        {
                            productCode += dto.combid.ToString().SubStringByCharLeft(2)
                            + product.code.SubStringByCharLeft(5)
                            + dto.qty.ToString().SubStringByCharLeft(9)
                            + dto.productname.SubStringByCharRight(20)
                            + product.sellprice.ToString().SubStringByCharLeft(9)
                            + product.unit.SubStringByCharRight(4)
                            + "=" + dto.combid.SubStringByCharLeft(2) + "=" + "\r\n";
                        }
                    }
                    CommBusiness.MealOrderSaveFile(Constants.MealConfigTypeDishesComb, productCode);
                }

                //推荐产品
                productCode = "";
                if (RecommendedProductInfoList != null)
                {
                    foreach (t_recommended_productDto dto in RecommendedProductInfoList)
                    {
                        // One line per recommended product row, taken from the edited collection
                        // rather than from the database.
                        productCode += dto.recommproductcode.ToString().SubStringByCharLeft(2) + dto.recommproductname.SubStringByCharRight(20) + "=" + "\r\n";
                    }
                    CommBusiness.MealOrderSaveFile(Constants.MealConfigTypeRecommendedProduct, productCode);
                }

                //客户要求
                productCode = "";
                if (cookinfos != null)
                {
                    foreach (t_cook_infoDto dto in cookinfos)
                    {
                        productCode += dto.code.ToString().SubStringByCharLeft(3) +
                            dto.name.SubStringByCharRight(16) +
                            dto.code.SubStringByCharRight(4) + "=" +
                            "\r\n";
                    }
                    CommBusiness.MealOrderSaveFile(Constants.MealConfigTypeCookInfo, productCode);
                }

                //原因
                productCode = "";
                ObservableCollection<t_bi_reason_infoDto> reasonInfoList = new ObservableCollection<t_bi_reason_infoDto>();
                if (reasonInfoList != null)
                {
                    foreach (t_bi_reason_infoDto dto in reasonInfoList)
                    {
                        productCode += dto.code.ToString().SubStringByCharLeft(2) +
                            dto.value.SubStringByCharRight(20) +
                            "=" + "\r\n";
                    }
                    CommBusiness.MealOrderSaveFile(Constants.MealConfigTypeReason, productCode);
                }

                //短语
                productCode = "";
                if (ShortMessageList != null)
                {
                    foreach (t_short_messageDto dto in ShortMessageList)
                    {
                        // One line per short message row, again from the edited collection.
                        productCode += dto.messagecode.ToString().SubStringByCharLeft(2) +
                            dto.messagecontent.SubStringByCharRight(20) +
                            "=" + "\r\n";
                    }
                    CommBusiness.MealOrderSaveFile(Constants.MealConfigTypeShortMessage, productCode);
                }
                //桌台
                productCode = "";
                List<t_table_infoDto> tablelist = new List<t_table_infoDto>();
                if (tablelist != null)
                {
                    foreach (t_table_infoDto dto in tablelist)
                    {
                        productCode += dto.code.ToString().SubStringByCharLeft(4) +
                            dto.name.SubStringByCharRight(10) +
                            "=" + "\r\n";
                    }
                    CommBusiness.MealOrderSaveFile(Constants.MealConfigTypeTable, productCode);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged rather than shown. Save checks the flag afterwards and
                // shows the failure message in place of the success text.
                mealInfoSaveFailed = true;
                Log4NetService.NotesToFile(("生成配置文件异常：" + ex.Message));
            }
            // Runs whether the save succeeded or failed, so each list's recno values are always 1
            // to n after a save attempt.
            OrderOtherMealSort();
        }

        /// <summary>
        /// 获取内容
        /// </summary>
        /// <param name="targetList"></param>
        /// <param name="sourceProperties"></param>
        /// <param name="targetObj"></param>
        /// <param name="type"></param>
        private void GetPropertyInfoList(List<t_bi_parameter> targetList, PropertyInfo[] sourceProperties, object targetObj, string type)
        {
            // Every public property of the group's type becomes one row, with code set to the
            // property name. Adding a property to a parameter DTO therefore adds a stored
            // parameter without any change here.
            foreach (PropertyInfo p in sourceProperties)
            {
                string code = p.Name;
                string value = "";
                // Null-valued properties produce no row at all, so a cleared value is not written
                // as an empty row by this method.
                if (p.GetValue(targetObj, null) != null)
                {
                    // The stored value is the property's ToString text. For example a bool true is
                    // stored as "True", and an int 5 as "5".
                    value = p.GetValue(targetObj, null).ToString();
                    var t = new Models.DBModels.t_bi_parameter
                    {
                        sid = CommBusiness.GetSID(),
                        spid = CommBusiness.GetSPID(),
                        code = code,
                        value = value,
                        type = type
                    };
                    targetList.Add(t);
                }
            }
        }

        /// <summary>
        /// 批量设置产品类型折扣率
        /// </summary>
        private void SetProductTypeDiscount()
        {
            // The dialog is modal on OwnerWindow. Only a true result updates TypeList; cancel or
            // close leaves the previous selection.
            ProductTypeDiscountView view = new ProductTypeDiscountView();
            bool? result = view.ShowDialog(OwnerWindow);
            if (result == true)
            {
                //返回成功
                ProductTypeDiscountViewModel vm = view.DataContext as ProductTypeDiscountViewModel;
                // Keeps only the categories marked IsSelected, so CloudUpParams uploads discounts
                // just for those.
                TypeList = vm.TypeList.Where(i=>i.IsSelected).ToList();
            }
        }

        //验证是否填错，主要是桌台值相同或者区域不正确
        private bool CheckParam()
        {
            //验证服务区域参数值有效性
            if (SystemParam.MasterSelectTable == "Y")
            {
                // When MasterSelectTable is "Y", both range bounds must be non-blank. Their
                // content is not otherwise checked here.
                if (string.IsNullOrWhiteSpace(SystemParam.FilterTableStart) || string.IsNullOrWhiteSpace(SystemParam.FilterTableEnd))
                {
                    CMessageBox.Show("请填写服务区域参数最小值和最大值", 3);
                    return false;
                }
            }

            // The duplicate check counts distinct mealbaseno values against the row count. For
            // example "1", "2", "1" gives 2 groups against 3 rows and fails. Rows that share a
            // null value also group together, so two blank rows count as duplicates.
            if (MealBaseInfoList != null)
            {
                //验证餐牌设置是否存在重复的餐牌代码
                if (MealBaseInfoList.GroupBy(c => new { c.mealbaseno }).Count()!=MealBaseInfoList.Count())
                {
                    CMessageBox.Show("餐牌号码为非重复值，请检查！", 3);
                    return false;
                }
            }
            if (MealBaseInfoList != null)
            {
                //验证餐牌设置是否存在重复的叫牌编码
                if (MealBaseInfoList.GroupBy(c => new { c.comno }).Count() != MealBaseInfoList.Count())
                {
                    CMessageBox.Show("叫牌机编码为非重复值，请检查！", 3);
                    return false;
                }
            }
            return true;
        }

        #region 完成桌台原因的增删改查

        /// <summary>
        /// 初始化桌台原因
        /// </summary>
        private void InitDeleteReason()
        {
            // This runs each time tab 1 is selected, so the type list and the selection are
            // reloaded from the API on every visit. A failed call leaves the previous lists
            // unchanged.
            BusinessResult result = apiReasonBusinessLayer.GetReasonTypeList();
            if (result.Success)
            {
                ReasonTypeList =(result.Data as List<t_bi_reason_typeDto>).ToObservableCollection();
                if (ReasonTypeList != null && ReasonTypeList.Count > 0)
                {
                    SelectReasonType = ReasonTypeList.FirstOrDefault();
                    // The first reason type becomes the selection and its reasons are loaded, so
                    // the reason grid is never left without a type once types exist.
                    LoadReasonInfoList(SelectReasonType.typeid);
                }
            }
        }

        /// <summary>
        /// 加载原因
        /// </summary>
        private void LoadReasonInfoList(string rid)
        {
            // An unsuccessful result leaves ReasonInfoList as it was instead of clearing it.
            BusinessResult result = apiReasonBusinessLayer.GetReasonList(rid);
            if (result.Success)
            {
                ReasonInfoList = (result.Data as List<t_bi_reason_infoDto>).ToObservableCollection();
            }
        }

        /// <summary>
        /// 添加,编辑桌台原因
        /// </summary>
        private void ReasonIsExsit(int cmdType, t_bi_reason_infoDto t)
        {
            //cmdType 0 insert 1 update
            SetAddReasonView view;
            // For an insert, a fresh row pre-filled with the selected type id is passed to the
            // dialog. For an update, the existing row object is passed.
            if (cmdType == 0)
            {
                view = new SetAddReasonView(cmdType, new t_bi_reason_infoDto { typeid = SelectReasonType.typeid });
            }
            else
            {
                view = new SetAddReasonView(cmdType, t);
            }
            bool? result = view.ShowDialog(OwnerWindow);
            if (result == true)
            {
                //返回成功
                SetAddReasonViewModel vm = view.DataContext as SetAddReasonViewModel;
                // Only a dialog result of true proceeds, and the dialog view model's Reasoninfo is
                // what goes to the API, not the row passed in.
                BusinessResult result2 = null;
                if (cmdType == 0)
                {
                    result2 = apiReasonBusinessLayer.AddReasonInfo(vm.Reasoninfo);
                }
                else
                {
                    result2 = apiReasonBusinessLayer.UpdateReasonInfo(vm.Reasoninfo);
                }
                if (result2.Success)
                {
                    if (cmdType == 0)
                    {
                        CMessageBox.Show("添加成功", 3);
                    }
                    else
                    {
                        CMessageBox.Show("修改成功", 3);
                    }
                    // On success the list is reloaded from the API and copied into the local
                    // reason store; on failure the API message is shown and nothing is refreshed.
                    RefreshReasonList();
                }
                else
                {
                    CMessageBox.Show(result2.Message, 3);
                }
            }
        }

        /// <summary>
        /// 新增前先保证存在原因类别
        /// </summary>
        /// <param name="type"></param>
        private void ReasonIsExsit(int type)
        {
            // Without a selected type the insert has no typeid to assign, so the add is refused
            // with a prompt.
            if (SelectReasonType == null)
            {
                CMessageBox.Show("请选择原因类型", 3);
                return;
            }
            ReasonIsExsit(0, null);
        }


        //刷新原因
        private void RefreshReasonList()
        {
            // The API list is the source of truth: the grid is replaced with it, and ReplaceReason
            // overwrites the local copy with the same list.
            BusinessResult r = apiReasonBusinessLayer.GetReasonList(SelectReasonType.typeid);
            if (r.Success)
            {
                List<t_bi_reason_infoDto> result = r.Data as List<t_bi_reason_infoDto>;
                ReasonInfoList = result.ToObservableCollection();
                // Keeps the local reason store in step with the server after an add or edit.
                reasonBusinessLayer.ReplaceReason(result);
            }
        }

        /// <summary>
        /// 删除原因
        /// </summary>
        private void RemoveTableReasonInfo(t_bi_reason_infoDto tableReasonInfo)
        {
            // Any result other than OK, including closing the box, cancels the delete.
            CMessageBoxResult result = CMessageBox.Show("确定删除吗?", "提示", CMessageBoxButton.OKCancel);
            if (result != CMessageBoxResult.OK) return;
            BusinessResult r = apiReasonBusinessLayer.DeleteReasonInfo(tableReasonInfo);
            if (r.Success)
            {
                CMessageBox.Show("删除成功", 3);
                // The local copy is removed by id and code only after the API delete succeeds. The
                // grid is then reloaded from the API for the current type.
                reasonBusinessLayer.DeleteReason(tableReasonInfo.id, tableReasonInfo.code);
                BusinessResult u = apiReasonBusinessLayer.GetReasonList(SelectReasonType.typeid);
                if (u.Success)
                {
                    List<t_bi_reason_infoDto> result2 = u.Data as List<t_bi_reason_infoDto>;
                    ReasonInfoList = result2.ToObservableCollection();
                }
            }
            else
            {
                CMessageBox.Show(r.Message, 3);
            }
        }
        #endregion

        #region 钱箱及客显管理代码

        /// <summary>
        /// 初始化客显钱箱
        /// </summary>
        private void GetDisplaycashboxInfo()
        {
            // Called from LoadParams; the returned object replaces Displaycashbox and is what Save
            // later writes back.
            Displaycashbox = paramBusinessLayer.GetDisplayCashBox();
        }

        /// <summary>
        /// 客显测试
        /// </summary>
        private void TestDisplay()
        {
            // Reads the shared CommBusiness.displayCashboxParam, not Displaycashbox, so edits on
            // this screen affect the test only after Save has copied them into CommBusiness. Type
            // "1" sends a price line and any other value a total line.
            if (CommBusiness.displayCashboxParam.DisplayShowAmtType == "1")
            {
                iDisplayBusiness.DisplayHandle("测试", DisplayInfoType.price);
            }
            else
            {
                iDisplayBusiness.DisplayHandle("感谢光临", DisplayInfoType.total);
            }
        }

        /// <summary>
        /// 钱箱
        /// </summary>
        private void OpenCashBox()
        {
            // Uses the saved device settings held by the business layer; no port from the screen
            // is passed.
            iCashBoxBusiness.PushCashBoxHandle();
        }

        #endregion

        //桌台快捷键，点菜快捷键
        public bool CheckIsExist(string textboxkey, string type)
        {
            //获取创建实例类型
            PropertyInfo[] propertiesShortTableCut = TableShortcutkey.GetType().GetProperties();
            //创建类型
            PropertyInfo[] propertiesShortPOSCut = PosShortcutkey.GetType().GetProperties();
            // Returns false when any property of the chosen shortcut object has the given text,
            // meaning the key is already taken. A type matching neither constant always returns
            // true.
            if (type == Constants.SYS_TableshortcutKeyPARAMETER)
            {
                //先循环出桌台的快捷键
                foreach (PropertyInfo item in propertiesShortTableCut)
                {
                    // Each property's value is compared by its ToString text. For example, typing
                    // "F2" when one table key property already holds "F2" returns false.
                    if (item.GetValue(TableShortcutkey, null).ToString() == textboxkey)
                    {
                        return false;
                    }
                }
                return true;
            }
            else if (type == Constants.SYS_PoshortcutKeyPARAMETER)
            {
                //再循环出点菜的快捷键
                foreach (PropertyInfo item in propertiesShortPOSCut)
                {
                    if (item.GetValue(PosShortcutkey, null).ToString() == textboxkey)
                    {
                        return false;
                    }
                }
                return true;
            }
            return true;
        }

        #region 双屏设置

        /// <summary>
        /// 双屏设置
        /// </summary>
        public void InitSecondaryScreenParameter()
        {
            // A missing record is replaced by a new empty one. After this call
            // SecondaryScreenParameter is never null, which TextChange and Save depend on.
            SecondaryScreenParameter = paramBusinessLayer.GetSecondaryscreenParameter();
            if (SecondaryScreenParameter == null)
            {
                SecondaryScreenParameter = new Models.DtoModels.t_bi_secondaryscreen_parameterDto();
            }
            else
            {
                if (SecondaryScreenParameter.imgs != null)
                {
                    // Empty entries are dropped, so "a.png,,b.png" gives two images. When imgs is
                    // null, the list from the constructor or from an earlier visit is kept.
                    string[] strs = SecondaryScreenParameter.imgs.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    CarouselMapImgList = strs.ToObservableCollection();
                }
            }

            //根据状态选择轮播图或者菜牌图
            if (SecondaryScreenParameter.prderdisplay == 0)
            {
                // prderdisplay 0 shows the carousel and any other value shows the menu image,
                // matching the "0" rule in SelectLBType.
                LBTVisibility = Visibility.Visible;
                CPImgVisibility = Visibility.Collapsed;
            }
            else
            {
                LBTVisibility = Visibility.Collapsed;
                CPImgVisibility = Visibility.Visible;
            }

            // The timer is created only on the first visit to tab 4, using the interval loaded
            // then. Later interval changes take effect through TextChange.
            if (LBTTimer == null)
            {
                LBTTimer = new System.Windows.Threading.DispatcherTimer();
                LBTTimer.Interval = TimeSpan.FromSeconds(SecondaryScreenParameter.interval);//设置时间间隔
                LBTTimer.Tick += new EventHandler(LBTTimer_Tick);//事件
                LBTTimer.Start();
            }
        }

        /// <summary>
        /// 上传图片
        /// </summary>
        private void UploadImg()
        {
            // The limit is checked before the file dialog opens, so a fourth image is refused
            // without asking for a file.
            if (CarouselMapImgList.Count == 3)
            {
                CMessageBox.Show("最多保留三张图片", 3);
                return;
            }
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "图片(*.JPG,*.GIF,*.PNG.)|*.JPG;*.GIF;*.PNG";  //文件格式
                dialog.Title = "选择一张图片"; //对话框标题名称
                if (dialog.ShowDialog() == DialogResult.OK) //单击对话框的确定按钮 
                {
                    string fileName = dialog.FileName;//获取图片的文件名
                    string ext = Path.GetExtension(dialog.SafeFileName);
                    // The stored name is the current local time plus the original extension, for
                    // example 20240101120000.png. The source file name is not kept.
                    string img = DateTime.Now.ToString("yyyyMMddHHmmss") + ext;
                    // The folder sits under the application base directory and is created on first
                    // use.
                    string dirPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images//SecondaryScreenImg//");
                    if (!Directory.Exists(dirPath))
                    {
                        Directory.CreateDirectory(dirPath);
                    }
                    CarouselMapImgList.Add(img);
                    string newPath = Path.Combine(dirPath, Path.GetFileName(img));//Path.GetFileName(img)可以获取文件名称
                    // The overwrite flag is true, so a file with the same time-based name, from
                    // two uploads in the same second, replaces the earlier copy.
                    File.Copy(fileName, newPath, true);//复制文件到一个新的路径中，第三个参数：false不覆盖，true覆盖；若覆盖复制的文件名与目标文件夹下文件的名称一样则会被文件覆盖掉。
                }
            }
        }

        /// <summary>
        /// 删除图片
        /// </summary>
        /// <param name="name"></param>
        private void DeleteImg(string name)
        {
            // Walking from the end lets rows be removed without skipping the next element, and
            // every entry equal to the name is removed. The change is stored only when Save joins
            // the list into imgs.
            for (int i = CarouselMapImgList.Count - 1; i >= 0; i--)
            {
                if (CarouselMapImgList[i] == name)
                {
                    CarouselMapImgList.Remove(CarouselMapImgList[i]);
                }
            }
        }

        /// <summary>
        /// 选择轮播图还是菜牌图
        /// </summary>
        /// <param name="type"></param>
        private void SelectLBType(string type)
        {
            if (type == "0")
            {
                LBTVisibility = Visibility.Visible;
                CPImgVisibility = Visibility.Collapsed;
            }
            else
            {
                LBTVisibility = Visibility.Collapsed;
                CPImgVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 定时方法，用于修改轮播图
        /// </summary>
        private void LBTTimer_Tick(object sender, EventArgs e)
        {
            // With an empty or null list the tick does nothing, so currentIndex keeps its old
            // value.
            if (CarouselMapImgList == null || CarouselMapImgList.Count == 0)
            {
                return;
            }
            // The index is advanced before use. With three images starting at 0, the ticks show
            // indexes 1, 2, 0, 1 and so on. If the list has shrunk below the index, the index
            // resets to 0.
            currentIndex++;
            if (currentIndex >= CarouselMapImgList.Count)
            {
                currentIndex = 0;
            }
            CurrentImg = CarouselMapImgList[currentIndex];
        }

        /// <summary>
        /// 文本改变时重新设置定时轮播
        /// </summary>
        private void TextChange()
        {
            // SecondaryScreenParameter and LBTTimer are both set in InitSecondaryScreenParameter,
            // so a non-null parameter means the timer exists when it is stopped here.
            if (SecondaryScreenParameter == null)
            {
                return;
            }
            // The old timer is stopped and a new one is built with the current interval, so a
            // changed interval value applies at once.
            LBTTimer.Stop();
            LBTTimer = new System.Windows.Threading.DispatcherTimer();
            LBTTimer.Interval = TimeSpan.FromSeconds(SecondaryScreenParameter.interval);//设置时间间隔
            LBTTimer.Tick += new EventHandler(LBTTimer_Tick);//事件
            LBTTimer.Start();
        }
        #endregion

        /// <summary>
        /// 返回主界面
        /// </summary>
        private void GoBackToDefault()
        {
            // Hands navigation back to the main view model; nothing on this screen is saved by it.
            Program.MainViewModel.BackDefaultPage();
        }

        /// <summary>
        /// 删除餐牌信息
        /// </summary>
        private void DeleteMealInfo()
        {
            // MealOrderIndex chooses the list. Removing a null or unknown selection does nothing,
            // because ObservableCollection.Remove then returns false.
            switch (MealOrderIndex)
            {
                case 0:
                    if (MealBaseInfoList.Count() > 0)
                    {
                        MealBaseInfoList.Remove(SelectedMealBaseInfoItem);
                    }
                    break;
                case 1:
                    if (MealOrderInfoList.Count() > 0)
                    {
                        MealOrderInfoList.Remove(SelectedMealOrderInfoItem);
                    }
                    break;
                case 2:
                    if (RecommendedProductInfoList.Count()>0)
                    {
                        RecommendedProductInfoList.Remove(SelectedRecommendedProductInfoItem);
                    }
                    break;
                case 4:
                    if (ShortMessageList.Count()>0)
                    {
                        ShortMessageList.Remove(SelectedShortMessageItem);
                    }
                    break;
            }

            // If any of the four lists is now empty, InitMealInfoList adds a blank row back and
            // the user is told one row must remain. For example, deleting the only short message
            // leaves a new blank row with recno 1.
            if (!(MealBaseInfoList.Count()>0&& MealOrderInfoList.Count() > 0 && RecommendedProductInfoList.Count() > 0 && ShortMessageList.Count() > 0))
            {
                InitMealInfoList();
                CMessageBox.Show("各餐牌设置至少保留一条数据", 3);
            }
            // Renumbering after removal keeps recno continuous. For example, deleting row 2 of 3
            // turns the rows 1 and 3 into 1 and 2.
            OrderOtherMealSort();
        }

        /// <summary>
        /// 添加餐牌信息
        /// </summary>
        private void AddMealInfo()
        {
            switch(MealOrderIndex)
            {
                case 0:
                    // A new row takes the store ids and recno Count + 1, and becomes the selected
                    // row so the grid can focus it.
                    SelectedMealBaseInfoItem = new t_mealbase_infoDto { sid = CommBusiness.GetSID(),spid = CommBusiness.GetSPID(),recno = MealBaseInfoList.Count() + 1};
                    MealBaseInfoList.Add(SelectedMealBaseInfoItem);
                    break;
                case 1:
                    SelectedMealOrderInfoItem = new t_mealorder_infoDto() { sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), recno = MealOrderInfoList.Count() + 1 };
                    MealOrderInfoList.Add(SelectedMealOrderInfoItem);
                    break;
                case 2:
                    SelectedRecommendedProductInfoItem = new t_recommended_productDto() {sid = CommBusiness.GetSID(),spid = CommBusiness.GetSPID(),recno = RecommendedProductInfoList.Count() + 1};
                    RecommendedProductInfoList.Add(SelectedRecommendedProductInfoItem);
                    break;
                case 4:
                    SelectedShortMessageItem = new t_short_messageDto(){sid = CommBusiness.GetSID(),spid = CommBusiness.GetSPID(),recno = ShortMessageList.Count() + 1};
                    ShortMessageList.Add(SelectedShortMessageItem);
                    break;
            }
            // Renumbering here matters only if the list already had gaps, because a new row
            // already receives Count + 1.
            OrderOtherMealSort();
        }

        /// <summary>
        /// 重新排序编号相关
        /// </summary>
        private void OrderOtherMealSort()
        {
            // Each list is numbered separately from 1 in its current order. A null list is
            // skipped, so this is safe to call before tab 6 has loaded the lists.
            int index = 1;
            if (MealBaseInfoList!=null)
            {
                foreach (t_mealbase_infoDto dto in MealBaseInfoList)
                {
                    dto.recno = index;
                    index++;
                }
            }
            index = 1;
            if (MealOrderInfoList != null)
            {
                foreach (t_mealorder_infoDto dto in MealOrderInfoList)
                {
                    dto.recno = index;
                    index++;
                }
            }

            index = 1;
            if (RecommendedProductInfoList != null)
            {
                foreach (t_recommended_productDto dto in RecommendedProductInfoList)
                {
                    dto.recno = index;
                    index++;
                }
            }

            index = 1;
            if (ShortMessageList != null)
            {
                foreach (t_short_messageDto dto in ShortMessageList)
                {
                    dto.recno = index;
                    index++;
                }
            }
        }

        /// <summary>
        /// 初始化餐牌信息
        /// </summary>
        private void InitMealInfoList()
        {
            // Ensures each of the four lists holds at least one row, adding a blank row with recno
            // 1 and selecting it when a list is empty.
            if (MealBaseInfoList.Count()<1)
            {
                SelectedMealBaseInfoItem = new t_mealbase_infoDto { sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), recno = MealBaseInfoList.Count() + 1 };
                MealBaseInfoList.Add(SelectedMealBaseInfoItem);
            }
            if (MealOrderInfoList.Count() < 1)
            {
                SelectedMealOrderInfoItem = new t_mealorder_infoDto() { sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), recno = MealOrderInfoList.Count() + 1 };
                MealOrderInfoList.Add(SelectedMealOrderInfoItem);
            }
            if (RecommendedProductInfoList.Count() < 1)
            { 
                SelectedRecommendedProductInfoItem = new t_recommended_productDto() { sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), recno = RecommendedProductInfoList.Count() + 1};
                RecommendedProductInfoList.Add(SelectedRecommendedProductInfoItem);
            }
            if (ShortMessageList.Count() < 1)
            {
                SelectedShortMessageItem = new t_short_messageDto() { sid = CommBusiness.GetSID(), spid = CommBusiness.GetSPID(), recno = ShortMessageList.Count() + 1};
                ShortMessageList.Add(SelectedShortMessageItem);
            }
        }

        /// <summary>
        /// 菜牌样式改变时
        /// </summary>
        private void ProductShowTypeSelectionChanged()
        {
            //当前屏幕尺寸
            double screenWidth = SystemParameters.PrimaryScreenWidth;
            // The space for menu tiles is the primary screen size minus fixed margins. On a 1920
            // by 1080 screen the tile area is 1920 - 588 = 1332 wide and 1080 - 172 = 908 high.
            double screenHeight = SystemParameters.PrimaryScreenHeight;
            //可显示菜的宽度=屏幕宽度-左边菜单宽度-右边购物车宽度-上边结账信息宽度-菜牌左右边距-商品类别栏宽度
            double proWidth = screenWidth - 60 - 426 - 102;
            //可显示菜的高度=屏幕高度-顶部菜牌操作高度-上边结账信息高度-菜牌上下边距-底部结算模块高度
            double proHeight = screenHeight - 47 - 55 - 70;
            //单行数量
            int hang = 0;
            //列数量
            int lie = 0;
            //如果是图文菜牌
            if (OrderDishesParam.ProductShowType == "1")
            {
                //菜牌好的高度就是单行及间距高度，如180
                hang = (int)(proHeight / 180);
                //菜牌的宽度就是菜的宽度与间距，如145;
                lie = (int)(proWidth / 145);
            }
            else
            {
                //菜牌好的高度就是单行及间距高度，如108
                hang = (int)(proHeight / 108);
                //菜牌的宽度就是菜的宽度与间距，如145;
                lie = (int)(proWidth / 145);
            }
            // Continuing the 1920 by 1080 example: style "1" gives 908/180 = 5 rows and 1332/145 =
            // 9 columns, and any other style gives 908/108 = 8 rows and 9 columns. The casts
            // truncate toward zero, and the row count goes to ProShowStyleClo, the column count to
            // ProShowStyleCell.
            OrderDishesParam.ProShowStyleClo = hang.ToString();
            OrderDishesParam.ProShowStyleCell = lie.ToString();
        }

        /// <summary>
        /// 设置AI的cdkey是否可用
        /// </summary>
        private void SetCDKeyState()
        {
            // The SDK's key wins over the stored parameter: when the SDK holds a key it is copied
            // into AIPosParam and the field is locked. Otherwise the field is cleared and left
            // editable.
            if (string.IsNullOrWhiteSpace(AIFoodBusiness.aiSDKInfo.cdkey))
            {
                AIPosParam.CDKey = "";
                AICDKeyIsEnabled = true;
            }
            else
            {
                AIPosParam.CDKey = AIFoodBusiness.aiSDKInfo.cdkey;
                AICDKeyIsEnabled = false;
            }
        }

        /// <summary>
        /// AI重新激活
        /// </summary>
        private void AIActive()
        {
            // The checks run in order: offline mode, then a blank CDKey, then Platform 0. Each
            // shows its own message and stops before Active is called.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 3);
                return;
            }
            if (string.IsNullOrWhiteSpace(AIPosParam.CDKey))
            {
                CMessageBox.Show("CDKey不能为空，请检查！", 3);
                return;
            }
            if(AIPosParam.Platform==0)
            {
                CMessageBox.Show("请选择平台！", 3);
                return;
            }
            // Active receives the whole AIPosParam object. A failed result shows its message and
            // skips the success box and the log line.
            BusinessResult r = AIFoodBusiness.Active(AIPosParam);
            if (!r.Success)
            {
                CMessageBox.Show(r.Message, 3);
                return;
            }
            CMessageBox.ShowOK("激活成功！","",2);
            string cdkey = AIPosParam.CDKey;
            // Only the last four characters are logged. For example "ABCD1234" is logged as
            // "****1234", and a key of four characters or fewer is logged as just "****".
            Log4NetService.NotesToFile(("cdkey:" + (cdkey.Length > 4 ? "****" + cdkey.Substring(cdkey.Length - 4) : "****")));
        }

        /// <summary>
        /// 重置CDkey
        /// </summary>
        private void AIResetCdKey()
        {
            // Clearing the key and unlocking the field lets a new key be typed. The change is
            // stored only on the next Save or used by the next AIActive.
            AIPosParam.CDKey="";
            AICDKeyIsEnabled = true;
        }

        /// <summary>
        /// 上传学习数据
        /// </summary>
        private void AIUpLoadStudyData()
        {
            BusLoadingWait loading = new BusLoadingWait("正在上传学习数据中，请稍候……");
            int res = 0;
            loading.BWAsyn.DoWork += (s, e) =>
            {
                // The upload runs in the loading dialog's background worker, and res is read only
                // after ShowDialog returns.
                res = AIFoodBusiness.UpLoadStudyData();
            };
            loading.RunBWAsyn();
            loading.ShowDialog();
            // Only a positive result shows the success box. Zero or a negative value closes
            // without any message.
            if(res>0)
            {
                CMessageBox.ShowOK("上传成功！", "", 2);
            }
        }


        /// <summary>
        /// 在界面线程加载参数
        /// </summary>
        private void LoadParamsOnUIThread()
        {
            // The caller starts this on a thread-pool task, and Invoke sends LoadParams back to
            // the UI thread at Background priority. Loading therefore cannot start until the
            // constructor has returned, and it runs after higher-priority dispatcher work, while
            // the task thread waits for it.
            Application.Current.Dispatcher.Invoke(() =>
            {
                LoadParams();
            }, DispatcherPriority.Background);
        }
    }
}
