/*
 * Holds a special price with optional begin and end times; either time may be null, and nothing
 * checks their order.
 */
using System;

namespace Models.DeviceModels
{
    public class ElecDonwPromitonPriceModel
    {
        /// <summary>
        /// 特价金额
        /// </summary>
        public decimal promPrice { get; set; }
        /// <summary>
        /// 特价开始时间
        /// </summary>
        public DateTime? promBeginTime { get; set; }
        /// <summary>
        /// 特价结束时间
        /// </summary>
        public DateTime? PromEndTime { get; set; }
    }
}
