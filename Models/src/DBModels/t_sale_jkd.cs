using System;
using Model.Attributes;
using Models.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 交款单 - 表结构实体类
    /// </summary>
    [LastUpdateDateTime("2024-06-26 09:40:00")]
    public class t_sale_jkd:NotificationObject
    {
        /// <summary>
        /// 主键
        /// </summary>
        [Identity]
        public int id { get; set; }

        /// <summary>
        /// 商户ID
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        [MaxLength(20)]
        public string flowid { get; set; }

        /// <summary>
        /// 流水单号
        /// </summary>
        [MaxLength(30)]
        public string flowno { get; set; }

        /// <summary>
        /// 操作员编号
        /// </summary>
        [MaxLength(20)]
        public string operid { get; set; }

        /// <summary>
        /// 操作员姓名
        /// </summary>
        [MaxLength(20)]
        public string opername { get; set; }

        /// <summary>
        /// 登陆时间
        /// </summary>
        public DateTime? logintime { get; set; }

        /// <summary>
        /// 退出时间
        /// </summary>
        public DateTime logouttime { get; set; }

        /// <summary>
        /// 机器号
        /// </summary>
        [MaxLength(3)]
        public string machno { get; set; }

        /// <summary>
        /// 销售单数
        /// </summary>
        public int salecnt { get; set; }

        /// <summary>
        /// 退货单数
        /// </summary>
        public int returncnt { get; set; }

        /// <summary>
        /// 退货金额
        /// </summary>
        public decimal returnamt { get; set; }

        /// <summary>
        /// 半额抽成
        /// </summary>
        public decimal halfdraw { get; set; }

        /// <summary>
        /// 销售金额
        /// </summary>
        public decimal saleamt { get; set; }

        /// <summary>
        /// 销售应收
        /// </summary>
        public decimal payableamt { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal payamt { get; set; }

        /// <summary>
        /// 上报标志
        /// </summary>
        public int upflag { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [MaxLength(100)]
        public string remark { get; set; }

        /// <summary>
        /// 优惠券金额
        /// </summary>
        public decimal dutyamt { get; set; }

        /// <summary>
        /// 折扣金额
        /// </summary>
        public decimal discountamt { get; set; }

        /// <summary>
        /// 赠送数量
        /// </summary>
        public decimal presentqty { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal presentamt { get; set; }

        /// <summary>
        /// 支付标记
        /// </summary>
        public int payflag { get; set; }

        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal rechargeamt { get; set; }

        /// <summary>
        /// 充值送额
        /// </summary>
        public decimal rechargesubmitamt { get; set; }

        /// <summary>
        /// 卡交额
        /// </summary>
        public decimal amt { get; set; }

        /// <summary>
        /// 人数
        /// </summary>
        public int personnum { get; set; }

        /// <summary>
        /// 每人消费
        /// </summary>
        public decimal perpersonprice { get; set; }

        /// <summary>
        /// 预定数
        /// </summary>
        public int reservecnt { get; set; }

        /// <summary>
        /// 预收额
        /// </summary>
        public decimal reserveamt { get; set; }

        /// <summary>
        /// 预收额结算
        /// </summary>
        public decimal reservepayamt { get; set; }

        /// <summary>
        /// 汇总单据数
        /// </summary>
        public int billnum { get; set; }

        /// <summary>
        /// 抵押抵用额
        /// </summary>
        public decimal dscamt { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public int status { get; set; } = 1;

        /// <summary>
        /// 建立时间
        /// </summary>
        public DateTime createtime { get; set; }

        /// <summary>
        /// 更新标记
        /// </summary>
        public int appupdateflag { get; set; } = 1;

        /// <summary>
        /// 服务额
        /// </summary>
        public decimal serviceamt { get; set; }

        /// <summary>
        /// 抹零额
        /// </summary>
        public decimal lowamt { get; set; }

        /// <summary>
        /// vip卡金额
        /// </summary>
        public decimal vipcardamt { get; set; }

        /// <summary>
        /// 挂账扣款额
        /// </summary>
        public decimal depositdedamt { get; set; }

        /// <summary>
        /// 上次押金余额
        /// </summary>
        public decimal lastdepositremamt { get; set; }

        /// <summary>
        /// 应缴押金
        /// </summary>
        public decimal depositpayableamt { get; set; }

        /// <summary>
        /// 索引表 sale_jkd_flowid (单据号 标示唯一索引)
        /// </summary>
        [Index("spid","sid","flowid")]
        [NotMapped]
        public string Index_sale_jkd_flowid { get; set; }

        /// <summary>
        /// 总实收
        /// </summary>
        public decimal totalreceipts { get; set; }

        /// <summary>
        /// 销售本金
        /// </summary>
        public decimal salecapitalmoney { get; set; }

        /// <summary>
        /// 销售赠金
        /// </summary>
        public decimal salegivemoney { get; set; }
    }
}
