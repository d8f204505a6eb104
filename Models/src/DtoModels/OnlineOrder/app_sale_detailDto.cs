/*
 * Holds one line of an online sale order as a bindable record, mostly plain get/set values with no
 * logic of their own. Only the attribute text has behaviour: setting property also switches
 * propertyVisibility, so a view bound to both shows the attribute line only when it has visible
 * characters. Each row can nest further rows of the same type in combList and cooking entries in
 * cookList, and both stay null until assigned.
 */
using System.Collections.Generic;

namespace Models.DtoModels.OnlineOrder
{
    /// <summary>
    /// Change notifications go through RaisePropertyChanged from BaseModel, and only property and
    /// propertyVisibility call it, so changes to the other members are not announced by this class.
    /// </summary>
    public class app_sale_detailDto: BaseModel
    {
        private string _productid;//商品

        public string productid
        {
            get { return _productid; }
            set { _productid = value; }
        }
        private decimal? _roundamt;//取整

        public decimal? roundamt
        {
            get { return _roundamt; }
            set { _roundamt = value; }
        }
        private decimal? _inprice;

        public decimal? inprice
        {
            get { return _inprice; }
            set { _inprice = value; }
        }
        private decimal? _discount;

        public decimal? discount
        {
            get { return _discount; }
            set { _discount = value; }
        }
        private string _remark; //备注

        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
        /// Backing field for property; assigning it directly leaves propertyVisibility unchanged
        /// and raises no notification.
        /// </summary>
        public string m_property;
        public string presentname { get; set; }//赠品菜名

        public string property
        {
            get { return m_property; }
            // The field is stored first, then visibility is set, which raises its own notification
            // before "property" is raised. Null, empty or whitespace-only text such as "  "
            // collapses the row, while "spicy" makes it visible.
            set
            {
                m_property = value;
                if (string.IsNullOrWhiteSpace(value))
                {
                    propertyVisibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    propertyVisibility = System.Windows.Visibility.Visible;
                }
                RaisePropertyChanged("property");
            }
        }
        public System.Windows.Visibility propertyVisibility
        {
            get { return m_propertyVisibility; }
            set
            {
                m_propertyVisibility = value;
                RaisePropertyChanged("propertyVisibility");
            }
        }
        /// <summary>
        /// Starts as Collapsed, so a row whose property is never set stays hidden.
        /// </summary>
        public System.Windows.Visibility m_propertyVisibility = System.Windows.Visibility.Collapsed;

        public int spid { get; set; }

        /// <summary>
        /// 操作额
        /// </summary>
        public string operamt { get; set; }
        public string spec { get; set; }
        private List<app_sale_detailDto> _combList;

        /// <summary>
        /// Holds nested detail rows of this same type; it is never created here, so code that reads
        /// it must allow for null.
        /// </summary>
        public List<app_sale_detailDto> combList
        {
            get { return _combList; }
            set { _combList = value; }
        }
        public int sid { get; set; }

        /// <summary>
        /// 套餐标志
        /// </summary>
        public string combflag { get; set; }

        /// <summary>
        /// 套餐商品
        /// </summary>
        public string combproductid { get; set; }

        /// <summary>
        /// 售价
        /// </summary>
        public decimal? sellprice { get; set; } //售价

        public string cooktext { get; set; }

        public string typeid { get; set; }

        public string presentid { get; set; }
        public decimal? saleductamt { get; set; }
        public int id { get; set; }

        public string barcode { get; set; }

        public string helpcode { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public string seq { get; set; }
        /// <summary>
        /// Also never created here, so it stays null until a caller assigns a list.
        /// </summary>
        public List<app_sale_cookDto> cookList { get; set; }

        public int presentflag { get; set; }

        public string combid { get; set; }
        public string createtime { get; set; }

        /// <summary>
        /// 套餐明细组号
        /// </summary>
        public string combgroupid { get; set; }
        /// <summary>
        /// 吊牌价
        /// </summary>
        public decimal? rrprice { get; set; }

        public decimal? mprice1 { get; set; }
        public decimal? cookaddamt { get; set; }
        public int signtype { get; set; }
        public decimal? mprice3 { get; set; }
        public decimal? mprice2 { get; set; }
        public string onlyid { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string unit { get; set; }
        public decimal? rramt { get; set; }
        public decimal? presentprice { get; set; }
        /// <summary>
        /// Not nullable, so an unset quantity reads as 0 rather than null, unlike the nullable
        /// price and amount fields.
        /// </summary>
        public decimal qty { get; set; }
        public string name { get; set; }

        /// <summary>
        /// 操作类型
        /// </summary>
        public string opertype { get; set; }
        public string billno { get; set; }
        public string productno { get; set; }
        public string typename { get; set; }
        public string specid { get; set; }
        public string specname { get; set; }
        public int specpriceflag { get; set; }
        public int bxxpxxflag { get; set; }
    }
}
