/*
 * Table model for meal counter rows: spid and sid keys, a recno, a comno, a mealbaseno and the
 * computername of the counter.
 */
using System.ComponentModel.DataAnnotations;
using Model.Attributes;

namespace Models.DBModels
{
    /// <summary>
    /// 餐厅基础信息
    /// </summary>
    public class t_mealbase_info : BaseModel
    {

        public long sid { get; set; }

        public long spid { get; set; }

        public int recno { get; set; }
        [MaxLength(20)]
        public string comno { get; set; }
        /// <summary>
        /// Capped at 3 characters, the same name and length as mealbaseno in t_mealorder_info.
        /// </summary>
        [MaxLength(3)]
        public string mealbaseno { get; set; }
        [MaxLength(80)]
        public string computername { get; set; }
    }
}
