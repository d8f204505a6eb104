/*
 * Holds one rule of a campaign, keyed by spid, sid and billid and identified within it by ruleid,
 * which the product-or-type record repeats. Its decimal fields carry the rule's thresholds and
 * amounts with no validation, and each property only reads or writes its backing field.
 */
using System; 
using System.Windows;
using Model.Attributes;
using System.ComponentModel.DataAnnotations;
using Models.Attributes;
namespace Models.DBModels
{
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_mp_pt_rule : NotificationObject
    {

        /// <summary>
        /// id defaults to 0 when not assigned, and nothing in this class generates it.
        /// </summary>
        private int _id;

        public int id
        {
            get
            {
                return _id;
            }

            set
            {
                _id= value;
            }
        }

        private int _spid;

        public int spid
        {
            get
            {
                return _spid;
            }

            set
            {
                _spid= value;
            }
        }

        private int _sid;

        public int sid
        {
            get
            {
                return _sid;
            }

            set
            {
                _sid= value;
            }
        }

        private string _billid;

        [MaxLength(20)]
        public string billid
        {
            get
            {
                return _billid;
            }

            set
            {
                _billid= value;
            }
        }

        /// <summary>
        /// ruleid is a 20-character string, separate from the int id above; the class does not link
        /// the two.
        /// </summary>
        private string _ruleid;

        [MaxLength(20)]
        public string ruleid
        {
            get
            {
                return _ruleid;
            }

            set
            {
                _ruleid= value;
            }
        }

        private decimal _amt;

        /// <summary>
        /// amt, discount, qty, giveqty and reduceamt are all decimals that default to 0, so an
        /// unset field cannot be told apart from an explicit 0.
        /// </summary>
        public decimal amt
        {
            get
            {
                return _amt;
            }

            set
            {
                _amt= value;
            }
        }

        private decimal _discount;

        public decimal discount
        {
            get
            {
                return _discount;
            }

            set
            {
                _discount= value;
            }
        }

        private decimal _qty;

        /// <summary>
        /// qty is decimal rather than int, so a fractional quantity such as 1.5 is stored without
        /// rounding.
        /// </summary>
        public decimal qty
        {
            get
            {
                return _qty;
            }

            set
            {
                _qty= value;
            }
        }

        private decimal _giveqty;

        public decimal giveqty
        {
            get
            {
                return _giveqty;
            }

            set
            {
                _giveqty= value;
            }
        }

        private decimal _reduceamt;

        public decimal reduceamt
        {
            get
            {
                return _reduceamt;
            }

            set
            {
                _reduceamt= value;
            }
        }

        private string _indexBillid;

        /// <summary>
        /// As in the other campaign records, the index attribute names spid, sid, billid and leaves
        /// ruleid out.
        /// </summary>
        [NotMapped]
        [Index(new string[] {"spid","sid","billid"})]
        public string Index_mp_pt_rule_billid
        {
            get
            {
                return _indexBillid;
            }

            set
            {
                _indexBillid= value;
            }
        }
    }
}
