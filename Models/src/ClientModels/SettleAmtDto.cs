/*
 * Holds the amounts shown during checkout and keeps the amount to pay in step with its inputs.
 * Setting ReceivablesAmt or GiveChangeAmt recomputes MustPayAmt as receivable minus change, and
 * every setter raises a change notification for bound views. SettlePaywayName, VipCardBalance and
 * SettleTips are stored independently and affect no other value.
 */
using Models;

namespace Models.ClientModels
{
    public class SettleAmtDto : NotificationObject
    {
        private decimal _iReceivablesAmt;
        private decimal _iMustPayAmt;
        private decimal _iGiveChangeAmt;
        private decimal _IVipCardBalance;

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal ReceivablesAmt
        {
            get =>_iReceivablesAmt;
            set 
            {
                _iReceivablesAmt = value;

                // This runs before this property's own notification, so listeners receive
                // MustPayAmt first; for example, receivable 100 with change 20 gives MustPayAmt
                // 80.
                computePayAmt();

                RaisePropertyChanged("ReceivablesAmt");

            }
        }

        
        /// <summary>
        ///支付方式名称
        /// </summary>
        public string SettlePaywayName
        {
            get => _SettlePaywayName;
            set 
            {
                _SettlePaywayName = value;
                RaisePropertyChanged("SettlePaywayName");
            }
        }

        //实付方式名称
        private string _SettlePaywayName = "";

        /// <summary>
        /// 实付金额
        /// </summary>
        public decimal MustPayAmt
        {
            get 
            {
                return _iMustPayAmt;
            }
            set 
            {
                // A direct assignment is kept only until ReceivablesAmt or GiveChangeAmt is next
                // set, which overwrites it.
                _iMustPayAmt = value;
                RaisePropertyChanged("MustPayAmt");
            }
        }

        private void  computePayAmt() 
        {
            // Reads the backing fields rather than the properties and assigns through MustPayAmt
            // so its notification fires; change larger than the receivable gives a negative
            // amount, e.g. 50 - 60 = -10.
            this.MustPayAmt = this._iReceivablesAmt - this._iGiveChangeAmt;
        }

        /// <summary>
        /// 找零
        /// </summary>
        public decimal GiveChangeAmt
        {
            get => _iGiveChangeAmt;
            set 
            { 
                _iGiveChangeAmt = value;
                computePayAmt();

                RaisePropertyChanged("GiveChangeAmt");
            }
        }
        /// <summary>
        /// 会员卡余额
        /// </summary>
        public decimal VipCardBalance
        {
            get => _IVipCardBalance;
            set 
            { 
                _IVipCardBalance = value;
                RaisePropertyChanged("VipCardBalance");
            }
        }
        /// <summary>
        /// 结算提示
        /// </summary>
        public string SettleTips
        {
            get => _SettleTips;
            set
            {
                _SettleTips = value;
                RaisePropertyChanged("SettleTips");
            }
        }
        private string _SettleTips = "";
    }
}
