/*
 * Table model for cooking options: each row carries spid and sid keys, a code and name, a price, a
 * group id with its own sort order, a stop flag and a meal order cook code.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Model.Attributes;
using Models.Attributes;

namespace Models.DBModels
{
    //制作情况
    [LastUpdateDateTime("2024-07-19 14:15:00")]
    public class t_cook_info : BaseModel
    {
        public int spid { get; set; }

        public int sid { get; set; }
        [MaxLength(30)]
        public string code { get; set; }
        [MaxLength(100)]
        public string name { get; set; }

        public int ptype { get; set; }
        [MaxLength(20)]
        public string groupid { get; set; }

        public decimal price { get; set; }

        public int stopflag { get; set; }
        [MaxLength(10)]
        public string mealordercookcode { get; set; }

        /// <summary>
        /// This property never holds data; NotMapped keeps it out of the table, and its Index
        /// attribute declares a composite index on spid, sid and groupid.
        /// </summary>
        [NotMapped]
        [Index("spid", "sid", "groupid")]
        public string Index_cook_info_groupid { get; set; }

        public int isort { get; set; }

        public int groupisort { get; set; }
    }
}
