/*
 * Part of the order-taking view model: it turns scale readings into line quantities, adds
 * compulsory dishes and set-meal components to the order, and submits the order. Weighing either
 * opens a manual dialog or polls the scale up to three times for a stable value. It keeps a
 * running AccuWeight, shared with CommBusiness.CommAccuWeight, so several items weighed on one
 * scale can be charged by difference. FuncCommand is the common path for a new line: stock check,
 * set-meal expansion, merge or add, order log, totals and customer display. SaveOrderCommand
 * validates DetailList, numbers new lines, saves a deep copy of CurrentTable, uploads the
 * collected orderLogList and then fires the success callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using AutoMapper;
using DravaTro.View.PosManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.CommandWpf;
using Models;
using Models.ClientModels;
using Models.DeviceModels;
using Models.DtoModels;
using Models.DtoModels.Setting;
using SeviceLayer;
using StyleCommon;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        #region 商品点菜数量/重量/规格
        /// <summary>
        /// Fills the passed detail's qty from the scale, plus its price and discount in the manual
        /// path, and returns that same object. It returns null when the scale fails to initialise,
        /// a dialog is cancelled or anything throws, so callers must treat null as "do not add".
        /// </summary>
        private t_sale_detail_tmpDto SalePluWeight(t_bi_productDto product, bool clearaccuweight,
            t_sale_detail_tmpDto detail)
        {
            t_sale_detail_tmpDto returndetail;
            try
            {
                if (digitalScaleBusiness.InitElecDev())
                {
                    // Resetting both AccuWeight and CommBusiness.CommAccuWeight makes the next
                    // reading count from zero instead of from the previous item's weight.
                    if (clearaccuweight)
                    {
                        AccuWeight = 0;
                        CommBusiness.CommAccuWeight = 0;
                    }
                    var autogetDetail = detail;
                    // When WeightAuto is "0" the operator confirms the weight in
                    // HandGetWeightView; any other value goes to automatic polling below.
                    if (CommBusiness.digitalScaleParam.WeightAuto == "0")
                    {
                        Log4NetService.NotesToFile("称重-手动获取重量");
                        CurrWeightData.monitorflag = 0;
                        HandGetWeightView getWeightView = new HandGetWeightView(product, CurrWeightData,
                            CurrentTable.tmp.amt, autogetDetail);
                        bool? getWeightViewDialog = getWeightView.ShowDialog();
                        if (getWeightViewDialog == true)
                        {

                            HandGetWeightViewModel handgetviewmodel = (HandGetWeightViewModel)getWeightView.DataContext;
                            // The manual path subtracts the accumulated weight and, with WeightAdd
                            // "1", advances AccuWeight. Example: stable weight 1.20 with AccuWeight
                            // 0.50 gives qty 0.70, and AccuWeight becomes 1.20.
                            autogetDetail.qty = handgetviewmodel.CurrWeightData.ProductsStableWeight - AccuWeight;
                            if (CommBusiness.digitalScaleParam.WeightAdd == "1")
                            {
                                AccuWeight = handgetviewmodel.CurrWeightData.ProductsStableWeight;
                                CommBusiness.CommAccuWeight = AccuWeight;
                            }
                            if (!string.IsNullOrWhiteSpace(CommBusiness.digitalScaleParam.WeightUnit))
                            {
                                Log4NetService.NotesToFile("重量单位:" + CommBusiness.GlobalCurrWeightUnit + "     重量:" +
                                                      autogetDetail.qty);
                            }
                            // Price and discount chosen in the dialog replace the detail's own
                            // values.
                            autogetDetail.rrprice = handgetviewmodel.CurrWeightData.ProductsPrice;
                            autogetDetail.discount = handgetviewmodel.CurrWeightData.discount;
                            returndetail = autogetDetail;
                        }
                        else
                        {
                            returndetail = null;
                        }
                    }
                    else
                    {
                        if (clearaccuweight)
                        {
                            AccuWeight = 0;
                            CommBusiness.CommAccuWeight = 0;
                        }

                        // StartLastWeight starts at 10000 so the first reading normally cannot
                        // count as stable; a value is stable only when two consecutive reads
                        // match.
                        bool getweightflag = true;
                        int datacount = 1;
                        StartLastWeight = 10000;
                        StartWeightVal = 0;
                        // At most three reads, 140 ms apart. Example: 0.50, 0.52, 0.52 is stable
                        // on the third read; 0.50, 0.51, 0.53 never settles, and control falls
                        // through to the dialog below.
                        for (int i = 0; i < 3; i++)
                        {
                            // ElecInitDLL "1" reads through the device DLL;
                            // otherwise the globally kept current weight is used.
                            if (CommBusiness.digitalScaleParam.ElecInitDLL == "1")
                            {
                                StartWeightVal = digitalScaleBusiness.ElecGetWeightDll().ProductsWeight;
                            }
                            else
                            {
                                StartWeightVal = digitalScaleBusiness.getGlobalCurrWeight();
                            }

                            if (StartWeightVal == StartLastWeight)
                            {
                                getweightflag = false;
                                // datacount only feeds the log text.
                                datacount = 0;
                                Log4NetService.NotesToFile("数据稳定+第" + (i + 1) + "次 称重:" + StartWeightVal + "数据稳定" + datacount);
                                break;
                            }
                            else
                            {
                                StartLastWeight = StartWeightVal;
                                Log4NetService.NotesToFile("数据稳定+第" + (i + 1) + "次 称重:" + StartWeightVal + "数据稳定" + datacount);
                                Thread.Sleep(140);
                            }
                        }

                        // A reading is accepted only if it was stable and heavier than the
                        // accumulated weight; by default qty is the full reading.
                        if (getweightflag == false && (StartWeightVal - AccuWeight) > 0)
                        {
                            autogetDetail.qty = StartWeightVal;
                            if (!string.IsNullOrWhiteSpace(CommBusiness.digitalScaleParam.WeightUnit))
                            {
                                Log4NetService.NotesToFile("重量单位:" + CommBusiness.GlobalCurrWeightUnit + "     重量:" +
                                                      autogetDetail.qty);
                            }

                            // With WeightAdd "1", qty becomes the increase and
                            // the accumulator moves up. Example: AccuWeight 0.50 and a reading of
                            // 0.80 give qty 0.30 and AccuWeight 0.80, mirrored to
                            // CommBusiness.CommAccuWeight.
                            if (CommBusiness.digitalScaleParam.WeightAdd == "1")
                            {
                                autogetDetail.qty = StartWeightVal - AccuWeight;
                                AccuWeight = StartWeightVal;
                                CommBusiness.CommAccuWeight = AccuWeight;
                            }
                            returndetail = autogetDetail;
                            return returndetail;
                        }
                        // Reached when polling did not settle or the reading was not above
                        // AccuWeight; the optional message is followed by the waiting dialog.
                        if (CommBusiness.digitalScaleParam.AutoWeightTip == "1")
                        {
                            CMessageBox.ShowOK("自动获取时秤重有波动，请手动称重商品", "提示", 2);
                        }

                        Log4NetService.NotesToFile("称重-自动超时提示手动成功");

                        AutoGetWeightView autoGetWeightView = new AutoGetWeightView(product, CurrWeightData);
                        bool? autogetWeightdia = autoGetWeightView.ShowDialog();
                        if (autogetWeightdia == true)
                        {
                            var autogetWeightModel = (AutoGetWeightViewModel)autoGetWeightView.DataContext;
                            // The quantity comes from CommBusiness.GlobalCurrWeight after the
                            // dialog closes, not from the dialog's view model.
                            autogetDetail.qty = CommBusiness.GlobalCurrWeight;
                            if (CommBusiness.digitalScaleParam.WeightAdd == "1")
                            {
                                // Same difference rule as the polled path: qty is the increase
                                // over AccuWeight, and the accumulator advances to the current
                                // weight.
                                autogetDetail.qty = CommBusiness.GlobalCurrWeight - AccuWeight;
                                AccuWeight = CommBusiness.GlobalCurrWeight;
                                CommBusiness.CommAccuWeight = AccuWeight;
                            }
                            if (!string.IsNullOrWhiteSpace(CommBusiness.digitalScaleParam.WeightUnit))
                            {
                                Log4NetService.NotesToFile("重量单位:" + CommBusiness.GlobalCurrWeightUnit + "     重量:" +
                                                      autogetDetail.qty);
                            }
                            Log4NetService.NotesToFile("称重-最终重量" + autogetDetail.qty);
                            returndetail = autogetDetail;
                        }
                        else
                        {
                            returndetail = null;
                        }
                    }
                }
                else
                {
                    returndetail = null;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the device or the dialogs is logged and shown, and reaches
                // the caller as null.
                Log4NetService.NotesToFile("称重异常:" + ex.ToString());
                CMessageBox.Show(ex.Message, 3, "");
                returndetail = null;
            }
            return returndetail;
        }
        #endregion 商品点菜数量/重量/规格
        #region 必选验证

        /// <summary>
        /// Returns false only when the choice dialog is cancelled. It returns true when nothing is
        /// compulsory or the dialog is confirmed. Fixed items (mustrule 0) are added first here, so
        /// they stay on the order even if the dialog is then cancelled.
        /// </summary>
        public bool MustProcutCheck(string areaid,int personnum, List<t_must_masterDto> mustList = null)
        {
            // Callers may pass a preloaded list; otherwise the list is fetched for the area and
            // the fast-food mode.
            if (mustList == null)
            {
                mustList = MustHelper.GetMustList(areaid, this.FastFoodFlag);
            }
            if (mustList == null || mustList.Count == 0)
            {
                return true;
            }

            foreach (t_must_masterDto masterDto in mustList)
            {
                // mustrule 0 groups are added automatically. Each item gets personnum when
                // musttype is 0, otherwise one of each.
                if (masterDto.mustrule == 0)
                {
                    foreach (var proudctDto in masterDto.mustproductList)
                    {
                        t_bi_productDto product = productBusiness.QueryProduct(proudctDto.productid);
                        if (masterDto.musttype == 0)
                        {
                            this.ProductCommand(product, personnum, true);
                        }
                        else
                        {
                            this.ProductCommand(product, 1, true);
                        }
                    }
                }
            }

            //必点列表
            var notMustList = mustList.Where((p) =>
            {
                // The Where is deferred, so this predicate runs when Count() and ToList() are
                // called, after the automatic additions above. orderqty sums orderqty over items
                // whose inputqty is above zero, and a null product list yields 0.
                var tproList = p.mustproductList?.Where((x) =>
                {
                    return x.inputqty>0;
                })?.ToList();
                decimal orderqty = tproList?.Sum((x) =>
                {
                    return x.orderqty;
                }) ?? 0;
                // musttype 0 scales by head count. Example: two items with orderqty 1 and
                // personnum 3 give orderqty 6.
                if (p.musttype == 0)
                {
                    orderqty = tproList?.Sum((x) =>
                    {
                        return x.orderqty * personnum;
                    }) ?? 0;
                }

                // && binds tighter than ||. Groups kept for the dialog are either mustrule 0 with
                // num not above orderqty, or mustrule 1 with num at least orderqty. Example:
                // mustrule 1, num 8 and orderqty 6 is kept, since 8 - 6 = 2 is not negative.
                return p.mustrule == 0 && p.num <= orderqty || p.mustrule == 1 && p.num - orderqty >= 0;
            });
            if (notMustList != null && notMustList.Count() > 0)
            {
                PosMustProductView posMustProduct = new PosMustProductView(notMustList.ToList(), personnum);
                var diaResult = posMustProduct.ShowDialog(OwnerWindow);
                if (diaResult == true)
                {
                    var mustVm = ((PosMustProductViewModel)posMustProduct.DataContext);

                    // Only items given a positive inputqty in the dialog are added. Each is
                    // converted to a product DTO by DtoMapper and added with that quantity.
                    foreach (var m in mustVm.MustMasterDtoList)
                    {
                        if (m.BindingmustproductList.Any(p => p.inputqty > 0))
                        {
                            foreach (var p in m.BindingmustproductList)
                            {
                                if (p.inputqty > 0)
                                {
                                    t_bi_productDto product = DtoMapper.Convert<t_must_productDto, t_bi_productDto>(p);
                                    this.ProductCommand(product, p.inputqty, true);
                                }
                            }
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same checks as MustProcutCheck but in the opposite order. The choice dialog runs first,
        /// and the fixed mustrule 0 items are added only after it is confirmed or skipped, so
        /// cancelling adds none of them.
        /// </summary>
        public bool POSMustProcutCheck(string areaid, int personnum, List<t_must_masterDto> mustList = null)
        {
            if (mustList == null)
            {
                mustList = MustHelper.GetMustList(areaid, this.FastFoodFlag);
            }
            if (mustList == null || mustList.Count == 0)
            {
                return true;
            }

            //必点列表
            var notMustList = mustList.Where((p) =>
            {
                var tproList = p.mustproductList?.Where((x) =>
                {
                    return x.inputqty > 0;
                })?.ToList();
                decimal orderqty = tproList?.Sum((x) =>
                {
                    return x.orderqty;
                }) ?? 0;
                if (p.musttype == 0)
                {
                    orderqty = tproList?.Sum((x) =>
                    {
                        return x.orderqty * personnum;
                    }) ?? 0;
                }

                return p.mustrule == 0 && p.num <= orderqty || p.mustrule == 1 && p.num - orderqty >= 0;
            });
            if (notMustList != null && notMustList.Count() > 0)
            {
                PosMustProductView posMustProduct = new PosMustProductView(notMustList.ToList(), personnum);
                var diaResult = posMustProduct.ShowDialog(OwnerWindow);
                if (diaResult == true)
                {
                    var mustVm = posMustProduct.DataContext as PosMustProductViewModel;

                    foreach (var m in mustVm.MustMasterDtoList)
                    {
                        if (m.BindingmustproductList.Any(p => p.inputqty > 0))
                        {
                            foreach (var p in m.BindingmustproductList)
                            {
                                if (p.inputqty > 0)
                                {
                                    t_bi_productDto product = DtoMapper.Convert<t_must_productDto, t_bi_productDto>(p);
                                    this.ProductCommand(product, p.inputqty, true);
                                }
                            }
                        }
                    }
                }
                else
                {
                    return false;
                }
            }

            // Fixed groups use the same quantity rule as MustProcutCheck: personnum per item when
            // musttype is 0, else 1.
            foreach (t_must_masterDto masterDto in mustList)
            {
                if (masterDto.mustrule == 0)
                {
                    foreach (var proudctDto in masterDto.mustproductList)
                    {
                        t_bi_productDto product = productBusiness.QueryProduct(proudctDto.productid);
                        if (masterDto.musttype == 0)
                        {
                            this.ProductCommand(product, personnum, true);
                        }
                        else
                        {
                            this.ProductCommand(product, 1, true);
                        }
                    }
                }
            }
            return true;
        }
        #endregion 必选验证
        #region 功能
        /// <summary>
        /// Common path for adding a line. It stops early on a stock warning or on a cancelled or
        /// empty set meal. Otherwise it merges or adds the line, logs it, recalculates totals and
        /// updates the customer display.
        /// </summary>
        private void FuncCommand(t_sale_detail_tmpDto detail)
        {
            // In fast-food mode (FastFoodFlag 1) the stock warning is checked only when warncheck
            // is "1"; in the other mode it is always checked. Only a product with
            // productwarnflag 1 and leftqty at or below zero is refused; a null ProductInfo makes
            // both comparisons false and passes.
            if (FastFoodFlag == 1)
            {
                //警戒库存
                if (CommBusiness.orderDishesParam.warncheck == "1")
                {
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
            //自动配菜
            List<t_bi_comb_setDto> combdetailList = new List<t_bi_comb_setDto>();//自动推荐套餐包含商品集合
            //当前是否套餐点菜
            if (detail.combflag == 1)
            {
                // combtype 0 lets the operator pick components, and cancelling adds nothing. Other
                // types take the product's preset components, and an empty list aborts with a
                // message.
                if (detail.combtype == 0)
                {
                    //选择套餐
                    PosCombSelectView posCombSelectView = new PosCombSelectView(detail,null);
                    var diaResult = posCombSelectView.ShowDialog(OwnerWindow);
                    if (diaResult == true)
                    {
                        PosCombSelectViewModel posCombSelectViewModel = (PosCombSelectViewModel)posCombSelectView.DataContext;
                        combdetailList.AddRange(posCombSelectViewModel.ReturnCombDetailList);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    //系统自动配菜
                    var prolist = productBusiness.GetAutoCombDetailList(detail.productid);
                    if (prolist != null && prolist.Count > 0)
                    {
                        combdetailList.AddRange(prolist);
                    }
                    else
                    {
                        CMessageBox.Show("由于" + detail.productname + "的组合信息未找到子商品无法销售", 3);
                        return;
                    }
                }
                // Component quantities are per set, so they are scaled by the ordered quantity.
                // Example: 2 sets of a meal with inputqty 1 for a drink give inputqty 2.
                foreach (var tcs in combdetailList)
                {
                    tcs.inputqty = detail.qty * tcs.inputqty;
                }
            }
            // Finds the most recent line that matches in better, group, product, set, add-on text,
            // step value and name; only such a line can absorb the new quantity.
            var matchingDetail = DetailList.LastOrDefault(p => p.better == detail.better && p.groupid == detail.groupid && p.productid == detail.productid && p.combid == detail.combid && p.addinfotext == detail.addinfotext && p.ProductInfo.stepvalue == detail.ProductInfo.stepvalue && p.productname == detail.productname);//合并增加plu限制
            // Merging needs AutoAddQty "1", a line that is not a set meal and
            // curflag not 1. The merged line is recalculated, but its price is not reloaded.
            if (CommBusiness.orderDishesParam.AutoAddQty == "1" && detail.combflag != 1 && detail.ProductInfo.curflag != 1 && matchingDetail != null)
            {
                matchingDetail.qty += detail.qty;
                this.CalcDetail(matchingDetail);
            }
            else
            {
                // The price reload sees the table total including this line. Example: table amt 50
                // and line rramt 12 pass 62 along with the member.
                decimal currenttotalamt = CurrentTable.tmp.amt + detail.rramt;
                saleDetailTmpBusiness.ReloadPrice(detail, Member, currenttotalamt);
                this.CalcDetail(detail);
                this.DetailListAdd(detail);
                if (detail.combflag == 1)
                {
                    // Components are added only after the parent line is in DetailList.
                    AddCombDetail(detail, combdetailList);
                }
            }
            // The log records the incoming detail even when it was merged into an existing line.
            this.orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.AddSaleDetail, CurrentTable.tmp, detail));
            this.CalcMasterTotal();//主桌头汇总计算
            ShowLastDetail(detail);
            // DisplayShowAmtType picks what the customer display shows. "0" shows the
            // unit price, "1" shows the table amount read after CalcMasterTotal, and
            // anything else shows this line's amount.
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
            ActionDetailSwitchToNewChecked();
        }
        #endregion 功能
        #region 菜式功能

        /// <summary>
        /// Button commands are bound by name, so commandname must match exactly one parameterless
        /// instance method of this class, public or not. An unknown name does nothing. A method
        /// that needs arguments makes Invoke throw, and overloads make GetMethod throw an ambiguity
        /// error, so renaming or overloading such a method breaks the button.
        /// </summary>
        private void DaCaiCommand(t_bi_button_sortDto datacode)
        {
            MethodInfo method = typeof(PosManageViewModel).GetMethod(datacode.commandname,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(this, null);
            }
        }

        #endregion 菜式功能
        #region 完成点菜

        /// <summary>
        /// Only opens the panel; nothing here closes it.
        /// </summary>
        private void PosMoreOpenCommand()
        {
            if (PosMoreIsOpen == false)
            {
                PosMoreIsOpen = true;
            }
        }
        /// <summary>
        /// Runs its guards in order and returns on the first that fails; nothing is saved until
        /// SaveProduct succeeds.
        /// </summary>
        private void SaveOrderCommand()//下单
        {
            // With ischeckmust set, an order with no positive-quantity line, including an empty
            // one, needs confirmation. An empty list then passes the next check, because Any finds
            // nothing.
            if (!DetailList.Any(p => p.qty > 0) && ischeckmust)
            {
                if (CMessageBox.Show("没有新增菜品！\r\n" + "确定要下单吗？", "", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return;
                }
            }
            // Any line at zero or below blocks the save outright.
            if (DetailList.Any(p => p.qty <= 0))
            {
                CMessageBox.Show(Constants.NumsMustBeLargeThanZero, 3, "");
                return;
            }
            var warnInfo = MustHelper.PayCheckMust(FastFoodFlag, CurrentTable, DetailList, 0);
            // Compulsory-dish warnings can be overridden by confirming, and are skipped when the
            // table is Free or ischeckmust is off.
            if (!warnInfo.Success && ischeckmust && CurrentTable.tmp.tablestatus != EnumTableStatus.Free)
            {
                if (CMessageBox.Show("不能通过以下检查：" + Environment.NewLine + warnInfo.Message, "确定要下单吗？", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return;
                }
            }

            // SaveProduct receives a deep copy of CurrentTable rather than the bound object. A
            // copy without tmp or saleid stops the save.
            tableMasterTmpDto tablemastertmp = ObjectCopierExtensions.DeepClone(CurrentTable);
            if (tablemastertmp.tmp == null || string.IsNullOrWhiteSpace(tablemastertmp.tmp.saleid))
            {
                CMessageBox.Show("桌台账单号丢失，请重新打开桌台！", 3, "");
                return;
            }
            if (!UserAuthManageHelper.CheckMenuAuth("04001", OwnerWindow))
            {
                return;
            }
            // Only lines whose normal is "1" are sent. These are the same objects as in
            // DetailList, so the seqno set below also appears on the on-screen lines.
            List<t_sale_detail_tmpDto> detaillist =
                DetailList.Where(p => p.normal == "1").ToList();

            #region 单号编码
            // Non-refund lines get consecutive numbers starting from GetMaxSeqNo. Example: a start
            // of 5 and three lines give 5, 6 and 7; refund lines (refundorder 1) keep their
            // numbers.
            if (detaillist.Any(p => p.refundorder != 1))
            {
                var seqNo = saleDetailTmpBusiness.GetMaxSeqNo(DetailList);
                detaillist.Where(p => p.refundorder != 1 ).ToList()
                    .ForEach((c) =>
                    {
                        c.seq = seqNo;
                        seqNo++;
                    });
            }
            Log4NetService.NotesToFile("订单:" + tablemastertmp.name + "====mustList===");
            #endregion 单号编码
            // Lines with specialflag 2 skip the stock warning. On failure the method returns
            // without its own message and leaves any message to the helper.
            var checkwarnforfoodwarn = PosManageHelper.CheckProductWarn(detaillist.Where(p => p.specialflag != 2)?.ToList(), isShowLoading:true);
            if (!checkwarnforfoodwarn.Success)
            {
                return;
            }
            var opresult = hostTableMasterTmpBusiness.SaveProduct(tablemastertmp, detaillist, UnionOrderFlag,true);

            if (!opresult.Success)
            {
                CMessageBox.Show(opresult.Message, 3, "");
                return;
            }
            // The save entry is appended to the logs gathered by FuncCommand, and the whole list
            // is uploaded before the callbacks run, the table order callback first.
            orderLogList.Add(orderLogBusiness.NewLog(EnumOrderLogType.SaveProduct, tablemastertmp.tmp, detaillist));
            UpSaleOrderBusiness.UpOrderLog(orderLogList);
            if (TableOrderSuccessFunc != null)
            {
                TableOrderSuccessFunc();
            }
            if (goBackAction != null)
            {
                goBackAction();
            }
        }
        #endregion 完成点菜
        #region 其他功能

        /// <summary>
        /// 打开钱箱
        /// </summary>
        private void ActionOpenCashBoxCommand()
        {
            // Focus goes back to the input box after the drawer is pushed, so the operator can
            // keep typing.
            cashBoxBusiness.PushCashBoxHandle();
            TxtInputFocus();
        }
        #endregion 其他功能
    }
}
