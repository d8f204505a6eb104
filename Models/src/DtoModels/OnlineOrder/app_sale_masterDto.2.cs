/*
 * Flat data holder for a sale order, with its line items in detail and its payment records in
 * payInfos. Every member is an auto-property with no logic, validation or change notification in
 * its own setter. Nothing here keeps totals, statuses or the two lists consistent with one
 * another; whatever fills the object decides that.
 */
namespace Models.DtoModels.OnlineOrder
{
    public class app_sale_masterDto : BaseModel
    {
        /// <summary>
        /// Money fields here are decimal and start at zero, and none of them is computed from
        /// detail or payInfos.
        /// </summary>
        public decimal bagamt
        {
            get;
            set;
        }

        /// <summary>
        /// Status codes such as this one, paystatus, tablestatus, mealtype and autogenedflag are
        /// bare ints with no enum or range check, so any integer is accepted.
        /// </summary>
        public int orderstatus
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

        public int personnum
        {
            get;
            set;
        }
        public int spid
        {
            get;
            set;
        }
        public int sid

        {
            get;
            set;
        }

        public string ordernumber
        {
            get;
            set;
        }

        public string cancelremark
        {
            get;
            set;
        }
        public string tableid
        {
            get;
            set;
        }
        public int mealtype
        {
            get;
            set;
        }

        public string tel
        {
            get;
            set;
        }
        public int id
        {
            get;
            set;
        }
        public string flowno
        {
            get;
            set;
        }
        public string payid
        {
            get;
            set;
        }
        public string customername
        {
            get;
            set;
        }
        /// <summary>
        /// Timestamps are kept as strings, so no parsing or time-zone handling happens here and an
        /// unparseable value is stored as it is.
        /// </summary>
        public string createtime
        {
            get;
            set;
        }
        public string address
        {
            get;
            set;
        }
        public string saleid
        {
            get;
            set;
        }
        public string openid
        {
            get;
            set;
        }
        public int cnt
        {
            get;
            set;
        }
        public string operid
        {
            get;
            set;
        }
        public decimal psprice
        {
            get;
            set;
        }

        public decimal rramt
        {
            get;
            set;
        }

        public int paystatus
        {
            get;
            set;
        }

        /// <summary>
        /// With no initializer, this list starts as null rather than empty, so callers must check
        /// it before enumerating; the same holds for payInfos.
        /// </summary>
        public System.Collections.Generic.List<DtoModels.OnlineOrder.app_sale_detailDto> detail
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

        /// <summary>
        /// Each entry is an app_sale_paywayDto, and those entries hold no reference back to this
        /// object.
        /// </summary>
        public System.Collections.Generic.List<DtoModels.OnlineOrder.app_sale_paywayDto> payInfos
        {
            get;
            set;
        }

        public string tablecode
        {
            get;
            set;
        }
        public int autogenedflag
        {
            get;
            set;
        }

        public int tablestatus
        {
            get;
            set;
        }
        public string tableno
        {
            get;
            set;
        }
        public string vipno
        {
            get;
            set;
        }
        public string vipmobile
        {
            get;
            set;
        }
        public string vipname
        {
            get;
            set;
        }

        public string tablename
        {
            get;
            set;
        }
        public string remark
        {
            get;
            set;
        }
    }
}
