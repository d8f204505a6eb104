/*
 * Handles order-entry actions for the point-of-sale screen: a shortcut name is sent to the
 * matching line or whole-bill action, and the calculator is started on a background STA thread.
 * Adding a dish goes through ProductCommand. It either merges the quantity into a matching bill
 * line or prices and appends a new line, then logs it, recomputes totals and XtoX promotions, and
 * sends an amount to the customer display. HandleWeightProduct takes a weighed product's quantity
 * from the scale. It shares the AccuWeight running total with CommBusiness.CommAccuWeight, so
 * successive items can be weighed net. The required-dish checks add automatic dishes and show a
 * picker for selectable ones before the caller goes on.
 */
using DravaTro.View.PosManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight.Messaging;
using Models.ClientModels;
using Models.DeviceModels;
using Models.DtoModels;
using Models.DtoModels.Setting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;

namespace DravaTro.ViewModel.PosManage
{
    public partial class PosManageViewModel : BaseViewModel
    {
        /// <summary>
        /// 点菜部分快捷功能快捷键
        /// </summary>
        /// <param name="funName"></param>
        public void ShortcutKeyCommand(string funName)
        {
            // An unknown name falls through and does nothing, so each case string must match the
            // shortcut name exactly, including the Chinese calculator label.
            switch (funName)
            {
                case "Memo":
                    {
                        ActionDetailUnitMemo();
                        break;
                    }
                case "Discount":
                    {
                        ActionDetailDiscount();
                        break;
                    }
                case "AdjustPrice":
                    {
                        ActionDetailPrice();
                        break;
                    }
                case "Refund":
                    {
                        ActionDetailReturn();
                        break;
                    }
                case "Gift":
                    {
                        ActionDetailPresent();
                        break;
                    }
                // The key names and method names cross over here: Hurry runs ActionDetailCall,
                // while Urge further down runs ActionDetailHurry.
                case "Hurry": //找人
                    {
                        ActionDetailCall();
                        break;
                    }
                case "Hang": //挂起
                    {
                        ActionDetailHang();
                        break;
                    }
                case "Urge": // //发菜
                    {
                        ActionDetailHurry();
                        break;
                    }
                case "Delete":
                    {
                        ActionDetailDelete();
                        break;
                    }
                case "MainFunc": //下单
                    {
                        ActionOrder();
                        break;
                    }
                case "HangCheckout":
                    {
                        HangCheckOut();
                        break;
                    }
                case "BillDiscount":
                    {
                        ActionBillDiscount();
                        break;
                    }
                case "TableHang": //整单挂起
                    {
                        TableHang();
                        break;
                    }
                case "TableCall": // 整单找人
                    {
                        TableCall();
                        break;
                    }
                case "TableRefund": // 整单撤销
                    {
                        TableRefund();
                        break;
                    }
                case "TableUrge": // 整单发菜
                    {
                        TableUrge();
                        break;
                    }
                case "计算器":
                    {
                        ComBusinessLayer.BaseBusiness.CommBusiness.GetParameterValue(Constants.CashboxCaclcPath, "");
                        // The program is started on its own thread so the UI thread does not wait
                        // on it. IsBackground lets the process exit without waiting for that
                        // thread. The apartment state is set before Start because it cannot be
                        // changed after the thread starts.
                        Thread t = new Thread(delegate ()
                        {
                            ComBusinessLayer.BaseBusiness.CommBusiness.StartProgram(Constants.CashboxCaclcPath, false);
                        });
                        t.SetApartmentState(ApartmentState.STA);
                        t.IsBackground = true;
                        t.Start();
                        break;
                    }
                case "Re_OperateMenuLibrary":
                    {
                        ActionOperateMenuLibrary();
                        break;
                    }
            }
        }

        /// <summary>
        /// Bundles the amounts, bill lines and table into one message and broadcasts it under the
        /// RefreshSecondaryScreen token; only recipients registered with that token receive it. The
        /// collection reference is passed, so receivers see the live list rather than a snapshot.
        /// </summary>
        private void CalcDetailTempAndSendMsgSecondary(ObservableCollection<t_sale_detail_tmpDto> tempList, SettleAmtDto settleAmtInfo, tableMasterTmpDto CurrentTable)
        {
            SecondaryScreenRefreshDto dto = new SecondaryScreenRefreshDto
            {
                SettleAmtInfo = settleAmtInfo,
                DetailList = tempList,
                CurrentTable = CurrentTable,
            };

            Messenger.Default.Send(dto, Constants.RefreshSecondaryScreen);
        }

        /// <summary>
        /// 切换键盘显示
        /// </summary>
        void SwichKbPopup()
        {
            // When fast-food mode is on and the AI OpenFlag is "1", AIOperType chooses which AI
            // keyboard toggles: 1 flips ShowAIKbPopup and any other value flips the study
            // keyboard. Otherwise the ordinary keyboard toggles. Exactly one flag flips per call.
            if ((FastFoodFlag == 1) && CommBusiness.aiPosParam.OpenFlag == "1")
            {
                if (AIOperType == 1)
                {
                    ShowAIKbPopup = !ShowAIKbPopup;
                }
                else
                {
                    ShowAIStudyKbPopup = !ShowAIStudyKbPopup;
                }
            }
            else
            {
                ShowKbPopup = !ShowKbPopup;
            }
        }

        /// <summary>
        /// 加载快餐单的快捷支付
        /// </summary>
        void LoadFastPay()
        {
            // Quick-pay buttons exist only for fast-food bills, meaning FastFoodFlag is not 0.
            if (FastFoodFlag == 0)
            {
                return;
            }
            // The five cash buttons are built only once, each as a separate deep clone of the cash
            // payway so that their payamt values stay independent; later calls only refresh the
            // amounts.
            if (FastPayList.Count == 0)
            {
                var dto = VfRDoZgPYe.QueryPayway(Constants.PAY_CASH);
                for (int i = 0; i < 5; i++)
                {
                    var newDto = dto.DeepClone();
                    FastPayList.Add(newDto);
                }
            }
            // Suggested amounts come from the bill's Showamt. If fewer than five come back, the
            // extra buttons keep their previous payamt; for example, three amounts fill buttons 0
            // to 2 and leave buttons 3 and 4 unchanged.
            var list = VfRDoZgPYe.CalcFastPayAmount(CurrentTable.tmp.Showamt);
            for (int i = 0; i < FastPayList.Count; i++)
            {
                if (list.Count > i && FastPayList[i] != null)
                {
                    FastPayList[i].payamt = Convert.ToDecimal(list[i]);
                }
            }
        }
        /// <summary>
        /// 称重商品处理
        /// </summary>
        /// <param name="proDto"></param>
        /// <param name="firstFlag">是否第一次称重商品</param>
        /// <param name="detail"></param>
        /// <returns></returns>
        private t_sale_detail_tmpDto HandleWeightProduct(t_bi_productDto proDto, bool firstFlag, t_sale_detail_tmpDto detail)
        {
            // Any exception, from the scale or a dialog, is logged and shown and yields null. So do
            // a cancelled dialog and a scale that fails to initialise, so callers must treat null
            // as "do not add".
            try
            {
                if (MBgDxeRCdt.InitElecDev())
                {
                    // On the first weighed item the accumulated weight is cleared in both the view
                    // model and the shared CommBusiness copy, so net weights start again from
                    // zero.
                    if (firstFlag)
                    {
                        AccuWeight = 0;
                        CommBusiness.CommAccuWeight = 0;
                    }
                    // productDto is the same object as detail, so the caller's detail is changed
                    // in place as well as returned.
                    var productDto = detail;
                    // WeightAuto "0" selects manual weighing. The dialog's stable weight minus the
                    // accumulated weight becomes qty, and price and discount are taken from the
                    // dialog. With WeightAdd "1" AccuWeight advances to the stable weight.
                    if (CommBusiness.digitalScaleParam.WeightAuto == "0")
                    {
                        HandGetWeightView view;
                        Log4NetService.NotesToFile("开启手动称");
                        CurrWeightData.monitorflag = 0;
                        view = new HandGetWeightView(proDto, CurrWeightData, CurrentTable.tmp.amt, productDto);
                        if (view.ShowDialog() == true)
                        {
                            var context = (HandGetWeightViewModel)view.DataContext;
                            productDto.qty = context.CurrWeightData.ProductsStableWeight - AccuWeight;
                            if (CommBusiness.digitalScaleParam.WeightAdd == "1")
                            {
                                AccuWeight = context.CurrWeightData.ProductsStableWeight;
                                CommBusiness.CommAccuWeight = AccuWeight;
                            }
                            productDto.rrprice = context.CurrWeightData.ProductsPrice;
                            productDto.discount = context.CurrWeightData.discount;
                            return productDto;
                        }
                        return null;
                    }
                    if (firstFlag)
                    {
                        AccuWeight = 0;
                        CommBusiness.CommAccuWeight = 0;
                    }
                    // The scale is read up to three times, 140 ms apart, and a reading counts as
                    // stable only when two consecutive reads are equal. StartLastWeight starts at
                    // 10000, so the first read cannot match unless it equals that value. Example:
                    // reads of 0.52, 0.53 and 0.53 stop on the third with 0.53. Reads of 0.50,
                    // 0.52 and 0.54 never match and fall through to the dialog.
                    bool isWeighting = true;
                    int isWeight = 1;
                    StartLastWeight = 10000;
                    StartWeightVal = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        // ElecInitDLL "0" reads through ElecGetWeightDll, and any other value uses
                        // getGlobalCurrWeight.
                        if (CommBusiness.digitalScaleParam.ElecInitDLL == "0")
                        {
                            StartWeightVal = MBgDxeRCdt.ElecGetWeightDll().ProductsWeight;
                        }
                        else
                        {
                            StartWeightVal = MBgDxeRCdt.getGlobalCurrWeight();
                        }
                        if (StartWeightVal == StartLastWeight)
                        {
                            isWeighting = false;
                            isWeight = 0;
                            Log4NetService.NotesToFile("当前第" + (i + 1) + "次获取秤重[" + StartWeightVal + "]正常：" + isWeight);
                            break;
                        }
                        StartLastWeight = StartWeightVal;
                        Log4NetService.NotesToFile("当前第" + (i + 1) + "次获取秤重[" + StartWeightVal + "]..正常：" + isWeight);
                        Thread.Sleep(140);
                    }
                    // A stable reading is used only if it exceeds the accumulated weight. With
                    // WeightAdd "1" the quantity is net: accumulated 0.30 and a reading of 0.80
                    // give qty 0.50, and the accumulated weight becomes 0.80 in both places.
                    // Otherwise qty is the gross reading and the accumulated weight is left
                    // unchanged.
                    if ((!isWeighting) && ((StartWeightVal) - (AccuWeight)) > 0)
                    {
                        productDto.qty = StartWeightVal;
                        if (CommBusiness.digitalScaleParam.WeightAdd == "1")
                        {
                            productDto.qty = StartWeightVal - AccuWeight;
                            AccuWeight = StartWeightVal;
                            CommBusiness.CommAccuWeight = AccuWeight;
                        }
                        return productDto;
                    }

                    // Reaching here means the reading never settled or did not exceed the
                    // accumulated weight; the tip is shown only when AutoWeightTip is "1".
                    if (CommBusiness.digitalScaleParam.AutoWeightTip == "1")
                    {
                        CMessageBox.ShowOK("自动获取时秤重有波动，请手动称重商品", "提示", 2);
                    }
                    Log4NetService.NotesToFile("开启自动称");

                    // Confirming the dialog takes the weight from CommBusiness.GlobalCurrWeight,
                    // with the same net-weight rule when WeightAdd is "1"; cancelling returns
                    // null.
                    AutoGetWeightView view1 = new AutoGetWeightView(proDto, CurrWeightData);
                    if (view1.ShowDialog() == true)
                    {
                        var context = (AutoGetWeightViewModel)view1.DataContext;
                        productDto.qty = CommBusiness.GlobalCurrWeight;
                        if (CommBusiness.digitalScaleParam.WeightAdd == "1")
                        {
                            productDto.qty = CommBusiness.GlobalCurrWeight - AccuWeight;
                            AccuWeight = CommBusiness.GlobalCurrWeight;
                            CommBusiness.CommAccuWeight = AccuWeight;
                        }
                        Log4NetService.NotesToFile("自动称重获取实际重量(kg)：" + productDto.qty.ToString());
                        return productDto;

                    }
                    return null;
                }
                return null;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("称重异常:" + ex.ToString());
                CMessageBox.Show(ex.Message, 3);
                return null;
            }
        }

        /// <summary>
        /// 菜品必点(参考添加款式)
        /// </summary>
        /// <param name="areaid"></param>
        /// <returns>true--继续执行添加菜品  false--返回不执行添加菜品</returns>
        public bool MustProcutCheck(string areaid, int personnum, List<t_must_masterDto> mustList = null)
        {
            // A null list is loaded for the area and the fast-food mode. An empty list, whether
            // passed in or loaded, means nothing is required and adding goes on.
            if (mustList == null)
            {
                mustList = MustHelper.GetMustList(areaid, FastFoodFlag);
            }
            if ((mustList == null) || (mustList.Count == 0))
            {
                return true;
            }
            // Automatic dishes (mustrule 0) are added before the picker is shown, so they stay on
            // the bill even if the picker is cancelled and false is returned. musttype 0 adds the
            // person count as the quantity and any other type adds one; with 4 guests, a musttype
            // 0 dish is added with quantity 4.
            foreach (var must in mustList)
            {
                if (must.mustrule == 0)
                {
                    foreach (var product in must.mustproductList)
                    {
                        var proDto = productBusiness.QueryProduct(product.productid);
                        if (must.musttype == 0)
                        {
                            ProductCommand(proDto, personnum, true);
                        }
                        else
                        {
                            ProductCommand(proDto, 1, true);
                        }
                    }
                }
            }
            // Selectable dishes (mustrule 1) go to a modal picker. Only items with inputqty above
            // zero are converted to product DTOs and added with that quantity. Cancelling returns
            // false so the caller stops adding the dish.
            var showMustList = mustList.Where(x => x.mustrule == 1);
            if (showMustList != null && showMustList.Count() > 0)
            {
                var view = new PosMustProductView(showMustList.ToList(), personnum);
                if (view.ShowDialog(OwnerWindow) == true)
                {
                    var mastList = (view.DataContext as PosMustProductViewModel).MustMasterDtoList;
                    foreach (var must in mastList)
                    {
                        if (must.BindingmustproductList.Any(x => x.inputqty > 0))
                        {
                            foreach (var product in must.BindingmustproductList)
                            {
                                if (product.inputqty > 0)
                                {
                                    var proDto = DtoMapper.Convert<t_must_productDto, t_bi_productDto>(product);
                                    ProductCommand(proDto, product.inputqty, true);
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
        /// 菜品必点(POS端专用-不依赖界面值)
        /// </summary>
        /// <param name="areaid"></param>
        /// <returns>true--继续执行添加菜品  false--返回不执行添加菜品</returns>
        public bool POSMustProcutCheck(string areaid, int personnum, List<t_must_masterDto> mustList = null)
        {
            if (mustList == null)
            {
                mustList = MustHelper.GetMustList(areaid, FastFoodFlag);
            }
            if ((mustList == null) || (mustList.Count == 0))
            {
                return true;
            }
            // This differs from MustProcutCheck in order. When any mustrule 1 group exists, only
            // the picker runs and the automatic groups are not added at all, even when the picker
            // is confirmed.
            var showMustList = mustList.Where(x => x.mustrule == 1);
            if (showMustList != null && showMustList.Count() > 0)
            {
                var view = new PosMustProductView(showMustList.ToList(), personnum);
                if (view.ShowDialog(OwnerWindow) == true)
                {
                    var mastList = (view.DataContext as PosMustProductViewModel).MustMasterDtoList;
                    foreach (var must in mastList)
                    {
                        if (must.BindingmustproductList.Any(x => x.inputqty > 0))
                        {
                            foreach (var product in must.BindingmustproductList)
                            {
                                if (product.inputqty > 0)
                                {
                                    var proDto = DtoMapper.Convert<t_must_productDto, t_bi_productDto>(product);
                                    ProductCommand(proDto, product.inputqty, true);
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
            else
            {
                // Reached only when no mustrule 1 group exists. The quantity rule matches
                // MustProcutCheck: the person count for musttype 0, otherwise one.
                foreach (var must in mustList)
                {
                    if (must.mustrule == 0)
                    {
                        foreach (var product in must.mustproductList)
                        {
                            var proDto = productBusiness.QueryProduct(product.productid);
                            if (must.musttype == 0)
                            {
                                ProductCommand(proDto, personnum, true);
                            }
                            else
                            {
                                ProductCommand(proDto, 1, true);
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 点菜命令（包括赠菜，种类确认等），主要用于POS菜单
        /// </summary>
        /// <param name="parameter"></param>
        private void ProductCommand(t_sale_detail_tmpDto detail)
        {
            // A product with the warning flag and no quantity left is refused before anything
            // changes. If ProductInfo is null, both lifted comparisons are false and the check
            // passes.
            if ((detail.ProductInfo?.productwarnflag == 1) && (detail.ProductInfo?.leftqty <= 0))
            {
                CMessageBox.Show("剩余数量不足", 3);
                return;
            }
            // The merge target is the last bill line with no spmemo and the same unit, price,
            // product, gift flag and discount. Lines that differ in any of these stay separate.
            var product = DetailList.LastOrDefault(x => x.spmemo == null && x.std_unitid == detail.std_unitid && x.rrprice == detail.rrprice && x.productid == detail.productid && x.presentflag == detail.presentflag && x.discount == detail.discount);
            // Merging happens only when AutoAddQty is "1" and the dish is neither combflag 1 nor
            // curflag 1. The added quantity goes onto the existing line and only that line is
            // recalculated; detail itself is not repriced or appended. Example: a line of 2 plus
            // an added 1 becomes 3.
            if (CommBusiness.orderDishesParam.AutoAddQty == "1" && detail.combflag != 1 && detail.ProductInfo.curflag != 1 && product != null)
            {
                product.qty += detail.qty;
                CalcDetail(product);
            }
            else
            {
                //尽量每次都刷新一次 方便说应用称重或其他模块进行了单价修改
                cg5DH6lbGH.ReloadPrice(detail, Member);

                // 计算商品信息
                CalcDetail(detail);
                //添加商品到账单
                DetailListAdd(detail);
            }
            //添加日志
            QhcS6QoUPS.Add(i1XDZsYsK7.NewLog(EnumOrderLogType.FooodAdd, CurrentTable.tmp, detail));

            // 合计账单信息
            CalcMasterTotal();
            // Promotions are refreshed after the totals so they see the updated lines, and the
            // refresh recomputes the totals again itself.
            RefreshXtoXPromotions(detail);
            // 顾显显示处理
            if (CommBusiness.displayCashboxParam.DisplayShowAmtType == "1")
            {
                // Display mode "1" sends the added line's unit price, mode "2" the bill's amt, and
                // any other value the added line's rramt.
                c2VDcVUrE7.DisplayHandle(detail.rrprice.ToString(), DisplayInfoType.年度累计);
            }
            else if (CommBusiness.displayCashboxParam.DisplayShowAmtType == "2")
            {
                c2VDcVUrE7.DisplayHandle(CurrentTable.tmp.amt.ToString(), DisplayInfoType.账单金额);
            }
            else
            {
                c2VDcVUrE7.DisplayHandle(detail.rramt.ToString(), DisplayInfoType.账单金额);
            }
            // Moves the selection to the newest line once the bill, promotions and display are all
            // updated.
            ActionDetailSwitchToNewChecked();
        }
        /// <summary>
        /// operfrom defaults to 0 and is passed straight to PromotionsHelper.GetXtoX. A positive
        /// result means promotion lines changed, so the selection is moved to the newest line
        /// before the totals are recomputed.
        /// </summary>
        private void RefreshXtoXPromotions(t_sale_detail_tmpDto addDetail, int operfrom = 0)
        {
            // 刷新价格后面重新计算前面的促销 （not refp）因为XtoX有个 refp选项            
            if (PromotionsHelper.GetXtoX(CurrentTable.tmp, DetailList, addDetail, Member, operfrom) > 0)
            {
                ActionDetailSwitchToNewChecked();
            }
            // 合计账单信息
            CalcMasterTotal();

        }

        /// <summary>
        /// 切换特单项样式
        /// </summary>
        /// <param name="sortModel"></param>
        private void MoreItemStyleSwitched(t_bi_button_sortDto sortModel)
        {
            // Calls the instance method of this class, public or private, that is named by the
            // button's commandname; if no such method exists, nothing happens. Because Invoke
            // passes no arguments, the named method must take no parameters, and the name must not
            // be overloaded, or GetMethod cannot pick one.
            var actionMethodInfo = typeof(PosManageViewModel).GetMethod(sortModel.commandname, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (actionMethodInfo != null)
            {
                actionMethodInfo.Invoke(this, null);
            }
        }

        /// <summary>
        /// This command only opens the More panel and never closes it.
        /// </summary>
        private void MoreIsOpenCommand()
        {
            if (PosMoreIsOpen == false)
            {
                PosMoreIsOpen = true;
            }
        }
    }
}
