namespace ComBusinessLayer.BaseBusiness
{
    public enum EnumPCMoneyType
    {
        /// <summary>
        /// 销售
        /// </summary>
        Sales=1,

        /// <summary>
        /// 充值
        /// </summary>
        AddMoney=2,

        /// <summary>
        /// 发行
        /// </summary>
        Issue=3,

        /// <summary>
        /// 退卡
        /// </summary>
        RefundCard=4,

        /// <summary>
        /// 增资
        /// </summary>
        AddCardNum=5,

        /// <summary>
        /// 销卡
        /// </summary>
        SignRepayment=6,

        /// <summary>
        /// 续费
        /// </summary>
        MemberRenewal=7,

        /// <summary>
        /// 调整
        /// </summary>
        AdjustNowMoney=8,

        /// <summary>
        /// 退费
        /// </summary>
        RefundFee = 9,

        /// <summary>
        /// 预约金额
        /// </summary>
        Reserve=10
    }
}
