/*
 * Runs the order screen's AI and ordering actions: sending new dishes to the kitchen, opening the
 * cash drawer, copying the bill on a background thread, switching between the three AI modes,
 * teaching the camera a dish and adding camera-recognised dishes to the open table. DetailList and
 * CurrentTable are the shared state: AddAIProduct appends or merges lines into DetailList, and
 * PushOrder later sends every line whose oper_flag is not OLD. AIOperType drives everything
 * mode-specific: changing it resizes the product pages, reloads the lists, and resets panel
 * visibility and tip text in that order. Each camera action brackets its work with
 * AIFoodBusiness.AiMatchControl calls so matching is resumed with 1 afterwards.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.AIBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.ClientModels;
using Models.DtoModels;
using Models.DtoModels.AIModels;
using SeviceLayer;
using StyleCommon;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// 下单推送 营业订单 推送 一体机 与 挂单选择
        /// </summary>
        private void PushOrder()
        {
            // A table with only OLD lines has nothing new; the prompt appears only when
            // ischeckmust is set, otherwise the push goes ahead without asking.
            if (!DetailList.Any(c => c.oper_flag != PosManageOperFlag.OLD))
            {
                if (ischeckmust)
                {
                    if (CMessageBox.Show("没有新增菜品！\r\n" +
                        "确定要下单吗？", "", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                        return;
                }
            }

            // Required-dish checks; as above, a failure only blocks the push if ischeckmust is set
            // and the user cancels the prompt.
            var checkResult = DravaTro.ViewModelHelper.MustHelper.PayCheckMust(FastFoodFlag, CurrentTable, DetailList, 0);
            if (!checkResult.Success)
            {
                if (ischeckmust)
                {
                    if (CMessageBox.Show("不能通过以下检查：" + Environment.NewLine + checkResult.Message,
                        "确定要下单吗？", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                        return;
                }
            }

            // The rest of the method works on a deep copy, so the CurrentTable instance itself is
            // not passed to SaveProduct.
            var table = CurrentTable.DeepClone<tableMasterTmpDto>();
            if (table.tmp == null || string.IsNullOrWhiteSpace(table.tmp.saleid))
            {
                CMessageBox.Show("桌台账单号丢失，请重新打开桌台！", 3, "");
                return;
            }

            if (!UserAuthManageHelper.CheckMenuAuth(EnumAuthority.PUSH_ORDER, OwnerWindow))
                return;


            // Only lines that are not OLD are pushed; this same list is renumbered, checked and
            // saved below.
            var productDtos = DetailList.Where(c => c.oper_flag != PosManageOperFlag.OLD).ToList();
            //判断是不是AI点单
            if (productDtos.Any(c => c.AiMatchID > 0))
            {
                //重新计算序号               AI菜品序号重新计算到后厨显示，这里主要区分每次 AI 菜单点击。
                var seriqal = ConvertHelper.GetMaxSeqNo(DetailList);

                // Each AI line gets the next number after the highest seqno in the whole
                // DetailList; e.g. if GetMaxSeqNo returns 5 and two AI lines are new, they become
                // 6 and 7, so no two lines share a number.
                productDtos.Where(c => c.AiMatchID > 0).ToList().ForEach(c =>
                {
                    //AI 菜品
                    seriqal++;
                    c.seqno = seriqal;//设置序号，避免 重复。后厨二次菜用到
                });
            }

            SeviceLayer.Log4NetService.NotesToFile($"{table.name} 下单");



            //单据数据校检 不通过，不保存，退出
            var list = productDtos.Where(c => c.oper_flag != PosManageOperFlag.OLD)
                .Select(d => d).ToList();


            // A failed warning check returns without any message from this method and nothing is
            // saved.
            if (!PosManageHelper.CheckProductWarn(list, true, true).Success)
            {
                return;
            }

            //push 下单  
            var r = hostTableMasterTmpBusiness.SaveProduct(table, productDtos, this.UnionOrderFlag, true);
            // On a failed save the message is shown and neither the log upload nor the callbacks
            // run.
            if (!r.Success)
            {
                CMessageBox.Show(r.Message, 3, "");
                return;
            }
            else
            {
                //下单日志
                NotPushLog.Add(OrderLogBusiness.NewLog(EnumOrderLogType.ChangeNosendProductQty, table.tmp, productDtos));
                // The whole accumulated NotPushLog is uploaded, including the entry just added.
                UpSaleOrderBusiness.UpOrderLog(NotPushLog);
                // Success callbacks run in this order: TableOrderSuccessFunc, then CallBackDoFunc;
                // either may be null.
                if (this.TableOrderSuccessFunc != null)
                {
                    this.TableOrderSuccessFunc();
                }
                if (this.CallBackDoFunc != null)
                {
                    this.CallBackDoFunc();
                }
            }
        }


        /// <summary>
        /// 打开钱箱
        /// </summary>
        private void ActionOpenCashBoxCommand()
        {
            // Delegates entirely to the customer display view model.
            posDisplayViewModel.PushCashBoxHandle();
        }

        /// <summary>
        /// 打印客户联
        /// </summary>
        private void ActionPrintCustomBillCommand()
        {
            // Null and empty lists are both refused with the same message.
            if (DetailList == null)
            {
                CMessageBox.Show("当前无菜品信息,无法进行打印", 3, ""); return;
            }
            if (DetailList.Count == 0)
            {
                CMessageBox.Show("当前无菜品信息,无法进行打印", 3, "");
                return;
            }

            // Both copies are taken on the calling thread before the worker starts, so the worker
            // never reads the bound CurrentTable or DetailList.
            tableMasterTmpDto table = CurrentTable.DeepClone<tableMasterTmpDto>();
            var detailList = DetailList.DeepClone<List<t_sale_detail_tmpDto>>();
            System.Threading.Thread _thread = new System.Threading.Thread(delegate ()
            {
                try
                {
                    System.IntPtr ptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(detailList.ToJson());
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
                }
                catch { }

            });
            // The worker is single-threaded apartment and a background thread, so it does not keep
            // the process alive on exit.
            _thread.SetApartmentState(System.Threading.ApartmentState.STA);
            _thread.IsBackground = true;
            _thread.Start();

        }

        /// <summary>
        /// Mode values used below: 0 camera ordering, 1 tapping dishes in the menu, 2 dish
        /// learning. The setter rebuilds the lists and panels before raising PropertyChanged.
        /// </summary>
        public int AIOperType
        {
            get { return _aIOperType; }
            set
            {
                _aIOperType = value;
                _AIProductTypeChanged();
                RaisePropertyChanged();
            }
        }

        public Visibility AIShopListVisility { get => _aIShopListVisility; set { _aIShopListVisility = value; RaisePropertyChanged(); } }

        public Visibility AIRedioVisility { get => _aIRedioVisility; set { _aIRedioVisility = value; RaisePropertyChanged(); } }

        public Visibility AIDishProductVisility { get => _aIDishProductVisility; set { _aIDishProductVisility = value; RaisePropertyChanged(); } }

        public Visibility AILearnProductVisility { get => _aILearnProductVisility; set { _aILearnProductVisility = value; RaisePropertyChanged(); } }

        public Visibility AIStudyModeVisility { get => _aIStudyModeVisility; set { _aIStudyModeVisility = value; RaisePropertyChanged(); } }

        public bool ShowAIKbPopup { get => _showAIKbPopup; set { _showAIKbPopup = value; RaisePropertyChanged(); } }

        public bool ShowAIStudyKbPopup { get => _showAIStudyKbPopup; set { _showAIStudyKbPopup = value; RaisePropertyChanged(); } }

        public string AIOperTips { get => _aIOperTips; set { _aIOperTips = value; RaisePropertyChanged(); } }

        public string AISubOperTips { get => _aISubOperTips; set { _aISubOperTips = value; RaisePropertyChanged(); } }

        public Visibility AIOperTipsVisibility { get => _aIOperTipsVisibility; set { _aIOperTipsVisibility = value; RaisePropertyChanged(); } }

        public string AISDKVersion { get => _aISDKVersion; set { _aISDKVersion = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Append sequence value that AddAIProduct copies onto the first portion of a recognised
        /// dish.
        /// </summary>
        public int MaxAiAppendSeqNo { get => _maxAiAppendSeqNo; set { _maxAiAppendSeqNo = value; RaisePropertyChanged(); } }

        public bool PopAppendIsOpen { get => _popAppendIsOpen; set { _popAppendIsOpen = value; RaisePropertyChanged(); } }
        public bool AppendButtonIsEnabled { get => _appendButtonIsEnabled; set { _appendButtonIsEnabled = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Each get builds a new RelayCommand; the commands hold no state of their own.
        /// </summary>
        public ICommand AILearnCommand
        {
            get { return new RelayCommand(_AILearnCommand); }
        }

        public ICommand AISaveLearnDataCommand
        {
            get { return new RelayCommand(_AISaveLearnDataCommand); }
        }

        public ICommand AIReStartCommand
        {
            get { return new RelayCommand(_AIReStartCommand); }
        }

        public ICommand AIClearALLStudyDataCommand
        {
            get { return new RelayCommand(_AIClearALLStudyDataCommand); }
        }

        public ICommand AIClearProductStudyDataCommand
        {
            get { return new RelayCommand(_AIClearProductStudyDataCommand); }
        }

        public ICommand AISelectedStudyProductCommand
        {
            get { return new RelayCommand(_AISelectedStudyProductCommand); }
        }
        public ICommand DetailCorrectCommand
        {
            get { return new RelayCommand(_DetailCorrectCommand); }
        }
        public ICommand AIAppendDetailCommand
        {
            get { return new RelayCommand(_AIAppendDetailCommand); }
        }
       

        /// <summary>
        /// AI类型改变
        /// </summary>
        private void _AIProductTypeChanged()
        {
            // The search input is cleared on every mode change, including a change to mode 0.
            InputCode = "";
            // Only modes 1 and 2 show a product menu, so mode 0 skips page sizing and list
            // reloads.
            if (AIOperType == 2 || AIOperType == 1)
            {
                InitProductTypePageSize();
                if (AIOperType == 2)
                {
                    // Learning mode uses the screen-based sizing in InitStudyProductPageSize; mode
                    // 1 uses InitProductPageSize.
                    InitStudyProductPageSize();
                }
                else
                {
                    InitProductPageSize();
                }
                _RefreshProductTypeList();
                // The first category is selected so the product list is never empty merely because
                // nothing is selected; with no categories the product list is not refreshed.
                if (BindProductTypeList.Count > 0)
                {
                    SelectProductType = BindProductTypeList[0];
                    _RefreshProductList();
                }
            }

            // Visibility and tips are reset after the lists, and they run for every mode value.
            _AIOperTypeVisibleChange();

            _AIOperTypeInitOrderTips();
        }


        /// <summary>
        /// AI操作类型切换时间，改变可见性
        /// </summary>
        private void _AIOperTypeVisibleChange()
        {
            // All four panels are hidden first, so each case only turns on its own pair; an
            // unknown mode leaves all four hidden. AIStudyModeVisility is not touched here.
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


        /// <summary>
        /// 初始化提示，要根据不同的情况显示不同的文字提醒
        /// </summary>
        private void _AIOperTypeInitOrderTips()
        {
            // Tips are shown only when the AIShowOperTips parameter equals 1; any other value
            // hides them and leaves the old texts in place.
            if (CommBusiness.aiPosParam.AIShowOperTips != 1)
            {
                AIOperTipsVisibility = Visibility.Collapsed;
                return;
            }

            AIOperTipsVisibility = Visibility.Visible;
            switch (AIOperType)
            {
                case 0://菜单点单
                    AIOperTips = "请在餐厅摄像头中拿起或放下菜品";
                    AISubOperTips = "";
                    break;
                case 1://菜品点单
                    AIOperTips = "请在菜单界面点击选中菜品";
                    AISubOperTips = "";
                    break;
                case 2://菜品学习
                    AIOperTips = "请在餐厅摄像头中拿起或放下菜品 ";
                    AISubOperTips = "请在菜单中选择菜品后拿起学习(再次点击可查看菜品学习状态)";
                    break;
                // An unknown mode leaves the previous tip texts unchanged.
                default:
                    break;
            }
        }

        public void InitStudyProductPageSize()
        {

            // Fits as many tiles of at least 120 wide and 115 high as the space allows, then
            // stretches them to fill it. Example: screen height 1920 and ProductBigTypeHeight 60
            // give 1920-47-62-6-60-60-6 = 1679, or 1629 with the second category row shown. That
            // gives 14 rows; a left width of 600 gives 5 columns.
            var PageRowCount = 0;
            var PageColCount = 0;

            //用户的竖屏屏幕分辨率
            var height = SystemParameters.PrimaryScreenHeight;

            //左边区域的宽度：应该为整个屏幕的宽度-配料表-订单区域减去6-62（操作区）-6-Aone测试-（20+14+5） 
            double leftWidth = XamlBindingHelper.AIPosManageViewLeftWidth;

            //左侧的菜品操作区，菜品大小可改变：
            //商品列表高度，屏幕高度-(顶部高度+间距+图片滚动高度+6+类别大类滚动高度+菜品大类滚动高度+6)
            double PageListHeight = height - 47 - 62 - 6 - ProductBigTypeHeight - 60 - 6;
            // The second-level category bar takes another 50 from the list height.
            if (ProductTypeLevel2Visibility == Visibility.Visible)
            {
                PageListHeight -= 50;
            }

            //分页，行：高度/115（最小行高度） 去整
            PageRowCount = (int)(PageListHeight / 115);
            //分页，列：宽度/120（最小列宽度） 去整
            PageColCount = (int)(leftWidth / 120);


            //减去间距
            XamlBindingHelper.ProductListItemWidth = (leftWidth - PageColCount * 9 - 10) / PageColCount;
            // Continuing the example: width (600-5*9-10)/5 = 109, height (1629-14*9-20)/14 ≈
            // 105.9, and the page size is 14*5 = 70.
            XamlBindingHelper.ProductListItemHeight = (PageListHeight - PageRowCount * 9 - 20) / PageRowCount;

            AIProductPageSize = PageRowCount * PageColCount;
        }


        private void _AILearnCommand()
        {
            // Learning needs exactly one captured food image and a selected product; zero or
            // several images are refused.
            if (AIFoodsList.Count() <= 0)
            {
                CMessageBox.Show("菜品图像信息不可为空", 3);
                return;
            }
            if (SelectProduct == null)
            {
                CMessageBox.Show("菜品商品资料不可为空", 3);
                return;
            }

            if (AIFoodsList.Count() > 1)
            {
                CMessageBox.Show("一次学习一个菜品", 3);
                return;
            }
            //当前学习菜品视图
            AIFoods foods = AIFoodsList[0];
            // The captured image is labelled with the selected product's barcode and name before
            // it is sent to Study.
            foods.FoodsCode = SelectProduct.barcode;
            foods.FoodsName = SelectProduct.name;


            // Matching is set with 0 during Study and set back with 1 on both the failure and
            // success paths, so it is never left at 0.
            AIFoodBusiness.AiMatchControl(0);
            //学习当前商品
            var r = AIFoodBusiness.Study(foods);
            if (!r.Success)
            {
                CMessageBox.Show(r.Message, 3);
                AIFoodBusiness.AiMatchControl(1);
                return;
            }
            else
            {
                AIFoodBusiness.AiMatchControl(1);
                CMessageBox.ShowOK("操作成功.", "", 1);
                // On success only the local feature count on the selected product is incremented;
                // the list is not reloaded.
                SelectProduct.AIFeatNum++;

            }

        }

        private void _AISaveLearnDataCommand()
        {
        }

        private void _AIStudyModeStart()
        {
            // Only mode 2 (learning) starts the refresh, which runs on the thread pool and is not
            // awaited.
            if (AIOperType != 2)
                return;
            Task.Run(new Action(_AIStudyModeRefresh));
        }

        /// <summary>
        /// 2-j AI添加菜品
        /// </summary>
        /// <param name="food"></param>
        /// <returns></returns>
        public string AddAIProduct(AIFoods food)
        {
            // The settlement amount info is cleared even when the dish is then refused. The return
            // value is empty on success or when there is nothing to add; otherwise it holds the
            // reason the dish was refused.
            SettleAmtInfo = null;
            if (food == null)
            {
                return "";
            }

            var sProduct = food.productDto;
            if (sProduct == null)
            {
                return "";
            }

            //检查菜品是否停售
            if (sProduct.stopflag == Constants.NumberConstant.Int_One)
                return $"菜品 <{sProduct.name}> 停售";

            //2-2  构建新的业务数据菜品
            sProduct.tableid = CurrentTable?.tableid;
            // CurrentTable and its tmp are read without null checks here, so an open table with a
            // bill is required.
            var detail = ConvertHelper.NewSaleDetailTmpDto(sProduct);
            detail.saleid = CurrentTable.tmp.saleid;
            detail.AiMatchID = food.AiMatchID;
            detail.AiTargetID = food.TargetID;
            //4-1  累加时的菜品追加顺序  如果有未点菜品则需要继续累加
            if (DetailList.Any(c => c.detail_status_flag != Constants.NumberConstant.Int_Two
               ) && food.seq == 1
            )
            {
                //大于0 一定是菜单点餐的结果。
                //菜单点餐的时候，菜品追加的时候 无序号   
                //   菜品推送后厨的时候无序号
                //内部才刷新从单的序号.
                detail.AiAppendSeqNo = MaxAiAppendSeqNo;//AI点菜，只对第一份菜品序号处理。会员积分菜品取得比当前单据大的值
            }

            // Refused when stock warning is on and nothing is left; e.g. productwarnflag 1 with
            // leftqty 0 is refused.
            if (detail.ProductInfo?.productwarnflag == 1 && detail.ProductInfo?.leftqty <= 0)
                return $"菜品 <{sProduct.name}> 已经提售完";

            // && binds tighter than ||, so a dish with specflag 1 is always refused; a dish with
            // cookflag 1 is refused only when the SelectProPractice parameter equals Int_One.
            if (detail.ProductInfo?.cookflag == 1 && CommBusiness.orderDishesParam.SelectProPractice == Constants.NumberConstant.Int_One || detail.ProductInfo?.specflag == 1)
            {
                //1 优先判断有规格 或者 口味 的菜品
                return $"菜品 <{sProduct.name}> 需要信息完善";
            }
            if (detail.ProductInfo?.curflag == 1)
            {
                //2 判断是否整单赠送菜品
                return $"菜品 <{sProduct.name}> 整单赠送不允许单点";
            }

            if (detail.combflag == 1) //3 新加套餐菜品不累加 
            {
                return $"菜品 <{sProduct.name}> 自动识别套餐暂不支持";
            }
            // Any weighed line on the table turns off quantity merging for every dish.
            bool isExsitWeightProduct = DetailList.Any(c => c.weight_flag == Constants.NumberConstant.Int_One);

            SeviceLayer.Log4NetService.NotesToFile($@"AI添加菜品{food.FoodsCode}-{food.FoodsName},id={food.AiMatchID},seq={food.TargetID}");
            //最后更新的一份
            t_sale_detail_tmpDto LastDto = DetailList.LastOrDefault(predicate: c => c.productid == detail.productid && c.detail_status_flag == Constants.NumberConstant.Int_One);


            //新菜累计处理
            if (CommBusiness.orderDishesParam.AutoAddQty == Constants.NumberConstant.Int_One  //1 参数检测
                && detail.combflag != 1 //2 当前菜品为套餐菜品不能，需要重新创建菜品
                && detail.ProductInfo.curflag != 1 //4 非赠送菜品
                && LastDto != null //5 存在有效菜品
                && (!isExsitWeightProduct))//6 存在称重菜品不执行菜品累计
            {
                // Merging adds to the existing line instead of creating one; e.g. qty 2 plus a
                // recognised qty 1 becomes 3, and the new detail is not added to DetailList.
                LastDto.qty += detail.qty;
                this.CalcDetail(LastDto);
            }
            else
            {
                // A new line gets its price reloaded for the current member before it is
                // calculated and added.
                ConvertHelper.ReloadPrice(detail, Member, calcProductType: false);
                this.CalcDetail(detail);
                DetailListAdd(detail);
            }
            // Both branches log the new detail and recalculate the table total.
            NotPushLog.Add(OrderLogBusiness.NewLog(EnumOrderLogType.New, CurrentTable.tmp, detail));
            CalcMasterTotal();

            // The DisplayShowAmtType parameter decides what the customer display shows: Int_Zero
            // the dish unit price, Int_One the table total, anything else the line amount.
            if (CommBusiness.displayCashboxParam.DisplayShowAmtType == Constants.NumberConstant.Int_Zero)
                this.posDisplayViewModel.DisplayHandle(detail.rrprice.ToString(), DisplayInfoType.Product);
            else if (CommBusiness.displayCashboxParam.DisplayShowAmtType == Constants.NumberConstant.Int_One)
                this.posDisplayViewModel.DisplayHandle(CurrentTable.tmp.amt.ToString(), DisplayInfoType.DisTotal);
            else
                this.posDisplayViewModel.DisplayHandle(detail.rramt.ToString(), DisplayInfoType.Product);

            return "";
        }

        private void _AIReStartCommand()
        {
            // Clears all lines, resumes matching with 1, and resets the last-returned and
            // last-added codes and AICounter, so recognition starts from a clean tray.
            DeleteALL(true);
            AIFoodBusiness.AiMatchControl(1);

            LastReturnFoodsCode = "";
            LastAddFoodsCode = "";
            AICounter = 0;
        }

        private void _AIFoodApplyCheckPlayOrContinue(bool flag)
        {
            // Does nothing when the AI service is inactive; true sets matching to 0 and false sets
            // it to 1.
            if (!AIFoodBusiness.IsActive)
                return;
            if (flag)
            {
                AIFoodBusiness.AiMatchControl(0);
            }
            else
            {
                AIFoodBusiness.AiMatchControl(1);
            }
        }

        private void _AIClearALLStudyDataCommand()
        {
            // Cancelling the confirmation leaves all learned data in place.
            if (CMessageBox.Show("确认要清除店内所有学习过的菜品数据?", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                return;
            var r = AIFoodBusiness.ClearALLStudyData();
            if (r.Success)
            {
                CMessageBox.ShowOK(Constants.OperSuccess, "", 3);
                // On success the product list is reloaded, so the shown products reflect the
                // cleared data.
                RefreshProductList();
            }
            else
                CMessageBox.Show(r.Message, 3);
        }
    }
}
