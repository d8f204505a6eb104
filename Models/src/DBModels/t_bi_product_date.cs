/*
 * Describes when one dish may be ordered in a partition: a date window from begindate to enddate,
 * an optional repeating cycle by weekday or day of month, and either time-of-day ranges or the
 * whole day. The schedules are stored as comma-separated text in saleweek, salemonth and saletime,
 * so any code that checks availability has to split and parse them itself. The properties are
 * plain pass-through with no validation; for example, a begindate later than enddate is stored as
 * given.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Model.Attributes;
using Models.Attributes;

namespace Models.DBModels
{
    /// <summary>
    /// 菜品可售时间
    /// LastUpdateDateTime这个是创建日期，不是更新日期，是为了做OPDB的表
    /// </summary>
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_bi_product_date : BaseModel
    {
        private int _spid;
        /// <summary>
        /// 分区ID
        /// </summary>
        public int spid { get => _spid; set => _spid = value; }
        private int _sid;
        /// <summary>
        /// 门店ID
        /// </summary>
        public int sid { get => _sid; set => _sid = value; }
        private string _productid;
        /// <summary>
        /// 菜品ID
        /// </summary>
        [MaxLength(20)]
        public string productid { get => _productid; set => _productid = value; }
        /// <summary>
        /// datetype, cycletype and timetype are separate codes, and nothing here checks them
        /// against each other or against which schedule strings are filled.
        /// </summary>
        private int _datetype;
        /// <summary>
        /// 周期类型
        /// 1=效期 2=周期 3=月期
        /// </summary>
        public int datetype { get => _datetype; set => _datetype = value; }
        /// <summary>
        /// Not nullable: a date that is never set reads as DateTime.MinValue.
        /// </summary>
        private System.DateTime _begindate;
        /// <summary>
        /// 点菜起始日期
        /// </summary>
        public DateTime begindate { get => _begindate; set => _begindate = value; }
        private System.DateTime _enddate;
        /// <summary>
        /// 点菜结束日期
        /// </summary>
        public DateTime enddate { get => _enddate; set => _enddate = value; }
        private int _cycletype;
        /// <summary>
        /// 0=星期1-7
        /// 1=月份1-31日期
        /// </summary>
        public int cycletype { get => _cycletype; set => _cycletype = value; }
        /// <summary>
        /// With cycletype 0 this holds weekday numbers, so weekdays 1, 3 and 5 are stored as
        /// "1,3,5"; even all seven take only 13 characters, well within the 50 limit.
        /// </summary>
        private string _saleweek;
        /// <summary>
        /// 选中周X,按照逗号隔开
        /// </summary>
        [MaxLength(50)]
        public string saleweek { get => _saleweek; set => _saleweek = value; }
        /// <summary>
        /// If this lists days 1 to 31, all of them separated by commas take 83 characters (53
        /// digits and 30 commas), within the 100 limit.
        /// </summary>
        private string _salemonth;
        /// <summary>
        /// 选中的月份
        /// </summary>
        [MaxLength(100)]
        public string salemonth { get => _salemonth; set => _salemonth = value; }
        private string _saletime;
        /// <summary>
        /// 格式：X-Y，W-V
        /// 若开启全时段则不取值
        /// 多个时间段用逗号隔开
        /// </summary>
        [MaxLength(255)]
        public string saletime { get => _saletime; set => _saletime = value; }
        private int _timetype;
        /// <summary>
        /// 0=指定日期
        /// 1=全时段
        /// </summary>
        public int timetype { get => _timetype; set => _timetype = value; }

        private string _index_bi_product_date_productid;
        [Index("spid", "productid")]
        [NotMapped]
        public string Index_bi_product_date_productid { get => _index_bi_product_date_productid; set => _index_bi_product_date_productid = value; }
    }
}
