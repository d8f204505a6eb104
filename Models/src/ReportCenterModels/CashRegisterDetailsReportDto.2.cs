/*
 * Holds one row of a cash register detail report as a plain data object derived from BaseModel.
 * Each value sits in a private field behind a public property. The getter returns the field, and
 * the setter stores the incoming value unchanged, with no checks, conversion or change
 * notification. Nothing ties the fields together, so callers may fill and read them in any order.
 * Any rule linking them must be kept by the code that builds the object.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.ReportCenterModels
{
    /// <summary>
    /// Unset members keep their type defaults. Strings stay null, the three decimal amounts stay 0,
    /// and both DateTime values stay DateTime.MinValue, so a reader cannot tell a missing amount
    /// from a real zero or a missing date from the earliest possible one.
    /// </summary>
    public class CashRegisterDetailsReportDto : BaseModel
    {
        /// <summary>
        /// 商铺ID
        /// </summary>
        private string _sid;
        /// <summary>
        /// Together with spid, this places the row. Both are free text here and are not checked
        /// against each other or against any list.
        /// </summary>
        public string sid
        {
            get
            {
                return this._sid;
            }
            set
            {
                this._sid = value;
            }
        }
        /// <summary>
        /// 门店ID
        /// </summary>
        private string _spid;
        public string spid
        {
            get
            {
                return this._spid;
            }
            set
            {
                this._spid = value;
            }
        }
        /// <summary>
        /// 营业员
        /// </summary>
        private string _saleid;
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
        /// 单据类型
        /// </summary>
        private string _billtype;
        public string billtype
        {
            get
            {
                return this._billtype;
            }
            set
            {
                this._billtype = value;
            }
        }
        /// <summary>
        /// 台位
        /// </summary>
        private string _tableid;
        /// <summary>
        /// tableid and tablename are set separately. The name is not looked up from the id, and the
        /// two can disagree if only one is filled.
        /// </summary>
        public string tableid
        {
            get
            {
                return this._tableid;
            }
            set
            {
                this._tableid = value;
            }
        }
        /// <summary>
        /// 台位名称
        /// </summary>
        private string _tablename;
        public string tablename
        {
            get
            {
                return this._tablename;
            }
            set
            {
                this._tablename = value;
            }
        }
        /// <summary>
        /// 会员编号
        /// </summary>
        private string _vipno;
        public string vipno
        {
            get
            {
                return this._vipno;
            }
            set
            {
                this._vipno = value;
            }
        }
        /// <summary>
        /// 会员电话
        /// </summary>
        private string _vipmobile;
        public string vipmobile
        {
            get
            {
                return this._vipmobile;
            }
            set
            {
                this._vipmobile = value;
            }
        }
        /// <summary>
        /// 支付方式
        /// </summary>
        private string _payid;
        public string payid
        {
            get
            {
                return this._payid;
            }
            set
            {
                this._payid = value;
            }
        }
        /// <summary>
        /// 收银员
        /// </summary>
        private string _payname;
        public string payname
        {
            get
            {
                return this._payname;
            }
            set
            {
                this._payname = value;
            }
        }
        /// <summary>
        /// 金额
        /// </summary>
        private decimal _amt;
        /// <summary>
        /// amt, dscamt and payment are independent decimals, and no setter computes one from the
        /// others. For example, amt 100 with dscamt 10 leaves payment at whatever was assigned, not
        /// 90.
        /// </summary>
        public decimal amt
        {
            get
            {
                return this._amt;
            }
            set
            {
                this._amt = value;
            }
        }
        /// <summary>
        /// 折扣
        /// </summary>
        private decimal _dscamt;
        public decimal dscamt
        {
            get
            {
                return this._dscamt;
            }
            set
            {
                this._dscamt = value;
            }
        }
        /// <summary>
        /// 实收金额
        /// </summary>
        private decimal _payment;
        public decimal payment
        {
            get
            {
                return this._payment;
            }
            set
            {
                this._payment = value;
            }
        }
        /// <summary>
        /// 收款台
        /// </summary>
        private string _cashid;
        /// <summary>
        /// cashid and cashname, like serverid and servername, form id and name pairs that are
        /// filled independently. Neither setter fills or checks its partner.
        /// </summary>
        public string cashid
        {
            get
            {
                return this._cashid;
            }
            set
            {
                this._cashid = value;
            }
        }
        /// <summary>
        /// 点菜员
        /// </summary>
        private string _serverid;
        public string serverid
        {
            get
            {
                return this._serverid;
            }
            set
            {
                this._serverid = value;
            }
        }
        /// <summary>
        /// 点菜员名
        /// </summary>
        private string _servername;
        public string servername
        {
            get
            {
                return this._servername;
            }
            set
            {
                this._servername = value;
            }
        }
        /// <summary>
        /// 收银员名
        /// </summary>
        private string _cashname;
        public string cashname
        {
            get
            {
                return this._cashname;
            }
            set
            {
                this._cashname = value;
            }
        }
        /// <summary>
        /// 业务日期
        /// </summary>
        private System.DateTime _billdate;
        /// <summary>
        /// billdate and createtime are two separate DateTime values. Nothing here compares them or
        /// keeps them on the same day.
        /// </summary>
        public System.DateTime billdate
        {
            get
            {
                return this._billdate;
            }
            set
            {
                this._billdate = value;
            }
        }
        /// <summary>
        /// 也就是来客数 交款是 N0
        /// </summary>
        private string _status;
        /// <summary>
        /// This is held as a string, so whatever count or code the comment above describes is
        /// neither parsed nor range checked here. A caller that needs a number must convert it and
        /// handle null or non-numeric text.
        /// </summary>
        public string status
        {
            get
            {
                return this._status;
            }
            set
            {
                this._status = value;
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        private string _remark;
        public string remark
        {
            get
            {
                return this._remark;
            }
            set
            {
                this._remark = value;
            }
        }
        /// <summary>
        /// 单据时间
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
    }
}
