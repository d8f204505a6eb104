/*
 * Holds one table type of a merchant together with its pricing settings. The pricing fields are
 * lowtype, lowamt, servicetype, serviceamt, excesstime and minsalesamtflag. A time-based charge is
 * split into start, over, add and max steps, each with a decimal hour count, a decimal amount and
 * an int type, and begintime and endtime bound it in time. The record only stores these values and
 * holds no logic that turns them into a charge, so no meaning for the int type codes is fixed
 * here.
 */
using System;

namespace Models.DBModels
{
    using Model.Attributes;
    using Models.Attributes;
    using System.ComponentModel.DataAnnotations;
    using System;

    /// <summary>
    /// Hours are decimal rather than int, so part hours such as 0.5 can be stored. begintime and
    /// endtime have no initializer, so they start at DateTime.MinValue until set, and the ints and
    /// decimals start at 0. remark carries no MaxLength, unlike every other string here, so no
    /// length limit is declared for it. The index marker sits between the fields and covers spid,
    /// sid and tabletypeid, the same key that t_table_info.tabletypeid refers to with the same
    /// 20-character limit.
    /// </summary>
    [LastUpdateDateTime("2024-06-21 11:00:00")]
    public class t_table_type : BaseModel
    {
        /// <summary>
        /// 默认：0
        /// </summary>        
        public int spid { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public int sid { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>
        [MaxLength(20)] 
        public string tabletypeid { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>
        [MaxLength(20)] 
        public string code { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>
        [MaxLength(30)] 
        public string name { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public int lowtype { get; set; } 

        /// <summary>
        /// 默认：0.0000
        /// </summary>        
        public decimal lowamt { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public int trueflag { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public int reservationflag { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public int servicetype { get; set; } 

        /// <summary>
        /// 默认：0.0000
        /// </summary>        
        public decimal serviceamt { get; set; } 

        /// <summary>
        /// 默认：0.0000
        /// </summary>        
        public decimal excesstime { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public int minsalesamtflag { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public int stopflag { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public int isort { get; set; } 

        /// <summary>
        /// 自动填写，用于生成自动索引
        /// </summary>
        [Index("spid", "sid", "tabletypeid")]
        [NotMapped]
        public string Index_table_type_tabletypeid { get; set; }

        /// <summary>
        /// 默认：0
        /// </summary>        
        public decimal starthour { get; set; } 

        /// <summary>
        /// 默认：0.0000
        /// </summary>        
        public decimal startamt { get; set; } 

        /// <summary>
        /// 默认：0.0000
        /// </summary>        
        public decimal overhour { get; set; } 

        /// <summary>
        /// 默认：0.0000
        /// </summary>        
        public decimal overamt { get; set; } 

        /// <summary>
        /// 默认：
        /// </summary>        
        public DateTime begintime { get; set; } 

        /// <summary>
        /// 默认：
        /// </summary>        
        public DateTime endtime { get; set; } 

        /// <summary>
        /// 默认：0.0000
        /// </summary>        
        public decimal addhour { get; set; } 

        /// <summary>
        /// 默认：0.0000
        /// </summary>        
        public decimal addamt { get; set; } 

        /// <summary>
        /// 默认：0.0000
        /// </summary>        
        public decimal maxhour { get; set; } 

        /// <summary>
        /// 默认：0.0000
        /// </summary>        
        public decimal maxamt { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>
        public string remark { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public int starthourtype { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public int overhourtype { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public int addhourtype { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public int maxhourtype { get; set; } 
    }
}
