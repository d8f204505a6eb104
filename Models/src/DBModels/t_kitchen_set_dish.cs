/*
 * Maps a dish code to its original product code for a site, one pair per row.
 */
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    public class t_kitchen_set_dish : Model.BaseModel
    {
        public int spid { get; set; }   //站点ID
        public int sid { get; set; }   //ID
        [MaxLength(20)]
        public string dishid { get; set; }   // 菜品代码
        [MaxLength(20)]
        public string productid { get; set; }   // 原产品代码
    }
}
