/*
 * Carries out the actions on the selected order line (CurrentDetail): deleting, discounting,
 * repricing, giving away, re-weighing, holding and calling dishes. Each action follows the same
 * pattern: a menu-right check, validity checks, a dialog where input is needed, then changes to
 * the line. After that come recalculation through CalcDetail or CalcMasterTotal, a log entry added
 * to orderLogList, and PromotionsIntelligence to rerun the gift promotions. Set-meal children are found by a
 * combid equal to the main line's onlyid, so a delete, discount or reprice on a main line reaches
 * them too. A line with id above zero counts as saved, and tableOrderedAutoCommit then decides
 * whether SaveTableOrder saves the change at once.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
#region 服务引用
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
#endregion
using System.Windows.Threading;
using DravaTro.ViewModelHelper;
using DravaTro.View;
using DravaTro.View.PosManage;

namespace DravaTro.ViewModel.PosManage
{
    /// <summary>
    /// 点菜详细
    /// </summary>
    public partial class PosManageViewModel : BaseViewModel
    {
        #region 【删除菜品】
        /// <summary>
        /// 明细删除
        /// </summary>
        private void ActionDetailDelete()
        {
            // The finally block returns focus to the input box on every exit, including the early
            // returns below. Any exception is only written to the log, so the screen stays usable.
            try
            {
                #region 权限
                // The right key depends on FastFoodFlag: 1 checks the fast-food delete right, and
                // any other value checks the table-ordering one.
                if (!UserAuthManageHelper.CheckMenuAuth((FastFoodFlag == 1 ? "PC-FastFood-DetailDeleteAuth" : "PC-PosManage-DetailDeleteAuth"), OwnerWindow))
                {
                    return;
                }
                #endregion

                #region 检测能否删除明细
                if (CurrentDetail is null)
                {
                    return;
                }

                // A negative result from the helper check means the line may not be deleted, and
                // nothing is changed.
                if (PosManageHelper.CheckDetailDelete(CurrentDetail) < 0)
                {
                    return;
                }
                #endregion

                #region 删除选中的消费单并生成操作日志
                // The line is removed first, together with its children if it is a set-meal main
                // line, so CalcMasterTotal below totals only what remains.
                DetailDelete(CurrentDetail);
                orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.Delete, CurrentTable.tmp, CurrentDetail));
                CalcMasterTotal();
                #endregion

                #region 如果是套餐主项，将对应的子项同样删除


                // PromotionsIntelligence gets mode 0 (all gift promotions) here, and only when bxxpxxflag is 0; the discount, reprice
                // and present actions pass 7.
                if (CurrentDetail.bxxpxxflag == 0)
                {
                    PromotionsIntelligence(CurrentDetail, 0);
                }
                #endregion

                #region 如果买单界面是快餐模式，且点餐列表为空，将座位号置空
                // This applies only in fast-food mode and only once the list is empty; for
                // example, deleting the single remaining dish empties FastFoodTableNo.
                if (FastFoodFlag == 1 && DetailList.Count() == 0)
                {
                    FastFoodTableNo = "";
                }
                #endregion

                // This runs after every delete that got past the checks, in both modes.
                ActionDetailSwitchToNewChecked();
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(@"【删除菜品】" + ex.ToString());
            }
            finally
            {
                TxtInputFocus();
            }
        }


        /// <summary>
        /// Removes a line from DetailList, and for a set-meal main line (combflag 1) also every
        /// line whose combid equals its onlyid. Each removal is written to the file log with name,
        /// quantity, unit price and subtotal.
        /// </summary>
        private void DetailDelete(t_sale_detail_tmpDto detail)
        {
            // onlyid is read before removal because it is the key that child lines carry in their
            // combid.
            var _orderID = detail.onlyid;
            Log4NetService.NotesToFile($"删除菜色{detail.productname}“数量={detail.qty}”单价{detail.rrprice}+/小计{detail.rramt}");
            DetailList.Remove(detail);
            if (detail.combflag == 1)
            {

                // The loop walks backwards so that removing an item does not shift indexes still
                // to be visited; with children at 4 and 2, removing 4 leaves index 2 unchanged.
                for (var i = DetailList.Count - 1; i >= 0; i--)
                {

                    // Lines with a blank combid are not set-meal children, and skipping them also
                    // keeps Equals from being called on a null combid.
                    if (string.IsNullOrWhiteSpace(DetailList[i].combid)) continue;
                    if (DetailList[i].combid.Equals(_orderID))
                    {
                        Log4NetService.NotesToFile($"删除子项菜色{DetailList[i].productname}“数量={DetailList[i].qty}”单价{DetailList[i].rrprice}+/小计{DetailList[i].rramt}");
                        DetailList.Remove(DetailList[i]);
                    }
                        
                }
            }
        }
        #endregion
        #region 【折扣】
        /// <summary>
        /// 明细折扣（优惠）
        /// </summary>
        private void ActionDetailDiscount()
        {
            // As with deletion, exceptions are only logged and focus always returns to the input
            // box.
            try
            {
                #region 权限检查
                if (!UserAuthManageHelper.CheckMenuAuth((FastFoodFlag == 1 ? "PC-FastFood-Discount" : "PC-PosManage-Discount"), OwnerWindow))
                {
                    return;
                }
                #endregion

                #region 数据检测
                if (CurrentDetail is null)
                {
                    return;
                }
                // TempOrderedAutoCommit is a second gate before the helper check; a negative result from
                // either stops the action.
                if (TempOrderedAutoCommit(CurrentDetail) < 0)
                {
                    return;
                }

                if (PosManageHelper.CheckDetailDiscount(CurrentDetail) < 0)
                {
                    return;
                }
                #endregion

                // The saved state is taken before the dialog: id above zero marks a line already
                // stored, and that decides the save step at the end.
                bool isSaved = CurrentDetail.id > 0 ? true : false;

                PosDiscountView detailDiscountView = new PosDiscountView(CurrentDetail, false);
                bool? result = detailDiscountView.ShowDialog(OwnerWindow);
                // Only an explicit false cancels; a null result carries on and reads the dialog's
                // view model.
                if (result == false)
                {
                    return;
                }
                var discountModel = (PosDiscountViewModel)detailDiscountView.DataContext;
                // When the confirmed discount equals the current one, the action ends here, so
                // nothing is logged, recalculated or saved.
                if (CurrentDetail.discount == discountModel.Discount)
                {
                    return;
                }

                saleDetailTmpBusiness.DetailDiscount(CurrentDetail, discountModel.Discount, discountModel.Reason);

                #region 如果是组合套餐打折，子菜色一起打折
                // subqty above zero marks a set-meal main line, and each child found by combid
                // gets the same discount and reason.
                if (CurrentDetail.subqty > 0)
                {
                    var combChildren = DetailList.FindAll(u => u.combid == CurrentDetail.onlyid)?.ToList();
                    if (combChildren != null)
                    {
                        foreach (var tmpCombDetail in combChildren)
                        {
                            saleDetailTmpBusiness.DetailDiscount(tmpCombDetail, discountModel.Discount, discountModel.Reason);
                        }

                    }

                }
                #endregion

                // Totals are recalculated once, after the main line and all its children have
                // changed.
                CalcMasterTotal();
                Log4NetService.NotesToFile($"折扣：{CurrentDetail.productname}，折扣：{discountModel.Discount}，小计：{CurrentDetail.rramt}");

                orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.Discount, CurrentTable.tmp, CurrentDetail));

                PromotionsIntelligence(CurrentDetail, 7);
                #region 已保存的记录打折后保存
                // Saving happens only when tableOrderedAutoCommit is 0 and the line was already
                // saved; unsaved lines just keep the change in the list. A result above zero from
                // SaveTableOrder shows the success message for 3.
                if (CommBusiness.orderDishesParam.tableOrderedAutoCommit == "0" && isSaved)
                {
                    if (SaveTableOrder(false) > 0)
                    {
                        CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "【折扣】", 3);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(@"【折扣】" + ex.ToString());
            }
            finally
            {
                TxtInputFocus();
            }
        }
        #endregion

        #region 【变价】
        /// <summary>
        /// 变价
        /// </summary>
        private void ActionDetailPrice()
        {
            try
            {
                #region 权限检查
                if (!UserAuthManageHelper.CheckMenuAuth((FastFoodFlag == 1 ? "PC-FastFood-FixedAmount" : "PC-PosManage-FixedAmount"), OwnerWindow))
                {
                    return;
                }
                #endregion

                #region 数据检测
                if (CurrentDetail is null)
                {
                    return;
                }
                if (TempOrderedAutoCommit(CurrentDetail) < 0)
                {
                    return;
                }

                if (PosManageHelper.CheckDetailChangePrice(CurrentDetail) < 0)
                {
                    return;
                }
                #endregion

                // The old price is kept only for the log line below.
                var oldPrice = CurrentDetail.rrprice;
                var isSaved = CurrentDetail.id > 0 ? true : false;
                PosEditPriceView detailEditPriceView = new PosEditPriceView(CurrentDetail);
                bool? result = detailEditPriceView.ShowDialog(OwnerWindow);
                // The cancel rule matches the discount dialog: only an explicit false stops the
                // action.
                if (result == false)
                {
                    return;
                }
                var priceModel = (PosEditPriceViewModel)detailEditPriceView.DataContext;
                // The new price replaces both rrprice and sellprice. discount and specpriceflag
                // are reset to 100 and 0 before CalcDetail, so the recalculation starts from these
                // values rather than the line's earlier ones.
                CurrentDetail.rrprice = priceModel.Price;
                CurrentDetail.sellprice = priceModel.Price;
                CurrentDetail.discount = 100;
                CurrentDetail.specpriceflag = 0;



                #region 变价计算
                // CalcDetail recalculates the line, the order totals and the customer display in
                // one call.
                CalcDetail(CurrentDetail);



                #endregion

                #region 如果是组合套餐变价，子菜色一起变价
                // Each child receives the same price, not a share of it: a new price of 30 on a
                // main line with two children sets each child to 30 as well.
                if (CurrentDetail.subqty > 0)
                {
                    var combChildren = DetailList.FindAll(u => u.combid == CurrentDetail.onlyid)?.ToList();
                    if (combChildren != null)
                    {
                        foreach (var tmpCombDetail in combChildren)
                        {
                            tmpCombDetail.rrprice = priceModel.Price;
                            tmpCombDetail.sellprice = priceModel.Price;
                            tmpCombDetail.discount = 100;
                            tmpCombDetail.specpriceflag = 0;
                            // CalcDetail runs once per child, so totals and the display are
                            // refreshed each time and end on the last child's values.
                            CalcDetail(tmpCombDetail);
                        }

                    }

                }
                #endregion


                Log4NetService.NotesToFile(@"【变价】" + CurrentDetail.productname + "，原价：" + oldPrice.ToString() + "，现价：" + priceModel.Price.ToString());

                orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.EditPrice, CurrentTable.tmp, CurrentDetail));

                PromotionsIntelligence(CurrentDetail, 7);
                #region 已保存的记录变价后保存
                // The save rule is the same as for discount: tableOrderedAutoCommit 0 and a line
                // that was already saved.
                if (CommBusiness.orderDishesParam.tableOrderedAutoCommit == "0" && isSaved)
                {
                    if (SaveTableOrder(false) > 0)
                    {
                        CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "【变价】", 3);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(@"【变价】" + ex.ToString());
            }
            finally
            {
                TxtInputFocus();
            }
        }
        #endregion

        #region 【赠送】
        /// <summary>
        /// 明细赠送
        /// </summary>
        private void ActionDetailPresent()
        {
            try
            {
                #region 数据检测
                // Here the selection is checked before the right, and the same right key is used
                // in fast-food and table mode.
                if (CurrentDetail is null)
                {
                    return;
                }
                #endregion

                #region 权限检查
                if (!UserAuthManageHelper.CheckMenuAuth("PC-PosManage-GiftFood", OwnerWindow))
                {
                    return;
                }
                #endregion

                if (TempOrderedAutoCommit(CurrentDetail) < 0)
                {
                    return;
                }

                #region 检测消费明细是否可以赠送
                if (PosManageHelper.CheckDetailPresent(CurrentDetail) < 0)
                {
                    return;
                }
                #endregion

                // isAppoint marks the split case in which a new gift line was added, and it
                // decides how the list is refreshed after saving.
                var isAppoint = false;
                var isSaved = CurrentDetail.id > 0 ? true : false;
                var strMessage = "";

                // A presentprice of 0 means the line is not yet given away, so the action gives
                // it; any other value means it undoes an earlier gift.
                if (CurrentDetail.presentprice == 0)
                {
                    PosDetailPersentView detailPresentView = new PosDetailPersentView(CurrentDetail);
                    var result = detailPresentView.ShowDialog();
                    if (result == false)
                    {
                        return;
                    }
                    var presentModel = (PosDetailPersentViewModel)detailPresentView.DataContext;

                    #region 给选中的消费单赠送
                    var reason = presentModel.Reason;

                    // Giving the whole quantity or more turns the line itself into a gift. The
                    // price moves into presentprice, rrprice becomes 0 and the old subtotal is
                    // kept in operamt. A negative quantity gets ReversePresent instead of Present.
                    if (presentModel.Qty >= CurrentDetail.qty)
                    {
                        var _operamt = CurrentDetail.rramt;

                        CurrentDetail.presentprice = CurrentDetail.rrprice;
                        CurrentDetail.presentflag = CurrentDetail.qty >= 0 ? 1 : 2;
                        CurrentDetail.rrprice = 0;
                        CurrentDetail.opertype = 3;
                        CurrentDetail.operremark = reason;
                        CurrentDetail.operamt = _operamt;

                        orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.Present, CurrentTable.tmp, CurrentDetail));
                    }
                    #endregion
                    else
                    {
                        // This is the split case: with a line quantity of 3 and 1 given, the line
                        // keeps 2 and is recalculated. A new gift line for 1 is then built by
                        // GetPresentDtail and added, and the log entry records that new line.
                        isAppoint = true;

                        #region 拆单点菜赠送
                        CurrentDetail.qty -= presentModel.Qty;
                        CalcDetail(CurrentDetail);

                        var _detailSave = saleDetailTmpBusiness.GetPresentDtail(CurrentDetail, presentModel.Qty, reason);
                        DetailListAdd(_detailSave);

                        orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.Present, CurrentTable.tmp, _detailSave));

                        // With tableOrderedAutoCommit 0 the switch happens right away, because the
                        // save step below runs only when it is 1.
                        if (CommBusiness.orderDishesParam.tableOrderedAutoCommit == "0")
                        {
                            ActionDetailSwitchToNewChecked();
                        }
                        #endregion
                    }

                    strMessage = "【赠送】";

                    Log4NetService.NotesToFile("【赠送】" + "[" + CurrentDetail.productcode + "]" + CurrentDetail.productname + "，赠送数量：" + presentModel.Qty.ToString());
                }
                else
                {
                    // Undoing a gift restores rrprice from presentprice and sets presentprice back
                    // to 0, so the next call gives the line again. presentflag follows the sign of
                    // qty, opertype becomes 1, and the remark and amount are cleared.
                    CurrentDetail.presentflag = CurrentDetail.qty >= 0 ? 0 : 2;
                    CurrentDetail.rrprice = CurrentDetail.presentprice;
                    CurrentDetail.presentprice = 0;
                    CurrentDetail.opertype = 1;
                    CurrentDetail.operremark = "";
                    CurrentDetail.operamt = 0;

                    strMessage = "【取消赠送】";

                    Log4NetService.NotesToFile("【取消赠送】" + "[" + CurrentDetail.productcode + "]" + CurrentDetail.productname + "，取消赠送数量：" + CurrentDetail.qty.ToString());

                    orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.CancelPresent, CurrentTable.tmp, CurrentDetail));
                }

                // Both branches end by recalculating the current line and running PromotionsIntelligence before
                // any save.
                RefreshButtonContent();
                CalcDetail(CurrentDetail);
                PromotionsIntelligence(CurrentDetail, 7);
                // Here the save runs when tableOrderedAutoCommit is 1 and the line was already
                // saved.
                if (CommBusiness.orderDishesParam.tableOrderedAutoCommit == "1" && isSaved)
                {
                    if (SaveTableOrder(false) > 0)
                    {
                        // After a successful save of a split, UpdateMasterAndRefreshList reloads
                        // the table data. If the save does not succeed, the split case falls back
                        // to ActionDetailSwitchToNewChecked.
                        if (isAppoint)
                        {
                            //重新更新桌台数据
                            UpdateMasterAndRefreshList();
                        }
                        CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, strMessage, 3);
                    }
                    else
                    {
                        if (isAppoint)
                        {
                            ActionDetailSwitchToNewChecked();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(@"【赠送】" + ex.ToString());
            }
            finally
            {
                TxtInputFocus();
            }
        }
        #endregion

        #region 【称重】
        /// <summary>
        /// 称重
        /// </summary>
        private void ActionDetailReWeight()
        {
            try
            {
                #region 数据检测
                // Unlike the other actions, a missing selection shows a message instead of
                // returning silently.
                if (CurrentDetail is null)
                {
                    CMessageBox.Show(ConstantMessages.SelectProductWarning, 3);
                    return;
                }
                // ProductInfo is loaded on demand and stored on the line; if it is still null
                // afterwards, the action stops with ProductInfoLose.
                if (CurrentDetail.ProductInfo is null)
                {
                    CurrentDetail.ProductInfo = saleDetailTmpBusiness.GetDetailProductInfo(CurrentDetail);
                }
                if (CurrentDetail.ProductInfo == null)
                {
                    CMessageBox.Show(ConstantMessages.ProductInfoLose, 3);
                    return;
                }
                #endregion

                // Only products whose weighflag is ScaleElectric can be re-weighed; all others get
                // CantReWeightProduct.
                if (CurrentDetail.ProductInfo.weighflag == 1)
                {
                    #region 修改商品
                    var isSaved = CurrentDetail.id > 0 ? true : false;

                    // TempOrderedAutoCommit is checked only for saved lines, so a new line can be re-weighed
                    // without it.
                    if (isSaved)
                    {
                        if (TempOrderedAutoCommit(CurrentDetail) < 0)
                        {
                            return;
                        }
                    }

                    // An ElecName of "No" switches to manual entry; any other value goes through
                    // SalePluWeight, whose returned line becomes CurrentDetail.
                    if (CommBusiness.digitalScaleParam.ElecName != "No")
                    {
                        CurrentDetail = SalePluWeight(CurrentDetail.ProductInfo, true, CurrentDetail);
                    }
                    else
                    {
                        // The manual dialog is titled with the product name, and its input is
                        // checked by ReCheckProductNum.
                        InputDataValueView idv = new InputDataValueView(1, new DelegateInputDataValueCheck(ReCheckProductNum), CurrentDetail.ProductInfo.name, null);
                        bool? result = idv.ShowDialog();
                        // Only a confirmed dialog changes qty, and blank input gives 0. On cancel
                        // the old quantity stays, but the line is still recalculated below.
                        if (result != null && (bool)result)
                        {
                            var slimo = (InputDataValueViewModel)idv.DataContext;
                            CurrentDetail.qty = string.IsNullOrWhiteSpace(slimo.CurrShowValue) ? 0 : Convert.ToDecimal(slimo.CurrShowValue);
                        }
                    }

                    CalcDetail(CurrentDetail);


                    // The save rule matches discount and reprice: tableOrderedAutoCommit 0 and a
                    // line that was already saved.
                    if (CommBusiness.orderDishesParam.tableOrderedAutoCommit == "0" && isSaved)
                    {
                        if (SaveTableOrder(false) > 0)
                        {
                            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "【称重】", 3);
                        }
                    }
                    #endregion
                }
                else
                {
                    CMessageBox.Show(ConstantMessages.CantReWeightProduct, 3);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(@"【称重】" + ex.ToString());
            }
            finally
            {
                TxtInputFocus();
            }
        }

        /// <summary>
        /// 重量计算重新菜色折价方法
        /// </summary>
        /// <param name="_detailDto"></param>
        public void CalcDetail(t_sale_detail_tmpDto _detailDto)
        {
            // The line is recalculated by saleDetailTmpBusiness.DetailCalc, and then the order totals. Totals
            // come before the display step, so display type 1 shows the updated
            // CurrentTable.tmp.amt. With a null detail, the calculation calls still run and only
            // the display is skipped.
            saleDetailTmpBusiness.DetailCalc(_detailDto);

            CalcMasterTotal();

            //客显刷新
            if (_detailDto != null)
            {
                // DisplayShowAmtType 0 shows the line's unit price and 1 the order amount, both as
                // product price. Any other value shows the line subtotal as the total to pay.
                if (CommBusiness.displayCashboxParam.DisplayShowAmtType == "0")
                {
                    displayBusiness.DisplayHandle(_detailDto.rrprice.ToString(), DisplayInfoType.Price);
                }
                else if (CommBusiness.displayCashboxParam.DisplayShowAmtType == "1")
                {
                    displayBusiness.DisplayHandle(CurrentTable.tmp.amt.ToString(), DisplayInfoType.Price);
                }
                else
                {
                    displayBusiness.DisplayHandle(_detailDto.rramt.ToString(), DisplayInfoType.Total);
                }
            }
        }
        #endregion

        #region 【挂单】
        /// <summary>
        /// 明细挂单
        /// </summary>
        private void ActionDetailHang()
        {
            #region 权限检查
            // There is no try/finally here, so focus is not moved back to the input box and
            // exceptions are not caught in this method.
            if (!UserAuthManageHelper.CheckMenuAuth("PC-PosManage-HangFood", OwnerWindow))
            {
                return;
            }
            #endregion

            #region 数据检测
            if (CurrentDetail is null)
            {
                return;
            }
            // Only unsaved lines (id 0) with a non-negative quantity can be held or released.
            if (CurrentDetail.id != 0)
            {
                //已存在不操作
                return;
            }
            if (CurrentDetail.qty < 0)
            {
                return;
            }
            #endregion

            // hangflag toggles between 1 and 0; in both directions callflag and urgeflag are
            // cleared afterwards.
            if (CurrentDetail.hangflag == 1)
            {
                CurrentDetail.hangflag = 0;//取消挂单

                Log4NetService.NotesToFile("【取消挂】" + "[" + CurrentDetail.productcode + "]" + CurrentDetail.productname + "，挂单数量：" + CurrentDetail.qty.ToString());
            }
            else
            {
                CurrentDetail.hangflag = 1;//挂单

                Log4NetService.NotesToFile("【挂单】" + "[" + CurrentDetail.productcode + "]" + CurrentDetail.productname + "，挂单数量：" + CurrentDetail.qty.ToString());
            }
            CurrentDetail.callflag = 0;
            CurrentDetail.urgeflag= 0;
            RefreshButtonContent();
        }
        #endregion

        #region 【叫起】
        /// <summary>
        /// 明细叫起
        /// </summary>
        private void ActionDetailCall()
        {
            #region 权限检查
            if (!UserAuthManageHelper.CheckMenuAuth("PC-PosManage-CallFood", OwnerWindow))
            {
                return;
            }
            #endregion

            #region 数据检测
            if (CurrentDetail is null)
            {
                return;
            }
            // Calling works only on saved lines, the opposite of holding, which works only on
            // unsaved ones.
            if (CurrentDetail.id == 0)
            {
                //未保存不操作
                return;
            }

            if (TempOrderedAutoCommit(CurrentDetail) < 0)
            {
                return;
            }
            #endregion

            // callflagorg 1 refuses any further call or cancel; it is set below after a successful
            // save of a set-meal main line.
            if (CurrentDetail.callflagorg == 1)
            {
                CMessageBox.Show(ConstantMessages.ServiceCallOrg, 3);
                return;
            }

            var message = "";
            string _onlyid = CurrentDetail.onlyid;
            // Cancelling a call puts the line back on hold: callflag and hascallflag go to 0 and
            // hangflag to 1.
            if (CurrentDetail.callflag == 1)
            {
                CurrentDetail.callflag = 0;

                CurrentDetail.hascallflag = 0;
                CurrentDetail.hangflag = 1;
                CurrentDetail.urgeflag = 0;
                message = ConstantMessages.CancelCallFood;

                Log4NetService.NotesToFile("【取消叫起】" + "[" + CurrentDetail.productcode + "]" + CurrentDetail.productname + "，挂单数量：" + CurrentDetail.qty.ToString());
            }
            else
            {
                // A line must be on hold before it can be called. Calling sets callflag 1,
                // hascallflag 99 and updateSeqFlag 1, and clears hangflag and urgeflag.
                if (CurrentDetail.hangflag != 1)
                {
                    CMessageBox.Show(ConstantMessages.CallFoodAfterHangFood, 3);
                    return;
                }

                CurrentDetail.callflag = 1;

                CurrentDetail.hascallflag = 99;
                CurrentDetail.hangflag = 0;
                CurrentDetail.urgeflag = 0;
                CurrentDetail.updateSeqFlag = 1;
                message = ConstantMessages.CallFood;

                Log4NetService.NotesToFile("【叫起】" + "[" + CurrentDetail.productcode + "]" + CurrentDetail.productname + "，挂单数量：" + CurrentDetail.qty.ToString());
            }

            // The save happens only when tableOrderedAutoCommit is 0, and it passes true to
            // SaveTableOrder where the other actions pass false.
            if (CommBusiness.orderDishesParam.tableOrderedAutoCommit == "0")
            {
                if (SaveTableOrder(true) > 0)
                {
                    // The line is looked up again by the onlyid captured before saving. It is
                    // marked only if it has a positive quantity and is a set-meal main line.
                    var detTmp = DetailList.FirstOrDefault(u => u.qty > 0 && u.combflag == 1 && u.onlyid == _onlyid);
                    if (detTmp != null)
                    {
                        detTmp.callflagorg = 1;
                    }

                    CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, message, 3);
                }
            }

            // Buttons are refreshed whether or not a save took place.
            RefreshButtonContent();
        }
        #endregion

    }
}
