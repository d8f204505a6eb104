/*
 * Lists the products or product types a coupon rule applies to, with a sale type, a discount, a
 * price and a spec id. Each row is tied to a template by billid and to a rule by ruleid. The
 * billid and ruleid pair has the same names and twenty-character limits as in t_mp_pt_rule, so the
 * two tables can be matched on both. All properties are unchecked wrappers over private fields on
 * a NotificationObject base.
 */
using Model.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [LastUpdateDateTime("2023-08-16 10:00:00")]
    public class t_mp_pt_product_or_type : NotificationObject
    {
        private int mid;

        private int mspid;

        private int msid;

        private string mbillid;

        private string mruleid;

        /// <summary>
        /// productid and typeid are separate strings that may be null. Nothing here requires
        /// exactly one of them, so a row may carry both or neither.
        /// </summary>
        private string mproductid;

        private string mtypeid;

        /// <summary>
        /// A bare int code with no documented values; any int is accepted.
        /// </summary>
        private int msaletype;

        /// <summary>
        /// discount and price are independent decimals that default to 0. Nothing here chooses
        /// between them or derives one from the other.
        /// </summary>
        private decimal mdiscount;

        private decimal mprice;

        /// <summary>
        /// At most twenty characters, like the other id strings in this row.
        /// </summary>
        private string mspecid;

        public int id
        {
            get
            {
                return this.mid;
            }
            set
            {
                this.mid = value;
            }
        }

        public int spid
        {
            get
            {
                return this.mspid;
            }
            set
            {
                this.mspid = value;
            }
        }

        public int sid
        {
            get
            {
                return this.msid;
            }
            set
            {
                this.msid = value;
            }
        }

        [MaxLength(20)]
        public string billid
        {
            get
            {
                return this.mbillid;
            }
            set
            {
                this.mbillid = value;
            }
        }

        [MaxLength(20)]
        public string ruleid
        {
            get
            {
                return this.mruleid;
            }
            set
            {
                this.mruleid = value;
            }
        }

        [MaxLength(20)]
        public string productid
        {
            get
            {
                return this.mproductid;
            }
            set
            {
                this.mproductid = value;
            }
        }

        [MaxLength(20)]
        public string typeid
        {
            get
            {
                return this.mtypeid;
            }
            set
            {
                this.mtypeid = value;
            }
        }

        public int saletype
        {
            get
            {
                return this.msaletype;
            }
            set
            {
                this.msaletype = value;
            }
        }

        public decimal discount
        {
            get
            {
                return this.mdiscount;
            }
            set
            {
                this.mdiscount = value;
            }
        }

        public decimal price
        {
            get
            {
                return this.mprice;
            }
            set
            {
                this.mprice = value;
            }
        }

        [MaxLength(20)]
        public string specid
        {
            get
            {
                return this.mspecid;
            }
            set
            {
                this.mspecid = value;
            }
        }
    }
}
