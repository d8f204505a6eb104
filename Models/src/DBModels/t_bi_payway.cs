/*
 * Defines one payment method for a spid and sid scope. It covers the method's code, name, fee rate
 * and payment type, plus int flags for shift handover, points, opening the drawer, rounding off,
 * scanning, cashier use, tablet display, change, deposit, recharge and face payment. Most flags
 * use 1 for yes and 0 for no. The exceptions are changeflag, which picks one of three change
 * behaviours, and paytype and scanflag, which are enumerated codes. rate and faceamt are decimals,
 * so money and rates keep exact values.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Model.Attributes;
using Models.Attributes;

namespace Models.DBModels
{
    /// <summary>
    /// A store-level counterpart with fewer fields is declared separately as t_bi_payway_store. The
    /// two classes each derive from BaseModel and do not inherit from each other.
    /// </summary>
    [LastUpdateDateTime("2024-07-03 16:30:00")]
    public class t_bi_payway : BaseModel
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
        public string name { get; set;}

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
        /// 1  现金  2 微信 3 扫码 4工商支付  5优惠券  6 其他 7 支付宝 9 礼品券10支付宝反扫11银联刷卡13会员卡  8:储值付款 18 银联扫码  29 微信刷卡 99 无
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
        [MaxLength(100)]
        public string remark { get; set; }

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
        /// 找零 0 找到此支付  1 多找 需要找零，2 少找   在本支付中直接找零
        /// </summary>
        public int changeflag { get; set; }

        /// <summary>
        /// 是否充值 1 是 0否
        /// </summary>
        public int depositflag { get; set; }
        /// <summary>
        /// 是否充值
        /// </summary>
        public int rechargeflag { get; set; }
        /// <summary>
        /// NotMapped keeps this property out of the table; its Index attribute declares one
        /// composite index on spid, sid and payid, the key for a single payment method. It sits
        /// between rechargeflag and faceflag, and where it sits among the properties has no bearing
        /// on the index.
        /// </summary>
        [NotMapped]
        [Index("spid", "sid", "payid")]
        public string Index_bi_payway_payid { get; set; }


        /// <summary>
        /// 是否人脸 1是 0 否
        /// </summary>
        public int faceflag { get; set; }

        /// <summary>
        /// 进行在线转账的金额
        /// </summary>
        public decimal faceamt { get; set; }
    }
}
