using Model.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 类型交接班流水表
    /// </summary>
    [LastUpdateDateTime("2023-09-23 10:00:00")]
    public class t_type_handover_prn
    {
        /// <summary>
        /// 品牌馆ID
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 商户ID
        /// </summary>
        public int sid { get; set; }
        /// <summary>
        /// 类型编码
        /// </summary>
        [MaxLength(20)]
        public string typeid { get; set; }
        /// <summary>
        /// 机构编码
        /// </summary>
        [MaxLength(3)]
        public string machno { get; set; }
        /// <summary>
        /// 类型标志
        /// 1支付类型(日间，夜间)
        /// 2租台时长类型 (测试用的。)
        /// </summary>
        public int typeflag { get; set; }
        /// <summary>
        /// 状态(0关闭，1打开)
        /// </summary>
        public int status { get; set; } = 1;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createtime { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime updatetime { get; set; }
        /// <summary>
        /// 操作员ID
        /// </summary>
        [MaxLength(20)]
        public string operid { get; set; }
        /// <summary>
        /// 操作员名称
        /// </summary>
        [MaxLength(30)]
        public string opername { get; set; }
    }
}
