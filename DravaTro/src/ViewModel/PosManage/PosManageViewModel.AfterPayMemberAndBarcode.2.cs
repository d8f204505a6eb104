/*
 * Runs checkout for the point-of-sale screen. Payment checks the sign flag, the menu permission,
 * that the order has lines, the required settlement conditions and the fast-food table number. It
 * then deep-copies the table and its details, adds presents, recalculates and takes a bill number.
 * PaySelectView picks a dialog or direct path by payType, and PayDirect builds the pay lines. Both
 * save, upload the pending log list QhcS6QoUPS, reset the screen, show the settle summary and
 * print on a background thread. Member code applies or cancels a member and reprices every line.
 * Barcode code adds dishes or starts quick scan or member-code payment, guarded by the shared
 * isPaying flag.
 */
using DravaTro.View.PayManage;
using DravaTro.View.PosManage;
using DravaTro.View.PrintManage;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Models;
using Models.ClientModels;
using Models.DtoModels;
using Models.PayModels;
using Newtonsoft.Json;
using SeviceLayer;
using StyleCommon;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Timer = System.Timers.Timer;
using System.Threading;
using System.Diagnostics.Tracing;
using ComBusinessLayer;
using System.Security.Cryptography;
using DravaTro.ViewModel.PayManage;
using DravaTro.ViewModelHelper;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        #region 结账
        /// <summary>
        /// payType 0 is the default and matches no case in PaySelectView, so a plain call reaches
        /// the checks but no payment path. The copies made here matter because SavePayInfo later
        /// clears DetailList and replaces CurrentTable, while printing and the print log still need
        /// the paid order.
        /// </summary>
        private void Payment(int payType = 0, string tiaoma = "", t_bi_paywayDto vipPayway = null)
        {
            // Returns silently, with only a log line, so every payment path, including quick
            // scans, is blocked while the sign check has failed.
            if (!CommBusiness.WhechatPayCheckSignSuccess)
            {
                Log4NetService.NotesToFile("微信认证签名失败，正常结账无法使用");
                return;
            }
            if (!UserAuthManageHelper.CheckMenuAuth(AuthCode.PosManageView, OwnerWindow))
            {
                return;
            }

            if (DetailList.Count() <= 0)
            {
                return;
            }

            var payResult = MustHelper.PayCheckMust(FastFoodFlag, CurrentTable, DetailList, 1);
            // A failed required-condition check only stops the flow when ischeckmust is set, and
            // even then the cashier may confirm and continue; with ischeckmust off the failure is
            // ignored.
            if (!payResult.Success && ischeckmust)
            {
                var result = CMessageBox.Show("结算必须条件不符合，是否还要继续进行结算操作" + Environment.NewLine + payResult.Message,
                     "结算必须提示", CMessageBoxButton.OKCancel);
                if (result != CMessageBoxResult.OK)
                {
                    return;
                }
            }

            if (FastFoodFlag == 1)
            {
                // When the fast-food number was typed in (see InputFastFoodTakeCode), it is copied
                // into takecode before CheckFastFoodTableNo validates it; a negative result aborts
                // the payment.
                if (CurrentTable.tmp.tablenobyinput == 1)
                {
                    CurrentTable.tmp.takecode = this.FastFoodTableNo;
                }                
                if (PosManageHelper.CheckFastFoodTableNo(CurrentTable.tmp, OwnerWindow) < 0)
                {
                    return;
                }
            }

            var tableMaster = CurrentTable.DeepClone();
            var listDetail = DetailList.ToList().DeepClone();
            // Presents and totals are worked out on the copies, so the live CurrentTable and
            // DetailList stay unchanged if the cashier cancels.
            PromotionsHelper.GetPresent(listDetail, tableMaster, Member);

            // A failed stock-warning check aborts. Otherwise Data holds the warning rows, which
            // are written back after PaySelectView returns, whether or not a payment actually
            // succeeded.
            var _checkProductWarn = PosManageHelper.CheckProductWarn(listDetail, true);
            if (!_checkProductWarn.Success)
            {
                return;
            }
            var warns = _checkProductWarn.Data as List<t_productwarn_detail_tmpDto>;
            YAvDSo0sph.MasterCalc(tableMaster, listDetail);
            tableMaster.tmp.billno = CommBusiness.GetCurrentBillNo();
            tableMaster.tmp.Dueinamt = tableMaster.tmp.Dueinamt;
            // Errors from the payment paths and the warning update are logged and swallowed, so
            // CreateMaster below still runs after any pay attempt that got past the early returns.
            try
            {
                PaySelectView(payType, tableMaster, listDetail, tiaoma, vipPayway);
                if (warns != null && warns.Count() > 0)
                {
                    var productWarnBusiness = new ComBusinessLayer.BaseBusiness.ProductWarnBusiness();
                    productWarnBusiness.ReplaceProductWarnListEntrance(warns, true);
                }
              

            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("结账后余量提醒或美团修改状态异常" + e.ToString());
            }
            CreateMaster();
        }

        /// <summary>
        /// Cases: 1 is the full pay dialog; 2 is online pay with a scanned code; 3 is online pay
        /// without a code; 4 is member pay plus coupons; 5 is stored value using vipPayway.payamt;
        /// 6 is member signature pay. Any other value does nothing. The print log is written only
        /// when a case sets isSuccess.
        /// </summary>
        private void PaySelectView(int payType, tableMasterTmpDto tableMaster, List<t_sale_detail_tmpDto> details, string tiaoma = "", t_bi_paywayDto vipPayway = null)
        {
            Log4NetService.NotesToFile("选择结账方式");
            bool isSuccess = false;
            switch (payType)
            {
                case 1:
                    // The dialog receives the cloned master and details plus a further copy of the
                    // live DetailList. Only a true result counts, and the dialog's own Master,
                    // SalePaywaylist and DetailList are then what gets logged, saved and printed.
                    var payview = new PayManageView(tableMaster, details, this.DetailList.DeepClone(), EnumPayType.Pay);
                    var ret = payview.ShowDialog(OwnerWindow);
                    if (ret == true)
                    {
                        PayManageViewModel pv = (PayManageViewModel)payview.DataContext;
                        // The pay log must be queued before SavePayInfo, because SavePayInfo
                        // uploads QhcS6QoUPS and then clears it.
                        QhcS6QoUPS.Add(i1XDZsYsK7.NewPayLog(pv.Master, pv.SalePaywaylist, EnumOrderLogType.OrderInfo));
                        SavePayInfo();
                        SetSelectSettleInfo(pv.Master, pv.SalePaywaylist);
                        isSuccess = true;
                        Print(pv.Master, pv.DetailList, pv.SalePaywaylist);
                    }
                    break;
                case 2:
                    //微信刷卡
                    if (tableMaster.tmp.ShowDueinamt > 0)
                    {
                        var amt = tableMaster.tmp.ShowDueinamt;
                        var dview = new PayOnlineView(amt, tableMaster.tmp.billno, ViewModelHelper.BaseHelper.ToObservableCollection(details), tiaoma);
                        PayOnlineViewModel model = (PayOnlineViewModel)dview.DataContext;
                        var dialogret = dview.ShowDialog(OwnerWindow);
                        // A payment is accepted either on a true dialog result or when the dialog
                        // left a ReturnPayway behind, even if it was closed some other way.
                        if (dialogret == true || model.ReturnPayway != null)
                        {
                            isSuccess = true;
                            t_bi_paywayDto dtopay = model.ReturnPayway;
                            PayDirect(tableMaster, dtopay, amt);
                        }
                    }
                    break;
                case 3:
                    //微信钱包，刷会员码
                    if (tableMaster.tmp.ShowDueinamt > 0)
                    {
                        var amt = tableMaster.tmp.ShowDueinamt;
                        var ptview = new PayOnlineView(amt, tableMaster.tmp.billno, ViewModelHelper.BaseHelper.ToObservableCollection(details), "");
                        var model = (PayOnlineViewModel)ptview.DataContext;
                        var dialogret = ptview.ShowDialog(OwnerWindow);
                        if (dialogret == true || model.ReturnPayway != null)
                        {
                            isSuccess = true;
                            t_bi_paywayDto dtopay = model.ReturnPayway;
                            PayDirect(tableMaster, dtopay, amt);
                        }
                    }
                    break;
                case 4:
                    //会员结账
                    var dueintpamt = tableMaster.tmp.ShowDueinamt;
                    // A negative member sale-limit result ends the method before isSuccess is set,
                    // so no print log is written.
                    if (MemberManageHelper.CheckMemberSaleLimit(tableMaster.tmp, Member, null, dueintpamt) < 0) { return; }
                    var plist = new ObservableCollection<t_sale_paywayDto>();
                    //会员优惠卷结账
                    if (Member.favcount >0)
                    {
                        // Coupons are applied against a copy of the master, and the coupon pay
                        // lines come back in plist. Example: 100 due and 30 of coupons leaves
                        // dueintpamt at 70 to charge to the member.
                        plist=  PayManageHelper.MemberFavourablePayFinal(tableMaster.tmp.DeepClone(), Member, this.DetailList, this.OwnerWindow);
                        if (plist.Count()>0)
                        {
                            dueintpamt -= plist.Sum(x => x.payamt);
                        }
                        
                    }
                    

                    // The member charge runs only if something is still due. If coupons covered
                    // the whole bill, dueintpamt is zero or below and PayDirect is called with
                    // that amount and the coupon lines alone. If the charge returns zero or less,
                    // each coupon line of type PAY_FAVOURABLE is passed to UnVerify, every line is
                    // logged, and nothing is saved.
                    if ( dueintpamt> 0 && 
                        PayManageHelper.MemberPayFinal(this.Member, dueintpamt, this.OwnerWindow, tableMaster.tmp.billno, vipPayway, true) <= 0)
                    {
                        foreach (var itm in plist)
                        {
                            if (itm.payid == Constants.PAY_FAVOURABLE)
                            {
                                jNhDGBR74w.UnVerify(itm.vipid, tableMaster.tmp.billno);
                            }
                            Log4NetService.NotesToFile(tableMaster.tmp.billno + "会员退款" + itm.payname + "|" + itm.payamt.ToString());
                        }

                        return;
                    }
                    isSuccess = true;
                    // The remaining amount and the coupon lines travel together, so PayDirect
                    // saves the coupons ahead of the member pay line.
                    PayDirect(tableMaster, vipPayway, dueintpamt, plist);
                    break;
                case 5:
                    //会员储值卡支付
                    isSuccess = true;
                    // No limit check or charge runs here; the amount is whatever the caller put in
                    // vipPayway.payamt.
                    PayDirect(tableMaster, vipPayway, vipPayway.payamt);
                    break;
                case 6:
                    //会员签名支付
                    var dueintpamt6 = tableMaster.tmp.ShowDueinamt;
                    if (MemberManageHelper.CheckMemberSaleLimit(tableMaster.tmp, Member, null, dueintpamt6) < 0)
                    {
                        return;
                    }
                    // Same charge call as case 4 but with false as the last argument and no
                    // coupons; only a positive result leads to saving.
                    if (PayManageHelper.MemberPayFinal(this.Member, dueintpamt6, this.OwnerWindow, tableMaster.tmp.billno, vipPayway, false) > 0)
                    {
                        isSuccess = true;
                        PayDirect(tableMaster, vipPayway, dueintpamt6);
                    }
                    break;
            }
            if (isSuccess)
            {
                // Receives the cloned master and details passed in, which still hold the paid
                // order after SavePayInfo has reset the screen.
                GOuDWCMDov.SavePrintLog(tableMaster, details);
            }
        }

        /// <summary>
        /// Pay lines are built in order: the caller's lines (the coupons in case 4), then an
        /// optional rounding line, then the main payway line. Then the order is persisted, logged,
        /// the screen reset, the summary shown and the bill printed.
        /// </summary>
        private void PayDirect(tableMasterTmpDto receparam, t_bi_paywayDto paywayDto, decimal amt, ObservableCollection< t_sale_paywayDto> paywayList=null)
        {
            ObservableCollection<t_sale_paywayDto> paylist = new ObservableCollection<t_sale_paywayDto>();
            if (paywayList!=null&& paywayList.Count>0)
            {
                foreach (var itm in paywayList)
                {
                    paylist.Add(itm);
                }
            }
            var masterTmp = receparam.tmp;
            // A non-zero RemoveZero adds a PAY_REMOVE line for that amount with no change. If that
            // payway cannot be found, the rounding is only logged and the bill is saved without
            // it.
            if (masterTmp.RemoveZero != 0)
            {
                var removewayDto = VfRDoZgPYe.QueryPayway(Constants.PAY_REMOVE);
                if (removewayDto != null)
                {
                    paylist = VfRDoZgPYe.InsertSalePaywayDto(masterTmp.saleid, removewayDto, masterTmp.RemoveZero, 0, paylist) as ObservableCollection<t_sale_paywayDto>;
                }
                else
                {
                    Log4NetService.NotesToFile("抹零失败，抹零支付方式无效");
                }
            }
            // The main line is skipped when amt is zero, unless the bill itself shows zero, so a
            // free bill still gets a pay line. PayCalculation then updates the master for that
            // payment.
            if (amt != 0 || masterTmp.Showamt == 0)
            {
                //找零金额
                decimal changeAmt = 0;
                // Change is given only when the payway allows it and amt exceeds Showamt. Example:
                // Showamt 87 and amt 100 give a change of 13; without changeflag 1 the change
                // stays 0.
                if (paywayDto.changeflag == 1 && amt > masterTmp.Showamt)
                {
                    changeAmt = amt - masterTmp.Showamt;
                }

                paylist = VfRDoZgPYe.InsertSalePaywayDto(masterTmp.saleid, paywayDto, amt, changeAmt, paylist);
                masterTmp = VfRDoZgPYe.PayCalculation(masterTmp, paywayDto, amt);
            }


            var detailList = new List<t_sale_detail_tmpDto>();
            // The copy for printing has to be taken before SavePayInfo clears DetailList a few
            // lines below.
            detailList = DetailList.DeepClone();
           
            // Persists using the live DetailList, so it must run before this class's SavePayInfo
            // empties that list.
            VfRDoZgPYe.SavePayInfo(masterTmp, DetailList.ToObservableCollection(), paylist);
            QhcS6QoUPS.Add(i1XDZsYsK7.NewPayLog(masterTmp, paylist, EnumOrderLogType.OrderInfo));
            SavePayInfo();
            SetSelectSettleInfo(masterTmp, paylist);
            Print(masterTmp, detailList, paylist);
        }

        /// <summary>
        /// Uploads the orders and the queued logs first, then resets the screen for a new order:
        /// fresh table and master, no details, no selected detail, no member, an empty log queue
        /// and MaxAiAppendSeqNo back to 0.
        /// </summary>
        private void SavePayInfo()
        {
            WebApiBusiness.UpSaleOrderBusiness.Run();

            WebApiBusiness.UpSaleOrderBusiness.UpOrderLog(QhcS6QoUPS);
            Log4NetService.NotesToFile("结账成功");
            CurrentTable = new tableMasterTmpDto();
            DetailList.Clear();
            CurrentTable.tmp = YAvDSo0sph.NewMaster();
            CurrentDetail = null;
            Member = null;
            // The queue is cleared only after UpOrderLog has received it.
            QhcS6QoUPS.Clear();
            MaxAiAppendSeqNo = 0;
            ActionDetailSwitchToNewChecked();
        }
        /// <summary>
        /// Shows the settle summary for the paid bill. When the table number was not typed in, the
        /// fast-food number box takes the saved takecode; a typed number is left as it is.
        /// </summary>
        private void SetSelectSettleInfo(t_sale_master_tmpDto masterTmp, ObservableCollection<t_sale_paywayDto> paylist)
        {
            this.SettleAmtInfo = PosManageHelper.ShowSettleAmtInfo(masterTmp, paylist, "");
            if (masterTmp.tablenobyinput!=1)
            {
                this.FastFoodTableNo = masterTmp.takecode;
            }
        }

        
        /// <summary>
        /// Printing runs on its own background STA thread, which a WPF preview window needs.
        /// Background status keeps it from holding the process open. Nothing prints when PrintCount
        /// is zero or less.
        /// </summary>
        public void Print(t_sale_master_tmpDto Master, List<t_sale_detail_tmpDto> DetailList, ObservableCollection<t_sale_paywayDto> salePaywaylist)
        {
            var printThread = new Thread(new ThreadStart(() =>
                 {
                     if (CommBusiness.tablePrefix.PrintCount <= 0)
                     {
                         return;
                     }
                     //桌台
                     tableMasterTmpDto printTable = new tableMasterTmpDto();
                     if (Master != null)
                     {
                         printTable.tmp = Master.DeepClone();
                         // For a typed-in fast-food number, the printed table number is replaced
                         // by takecode on the printing copy only.
                         if (printTable.tmp.tablenobyinput == 1)
                         {
                             printTable.tmp.tableno = printTable.tmp.takecode;
                         }
                         printTable.tmp.Showdate = DateTime.Now;
                     }

                     PayMasterDto payMasterDto = new PayMasterDto();
                     var ptView = new PrintPreView(printTable, this.DataContext, payMasterDto);
                     var printPreViewModel = (PrintPreViewModel)ptView.DataContext;
                     // With PrintDestopOpen set to "1", the preview window is shown modally on
                     // this thread. Otherwise CallPrint prints straight away and the window's
                     // printList is cleared without ever being shown.
                     if (CommBusiness.tablePrefix.PrintDestopOpen == "1")
                     {
                         ptView.ShowDialog();
                     }
                     else
                     {
                         printPreViewModel.CallPrint(Master, DetailList, salePaywaylist);
                         ptView.printList.Clear();
                     }
                 }));
            printThread.SetApartmentState(ApartmentState.STA);
            printThread.IsBackground = true;
            printThread.Start();
        }
        #endregion

        /// <summary>
        /// A detail with id 0 always passes. A detail with another id is refused with a warning
        /// (-1) while IsEditSpecialNote reports true; otherwise the result is 1.
        /// </summary>
        private int CheckDetail(t_sale_detail_tmpDto newDetailTmp)
        {
            if (newDetailTmp.id == 0)
            {
                return 1;
            }
            var detailNotes = IsEditSpecialNote();
            if (detailNotes)
            {
                CMessageBox.Show(ConstantMessages.OrderDetailWarning, CMessageBoxButton.Close);
                return -1;
            }
            return 1;
        }

        #region 会员功能
        /// <summary>
        /// Toggles the member. With no member, a card is read; with one, the cashier confirms
        /// cancelling. A read that returns 2 (a new member applied) or a cancel sets iscancel. For
        /// dine-in (FastFoodFlag 0) that then writes the table master back with only its saved
        /// details (id above 0), and a failed write is shown in a message box.
        /// </summary>
        private void Member4Sale()
        {
            bool iscancel = false;
            if (Member == null)
            {
                if (MemberRead() == 2)
                {
                    iscancel = true;
                }
            }
            else
            {
                if (CMessageBox.Show("是否取消本次会员购买操作？", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return;
                }
                MemberCancel();
                iscancel = true;
                Log4NetService.NotesToFile("会员刷卡取消才操作时的主单=");
            }
            if (iscancel)
            {
                if (this.FastFoodFlag == 0)
                {
                    var detailList = this.DetailList.Where(x => x.id > 0)?.ToList();
                    var updaeRet = hostTableMasterTmpBusiness.upSaleMasterTmp(this.CurrentTable, detailList, true);
                    if (!updaeRet.Success)
                    {
                        CMessageBox.Show(updaeRet.Message, CMessageBoxButton.Close);
                    }
                }

            }
        }

        /// <summary>
        /// Returns -1 when no member comes back from the card read; otherwise it returns what
        /// MemberSale returns.
        /// </summary>
        private int MemberRead()
        {
            var model = MemberManageHelper.MemberRead(OwnerWindow);
            if (model == null)
            {
                return -1;
            }
            return MemberSale(model);

        }

        /// <summary>
        /// Returns -1 for a member that fails the status check. The member info is always
        /// refreshed, but prices are reloaded only when the member changed. Example: current Member
        /// id 5 and a scanned id 5 return 1 without repricing; a different or first member returns
        /// 2.
        /// </summary>
        public int MemberSale(t_vip_infoDto model)
        {

            if ((MemberManageHelper.CheckMemberOkStatus(model)) < 0)
            {
                return -1;
            }
            var retCode = 1;
            if (Member != null)
            {
                if (Member.id == model.id)
                {
                    retCode = 0;
                }
            }

            SetMemberInfo(model);
            if (retCode != 0)
            {
                SaleMemberSetPrice();
                return 2;
            }
            return 1;
        }

        /// <summary>
        /// 设置会员信息
        /// </summary>
        /// <param name="model">会员信息</param>
        public void SetMemberInfo(t_vip_infoDto model)
        {
            if (Member == null)
            {
                Member = new t_vip_infoDto();
            }
            // Member holds a deep copy of the model, and its id, number, name and mobile are
            // copied onto the current master.
            Member = model.DeepClone();
            CurrentTable.tmp.vipid = Member.vipid;
            CurrentTable.tmp.vipno = Member.vipno;
            CurrentTable.tmp.vipname = Member.vipname;
            CurrentTable.tmp.vipmobile = Member.mobile;
        }
        /// <summary>
        /// 开卡消费取消
        /// </summary>
        private void MemberCancel()
        {
            // Clears the member and its four master fields, then reprices with Member null.
            Member = null;
            CurrentTable.tmp.vipid = "";
            CurrentTable.tmp.vipno = "";
            CurrentTable.tmp.vipname = "";
            CurrentTable.tmp.vipmobile = "";
            SaleMemberSetPrice();
        }
        /// <summary>
        /// Reloads every line's price for the current Member, walking the list from last to first,
        /// then recomputes the master totals.
        /// </summary>
        private void SaleMemberSetPrice()
        {
            for (int i = DetailList.Count() - 1; i >= 0; i--)
            {
                cg5DH6lbGH.ReloadPrice(DetailList[i], Member, true);
            }
            CalcMasterTotal();
        }
        #endregion

        #region 快餐

        /// <summary>
        /// 快餐台号指定
        /// </summary>
        private void InputFastFoodTakeCode()
        {
            // The dialog is given CheckFastFoodTableNoInput to validate what the cashier types.
            var numberview = new PosInputNumberView(EnumPosInputNumberViewType.FastFoodTableNo, CheckFastFoodTableNoInput);
            var ret = numberview.ShowDialog(OwnerWindow);
            // Only an explicit false result cancels here.
            if (ret == false)
            {
                return;
            }
            var numberviewModel = (PosInputNumberViewModel)numberview.DataContext;
            FastFoodTableNo = numberviewModel.NumberText;
            // The flag marks the number as typed in. Payment then copies it into takecode, and
            // Print uses it as the table number.
            CurrentTable.tmp.tablenobyinput = 1;

        }

        /// <summary>
        /// Accepts only input that passes IsNumeric and has at most 4 characters. Example: "12345"
        /// is refused for length, while "0123" passes the length check. Returns 1 or -1.
        /// </summary>
        private int CheckFastFoodTableNoInput(string TableNo)
        {
            if (!CommBusiness.IsNumeric(TableNo))
            {
                CMessageBox.Show("快餐台号必须为正整数", CMessageBoxButton.Close);
                return -1;
            }
            if (TableNo.Length > 4)
            {
                CMessageBox.Show("快餐台号长度不能超过4", CMessageBoxButton.Close);
                return -1;
            }
            return 1;
        }
        #endregion

        #region 扫码
        /// <summary>
        /// The code type decides the path. A product barcode is looked up directly, with a bind
        /// search as fallback, and the dish is added with quantity 1. A banquet code starts quick
        /// scan payment. A WeChat pay code needs online mode and WXMemberCodeAutoPay not set to
        /// false. Unknown types are ignored.
        /// </summary>
        public void CalulateBarcode(string code)
        {
            Log4NetService.NotesToFile("条码：" + code);
            var codeType = bRkDOrRu57.GetCodeType(code);
            switch (codeType)
            {
                case EnumBarcode.ProductCode:
                    var productDto = productBusiness.QueryProductByBarcode(code);
                    if (productDto == null)
                    {
                        BindProductCommand(code);
                    }
                    else
                    {
                        ProductCommand(productDto, 1);
                    }
                    break;
                case EnumBarcode.Banquet:
                    BanquetCodeCommand(code);
                    break;
                case EnumBarcode.WXPayCode:
                    if (!CommBusiness.systemParam.IsOnline)
                    {
                        CMessageBox.Show(Constants.OfflineExecutionWaning, CMessageBoxButton.Close);
                        return;
                    }
                    if (CommBusiness.cashRegisterParam.WXMemberCodeAutoPay == Constants.STRING_FALSE)
                    {
                        CMessageBox.Show(ConstantMessages.WXMemberCodeAutoPay, CMessageBoxButton.Close);
                        return;
                    }
                    SearchAndWXMemberPayCodeCommand(code);
                    break;
                default:
                    return;
            }
        }

        private void BindProductCommand(string tiaoma)
        {
            // The third element of ArrayData carries the matched product list.
            var resultProdlist = productBusiness.GetBindProductList(null, tiaoma, 200,
              1, 0, 0);
            if (!resultProdlist.Success)
            {
                return;
            }
            if (resultProdlist.ArrayData == null)
            {
                return;
            }
            var findproducts = ((object[])resultProdlist.ArrayData)[2] as List<t_bi_productDto>;
            if (findproducts == null || findproducts.Count() <= 0)
            {
                CMessageBox.BeepShow("未找到条码为【" + tiaoma + "】的菜品信息");
                return;
            }
            // A single match is added directly. With several, a picker is shown only when
            // SelectLike is not "1"; otherwise nothing is added.
            if (findproducts.Count() == 1)
            {
                ProductCommand(findproducts[0], 1);
            }
            else
            {
                if (CommBusiness.orderDishesParam.SelectLike != "1")
                {
                    var view = new PosSelectProductView(findproducts);
                    var ret = view.ShowDialog();
                    if (ret == true)
                    {
                        PosSelectProductViewModel dataModel = (PosSelectProductViewModel)view.DataContext;
                        ProductCommand(dataModel.SelectProduct, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Needs QuickScanPay set to "1" and a supported payment platform. isPaying is set around
        /// Payment(2, code), so scans arriving while that payment is running are dropped. An
        /// exception is logged and the flag is cleared again.
        /// </summary>
        private void BanquetCodeCommand(string tiaoma)
        {
            if (CommBusiness.cashRegisterParam.QuickScanPay != "1")
            {
                CMessageBox.Show(ConstantMessages.NotCanPayCodeInfo, CMessageBoxButton.Close);
                return;
            }
            if (CommBusiness.PaymentPlat == EnumPaymentPlatForm.NotSupport)
            {
                CMessageBox.Show(ConstantMessages.PayFlatError, CMessageBoxButton.Close);
                return;
            }
            if (isPaying)
            {
                return;
            }
            isPaying = true;
            try
            {
                Payment(2, tiaoma);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("执行快捷扫码支付异常：" + ex.ToString());
            }
            isPaying = false;
        }

        /// <summary>
        /// 手机端，或者移动巴枪扫描会员码，快速结账
        /// </summary>
        /// <param name="tiaoma"></param>
        private void SearchAndWXMemberPayCodeCommand(string tiaoma)
        {
            // Works only in fast-food mode with lines on the order, and checks online status
            // again.
            if (FastFoodFlag == 0)
            {
                return;
            }
            if (DetailList.Count() <= 0)
            {
                return;
            }
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, CMessageBoxButton.Close);
                return;
            }
            var member = MemberManageHelper.QueryMember(tiaoma, this.OwnerWindow);
            if (member == null)
            {
                return;
            }
            // The member is applied, and the order repriced if the member changed, before the VIP
            // payway is looked up. If that payway is missing, the member stays attached to the
            // order.
            if (MemberSale(member) < 0)
            {
                return;
            }

            var payway = VfRDoZgPYe.QueryPayway(Constants.PAY_VIP);
            if (payway == null)
            {
                CMessageBox.Show(ConstantMessages.PayWayUnVerified, CMessageBoxButton.Close);
                return;
            }
            if (isPaying)
            {
                return;
            }
            isPaying = true;
            try
            {
                // Runs member signature pay (case 6) under the same isPaying guard as quick scan
                // payment.
                Payment(6, "", payway);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("执行快捷会员码支付异常：" + ex.ToString());
            }
            isPaying = false;
        }
        #endregion

    }
}
