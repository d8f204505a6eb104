namespace ComBusinessLayer.BaseBusiness
{
    public enum EnumOrderLogType
    {
        /// <summary>
        /// 1	  正常点菜
        /// </summary>
        AddSaleDetail=1,

        /// <summary>
        /// 2    修改价格
        /// </summary>
        EditPrice=2,

        /// <summary>
        /// 3    打折
        /// </summary>
        Discount=3,

        /// <summary>
        /// 4    修改数量
        /// </summary>
        EditQty=4,

        /// <summary>
        /// 5 删除餐品
        /// </summary>
        Delete=5,

        /// <summary>
        ///6 退单
        /// </summary>
        RefundDetail=6,

        /// <summary>
        /// 7 赠送
        /// </summary>
        Present=7,

        /// <summary>
        /// 8 取消赠送
        /// </summary>
        CancelPresent=8,

        /// <summary>
        /// 9 保定时保存状态
        /// </summary>
        UpSaleMasterTmp=9,

        /// <summary>
        /// 10 支付状态
        /// </summary>
        Pay=10,

        /// <summary>
        /// 11 联台
        /// </summary>
        UpUnionSaleMasterTmp=11,

        /// <summary>
        /// 11 暂结
        /// </summary>
        TempPay=11,

        /// <summary>
        /// 12 联台支付
        /// </summary>
        UnionPay=12,
        /// <summary>
        ///整单退单
        /// </summary>
        AllReturnOrder =13,

        /// <summary>
        /// 部分退单
        /// </summary>
        PartialReturnOrder=14,


    }
}
