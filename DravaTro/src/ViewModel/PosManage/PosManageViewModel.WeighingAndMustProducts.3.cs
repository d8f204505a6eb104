/*
 * Routes shortcut-key names to order actions, reads weights from an electronic scale, adds dishes
 * to the current bill, applies required-dish rules, and exposes bindable AI panel and popup flags
 * for the POS view model. New dishes enter through AddOrderDetail or ProductCommand, and
 * CalcMasterTotal and ReloadPackagePrice then recompute bill totals and promotion prices before
 * the customer display is updated. Weighing keeps a running AccuWeight, mirrored into
 * CommBusiness.CommAccuWeight, so that in cumulative mode each weighing yields only the weight
 * added since the previous one. The required-dish checks may add dishes themselves and return
 * false only when the user cancels the selection dialog.
 */
using AutoMapper;
using DravaTro.Update;
using DravaTro.View;
using DravaTro.View.PosManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using log4net;
using Models.DtoModels;
using Models.PrintModels;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Models.ClientModels;
using BelvaVo;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {

        #region 快捷键事件

        /// <summary>
        /// 快捷键统一入口
        /// </summary>
        /// <param name="funName"></param>
        public void ShortcutKeyCommand(string funName)
        {
            // Dispatch matches the exact, case-sensitive key name; any name not listed falls
            // through and does nothing.
            switch (funName)
            {
                case "HandOrder":
                    HandOrder();
                    break;
                case "ActionMarkBill":
                    ActionMarkBill();
                    break;
                case "SendOut":
                    ActionSendOut();
                    break;
                case "ActionSendOutNoBill":
                    ActionSendOutNoBill();
                    break;
                case "RetireTable":
                    RetireTable();
                    break;
                case "ActionOrder":
                    ActionOrder();
                    break;
                case "RetireOpen":
                    RetireOpen();
                    break;
                case "QrCode":
                    QrCode();
                    break;
                case "Scales":
                    Scales();
                    break;
                case "HandleTakeNumber":
                    HandleTakeNumber();
                    break;
                case "SQDataTransfer":
                    SQDataTransfer();
                    break;
                case "CallNumber":
                    //小票套菜菜品打印
                    CommBusiness.GetParameterValue("", "");
                    // Queues a reprint task for the current bill, using the sale id as the job
                    // content and operation type "2".
                    printTaskDto p = new printTaskDto();
                    p.billno = CurrentTable.tmp.billno;
                    p.jobcontent = CurrentTable.tmp.saleid;
                    p.opertype = "2";
                    printTaskBusiness.restPrint(p, false);

                    //厨打菜品
                    //批量提交后厨
                    List<t_sale_detail_tmpDto> saleitemList = DetailList.ToList();
                    object[] parameters = { CurrentTable.tmp, saleitemList };
                    // A failed kitchen submission is only reported in a message box; the case
                    // still completes and no state is rolled back.
                    var submitResult = printBusiness.PrintAllTicketInfo(8, null, null, parameters, 0);
                    if (!submitResult.Success)
                    {
                        CMessageBox.Show("厨房后厨打印提交失败!原因:" + submitResult.Message);

                    }

                    break;
                case "Quit"://退出
                    Quit();
                    break;
            }
        }

        #endregion

        /// <summary>
        /// 递归订档
        /// </summary>
        /// <param name="productDto"></param>
        private void ReloadPackagePrice(t_sale_detail_tmpDto productDto, int personnum = 0)
        {
            //活动支持组合最低重算
            if (PromotionsHelper.GetXtoX(CurrentTable.tmp, DetailList, productDto, personnum) > 0)
                ActionDetailSwitchToNewChecked();

            // Totals are recomputed on every call, while the selection switch above runs only when
            // GetXtoX reports a positive result.
            CalcMasterTotal();
        }
        /// <summary>
        /// 发送二屏数据
        /// </summary>
        /// <param name="DetailList"></param>
        /// <param name="SettleAmtInfo"></param>
        private void RefreshSecondaryScreen(ObservableCollection<t_sale_detail_tmpDto> DetailList, SettleAmtDto SettleAmtInfo, tableMasterTmpDto CurrentTable)
        {
            // The parameters deliberately shadow the members of the same names, so callers choose
            // which list, amounts and table are sent; only MVVM Light recipients registered with
            // the RefreshSecondaryScreen token receive the message.
            var secondAry = new SecondaryScreenRefreshDto()
            {
                SettleAmtInfo = SettleAmtInfo,
                DetailList = DetailList,
                CurrentTable = CurrentTable
            };
            //发送二屏消息
            Messenger.Default.Send(secondAry, (object)Constants.RefreshSecondaryScreen);
        }
        /// <summary>
        /// Each call toggles exactly one popup, so calling it twice restores the previous state.
        /// </summary>
        private void ActionAI()
        {
            // The AI keypads are used only in fast-food mode with the AI parameter OpenFlag set to
            // "1"; AIOperType 1 toggles the AI keypad and any other value the study keypad,
            // otherwise the ordinary keypad is toggled.
            if (FastFoodFlag == 1 && CommBusiness.aiPosParam.OpenFlag == "1")
            {
                //餐厅AI模式打开
                if (this.AIOperType == 1)
                {
                    ShowAIKbPopup = !ShowAIKbPopup;
                }
                else
                {
                    ShowAIStudyKbPopup = !ShowAIStudyKbPopup;
                }
            }
            else
            {
                ShowKbPopup = !ShowKbPopup;
            }
        }

        /// <summary>
        /// 计算快捷支付
        /// </summary>
        private void CalManageFastPayAmount()
        {
            // Quick-pay amounts are maintained only in fast-food mode.
            if (FastFoodFlag == 0)
                return;

            // The list is filled once with five deep copies of the cash payment method, so each
            // button holds its own payamt; later calls only update amounts.
            if (FastPayList.Count == 0)
            {
                var payWay = eodBusiness.QueryPayway(Constants.PAY_CASH);

                for (int i = 0; i < 5; i++)
                {
                    var temp = payWay.DeepClone();
                    FastPayList.Add(temp);
                }
            }
            // Suggested amounts derive from the bill's Showamt.
            var fastAmtList = eodBusiness.CalcFastPayAmount(CurrentTable.tmp.Showamt);

            // Amounts are assigned by position; if CalcFastPayAmount returns only three values,
            // entries 3 and 4 keep whatever amount they held before.
            for (int i = 0; i < FastPayList.Count; i++)
            {
                if (fastAmtList.Count > i && FastPayList[i] != null)
                    FastPayList[i].payamt = Convert.ToDecimal(fastAmtList[i]);
            }
        }

        /// <summary>
        /// 称重
        /// </summary>
        /// <param name="productInfo">菜品对象</param>
        /// <param name="accuweightflag">是否累计重量</param>
        /// <param name="saleitem">订单菜品对象</param>
        /// <returns></returns>
        private t_sale_detail_tmpDto GetWeightData(t_bi_productDto productInfo, bool accuweightflag, t_sale_detail_tmpDto saleitem)
        {
            // Returns null when the scale fails to initialise, the user cancels a dialog, or an
            // exception occurs; on success it returns the passed saleitem with qty (and in manual
            // mode price and discount) overwritten.
            var result = new t_sale_detail_tmpDto();
            try
            {
                // A false result from device initialisation ends the weighing with null, before
                // any accumulated weight is touched.
                if (_elecbase.InitElecDev() == true)
                {
                    //累计重量重置
                    if (accuweightflag == true)
                    {
                        // Resetting both the view-model and the shared accumulated weight makes
                        // this weighing start from zero instead of subtracting earlier weighings.
                        AccuWeight = 0;
                        CommBusiness.CommAccuWeight = 0;
                    }
                    result = saleitem;
                    //手动称重模式
                    if (CommBusiness.digitalScaleParam.WeightAuto == "2")
                    {
                        // WeightAuto "2" selects manual weighing through a dialog; any other value
                        // selects the automatic path below.
                        Log4NetService.NotesToFile("进入手动称重");
                        //监控标识
                        CurrWeightData.monitorflag = 0;
                        var handGetWeightView = new HandGetWeightView(productInfo, CurrWeightData, CurrentTable.tmp.amt, result);
                        if (handGetWeightView.ShowDialog() == true)
                        {
                            var vm = (HandGetWeightViewModel)handGetWeightView.DataContext;
                            // The accumulated weight is subtracted here in every manual weighing,
                            // but it advances only when WeightAdd is "2"; for example AccuWeight
                            // 0.5 and a stable reading 0.8 give qty 0.3 and then AccuWeight 0.8.
                            result.qty = (vm.CurrWeightData.ProductsStableWeight) - AccuWeight;
                            if (CommBusiness.digitalScaleParam.WeightAdd == "2")
                            {
                                AccuWeight = vm.CurrWeightData.ProductsStableWeight;
                                CommBusiness.CommAccuWeight = AccuWeight;
                            }
                            // Price and discount come from the dialog and replace the line's
                            // values.
                            result.rrprice = vm.CurrWeightData.ProductsPrice;
                            result.discount = vm.CurrWeightData.discount;

                        }
                        else
                        {
                            // Cancelling the manual dialog yields null, which reaches the final
                            // return below.
                            result = null;
                        }
                    }
                    else //自动称重模式
                    {
                        if (accuweightflag == true)
                        {
                            AccuWeight = 0;
                            CommBusiness.CommAccuWeight = 0;
                        }

                        bool isAutoGetWeight = true;
                        int resultLog = 1;
                        // 记录上次稳定重量
                        StartLastWeight = 10000;

                        // Up to three readings are taken 140 ms apart, and the weight counts as
                        // stable when two consecutive readings are equal; readings 0.52 then 0.52
                        // break at the second pass, while three different readings leave it
                        // unstable. StartLastWeight starts at 10000 so a first reading is normally
                        // seen as a change.
                        StartWeightVal = 0;
                        decimal[] weights = { 0, 5000, 10000 };
                        // 多次重量比对
                        for (int j = 0; j < 3; j++)
                        {
                            // 比对
                            if (CommBusiness.digitalScaleParam.ElecInitDLL == "0")
                            {
                                // ElecInitDLL "0" reads through the device DLL; any other value
                                // uses the globally tracked current weight.
                                StartWeightVal = _elecbase.ElecGetWeightDll().ProductsWeight;
                            }
                            else
                            {
                                StartWeightVal = _elecbase.getGlobalCurrWeight();
                            }

                            if (StartWeightVal == StartLastWeight)
                            {
                                isAutoGetWeight = false;
                                resultLog = 0;
                                Log4NetService.NotesToFile("自动称重稳定重量1:" + (j + 1) + "-" + StartWeightVal + "-" + resultLog);
                                break;
                            }
                            else
                            {
                                StartLastWeight = StartWeightVal;
                                Log4NetService.NotesToFile("自动称重稳定重量2:" + (j + 1) + "-" + StartWeightVal + "-" + resultLog);
                            }

                            // The sleep blocks the calling thread, adding up to 420 ms when no
                            // stable reading is found.
                            System.Threading.Thread.Sleep(140);
                        }


                        // A stable reading is accepted only if it exceeds the accumulated weight;
                        // with WeightAdd "2", AccuWeight 1.2 and a reading of 1.5 give qty 0.3 and
                        // AccuWeight becomes 1.5, otherwise qty is the full 1.5.
                        if (isAutoGetWeight == false && (StartWeightVal - AccuWeight) > 0)
                        {
                            result.qty = StartWeightVal;
                            if (CommBusiness.digitalScaleParam.WeightAdd == "2")
                            {
                                result.qty = StartWeightVal - AccuWeight;
                                AccuWeight = StartWeightVal;
                                CommBusiness.CommAccuWeight = AccuWeight;
                            }

                            return result;
                        }

                        // With AutoWeightTip "0" the user is warned before the fallback dialog
                        // opens.
                        if (CommBusiness.digitalScaleParam.AutoWeightTip == "0")
                        {
                            CMessageBox.ShowOK("称重失败,请调整重量", "提示信息", WindowType.Attention);
                        }


                        Log4NetService.NotesToFile("进入自动称重");
                        // Fallback when no stable reading was accepted: on OK the weight is taken
                        // from CommBusiness.GlobalCurrWeight, with the same cumulative subtraction
                        // rule as above.
                        var autoGetWeightView = new AutoGetWeightView(productInfo, CurrWeightData);
                        if (autoGetWeightView.ShowDialog() == true)
                        {
                            var vm = (AutoGetWeightViewModel)autoGetWeightView.DataContext;
                            result.qty = CommBusiness.GlobalCurrWeight;
                            if (CommBusiness.digitalScaleParam.WeightAdd == "2")
                            {
                                result.qty = CommBusiness.GlobalCurrWeight - AccuWeight;
                                AccuWeight = CommBusiness.GlobalCurrWeight;
                                CommBusiness.CommAccuWeight = AccuWeight;
                            }
                            Log4NetService.NotesToFile("称重成功" + result.qty);
                            return result;
                        }
                        else
                        {
                            return null;
                        }

                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Any failure during weighing is logged, shown to the user and turned into null.
                Log4NetService.NotesToFile("称重异常:" + ex.ToString());
                CMessageBox.Show(ex.Message, 3);
                return null;
            }
            // Reached only from the manual branch, returning either the updated saleitem or null
            // after a cancel.
            return result;
        }

        /// <summary>
        /// 检查是否满足必点菜要求
        /// </summary>
        public bool MustProcutCheck(string areaid, int personnum, List<t_must_masterDto> mustList = null)
        {
            // Without a supplied list, required-dish groups are loaded for the area and current
            // fast-food mode.
            if (mustList == null)
            {
                mustList = MustHelper.GetMustList(areaid, FastFoodFlag);
            }

            // No required-dish groups means the check passes with nothing added.
            if (mustList == null || mustList.Count == 0)
                return true;

            //组菜加菜
            foreach (var mustMaster in mustList)
            {
                // Groups with mustrule 0 are added automatically: musttype 0 orders one per guest
                // (personnum), any other type orders quantity 1; only the product id of each entry
                // is used, and the product is re-queried.
                if (mustMaster.mustrule == 0)
                {
                    foreach (var m in mustMaster.mustproductList)
                    {
                        var product = productBusiness.QueryProduct(((t_bi_productDto)m).productid);
                        if (mustMaster.musttype == 0)
                            //按照桌台人数
                            this.ProductCommand(product, (decimal)personnum, true);
                        else
                            //按照点一次
                            this.ProductCommand(product, 1, true);
                    }
                }
            }

            //自选则弹框
            var dataListMain = mustList.Where(p => p.mustrule == 1);
            // Groups with mustrule 1 need a user choice; cancelling the dialog returns false, but
            // dishes already added automatically above stay on the bill.
            if (dataListMain != null && dataListMain.Count() > 0)
            {
                var view = new PosMustProductView(dataListMain.ToList(), personnum);
                if (view.ShowDialog(OwnerWindow) == true)
                {
                    var dcMaster = view.DataContext as PosMustProductViewModel;
                    foreach (var m in dcMaster.MustMasterDtoList)
                    {
                        // Only entries with a positive input quantity are converted to products
                        // and ordered with that quantity.
                        if (m.BindingmustproductList.Any(p => p.inputqty > 0))
                        {
                            foreach (var s in m.BindingmustproductList)
                            {
                                if (s.inputqty > 0)
                                {
                                    var product = DtoMapper.Convert<t_must_productDto, t_bi_productDto>(s);
                                    this.ProductCommand(product, s.inputqty, true);
                                }
                            }
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;


        }

        /// <summary>
        /// 检查是否满足POS必点菜要求
        /// </summary>
        public bool POSMustProcutCheck(string areaid, int personnum, List<t_must_masterDto> mustList = null)
        {
            // Same loading and empty-list rules as MustProcutCheck.
            if (mustList == null)
            {
                mustList = MustHelper.GetMustList(areaid, FastFoodFlag);
            }

            if (mustList == null || mustList.Count == 0)
                return true;

            //自选则弹框
            var dataListMain = mustList.Where(p => p.mustrule == 1);
            // Unlike MustProcutCheck, automatic mustrule 0 groups are added only in the else
            // branch, i.e. when no mustrule 1 group exists; if any selectable group exists, the
            // fixed groups are not added.
            if (dataListMain != null && dataListMain.Count() > 0)
            {
                var view = new PosMustProductView(dataListMain.ToList(), personnum);
                if (view.ShowDialog(OwnerWindow) == true)
                {
                    var dcMaster = view.DataContext as PosMustProductViewModel;
                    foreach (var m in dcMaster.MustMasterDtoList)
                    {
                        if (m.BindingmustproductList.Any(p => p.inputqty > 0))
                        {
                            foreach (var s in m.BindingmustproductList)
                            {
                                if (s.inputqty > 0)
                                {
                                    var product = DtoMapper.Convert<t_must_productDto, t_bi_productDto>(s);
                                    this.ProductCommand(product, s.inputqty, true);
                                }
                            }
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                //组菜加菜
                foreach (var mustMaster in mustList)
                {
                    // Per-guest or single quantity follows musttype exactly as in MustProcutCheck.
                    if (mustMaster.mustrule == 0)
                    {
                        foreach (var m in mustMaster.mustproductList)
                        {
                            var product = productBusiness.QueryProduct(((t_bi_productDto)m).productid);
                            if (mustMaster.musttype == 0)
                                //按照桌台人数
                                this.ProductCommand(product, (decimal)personnum, true);
                            else
                                //按照点一次
                                this.ProductCommand(product, 1, true);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 加菜
        /// </summary>
        private void AddOrderDetail(t_sale_detail_tmpDto detail)
        {
            #region 沽清产品不允许加菜
            // A product with productwarnflag 1 and no remaining quantity is rejected before any
            // merge or logging.
            if (detail.ProductInfo?.productwarnflag == 1 && detail.ProductInfo.leftqty <= 0)
            {
                CMessageBox.Show("沽清产品不可加菜！");
                return;
            }
            #endregion
            #region 后提菜品是否和已下单的菜品合并
            //查询单据菜品最后一条菜品
            var itemlast = DetailList.LastOrDefault(p =>
              p.flag == 1
              && p.procstatus == 0
              && p.presentflag == 0
              && p.productid == detail.productid
              && p.groupid == detail.groupid
              && p.productdesc == detail.productdesc
              && p.attr1cost == detail.attr1cost
              && p.attr2cost == detail.attr2cost
              && p.attr3cost == detail.attr3cost
              && p.suitflag == detail.suitflag
              && p.taste == detail.taste
              && p.taste_group == detail.taste_group
              && p.paysuitflag == detail.paysuitflag
              && p.procstatus == 0
              && p.combflag != 1
              && p.suitflag == 0
              && detail.combflag != 1
              && detail.ProductInfo.curflag != 1
              && p.productunit == detail.productunit
              );
            //开关为1 并且商品不是产品也不是套餐
            if (CommBusiness.orderDishesParam.AutoAddQty == ((int)EnumOrderDishesParam.自动增加菜品数量).ToString() &&
                detail.combflag != 1 && detail.ProductInfo.curflag != 1 && itemlast != null)
            {
                // Merging adds the new quantity to the existing line and recalculates it; the
                // incoming detail is not added to the list.
                itemlast.qty += detail.qty;
                CalcDetail(itemlast);
            }
            else
            {
                // A new line first has its price reloaded for the current member, then is
                // calculated, so CalcDetail works on the adjusted price before the line is added.
                adj_PriceBusiness.ReloadPrice(detail, Member, false);
                CalcDetail(detail);

                DetailListAdd(detail);
            }

            // The order log records the incoming detail in both the merge and the new-line case.
            orderLogList.Add(logBusiness.NewLog(EnumOrderLogType.加台, CurrentTable.tmp, detail));

            // Totals are computed before the promotion recalculation, which itself recomputes them
            // again afterwards.
            CalcMasterTotal();

            //活动支持组合最低重算
            ReloadPackagePrice(detail);

            // The customer display shows the unit price, the bill total, or by default this line's
            // amount, depending on DisplayShowAmtType.
            if (CommBusiness.displayCashboxParam.DisplayShowAmtType == ((int)EnumDisplayCashboxInfo.单价).ToString())
                counterBusiness.DisplayBusiness.DisplayHandle(detail.rrprice.ToString(), DisplayInfoType.菜品消息);
            else if (CommBusiness.displayCashboxParam.DisplayShowAmtType == ((int)EnumDisplayCashboxInfo.合计).ToString())
                counterBusiness.DisplayBusiness.DisplayHandle(CurrentTable.tmp.amt.ToString(), DisplayInfoType.合计消息);
            else
                counterBusiness.DisplayBusiness.DisplayHandle(detail.rramt.ToString(), DisplayInfoType.合计消息);
            // Selection moves to the newest line after all totals and display updates.
            ActionDetailSwitchToNewChecked();


            #endregion
        }

        /// <summary>
        /// AI操作类型
        /// </summary>
        public int AIOperType
        {
            get { return _aiOperType; }
            // RefreshAIMode runs before the change notification, so views bound to AIOperType see
            // the already refreshed AI state.
            set
            {
                _aiOperType = value;
                RefreshAIMode();
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Plain bindable properties for the AI panels; each setter stores the value and raises its
        /// own change notification only.
        /// </summary>
        public Visibility AIShopListVisility
        {
            get { return _aiShopListVisility; }
            set
            {
                _aiShopListVisility = value;
                RaisePropertyChanged();
            }
        }

        public Visibility AIRedioVisility
        {
            get { return _aiRedioVisility; }
            set
            {
                _aiRedioVisility = value;
                RaisePropertyChanged();
            }
        }

        public Visibility AIDishProductVisility
        {
            get { return _aiDishProductVisility; }
            set
            {
                _aiDishProductVisility = value;
                RaisePropertyChanged();
            }
        }

        public Visibility AILearnProductVisility
        {
            get { return _aiLearnProductVisility; }
            set
            {
                _aiLearnProductVisility = value;
                RaisePropertyChanged();
            }
        }

        public Visibility AIStudyModeVisility
        {
            get { return _aiStudyModeVisility; }
            set
            {
                _aiStudyModeVisility = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Toggled by ActionAI when the AI mode with AIOperType 1 is active.
        /// </summary>
        public bool ShowAIKbPopup
        {
            get { return _showAIKbPopup; }
            set
            {
                _showAIKbPopup = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Toggled by ActionAI when the AI mode is active and AIOperType is not 1.
        /// </summary>
        public bool ShowAIStudyKbPopup
        {
            get { return _showAIStudyKbPopup; }
            set
            {
                _showAIStudyKbPopup = value;
                RaisePropertyChanged();
            }
        }
    }
}
