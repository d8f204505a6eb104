/*
 * Holds one row of the member royalty report as plain auto-properties, with no logic and no change
 * notifications.
 */
using System;
namespace Models.ReportCenterModels
{
    /// <summary>
    /// 会员分成报表
    /// </summary>
    public class VipRoyaltyReportDto:BaseModel
    {
        public DateTime createtime { get; set; }
        public string salename { get; set; }
        public string saleid { get; set; }
        public decimal salemoney { get; set; }
        public string storename { get; set; }
        public string opertype { get; set; }
        /// <summary>
        /// saleductamt and ductnorm are strings while salemoney is decimal, so totals over them
        /// need parsing first.
        /// </summary>
        public string saleductamt { get; set; }
        public string ductnorm { get; set; }
        public string chargetype { get; set; }
        public string typename { get; set; }
    }
}
