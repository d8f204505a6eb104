/*
 * Holds a member card's details for a receipt: card number, sale amount, balance before and after,
 * and the member's identifier. Each property raises a change notification named after itself when
 * set.
 */
using System;

namespace Models.PrintModels
{
    [Serializable]
    public class PrnVipInfo : NotificationObject
    {
        /// <summary>
        /// 会员卡卡号
        /// </summary>
        private string _VipCardNo = "";
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public virtual string VipCardNo
        {
            get { return _VipCardNo; }
            set
            {
                _VipCardNo = value;
                this.RaisePropertyChanged("VipCardNo");
            }
        }

        /// <summary>
        /// 会员消费积分
        /// </summary>
        private decimal _VipSaleMoney;
        public virtual decimal VipSaleMoney
        {
            get { return _VipSaleMoney; }
            set
            {
                _VipSaleMoney = value;
                this.RaisePropertyChanged("VipSaleMoney");
            }
        }

        /// <summary>
        /// 上一次余额
        /// </summary>
        private decimal _PriorVipCardYe;
        /// <summary>
        /// Kept separate from VipCardYe, so a receipt can show the balance before and after the
        /// sale. Nothing here checks that the two values agree with VipSaleMoney.
        /// </summary>
        public virtual decimal PriorVipCardYe
        {
            get { return _PriorVipCardYe; }
            set
            {
                _PriorVipCardYe = value;
                this.RaisePropertyChanged("PriorVipCardYe");
            }
        }

        /// <summary>
        /// 会员余额
        /// </summary>
        private decimal _VipCardYe;
        public virtual decimal VipCardYe
        {
            get { return _VipCardYe; }
            set
            {
                _VipCardYe = value;
                this.RaisePropertyChanged("VipCardYe");
            }
        }

        /// <summary>
        /// 会员名称
        /// </summary>
        private string _VipID = "";
        /// <summary>
        /// Starts as an empty string. The field comment calls this the member's name even though
        /// the property is named VipID.
        /// </summary>
        public virtual string VipID
        {
            get { return _VipID; }
            set
            {
                _VipID = value;
                this.RaisePropertyChanged("VipID");
            }
        }
    }
}
