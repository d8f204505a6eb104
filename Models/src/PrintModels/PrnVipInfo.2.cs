/*
 * Carries the member figures printed on a ticket: card number, member ID, sales amount, and the
 * stored-value balance before and after the transaction. Each property stores its value and raises
 * a change notification whose name comes from the lambda. The two balance properties are set
 * independently, and nothing here computes or checks the difference between PriorVipCardYe and
 * VipCardYe.
 */
using System;

namespace Models.PrintModels
{
    /// <summary>
    /// Formatters that honour [Serializable] can serialize the fields; the properties are virtual,
    /// so subclasses may override them.
    /// </summary>
    [Serializable]
    public class PrnVipInfo : NotificationObject
    {
        /// <summary>
        /// 会员卡号
        /// </summary>
        private string _VipCardNo = "";
        /// <summary>
        /// 会员卡号
        /// </summary>
        public virtual string VipCardNo
        {
            get { return _VipCardNo; }
            set
            {
                _VipCardNo = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => VipCardNo));
            }
        }
        /// <summary>
        /// 营业额
        /// </summary>
        private decimal _VipSaleMoney;
        /// <summary>
        /// 营业额
        /// </summary>
        public virtual decimal VipSaleMoney
        {
            // decimal keeps money amounts exact; reads 0 until set.
            get { return _VipSaleMoney; }
            set
            {
                _VipSaleMoney = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => VipSaleMoney));
            }
        }
        /// <summary>
        /// 上一次会员卡储值卡余额
        /// </summary>
        private decimal _PriorVipCardYe;
        /// <summary>
        /// 上一次会员卡储值卡余额
        /// </summary>
        public virtual decimal PriorVipCardYe
        {
            // Set separately from VipCardYe; neither setter updates the other, so the caller must
            // supply both.
            get { return _PriorVipCardYe; }
            set
            {
                _PriorVipCardYe = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => PriorVipCardYe));
            }
        }
        /// <summary>
        /// 会员卡储值卡余额
        /// </summary>
        private decimal _VipCardYe;
        /// <summary>
        /// 会员卡储值卡余额
        /// </summary>
        public virtual decimal VipCardYe
        {
            get { return _VipCardYe; }
            set
            {
                _VipCardYe = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => VipCardYe));
            }
        }
        /// <summary>
        /// 会员ID
        /// </summary>
        private string _VipID = "";
        /// <summary>
        /// 会员ID
        /// </summary>
        public virtual string VipID
        {
            // Empty string by default, like VipCardNo, so an unset ID reads as empty rather than
            // null.
            get { return _VipID; }
            set
            {
                _VipID = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => VipID));
            }
        }
    }
}
