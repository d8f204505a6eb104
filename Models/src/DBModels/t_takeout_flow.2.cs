using Base.Enums;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 外卖流水表
    /// </summary>
    public class t_takeout_flow : BaseModel
    {
        /// <summary>
        /// 国家ID
        /// </summary>
        public virtual int spid { set; get; }
        /// <summary>
        /// 网点ID
        /// </summary>
        public virtual int sid { set; get; }
        /// <summary>
        /// 销售单ID
        /// </summary>
        public string saleid { set; get; }
        /// <summary>
        /// 单据编号
        /// </summary>
        public string billno { set; get; }
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime billdate { set; get; }
        /// <summary>
        /// 外卖类型0配送 1自取
        /// </summary>
        public int takeouttype { set; get; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string name { set; get; }
        /// <summary>
        /// 手机号
        /// </summary>
        public string mobile { set; get; }
        /// <summary>
        /// 地址
        /// </summary>
        [MaxLength(500)]
        public string address { set; get; }
        /// <summary>
        /// 实收
        /// </summary>
        public decimal rramt { set; get; }
    }
}
