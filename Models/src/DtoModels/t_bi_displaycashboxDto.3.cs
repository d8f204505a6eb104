/*
 * Holds cash drawer, customer display and card reader settings as string properties with
 * field-initialized defaults, so a new instance is usable before anything is loaded into it. Each
 * setter stores the value first and then calls RaisePropertyChanged with the property's name, so
 * listeners read the new value.
 */
namespace Models.DtoModels
{
    public class t_bi_displaycashboxDto : BaseModel
    {
        public int sid { get; set; }
        public int spid { get; set; }

        private string _drawerport = "COM1";
        /// <summary>
        /// Ports and baud rates are kept as strings, with defaults "COM1" and "9600". No check is
        /// made that an assigned value names a real port or a valid rate.
        /// </summary>
        public virtual string DrawerPort { get { return _drawerport; } set { _drawerport = value; RaisePropertyChanged("DrawerPort"); } }

        private string _drawercode = "0";
        /// <summary>
        /// The backing field is _drawercode, while the notified name is "DrawerCommand". The string
        /// passed must match the property name, or listeners watching it get no update.
        /// </summary>
        public virtual string DrawerCommand { get { return _drawercode; } set { _drawercode = value; RaisePropertyChanged("DrawerCommand"); } }

        private string _displaytype = "亿鑫同57系列6位数";
        public virtual string DisplayType { get { return _displaytype; } set { _displaytype = value; RaisePropertyChanged("DisplayType"); } }

        private string _displayShowAmtType = "1";
        public virtual string DisplayShowAmtType { get { return _displayShowAmtType; } set { _displayShowAmtType = value; RaisePropertyChanged("DisplayShowAmtType"); } }

        private string _displayport = "COM1";
        public virtual string DisplayPort { get { return _displayport; } set { _displayport = value; RaisePropertyChanged("DisplayPort"); } }
        /// <summary>
        /// Starts as an empty string rather than null. Unlike its neighbours, the property is not
        /// virtual, so subclasses cannot override it.
        /// </summary>
        private string _displayvoice = "";
        // 亿鑫讯显示屏，选择喇叭之后 设置相应的语音播报文字
        public string DisplayVoice
        {
            get { return _displayvoice; }
            set
            {
                _displayvoice = value; RaisePropertyChanged("DisplayVoice");
            }
        }
        private string _displayBaudRate = "9600";
        public virtual string DisplayBaudRate { get { return _displayBaudRate; } set { _displayBaudRate = value; RaisePropertyChanged("DisplayBaudRate"); } }

        private string _cardreaderport = "COM1";
        public virtual string CardReaderPort { get { return _cardreaderport; } set { _cardreaderport = value; RaisePropertyChanged("CardReaderPort"); } }
        private string _cardreaderBaudRate = "9600";
        public virtual string CardReaderBaudRate { get { return _cardreaderBaudRate; } set { _cardreaderBaudRate = value; RaisePropertyChanged("CardReaderBaudRate"); } }

        /// <summary>
        /// Default "6" is stored as text. Any numeric use has to parse it.
        /// </summary>
        private string _sendintevel = "6";
        public virtual string SendIntevel { get { return _sendintevel; } set { _sendintevel = value; RaisePropertyChanged("SendIntevel"); } }

    }
}
