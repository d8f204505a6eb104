/*
 * Holds the customer display, cash drawer and card reader settings for one record identified by
 * sid and spid. Every device setting is a string that defaults to empty. Each of those setters
 * stores the value and then calls the inherited RaisePropertyChanged with the property name, so
 * bound views refresh; sid and spid only store. Port numbers, baud rates and commands are kept as
 * text and are not parsed or checked here.
 */
namespace Models.DtoModels
{
    public class t_bi_displaycashboxDto : BaseModel
    {
        private int _sid;

        public int sid
        {
            get
            {
                return _sid;
            }
            set
            {
                _sid = value;
            }
        }

        private int _spid;

        public int spid
        {
            get
            {
                return _spid;
            }
            set
            {
                _spid = value;
            }
        }
        
        #region 顾答显示钱箱

        /// <summary>
        /// 钱箱端口号
        /// </summary>
        public virtual string DrawerPort
        {
            // The field is written before the notification, so a handler that reads DrawerPort
            // sees the new value. The event fires even when the value is unchanged.
            set { _drawerPort = value; RaisePropertyChanged("DrawerPort"); }
            get { return _drawerPort; }
        }

        /// <summary>
        /// 钱箱命令
        /// </summary>
        public virtual string DrawerCommand
        {
            set { _drawerCommand = value; RaisePropertyChanged("DrawerCommand"); }
            get { return _drawerCommand; }
        }

        #endregion

        #region 顾答显示

        /// <summary>
        /// 显示器类型1=LED显示(管理台)；9=汉字显示(管理台)；2=LED显示(台子)；
        /// 10=汉字显示(台子)；3=KV1688(购买商品)，4=KV1688(操作菜品),5= GridView288,
        /// 6=豪美泰实达汉字，7= LED TM230 LFD显示，8=液晶显示屏
        /// </summary>
        public virtual string DisplayType
        {
            set { _displaytype = value; RaisePropertyChanged("DisplayType"); }
            get { return _displaytype; }
        }

        /// <summary>
        /// 显示器上位置，1=总计,3=应收，4=找零
        /// </summary>
        public virtual string DisplayShowAmtType
        {
            set { _displayshowamttype = value; RaisePropertyChanged("DisplayShowAmtType"); }
            get { return _displayshowamttype; }
        }

        /// <summary>
        /// 显示端口，0为显示
        /// </summary>
        public virtual string DisplayPort
        {
            // The name string passed to RaisePropertyChanged must match the property name exactly,
            // or views bound to DisplayPort are not told of the change.
            set { _displayport = value; RaisePropertyChanged("DisplayPort"); }
            get { return _displayport; }
        }

        /// <summary>
        /// 显示子控制第1,2行，0为第一行
        /// </summary>
        public string DisplayVoice
        {
            // Unlike the other device settings, this property is not virtual, so a subclass cannot
            // override it.
            set { _displayvoice = value; RaisePropertyChanged("DisplayVoice"); }
            get { return _displayvoice; }
        }

        //波特率
        public virtual string DisplayBaudRate
        {
            set { _displayBaudRate = value; RaisePropertyChanged("DisplayBaudRate"); }
            get { return _displayBaudRate; }
        }

        /// <summary>
        /// 刷卡器COM口 例：COM5
        /// </summary>
        public virtual string CardReaderPort
        {
            set { _cardReaderPort = value; RaisePropertyChanged("CardReaderPort"); }
            get { return _cardReaderPort; }
        }

        /// <summary>
        /// 刷卡器波特率
        /// </summary>
        public virtual string CardReaderBaudRate
        {
            set { _cardReaderBaudRate = value; RaisePropertyChanged("CardReaderBaudRate"); }
            get { return _cardReaderBaudRate; }
        }
        /// <summary>
        /// 发送间隔
        /// </summary>
        public virtual string SendIntevel
        {
            // The interval is kept as text; code that uses it must parse it and handle an empty or
            // non-numeric value.
            set { _sendintevel = value; RaisePropertyChanged("SendIntevel"); }
            get { return _sendintevel; }
        }

       
        #endregion

        /// <summary>
        /// Initializing to empty means a getter returns empty rather than null before any value is
        /// loaded, though a setter may still store null.
        /// </summary>
        private string _drawerPort = "";
        private string _drawerCommand = "";
        private string _displaytype = "";
        private string _displayshowamttype = "";
        private string _displayport = "";
        private string _displayvoice = "";
        private string _displayBaudRate = "";
        private string _cardReaderPort = "";
        private string _cardReaderBaudRate = "";
        private string _sendintevel = "";
    }
}
