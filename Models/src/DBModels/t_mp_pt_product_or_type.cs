/*
 * Describes one product or category entry under a campaign rule. spid, sid and billid tie it to
 * the header, ruleid matches the field of the same name in the rule record, and productid and
 * typeid point at what is covered. All properties are bare getters and setters, so any combination
 * of productid and typeid can be stored, including both null.
 */
using System; 
using System.Windows;
using Model.Attributes;
using System.ComponentModel.DataAnnotations;
using Models.Attributes;
namespace Models.DBModels
{
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_mp_pt_product_or_type : NotificationObject
    {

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

        private string _productid;

        [MaxLength(20)]
        public string productid
        {
            get
            {
                return _productid;
            }

            set
            {
                _productid= value;
            }
        }

        private string _typeid;

        [MaxLength(20)]
        public string typeid
        {
            get
            {
                return _typeid;
            }

            set
            {
                _typeid= value;
            }
        }

        /// <summary>
        /// saletype is an unchecked int that defaults to 0; nothing here decides whether discount
        /// or price is the value that applies.
        /// </summary>
        private int _saletype;

        public int saletype
        {
            get
            {
                return _saletype;
            }

            set
            {
                _saletype= value;
            }
        }

        private decimal _discount;

        /// <summary>
        /// discount and price are decimals with no range limits, so 0 and negative values are
        /// stored as given; decimal keeps amounts such as 0.1 exact, where a double would round
        /// them.
        /// </summary>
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

        private decimal _price;

        public decimal price
        {
            get
            {
                return _price;
            }

            set
            {
                _price= value;
            }
        }

        private string _specid;

        /// <summary>
        /// specid shares the 20-character limit of the other ids and, like them, may be null.
        /// </summary>
        [MaxLength(20)]
        public string specid
        {
            get
            {
                return _specid;
            }

            set
            {
                _specid= value;
            }
        }

        private string _indexBillid;

        /// <summary>
        /// Marker property whose attribute lists spid, sid, billid; ruleid is not part of that
        /// column list.
        /// </summary>
        [NotMapped]
        [Index(new string[] {"spid","sid","billid"})]
        public string Index_mp_pt_product_or_type_billid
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
