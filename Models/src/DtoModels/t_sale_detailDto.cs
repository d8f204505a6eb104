/*
 * Holds one line of a sale as a serializable data-transfer object. It carries store and order
 * identifiers, product identity and description, quantities, prices and amounts, integer flags,
 * combination and special-price references, and operation details. Each member is a plain get/set
 * pair over a private field, or an auto-property, with no validation, calculation or cross-field
 * checks, so any consistency between values is up to the code that fills the object. Defaults
 * follow C# field initialization, except that cxmbillid starts as an empty string and opertype
 * starts at 1.
 */
using System;

namespace Models.DtoModels
{
    

    /// <summary>
    /// Marks the type for runtime serializers that honour this attribute. Every private field takes
    /// part, including the compiler-generated backing fields of the auto-properties at the end,
    /// because none is marked NonSerialized.
    /// </summary>
    [Serializable]
    public class t_sale_detailDto
    {
        /// <summary>
        /// Each underscored field backs the public property with the same name minus the
        /// underscore, one to one. String fields start as null apart from _cxmbillid, and numeric
        /// fields start at 0 until something assigns them.
        /// </summary>
        private int _spid;
        private int _sid;
        private string _saleid;
        private string _onlyid;
        private string _productid;
        private string _productcode;
        private string _productno;
        private string _productname;
        private string _typeid;
        private string _typename;
        private string _unit;
        private string _spec;
        /// <summary>
        /// Quantities, prices and amounts are decimal, which keeps base-10 fractions exact, so
        /// adding 0.1 ten times gives exactly 1.0. Nothing here limits their scale or sign, so zero
        /// and negative values are stored as given.
        /// </summary>
        private decimal _qty;
        private decimal _subqty;
        private decimal _sellprice;
        private decimal _discount;
        private decimal _rrprice;
        private decimal _rramt;
        /// <summary>
        /// Flag fields are plain ints, so their setters accept any integer, not only the codes
        /// listed in the property comments.
        /// </summary>
        private int _presentflag;
        private string _salesid;
        private string _salesname;
        private string _remark;
        private int _combflag;
        private string _combid;
        private string _combproductid;
        private string _combgroupid;
        private string _billno;
        private string _cooktext;
        private decimal _cookaddamt;
        private string _specid;
        private string _specname;
        private int _hangflag;
        private int _callflag;
        private int _urgeflag;
        private decimal _presentprice;
        private decimal _addpoint;
        private decimal _roundamt;
        private int _specpriceflag;
        private int _bxxpxxflag;
        /// <summary>
        /// Initialized to an empty string, so a newly constructed object returns "" for cxmbillid,
        /// unlike the other string properties, which return null until set.
        /// </summary>
        private string _cxmbillid = "";
        private int _seq;
        
        /// <summary>
        /// 唯一标识
        /// </summary>
              
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }
        /// <summary>
        /// 门店id
        /// </summary>
              
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
        /// <summary>
        /// 订单流水
        /// </summary>
              
        public string saleid
        {
            get { return _saleid; }
            set { _saleid = value; }
        }
        /// <summary>
        /// 整单唯一码
        /// </summary>
              
        public string onlyid
        {
            get { return _onlyid; }
            set { _onlyid = value; }
        }
        /// <summary>
        /// 商品内码
        /// </summary>
              
        public string productid
        {
            get { return _productid; }
            set { _productid = value; }
        }
        /// <summary>
        /// 商品代码
        /// </summary>
              
        public string productcode
        {
            get { return _productcode; }
            set { _productcode = value; }
        }
        /// <summary>
        /// 商品货号
        /// </summary>
              
        public string productno
        {
            get { return _productno; }
            set { _productno = value; }
        }
        /// <summary>
        /// 商品名称
        /// </summary>
              
        public string productname
        {
            get { return _productname; }
            set { _productname = value; }
        }
        /// <summary>
        /// 商品类别
        /// </summary>
              
        public string typeid
        {
            get { return _typeid; }
            set { _typeid = value; }
        }
        /// <summary>
        /// 类别名称
        /// </summary>
              
        public string typename
        {
            get { return _typename; }
            set { _typename = value; }
        }
        /// <summary>
        /// 单位
        /// </summary>
              
        public string unit
        {
            get { return _unit; }
            set { _unit = value; }
        }
        /// <summary>
        /// 规格
        /// </summary>
              
        public string spec
        {
            get { return _spec; }
            set { _spec = value; }
        }
        /// <summary>
        /// 数量
        /// </summary>
              
        public decimal qty
        {
            // Setting qty changes nothing else: rramt, subqty and the prices stay as they were, so
            // callers that change quantity must update dependent amounts themselves.
            get { return _qty; }
            set { _qty = value; }
        }
        /// <summary>
        /// 辅助数量
        /// </summary>
              
        public decimal subqty
        {
            get { return _subqty; }
            set { _subqty = value; }
        }
        /// <summary>
        /// 售单价
        /// </summary>
              
        public decimal sellprice
        {
            get { return _sellprice; }
            set { _sellprice = value; }
        }
        /// <summary>
        /// 折扣率
        /// </summary>
              
        public decimal discount
        {
            // Discount is stored on its own, and no code here derives rrprice from sellprice and
            // discount or checks that they agree.
            get { return _discount; }
            set { _discount = value; }
        }
        /// <summary>
        /// 实价
        /// </summary>
              
        public decimal rrprice
        {
            get { return _rrprice; }
            set { _rrprice = value; }
        }
        /// <summary>
        /// 实收金额
        /// </summary>
              
        public decimal rramt
        {
            // Stored as given, never computed from qty and rrprice here. For example, qty 2 with
            // rrprice 5.50 leaves rramt at 0 unless a caller sets it to 11.00.
            get { return _rramt; }
            set { _rramt = value; }
        }
        /// <summary>
        /// 赠送标记 0.非 1.赠
        /// </summary>
              
        public int presentflag
        {
            // Any int is kept, so values other than the two documented codes pass through
            // unchanged.
            get { return _presentflag; }
            set { _presentflag = value; }
        }
        /// <summary>
        /// 营业员编号
        /// </summary>
              
        public string salesid
        {
            get { return _salesid; }
            set { _salesid = value; }
        }
        /// <summary>
        /// 营业员名称
        /// </summary>
              
        public string salesname
        {
            get { return _salesname; }
            set { _salesname = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
              
        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
        /// 组合标记 0 非组合1 套餐 2 推荐组合
        /// </summary>
              
        public int combflag
        {
            // The setter does not check the documented codes or require combid, combproductid and
            // combgroupid to be filled when the flag is non-zero.
            get { return _combflag; }
            set { _combflag = value; }
        }
        /// <summary>
        /// 组合编号关联t_member表的unionid
        /// </summary>
              
        public string combid
        {
            get { return _combid; }
            set { _combid = value; }
        }
        /// <summary>
        /// 组合商品标记为组合商品标记， 整单组合的组合商品编码
        /// </summary>
              
        public string combproductid
        {
            get { return _combproductid; }
            set { _combproductid = value; }
        }
        /// <summary>
        /// 组合的组号（一个组合多个组号，明细表依靠这个字段关联 ）
        /// </summary>
              
        public string combgroupid
        {
            get { return _combgroupid; }
            set { _combgroupid = value; }
        }
        /// <summary>
        /// 结账单号/零售单号
        /// </summary>
              
        public string billno
        {
            get { return _billno; }
            set { _billno = value; }
        }
        /// <summary>
        /// 做法说明
        /// </summary>
              
        public string cooktext
        {
            get { return _cooktext; }
            set { _cooktext = value; }
        }
        /// <summary>
        /// 做法加价金额
        /// </summary>
              
        public decimal cookaddamt
        {
            // This surcharge is kept apart from sellprice and rramt, and nothing here adds it into
            // either.
            get { return _cookaddamt; }
            set { _cookaddamt = value; }
        }
        /// <summary>
        /// 特价项目编号
        /// </summary>
              
        public string specid
        {
            get { return _specid; }
            set { _specid = value; }
        }
        /// <summary>
        /// 特价项目名称
        /// </summary>
              
        public string specname
        {
            get { return _specname; }
            set { _specname = value; }
        }
        /// <summary>
        /// 挂单标记
        /// </summary>
              
        public int hangflag
        {
            get { return _hangflag; }
            set { _hangflag = value; }
        }
        /// <summary>
        /// 是否打印标签 0 不打印1打印
        /// </summary>
              
        public int callflag
        {
            // Stored like the other flags, with no range check. The documented 0/1 meaning is only
            // a convention for readers of this value.
            get { return _callflag; }
            set { _callflag = value; }
        }
        /// <summary>
        /// 催菜标记
        /// </summary>
              
        public int urgeflag
        {
            get { return _urgeflag; }
            set { _urgeflag = value; }
        }
        /// <summary>
        /// 赠送价值（购买价值）
        /// </summary>
              
        public decimal presentprice
        {
            // Kept independently of presentflag, so a value can be present even when the flag is
            // 0.
            get { return _presentprice; }
            set { _presentprice = value; }
        }
        /// <summary>
        /// 加价积分
        /// </summary>
              
        public decimal addpoint
        {
            get { return _addpoint; }
            set { _addpoint = value; }
        }
        /// <summary>
        /// 四舍五入金额
        /// </summary>
              
        public decimal roundamt
        {
            // Holds a rounding amount as given. No rounding is performed by this class.
            get { return _roundamt; }
            set { _roundamt = value; }
        }
        /// <summary>
        /// 特价标记 0 非特价 1特价
        /// </summary>
              
        public int specpriceflag
        {
            get { return _specpriceflag; }
            set { _specpriceflag = value; }
        }
              
        public int bxxpxxflag
        {
            // No description is attached to bxxpxxflag. It behaves like the other int flags,
            // defaulting to 0 and storing any value.
            get { return _bxxpxxflag; }
            set { _bxxpxxflag = value; }
        }
              
        public string cxmbillid
        {
            // Returns "" until assigned. Assigning null stores null, because the setter does not
            // substitute a default.
            get { return _cxmbillid; }
            set { _cxmbillid = value; }
        }
        /// <summary>
        /// 千分类型码明细顺序
        /// </summary>
              
        public int seq
        {
            // The seq value is not checked for uniqueness or order among lines of the same sale.
            // The three operation members that follow are auto-properties: opertype is set to 1 by
            // its initializer at construction, operremark stays null and operamt stays 0 until
            // assigned.
            get { return _seq; }
            set { _seq = value; }
        }

        /// <summary>
        /// 操作类型
        /// </summary>
        public int opertype { get; set; } = 1;


        /// <summary>
        /// 操作说明
        /// </summary>
        public string operremark { get; set; }


        /// <summary>
        /// 操作金额
        /// </summary>
        public decimal operamt { get; set; }

    }
}
