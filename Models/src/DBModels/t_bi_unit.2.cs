/*
 * Holds one dish unit record per site, with its code, display name and sort position.
 */
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    public class t_bi_unit : Model.BaseModel
    {
        public int spid { get; set; }   //站点ID
        [MaxLength(20)]
        public string unitid { get; set; }   //菜品单位代码
        [MaxLength(30)]
        public string name { get; set; }   //菜品单位名称
        public int isort { get; set; }   //菜品单位排序
    }
}
