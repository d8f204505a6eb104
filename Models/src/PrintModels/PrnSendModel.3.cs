/*
 * Holds the options for one print job: ticket count, cash-drawer trigger, reprint and preprint
 * flags, payment voucher number, member-info printing, mall and takeout order printing, and
 * printing by serving point with its printer name. Each setter stores the value and then passes
 * the property's name, taken from a lambda by NotificationObject.GetPropertyName, to
 * RaisePropertyChanged. There is no equality check, so observers hear about every assignment, even
 * one that writes the same value again. No property reads or changes another and no call order is
 * required. [Serializable] lets formatters that honour the attribute serialize its fields.
 */
using System;

namespace Models.PrintModels
{
    /// <summary>
    /// 打印发送内容
    /// </summary>
    [Serializable]
    public class PrnSendModel : NotificationObject
    {
        #region 打印小票数
        /// <summary>
        /// Starts at 1, so a model whose count is never set asks for one ticket; the setter stores
        /// any int as given, zero or negative included, with no range check.
        /// </summary>
        private int _PrnTicketNums = 1;
        /// <summary>
        /// 打印小票数
        /// </summary>
        public int PrnTicketNums
        {
            get { return _PrnTicketNums; }
            set
            {
                _PrnTicketNums = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => PrnTicketNums));

            }
        }
        #endregion

        #region 触发开启钱箱指令，等于1：开启，等于0：不开
        /// <summary>
        /// Left at the int default of 0, which by the rule above means the drawer is not opened
        /// unless a caller assigns 1; any other value is stored as given.
        /// </summary>
        private int _JudgeOpenBoxCmd;

        /// <summary>
        /// 触发开启钱箱指令，等于1：开启，等于0：不开
        /// </summary>
        public int JudgeOpenBoxCmd
        {
            get
            {
                return _JudgeOpenBoxCmd;
            }
            set
            {
                _JudgeOpenBoxCmd = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => JudgeOpenBoxCmd));
            }
        }

        #endregion

        #region 是否打印补打单

        /// <summary>
        /// 是否打印补打单
        /// 默认为false:未补打
        /// </summary>
        private bool _TicketRePrint;
        public bool TicketRePrint
        {
            get { return _TicketRePrint; }
            set
            {
                _TicketRePrint = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => TicketRePrint));
            }
        }
        #endregion

        #region 是否打印预打单

        /// <summary>
        /// 是否打印预打单
        /// 默认为false:未预打
        /// </summary>
        private bool _TicketPrePrint;
        public bool TicketPrePrint
        {
            get { return _TicketPrePrint; }
            set
            {
                _TicketPrePrint = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => TicketPrePrint));
            }
        }

        #endregion

        #region 微信支付宝等交易凭据号
        /// <summary>
        /// Starts as an empty string rather than null, so it reads as empty until a caller assigns
        /// something else, null included.
        /// </summary>
        private string _TradeAssistant = "";
        /// <summary>
        /// 微信支付宝等交易凭据号
        /// </summary>
        public string TradeAssistant
        {
            get { return _TradeAssistant; }
            set
            {
                _TradeAssistant = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => TradeAssistant));
            }
        }
        #endregion

        #region 打印会员卡信息
        /// <summary>
        /// 打印会员相关信息
        /// </summary>
        private bool _TicketPrnVip;
        /// <summary>
        /// The backing field is named _TicketPrnVip while the property is TicketPrnVipInfo; the
        /// lambda names the property, so the notification carries the public name.
        /// </summary>
        public bool TicketPrnVipInfo
        {
            get { return _TicketPrnVip; }
            set
            {
                _TicketPrnVip = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => TicketPrnVipInfo));
            }
        }
        #endregion

        #region 打印商城订单
        /// <summary>
        /// 打印商城订单
        /// </summary>
        private bool _PrnMallOrderFlag;
        public bool PrnMallOrderFlag
        {
            get { return _PrnMallOrderFlag; }
            set
            {
                _PrnMallOrderFlag = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => PrnMallOrderFlag));
            }
        }

        #region 是否需要打印右侧菜单
        /// <summary>
        /// Defaults to true, unlike the other flags here, so this option is on unless a caller
        /// turns it off; it sits in the mall-order region but is stored and notified independently
        /// of PrnMallOrderFlag.
        /// </summary>
        private bool _NeedPrnMallDish = true;

        public bool NeedPrnMallDish
        {
            get { return _NeedPrnMallDish; }
            set
            {
                _NeedPrnMallDish = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => NeedPrnMallDish));
            }
        }
        #endregion
        #endregion

        #region 打印按出餐点打点
        /// <summary>
        /// 打印按出餐点打点
        /// </summary>
        private bool _PrnByUserRep;
        /// <summary>
        /// Only a flag; the printer it refers to is named separately in PrnByUserRepName, and
        /// setting one neither changes nor checks the other.
        /// </summary>
        public bool PrnByUserRep
        {
            get
            {
                return _PrnByUserRep;
            }
            set
            {
                _PrnByUserRep = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => PrnByUserRep));
            }
        }
        #region 出餐点的打印机名称
        /// <summary>
        /// Empty by default; nothing here requires PrnByUserRep to be true when a name is set, or a
        /// name when the flag is true.
        /// </summary>
        private string _PrnByUserRepName = "";
        /// <summary>
        /// 出餐点的打印机名称
        /// </summary>
        public string PrnByUserRepName
        {
            get { return _PrnByUserRepName; }
            set
            {
                _PrnByUserRepName = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => PrnByUserRepName));
            }
        }
        #endregion


        #endregion

        #region 打印外卖商城订单
        /// <summary>
        /// 打印外卖商城订单
        /// </summary>
        private bool _PrnTakeOutOrderFlag;
        /// <summary>
        /// Like the other bool flags apart from NeedPrnMallDish, starts false and raises a
        /// notification on every assignment.
        /// </summary>
        public bool PrnTakeOutOrderFlag
        {
            get { return _PrnTakeOutOrderFlag; }
            set
            {
                _PrnTakeOutOrderFlag = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => PrnTakeOutOrderFlag));
            }
        }

        #endregion
    }
}
