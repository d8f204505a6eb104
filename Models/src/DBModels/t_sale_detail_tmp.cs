/*
 * Describes one temporary sale-detail row as a class derived from SaleBaseModel, made only of
 * auto-properties with no logic of its own. Each string key or name carries a MaxLength limit that
 * DataAnnotations validation checks. Each numeric field starts at zero except opertype, which a
 * new instance sets to 1. A non-mapped string property near the end exists only to carry an Index
 * attribute over spid, sid and saleid.
 */
using System;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using Models.Attributes;
namespace Models.DBModels
{
    /// <summary>
    /// t_sale_detail_tmp
    /// </summary>
    [Model.Attributes.LastUpdateDateTime("2024-05-23 09:10:00")]
    public class t_sale_detail_tmp: SaleBaseModel
    {
        /// <summary>
        /// spid and sid are the first two keys named by the Index attribute at the end of the
        /// class, ahead of saleid.
        /// </summary>
        public int spid { get; set; }
        public int sid { get; set; }
        /// <summary>
        /// saleid is the third key of that index and is capped at 20 characters like most id fields
        /// here.
        /// </summary>
        [MaxLength(20)]
        public string saleid { get; set; }
        [MaxLength(20)]
        public string onlyid { get; set; }
        [MaxLength(20)]
        public string productid { get; set; }
        [MaxLength(30)]
        public string productcode { get; set; }
        [MaxLength(30)]
        public string productno { get; set; }
        /// <summary>
        /// With a limit of 60, a 61-character product name fails MaxLength validation, while 60
        /// characters pass.
        /// </summary>
        [MaxLength(60)]
        public string productname { get; set; }
        [MaxLength(20)]
        public string typeid { get; set; }
        [MaxLength(30)]
        public string typename { get; set; }
        [MaxLength(20)]
        public string unit { get; set; }
        [MaxLength(60)]
        public string spec { get; set; }
        /// <summary>
        /// Quantities and prices are decimal, so fractional quantities and money amounts keep exact
        /// base-10 values without binary floating-point rounding.
        /// </summary>
        public decimal qty { get; set; }
        public decimal subqty { get; set; }
        public decimal sellprice { get; set; }
        public decimal discount { get; set; }
        public decimal rrprice { get; set; }
        public decimal rramt { get; set; }
        /// <summary>
        /// 是否赠送（1-是）
        /// </summary>
        public int presentflag { get; set; }
        /// <summary>
        /// This and the other int flags have no initializer, so a newly created row holds 0 in each
        /// of them.
        /// </summary>
        public int propresentflag { get; set; }
        [MaxLength(20)]
        public string salesid { get; set; }
        [MaxLength(30)]
        public string salesname { get; set; }
        /// <summary>
        /// Unlike the neighbouring strings, remark has no MaxLength, so DataAnnotations puts no
        /// length limit on it.
        /// </summary>
        public string remark { get; set; }
        /// <summary>
        /// 【0无 1单品 2套餐 3普通套餐 4阶梯套餐】
        /// </summary>
        public int combflag { get; set; }
        [MaxLength(20)]
        public string combid { get; set; }
        [MaxLength(20)]
        public string combproductid { get; set; }
        [MaxLength(20)]
        public string combgroupid { get; set; }
        /// <summary>
        /// 单号
        /// </summary>
        public string billno { get; set; }
        /// <summary>
        /// 促销价
        /// </summary>
        public decimal presentprice { get; set; }
        /// <summary>
        /// Each of these three flags has a last-prefixed counterpart further down, and nothing in
        /// this class copies values between them.
        /// </summary>
        public int hangflag { get; set; }
        public int callflag { get; set; }
        public int urgeflag { get; set; }
        [MaxLength(100)]
        public string cooktext { get; set; }
        public decimal cookaddamt { get; set; }
        [MaxLength(20)]
        public string specid { get; set; }
        [MaxLength(30)]
        public string specname { get; set; }
        public decimal addpoint { get; set; }
        public decimal roundamt { get; set; }
        public int specpriceflag { get; set; }
        /// <summary>
        /// 捆绑销售：1-捆绑销售
        /// </summary>
        public int bxxpxxflag { get; set; }
        /// <summary>
        /// 存储主套餐strid下的子商品的strid
        /// </summary>
        [MaxLength(20)]
        public string cxmbillid { get; set; }
        /// <summary>
        /// 行号
        /// </summary>
        public int seq { get; set; }
        [MaxLength(20)]
        public string fornowid { get; set; }
        /// <summary>
        /// 操作类型：1-点菜；2-退菜；
        /// </summary>
        public int opertype { get; set; } = 1;
        /// <summary>
        /// 操作说明
        /// </summary>
        [MaxLength(255)]
        public string operremark { get; set; }
        /// <summary>
        /// 操作金额
        /// </summary>
        public decimal operamt { get; set; }
        /// <summary>
        /// costprice sits apart from sellprice and rrprice, and no property here derives one price
        /// from another.
        /// </summary>
        public decimal costprice { get; set; }
        public int lastpresentflag { get; set; }
        public int lasthangflag { get; set; }
        /// <summary>
        /// 0-未叫菜；1-已叫菜
        /// </summary>
        public int lastcallflag { get; set; }
        public int lasturgeflag { get; set; }
        public int printflag { get; set; }
        public int labelflag { get; set; }
        public int minsaleflag { get; set; }
        [MaxLength(20)]
        public string retonlyid { get; set; }
        public int douyinflag { get; set; }
        /// <summary>
        ///退余数可用
        /// </summary>
        [MaxLength(20)]
        public string returnonlyid { get; set; }
        /// <summary>
        /// 统配菜品对应中央厨房的要货单中的id
        /// </summary>
        [MaxLength(20)]
        public string tpdishid { get; set; }
        /// <summary>
        /// 统配菜品传递标志：0-未传递；1-已传递；
        /// </summary>
        public int tpdishflag { get; set; }
        /// <summary>
        /// 翻台记录
        /// </summary>
        [MaxLength(20)]
        public string tableid { get; set; }
        public int mustflag { get; set; }
        /// <summary>
        /// The property's value is not used by this class. It is marked NotMapped and serves as the
        /// holder for the Index attribute, which lists spid, sid and saleid in that order.
        /// </summary>
        [Model.Attributes.NotMapped]
        [Models.Attributes.Index("spid", "sid", "saleid")]
        public string Index_sale_detail_tmp_saleid { get; set; }

        /// <summary>
        /// tpdscflag is a plain int declared after the index holder and, like the other flags,
        /// starts at 0.
        /// </summary>
        public int tpdscflag { get; set; }
    }
}
