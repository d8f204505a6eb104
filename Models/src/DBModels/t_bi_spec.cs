using Model.Attributes;
using Models.Attributes;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 规格
    /// </summary>
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_bi_spec : BaseModel
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 规格编号
        /// </summary>
        [MaxLength(20)]
        public string specid { get; set; }

        /// <summary>
        /// 规格名称
        /// </summary>
        [MaxLength(30)]
        public string name { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int isort { get; set; }

        /// <summary>
        /// 索引 spid, specid
        /// </summary>
        [NotMapped]
        [Index(new[] { "spid", "specid" })]
        public string Index_bi_spec_specid { get; set; }
    }
}
