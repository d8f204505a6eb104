/*
 * Holds one receipt printer's configuration and the bookkeeping for one queued print job in a
 * single serializable object. Most setting setters store the value and then announce the change by
 * name, so WPF views bound to those properties refresh. Nearly every setting is a string: a Y/N
 * flag, a None or NONE placeholder, a width, or a print position, and printing code must parse
 * these and compare them by exact spelling. The only logic lives in the PrnPageType setter, which
 * derives the character width and paper width from the chosen page type. The job fields (status,
 * times, counts, bill and table identifiers) are plain properties that raise no notification.
 */
using System;

namespace Models.PrintModels
{
    // 打印机参数类
    [Serializable]
    public class PrinterParam : NotificationObject
    {
        /// <summary>
        /// Does no work itself. Every default comes from the field initializers, which run before
        /// this body, so a new instance already holds the page mode, widths and flags those
        /// initializers set and is consistent without calling any setter.
        /// </summary>
        public PrinterParam()
        {
        }

        /// <summary>
        /// Virtual, so a derived type can override it. An override that does not call this setter
        /// also skips the change notification, and a view bound to the property would then miss
        /// updates.
        /// </summary>
        public virtual string JustPrintSaleReport
        {
            get { return this._JustPrintSaleReport; }
            set
            {
                // The setter never compares the old and new values. Assigning the same string
                // again still raises a notification, so a handler that reacts to this property
                // runs once for every assignment, including ones that change nothing.
                this._JustPrintSaleReport = value;
                // The literal name must match the property name exactly. A WPF binding to a
                // property on an INotifyPropertyChanged source refreshes only when the raised name
                // equals the bound path, so renaming the property without this string leaves the
                // view stale.
                RaisePropertyChanged("JustPrintSaleReport");
            }
        }
        /// <summary>
        /// The default is a lower-case n, while most flags in the class use upper-case Y or N. C#
        /// string equality is case-sensitive by default, so any check against this value has to use
        /// the same lower-case spelling or compare case-insensitively.
        /// </summary>
        private string _JustPrintSaleReport = "n";

        public string PrnName
        {
            get { return this._PrnName; }
            set
            {
                this._PrnName = value;
                RaisePropertyChanged("PrnName");
            }
        }
        /// <summary>
        /// PrnName raises a notification and starts with a fixed display name, while the similarly
        /// named printername further down starts as null and raises none. The two are separate
        /// fields, and setting one leaves the other unchanged.
        /// </summary>
        private string _PrnName = "票据打印机";

        /// <summary>
        /// This and the other job fields up to dishid have bare setters with no
        /// RaisePropertyChanged call. A view bound to them shows only the value present when the
        /// binding first reads it and does not follow later assignments.
        /// </summary>
        public int fmflag
        {
            get { return this._fmflag; }
            set { this._fmflag = value; }
        }
        private int _fmflag = 0; //0 即时打印 1 打印前等待

        /// <summary>
        /// A plain counter that defaults to zero. Nothing in this class ties it to fmflag or
        /// fmtime, so keeping the three consistent with one another is left entirely to whoever
        /// assigns them.
        /// </summary>
        public int fmcount
        {
            get { return this._fmcount; }
            set { this._fmcount = value; }
        }
        private int _fmcount = 0;

        /// <summary>
        /// An integer that defaults to zero and accepts any value, including negatives. No unit or
        /// range is enforced here, so the reader decides how a stored number is interpreted.
        /// </summary>
        public int fmtime
        {
            get { return this._fmtime; }
            set { this._fmtime = value; }
        }
        private int _fmtime = 0;

        /// <summary>
        /// There is no initializer, so the value is null until assigned. Code that concatenates it
        /// or calls methods on it must allow for null. The same holds for printername, tablename,
        /// billno and dishid.
        /// </summary>
        public string printercode
        {
            get { return this._printercode; }
            set { this._printercode = value; }
        }
        private string _printercode;

        public string printername
        {
            get { return this._printername; }
            set { this._printername = value; }
        }
        private string _printername;

        public string tablename
        {
            get { return this._tablename; }
            set { this._tablename = value; }
        }
        private string _tablename;

        /// <summary>
        /// Nullable, so "not yet sent" is stored as null rather than DateTime.MinValue. Readers
        /// should test HasValue before using Value, because reading Value while it is null throws
        /// InvalidOperationException.
        /// </summary>
        public DateTime? sendtime
        {
            get { return this._sendtime; }
            set { this._sendtime = value; }
        }
        private DateTime? _sendtime = null;

        /// <summary>
        /// Nullable in the same way as sendtime and independent of it. Assigning printtime does not
        /// set or check sendtime, so a record can hold a print time with no send time, or a print
        /// time earlier than its send time.
        /// </summary>
        public DateTime? printtime
        {
            get { return this._printtime; }
            set { this._printtime = value; }
        }
        private DateTime? _printtime = null;

        public string billno
        {
            get { return this._billno; }
            set { this._billno = value; }
        }
        private string _billno;

        /// <summary>
        /// Defaults to zero. Only one specific value is annotated, and the property accepts any
        /// integer without validation.
        /// </summary>
        public int ireptype
        {
            get { return this._ireptype; }
            set { this._ireptype = value; }
        }
        private int _ireptype = 0; //  115 退换货凭证

        /// <summary>
        /// Any integer can be stored, including values outside the four annotated states. Because
        /// no notification is raised, a status column bound to this property will not change when
        /// the queue moves the job from one state to the next.
        /// </summary>
        public int printstatus
        {
            get { return this._printstatus; }
            set { this._printstatus = value; }
        }
        private int _printstatus = 0; //   0  刚入队列  1 正在打印  2 打印完毕  3 打印出错

        /// <summary>
        /// Defaults to 1, unlike the other job integers, which start at 0. The setter accepts any
        /// value, and nothing in the class converts this number into the page or column settings.
        /// </summary>
        public int printmode
        {
            get { return this._printmode; }
            set { this._printmode = value; }
        }
        private int _printmode = 1;  //  1   order  2  Account 3 ALL  = 0  prn all

        /// <summary>
        /// Both reprint and print counters start at zero. They are ordinary int fields, so an
        /// increment past int.MaxValue wraps to a negative number unless it runs in a checked
        /// context.
        /// </summary>
        public int reprintnums
        {
            get { return this._reprintnums; }
            set { this._reprintnums = value; }
        }
        private int _reprintnums = 0;

        public int printnums
        {
            get { return this._printnums; }
            set { this._printnums = value; }
        }
        private int _printnums = 0;

        public string dishid
        {
            get { return this._dishid; }
            set { this._dishid = value; }
        }
        private string _dishid;

        /// <summary>
        /// Holds characters per line as digit text, not as a number, so readers must parse it. The
        /// PrnPageType setter writes to it, but setting it directly never updates PrnPageType, so
        /// the two can drift apart.
        /// </summary>
        public string PrnWordWidth
        {
            get { return this._PrnWordWidth; }
            set
            {
                this._PrnWordWidth = value;
                RaisePropertyChanged("PrnWordWidth");
            }
        }
        /// <summary>
        /// The default of "24" and the "58" default of PrnPageWidthType match what the PrnPageType
        /// setter derives for its own default value. That match is what keeps a freshly constructed
        /// object consistent, because field initializers never run the setter.
        /// </summary>
        private string _PrnWordWidth = "24";

        /// <summary>
        /// Choosing a page type also sets the line width in characters and the paper width, both
        /// through their properties so each raises its own notification. This is the only place in
        /// the class where one setting changes others, and the derivation runs in one direction
        /// only.
        /// </summary>
        public string PrnPageType
        {
            get { return this._PrnPageType; }
            set
            {
                this._PrnPageType = value;
                // The page type notification fires before the derived widths are written. A
                // handler for PrnPageType that reads PrnWordWidth or PrnPageWidthType at that
                // moment still sees the old values, and the new ones arrive in two later
                // notifications.
                RaisePropertyChanged("PrnPageType");
                // String.Contains is ordinal and case-sensitive. For example, "ALL(58+80)模式" gives
                // 24 and 58, "58mm" gives 24 and 58, "80mm" gives 32 and 80, and lower-case "all"
                // matches neither test, so it falls through to 32 and 80. A null value throws
                // NullReferenceException here, after the field is already set and the notification
                // already raised.
                if (this._PrnPageType.Contains("ALL"))
                {
                    this.PrnWordWidth = "24";
                    this.PrnPageWidthType = "58";
                }
                else
                {
                    // Reached only when the value lacks ALL. Any mention of 58 anywhere in the
                    // text selects the narrow setting, so "580" or "58/80" also gives 24
                    // characters on 58 paper.
                    if (this._PrnPageType.Contains("58"))
                    {
                        this.PrnWordWidth = "24";
                        this.PrnPageWidthType = "58";
                    }
                    else
                    {
                        // The fallback for every other value, including the empty string, for
                        // which Contains returns false in both tests. An unrecognised page type
                        // therefore always yields 32 characters on 80 paper rather than leaving
                        // the widths unchanged.
                        this.PrnWordWidth = "32";
                        this.PrnPageWidthType = "80";
                    }
                }
            }
        }
        /// <summary>
        /// Field initializers bypass the setter, so this default does not itself derive the widths.
        /// The initial PrnWordWidth and PrnPageWidthType values are set separately, and they are
        /// chosen to equal what the setter would produce for this string.
        /// </summary>
        private string _PrnPageType = "ALL(58+80)模式";

        /// <summary>
        /// Stored on its own and never touched by the PrnPageType setter. Switching page type
        /// leaves this and PrnPage80 unchanged, so both keep whatever value was last assigned
        /// regardless of which width is active.
        /// </summary>
        public string PrnPage58
        {
            get { return this._PrnPage58; }
            set
            {
                this._PrnPage58 = value;
                RaisePropertyChanged("PrnPage58");
            }
        }
        private string _PrnPage58 = "None"; //DEMO00302220 1/k小票纸宽度配置设置为 58时 票头行 分割符 够显示  的符号个数  每行字数为32打印机默认16个

        //排序标签打印用到的设置START
        public string NameSolid
        {
            get { return this._NameSolid; }
            set
            {
                this._NameSolid = value;
                RaisePropertyChanged("NameSolid");
            }
        }
        /// <summary>
        /// Empty by default, like every *Solid field in this block. None of them is read or derived
        /// anywhere in this class, so their meaning depends entirely on the code that prints from
        /// them.
        /// </summary>
        private string _NameSolid = "";

        public string NumsSolid
        {
            get { return this._NumsSolid; }
            set
            {
                this._NumsSolid = value;
                RaisePropertyChanged("NumsSolid");
            }
        }
        private string _NumsSolid = "";
        
        public string PriceSolid
        {
            get { return this._PriceSolid; }
            set
            {
                this._PriceSolid = value;
                RaisePropertyChanged("PriceSolid");
            }
        }
        private string _PriceSolid = "";

        public string TotalSolid
        {
            get { return this._TotalSolid; }
            set
            {
                this._TotalSolid = value;
                RaisePropertyChanged("TotalSolid");
            }
        }
        private string _TotalSolid = "";

        public string BarCodeSolid
        {
            get { return this._BarCodeSolid; }
            set
            {
                this._BarCodeSolid = value;
                RaisePropertyChanged("BarCodeSolid");
            }
        }
        private string _BarCodeSolid = "";

        public string ProductOrgPriceSolid
        {
            get { return this._ProductOrgPriceSolid; }
            set
            {
                this._ProductOrgPriceSolid = value;
                RaisePropertyChanged("ProductOrgPriceSolid");
            }
        }
        private string _ProductOrgPriceSolid = "";

        public string HeadTitleSolid
        {
            get { return this._HeadTitleSolid; }
            set
            {
                this._HeadTitleSolid = value;
                RaisePropertyChanged("HeadTitleSolid");
            }
        }
        private string _HeadTitleSolid = "";

        public string StoreNameSolid
        {
            get { return this._StoreNameSolid; }
            set
            {
                this._StoreNameSolid = value;
                RaisePropertyChanged("StoreNameSolid");
            }
        }
        private string _StoreNameSolid = "";

        public string HeadLine1Solid
        {
            get { return this._HeadLine1Solid; }
            set
            {
                this._HeadLine1Solid = value;
                RaisePropertyChanged("HeadLine1Solid");
            }
        }
        private string _HeadLine1Solid = "";

        public string HeadLine2Solid
        {
            get { return this._HeadLine2Solid; }
            set
            {
                this._HeadLine2Solid = value;
                RaisePropertyChanged("HeadLine2Solid");
            }
        }
        private string _HeadLine2Solid = "";

        public string HeadLine3Solid
        {
            get { return this._HeadLine3Solid; }
            set
            {
                this._HeadLine3Solid = value;
                RaisePropertyChanged("HeadLine3Solid");
            }
        }
        private string _HeadLine3Solid = "";

        public string EndLine1Solid
        {
            get { return this._EndLine1Solid; }
            set
            {
                this._EndLine1Solid = value;
                RaisePropertyChanged("EndLine1Solid");
            }
        }
        private string _EndLine1Solid = "";

        public string EndLine2Solid
        {
            get { return this._EndLine2Solid; }
            set
            {
                this._EndLine2Solid = value;
                RaisePropertyChanged("EndLine2Solid");
            }
        }
        private string _EndLine2Solid = "";
        public string EndLine3Solid
        {
            get { return this._EndLine3Solid; }
            set
            {
                this._EndLine3Solid = value;
                RaisePropertyChanged("EndLine3Solid");
            }
        }
        private string _EndLine3Solid = "";
        /// <summary>
        /// Kept as plain text with no format or existence check. An empty string is the default,
        /// and nothing here loads or verifies the location it names.
        /// </summary>
        public string HeadLogoUrl
        {
            get { return this._HeadLogoUrl; }
            set
            {
                this._HeadLogoUrl = value;
                RaisePropertyChanged("HeadLogoUrl");
            }
        }
        private string _HeadLogoUrl = "";
        public string EndLogoUrl
        {
            get { return this._EndLogoUrl; }
            set
            {
                this._EndLogoUrl = value;
                RaisePropertyChanged("EndLogoUrl");
            }
        }
        private string _EndLogoUrl = "";

        // 排序标签打印用到的设置END

        public string PrnPage80
        {
            get { return this._PrnPage80; }
            set
            {
                this._PrnPage80 = value;
                RaisePropertyChanged("PrnPage80");
            }
        }
        /// <summary>
        /// Paired with PrnPage58 but independent of it. Both default to the None placeholder rather
        /// than a number, so code parsing either one needs a fallback for the non-numeric default.
        /// </summary>
        private string _PrnPage80 = "None";  //票据小票纸宽度配置设置为 80时 票头行 分割符  够显示  的符号个数  每行字数为48打印机默认24个

        /// <summary>
        /// The PrnPageType setter only ever writes "58" or "80" here. A direct assignment accepts
        /// any text, and such a value is not carried back into PrnWordWidth or PrnPageType.
        /// </summary>
        public string PrnPageWidthType
        {
            get { return this._PrnPageWidthType; }
            set
            {
                this._PrnPageWidthType = value;
                RaisePropertyChanged("PrnPageWidthType");
            }
        }
        private string _PrnPageWidthType = "58";

        public string PrnPortType
        {
            get { return this._PrnPortType; }
            set
            {
                this._PrnPortType = value;
                RaisePropertyChanged("PrnPortType");
            }
        }
        /// <summary>
        /// The default mixes a Latin prefix with Chinese text. Code that matches port types by
        /// Contains or StartsWith would see "Com" here, with a capital C and lower-case om.
        /// </summary>
        private string _PrnPortType = "Com串口";

        //驱动模式类型 值为1 USB模式 值为2 PC中转模式 其他为网口模式
        public string PrnDrvByUSB
        {
            get { return this._PrnDrvByUSB; }
            set
            {
                this._PrnDrvByUSB = value;
                RaisePropertyChanged("PrnDrvByUSB");
            }
        }
        /// <summary>
        /// The default "NO" is text, not a boolean, and it is compared as a string by whoever reads
        /// it.
        /// </summary>
        private string _PrnDrvByUSB = "NO";

        public string PrnPort
        {
            get { return this._PrnPort; }
            set
            {
                this._PrnPort = value;
                RaisePropertyChanged("PrnPort");
            }
        }
        /// <summary>
        /// The default names the first serial port. The property stores whatever text it is given
        /// and does not check that the port exists or is free.
        /// </summary>
        private string _PrnPort = "COM1";


        public string PrnIPAddress
        {
            get { return this._PrnIPAddress; }
            set
            {
                this._PrnIPAddress = value;
                RaisePropertyChanged("PrnIPAddress");
            }
        }
        /// <summary>
        /// "None" stands for "no address" instead of null or an empty string. Code that opens a
        /// network connection must check for this literal before passing the value to an address
        /// parser, which would reject it.
        /// </summary>
        private string _PrnIPAddress = "None";

        public string PrnBaud
        {
            get { return this._PrnBaud; }
            set
            {
                this._PrnBaud = value;
                RaisePropertyChanged("PrnBaud");
            }
        }
        /// <summary>
        /// The unit suffix is part of the stored value, so int.Parse("9600bps") throws
        /// FormatException. A reader must strip the letters first, which leaves 9600, before
        /// configuring a serial port.
        /// </summary>
        private string _PrnBaud = "9600bps";

        public string CutPageCmd
        {
            get { return this._CutPageCmd; }
            set
            {
                this._CutPageCmd = value;
                RaisePropertyChanged("CutPageCmd");
            }
        }
        /// <summary>
        /// Empty by default, meaning no cut sequence is stored. Whether an empty command is skipped
        /// or sent depends on the caller and is not governed here.
        /// </summary>
        private string _CutPageCmd = "";

        public string JudgeCutPage
        {
            get { return this._JudgeCutPage; }
            set
            {
                this._JudgeCutPage = value;
                RaisePropertyChanged("JudgeCutPage");
            }
        }
        /// <summary>
        /// A boolean held as text. bool.Parse accepts "false" or "true" in any letter case with
        /// surrounding spaces, so "False" also parses, but any other text such as "N" or "0" throws
        /// FormatException.
        /// </summary>
        private string _JudgeCutPage = "false";

        public string PrnStatusCmd
        {
            get { return this._PrnStatusCmd; }
            set
            {
                this._PrnStatusCmd = value;
                RaisePropertyChanged("PrnStatusCmd");
            }
        }
        /// <summary>
        /// Held as space-separated two-digit hexadecimal tokens, not as bytes, so it must be split
        /// and converted before being written to the device. The three tokens of the default become
        /// three bytes.
        /// </summary>
        private string _PrnStatusCmd = "1B 5E 0A";

        public string JudgePrnStatus
        {
            get { return this._JudgePrnStatus; }
            set
            {
                this._JudgePrnStatus = value;
                RaisePropertyChanged("JudgePrnStatus");
            }
        }
        /// <summary>
        /// Defaults to the text "true", the opposite of JudgeCutPage, so a new configuration checks
        /// status by default and does not check the cut. The same bool.Parse rules apply.
        /// </summary>
        private string _JudgePrnStatus = "true";

        public string PrnNums
        {
            get { return this._PrnNums; }
            set
            {
                this._PrnNums = value;
                RaisePropertyChanged("PrnNums");
            }
        }
        /// <summary>
        /// "None" is a placeholder that int.Parse rejects. A copy count read from here should go
        /// through int.TryParse with a fallback, otherwise the default configuration fails the
        /// moment a count is needed.
        /// </summary>
        private string _PrnNums = "None";  // 打印份数     前台+服务器

        public string FeedingHeadLines
        {
            get { return this._FeedingHeadLines; }
            set
            {
                this._FeedingHeadLines = value;
                RaisePropertyChanged("FeedingHeadLines");
            }
        }
        /// <summary>
        /// Defaults to "0", which is numeric, while FeedingEndLines defaults to "None". Code that
        /// parses both therefore meets a number for one and a placeholder for the other on a fresh
        /// object.
        /// </summary>
        private string _FeedingHeadLines = "0";   // 出票或强排时开头走纸几行   前台

        public string FeedingEndLines
        {
            get { return this._FeedingEndLines; }
            set
            {
                this._FeedingEndLines = value;
                RaisePropertyChanged("FeedingEndLines");
            }
        }
        private string _FeedingEndLines = "None";  // 单据小票走纸行数 前台

        public string AllTicketFontNo
        {
            get { return this._AllTicketFontNo; }
            set
            {
                this._AllTicketFontNo = value;
                RaisePropertyChanged("AllTicketFontNo");
            }
        }
        private string _AllTicketFontNo = "None"; //DEMO00302220 0 默认字体 1 中等字体 其他的为恒字宽

        public string PrnRepModelName
        {
            get { return this._PrnRepModelName; }
            set
            {
                this._PrnRepModelName = value;
                RaisePropertyChanged("PrnRepModelName");
            }
        }
        /// <summary>
        /// The default is a fixed template label. This class only stores the name and never
        /// resolves it to a template, so a mistyped name is caught, if at all, by the code that
        /// looks it up.
        /// </summary>
        private string _PrnRepModelName = "上海长纬票据模板1";

        public string PrnTabModelName
        {
            get { return this._PrnTabModelName; }
            set
            {
                this._PrnTabModelName = value;
                RaisePropertyChanged("PrnTabModelName");
            }
        }
        private string _PrnTabModelName = "None";

        /// <summary>
        /// Virtual from here on, unlike most settings above. The header fields come in pairs: a
        /// content string and a matching FontNo string, each notifying separately, so changing the
        /// text does not change its font and the reverse.
        /// </summary>
        public virtual string PMHTicketTitle
        {
            //一行打印模式   ■■■■(■代表四个汉字■■■■)
            //两行打印模式   ■■(■代表两个汉字■■)■■ (■代表两个汉字■■)
            //三行打印模式   ■(■代表一个汉字■)■(■代表一个汉字■)■(■代表一个汉字■)
            get { return this._PMHTicketTitle; }
            set
            {
                this._PMHTicketTitle = value;
                RaisePropertyChanged("PMHTicketTitle");
            }
        }
        private string _PMHTicketTitle = "";

        public virtual string TicketTitleFontNo
        {
            get { return this._TicketTitleFontNo; }
            set
            {
                this._TicketTitleFontNo = value;
                RaisePropertyChanged("TicketTitleFontNo");
            }
        }
        /// <summary>
        /// Every FontNo field in the header and footer defaults to "N". The setters accept any
        /// text, so nothing here limits font codes to a fixed set.
        /// </summary>
        private string _TicketTitleFontNo = "N";

        public virtual string PMHStoreName
        {
            get { return this._PMHStoreName; }
            set
            {
                this._PMHStoreName = value;
                RaisePropertyChanged("PMHStoreName");
            }
        }
        private string _PMHStoreName = "";

        public virtual string StoreNameFontNo
        {
            get { return this._StoreNameFontNo; }
            set
            {
                this._StoreNameFontNo = value;
                RaisePropertyChanged("StoreNameFontNo");
            }
        }
        private string _StoreNameFontNo = "N";

        public virtual string PMHTicketHeadNote1
        {
            get { return this._PMHTicketHeadNote1; }
            set
            {
                this._PMHTicketHeadNote1 = value;
                RaisePropertyChanged("PMHTicketHeadNote1");
            }
        }
        private string _PMHTicketHeadNote1 = "";

        public virtual string TicketHeadNote1FontNo
        {
            get { return this._TicketHeadNote1FontNo; }
            set
            {
                this._TicketHeadNote1FontNo = value;
                RaisePropertyChanged("TicketHeadNote1FontNo");
            }
        }
        private string _TicketHeadNote1FontNo = "N";

        public virtual string PMHTicketHeadNote2
        {
            get { return this._PMHTicketHeadNote2; }
            set
            {
                this._PMHTicketHeadNote2 = value;
                RaisePropertyChanged("PMHTicketHeadNote2");
            }
        }
        private string _PMHTicketHeadNote2 = "";

        public virtual string TicketHeadNote2FontNo
        {
            get { return this._TicketHeadNote2FontNo; }
            set
            {
                this._TicketHeadNote2FontNo = value;
                RaisePropertyChanged("TicketHeadNote2FontNo");
            }
        }
        private string _TicketHeadNote2FontNo = "N";

        public virtual string PMHTicketHeadNote3
        {
            get { return this._PMHTicketHeadNote3; }
            set
            {
                this._PMHTicketHeadNote3 = value;
                RaisePropertyChanged("PMHTicketHeadNote3");
            }
        }
        private string _PMHTicketHeadNote3 = "";

        public virtual string TicketHeadNote3FontNo
        {
            get { return this._TicketHeadNote3FontNo; }
            set
            {
                this._TicketHeadNote3FontNo = value;
                RaisePropertyChanged("TicketHeadNote3FontNo");
            }
        }
        private string _TicketHeadNote3FontNo = "N";

        public virtual string PMHBillNo
        {
            get { return this._PMHBillNo; }
            set
            {
                this._PMHBillNo = value;
                RaisePropertyChanged("PMHBillNo");
            }
        }
        /// <summary>
        /// This default is upper-case NONE, while neighbouring settings use None. Ordinal equality
        /// treats the two spellings as different, so a check written for one does not match the
        /// other.
        /// </summary>
        private string _PMHBillNo = "NONE";

        public virtual string PMHCashierNo
        {
            get { return this._PMHCashierNo; }
            set
            {
                this._PMHCashierNo = value;
                RaisePropertyChanged("PMHCashierNo");
            }
        }
        private string _PMHCashierNo = "NONE";  //收银员号

        public virtual string PMHMachineNo
        {
            get { return this._PMHMachineNo; }
            set
            {
                this._PMHMachineNo = value;
                RaisePropertyChanged("PMHMachineNo");
            }
        }
        private string _PMHMachineNo = "NONE";    //机台号

        public virtual string PMHTabHeadTitle
        {
            get { return this._PMHTabHeadTitle; }
            set
            {
                this._PMHTabHeadTitle = value;
                RaisePropertyChanged("PMHTabHeadTitle");
            }
        }
        private string _PMHTabHeadTitle = "None";   // 打印票头标题

        public virtual string TabHeadTitleFontNo
        {
            get { return this._TabHeadTitleFontNo; }
            set
            {
                this._TabHeadTitleFontNo = value;
                RaisePropertyChanged("TabHeadTitleFontNo");
            }
        }
        private string _TabHeadTitleFontNo = "N";    //打印票头标题开启字体 0 默认，2 中文放大一倍 3 英文放大一倍   4 放大2倍  5 放大3倍  6 放大4倍

        public virtual string PMHHeadLine
        {
            get { return this._PMHHeadLine; }
            set
            {
                this._PMHHeadLine = value;
                RaisePropertyChanged("PMHHeadLine");
            }
        }
        /// <summary>
        /// One of the few header settings that defaults to "Y" rather than an empty string or a
        /// placeholder, so predefined lines are switched on for a new configuration.
        /// </summary>
        private string _PMHHeadLine = "Y";   // 是否打印 predefs的画线    Y = 显示经过系统开发(表格形式)打印的画线部份 N 只显示用户自定义(文本形式)的画线部份

        public virtual string PMMXuHao
        {
            get { return this._PMMXuHao; }
            set
            {
                this._PMMXuHao = value;
                RaisePropertyChanged("PMMXuHao");
            }
        }
        private string _PMMXuHao = "TY";    // 是否打印序号(排序号)   TN  ： 物品序号为真实序号且显示，否则显示物品排序号   TY物品序号为排序号  NA 物品排序号：同正序序（品类名下同一商品序号相同）  NB 物品排序号：正序序（商品码下同一商品序号相同）

        public virtual string XuHaoSortNo
        {
            get { return this._XuHaoSortNo; }
            set
            {
                this._XuHaoSortNo = value;
                RaisePropertyChanged("XuHaoSortNo");
            }
        }
        /// <summary>
        /// "0" is the only position default that is a valid number below every other column's
        /// default. It sits in the same numbering space as the other SortNo fields.
        /// </summary>
        private string _XuHaoSortNo = "0";    //打印物品序号顺序     0 不打印  1 第1  2 第2 3 第3 4 第4   5 第5 6 第6     7 第7  8 第8    9 第9   10 第10

        /// <summary>
        /// Each item column is described by up to four settings: a PMM on/off flag, a Width, a
        /// SortNo position and a Line value. They are independent properties, so turning a column
        /// off leaves its width and position stored for when it is turned back on.
        /// </summary>
        public virtual string PMMProductName
        {
            get { return this._PMMProductName; }
            set
            {
                this._PMMProductName = value;
                RaisePropertyChanged("PMMProductName");
            }
        }
        private string _PMMProductName = "Y";   //]是否打印物品名称  Y 打印  N: 不打印

        public virtual string ProductNameLine
        {
            get { return this._ProductNameLine; }
            set
            {
                this._ProductNameLine = value;
                RaisePropertyChanged("ProductNameLine");
            }
        }
        /// <summary>
        /// The only Line setting with a numeric default, "2". The other Line fields default to
        /// "None", so a parser that expects digits will succeed here and fail on the others.
        /// </summary>
        private string _ProductNameLine = "2";     //物品名称 为多行时使用分行

        public virtual string ProductNameWidth
        {
            get { return this._ProductNameWidth; }
            set
            {
                this._ProductNameWidth = value;
                RaisePropertyChanged("ProductNameWidth");
            }
        }
        /// <summary>
        /// Width is digit text. Summing widths to fit a line means parsing each one, for example 10
        /// for the name plus 6 for quantity gives 16 of the 24 characters the 58 setting allows.
        /// </summary>
        private string _ProductNameWidth = "10";  // 物品名称一行宽度 电子小票

        public virtual string ProductNameSortNo
        {
            get { return this._ProductNameSortNo; }
            set
            {
                this._ProductNameSortNo = value;
                RaisePropertyChanged("ProductNameSortNo");
            }
        }
        /// <summary>
        /// Positions are stored as text, so sorting by the raw string puts "10" before "2" because
        /// ordinal comparison works character by character. Positions must be parsed to integers
        /// before columns are ordered.
        /// </summary>
        private string _ProductNameSortNo = "5";    //打印顺序      1 第1  2 第2 3 第3 4 第4   5 第5 6 第6     7 第7  8 第8    9 第9   10 第10

        public virtual string PMMProductNums
        {
            get { return this._PMMProductNums; }
            set
            {
                this._PMMProductNums = value;
                RaisePropertyChanged("PMMProductNums");
            }
        }
        private string _PMMProductNums = "Y";  // 是否打印 物品数量

        public virtual string ProductNumsWidth
        {
            get { return this._ProductNumsWidth; }
            set
            {
                this._ProductNumsWidth = value;
                RaisePropertyChanged("ProductNumsWidth");
            }
        }
        private string _ProductNumsWidth = "6";   //物品数量 格式化后的宽度

        public virtual string ProductNumsSortNo
        {
            get { return this._ProductNumsSortNo; }
            set
            {
                this._ProductNumsSortNo = value;
                RaisePropertyChanged("ProductNumsSortNo");
            }
        }
        /// <summary>
        /// Default positions are not unique: "8" is shared with ProductNumsAndPriceSortNo and
        /// ProductAmountSortNo, and "9" with the price, discounted price and barcode columns.
        /// Ordering by position alone therefore leaves ties to be broken by some other rule.
        /// </summary>
        private string _ProductNumsSortNo = "7";    //打印顺序      1 第1  2 第2 3 第3 4 第4   5 第5 6 第6     7 第7  8 第8    9 第9   10 第10

        public virtual string ProductNumsLine
        {
            get { return this._ProductNumsLine; }
            set
            {
                this._ProductNumsLine = value;
                RaisePropertyChanged("ProductNumsLine");
            }
        }
        private string _ProductNumsLine = "None";    //物品数量 为多行时使用分行[ProductNameLine]

        public virtual string PMMProductUnit
        {
            get { return this._PMMProductUnit; }
            set
            {
                this._PMMProductUnit = value;
                RaisePropertyChanged("PMMProductUnit");
            }
        }
        /// <summary>
        /// The unit column is off by default, yet its width and its Line value are still stored,
        /// and its position is the "None" placeholder, so a reader that parses every column's
        /// position must tolerate the non-numeric value even when the column is disabled.
        /// </summary>
        private string _PMMProductUnit = "N";   // 是否打印物品单位  Y 打印 N: 不打印

        public virtual string ProductUnitWidth
        {
            get { return this._ProductUnitWidth; }
            set
            {
                this._ProductUnitWidth = value;
                RaisePropertyChanged("ProductUnitWidth");
            }
        }
        private string _ProductUnitWidth = "2";  // 物品单位 格式化后的宽度

        public virtual string ProductUnitSortNo
        {
            get { return this._ProductUnitSortNo; }
            set
            {
                this._ProductUnitSortNo = value;
                RaisePropertyChanged("ProductUnitSortNo");
            }
        }
        private string _ProductUnitSortNo = "None";    //打印顺序      1 第1  2 第2 3 第3 4 第4   5 第5 6 第6     7 第7  8 第8    9 第9   10 第10

        public virtual string ProductUnitLine
        {
            get { return this._ProductUnitLine; }
            set
            {
                this._ProductUnitLine = value;
                RaisePropertyChanged("ProductUnitLine");
            }
        }
        private string _ProductUnitLine = "None";  //物品单位 为多行时使用分行[ProductNameLine] 

        public virtual string PMMProductPrice
        {
            get { return this._PMMProductPrice; }
            set
            {
                this._PMMProductPrice = value;
                RaisePropertyChanged("PMMProductPrice");
            }
        }
        private string _PMMProductPrice = "N";   // 是否打印物品单价 Y :打印   N:不打印

        public virtual string ProductPriceWidth
        {
            get { return this._ProductPriceWidth; }
            set
            {
                this._ProductPriceWidth = value;
                RaisePropertyChanged("ProductPriceWidth");
            }
        }
        private string _ProductPriceWidth = "9";   // 物品单价 格式化后的宽度

        public virtual string ProductPriceSortNo
        {
            get { return this._ProductPriceSortNo; }
            set
            {
                this._ProductPriceSortNo = value;
                RaisePropertyChanged("ProductPriceSortNo");
            }
        }
        private string _ProductPriceSortNo = "9";            //打印顺序      1 第1  2 第2 3 第3 4 第4   5 第5 6 第6     7 第7  8 第8    9 第9   10 第10

        public virtual string ProductPriceLine
        {
            get { return this._ProductPriceLine; }
            set
            {
                this._ProductPriceLine = value;
                RaisePropertyChanged("ProductPriceLine");
            }
        }
        private string _ProductPriceLine = "None";  // 物品单价 为多行时使用分行[ProductNameLine] 

        public virtual string PMMProductOrgPrice
        {
            get { return this._PMMProductOrgPrice; }
            set
            {
                this._PMMProductOrgPrice = value;
                RaisePropertyChanged("PMMProductOrgPrice");
            }
        }
        /// <summary>
        /// On by default, unlike the plain price column just above. Both default to position "9",
        /// so with both enabled they tie for the same slot.
        /// </summary>
        private string _PMMProductOrgPrice = "Y";  //是否打印物品折后价 Y :打印   N:不打印

        public virtual string ProductOrgPriceWidth //物品折后价 格式化后的宽度
        {
            get { return this._ProductOrgPriceWidth; }
            set
            {
                this._ProductOrgPriceWidth = value;
                RaisePropertyChanged("ProductOrgPriceWidth");
            }
        }
        private string _ProductOrgPriceWidth = "7";

        public virtual string ProductOrgPriceSortNo
        {
            get { return this._ProductOrgPriceSortNo; }
            set
            {
                this._ProductOrgPriceSortNo = value;
                RaisePropertyChanged("ProductOrgPriceSortNo");
            }
        }
        private string _ProductOrgPriceSortNo = "9";    //打印顺序      1 第1  2 第2 3 第3 4 第4   5 第5 6 第6     7 第7  8 第8    9 第9   10 第10

        public virtual string ProductOrgPriceLine
        {
            get { return this._ProductOrgPriceLine; }
            set
            {
                this._ProductOrgPriceLine = value;
                RaisePropertyChanged("ProductOrgPriceLine");
            }
        }
        private string _ProductOrgPriceLine = "None";  //物品折后价 为多行时使用分行[ProductNameLine] 

        public virtual string PMMProductSpecFlag
        {
            get { return this._PMMProductSpecFlag; }
            set
            {
                this._PMMProductSpecFlag = value;
                RaisePropertyChanged("PMMProductSpecFlag");
            }
        }
        private string _PMMProductSpecFlag = "Y";   //是否打印商品加料 Y 打印   N 不打印

        public virtual string ProductSpecFlagSortNo
        {
            get { return this._ProductSpecFlagSortNo; }
            set
            {
                this._ProductSpecFlagSortNo = value;
                RaisePropertyChanged("ProductSpecFlagSortNo");
            }
        }
        /// <summary>
        /// This position holds the default "Y" instead of a digit, so an int.Parse over every
        /// SortNo field throws here. It needs int.TryParse or a separate check like any other
        /// placeholder.
        /// </summary>
        private string _ProductSpecFlagSortNo = "Y";    //打印顺序      1 第1  2 第2 3 第3 4 第4   5 第5 6 第6     7 第7  8 第8    9 第9   10 第10

        public virtual string PMMProductNumsAndPrice
        {
            get { return this._PMMProductNumsAndPrice; }
            set
            {
                this._PMMProductNumsAndPrice = value;
                RaisePropertyChanged("PMMProductNumsAndPrice");
            }
        }
        private string _PMMProductNumsAndPrice = "Y";    //是否打印物品数量与单价   Y 打印  N 不打印

        public virtual string ProductNumsAndPriceSortNo
        {
            get { return this._ProductNumsAndPriceSortNo; }
            set
            {
                this._ProductNumsAndPriceSortNo = value;
                RaisePropertyChanged("ProductNumsAndPriceSortNo");
            }
        }
        private string _ProductNumsAndPriceSortNo = "8";    //打印顺序      1 第1  2 第2 3 第3 4 第4   5 第5 6 第6     7 第7  8 第8    9 第9   10 第10        

        public virtual string PrnBillNoBarCode
        {
            get { return this._PrnBillNoBarCode; }
            set
            {
                this._PrnBillNoBarCode = value;
                RaisePropertyChanged("PrnBillNoBarCode");
            }
        }
        /// <summary>
        /// A switch that uses "1" and "2" rather than the Y/N letters of most flags. A check
        /// written as == "Y" would never be true for it.
        /// </summary>
        private string _PrnBillNoBarCode = "1";  // 条形码是否打印  1打印  2 不打印

        public virtual string PrnWordWrap
        {
            get { return this._PrnWordWrap; }
            set
            {
                this._PrnWordWrap = value;
                RaisePropertyChanged("PrnWordWrap");
            }
        }
        /// <summary>
        /// Digit text, defaulting to "0". The setter does not reject negative or non-numeric text.
        /// </summary>
        private string _PrnWordWrap = "0";   // 自动换行的数量

        public virtual string PrnHeadEndSolid
        {
            get { return this._PrnHeadEndSolid; }
            set
            {
                this._PrnHeadEndSolid = value;
                RaisePropertyChanged("PrnHeadEndSolid");
            }
        }
        /// <summary>
        /// A single character is stored, and it is not tied to PrnWordWidth. Repeating the
        /// character to fill a line, such as 24 copies at the 58 setting, is left to the caller.
        /// </summary>
        private string _PrnHeadEndSolid = "=";   // 交班是使用

        public virtual string PMMProductAmount
        {
            get { return this._PMMProductAmount; }
            set
            {
                this._PMMProductAmount = value;
                RaisePropertyChanged("PMMProductAmount");
            }
        }
        private string _PMMProductAmount = "Y";   // 是否打印单品金额

        public virtual string ProductAmountWidth
        {
            get { return this._ProductAmountWidth; }
            set
            {
                this._ProductAmountWidth = value;
                RaisePropertyChanged("ProductAmountWidth");
            }
        }
        private string _ProductAmountWidth = "9";  //打印宽度

        public virtual string ProductAmountSortNo
        {
            get { return this._ProductAmountSortNo; }
            set
            {
                this._ProductAmountSortNo = value;
                RaisePropertyChanged("ProductAmountSortNo");
            }
        }
        private string _ProductAmountSortNo = "8";   //打印顺序     1 第1  2 第2 3 第3 4 第4   5 第5 6 第6     7 第7  8 第8    9 第9   10 第10   

        public virtual string ProductAmountLine
        {
            get { return this._ProductAmountLine; }
            set
            {
                this._ProductAmountLine = value;
                RaisePropertyChanged("ProductAmountLine");
            }
        }
        private string _ProductAmountLine = "None";  //物品金额 为多行时使用分行[ProductNameLine] 

        public virtual string PMMProductBarCode
        {
            get { return this._PMMProductBarCode; }
            set
            {
                this._PMMProductBarCode = value;
                RaisePropertyChanged("PMMProductBarCode");
            }
        }
        private string _PMMProductBarCode = "1";  //是否打印条形码   1 打印 2 不打印

        public virtual string PrnProductDisCount
        {
            get { return this._PrnProductDisCount; }
            set
            {
                this._PrnProductDisCount = value;
                RaisePropertyChanged("PrnProductDisCount");
            }
        }
        /// <summary>
        /// A code word, not Y/N or a digit, so it is matched as an exact string.
        /// </summary>
        private string _PrnProductDisCount = "NoPrnProduct"; //DEMO00420257 打折优惠不打印项设置编码

        public virtual string NoPrnTradeAssistant
        {
            get { return this._NoPrnTradeAssistant; }
            set
            {
                this._NoPrnTradeAssistant = value;
                RaisePropertyChanged("NoPrnTradeAssistant");
            }
        }
        private string _NoPrnTradeAssistant = "None";  //默认不打印导购员及售点 如果该值为 Y  ... 则输出导购员及售点

        public virtual string NoPrnNumPrice
        {
            get { return this._NoPrnNumPrice; }
            set
            {
                this._NoPrnNumPrice = value;
                RaisePropertyChanged("NoPrnNumPrice");
            }
        }
        /// <summary>
        /// Like NoPrnTradeAssistant and the Elec* flags below, the default is the "None"
        /// placeholder rather than "N". A test for "Y" treats both the same, but a test for "N"
        /// misses the default.
        /// </summary>
        private string _NoPrnNumPrice = "None";  //默认不打印数量及单价  如果该值为 Y  ... 则输出数量及单价

        public virtual string ElecPrnActSalePrice
        {
            get { return this._ElecPrnActSalePrice; }
            set
            {
                this._ElecPrnActSalePrice = value;
                RaisePropertyChanged("ElecPrnActSalePrice");
            }
        }
        private string _ElecPrnActSalePrice = "None";  //电子小票打印让利价  N不打印      Y打印

        public virtual string ElecPrnMemo
        {
            get { return this._ElecPrnMemo; }
            set
            {
                this._ElecPrnMemo = value;
                RaisePropertyChanged("ElecPrnMemo");
            }
        }
        private string _ElecPrnMemo = "None";  //电子小票打印备注  N不打印      Y打印

        public virtual string ElecPrnMemoBigFont
        {
            get { return this._ElecPrnMemoBigFont; }
            set
            {
                this._ElecPrnMemoBigFont = value;
                RaisePropertyChanged("ElecPrnMemoBigFont");
            }
        }
        private string _ElecPrnMemoBigFont = "None";  //电子小票打印备注按大字体  N不打印      Y打印

        public virtual string ElecPrnSpec
        {
            get { return this._ElecPrnSpec; }
            set
            {
                this._ElecPrnSpec = value;
                RaisePropertyChanged("ElecPrnSpec");
            }
        }
        private string _ElecPrnSpec = "None";  //电子小票打印型号  N不打印      Y打印

        public virtual string ElecPrnColorSize
        {
            get { return this._ElecPrnColorSize; }
            set
            {
                this._ElecPrnColorSize = value;
                RaisePropertyChanged("ElecPrnColorSize");
            }
        }
        private string _ElecPrnColorSize = "None";  //电子小票打印颜色尺码    N不打印      Y打印

        public virtual string PrnTicketQrCode
        {
            get { return this._PrnTicketQrCode; }
            set
            {
                this._PrnTicketQrCode = value;
                RaisePropertyChanged("PrnTicketQrCode");
            }
        }
        /// <summary>
        /// Defaults to "None", so a fresh configuration holds the placeholder rather than an
        /// explicit Y or N, and a check for "Y" leaves the code off.
        /// </summary>
        private string _PrnTicketQrCode = "None";  //小票打印时带 登记 QR码  N不打印      Y打印

        //排序标签打印用到的设置START

        public virtual string ProductBarCodeWidth
        {
            get { return this._ProductBarCodeWidth; }
            set
            {
                this._ProductBarCodeWidth = value;
                RaisePropertyChanged("ProductBarCodeWidth");
            }
        }
        /// <summary>
        /// Barcode column settings follow the same width, position and Line pattern as the item
        /// columns above, with the same string parsing rules.
        /// </summary>
        private string _ProductBarCodeWidth = "7";          // 条码 

        public virtual string ProductBarCodeSortNo
        {
            get { return this._ProductBarCodeSortNo; }
            set
            {
                this._ProductBarCodeSortNo = value;
                RaisePropertyChanged("ProductBarCodeSortNo");
            }
        }
        private string _ProductBarCodeSortNo = "9";     //打印顺序      1 第1  2 第2 3 第3 4 第4   5 第5 6 第6     7 第7  8 第8    9 第9   10 第10  

        public virtual string ProductBarCodeLine
        {
            get { return this._ProductBarCodeLine; }
            set
            {
                this._ProductBarCodeLine = value;
                RaisePropertyChanged("ProductBarCodeLine");
            }
        }
        private string _ProductBarCodeLine = "None";   //条码 为多行时使用分行[ProductNameLine] 

        public virtual string PMMAddAlignItem
        {
            get { return this._PMMAddAlignItem; }
            set
            {
                this._PMMAddAlignItem = value;
                RaisePropertyChanged("PMMAddAlignItem");
            }
        }
        /// <summary>
        /// An extra aligned column, off by default, whose default position "3" comes before the
        /// name column's "5", so it sorts ahead of the name once enabled.
        /// </summary>
        private string _PMMAddAlignItem = "N";   //自定义对齐项  Y 打印  N 不打印  

        public virtual string AddAlignItemWidth
        {
            get { return this._AddAlignItemWidth; }
            set
            {
                this._AddAlignItemWidth = value;
                RaisePropertyChanged("AddAlignItemWidth");
            }
        }
        private string _AddAlignItemWidth = "2";  // 自定义对齐项数据

        public virtual string AddAlignItemSortNo
        {
            get { return this._AddAlignItemSortNo; }
            set
            {
                this._AddAlignItemSortNo = value;
                RaisePropertyChanged("AddAlignItemSortNo");
            }
        }
        private string _AddAlignItemSortNo = "3";    //打印顺序      1 第1  2 第2 3 第3 4 第4   5 第5 6 第6     7 第7  8 第8    9 第9   10 第10  

        public virtual string AddAlignItemLine
        {
            get { return this._AddAlignItemLine; }
            set
            {
                this._AddAlignItemLine = value;
                RaisePropertyChanged("AddAlignItemLine");
            }
        }
        private string _AddAlignItemLine = "None";  //自定义对齐项数据 为多行时使用分行[ProductNameLine] 

        //排序标签打印用到的设置END

        public virtual string PMEEndLine
        {
            get { return this._PMEEndLine; }
            set
            {
                this._PMEEndLine = value;
                RaisePropertyChanged("PMEEndLine");
            }
        }
        /// <summary>
        /// A two-letter code word rather than a flag. An unexpected value is stored as given, since
        /// the setter does not check it against any list.
        /// </summary>
        private string _PMEEndLine = "SD"; // 打印版本  SD 上单  JYDJ简易电子小票

        public virtual string PMETradeAssistant
        {
            get { return this._PMETradeAssistant; }
            set
            {
                this._PMETradeAssistant = value;
                RaisePropertyChanged("PMETradeAssistant");
            }
        }
        /// <summary>
        /// The footer PME* fields mostly default to an empty string, which is a different
        /// placeholder from the "None" and "NONE" used elsewhere, so an emptiness check catches
        /// these but not those.
        /// </summary>
        private string _PMETradeAssistant = "";

        public virtual string PMEVipCardNo
        {
            get { return this._PMEVipCardNo; }
            set
            {
                this._PMEVipCardNo = value;
                RaisePropertyChanged("PMEVipCardNo");
            }
        }
        private string _PMEVipCardNo = "";

        public virtual string PMEVipName
        {
            get { return this._PMEVipName; }
            set
            {
                this._PMEVipName = value;
                RaisePropertyChanged("PMEVipName");
            }
        }
        private string _PMEVipName = "";

        public virtual string PMEVipTel
        {
            get { return this._PMEVipTel; }
            set
            {
                this._PMEVipTel = value;
                RaisePropertyChanged("PMEVipTel");
            }
        }
        private string _PMEVipTel = "";

        public virtual string PMEIdentityNo
        {
            get { return this._PMEIdentityNo; }
            set
            {
                this._PMEIdentityNo = value;
                RaisePropertyChanged("PMEIdentityNo");
            }
        }
        private string _PMEIdentityNo = "";

        public virtual string PMEVipCardYe
        {
            get { return this._PMEVipCardYe; }
            set
            {
                this._PMEVipCardYe = value;
                RaisePropertyChanged("PMEVipCardYe");
            }
        }
        private string _PMEVipCardYe = "";

        public virtual string PMEVipBCJiFen
        {
            get { return this._PMEVipBCJiFen; }
            set
            {
                this._PMEVipBCJiFen = value;
                RaisePropertyChanged("PMEVipBCJiFen");
            }
        }
        private string _PMEVipBCJiFen = "";

        public virtual string PMEVipLJJiFen
        {
            get { return this._PMEVipLJJiFen; }
            set
            {
                this._PMEVipLJJiFen = value;
                RaisePropertyChanged("PMEVipLJJiFen");
            }
        }
        private string _PMEVipLJJiFen = "";

        public virtual string RemoveNegNumNoPrn
        {
            get { return this._RemoveNegNumNoPrn; }
            set
            {
                this._RemoveNegNumNoPrn = value;
                RaisePropertyChanged("RemoveNegNumNoPrn");
            }
        }
        private string _RemoveNegNumNoPrn = "None";  //DEMO00420257 退货单负单就不打印的Y

        public virtual string PMEVipSaleTotal
        {
            get { return this._PMEVipSaleTotal; }
            set
            {
                this._PMEVipSaleTotal = value;
                RaisePropertyChanged("PMEVipSaleTotal");
            }
        }
        /// <summary>
        /// Unlike the surrounding member fields, this one defaults to "None" rather than an empty
        /// string, so a string.IsNullOrEmpty check reports it as filled in.
        /// </summary>
        private string _PMEVipSaleTotal = "None"; //773 DEMO00306836 取会员总授信额度

        public virtual string PMEVipChange
        {
            get { return this._PMEVipChange; }
            set
            {
                this._PMEVipChange = value;
                RaisePropertyChanged("PMEVipChange");
            }
        }
        private string _PMEVipChange = "";

        public virtual string PMEVipAddress
        {
            get { return this._PMEVipAddress; }
            set
            {
                this._PMEVipAddress = value;
                RaisePropertyChanged("PMEVipAddress");
            }
        }
        private string _PMEVipAddress = "";

        public virtual string PMEVipItemTimes
        {
            get { return this._PMEVipItemTimes; }
            set
            {
                this._PMEVipItemTimes = value;
                RaisePropertyChanged("PMEVipItemTimes");
            }
        }
        private string _PMEVipItemTimes = ""; //61020 购物次数（根据实际取值决定是否打印）

        public virtual string PMEVipType
        {
            get { return this._PMEVipType; }
            set
            {
                this._PMEVipType = value;
                RaisePropertyChanged("PMEVipType");
            }
        }
        private string _PMEVipType = "";  //7.0处理会员类型

        public virtual string PMETotalNums
        {
            get { return this._PMETotalNums; }
            set
            {
                this._PMETotalNums = value;
                RaisePropertyChanged("PMETotalNums");
            }
        }
        private string _PMETotalNums = "";  //7.0处理物品合计数量

        public virtual string PMETotalPackageNums
        {
            get { return this._PMETotalPackageNums; }
            set
            {
                this._PMETotalPackageNums = value;
                RaisePropertyChanged("PMETotalPackageNums");
            }
        }
        private string _PMETotalPackageNums = "";  //7.0处理合计售件数

        public virtual string PMETotalAmount
        {
            get { return this._PMETotalAmount; }
            set
            {
                this._PMETotalAmount = value;
                RaisePropertyChanged("PMETotalAmount");
            }
        }
        private string _PMETotalAmount = "";

        public virtual string PMEProductOrgAmount
        {
            get { return this._PMEProductOrgAmount; }
            set
            {
                this._PMEProductOrgAmount = value;
                RaisePropertyChanged("PMEProductOrgAmount");
            }
        }
        private string _PMEProductOrgAmount = "";

        //DEMO00420257 取折前金额
        public virtual string PMETotalYh
        {
            get { return this._PMETotalYh; }
            set
            {
                this._PMETotalYh = value;
                RaisePropertyChanged("PMETotalYh");
            }
        }
        private string _PMETotalYh = "";

        public virtual string PMEPayTypeInfo
        {
            get { return this._PMEPayTypeInfo; }
            set
            {
                this._PMEPayTypeInfo = value;
                RaisePropertyChanged("PMEPayTypeInfo");
            }
        }
        private string _PMEPayTypeInfo = "";

        public virtual string PMEVipPayInfo
        {
            get { return this._PMEVipPayInfo; }
            set
            {
                this._PMEVipPayInfo = value;
                RaisePropertyChanged("PMEVipPayInfo");
            }
        }
        private string _PMEVipPayInfo = "";

        //DEMO00089092  应收金额     实收金额    可取值:Y/N
        public virtual string PMEMustPay
        {
            get { return this._PMEMustPay; }
            set
            {
                this._PMEMustPay = value;
                RaisePropertyChanged("PMEMustPay");
            }
        }
        /// <summary>
        /// Defaults to "N" while PMERealPay defaults to "Y". The two are independent, so either,
        /// both or neither may be switched on.
        /// </summary>
        private string _PMEMustPay = "N"; //应收金额     实收金额    可取值:Y/N   (增加该订制，取值为N，不打印应收金额)

        public virtual string PMERealPay
        {
            get { return this._PMERealPay; }
            set
            {
                this._PMERealPay = value;
                RaisePropertyChanged("PMERealPay");
            }
        }
        private string _PMERealPay = "Y";

        public virtual string PMERetPay
        {
            get { return this._PMERetPay; }
            set
            {
                this._PMERetPay = value;
                RaisePropertyChanged("PMERetPay");
            }
        }
        private string _PMERetPay = "";

        public virtual string PMEWxTrade
        {
            get { return this._PMEWxTrade; }
            set
            {
                this._PMEWxTrade = value;
                RaisePropertyChanged("PMEWxTrade");
            }
        }
        private string _PMEWxTrade = "";

        public virtual string PMEBillMemo
        {
            get { return this._PMEBillMemo; }
            set
            {
                this._PMEBillMemo = value;
                RaisePropertyChanged("PMEBillMemo");
            }
        }
        private string _PMEBillMemo = "";

        public virtual string PMESettleTime
        {
            get { return this._PMESettleTime; }
            set
            {
                this._PMESettleTime = value;
                RaisePropertyChanged("PMESettleTime");
            }
        }
        private string _PMESettleTime = "";

        public virtual string PMETicketEndNote1
        {
            get { return this._PMETicketEndNote1; }
            set
            {
                this._PMETicketEndNote1 = value;
                RaisePropertyChanged("PMETicketEndNote1");
            }
        }
        private string _PMETicketEndNote1 = "";

        public virtual string TicketEndNote1FontNo
        {
            get { return this._TicketEndNote1FontNo; }
            set
            {
                this._TicketEndNote1FontNo = value;
                RaisePropertyChanged("TicketEndNote1FontNo");
            }
        }
        /// <summary>
        /// The footer lines use the same content and FontNo pairing as the header notes. Each part
        /// raises its own notification, and each font defaults to "N".
        /// </summary>
        private string _TicketEndNote1FontNo = "N";

        public virtual string PMETicketEndNote2
        {
            get { return this._PMETicketEndNote2; }
            set
            {
                this._PMETicketEndNote2 = value;
                RaisePropertyChanged("PMETicketEndNote2");
            }
        }
        private string _PMETicketEndNote2 = "";

        public virtual string TicketEndNote2FontNo
        {
            get { return this._TicketEndNote2FontNo; }
            set
            {
                this._TicketEndNote2FontNo = value;
                RaisePropertyChanged("TicketEndNote2FontNo");
            }
        }
        private string _TicketEndNote2FontNo = "N";

        public virtual string PMETicketEndNote3
        {
            get { return this._PMETicketEndNote3; }
            set
            {
                this._PMETicketEndNote3 = value;
                RaisePropertyChanged("PMETicketEndNote3");
            }
        }
        private string _PMETicketEndNote3 = "";

        public virtual string TicketEndNote3FontNo
        {
            get { return this._TicketEndNote3FontNo; }
            set
            {
                this._TicketEndNote3FontNo = value;
                RaisePropertyChanged("TicketEndNote3FontNo");
            }
        }
        private string _TicketEndNote3FontNo = "N";

        public virtual string PMEPayVoucher
        {
            get { return this._PMEPayVoucher; }
            set
            {
                this._PMEPayVoucher = value;
                RaisePropertyChanged("PMEPayVoucher");
            }
        }
        private string _PMEPayVoucher = "";

        public virtual string PrnRegisterBillRemark
        {
            get { return this._PrnRegisterBillRemark; }
            set
            {
                this._PrnRegisterBillRemark = value;
                RaisePropertyChanged("PrnRegisterBillRemark");
            }
        }
        private string _PrnRegisterBillRemark = ""; //DEMO00089092 是否打印备注 

        public virtual string TicketLanguage
        {
            //DEMO00089092 x5_device_ext  TicketLanguage CN/EN 默认CN(因为不能动原电子小票配置项，统一加到前端的X5_DEVICE_EXT表中，获取时优先取该配置)
            //可用小票单据打印语言切换为英文 TicketLanguage=EN 表示所有原中文内容均转成英文单词词组， TicketLanguage =CN 表示以中文打印
            get { return this._TicketLanguage; }
            set
            {
                this._TicketLanguage = value;
                RaisePropertyChanged("TicketLanguage");
            }
        }
        /// <summary>
        /// Empty by default. The setter stores whatever code it receives, and nothing here
        /// substitutes a language when the value is empty.
        /// </summary>
        private string _TicketLanguage = "";

        public virtual string PrnPayBillNo
        {
            get { return this._PrnPayBillNo; }
            set
            {
                this._PrnPayBillNo = value;
                RaisePropertyChanged("PrnPayBillNo");
            }
        }
        private string _PrnPayBillNo = ""; //DEMO00420257 订货/预登记单 打印单号

        public virtual string PrnRowHeightMore
        {
            get { return this._PrnRowHeightMore; }
            set
            {
                this._PrnRowHeightMore = value;
                RaisePropertyChanged("PrnRowHeightMore");
            }
        }
        private string _PrnRowHeightMore = "None";

        public virtual string PrnBlodFont
        {
            get { return this._PrnBlodFont; }
            set
            {
                this._PrnBlodFont = value;
                RaisePropertyChanged("PrnBlodFont");
            }
        }
        /// <summary>
        /// "0" here but "N" in PrnTotalAmt just below, so these neighbouring switches use different
        /// off values. Each must be compared with its own spelling.
        /// </summary>
        private string _PrnBlodFont = "0";

        public virtual string PrnTotalAmt
        {
            get { return this._PrnTotalAmt; }
            set
            {
                this._PrnTotalAmt = value;
                RaisePropertyChanged("PrnTotalAmt");
            }
        }
        private string _PrnTotalAmt = "N";

        public virtual string PrnProductSellPrice
        {
            get { return this._PrnProductSellPrice; }
            set
            {
                this._PrnProductSellPrice = value;
                RaisePropertyChanged("PrnProductSellPrice");
            }
        }
        private string _PrnProductSellPrice = "N";

        public virtual string PrnProductOrgDetailTotal
        {
            get { return this._PrnProductOrgDetailTotal; }
            set
            {
                this._PrnProductOrgDetailTotal = value;
                RaisePropertyChanged("PrnProductOrgDetailTotal");
            }
        }
        private string _PrnProductOrgDetailTotal = "N";

        /// <summary>
        /// Not virtual, unlike the settings around it, so a derived type cannot override it. It
        /// defaults to the upper-case NONE placeholder.
        /// </summary>
        public string PrnSortLabelModeID
        {
            get { return this._PrnSortLabelModeID; }
            set
            {
                this._PrnSortLabelModeID = value;
                RaisePropertyChanged("PrnSortLabelModeID");
            }
        }
        private string _PrnSortLabelModeID = "NONE";
    }
}
