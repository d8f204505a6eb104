/*
 * Holds one one-card meal subsidy record in which every property raises a change notification when
 * set, even if the value is unchanged. Being marked Serializable, binary serialization copies the
 * private backing fields rather than going through the properties, so no notifications fire during
 * that copy.
 */
using System;

namespace Models.DtoModels
{
    [Serializable]
    public class oneCardCCSInfo : NotificationObject
    {
        public int id { get { return _id; } set { _id = value; RaisePropertyChanged("id"); } }
        public int spid { get { return _spid; } set { _spid = value; RaisePropertyChanged("spid"); } }
        public int sid { get { return _sid; } set { _sid = value; RaisePropertyChanged("sid"); } }
        public string typeid { get { return _typeid; } set { _typeid = value; RaisePropertyChanged("typeid"); } }
        public decimal subsidyqty { get { return _subsidyqty; } set { _subsidyqty = value; RaisePropertyChanged("subsidyqty"); } }
        public decimal xfcs { get { return _xfcs; } set { _xfcs = value; RaisePropertyChanged("xfcs"); } }
        public decimal subsidyamt { get { return _subsidyamt; } set { _subsidyamt = value; RaisePropertyChanged("subsidyamt"); } }
        /// <summary>
        /// Both times are nullable, so a record without a time holds null rather than
        /// DateTime.MinValue, and bindings must allow for that.
        /// </summary>
        public DateTime? createtime { get { return _createtime; } set { _createtime = value; RaisePropertyChanged("createtime"); } }
        public DateTime? updatetime { get { return _updatetime; } set { _updatetime = value; RaisePropertyChanged("updatetime"); } }
        public string operid { get { return _operid; } set { _operid = value; RaisePropertyChanged("operid"); } }
        public string opername { get { return _opername; } set { _opername = value; RaisePropertyChanged("opername"); } }
        public int status { get { return _status; } set { _status = value; RaisePropertyChanged("status"); } }
        public decimal deductionamt { get { return _deductionamt; } set { _deductionamt = value; RaisePropertyChanged("deductionamt"); } }


        /// <summary>
        /// Numeric fields start at zero by default.
        /// </summary>
        private int _id;
        private int _spid;
        private int _sid;
        /// <summary>
        /// Text fields start empty rather than null, so reading typeid, operid or opername before
        /// assignment gives an empty string.
        /// </summary>
        private string _typeid = "";
        private decimal _subsidyqty;
        private decimal _xfcs;
        private decimal _subsidyamt;
        private DateTime? _createtime;
        private DateTime? _updatetime;
        private string _operid = "";
        private string _opername = "";
        private int _status;
        private decimal _deductionamt;
    }
}
