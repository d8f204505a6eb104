/*
 * Backs the settings screen, holding the editable parameter objects, option lists, reason lists,
 * carousel state and quick-button lists that the view binds to. The constructor queues
 * GetParamInfo on the UI dispatcher at background priority. GetParamInfo fills the parameter
 * objects through IParamBusiness, snapshots the AI parameters and builds the six quick-button
 * lists from CommBusiness.ButtonSortList. Choosing a top tab loads that tab's data on demand:
 * reasons from the cloud, the second-screen carousel, or the meal tables. SaveParamInfo validates
 * first, then writes every group locally, pushes it to the cloud on a worker task and copies the
 * objects into the shared CommBusiness fields that the rest of the client reads. It relies on
 * GetParamInfo having already built the quick-button lists.
 */
using DravaTro.Update;
using Google.Protobuf.WellKnownTypes;
using Models;
using Models.DBModels;
using Models.DtoModels;
using Models.SetModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Printing;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ComBusinessLayer;
using ComBusinessLayer.AIBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IWebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using SeviceLayer;
using SeviceLayer.DbService;
using StyleCommon.CommControls;
using Models.DtoModels.Setting;
using Models.DtoModels.MealOrder;
using DravaTro.View.ParamSetManage;
using System.Drawing;
using System.Windows.Controls.Primitives;
using AutoMapper;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.ParamSetManage
{
    public class SettingViewModel : BaseViewModel
    {
        /// <summary>
        /// Each view model builds its own business objects. Every call made through them runs on
        /// the UI thread unless it sits inside one of the Task.Factory.StartNew blocks further
        /// down.
        /// </summary>
        private IParamBusiness _IParamBusiness = new ComBusinessLayer.BaseBusiness.ParamBusiness();
        private IApiParameterBusiness _IApiParameterBusiness = new ComBusinessLayer.WebApiBusiness.ApiParameterBusiness();
        private IProductBusiness productBusiness = new ComBusinessLayer.BaseBusiness.ProductBusiness();
        private IReasonBusiness reasonBusiness = new ComBusinessLayer.BaseBusiness.ReasonBusiness();
        private ITableBusiness tableBusiness = new ComBusinessLayer.BaseBusiness.TableBusiness();
        private IApiReasonBusiness apiReasonBusiness = new ComBusinessLayer.WebApiBusiness.ApiReasonBusiness();
        private ICashBoxBusiness cashBoxBusiness = new ComBusinessLayer.BaseBusiness.DevBusiness.CashBoxBusiness();
        /// <summary>
        /// The scale business receives whatever object CommBusiness.digitalScaleParam refers to
        /// when this view model is created. SaveParamInfo later points that static field at
        /// DigitalScaleParam, and this instance is not rebuilt when that happens.
        /// </summary>
        private IDigitalScaleBusiness digitalScaleBusiness = new ComBusinessLayer.BaseBusiness.DevBusiness.DigitalScaleBusiness(CommBusiness.digitalScaleParam);
        private IDisplayBusiness displayBusiness = new ComBusinessLayer.BaseBusiness.DevBusiness.DisplayBusiness();
        private IFunctionButtonHelerBusiness functionButtonHelerBusiness = new ComBusinessLayer.BaseBusiness.FunctionButtonHelerBusiness();

        /// <summary>
        /// 保存前的智能POS参数
        /// </summary>
        private AIPosParamDto _aiPosParamBackup;

        /// <summary>
        /// 支付快捷键是否需要保存
        /// </summary>
        private bool ChangedPayShorCutKeyListBySaveBtn;

        /// <summary>
        /// 快捷键页签索引参数
        /// </summary>
        private string leftindexstr { get; set; }

        /// <summary>
        /// The constructor sets this to 0. Apart from raising change notification, no logic in this
        /// class reacts to it.
        /// </summary>
        public int LeftTabSelectedIndex
        {
            get { return _leftTabSelectedIndex; }
            set
            {
                _leftTabSelectedIndex = value;
                RaisePropertyChanged(() => LeftTabSelectedIndex);
            }
        }
        int _leftTabSelectedIndex;

        /// <summary>
        /// Each time a top tab is selected, this setter loads the data that tab needs. Tab 1
        /// reloads reason types from the cloud on every visit. Tab 4 re-reads the carousel
        /// parameters on every visit. Tab 6 calls MealInit, which fetches only once. Tab 3 is the
        /// only tab that shows KJGNMRXSVisibility.
        /// </summary>
        public int TopTabSelectedIndex
        {
            get { return _topTabSelectedIndex; }
            set
            {
                _topTabSelectedIndex = value;
                // The panel is collapsed before the branch runs, so leaving tab 3 for any other
                // tab hides it again.
                KJGNMRXSVisibility = Visibility.Collapsed;
                if (value == 1)
                {
                    // This runs a synchronous cloud request on the UI thread. It replaces
                    // ReasonTypeList and selects the first type, so a type picked on an earlier
                    // visit is lost.
                    ReasonTypeRefresh();
                }
                else if (value == 3)
                {
                    // When the constructor is given a left index, GetParamInfo sets the top tab to
                    // 3 and reaches this branch.
                    KJGNMRXSVisibility = Visibility.Visible;
                }
                else if (value == 4)
                {
                    //获取资源轮播参数
                    InitSecondaryScreenParameter();
                }
                else if (value == 6)
                {
                    // MealInit returns at once when MealBaseInfoList is already set, so unsaved
                    // edits to the meal tables survive leaving and returning to tab 6.
                    MealInit();
                }
                RaisePropertyChanged(() => TopTabSelectedIndex);
            }
        }
        int _topTabSelectedIndex;

        /// <summary>
        /// This is the index of the sub-tab inside the shortcut-key tab. Sub-tab 6 holds the
        /// payment shortcut keys, and RestoreDefaultButton also checks for that value.
        /// </summary>
        public int ShortcutKeyTabSelectedIndex
        {
            get { return _shortcutKeyTabSelectedIndex; }
            set
            {
                _shortcutKeyTabSelectedIndex = value;
                if (value == 6)
                {
                    // Nothing in this class ever sets the flag back to false. After sub-tab 6 has
                    // been opened once, every later save from this view model rewrites the payment
                    // shortcut key list.
                    ChangedPayShorCutKeyListBySaveBtn = true;
                }
                RaisePropertyChanged(() => ShortcutKeyTabSelectedIndex);
            }
        }
        int _shortcutKeyTabSelectedIndex;

        /// <summary>
        /// 系统参数
        /// </summary>
        public SyetemParamDto SystemParam
        {
            get { return _systemParam; }
            set
            {
                _systemParam = value;
                RaisePropertyChanged(() => SystemParam);
            }
        }
        /// <summary>
        /// The parameter objects start out non-null because GetParamInfo passes these same
        /// instances to LoadParameter and does not assign the result of the call.
        /// </summary>
        SyetemParamDto _systemParam = new SyetemParamDto();

        /// <summary>
        /// 桌台参数
        /// </summary>
        public TableParamDto TableParam
        {
            get { return _tableParam; }
            set
            {
                _tableParam = value;
                RaisePropertyChanged(() => TableParam);
            }
        }
        TableParamDto _tableParam = new TableParamDto();

        /// <summary>
        /// 点菜参数
        /// </summary>
        public OrderDishesParamDto OrderDishesParam
        {
            get { return _orderDishesParam; }
            set
            {
                _orderDishesParam = value;
                RaisePropertyChanged(() => OrderDishesParam);
            }
        }
        OrderDishesParamDto _orderDishesParam = new OrderDishesParamDto();

        public AIPosParamDto AIPosParam
        {
            get { return _aiPosParam; }
            set
            {
                _aiPosParam = value;
                RaisePropertyChanged(() => AIPosParam);
            }
        }

        /// <summary>
        /// GetParamInfo takes a deep clone of this object into _aiPosParamBackup. IsRestart
        /// compares the clone against this live object.
        /// </summary>
        private AIPosParamDto _aiPosParam = new AIPosParamDto();


        /// <summary>
        /// 收银管理
        /// </summary>
        public CashRegisterParamDto CashRegisterParam
        {
            get { return _cashRegisterParam; }
            set
            {
                _cashRegisterParam = value;
                RaisePropertyChanged(() => CashRegisterParam);
            }
        }
        /// <summary>
        /// SaveParamInfo reads AllDiscountFlag and AllDiscountFlagType from this object to decide
        /// whether the per-type discounts are pushed.
        /// </summary>
        CashRegisterParamDto _cashRegisterParam = new CashRegisterParamDto();


        /// <summary>
        /// In these option dictionaries, each key is the string stored in a parameter property and
        /// each value is a localized label read from the application resources. A missing resource
        /// key gives a null label. The field initializers run during construction, so
        /// Application.Current must already exist.
        /// </summary>
        Dictionary<string, string> _saleBillNoCaseList = new Dictionary<string, string>()
        {
            {"true", Application.Current.Resources["SetStylSingleBillNo"]?.ToString()} ,
            {"false", Application.Current.Resources["SetStylContinuousBillNo"]?.ToString()}
        };

        /// <summary>
        /// 销售过帐流水号规则
        /// </summary>
        public Dictionary<string, string> SaleBillNoCaseList
        {
            get { return _saleBillNoCaseList; }
            set { _saleBillNoCaseList = value; }
        }
        /// <summary>
        /// The "0" entry is the start-and-end range mode. CheckIsExistAddress checks
        /// MasterSelectTable for that same "0" value before it requires FilterTableStart and
        /// FilterTableEnd.
        /// </summary>
        Dictionary<string, string> _tableFilterList = new Dictionary<string, string>()
        {
            {"0", Application.Current.Resources["SetStylFilterTableStartAndEnd"]?.ToString()} ,
            {"1", Application.Current.Resources["SetStylFilterSpecifyTable"]?.ToString()}
        };

        /// <summary>
        /// 筛选桌位类型
        /// </summary>
        public Dictionary<string, string> FilterTableTypeList
        {
            get { return _tableFilterList; }
            set { _tableFilterList = value; }
        }

        Dictionary<string, string> _vipPrivateProtectList = new Dictionary<string, string>()
        {
            {"0", Application.Current.Resources["SetStylVipPrivateProtect"]?.ToString()} ,
            {"1", Application.Current.Resources["SetStylVipPoPrivateProtect"]?.ToString()}
        };

        /// <summary>
        /// 会员隐私信息
        /// </summary>
        public Dictionary<string, string> VipPrivateProtectList
        {
            get { return _vipPrivateProtectList; }
            set { _vipPrivateProtectList = value; }
        }

        Dictionary<string, string> _timeTypeList = new Dictionary<string, string>()
        {
            {"0", Application.Current.Resources["SetStyleTimeType1"]?.ToString()} ,
            {"1",Application.Current.Resources["SetStyleTimeType2"]?.ToString()}
        };

        /// <summary>
        /// 时间显示方式
        /// </summary>
        public Dictionary<string, string> TimeTypeList
        {
            get { return _timeTypeList; }
            set { _timeTypeList = value; }
        }

        /// <summary>
        /// The keys here start at "1", unlike the neighbouring lists that start at "0".
        /// </summary>
        Dictionary<string, string> _selectProPracticeList = new Dictionary<string, string>()
        {
            {"1", Application.Current.Resources["SetStyleBoxFlag1"]?.ToString()} ,
            {"2",Application.Current.Resources["SetStyleBoxFlag2"]?.ToString()},
            {"3",Application.Current.Resources["SetStyleBoxFlag3"]?.ToString()}
        };

        /// <summary>
        /// 是否弹出菜品做法选择框
        /// </summary>
        public Dictionary<string, string> SelectProPracticeList
        {
            get { return _selectProPracticeList; }
            set { _selectProPracticeList = value; }
        }

        Dictionary<string, string> _smallChangeTypeList = new Dictionary<string, string>()
        {
            {"0", Application.Current.Resources["SetStyleSmallChangeType1"]?.ToString()} ,
            {"1", Application.Current.Resources["SetStyleSmallChangeType2"]?.ToString()}
        };

        /// <summary>
        /// 零钱上交指标
        /// </summary>
        public Dictionary<string, string> SmallChangeTypeList
        {
            get { return _smallChangeTypeList; }
            set { _smallChangeTypeList = value; }
        }

        Dictionary<string, string> _allDiscountFlagTypeList = new Dictionary<string, string>()
        {
            {"0", Application.Current.Resources["SetStyleDiscountFlagType1"]?.ToString()} ,
            {"1", Application.Current.Resources["SetStyleDiscountFlagType2"]?.ToString()}
        };

        /// <summary>
        /// 整单折扣
        /// </summary>
        public Dictionary<string, string> AllDiscountFlagTypeList
        {
            get { return _allDiscountFlagTypeList; }
            set { _allDiscountFlagTypeList = value; }
        }

        /// <summary>
        /// SetProductTypeDiscount fills this with the product types ticked in the discount dialog.
        /// The list stays null until that dialog is confirmed, and the background push in
        /// SaveParamInfo is skipped while it is null or empty.
        /// </summary>
        public List<t_bi_typeDto> TypeList
        {
            get { return _tyepList; }
            set
            {
                _tyepList = value; RaisePropertyChanged("TypeList");
            }
        }
        List<t_bi_typeDto> _tyepList;

        /// <summary>
        /// This setter raises no change notification. MealInit assigns the list, and SaveMealInfo
        /// reads it to write the proType file.
        /// </summary>
        public List<t_bi_typeDto> ProductTypeList
        {
            get { return _productTyepList; }
            set
            {
                _productTyepList = value;
            }
        }
        List<t_bi_typeDto> _productTyepList;

        Dictionary<string, string> _productShowTypeList = new Dictionary<string, string>()
        {
            {"0", Application.Current.Resources["SetStyleProdictTypeName"]?.ToString()},
            {"1", Application.Current.Resources["SetStyleProdictTypePicture"]?.ToString()}
        };

        /// <summary>
        /// 菜品展示方式
        /// </summary>
        public Dictionary<string, string> ProductShowTypeList
        {
            get { return _productShowTypeList; }
            set { _productShowTypeList = value; }
        }

        Dictionary<string, string> _ticketLanguageList = new Dictionary<string, string>()
        {
            {"cn", Application.Current.Resources["SetStylTicketLanguageCN"]?.ToString()},
            {"en", Application.Current.Resources["SetStylTicketLanguageEN"]?.ToString()},
            {"cntc", Application.Current.Resources["SetStylProTitleTicketLanguageCNTC"]?.ToString()}
        };

        /// <summary>
        /// 菜品小票语言
        /// </summary>
        public Dictionary<string, string> TicketLanguageList
        {
            get { return _ticketLanguageList; }
            set { _ticketLanguageList = value; }
        }

        /// <summary>
        /// GetParamInfo refills this from the installed printers. The list always starts with an
        /// empty entry that stands for no printer.
        /// </summary>
        Dictionary<string, string> _printerDriverList = new Dictionary<string, string>();

        /// <summary>
        /// 打印方式
        /// </summary>
        public Dictionary<string, string> PrinterDriverList
        {
            get { return _printerDriverList; }
            set
            {
                _printerDriverList = value;
                RaisePropertyChanged("PrinterDriverList");
            }
        }

        /// <summary>
        /// This list stays null until tab 6 is opened. MealInit, CheckIsExistAddress and
        /// SaveParamInfo all treat null as meaning the meal tables were never loaded, and they skip
        /// their meal work in that case.
        /// </summary>
        public ObservableCollection<t_mealbase_infoDto> MealBaseInfoList
        {
            get { return _mealBaseInfoList; }
            set
            {
                _mealBaseInfoList = value;
                RaisePropertyChanged("MealBaseInfoList");
            }
        }
        ObservableCollection<t_mealbase_infoDto> _mealBaseInfoList;

        public t_mealbase_infoDto SelectedMealBaseInfoItem
        {
            get { return _selectmealbaseinfoItem; }
            set
            {
                _selectmealbaseinfoItem = value; RaisePropertyChanged("SelectedMealBaseInfoItem");
            }
        }
        t_mealbase_infoDto _selectmealbaseinfoItem;


        public ObservableCollection<t_mealorder_infoDto> MealOrderInfoList
        {
            get { return _mealOrderInfoList; }
            set
            {
                _mealOrderInfoList = value;
                RaisePropertyChanged("MealOrderInfoList");
            }
        }
        ObservableCollection<t_mealorder_infoDto> _mealOrderInfoList;

        public t_mealorder_infoDto SelectedMealOrderInfoItem
        {
            get { return _selectmealorderinfoItem; }
            set
            {
                _selectmealorderinfoItem = value; RaisePropertyChanged("SelectedMealOrderInfoItem");
            }
        }
        t_mealorder_infoDto _selectmealorderinfoItem;

        public ObservableCollection<t_recommended_productDto> RecommendedProductInfoList
        {
            get { return _recommendedProductList; }
            set
            {
                _recommendedProductList = value;
                RaisePropertyChanged("RecommendedProductInfoList");
            }
        }
        ObservableCollection<t_recommended_productDto> _recommendedProductList;

        public t_recommended_productDto SelectedRecommendedProductInfoItem
        {
            get { return _selectRecommendedProductBind; }
            set
            {
                _selectRecommendedProductBind = value; RaisePropertyChanged("SelectedRecommendedProductInfoItem");
            }
        }
        t_recommended_productDto _selectRecommendedProductBind;

        public ObservableCollection<t_cook_infoDto> CustomerRequestList
        {
            get { return _customerRequestList; }
            set
            {
                _customerRequestList = value;
                RaisePropertyChanged("CustomerRequestList");
            }
        }
        ObservableCollection<t_cook_infoDto> _customerRequestList;

        public ObservableCollection<t_short_messageDto> ShortMessageList
        {
            get { return _shortmessageList; }
            set
            {
                _shortmessageList = value;
                RaisePropertyChanged("ShortMessageList");
            }
        }
        ObservableCollection<t_short_messageDto> _shortmessageList;

        public t_short_messageDto SelectedShortMessageItem
        {
            get { return _selectShortMessageBind; }
            set
            {
                _selectShortMessageBind = value; RaisePropertyChanged("SelectedShortMessageItem");
            }
        }
        t_short_messageDto _selectShortMessageBind;

        /// <summary>
        /// This index chooses which meal table AddMealInfo and DeleteMealInfo act on: 0 is meal
        /// base, 1 is meal order, 2 is recommended products and 4 is short messages. Index 3
        /// changes nothing.
        /// </summary>
        public int MealOrderIndex
        {
            get { return _mealOrderIndex; }
            set
            {
                _mealOrderIndex = value; RaisePropertyChanged("MealOrderIndex");
            }
        }
        int _mealOrderIndex;

        public ObservableCollection<t_bi_reason_typeDto> ReasonTypeList
        {
            get { return _reasonTypeList; }
            set { _reasonTypeList = value; RaisePropertyChanged("ReasonTypeList"); }
        }
        ObservableCollection<t_bi_reason_typeDto> _reasonTypeList;

        public t_bi_reason_typeDto SelectReasonType
        {
            get { return _selectReasonType; }
            set
            {
                _selectReasonType = value; RaisePropertyChanged("SelectReasonType");
            }
        }
        t_bi_reason_typeDto _selectReasonType;

        /// <summary>
        /// Each of these command properties builds a new RelayCommand every time it is read, so the
        /// commands keep no state between uses.
        /// </summary>
        public ICommand SelectReasonTypeCommand { get { return new RelayCommand<t_bi_reason_typeDto>(SelectReasonTypeCommandEvent); } }

        public ObservableCollection<t_bi_reason_infoDto> ReasonInfoList
        {
            get { return _reasonInfoList; }
            set { _reasonInfoList = value; RaisePropertyChanged("ReasonInfoList"); }
        }
        ObservableCollection<t_bi_reason_infoDto> _reasonInfoList;

        /// <summary>
        /// 新增理由
        /// </summary>
        public ICommand AddReasonCommand { get { return new RelayCommand(AddReasonCommandEvent); } }

        public ICommand UpdateReasonCommand { get { return new RelayCommand<t_bi_reason_infoDto>(UpdateReasonCommandEvent); } }

        public ICommand DeleteReasonCommand { get { return new RelayCommand<t_bi_reason_infoDto>(DeleteReasonCommandEvent); } }

        #region 钱箱
        //钱箱端口
        public ObservableCollection<string> DrawerPorts
        {
            get { return _drawerPorts; }
            set { _drawerPorts = value; RaisePropertyChanged("DrawerPorts"); }
        }
        /// <summary>
        /// These device option lists are read once from DeviceService when the view model is built.
        /// Devices attached later do not appear until the screen is opened again.
        /// </summary>
        private ObservableCollection<string> _drawerPorts = DeviceService.GetDrawerPorts();

        //钱箱端
        public ObservableCollection<string> OpenCashierBoxCmds
        {
            get { return _openCashierBoxCmds; }
            set { _openCashierBoxCmds = value; RaisePropertyChanged("OpenCashierBoxCmds"); }
        }
        private ObservableCollection<string> _openCashierBoxCmds = DeviceService.GetOpenCashierBoxCmds();

        //显示类型
        public ObservableCollection<string> DisplayTypes
        {
            get { return _displayTypes; }
            set { _displayTypes = value; RaisePropertyChanged("DisplayTypes"); }
        }
        private ObservableCollection<string> _displayTypes = DeviceService.GetDisplayTypes();

        //显示金额类型
        public ObservableCollection<string> DisplayShowAmtTypes
        {
            get { return _displayShowAmtTypes; }
            set { _displayShowAmtTypes = value; RaisePropertyChanged("DisplayShowAmtTypes"); }
        }
        private ObservableCollection<string> _displayShowAmtTypes = DeviceService.GetDisplayShowAmtTypes();

        //显示屏波特率
        public ObservableCollection<string> DisplayBaudRates
        {
            get { return _displayBaudRates; }
            set { _displayBaudRates = value; RaisePropertyChanged("DisplayBaudRates"); }
        }
        private ObservableCollection<string> _displayBaudRates = DeviceService.GetDisplayBaudRates();

        //卡机端口
        public ObservableCollection<string> CardReaderPorts
        {
            get { return _cardReaderPorts; }
            set { _cardReaderPorts = value; RaisePropertyChanged("CardReaderPorts"); }
        }
        private ObservableCollection<string> _cardReaderPorts = DeviceService.GetCardReaderPorts();

        //卡机波特率
        public ObservableCollection<string> BaudRate
        {
            get { return _baudRate; }
            set { _baudRate = value; RaisePropertyChanged("BaudRate"); }
        }
        private ObservableCollection<string> _baudRate = DeviceService.GetBaudRate();


        //端口
        public ObservableCollection<string> DisplayPorts
        {
            get { return _displayPorts; }
            set { _displayPorts = value; RaisePropertyChanged("DisplayPorts"); }
        }
        private ObservableCollection<string> _displayPorts = DeviceService.GetDisplayPorts();

        public t_bi_displaycashboxDto Displaycashbox
        {
            get { return _displaycashbox; }
            set { _displaycashbox = value; RaisePropertyChanged("Displaycashbox"); }
        }
        /// <summary>
        /// This stays null until GetDispalayCashBox runs inside GetParamInfo. SaveParamInfo writes
        /// it back and publishes it to CommBusiness.displayCashboxParam.
        /// </summary>
        private t_bi_displaycashboxDto _displaycashbox;


        //电子秤端口
        public ObservableCollection<string> DigitalScalePorts
        {
            get { return _digitalScalePorts; }
            set { _digitalScalePorts = value; RaisePropertyChanged("DigitalScalePorts"); }
        }
        private ObservableCollection<string> _digitalScalePorts = DeviceService.GetDigitalScalePorts();

        //电子秤类型
        public ObservableCollection<string> DigitalScaleTypes
        {
            get { return _digitalScaleTypes; }
            set { _digitalScaleTypes = value; RaisePropertyChanged("DigitalScaleTypes"); }
        }
        private ObservableCollection<string> _digitalScaleTypes = DeviceService.GetDigitalScaleTypes();

        //电子秤波特率
        public ObservableCollection<string> DigitalScaleBaudRates
        {
            get { return _digitalScaleBaudRates; }
            set { _digitalScaleBaudRates = value; RaisePropertyChanged("DigitalScaleBaudRates"); }
        }
        private ObservableCollection<string> _digitalScaleBaudRates = DeviceService.GetDigitalScaleBaudRates();

        //电子秤单位
        public ObservableCollection<string> DigitalScaleUnits
        {
            get { return _digitalScaleUnits; }
            set { _digitalScaleUnits = value; RaisePropertyChanged("DigitalScaleUnits"); }
        }
        private ObservableCollection<string> _digitalScaleUnits = DeviceService.GetDigitalScaleUnits();

        //电子秤模式
        public ObservableCollection<string> DigitalScaleModes
        {
            get { return _digitalScaleModes; }
            set { _digitalScaleModes = value; RaisePropertyChanged("DigitalScaleModes"); }
        }
        private ObservableCollection<string> _digitalScaleModes = DeviceService.GetDigitalScaleModes();

        /// <summary>
        /// GetParamInfo fills this object from the SYS_DigitalScaleParam key. SaveParamInfo saves
        /// it under the same key.
        /// </summary>
        public DigitalScaleParamDto DigitalScaleParam
        {
            get { return _digitalScaleParam; }
            set
            {
                _digitalScaleParam = value;
                RaisePropertyChanged(() => DigitalScaleParam);
            }
        }
        private DigitalScaleParamDto _digitalScaleParam = new DigitalScaleParamDto();

        /// <summary>
        /// 桌台快捷键
        /// </summary>
        public t_bi_tableshortcutkeyDto TableShortcutkey
        {
            get { return _tableShortcutkey; }
            set
            {
                _tableShortcutkey = value;
                RaisePropertyChanged("TableShortcutkey");
            }
        }
        /// <summary>
        /// The three shortcut-key objects are loaded and saved through the shortcut-key routines,
        /// not through the parameter rows. CheckIsExist compares every property of these objects
        /// when it looks for a key that is already taken.
        /// </summary>
        private t_bi_tableshortcutkeyDto _tableShortcutkey = new t_bi_tableshortcutkeyDto();

        /// <summary>
        /// 人工点餐快捷键
        /// </summary>
        public t_bi_posshortcutkeyDto PosShortcutkey
        {
            get { return _posShortcutkey; }
            set
            {
                _posShortcutkey = value;
                RaisePropertyChanged("PosShortcutkey");
            }
        }
        private t_bi_posshortcutkeyDto _posShortcutkey = new t_bi_posshortcutkeyDto();

        /// <summary>
        /// 点菜POS快捷键
        /// </summary>
        public t_bi_orderdisheskeyDto Orderdisheskey
        {
            get { return _orderdisheskey; }
            // This property uses MVVM Light's Set, which raises change notification only when the
            // new value differs from the old one. The other properties here raise it on every
            // assignment.
            set { Set(ref _orderdisheskey, value); }
        }
        private t_bi_orderdisheskeyDto _orderdisheskey = new t_bi_orderdisheskeyDto();

        public t_bi_shortcutkeyDto PayShortcutKeySelectedItem
        {
            get { return _payShortcutKeySelectedItem; }
            set
            {
                _payShortcutKeySelectedItem = value;
                RaisePropertyChanged(() => PayShortcutKeySelectedItem);
            }
        }

        t_bi_shortcutkeyDto _payShortcutKeySelectedItem;

        /// <summary>
        /// 修饰符按键
        /// </summary>
        private static Dictionary<string, string> _modifiersKeyList = new Dictionary<string, string>()
        {
            {"", ""},
            {"Alt", Application.Current.Resources["SetAlt"]?.ToString()               },
            {"Shift", Application.Current.Resources["SetShift"]?.ToString() },
            {"Ctrl", Application.Current.Resources["SetCtrl"]?.ToString()          }

        };
        /// <summary>
        /// This list is static, so it is built once, when the class is first used. The labels keep
        /// the resource text from that moment. The empty key stands for no modifier.
        /// </summary>
        public Dictionary<string, string> ModifiersKeyList
        {
            get { return _modifiersKeyList; }
        }


        //是否语音播报
        private static Dictionary<int, string> _payShortcutVoiceFlagList = new Dictionary<int, string>()
        {
            { 0, Application.Current.Resources["SetNo"]?.ToString()},
            { 1, Application.Current.Resources["SetYes"]?.ToString()}
        };
        /// <summary>
        /// The key 0 is labelled from the SetNo resource and the key 1 from the SetYes resource.
        /// Like the modifier list, it is built once for the class.
        /// </summary>
        public Dictionary<int, string> PayShortcutVoiceFlagList
        {
            get { return _payShortcutVoiceFlagList; }
        }

        //支付快捷键
        public ObservableCollection<t_bi_shortcutkeyDto> PayShortcutKeyList
        {
            get { return _payShortcutKeyList; }
            set { _payShortcutKeyList = value; RaisePropertyChanged("PayShortcutKeyList"); }
        }
        /// <summary>
        /// This list holds the payment shortcut keys. GetPayShortcutKeyListBySave loads it, and
        /// SaveParamInfo writes it back only when ChangedPayShorCutKeyListBySaveBtn is set.
        /// </summary>
        ObservableCollection<t_bi_shortcutkeyDto> _payShortcutKeyList;


        public ICommand OpenCashBoxComamnd { get { return new RelayCommand(OpenCashBoxComamndEvent); } }


        public ICommand DisplayCommand { get { return new RelayCommand(DisplayCommandEvent); } }

        #endregion

        #region 二屏资源列表
        /// <summary>
        /// 二屏资源
        /// </summary>
        public t_bi_secondaryscreen_parameterDto SecondaryScreenParameter
        {
            get { return _secondaryScreenParameter; }
            set { _secondaryScreenParameter = value; RaisePropertyChanged(() => SecondaryScreenParameter); }
        }

        /// <summary>
        /// This stays null until tab 4 is opened. SaveParamInfo skips the second-screen update
        /// while it is null.
        /// </summary>
        t_bi_secondaryscreen_parameterDto _secondaryScreenParameter;

        /// <summary>
        /// 二屏宽度
        /// </summary>
        public double SecondaryScreenWidth
        {
            get { return _secondaryScreenWidth; }
            set { _secondaryScreenWidth = value; RaisePropertyChanged(() => SecondaryScreenWidth); }
        }

        /// <summary>
        /// The constructor sets this once, to the primary screen width minus 80, 5 and 452. For
        /// example, a 1920-pixel-wide screen gives 1383.
        /// </summary>
        double _secondaryScreenWidth;

        public ObservableCollection<string> CarouselMapImgList
        {
            get { return _carouselMapImgList; }
            set { _carouselMapImgList = value; RaisePropertyChanged(() => CarouselMapImgList); }
        }
        /// <summary>
        /// The entries are bare file names inside the CarouselImg folder under the application base
        /// directory, not full paths. SaveParamInfo joins them with commas into the imgs field.
        /// </summary>
        ObservableCollection<string> _carouselMapImgList = new ObservableCollection<string>();

        /// <summary>
        /// CarouselTimer_Tick advances this on every tick. It stays null until the first tick after
        /// the carousel parameters are loaded.
        /// </summary>
        public string CurrentImg
        {
            get { return _currentImg; }
            set
            {
                _currentImg = value;
                RaisePropertyChanged(() => CurrentImg);
            }
        }

        string _currentImg;

        public Visibility LBTVisibility
        {
            get { return _lbtVisibility; }
            set
            {
                _lbtVisibility = value;
                RaisePropertyChanged(() => LBTVisibility);
            }
        }
        /// <summary>
        /// LBTVisibility and CPImgVisibility are always set as a pair, one Visible and the other
        /// Collapsed. InitSecondaryScreenParameter chooses the pair from prderdisplay, and
        /// SelectLBType chooses it from the command parameter.
        /// </summary>
        private Visibility _lbtVisibility = Visibility.Visible;

        public Visibility CPImgVisibility
        {
            get { return _cpImgVisibility; }
            set
            {
                _cpImgVisibility = value;
                RaisePropertyChanged(() => CPImgVisibility);
            }
        }
        private Visibility _cpImgVisibility;

        /// <summary>
        /// 轮播图索引
        /// </summary>
        private int _carouselIndex;

        /// <summary>
        /// 轮播定时器
        /// </summary>
        private DispatcherTimer _carouselTimer;

        public ICommand UploadImgCommand { get { return new RelayCommand(UploadImg); } }

        public ICommand DeleteImgCommand { get { return new RelayCommand<string>(DeleteImg); } }

        public ICommand SelectLBTypeCommand { get { return new RelayCommand<string>(SelectLBType); } }

        /// <summary>
        /// This command rebuilds the carousel timer so that a new interval takes effect without
        /// reloading the tab.
        /// </summary>
        public ICommand TextChangeCommand { get { return new RelayCommand(TextChange); } }

        #endregion

        #region AI
        //ai按钮状态
        public bool AICDKeyIsEnabled
        {
            get { return _aicdKeyIsEnabled; }
            set
            {
                _aicdKeyIsEnabled = value;
                RaisePropertyChanged("AICDKeyIsEnabled");
            }
        }
        /// <summary>
        /// True means the CD key can be edited. GetAICDKey sets it to false when the SDK already
        /// holds a key, and AIResetCdKey sets it back to true.
        /// </summary>
        private bool _aicdKeyIsEnabled = true;

        //平台
        public Dictionary<int, string> AIPlatformList
        {
            get { return _aiPlatformList; }
            set
            {
                _aiPlatformList = value;
            }
        }

        /// <summary>
        /// Entry 0 is a placeholder for "select". AIActive refuses to run while Platform is 0.
        /// </summary>
        private Dictionary<int, string> _aiPlatformList = new Dictionary<int, string>() { { 0, Application.Current.Resources["SetDataSourceTypeSelect"]?.ToString() }, { 1, Application.Current.Resources["SetPSON"]?.ToString() } };
        #endregion

        //快捷按钮设置

        public ObservableCollection<t_bi_button_sortDto> TablePageButtonList
        {
            get { return _tablePageButtonList; }
            set
            {
                _tablePageButtonList = value;
                RaisePropertyChanged("TablePageButtonList");
            }
        }
        /// <summary>
        /// The six quick-button lists split CommBusiness.ButtonSortList by buttontype and type.
        /// buttontype 0 goes to the TablePage lists, 1 to the Dinner lists and 2 to the Snack
        /// lists. Items with type 0 go in the plain list and items with type 1 go in the GD list.
        /// </summary>
        ObservableCollection<t_bi_button_sortDto> _tablePageButtonList;

        public ObservableCollection<t_bi_button_sortDto> TablePageGDButtonList
        {
            get { return _tablePageGDButtonList; }
            set
            {
                _tablePageGDButtonList = value;
                RaisePropertyChanged("TablePageGDButtonList");
            }
        }
        ObservableCollection<t_bi_button_sortDto> _tablePageGDButtonList;

        /// <summary>
        /// A selection in a plain list enables the GD add button and disables the CX button.
        /// Setting the selection to null leaves both flags as they were.
        /// </summary>
        public t_bi_button_sortDto SelectTablePageButton
        {
            get { return _selectTablePageButton; }
            set
            {
                _selectTablePageButton = value;
                if (value != null)
                {
                    TablePageGDButtonIsEnabled = true;
                    TablePageCXButtonIsEnabled = false;
                }

                RaisePropertyChanged("SelectTablePageButton");
            }
        }
        t_bi_button_sortDto _selectTablePageButton;
        /// <summary>
        /// A selection in a GD list does the reverse: it disables the GD add button and enables CX.
        /// </summary>
        public t_bi_button_sortDto SelectTablePageGDButton
        {
            get { return _selectTablePageGDButton; }
            set
            {
                _selectTablePageGDButton = value;
                if (value != null)
                {
                    TablePageGDButtonIsEnabled = false;
                    TablePageCXButtonIsEnabled = true;
                }

                RaisePropertyChanged("SelectTablePageGDButton");
            }
        }
        t_bi_button_sortDto _selectTablePageGDButton;

        /// <summary>
        /// 点菜页快捷按钮增加按钮状态
        /// </summary>
        public bool TablePageGDButtonIsEnabled
        {
            get { return _TablePageGDButtonIsEnabled; }
            set
            {
                _TablePageGDButtonIsEnabled = value;
                RaisePropertyChanged("TablePageGDButtonIsEnabled");
            }
        }
        private bool _TablePageGDButtonIsEnabled = false;

        /// <summary>
        /// 点菜页快捷按钮减按钮状态
        /// </summary>
        public bool TablePageCXButtonIsEnabled
        {
            get { return _TablePageCXButtonIsEnabled; }
            set
            {
                _TablePageCXButtonIsEnabled = value;
                RaisePropertyChanged("TablePageCXButtonIsEnabled");
            }
        }
        private bool _TablePageCXButtonIsEnabled;

        public ObservableCollection<t_bi_button_sortDto> DinnerButtonList
        {
            get { return _dinnerButtonList; }
            set
            {
                _dinnerButtonList = value;
                RaisePropertyChanged("DinnerButtonList");
            }
        }
        ObservableCollection<t_bi_button_sortDto> _dinnerButtonList;

        public ObservableCollection<t_bi_button_sortDto> DinnerGDButtonList
        {
            get { return _dinnerGDButtonList; }
            set
            {
                _dinnerGDButtonList = value;
                RaisePropertyChanged("DinnerGDButtonList");
            }
        }
        ObservableCollection<t_bi_button_sortDto> _dinnerGDButtonList;

        /// <summary>
        /// The dinner selections follow the same rule as the table-page pair: a plain-list pick
        /// enables GD, and a GD-list pick enables CX.
        /// </summary>
        public t_bi_button_sortDto SelectDinnerButton
        {
            get { return _selectDinnerButton; }
            set
            {
                _selectDinnerButton = value;
                if (value != null)
                {
                    DinnerGDButtonIsEnabled = true;
                    DinnerCXButtonIsEnabled = false;
                }

                RaisePropertyChanged("SelectDinnerButton");
            }
        }
        t_bi_button_sortDto _selectDinnerButton;
        public t_bi_button_sortDto SelectDinnerGDButton
        {
            get { return _selectDinnerGDButton; }
            set
            {
                _selectDinnerGDButton = value;
                if (value != null)
                {
                    DinnerGDButtonIsEnabled = false;
                    DinnerCXButtonIsEnabled = true;
                }

                RaisePropertyChanged("SelectDinnerGDButton");
            }
        }
        t_bi_button_sortDto _selectDinnerGDButton;

        /// <summary>
        /// 正餐增加按钮状态
        /// </summary>
        public bool DinnerGDButtonIsEnabled
        {
            get { return _dinnerGDButtonIsEnabled; }
            set
            {
                _dinnerGDButtonIsEnabled = value;
                RaisePropertyChanged("DinnerGDButtonIsEnabled");
            }
        }
        private bool _dinnerGDButtonIsEnabled = false;

        /// <summary>
        /// 正餐减按钮状态
        /// </summary>
        public bool DinnerCXButtonIsEnabled
        {
            get { return _DinnerCXButtonIsEnabled; }
            set
            {
                _DinnerCXButtonIsEnabled = value;
                RaisePropertyChanged("DinnerCXButtonIsEnabled");
            }
        }
        private bool _DinnerCXButtonIsEnabled;

        public ObservableCollection<t_bi_button_sortDto> SnackButtonList
        {
            get { return _snackButtonList; }
            set
            {
                _snackButtonList = value;
                RaisePropertyChanged("SnackButtonList");
            }
        }
        ObservableCollection<t_bi_button_sortDto> _snackButtonList;

        public ObservableCollection<t_bi_button_sortDto> SnackGDButtonList
        {
            get { return _snackGDButtonList; }
            set
            {
                _snackGDButtonList = value;
                RaisePropertyChanged("SnackGDButtonList");
            }
        }
        ObservableCollection<t_bi_button_sortDto> _snackGDButtonList;

        /// <summary>
        /// The snack selections follow the same paired enable rule as the other two button groups.
        /// </summary>
        public t_bi_button_sortDto SelectSnackButton
        {
            get { return _selectSnackButton; }
            set
            {
                _selectSnackButton = value;
                if (value != null)
                {
                    SnackGDButtonIsEnabled = true;
                    SnackCXButtonIsEnabled = false;
                }

                RaisePropertyChanged("SelectSnackButton");
            }
        }
        t_bi_button_sortDto _selectSnackButton;
        public t_bi_button_sortDto SelectSnackGDButton
        {
            get { return _selectSnackGDButton; }
            set
            {
                _selectSnackGDButton = value;
                if (value != null)
                {
                    SnackGDButtonIsEnabled = false;
                    SnackCXButtonIsEnabled = true;
                }

                RaisePropertyChanged("SelectSnackGDButton");
            }
        }
        t_bi_button_sortDto _selectSnackGDButton;

        /// <summary>
        /// 小吃增加按钮状态
        /// </summary>
        public bool SnackGDButtonIsEnabled
        {
            get { return _snackGDButtonIsEnabled; }
            set
            {
                _snackGDButtonIsEnabled = value;
                RaisePropertyChanged("SnackGDButtonIsEnabled");
            }
        }
        private bool _snackGDButtonIsEnabled = false;

        /// <summary>
        /// 小吃减按钮状态
        /// </summary>
        public bool SnackCXButtonIsEnabled
        {
            get { return _SnackCXButtonIsEnabled; }
            set
            {
                _SnackCXButtonIsEnabled = value;
                RaisePropertyChanged("SnackCXButtonIsEnabled");
            }
        }
        private bool _SnackCXButtonIsEnabled;

        #region 自定义功能条
        /// <summary>
        /// TopTabSelectedIndex collapses this on every tab change and shows it again only for tab
        /// 3.
        /// </summary>
        public Visibility KJGNMRXSVisibility
        {
            get { return _kJGNMRXSVisibility; }
            set
            {
                _kJGNMRXSVisibility = value;
                RaisePropertyChanged("KJGNMRXSVisibility");
            }
        }
        Visibility _kJGNMRXSVisibility = Visibility.Collapsed;

        /// <summary>
        /// This command runs the whole save. Every parameter group, the meal tables, the carousel
        /// settings and the quick-button layout are written together in one operation.
        /// </summary>
        public ICommand SaveParamCommand { get { return new RelayCommand(SaveParamInfo); } }

        public ICommand SetProductTypeDiscountComamnd { get { return new RelayCommand(SetProductTypeDiscount); } }

        public ICommand GoBackCommand { get { return new RelayCommand(GoBackCommandEvent); } }

        public ICommand DeleteMealInfoCommand { get { return new RelayCommand(DeleteMealInfo); } }
        public ICommand AddMealInfoCommand { get { return new RelayCommand(AddMealInfo); } }

        /// <summary>
        /// 菜品展示方式Change
        /// </summary>
        public ICommand ProductShowTypeSelectionChangedCommand { get { return new RelayCommand(ProductShowTypeSelectionChanged); } }

        #region 智能POS参数
        public ICommand AIActiveCommand { get { return new RelayCommand(AIActive); } }

        public ICommand AIResetCdKeyCommand { get { return new RelayCommand(AIResetCdKey); } }

        public ICommand AIUpLoadStudyDataCommand { get { return new RelayCommand(AIUpLoadStudyData); } }
        #endregion

        #region 快捷键设置
        /// <summary>
        /// 选择菜品顺序数据
        /// </summary>
        public ICommand ADDGDButtonCommand { get { return new RelayCommand<string>(ADDGDButton); } }

        public ICommand ADDCXButtonCommand { get { return new RelayCommand<string>(ADDCXButton); } }

        public ICommand RestoreDefaultCommand { get { return new RelayCommand(RestoreDefaultButton); } }

        /// <summary>
        /// The command passes the clicked item, and ButtonSelectionChanged routes it to the
        /// matching selection property.
        /// </summary>
        public ICommand SelectedButtonCommand { get { return new RelayCommand<t_bi_button_sortDto>(ButtonSelectionChanged); } }

        public ICommand ShowTipsCommand { get { return new RelayCommand<object>(ShowTips); } }

        #endregion

        #endregion





        /// <summary>
        /// 获取打印机列表
        /// </summary>
        /// <returns></returns>
        public Dictionary<String, String> GetPrnNameList()
        {
            // The empty first entry lets a printer setting be cleared. InstalledPrinters yields
            // printer names as strings, and each name is both the key and the label.
            Dictionary<String, String> returnStr = new Dictionary<String, String>();
            try
            {
                returnStr.Add("", "");

                // Adding a repeated name throws. The catch below then logs the error and returns
                // the entries gathered up to that point.
                foreach (String sPrinterName in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
                {
                    returnStr.Add(sPrinterName, sPrinterName);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取打印机信息时系统错误：" + ex.Message);
            }

            return returnStr;
        }

        /// <summary>
        /// leftindex, when given, is the shortcut-key sub-tab to open. GetParamInfo parses it after
        /// loading and jumps to top tab 3.
        /// </summary>
        public SettingViewModel(string leftindex = "")
        {
            // Setting these through the properties runs their setters. Selecting top tab 0
            // collapses KJGNMRXSVisibility and loads nothing else.
            LeftTabSelectedIndex = 0;

            TopTabSelectedIndex = 0;

            // This value must be stored before GetParamInfo runs. It does run later, because the
            // load below is queued on the dispatcher.
            leftindexstr = leftindex;

            // When miniverflag is anything other than 2, the shortcut-key tab opens on sub-tab 1.
            if (CommBusiness.systemParam.StoreInfo.miniverflag != 2)
            {
                ShortcutKeyTabSelectedIndex = 1;
            }

            // The pool thread only marshals GetParamInfo back onto the UI thread at Background
            // priority. As a result, the load runs after the constructor returns and after
            // higher-priority layout and rendering work. The pool thread stays blocked in Invoke
            // until the load finishes.
            _ = Task.Factory.StartNew(() =>
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
               {
                   GetParamInfo();
               }), System.Windows.Threading.DispatcherPriority.Background);
            });

            System.Drawing.Rectangle rectangle = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            // The width is taken from the primary screen's pixel bounds.
            SecondaryScreenWidth = rectangle.Width - 80 - 5 - 452;
        }

        /// <summary>
        /// The load order matters. All the parameter objects are filled first, then the AI backup
        /// is cloned, and only then does GetAICDKey overwrite CDKey, so the backup keeps the stored
        /// key. SetComboBoxItemSource must run before any save, because SaveParamInfo reads the six
        /// button lists it creates.
        /// </summary>
        private void GetParamInfo()
        {
            //系统
            _IParamBusiness.LoadParameter(SystemParam, $"{(int)SetFuncTypeEnum.SYSTEMPARAM}");
            //桌台
            _IParamBusiness.LoadParameter(TableParam, $"{(int)SetFuncTypeEnum.TABLEPARAM}");
            //电子秤
            _IParamBusiness.LoadParameter(DigitalScaleParam, ComBusinessLayer.BaseBusiness.Constants.SYS_DigitalScaleParam);
            //点菜
            _IParamBusiness.LoadParameter(OrderDishesParam, $"{(int)SetFuncTypeEnum.ORDERDISHESPARAM}");
            //收银
            _IParamBusiness.LoadParameter(CashRegisterParam, $"{(int)SetFuncTypeEnum.CASHREGISTERPARAM}");
            //桌台快捷键
            _IParamBusiness.LoadShortcutKeyParameter(TableShortcutkey, ComBusinessLayer.BaseBusiness.Constants.SYS_TableshortcutKeyPARAMETER);
            //人工点餐快捷键
            _IParamBusiness.LoadShortcutKeyParameter(PosShortcutkey, ComBusinessLayer.BaseBusiness.Constants.SYS_PoshortcutKeyPARAMETER);
            //点菜POS快捷键
            _IParamBusiness.LoadShortcutKeyParameter(Orderdisheskey, ComBusinessLayer.BaseBusiness.Constants.SYS_OrderDishesKeyPARAMETER);
            //智能POS参数
            _IParamBusiness.LoadParameter(AIPosParam, $"{(int)SetFuncTypeEnum.AIPOSPARAM}");
            //钱箱参数
            GetDispalayCashBox();

            // A blank print interval is stored as "0" so that the field never saves as empty.
            if (string.IsNullOrWhiteSpace(SystemParam.PrintCtrlIntervel))
            {
                SystemParam.PrintCtrlIntervel = "0";
            }

            PrinterDriverList = GetPrnNameList();

            //ai开启状态保存
            _aiPosParamBackup = AIPosParam.DeepClone();

            // When the AI SDK already holds a key, that key replaces the CD key shown on screen
            // and the field is locked.
            GetAICDKey();

            SetComboBoxItemSource();

            if (!string.IsNullOrWhiteSpace(leftindexstr))
            {
                TopTabSelectedIndex = 3;

                // int.Parse throws when leftindexstr is not a number, so callers must pass digits
                // such as "6".
                ShortcutKeyTabSelectedIndex = int.Parse(leftindexstr);
            }

            GetPayShortcutKeyListBySave();
        }

        /// <summary>
        /// 菜品管理参数配置加载
        /// </summary>
        private void MealInit()
        {
            // The null check makes this a one-time load for each view model. A failing fetch is
            // logged and leaves MealBaseInfoList null, so the load runs again on the next visit,
            // and a fetch that returns null gives an empty list. SetMealDefaultInfo then
            // gives every empty table one blank row, and ReflashRecno numbers the rows from 1.
            if (MealBaseInfoList == null)
            {
                try
                {
                    MealBaseInfoList = productBusiness.GetMealBaseInfo()?.ToObservableCollection();
                    MealOrderInfoList = productBusiness.GetMealOrderInfo()?.ToObservableCollection();
                    RecommendedProductInfoList = productBusiness.GetRecommendedProductInfo()?.ToObservableCollection();
                    ShortMessageList = productBusiness.GetShortMessage()?.ToObservableCollection();
                    // This is the only place that loads ProductTypeList, so the proType file is
                    // written only after tab 6 has been opened.
                    ProductTypeList = productBusiness.GetBindTypeList();
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("菜品配置加载出错：" + ex.Message);
                    MealBaseInfoList = null;
                    return;
                }
                MealBaseInfoList = MealBaseInfoList ?? new ObservableCollection<t_mealbase_infoDto>();
                MealOrderInfoList = MealOrderInfoList ?? new ObservableCollection<t_mealorder_infoDto>();
                RecommendedProductInfoList = RecommendedProductInfoList ?? new ObservableCollection<t_recommended_productDto>();
                ShortMessageList = ShortMessageList ?? new ObservableCollection<t_short_messageDto>();
                SetMealDefaultInfo();
                ReflashRecno();
            }
        }



        #region 保存参数
        /// <summary>
        /// 保存系统参数
        /// </summary>
        private void SaveParamInfo()
        {
            AllParamDto allParamDto = new AllParamDto();

            // All validation runs before anything is written. A failed check shows a message and
            // saves nothing at all.
            if (!CheckIsExistAddress())
            {
                return;
            }

            // Parameter rows and shortcut-key rows go to separate stores. The first list is built
            // by SetParameterInfo in this class, and the second by SetShortcutkeyParam in the
            // business layer.
            List<t_bi_parameter> systemparameterList = new List<t_bi_parameter>();
            List<t_bi_shortcutkey> systemshortcutkeyList = new List<t_bi_shortcutkey>();

            //系统
            System.Reflection.PropertyInfo[] systemParamInfo = SystemParam.GetType().GetProperties();
            //桌台
            System.Reflection.PropertyInfo[] tableParamInfo = TableParam.GetType().GetProperties();
            //电子秤
            System.Reflection.PropertyInfo[] digitalScaleParamInfo = DigitalScaleParam.GetType().GetProperties();
            //点菜
            System.Reflection.PropertyInfo[] orderDishesParamInfo = OrderDishesParam.GetType().GetProperties();
            //收银
            System.Reflection.PropertyInfo[] cashRegisterParamInfo = CashRegisterParam.GetType().GetProperties();
            //桌台快捷键
            System.Reflection.PropertyInfo[] tableshortcutkeyParamInfo = TableShortcutkey.GetType().GetProperties();
            //人工点餐快捷键
            System.Reflection.PropertyInfo[] poshortcutkeyParamInfo = PosShortcutkey.GetType().GetProperties();
            //点菜POS快捷键
            System.Reflection.PropertyInfo[] orderdisheskeyParamInfo = Orderdisheskey.GetType().GetProperties();
            //智能POS参数
            System.Reflection.PropertyInfo[] aiPosParamInfo = AIPosParam.GetType().GetProperties();

            //系统
            SetParameterInfo(systemparameterList, systemParamInfo, SystemParam, $"{(int)SetFuncTypeEnum.SYSTEMPARAM}");
            //桌台
            SetParameterInfo(systemparameterList, tableParamInfo, TableParam, $"{(int)SetFuncTypeEnum.TABLEPARAM}");
            //电子秤
            SetParameterInfo(systemparameterList, digitalScaleParamInfo, DigitalScaleParam, ComBusinessLayer.BaseBusiness.Constants.SYS_DigitalScaleParam);
            //点菜
            SetParameterInfo(systemparameterList, orderDishesParamInfo, OrderDishesParam, $"{(int)SetFuncTypeEnum.ORDERDISHESPARAM}");
            //收银
            SetParameterInfo(systemparameterList, cashRegisterParamInfo, CashRegisterParam, $"{(int)SetFuncTypeEnum.CASHREGISTERPARAM}");
            //桌台快捷键
            _IParamBusiness.SetShortcutkeyParam(systemshortcutkeyList, tableshortcutkeyParamInfo, TableShortcutkey, ComBusinessLayer.BaseBusiness.Constants.SYS_TableshortcutKeyPARAMETER);
            //人工点餐快捷键
            _IParamBusiness.SetShortcutkeyParam(systemshortcutkeyList, poshortcutkeyParamInfo, PosShortcutkey, ComBusinessLayer.BaseBusiness.Constants.SYS_PoshortcutKeyPARAMETER);
            //点菜POS快捷键
            _IParamBusiness.SetShortcutkeyParam(systemshortcutkeyList, orderdisheskeyParamInfo, Orderdisheskey, ComBusinessLayer.BaseBusiness.Constants.SYS_OrderDishesKeyPARAMETER);
            //智能POS参数
            SetParameterInfo(systemparameterList, aiPosParamInfo, AIPosParam, $"{(int)SetFuncTypeEnum.AIPOSPARAM}");

            // These local writes run synchronously on the UI thread before the cloud push starts.
            // As a result, the local store already holds the new values even if the push fails
            // later.
            _IParamBusiness.UpdateParameter(systemparameterList);
            _IParamBusiness.UpdateShortcutkeyParameter(systemshortcutkeyList);
            _IParamBusiness.UpdateDisplayCashBox(Displaycashbox);
            // The side-bar setting is stored on its own under SYS_SYSTEMSIDEBAR, in addition to
            // its row inside the system group.
            _IParamBusiness.SetParameterByCode(Constants.SYS_SYSTEMSIDEBAR, SystemParam.AdaptiveResolution);

            if (ChangedPayShorCutKeyListBySaveBtn == true)
            {
                // After the payment keys are written, the shared copy is re-read through
                // GetUsabledPayShortcutKeyList. It is not taken from the on-screen list.
                _IParamBusiness.UpdatePaywayShortCutKeyList(PayShortcutKeyList?.ToList());

                CommBusiness.PayShortcutKeyList = _IParamBusiness.GetUsabledPayShortcutKeyList();
            }

            allParamDto.systemParam = SystemParam;
            allParamDto.orderDishesParam = OrderDishesParam;
            allParamDto.tableParam = TableParam;
            allParamDto.cashRegisterParam = CashRegisterParam;
            allParamDto.aiPosParam = AIPosParam;
            // The chained assignment also updates CommBusiness.ScanSaveTableFlag, so the scan flag
            // takes effect at once, ahead of the other shared fields.
            allParamDto.scanParamDto = new Models.SetModels.ScanParamDto
            {
                ScanSaveTableFlag = CommBusiness.ScanSaveTableFlag = SystemParam.ScanSaveTableFlag
            };

            // The worker task is never awaited. The success message further down appears no matter
            // what the cloud returns, and cloud failures are only logged.
            _ = Task.Factory.StartNew(() =>
            {
                // The per-type discounts are pushed only when AllDiscountFlag is "2",
                // AllDiscountFlagType is "0" and at least one type was confirmed in the discount
                // dialog during this session.
                if (CashRegisterParam.AllDiscountFlag == "2" && CashRegisterParam.AllDiscountFlagType == "0" && TypeList != null && TypeList.Count > 0)
                {
                    productBusiness.UpdateProductTypeList(TypeList);

                    BusinessResult typeBusinessResult = _IApiParameterBusiness.SetProTypeDiscount(TypeList);
                    if (!typeBusinessResult.Success)
                    {
                        Log4NetService.NotesToFile(typeBusinessResult.Message);
                    }
                }

                //网络
                BusinessResult businessResult = _IApiParameterBusiness.SetParams(allParamDto);
                if (!businessResult.Success)
                {
                    Log4NetService.NotesToFile(businessResult.Message);
                }
            });

            //赋值公共区域
            CommBusiness.cashRegisterParam = CashRegisterParam;
            // Publishing to the static CommBusiness fields is how the other screens see the new
            // settings. These assignments run on the UI thread right after the local writes.
            CommBusiness.tableParam = TableParam;
            CommBusiness.mSystemParam = SystemParam;
            CommBusiness.orderDishesParam = OrderDishesParam;
            CommBusiness.displayCashboxParam = Displaycashbox;
            CommBusiness.digitalScaleParam = DigitalScaleParam;
            CommBusiness.aiPosParam = AIPosParam;

            // This call runs after the shared fields are replaced, so it receives the newly saved
            // objects.
            XamlBindingHelper.Init(CommBusiness.tableParam, CommBusiness.orderDishesParam, CommBusiness.cashRegisterParam);

            if (SecondaryScreenParameter != null)
            {
                SecondaryScreenParameter.sid = CommBusiness.SID;
                SecondaryScreenParameter.spid = CommBusiness.SPID;

                // The image names are stored comma-joined. For example, the list "a.jpg", "b.png"
                // becomes "a.jpg,b.png", and InitSecondaryScreenParameter splits it back on
                // commas. An emptied list is stored as null, which the readers take as no images.
                if (CarouselMapImgList != null)
                {
                    var imgStr = string.Join(",", CarouselMapImgList);
                    SecondaryScreenParameter.imgs = CarouselMapImgList.Count > 0 ? imgStr : null;
                }

                _IParamBusiness.UpdateSecondaryscreenParameter(SecondaryScreenParameter);
            }

            //菜品配置
            mealInfoSaveFailed = false;
            if (MealBaseInfoList != null)
            {
                // The meal tables and terminal files are rebuilt only when tab 6 was opened.
                // Otherwise MealBaseInfoList is still null.
                SaveMealInfo();
            }
            //网络
            Messenger.Default.Send<string>("", ComBusinessLayer.BaseBusiness.Constants.EnablingNackgroundMsg);

            //快捷键入库操作
            List<t_bi_button_sortDto> ButtonSortList = new List<t_bi_button_sortDto>();
            // The six lists are merged so that ReplaceData can store the full layout under
            // SYS_AreaParam in one call. Each item's type and sort travel with it.
            ButtonSortList.AddRange(TablePageButtonList.ToList());
            ButtonSortList.AddRange(TablePageGDButtonList.ToList());
            ButtonSortList.AddRange(DinnerButtonList.ToList());
            ButtonSortList.AddRange(DinnerGDButtonList.ToList());
            ButtonSortList.AddRange(SnackButtonList.ToList());
            ButtonSortList.AddRange(SnackGDButtonList.ToList());

            if (!DbHelper.DbContext.From<t_bi_button_sortDto>().ReplaceData<t_bi_button_sortDto>(ComBusinessLayer.BaseBusiness.Constants.SYS_AreaParam, "", ButtonSortList))
            {
                Log4NetService.NotesToFile("快捷按钮增加修改失败！");
            }
            else
            {
                // The shared button list is replaced only when the store write succeeds. On
                // failure, the other screens keep the previous layout.
                CommBusiness.ButtonSortList = ButtonSortList;
            }

            if (mealInfoSaveFailed)
            {
                CMessageBox.Show("菜品配置保存失败，请重试！");
                return;
            }
            // A change to the AI open flag or the study-mode flag gets a different confirmation
            // text from an ordinary save.
            if (IsRestart())
            {
                CMessageBox.ShowOK(Application.Current.Resources["SetStylSaveAIPosSuc"]?.ToString());

                return;
            }
            CMessageBox.ShowOK(Application.Current.Resources["SetStylSaveSuc"]?.ToString());
        }

        /// <summary>
        /// 判断是否重启（判断云接口参数是否修改）
        /// </summary>
        /// <returns></returns>
        private bool IsRestart()
        {
            // Only OpenFlag and StudyModeFlag are compared. The backup is taken once, at load, and
            // is not refreshed after a save, so every later save from this view model still
            // compares against the values that were loaded.
            if (_aiPosParamBackup?.OpenFlag != AIPosParam.OpenFlag || _aiPosParamBackup?.StudyModeFlag != AIPosParam.StudyModeFlag)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 菜品配置保存是否失败
        /// </summary>
        private bool mealInfoSaveFailed;

        /// <summary>
        /// 菜品管理配置保存
        /// </summary>
        private void SaveMealInfo()
        {
            try
            {
                // The meal tables are replaced wholesale. Every row is deleted first and the
                // current contents of all four lists are inserted again.
                productBusiness.DeleteAllMealInfo();
                productBusiness.InsertMealBaseInfo(MealBaseInfoList.ToList());
                productBusiness.InsertMealOrderInfo(MealOrderInfoList.ToList());
                productBusiness.InsertRecommendedProductInfo(RecommendedProductInfoList.ToList());
                productBusiness.InsertShortMessage(ShortMessageList.ToList());
                //生成本地文件，供POS端读取
                string recommendedCodeString = "";
                // The files below are written through MealOrderSaveFile, one call per name. Each
                // call gets the concatenation of fixed-width records, with each field cut or
                // padded by SubStringByCharRight or SubStringByCharLeft to the width passed in.
                CommBusiness.MealOrderSaveFile("storename", CommBusiness.systemParam.StoreInfo.name);
                #region 菜品套餐编码
                foreach (var mealbase in MealBaseInfoList)
                {
                    // The widths passed for each meal-base record add up to 10: one for
                    // mealbaseno, one blank, four for comno and four trailing spaces.
                    recommendedCodeString += $"{mealbase.mealbaseno.SubStringByCharRight(1)}{"".SubStringByCharRight(1)}{mealbase.comno.SubStringByCharRight(4)}{"".PadRight(4)}";
                }
                CommBusiness.MealOrderSaveFile("mealbase", recommendedCodeString);
                #endregion

                #region 菜品推荐编码
                recommendedCodeString = "";
                foreach (var mealorder in MealOrderInfoList)
                {
                    // The widths passed for each meal-order record add up to 8: three for
                    // mealorderno, one blank, one for mealbaseno and three spaces.
                    recommendedCodeString += $"{mealorder.mealorderno.SubStringByCharRight(3)}{"".SubStringByCharRight(1)}{mealorder.mealbaseno.SubStringByCharRight(1)}{"".PadRight(3)}";
                }

                CommBusiness.MealOrderSaveFile("mealorder", recommendedCodeString);
                #endregion

                #region 菜品
                recommendedCodeString = "";
                var list = new List<t_product_cookDto>();

                List<t_cook_infoDto> selectedItem = new List<t_cook_infoDto>();
                // The cook list is read here, before the product section runs, and is used again
                // in the special-request section further down.
                selectedItem = productBusiness.QueryAllCookDetailList();

                List<t_bi_productDto> validProductList = new List<t_bi_productDto>();
                List<t_bi_productDto> productList = new List<t_bi_productDto>();
                List<t_bi_productDto> productlist = productBusiness.QueryProductMore("");
                Dictionary<string, string> dProductMap = new Dictionary<string, string>();
                Dictionary<string, string> dCookMap = new Dictionary<string, string>();

                // Only products whose combflag is 0 are written to the product file.
                productList = productlist.Where(c => c.combflag == 0)?.ToList();

                int iCount = 0;
                int icount1 = 0;
                if (productList != null)
                {
                    foreach (t_bi_productDto pro in productList)
                    {
                        if (!string.IsNullOrWhiteSpace(pro.barcode))
                        {
                            // A barcode counts as valid only when it is not blank, has at most
                            // five characters and does not start with "0". For example, "1234" is
                            // valid, while "0123" and "123456" are counted as invalid and skipped.
                            if (pro.barcode.Length > 5 || pro.barcode.StartsWith("0"))
                            {
                                icount1++;
                            }
                            else
                            {
                                iCount++;
                                // The map key is the upper-cased productid. Two products whose ids
                                // match when upper-cased make Add throw, and the outer catch then
                                // ends the whole file export.
                                dProductMap.Add(pro.productid.ToUpper(), pro.name);
                                validProductList.Add(pro);
                            }
                        }
                        else
                        {
                            icount1++;
                        }
                    }

                    // This summary dialog appears in the middle of the save, before the final save
                    // message. It shows the count of valid products and, when any were skipped,
                    // the count of skipped ones.
                    if (icount1 > 0)
                    {
                        CMessageBox.Show(Application.Current.Resources["SetStylSuccessfu"]?.ToString() + iCount.ToString() + Application.Current.Resources["SetStylRecordProductInvalidRecord"]?.ToString() + icount1.ToString() + Application.Current.Resources["SetStylRecord"]?.ToString());
                    }
                    else
                    {
                        CMessageBox.Show(Application.Current.Resources["SetStylProductTipFront"]?.ToString() + iCount.ToString() + Application.Current.Resources["SetStylProductTipEnd"]?.ToString());
                    }

                    Dictionary<string, string> mapCook = new Dictionary<string, string>();
                    if (dProductMap.Count() > 0)
                    {
                        // The returned map is looked up with the same upper-cased productid keys
                        // that built dProductMap.
                        mapCook = ComBusinessLayer.BaseBusiness.CommBusiness.GetChineseSpell(dProductMap);
                    }

                    if (validProductList != null && validProductList.Count > 0)
                    {
                        foreach (t_bi_productDto product in validProductList)
                        {
                            // Each valid product needs one query for its cook details, so the cost
                            // grows with the number of products.
                            list = productBusiness.QueryProductCookDetailListByStore(product.productid);
                            string strmealordercookcode = "";
                            if (list != null)
                            {
                                foreach (t_product_cookDto item in list)
                                {
                                    if (!string.IsNullOrWhiteSpace(item.mealordercookcode))
                                    {
                                        // Each cook code is cut to three characters. The field
                                        // width of 45 passed further down leaves room for fifteen
                                        // codes.
                                        strmealordercookcode += $"{item.mealordercookcode.ToString().SubStringByCharLeft(3)}";
                                    }
                                }
                            }
                            string pinyin = "";
                            if (mapCook != null && mapCook.Count() > 0)
                            {
                                mapCook.TryGetValue(product.productid.ToUpper(), out pinyin);
                            }
                            // The widths passed for each product record add up to 104: barcode 5,
                            // typeid 2, name 20, price 9, unit 4 twice, 3 spaces, cook codes 45,
                            // spell 10 and 2 spaces. The "0000.00" format turns 12.5 into
                            // "0012.50" before it is fitted to 9 characters.
                            recommendedCodeString = recommendedCodeString +
                                $"{product.barcode.SubStringByCharLeft(5)}{product.typeid.ToString().SubStringByCharRight(2)}{product.name.SubStringByCharRight(20)}{product.sellprice.ToString("0000.00").SubStringByCharLeft(9)}{product.unit.SubStringByCharRight(4)}{product.unit.SubStringByCharRight(4)}{"   "}{strmealordercookcode.SubStringByCharRight(45)}{pinyin.ToUpper().SubStringByCharRight(10)}{"  "}";
                        }
                    }
                    CommBusiness.MealOrderSaveFile("product", recommendedCodeString);
                }
                #endregion

                #region 菜品类型

                recommendedCodeString = "";
                if (ProductTypeList != null)
                {
                    foreach (var item in ProductTypeList)
                    {
                        // The widths passed for each product-type record add up to 14: code 2,
                        // name 10 and 2 spaces.
                        recommendedCodeString = recommendedCodeString +
                            $"{item.code.SubStringByCharLeft(2)}{item.name.SubStringByCharRight(10)}{"  "}";
                    }
                    CommBusiness.MealOrderSaveFile("proType", recommendedCodeString);
                }

                #endregion

                #region 套餐组别

                recommendedCodeString = "";
                var combType = new List<combGroupDto>();
                if (combType != null)
                {
                    foreach (var item in combType)
                    {
                        recommendedCodeString = recommendedCodeString +
                            $"{item.groupid.SubStringByCharLeft(2)}{item.groupname.SubStringByCharRight(20)}{"  "}";
                    }
                    CommBusiness.MealOrderSaveFile("combType", recommendedCodeString);
                }

                #endregion

                #region 套餐组别明细

                recommendedCodeString = "";
                List<t_bi_comb_setDto> t_Bi_Comb_Sets = new List<t_bi_comb_setDto>();
                t_Bi_Comb_Sets = new List<t_bi_comb_setDto>();
                if (t_Bi_Comb_Sets != null)
                {
                    foreach (var item in t_Bi_Comb_Sets)
                    {
                        t_bi_productDto product = new t_bi_productDto();
                        if (product != null)
                        {
                            recommendedCodeString = recommendedCodeString +
                                $"{item.combid?.ToString().SubStringByCharLeft(2)}{product.code?.SubStringByCharLeft(5)}{item.qty.ToString("0000.00").SubStringByCharLeft(9)}{item.productname?.SubStringByCharRight(20)}{product.sellprice.ToString("0000.00").SubStringByCharLeft(9)}{product.unit.SubStringByCharRight(4)}{"   "}{item.combid?.SubStringByCharLeft(2)}{"        "}";
                        }
                    }
                    CommBusiness.MealOrderSaveFile("combDetail", recommendedCodeString);
                }
                #endregion

                #region 推荐菜品

                recommendedCodeString = "";
                if (RecommendedProductInfoList != null)
                {
                    foreach (var item in RecommendedProductInfoList)
                    {
                        // The widths passed for each recommended-product record add up to 24: code
                        // 2, name 20 and 2 spaces.
                        recommendedCodeString = recommendedCodeString +
                            $"{item.recommproductcode?.ToString().SubStringByCharLeft(2)}{item.recommproductname?.SubStringByCharRight(20)}{"  "}";
                    }
                    CommBusiness.MealOrderSaveFile("recommprd", recommendedCodeString);
                }

                #endregion

                #region 特殊要求

                recommendedCodeString = "";
                string cookCode = "";
                if (selectedItem != null)
                {
                    foreach (t_cook_infoDto Cook in selectedItem)
                    {
                        // The map is keyed by the cook id as a string. Duplicate ids throw, and
                        // the outer catch then stops the export.
                        dCookMap.Add(Cook.id.ToString(), Cook.name);
                    }

                    Dictionary<string, string> mapOneCook = new Dictionary<string, string>();
                    if (dCookMap.Count() > 0)
                    {
                        mapOneCook = ComBusinessLayer.BaseBusiness.CommBusiness.GetChineseSpell(dCookMap);
                    }

                    foreach (t_cook_infoDto Cook in selectedItem)
                    {
                        // Only cooks that have a mealordercookcode are written. The spelled code
                        // is taken from the map when one exists, and an empty string is used
                        // otherwise.
                        if (!string.IsNullOrWhiteSpace(Cook.mealordercookcode))
                        {
                            if (mapOneCook != null && mapOneCook.Count() > 0)
                            {
                                mapOneCook.TryGetValue(Cook.id.ToString().ToUpper(), out cookCode);
                            }
                            if (string.IsNullOrWhiteSpace(cookCode))
                            {
                                cookCode = "";
                            }

                            // The widths passed for each special-request record add up to 25: code
                            // 3, name 16, spell 4 and 2 spaces.
                            recommendedCodeString = recommendedCodeString +
                                $"{Cook.mealordercookcode?.ToString().SubStringByCharLeft(3)}{Cook.name?.SubStringByCharRight(16)}{cookCode.SubStringByCharRight(4)}{"  "}";
                        }
                    }
                    CommBusiness.MealOrderSaveFile("cook", recommendedCodeString);
                }

                #endregion

                #region 结账原因
                recommendedCodeString = "";
                var reasonInfo = new ObservableCollection<t_bi_reason_infoDto>();
                // The reasons are read from the local store, not the cloud. They reflect the last
                // ReplaceReason or DeleteReason that the reason tab carried out.
                reasonInfo = reasonBusiness.QueryReasonList("").ToObservableCollection();
                if (reasonInfo != null)
                {
                    foreach (var item in reasonInfo)
                    {
                        recommendedCodeString = recommendedCodeString +
                            $"{item.code?.ToString().SubStringByCharLeft(2)}{item.value?.SubStringByCharRight(20)}{"  "}";
                    }
                    CommBusiness.MealOrderSaveFile("reason", recommendedCodeString);
                }
                #endregion

                #region 短信
                recommendedCodeString = "";
                if (ShortMessageList != null)
                {
                    foreach (var item in ShortMessageList)
                    {
                        recommendedCodeString = recommendedCodeString +
                            $"{item.messagecode?.ToString().SubStringByCharLeft(2)}{item.messagecontent?.SubStringByCharRight(20)}{"  "}";
                    }
                    CommBusiness.MealOrderSaveFile("message", recommendedCodeString);
                }
                #endregion

                #region 桌台
                recommendedCodeString = "";
                var tableInfo = new List<t_table_infoDto>();
                tableInfo = tableBusiness.QueryTableList();
                if (tableInfo != null)
                {
                    foreach (var item in tableInfo)
                    {
                        // The widths passed for each table record add up to 16: code 4, name 10
                        // and 2 spaces.
                        recommendedCodeString = recommendedCodeString +
                            $"{item.code?.ToString().SubStringByCharLeft(4)}{item.name?.SubStringByCharRight(10)}{"  "}";
                    }

                    CommBusiness.MealOrderSaveFile("table", recommendedCodeString);
                }
                #endregion
            }

            catch (Exception ex)
            {
                // An exception at any point is logged and marks the save as failed. Files written
                // before it stay on disk, the rest are not written, and the save carries on to
                // renumber the rows and store the button layout, then shows a failure message.
                mealInfoSaveFailed = true;
                Log4NetService.NotesToFile("菜品配置保存出错：" + ex.Message);
            }
            //配置发生改变后刷新
            ReflashRecno();
        }

        /// <summary>
        /// 设置参数对象
        /// </summary>
        /// <param name="systemparameterList"></param>
        /// <param name="paramList"></param>
        /// <param name="obj"></param>
        /// <param name="type"></param>
        private void SetParameterInfo(List<t_bi_parameter> systemparameterList, PropertyInfo[] paramList, object obj, string type)
        {
            // Every public property becomes one parameter row. The property name is the code, its
            // ToString is the value and the group key is the type. For example, PrintCtrlIntervel
            // "0" in SystemParam becomes the row code PrintCtrlIntervel, value "0", type
            // SYSTEMPARAM.
            foreach (var param in paramList)
            {
                string code = param.Name;
                string value = "";
                var valueObj = param.GetValue(obj, null);
                // A property holding null produces no row, so no value for that code is sent to
                // UpdateParameter.
                if (valueObj != null)
                {
                    value = valueObj.ToString();
                    t_bi_parameter temp = new t_bi_parameter()
                    {
                        sid = CommBusiness.GetSID(),
                        spid = CommBusiness.GetSPID(),
                        code = code,
                        value = value,
                        type = type
                    };
                    systemparameterList.Add(temp);
                }
            }
        }

        /// <summary>
        /// 设置快捷键参数
        /// </summary>
        /// <param name="systemshortcutkeyList"></param>
        private void SetShortcutkeyInfo(List<t_bi_shortcutkey> systemshortcutkeyList)
        {
        }

        #endregion

        #region 商品类型折扣

        private void SetProductTypeDiscount()
        {
            ProductTypeDiscountView view = new ProductTypeDiscountView();

            // The chosen types are kept only when the dialog returns true. Cancelling leaves
            // TypeList as it was, and nothing reaches the store until Save is pressed.
            if (view.ShowDialog(OwnerWindow) == true)
            {
                if (view.DataContext is ProductTypeDiscountViewModel vm)
                {
                    // Only the ticked types are kept. An empty selection makes SaveParamInfo skip
                    // the discount push.
                    TypeList = vm.TypeList.Where(i => i.IsSelected).ToList();
                }
            }
        }

        #endregion

        private bool CheckIsExistAddress()
        {
            // In range mode ("0"), both the start table and the end table must be filled in.
            if (SystemParam.MasterSelectTable == "0")
            {
                if (string.IsNullOrWhiteSpace(SystemParam.FilterTableStart) || string.IsNullOrWhiteSpace(SystemParam.FilterTableEnd))
                {
                    CMessageBox.Show(Application.Current.Resources["SetStylTableNumberNotEmpty"]?.ToString());

                    return false;
                }
            }

            if (MealBaseInfoList != null)
            {
                //（套餐组合：不重复）
                if (MealBaseInfoList.GroupBy(m => m.mealbaseno).Count() != MealBaseInfoList.Count())
                {
                    CMessageBox.Show(Application.Current.Resources["SetStylPackageCombination"]?.ToString());
                    return false;
                }
            }

            if (MealBaseInfoList != null)
            {
                //（套餐编码：不重复）
                if (MealBaseInfoList.GroupBy(m => m.comno).Count() != MealBaseInfoList.Count())
                {
                    CMessageBox.Show(Application.Current.Resources["SetStylPackageNumber"]?.ToString());
                    return false;
                }
            }

            return true;
        }

        #region 理由设置
        /// <summary>
        /// 刷新理由类型
        /// </summary>
        private void ReasonTypeRefresh()
        {
            // On a failed request the current lists stay as they are and no message is shown.
            BusinessResult businessResult = apiReasonBusiness.GetReasonTypeList();
            if (businessResult.Success)
            {
                ReasonTypeList = (businessResult.Data as List<t_bi_reason_typeDto>).ToObservableCollection();
                if (ReasonTypeList != null && ReasonTypeList.Count > 0)
                {
                    // The first type is selected and its reasons are loaded at once, so the reason
                    // grid is never left showing a stale type.
                    SelectReasonType = ReasonTypeList.FirstOrDefault();
                    LoadReasonList(SelectReasonType.typeid);
                }
            }
        }

        /// <summary>
        /// 按类型加载理由
        /// </summary>
        /// <param name="typeid"></param>
        private void LoadReasonList(string typeid)
        {
            BusinessResult businessResult = apiReasonBusiness.GetReasonList(typeid);
            if (businessResult.Success)
            {
                ReasonInfoList = (businessResult.Data as List<t_bi_reason_infoDto>).ToObservableCollection();
            }
        }

        /// <summary>
        /// This reloads the grid only. It does not assign SelectReasonType, which the add and
        /// refresh paths read.
        /// </summary>
        private void SelectReasonTypeCommandEvent(t_bi_reason_typeDto reasonType)
        {
            if (reasonType == null)
            {
                return;
            }
            LoadReasonList(reasonType.typeid);
        }

        private void AddReasonCommandEvent()
        {
            // A new reason needs a type to take its typeid from, so adding is blocked until a type
            // is selected.
            if (SelectReasonType == null)
            {
                CMessageBox.Show(Application.Current.Resources["SetStylSelectReasonType"]?.ToString());
                return;
            }
            EditReason(0, null);
        }

        private void UpdateReasonCommandEvent(t_bi_reason_infoDto reasonInfo)
        {
            EditReason(1, reasonInfo);
        }

        /// <summary>
        /// 新增(0)或修改(1)理由
        /// </summary>
        /// <param name="type"></param>
        /// <param name="reasonInfo"></param>
        private void EditReason(int type, t_bi_reason_infoDto reasonInfo)
        {
            SetAddReasonView view = null;
            // Type 0 opens the dialog on a new DTO carrying the selected typeid. Type 1 opens it
            // on the chosen row. Anything other than 0 is treated as an update.
            if (type == 0)
            {
                view = new SetAddReasonView(type, new t_bi_reason_infoDto() { typeid = SelectReasonType.typeid });
            }
            else
            {
                view = new SetAddReasonView(type, reasonInfo);
            }

            if (view.ShowDialog(OwnerWindow) == true)
            {
                // Whatever the dialog's Reasoninfo holds is sent to the cloud. When the dialog is
                // cancelled, nothing is sent.
                SetAddReasonViewModel vm = view.DataContext as SetAddReasonViewModel;
                BusinessResult businessResult = null;
                if (type == 0)
                {
                    businessResult = apiReasonBusiness.AddReasonInfo(vm.Reasoninfo);
                }
                else
                {
                    businessResult = apiReasonBusiness.UpdateReasonInfo(vm.Reasoninfo);
                }

                if (businessResult.Success)
                {
                    if (type == 0)
                    {
                        CMessageBox.Show(Application.Current.Resources["SetStylAddSuc"]?.ToString());
                    }
                    else
                    {
                        CMessageBox.Show(Application.Current.Resources["SetStylUpdateSuc"]?.ToString());
                    }
                    // After a successful add or update, the list is re-read from the cloud and the
                    // local reason store is refreshed from it.
                    RefreshReasonList();
                    return;
                }
                // The cloud's error message is shown unchanged.
                CMessageBox.Show(businessResult.Message);
            }
        }

        /// <summary>
        /// 刷新理由并同步本地
        /// </summary>
        private void RefreshReasonList()
        {
            // The cloud list for the selected type becomes both the grid contents and the local
            // reason data, and ReplaceReason keeps the local copy matching the cloud.
            BusinessResult businessResult = apiReasonBusiness.GetReasonList(SelectReasonType.typeid);
            if (businessResult.Success)
            {
                List<t_bi_reason_infoDto> reasonList = businessResult.Data as List<t_bi_reason_infoDto>;
                ReasonInfoList = reasonList.ToObservableCollection();
                reasonBusiness.ReplaceReason(reasonList);
            }
        }

        private void DeleteReasonCommandEvent(t_bi_reason_infoDto reasonInfo)
        {
            // Nothing is deleted unless the user confirms with OK.
            if (CMessageBox.Show(Application.Current.Resources["SetStylDeleteReasonConfirm"]?.ToString(), Application.Current.Resources["SetStylTipGentle"]?.ToString(), CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }

            BusinessResult businessResult = apiReasonBusiness.DeleteReasonInfo(reasonInfo);
            if (businessResult.Success)
            {
                CMessageBox.Show(Application.Current.Resources["SetStylDeleteSuc"]?.ToString());
                // The local delete runs only after the cloud delete succeeds and is keyed by the
                // reason's code. The grid is then re-read from the cloud.
                reasonBusiness.DeleteReason(reasonInfo.id, reasonInfo.code);
                BusinessResult listResult = apiReasonBusiness.GetReasonList(SelectReasonType.typeid);
                if (listResult.Success)
                {
                    List<t_bi_reason_infoDto> reasonList = listResult.Data as List<t_bi_reason_infoDto>;
                    ReasonInfoList = reasonList.ToObservableCollection();
                    return;
                }
            }
            else
            {
                CMessageBox.Show(businessResult.Message);
            }
        }
        #endregion

        #region 钱箱及客显
        /// <summary>
        /// 获取钱箱客显参数
        /// </summary>
        private void GetDispalayCashBox()
        {
            // This fills Displaycashbox for the screen. SaveParamInfo writes the object back and
            // publishes it.
            Displaycashbox = _IParamBusiness.GetDisplayCashBox();
        }

        /// <summary>
        /// 客显测试
        /// </summary>
        private void DisplayCommandEvent()
        {
            // The test reads the published CommBusiness copy, not the Displaycashbox being edited.
            // A display-mode change therefore shows in the test only after Save. Mode "0" sends
            // "88.88" as a price, and any other mode sends it as a total.
            if (CommBusiness.displayCashboxParam.DisplayShowAmtType == "0")
            {
                displayBusiness.DisplayHandle("88.88", DisplayInfoType.Price);
                return;
            }
            displayBusiness.DisplayHandle("88.88", DisplayInfoType.Total);
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        private void OpenCashBoxComamndEvent()
        {
            // This fires the drawer through the cash-box business with its own settings. It does
            // not use the port chosen on screen.
            cashBoxBusiness.PushCashBoxHandle();
        }
        #endregion

        /// <summary>
        /// 判断快捷键是否已被占用
        /// </summary>
        /// <param name="textboxkey"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool CheckIsExist(string textboxkey, string type)
        {
            // The method returns false when textboxkey already equals the ToString of any property
            // in the shortcut group named by type. For example, with "F5" assigned somewhere in
            // TableShortcutkey, checking "F5" under the table key returns false. An unrecognised
            // type always returns true.
            PropertyInfo[] tableKeyInfo = TableShortcutkey.GetType().GetProperties();
            PropertyInfo[] posKeyInfo = PosShortcutkey.GetType().GetProperties();
            PropertyInfo[] orderDishesKeyInfo = Orderdisheskey.GetType().GetProperties();

            if (type == ComBusinessLayer.BaseBusiness.Constants.SYS_TableshortcutKeyPARAMETER)
            {
                foreach (PropertyInfo item in tableKeyInfo)
                {
                    if (item.GetValue(TableShortcutkey, null).ToString() == textboxkey)
                    {
                        return false;
                    }
                }
                return true;
            }

            if (type == ComBusinessLayer.BaseBusiness.Constants.SYS_PoshortcutKeyPARAMETER)
            {
                foreach (PropertyInfo item in posKeyInfo)
                {
                    if (item.GetValue(PosShortcutkey, null).ToString() == textboxkey)
                    {
                        return false;
                    }
                }
                return true;
            }

            if (!string.IsNullOrWhiteSpace(type) && type.Equals(ComBusinessLayer.BaseBusiness.Constants.SYS_OrderDishesKeyPARAMETER))
            {
                foreach (PropertyInfo item in orderDishesKeyInfo)
                {
                    if (item.GetValue(Orderdisheskey, null).ToString().Equals(textboxkey))
                    {
                        return false;
                    }
                }
                return true;
            }

            return true;
        }

        #region 二屏资源
        /// <summary>
        /// 获取资源轮播参数
        /// </summary>
        public void InitSecondaryScreenParameter()
        {
            // This runs every time tab 4 is selected. Re-reading replaces
            // SecondaryScreenParameter, so unsaved carousel edits from an earlier visit are
            // dropped.
            SecondaryScreenParameter = _IParamBusiness.GetSecondaryscreenParameter();
            if (SecondaryScreenParameter == null)
            {
                SecondaryScreenParameter = new t_bi_secondaryscreen_parameterDto();
            }
            else if (SecondaryScreenParameter.imgs != null)
            {
                // When the stored imgs value is null, CarouselMapImgList keeps whatever it held
                // before.
                string[] imgs = SecondaryScreenParameter.imgs.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                CarouselMapImgList = imgs.ToObservableCollection();
            }

            // A prderdisplay of 0 shows the carousel part, and any other value shows the CPImg
            // part.
            if (SecondaryScreenParameter.prderdisplay == 0)
            {
                LBTVisibility = Visibility.Visible;
                CPImgVisibility = Visibility.Collapsed;
            }
            else
            {
                LBTVisibility = Visibility.Collapsed;
                CPImgVisibility = Visibility.Visible;
            }

            // The timer is created when none exists and takes the interval loaded then.
            // Later visits keep the running timer, and only TextChange rebuilds it with a new
            // interval.
            if (_carouselTimer == null)
            {
                _carouselTimer = new DispatcherTimer();
                _carouselTimer.Interval = TimeSpan.FromSeconds(SecondaryScreenParameter.interval);
                _carouselTimer.Tick += CarouselTimer_Tick;
                _carouselTimer.Start();
            }
        }

        /// <summary>
        /// 上传轮播图
        /// </summary>
        private void UploadImg()
        {
            // The carousel allows at most three images, and the check runs before the file dialog
            // opens.
            if (CarouselMapImgList.Count == 3)
            {
                CMessageBox.Show(Application.Current.Resources["SetStylUploadImgMax"]?.ToString());
                return;
            }

            using (System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog())
            {
                fileDialog.Filter = "图片|*.jpg;*.jpeg;*.png;*.bmp";
                fileDialog.Title = Application.Current.Resources["SetStylSelectImg"]?.ToString();
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string sourceFile = fileDialog.FileName;
                    string extension = Path.GetExtension(fileDialog.SafeFileName);
                    // A millisecond-precision timestamp plus the original extension names the
                    // copy, so two uploads do not overwrite each other.
                    string fileName = DateTime.Now.ToString("yyyyMMddHHmmssfff") + extension;
                    string directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CarouselImg");
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                    // Only the file name is added to the list. The timer, the save and the
                    // on-screen list all resolve it inside the CarouselImg folder.
                    CarouselMapImgList.Add(fileName);
                    string targetFile = Path.Combine(directory, Path.GetFileName(fileName));
                    // The third argument of File.Copy allows an existing target to be overwritten.
                    File.Copy(sourceFile, targetFile, true);
                }
            }
        }

        /// <summary>
        /// 删除轮播图
        /// </summary>
        /// <param name="img"></param>
        private void DeleteImg(string img)
        {
            // The loop runs backwards so that removing an entry does not shift the items still to
            // be checked. Every entry equal to img is removed, not just the first one.
            for (int i = CarouselMapImgList.Count - 1; i >= 0; i--)
            {
                if (CarouselMapImgList[i] == img)
                {
                    CarouselMapImgList.Remove(CarouselMapImgList[i]);
                }
            }
        }

        /// <summary>
        /// 切换展示方式
        /// </summary>
        /// <param name="type"></param>
        private void SelectLBType(string type)
        {
            // This switches only the visible part of the screen. It does not change prderdisplay,
            // which is left to the binding on the parameter object.
            if (type == "0")
            {
                LBTVisibility = Visibility.Visible;
                CPImgVisibility = Visibility.Collapsed;
                return;
            }
            LBTVisibility = Visibility.Collapsed;
            CPImgVisibility = Visibility.Visible;
        }

        private void CarouselTimer_Tick(object sender, EventArgs e)
        {
            if (CarouselMapImgList == null || CarouselMapImgList.Count == 0)
            {
                return;
            }
            // The index is moved forward before it is used, so the first tick shows the second
            // image. With three images the sequence is 1, 2, 0, 1 and so on. After images are
            // deleted, an index past the end falls back to 0.
            _carouselIndex++;
            if (_carouselIndex >= CarouselMapImgList.Count)
            {
                _carouselIndex = 0;
            }
            CurrentImg = CarouselMapImgList[_carouselIndex];
        }

        /// <summary>
        /// 轮播间隔修改后重启定时器
        /// </summary>
        private void TextChange()
        {
            // The parameter object is null until tab 4 has been opened, and the timer is created
            // in the same place. Checking the parameter therefore also keeps the timer code from
            // running before the timer exists.
            if (SecondaryScreenParameter == null)
            {
                return;
            }
            // The old timer is stopped and replaced, so its Tick handler never fires again. The
            // new timer reads the interval now held by SecondaryScreenParameter.
            _carouselTimer?.Stop();
            _carouselTimer = new DispatcherTimer();
            _carouselTimer.Interval = TimeSpan.FromSeconds(SecondaryScreenParameter.interval);
            _carouselTimer.Tick += CarouselTimer_Tick;
            _carouselTimer.Start();
        }
        #endregion

        private void GoBackCommandEvent()
        {
            _carouselTimer?.Stop();
            _carouselTimer = null;
            // warncheck is copied from the published CommBusiness parameters, so an unsaved change
            // on this screen does not reach the main view.
            Program.MainViewModel.warncheck = CommBusiness.orderDishesParam.warncheck;
            Program.MainViewModel.BackDefaultPage();
        }

        #region 生成文件通知前置机
        /// <summary>
        /// 刷新recno
        /// </summary>
        private void ReflashRecno()
        {
            // Each list is renumbered from 1 on its own, following its current order. For example,
            // after the middle row of three is deleted, the recnos 1 and 3 become 1 and 2.
            int recno = 1;
            if (MealBaseInfoList != null)
            {
                foreach (var item in MealBaseInfoList)
                {
                    item.recno = recno;
                    recno++;
                }
            }
            recno = 1;
            if (MealOrderInfoList != null)
            {
                foreach (var item in MealOrderInfoList)
                {
                    item.recno = recno;
                    recno++;
                }
            }
            recno = 1;
            if (RecommendedProductInfoList != null)
            {
                foreach (var item in RecommendedProductInfoList)
                {
                    item.recno = recno;
                    recno++;
                }
            }
            recno = 1;
            if (ShortMessageList != null)
            {
                foreach (var item in ShortMessageList)
                {
                    item.recno = recno;
                    recno++;
                }
            }
        }
        #endregion

        #region #菜品管理配置命令
        /// <summary>
        /// bi_mealbase_info
        /// </summary>
        private void SetMealDefaultInfo()
        {
            // Any table that is empty gets one blank row carrying sid, spid and recno 1, and that
            // row becomes the table's selection. All four lists must be non-null when this runs.
            if (MealBaseInfoList.Count() < 1)
            {
                SelectedMealBaseInfoItem = new t_mealbase_infoDto()
                {
                    sid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSID(),
                    spid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSPID(),
                    recno = MealBaseInfoList.Count() + 1
                };
                MealBaseInfoList.Add(SelectedMealBaseInfoItem);
            }
            if (MealOrderInfoList.Count() < 1)
            {
                SelectedMealOrderInfoItem = new t_mealorder_infoDto()
                {
                    sid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSID(),
                    spid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSPID(),
                    recno = MealOrderInfoList.Count() + 1
                };
                MealOrderInfoList.Add(SelectedMealOrderInfoItem);
            }
            if (RecommendedProductInfoList.Count() < 1)
            {
                SelectedRecommendedProductInfoItem = new t_recommended_productDto()
                {
                    sid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSID(),
                    spid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSPID(),
                    recno = RecommendedProductInfoList.Count() + 1
                };
                RecommendedProductInfoList.Add(SelectedRecommendedProductInfoItem);
            }
            if (ShortMessageList.Count() < 1)
            {
                SelectedShortMessageItem = new t_short_messageDto()
                {
                    sid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSID(),
                    spid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSPID(),
                    recno = ShortMessageList.Count() + 1
                };
                ShortMessageList.Add(SelectedShortMessageItem);
            }
        }
        /// <summary>
        /// delete
        /// </summary>
        private void DeleteMealInfo()
        {
            // This removes the selected row from the table picked by MealOrderIndex. If the
            // selection is not in that list, Remove simply finds nothing to remove.
            switch (MealOrderIndex)
            {
                case 0:  //--套餐信息表
                    if (MealBaseInfoList.Count() > 0)
                    {
                        MealBaseInfoList.Remove(SelectedMealBaseInfoItem);
                    }
                    break;
                case 1: //菜品与套餐
                    if (MealOrderInfoList.Count() > 0)
                    {
                        MealOrderInfoList.Remove(SelectedMealOrderInfoItem);
                    }
                    break;
                case 2: //--推荐菜品
                    if (RecommendedProductInfoList.Count() > 0)
                    {
                        RecommendedProductInfoList.Remove(SelectedRecommendedProductInfoItem);
                    }
                    break;
                case 3://--客户要求
                    break;
                case 4://--短信息
                    if (ShortMessageList.Count() > 0)
                    {
                        ShortMessageList.Remove(SelectedShortMessageItem);
                    }
                    break;
            }
            // No table may be left empty. When a deletion empties one, SetMealDefaultInfo adds a
            // blank row back and a message is shown.
            if (MealBaseInfoList.Count() <= 0 || MealOrderInfoList.Count() <= 0 || RecommendedProductInfoList.Count() <= 0 || ShortMessageList.Count() <= 0)
            {
                SetMealDefaultInfo();
                CMessageBox.Show(Application.Current.Resources["SetStylIsBeNot"]?.ToString());
            }
            ReflashRecno();
        }
        /// <summary>
        /// Add
        /// </summary>
        private void AddMealInfo()
        {
            // The new row takes recno Count + 1 and becomes the selection, so the grid moves to
            // it. An index of 3 or any unlisted value adds nothing.
            switch (MealOrderIndex)
            {
                case 0:
                    SelectedMealBaseInfoItem = new t_mealbase_infoDto()
                    {
                        sid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSID(),
                        spid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSPID(),
                        recno = MealBaseInfoList.Count() + 1
                    };
                    MealBaseInfoList.Add(SelectedMealBaseInfoItem);
                    break;
                case 1:
                    SelectedMealOrderInfoItem = new t_mealorder_infoDto()
                    {
                        sid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSID(),
                        spid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSPID(),
                        recno = MealOrderInfoList.Count() + 1
                    };
                    MealOrderInfoList.Add(SelectedMealOrderInfoItem);
                    break;
                case 2:
                    SelectedRecommendedProductInfoItem = new t_recommended_productDto()
                    {
                        sid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSID(),
                        spid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSPID(),
                        recno = RecommendedProductInfoList.Count() + 1
                    };
                    RecommendedProductInfoList.Add(SelectedRecommendedProductInfoItem);
                    break;
                case 4:
                    SelectedShortMessageItem = new t_short_messageDto()
                    {
                        sid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSID(),
                        spid = ComBusinessLayer.BaseBusiness.CommBusiness.GetSPID(),
                        recno = ShortMessageList.Count() + 1
                    };
                    ShortMessageList.Add(SelectedShortMessageItem);
                    break;
            }
            ReflashRecno();
        }
        #endregion

        #region 产品型状选择改变
        private void ProductShowTypeSelectionChanged()
        {
            // The rows and columns of the product grid are derived from the primary screen size
            // after fixed margins are removed. For a 1920 by 1080 screen, the width left is 1332
            // and the height left is 908. That gives 9 columns (1332 / 145) and 5 rows (908 / 180)
            // in mode "0", or 8 rows (908 / 108) in any other mode.
            double widthProList = System.Windows.SystemParameters.PrimaryScreenWidth;
            double heightProList = System.Windows.SystemParameters.PrimaryScreenHeight;
            double proListWitdh = widthProList - 60d - 426d - 102d;
            double pHeight = heightProList - 47d - 55d - 70d;
            int iLine = 0;
            int iCell = 0;
            if (OrderDishesParam.ProductShowType == "0")
            {
                iLine = ((int)(pHeight / 180d));

                iCell = (int)(proListWitdh / 145d);
            }
            else
            {
                iLine = ((int)(pHeight / 108d));

                iCell = (int)(proListWitdh / 145d);
            }
            // ProShowStyleClo receives the row count and ProShowStyleCell receives the column
            // count. The integer casts round both down.
            OrderDishesParam.ProShowStyleClo = iLine.ToString();
            OrderDishesParam.ProShowStyleCell = iCell.ToString();
        }
        #endregion

        #region 按钮提示语气泡回显
        private void ShowTips(object obj)
        {
            if (obj == null)
            {
                return;
            }

            // A failed cast is logged and the method then returns below, because button stays
            // null.
            Button button = null;
            try
            {
                button = (Button)obj;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("按钮提示转换出错:" + ex.ToString());
            }

            if (button == null || button.Tag == null)
            {
                return;
            }

            // The button's Tag chooses the tooltip text. A Tag that matches none of the names
            // below shows nothing.
            string btnType = button.Tag.ToString();

            if (btnType.Equals("ButtonOrder"))
            {
                //快速下单
                CMessageBox.ToopTipShow(button, Application.Current.Resources["SetStylOrderClick"]?.ToString());
            }
            else if (btnType.Equals("ButtonOrderFunction"))
            {
                //快捷功能
                CMessageBox.ToopTipShow(button, Application.Current.Resources["SetStylOrderFunction"]?.ToString());
            }
            else if (btnType.Equals("Button1"))
            {
                //一位数字
                CMessageBox.ToopTipShow(button, Application.Current.Resources["SetStylNumberOne"]?.ToString());
            }
            else if (btnType.Equals("Button1Copy"))
            {
                //一位数字副本
                CMessageBox.ToopTipShow(button, Application.Current.Resources["SetStylNumberTwo"]?.ToString());
            }
            else if (btnType.Equals("ButtonSwitchCart"))
            {
                //桌台切换
                CMessageBox.ToopTipShow(button, Application.Current.Resources["SetStylTableSwitching"]?.ToString());
            }
            else if (btnType.Equals("Button2"))
            {
                //1个商品减1
                CMessageBox.ToopTipShow(button, Application.Current.Resources["SetStylRclickNumber"]?.ToString());
            }
            else if (btnType.Equals("Button3"))
            {
                //1个商品多1
                CMessageBox.ToopTipShow(button, Application.Current.Resources["SetStylNclickNumber"]?.ToString());
            }
            else if (btnType.Equals("Button4"))
            {
                //格子菜品
                CMessageBox.ToopTipShow(button, Application.Current.Resources["SetStylLineDishes"]?.ToString());
            }
            else if (btnType.Equals("Button5"))
            {
                //空格子菜品
                CMessageBox.ToopTipShow(button, Application.Current.Resources["SetStylNullLineDishes"]?.ToString());
            }
            else if (btnType.Equals("Button6"))
            {
                //电子秤称重
                CMessageBox.ToopTipShow(button, Application.Current.Resources["SetStylWeighingElectronicScale"]?.ToString());
            }
            else if (btnType.Equals("Button9"))
            {
                //删除菜品
                CMessageBox.ToopTipShow(button, Application.Current.Resources["SetStylDeleteTheDish"]?.ToString());
            }
        }
        #endregion

        #region AI 命令

        /// <summary>
        /// 获取cdkey
        /// </summary>
        private void GetAICDKey()
        {
            // Once the SDK holds a key, that key is shown and the field is locked. With no key,
            // the field is cleared and left editable.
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
        /// 激活
        /// </summary>
        private void AIActive()
        {
            // Activation needs the store to be online, a CD key to be entered and a real platform
            // (not 0) to be chosen, and these are checked in that order.
            if (!ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.OfflineExecutionWaning);
                return;
            }

            if (string.IsNullOrWhiteSpace(AIPosParam.CDKey))
            {
                CMessageBox.Show(Application.Current.Resources["SetStylInputCDKey"]?.ToString());
                return;
            }
            if (AIPosParam.Platform == 0)
            {
                CMessageBox.Show(Application.Current.Resources["SetStylChoosePlatformSON"]?.ToString());
                return;
            }

            // The whole AIPosParam object is passed to the activation call.
            BusinessResult businessResult = AIFoodBusiness.Active(AIPosParam);
            if (!businessResult.Success)
            {
                CMessageBox.Show(businessResult.Message);
                return;
            }

            CMessageBox.ShowOK(Application.Current.Resources["ChurchSuccess"]?.ToString(), "", 2);

            // After a successful activation, the key is written to the log.
            Log4NetService.NotesToFile(Application.Current.Resources["SetStylCDKeyIs"]?.ToString() + AIPosParam.CDKey);
        }
        /// <summary>
        /// 重置cdkey
        /// </summary>
        private void AIResetCdKey()
        {
            // This clears only the on-screen key and unlocks the field. Nothing is sent or saved
            // until Activate or Save is used.
            AIPosParam.CDKey = "";
            AICDKeyIsEnabled = true;
        }

        private void AIUpLoadStudyData()
        {
            // The worker writes its result into this local through the closure. The dialog is
            // shown after the worker starts, and the result is checked once ShowDialog returns.
            int uploadResult = 0;

            BusLoadingWait busLoadingWait = new BusLoadingWait($"{Application.Current.Resources["SetStylUpLoadStudyData"]?.ToString()}");
            busLoadingWait.BWAsyn.DoWork += delegate (object s, DoWorkEventArgs e)
            {
                uploadResult = AIFoodBusiness.UpLoadStudyData();
            };

            busLoadingWait.RunBWAsyn();
            busLoadingWait.ShowDialog();

            // A positive count shows the success message, and zero or less shows nothing.
            if (uploadResult > 0)
            {
                CMessageBox.ShowOK(Application.Current.Resources["SetStylUploads"]?.ToString(), "", 2);
            }
        }
        #endregion
        #region 快捷键

        /// <summary>
        /// 加载快捷按钮
        /// </summary>
        private void SetComboBoxItemSource()
        {
            // The lists are built from a deep clone, so moving buttons before a save leaves
            // CommBusiness.ButtonSortList untouched until SaveParamInfo replaces it.
            List<t_bi_button_sortDto> buttonSortList = CommBusiness.ButtonSortList.DeepClone();

            // Each list keeps one buttontype and type pair and is ordered by sort, so a saved sort
            // sequence comes back in the same order.
            TablePageButtonList = buttonSortList?.Where(i => i.buttontype == 0 && i.type == 0).OrderBy(i => i.sort).ToObservableCollection();

            TablePageGDButtonList = buttonSortList?.Where(i => i.buttontype == 0 && i.type == 1).OrderBy(i => i.sort).ToObservableCollection();

            DinnerButtonList = buttonSortList?.Where(i => i.buttontype == 1 && i.type == 0).OrderBy(i => i.sort).ToObservableCollection();

            DinnerGDButtonList = buttonSortList?.Where(i => i.buttontype == 1 && i.type == 1).OrderBy(i => i.sort).ToObservableCollection();

            SnackButtonList = buttonSortList?.Where(i => i.buttontype == 2 && i.type == 0).OrderBy(i => i.sort).ToObservableCollection();

            SnackGDButtonList = buttonSortList?.Where(i => i.buttontype == 2 && i.type == 1).OrderBy(i => i.sort).ToObservableCollection();

            // Selecting the first plain-list button in each group also enables that group's GD add
            // button through the selection setters.
            SelectTablePageButton = TablePageButtonList.FirstOrDefault();
            SelectDinnerButton = DinnerButtonList.FirstOrDefault();
            SelectSnackButton = SnackButtonList.FirstOrDefault();
        }

        /// <summary>
        /// 加载支付快捷键
        /// </summary>
        private void GetPayShortcutKeyListBySave()
        {
            // This is the same query SaveParamInfo and RestoreDefaultButton use to refresh the
            // shared payment key list.
            PayShortcutKeyList = _IParamBusiness.GetUsabledPayShortcutKeyList()?.ToObservableCollection();
        }

        private void ButtonSelectionChanged(t_bi_button_sortDto item)
        {
            // The item's type and buttontype decide which selection property receives it. A pair
            // that matches no branch is ignored.
            if (item.type == 0 && item.buttontype == 0)
            {
                SelectTablePageButton = item;
            }
            else if (item.type == 1 && item.buttontype == 0)
            {
                SelectTablePageGDButton = item;
            }
            else if (item.type == 0 && item.buttontype == 2)
            {
                SelectSnackButton = item;
            }
            else if (item.type == 1 && item.buttontype == 2)
            {
                SelectSnackGDButton = item;
            }
            else if (item.type == 0 && item.buttontype == 1)
            {
                SelectDinnerButton = item;
            }
            else if (item.type == 1 && item.buttontype == 1)
            {
                SelectDinnerGDButton = item;
            }
        }



        private void ADDGDButton(string type)
        {
            // The selected plain-list button moves to the end of the GD list. The GD list's sort
            // values are renumbered from 0, so a list sorted 0, 1 becomes 0, 1, 2. The item is
            // then removed from the plain list, and the next first item is selected.
            if (type == "1")
            {
                if (SelectTablePageButton == null)
                {
                    CMessageBox.Show(Application.Current.Resources["SetStylKJSelectData"]?.ToString());
                    return;
                }
                // type is changed before the move so that the item's stored type matches its new
                // list when the layout is saved.
                SelectTablePageButton.type = 1;
                TablePageGDButtonList.Add(SelectTablePageButton);
                for (int i = 0; i < TablePageGDButtonList.Count; i++)
                {
                    TablePageGDButtonList[i].sort = i;
                }
                TablePageButtonList.Remove(SelectTablePageButton);
                SelectTablePageButton = TablePageButtonList.FirstOrDefault();
                // Once the plain list is empty, there is nothing left to move, so the add button
                // is disabled.
                if (SelectTablePageButton == null)
                {
                    TablePageGDButtonIsEnabled = false;
                }
            }
            else if (type == "2")
            {
                if (SelectDinnerButton == null)
                {
                    CMessageBox.Show(Application.Current.Resources["SetStylKJSelectData"]?.ToString());
                    return;
                }
                SelectDinnerButton.type = 1;
                SelectDinnerButton.menusort = 16;
                DinnerGDButtonList.Add(SelectDinnerButton);

                for (int i = 0; i < DinnerGDButtonList.Count; i++)
                {
                    DinnerGDButtonList[i].sort = i;
                }
                DinnerButtonList.Remove(SelectDinnerButton);
                SelectDinnerButton = DinnerButtonList.FirstOrDefault();
                if (SelectDinnerButton == null)
                {
                    DinnerGDButtonIsEnabled = false;
                }
            }
            else if (type == "3")
            {
                if (SelectSnackButton == null)
                {
                    CMessageBox.Show(Application.Current.Resources["SetStylKJSelectData"]?.ToString());
                    return;
                }
                SelectSnackButton.type = 1;
                SelectSnackButton.menusort = 15;
                SnackGDButtonList.Add(SelectSnackButton);
                for (int i = 0; i < SnackGDButtonList.Count; i++)
                {
                    SnackGDButtonList[i].sort = i;
                }
                SnackButtonList.Remove(SelectSnackButton);
                SelectSnackButton = SnackButtonList.FirstOrDefault();
                if (SelectSnackButton == null)
                {
                    SnackGDButtonIsEnabled = false;
                }
            }
        }

        private void ADDCXButton(string type)
        {
            // This mirrors ADDGDButton: the selected GD button gets type 0, is appended to the
            // plain list, the plain list is renumbered from 0 and the GD list's next first item is
            // selected.
            if (type == "1")
            {
                if (SelectTablePageGDButton == null)
                {
                    CMessageBox.Show(Application.Current.Resources["SetStylPromotionsSelectData"]?.ToString());
                    return;
                }
                SelectTablePageGDButton.type = 0;
                TablePageButtonList.Add(SelectTablePageGDButton);
                for (int i = 0; i < TablePageButtonList.Count; i++)
                {
                    TablePageButtonList[i].sort = i;
                }
                TablePageGDButtonList.Remove(SelectTablePageGDButton);
                SelectTablePageGDButton = TablePageGDButtonList.FirstOrDefault();
                if (SelectTablePageGDButton == null)
                {
                    TablePageCXButtonIsEnabled = false;
                }

            }
            else if (type == "2")
            {
                if (SelectDinnerGDButton == null)
                {
                    CMessageBox.Show(Application.Current.Resources["SetStylPromotionsSelectData"]?.ToString());

                    return;
                }
                SelectDinnerGDButton.type = 0;
                SelectDinnerGDButton.menusort = 10;
                DinnerButtonList.Add(SelectDinnerGDButton);
                for (int i = 0; i < DinnerButtonList.Count; i++)
                {
                    DinnerButtonList[i].sort = i;
                }
                DinnerGDButtonList.Remove(SelectDinnerGDButton);
                SelectDinnerGDButton = DinnerGDButtonList.FirstOrDefault();
                if (SelectDinnerGDButton == null)
                {
                    DinnerCXButtonIsEnabled = false;
                }
            }
            else if (type == "3")
            {
                if (SelectSnackGDButton == null)
                {
                    CMessageBox.Show(Application.Current.Resources["SetStylPromotionsSelectData"]?.ToString());
                    return;
                }
                SelectSnackGDButton.type = 0;
                SelectSnackGDButton.menusort = 9;
                SnackButtonList.Add(SelectSnackGDButton);
                for (int i = 0; i < SnackButtonList.Count; i++)
                {
                    SnackButtonList[i].sort = i;
                }
                SnackGDButtonList.Remove(SelectSnackGDButton);
                SelectSnackGDButton = SnackGDButtonList.FirstOrDefault();
                if (SelectSnackGDButton == null)
                {
                    SnackCXButtonIsEnabled = false;
                }
            }
        }

        private void RestoreDefaultButton()
        {
            // Nothing is reset unless the user confirms with OK.
            if (CMessageBox.Show($"{Application.Current.Resources["SetStylResDefaultData"]?.ToString()}", $"{Application.Current.Resources["SetStylTipGentle"]?.ToString()}", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }

            // On the payment sub-tab, only the payment shortcut keys are reset. The saved rows are
            // deleted, the list is reloaded and the shared copy is refreshed. The quick buttons
            // are not touched.
            if (ShortcutKeyTabSelectedIndex == 6)
            {
                //重置收银方式
                _IParamBusiness.DeletePaywayShortCutKeyList();
                GetPayShortcutKeyListBySave();
                CommBusiness.PayShortcutKeyList = _IParamBusiness.GetUsabledPayShortcutKeyList();
                return;
            }

            // The default buttons are initialised only when the stored button order was deleted
            // successfully.
            if (FunctionButtonHelper.DeleteButtonSort())
            {
                FunctionButtonHelper.InitFunctionButton(false);
            }

            // The lists are rebuilt from CommBusiness.ButtonSortList, which discards any moves
            // made on screen that were not saved.
            SetComboBoxItemSource();
        }
        #endregion
    }
}
