using System;
namespace Models.ReportCenterModels
{
    public class ShiftRecordReportDto:BaseModel
    {
        /// <summary>
        /// 上线时间
        /// </summary>
        public DateTime logintime { get; set; }
        /// <summary>
        /// 下线时间
        /// </summary>
        public DateTime logouttime { get; set; }
        /// <summary>
        /// 充值总额
        /// </summary>
        public decimal rechargeamt { get; set; }
        /// <summary>
        /// 上缴金额
        /// </summary>
        public decimal rechargesubmitamt { get; set; }
        /// <summary>
        /// 门店名称
        /// </summary>
        public string storename { get; set; }
        /// <summary>
        /// 总金额
        /// </summary>
        public decimal payamt { get; set; }
        /// <summary>
        /// 应收总额
        /// </summary>
        public decimal payableamt { get; set; }
        /// <summary>
        /// 销售总额
        /// </summary>
        public decimal saleamt { get; set; }
        /// <summary>
        /// 操作员姓名
        /// </summary>
        public string opername { get; set; }
        /// <summary>
        /// 班次编号
        /// </summary>
        public string flowno { get; set; }
        public string flowid { get; set; }
        /// <summary>
        /// 收银台代号
        /// </summary>
        public string machno { get; set; }
    }
}
