using Model.Attributes;
using Models.Attributes;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 单位
    /// </summary>
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_bi_unit : BaseModel
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 单位编号
        /// </summary>
        [MaxLength(20)]
        public string unitid { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        [MaxLength(30)]
        public string name { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int isort { get; set; }

        /// <summary>
        /// 索引 spid, unitid
        /// </summary>
        [NotMapped]
        [Index(new[] { "spid", "unitid" })]
        public string Index_bi_unit_unitid { get; set; }
    }
}
