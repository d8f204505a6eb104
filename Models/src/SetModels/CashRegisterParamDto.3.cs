/*
 * Holds cashier settings as strings that a WPF view can bind to: each setter stores the new value
 * and then calls RaisePropertyChanged with the property's own name. Three setters
 * (AllDiscountFlag, AllDiscountFlagType and SmallChangeType) also derive Visibility properties
 * from the value they receive, so assigning a code shows or hides related controls before the
 * change to the code itself is announced. The private fields at the end hold the defaults. Because
 * those fields are initialized directly rather than through the setters, the Visibility fields
 * carry their own starting values.
 */
using System.Windows;

namespace Models.SetModels
{
    /// <summary>
    /// 收银参数  2018-07-23 16:29:18
    /// </summary>
    public class CashRegisterParamDto : NotificationObject
    {
        /// <summary>
        /// Like the other plain string properties here, this setter does no validation: any string,
        /// including null or empty, is stored as is and announced.
        /// </summary>
        public virtual string QuickScanPay
        {
            get { return  _QuickScanPay; }
            set { _QuickScanPay = value; RaisePropertyChanged("QuickScanPay"); }
        }
        public virtual string ScanPayAutoClearTable
        {
            get { return _ScanPayAutoClearTable; }
            set { _ScanPayAutoClearTable = value; RaisePropertyChanged("ScanPayAutoClearTable"); }
        }
        /// <summary>
        /// The default "100.00" is kept as text and never parsed here, so its number format is only
        /// checked where the value is read.
        /// </summary>
        public virtual string ElmRetailAmt
        {
            get { return _ElmRetailAmt; }
            set { _ElmRetailAmt = value; RaisePropertyChanged("ElmRetailAmt"); }
        }
        public virtual string WeChatFacePay
        {
            get { return _WeChatFacePay; }
            set { _WeChatFacePay = value; RaisePropertyChanged("WeChatFacePay"); }
        }
        public virtual string PracticeAddPriceDiscount
        {
            get { return _PracticeAddPriceDiscount; }
            set { _PracticeAddPriceDiscount = value; RaisePropertyChanged("PracticeAddPriceDiscount"); }
        }
        public virtual string MasterInputClassAmt
        {
            get { return _MasterInputClassAmt; }
            set { _MasterInputClassAmt = value; RaisePropertyChanged("MasterInputClassAmt"); }
        }
        public virtual string PayVoiceFlag
        {
            get { return _PayVoiceFlag; }
            set { _PayVoiceFlag = value; RaisePropertyChanged("PayVoiceFlag"); }
        }
        public virtual string ScanPayPrint
        {
            get { return _ScanPayPrint; }
            set { _ScanPayPrint = value; RaisePropertyChanged("ScanPayPrint"); }
        }
        public virtual string BalanceOfRemind
        {
            get { return _BalanceOfRemind; }
            set { _BalanceOfRemind = value; RaisePropertyChanged("BalanceOfRemind"); }
        }
        public virtual string PayReserveVip
        {
            get { return _PayReserveVip; }
            set { _PayReserveVip = value; RaisePropertyChanged("PayReserveVip"); }
        }
        public virtual string KcOnlyApplyWeChat
        {
            get { return _KcOnlyApplyWeChat; }
            set { _KcOnlyApplyWeChat = value; RaisePropertyChanged("KcOnlyApplyWeChat"); }
        }
        public virtual string PayAutoDeposit
        {
            get { return _PayAutoDeposit; }
            set { _PayAutoDeposit = value; RaisePropertyChanged("PayAutoDeposit"); }
        }
        #region 打折操作
        /// <summary>
        /// Only the exact string "1" makes AllDiscountFlagTypeVisibility Visible. Values such as
        /// "0", null, "true" or " 1" all collapse it, because == compares strings ordinally and
        /// case-sensitively.
        /// </summary>
        public virtual string AllDiscountFlag
        {
            get { return _AllDiscountFlag; }
            set
            {
                _AllDiscountFlag = value;
                if (value == "1")
                {
                    //按整单折扣
                    AllDiscountFlagTypeVisibility = Visibility.Visible;
                }
                else
                {
                    AllDiscountFlagTypeVisibility = Visibility.Collapsed;
                }
                // The visibility is updated before this notification, so a handler reacting to
                // AllDiscountFlag already reads the matching AllDiscountFlagTypeVisibility.
                RaisePropertyChanged("AllDiscountFlag");
            }
        }
        /// <summary>
        /// Chooses which of two panels shows: "1" shows DisRateVisibility and hides
        /// DisTypeVisibility, and "2" does the reverse.
        /// </summary>
        public virtual string AllDiscountFlagType
        {
            get { return _AllDiscountFlagType; }
            set
            {
                _AllDiscountFlagType = value;
                if (value == "1")
                {
                    DisRateVisibility = Visibility.Visible;
                    DisTypeVisibility = Visibility.Collapsed;
                }
                else if (value == "2")
                {
                    DisRateVisibility = Visibility.Collapsed;
                    DisTypeVisibility = Visibility.Visible;
                }
                // Any other value, such as the default "0" or null, leaves both visibilities as
                // they were. For example, switching from "2" to "0" keeps the type panel visible.
                RaisePropertyChanged("AllDiscountFlagType");
            }
        }
        /// <summary>
        /// Its field has no initializer, so it starts as null, unlike the other string settings
        /// here, which all start with a code.
        /// </summary>
        public virtual string AllDiscountFlagRate
        {
            get { return _AllDiscountFlagRate; }
            set { _AllDiscountFlagRate = value; RaisePropertyChanged("AllDiscountFlagRate"); }
        }
        #endregion
        #region 零钱包
        /// <summary>
        /// Either "1" or "2" shows SmallChangeTypeVisibility, and every other value, including "0"
        /// and null, collapses it. SmallChangeFlag is not touched by this setter.
        /// </summary>
        public virtual string SmallChangeType
        {
            get { return _SmallChangeType; }
            set
            {
                _SmallChangeType = value;
                if (value == "1" || value == "2")
                {
                    //储值、积分
                    SmallChangeTypeVisibility = Visibility.Visible;
                }
                else
                {
                    SmallChangeTypeVisibility = Visibility.Collapsed;
                }
                RaisePropertyChanged("SmallChangeType");
            }
        }
        public virtual string SmallChangeFlag
        {
            get { return _SmallChangeFlag; }
            set { _SmallChangeFlag = value; RaisePropertyChanged("SmallChangeFlag"); }
        }
        #endregion

        /// <summary>
        /// Starts Collapsed to agree with the default SmallChangeType "0", since field initializers
        /// never run the SmallChangeType setter.
        /// </summary>
        private Visibility _SmallChangeTypeVisibility = Visibility.Collapsed;
        public virtual Visibility SmallChangeTypeVisibility
        {
            get { return _SmallChangeTypeVisibility; }
            set { _SmallChangeTypeVisibility = value; RaisePropertyChanged("SmallChangeTypeVisibility"); }
        }
        private Visibility _DisTypeVisibility = Visibility.Collapsed;
        public virtual Visibility DisTypeVisibility
        {
            get { return _DisTypeVisibility; }
            set { _DisTypeVisibility = value; RaisePropertyChanged("DisTypeVisibility"); }
        }
        /// <summary>
        /// Without an initializer this takes default(Visibility), which is Visible. So until
        /// AllDiscountFlagType is set to "1" or "2", the rate panel is visible while
        /// DisTypeVisibility is collapsed.
        /// </summary>
        private Visibility _DisRateVisibility;
        public virtual Visibility DisRateVisibility
        {
            get { return _DisRateVisibility; }
            set { _DisRateVisibility = value; RaisePropertyChanged("DisRateVisibility"); }
        }
        /// <summary>
        /// Starts Collapsed, matching the default AllDiscountFlag "0". In this class only the
        /// AllDiscountFlag setter changes it, though its own setter is public.
        /// </summary>
        private Visibility _AllDiscountFlagTypeVisibility = Visibility.Collapsed;
        public virtual Visibility AllDiscountFlagTypeVisibility
        {
            get { return _AllDiscountFlagTypeVisibility; }
            set { _AllDiscountFlagTypeVisibility = value; RaisePropertyChanged("AllDiscountFlagTypeVisibility"); }
        }
        public virtual string PayAllMoney
        {
            get { return _PayAllMoney; }
            set { _PayAllMoney = value; RaisePropertyChanged("PayAllMoney"); }
        }
        public virtual string WXMemberCodeAutoPay
        {
            get { return _WXMemberCodeAutoPay; }
            set { _WXMemberCodeAutoPay = value; RaisePropertyChanged("WXMemberCodeAutoPay"); }
        }

        /// <summary>
        /// Defaults assigned here bypass the setters, so creating an instance raises no change
        /// notification and recomputes no visibility.
        /// </summary>
        private string _QuickScanPay = "0";
        private string _ScanPayAutoClearTable = "0";
        private string _ElmRetailAmt = "100.00";
        private string _WeChatFacePay = "0";
        /// <summary>
        /// 开单时手动输入金额品项加价优惠
        /// </summary>
        private string _PracticeAddPriceDiscount = "0";
        /// <summary>
        /// 开单时手动输入金额品项金额
        /// </summary>
        private string _MasterInputClassAmt = "0";
        private string _PayVoiceFlag = "1";
        private string _ScanPayPrint = "0";
        private string _BalanceOfRemind = "0";
        private string _PayReserveVip = "0";
        private string _KcOnlyApplyWeChat = "1";
        private string _PayAutoDeposit = "0";
        private string _AllDiscountFlag = "0";
        private string _AllDiscountFlagType = "0";
        private string _SmallChangeType = "0";
        private string _SmallChangeFlag = "0";
        private string _AllDiscountFlagRate;
        private string _PayAllMoney = "0";
        private string _WXMemberCodeAutoPay = "0";
    }
}
