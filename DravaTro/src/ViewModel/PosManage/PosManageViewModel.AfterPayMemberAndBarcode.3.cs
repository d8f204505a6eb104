/*
 * Runs checkout and barcode handling for the point-of-sale screen. CashierCommand checks the
 * order, works on deep copies of the current table and its lines, computes totals and a bill
 * number, then hands off to PosPay by a mode number. PosPay opens the cash, online or member
 * payment flow, and most routes end in PayPayWay, which builds the payway rows, saves, uploads,
 * resets the screen through PayOrderUpload and prints. Scanned codes enter through
 * CalulateBarcode, which either adds a product or starts mode 2 (scan pay) or mode 6 (member
 * card), with the isPaying flag blocking a second payment while one is running. Member methods
 * attach or clear a member and reprice the lines, and the fast-food methods read and check a typed
 * call number.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using AutoMapper;
using DravaTro.ViewModel.PayManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using GalaSoft.MvvmLight.Command;
using Models.ClientModels;
using Models.DtoModels;
using Models.PayModels;
using Models.PrintModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using DravaTro.View.PayManage;
using DravaTro.View.PosManage;



namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel:BaseViewModel
    {

        #region 点击结算
        /// <summary>
        /// 结算
        /// </summary>
        private void CashierCommand(int a,string ScannerCode ="",t_bi_paywayDto membergetpayway=null)
        {
            // Mode 1 (cash) skips this check; every other mode needs a successful sign-in for
            // online payment, and otherwise the method stops after writing only a log line, with
            // no message shown.
            if (a != 1 && !(CommBusiness.WhechatPayCheckSignSuccess))
            {
                Log4NetService.NotesToFile("扫码支付不可用！微信支付、银联支付无法上传签到信息，请使用现金支付，并联系管理员更改设置！");
                return;
            }
            // An order with no lines is dropped silently after the permission check.
            if (!UserAuthManageHelper.CheckMenuAuth("结账键", this.OwnerWindow)) return;
            if (DetailList.Count() <= 0) return;


            //检验结账必要条件
            BusunessResult checkbase = MustHelper.PayCheckMust(FastFoodFlag, CurrentTable, DetailList, 1);
            // A failed check only blocks checkout when ischeckmust is set, and even then the user
            // can press OK to go on anyway.
            if (!checkbase.Success && ischeckmust)
                {
                    if (CMessageBox.Show("警告：菜品或台位数据异常" + System.Environment.NewLine + checkbase.Message, "提示",
                        CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                    {
                        return;
                    }
                }

            if (FastFoodFlag == 1)
            {
                // The typed call number is written to the live table before it is cloned below, so
                // the clone carries it into payment.
                CurrentTable.tmp.takecode = FastFoodTableNo;
                if (PosManageHelper.CheckFastFoodTableNo(CurrentTable.tmp, OwnerWindow) < 0)
                {
                    return;
                }
            }
            // Gift checks, totals and the bill number below change only these copies, so a payment
            // that is cancelled leaves the live table and DetailList as they were.
            tableMasterTmpDto currenttable = CurrentTable.DeepClone();
            List<t_sale_detail_tmpDto>  detaillist = DetailList.ToList().DeepClone();

            //赠送验证
            PromotionsHelper.GetPresent(detaillist, currenttable);
            //检测商品档案报警
            BusinessResult productWarnResult = PosManageHelper.CheckProductWarn(detaillist, true, false);
            // A failed product warning check stops checkout before totals or a bill number are
            // made.
            if (productWarnResult.Success == false)
            {
                return;
            }
            List<t_productwarn_detail_tmpDto> productwarndetaillist = null;
            if (productWarnResult.Data != null)
            {
                // Warning rows are kept here and written only after PosPay returns without
                // throwing. This also happens when a dialog was cancelled and nothing was paid.
                productwarndetaillist = (List<t_productwarn_detail_tmpDto>)productWarnResult.Data;
            }
            //计算结算
            WQuqOUZTgv.MasterCalc(currenttable, detaillist);
            //获取当前结账流水号
            currenttable.tmp.billno = CommBusiness.GetCurrentBillNo();

            currenttable.tmp.Dueinamt = currenttable.tmp.Dueinamt;
                                    
            
            try
            {
                    // The a, ScannerCode and membergetpayway arguments pass straight through;
                    // membergetpayway is needed by modes 4, 5 and 6.
                    PosPay(a, currenttable, detaillist, ScannerCode,membergetpayway); //正常支付                  
               

                //根据检测商品档案报警数据修改
                if (productwarndetaillist != null && (productwarndetaillist.Count()) > 0)
                {
                    IProductWarnBusiness productWarnBusiness = new ProductWarnBusiness();
                    productWarnBusiness.ReplaceProductWarnListEntrance(productwarndetaillist, true);
                }

            }
            catch (Exception ex)
            {
                // The full exception text goes to the log, and the user sees only the message.
                Log4NetService.NotesToFile("保存DT异常" + ex.ToString());
                CMessageBox.Show("保存支付异常：" + ex.Message);
            }
            // This runs on every path that reaches it, including a cancelled dialog or a caught
            // exception.
            CreateNewModel();
        }






        #endregion

        #region 正常支付
        /// <summary>
        /// 处理支付
        /// </summary>
        /// <param name="a"></param>
        /// <param name="table"></param>
        /// <param name="detail"></param>
        private void PosPay(int a ,tableMasterTmpDto table, List<t_sale_detail_tmpDto> detail,string ScannerCode="",t_bi_paywayDto membergetpayway=null)
        {
            Log4NetService.NotesToFile("打开支付页面，开始结算");
            // Set only on routes that reach a saved payment, so cancelled or rejected payments
            // write no print log at the end.
            bool checktosaveprintlog = false;
            switch (a)
            {
                case 1: //现金支付
                    {
                        // The dialog receives the cloned table and lines plus a separate deep copy
                        // of the live DetailList.
                        PayManageView payManageViews = new PayManageView(table, detail, DetailList.DeepClone(), EnumPayType.Pay);
                        var result = payManageViews.ShowDialog(OwnerWindow);
                        if (result == true)
                        {


                            // The cash route does not call PayPayWay; the saved master and payway
                            // rows are read back from the dialog's view model.
                            PayManageViewModel payManage = (PayManageViewModel)payManageViews.DataContext;
                            // The log entry has to be added before PayOrderUpload, which uploads
                            // the log list and then clears it.
                            kt2vhARL4n.Add(qehqq71UYr.NewPayLog(payManage.Master, payManage.SalePaywaylist, EnumOrderLogType.PayOkLog));
                            PayOrderUpload();
                            SetSettleAmtInfo(payManage.Master, payManage.SalePaywaylist);
                            checktosaveprintlog = true;
                            //打印
                            Print(payManage.Master, payManage.DetailList, payManage.SalePaywaylist);
                        }
                        break;
                    }
                case 2: //扫码支付或手动支付
                    {
                        // A due amount of zero or less skips the dialog, and nothing is saved.
                        if (table.tmp.ShowDueinamt > 0)
                        {
                            // The due amount is captured before the dialog opens and becomes the
                            // paid amount passed to PayPayWay.
                            decimal showdueinamt =table.tmp.ShowDueinamt;                           
                            PayOnlineView payOnlineView = new PayOnlineView(showdueinamt, table.tmp.billno, detail.ToObservableCollection(), ScannerCode);
                            PayOnlineViewModel payOnlineViewModel = (PayOnlineViewModel)payOnlineView.DataContext;


                            var result = payOnlineView.ShowDialog(OwnerWindow);
                            // The payment is saved when the dialog returns true or when it has set
                            // ReturnPayway, even if it was closed some other way.
                            if (result == true || payOnlineViewModel.ReturnPayway != null)
                            {
                                checktosaveprintlog = true;
                                t_bi_paywayDto changePayway = payOnlineViewModel.ReturnPayway;
                                //保存支付
                                PayPayWay(table, changePayway, showdueinamt);
                            }
                        }
                        break;
                    }
                case 3: //手动支付
                    {
                        if (table.tmp.ShowDueinamt > 0)
                        {
                            decimal showdueinamt = table.tmp.ShowDueinamt;
                            // This matches mode 2, except that no scanned code is passed to the
                            // dialog.
                            PayOnlineView payOnlineView = new PayOnlineView(showdueinamt, table.tmp.billno, detail.ToObservableCollection(), "");
                            PayOnlineViewModel payOnlineViewModel = (PayOnlineViewModel)payOnlineView.DataContext;


                            var result = payOnlineView.ShowDialog(OwnerWindow);
                            if (result == true || payOnlineViewModel.ReturnPayway != null)
                            {
                                checktosaveprintlog = true;
                                t_bi_paywayDto changePayway = payOnlineViewModel.ReturnPayway;
                                //保存支付
                                PayPayWay(table, changePayway, showdueinamt);
                            }                            
                        }
                        break;
                    }
                case 4: //会员支付  扫码支付
                    {
                         decimal dueinamt = table.tmp.ShowDueinamt;
                        //验证会员限购
                        if (MemberManageHelper.CheckMemberSaleLimit(table.tmp, Member, null, dueinamt) < 0)
                        {
                            return;
                        }
                        // Mode 4 passes true as the last argument and mode 6 passes false; the
                        // rest of the two routes is the same.
                        if (PayManageHelper.MemberPayFinal(Member,dueinamt, OwnerWindow, table.tmp.billno, membergetpayway, true) <= 0)
                        {
                            return;
                        }                     

                        checktosaveprintlog = true;
                        //支付
                        PayPayWay(table, membergetpayway, dueinamt);

                        break;
                    }
                case 5://掌贝直连代付
                    {
                        checktosaveprintlog = true;
                        //支付 
                        PayPayWay(table, membergetpayway, membergetpayway.payamt);
                        break;
                    }
                case 6: //会员支付  手动支付
                    {
                        decimal dueinamt = table.tmp.ShowDueinamt;
                        //验证会员限购
                        if (MemberManageHelper.CheckMemberSaleLimit(table.tmp, Member, null, dueinamt) < 0)
                        {
                            return;
                        }
                        if (PayManageHelper.MemberPayFinal(Member, dueinamt, OwnerWindow, table.tmp.billno, membergetpayway, false) <= 0)
                        {
                            return;
                        }
                        checktosaveprintlog = true;

                        //支付
                        PayPayWay(table, membergetpayway, dueinamt);
                        break;
                    }
            }
            // The log is written for the cloned table and lines that CashierCommand built, not for
            // the live, already reset state.
            if (checktosaveprintlog)
            {
                //记录二维码打印
                G32qrOiBEn.SavePrintLog(table, detail);
            }
        }
        #endregion

        #region 支付操作

        /// <summary>
        /// Payway rows are built into a fresh collection. A rounding-off row comes first, then the
        /// row for the chosen payway.
        /// </summary>
        private void PayPayWay(tableMasterTmpDto table, t_bi_paywayDto payway, decimal paymoney)
        {
            var paywaylist = new ObservableCollection<t_sale_paywayDto>();
            var master = table.tmp;

            //如果有抹零设置先抹零

            if (master.RemoveZero != 0)
            {
                //查询抹零方式信息
                var removepay = R7ZqsjsLg4.QueryPayway(Constants.PAY_REMOVE);
                if (removepay != null)
                {

                    // The rounding-off row is booked at master.RemoveZero with a difference of 0.
                    paywaylist = R7ZqsjsLg4.InsertSalePaywayDto(master.saleid, removepay, master.RemoveZero, 0, paywaylist);
                }
                else
                {
                    Log4NetService.NotesToFile("获取抹零方式时为空信息！zz99");
                }
            }

            decimal disPayReal = 0;
            // Only payways with changeflag 1 record overpayment. For example, paymoney 100 against
            // Showamt 88.5 gives disPayReal 11.5, which is stored on the payway row.
            if (payway.changeflag == 1 && paymoney > master.Showamt)
            {
                //扣款实际金额差额(用于微信退还多余金额)
                disPayReal = paymoney - master.Showamt;
            }
            // InsertSalePaywayDto returns the collection, which is assigned back so that the
            // rounding-off row and this row stay together.
            paywaylist = R7ZqsjsLg4.InsertSalePaywayDto(master.saleid, payway, paymoney, disPayReal, paywaylist);

            //重新计算

            master = R7ZqsjsLg4.PayCalculation(master, payway, paymoney);
            //保存
            R7ZqsjsLg4.SavePayInfo(master, DetailList.ToObservableCollection(), paywaylist);
            kt2vhARL4n.Add(qehqq71UYr.NewPayLog(master, paywaylist, EnumOrderLogType.PayOkLog));
            // The lines are copied for printing before PayOrderUpload clears DetailList; without
            // this copy the receipt would have no lines.
            List<t_sale_detail_tmpDto> printdetaillist = DetailList.ToList();
            PayOrderUpload();

            //修改当前餐台信息
            SetSettleAmtInfo(master, paywaylist);


            //打印
            Print(master, printdetaillist, paywaylist);
        }
        #endregion

        #region 刷新相关结账按钮和日志

        /// <summary>
        /// Uploads pending orders and the order log, then resets the screen to an empty order.
        /// Callers add their pay log entry before calling it and print afterwards from copies they
        /// kept.
        /// </summary>
        private void PayOrderUpload()
        {
            ComBusinessLayer.WebApiBusiness.UpSaleOrderBusiness.Run();
            //推送日志
            ComBusinessLayer.WebApiBusiness.UpSaleOrderBusiness.UpOrderLog(kt2vhARL4n);
            //缓存清空并重新获取
            Log4NetService.NotesToFile("做结账上传");
            CurrentTable = new tableMasterTmpDto();
            DetailList.Clear();
            // A new master from WQuqOUZTgv.NewMaster replaces the blank one, so the next order
            // starts with a prepared header.
            CurrentTable.tmp = WQuqOUZTgv.NewMaster();
            CurrentDetail = null;
            // Clearing Member means the next order starts with no member prices.
            this.Member = null;
            kt2vhARL4n.Clear();
            ActionDetailSwitchToNewChecked();
        }
        #endregion



        #region 设置当前餐台结算信息
        /// <summary>
        /// 设置当前餐台结算信息
        /// </summary>
        /// <param name="master"></param>
        /// <param name="paywayList"></param>
        private void SetSettleAmtInfo(t_sale_master_tmpDto master, ObservableCollection<t_sale_paywayDto> paywayList)
        {
            // SettleAmtInfo is the summary the screen shows for the sale just paid.
            SettleAmtInfo = PosManageHelper.ShowSettleAmtInfo(master, paywayList);
        }
        #endregion
        #region 打印一整桌

        /// <summary>
        /// 打印一整桌
        /// </summary>
        /// <param name="Master"></param>
        /// <param name="DetailList"></param>
        public void Print(t_sale_master_tmpDto Master, List<t_sale_detail_tmpDto> DetailList, ObservableCollection<t_sale_paywayDto> salePaywaylist)
        {
            //是否小票打印,打印整桌
            if (CommBusiness.GetParameterValue("PayoutPrinterState", "") == "1")
            {
                // The payway rows are passed as a list, or as null when no collection was given.
                object[] query = new object[] { Master, DetailList, salePaywaylist?.ToList() };

                // The receipt is print job code 2; only this stage reports a failure to the user.
                BusinessResult BusResult = zrJqMIuq6Y.PrintAllTicketInfo(2, null, null, query);
                if (!BusResult.Success)
                {
                    CMessageBox.Show("打印错误：" + BusResult.Message);
                }
            }


            //是否厨打打印所有未上单商品
            if (CommBusiness.systemParam.StoreInfo.miniverflag == 2)
            {
                if (DetailList.Where(t => t.upflag == 0) != null)
                {
                    if (DetailList.Where(t => t.upflag == 0).Count() > 0)
                    {
                        object[] query = new object[] { Master, DetailList.Where(t => t.upflag == 0).ToList() };
                        BusinessResult BusResult = zrJqMIuq6Y.PrintAllTicketInfo(15, null, null, query);
                    }
                }
            }

            //单品整单商品打印
            if (DetailList.Where(t => t.hang_uuid == null) != null)
            {
                if (DetailList.Where(t => t.hang_uuid == null).Count() > 0)
                {
                    foreach (var detail in DetailList.Where(t => t.hang_uuid == null))
                    {
                        object[] query = new object[] { Master, detail };
                        var result = zrJqMIuq6Y.PrintAllTicketInfo(14, null, null, query);
                    }

                  }
            }
          


        }
        #endregion

        #region 扫码点菜 条码操作



        /// <summary>
        /// 条码操作基类
        /// </summary>
        /// <param name="code"></param>
        public void CalulateBarcode(string code)
        {

            Log4NetService.NotesToFile("屏幕监听到扫码信息============" + code);
            EnumBarcode codetype = pZhqeVPya4.GetCodeType(code);
            switch (codetype)
            {
                case EnumBarcode.Product:
                    {

                        // An exact barcode match is tried first; SelectProductByBarCode is used
                        // only when nothing matches.
                        t_bi_productDto model = productBusiness.QueryProductByBarcode(code);
                        if (model != null)
                        {
                            ProductCommand(model);
                        }
                        else SelectProductByBarCode(code);
                        break;
                    }
                case EnumBarcode.CurrentPay:
                    {
                        ScanCodeToPay(code);
                        break;
                    }
                case EnumBarcode.IcCard:
                    {
                        // Card payment needs the system to be online and the WXMemberCodeAutoPay
                        // setting to equal the enum value 是 written as a string.
                        if (!CommBusiness.systemParam.IsOnline)
                        {
                            CMessageBox.Show(Constants.OfflineExecutionWaning);
                            return;
                        }
                        if (CommBusiness.cashRegisterParam.WXMemberCodeAutoPay != ((int)EnumWXMemberCodeAutoPay.是).ToString())
                        {
                            CMessageBox.Show(ConstantMessages.WXMemberCodeAutoPay);
                            return;
                        }
                        IcCardToPay(code);
                        break;
                    }
            }
        }
        #endregion

        #region 扫码点菜



        /// <summary>
        /// 扫码点菜
        /// </summary>
        /// <param name="barcode"></param>
        private void SelectProductByBarCode(string barcode)
        {
          

            // The call passes null, the barcode, 200 and 1, and the product list is then read from
            // slot 2 of the returned ArrayData array.
            var result = productBusiness.GetBindProductList(null, barcode, 200, 1);

            if (!result.Success)
            {
                return;
            }
            if (result.ArrayData == null)
            {
                return;
            }
            List<t_bi_productDto> productList = (List<t_bi_productDto>)((object[])result.ArrayData)[2];
            if (productList == null || productList.Count() <= 0)
            {
                // An empty result beeps and names the barcode.
                CMessageBox.BeepShow("没有条码为：" + barcode + "的商品!");
                return;
            }
            //查询到一个商品直接扫点
            if (productList.Count() == 1)
            {
                // A single match is added straight away, without asking.
                ProductCommand(productList[0]);
            }   //扫码选择列表开关    
            else if (CommBusiness.orderDishesParam.SelectLike == ((int)EnumSelectProductByBarCodeLike.开启).ToString())
            {
                PosSelectProductView posSelectProductView = new PosSelectProductView(productList);
                // This dialog opens without an owner window, unlike the other dialogs in this
                // code.
                var checkot = posSelectProductView.ShowDialog();
                if (checkot == true)
                {
                    PosSelectProductViewModel posSelectProductViewModel = (PosSelectProductViewModel)posSelectProductView.DataContext;
                    //扫码点击上菜
                    ProductCommand(posSelectProductViewModel.SelectProduct);
                }
            }
        }
        #endregion

        #region 会员扫码支付

        /// <summary>
        /// Pays the current order with a member card in mode 6. It only works in fast-food mode
        /// (FastFoodFlag not 0) with at least one line and while online.
        /// </summary>
        private void IcCardToPay(string code)
        {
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
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            //会员卡查询
            t_vip_infoDto memberCardModel = MemberManageHelper.QueryMember(code, this.OwnerWindow);
            if (memberCardModel == null)
            {
                return;
            }
            // The member is attached and the lines are repriced before the payway lookup and the
            // isPaying check. A scan that is then refused still leaves the member set on the
            // order.
            MemberSale(memberCardModel);

            t_bi_paywayDto membercardModel = R7ZqsjsLg4.QueryPayway(Constants.PAY_VIP);
            if (membercardModel == null)
            {
                CMessageBox.Show("没有找到会员支付方式！");
                return;
            }

            // isPaying blocks a second scan from starting a payment while one is running, and it
            // is reset after the try/catch whether or not an exception occurred.
            if (isPaying)
            {
                return;
            }
            isPaying = true;
            try
            {
                CashierCommand(6, "", membercardModel);
            }
            catch (Exception e)
            {
                // CashierCommand catches its own errors around PosPay, so this catch covers
                // failures in the steps before that.
                Log4NetService.NotesToFile("支付方式异常" + e.ToString());
            }

            isPaying = false;
        }
        #endregion

        #region 条码支付
        /// <summary>
        /// 扫码支付
        /// </summary>
        /// <param name="code"></param>
        private void ScanCodeToPay(string code)
        {
            // Quick scan pay must be enabled, matching the enum value 是 written as a string, and a
            // payment platform must be chosen.
            if (CommBusiness.cashRegisterParam.QuickScanPay != ((int)EnumQuickScanPay.是).ToString())
            {
                CMessageBox.Show(ConstantMessages.NotCanPayCodeInfo);
                return;
            }
            if (CommBusiness.PaymentPlat == EnumPaymentPlatForm.不启用支付)
            {
                CMessageBox.Show(ConstantMessages.PayFlatError);
                return;
            }
            if (isPaying)
            {
                return;
            }
            isPaying = true;
            try
            {

                CashierCommand(2, code);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("扫码支付异常" + e.ToString());
            }

            isPaying = false;
        }

        #endregion



        /// <summary>
        /// 无法点餐和无法结账提示
        /// </summary>
        /// <returns></returns>
        private int CheckOrderYesOrNo(t_sale_detail_tmpDto model)
        {
            // A line with id 0 is accepted without asking whether the order is paid.
            if (model.id == 0)
            {
                return 1;
            }
            if (IsPay())
            {
                CMessageBox.Show(ConstantMessages.OrderDetailWarning);
                return -1;
            }

            return 1;
        }

        #region 刷新当前菜品到整单
        /// <summary>
        /// Toggles the member on the current order and saves the result. Without a member it reads
        /// one; with a member it asks for confirmation and clears it.
        /// </summary>
        private void UpToMasterValueCommand()
        {

            bool removemember = false;
            //无会员的直接执行
            if (Member == null)
            {
                var result = MemberScan();
                // When Member is null, MemberSale can only return -1 or 2, so a save happens only
                // after a member was really attached.
                if (result == 2)
                {
                    removemember = true;
                }
            }
            else
            {
                if (CMessageBox.Show("是否取消会员资料？取消会员资料将刷新菜品价格及积分信息！", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return;
                }

                ClearMember();
                removemember = true;
            }

            if (removemember)
            {
                // Only lines whose discardflag is 0 go to upSaleMasterTmp, and a failed save shows
                // its message.
                var detaillist = DetailList.Where(t => t.discardflag == 0);
                List<t_sale_detail_tmpDto> updatelist = detaillist?.ToList();
                BusinessResult saveResult = HFZqhjHIbm.upSaleMasterTmp(CurrentTable, updatelist, true);
                if (!saveResult.Success)
                {
                    CMessageBox.Show(saveResult.Message);
                }
            }
        }
        #endregion

        #region 会员操作

        /// <summary>
        /// 读取会员并设置到当前单
        /// </summary>
        /// <returns></returns>
        private int MemberScan()
        {
            t_vip_infoDto model = MemberManageHelper.MemberRead(OwnerWindow);
            if (model == null)
            {
                return -1;
            }
            return MemberSale(model);
        }

        /// <summary>
        /// 设置会员，会员变更时刷新菜品价格
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int MemberSale(t_vip_infoDto model)
        {
            if (MemberManageHelper.CheckMemberOkStatus(model) < 0)
            {
                return -1;
            }
            int changed;
            if (Member != null && Member.id == model.id)
            {
                changed = 0;
            }
            else
            {
                changed = 1;
            }
            SetMemberInfo(model);
            if (changed != 0)
            {
                ReloadDetailPrice();
                return 2;
            }
            return 1;
        }

        /// <summary>
        /// 设置当前会员信息
        /// </summary>
        /// <param name="model"></param>
        public void SetMemberInfo(t_vip_infoDto model)
        {
            if (Member == null)
            {
                Member = new t_vip_infoDto();
            }
            // A deep copy is stored, so later changes to the caller's model do not reach the
            // order. Four fields are copied into the table header.
            Member = model.DeepClone();
            CurrentTable.tmp.vipid = Member.vipid;
            CurrentTable.tmp.vipno = Member.vipno;
            CurrentTable.tmp.vipname = Member.vipname;
            CurrentTable.tmp.vipmobile = Member.mobile;
        }

        /// <summary>
        /// 清除当前会员信息
        /// </summary>
        private void ClearMember()
        {
            // The header fields are set to empty strings, and the lines are then repriced with no
            // member.
            Member = null;
            CurrentTable.tmp.vipid = "";
            CurrentTable.tmp.vipno = "";
            CurrentTable.tmp.vipname = "";
            CurrentTable.tmp.vipmobile = "";
            ReloadDetailPrice();
        }

        /// <summary>
        /// 刷新菜品价格并重新计算整单
        /// </summary>
        private void ReloadDetailPrice()
        {
            // Each line is repriced with the current Member, which may be null, before
            // CalcMasterTotal recomputes the whole order.
            for (int i = DetailList.Count() - 1; i >= 0; i--)
            {
                rhMqE8RU4X.ReloadPrice(DetailList[i], Member, true);
            }
            CalcMasterTotal();
        }
        #endregion



        #region FastFood点餐指示类方法

        /// <summary>
        /// Asks for a call number, checks each entry with CheckFastFoodTableNo, and stores it.
        /// CashierCommand later copies it into takecode.
        /// </summary>
        private void GenerateFastFoodCallNo()
        {
            PosInputNumberView posInputNumberView = new PosInputNumberView(
                EnumPosInputNumberViewType.FastFoodTableNo, CheckFastFoodTableNo);
            var r = posInputNumberView.ShowDialog(this.OwnerWindow);
            if (r == false)
            {
                return;
            }
            PosInputNumberViewModel posInputNumberViewModel = (PosInputNumberViewModel)posInputNumberView.DataContext;
            FastFoodTableNo = posInputNumberViewModel.NumberText;
            // tablenobyinput 1 marks that the number was typed in.
            CurrentTable.tmp.tablenobyinput = 1;
        }

        /// <summary>
        /// Accepts numeric text of at most four characters. For example, "0042" returns 1, while
        /// "12345" and "12a" return -1 after a message.
        /// </summary>
        private int CheckFastFoodTableNo(string paramsNo)
        {

            if (!(CommBusiness.IsNumeric(paramsNo)))
            {
                CMessageBox.Show("只能输入数字！");
                return -1;
            }
            if (paramsNo.Length > 4)
            {
                CMessageBox.Show("最长4位数！");
                return -1;
            }
            return 1;
        }
        #endregion
    }
}
