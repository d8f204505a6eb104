/*
 * Represents one row of the member bill balance report, shown in a selectable list and marked
 * serializable. Most properties are plain stored values with no change notification, so a bound
 * grid only refreshes for IsSelected and the two text amount fields. Entering payment or gift text
 * also updates the matching decimal. This keeps the typed text and the numeric value in step, but
 * only in that direction.
 */
using System;

namespace Models.ReportModels
{
    /// <summary>
    /// 会员账单结余查询model
    /// </summary>
   [Serializable]
    public class VipBillSettleDetailModel : NotificationObject
    {
        /// <summary>
        /// IsSelected notifies on change, so a checkbox column and any code watching selection see
        /// each toggle.
        /// </summary>
        private bool _IsSelected;
        /// <summary>
        /// 选中标记
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                _IsSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }
        /// <summary>
        /// The setters for this and the columns below raise no notification, so changing them after
        /// the row is shown does not refresh a bound view.
        /// </summary>
        private int _PAGE_ROW_NUMBER;
        /// <summary>
        /// 行号
        /// </summary>
        public int PAGE_ROW_NUMBER
        {
            get { return _PAGE_ROW_NUMBER; }
            set { _PAGE_ROW_NUMBER = value; }
        }
        private string _storename;
        /// <summary>
        /// 门店名称
        /// </summary>
        public string storename
        {
            get { return _storename; }
            set { _storename = value; }
        }
        private string _vipno;
        /// <summary>
        /// 会员号
        /// </summary>
        public string vipno
        {
            get { return _vipno; }
            set { _vipno = value; }
        }

        private string _vipname;
        /// <summary>
        /// 姓名
        /// </summary>
        public string vipname
        {
            get { return _vipname; }
            set { _vipname = value; }
        }
        private string _typeid;
        /// <summary>
        /// 卡类型编码
        /// </summary>
        public string typeid
        {
            get { return _typeid; }
            set { _typeid = value; }
        }
        private string _typename;
        /// <summary>
        /// 卡类型
        /// </summary>
        public string typename
        {
            get { return _typename; }
            set { _typename = value; }
        }
        private string _mobile;
        /// <summary>
        /// 手机号
        /// </summary>
        public string mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }
        private string _createtime;
        /// <summary>
        /// 日期
        /// </summary>
        public string createtime
        {
            get { return _createtime; }
            set { _createtime = value; }
        }
        private string _billid;
        /// <summary>
        /// 单据id
        /// </summary>
        public string billid
        {
            get { return _billid; }
            set { _billid = value; }
        }
        private string _billno;
        /// <summary>
        /// 单号
        /// </summary>
        public string billno
        {
            get { return _billno; }
            set { _billno = value; }
        }
        /// <summary>
        /// The amount is kept as text while orderamt is a decimal, so summing across rows needs
        /// parsing here but not for orderamt.
        /// </summary>
        private string _billamt;
        /// <summary>
        /// 金额
        /// </summary>
        public string billamt
        {
            get { return _billamt; }
            set { _billamt = value; }
        }
        private decimal _orderamt;
        /// <summary>
        /// 消费
        /// </summary>
        public decimal orderamt
        {
            get { return _orderamt; }
            set { _orderamt = value; }
        }
        private string _salesname;
        /// <summary>
        /// 经手人
        /// </summary>
        public string salesname
        {
            get { return _salesname; }
            set { _salesname = value; }
        }
        /// <summary>
        /// payamt is set by payamtText; assigning it directly does not update payamtText and raises
        /// no notification, so the two can differ.
        /// </summary>
        private decimal _payamt;
        /// <summary>
        /// 充值
        /// </summary>
        public decimal payamt
        {
            get { return _payamt; }
            set { _payamt = value; }
        }
        private string _payamtText;
        /// <summary>
        /// 付款
        /// </summary>
        public string payamtText
        {
            get { return _payamtText; }
            set
            {
                // The text is stored first and then parsed with the current culture. When parsing
                // fails, as for null, empty or "abc", TryParse leaves amt at 0, so payamt becomes
                // 0. In a culture with a dot decimal point, "12.50" sets payamt to 12.50.
                _payamtText = value;
                decimal amt = 0;
                decimal.TryParse(_payamtText, out amt);
                payamt = amt;
                // Only the text property is announced; views bound to payamt are not told it
                // changed.
                RaisePropertyChanged(() => payamtText);
            }
        }
        private decimal _freeamt;
        /// <summary>
        /// 赠送
        /// </summary>
        public decimal freeamt
        {
            get { return _freeamt; }
            // Assigning freeamt directly leaves freeamtText unchanged and raises no notification.
            set { _freeamt = value; }
        }
        private string _freeamtText;
        public string freeamtText
        {
            get { return _freeamtText; }
            set
            {
                // This works like payamtText: unparsable text yields a freeamt of 0, valid text
                // such as "5" yields 5, and only freeamtText is announced.
                _freeamtText = value;
                decimal amt = 0;
                decimal.TryParse(_freeamtText, out amt);
                freeamt = amt;
                RaisePropertyChanged(() => freeamtText);
            }
        }
        private string _remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        private int _sid;
        /// <summary>
        /// 折扣
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
        private string _opername;
        /// <summary>
        /// 操作员
        /// </summary>
        public string opername
        {
            get { return _opername; }
            set { _opername = value; }
        }
        private string _client;
        /// <summary>
        /// 操作终端
        /// </summary>
        public string client
        {
            get { return _client; }
            set { _client = value; }
        }
    }
}
