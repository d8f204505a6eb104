/*
 * Flat record tying a sale and bill to a table code and name, with an amount and an upload flag;
 * unlike its neighbouring models it does not derive from BaseModel, so it declares its own id
 * property.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Model.Attributes;

namespace Models.DBModels
{
    [LastUpdateDateTime("2023-10-19 15:10:00")]
    public class t_sale_table_clear 
    {
        [Identity]
        public int id { get; set; }

        public int spid { get; set; }

        public int sid { get; set; }

        [MaxLength(20)]
        public string saleid { get; set; }

        /// <summary>
        /// 账单编号
        /// </summary>
        [MaxLength(30)]
        public string billno { get; set; }

        /// <summary>
        /// 桌台代码
        /// </summary>
        [MaxLength(30)]
        public string tableid { get; set; }

        /// <summary>
        /// 桌台名称
        /// </summary>
        [MaxLength(30)]
        public string tablename { get; set; }

        public decimal amt { get; set; }

        /// <summary>
        /// Formatting to a date string and parsing it back drops the time part, so a record created
        /// at 14:35 gets midnight of that same local day.
        /// </summary>
        public DateTime createtime { get; set; } = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd"));

        public int upflag { get; set; }
    }
}
