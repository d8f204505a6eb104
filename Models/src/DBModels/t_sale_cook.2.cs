using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 销售口味记录
    /// </summary>
    public class t_sale_cook : BaseModel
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
        /// 桌号
        /// </summary>
        [MaxLength(20)]
        public string saleid { get; set; }

        /// <summary>
        /// 栏位ID
        /// </summary>
        [MaxLength(20)]
        public string onlyid { get; set; }

        /// <summary>
        /// 口味ID
        /// </summary>
        [MaxLength(30)]
        public string code { get; set; }

        /// <summary>
        /// 口味名称
        /// </summary>
        [MaxLength(100)]
        public string name { get; set; }

        /// <summary>
        /// 加价
        /// </summary>
        public decimal price { get; set; }

        /// <summary>
        /// 份数
        /// </summary>
        public decimal qty { get; set; }

        /// <summary>
        /// 口味类型
        /// </summary>
        public int ptype { get; set; }
    }
}
