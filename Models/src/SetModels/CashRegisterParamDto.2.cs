/*
 * Holds cashier-side terminal options as string codes. Each code sits in a private field with a
 * default and is exposed through a virtual property whose setter stores the value and raises a
 * change notification under the property's literal name. Most settings stand alone, but three
 * setters also drive Visibility properties: the all-items discount mode shows the discount-type
 * selector, the discount type switches between rate and amount fields, and the small-change type
 * shows its extra field. Within this class those Visibility properties change only through these
 * setters. Nothing here parses or range-checks any code.
 */
using System.Collections.Concurrent;
using System.Windows;

namespace Models.SetModels
{
    /// <summary>
    /// 收银机其他设置
    /// </summary>
    public class CashRegisterParamDto : NotificationObject
    {

        #region 10.41 扫码支付显示方式

        //1-弹框; 0-填入付款金额
        private string quickScanPay = "0";
        /// <summary>
        /// Setters in this class never compare with the old value, so assigning the same code again
        /// still raises a notification. The string passed to RaisePropertyChanged must match the
        /// property name exactly; after a rename, a stale string would announce a property that no
        /// longer exists.
        /// </summary>
        public virtual string QuickScanPay
        {
            get => quickScanPay;
            set { quickScanPay = value; RaisePropertyChanged("QuickScanPay"); }
        }

        #endregion

        #region 10.43 清除VIP时自动清除付款界面的扫码付款

        //1-自动清除; 0-不自动清除';
        private string scanPayAutoClearTable = "1";
        public virtual string ScanPayAutoClearTable
        {
            get => scanPayAutoClearTable;
            set { scanPayAutoClearTable = value; RaisePropertyChanged("ScanPayAutoClearTable"); }
        }

        #endregion

        #region 10.40 允许优惠金额，调整到零售价

        //1-允许; 0-不允许;'
        private string elmRetailAmt = "0";
        public virtual string ElmRetailAmt
        {
            get => elmRetailAmt;
            set { elmRetailAmt = value; RaisePropertyChanged("ElmRetailAmt"); }
        }

        #endregion

        #region 10.39 是否允许扫描付款二维码退货
        //扫描微信二维码付款: 0-正向; 1-反向;默认正向
        private string weChatFacePay = "0";
        public virtual string WeChatFacePay
        {
            get => weChatFacePay;
            set { weChatFacePay = value; RaisePropertyChanged("WeChatFacePay"); }
        }
        #endregion

        #region 10.36 手工录入时加单商品是否开启优惠

        //1-开启; 0-关闭
        private string practiceAddPriceDiscount = "0";
        public virtual string PracticeAddPriceDiscount
        {
            get => practiceAddPriceDiscount;
            set { practiceAddPriceDiscount = value; RaisePropertyChanged("PracticeAddPriceDiscount"); }
        }
        #endregion

        #region 10.35 会员自动选择线上
        //录入款台: 1-自动选择线上; 0-不选中线上;
        private string masterInputClassAmt = "1";
        public virtual string MasterInputClassAmt
        {
            get => masterInputClassAmt;
            set { masterInputClassAmt = value; RaisePropertyChanged("MasterInputClassAmt"); }
        }
        #endregion

        #region 10.32 语音播报数字类型
        //0：读一二三四 1：读壹贰叁肆 2：读幺二三四
        private string payVoiceFlag = "0";
        public virtual string PayVoiceFlag
        {
            get => payVoiceFlag;
            set { payVoiceFlag = value; RaisePropertyChanged("PayVoiceFlag"); }
        }
        #endregion

        #region 10.30 扫码付款清除VIP是否打印优惠券、折扣券

        //1-清除Vip前打印,2清除Vip后打印,0-都不打印,3-都打印
        private string scanPayPrint = "0";
        /// <summary>
        /// The comment above lists four codes, but the setter does not restrict input to that set,
        /// so any other string is stored unchanged.
        /// </summary>
        public virtual string ScanPayPrint
        {
            get => scanPayPrint;
            set { scanPayPrint = value; RaisePropertyChanged("ScanPayPrint"); }
        }
        #endregion

        #region 10.25 储值卡余额低位自动打印提示单

        //储值卡余额提示数量
        private string balanceOfRemind = "10";
        /// <summary>
        /// Unlike the switch codes, this is a count held as text. The setter accepts any string, so
        /// a non-numeric entry is stored as typed; nothing in this class converts it to a number.
        /// </summary>
        public virtual string BalanceOfRemind
        {
            get => balanceOfRemind;
            set { balanceOfRemind = value; RaisePropertyChanged("BalanceOfRemind"); }
        }
        #endregion

        #region 10.22 储值卡允许会员预借余额

        //储值卡允许会员预借余额,0-不允许;1-允许(可透支)
        private string payReserveVip = "0";
        public virtual string PayReserveVip
        {
            get => payReserveVip;
            set { payReserveVip = value; RaisePropertyChanged("PayReserveVip"); }
        }
        #endregion

        #region 10.20 产生库存小票仅保留微信小票

        //库存类单据仅保留微信小票:0-产生类单据，仅保留微信小票;1-会打印出全部小票**
        private string kcOnlyApplyWeChat = "0";
        public virtual string KcOnlyApplyWeChat
        {
            get => kcOnlyApplyWeChat;
            set { kcOnlyApplyWeChat = value; RaisePropertyChanged("KcOnlyApplyWeChat"); }
        }
        #endregion

        #region 10.19 现金退款等微信退款审核收款单是否需要手工入账
        //微信退款审核后收款单自动入账
        private string payAutoDeposit = "0";
        public virtual string PayAutoDeposit
        {
            get => payAutoDeposit;
            set { payAutoDeposit = value; RaisePropertyChanged("PayAutoDeposit"); }
        }
        #endregion

        #region 10.10 收银全部商品进行优惠方式

        //收银付款界面全部商品进行优惠:优惠按方式: 0-不使用该功能 1-按折扣率进行优惠 2-按优惠金额优惠
        private string allDiscountFlag = "0";
        public virtual string AllDiscountFlag
        {

            get => allDiscountFlag;
            // The setter writes the field, then sets AllDiscountFlagTypeVisibility, which raises
            // its own notification, and only then raises AllDiscountFlag. Listeners therefore see
            // the selector's new visibility before the mode change. Only the exact string "2"
            // shows the selector; "0", "1", null or " 2" all collapse it. It never touches
            // DisRateVisibility or DisTypeVisibility, so those keep whatever AllDiscountFlagType
            // last set.
            set
            {
                allDiscountFlag = value;
                if (value == "2")
                {
                    AllDiscountFlagTypeVisibility = Visibility.Visible;
                }
                else
                {
                    AllDiscountFlagTypeVisibility = Visibility.Collapsed;
                }
                RaisePropertyChanged("AllDiscountFlag");
            }
        }

        #endregion

        #region 10.11 收银全部商品进行优惠按金额还是比率

        //优惠类型: 1-按比率优惠; 2-按金额优惠
        private string allDiscountFlagType = "1";
        /// <summary>
        /// The field starts at "1" without going through the setter. DisRateVisibility therefore
        /// stays Collapsed until a value is assigned to this property, even though the stored type
        /// already selects the rate.
        /// </summary>
        public virtual string AllDiscountFlagType
        {
            get => allDiscountFlagType;
            set
            {
                // For "1" the rate field is shown and the amount field hidden, and "2" does the
                // reverse. Any other value is still stored but leaves both visibilities as they
                // were; for example, setting "3" after "2" keeps the amount field visible. Both
                // visibility notifications are raised before this property's own.
                allDiscountFlagType = value;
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
                RaisePropertyChanged("AllDiscountFlagType");
            }
        }

        #endregion

        #region 10.17 收银全部商品进行优惠按比率的比率

        //收银全部商品进行优惠按比率的比率
        private string allDiscountFlagRate = "60";
        /// <summary>
        /// Stored as text with no range check, so a value such as "160" or "abc" is kept. Its
        /// setter changes no visibility.
        /// </summary>
        public virtual string AllDiscountFlagRate
        {

            get => allDiscountFlagRate;
            set { allDiscountFlagRate = value; RaisePropertyChanged("AllDiscountFlagRate"); }

        }

        #endregion

        #region 10.07 零钱购账

        //零钱购账类型
        private string smallChangeType = "0";
        public virtual string SmallChangeType
        {
            get => smallChangeType;
            set
            {
                smallChangeType = value;
                // Either "1" or "2" shows the extra field, and every other value collapses it,
                // including the default "0", null or an unlisted code. The visibility notification
                // is raised before SmallChangeType's own.
                if (value == "1" || value == "2")
                {
                    SmallChangeTypeVisibility = Visibility.Visible;
                }
                else
                {
                    SmallChangeTypeVisibility = Visibility.Collapsed;
                }

                RaisePropertyChanged("SmallChangeType");
            }
        }


        //零钱购账密码
        private string smallChangeFlag = "";
        public virtual string SmallChangeFlag
        {
            get => smallChangeFlag;
            set { smallChangeFlag = value; RaisePropertyChanged("SmallChangeFlag"); }
        }


        /// <summary>
        /// Starts Collapsed, which agrees with smallChangeType's default "0" even though field
        /// initializers do not run the setter.
        /// </summary>
        private Visibility smallChangeTypeVisibility = Visibility.Collapsed;
        public virtual Visibility SmallChangeTypeVisibility
        {
            get => smallChangeTypeVisibility;
            set { smallChangeTypeVisibility = value; RaisePropertyChanged("SmallChangeTypeVisibility"); }
        }

        /// <summary>
        /// Only AllDiscountFlagType's setter changes this in the class, and for "1" or "2" it
        /// always leaves it in the opposite state to DisRateVisibility.
        /// </summary>
        private Visibility disTypeVisibility = Visibility.Collapsed;
        public virtual Visibility DisTypeVisibility
        {
            get => disTypeVisibility;
            set { disTypeVisibility = value; RaisePropertyChanged("DisTypeVisibility"); }
        }

        /// <summary>
        /// Starts Collapsed along with DisTypeVisibility, so both inputs are hidden until
        /// AllDiscountFlagType receives "1" or "2".
        /// </summary>
        private Visibility disRateVisibility = Visibility.Collapsed;
        public virtual Visibility DisRateVisibility
        {
            get => disRateVisibility;
            set { disRateVisibility = value; RaisePropertyChanged("DisRateVisibility"); }
        }

        /// <summary>
        /// Changed only by AllDiscountFlag's setter in this class; its Collapsed default agrees
        /// with that mode's default "0".
        /// </summary>
        private Visibility allDiscountFlagTypeVisibility = Visibility.Collapsed;
        public virtual Visibility AllDiscountFlagTypeVisibility
        {
            get => allDiscountFlagTypeVisibility;
            set { allDiscountFlagTypeVisibility = value; RaisePropertyChanged("AllDiscountFlagTypeVisibility"); }
        }


        #endregion

        #region 10.06 买满金额点击整单付款实收金额按键自动支付

        //1-开启; 0-不开启;默认0');
        private string payAllMoney = "0";
        public virtual string PayAllMoney
        {
            get => payAllMoney;
            set { payAllMoney = value; RaisePropertyChanged("PayAllMoney"); }
        }

        #endregion


        #region 10.03 微信会员码自动触发付款

        //扫描微信会员码自动支付 :0-不开启,1-开启
        private string wxMemberCodeAutoPay = "0";
        public virtual string WXMemberCodeAutoPay
        {
            get => wxMemberCodeAutoPay;
            set { wxMemberCodeAutoPay = value; RaisePropertyChanged("WXMemberCodeAutoPay"); }
        }
        #endregion


        #region 10.02 小票二维码设置

        //小票末尾的二维码 0-卡券二维码 1-小票二维码 2-本部门15日内促销商品二维码 3-全集团15日内促销商品二维码
        private string prnTicketQrCode = "0";
        public virtual string PrnTicketQrCode
        {
            get => prnTicketQrCode;
            set { prnTicketQrCode = value; RaisePropertyChanged("PrnTicketQrCode"); }
        }
        #endregion

        #region 10.01 找零金额小于100打印现金券

        //找零金额小于100即打印现金券开关,0-不打印任何规则的现金券,1 优遇现金券,2 小于第一条规则,3 打印优遇+小于100
        private string changeAmtLessHundred = "0";
        /// <summary>
        /// Only the rule code is stored here; the amount threshold is not a value in this class.
        /// </summary>
        public virtual string ChangeAmtLessHundred
        {
            get => changeAmtLessHundred;
            set { changeAmtLessHundred = value; RaisePropertyChanged("ChangeAmtLessHundred"); }
        }
        #endregion

        #region 10.04 微信聚合码多种小票方式

        //微信聚合：同步0-重印主扫小票 1-本单合并一种方式打印 2-本单多单合并一种方式打印
        private string prnUnionSame = "0";
        public virtual string PrnUnionSame
        {
            get => prnUnionSame;
            set { prnUnionSame = value; RaisePropertyChanged("PrnUnionSame"); }
        }
        #endregion

        #region 10.05 收银付款界面的付款方式快捷金额

        //收银付款界面的付款方式是否启用固定的快捷金额
        private string payAmtShortcutFlag = "0";
        /// <summary>
        /// A plain switch code with no dependent visibility. Adding a field that should appear with
        /// it would need the same pattern used by AllDiscountFlag: set the Visibility property
        /// before raising this property's own notification.
        /// </summary>
        public virtual string PayAmtShortcutFlag
        {
            get => payAmtShortcutFlag;
            set { payAmtShortcutFlag = value; RaisePropertyChanged("PayAmtShortcutFlag"); }
        }
        #endregion

    }
}
