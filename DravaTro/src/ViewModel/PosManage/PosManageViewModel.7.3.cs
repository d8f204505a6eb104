/*
 * Holds the part of the point-of-sale view model that drives AI food recognition and the order
 * screen, as bindable properties, commands and handlers. AIOperType picks the mode (0 cashier, 1
 * dish management, 2 sample collection), and InitAISetValue uses it to size the product grid, load
 * categories and products, and then set which panels and tips show. Recognition is switched
 * through AIFoodBusiness.AiMatchControl: BanAll while a sample is stored or while paying,
 * NormalSearch afterwards or on restart. AddAIProduct turns a recognised product into a sale line,
 * merges or appends it, logs it, retotals the order and updates the customer display.
 */
using Models.DtoModels.AIModels;
using ComBusinessLayer.AIBusiness;
using System.Windows.Controls;
using Models.ClientModels;
using ComBusinessLayer.BaseBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.DtoModels;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using ComBusinessLayer.IBaseBusiness;
using Newtonsoft.Json;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        #region 3.0新增

        /// <summary>
        /// AI操作提示内容（自检中、识别中、其他）
        /// </summary>
        public string AIOperTips
        {
            get { return _AIOperTips; }
            set
            {
                // The notification passes the property name as a string, so renaming the property
                // means changing this string too, or the view stops updating.
                _AIOperTips = value;
                base.RaisePropertyChanged("AIOperTips");
            }
        }

        /// <summary>
        /// AI操作子提示（发送图片至服务器、图像识别中）
        /// </summary>
        public string AISubOperTips
        {
            get { return _AISubOperTips; }
            set
            {
                _AISubOperTips = value;
                base.RaisePropertyChanged("AISubOperTips");
            }
        }


        /// <summary>
        /// AI操作提示窗体显示与否
        /// </summary>
        public System.Windows.Visibility AIOperTipsVisibility
        {
            get { return _AIOperTipsVisibility; }
            set
            {
                _AIOperTipsVisibility = value;
                base.RaisePropertyChanged("AIOperTipsVisibility");
            }
        }

        /// <summary>
        /// AI算法版本信息
        /// </summary>
        public string AISDKVersion
        {
            get { return _AISDKVersion; }
            set
            {
                _AISDKVersion = value;
                base.RaisePropertyChanged("AISDKVersion");
            }
        }

        /// <summary>
        /// 智能识别开始采集、取消采集指令
        /// </summary>
        public ICommand AILearnCommand
        {
            get
            {
                // Each read builds a new RelayCommand around the same handler; the view usually
                // reads it once when binding.
                return new RelayCommand(AILearnEvent);
            }
        }

        /// <summary>
        /// 保存学习数据指令
        /// </summary>
        public ICommand AISaveLearnDataCommand
        {
            get
            {
                return new RelayCommand(AISaveLearnDataEvent);
            }
        }


        /// <summary>
        /// 重试智能识别指令
        /// </summary>
        public ICommand AIReStartCommand
        {
            get
            {
                return new RelayCommand(AIReStartEvent);
            }
        }

        /// <summary>
        /// 清除所有菜式的智能识别数据指令
        /// </summary>
        public ICommand AIClearALLStudyDataCommand
        {
            get
            {
                return new RelayCommand(AIClearALLStudyDataEvent);
            }
        }


        /// <summary>
        /// 清除单品智能识别数据指令
        /// </summary>
        public ICommand AIClearProductStudyDataCommand
        {
            get
            {
                return new RelayCommand(AIClearProductStudyDataEvent);
            }
        }

        private void InitAISetValue()
        {
            // Clears any typed barcode whenever the AI mode is set up again.
            InputCode = "";
            // Only modes 1 and 2 use the product grid, so only they size pages and load
            // categories; cashier mode goes straight to visibility and tips.
            if (AIOperType == 2 || AIOperType == 1)
            {
                InitProductTypePageSize();
                // Sample collection sizes the grid to fit its narrower study list; dish management
                // uses the normal product page size.
                if (AIOperType == 2)
                    InitStudyProductPageSize();
                else
                    InitProductPageSize();

                RefreshProductType();
                // The first category is selected, and its products loaded, only when at least one
                // category exists; with none, the old selection and product list stay as they
                // were.
                if (BindProductTypeList.Count > 0)
                {
                    SelectProductType = BindProductTypeList[0];
                    RefreshProducts();
                }
            }
            // Visibility and tips run last and for every mode, after the lists are ready.
            InitAIOperVisibility();
            InitOperTips();
        }

        /// <summary>
        /// 初始化智能识别控件显示状态
        /// </summary>
        private void InitAIOperVisibility()
        {
            // All four panels are collapsed first so that each mode shows only its own pair; any
            // AIOperType outside 0 to 2 leaves all four hidden.
            AIShopListVisility = Visibility.Collapsed;
            AIRedioVisility = Visibility.Collapsed;
            AIDishProductVisility = Visibility.Collapsed;
            AILearnProductVisility = Visibility.Collapsed;

            switch (AIOperType)
            {
                //收银模式
                case 0:
                    AIShopListVisility = Visibility.Visible;
                    AIRedioVisility = Visibility.Visible;
                    break;
                //菜式管理
                case 1:
                    AIShopListVisility = Visibility.Visible;
                    AIDishProductVisility = Visibility.Visible;
                    break;
                //智能识别学习
                case 2:
                    AILearnProductVisility = Visibility.Visible;
                    AIRedioVisility = Visibility.Visible;
                    break;
            }
        }


        /// <summary>
        /// 初始化智能识别操作提示
        /// </summary>
        private void InitOperTips()
        {
            // When tips are turned off in the settings, the tip window is hidden and the tip text
            // is left unchanged.
            if (CommBusiness.aiPosParam.AIShowOperTips != 1)
            {
                AIOperTipsVisibility = Visibility.Collapsed;
                return;
            }
            AIOperTipsVisibility = Visibility.Visible;
            // For a mode outside 0 to 2 the window is shown but the text keeps its previous value.
            switch (AIOperType)
            {
                //收银模式
                case 0:
                    AIOperTips = "请将需要结算的菜式放在结算台面上，请稍后";
                    AISubOperTips = "";
                    break;
                //菜式管理
                case 1:
                    AIOperTips = "请将管理的菜式放在识别区内";
                    AISubOperTips = "";
                    break;
                //智能识别样本采集
                case 2:
                    AIOperTips = "请将采集的菜式放在识别区内";
                    AISubOperTips = "若是小菜很多也可以采集卡里内的小菜较多（100+）的菜式进行样本采集";
                    break;
            }
        }

        public void InitStudyProductPageSize()
        {
            int rows = 0;
            int columns = 0;
            // Only the screen height affects the row count; the list width is fixed at 534, so the
            // screen width read here plays no part in the result.
            double badiWidth = SystemParameters.PrimaryScreenWidth;
            double badiHeight = SystemParameters.PrimaryScreenHeight;
            double listw = 534;
            // Worked example for a 1080-pixel screen height: listh = 1080 - 236 = 844, rows =
            // (int)(844 / 115) = 7, columns = (int)(534 / 120) = 4, item width = (534 - 36 - 10) /
            // 4 = 122, item height = (844 - 63 - 20) / 7 ≈ 108.7, minimum height = (844 - 50 - 63
            // - 20) / 7 ≈ 101.6, page size = 28.
            double listh = badiHeight - 47 - 62 - 6 - 55 - 60 - 6;
            // The integer casts drop any part row or column, so the grid shows only whole cells.
            rows = (int)(listh / 115);
            columns = (int)(listw / 120);
            // The sizes are written to the shared XamlBindingHelper as well as to this view model,
            // so XAML bound to either one sees the same cell size.
            XamlBindingHelper.ProductListItemWidth = (listw - columns * 9 - 10) / columns;
            XamlBindingHelper.ProductListItemHeight = (listh - rows * 9 - 20) / rows;
            ProductListItemHeight = XamlBindingHelper.ProductListItemHeight;
            ProductListItemMinHeight = (listh - 50 - rows * 9 - 20) / rows;
            ProductPageSize = rows * columns;
        }

        /// <summary>
        /// 保存学习数据
        /// </summary>
        private void AISaveLearnDataEvent()
        {
        }

        #region 新增智能识别
        /// <summary>
        /// 开始智能识别
        /// </summary>
        private void AILearnEvent()
        {
            // Exactly one recognised item must be on the scan area and a product must be selected;
            // the three checks show a message and stop before the recognition engine is touched.
            if (AIFoodsList.Count() <= 0)
            {
                CMessageBox.Show("请将需要采集的菜品放在智能识别区再进行采集", 3);
                return;
            }
            if (SelectProduct == null)
            {
                CMessageBox.Show("请选择品类", 3);
                return;
            }
            if (AIFoodsList.Count() > 1)
            {
                CMessageBox.Show("智能识别区内一次只能采集1种菜品", 3);
                return;
            }

            // The selected product's barcode and name are written onto the recognised item, so the
            // stored sample is filed under that product.
            var foods = AIFoodsList[0];
            foods.FoodsCode = SelectProduct.barcode;
            foods.FoodsName = SelectProduct.name;
            // Matching is banned while the sample is stored, and set back to NormalSearch on the
            // failure path and on the success path alike, so a failed study does not leave
            // recognition switched off.
            AIFoodBusiness.AiMatchControl((int)AiMatchControlTypes.BanAll);
            var rtn = AIFoodBusiness.Study(foods);
            if (!rtn.Success)
            {
                CMessageBox.Show(rtn.Message, 3);
                AIFoodBusiness.AiMatchControl((int)AiMatchControlTypes.NormalSearch);
                return;
            }
            AIFoodBusiness.AiMatchControl((int)AiMatchControlTypes.NormalSearch);

            CMessageBox.ShowOK("采集成功", "", 1);
            // Only the local feature count on the selected product is raised; it is not reloaded
            // from the engine.
            SelectProduct.AIFeatNum++;
        }
        #endregion

        /// <summary>
        /// 智能识别学习模式下启动后台任务
        /// </summary>
        private void StartAI()
        {
            // The background study loop runs only in sample collection mode; other modes return at
            // once.
            if (AIOperType != 2)
            {
                return;
            }
            // Task.Run puts AIStudyThreadFun on the thread pool and StartAI returns without
            // waiting for it.
            Task.Run(new Action(AIStudyThreadFun));
        }

        /// <summary>
        /// 添加智能识别的菜品，返回提示信息
        /// </summary>
        public string AddAIProduct(t_bi_productDto productDto)
        {
            // The stored settlement figures are cleared first, on every path, so any amount worked
            // out earlier has to be worked out again.
            SettleAmtInfo = null;
            if (productDto == null)
            {
                return "";
            }
            // Stopped products are refused; each refusal below returns a message built around the
            // product name and adds nothing to the order.
            if (productDto.stopflag == 1)
            {
                return "" + productDto.name + "";
            }

            // The new sale line is built from the product by the sale business layer and tied to
            // the current table's sale id.
            var detail = saleBusiness.NewSaleDetailTmpDto(productDto);
            detail.saleid = CurrentTable.tmp.saleid;

            // Products flagged for stock warnings are refused once their remaining quantity is
            // zero or below.
            if (detail.ProductInfo?.productwarnflag == 1)
            {
                var productInfo = detail.ProductInfo;
                if (productInfo != null && productInfo.leftqty <= 0)
                {
                    return "" + productDto.name + "";
                }
            }
            // Since && binds tighter than ||, a product with specflag 1 is refused whatever its
            // cooking settings; a cookflag product is refused only when the SelectProPractice
            // setting matches.
            if (detail.ProductInfo?.cookflag == 1 && CommBusiness.orderDishesParam.SelectProPractice == "" || detail.ProductInfo?.specflag == 1)
            {
                return "" + productDto.name + "";
            }
            if (detail.ProductInfo?.curflag == 1)
            {
                return "" + productDto.name + "";
            }
            if (detail.combflag == 1)
            {
                return "" + productDto.name + "";
            }

            // Finds the most recent line for the same barcode; lines without product info on
            // either side never match.
            var lastDetail = DetailList.LastOrDefault(x => x.ProductInfo != null && detail.ProductInfo != null && x.ProductInfo.barcode == detail.ProductInfo.barcode);
            // When the AutoAddQty check passes and such a line exists, the new quantity is added
            // to it and it is recalculated; for example, an existing quantity of 2 plus a new line
            // of 1 gives 3. Otherwise the new line has its price reloaded for the current Member,
            // is calculated and is appended.
            if (CommBusiness.orderDishesParam.AutoAddQty == "" && detail.combflag != 1 && detail.ProductInfo.curflag != 1 && lastDetail != null)
            {
                lastDetail.qty += detail.qty;
                CalcDetail(lastDetail);
            }
            else
            {
                saleBusiness.ReloadPrice(detail, Member, false);
                CalcDetail(detail);
                DetailListAdd(detail);
            }

            // The log entry records the newly built detail, including when its quantity was merged
            // into an earlier line.
            orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.Add, CurrentTable.tmp, detail));
            // The master total is recalculated before the display update so that the table amount
            // shown is current.
            CalcMasterTotal();

            // Depending on DisplayShowAmtType, the customer display gets the line's unit price,
            // the table total, or the line amount.
            if (CommBusiness.displayCashboxParam.DisplayShowAmtType == "")
            {
                displayBusiness.DisplayHandle(detail.rrprice.ToString(), DisplayInfoType.Price);
            }
            else if (CommBusiness.displayCashboxParam.DisplayShowAmtType == "")
            {
                displayBusiness.DisplayHandle(CurrentTable.tmp.amt.ToString(), DisplayInfoType.Total);
            }
            else
            {
                displayBusiness.DisplayHandle(detail.rramt.ToString(), DisplayInfoType.Total);
            }
            return "";
        }

        /// <summary>
        /// AI重新学习指令
        /// </summary>
        private void AIReStartEvent()
        {
            // Clears the current lines, turns matching back on and resets the last returned code,
            // the last added code and the counter, so the next recognition starts fresh.
            DeleteALL();
            AIFoodBusiness.AiMatchControl((int)AiMatchControlTypes.NormalSearch);
            LastReturnFoodsCode = "";
            LastAddFoodsCode = "";
            AICounter = 0;
        }

        /// <summary>
        /// 智能识别开关控制
        /// </summary>
        private void AIPaySwitch(bool isPay)
        {
            // When the recognition engine is not active, switching is skipped and neither BanAll
            // nor NormalSearch is sent.
            if (!AIFoodBusiness.IsActive)
            {
                return;
            }

            if (isPay)
            {
                AIFoodBusiness.AiMatchControl((int)AiMatchControlTypes.BanAll);
            }
            else
            {
                AIFoodBusiness.AiMatchControl((int)AiMatchControlTypes.NormalSearch);
            }
        }


        /// <summary>
        /// 清除所有菜式的智能识别数据指令
        /// </summary>
        private void AIClearALLStudyDataEvent()
        {
            // Only an OK answer goes on; any other answer leaves the study data untouched.
            if (CMessageBox.Show("是否清除所有的品类，此操作不可逆？", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }

            // After a failure the product list is not refreshed; after a success it is reloaded so
            // the cleared feature counts show.
            var result=AIFoodBusiness.ClearALLStudyData();

            if (!result.Success)
            {
                CMessageBox.Show(result.Message,3);
                return;
            }
            CMessageBox.ShowOK(Constants.OperSuccess, "", 3);
            RefreshProductList();
        }


        /// <summary>
        /// 清除单品智能识别数据指令
        /// </summary>
        private void AIClearProductStudyDataEvent()
        {
            // A product must be selected before its samples can be cleared.
            if (SelectProduct == null)
            {
                CMessageBox.Show("请先选择数据", 3);
                return;
            }
            if (CMessageBox.Show("是否清除品类：" + SelectProduct.name + "？", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }

            // On success only the selected product's local feature count is set to 0, and the list
            // is not reloaded.
            var result = AIFoodBusiness.DeleteStudyData(SelectProduct);

            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 3);
                return;
            }

            CMessageBox.ShowOK(Constants.OperSuccess, "", 3);
            SelectProduct.AIFeatNum = 0;
        }
        #endregion


        #region 菜品管理模块
        /// <summary>
        /// 商品分类列表 第1级
        /// </summary>
        public ObservableCollection<t_bi_typeDto> BindProductTypeList
        {
            get { return _BindProductTypeList; }
            set
            {
                _BindProductTypeList = value;
                // These notifications use lambdas, so the property name is checked by the
                // compiler, unlike the string-named AI properties above.
                base.RaisePropertyChanged(() => BindProductTypeList);
            }
        }

        /// <summary>
        /// 当前选择的菜品分类 第1级
        /// </summary>
        public t_bi_typeDto SelectProductType
        {
            get { return _SelectProductType; }
            set
            {
                // Setting the category only notifies the view; products are not reloaded here, so
                // callers such as InitAISetValue call RefreshProducts themselves.
                _SelectProductType = value;
                base.RaisePropertyChanged(() => SelectProductType);                
            }
        }

        /// <summary>
        /// 商品分类列表的宽度
        /// </summary>
        public double ProductTypeItemWidth
        {
            get { return _ProductTypeItemWidth; }
            set
            {
                _ProductTypeItemWidth = value;
                base.RaisePropertyChanged(() => ProductTypeItemWidth);
            }
        }

        /// <summary>
        /// 二级菜品分类的显隐
        /// </summary>
        public System.Windows.Visibility ProductTypeLevel2Visibility
        {
            get { return _ProductTypeLevel2Visibility; }
            set
            {
                _ProductTypeLevel2Visibility = value;
                base.RaisePropertyChanged(() => ProductTypeLevel2Visibility);
            }
        }
        /// <summary>
        /// 商品分类列表 第2级
        /// </summary>
        public ObservableCollection<t_bi_typeDto> BindProductTypeLevel2List
        {
            get { return _BindProductTypeLevel2List; }
            set
            {
                _BindProductTypeLevel2List = value;
                base.RaisePropertyChanged(() => BindProductTypeLevel2List);
            }
        }

        /// <summary>
        /// 当前选择的菜品分类 第2级
        /// </summary>
        public t_bi_typeDto SelectProductTypeLevel2
        {
            get { return _SelectProductTypeLevel2; }
            set
            {
                _SelectProductTypeLevel2 = value;
                base.RaisePropertyChanged(() => SelectProductTypeLevel2);
            }
        }

        /// <summary>
        /// 商品列表
        /// </summary>
        public ObservableCollection<t_bi_productDto> BindProductList
        {
            get { return _BindProductList; }
            set
            {
                _BindProductList = value;
                base.RaisePropertyChanged(() => BindProductList);
            }
        }

        /// <summary>
        /// 当前选择的商品
        /// </summary>
        public t_bi_productDto SelectProduct
        {
            get { return _SelectProduct; }
            set
            {
                // SelectProduct is the target for sample collection and for clearing one product's
                // samples, and it receives AIFeatNum changes in both.
                _SelectProduct = value;
                base.RaisePropertyChanged(() => SelectProduct);
            }
        }

        #endregion

        /// <summary>
        /// 当前餐台
        /// </summary>
        public tableMasterTmpDto CurrentTable
        {
            get { return _CurrentTable; }
            set
            {
                _CurrentTable = value;
                base.RaisePropertyChanged(() => CurrentTable);
            }
        }

        /// <summary>
        /// 绑定菜品列表
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> BindDetailList
        {
            get { return _BindDetailList; }
            set
            {
                // The customer screen is refreshed from the new list together with the current
                // settlement figures and table, before the view is notified.
                _BindDetailList = value;
                RefreshCustomerScreen(value, SettleAmtInfo, CurrentTable);
                base.RaisePropertyChanged(() => BindDetailList);
            }
        }

        /// <summary>
        /// 当前操作菜品
        /// </summary>
        public t_sale_detail_tmpDto CurrentDetail
        {
            get { return _CurrentDetail; }
            set
            {
                // Button captions depend on the line now selected, so they are refreshed after
                // every change of selection.
                _CurrentDetail = value;
                base.RaisePropertyChanged(() => CurrentDetail);
                RefreshButtonContent();
            }
        }

        /// <summary>
        /// 输入的条码
        /// </summary>
        public string InputCode
        {
            get { return _InputCode; }
            set
            {
                _InputCode = value;
                base.RaisePropertyChanged(() => InputCode);
            }
        }

        /// <summary>
        /// 快餐单号
        /// </summary>
        public string FastFoodTableNo
        {
            get { return _FastFoodTableNo; }
            set
            {
                _FastFoodTableNo = value;
                base.RaisePropertyChanged(() => FastFoodTableNo);
            }
        }

        /// <summary>
        /// 是否为点单赠送的标识
        /// </summary>
        public int DetailOrderCheckedFlag
        {
            get
            {
                return _DetailOrderCheckedFlag;
            }
            set
            {
                _DetailOrderCheckedFlag = value;
                base.RaisePropertyChanged(() => DetailOrderCheckedFlag);
            }
        }

        /// <summary>
        /// 菜品赠送按钮显示的文字
        /// </summary>
        public string PresentButtonContent
        {
            get { return _PresentButtonContent; }
            set
            {
                _PresentButtonContent = value;
                base.RaisePropertyChanged(() => PresentButtonContent);
            }
        }

        /// <summary>
        /// 菜品挂单按钮显示的文字
        /// </summary>
        public string HangButtonContent
        {
            get { return _HangButtonContent; }
            set
            {
                _HangButtonContent = value;
                base.RaisePropertyChanged(() => HangButtonContent);
            }
        }

        /// <summary>
        /// 菜品沽清按钮显示的文字
        /// </summary>
        public string CallButtonContent
        {
            get { return _CallButtonContent; }
            set
            {
                _CallButtonContent = value;
                base.RaisePropertyChanged(() => CallButtonContent);
            }
        }

        /// <summary>
        /// 催菜按钮显示的文字
        /// </summary>
        public string UrgeButtonContent
        {
            get { return _UrgeButtonContent; }
            set
            {
                _UrgeButtonContent = value;
                base.RaisePropertyChanged(() => UrgeButtonContent);
            }
        }

        /// <summary>
        /// 是否进入付款
        /// </summary>
        public bool isPaying
        {
            get { return _isPaying; }
            set
            {
                // No property change is raised; instead, entering payment bans AI matching and
                // leaving it turns matching back on, through AIPaySwitch.
                _isPaying = value;
                AIPaySwitch(value);
            }
        }

        /// <summary>
        /// 结算金额
        /// </summary>
        public SettleAmtDto SettleAmtInfo
        {
            get { return _SettleAmtInfo; }
            set
            {
                _SettleAmtInfo = value;
                base.RaisePropertyChanged(() => SettleAmtInfo);
            }
        }

        /// <summary>
        /// 会员资料
        /// </summary>
        public t_vip_infoDto Member
        {
            get { return _Member; }
            set
            {
                // The login button caption is worked out from Member, so a change to Member also
                // raises a notification for that caption.
                _Member = value;
                base.RaisePropertyChanged(() => Member);
                base.RaisePropertyChanged(() => MemberLoginButtonContent);
            }
        }

        /// <summary>
        /// 会员登录按钮显示的文字
        /// </summary>
        public string MemberLoginButtonContent
        {
            get
            {
                // The caption always follows Member, and the setter's stored value is never read
                // by this getter.
                return Member != null ? "会员取消" : "会员验证";
            }
            set
            {
                _MemberLoginButtonContent = value;
                base.RaisePropertyChanged(() => MemberLoginButtonContent);
            }
        }

        /// <summary>
        /// 快捷支付方式
        /// </summary>
        public ObservableCollection<t_bi_paywayDto> FastPayList
        {
            get { return _FastPayList; }
            set
            {
                _FastPayList = value;
                base.RaisePropertyChanged(() => FastPayList);
            }
        }

        /// <summary>
        /// 是否显示小键盘
        /// </summary>
        public bool ShowKbPopup
        {
            get { return _ShowKbPopup; }
            set
            {
                _ShowKbPopup = value;
                // The name is passed as a string, so it must stay the same as the property name.
                base.RaisePropertyChanged("ShowKbPopup");
            }
        }

        /// <summary>
        /// 广播 2.0 
        /// </summary>
        public ICommand TablePosGoBackCommand
        {
            get
            {
                // Like the other commands, each read returns a new RelayCommand bound to the
                // matching Action handler.
                return new RelayCommand(ActionTablePosGoBack);
            }
        }

        /// <summary>
        /// 菜品数量加一
        /// </summary>
        public ICommand DetailNumAddCommand
        {
            get
            {
                return new RelayCommand(ActionDetailNumAdd);
            }
        }

        /// <summary>
        /// 菜品数量减一
        /// </summary>
        public ICommand DetailNumDecCommand
        {
            get
            {
                return new RelayCommand(ActionDetailNumDec);
            }
        }

        /// <summary>
        /// 菜品数量修改
        /// </summary>
        public ICommand DetailNumEditCommand
        {
            get
            {
                return new RelayCommand(ActionDetailNumEdit);
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public ICommand DetailUnitMemoCommand
        {
            get
            {
                return new RelayCommand(ActionDetailUnitMemo);
            }
        }

        /// <summary>
        /// 菜品删除命令
        /// </summary>
        public ICommand DetailDeleteCommand
        {
            get
            {
                return new RelayCommand(ActionDetailDelete);
            }
        }

        /// <summary>
        /// 打折命令
        /// </summary>
        public ICommand DetailDiscountCommand
        {
            get
            {
                return new RelayCommand(ActionDetailDiscount);
            }
        }

        /// <summary>
        /// 改价命令
        /// </summary>
        public ICommand DetailPriceCommand
        {
            get
            {
                return new RelayCommand(ActionDetailPrice);
            }
        }

        /// <summary>
        /// 退菜命令
        /// </summary>
        public ICommand DetailReturnCommand
        {
            get
            {
                return new RelayCommand(ActionDetailReturn);
            }
        }

        /// <summary>
        /// 赠送命令
        /// </summary>
        public ICommand DetailPresentCommand
        {
            get
            {
                return new RelayCommand(ActionDetailPresent);
            }
        }

        /// <summary>
        /// 菜品挂单命令
        /// </summary>
        public ICommand DetailHangCommand
        {
            get
            {
                return new RelayCommand(ActionDetailHang);
            }
        }

        /// <summary>
        /// 沽清
        /// </summary>
        public ICommand DetailCallCommand
        {
            get
            {
                return new RelayCommand(ActionDetailCall);
            }
        }

        /// <summary>
        /// 催菜
        /// </summary>
        public ICommand DetailHurryCommand
        {
            get
            {
                return new RelayCommand(ActionDetailHurry);
            }
        }

        /// <summary>
        /// 下单
        /// </summary>
        public ICommand OrderCommand
        {
            get
            {
                return new RelayCommand(ActionOrder);
            }
        }

        /// <summary>
        /// 下单并结算
        /// </summary>
        public ICommand OrderAndPayCommand
        {
            get
            {
                return new RelayCommand(ActionOrderAndPay);
            }
        }

        /// <summary>
        /// 结算
        /// </summary>
        public ICommand PayCommand
        {
            get
            {
                return new RelayCommand(ActionPay);
            }
        }

        /// <summary>
        /// 菜单类型向下翻页
        /// </summary>
        public ICommand ProductTypePageDownCommand
        {
            get
            {
                // Paging through categories is handled by the Action handlers that these two
                // commands wrap.
                return new RelayCommand(ActionProductTypePageDown);
            }
        }

        /// <summary>
        /// 菜单类型向上翻页
        /// </summary>
        public ICommand ProductTypePageUpCommand
        {
            get
            {
                return new RelayCommand(ActionProductTypePageUp);
            }
        }
    }
}
