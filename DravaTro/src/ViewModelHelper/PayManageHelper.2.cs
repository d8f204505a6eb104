/*
 * Carries out the payment step for a chosen pay method and works out member discounts on sale
 * lines. Pay dispatches on payid to the member or online path, or accepts a few methods directly.
 * Each path returns 1 for success or -1 for failure, and failures usually show a message box
 * first. Successful member and online payments write their results into the passed pay-method
 * object, and GetFavPayAmtByItems marks the units it discounts on the detail lines it is given.
 */
using System.Windows;
using ComBusinessLayer.BaseBusiness;
using StyleCommon.CommControls.CMessageBox;
using Models.DtoModels;
using System;
using DravaTro.View.PayManage;
using DravaTro.ViewModel.PayManage;
using System.Collections.Generic;
using Models.ClientModels;
using System.Linq;

namespace DravaTro.ViewModelHelper
{
    public static class PayManageHelper
    {

        /// <summary> 收银结算支付方式处理分发 </summary>
        public static int Pay(t_bi_paywayDto payway, decimal payAmt, Window ownerWindow)
        {
            if (payway == null) { CMessageBox.Show("请传入需要支付的支付方式信息", 3); return -1; }
            switch (payway.payid)
            {
                //会员支付
                case Constants.PAY_MEMBERPAY://会员支付
                    return PayManageHelper.MemberPay(payway, payAmt, ownerWindow);
                //扫码支付
                case Constants.PAY_WX:
                case Constants.PAY_ALI:
                case Constants.PAY_CMB:
                    return PayManageHelper.OnlinePay(payway, payAmt, ownerWindow);
                default:
                    // A payid with no case of its own succeeds only when paytype is 2 or the payid
                    // equals the cash or bank constant. Anything else is refused with a message.
                    if (payway.paytype == 2 ||
                        payway.payid.Equals(Constants.PAY_CASH) ||
                        payway.payid.Equals(Constants.PAY_BANK))
                        return 1; //暂直接返回成功
                    else
                        CMessageBox.Show("该支付方式不能用于快餐结算", 3);
                    return -1;
            }
        }

        public static int MemberPay(t_bi_paywayDto payway, decimal payAmt, Window ownerWindow)
        {
            var member = MemberManageHelper.MemberRead(ownerWindow);
            // When no member is returned, no bill number is requested.
            if (member == null)
                return -1; //读取餐厅会员卡出错或未成功
            var billno = MemberManageHelper.memberBusiness.GetMemberBillNo(); //获取储值单据单号

            return PayManageHelper.MemberPayFinal(member, payAmt, ownerWindow, billno, payway);
        }

        /// <summary>
        /// 会员支付最后方法 
        /// </summary>
        /// <param name="member">会员对象</param>
        /// <param name="payAmt">支付金额</param>
        /// <param name="ownerWindow">所属窗体对象</param>
        /// <param name="billno">会员支付单据单号</param>
        /// <param name="paywayDto">会员支付的支付方式对象</param>
        /// <param name="checkPwd">是否验证密码</param>
        /// <returns></returns>
        public static int MemberPayFinal(t_vip_infoDto member, decimal payAmt, Window ownerWindow, string billno, t_bi_paywayDto paywayDto, bool checkPwd = true)
        {
            //1.验证会员余额会否足够 && 2.验证密码
            if (MemberManageHelper.CheckMemberOkStatus(member) < 0) return -1;

            // Status is checked first, then the balance, and only then the optional password
            // prompt, so no password is asked for when the balance is short. For example, a
            // balance of 50 against a payment of 60 stops here with -1.
            if (member.nowmoney < payAmt)
            { CMessageBox.Show(string.Format("当前会员卡余额{0}元,请选择其他支付方式", member.nowmoney), 3); return -1; }

            if (checkPwd && MemberManageHelper.CheckVipPassword(member, ownerWindow) < 0) return -1;

            // The remote member payment is made only after every local check passes, and it uses
            // the bill number supplied by the caller.
            var payResult = MemberManageHelper.apiMemberBusiness.MemberPay(billno, member.vipid, member.vipno, paywayDto.payid, paywayDto.name, payAmt);
            if (!payResult.Success)
            {
                CMessageBox.Show(payResult.Message, 3); return -1;
            }
            // When the payment call returns data, that record replaces the member passed in for
            // the copy below.
            if (payResult.Data != null)
                member = (t_vip_infoDto)payResult.Data;

            // The caller's pay-method object is changed in place to carry the paying member's id,
            // number, name, balance and type.
            paywayDto.vipid = member.vipid;
            paywayDto.vipno = member.vipno;
            paywayDto.vipname = member.vipname;
            paywayDto.vipnowmoney = member.nowmoney;
            paywayDto.viptypeid = member.typeid;
            return 1;
        }

        /// <summary>  第三方支付(微信、支付宝)  </summary>
        public static int OnlinePay(t_bi_paywayDto payway, decimal payAmt, Window ownerWindow)
        {
            if (CommBusiness.PaymentPlat == Models.PayModels.EnumPaymentPlatForm.None)
            {
                CMessageBox.Show(ConstantMessages.PayFlatError, 3); return -1;
            }
            // Negative amounts are refused on this path, as is any payment when no payment
            // platform is configured.
            if (payAmt < 0) { CMessageBox.Show(ConstantMessages.RefundCannotUseAliPay, 3); return -1; }
            var billno = MemberManageHelper.memberBusiness.GetMemberBillNo();
            var payOnlineView = new PayOnlineView(payAmt, billno);
            var payOnlineViewModel = (PayOnlineViewModel)payOnlineView.DataContext;
            var result = payOnlineView.ShowDialog(ownerWindow);
            // A true dialog result counts as success, and so does a ReturnPayway left on the view
            // model when the dialog closed any other way.
            if ((result == true) || (payOnlineViewModel.ReturnPayway != null))
            {
                var returnPayway = payOnlineViewModel.ReturnPayway;
                // The returned payid overwrites the one Pay dispatched on, so the object can end
                // up naming a different online method from the one chosen.
                payway.payid = returnPayway.payid;
                payway.name = returnPayway.name;
                payway.wxclientid = returnPayway.wxclientid;
                payway.wxtrade = returnPayway.wxtrade;

                return 1;
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// 抵扣会员折扣价
        /// </summary>
        /// <param name="vipFavDto">会员折扣价对象</param>
        /// <param name="detailList">处理折扣价的菜品集合</param>
        /// <returns>返回折扣减免的总金额</returns>
        public static decimal GetFavPayAmtByItems(VipFavourableDto vipFavDto, List<t_sale_detail_tmpDto>
            detailList)
        {
            // Only favtype 2 with a positive quantity yields a discount. Every other case returns
            // 0 without touching the lines.
            if (vipFavDto.favtype != 2)
            {
                return 0;
            }
            if (vipFavDto.qty <= 0)
                return 0;
            // Entries are compared to productid or typeid exactly as they stand after splitting on
            // commas.
            var protype = vipFavDto.protypes.Split(',');
            if (protype.Length == 0)
                return 0;
            List<t_sale_detail_tmpDto> detailList2 = new List<t_sale_detail_tmpDto>();
            decimal favbenefit = 0;
            decimal favQty = 0;
            var proflag = vipFavDto.proflag;
            #region 处理折扣价集合 自动检索适用商品
            // proflag 1 and 2 include or exclude lines by product id, and 3 and 4 do the same by
            // type id. In each case a line must also have unused quantity, not be a present and
            // have a positive rrprice.
            switch (proflag)
            {
                case 1: detailList2 = detailList.Where(c => protype.Contains(c.productid)
                            && c.qty > c.favusedqty && c.presentflag == 0
                            && c.rrprice > 0).ToList(); break;
                case 2:
                    detailList2 = detailList.Where(c => !protype.Contains(c.productid)
                            && c.qty > c.favusedqty && c.presentflag == 0
                            && c.rrprice > 0).ToList(); break;
                case 3: detailList2 = detailList.Where(c => protype.Contains(c.typeid)
                        && c.qty > c.favusedqty
                            && c.presentflag == 0
                        && c.rrprice > 0).ToList(); break;
                case 4:
                    detailList2 = detailList.Where(c => !protype.Contains(c.typeid)
                            && c.qty > c.favusedqty && c.presentflag == 0
                            && c.rrprice > 0).ToList(); break;
                default: return 0;
            }
            if (detailList2 == null || detailList2.Count <= 0)
            { return 0; }
            favQty = vipFavDto.qty;
            // Sorting by rrprice in descending order spends the discount quantity on the dearest
            // units first.
            detailList2 = detailList2.OrderByDescending(c => c.rrprice).ToList();
            #endregion
            // Example: qty 3 with line A at 20 (qty 2) and line B at 10 (qty 5, none used) gives 2
            // × 20 = 40 from A, then 1 × 10 = 10 from B. The method returns 50 and leaves
            // favusedqty at 2 and 1. Each share is rounded to two decimals before it is added.
            foreach (t_sale_detail_tmpDto dto in detailList2)
            {
                if (favQty <= 0)
                    break;
                decimal optQty = dto.qty - dto.favusedqty;
                if (optQty <= 0)
                    continue;
                if (favQty > optQty)
                {
                    favbenefit += Math.Round(optQty * dto.rrprice, 2);
                    // favusedqty is raised on the detail objects themselves, so a later call sees
                    // these units as used and does not discount them again.
                    dto.favusedqty += optQty;
                    favQty -= optQty;
                }
                else
                {

                    favbenefit += Math.Round(favQty * dto.rrprice, 2);
                    dto.favusedqty += favQty;
                    favQty = 0;
                }
            }
            return favbenefit;
        }
    }
}
