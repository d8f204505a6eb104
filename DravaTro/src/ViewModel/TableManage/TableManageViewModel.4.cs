/*
 * Settles the selected table's bill through the payment window. Pay rejects the request if the
 * signature check failed, no open table is selected, the table is locked, payments already exist,
 * the merge host is missing, sold-out items are declined or must-order rules fail. It then builds
 * the item list for a full, pre-settle or merged bill, applies promotions, recalculates the master
 * and locks the table around Pay2. Pay2 shows PayManageView, or completes it in code when
 * printing; on success it clears or pre-settles the table, refreshes the settle summary, prints on
 * a background task and uploads an order log. The remaining members handle pushed table status,
 * deposits, the cash drawer, shortcut and configured buttons, and the customer display message.
 */
using DravaTro.View.BasicManage;
using DravaTro.View.GoodsManage;
using DravaTro.View.MemberVip;
using DravaTro.View.PayManage;
using DravaTro.View.TableManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IHostBusiness;
using GalaSoft.MvvmLight.Messaging;
using Models.ClientModels;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Models.DtoModels.Setting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModel.PayManage;
using ComBusinessLayer.WebApiBusiness;
using Lierda.WPFHelper.Controls.Dialog;
using Lierda.WPFHelper.Controls.Popups;
using System.Reflection;

namespace DravaTro.ViewModel.TableManage
{
    public partial class TableManageViewModel : BaseViewModel
    {
        #region 全局函数

        #region 桌台操作

        /// <summary>
        /// 结账
        /// </summary>
        /// <param name="type">0表示桌台结账,1表示快捷消费结账，，2表示临时结账</param>
        /// <param name="isPrint"></param>
        private void Pay(int type, bool isPrint = false)
        {
            // When the signature flag is false Pay ends with only a log entry; the user sees no
            // message box.
            if (!CommBusiness.WhechatPayCheckSignSuccess)
            {
                Log4NetService.NotesToFile(ConstantMessages.SignatureFailedWarning);
                return;
            }
            #region 前置条件

            // With no table selected there is nothing to settle, so Pay returns without a prompt.
            if (CurrentTable == null)
            {
                return;
            }

            // The rest of Pay reads and changes this clone, currentTable, rather than the bound
            // CurrentTable. The one exception is the status test before the must-order prompt,
            // which reads CurrentTable.
            tableMasterTmpDto currentTable = CurrentTable.DeepClone();

            // A negative result from the lock check aborts; zero or a positive result lets payment
            // continue.
            if (ViewModelHelper.TableOperationHelper.CheckIsLockTable(currentTable, "付款") < 0)
            {
                return;
            }

            //校验是否开台
            if (cKW4t5mF2B.isFreeTable(currentTable))
            {
                return;
            }

            // For type 1, payments already on the sale block settlement. If a sale master exists
            // and its payway list is non-null, the user is told to void those payments first.
            // Choosing OK clears the table through ClearPaidTable, and either choice ends Pay.
            if (type == 1)
            {
                //先判断桌台是否有支付
                var salemaster = Stv4KrbnlE.QuerySaleMaster(currentTable.tmp?.saleid);

                if (salemaster != null)
                {
                    var lst = qf54lTB004.GetSalePaywayList(currentTable.tmp?.saleid);
                    if (lst != null)
                    {
                        var dialogResult = CMessageBox.Show("桌台：" + currentTable.name + "已有付款记录，请撤销" + salemaster.billno + "的所有支付之后操作！", CMessageBoxButton.OKCancel);
                        if (dialogResult == CMessageBoxResult.OK)
                        {
                            Log4NetService.NotesToFile("桌台：" + currentTable.name + "结账界面点击取消支付按钮，撤销支付流水号" + salemaster.billno + "的所有支付");
                            ClearPaidTable(currentTable);
                        }
                        return;
                    }
                }
            }

            // A merged bill (type 3) needs a non-blank unitableid; without one the user is asked
            // to pick the host table first.
            if (type == 3)
            {
                if (string.IsNullOrWhiteSpace(currentTable.tmp.unitableid))
                {
                    CMessageBox.Show("请先选择主桌合并，再进行合并结账！", CMessageBoxButton.OK);
                    return;
                }
            }

            //检查沽清
            if (type != 2)
            {
                //先检查下该台沽清，如果有沽清先返回
                BusinessResult bar = tJF4OFOsNG.GetSaveProductList(currentTable, (type == 1 ? false : true), false);
                // The sold-out check is skipped only for type 2, and GetSaveProductList gets false
                // as its second argument only for type 1. A non-empty detailList in the returned
                // UpSaleMasterTmpParmDto triggers the prompt; Cancel stops payment and OK simply
                // lets the flow continue.
                if (bar.Success && bar.Data != null)
                {
                    UpSaleMasterTmpParmDto upSaleMasterTmpparmdto = bar.Data as UpSaleMasterTmpParmDto;
                    if (upSaleMasterTmpparmdto.detailList != null && upSaleMasterTmpparmdto.detailList.Count > 0)
                    {
                        if (CMessageBox.Show("桌台" + currentTable.name + "有商品沽清无法下单，是否移除沽清商品！", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                        {
                            return;
                        }
                    }

                }
            }
            #endregion

            // PayCheckMust checks the current DetailList against required-item rules. A failure
            // shows its reason and can be overridden with OK. A table whose CurrentTable status is
            // PrepaidNo skips this prompt and continues even when the check fails.
            var payBillCheck = ViewModelHelper.MustHelper.PayCheckMust(0, currentTable, DetailList.ToList(), 1);
            if (!payBillCheck.Success)
            {
                if (CurrentTable.tmp.tablestatus != EnumTableStatus.PrepaidNo && CMessageBox.Show("不允许结账的原因：" + Environment.NewLine + payBillCheck.Message, ConstantMessages.PayNoticeMsg, CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return;
                }
            }

            var detaillst = new List<t_sale_detail_tmpDto>();
            var isNeedUpOrder = false;
            // Chooses the lines to settle. Type 2 (pre-settle) takes only lines with a nonzero
            // OrderChangeNum and passes false as isNeedUpOrder to MasterCalc. Type 3 gathers the
            // lines of all merged tables and returns if that yields null. Every other type takes
            // the whole DetailList. LockUnTable is called with (false, false) for type 2 and
            // (false, true) for the default case.
            switch (type)
            {
                case 2:
                    this.LockUnTable(false, false);
                    detaillst = this.DetailList.Where(a => a.OrderChangeNum != 0).ToList().DeepClone();
                    isNeedUpOrder = false;
                    break;
                case 3:
                    var dmlst = ViewModelHelper.TableOperationHelper.GetUnionSaleDetailList(currentTable);
                    if (dmlst == null)
                    {
                        return;
                    }
                    detaillst.AddRange(dmlst);
                    isNeedUpOrder = true;
                    break;
                default:
                    this.LockUnTable(false, true);
                    detaillst = this.DetailList.ToList().DeepClone();
                    isNeedUpOrder = true;
                    break;
            }

            // An empty list ends silently. Any negative amount on a line that is not a bonus gift
            // aborts with a warning: a -5.00 discount line blocks payment, while a -5.00 line
            // flagged BonusGift passes.
            if (detaillst == null || detaillst.Count() <= 0)
            {
                LockUnTable();
                return;
            }
            else if (detaillst.Any(a => a.Amt < 0 && a.GiftFlag.Trim() != GiftProductType.BonusGift))
            {
                CMessageBox.Show(ConstantMessages.AmtErrorWarning, CMessageBoxButton.OK);
                LockUnTable();
                return;
            }
            //deepcoplyDetaillst保存未优惠前商品明细
            var deepcoplyDetaillst = detaillst.DeepClone();
            // Promotions and gifts are applied only when the table is not already PrepaidNo. The
            // member record is loaded when vipid is set; otherwise GetPresent receives a null
            // member.
            if (currentTable.tmp.tablestatus != EnumTableStatus.PrepaidNo)
            {
                t_vip_infoDto vipinfo = null;
                if (!string.IsNullOrWhiteSpace(currentTable.tmp.vipid))
                {
                    vipinfo = tDj44ZOSGG.QueryVIP(currentTable.tmp.vipid);
                }
                ViewModelHelper.PromotionsHelper.GetPresent(detaillst, currentTable, vipinfo);
            }

            //桌台格子的暂时金额以最新计算为准
            cKW4t5mF2B.MasterCalc(currentTable, detaillst, isNeedUpOrder);

            // A fresh bill number is taken on every attempt, after the recalculation and before
            // the table is locked.
            currentTable.tmp.billno = CommBusiness.GetCurrentBillNo();
            // Before the window opens, the table is locked with state 1, or the merged group
            // through TableLockByUnion for type 3. It is set back with state 0 afterwards. Because
            // Pay2 runs inside the try/catch, an exception there is logged and the release below
            // still runs.
            if (type == 3)
            {
                wsX40L0gq4.TableLockByUnion(currentTable, 1, true);
            }
            else
            {
                wsX40L0gq4.TableLock(currentTable, 1, true);
            }
            // The log entry is written before the window opens, so even a cancelled or failed
            // payment leaves its bill number, amounts and item count on record.
            Log4NetService.NotesToFile(string.Format("桌台{0}，挂账支付：{1}；账单号：{2}；账单金额：{3}；数量：{4}；商品金额：{5}", currentTable.tmp.tablename, type.ToString(), currentTable.tmp.billno, currentTable.tmp.amt.ToString(), detaillst.Count(), detaillst.Sum(b => b.Amt)));

            try
            {
                Pay2(type, currentTable, detaillst, deepcoplyDetaillst, isPrint);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("结账打印时发生异常：" + ex.ToString());
            }
            if (type == 3)
            {
                wsX40L0gq4.TableLockByUnion(currentTable, 0, true);
            }
            else
            {
                wsX40L0gq4.TableLock(currentTable, 0, true);
            }

            // The final LockUnTable call uses default arguments and comes after the table service
            // calls with state 0.
            LockUnTable();

        }


        /// <summary>
        /// 打开结账窗口并处理结账结果
        /// </summary>
        /// <param name="a"></param>
        /// <param name="c"></param>
        /// <param name="d"></param>
        /// <param name="e"></param>
        /// <param name="isPrint"></param>
        private void Pay2(int a, tableMasterTmpDto c, List<t_sale_detail_tmpDto> d, List<t_sale_detail_tmpDto> e, bool isPrint = false)
        {
            // Pay2 receives the settle type from Pay (a), the prepared table copy (c), the
            // promoted items (d) and the copy of the items taken before promotions (e).
            PayManageViewModel payManageViewModel = null;
            // 打印
            if (isPrint == true)
            {
                //a==3判断为合并结账，其余判为挂账支付
                var paytype = a == 3 ? EnumPayType.UnionSettlePay : EnumPayType.SettlePay;

                // Type 3 opens the window as a merged settlement; every other type is treated as a
                // regular settle payment.
                PayManageView wnd = new PayManageView(c, d, e, paytype);

                payManageViewModel = (PayManageViewModel)wnd.DataContext;

                // With isPrint the window is built but never shown. Clearing _OkcloseAction and
                // calling ActionOK completes the payment in code, and the follow-up steps then run
                // without a dialog result to check.
                payManageViewModel._OkcloseAction = null;

                payManageViewModel.ActionOK();

                OperationSucess(c);
                // The results are read back from the view model after ActionOK: Master, DetailList
                // and SalePaywaylist feed the settle summary, the receipt and the order log.
                SetSettleAmtInfo(payManageViewModel.Master, payManageViewModel.SalePaywaylist, payManageViewModel.SettleAmtDtoTips);
                Print(payManageViewModel.Master, payManageViewModel.DetailList, payManageViewModel.SalePaywaylist);

                var logType = a == 3 ? EnumOrderLogType.UnionSettleAccounts : EnumOrderLogType.TableSettleAccounts;

                UpSaleOrderBusiness.UpOrderLog(V8u4feP28u.NewPayLog(payManageViewModel.Master, payManageViewModel.SalePaywaylist, logType));

                return;
            }

            // Types 1 and 3 are final settlement and clear the table; type 2 is pre-settlement and
            // leaves the table open.
            switch (a)
            {
                case 1:
                case 3:
                    //a==3判断为合并结账，其余判为挂账支付
                    var paytype = a == 3 ? EnumPayType.UnionSettlePay : EnumPayType.SettlePay;
                    var view = new PayManageView(c, d, e, paytype);
                    var result = view.ShowDialog(this.OwnerWindow);
                    // ShowDialog returns bool?; a null result counts as cancelled, and a cancelled
                    // window triggers no table change, print or log.
                    if (result ?? false)
                    {
                        var vm = (PayManageViewModel)view.DataContext;
                        this.OperationSucess(c);

                        SetSettleAmtInfo(vm.Master, vm.SalePaywaylist, vm.SettleAmtDtoTips);
                        Print(vm.Master, vm.DetailList, vm.SalePaywaylist);
                        var logType = a == 3 ? EnumOrderLogType.UnionSettleAccounts : EnumOrderLogType.TableSettleAccounts;
                        UpSaleOrderBusiness.UpOrderLog(V8u4feP28u.NewPayLog(vm.Master, vm.SalePaywaylist, logType));
                    }
                    break;
                case 2:
                    var tmpview = new PayManageView(c, d, e, EnumPayType.TempPay);
                    var tmpresult = tmpview.ShowDialog(this.OwnerWindow);
                    if (tmpresult ?? false)
                    {
                        var vm = (PayManageViewModel)tmpview.DataContext;
                        // Pre-settlement moves the table to the pre-paid state instead of clearing
                        // it, and prints a pre-bill through TempPrint instead of a receipt. No
                        // tips string is passed, so the summary uses the empty default.
                        this.OperationToBePrePaySucess(c);
                        SetSettleAmtInfo(vm.Master, vm.SalePaywaylist);
                        TempPrint(vm.Master, vm.DetailList, vm.SalePaywaylist);
                        UpSaleOrderBusiness.UpOrderLog(V8u4feP28u.NewPayLog(vm.Master, vm.SalePaywaylist, EnumOrderLogType.TableTemporarySettle));
                    }
                    break;
            }
        }

        /// <summary>
        /// 临时结账完成，桌台转为预结
        /// </summary>
        private void OperationToBePrePaySucess(tableMasterTmpDto c)
        {
            //桌台状态转为已预点台
            wsX40L0gq4.TableToBePrePaid(c);

            // Dropping the selection and its lines leaves the screen without a current table until
            // the user picks one again.
            CurrentTable = null;
            DetailList.Clear();

            Log4NetService.NotesToFile("临时结账完成，解锁桌台");
        }

        /// <summary>
        /// 清台（按配置转为待清台或直接清台）
        /// </summary>
        /// <param name="a"></param>
        private void ClearPaidTable(tableMasterTmpDto a)
        {
            // A null table or blank tableid does nothing. When TableWaitClearStatus is "1", the
            // table moves to the waiting-to-clear state and IfG4NadcHq is reset to null. Any other
            // value clears the table immediately.
            if ((a != null) && !String.IsNullOrWhiteSpace(a.tableid))
            {
                if (CommBusiness.tableParam.TableWaitClearStatus == "1")
                {
                    wsX40L0gq4.TableToBeClear(a, true);
                    IfG4NadcHq = null;
                    return;
                }
                wsX40L0gq4.TableClear(a, true);
            }
        }

        /// <summary>
        /// 结账完成则清台
        /// </summary>
        /// <param name="a"></param>
        private void OperationSucess(tableMasterTmpDto a)
        {
            //清台状态的修改
            ClearPaidTable(a);

            // Order: the table state change, then UpSaleOrderBusiness.Run, then the selection is
            // dropped and GenBillNo generates the next bill number.
            UpSaleOrderBusiness.Run();

            CurrentTable = null;
            DetailList.Clear();
            //重新生成主桌号
            CommBusiness.GenBillNo();

            Log4NetService.NotesToFile("结账完成，结账桌台解锁");
        }


        /// <summary>
        /// 设置金额info
        /// </summary>
        /// <param name="master"></param>
        /// <param name="salePaywaylist"></param>
        /// <param name="strTips"></param>
        private void SetSettleAmtInfo(t_sale_master_tmpDto master, ObservableCollection<t_sale_paywayDto> salePaywaylist, string strTips = "")
        {
            // The summary text comes from PosManageHelper.ShowSettleAmtInfo, built from the
            // master, the payways and the optional tips string.
            this.SettleAmtInfo = PosManageHelper.ShowSettleAmtInfo(master, salePaywaylist, strTips);
        }

        /// <summary>
        /// 结账打印
        /// </summary>
        /// <param name="Master"></param>
        /// <param name="DetailList"></param>
        /// <param name="salePaywaylist"></param>
        public void Print(t_sale_master_tmpDto Master, List<t_sale_detail_tmpDto> DetailList, ObservableCollection<t_sale_paywayDto> salePaywaylist)
        {
            // Runs on a background task that the caller does not wait for. When PrintSettleBill is
            // "0", the sale is only saved through Save_Salemaster and nothing prints. Otherwise
            // the hardware list is loaded if null or empty, and Prints runs with SaleType.消费 and a
            // count of 1. Exceptions from loading hardware or printing are logged.
            Task.Run(() =>
            {
                //如果是设置不打印小票，则直接返回
                if (CommBusiness.sysParam.PrintSettleBill == "0")
                {
                    cKW4t5mF2B.Save_Salemaster(Master, DetailList, salePaywaylist);
                    return;
                }

                try
                {
                    if (CommBusiness.hardwareParamList == null || CommBusiness.hardwareParamList.Count <= 0)
                    {
                        CommBusiness.hardwareParamList = CommBusiness.hardwareBll.GetAllHardware();
                    }

                    cKW4t5mF2B.Prints(SaleType.消费, Master, DetailList, salePaywaylist, 1, CommBusiness.hardwareParamList, CommBusiness.sysParam, AppConfig.IsCashboxDriver);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("打印小票时出现异常：" + e.ToString());
                }
            });
        }

        /// <summary>
        /// 预印单打印
        /// </summary>
        /// <param name="Master"></param>
        /// <param name="DetailList"></param>
        /// <param name="salePaywaylist"></param>
        public void TempPrint(t_sale_master_tmpDto Master, List<t_sale_detail_tmpDto> DetailList, ObservableCollection<t_sale_paywayDto> salePaywaylist)
        {
            // Runs on a background task and does nothing unless TempPrintNoSettle is "0". In both
            // modes the hardware list is loaded first if null or empty. Online, the pre-bill
            // prints directly with SaleType.预结; offline, SetTmpElectronicBill stores it with the
            // 预结单打印 flag instead.
            Task.Run(() =>
            {
                //检查是否设置预结单免印
                if (CommBusiness.sysParam.TempPrintNoSettle == "0")
                {
                    if (CommBusiness.hardwareParamList == null || CommBusiness.hardwareParamList.Count <= 0)
                    {
                        CommBusiness.hardwareParamList = CommBusiness.hardwareBll.GetAllHardware();
                    }

                    //在线环境只需要本地保存数据就行，离线环境时至今队列打印补偿任务操作，避免在打印机出错时会卡齐屏幕
                    if (CommBusiness.systemParam.IsOnline)
                    {
                        Log4NetService.NotesToFile("进入在线方式打印预印单！");
                        cKW4t5mF2B.Prints(SaleType.预结, Master, DetailList, salePaywaylist, 1, CommBusiness.hardwareParamList, CommBusiness.sysParam, AppConfig.IsCashboxDriver, true);
                    }
                    else
                    {
                        Log4NetService.NotesToFile("进入离线方式打印预印单！");
                        CommBusiness.hostElectronicBillBll.SetTmpElectronicBill(ElectronicBillFlag.预结单打印, Master, DetailList, salePaywaylist);
                    }
                }
            });
        }

        /// <summary>
        /// 快捷菜单方法
        /// </summary>
        /// <param name="funName"></param>
        public void ShortcutKeyCommand(string funName)
        {
            // Each case uses nameof of the action it calls, so renaming an action keeps the match;
            // names with no case are ignored.
            switch (funName)
            {

                case nameof(ActionTableOrder):
                    ActionTableOrder();
                    break;
                case nameof(ActionTableUnionOrder):
                    ActionTableUnionOrder();
                    break;
                case nameof(ActionTableLock):
                    ActionTableLock();
                    break;
                case nameof(ActionTableCancel):
                    ActionTableCancel();
                    break;
                case nameof(ActionTableCombine):
                    ActionTableCombine();
                    break;
                case nameof(ActionTableDaTai):
                    ActionTableDaTai();
                    break;
                case nameof(ActionTableChange):
                    ActionTableChange();
                    break;
                case nameof(ActionTableClear):
                    ActionTableClear();
                    break;
                case nameof(ActionTableRePrint):
                    ActionTableRePrint();
                    break;
                case nameof(ActionTempPay):
                    ActionTempPay();
                    break;
                case nameof(ActionPay):
                    ActionPay();
                    break;
            }
        }

        #endregion

        private void ActionSelectedTableStatusCommand(object a)
        {
            // Convert.ToInt32 turns a null parameter into 0 and throws on non-numeric text; the
            // table list is then rebuilt with the new status filter.
            SelectedTableStatus = Convert.ToInt32(a);
            RefreshTableList();
        }


        /// <summary>
        /// 刷新副屏结算信息
        /// </summary>
        /// <param name="a"></param>
        /// <param name="c"></param>
        /// <param name="d"></param>
        private void RefreshSettleAmtInfo(ObservableCollection<t_sale_detail_tmpDto> a, SettleAmtDto c, tableMasterTmpDto d)
        {
            SecondaryScreenRefreshDto dto = new SecondaryScreenRefreshDto
            {
                SettleAmtInfo = c,
                DetailList = a,
                CurrentTable = d
            };
            // Items, totals and table travel together in one message sent under the
            // RefreshSecondaryScreen token, so any receiver registered for that token gets all
            // three.
            Messenger.Default.Send(dto, Constants.RefreshSecondaryScreen);
        }
        #endregion
        #region 全局命令

        /// <summary>
        /// 数字键盘命令
        /// </summary>
        private void ActionShowKbPopupCommand()
        {
            //是否打开数字键盘
            ShowKbPopup = !ShowKbPopup;
        }

        /// <summary>
        /// 鼠标移到合并桌台按钮时显示合并桌号
        /// </summary>
        /// <param name="a"></param>
        private void ActionMouseOverUnionForOrderBtnCommand(object a)
        {
            // The direct cast throws if the parameter is not a Button, so the null check only
            // covers a null parameter. The tooltip shows the merged table names from the button's
            // table.
            var o = (Button)a;
            if (o == null)
            {
                return;
            }
            var b = (tableMasterTmpDto)o.DataContext;
            if (b != null)
            {
                CMessageBox.ToopTipShow(o, "合并桌号：" + b.tmp.unitablename);
            }
        }

        #region 其他

        /// <summary>
        /// 保存推送的桌台使用状态
        /// </summary>
        /// <param name="a"></param>
        private void ActionGoHandoverView(JObject a)
        {
            // Expects a message whose Result holds a JSON string with a Data field; a missing
            // Result or a missing or blank Data ends silently. Data is read as a sale master,
            // given upflag 1, logged, and then saved through SaveTableUseStatus on a background
            // task.
            if (a[ConstantMessageParamName.Result] == null)
            {
                return;
            }
            var temp = (JObject)JsonConvert.DeserializeObject(a[ConstantMessageParamName.Result].ToString());
            if (temp[ConstantMessageParamName.Data] == null || string.IsNullOrWhiteSpace(temp[ConstantMessageParamName.Data].ToString()))
            {
                return;
            }
            var master = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(temp[ConstantMessageParamName.Data].ToString());
            master.upflag = 1;

            Log4NetService.NotesToFile($"桌台台：{master.tablename}的桌台号:{master.saleid}; 当前的Amt：{master.amt};商品DetailCount：{master.detailList?.Count}");
            Task.Run(() =>
            {
                var rst = wsX40L0gq4.SaveTableUseStatus(master, false);
            });
        }

        /// <summary>
        /// 拆台打印
        /// </summary>
        /// <param name="a"></param>
        private void ActionHoldDishRePrintCommand(JObject a)
        {
            // Continues only when Result is present and parses to an object with a non-blank Data
            // field; otherwise the message is ignored.
            if (a[ConstantMessageParamName.Result] == null)
            {
                return;
            }
            var temp = (JObject)JsonConvert.DeserializeObject(a[ConstantMessageParamName.Result].ToString());
            if (temp == null || temp[ConstantMessageParamName.Data] == null || string.IsNullOrWhiteSpace(temp[ConstantMessageParamName.Data].ToString()))
            {
                return;
            }
            Task.Run(() =>
            {
            });
        }

        /// <summary>
        /// 桌台定金
        /// </summary>
        private void ActionTableDepositCommand()
        {
            // A deposit needs a selected table, online mode, an opened table and a status other
            // than ToBeClear; each failed condition shows its own message. The deposit window
            // receives a copy of the table and false.
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning, CMessageBoxButton.OK);
                return;
            }
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxButton.OK);
                return;
            }
            tableMasterTmpDto currentTable = CurrentTable.DeepClone();
            if (cKW4t5mF2B.isFreeTable(currentTable))
            {
                CMessageBox.Show("桌台未开台", CMessageBoxButton.OK);
                return;
            }
            if (currentTable.tmp.tablestatus == EnumTableStatus.ToBeClear)
            {
                CMessageBox.Show(ConstantMessages.ToBeClearTableWarning, CMessageBoxButton.OK);
                return;
            }
            new TableDepositView(currentTable, false).ShowDialog(this.OwnerWindow);
        }

        /// <summary>
        /// 定金列表
        /// </summary>
        private void ActionTableShowDepositListCommand()
        {
            // Listing deposits needs only online mode; the same view opens with a null table and
            // true.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning, CMessageBoxButton.OK);
                return;
            }
            new TableDepositView(null, true).ShowDialog(this.OwnerWindow);
        }

        /// <summary>
        /// 按按钮配置的命令名执行对应方法
        /// </summary>
        /// <param name="a"></param>
        private void ActionButtonSortCommand(t_bi_button_sortDto a)
        {
            // Finds the configured commandname among public and non-public instance methods by
            // reflection and invokes it with no arguments. An unknown name does nothing, and a
            // method that takes parameters makes Invoke throw.
            MethodInfo method = typeof(TableManageViewModel).GetMethod(a.commandname, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(this, null);
            }
        }

        /// <summary>
        /// 打开【更多操作】功能按钮集合
        /// </summary>
        private void ActionTableMoreCommand()
        {
            // This command only ever sets TableMoreIsOpen to true; it never closes the panel.
            if (!TableMoreIsOpen)
            {
                TableMoreIsOpen = true;
            }
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        private void ActionOpenCashBoxCommand()
        {
            // Calls wJ24CyWf09.PushCashBoxHandle with no table selection or online checks.
            wJ24CyWf09.PushCashBoxHandle();
        }

        /// <summary>
        /// 预结桌台的点单列表
        /// </summary>
        private void ActionTableShowFornowListCommand()
        {
            // The list opens only for a selected table whose status is PrepaidNo; any other status
            // shows a warning, and the view receives a copy of the table.
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning, CMessageBoxButton.OK);
                return;
            }
            tableMasterTmpDto currentTable = CurrentTable.DeepClone();
            if (currentTable.tmp.tablestatus != EnumTableStatus.PrepaidNo)
            {
                CMessageBox.Show(ConstantMessages.PrePaidTableWarning, CMessageBoxButton.OK);
                return;
            }
            new TableFornowListView(currentTable).ShowDialog(this.OwnerWindow);
        }
        #endregion

        #endregion
    }
}
