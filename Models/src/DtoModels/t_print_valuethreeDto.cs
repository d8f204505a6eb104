using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 后加打印模板二
    /// </summary>
    [Serializable]
    public class t_print_valuethreeDto:BaseModel
    {
        /// <summary>
        /// 金额（¥）
        /// </summary>
        public string amt { get; set; }
        /// <summary>
        /// 优惠（-¥）
        /// </summary>
        public string dscamt { get; set; }
        /// <summary>
        /// 合计收入（¥）
        /// </summary>
        public string hjsr { get; set; }
        /// <summary>
        /// 低消（¥）
        /// </summary>
        public string lowamt { get; set; }
        /// <summary>
        /// 支付金额（¥）。
        /// </summary>
        public string payamt { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public string payinfo { get; set; }
        /// <summary>
        /// 付款方式（¥）
        /// </summary>
        public string payment { get; set; }
        /// <summary>
        /// 签名
        /// </summary>
        public string qianming { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
        /// <summary>
        /// 服务费
        /// </summary>
        public string serviceamt { get; set; }
        /// <summary>
        /// 门店地址
        /// </summary>
        public string storeaddress { get; set; }
        /// <summary>
        /// 门店电话
        /// </summary>
        public string storemobile { get; set; }
        /// <summary>
        /// 总金额（¥）
        /// </summary>
        public string sumamt { get; set; }
        /// <summary>
        /// 总计（¥）
        /// </summary>
        public string tablesumamt { get; set; }
        /// <summary>
        /// 会员卡收入（¥）
        /// </summary>
        public string vipsr { get; set; }
        /// <summary>
        /// 营业收入（¥）
        /// </summary>
        public string yysr { get; set; }
        /// <summary>
        /// 自定义
        /// </summary>
        public string zdyt { get; set; }

        /// <summary>
        /// 商品售价合计
        /// </summary>
        public string psprice { get; set; }
        /// <summary>
        /// 打包金额
        /// </summary>
        public string bagamt { get; set; }
        /// <summary>
        /// 商品数量合计
        /// </summary>
        public string sumqty { get; set; }
        /// <summary>
        /// 包间耗材
        /// </summary>
        public string packageamt { get; set; }
        /// <summary>
        /// 配送费
        /// </summary>
        public string deliverfee { get; set; }
        /// <summary>
        /// 外卖优惠
        /// </summary>
        public string takeoutfavour { get; set; }
        /// <summary>
        /// 堂食优惠
        /// </summary>
        public string shopfavour { get; set; }
        /// <summary>
        /// 优惠合计
        /// </summary>
        public string sumfavour { get; set; }
        /// <summary>
        /// 原价合计
        /// </summary>
        public string rramt { get; set; }
        public string zdyt1 { get; set; }
        public string zdyt2 { get; set; }
        public string zdyt3 { get; set; }
        public string zdyt4 { get; set; }
        public string zdyt5 { get; set; }
        public string zdyt6 { get; set; }
        public string zdyt7 { get; set; }
        public string zdyt8 { get; set; }
        public string zdyt9 { get; set; }
        /// <summary>
        /// 会员信息
        /// </summary>
        public string vipinfo { get; set; }
        /// <summary>
        /// 会员名称
        /// </summary>
        public string vipname { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string vipno { get; set; }
        /// <summary>
        /// 会员余额
        /// </summary>
        public string nowmoney { get; set; }
        /// <summary>
        /// 单号
        /// </summary>
        public string billno { get; set; }
        /// <summary>
        /// 营业员
        /// </summary>
        public string salename { get; set; }
    }
}
