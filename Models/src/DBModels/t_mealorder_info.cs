/*
 * Table model for meal order rows: spid and sid keys, a recno, a four-character mealorderno, a
 * mealbaseno and susercode.
 */
using System.ComponentModel.DataAnnotations;
using Model.Attributes;

namespace Models.DBModels
{
    public class t_mealorder_info : BaseModel
    {

        /// <summary>
        /// sid and spid are long here and in t_mealbase_info, while t_cook_info and t_kitchen_set
        /// use int.
        /// </summary>
        public long sid { get; set; }

        public long spid { get; set; }

        public int recno { get; set; }
        [MaxLength(4)]
        public string mealorderno { get; set; }
        [MaxLength(3)]
        public string mealbaseno { get; set; }
        [MaxLength(12)]
        public string mealradinno { get; set; }
        [MaxLength(20)]
        public string susercode { get; set; }
    }
}
