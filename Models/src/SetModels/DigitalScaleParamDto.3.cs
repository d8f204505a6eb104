/*
 * Holds the electronic scale's settings as bindable strings: connection details (port, line
 * settings, port type), weight-reading options, and an optional command plus start and end
 * markers, with defaults in the field initializers. Each setter stores the value and calls
 * RaisePropertyChanged with the property's name. No setter validates or converts its value, and
 * none changes another property.
 */
namespace Models.SetModels
{
    /// <summary>
    /// 电子秤设置 2018-07-30 16:54:21
    /// </summary>
    public class DigitalScaleParamDto: NotificationObject
    {

        private string _ElecName = "通用";
        public string ElecName
        {
            get { return _ElecName; }
            set { _ElecName = value; RaisePropertyChanged("ElecName"); }
        }
        private string _ElecPort = "COM1";
        public string ElecPort
        {
            get { return _ElecPort; }
            set { _ElecPort = value; RaisePropertyChanged("ElecPort"); }
        }
        /// <summary>
        /// Keeps the serial line settings as one comma-separated string with the default
        /// "9600,n,8,1". Nothing here splits or checks it, so its format is enforced only where it
        /// is read.
        /// </summary>
        private string _ElecBaud = "9600,n,8,1";
        public string ElecBaud
        {
            get { return _ElecBaud; }
            set { _ElecBaud = value; RaisePropertyChanged("ElecBaud"); }
        }
        private string _WeightUnit = "公斤";
        public string WeightUnit
        {
            get { return _WeightUnit; }
            set { _WeightUnit = value; RaisePropertyChanged("WeightUnit"); }
        }

        /// <summary>
        /// WeightAuto defaults to "1" and WeightAdd to "0". As with the other flags, these are
        /// plain strings, so a value like "true" is stored unchanged.
        /// </summary>
        private string  _WeightAuto="1";
        public  string  WeightAuto
        {
            get { return _WeightAuto; }
            set { _WeightAuto = value; RaisePropertyChanged("WeightAuto"); }
        }
        private string _WeightAdd = "0";
        public string WeightAdd
        {
            get { return _WeightAdd; }
            set { _WeightAdd = value; RaisePropertyChanged("WeightAdd"); }
        }

        private string _ElecGetCmd = "";/*ESC+RTS*/
        public string ElecGetCmd
        {
            get { return _ElecGetCmd; }
            set { _ElecGetCmd = value; RaisePropertyChanged("ElecGetCmd"); }
        }

        /// <summary>
        /// PortType defaults to "2" while ElecPort defaults to "COM1". Nothing in this class ties
        /// the two together, so changing one leaves the other as it was.
        /// </summary>
        private string _PortType = "2";
        public string PortType
        {
            get { return _PortType; }
            set { _PortType = value; RaisePropertyChanged("PortType"); }
        }
        private string _ElecComLog = "0";
        public string ElecComLog
        {
            get { return _ElecComLog; }
            set { _ElecComLog = value; RaisePropertyChanged("ElecComLog"); }
        }
        private string _ElecInitDLL = "0";
        public string ElecInitDLL
        {
            get { return _ElecInitDLL; }
            set { _ElecInitDLL = value; RaisePropertyChanged("ElecInitDLL"); }
        }
        /// <summary>
        /// GetWeightStabilizeMode and AutoWeightTip are virtual, unlike the other scale properties,
        /// so only these two can be overridden by a derived class.
        /// </summary>
        private string _GetWeightStabilizeMode="1";//称重稳定模式
        public virtual string GetWeightStabilizeMode
        {
            get { return _GetWeightStabilizeMode; }
            set { _GetWeightStabilizeMode = value; RaisePropertyChanged("GetWeightStabilizeMode"); }
        }
        /// <summary>
        /// 电子秤开始标识
        /// </summary>
        private string _ElecStartFlag = "";
        public string ElecStartFlag
        {
            get { return _ElecStartFlag; }
            set { _ElecStartFlag = value; RaisePropertyChanged("ElecStartFlag"); }
        }
        /// <summary>
        /// 电子秤结束标识
        /// </summary>
        private string _ElecEndFlag = "";
        public string ElecEndFlag
        {
            get { return _ElecEndFlag; }
            set { _ElecEndFlag = value; RaisePropertyChanged("ElecEndFlag"); }
        }
        private string _AutoWeightTip="1";
        public virtual string AutoWeightTip
        {
            get { return _AutoWeightTip; }
            set
            {
                 _AutoWeightTip = value; RaisePropertyChanged("AutoWeightTip");
            }
        }
    }
}
