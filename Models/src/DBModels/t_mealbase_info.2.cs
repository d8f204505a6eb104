/*
 * Ties a store number and a computer name to a three-character meal period code for a site.
 */
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    public class t_mealbase_info : Model.BaseModel
    {
        /// <summary>
        /// sid and spid are long here, unlike the int ids in the other classes.
        /// </summary>
        public long sid { get; set; }   //ID
        public long spid { get; set; }   //站点ID
        public int recno { get; set; } //序号
        [MaxLength(20)]
        public string comno { get; set; }   //门店编号
        [MaxLength(3)]
        public string mealbaseno { get; set; }   //餐别编号
        [MaxLength(80)]
        public string computername { get; set; }   //计算机名称
    }
}
