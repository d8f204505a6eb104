/*
 * Holds one table of a merchant as a plain record. spid and sid scope it and tableid identifies
 * it. It points at a dining area by areaid and at a table type by tabletypeid, and it stores the
 * area and type names beside those keys so a reader gets them without a join. This class does not
 * update those names when the area or type changes.
 */
using System;

namespace Models.DBModels
{
    using Model.Attributes;
    using Models.Attributes;
    using System.ComponentModel.DataAnnotations;
    using System;

    /// <summary>
    /// The copied ids and names carry the same limits as their sources: 20 for areaid and
    /// tabletypeid, and 30 for areaname and tabletypename. A value that fits the area or type
    /// record therefore fits here. Two index markers cover lookups by tableid and by areaid, each
    /// under spid and sid.
    /// </summary>
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_table_info : BaseModel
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
        public string tableid { get; set; } 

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
        [MaxLength(20)] 
        public string areaid { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>
        [MaxLength(30)] 
        public string areaname { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>
        [MaxLength(20)] 
        public string tabletypeid { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>
        [MaxLength(30)] 
        public string tabletypename { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public int person { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public int stopflag { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public int isort { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>        
        public int reservationflag { get; set; } 

        /// <summary>
        /// 自动填写，用于生成自动索引
        /// </summary>
        [Index("spid", "sid", "tableid")]
        [NotMapped]
        public string Index_table_info_tableid { get; set; }

        /// <summary>
        /// 自动填写，用于生成自动索引
        /// </summary>
        [Index("spid", "sid", "areaid")]
        [NotMapped]
        public string Index_table_info_areaid { get; set; }
    }
}
