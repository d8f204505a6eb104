using Model.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 产品口味
    /// </summary>
    [LastUpdateDateTime("2023-09-04 17:00:00")]
    public class t_product_cook : BaseModel
    {
        /// <summary>
        /// 分店ID
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 公司ID
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 产品代号
        /// </summary>
        [MaxLength(30)]
        public string productid { get; set; }

        /// <summary>
        /// 口味编号
        /// </summary>
        [MaxLength(100)]
        public string cookcode { get; set; }

        /// <summary>
        /// 口味分组代码
        /// </summary>
        [MaxLength(30)]
        public string groupid { get; set; }

        /// <summary>
        /// 加价
        /// </summary>
        public decimal price { get; set; }

        /// <summary>
        /// 强制口味标志
        /// </summary>
        public int mandatoryflag { get; set; }

        /// <summary>
        /// 强制使用数量
        /// </summary>
        public decimal mandatoryqty { get; set; }

        /// <summary>
        /// 限定加价标志
        /// </summary>
        public int maximumflag { get; set; }

        /// <summary>
        /// 限定加价数量
        /// </summary>
        public decimal maximum { get; set; }

        /// <summary>
        /// 默认推荐口味
        /// </summary>
        public int defrecommend { get; set; }
    }
}
