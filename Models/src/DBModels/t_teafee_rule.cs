using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 茶位费规则类
    /// </summary>
    public class t_teafee_rule:BaseModel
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
        /// 茶位费编码
        /// </summary>
        [MaxLength(30)]
        public string teafeeid { get; set; }
        /// <summary>
        /// 适用区域编码
        /// </summary>
        [MaxLength(30)]
        public string areaids { get; set; }
        /// <summary>
        /// 区域名称
        /// </summary>
        [MaxLength(200)]
        public string areaname { get; set; }
        /// <summary>
        /// 产品编码 
        /// </summary>
        [MaxLength(30)]
        public string productid { get; set; }
        /// <summary>
        /// 规格编码
        /// </summary>
        [MaxLength(30)]
        public string specid { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal qty { get; set; }
        /// <summary>
        /// 收费方式  1按人数收费 2按批次收费
        /// </summary>
        public int acctype { get; set; }
        /// <summary>
        /// 赠送标志 0不赠送 1赠送
        /// </summary>
        public int presentflag { get; set; }
        /// <summary>
        /// 停用标志 0正常 1停用
        /// </summary>
        public int stopflag { get; set; }
    }
}
