/*
 * Holds one dish category record per site as a plain entity deriving from Model.BaseModel, with
 * string lengths capped by MaxLength.
 */
using Model.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{

    [LastUpdateDateTime("2023-09-05 11:30:00")]
    public class t_bi_type : Model.BaseModel
    {
        public int spid { get; set; }   //站点ID
        [MaxLength(20)]
        public string typeid { get; set; }   //菜品类型代码
        [MaxLength(20)]
        public string code { get; set; }   //菜品助记符
        [MaxLength(30)]
        public string name { get; set; }   //菜品类型名称
        /// <summary>
        /// Holds another category's typeid, so categories form a tree; level gives the depth and
        /// typeid1 gives the top-level ancestor.
        /// </summary>
        [MaxLength(20)]
        public string parenttypeid { get; set; }   //父级菜品类型代码
        public int level { get; set; }   //级别
        [MaxLength(20)]
        public string typeid1 { get; set; }   //1级菜品类型代码
        public int stopflag { get; set; }   //停用标志 0.使用 1.停用 2.不显示
        public int isort { get; set; }   //排序
        public decimal discount { get; set; }   //折扣
    }

}
