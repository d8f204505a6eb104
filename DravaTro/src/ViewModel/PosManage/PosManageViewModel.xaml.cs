/*
 * Handles the whole-order discount, returning a single dish or reversing a return row (combo
 * sub-items included), refunding several dishes at once, and holding or calling up all of an
 * order's dishes for the kitchen. Each action checks its preconditions and shows a dialog. It then
 * changes the shared DetailList rows (subqty, hangflag, callflag, prnretflag), recalculates totals
 * with CalcMasterTotal and, when orderDishesParam.tableOrderedAutoCommit is 1, commits through
 * SaveTableOrder. Refunds always go through DetailListReturn2, which appends a new refund row and
 * raises subqty on the original row; combo rows also go through ReturnSubCombDetail. TableHang
 * toggles tableHangFlag, so the same command alternately holds and releases rows with id 0, while
 * TableCall acts only on rows with a nonzero id.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models;
using Models.DtoModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModelHelper;
using DravaTro.View.PosManage;

// 点菜模块实现
namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// Entry point for the whole-order discount. The permission check runs first, any exception
        /// is only logged, and the finally block returns focus to the input box even after a denied
        /// permission or an early return.
        /// </summary>
        private void ActionBillDiscount()
        {
            try
            {
                if (!UserAuthManageHelper.CheckMenuAuth("02-2--0041", OwnerWindow))
                {
                    return;
                }

                BillDiscount();
                return;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("PosSalesManagementBillDiscountClickCommand error:" + ex.ToString());
            }
            finally
            {
                TxtInputFocus();
            }
        }

        //优惠处理(改为整单优惠)
        private void BillDiscount()
        {
            // An empty order has nothing to discount. When nothing is selected, the first row
            // becomes CurrentDetail, because the discount dialog is built from it and
            // the discount log is written against it afterwards.
            if (DetailList.Count <= 0)
            {
                return;
            }

            if (CurrentDetail == null)
            {
                CurrentDetail = DetailList[0];
            }

            // Applies only outside fast-food mode (FastFoodFlag 0) with auto commit on. The inner
            // test also includes OPTTYPE_TABLEORDERED, so one row of that type is enough to refuse
            // the discount.
            if (FastFoodFlag == 0 && CommBusiness.orderDishesParam.tableOrderedAutoCommit == "1")
            {
                if (DetailList.Any(t => t.opertype == (int)OrderDishesOptType.OPTTYPE_TABLEORDERED))
                {
                    if (DetailList.Any(t => t.opertype == (int)OrderDishesOptType.OPTTYPE_TABLEORDERED
                                    || t.opertype == (int)OrderDishesOptType.OPTTYPE_DETAIL || t.opertype == (int)OrderDishesOptType.OPTTYPE_COMB
                                    || t.opertype == (int)OrderDishesOptType.OPTTYPE_TASTE || t.opertype == (int)OrderDishesOptType.OPTTYPE_RETURNONLY))
                    {
                        CMessageBox.Show(ConstantMessages.OrderDetailWarning, CMessageBoxIcon.Warning);
                        return;
                    }
                }
            }

            var discountWindow = new PosDiscountView(CurrentDetail, true);
            var discountResult = discountWindow.ShowDialog(OwnerWindow);
            // Only an explicit false result from the dialog cancels; otherwise the dialog's view
            // model supplies the discount and the reason.
            if (discountResult == false)
            {
                return;
            }
            var discountModel = discountWindow.DataContext as PosDiscountViewModel;
            Log4NetService.NotesToFile(String.Format("折扣变更{0}-{1}", discountModel.Discount, discountModel.Discount));

            // Each row passes four gates in order, and the first one that fails logs the row and
            // skips it. Example: a plain dish (tpdishflag 0) with dscflag 0 is skipped. A set-meal
            // row (tpdishflag 1) bypasses the dscflag test but needs tpdscflag 1, and gift rows
            // and combo sub-rows are never discounted here.
            foreach (t_sale_detail_tmpDto detail in DetailList)
            {
                // Product info is loaded on demand; if it is still null afterwards, the dscflag
                // gate is not applied to that row.
                if (detail.ProductInfo == null)
                {
                    detail.ProductInfo = saleDetailTmpBusiness.GetDetailProductInfo(detail);
                }
                if (detail.ProductInfo != null && detail.ProductInfo.dscflag != 1 && detail.tpdishflag != 1)
                {
                    Log4NetService.NotesToFile("菜品：" + detail.productname + ConstantMessages.GoodsNoDiscount);
                    continue;
                }
                if (detail.tpdishflag == 1 && detail.tpdscflag != 1)
                {
                    Log4NetService.NotesToFile("套餐：" + detail.productname + "不允许优惠！");
                    continue;
                }
                if (detail.presentflag == 1)
                {
                    Log4NetService.NotesToFile("赠菜明细：" + detail.productname + ConstantMessages.PresentProdNoDiscount);
                    continue;
                }
                if (saleDetailTmpBusiness.IsCombDetail(detail))
                {
                    Log4NetService.NotesToFile("组合菜肴子餐：" + detail.productname + "不允许整单优惠！");
                    continue;
                }

                saleDetailTmpBusiness.DetailDiscount(detail, discountModel.Discount, discountModel.Reason);

                // A discounted row with subqty above zero also passes the same discount and reason
                // to every row whose upid equals its onlyid.
                if (detail.subqty > 0)
                {
                    var subDetail = DetailList.FindAll(t => t.upid == detail.onlyid)?.ToList();
                    if (subDetail != null)
                    {
                        foreach (var subb in subDetail)
                        {
                            saleDetailTmpBusiness.DetailDiscount(subb, discountModel.Discount, discountModel.Reason);
                        }
                    }
                }
            }

            // Totals are recomputed once, after every row has been changed, and then a Discount log
            // entry is written against CurrentDetail.
            CalcMasterTotal();
            orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.Discount, CurrentTable.tmp, CurrentDetail));

            // 整单优惠 自动点单完成上下单
            if (CommBusiness.orderDishesParam.tableOrderedAutoCommit == "1")
            {
                // With auto commit on, a SaveTableOrder(false) result above zero shows a three-second
                // success message; any other result shows nothing.
                if (SaveTableOrder(false) > 0)
                {
                    CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, CMessageBoxIcon.Information, 3);
                }
            }
        }

        /// <summary>
        /// Splits on CurrentDetail.qty. A row with zero or negative qty is a return row whose
        /// return is reversed against its original row; a positive row is returned through the
        /// return dialog. Both paths then share the commit step at the end.
        /// </summary>
        private void ActionDetailReturn()
        {
            try
            {
                try
                {
                    // Failures while setting lastbilltype are swallowed so they never block the
                    // return.
                    if (CurrentTable != null)
                    {
                        CurrentTable.tmp.lastbilltype = 1;
                    }
                }
                catch
                {
                }
                if (!UserAuthManageHelper.CheckMenuAuth("02-2--0031", OwnerWindow))
                {
                    return;
                }
                if (CurrentDetail == null)
                {
                    return;
                }
                // Rows with id 0 cannot be returned, and a negative CheckDetailRefund result also
                // aborts before any change.
                if (CurrentDetail.id == 0)
                {
                    return;
                }
                if (PosManageHelper.CheckDetailRefund(CurrentDetail) < 0)
                {
                    return;
                }

                //退菜检测退菜原因

                {
                    // Reversing a return row requires returnonlyid to point at an original row
                    // that is still present in DetailList.
                    if (CurrentDetail.qty <= 0)
                    {
                        if (String.IsNullOrWhiteSpace(CurrentDetail.returnonlyid))
                        {
                            CMessageBox.Show("补退时，必须用beginqty=已送出菜品的qty 查找原菜对应内容", CMessageBoxIcon.Warning);
                            return;
                        }
                        else
                        {
                            var originalDetail = DetailList.FirstOrDefault(t => t.onlyid == CurrentDetail.returnonlyid);
                            if (originalDetail == null)
                            {
                                CMessageBox.Show("不能退还为0，补退时，必须用beginqty=已送出菜品的qty 查找原菜对应内容", CMessageBoxIcon.Warning);
                                return;
                            }
                            // A combo sub-row cannot be reversed on its own; only its combo row
                            // can.
                            if (saleDetailTmpBusiness.IsCombDetail(CurrentDetail))
                            {
                                CMessageBox.Show("不允许直接退款组合菜中的菜品", CMessageBoxIcon.Warning);
                                return;
                            }
                            if (CMessageBox.Show($"请选择要补退的 {CurrentDetail.productname} {Math.Abs(CurrentDetail.qty)} 份", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                            {
                                return;
                            }
                            // The row's negative qty lowers the original's returned count.
                            // Example: original subqty 3 and this row qty -2 give subqty 1; a sum
                            // below zero is clamped to 0.
                            originalDetail.subqty += CurrentDetail.qty;
                            //有退应该只会发生检查明温，反向退菜，所以问题不大
                            if (originalDetail.subqty < 0) { originalDetail.subqty = 0; }
                            // For a combo row, the other rows with oprtype 2 and zero paycash and
                            // paychange that share its onlyid as combid, or share its combgroupid,
                            // are reversed against their own originals in the same way and queued
                            // for cancellation too.
                            if (CurrentDetail.combflag == 1)
                            {
                                var 要修改的= DetailList.Where(t =>
                                (t.onlyid != CurrentDetail.onlyid
                                  && t.opertype == 2
                                  && t.paycash == 0 && t.paychange == 0
                                  && (t.combid == CurrentDetail.onlyid || t.combgroupid == CurrentDetail.combgroupid))).ToList();
                                if (要修改的?.Count > 0)
                                {
                                    foreach (Models.DtoModels.t_sale_detail_tmpDto combReturnDetail in 要修改的)
                                    {
                                        var combOriginalDetail = DetailList.FirstOrDefault(t => t.onlyid == combReturnDetail.returnonlyid);
                                        if (combOriginalDetail != null)
                                        {
                                            combOriginalDetail.subqty += combReturnDetail.qty;
                                            //有退应该只会发生检查明温，反向退菜，所以问题不大
                                            if (combOriginalDetail.subqty < 0) { combOriginalDetail.subqty = 0; }
                                            Log4NetService.NotesToFile($"同时退组合对应的{combReturnDetail.productname}x{combReturnDetail.qty}");
                                        }
                                        CancelReturnDetailList.Add(combReturnDetail);
                                    }
                                }
                            }
                            // The reversed row is reset, queued in CancelReturnDetailList, logged
                            // as RefundDetail, and the totals are recomputed.
                            ResetDetailQty(CurrentDetail);
                            CancelReturnDetailList.Add(CurrentDetail);
                            orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.RefundDetail, CurrentTable.tmp, CurrentDetail));
                            CalcMasterTotal();
                            if (CancelReturnDetailList != null && CancelReturnDetailList.Count() > 0)
                            {
                                // The stock warning check runs on a deep copy with the quantities
                                // made positive, so the queued rows keep their negative qty. A
                                // failed check returns before the commit and confirm steps.
                                var positiveQtyList = CancelReturnDetailList.DeepClone();
                                foreach (var item in positiveQtyList)
                                {
                                    if (item.qty < 0)
                                    {
                                        item.qty = 0 - item.qty;
                                    }
                                }
                                if (!PosManageHelper.CheckProductWarn(positiveQtyList?.ToList(), true, true).Success)
                                {

                                    return;
                                }
                            }

                            Log4NetService.NotesToFile($"撤单{CurrentDetail.productname}pcs{CurrentDetail.qty}");
                        }
                    }
                    else
                    {
                        // Normal return. CheckDetailRefund must pass, then the dialog supplies the
                        // quantity, the reason and whether to print the return.
                        if (PosManageHelper.CheckDetailRefund(CurrentDetail) < 0)
                        {
                            return;
                        }
                        Log4NetService.NotesToFile("查看退菜原因1" + CurrentDetail.ShowProductName);
                        var returnDishWindow = new PosReturnDishView(CurrentDetail);
                        var result = returnDishWindow.ShowDialog(OwnerWindow);
                        if (result == false)
                        {
                            return;
                        }
                        var returnDishViewModel = returnDishWindow.DataContext as PosReturnDishViewModel;
                        var reason = returnDishViewModel.Reason;
                        // The print choice is stored both globally as "1" or "0" and on the row's
                        // prnretflag; ReturnSubCombDetail later copies prnretflag onto the combo
                        // sub-item refund rows.
                        if (returnDishViewModel.PrintFlag)
                        {
                            CommBusiness.ReturnDishPrintFlag = "1";
                            CurrentDetail.prnretflag = 1;
                        }
                        else
                        {
                            CommBusiness.ReturnDishPrintFlag = "0";
                            CurrentDetail.prnretflag = 0;
                        }

                        DetailListReturn2(CurrentDetail, returnDishViewModel.Qty, reason);
                        CalcMasterTotal();
                    }

                    // With auto commit, a SaveTableOrder(true) result above zero goes back to the table
                    // screen and shows success, and any other result switches to the new-checked view.
                    // Without auto commit, both paths switch to the new-checked view; a reversal stays
                    // queued in CancelReturnDetailList until the order is saved.
                    if (CommBusiness.orderDishesParam.tableOrderedAutoCommit == "1")
                    {
                        if (SaveTableOrder(true) > 0)
                        {
                            ActionTablePosGoBack();
                            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, CMessageBoxIcon.Information, 3);
                        }
                        else
                        {
                            ActionDetailSwitchToNewChecked();
                        }
                    }
                    else 
                    {
                        if (CurrentDetail.qty <= 0)
                        {
                            ActionDetailSwitchToNewChecked();
                        }
                        else
                        {
                            ActionDetailSwitchToNewChecked();
                        }
                    }

                return;
                }
             

            }
            catch (Exception exc)
            {
                // Any failure in either path is only logged; focus is still restored.
                Log4NetService.NotesToFile("ActionDetailReturn error:" + exc.ToString());
            }
            finally
            {
                TxtInputFocus();
            }
        }

        // 订单行退菜
        private void DetailListReturn2(t_sale_detail_tmpDto detail, decimal Qty, string ReturnReason)
        {
            try
            {
                if (CurrentTable != null)
                {
                    CurrentTable.tmp.lastbilltype = 1;
                }
            }
            catch
            {
            }

            // Builds the refund row from the original row, then appends it and logs it as
            // RefundDetail.
            t_sale_detail_tmpDto currentDetail = saleDetailTmpBusiness.GetRefundDtail(detail, Qty, ReturnReason, "");

            DetailListAdd(currentDetail);

            orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.RefundDetail, CurrentTable.tmp, currentDetail));

            // 组合菜，退订后就成了单点为了打印需要，新增的相同组合菜明细
            // 退款是不退米饭的，特别是子菜品为多个的情况下，米饭不退
            if (detail.combflag == 1)//组合明细退款
            {
                // The combo refund row's combid becomes its own onlyid, the same value
                // ReturnSubCombDetail writes into each sub-item refund row's combid, which ties
                // them together.
                currentDetail.combid = currentDetail.onlyid;
                ReturnSubCombDetail(detail, Qty, currentDetail);
            }

            // The original row's returned count grows by Qty. Example: qty 3, subqty 1 and Qty 2
            // give subqty 3; qty is then not above subqty, so hangflag is reset to 0 (free).
            detail.subqty += Qty;
            if (detail.qty <= detail.subqty)
            {
                detail.hangflag = 0;
            }

            Log4NetService.NotesToFile($"退菜{detail.productname}pcs{Qty}({ReturnReason})");
        }

        //处理明显退菜菜(退款主菜,新增退款子菜,并update子菜)
        private void ReturnSubCombDetail(t_sale_detail_tmpDto detail, decimal Qty, t_sale_detail_tmpDto currentDetail)
        {
            //查询当前组合菜子菜清单
            List<t_sale_detail_tmpDto> subCombList = DetailList.FindAll(t => t.combid == detail.onlyid && t.combflag == 0 && t.tpid == null);
            // Sub-items are the rows whose combid is the combo's onlyid (combflag 0, as
            // AddCombDetail adds them) and whose tpid is null; when none are found, only a log
            // line is written and no sub-item refunds are made.
            if (subCombList == null || subCombList.Count <= 0)
            {
                Log4NetService.NotesToFile($"组合菜{detail.productname}没有找到子菜明细:{detail.onlyid}");
                return;
            }
            foreach (t_sale_detail_tmpDto subModel in subCombList)
            {
                //查询当前子菜的扣减信息
                var m_bi_comb_set_tmp_info
                     = productBusiness.QueryCombDetailList(subModel.combgroupid, subModel.productid);
                // The set quantity per combo comes from the combo settings, or defaults to 1 when
                // no setting exists.
                if (m_bi_comb_set_tmp_info != null)
                {
                    subModel.combDetailSetQty = m_bi_comb_set_tmp_info.qty;//组合设置份量
                }
                else
                {
                    subModel.combDetailSetQty = 1;//如果没有组合设置，默认1
                }

                //计算当前退菜和子菜退菜份数
                //退菜份数=子菜份量设置*reduceNum
                decimal subCombRefundQty = subModel.combDetailSetQty * Qty;
                subModel.subqty += subCombRefundQty;

                t_sale_detail_tmpDto tDetail = saleDetailTmpBusiness.GetRefundDtail(subModel, subCombRefundQty, "", "");
                //已与子组合菜关联
                tDetail.combid = currentDetail.onlyid;
                //与父菜退通知状态一致
                tDetail.prnretflag = detail.prnretflag;

                DetailListAdd(tDetail);
                Log4NetService.NotesToFile($"退子组合菜{tDetail.productname}pcs{Qty}");
            }
        }

        private void TableRefund()
        {
            // Batch refund is refused while any row has oprtype OPTTYPE_TABLEORDERED.
            if (DetailList.Any(t => t.opertype == (int)OrderDishesOptType.OPTTYPE_TABLEORDERED))
            {
                CMessageBox.Show(ConstantMessages.OrderDetailWarning, CMessageBoxIcon.Warning);
                return;
            }

            // Candidates are rows with an id, with no tpid, and with qty still above subqty,
            // meaning some quantity is left to refund.
            var returnList = DetailList.Where(t => t.id > 0 && t.tpid == null && t.qty > t.subqty)?.ToList();
            if (returnList == null || returnList.Count() <= 0)
            {
                CMessageBox.Show("当前订单没有可退款菜品", CMessageBoxIcon.Warning);
                return;
            }

            var returnDishWindow = new PosReturnDishByTableView(returnList);
            var result = returnDishWindow.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            // The dialog's print choice is set on each refunded row, but the global
            // ReturnDishPrintFlag comes from parameter bi_flag_return_dish_print (as the return dialog
            // reads it), not from the dialog.
            bool printFlag = (returnDishWindow.DataContext as PosReturnDishByTableViewModel).PrintFlag;
            CommBusiness.ReturnDishPrintFlag = CommBusiness.GetParameterValue("bi_flag_return_dish_print", "");

            Log4NetService.NotesToFile($"批量退款菜品数{returnDishWindow.vm.ReturnList?.Count}");
            foreach (var item in returnDishWindow.vm.ReturnList)
            {
                decimal inputValue;

                // Each entered quantity is parsed as text; text that is not a number, zero and
                // negatives are skipped. Example: "1.5" refunds 1.5 with the dialog's shared
                // reason.
                if (decimal.TryParse(item.inputqty, out inputValue) && inputValue > 0)
                {
                    if (printFlag)
                    {
                        item.prnretflag = 1;
                    }
                    else
                    {
                        item.prnretflag = 0;
                    }

                    DetailListReturn2(item, inputValue, returnDishWindow.vm.Reason);
                }
            }

            // Totals are recomputed once after all refunds. Without auto commit, or when SaveTableOrder
            // fails, the view switches to the new-checked list.
            CalcMasterTotal();
            if (CommBusiness.orderDishesParam.tableOrderedAutoCommit == "1")
            {
                if (SaveTableOrder(true) > 0)
                {
                    ActionTablePosGoBack();
                    CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, CMessageBoxIcon.Information, 3);
                }
                else
                {
                    ActionDetailSwitchToNewChecked();
                }
            }
            else
            {
                ActionDetailSwitchToNewChecked();
            }
        }

        private void TableHang()
        {
            // Holding needs unsaved changes, and is refused while any row has shisongid 0 and
            // oprtype OPTTYPE_TABLEORDERED.
            if (!CheckHavingCook())
            {
                CMessageBox.Show(ConstantMessages.EmptyNewDetailWarning, CMessageBoxIcon.Warning);
                return;
            }

            if (DetailList.Any(t => t.shisongid == 0 && t.opertype == (int)OrderDishesOptType.OPTTYPE_TABLEORDERED))
            {
                CMessageBox.Show("不允许整单挂起", CMessageBoxIcon.Warning);
                return;
            }
            // tableHangFlag chooses both the prompt and the target value. Example: when false, rows
            // are held (hangflag 1) and the flag becomes true, so the next call releases them
            // (hangflag 0). Cancelling the prompt leaves the flag unchanged.
            if (this.tableHangFlag)
            {
                if (CMessageBox.Show("确定整单取消挂起？", "温馨提示!", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return;
                }
            }
            else
            {
                if (CMessageBox.Show("确定整单挂起？", "温馨提示!", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return;
                }
            }
            Log4NetService.NotesToFile("整单挂起");
            foreach (t_sale_detail_tmpDto detail in DetailList)
            {
                // Only rows with id 0 change; their call and urge flags are cleared in both
                // directions.
                if (detail.id == 0)
                {
                    if (this.tableHangFlag)
                    {
                        detail.hangflag = 0;
                    }
                    else
                    {
                        detail.hangflag = 1;
                    }
                    detail.callflag = 0;
                    detail.urgeflag = 0;
                }
            }
            this.tableHangFlag = !this.tableHangFlag;//挂起的时候此变量为false,取消挂起该变量为true
        }

        private void TableCall()
        {
            // Needs at least one row with a nonzero id and hangflag 1, and no unsaved changes, so
            // it never touches the id 0 rows that TableHang changes.
            if (!DetailList.Any(t => t.id != 0 && t.hangflag == 1))
            {
                CMessageBox.Show("没有可叫起的菜品", CMessageBoxIcon.Warning);
                return;
            }
            if (CheckHavingCook())
            {
                CMessageBox.Show(ConstantMessages.OrderDetailWarning, CMessageBoxIcon.Warning);
                return;
            }
            if (CMessageBox.Show("确定整单叫起？", "温馨提示!", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }
            Log4NetService.NotesToFile("整单叫起");
            foreach (t_sale_detail_tmpDto detail in DetailList)
            {
                // Each held row is released and marked as called: callflag 1, hascallflag 99 and
                // updateSeqFlag 1, with lastcallflag, hangflag and urgeflag cleared.
                if (detail.id != 0 && detail.hangflag == 1)
                {
                    detail.callflag = 1;
                    detail.lastcallflag = 0;
                    detail.hascallflag = 99;
                    detail.hangflag = 0;
                    detail.urgeflag = 0;
                    detail.updateSeqFlag = 1; // 挂起重复变成叫起标记为叫起
                }
            }

            // With auto commit, SaveTableOrder(true) runs, but the screen does not go back here as it
            // does in the refund paths; a failed commit shows nothing.
            if (CommBusiness.orderDishesParam.tableOrderedAutoCommit == "1")
            {
                if (SaveTableOrder(true) > 0)
                {
                    CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, CMessageBoxIcon.Information, 3);
                }
            }
        }
    }
}
