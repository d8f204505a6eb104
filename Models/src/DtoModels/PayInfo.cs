/*
 * Holds one payment-method row of the report in mutable fields. The get/set properties store
 * values unchanged, with no validation, computation or links to other records.
 * AndroidPrintInfoDto.list carries instances of it.
 */
namespace Models.DtoModels
{
    public class PayInfo
    {
        private decimal _payableamt;
        private int _handoverflag;
        private decimal _saleamt;
        /// <summary>
        /// paywayid and payway stay null until set, while the numeric fields start at 0, so an
        /// unset row reads as zero amounts with no names rather than failing.
        /// </summary>
        private string _paywayid;
        private int _rebillnum;
        private string _payway;
        private decimal _resaleamt;
        /// <summary>
        /// billnum is declared decimal while rebillnum is int, so the two counts format differently
        /// and need a conversion before they can be compared.
        /// </summary>
        private decimal _billnum;
        private int _itype;
        private decimal _givemoney;

        public decimal payableamt
        {
            get { return _payableamt; }
            set { _payableamt = value; }
        }
       public int handoverflag
        {
            get { return _handoverflag; }
            set { _handoverflag = value; }
        }
        public decimal saleamt
        {
            get { return _saleamt; }
            set { _saleamt = value; }
        }
public string paywayid
        {
            get { return _paywayid; }
            set { _paywayid = value; }
        }
       public int rebillnum
        {
            get { return _rebillnum; }
            set { _rebillnum = value; }
        }
        public string payway
        {
            get { return _payway; }
            set { _payway = value; }
        }
        public decimal resaleamt
        {
            get { return _resaleamt; }
            set { _resaleamt = value; }
        }
        public decimal billnum
        {
            get { return _billnum; }
            set { _billnum = value; }
        }
       public int itype
        {
            get { return _itype; }
            set { _itype = value; }
        }
        public decimal givemoney
        {
            get { return _givemoney; }
            set { _givemoney = value; }
        }
        /// <summary>
        /// 优惠额
        /// </summary>
        public decimal feeamt { get; set; }
    }
}
