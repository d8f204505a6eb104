/*
 * Holds one dish line of an online order: its code, name, price and quantity, the saleid of its
 * order, and the id, sid, spid, onlyid, ptype and signtype fields. Every property only stores its
 * value and never calls RaisePropertyChanged, so bound views do not see later changes to these
 * properties.
 */

namespace Models.DtoModels.OnlineOrder
{
    /// <summary>
    /// 线上点单菜品
    /// </summary>
    public class app_sale_cookDto : BaseModel
    {
        /// <summary>
        /// Kept as a string rather than a DateTime, so the text is stored exactly as assigned and
        /// any parsing or formatting is left to the code that reads it.
        /// </summary>
        private string _createtime;
        /// <summary>
        /// 创建时间
        /// </summary>
        public string createtime
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        private string _code;
        /// <summary>
        /// 菜品编号
        /// </summary>
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        private string _saleid;
        /// <summary>
        /// saleid
        /// </summary>
        public string saleid
        {
            get { return _saleid; }
            set { _saleid = value; }
        }
        /// <summary>
        /// Decimal keeps money amounts exact in base ten, e.g. 0.1 plus 0.2 gives exactly 0.3
        /// rather than a binary approximation.
        /// </summary>
        private decimal _price;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal price
        {
            get { return _price; }
            set { _price = value; }
        }
        /// <summary>
        /// Quantity is decimal rather than int, so fractional amounts such as 0.5 can be held.
        /// </summary>
        private decimal _qty;
        /// <summary>
        /// 数量
        /// </summary>
        public decimal qty
        {
            get { return _qty; }
            set { _qty = value; }
        }
        private string _name;
        /// <summary>
        /// 菜品名
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private int _ptype;
        public int ptype
        {
            get { return _ptype; }
            set { _ptype = value; }
        }

        private int _signtype;
        /// <summary>
        /// signtype
        /// </summary>
        public int signtype
        {
            get { return _signtype; }
            set { _signtype = value; }
        }
        private int _id;
        /// <summary>
        /// id
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _spid;
        /// <summary>
        /// spid
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }
        private string _onlyid;
        /// <summary>
        /// onlyid
        /// </summary>
        public string onlyid
        {
            get { return _onlyid; }
            set { _onlyid = value; }
        }
        private int _sid;
        /// <summary>
        /// sid
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
    }
}
