using System;
using Model.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 出单记录
    /// </summary>
    [LastUpdateDateTime("2023-11-06 16:00:00")]
    public class t_print_log : BaseModel
    {
        /// <summary>
        /// 分店ID
        /// </summary>
        public int spid { get; set; }

        /// <summary>
        /// 公司ID
        /// </summary>
        public int sid { get; set; }

        /// <summary>
        /// 发票
        /// </summary>
        [MaxLength(30)]
        public string billno { get; set; }

        /// <summary>
        /// 桌号
        /// </summary>
        [MaxLength(20)]
        public string saleid { get; set; }

        /// <summary>
        /// 栏位ID
        /// </summary>
        [MaxLength(20)]
        public string onlyid { get; set; }

        /// <summary>
        /// 机台代号
        /// </summary>
        [MaxLength(20)]
        public string machno { get; set; }

        /// <summary>
        /// POS站代号
        /// </summary>
        [MaxLength(20)]
        public string dishid { get; set; }

        /// <summary>
        /// 打印机
        /// </summary>
        public int printerid { get; set; }

        /// <summary>
        /// 出单数量
        /// </summary>
        public decimal qty { get; set; }

        /// <summary>
        /// 出单时间
        /// </summary>
        public DateTime printtime { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        [MaxLength(60)]
        public string productname { get; set; }

        /// <summary>
        /// 桌台代码
        /// </summary>
        [MaxLength(20)]
        public string tablecode { get; set; }

        /// <summary>
        /// 产品变更标志
        /// </summary>
        public int prodchgflag { get; set; }

        /// <summary>
        /// 本地账单号码
        /// </summary>
        [MaxLength(30)]
        public string localbillno { get; set; }

        /// <summary>
        /// 外卖信息
        /// </summary>
        [MaxLength(100)]
        public string togoinfo { get; set; }

        /// <summary>
        /// 超时时间
        /// </summary>
        public int timeout { get; set; }

        /// <summary>
        /// 正式账单号
        /// </summary>
        [MaxLength(30)]
        public string realbillno { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>
        [MaxLength(30)]
        public string ordernumber { get; set; }

        /// <summary>
        /// 区分外卖类型
        /// </summary>
        public int takeout { get; set; }

        /// <summary>
        /// 外卖单类型排序
        /// </summary>
        public int takeoutsort { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [MaxLength(100)]
        public string remark { get; set; }

        /// <summary>
        /// 该桌人数
        /// </summary>
        public int personnum { get; set; }

        /// <summary>
        /// 服务员名称
        /// </summary>
        [MaxLength(30)]
        public string servername { get; set; }

        /// <summary>
        /// 打印机编号
        /// </summary>
        [MaxLength(30)]
        public string printercode { get; set; }

        /// <summary>
        /// 打印机名称
        /// </summary>
        [MaxLength(30)]
        public string printername { get; set; }

        /// <summary>
        /// 折扣之前单价
        /// </summary>
        public decimal rrprice { get; set; }

        /// <summary>
        /// 折扣之前金额
        /// </summary>
        public decimal rramt { get; set; }

        /// <summary>
        /// 区域编码
        /// </summary>
        [MaxLength(20)]
        public string areaid { get; set; }

        /// <summary>
        /// 套餐的主产品ID
        /// </summary>
        [MaxLength(30)]
        public string masteronlyid { get; set; }
    }
}
