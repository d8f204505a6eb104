/*
 * Checks whether a cashier may edit, delete, discount, package, reprice, gift or refund a
 * temporary sale detail line. It also builds the amount and change summary after settlement, asks
 * for or generates fast-food table numbers, and runs product warning checks. Every Check method
 * returns 1 to allow and -1 to refuse. Before refusing, most of them either write a log line,
 * which the cashier never sees, or show a message box. A few refuse silently. The business objects
 * are static fields shared by all callers. warnMessageShown is process-wide state, so one kind of
 * warning popup appears at most once per run.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.ClientModels;
using Models.DtoModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace DravaTro.ViewModelHelper
{
    /// <summary>
    /// 收银台逻辑处理助手
    /// </summary>
    public class PosManageHelper
    {
        /// <summary>
        /// 商品业务
        /// </summary>
        public static IProductBusiness productBusiness = new ProductBusiness();

        /// <summary>
        /// 销售数据业务
        /// </summary>
        public static ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();

        /// <summary>
        /// 销售主单业务
        /// </summary>
        public static ISaleMasterBusiness saleMasterBusiness = new SaleMasterBusiness();

        /// <summary>
        /// Used here only by GetPromotonPresent, which passes the master and the detail list
        /// straight through.
        /// </summary>
        public static IApiPromBusiness apiPromBusiness = new ApiPromBusiness();

        /// <summary>
        /// 商品预警业务
        /// </summary>
        public static IProductWarnBusiness productWarnBusiness = new ProductWarnBusiness();

        /// <summary>
        /// 预警数据提示是否已显示
        /// </summary>
        private static bool warnMessageShown = false;

        #region 按钮状态处理

        /// <summary>
        /// 验证明细改数量时操作的合法性
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public static int CheckEditQty(t_sale_detail_tmpDto detailDto)
        {
            // 商品:7003 只读已上传的记录不可编辑
            if (detailDto.id > 0)
            {
                // A positive id blocks the edit, and this refusal is only logged. The caller must
                // react to the -1, because nothing is shown on screen.
                Log4NetService.NotesToFile(detailDto.productname + "：" + "该商品不能改数量!");
                return -1;
            }

            // 是否套餐明细
            if (saleDetailTmpBusiness.IsCombDetail(detailDto))
            {
                Log4NetService.NotesToFile("明细“" + detailDto.productname + "”项目不能改数量!");
                return -1;
            }

            //是否有拆分套餐明细
            if (detailDto.combflag == Constants.FLAG_YES)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("明细“" + detailDto.productname + "”为拆分套餐单品，不能改数量！", 3, "");
                return -1;
            }

            // The checks run in order. A line that is both a combo detail and a split ingredient
            // gets the combo refusal, which is logged, and never reaches this popup.
            if (detailDto.bxxpxxflag == Constants.FLAG_YES || detailDto.bxxpxxflag == 4)  //扫描备注物料 与赠送拆分明细
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("明细“" + detailDto.productname + "”为拆分配料单品，不能改数量！", 3, "");
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 验证明细删除操作的合法性
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public static int CheckDetailDelete(t_sale_detail_tmpDto detailDto)
        {
            if (detailDto.id > 0)
            {
                Log4NetService.NotesToFile(detailDto.productname + "：" + "该商品不能删除!");
                return -1;
            }            
            return 1;
        }

        /// <summary>
        /// 验证明细改折扣率
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public static int CheckDetailDiscount(t_sale_detail_tmpDto detailDto)
        {
            // Any nonzero subqty blocks a discount. CheckDetailPresent blocks only when subqty is
            // greater than 0.
            if (detailDto.subqty != 0)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("明细“" + detailDto.productname + "”存在退货记录，不能改折扣！", 3, "");
                return -1;
            }

            //商品是否允许折扣
            if (detailDto.ProductInfo == null)
            {
                //获取商品额外参数
                detailDto.ProductInfo = saleDetailTmpBusiness.GetDetailProductInfo(detailDto);
            }
            // ProductInfo is loaded on first need and cached on the dto. If the lookup still
            // returns null, the discount-flag check is skipped and the later checks decide.
            if (detailDto.ProductInfo != null && detailDto.ProductInfo.dscflag != Constants.FLAG_YES)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show(ConstantMessages.GoodsNoDiscount, 3, "");
                return -1;
            }

            //赠送商品不可参与折扣
            if (detailDto.presentflag == Constants.FLAG_YES)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show(ConstantMessages.PresentProdNoDiscount, 3, "");
                return -1;
            }

            if (saleDetailTmpBusiness.IsCombDetail(detailDto))
            {
                Log4NetService.NotesToFile(detailDto.productname + "项目不能改折扣!");
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 验证明细打包操作的合法性
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public static int CheckDetailPackage(t_sale_detail_tmpDto detailDto)
        {
            if (detailDto.id > 0)
            {
                Log4NetService.NotesToFile(detailDto.productname + "：" + "该商品不能打包!");
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 验证明细改现价操作的合法性
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public static int CheckDetailChangePrice(t_sale_detail_tmpDto detailDto)
        {
            if (saleDetailTmpBusiness.IsCombDetail(detailDto))
            {
                Log4NetService.NotesToFile(detailDto.productname + "项目不能改现价!");
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 验证明细赠送操作的合法性
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public static int CheckDetailPresent(t_sale_detail_tmpDto detailDto)
        {
            // Unlike CheckDetailDiscount, this method does not load ProductInfo. A null
            // ProductInfo simply skips the gift-flag check.
            if (detailDto.ProductInfo != null && detailDto.ProductInfo.presentflag != Constants.FLAG_YES)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("该商品不是赠送商品不能赠送!", 3, "");
                return -1;
            }

            if (detailDto.subqty > 0)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("该商品已有退货商品，不能赠送!", 3, "");
                return -1;
            }

            if (saleDetailTmpBusiness.IsCombDetail(detailDto))
            {
                Log4NetService.NotesToFile(detailDto.productname + "项目不能赠送!");
                return -1;
            }

            // A negative quantity is refused with no message and no log entry.
            if (detailDto.qty < 0)
            {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Refuses combo detail lines with a visible popup rather than a log line.
        /// CheckDetailRefund reuses it as its last step.
        /// </summary>
        public static int CheckCombDetail(t_sale_detail_tmpDto detailDto)
        {
            if (saleDetailTmpBusiness.IsCombDetail(detailDto))
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("该明细为套餐商品，不可操作!", 3, "");
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// 验证退货数量
        /// </summary>
        /// <param name="detailDto"></param>
        /// <returns></returns>
        public static int CheckDetailRefund(t_sale_detail_tmpDto detailDto)
        {
            // Lines with zero or negative quantity are refused silently.
            if (detailDto.qty <= 0)
            {
                return -1;
            }

            // Example: qty 3 with subqty 3 leaves 0, so the line is refused. qty 3 with subqty 1
            // leaves 2, so the check continues to the combo test.
            if (detailDto.qty - detailDto.subqty <= 0)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.Show("该商品已全部为退货，不能再退货！", 3, "");
                return -1;
            }

            if (CheckCombDetail(detailDto) < 0)
            {
                return -1;
            }
            return 1;
        }

        #endregion

        /// <summary>
        /// 找零金额处理
        /// </summary>
        /// <param name="masterDto"></param>
        /// <param name="salePayList"></param>
        /// <returns></returns>
        public static SettleAmtDto ShowSettleAmtInfo(t_sale_master_tmpDto masterDto, ObservableCollection<t_sale_paywayDto> salePayList)
        {
            SettleAmtDto settleAmtDto = new SettleAmtDto();

            // With a rate other than 0 or 1, the received amount is recomputed from the payment
            // lines and change is forced to 0. Otherwise both values come from the master.
            // Example: cash 50 and card 30, plus a PAY_REMOVE line of 20, give a received amount
            // of 80.
            if (masterDto.rate != 0 && masterDto.rate != 1)
            {
                settleAmtDto.ReceivablesAmt = salePayList.Where(c => c.payid != Constants.PAY_REMOVE).Sum(a => a.payamt);//合计实输入金额
                settleAmtDto.GiveChangeAmt = 0;
            }
            else
            {
                settleAmtDto.ReceivablesAmt = masterDto.payment;//实收
                settleAmtDto.GiveChangeAmt = masterDto.changeamt;//找零
            }

            //2021-11-08 结账结果提示，如果收银单中多种支付方式，只提示支付方式名称；如果为单一支付方式，且为现金，则提示“现金”
            if (salePayList != null && salePayList.Count > 0)
            {
                List<t_sale_paywayDto> lstPayNoRemove = null;
                // If every entry is PAY_REMOVE, lstPayNoRemove stays null and no payment name is
                // set.
                if (salePayList.Where(c => c.payid != Constants.PAY_REMOVE).Count() > 0)
                {
                    lstPayNoRemove = salePayList.Where(c => c.payid != Constants.PAY_REMOVE).ToList();
                }
                if (lstPayNoRemove != null)
                {
                    // A name is set only when all remaining lines share one payid. Two cash lines
                    // give the cash name, while cash plus card leaves SettlePaywayName unset.
                    if (lstPayNoRemove.GroupBy(x => x.payid).Count() <= 1)
                    {
                        settleAmtDto.SettlePaywayName = lstPayNoRemove[0].payname;
                    }
                }
            }
            // The first PAY_VIP line supplies the member card balance shown after settlement.
            // Without such a line, VipCardBalance keeps its default.
            var vipMoneyModel = salePayList.FirstOrDefault(a => a.payid == Constants.PAY_VIP);
            if (vipMoneyModel != null)
                settleAmtDto.VipCardBalance = vipMoneyModel.vipnowmoney;

            return settleAmtDto;
        }

        /// <summary>
        /// 快餐收银单桌号验证
        /// </summary>
        /// <param name="masterDto"></param>
        /// <returns>1返回单号 -1已取消</returns>
        public static int CheckFastFoodTableNo(t_sale_master_tmpDto masterDto, System.Windows.Window ownWindow)
        {
            // The dialog appears only when MasterSelectTable is "1" and takecode is empty. An
            // existing takecode skips the prompt and returns 1.
            if (CommBusiness.mSystemParam.MasterSelectTable == "1" && string.IsNullOrWhiteSpace(masterDto.takecode))//收银单选择桌号
            {
                //弹出输入框
                var input = new View.PosManage.PosInputNumberView(View.PosManage.EnumPosInputNumberViewType.FastFoodTableNo, null);
                // Only a cancelled dialog returns -1. Whatever number text was accepted is stored
                // as takecode.
                if (input.ShowDialog(ownWindow) == false)
                {
                    return -1;
                }
                var viewModel = input.DataContext as ViewModel.PosManage.PosInputNumberViewModel;
                masterDto.takecode = viewModel.NumberText;
            }
            return 1;
        }

        /// <summary>
        /// 验证自动生成快餐号
        /// </summary>
        /// <param name="masterDto"></param>
        public static void AutoGenFastFoodTableNo(t_sale_master_tmpDto masterDto)
        {
            // When TableAutoBillNo is not "1", tablecode is left untouched. When it is "1",
            // tablecode is overwritten with the value from GetFastFoodMaxTableNo.
            if (CommBusiness.mSystemParam.TableAutoBillNo != "1")
            {
                return;
            }
            masterDto.tablecode = saleMasterBusiness.GetFastFoodMaxTableNo();
        }

        /// <summary>
        /// 加载适用门店促销
        /// </summary>
        /// <param name="master"></param>
        /// <param name="detailList"></param>
        public static void GetPromotonPresent(t_sale_master_tmpDto master, List<t_sale_detail_tmpDto> detailList)
        {
            apiPromBusiness.GetFullToXPromotionList(master, detailList);
        }


        /// <summary>
        /// 检查商品预警
        /// </summary>
        /// <param name="detailDto"></param>
        /// <param name="qty"></param>
        /// <returns></returns>
        public static BusinessResult CheckProductWarn(t_sale_detail_tmpDto detailDto, decimal qty, bool isShowLoading = true)
        {
            List<t_sale_detail_tmpDto> detailList = new List<t_sale_detail_tmpDto>();
            if (detailDto != null)
            {
                // This overload overwrites the caller's dto qty before checking. A null detailDto
                // produces an empty list, which the list overload reports as success.
                detailDto.qty = qty;
                detailList.Add(detailDto);
            }
            return CheckProductWarn(detailList, isShowLoading);
        }

        /// <summary>
        /// 检查商品预警
        /// </summary>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public static BusinessResult CheckProductWarn(List<t_sale_detail_tmpDto> detailList, bool isShowLoading = true, bool updateWarnFlag = false)
        {
            // An empty list succeeds without calling the warning service.
            if (detailList == null || detailList.Count() <= 0)
            {
                return new BusinessResult(true, "");
            }

            BusinessResult resultProductWarn = productWarnBusiness.GetProductWarnALL(isShowLoading);
            if (!resultProductWarn.Success)
            {
                // For iRetValue -2, the message is shown once per process and processing
                // continues. For any other failure, the user chooses: Cancel aborts, and OK
                // continues with whatever Data came back.
                if (resultProductWarn.iRetValue == -2)
                {
                    if (!warnMessageShown)
                    {
                        CMessageBox.Show(resultProductWarn.Message??"",3);
                        warnMessageShown = true;
                    }
                }
                else if (CMessageBox.Show("服务器获取商品预警数据失败,是否还要继续操作？", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return new BusinessResult(false, "");
                }
            }

            ObservableCollection<t_sale_detail_tmpDto> lstProductWarnDetail = null;
            if (resultProductWarn.Data != null)
            {
                lstProductWarnDetail = (ObservableCollection<t_sale_detail_tmpDto>)resultProductWarn.Data;
            }
            // When there is no warning data to compare against, the result is success with no
            // Data.
            if (lstProductWarnDetail == null || lstProductWarnDetail.Count <= 0)
            {
                return new BusinessResult(true, "");
            }

            // Compares the sale lines against the warning data. A failure is shown to the user and
            // returned as a failure with an empty message.
            BusinessResult resultWarn = productWarnBusiness.CheckProductWarn(detailList, lstProductWarnDetail);
            if (!resultWarn.Success)
            {
                CMessageBox.Show("系统提示：" + resultWarn.Message, 3);
                return new BusinessResult(false, "");
            }
            List<t_productwarn_detail_tmpDto> dtoList = null;
            if (resultWarn.Data != null)
            {
                dtoList = (List<t_productwarn_detail_tmpDto>)resultWarn.Data;
            }
            // The replacement runs on a thread-pool task that is not awaited. The returned result
            // does not wait for it, and exceptions thrown inside it are not observed here.
            if (updateWarnFlag)
            {
                Task.Run(() =>
                {
                    productWarnBusiness.ReplaceProductWarnListEntrance(dtoList, false);
                });
            }
            // Data carries the matched warning details, or null when the comparison produced none.
            return new BusinessResult(true, "", dtoList);
        }

        public static int CheckCurPrice(string data)
        {
            decimal value;
            // A failed parse leaves value at 0, so non-numeric text such as "abc" takes the
            // invalid-amount branch. Parsing follows the current culture.
            decimal.TryParse(data, out value);
            if (value <= 0)
            {
                CMessageBox.Show("改价金额无效！", 3, "");
                return -1;
            }
            // The value must be greater than 0 and no more than Constants.MaxNumber. For example,
            // "0.5" passes if MaxNumber is at least 0.5.
            if (value > Constants.MaxNumber)
            {
                CMessageBox.Show("改价金额" + data + " " + ConstantMessages.MaxNumberWarning, 3, "");
                return -1;
            }
            return 1;
        }
    }
}
