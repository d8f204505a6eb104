/*
 * Guards and helpers that a sale screen calls before changing a temporary sale line. Each Check
 * method runs a fixed series of tests on one detail and stops at the first one that fails. That
 * failure shows a message box or writes a log note, and the method returns -1; it returns 1 when
 * every test passes. ShowSettleAmtInfo builds the settlement summary from the master and its pay
 * lines, and CheckFastFoodTableNo may open a number dialog that writes the table code into the
 * master. CheckProductWarn compares lines with the store's stock warning list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DravaTro.View.PosManage;
using DravaTro.ViewModel.PosManage;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.ClientModels;
using Models.DtoModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.ViewModelHelper
{
    /// <summary>
    /// pos销售的一些公共业务处理
    /// </summary>
    public class PosManageHelper
    {
        /// <summary>
        /// Shared business objects created once per process and used by every helper below. They
        /// are public static and not readonly, so other code can replace them, and every check then
        /// goes through the replacement.
        /// </summary>
        public static IProductBusiness productBusiness = new ProductBusiness();
        public static ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();
        public static ISaleMasterBusiness saleMasterBusiness = new SaleMasterBusiness();
        public static IApiPromBusiness apiPromBusiness = new ApiPromBusiness();
        public static IProductWarnBusiness productWarnBusiness = new ProductWarnBusiness();

        /// <summary>
        /// Set once a warning-list fetch fails with -2 and its message has been shown, so later
        /// calls in the same process skip that message. Nothing here resets it.
        /// </summary>
        private static bool isExistProductWarn = false;

        /// <summary>
        /// 商品销售修改数量之前 检查 是否能编辑
        /// 返回：1 -可以编辑；-1 -不能维护数量
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public static int CheckEditQty(t_sale_detail_tmpDto detailDto)
        {
            // The tests run in this order and the first failure wins, so a line with a positive id
            // is refused with only a log note even if it is also a refund line. The id and
            // combination-detail refusals are the only silent ones.
            if (detailDto.id > 0)
            {
                Log4NetService.NotesToFile(detailDto.productname + @"会员定金抵扣商品不能编辑数量");
                return -1;
            }
            if (saleDetailTmpBusiness.IsCombDetail(detailDto))
            {
                Log4NetService.NotesToFile(@"pos检查数量修改时，为组合明细：" + detailDto.productname + @"组合商品不能编辑数量");
                return -1;
            }
            if (detailDto.combflag == 1)
            {
                CMessageBox.Show(@"选择套餐明细【" + detailDto.productname + @"】不能编辑数量", (int)CMessageBoxType.Information);
                return -1;
            }
            // Flag values 1 and 4 are refused; any other value of bxxpxxflag passes this test.
            if (detailDto.bxxpxxflag == 1 || detailDto.bxxpxxflag == 4)
            {
                CMessageBox.Show(@"必选明细【" + detailDto.productname + @"】不能编辑数量", (int)CMessageBoxType.Information);
                return -1;
            }
            // A negative quantity is refused; a quantity of zero is allowed through.
            if (detailDto.qty < 0)
            {
                CMessageBox.Show(detailDto.productname + @"该商品为销退商品,不允许添加数量！", (int)CMessageBoxType.Information);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 检查是否能删除
        /// </summary>
        /// <returns>-1 -不能删除 1</returns>
        public static int CheckDetailDelete(t_sale_detail_tmpDto detailDto)
        {
            // Only two tests here, so a line that passes may still be a combination detail, which
            // CheckCombDetail tests separately.
            if (detailDto.id > 0)
            {
                Log4NetService.NotesToFile(detailDto.productname + @"会员定金抵扣商品不能删除");
                return -1;
            }
            if (detailDto.qty < 0)
            {
                CMessageBox.Show(detailDto.productname + @"该商品为销退商品,不允许删除！", (int)CMessageBoxType.Information);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 检查折扣销售
        /// </summary>
        public static int CheckDetailDiscount(t_sale_detail_tmpDto detailDto)
        {
            // Any nonzero subqty refuses the discount, and it is tested before the
            // negative-quantity test, so a line with both gets the subqty message.
            if (detailDto.subqty != 0)
            {
                CMessageBox.Show(@"商品" + detailDto.productname + @"属于退货商品,不能打折", (int)CMessageBoxType.Information);
                return -1;
            }
            if (detailDto.qty < 0)
            {
                CMessageBox.Show(detailDto.productname + @"该商品为销退商品,不允许折扣！", (int)CMessageBoxType.Information);
                return -1;
            }

            // Product info is loaded on demand and stored on the detail, so later checks on the
            // same object, such as CheckDetailPresent, see it without another lookup.
            if (detailDto.ProductInfo == null)
            {
                detailDto.ProductInfo = saleDetailTmpBusiness.GetDetailProductInfo(detailDto);
            }

            // If the lookup still yields null, the discount-flag test is skipped and the line can
            // pass. Only a loaded product whose dscflag is not 1 is refused.
            if (detailDto.ProductInfo != null && detailDto.ProductInfo.dscflag != 1)
            {
                CMessageBox.Show(ConstantMessages.GoodsNoDiscount, (int)CMessageBoxType.Information);
                return -1;
            }
            if (detailDto.presentflag == 1)
            {
                CMessageBox.Show(ConstantMessages.PresentProdNoDiscount, (int)CMessageBoxType.Information);
                return -1;
            }
            if (saleDetailTmpBusiness.IsCombDetail(detailDto))
            {
                Log4NetService.NotesToFile(detailDto.productname + @"组合商品不能折扣");
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// 商品销售修改单品打包之前 检查 是否能编辑
        /// 返回：1 -可以编辑；-1 -不能编辑单品打包
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public static int CheckDetailPackage(t_sale_detail_tmpDto detailDto)
        {
            if (detailDto.id > 0)
            {
                Log4NetService.NotesToFile(detailDto.productname + @"会员定金抵扣商品不能编辑单品打包");
                return -1;
            }
            if (detailDto.qty < 0)
            {
                //退货销售
                CMessageBox.Show(detailDto.productname + @"该商品为销退商品,不允许编辑单品打包！", (int)CMessageBoxType.Information);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 检查是否能编辑单价
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public static int CheckDetailChangePrice(t_sale_detail_tmpDto detailDto)
        {
            // Unlike the quantity and package checks, a positive id does not block price edits
            // here.
            if (saleDetailTmpBusiness.IsCombDetail(detailDto))
            {
                Log4NetService.NotesToFile(detailDto.productname + @"组合商品不能维护单价");
                return -1;
            }
            if (detailDto.qty < 0)
            {
                CMessageBox.Show(detailDto.productname + @"该商品为销退商品,不允许编辑单价!", (int)CMessageBoxType.Information);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 检查是否能修改赠送商品数量
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public static int CheckDetailPresent(t_sale_detail_tmpDto detailDto)
        {
            // ProductInfo is not loaded here, so when it is still null the present-flag test is
            // skipped and the line can pass.
            if (detailDto.ProductInfo != null && detailDto.ProductInfo.presentflag != 1)
            {
                CMessageBox.Show(ConstantMessages.GoodsNoPresent, (int)CMessageBoxType.Information);
                return -1;
            }
            // Only a positive subqty refuses here, whereas the discount check refuses any nonzero
            // value.
            if (detailDto.subqty > 0)
            {
                CMessageBox.Show(ConstantMessages.PresentRetGoods, (int)CMessageBoxType.Information);
                return -1;
            }
            if (detailDto.qty < 0)
            {
                CMessageBox.Show(detailDto.productname + @"该商品为销退商品,不允许添加赠送数量！", (int)CMessageBoxType.Information);
                return -1;
            }
            if (saleDetailTmpBusiness.IsCombDetail(detailDto))
            {
                Log4NetService.NotesToFile(detailDto.productname + @"组合商品不能赠送");
                return -1;
            }
            if (detailDto.qty < 0)
                return -1;
            return 1;
        }

        /// <summary>
        /// 检查是否能修改组合商品
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns>1正常 -1不能修改</returns>
        public static int CheckCombDetail(t_sale_detail_tmpDto detailDto)
        {
            if (saleDetailTmpBusiness.IsCombDetail(detailDto))
            {
                CMessageBox.Show(@"组合明细商品不允许修改与删除!", (int)CMessageBoxType.Information);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 检查是否能销退商品
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public static int CheckDetailRefund(t_sale_detail_tmpDto detailDto)
        {
            // Example: qty 3 with subqty 3 leaves 0 and is refused with a message, while qty 3
            // with subqty 1 leaves 2 and goes on. A qty of 0 or less is refused silently by the
            // first test.
            if ((detailDto.qty) <= 0)
            {
                return -1;
            }
            if ((detailDto.qty - detailDto.subqty) <= 0)
            {
                CMessageBox.Show(@"当前商品无法退货的库存数量，请单笔销售", (int)CMessageBoxType.Information);
                return -1;
            }

            // CheckCombDetail shows its own message, so nothing more is shown here.
            if (CheckCombDetail(detailDto) < 0)
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 获取结算金额信息：应收 找零 以及结算方式
        /// </summary>
        /// <param name="masterDto"></param>
        /// <param name="salePayList"></param>
        /// <param name="tips"></param>
        /// <returns></returns>
        public static SettleAmtDto ShowSettleAmtInfo(t_sale_master_tmpDto masterDto, ObservableCollection<t_sale_paywayDto> salePayList, string tips = "")
        {
            // When rate is anything other than 0 or 1, the receivable is the sum of the pay lines
            // that are not PAY_REMOVE, and no change is given. Example: pay lines of 50 and 30
            // plus a removed 20 give 80 with change 0. With rate 0 or 1, the master's payment and
            // changeamt are copied as they stand.
            SettleAmtDto result = new SettleAmtDto();
            //应收金额
            if (0 != masterDto.rate && 1 != masterDto.rate)
            {
                //应收金额
                result.ReceivablesAmt = salePayList.Where(c => c.payid != Constants.PAY_REMOVE).Sum(a => a.payamt);
                result.GiveChangeAmt = 0;
            }
            else
            {
                result.ReceivablesAmt = masterDto.payment;
                result.GiveChangeAmt = masterDto.changeamt;
            }

            //结算方式名称
            if (salePayList != null && salePayList.Count > 0)
            {
                List<t_sale_paywayDto> showPays = null;
                // showPays stays null when every pay line is a removed one, and then no payway
                // name is set.
                if (salePayList.Count(c => c.payid != Constants.PAY_REMOVE) > 0)
                {
                    showPays = salePayList.Where(c => c.payid != Constants.PAY_REMOVE).ToList();
                }
                if (showPays != null)
                {
                    // A name is set only when all remaining lines share one payid. Two cash lines
                    // form one group and give the first line's name; cash plus card form two
                    // groups and leave the name unset.
                    if (showPays.GroupBy(x => x.payid).Count() <= 1)
                    {
                        result.SettlePaywayName = showPays[0].payname;
                    }
                }
            }

            //vip卡余额：为空表示不是会员卡
            var vip = salePayList.FirstOrDefault(a => a.payid == Constants.PAY_VIP);
            // Only the first VIP pay line is used; when there is none, VipCardBalance keeps its
            // default.
            if (null != vip)
            {
                result.VipCardBalance = vip.vipnowmoney;
            }
            //提示
            if (!string.IsNullOrWhiteSpace(tips))
            {
                result.SettleTips = tips;
            }
            return result;
        }

        /// <summary>
        /// 检查快餐台号
        /// </summary>
        /// <returns></returns>
        public static int CheckFastFoodTableNo(t_sale_master_tmpDto masterDto, Window ownWindow)
        {
            // When TableAutoBillNo is "Y", no table code is asked for and the master is left
            // unchanged.
            if (CommBusiness.mSystemParam.TableAutoBillNo == "Y")
            {
                return 1;
            }

            // The dialog opens only when MasterSelectTable is "Y" and the master has no takecode
            // yet, so a code entered once is kept on later calls.
            if (CommBusiness.mSystemParam.MasterSelectTable == "Y" && string.IsNullOrWhiteSpace(masterDto.takecode))
            {
                PosInputNumberView posNumberView = new PosInputNumberView(EnumPosInputNumberViewType.FastFoodTableNo);
                bool? result = posNumberView.ShowDialog(ownWindow);
                // Only an explicit false cancels. A null result falls through, and the view
                // model's text is copied anyway.
                if (result == false)
                {
                    return -1;
                }

                PosInputNumberViewModel vmodel = (PosInputNumberViewModel)posNumberView.DataContext;
                // This write to the caller's master object is the method's real output; the return
                // value only tells whether the dialog was cancelled.
                masterDto.takecode = vmodel.NumberText;
            }
            return 1;
        }

        /// <summary>
        /// 查询整单赠送商品列表
        /// </summary>
        /// <returns></returns>
        public static void GetPromotonPresent(t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> detailList)
        {
            // The method returns void, so any promotion result must come back through the master
            // or detail list passed in.
            apiPromBusiness.GetFullToXPromotionList(master, detailList);
        }

        /// <summary>
        /// 检查单个商品库存警戒
        /// </summary>
        /// <param name="detailDto"></param>
        /// <param name="qty"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public static BusinessResult CheckProductWarn(t_sale_detail_tmpDto detailDto, decimal qty, bool isShowLoading = true)
        {
            List<t_sale_detail_tmpDto> detailList = new List<t_sale_detail_tmpDto>();
            if (detailDto != null)
            {
                // Overwrites the caller's detail quantity before checking, so the new value stays
                // on that object whatever the outcome. A null detail gives an empty list and hence
                // success. This overload passes false for updateWarnFlag, so it never starts the
                // local warning update.
                detailDto.qty = qty;
                detailList.Add(detailDto);
            }
            return CheckProductWarn(detailList, isShowLoading, false);
        }

        /// <summary>
        /// 检查库存警戒
        /// </summary>
        /// <param name="detailList"></param>
        /// <param name="isShowLoading">loading窗口在chec调用前，这里就不需要再显示了，以免出现，库存警戒的时候，会等好几秒才出现，太影响应用体验了</param>
        /// <returns></returns>
        public static BusinessResult CheckProductWarn(List<t_sale_detail_tmpDto> detailList, bool isShowLoading = true, bool updateWarnFlag = false)
        {
            // A null or empty list succeeds without fetching the warning list.
            if (detailList == null || detailList.Count() <= 0)
            {
                return new BusinessResult(true);
            }

            //获取库存警戒
            BusinessResult result = productWarnBusiness.GetProductWarnALL(isShowLoading);
            if (!result.Success)
            {
                // Failure code -2 shows its message at most once per process and then carries on.
                // Any other failure asks the user whether to continue and returns failure on
                // Cancel.
                if (result.iRetValue == -2)
                {
                    if (!isExistProductWarn)
                    {
                        CMessageBox.Show(result.Message, (int)CMessageBoxType.Information);
                        isExistProductWarn = true;
                    }
                }
                else
                {
                    if (CMessageBox.Show(@"获取门店库存警戒信息失败,是否继续？", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                    {
                        return new BusinessResult(false);
                    }
                }
            }

            //警戒信息
            ObservableCollection<t_sale_detail_tmpDto> productWarnList = null;
            // A direct cast, so Data must be an ObservableCollection of detail DTOs or an
            // InvalidCastException is thrown.
            if (result.Data != null)
            {
                productWarnList = (ObservableCollection<t_sale_detail_tmpDto>)result.Data;
            }

            // With no warning entries, every line passes and the result carries no change list.
            if (productWarnList == null || productWarnList.Count <= 0)
            {
                return new BusinessResult(true);
            }

            //检查商品警戒库存，并返回需要更新警戒库存的商品记录
            BusinessResult resultCheck = productWarnBusiness.CheckProductWarn(detailList, productWarnList);
            if (!resultCheck.Success)
            {
                CMessageBox.Show(@"当前商品" + resultCheck.Message, (int)CMessageBoxType.Information);
                return new BusinessResult(false);
            }

            // changesList can stay null, so callers reading the result's Data must allow for that.
            List<t_productwarn_detail_tmpDto> changesList = null;
            if (resultCheck.Data != null)
            {
                changesList = (List<t_productwarn_detail_tmpDto>)resultCheck.Data;
            }

            // The update runs on a background task that is not awaited, so this method returns
            // before it finishes and does not see exceptions raised there.
            if (updateWarnFlag)
            {
                //更新本地库存警戒信息
                Task.Run(() =>
                {
                    productWarnBusiness.ReplaceProductWarnListEntrance(changesList, false);
                });
            }

            return new BusinessResult(true, "", changesList);
        }

        /// <summary>
        /// 检查输入的单价是否合法
        /// </summary>
        /// <returns></returns>
        public static int CheckCurPrice(string data)
        {
            // A failed TryParse leaves price at 0, so non-numeric text is refused with the
            // non-positive message. Example: "abc" and "0" both give -1, while "12.5" passes when
            // it is not above MaxNumber.
            decimal price = 0;
            decimal.TryParse(data, out price);
            if (price <= 0)
            {
                CMessageBox.Show(@"商品单价不能小于等于0", (int)CMessageBoxType.Information);
                return -1;
            }
            // The bound is inclusive, so a price equal to MaxNumber is accepted.
            if (price > Constants.MaxNumber)
            {
                CMessageBox.Show(@"当前输入的金额为：" + data + @",输入的金额不能大于" + ConstantMessages.MaxNumberWarning, (int)CMessageBoxType.Information);
                return -1;
            }
            return 1;
        }
    }
}
