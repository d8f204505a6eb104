using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 老版小票打印模板一
    /// </summary>
    [Serializable]
    public class t_print_valueoneDto : NotificationObject
    {
        /// <summary>
        /// 实收
        /// </summary>
        public string amt { get; set; }
        /// <summary>
        /// 本次消费分钟数
        /// </summary>
        public string arrivalmin { get; set; }
        /// <summary>
        /// 到店时间
        /// </summary>
        public string arrivaltime { get; set; }
        /// <summary>
        /// 账单号
        /// </summary>
        public string billno { get; set; }
        /// <summary>
        /// 会员本金
        /// </summary>
        public string capitalmoney { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string createtime { get; set; }
        /// <summary>
        /// 定金收入
        /// </summary>
        public string downpayment { get; set; }
        /// <summary>
        /// 赠送
        /// </summary>
        public string giveamt { get; set; }
        /// <summary>
        /// 会员赠送金额
        /// </summary>
        public string givemoney { get; set; }
        /// <summary>
        /// 上款时间
        /// </summary>
        public string logintime { get; set; }
        /// <summary>
        /// 离店时间
        /// </summary>
        public string logouttime { get; set; }
        /// <summary>
        /// 机台名称
        /// </summary>
        public string machno { get; set; }
        /// <summary>
        /// 联系手机
        /// </summary>
        public string mobile { get; set; }
        /// <summary>
        /// 会员姓名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 会员余额
        /// </summary>
        public string nowmoney { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string opername { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public string payway { get; set; }

        /// <summary>
        /// 支付详细
        /// </summary>
        public string payinfo { get; set; }
        /// <summary>
        /// 人均价
        /// </summary>
        public string perpersonprice { get; set; }
        /// <summary>
        /// 结账人
        /// </summary>
        public string person { get; set; }
        /// <summary>
        /// 人数
        /// </summary>
        public string personnum { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
        /// <summary>
        /// 销售金额（1）
        /// </summary>
        public string salecnt { get; set; }
        /// <summary>
        /// 销售人
        /// </summary>
        public string salename { get; set; }
        /// <summary>
        /// 服务员名字
        /// </summary>
        public string servername { get; set; }
        /// <summary>
        /// 门店名称
        /// </summary>
        public string storename { get; set; }
        /// <summary>
        /// 房台编号
        /// </summary>
        public string tablecode { get; set; }
        /// <summary>
        /// 结账房台的名称
        /// </summary>
        public string tablename { get; set; }
        /// <summary>
        /// 合并房台
        /// </summary>
        public string tablenames { get; set; }
        /// <summary>
        /// 房台编号
        /// </summary>
        public string tableno { get; set; }
        /// <summary>
        /// 消费人身份编号
        /// </summary>
        public string takecode { get; set; }
        /// <summary>
        /// 消费总金额
        /// </summary>
        public string totalamt { get; set; }
        /// <summary>
        /// 结账类型
        /// </summary>
        public string typename { get; set; }
        /// <summary>
        /// 到期日期
        /// </summary>
        public string validate { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string vipno { get; set; }
        /// <summary>
        /// 客户姓名
        /// </summary>
        public string customername { get; set; }
        /// <summary>
        /// 客户联系方式
        /// </summary>
        public string tel { get; set; }
        /// <summary>
        /// 客户地址
        /// </summary>
        public string address { get; set; }
        /// <summary>
        /// 客户联系人列表
        /// </summary>
        public string phoneList { get; set; }
        /// <summary>
        /// 客户
        /// </summary>
        public string customer { get; set; }
        /// <summary>
        /// 牌健牌号
        /// </summary>
        public string isort { get; set; }

    }
}
