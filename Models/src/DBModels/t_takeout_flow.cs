/*
 * Records one takeout order per brand and merchant, keyed by sale number, with the customer's
 * name, phone, delivery address, pickup type and receipt number. The property marked NotMapped
 * holds no data. Its Index attribute declares a composite index over spid, sid and saleid, so
 * lookups by sale number within one merchant can use that index.
 */
using Model.Attributes;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Models.DBModels
{
    /// <summary>
    /// 外卖流水表
    /// </summary>
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_takeout_flow:BaseModel
    {
        /// <summary>
        /// 品牌馆ID
        /// </summary>
        public virtual int spid { get; set; }

        /// <summary>
        /// 商户号
        /// </summary>
        public virtual int sid { get; set; }
        /// <summary>
        /// 销售单号(明细表的销售单号是这个单号-001这样格式)
        /// </summary>
        public string saleid { get; set; }

        /// <summary>
        /// 小票号(注：打印小票号，为门店日期流水累计)
        /// </summary>
        public string billno { get; set; }


        /// <summary>
        /// 日期(销售时间)
        /// </summary>
        public DateTime billdate { get; set; }

        /// <summary>
        /// 取餐类型：1自取、2桌号、3配送到家
        /// </summary>
        public int takeouttype { get; set; }

        /// <summary>
        /// 客户姓名
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 客户手机号
        /// </summary>
        public string mobile { get; set; }

        /// <summary>
        /// 配送地址
        /// </summary>
        [MaxLength(500)]
        public string address { get; set; }

        /// <summary>
        /// rramt has no attributes, so it is persisted as an ordinary decimal column, unlike the
        /// index property below.
        /// </summary>
        public decimal rramt { get; set; }
        /// <summary>
        /// 索引
        /// </summary>
        [NotMapped]
        [Models.Attributes.Index(new[] { "spid", "sid", "saleid" })]
        public string Index_takeout_flow_saleid { get; set; }
    }
}
