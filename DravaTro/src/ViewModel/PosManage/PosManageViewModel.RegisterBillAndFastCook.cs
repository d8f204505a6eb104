/*
 * Holds the ordering-screen commands for the current table, each run by a button or dialog on the
 * point-of-sale screen. Printing and parking work on the in-memory DetailList and
 * CurrentTable.tmp. Taking parked orders merges them into the current sale in the database, then
 * reloads the merged lines back into DetailList. Custom set-meal templates regroup the selected
 * time-promotion items under one new parent line. The quick-cook panel reads all cooking options
 * once, pages them with previous and next tiles, and pushes the selected ones onto CurrentDetail.
 * The AI ordering panel state is plain bindable properties, except AIOperType, which also triggers
 * AIPosViewInit.
 */
namespace DravaTro.ViewModel.PosManage
{
    using ComBusinessLayer.BaseBusiness;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using Models;
    using Models.DBModels;
    using Models.DtoModels;
    using Models.DtoModels.Setting;
    using Newtonsoft.Json;
    using SeviceLayer;
    using StyleCommon;
    using StyleCommon.CommControls.CMessageBox;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Windows;
    using System.Windows.Threading;
    using DravaTro.ViewModelHelper;
    using DravaTro.View.PosManage;
    using System.Windows.Controls;

    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// 打印客户账单
        /// </summary>
        private void ActionPrintCustomBillCommand()
        {
            //点菜明细
            if (this.DetailList == null)
            {
                // A null detail list is treated like an empty one: the user is warned and nothing
                // is printed.
                CMessageBox.Show(ConstantMessages.NotExistSaleMsg, 3, "");
                return;
            }
            if (this.DetailList.Count == 0)
            {
                CMessageBox.Show(ConstantMessages.NotExistSaleMsg, 3, "");
                return;
            }

            // The table and the details are deep-cloned, so the background print task works on a
            // snapshot that later edits on the screen cannot change while it prints.
            var table = CurrentTable.DeepClone();
            var detailList = DetailList.DeepClone();
            Task.Run(() => this.PrintCheckoutAccountBill(table, detailList, 1));
        }

        /// <summary>
        /// 挂菜操作
        /// </summary>
        private void ActionRegisterBillCommand()
        {
            // Without the register permission the command stops here, and neither parking nor
            // taking runs.
            if (!UserAuthManageHelper.CheckMenuAuth("F_Hungup", OwnerWindow))
            {
                return;
            }

            // The same button does two jobs: with dishes on the order it parks them, and with an
            // empty order it opens the list of parked orders to take back.
            if (DetailList.Count() > 0)
            {
                RegisterBill();
            }
            else
            {
                TakeBill();
            }

            // Runs after either branch, so the snack button label matches the new dish and
            // parked-order counts.
            RefreshSnackButton();
            this.TxtInputFocus();
        }
        private void RefreshSnackButton(string name = "")
        {
            // With no name given, the label is chosen from state: the formatted text carries the
            // parked-order count only when the order is empty and at least one order is parked.
            if (string.IsNullOrWhiteSpace(name))
            {
                int count = saleMasterBusiness.GetRegisterBillCount();
                if (DetailList.Count() <= 0 && count > 0)
                {
                    name = string.Format(ConstantMessages.NoDishBySnackRegister, count);
                }
                else
                {
                    name = ConstantMessages.NoDishBySnack;
                }
            }

            // Only the snack button whose type is 6 is relabelled, and only when its text actually
            // differs. A null SnackButtonList is skipped.
            var snackButton = SnackButtonList?.FirstOrDefault(v => v.type == 6);
            if (snackButton != null && !snackButton.name.Equals(name))
            {
                snackButton.name = name;
            }
        }

        private void RegisterBill()
        {
            t_sale_master_tmpDto table = CurrentTable.tmp.DeepClone();
            // If the sale master already exists in the database, the order cannot be parked as a
            // new one. The user is told to reopen the table, and the screen is cleared through
            // ActionCommonAfterPay with false.
            if (saleMasterBusiness.QuerySaleMaster(table.saleid) != null)
            {
                Log4NetService.NotesToFile("桌台登记修改");
                CMessageBox.ShowOK(ConstantMessages.NeedReopenTablePosSale, "", 3);
                ActionCommonAfterPay(false);
                return;
            }

            Log4NetService.NotesToFile("桌台登记新收银侧");

            // Parks the table header together with a list copy of the details. On failure nothing
            // else happens and the screen keeps its dishes.
            var result = saleMasterBusiness.RegisterOrder(CurrentTable.tmp, DetailList.ToList());
            if (result.Success)
            {
                var bill = (t_sale_master)result.Data;
                Log4NetService.NotesToFile($"挂菜操作={bill.billno}-{bill.saleid}-{bill.amt}-{DetailList.Count()}道");
                ActionCommonAfterPay(true);
            }
        }

        private void TakeBill()
        {
            var window = new PosTakeBillView();
            // A cancelled dialog returns false, and nothing is merged.
            var result = window.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }

            // Settlement amounts are cleared before merging, so the totals calculated later start
            // from the merged lines.
            SettleAmtInfo = null;
            foreach (var item in window.vm.SelectedSaleMasterList)
            {
                // Each selected parked order is folded into the current saleid. Only the merges
                // that succeed are logged, and the loop goes on after a failure.
                if (saleMasterBusiness.TakeBill(CurrentTable.tmp.saleid, item.saleid))
                {
                    Log4NetService.NotesToFile("取菜覆盖:" + item.saleid + "->" + CurrentTable.tmp.saleid);
                }
            }

            // Details and their cook lines are read back from the database for the current saleid,
            // because the merge above happened there and not in memory.
            var dbDetailList = saleDetailBusiness.GetSaleDetailList(CurrentTable.tmp.saleid);
            var dbDetailCookList = saleDetailBusiness.GetSaleDetailCookList(CurrentTable.tmp.saleid);

            if (dbDetailList == null || dbDetailList.Count <= 0)
            {
                Log4NetService.NotesToFile($"{CurrentTable.tmp.saleid}无取菜内容");
                return;
            }

            // The database rows are mapped to temporary DTOs and re-stamped: id 0, the current
            // bill number, the current user as creator and the current time. Product info is
            // attached to each.
            var tempDetailList = DtoMapper.Convert<List<t_sale_detail>, List<t_sale_detail_tmpDto>>(dbDetailList);
            foreach (var item in tempDetailList)
            {
                item.id = 0;
                item.billno = CurrentTable.tmp.billno;
                item.createid = CommBusiness.systemParam.SysUserModel.userid;
                item.createname = CommBusiness.systemParam.SysUserModel.name;
                item.createtime = CommBusiness.GetNowMilliSecond();
                item.ProductInfo = saleDetailTmpBusiness.GetDetailProductInfo(item);
                // A cook line belongs to a detail when its onlyid equals the detail's onlyid.
                // Lines with a blank onlyid are never attached.
                if (dbDetailCookList.Any(v => !string.IsNullOrWhiteSpace(v.onlyid) && item.onlyid == v.onlyid))
                {
                    var cookList = dbDetailCookList.Where(v => item.onlyid == v.onlyid).ToList();
                    item.cooklist = DtoMapper.Convert<List<t_sale_cook>, List<t_sale_cook_tmpDto>>(cookList);
                }
            }

            // The lines are appended. When reached through the register button, DetailList is
            // empty at this point.
            DetailList.AddRange(tempDetailList);

            //加载会员信息
            if (!string.IsNullOrWhiteSpace(window.vm.SelectedMaster.vipid))
            {
                var vip = apiMemberBusiness.GetMemberInfo(window.vm.SelectedMaster.vipid);
                if (vip != null)
                {
                    SetMemberInfo(vip);
                }
            }
            else
            {
                Member = null;
                CurrentTable.tmp.vipid = "";
                CurrentTable.tmp.vipno = "";
                CurrentTable.tmp.vipname = "";
                CurrentTable.tmp.vipmobile = "";
            }
            
            // Totals, logging and switching to the new lines happen only if something was loaded.
            // The first line then becomes CurrentDetail.
            if (DetailList.Count > 0)
            {
                CalcMasterTotal();
                Log4NetService.NotesToFile("取菜操作" + CurrentTable.tmp.saleid + "," + CurrentTable.tmp.billno + "," + CurrentTable.tmp.amt + "," + DetailList.Count() + "," + window.vm.SelectedMaster.billno);
                ActionDetailSwitchToNewChecked();
                CurrentDetail = DetailList.First();
            }
        }

        public void TxtInputFocus()
        {
            // The input box is refocused only when FastFoodFlag is 1. The focus action may be
            // null.
            if(FastFoodFlag != 1)
                return;
            _actionTxtFocus?.Invoke();
        }

        public void ActionBillRemarkCommand()
        {
            var window = new PosBillRemarkView(CurrentTable.tmp.remark);
            var result = window.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }

            // 输入之后直接作为备注
            CurrentTable.tmp.remark = window.vm.GetRemark();
        }

        /// <summary>
        /// 刷新点单数据
        /// </summary>
        private void RefreshOrderDishesDatas()
        {
            // Button labels are refreshed first, then the quick-cook panel is rebuilt for the
            // current dish.
            this.RefreshButtonContent();
            this.OpenFastCookUc();
        }

        private void ActionAddTempSuit()
        {
            // A template parent line has tpsuitdishflag 1 and combflag other than 1. Only one such
            // parent is allowed per order.
            if (DetailList.Any(v => v.tpsuitdishflag == 1 && v.combflag != 1))
            {
                CMessageBox.Show("不允许重复添加自定义套餐模板", 3, "");
                return;
            }

            // At least one combination line with the time-promotion ptype_sn must exist first,
            // because those lines become the template's children.
            if (!DetailList.Any(v => v.combflag == 1 && v.ptype_sn == YtSnConstant.TimePromotions + ""))
            {
                CMessageBox.Show("请先选择分时可选商品，再添加自定义套餐模板", 3, "");
                return;
            }

            // The children are captured before the dialog opens: lines with both tpsuitdishflag
            // and combflag set to 1.
            var combDetailList = DetailList.FindAll(v => v.tpsuitdishflag == 1 && v.combflag == 1).ToList();
            var window = new PosAddTempSuitView(this.SelectProductType);
            var result = window.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }

            Log4NetService.NotesToFile(string.Format("添加自定义套餐操作={0}", window.vm.ProductInfo));
            // ProductCommand builds the template line from the chosen product and quantity. A null
            // result leaves the captured children untouched.
            var detailDto = ProductCommand(window.vm.ProductInfo, window.vm.Qty, false);

            //暂存组合的明细
            if (detailDto != null)
            {
                detailDto.tpsuitdishflag = 1;
                AddTempCombDetail(detailDto, combDetailList);

                //计算实收明细
                CalcMasterTotal();
            }
        }

        /// <summary>
        /// 暂存组合明细添加
        /// </summary>
        /// <param name="detailDto">商品信息</param>
        /// <param name="combDetailList">组合明细</param>
        public void AddTempCombDetail(t_sale_detail_tmpDto detailDto, List<t_sale_detail_tmpDto> combDetailList)
        {
            // Each child is taken out and re-added under the template. It is linked by the
            // template's onlyid as both combid and combgroupid, and its own prices are zeroed so
            // only the template line carries the price.
            foreach (var item in combDetailList)
            {
                if (DetailList.Contains(item))
                {
                    DetailList.Remove(item);
                }
                item.combflag = 0;
                item.combid = detailDto.onlyid;
                item.combproductid = detailDto.productid;
                item.combgroupid = detailDto.onlyid;    // 暂存套餐
                item.rrprice = 0;
                item.sellprice = 0;

                // combDetailSetQty keeps the per-set quantity. With a template qty above 1, the
                // child qty is scaled: a child of 2 under a template of 3 becomes 6, with
                // combDetailSetQty still 2.
                item.combDetailSetQty = item.qty;

                item.tpsuitdishflag = 1;
                item.tpdishid = detailDto.tpdishid;
                item.tpdishidzd = detailDto.tpdishidzd;
                if (detailDto.qty > 1)
                {
                    item.qty = item.combDetailSetQty * detailDto.qty;
                }

                // The child line is recalculated after its prices are zeroed and before it is
                // re-added to the list.
                this.CalcDetail(item);
                Thread.Sleep(20);
                this.DetailListAdd(item);
            }

            this.ActionDetailSwitchToNewChecked();
        }

        /// <summary>
        /// 会员充值
        /// </summary>
        public void ActionMemberRechargeCommand()
        {
            // The recharge works on a copy of the on-screen member. With no member loaded, a card
            // or number is read through the member dialog instead.
            t_vip_infoDto vip = Member?.DeepClone();
            if (vip == null)
            {
                vip = MemberManageHelper.MemberRead(OwnerWindow);
            }

            if (vip == null)
            {
                return;
            }

            var result = MemberManageHelper.MemberAddMoney(vip, OwnerWindow);
            // A negative result from MemberAddMoney ends the command without refreshing anything.
            if (result < 0)
            {
                return;
            }

            // The member is reloaded from the database only when the recharged member is the one
            // shown, so the displayed balance updates.
            if (Member != null && Member.vipid.Equals(vip.vipid))
            {
                Member = apiMemberBusiness.GetMemberInfo(vip.vipid);
            }
        }

        private void OpenFastCookUc()
        {
            // The quick-cook panel is never built while AI ordering is on, or outside the
            // FastFoodFlag 1 mode.
            if (CommBusiness.aiPosParam.OpenFlag == "1" ||
                FastFoodFlag != 1)
            {
                return;
            }

            // The panel is also skipped unless the FastSelectCook setting is exactly "1".
            if (CommBusiness.orderDishesParam.FastSelectCook != "1")
            {
                return;
            }

            // Rows and columns come from text settings. A value that fails to parse becomes 0, and
            // the page size is their product.
            int.TryParse(CommBusiness.orderDishesParam.FastSelectCookRow, out int row);
            int.TryParse(CommBusiness.orderDishesParam.FastSelectCookColumn, out int column);
            this.cookPageSize = row * column;

            this.FastCookList = productBusiness.QueryALLFastCookList();
            // Cooks already on the current dish are marked selected, with their quantities, before
            // the first page is bound.
            this.ShowSelectCookList();
            this.cookTotalCount = FastCookList.Count();

            //计算总页数
            var firstPageSize = this.cookPageSize - 1;
            var otherPageSize = this.cookPageSize - 2;
            double countAfterFirstPage = this.cookTotalCount - firstPageSize;
            this.cookPageCount = (int)(countAfterFirstPage <= 0 ? 0 : Math.Ceiling((double)countAfterFirstPage / otherPageSize)) + 1;

            ShowFastCookPage(1);
        }
        private void ShowSelectCookList()
        {
            if (CurrentDetail == null)
            {
                return;
            }

            if (CurrentDetail.cooklist == null || CurrentDetail.cooklist.Count <= 0)
            {
                return;
            }

            foreach (var item in CurrentDetail.cooklist)
            {
                // Matching is by cook code only. A code missing from the full list is skipped.
                var cook = FastCookList.FirstOrDefault(v => v.cookcode == item.code);
                if (cook != null)
                {
                    cook.qty = item.qty;
                    cook.IsSelected = true;
                }
            }
        }

        public void ShowFastCookPage(int page)
        {
            if (FastCookList == null)
            {
                return;
            }

            // Page 1 starts at 0 and takes pageSize-1 items. Page p>1 skips pageSize-1 +
            // (p-2)*(pageSize-2). Example with size 8: page 2 skips 7 and page 3 skips 13, each
            // taking 6.
            int pageSize = 0;
            int skipCount = 0;
            if (page == 1)
            {
                pageSize = this.cookPageSize - 1;
                skipCount = 0;
            }
            else
            {
                pageSize = this.cookPageSize - 2;
                if (page > 1)
                {
                    skipCount = this.cookPageSize - 1 + (page - 2 > 0 ? (page - 2) * (this.cookPageSize - 2) : 0);
                }
            }

            // A new collection is bound on every call, so the paging tiles below are never
            // duplicated.
            this.BindFastCookList = this.FastCookList.Skip(skipCount).Take(pageSize).ToObservableCollection();
            this.cookPageNum = page;
            if (page > 1)
            {
                // The previous and next entries are fake cook DTOs whose cookcode holds the paging
                // flag constants. ActionAddFastCook recognises these codes.
                this.BindFastCookList.Add(new t_product_cookDto()
                {
                    cookcode = Constants.UpPageFlag,
                    name = "上页"
                });
            }

            if (page < this.cookPageCount)
            {
                this.BindFastCookList.Add(new t_product_cookDto()
                {
                    cookcode = Constants.DownPageFlag,
                    name = "下页"
                });
            }
        }
        private void ActionDecreaseSelectCook(object para)
        {
            if (CurrentDetail == null)
            {
                CMessageBox.Show(ConstantMessages.SelectProductWarning, 3, "");
                return;
            }

            if (para == null)
            {
                return;
            }

            var cookInfo = para as t_product_cookDto;
            // The quantity never drops below zero, and a cook at zero is deselected.
            if (cookInfo.qty > 0)
            {
                cookInfo.qty--;
            }
            if (cookInfo.qty <= 0)
            {
                cookInfo.IsSelected = false;
            }

            this.RefreshSelectCook();
        }
        private void ActionAddSelectCook(object para)
        {
            if (CurrentDetail == null)
            {
                CMessageBox.Show(ConstantMessages.SelectProductWarning, 3, "");
                return;
            }

            if (para == null)
            {
                return;
            }

            var cookInfo = para as t_product_cookDto;
            // Adding always raises the quantity by one and marks the cook selected.
            cookInfo.qty++;
            if (cookInfo.qty > 0)
            {
                cookInfo.IsSelected = true;
            }

            this.RefreshSelectCook();
        }
        private void ActionAddFastCook(object para)
        {
            if (para == null)
            {
                return;
            }

            var cookInfo = para as t_product_cookDto;
            // Paging tiles are handled before the current-dish check, so paging works even with no
            // dish selected.
            if (cookInfo.cookcode == Constants.UpPageFlag)
            {
                this.ActionPreviousList();
                return;
            }
            else if (cookInfo.cookcode == Constants.DownPageFlag)
            {
                this.ActionNexttList();
                return;
            }

            if (CurrentDetail == null)
            {
                CMessageBox.Show(ConstantMessages.SelectProductWarning, 3, "");
                return;
            }

            this.SelectFastCookInfo = cookInfo;
            // Cooks with editqtyflag 1 are not toggled here, because their amount changes through
            // the add and decrease commands. Any other cook toggles, and deselecting it resets its
            // quantity to 0.
            if (this.SelectFastCookInfo.editqtyflag != 1)
            {
                SelectFastCookInfo.IsSelected = !SelectFastCookInfo.IsSelected;
                if (SelectFastCookInfo.IsSelected == false)
                {
                    SelectFastCookInfo.qty = 0;
                }
            }
            this.RefreshSelectCook();
        }
        private void ActionNexttList()
        {
            // Moves forward only from a valid page below cookPageCount. Page 0 means nothing
            // has been shown yet.
            if (this.cookPageNum > 0 && this.cookPageNum < this.cookPageCount)
            {
                int nextPage = this.cookPageNum + 1;
                ShowFastCookPage(nextPage);
            }
        }
        private void ActionPreviousList()
        {
            // Moves back only when cookPageNum is above 1.
            if (this.cookPageNum > 1)
            {
                int nextPage = this.cookPageNum - 1;
                ShowFastCookPage(nextPage);
            }
        }
        private void RefreshSelectCook()
        {
            if (CurrentDetail == null)
            {
                return;
            }

            // Selection is collected across the whole cook list, not only the visible page.
            var cookList = FastCookList.FindAll(v => v.IsSelected == true);
            if (CurrentDetail.cooklist != null)
            {
                // Editable-quantity cooks already on the dish are added again from the dish's own
                // cook list, with the dish's code, name, price and quantity.
                if (CurrentDetail.cooklist.Any(v => v.editqtyflag == 1))
                {
                    foreach (var item in CurrentDetail.cooklist.FindAll(v => v.editqtyflag == 1).ToList())
                    {
                        cookList.Add(new t_product_cookDto()
                        {
                            cookcode = item.code,
                            IsSelected = true,
                            name = item.name,
                            price = item.price,
                            qty = item.qty,
                            editqtyflag = 1,
                        });
                    }
                }
            }

            // The combined list is handed to RefreshDetailCook for CurrentDetail, with true as the last
            // argument.
            this.RefreshDetailCook(CurrentDetail, cookList, true);
        }
        public int AIOperType
        {
            get
            {
                return this.aiState;
            }
            // AIPosViewInit runs before the change is raised, so its effects on other AI properties
            // happen before bindings see the new type.
            set
            {
                this.aiState = value;
                AIPosViewInit();
                this.RaisePropertyChanged("AIOperType");
            }
        }
        /// <summary>
        /// Like the properties below, this is a plain bound value that raises its own name on every
        /// set, even when the value is unchanged.
        /// </summary>
        public Visibility AIShopListVisility
        {
            get
            {
                return this._aiShopListVisility;
            }
            set
            {
                _aiShopListVisility = value;
                this.RaisePropertyChanged("AIShopListVisility");
            }
        }
        public Visibility AIRedioVisility
        {
            get
            {
                return this._aiRedioVisility;
            }
            set
            {
                _aiRedioVisility = value;
                this.RaisePropertyChanged("AIRedioVisility");
            }
        }
        public Visibility AIDishProductVisility
        {
            get
            {
                return this._aiDishProductVisility;
            }
            set
            {
                _aiDishProductVisility = value;
                this.RaisePropertyChanged("AIDishProductVisility");
            }
        }
        public Visibility AILearnProductVisility
        {
            get
            {
                return this._aiLearnProductVisility;
            }
            set
            {
                _aiLearnProductVisility = value;
                this.RaisePropertyChanged("AILearnProductVisility");
            }
        }
        public Visibility AIStudyModeVisility
        {
            get
            {
                return this._aiStudyModeVisility;
            }
            set
            {
                _aiStudyModeVisility = value;
                this.RaisePropertyChanged("AIStudyModeVisility");
            }
        }
        /// <summary>
        /// Each keyboard popup flag is a separate property, so the general, study and match popups
        /// can be opened and closed independently.
        /// </summary>
        public bool ShowAIKbPopup
        {
            get
            {
                return this._showAIKbPopup;
            }
            set
            {
                _showAIKbPopup = value;
                this.RaisePropertyChanged("ShowAIKbPopup");
            }
        }
        public bool ShowAIStudyKbPopup
        {
            get
            {
                return this._showAIStudyKbPopup;
            }
            set
            {
                _showAIStudyKbPopup = value;
                this.RaisePropertyChanged("ShowAIStudyKbPopup");
            }
        }
        public bool ShowAIMatchKbPopup
        {
            get
            {
                return this._showAIMatchKbPopup;
            }
            set
            {
                _showAIMatchKbPopup = value;
                this.RaisePropertyChanged("ShowAIMatchKbPopup");
            }
        }
        /// <summary>
        /// AIOperTips and AISubOperTips hold the main and secondary prompt text for the AI panel.
        /// </summary>
        public string AIOperTips
        {
            get
            {
                return this._aiOperTips;
            }
            set
            {
                _aiOperTips = value;
                this.RaisePropertyChanged("AIOperTips");
            }
        }
        public string AISubOperTips
        {
            get
            {
                return this._aiSubOperTips;
            }
            set
            {
                _aiSubOperTips = value;
                this.RaisePropertyChanged("AISubOperTips");
            }
        }

        /// <summary>
        /// Shows or hides the AI tips area separately from the tip text itself.
        /// </summary>
        public Visibility AIOperTipsVisibility
        {
            get
            {
                return _aiOperTipsVisibility;
            }
            set
            {
                _aiOperTipsVisibility = value;
                this.RaisePropertyChanged("AIOperTipsVisibility");
            }
        }
    }
}
