/*
 * Runs the function-area and fast-food payment actions of the point-of-sale order screen. They
 * work on the shared DetailList of order lines and on CurrentTable. Lines with id 0 are new,
 * unsaved items, and lines with a positive id are already saved, so most actions first check that
 * split. They then change line flags or append refund lines through DetailListAdd, and finish with
 * CalcMasterTotal and ActionDetailSwitchToNewChecked to rebuild totals and selection. ActionMore
 * sends a dialog choice to one of six actions, and the four pay entry points share the isPaying
 * flag so that PayCommand cannot be re-entered while a payment is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DravaTro.View.PosManage;
using DravaTro.View.TableManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel
    {
        #region 功能区
        /// <summary>
        /// 功能区-撤单
        /// </summary>
        private void ActionCancelOrder()
        {
            // Cancelling goes ahead only when HasNewDetail reports unsaved items; otherwise it
            // returns silently without any prompt.
            if (!HasNewDetail())
            {
                return;
            }
            //窗体 - 确认撤单
            if (CMessageBox.Show(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("hJd8F1vSArcYF0"), CMessageBoxButton.OKCancel) == CMessageBoxResult.Cancel) return;
            // DeleteALL removes only lines with id 0, so saved lines survive the cancel.
            DeleteALL();
            // In fast-food mode (FastFoodFlag 1) the selected member, the table code, the typed
            // table number and FastFoodTableNo are also cleared.
            if (FastFoodFlag == 1)
            {
                Member = null;
                CurrentTable.tmp.tablecode = "";
                CurrentTable.tmp.tablenobyinput = 0;
                FastFoodTableNo = "";
            }
            Log4NetService.NotesToFile(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("chgmHRAMCFMaDwJt") + CurrentTable.name + OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("jTAmHDcLDwcWB6"));
        }
        /// <summary>
        /// 删除所有已点菜品
        /// </summary>
        public void DeleteALL()
        {
            // The loop runs backwards so RemoveAt never shifts an element that is still to be
            // visited. For example, ids [0,5,0] remove index 2 and then index 0, leaving [5]; a
            // forward loop would skip the element after each removal.
            for (int i = DetailList.Count - 1; i >= 0; i--)
            {
                if (DetailList[i].id == 0)
                {
                    DetailList.RemoveAt(i);
                }
            }
            // Totals are recomputed after the removals, and the selection is then moved by
            // ActionDetailSwitchToNewChecked.
            CalcMasterTotal();
            ActionDetailSwitchToNewChecked();
        }
        /// <summary>
        /// 功能区-更多
        /// </summary>
        private void ActionMore()
        {
            PosOperateMoreView view = new PosOperateMoreView();
            // Only an explicit false result from the dialog stops here; any other result goes on
            // to read the dialog's view model.
            if (view.ShowDialog(OwnerWindow) == false) return;
            var vm = view.DataContext as PosOperateMoreViewModel;
            // Type codes 1 to 6 select one action each; any other value does nothing.
            switch (vm.Type)
            {
                case 1:
                    ActionReturnAll();
                    break;
                case 2:
                    ActionHangOrder();
                    break;
                case 3:
                    ActionCallUp();
                    break;
                case 4:
                    ActionUrgeDish();
                    break;
                case 5:
                    ActionOrderDiscount();
                    break;
                case 6:
                    ActionAddTempProduct();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 菜品整单打折
        /// </summary>
        private void ActionOrderDiscount()
        {
            // Both a non-empty list and a selected line are needed. CurrentDetail only seeds the
            // discount dialog and the print group, while the discount itself is applied to every
            // eligible line.
            if (DetailList.Count <= 0)
            {
                return;
            }
            if (CurrentDetail == null)
            {
                return;
            }
            PosDiscountView view = new PosDiscountView(CurrentDetail);
            if (view.ShowDialog(OwnerWindow) == false)
            {
                return;
            }
            PosDiscountViewModel vm = view.DataContext as PosDiscountViewModel;
            Log4NetService.NotesToFile(string.Format(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("JS8sLSl/HzklOxIpLRg="), vm.Discount, vm.Discount));
            decimal total = CurrentTable.tmp.amt;
            foreach (var item in DetailList)
            {
                // A line with any returned quantity (non-zero subqty, which ReturnDish increases)
                // is logged and left undiscounted.
                if (item.subqty != 0)
                {
                    Log4NetService.NotesToFile(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("nWUKGhgHBAEFOhQIEx0NWQ==") + item.productname + OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("nWAKDxMIEwcbHVk="));
                    continue;
                }
                // Product info is loaded on demand through rhMqE8RU4X.GetDetailProductInfo and
                // stored on the line, so later checks reuse it.
                if (item.ProductInfo == null)
                {
                    item.ProductInfo = rhMqE8RU4X.GetDetailProductInfo(item);
                }
                // A line is excluded only when product info exists and dscflag is not 1; if the
                // lookup still returned null, this check does not exclude the line.
                if (item.ProductInfo != null && item.ProductInfo.dscflag != 1)
                {
                    Log4NetService.NotesToFile(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("nWUKGhgHBAEFOhQIEx0NWQ==") + item.productname + OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("nWAKAR4EASEEHQ4OGVk=") + ConstantMessages.GoodsNoDiscount);
                    continue;
                }
                // Lines with presentflag 1 are logged and excluded from the discount.
                if (item.presentflag == 1)
                {
                    Log4NetService.NotesToFile(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("nWUKGhgHBAEFOhQIEx0NWQ==") + item.productname + OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("nWBdGhQLNhMKHQYHHBlZ") + ConstantMessages.PresentProdNoDiscount);
                    continue;
                }
                // Every remaining line gets the same discount value and reason from the dialog.
                rhMqE8RU4X.DetailDiscount(item, vm.Discount, vm.Reason);
            }
            CalcMasterTotal();
            // After the totals are updated, a print-group entry with code 7 is added for the
            // selected line.
            AddPrintGroupDetail(CurrentDetail, 7);

        }

        /// <summary>
        /// 点击菜品整单打折菜品
        /// </summary>
        private void ActionOrderDiscountClick()
        {
            // The menu-permission check must pass before the whole-order discount dialog opens.
            if (!UserAuthManageHelper.CheckMenuAuth(myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(381638156 ^ 381672304), OwnerWindow)) return;
            ActionOrderDiscount();
        }
        /// <summary>
        ///退菜
        /// </summary>
        private void ActionReturnDish()
        {
            // The guards run in order: permission, a selected line, a saved line (id not 0),
            // CheckDetailOperate, then CheckDetailRefund. A negative result from either check
            // aborts the return.
            if (!UserAuthManageHelper.CheckMenuAuth(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("hzokPDEPLSgtKiA2OxQeEigj"), OwnerWindow)) return;
            if (CurrentDetail == null) return;
            if (CurrentDetail.id == 0) return;
            if (CheckDetailOperate(CurrentDetail) < 0) return;
            if (PosManageHelper.CheckDetailRefund(CurrentDetail) < 0) return;
            Log4NetService.NotesToFile(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("dBohHSkdDREaIj8aHENZUQ==") + CurrentDetail.ShowProductName);
            PosReturnDishView view = new PosReturnDishView(CurrentDetail);
            if (view.ShowDialog(OwnerWindow) == false) return;
            var vm = view.DataContext as PosReturnDishViewModel;
            decimal qty = vm.Qty;
            string reason = vm.Reason;
            bool printFlag = vm.PrintFlag;
            // ReturnDish appends the refund line and raises subqty on the original line, so totals
            // and selection are refreshed afterwards.
            ReturnDish(CurrentDetail, qty, reason);
            CalcMasterTotal();
            ActionDetailSwitchToNewChecked();
        }
        /// <summary>
        /// 执行退菜
        /// </summary>
        /// <param name="beforeDetail">退菜明细</param>
        /// <param name="qty">退菜数量</param>
        /// <param name="reason">退菜原因</param>
        private void ReturnDish(t_sale_detail_tmpDto beforeDetail, decimal qty, string reason)
        {
            //生成退菜明细
            t_sale_detail_tmpDto afterDetail = rhMqE8RU4X.GetRefundDtail(beforeDetail, qty, reason, string.Empty);
            // The refund line from GetRefundDtail is added to the list first. The order log entry
            // is then built from that new line and CurrentTable.tmp and added to kt2vhARL4n.
            DetailListAdd(afterDetail);
            // 记录日志
            kt2vhARL4n.Add(qehqq71UYr.NewLog(EnumOrderLogType.Tuicai, CurrentTable.tmp, afterDetail));
            // 退菜明细若有套餐，则需要退掉这个套餐的明细
            if (beforeDetail.combflag == 1)
            {
                // 套餐与退菜菜品关联
                afterDetail.combid = afterDetail.onlyid;
                // The refund line's combid is set to its own onlyid before the children are
                // processed, so each child refund can point to it.
                RetureCombDetail(beforeDetail, qty, afterDetail);
            }
            // subqty on the original line accumulates the returned quantity; a later whole-order
            // discount skips any line where this is non-zero.
            beforeDetail.subqty += qty;
            Log4NetService.NotesToFile(string.Format(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("HkYSFR4vDQAWAC4aHgc="), beforeDetail.productname, qty, reason));
        }
        /// <summary>
        /// 退套餐
        /// </summary>
        /// <param name="detail">套餐明细</param>
        /// <param name="qty">退菜数量</param>
        /// <param name="afterDetail">退菜后的套餐明细</param>
        private void RetureCombDetail(t_sale_detail_tmpDto detail, decimal qty, t_sale_detail_tmpDto afterDetail)
        {
            // Child lines of a combo are those whose combid equals the parent's onlyid; with none
            // found, nothing more is returned.
            var combDetailList = DetailList.FindAll(t => t.combid == detail.onlyid);
            if (combDetailList == null || combDetailList.Count <= 0) return;
            foreach (var item in combDetailList)
            {
                // Each child's share is proportional to the parent's. With a child qty of 2, a
                // parent qty of 4 and 2 returned, the result is 2*2/4 = 1. A parent qty of 0 would
                // make this decimal division throw DivideByZeroException.
                var comQty = item.qty * qty / detail.qty;
                var comAfterDetail = rhMqE8RU4X.GetRefundDtail(item, comQty, string.Empty, string.Empty);
                // Each child refund line is linked to the parent's refund line, not to the
                // original parent.
                comAfterDetail.combid = afterDetail.onlyid;
                DetailListAdd(comAfterDetail);
                // The child's subqty grows by the same proportional amount, mirroring the parent's
                // update in ReturnDish.
                item.subqty += comQty;
            }
        }

        /// <summary>
        /// 整单退菜
        /// </summary>
        private void ActionReturnAll()
        {
            // A whole-order return is refused while any unsaved line (id ≤ 0) exists.
            if (DetailList.Any(n => n.id <= 0))
            {
                CMessageBox.Show(ConstantMessages.OrderDetailWarning, CMessageBoxButton.OK);
                return;
            }
            // Only saved lines go to the return dialog; an empty result shows a message instead.
            var saleDetailList = DetailList.Where(n => n.id > 0)?.ToList();
            if (saleDetailList == null || saleDetailList.Count() <= 0)
            {
                CMessageBox.Show(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("hzokPDEMDQIWAC4g"), CMessageBoxButton.OK);
                return;
            }
            PosReturnDishByTableView view = new PosReturnDishByTableView(saleDetailList);
            if (view.ShowDialog(OwnerWindow) == false) return;
            Log4NetService.NotesToFile(string.Format(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("PyYgLgtkWCspPiUlI28LQw=="), view.vm.ReturnList));
            // inputqty is text, so entries that fail to parse or are not positive are skipped.
            // Every valid entry uses the single reason from the dialog.
            foreach (var item in view.vm.ReturnList)
            {
                if (!decimal.TryParse(item.inputqty, out decimal qty)) continue;
                if (qty <= 0) continue;
                ReturnDish(item, qty, view.vm.Reason);
            }
            // Totals are recomputed once, after all returns are done.
            CalcMasterTotal();
            ActionDetailSwitchToNewChecked();
        }
        /// <summary>
        /// 功能区-挂单
        /// </summary>
        private void ActionHangOrder()
        {
            // Hanging needs at least one new item and no saved lines at all.
            if (!HasNewDetail())
            {
                CMessageBox.Show(ConstantMessages.EmptyNewDetailWarning, CMessageBoxButton.OK);
                return;
            }
            if (DetailList.Any(t => t.id > 0))
            {
                CMessageBox.Show(myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(unchecked(31364994 - 325758961) ^ -294415621), CMessageBoxButton.OK);
                return;
            }
            // csevsEfqtY selects which of two confirmations is shown and whether hangflag is
            // cleared or set below.
            if (csevsEfqtY)
            {
                if (CMessageBox.Show(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("hzcBKC0BFRwSPwEULQ=="), OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("hzE9Fys8PSA2Ii41OlkLXg=="), CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return;
                }
            }
            else
            {
                if (CMessageBox.Show(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("hwM+DiwpKAYvDzI9Lw=="), OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("hwc/OxN9EwAXCh0FFR4MWQ=="), CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return;
                }
            }
            Log4NetService.NotesToFile(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("dxM+Div7JSI="));
            // Only unsaved lines (id 0) are changed. In the clearing mode only hangflag is reset;
            // in the setting mode hangflag becomes 1 and callflag 0.
            foreach (var item in DetailList)
            {
                if (item.id != 0) continue;
                if (csevsEfqtY)
                {
                    item.hangflag = 0;
                }
                else
                {
                    item.hangflag = 1;/*挂单*/
                    item.callflag = 0;/*==叫起*/
                }
            }
            // Flipping the flag makes successive calls alternate between setting and clearing
            // hangflag on new lines.
            csevsEfqtY = !csevsEfqtY;
        }
        /// <summary>
        /// 功能区-叫起
        /// </summary>
        private void ActionCallUp()
        {
            // Call-up needs at least one line with hangflag 1 and no unsaved lines.
            if (!DetailList.Any(t => t.hangflag == 1))
            {
                CMessageBox.Show(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("hwcsHyUtBxwbKRI/LRl4LOXMYjzRMfHYjfwPHi3d"), CMessageBoxButton.OK);
                return;
            }
            if (HasNewDetail())
            {
                CMessageBox.Show(ConstantMessages.OrderDetailWarning, CMessageBoxButton.OK);
                return;
            }
            if (CMessageBox.Show(myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(306969556 ^ 306941474), OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("hwc/OxN9EwAXCh0FFR4MWQ=="), CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }
            Log4NetService.NotesToFile(myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(1717425904 ^ 1717412038));
            // Only saved lines that are hung are switched, to callflag 1 and hangflag 0; unsaved
            // hung lines stay as they are.
            foreach (var item in DetailList)
            {
                if (item.id == 0) continue;
                if (item.hangflag != 1) continue;
                item.callflag = 1;/*叫起*/
                item.hangflag = 0;/*==挂单*/
            }
        }
        /// <summary>
        /// 功能区-催菜
        /// </summary>
        private void ActionUrgeDish()
        {
            // Urging is refused while unsaved lines exist.
            if (HasNewDetail())
            {
                CMessageBox.Show(ConstantMessages.OrderDetailWarning, CMessageBoxButton.OK);
                return;
            }
            if (CMessageBox.Show(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("PycrLyUVLQYVJTU1AygvPy4zJio="), myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(-1839604363 ^ 812792904 ^ -1574179857), CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }
            Log4NetService.NotesToFile(myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(252494828 ^ 252491114));
            // urgeflag is set on saved lines, except combo lines identified by
            // rhMqE8RU4X.IsCombDetail and lines with negative qty.
            foreach (var item in DetailList)
            {
                if (item.id == 0) continue;
                if (rhMqE8RU4X.IsCombDetail(item)) continue;
                if (item.qty < 0) continue;
                item.urgeflag = 1;
            }
        }
        /// <summary>
        /// 桌号设置
        /// </summary>
        private void ActionTableSetting()
        {
            // The dialog opens in EditTable mode. Only person count, remark, server id and server
            // name are copied back from its result.
            TableOpenView view = new TableOpenView(CurrentTable, ViewModel.TableManage.EnumTableOpenOperType.EditTable);
            if (view.ShowDialog(OwnerWindow) == false) return;
            var vm = view.DataContext as ViewModel.TableManage.TableOpenViewModel;
            if (vm.CurrentTable != null)
            {
                CurrentTable.tmp.personnum = vm.CurrentTable.tmp.personnum;
                CurrentTable.tmp.remark = vm.CurrentTable.tmp.remark;
                CurrentTable.tmp.serverid = vm.CurrentTable.tmp.serverid;
                CurrentTable.tmp.servername = vm.CurrentTable.tmp.servername;
            }
        }
        /// <summary>
        /// 添加临时菜
        /// </summary>
        private void ActionAddTempProduct()
        {
            // The temporary product is built in a dialog seeded with SelectProductType and then
            // added through ProductCommand with the chosen quantity, the same way as an ordinary
            // product.
            PosAddTempProductView view = new PosAddTempProductView(SelectProductType);
            if (view.ShowDialog(OwnerWindow) == false) return;
            var vm = view.DataContext as PosAddTempProductViewModel;
            Log4NetService.NotesToFile(string.Format(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("JAo9PzcHPCA7OiAK"), vm.ProductInfo));
            ProductCommand(vm.ProductInfo, vm.Qty);
        }
        /// <summary>
        /// 点击选择套餐
        /// </summary>
        private void ActionSelectComb()
        {
            // The selected line must have a non-blank combid. Saved lines (id > 0) are only logged
            // and refused.
            if (CurrentDetail == null) return;
            if (string.IsNullOrWhiteSpace(CurrentDetail.combid))
            {
                CMessageBox.Show(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("h0w5HTkGBCsRBwYzQw=="), CMessageBoxButton.OK);
                return;
            }
            if (CurrentDetail.id > 0)
            {
                Log4NetService.NotesToFile(CurrentDetail.productname + OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("nkoZHzQCMxweBgchHWYu"));
                return;
            }
            var afterDetail = CurrentDetail;
            // 指定第一个套餐
            if (CurrentDetail.combflag == 1)
            {
                afterDetail = CurrentDetail.DeepClone();
            }
            else
            {
                afterDetail = DetailList.FirstOrDefault(t => t.combflag == 1 && !string.IsNullOrWhiteSpace(t.combid) && t.combid == CurrentDetail.combid);
            }
            if (afterDetail == null)
            {
                CMessageBox.Show(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("hwcuGQ8NFncWBQ8d"), CMessageBoxButton.OK);
                return;
            }
            // The list is gathered after the log entry and holds the existing children, found by
            // combid equal to the chosen parent's onlyid; the dialog receives them.
            Log4NetService.NotesToFile(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("h0dMU0YeWywWCwgHGg==") + afterDetail.productname);
            var combDetailList = DetailList.FindAll(t => t.combid == afterDetail.onlyid);
            List<t_bi_comb_setDto> combDetailSelectList = new List<t_bi_comb_setDto>();
            PosCombSelectView view = new PosCombSelectView(afterDetail, combDetailList);
            // Nothing is added if the selection dialog returns false.
            if (view.ShowDialog(OwnerWindow) == false) return;
            var vm = view.DataContext as PosCombSelectViewModel;
            combDetailSelectList.AddRange(vm.ReturnCombDetailList);
            // BanQingSale is applied to the parent, which is then added to the list. AddCombDetail
            // adds the chosen set entries before totals and selection are refreshed.
            BanQingSale(afterDetail);
            DetailListAdd(afterDetail);
            AddCombDetail(afterDetail, combDetailSelectList);
            CalcMasterTotal();
            ActionDetailSwitchToNewChecked();


        }
        /// <summary>
        /// 断开连接
        /// </summary>
        private void ActionDisconnect()
        {
            // Only a message is shown; no connection state is changed here.
            CMessageBox.Show(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("hyc7JSwLPygsNxYfLQ=="), CMessageBoxButton.OK);
        }
        #endregion
        #region 快餐功能
        /// <summary>
        /// 结算-指定支付方式
        /// </summary>
        private void ActionPayByPayway(object a)
        {
            // All four pay entry points do nothing unless FastFoodFlag is non-zero.
            if (this.FastFoodFlag == 0)
            {
                return;
            }
            //不知道为什么在里面会触发2次结算
            if (this.DetailList.Count() <= 0)
            {
                return;
            }
            // isPaying blocks a second payment while one is running. The cast below happens before
            // the flag is set, so a bad parameter throws without leaving the flag stuck.
            if (isPaying) return;
            //快餐结算
            t_bi_paywayDto paywayInfo = (t_bi_paywayDto)a;
            Log4NetService.NotesToFile(string.Format(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("IxQsAy4tEgwGOgAeKRoPWQ=="), paywayInfo.payamt));
            isPaying = true;
            try
            {
                // Pay mode 5 is used together with the payway passed in as the command parameter.
                PayCommand(5, "", paywayInfo);
            }
            catch (Exception ex)
            {
                // Exceptions from PayCommand are logged but not rethrown, so isPaying is reset on
                // both the success and failure paths.
                Log4NetService.NotesToFile(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("WEdPWxUNCVQGGh8fUQ==") + ex.ToString());
            }
            isPaying = false;
        }
        /// <summary>
        /// 会员结算
        /// </summary>
        public void ActionMemberPay()
        {
            if (this.FastFoodFlag == 0)
            {
                return;
            }
            //不知道为什么在里面会触发2次结算
            if (this.DetailList.Count() <= 0)
            {
                return;
            }
            //联网才能结
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, CMessageBoxButton.OK);
                return;
            }
            //不启用会员余额,需要提示
            if (ParameterManager.GetMachVipMoney() != OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("r0NOXl4="))
            {
                CMessageBox.Show(ConstantMessages.MachVipMoneyCloseWarning, CMessageBoxButton.OK);
                return;
            }
            //检查会员菜单权限
            if (!UserAuthManageHelper.CheckMenuAuth(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("hzMkDzQeJS8gOicjJS0fQw=="), OwnerWindow)) return;
            // With no member chosen, ActionSelectMember is offered; if there is still no member
            // afterwards, the method returns silently.
            if (Member == null)
                ActionSelectMember();
            if (Member == null)
                return;
            //查找会员支付方式
            var paywayInfo = R7ZqsjsLg4.QueryPayway(Constants.PAY_VIP);
            if (paywayInfo == null)
            {
                CMessageBox.Show(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("rBhAXzcYAQAnFQ08LgsvDSEGEyYcDEYAAw1VEQI="), CMessageBoxButton.OK);
                return;
            }

            // The re-entry guard comes after all checks and dialogs, then PayCommand runs with pay
            // mode 4 and the member payway.
            if (isPaying) return;
            isPaying = true;
            try
            {
                PayCommand(4, "", paywayInfo);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(myfWZgzoDqwHAFHlFcV.H9tYJmzKG8JgvVqpfUY.Ysez0pWYfa(-1042612470 ^ -1042648590) + ex.ToString());
            }
            isPaying = false;
        }
        /// <summary>
        /// 线上支付
        /// </summary>
        public void ActionOnlinePay()
        {
            if (this.FastFoodFlag == 0)
            {
                return;
            }
            if (isPaying) return;
            isPaying = true;
            try
            {
                // Online payment uses pay mode 3 with no payway and, unlike the other two pay
                // paths above, does not check whether DetailList is empty.
                PayCommand(3, "", null);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("cBQIAC8dXS4bCAMeKxgPCzcKGhVff1le") + ex.ToString());
            }
            isPaying = false;
        }

        /// <summary>
        /// 快餐结算
        /// </summary>
        public void ActionPay()
        {
            if (this.FastFoodFlag == 0)
            {
                return;
            }
            if (isPaying) return;
            isPaying = true;
            try
            {
                // Plain fast-food checkout uses pay mode 1 with no payway, under the same isPaying
                // guard and exception logging.
                PayCommand(1, "", null);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(OiC7jKtB8EMzqvcfNr6P.ci3DLtBASw("cCYlBSYIN04TCQAA") + ex.ToString());
            }
            isPaying = false;
        }
        #endregion
    }
}
