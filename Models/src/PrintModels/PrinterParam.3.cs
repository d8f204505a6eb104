/*
 * Holds the settings for a receipt printer and the layout of the printed ticket. Each setting is a
 * string property with a default in a backing field. Each getter returns its field. Each setter
 * stores the new value and then calls RaisePropertyChanged, inherited from NotificationObject,
 * with the property's name. Numbers, flags, widths and command bytes are all kept as text, and no
 * setter checks them. The PrnPageType setter is the only one that does more: it also rewrites
 * PrnWordWidth and PrnPageWidthType. So when settings are assigned one at a time, PrnPageType must
 * be assigned before those two, or its derived values replace theirs.
 */
using Newtonsoft.Json;
using System;

namespace Models.PrintModels
{
    /// <summary>
    /// 打印机参数
    /// </summary>
    [Serializable]
    public class PrinterParam : NotificationObject
    {
        #region [属性] 

        #region 打印机设置
        /// <summary>
        /// 直接打印本模块小票清单
        /// </summary>
        public virtual string JustPrintSaleReport
        {
            // Default "2". The flag is text, so code that reads it has to parse it or compare it
            // as a string. Nothing here limits it to the digits used in the defaults.
            get { return justPrintSaleReport; }
            // Every plain setter in this class works the same way. It writes the backing field
            // first and only then raises the notification, so a handler that reads the property
            // back during the notification already sees the new value. There is no equality check,
            // so assigning the same value again raises the notification again. There is no
            // validation either, so null, empty or non-numeric text is stored as given.
            set
            {
                justPrintSaleReport = value;
                // The string literal has to spell the property name exactly. If the property is
                // renamed and this literal is not, the two no longer match, and the notification
                // carries a name the class no longer has.
                this.RaisePropertyChanged("JustPrintSaleReport");
            }
        } string justPrintSaleReport = "2";
        /// <summary>
        /// 打印机名称
        /// </summary>
        public string PrnName
        {
            get { return prnName; }
            set
            {
                // The value is stored exactly as given. This setter does not look the printer up
                // or check that a device with this name exists.
                prnName = value;
                this.RaisePropertyChanged("PrnName");
            }
        } string prnName = "小票打印机";
        /// <summary>
        /// 每行打印的汉字数
        /// </summary>
        public string PrnWordWidth
        {
            // PrnPageType's setter overwrites this value with "35", "18" or "20" each time
            // PrnPageType is assigned. A width set here directly lasts only until PrnPageType is
            // next set.
            get { return prnWordWidth; }
            set
            {
                // Direct assignment does not touch PrnPageType or PrnPageWidthType, so the three
                // can disagree after it. For example, setting "40" here while PrnPageWidthType
                // holds ProtocolKeys.Page58 leaves both values as they are.
                prnWordWidth = value;
                this.RaisePropertyChanged("PrnWordWidth");
            }
        } string prnWordWidth = "35";
        /// <summary>
        /// 页面宽度
        /// </summary>
        public string PrnPageType
        {
            // The initializer "80MM" goes straight into the field, so this setter does not run
            // when an instance is created. prnPageWidthType keeps its own default "" until
            // PrnPageType is first assigned. The same applies to any field-based restore under the
            // [Serializable] attribute, which copies the three fields separately and never runs
            // this setter.
            get { return prnPageType; }
            set
            {
                // The field is stored and PrnPageType's notification is raised before the derived
                // values are updated. A handler for this notification therefore still sees the
                // previous PrnWordWidth and PrnPageWidthType. Their own notifications follow from
                // the assignments below.
                prnPageType = value;
                this.RaisePropertyChanged("PrnPageType");
                // This is a substring test, not an equality test, and the branches are checked in
                // order. A value containing both the 80 and the 58 keys takes the 80 branch. A
                // null value makes Contains throw a NullReferenceException after the field has
                // already been assigned and the notification raised.
                if (prnPageType.Contains(ProtocolKeys.Page80))
                {
                    // These are literals, not the value of PrnPage80. Changing PrnPage80 does not
                    // change the width chosen here. For example, a value containing
                    // ProtocolKeys.Page80 always yields PrnWordWidth "35" and PrnPageWidthType
                    // ProtocolKeys.Page80.
                    PrnWordWidth = "35";
                    // Both writes go through the public setters. Each raises its own notification,
                    // so assigning PrnPageType produces three notifications in a row.
                    PrnPageWidthType = ProtocolKeys.Page80;
                }
                else if (prnPageType.Contains(ProtocolKeys.Page58))
                {
                    // This is the same pattern for the 58 key. A value containing
                    // ProtocolKeys.Page58 but not ProtocolKeys.Page80 gives PrnWordWidth "18" and
                    // PrnPageWidthType ProtocolKeys.Page58. PrnPage58 is not read here.
                    PrnWordWidth = "18";
                    PrnPageWidthType = ProtocolKeys.Page58;
                }
                else
                {
                    // Any other text, including an empty string, lands here. It gives PrnWordWidth
                    // "20" and PrnPageWidthType ProtocolKeys.Page76. So an unrecognised value is
                    // treated as the third width rather than rejected.
                    PrnWordWidth = "20";
                    PrnPageWidthType = ProtocolKeys.Page76;
                }
            }
        } string prnPageType = "80MM";
        /// <summary>
        /// 58MM纸最大打印的汉字数
        /// </summary>
        public string PrnPage58
        {
            get { return prnPage58; }
            set
            {
                // Only this setter stores the value. The PrnPageType setter does not read it, so
                // changing it does not change the width chosen for the 58 branch.
                prnPage58 = value;
                this.RaisePropertyChanged("PrnPage58");
            }
        } string prnPage58 = "18";
        /// <summary>
        /// 品项名称后几个空格
        /// </summary>
        public string NameSolid
        {
            get { return nameSolid; }
            set
            {
                // NameSolid, NumsSolid, PriceSolid, TotalSolid and BarCodeSolid each hold a count
                // as text, with defaults "2", "1", "1", "3" and "1". Nothing here checks that the
                // text is a non-negative whole number. Code that turns it into a count of
                // characters must handle empty or non-numeric input itself.
                nameSolid = value;
                this.RaisePropertyChanged("NameSolid");
            }
        } string nameSolid = "2";
        /// <summary>
        /// 品项数量后几个空格
        /// </summary>
        public string NumsSolid
        {
            get { return numsSolid; }
            set
            {
                numsSolid = value;
                this.RaisePropertyChanged("NumsSolid");
            }
        } string numsSolid = "1";
        /// <summary>
        /// 品项价格后几个空格
        /// </summary>
        public string PriceSolid
        {
            get { return priceSolid; }
            set
            {
                priceSolid = value;
                this.RaisePropertyChanged("PriceSolid");
            }
        } string priceSolid = "1";
        /// <summary>
        /// 金额后几个空格
        /// </summary>
        public string TotalSolid
        {
            get { return totalSolid; }
            set
            {
                totalSolid = value;
                this.RaisePropertyChanged("TotalSolid");
            }
        } string totalSolid = "3";
        /// <summary>
        /// 条码后几个空格
        /// </summary>
        public string BarCodeSolid
        {
            get { return barCodeSolid; }
            set
            {
                barCodeSolid = value;
                this.RaisePropertyChanged("BarCodeSolid");
            }
        } string barCodeSolid = "1";
        /// <summary>
        /// 原价空格
        /// </summary>
        public string ProductOrgPriceSolid
        {
            get { return productOrgPriceSolid; }
            set
            {
                // Its default "0" is the only zero among the spacing counts in this group.
                productOrgPriceSolid = value;
                this.RaisePropertyChanged("ProductOrgPriceSolid");
            }
        } string productOrgPriceSolid = "0";
        /// <summary>
        /// 标题后空格
        /// </summary>
        public string HeadTitleSolid
        {
            get { return headTitleSolid; }
            set
            {
                // HeadTitleSolid and StoreNameSolid both default to "1". They are independent
                // fields, and changing one does not affect the other.
                headTitleSolid = value;
                this.RaisePropertyChanged("HeadTitleSolid");
            }
        } string headTitleSolid = "1";
        /// <summary>
        /// 门店名称后空格
        /// </summary>
        public string StoreNameSolid
        {
            get { return storeNameSolid; }
            set
            {
                storeNameSolid = value;
                this.RaisePropertyChanged("StoreNameSolid");
            }
        } string storeNameSolid = "1";
        /// <summary>
        /// 标题头部前2后2空格
        /// </summary>
        public string HeadLine1Solid
        {
            get { return headLine1Solid; }
            set
            {
                // The three head-line counts default to "6", "11" and "11". The three end-line
                // counts below use the same defaults. Each is its own field with no link between
                // head and end values.
                headLine1Solid = value;
                this.RaisePropertyChanged("HeadLine1Solid");
            }
        } string headLine1Solid = "6";
        /// <summary>
        /// 标题头部前5后5空格
        /// </summary>
        public string HeadLine2Solid
        {
            get { return headLine2Solid; }
            set
            {
                // This value is kept separately from HeadLine3Solid even though the two share a
                // default. Changing it does not change the third line.
                headLine2Solid = value;
                this.RaisePropertyChanged("HeadLine2Solid");
            }
        } string headLine2Solid = "11";
        /// <summary>
        /// 标题头部前5后5空格
        /// </summary>
        public string HeadLine3Solid
        {
            get { return headLine3Solid; }
            set
            {
                headLine3Solid = value;
                this.RaisePropertyChanged("HeadLine3Solid");
            }
        } string headLine3Solid = "11";
        /// <summary>
        /// 标题尾部前5后2空格
        /// </summary>
        public string EndLine1Solid
        {
            get { return endLine1Solid; }
            set
            {
                // The end-line spacing counts mirror the head-line defaults "6", "11" and "11".
                // They are stored as text like every other count here.
                endLine1Solid = value;
                this.RaisePropertyChanged("EndLine1Solid");
            }
        } string endLine1Solid = "6";
        /// <summary>
        /// 标题尾部前5后5空格
        /// </summary>
        public string EndLine2Solid
        {
            get { return endLine2Solid; }
            set
            {
                endLine2Solid = value;
                this.RaisePropertyChanged("EndLine2Solid");
            }
        } string endLine2Solid = "11";
        /// <summary>
        /// 标题尾部前5后5空格
        /// </summary>
        public string EndLine3Solid
        {
            get { return endLine3Solid; }
            set
            {
                endLine3Solid = value;
                this.RaisePropertyChanged("EndLine3Solid");
            }
        } string endLine3Solid = "11";
        /// <summary>
        /// 标题头部Logo图片地址
        /// </summary>
        public string HeadLogoUrl
        {
            get { return headLogoUrl; }
            set
            {
                // The default is empty. The setter stores the given text without checking that it
                // points to an image. Both this and EndLogoUrl accept any string, including null.
                headLogoUrl = value;
                this.RaisePropertyChanged("HeadLogoUrl");
            }
        } string headLogoUrl = "";
        /// <summary>
        /// 标题尾部Logo图片地址
        /// </summary>
        public string EndLogoUrl
        {
            get { return endLogoUrl; }
            set
            {
                // This is kept independently of HeadLogoUrl. Both logo settings may be set, one,
                // or neither.
                endLogoUrl = value;
                this.RaisePropertyChanged("EndLogoUrl");
            }
        } string endLogoUrl = "";
        /// <summary>
        /// 80MM纸最大打印的汉字数
        /// </summary>
        public string PrnPage80
        {
            get { return prnPage80; }
            set
            {
                // Only this setter stores the value. Like PrnPage58, it is not read by the
                // PrnPageType setter, which writes its own literal "35" for the 80 branch.
                prnPage80 = value;
                this.RaisePropertyChanged("PrnPage80");
            }
        } string prnPage80 = "35";
        /// <summary>
        /// 打印纸大小
        /// </summary>
        public string PrnPageWidthType
        {
            // The PrnPageType setter writes one of ProtocolKeys.Page80, ProtocolKeys.Page58 or
            // ProtocolKeys.Page76 here. Until that setter has run, the value is the field default
            // "".
            get { return prnPageWidthType; }
            set
            {
                // Assigning this directly is one-way. It does not update PrnPageType or
                // PrnWordWidth, so after a direct assignment the three may describe different
                // paper widths.
                prnPageWidthType = value;
                this.RaisePropertyChanged("PrnPageWidthType");
            }
        } string prnPageWidthType = "";
        /// <summary>
        /// 标签纸类型 
        /// </summary>
        public string PrnPortType
        {
            get { return prnPortType; }
            set
            {
                // Default "1". It is kept as text, so readers compare or parse it themselves.
                prnPortType = value;
                this.RaisePropertyChanged("PrnPortType");
            }
        } string prnPortType = "1";
        /// <summary>
        /// 打印机驱动走usb
        /// </summary>
        public string PrnDrvByUSB
        {
            get { return prnDrvByUSB; }
            set
            {
                // Default "0". This is a flag held as a string, like the other on/off settings in
                // this class.
                prnDrvByUSB = value;
                this.RaisePropertyChanged("PrnDrvByUSB");
            }
        } string prnDrvByUSB = "0";
        /// <summary>
        /// 打印端口
        /// </summary>
        public string PrnPort
        {
            get { return prnPort; }
            set
            {
                // The port name is stored as given. Nothing here opens the port or checks that it
                // exists.
                prnPort = value;
                this.RaisePropertyChanged("PrnPort");
            }
        } string prnPort = "COM2";
        /// <summary>
        /// 打印机IP地址
        /// </summary>
        public string PrnIPAddress
        {
            get { return prnIPAddress; }
            set
            {
                // The address is stored as plain text with no parsing. A reader must be ready for
                // a value that is not a valid address.
                prnIPAddress = value;
                this.RaisePropertyChanged("PrnIPAddress");
            }
        } string prnIPAddress = "IP地址";
        /// <summary>
        /// 波特率
        /// </summary>
        public string PrnBaud
        {
            get { return prnBaud; }
            set
            {
                // The value is stored as text. A reader that needs a number has to parse it and
                // handle text that does not parse.
                prnBaud = value;
                this.RaisePropertyChanged("PrnBaud");
            }
        } string prnBaud = "COM2";
        /// <summary>
        /// 打印机进纸半切指令
        /// </summary>
        public string CutPageCmd
        {
            get { return cutPageCmd; }
            set
            {
                cutPageCmd = value;
                this.RaisePropertyChanged("CutPageCmd");
            }
        } string cutPageCmd = "COM2";
        /// <summary>
        /// 判断半切返回状态
        /// </summary>
        public string JudgeCutPage
        {
            get { return judgeCutPage; }
            set
            {
                // JudgeCutPage, PrnStatusCmd and JudgePrnStatus all default to the same
                // comma-separated text. It is kept as one string, so a reader must split it on the
                // commas and trim the spaces before using the parts.
                judgeCutPage = value;
                this.RaisePropertyChanged("JudgeCutPage");
            }
        } string judgeCutPage = "27, 118";
        /// <summary>
        /// 判断打印机状态指令
        /// </summary>
        public string PrnStatusCmd
        {
            get { return prnStatusCmd; }
            set
            {
                // This field is stored separately from JudgePrnStatus. Giving one a new value
                // leaves the other at its own value.
                prnStatusCmd = value;
                this.RaisePropertyChanged("PrnStatusCmd");
            }
        } string prnStatusCmd = "27, 118";
        /// <summary>
        /// 判断打印机状态指令
        /// </summary>
        public string JudgePrnStatus
        {
            get { return judgePrnStatus; }
            set
            {
                judgePrnStatus = value;
                this.RaisePropertyChanged("JudgePrnStatus");
            }
        } string judgePrnStatus = "27, 118";
        /// <summary>
        /// 标签打数量（零售小票）
        /// </summary>
        public string PrnNums
        {
            get { return prnNums; }
            set
            {
                // Default "1". It is a count kept as text; no range is enforced, so zero, negative
                // or non-numeric text is accepted.
                prnNums = value;
                this.RaisePropertyChanged("PrnNums");
            }
        } string prnNums = "1";
        /// <summary>
        /// 图片前走纸行数
        /// </summary>
        public string FeedingHeadLines
        {
            get { return feedingHeadLines; }
            set
            {
                // FeedingHeadLines and FeedingEndLines both default to "1". They are separate
                // fields, so the feed before and after a picture can differ.
                feedingHeadLines = value;
                this.RaisePropertyChanged("FeedingHeadLines");
            }
        } string feedingHeadLines = "1";
        /// <summary>
        /// 图片后走纸行数
        /// </summary>
        public string FeedingEndLines
        {
            get { return feedingEndLines; }
            set
            {
                feedingEndLines = value;
                this.RaisePropertyChanged("FeedingEndLines");
            }
        } string feedingEndLines = "1";
        /// <summary>
        /// 全局字体
        /// </summary>
        public string AllTicketFontNo
        {
            get { return allTicketFontNo; }
            set
            {
                // Default "0". The section-specific font settings below also default to "0", and
                // each is its own field. This setter does not push its value into them.
                allTicketFontNo = value;
                this.RaisePropertyChanged("AllTicketFontNo");
            }
        } string allTicketFontNo = "0";
        /// <summary>
        /// 报表小票打印机名称
        /// </summary>
        public string PrnRepModelName
        {
            get { return prnRepModelName; }
            set
            {
                // The report printer model name and the label printer model name default to empty.
                // Each is independent of PrnName.
                prnRepModelName = value;
                this.RaisePropertyChanged("PrnRepModelName");
            }
        } string prnRepModelName = "";

        /// <summary>
        /// 标签打印机型号名称
        /// </summary>
        public string PrnTabModelName
        {
            get { return prnTabModelName; }
            set
            {
                prnTabModelName = value;
                this.RaisePropertyChanged("PrnTabModelName");
            }
        } string prnTabModelName = "";
        #endregion

        #region 小票设计
        #region 页眉设计
        #region 小票标题
        /// <summary>
        /// 票头标题
        /// </summary>
        public virtual string PMHTicketTitle
        {
            // From here on, most properties are virtual. The PrnPageType setter assigns
            // PrnWordWidth and PrnPageWidthType, which are not virtual, so a derived class cannot
            // override what that setter writes.
            get { return pmHTicketTitle; }
            set
            {
                pmHTicketTitle = value;
                this.RaisePropertyChanged("PMHTicketTitle");
            }
        } string pmHTicketTitle = "零售单";
        /// <summary>
        /// 小票标题设置字体和是否打印
        /// </summary>
        public virtual string TicketTitleFontNo
        {
            get { return ticketTitleFontNo; }
            set
            {
                // The summary says this one string carries both a font choice and whether to
                // print. How the two are packed into the text is not decided here, and the setter
                // stores it unchanged.
                ticketTitleFontNo = value;
                this.RaisePropertyChanged("TicketTitleFontNo");
            }
        } string ticketTitleFontNo = "0";
        #endregion
        #region 门店名称
        /// <summary>
        /// 门店名称
        /// </summary>
        public virtual string PMHStoreName
        {
            get { return pmHStoreName; }
            set
            {
                // The default is fixed text. Nothing here fills in a real store name, so it stays
                // as set until assigned.
                pmHStoreName = value;
                this.RaisePropertyChanged("PMHStoreName");
            }
        } string pmHStoreName = "门店名称";
        /// <summary>
        /// 门店名称设置字体和是否打印
        /// </summary>
        public virtual string StoreNameFontNo
        {
            get { return storeNameFontNo; }
            set
            {
                storeNameFontNo = value;
                this.RaisePropertyChanged("StoreNameFontNo");
            }
        } string storeNameFontNo = "0";
        #endregion
        #region 头部备注1
        /// <summary>
        /// 头部备注1
        /// </summary>
        public virtual string PMHTicketHeadNote1
        {
            get { return pmHTicketHeadNote1; }
            set
            {
                // The three head notes default to empty. Each has its own font-mode property
                // defaulting to "0", and the note and its font mode are stored independently.
                pmHTicketHeadNote1 = value;
                this.RaisePropertyChanged("PMHTicketHeadNote1");
            }
        } string pmHTicketHeadNote1 = "";
        /// <summary>
        /// 头部备注1字体模式
        /// </summary>
        public virtual string TicketHeadNote1FontNo
        {
            get { return ticketHeadNote1FontNo; }
            set
            {
                ticketHeadNote1FontNo = value;
                this.RaisePropertyChanged("TicketHeadNote1FontNo");
            }
        } string ticketHeadNote1FontNo = "0";
        #endregion
        #region 头部备注2
        /// <summary>
        /// 头部备注2
        /// </summary>
        public virtual string PMHTicketHeadNote2
        {
            get { return pmHTicketHeadNote2; }
            set
            {
                pmHTicketHeadNote2 = value;
                this.RaisePropertyChanged("PMHTicketHeadNote2");
            }
        } string pmHTicketHeadNote2 = "";
        /// <summary>
        /// 头部备注2字体模式
        /// </summary>
        public virtual string TicketHeadNote2FontNo
        {
            get { return ticketHeadNote2FontNo; }
            set
            {
                ticketHeadNote2FontNo = value;
                this.RaisePropertyChanged("TicketHeadNote2FontNo");
            }
        } string ticketHeadNote2FontNo = "0";
        #endregion
        #region 头部备注3
        /// <summary>
        /// 头部备注3
        /// </summary>
        public virtual string PMHTicketHeadNote3
        {
            get { return pmHTicketHeadNote3; }
            set
            {
                pmHTicketHeadNote3 = value;
                this.RaisePropertyChanged("PMHTicketHeadNote3");
            }
        } string pmHTicketHeadNote3 = "";
        /// <summary>
        /// 头部备注3字体模式
        /// </summary>
        public virtual string TicketHeadNote3FontNo
        {
            get { return ticketHeadNote3FontNo; }
            set
            {
                ticketHeadNote3FontNo = value;
                this.RaisePropertyChanged("TicketHeadNote3FontNo");
            }
        } string ticketHeadNote3FontNo = "0";
        #endregion
        #region 单据编号
        /// <summary>
        /// 票头单据编号
        /// </summary>
        public virtual string PMHBillNo
        {
            get { return pmHBillNo; }
            set
            {
                // PMHBillNo, PMHCashierNo and PMHMachineNo default to label text, not to data.
                // Each setter stores whatever text is given.
                pmHBillNo = value;
                this.RaisePropertyChanged("PMHBillNo");
            }
        } string pmHBillNo = "单据编号";
        #endregion
        #region 收银员
        /// <summary>
        /// 票头收银号
        /// </summary>
        public virtual string PMHCashierNo
        {
            get { return pmHCashierNo; }
            set
            {
                pmHCashierNo = value;
                this.RaisePropertyChanged("PMHCashierNo");
            }
        } string pmHCashierNo = "收银员";
        #endregion
        #region 收银机号
        /// <summary>
        /// 票头收银机号
        /// </summary>
        public virtual string PMHMachineNo
        {
            get { return pmHMachineNo; }
            set
            {
                pmHMachineNo = value;
                this.RaisePropertyChanged("PMHMachineNo");
            }
        } string pmHMachineNo = "收银机";
        #endregion
        #region 消费品项头部标题
        /// <summary>
        /// 消费品项头部标题
        /// </summary>
        public virtual string PMHTabHeadTitle
        {
            get { return pmHTabHeadTitle; }
            set
            {
                // The default is the column headings separated by single spaces. It is fixed text
                // and is not built from the SortNo properties, so reordering columns through those
                // numbers does not reorder this title.
                pmHTabHeadTitle = value;
                this.RaisePropertyChanged("PMHTabHeadTitle");
            }
        } string pmHTabHeadTitle = "品项数量 原价 现价 折扣 小计";
        /// <summary>
        /// 消费品项头部标题字体模式
        /// </summary>
        public virtual string TabHeadTitleFontNo
        {
            get { return tabHeadTitleFontNo; }
            set
            {
                tabHeadTitleFontNo = value;
                this.RaisePropertyChanged("TabHeadTitleFontNo");
            }
        } string tabHeadTitleFontNo = "0";
        #endregion
        /// <summary>
        /// 头部横线
        /// </summary>
        public virtual string PMHHeadLine
        {
            get { return pmHHeadLine; }
            set
            {
                // The default is a fixed run of asterisks. Changing paper width through
                // PrnPageType does not resize it.
                pmHHeadLine = value;
                this.RaisePropertyChanged("PMHHeadLine");
            }
        } string pmHHeadLine = "*********************************";
        #endregion
        #region 序号
        /// <summary>
        /// 品项序号
        /// </summary>
        public virtual string PMMXuHao
        {
            get { return pmmXuHao; }
            set
            {
                // The default is empty, while the related XuHaoSortNo defaults to "1".
                pmmXuHao = value;
                this.RaisePropertyChanged("PMMXuHao");
            }
        } string pmmXuHao = "";
        /// <summary>
        /// 序号的顺序号
        /// </summary>
        public virtual string XuHaoSortNo
        {
            get { return xuHaoSortNo; }
            set
            {
                // The column order numbers default to: serial 1, name 2, unit 3, price 4, original
                // price 5, quantity 6, weighing flag 7, amount 8, barcode 8, combined
                // quantity-and-price 9, and align row 0. Nothing here keeps them unique or in
                // range. Whatever orders the columns decides how equal numbers are handled.
                xuHaoSortNo = value;
                this.RaisePropertyChanged("XuHaoSortNo");
            }
        } string xuHaoSortNo = "1";
        #endregion
        #region 品项名称
        /// <summary>
        /// 品项名称
        /// </summary>
        public virtual string PMMProductName
        {
            get { return pmmProductName; }
            set
            {
                pmmProductName = value;
                this.RaisePropertyChanged("PMMProductName");
            }
        } string pmmProductName = "品项名称";
        /// <summary>
        /// 品项名称下的短横线
        /// </summary>
        public virtual string ProductNameLine
        {
            get { return productNameLine; }
            set
            {
                // The default is a single space. ProductNumsLine, ProductUnitLine,
                // ProductPriceLine, ProductOrgPriceLine, ProductAmountLine, ProductBarCodeLine and
                // AddAlignItemLine share the same default.
                productNameLine = value;
                this.RaisePropertyChanged("ProductNameLine");
            }
        } string productNameLine = " ";
        /// <summary>
        /// 品项名称宽度
        /// </summary>
        public virtual string ProductNameWidth
        {
            get { return productNameWidth; }
            set
            {
                // The default packs two widths into one string as key:value pairs joined by a
                // comma, with keys harf and full. Most other width settings use the keys halfWidth
                // and fullWidth. Code reading this value must look up the keys exactly as written.
                productNameWidth = value;
                this.RaisePropertyChanged("ProductNameWidth");
            }
        } string productNameWidth = "harf:15,full:30";
        /// <summary>
        /// 品项名称的顺序号
        /// </summary>
        public virtual string ProductNameSortNo
        {
            get { return productNameSortNo; }
            set
            {
                productNameSortNo = value;
                this.RaisePropertyChanged("ProductNameSortNo");
            }
        } string productNameSortNo = "2";
        #endregion
        #region 品项数量
        /// <summary>
        /// 品项数量
        /// </summary>
        public virtual string PMMProductNums
        {
            get { return pmmProductNums; }
            set
            {
                pmmProductNums = value;
                this.RaisePropertyChanged("PMMProductNums");
            }
        } string pmmProductNums = "";
        /// <summary>
        /// 品项数量宽度
        /// </summary>
        public virtual string ProductNumsWidth
        {
            get { return productNumsWidth; }
            set
            {
                // The format is key:value pairs joined by a comma. For example,
                // "halfWidth:4,fullWidth:6" carries 4 under halfWidth and 6 under fullWidth. The
                // setter does not check the format, so a malformed string is stored as it is.
                productNumsWidth = value;
                this.RaisePropertyChanged("ProductNumsWidth");
            }
        } string productNumsWidth = "halfWidth:4,fullWidth:6";
        /// <summary>
        /// 品项数量的顺序号
        /// </summary>
        public virtual string ProductNumsSortNo
        {
            get { return productNumsSortNo; }
            set
            {
                productNumsSortNo = value;
                this.RaisePropertyChanged("ProductNumsSortNo");
            }
        } string productNumsSortNo = "6";
        /// <summary>
        /// 品项数量下的短横线
        /// </summary>
        public virtual string ProductNumsLine
        {
            get { return productNumsLine; }
            set
            {
                productNumsLine = value;
                this.RaisePropertyChanged("ProductNumsLine");
            }
        } string productNumsLine = " ";
        #endregion
        #region 品项单位
        /// <summary>
        /// 品项单位
        /// </summary>
        public virtual string PMMProductUnit
        {
            get { return pmmProductUnit; }
            set
            {
                pmmProductUnit = value;
                this.RaisePropertyChanged("PMMProductUnit");
            }
        } string pmmProductUnit = "";
        /// <summary>
        /// 品项单位宽度
        /// </summary>
        public virtual string ProductUnitWidth
        {
            get { return productUnitWidth; }
            set
            {
                // The default "halfWidth:4,fullWidth:5" has a smaller full width than the quantity
                // and price defaults, which use 6.
                productUnitWidth = value;
                this.RaisePropertyChanged("ProductUnitWidth");
            }
        } string productUnitWidth = "halfWidth:4,fullWidth:5";
        /// <summary>
        /// 品项单位的顺序号
        /// </summary>
        public virtual string ProductUnitSortNo
        {
            get { return productUnitSortNo; }
            set
            {
                // Default "3", which places the unit column after name 2 and before price 4 when
                // columns are ordered by these numbers.
                productUnitSortNo = value;
                this.RaisePropertyChanged("ProductUnitSortNo");
            }
        } string productUnitSortNo = "3";
        /// <summary>
        /// 品项单位下的短横线
        /// </summary>
        public virtual string ProductUnitLine
        {
            get { return productUnitLine; }
            set
            {
                productUnitLine = value;
                this.RaisePropertyChanged("ProductUnitLine");
            }
        } string productUnitLine = " ";
        #endregion
        #region 品项价格
        /// <summary>
        /// 品项价格
        /// </summary>
        public virtual string PMMProductPrice
        {
            get { return pmmProductPrice; }
            set
            {
                pmmProductPrice = value;
                this.RaisePropertyChanged("PMMProductPrice");
            }
        } string pmmProductPrice = "";
        /// <summary>
        /// 品项价格宽度
        /// </summary>
        public virtual string ProductPriceWidth
        {
            get { return productPriceWidth; }
            set
            {
                // The default uses the same halfWidth/fullWidth format as ProductNumsWidth, with 4
                // and 6.
                productPriceWidth = value;
                this.RaisePropertyChanged("ProductPriceWidth");
            }
        } string productPriceWidth = "halfWidth:4,fullWidth:6";
        /// <summary>
        /// 品项价格的顺序号
        /// </summary>
        public virtual string ProductPriceSortNo
        {
            get { return productPriceSortNo; }
            set
            {
                productPriceSortNo = value;
                this.RaisePropertyChanged("ProductPriceSortNo");
            }
        } string productPriceSortNo = "4";
        /// <summary>
        /// 品项价格下的短横线
        /// </summary>
        public virtual string ProductPriceLine
        {
            get { return productPriceLine; }
            set
            {
                productPriceLine = value;
                this.RaisePropertyChanged("ProductPriceLine");
            }
        } string productPriceLine = " ";
        #endregion
        #region 原价
        /// <summary>
        /// 品项原价
        /// </summary>
        public virtual string PMMProductOrgPrice
        {
            get { return pmmProductOrgPrice; }
            set
            {
                pmmProductOrgPrice = value;
                this.RaisePropertyChanged("PMMProductOrgPrice");
            }
        } string pmmProductOrgPrice = "";
        /// <summary>
        /// 品项原价宽度
        /// </summary>
        public virtual string ProductOrgPriceWidth
        {
            get { return productOrgPriceWidth; }
            set
            {
                // The default "halfWidth:4,fullWidth:5" matches ProductUnitWidth rather than
                // ProductPriceWidth.
                productOrgPriceWidth = value;
                this.RaisePropertyChanged("ProductOrgPriceWidth");
            }
        } string productOrgPriceWidth = "halfWidth:4,fullWidth:5";
        /// <summary>
        /// 品项原价的顺序号
        /// </summary>
        public virtual string ProductOrgPriceSortNo
        {
            get { return productOrgPriceSortNo; }
            set
            {
                productOrgPriceSortNo = value;
                this.RaisePropertyChanged("ProductOrgPriceSortNo");
            }
        } string productOrgPriceSortNo = "5";
        /// <summary>
        /// 品项原价下的短横线
        /// </summary>
        public virtual string ProductOrgPriceLine
        {
            get { return productOrgPriceLine; }
            set
            {
                productOrgPriceLine = value;
                this.RaisePropertyChanged("ProductOrgPriceLine");
            }
        } string productOrgPriceLine = " ";
        #endregion
        #region 是否称重
        /// <summary>
        /// 是否称重
        /// </summary>
        public virtual string PMMProductSpecFlag
        {
            get { return pmmProductSpecFlag; }
            set
            {
                // Although named as a flag, the default holds a width-style pair, "fullWidth:10",
                // in the same key:value form as the width settings.
                pmmProductSpecFlag = value;
                this.RaisePropertyChanged("PMMProductSpecFlag");
            }
        } string pmmProductSpecFlag = "fullWidth:10";
        /// <summary>
        /// 是否称重的顺序号
        /// </summary>
        public virtual string ProductSpecFlagSortNo
        {
            get { return productSpecFlagSortNo; }
            set
            {
                // Default "7", between quantity 6 and amount 8.
                productSpecFlagSortNo = value;
                this.RaisePropertyChanged("ProductSpecFlagSortNo");
            }
        } string productSpecFlagSortNo = "7";
        #endregion
        #region 数量价格组合行
        /// <summary>
        /// 数量价格组合行
        /// </summary>
        public virtual string PMMProductNumsAndPrice
        {
            get { return pmmProductNumsAndPrice; }
            set
            {
                pmmProductNumsAndPrice = value;
                this.RaisePropertyChanged("PMMProductNumsAndPrice");
            }
        } string pmmProductNumsAndPrice = "";
        /// <summary>
        /// 数量价格组合行顺序号
        /// </summary>
        public virtual string ProductNumsAndPriceSortNo
        {
            get { return productNumsAndPriceSortNo; }
            set
            {
                // Default "9", the highest of the default order numbers.
                productNumsAndPriceSortNo = value;
                this.RaisePropertyChanged("ProductNumsAndPriceSortNo");
            }
        } string productNumsAndPriceSortNo = "9";
        #endregion
        #region 条形码
        /// <summary>
        /// 票头条形码
        /// </summary>
        public virtual string PrnBillNoBarCode
        {
            get { return prnBillNoBarCode; }
            set
            {
                // Default "1". Like the other flags, it is text and is not limited to particular
                // values here.
                prnBillNoBarCode = value;
                this.RaisePropertyChanged("PrnBillNoBarCode");
            }
        } string prnBillNoBarCode = "1";

        #endregion
        #region 打印文字换行方式
        /// <summary>
        /// 打印文字换行方式
        /// </summary>
        public virtual string PrnWordWrap
        {
            get { return prnWordWrap; }
            set
            {
                // Default "0". The choice of wrapping mode is encoded in this text, and the setter
                // accepts any string.
                prnWordWrap = value;
                this.RaisePropertyChanged("PrnWordWrap");
            }
        } string prnWordWrap = "0";
        #endregion
        #region 打印头部结尾分割线
        /// <summary>
        /// 打印头部结尾分割线
        /// </summary>
        public virtual string PrnHeadEndSolid
        {
            get { return prnHeadEndSolid; }
            set
            {
                // Default "3". It is held as text with no range check.
                prnHeadEndSolid = value;
                this.RaisePropertyChanged("PrnHeadEndSolid");
            }
        } string prnHeadEndSolid = "3";
        #endregion
        #endregion
        #region 消费品项设计
        #region 品项金额
        /// <summary>
        /// 品项金额
        /// </summary>
        public virtual string PMMProductAmount
        {
            get { return pmmProductAmount; }
            set
            {
                pmmProductAmount = value;
                this.RaisePropertyChanged("PMMProductAmount");
            }
        } string pmmProductAmount = "";
        /// <summary>
        /// 品项金额宽度
        /// </summary>
        public virtual string ProductAmountWidth
        {
            get { return productAmountWidth; }
            set
            {
                // The default "halfWidth:4,fullWidth:6" is the same as the quantity and price
                // widths.
                productAmountWidth = value;
                this.RaisePropertyChanged("ProductAmountWidth");
            }
        } string productAmountWidth = "halfWidth:4,fullWidth:6";
        /// <summary>
        /// 品项金额的顺序号
        /// </summary>
        public virtual string ProductAmountSortNo
        {
            get { return productAmountSortNo; }
            set
            {
                // Default "8". ProductBarCodeSortNo also defaults to "8", so by default the two
                // columns share one order number.
                productAmountSortNo = value;
                this.RaisePropertyChanged("ProductAmountSortNo");
            }
        } string productAmountSortNo = "8";
        /// <summary>
        /// 品项金额下的短横线
        /// </summary>
        public virtual string ProductAmountLine
        {
            get { return productAmountLine; }
            set
            {
                productAmountLine = value;
                this.RaisePropertyChanged("ProductAmountLine");
            }
        } string productAmountLine = " ";
        #endregion
        #region  商品条码
        /// <summary>
        /// 品项条码
        /// </summary>
        public virtual string PMMProductBarCode
        {
            get { return pmmProductBarCode; }
            set
            {
                pmmProductBarCode = value;
                this.RaisePropertyChanged("PMMProductBarCode");
            }
        } string pmmProductBarCode = "";
        #endregion
        #region 商品折扣
        /// <summary>
        /// 小票品项显示折扣
        /// </summary>
        public virtual string PrnProductDisCount
        {
            get { return prnProductDisCount; }
            set
            {
                // Default "0". This is a flag stored as text.
                prnProductDisCount = value;
                this.RaisePropertyChanged("PrnProductDisCount");
            }
        } string prnProductDisCount = "0";
        #endregion
        #region 不打印导购
        /// <summary>
        /// 不打印导购的员工编号集
        /// </summary>
        public virtual string NoPrnTradeAssistant
        {
            get { return noPrnTradeAssistant; }
            set
            {
                // The summary describes a set of employee numbers held in one string. The
                // separator between them is not fixed here, and the default is empty.
                noPrnTradeAssistant = value;
                this.RaisePropertyChanged("NoPrnTradeAssistant");
            }
        } string noPrnTradeAssistant = "";
        #endregion
        #region 不打印数量和价格
        /// <summary>
        /// 不打印数量和价格
        /// </summary>
        public virtual string NoPrnNumPrice
        {
            get { return noPrnNumPrice; }
            set
            {
                // Default "0". It is stored as text and read elsewhere.
                noPrnNumPrice = value;
                this.RaisePropertyChanged("NoPrnNumPrice");
            }
        } string noPrnNumPrice = "0";
        #endregion
        #region 实际销售价
        /// <summary>
        /// 电子小票是否打印商品实际销售价
        /// </summary>
        public virtual string ElecPrnActSalePrice
        {
            get { return elecPrnActSalePrice; }
            set
            {
                // ElecPrnActSalePrice and ElecPrnMemo both default to "0". Each is a separate
                // flag.
                elecPrnActSalePrice = value;
                this.RaisePropertyChanged("ElecPrnActSalePrice");
            }
        } string elecPrnActSalePrice = "0";
        #endregion
        #region 电子小票是否打印备注
        /// <summary>
        /// 电子小票是否打印备注
        /// </summary>
        public virtual string ElecPrnMemo
        {
            get { return elecPrnMemo; }
            set
            {
                elecPrnMemo = value;
                this.RaisePropertyChanged("ElecPrnMemo");
            }
        } string elecPrnMemo = "0";
        #endregion
        #region 电子小票获取大板备注
        /// <summary>
        /// 电子小票获取大板备注（默认不取）
        /// </summary>
        public virtual string ElecPrnMemoBigFont
        {
            get { return elecPrnMemoBigFont; }
            set
            {
                // The default is empty, in contrast with the "0" used by most other flags here. A
                // reader comparing against "0" will not see the empty default as equal to it.
                elecPrnMemoBigFont = value;
                this.RaisePropertyChanged("ElecPrnMemoBigFont");
            }
        } string elecPrnMemoBigFont = "";
        #endregion
        #region 品项规格属性
        /// <summary>
        /// 品项规格属性
        /// </summary>
        public virtual string ElecPrnSpec
        {
            get { return elecPrnSpec; }
            set
            {
                // ElecPrnSpec and ElecPrnColorSize both default to empty and store any text
                // unchanged.
                elecPrnSpec = value;
                this.RaisePropertyChanged("ElecPrnSpec");
            }
        } string elecPrnSpec = "";
        #endregion

        #region 品项颜色尺码
        /// <summary>
        /// 品项颜色尺码
        /// </summary>
        public virtual string ElecPrnColorSize
        {
            get { return elecPrnColorSize; }
            set
            {
                elecPrnColorSize = value;
                this.RaisePropertyChanged("ElecPrnColorSize");
            }
        } string elecPrnColorSize = "";
        #endregion

        #region 票据二维码
        /// <summary>
        /// 电子小票是否打印二维码
        /// </summary>
        public virtual string PrnTicketQrCode
        {
            get { return prnTicketQrCode; }
            set
            {
                // Default "0". This is a flag held as text.
                prnTicketQrCode = value;
                this.RaisePropertyChanged("PrnTicketQrCode");
            }
        } string prnTicketQrCode = "0";
        #endregion
        #region 品项条码
        /// <summary>
        /// 品项条码宽度
        /// </summary>
        public virtual string ProductBarCodeWidth
        {
            get { return productBarCodeWidth; }
            set
            {
                // The default uses the halfWidth/fullWidth format with 4 and 6.
                productBarCodeWidth = value;
                this.RaisePropertyChanged("ProductBarCodeWidth");
            }
        } string productBarCodeWidth = "halfWidth:4,fullWidth:6";
        /// <summary>
        /// 品项条码的顺序号
        /// </summary>
        public virtual string ProductBarCodeSortNo
        {
            get { return productBarCodeSortNo; }
            set
            {
                // Default "8", the same as ProductAmountSortNo.
                productBarCodeSortNo = value;
                this.RaisePropertyChanged("ProductBarCodeSortNo");
            }
        } string productBarCodeSortNo = "8";
        /// <summary>
        /// 品项条码下的短横线
        /// </summary>
        public virtual string ProductBarCodeLine
        {
            get { return productBarCodeLine; }
            set
            {
                productBarCodeLine = value;
                this.RaisePropertyChanged("ProductBarCodeLine");
            }
        } string productBarCodeLine = " ";
        #endregion
        /// <summary>
        /// 对齐行品项
        /// </summary>
        public virtual string PMMAddAlignItem
        {
            get { return pmmAddAlignItem; }
            set
            {
                pmmAddAlignItem = value;
                this.RaisePropertyChanged("PMMAddAlignItem");
            }
        } string pmmAddAlignItem = "";
        /// <summary>
        /// 对齐行品项宽度
        /// </summary>
        public virtual string AddAlignItemWidth
        {
            get { return addAlignItemWidth; }
            set
            {
                // This default has two groups separated by a semicolon, each group holding
                // comma-separated key:value pairs. The first group is halfWidth 19 and halfLeft
                // 19. The second is fullWidth 29 and left 19. A reader must split on the semicolon
                // before the commas.
                addAlignItemWidth = value;
                this.RaisePropertyChanged("AddAlignItemWidth");
            }
        } string addAlignItemWidth = "halfWidth:19,halfLeft:19;fullWidth:29,left:19";
        /// <summary>
        /// 对齐行品项的顺序号
        /// </summary>
        public virtual string AddAlignItemSortNo
        {
            get { return addAlignItemSortNo; }
            set
            {
                // Default "0", lower than every other default order number.
                addAlignItemSortNo = value;
                this.RaisePropertyChanged("AddAlignItemSortNo");
            }
        } string addAlignItemSortNo = "0";
        /// <summary>
        /// 对齐行品项下的短横线
        /// </summary>
        public virtual string AddAlignItemLine
        {
            get { return addAlignItemLine; }
            set
            {
                addAlignItemLine = value;
                this.RaisePropertyChanged("AddAlignItemLine");
            }
        } string addAlignItemLine = " ";
        #endregion
        #region 页脚设计
        /// <summary>
        /// 票尾的单行文字
        /// </summary>
        public virtual string PMEEndLine
        {
            get { return pmeEndLine; }
            set
            {
                // The default is the same run of asterisks as PMHHeadLine. The two are separate
                // fields, so changing one leaves the other as it was.
                pmeEndLine = value;
                this.RaisePropertyChanged("PMEEndLine");
            }
        } string pmeEndLine = "*********************************";
        /// <summary>
        /// 导购员
        /// </summary>
        public virtual string PMETradeAssistant
        {
            get { return pmeTradeAssistant; }
            set
            {
                // Most footer settings from here down default to label text ending in a colon. The
                // setter stores the full text given, so the colon is part of the value and not
                // added anywhere here.
                pmeTradeAssistant = value;
                this.RaisePropertyChanged("PMETradeAssistant");
            }
        } string pmeTradeAssistant = "导购员:";
        #region 会员卡号
        /// <summary>
        /// 会员卡号
        /// </summary>
        public virtual string PMEVipCardNo
        {
            get { return pmeVipCardNo; }
            set
            {
                // Unlike the neighbouring member labels, this one defaults to empty.
                pmeVipCardNo = value;
                this.RaisePropertyChanged("PMEVipCardNo");
            }
        } string pmeVipCardNo = "";
        #endregion
        #region 会员姓名
        /// <summary>
        /// 会员姓名
        /// </summary>
        public virtual string PMEVipName
        {
            get { return pmeVipName; }
            set
            {
                pmeVipName = value;
                this.RaisePropertyChanged("PMEVipName");
            }
        } string pmeVipName = "会员:";
        #endregion
        /// <summary>
        /// 票尾会员手机号
        /// </summary>
        public virtual string PMEVipTel
        {
            get { return pmeVipTel; }
            set
            {
                pmeVipTel = value;
                this.RaisePropertyChanged("PMEVipTel");
            }
        } string pmeVipTel = "手机号:";
        /// <summary>
        /// 票尾证件号
        /// </summary>
        public virtual string PMEIdentityNo
        {
            get { return pmeIdentityNo; }
            set
            {
                pmeIdentityNo = value;
                this.RaisePropertyChanged("PMEIdentityNo");
            }
        } string pmeIdentityNo = "证件号:";
        /// <summary>
        /// 票尾会员卡余额
        /// </summary>
        public virtual string PMEVipCardYe
        {
            get { return pmeVipCardYe; }
            set
            {
                pmeVipCardYe = value;
                this.RaisePropertyChanged("PMEVipCardYe");
            }
        } string pmeVipCardYe = "卡余额:";
        /// <summary>
        /// 票尾会员本次积分
        /// </summary>
        public virtual string PMEVipBCJiFen
        {
            get { return pmeVipBCJiFen; }
            set
            {
                pmeVipBCJiFen = value;
                this.RaisePropertyChanged("PMEVipBCJiFen");
            }
        } string pmeVipBCJiFen = "本次获得积分:";
        /// <summary>
        /// 票尾会员累计积分
        /// </summary>
        public virtual string PMEVipLJJiFen
        {
            get { return pmeVipLJJiFen; }
            set
            {
                pmeVipLJJiFen = value;
                this.RaisePropertyChanged("PMEVipLJJiFen");
            }
        } string pmeVipLJJiFen = "累计消费积分:";
        #region 负数小票不打印
        /// <summary>
        /// 负数小票不打印
        /// </summary>
        public virtual string RemoveNegNumNoPrn
        {
            get { return removeNegNumNoPrn; }
            set
            {
                // Default "0". This is a flag stored as text.
                removeNegNumNoPrn = value;
                this.RaisePropertyChanged("RemoveNegNumNoPrn");
            }
        } string removeNegNumNoPrn = "0";
        #endregion

        /// <summary>
        /// 票尾会员合计消费
        /// </summary>
        public virtual string PMEVipSaleTotal
        {
            get { return pmeVipSaleTotal; }
            set
            {
                pmeVipSaleTotal = value;
                this.RaisePropertyChanged("PMEVipSaleTotal");
            }
        } string pmeVipSaleTotal = "合计消费:";
        /// <summary>
        /// 票尾积分变动
        /// </summary>
        public virtual string PMEVipChange
        {
            get { return pmeVipChange; }
            set
            {
                pmeVipChange = value;
                this.RaisePropertyChanged("PMEVipChange");
            }
        } string pmeVipChange = "积分变动:";
        /// <summary>
        /// 联系会员地址
        /// </summary>
        public virtual string PMEVipAddress
        {
            get { return pmeVipAddress; }
            set
            {
                pmeVipAddress = value;
                this.RaisePropertyChanged("PMEVipAddress");
            }
        } string pmeVipAddress = "地址:";

        /// <summary>
        /// 联系会员消费次数
        /// </summary>
        public virtual string PMEVipItemTimes
        {
            get { return pmeVipItemTimes; }
            set
            {
                pmeVipItemTimes = value;
                this.RaisePropertyChanged("PMEVipItemTimes");
            }
        } string pmeVipItemTimes = "会员消费次数:";


        /// <summary>
        /// 联系会员类型
        /// </summary>
        public virtual string PMEVipType
        {
            get { return pmeVipType; }
            set
            {
                pmeVipType = value;
                this.RaisePropertyChanged("PMEVipType");
            }
        } string pmeVipType = "会员类型:";

        /// <summary>
        /// 票尾商品合计数量
        /// </summary>
        public virtual string PMETotalNums
        {
            get { return pmeTotalNums; }
            set
            {
                // The default holds two label lines in one value, joined by a newline character. A
                // reader that handles it line by line sees two parts.
                pmeTotalNums = value;
                this.RaisePropertyChanged("PMETotalNums");
            }
        } string pmeTotalNums = "总数量:*\n" + "合计:¥";
        /// <summary>
        /// 票尾结算品项条数合计
        /// </summary>
        public virtual string PMETotalPackageNums
        {
            get { return pmeTotalPackageNums; }
            set
            {
                // The default is a single label line ending in a colon.
                pmeTotalPackageNums = value;
                this.RaisePropertyChanged("PMETotalPackageNums");
            }
        } string pmeTotalPackageNums = "总品种数:";
        /// <summary>
        /// 票尾商品合计金额
        /// </summary>
        public virtual string PMETotalAmount
        {
            get { return pmeTotalAmount; }
            set
            {
                // As with PMETotalNums, the default packs two label lines separated by a newline
                // character into one string.
                pmeTotalAmount = value;
                this.RaisePropertyChanged("PMETotalAmount");
            }
        } string pmeTotalAmount = "总金额¥:+\n" + "活动优惠¥:";
        /// <summary>
        /// 联系合计金额
        /// </summary>
        public virtual string PMEProductOrgAmount
        {
            get { return pmeProductOrgAmount; }
            set
            {
                // This is stored separately from PMETotalAmount. Its default is a single line.
                pmeProductOrgAmount = value;
                this.RaisePropertyChanged("PMEProductOrgAmount");
            }
        } string pmeProductOrgAmount = "合计金额¥:";
        /// <summary>
        /// 票尾优惠合计
        /// </summary>
        public virtual string PMETotalYh
        {
            get { return pmeTotalYh; }
            set
            {
                // The default is a single label line, stored and returned unchanged.
                pmeTotalYh = value;
                this.RaisePropertyChanged("PMETotalYh");
            }
        } string pmeTotalYh = "你共节约了¥:";
        #region 支付方式
        /// <summary>
        /// 票尾支付方式信息
        /// </summary>
        public virtual string PMEPayTypeInfo
        {
            get { return pmePayTypeInfo; }
            set
            {
                // PMEPayTypeInfo and PMEVipPayInfo are independent labels, each with a single-line
                // default.
                pmePayTypeInfo = value;
                this.RaisePropertyChanged("PMEPayTypeInfo");
            }
        } string pmePayTypeInfo = "支付方式:";
        #endregion
        #region 会员卡支付方式信息
        /// <summary>
        /// 票尾会员卡支付方式信息
        /// </summary>
        public virtual string PMEVipPayInfo
        {
            get { return pmeVipPayInfo; }
            set
            {
                pmeVipPayInfo = value;
                this.RaisePropertyChanged("PMEVipPayInfo");
            }
        } string pmeVipPayInfo = "会员卡支付:";
        #endregion
        /// <summary>
        /// 票尾应付金额
        /// </summary>
        public virtual string PMEMustPay
        {
            get { return pmeMustPay; }
            set
            {
                // PMEMustPay, PMERealPay and PMERetPay each hold their own label text. No relation
                // between them is kept here.
                pmeMustPay = value;
                this.RaisePropertyChanged("PMEMustPay");
            }
        } string pmeMustPay = "应付金额:";
        /// <summary>
        /// 票尾实付金额
        /// </summary>
        public virtual string PMERealPay
        {
            get { return pmeRealPay; }
            set
            {
                pmeRealPay = value;
                this.RaisePropertyChanged("PMERealPay");
            }
        } string pmeRealPay = "实付金额:";
        /// <summary>
        /// 票尾找零金额
        /// </summary>
        public virtual string PMERetPay
        {
            get { return pmeRetPay; }
            set
            {
                pmeRetPay = value;
                this.RaisePropertyChanged("PMERetPay");
            }
        } string pmeRetPay = "找零金额:";
        /// <summary>
        /// 票尾微信交易单号
        /// </summary>
        public virtual string PMEWxTrade
        {
            get { return pmeWxTrade; }
            set
            {
                // The default is label text only. The trade number itself is not stored in this
                // class.
                pmeWxTrade = value;
                this.RaisePropertyChanged("PMEWxTrade");
            }
        } string pmeWxTrade = "微信交易单号:";
        /// <summary>
        /// 票尾单据备注
        /// </summary>
        public virtual string PMEBillMemo
        {
            get { return pmeBillMemo; }
            set
            {
                pmeBillMemo = value;
                this.RaisePropertyChanged("PMEBillMemo");
            }
        } string pmeBillMemo = "订单备注:";
        /// <summary>
        /// 票尾结算时间
        /// </summary>
        public virtual string PMESettleTime
        {
            get { return pmeSettleTime; }
            set
            {
                // The default is label text. Nothing here formats or stores an actual time.
                pmeSettleTime = value;
                this.RaisePropertyChanged("PMESettleTime");
            }
        } string pmeSettleTime = "结算时间:";

        #region 结尾备注1
        /// <summary>
        /// 票尾结尾备注1
        /// </summary>
        public virtual string PMETicketEndNote1
        {
            get { return pmeTicketEndNote1; }
            set
            {
                // The default joins four lines with newline characters into one string. The setter
                // stores multi-line text unchanged.
                pmeTicketEndNote1 = value;
                this.RaisePropertyChanged("PMETicketEndNote1");
            }
        } string pmeTicketEndNote1 = "1小时内未换货无法办理\n" + "退货须将商品连带原包装\n" + "提供交易发票及有效证件\n" + "谢谢惠顾，欢迎再次光临";
        /// <summary>
        /// 结尾备注1字体模式
        /// </summary>
        public virtual string TicketEndNote1FontNo
        {
            get { return ticketEndNote1FontNo; }
            set
            {
                // TicketEndNote1FontNo, TicketEndNote2FontNo and TicketEndNote3FontNo each default
                // to "0". They are stored apart from their note text.
                ticketEndNote1FontNo = value;
                this.RaisePropertyChanged("TicketEndNote1FontNo");
            }
        } string ticketEndNote1FontNo = "0";
        #endregion

        #region 结尾备注2
        /// <summary>
        /// 票尾结尾备注2
        /// </summary>
        public virtual string PMETicketEndNote2
        {
            get { return pmeTicketEndNote2; }
            set
            {
                // End notes 2 and 3 default to empty, while end note 1 has a four-line default.
                pmeTicketEndNote2 = value;
                this.RaisePropertyChanged("PMETicketEndNote2");
            }
        } string pmeTicketEndNote2 = "";
        /// <summary>
        /// 结尾备注2字体模式
        /// </summary>
        public virtual string TicketEndNote2FontNo
        {
            get { return ticketEndNote2FontNo; }
            set
            {
                ticketEndNote2FontNo = value;
                this.RaisePropertyChanged("TicketEndNote2FontNo");
            }
        } string ticketEndNote2FontNo = "0";
        #endregion
        #region 结尾备注3
        /// <summary>
        /// 票尾结尾备注3
        /// </summary>
        public virtual string PMETicketEndNote3
        {
            get { return pmeTicketEndNote3; }
            set
            {
                pmeTicketEndNote3 = value;
                this.RaisePropertyChanged("PMETicketEndNote3");
            }
        } string pmeTicketEndNote3 = "";
        /// <summary>
        /// 结尾备注3字体模式
        /// </summary>
        public virtual string TicketEndNote3FontNo
        {
            get { return ticketEndNote3FontNo; }
            set
            {
                ticketEndNote3FontNo = value;
                this.RaisePropertyChanged("TicketEndNote3FontNo");
            }
        } string ticketEndNote3FontNo = "0";
        #endregion

        /// <summary>
        /// 支付凭条信息
        /// </summary>
        public virtual string PMEPayVoucher
        {
            get { return pmePayVoucher; }
            set
            {
                // The default joins four lines with newline characters. One of those lines is a
                // row of underscores.
                pmePayVoucher = value;
                this.RaisePropertyChanged("PMEPayVoucher");
            }
        } string pmePayVoucher = "会员卡支付凭条\n请妥善保存，谨防遗失\n_________________________________\n持卡人(签名):";

        #endregion
        #region 其它设计

        #region 登记簿和消费的备注
        /// <summary>
        /// 打印登记簿和消费的备注
        /// </summary>
        public virtual string PrnRegisterBillRemark
        {
            get { return prnRegisterBillRemark; }
            set
            {
                // Default "2", like JustPrintSaleReport. It is text, so "2" is compared or parsed
                // by whatever reads it.
                prnRegisterBillRemark = value;
                this.RaisePropertyChanged("PrnRegisterBillRemark");
            }
        } string prnRegisterBillRemark = "2";
        #endregion

        #region 小票语种
        /// <summary>
        /// 小票语种
        /// </summary>
        public virtual string TicketLanguage
        {
            get { return ticketLanguage; }
            set
            {
                // The default is empty. The setter accepts any text, so the set of language codes
                // is decided outside this class.
                ticketLanguage = value;
                this.RaisePropertyChanged("TicketLanguage");
            }
        } string ticketLanguage = "";
        #endregion
        #region 收款指令
        /// <summary>
        /// 指令回单号
        /// </summary>
        public virtual string PrnPayBillNo
        {
            get { return prnPayBillNo; }
            set
            {
                // Default "0". The command-related flags below default to "1", "1", "1" and "0".
                prnPayBillNo = value;
                this.RaisePropertyChanged("PrnPayBillNo");
            }
        } string prnPayBillNo = "0";
        /// <summary>
        /// 指令是否隔行打印
        /// </summary>
        public virtual string PrnRowHeightMore
        {
            get { return prnRowHeightMore; }
            set
            {
                // PrnRowHeightMore, PrnBlodFont and PrnTotalAmt default to "1". Each is a separate
                // text flag.
                prnRowHeightMore = value;
                this.RaisePropertyChanged("PrnRowHeightMore");
            }
        } string prnRowHeightMore = "1";
        /// <summary>
        /// 指令是否加粗字体
        /// </summary>
        public virtual string PrnBlodFont
        {
            get { return prnBlodFont; }
            set
            {
                prnBlodFont = value;
                this.RaisePropertyChanged("PrnBlodFont");
            }
        } string prnBlodFont = "1";
        /// <summary>
        ///指令是否打印小计
        /// </summary>
        public virtual string PrnTotalAmt
        {
            get { return prnTotalAmt; }
            set
            {
                prnTotalAmt = value;
                this.RaisePropertyChanged("PrnTotalAmt");
            }
        } string prnTotalAmt = "1";
        /// <summary>
        ///指令是否打印标签价
        /// </summary>
        public virtual string PrnProductSellPrice
        {
            get { return prnProductSellPrice; }
            set
            {
                // Default "0", unlike the three flags just above.
                prnProductSellPrice = value;
                this.RaisePropertyChanged("PrnProductSellPrice");
            }
        } string prnProductSellPrice = "0";
        /// <summary>
        ///不打印礼品明细清单
        /// </summary>
        public virtual string PrnProductOrgDetailTotal
        {
            get { return prnProductOrgDetailTotal; }
            set
            {
                // The default is empty, not "0", so a reader testing for "0" does not match the
                // default.
                prnProductOrgDetailTotal = value;
                this.RaisePropertyChanged("PrnProductOrgDetailTotal");
            }
        } string prnProductOrgDetailTotal = "";
        /// <summary>
        /// 排序规则
        /// </summary>
        public string PrnSortLabelModeID
        {
            get { return prnSortLabelModeID; }
            set
            {
                // Default "0". This property is not virtual, unlike the ones around it, so a
                // derived class cannot override it.
                prnSortLabelModeID = value;
                this.RaisePropertyChanged("PrnSortLabelModeID");
            }
        } string prnSortLabelModeID = "0";
        #endregion
        #endregion
        #endregion
    }
}
