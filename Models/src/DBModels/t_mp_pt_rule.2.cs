/*
 * Describes one rule of a coupon template, keyed by billid and ruleid, with an amount, a discount,
 * a quantity, a give quantity and a reduction amount. This class does not decide which of these
 * apply to a given rule: every value is a decimal that defaults to 0 and is stored as set. Rows of
 * t_mp_pt_product_or_type carry the same billid and ruleid fields.
 */
using Model.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [LastUpdateDateTime("2023-08-16 10:00:00")]
    public class t_mp_pt_rule : NotificationObject
    {
        private int mid;

        private int mspid;

        private int msid;

        private string mbillid;

        /// <summary>
        /// Together with billid it names a rule. Nothing here makes the pair unique.
        /// </summary>
        private string mruleid;

        /// <summary>
        /// Decimal amounts avoid binary rounding, so 0.1 plus 0.2 stays exactly 0.3.
        /// </summary>
        private decimal mamt;

        private decimal mdiscount;

        /// <summary>
        /// qty and giveqty are decimal, so fractional quantities such as 0.5 are accepted as well
        /// as whole ones.
        /// </summary>
        private decimal mqty;

        private decimal mgiveqty;

        /// <summary>
        /// As with the other amounts, no sign check applies, so a negative value is stored as
        /// given.
        /// </summary>
        private decimal mreduceamt;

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

        public decimal amt
        {
            get
            {
                return this.mamt;
            }
            set
            {
                this.mamt = value;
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

        public decimal qty
        {
            get
            {
                return this.mqty;
            }
            set
            {
                this.mqty = value;
            }
        }

        public decimal giveqty
        {
            get
            {
                return this.mgiveqty;
            }
            set
            {
                this.mgiveqty = value;
            }
        }

        /// <summary>
        ///  减价金额
        /// </summary>
        public decimal reduceamt
        {
            get
            {
                return this.mreduceamt;
            }
            set
            {
                this.mreduceamt = value;
            }
        }
    }
}
