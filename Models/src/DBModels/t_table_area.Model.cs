/*
 * Holds one dining area of a merchant as a plain record with no behaviour: spid and sid scope the
 * row, areaid names the area within that scope, and name, stopflag and isort are stored as given.
 */
using System;

namespace Models.DBModels
{
    using Model.Attributes;
    using Models.Attributes;
    using System.ComponentModel.DataAnnotations;
    using System;

    /// <summary>
    /// No property has an initializer, so a new object starts with 0 in the ints and null in the
    /// strings, not the values the summaries show.
    /// </summary>
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_table_area : BaseModel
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
        public string areaid { get; set; } 

        /// <summary>
        /// 默认：0
        /// </summary>
        [MaxLength(30)] 
        public string name { get; set; } 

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
        [Index("spid", "sid", "areaid")]
        [NotMapped]
        public string Index_table_area_areaid { get; set; }
    }
}
