/*
 * Carries one line of a product royalty report: a dish and its category, the sale and producing
 * store, the staff member, and the price, quantity and amounts. It derives from BaseModel, and
 * each property simply reads or writes its private field, with no checks or change notification.
 * No member computes another, so callers must set every value they want to read back.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.ReportCenterModels
{
    /// <summary>
    /// Unset strings stay null, the decimals stay 0 and createtime stays DateTime.MinValue.
    /// </summary>
    public class ProductRoyaltyReportDto : BaseModel
    {
        /// <summary>
        /// 出品时间
        /// </summary>
        private DateTime _createtime;
        public DateTime createtime
        {
            get
            {
                return this._createtime;
            }
            set
            {
                this._createtime = value;
            }
        }
        /// <summary>
        /// 菜品分类
        /// </summary>
        private string _typename;
        /// <summary>
        /// typename and typeid describe the same category from two sides but are set on their own.
        /// Filling one does not fill or check the other.
        /// </summary>
        public string typename
        {
            get
            {
                return this._typename;
            }
            set
            {
                this._typename = value;
            }
        }
        /// <summary>
        /// 单据号
        /// </summary>
        private string _billno;
        public string billno
        {
            get
            {
                return this._billno;
            }
            set
            {
                this._billno = value;
            }
        }
        /// <summary>
        /// 营业员
        /// </summary>
        private string _saleid;
        /// <summary>
        /// saleid and salesname form an id and name pair that is filled independently, with nothing
        /// keeping them consistent.
        /// </summary>
        public string saleid
        {
            get
            {
                return this._saleid;
            }
            set
            {
                this._saleid = value;
            }
        }
        /// <summary>
        /// 营业员姓名
        /// </summary>
        private string _salesname;
        public string salesname
        {
            get
            {
                return this._salesname;
            }
            set
            {
                this._salesname = value;
            }
        }
        /// <summary>
        /// 门店名称
        /// </summary>
        private string _storename;
        public string storename
        {
            get
            {
                return this._storename;
            }
            set
            {
                this._storename = value;
            }
        }
        /// <summary>
        /// 出品门店
        /// </summary>
        private string _spec;
        /// <summary>
        /// spec holds the producing store next to specname. It is separate from storename, so a row
        /// can name one store for the sale and another for production.
        /// </summary>
        public string spec
        {
            get
            {
                return this._spec;
            }
            set
            {
                this._spec = value;
            }
        }
        /// <summary>
        /// 出品门店名称
        /// </summary>
        private string _specname;
        public string specname
        {
            get
            {
                return this._specname;
            }
            set
            {
                this._specname = value;
            }
        }
        /// <summary>
        /// 单位
        /// </summary>
        private string _unit;
        public string unit
        {
            get
            {
                return this._unit;
            }
            set
            {
                this._unit = value;
            }
        }
        /// <summary>
        /// 订单金额
        /// </summary>
        private decimal _rramt;
        /// <summary>
        /// rramt, sellprice and qty are stored as given, and rramt is not computed from sellprice
        /// times qty. A price of 12.50 and a quantity of 2 do not make rramt 25 unless the caller
        /// sets it.
        /// </summary>
        public decimal rramt
        {
            get
            {
                return this._rramt;
            }
            set
            {
                this._rramt = value;
            }
        }
        /// <summary>
        /// 单价
        /// </summary>
        private decimal _sellprice;
        public decimal sellprice
        {
            get
            {
                return this._sellprice;
            }
            set
            {
                this._sellprice = value;
            }
        }
        /// <summary>
        /// 数量
        /// </summary>
        private decimal _qty;
        public decimal qty
        {
            get
            {
                return this._qty;
            }
            set
            {
                this._qty = value;
            }
        }
        /// <summary>
        /// 菜品名称
        /// </summary>
        private string _productname;
        public string productname
        {
            get
            {
                return this._productname;
            }
            set
            {
                this._productname = value;
            }
        }
        /// <summary>
        /// 菜品类别
        /// </summary>
        private string _typeid;
        public string typeid
        {
            get
            {
                return this._typeid;
            }
            set
            {
                this._typeid = value;
            }
        }
        /// <summary>
        /// 折后金额
        /// </summary>
        private string _saleductamt;
        /// <summary>
        /// Unlike the other amounts, this one is a string, so it takes no decimal arithmetic here.
        /// A caller summing it must parse it and handle null or non-numeric text.
        /// </summary>
        public string saleductamt
        {
            get
            {
                return this._saleductamt;
            }
            set
            {
                this._saleductamt = value;
            }
        }
    }
}
