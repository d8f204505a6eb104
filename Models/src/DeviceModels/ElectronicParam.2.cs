/*
 * Keeps every electronic scale setting as a string property: connection details, weight reading
 * behaviour, label barcode layout and precision, product download options and general flags. Each
 * setter stores its value and then calls RaisePropertyChanged, inherited from NotificationObject,
 * with the property's own name, so bound views refresh. DigitalScaleName is the only setter with
 * extra logic: it also writes DigitalScaleUnitVisible. The class is marked Serializable. The
 * getPromotionPrice field is a callback that the host assigns so this object can look up a
 * promotion price for a product.
 */
using System;
using Models.DtoModels;
using Models.DeviceModels;

namespace Models.DeviceModels
{
    /// <summary>
    /// 电子秤参数设置
    /// </summary>
    [Serializable]
    public class ElectronicParam : NotificationObject
    {
        #region 1. 检验
        /// <summary>
        /// 电子秤名称
        /// </summary>
        public string ElecName
        {
            get { return _elecName; }
            // There is no equality check before the assignment, so assigning the current value
            // again still raises a change notification. Every setter in this class has this
            // pattern.
            set { _elecName = value; RaisePropertyChanged("ElecName"); }
        }
        /// <summary>
        /// Defaults come from field initializers, so a new instance holds these values until saved
        /// settings are assigned through the setters.
        /// </summary>
        private string _elecName = "国量";
        /// <summary>
        /// 电子秤端口
        /// </summary>
        public string ElecPort
        {
            get { return _elecPort; }
            set { _elecPort = value; RaisePropertyChanged("ElecPort"); }
        }
        /// <summary>
        /// The port name is stored as free text. No check here ensures the port exists or has a
        /// valid name.
        /// </summary>
        private string _elecPort = "COM2";
        /// <summary>
        /// 电子秤波特率
        /// </summary>
        public string ElecBaud
        {
            get { return _elecBaud; }
            set { _elecBaud = value; RaisePropertyChanged("ElecBaud"); }
        }
        /// <summary>
        /// The baud rate is kept as text rather than a number. Anything that opens the port must
        /// parse it, and this setter accepts non-numeric or empty values.
        /// </summary>
        private string _elecBaud = "1200";
        /// <summary>
        /// 计重单位
        /// </summary>
        public string WeightUnit
        {
            get { return _weightUnit; }
            set { _weightUnit = value; RaisePropertyChanged("WeightUnit"); }
        }
        private string _weightUnit = "kg";
        /// <summary>
        /// 电子秤自动获取重量的模式
        /// </summary>
        public string WeightAuto
        {
            get { return _weightAuto; }
            set { _weightAuto = value; RaisePropertyChanged("WeightAuto"); }
        }
        /// <summary>
        /// The default is literal display text rather than a code. Any comparison against this mode
        /// must use exactly the same string, or the default will not match.
        /// </summary>
        private string _weightAuto = "不自动获取重量";
        /// <summary>
        /// 自动获取重量的间隔
        /// </summary>
        public string WeightAutoIntev
        {
            get { return _weightAutoIntev; }
            set { _weightAutoIntev = value; RaisePropertyChanged("WeightAutoIntev"); }
        }
        /// <summary>
        /// The interval is stored as text. Nothing here enforces a positive or numeric value.
        /// </summary>
        private string _weightAutoIntev = "200";
        /// <summary>
        /// 电子秤自动获取重量的加载方式
        /// </summary>
        public string WeightAdd
        {
            get { return _weightAdd; }
            set { _weightAdd = value; RaisePropertyChanged("WeightAdd"); }
        }
        /// <summary>
        /// This default is an identifier-style token, while WeightAuto's default is display text.
        /// The two related settings therefore use different value conventions.
        /// </summary>
        private string _weightAdd = "AfterScan";
        /// <summary>
        /// 电子秤初始化的dll名称
        /// </summary>
        public string ElecInitDLL
        {
            get { return _elecInitDLL; }
            set { _elecInitDLL = value; RaisePropertyChanged("ElecInitDLL"); }
        }
        /// <summary>
        /// This holds a library name as plain text. The setter does not check that such a library
        /// exists.
        /// </summary>
        private string _elecInitDLL = "YDk3XotSend";
        /// <summary>
        /// 前台获取重量和条码的dll名称
        /// </summary>
        public string ElecGetWeightCom
        {
            get { return _elecGetWeightCom; }
            set { _elecGetWeightCom = value; RaisePropertyChanged("ElecGetWeightCom"); }
        }
        /// <summary>
        /// This name and ElecBusinessGetWeightCom share the same default but are stored separately,
        /// so changing one leaves the other unchanged.
        /// </summary>
        private string _elecGetWeightCom = "YDk3YhGetData";
        /// <summary>
        /// 前台获取重量和条码的dll名称(业务辅助)
        /// </summary>
        public string ElecBusinessGetWeightCom
        {
            get { return _elecBusinessGetWeightCom; }
            set { _elecBusinessGetWeightCom = value; RaisePropertyChanged("ElecBusinessGetWeightCom"); }
        }
        private string _elecBusinessGetWeightCom = "YDk3YhGetData";
        /// <summary>
        /// 电子秤通讯记录日志
        /// </summary>
        public string ElecComLog
        {
            get { return _elecComLog; }
            set { _elecComLog = value; RaisePropertyChanged("ElecComLog"); }
        }
        /// <summary>
        /// This flag is a yes/no word rather than a bool or "0"/"1". Readers must compare it
        /// against that exact word.
        /// </summary>
        private string _elecComLog = "是";
        /// <summary>
        /// 电子秤获取重量的模式
        /// </summary>
        public string GetComWeightMode
        {
            get { return _getComWeightMode; }
            set { _getComWeightMode = value; RaisePropertyChanged("GetComWeightMode"); }
        }
        /// <summary>
        /// The default is the token "Multi". Other values are whatever text the caller assigns,
        /// because the setter imposes no allowed set.
        /// </summary>
        private string _getComWeightMode = "Multi";
        /// <summary>
        /// 电子秤通讯提示
        /// </summary>
        public virtual string AutoWeightTip
        {
            // This property is virtual. An override that does not call the base setter skips the
            // change notification, and that applies to every virtual property in this class.
            get { return _autoWeightTip; }
            set { _autoWeightTip = value; RaisePropertyChanged("AutoWeightTip"); }
        }
        /// <summary>
        /// The default is a status message meant for display. It is not parsed anywhere in this
        /// class.
        /// </summary>
        private string _autoWeightTip = "电子秤通讯状态：ON";

        #endregion

        #region 2. 电子秤下载
        /// <summary>
        /// 电子秤的类型
        /// </summary>
        public string PortType
        {
            get { return _portType; }
            set { _portType = value; RaisePropertyChanged("PortType"); }
        }
        /// <summary>
        /// The default connection type is "RS232". ElecIP sits beside it as an alternative address
        /// setting, and both are stored independently.
        /// </summary>
        private string _portType = "RS232";
        /// <summary>
        /// 电子秤ip
        /// </summary>
        public string ElecIP
        {
            // The address is free text. No format validation happens in this setter.
            get { return _elecIP; }
            set { _elecIP = value; RaisePropertyChanged("ElecIP"); }
        }
        private string _elecIP = "192.168.0.208";
        /// <summary>
        /// 电子秤获取重量的命令字符串
        /// </summary>
        public string ElecGetCmd
        {
            get { return _elecGetCmd; }
            set { _elecGetCmd = value; RaisePropertyChanged("ElecGetCmd"); }
        }
        /// <summary>
        /// The command, start-flag and end-flag settings below all start empty. Their setters
        /// accept any string, including null.
        /// </summary>
        private string _elecGetCmd = "";
        /// <summary>
        /// 电子秤接收重量字符串的开始标志
        /// </summary>
        public string ElecStartFlag
        {
            get { return _elecStartFlag; }
            set { _elecStartFlag = value; RaisePropertyChanged("ElecStartFlag"); }
        }
        private string _elecStartFlag = "";
        /// <summary>
        /// 电子秤接收重量字符串的结束标志
        /// </summary>
        public string ElecEndFlag
        {
            get { return _elecEndFlag; }
            set { _elecEndFlag = value; RaisePropertyChanged("ElecEndFlag"); }
        }
        private string _elecEndFlag = "";
        /// <summary>
        /// 电子秤名称
        /// </summary>
        public string DigitalScaleName
        {
            get { return _digitalScaleName; }
            set
            {
                // The sequence is: store the name, notify, then derive visibility. A listener
                // reacting to the name change therefore still sees the old DigitalScaleUnitVisible
                // until the next lines run.
                _digitalScaleName = value;
                RaisePropertyChanged("DigitalScaleName");
                // The match uses substring Contains, not equality, so any name with one of the
                // three markers anywhere inside counts. The default name does not contain the full
                // text of any marker, so it would yield "Hidden", which matches the initial field
                // value. Assigning null stores it and raises the notification, but Contains then
                // throws NullReferenceException.
                if (_digitalScaleName.Contains("耀华XK3300")
                    || _digitalScaleName.Contains("国量B2C")
                    || _digitalScaleName.Contains("大华"))
                {
                    // The value is set through the property rather than the field, so
                    // DigitalScaleUnitVisible raises its own change notification as well.
                    DigitalScaleUnitVisible = "Visible";
                }
                else
                {
                    DigitalScaleUnitVisible = "Hidden";
                }
            }
        }
        /// <summary>
        /// The field initializer bypasses the setter, so construction does not run the visibility
        /// derivation above.
        /// </summary>
        private string _digitalScaleName = "国量";
        /// <summary>
        /// 打印条码时，电子称上条码是否显示纯数字（非国量专用）
        /// </summary>
        public string DigitalScaleBarCodeShow
        {
            get { return _digitalScaleBarCodeShow; }
            set { _digitalScaleBarCodeShow = value; RaisePropertyChanged("DigitalScaleBarCodeShow"); }
        }
        /// <summary>
        /// This is a yes/no word flag, the same convention as ElecComLog.
        /// </summary>
        private string _digitalScaleBarCodeShow = "否";
        /// <summary>
        /// 下载敏感位排序类型
        /// </summary>
        public string ElecDownLoadSort
        {
            get { return _elecDownLoadSort; }
            set { _elecDownLoadSort = value; RaisePropertyChanged("ElecDownLoadSort"); }
        }
        /// <summary>
        /// The sort type is kept as text, defaulting to "1". No set of allowed values is enforced
        /// here.
        /// </summary>
        private string _elecDownLoadSort = "1";
        /// <summary>
        /// 下载区分查询门 1区分顾客查询门 0不区分
        /// </summary>
        public string bQueryElecAdd
        {
            get { return _bQueryElecAdd; }
            set { _bQueryElecAdd = value; RaisePropertyChanged("bQueryElecAdd"); }
        }
        private string _bQueryElecAdd = "1";
        /// <summary>
        /// 电子秤计重单位
        /// </summary>
        public string DigitalScaleUnit
        {
            get { return _digitalScaleUnit; }
            set { _digitalScaleUnit = value; RaisePropertyChanged("DigitalScaleUnit"); }
        }
        private string _digitalScaleUnit = "kg";
        /// <summary>
        /// 计重单位是否显示
        /// </summary>
        public string DigitalScaleUnitVisible
        {
            // This is normally written by the DigitalScaleName setter. A value assigned directly
            // here is overwritten the next time the name changes.
            get { return _digitalScaleUnitVisible; }
            set { _digitalScaleUnitVisible = value; RaisePropertyChanged("DigitalScaleUnitVisible"); }
        }
        /// <summary>
        /// The value is a visibility keyword held as text, either "Visible" or "Hidden" as written
        /// by DigitalScaleName.
        /// </summary>
        private string _digitalScaleUnitVisible = "Hidden";
        /// <summary>
        /// 单品条码打印校验位
        /// </summary>
        public string DigitalScaleBarCodeCheck
        {
            get { return _digitalScaleBarCodeCheck; }
            set { _digitalScaleBarCodeCheck = value; RaisePropertyChanged("DigitalScaleBarCodeCheck"); }
        }
        /// <summary>
        /// The check-digit option is a yes/no word. bStartCheckBit in the general section uses
        /// "0"/"1" instead, and the two are separate settings.
        /// </summary>
        private string _digitalScaleBarCodeCheck = "否";
        /// <summary>
        /// 单品条码打印格式
        /// </summary>
        public string DigitalScaleBarCodeFormat
        {
            get { return _digitalScaleBarCodeFormat; }
            set { _digitalScaleBarCodeFormat = value; RaisePropertyChanged("DigitalScaleBarCodeFormat"); }
        }
        /// <summary>
        /// The default is display text naming a layout. Comparisons against it must use the
        /// identical string.
        /// </summary>
        private string _digitalScaleBarCodeFormat = "标准条码7位";
        /// <summary>
        /// 单品条码打印类型
        /// </summary>
        public string DigitalScaleBarCodeType
        {
            get { return _digitalScaleBarCodeType; }
            set { _digitalScaleBarCodeType = value; RaisePropertyChanged("DigitalScaleBarCodeType"); }
        }
        private string _digitalScaleBarCodeType = "条码";
        /// <summary>
        /// 条码导出格式
        /// </summary>
        public string DigitalScaleBarCodeExportFormat
        {
            get { return _digitalScaleBarCodeExportFormat; }
            set { _digitalScaleBarCodeExportFormat = value; RaisePropertyChanged("DigitalScaleBarCodeExportFormat"); }
        }
        /// <summary>
        /// This starts empty. Its setter, like the others, does not validate the format text.
        /// </summary>
        private string _digitalScaleBarCodeExportFormat = "";
        /// <summary>
        /// 条码位保留位数
        /// </summary>
        public string DigitalScaleBarCodeRetention
        {
            get { return _digitalScaleBarCodeRetention; }
            set { _digitalScaleBarCodeRetention = value; RaisePropertyChanged("DigitalScaleBarCodeRetention"); }
        }
        /// <summary>
        /// The digit count is stored as text, defaulting to "5", so consumers must parse it before
        /// using it as a number.
        /// </summary>
        private string _digitalScaleBarCodeRetention = "5";
        /// <summary>
        /// 下载是否过滤非本地秤打印的促销商品条码
        /// </summary>
        public string DigitalDownPromotePrice
        {
            get { return _digitalDownPromotePrice; }
            set { _digitalDownPromotePrice = value; RaisePropertyChanged("DigitalDownPromotePrice"); }
        }
        /// <summary>
        /// This is a "1"/"0" style flag that starts at "1", meaning the filtering described in the
        /// summary is on by default.
        /// </summary>
        private string _digitalDownPromotePrice = "1";
        /// <summary>
        /// 条码规则
        /// </summary>
        public virtual string DigitalScaleDefaultExport
        {
            get { return _digitalScaleDefaultExport; }
            set { _digitalScaleDefaultExport = value; RaisePropertyChanged("DigitalScaleDefaultExport"); }
        }
        private string _digitalScaleDefaultExport = "";
        /// <summary>
        /// 电子秤PLU下载规则
        /// </summary>
        public virtual string DigitalScalePLUType
        {
            get { return _digitalScalePLUType; }
            set { _digitalScalePLUType = value; RaisePropertyChanged("DigitalScalePLUType"); }
        }
        /// <summary>
        /// The PLU download rule defaults to display text. The surrounding virtual properties let a
        /// subclass supply scale-specific behaviour.
        /// </summary>
        private string _digitalScalePLUType = "餐饮库";
        /// <summary>
        /// 电子秤调包类型
        /// </summary>
        public virtual string DigitalDiaoBaoScaleType
        {
            get { return _digitalDiaoBaoScaleType; }
            set { _digitalDiaoBaoScaleType = value; RaisePropertyChanged("DigitalDiaoBaoScaleType"); }
        }
        /// <summary>
        /// The default is a display word. The two DiaoBao properties that follow default to "RS232"
        /// and "1".
        /// </summary>
        private string _digitalDiaoBaoScaleType = "无";
        /// <summary>
        /// 电子秤调包串口类型
        /// </summary>
        public virtual string DigitalDiaoBaoPortType
        {
            get { return _digitalDiaoBaoPortType; }
            set { _digitalDiaoBaoPortType = value; RaisePropertyChanged("DigitalDiaoBaoPortType"); }
        }
        private string _digitalDiaoBaoPortType = "RS232";
        /// <summary>
        /// 一致的PLU调包
        /// </summary>
        public virtual string DigitalDiaoBaoSamePLU
        {
            get { return _digitalDiaoBaoSamePLU; }
            set { _digitalDiaoBaoSamePLU = value; RaisePropertyChanged("DigitalDiaoBaoSamePLU"); }
        }
        private string _digitalDiaoBaoSamePLU = "1";
        /// <summary>
        /// str条码位编号格式
        /// </summary>
        public string DigitalScaleBarSelType
        {
            get { return _digitalScaleBarSelType; }
            set { _digitalScaleBarSelType = value; RaisePropertyChanged("DigitalScaleBarSelType"); }
        }
        /// <summary>
        /// The default is display text rather than a code.
        /// </summary>
        private string _digitalScaleBarSelType = "无选称码";
        /// <summary>
        /// 生鲜条码打印流水号
        /// </summary>
        public string DigitalScaleBarCodeId
        {
            get { return _digitalScaleBarCodeId; }
            set { _digitalScaleBarCodeId = value; RaisePropertyChanged("DigitalScaleBarCodeId"); }
        }
        /// <summary>
        /// The serial number is kept as a twelve-character zero-padded string, which preserves its
        /// leading zeros. Converting it to a number and back would lose them unless it is re-padded
        /// to the same width.
        /// </summary>
        private string _digitalScaleBarCodeId = "000000000001";
        /// <summary>
        /// 价格数据精度
        /// </summary>
        public virtual string DigitalScaleAmountPrecision
        {
            get { return _digitalScaleAmountPrecision; }
            set { _digitalScaleAmountPrecision = value; RaisePropertyChanged("DigitalScaleAmountPrecision"); }
        }
        /// <summary>
        /// The precision settings below are digit strings: amount "2", unit price empty,
        /// decimal-point representation "0", and weight "3". Unlike its neighbours, the unit price
        /// precision starts without a digit.
        /// </summary>
        private string _digitalScaleAmountPrecision = "2";
        /// <summary>
        /// 单价的数据精度
        /// </summary>
        public virtual string DigitalScalePricePrecision
        {
            get { return _digitalScalePricePrecision; }
            set { _digitalScalePricePrecision = value; RaisePropertyChanged("DigitalScalePricePrecision"); }
        }
        private string _digitalScalePricePrecision = "";
        /// <summary>
        /// 电子秤的小数点数据表示
        /// </summary>
        public virtual string DigitalScaleNumsPrecision
        {
            get { return _digitalScaleNumsPrecision; }
            set { _digitalScaleNumsPrecision = value; RaisePropertyChanged("DigitalScaleNumsPrecision"); }
        }
        private string _digitalScaleNumsPrecision = "0";
        /// <summary>
        /// 电子秤的重量数据精度
        /// </summary>
        public virtual string DigitalScaleWeightPrecision
        {
            get { return _digitalScaleWeightPrecision; }
            set { _digitalScaleWeightPrecision = value; RaisePropertyChanged("DigitalScaleWeightPrecision"); }
        }
        private string _digitalScaleWeightPrecision = "3";
        /// <summary>
        /// 获取重量稳定模式
        /// </summary>
        public virtual string GetWeightStabilizeMode
        {
            get { return _getWeightStabilizeMode; }
            set { _getWeightStabilizeMode = value; RaisePropertyChanged("GetWeightStabilizeMode"); }
        }
        /// <summary>
        /// The mode defaults to "0". The following tare and auto-initialise settings also start at
        /// "0".
        /// </summary>
        private string _getWeightStabilizeMode = "0";
        /// <summary>
        /// 净皮重互动
        /// </summary>
        public virtual string DecTareWeightMode
        {
            get { return _decTareWeightMode; }
            set { _decTareWeightMode = value; RaisePropertyChanged("DecTareWeightMode"); }
        }
        private string _decTareWeightMode = "0";
        /// <summary>
        /// 自动初始化
        /// </summary>
        public virtual string bAutoStartDownLoad
        {
            get { return _bAutoStartDownLoad; }
            set { _bAutoStartDownLoad = value; RaisePropertyChanged("bAutoStartDownLoad"); }
        }
        private string _bAutoStartDownLoad = "0";
        /// <summary>
        /// 电子秤下载win标体名称
        /// </summary>
        public string ZMWinTitle
        {
            get { return _zmWinTitle; }
            set { _zmWinTitle = value; RaisePropertyChanged("ZMWinTitle"); }
        }
        /// <summary>
        /// The window title starts empty and is set only by assignment.
        /// </summary>
        private string _zmWinTitle = "";
        /// <summary>
        /// 电子秤是否自由设定导出路径
        /// </summary>
        public virtual string bExportPathFreeSet
        {
            get { return _bExportPathFreeSet; }
            set { _bExportPathFreeSet = value; RaisePropertyChanged("bExportPathFreeSet"); }
        }
        /// <summary>
        /// This is a "0"/"1" flag that is off by default.
        /// </summary>
        private string _bExportPathFreeSet = "0";
        #endregion

        #region 3. 通用
        /// <summary>
        /// 是否开机启动
        /// </summary>
        public string IsStartingUp
        {
            get { return _IsStartingUp; }
            set { _IsStartingUp = value; RaisePropertyChanged("IsStartingUp"); }
        }
        /// <summary>
        /// This flag uses the text "True" rather than "0"/"1" or a yes/no word. This class mixes
        /// three flag conventions, so check each property's convention before comparing.
        /// </summary>
        private string _IsStartingUp = "True";
        /// <summary>
        /// 是否启动校验位
        /// </summary>
        public string bStartCheckBit
        {
            get { return _bStartCheckBit; }
            set { _bStartCheckBit = value; RaisePropertyChanged("bStartCheckBit"); }
        }
        /// <summary>
        /// The check-digit switch is "1" by default. It is independent of DigitalScaleBarCodeCheck.
        /// </summary>
        private string _bStartCheckBit = "1";
        /// <summary>
        /// 电子秤的PLU码长度限制
        /// </summary>
        public virtual string PLUCodeNotLimit5
        {
            get { return _PLUCodeNotLimit5; }
            set { _PLUCodeNotLimit5 = value; RaisePropertyChanged("PLUCodeNotLimit5"); }
        }
        /// <summary>
        /// Despite the name, this is a yes/no word flag. It is not a length number.
        /// </summary>
        private string _PLUCodeNotLimit5 = "否";
        /// <summary>
        /// 电子秤转换单位
        /// </summary>
        public virtual string bElecCovertUnit
        {
            get { return _bElecCovertUnit; }
            set { _bElecCovertUnit = value; RaisePropertyChanged("bElecCovertUnit"); }
        }
        /// <summary>
        /// This is a "0"/"1" flag that is off by default.
        /// </summary>
        private string _bElecCovertUnit = "0";
        /// <summary>
        /// 电子秤自动关窗口提示
        /// </summary>
        public virtual string bAutoCloseTip
        {
            get { return _bAutoCloseTip; }
            set { _bAutoCloseTip = value; RaisePropertyChanged("bAutoCloseTip"); }
        }
        /// <summary>
        /// This is on by default and pairs with MinToNotify, which holds its count as the text
        /// "20".
        /// </summary>
        private string _bAutoCloseTip = "1";
        /// <summary>
        /// 多少分钟提示
        /// </summary>
        public virtual string MinToNotify
        {
            get { return _MinToNotify; }
            set { _MinToNotify = value; RaisePropertyChanged("MinToNotify"); }
        }
        private string _MinToNotify = "20";
        /// <summary>
        /// 电子秤是否记录下载临时文件日志
        /// </summary>
        public virtual string bWriteDownLoadLog
        {
            get { return _bWriteDownLoadLog; }
            set { _bWriteDownLoadLog = value; RaisePropertyChanged("bWriteDownLoadLog"); }
        }
        /// <summary>
        /// Download log writing is on by default.
        /// </summary>
        private string _bWriteDownLoadLog = "1";
        /// <summary>
        /// cs初始化发特殊指令启动下载
        /// </summary>
        public virtual string bStartSpecDownFlag
        {
            get { return _bStartSpecDownFlag; }
            set { _bStartSpecDownFlag = value; RaisePropertyChanged("bStartSpecDownFlag"); }
        }
        /// <summary>
        /// This is off by default. Like the other flags, the setter accepts any text.
        /// </summary>
        private string _bStartSpecDownFlag = "0";

        #endregion
        /// <summary>
        /// The callback takes a product DTO and returns an ElecDonwPromitonPriceModel. This class
        /// does not compute the price itself.
        /// </summary>
        public delegate ElecDonwPromitonPriceModel DelegateGetPromotionPrice(t_bi_productDto product);
        /// <summary>
        /// This is a public field, not a property, so assigning it raises no change notification.
        /// It stays null until the host assigns it, and invoking it while null throws
        /// NullReferenceException.
        /// </summary>
        public DelegateGetPromotionPrice getPromotionPrice;
    }
}
