/*
 * Holds one payment line of a handover: a pay method (paywayid, payway), a set of amounts, and an
 * int itype code that itypeText turns into a fixed label. Every property is a plain store with no
 * validation. Although the class derives from NotificationObject, none of its setters raises a
 * change notification. It is marked [Serializable], and appupdateflag starts at 1 rather than 0.
 */
using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_sale_jkd_detailDto : NotificationObject
    {
        private int id_Field;
        private int spid_Field;
        private int sid_Field;
        private string flowid_Field;
        private string flowno_Field;
        /// <summary>
        /// The method's id and its name are two separate strings; nothing here keeps them in step.
        /// </summary>
        private string paywayid_Field;
        private string payway_Field;
        private decimal saleamt_Field;
        private decimal payableamt_Field;
        private decimal payamt_Field;
        /// <summary>
        /// Only values 1 to 10 have a label in itypeText; any other value, including the default 0,
        /// is still stored as given.
        /// </summary>
        private int itype_Field;

        /// <summary>
        /// Recomputed from itype on every read, so it never goes stale, but a bound view is not
        /// told when itype changes because neither property notifies. Codes 1 to 10 each map to one
        /// hard-coded label, for example 1 gives 收款 and 10 gives 押金. Zero, negative values and 11
        /// or higher fall through to an empty string. Because it is virtual, a subclass can replace
        /// the mapping.
        /// </summary>
        public virtual string itypeText
        {
            get
            {
                switch (itype)
                {
                    case 1:
                        return "收款";
                    case 2:
                        return "充值";
                    case 3:
                        return "开房";
                    case 4:
                        return "预定";
                    case 5:
                        return "退货";
                    case 6:
                        return "会员卡";
                    case 7:
                        return "优惠";
                    case 8:
                        return "续房";
                    case 9:
                        return "退现";
                    case 10:
                        return "押金";
                }
                // Reached for every code without a case, so callers get an empty label and never
                // null.
                return "";
            }
        }
        private string remark_Field;
        private decimal givemoney_Field;
        private decimal capitalmoney_Field;
        private int payflag_Field;
        /// <summary>
        /// New lines start with appupdateflag at 1, the same default the header class uses, so an
        /// unset flag still carries 1.
        /// </summary>
        private int appupdateflag_Field = 1;

        private int billnum_Field;
        /// <summary>
        /// resaleamt and rebillnum are stored beside saleamt and billnum with no derivation between
        /// them.
        /// </summary>
        private decimal resaleamt_Field;
        private int rebillnum_Field;
        private int handoverflag_Field;

        public int id
        {
            get
            {
                return this.id_Field;
            }
            set
            {
                this.id_Field = value;
            }
        }

        public int spid
        {
            get
            {
                return this.spid_Field;
            }
            set
            {
                this.spid_Field = value;
            }
        }

        public int sid
        {
            get
            {
                return this.sid_Field;
            }
            set
            {
                this.sid_Field = value;
            }
        }

        public string flowid
        {
            get
            {
                return this.flowid_Field;
            }
            set
            {
                this.flowid_Field = value;
            }
        }

        public string flowno
        {
            get
            {
                return this.flowno_Field;
            }
            set
            {
                this.flowno_Field = value;
            }
        }

        public string paywayid
        {
            get
            {
                return this.paywayid_Field;
            }
            set
            {
                this.paywayid_Field = value;
            }
        }

        public string payway
        {
            get
            {
                return this.payway_Field;
            }
            set
            {
                this.payway_Field = value;
            }
        }

        public decimal saleamt
        {
            get
            {
                return this.saleamt_Field;
            }
            set
            {
                this.saleamt_Field = value;
            }
        }

        public decimal payableamt
        {
            get
            {
                return this.payableamt_Field;
            }
            set
            {
                this.payableamt_Field = value;
            }
        }

        public decimal payamt
        {
            get
            {
                return this.payamt_Field;
            }
            set
            {
                this.payamt_Field = value;
            }
        }

        /// <summary>
        /// Accepts any int, with no range check against the labels in itypeText.
        /// </summary>
        public int itype
        {
            get
            {
                return this.itype_Field;
            }
            set
            {
                this.itype_Field = value;
            }
        }

        public string remark
        {
            get
            {
                return this.remark_Field;
            }
            set
            {
                this.remark_Field = value;
            }
        }

        public decimal givemoney
        {
            get
            {
                return this.givemoney_Field;
            }
            set
            {
                this.givemoney_Field = value;
            }
        }

        public decimal capitalmoney
        {
            get
            {
                return this.capitalmoney_Field;
            }
            set
            {
                this.capitalmoney_Field = value;
            }
        }

        public int payflag
        {
            get
            {
                return this.payflag_Field;
            }
            set
            {
                this.payflag_Field = value;
            }
        }

        public int appupdateflag
        {
            get
            {
                return this.appupdateflag_Field;
            }
            set
            {
                this.appupdateflag_Field = value;
            }
        }

        public int billnum
        {
            get
            {
                return this.billnum_Field;
            }
            set
            {
                this.billnum_Field = value;
            }
        }

        public decimal resaleamt
        {
            get
            {
                return this.resaleamt_Field;
            }
            set
            {
                this.resaleamt_Field = value;
            }
        }

        public int rebillnum
        {
            get
            {
                return this.rebillnum_Field;
            }
            set
            {
                this.rebillnum_Field = value;
            }
        }

        public int handoverflag
        {
            get
            {
                return this.handoverflag_Field;
            }
            set
            {
                this.handoverflag_Field = value;
            }
        }

        /// <summary>
        /// An int rather than a bool; no code here limits it to 0 or 1 or ties it to
        /// unusedepositamt.
        /// </summary>
        private int usedepositflag_Field;
        private decimal unusedepositamt_Field;

        private decimal salecapitalmoney_Field;
        private decimal salegivemoney_Field;

        public int usedepositflag
        {
            get
            {
                return this.usedepositflag_Field;
            }
            set
            {
                this.usedepositflag_Field = value;
            }
        }

        public decimal unusedepositamt
        {
            get
            {
                return this.unusedepositamt_Field;
            }
            set
            {
                this.unusedepositamt_Field = value;
            }
        }


        /// <summary>
        /// Same name and type as on t_sale_jkdDto, but no code here adds detail lines into the
        /// header's value.
        /// </summary>
        public decimal salecapitalmoney
        {
            get
            {
                return this.salecapitalmoney_Field;
            }
            set
            {
                this.salecapitalmoney_Field = value;
            }
        }

        public decimal salegivemoney
        {
            get
            {
                return this.salegivemoney_Field;
            }
            set
            {
                this.salegivemoney_Field = value;
            }
        }

        // the payway's kind flags and sale/return counts that the hand-over print (GetMiddlePrintInfo) reads
        public int isdraw { get; set; }
        public int sumstandard { get; set; }
        public decimal salecnt { get; set; }
        public decimal resalecnt { get; set; }
    }
}
