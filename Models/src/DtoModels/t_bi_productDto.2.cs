/*
 * Holds one dish as the point-of-sale code sees it: identity and codes, names and unit, cost and
 * sale prices, stock and warning levels, many integer flags, and links to an order (dishid,
 * dishidzd) and a table. Properties with a backing field store the value first and then call
 * RaisePropertyChanged with their own name. Plain auto-properties and the two quantity properties
 * at the end change silently. No property reads or updates another, so they can be set in any
 * order.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 菜品对象表
    /// </summary>
    [Serializable]
    public class t_bi_productDto : BaseModel
    {
        /// <summary>
        /// The field is named _IsSelect but the property is IsSelected, and the string passed to
        /// RaisePropertyChanged must match the property name, not the field. A new object starts
        /// unselected.
        /// </summary>
        private bool _IsSelect = false;
        /// <summary>
        /// This property is virtual, so an override that does not call the base setter will skip
        /// the change notification.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return _IsSelect; }
            set
            {
                _IsSelect = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        public int spid { get; set; }
        /// <summary>
        /// productid, dishid, dishidzd and tableid start as empty strings rather than null, while
        /// name, typename and unit start as null until set.
        /// </summary>
        private string _productid = "";
        public string productid
        {
            get { return _productid; }
            set
            {
                // The value is assigned before the notification is raised, so anything reacting to
                // the change already reads the new value.
                _productid = value;
                RaisePropertyChanged("productid");
            }
        }
        public string barcode { get; set; }
        public string code { get; set; }
        private string _name;
        public string name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("name"); }

        }
        public string typeid { get; set; }

        private string _typename;
        public string typename
        {
            get { return _typename; }
            set { _typename = value; RaisePropertyChanged("typename"); }
        }
        /// <summary>
        /// 助记符
        /// </summary>
        public string helpcode { get; set; }

        private string _unit;
        public string unit
        {
            get { return _unit; }
            set { _unit = value; RaisePropertyChanged("unit"); }
        }

        private decimal _sellprice;
        public decimal sellprice
        {
            get { return _sellprice; }
            set { _sellprice = value; RaisePropertyChanged("sellprice"); }
        }

        private decimal _warnqty;
        public decimal warnqty
        {
            get { return _warnqty; }
            set { _warnqty = value; RaisePropertyChanged("warnqty"); }
        }

        /// <summary>
        /// Nothing in this class compares leftqty with warnqty or sets productwarnflag, so keeping
        /// the three consistent is up to the code that fills them.
        /// </summary>
        private decimal _leftqty;
        public decimal leftqty
        {
            get { return _leftqty; }
            set { _leftqty = value; RaisePropertyChanged("leftqty"); }
        }

        private int _productwarnflag;
        public int productwarnflag
        {
            get { return _productwarnflag; }
            set { _productwarnflag = value; RaisePropertyChanged("productwarnflag"); }
        }

        private string _dishid = "";
        /// <summary>
        /// 主菜单编号
        /// </summary>
        public string dishid
        {
            get { return _dishid; }
            set { _dishid = value; RaisePropertyChanged("dishid"); }
        }

        private string _dishidzd = "";
        /// <summary>
        /// 子菜单
        /// </summary>
        public string dishidzd
        {
            get { return _dishidzd; }
            set { _dishidzd = value; RaisePropertyChanged("dishidzd"); }
        }

        private string _tableid = "";

        public string tableid
        {
            get { return _tableid; }
            set { _tableid = value; RaisePropertyChanged("tableid"); }
        }

        /// <summary>
        /// From here on the auto-properties never call RaisePropertyChanged, so setting them
        /// produces no change notification.
        /// </summary>
        public int tpdishflag { get; set; }

        public decimal mprice1 { get; set; }
        public decimal mprice2 { get; set; }
        public decimal mprice3 { get; set; }
        public decimal inprice { get; set; }

        public int isort { get; set; }
        public int dscflag { get; set; }
        public int printflag { get; set; }
        public int labelflag { get; set; }
        public int pointflag { get; set; }
        public int minsaleflag { get; set; }
        public int presentflag { get; set; }
        public int curflag { get; set; }
        public int stockflag { get; set; }
        public int eatinstoreflag { get; set; }
        public int bagflag { get; set; }
        public int recommendflag { get; set; }
        public string imageurl { get; set; }
        public int pcshowflag { get; set; }
        public int scanshowflag { get; set; }
        public int padshowflag { get; set; }
        public int mobileshowflag { get; set; }
        public int saledateflag { get; set; }
        public int combflag { get; set; }
        public string remark { get; set; }
        public int stopflag { get; set; }
        public int cookflag { get; set; }
        public int specflag { get; set; }
        public int weighflag { get; set; }
        public int combtype { get; set; }
        public int combsource { get; set; }
        /// <summary>
        /// 是否是原材料
        /// </summary>
        public int rawflag { get; set; }
        /// <summary>
        /// AIFeatNum is a ulong, so it cannot hold a negative value and can go above long's
        /// maximum.
        /// </summary>
        private ulong _AIFeatNum;
        public ulong AIFeatNum
        {
            get { return _AIFeatNum; }
            set { _AIFeatNum = value; RaisePropertyChanged("AIFeatNum"); }
        }
        private int _productnotdateflag;
        public int productnotdateflag
        {
            get { return _productnotdateflag; }
            set { _productnotdateflag = value; RaisePropertyChanged("productnotdateflag"); }
        }

        /// <summary>
        /// Defaults to 1, unlike the other numbers, which default to zero. Its setter raises no
        /// notification.
        /// </summary>
        private decimal _startsellqty = 1M;
        /// <summary>
        /// POS 初始点菜数量
        /// </summary>
        public decimal startsellqty
        {
            get { return _startsellqty; }
            set { _startsellqty = value; }
        }

        /// <summary>
        /// Also defaults to 1 and raises no notification. Being decimal, it can hold fractional
        /// steps such as 0.5, and nothing here rejects zero or negative values.
        /// </summary>
        private decimal _addsellqty = 1M;
        /// <summary>
        /// POS 点菜按钮加减的数量
        /// </summary>
        public decimal addsellqty
        {
            get { return _addsellqty; }
            set { _addsellqty = value; }
        }
    }
}
