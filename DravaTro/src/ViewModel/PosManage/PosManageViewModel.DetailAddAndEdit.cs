/*
 * Handles the dish-ordering actions of the point-of-sale screen, working on the shared
 * CurrentTable, DetailList and CurrentDetail state: adding a dish, changing its quantity, choosing
 * spec and cooking options, and adding or removing a packaging fee. Each action runs its checks
 * and dialogs first and returns early on any refusal or cancel, so order lines change only after
 * every step has passed. When a line changes, CalcDetail recomputes that line and CalcMasterTotal
 * recomputes the table totals from DetailList. Set-meal items are linked to their parent line
 * through combid, so a later quantity edit can scale them. Packaging fees are stored as a cook
 * entry on the line, so they go through the same description and calculation path as cooking
 * options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Models.DtoModels;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using DravaTro.View.PosManage;
using StyleCommon.CommControls.CMessageBox;
using DravaTro.ViewModelHelper;
using SeviceLayer;
using System.Windows.Markup;
using ComBusinessLayer;
using Models;
using System.Threading;
using System.Printing;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        #region 处理方法

        /// <summary>
        /// Adds one dish to the order through a fixed chain: sold-out check, spec/cook dialog,
        /// market-price entry, set-meal item selection, then either merging into an existing line
        /// or appending a new one. Any failed check or cancelled dialog returns before DetailList
        /// is touched. After the change, it logs, recalculates totals, refreshes the secondary
        /// screen and updates the customer display.
        /// </summary>
        private void ActionDetailAdd(t_sale_detail_tmpDto detail)
        {
            #region 库存检查
            // In fast-food mode the sold-out check runs only when the warn-check setting is Local.
            // Dine-in mode always checks, and the two modes show different messages.
            if (FastFoodFlag == 1)
            {
                if (CommBusiness.orderDishesParam.warncheck == "1")
                {
                    // A dish is blocked only when warning is enabled for it and its remaining
                    // quantity is zero or less. With a null ProductInfo both comparisons are
                    // false, so the dish passes.
                    if (detail.ProductInfo?.productwarnflag == 1 && detail.ProductInfo?.leftqty <= 0)
                    {
                        CMessageBox.Show("库存不足！", 3, "");
                        return;
                    }
                }
            }
            else
            {
                if (detail.ProductInfo?.productwarnflag == 1 && detail.ProductInfo?.leftqty <= 0)
                {
                    CMessageBox.Show("库存不足！", 3, "");
                    return;
                }
            }

            #endregion

            #region 检查口味
            // The dialog opens for any dish with specs, and for a dish with cooking options only
            // when the setting says to always show them. RenewDetailUnitCook returns -1 when that
            // dialog is cancelled, and the add is then abandoned.
            if (((detail.ProductInfo?.cookflag == 1) && (CommBusiness.orderDishesParam.SelectProPractice == "1")) || (detail.ProductInfo?.specflag == 1))
            {
                if (RenewDetailUnitCook(detail, 0) < 0)
                {
                    return;
                }
            }
            #endregion

            #region 效验时价

            // For a market-price dish the staff enter the price, with the catalogue sell price
            // filled in as the starting value. Cancelling aborts the add.
            if (detail.ProductInfo?.curflag == 1)
            {
                PosInputNumberView posInputNumberView = new PosInputNumberView(EnumPosInputNumberViewType.CurFlag, PosManageHelper.CheckCurPrice, string.Concat(detail.ProductInfo?.name, DravaTro.Properties.Resources.str_input_preferential_amount), detail.ProductInfo?.sellprice.ToString());
                
                if (posInputNumberView.ShowDialog() == true)
                {
                    decimal receiveAmt = 0;

                    // A parsed price replaces both sellprice and rrprice. If parsing fails, both
                    // keep their old values and the add still goes ahead.
                    if (Decimal.TryParse(posInputNumberView.vm.NumberText, out receiveAmt))
                    {
                        detail.sellprice = receiveAmt;
                        detail.rrprice = receiveAmt;

                    }
                }
                else
                {
                    return;
                }
            }


            #endregion

            List<t_bi_comb_setDto> combDetailList = new List<t_bi_comb_setDto>();
            #region 套菜明细
            // Set-meal items are gathered only for set meals that do not have tpdishflag set.
            // combtype 0 means the staff pick the items in a dialog. Any other combtype loads a
            // fixed item list, and an empty list stops the add with a message.
            if (detail.combflag == 1 && detail.tpdishflag != 1)
            {
                if (detail.combtype == 0)
                {
                    PosCombSelectView posCombSelectView = new PosCombSelectView(detail, null);
                    if (posCombSelectView.ShowDialog(OwnerWindow) == false)
                    {
                        return;
                    }



                    PosCombSelectViewModel posCombSelectViewModel = (PosCombSelectViewModel)posCombSelectView.DataContext;
                    combDetailList.AddRange(posCombSelectViewModel.ReturnCombDetailList);

                }
                else
                {

                    List<t_bi_comb_setDto> combList = productBusiness.GetAutoCombDetailList(detail.productid);

                    if ((combList != null && combList.Count > 0))
                    {
                        combDetailList.AddRange(combList);
                    }
                    else
                    {
                        CMessageBox.Show("由于" + detail.productname + "的组合信息未找到子商品无法销售", 3, "");
                        return;

                    }
                }
            }
            #endregion

            // A null specid is turned into an empty string so the equality test in the merge
            // search below treats "no spec" the same on both sides.
            detail.specid = detail.specid == null ? "" : detail.specid;

            // Picks the most recent line for the same product and spec that is not refunded,
            // already added or NotOk, and is not an auto set meal. The line must also match on
            // changeprice, isdaycook, selflag and cooktext and must not be a gift, so lines with
            // different price, day-cook, selection flags or cooking, and gift lines, never merge.
            t_sale_detail_tmpDto findNewDetailDto = DetailList.LastOrDefault(x => x.state != EnumOrderDishesServingStatus.Refund.ToInt() && x.state != EnumOrderDishesServingStatus.Added.ToInt() && x.productid == detail.productid && x.specid == detail.specid && x.state != EnumOrderDishesServingStatus.NotOk.ToInt() && (x.combflag != 1 || (x.combflag == 1 && x.combtype == 0)) && x.changeprice == detail.changeprice && x.isdaycook == detail.isdaycook && x.selflag == detail.selflag && x.presentprice == 0 && (x.cooktext ?? "") == (detail.cooktext ?? ""));
            // Merging happens only when auto-add is on and the incoming dish is not a set meal,
            // not market-priced and not the temporary product. Otherwise the dish always becomes a
            // new line.
            if (CommBusiness.orderDishesParam.AutoAddQty == "1" && detail.combflag != 1 && detail.ProductInfo.curflag != 1 && findNewDetailDto != null && detail.productid != Constants.TempProductID)
            {
                // The increment is addsellqty when it is positive and the dish is not weighed,
                // otherwise the incoming qty. Example: existing qty 3 with addsellqty 2 becomes 5.
                if (detail.ProductInfo != null && detail.weighflag != 1 && detail.ProductInfo.addsellqty > 0)

                    findNewDetailDto.qty += detail.ProductInfo.addsellqty;
                else
                    findNewDetailDto.qty += detail.qty;
                CalcDetail(findNewDetailDto);
            }
            else
            {

                // The price is reloaded against a projected table amount, meaning the current
                // total plus this line's amount, so member pricing is evaluated as if the dish
                // were already on the order.
                decimal allAmt = CurrentTable.tmp.amt + detail.rramt;
                saleDetailTmpBusiness.ReloadPrice(detail, Member, allAmt,false);

                CalcDetail(detail);
                DetailListAdd(detail);

                // Set items are appended only after the parent line is in DetailList, because each
                // item takes the parent's onlyid as its combid.
                if (detail.combflag == 1 && combDetailList.Count > 0)
                {
                    AddCombDetail(detail, combDetailList);
                }
            }

            // In both the merge and the new-line path, the Add log entry is built from the
            // incoming detail.
            orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.AddSaleDetail, CurrentTable.tmp, detail));

            // Totals are recalculated before the secondary-screen refresh and the display
            // update, so the table amount shown below already includes this dish.
            CalcMasterTotal();

            UnionEdit(detail, 0);

            // The customer display shows the line's unit price in list form, the whole table
            // amount, or, for any other setting, this line's amount.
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


            PaneNotify(NotifyNames.UpdatePosTopSaleDetail);
            ActionDetailSwitchToNewChecked();
            TxtInputFocus();

        }

        /// <summary>
        /// Appends a line through saleDetailTmpBusiness, passing the table's master record along with the
        /// list.
        /// </summary>
        public void DetailListAdd(t_sale_detail_tmpDto detailDto)
        {
            saleDetailTmpBusiness.DetailListAdd(CurrentTable.tmp, DetailList, detailDto);
        }

        /// <summary>
        /// Turns each chosen set-meal item into its own order line at zero price, tied to the
        /// parent through combid (the parent's onlyid) and combproductid. inputqty is stored in
        /// both qty and combDetailSetQty so EditQty can later rescale the item from the parent's
        /// quantity.
        /// </summary>
        public void AddCombDetail(t_sale_detail_tmpDto detailDto, List<t_bi_comb_setDto> combDetailList)
        {

            foreach (var combDetail in combDetailList)
            {
                var sale_detail = saleDetailTmpBusiness.NewSaleDetailTmpDto(combDetail);

                sale_detail.combflag = 0;
                sale_detail.combid = detailDto.onlyid;
                sale_detail.combproductid = detailDto.productid;
                sale_detail.combgroupid = combDetail.groupid;
                sale_detail.rrprice = 0;
                sale_detail.sellprice = 0;
                sale_detail.qty = combDetail.inputqty;
                sale_detail.combDetailSetQty = combDetail.inputqty;
                // The pause runs once per item, so a set of 5 items adds about 100 ms before all
                // of them are in the list.
                Thread.Sleep(20);
                DetailListAdd(sale_detail);

            }

        }

        /// <summary>
        /// Recomputes the table's master totals from every line in DetailList, then runs the
        /// line-count check.
        /// </summary>
        public void CalcMasterTotal()
        {
            saleMasterTmpBusiness.MasterCalc(CurrentTable, DetailList, false);
            CheckDetailCount();
        }

        /// <summary>
        /// Leaves the ordering screen. When there are unsaved changes, the staff must answer Yes to
        /// the confirmation, otherwise nothing happens. The list is cleared before the success
        /// callback runs.
        /// </summary>
        public void ActionTablePosGoBack()
        {

            if (CheckHavingCook() && CMessageBox.Show("有未下单的菜品，确定返回吗？", CMessageBoxButton.YesNo) != CMessageBoxResult.Yes)
            {
                return;
            }

            Log4NetService.NotesToFile("点菜界面返回，点菜清空");

            //清单
            goBackAction();


            //成功委托
            if (TableOrderSuccessFunc != null)
            {
                TableOrderSuccessFunc();

            }

        }

        /// <summary>
        /// Raises the current line's quantity by one sell step: addsellqty, or 1 when that is
        /// missing or zero. Errors are logged rather than thrown, and focus always returns to the
        /// input box.
        /// </summary>
        public void ActionDetailNumAdd()
        {
            int subunt = 1;

            try
            {

                if (CurrentDetail == null)
                {
                    return;
                }



                // Fast-food mode checks a different permission than dine-in. A failed permission
                // or quantity-edit check ends the action without changes.
                if (!UserAuthManageHelper.CheckMenuAuth(FastFoodFlag == 1 ? "2.2.1901" : "2.1.1902", OwnerWindow))
                {
                    return;
                }

                if (PosManageHelper.CheckEditQty(CurrentDetail) < 0)
                {
                    return;
                }

                decimal? addsellqty = CurrentDetail?.ProductInfo?.addsellqty;
                if (addsellqty == null || addsellqty == 0)
                {
                    addsellqty = subunt;
                }

                // The sign of the line is kept and only its magnitude grows. Example: a line at -2
                // with step 1 becomes |−2|+1 = 3, then -3.
                var sign = CurrentDetail.qty >= 0 ? 1 : -1;

                var qty = Math.Abs(CurrentDetail.qty) + addsellqty.Value;

                EditQty(CurrentDetail, qty * sign);

                return;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ActionDetailNumAdd:" + ex.ToString());


            }
            finally
            {
                TxtInputFocus();
            }
        }

        /// <summary>
        /// Lowers the current line's quantity by one sell step. Here the permission check runs
        /// before the null check, the reverse of the add action.
        /// </summary>
        private void ActionDetailNumSubtract()
        {
            int subunt = 1;

            try
            {

                if (!UserAuthManageHelper.CheckMenuAuth(FastFoodFlag == 1 ? "2.2.1901" : "2.1.1902", OwnerWindow))
                {
                    return;
                }

                if (CurrentDetail == null)
                {
                    return;
                }

                if (PosManageHelper.CheckEditQty(CurrentDetail) < 0)
                {
                    return;
                }

                decimal? addsellqty = CurrentDetail?.ProductInfo?.addsellqty;
                if (addsellqty == null || addsellqty == 0)
                {
                    addsellqty = subunt;
                }

                var sign = CurrentDetail.qty >= 0 ? 1 : -1;

                var qty = Math.Abs(CurrentDetail.qty) - addsellqty.Value;

                // The minimum sell quantity defaults to 1 when it is missing or zero. Example:
                // startsellqty 2 and step 1 on a line of qty 2 gives 1, which is below 2, so the
                // line is deleted instead of reduced.
                decimal? startsellqty = CurrentDetail?.ProductInfo?.startsellqty;
                if (startsellqty == null || startsellqty == 0)
                {
                    startsellqty = subunt;
                }

                if (qty < startsellqty)
                {
                    ActionDetailDelete();
                }
                else
                {
                    EditQty(CurrentDetail, qty * sign);
                }
                return;

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ActionDetailNumAdd:" + ex.ToString());


            }
            finally
            {
                TxtInputFocus();
            }
        }

        /// <summary>
        /// Lets staff type a new quantity in a dialog. The value is applied only when the dialog
        /// returns true.
        /// </summary>
        private void ActionDetailNumEdit()
        {
            try
            {

                if (!UserAuthManageHelper.CheckMenuAuth(FastFoodFlag == 1 ? "2.2.1901" : "2.1.1902", OwnerWindow))
                {
                    return;
                }

                if (CurrentDetail == null)
                {
                    return;
                }

                if (PosManageHelper.CheckEditQty(CurrentDetail) < 0)
                {
                    return;
                }

                PosEditQtyView posEditQtyView = new PosEditQtyView(CurrentDetail);
                if (posEditQtyView.ShowDialog(OwnerWindow) == true)
                {
                    PosEditQtyViewModel posEditQtyViewModel = (PosEditQtyViewModel)posEditQtyView.DataContext;

                    EditQty(CurrentDetail, posEditQtyViewModel.Qty);
                }
                return;

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ActionDetailNumEdit:" + ex.ToString());


            }
            finally
            {
                TxtInputFocus();
            }
        }

        /// <summary>
        /// Sets a line's quantity after a stock-warning check. The check is run on a deep clone so
        /// it cannot alter the real line, and a failed check returns with the quantity unchanged.
        /// </summary>
        public void EditQty(t_sale_detail_tmpDto detailDto, decimal qty)
        {
            var copyDetail = detailDto.DeepClone();

            // In fast-food mode the warning check runs only with Local warn-check and otherwise is
            // skipped. Dine-in mode always checks.
            if (FastFoodFlag == 1)
            {
                //菜品预警
                BusinessResult checkResult = null;
                if (CommBusiness.orderDishesParam.warncheck == "1")
                {
                    if (!UnionOrderFlag)
                    {
                        checkResult = PosManageHelper.CheckProductWarn(copyDetail, qty, true);
                    }
                    else
                    {
                        // For a union order the quantity is multiplied by the number of joined
                        // tables before checking. Example: qty 2 across 3 tables is checked as 6.
                        checkResult = PosManageHelper.CheckProductWarn(copyDetail, qty * uniontables, true);
                    }
                    if (!checkResult.Success)
                    {
                        return;
                    }
                }
            }
            else
            {
                //菜品预警
                BusinessResult checkResult = null;

                if (!UnionOrderFlag)
                {
                    checkResult = PosManageHelper.CheckProductWarn(copyDetail, qty, true);
                }
                else
                {
                    checkResult = PosManageHelper.CheckProductWarn(copyDetail, qty * uniontables, true);
                }
                if (!checkResult.Success)
                {
                    return;
                }
            }

            Log4NetService.NotesToFile(string.Format("模拟修改，菜品名称：{0}，原数量：{1}，新数量：{2}", detailDto.productname, detailDto.qty, qty));
            // The quantity is assigned only after the check passes and the old and new values have
            // been logged.
            detailDto.qty = qty;

            //套菜
            if (detailDto.combflag == 1)
            {
                // The set items of this set meal are the lines whose combid equals the parent's
                // onlyid. Each is rescaled to its per-set quantity times the new parent quantity.
                // Example: 2 per set with 3 sets gives 6.
                var groupdetail = DetailList.FindAll(x => x.combflag == 0 && x.combtype == 0 && x.combid == detailDto.onlyid);

                if (groupdetail?.Count > 0)
                {
                    foreach (var item in groupdetail)
                    {
                        item.qty = item.combDetailSetQty * detailDto.qty;
                        CalcDetail(item);
                    }

                }


            }

            orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.EditQty, CurrentTable.tmp, CurrentDetail));

            UnionEdit(detailDto, 0);
            CalcDetail(detailDto);
        }

        /// <summary>
        /// 做法备注
        /// </summary>
        void ActionDetailUnitMemo()
        {
            try
            {
                if (!UserAuthManageHelper.CheckMenuAuth(FastFoodFlag == 1 ? "2.2.1904" : "2.1.1905", OwnerWindow))
                {
                    return;
                }

                if (CurrentDetail == null)
                {
                    return;
                }
                if (CurrentDetail.qty < 0)
                {
                    CMessageBox.Show(CurrentDetail.productname + "退菜项不支持做法操作！", 3, "");
                    return;

                }

                RenewDetailUnitCook(CurrentDetail, 1);
                RefreshOrderDishesDatas();

                return;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ActionDetailUnitMemo:" + ex.ToString());


            }
            finally
            {
                TxtInputFocus();
            }
        }

        /// <summary>
        /// Shows the spec/cook dialog and applies the choice. It returns -1 when the dialog returns
        /// false and 1 otherwise, and ActionDetailAdd relies on the -1 to abort.
        /// </summary>
        int RenewDetailUnitCook(t_sale_detail_tmpDto detailDto, int viewType = 0)
        {
            #region 弹出口味
            PosUnitCookView posUnitCookView = new PosUnitCookView(detailDto, viewType);
            if (posUnitCookView.ShowDialog(OwnerWindow) == false)
            {
                return -1;
            }
            PosUnitCookViewModel posUnitViewModel = (PosUnitCookViewModel)posUnitCookView.DataContext;

            #endregion

            #region 按口味修改
            // A chosen spec sets the line's spec fields and both prices to the spec's sell price.
            if (posUnitViewModel.SelectProductSpec != null)
            {
                detailDto.specid = posUnitViewModel.SelectProductSpec.specid;
                detailDto.specname = posUnitViewModel.SelectProductSpec.specname;
                detailDto.spec = posUnitViewModel.SelectProductSpec.specname;
                detailDto.sellprice = posUnitViewModel.SelectProductSpec.sellprice;
                detailDto.rrprice = posUnitViewModel.SelectProductSpec.sellprice;

                if (detailDto.ProductInfo != null)
                {
                    // Each of the three member prices falls back to the spec's sell price when the
                    // spec's value is zero or less. Example: mprice2 0 with sellprice 28 gives
                    // mprice2 28.
                    detailDto.ProductInfo.mprice1 = posUnitViewModel.SelectProductSpec.mprice1 > 0 ? posUnitViewModel.SelectProductSpec.mprice1 : posUnitViewModel.SelectProductSpec.sellprice;
                    detailDto.ProductInfo.mprice2 = posUnitViewModel.SelectProductSpec.mprice2 > 0 ? posUnitViewModel.SelectProductSpec.mprice2 : posUnitViewModel.SelectProductSpec.sellprice;
                    detailDto.ProductInfo.mprice3 = posUnitViewModel.SelectProductSpec.mprice3 > 0 ? posUnitViewModel.SelectProductSpec.mprice3 : posUnitViewModel.SelectProductSpec.sellprice;
                }

                CalcDetail(detailDto);
            }
            #endregion

            #region 按口味做法修改
            // The apply type sets the scope. 1 replaces this line's cooks. 2 also merges the same
            // cooks into every unsaved line, and in memo mode only the merge runs. 3 clears the
            // cooks of every unsaved line. Any other value changes no cooks.
            switch (posUnitViewModel.CookApplyType)
            {
                case 1:
                    #region  此菜做法修改
                    RefreshDetailCook(detailDto, posUnitViewModel.ReturnCookList);
                    #endregion
                    break;
                case 2:
                    #region  此类做法修改
                    if (viewType != 1)
                        RefreshDetailCook(detailDto, posUnitViewModel.ReturnCookList);

                    RefreshDetailListCook(posUnitViewModel.ReturnCookList);
                    #endregion
                    break;
                case 3:
                    #region  所有做法修改 
                    RefreshOrderDetailCook();
                    #endregion
                    break;
            }

            #endregion
            return 1;
        }

        /// <summary>
        /// 刷新单个菜品做法
        /// </summary>
        void RefreshDetailCook(t_sale_detail_tmpDto detailDto, List<t_product_cookDto> cookDtoList, bool clearCooks = true)
        {
            if (detailDto.cooklist == null)
            {
                detailDto.cooklist = new List<t_sale_cook_tmpDto>();
            }
            else if (clearCooks)
            {
                detailDto.cooklist.Clear();
                CalcDetail(detailDto);
            }

            foreach (var defCook in cookDtoList)
            {

                t_sale_cook_tmpDto dishesCookDto = detailDto.cooklist.FirstOrDefault(x => x.ptype == defCook.ptype && x.code == defCook.cookcode);
                if (dishesCookDto == null)
                {

                    // New cook entries take the line's saleid and onlyid so they stay tied to that
                    // line.
                    dishesCookDto = saleDetailTmpBusiness.NewSaleCookTmpDto(defCook);
                    dishesCookDto.saleid = detailDto.saleid;
                    dishesCookDto.onlyid = detailDto.onlyid;

                    detailDto.cooklist.Add(dishesCookDto);
                }
                else
                {
                    dishesCookDto.qty = defCook.qty;
                }

                CalcDetail(detailDto);
            }
            // The cook text is rebuilt from the final list and the table totals are refreshed once
            // after all entries are applied.
            detailDto.cooktext = saleDetailTmpBusiness.GetCookDesc(detailDto.cooklist);
            CalcMasterTotal();
        }

        /// <summary>
        /// 刷新未下单菜品做法
        /// </summary>
        void RefreshDetailListCook(List<t_product_cookDto> cookDtoList)
        {
            foreach (var detail in DetailList)
            {
                if (detail.id == 0)
                {
                    RefreshDetailCook(detail, cookDtoList, false);
                }
            }
        }
        /// <summary>
        /// 所有
        /// </summary>
        void RefreshOrderDetailCook()
        {
            List<t_product_cookDto> cookDtoList = new List<t_product_cookDto>();
            foreach (var detail in DetailList)
            {
                if (detail.id == 0)
                {

                    RefreshDetailCook(detail, cookDtoList);
                }
            }
        }

        /// <summary>
        ///  打包费用
        /// </summary>
        void ActionDetailPackage()
        {
            try
            {


                if (CurrentDetail == null)
                {
                    return;
                }

                if (PosManageHelper.CheckDetailPackage(CurrentDetail) < 0)
                {
                    return;
                }

                PosDetailPackageView posDetailPackageView = new PosDetailPackageView(CurrentDetail);
                if (posDetailPackageView.ShowDialog() == false)
                {
                    return;
                }
                PosDetailPackageViewModel posDetailPackageViewModel = (PosDetailPackageViewModel)posDetailPackageView.DataContext;

                switch (posDetailPackageViewModel.ReturnType)
                {
                    case 1:
                        #region 确认打包费用
                        DetailPackage(CurrentDetail, posDetailPackageViewModel.Price);
                        #endregion
                        break;

                    case 2:
                        #region 取消打包费用
                        CancelPackage(CurrentDetail);

                        #endregion
                        break;
                }

                return;

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ActionDetailPackage:" + ex.ToString());

            }
            finally
            {
                TxtInputFocus();
            }
        }

        /// <summary>
        /// 菜品打包费用操作
        /// </summary>
        /// <param name="detailTmpDto"></param>
        /// <param name="packageAmt"></param>
        public void DetailPackage(t_sale_detail_tmpDto detailTmpDto, decimal packageAmt)
        {
            t_sale_cook_tmpDto saleCookTmpDto = null;
            if (detailTmpDto.cooklist != null && detailTmpDto.cooklist.Count > 0)
            {
                saleCookTmpDto = detailTmpDto.cooklist.FirstOrDefault(x => x.code == Constants.PackageCookCode);
            }

            if (saleCookTmpDto == null)
            {
                saleCookTmpDto = new t_sale_cook_tmpDto();

                //明细做法赋值
                saleCookTmpDto.code = Constants.PackageCookCode;
                saleCookTmpDto.name = "打包";
                saleCookTmpDto.qty = 1;
                saleCookTmpDto.ptype = 1;//类型（1：购买时需从此菜价中扣除，2：附属费用不需从菜价中扣除）
                saleCookTmpDto.price = packageAmt;//打包费
                saleCookTmpDto.saleid = detailTmpDto.saleid;
                saleCookTmpDto.onlyid = detailTmpDto.onlyid;
                saleCookTmpDto.spid = detailTmpDto.spid;
                saleCookTmpDto.sid = detailTmpDto.sid;


                if (detailTmpDto.cooklist == null)
                {
                    detailTmpDto.cooklist = new List<t_sale_cook_tmpDto>();
                }

                detailTmpDto.cooklist.Add(saleCookTmpDto);
            }
            else
            {
                saleCookTmpDto.price = packageAmt;
            }

            // After the fee changes, the cook text, the line and the table totals are recalculated
            // in that order, so the new fee shows up in each.
            detailTmpDto.cooktext = saleDetailTmpBusiness.GetCookDesc(detailTmpDto.cooklist);
            CalcDetail(detailTmpDto);
            CalcMasterTotal();

            Log4NetService.NotesToFile(string.Format("菜品:{0},打包{1}元", detailTmpDto.productname, packageAmt));

        }

        /// <summary>
        /// 菜品取消打包费用操作
        /// </summary>
        public void CancelPackage(t_sale_detail_tmpDto detailTmpDto)
        {
            if (detailTmpDto.cooklist == null || detailTmpDto.cooklist.Count <= 0)
            {
                return;
            }

            t_sale_cook_tmpDto saleCookTmpDto = detailTmpDto.cooklist.FirstOrDefault(x => x.code == Constants.PackageCookCode);
            if (saleCookTmpDto == null)
            {
                return;
            }

            detailTmpDto.cooklist.Remove(saleCookTmpDto);
            detailTmpDto.cooktext = saleDetailTmpBusiness.GetCookDesc(detailTmpDto.cooklist);
            CalcDetail(detailTmpDto);
            CalcMasterTotal();

            Log4NetService.NotesToFile("菜品:" + detailTmpDto.productname + ",取消打包");

        }
        #endregion
    }
}
