/*
 * Defines payment methods at store level. It uses the same scope keys, codes, fee rate and flags
 * as the account-level payment model, but has no changeflag, depositflag, rechargeflag, faceflag
 * or faceamt. remark is typed as int here, so it holds a number rather than text and has no
 * MaxLength.
 */
using Model.Attributes;
using Models.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// Each model carries its own stamp, so changing the columns of this class leaves the date on
    /// the account-level payment model as it is.
    /// </summary>
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    // 门店支付
    public class t_bi_payway_store:BaseModel
    {
        /// <summary>
        /// 商户编号
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 设置码
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 支付方式编码
        /// </summary>
        [MaxLength(20)]
        public string payid { get; set; }

        /// <summary>
        /// 代码
        /// </summary>
        [MaxLength(10)]
        public string code { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 手续费率
        /// </summary>
        public decimal rate { get; set; }

        /// <summary>
        /// 是否交接班 1 是 0 否
        /// </summary>
        public int handoverflag { get; set; }

        /// <summary>
        /// 是否积分
        /// </summary>
        public int pointflag { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public int stopflag { get; set; }

        /// <summary>
        /// 1 现金 2 微信 3 扫码 4工商支付 5优惠券 6 其他 7 支付宝 9 礼品券 10 其他支付 11 银联刷卡 13 会员卡  8:储值付款
        /// </summary>
        public int paytype { get; set; }

        /// <summary>
        /// 是否要开启钱箱
        /// </summary>
        public int opencashflag { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int isort { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public int remark { get; set; }

        /// <summary>
        /// 是否能抹零 1 是 0 否
        /// </summary>
        public int fuseflag { get; set; }

        /// <summary>
        /// 扫描方式 1 商品扫描 2交易卡扫描 3会员卡扫描 4积分券扫描 5 优惠券 6 礼品抵用券 7工商支付 8 储值卡扫描 9其他扫描
        /// </summary>
        public int scanflag { get; set; }

        /// <summary>
        /// 收银员是否可以使用 1 是 0 否
        /// </summary>
        public int operflag { get; set; }

        /// <summary>
        /// 付款开启平板显示 1 是 0 否
        /// </summary>
        public int padflag { get; set; }
        /// <summary>
        /// Declares the same spid, sid and payid composite index as the account-level table. It
        /// uses its own property name, so the two index names stay distinct.
        /// </summary>
        [Index("spid", "sid", "payid")]
        [NotMapped]
        public string Index_bi_payway_store_payid { get; set; }
    }
}
