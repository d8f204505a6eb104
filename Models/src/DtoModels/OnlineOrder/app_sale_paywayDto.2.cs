/*
 * Needed for Nullable<decimal>. Flat data holder for one payment record, the element type of
 * app_sale_masterDto.payInfos; all members are plain auto-properties with no logic of their own.
 */
using System;

namespace Models.DtoModels.OnlineOrder
{
    public class app_sale_paywayDto : BaseModel
    {

        public string fid
        {
            get;
            set;
        }

        public string vipname
        {
            get;
            set;
        }
        /// <summary>
        /// Non-nullable decimals such as sendamt, amt and payamt default to 0, so an unset amount
        /// cannot be told apart from a real zero.
        /// </summary>
        public decimal sendamt
        {
            get;
            set;
        }

        public string vipid
        {
            get;
            set;
        }

        public decimal amt
        {
            get;
            set;
        }

        public string memo
        {
            get;
            set;
        }
        public int spid
        {
            get;
            set;
        }

        public string deliveryinfo
        {
            get;
            set;
        }

        public decimal payamt
        {
            get;
            set;
        }
        public int sid
        {
            get;
            set;
        }

        /// <summary>
        /// Kept as a string like the other timestamps, so no date parsing or validation happens on
        /// assignment.
        /// </summary>
        public string finishtime
        {
            get;
            set;
        }

        public int billtype
        {
            get;
            set;
        }

        public string leshua_order_id
        {
            get;
            set;
        }
        /// <summary>
        /// Nullable, unlike the other amounts: null means no value was supplied and stays distinct
        /// from 0, so readers need HasValue or a null check before arithmetic.
        /// </summary>
        public Nullable<decimal> refund_amount
        {
            get;
            set;
        }
        public int id
        {
            get;
            set;
        }
        public string payid
        {
            get;
            set;
        }
        public string exchangetype
        {
            get;
            set;
        }
        /// <summary>
        /// The same null-versus-zero rule as refund_amount applies here.
        /// </summary>
        public Nullable<decimal> couponamt
        {
            get;
            set;
        }
        public string createtime
        {
            get;
            set;
        }
        public string openid
        {
            get;
            set;
        }
        public string fno
        {
            get;
            set;
        }
        /// <summary>
        /// A string rather than a bool, so any text is accepted and no particular values are
        /// enforced.
        /// </summary>
        public string subtracted
        {
            get;
            set;
        }
        public string failure_reason
        {
            get;
            set;
        }
        public string mbillid
        {
            get;
            set;
        }
        public string updatetime
        {
            get;
            set;
        }
        public string billno
        {
            get;
            set;
        }

        public int status
        {
            get;
            set;
        }

        public string payname
        {
            get;
            set;
        }
    }

}
