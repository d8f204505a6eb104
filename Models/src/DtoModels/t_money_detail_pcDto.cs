/*
 * Records one payment taken against a bill: the bill number, the customer's id, card number and
 * name, the payment method's id and display name, the amount taken and the change given, the
 * business type, the operator and the time. Unlike the other records, it neither derives from
 * BaseModel nor is marked [Serializable], so it has no change notification for bound screens.
 * Every property simply stores and returns its value.
 */
using System;

namespace Models.DtoModels
{
    public class t_money_detail_pcDto
    {
        /// <summary>
        /// 连锁企业ID Int 4
        /// </summary>
        private int _spid;

        /// <summary>
        /// 连锁企业ID Int 4
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        /// <summary>
        /// 连锁店铺ID Int 4
        /// </summary>
        private int _sid;

        /// <summary>
        /// 连锁店铺ID Int 4
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        /// <summary>
        /// 餐饮单号 NVarChar 200
        /// </summary>
        private string _billno;

        /// <summary>
        /// 餐饮单号 NVarChar 200
        /// </summary>
        public string billno
        {
            // billno ties this payment to its bill by text. Nothing here stops several payment
            // records from sharing one billno, so a bill paid by two methods can be held as two
            // records.
            get { return _billno; }
            set { _billno = value; }
        }

        /// <summary>
        /// 顾客ID NVarChar 200
        /// </summary>
        private string _vipid;

        /// <summary>
        /// 顾客ID NVarChar 200
        /// </summary>
        public string vipid
        {
            // vipid, vipno and vipname all start null, and none is ever filled from or checked
            // against the others.
            get { return _vipid; }
            set { _vipid = value; }
        }

        /// <summary>
        /// 顾客卡号 NVarChar 200
        /// </summary>
        private string _vipno;

        /// <summary>
        /// 顾客卡号 NVarChar 200
        /// </summary>
        public string vipno
        {
            get { return _vipno; }
            set { _vipno = value; }
        }

        /// <summary>
        /// 顾客名称 NVarChar 65535
        /// </summary>
        private string _vipname;

        /// <summary>
        /// 顾客名称 NVarChar 65535
        /// </summary>
        public string vipname
        {
            get { return _vipname; }
            set { _vipname = value; }
        }

        /// <summary>
        /// 支付方式ID NVarChar 200
        /// </summary>
        private string _payid;

        /// <summary>
        /// 支付方式ID NVarChar 200
        /// </summary>
        public string payid
        {
            get { return _payid; }
            set { _payid = value; }
        }

        /// <summary>
        /// 支付方式 NVarChar 65535
        /// </summary>
        private string _payname;

        /// <summary>
        /// 支付方式 NVarChar 65535
        /// </summary>
        public string payname
        {
            get { return _payname; }
            set { _payname = value; }
        }

        /// <summary>
        /// 收银额 Decimal 17
        /// </summary>
        private decimal _rramt;

        /// <summary>
        /// 收银额 Decimal 17
        /// </summary>
        public decimal rramt
        {
            // rramt and givemoney are decimals, so an amount such as 0.10 is stored exactly rather
            // than as a binary floating-point approximation. No sign or scale check is made, and
            // both read 0 until set.
            get { return _rramt; }
            set { _rramt = value; }
        }

        /// <summary>
        /// 找零金额 Decimal 17
        /// </summary>
        private decimal _givemoney;

        /// <summary>
        /// 找零金额 Decimal 17
        /// </summary>
        public decimal givemoney
        {
            get { return _givemoney; }
            set { _givemoney = value; }
        }

        /// <summary>
        /// 经营类型 Int 4
        /// </summary>
        private int _itype;

        /// <summary>
        /// 经营类型 Int 4
        /// </summary>
        public int itype
        {
            // itype is a plain code with no range check; 0 is what an unassigned record holds.
            get { return _itype; }
            set { _itype = value; }
        }

        /// <summary>
        /// 营业员ID NVarChar 200
        /// </summary>
        private string _operid;

        /// <summary>
        /// 营业员ID NVarChar 200
        /// </summary>
        public string operid
        {
            get { return _operid; }
            set { _operid = value; }
        }

        /// <summary>
        /// 营业员名称 NVarChar 200
        /// </summary>
        private string _opername;

        /// <summary>
        /// 营业员名称 NVarChar 200
        /// </summary>
        public string opername
        {
            get { return _opername; }
            set { _opername = value; }
        }

        /// <summary>
        /// 经营时间 DateTime 8 字段默认值: getdate() 
        /// </summary>
        private DateTime _createtime;

        /// <summary>
        /// 经营时间 DateTime 8 字段默认值: getdate() 
        /// </summary>
        public DateTime createtime
        {
            // The column default noted above is not applied by this class: a new instance holds
            // DateTime.MinValue until a caller or deserializer assigns a time, and the value keeps
            // whatever DateTimeKind it was given.
            get { return _createtime; }
            set { _createtime = value; }
        }
    }
}
