/*
 * Refunds a sale's payment lines one at a time. WeChat, Alipay and UnionPay lines go to
 * PaymentBusiness.Refund. Member-balance lines go to a negative MemberPay charge. Any other pay
 * type counts as refunded. Processing stops at the first failure, so lines already refunded stay
 * refunded, and callers read the five-element result array by position.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models;
using Models.DtoModels;
using Models.PayModels;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiReturnBusiness : IApiReturnBusiness
    {
        private PaymentBusiness paymentBusiness = new PaymentBusiness();
        private IApiMemberBusiness _apiMemberBusiness = new ApiMemberBusiness();

        /// <summary>
        /// 退款
        /// </summary>
        public object[] ReturnMoney(List<t_sale_paywayDto> salePaywaylist, string billno)
        {
            bool isSuccess = false;
            String errMsg = string.Empty;
            PaymentResult wxResult = new PaymentResult();
            bool isVerify = false;
            string wxtradeno = string.Empty;

            int i = 0;
            foreach (t_sale_paywayDto salePaywayDto in salePaywaylist)
            {
                i++;
                if (salePaywayDto.payid == Constants.PAY_WECHAT || salePaywayDto.payid == Constants.PAY_ALIPAY || salePaywayDto.payid == Constants.PAY_UNIONPAY)
                {
                    // A zero received amount on an online line returns an error at once, before
                    // any later line is touched.
                    if (salePaywayDto.rramt == 0)
                    {
                        isSuccess = false;
                        errMsg = salePaywayDto.payname + "付款信息错误";
                        return new object[] { isSuccess, errMsg, wxResult, isVerify, wxtradeno };
                    }
                    wxtradeno = salePaywayDto.wxtrade;
                    // Payamt is refunded when nonzero, otherwise rramt. For example, 12.34 becomes
                    // the string "1234" in cents, which is passed twice to Refund.
                    var rfAmt = salePaywayDto.payamt == 0 ? salePaywayDto.rramt : salePaywayDto.payamt;
                    wxResult = paymentBusiness.Refund(salePaywayDto.wxtrade, salePaywayDto.wxclientid, Convert.ToInt32(rfAmt * 100).ToString(), salePaywayDto.payid, Convert.ToInt32(rfAmt * 100).ToString());
                    if (wxResult.Success)
                    {
                        isSuccess = true;
                        // The refund order number is written back onto the caller's own DTO, so
                        // the list carries it after the call.
                        salePaywayDto.wxrefund = wxResult.RefundOrderNo;
                    }
                    else
                    {
                        isSuccess = false;
                        errMsg = wxResult.Message;
                        break;
                    }
                }
                else if (salePaywayDto.payid == EnumPayId.MEMBER)
                {
                    // 后台支付会员退款
                    t_vip_infoDto vip = _apiMemberBusiness.GetMemberInfo(salePaywayDto.vipid);
                    var oldmoney = vip == null ? 0 : vip.nowmoney;
                    // Charging the negated received amount credits the member's balance back, and
                    // the bill number labels the entry.
                    BusinessResult businessResult = _apiMemberBusiness.MemberPay("退款：" + billno, salePaywayDto.vipid, salePaywayDto.vipno, salePaywayDto.payid, salePaywayDto.payname, salePaywayDto.rramt * -1);
                    if (!businessResult.Success)
                    {
                        isSuccess = false;
                        errMsg = businessResult.Message;
                        break;
                    }
                    else
                    {
                        isSuccess = true;
                    }
                }
                else
                {
                    isSuccess = true;
                }
            }

            // wxResult and wxtradeno hold the values from the last online line processed.
            return new object[] { isSuccess, errMsg, wxResult, isVerify, wxtradeno };
        }
    }
}
