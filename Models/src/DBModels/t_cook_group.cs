using Model.Attributes;
using Models.Attributes;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 菜品做法组表
    /// </summary>
    [LastUpdateDateTime("2024-07-19 14:10:00")]
    public class t_cook_group : BaseModel
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// sid
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 做法组编号
        /// </summary>
        [MaxLength(20)]
        public string groupid { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [MaxLength(100)]
        public string name { get; set; }

        /// <summary>
        /// 是否可修改数量
        /// </summary>
        public  int editqtyflag { get; set; }

        /// <summary>
        /// 索引 spid, sid, groupid
        /// </summary>
        [NotMapped]
        [Index(new[] { "spid", "sid", "groupid" })]
        public string Index_cook_group_groupid { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int gisort { get; set; }
    }
}
