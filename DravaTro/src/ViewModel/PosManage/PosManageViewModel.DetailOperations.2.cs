/*
 * Each handler here acts on one order line (CurrentDetail or a given detail) of the current table
 * and follows the same sequence: permission and state checks, an optional dialog whose view model
 * is read after it closes, field changes on the line, then CalcDetail and CalcMasterTotal, a text
 * log and, for most actions, an order-log entry added to QhcS6QoUPS. CalcDetail is the shared
 * step. It recalculates the line, refreshes the bill total and pushes a figure to the customer
 * display, so callers that run it do not need to recalculate separately. Lines with id 0 have not
 * yet been sent to the kitchen; only those can have cooking options reset or be hung, while call
 * and hurry apply only to lines already sent. Combo children point to their parent through combid
 * equal to the parent's onlyid, and delete and hurry cascade along that link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Models.DtoModels;
using DravaTro.View.PosManage;
using DravaTro.View;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using SeviceLayer;
using Models;
using StyleCommon.CommControls.CMessageBox;
using GalaSoft.MvvmLight.Command;

#pragma warning disable IDE0051 // 删除未使用的私有成员

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        #region 菜品变为已加做法的
        //菜品变为已加做法的
        private void ChangeCook2HaveCook(t_sale_detail_tmpDto t_Sale_Detail_TmpDto, List<t_product_cookDto> lastSelCookedtos, bool doDetailEvent = true)
        {
            // With doDetailEvent true, an existing option list is emptied and the line
            // recalculated, so the selection replaces the old options. With false, the selection
            // is merged into the existing options.
            if (t_Sale_Detail_TmpDto.cooklist == null)
            {
                t_Sale_Detail_TmpDto.cooklist = new List<t_sale_cook_tmpDto>();
            }
            else if (doDetailEvent)
            {
                t_Sale_Detail_TmpDto.cooklist.Clear();
                this.CalcDetail(t_Sale_Detail_TmpDto);
            }

            foreach (t_product_cookDto cookDto in lastSelCookedtos)
            {
                // Options are matched by code. A code already present only takes the new qty, so
                // the list never holds two entries with the same code.
                t_sale_cook_tmpDto saleCookTmpDto = t_Sale_Detail_TmpDto.cooklist.FirstOrDefault(t => t.code == cookDto.code);
                if (saleCookTmpDto == null)
                {
                    saleCookTmpDto = this.cg5DH6lbGH.NewSaleCookTmpDto(cookDto);

                    // New option rows are tied to their dish line through the line's saleid and
                    // onlyid.
                    saleCookTmpDto.saleid = t_Sale_Detail_TmpDto.saleid;
                    saleCookTmpDto.onlyid = t_Sale_Detail_TmpDto.onlyid;

                    t_Sale_Detail_TmpDto.cooklist.Add(saleCookTmpDto);
                }
                else
                {
                    saleCookTmpDto.qty = cookDto.qty;
                }
                // The line is recalculated after each option, so its amount already includes every
                // option added so far.
                this.CalcDetail(t_Sale_Detail_TmpDto);
            }
            // The display text is rebuilt from the whole list, including options kept from before
            // a merge.
            t_Sale_Detail_TmpDto.cooktext = this.cg5DH6lbGH.GetCookDesc(t_Sale_Detail_TmpDto.cooklist);

            //重算交易总金额
            this.CalcMasterTotal();
        }

        //触发菜品当前所有单菜品当前的变更
        private void RefreshCurrCooktype(List<t_product_cookDto> cookList)
        {
            foreach (t_sale_detail_tmpDto detailDto in this.DetailList)
            {
                // Only lines not yet sent (id 0) take the options, and they are merged rather than
                // replacing existing ones, because doDetailEvent is false.
                if (detailDto.id == 0)
                {
                    ChangeCook2HaveCook(detailDto, cookList, false);
                }
            }
        }

        //整台菜品点完成
        private void RefreshAllCooktype()
        {
            //遍历当前所有菜品
            List<t_product_cookDto> initCookedtos = new List<t_product_cookDto>();
            foreach (t_sale_detail_tmpDto detailDto in this.DetailList)
            {
                //未打印过的
                if (detailDto.id != 0)
                {
                    continue;
                }
                // An empty selection with the default doDetailEvent of true clears every option on
                // each unsent line, recalculates it and leaves an empty cooktext. A line whose
                // list was null gets an empty list.
                this.ChangeCook2HaveCook(detailDto, initCookedtos);
            }
        }
        #endregion

        #region   打包明细处理
        //打包-明细
        private void ActionDetailPackage()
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

            bool? dialogResult = posDetailPackageView.ShowDialog();
            // Only an explicit false result cancels.
            if (dialogResult == false)
            {
                return;
            }
            PosDetailPackageViewModel viewModel = (PosDetailPackageViewModel)posDetailPackageView.DataContext;

            // ReturnType 1 applies the price entered in the dialog as a packing charge, 2 removes
            // the charge, and any other value leaves the line unchanged.
            switch (viewModel.ReturnType)
            {
                case 1://打包
                    this.DetailPackage(CurrentDetail, viewModel.Price);
                    break;
                case 2://取消打包
                    this.CancelPackage(CurrentDetail);
                    break;
            }
        }

        //打包
        public void DetailPackage(t_sale_detail_tmpDto detailTmpDto, decimal packageAmt)
        {
            t_sale_cook_tmpDto cookTmpDto = null;

            if (detailTmpDto.cooklist != null && detailTmpDto.cooklist.Count > 0)
            {
                // The packing charge is stored as a cooking option marked by PackageCookCode and
                // ptype 1, so it is totalled along with the other options.
                cookTmpDto = detailTmpDto.cooklist.FirstOrDefault(t => t.code == Constants.PackageCookCode && t.ptype == 1);
            }
            // At most one packing entry exists per line. Packing again only replaces its price, so
            // packing at 2 and then at 3 leaves a single entry priced 3, not 5.
            if (cookTmpDto == null)
            {
                cookTmpDto = new t_sale_cook_tmpDto();
                cookTmpDto.code = Constants.PackageCookCode;
                cookTmpDto.name = "打包";
                // The charge is counted once per line (qty 1) and carries the dish line's
                // identifiers so it stays attached to that dish.
                cookTmpDto.qty = 1;
                cookTmpDto.ptype = 1;
                cookTmpDto.price = packageAmt;
                cookTmpDto.saleid = detailTmpDto.saleid;
                cookTmpDto.onlyid = detailTmpDto.onlyid;
                cookTmpDto.spid = detailTmpDto.spid;
                cookTmpDto.sid = detailTmpDto.sid;

                if (detailTmpDto.cooklist == null)
                {
                    detailTmpDto.cooklist = new List<t_sale_cook_tmpDto>();
                }

                detailTmpDto.cooklist.Add(cookTmpDto);
            }
            else
            {
                cookTmpDto.price = packageAmt;
            }

            detailTmpDto.cooktext = this.cg5DH6lbGH.GetCookDesc(detailTmpDto.cooklist);

            this.CalcDetail(detailTmpDto);
            this.CalcMasterTotal();

            Log4NetService.NotesToFile(string.Format("菜品:{0},打包{1}元", detailTmpDto.productname, packageAmt));
        }
        //取消打包
        public void CancelPackage(t_sale_detail_tmpDto detailTmpDto)
        {
            // A line with no options, or no packing entry, is left untouched and nothing is
            // logged.
            if (detailTmpDto.cooklist == null || detailTmpDto.cooklist.Count <= 0)
            {
                return;
            }
            t_sale_cook_tmpDto cookTmpDto = detailTmpDto.cooklist.FirstOrDefault(t => t.code == Constants.PackageCookCode && t.ptype == 1);

            if (cookTmpDto == null)
            {
                return;
            }
            detailTmpDto.cooklist.Remove(cookTmpDto);

            detailTmpDto.cooktext = this.cg5DH6lbGH.GetCookDesc(detailTmpDto.cooklist);

            this.CalcDetail(detailTmpDto);
            this.CalcMasterTotal();

            Log4NetService.NotesToFile("菜品:" + detailTmpDto.productname + ",取消打包");
        }
        #endregion

        #region 删除明细
        //删除明细
        private void ActionDetailDelete()
        {
            // Fast-food mode checks a different permission key from table service, and the
            // permission is checked before the selected line is.
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(this.FastFoodFlag == 1 ? "POSFastFoodDetailDel" : "POSDetailDel", this.OwnerWindow))//检查是否有菜单权限，没有则直接返回
            {
                return;
            }
            if (CurrentDetail == null)
            {
                return;
            }
            if (PosManageHelper.CheckDetailDelete(CurrentDetail) < 0)
            {
                return;
            }

            //删除明细
            this.DetailDeletePackage(CurrentDetail);
            // The log entry is built from CurrentDetail after it has left DetailList, so the
            // removed line's values are still recorded.
            this.QhcS6QoUPS.Add(this.i1XDZsYsK7.NewLog(EnumOrderLogType.Del, CurrentTable.tmp, CurrentDetail));

            //重算交易总金额
            this.CalcMasterTotal();

            if (CurrentDetail.bxxpxxflag == 0)
            {
                // GiftCardDeal is called with 0 only when bxxpxxflag is 0.
                GiftCardDeal(CurrentDetail, 0);
            }

            //删除了最后一个选中菜品，需将主界面指定选中菜品更变到下一个菜品
            this.ActionDetailSwitchToNewChecked();
        }

        //删除套菜内的菜品
        private void DetailDeletePackage(t_sale_detail_tmpDto detailDto)
        {
            // onlyid is captured first because combo children are found by it after the parent has
            // been removed.
            string onlyid = detailDto.onlyid;
            Log4NetService.NotesToFile(string.Format("删除菜品,菜名:{0},数量:{1},单价:{2}->折扣后单价:{3}", detailDto.productname, detailDto.qty, detailDto.rrprice, detailDto.rramt));

            this.DetailList.Remove(detailDto);

            //如果是套菜，则识别主键找到套菜内包含的菜品
            if (detailDto.combflag == 1)
            {
                // The loop runs backwards so that removing an item does not shift the indexes
                // still to be visited. For example, with children at 2 and 3, removing 3 first
                // leaves 2 in place.
                for (int i = this.DetailList.Count - 1; i >= 0; i--)
                {
                    // Lines with a blank combid are not part of any combo and are skipped.
                    if (string.IsNullOrWhiteSpace(this.DetailList[i].combid))
                    {
                        continue;
                    }
                    
                    if (this.DetailList[i].combid.Equals(onlyid))
                    {
                        Log4NetService.NotesToFile(string.Format("删除套菜内菜品,菜名:{0},数量:{1},单价:{2}->折扣后单价:{3}", this.DetailList[i].productname, this.DetailList[i].qty, this.DetailList[i].rrprice, this.DetailList[i].rramt));
                        this.DetailList.Remove(this.DetailList[i]);
                    }
                }
            }
        }

        #endregion

        #region 打折明细处理
        //打折-明细
        private void ActionDetailDiscount()
        {
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(this.FastFoodFlag == 1 ? "POSFastFoodDetailDiscount" : "POSDetailDiscount", this.OwnerWindow))//检查是否有菜单权限，没有则直接返回
            {
                return;
            }
            if (CurrentDetail == null)
            {
                return;
            }
            // CheckForPresentProduct runs before the helper check, and either one returning a
            // negative value stops the action.
            if (CheckForPresentProduct(CurrentDetail) < 0)
            {
                return;
            }
            if (PosManageHelper.CheckDetailDiscount(CurrentDetail) < 0)
            {
                return;
            }

            PosDiscountView posDiscountView = new PosDiscountView(CurrentDetail);

            bool? dialogResult = posDiscountView.ShowDialog(this.OwnerWindow);
            if (dialogResult == false)
            {
                return;
            }
            PosDiscountViewModel viewModel = (PosDiscountViewModel)posDiscountView.DataContext;

            // Confirming with the same discount changes nothing, so there is no recalculation, log
            // or GiftCardDeal call.
            if (CurrentDetail.discount == viewModel.Discount)
            {
                return;
            }
            //菜品打折
            this.cg5DH6lbGH.DetailDiscount(CurrentDetail, viewModel.Discount, viewModel.Reason);

            //重算交易总金额
            this.CalcMasterTotal();

            Log4NetService.NotesToFile(string.Format("打折:菜品{0},折扣{1},修改实际金额{2}", CurrentDetail.productname, viewModel.Discount, CurrentDetail.rramt));

            this.QhcS6QoUPS.Add(this.i1XDZsYsK7.NewLog(EnumOrderLogType.Discount, CurrentTable.tmp, CurrentDetail));

            GiftCardDeal(CurrentDetail, 7);
        }
        #endregion

        #region 改价格明细处理
        private void ActionDetailPrice()
        {
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(this.FastFoodFlag == 1 ? "POSFastFoodDetailChange" : "POSDetailChange", this.OwnerWindow))//检查是否有菜单权限，没有则直接返回
            {
                return;
            }
            if (CurrentDetail == null)
            {
                return;
            }
            if (CheckForPresentProduct(CurrentDetail) < 0)
            {
                return;
            }
            if (PosManageHelper.CheckDetailChangePrice(CurrentDetail) < 0)
            {
                return;
            }
            // The old price is taken before the dialog can change anything, so the log shows it
            // beside the new price.
            Decimal OriPrice = CurrentDetail.rrprice;
            PosEditPriceView posDiscountView = new PosEditPriceView(CurrentDetail);

            bool? dialogResult = posDiscountView.ShowDialog(this.OwnerWindow);
            if (dialogResult == false)
            {
                return;
            }
            PosEditPriceViewModel viewModel = (PosEditPriceViewModel)posDiscountView.DataContext;

            // The new price becomes both rrprice and sellprice, and the discount is reset to 100
            // with the special-price flag cleared, so no earlier discount is applied to the
            // entered price.
            CurrentDetail.rrprice = viewModel.Price;
            CurrentDetail.sellprice = viewModel.Price;
            CurrentDetail.discount = 100;
            CurrentDetail.specpriceflag = 0;
            // CalcDetail also recalculates the bill total, so nothing more is needed here.
            this.CalcDetail(CurrentDetail);

            Log4NetService.NotesToFile("改价:菜品" + CurrentDetail.productname +
                ",原价" + OriPrice.ToString() +
                ",改价" + viewModel.Price.ToString());

            this.QhcS6QoUPS.Add(this.i1XDZsYsK7.NewLog(EnumOrderLogType.ChangePrice, CurrentTable.tmp, CurrentDetail));

            GiftCardDeal(CurrentDetail, 7);
        }
        #endregion

        #region 赠送明细处理
        //赠送-明细
        private void ActionDetailPresent()
        {
            if (CurrentDetail == null)
            {
                return;
            }
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("POSSaleGift", this.OwnerWindow))//检查是否有菜单权限，没有则直接返回
            {
                return;
            }
            if (CheckForPresentProduct(CurrentDetail) < 0)
            {
                return;
            }
            if (PosManageHelper.CheckDetailPresent(CurrentDetail) < 0)
            {
                return;
            }
            // A zero presentprice means the line is not yet a gift, so pressing the button gifts
            // it. Otherwise the press reverses the gift.
            if (CurrentDetail.presentprice == decimal.Zero)
            {
                PosDetailPersentView posDetailPersentView = new PosDetailPersentView(CurrentDetail);
                bool? dialogResult = posDetailPersentView.ShowDialog();
                if (dialogResult == false)
                {
                    return;
                }
                PosDetailPersentViewModel viewModel = (PosDetailPersentViewModel)posDetailPersentView.DataContext;

                string presentReason = viewModel.Reason;

                // A quantity at or above the line's qty gifts the whole line in place. For
                // example, gifting 5 or more of a 5-portion line turns the line itself into a
                // gift.
                if (viewModel.Qty >= CurrentDetail.qty)//从原菜品中全部拆分出来
                {
                    Decimal oldAmt = CurrentDetail.rramt;

                    // presentprice keeps the paying price so that reversing the gift can restore
                    // it, and the price then drops to 0.
                    CurrentDetail.presentprice = CurrentDetail.rrprice;
                    // A line with negative qty gets presentflag 2 rather than 1.
                    if (CurrentDetail.qty < 0)
                    {
                        CurrentDetail.presentflag = 2;
                    }
                    else
                    {
                        CurrentDetail.presentflag = 1;
                    }
                    CurrentDetail.rrprice = 0;
                    CurrentDetail.opertype = 3;
                    CurrentDetail.operremark = presentReason;
                    // operamt records the line amount that was given away, taken before the price
                    // was zeroed.
                    CurrentDetail.operamt = oldAmt;

                    //写入操作日志
                    this.QhcS6QoUPS.Add(this.i1XDZsYsK7.NewLog(EnumOrderLogType.ToBeGift, CurrentTable.tmp, CurrentDetail));
                }
                else//从原菜品中拆分出指定数量的菜品
                {
                    // For a partial gift the paying line keeps the remainder. For example, qty 5
                    // with 2 gifted leaves 3 here, and GetPresentDtail builds a new line of 2.
                    CurrentDetail.qty = CurrentDetail.qty - viewModel.Qty;
                    //菜品计算（包括重算折扣金额，重算小计）
                    this.CalcDetail(CurrentDetail);

                    //拆分新的赠送菜品
                    t_sale_detail_tmpDto newDetailDto = this.cg5DH6lbGH.GetPresentDtail(CurrentDetail, viewModel.Qty, viewModel.Reason);
                    //添加拆分出来的赠送菜品明细
                    this.DetailListAdd(newDetailDto);

                    //写入操作日志
                    this.QhcS6QoUPS.Add(this.i1XDZsYsK7.NewLog(EnumOrderLogType.ToBeGift, CurrentTable.tmp, newDetailDto));

                    //重新将界面的当前菜品切换到非赠送菜品
                    this.ActionDetailSwitchToNewChecked();
                }
                Log4NetService.NotesToFile("赠送:菜码" + CurrentDetail.productcode + ",品名" + CurrentDetail.productname + ",数量" + viewModel.Qty.ToString());
            }
            else
            {
                //菜品赠送状态变更
                if (CurrentDetail.qty < 0)
                {
                    // When a negative-qty line is reversed it keeps presentflag 2, while other
                    // lines go back to 0.
                    CurrentDetail.presentflag = 2;
                }
                else
                {
                    CurrentDetail.presentflag = 0;
                }

                // The saved price is restored first, then presentprice is zeroed, which marks the
                // line as not gifted the next time.
                CurrentDetail.rrprice = CurrentDetail.presentprice;
                CurrentDetail.presentprice = decimal.Zero;
                CurrentDetail.opertype = 1;
                CurrentDetail.operremark = "";
                CurrentDetail.operamt = decimal.Zero;

                Log4NetService.NotesToFile("退赠送" + CurrentDetail.productcode + "," + CurrentDetail.productname + "," + CurrentDetail.qty.ToString());

                this.QhcS6QoUPS.Add(this.i1XDZsYsK7.NewLog(EnumOrderLogType.CallBeGift, CurrentTable.tmp, CurrentDetail));
            }

            //刷新按钮样式
            this.RefreshButtonContent();

            //菜品计算（包括重算折扣金额，重算小计）
            this.CalcDetail(CurrentDetail);
            // Both branches reach this point, so the line, the bill total and the display are
            // recalculated once after the gift state has changed.
            GiftCardDeal(CurrentDetail, 7);
        }
        #endregion

        #region 明细计算
        //明细计算(不掉保存服务)
        public void CalcDetail(t_sale_detail_tmpDto _detailDto)
        {
            //菜品计算（包括重算折扣金额，重算小计）
            this.cg5DH6lbGH.DetailCalc(_detailDto);

            //重新计算账单金额
            this.CalcMasterTotal();

            //显示
            if (_detailDto == null)
            {
                // The bill total is still recalculated when the detail is null, and only the
                // display update is skipped.
                return;
            }

            // The display setting chooses the figure shown. 元/公斤 shows the unit price as money,
            // 总金额 shows the table total read after CalcMasterTotal has run, and any other value
            // shows the line subtotal as a sum.
            if (CommBusiness.displayCashboxParam.DisplayShowAmtType == "元/公斤")//点击公斤时显示明细金额
            {
                this.c2VDcVUrE7.DisplayHandle(_detailDto.rrprice.ToString(), DisplayInfoType.Money);
            }
            else if (CommBusiness.displayCashboxParam.DisplayShowAmtType == "总金额")//总金额
            {
                this.c2VDcVUrE7.DisplayHandle(CurrentTable.tmp.amt.ToString(), DisplayInfoType.Money);
            }
            else//点击金额时显示明细小计
            {
                this.c2VDcVUrE7.DisplayHandle(_detailDto.rramt.ToString(), DisplayInfoType.Sum);
            }
        }
        #endregion

        #region 称重
        private void ActionDetailReWeight()
        {
            if (CurrentDetail == null)
            {
                CMessageBox.Show("尚未选择商品！", 3, "");
                return;
            }
            // Only products with weighflag 1 can be weighed, and any other product gets a message.
            if (CurrentDetail.ProductInfo.weighflag == 1)
            {
                if (CommBusiness.digitalScaleParam.ElecName != "模拟重量")
                {
                    // With a real scale configured, the line returned by DigitalElecConnect
                    // becomes the current line.
                    this.CurrentDetail = DigitalElecConnect(CurrentDetail.ProductInfo,true, CurrentDetail);
                }
                else//输入称重
                {
                    // With the 模拟重量 setting the weight is typed in instead, and InputValueCheck is
                    // passed to the dialog as its check delegate.
                    InputDataValueView posInputDataValueView = new InputDataValueView(1, new DelegateInputDataValueCheck(InputValueCheck));
                    bool? dialogResult = posInputDataValueView.ShowDialog();
                    if (dialogResult == true)
                    {
                        InputDataValueViewModel viewModel = (InputDataValueViewModel)posInputDataValueView.DataContext;
                        // A blank entry sets the quantity to 0. Any other entry is converted
                        // straight to a decimal.
                        CurrentDetail.qty = string.IsNullOrWhiteSpace(viewModel.CurrShowValue) ? 0 : Convert.ToDecimal(viewModel.CurrShowValue);
                        this.CalcDetail(CurrentDetail);
                    }
                }
            }
            else
            {
                CMessageBox.Show("商品不支持称重！", 3, "");
                return;
            }
        }
        #endregion

        #region 明细挂菜码
        private void ActionDetailHang()
        {
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("POSSendTempForGetFoodCode", this.OwnerWindow))//检查是否有菜单权限，没有则直接返回
            {
                return;
            }
            if (CurrentDetail == null)
            {
                return;
            }
            // Hanging applies only to lines not yet sent (id 0).
            if (CurrentDetail.id != 0)
            {
                return;
            }

            // 赠送的菜品不可挂菜码
            if (CurrentDetail.qty < 0)
            {
                return;
            }

            // The button toggles. Hanging clears callflag, so a line is never hung and called at
            // the same time.
            if (CurrentDetail.hangflag == 1)
            {
                CurrentDetail.hangflag = 0;
                Log4NetService.NotesToFile("临时挂菜码，未下单退菜成功:菜码" + CurrentDetail.productcode + ",品名" + CurrentDetail.productname + ",数量" + CurrentDetail.qty.ToString());
            }
            else
            {
                CurrentDetail.hangflag = 1;
                CurrentDetail.callflag = 0;
                
                Log4NetService.NotesToFile("临时挂菜码:菜码" + CurrentDetail.productcode + ",品名" + CurrentDetail.productname + ",数量" + CurrentDetail.qty.ToString());
            }

            this.RefreshButtonContent();
        }
        #endregion

        #region 叫起状况改变
        private void ActionDetailCall()
        {
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("POSCallingPackFlag", this.OwnerWindow))//检查是否有菜单权限，没有则直接返回
            {
                return;
            }
            if (CurrentDetail == null)
            {
                return;
            }
            // Calling applies only to lines already sent, which is the reverse of the hang rule.
            if (CurrentDetail.id == 0)
            {
                return;
            }
            // A line with callflagorg 1 cannot have its call state changed here, and the operator
            // is told why.
            if (CurrentDetail.callflagorg == 1)
            {
                CMessageBox.Show("转单,捆绑临时菜品,叫起状态无法取消", 3, "");
                return;
            }
            // Cancelling a call marks the line as hung again, and calling it clears the hang.
            // hascallflag is 99 while the call is active and 0 after it is cancelled.
            if (CurrentDetail.callflag == 1)
            {
                CurrentDetail.callflag = 0;
                CurrentDetail.hascallflag = 0;
                CurrentDetail.hangflag = 1;
                Log4NetService.NotesToFile("取消叫起:菜码" + CurrentDetail.productcode + ",品名" + CurrentDetail.productname + ",数量" + CurrentDetail.qty.ToString());
            }
            else
            {
                CurrentDetail.callflag = 1;
                CurrentDetail.hascallflag = 99;
                CurrentDetail.hangflag = 0;
                Log4NetService.NotesToFile("叫起:菜码" + CurrentDetail.productcode + ",品名" + CurrentDetail.productname + ",数量" + CurrentDetail.qty.ToString());
            }
            this.RefreshButtonContent();
        }
        #endregion

        #region 加急状况改变
        private void ActionDetailHurry()
        {
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("POSDetailHurry", this.OwnerWindow))//检查是否有菜单权限，没有则直接返回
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

            // 赠送的菜品不可加急,退的菜品不可加急
            if (CurrentDetail.qty < 0)
            {
                return;
            }

            // A line with urgeflagorg 1 always takes this branch, so pressing the button only sets
            // it urgent again and never clears the urgency. Other lines toggle on urgeflag.
            if (CurrentDetail.urgeflagorg == 1 || CurrentDetail.urgeflag == 0)
            {
                CurrentDetail.urgeflag = 1;
                CurrentDetail.hasurgeflag = 99;
                //套菜加急
                if (CurrentDetail.combflag == 1)
                {
                    // Combo children are found by a combid equal to the parent's onlyid and get
                    // the same urgency flags as the parent.
                    List<t_sale_detail_tmpDto> detailList = this.DetailList.FindAll(t => t.combid == CurrentDetail.onlyid);
                    if ((detailList != null) && (detailList.Count() > 0))
                    {
                        foreach (t_sale_detail_tmpDto detailDto in detailList)
                        {
                            detailDto.urgeflag = 1;
                            detailDto.hasurgeflag = 99;
                        }
                    }
                }

                Log4NetService.NotesToFile("广播加急菜码" + CurrentDetail.productcode + ",品名" + CurrentDetail.productname + ",数量" + CurrentDetail.qty.ToString());
            }
            else
            {
                CurrentDetail.urgeflag = 0;
                CurrentDetail.hasurgeflag = 0;
                //套菜取消加急
                if (CurrentDetail.combflag == 1)
                {
                    // Cancelling clears the same two flags on each combo child, keeping them in
                    // step with the parent.
                    List<t_sale_detail_tmpDto> detailList = this.DetailList.FindAll(t => t.combid == CurrentDetail.onlyid);
                    if ((detailList != null) && (detailList.Count() > 0))
                    {
                        foreach (t_sale_detail_tmpDto detailDto in detailList)
                        {
                            detailDto.urgeflag = 0;
                            detailDto.hasurgeflag = 0;
                        }
                    }
                }
                Log4NetService.NotesToFile("取消加急菜码" + CurrentDetail.productcode + ",品名" + CurrentDetail.productname + ",数量" + CurrentDetail.qty.ToString());
            }
            this.RefreshButtonContent();
        }
        #endregion
    }
}
#pragma warning restore IDE0051 // 删除未使用的私有成员
