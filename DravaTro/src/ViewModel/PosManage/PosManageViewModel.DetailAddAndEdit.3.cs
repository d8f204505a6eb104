/*
 * Handles the order lines of the point-of-sale screen: adding dishes, changing quantity, deleting,
 * gifting, discounting, repricing, cooking options and packaging. Each user action checks menu
 * permission through UserAuthManageHelper and a PosManageHelper precondition on CurrentDetail, may
 * open a modal dialog, and reads the dialog's view model once it closes without cancel. It then
 * changes the detail DTO and calls CalcDetail, which runs rhMqE8RU4X.DetailCalc on the line and
 * then CalcMasterTotal to recompute the order over DetailList through WQuqOUZTgv.MasterCalc and
 * refresh the buttons. Most actions also append an entry to kt2vhARL4n and refresh the customer
 * display through UpDisplayDetail.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using GalaSoft.MvvmLight.Messaging;
using Models;
using Models.DtoModels;
using Newtonsoft.Json;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using DravaTro.View.PosManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.IBaseBusiness;
using Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// 菜品添加
        /// </summary>
        /// <param name="detail">菜品明细对象</param>
        private void AddProductDetail(t_sale_detail_tmpDto detail)
        {
            //库存预警检查
            if (detail.ProductInfo?.productwarnflag == 1)
            {
                // Only products with the stock-warning flag are checked, and a leftqty of zero or
                // below stops the add before any dialog opens or any line changes.
                if (detail.ProductInfo != null && detail.ProductInfo.leftqty <= 0)
                {
                    CMessageBox.Show("菜品库存不足", OperateType.Warning, "");
                    return;
                }
            }
            //制法规格选择
            if (detail.ProductInfo?.cookflag == 1 && CommBusiness.orderDishesParam.SelectProPractice == "1" || detail.ProductInfo?.specflag == 1)
            {
                // Because && binds tighter than ||, specflag alone opens the dialog, while
                // cookflag needs SelectProPractice to be "1" as well. A cancelled dialog (-1)
                // aborts the whole add.
                if (SelectDetailCook(detail, 0) < 0) return;
            }
            //时价菜品输入价格
            if (detail.ProductInfo?.curflag == 1)
            {
                // Current-price dishes have no fixed price, so the cashier must enter one, and
                // PosManageHelper.CheckCurPrice is passed in as the dialog's check.
                PosInputNumberView numberView = new PosInputNumberView(EnumPosInputNumberViewType.CurFlag, new DelegatePosInputNumberCheck(PosManageHelper.CheckCurPrice));
                bool? NResult = numberView.ShowDialog();
                // Anything other than an explicit true, whether cancel or a null result, aborts
                // the add.
                if (NResult != true) return;
                decimal _price;
                // If the text does not parse, the prices stay as they were and the add still goes
                // ahead.
                if (decimal.TryParse(numberView.vm.NumberText, out _price))
                {
                    // Both sellprice and rrprice get the entered value, so the line starts with no
                    // gap between the two.
                    detail.sellprice = _price;
                    detail.rrprice = _price;
                }
            }
            //组合菜品选择子菜
            List<t_bi_comb_setDto> combDetailList = new List<t_bi_comb_setDto>();
            if (detail.combflag == 1)
            {
                PosCombSelectView combView = new PosCombSelectView(detail, null);
                bool? CResult = combView.ShowDialog(OwnerWindow);
                // Only an explicit false cancels here. A null result goes on and uses whatever
                // ReturnCombDetailList holds.
                if (CResult == false) return;
                PosCombSelectViewModel _combViewModel = (PosCombSelectViewModel)combView.DataContext;
                combDetailList.AddRange(_combViewModel.ReturnCombDetailList);
            }
            //查找本次已加的相同菜品
            t_sale_detail_tmpDto sameDetail = DetailList.LastOrDefault(x => x.id == 0 && x.productid == detail.productid
                && x.specid == detail.specid && string.IsNullOrWhiteSpace(x.combid)
                && x.presentprice == 0 && x.discount == detail.discount && x.cooktext == detail.cooktext);
            // showDetail is the line the customer display reports. It is either the existing line
            // that absorbed this quantity or the new detail.
            t_sale_detail_tmpDto showDetail = detail;
            // Merging needs AutoAddQty "1", a detail that is neither combo nor current-price, and
            // a match. A match is the most recent line with id 0 and the same product and spec
            // that is not a combo child, is not gifted, and has the same discount and cooktext.
            // Example: a matching line with qty 2 plus a new detail with qty 1 becomes qty 3, and
            // no new line is added.
            if (CommBusiness.orderDishesParam.AutoAddQty == "1" && detail.combflag != 1 && detail.ProductInfo?.curflag != 1 && sameDetail != null)
            {
                sameDetail.qty += detail.qty;
                CalcDetail(sameDetail);
                showDetail = sameDetail;
            }
            else
            {
                // Only a new line has its price reloaded against Member before it is calculated
                // and inserted. A merged line keeps the price it already has.
                rhMqE8RU4X.ReloadPrice(detail, Member, false);
                CalcDetail(detail);
                DetailListAdd(detail);
                // Children are added after the parent, and each child's combid is the parent's
                // onlyid. DetailDelete later uses that link to remove the children together with
                // the parent.
                if (detail.combflag == 1 && combDetailList.Count > 0)
                {
                    AddCombDetail(detail, combDetailList);
                }
            }
            // The log receives the incoming detail even when its quantity was merged into
            // sameDetail.
            kt2vhARL4n.Add(qehqq71UYr.NewLog(EnumOrderLogType.Add, CurrentTable.tmp, detail));
            CalcMasterTotal();
            //显示屏改变
            UpDisplayDetail(showDetail, 0);
            // DisplayShowAmtType picks what the customer display shows: "1" is the shown line's
            // unit rrprice, "2" is the order amt on CurrentTable.tmp, and any other value is the
            // shown line's rramt.
            if (CommBusiness.displayCashboxParam.DisplayShowAmtType == "1")
            {
                eMwqDsmR2G.DisplayHandle(showDetail.rrprice.ToString(), DisplayInfoType.Price);
            }
            else if (CommBusiness.displayCashboxParam.DisplayShowAmtType == "2")
            {
                eMwqDsmR2G.DisplayHandle(CurrentTable.tmp.amt.ToString(), DisplayInfoType.Total);
            }
            else
            {
                eMwqDsmR2G.DisplayHandle(showDetail.rramt.ToString(), DisplayInfoType.Total);
            }
            ActionDetailSwitchToNewChecked();
        }
        /// <summary>
        /// 菜品明细添加进去
        /// </summary>
        /// <param name="detailDto"></param>
        public void DetailListAdd(t_sale_detail_tmpDto detailDto)
        {
            // Insertion goes through rhMqE8RU4X with the current table's tmp record and
            // DetailList, so every add path, combo children included, takes this same route.
            rhMqE8RU4X.DetailListAdd(CurrentTable.tmp, DetailList, detailDto);
        }
        /// <summary>
        /// 自动连带添加组合子菜
        /// </summary>
        /// <param name="detailDto"></param>
        /// <param name="combDetailList"></param>
        public void AddCombDetail(t_sale_detail_tmpDto detailDto, List<Models.DtoModels.t_bi_comb_setDto> combDetailList)
        {
            // Each selected sub-dish becomes its own line with combflag 0, zero sellprice and
            // rrprice, and links back to the parent through combid and combproductid.
            foreach (var item in combDetailList)
            {
                //20190227 修改添加方式
                var _tempdetail = rhMqE8RU4X.NewSaleDetailTmpDto(item);
                _tempdetail.combflag = 0;
                _tempdetail.combid = detailDto.onlyid;
                _tempdetail.combproductid = detailDto.productid;
                _tempdetail.combgroupid = item.groupid;
                _tempdetail.rrprice = 0;
                _tempdetail.sellprice = 0;
                // The quantity is the inputqty chosen in the combo dialog as it stands. It is not
                // multiplied by the parent's qty.
                _tempdetail.qty = item.inputqty;
                DetailListAdd(_tempdetail);
            }
        }
        /// <summary>
        /// 执行订单计算
        /// </summary>
        public void CalcMasterTotal()
        {
            //订单匹配菜品计算
            WQuqOUZTgv.MasterCalc(this.CurrentTable, DetailList);
            //计算按钮显示值
            CalcButtonShow();

        }
        /// <summary>
        /// 桌台点菜返回
        /// </summary>
        public void ActionTablePosGoBack()
        {
            Log4NetService.NotesToFile("点菜界面返回桌台");
            // PS7qlou9k8 is invoked first. TableOrderSuccessFunc is optional and only runs when it
            // has been set.
            PS7qlou9k8.Invoke();
            if (TableOrderSuccessFunc != null)
            {
                TableOrderSuccessFunc.Invoke();
            }
        }
        /// <summary>
        /// 菜品数量添加
        /// </summary>
        public void ActionDetailNumAdd()
        {
            //判断是否存在 当前选定的菜品
            if (CurrentDetail == null) return;
            //判断权限
            if (!UserAuthManageHelper.CheckMenuAuth(FastFoodFlag == 1 ?
                AuthDataCode.MenuFastFoodAdd : AuthDataCode.MenuPosAdd, OwnerWindow)) return;

            // A negative result from CheckEditQty vetoes the change before the quantity is
            // touched.
            if (PosManageHelper.CheckEditQty(CurrentDetail) < 0) return;

            //正负符
            int sign = CurrentDetail.qty < 0 ? -1 : 1;
            // The size grows while the sign is kept, so a returned line with a negative qty moves
            // away from zero too: -2 becomes -3, and 2 becomes 3.
            decimal _num = Math.Abs(CurrentDetail.qty) + 1;

            EditQty(CurrentDetail, _num * sign);

        }
        /// <summary>
        /// 菜品数量减
        /// </summary>
        private void ActionDetailNumReduce()
        {
            //判断权限
            if (!UserAuthManageHelper.CheckMenuAuth(FastFoodFlag == 1 ?
                AuthDataCode.MenuFastFoodReduce : AuthDataCode.MenuPosReduce, OwnerWindow)) return;
            //判断是否存在 当前选定的菜品
            if (CurrentDetail == null) return;

            if (PosManageHelper.CheckEditQty(CurrentDetail) < 0) return;

            //正负符
            int sign = CurrentDetail.qty < 0 ? -1 : 1;
            // Reducing moves toward zero and keeps the sign, so -3 becomes -2 and 3 becomes 2.
            // From 1 or -1 the result is 0.
            decimal _num = Math.Abs(CurrentDetail.qty) - 1;

            //判断是否数量为零
            if (_num == 0)
            {
                // A zero quantity removes the line instead of keeping a zero-qty line.
                // ActionDetailDelete checks delete permission again, so a user with reduce rights
                // but no delete rights cannot remove the last unit.
                ActionDetailDelete();
                return;
            }

            EditQty(CurrentDetail, _num * sign);
        }
        /// <summary>
        /// 菜品数量编辑
        /// </summary>
        private void ActionDetailQtyEdit()
        {
            //判断权限
            if (!UserAuthManageHelper.CheckMenuAuth(FastFoodFlag == 1 ?
                AuthDataCode.MenuFastFoodEdit : AuthDataCode.MenuPosEdit, OwnerWindow)) return;
            //判断是否存在 当前选定的菜品
            if (CurrentDetail == null) return;

            // The same CheckEditQty veto used by add and reduce applies before the dialog opens.
            if (PosManageHelper.CheckEditQty(CurrentDetail) < 0) return;

            PosEditQtyView CView = new PosEditQtyView(CurrentDetail);
            bool? DResult = CView.ShowDialog(this.OwnerWindow);
            if (DResult == true)
            {
                PosEditQtyViewModel _vm = (PosEditQtyViewModel)CView.DataContext;
                // The dialog's Qty is applied as entered, so its sign is not adjusted the way add
                // and reduce do it.
                EditQty(CurrentDetail, _vm.Qty);
            }
        }
        /// <summary>
        /// 菜品数量编辑
        /// </summary>
        /// <param name="qty">增加形式填 Qty ， 计重形式填 Weight</param>
        /// <param name="detailDto"></param>
        public void EditQty(t_sale_detail_tmpDto detailDto, decimal qty)
        {
            // The stock check runs on a deep clone rather than on the live line, so detailDto is
            // untouched until the check passes.
            t_sale_detail_tmpDto _dto = ObjectCopierExtensions.DeepClone(detailDto);
            BusinessResult result = null;
            if (!UnionOrderFlag)
            {
                result = PosManageHelper.CheckProductWarn(_dto, qty, true);
            }
            else
            {
                // For a union order the requested quantity is multiplied by uniontables for the
                // stock check. For example, qty 2 over 3 tables is checked as 6, while the line
                // itself keeps qty 2.
                result = PosManageHelper.CheckProductWarn(_dto, qty * uniontables, true);
            }
            if (!result.Success) return;

            // The new quantity is written only after the check succeeds, and CalcDetail at the end
            // recomputes the line and then the order.
            detailDto.qty = qty;
            // The log entry uses CurrentDetail, not detailDto. These are the same object when
            // called from the action methods above.
            kt2vhARL4n.Add(qehqq71UYr.NewLog(EnumOrderLogType.Edit, CurrentTable.tmp, CurrentDetail));

            //显示屏改变
            UpDisplayDetail(detailDto, 0);
            CalcDetail(detailDto);
        }
        /// <summary>
        /// 菜品退菜
        /// </summary>
        private void ActionDetailDelete()
        {
            //判断权限
            if (!UserAuthManageHelper.CheckMenuAuth(FastFoodFlag == 1 ?
                AuthDataCode.MenuFastFoodDelete : AuthDataCode.MenuPosDelete, OwnerWindow)) return;
            //判断是否存在 当前选定的菜品
            if (CurrentDetail == null) return;
            //删除检查
            if (PosManageHelper.CheckDetailDelete(CurrentDetail) < 0) return;

            // The line and any combo children leave DetailList before the totals are recomputed,
            // so CalcMasterTotal sees the reduced list.
            DetailDelete(CurrentDetail);
            // CurrentDetail is still referenced after removal, so the log and display both
            // describe the deleted line.
            kt2vhARL4n.Add(qehqq71UYr.NewLog(EnumOrderLogType.Delete, CurrentTable.tmp, CurrentDetail));
            CalcMasterTotal();
            // The display is only updated when bxxpxxflag is 0.
            if (CurrentDetail.bxxpxxflag == 0)
            {
                UpDisplayDetail(CurrentDetail, 0);
            }
            ActionDetailSwitchToNewChecked();

        }

        /// <summary>
        /// 当前菜品赠菜
        /// </summary>
        private void ActionDetailPresent()
        {
            //判断是否存在 当前选定的菜品
            if (CurrentDetail == null) return;
            //判断权限
            if (!UserAuthManageHelper.CheckMenuAuth(AuthDataCode.MenuPosZenCai, OwnerWindow)) return;
            //检查折扣
            if (CheckDiscountState(CurrentDetail) < 0) return;
            //检查存在赠菜
            if (PosManageHelper.CheckDetailPresent(CurrentDetail) < 0) return;
            //当前赠菜价格等于0，则为首次赠菜操作，否则取消赠菜
            if (CurrentDetail.presentprice == 0)
            {
                // A presentprice of 0 means the line is not gifted yet, and this branch gifts it.
                // Otherwise the else branch reverses the gift.
                PosDetailPersentView view = new PosDetailPersentView(CurrentDetail);
                bool? DResult = view.ShowDialog();
                // Only an explicit false cancels the gift. A null result goes on with the dialog's
                // Reason.
                if (DResult == false) return;

                PosDetailPersentViewModel _vm = (PosDetailPersentViewModel)view.DataContext;
                string _reason = _vm.Reason;

                //赠菜操作，赠菜价格设置为原价，售价和改价金额为0
                decimal Oper_Realamt = CurrentDetail.rramt;
                // Gifting moves the actual price into presentprice, zeroes rrprice and keeps the
                // earlier line amount in operamt. Example: rrprice 30 with qty 2 and rramt 60
                // gives presentprice 30, rrprice 0 and operamt 60.
                CurrentDetail.presentprice = CurrentDetail.rrprice;
                //退菜时 做预付 进行了赠菜
                if (CurrentDetail.qty < 0)
                {
                    // A negative quantity sets presentflag 2 both when gifting and when
                    // cancelling. Such a line never returns to presentflag 0 through this action.
                    CurrentDetail.presentflag = 2;
                }
                else
                {
                    CurrentDetail.presentflag = 1;
                }
                CurrentDetail.rrprice = 0;
                // opertype 3 marks the gift together with the reason and the amount. The cancel
                // branch resets these to 1, an empty string and 0.
                CurrentDetail.opertype = 3;
                CurrentDetail.operremark = _reason;
                CurrentDetail.operamt = Oper_Realamt;

                Log4NetService.NotesToFile("赠菜 编码" + CurrentDetail.productcode
                    + " 品名 " + CurrentDetail.productname + " 数量" + CurrentDetail.qty);

                kt2vhARL4n.Add(qehqq71UYr.NewLog(EnumOrderLogType.Present, CurrentTable.tmp, CurrentDetail));
            }
            else
            {
                //退菜时 做预付 进行了赠菜
                if (CurrentDetail.qty < 0)
                {
                    CurrentDetail.presentflag = 2;
                }
                else
                {
                    CurrentDetail.presentflag = 0;
                }
                // rrprice must be restored from presentprice before presentprice is zeroed,
                // because presentprice is the only place the gifted price was kept.
                CurrentDetail.rrprice = CurrentDetail.presentprice;
                CurrentDetail.presentprice = 0;
                CurrentDetail.opertype = 1;
                CurrentDetail.operremark = "";
                CurrentDetail.operamt = 0;

                Log4NetService.NotesToFile("取消赠菜 编码" + CurrentDetail.productcode
                    + " 品名 " + CurrentDetail.productname + " 数量" + CurrentDetail.qty);

                kt2vhARL4n.Add(qehqq71UYr.NewLog(EnumOrderLogType.CancelPresent, CurrentTable.tmp, CurrentDetail));
            }
            //刷新明细按钮内容
            RefreshButtonContent();
            //发起计算
            CalcDetail(CurrentDetail);
            //显示屏改变
            UpDisplayDetail(CurrentDetail, 7);

        }


        /// <summary>
        /// 菜品计算
        /// </summary>
        /// <param name="_detailDto"></param>
        public void CalcDetail(t_sale_detail_tmpDto _detailDto)
        {
            //菜品匹配计算
            rhMqE8RU4X.DetailCalc(_detailDto);
            //订单计算
            CalcMasterTotal();
        }
        #region 辅助方法
        /// <summary>
        /// 菜品单品弹出制法加料过程
        /// </summary>
        private void ActionDetailCook()
        {
            //判断权限
            if (!UserAuthManageHelper.CheckMenuAuth(FastFoodFlag == 1 ?
                AuthDataCode.MenuFastFoodMethod : AuthDataCode.MenuPosMethod, OwnerWindow)) return;
            //判断是否存在 当前选定的菜品
            if (CurrentDetail == null) return;
            SelectDetailCook(CurrentDetail, 1);
        }
        /// <summary>
        /// 弹出制法加料窗口并应用
        /// </summary>
        /// <param name="detailDto">菜品明细对象</param>
        /// <param name="cookType">1 为当前菜品制法操作</param>
        /// <returns>取消返回 -1</returns>
        private int SelectDetailCook(t_sale_detail_tmpDto detailDto, int cookType = 0)
        {
            //打开制法窗口
            PosUnitCookView view = new PosUnitCookView(detailDto, cookType);
            // Only an explicit false counts as cancel and returns -1. A null result is handled as
            // confirmed.
            bool? DResult = view.ShowDialog(OwnerWindow);
            if (DResult == false) return -1;
            PosUnitCookViewModel _viewModel = (PosUnitCookViewModel)view.DataContext;
            // A chosen spec replaces the spec fields and both prices. mprice1 to mprice3 on
            // ProductInfo take the spec's value only when it is positive and otherwise keep the
            // product's own value.
            if (_viewModel.SelectProductSpec != null)
            {
                detailDto.specid = _viewModel.SelectProductSpec.specid;
                detailDto.specname = _viewModel.SelectProductSpec.specname;
                detailDto.spec = _viewModel.SelectProductSpec.specname;
                detailDto.sellprice = _viewModel.SelectProductSpec.sellprice;
                detailDto.rrprice = _viewModel.SelectProductSpec.sellprice;
                if (detailDto.ProductInfo != null)
                {
                    detailDto.ProductInfo.mprice1 = _viewModel.SelectProductSpec.mprice1 > 0 ? _viewModel.SelectProductSpec.mprice1 : detailDto.ProductInfo.mprice1;
                    detailDto.ProductInfo.mprice2 = _viewModel.SelectProductSpec.mprice2 > 0 ? _viewModel.SelectProductSpec.mprice2 : detailDto.ProductInfo.mprice2;
                    detailDto.ProductInfo.mprice3 = _viewModel.SelectProductSpec.mprice3 > 0 ? _viewModel.SelectProductSpec.mprice3 : detailDto.ProductInfo.mprice3;
                }

                // The line is recomputed right after the price change, before any cooking items
                // are applied.
                CalcDetail(detailDto);
            }
            // CookApplyType 1 applies the list to this line only. 2 also applies it to every id 0
            // line in DetailList. 3 calls SameCook. Any other value applies nothing but still
            // returns 1.
            switch (_viewModel.CookApplyType)
            {
                case 1: //单品制法加料
                    SingleCook(detailDto, _viewModel.ReturnCookList);
                    break;
                case 2:
                    //非当前菜品操作时先套用当前菜品
                    if (cookType != 1)
                    {
                        // During AddProductDetail the detail is not yet in DetailList when this
                        // runs, so it gets the list here before the batch pass. For cookType 1 the
                        // current line is already in the list and is covered by ThisBatchCook.
                        SingleCook(detailDto, _viewModel.ReturnCookList);
                    }
                    //套用本次加菜所有菜品
                    ThisBatchCook(_viewModel.ReturnCookList);
                    break;
                case 3:
                    SameCook();
                    break;
            }
            return 1;
        }
        /// <summary>
        /// 单品加料
        /// </summary>
        /// <param name="detailDto">菜品明细对象</param>
        /// <param name="cookList">制法对象列表</param>
        private void SingleCook(t_sale_detail_tmpDto detailDto, List<Models.DtoModels.t_product_cookDto> cookList, bool isclear = true)
        {
            //数据过滤
            if (detailDto.cooklist == null)
            {
                detailDto.cooklist = new List<Models.DtoModels.t_sale_cook_tmpDto>();
            }
            else if (isclear)// 清空原料
            {
                // With isclear set, existing items are dropped and the line recalculated before
                // the new ones are merged. ThisBatchCook passes false, so other lines keep their
                // items and only gain or update the selected ones.
                detailDto.cooklist.Clear();
                CalcDetail(detailDto);
            }
            //进行制法匹配
            foreach (var item in cookList)
            {
                // Items match on both cookid and price. A match has its qty overwritten, not added
                // to, and a miss creates an item carrying the line's saleid and onlyid.
                var scookdto = detailDto.cooklist.FirstOrDefault(x => x.cookid == item.cookid && x.cookprice == item.price);
                if (scookdto == null)
                {
                    //20190227 替换创建方法
                    scookdto = rhMqE8RU4X.NewSaleCookTmpDto(item);
                    scookdto.saleid = detailDto.saleid;
                    scookdto.onlyid = detailDto.onlyid;
                    detailDto.cooklist.Add(scookdto);
                }
                else
                {
                    scookdto.qty = item.qty;
                }
                // The line is recalculated after each item, so the cooking charges are current
                // before cooktext is rebuilt.
                CalcDetail(detailDto);
            }
            //匹配制法说明
            detailDto.cooktext = rhMqE8RU4X.GetCookDesc(detailDto.cooklist);
            //发起订单计算
            CalcMasterTotal();
        }
        /// <summary>
        /// 单次加菜加料
        /// </summary>
        /// <param name="cookList">制法对象列表</param>
        private void ThisBatchCook(List<Models.DtoModels.t_product_cookDto> cookList)
        {
            //循环本次加的菜品
            foreach (var itemdetail in DetailList)
            {
                // id 0 selects the same lines of the current batch that AddProductDetail's merge
                // lookup uses.
                if (itemdetail.id == 0)// 进行制法单复制
                {
                    SingleCook(itemdetail, cookList, false);
                }
            }
        }
        /// <summary>
        /// 加菜加料
        /// </summary>
        private void SameCook()
        {
            // This list stays empty, so SingleCook with isclear true strips every id 0 line of all
            // its cooking items and rebuilds cooktext from an empty list.
            List<Models.DtoModels.t_product_cookDto> cooklist = new List<Models.DtoModels.t_product_cookDto>();
            foreach (var itemdetail in DetailList)
            {
                if (itemdetail.id == 0)
                {
                    SingleCook(itemdetail, cooklist);
                }
            }
        }
        #region 明细包装  20190410 跟随意见取消包装对单品优惠
        /// <summary>
        /// 菜品弹出 包装
        /// </summary>
        private void ActionDetailPackage()
        {
            //判断是否存在 当前选定的菜品
            if (CurrentDetail == null) return;
            //打包检查
            if (PosManageHelper.CheckDetailPackage(CurrentDetail) < 0) return;

            // The dialog opens only after PosManageHelper.CheckDetailPackage has accepted the
            // current line.
            PosDetailPackageView view = new PosDetailPackageView(CurrentDetail);
            bool? DResult = view.ShowDialog();
            if (DResult == false) return;
            PosDetailPackageViewModel _viewModel = (PosDetailPackageViewModel)view.DataContext;

            // ReturnType 1 sets or updates the package price, 2 removes it, and any other value
            // does nothing.
            switch (_viewModel.ReturnType)
            {
                case 1: //设置打包菜品
                    DetailPackage(CurrentDetail, _viewModel.Price);
                    break;
                case 2: //取消打包菜品
                    CancelPackage(CurrentDetail);
                    break;
            }
        }

        /// <summary>
        ///  菜品打包
        /// </summary>
        /// <param name="detailTmpDto"></param>
        /// <param name="packageAmt"></param>
        public void DetailPackage(t_sale_detail_tmpDto detailTmpDto, decimal packageAmt)
        {
            //添加打包价格
            t_sale_cook_tmpDto cookItem = null;
            if (detailTmpDto.cooklist != null && detailTmpDto.cooklist.Count > 0)
            {
                // The package charge is stored as an item in cooklist with code
                // Constants.PackageCookCode, so it goes through the same GetCookDesc text and
                // CalcDetail pass as cooking items.
                cookItem = detailTmpDto.cooklist.FirstOrDefault(x => x.code == Constants.PackageCookCode);
            }
            if (cookItem == null)
            {
                // A line holds at most one package item this way: a later call finds the existing
                // item and only changes its price.
                cookItem = new t_sale_cook_tmpDto
                {
                    code = Constants.PackageCookCode,
                    name = "打包价格",
                    qty = 1,
                    ptype = 1,
                    price = packageAmt,
                    saleid = detailTmpDto.saleid,
                    onlyid = detailTmpDto.onlyid
                };

                // A line that never had cooking items gets a list created here before the package
                // item is added.
                if (detailTmpDto.cooklist == null)
                {
                    detailTmpDto.cooklist = new List<t_sale_cook_tmpDto>();
                }
                detailTmpDto.cooklist.Add(cookItem);
            }
            else
            {
                cookItem.price = packageAmt;
            }
            detailTmpDto.cooktext = rhMqE8RU4X.GetCookDesc(detailTmpDto.cooklist);
            //发起计算
            CalcDetail(detailTmpDto);
            //订单计算
            CalcMasterTotal();

            Log4NetService.NotesToFile(string.Format("菜品【{0}】设置打包价【{1}】", detailTmpDto.productname, packageAmt));
        }
        /// <summary>
        /// 取消打包
        /// </summary>
        /// <param name="detailTmpDto"></param>
        public void CancelPackage(t_sale_detail_tmpDto detailTmpDto)
        {
            // With no items, or no package item, the method returns without recalculating or
            // logging.
            if (detailTmpDto.cooklist == null || detailTmpDto.cooklist.Count <= 0) return;
            //查找打包价格 
            t_sale_cook_tmpDto cookItem = detailTmpDto.cooklist.FirstOrDefault(x => x.code == Constants.PackageCookCode);
            if (cookItem == null)
            {
                return;
            }

            // Only the package item is removed, and the other cooking items and their text stay.
            detailTmpDto.cooklist.Remove(cookItem);
            detailTmpDto.cooktext = rhMqE8RU4X.GetCookDesc(detailTmpDto.cooklist);

            //发起计算
            CalcDetail(detailTmpDto);
            //订单计算
            CalcMasterTotal();
            Log4NetService.NotesToFile("菜品【" + detailTmpDto.productname + "】取消打包。");
        }

        #endregion
        #endregion
        #region 删除明细操作
        /// <summary>
        /// 菜品删除
        /// </summary>
        /// <param name="a">菜品明细对象</param>
        private void DetailDelete(t_sale_detail_tmpDto a)
        {
            // The parent's onlyid is captured first, because child lines carry it in combid and
            // are found by it after the parent leaves the list.
            string _guid = a.onlyid;
            Log4NetService.NotesToFile(string.Format("删除菜品：{0}，数量：{1:0#.###}，单价：{2:0#.00}，总价:{3:0#.00}元",
                a.productname, a.qty, a.rrprice, a.rramt));

            DetailList.Remove(a);
            //自动删除子菜品
            if (a.combflag == 1)
            {
                // The loop runs backwards, so removing an element does not shift the indexes it
                // has still to visit.
                for (int i = DetailList.Count - 1; i >= 0; i--)
                {
                    // Lines without a combid are not combo children and are skipped before the
                    // Equals call.
                    if (string.IsNullOrWhiteSpace(DetailList[i].combid)) continue;
                    if (DetailList[i].combid.Equals(_guid))
                    {
                        Log4NetService.NotesToFile(string.Format("删除子菜品：{0}，数量：{1:0#.###}，单价：{2:0#.00}，总价:{3:0#.00}元",
                            DetailList[i].productname, DetailList[i].qty, DetailList[i].rrprice, DetailList[i].rramt));
                        DetailList.Remove(DetailList[i]);

                    }
                }
            }
        }
        #endregion
        #region 折扣明细操作
        /// <summary>
        /// 设置折扣
        /// </summary>
        private void ActionDetailDiscount()
        {
            //判断权限
            if (!UserAuthManageHelper.CheckMenuAuth(FastFoodFlag == 1 ?
                AuthDataCode.MenuFastFoodZhekou : AuthDataCode.MenuPosZhekou, OwnerWindow)) return;
            //判断是否存在 当前选定的菜品
            if (CurrentDetail == null) return;
            // The discount state check comes before the helper's own discount check, as in gifting
            // and repricing.
            if (CheckDiscountState(CurrentDetail) < 0) return;
            //折扣检查
            if (PosManageHelper.CheckDetailDiscount(CurrentDetail) < 0) return;

            PosDiscountView view = new PosDiscountView(CurrentDetail);
            bool? DResult = view.ShowDialog(OwnerWindow);
            if (DResult == false) return;
            PosDiscountViewModel _viewModel = (PosDiscountViewModel)view.DataContext;

            //判断折扣是否有变化
            if (CurrentDetail.discount == _viewModel.Discount) return;
            // Only a changed discount reaches this point, because an unchanged one returns above
            // with no calculation or log. rhMqE8RU4X.DetailDiscount applies it with the reason.
            rhMqE8RU4X.DetailDiscount(CurrentDetail, _viewModel.Discount, _viewModel.Reason);
            //订单计算
            CalcMasterTotal();
            // The logged amount is rramt after the discount has been applied.
            Log4NetService.NotesToFile(string.Format("菜品：{0}，设置折扣：{1:0#.000} ，折扣金额：{2:0#.00}元",
                CurrentDetail.productname, _viewModel.Discount, CurrentDetail.rramt));
            kt2vhARL4n.Add(qehqq71UYr.NewLog(EnumOrderLogType.Discount, CurrentTable.tmp, CurrentDetail));
            UpDisplayDetail(CurrentDetail, 7);
        }
        #endregion
        #region  改价明细操作
        /// <summary>
        /// 菜品改价
        /// </summary>
        private void ActionDetailChangePrice()
        {
            //判断权限
            if (!UserAuthManageHelper.CheckMenuAuth(FastFoodFlag == 1 ?
                AuthDataCode.MenuFastFoodGaijia : AuthDataCode.MenuPosGaijia, OwnerWindow)) return;
            //判断是否存在 当前选定的菜品
            if (CurrentDetail == null) return;
            //判折扣检查
            if (CheckDiscountState(CurrentDetail) < 0) return;
            //菜品改价检查
            if (PosManageHelper.CheckDetailChangePrice(CurrentDetail) < 0) return;

            // The old rrprice is captured before the dialog because the lines below overwrite it,
            // and the log needs both values.
            decimal oldRRPrice = CurrentDetail.rrprice;

            PosEditPriceView view = new PosEditPriceView(CurrentDetail);
            bool? DResult = view.ShowDialog(OwnerWindow);
            if (DResult == false) return;
            PosEditPriceViewModel _viewModel = (PosEditPriceViewModel)view.DataContext;

            // Both sellprice and rrprice take the entered price, the same pair that current-price
            // entry and spec selection set.
            CurrentDetail.rrprice = _viewModel.Price;
            CurrentDetail.sellprice = _viewModel.Price;
            CalcDetail(CurrentDetail);
            Log4NetService.NotesToFile("菜品：" + CurrentDetail.productname +
                "，原价为0" + oldRRPrice.ToString() + "，改价为：" + _viewModel.Price.ToString());
            kt2vhARL4n.Add(qehqq71UYr.NewLog(EnumOrderLogType.EditPrice, CurrentTable.tmp, CurrentDetail));
            // Display type 7 is the same one used after gifting and discounting.
            UpDisplayDetail(CurrentDetail, 7);
        }
        #endregion
    }
}
