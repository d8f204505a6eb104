/*
 * Gathers the report's summary block: scalar totals and counts plus four line lists (prolist,
 * protypelist, reservelist, returnprolist). Every property stores its value as given and none is
 * computed from another, so totals such as amt, saleamt or returnamt are never checked against the
 * sums of their lists. AndroidPrintInfoDto.sumdata holds one instance.
 */
using System.Collections.Generic;

namespace Models.DtoModels
{
    public class Sumdata
    {
        private decimal _rechargeamt;
        private decimal _rechargesubmitamt;
        private decimal _amt;
        private decimal _reservecnt;
        private decimal _reserveamt;
        private decimal _billnum;
        /// <summary>
        /// personnum is an int here while TitleInfo.personnum is a string, so copying it into the
        /// header needs a conversion such as ToString.
        /// </summary>
        private int _personnum;
        /// <summary>
        /// All four list fields start as null, not empty, so code that enumerates them must check
        /// for null first, for example before a foreach over prolist.
        /// </summary>
        private List<ProtypelistItem> _protypelist;
        private decimal _allpayableamt;
        private decimal _payableamt;
        private decimal _reservepayamt;
        /// <summary>
        /// perpersonprice is stored, not derived from amounts and personnum, so a zero personnum
        /// causes no division here; TitleInfo holds the same value as a string.
        /// </summary>
        private decimal _perpersonprice;
        private decimal _dscamt;
        private List<ReserveItem> _reservelist;
        private decimal _saleamt;
        private decimal _salecnt;
        private List<ReturnProItem> _returnprolist;
        /// <summary>
        /// Counts such as salecnt, reservecnt and returncnt are decimals, so they can hold
        /// fractional quantities and print with decimal places unless formatted.
        /// </summary>
        private decimal _returncnt;
        private List<ProlistItem> _prolist;
        /// <summary>
        /// flowno is the only string scalar here and stays null until set.
        /// </summary>
        private string _flowno;
        private decimal _returnamt;

        public decimal rechargeamt
        {
            get { return _rechargeamt; }
            set { _rechargeamt = value; }
        }
       public decimal rechargesubmitamt
        {
            get { return _rechargesubmitamt; }
            set { _rechargesubmitamt = value; }
        }
       public decimal amt
        {
            get { return _amt; }
            set { _amt = value; }
        }
        public decimal reservecnt
        {
            get { return _reservecnt; }
            set { _reservecnt = value; }
        }
        public decimal reserveamt
        {
            get { return _reserveamt; }
            set { _reserveamt = value; }
        }
        public decimal billnum
        {
            get { return _billnum; }
            set { _billnum = value; }
        }
        public int personnum
        {
            get { return _personnum; }
            set { _personnum = value; }
        }
        public List<ProtypelistItem> protypelist
        {
            get { return _protypelist; }
            set { _protypelist = value; }
        }
       public decimal allpayableamt
        {
            get { return _allpayableamt; }
            set { _allpayableamt = value; }
        }
        public decimal payableamt
        {
            get { return _payableamt; }
            set { _payableamt = value; }
        }
        public decimal reservepayamt
        {
            get { return _reservepayamt; }
            set { _reservepayamt = value; }
        }
        public decimal perpersonprice
        {
            get { return _perpersonprice; }
            set { _perpersonprice = value; }
        }
        public decimal dscamt
        {
            get { return _dscamt; }
            set { _dscamt = value; }
        }
        public List<ReserveItem> reservelist
        {
            get { return _reservelist; }
            set { _reservelist = value; }
        }
        public decimal saleamt
        {
            get { return _saleamt; }
            set { _saleamt = value; }
        }
        public decimal salecnt
        {
            get { return _salecnt; }
            set { _salecnt = value; }
        }
        public List<ReturnProItem> returnprolist
        {
            get { return _returnprolist; }
            set { _returnprolist = value; }
        }
        public decimal returncnt
        {
            get { return _returncnt; }
            set { _returncnt = value; }
        }
        public List<ProlistItem> prolist
        {
            get { return _prolist; }
            set { _prolist = value; }
        }
        public string flowno
        {
            get { return _flowno; }
            set { _flowno = value; }
        }
        public decimal returnamt
        {
            get { return _returnamt; }
            set { _returnamt = value; }
        }
    }
}
