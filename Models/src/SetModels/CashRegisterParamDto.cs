/*
 * Holds cash-register options as string flags, mostly "0" or "1", each with a default from its
 * field initializer, and exposes them as bindable properties whose setters store the value and
 * then call RaisePropertyChanged with the property name. Three setters also drive Visibility
 * properties: AllDiscountFlag sets AllDiscountFlagTypeVisibility, AllDiscountFlagType switches
 * between DisRateVisibility and DisTypeVisibility, and SmallChangeType sets
 * SmallChangeTypeVisibility. The Visibility values change only when those setters run. A bound
 * view therefore sees the state that follows from the last assigned flag, not from the defaults.
 */
using System.Windows;

namespace Models.SetModels
{
    /// <summary>
    /// Every property is virtual. No setter compares the new value with the old one, so assigning
    /// an unchanged value still calls RaisePropertyChanged.
    /// </summary>
    public class CashRegisterParamDto : NotificationObject
    {
		/// <summary>
		/// Flags are stored and compared as raw strings, so "1", " 1" and "true" are distinct
		/// values. Only the discount and small-change setters look at the value; the rest pass it
		/// through unchecked.
		/// </summary>
		public virtual string QuickScanPay { 
		    get => _quickScanPay;
		    set
                {
                    _quickScanPay = value;
                    RaisePropertyChanged(nameof(QuickScanPay));
                }
		}
		public virtual string ScanPayAutoClearTable { 
		    get => _scanPayAutoClearTable;
		    set
                {
                    _scanPayAutoClearTable = value;
                    RaisePropertyChanged(nameof(ScanPayAutoClearTable));
                }
		}
		public virtual string ElmRetailAmt { 
		    get => _elmRetailAmt;
		    set
                {
                    _elmRetailAmt = value;
                    RaisePropertyChanged(nameof(ElmRetailAmt));
                }
		}
		public virtual string WeChatFacePay { 
		    get => _weChatFacePay;
		    set
                {
                    _weChatFacePay = value;
                    RaisePropertyChanged(nameof(WeChatFacePay));
                }
		}
		public virtual string PracticeAddPriceDiscount { 
		    get => _practiceAddPriceDiscount;
		    set
                {
                    _practiceAddPriceDiscount = value;
                    RaisePropertyChanged(nameof(PracticeAddPriceDiscount));
                }
		}
		public virtual string MasterInputClassAmt { 
		    get => _masterInputClassAmt;
		    set
                {
                    _masterInputClassAmt = value;
                    RaisePropertyChanged(nameof(MasterInputClassAmt));
                }
		}
		public virtual string PayVoiceFlag { 
		    get => _payVoiceFlag;
		    set
                {
                    _payVoiceFlag = value;
                    RaisePropertyChanged(nameof(PayVoiceFlag));
                }
		}
		public virtual string ScanPayPrint { 
		    get => _scanPayPrint;
		    set
                {
                    _scanPayPrint = value;
                    RaisePropertyChanged(nameof(ScanPayPrint));
                }
		}
		public virtual string BalanceOfRemind { 
		    get => _balanceOfRemind;
		    set
                {
                    _balanceOfRemind = value;
                    RaisePropertyChanged(nameof(BalanceOfRemind));
                }
		}
		public virtual string PayReserveVip { 
		    get => _payReserveVip;
		    set
                {
                    _payReserveVip = value;
                    RaisePropertyChanged(nameof(PayReserveVip));
                }
		}
		public virtual string KcOnlyApplyWeChat { 
		    get => _kcOnlyApplyWeChat;
		    set
                {
                    _kcOnlyApplyWeChat = value;
                    RaisePropertyChanged(nameof(KcOnlyApplyWeChat));
                }
		}
		public virtual string PayAutoDeposit { 
		    get => _payAutoDeposit;
		    set
                {
                    _payAutoDeposit = value;
                    RaisePropertyChanged(nameof(PayAutoDeposit));
                }
		}
		/// <summary>
		/// Only the exact string "1" shows the discount-type section; "0", null, an empty string or
		/// any other text collapses it. For example, assigning "1" sets
		/// AllDiscountFlagTypeVisibility to Visible, and a later "0" sets it to Collapsed.
		/// </summary>
		public virtual string AllDiscountFlag { 
		    get => _allDiscountFlag;
		    set
                {
                    _allDiscountFlag = value;
                    // The visibility is updated before this flag's own notification, so a listener
                    // reacting to AllDiscountFlag already sees the matching
                    // AllDiscountFlagTypeVisibility.
                    if (value == "1")
                    {
                        AllDiscountFlagTypeVisibility = Visibility.Visible;
                    }
                    else
                    {
                        AllDiscountFlagTypeVisibility = Visibility.Collapsed;
                    }
                    RaisePropertyChanged(nameof(AllDiscountFlag));
                }
		}
		/// <summary>
		/// Chooses between the rate input and the type input. "1" shows DisRateVisibility and hides
		/// DisTypeVisibility; "2" does the reverse.
		/// </summary>
		public virtual string AllDiscountFlagType { 
		    get => _allDiscountFlagType;
		    set
                {
                    _allDiscountFlagType = value;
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
                    // Any value other than "1" or "2", including null, falls through both branches
                    // and leaves both visibilities as they were, so whichever section was shown
                    // before stays shown.
                    RaisePropertyChanged(nameof(AllDiscountFlagType));
                }
		}
		/// <summary>
		/// Stored as given, with no parsing or range check. It starts null because its field has no
		/// initializer.
		/// </summary>
		public virtual string AllDiscountFlagRate { 
		    get => _allDiscountFlagRate;
		    set
                {
                    _allDiscountFlagRate = value;
                    RaisePropertyChanged(nameof(AllDiscountFlagRate));
                }
		}
		/// <summary>
		/// "1" and "2" both show the small-change section, and every other value, null included,
		/// collapses it. Unlike AllDiscountFlagType, no value leaves the previous visibility in
		/// place.
		/// </summary>
		public virtual string SmallChangeType { 
		    get => _smallChangeType;
		    set
                {
                    _smallChangeType = value;
                    if (value == "1" || value== "2")
                    {
                        SmallChangeTypeVisibility = Visibility.Visible;
                    }
                    else
                    {
                        SmallChangeTypeVisibility = Visibility.Collapsed;
                    }
                    RaisePropertyChanged(nameof(SmallChangeType));
                }
		}
		public virtual string SmallChangeFlag { 
		    get => _smallChangeFlag;
		    set
                {
                    _smallChangeFlag = value;
                    RaisePropertyChanged(nameof(SmallChangeFlag));
                }
		}
		/// <summary>
		/// Normally set through SmallChangeType. Assigning it directly changes what is shown
		/// without touching SmallChangeType, so the two can disagree until SmallChangeType is
		/// assigned again.
		/// </summary>
		public virtual Visibility SmallChangeTypeVisibility { 
		    get => _smallChangeTypeVisibility;
		    set
                {
                    _smallChangeTypeVisibility = value;
                    RaisePropertyChanged(nameof(SmallChangeTypeVisibility));
                }
		}
		public virtual Visibility DisTypeVisibility { 
		    get => _disTypeVisibility;
		    set
                {
                    _disTypeVisibility = value;
                    RaisePropertyChanged(nameof(DisTypeVisibility));
                }
		}
		public virtual Visibility DisRateVisibility { 
		    get => _disRateVisibility;
		    set
                {
                    _disRateVisibility = value;
                    RaisePropertyChanged(nameof(DisRateVisibility));
                }
		}
		/// <summary>
		/// Normally driven by AllDiscountFlag. A direct assignment here is overwritten the next
		/// time AllDiscountFlag is set.
		/// </summary>
		public virtual Visibility AllDiscountFlagTypeVisibility { 
		    get => _allDiscountFlagTypeVisibility;
		    set
                {
                    _allDiscountFlagTypeVisibility = value;
                    RaisePropertyChanged(nameof(AllDiscountFlagTypeVisibility));
                }
		}
		public virtual string PayAllMoney { 
		    get => _payAllMoney;
		    set
                {
                    _payAllMoney = value;
                    RaisePropertyChanged(nameof(PayAllMoney));
                }
		}
		public virtual string WXMemberCodeAutoPay { 
		    get => _wxMemberCodeAutoPay;
		    set
                {
                    _wxMemberCodeAutoPay = value;
                    RaisePropertyChanged(nameof(WXMemberCodeAutoPay));
                }
		}
		public virtual string PrnTicketQrCode { 
		    get => _prnTicketQrCode;
		    set
                {
                    _prnTicketQrCode = value;
                    RaisePropertyChanged(nameof(PrnTicketQrCode));
                }
		}
		public virtual string ChangeAmtLessHundred { 
		    get => _changeAmtLessHundred;
		    set
                {
                    _changeAmtLessHundred = value;
                    RaisePropertyChanged(nameof(ChangeAmtLessHundred));
                }
		}
		public virtual string PrnUnionSame { 
		    get => _prnUnionSame;
		    set
                {
                    _prnUnionSame = value;
                    RaisePropertyChanged(nameof(PrnUnionSame));
                }
		}
		public virtual string PayAmtShortcutFlag { 
		    get => _payAmtShortcutFlag;
		    set
                {
                    _payAmtShortcutFlag = value;
                    RaisePropertyChanged(nameof(PayAmtShortcutFlag));
                }
		}
		public virtual string PayCombineWechatAlipayFlag { 
		    get => _payCombineWechatAlipayFlag;
		    set
                {
                    _payCombineWechatAlipayFlag = value;
                    RaisePropertyChanged(nameof(PayCombineWechatAlipayFlag));
                }
		}
		public virtual string PayUseEnterShortcutKey { 
		    get => _payUseEnterShortcutKey;
		    set
                {
                    _payUseEnterShortcutKey = value;
                    RaisePropertyChanged(nameof(PayUseEnterShortcutKey));
                }
		}
		public virtual string VipPrivateProtect { 
		    get => _vipPrivateProtect;
		    set
                {
                    _vipPrivateProtect = value;
                    RaisePropertyChanged(nameof(VipPrivateProtect));
                }
		}
		/// <summary>
		/// These defaults go straight into the backing fields. No setter runs during construction,
		/// so none of the visibility logic above is applied to them.
		/// </summary>
		private string _quickScanPay = "1";
		private string _scanPayAutoClearTable = "1";
		private string _elmRetailAmt = "0";
		private string _weChatFacePay = "0";
		private string _practiceAddPriceDiscount = "1";
		private string _masterInputClassAmt = "0";
		private string _payVoiceFlag = "0";
		private string _scanPayPrint = "1";
		private string _balanceOfRemind = "0";
		private string _payReserveVip = "1";
		private string _kcOnlyApplyWeChat = "1";
		private string _payAutoDeposit = "1";
		private string _allDiscountFlag = "1";
		/// <summary>
		/// The default "1" matches the initial rate and type visibilities below. _disRateVisibility
		/// has no initializer and so starts as default(Visibility), which is Visible, while
		/// _disTypeVisibility starts Collapsed.
		/// </summary>
		private string _allDiscountFlagType = "1";
		private string _allDiscountFlagRate;
		private string _smallChangeType = "1";
		private string _smallChangeFlag = "1";

		/// <summary>
		/// _smallChangeType and _allDiscountFlag both default to "1", yet this field and
		/// _allDiscountFlagTypeVisibility start Collapsed. Those sections become visible only after
		/// the matching setter is assigned a value.
		/// </summary>
		private Visibility _smallChangeTypeVisibility = Visibility.Collapsed;
		private Visibility _disTypeVisibility = Visibility.Collapsed;
		private Visibility _disRateVisibility;
		private Visibility _allDiscountFlagTypeVisibility = Visibility.Collapsed;
		/// <summary>
		/// Kept as a string like the flags; no parsing or arithmetic on it happens in this class.
		/// </summary>
		private string _payAllMoney = "40";
		private string _wxMemberCodeAutoPay = "1";
		private string _prnTicketQrCode = "1";
		private string _changeAmtLessHundred = "0";
		private string _prnUnionSame = "1";
		private string _payAmtShortcutFlag = "1";
		private string _payCombineWechatAlipayFlag = "1";
		private string _payUseEnterShortcutKey = "0";
		/// <summary>
		/// Unlike most flags, this defaults to "5"; the class gives it no range or meaning.
		/// </summary>
		private string _vipPrivateProtect = "5";
	}
}
