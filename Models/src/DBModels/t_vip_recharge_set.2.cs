using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 会员充值规则设置
    /// </summary>
    [Model.Attributes.LastUpdateDateTime("2023-07-28 10:00:00")]
    public class t_vip_recharge_set : BaseModel
    {
        /// <summary>
        /// id：主键
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// 门店id （总店为0）
        /// </summary>
        public int sid { get; set; }
        /// <summary>
        /// 规则编码
        /// </summary>
        [MaxLength(20)]
        public string code { get; set; }
        /// <summary>
        /// 规则名称
        /// </summary>
        [MaxLength(30)]
        public string name { get; set; }
        /// <summary>
        /// 使用类型
        /// </summary>
        [MaxLength(5)]
        public string clienttype { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime starttime { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime endtime { get; set; }
        /// <summary>
        /// 充值次数
        /// </summary>
        public int rechargetimes { get; set; }
        /// <summary>
        /// 充值方式
        /// </summary>
        public int rechagetype { get; set; }
        /// <summary>
        /// 最小充值金额
        /// </summary>
        public decimal minamt { get; set; }
        /// <summary>
        /// 最大充值金额
        /// </summary>
        public decimal maxamt { get; set; }
        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal giveamt { get; set; }
        /// <summary>
        /// 赠送积分
        /// </summary>
        public decimal givepoint { get; set; }     
        /// <summary>
        /// 停用标识
        /// </summary>
        public decimal stopflag { get; set; }
    }
}
