/*
 * Lists the payment providers that can be chosen, each under a fixed number; Nothing is 0, so an
 * unset value means that no provider is chosen.
 */
using System.ComponentModel.DataAnnotations;

namespace Models.PayModels
{
    public enum EnumPaymentPlatForm
    {
        Nothing = 0,
        /// <summary>
        /// 收钱吧
        /// </summary>
        ShouQianBa = 1,
        /// <summary>
        /// 乐刷
        /// </summary>
        LeShua = 2,
        /// <summary>
        /// 网商银行
        /// </summary>
        LANVOVEXPay = 3,
        /// <summary>
        /// 北银
        /// </summary>
        BYPay = 4,
        /// <summary>
        /// 工行聚宝分
        /// </summary>
        ICBCJJXF = 5,
        /// <summary>
        /// None is the name CommBusiness gives Nothing; the others are the platforms it and the
        /// pay classes switch on, numbered after the ones above.
        /// </summary>
        None = Nothing,
        AliPay = 6,
        WeixinPay = 7,
        LanDiPay = 8,
        YiZhengPayment = 9,
        xft = 10,
        // pay screens (PayOnlineViewModel): platforms its submit/query flow tells apart; no PaymentBusiness provider serves them
        通联移Q = 11,
        海科聚合支付 = 12,
        快钱支付 = 13,
    }
}
