/*
 * Drives the camera-recognition side of the ordering screen. AIOperType picks one of three
 * layouts: 0 shows the shop list and radio panel, 1 the shop list and dish panel, 2 the learn
 * panel and radio panel. In mode 2 a single detected food is taught as the selected dish, with
 * matching paused while Study runs. Learned data can be cleared for all dishes or for one.
 * Recognised foods become order lines through AddAIProduct. AppendDetail locks the existing lines
 * and fixes the sequence number that AddAIProduct then stamps on the next recognised batch, so it
 * must run before the appended foods arrive.
 */
using System.Windows.Input;
using DravaTro.View.PosManage;
using ComBusinessLayer.AIBusiness;
using ComBusinessLayer.BaseBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using Models.DtoModels.AIModels;
using SeviceLayer;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using StyleCommon;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {

        private string _aISDKVersion;

        public string AISDKVersion
        {
            get { return _aISDKVersion; }
            set
            {
                _aISDKVersion = value;
                RaisePropertyChanged(nameof(AISDKVersion));
            }
        }

        /// <summary>
        /// Sequence number that AddAIProduct stamps on a food whose seq is 1 while any order line
        /// is locked; AppendDetail sets it to 1 when no line has a number yet.
        /// </summary>
        private int _maxAiAppendSeqNo;

        public int MaxAiAppendSeqNo
        {
            get { return _maxAiAppendSeqNo; }
            set
            {
                _maxAiAppendSeqNo = value;
                RaisePropertyChanged(nameof(MaxAiAppendSeqNo));
            }
        }

        /// <summary>
        /// Opened by AppendDetail together with disabling the append button.
        /// </summary>
        private bool _popAppendIsOpen;

        public bool PopAppendIsOpen
        {
            get { return _popAppendIsOpen; }
            set
            {
                _popAppendIsOpen = value;
                RaisePropertyChanged(nameof(PopAppendIsOpen));
            }
        }

        private bool _appendButtonIsEnabled;

        public bool AppendButtonIsEnabled
        {
            get { return _appendButtonIsEnabled; }
            set
            {
                _appendButtonIsEnabled = value;
                RaisePropertyChanged(nameof(AppendButtonIsEnabled));
            }
        }

        /// <summary>
        /// Each command getter builds a new RelayCommand on every read and passes no CanExecute, so
        /// the bound buttons are always enabled.
        /// </summary>
        public ICommand AILearnCommand
        {
            get
            {
                return new RelayCommand(AILearn);
            }
        }
        public ICommand AISaveLearnDataCommand
        {
            get
            {
                return new RelayCommand(AiSaveLearnData);
            }
        }
        public ICommand AIReStartCommand
        {
            get
            {
                return new RelayCommand(AiReStart);
            }
        }
        public ICommand AIClearALLStudyDataCommand
        {
            get
            {
                return new RelayCommand(ClearALLStudyData);
            }
        }
        public ICommand AIClearProductStudyDataCommand
        {
            get
            {
                return new RelayCommand(ClearProductStudyData);
            }
        }

        public ICommand AISelectedStudyProductCommand
        {
            get
            {
                return new RelayCommand(SelectedStudyProduct);
            }
        }

        public ICommand DetailCorrectCommand
        {
            get
            {
                return new RelayCommand(DetailCorrect);
            }
        }

        public ICommand AIAppendDetailCommand
        {
            get
            {
                return new RelayCommand(AppendDetail);
            }
        }

        #region AI学习



        /// <summary>
        /// Clears the input box and focuses it. Only modes 1 and 2 size the paging grid, mode 2
        /// with the study page size and mode 1 with the normal product size, and then load the
        /// categories. InitProductTypePageSize runs before the study sizing, which reads
        /// ProductBigTypeHeight and ProductTypeLevel2Visibility.
        /// </summary>
        private void AIPosViewInit()
        {
            InputCode = "";
            TxtInputFocus();
            if (AIOperType == 2 || AIOperType == 1)
            {
                InitProductTypePageSize();
                if (AIOperType == 2)
                {
                    InitStudyProductPageSize();
                }
                else
                {
                    InitProductPageSize();
                }

                InitProductType();
                // With no categories, nothing is selected and no product page is loaded, so the
                // product list keeps whatever it held.
                if (BindProductTypeList.Count > 0)
                {
                    SelectProductType = BindProductTypeList[0]; 
                    RefreshProductList();
                }
               
            }

            // Panel visibility and tips are set for every mode, including mode 0, which skips the
            // product loading above.
            InitAIPadVisibility();
            InitAiOperTips();

        }

        /// <summary>
        /// All four panels are collapsed first, so switching modes never leaves a panel from the
        /// previous mode showing, and an unknown mode shows none.
        /// </summary>
        private void InitAIPadVisibility()
        {
            AIShopListVisility = Visibility.Collapsed;
            AIRedioVisility = Visibility.Collapsed;
            AIDishProductVisility = Visibility.Collapsed;
            AILearnProductVisility = Visibility.Collapsed;
            switch (AIOperType)
            {
                case 0:
                    AIShopListVisility = Visibility.Visible;
                    AIRedioVisility = Visibility.Visible;
                    break;
                case 1:
                    AIShopListVisility = Visibility.Visible;
                    AIDishProductVisility = Visibility.Visible;
                    break;
                case 2:
                    AILearnProductVisility = Visibility.Visible;
                    AIRedioVisility = Visibility.Visible;
                    break;
                default:
                    break;
            }
        }

        private void InitAiOperTips()
        {
            // Tips show only when AIShowOperTips is exactly 1. For an unknown mode the tips stay
            // visible but keep their earlier text.
            if (CommBusiness.aiPosParam.AIShowOperTips != 1)
            {
                AIOperTipsVisibility = Visibility.Collapsed;
                return;
            }
            AIOperTipsVisibility = Visibility.Visible;
            switch (AIOperType)
            {
                case 0:
                    AIOperTips = "测试人员请点击右侧的菜品图片，根据语音和界面信息判断结果是否准确！";
                    AISubOperTips = "";
                    break;
                case 1:
                    AIOperTips = "鼠标或手指分别点击菜单类型和菜单类型列表选择指定的菜单！";
                    AISubOperTips = "";
                    break;
                case 2:
                    AIOperTips = "测试人员点击左侧的菜品图片，使用右侧列表的菜品做学习！";
                    AISubOperTips = "菜品学习前，请用菜菜单试吃过实物！";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Fits a grid of 120×115 cells into the left pane and stores rows × columns as
        /// productPageSize. Item sizes go to XamlBindingHelper.
        /// </summary>
        public void InitStudyProductPageSize()
        {
            int row = 0; int column = 0;
            var PrimaryScreenWidth = SystemParameters.PrimaryScreenWidth;

            var PrimaryScreenHeight = SystemParameters.PrimaryScreenHeight;
            var width = XamlBindingHelper.AIPosManageViewLeftWidth;
            // Fixed strips are taken off the screen height together with the category row. A
            // visible second-level category row costs another 50.
            var height = PrimaryScreenHeight - 47 - 62 - 6 - ProductBigTypeHeight - 6 - 60;
            if (ProductTypeLevel2Visibility == Visibility.Visible)
            {
                height = height - 50;
            }
            // Example: screen height 1080, ProductBigTypeHeight 60, no level-2 row gives height
            // 839, so 7 rows; width 700 gives 5 columns. The page size is then 35, item width
            // (700-45-10)/5 = 129, and item height (839-63-20)/7 = 108.
            row = (int)(height / 115);
            column = (int)(width / (120));
            // Each cell gives up 9 per row or column, plus 10 on the width and 20 on the height,
            // before dividing, so the items fill the pane exactly.
            XamlBindingHelper.ProductListItemWidth = ((width - column * 9 - 10) / (column));
            XamlBindingHelper.ProductListItemHeight = ((height - row * 9 - 20) / (row));
            productPageSize = row * column;

        }

        /// <summary>
        /// AI学习
        /// </summary>
        private void AILearn()
        {
            // Teaching needs exactly one detected food and a selected dish. Checking for an empty
            // list first means the "select a dish" message only appears when something was
            // detected.
            if (AIFoodsList.Count() <= 0)
            {
                CMessageBox.Show("请至少检测到一个菜品！", CMessageBoxButton.OK);
                return;
            }
            if (SelectProduct == null)
            {
                CMessageBox.Show("请先选中一个菜品！", CMessageBoxButton.OK);
                return;
            }
            if (AIFoodsList.Count() > 1)
            {
                CMessageBox.Show("当前画面必须检测到一个菜品，请重新拍照！", CMessageBoxButton.OK);
                return;
            }
            // The detected food is relabelled with the selected dish's barcode and name, so Study
            // records the features under that dish.
            var foods = AIFoodsList[0];
            foods.FoodsCode = SelectProduct.barcode;
            foods.FoodsName = SelectProduct.name;
            // Matching is paused (0) during Study and resumed (1) on both the failure and the
            // success path.
            AIFoodBusiness.AiMatchControl(0);
            var result = AIFoodBusiness.Study(foods);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, CMessageBoxButton.OK);
                AIFoodBusiness.AiMatchControl(1);
                return;
            }
            AIFoodBusiness.AiMatchControl(1);
            CMessageBox.ShowOK(Constants.OperSuccess, "", 1);
            // The feature count is bumped locally rather than re-queried, so the tile updates at
            // once.
            SelectProduct.AIFeatNum = SelectProduct.AIFeatNum + 1;
        }

        /// <summary>
        /// AI保存学习数据
        /// </summary>
        private void AiSaveLearnData()
        {
            var result = AIFoodBusiness.SaveStudyData();
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, CMessageBoxButton.OK);
                return;
            }
            CMessageBox.ShowOK(Constants.OperSuccess);
        }
        /// <summary>
        /// AI查询已学习数据
        /// </summary>
        private void QueryPluFeat()
        {
            // Works only in learning mode. It asks the business layer for learned-feature counts
            // of the products on the current page, and a failed query changes nothing.
            if (AIOperType != 2)
            {
                return;
            }
            var result = AIFoodBusiness.QueryPluFeat(BindProductList.ToList());
            if (!result.Success)
            {
                return;
            }
            var productList = (List<t_bi_productDto>)result.Data;
            // Products missing from the result keep their old count.
            foreach (var product in BindProductList)
            {
                var pro = productList?.FirstOrDefault(a => a.productid == product.productid);
                if (pro != null)
                {
                    // Called from a thread-pool task in AppendDetail, so each count is written on
                    // the UI dispatcher, which blocks until the update is done.
                    Application.Current.Dispatcher.Invoke(delegate
                   {
                       product.AIFeatNum = pro.AIFeatNum;
                   });

                }
            }
        }

        /// <summary>
        /// AI将菜品添加到已点项目中
        /// </summary>
        /// <returns></returns>
        public string AddAIProduct(AIFoods food)
        {
            // Returns an empty string when the food was added or there is nothing to add;
            // otherwise it returns a message naming the dish. Any settlement discount is cleared
            // first, even on the early returns.
            SettleAmtInfo = null;//清空优惠
            if (food == null)
            {
                return "";
            }
            var product = food.productDto;
            if (product == null)
            {
                return "";
            }
            // A stop flag of 1 marks the dish as sold out.
            if (product.stopflag == 1)
            {
                return "菜品" + product.name + "项目已经估清！";
            }
            // The new line takes the table id and sale id and keeps the recognition match and
            // target ids. DetailCorrect later relies on both ids being nonzero.
            product.tableid = CurrentTable?.tableid;
            t_sale_detail_tmpDto detail = saleDetailTmpBusiness.NewSaleDetailTmpDto(product);
            detail.saleid = CurrentTable.tmp.saleid;
            detail.AiMatchID = food.AiMatchID;
            detail.AiTargetID = food.TargetID;

            // After AppendDetail has locked the order, only the food with seq 1 of an incoming
            // batch gets the current append sequence number.
            if (DetailList.Any(a => a.AiAppendLockFlag == 1) && food.seq == 1)
            {
                detail.AiAppendSeqNo = MaxAiAppendSeqNo;
                
            }
            // In fast-food mode the zero-stock block applies only when warncheck is "1"; otherwise
            // it always applies. A missing ProductInfo makes the comparisons false, so the dish
            // passes.
            if (FastFoodFlag == 1)
            {
                //1:强制，菜品库存为0时，禁止点菜
                if (CommBusiness.orderDishesParam.warncheck == "1")
                {
                    if (detail.ProductInfo?.productwarnflag == 1 && detail.ProductInfo?.leftqty <= 0)
                    {
                        return "菜品" + product.name + "库存为0！";
                    }
                }

            }
            else
            {
                if (detail.ProductInfo?.productwarnflag == 1 && detail.ProductInfo?.leftqty <= 0)
                {
                    return "菜品" + product.name + "库存为0！";
                }
            }

            //做法
            if (detail.ProductInfo?.cookflag == 1 &&
                CommBusiness.orderDishesParam.SelectProPractice == "1" ||
                detail.ProductInfo?.specflag == 1)
            {

                return "菜品" + product.name + "请使用菜单点菜，可点做法菜品不能学习！";

            }
            //时价
            if (detail.ProductInfo?.curflag == 1)
            {
                return "菜品" + product.name + "请使用菜单点菜，时价菜品不能学习！";
            }
            //套餐
            if (detail.combflag == 1)
            {
                return "菜品" + product.name + "请使用菜单点菜，套餐菜品不能学习！";
            }
            //如果存在相同菜品，并且没有学习过，仅仅数量增加
            var existP = DetailList.Any(a => a.productid == product.productid && a.deleteid == 0);
            Log4NetService.NotesToFile($"已点菜单条码{food.FoodsCode} 菜品码{food.FoodsName} 输入菜品AIMatchid{food.AiMatchID} AITargetId{food.TargetID}");
            var existD = DetailList.LastOrDefault(a => a.productid == product.productid && a.AiTargetID == food.TargetID && a.deleteid == 0);
            if (CommBusiness.orderDishesParam.AutoAddQty == "1" && detail.combflag != 1 && detail.ProductInfo.curflag != 1 &&
                existD != null && existP)
            {
                
                existD.qty += detail.qty;
                CalcDetail(existD);
            }
            else
            {
                //1)设置单价促销价为自己本身服务费等价格
                decimal? priceGroup = CurrentTable.tmp.amt + detail.rramt;
                saleDetailTmpBusiness.ReloadPrice(detail, Member, (decimal)priceGroup);
                CalcDetail(detail);
                DetailListAdd(detail);
            }

            // Every accepted food writes a normal-order log entry and recalculates the table
            // totals before the customer display updates.
            orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.AddSaleDetail, CurrentTable.tmp, detail));
            CalcMasterTotal();
            // DisplayShowAmtType "0" shows the unit price and "1" the table total. Any other value
            // shows this line's amount.
            if (CommBusiness.displayCashboxParam.DisplayShowAmtType == "0")
            {
                displayBusiness.DisplayHandle(detail.rrprice.ToString(), DisplayInfoType.Price);
            }
            else if (CommBusiness.displayCashboxParam.DisplayShowAmtType == "1")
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
        /// AI清除当前学习数据
        /// </summary>
        private void AiReStart()
        {
            // DeleteALL(true) is called, then matching resumes and the remembered food codes and
            // the counter are reset. DetailCorrect calls this after a confirmed correction.
            DeleteALL(true);
            AIFoodBusiness.AiMatchControl(1);
            LastReturnFoodsCode = "";
            LastAddFoodsCode = "";
            AICounter = 0;
        }

        private void AiMatchControl(bool type)
        {
            // Does nothing while the recogniser is inactive. true pauses matching (0) and false
            // resumes it (1).
            if (!AIFoodBusiness.IsActive)
            {
                return;
            }
            if (type)
            {
                AIFoodBusiness.AiMatchControl(0);
            }
            else
            {
                AIFoodBusiness.AiMatchControl(1);
            }
        }

        /// <summary>
        /// AI清除全部学习数据
        /// </summary>
        private void ClearALLStudyData()
        {
            // Needs confirmation. After a successful clear the product list is refreshed so the
            // tiles show the new counts.
            var result = CMessageBox.Show("你确定清除全部学习数据吗？", CMessageBoxButton.OKCancel);
            if (result!= CMessageBoxResult.OK)
            {
                return;
            }
            var opResult = AIFoodBusiness.ClearALLStudyData();
            if (!opResult.Success)
            {
                CMessageBox.Show(opResult.Message, CMessageBoxButton.OK);
                return;
            }
            CMessageBox.ShowOK(Constants.OperSuccess);
            RefreshProductList();
        }

        /// <summary>
        /// Acts on SelectProduct. After a confirmed and successful delete, only that tile's count
        /// is zeroed locally.
        /// </summary>
        private void ClearProductStudyData()
        {
            if (SelectProduct == null)
            {
                CMessageBox.Show("请先选择菜品！", CMessageBoxButton.OK);
                return;
            }
            var result =
                CMessageBox.Show("你确定清除菜品“"+SelectProduct.name+"”，的学习数据吗？", CMessageBoxButton.OKCancel);
            if (result!= CMessageBoxResult.OK)
            {
                return;
            }
            var opResult = AIFoodBusiness.DeleteStudyData(SelectProduct);
            if (!opResult.Success)
            {
                CMessageBox.Show(opResult.Message, CMessageBoxButton.OK);
                return;
            }
            CMessageBox.ShowOK(Constants.OperSuccess);
            SelectProduct.AIFeatNum = 0;
        }

        /// <summary>
        /// 页面菜品翻页
        /// </summary>
        private void SelectedStudyProduct()
        {
            // A product whose id equals UpPageFlag or DownPageFlag acts as a paging tile;
            // selecting any other product does nothing here.
            if (SelectProduct.productid == Constants.UpPageFlag)
            {
                ActionProductUp();
                return;
            }

            if (SelectProduct.productid == Constants.DownPageFlag)
            {
                ActionProductDown();
                return;
            }
        }

        private void DetailCorrect()
        {
            // Corrections are allowed only in mode 0, only for lines that carry both recognition
            // ids, and only for lines that AppendDetail has not locked.
            if (AIOperType != 0)
            {
                return;
            }
            if (CurrentDetail == null)
            {
                CMessageBox.Show("请先选一个菜！", CMessageBoxButton.OK);
                return;
            }
            if (CurrentDetail.AiTargetID == 0 || CurrentDetail.AiMatchID == 0)
            {
                CMessageBox.Show("非AI识别的菜品不能进行信息修正！", CMessageBoxButton.OK);
                return;
            }
            if (CurrentDetail.AiAppendLockFlag == 1)
            {
                CMessageBox.Show("修改信息需要菜品中任意输入1个！", CMessageBoxButton.OK);
                return;
            }
            // The dialog edits a deep clone, so cancelling leaves the order line untouched.
            var detail = CurrentDetail.DeepClone();
            Log4NetService.NotesToFile($"已点菜单菜品码{detail.productcode} 菜品名{detail.productname} AIMatchid{detail.AiMatchID} AITargetId{detail.AiTargetID}");
            var result = new View.PosManage.AIPosCorrectView(detail).ShowDialog(this.OwnerWindow);
            if (result == false)
            {
                return;
            }
            // After a confirmed correction the UI thread waits 500 ms, then AiReStart empties the
            // order and resumes matching.
            Thread.Sleep(500);
            AiReStart();
        }

        private void AppendDetail()
        {
            // Opens the append popup and disables its button. The feature-count query runs on a
            // thread-pool task that is not awaited, so the lines below run without waiting for it.
            PopAppendIsOpen = true;
            AppendButtonIsEnabled = false;
            Task.Run(() =>
            {
                QueryPluFeat();
            });
            if (DetailList?.Count() > 0)
            {
                // When no line has a sequence number yet, the first line and the maximum are both
                // set to 1. Later batches from AddAIProduct reuse that maximum.
                if (DetailList.Max(a=>a.AiAppendSeqNo) == 0)
                {
                    MaxAiAppendSeqNo = 1;
                    DetailList[0].AiAppendSeqNo = 1;
                }
            }
            // Locking every line makes DetailCorrect refuse them and makes AddAIProduct stamp
            // appended foods.
            foreach (var detail in DetailList)
            {
                detail.AiAppendLockFlag = 1;
            }

        }
        #endregion

        #region Observable
        /// <summary>
        /// 菜单列表List
        /// </summary>
        public ObservableCollection<t_bi_typeDto> BindProductTypeList
        {
            get { return bindProductTypeList; }
            set
            {
                bindProductTypeList = value;
                RaisePropertyChanged(() => BindProductTypeList);
            }
        }
        /// <summary>
        /// 选中菜单类型
        /// </summary>
        public t_bi_typeDto SelectProductType
        {
            get { return selectProductType; }
            // Changing the category only notifies; it does not reload the products, which callers
            // do with RefreshProductList.
            set
            {
                selectProductType = value;
                RaisePropertyChanged(() => SelectProductType);
            }
        }
        /// <summary>
        /// 菜单类型项宽度
        /// </summary>
        public double ProductTypeItemWidth
        {
            get { return productTypeItemWidth; }
            set
            {
                productTypeItemWidth = value;
                RaisePropertyChanged(() => ProductTypeItemWidth);
            }
        }
        /// <summary>
        /// 菜单类型项高度
        /// </summary>
        public double ProductBigTypeHeight
        {
            get { return productBigTypeHeight; }
            // InitStudyProductPageSize reads this value, but changing it does not recompute the
            // page size by itself.
            set
            {
                productBigTypeHeight = value;
                RaisePropertyChanged(() => ProductBigTypeHeight);
            }
        }

        /// <summary>
        /// 二级菜单类型可见性
        /// </summary>
        public Visibility ProductTypeLevel2Visibility
        {
            get { return productTypeLevel2Visibility; }
            set
            {
                productTypeLevel2Visibility = value;
                RaisePropertyChanged(() => ProductTypeLevel2Visibility);
            }
        }

        /// <summary>
        /// 二级菜单类型List
        /// </summary>
        public ObservableCollection<t_bi_typeDto> BindProductTypeLevel2List
        {
            get { return bindProductTypeLevel2List; }
            set
            {
                bindProductTypeLevel2List = value;
                RaisePropertyChanged(() => BindProductTypeLevel2List);
            }
        }
        /// <summary>
        /// 选中二级菜单类型
        /// </summary>
        public t_bi_typeDto SelectProductTypeLevel2
        {
            get { return selectProductTypeLevel2; }
            set
            {
                selectProductTypeLevel2 = value;
                RaisePropertyChanged(() => SelectProductTypeLevel2);
            }
        }

        /// <summary>
        /// 菜品List
        /// </summary>
        public ObservableCollection<t_bi_productDto> BindProductList
        {
            get { return bindProductList; }
            set
            {
                bindProductList = value;
                RaisePropertyChanged(() => BindProductList);
            }
        }

        /// <summary>
        /// 选中菜品List
        /// </summary>
        public t_bi_productDto SelectProduct
        {
            get { return selectProduct; }
            // AILearn, ClearProductStudyData and SelectedStudyProduct all act on this product, and
            // paging tiles pass through it too.
            set
            {
                selectProduct = value;
                RaisePropertyChanged(() => SelectProduct);
            }
        }

        /// <summary>
        /// 选中桌台信息
        /// </summary>
        public tableMasterTmpDto CurrentTable
        {
            get { return masterTmpDto; }
            // AddAIProduct reads tableid and tmp from here for every recognised food.
            set
            {
                masterTmpDto = value;
                RaisePropertyChanged(() => CurrentTable);
            }
        }
        /// <summary>
        /// 已点菜品List
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> BindDetailList
        {
            get { return bindDetailList; }
            set
            {
                bindDetailList = value;
                // Before notifying, the setter rebuilds the line display from the new list, the
                // current settlement info and the current table.
                RefreshSecondaryScreen(value, SettleAmtInfo, CurrentTable);
                RaisePropertyChanged(() => BindDetailList);
            }
        }
        #endregion
    }
}
