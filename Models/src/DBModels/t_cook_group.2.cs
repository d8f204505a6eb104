/*
 * Defines one cooking process group per site; cooking method rows in t_cook_info refer to it
 * through a matching groupid.
 */
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    public class t_cook_group : Model.BaseModel
    {
        public int spid { get; set; }   //站点ID
        public int sid { get; set; }   //ID
        [MaxLength(20)]
        public string groupid { get; set; }   //制作工序代码
        [MaxLength(100)]
        public string name { get; set; }   //制作工序名称
        public int editqtyflag { get; set; }  //是否可编辑数量打印 0.否 1.是
    }
}
