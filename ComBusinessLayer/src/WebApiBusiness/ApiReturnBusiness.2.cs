/*
 * Refunds every payment row of a bill in turn, choosing the refund path by the row's payid.
 * Electronic payments go through the payment gateway, stored-value and one-card rows are reversed
 * by paying a negative amount, and vouchers are unverified. The loop stops at the first failure,
 * so rows before it have already been refunded and rows after it are left untouched. The outcome
 * comes back as a five-slot object array: success, message, the last gateway result, whether an
 * electronic refund ran, and its trade number.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Models.PayModels;
using System.Collections.Generic;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// 退货处理类
    /// </summary>
    public class ApiReturnBusiness : IApiReturnBusiness
    {
        /// <summary>
        /// Each instance owns one collaborator per refund path.
        /// </summary>
        PaymentBusiness payBusiness = new PaymentBusiness();
        IApiMemberBusiness apiMemberBusiness = new ApiMemberBusiness();
        IApiElleNiaMemberBusiness apiElleNiaBusiness = new ApiElleNiaMemberBusiness();
        IApiDouYinPayBusiness apiDouYinPayBusiness = new ApiDouYinPayBusiness();
        /// <summary>
        /// 退款（电子支付、储值卡，抖音券）
        /// </summary>
        /// <param name="salePaywaylist"></param>
        /// <returns></returns>
        public object[] ReturnMoney(List<t_sale_paywayDto> salePaywaylist, string billno, bool ispartreturn = false)
        {
            bool success = false;
            string message = string.Empty;
            PaymentResult paymentResult = new PaymentResult();
            bool iselecpay = false;
            string wxsaleid = string.Empty;
            // The slot order is fixed: 0 success, 1 message, 2 PaymentResult, 3 electronic-refund
            // flag, 4 trade number. The slots keep these initial values until the end, so an empty
            // list returns success false with an empty message.
            object[] objs = new object[] { success, message, paymentResult, iselecpay, wxsaleid };

            foreach (var sale in salePaywaylist)
            {
                decimal returnAmt = 0;
                // A partial refund takes the row's returnrramt. A full refund takes payamt, or
                // rramt when payamt is 0; for example, payamt 0 and rramt 50 give 50.
                if (ispartreturn)
                {
                    returnAmt = sale.returnrramt;
                }
                else
                {
                    returnAmt = sale.payamt == 0 ? sale.rramt : sale.payamt;
                }

                if (sale.payid == Constants.PAY_WECHAT
                    || sale.payid == Constants.PAY_ALIPAY || sale.payid == Constants.PAY_UNIONPAY)//电子支付
                {
                    // A zero rramt returns at once with only the message slot filled in, so slot 0
                    // is still false.
                    if (sale.rramt == 0)
                    {
                        success = false;
                        message = sale.payname + "收款金额小于1分钱不可退款";
                        objs[1] = message;
                        return objs;
                    }

                    iselecpay = true;
                    wxsaleid = sale.wxtrade;
                    // The amount is sent in cents as a string, so 12.34 becomes "1234", and the
                    // same value is passed in both amount positions. On success the gateway's
                    // refund order number is stored on the row.
                    paymentResult = payBusiness.Refund(sale.wxtrade, sale.wxclientid, System.Convert.ToInt32(returnAmt * 100).ToString(), sale.payid, System.Convert.ToInt32(returnAmt * 100).ToString());
                    if (paymentResult.Success)
                    {
                        success = true;
                        sale.wxrefund = paymentResult.RefundOrderNo;
                    }
                    else
                    {
                        success = false;
                        message = paymentResult.Message;
                        break;
                    }
                }
                else if (sale.payid == "015")//储值卡支付,储值卡退款
                {
                    t_vip_infoDto vipInfo = apiMemberBusiness.GetMemberInfo(sale.vipid);

                    // The card is credited back by paying the amount negated against the bill, so
                    // a refund of 30 is sent as -30.
                    BusinessResult result = apiMemberBusiness.MemberPay(billno, sale.vipid, sale.vipno, sale.payid, sale.payname, returnAmt * -1);
                    if (!result.Success)
                    {
                        success = false;
                        message = result.Message;
                        break;
                    }
                    else
                    {
                        success = true;
                    }
                }
                else if (sale.payid == Constants.PAY_JKONECARD)//捷凯一卡通退款
                {
                    // The one-card reversal works the same way: the amount is negated and the bill
                    // number is passed last.
                    BusinessResult result = apiElleNiaBusiness.OneCardMemberUnPay(sale.vipid, sale.vipno, sale.payid, sale.payname, returnAmt * -1, billno);
                    if (!result.Success)
                    {
                        success = false;
                        message = result.Message;
                        break;
                    }
                    else
                    {
                        success = true;
                    }
                }
                else if (sale.payid == Constants.PAY_DOUYIN)//抖音退款
                {
                    // Only rows that carry a voucher are unverified, using the row's saleid. Rows
                    // without one count as refunded with no call.
                    if (!string.IsNullOrWhiteSpace(sale.voucher))
                    {
                        BusinessResult result = this.apiDouYinPayBusiness.UnVerify(sale.saleid);
                        if (!result.Success)
                        {
                            success = false;
                            message = result.Message;
                            break;
                        }
                        else
                        {
                            success = true;
                        }
                    }
                    else
                    {
                        success = true;
                    }
                }
                else
                {
                    // Any other payid needs no external call and counts as refunded.
                    success = true;
                }
            }


            // success reflects the last row processed. A failure breaks the loop, so it stays
            // false.
            objs[0] = success;
            objs[1] = message;
            objs[2] = paymentResult;
            objs[3] = iselecpay;
            objs[4] = wxsaleid;

            return objs;
        }
    }
}
