using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    public class t_vip_info : BaseModel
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
        /// 客户类别
        /// </summary>
        [MaxLength(20)]
        public string typeid { get; set; }
        /// <summary>
        /// 会员id
        /// </summary>
        [MaxLength(20)]
        public string vipid { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        [MaxLength(30)]
        public string vipno { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        [MaxLength(50)]
        public string vipname { get; set; }
        /// <summary>
        /// 手机
        /// </summary>
        [MaxLength(20)]
        public string mobile { get; set; }
        /// <summary>
        /// 地址
        /// </summary>
        [MaxLength(100)]
        public string address { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        [MaxLength(30)]
        public string password { get; set; }
        /// <summary>
        /// 生日
        /// </summary>
        public DateTime? birthday { get; set; }
        /// <summary>
        /// 阳历
        /// </summary>
        public DateTime? birthdaylan { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        [MaxLength(10)]
        public string sex { get; set; }
        /// <summary>
        /// 身份证号
        /// </summary>
        [MaxLength(20)]
        public string idcardno { get; set; }
        /// <summary>
        /// 射频卡id
        /// </summary>
        [MaxLength(50)]
        public string rfcardid { get; set; }
        /// <summary>
        /// 门禁卡内产编号
        /// </summary>
        [MaxLength(20)]
        public string jscardid { get; set; }
        /// <summary>
        /// 微信openid
        /// </summary>
        [MaxLength(50)]
        public string wxopenid { get; set; }
        /// <summary>
        /// 0表示永久，否则到期失效
        /// </summary>
        public int validflag { get; set; }
        /// <summary>
        /// 到期日
        /// </summary>
        public DateTime? validdate { get; set; }
        /// <summary>
        /// 欠款标识
        /// </summary>
        public int overflag { get; set; }
        /// <summary>
        /// 欠款金额
        /// </summary>
        public decimal overmoney { get; set; }
        /// <summary>
        /// 剩余积分
        /// </summary>
        public decimal nowpoint { get; set; }
        /// <summary>
        /// 剩余金额（总）
        /// </summary>
        public decimal nowmoney { get; set; }
        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal capitalmoney { get; set; }
        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal givemoney { get; set; }
        /// <summary>
        /// 总注册
        /// </summary>
        public decimal alladdmoney { get; set; }
        /// <summary>
        /// 总消费
        /// </summary>
        public decimal allsalemoney { get; set; }
        /// <summary>
        /// 剩余红包
        /// </summary>
        public decimal pocketmoney { get; set; }
        /// <summary>
        /// 首次使用日期
        /// </summary>
        public DateTime? usedate { get; set; }
        /// <summary>
        /// 返还日期，未返钱为空
        /// </summary>
        public DateTime? refunddate { get; set; }
        /// <summary>
        /// 最后消费日期
        /// </summary>
        public DateTime? lastsaledate { get; set; }
        /// <summary>
        /// 会员卡状态
        /// </summary>
        public int cardstatus { get; set; }
        /// <summary>
        /// 制卡id
        /// </summary>
        public int issuesid { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [MaxLength(200)]
        public string memo { get; set; }
        /// <summary>
        /// 图片地址
        /// </summary>
        [MaxLength(200)]
        public string imageurl { get; set; }
        /// <summary>
        /// 当天使用标识
        /// </summary>
        public int usecardflag { get; set; }
        /// <summary>
        /// 本年生日已祝福数量
        /// </summary>
        public int birthdayednum { get; set; }
        /// <summary>
        /// 3方id
        /// </summary>
        public string thiirdvipid { get; set; }
        /// <summary>
        /// 助记码
        /// </summary>
        public string helpcode { get; set; }
        /// <summary>
        /// 注册方式  0-门店开卡 1-扫码注册
        /// </summary>
        public int regtype { get; set; }
        /// <summary>
        /// 昵称
        /// </summary>
        public string nickname { get; set; }
        /// <summary>
        /// 头像id
        /// </summary>
        public string faceid { get; set; }
        /// <summary>
        /// 赊欠的金额
        /// </summary>
        public decimal arrearages { get; set; }
    }
}
