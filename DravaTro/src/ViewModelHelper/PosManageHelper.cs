/*
 * Blocks or allows cashier actions on single order lines and on the checkout as a whole. Each
 * Check method runs a t_sale_detail_tmpDto or t_sale_master_tmpDto through a fixed sequence of
 * rules. It returns 1 to let the caller go on, or -1 at the first rule that fails; for that rule
 * it either shows a message box or only writes a log line. The stock check can also return -2 when
 * it removed lines. Line checks that pass also fill ProductInfo on demand, so later steps can read
 * it. The shared static business objects supply the product, warning, promotion and stock lookups,
 * and CommBusiness settings decide which checks apply.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Messaging;
using Models;
using Models.ClientModels;
using Models.DtoModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Threading.Tasks;
using DravaTro.ViewModel.PosManage;
using DravaTro.View.PosManage;

namespace DravaTro.ViewModelHelper
{

    /// <summary>
    /// Stateless apart from the static business objects and one warning flag. Every method is
    /// static, so all windows share the same instances and the same flag.
    /// </summary>
    public class PosManageHelper
    {
        #region 所需的逻辑对象
        /// <summary>
        /// Created once when the type is first used and shared by every caller; used here only to
        /// load ProductInfo during the stock check.
        /// </summary>
        public static IProductBusiness productBusiness = new ProductBusiness();
        /// <summary>
        /// Answers IsCombDetail and GetDetailProductInfo for the line checks below, so it decides
        /// which lines count as combo child lines.
        /// </summary>
        public static ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();
        //销售单逻辑对象
        public static ISaleMasterBusiness saleMasterBusiness = new SaleMasterBusiness();
        /// <summary>
        /// 调用远程接口促销/赠品逻辑
        /// </summary>
        public static IApiPromBusiness apiPromBusiness = new ApiPromBusiness();
        //产品预警逻辑对象
        public static IProductWarnBusiness productWarnBusiness = new ProductWarnBusiness();
        /// <summary>
        /// 商品进销存远程逻辑
        /// </summary>
        public static IApiStockBusiness apiStockBusiness = new ApiStockBusiness();
        #endregion

        #region 编辑菜品，菜品有变化时检查

        /// <summary>
        /// 检查菜品编辑数量
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public static int CheckEditQty(t_sale_detail_tmpDto detailDto)
        {
            // A positive id marks a line that is already stored. Such a line is refused with only
            // a log entry and no dialog, so the cashier sees nothing.
            if (detailDto.id > 0)
            {
                Log4NetService.NotesToFile(detailDto.productname + "为已下单电子称商品,不能修改数量！");
                return -1;
            }
            //商品编辑时检查 
            //因为当前选中的不是套系主表，所以肯定不是编辑套系主表，所以这边只要判断是否是组合子菜
            if (saleDetailTmpBusiness.IsCombDetail(detailDto))
            {
                CMessageBox.Show(detailDto.productname + "是组合子菜,不能编辑数量！");
                return -1;
            }

            // bxxpxxflag values 1 and 4 are both treated as service items whose quantity is fixed.
            if (detailDto.bxxpxxflag == 1 || detailDto.bxxpxxflag == 4)
            {
                CMessageBox.Show(detailDto.productname + "是服务商品,不能编辑数量！");
                return -1;
            }

            if (detailDto.qty < 0)
            {
                CMessageBox.Show(detailDto.productname + "是退菜商品,不能编辑数量！");
                return -1;
            }

            // Reached only when every rule passed. ProductInfo is loaded lazily here, so a caller
            // that gets 1 can use it without another lookup.
            if (detailDto.ProductInfo == null)
            {
                detailDto.ProductInfo = saleDetailTmpBusiness.GetDetailProductInfo(detailDto);
            }
            return 1;
        }
        #endregion

        #region   删除菜品

        /// <summary>
        /// 检查菜品是否可以删除
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public static int CheckDetailDelete(t_sale_detail_tmpDto detailDto)
        {
            // The order of rules decides which message appears: a stored line is refused silently
            // before the refund and combo rules are tried.
            if (detailDto.id > 0)
            {
                Log4NetService.NotesToFile(detailDto.productname + "为已下单电子称商品,不能删除！");
                return -1;
            }
            if (detailDto.qty < 0)
            {
                CMessageBox.Show(detailDto.productname + "是退菜商品,不能删除！");
                return -1;
            }
            if (saleDetailTmpBusiness.IsCombDetail(detailDto))
            {
                CMessageBox.Show("当前商品" + detailDto.productname + "是组合子菜,不能删除！");
                return -1;
            }

            if (detailDto.ProductInfo == null)
            {
                detailDto.ProductInfo = saleDetailTmpBusiness.GetDetailProductInfo(detailDto);
            }
            return 1;
        }
        #endregion

        #region 检查菜品打折
        /// <summary>
        /// 检查菜品打折
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public static int CheckDetailDiscount(t_sale_detail_tmpDto detailDto)
        {
            // Returned lines (negative qty) are refused first, before ProductInfo is loaded,
            // because the discount flags below do not matter for them.
            if (detailDto.qty < 0)
            {
                CMessageBox.Show(detailDto.productname + "是退菜商品,不能打折！");

                return -1;
            }
            // Loaded before the flag tests because dscflag lives on ProductInfo. If the lookup
            // still yields null, the dscflag rule below is skipped.
            if (detailDto.ProductInfo == null)
            {
                detailDto.ProductInfo = saleDetailTmpBusiness.GetDetailProductInfo(detailDto);
            }
            // Ordinary lines (tpdishflag 0) follow the product's dscflag. Lines with tpdishflag 1
            // follow their own tpdscflag instead. For example, a tpdishflag 1 line with tpdscflag
            // 0 is refused even when the product's dscflag is 1.
            if (detailDto.ProductInfo != null && detailDto.ProductInfo.dscflag != 1 && detailDto.tpdishflag == 0)
            {
                CMessageBox.Show(ConstantMessages.GoodsNoDiscount);
                return -1;
            }
            if (detailDto.tpdishflag == 1 && detailDto.tpdscflag != 1)
            {
                CMessageBox.Show(ConstantMessages.GoodsNoDiscount);
                return -1;
            }
            // A line already given as a present cannot also be discounted.
            if (detailDto.presentflag == 1)
            {
                CMessageBox.Show(ConstantMessages.PresentProdNoDiscount);
                return -1;
            }
            // The combo child rule only logs, so the discount action stops with no dialog.
            if (saleDetailTmpBusiness.IsCombDetail(detailDto))
            {
                Log4NetService.NotesToFile(detailDto.productname + "是组合子菜,不能打折！");
                return -1;
            }
            return 1;
        }
        #endregion

        #region 检查套系编辑
        /// <summary>
        /// 检查套系编辑
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public static int CheckDetailPackage(t_sale_detail_tmpDto detailDto)
        {
            // Unlike the other checks, this one does not test IsCombDetail, so combo lines can
            // reach package editing.
            if (detailDto.id > 0)
            {
                Log4NetService.NotesToFile(detailDto.productname + "为已下单食材商品或服务商品！");
                return -1;
            }
            if (detailDto.qty < 0)
            {
                CMessageBox.Show(detailDto.productname + "是退菜商品,不能编辑套系！");
                return -1;
            }
            if (detailDto.ProductInfo == null)
            {
                detailDto.ProductInfo = saleDetailTmpBusiness.GetDetailProductInfo(detailDto);
            }
            return 1;
        }
        #endregion

        #region 检查改价
        /// <summary>
        /// 检查改价
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public static int CheckDetailChangePrice(t_sale_detail_tmpDto detailDto)
        {
            // Combo child lines are refused silently (log only) before the refund rule, so such a
            // line never shows the refund message.
            if (saleDetailTmpBusiness.IsCombDetail(detailDto))
            {
                Log4NetService.NotesToFile(detailDto.productname + "是组合子菜,不能改价！");
                return -1;
            }
            if (detailDto.qty < 0)
            {
                CMessageBox.Show(detailDto.productname + "是退菜商品,不能改价！");
                return -1;
            }
            if (detailDto.ProductInfo == null)
            {
                detailDto.ProductInfo = saleDetailTmpBusiness.GetDetailProductInfo(detailDto);
            }
            return 1;
        }
        #endregion

        #region 检查赠送
        /// <summary>
        /// 检查赠送
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public static int CheckDetailPresent(t_sale_detail_tmpDto detailDto)
        {
            // This rule runs only when ProductInfo was already loaded before the call; the lazy
            // load happens at the end.
            if (detailDto.ProductInfo != null && detailDto.ProductInfo.presentflag != 1)
            {
                CMessageBox.Show("非赠送商品不能做赠送操作");
                return -1;
            }

            // subqty counts units already taken back from the line. Any such units, for example 1
            // of 3, block giving the line as a present.
            if (detailDto.subqty > 0)
            {
                CMessageBox.Show("商品已部分退单，不能赠送");
                return -1;
            }

            if (detailDto.qty < 0)
            {
                CMessageBox.Show(detailDto.productname + "是退菜商品,不能赠送！");
                return -1;
            }
            if (saleDetailTmpBusiness.IsCombDetail(detailDto))
            {
                CMessageBox.Show("主套系" + detailDto.productname + "，不能赠送！");
                return -1;
            }
            if (detailDto.qty < 0)
            {
                return -1;
            }
            if (detailDto.ProductInfo == null)
            {
                detailDto.ProductInfo = saleDetailTmpBusiness.GetDetailProductInfo(detailDto);
            }
            return 1;

        }
        #endregion

        #region 检查退菜
        /// <summary>
        /// 检查退菜
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public static int CheckDetailRefund(t_sale_detail_tmpDto detailDto)
        {
            // Lines with zero or negative qty are returned lines or empty lines; they are refused
            // with no message.
            if (detailDto.qty <= 0)
            {
                return -1;
            }

            // Units still available equal qty minus subqty. For example, qty 3 with subqty 3 gives
            // 0 and is refused, while qty 3 with subqty 1 leaves 2 and passes.
            if ((detailDto.qty - detailDto.subqty) <= 0)
            {
                CMessageBox.Show("当前商品已经退赠送完了！");
                return -1;
            }

            if (saleDetailTmpBusiness.IsCombDetail(detailDto))
            {
                CMessageBox.Show("当前商品" + detailDto.productname + "是组合子菜,不能退菜！");
                return -1;
            }
            if (detailDto.ProductInfo == null)
            {
                detailDto.ProductInfo = saleDetailTmpBusiness.GetDetailProductInfo(detailDto);
            }
            return 1;
        }
        #endregion

        #region 生成结算界面的付款信息
        /// <summary>
        /// 生成结算界面的付款信息
        /// </summary>
        /// <param name="masterDto"></param>
        /// <param name="salePayList"></param>
        /// <returns></returns>
        public static SettleAmtDto ShowSettleAmtInfo(t_sale_master_tmpDto masterDto, ObservableCollection<t_sale_paywayDto> salePayList, string tips = "")
        {
            //播放语音
            PlayVoice.PlaySoundByPayway(salePayList, masterDto.payment);

            SettleAmtDto retData = new Models.ClientModels.SettleAmtDto();

            //手动输入汇率的时候，保持3币种只能一起支付,显示应收
            if (masterDto.rate != 0 && masterDto.rate != 1)
            {
                // Lines marked PAY_REMOVE are left out. For example, pay lines of 50 and 30 plus
                // one PAY_REMOVE line of 10 give a receivable of 80.
                retData.ReceivablesAmt = salePayList.Where(a => a.payid != Constants.PAY_REMOVE).Sum(a => a.payamt);
                retData.GiveChangeAmt = 0;
            }
            else
            {
                retData.ReceivablesAmt = masterDto.payment;
                retData.GiveChangeAmt = masterDto.changeamt;
            }

            // The payway name is filled only when exactly one distinct payid remains after removed
            // lines are dropped. A mixed payment of cash and card leaves SettlePaywayName unset.
            if (salePayList != null && salePayList.Count > 0)
            {
                List<t_sale_paywayDto> paywayList = null;
                if (salePayList.Where(c => c.payid != Constants.PAY_REMOVE).Count() > 0)
                {
                    paywayList = salePayList.Where(c => c.payid != Constants.PAY_REMOVE).ToList();
                }
                if (paywayList != null)
                {
                    if (paywayList.GroupBy(x => x.payid).Count() <= 1)
                    {
                        // All remaining lines share one payid, so the first line's payname stands
                        // for the whole payment.
                        retData.SettlePaywayName = paywayList[0].payname;
                    }
                }
            }

            //处理储值支付
            var vipCardPay = salePayList.FirstOrDefault(a => a.payid == Constants.PAY_VIP);
            // The balance is read from the first PAY_VIP line found, so with several stored-value
            // lines only the first line's vipnowmoney is shown.
            if (vipCardPay != null)
            {
                retData.VipCardBalance = vipCardPay.vipnowmoney;
            }

            // Blank or whitespace tips leave SettleTips at its default rather than setting an
            // empty string.
            if (!string.IsNullOrWhiteSpace(tips))
            {
                retData.SettleTips = tips;
            }

            return retData;
        }
        #endregion

        #region 000--检查快餐桌号/自动单号

        /// <summary>
        /// 输入快餐取餐号码
        /// </summary>
        /// <returns></returns>
        public static int CheckFastFoodTableNo(t_sale_master_tmpDto masterDto, Window ownWindow)
        {
            // A TableAutoBillNo of "0" means the number is assigned automatically, so the cashier
            // is never prompted.
            if (CommBusiness.mSystemParam.TableAutoBillNo == "0")
            {
                //自动单号
                return 1;
            }
            // The pickup number is asked for only when MasterSelectTable is "1" and the master
            // does not already carry one. A second call after a successful entry therefore passes
            // straight through.
            if (CommBusiness.mSystemParam.MasterSelectTable == "1")
            {
                if (string.IsNullOrWhiteSpace(masterDto.takecode))
                {
                    // CheckFastFoodTakeOut is passed to the dialog as its validator, so whatever
                    // NumberText holds below has already passed that check inside the dialog.
                    PosInputNumberView posInputNumberWindow = new PosInputNumberView(EnumPosInputNumberViewType.FastFoodTableNo, CheckFastFoodTakeOut);
                    if (posInputNumberWindow.ShowDialog(ownWindow) == false)
                    {
                        // Cancelling the dialog returns -1 and leaves takecode unchanged.
                        return -1;
                    }
                    var posInputNumberDataContext = (PosInputNumberViewModel)posInputNumberWindow.DataContext;
                    // Writes into the caller's master object; this is the only way the number
                    // reaches the caller.
                    masterDto.takecode = posInputNumberDataContext.NumberText;
                }
            }

            return 1;
        }


        /// <summary>
        /// 判断输入取餐号有效性
        /// </summary>
        /// <param name="data">取餐号</param>
        /// <returns></returns>
        public static int CheckFastFoodTakeOut(string data)
        {
            // The numeric test runs before the length test, so text that is both non-numeric and
            // too long shows only the numeric message.
            if (!CommBusiness.IsNumeric(data))
            {
                CMessageBox.Show("取餐号只能为数字！");
                return -1;
            }
            // At most four characters are allowed. For example, 1234 passes the length rule while
            // 12345 fails it.
            if (data.Length > 4)
            {
                CMessageBox.Show("取餐号长度超限！");
                return -1;
            }
            return 1;
        }
        #endregion

        #region 促销、赠品

        /// <summary>
        /// 获取套餐促销和赠品
        /// </summary>
        /// <param name="master"></param>
        /// <param name="detailList"></param>
        public static void GetPromotonPresent(t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> detailList)
        {
            // Passes the master and the line list straight to the remote promotion logic; this
            // helper adds no checks of its own.
            apiPromBusiness.GetFullToXPromotionList(master, detailList);
        }
        #endregion

        #region 商品预警

        /// <summary>
        /// 检查菜品预警情况
        /// </summary>
        /// <param name="detailDto">当前菜品信息</param>
        /// <param name="qty">当前菜品数量</param>
        /// <param name="isShowLoading">是否等待框</param>
        /// <returns></returns>
        public static BusinessResult CheckProductWarn(t_sale_detail_tmpDto detailDto, decimal qty, bool isShowLoading = true)
        {
            // Wraps a single line into a list so both overloads share one path. A null line gives
            // an empty list, which the list overload treats as success.
            List<t_sale_detail_tmpDto> detailList = new List<t_sale_detail_tmpDto>();
            if (detailDto != null)
            {
                // Overwrites the caller's line quantity with the quantity being checked, so the
                // change stays on the object after the call.
                detailDto.qty = qty;
                detailList.Add(detailDto);
            }
            return CheckProductWarn(detailList, isShowLoading);
        }

        /// <summary>
        /// Process-wide flag that limits the timeout message to one dialog. Nothing in this class
        /// resets it, so later timeouts pass silently.
        /// </summary>
        private static bool IsShowTimeOutWarn = false;
        /// <summary>
        /// 检查菜品预警情况
        /// </summary>
        /// <param name="detailList">全部菜品</param>
        /// <param name="isShowLoading">是否等待框</param>
        /// <param name="updateWarnFlag">是否更新菜品销售数量</param>
        /// <returns></returns>
        public static BusinessResult CheckProductWarn(List<t_sale_detail_tmpDto> detailList, bool isShowLoading = true, bool updateWarnFlag = false)
        {
            // An empty or null list passes at once, without fetching warning rules.
            if (detailList == null || detailList.Count() <= 0)
            {
                return new BusinessResult(true, "");
            }

            //获取预警规则
            BusinessResult wResult = productWarnBusiness.GetProductWarnALL(isShowLoading);
            if (!wResult.Success)
            {
                // iRetValue -2 is treated as a timeout. It never stops the sale, and its message
                // appears only the first time.
                if (wResult.iRetValue == -2)
                {
                    //超时情况下 提示一次
                    if (IsShowTimeOutWarn == false)
                    {
                        CMessageBox.Show(wResult.Message ?? "");
                        IsShowTimeOutWarn = true;
                    }
                }
                else if (CMessageBox.Show("获取商品预警信息失败，是否继续开单?", CMessageBoxButton.YesNo) != CMessageBoxResult.Yes)
                {
                    return new BusinessResult(false, "");
                }
            }

            ObservableCollection<t_sale_detail_tmpDto> productWarnDetailList = null;
            // After a failure the cashier chose to ignore, Data may be absent. Absent or empty
            // rules end the check as a success.
            if (wResult.Data != null)
            {
                productWarnDetailList = (ObservableCollection<t_sale_detail_tmpDto>)wResult.Data;
            }
            //如果商品预警为空
            if (productWarnDetailList == null || productWarnDetailList.Count <= 0)
            {
                return new BusinessResult(true, "");
            }
            var result = productWarnBusiness.CheckProductWarn(detailList, productWarnDetailList);
            // A failure in the comparison always stops the flow, unlike a failure in fetching the
            // rules.
            if (!result.Success)
            {
                CMessageBox.Show("检查商品预警发生错误:" + result.Message);
                //兼容老版本--如果检查失败，则不继续后面的流程
                return new BusinessResult(false, "");
            }

            List<t_productwarn_detail_tmpDto> productResultList = null;
            if (result.Data != null)
            {
                productResultList = (List<t_productwarn_detail_tmpDto>)result.Data;
            }

            //异步插入产品预警信息
            if (updateWarnFlag == true)
            {
                // Saves the warning results on a thread-pool task that is not awaited, so the
                // method returns without waiting for the save.
                Task.Run(() => productWarnBusiness.ReplaceProductWarnListEntrance(productResultList, false));
            }
            //兼容老版本--如果检查通过，则返回预警产品
            return new BusinessResult(true, "", productResultList);
        }
        #endregion

        #region 010 录入商品价格

        /// <summary>
        /// 录入菜品价格
        /// 数字
        /// 小于0时，提示价格不能小于0
        /// 等于0时，按“商品价格为0时”的设置提示或禁止
        /// 超过系统规定的最大值时提示并返回出错
        /// </summary>
        /// <param name="data">输入的价格</param>
        /// <returns>
        /// 1：没有异常，可继续往下走
        /// -1：表示出错
        /// </returns>
        public static int CheckCurPrice(string data)
        {
            decimal inputPrice;
            // The parse result is ignored; text that cannot be parsed leaves inputPrice at 0 and
            // so follows the zero-price rules below.
            decimal.TryParse(data, out inputPrice);
            if (inputPrice < 0)
            {
                CMessageBox.Show("菜品价格不能小于0");
                return -1;
            }
            if (inputPrice == 0)
            {
                // SellProByZeroType "1" only warns and still returns 1, "2" refuses the price, and
                // any other value accepts zero with no message.
                if (CommBusiness.orderDishesParam.SellProByZeroType == "1")
                {
                    CMessageBox.Show(ConstantMessages.ProductPromptMsg);
                }
                else if (CommBusiness.orderDishesParam.SellProByZeroType == "2")
                {
                    CMessageBox.Show(ConstantMessages.ProductBannedSaleMsg);
                    return -1;
                }
            }
            else if (inputPrice > Constants.MaxNumber)
            {
                CMessageBox.Show("商品价格数据" + data + "超出系统规定范围,只允许" + ConstantMessages.MaxNumberWarning);
                return -1;
            }

            return 1;
        }
        #endregion

        #region 库存导航
        /// <summary>
        /// 检查库存导航
        /// </summary>
        /// <param name="detailList">购物车的商品</param>
        /// <param name="uniontables">套桌台数</param>
        /// <param name="ownWindow"></param>
        /// <returns></returns>
        public static int CheckNegativeStock(List<t_sale_detail_tmpDto> detailList, int uniontables, Window ownWindow)
        {
            // Offline terminals skip the stock check entirely, as does an OverStockPerSale of "0".
            if (ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.IsOnline == false)
            {
                return 1;
            }
            if (CommBusiness.stockParamDto.OverStockPerSale == "0")
            {
                return 1;
            }
            //要检查库存的商品清单
            var stockLeftDetailList = detailList.FindAll(c => c.id == 0).ToList();
            if (stockLeftDetailList.Count() <= 0)
            {
                return 1;
            }
            // Iterates backwards so RemoveAt does not shift the indexes still to be visited. Lines
            // whose product cannot be found, and products with stockflag 0, are dropped from the
            // check.
            for (int i = stockLeftDetailList.Count - 1; i >= 0; i--)
            {
                if (stockLeftDetailList[i].ProductInfo == null)
                {
                    stockLeftDetailList[i].ProductInfo = productBusiness.QueryProduct(stockLeftDetailList[i].productid);
                }
                if (stockLeftDetailList[i].ProductInfo == null)
                {
                    Log4NetService.NotesToFile("检查库存,商品为NULL:" + stockLeftDetailList[i].productname + ",productid:" + stockLeftDetailList[i].productid + ",移除");
                    stockLeftDetailList.RemoveAt(i);
                    continue;
                }
                //移除不需要检查库存的商品
                if (stockLeftDetailList[i].ProductInfo.stockflag == 0)
                {
                    stockLeftDetailList.RemoveAt(i);
                }
            }

            if (stockLeftDetailList.Count <= 0)
            {
                return 1;
            }


            //准备要查询的数据
            List<navigateStockDto> stockGetList = stockLeftDetailList.GroupBy(c => new { c.productid, c.specid }).Select(g => new navigateStockDto
            {
                productid = g.Key.productid,
                productname = g.Max(c => c.productname),
                specid = g.Key.specid,
                specname = g.Max(c => c.specname),
                qty = g.Sum(c => c.qty) * uniontables,
            }).ToList();

            //获取库存信息
            var result = apiStockBusiness.CheckOrderStock(stockGetList);
            // A failed stock query shows its message and stops the order with -1, whatever the
            // OverStockPerSale mode.
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return -1;
            }
            if (result.Data == null)
            {
                return 1;
            }

            // Any returned entry is a shortage to show. No data or an empty list means every item
            // is covered.
            var navStockList = (List<navigateStockDto>)result.Data;
            if (navStockList.Count <= 0)
            {
                return 1;
            }
            //调用导航视图
            List<navigateStockDto> navDataList = navStockList.GroupBy(c => new { c.productid, c.specid }).Select(g => g.First()).ToList();
            PosShowNavigateStockView f = new PosShowNavigateStockView(navDataList);
            // The dialog result drives what follows: false enables removal of the items the
            // cashier deleted in the dialog.
            bool falgErr = f.ShowDialog(ownWindow).Value;

            bool isRemoved = false;
            List<string> combOnlyIdList = new List<string>();
            if (!falgErr)
            {
                //移除导航界面中删除的商品
                if (f.vm.DeleteList?.Count > 0)
                {
                    foreach (navigateStockDto deleteItem in f.vm.DeleteList)
                    {
                        // Removes from the caller's own list, matching on product and spec, and
                        // only lines with id at most 0. Iterating backwards keeps indexes valid
                        // while lines are removed.
                        for (int i = detailList.Count - 1; i >= 0; i--)
                        {
                            if (detailList[i].id <= 0 && detailList[i].productid == deleteItem.productid && detailList[i].specid == deleteItem.specid)
                            {
                                // A removed line with combflag 1 has its onlyid remembered, so its
                                // child lines can be removed in the second pass.
                                if (detailList[i].combflag == 1)
                                {
                                    combOnlyIdList.Add(detailList[i].onlyid);
                                }
                                Log4NetService.NotesToFile("库存不足,删除商品:" + detailList[i].ShowProductName + "");
                                detailList.RemoveAt(i);
                                isRemoved = true;
                            }
                        }
                    }
                    //移除被删除组合商品的子菜
                    if (combOnlyIdList.Count > 0)
                    {
                        // Child lines point to their parent through combid. They are removed after
                        // all parents, using the collected onlyid values.
                        foreach (string combOnlyId in combOnlyIdList)
                        {
                            for (int i = detailList.Count - 1; i >= 0; i--)
                            {
                                if (detailList[i].combid.Equals(combOnlyId))
                                {
                                    Log4NetService.NotesToFile("库存不足,删除组合子菜:" + detailList[i].ShowProductName + "");
                                    detailList.RemoveAt(i);
                                }
                            }
                        }
                    }
                }
            }

            // Mode "2" blocks only when the dialog returned false. It returns -2 if lines were
            // removed, so the caller knows the list changed, and -1 otherwise. A true result falls
            // through to 1.
            if (CommBusiness.stockParamDto.OverStockPerSale == "2")
            {
                if (falgErr == false)
                {
                    if (isRemoved)
                    {
                        return -2;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
            else if (CommBusiness.stockParamDto.OverStockPerSale == "3")
            {
                if (isRemoved)
                {
                    return -2;
                }
                return -1;
            }
            // Any other OverStockPerSale value lets the order proceed after the dialog, even if
            // lines were removed.
            return 1;
        }
        #endregion
    }
}
