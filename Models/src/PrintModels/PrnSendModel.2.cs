/*
 * Serializable models for print options, single ticket lines, member balances and member
 * transactions. Each property stores to its backing field and raises a change notification under
 * its own name, so bindings follow the values. PrnSendDrvInfo reads PrnTicketInfo's line text,
 * font size, bold flag, logo name and image size when it draws a receipt.
 */
using System;

namespace Models.PrintModels
{
    /// <summary>
    /// 打印
    /// </summary>
    [Serializable]
    public class PrnSendModel : NotificationObject
    {
        /// <summary>
        /// One copy by default.
        /// </summary>
        private int _prnTicketNums = 1;

        private int _judgeOpenBoxCmd;

        private bool _ticketRePrint;

        private bool _ticketPrePrint;

        private bool _ticketPrnVipInfo;

        /// <summary>
        /// A plain field, so changing it raises no notification, unlike the properties.
        /// </summary>
        public int RepType = 0;//1 小票 2 报表

        /// <summary>
        /// The string passed to RaisePropertyChanged must match the property name for bindings to
        /// update.
        /// </summary>
        public int PrnTicketNums { get { return _prnTicketNums; }set { _prnTicketNums=value; RaisePropertyChanged("PrnTicketNums"); } }
        public string RepWidth = "80";//小票宽度
        public string RepHeight = "297";//小票高度
        public int JudgeOpenBoxCmd { get { return _judgeOpenBoxCmd; } set { _judgeOpenBoxCmd = value; RaisePropertyChanged("JudgeOpenBoxCmd"); } }

        public bool TicketRePrint { get { return _ticketRePrint; } set { _ticketRePrint = value; RaisePropertyChanged("TicketRePrint"); } }

        public bool TicketPrePrint { get { return _ticketPrePrint; } set { _ticketPrePrint = value; RaisePropertyChanged("TicketPrePrint"); } }

        /// <summary>
        /// Backed by _tradeAssistant, which starts as an empty string.
        /// </summary>
        public string TradeAssistant { get { return _tradeAssistant; } set { _tradeAssistant = value; RaisePropertyChanged("TradeAssistant"); } }

        public bool TicketPrnVipInfo { get { return _ticketPrnVipInfo; }  set { _ticketPrnVipInfo = value; RaisePropertyChanged("TicketPrnVipInfo"); } }

        //添加新属性
        private bool _prnMallOrderFlag;

        public bool PrnMallOrderFlag { get { return _prnMallOrderFlag; } set { _prnMallOrderFlag = value; RaisePropertyChanged("PrnMallOrderFlag"); } }

        private string _tradeAssistant = "";

        /// <summary>
        /// Starts true, while the other flags in this class start false.
        /// </summary>
        private bool _needPrnMallDish = true;

        public bool NeedPrnMallDish { get { return _needPrnMallDish; } set { _needPrnMallDish = value; RaisePropertyChanged("NeedPrnMallDish"); } }


        private string _prnByUserRepName = "";

        private bool _prnByUserRep;

        public bool PrnByUserRep { get { return _prnByUserRep; } set { _prnByUserRep = value; RaisePropertyChanged("PrnByUserRep"); } }

        public string PrnByUserRepName { get { return _prnByUserRepName; } set { _prnByUserRepName = value; RaisePropertyChanged("PrnByUserRepName"); } }

        private bool _prnTakeOutOrderFlag;

        public bool PrnTakeOutOrderFlag { get { return _prnTakeOutOrderFlag; } set { _prnTakeOutOrderFlag = value; RaisePropertyChanged("PrnTakeOutOrderFlag"); } }
    }


    /// <summary>
    /// 小票打印内容
    /// </summary>
    [Serializable]
    public class PrnTicketInfo : NotificationObject
    {
        /// <summary>
        /// The string fields start empty rather than null.
        /// </summary>
        private string _sPrnLineStr = "";

        private string _sPrnFont = "";

        /// <summary>
        /// CreateFont treats 1 as bold and any other value as regular.
        /// </summary>
        private int? _iSolid = 0;

        private int? _iUnderLine = 0;

        /// <summary>
        /// Nullable, but the drawing code reads .Value, so a null size throws there; the default 9
        /// is also the size CreateFont gets for feed lines.
        /// </summary>
        private int? _iPrnFontNo = 9;

        private int? _iHeigtTimes = 0;

        /// <summary>
        /// 打印的内容
        /// </summary>
        public virtual string sPrnLineStr { get { return _sPrnLineStr; } set { _sPrnLineStr = value; RaisePropertyChanged("sPrnLineStr"); } }

        /// <summary>
        /// 字体
        /// </summary>
        public virtual string sPrnFont { get { return _sPrnFont; } set { _sPrnFont = value; RaisePropertyChanged("sPrnFont"); } }

        /// <summary>
        /// 是否加粗
        /// </summary>
        public virtual int? iSolid { get { return _iSolid; } set { _iSolid = value; RaisePropertyChanged("iSolid"); } }

        /// <summary>
        /// 是否带下划线
        /// </summary>
        public virtual int? iUnderLine { get { return _iUnderLine; } set { _iUnderLine = value; RaisePropertyChanged("iUnderLine"); } }

        /// <summary>
        /// 字体大小
        /// 一个汉字距离
        /// </summary>
        public virtual int? iPrnFontNo { get { return _iPrnFontNo; } set { _iPrnFontNo = value; RaisePropertyChanged("iPrnFontNo"); } }

        /// <summary>
        /// 行距倍数
        /// </summary>
        public virtual int? iHeigtTimes { get { return _iHeigtTimes; } set { _iHeigtTimes = value; RaisePropertyChanged("iHeigtTimes"); } }

        /// <summary>
        /// Defaults to 1.
        /// </summary>
        private int _labelAlign = 1;


        /// <summary>
        /// Defaults to 42.
        /// </summary>
        private int _iLinePrnWordWidth = 42;

        /// <summary>
        /// When this holds more than 5 characters, DriverPrintHandle draws the named image from the
        /// Files folder instead of the line text.
        /// </summary>
        private string _sPrnLogoPath = "";

        /// <summary>
        /// 小票打印标签是否居中,0，居左，1居中
        /// </summary>
        public virtual int LabelAlign { get { return _labelAlign; } set { _labelAlign = value; RaisePropertyChanged("LabelAlign"); } }

        /// <summary>
        /// 一行换行长度
        /// </summary>
        public virtual int iLinePrnWordWidth { get { return _iLinePrnWordWidth; } set { _iLinePrnWordWidth = value; RaisePropertyChanged("iLinePrnWordWidth"); } }

        /// <summary>
        /// 打印logo图片名称
        /// </summary>
        public virtual string sPrnLogoPath { get { return _sPrnLogoPath; } set { _sPrnLogoPath = value; RaisePropertyChanged("sPrnLogoPath"); } }

        /// <summary>
        /// Plain auto-properties with no notification; DriverPrintHandle clamps the width to the
        /// paper width but uses the height as given, so the default 0 draws nothing yet still moves
        /// Y down 30 units.
        /// </summary>
        public int imagewidth { get; set; }

        public int imageheigth { get; set; }
    }

    /// <summary>
    /// 会员信息
    /// </summary>
    [Serializable]
    public class PrnVipInfo : NotificationObject
    {
        /// <summary>
        /// String fields start empty and decimal fields start at zero.
        /// </summary>
        private string _vipCardNo = "";

        private decimal _vipSaleMoney;

        private decimal _priorVipCardYe;

        private decimal _vipCardYe;

        private string _vipID = "";

        public virtual string VipCardNo { get { return _vipCardNo; } set { _vipCardNo = value; RaisePropertyChanged("VipCardNo"); } }

        public virtual decimal VipSaleMoney { get { return _vipSaleMoney; } set { _vipSaleMoney = value; RaisePropertyChanged("VipSaleMoney"); } }

        public virtual decimal PriorVipCardYe { get { return _priorVipCardYe; } set { _priorVipCardYe = value; RaisePropertyChanged("PriorVipCardYe"); } }

        public virtual decimal VipCardYe { get { return _vipCardYe; } set { _vipCardYe = value; RaisePropertyChanged("VipCardYe"); } }

        public virtual string VipID { get { return _vipID; } set { _vipID = value; RaisePropertyChanged("VipID"); } }
    }

    /// <summary>
    /// 会员伴随交易
    /// </summary>
    [Serializable]
    public class PrnVipOperInfo : NotificationObject
    {
        private string _vipOperPayType = "";

        private decimal _vipOperPayMoney;

        private decimal _vipOperAddMoney;

        private decimal _vipOperSendMoney;

        private string _vipOperTime = "";

        private string _vipAddMemo = "";

        /// <summary>
        /// Defaults to 1 rather than zero.
        /// </summary>
        private int _vipOperType = 1;

        private string _vipOperUser = "";

        private decimal _vipOperDecFen;

        private decimal _vipOperChangeYe;

        /// <summary>
        /// One set by default, with SuitAmt starting at zero.
        /// </summary>
        private decimal _suitNums = 1;

        private decimal _suitAmt;

        public virtual string VipOperPayType { get { return _vipOperPayType; } set { _vipOperPayType = value; RaisePropertyChanged("VipOperPayType"); } }

        public virtual decimal VipOperPayMoney { get { return _vipOperPayMoney; } set { _vipOperPayMoney = value; RaisePropertyChanged("VipOperPayMoney"); } }

        public virtual decimal VipOperAddMoney { get { return _vipOperAddMoney; } set { _vipOperAddMoney = value; RaisePropertyChanged("VipOperAddMoney"); } }

        public virtual decimal VipOperSendMoney { get { return _vipOperSendMoney; } set { _vipOperSendMoney = value; RaisePropertyChanged("VipOperSendMoney"); } }

        public virtual string VipOperTime { get { return _vipOperTime; } set { _vipOperTime = value; RaisePropertyChanged("VipOperTime"); } }

        public virtual string VipAddMemo { get { return _vipAddMemo; } set { _vipAddMemo = value; RaisePropertyChanged("VipAddMemo"); } }

        public virtual int VipOperType { get { return _vipOperType; } set { _vipOperType = value; RaisePropertyChanged("VipOperType"); } }

        public virtual string VipOperUser { get { return _vipOperUser; } set { _vipOperUser = value; RaisePropertyChanged("VipOperUser"); } }

        public virtual decimal VipOperDecFen { get { return _vipOperDecFen; } set { _vipOperDecFen = value; RaisePropertyChanged("VipOperDecFen"); } }

        public virtual decimal VipOperChangeYe { get { return _vipOperChangeYe; } set { _vipOperChangeYe = value; RaisePropertyChanged("VipOperChangeYe"); } }

        //业务追加因素
        public string ReimbursementPaymentName { get; set; }

        /// <summary>
        /// These auto-properties raise no notification and start as null, unlike the notifying
        /// strings, which start empty.
        /// </summary>
        public string ReimbursementRemark { get; set; }
        private string _vipSaleUser = "";

        /// <summary>
        /// 套餐份数
        /// </summary>
        public virtual decimal SuitNums { get { return _suitNums; } set { _suitNums = value; RaisePropertyChanged("SuitNums"); } }

        /// <summary>
        /// 套餐价格
        /// </summary>
        public virtual decimal SuitAmt
        {
            get { return _suitAmt; }
            set { _suitAmt = value; RaisePropertyChanged("SuitAmt"); }
        }

        /// <summary>
        /// 售卡员工编码
        /// </summary>
        public virtual string VipSaleUser { get { return _vipSaleUser; } set { _vipSaleUser = value; RaisePropertyChanged("VipSaleUser"); } }
    }
}
