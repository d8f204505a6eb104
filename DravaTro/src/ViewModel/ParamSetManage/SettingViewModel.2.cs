/*
 * Loads the settings screen's parameter groups, device options, reason texts, customer-display
 * images, set-meal tables and function-button layouts into bindable properties. The view edits
 * them through commands. The main parameters load on the UI dispatcher after the constructor
 * returns. Reasons, secondary-screen settings and set-meal data load only when their top tab is
 * selected. Save validates first, then writes parameters and shortcut keys locally and pushes the
 * combined parameters to the cloud on a background task. It then publishes the new values to
 * CommBusiness and stores the image list, set-meal sync files and button order. Data from a tab
 * never opened is not saved.
 */
using DravaTro.Update;
using DravaTro.View;
using DravaTro.View.ParamSetManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer;
using ComBusinessLayer.AIBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiModels.Request;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using log4net.Util;
using Models;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.MealOrder;
using Models.DtoModels.Setting;
using Models.DtoModels.WebApiResultModel;
using Models.LoginModels;
using Models.OrderModels;
using Models.SetModels;
using Newtonsoft.Json;
using SeviceLayer;
using SeviceLayer.DbService;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using StyleCommon.CommControls.CCRadioButton;
using StyleCommon.CommControls.ComboBoxs;
using StyleCommon.CommControls.CButtons;
using StyleCommon.CommControls.TextBoxs;
using StyleCommon.CommControls.StackPanels;
using StyleCommon.CommControls.Tools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;

namespace DravaTro.ViewModel.ParamSetManage
{
    /// <summary>
    /// Holds every editable setting as a DTO or collection field, each exposed through a property
    /// that raises change notification so WPF bindings refresh. The business objects created in the
    /// constructor are the only path to storage and the cloud. Shared runtime values live in
    /// CommBusiness and are overwritten only by Save, so edits stay inside this instance until
    /// then.
    /// </summary>
    public class SettingViewModel : BaseViewModel
    {
        #region 初始化
        /// <summary>
        /// The optional leftindex, when non-empty, must be an integer string: after loading it
        /// selects the shortcut-key top tab and is parsed into ShortcutKeyTabSelectedIndex. Every
        /// DTO the view binds to is created here with defaults, so bindings find objects rather
        /// than null before the deferred load runs.
        /// </summary>
        public SettingViewModel(string leftindex="") : base()
        {
            paramBll = new ParamBusiness();
            parameterApi = new ApiParameterBusiness();
            productbll = new ProductBusiness();
            reasonbll = new ReasonBusiness();
            reasonApi = new ApiReasonBusiness();
            cahsBoxbll = new CashBoxBusiness();
            // The scale business object is built from the shared CommBusiness.digitalScaleParam,
            // the value in force when the screen opens, not from the DigitalScaleParam edited
            // here.
            digitalscalebll = new DigitalScaleBusiness(CommBusiness.digitalScaleParam);
            displaybll = new DisplayBusiness();
            functionbll = new FunctionButtonHelerBusiness();
            systemparam = new SyetemParamDto();
            tableParam = new TableParamDto();
            orderdishesparam = new OrderDishesParamDto();
            aipos = new AIPosParamDto();
            CashRegisterParam = new CashRegisterParamDto();
            // In each lookup dictionary the key is the code stored in the parameter and the value
            // is the text shown in the drop-down, so the keys must stay in step with the codes the
            // parameter DTOs hold.
            SaleBillNoCaseList = new Dictionary<string, string>
            {
                { "1","收银机生成" },
                { "0","服务器生成" },
            };

            FilterTableTypeList = new Dictionary<string, string>
            {
                { "1","按餐台号范围筛选" },
                { "2","按餐台号头尾筛选" },
                { "3","显示所有" }
            };

            TimeTypeList = new Dictionary<string, string>
            {
                { "1","剩余预计时间" },
                { "0","速度倍率(1:速度正常)" },
            };


            SelectProPracticeList = new Dictionary<string, string>
            {
                 { "1","只显示已选做法"                },
                { "2","显示所有做法只能选已选做法" },
                { "0","显示所有做法,全都可以选"   },

            };

            SmallChangeTypeList = new Dictionary<string, string>
            {
                { "1","根据会计科目自动找零" },
                { "2","选择其他现金" },
                { "3","本币" },
            };
            AllDiscountFlagTypeList = new Dictionary<string, string>
            {
                { "0","按会员折扣" },
                { "1","按其他折扣(结账自动输入)" },
            };
            ProductShowTypeList = new Dictionary<string, string>
             {
                 { "0","图文" },
                { "1","文字版" },
                { "2","图片版" }
            };
            TicketLanguageList = new Dictionary<string, string>
             {
                 { "1","传统小票" },
                { "2","中英文" }
            };
            // Starts empty; LoadParamters replaces it with the installed printer names once
            // loading runs.
            PrinterDriverList = new Dictionary<string, string>();

            // Device choice lists come from DeviceService once per screen and are not refreshed
            // while the screen stays open.
            DrawerPorts = DeviceService.GetDrawerPorts();
            OpenCashierBoxCmds = DeviceService.GetOpenCashierBoxCmds();
            DisplayTypes = DeviceService.GetDisplayTypes();
            DisplayShowAmtTypes = DeviceService.GetDisplayShowAmtTypes();
            DisplayBaudRates = DeviceService.GetDisplayBaudRates();
            CardReaderPorts = DeviceService.GetCardReaderPorts();
            BaudRate = DeviceService.GetBaudRate();
            DisplayPorts = DeviceService.GetDisplayPorts();

            DigitalScalePorts = DeviceService.GetDigitalScalePorts();
            DigitalScaleTypes = DeviceService.GetDigitalScaleTypes();
            DigitalScaleBaudRates = DeviceService.GetDigitalScaleBaudRates();
            DigitalScaleUnits = DeviceService.GetDigitalScaleUnits();
            DigitalScaleModes = DeviceService.GetDigitalScaleModes();
            // The scale and shortcut-key DTOs must exist before LoadParamters, because paramBll is
            // called with these same instances rather than returning new ones.
            digitalscaleParam = new DigitalScaleParamDto();
            tableshortcutkey = new t_bi_tableshortcutkeyDto();
            poshortcutkey = new t_bi_posshortcutkeyDto();
            CarouselMapImgList = new ObservableCollection<string>();
            // The activation-code box starts editable; CheckAIVisible locks it once an activated
            // code is found.
            aicdKeyIsEnabled = true;
            // Key 0 is the placeholder entry; AIActive refuses to run while AIPosParam.Platform is
            // still 0.
            AIPlatformList=new Dictionary<int, string>()
            {
                { 0,"请选择"          },
                { 1,"爱威尊服务器"    }
             };

            // Assigning TopTabSelectedIndex through its setter runs the tab logic for index 0,
            // which only collapses the shortcut-key default panel and loads nothing.
            LeftTabSelectedIndex = 0;
            TopTabSelectedIndex = 0;
            // Kept for LoadParamters, which runs after the constructor returns and uses it to jump
            // to a shortcut-key tab.
            LeftIndex = leftindex;

            KJGNMRXSVisibility = System.Windows.Visibility.Collapsed;

            // Unless the store's miniverflag is 2, the shortcut-key tabs open on index 1 instead
            // of 0.
            if (CommBusiness.systemParam.StoreInfo.miniverflag != 2)
            {
                ShortcutKeyTabSelectedIndex = 1;

            }
            // Loading is queued rather than done inline: a pool thread marshals LoadParamters back
            // to the UI dispatcher at Background priority. The constructor therefore returns
            // before any parameter is filled, and the view can render first.
            Task.Factory.StartNew(StartLoadParamters);

            System.Drawing.Rectangle bounds = Screen.PrimaryScreen.Bounds;
            // Width left for the secondary-screen preview after fixed margins: a 1920-pixel
            // primary screen gives 1920 - 80 - 5 - 452 = 1383. It is taken once here from the
            // Windows Forms primary screen bounds.
            SecondaryScreenWidth = ((bounds.Width - 80) - 5 - 452);

        }

        /// <summary>
        /// Runs on a pool thread and only hands work back to the UI thread, since LoadParamters
        /// assigns bound properties.
        /// </summary>
        private void StartLoadParamters()
        {
            // Invoke blocks this pool thread until the load has finished on the dispatcher.
            System.Windows.Application.Current.Dispatcher.Invoke(InvokeLoadParamters, DispatcherPriority.Background);
        }

        void InvokeLoadParamters()
        {
            LoadParamters();
        }
        #endregion
        #region Filed
        IParamBusiness paramBll;
        IApiParameterBusiness parameterApi;
        IProductBusiness productbll;
        IReasonBusiness reasonbll;
        IApiReasonBusiness reasonApi;
        ICashBoxBusiness cahsBoxbll;
        IDigitalScaleBusiness digitalscalebll;
        IDisplayBusiness displaybll;
        IFunctionButtonHelerBusiness functionbll;
        SyetemParamDto systemparam;
        TableParamDto tableParam;
        OrderDishesParamDto orderdishesparam;
        AIPosParamDto aipos;
        /// <summary>
        /// Snapshot of the AI parameters taken right after loading; CheckAISettingIsModify compares
        /// against it to decide whether Save asks for a service restart.
        /// </summary>
        AIPosParamDto originalAIPosParam;
        CashRegisterParamDto cashRegisterParam;
        Dictionary<string, string> saleBillNoCaseList;
        Dictionary<string, string> filterTableTypeList;
        Dictionary<string, string> timeTypeList;
        Dictionary<string, string> selectProPracticeList;
        Dictionary<string, string> smallChangeTypeList;
        Dictionary<string, string> allDiscountFlagTypeList;
        /// <summary>
        /// Product types chosen in the discount dialog, keeping only the ticked ones; Save sends
        /// them when the all-discount settings call for it.
        /// </summary>
        List<t_bi_typeDto> typeList;
        Dictionary<string, string> productShowTypeList;
        Dictionary<string, string> ticketLanguageList;
        Dictionary<string, string> printerDriverList;
        ObservableCollection<t_bi_button_sortDto> tablePageButtonList;
        ObservableCollection<t_bi_button_sortDto> tablePageGDButtonList;
        t_bi_button_sortDto tablepagebutton;
        t_bi_button_sortDto tablepagegdbutton;
        bool tablepagegdbuttonisenabled;
        bool tablepagecxbuttonisenabled;

        ObservableCollection<t_bi_button_sortDto> dinnerButtonList;
        ObservableCollection<t_bi_button_sortDto> dinnerGDButtonList;
        t_bi_button_sortDto dinnerbutton;
        t_bi_button_sortDto dinnergdbutton;
        bool dinnergdbuttonisenabled;
        bool dinnercxbuttonisenabled;

        ObservableCollection<t_bi_button_sortDto> snackButtonList;
        ObservableCollection<t_bi_button_sortDto> snackGDButtonList;
        t_bi_button_sortDto snackbutton;
        t_bi_button_sortDto snackgdbutton;
        bool snackgdbuttonisenabled;
        bool snackcxbuttonisenabled;


        #region MealOrder
        ObservableCollection<t_mealbase_infoDto> meabaseinfolist;
        t_mealbase_infoDto selectedmealbaseinfoitem;
        ObservableCollection<t_mealorder_infoDto> meaorderlist;
        t_mealorder_infoDto selectedmealorderinfoitem;
        ObservableCollection<t_recommended_productDto> recommendedproductlist;
        t_recommended_productDto selectedrecommendedproductinfoitem;
        ObservableCollection<t_cook_infoDto> customerrequestList;
        ObservableCollection<t_short_messageDto> shortmessagelist;
        t_short_messageDto selectedShortmessageitem;
        /// <summary>
        /// Index of the set-meal grid the user is on; AddMealInfo and DeleteMealInfo switch on it,
        /// with 0, 1, 2 and 4 mapped to base, order, recommended-product and short-message rows.
        /// </summary>
        int mealidex;
        List<t_bi_typeDto> productTypeList;
        #endregion

        ObservableCollection<string> drawerPorts;

        ObservableCollection<string> openCashierBoxCmds;
        ObservableCollection<string> displayTypes;
        ObservableCollection<string> displayShowAmtTypes;
        ObservableCollection<string> displayBaudRates;
        ObservableCollection<string> cardReaderPorts;
        ObservableCollection<string> baudRate;
        ObservableCollection<string> displayPorts;
        t_bi_displaycashboxDto displaycashboxParam;
        ObservableCollection<string> digitalScalePorts;
        ObservableCollection<string> digitalScaleTypes;
        ObservableCollection<string> digitalScaleBaudRates;
        ObservableCollection<string> digitalScaleUnits;
        ObservableCollection<string> digitalScaleModes;
        DigitalScaleParamDto digitalscaleParam;

        t_bi_tableshortcutkeyDto tableshortcutkey;
        t_bi_posshortcutkeyDto poshortcutkey;

        ObservableCollection<t_bi_reason_typeDto> reasonTypeList;
        t_bi_reason_typeDto selectreasontype;
        ObservableCollection<t_bi_reason_infoDto> reasoninfoList;

        Visibility kjgnmrxsVisibility;
        bool aicdKeyIsEnabled;
        Dictionary<int, string> aiPlatformList;
        t_bi_secondaryscreen_parameterDto secondaryscreenparameter;
        double secondaryscreenwidth;

        ObservableCollection<string> carouselMapImgList;
        string currentimg;
        Visibility lbtVisibility;
        Visibility cpiImgVisibility;
        /// <summary>
        /// Drives the carousel preview; created once by InitSecondaryScreenParameter and replaced
        /// by TextChange when the interval changes.
        /// </summary>
        DispatcherTimer timer;
        /// <summary>
        /// Position in CarouselMapImgList of the image last shown by Timer_Tick.
        /// </summary>
        int currentIndex = 0;

        int leftTabSelectedIndex;
        int topTabSelectedIndex;
        int shortcutKeyTabSelectedIndex;
        #endregion
        #region UI Control
        /// <summary>
        /// 左侧标签
        /// </summary>
        public int LeftTabSelectedIndex
        {
            get
            {
                return leftTabSelectedIndex;
            }
            set
            {
                leftTabSelectedIndex = value;
                RaisePropertyChanged(() => LeftTabSelectedIndex);
            }
        }
        /// <summary>
        /// 顶部标签
        /// </summary>
        public int TopTabSelectedIndex
        {
            get
            {
                return topTabSelectedIndex;
            }
            // Selecting a top tab triggers that tab's load. Tab 1 reloads reasons from the cloud
            // on every visit, tab 3 shows the shortcut-key default panel, tab 4 rereads
            // secondary-screen settings, and tab 6 loads set-meal data on its first visit only.
            // Other indices just collapse that panel.
            set
            {
                topTabSelectedIndex = value;
                // Collapsed first so the panel stays visible only while tab 3 is the selected one.
                KJGNMRXSVisibility = System.Windows.Visibility.Collapsed;
                if (value == 1)
                {
                    LoadReason();
                }
                else if (value == 3)
                {
                    KJGNMRXSVisibility = System.Windows.Visibility.Visible;
                }
                else if (value == 4)
                {
                    InitSecondaryScreenParameter();
                }
                else if (value == 6)
                {
                    // LoadMealOrder returns at once when MealBaseInfoList is already set, so later
                    // visits keep unsaved grid edits.
                    LoadMealOrder();
                }
                RaisePropertyChanged(() => TopTabSelectedIndex);
            }
        }
        /// <summary>
        /// 快捷键标签
        /// </summary>
        public int ShortcutKeyTabSelectedIndex
        {
            get
            {
                return shortcutKeyTabSelectedIndex;
            }
            set
            {
                shortcutKeyTabSelectedIndex = value;
                RaisePropertyChanged(() => ShortcutKeyTabSelectedIndex);
            }
        }
        /// <summary>
        /// 系统参数
        /// </summary>
        public SyetemParamDto SystemParam
        {
            get
            {
                return systemparam;
            }
            set
            {
                systemparam = value;
                RaisePropertyChanged(() => SystemParam);
            }
        }
        /// <summary>
        /// 餐台参数
        /// </summary>
        public TableParamDto TableParam
        {
            get
            {
                return tableParam;
            }
            set
            {
                tableParam = value;
                RaisePropertyChanged(() => TableParam);
            }
        }
        public OrderDishesParamDto OrderDishesParam
        {
            get
            {
                return orderdishesparam;
            }
            set
            {
                orderdishesparam = value;
                RaisePropertyChanged(() => OrderDishesParam);
            }
        }
        public AIPosParamDto AIPosParam
        {
            get
            {
                return aipos;
            }
            set
            {
                aipos = value;
                RaisePropertyChanged(() => AIPosParam);
            }
        }
        public CashRegisterParamDto CashRegisterParam
        {
            get
            {
                return cashRegisterParam;
            }
            set
            {
                cashRegisterParam = value;
                RaisePropertyChanged(() => CashRegisterParam);
            }
        }
        /// <summary>
        /// The lookup dictionaries are filled once in the constructor; their setters raise no
        /// change notification.
        /// </summary>
        public Dictionary<string, string> SaleBillNoCaseList
        {
            get
            {
                return saleBillNoCaseList;
            }
            set
            {
                saleBillNoCaseList = value;
            }
        }
        public Dictionary<string, string> FilterTableTypeList
        {
            get
            {
                return filterTableTypeList;
            }
            set
            {
                filterTableTypeList = value;
            }
        }
        public Dictionary<string, string> TimeTypeList
        {
            get
            {
                return timeTypeList;
            }
            set
            {
                timeTypeList = value;
            }
        }
        public Dictionary<string, string> SelectProPracticeList
        {
            get
            {
                return selectProPracticeList;
            }
            set
            {
                selectProPracticeList = value;
            }
        }
        public Dictionary<string, string> SmallChangeTypeList
        {
            get
            {
                return smallChangeTypeList;
            }
            set
            {
                smallChangeTypeList = value;
            }
        }
        public Dictionary<string, string> AllDiscountFlagTypeList
        {
            get
            {
                return allDiscountFlagTypeList;
            }
            set
            {
                allDiscountFlagTypeList = value;
            }
        }

        /// <summary>
        /// Set by SetProductType after the discount dialog closes with OK.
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
        public Dictionary<string, string> ProductShowTypeList
        {
            get
            {
                return productShowTypeList;
            }
            set
            {
                productShowTypeList = value;
            }
        }
        public Dictionary<string, string> TicketLanguageList
        {
            get
            {
                return ticketLanguageList;
            }
            set
            {
                ticketLanguageList = value;
            }
        }
        /// <summary>
        /// Raises change notification because it is replaced after the view is bound, when
        /// LoadParamters runs.
        /// </summary>
        public Dictionary<string, string> PrinterDriverList
        {
            get
            {
                return printerDriverList;
            }
            set
            {
                printerDriverList = value;
                RaisePropertyChanged("PrinterDriverList");
            }
        }


        public ObservableCollection<t_mealbase_infoDto> MealBaseInfoList
        {
            get
            {
                return meabaseinfolist;
            }
            set
            {
                meabaseinfolist = value;
                RaisePropertyChanged("MealBaseInfoList");
            }
        }
        public t_mealbase_infoDto SelectedMealBaseInfoItem
        {
            get
            {
                return selectedmealbaseinfoitem;

            }
            set
            {
                selectedmealbaseinfoitem = value;
                RaisePropertyChanged("SelectedMealBaseInfoItem");
            }
        }

        public ObservableCollection<t_mealorder_infoDto> MealOrderInfoList
        {
            get
            {
                return meaorderlist;
            }
            set
            {
                meaorderlist = value;
                RaisePropertyChanged("MealOrderInfoList");
            }
        }
        public t_mealorder_infoDto SelectedMealOrderInfoItem
        {
            get
            {
                return selectedmealorderinfoitem;

            }
            set
            {
                selectedmealorderinfoitem = value;
                RaisePropertyChanged("SelectedMealOrderInfoItem");
            }
        }

        public ObservableCollection<t_recommended_productDto> RecommendedProductInfoList
        {
            get
            {
                return recommendedproductlist;
            }
            set
            {
                recommendedproductlist = value;
                RaisePropertyChanged("RecommendedProductInfoList");
            }
        }
        public t_recommended_productDto SelectedRecommendedProductInfoItem
        {
            get
            {
                return selectedrecommendedproductinfoitem;

            }
            set
            {
                selectedrecommendedproductinfoitem = value;
                RaisePropertyChanged("SelectedRecommendedProductInfoItem");
            }
        }

        public ObservableCollection<t_cook_infoDto> CustomerRequestList
        {
            get
            {
                return customerrequestList;
            }
            set
            {
                customerrequestList = value;
                RaisePropertyChanged("CustomerRequestList");
            }
        }

        public ObservableCollection<t_short_messageDto> ShortMessageList
        {
            get
            {
                return shortmessagelist;
            }
            set
            {
                shortmessagelist = value;
                RaisePropertyChanged("ShortMessageList");
            }
        }
        public t_short_messageDto SelectedShortMessageItem
        {
            get
            {
                return selectedShortmessageitem;

            }
            set
            {
                selectedShortmessageitem = value;
                RaisePropertyChanged("SelectedShortMessageItem");
            }
        }

        /// <summary>
        /// Bound to the set-meal tab selector. Value 3 has no case in AddMealInfo or
        /// DeleteMealInfo, so on that tab those commands add or remove no rows.
        /// </summary>
        public int MealOrderIndex
        {
            get
            {
                return mealidex;
            }
            set
            {
                mealidex = value;
                RaisePropertyChanged("MealOrderIndex");
            }
        }
        /// <summary>
        /// Product types read in LoadMealOrder and written to PRODTYPE.TXT by
        /// SaveToOrderSynchronizationFile.
        /// </summary>
        public List<t_bi_typeDto> ProductTypeList
        {
            get
            {
                return productTypeList;
            }
            set
            {
                productTypeList = value;
            }
        }
        public ObservableCollection<t_bi_reason_typeDto> ReasonTypeList
        {
            get
            {
                return reasonTypeList;
            }
            set
            {
                reasonTypeList = value;
                RaisePropertyChanged("ReasonTypeList");
            }
        }
        public t_bi_reason_typeDto SelectReasonType
        {
            get
            {
                return selectreasontype;
            }
            set
            {
                selectreasontype = value;
                RaisePropertyChanged("SelectReasonType");
            }
        }
        public ObservableCollection<t_bi_reason_infoDto> ReasonInfoList
        {
            get
            {
                return reasoninfoList;
            }
            set
            {
                reasoninfoList = value;
                RaisePropertyChanged("ReasonInfoList");
            }
        }
        /// <summary>
        /// 钱箱端口
        /// </summary>
        public ObservableCollection<string> DrawerPorts
        {
            get
            {
                return drawerPorts;
            }
            set
            {
                drawerPorts = value;
                RaisePropertyChanged("DrawerPorts");
            }
        }

        /// <summary>
        /// 钱箱开启命令
        /// </summary>
        public ObservableCollection<string> OpenCashierBoxCmds
        {
            get
            {
                return openCashierBoxCmds;
            }
            set
            {
                openCashierBoxCmds = value;
                RaisePropertyChanged("OpenCashierBoxCmds");
            }
        }
        /// <summary>
        /// 显示器显示类型
        /// </summary>
        public ObservableCollection<string> DisplayTypes
        {
            get
            {
                return displayTypes;
            }
            set
            {
                displayTypes = value;
                RaisePropertyChanged("DisplayTypes");
            }
        }

        /// <summary>
        /// 显示金额类型
        /// </summary>
        public ObservableCollection<string> DisplayShowAmtTypes
        {
            get
            {
                return displayShowAmtTypes;
            }
            set
            {
                displayShowAmtTypes = value;
                RaisePropertyChanged("DisplayShowAmtTypes");
            }
        }

        /// <summary>
        /// 显示波特率
        /// </summary>
        public ObservableCollection<string> DisplayBaudRates
        {
            get
            {
                return displayBaudRates;
            }
            set
            {
                displayBaudRates = value;
                RaisePropertyChanged("DisplayBaudRates");
            }
        }

        /// <summary>
        /// 读卡器端口
        /// </summary>
        public ObservableCollection<string> CardReaderPorts
        {
            get
            {
                return cardReaderPorts;
            }
            set
            {
                cardReaderPorts = value;
                RaisePropertyChanged("CardReaderPorts");
            }
        }
        /// <summary>
        /// 读卡器波特率
        /// </summary>
        public ObservableCollection<string> BaudRate
        {
            get
            {
                return baudRate;
            }
            set
            {
                baudRate = value;
                RaisePropertyChanged("BaudRate");
            }
        }

        /// <summary>
        /// 显示器端口
        /// </summary>
        public ObservableCollection<string> DisplayPorts
        {
            get
            {
                return displayPorts;
            }
            set
            {
                displayPorts = value;
                RaisePropertyChanged("DisplayPorts");
            }
        }

        /// <summary>
        /// 显示器参数
        /// </summary>
        public t_bi_displaycashboxDto Displaycashbox
        {
            get
            {
                return displaycashboxParam;
            }
            set
            {
                displaycashboxParam = value;
                RaisePropertyChanged("Displaycashbox");
            }
        }
        /// <summary>
        /// 电子秤端口
        /// </summary>
        public ObservableCollection<string> DigitalScalePorts
        {
            get
            {
                return digitalScalePorts;
            }
            set
            {
                digitalScalePorts = value;
                RaisePropertyChanged("DigitalScalePorts");
            }
        }
        /// <summary>
        /// 电子秤类型
        /// </summary>
        public ObservableCollection<string> DigitalScaleTypes
        {
            get
            {
                return digitalScaleTypes;
            }
            set
            {
                digitalScaleTypes = value;
                RaisePropertyChanged("DigitalScaleTypes");
            }
        }

        /// <summary>
        /// 电子秤波特率
        /// </summary>
        public ObservableCollection<string> DigitalScaleBaudRates
        {
            get
            {
                return digitalScaleBaudRates;
            }
            set
            {
                digitalScaleBaudRates = value;
                RaisePropertyChanged("DigitalScaleBaudRates");
            }
        }
        /// <summary>
        /// 单位
        /// </summary>
        public ObservableCollection<string> DigitalScaleUnits
        {
            get
            {
                return digitalScaleUnits;
            }
            set
            {
                digitalScaleUnits = value;
                RaisePropertyChanged("DigitalScaleUnits");
            }
        }

        /// <summary>
        /// 模式
        /// </summary>
        public ObservableCollection<string> DigitalScaleModes
        {
            get
            {
                return digitalScaleModes;
            }
            set
            {
                digitalScaleModes = value;
                RaisePropertyChanged("DigitalScaleModes");
            }
        }
        /// <summary>
        /// 电子秤参数
        /// </summary>
        public DigitalScaleParamDto DigitalScaleParam
        {
            get
            {
                return digitalscaleParam;
            }
            set
            {
                digitalscaleParam = value;
                RaisePropertyChanged("DigitalScaleParam");
            }
        }
        /// <summary>
        /// 餐台参数
        /// </summary>
        public t_bi_tableshortcutkeyDto TableShortcutkey
        {
            get
            {
                return tableshortcutkey;
            }
            set
            {
                tableshortcutkey = value;
                RaisePropertyChanged("TableShortcutkey");
            }
        }
        /// <summary>
        /// POS参数
        /// </summary>
        public t_bi_posshortcutkeyDto PosShortcutkey
        {
            get
            {
                return poshortcutkey;
            }
            set
            {
                poshortcutkey = value;
                RaisePropertyChanged("PosShortcutkey");
            }
        }

        /// <summary>
        /// These expression-bodied commands build a new RelayCommand each time the property is
        /// read, so the view holds whichever instance it read when binding.
        /// </summary>
        public ICommand SelectReasonTypeCommand => new RelayCommand<t_bi_reason_typeDto>(SelectReasonTypeChanged);
        public ICommand AddReasonCommand => new RelayCommand(AddReason);
        public ICommand UpdateReasonCommand => new RelayCommand<t_bi_reason_infoDto>(UpdateReason);
        public ICommand DeleteReasonCommand => new RelayCommand<t_bi_reason_infoDto>(DeleteReason);
        /// <summary>
        /// 开启钱箱命令
        /// </summary>
        public ICommand OpenCashBoxComamnd => new RelayCommand(OpenCashBox);
        /// <summary>
        /// 显示器请求命令
        /// </summary>
        public ICommand DisplayCommand => new RelayCommand(TestDisplay);

        public t_bi_secondaryscreen_parameterDto SecondaryScreenParameter
        {
            get
            {
                return secondaryscreenparameter;
            }
            set
            {
                secondaryscreenparameter = value;
                RaisePropertyChanged(() => SecondaryScreenParameter);
            }
        }

        public double SecondaryScreenWidth
        {
            get
            {
                return secondaryscreenwidth;
            }
            set
            {
                secondaryscreenwidth = value;
                RaisePropertyChanged(() => SecondaryScreenWidth);
            }
        }
        /// <summary>
        /// 宣传图片集合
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
        /// <summary>
        /// 当前显示图片
        /// </summary>
        public string CurrentImg
        {
            get
            {
                return currentimg;
            }
            set
            {
                currentimg = value;
                RaisePropertyChanged(() => CurrentImg);
            }
        }
        /// <summary>
        /// 轮播图片
        /// </summary>
        public Visibility LBTVisibility
        {
            get
            {
                return lbtVisibility;
            }
            set
            {
                lbtVisibility = value;
                RaisePropertyChanged(() => LBTVisibility);
            }
        }
        /// <summary>
        /// 菜单图片
        /// </summary>
        public Visibility CPImgVisibility
        {
            get
            {
                return cpiImgVisibility;
            }
            set
            {
                cpiImgVisibility = value;
                RaisePropertyChanged(() => CPImgVisibility);
            }
        }
        public ICommand UploadImgCommand => new RelayCommand(UploadImg);
        public ICommand DeleteImgCommand => new RelayCommand<string>(DeleteImg);
        public ICommand SelectLBTypeCommand => new RelayCommand<string>(SelectLBType);
        public ICommand TextChangeCommand => new RelayCommand(TextChange);

        public bool AICDKeyIsEnabled
        {
            get
            {
                return aicdKeyIsEnabled;
            }
            set
            {
                aicdKeyIsEnabled = value;
                RaisePropertyChanged("AICDKeyIsEnabled");
            }
        }
        public Dictionary<int, string> AIPlatformList
        {
            get
            {
                return aiPlatformList;
            }
            set
            {
                aiPlatformList = value;
            }
        }

        public ObservableCollection<t_bi_button_sortDto> TablePageButtonList
        {
            get
            {
                return tablePageButtonList;
            }
            set
            {
                tablePageButtonList = value;
                RaisePropertyChanged("TablePageButtonList");
            }
        }

        public ObservableCollection<t_bi_button_sortDto> TablePageGDButtonList
        {
            get
            {
                return tablePageGDButtonList;
            }
            set
            {
                tablePageGDButtonList = value;
                RaisePropertyChanged("TablePageGDButtonList");
            }
        }

        public t_bi_button_sortDto SelectTablePageButton
        {
            get
            {
                return tablepagebutton;
            }
            set
            {
                tablepagebutton = value;
                // Picking a candidate button enables moving it to the fixed list and disables
                // moving back. Clearing the selection to null leaves both flags as they were.
                if (value != null)
                {
                    TablePageGDButtonIsEnabled = true;
                    TablePageCXButtonIsEnabled = false;
                }
                RaisePropertyChanged("SelectTablePageButton");
            }
        }
        public t_bi_button_sortDto SelectTablePageGDButton
        {
            get
            {
                return tablepagegdbutton;
            }
            set
            {
                tablepagegdbutton = value;
                // Mirror of the candidate case: a selected fixed button can only be moved back to
                // the candidates.
                if (value != null)
                {
                    TablePageGDButtonIsEnabled = false;
                    TablePageCXButtonIsEnabled = true;
                }
                RaisePropertyChanged("SelectTablePageGDButton");
            }
        }

        public bool TablePageGDButtonIsEnabled
        {
            get
            {
                return tablepagegdbuttonisenabled;
            }
            set
            {
                tablepagegdbuttonisenabled = value;
                RaisePropertyChanged("TablePageGDButtonIsEnabled");
            }
        }

        public bool TablePageCXButtonIsEnabled
        {
            get
            {
                return tablepagecxbuttonisenabled;
            }
            set
            {
                tablepagecxbuttonisenabled = value;
                RaisePropertyChanged("TablePageCXButtonIsEnabled");
            }
        }

        public ObservableCollection<t_bi_button_sortDto> DinnerButtonList
        {
            get
            {
                return dinnerButtonList;
            }
            set
            {
                dinnerButtonList = value;
                RaisePropertyChanged("DinnerButtonList");
            }
        }

        public ObservableCollection<t_bi_button_sortDto> DinnerGDButtonList
        {
            get
            {
                return dinnerGDButtonList;
            }
            set
            {
                dinnerGDButtonList = value;
                RaisePropertyChanged("DinnerGDButtonList");
            }
        }

        public t_bi_button_sortDto SelectDinnerButton
        {
            get
            {
                return dinnerbutton;
            }
            set
            {
                dinnerbutton = value;
                // Same enable rule as the table page, applied to the dinner page lists.
                if (value != null)
                {
                    DinnerGDButtonIsEnabled = true;
                    DinnerCXButtonIsEnabled = false;
                }
                RaisePropertyChanged("SelectDinnerButton");
            }
        }
        public t_bi_button_sortDto SelectDinnerGDButton
        {
            get
            {
                return dinnergdbutton;
            }
            set
            {
                dinnergdbutton = value;
                if (value != null)
                {
                    DinnerGDButtonIsEnabled = false;
                    DinnerCXButtonIsEnabled = true;
                }
                RaisePropertyChanged("SelectDinnerGDButton");
            }
        }

        public bool DinnerGDButtonIsEnabled
        {
            get
            {
                return dinnergdbuttonisenabled;
            }
            set
            {
                dinnergdbuttonisenabled = value;
                RaisePropertyChanged("DinnerGDButtonIsEnabled");
            }
        }

        public bool DinnerCXButtonIsEnabled
        {
            get
            {
                return dinnercxbuttonisenabled;
            }
            set
            {
                dinnercxbuttonisenabled = value;
                RaisePropertyChanged("DinnerCXButtonIsEnabled");
            }
        }

        public ObservableCollection<t_bi_button_sortDto> SnackButtonList
        {
            get
            {
                return snackButtonList;
            }
            set
            {
                snackButtonList = value;
                RaisePropertyChanged("SnackButtonList");
            }
        }

        public ObservableCollection<t_bi_button_sortDto> SnackGDButtonList
        {
            get
            {
                return snackGDButtonList;
            }
            set
            {
                snackGDButtonList = value;
                RaisePropertyChanged("SnackGDButtonList");
            }
        }

        public t_bi_button_sortDto SelectSnackButton
        {
            get
            {
                return snackbutton;
            }
            set
            {
                snackbutton = value;
                // Same enable rule again, for the snack page lists.
                if (value != null)
                {
                    SnackGDButtonIsEnabled = true;
                    SnackCXButtonIsEnabled = false;
                }
                RaisePropertyChanged("SelectSnackButton");
            }
        }
        public t_bi_button_sortDto SelectSnackGDButton
        {
            get
            {
                return snackgdbutton;
            }
            set
            {
                snackgdbutton = value;
                if (value != null)
                {
                    SnackGDButtonIsEnabled = false;
                    SnackCXButtonIsEnabled = true;
                }
                RaisePropertyChanged("SelectSnackGDButton");
            }
        }

        public bool SnackGDButtonIsEnabled
        {
            get
            {
                return snackgdbuttonisenabled;
            }
            set
            {
                snackgdbuttonisenabled = value;
                RaisePropertyChanged("SnackGDButtonIsEnabled");
            }
        }

        public bool SnackCXButtonIsEnabled
        {
            get
            {
                return snackcxbuttonisenabled;
            }
            set
            {
                snackcxbuttonisenabled = value;
                RaisePropertyChanged("SnackCXButtonIsEnabled");
            }
        }
        public Visibility KJGNMRXSVisibility
        {
            get
            {
                return kjgnmrxsVisibility;
            }
            set
            {
                kjgnmrxsVisibility = value;
                RaisePropertyChanged("KJGNMRXSVisibility");
            }
        }

        /// <summary>
        /// Private holder for the constructor argument; LoadParamters parses it with int.Parse, so
        /// a non-numeric value throws there.
        /// </summary>
        string LeftIndex
        {
            get; set;
        }

        /// <summary>
        /// Save validates and persists everything; GoBack leaves the screen without saving.
        /// </summary>
        public ICommand SaveParamCommand => new RelayCommand(Save);
        public ICommand SetProductTypeDiscountComamnd => new RelayCommand(SetProductType);
        public ICommand GoBackCommand => new RelayCommand(GoBack);
        public ICommand DeleteMealInfoCommand => new RelayCommand(DeleteMealInfo);
        public ICommand AddMealInfoCommand => new RelayCommand(AddMealInfo);
        public ICommand ProductShowTypeSelectionChangedCommand => new RelayCommand(ProductShowTypeSelectionChanged);
        public ICommand AIActiveCommand => new RelayCommand(AIActive);
        public ICommand AIResetCdKeyCommand => new RelayCommand(AIResetCdKey);
        public ICommand AIUpLoadStudyDataCommand => new RelayCommand(AIUpLoadStudyData);
        /// <summary>
        /// The string argument picks the page: ADDGD takes "1", "4" or "7" and ADDCX takes "2", "5"
        /// or "8", for the table, dinner and snack lists respectively.
        /// </summary>
        public ICommand ADDGDButtonCommand => new RelayCommand<string>(AddGDButton);
        public ICommand ADDCXButtonCommand => new RelayCommand<string>(AddCXButton);
        public ICommand RestoreDefaultCommand => new RelayCommand(RestoreDefault);
        public ICommand SelectedButtonCommand => new RelayCommand<t_bi_button_sortDto>(SelectedButton);
        /// <summary>
        /// Receives the clicked Button itself; ShowTips reads its Tag to choose the help text.
        /// </summary>
        public ICommand ShowTipsCommand => new RelayCommand<object>(ShowTips);
        #endregion

        #region Methods
        #region 加载
        /// <summary>
        /// Builds the printer choices with an empty-key placeholder first, then one entry per
        /// installed printer, using the name as both key and label. If enumeration throws, the
        /// error is logged and the entries gathered so far are returned, so the result holds at
        /// least the placeholder.
        /// </summary>
        public Dictionary<string, string> GetPrnNameList()
        {
            Dictionary<string, string> lv = new Dictionary<string, string>();
            try
            {
                lv.Add("", "请选择");
                foreach (string item in PrinterSettings.InstalledPrinters)
                {
                    lv.Add(item, item);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取打印机列表出现异常：" + ex.Message);
            }
            return lv;
        }

        /// <summary>
        /// 加载参数
        /// </summary>
        void LoadParamters()
        {
            // Category codes "8", "9", "10", "11" and "21" and the two constants are the same ones
            // Save writes under, which is what lets a saved value come back on the next load. Each
            // call works on the instance already bound to the view.
            paramBll.LoadParameter(SystemParam, "8");
            paramBll.LoadParameter(TableParam, "9");
            paramBll.LoadParameter(DigitalScaleParam, Constants.SYS_DigitalScaleParam);
            paramBll.LoadParameter(OrderDishesParam, "10");
            paramBll.LoadParameter(CashRegisterParam, "11");
            paramBll.LoadShortcutKeyParameter(TableShortcutkey, Constants.SYS_TableshortcutKeyPARAMETER);
            paramBll.LoadShortcutKeyParameter(PosShortcutkey, Constants.SYS_PoshortcutKeyPARAMETER);
            paramBll.LoadParameter(AIPosParam, "21");
            // Display and cash-box settings come back as an object that replaces Displaycashbox;
            // Save writes it back with UpdateDisplayCashBox.
            GetDisplayCashbox();
            PrinterDriverList = GetPrnNameList();
            // The snapshot is cloned after loading so later edits to AIPosParam do not reach it.
            // CheckAIVisible then overwrites CDKey, a field the snapshot comparison does not look
            // at.
            originalAIPosParam = AIPosParam.DeepClone();
            CheckAIVisible();
            // Button lists are built at load time rather than on tab selection, because Save
            // writes them on every save.
            InitButtonSort();
            // When the screen was opened with a shortcut-key tab index, the jump happens only
            // after the data is loaded. For example, leftindex "2" selects top tab 3 and shortcut
            // tab 2.
            if (!string.IsNullOrWhiteSpace(LeftIndex))
            {
                TopTabSelectedIndex = 3;
                ShortcutKeyTabSelectedIndex = int.Parse(LeftIndex);
            }
        }

        /// <summary>
        /// Runs once per screen. Read errors are swallowed. Every list then gets at least one blank
        /// row and is numbered from 1, so the grids open editable.
        /// </summary>
        void LoadMealOrder()
        {
            if (MealBaseInfoList == null)
            {
                try
                {
                    MealBaseInfoList = productbll.GetMealBaseInfo()?.ToObservableCollection();
                    MealOrderInfoList = productbll.GetMealOrderInfo()?.ToObservableCollection();
                    RecommendedProductInfoList = productbll.GetRecommendedProductInfo()?.ToObservableCollection();
                    ShortMessageList = productbll.GetShortMessage()?.ToObservableCollection();
                    ProductTypeList = productbll.GetBindTypeList();
                }
                catch { }
                MealBaseInfoList = MealBaseInfoList ?? new ObservableCollection<t_mealbase_infoDto>();
                MealOrderInfoList = MealOrderInfoList ?? new ObservableCollection<t_mealorder_infoDto>();
                RecommendedProductInfoList = RecommendedProductInfoList ?? new ObservableCollection<t_recommended_productDto>();
                ShortMessageList = ShortMessageList ?? new ObservableCollection<t_short_messageDto>();
                IfDataSourceIsNullInitAnEmptyData();
                RefreshMealOrderInfo();
            }
        }

        /// <summary>
        /// 保存参数
        /// </summary>
        void Save()
        {
            // Validation runs first; on failure nothing is written locally or sent.
            if (!CheckDate())
            {
                return;
            }
            List<t_bi_parameter> paramsList = new List<t_bi_parameter>();
            List<t_bi_shortcutkey> shortcutkeyList = new List<t_bi_shortcutkey>();
            // Each DTO's public properties are enumerated by reflection, so a property added to a
            // DTO is saved without changes here.
            PropertyInfo[] syetemparamPros = SystemParam.GetType().GetProperties();
            PropertyInfo[] tableparamPros = TableParam.GetType().GetProperties();
            PropertyInfo[] digitalscaleparampros = DigitalScaleParam.GetType().GetProperties();
            PropertyInfo[] orderdishesparampros = OrderDishesParam.GetType().GetProperties();
            PropertyInfo[] cashregisterparampros = CashRegisterParam.GetType().GetProperties();
            PropertyInfo[] tableshortcutkeyPros = TableShortcutkey.GetType().GetProperties();
            PropertyInfo[] poshortcutkeyPros = PosShortcutkey.GetType().GetProperties();
            PropertyInfo[] aiposparamPros = AIPosParam.GetType().GetProperties();
            // Each group is written under its category code; only properties with non-null values
            // become rows.
            PropertyDelValDto(paramsList, syetemparamPros, SystemParam, "8");
            PropertyDelValDto(paramsList, tableparamPros, TableParam, "9");
            PropertyDelValDto(paramsList, digitalscaleparampros, DigitalScaleParam, Constants.SYS_DigitalScaleParam);
            PropertyDelValDto(paramsList, orderdishesparampros, OrderDishesParam, "10");
            PropertyDelValDto(paramsList, cashregisterparampros, CashRegisterParam, "11");
            // Shortcut keys go into a separate list and table, filled by
            // paramBll.SetShortcutkeyParam.
            paramBll.SetShortcutkeyParam(shortcutkeyList, tableshortcutkeyPros, TableShortcutkey, Constants.SYS_TableshortcutKeyPARAMETER);
            paramBll.SetShortcutkeyParam(shortcutkeyList, poshortcutkeyPros, PosShortcutkey, Constants.SYS_PoshortcutKeyPARAMETER);
            PropertyDelValDto(paramsList, aiposparamPros, AIPosParam, "21");
            // Local writes finish before the cloud sync starts, so the local store holds the new
            // values even if the cloud call later fails.
            paramBll.UpdateParameter(paramsList);
            paramBll.UpdateShortcutkeyParameter(shortcutkeyList);
            paramBll.UpdateDisplayCashBox(Displaycashbox);
            // The cloud payload references the same DTO instances the view edits, not copies, so
            // the background task sends whatever they hold when it runs.
            var allparam = new AllParamDto()
            {
                systemParam = SystemParam,
                orderDishesParam = OrderDishesParam,
                tableParam = TableParam,
                cashRegisterParam = CashRegisterParam,
                aiPosParam = AIPosParam
            };

            Task.Factory.StartNew(() =>
            {
                // Product type discounts go out only when AllDiscountFlag is 0 and
                // AllDiscountFlagType is "0", and only if the dialog produced a non-empty
                // TypeList. Failures here and in SetParams are only logged; the user still sees
                // the success message.
                if (CashRegisterParam.AllDiscountFlag == 0 && CashRegisterParam.AllDiscountFlagType == "0")
                {
                    if (TypeList != null && TypeList.Count > 0)
                    {
                        productbll.UpdateProductTypeList(TypeList);
                        BusinessResult typeresult = parameterApi.SetProTypeDiscount(TypeList);
                        if (!typeresult.Success)
                        {
                            Log4NetService.NotesToFile(typeresult.Message);
                        }
                    }
                }
                BusinessResult result = parameterApi.SetParams(allparam);
                if (!result.Success)
                {
                    Log4NetService.NotesToFile(result.Message);
                }
            });

            // Publishing to CommBusiness makes the rest of the application use the new values at
            // once. XamlBindingHelper is re-initialised with the table, ordering and cashier
            // groups.
            CommBusiness.cashRegisterParam = CashRegisterParam;
            CommBusiness.tableParam = TableParam;
            CommBusiness.mSystemParam = SystemParam;
            CommBusiness.orderDishesParam = OrderDishesParam;
            CommBusiness.displayCashboxParam = Displaycashbox;
            CommBusiness.digitalScaleParam = DigitalScaleParam;
            CommBusiness.aiPosParam = AIPosParam;
            XamlBindingHelper.Init(CommBusiness.tableParam, CommBusiness.orderDishesParam, CommBusiness.cashRegisterParam);
            // SecondaryScreenParameter is set only after tab 4 was opened, so its settings are
            // saved only then. The images are joined with commas, the separator
            // InitSecondaryScreenParameter splits on: ["a.jpg", "b.jpg"] becomes "a.jpg,b.jpg". An
            // empty list stores a null imgs.
            if (SecondaryScreenParameter != null)
            {
                SecondaryScreenParameter.sid = CommBusiness.SID;
                SecondaryScreenParameter.spid = CommBusiness.SPID;
                if (CarouselMapImgList != null)
                {
                    string imgs = string.Join(",", CarouselMapImgList);
                    SecondaryScreenParameter.imgs = CarouselMapImgList.Count > 0 ? imgs : null;
                }
                paramBll.UpdateSecondaryscreenParameter(SecondaryScreenParameter);
            }

            // MealBaseInfoList is non-null only after tab 6 was opened, so the set-meal tables and
            // sync files are rewritten only then.
            mealInfoSaveFailed = false;
            if (MealBaseInfoList != null)
            {
                SaveToOrderSynchronizationFile();
            }
            // Sends an empty string under Constants.EnablingNackgroundMsg through the MVVM Light
            // messenger to whatever recipients registered that token.
            Messenger.Default.Send("", Constants.EnablingNackgroundMsg);

            // All six button lists, candidates and fixed alike, are written together as one
            // replacement of table t_bi_button_sort. The shared ButtonSortList is updated only
            // when that write succeeds.
            List<t_bi_button_sortDto> butlist = new List<t_bi_button_sortDto>();
            butlist.AddRange(TablePageButtonList.ToList());
            butlist.AddRange(TablePageGDButtonList.ToList());
            butlist.AddRange(DinnerButtonList.ToList());
            butlist.AddRange(DinnerGDButtonList.ToList());
            butlist.AddRange(SnackButtonList.ToList());
            butlist.AddRange(SnackGDButtonList.ToList());
            var result1 = DbHelper.DbContext.From<t_bi_button_sortDto>().ReplaceData<t_bi_button_sortDto>("t_bi_button_sort", "", butlist);
            if (!result1)
            {
                Log4NetService.NotesToFile("保存按钮顺序错误");
            }
            else
            {
                CommBusiness.ButtonSortList = butlist;
            }

            // A change to the AI open or study-mode flag calls for a service restart, so the
            // success message differs.
            if (mealInfoSaveFailed)
            {
                CMessageBox.Show("套餐同步文件保存失败，请重试！", 3, "");
            }
            else if (CheckAISettingIsModify())
            {
                CMessageBox.ShowOK("设置成功，请重启服务以生效再结算。", "", 3);
            }
            else
            {
                CMessageBox.ShowOK("设置成功", "", 3);
            }
        }

        /// <summary>
        /// Only OpenFlag and StudyModeFlag count as changes; the code, platform and other AI fields
        /// do not. If no snapshot was taken, the conditional access yields null, which compares as
        /// different from any non-null current value.
        /// </summary>
        bool CheckAISettingIsModify()
        {
            if(originalAIPosParam?.OpenFlag!=AIPosParam.OpenFlag)
            {
                return true;
            }

            if (originalAIPosParam?.StudyModeFlag != AIPosParam.StudyModeFlag)
            {
                return true;
            }


            return false;
        }

        /// <summary>
        /// 套餐同步文件保存是否失败
        /// </summary>
        bool mealInfoSaveFailed;

        /// <summary>
        /// 保存套餐同步文件
        /// </summary>
        void SaveToOrderSynchronizationFile()
        {
            try
            {
                // Delete-all then insert, so rows removed from the grids also disappear from
                // storage.
                productbll.DeleteAllMealInfo();
                productbll.InsertMealBaseInfo(MealBaseInfoList.ToList());
                productbll.InsertMealOrderInfo(MealOrderInfoList.ToList());
                productbll.InsertRecommendedProductInfo(RecommendedProductInfoList.ToList());
                productbll.InsertShortMessage(ShortMessageList.ToList());

                string mealtext = "";
                // STORE.TXT holds just the store name from the shared system parameters.
                CommBusiness.MealOrderSaveFile("STORE.TXT", CommBusiness.systemParam.StoreInfo.name);
                foreach (t_mealbase_infoDto item in MealBaseInfoList)
                {
                    // Base line: mealbaseno at width 1, a blank field at width 1, then comno at
                    // width 4.
                    mealtext = mealtext + StringExtensions.SubStringByCharRight(item.mealbaseno, 1, " ") + StringExtensions.SubStringByCharRight("", 1, " ") + StringExtensions.SubStringByCharRight(item.comno, 4, " ") + "\r\n";
                }
                CommBusiness.MealOrderSaveFile("MEALBASE.TXT", mealtext);
                mealtext = "";
                foreach (t_mealorder_infoDto item in MealOrderInfoList)
                {
                    // Order line: mealorderno at width 3, a blank field at width 1, then
                    // mealbaseno at width 1.
                    mealtext = mealtext + StringExtensions.SubStringByCharRight(item.mealorderno, 3, " ") + StringExtensions.SubStringByCharRight("", 1, " ") + StringExtensions.SubStringByCharRight(item.mealbaseno, 1, " ") + "\r\n";
                }
                CommBusiness.MealOrderSaveFile("MEALORDER.TXT", mealtext);

                string text = "";
                // Products are queried with an empty filter, and their names are keyed by product
                // id for the spelling lookup. A repeated id makes Dictionary.Add throw, which
                // skips the remaining files through the catch below.
                List<t_bi_productDto> productlist = productbll.QueryProductMore("");
                Dictionary<string, string> productnames = new Dictionary<string, string>();
                if (productlist != null)
                {
                    foreach (t_bi_productDto item in productlist)
                    {
                        productnames.Add(item.productid.ToString(), item.name);
                    }
                    Dictionary<string, string> spells = new Dictionary<string, string>();
                    if (productnames.Count() > 0)
                    {
                        // Spellings are requested only when at least one product exists.
                        spells = CommBusiness.GetChineseSpell(productnames);
                    }
                    foreach (t_bi_productDto item in productlist)
                    {
                        // The default spell is one blank; TryGetValue looks up the upper-cased id,
                        // so spelling keys are matched in that form.
                        string spell = " ";
                        if (spells != null && spells.Count() > 0)
                        {
                            spells.TryGetValue(item.productid.ToUpper(), out spell);
                        }
                        // Product line: code at width 5 filled with "0", type id at width 2, name
                        // at width 20, price in two-decimal form at width 9 (12.5 becomes "12.50"
                        // before sizing), unit twice at width 4, a literal "0", 45 blank
                        // characters, and the upper-cased spelling at width 10.
                        text = text + StringExtensions.SubStringByCharLeft(item.code, 5, "0")
                            + StringExtensions.SubStringByCharRight(item.typeid.ToString(), 2, " ")
                            + StringExtensions.SubStringByCharRight(item.name, 20, " ")
                            + StringExtensions.SubStringByCharLeft(item.sellprice.ToString("F2"), 9, " ")
                            + StringExtensions.SubStringByCharRight(item.unit, 4, " ")
                            + StringExtensions.SubStringByCharRight(item.unit, 4, " ")
                            + "0"
                            + StringExtensions.SubStringByCharRight("", 45, " ")
                            + StringExtensions.SubStringByCharRight((spell ?? " ").ToUpper(), 10, " ")
                            + "\r\n";
                    }
                    CommBusiness.MealOrderSaveFile("PRODUCT.TXT", text);
                }

                text = "";
                if (ProductTypeList != null)
                {
                    foreach (t_bi_typeDto item in ProductTypeList)
                    {
                        // Type line: code at width 2 filled with "0", then name at width 10.
                        text = text + StringExtensions.SubStringByCharLeft(item.code, 2, "0") + StringExtensions.SubStringByCharRight(item.name, 10, " ") + "\r\n";
                    }
                    CommBusiness.MealOrderSaveFile("PRODTYPE.TXT", text);
                }

                // These files are written with empty text on every save.
                CommBusiness.MealOrderSaveFile("COMBGROUP.TXT", "");
                CommBusiness.MealOrderSaveFile("COMBSET.TXT", "");

                text = "";
                if (RecommendedProductInfoList != null)
                {
                    foreach (t_recommended_productDto item in RecommendedProductInfoList)
                    {
                        // A null code or name stays null, and concatenating null adds nothing, so
                        // such a row still produces its line break.
                        string code = item.recommproductcode == null ? null : StringExtensions.SubStringByCharLeft(item.recommproductcode.ToString(), 2, " ");
                        string name = item.recommproductname == null ? null : StringExtensions.SubStringByCharRight(item.recommproductname, 20, " ");
                        text = text + code + name + "\r\n";
                    }
                    CommBusiness.MealOrderSaveFile("RECOMMEND.TXT", text);
                }

                CommBusiness.MealOrderSaveFile("COOK.TXT", "");
                CommBusiness.MealOrderSaveFile("REASON.TXT", "");

                text = "";
                if (ShortMessageList != null)
                {
                    foreach (t_short_messageDto item in ShortMessageList)
                    {
                        // Short-message codes are sized to width 2 with "0" fill, and contents to
                        // width 20 with blanks.
                        string code = item.messagecode == null ? null : StringExtensions.SubStringByCharLeft(item.messagecode.ToString(), 2, "0");
                        string content = item.messagecontent == null ? null : StringExtensions.SubStringByCharRight(item.messagecontent, 20, " ");
                        text = text + code + content + "\r\n";
                    }
                    CommBusiness.MealOrderSaveFile("SHORTMSG.TXT", text);
                }

                CommBusiness.MealOrderSaveFile("TABLE.TXT", "");
            }
            catch (Exception ex)
            {
                mealInfoSaveFailed = true;
                Log4NetService.NotesToFile("保存套餐同步文件出现异常：" + ex.Message);
            }
            RefreshMealOrderInfo();
        }

        /// <summary>
        /// 属性赋值
        /// </summary>
        /// <param name="list"></param>
        /// <param name="pros"></param>
        /// <param name="obj"></param>
        /// <param name="type"></param>
        void PropertyDelValDto(List<t_bi_parameter> list, PropertyInfo[] pros, object obj, string type)
        {
            foreach (PropertyInfo item in pros)
            {
                string propertyCode = item.Name;
                string propertyValue = "";

                object str1 = item.GetValue(obj, null);
                if (str1 != null)
                {
                    propertyValue = str1.ToString();
                    t_bi_parameter dto = new t_bi_parameter();
                    dto.sid = CommBusiness.GetSID();
                    dto.spid = CommBusiness.GetSPID();
                    dto.code = propertyCode;
                    dto.value = propertyValue;
                    dto.type = type;
                    list.Add(dto);
                }
            }
        }

        /// <summary>
        /// Opens the discount dialog modally over OwnerWindow. Only OK replaces TypeList, keeping
        /// just the types ticked there; Cancel keeps the earlier choice.
        /// </summary>
        void SetProductType()
        {
            ProductTypeDiscountView productbtypediscountview = new ProductTypeDiscountView();
            if (productbtypediscountview.ShowDialog(OwnerWindow) == true)
            {
                ProductTypeDiscountViewModel viewmodel = productbtypediscountview.DataContext as ProductTypeDiscountViewModel;
                TypeList = viewmodel.TypeList.Where(i => i.IsSelected).ToList();
            }
        }

        /// <summary>
        /// Shows a message and returns false on the first broken rule. With MasterSelectTable "1",
        /// both filter bounds must be non-blank. Set-meal numbers and composition numbers must each
        /// be unique across MealBaseInfoList: mealbaseno values "A", "A", "B" give 2 groups for 3
        /// rows and fail. Nulls group together, so two blank numbers also count as a duplicate.
        /// </summary>
        bool CheckDate()
        {
            if (SystemParam.MasterSelectTable == "1")
            {
                if (string.IsNullOrWhiteSpace(SystemParam.FilterTableStart) || string.IsNullOrWhiteSpace(SystemParam.FilterTableEnd))
                {
                    CMessageBox.Show("餐台过滤范围起终台号不能为空", 3, "");
                    return false;
                }
            }
            if (MealBaseInfoList != null)
            {
                if (MealBaseInfoList.GroupBy(i => new { i.mealbaseno }).Count() != MealBaseInfoList.Count())
                {
                    CMessageBox.Show("[套餐号不能有重复]\r\n请检查!", 3, "");
                    return false;
                }
            }
            if (MealBaseInfoList != null)
            {
                if (MealBaseInfoList.GroupBy(i => new { i.comno }).Count() != MealBaseInfoList.Count())
                {
                    CMessageBox.Show("[构成号不能有重复]\r\n请检查!", 3, "");
                    return false;
                }
            }
            return true;

        }
        #endregion

        #region 理由设置
        /// <summary>
        /// Reason data comes from the cloud API, not the local store. On success the first type is
        /// selected and its reasons are loaded. An empty or failed result leaves the previous lists
        /// in place.
        /// </summary>
        void LoadReason()
        {
            BusinessResult result = reasonApi.GetReasonTypeList();
            if (result.Success)
            {
                ReasonTypeList = (result.Data as List<t_bi_reason_typeDto>).ToObservableCollection();
                if (ReasonTypeList != null && ReasonTypeList.Count > 0)
                {
                    SelectReasonType = ReasonTypeList.FirstOrDefault();
                    LoadReasonList(SelectReasonType.typeid);
                }
            }
        }

        /// <summary>
        /// A failed call keeps the current ReasonInfoList.
        /// </summary>
        void LoadReasonList(string typeid)
        {
            BusinessResult result = (reasonApi.GetReasonList(typeid));
            if (result.Success)
            {
                ReasonInfoList = (result.Data as List<t_bi_reason_infoDto>).ToObservableCollection();
            }
        }

        /// <summary>
        /// Null arrives when the selection is cleared, and there is then no type to load.
        /// </summary>
        void SelectReasonTypeChanged(t_bi_reason_typeDto t)
        {
            if (t == null)
            {
                return;
            }
            LoadReasonList(t.typeid);

        }
        /// <summary>
        /// A type must be selected because the new reason is created with that type's typeid.
        /// </summary>
        void AddReason()
        {
            if (SelectReasonType == null)
            {
                CMessageBox.Show("请选择理由类型", 3, "");
                return;
            }
            ShowReasonView(0, null);
        }

        void UpdateReason(t_bi_reason_infoDto t)
        {
            ShowReasonView(1, t);
        }

        /// <summary>
        /// actionType 0 creates a blank reason in the selected type; any other value edits the
        /// given model. After OK, the dialog's view model supplies the reason to add or update
        /// through the cloud API. On success the list is reloaded and copied locally; on failure
        /// the API message is shown.
        /// </summary>
        void ShowReasonView(int actionType, t_bi_reason_infoDto model)
        {
            SetAddReasonView adreasonview = null;
            if (actionType == 0)
            {
                adreasonview = new SetAddReasonView(actionType, new t_bi_reason_infoDto() { typeid = SelectReasonType.typeid });
            }
            else
            {
                adreasonview = new SetAddReasonView(actionType, model);
            }
            if (adreasonview.ShowDialog(OwnerWindow) == true)
            {
                var addviewmodel = (adreasonview.DataContext as SetAddReasonViewModel);
                BusinessResult result = null;
                if (actionType == 0)
                {
                    result = reasonApi.AddReasonInfo(addviewmodel.Reasoninfo);
                }
                else
                {
                    result = reasonApi.UpdateReasonInfo(addviewmodel.Reasoninfo);
                }
                if (result.Success)
                {
                    if (actionType == 0)
                    {
                        CMessageBox.Show("理由添加成功", 3, "");
                    }
                    else
                    {
                        CMessageBox.Show("理由编辑成功", 3, "");
                    }

                    Refresh();
                }
                else
                {
                    CMessageBox.Show(result.Message, 3, "");
                }
            }
        }

        /// <summary>
        /// Reloads the selected type's reasons from the cloud and replaces the local copy with the
        /// same list, keeping both in step after an add or edit.
        /// </summary>
        void Refresh()
        {
            BusinessResult result = (reasonApi.GetReasonList(SelectReasonType.typeid));
            if (result.Success)
            {
                List<t_bi_reason_infoDto> list = result.Data as List<t_bi_reason_infoDto>;
                ReasonInfoList = (list).ToObservableCollection();
                reasonbll.ReplaceReason(list);
            }
        }

        /// <summary>
        /// Asks for confirmation and deletes in the cloud first. Only on success does it remove the
        /// local row by id and code and reload the displayed list. Unlike Refresh, the local reason
        /// table is not replaced here.
        /// </summary>
        void DeleteReason(t_bi_reason_infoDto t)
        {
            var result = CMessageBox.Show("是否确认删除该理由？", "", CMessageBoxButton.YesNo);
            if (result != CMessageBoxResult.Yes)
            {
                return;
            }
            BusinessResult result1 = reasonApi.DeleteReasonInfo(t);
            if (result1.Success)
            {
                CMessageBox.Show("理由删除成功", 3, "");
                reasonbll.DeleteReason(t.id, t.code);
                BusinessResult result2 = (reasonApi.GetReasonList(SelectReasonType.typeid));
                if (result2.Success)
                {
                    List<t_bi_reason_infoDto> list = result2.Data as List<t_bi_reason_infoDto>;
                    ReasonInfoList = (list).ToObservableCollection();
                }
            }
            else
            {
                CMessageBox.Show(result1.Message, 3, "");
            }
        }
        #endregion

        void GetDisplayCashbox()
        {
            Displaycashbox = paramBll.GetDisplayCashBox();
        }


        #region 测试显示器 开启钱箱
        /// <summary>
        /// 显示器请求
        /// </summary>
        void TestDisplay()
        {
            if (CommBusiness.displayCashboxParam.DisplayShowAmtType == "1")
            {
                displaybll.DisplayHandle("0.00", DisplayInfoType.Welcome);
            }
            else
            {
                displaybll.DisplayHandle("0.00", DisplayInfoType.ShutDown);
            }

        }

        /// <summary>
        /// Opens the drawer through the cash-box business object.
        /// </summary>
        void OpenCashBox()
        {
            cahsBoxbll.PushCashBoxHandle();
        }
        #endregion

        /// <summary>
        /// 判断是否存在该快捷键
        /// </summary>
        /// <param name="textboxkey"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool CheckIsExist(String textboxkey, string type)
        {
            PropertyInfo[] tableshortcutkeyPros = TableShortcutkey.GetType().GetProperties();
            PropertyInfo[] poshortcutkeyPros = PosShortcutkey.GetType().GetProperties();

            if (type == Constants.SYS_TableshortcutKeyPARAMETER)
            {
                foreach (PropertyInfo item in tableshortcutkeyPros)
                {
                    if (item.GetValue(TableShortcutkey, null).ToString() == textboxkey)
                    {
                        return false;
                    }
                }
                return true;
            }

            if (type == Constants.SYS_PoshortcutKeyPARAMETER)
            {
                foreach (PropertyInfo item in poshortcutkeyPros)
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

        /// <summary>
        /// Runs on every visit to tab 4 and replaces SecondaryScreenParameter with the stored one,
        /// so unsaved edits there are discarded when the tab is reopened. A null result is replaced
        /// with a new DTO.
        /// </summary>
        public void InitSecondaryScreenParameter()
        {
            SecondaryScreenParameter = paramBll.GetSecondaryscreenParameter();
            if (SecondaryScreenParameter == null)
            {
                SecondaryScreenParameter = new t_bi_secondaryscreen_parameterDto();
            }
            else if (SecondaryScreenParameter.imgs != null)
            {
                // Stored imgs is a comma-separated list, so "a.jpg,b.jpg" yields two entries. When
                // imgs is null or no record exists, the existing CarouselMapImgList stays.
                string[] sArray = SecondaryScreenParameter.imgs.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                CarouselMapImgList = sArray.ToObservableCollection();
            }

            // prderdisplay 0 shows the carousel preview; any other value shows the menu image.
            if (SecondaryScreenParameter.prderdisplay == 0)
            {
                LBTVisibility = System.Windows.Visibility.Visible;
                CPImgVisibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                LBTVisibility = System.Windows.Visibility.Collapsed;
                CPImgVisibility = System.Windows.Visibility.Visible;
            }
            // The timer is created only once, with the interval read now; later interval edits
            // reach it only through TextChange.
            if (timer == null)
            {
                timer = new System.Windows.Threading.DispatcherTimer();
                timer.Interval = TimeSpan.FromSeconds(SecondaryScreenParameter.interval);
                timer.Tick += Timer_Tick;
                timer.Start();
            }
        }

        /// <summary>
        /// Refuses when three pictures are already listed. Otherwise it copies the chosen JPEG into
        /// a SecondaryScreen folder under the application directory. The copy gets a new name of 20
        /// digits (date-time to the second plus six fractional digits) and the original extension.
        /// Only the file name, not its path, is added to the list that Save joins into imgs.
        /// </summary>
        void UploadImg()
        {
            if (CarouselMapImgList.Count == 3)
            {
                CMessageBox.Show("最多上传3张图片", 3, "");
                return;
            }
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = @"图片文件|*.jpg";
                dialog.Title = @"请选择您需要上传的图片(仅限3张,超过3张将删除最早一张)";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    string path = dialog.FileName;
                    string fileExtension = System.IO.Path.GetExtension(dialog.SafeFileName);
                    string fileImgName = DateTime.Now.ToString("yyyyMMddHHmmssffffff") + fileExtension;
                    string rootDir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SecondaryScreen");
                    if (!Directory.Exists(rootDir))
                    {
                        Directory.CreateDirectory(rootDir);
                    }
                    CarouselMapImgList.Add(fileImgName);
                    string fileImgRootPath = System.IO.Path.Combine(rootDir, System.IO.Path.GetFileName(fileImgName));
                    // overwrite is true, so a copy onto an existing name replaces that file.
                    File.Copy(path, fileImgRootPath, true);
                }
            }
        }
        /// <summary>
        /// Walks backwards so removing an entry does not shift the ones still to be checked, and
        /// every entry equal to t goes. The copied file stays in the folder.
        /// </summary>
        void DeleteImg(string t)
        {
            for (int i = CarouselMapImgList.Count - 1; i >= 0; i--)
            {
                if (CarouselMapImgList[i] == t)
                {
                    CarouselMapImgList.Remove(CarouselMapImgList[i]);
                }
            }
        }

        /// <summary>
        /// Argument "1" shows the carousel and anything else the menu image; only visibility
        /// changes here.
        /// </summary>
        void SelectLBType(string t)
        {
            if (t == "1")
            {
                LBTVisibility = System.Windows.Visibility.Visible;
                CPImgVisibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                LBTVisibility = System.Windows.Visibility.Collapsed;
                CPImgVisibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// 定时器计算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Timer_Tick(object sender, EventArgs e)
        {
            if (CarouselMapImgList == null || CarouselMapImgList.Count == 0)
            {
                return;
            }
            currentIndex = currentIndex + 1;
            if (currentIndex >= CarouselMapImgList.Count)
            {
                currentIndex = 0;
            }
            CurrentImg = CarouselMapImgList[currentIndex];
        }

        /// <summary>
        /// The old timer is stopped before a new one is built with the current interval, so only
        /// one timer ticks. The null guard also covers timer, since InitSecondaryScreenParameter
        /// sets both.
        /// </summary>
        void TextChange()
        {
            if (SecondaryScreenParameter == null)
            {
                return;
            }
            timer.Stop();
            timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(SecondaryScreenParameter.interval);
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        /// <summary>
        /// 返回
        /// </summary>
        void GoBack()
        {
            Program.MainViewModel.BackDefaultPage();
        }

        /// <summary>
        /// 删除套餐信息
        /// </summary>
        void DeleteMealInfo()
        {
            switch (MealOrderIndex)
            {
                case 0:
                    if (MealBaseInfoList.Count > 0)
                    {
                        MealBaseInfoList.Remove(SelectedMealBaseInfoItem);
                    }
                    break;
                case 1:
                    if (MealOrderInfoList.Count > 0)
                    {
                        MealOrderInfoList.Remove(SelectedMealOrderInfoItem);
                    }
                    break;
                case 2:
                    if (RecommendedProductInfoList.Count > 0)
                    {
                        RecommendedProductInfoList.Remove(SelectedRecommendedProductInfoItem);
                    }
                    break;
                case 4:
                    if (ShortMessageList.Count > 0)
                    {
                        ShortMessageList.Remove(SelectedShortMessageItem);
                    }
                    break;
            }
            // Every grid must keep a row: if any list is now empty, it gets a blank row again and
            // the user is told. Rows are then renumbered.
            if (MealBaseInfoList.Count <= 0 || MealOrderInfoList.Count <= 0 || RecommendedProductInfoList.Count <= 0 || ShortMessageList.Count <= 0)
            {
                IfDataSourceIsNullInitAnEmptyData();
                CMessageBox.Show("最少保留一行数据", 3, "");
            }
            RefreshMealOrderInfo();
        }
        /// <summary>
        /// 添加套餐信息
        /// </summary>
        void AddMealInfo()
        {
            switch (MealOrderIndex)
            {
                case 0:
                    SelectedMealBaseInfoItem = new t_mealbase_infoDto()
                    {
                        sid = CommBusiness.GetSID(),
                        spid = CommBusiness.GetSPID(),
                        recno = MealBaseInfoList.Count() + 1,
                    };
                    MealBaseInfoList.Add(SelectedMealBaseInfoItem);
                    break;
                case 1:
                    SelectedMealOrderInfoItem = new t_mealorder_infoDto()
                    {
                        sid = CommBusiness.GetSID(),
                        spid = CommBusiness.GetSPID(),
                        recno = MealOrderInfoList.Count() + 1,
                    };
                    MealOrderInfoList.Add(SelectedMealOrderInfoItem);
                    break;
                case 2:
                    SelectedRecommendedProductInfoItem = new t_recommended_productDto()
                    {
                        sid = CommBusiness.GetSID(),
                        spid = CommBusiness.GetSPID(),
                        recno = RecommendedProductInfoList.Count() + 1,
                    };
                    RecommendedProductInfoList.Add(SelectedRecommendedProductInfoItem);
                    break;
                case 4:
                    SelectedShortMessageItem = new t_short_messageDto()
                    {
                        sid = CommBusiness.GetSID(),
                        spid = CommBusiness.GetSPID(),
                        recno = ShortMessageList.Count() + 1,
                    };
                    ShortMessageList.Add(SelectedShortMessageItem);
                    break;
            }
            RefreshMealOrderInfo();
        }
        /// <summary>
        /// 刷新套餐信息序号
        /// </summary>
        void RefreshMealOrderInfo()
        {
            int i = 1;
            if (MealBaseInfoList != null)
            {
                foreach (var item in MealBaseInfoList)
                {
                    item.recno = i;
                    i++;
                }
            }
            i = 1;

            if (MealOrderInfoList != null)
            {
                foreach (var item in MealOrderInfoList)
                {
                    item.recno = i;
                    i++;
                }
            }
            i = 1;
            if (RecommendedProductInfoList != null)
            {
                foreach (var item in RecommendedProductInfoList)
                {
                    item.recno = i;
                    i++;
                }
            }
            i = 1;
            if (ShortMessageList != null)
            {
                foreach (var item in ShortMessageList)
                {
                    item.recno = i;
                    i++;
                }
            }
        }
        /// <summary>
        /// 无数据时初始化空白数据
        /// </summary>
        void IfDataSourceIsNullInitAnEmptyData()
        {
            if (MealBaseInfoList.Count() < 1)
            {
                SelectedMealBaseInfoItem = new t_mealbase_infoDto()
                {
                    sid = CommBusiness.GetSID(),
                    spid = CommBusiness.GetSPID(),
                    recno = MealBaseInfoList.Count() + 1,
                };
                MealBaseInfoList.Add(SelectedMealBaseInfoItem);
            }

            if (MealOrderInfoList.Count() < 1)
            {
                SelectedMealOrderInfoItem = new t_mealorder_infoDto()
                {
                    sid = CommBusiness.GetSID(),
                    spid = CommBusiness.GetSPID(),
                    recno = MealOrderInfoList.Count() + 1,
                };
                MealOrderInfoList.Add(SelectedMealOrderInfoItem);
            }

            if (RecommendedProductInfoList.Count() < 1)
            {
                SelectedRecommendedProductInfoItem = new t_recommended_productDto()
                {
                    sid = CommBusiness.GetSID(),
                    spid = CommBusiness.GetSPID(),
                    recno = RecommendedProductInfoList.Count() + 1,
                };
                RecommendedProductInfoList.Add(SelectedRecommendedProductInfoItem);
            }

            if (ShortMessageList.Count() < 1)
            {
                SelectedShortMessageItem = new t_short_messageDto()
                {
                    sid = CommBusiness.GetSID(),
                    spid = CommBusiness.GetSPID(),
                    recno = ShortMessageList.Count() + 1,
                };
                ShortMessageList.Add(SelectedShortMessageItem);
            }
        }

        /// <summary>
        /// 商品显示类型修改后重新设置列数和行数
        /// </summary>
        void ProductShowTypeSelectionChanged()
        {
            double screenWidth = SystemParameters.PrimaryScreenWidth;
            double screenHeight = SystemParameters.PrimaryScreenHeight;

            double currentWidth = screenWidth - 60 - 426 - 102;
            double currentHeight = screenHeight - 47 - 55 - 70;

            int Line = 0;
            int Column = 0;

            if (OrderDishesParam.ProductShowType == "0")
            {
                Line = (int)(currentHeight / 180);
                Column = (int)(currentWidth / 145);
            }
            else
            {
                Line = (int)(currentHeight / 108);
                Column = (int)(currentWidth / 145);
            }
            // The row count goes into ProShowStyleClo and the column count into ProShowStyleCell.
            OrderDishesParam.ProShowStyleClo = Line.ToString();
            OrderDishesParam.ProShowStyleCell = Column.ToString();
        }

        #region 信息
        /// <summary>
        /// Shows a help tooltip chosen by the button's Tag. A non-Button argument fails the cast,
        /// which is logged, and an unknown tag shows nothing.
        /// </summary>
        void ShowTips(object a)
        {
            if (a == null)
            {
                return;
            }

            System.Windows.Controls.Button button = null;
            try
            {
                button = (System.Windows.Controls.Button)a;
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("获取button失败" + e.ToString());
            }

            if (button == null || button.Tag == null)
            {
                return;
            }

            string tag = button.Tag.ToString();
            if (tag.Equals("sid"))
            {
                CMessageBox.ToopTipShow(button, "客户端编号；在数据库区分各餐厅");
                return;
            }
            else if (tag.Equals("spid"))
            {
                CMessageBox.ToopTipShow(button, "门市部编号；现阶段无需考虑，系统中的功能未拓展不支持连锁模式。");
                return;
            }
            else if (tag.Equals("sortsid"))
            {
                CMessageBox.ToopTipShow(button, "客户端编号_订单顺序号；程序自动顺序生成");
                return;
            }
            else if (tag.Equals("jzkhcomputer"))
            {
                CMessageBox.ToopTipShow(button, "允许登录结账客户端的计算器名称。多个计算器名称可以用逗号隔开。当此项未设任何值时，允许任何计算器登录结账功能；否则只允许符合条件的计算器登录结账功能。注：计算器名称可以通过门市银行参数bi_cashregisteparam的computer字段查看或修改,菜单\"锅底设置\"可作为计算器配置及门市银行参数关联的段按钮");
                return;
            }
            else if (tag.Equals("typesortother"))
            {
                CMessageBox.ToopTipShow(button, "启用快速模式的结账\"账单种类\"排序:\r\n台号+结账类型+账单种类排序,默认为排序，如启用则使用加入\"账单种类\"的排序方式(台号升序、排序号降序)");
                return;
            }
            else if (tag.Equals("printrull"))
            {
                CMessageBox.ToopTipShow(button, "在右键菜单中将该级次的\"打印前提\"做为选择打印方式");
                return;
            }
            else if (tag.Equals("autoprint"))
            {
                CMessageBox.ToopTipShow(button, "选择后，在每次账单结算成功后自动打印一次账单，其他打印按钮（如下单打印，印花税打印）不受影响");
                return;
            }
            else if (tag.Equals("freeday"))
            {
                CMessageBox.ToopTipShow(button, "从结账起要多少保留账单相关的明细数据(默认30天)");
                return;
            }
            else if (tag.Equals("planfreeday"))
            {
                CMessageBox.ToopTipShow(button, "未加菜的菜单只在特定的几个不需要保留的表里保留数据，这些表在清除数据接口的cmd同时删除，该参数控制该清除功能多少天自动清除");
                return;
            }
        }
        #endregion

        #region AI设置
        /// <summary>
        /// Syncs the form with the activation state held by AIFoodBusiness: a stored code is shown
        /// and locked, and no code leaves the box empty and editable. It overwrites whatever CDKey
        /// the parameter load produced.
        /// </summary>
        void CheckAIVisible()
        {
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
        /// Requires online mode, a code and a chosen platform before calling AIFoodBusiness.Active
        /// with the whole AI parameter set. The log shows only the first four characters followed
        /// by asterisks: "ABCD1234" is logged as "ABCD****", and a code of four characters or fewer
        /// as "****". Activation does not save the parameters; that still needs Save.
        /// </summary>
        void AIActive()
        {
            if(!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 3, "");
                return;
            }

            if (string.IsNullOrWhiteSpace(AIPosParam.CDKey))
            {
                CMessageBox.Show("请输入授权码", 3, "");
                return;
            }
            if (AIPosParam.Platform == 0)
            {
                CMessageBox.Show("请选择AI平台", 3, "");
                return;
            }
            BusinessResult result = AIFoodBusiness.Active(AIPosParam);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 3, "");
                return;
            }
            CMessageBox.ShowOK("激活成功", "", 2);
            string cdkey = AIPosParam.CDKey;
            Log4NetService.NotesToFile("激活码：" + (cdkey.Length > 4 ? cdkey.Substring(0, 4) : "") + "****");
        }

        /// <summary>
        /// Clears the code and unlocks the box; nothing is sent, and the change is stored only by
        /// Save.
        /// </summary>
        void AIResetCdKey()
        {
            AIPosParam.CDKey = "";
            AICDKeyIsEnabled = true;
        }

        /// <summary>
        /// Uploads in the loading dialog's background worker while the modal dialog shows; count is
        /// read after ShowDialog returns. A count of 0 shows no message.
        /// </summary>
        void AIUpLoadStudyData()
        {
            int count = 0;
            BusLoadingWait busLoadingWait = new BusLoadingWait("正在上传学习数据.....");
            busLoadingWait.BWAsyn.DoWork += (s, e) => {
                count = AIFoodBusiness.UpLoadStudyData();
            };
            busLoadingWait.RunBWAsyn();
            busLoadingWait.ShowDialog();

            if (count > 0)
            {
                CMessageBox.ShowOK("共上传" + count + "条学习图片数据！", "", 2);
            }
        }
        #endregion
        #region 按钮定义
        /// <summary>
        /// Splits a deep copy of the shared button order into six lists, by page (buttontype 0, 1,
        /// 2 for table, dinner and snack) and by type (0 candidate, 1 fixed), each ordered by sort.
        /// Working on a copy keeps CommBusiness.ButtonSortList unchanged until Save succeeds.
        /// Selecting the first candidate on each page also enables its move-to-fixed action through
        /// the setters.
        /// </summary>
        void InitButtonSort()
        {
            var buttonsortList = CommBusiness.ButtonSortList.DeepClone();
            TablePageButtonList = buttonsortList?.Where(i => i.buttontype == 0 && i.type == 0).OrderBy(i => i.sort).ToObservableCollection();
            TablePageGDButtonList = buttonsortList?.Where(i => i.buttontype == 0 && i.type == 1).OrderBy(i => i.sort).ToObservableCollection();
            DinnerButtonList = buttonsortList?.Where(i => i.buttontype == 1 && i.type == 0).OrderBy(i => i.sort).ToObservableCollection();
            DinnerGDButtonList = buttonsortList?.Where(i => i.buttontype == 1 && i.type == 1).OrderBy(i => i.sort).ToObservableCollection();
            SnackButtonList = buttonsortList?.Where(i => i.buttontype == 2 && i.type == 0).OrderBy(i => i.sort).ToObservableCollection();
            SnackGDButtonList = buttonsortList?.Where(i => i.buttontype == 2 && i.type == 1).OrderBy(i => i.sort).ToObservableCollection();

            SelectTablePageButton = TablePageButtonList.FirstOrDefault();
            SelectDinnerButton = DinnerButtonList.FirstOrDefault();
            SelectSnackButton = SnackButtonList.FirstOrDefault();
        }

        /// <summary>
        /// Moves the selected candidate to the end of the fixed list for the page named by type,
        /// renumbers that list's sort from 0, and selects the next candidate. For example, fixed
        /// sorts 0, 1 plus the moved button become 0, 1, 2. The candidate list keeps its old sort
        /// values until a later move renumbers it.
        /// </summary>
        void AddGDButton(string type)
        {
            if (type == "1")
            {
                if (SelectTablePageButton == null)
                {
                    CMessageBox.Show("请选择新增按钮", 3, "");
                    return;
                }
                // type is set before the move so Save stores the button as fixed.
                SelectTablePageButton.type = 1;
                TablePageGDButtonList.Add(SelectTablePageButton);
                for (int i = 0; i < TablePageGDButtonList.Count; i++)
                {
                    TablePageGDButtonList[i].sort = i;
                }
                TablePageButtonList.Remove(SelectTablePageButton);
                SelectTablePageButton = TablePageButtonList.FirstOrDefault();
                if (SelectTablePageButton == null)
                {
                    TablePageGDButtonIsEnabled = false;
                }
            }
            else if (type == "4")
            {
                if (SelectDinnerButton == null)
                {
                    CMessageBox.Show("请选择新增按钮", 3, "");
                    return;
                }
                SelectDinnerButton.type = 1;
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
            else if (type == "7")
            {
                if (SelectSnackButton == null)
                {
                    CMessageBox.Show("请选择新增按钮", 3, "");
                    return;
                }
                SelectSnackButton.type = 1;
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
        /// <summary>
        /// Reverse of AddGDButton: moves the selected fixed button back to the candidate list with
        /// type 0 and renumbers the candidates from 0. The action is disabled once no fixed button
        /// remains.
        /// </summary>
        void AddCXButton(string type)
        {
            if (type == "2")
            {
                if (SelectTablePageGDButton == null)
                {
                    CMessageBox.Show("请选择新增按钮", 3, "");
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
            else if (type == "5")
            {
                if (SelectDinnerGDButton == null)
                {
                    CMessageBox.Show("请选择新增按钮", 3, "");
                    return;
                }
                SelectDinnerGDButton.type = 0;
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
            else if (type == "8")
            {
                if (SelectSnackGDButton == null)
                {
                    CMessageBox.Show("请选择新增按钮", 3, "");
                    return;
                }
                SelectSnackGDButton.type = 0;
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
        /// <summary>
        /// After confirmation the stored order is deleted, and defaults are generated only if the
        /// delete succeeded. The lists are rebuilt from the shared order in both cases.
        /// </summary>
        void RestoreDefault()
        {
            var result = CMessageBox.Show("是否确认恢复默认方案？", "", CMessageBoxButton.YesNo);
            if (result != CMessageBoxResult.Yes)
            {
                return;
            }
            bool flag = FunctionButtonHelper.DeleteButtonSort();
            if (flag)
            {
                FunctionButtonHelper.InitFunctionButton(false);
            }
            InitButtonSort();
        }

        /// <summary>
        /// Routes a clicked button to the selection property of its page and list, which also
        /// updates that page's enable flags. A combination outside the six does nothing.
        /// </summary>
        void SelectedButton(t_bi_button_sortDto t)
        {
            if (t.type == 0 && t.buttontype == 0)
            {
                SelectTablePageButton = t;
                return;
            }
            if (t.type == 1 && t.buttontype == 0)
            {
                SelectTablePageGDButton = t;
                return;
            }
            if (t.type == 0 && t.buttontype == 2)
            {
                SelectSnackButton = t;
                return;
            }
            if (t.type == 1 && t.buttontype == 2)
            {
                SelectSnackGDButton = t;
                return;
            }
            if (t.type == 0 && t.buttontype == 1)
            {
                SelectDinnerButton = t;
                return;
            }
            if (t.type == 1 && t.buttontype == 1)
            {
                SelectDinnerGDButton = t;
                return;
            }
        }
        #endregion
        #endregion
    }
}
