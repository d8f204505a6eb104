/*
 * Describes one option row of a combo product. Each row links a combo code to one component
 * product, with that product's barcode, name, unit, size, quantity and price, and the option group
 * the row belongs to, scoped by spid and sid. The selection rules are kept as plain values:
 * repeatflag and defflag are ints where 1 means yes and 0 means no, and selectqty is a decimal
 * count. The class holds no logic; only its attributes shape the table.
 */
using Model.Attributes;
using Models.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// The attribute holds a fixed date string in year-month-day hour:minute:second form, set on
    /// the class itself rather than on any row.
    /// </summary>
    [LastUpdateDateTime("2024-05-25 10:43:00")]
    public class t_bi_comb_set : BaseModel
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 设置码
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 组合商品代码
        /// </summary>
        [MaxLength(20)]
        public string combid { get; set; }

        /// <summary>
        /// 选中数量
        /// </summary>
        public decimal selectqty { get; set; }

        /// <summary>
        /// 是否可以重复选择 1是 0 否
        /// </summary>
        public int repeatflag { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        [MaxLength(20)]
        public string productid { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        [MaxLength(20)]
        public string barcode { get; set; }

        /// <summary>
        /// 商品名
        /// </summary>
        [MaxLength(60)]
        public string productname { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        [MaxLength(20)]
        public string unit { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        [MaxLength(60)]
        public string size { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal qty { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal price { get; set; }

        /// <summary>
        /// 是否为主商品   1 是   0 否
        /// </summary>
        public int defflag { get; set; }

        /// <summary>
        /// 分组编码
        /// </summary>
        [MaxLength(20)]
        public string groupid { get; set; }

        /// <summary>
        /// 分组名称
        /// </summary>
        [MaxLength(30)]
        public string groupname { get; set; }

        /// <summary>
        /// 品吃套餐代码
        /// </summary>
        [MaxLength(10)]
        public string suitcode { get; set; }

        /// <summary>
        /// 规格配置编码  每个规格一个编码 
        /// </summary>
        public string specid { get; set; }

        /// <summary>
        /// NotMapped keeps this property out of the table, so it carries only the Index attribute.
        /// The attribute names spid, sid and combid, in that order, as one composite index, which
        /// serves finding every option row of a combo within its scope.
        /// </summary>
        [NotMapped]
        [Index("spid", "sid", "combid")]
        public string Index_bi_comb_set_combid { get; set; }
        /// <summary>
        /// A second composite index over spid, sid, productid and groupid covers finding one
        /// component product within a given option group. The order of the two attributes on the
        /// property makes no difference.
        /// </summary>
        [Index("spid", "sid", "productid", "groupid")]
        [NotMapped]
        public string Index_bi_comb_set_productid { get; set; }

    }
    //组合商品信息

}
