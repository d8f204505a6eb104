using System.ComponentModel.DataAnnotations;
using Model.Attributes;
using Models.Attributes;


namespace Models.DBModels
{
    [LastUpdateDateTime("2023-10-26 16:00:00")]
    public class t_sale_payway_fornow : BaseModel
    {
        /// <summary>
        /// 机构编号
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public int sid { get; set; }

        [MaxLength(20)]
        public string saleid { get; set; }

        [MaxLength(20)]
        public string fornowid { get; set; }

        [MaxLength(20)]
        public string payid { get; set; }

        [MaxLength(50)]
        public string payname { get; set; }

        /// <summary>
        /// 折算金额
        /// </summary>
        public decimal payamt { get; set; }

        /// <summary>
        /// 汇率
        /// </summary>
        public decimal rate { get; set; }

        /// <summary>
        /// 对应本位币金额
        /// </summary>
        public decimal rramt { get; set; }

        public decimal changeamt { get; set; }

        /// <summary>
        /// 会员编号
        /// </summary>
        [MaxLength(20)]
        public string vipid { get; set; }

        /// <summary>
        /// 会员卡号
        /// </summary>
        [MaxLength(30)]
        public string vipno { get; set; }

        /// <summary>
        /// 会员姓名
        /// </summary>
        [MaxLength(50)]
        public string vipname { get; set; }

        /// <summary>
        /// 储蓄卡卡号
        /// </summary>
        [MaxLength(50)]
        public string voucher { get; set; }

        /// <summary>
        /// 原金额
        /// </summary>
        public decimal faceamt { get; set; }

        /// <summary>
        /// 微信交易号
        /// </summary>
        [MaxLength(50)]
        public string wxtrade { get; set; }

        /// <summary>
        /// 微信退款单号
        /// </summary>
        [MaxLength(50)]
        public string wxrefund { get; set; }

        [MaxLength(50)]
        public string wxclientid { get; set; }

        /// <summary>
        /// 账户余额
        /// </summary>
        public decimal vipnowmoney { get; set; }

        public int upflag { get; set; }

        /// <summary>
        /// 传输列表
        /// </summary>
        [Text]
        public string list { get; set; }

        /// <summary>
        /// 支付状态:1-成功;2-退款
        /// </summary>
        public int paystatus { get; set; } = 1;

        /// <summary>
        /// 备注
        /// </summary>
        [MaxLength(255)]
        public string remark { get; set; }

        /// <summary>
        /// 设备律师号或设备SN号
        /// </summary>
        [MaxLength(100)]
        public string terminalsn { get; set; }

        /// <summary>
        /// 记录只有一ID，支付返回的唯一ID-输入则不必上传
        /// </summary>
        [MaxLength(20)]
        public string onlyid { get; set; }
    }
}
