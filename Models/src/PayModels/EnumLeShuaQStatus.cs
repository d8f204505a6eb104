/*
 * Names LeShua order and refund status codes; the numbers are sparse, so unlisted codes have no
 * named member.
 */
namespace Models.PayModels
{
    public enum EnumLeShuaQStatus
    {
        //支付中
        Paying = 0,
        //订单结束
        PayOK = 2,
        //订单支付关闭
        OrderClose = 6,
        //支付失败
        PayFail = 8,
        //退款中
        Refunding = 10,
        //已退款
        RefundOK = 11,
        //退款失败
        RefundFail = 12,
    }
}
