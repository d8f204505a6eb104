using Model.Attributes;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
  [LastUpdateDateTime("2023-10-25 15:48:00")]
  public class t_sale_payway : BaseModel
  {
    /// <summary>
    /// 保留ID，没有特殊意义用以保留
    /// </summary>
    public int spid { get; set; }
    /// <summary>
    /// 店铺ID
    /// </summary>
    public int sid { get; set; }
    /// <summary>
    /// 单据ID
    /// </summary>
    [MaxLength(20)]
    public string saleid { get; set; }
    /// <summary>
    /// 付款方式ID
    /// </summary>
    [MaxLength(20)]
    public string payid { get; set; }
    /// <summary>
    /// 付款方式名字
    /// </summary>
    [MaxLength(50)]
    public string payname { get; set; }
    /// <summary>
    /// 支付金额
    /// </summary>
    public decimal payamt { get; set; }
    /// <summary>
    /// 汇率
    /// </summary>
    public decimal rate { get; set; }
    /// <summary>
    /// 本位币金额
    /// </summary>
    public decimal rramt { get; set; }
    /// <summary>
    /// 找零金额
    /// </summary>
    public decimal changeamt { get; set; }
    /// <summary>
    /// 会员ID
    /// </summary>
    [MaxLength(20)]
    public string vipid { get; set; }
    /// <summary>
    /// 会员编号
    /// </summary>
    [MaxLength(30)]
    public string vipno { get; set; }
    /// <summary>
    /// 会员姓名
    /// </summary>
    [MaxLength(50)]
    public string vipname { get; set; }
    /// <summary>
    /// 第三方卡券网络交易号
    /// </summary>
    [MaxLength(50)]
    public string voucher { get; set; }
    /// <summary>
    /// 面值金额
    /// </summary>
    public decimal faceamt { get; set; }
    /// <summary>
    /// 微信支付交易单号
    /// </summary>
    [MaxLength(50)]
    public string wxtrade { get; set; }
    /// <summary>
    /// 微信支付退款单号
    /// </summary>
    [MaxLength(50)]
    public string wxrefund { get; set; }
    /// <summary>
    /// 微信支付支付授权码
    /// </summary>
    [MaxLength(50)]
    public string wxclientid { get; set; }
    /// <summary>
    /// 付款时会员余额
    /// </summary>
    public decimal vipnowmoney { get; set; }
    /// <summary>
    /// 支付状态(1已支付2支付中)
    /// </summary>
    public int paystatus { get; set; } = 1;
    /// <summary>
    /// 备注
    /// </summary>
    [MaxLength(255)]
    public string remark { get; set; }
    /// <summary>
    /// swiper刷卡设备终端SN
    /// </summary>
    [MaxLength(100)]
    public string terminalsn { get; set; }
    /// <summary>
    /// 消费机
    /// </summary>
    [MaxLength(20)]
    public string machno { get; set; }
    /// <summary>
    /// 微信支付付款客户端类型
    /// </summary>
    [MaxLength(20)]
    public string clienttype { get; set; }
  }
}
