/*
 * Holds every receipt and label printer setting as one bindable object: connection details, device
 * command strings, copy and feed counts, font numbers, the flags ending in Solid, and the header,
 * item-column and footer fields. Almost every property is a private field plus a setter that
 * stores the value and then calls RaisePropertyChanged with the property's name as a literal
 * string. PrnPageType is the only setter with logic: it derives PrnWordWidth and PrnPageWidthType
 * from the paper text, so the three must be read as a set. Nearly all values are strings, so any
 * parsing, range check or meaning of "0"/"1" is left to the code that reads them.
 */
using System;
using System.Linq;

namespace Models.PrintModels
{
    /// <summary>
    ///  打印机参数类
    /// </summary>
    [System.Serializable]
    public class PrinterParam : NotificationObject
    {
        #region 属性定义  
        /// <summary>
        /// Flag kept as text with a default of "1", so readers compare strings, not booleans; any
        /// other value, including empty or null, is stored as given.
        /// </summary>
        private string _JustPrintSaleReport = "1";
        /// <summary>
        /// 是否即时打印销售小票
        /// </summary>
        public virtual string JustPrintSaleReport
        {
            get { return _JustPrintSaleReport; }
            // Stores first, then raises the notification, so a handler reading the property during
            // the event sees the new value. The name passed is a literal string and must match the
            // property name exactly, or bound views will not refresh; every notifying setter below
            // follows this same order and rule. Being virtual, an override that replaces this
            // setter must raise the notification itself unless it calls base.
            set { _JustPrintSaleReport = value; RaisePropertyChanged("JustPrintSaleReport"); }
        }
        /// <summary>
        /// 打印机名称
        /// </summary>
        private string _PrnName = "";
        /// <summary>
        /// 打印机名称
        /// </summary>
        public string PrnName
        {
            // Defaults to an empty string rather than null, so fresh instances can be concatenated
            // or compared without a null check until a caller assigns null.
            get { return _PrnName; }
            // No check on the value: null, blanks or a name of a printer that does not exist are
            // all stored and announced.
            set { _PrnName = value; RaisePropertyChanged("PrnName"); }
        }

        /// <summary>
        /// 连续打印顺数
        /// </summary>
        private int _fmflag = 0;
        /// <summary>
        /// 连续打印顺数
        /// </summary>
        public int fmflag
        {
            // The field starts at 0 and any int, negative included, is accepted.
            get { return _fmflag; }
            // Unlike most setters here, this one raises no notification, and neither do fmcount
            // and fmtime, so a view bound to these three only shows a new value when it reads the
            // property again.
            set { _fmflag = value; }
        }

        /// <summary>
        /// 重复次数
        /// </summary>
        private int _fmcount = 0;
        /// <summary>
        /// 重复次数
        /// </summary>
        public int fmcount
        {
            // Defaults to 0; no lower or upper bound is applied, so a negative count is stored
            // unchanged.
            get { return _fmcount; }
            // No RaisePropertyChanged call, matching fmflag and fmtime.
            set { _fmcount = value; }
        }

        /// <summary>
        /// 间歇时间
        /// </summary>
        private int _fmtime = 0;
        /// <summary>
        /// 间歇时间
        /// </summary>
        public int fmtime
        {
            // Integer with no unit conversion or clamping here; 0 is the default and negatives
            // pass through.
            get { return _fmtime; }
            // Silent setter like the other two fm* counters; nothing else in this class reads
            // these three values.
            set { _fmtime = value; }
        }

        /// <summary>
        /// 58宽可打印字数
        /// </summary>
        private string _PrnWordWidth = "42";
        /// <summary>
        /// 58宽可打印字数
        /// </summary>
        public string PrnWordWidth
        {
            // Normally written by the PrnPageType setter, which picks "27" or "42"; it can also be
            // set directly, but the next PrnPageType assignment overwrites any value put here.
            get { return _PrnWordWidth; }
            // When driven from PrnPageType this raises its own notification, after PrnPageType's
            // notification has already gone out.
            set { _PrnWordWidth = value; RaisePropertyChanged("PrnWordWidth"); }
        }

        /// <summary>
        /// 纸张大小类型
        /// </summary>
        private string _PrnPageType = "80";
        /// <summary>
        /// 纸张大小类型
        /// </summary>
        public string PrnPageType
        {
            // The "80" default comes from a field initializer, which does not run the setter, so
            // the PrnWordWidth "42" and PrnPageWidthType "2" defaults are set to match it directly.
            get { return _PrnPageType; }
            set
            {
                // The field is stored before the derived values are worked out; if value is null
                // the Contains call below throws after this store and after the notification,
                // leaving PrnWordWidth and PrnPageWidthType at their previous values.
                _PrnPageType = value;
                // Raised before the derived properties change, so a PrnPageType handler that reads
                // PrnWordWidth or PrnPageWidthType still sees the old pair.
                RaisePropertyChanged("PrnPageType");

                // Contains is an ordinal, case-sensitive substring test, and "58" is checked
                // first, so a value holding both "58" and "80" takes this branch. Example: the
                // PrnPage58 default text contains "58", giving PrnWordWidth "27" and
                // PrnPageWidthType "1".
                if (_PrnPageType.Contains("58"))
                {
                    // Assigned through the properties rather than the fields so each raises its
                    // own notification; one PrnPageType assignment therefore produces three
                    // notifications in a row.
                    PrnWordWidth = "27";
                    PrnPageWidthType = "1";
                }
                else if (_PrnPageType.Contains("80"))
                {
                    // Reached only when "58" is absent. Example: the PrnPage80 default text
                    // contains "80", so PrnWordWidth becomes "42" and PrnPageWidthType "2".
                    PrnWordWidth = "42";
                    PrnPageWidthType = "2";
                }
                else
                {
                    // Every other value, including an empty string or text such as "76mm", falls
                    // back to the same pair as the 58 branch, "27" and "1".
                    PrnWordWidth = "27";
                    PrnPageWidthType = "1";
                }

            }
        }

        /// <summary>
        /// 58宽的纸
        /// </summary>
        private string _PrnPage58 = "58mm热敏纸";
        /// <summary>
        /// 58宽的纸
        /// </summary>
        public string PrnPage58
        {
            // The default text contains "58", so passing it to PrnPageType selects the narrow
            // branch. Changing this property does not touch PrnPageType or the width pair.
            get { return _PrnPage58; }
            set { _PrnPage58 = value; RaisePropertyChanged("PrnPage58"); }
        }


        /// <summary>
        /// 无网状
        /// </summary>
        private string _NameSolid = "0";
        /// <summary>
        /// 无网状
        /// </summary>
        public string NameSolid
        {
            // First of the flags ending in Solid, each a string defaulting to "0"; the class only
            // stores and announces them and gives no meaning to any value.
            get { return _NameSolid; }
            set { _NameSolid = value; RaisePropertyChanged("NameSolid"); }
        }

        /// <summary>
        /// 无网状
        /// </summary>
        private string _NumsSolid = "0";
        /// <summary>
        /// 无网状
        /// </summary>
        public string NumsSolid
        {
            // Same text-flag pattern, default "0", no validation of what is stored.
            get { return _NumsSolid; }
            set { _NumsSolid = value; RaisePropertyChanged("NumsSolid"); }
        }

        /// <summary>
        /// 无网状
        /// </summary>
        private string _PriceSolid = "0";
        /// <summary>
        /// 无网状
        /// </summary>
        public string PriceSolid
        {
            // Text flag defaulting to "0"; any string is accepted and announced.
            get { return _PriceSolid; }
            set { _PriceSolid = value; RaisePropertyChanged("PriceSolid"); }
        }

        /// <summary>
        /// 无网状
        /// </summary>
        private string _TotalSolid = "0";
        /// <summary>
        /// 无网状
        /// </summary>
        public string TotalSolid
        {
            // Text flag defaulting to "0", with the same store-then-notify order.
            get { return _TotalSolid; }
            set { _TotalSolid = value; RaisePropertyChanged("TotalSolid"); }
        }

        /// <summary>
        /// 无网状
        /// </summary>
        private string _BarCodeSolid = "0";
        /// <summary>
        /// 无网状
        /// </summary>
        public string BarCodeSolid
        {
            // Text flag defaulting to "0"; it is separate from PMMProductBarCode and from the
            // ProductBarCode width, sort and line settings further down.
            get { return _BarCodeSolid; }
            set { _BarCodeSolid = value; RaisePropertyChanged("BarCodeSolid"); }
        }


        /// <summary>
        /// 商品原价无网状
        /// </summary>
        private string _ProductOrgPriceSolid = "0";
        /// <summary>
        /// 商品原价无网状
        /// </summary>
        public string ProductOrgPriceSolid
        {
            // Text flag defaulting to "0"; it sits beside the PMMProductOrgPrice column settings
            // but nothing here links the two.
            get { return _ProductOrgPriceSolid; }
            set { _ProductOrgPriceSolid = value; RaisePropertyChanged("ProductOrgPriceSolid"); }
        }

        /// <summary>
        /// 票头标题无网状
        /// </summary>
        private string _HeadTitleSolid = "0";
        /// <summary>
        /// 票头标题无网状
        /// </summary>
        public string HeadTitleSolid
        {
            // Text flag defaulting to "0"; independent of PMHTicketTitle and TicketTitleFontNo,
            // which are set separately.
            get { return _HeadTitleSolid; }
            set { _HeadTitleSolid = value; RaisePropertyChanged("HeadTitleSolid"); }
        }


        /// <summary>
        /// 门店名称无网状
        /// </summary>
        private string _StoreNameSolid = "0";
        /// <summary>
        /// 门店名称无网状
        /// </summary>
        public string StoreNameSolid
        {
            // Text flag defaulting to "0"; nothing here ties it to PMHStoreName or
            // StoreNameFontNo.
            get { return _StoreNameSolid; }
            set { _StoreNameSolid = value; RaisePropertyChanged("StoreNameSolid"); }
        }

        /// <summary>
        /// 票头备注1无网状
        /// </summary>
        private string _HeadLine1Solid = "0";
        /// <summary>
        /// 票头备注1无网状
        /// </summary>
        public string HeadLine1Solid
        {
            // One of three header-note flags, each defaulting to "0" and set independently of the
            // note text and its font number.
            get { return _HeadLine1Solid; }
            set { _HeadLine1Solid = value; RaisePropertyChanged("HeadLine1Solid"); }
        }

        /// <summary>
        /// 票头备注2无网状
        /// </summary>
        private string _HeadLine2Solid = "0";
        /// <summary>
        /// 票头备注2无网状
        /// </summary>
        public string HeadLine2Solid
        {
            // Same as HeadLine1Solid, for the second header note.
            get { return _HeadLine2Solid; }
            set { _HeadLine2Solid = value; RaisePropertyChanged("HeadLine2Solid"); }
        }

        /// <summary>
        /// 票头备注3无网状
        /// </summary>
        private string _HeadLine3Solid = "0";
        /// <summary>
        /// 票头备注3无网状
        /// </summary>
        public string HeadLine3Solid
        {
            // Same as HeadLine1Solid, for the third header note.
            get { return _HeadLine3Solid; }
            set { _HeadLine3Solid = value; RaisePropertyChanged("HeadLine3Solid"); }
        }

        /// <summary>
        /// 小票结尾文本连续打印加字体
        /// </summary>
        private string _EndLine1Solid = "0";
        /// <summary>
        /// 小票结尾文本连续打印加字体
        /// </summary>
        public string EndLine1Solid
        {
            // First of three footer-line flags, each a string defaulting to "0" and stored without
            // checks.
            get { return _EndLine1Solid; }
            set { _EndLine1Solid = value; RaisePropertyChanged("EndLine1Solid"); }
        }

        /// <summary>
        /// 小票结尾文本连续打印加字体
        /// </summary>
        private string _EndLine2Solid = "0";
        /// <summary>
        /// 小票结尾文本连续打印加字体
        /// </summary>
        public string EndLine2Solid
        {
            // Same text-flag pattern as EndLine1Solid.
            get { return _EndLine2Solid; }
            set { _EndLine2Solid = value; RaisePropertyChanged("EndLine2Solid"); }
        }

        /// <summary>
        /// 小票结尾文本连续打印加字体
        /// </summary>
        private string _EndLine3Solid = "0";
        /// <summary>
        /// 小票结尾文本连续打印加字体
        /// </summary>
        public string EndLine3Solid
        {
            // Same text-flag pattern as EndLine1Solid; the three footer flags never affect each
            // other.
            get { return _EndLine3Solid; }
            set { _EndLine3Solid = value; RaisePropertyChanged("EndLine3Solid"); }
        }

        

        /// <summary>
        /// logo
        /// </summary>
        private string _HeadLogoUrl = "";
        /// <summary>
        /// logo
        /// </summary>
        public string HeadLogoUrl
        {
            // Path or address text only; this class neither checks that it exists nor loads the
            // image, and empty is the default.
            get { return _HeadLogoUrl; }
            set { _HeadLogoUrl = value; RaisePropertyChanged("HeadLogoUrl"); }
        }

        /// <summary>
        /// logo
        /// </summary>
        private string _EndLogoUrl = "";
        /// <summary>
        /// logo
        /// </summary>
        public string EndLogoUrl
        {
            // Same as HeadLogoUrl, for the logo at the end of the ticket.
            get { return _EndLogoUrl; }
            set { _EndLogoUrl = value; RaisePropertyChanged("EndLogoUrl"); }
        }

        /// <summary>
        /// 80宽的纸
        /// </summary>
        private string _PrnPage80 = "80mm热敏纸";
        /// <summary>
        /// 80宽的纸
        /// </summary>
        public string PrnPage80
        {
            // Its default text contains "80", so passing it to PrnPageType selects 42 characters
            // and width type "2"; editing this label does not change PrnPageType.
            get { return _PrnPage80; }
            set { _PrnPage80 = value; RaisePropertyChanged("PrnPage80"); }
        }

        /// <summary>
        /// 纸张宽度类型
        /// </summary>
        private string _PrnPageWidthType = "2";
        /// <summary>
        /// 纸张宽度类型
        /// </summary>
        public string PrnPageWidthType
        {
            // Holds "1" or "2" when set by PrnPageType, but a direct assignment stores any text
            // and does not recompute PrnWordWidth, so the two can then disagree until PrnPageType
            // is set again.
            get { return _PrnPageWidthType; }
            set { _PrnPageWidthType = value; RaisePropertyChanged("PrnPageWidthType"); }
        }

        /// <summary>
        /// 打印机类型
        /// </summary>
        private string _PrnPortType = "并口";
        /// <summary>
        /// 打印机类型
        /// </summary>
        public string PrnPortType
        {
            // The default is the parallel-port label text. Nothing here keeps PrnPortType
            // consistent with PrnPort, PrnIPAddress, PrnBaud or PrnDrvByUSB; each is stored on its
            // own.
            get { return _PrnPortType; }
            set { _PrnPortType = value; RaisePropertyChanged("PrnPortType"); }
        }
        /// <summary>
        /// 打印机驱动名称
        /// </summary>
        private string _PrnDrvByUSB = "";
        /// <summary>
        /// 打印机驱动名称
        /// </summary>
        public string PrnDrvByUSB
        {
            // Plain text with an empty default; it is not looked up against installed drivers
            // here.
            get { return _PrnDrvByUSB; }
            set { _PrnDrvByUSB = value; RaisePropertyChanged("PrnDrvByUSB"); }
        }

        /// <summary>
        /// 打印机端口
        /// </summary>
        private string _PrnPort = "";
        /// <summary>
        /// 打印机端口
        /// </summary>
        public string PrnPort
        {
            // Port name as free text, empty by default; no format is enforced.
            get { return _PrnPort; }
            set { _PrnPort = value; RaisePropertyChanged("PrnPort"); }
        }

        /// <summary>
        /// 打印机IP地址
        /// </summary>
        private string _PrnIPAddress = "127.0.0.1";
        /// <summary>
        /// 打印机IP地址
        /// </summary>
        public string PrnIPAddress
        {
            // Defaults to the loopback address; the value is kept as a string and never parsed, so
            // a malformed address is stored and announced.
            get { return _PrnIPAddress; }
            set { _PrnIPAddress = value; RaisePropertyChanged("PrnIPAddress"); }
        }

        /// <summary>
        /// 打印机通讯波率
        /// </summary>
        private string _PrnBaud = "9600";
        /// <summary>
        /// 打印机通讯波率
        /// </summary>
        public string PrnBaud
        {
            // Baud rate as text, "9600" by default; callers must parse it, and a non-numeric value
            // is accepted here.
            get { return _PrnBaud; }
            set { _PrnBaud = value; RaisePropertyChanged("PrnBaud"); }
        }

        /// <summary>
        /// 切纸命令
        /// </summary>
        private string _CutPageCmd = "";
        /// <summary>
        /// 切纸命令
        /// </summary>
        public string CutPageCmd
        {
            // Raw command text, empty by default; this class does not encode it or send it
            // anywhere.
            get { return _CutPageCmd; }
            set { _CutPageCmd = value; RaisePropertyChanged("CutPageCmd"); }
        }

        /// <summary>
        /// 是否切纸
        /// </summary>
        private string _JudgeCutPage = "";
        /// <summary>
        /// 是否切纸
        /// </summary>
        public string JudgeCutPage
        {
            // Text flag paired with CutPageCmd; both start empty and are set independently, so one
            // can be filled while the other is not.
            get { return _JudgeCutPage; }
            set { _JudgeCutPage = value; RaisePropertyChanged("JudgeCutPage"); }
        }

        /// <summary>
        /// 打印机状态命令
        /// </summary>
        private string _PrnStatusCmd = "";
        /// <summary>
        /// 打印机状态命令
        /// </summary>
        public string PrnStatusCmd
        {
            // Command text for a status query, empty by default, stored exactly as given.
            get { return _PrnStatusCmd; }
            set { _PrnStatusCmd = value; RaisePropertyChanged("PrnStatusCmd"); }
        }

        /// <summary>
        /// 是否判断打印机状态
        /// </summary>
        private string _JudgePrnStatus = "";
        /// <summary>
        /// 是否判断打印机状态
        /// </summary>
        public string JudgePrnStatus
        {
            // Text flag paired with PrnStatusCmd; neither setter changes the other.
            get { return _JudgePrnStatus; }
            set { _JudgePrnStatus = value; RaisePropertyChanged("JudgePrnStatus"); }
        }

        /// <summary>
        /// 打印份数
        /// </summary>
        private string _PrnNums = "";
        /// <summary>
        /// 打印份数
        /// </summary>
        public string PrnNums
        {
            // Copy count kept as text with an empty default, so a reader must handle empty and
            // non-numeric values itself.
            get { return _PrnNums; }
            set { _PrnNums = value; RaisePropertyChanged("PrnNums"); }
        }

        /// <summary>
        /// 送纸行数（小票头空白行）
        /// </summary>
        private string _FeedingHeadLines = "";
        /// <summary>
        /// 送纸行数
        /// </summary>
        public string FeedingHeadLines
        {
            // Line count as text, empty by default; no numeric check is made.
            get { return _FeedingHeadLines; }
            set { _FeedingHeadLines = value; RaisePropertyChanged("FeedingHeadLines"); }
        }

        /// <summary>
        /// 送纸行数（小票尾空白行）
        /// </summary>
        private string _FeedingEndLines = "";
        /// <summary>
        /// 送纸行数
        /// </summary>
        public string FeedingEndLines
        {
            // Same as FeedingHeadLines, for the end of the ticket.
            get { return _FeedingEndLines; }
            set { _FeedingEndLines = value; RaisePropertyChanged("FeedingEndLines"); }
        }


        /// <summary>
        /// 默认打印字体
        /// </summary>
        private string _AllTicketFontNo = "";
        /// <summary>
        /// 默认打印字体
        /// </summary>
        public string AllTicketFontNo
        {
            // Font number as text; the per-section font properties below are separate and are not
            // filled from this one.
            get { return _AllTicketFontNo; }
            set { _AllTicketFontNo = value; RaisePropertyChanged("AllTicketFontNo"); }
        }

        /// <summary>
        /// 热敏小票格式名称
        /// </summary>
        private string _PrnRepModelName = "";
        /// <summary>
        /// 热敏小票格式名称
        /// </summary>
        public string PrnRepModelName
        {
            // Format name as text, empty by default; it is not checked against any list of
            // formats.
            get { return _PrnRepModelName; }
            set { _PrnRepModelName = value; RaisePropertyChanged("PrnRepModelName"); }
        }

        /// <summary>
        /// 表格/标签格式名称
        /// </summary>
        private string _PrnTabModelName = "";
        /// <summary>
        /// 表格/标签格式名称
        /// </summary>
        public string PrnTabModelName
        {
            // Same as PrnRepModelName, for table or label formats; the two names are independent.
            get { return _PrnTabModelName; }
            set { _PrnTabModelName = value; RaisePropertyChanged("PrnTabModelName"); }
        }

        /// <summary>
        /// 票头标题
        /// </summary>
        private string _PMHTicketTitle = "";
        /// <summary>
        /// First of the header fields whose names start with PMH; each pairs with a separate
        /// font-number property, and both start empty.
        /// </summary>
        public virtual string PMHTicketTitle
        {
            get { return _PMHTicketTitle; }
            set { _PMHTicketTitle = value; RaisePropertyChanged("PMHTicketTitle"); }
        }

        /// <summary>
        /// 票头标题打印字体
        /// </summary>
        private string _TicketTitleFontNo = "";
        /// <summary>
        /// 票头标题打印字体
        /// </summary>
        public virtual string TicketTitleFontNo
        {
            // Font number for the ticket title, stored as text and not checked against
            // AllTicketFontNo.
            get { return _TicketTitleFontNo; }
            set { _TicketTitleFontNo = value; RaisePropertyChanged("TicketTitleFontNo"); }
        }

        /// <summary>
        /// 门店名称
        /// </summary>
        private string _PMHStoreName = "";
        /// <summary>
        /// Header field with an empty default; StoreNameFontNo carries its font separately.
        /// </summary>
        public virtual string PMHStoreName
        {
            get { return _PMHStoreName; }
            set { _PMHStoreName = value; RaisePropertyChanged("PMHStoreName"); }
        }

        /// <summary>
        /// 门店名称打印字体
        /// </summary>
        private string _StoreNameFontNo = "";
        /// <summary>
        /// 门店名称打印字体
        /// </summary>
        public virtual string StoreNameFontNo
        {
            // Font number as text; an empty value is stored like any other.
            get { return _StoreNameFontNo; }
            set { _StoreNameFontNo = value; RaisePropertyChanged("StoreNameFontNo"); }
        }

        /// <summary>
        /// 票头备注1
        /// </summary>
        private string _PMHTicketHeadNote1 = "";
        /// <summary>
        /// First of three header notes, each with its own FontNo property and its own flag ending
        /// in Solid, all set independently.
        /// </summary>
        public virtual string PMHTicketHeadNote1
        {
            get { return _PMHTicketHeadNote1; }
            set { _PMHTicketHeadNote1 = value; RaisePropertyChanged("PMHTicketHeadNote1"); }
        }

        /// <summary>
        /// 票头备注1打印字体
        /// </summary>
        private string _TicketHeadNote1FontNo = "";
        /// <summary>
        /// 票头备注1打印字体
        /// </summary>
        public virtual string TicketHeadNote1FontNo
        {
            // Font number for the first note, empty by default.
            get { return _TicketHeadNote1FontNo; }
            set { _TicketHeadNote1FontNo = value; RaisePropertyChanged("TicketHeadNote1FontNo"); }
        }

        /// <summary>
        /// 票头备注2
        /// </summary>
        private string _PMHTicketHeadNote2 = "";
        /// <summary>
        /// Second header note; same pattern as the first.
        /// </summary>
        public virtual string PMHTicketHeadNote2
        {
            get { return _PMHTicketHeadNote2; }
            set { _PMHTicketHeadNote2 = value; RaisePropertyChanged("PMHTicketHeadNote2"); }
        }

        /// <summary>
        /// 票头备注2打印字体
        /// </summary>
        private string _TicketHeadNote2FontNo = "";
        /// <summary>
        /// 票头备注2打印字体
        /// </summary>
        public virtual string TicketHeadNote2FontNo
        {
            // Font number for the second note, empty by default.
            get { return _TicketHeadNote2FontNo; }
            set { _TicketHeadNote2FontNo = value; RaisePropertyChanged("TicketHeadNote2FontNo"); }
        }

        /// <summary>
        /// 票头备注3
        /// </summary>
        private string _PMHTicketHeadNote3 = "";
        /// <summary>
        /// Third header note; same pattern as the first.
        /// </summary>
        public virtual string PMHTicketHeadNote3
        {
            get { return _PMHTicketHeadNote3; }
            set { _PMHTicketHeadNote3 = value; RaisePropertyChanged("PMHTicketHeadNote3"); }
        }

        /// <summary>
        /// 票头备注3打印字体
        /// </summary>
        private string _TicketHeadNote3FontNo = "";
        /// <summary>
        /// 票头备注3打印字体
        /// </summary>
        public virtual string TicketHeadNote3FontNo
        {
            // Font number for the third note, empty by default.
            get { return _TicketHeadNote3FontNo; }
            set { _TicketHeadNote3FontNo = value; RaisePropertyChanged("TicketHeadNote3FontNo"); }
        }

        /// <summary>
        /// 开单单号
        /// </summary>
        private string _PMHBillNo = "";
        /// <summary>
        /// Header fields for bill, cashier and machine number start here, all plain text with empty
        /// defaults.
        /// </summary>
        public virtual string PMHBillNo
        {
            get { return _PMHBillNo; }
            set { _PMHBillNo = value; RaisePropertyChanged("PMHBillNo"); }
        }

        /// <summary>
        /// 收银员号
        /// </summary>
        private string _PMHCashierNo = "";
        /// <summary>
        /// Stored and announced with no format check.
        /// </summary>
        public virtual string PMHCashierNo
        {
            get { return _PMHCashierNo; }
            set { _PMHCashierNo = value; RaisePropertyChanged("PMHCashierNo"); }
        }

        /// <summary>
        /// 机号
        /// </summary>
        private string _PMHMachineNo = "";
        /// <summary>
        /// Stored and announced with no format check.
        /// </summary>
        public virtual string PMHMachineNo
        {
            get { return _PMHMachineNo; }
            set { _PMHMachineNo = value; RaisePropertyChanged("PMHMachineNo"); }
        }

        /// <summary>
        /// 表格标题
        /// </summary>
        private string _PMHTabHeadTitle = "";
        /// <summary>
        /// Table title text; its font is kept separately in TabHeadTitleFontNo.
        /// </summary>
        public virtual string PMHTabHeadTitle
        {
            get { return _PMHTabHeadTitle; }
            set { _PMHTabHeadTitle = value; RaisePropertyChanged("PMHTabHeadTitle"); }
        }

        /// <summary>
        /// 表格标题打印字体
        /// </summary>
        private string _TabHeadTitleFontNo = "";
        /// <summary>
        /// Font number as text, independent of TicketTitleFontNo.
        /// </summary>
        public virtual string TabHeadTitleFontNo
        {
            get { return _TabHeadTitleFontNo; }
            set { _TabHeadTitleFontNo = value; RaisePropertyChanged("TabHeadTitleFontNo"); }
        }

        /// <summary>
        /// 表格热敏标题行
        /// </summary>
        private string _PMHHeadLine = "";
        /// <summary>
        /// Header-line text for the table layout, empty by default.
        /// </summary>
        public virtual string PMHHeadLine
        {
            get { return _PMHHeadLine; }
            set { _PMHHeadLine = value; RaisePropertyChanged("PMHHeadLine"); }
        }

        /// <summary>
        /// 销售组-序号
        /// </summary>
        private string _PMMXuHao = "";
        /// <summary>
        /// First item-column setting whose name starts with PMM; each column also has some of
        /// Width, SortNo and Line as separate strings.
        /// </summary>
        public virtual string PMMXuHao
        {
            get { return _PMMXuHao; }
            set { _PMMXuHao = value; RaisePropertyChanged("PMMXuHao"); }
        }

        /// <summary>
        /// 序号的序号
        /// </summary>
        private string _XuHaoSortNo = "";
        /// <summary>
        /// Sort number kept as text, so any ordering by it depends on how the reader parses or
        /// compares it; duplicates are not detected here.
        /// </summary>
        public virtual string XuHaoSortNo
        {
            get { return _XuHaoSortNo; }
            set { _XuHaoSortNo = value; RaisePropertyChanged("XuHaoSortNo"); }
        }

        /// <summary>
        /// 销售组-商品名称
        /// </summary>
        private string _PMMProductName = "";
        /// <summary>
        /// The product-name column has four settings: this one plus Width, SortNo and Line, all
        /// plain strings that never update each other.
        /// </summary>
        public virtual string PMMProductName
        {
            get { return _PMMProductName; }
            set { _PMMProductName = value; RaisePropertyChanged("PMMProductName"); }
        }

        /// <summary>
        /// 商品名称
        /// </summary>
        private string _ProductNameLine = "";
        /// <summary>
        /// Line setting for the product name, empty by default.
        /// </summary>
        public virtual string ProductNameLine
        {
            get { return _ProductNameLine; }
            set { _ProductNameLine = value; RaisePropertyChanged("ProductNameLine"); }
        }

        /// <summary>
        /// 商品名称宽度
        /// </summary>
        private string _ProductNameWidth = "";
        /// <summary>
        /// Width kept as text with no parsing or range check; an empty or non-numeric width is
        /// accepted.
        /// </summary>
        public virtual string ProductNameWidth
        {
            get { return _ProductNameWidth; }
            set { _ProductNameWidth = value; RaisePropertyChanged("ProductNameWidth"); }
        }

        /// <summary>
        /// 商品名称序号
        /// </summary>
        private string _ProductNameSortNo = "";
        /// <summary>
        /// Sort number as text; two columns may hold the same value, as nothing here compares them.
        /// </summary>
        public virtual string ProductNameSortNo
        {
            get { return _ProductNameSortNo; }
            set { _ProductNameSortNo = value; RaisePropertyChanged("ProductNameSortNo"); }
        }

        /// <summary>
        /// 销售组-商品数量
        /// </summary>
        private string _PMMProductNums = "";
        /// <summary>
        /// Quantity column, following the same four-property pattern as the product name.
        /// </summary>
        public virtual string PMMProductNums
        {
            get { return _PMMProductNums; }
            set { _PMMProductNums = value; RaisePropertyChanged("PMMProductNums"); }
        }

        /// <summary>
        /// 数量宽度
        /// </summary>
        private string _ProductNumsWidth = "";
        /// <summary>
        /// Width as text, no validation.
        /// </summary>
        public virtual string ProductNumsWidth
        {
            get { return _ProductNumsWidth; }
            set { _ProductNumsWidth = value; RaisePropertyChanged("ProductNumsWidth"); }
        }

        /// <summary>
        /// 数量的序号
        /// </summary>
        private string _ProductNumsSortNo = "";
        /// <summary>
        /// Sort number as text, no uniqueness check.
        /// </summary>
        public virtual string ProductNumsSortNo
        {
            get { return _ProductNumsSortNo; }
            set { _ProductNumsSortNo = value; RaisePropertyChanged("ProductNumsSortNo"); }
        }

        /// <summary>
        /// 数量
        /// </summary>
        private string _ProductNumsLine = "";
        /// <summary>
        /// Line setting for quantity, empty by default.
        /// </summary>
        public virtual string ProductNumsLine
        {
            get { return _ProductNumsLine; }
            set { _ProductNumsLine = value; RaisePropertyChanged("ProductNumsLine"); }
        }

        /// <summary>
        /// 销售组-商品单位
        /// </summary>
        private string _PMMProductUnit = "";
        /// <summary>
        /// Unit column, same four-property pattern.
        /// </summary>
        public virtual string PMMProductUnit
        {
            get { return _PMMProductUnit; }
            set { _PMMProductUnit = value; RaisePropertyChanged("PMMProductUnit"); }
        }

        /// <summary>
        /// 单位宽度
        /// </summary>
        private string _ProductUnitWidth = "";
        /// <summary>
        /// Width as text, empty by default.
        /// </summary>
        public virtual string ProductUnitWidth
        {
            get { return _ProductUnitWidth; }
            set { _ProductUnitWidth = value; RaisePropertyChanged("ProductUnitWidth"); }
        }

        /// <summary>
        /// 单位序号
        /// </summary>
        private string _ProductUnitSortNo = "";
        /// <summary>
        /// Sort number as text.
        /// </summary>
        public virtual string ProductUnitSortNo
        {
            get { return _ProductUnitSortNo; }
            set { _ProductUnitSortNo = value; RaisePropertyChanged("ProductUnitSortNo"); }
        }

        /// <summary>
        /// 单位
        /// </summary>
        private string _ProductUnitLine = "";
        /// <summary>
        /// Line setting for the unit.
        /// </summary>
        public virtual string ProductUnitLine
        {
            get { return _ProductUnitLine; }
            set { _ProductUnitLine = value; RaisePropertyChanged("ProductUnitLine"); }
        }

        /// <summary>
        /// 销售组-商品折后价
        /// </summary>
        private string _PMMProductPrice = "";
        /// <summary>
        /// Discounted-price column, same four-property pattern.
        /// </summary>
        public virtual string PMMProductPrice
        {
            get { return _PMMProductPrice; }
            set { _PMMProductPrice = value; RaisePropertyChanged("PMMProductPrice"); }
        }

        /// <summary>
        /// 商品折后价宽度
        /// </summary>
        private string _ProductPriceWidth = "";
        /// <summary>
        /// Width as text, empty by default.
        /// </summary>
        public virtual string ProductPriceWidth
        {
            get { return _ProductPriceWidth; }
            set { _ProductPriceWidth = value; RaisePropertyChanged("ProductPriceWidth"); }
        }

        /// <summary>
        /// 商品折后价序号
        /// </summary>
        private string _ProductPriceSortNo = "";
        /// <summary>
        /// Sort number as text.
        /// </summary>
        public virtual string ProductPriceSortNo
        {
            get { return _ProductPriceSortNo; }
            set { _ProductPriceSortNo = value; RaisePropertyChanged("ProductPriceSortNo"); }
        }


        /// <summary>
        /// 商品折后价
        /// </summary>
        private string _ProductPriceLine = "";
        /// <summary>
        /// Line setting for the discounted price.
        /// </summary>
        public virtual string ProductPriceLine
        {
            get { return _ProductPriceLine; }
            set { _ProductPriceLine = value; RaisePropertyChanged("ProductPriceLine"); }
        }

        /// <summary>
        /// 销售组-商品原价
        /// </summary>
        private string _PMMProductOrgPrice = "";
        /// <summary>
        /// Original-price column, same four-property pattern; ProductOrgPriceSolid is a separate
        /// flag above.
        /// </summary>
        public virtual string PMMProductOrgPrice
        {
            get { return _PMMProductOrgPrice; }
            set { _PMMProductOrgPrice = value; RaisePropertyChanged("PMMProductOrgPrice"); }
        }

        /// <summary>
        /// 商品原价宽度
        /// </summary>
        private string _ProductOrgPriceWidth = "";
        /// <summary>
        /// Width as text, empty by default.
        /// </summary>
        public virtual string ProductOrgPriceWidth
        {
            get { return _ProductOrgPriceWidth; }
            set { _ProductOrgPriceWidth = value; RaisePropertyChanged("ProductOrgPriceWidth"); }
        }

        /// <summary>
        /// 商品原价序号
        /// </summary>
        private string _ProductOrgPriceSortNo = "";
        /// <summary>
        /// Sort number as text.
        /// </summary>
        public virtual string ProductOrgPriceSortNo
        {
            get { return _ProductOrgPriceSortNo; }
            set { _ProductOrgPriceSortNo = value; RaisePropertyChanged("ProductOrgPriceSortNo"); }
        }

        /// <summary>
        /// 商品原价行
        /// </summary>
        private string _ProductOrgPriceLine = "";
        /// <summary>
        /// Line setting for the original price.
        /// </summary>
        public virtual string ProductOrgPriceLine
        {
            get { return _ProductOrgPriceLine; }
            set { _ProductOrgPriceLine = value; RaisePropertyChanged("ProductOrgPriceLine"); }
        }

        /// <summary>
        /// 销售组-规格
        /// </summary>
        private string _PMMProductSpecFlag = "";
        /// <summary>
        /// The spec setting has only this value and a sort number; there are no Width or Line
        /// properties for it.
        /// </summary>
        public virtual string PMMProductSpecFlag
        {
            get { return _PMMProductSpecFlag; }
            set { _PMMProductSpecFlag = value; RaisePropertyChanged("PMMProductSpecFlag"); }
        }

        /// <summary>
        /// 规格排序
        /// </summary>
        private string _ProductSpecFlagSortNo = "";
        /// <summary>
        /// Sort number as text for the spec column.
        /// </summary>
        public virtual string ProductSpecFlagSortNo
        {
            get { return _ProductSpecFlagSortNo; }
            set { _ProductSpecFlagSortNo = value; RaisePropertyChanged("ProductSpecFlagSortNo"); }
        }

        /// <summary>
        /// 销售组-商品数量和折后价
        /// </summary>
        private string _PMMProductNumsAndPrice = "";
        /// <summary>
        /// Combined quantity-and-price setting, also without Width or Line; nothing here stops it
        /// being enabled alongside the separate quantity and price columns.
        /// </summary>
        public virtual string PMMProductNumsAndPrice
        {
            get { return _PMMProductNumsAndPrice; }
            set { _PMMProductNumsAndPrice = value; RaisePropertyChanged("PMMProductNumsAndPrice"); }
        }

        /// <summary>
        /// 销售组-商品数量和折后价序号
        /// </summary>
        private string _ProductNumsAndPriceSortNo = "";
        /// <summary>
        /// Sort number as text for the combined column.
        /// </summary>
        public virtual string ProductNumsAndPriceSortNo
        {
            get { return _ProductNumsAndPriceSortNo; }
            set { _ProductNumsAndPriceSortNo = value; RaisePropertyChanged("ProductNumsAndPriceSortNo"); }
        }


        /// <summary>
        /// 打印单号条码
        /// </summary>
        private string _PrnBillNoBarCode = "";
        /// <summary>
        /// Text setting with an empty default; stored and announced without interpretation.
        /// </summary>
        public virtual string PrnBillNoBarCode
        {
            get { return _PrnBillNoBarCode; }
            set { _PrnBillNoBarCode = value; RaisePropertyChanged("PrnBillNoBarCode"); }
        }

        /// <summary>
        /// 打印换行
        /// </summary>
        private string _PrnWordWrap = "";
        /// <summary>
        /// Text setting, empty by default.
        /// </summary>
        public virtual string PrnWordWrap
        {
            get { return _PrnWordWrap; }
            set { _PrnWordWrap = value; RaisePropertyChanged("PrnWordWrap"); }
        }

        /// <summary>
        /// 头尾单据-打印顺序
        /// </summary>
        private string _PrnHeadEndSolid = "";
        /// <summary>
        /// Text setting for head and end order, empty by default; no accepted values are enforced
        /// here.
        /// </summary>
        public virtual string PrnHeadEndSolid
        {
            get { return _PrnHeadEndSolid; }
            set { _PrnHeadEndSolid = value; RaisePropertyChanged("PrnHeadEndSolid"); }
        }

        /// <summary>
        /// 销售组-商品金额
        /// </summary>
        private string _PMMProductAmount = "";
        /// <summary>
        /// Amount column, same four-property pattern as the other item columns.
        /// </summary>
        public virtual string PMMProductAmount
        {
            get { return _PMMProductAmount; }
            set { _PMMProductAmount = value; RaisePropertyChanged("PMMProductAmount"); }
        }

        /// <summary>
        /// 商品金额宽度
        /// </summary>
        private string _ProductAmountWidth = "";
        /// <summary>
        /// Width as text, no validation.
        /// </summary>
        public virtual string ProductAmountWidth
        {
            get { return _ProductAmountWidth; }
            set { _ProductAmountWidth = value; RaisePropertyChanged("ProductAmountWidth"); }
        }

        /// <summary>
        /// 商品金额序号
        /// </summary>
        private string _ProductAmountSortNo = "";
        /// <summary>
        /// Sort number as text.
        /// </summary>
        public virtual string ProductAmountSortNo
        {
            get { return _ProductAmountSortNo; }
            set { _ProductAmountSortNo = value; RaisePropertyChanged("ProductAmountSortNo"); }
        }

        /// <summary>
        /// 商品金额
        /// </summary>
        private string _ProductAmountLine = "";
        /// <summary>
        /// Line setting for the amount.
        /// </summary>
        public virtual string ProductAmountLine
        {
            get { return _ProductAmountLine; }
            set { _ProductAmountLine = value; RaisePropertyChanged("ProductAmountLine"); }
        }

        /// <summary>
        /// 销售组-商品条码
        /// </summary>
        private string _PMMProductBarCode = "";
        /// <summary>
        /// Barcode item setting; its width, sort number and line follow further down rather than
        /// next to it.
        /// </summary>
        public virtual string PMMProductBarCode
        {
            get { return _PMMProductBarCode; }
            set { _PMMProductBarCode = value; RaisePropertyChanged("PMMProductBarCode"); }
        }

        /// <summary>
        /// 折扣
        /// </summary>
        private string _PrnProductDisCount = "";
        /// <summary>
        /// Discount setting as text, empty by default.
        /// </summary>
        public virtual string PrnProductDisCount
        {
            get { return _PrnProductDisCount; }
            set { _PrnProductDisCount = value; RaisePropertyChanged("PrnProductDisCount"); }
        }

        /// <summary>
        /// 导购小票不打印导购员
        /// </summary>
        private string _NoPrnTradeAssistant = "";
        /// <summary>
        /// Text flag, empty by default; it does not change PMETradeAssistant.
        /// </summary>
        public virtual string NoPrnTradeAssistant
        {
            get { return _NoPrnTradeAssistant; }
            set { _NoPrnTradeAssistant = value; RaisePropertyChanged("NoPrnTradeAssistant"); }
        }

        /// <summary>
        /// 明细不打印赠品的商品数量、售价、原价、折后价、折扣等信息
        /// </summary>
        private string _NoPrnNumPrice = "";
        /// <summary>
        /// Text flag, empty by default; it is stored independently of the quantity and price column
        /// settings it relates to.
        /// </summary>
        public virtual string NoPrnNumPrice
        {
            get { return _NoPrnNumPrice; }
            set { _NoPrnNumPrice = value; RaisePropertyChanged("NoPrnNumPrice"); }
        }


        /// <summary>
        /// 电子小票时不打印实际售价
        /// </summary>
        private string _ElecPrnActSalePrice = "";
        /// <summary>
        /// First of the settings whose names start with Elec, all text with empty defaults and no
        /// cross-checks.
        /// </summary>
        public virtual string ElecPrnActSalePrice
        {
            get { return _ElecPrnActSalePrice; }
            set { _ElecPrnActSalePrice = value; RaisePropertyChanged("ElecPrnActSalePrice"); }
        }

        /// <summary>
        /// 电子小票打印批注
        /// </summary>
        private string _ElecPrnMemo = "";
        /// <summary>
        /// Memo setting as text; ElecPrnMemoBigFont is set separately.
        /// </summary>
        public virtual string ElecPrnMemo
        {
            get { return _ElecPrnMemo; }
            set { _ElecPrnMemo = value; RaisePropertyChanged("ElecPrnMemo"); }
        }

        /// <summary>
        /// 电子小票批注用大字体打印
        /// </summary>
        private string _ElecPrnMemoBigFont = "";
        /// <summary>
        /// Text flag, empty by default; it has no effect unless a reader also honours ElecPrnMemo.
        /// </summary>
        public virtual string ElecPrnMemoBigFont
        {
            get { return _ElecPrnMemoBigFont; }
            set { _ElecPrnMemoBigFont = value; RaisePropertyChanged("ElecPrnMemoBigFont"); }
        }

        /// <summary>
        /// 电子小票按商品设置打印商品规格
        /// </summary>
        private string _ElecPrnSpec = "";
        /// <summary>
        /// Text flag, empty by default.
        /// </summary>
        public virtual string ElecPrnSpec
        {
            get { return _ElecPrnSpec; }
            set { _ElecPrnSpec = value; RaisePropertyChanged("ElecPrnSpec"); }
        }

        /// <summary>
        /// 电子小票按款色码打印商品
        /// </summary>
        private string _ElecPrnColorSize = "";
        /// <summary>
        /// Text flag, empty by default.
        /// </summary>
        public virtual string ElecPrnColorSize
        {
            get { return _ElecPrnColorSize; }
            set { _ElecPrnColorSize = value; RaisePropertyChanged("ElecPrnColorSize"); }
        }

        /// <summary>
        /// 电子小票单据二维码
        /// </summary>
        private string _PrnTicketQrCode = "";
        /// <summary>
        /// QR code setting as text, empty by default.
        /// </summary>
        public virtual string PrnTicketQrCode
        {
            get { return _PrnTicketQrCode; }
            set { _PrnTicketQrCode = value; RaisePropertyChanged("PrnTicketQrCode"); }
        }


        /// <summary>
        /// 明细条码宽度
        /// </summary>
        private string _ProductBarCodeWidth = "";
        /// <summary>
        /// Width for the barcode column from PMMProductBarCode, as text with no validation.
        /// </summary>
        public virtual string ProductBarCodeWidth
        {
            get { return _ProductBarCodeWidth; }
            set { _ProductBarCodeWidth = value; RaisePropertyChanged("ProductBarCodeWidth"); }
        }

        /// <summary>
        /// 明细条码序号
        /// </summary>
        private string _ProductBarCodeSortNo = "";
        /// <summary>
        /// Sort number as text.
        /// </summary>
        public virtual string ProductBarCodeSortNo
        {
            get { return _ProductBarCodeSortNo; }
            set { _ProductBarCodeSortNo = value; RaisePropertyChanged("ProductBarCodeSortNo"); }
        }

        /// <summary>
        /// 明细条码
        /// </summary>
        private string _ProductBarCodeLine = "";
        /// <summary>
        /// Line setting for the barcode column.
        /// </summary>
        public virtual string ProductBarCodeLine
        {
            get { return _ProductBarCodeLine; }
            set { _ProductBarCodeLine = value; RaisePropertyChanged("ProductBarCodeLine"); }
        }


        /// <summary>
        /// 附加对齐项目
        /// </summary>
        private string _PMMAddAlignItem = "";
        /// <summary>
        /// Extra aligned item, following the same four-property pattern as the item columns.
        /// </summary>
        public virtual string PMMAddAlignItem
        {
            get { return _PMMAddAlignItem; }
            set { _PMMAddAlignItem = value; RaisePropertyChanged("PMMAddAlignItem"); }
        }

        /// <summary>
        /// 附加对齐项目宽度
        /// </summary>
        private string _AddAlignItemWidth = "";
        /// <summary>
        /// Width as text, empty by default.
        /// </summary>
        public virtual string AddAlignItemWidth
        {
            get { return _AddAlignItemWidth; }
            set { _AddAlignItemWidth = value; RaisePropertyChanged("AddAlignItemWidth"); }
        }

        /// <summary>
        /// 附加对齐项目序号
        /// </summary>
        private string _AddAlignItemSortNo = "";
        /// <summary>
        /// Sort number as text.
        /// </summary>
        public virtual string AddAlignItemSortNo
        {
            get { return _AddAlignItemSortNo; }
            set { _AddAlignItemSortNo = value; RaisePropertyChanged("AddAlignItemSortNo"); }
        }

        /// <summary>
        /// 附加对齐项目
        /// </summary>
        private string _AddAlignItemLine = "";
        /// <summary>
        /// Line setting for the extra item.
        /// </summary>
        public virtual string AddAlignItemLine
        {
            get { return _AddAlignItemLine; }
            set { _AddAlignItemLine = value; RaisePropertyChanged("AddAlignItemLine"); }
        }

        /// <summary>
        /// 小结尾
        /// </summary>
        private string _PMEEndLine = "";
        /// <summary>
        /// First of the footer fields whose names start with PME; like the header fields they are
        /// plain strings with empty defaults.
        /// </summary>
        public virtual string PMEEndLine
        {
            get { return _PMEEndLine; }
            set { _PMEEndLine = value; RaisePropertyChanged("PMEEndLine"); }
        }

        /// <summary>
        /// 导购员
        /// </summary>
        private string _PMETradeAssistant = "";
        /// <summary>
        /// Footer setting for the shopping assistant, independent of NoPrnTradeAssistant.
        /// </summary>
        public virtual string PMETradeAssistant
        {
            get { return _PMETradeAssistant; }
            set { _PMETradeAssistant = value; RaisePropertyChanged("PMETradeAssistant"); }
        }

        /// <summary>
        /// 会员号
        /// </summary>
        private string _PMEVipCardNo = "";
        /// <summary>
        /// Member fields begin here and run through PMEVipType; each is stored and announced on its
        /// own.
        /// </summary>
        public virtual string PMEVipCardNo
        {
            get { return _PMEVipCardNo; }
            set { _PMEVipCardNo = value; RaisePropertyChanged("PMEVipCardNo"); }
        }

        /// <summary>
        /// 会员名称
        /// </summary>
        private string _PMEVipName = "";
        /// <summary>
        /// Member-name setting, empty by default.
        /// </summary>
        public virtual string PMEVipName
        {
            get { return _PMEVipName; }
            set { _PMEVipName = value; RaisePropertyChanged("PMEVipName"); }
        }

        /// <summary>
        /// 会员手机号
        /// </summary>
        private string _PMEVipTel = "";
        /// <summary>
        /// Member-phone setting, empty by default; no format check.
        /// </summary>
        public virtual string PMEVipTel
        {
            get { return _PMEVipTel; }
            set { _PMEVipTel = value; RaisePropertyChanged("PMEVipTel"); }
        }

        /// <summary>
        /// 持卡人身份证号
        /// </summary>
        private string _PMEIdentityNo = "";
        /// <summary>
        /// ID-number setting, empty by default.
        /// </summary>
        public virtual string PMEIdentityNo
        {
            get { return _PMEIdentityNo; }
            set { _PMEIdentityNo = value; RaisePropertyChanged("PMEIdentityNo"); }
        }

        /// <summary>
        /// 会员卡余额
        /// </summary>
        private string _PMEVipCardYe = "";
        /// <summary>
        /// Balance setting as text, not parsed here.
        /// </summary>
        public virtual string PMEVipCardYe
        {
            get { return _PMEVipCardYe; }
            set { _PMEVipCardYe = value; RaisePropertyChanged("PMEVipCardYe"); }
        }

        /// <summary>
        /// 会员本次积分
        /// </summary>
        private string _PMEVipBCJiFen = "";
        /// <summary>
        /// Points-this-time setting as text.
        /// </summary>
        public virtual string PMEVipBCJiFen
        {
            get { return _PMEVipBCJiFen; }
            set { _PMEVipBCJiFen = value; RaisePropertyChanged("PMEVipBCJiFen"); }
        }

        /// <summary>
        /// 会员累计积分
        /// </summary>
        private string _PMEVipLJJiFen = "";
        /// <summary>
        /// Accumulated-points setting as text.
        /// </summary>
        public virtual string PMEVipLJJiFen
        {
            get { return _PMEVipLJJiFen; }
            set { _PMEVipLJJiFen = value; RaisePropertyChanged("PMEVipLJJiFen"); }
        }

        /// <summary>
        /// 打印不打印负数
        /// </summary>
        private string _RemoveNegNumNoPrn = "";
        /// <summary>
        /// Text flag for negative numbers; this class does not filter any values itself.
        /// </summary>
        public virtual string RemoveNegNumNoPrn
        {
            get { return _RemoveNegNumNoPrn; }
            set { _RemoveNegNumNoPrn = value; RaisePropertyChanged("RemoveNegNumNoPrn"); }
        }

        /// <summary>
        /// 会员消费合计
        /// </summary>
        private string _PMEVipSaleTotal = "";
        /// <summary>
        /// Member sales-total setting as text.
        /// </summary>
        public virtual string PMEVipSaleTotal
        {
            get { return _PMEVipSaleTotal; }
            set { _PMEVipSaleTotal = value; RaisePropertyChanged("PMEVipSaleTotal"); }
        }

        /// <summary>
        /// Same store-then-notify pattern as the other member fields, with an empty default.
        /// </summary>
        private string _PMEVipChange = "";
        public virtual string PMEVipChange
        {
            get { return _PMEVipChange; }
            set { _PMEVipChange = value; RaisePropertyChanged("PMEVipChange"); }
        }

        /// <summary>
        /// 会员地址
        /// </summary>
        private string _PMEVipAddress = "";
        /// <summary>
        /// Member-address setting, empty by default.
        /// </summary>
        public virtual string PMEVipAddress
        {
            get { return _PMEVipAddress; }
            set { _PMEVipAddress = value; RaisePropertyChanged("PMEVipAddress"); }
        }

        /// <summary>
        /// 购买次数
        /// </summary>
        private string _PMEVipItemTimes = "";
        /// <summary>
        /// Purchase-count setting as text.
        /// </summary>
        public virtual string PMEVipItemTimes
        {
            get { return _PMEVipItemTimes; }
            set { _PMEVipItemTimes = value; RaisePropertyChanged("PMEVipItemTimes"); }
        }

        /// <summary>
        /// 会员类别
        /// </summary>
        private string _PMEVipType = "";
        /// <summary>
        /// Member-type setting, empty by default.
        /// </summary>
        public virtual string PMEVipType
        {
            get { return _PMEVipType; }
            set { _PMEVipType = value; RaisePropertyChanged("PMEVipType"); }
        }

        /// <summary>
        /// 数量合计
        /// </summary>
        private string _PMETotalNums = "";
        /// <summary>
        /// Totals fields start here; all are text and none is computed from item settings in this
        /// class.
        /// </summary>
        public virtual string PMETotalNums
        {
            get { return _PMETotalNums; }
            set { _PMETotalNums = value; RaisePropertyChanged("PMETotalNums"); }
        }

        /// <summary>
        /// 单量合计
        /// </summary>
        private string _PMETotalPackageNums = "";
        /// <summary>
        /// Package-count total setting as text.
        /// </summary>
        public virtual string PMETotalPackageNums
        {
            get { return _PMETotalPackageNums; }
            set { _PMETotalPackageNums = value; RaisePropertyChanged("PMETotalPackageNums"); }
        }

        /// <summary>
        /// 合计行
        /// </summary>
        private string _PMETotalAmount = "";
        /// <summary>
        /// Total-amount line setting, empty by default.
        /// </summary>
        public virtual string PMETotalAmount
        {
            get { return _PMETotalAmount; }
            set { _PMETotalAmount = value; RaisePropertyChanged("PMETotalAmount"); }
        }

        /// <summary>
        /// 打印商品原价合计
        /// </summary>
        private string _PMEProductOrgAmount = "";
        /// <summary>
        /// Original-price total setting; PrnProductOrgDetailTotal further down is a separate
        /// setting.
        /// </summary>
        public virtual string PMEProductOrgAmount
        {
            get { return _PMEProductOrgAmount; }
            set { _PMEProductOrgAmount = value; RaisePropertyChanged("PMEProductOrgAmount"); }
        }

        /// <summary>
        /// 优惠合计行
        /// </summary>
        private string _PMETotalYh = "";
        /// <summary>
        /// Discount total line setting as text.
        /// </summary>
        public virtual string PMETotalYh
        {
            get { return _PMETotalYh; }
            set { _PMETotalYh = value; RaisePropertyChanged("PMETotalYh"); }
        }

        /// <summary>
        /// 付款方式行
        /// </summary>
        private string _PMEPayTypeInfo = "";
        /// <summary>
        /// Payment-method line setting, empty by default.
        /// </summary>
        public virtual string PMEPayTypeInfo
        {
            get { return _PMEPayTypeInfo; }
            set { _PMEPayTypeInfo = value; RaisePropertyChanged("PMEPayTypeInfo"); }
        }

        /// <summary>
        /// 会员支付行
        /// </summary>
        private string _PMEVipPayInfo = "";
        /// <summary>
        /// Member payment line setting, empty by default.
        /// </summary>
        public virtual string PMEVipPayInfo
        {
            get { return _PMEVipPayInfo; }
            set { _PMEVipPayInfo = value; RaisePropertyChanged("PMEVipPayInfo"); }
        }

        /// <summary>
        /// 应付行
        /// </summary>
        private string _PMEMustPay = "";
        /// <summary>
        /// Amount-due line setting; no relation to PMERealPay or PMERetPay is enforced.
        /// </summary>
        public virtual string PMEMustPay
        {
            get { return _PMEMustPay; }
            set { _PMEMustPay = value; RaisePropertyChanged("PMEMustPay"); }
        }

        /// <summary>
        /// 实付行
        /// </summary>
        private string _PMERealPay = "";
        /// <summary>
        /// Amount-paid line setting as text.
        /// </summary>
        public virtual string PMERealPay
        {
            get { return _PMERealPay; }
            set { _PMERealPay = value; RaisePropertyChanged("PMERealPay"); }
        }

        /// <summary>
        /// 找零行
        /// </summary>
        private string _PMERetPay = "";
        /// <summary>
        /// Change line setting as text.
        /// </summary>
        public virtual string PMERetPay
        {
            get { return _PMERetPay; }
            set { _PMERetPay = value; RaisePropertyChanged("PMERetPay"); }
        }

        /// <summary>
        /// 微信交易号（门店POS号用0001， 销售单号用171103000000001  ）
        /// </summary>
        private string _PMEWxTrade = "";
        /// <summary>
        /// Trade-number setting, empty by default; the example values in its own comment are not
        /// used by the code.
        /// </summary>
        public virtual string PMEWxTrade
        {
            get { return _PMEWxTrade; }
            set { _PMEWxTrade = value; RaisePropertyChanged("PMEWxTrade"); }
        }

        /// <summary>
        /// 单据备注行
        /// </summary>
        private string _PMEBillMemo = "";
        /// <summary>
        /// Bill memo line setting, empty by default.
        /// </summary>
        public virtual string PMEBillMemo
        {
            get { return _PMEBillMemo; }
            set { _PMEBillMemo = value; RaisePropertyChanged("PMEBillMemo"); }
        }

        /// <summary>
        /// 结帐时间
        /// </summary>
        private string _PMESettleTime = "";
        /// <summary>
        /// Settle time setting as text; no date format is applied here.
        /// </summary>
        public virtual string PMESettleTime
        {
            get { return _PMESettleTime; }
            set { _PMESettleTime = value; RaisePropertyChanged("PMESettleTime"); }
        }

        /// <summary>
        /// 票尾备注1
        /// </summary>
        private string _PMETicketEndNote1 = "";
        /// <summary>
        /// First of three footer notes, each paired with its own FontNo property and an EndLine
        /// flag ending in Solid.
        /// </summary>
        public virtual string PMETicketEndNote1
        {
            get { return _PMETicketEndNote1; }
            set { _PMETicketEndNote1 = value; RaisePropertyChanged("PMETicketEndNote1"); }
        }

        /// <summary>
        /// 票尾备注1字体
        /// </summary>
        private string _TicketEndNote1FontNo = "";
        /// <summary>
        /// 票尾备注1字体
        /// </summary>
        public virtual string TicketEndNote1FontNo
        {
            // Font number for the first footer note, as text.
            get { return _TicketEndNote1FontNo; }
            set { _TicketEndNote1FontNo = value; RaisePropertyChanged("TicketEndNote1FontNo"); }
        }

        /// <summary>
        /// 票尾备注2
        /// </summary>
        private string _PMETicketEndNote2 = "";
        /// <summary>
        /// Second footer note; same pattern as the first.
        /// </summary>
        public virtual string PMETicketEndNote2
        {
            get { return _PMETicketEndNote2; }
            set { _PMETicketEndNote2 = value; RaisePropertyChanged("PMETicketEndNote2"); }
        }

        /// <summary>
        /// 票尾备注2字体
        /// </summary>
        private string _TicketEndNote2FontNo = "";
        /// <summary>
        /// 票尾备注2字体
        /// </summary>
        public virtual string TicketEndNote2FontNo
        {
            // Font number for the second footer note, as text.
            get { return _TicketEndNote2FontNo; }
            set { _TicketEndNote2FontNo = value; RaisePropertyChanged("TicketEndNote2FontNo"); }
        }

        /// <summary>
        /// 票尾备注3
        /// </summary>
        private string _PMETicketEndNote3 = "";
        /// <summary>
        /// Third footer note; same pattern as the first.
        /// </summary>
        public virtual string PMETicketEndNote3
        {
            get { return _PMETicketEndNote3; }
            set { _PMETicketEndNote3 = value; RaisePropertyChanged("PMETicketEndNote3"); }
        }

        /// <summary>
        /// 票尾备注3字体
        /// </summary>
        private string _TicketEndNote3FontNo = "";
        /// <summary>
        /// 票尾备注3字体
        /// </summary>
        public virtual string TicketEndNote3FontNo
        {
            // Font number for the third footer note, as text.
            get { return _TicketEndNote3FontNo; }
            set { _TicketEndNote3FontNo = value; RaisePropertyChanged("TicketEndNote3FontNo"); }
        }

        /// <summary>
        /// 付款凭证
        /// </summary>
        private string _PMEPayVoucher = "";
        /// <summary>
        /// Payment voucher setting, empty by default.
        /// </summary>
        public virtual string PMEPayVoucher
        {
            get { return _PMEPayVoucher; }
            set { _PMEPayVoucher = value; RaisePropertyChanged("PMEPayVoucher"); }
        }

        /// <summary>
        /// 寄存取单说明
        /// </summary>
        private string _PrnRegisterBillRemark = "";
        /// <summary>
        /// Remark text for stored-bill pickup, empty by default.
        /// </summary>
        public virtual string PrnRegisterBillRemark
        {
            get { return _PrnRegisterBillRemark; }
            set { _PrnRegisterBillRemark = value; RaisePropertyChanged("PrnRegisterBillRemark"); }
        }

        /// <summary>
        /// 小票打印语言
        /// </summary>
        private string _TicketLanguage = "";
        /// <summary>
        /// Language setting as text; no list of languages is checked here.
        /// </summary>
        public virtual string TicketLanguage
        {
            get { return _TicketLanguage; }
            set { _TicketLanguage = value; RaisePropertyChanged("TicketLanguage"); }
        }

        /// <summary>
        /// 收款收据单号
        /// </summary>
        private string _PrnPayBillNo = "";
        /// <summary>
        /// Receipt-number setting as text.
        /// </summary>
        public virtual string PrnPayBillNo
        {
            get { return _PrnPayBillNo; }
            set { _PrnPayBillNo = value; RaisePropertyChanged("PrnPayBillNo"); }
        }

        /// <summary>
        /// 热敏单行高度增加
        /// </summary>
        private string _PrnRowHeightMore = "";
        /// <summary>
        /// Row-height setting as text, not parsed or bounded here.
        /// </summary>
        public virtual string PrnRowHeightMore
        {
            get { return _PrnRowHeightMore; }
            set { _PrnRowHeightMore = value; RaisePropertyChanged("PrnRowHeightMore"); }
        }

        /// <summary>
        /// 打印汇总粗体样式
        /// </summary>
        private string _PrnBlodFont = "";
        /// <summary>
        /// Bold-style setting as text, empty by default.
        /// </summary>
        public virtual string PrnBlodFont
        {
            get { return _PrnBlodFont; }
            set { _PrnBlodFont = value; RaisePropertyChanged("PrnBlodFont"); }
        }

        /// <summary>
        /// 总金额
        /// </summary>
        private string _PrnTotalAmt = "";
        /// <summary>
        /// Total-amount setting as text, separate from PMETotalAmount.
        /// </summary>
        public virtual string PrnTotalAmt
        {
            get { return _PrnTotalAmt; }
            set { _PrnTotalAmt = value; RaisePropertyChanged("PrnTotalAmt"); }
        }


        /// <summary>
        /// 售价
        /// </summary>
        private string _PrnProductSellPrice = "";
        /// <summary>
        /// Sell-price setting as text, empty by default.
        /// </summary>
        public virtual string PrnProductSellPrice
        {
            get { return _PrnProductSellPrice; }
            set { _PrnProductSellPrice = value; RaisePropertyChanged("PrnProductSellPrice"); }
        }

        /// <summary>
        /// 打印明细原价合计
        /// </summary>
        private string _PrnProductOrgDetailTotal = "";
        /// <summary>
        /// Detail original-price total setting, independent of PMEProductOrgAmount.
        /// </summary>
        public virtual string PrnProductOrgDetailTotal
        {
            get { return _PrnProductOrgDetailTotal; }
            set { _PrnProductOrgDetailTotal = value; RaisePropertyChanged("PrnProductOrgDetailTotal"); }
        }

        /// <summary>
        /// 打印机标签模板ID
        /// </summary>
        private string _PrnSortLabelModeID = "";
        /// <summary>
        /// Unlike most settings in this part, this property is not virtual, so a subclass cannot
        /// override it; it still notifies like the others.
        /// </summary>
        public string PrnSortLabelModeID
        {
            get { return _PrnSortLabelModeID; }
            set { _PrnSortLabelModeID = value; RaisePropertyChanged("PrnSortLabelModeID"); }
        }
        #endregion
    }
}
