using Base.Enums;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 服务费规则
    /// </summary>
    public class t_teafee_rule : BaseModel
    {
        /// <summary>
        /// 国家ID
        /// </summary>
        public int spid { set; get; }
        /// <summary>
        /// 网点ID
        /// </summary>
        public int sid { set; get; }
        /// <summary>
        /// 规则ID
        /// </summary>
        [MaxLength(30)]
        public string teafeeid { set; get; }
        /// <summary>
        /// 区域ID
        /// </summary>
        [MaxLength(30)]
        public string areaids { set; get; }
        /// <summary>
        /// 区域名称
        /// </summary>
        [MaxLength(200)]
        public string areaname { set; get; }
        /// <summary>
        /// 商品ID
        /// </summary>
        [MaxLength(30)]
        public string productid { set; get; }
        /// <summary>
        /// 规格ID
        /// </summary>
        [MaxLength(30)]
        public string specid { set; get; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal qty { set; get; }
        /// <summary>
        /// 账户类型
        /// </summary>
        public int acctype { set; get; }
        /// <summary>
        /// 允许赠送
        /// </summary>
        public int presentflag { set; get; }
        /// <summary>
        /// 停用
        /// </summary>
        public int stopflag { set; get; }
    }
}
