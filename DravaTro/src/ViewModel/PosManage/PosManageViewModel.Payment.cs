/*
 * Handles the order-screen actions for the current table: urging ordered dishes, editing table
 * details, adding ad-hoc dishes, rebuilding a set meal's contents, and settling the bill. Every
 * checkout entry point first checks FastFoodFlag and the shared isPaying flag. It then calls
 * PayHandle with a numeric trigger type and, where needed, a payway. PayHandle runs the sign,
 * permission, required-item, negative-stock and fast-food number checks, recalculates amounts on
 * cloned data, assigns a bill number and passes control to ExecuteSettlementHandle.
 * ExecuteSettlementHandle picks the payment flow by type and sends print work on success; a zero
 * result makes PayHandle reset the screen in the background.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using log4net;
using Models.ClientModels;
using Models.DtoModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DravaTro.ViewModelHelper;
using DravaTro.View.PayManage;
using DravaTro.ViewModel.PayManage;
using DravaTro.View.TableManage;
using DravaTro.View.PosManage;


namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// Marks qualifying saved rows as urged. The batch is submitted at once only when the
        /// ordered-table auto-commit parameter is "1"; otherwise the changed flags stay on the rows
        /// in DetailList.
        /// </summary>
        private void TableUrge()
        {
            // Unsaved rows (id 0) must be ordered first, as for TableCall, so the user is warned and no
            // row changes.
            if (CheckHavingCook())
            {
                CMessageBox.Show(ConstantMessages.OrderDetailWarning);
                return;
            }

            // Any answer other than Yes cancels before any row is touched.
            if (CMessageBox.Show("是否要进行催叫下单", "催叫下单", CMessageBoxButton.YesNo) != CMessageBoxResult.Yes)
            {
                return;
            }

            Log4NetService.NotesToFile("A催叫下单执行.");
            foreach (t_sale_detail_tmpDto item in DetailList)
            {
                // A row is changed only if its id is nonzero, saleDetailTmpBusiness.IsCombDetail returns
                // false for it, its qty is not negative and its hangflag is not 1. Every other row
                // keeps its flags.
                if (item.id != 0
                    && !saleDetailTmpBusiness.IsCombDetail(item)
                    && item.qty >= 0
                    && item.hangflag != 1
                    )
                {
                    // urgeflag becomes 1, hasurgeflag 99 and updateSeqFlag 1, and callflag and
                    // hangflag are cleared. A row that qualified twice just gets the same values
                    // again.
                    item.urgeflag = 1;
                    item.hasurgeflag = 99;
                    item.callflag = 0;
                    item.hangflag = 0;
                    item.updateSeqFlag = 1;
                }
            }

            // The success message appears only when SaveTableOrder returns a positive count; a
            // zero or negative count shows nothing.
            if (CommBusiness.orderDishesParam.tableOrderedAutoCommit == "1")
            {
                
                if (SaveTableOrder(true) > 0)
                    CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "催叫下单");
            }
        }



        /// <summary>
        /// Opens the table dialog in edit mode. Only the guest count, the remark and the server id
        /// and name are copied back into CurrentTable.tmp; other fields in the dialog are not
        /// applied here.
        /// </summary>
        private void ActionTableEdit()
        {

            TableOpenView tableOpenView = new TableOpenView(this.CurrentTable, ViewModel.TableManage.EnumTableOpenOperType.EditTable);

            // ShowDialog returns a nullable bool. Only an explicit false returns early, so a null
            // result still goes on to read the view model.
            if (tableOpenView.ShowDialog(this.OwnerWindow) == false)
            {
                return;
            }

            ViewModel.TableManage.TableOpenViewModel vm = ((ViewModel.TableManage.TableOpenViewModel)tableOpenView.DataContext);

            // If the dialog's view model has no CurrentTable, the table is left unchanged.
            if (vm.CurrentTable != null)
            {
                this.CurrentTable.tmp.personnum = vm.CurrentTable.tmp.personnum;
                this.CurrentTable.tmp.remark = vm.CurrentTable.tmp.remark;

                // serverid and servername are copied together so the id and the displayed name
                // stay matched.
                this.CurrentTable.tmp.serverid = vm.CurrentTable.tmp.serverid;
                this.CurrentTable.tmp.servername = vm.CurrentTable.tmp.servername;

            }
        }




        

        /// <summary>
        /// 添加临时菜式
        /// </summary>
        private void ActionAddTempProduct()
        {
            // An exception is logged with an "F" prefix and is never shown to the user. The
            // finally block returns focus to the input box even when the dialog is cancelled.
            try
            {
                // The dialog is created with SelectProductType as it stands at the moment of the
                // click.
                PosAddTempProductView posAddTempProductView = new PosAddTempProductView(this.SelectProductType);

                PosAddTempProductViewModel vm;

                if (posAddTempProductView.ShowDialog(this.OwnerWindow) == false)
                {
                    return;
                }

                vm = ((PosAddTempProductViewModel)posAddTempProductView.DataContext);

                Log4NetService.NotesToFile(String.Format("B B 新增临时菜 {0}", vm.ProductInfo));

                // A tpdishflag of 1 is the flag that ActionDetailSelectComb checks to refuse edits
                // on this kind of row.
                vm.ProductInfo.tpdishflag = 1;

                // The ad-hoc product enters the order through the same ProductCommand path as a
                // normal pick, with the quantity entered in the dialog.
                this.ProductCommand(vm.ProductInfo, vm.Qty, false);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("F" + e.ToString());
            }
            finally
            {
                TxtInputFocus();
            }
        }


        /// <summary>
        /// 修改套菜
        /// </summary>
        private void ActionDetailSelectComb()
        {
            // The guards run in order, and each returns without changing anything: no selection, a
            // blank combid, a saved row (id above 0, which is only logged), an ad-hoc dish, or a
            // blocking row anywhere in the list.
            try
            {
                if (this.CurrentDetail == null)
                    return;

                if (String.IsNullOrWhiteSpace(this.CurrentDetail.combid))
                {
                    CMessageBox.Show("该菜不是套菜", 3);
                    return;
                }

                if (CurrentDetail.id > 0)
                {
                    Log4NetService.NotesToFile(CurrentDetail.productname + "已落地,不可修改");
                    return;
                }

                if (CurrentDetail.tpdishflag == 1)
                {
                    ////表示临时菜
                    CMessageBox.Show("临时菜不可修改", 3);
                    return;
                }

                // The check covers the whole DetailList and not only this set meal. A single row
                // with hangflag 1 or pcflag 3 anywhere blocks every set-meal edit.
                if (this.DetailList.Any(s => s.hangflag == 1 || s.pcflag == 3))
                {
                    CMessageBox.Show("您有划单产品或者打包产品未处理");
                    return;
                }


                t_sale_detail_tmpDto MainDetail = null;
                // When the selected row has combflag 1, a DeepClone of that row is used as the
                // main row. Otherwise the main row is looked up from the list.
                if (CurrentDetail.combflag == 1)
                {
                    //如果当前选中行就是主套菜行
                    MainDetail = CurrentDetail.DeepClone();
                }
                else
                {
                    // The main row is the one whose tagdetailid equals the selected row's id and
                    // whose tagtype is 9. FirstOrDefault gives null when there is no such row, and
                    // the next check handles that case.
                    MainDetail = this.DetailList.FirstOrDefault(s => s.tagdetailid == CurrentDetail.id && s.tagtype == 9);
                }

                if (MainDetail == null)
                {
                    CMessageBox.Show("套菜错误,请点击其它套菜");
                    return;
                }

                Log4NetService.NotesToFile("当前操作主套菜:" + MainDetail.productname);
                // Unsaved rows (id below 0) with combflag 3 whose pid equals the main row's
                // productid are passed to the dialog as this set meal's current accessories.
                List<t_sale_detail_tmpDto> combAccessories = DetailList.FindAll(s => s.id < 0 && s.combflag == 3 && s.pid == MainDetail.productid);
                List<t_bi_comb_setDto> oldCombDetailList = new List<t_bi_comb_setDto>();

                PosCombSelectView view = new PosCombSelectView(MainDetail, combAccessories);
                PosCombSelectViewModel vm;

                if (view.ShowDialog(this.OwnerWindow) == false)
                {
                    return;
                }

                vm = ((PosCombSelectViewModel)view.DataContext);
                // The selection returned by the dialog becomes the content list handed to
                // AddCombDetail below.
                oldCombDetailList.AddRange(vm.ReturnCombDetailList);
                //修改套菜

                //刷新套菜
                this.DetailDelete(this.DetailList.FirstOrDefault(s => s.onlyid == MainDetail.onlyid) ?? MainDetail);
                // The order of steps matters. The main row is deleted and re-added, then its
                // contents are added, and only after that are totals recalculated, so the totals
                // include the new contents. The selection then moves to the newest row.
                this.DetailListAdd(MainDetail);
                //当前套菜重新获取套餐配置

                this.AddCombDetail(MainDetail, oldCombDetailList);

                //新的总计算
                CalcMasterTotal();

                //当前选中菜品切换为最后菜品
                this.ActionDetailSwitchToNewChecked();

            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("F" + e.ToString());
            }
            finally
            {
                TxtInputFocus();
            }
        }




        /// <summary>
        /// Gives a fixed notice only; it changes no order state.
        /// </summary>
        private void ActionFunctionUnavailable()
        {
            CMessageBox.Show("该功能不可用", 3);
        }


        /// <summary>
        /// 付款方式付款
        /// </summary>
        /// <param name="parameter"></param>
        private void ActionPaywayPay(object parameter)
        {
            // Does nothing unless FastFoodFlag is nonzero, the order has rows and no payment is
            // already running. While PayHandle runs, isPaying makes a repeated click return at
            // once.
            try
            {
                if (FastFoodFlag == 0)
                {
                    return;
                }

                if (this.DetailList.Count() <= 0)
                {
                    return;
                }

                if (isPaying == true)
                {
                    return;
                }

                // The command parameter must be a t_bi_paywayDto; a cast failure is caught by the
                // outer catch and logged. Its payamt is the exact amount that type 5 settles, with
                // no further dialog.
                t_bi_paywayDto pw = (t_bi_paywayDto)parameter;

                Log4NetService.NotesToFile(string.Format("PA 付款方式付款 付款金额:{0}", pw.payamt));

                isPaying = true;
                try
                {
                    // The inner catch logs any PayHandle exception, so the line after it still
                    // resets isPaying to false.
                    this.PayHandle(5, "", pw);

                    //打开钱箱
                    if (pw.payid == Constants.PAY_CASH)
                    {
                        // Runs whenever the chosen payway id is PAY_CASH, after PayHandle returns,
                        // whether or not PayHandle went on to settle.
                        cashBoxBusiness.PushCashBoxHandle();
                    }
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("付款方式付款异常:" + e.ToString());
                }

                isPaying = false;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(ex.ToString());
            }
            finally
            {
                TxtInputFocus();
            }


        }

        /// <summary>
        /// Member-card checkout. Before any member lookup it needs a nonzero FastFoodFlag, order
        /// rows, online mode, GetMachVipMoney equal to "1" and the VIP_CALCBACK menu permission.
        /// </summary>
        public void ActionMemberPay()
        {
            try
            {
                if (FastFoodFlag == 0)
                {
                    return;
                }

                if (this.DetailList.Count() <= 0)
                {
                    return;
                }

                if (CommBusiness.systemParam.IsOnline == false)
                {
                    CMessageBox.Show(Constants.OfflineExecutionWaning);
                    return;
                }


                //判断解机是否开启
                if (ParameterManager.GetMachVipMoney() != "1")
                {
                    CMessageBox.Show(ConstantMessages.MachVipMoneyCloseWarning);
                    return;
                }

                // 权限检查
                if (UserAuthManageHelper.CheckMenuAuth("VIP_CALCBACK", this.OwnerWindow) == false)
                {
                    return;
                }




                // With no member attached, the member selection flow runs first.
                if (Member == null)
                {
                    MemberRead();
                }

                // Member is replaced with the result of apiMemberBusiness.GetMemberInfo for its vipid; a
                // null result stops the payment here.
                this.Member = this.apiMemberBusiness.GetMemberInfo(this.Member.vipid);

                if (this.Member == null)
                {
                    return;
                }

                // Type 4 needs this PAY_VIP payway as pw, so without one the payment stops with a
                // message.
                t_bi_paywayDto pw = payBusiness.QueryPayway(Constants.PAY_VIP);

                if (pw == null)
                {
                    CMessageBox.Show("未配置会员支付方式");
                    return;
                }


                // Unlike the other entry points, the isPaying check here comes after the member
                // lookup and the payway query.
                if (isPaying == true)
                {
                    return;
                }

                isPaying = true;
                try
                {
                    // Type 4 is the member-card branch in ExecuteSettlementHandle.
                    this.PayHandle(4, "", pw);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("会员支付异常:" + e.ToString());
                }

                isPaying = false;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("会员支付异常" + ex.ToString());
            }
            finally
            {
                TxtInputFocus();
            }
        }





        /// <summary>
        /// 在线支付 
        /// </summary>
        public void ActionOnlinePay()
        {
            // Type 3 passes no payway, because that branch takes the payway from the online
            // dialog's ReturnPayway.
            try
            {
                if (FastFoodFlag == 0)
                {
                    return;
                }

                if (isPaying == true)
                {
                    return;
                }

                isPaying = true;


                try
                {
                    this.PayHandle(3, "", null);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("在线支付:" + e.ToString());
                }

                // Runs after the inner catch, so a PayHandle exception still clears isPaying.
                isPaying = false;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(ex.ToString());
            }
            finally
            {
                TxtInputFocus();
            }
        }

        /// <summary>
        /// 确认
        /// </summary>
        public void ActionPay()
        {
            // Type 1 opens the full PayManageView. There is no row-count check here, because
            // PayHandle itself returns when DetailList is empty.
            try
            {
                if (FastFoodFlag == 0)
                {
                    return;
                }

                if (isPaying == true)
                {
                    return;
                }

                isPaying = true;

                try
                {
                    this.PayHandle(1, "", null);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("确认付款方式付款异常:" + e.ToString());
                }

                isPaying = false;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile(ex.ToString());
            }
            finally
            {
                TxtInputFocus();
            }

        }



        /// <summary>
        /// 结账处理
        /// </summary>
        /// <param name="payType">触发类型</param>
        /// <param name="payCode"></param>
        /// <param name="pw">付款方式</param>
        private void PayHandle(int payType, string payCode = "", t_bi_paywayDto pw = null)
        {
            // When the sign check has not passed, the refusal is only logged and the user sees no
            // message.
            if (!CommBusiness.WhechatPayCheckSignSuccess)
            {
                Log4NetService.NotesToFile("签名未验证通过禁止结账");
                return;
            }

            //没有菜单记录
            if (DetailList.Count() <= 0)
                return;

            // 权限检查
            if (UserAuthManageHelper.CheckMenuAuth("POS_SETTLEMENT", this.OwnerWindow) == false)
                return;


            // A failed required-item check prompts only when ischeckmust is set and the table
            // status is not Free. Even then, answering Yes continues the checkout.
            BusunessResult mustResult = MustHelper.PayCheckMust(this.FastFoodFlag, this.CurrentTable, this.DetailList, 1);
            if (mustResult.Success == false && this.ischeckmust
                && CurrentTable.tmp.tablestatus != EnumTableStatus.Free)
            {
                if (CMessageBox.Show(Environment.NewLine + mustResult.Message, "确定继续结帐吗?", CMessageBoxButton.YesNo) !=
                    CMessageBoxResult.Yes)
                {
                    return;
                }
            }

            //负库存检测
            int ckResult = PosManageHelper.CheckNegativeStock(this.DetailList, this.uniontables, this.OwnerWindow);
            // Any negative CheckNegativeStock result stops checkout. A result of -2 also
            // recalculates totals and reselects the newest row before returning; other negative
            // values return straight away.
            if (ckResult < 0)
            {
                if (ckResult == -2)
                {
                    this.CalcMasterTotal();
                    this.ActionDetailSwitchToNewChecked();
                }
                return;
            }

            // For FastFoodFlag 1, when tablenobyinput is 1 the typed FastFoodTableNo is stored as
            // takecode. A negative result from CheckFastFoodTableNo then stops checkout.
            if (FastFoodFlag == 1)
            {
                if (CurrentTable.tmp.tablenobyinput == 1)
                {
                    CurrentTable.tmp.takecode = FastFoodTableNo;
                }


                //检查快餐桌牌是否有重复单子
                if (PosManageHelper.CheckFastFoodTableNo(this.CurrentTable.tmp, this.OwnerWindow) < 0)
                {
                    return;
                }
            }

            // The later steps work on DeepClone copies of CurrentTable and DetailList rather than
            // on the bound objects themselves.
            tableMasterTmpDto table = this.CurrentTable.DeepClone();

            List<t_sale_detail_tmpDto> details = this.DetailList.ToList().DeepClone();



            //优惠菜计算
            PromotionsHelper.GetPresent(details, table, this.Member);

            // Stays null unless the warn check is on and returns data. It is saved only after
            // settlement returns 0.
            List<t_productwarn_detail_tmpDto> productWarnList = null;

            // When warncheck is "1", CheckProductWarn runs on the cloned details. A failed result
            // stops checkout before amounts are recalculated or a bill number is assigned.
            if (CommBusiness.orderDishesParam.warncheck == "1")
            {
                Log4NetService.NotesToFile("开启沽清库存检测");

                //先在内存修改，最后保存到数据库供 云平台统计使用
                BusinessResult productWarnResult = PosManageHelper.CheckProductWarn(details, true);

                if (productWarnResult.Success == false)
                {
                    Log4NetService.NotesToFile("沽清结帐检测未通过");
                    return;
                }

                // Data is cast to the list of warn rows and held until the settlement result is
                // known.
                if (productWarnResult.Data != null)
                {
                    productWarnList = (List<t_productwarn_detail_tmpDto>)productWarnResult.Data;
                }

                Log4NetService.NotesToFile("结结帐沽清菜原料数量统计完毕");
            }


            //重新组装金额
            saleMasterTmpBusiness.MasterCalc(table, details);

            // The bill number is assigned after MasterCalc and before logging and settlement, so
            // the log line and every payment dialog carry the same billno.
            table.tmp.billno = CommBusiness.GetCurrentBillNo();

            table.tmp.Dueinamt = table.tmp.Dueinamt;

            Log4NetService.NotesToFile(table.tmp.billno + string.Format("确认类型{0} |实际支付金额{1}|支付单数{2}|结帐菜品总数{3}", payType.ToString(),
              table.tmp.amt.ToString(), details.Count(), details.Sum(s => s.qty)
                        ));

            int result = 0;

            try
            {
                result = ExecuteSettlementHandle(payType, table, details, payCode, pw);

                if (result == 0)
                {
                    // Warn rows are saved only when settlement returned 0 and the list is not
                    // empty.
                    if (productWarnList != null && productWarnList.Count() > 0)
                    {
                        IProductWarnBusiness productWarnBusiness = new ProductWarnBusiness();
                        //保存沽清结果
                        productWarnBusiness.ReplaceProductWarnListEntrance(productWarnList);
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("手工指定菜式结帐异常:" + e.ToString());
                CMessageBox.Show("保存支付异常：" + e.Message);
            }

            // The menu refresh runs on a thread-pool task through Task.Run, so this method
            // returns without waiting for RefreshProductList.
            if (result == 0)//确认弹窗成功退出所以才重置
            {
                Task.Run(new Action(() =>
                {
                    RefreshProductList();
                }));              
            }
        }



        /// <summary>
        /// 执行结算
        /// </summary>
        private int ExecuteSettlementHandle(int payType, tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> detailList, string payCode = "", t_bi_paywayDto pw = null)
        {
            // PayHandle reads result: 0 lets it save warn rows and reset the screen, while -1
            // leaves the order open. issuccess separately controls the printing at the end.
            int result = 0;
            bool issuccess = false;

            switch (payType)
            {
                // Type 1 shows PayManageView with the cloned master and details plus a further
                // clone of the live DetailList. Cancelling sets result to -1.
                case 1:
                    var posPayManageView = new PayManageView(tableMaster, detailList, this.DetailList.ToList().DeepClone(), EnumPayType.Pay);
                    if (posPayManageView.ShowDialog(this.OwnerWindow) == true)
                    {
                        PayManageViewModel pvm = (PayManageViewModel)posPayManageView.DataContext;

                        // After OK, the pay log from orderLogBusiness.NewPayLog is added to orderLogList
                        // first. Then ActionCommonAfterPay(false), CalcMasterPosAmt and Print run
                        // in that order, all using the dialog's own master, details and payways.
                        this.orderLogList.Add(this.orderLogBusiness.NewPayLog(pvm.Master, pvm.SalePaywaylist, EnumOrderLogType.Pay));

                        //将主单、明细、以及支付方式信息写入桌台信息表
                        ActionCommonAfterPay(false);


                        CalcMasterPosAmt(pvm.Master, pvm.SalePaywaylist);

                        issuccess = true;

                        Print(pvm.Master, pvm.DetailList, pvm.SalePaywaylist);
                    }
                    else
                    {
                        result = -1;
                    }
                    break;
                // Type 2 opens PayOnlineView with the given payCode. An amount due of zero or less
                // skips the dialog entirely; that and a cancelled dialog set result to -1.
                case 2:
                    //结账
                    if (tableMaster.tmp.ShowDueinamt > 0)
                    {
                        decimal amt = tableMaster.tmp.ShowDueinamt;
                        var payOnlineView = new PayOnlineView(amt, tableMaster.tmp.billno, detailList.ToObservableCollection(), payCode);
                        PayOnlineViewModel view = (PayOnlineViewModel)payOnlineView.DataContext;
                        // Payment counts as successful when the dialog returns true, or when it
                        // has set ReturnPayway even though it closed some other way.
                        // AfterPay then receives that payway and the full amount due.
                        if ((payOnlineView.ShowDialog(this.OwnerWindow) == true || view.ReturnPayway != null))
                        {
                            issuccess = true;
                            t_bi_paywayDto info = view.ReturnPayway;

                            AfterPay(tableMaster, info, amt);
                        }
                        else
                        {
                            result = -1;
                        }
                    }
                    else
                    {
                        result = -1;
                    }
                    break;
                // Same flow as type 2, except that the pay code is always empty.
                case 3:
                    //只在线支付
                    if (tableMaster.tmp.ShowDueinamt > 0)
                    {
                        decimal amt = tableMaster.tmp.ShowDueinamt;
                        var payOnlineView = new PayOnlineView(amt, tableMaster.tmp.billno, detailList.ToObservableCollection(), "");

                        PayOnlineViewModel view = (PayOnlineViewModel)payOnlineView.DataContext;

                        if (payOnlineView.ShowDialog(this.OwnerWindow) == true || view.ReturnPayway != null)
                        {
                            issuccess = true;
                            t_bi_paywayDto info = view.ReturnPayway;
                            AfterPay(tableMaster, info, amt);

                        }
                        else
                        {
                            result = -1;
                        }
                    }
                    else
                    {
                        result = -1;
                    }
                    break;
                // For the member card, the sale limit is checked against the full amount due.
                // Favourable payments are applied next, then the capital share is checked, and the
                // card is charged for whatever is left.
                case 4:


                    //会员支付
                    //当前支付的计算出折扣的金额而不是原来的金额
                    decimal payAmt = tableMaster.tmp.ShowDueinamt;

                    if (MemberManageHelper.CheckMemberSaleLimit(tableMaster.tmp, this.Member, null, payAmt) < 0)
                    {
                        return -1;
                    }


                    //优惠多重支付
                    ObservableCollection<t_sale_paywayDto> paywaylist = new ObservableCollection<t_sale_paywayDto>();

                    // When favcount is above 0, MemberFavourablePayFinal builds favourable payway
                    // rows from a clone of the master, and a null result stops the payment. Their
                    // total is taken off the card charge; for example, 100 due with a 30
                    // favourable row leaves a payAmt of 70.
                    if (this.Member.favcount > 0)
                    {
                        paywaylist = PayManageHelper.MemberFavourablePayFinal(tableMaster.tmp.DeepClone(), this.Member, this.DetailList, this.OwnerWindow);

                        if (paywaylist == null)
                        {
                            return -1;
                        }

                        if (paywaylist.Count() > 0)
                        {
                            payAmt = payAmt - paywaylist.Sum(s => s.payamt);
                        }
                    }

                    //电子账户余额检测
                    if (this.Member.usegivemoneyflag != 1 && this.Member.capitalrate > 0 && this.Member.capitalrate < 100)
                    {
                        // The check applies only when usegivemoneyflag is not 1 and capitalrate is
                        // strictly between 0 and 100. For example, a payAmt of 70 at a rate of 40
                        // gives 28.00, which must not exceed capitalmoney.
                        decimal limitamt = Math.Round(payAmt * this.Member.capitalrate / 100, 2);

                        if (limitamt > this.Member.capitalmoney)
                        {
                            CMessageBox.Show(string.Format("会员卡电子余额(不可用于充值)支付金额最大{0}，电子余额(不可用于充值)不足{1}!", limitamt, this.Member.capitalmoney), 3);
                            // The favourable rows applied above are returned, as after a failed
                            // card charge below.
                            foreach (t_sale_paywayDto payway in paywaylist.Where(c => c.payid == Constants.PAY_FAVOURABLE))
                            {
                                apiCouponBusiness.UnVerify(payway.vipid, tableMaster.tmp.billno);
                            }
                            return -1;
                        }
                    }

                    // The card is charged only for a positive remainder. If the favourable rows
                    // cover the whole amount, settlement completes with them alone.
                    if (payAmt > decimal.Zero)
                    {
                        // A MemberPayFinal result of zero or less is a failure. Each applied
                        // PAY_FAVOURABLE row is passed to apiCouponBusiness.UnVerify with its vipid and
                        // the bill number, and every row is logged, before -1 is returned.
                        if (PayManageHelper.MemberPayFinal(this.Member, payAmt, this.OwnerWindow, tableMaster.tmp.billno, pw, true) <= 0)
                        {
                            //总帐户余额支付失败 - 尝试校验优惠券状态然后重置回来
                            foreach (t_sale_paywayDto payway in paywaylist)
                            {
                                if (payway.payid == Constants.PAY_FAVOURABLE)
                                {
                                    //优惠券回退
                                    apiCouponBusiness.UnVerify(payway.vipid, tableMaster.tmp.billno);
                                }

                                Log4NetService.NotesToFile(tableMaster.tmp.billno + "尝试校验优惠券状态然后重置回来" + payway.payname + "<=>" + payway.payamt.ToString());
                            }
                            return -1;
                        }
                    }
                    issuccess = true;

                    AfterPay(tableMaster, pw, payAmt, paywaylist);
                    break;
                // Type 5 settles for exactly pw.payamt, with no dialog and no member check.
                case 5:
                    issuccess = true;
                    //付款方式支付
                    AfterPay(tableMaster, pw, pw.payamt);

                    break;
                // Type 6 charges the full amount due to the card with the last MemberPayFinal
                // argument set to false instead of true. It completes only on a positive result,
                // and it applies neither favourable rows nor the capital check.
                case 6:
                    decimal vddAmt = tableMaster.tmp.ShowDueinamt;

                    //会员支付检测
                    if (MemberManageHelper.CheckMemberSaleLimit(tableMaster.tmp, this.Member, null, vddAmt) < 0)
                    {
                        return -1;
                    }

                    if (PayManageHelper.MemberPayFinal(this.Member, vddAmt, this.OwnerWindow, tableMaster.tmp.billno, pw, false) > 0)
                    {
                        issuccess = true;
                        AfterPay(tableMaster, pw, vddAmt);
                    }
                    else
                    {
                        result = -1;
                    }
                    break;
            }

            //执行结账成功
            if (issuccess)
            {
                // After success, a miniverflag of 2 sends a cloud print task when online and then
                // calls KuiCanPrintTmp. Any other value sends the cloud print task, sets
                // lastbilltype and calls SavePrintLog. Both paths use the master and details
                // passed in.
                if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
                {
                    if (CommBusiness.systemParam.IsOnline && tableMaster != null)
                    {
                        apiPrintBusiness.SendCloudPrintTask(tableMaster.tmp, detailList, false);
                    }
                    hostTableMasterTmpBusiness.KuiCanPrintTmp(tableMaster, detailList, true);
                }
                else
                {
                    //是否支持云打印
                    if (CommBusiness.systemParam.IsOnline && tableMaster != null)
                    {
                        apiPrintBusiness.SendCloudPrintTask(tableMaster.tmp, detailList, false);
                    }
                    // lastbilltype is set to 1 on the master just before SavePrintLog receives it.
                    tableMaster.tmp.lastbilltype = 1;
                    printService.SavePrintLog(tableMaster, detailList, true);
                }


            }
            // result is nonzero when a dialog is cancelled, the amount due is zero or the type 6
            // card charge fails, since the other failures return -1 directly.
            return result;
        }

    }
}
