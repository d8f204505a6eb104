using System;
using System.ComponentModel.DataAnnotations;
using Model.Attributes;
using Models.Attributes;

namespace Models.DBModels
{
    /// <summary>
    /// 餐桌清理中
    /// </summary>
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_sale_table_clear
    {
        /// <summary>
        /// 自增ID
        /// </summary>
        [Identity]
        public int id { get; set; }
        /// <summary>
        /// 店铺id
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// 门店id
        /// </summary>
        public int sid { get; set; }
        /// <summary>
        /// 中台销售台单ID
        /// </summary>
        [MaxLength(20)]
        public string saleid { get; set; }
        /// <summary>
        /// 店铺销售单号
        /// </summary>
        [MaxLength(30)]
        public string billno { get; set; }
        /// <summary>
        /// 餐桌ID
        /// </summary>
        [MaxLength(30)]
        public string tableid { get; set; }
        /// <summary>
        /// 餐桌名
        /// </summary>
        [MaxLength(30)]
        public string tablename { get; set; }
        /// <summary>
        /// 票面金额
        /// </summary>
        public decimal amt { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createtime { get; set; } = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd"));
        /// <summary>
        /// 上传标志 0-未上传 1-已上传
        /// </summary>
        public int upflag { get; set; }
        //创建 sale 表 saleid 索引
        [NotMapped]
        [Models.Attributes.Index(new string[] { "spid", "sid", "saleid" })]
        public string Index_sale_table_clear_saleid { get; set; }
    }
}
