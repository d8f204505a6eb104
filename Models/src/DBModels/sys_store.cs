/*
 * Declares a store record that derives from BaseModel and holds only auto-properties, with no
 * behaviour of its own. Text lengths are capped through MaxLength from DataAnnotations. Dates are
 * mostly nullable, and the class carries a LastUpdateDateTime attribute from Model.Attributes.
 */
using Model.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [LastUpdateDateTime("2023-11-22 11:40:00")]
    /// <summary>
    /// 门店表
    /// </summary>
    public class sys_store : BaseModel
    {
        public int spid { get; set; }
        [MaxLength(100)]
        public string terminalsn { get; set; }
        [MaxLength(100)]
        public string terminalkey { get; set; }
        public int dbid { get; set; }
        [MaxLength(50)]
        public string dbname { get; set; }
        /// <summary>
        /// account allows at most 10 characters, tighter than most other text fields here.
        /// </summary>
        [MaxLength(10)]
        public string account { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        [MaxLength(4)]
        public string code { get; set; }
        /// <summary>
        /// 门店名称
        /// </summary>
        [MaxLength(50)]
        public string name { get; set; }
        [MaxLength(60)]
        public string daprovince { get; set; }
        [MaxLength(60)]
        public string dacity { get; set; }
        [MaxLength(60)]
        public string dacounty { get; set; }
        [MaxLength(30)]
        public string areaid { get; set; }
        [MaxLength(30)]
        public string linkman { get; set; }
        [MaxLength(100)]
        public string linkaddr { get; set; }
        [MaxLength(50)]
        public string linkmobile { get; set; }
        /// <summary>
        /// distprice is a plain int while distpricerate beside it is decimal, so fractional rates
        /// keep exact base-10 values rather than binary floating-point approximations.
        /// </summary>
        public int distprice { get; set; }
        public decimal distpricerate { get; set; }
        /// <summary>
        /// stopflag and the other int flags start at 0 when an instance is created in code;
        /// miniverflag is the only property here given a different initial value.
        /// </summary>
        public int stopflag { get; set; }
        public int vertype { get; set; }
        /// <summary>
        /// registtime and validtime are nullable, so a record may have neither set, and code
        /// comparing them must handle null.
        /// </summary>
        public DateTime? registtime { get; set; }
        public DateTime? validtime { get; set; }
        [MaxLength(30)]
        public string trade { get; set; }
        [MaxLength(30)]
        public string fax { get; set; }
        [MaxLength(30)]
        public string email { get; set; }
        public DateTime? lastworkdate { get; set; }
        public DateTime? lastlogindate { get; set; }
        /// <summary>
        /// 小版标记
        /// </summary>
        public int miniverflag { get; set; } = 2;
        public int demoaccount { get; set; }
        [MaxLength(200)]
        public string imgurl { get; set; }
        public int supflag { get; set; }
        public int itemtypeconfig { get; set; }
        public int itemtypeflag { get; set; }
        public int accept { get; set; }
        [MaxLength(100)]
        public string shopid { get; set; }
        public int paytype { get; set; }
        /// <summary>
        /// clearalltime is not nullable, unlike the other dates, so an unset value is
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime clearalltime { get; set; }
        public int storemodel { get; set; }
        public int vipflag { get; set; }
        /// <summary>
        /// 单据查询模式 0-普通模式(默认) 1-按制单时间 2-按操作时间
        /// </summary>
        public int queryflag { get; set; }
        /// <summary>
        /// Nullable, so either bound of the query range may be unset.
        /// </summary>
        public DateTime? querystarttime { get; set; }
        public DateTime? queryendtime { get; set; }
        /// <summary>
        /// enterpriseid and remark have no MaxLength, so no length limit is declared for them.
        /// </summary>
        public string enterpriseid { get; set; }
        public string remark { get; set; }
        /// <summary>
        /// 会员欠款(挂账)设置, as the member and payment screens read it: 1 or 2 (PayManageViewModel, MemberReadViewModel)
        /// </summary>
        public int arrearsflag { get; set; }
        public int arrearssetflag { get; set; }
    }
}
