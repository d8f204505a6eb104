/*
 * Holds one cashier shift's handover totals as plain get/set properties, with no validation and no
 * computed totals. Every setter stores its value as given, so relations such as amount paid versus
 * amount payable are left to callers. Eight setters (logintime, logouttime, saleamt, payableamt,
 * payamt, rechargeamt, rechargesubmitamt, amt) also call RaisePropertyChanged from the
 * NotificationObject base. The rest change without notice, so a bound view keeps the value it last
 * read. Two read-only properties render the login and logout times as text. The class carries
 * spid, sid, flowid and flowno with the same names and types as t_sale_jkd_detailDto.
 */
using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_sale_jkdDto : NotificationObject
    {
        private int id_Field;
        private int spid_Field;
        private int sid_Field;
        private string flowid_Field;
        private string flowno_Field;
        private string operid_Field;
        private string opername_Field;
        /// <summary>
        /// Nullable, so a record can exist with no login time; logintimeFormat then yields null
        /// rather than text.
        /// </summary>
        private DateTime? logintime_Field;

        /// <summary>
        /// The ?. operator makes a null login time give a null string instead of throwing.
        /// Otherwise the pattern gives a four-digit year, then two-digit month, day, 24-hour hour,
        /// minute and second. In a custom format string the colon stands for the current culture's
        /// time separator, so the output follows the thread culture. No notification is ever raised
        /// under this name, not even when logintime is set, so a view bound here is not refreshed
        /// by that setter.
        /// </summary>
        public string logintimeFormat
        {
            get
            {
                return logintime_Field?.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
        /// <summary>
        /// Unlike the login time this is not nullable, so an unset logout time holds DateTime's
        /// default value rather than being missing.
        /// </summary>
        private DateTime logouttime_Field;

        /// <summary>
        /// Always returns text: if no logout time was assigned, it formats the default DateTime
        /// instead of returning null. It uses the same pattern and culture-dependent colon as
        /// logintimeFormat, and no notification is raised for it.
        /// </summary>
        public string logouttimeFormat
        {
            get
            {
                return logouttime_Field.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
        private string machno_Field;
        private int salecnt_Field;
        private int returncnt_Field;

        /// <summary>
        /// New instances start with status and appupdateflag at 1 rather than int's default 0, so a
        /// caller that never sets them still carries 1.
        /// </summary>
        private int status_Field = 1;
        private int appupdateflag_Field = 1;
        /// <summary>
        /// All money amounts are decimal, so sums of them stay exact in base ten and pick up no
        /// binary floating-point rounding.
        /// </summary>
        private decimal returnamt_Field;
        private decimal halfdraw_Field;
        private decimal saleamt_Field;
        private decimal payableamt_Field;
        private decimal payamt_Field;
        private int upflag_Field;
        private string remark_Field;
        private decimal dutyamt_Field;
        private decimal discountamt_Field;
        /// <summary>
        /// A quantity typed as decimal rather than int, so fractional quantities are stored as
        /// given.
        /// </summary>
        private decimal presentqty_Field;
        private decimal presentamt_Field;
        private int payflag_Field;
        private decimal rechargeamt_Field;
        private decimal rechargesubmitamt_Field;
        private decimal amt_Field;
        private int personnum_Field;
        private decimal perpersonprice_Field;
        private int reservecnt_Field;
        private decimal reserveamt_Field;
        private decimal reservepayamt_Field;
        private int billnum_Field;
        private decimal dscamt_Field;

        /// <summary>
        /// A public field, not a property like every other value here: it has no backing field and
        /// no notification, and WPF data binding, which binds only to properties, cannot bind to
        /// it.
        /// </summary>
        public DateTime createtime;


        /// <summary>
        /// Plain pass-through that stores and returns the value with no check and no notification;
        /// the properties below follow the same shape unless their setter calls
        /// RaisePropertyChanged.
        /// </summary>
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

        public string operid
        {
            get
            {
                return this.operid_Field;
            }
            set
            {
                this.operid_Field = value;
            }
        }

        public string opername
        {
            get
            {
                return this.opername_Field;
            }
            set
            {
                this.opername_Field = value;
            }
        }

        public DateTime? logintime
        {
            get
            {
                return this.logintime_Field;
            }
            set
            {
                this.logintime_Field = value;
                // The name is passed as a string literal, so renaming the property without
                // changing the string leaves bindings listening for the old name. The call fires
                // on every set, even when the value is unchanged.
                this.RaisePropertyChanged("logintime");
            }
        }

        public DateTime logouttime
        {
            get
            {
                return this.logouttime_Field;
            }
            set
            {
                this.logouttime_Field = value;
                // Notifies only under logouttime; logouttimeFormat reads the same field but gets
                // no notification of its own.
                this.RaisePropertyChanged("logouttime");
            }
        }

        public string machno
        {
            get
            {
                return this.machno_Field;
            }
            set
            {
                this.machno_Field = value;
            }
        }

        public int salecnt
        {
            get
            {
                return this.salecnt_Field;
            }
            set
            {
                this.salecnt_Field = value;
            }
        }

        public int returncnt
        {
            get
            {
                return this.returncnt_Field;
            }
            set
            {
                this.returncnt_Field = value;
            }
        }

        public decimal returnamt
        {
            get
            {
                return this.returnamt_Field;
            }
            set
            {
                this.returnamt_Field = value;
            }
        }

        public decimal halfdraw
        {
            get
            {
                return this.halfdraw_Field;
            }
            set
            {
                this.halfdraw_Field = value;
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
                // One of the few amounts that notifies; returnamt and halfdraw above it change
                // silently.
                this.RaisePropertyChanged("saleamt");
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
                this.RaisePropertyChanged("payableamt");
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
                // payableamt and payamt both notify, so a bound view refreshes as soon as either
                // is set; nothing here derives one from the other or from saleamt.
                this.RaisePropertyChanged("payamt");
            }
        }

        public int upflag
        {
            get
            {
                return this.upflag_Field;
            }
            set
            {
                this.upflag_Field = value;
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

        public decimal dutyamt
        {
            get
            {
                return this.dutyamt_Field;
            }
            set
            {
                this.dutyamt_Field = value;
            }
        }

        public decimal discountamt
        {
            get
            {
                return this.discountamt_Field;
            }
            set
            {
                this.discountamt_Field = value;
            }
        }

        public decimal presentqty
        {
            get
            {
                return this.presentqty_Field;
            }
            set
            {
                this.presentqty_Field = value;
            }
        }

        public decimal presentamt
        {
            get
            {
                return this.presentamt_Field;
            }
            set
            {
                this.presentamt_Field = value;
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

        public decimal rechargeamt
        {
            get
            {
                return this.rechargeamt_Field;
            }
            set
            {
                this.rechargeamt_Field = value;
                // rechargeamt and rechargesubmitamt notify independently, and no code here relates
                // their values.
                this.RaisePropertyChanged("rechargeamt");
            }
        }

        public decimal rechargesubmitamt
        {
            get
            {
                return this.rechargesubmitamt_Field;
            }
            set
            {
                this.rechargesubmitamt_Field = value;
                this.RaisePropertyChanged("rechargesubmitamt");
            }
        }

        public decimal amt
        {
            get
            {
                return this.amt_Field;
            }
            set
            {
                this.amt_Field = value;
                // Notifies under the name amt and, like the other setters, fires again on a
                // repeated set of the same value.
                this.RaisePropertyChanged("amt");
            }
        }

        public int personnum
        {
            get
            {
                return this.personnum_Field;
            }
            set
            {
                this.personnum_Field = value;
            }
        }

        /// <summary>
        /// Stored independently of personnum and amt; nothing recalculates it when either of them
        /// changes.
        /// </summary>
        public decimal perpersonprice
        {
            get
            {
                return this.perpersonprice_Field;
            }
            set
            {
                this.perpersonprice_Field = value;
            }
        }

        public int reservecnt
        {
            get
            {
                return this.reservecnt_Field;
            }
            set
            {
                this.reservecnt_Field = value;
            }
        }

        public decimal reserveamt
        {
            get
            {
                return this.reserveamt_Field;
            }
            set
            {
                this.reserveamt_Field = value;
            }
        }

        public decimal reservepayamt
        {
            get
            {
                return this.reservepayamt_Field;
            }
            set
            {
                this.reservepayamt_Field = value;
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

        public decimal dscamt
        {
            get
            {
                return this.dscamt_Field;
            }
            set
            {
                this.dscamt_Field = value;
            }
        }

        /// <summary>
        /// Reads 1 until first set, because of the field initializer.
        /// </summary>
        public int status
        {
            get
            {
                return this.status_Field;
            }
            set
            {
                this.status_Field = value;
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


        /// <summary>
        /// The service, deposit and receipt amounts declared from here on have no notification and
        /// no link to the sale totals above. The deposit deduction, last remaining deposit and
        /// deposit payable are each stored as given, not computed from one another.
        /// </summary>
        private decimal serviceamt_Field;
        private decimal lowamt_Field;
        private decimal vipcardamt_Field;

        private decimal depositdedamt_Field;

        private decimal lastdepositremamt_Field;

        private decimal depositpayableamt_Field;

        private decimal totalreceipts_Field;
        /// <summary>
        /// Same names and types as salecapitalmoney and salegivemoney on t_sale_jkd_detailDto;
        /// nothing here sums detail lines into them.
        /// </summary>
        private decimal salecapitalmoney_Field;
        private decimal salegivemoney_Field;

        public decimal serviceamt
        {
            get
            {
                return this.serviceamt_Field;
            }
            set
            {
                this.serviceamt_Field = value;
            }
        }

        public decimal lowamt
        {
            get
            {
                return this.lowamt_Field;
            }
            set
            {
                this.lowamt_Field = value;
            }
        }

        public decimal vipcardamt
        {
            get
            {
                return this.vipcardamt_Field;
            }
            set
            {
                this.vipcardamt_Field = value;
            }
        }


        public decimal depositdedamt
        {
            get
            {
                return this.depositdedamt_Field;
            }
            set
            {
                this.depositdedamt_Field = value;
            }
        }

        public decimal lastdepositremamt
        {
            get
            {
                return this.lastdepositremamt_Field;
            }
            set
            {
                this.lastdepositremamt_Field = value;
            }
        }

        public decimal depositpayableamt
        {
            get
            {
                return this.depositpayableamt_Field;
            }
            set
            {
                this.depositpayableamt_Field = value;
            }
        }

        public decimal totalreceipts
        {
            get
            {
                return this.totalreceipts_Field;
            }
            set
            {
                this.totalreceipts_Field = value;
            }
        }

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

    }
}
