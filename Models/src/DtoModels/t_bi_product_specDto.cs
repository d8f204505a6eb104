/*
 * Holds one size of a dish, tied to a dish by productid and to a store by sid, with its own cost,
 * selling and alternate prices and remaining stock. Only specname, sellprice and leftqty call
 * RaisePropertyChanged when set; every other setter just stores the value, and no setter checks
 * its input.
 */
using System;

namespace Models.DtoModels
{
    //产品规格表
    [Serializable]
    public class t_bi_product_specDto : BaseModel
    {
        //规格内码
        public int spid
        {
            get { return m_spid; }
            set { m_spid = value; }
        }
        private int m_spid;
        //门店内码
        public int sid
        {
            get { return m_sid; }
            set { m_sid = value; }
        }
        private int m_sid;
        //菜品代码
        public string productid
        {
            get { return m_productid; }
            set { m_productid = value; }
        }
        /// <summary>
        /// Carries the same dish code as the productid field of t_bi_productDto, but here it starts
        /// null rather than empty and raises no change notice.
        /// </summary>
        private string m_productid;
        //规格代码
        public string specid
        {
            get { return m_specid; }
            set { m_specid = value; }
        }
        private string m_specid;
        //规格名称
        public string specname
        {
            get { return m_specname; }
            set {
                m_specname = value;
                RaisePropertyChanged("specname");
            }
        }
        private string m_specname;
        //成本单价
        public decimal inprice
        {
            get { return m_inprice; }
            set { m_inprice = value; }
        }
        private decimal m_inprice;
        //单价
        public decimal sellprice
        {
            get { return m_sellprice; }
            set {
                m_sellprice = value;
                // The price changes are announced so that a bound screen picks up the new size
                // price at once; mprice1 to mprice3 below change without notice.
                RaisePropertyChanged("sellprice"); 
            }
        }
        private decimal m_sellprice;
        //当前剩余量
        public decimal leftqty
        {
            get { return m_leftqty; }
            set {
                m_leftqty = value;
                RaisePropertyChanged("leftqty");
            }
        }
        private decimal m_leftqty;
        //价格1
        public decimal mprice1
        {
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
        //默认规格（0-默认，1-非默认）
        public int defsizeflag
        {
            get { return m_defsizeflag; }
            set { m_defsizeflag = value; }
        }
        /// <summary>
        /// The int default of 0 means a newly created size counts as the default size, so several
        /// new sizes for one dish would all read as default until each is set to 1.
        /// </summary>
        private int m_defsizeflag;
    }
}
