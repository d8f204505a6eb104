/*
 * Defines one row of the parked (not yet finished) sale-line table as a plain property bag with no
 * logic, so every amount, flag and link is filled and kept consistent by callers. String columns
 * carry MaxLength caps, and a helper property that is not mapped to a column declares a composite
 * index over spid, sid and saleid, in that order, for lookups by those three keys.
 */
using Model.Attributes;
using Models.Attributes;
using System;
using System.ComponentModel.DataAnnotations;


namespace Models.DBModels
{
    /// <summary>
    /// 销售出库单 明细表 - 暂存表
    /// </summary>
    [LastUpdateDateTime("2024-07-30 09:50:00")]
    public class t_sale_detail_save : SaleBaseModel
    {

        public int spid { get; set; }

        public int sid { get; set; }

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
        /// Quantity, price, discount, rrprice and rramt are independent decimals: nothing here
        /// derives one from another, so changing qty leaves rramt as it was.
        /// </summary>
        public decimal qty { get; set; }

        public decimal subqty { get; set; }

        public decimal sellprice { get; set; }

        public decimal discount { get; set; }

        public decimal rrprice { get; set; }

        public decimal rramt { get; set; }

        /// <summary>
        /// Flags are ints, not bools, so values other than 0 and 1 can be stored; the class does
        /// not restrict them.
        /// </summary>
        public int presentflag { get; set; }

        public int propresentflag { get; set; }

        [MaxLength(20)]
        public string salesid { get; set; }

        [MaxLength(30)]
        public string salesname { get; set; }

        /// <summary>
        /// Unlike most strings here, remark has no MaxLength, so its length is not capped by that
        /// attribute; the same holds for billno.
        /// </summary>
        public string remark { get; set; }

        public int combflag { get; set; }

        [MaxLength(20)]
        public string combid { get; set; }

        [MaxLength(20)]
        public string combproductid { get; set; }

        [MaxLength(20)]
        public string combgroupid { get; set; }

        public string billno { get; set; }

        public decimal presentprice { get; set; }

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

        public int bxxpxxflag { get; set; }

        [MaxLength(20)]
        public string cxmbillid { get; set; }

        public int seq { get; set; }

        [MaxLength(20)]
        public string fornowid { get; set; }

        /// <summary>
        /// A new instance starts with opertype 1 rather than the int default 0, so a row built
        /// without setting it still carries 1.
        /// </summary>
        public int opertype { get; set; } = 1;

        [MaxLength(255)]
        public string operremark { get; set; }

        public decimal operamt { get; set; }

        public decimal costprice { get; set; }

        /// <summary>
        /// These last* flags sit beside presentflag, hangflag, callflag and urgeflag, but nothing
        /// here links them; each is set on its own.
        /// </summary>
        public int lastpresentflag { get; set; }

        public int lasthangflag { get; set; }

        public int lastcallflag { get; set; }

        public int lasturgeflag { get; set; }

        public int printflag { get; set; }

        public int labelflag { get; set; }

        public int minsaleflag { get; set; }

        [MaxLength(20)]
        public string retonlyid { get; set; }

        public int douyinflag { get; set; }

        [MaxLength(20)]
        public string returnonlyid { get; set; }

        public int unionflag { get; set; }

        /// <summary>
        /// 索引，辅助
        /// </summary>
        [NotMapped]
        [Index(new string[] { "spid", "sid", "saleid" })]
        public string Index_sale_detail_save_saleid { get; set; }


        public int tpdscflag { get; set; }

        public int tpdishflag { get; set; }

        /// <summary>
        /// tpdishid and tpdishidzd have no MaxLength either.
        /// </summary>
        public string tpdishid { get; set; }

        public string tpdishidzd { get; set; }

    }
}
