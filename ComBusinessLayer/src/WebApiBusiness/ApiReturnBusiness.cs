/*
 * Refunds a bill by walking its payment lines in order and reversing each one through the service
 * for its pay type: card/QR refunds go through PaymentBusiness, member and one-card balances are
 * credited back with negative amounts, and voucher platforms are unverified once per sale. The
 * loop stops at the first failure. The outcome is packed into a positional object array that
 * callers must unpack by index.
 */
using System;
using System.Collections.Generic;
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Models.PayModels;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiReturnBusiness : IApiReturnBusiness
    {
        /// <summary>
        /// Each instance creates its own service objects, one per refund channel used by
        /// ReturnMoney.
        /// </summary>
        PaymentBusiness pay = new PaymentBusiness();
        IApiMemberBusiness memberapi = new WebApiBusiness.ApiMemberBusiness();
        IApiElleNiaMemberBusiness jkcardapi = new WebApiBusiness.ApiElleNiaMemberBusiness();
        IApiDouYinPayBusiness dyApi = new ApiDouYinPayBusiness();
        #region 退款处理
        /// <summary>
        /// Returns {success, message, last PaymentResult, whether a
        /// PAY_WECHAT/PAY_ALIPAY/PAY_UNIONPAY line was refunded, that line's wxtrade}. With an
        /// empty list the loop never runs, so the result is false, an empty message, an empty
        /// PaymentResult, false and an empty string.
        /// </summary>
        public object[] ReturnMoney(List<t_sale_paywayDto> salePaywaylist, string billno, bool ispartreturn = false, string rfbillno = "")
        {
            bool bl = false;                    //返回成功与否
            string withDrawDesc = string.Empty; //退款返回状态说明
            
            PaymentResult pr = new PaymentResult();
            var isWXReturnOk = false;        //是否有微信退款   true 有微信退款
            var isDYReturnOk = false;       //是否抖音退款
            var isMessageReturnOk = false;  //是否美团退款
            var isKSReturnOk = false;         //是否快手

            var wxtrade = string.Empty;         //微信交易单号
            // The array is built up front so the early return below can send it back with only the
            // message changed.
            object[] resultObj = new object[] { bl, withDrawDesc, pr, isWXReturnOk, wxtrade };

            var index = 0;
            foreach (t_sale_paywayDto m in salePaywaylist)
            {
                
                index++;
                // Full refunds use payamt, falling back to rramt when payamt is zero. For example,
                // payamt 0 and rramt 38.5 gives 38.5. Partial refunds always use returnrramt.
                decimal payamt = 0;
                if (ispartreturn)
                {
                    payamt = m.returnrramt;
                }
                else
                {
                    payamt = m.payamt == 0 ? m.rramt : m.payamt;
                }
                //微信退款
                if (m.payid == Constants.PAY_WECHAT || m.payid == Constants.PAY_ALIPAY || m.payid == Constants.PAY_UNIONPAY)
                {
                    // A zero rramt returns at once with the results gathered so far, so entries
                    // before this one keep their results and entries after it are never processed.
                    if (m.rramt == 0)
                    {
                        bl = false;
                        withDrawDesc = m.payname + "收款金额小于1分钱不可退款";
                        resultObj[1] = withDrawDesc;
                        resultObj[2] = pr;
                        resultObj[3] = isWXReturnOk;
                        resultObj[4] = wxtrade;
                        return resultObj;
                    }
                    isWXReturnOk = true;
                    wxtrade = m.wxtrade;
                    // The amount is sent in cents as a string and passed twice. Convert.ToInt32 on
                    // a decimal rounds to the nearest whole number with ties to even, so 12.34
                    // gives "1234" and 12.345 gives "1234".
                    pr = pay.Refund(m.wxtrade, m.wxclientid, Convert.ToInt32(payamt * 100).ToString(), m.payid, Convert.ToInt32(payamt * 100).ToString(), m.terminalsn, m.paytype);
                    
                    if (pr.Success)
                    {
                        //记录微信退款信息
                        bl = true;
                        // The refund number is written back onto the payment line so the caller
                        // can store it.
                        m.wxrefund = pr.RefundOrderNo;//退款单号
                    }
                    else
                    {
                        bl = false;
                        withDrawDesc = pr.Message;
                        break;
                    }
                }
                //会员退款
                else if (m.payid == Constants.PAY_VIP)
                {
                    var minfo = memberapi.GetMemberInfo(m.vipid);
                    decimal nowmoney = 0;
                    if (minfo != null)
                    {
                        nowmoney = minfo.nowmoney;
                    }
                    // A non-empty wxclientid replaces rfbillno for this line only.
                    var linerfbillno = rfbillno;
                    if (!string.IsNullOrWhiteSpace(m.wxclientid))
                    {
                        linerfbillno = m.wxclientid;
                    }
                    // The amount is negated to credit the balance, so a 50 payment is sent as -50.
                    BusinessResult bR = memberapi.MemberPay(billno, m.vipid, m.vipno, m.payid, m.payname, payamt * -1, linerfbillno, -1);
                    if (!bR.Success)
                    {
                        bl = false;
                        withDrawDesc = bR.Message;
                        break;
                    }
                    else
                    {
                        bl = true;
                    }
                }
                else if (m.payid == Constants.PAY_JKONECARD)//------------------一卡通会员退款
                {


                    // The one-card refund takes billno, not rfbillno, and also sends a negated
                    // amount.
                    BusinessResult bR = jkcardapi.OneCardMemberUnPay(m.vipid, m.vipno, m.payid, m.payname, payamt * -1, billno);
                    if (!bR.Success)
                    {
                        bl = false;
                        withDrawDesc = bR.Message;
                        break;
                    }
                    else
                    {
                        bl = true;
                    }
                }
                //抖音退款
                else if (m.payid == Constants.PAY_DOUYIN)
                {
                    if (!string.IsNullOrWhiteSpace(m.voucher))
                    {
                        // The flag makes sure UnVerify runs only once per sale for this pay type.
                        // Later voucher lines of the same type skip the call and leave bl as it
                        // was.
                        if (!isDYReturnOk)
                        {
                            BusinessResult bR = dyApi.UnVerify(m.saleid, 0);
                            if (!bR.Success)
                            {
                                bl = false;
                                withDrawDesc = bR.Message;
                                break;
                            }
                            else
                            {
                                isDYReturnOk = true;
                                bl = true;
                            }
                        }
                    }
                    else
                    {
                        // Lines without a voucher need no remote call and count as refunded.
                        bl = true;
                    }
                }
                else if (m.payid == Constants.PAY_MeiTuanTuanGou)
                {
                    if (!string.IsNullOrWhiteSpace(m.voucher))
                    {
                        if (!isMessageReturnOk)
                        {
                            // The same unverify service is used as for PAY_DOUYIN, with 1 as the
                            // second argument, and it has its own once-only flag.
                            BusinessResult bR = dyApi.UnVerify(m.saleid,1);
                            if (!bR.Success)
                            {
                                bl = false;
                                withDrawDesc = bR.Message;
                                break;
                            }
                            else
                            {
                                isMessageReturnOk = true;
                                bl = true;
                            }
                        }
                    }
                    else
                    {
                        bl = true;
                    }
                }
                //退款会员储值
                else if (m.payid == Constants.PAY_VIPOVERPAY)
                {
                    // This branch negates payamt, and puts billno
                    // after a fixed text in the description.
                    var result = memberapi.MemberOverMoney(m.vipid, m.vipno, payamt * -1, "POS消费免扫码退款单号" + billno, "");
                    if (!result.Success)
                    {
                        bl = false;
                        withDrawDesc = result.Message;
                        break;
                    }
                    else
                    {
                        bl = true;
                    }
                }

                //快手退款
                else if (m.payid == Constants.PAY_KuaiShou)
                {
                    if (!string.IsNullOrWhiteSpace(m.voucher))
                    {
                        if (!isKSReturnOk)
                        {
                            // The same once-per-sale pattern applies, with 3 as the second
                            // argument.
                            BusinessResult bR = dyApi.UnVerify(m.saleid, 3);
                            if (!bR.Success)
                            {
                                bl = false;
                                withDrawDesc = bR.Message;
                                break;
                            }
                            else
                            {
                                isKSReturnOk = true;
                                bl = true;
                            }
                        }
                    }
                    else
                    {
                        bl = true;
                    }
                }
                else
                {
                    // Any other pay type, such as cash, needs no remote reversal and is treated as
                    // refunded.
                    bl = true;
                }
            }
            // bl reflects the last line processed. After a break it is false and withDrawDesc
            // carries that service's message.
            resultObj[0] = bl;
            resultObj[1] = withDrawDesc;
            resultObj[2] = pr;
            resultObj[3] = isWXReturnOk;
            resultObj[4] = wxtrade;
            return resultObj;
        }
        #endregion
    }
}
