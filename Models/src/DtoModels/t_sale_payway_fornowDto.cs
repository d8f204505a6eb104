/*
 * Holds one payment line recorded against a pending sale. It carries the payment method, the
 * amounts paid, received and given as change, a rate, member and voucher details, and
 * mobile-payment trade and refund references. Every property is a plain get/set over its private
 * field, with no validation and no change notification, so callers may fill it in any order. The
 * only derived value is paystatusText, which is recomputed from paystatus on every read. The class
 * is marked Serializable, so every private field travels with a serialized copy.
 */
using System;
namespace Models.DtoModels
{
    /// <summary>
    /// 预销售支付明细表
    /// 
    /// </summary>	
    [Serializable]
    public partial class t_sale_payway_fornowDto:BaseModel
    {
        #region model类型

        /// <summary>
        /// The parameterless constructor leaves each field at its initializer or default: numbers
        /// at 0, strings at null and paystatus at 1.
        /// </summary>
        public t_sale_payway_fornowDto()
        {
        }

        #endregion

        #region Model
        private int _spid;
        private int _sid;
        private string _saleid;
        private string _fornowid;
        private string _payid;
        private string _payname;
        /// <summary>
        /// The amounts are decimal, so sums and differences of payment lines stay exact in base-10
        /// money arithmetic; each one starts at 0.
        /// </summary>
        private decimal _payamt;
        private decimal _rate;
        private decimal _rramt;
        private decimal _changeamt;
        private string _vipid;
        private string _vipno;
        private string _vipname;
        private string _voucher;
        private decimal _faceamt;
        private string _wxtrade;
        private string _wxrefund;
        private string _wxclientid;
        /// <summary>
        /// vipnowmoney is stored as given, and nothing in this class updates it when payamt
        /// changes.
        /// </summary>
        private decimal _vipnowmoney;
        private string _list;
        /// <summary>
        /// paystatus starts at 1, so a freshly built row reports 已支付 (paid) through paystatusText
        /// until it is set otherwise.
        /// </summary>
        private int _paystatus = 1;
        private string _remark;
        private string _terminalsn;
        private string _onlyid;
        public int spid
        {
            set { _spid = value; }
            get { return _spid; }
        }

        public int sid
        {
            set { _sid = value; }
            get { return _sid; }
        }

        public string saleid
        {
            set { _saleid = value; }
            get { return _saleid; }
        }

        public string fornowid
        {
            set { _fornowid = value; }
            get { return _fornowid; }
        }

        public string payid
        {
            set { _payid = value; }
            get { return _payid; }
        }

        public string payname
        {
            set { _payname = value; }
            get { return _payname; }
        }

        public decimal payamt
        {
            set { _payamt = value; }
            get { return _payamt; }
        }

        public decimal rate
        {
            set { _rate = value; }
            get { return _rate; }
        }

        public decimal rramt
        {
            set { _rramt = value; }
            get { return _rramt; }
        }

        /// <summary>
        /// changeamt is stored on its own, because no property here derives change from payamt and
        /// rramt; the caller keeps the three values consistent.
        /// </summary>
        public decimal changeamt
        {
            set { _changeamt = value; }
            get { return _changeamt; }
        }

        public string vipid
        {
            set { _vipid = value; }
            get { return _vipid; }
        }

        public string vipno
        {
            set { _vipno = value; }
            get { return _vipno; }
        }

        public string vipname
        {
            set { _vipname = value; }
            get { return _vipname; }
        }

        public string voucher
        {
            set { _voucher = value; }
            get { return _voucher; }
        }

        public decimal faceamt
        {
            set { _faceamt = value; }
            get { return _faceamt; }
        }

        public string wxtrade
        {
            set { _wxtrade = value; }
            get { return _wxtrade; }
        }

        public string wxrefund
        {
            set { _wxrefund = value; }
            get { return _wxrefund; }
        }

        public string wxclientid
        {
            set { _wxclientid = value; }
            get { return _wxclientid; }
        }

        public decimal vipnowmoney
        {
            set { _vipnowmoney = value; }
            get { return _vipnowmoney; }
        }

        public string list
        {
            set { _list = value; }
            get { return _list; }
        }

        public int paystatus
        {
            set { _paystatus = value; }
            get { return _paystatus; }
        }
        /// <summary>
        /// Only the value 1 gives 已支付 (paid), and every other value, including 0 and negatives,
        /// gives 未支付 (unpaid). The paystatus setter raises no notification, so a binding on this
        /// text is not told when paystatus changes.
        /// </summary>
        public virtual string paystatusText
        {
            get
            {
                if (paystatus == 1)
                {
                    return "已支付";
                }
                else
                {
                    return "未支付";
                }
            }
        }

        public string remark
        {
            set { _remark = value; }
            get { return _remark; }
        }

        public string terminalsn
        {
            set { _terminalsn = value; }
            get { return _terminalsn; }
        }

        public string onlyid
        {
            set { _onlyid = value; }
            get { return _onlyid; }
        }
        #endregion
    }
}
