/*
 * Holds one product's sale time limit: a date range from begindate to enddate, integer codes in
 * datetype, cycletype and timetype, and text in saleweek, salemonth and saletime. Every property
 * reads and writes its backing field directly, with no checks and no change notification. What the
 * codes mean and how the week, month and time strings are formatted is therefore left to the code
 * that fills and reads the object.
 */
using Models.Attributes;
using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_bi_product_dateDto : BaseModel
    {
        private int _spid;
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }
        private int _sid;
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
        private string _productid;
        public string productid
        {
            get { return _productid; }
            set { _productid = value; }
        }
        private int _datetype;
        public int datetype
        {
            get { return _datetype; }
            set { _datetype = value; }
        }
        /// <summary>
        /// Left unset, begindate and enddate stay at DateTime.MinValue and the int codes at 0, so a
        /// new object does not describe a real range until they are assigned.
        /// </summary>
        private DateTime _begindate ;
        public DateTime begindate
        {
            get { return _begindate; }
            set { _begindate = value; }
        }
        private DateTime _enddate;
        public DateTime enddate
        {
            get { return _enddate; }
            set { _enddate = value; }
        }
        private int _cycletype;
        public int cycletype
        {
            get { return _cycletype; }
            set { _cycletype = value; }
        }
        /// <summary>
        /// The three text fields have no initialiser and start as null rather than an empty string,
        /// so readers must handle null before splitting or comparing them.
        /// </summary>
        private string _saleweek;
        public string saleweek
        {
            get { return _saleweek; }
            set { _saleweek = value; }
        }
        private string _salemonth;
        public string salemonth
        {
            get { return _salemonth; }
            set { _salemonth = value; }
        }
        private string _saletime;
        public string saletime
        {
            get { return _saletime; }
            set { _saletime = value; }
        }
        private int _timetype;
        public int timetype
        {
            get { return _timetype; }
            set { _timetype = value; }
        }
    }
}
