/*
 * Defines two record types. The first is a product-spec row, keyed by productid and specid, with
 * its own prices and stock; it works like the product record, with plain backing fields and change
 * notification only from specname, sellprice and leftqty. The second is a reason entry, where
 * setting typeid also fills typename with a fixed label for each known code. That is the only
 * place here where setting one property changes another, so the order in which callers assign
 * typeid and typename decides which label remains.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// t_bi_product_spec
    /// </summary>
    [Serializable]
    public class t_bi_product_specDto : BaseModel
    {
        #region Model
        private int _spid;
        private int _sid;
        private string _productid;
        private string _specid;
        private string _specname;
        private decimal _inprice;
        private decimal _sellprice;
        private decimal _leftqty;
        private decimal _mprice1;
        private decimal _mprice2;
        private decimal _mprice3;
        /// <summary>
        /// spid
        /// </summary>		
        public int spid
        {
            set { this._spid = value; }
            get { return this._spid; }
        }
        /// <summary>
        /// sid
        /// </summary>		
        public int sid
        {
            set { this._sid = value; }
            get { return this._sid; }
        }
        /// <summary>
        /// productid
        /// </summary>		
        public string productid
        {
            set { this._productid = value; }
            get { return this._productid; }
        }
        /// <summary>
        /// specid
        /// </summary>		
        public string specid
        {
            set { this._specid = value; }
            get { return this._specid; }
        }
        /// <summary>
        /// specname
        /// </summary>		
        public string specname
        {
            // specname notifies on every assignment, while spid, sid, productid, specid and
            // inprice do not.
            set
            {
                this._specname = value;
                RaisePropertyChanged("specname");
            }
            get { return this._specname; }
        }
        /// <summary>
        /// inprice
        /// </summary>		
        public decimal inprice
        {
            set { this._inprice = value; }
            get { return this._inprice; }
        }
        /// <summary>
        /// sellprice
        /// </summary>		
        public decimal sellprice
        {
            set
            {
                this._sellprice = value;
                RaisePropertyChanged("sellprice");
            }
            get { return this._sellprice; }
        }
        /// <summary>
        /// leftqty
        /// </summary>		
        public decimal leftqty
        {
            set
            {
                this._leftqty = value;
                RaisePropertyChanged("leftqty");
            }
            get { return this._leftqty; }
        }
        /// <summary>
        /// mprice1
        /// </summary>		
        public decimal mprice1
        {
            // Stores without notifying, like mprice2 and mprice3 and unlike sellprice.
            set
            {
                this._mprice1 = value;

            }
            get { return this._mprice1; }
        }
        /// <summary>
        /// mprice2
        /// </summary>		
        public decimal mprice2
        {
            set { this._mprice2 = value; }
            get { return this._mprice2; }
        }
        /// <summary>
        /// mprice3
        /// </summary>		
        public decimal mprice3
        {
            set { this._mprice3 = value; }
            get { return this._mprice3; }
        }
        #endregion Model

    }

    /// <summary>
    /// 原因表
    /// </summary>
    public class t_bi_reason_infoDto : BaseModel
    {
        #region Model
        /// <summary>
        /// Unlike the spec class, this type has no [Serializable] attribute, and that attribute is
        /// not inherited, so binary serialization that requires it rejects instances of this type.
        /// </summary>
        private int _spid;
        private int _sid;
        private string _code;
        private string _value;
        private string _typeid;
        private string _typename;
        /// <summary>
        /// spid
        /// </summary>		
        public int spid
        {
            set { this._spid = value; }
            get { return this._spid; }
        }
        /// <summary>
        /// sid
        /// </summary>		
        public int sid
        {
            set { this._sid = value; }
            get { return this._sid; }
        }
        /// <summary>
        /// code
        /// </summary>		
        public string code
        {
            set { this._code = value; }
            get { return this._code; }
        }
        /// <summary>
        /// value
        /// </summary>		
        public string value
        {
            set { this._value = value; }
            get { return this._value; }
        }
        /// <summary>
        /// type
        /// </summary>		
        public string typeid
        {
            set
            {
                // The raw code is stored first and then matched by exact, case-sensitive
                // comparison: "inwh" sets typename to 入库类型, and "netsales" sets it to 网销订单. Any
                // other value, including null or "Sales", leaves typename as it was, so an earlier
                // label can survive a change of typeid.
                this._typeid = value;
                if (value == "sales")
                {
                    // Each branch writes through the typename property, whose setter does not
                    // notify, and the typeid setter does not notify either, so a derived label is
                    // never announced.
                    this.typename = "退货类型";
                }
                else if (value == "inwh")
                {
                    typename = "入库类型";
                }
                else if (value == "outwh")
                {
                    typename = "出库类型";
                }
                else if (value == "payout")
                {
                    typename = "其它支出";
                }
                else if (value == "payoutper")
                {
                    typename = "借支类型";
                }
                else if (value == "checksales")
                {
                    typename = "挂单类型";
                }
                else if (value == "netsales")
                {
                    typename = "网销订单";
                }
            }
            get { return this._typeid; }
        }
        /// <summary>
        /// Assigning typename after typeid overrides the derived label. Assigning it before is
        /// overwritten whenever typeid matches one of the seven codes.
        /// </summary>
        public string typename
        {
            get { return _typename; }
            set { _typename = value; }
        }
        #endregion Model
    }
}
