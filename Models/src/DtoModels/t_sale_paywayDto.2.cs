using System;
using Models.ClientModels;
namespace Models.DtoModels
{
    [Serializable]
    public class t_sale_paywayDto : BaseModel
    {
        /// <summary>
        /// 门店id
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// 租户id
        /// </summary>
        public int sid { get; set; }
        /// <summary>
        /// 外键(t_sale.id)
        /// </summary>
        public string saleid { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public string payid { get; set; }
        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string payname { get; set; }
        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal payamt { get; set; }
        /// <summary>
        /// 当面收款方式的汇率
        /// </summary>
        public decimal rate { get; set; }
        /// <summary>
        /// 用于存实收，为了防止在保存的时候，实收被清空造成的问题
        /// </summary>
        public decimal rramt { get; set; }
        /// <summary>
        /// 找零
        /// </summary>
        public decimal changeamt { get; set; }
        /// <summary>
        /// 会员id
        /// </summary>
        public string vipid { get; set; }
        /// <summary>
        /// 会员号
        /// </summary>
        public string vipno { get; set; }
        /// <summary>
        /// 会员姓名
        /// </summary>
        public string vipname { get; set; }
        /// <summary>
        /// 储值卡券号
        /// </summary>
        public string voucher { get; set; }
        /// <summary>
        /// 储值卡面额
        /// </summary>
        public decimal faceamt { get; set; }
        /// <summary>
        /// 微信账单交易流水
        /// </summary>
        public string wxtrade { get; set; }
        /// <summary>
        /// 微信账单退款流水
        /// </summary>
        public string wxrefund { get; set; }
        /// <summary>
        /// 微信客户端的账户id
        /// </summary>
        public string wxclientid { get; set; }
        /// <summary>
        /// 会员当前余额
        /// </summary>
        public decimal vipnowmoney { get; set; }
        /// <summary>
        /// 用于判断支付方式是否是余额支付方式，1：是会员的余额支付方式；0：不是
        /// </summary>
        public int favcardnotpay { get; set; }
        /// <summary>
        /// 需要线上支付，是否已经支付成功
        /// </summary>
        public int onlinepayokflag { get; set; }
        public VipFavourableDto vipFavourableDto;
        /// <summary>
        /// 换货生成的退款差额，退款场景
        /// </summary>
        public decimal returnrramt
        {
            get { return _returnrramt; }
            set
            { 
                _returnrramt = value;
                RaisePropertyChanged("returnrramt");
            }
        }
        private decimal _returnrramt;
        /// <summary>
        /// 显示换货生成的退款差额
        /// </summary>
        public string displayreturnrramt
        {
            get { return _displayreturnrramt; }
            set 
            {
                if (string.IsNullOrWhiteSpace(value)) {
                    returnrramt = 0;
                }
                decimal num;
                if (decimal.TryParse(value, out num))
                {
                    returnrramt = num;
                }
                _displayreturnrramt = value;
                RaisePropertyChanged();
            }
        }
        private string _displayreturnrramt = "0";
        public int fornowflag { get; set; }
        /// <summary>
        /// 支付状态默认为1:成功
        /// </summary>
        public int paystatus
        {
            get { return _paystatus; }
            set { _paystatus = value; }
        }
        private int _paystatus = 1;
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
        /// <summary>
        /// 会员卡类型ID
        /// </summary>
        public string viptypeid { get; set; }
        /// <summary>
        /// 终端sn号
        /// </summary>
        public string terminalsn { get; set; }
        /// <summary>
        /// 机器号
        /// </summary>
        public string machno { get; set; }

        /// <summary>
        /// A:A端 B:B端 C:C端 (SaleClient:  A端消费收银,B、C端下单收银)
        /// </summary>
        public string clienttype { get; set; }
    }
}
