/*
 * Describes one payment recorded against an order, as listed in the payInfos of the order header.
 * It has no derived members and raises no notifications of its own.
 */
namespace Models.DtoModels.OnlineOrder
{
    /// <summary>
    /// All members are plain auto properties with default values: 0 for numbers and null for
    /// strings and nullable decimals.
    /// </summary>
    public class app_sale_paywayDto : BaseModel
    {
        public string fid { get; set; }
        public string vipname { get; set; }
        public decimal sendamt { get; set; }
        public string vipid { get; set; }
        public decimal amt { get; set; }
        public string memo { get; set; }
        public int spid { get; set; }
        public string deliveryinfo { get; set; }
        public decimal payamt { get; set; }
        public int sid { get; set; }
        public string finishtime { get; set; }
        public int billtype { get; set; }
        public string leshua_order_id { get; set; }
        /// <summary>
        /// Nullable, so an absent refund amount stays null instead of reading as zero.
        /// </summary>
        public decimal? refund_amount { get; set; }
        public int id { get; set; }
        public string payid { get; set; }
        public string exchangetype { get; set; }
        /// <summary>
        /// Also nullable; unlike the header's couponamt, a missing value here is null rather than
        /// 0.
        /// </summary>
        public decimal? couponamt { get; set; }
        public string createtime { get; set; }
        public string openid { get; set; }
        public string fno { get; set; }
        public string subtracted { get; set; }
        public string failure_reason { get; set; }
        public string mbillid { get; set; }
        public string updatetime { get; set; }
        public string billno { get; set; }
        public int status { get; set; }
        public string payname { get; set; }
        public string terminalsn { get; set; }
        public string vipno { get; set; }
        public decimal nowmoney { get; set; }
        public string paytype { get; set; }
    }
}
