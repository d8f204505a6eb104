using Model.Attributes;
using Models.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 会员表
    /// </summary>
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_vip_info:BaseModel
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
        /// 会员分类编码
        /// </summary>
        [MaxLength(20)]
        public string typeid { get; set; }
        /// <summary>
        /// 会员编码
        /// </summary>
        [MaxLength(20)]
        public string vipid { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        [MaxLength(30)]
        public string vipno { get; set; }
        /// <summary>
        /// 会员姓名
        /// </summary>
        [MaxLength(50)]
        public string vipname { get; set; }
        /// <summary>
        /// 手机号码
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
        /// 农历生日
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
        /// RFID
        /// </summary>
        [MaxLength(50)]
        public string rfcardid { get; set; }
        /// <summary>
        /// 校园卡
        /// </summary>
        [MaxLength(20)]
        public string jscardid { get; set; }
        /// <summary>
        /// 微信openid
        /// </summary>
        [MaxLength(50)]
        public string wxopenid { get; set; }
        /// <summary>
        /// 有效标志(0无效，1有效)
        /// </summary>
        public int validflag { get; set; }
        /// <summary>
        /// 卡有效期
        /// </summary>
        public DateTime? validdate { get; set; }
        /// <summary>
        /// 是否透支
        /// </summary>
        public int overflag { get; set; }
        /// <summary>
        /// 透支额度
        /// </summary>
        public decimal overmoney { get; set; }
        /// <summary>
        /// 当前积分
        /// </summary>
        public decimal nowpoint { get; set; }
        /// <summary>
        /// 当前金额(余额)
        /// </summary>
        public decimal nowmoney { get; set; }
        /// <summary>
        /// 本金余额
        /// </summary>
        public decimal capitalmoney { get; set; }
        /// <summary>
        /// 赠送余额
        /// </summary>
        public decimal givemoney { get; set; }
        /// <summary>
        /// 充值总额
        /// </summary>
        public decimal alladdmoney { get; set; }
        /// <summary>
        /// 消费总额
        /// </summary>
        public decimal allsalemoney { get; set; }
        /// <summary>
        /// 口袋币
        /// </summary>
        public decimal pocketmoney { get; set; }
        /// <summary>
        /// 启用日期
        /// </summary>
        public DateTime? usedate { get; set; }
        /// <summary>
        /// 退会日期
        /// </summary>
        public DateTime? refunddate { get; set; }
        /// <summary>
        /// 最后一次消费时间
        /// </summary>
        public DateTime? lastsaledate { get; set; }
        /// <summary>
        /// 卡片状态(0正常，1停用，2退会,3挂失)
        /// </summary>
        public int cardstatus { get; set; }
        /// <summary>
        /// 发卡员ID
        /// </summary>
        public int issuesid { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [MaxLength(200)]
        public string memo { get; set; }
        /// <summary>
        /// 头像
        /// </summary>
        [MaxLength(200)]
        public string imageurl { get; set; }
        /// <summary>
        /// 是否允许使用储值
        /// </summary>
        public int usecardflag { get; set; }
        /// <summary>
        /// 生日领取次数
        /// </summary>
        public int birthdayednum { get; set; }
        /// <summary>
        /// 第三方会员码
        /// </summary>
        public string thiirdvipid { get; set; }
        /// <summary>
        /// 帮助码[手机会员版]
        /// </summary>
        public string helpcode { get; set; }
        /// <summary>
        /// 1手机 2微信小程序 3线下 4线上 5批量导入 6美团 7饿了么
        /// </summary>
        public int regtype { get; set; }
        /// <summary>
        /// 昵称
        /// </summary>
        public string nickname { get; set; }
        /// <summary>
        /// 人脸识别码
        /// </summary>
        public string faceid { get; set; }
        /// <summary>
        /// 挂账金额（总欠款）
        /// </summary>
        public decimal arrearages { get; set; }
        /// <summary>
        /// 索引
        /// </summary>
        [Model.Attributes.NotMapped]
        [Models.Attributes.Index(new[] { "spid", "vipid" })]
        public string Index_vip_info_vipid { get; set; }
    }
}
