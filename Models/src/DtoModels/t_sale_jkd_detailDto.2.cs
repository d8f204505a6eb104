/*
 * Holds one t_sale_jkd_detail line. It carries the same spid, sid, flowid and flowno members as
 * t_sale_jkdDto, plus a payment way, amounts and an itype code. Every member is a plain
 * auto-property, so unlike t_sale_jkdDto none of them raises change notifications. itypeText is
 * the only computed member.
 */
using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_sale_jkd_detailDto : NotificationObject
    {
        public int id { get; set; }
        public int spid { get; set; }
        public int sid { get; set; }
        public string flowid { get; set; }
        public string flowno { get; set; }
        public string paywayid { get; set; }
        public string payway { get; set; }
        public decimal saleamt { get; set; }
        public decimal payableamt { get; set; }
        public decimal payamt { get; set; }
        public int itype { get; set; }
        /// <summary>
        /// Maps itype to a fixed Chinese display label for codes 1 through 10. Zero, negative
        /// numbers and any other unlisted code return an empty string. The property is virtual, so
        /// a subclass can replace the mapping.
        /// </summary>
        public virtual string itypeText
        {
            get
            {
                switch (itype)
                {
                    case 1:
                        return "押金";
                    case 2:
                        return "抵扣券";
                    case 3:
                        return "抵扣券已退";
                    case 4:
                        return "优惠券";
                    case 5:
                        return "优惠券已退";
                    case 6:
                        return "套餐券";
                    case 7:
                        return "套餐券已退";
                    case 8:
                        return "折扣";
                    case 9:
                        return "会员充值";
                    case 10:
                        return "会员优惠(储值卡)";
                    default:
                        return "";
                }
            }
        }
        public string remark { get; set; }
        public decimal givemoney { get; set; }
        public int payflag { get; set; }
        public int billnum { get; set; }
        public decimal resaleamt { get; set; }
        public int rebillnum { get; set; }
        public int handoverflag { get; set; }
        /// <summary>
        /// Starts at 1 on construction, the same default as appupdateflag in t_sale_jkdDto.
        /// </summary>
        public int appupdateflag { get; set; } = 1;
    }
}
