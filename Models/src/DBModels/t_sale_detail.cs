/*
 * Holds one line of a sale document: the product and its category, unit and spec, quantities, list
 * and actual prices and amounts, and flags for gifts, combos, charging to account, rush orders,
 * member prices, refunds and coupons. Rows are tied to a store and document through sid, spid and
 * saleid, which the index hint covers together. Every property is a plain get/set over a private
 * field, so no amount is derived and no flag or code range is checked in this class; string
 * lengths are limited only through MaxLength attributes. opertype is the one field that starts
 * with a non-default value.
 */
using Models.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [Model.Attributes.LastUpdateDateTime("2024-05-23 09:50:00")]
    public class t_sale_detail : BaseModel
    {
        private int _spid;
        /// <summary>
        /// 商品明细ID*
        /// </summary>
        public int spid {get=> _spid; set=> _spid = value;}

        private int _sid;
        /// <summary>
        /// 分店ID*
        /// </summary>
        public int sid {get=> _sid; set=> _sid = value;}

        private string _saleid;
        /// <summary>
        /// 销售单据标识
        /// </summary>
        [MaxLength(20)]
        public string saleid {get=> _saleid; set=> _saleid = value;}

        private string _onlyid;
        /// <summary>
        /// 唯一标识(新增时生成GUID)
        /// </summary>
        [MaxLength(20)]
        public string onlyid {get=> _onlyid; set=> _onlyid = value;}

        /// <summary>
        /// productid, productcode and productno are separate keys with different limits (20, 30,
        /// 30); the class does not check that they refer to the same product.
        /// </summary>
        private string _productid;
        /// <summary>
        /// 商品ID
        /// </summary>
        [MaxLength(20)]
        public string productid {get=> _productid; set=> _productid = value;}

        private string _productcode;
        /// <summary>
        /// 商品编码
        /// </summary>
        [MaxLength(30)]
        public string productcode {get=> _productcode; set=> _productcode = value;}

        private string _productno;
        /// <summary>
        /// 商品货号
        /// </summary>
        [MaxLength(30)]
        public string productno {get=> _productno; set=> _productno = value;}

        private string _productname;
        /// <summary>
        /// 商品名称
        /// </summary>
        [MaxLength(60)]
        public string productname {get=> _productname; set=> _productname = value;}

        private string _typeid;
        /// <summary>
        /// 商品类别ID
        /// </summary>
        [MaxLength(20)]
        public string typeid {get=> _typeid; set=> _typeid = value;}

        private string _typename;
        /// <summary>
        /// 商品类别名称
        /// </summary>
        [MaxLength(30)]
        public string typename {get=> _typename; set=> _typename = value;}

        private string _unit;
        /// <summary>
        /// 单位
        /// </summary>
        [MaxLength(20)]
        public string unit {get=> _unit; set=> _unit = value;}

        private string _spec;
        /// <summary>
        /// 规格
        /// </summary>
        [MaxLength(60)]
        public string spec {get=> _spec; set=> _spec = value;}

        /// <summary>
        /// qty and subqty are independent decimals; nothing here keeps them in step or rejects zero
        /// or negative values.
        /// </summary>
        private decimal _qty;
        /// <summary>
        /// 主数量
        /// </summary>
        public decimal qty {get=> _qty; set=> _qty = value;}

        private decimal _subqty;
        /// <summary>
        /// 子数量
        /// </summary>
        public decimal subqty {get=> _subqty; set=> _subqty = value;}

        /// <summary>
        /// sellprice, discount, rrprice and rramt are each set on their own; this class does not
        /// compute rrprice from sellprice and discount or rramt from rrprice and qty, so any
        /// agreement between them depends on the code that sets them.
        /// </summary>
        private decimal _sellprice;
        /// <summary>
        /// 销售价格
        /// </summary>
        public decimal sellprice {get=> _sellprice; set=> _sellprice = value;}

        private decimal _discount;
        /// <summary>
        /// 折扣
        /// </summary>
        public decimal discount {get=> _discount; set=> _discount = value;}

        private decimal _rrprice;
        /// <summary>
        /// 实际售价
        /// </summary>
        public decimal rrprice {get=> _rrprice; set=> _rrprice = value;}

        private decimal _rramt;
        /// <summary>
        /// 实际金额
        /// </summary>
        public decimal rramt {get=> _rramt; set=> _rramt = value;}

        /// <summary>
        /// presentflag and the other 0/1 flags below are plain ints, so values outside 0 and 1 are
        /// stored without complaint.
        /// </summary>
        private int _presentflag;
        /// <summary>
        /// 赠品标识0、否 1、是
        /// </summary>
        public int presentflag {get=> _presentflag; set=> _presentflag = value;}

        private string _salesid;
        /// <summary>
        /// 提成销售员ID
        /// </summary>
        [MaxLength(20)]
        public string salesid {get=> _salesid; set=> _salesid = value;}

        private string _salesname;
        /// <summary>
        /// 提成销售员
        /// </summary>
        [MaxLength(30)]
        public string salesname {get=> _salesname; set=> _salesname = value;}

        /// <summary>
        /// remark has no MaxLength, unlike most strings here, so no length limit is declared for
        /// it; billno is the same.
        /// </summary>
        private string _remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string remark {get=> _remark; set=> _remark = value;}

        /// <summary>
        /// combflag's three codes (0, 1, 2) are not enforced; combid, combproductid and combgroupid
        /// are ordinary strings that may be set or null regardless of its value.
        /// </summary>
        private int _combflag;
        /// <summary>
        /// 套餐标识0零售销售 1 套餐销售 2套餐明细
        /// </summary>
        public int combflag {get=> _combflag; set=> _combflag = value;}

        private string _combid;
        /// <summary>
        /// 套餐ID
        /// </summary>
        [MaxLength(20)]
        public string combid {get=> _combid; set=> _combid = value;}

        private string _combproductid;
        /// <summary>
        /// 商品ID
        /// </summary>
        [MaxLength(20)]
        public string combproductid {get=> _combproductid; set=> _combproductid = value;}

        private string _combgroupid;
        /// <summary>
        /// 套餐分组
        /// </summary>
        [MaxLength(20)]
        public string combgroupid {get=> _combgroupid; set=> _combgroupid = value;}

        private string _billno;
        /// <summary>
        /// 销售订单号
        /// </summary>
        public string billno {get=> _billno; set=> _billno = value;}

        /// <summary>
        /// cooktext and cookaddamt are stored on the line itself, separately from the cook rows in
        /// t_sale_cook_tmp and t_sale_cook_save; nothing here links or sums them.
        /// </summary>
        private string _cooktext;
        /// <summary>
        /// 料理描述
        /// </summary>
        [MaxLength(100)]
        public string cooktext {get=> _cooktext; set=> _cooktext = value;}

        private decimal _cookaddamt;
        /// <summary>
        /// 料理加价
        /// </summary>
        public decimal cookaddamt {get=> _cookaddamt; set=> _cookaddamt = value;}

        private string _specid;
        /// <summary>
        /// 规格ID
        /// </summary>
        [MaxLength(20)]
        public string specid {get=> _specid; set=> _specid = value;}

        private string _specname;
        /// <summary>
        /// 规格名称
        /// </summary>
        [MaxLength(30)]
        public string specname {get=> _specname; set=> _specname = value;}

        private int _hangflag;
        /// <summary>
        /// 挂账标识 0、否 1、是
        /// </summary>
        public int hangflag {get=> _hangflag; set=> _hangflag = value;}

        /// <summary>
        /// callflag and urgeflag are separate ints with no rule tying one to the other.
        /// </summary>
        private int _callflag;
        /// <summary>
        /// 催菜标识0 否  1是
        /// </summary>
        public int callflag {get=> _callflag; set=> _callflag = value;}

        private int _urgeflag;
        /// <summary>
        /// 催菜打印标识
        /// </summary>
        public int urgeflag {get=> _urgeflag; set=> _urgeflag = value;}

        private decimal _presentprice;
        /// <summary>
        /// 特价
        /// </summary>
        public decimal presentprice {get=> _presentprice; set=> _presentprice = value;}

        /// <summary>
        /// addpoint is only stored; no points are calculated from it in this class.
        /// </summary>
        private decimal _addpoint;
        /// <summary>
        /// 积分基数 
        /// </summary>
        public decimal addpoint {get=> _addpoint; set=> _addpoint = value;}

        /// <summary>
        /// roundamt is held per line; nothing here applies it to rramt.
        /// </summary>
        private decimal _roundamt;
        /// <summary>
        /// 抹零金额
        /// </summary>
        public decimal roundamt {get=> _roundamt; set=> _roundamt = value;}

        private int _specpriceflag;
        /// <summary>
        /// 会员特价0 否 1是
        /// </summary>
        public int specpriceflag {get=> _specpriceflag; set=> _specpriceflag = value;}

        private int _bxxpxxflag;
        /// <summary>
        /// 本单信息0非本单 1本单
        /// </summary>
        public int bxxpxxflag {get=> _bxxpxxflag; set=> _bxxpxxflag = value;}

        private string _cxmbillid;
        /// <summary>
        /// 促销单ID
        /// </summary>
        [MaxLength(20)]
        public string cxmbillid {get=> _cxmbillid; set=> _cxmbillid = value;}

        /// <summary>
        /// seq is a plain int; uniqueness within a billno is not checked here.
        /// </summary>
        private int _seq;
        /// <summary>
        /// 同订单号的顺序号
        /// </summary>
        public int seq {get=> _seq; set=> _seq = value;}

        /// <summary>
        /// Initialised to 1, so a newly constructed line reports opertype 1 even when the setter is
        /// never called; every other field starts at its type default (0 or null).
        /// </summary>
        private int _opertype = 1;
        /// <summary>
        /// 操作类型
        /// </summary>
        public int opertype {get=> _opertype; set=> _opertype = value;}

        private string _operremark;
        /// <summary>
        /// 操作备注
        /// </summary>
        [MaxLength(255)]
        public string operremark {get=> _operremark; set=> _operremark = value;}

        private decimal _operamt;
        /// <summary>
        /// 操作金额
        /// </summary>
        public decimal operamt {get=> _operamt; set=> _operamt = value;}

        private decimal _costprice;
        /// <summary>
        /// 成本价
        /// </summary>
        public decimal costprice {get=> _costprice; set=> _costprice = value;}

        /// <summary>
        /// retonlyid and returnonlyid are two distinct 20-character strings, and this class sets
        /// neither from the other.
        /// </summary>
        private string _retonlyid;
        /// <summary>
        /// 退货销售单唯一标识
        /// </summary>
        [MaxLength(20)]
        public string retonlyid {get=> _retonlyid; set=> _retonlyid = value;}

        /// <summary>
        /// Unlike the other flags, 0 here marks the redeemed state and 1 the unredeemed one, so a
        /// new line, whose field defaults to 0, reads as redeemed until it is set.
        /// </summary>
        private int _douyinflag;
        /// <summary>
        /// 抖音券是否核销过 0核销过1未核销过
        /// </summary>
        public int douyinflag {get=> _douyinflag; set=> _douyinflag = value;}

        private string _returnonlyid;
        /// <summary>
        /// 退货唯一标识
        /// </summary>
        [MaxLength(20)]
        public string returnonlyid {get=> _returnonlyid; set=> _returnonlyid = value;}

        /// <summary>
        /// Excluded from mapping; it exists to carry the Index attribute naming spid, sid and
        /// saleid in that order, and its string value is not read by anything shown.
        /// </summary>
        private string _index_sale_detail_saleid;
        /// <summary>
        /// 绑定索引saleid
        /// </summary>
        [Model.Attributes.NotMapped]
        [Index("spid", "sid", "saleid")]
        public string Index_sale_detail_saleid {get=> _index_sale_detail_saleid; set=> _index_sale_detail_saleid = value;}

        /// <summary>
        /// tpdscflag and tpdishflag are unchecked 0/1 ints like the other flags and default to 0.
        /// </summary>
        private int _tpdscflag;
        /// <summary>
        /// 提供店铺优惠券标志0无 1有
        /// </summary>
        public int tpdscflag {get=> _tpdscflag; set=> _tpdscflag = value;}

        private int _tpdishflag;
        /// <summary>
        /// 提供店铺菜品标志0无 1有
        /// </summary>
        public int tpdishflag {get=> _tpdishflag; set=> _tpdishflag = value;}


    }
}
