/*
 * Holds one member-account operation for printing: the operation type code, payment method and
 * amounts, time, operator and seller, a memo, the balance afterwards, plus loss-report and deposit
 * fields. Most properties store the value and raise a change notification named through
 * NotificationObject.GetPropertyName. ReimbursementPaymentName and ReimbursementRemark only store
 * their value, so observers are not told when they change. What VipOperDecFen means depends on
 * VipOperType, but the class neither derives nor enforces that link, so callers must set each
 * value to match the operation.
 */
using System;

namespace Models.PrintModels
{
    /// <summary>
    /// 会员操作记录对应的打印类型
    /// </summary>
    [Serializable]
    public class PrnVipOperInfo : NotificationObject
    {
        /// <summary>
        /// 付款方式
        /// </summary>
        private string _VipOperPayType = "";
        /// <summary>
        /// 付款方式
        /// </summary>
        public virtual string VipOperPayType
        {
            get { return _VipOperPayType; }
            set
            {
                _VipOperPayType = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => VipOperPayType));
            }
        }
        /// <summary>
        /// 支付金额(会员充值金额)
        /// </summary>
        private decimal _VipOperPayMoney;
        /// <summary>
        /// 支付金额(会员充值金额)
        /// </summary>
        public virtual decimal VipOperPayMoney
        {
            // Payment and bonus amounts are kept apart; no total of VipOperPayMoney and
            // VipOperAddMoney is computed in this class.
            get { return _VipOperPayMoney; }
            set
            {
                _VipOperPayMoney = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => VipOperPayMoney));
            }
        }
        /// <summary>
        /// 充值赠送金额
        /// </summary>
        private decimal _VipOperAddMoney;
        /// <summary>
        /// 充值赠送金额
        /// </summary>
        public virtual decimal VipOperAddMoney
        {
            get { return _VipOperAddMoney; }
            set
            {
                _VipOperAddMoney = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => VipOperAddMoney));
            }
        }
        /// <summary>
        /// 消费金额
        /// </summary>
        private decimal _VipOperSendMoney;
        /// <summary>
        /// 消费金额
        /// </summary>
        public virtual decimal VipOperSendMoney
        {
            get { return _VipOperSendMoney; }
            set
            {
                _VipOperSendMoney = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => VipOperSendMoney));
            }
        }
        /// <summary>
        /// 会员对应的时间
        /// </summary>
        private string _VipOperTime = "";
        /// <summary>
        /// 会员对应的时间
        /// </summary>
        public virtual string VipOperTime
        {
            // Kept as text, so whatever format the caller produces is what is stored; no date
            // parsing or validation happens here.
            get { return _VipOperTime; }
            set
            {
                _VipOperTime = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => VipOperTime));
            }
        }
        /// <summary>
        /// 备注信息
        /// </summary>
        private string _VipAddMemo = "";
        /// <summary>
        /// 备注信息
        /// </summary>
        public virtual string VipAddMemo
        {
            get { return _VipAddMemo; }
            set
            {
                _VipAddMemo = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => VipAddMemo));
            }
        }
        /// <summary>
        /// 会员操作的具体类型信息
        /// 1：充值 
        /// 2：消费充值 
        /// 3：开卡发卡 
        /// 4：开卡退卡 
        /// 5：现金充值 
        /// 6：修改密码。
        /// </summary>
        private int _VipOperType = 1;
        /// <summary>
        /// 会员操作的具体类型信息
        /// 1：充值 
        /// 2：消费充值 
        /// 3：开卡发卡 
        /// 4：开卡退卡 
        /// 5：现金充值 
        /// 6：修改密码。
        /// </summary>
        public virtual int VipOperType
        {
            // Defaults to 1, the first code in the list above; the setter stores any int without
            // checking it against codes 1 to 6.
            get { return _VipOperType; }
            set
            {
                _VipOperType = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => VipOperType));
            }
        }
        /// <summary>
        /// 操作会员的用户名
        /// </summary>
        private string _VipOperUser = "";
        /// <summary>
        /// 操作会员的用户名
        /// </summary>
        public virtual string VipOperUser
        {
            get { return _VipOperUser; }
            set
            {
                _VipOperUser = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => VipOperUser));
            }
        }
        /// <summary>
        /// 金额，会员卡充值的时候就是会员充值金额，消费的时候就是消费金额，开卡发卡的时候就是0，开卡退卡的时候就是退卡返现
        /// </summary>
        private decimal _VipOperDecFen;
        /// <summary>
        /// 金额，会员卡充值的时候就是会员充值金额，消费的时候就是消费金额，开卡发卡的时候就是0，开卡退卡的时候就是退卡返现
        /// </summary>
        public virtual decimal VipOperDecFen
        {
            // Its meaning follows VipOperType: for example, with type 3 the value is expected to
            // be 0, and with type 4 it is the refund; the setter never consults VipOperType.
            get { return _VipOperDecFen; }
            set
            {
                _VipOperDecFen = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => VipOperDecFen));
            }
        }
        /// <summary>
        /// 余额，会员卡余额
        /// </summary>
        private decimal _VipOperChangeYe;
        /// <summary>
        /// 余额，会员卡余额
        /// </summary>
        public virtual decimal VipOperChangeYe
        {
            // Stored as given; it is not derived here from VipOperDecFen or any other amount.
            get { return _VipOperChangeYe; }
            set
            {
                _VipOperChangeYe = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => VipOperChangeYe));
            }
        }

        /// <summary>
        /// 报损名称
        /// </summary>
        private string _ReimbursementPaymentName;
        /// <summary>
        /// 报损名称
        /// </summary>
        public string ReimbursementPaymentName
        {
            // Has no initializer, so it and ReimbursementRemark read as null until set, unlike the
            // other text fields, which start as empty strings; assigning raises no change
            // notification.
            get { return _ReimbursementPaymentName; }
            set { _ReimbursementPaymentName = value; }
        }

        /// <summary>
        /// 报损备注信息
        /// </summary>
        private string _ReimbursementRemark;
        /// <summary>
        /// 报损备注信息
        /// </summary>
        public string ReimbursementRemark
        {
            get { return _ReimbursementRemark; }
            set { _ReimbursementRemark = value; }
        }

        /// <summary>
        /// 间数
        /// </summary>
        private decimal _SuitNums = 1;
        /// <summary>
        /// 间数
        /// </summary>
        public virtual decimal SuitNums
        {
            // Defaults to 1, and being decimal, accepts fractional counts as given.
            get { return _SuitNums; }
            set
            {
                _SuitNums = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => SuitNums));
            }
        }
        /// <summary>
        /// 押金金额
        /// </summary>
        private decimal _SuitAmt;
        /// <summary>
        /// 押金金额
        /// </summary>
        public virtual decimal SuitAmt
        {
            // Stored independently of SuitNums; no per-unit amount is derived from the two.
            get { return _SuitAmt; }
            set
            {
                _SuitAmt = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => SuitAmt));
            }
        }

        private string _VipSaleUser = "";
        /// <summary>
        /// 销售人
        /// </summary>
        public virtual string VipSaleUser
        {
            // Empty by default and separate from VipOperUser, which names the operator of the
            // member action.
            get { return _VipSaleUser; }
            set
            {
                _VipSaleUser = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => VipSaleUser));
            }
        }
    }
}
