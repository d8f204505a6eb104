/*
 * Holds one dish record as a mutable set of properties, each backed by its own private field. Only
 * some setters (selection, dish code, name, category name, unit, price, stock quantities, warning
 * flag, kitchen and package codes, AI feature number and the not-alone flag) call
 * RaisePropertyChanged from BaseModel with the property's name; every other setter only stores the
 * value. No setter validates or clamps its input, so the 0/1 flags and the package type accept any
 * int. Fields without an initializer start at the type default: 0, false, or null for strings.
 */
using System;

namespace Models.DtoModels
{
    //菜品表
    [Serializable]
    public class t_bi_productDto : BaseModel
    {
        /// <summary>
        /// Selection marker kept with the record alongside the stored dish attributes; being
        /// virtual, a derived class may replace its getter and setter.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                // The property name is passed as a string literal, so renaming the property means
                // updating this literal too, or the change goes out under the old name.
                RaisePropertyChanged("IsSelected");
            }
        }
        private bool isSelected;
        //菜品内码
        public int spid
        {
            get { return m_spid; }
            set { m_spid = value; }
        }
        private int m_spid;
        //菜品代码
        public string productid
        {
            get { return m_productid; }
            set
            {
                m_productid = value;
                RaisePropertyChanged("productid");
            }
        }
        /// <summary>
        /// Starts as an empty string rather than null, unlike barcode, code and name, though the
        /// setter stores null if given null.
        /// </summary>
        private string m_productid = string.Empty;
        //PLU码
        public string barcode
        {
            get { return m_barcode; }
            set { m_barcode = value; }
        }
        private string m_barcode;
        //菜品编码
        public string code
        {
            get { return m_code; }
            set { m_code = value; }
        }
        private string m_code;
        //菜品名称
        public string name
        {
            get { return m_name; }
            set
            {
                m_name = value;
                RaisePropertyChanged("name");
            }
        }
        private string m_name;
        //类别代码
        public string typeid
        {
            get { return m_typeid; }
            set { m_typeid = value; }
        }
        private string m_typeid;
        //类别名称
        public string typename
        {
            get { return m_typename; }
            set
            {
                m_typename = value;
                RaisePropertyChanged("typename");
            }
        }
        private string m_typename;
        //助记符
        public string helpcode
        {
            get { return m_helpcode; }
            set { m_helpcode = value; }
        }
        private string m_helpcode;
        //单位
        public string unit
        {
            get { return m_unit; }
            set
            {
                m_unit = value;
                RaisePropertyChanged("unit");
            }
        }
        private string m_unit;
        //单价
        public decimal sellprice
        {
            get { return m_sellprice; }
            set
            {
                // Being a decimal, the price keeps exact cents; nothing in this class derives it
                // from inprice or mprice1 to mprice3, and each price is set on its own.
                m_sellprice = value;
                RaisePropertyChanged("sellprice");
            }
        }
        private decimal m_sellprice;
        //存货预警（当前门店样式）
        public decimal warnqty
        {
            get { return m_warnqty; }
            set
            {
                m_warnqty = value;
                RaisePropertyChanged("warnqty");
            }
        }
        /// <summary>
        /// Nothing here compares leftqty with warnqty or reads productwarnflag; the class only
        /// stores these values and announces their changes.
        /// </summary>
        private decimal m_warnqty;
        //当前剩余量
        public decimal leftqty
        {
            get { return m_leftqty; }
            set
            {
                m_leftqty = value;
                RaisePropertyChanged("leftqty");
            }
        }
        private decimal m_leftqty;
        //剩余量预警标志（0-未启用，1-启用）
        public int productwarnflag
        {
            get { return m_productwarnflag; }
            set
            {
                m_productwarnflag = value;
                RaisePropertyChanged("productwarnflag");
            }
        }
        /// <summary>
        /// A new object has 0 here, so the remaining-quantity warning starts switched off until it
        /// is set to 1.
        /// </summary>
        private int m_productwarnflag;
        //厨打菜品代码
        public string dishid
        {
            get { return m_dishid; }
            set
            {
                m_dishid = value;
                RaisePropertyChanged("dishid");
            }
        }
        /// <summary>
        /// Like productid, this code and the two that follow start empty rather than null.
        /// </summary>
        private string m_dishid = "";
        //总店厨打菜品代码
        public string dishidzd
        {
            get { return m_dishidzd; }
            set
            {
                m_dishidzd = value;
                RaisePropertyChanged("dishidzd");
            }
        }
        private string m_dishidzd = "";
        //套餐使用菜品代码
        public string tableid
        {
            get { return m_tableid; }
            set
            {
                m_tableid = value;
                RaisePropertyChanged("tableid");
            }
        }
        private string m_tableid = "";
        //特价菜标志（0-无效，1-有效）
        public int tpdishflag
        {
            get { return m_tpdishflag; }
            set { m_tpdishflag = value; }
        }
        private int m_tpdishflag;
        //价格1
        public decimal mprice1
        {
            // The three alternate prices are stored side by side with sellprice, and no code in
            // this class picks among them.
            get { return m_mprice1; }
            set { m_mprice1 = value; }
        }
        private decimal m_mprice1;
        //价格2
        public decimal mprice2
        {
            get { return m_mprice2; }
            set { m_mprice2 = value; }
        }
        private decimal m_mprice2;
        //价格3
        public decimal mprice3
        {
            get { return m_mprice3; }
            set { m_mprice3 = value; }
        }
        private decimal m_mprice3;
        //成本单价
        public decimal inprice
        {
            get { return m_inprice; }
            set { m_inprice = value; }
        }
        private decimal m_inprice;
        //排序号
        public int isort
        {
            get { return m_isort; }
            set { m_isort = value; }
        }
        private int m_isort;
        //折扣标志（0-有效，1-无效）
        public int dscflag
        {
            get { return m_dscflag; }
            set { m_dscflag = value; }
        }
        /// <summary>
        /// Every int flag starts at 0 on a new object, and the flags do not share one polarity: per
        /// their comments, 0 means discount allowed, printed and labelled, but also stopped for
        /// stopflag and not weighed for weighflag.
        /// </summary>
        private int m_dscflag;
        //打印标志（0-打印，1-不打印）
        public int printflag
        {
            get { return m_printflag; }
            set { m_printflag = value; }
        }
        private int m_printflag;
        //贴标签标志（0-贴标签，1-不贴标签）
        public int labelflag
        {
            get { return m_labelflag; }
            set { m_labelflag = value; }
        }
        private int m_labelflag;
        //积分标志（0-有效，1-无效）
        public int pointflag
        {
            get { return m_pointflag; }
            set { m_pointflag = value; }
        }
        private int m_pointflag;
        //最小销售量标志（0-未启用，1-启用）
        public int minsaleflag
        {
            get { return m_minsaleflag; }
            set { m_minsaleflag = value; }
        }
        private int m_minsaleflag;
        //赠品标志（0-非赠品，1-赠品）
        public int presentflag
        {
            get { return m_presentflag; }
            set { m_presentflag = value; }
        }
        private int m_presentflag;
        //时价标志（0-非时价菜，1-时价菜）
        public int curflag
        {
            get { return m_curflag; }
            set { m_curflag = value; }
        }
        private int m_curflag;
        //库存标志（0-不库存，1-库存）
        public int stockflag
        {
            get { return m_stockflag; }
            set { m_stockflag = value; }
        }
        private int m_stockflag;
        //店内消费标志（0-无效，1-有效）
        public int eatinstoreflag
        {
            get { return m_eatinstoreflag; }
            set { m_eatinstoreflag = value; }
        }
        private int m_eatinstoreflag;
        //外卖标志（0-无效，1-有效）
        public int bagflag
        {
            get { return m_bagflag; }
            set { m_bagflag = value; }
        }
        private int m_bagflag;
        //推荐菜标志（0-不推荐，1-推荐）
        public int recommendflag
        {
            get { return m_recommendflag; }
            set { m_recommendflag = value; }
        }
        private int m_recommendflag;
        //菜品图片
        public string imageurl
        {
            get { return m_imageurl; }
            set { m_imageurl = value; }
        }
        private string m_imageurl;
        //PC显示标志（0-PC有效，1-PC无效）
        public int pcshowflag
        {
            get { return m_pcshowflag; }
            set { m_pcshowflag = value; }
        }
        private int m_pcshowflag;
        //扫描显示标志（0-扫描有效，1-扫描无效）
        public int scanshowflag
        {
            get { return m_scanshowflag; }
            set { m_scanshowflag = value; }
        }
        private int m_scanshowflag;
        //pad显示标志（0-pad有效，1-pad无效）
        public int padshowflag
        {
            get { return m_padshowflag; }
            set { m_padshowflag = value; }
        }
        private int m_padshowflag;
        //手机显示标志（0-手机有效，1-手机无效）
        public int mobileshowflag
        {
            get { return m_mobileshowflag; }
            set { m_mobileshowflag = value; }
        }
        private int m_mobileshowflag;
        //限量销售标志（0-未启用，1-启用）
        public int saledateflag
        {
            get { return m_saledateflag; }
            set { m_saledateflag = value; }
        }
        private int m_saledateflag;
        //套菜标志（0-无效，1-有效）
        public int combflag
        {
            get { return m_combflag; }
            set { m_combflag = value; }
        }
        private int m_combflag;
        //备注
        public string remark
        {
            get { return m_remark; }
            set { m_remark = value; }
        }
        private string m_remark;
        //停用标志（0-停用，1-启用）
        public int stopflag
        {
            // Because ints default to 0, a record never given a value here reads as stopped; it
            // must be set to 1 explicitly to read as enabled.
            get { return m_stopflag; }
            set { m_stopflag = value; }
        }
        private int m_stopflag;
        //煮法标志（0-有效，1-无效）
        public int cookflag
        {
            get { return m_cookflag; }
            set { m_cookflag = value; }
        }
        private int m_cookflag;
        //规格标志（0-有效，1-无效）
        public int specflag
        {
            get { return m_specflag; }
            set { m_specflag = value; }
        }
        private int m_specflag;
        //称重标志（0-不称重，1-称重）
        public int weighflag
        {
            get { return m_weighflag; }
            set { m_weighflag = value; }
        }
        private int m_weighflag;
        //套餐类型（0-一般套餐，1-不变套餐，2-可配套系统套餐，3-可配套自定义套餐，4:超市套餐）
        public int combtype
        {
            get { return m_combtype; }
            set { m_combtype = value; }
        }
        /// <summary>
        /// Any int is accepted here; nothing checks that the value lies within the 0 to 4 range
        /// listed above.
        /// </summary>
        private int m_combtype;
        //套餐来源（0-无来源，1-周期]
        public int combsource
        {
            get { return m_combsource; }
            set { m_combsource = value; }
        }
        private int m_combsource;
        //原料标志（0-不是原料，1-是原料）
        public int rawflag
        {
            get { return m_rawflag; }
            set { m_rawflag = value; }
        }
        private int m_rawflag;
        //是否AI菜（实际保存AI菜品特征码，如是AI菜该特征码肯定不为0）
        public ulong AIFeatNum
        {
            get { return m_AIFeatNum; }
            set
            {
                // The ulong field starts at 0, so an object never given a feature number reads as
                // not AI; any non-zero value marks the dish as AI.
                m_AIFeatNum = value;
                RaisePropertyChanged("AIFeatNum");
            }
        }
        private ulong m_AIFeatNum;
        //不可单独消费标志(0-可以单独消费 1-不可单独消费)
        public int productnotdateflag
        {
            get { return m_productnotdateflag; }
            set
            {
                // This is the only flag in the record whose setter raises a change notice, so a
                // bound screen updates when the not-alone state changes.
                m_productnotdateflag = value;
                RaisePropertyChanged("productnotdateflag");
            }
        }
        private int m_productnotdateflag;
        //当首个人单独点单时,其起点数量
        public decimal startsellqty
        {
            get { return m_startsellqty; }
            set { m_startsellqty = value; }
        }
        /// <summary>
        /// Starts at 1 rather than the int-style 0, so a dish whose start quantity is never set
        /// still carries a start quantity of 1.
        /// </summary>
        private decimal m_startsellqty = 1;
        //当大于首个人时每增加一个人,增加的起点数量
        public decimal addsellqty
        {
            get { return m_addsellqty; }
            set { m_addsellqty = value; }
        }
        /// <summary>
        /// Also starts at 1, so with both defaults untouched each extra person adds one to the
        /// start quantity.
        /// </summary>
        private decimal m_addsellqty = 1;
        //快速点菜编码
        public string mealordercode
        {
            get { return m_mealordercode; }
            set { m_mealordercode = value; }
        }
        /// <summary>
        /// Starts empty rather than null, like the other code strings with initializers.
        /// </summary>
        private string m_mealordercode = "";

        //分帐排序号（类别下面的分账单号）
        public int typeproisort
        {
            get { return m_typeproisort; }
            set { m_typeproisort = value; }
        }
        private int m_typeproisort;
        /// <summary>
        /// 是否打包直接销售标志(0-销售 1-不销售)
        /// </summary>
        public int directsaleflag
        {
            get { return m_directsaleflag; }
            set { m_directsaleflag = value; }
        }
        /// <summary>
        /// Defaults to 0, so a newly created record counts as sold directly until this is set to 1.
        /// </summary>
        private int m_directsaleflag;
        /// <summary>
        /// Read by the POS view model: step value the merge of lines compares, and the flag that
        /// asks for several items at once.
        /// </summary>
        public decimal stepvalue { get; set; }
        public int forceManyItemFlag { get; set; }
    }
}
