/*
 * Finishes a sale and resets the screen. It also handles member login and cancellation with
 * repricing, routes scanned barcodes, maps shortcut names to order actions, toggles keypads and
 * fills quick-pay amounts. After payment, AfterPay builds the payment lines, saves the sale and
 * queues a pay log. ActionCommonAfterPay then starts the sales and log uploads and clears the
 * order state. Last, the receipt is printed on a background task from a deep copy of the rows
 * taken before clearing. Member changes run through MemberSale, SetMemberInfo and
 * UpdateMemberInfo, which reprice the rows and recompute totals. The isPaying flag stops scan
 * payments from overlapping.
 */
using AutoMapper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using log4net.Repository.Hierarchy;
using log4net.Util;
using Models.DtoModels;
using Newtonsoft.Json;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using DravaTro.ViewModelHelper;
using DravaTro.View.PosManage;
using StyleCommon;
using Models.ClientModels;
using Models;
using Models.PayModels;
using System.Security.Cryptography;
using Models.PrintModels;
using System.Windows.Media.Animation;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        #region PosManageViewModel_命令及事件
        /// <summary>
        /// 支付完成后保存支付信息并打印
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="Payway"></param>
        /// <param name="DiscAmount"></param>
        /// <param name="PaywayList"></param>
        private void AfterPay(tableMasterTmpDto tableMaster, t_bi_paywayDto Payway, decimal DiscAmount, ObservableCollection<t_sale_paywayDto> PaywayList = null)
        {
            //因为Payway是单列，不能缓存，所以需要下面的处理
            ObservableCollection<t_sale_paywayDto> saleWayList = new ObservableCollection<t_sale_paywayDto>();
            // Payment lines are copied into a new collection, so later inserts extend saleWayList
            // and leave the caller's PaywayList as it was; null or empty input starts from no
            // lines.
            if (PaywayList != null && PaywayList.Count > 0)
            {
                foreach (t_sale_paywayDto sale in PaywayList)
                {
                    saleWayList.Add(sale);
                }
            }

            // Master is later replaced by PayCalculation's result, and that value is what gets
            // saved, logged, shown and printed.
            var Master = tableMaster.tmp;
            // A nonzero RemoveZero amount becomes its own payment line under the PAY_REMOVE
            // payway; if that payway is not found, the amount is only logged and no line is added.
            if (Master.RemoveZero != 0)
            {
                t_bi_paywayDto payWay = payBusiness.QueryPayway(Constants.PAY_REMOVE);
                if (payWay != null)
                    saleWayList = payBusiness.InsertSalePaywayDto(Master.saleid, payWay, Master.RemoveZero, 0, saleWayList);
                else
                    Log4NetService.NotesToFile("不存在支付方式 PAY_REMOVE");
            }

            // The tendered line is added when an amount was entered, or when Showamt is already
            // zero, so a zero-total sale still gets a payment line; for example, Showamt 0 with
            // DiscAmount 0 inserts a line of 0 with change 0.
            if (DiscAmount != 0 || Master.Showamt == 0)
            {
                decimal changeamt = 0;
                // Change is computed only for payways whose changeflag is 1, and only on
                // overpayment: paying 100 against a Showamt of 87 gives changeamt 13, while paying
                // 80 gives 0.
                if (Payway.changeflag == 1)
                {
                    //找零计算
                    if (DiscAmount > Master.Showamt)
                        changeamt = DiscAmount - Master.Showamt;
                }

                // The line records the full entered amount together with the change, so 100
                // tendered on 87 is stored as 100 with 13 change.
                saleWayList = payBusiness.InsertSalePaywayDto(Master.saleid, Payway, DiscAmount, changeamt, saleWayList);

                //计算
                Master = payBusiness.PayCalculation(Master, Payway, DiscAmount);
            }
            //打印需要detaillist付款前的数据

            //缓存结账前的详情，用于打印
            var oldDetailList = new List<t_sale_detail_tmpDto>();
            // The rows are deep-cloned before ActionCommonAfterPay clears DetailList, because
            // Print runs later on a background task and must see the rows as they were at payment.
            oldDetailList = DetailList.DeepClone();

            // Saving has to come before ActionCommonAfterPay, which replaces CurrentTable and
            // empties DetailList.
            payBusiness.SavePayInfo(Master, DetailList.ToObservableCollection(), saleWayList);
            // The pay log is queued before ActionCommonAfterPay so that it goes out with the log
            // upload that method starts and is cleared along with it.
            orderLogList.Add(orderLogBusiness.NewPayLog(Master, saleWayList, EnumOrderLogType.Pay));
            ActionCommonAfterPay();
            //打印
            CalcMasterPosAmt(Master, saleWayList);
            // Print gets the final Master and the cloned rows, because DetailList is empty by now;
            // SettleAmtInfo was just set by CalcMasterPosAmt.
            Print(Master, oldDetailList, saleWayList);
        }


        /// <summary>
        /// 结算后通用操作清除
        /// </summary>
        /// <param name="FlagOrderLog"></param>
        private void ActionCommonAfterPay(bool FlagOrderLog = false)
        {
            #region 打印收银机上报
            // 上传销售数据
            UpSaleOrderBusiness.Run();
            // 上传日志数据
            UpSaleOrderBusiness.UpOrderLog(orderLogList);
            #endregion

            // The order state is reset only after both uploads have been started, because the log
            // upload is handed the queued logs that are cleared below.
            Log4NetService.NotesToFile("清除界面订单数据");
            CurrentTable = new tableMasterTmpDto();
            DetailList.Clear();
            // the next bill takes the next number, as the table screen's clearDesk does
            CommBusiness.GenBillNo();
            // The new master is created with FlagOrderLog passed through, and it replaces the one
            // that was just saved.
            CurrentTable.tmp = this.saleMasterTmpBusiness.NewMaster(FlagOrderLog);


            this.CurrentDetail = null;
            this.Member = null;

            // Emptying the queued logs here means any log added after this call belongs to the
            // next order.
            orderLogList.Clear();

            MaxAiAppendSeqNo = 0;
            // In fast-food mode the shown table number is emptied for the next order.
            if (FastFoodFlag == 1)
            {
                FastFoodTableNo = "";
            }
            this.ActionDetailSwitchToNewChecked();


        }

        /// <summary>
        /// 计算主信息框统计
        /// </summary>
        /// <param name="Master"></param>
        /// <param name="SaleWayList"></param>
        private void CalcMasterPosAmt(t_sale_master_tmpDto Master, ObservableCollection<t_sale_paywayDto> SaleWayList)
        {
            //显示
            SettleAmtInfo = PosManageHelper.ShowSettleAmtInfo(Master, SaleWayList);

            //扫码 显示结算信息，不显示桌号
            if (Master.tablenobyinput != 1)
                FastFoodTableNo = Master.takecode;
        }

        /// <summary>
        /// 打印结账小票
        /// </summary>
        /// <param name="Master"></param>
        /// <param name="DetailList"></param>
        /// <param name="salePaywaylist"></param>
        public void Print(t_sale_master_tmpDto Master, List<t_sale_detail_tmpDto> DetailList, ObservableCollection<t_sale_paywayDto> salePaywaylist)
        {
            // The print work runs on a thread-pool task so the till is not blocked. The checkout
            // ticket goes to the local ticket printer when PayoutPrinterState is "1", as the
            // other version's Print (PosManageViewModel.AfterPayMemberAndBarcode.3) prints it; a failure is logged.
            Task.Run(() => {
                if (CommBusiness.GetParameterValue("PayoutPrinterState", "") == "1")
                {
                    object[] query = new object[] { Master, DetailList, salePaywaylist?.ToList() };
                    BusinessResult BusResult = prnModelBusiness.PrintAllTicketInfo(null, (int)EnumTicketType.Checkout, null, null, query);
                    if (!BusResult.Success)
                    {
                        Log4NetService.NotesToFile("打印错误：" + BusResult.Message);
                    }
                }
            });
        }
        #endregion PosManageViewModel_命令及事件

        #region PosManageViewModel_逻辑方法
        /// <summary>
        /// 检查已下单的商品行是否允许修改
        /// </summary>
        /// <param name="detail"></param>
        /// <returns></returns>
        private int TempOrderedAutoCommit(t_sale_detail_tmpDto detail)
        {
            // A row with id 0 counts as not yet ordered and may always be changed.
            if (detail.id == 0)
            {
                return 1;
            }
            // An ordered row is blocked only when tableOrderedAutoCommit is 1 and
            // IsOrderedAutoCommit returns true; the user then sees a warning and -1 is returned,
            // and every other case returns 1.
            if (CommBusiness.orderDishesParam.tableOrderedAutoCommit == "1")
            {
                if (IsOrderedAutoCommit())
                {
                    StyleCommon.CommControls.CMessageBox.CMessageBox.Show(ComBusinessLayer.BaseBusiness.ConstantMessages.OrderDetailWarning,
                                CMessageBoxIcon.Warning);
                    return -1;
                }
            }
            return 1;
        }


        /// <summary>
        /// 取得会员
        /// </summary>
        private void MemberRead()
        {
            try
            {
                // memberOper becomes true only when a different member logs in (MemberSale returns
                // 2) or the member is cancelled; reading the same member again, a failed read or a
                // declined cancel leave the table untouched.
                bool memberOper = false;
                if (Member == null)
                {//读取会员
                    if (MemberSale() == 2)
                    {
                        memberOper = true;
                    }

                }
                else
                {
                    if (CMessageBox.Show("确认取消会员信息", CMessageBoxButton.OKCancel) == CMessageBoxResult.OK)
                    {//取消会员
                        ClearMemberRead();
                        memberOper = true;

                        Log4NetService.NotesToFile("i.取消会员");
                    }
                }

                //会员价重算，在列表项已选择的情况下
                if (memberOper && FastFoodFlag == 0)
                {//非快餐模式

                    // Only live rows whose price came from the SEL source are passed to the table
                    // update, and only outside fast-food mode.
                    var selectList = DetailList.Where(t => (t.pricesource == (int)CommConst.EnumPriceSortFrom.SEL) && (t.deleteflag == 0)).ToList();
                    //添加新行(追加)
                    var result = hostTableMasterTmpBusiness.upSaleMasterTmp(CurrentTable, selectList, true);
                    if (!result.Success)
                    {//错误提示
                        CMessageBox.Show(result.Message, CMessageBoxIcon.Warning);
                    }
                }

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ConfirmAction ex:" + ex.ToString());
            }
            finally
            {
                // Focus goes back to the input box whether the member step succeeded, was declined
                // or threw.
                TxtInputFocus();
            }
        }
        /// <summary>
        /// 会员登录
        /// </summary>
        /// <returns></returns>
        private int MemberSale()
        {
            t_vip_infoDto model = MemberManageHelper.MemberRead(this.OwnerWindow);
            // A null result from the read dialog returns -1 and leaves the current member
            // unchanged.
            if (model == null)
                return -1;
            return MemberSale(model);
        }

        /// <summary>
        /// 会员登录或者修改
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int MemberSale(t_vip_infoDto model)
        {
            // A negative status check returns -1 before any member data is written.
            if (MemberManageHelper.CheckMemberOkStatus(model) < 0)
            {//会员状态检查
                return -1;
            }

            //read  0 不读取 1 读取
            int read = 0;
            // Members are compared by id. The same member again only refreshes the stored copy and
            // the master's vip fields and returns 1. A new member also reprices the rows and
            // returns 2, which MemberRead uses to trigger the table update.
            if (Member != null && Member.id == model.id)
            {//同一个会员    
            }
            else
            {
                read = 1;
            }
            SetMemberInfo(model);

            if (read != 0)
            {
                UpdateMemberInfo();

                return 2;
            }

            return 1;
        }
        /// <summary>
        /// 更新会员信息
        /// </summary>
        /// <param name="model"></param>
        public void SetMemberInfo(t_vip_infoDto model)
        {
            if (Member == null)
            {
                Member = new t_vip_infoDto();
            }
            // A deep clone is stored, so later edits to the passed model do not reach Member; the
            // vip id, number, name and mobile are then copied onto the current master.
            this.Member = model.DeepClone();
            CurrentTable.tmp.vipid = this.Member.vipid;
            CurrentTable.tmp.vipno = this.Member.vipno;
            CurrentTable.tmp.vipname = this.Member.vipname;
            CurrentTable.tmp.vipmobile = this.Member.mobile;
        }

        /// <summary>
        /// 清除会员信息
        /// </summary>
        private void ClearMemberRead()
        {
            Member = null;
            // The master's vip fields are set to empty strings, not null.
            CurrentTable.tmp.vipid = "";
            CurrentTable.tmp.vipno = "";
            CurrentTable.tmp.vipname = "";
            CurrentTable.tmp.vipmobile = "";


            // Repricing runs after Member is set to null, so every row is repriced with no member
            // passed in.
            this.UpdateMemberInfo();
        }

        /// <summary>
        /// 会员信息改变
        /// </summary>
        private void UpdateMemberInfo()
        {
            //非组合详情的菜品清除会员价格
            for (int i = DetailList.Count() - 1; i >= 0; i--)
            {
                // Rows for which IsCombDetail is true keep their price; all others are repriced
                // with the current Member and the master's amt, and totals are recomputed once
                // after the loop.
                if (!saleDetailTmpBusiness.IsCombDetail(DetailList[i]))
                {
                    saleDetailTmpBusiness.ReloadPrice(DetailList[i], Member, CurrentTable.tmp.amt, true);
                }
            }
            // 计算总折扣
            CalcMasterTotal();
        }

        /// <summary>
        /// 修改快餐单号
        /// </summary>
        private void ActionFastFoodTableNo()
        {
            try
            {
                //输入快餐编码，快餐修改编码（仅外卖栏位）
                //检查快餐编码未被使用  
                PosInputNumberView dlgSaleInputFastFoodTableNo = new PosInputNumberView(EnumPosInputNumberViewType.FastFoodTableNo, PosManageHelper.CheckFastFoodTakeOut, "", "");
                // Cancelling the dialog returns without changing the number or the input flag.
                var result = dlgSaleInputFastFoodTableNo.ShowDialog(this.OwnerWindow);
                if (result == false)
                {
                    return;
                }
                var dataContext = dlgSaleInputFastFoodTableNo.DataContext as PosInputNumberViewModel;
                // Setting tablenobyinput to 1 makes CalcMasterPosAmt leave this entered number in
                // place instead of replacing it with the takecode.
                FastFoodTableNo = dataContext.NumberText;
                CurrentTable.tmp.tablenobyinput = 1;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ConfirmAction ex:" + ex.ToString());
            }
            finally
            {
                TxtInputFocus();
            }
        }

        /// <summary>
        /// 条码处理
        /// </summary>
        /// <param name="code"></param>
        public void CalulateBarcode(string code)
        {
            //条码
            Log4NetService.NotesToFile("条码" + code);
            // The code's type decides the route: product codes try an exact barcode match and then
            // the bound-product search, and pay and member codes act only when FastFoodFlag is 1.
            // Any other type does nothing.
            ComBusinessLayer.BaseBusiness.EnumBarcode type = barCodeBusiness.GetCodeType(code);
            switch (type)
            {
                case ComBusinessLayer.BaseBusiness.EnumBarcode.ProductCode:
                    //商品条码
                    t_bi_productDto model = productBusiness.QueryProductByBarcode(code);
                    if (model != null)
                    {
                        // An exact barcode match adds the product with quantity 1.
                        ProductCommand(model, 1, false);
                    }
                    else
                    {
                        //商品数量条码
                        BarcodeScan(code);
                    }
                    break;
                // Outside fast-food mode a pay code is ignored with no message.
                case ComBusinessLayer.BaseBusiness.EnumBarcode.PayCode:
                    if (FastFoodFlag != 1)
                    {
                        return;
                    }
                    //支付条码
                    ActionScanPay(code);
                    break;
                // A member code also needs an online till and WXMemberCodeAutoPay set to 1; if
                // either is missing, a warning is shown and nothing is charged.
                case ComBusinessLayer.BaseBusiness.EnumBarcode.WXMemberCode:
                    if (FastFoodFlag != 1)
                    {
                        return;
                    }
                    //会员二维码自动结账（仅外卖栏位）
                    if (!CommBusiness.systemParam.IsOnline)
                    {
                        CMessageBox.Show(Constants.OfflineExecutionWaning, CMessageBoxIcon.Warning);
                        return;
                    }
                    //会员码自动结账参数
                    if (CommBusiness.cashRegisterParam.WXMemberCodeAutoPay != "1")
                    {
                        CMessageBox.Show(ConstantMessages.WXMemberCodeAutoPay, CMessageBoxIcon.Warning);
                        return;
                    }

                    ActionScanPayMember(code);
                    break;

            }
        }

        /// <summary>
        /// Searches bound products for the scanned text; a failed result or null ArrayData returns
        /// with no message.
        /// </summary>
        private void BarcodeScan(string code)
        {
            //商品数量条码
            BusinessResult retBusinessResult = productBusiness.GetBindProductList(null, code, 200, 1);
            if (!retBusinessResult.Success)
            {
                return;
            }
            if (retBusinessResult.ArrayData==null)
            {
                return;
            }
            // ArrayData must be an object array whose element at index 2 is a
            // List<t_bi_productDto>, otherwise the cast or the index throws here.
            var list = (List<t_bi_productDto>)retBusinessResult.ArrayData[2];

            if (list == null || list.Count() <= 0)
            {
                // No matching product beeps and shows the scanned code.
                CMessageBox.BeepShow("条码" + code + "未找到商品");
                return;

            }
            // A single match is added directly with quantity 1.
            if (list.Count() == 1)
            {
                ProductCommand(list[0], 1, false);
            }
            else
            {
                // Several matches open the picker only when SelectLike is 2; any other value adds
                // nothing, and closing the picker without confirming also adds nothing.
                if (CommBusiness.orderDishesParam.SelectLike == "2")
                {
                    //选择商品
                    PosSelectProductView posSelectProductView = new PosSelectProductView(list);
                    if (posSelectProductView.ShowDialog() == true)
                    {
                        PosSelectProductViewModel dataContext = posSelectProductView.DataContext as PosSelectProductViewModel;
                        ProductCommand(dataContext.SelectProduct, 1, false);
                    }
                }
            }

        }

        /// <summary>
        /// 微信支付宝扫码
        /// </summary>
        /// <param name="payCode"></param>
        private void ActionScanPay(string payCode)
        {
            // Scan payment needs QuickScanPay set to 1 and a payment platform other than None, and
            // each failed check shows its own warning.
            if (CommBusiness.cashRegisterParam.QuickScanPay != "1")
            {
                CMessageBox.Show(ConstantMessages.NotCanPayCodeInfo, CMessageBoxIcon.Warning);
                return;
            }

            //是否支持扫码支付
            if (CommBusiness.PaymentPlat == EnumPaymentPlatForm.None)
            {
                CMessageBox.Show(ConstantMessages.PayFlatError, CMessageBoxIcon.Warning);
                return;
            }

            // isPaying stops a second scan while a pay dialog is open; a repeated scan in that
            // time is dropped without a message.
            if (isPaying)
            {
                return;
            }
            isPaying = true;

            try
            {
                //无论参数如何配置perator = 2
                PayHandle(2, payCode);

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("微信支付宝扫码失败，" + ex.ToString());
            }

            // The flag is cleared once the dialog returns, including after an exception that was
            // caught and logged.
            isPaying = false;
        }

        /// <summary>
        /// 微信会员码
        /// </summary>
        /// <param name="payCode"></param>
        private void ActionScanPayMember(string payCode)
        {          
            // Member-code payment needs fast-food mode, at least one row and an online till; if
            // any of these is missing, the method stops before looking up the member.
            if (FastFoodFlag == 0)
                return;

            //零单检查
            if (DetailList.Count() <= 0)
                return;

            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, CMessageBoxIcon.Warning);
                return;
            }

            //获取会员信息
            t_vip_infoDto vipinfo = MemberManageHelper.QueryMember(payCode, this.OwnerWindow);
            if (vipinfo == null)
                return;
            // The member is logged in before the PAY_VIP payway is checked, so if that payway is
            // missing the member stays attached to the order.
            if (MemberSale(vipinfo) < 0)
                return;

            //会员款支付
            var payway = payBusiness.QueryPayway(Constants.PAY_VIP);
            if (payway == null)
            {
                CMessageBox.Show("付款方式未配置：会员款", CMessageBoxIcon.Warning);
                return;
            }

            // This uses the same isPaying guard as scan payment, so a member scan and a pay scan
            // cannot open dialogs at the same time.
            if (isPaying)
            {
                return;
            }
            isPaying = true;

            try
            {
                //无论参数如何配置perator = 6
                PayHandle(6, "", payway);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("会员码会员余额扫码失败，" + ex.ToString());
            }

            isPaying = false;
        }

        /// <summary>
        /// 快捷键
        /// </summary>
        /// <param name="funName"></param>
        public void ShortcutKeyCommand(string funName)
        {
            // Matching is by exact string, and a name with no case does nothing.
            switch (funName)
            {
                case "收银登记":
                    ActionRegisterBillCommand();
                    break;

                case "买单备注":
                    ActionBillRemarkCommand();
                    break;
                case "打开钱箱":
                    ActionOpenCashBoxCommand();
                    break;
                case "合并套餐组合":
                    ActionDetailSelectComb();
                    break;
                case "临时商品":
                    ActionAddTempProduct();
                    break;
                case "更改套餐":
                    ActionDetailPackage();
                    break;
                case "删除全部":
                    ActionDetailDeleteALL();
                    break;
                case "整单备注":
                    ActionDetailUnitMemo();
                    break;
                case "整单折扣":
                    ActionDetailDiscount();
                    break;
                case "商品改价":
                    ActionDetailPrice();
                    break;
                case "商品退单":
                    ActionDetailReturn();
                    break;
                case "商品赠送":
                    ActionDetailPresent();
                    break;
                case "商品呼叫":
                    ActionDetailCall();
                    break;
                case "商品已上":
                    ActionDetailHang();
                    break;
                case "商品催菜":
                    ActionDetailHurry();
                    break;
                case "删除一项":
                    ActionDetailDelete();
                    break;
                case "订单完成":
                    ActionOrder();
                    break;
                case "商品详情":
                    ActionDetailSwitchToOldChecked();
                    break;
                case "折扣率选项":
                    ActionBillDiscount();
                    break;
                case "整单上菜":
                    TableHang();
                    break;
                case "催菜呼叫":
                    TableCall();
                    break;
                case "退菜退单":
                    TableRefund();
                    break;
                case "催菜提醒":
                    TableUrge();
                    break;
                case "打印预览":
                    // The multiple-print parameter is read, then the customer bill is printed;
                    // ActionPrintCustomBillCommand runs the print on a background task itself.
                    CommBusiness.GetParameterValue(Constants.PARAM_CASHIER_MULTIPLE_PRINT);
                    ActionPrintCustomBillCommand();
                    break;
                case "重发打印":
                    ResendPrint();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 执行买X送X促销并重算
        /// </summary>
        /// <param name="detail"></param>
        /// <param name="select"></param>
        private void PromotionsIntelligence(t_sale_detail_tmpDto detail, int select = 0)
        {
            // A positive result from GetXtoX first refreshes the row selection; totals are
            // recomputed in every case, including when no promotion applied.
            if (PromotionsHelper.GetXtoX(CurrentTable.tmp, DetailList, detail, Member, select) > 0)
            {
                //刷新
                ActionDetailSwitchToNewChecked();
            }
            //计算
            CalcMasterTotal();
        }

        /// <summary>
        /// 刷新副屏显示
        /// </summary>
        /// <param name="DetailList">结算商品列表</param>
        /// <param name="SettleAmtInfo">尾差金额</param>
        /// <param name="CurrentTable">购物单</param>
        private void RefreshSecondaryScreen(ObservableCollection<t_sale_detail_tmpDto> DetailList, SettleAmtDto SettleAmtInfo, tableMasterTmpDto CurrentTable)
        {
            // The rows, amount info and table are bundled and sent through the MVVM Light default
            // messenger under the RefreshSecondaryScreen token, so only recipients registered for
            // this type and token get it.
            SecondaryScreenRefreshDto secondaryScreenRefreshDto = new SecondaryScreenRefreshDto()
            {
                SettleAmtInfo = SettleAmtInfo,
                DetailList = DetailList,
                CurrentTable = CurrentTable
            };
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(secondaryScreenRefreshDto, Constants.RefreshSecondaryScreen);
        }

        /// <summary>
        /// 点击快捷键盘
        /// </summary>
        private void ActionKeyboardPopup()
        {
            // When FastFoodFlag and aiPosParam.OpenFlag are both 1, AIOperType picks which AI
            // keypad flips: 1 the main one, 2 the study one, any other value the match one.
            // Otherwise the plain keypad flips, and each call flips only one popup.
            if (FastFoodFlag == 1 && CommBusiness.aiPosParam.OpenFlag == "1")
            {
                //使用智能点餐功能
                if (AIOperType == 1)
                {
                    ShowAIKbPopup = !ShowAIKbPopup;
                }
                else if (AIOperType == 2)
                {
                    ShowAIStudyKbPopup = !ShowAIStudyKbPopup;
                }
                else
                {
                    ShowAIMatchKbPopup = !ShowAIMatchKbPopup;
                }
            }
            else
            {
                ShowKbPopup = !ShowKbPopup;
            }
        }

        /// <summary>
        /// 初始化支付列表（前5）
        /// </summary>
        private void InitFastPayList()
        {
            // Quick-pay buttons exist only in fast-food mode.
            if (FastFoodFlag == 0)
                return;
            //初始化
            if (FastPayList.Count == 0)
            {
                var cash = payBusiness.QueryPayway(Constants.PAY_CASH);
                for (int i = 0; i < 5; i++)
                {
                    FastPayList.Add(cash.DeepClone());
                }
            }

            // CalcFastPayAmount returns amounts as strings from the master's Showamt; button i
            // gets amount i, and buttons past the returned count keep their earlier amount.
            List<string> amountList = payBusiness.CalcFastPayAmount(CurrentTable.tmp.Showamt);
            for (int i = 0; i < FastPayList.Count; i++)
            {
                if (amountList.Count > i)
                {
                    if (FastPayList[i] != null)
                    {
                        FastPayList[i].payamt = Convert.ToDecimal(amountList[i]);
                    }
                }
            }
        }
        #endregion PosManageViewModel_逻辑方法
    }
}
