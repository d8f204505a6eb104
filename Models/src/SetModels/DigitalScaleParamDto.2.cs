/*
 * Holds weighing-scale connection and reading options as strings with defaults. Each property
 * stores its value and raises a change notification under its literal name. No setter validates,
 * converts or links values, so port name, baud rate, unit text and command strings are kept
 * exactly as entered, and nothing here talks to a device. Only GetWeightStabilizeMode and
 * AutoWeightTip are virtual, so a subclass can override those two and no others.
 */
namespace Models.SetModels
{
    /// <summary>
    /// 电子秤其他设置
    /// </summary>
    public class DigitalScaleParamDto : NotificationObject
    {
        #region 11.01 设置电子秤DLL名称

        //电子秤DLL名称
        private string elecName = "UwpService";
        public string ElecName
        {
            get => elecName;
            set { elecName = value; RaisePropertyChanged("ElecName"); }
        }

        #endregion

        #region 11.02 设置电子秤端口

        //电子秤端口
        private string elecPort = "COM6";
        /// <summary>
        /// Accepts any port name without checking that it exists; the value is simply stored and
        /// announced.
        /// </summary>
        public string ElecPort
        {
            get => elecPort;
            set { elecPort = value; RaisePropertyChanged("ElecPort"); }
        }

        #endregion

        #region 11.03 设置电子秤电子秤波特率

        //电子秤波特率
        private string elecBaud = "9600";
        /// <summary>
        /// The baud rate is held as text, so an entry such as "9600x" is accepted and stored; the
        /// setter does no numeric check.
        /// </summary>
        public string ElecBaud
        {
            get => elecBaud;
            set { elecBaud = value; RaisePropertyChanged("ElecBaud"); }
        }

        #endregion

        #region 11.04 设置电子秤重量单位

        //电子秤重量单位
        private string weightUnit = "大1小6";
        public string WeightUnit
        {
            get => weightUnit;
            set { weightUnit = value; RaisePropertyChanged("WeightUnit"); }
        }

        #endregion

        #region 11.05 设置电子秤自动上秤

        //电子秤自动上秤
        private string weightAuto = "";
        public string WeightAuto
        {
            get => weightAuto;
            set { weightAuto = value; RaisePropertyChanged("WeightAuto"); }
        }

        #endregion

        #region 11.06 手动上秤加数量

        //电子秤手动上秤加数量
        private string weightAdd = "1.001";
        /// <summary>
        /// A decimal amount held as text. The setter does not parse it, so a comma or point
        /// separator is stored just as typed.
        /// </summary>
        public string WeightAdd
        {
            get => weightAdd;
            set { weightAdd = value; RaisePropertyChanged("WeightAdd"); }
        }

        #endregion

        #region 11.07 设置最大重量

        //设置电子秤取最大重量值的命令
        private string elecGetCmd = "";
        /// <summary>
        /// The command text is stored verbatim, with no trimming or escaping applied by this class.
        /// </summary>
        public string ElecGetCmd
        {
            get => elecGetCmd;
            set { elecGetCmd = value; RaisePropertyChanged("ElecGetCmd"); }
        }

        #endregion

        #region 11.08 设置电子秤通讯类型

        //电子秤通讯类型
        private string portType = "1";
        public string PortType
        {
            get => portType;
            set { portType = value; RaisePropertyChanged("PortType"); }
        }

        #endregion

        #region 11.09 记录电子秤通讯日志

        //电子秤是否打印通讯日志
        private string elecComLog = "0";
        public string ElecComLog
        {
            get => elecComLog;
            set { elecComLog = value; RaisePropertyChanged("ElecComLog"); }
        }

        #endregion

        #region 11.10 初始化电子秤接口

        //电子秤初始化电子秤接口
        private string elecInitDLL = "WXH15";
        public string ElecInitDLL
        {
            get => elecInitDLL;
            set { elecInitDLL = value; RaisePropertyChanged("ElecInitDLL"); }
        }

        #endregion

        #region 11.14 自动获取稳定重量

        //0-标准接口M001,1-友声称接口,2-电子秤接口
        private string getWeightStabilizeMode = "0";
        /// <summary>
        /// Virtual, unlike most properties in this class. The three codes listed above are not
        /// enforced, so any other string is stored.
        /// </summary>
        public virtual string GetWeightStabilizeMode
        {
            get => getWeightStabilizeMode;
            set { getWeightStabilizeMode = value; RaisePropertyChanged("GetWeightStabilizeMode"); }
        }

        #endregion

        #region 11.11 电子秤取重量起始标志设置

        //电子秤取重量起始标志
        private string elecStartFlag = "";
        public string ElecStartFlag
        {
            get => elecStartFlag;
            set { elecStartFlag = value; RaisePropertyChanged("ElecStartFlag"); }
        }

        #endregion

        #region 11.12 电子秤取重量结束标志设置

        //电子秤取重量结束标志
        private string elecEndFlag = "";
        public string ElecEndFlag
        {
            get => elecEndFlag;
            set { elecEndFlag = value; RaisePropertyChanged("ElecEndFlag"); }
        }

        #endregion

        #region 11.14 提示装置是否连接

        //0-不启用,1-蜂鸣器,2-呔呔,3-声卡
        private string autoWeightTip = "0";
        /// <summary>
        /// Also virtual; codes outside the four listed above are stored unchanged, and no other
        /// property reacts to this one.
        /// </summary>
        public virtual string AutoWeightTip
        {
            get => autoWeightTip;
            set { autoWeightTip = value; RaisePropertyChanged("AutoWeightTip"); }
        }

        #endregion


    }
}
