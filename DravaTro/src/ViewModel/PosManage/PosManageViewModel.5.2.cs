/*
 * Handles the ordering screen's less common commands and the fast-food payment commands.
 * ActionMore shows an options dialog and dispatches its Type code to a whole-order action, bill
 * discount or temporary dish. For types 1 to 4 it then sends and logs print jobs for details whose
 * urgeflag or callflag is set. Returns, discounts and set-meal edits all change the shared
 * DetailList and then call CalcMasterTotal so the order totals follow. The payment commands share
 * the isPaying flag so only one ActionPayCommand runs at a time, and they do nothing while
 * FastFoodFlag is 0.
 */
using DravaTro.View.PosManage;
using DravaTro.View.TableManage;
using DravaTro.ViewModel.TableManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using GalaSoft.MvvmLight.Messaging;
using Models;
using Models.DtoModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// 界面点击事件
        /// </summary>
        private void ActionMore()
        {
            // Cancelling the options dialog returns before any action or printing runs.
            var view = new PosOperateMoreView();
            if (view.ShowDialog(OwnerWindow) == false)
            {
                return;
            }

            var vm = (PosOperateMoreViewModel)view.DataContext;
            // Type codes: 1 returns the whole order, 2 holds or releases new dishes, 3 sends held
            // dishes to the kitchen (TableCall), 4 marks dishes to serve (TableUrge), 5 discounts
            // the bill, 6 adds a temporary dish. Any other value does nothing.
            switch (vm.Type)
            {
                case 1:
                    TableRefund();
                    break;
                case 2:
                    TableHang();
                    break;
                case 3:
                    TableCall();
                    break;
                case 4:
                    TableUrge();
                    break;
                case 5:
                    ActionBillDiscount();
                    break;
                case 6:
                    ActionAddTempProduct();
                    break;
                default:
                    break;
            }

            // The print step runs for types 1 to 4 even when the chosen method stopped at its own
            // prompt or check. It therefore also picks up urgeflag or callflag values left set by
            // earlier actions.
            if (vm.Type >= 1 && vm.Type <= 4)
            {
                // Any exception here is caught, logged and reported, and the detail changes made
                // by the action above are kept.
                try
                {
                    #region 叫起菜、上菜、催菜
                    //叫起菜只处理 callflag=1 和urgeflag=1的菜品	
                    List<t_sale_detail_tmpDto> printList = new List<t_sale_detail_tmpDto>();
                    // First pass, over details with urgeflag 1 (set by TableUrge): they go to
                    // Am9DsGeZP1.UpdateDetailPrnFlag as EPT_DetailSend and are logged with a deep
                    // clone of CurrentTable, and each is marked hasurgeflag Printed.
                    printList.AddRange(DetailList.FindAll(t => t.urgeflag == 1));
                    if (printList.Count > 0)
                    {
                        Am9DsGeZP1.UpdateDetailPrnFlag(printList, (int)EnumPrnType.EPT_DetailSend);
                        tableMasterTmpDto master = CurrentTable.DeepClone();
                        GOuDWCMDov.SavePrintLog(master, printList);//打单记录
                        foreach (t_sale_detail_tmpDto printDto in printList)
                        {
                            printDto.hasurgeflag = (int)EnumHasurgeFlag.Printed;
                        }
                        Thread.Sleep(50);
                    }
                    //叫起菜只处理 callflag=1 和urgeflag=1的菜品	

                    //上菜打印上菜单(只处理 callflag=1)(有起菜只打印起菜单)	
                    printList.Clear();
                    // Second pass, over details with callflag 1 (set by TableCall): the cleared
                    // list is reused, and these details get the same update and log and are marked
                    // hascallflag Printed. A detail with both flags set is handled in both passes.
                    printList.AddRange(DetailList.FindAll(t => t.callflag == 1));
                    if (printList.Count > 0)
                    {
                        Am9DsGeZP1.UpdateDetailPrnFlag(printList, (int)EnumPrnType.EPT_DetailSend);
                        tableMasterTmpDto master = CurrentTable.DeepClone();
                        GOuDWCMDov.SavePrintLog(master, printList);//打单记录
                        foreach (t_sale_detail_tmpDto printDto in printList)
                        {
                            printDto.hascallflag = (int)EnumHasCallFlag.Printed;
                        }

                    }
                    Thread.Sleep(50);
                    // A further print log is saved with the live CurrentTable rather than a clone,
                    // for details with callflag 1 and lastcallflag 0. TableCall sets lastcallflag
                    // to N on the dishes it sends.
                    GOuDWCMDov.SavePrintLog(CurrentTable, DetailList.Where(t => t.callflag == 1 && t.lastcallflag == 0).ToList());//打单记录
                    #endregion

                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("叫起菜、上菜打印异常：" + ex.ToString());
                    CMessageBox.Show("厨房单据打印失败", eMessageIcon.Attention, "");
                }
            }
        }

        /// <summary>
        /// 添加账单折扣
        /// </summary>
        private void BillDiscount()
        {
            // A selected detail is needed only to open the dialog and to raise the selection event
            // again at the end. The discount itself goes to every eligible detail.
            if (DetailList.Count <= 0)
            {
                return;
            }

            if (CurrentDetail == null)
            {
                return;
            }

            var view = new PosDiscountView(CurrentDetail);
            if (view.ShowDialog(OwnerWindow) == false)
            {
                return;
            }

            var vm = (PosDiscountViewModel)view.DataContext;
            Log4NetService.NotesToFile(string.Format("账单折扣:{0};账单折扣后金额:{0}", vm.Discount, vm.Discount));

            decimal allAmt = CurrentTable.tmp.amt;

            // Details are skipped if any quantity was returned (subqty not 0), the product's
            // dscflag is not Dsc, or the dish is a gift. Example: of three details, one partly
            // returned and one gift, only the third is passed to cg5DH6lbGH.DetailDiscount with
            // the dialog's rate and reason.
            foreach (var detailDto in DetailList)
            {
                if (detailDto.subqty != 0)
                {
                    Log4NetService.NotesToFile("折扣菜品 " + detailDto.productname + " 已经退货，禁止继续折扣");
                    continue;
                }

                // ProductInfo is loaded once and kept on the detail. If it is still null, the
                // dscflag check is skipped and the detail can be discounted.
                if (detailDto.ProductInfo == null)
                {
                    detailDto.ProductInfo = cg5DH6lbGH.GetDetailProductInfo(detailDto);
                }

                if (detailDto.ProductInfo != null && detailDto.ProductInfo.dscflag != (int)EnumDscFlag.Dsc)
                {
                    Log4NetService.NotesToFile("折扣菜品:" + detailDto.productname + " " + ConstantMessages.GoodsNoDiscount);
                    continue;
                }
                if (detailDto.presentflag == (int)EnumPresentFlag.PresentYes)
                {
                    Log4NetService.NotesToFile("折扣菜品:" + detailDto.productname + " " + ConstantMessages.PresentProdNoDiscount);
                    continue;
                }

                cg5DH6lbGH.DetailDiscount(detailDto, vm.Discount, vm.Reason);
            }
            CalcMasterTotal();
            // Raises the selection event again for CurrentDetail, with code 7, after the totals
            // are recalculated.
            CurrentDetail_DetailChoosedEvent(CurrentDetail, 7);
        }

        /// <summary>
        /// 账单折扣按钮命令（校验权限）
        /// </summary>
        private void ActionBillDiscount()
        {
            // The permission check lives here and not in BillDiscount, so the ActionMore path
            // (case 5) is checked as well.
            if (!UserAuthManageHelper.CheckMenuAuth(MenuCodes.PosBillDiscount, OwnerWindow))
            {
                return;
            }

            BillDiscount();
        }

        /// <summary>
        /// 点菜界面，菜品退菜按钮命令
        /// </summary>
        private void ActionDetailReturn()
        {
            // Checks run in order: permission, a selected detail, a non-zero id, then
            // CheckDetailRefund not negative. A detail with id 0 cannot be returned from here.
            if (!UserAuthManageHelper.CheckMenuAuth(MenuCodes.PosDetailReturn, OwnerWindow))
            {
                return;
            }

            if (CurrentDetail == null)
            {
                return;
            }

            if (CurrentDetail.id == 0)
            {
                return;
            }


            if (PosManageHelper.CheckDetailRefund(CurrentDetail) < 0)
            {
                return;
            }
            Log4NetService.NotesToFile("退菜 " + CurrentDetail.ShowProductName);
            var view = new PosReturnDishView(CurrentDetail);
            if (view.ShowDialog(OwnerWindow) == false)
            {
                return;
            }

            var vm = (PosReturnDishViewModel)view.DataContext;
            decimal refundQty = vm.Qty;
            string reason = vm.Reason;
            // The dialog's print choice is stored twice: on the shared
            // CommBusiness.ReturnDishPrintFlag as "Y" or "N", and on the detail's prnretflag as 1
            // or 0.
            if (vm.PrintFlag)
            {
                CommBusiness.ReturnDishPrintFlag = "Y";
                CurrentDetail.prnretflag = 1;
            }
            else
            {
                CommBusiness.ReturnDishPrintFlag = "N";
                CurrentDetail.prnretflag = 0;
            }

            DetailRefund(CurrentDetail, refundQty, reason);


            CalcMasterTotal();

            ActionDetailSwitchToNewChecked();
        }

        /// <summary>
        /// 菜品退菜，重新加载相应item对象
        /// </summary>
        /// <param name="listDetail">原始item对象</param>
        /// <param name="refundQty">退菜数量</param>
        /// <param name="reason">退菜原因</param>
        private void DetailRefund(t_sale_detail_tmpDto listDetail, decimal refundQty, string reason)
        {
            // GetRefundDtail builds a separate refund row that is added to the list. The original
            // row stays and only its subqty grows.
            t_sale_detail_tmpDto model = cg5DH6lbGH.GetRefundDtail(listDetail, refundQty, reason, "");
            DetailListAdd(model);

            //添加订单日志
            QhcS6QoUPS.Add(i1XDZsYsK7.NewLog(EnumOrderLogType.DETAIL_RETURN, CurrentTable.tmp, model));

            //套菜，需要查询出套菜子菜，并进行退菜
            if (listDetail.combflag == (int)EnumCombFlag.Comb)
            {
                model.combid = model.onlyid;//将父菜的子菜的id向父菜赋值		
                RefundCombSet(listDetail, refundQty, model);
            }

            // subqty adds up every return made against this row. Example: with qty 3, returning 1
            // gives subqty 1, so hangflag is unchanged. A later return of 2 gives subqty 3, and
            // because 3 <= 3 hangflag is reset to N.
            listDetail.subqty += refundQty;
            //为了保证退菜后菜品可再次起菜，退完全部数量时置起菜标志
            if (listDetail.qty <= listDetail.subqty)
            {
                listDetail.hangflag = (int)EnumHangflag.N;
            }

            Log4NetService.NotesToFile($"【 {listDetail.productname} 】退菜{refundQty} , 退菜原因：{reason}");
        }

        /// <summary>
        /// 退套菜
        /// </summary>
        private void RefundCombSet(t_sale_detail_tmpDto model, decimal refundQty, t_sale_detail_tmpDto parentDetailModel)
        {
            // Children are found by combid equal to the original parent's onlyid. Each is refunded
            // in proportion to refundQty over the parent's qty, and its subqty grows by that
            // amount. Each refund row's combid then points to the new refund parent, not the
            // original.
            List<t_sale_detail_tmpDto> combSetList = DetailList.FindAll(t => t.combid == model.onlyid);
            if (combSetList != null && combSetList.Count > 0)
            {
                foreach (t_sale_detail_tmpDto detailModel in combSetList)
                {
                    decimal childRefundQty = model.qty != 0 ? detailModel.qty * refundQty / model.qty : detailModel.qty;
                    t_sale_detail_tmpDto itemModel = cg5DH6lbGH.GetRefundDtail(detailModel, childRefundQty, "", "");
                    detailModel.subqty += childRefundQty;
                    itemModel.combid = parentDetailModel.onlyid;
                    DetailListAdd(itemModel);
                }
            }
        }

        /// <summary>
        /// 台存整单退货
        /// </summary>
        private void TableRefund()
        {
            // A whole-order return is refused if any detail is already checked out or is still a
            // new (unsaved) row.
            if (DetailList.Any(t => t.checkflag == (int)EnumCehckedFlag.Checked || t.type == EnumType.New))
            {
                CMessageBox.Show(ConstantMessages.OrderDetailWarning, eMessageIcon.Attention, "");
                return;
            }

            var detailRefundAllList = DetailList.Where(IsRefundableDetail).ToList();
            if (detailRefundAllList == null || detailRefundAllList.Count() <= 0)
            {
                CMessageBox.Show("没有可退菜的明细", eMessageIcon.Attention, "");
                return;
            }


            var view = new PosReturnDishByTableView(detailRefundAllList);
            if (view.ShowDialog(OwnerWindow) == false)
            {
                return;
            }

            // The dialog's print choice is applied per row through prnretflag. The shared
            // ReturnDishPrintFlag is reloaded from the ReturnDishPrintFlag parameter, with "" as
            // its default.
            var printFlag = ((PosReturnDishByTableViewModel)view.DataContext).PrintFlag;
            CommBusiness.ReturnDishPrintFlag = CommBusiness.GetParameterValue(ParameterCode.ReturnDishPrintFlag, "");

            Log4NetService.NotesToFile($"退菜 ,returnList= {view.vm.ReturnList}");
            // inputqty is text typed in the dialog. Only rows that parse to a positive number are
            // returned. Example: "2" returns 2, while "", "abc" or "0" leave the row untouched.
            foreach (t_sale_detail_tmpDto mode in view.vm.ReturnList)
            {
                decimal npqty;
                if (decimal.TryParse(mode.inputqty, out npqty))
                {
                    if (npqty > 0)
                    {
                        if (printFlag)
                        {
                            mode.prnretflag = 1;
                        }
                        else
                        {
                            mode.prnretflag = 0;
                        }
                        DetailRefund(mode, npqty, view.vm.Reason);
                    }
                }
            }
            CalcMasterTotal();
            ActionDetailSwitchToNewChecked();
        }

        /// <summary>
        /// 整单暂存
        /// </summary>
        private void TableHang()
        {
            // Holding needs at least one new detail and no checked-out detail.
            if (!HasNewDetail())
            {
                CMessageBox.Show(ConstantMessages.EmptyNewDetailWarning, eMessageIcon.Attention, "");
                return;
            }
            if (DetailList.Any(t => t.checkflag == (int)EnumCehckedFlag.Checked))
            {
                CMessageBox.Show("已经结账主单不能继续操作", eMessageIcon.Attention, "");
                return;
            }

            // rVOSxXJKRU records whether the last completed run held the new dishes. When it is
            // true, this run asks to release them instead.
            if (rVOSxXJKRU)
            {
                if (CMessageBox.Show("是否取消所有菜单的暂存", "点菜", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return;
                }
            }
            else
            {
                if (CMessageBox.Show("是否选择所有菜单的暂存", "点菜", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return;
                }
            }
            Log4NetService.NotesToFile("整单暂存");

            // Only details with id 0 change. Holding sets hangflag Y and clears callflag, and
            // releasing only sets hangflag N.
            foreach (t_sale_detail_tmpDto detail in DetailList)
            {

                if (detail.id == 0)
                {
                    if (rVOSxXJKRU)
                        detail.hangflag = (int)EnumHangflag.N;
                    else
                    {
                        detail.hangflag = (int)EnumHangflag.Y;
                        detail.callflag = (int)EnumCallFlag.N;
                    }
                }
            }


            // The toggle happens only after the loop, so cancelling either prompt leaves the state
            // as it was.
            rVOSxXJKRU = !rVOSxXJKRU;
        }

        /// <summary>
        /// 整单催菜
        /// </summary>
        private void TableCall()
        {
            // Sending goes ahead only if some unchecked detail with refundqty 0 is held, and no
            // new details exist.
            if (!DetailList.Any(t => (t.checkflag == (int)EnumCehckedFlag.UnChecked && t.refundqty == 0 && t.hangflag == (int)EnumHangflag.Y)))
            {
                CMessageBox.Show("没有需要送厨的菜品", eMessageIcon.Attention, "");
                return;
            }

            if (HasNewDetail())
            {
                CMessageBox.Show(ConstantMessages.OrderDetailWarning, eMessageIcon.Attention, "");
                return;
            }

            if (CMessageBox.Show("是否送厨操作", "点菜", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }
            Log4NetService.NotesToFile("整单起菜到后厨");
            // Each saved held detail gets callflag Y, lastcallflag N and hascallflag WaitPrint,
            // and is released (hangflag N). These flags feed ActionMore's second print pass and
            // its final log.
            foreach (t_sale_detail_tmpDto detail in DetailList)
            {
                if (detail.id != 0 && detail.hangflag == (int)EnumHangflag.Y)
                {
                    detail.callflag = (int)EnumCallFlag.Y;
                    detail.lastcallflag = (int)EnumLastCallFlag.N;
                    detail.hascallflag = (int)EnumHasCallFlag.WaitPrint;
                    detail.hangflag = (int)EnumHangflag.N;
                }
            }
        }

        /// <summary>
        /// 整单上菜
        /// </summary>
        private void TableUrge()
        {
            if (HasNewDetail())
            {
                CMessageBox.Show(ConstantMessages.OrderDetailWarning, eMessageIcon.Attention, "");
                return;
            }
            if (CMessageBox.Show("是否送上目前已经起菜的菜品", "点菜", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }
            Log4NetService.NotesToFile("整单上菜");

            foreach (t_sale_detail_tmpDto detail in DetailList)
            {

                // Every saved detail that is not a set-meal child (IsCombDetail false) and has qty
                // of at least 0 is marked urgeflag Y and hasurgeflag WaitPrint, for ActionMore's
                // first print pass.
                if (detail.id != 0 && !cg5DH6lbGH.IsCombDetail(detail) && detail.qty >= 0)
                {
                    detail.urgeflag = (int)EnumUrgeFlag.Y;
                    detail.hasurgeflag = (int)EnumHasurgeFlag.WaitPrint;
                }
            }
        }

        private void TableOper()
        {
            var view = new TableOpenView(CurrentTable, EnumTableOpenOperType.EditTable);
            if (view.ShowDialog(OwnerWindow) == false)
            {
                return;
            }

            var vm = (TableOpenViewModel)view.DataContext;

            // Only the person count, remark, server id and server name are copied back from the
            // dialog's table.
            if (vm.CurrentTable != null)
            {
                CurrentTable.tmp.personnum = vm.CurrentTable.tmp.personnum;
                CurrentTable.tmp.remark = vm.CurrentTable.tmp.remark;
                CurrentTable.tmp.serverid = vm.CurrentTable.tmp.serverid;
                CurrentTable.tmp.servername = vm.CurrentTable.tmp.servername;
            }
        }

        private void ActionAddTempProduct()
        {
            var view = new PosAddTempProductView(SelectProductType);
            if (view.ShowDialog(OwnerWindow) == false)
            {
                return;
            }

            var vm = (PosAddTempProductViewModel)view.DataContext;
            Log4NetService.NotesToFile($"临时菜：{vm.ProductInfo}");
            //将回传参数标记为临时菜，后续做菜品退菜扣减库存使用
            vm.ProductInfo.tpdishflag = (int)EnumTpDishFlag.Y;
            // The flagged product and the dialog's quantity go through the same ProductCommand
            // used for other dishes.
            ProductCommand(vm.ProductInfo, vm.Qty, false);
        }

        /// <summary>
        /// 套菜详情
        /// </summary>
        private void ActionDetailSelectComb()
        {
            if (CurrentDetail == null)
            {
                return;
            }

            // combid must be set. Both a set-meal parent and one of its child rows qualify.
            if (string.IsNullOrWhiteSpace(CurrentDetail.combid))
            {
                CMessageBox.Show("请选择套菜！", eMessageIcon.Attention, "");
                return;
            }

            // Only unsaved details (id 0 or below) can change their set-meal choice. For saved
            // ones the request is logged and ignored.
            if (CurrentDetail.id > 0)
            {
                Log4NetService.NotesToFile(CurrentDetail.productname + "为服务器返回项，修改套菜选择无效");
                return;
            }
            //1.取得套菜明细对象

            t_sale_detail_tmpDto combDetailModel = null;
            // If the selection is the parent, a deep clone of it is used. If it is a child, the
            // parent is found by matching onlyid to the child's combid.
            if (CurrentDetail.combflag == (int)EnumCombFlag.Comb)
            {
                combDetailModel = CurrentDetail.DeepClone();
            }
            else
            {
                combDetailModel = DetailList.FirstOrDefault(t => t.onlyid == CurrentDetail.combid);
            }

            if (combDetailModel == null)
            {
                CMessageBox.Show("未找到套菜明细！", eMessageIcon.Attention, "");
                return;
            }
            Log4NetService.NotesToFile("套菜详情 " + combDetailModel.productname);
            // The current children (combid equal to the parent's onlyid) are passed to the dialog
            // as the existing selection.
            List<t_sale_detail_tmpDto> detailoldselectlist = DetailList.FindAll(t => t.combid == combDetailModel.onlyid);
            List<t_bi_comb_setDto> combSetList = new List<t_bi_comb_setDto>();

            var view = new PosCombSelectView(combDetailModel, detailoldselectlist);
            if (view.ShowDialog(OwnerWindow) == false)
            {
                return;
            }

            var vm = (PosCombSelectViewModel)view.DataContext;
            combSetList.AddRange(vm.ReturnCombDetailList);

            // The parent is removed and added again. AddCombDetail then receives it together with
            // the items returned by the dialog, and the totals are recalculated.
            DetailListRemove(combDetailModel);

            DetailListAdd(combDetailModel);

            AddCombDetail(combDetailModel, combSetList);

            CalcMasterTotal();
            ActionDetailSwitchToNewChecked();
        }

        #region 快餐命令

        private void ActionRefreshPayway()
        {
            // Shows a notice only and changes nothing.
            CMessageBox.Show("刷新付款方式", eMessageIcon.Attention, "");
        }

        private void ActionFastFoodPay(object parameter)
        {
            // Guards: fast-food mode, a non-empty order, and no payment already running.
            if (FastFoodFlag == 0)
            {
                return;
            }

            if (DetailList.Count() <= 0)
            {
                return;
            }

            if (isPaying)
            {
                return;
            }

            // The command parameter must be a t_bi_paywayDto. PushCashBoxHandle is called only for
            // the PAY_CASH payway and only when ActionPayCommand returned without throwing.
            var payway = (t_bi_paywayDto)parameter;
            Log4NetService.NotesToFile($"快餐付款_{payway.payamt}");
            // isPaying is set before the try and cleared after the catch. Because every Exception
            // is caught, the flag is cleared after any failure that reaches this point.
            isPaying = true;
            try
            {
                ActionPayCommand(EnumPayWay.FastFoodPay, "", payway);
                if (payway.payid == Constants.PAY_CASH)
                {
                    Q2HDCFTtJj.PushCashBoxHandle();
                }


            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile($"快餐付款 结帐异常：{ex.ToString()}");
            }


            isPaying = false;
        }

        #endregion

        #region 会员支付 会员折扣

        /// <summary>
        /// 会员支付
        /// </summary>
        public void ActionMemberPay()
        {
            if (FastFoodFlag == 0)
            {
                return;
            }

            if (DetailList.Count() <= 0)
            {
                return;
            }

            // Checks run in order: online mode, the machine VIP-money parameter equal to "Y", and
            // permission. If no member is loaded, ActionVipInfo is run to get one, and the payment
            // stops if Member is still null.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, eMessageIcon.Attention, "");
                return;
            }

            if (ParameterManager.GetMachVipMoney() != "Y")
            {
                CMessageBox.Show(ConstantMessages.MachVipMoneyCloseWarning, eMessageIcon.Attention, "");
                return;
            }


            if (!UserAuthManageHelper.CheckMenuAuth(MenuCodes.MemberPay, OwnerWindow))
            {
                return;
            }

            if (Member == null)
            {
                //点击获取会员信息		
                ActionVipInfo();
            }

            if (Member == null)
            {
                return;
            }
            // The VIP payway comes from VfRDoZgPYe.QueryPayway. A missing payway is reported, and
            // the payment stops.
            var payway = VfRDoZgPYe.QueryPayway(Constants.PAY_VIP);
            if (payway == null)
            {
                CMessageBox.Show("会员支付方式不存在，请与管理员联系", eMessageIcon.Attention, "");
                return;
            }
            // The isPaying check comes after the member lookup and any dialogs it opens.
            if (isPaying)
            {
                return;
            }

            isPaying = true;
            try
            {
                ActionPayCommand(EnumPayWay.MemberPay, "", payway);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("会员支付 结帐异常：" + ex.ToString());
            }
            isPaying = false;

        }

        #endregion

        #region 在线支付

        /// <summary>
        /// 在线支付
        /// </summary>
        public void ActionOnlinePay()
        {
            if (FastFoodFlag == 0)
            {
                return;
            }
            if (isPaying)
            {
                return;
            }
            isPaying = true;
            try
            {
                // Unlike the fast-food and member commands, this one does not check for an empty
                // DetailList. It passes a null payway.
                ActionPayCommand(EnumPayWay.OnlinePay, "", null);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("在线支付 结帐异常：" + ex.ToString());
            }
            isPaying = false;
        }


        #endregion

        #region 现金支付

        /// <summary>
        /// 结帐
        /// </summary>
        public void ActionPay()
        {
            if (FastFoodFlag == 0)
            {
                return;
            }

            if (isPaying)
            {
                return;
            }
            isPaying = true;
            try
            {
                // The four payment commands differ only in the EnumPayWay value and the payway
                // they pass to ActionPayCommand.
                ActionPayCommand(EnumPayWay.NormalPay, "", null);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("现金支付 结帐异常：" + ex.ToString());
            }
            isPaying = false;
        }


        #endregion



    }
}
