/*
 * Holds one t_sale_jkd record as a flat set of properties: identifiers, operator and machine
 * fields, login and logout times, counts and decimal amounts. Eight properties (logintime,
 * logouttime, saleamt, payableamt, payamt, rechargeamt, rechargesubmitamt, amt) are backed by
 * private fields and pass their own name to RaisePropertyChanged, inherited from
 * NotificationObject, after each assignment. The rest are auto-properties that raise nothing. Two
 * read-only string properties render the login and logout times for display.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// Runtime serialization works on fields, so the state it stores is the private backing fields,
    /// the compiler-generated auto-property fields and the public createtime field.
    /// </summary>
    [Serializable]
    public class t_sale_jkdDto : NotificationObject
    {
        /// <summary>
        /// Nullable, so a record can exist without a login time, and logintimeFormat then yields
        /// null.
        /// </summary>
        private DateTime? _logintime;
        /// <summary>
        /// Non-nullable, unlike _logintime, so a record that never had a logout time still holds
        /// DateTime's default value here.
        /// </summary>
        private DateTime _logouttime;
        private decimal _saleamt;
        private decimal _payableamt;
        private decimal _payamt;
        private decimal _rechargeamt;
        /// <summary>
        /// This capitalised field backs the lowercase rechargesubmitamt property, and the
        /// notification uses the property's name, not the field's.
        /// </summary>
        private decimal _Rechargesubmitamt;
        private decimal _Amt;

        public int id { get; set; }
        public int spid { get; set; }
        public int sid { get; set; }
        public string flowid { get; set; }
        public string flowno { get; set; }
        public string operid { get; set; }
        public string opername { get; set; }
        public DateTime? logintime
        {
            get
            {
                return _logintime;
            }
            set
            {
                _logintime = value;
                // The field is stored before the notification is raised, so a listener that reads
                // logintime in its handler already sees the new value.
                this.RaisePropertyChanged("logintime");
            }
        }

        public string logintimeFormat
        {
            get
            {
                // The null-conditional operator returns null for a missing logintime instead of
                // throwing; otherwise it gives a four-digit year, month and day, then 24-hour time
                // to the second. The value is computed on every read.
                return logintime?.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
        public DateTime logouttime
        {
            get
            {
                return _logouttime;
            }
            set
            {
                _logouttime = value;
                this.RaisePropertyChanged("logouttime");
            }
        }
        public string logouttimeFormat
        {
            get
            {
                // logouttime cannot be null, so an unset value formats as DateTime's default
                // rather than returning null as logintimeFormat does.
                return logouttime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
        public string machno { get; set; }
        public int salecnt { get; set; }
        public int returncnt { get; set; }
        public decimal returnamt { get; set; }
        public decimal halfdraw { get; set; }
        public decimal saleamt
        {
            get
            {
                return _saleamt;
            }
            set
            {
                _saleamt = value;
                this.RaisePropertyChanged("saleamt");
            }
        }
        public decimal payableamt
        {
            get
            {
                return _payableamt;
            }
            set
            {
                _payableamt = value;
                this.RaisePropertyChanged("payableamt");
            }
        }
        public decimal payamt
        {
            get
            {
                return _payamt;
            }
            set
            {
                _payamt = value;
                this.RaisePropertyChanged("payamt");
            }
        }
        public int upflag { get; set; }
        public string remark { get; set; }
        public decimal dutyamt { get; set; }
        public decimal discountamt { get; set; }
        public decimal presentqty { get; set; }
        public decimal presentamt { get; set; }
        public int payflag { get; set; }
        public decimal rechargeamt
        {
            get
            {
                return _rechargeamt;
            }
            set
            {
                _rechargeamt = value;
                this.RaisePropertyChanged("rechargeamt");
            }
        }
        public decimal rechargesubmitamt
        {
            get
            {
                return _Rechargesubmitamt;
            }
            set
            {
                _Rechargesubmitamt = value;
                this.RaisePropertyChanged("rechargesubmitamt");
            }
        }
        public decimal amt
        {
            get
            {
                return _Amt;
            }
            set
            {
                _Amt = value;
                this.RaisePropertyChanged("amt");
            }
        }
        public int personnum { get; set; }
        public decimal perpersonprice { get; set; }
        public int reservecnt { get; set; }
        public decimal reserveamt { get; set; }
        public decimal reservepayamt { get; set; }
        public int billnum { get; set; }
        public decimal dscamt { get; set; }
        /// <summary>
        /// New instances start with status 1 rather than 0, so code that builds a record without
        /// setting status gets 1.
        /// </summary>
        public int status { get; set; } = 1;

        /// <summary>
        /// This is a public field, not a property, so assigning it raises no notification and no
        /// property binding sees it.
        /// </summary>
        public DateTime createtime;

        /// <summary>
        /// Starts at 1 on construction, like status.
        /// </summary>
        public int appupdateflag { get; set; } = 1;
    }
}
