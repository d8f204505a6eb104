using System;
using Model.Attributes;
using Models.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 交款单明细 - 表结构实体类
    /// </summary>
    [LastUpdateDateTime("2024-06-26 16:30:00")]
    public class t_sale_jkd_detail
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
        /// 流水号
        /// </summary>
        [MaxLength(30)]
        public string flowno { get; set; }

        /// <summary>
        /// 付款方式ID
        /// </summary>
        [MaxLength(20)]
        public string paywayid { get; set; }

        /// <summary>
        /// 付款方式
        /// </summary>
        [MaxLength(20)]
        public string payway { get; set; }

        /// <summary>
        /// 销售金额
        /// </summary>
        public decimal saleamt { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal payableamt { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal payamt { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public int itype { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [MaxLength(100)]
        public string remark { get; set; }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal givemoney { get; set; }

        /// <summary>
        /// 支付标记
        /// </summary>
        public int payflag { get; set; }

        /// <summary>
        /// 单据数
        /// </summary>
        public int billnum { get; set; }

        /// <summary>
        /// 挂账抵用
        /// </summary>
        public decimal resaleamt { get; set; }

        /// <summary>
        /// 单据数
        /// </summary>
        public int rebillnum { get; set; }

        /// <summary>
        /// 销售本金
        /// </summary>
        public decimal capitalmoney { get; set; }

        /// <summary>
        /// 更新标记
        /// </summary>
        public int appupdateflag { get; set; } = 1;

        /// <summary>
        /// 索引表 sale_jkd_detail_flowid (spid,sid,flowid 标示唯一索引)
        /// </summary>
        [Index("spid","sid","flowid")]
        [NotMapped]
        public string Index_sale_jkd_detail_flowid { get; set; }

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
