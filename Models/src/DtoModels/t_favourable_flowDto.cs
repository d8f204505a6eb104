using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 优惠券流水
    /// </summary>
    public class t_favourable_flowDto : BaseModel
    {
        /// <summary>
        /// 商户id
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// 门店ID
        /// </summary>
        public int sid { get; set; }
        /// <summary>
        /// 会员卡id
        /// </summary>
        public string memberid { get; set; }
        /// <summary>
        /// 优惠券编号
        /// </summary>
        public string fno { get; set; }
        /// <summary>
        /// 派发时间
        /// </summary>
        public DateTime disttime { get; set; }
        /// <summary>
        /// 使用商户ID
        /// </summary>
        public int usespid { get; set; }

        /// <summary>
        /// 使用门店ID
        /// </summary>
        public int usesid { get; set; }


        /// <summary>
        /// 使用时间
        /// </summary>
        public DateTime usetime { get; set; }

        /// <summary>
        /// 使用标记
        /// </summary>
        public int useflag { get; set; }
        /// <summary>
        /// 操作备注
        /// </summary>
        public string memo { get; set; }
        /// <summary>
        /// openid
        /// </summary>
        public string openid { get; set; }
        /// <summary>
        /// 券面值
        /// 折扣券填100
        /// </summary>
        public decimal faceamt { get; set; }
        /// <summary>
        /// 最低消费金额
        /// </summary>
        public decimal minamt { get; set; }
        /// <summary>
        /// 实际抵扣金额
        /// </summary>
        public decimal realamt { get; set; }

        /// <summary>
        /// 有效日期开始
        /// </summary>
        public DateTime validstart { get; set; }

        /// <summary>
        /// 有效日期结束
        /// </summary>
        public DateTime validend { get; set; }
        /// <summary>
        /// 发卷批次id
        /// </summary>
        public string fid { get; set; }
        /// <summary>
        /// 优惠券类型
        /// </summary>
        public int coupontype { get; set; }
        /// <summary>
        /// 使用的订单编号
        /// </summary>
        public string billno { get; set; }
        /// <summary>
        /// 使用的订单金额
        /// </summary>
        public decimal billamt { get; set; }
        /// <summary>
        /// 抵扣卷密钥
        /// </summary>
        public string secret { get; set; }
        /// <summary>
        /// 优惠券类型：1 抵扣券 2 折扣券  3 礼品券 4 实际金额券
        /// </summary>
        public int favtype { get; set; }
    }
}
