/*
 * Carries one detail line as a flat record of price, quantity, text and identifier fields, each
 * exposed through a get/set property over a private field with no validation. The type nests
 * itself: combList holds further app_sale_detailDto entries and cookList holds app_sale_cookDto
 * entries, so one instance can form a tree. Neither list is created by the class, so both read
 * null until a caller assigns them.
 */
using System.Collections.Generic;

namespace Models.DtoModels.OnlineOrder
{
    public class app_sale_detailDto : BaseModel
    {
        private string _createtime;

        /// <summary>
        /// Most money fields here are decimal? so null can mark a value as not supplied, distinct
        /// from 0; only qty is a plain decimal and reads 0 when unset.
        /// </summary>
        private decimal? _discount;

        /// <summary>
        /// signtype, presentflag, spid, sid and id are plain ints and default to 0 when never set,
        /// so 0 cannot be told apart from a missing value.
        /// </summary>
        private int _signtype;

        private string _remark;

        private string _spec;

        private int _presentflag;

        private string _barcode;

        private string _seq;

        private decimal? _saleductamt;

        private decimal _qty;

        private string _name;

        private string _helpcode;

        private string _unit;

        private string _productid;

        private string _combgroupid;

        private string _combid;

        private string _combproductid;

        private string _typeid;

        private string _typename;

        private int _id;

        private decimal? _roundamt;

        private decimal? _inprice;

        private string _presentname;

        private decimal? _presentprice;

        private string _presentid;

        private int _spid;

        private int _sid;

        /// <summary>
        /// operamt is held as a string, not a number, so any arithmetic on it needs parsing by the
        /// caller.
        /// </summary>
        private string _operamt;

        private string _billno;

        /// <summary>
        /// combflag is a string rather than a bool or int, so the type does not restrict which
        /// values it may hold.
        /// </summary>
        private string _combflag;

        private decimal? _sellprice;

        private string _cooktext;

        private decimal? _rrprice;

        private decimal? _mprice1;

        private decimal? _cookaddamt;

        private decimal? _mprice3;

        private decimal? _mprice2;

        private string _onlyid;

        private decimal? _rramt;

        private string _productno;

        private string _specid;

        private string _opertype;

        private string _specname;

        /// <summary>
        /// createtime is a string, so no date format is enforced on assignment.
        /// </summary>
        public string createtime { get => _createtime; set => _createtime = value; }

        public string productid { get => _productid; set => _productid = value; }

        public string combgroupid { get => _combgroupid; set => _combgroupid = value; }

        public string combid { get => _combid; set => _combid = value; }

        public string combproductid { get => _combproductid; set => _combproductid = value; }

        public string typeid { get => _typeid; set => _typeid = value; }

        public string typename { get => _typename; set => _typename = value; }

        public decimal? roundamt { get => _roundamt; set => _roundamt = value; }

        public decimal? inprice { get => _inprice; set => _inprice = value; }

        public decimal? discount { get => _discount; set => _discount = value; }

        public int signtype { get => _signtype; set => _signtype = value; }

        public string remark { get => _remark; set => _remark = value; }

        public string presentname { get => _presentname; set => _presentname = value; }

        public decimal? presentprice { get => _presentprice; set => _presentprice = value; }

        public int presentflag { get => _presentflag; set => _presentflag = value; }

        public string spec { get => _spec; set => _spec = value; }

        public int spid { get => _spid; set => _spid = value; }

        public int sid { get => _sid; set => _sid = value; }

        public string operamt { get => _operamt; set => _operamt = value; }

        public string billno { get => _billno; set => _billno = value; }

        public string combflag { get => _combflag; set => _combflag = value; }

        public decimal? sellprice { get => _sellprice; set => _sellprice = value; }

        public string cooktext { get => _cooktext; set => _cooktext = value; }

        public string barcode { get => _barcode; set => _barcode = value; }

        public string helpcode { get => _helpcode; set => _helpcode = value; }

        public string seq { get => _seq; set => _seq = value; }

        public string unit { get => _unit; set => _unit = value; }

        public decimal? rrprice { get => _rrprice; set => _rrprice = value; }

        public decimal? mprice1 { get => _mprice1; set => _mprice1 = value; }

        public decimal? cookaddamt { get => _cookaddamt; set => _cookaddamt = value; }

        public decimal? mprice3 { get => _mprice3; set => _mprice3 = value; }

        public decimal? mprice2 { get => _mprice2; set => _mprice2 = value; }

        public string onlyid { get => _onlyid; set => _onlyid = value; }

        public decimal? rramt { get => _rramt; set => _rramt = value; }

        public string productno { get => _productno; set => _productno = value; }

        public string specid { get => _specid; set => _specid = value; }

        public string opertype { get => _opertype; set => _opertype = value; }

        public string specname { get => _specname; set => _specname = value; }

        public decimal? saleductamt { get => _saleductamt; set => _saleductamt = value; }

        public decimal qty { get => _qty; set => _qty = value; }

        public string name { get => _name; set => _name = value; }

        public int id { get => _id; set => _id = value; }

        public string presentid { get => _presentid; set => _presentid = value; }

        /// <summary>
        /// combList refers to this same type, allowing entries nested to any depth; code that walks
        /// it recursively must handle a null list at each level. Example: a line whose combList
        /// holds two entries, each with combList null, yields three nodes in total.
        /// </summary>
        public List<app_sale_detailDto> combList { get; set; }

        /// <summary>
        /// cookList starts null, so callers reading it should check before iterating.
        /// </summary>
        public List<app_sale_cookDto> cookList { get; set; }

    }
}
