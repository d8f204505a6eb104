/*
 * Holds the cash drawer, customer display and card reader settings for one sid/spid pair, all kept
 * as strings. Each setter stores the value and then raises a property change through the inherited
 * RaisePropertyChanged, so bound settings screens refresh. Every backing field starts from a
 * non-null default, so a fresh instance reads empty strings or the display defaults rather than
 * null. Most properties are virtual and can be overridden by a subclass.
 */
namespace Models.DtoModels
{
    public class t_bi_displaycashboxDto : BaseModel
    {
        /// <summary>
        /// 机构ID
        /// </summary>
        public int sid { get; set; }
        /// <summary>
        /// 组织ID
        /// </summary>
        public int spid { get; set; }
        /// <summary>
        /// 钱箱端口号
        /// </summary>
        public virtual string DrawerPort
        {
            get { return _DrawerPort; }
            set { _DrawerPort = value;RaisePropertyChanged(nameof(DrawerPort)); }
        }
        /// <summary>
        /// 钱箱开启命令(输入：16进制字符串)
        /// </summary>
        public virtual string DrawerCommand
        {
            get { return _DrawerCommand; }
            // The hex command is stored exactly as typed; nothing in this class parses or
            // validates it.
            set { _DrawerCommand = value;RaisePropertyChanged(nameof(DrawerCommand)); }
        }
        /// <summary>
        /// 显示器类型
        /// </summary>
        public virtual string DisplayType
        {
            get { return _DisplayType; }
            set { _DisplayType = value;RaisePropertyChanged(nameof(DisplayType)); }
        }
        /// <summary>
        /// 金额显示框内的货币符号
        /// </summary>
        public virtual string DisplayShowAmtType
        {
            get { return _DisplayShowAmtType; }
            set { _DisplayShowAmtType = value; RaisePropertyChanged(nameof(DisplayShowAmtType)); }
        }
        /// <summary>
        /// 显示器端口号
        /// </summary>
        public virtual string DisplayPort
        {
            get { return _DisplayPort; }
            set { _DisplayPort = value; RaisePropertyChanged(nameof(DisplayPort)); }
        }
        /// <summary>
        /// 显示器语音模式
        /// </summary>
        public string DisplayVoice
        {
            // This is the only property here that is not virtual, so a subclass cannot override it
            // the way it can the others.
            get { return _DisplayVoice; }
            set { _DisplayVoice = value; RaisePropertyChanged(nameof(DisplayVoice)); }
        }
        /// <summary>
        /// 显示器端口波特率
        /// </summary>
        public virtual string DisplayBaudRate
        {
            get { return _DisplayBaudRate; }
            set { _DisplayBaudRate = value; RaisePropertyChanged(nameof(DisplayBaudRate)); }
        }
        #region 读卡设备的串口设置
        /// <summary>
        /// 端口号
        /// </summary>
        public virtual string CardReaderPort
        {
            get { return _CardReaderPort; }

            // The card reader's port and baud rate are kept apart from the display's own port and
            // baud rate, so each serial device is set independently.
            set { _CardReaderPort = value; RaisePropertyChanged(nameof(CardReaderPort)); }
        }
        /// <summary>
        /// 波特率
        /// </summary>
        public virtual string CardReaderBaudRate
        {
            get { return _CardReaderBaudRate; }

            set { _CardReaderBaudRate = value; RaisePropertyChanged(nameof(CardReaderBaudRate)); }
        }
        #endregion
        #region 客显系统
        /// <summary>
        /// 显示器端口发送间隔
        /// </summary>
        public virtual string SendIntevel
        {
            get { return _SendIntevel; }
            // The send interval is held as text, so any numeric meaning has to be parsed from it
            // by whatever reads it.
            set { _SendIntevel = value;RaisePropertyChanged(nameof(SendIntevel)); }
        }
        #endregion
        /// <summary>
        /// An empty string is the unset state for the drawer port and command, voice, baud rates
        /// and card reader fields, and it is never null on a new instance.
        /// </summary>
        private string _DrawerPort = "";
        private string _DrawerCommand = "";
        /// <summary>
        /// The display type starts as the character-display label.
        /// </summary>
        private string _DisplayType = "字符显示";
        /// <summary>
        /// The amount box's currency symbol defaults to the full-width ￥ sign.
        /// </summary>
        private string _DisplayShowAmtType = "￥";
        private string _DisplayPort = "";
        private string _DisplayVoice = "";
        private string _DisplayBaudRate = "";
        private string _CardReaderPort = "";
        private string _CardReaderBaudRate = "";
        private string _SendIntevel = "字符显示";
    }
}
