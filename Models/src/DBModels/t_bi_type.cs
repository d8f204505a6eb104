/*
 * Stores a dish category for one store. Categories form a tree: parenttypeid holds the parent's
 * typeid, level holds the depth, and typeid1 holds an upper category number. Index_bi_type_typeid
 * is NotMapped and carries no data; it only declares a composite index over spid and typeid.
 */
using Model.Attributes;
using Models.Attributes;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 菜品分类
    /// </summary>
    [LastUpdateDateTime("2024-05-31 10:30:00")]
    public class t_bi_type : BaseModel
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 分类编号
        /// </summary>
        [MaxLength(20)]
        public string typeid { get; set; }

        /// <summary>
        /// 分类代码
        /// </summary>
        [MaxLength(20)]
        public string code { get; set; }

        /// <summary>
        /// 分类名称
        /// </summary>
        [MaxLength(30)]
        public string name { get; set; }

        /// <summary>
        /// 上级分类编号
        /// </summary>
        [MaxLength(20)]
        public string parenttypeid { get; set; }

        /// <summary>
        /// 分类级别
        /// </summary>
        public int level { get; set; }

        /// <summary>
        /// 上级分类编号(1-5级)
        /// </summary>
        [MaxLength(20)]
        public string typeid1 { get; set; }

        /// <summary>
        /// 是否停用 0-否 1-是
        /// </summary>
        public int stopflag { get; set; }

        /// <summary>
        /// Starts at 1 on every new instance, so a category built in code without setting it gets
        /// 1. The other int fields here, such as stopflag and isort, start at 0.
        /// </summary>
        public int pcshowflag { get; set; } = 1;

        /// <summary>
        /// 排序
        /// </summary>
        public int isort { get; set; }

        /// <summary>
        /// Display order that ProductBusiness sorts the types by (its SQL orders by length(qzsort), qzsort).
        /// </summary>
        public string qzsort { get; set; }

        /// <summary>
        /// 默认折扣率
        /// </summary>
        public decimal discount { get; set; }

        /// <summary>
        /// 索引 spid, typeid
        /// </summary>
        [Index(new[] { "spid", "typeid" })]
        [NotMapped]
        public string Index_bi_type_typeid { get; set; }
    }
}
