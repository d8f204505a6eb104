/*
 * Carries the values printed on one member-card operation receipt: payment type and amount, top-up
 * and bonus amounts, points, balance after the operation, operator, time, memo, refund details and
 * set-meal count and total. Each notifying property keeps its value in a private backing field,
 * stores the new value on set, and then passes its own property name to RaisePropertyChanged from
 * NotificationObject. No property reads or derives another, so the caller fills each one;
 * VipOperChangeYe, for example, is stored exactly as given and is not computed from
 * VipOperAddMoney or VipOperPayMoney. The class is marked Serializable and its properties are
 * virtual, so a subclass can override any of them.
 */
using System;

namespace Models.PrintModels
{
    /// <summary>
    ///  会员卡打印参数
    /// </summary>
    [Serializable]
    public class PrnVipOperInfo : NotificationObject
    {
        /// <summary>
        /// 支付方式
        /// </summary>
        public virtual string VipOperPayType
        {
            get { return VipOperPayType1; }
            set
            {
                // The field is written before the notification, so anything that reads
                // VipOperPayType while RaisePropertyChanged runs already sees the new value; every
                // notifying setter in this class keeps that order.
                this.VipOperPayType1 = value;
                this.RaisePropertyChanged("VipOperPayType");
            }
        }
        /// <summary>
        /// Starts as an empty string rather than null, so a receipt built without a payment type
        /// holds blank text; VipOperTime, VipAddMemo, VipOperUser and VipSaleUser start the same
        /// way.
        /// </summary>
        private string VipOperPayType1 = "";

        /// <summary>
        /// Decimal amounts start at 0, so an amount that is never set reads as zero rather than
        /// missing.
        /// </summary>
        private decimal VipOperPayMoney1;
        /// <summary>
        /// 支付金额
        /// </summary>
        public virtual decimal VipOperPayMoney
        {
            get { return VipOperPayMoney1; }
            set
            {
                this.VipOperPayMoney1 = value;
                this.RaisePropertyChanged("VipOperPayMoney");
            }
        }


        private decimal VipOperAddMoney1;
        /// <summary>
        /// 充值金额
        /// </summary>
        public virtual decimal VipOperAddMoney
        {
            get { return VipOperAddMoney1; }
            set
            {
                this.VipOperAddMoney1 = value;
                this.RaisePropertyChanged("VipOperAddMoney");
            }
        }


        /// <summary>
        /// The bonus amount is kept apart from VipOperAddMoney and never added to it here, so a
        /// top-up of 100 with 20 bonus is stored as 100 and 20, not 120.
        /// </summary>
        private decimal VipOperSendMoney1;
        /// <summary>
        /// 赠送金额
        /// </summary>
        public virtual decimal VipOperSendMoney
        {
            get { return VipOperSendMoney1; }
            set
            {
                this.VipOperSendMoney1 = value;
                this.RaisePropertyChanged("VipOperSendMoney");
            }
        }

        
        /// <summary>
        /// The time is plain text with no formatting or parsing here; whatever string the caller
        /// sets is what this object holds.
        /// </summary>
        private string VipOperTime1 = "";
        /// <summary>
        /// 操作时间
        /// </summary>
        public virtual string VipOperTime
        {
            get { return VipOperTime1; }
            set
            {
                this.VipOperTime1 = value;
                this.RaisePropertyChanged("VipOperTime");
            }
        }


        private string VipAddMemo1 = "";
        /// <summary>
        /// 附加备注
        /// </summary>
        public virtual string VipAddMemo
        {
            get { return VipAddMemo1; }
            set
            {
                this.VipAddMemo1 = value;
                this.RaisePropertyChanged("VipAddMemo");
            }
        }

        /// <summary>
        /// Defaults to 1, so a new instance counts as a top-up until VipOperType is set; any int is
        /// accepted, including values outside 0–3.
        /// </summary>
        private int VipOperType1 = 1;
        /// <summary>
        /// 操作类型
        /// 0=正常买单
        /// 1=充值
        /// 2=退款
        /// 3=消费
        /// </summary>
        public virtual int VipOperType
        {
            get { return VipOperType1; }
            set
            {
                this.VipOperType1 = value;
                this.RaisePropertyChanged("VipOperType");
            }
        }


        private string VipOperUser1 = "";
        /// <summary>
        /// 操作人
        /// </summary>
        public virtual string VipOperUser
        {
            get { return VipOperUser1; }
            set
            {
                this.VipOperUser1 = value;
                this.RaisePropertyChanged("VipOperUser");
            }
        }

        /// <summary>
        /// Points are decimal, so fractional point values are kept exactly.
        /// </summary>
        private decimal VipOperDecFen1;
        /// <summary>
        /// 积分
        /// </summary>
        public virtual decimal VipOperDecFen
        {
            get { return VipOperDecFen1; }
            set
            {
                this.VipOperDecFen1 = value;
                this.RaisePropertyChanged("VipOperDecFen");
            }
        }

        private decimal VipOperChangeYe1;
        /// <summary>
        /// 操作后余额
        /// </summary>
        public virtual decimal VipOperChangeYe
        {
            get { return VipOperChangeYe1; }
            set
            {
                this.VipOperChangeYe1 = value;
                this.RaisePropertyChanged("VipOperChangeYe");
            }
        }

        /// <summary>
        /// Has no initializer, so it is null until set, unlike the string fields that start as "".
        /// </summary>
        private string ReimbursementPaymentName1;
        /// <summary>
        /// Uat货币名称
        /// </summary>
        public string ReimbursementPaymentName
        {
            get { return ReimbursementPaymentName1; }
            // The setter only stores the value and calls no RaisePropertyChanged;
            // ReimbursementRemark below behaves the same way.
            set { ReimbursementPaymentName1 = value; }
        }

        private string ReimbursementRemark1;
        /// <summary>
        /// Uat退卡时备注
        /// </summary>
        public string ReimbursementRemark
        {
            get { return ReimbursementRemark1; }
            set { ReimbursementRemark1 = value; }
        }

        /// <summary>
        /// Starts at decimal.One, so one set meal is assumed until SuitNums is set; SuitAmt starts
        /// at 0 and is not derived from SuitNums.
        /// </summary>
        private decimal SuitNums1 = decimal.One;
        /// <summary>
        /// 套餐数量
        /// </summary>
        public virtual decimal SuitNums
        {
            get { return SuitNums1; }
            set
            {
                this.SuitNums1 = value;
                this.RaisePropertyChanged("SuitNums");
            }
        }


        private decimal SuitAmt1;
        /// <summary>
        /// 套餐总额
        /// </summary>
        public virtual decimal SuitAmt
        {
            get { return SuitAmt1; }
            set
            {
                this.SuitAmt1 = value;
                this.RaisePropertyChanged("SuitAmt");
            }
        }

        /// <summary>
        /// Starts as "" and notifies under the name "VipSaleUser", like the other string
        /// properties.
        /// </summary>
        private string VipSaleUser1 = "";
        public virtual string VipSaleUser
        {
            get { return VipSaleUser1; }
            set
            {
                this.VipSaleUser1 = value;
                this.RaisePropertyChanged("VipSaleUser");
            }
        }
    }
}
