/*
 * Holds the report header as plain stored values with no checks or derived fields;
 * AndroidPrintInfoDto.title holds one instance.
 */
using System;

namespace Models.DtoModels
{
    public class TitleInfo
    {
        private string _machno;
        /// <summary>
        /// Both times default to DateTime.MinValue when unset, so a header with no logout time
        /// shows that minimum value rather than null. Nothing here requires logouttime to follow
        /// logintime.
        /// </summary>
        private DateTime _logintime;
        private DateTime _logouttime;
        private string _opername;
        /// <summary>
        /// personnum and perpersonprice are strings here but int and decimal in Sumdata, so they
        /// hold text and must be parsed before any arithmetic; an unset one is null, not zero.
        /// </summary>
        private string _personnum;
        private string _perpersonprice;
        private decimal _billnum;
        private decimal _amt;
        private string _storeName;
        private decimal _serviceamt;
        private decimal _lowamt;

        public string machno
        {
            get { return _machno; }
            set { _machno = value; }
        }
public DateTime logintime
        {
            get { return _logintime; }
            set { _logintime = value; }
        }
        public DateTime logouttime
        {
            get { return _logouttime; }
            set { _logouttime = value; }
        }
        public string opername
        {
            get { return _opername; }
            set { _opername = value; }
        }
        public string personnum
        {
            get { return _personnum; }
            set { _personnum = value; }
        }
        public string perpersonprice
        {
            get { return _perpersonprice; }
            set { _perpersonprice = value; }
        }
        public decimal billnum
        {
            get { return _billnum; }
            set { _billnum = value; }
        }
        public decimal amt
        {
            get { return _amt; }
            set { _amt = value; }
        }
        public string storeName
        {
            get { return _storeName; }
            set { _storeName = value; }
        }
        public decimal serviceamt
        {
            get { return _serviceamt; }
            set { _serviceamt = value; }
        }
        public decimal lowamt
        {
            get { return _lowamt; }
            set { _lowamt = value; }
        }
    }
}
