/*
 * Holds every scale setting as a string property backed by a private field that starts as an empty
 * string, so a new instance returns "" rather than null for each one. Each setter first stores the
 * value and then raises a change notification carrying the property's name, with no equality
 * check, so assigning the same value again still notifies. DigitalScaleName is the only setter
 * with extra logic: it derives DigitalScaleUnitVisible from the new name, which raises a second
 * notification. The class is marked serializable and also carries a public delegate field that a
 * host can assign to look up a promotion price for a product.
 */
using Models.DtoModels;
using System;
using System.Linq;

namespace Models.DeviceModels
{
    /// <summary>
    /// 电子秤相关设置信息
    /// </summary>
    [Serializable]
    public class ElectronicParam : NotificationObject
    {
        #region 基础信息设置

        /// <summary>
        /// 电子秤品牌 
        /// </summary>
        private string elecName = "";
        /// <summary>
        /// Every property below follows the same pattern: store into the backing field, then notify
        /// with a string literal. The literal, not the member, is what gets reported, so renaming a
        /// property means updating that literal too.
        /// </summary>
        public string ElecName
        {
            get { return elecName; }
            set
            {
                elecName = value;
                RaisePropertyChanged("ElecName");
            }
        }

        /// <summary>
        /// 电子秤动态库文件名称
        /// </summary>
        private string elecInitDLL = "";
        /// <summary>
        /// The library file name is kept only as text; nothing here checks that it is non-empty or
        /// that such a file exists.
        /// </summary>
        public string ElecInitDLL
        {
            get { return elecInitDLL; }
            set
            {
                elecInitDLL = value;
                RaisePropertyChanged("ElecInitDLL");
            }
        }

        // 电脑端 
        private string elecPort = "";
        /// <summary>
        /// Stored independently of PortType and ElecIP; no setter here clears, validates or
        /// switches one of them when another changes.
        /// </summary>
        public string ElecPort
        {
            get { return elecPort; }
            set
            {
                elecPort = value;
                RaisePropertyChanged("ElecPort");
            }
        }

        /// <summary>
        /// 电子秤波特率
        /// </summary> 
        private string elecBaud = "";
        /// <summary>
        /// The baud rate is kept as a string and never parsed here, so an empty or non-numeric
        /// value is stored as given.
        /// </summary>
        public string ElecBaud
        {
            get { return elecBaud; }
            set
            {
                elecBaud = value;
                RaisePropertyChanged("ElecBaud");
            }
        }

        /// <summary>
        /// 单位配置
        /// </summary>
        private string weightUnit = "";
        public string WeightUnit
        {
            get { return weightUnit; }
            set
            {
                weightUnit = value;
                RaisePropertyChanged("WeightUnit");
            }
        }

        /// <summary>
        /// 是否自动称重设置
        /// </summary>
        private string weightAuto = "";
        /// <summary>
        /// This flag and WeightAutoIntev are separate strings; setting one never changes the other,
        /// and neither is restricted to a fixed set of values.
        /// </summary>
        public string WeightAuto
        {
            get { return weightAuto; }
            set
            {
                weightAuto = value;
                RaisePropertyChanged("WeightAuto");
            }
        }

        /// <summary>
        /// 自动称重间隔时间
        /// </summary>
        private string weightAutoIntev = "";
        /// <summary>
        /// The interval is text with no unit or range enforced here; "" and negative-looking
        /// strings are stored unchanged.
        /// </summary>
        public string WeightAutoIntev
        {
            get { return weightAutoIntev; }
            set
            {
                weightAutoIntev = value;
                RaisePropertyChanged("WeightAutoIntev");
            }
        }

        /// <summary>
        /// 是否允许串口
        /// </summary>
        private string weightAdd = "";
        /// <summary>
        /// Despite its name, this is an ordinary text setting with the same store-then-notify
        /// setter and no link to PortType.
        /// </summary>
        public string WeightAdd
        {
            get { return weightAdd; }
            set
            {
                weightAdd = value;
                RaisePropertyChanged("WeightAdd");
            }
        }

        /// <summary>
        /// 获取电子秤重量命令
        /// </summary>
        private string elecGetWeightCom  ="";
        public string ElecGetWeightCom
        {
            get { return elecGetWeightCom; }
            // This command and ElecBusinessGetWeightCom are kept apart, so a separate command
            // string can be held for each role without one overwriting the other.
            set { 
                elecGetWeightCom = value;
                RaisePropertyChanged("ElecGetWeightCom");
            }
        }


        /// <summary>
        /// 营业员称重命令
        /// </summary>
        private string elecBusinessGetWeightCom ="";
        public string ElecBusinessGetWeightCom
        {
            get { return elecBusinessGetWeightCom; }
            set
            {
                elecBusinessGetWeightCom = value;
                RaisePropertyChanged("ElecBusinessGetWeightCom");
            }
        }

        /// <summary>
        /// 电子秤通讯日志
        /// </summary>
        private string elecComLog ="";
        /// <summary>
        /// Holds log text as a single string; each assignment replaces the whole value rather than
        /// appending to it.
        /// </summary>
        public string ElecComLog
        {
            get { return elecComLog; }
            set
            {
                elecComLog = value;
                RaisePropertyChanged("ElecComLog");
            }
        }

        /// <summary>
        /// 串口获取重量的方式
        /// </summary>
        private string getComWeightMode = "";
        /// <summary>
        /// This mode is stored separately from GetWeightStabilizeMode, and the model does not
        /// reconcile the two.
        /// </summary>
        public string GetComWeightMode
        {
            get { return getComWeightMode; }
            set { 
                getComWeightMode = value;
                RaisePropertyChanged("GetComWeightMode");
            }
        }

        /// <summary>
        /// 判定称重重量有效提示
        /// </summary>
        private string autoWeightTip = "";
        /// <summary>
        /// Declared virtual, like several settings below. A derived class that overrides the setter
        /// without calling this one also skips the notification.
        /// </summary>
        public virtual string AutoWeightTip
        {
            get { return autoWeightTip; }
            set
            {
                autoWeightTip = value;
                RaisePropertyChanged("AutoWeightTip");
            }
        }

        /// <summary>
        /// 端口为串口或者网口
        /// </summary> 
        private string portType = "";
        /// <summary>
        /// Only stored here. Changing it does not touch ElecPort or ElecIP, so values for both
        /// connection kinds can sit side by side.
        /// </summary>
        public string PortType
        {
            get { return portType; }
            set { 
                portType = value;
                RaisePropertyChanged("PortType");
            }
        }

        /// <summary>
        /// 电子秤IP
        /// </summary>
        private string elecIP = "";
        /// <summary>
        /// No address format check is made; any string, including "", is accepted.
        /// </summary>
        public string ElecIP
        {
            get { return elecIP; }
            set
            {
                elecIP = value;
                RaisePropertyChanged("ElecIP");
            }
        }


        /// <summary>
        /// 电子秤称重指令
        /// </summary>
        private string elecGetCmd = "";
        /// <summary>
        /// A third command string, independent of ElecGetWeightCom and ElecBusinessGetWeightCom.
        /// </summary>
        public string ElecGetCmd
        {
            get { return elecGetCmd; }
            set
            {
                elecGetCmd = value;
                RaisePropertyChanged("ElecGetCmd");
            }
        }

        /// <summary>
        /// 电子秤重量起始标志位  SS.AA.B1.B2...BN.ER
        /// </summary> 
        private string elecStartFlag = "";
        /// <summary>
        /// The start and end markers are separate strings, and the model does not require both to
        /// be set or to differ from each other.
        /// </summary>
        public string ElecStartFlag
        {
            get { return elecStartFlag; }
            set
            {
                elecStartFlag = value;
                RaisePropertyChanged("ElecStartFlag");
            }
        }

        /// <summary>
        /// 电子秤重量结束标志位
        /// </summary> 
        private string elecEndFlag = "";
        public string ElecEndFlag
        {
            get { return elecEndFlag; }
            set
            {
                elecEndFlag = value;
                RaisePropertyChanged("ElecEndFlag");
            }
        }

        /// <summary>
        /// 数码称类型.德码/杉川
        /// </summary>
        private string digitalScaleName = "";
        /// <summary>
        /// The only setter with a side effect. It stores the name and notifies, then sets
        /// DigitalScaleUnitVisible, so listeners see two notifications in that order.
        /// </summary>
        public string DigitalScaleName
        {
            get { return digitalScaleName; }
            set
            {
                digitalScaleName = value;
                RaisePropertyChanged("DigitalScaleName");
                // Contains is an ordinal, case-sensitive match anywhere in the name. Any of the
                // three listed substrings leads to "Visible". A null value makes Contains throw
                // NullReferenceException after the field is stored and the first notification has
                // been raised.
                if (digitalScaleName.Contains("杉川SCS"))
                {
                    DigitalScaleUnitVisible = "Visible";
                }
                else if (digitalScaleName.Contains("elasua"))
                {
                    DigitalScaleUnitVisible = "Visible";
                }
                else if (digitalScaleName.Contains("大华OACS"))
                {
                    DigitalScaleUnitVisible = "Visible";
                }
                else
                {
                    // Any other name gives "Hidden". For example, a name with none of the three
                    // substrings, or an empty string, hides the unit setting.
                    DigitalScaleUnitVisible = "Hidden";
                }
            }
        }

        /// <summary>
        /// 数码称是否支持条码查询(OACS)等
        /// </summary>
        private string digitalScaleBarCodeShow = "";
        /// <summary>
        /// A display flag held as text. Unlike DigitalScaleUnitVisible, nothing here derives it
        /// from DigitalScaleName.
        /// </summary>
        public string DigitalScaleBarCodeShow
        {
            get { return digitalScaleBarCodeShow; }
            set
            {
                digitalScaleBarCodeShow = value;
                RaisePropertyChanged("DigitalScaleBarCodeShow");
            }
        }

        /// <summary>
        /// 电子秤查询的排序方法
        /// </summary>
        private string elecDownLoadSort = "";
        public string ElecDownLoadSort
        {
            get { return elecDownLoadSort; }
            set
            {
                elecDownLoadSort = value;
                RaisePropertyChanged("ElecDownLoadSort");
            }
        }


        /// <summary>
        /// 数码称下载后查询信息是否弹窗显示
        /// </summary>
        private string queryElecAdd = "";
        /// <summary>
        /// The property carries a "b" prefix that the field lacks. The notification uses the
        /// property name "bQueryElecAdd".
        /// </summary>
        public string bQueryElecAdd
        {
            get { return queryElecAdd; }
            set { 
                queryElecAdd = value;
                RaisePropertyChanged("bQueryElecAdd");
            }
        }


        /// <summary>
        /// 经济型单位词库(PC端设置)
        /// </summary>
        private string digitalScaleUnit = "";
        /// <summary>
        /// Kept even while DigitalScaleUnitVisible is "Hidden"; hiding the unit setting does not
        /// clear this value.
        /// </summary>
        public string DigitalScaleUnit
        {
            get { return digitalScaleUnit; }
            set
            {
                digitalScaleUnit = value;
                RaisePropertyChanged("DigitalScaleUnit");
            }
        }


        /// <summary>
        /// 经济型的单位是否展示在界面 Hidden Visible
        /// </summary>
        private string digitalScaleUnitVisible = "";
        /// <summary>
        /// Normally written by the DigitalScaleName setter with the WPF Visibility member names
        /// "Visible" or "Hidden". It stays "" until DigitalScaleName is first assigned, and a
        /// direct assignment here is overwritten by the next DigitalScaleName change.
        /// </summary>
        public string DigitalScaleUnitVisible
        {
            get { return digitalScaleUnitVisible; }
            set
            {
                digitalScaleUnitVisible = value;
                RaisePropertyChanged("DigitalScaleUnitVisible");
            }
        }


        /// <summary>
        /// 经济型的条码形式  不生传预包条码还是生成预包条码(传商品货号PLU条码/6联条码/7联条码/12联条码)
        /// </summary>
        private string digitalScaleBarCodeCheck = "";
        /// <summary>
        /// The choice between barcode forms is stored as text and is not cross-checked against
        /// DigitalScaleBarCodeType or DigitalScaleBarCodeFormat.
        /// </summary>
        public string DigitalScaleBarCodeCheck
        {
            get { return digitalScaleBarCodeCheck; }
            set
            {
                digitalScaleBarCodeCheck = value;
                RaisePropertyChanged("DigitalScaleBarCodeCheck");
            }
        }



        /// <summary>
        /// 条码打印格式  12联条
        /// </summary>
        private string digitalScaleBarCodeFormat = "";
        public string DigitalScaleBarCodeFormat
        {
            get { return digitalScaleBarCodeFormat; }
            set
            {
                digitalScaleBarCodeFormat = value;
                RaisePropertyChanged("DigitalScaleBarCodeFormat");
            }
        }

        /// <summary>
        /// 经济型的条码编码格式
        /// 6位编码格式：6位编码格式，PN(4)+WU(5)+CC(2)+CS(1)
        /// 7位编码格式，PN(4)+WU(5)+CC(3)+ CS(1)
        /// 12位编码格式，PN( 4）+WU(5)+AM(5)+CC(2)+CS(1)
        /// </summary>
        private string digitalScaleBarCodeType = "";
        /// <summary>
        /// The model keeps the chosen layout only as text. It does not verify that the value names
        /// one of the layouts in the summary or agrees with the related barcode settings.
        /// </summary>
        public string DigitalScaleBarCodeType
        {
            get { return digitalScaleBarCodeType; }
            set
            {
                digitalScaleBarCodeType = value;
                RaisePropertyChanged("DigitalScaleBarCodeType");
            }
        }

        /// <summary>
        /// 电子秤下载数据格式
        /// </summary>
        private string digitalScaleBarCodeExportFormat = "";
        /// <summary>
        /// This export format is separate from DigitalScaleBarCodeFormat, so print and export
        /// formats can differ.
        /// </summary>
        public string DigitalScaleBarCodeExportFormat
        {
            get { return digitalScaleBarCodeExportFormat; }
            set { 
                digitalScaleBarCodeExportFormat = value;
                RaisePropertyChanged("DigitalScaleBarCodeExportFormat");
            }
        }


        /// <summary>
        /// 条码保留长度(6联,7联又保留商品前几位)
        /// </summary>
        private string digitalScaleBarCodeRetention = "";
        /// <summary>
        /// A length held as a string. Nothing here parses it or bounds it against the barcode
        /// length of the chosen type.
        /// </summary>
        public string DigitalScaleBarCodeRetention
        {
            get { return digitalScaleBarCodeRetention; }
            set
            {
                digitalScaleBarCodeRetention = value;
                RaisePropertyChanged("DigitalScaleBarCodeRetention");
            }
        }


        /// <summary>
        /// 同步至电子秤的促销价格类型 传哪个促销价到电子秤
        /// </summary>
        private string digitalDownPromotePrice = "";
        /// <summary>
        /// Only names which promotion price to send. The price itself comes from elsewhere, for
        /// example through the getPromotionPrice delegate.
        /// </summary>
        public string DigitalDownPromotePrice
        {
            get { return digitalDownPromotePrice; }
            set
            {
                digitalDownPromotePrice = value;
                RaisePropertyChanged("DigitalDownPromotePrice");
            }
        }

       
        /// <summary>
        /// 数码称上传文件类型(下载上加入) true写统一文件,false批量处理
        /// </summary>
        private string digitalScaleDefaultExport = "";
        /// <summary>
        /// Described in the summary as a true/false choice but stored as text, so the model accepts
        /// any string, not just two values.
        /// </summary>
        public virtual string DigitalScaleDefaultExport
        {
            get { return digitalScaleDefaultExport; }
            set { 
                digitalScaleDefaultExport = value;
                RaisePropertyChanged("DigitalScaleDefaultExport");
            }
        }

        /// <summary>
        ///PLU构成类型 true 统一下载排序,false 批量下载
        /// </summary>
        private string dgitalScalePLUType = "";
        /// <summary>
        /// The backing field name dgitalScalePLUType differs from the property name. The
        /// notification still reports "DigitalScalePLUType".
        /// </summary>
        public virtual string DigitalScalePLUType
        {
            get { return dgitalScalePLUType; }
            set { 
                dgitalScalePLUType = value;
                RaisePropertyChanged("DigitalScalePLUType");
            }
        }

        /// <summary>
        /// 电子秤称类型 OACS大华类型
        /// </summary>
        private string digitalDiaoBaoScaleType = "";
        public virtual string DigitalDiaoBaoScaleType
        {
            get { return digitalDiaoBaoScaleType; }
            set { 
                digitalDiaoBaoScaleType = value;
                RaisePropertyChanged("DigitalDiaoBaoScaleType");
            }
        }

        /// <summary>
        /// 大华端口
        /// </summary>
        private string digitalDiaoBaoPortType = "";
        /// <summary>
        /// Stored separately from PortType, so this port setting and the general one can hold
        /// different values.
        /// </summary>
        public virtual string DigitalDiaoBaoPortType
        {
            get { return digitalDiaoBaoPortType; }
            set { 
                digitalDiaoBaoPortType = value;
                RaisePropertyChanged("DigitalDiaoBaoPortType");
            }
        }

        /// <summary>
        /// 下载商品条码等于货号
        /// </summary>
        private string digitalDiaoBaoSamePLU = "";
        public virtual string DigitalDiaoBaoSamePLU
        {
            get { return digitalDiaoBaoSamePLU; }
            set { 
                digitalDiaoBaoSamePLU = value;
                RaisePropertyChanged("DigitalDiaoBaoSamePLU");
            }
        }


        /// <summary>
        /// 选择负码条码Type
        /// </summary>
        private string digitalScaleBarSelType = "";
        /// <summary>
        /// The selected type and DigitalScaleBarCodeId below are set independently; choosing a type
        /// does not update the id.
        /// </summary>
        public string DigitalScaleBarSelType
        {
            get { return digitalScaleBarSelType; }
            set { 
                digitalScaleBarSelType = value;
                RaisePropertyChanged("DigitalScaleBarSelType");
            }
        }

        /// <summary>
        /// 负码条码TypeId
        /// </summary>
        private string digitalScaleBarCodeId = "";
        public string DigitalScaleBarCodeId
        {
            get { return digitalScaleBarCodeId; }
            set { 
                digitalScaleBarCodeId = value;
                RaisePropertyChanged("DigitalScaleBarCodeId");
            }
        }


        /// <summary>
        /// 电子秤金额上传精确位数
        /// </summary>
        private string digitalScaleAmountPrecision = "";
        /// <summary>
        /// The four precision settings are separate strings with no shared range check. A value
        /// such as "2" is stored as text, and nothing here parses it into a digit count.
        /// </summary>
        public virtual string DigitalScaleAmountPrecision
        {
            get { return digitalScaleAmountPrecision; }
            set { 
                digitalScaleAmountPrecision = value;
                RaisePropertyChanged("DigitalScaleAmountPrecision");
            }
        }

        /// <summary>
        /// 电子秤价格上传精确位数
        /// </summary>
        private string digitalScalePricePrecision ="";
        public virtual string DigitalScalePricePrecision
        {
            get { return digitalScalePricePrecision; }
            set { 
                digitalScalePricePrecision = value;
                RaisePropertyChanged("DigitalScalePricePrecision");
            }
        }

        /// <summary>
        /// 电子秤数量上传精确位数
        /// </summary>
        private string digitalScaleNumsPrecision = "";
        public virtual string DigitalScaleNumsPrecision
        {
            get { return digitalScaleNumsPrecision; }
            set { 
                digitalScaleNumsPrecision = value;
                RaisePropertyChanged("DigitalScaleNumsPrecision");
            }
        }

        /// <summary>
        /// 电子秤重量上传精确位数
        /// </summary>
        private string digitalScaleWeightPrecision = "";
        public virtual string DigitalScaleWeightPrecision
        {
            get { return digitalScaleWeightPrecision; }
            set { 
                digitalScaleWeightPrecision = value;
                RaisePropertyChanged("DigitalScaleWeightPrecision");
            }
        }


        /// <summary>
        /// 电子秤获取重量的方式
        /// </summary>
        private string getWeightStabilizeMode = "";
        /// <summary>
        /// A virtual mode setting distinct from GetComWeightMode; neither setter reads or changes
        /// the other.
        /// </summary>
        public virtual string GetWeightStabilizeMode
        {
            get { return getWeightStabilizeMode; }
            set
            {
                getWeightStabilizeMode = value;
                RaisePropertyChanged("GetWeightStabilizeMode");
            }
        }

        /// <summary>
        /// 负毛皮
        /// </summary>
        private string decTareWeightMode = "";
        /// <summary>
        /// The tare handling mode is kept as text only; the model applies no tare value itself.
        /// </summary>
        public virtual string DecTareWeightMode
        {
            get { return decTareWeightMode; }
            set
            {
                decTareWeightMode = value;
                RaisePropertyChanged("DecTareWeightMode");
            }
        }

        /// <summary>
        /// 自动开始下载数据
        /// </summary>
        private string autoStartDownLoad = "";
        /// <summary>
        /// Holds a flag as text; the model does not limit it to any pair of values such as "true"
        /// and "false".
        /// </summary>
        public virtual string bAutoStartDownLoad
        {
            get { return autoStartDownLoad; }
            set { 
                autoStartDownLoad = value;
                RaisePropertyChanged("bAutoStartDownLoad");
            }
        }

        #endregion


        #region 其他功能设置
        private string zmWinTitle = "";
        /// <summary>
        /// The notification uses the property's casing "ZMWinTitle", which differs from the field
        /// zmWinTitle.
        /// </summary>
        public string ZMWinTitle
        {
            get { return zmWinTitle; }
            set { 
                zmWinTitle = value;
                RaisePropertyChanged("ZMWinTitle");
            }
        }


        /// <summary>
        /// 下载包括路径
        /// </summary>
        private string exportPathFreeSet = "";
        /// <summary>
        /// Stored as text like the other "b" settings; no path is kept or checked here.
        /// </summary>
        public virtual string bExportPathFreeSet
        {
            get { return exportPathFreeSet; }
            set { 
                exportPathFreeSet = value;
                RaisePropertyChanged("bExportPathFreeSet");
            }
        }

        /// <summary>
        /// 开机启动自动初始化电子秤(标示打开任务启动管理的开机启动) 
        /// </summary>
        private string isStartingUp = "";
        /// <summary>
        /// The startup flag is a string rather than a bool. Setting it only records the choice and
        /// does nothing with the system startup list.
        /// </summary>
        public string IsStartingUp
        {
            get { return isStartingUp; }
            set
            {
                isStartingUp = value;
                RaisePropertyChanged("IsStartingUp");
            }
        }
        /// <summary>
        /// 开启验证Bit(库存检查等)
        /// </summary>

        private string startCheckBit = "";
        /// <summary>
        /// The property carries a "b" prefix while the field startCheckBit does not. Listeners
        /// receive "bStartCheckBit".
        /// </summary>
        public string bStartCheckBit
        {
            get { return startCheckBit; }
            set { 
                startCheckBit = value;
                RaisePropertyChanged("bStartCheckBit");
            }
        }


        /// <summary>
        /// Plu编码长度不限制5位
        /// </summary>

        private string plUCodeNotLimit5 = "";
        /// <summary>
        /// Virtual and stored as text. Nothing here enforces or lifts any PLU length limit; it only
        /// records the setting.
        /// </summary>
        public virtual string PLUCodeNotLimit5
        {
            get { return plUCodeNotLimit5; }
            set { 
                plUCodeNotLimit5 = value;
                RaisePropertyChanged("PLUCodeNotLimit5");
            }
        }


        /// <summary>
        /// 是否开启电子秤单位转换(is true: kg->lb)
        /// </summary>
        private string elecCovertUnit = "" ;
        /// <summary>
        /// Only a flag. No conversion happens in this model, and WeightUnit is left unchanged when
        /// it is set.
        /// </summary>
        public virtual string bElecCovertUnit
        {
            get { return elecCovertUnit; }
            set { 
                elecCovertUnit = value;
                RaisePropertyChanged("bElecCovertUnit");
            }
        }

        /// <summary>
        /// 自动关闭检测弹窗
        /// </summary>
        private string autoCloseTip = "";
        /// <summary>
        /// The flag is stored and notified like the others; no timer or dialog logic exists in this
        /// class.
        /// </summary>
        public virtual string bAutoCloseTip
        {
            get { return autoCloseTip; }
            set { 
                autoCloseTip = value;
                RaisePropertyChanged("bAutoCloseTip");
            }
        }

        /// <summary>
        /// 小数点保留几位为负
        /// </summary>
        private string minToNotify = "";
        /// <summary>
        /// Held as a string with no numeric parsing, so "" and non-numeric text are accepted as is.
        /// </summary>
        public virtual string MinToNotify
        {
            get { return minToNotify; }
            set { 
                minToNotify = value;
                RaisePropertyChanged("MinToNotify");
            }
        }


        /// <summary>
        /// 保存下载记录标志(导出后标记已下载活跃)
        /// </summary>
        private string writeDownLoadLog = "";
        /// <summary>
        /// Recording happens outside this model; setting the flag writes no log by itself.
        /// </summary>
        public virtual string bWriteDownLoadLog
        {
            get { return writeDownLoadLog; }
            set { 
                writeDownLoadLog = value;
                RaisePropertyChanged("bWriteDownLoadLog");
            }
        }


        /// <summary>
        /// 启用特卖品下柜flag不下载
        /// </summary>
        private string startSpecDownFlag = "";
        /// <summary>
        /// Another text flag. Its value does not affect any other property here.
        /// </summary>
        public virtual string bStartSpecDownFlag
        {
            get { return startSpecDownFlag; }
            set { 
                startSpecDownFlag = value;
                RaisePropertyChanged("bStartSpecDownFlag");
            }
        }
        #endregion


        /// <summary>
        /// The signature for a promotion-price lookup: it takes one product DTO and returns the
        /// promotion price model.
        /// </summary>
        public delegate ElecDonwPromitonPriceModel DelegateGetPromotionPrice(t_bi_productDto product);
        /// <summary>
        /// Null until a host assigns it, and invoking it while null throws NullReferenceException,
        /// so callers must check first. As a public field, replacing it raises no change
        /// notification, unlike the properties above.
        /// </summary>
        public DelegateGetPromotionPrice getPromotionPrice = null;

    }
}
