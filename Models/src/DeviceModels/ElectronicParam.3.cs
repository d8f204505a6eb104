/*
 * Holds scale and barcode-scale settings as a bindable object. Every value is kept as a string,
 * including numeric and yes/no values, and each setter stores the value and then calls
 * RaisePropertyChanged with the property's name. Nothing is parsed or validated here. The one link
 * between settings is the DigitalScaleName setter, which recomputes DigitalScaleUnitVisible from
 * the new name. A caller-supplied delegate field lets other code plug in a lookup from a product
 * DTO to an ElecDonwPromitonPriceModel, the plain promotion-price holder declared after the class.
 */
using System;
using Models.DtoModels;

namespace Models.DeviceModels
{
    /// <summary>
    /// Formatters that honour this attribute work on fields rather than properties. So the private
    /// backing fields and the public getPromotionPrice delegate field are what get written, not the
    /// property getters.
    /// </summary>
    [Serializable]
    public class ElectronicParam : NotificationObject
    {
        /// <summary>
        /// Signature for a promotion-price lookup: it takes one product DTO and returns a model
        /// carrying a price and optional begin and end times. Nothing in this class supplies an
        /// implementation or calls one.
        /// </summary>
        public delegate ElecDonwPromitonPriceModel DelegateGetPromotionPrice(t_bi_productDto product);

        /// <summary>
        /// A public field, not a property, so replacing it raises no change notification. It stays
        /// null until something assigns it, so check for null (or use ?.Invoke) before calling it.
        /// </summary>
        public DelegateGetPromotionPrice getPromotionPrice;

        /// <summary>
        /// 电脑衡名称
        /// </summary>
        private string _ElecName = "Y";
        /// <summary>
        /// 电脑衡名称
        /// </summary>
        public string ElecName
        {
            get { return _ElecName; }
            // Setters in this class do not compare old and new values, so assigning an unchanged
            // value still raises a notification. The literal passed to RaisePropertyChanged is not
            // checked by the compiler and must be kept equal to the property name by hand if the
            // property is renamed.
            set
            {
                _ElecName = value;
                RaisePropertyChanged("ElecName");
            }
        }

        /// <summary>
        /// 电脑衡通讯端口
        /// </summary>
        private string _ElecPort = "scale.example";
        /// <summary>
        /// 电脑衡通讯端口
        /// </summary>
        public string ElecPort
        {
            get { return _ElecPort; }
            set
            {
                _ElecPort = value;
                RaisePropertyChanged("ElecPort");
            }
        }

        /// <summary>
        /// 电脑衡通讯波特率
        /// </summary>
        private string _ElecBaud = "它@信";
        /// <summary>
        /// 电脑衡通讯波特率
        /// </summary>
        public string ElecBaud
        {
            get { return _ElecBaud; }
            // The baud rate is held as text, not as a number. Any code that needs a number must
            // convert it and cope with text that does not parse, because this setter accepts any
            // string.
            set
            {
                _ElecBaud = value;
                RaisePropertyChanged("ElecBaud");
            }
        }

        /// <summary>
        /// 电脑衡单位
        /// </summary>
        private string _WeightUnit = "kg";
        /// <summary>
        /// 电脑衡单位
        /// </summary>
        public string WeightUnit
        {
            get { return _WeightUnit; }
            set
            {
                _WeightUnit = value;
                RaisePropertyChanged("WeightUnit");
            }
        }

        /// <summary>
        /// 电脑衡自动重量
        /// </summary>
        private string _WeightAuto = "LP";
        /// <summary>
        /// 电脑衡自动重量
        /// </summary>
        public string WeightAuto
        {
            get { return _WeightAuto; }
            set
            {
                _WeightAuto = value;
                RaisePropertyChanged("WeightAuto");
            }
        }

        /// <summary>
        /// 电脑衡自动重量段
        /// </summary>
        private string _WeightAutoIntev = "0";
        /// <summary>
        /// 电脑衡自动重量段
        /// </summary>
        public string WeightAutoIntev
        {
            get { return _WeightAutoIntev; }
            set
            {
                _WeightAutoIntev = value;
                RaisePropertyChanged("WeightAutoIntev");
            }
        }

        /// <summary>
        /// 电脑衡固定加量
        /// </summary>
        private string _WeightAdd = "0";
        /// <summary>
        /// 电脑衡固定加量
        /// </summary>
        public string  WeightAdd
        {
            get { return _WeightAdd; }
            // The fixed addition defaults to "0" but is still text. It has to be parsed before it
            // can be added to a weight, and the setter does not reject a value that will not
            // parse.
            set
            {
                _WeightAdd = value;
                RaisePropertyChanged("WeightAdd");
            }
        }

        /// <summary>
        /// 电脑衡初始化DLL
        /// </summary>
        private string _ElecInitDLL = "ft9thAteSN2hAB9bT77m9w==";
        /// <summary>
        /// 电脑衡初始化DLL
        /// </summary>
        public string ElecInitDLL
        {
            get { return _ElecInitDLL; }
            // The default is an opaque string that is stored and returned unchanged. This class
            // neither interprets nor checks it.
            set
            {
                _ElecInitDLL = value;
                RaisePropertyChanged("ElecInitDLL");
            }
        }

        /// <summary>
        /// 电脑衡初始化DLL
        /// </summary>
        private string _ElecGetWeightCom = "        取一重QThelk_R[)等%";
        /// <summary>
        /// 电脑衡初始化DLL
        /// </summary>
        public string ElecGetWeightCom
        {
            get { return _ElecGetWeightCom; }
            // Starts with the same default string as ElecBusinessGetWeightCom, but the two fields
            // are separate. Changing one leaves the other as it was.
            set
            {
                _ElecGetWeightCom = value;
                RaisePropertyChanged("ElecGetWeightCom");
            }
        }

        /// <summary>
        /// 电脑衡取重兼容调用方式
        /// </summary>
        private string _ElecBusinessGetWeightCom = "        取一重QThelk_R[)等%";
        /// <summary>
        /// 电脑衡取重兼容调用方式
        /// </summary>
        public string ElecBusinessGetWeightCom
        {
            get { return _ElecBusinessGetWeightCom; }
            set
            {
                _ElecBusinessGetWeightCom = value;
                RaisePropertyChanged("ElecBusinessGetWeightCom");
            }
        }

        /// <summary>
        /// 电脑衡初始化Log
        /// </summary>
        private string _ElecComLog = "5507";
        /// <summary>
        /// 电脑衡初始化Log
        /// </summary>
        public string ElecComLog
        {
            get { return _ElecComLog; }
            set
            {
                _ElecComLog = value;
                RaisePropertyChanged("ElecComLog");
            }
        }

        /// <summary>
        /// 取重模式 0:同步 1:异步
        /// </summary>
        private string _GetComWeightMode = "0";
        /// <summary>
        /// 取重模式 0:同步 1:异步
        /// </summary>
        public string GetComWeightMode
        {
            get { return _GetComWeightMode; }
            // The field's comment describes only "0" and "1", yet the setter accepts any string.
            // Code that branches on this value needs a fallback for anything else.
            set
            {
                _GetComWeightMode = value;
                RaisePropertyChanged("GetComWeightMode");
            }
        }

        /// <summary>
        /// 重量提示
        /// </summary>
        private string _AutoWeightTip = "用下面的重量";
        /// <summary>
        /// 重量提示
        /// </summary>
        public virtual string AutoWeightTip
        {
            get { return _AutoWeightTip; }
            // This property is virtual, as are several below. An override that does not call the
            // base setter skips both the field store and the change notification.
            set
            {
                _AutoWeightTip = value;
                RaisePropertyChanged("AutoWeightTip");
            }
        }

        /// <summary>
        /// 电脑衡PORT类型
        /// </summary>
        private string _PortType = "它@信";
        /// <summary>
        /// 电脑衡PORT类型
        /// </summary>
        public string PortType
        {
            get { return _PortType; }
            set
            {
                _PortType = value;
                RaisePropertyChanged("PortType");
            }
        }

        /// <summary>
        /// 电脑衡IP
        /// </summary>
        private string _ElecIP = "192.168.1.1";
        /// <summary>
        /// 电脑衡IP
        /// </summary>
        public string ElecIP
        {
            get { return _ElecIP; }
            // The address is kept as plain text. Nothing here parses or validates it, so malformed
            // input is stored exactly as given.
            set
            {
                _ElecIP = value;
                RaisePropertyChanged("ElecIP");
            }
        }

        /// <summary>
        /// 电脑衡获取重量命令
        /// </summary>
        private string _ElecGetCmd = "";
        /// <summary>
        /// 电脑衡获取重量命令
        /// </summary>
        public string ElecGetCmd
        {
            get { return _ElecGetCmd; }
            // This value, ElecStartFlag and ElecEndFlag all default to empty strings and are
            // stored verbatim. This class does no escaping or conversion to bytes on them.
            set
            {
                _ElecGetCmd = value;
                RaisePropertyChanged("ElecGetCmd");
            }
        }

        /// <summary>
        /// 电脑衡开始符
        /// </summary>
        private string _ElecStartFlag = "";
        /// <summary>
        /// 电脑衡开始符
        /// </summary>
        public string ElecStartFlag
        {
            get { return _ElecStartFlag; }
            set
            {
                _ElecStartFlag = value;
                RaisePropertyChanged("ElecStartFlag");
            }
        }

        /// <summary>
        /// 电脑衡结束符
        /// </summary>
        private string _ElecEndFlag = "";
        /// <summary>
        /// 电脑衡结束符
        /// </summary>
        public string ElecEndFlag
        {
            get { return _ElecEndFlag; }
            set
            {
                _ElecEndFlag = value;
                RaisePropertyChanged("ElecEndFlag");
            }
        }

        /// <summary>
        /// 电脑秤名称
        /// </summary>
        private string _DigitalScaleName = "正峰";
        /// <summary>
        /// 电脑秤名称
        /// </summary>
        public string DigitalScaleName
        {
            get { return _DigitalScaleName; }
            // The new name is stored and announced before the unit visibility is recomputed. A
            // null value therefore throws NullReferenceException from Contains after the store and
            // notification have already happened, leaving DigitalScaleUnitVisible unchanged.
            set
            {
                _DigitalScaleName = value;
                RaisePropertyChanged("DigitalScaleName");

                // These are ordinal, case-sensitive substring tests, so one of the three names
                // appearing anywhere in the value is enough. The default name contains none of
                // them, so it yields "显示". That matches the _DigitalScaleUnitVisible default,
                // which is the only thing keeping the two defaults consistent, because field
                // initializers bypass this setter.
                if (_DigitalScaleName.Contains("得实") || _DigitalScaleName.Contains("子美联") ||
                    _DigitalScaleName.Contains("得意"))
                {
                    // Assigns through the DigitalScaleUnitVisible property rather than its field,
                    // so listeners receive a second notification for that property after the one
                    // for DigitalScaleName.
                    DigitalScaleUnitVisible = "不显示";
                }
                else
                {
                    // Any name that matches none of the three resets the value to "显示". So a value
                    // set directly on DigitalScaleUnitVisible is overwritten the next time
                    // DigitalScaleName is assigned.
                    DigitalScaleUnitVisible = "显示";
                }
            }
        }

        /// <summary>
        /// 电脑秤是否显示条码
        /// </summary>
        private string _DigitalScaleBarCodeShow = "";
        /// <summary>
        /// 电脑秤是否显示条码
        /// </summary>
        public string DigitalScaleBarCodeShow
        {
            get { return _DigitalScaleBarCodeShow; }
            set
            {
                _DigitalScaleBarCodeShow = value;
                RaisePropertyChanged("DigitalScaleBarCodeShow");
            }
        }

        /// <summary>
        /// 电脑秤下载顺序
        /// </summary>
        private string _ElecDownLoadSort = "";
        /// <summary>
        /// 电脑秤下载顺序
        /// </summary>
        public string ElecDownLoadSort
        {
            get { return _ElecDownLoadSort; }
            set
            {
                _ElecDownLoadSort = value;
                RaisePropertyChanged("ElecDownLoadSort");
            }
        }

        /// <summary>
        /// 是否查询电子秤不允许维护商品
        /// </summary>
        private string _bQueryElecAdd = "";
        /// <summary>
        /// 是否查询电子秤不允许维护商品
        /// </summary>
        public string bQueryElecAdd
        {
            get { return _bQueryElecAdd; }
            set
            {
                _bQueryElecAdd = value;
                RaisePropertyChanged("bQueryElecAdd");
            }
        }

        /// <summary>
        /// 电子秤重量单位
        /// </summary>
        private string _DigitalScaleUnit = "kg";
        /// <summary>
        /// 电子秤重量单位
        /// </summary>
        public string DigitalScaleUnit
        {
            get { return _DigitalScaleUnit; }
            // Defaults to "kg" like WeightUnit, but the fields are independent. Changing one does
            // not update the other.
            set
            {
                _DigitalScaleUnit = value;
                RaisePropertyChanged("DigitalScaleUnit");
            }

        }

        /// <summary>
        /// 电子秤单位显示
        /// </summary>
        private string _DigitalScaleUnitVisible = "显示";
        /// <summary>
        /// 电子秤单位显示
        /// </summary>
        public string DigitalScaleUnitVisible
        {
            get { return _DigitalScaleUnitVisible; }
            // Receives "显示" or "不显示" when set from the DigitalScaleName setter, but its own setter
            // accepts any string. It does not feed back into DigitalScaleName.
            set
            {
                _DigitalScaleUnitVisible = value;
                RaisePropertyChanged("DigitalScaleUnitVisible");
            }
        }

        /// <summary>
        /// 电子秤是否校验条码
        /// </summary>
        private string _DigitalScaleBarCodeCheck = "";
        /// <summary>
        /// 电子秤是否校验条码
        /// </summary>
        public string DigitalScaleBarCodeCheck
        {
            get { return _DigitalScaleBarCodeCheck; }
            set
            {
                _DigitalScaleBarCodeCheck = value;
                RaisePropertyChanged("DigitalScaleBarCodeCheck");
            }
        }

        /// <summary>
        /// 电子秤条码模板
        /// </summary>
        private string _DigitalScaleBarCodeFormat = "X";
        /// <summary>
        /// 电子秤条码模板
        /// </summary>
        public string DigitalScaleBarCodeFormat
        {
            get { return _DigitalScaleBarCodeFormat; }
            set
            {
                _DigitalScaleBarCodeFormat = value;
                RaisePropertyChanged("DigitalScaleBarCodeFormat");
            }
        }

        /// <summary>
        /// 电子秤条码类型
        /// </summary>
        private string _DigitalScaleBarCodeType = "XXXXX";
        /// <summary>
        /// 电子秤条码类型
        /// </summary>
        public string DigitalScaleBarCodeType
        {
            get { return _DigitalScaleBarCodeType; }
            set
            {
                _DigitalScaleBarCodeType = value;
                RaisePropertyChanged("DigitalScaleBarCodeType");
            }
        }

        /// <summary>
        /// 电子秤条码导出格式
        /// </summary>
        private string _DigitalScaleBarCodeExportFormat = "";
        /// <summary>
        /// 电子秤条码导出格式
        /// </summary>
        public string DigitalScaleBarCodeExportFormat
        {
            get { return _DigitalScaleBarCodeExportFormat; }
            set
            {
                _DigitalScaleBarCodeExportFormat = value;
                RaisePropertyChanged("DigitalScaleBarCodeExportFormat");
            }
        }

        /// <summary>
        /// 电子秤条码保留位数
        /// </summary>
        private string _DigitalScaleBarCodeRetention = "0";
        /// <summary>
        /// 电子秤条码保留位数
        /// </summary>
        public string DigitalScaleBarCodeRetention
        {
            get { return _DigitalScaleBarCodeRetention; }
            set
            {
                _DigitalScaleBarCodeRetention = value;
                RaisePropertyChanged("DigitalScaleBarCodeRetention");
            }
        }

        /// <summary>
        /// 电子秤下载促销价格
        /// </summary>
        private string _DigitalDownPromotePrice = "是";
        /// <summary>
        /// 电子秤下载促销价格
        /// </summary>
        public string DigitalDownPromotePrice
        {
            get { return _DigitalDownPromotePrice; }
            // Yes is written as "是" rather than "True". Compare the text directly, because
            // bool.Parse would throw FormatException on this default.
            set
            {
                _DigitalDownPromotePrice = value;
                RaisePropertyChanged("DigitalDownPromotePrice");
            }
        }

        /// <summary>
        /// 电子秤不下载的商品类型,指定代码的商品类型不下载   used 已启用
        /// </summary>
        private string _DigitalScaleDefaultExport = "";
        /// <summary>
        /// 电子秤不下载的商品类型,指定代码的商品类型不下载   used 已启用
        /// </summary>
        public virtual string DigitalScaleDefaultExport
        {
            get { return _DigitalScaleDefaultExport; }
            // Kept as a single string. No splitting into individual type codes happens in this
            // class.
            set
            {
                _DigitalScaleDefaultExport = value;
                RaisePropertyChanged("DigitalScaleDefaultExport");
            }
        }

        /// <summary>
        /// 不导出电子秤的是否钱箱商品
        /// </summary>
        private string _DigitalScalePLUType = "是";
        /// <summary>
        /// 不导出电子秤的是否钱箱商品
        /// </summary>
        public virtual string DigitalScalePLUType
        {
            get { return _DigitalScalePLUType; }
            set
            {
                _DigitalScalePLUType = value;
                RaisePropertyChanged("DigitalScalePLUType");
            }
        }

        /// <summary>
        /// 电子秤店号
        /// </summary>
        private string _DigitalDiaoBaoScaleType = "001";
        /// <summary>
        /// 电子秤店号
        /// </summary>
        public virtual string DigitalDiaoBaoScaleType
        {
            get { return _DigitalDiaoBaoScaleType; }
            // The default "001" keeps its leading zeros only while it stays text. Converting it to
            // a number would turn it into 1.
            set
            {
                _DigitalDiaoBaoScaleType = value;
                RaisePropertyChanged("DigitalDiaoBaoScaleType");
            }
        }

        /// <summary>
        /// 蝶秤通讯端口
        /// </summary>
        private string _DigitalDiaoBaoPortType = "电脑秤";
        /// <summary>
        /// 蝶秤通讯端口
        /// </summary>
        public virtual string DigitalDiaoBaoPortType
        {
            get { return _DigitalDiaoBaoPortType; }
            set
            {
                _DigitalDiaoBaoPortType = value;
                RaisePropertyChanged("DigitalDiaoBaoPortType");
            }
        }

        /// <summary>
        /// 电子秤不导出商品中是否重复的条码名称
        /// </summary>
        private string _DigitalDiaoBaoSamePLU = "J";
        /// <summary>
        /// 电子秤不导出商品中是否重复的条码名称
        /// </summary>
        public virtual string DigitalDiaoBaoSamePLU
        {
            get { return _DigitalDiaoBaoSamePLU; }
            set
            {
                _DigitalDiaoBaoSamePLU = value;
                RaisePropertyChanged("DigitalDiaoBaoSamePLU");
            }
        }

        /// <summary>
        /// 电子秤条码选择模式 0:选择电子秤政策 1:选择商品用码工具
        /// </summary>
        private string _DigitalScaleBarSelType = "0";
        /// <summary>
        /// 电子秤条码选择模式 0:选择电子秤政策 1:选择商品用码工具
        /// </summary>
        public string DigitalScaleBarSelType
        {
            get { return _DigitalScaleBarSelType; }
            // Switching modes does not clear DigitalScaleBarCodeId. The stored policy ID survives
            // a change to "1" and back.
            set
            {
                _DigitalScaleBarSelType = value;
                RaisePropertyChanged("DigitalScaleBarSelType");
            }
        }

        /// <summary>
        /// 电子秤条码政策ID
        /// </summary>
        private string _DigitalScaleBarCodeId = "";
        /// <summary>
        /// 电子秤条码政策ID
        /// </summary>
        public string DigitalScaleBarCodeId
        {
            get { return _DigitalScaleBarCodeId; }
            set
            {
                _DigitalScaleBarCodeId = value;
                RaisePropertyChanged("DigitalScaleBarCodeId");
            }
        }

        /// <summary>
        /// 电子秤小数金额点位数
        /// </summary>
        private string _DigitalScaleAmountPrecision = "2";
        /// <summary>
        /// 电子秤小数金额点位数
        /// </summary>
        public virtual string DigitalScaleAmountPrecision
        {
            get { return _DigitalScaleAmountPrecision; }
            // Amount precision defaults to "2", numeric-count precision to "0" and weight
            // precision to "3", all as text.
            set
            {
                _DigitalScaleAmountPrecision = value;
                RaisePropertyChanged("DigitalScaleAmountPrecision");
            }
        }

        /// <summary>
        /// 电子秤小数价格点位数
        /// </summary>
        private string _DigitalScalePricePrecision = "";
        /// <summary>
        /// 电子秤小数价格点位数
        /// </summary>
        public virtual string DigitalScalePricePrecision
        {
            get { return _DigitalScalePricePrecision; }
            // Unlike its sibling precision settings, this one defaults to an empty string.
            // int.Parse would throw on that, so readers need TryParse or a fallback.
            set
            {
                _DigitalScalePricePrecision = value;
                RaisePropertyChanged("DigitalScalePricePrecision");
            }
        }

        /// <summary>
        /// 电子秤小数数量点位数
        /// </summary>
        private string _DigitalScaleNumsPrecision = "0";
        /// <summary>
        /// 电子秤小数数量点位数
        /// </summary>
        public virtual string DigitalScaleNumsPrecision
        {
            get { return _DigitalScaleNumsPrecision; }
            set
            {
                _DigitalScaleNumsPrecision = value;
                RaisePropertyChanged("DigitalScaleNumsPrecision");
            }
        }

        /// <summary>
        /// 电子秤小数重量点位数
        /// </summary>
        private string _DigitalScaleWeightPrecision = "3";
        /// <summary>
        /// 电子秤小数重量点位数
        /// </summary>
        public virtual string DigitalScaleWeightPrecision
        {
            get { return _DigitalScaleWeightPrecision; }
            set
            {
                _DigitalScaleWeightPrecision = value;
                RaisePropertyChanged("DigitalScaleWeightPrecision");
            }
        }

        /// <summary>
        /// 取重度稳定性 0:立即返回最近一次的取重 1:稳定才返回
        /// </summary>
        private string _GetWeightStabilizeMode = "0";
        /// <summary>
        /// 取重度稳定性 0:立即返回最近一次的取重 1:稳定才返回
        /// </summary>
        public virtual string GetWeightStabilizeMode
        {
            get { return _GetWeightStabilizeMode; }
            // Uses the same "0"/"1" text scheme as GetComWeightMode but is stored separately.
            // Neither setting constrains the other.
            set
            {
                _GetWeightStabilizeMode = value;
                RaisePropertyChanged("GetWeightStabilizeMode");
            }
        }

        /// <summary>
        /// 皮色默认重量模式
        /// </summary>
        private string _DecTareWeightMode = "0";
        /// <summary>
        /// 皮色默认重量模式
        /// </summary>
        public virtual string DecTareWeightMode
        {
            get { return _DecTareWeightMode; }
            set
            {
                _DecTareWeightMode = value;
                RaisePropertyChanged("DecTareWeightMode");
            }
        }

        /// <summary>
        /// 开机时自动开始下载
        /// </summary>
        private string _bAutoStartDownLoad = "是";
        /// <summary>
        /// 开机时自动开始下载
        /// </summary>
        public virtual string bAutoStartDownLoad
        {
            get { return _bAutoStartDownLoad; }
            // Yes/no here is "是", while IsStartingUp uses "False" and several other flags use
            // "0"/"1". Each flag has to be read with its own encoding.
            set
            {
                _bAutoStartDownLoad = value;
                RaisePropertyChanged("bAutoStartDownLoad");
            }
        }

        /// <summary>
        /// 主窗体标题
        /// </summary>
        private string _ZMWinTitle = "";
        /// <summary>
        /// 主窗体标题
        /// </summary>
        public string ZMWinTitle
        {
            get { return _ZMWinTitle; }
            set
            {
                _ZMWinTitle = value;
                RaisePropertyChanged("ZMWinTitle");
            }
        }

        /// <summary>
        /// 电子秤下载时允许导出非台位的商品的路径
        /// </summary>
        private string _bExportPathFreeSet = "压|机:DATAEXTEND.DBF:,费|机:存费:";
        /// <summary>
        /// 电子秤下载时允许导出非台位的商品的路径
        /// </summary>
        public virtual string bExportPathFreeSet
        {
            get { return _bExportPathFreeSet; }
            // The default packs several entries into one string. This class stores it whole and
            // does no splitting on its separators.
            set
            {
                _bExportPathFreeSet = value;
                RaisePropertyChanged("bExportPathFreeSet");
            }
        }

        /// <summary>
        /// 是否开机启动
        /// </summary>
        private string _IsStartingUp = "False";
        /// <summary>
        /// 是否开机启动
        /// </summary>
        public string IsStartingUp
        {
            // Holds "False" as text. bool.Parse accepts this default and its "True" counterpart
            // without regard to case, which is not true of the "是"/"否" flags.
            get { return _IsStartingUp; }
            set
            {
                _IsStartingUp = value;
                RaisePropertyChanged("IsStartingUp");
            }
        }

        /// <summary>
        /// 电子秤是否需取重才能交易
        /// </summary>
        private string _bStartCheckBit = "请取重";
        /// <summary>
        /// 电子秤是否需取重才能交易
        /// </summary>
        public string bStartCheckBit
        {
            get { return _bStartCheckBit; }
            // Despite the b prefix, the default is a prompt sentence rather than "0"/"1" or
            // "是"/"否". It cannot be read as a yes/no flag without its own rule.
            set
            {
                _bStartCheckBit = value;
                RaisePropertyChanged("bStartCheckBit");
            }
        }

        /// <summary>
        /// 电子秤5位码下载
        /// </summary>
        private string _PLUCodeNotLimit5 = "1000";
        /// <summary>
        /// 电子秤5位码下载
        /// </summary>
        public virtual string PLUCodeNotLimit5
        {
            get { return _PLUCodeNotLimit5; }
            set
            {
                _PLUCodeNotLimit5 = value;
                RaisePropertyChanged("PLUCodeNotLimit5");
            }
        }

        /// <summary>
        /// 电子秤是否启用单位换算
        /// </summary>
        private string _bElecCovertUnit = "1";
        /// <summary>
        /// 电子秤是否启用单位换算
        /// </summary>
        public virtual string bElecCovertUnit
        {
            get { return _bElecCovertUnit; }
            // This flag, bWriteDownLoadLog and bStartSpecDownFlag use "1" and "0" as text.
            // bAutoCloseTip, just below, uses "否" instead.
            set
            {
                _bElecCovertUnit = value;
                RaisePropertyChanged("bElecCovertUnit");
            }
        }

        /// <summary>
        /// 电子秤是否自动关闭
        /// </summary>
        private string _bAutoCloseTip = "否";
        /// <summary>
        /// 电子秤是否自动关闭
        /// </summary>
        public virtual string bAutoCloseTip
        {
            get { return _bAutoCloseTip; }
            set
            {
                _bAutoCloseTip = value;
                RaisePropertyChanged("bAutoCloseTip");
            }
        }

        /// <summary>
        /// 电子秤是否自动关闭
        /// </summary>
        private string _MinToNotify = "0";
        /// <summary>
        /// 电子秤是否自动关闭
        /// </summary>
        public virtual string MinToNotify
        {
            get { return _MinToNotify; }
            // Shares its summary text with bAutoCloseTip, but it is a separate field whose default
            // is "0". Setting one leaves the other untouched.
            set
            {
                _MinToNotify = value;
                RaisePropertyChanged("MinToNotify");
            }
        }

        /// <summary>
        /// 电子秤下载是否保存下载日志
        /// </summary>
        private string _bWriteDownLoadLog = "1";
        /// <summary>
        /// 电子秤下载是否保存下载日志
        /// </summary>
        public virtual string bWriteDownLoadLog
        {
            get { return _bWriteDownLoadLog; }
            set
            {
                _bWriteDownLoadLog = value;
                RaisePropertyChanged("bWriteDownLoadLog");
            }
        }

        /// <summary>
        /// 是否开启指定电子秤下载
        /// </summary>
        private string _bStartSpecDownFlag = "0";
        /// <summary>
        /// 是否开启指定电子秤下载
        /// </summary>
        public virtual string bStartSpecDownFlag
        {
            get { return _bStartSpecDownFlag; }
            set
            {
                _bStartSpecDownFlag = value;
                RaisePropertyChanged("bStartSpecDownFlag");
            }
        }

    }

    /// <summary>
    /// A plain holder. It does not derive from NotificationObject and raises no notifications. It
    /// also lacks [Serializable], so a formatter that requires the attribute rejects it even though
    /// ElectronicParam carries it.
    /// </summary>
    public class ElecDonwPromitonPriceModel
    {
        /// <summary>
        /// When no price is assigned, decimal defaults to 0, so an unset price cannot be told apart
        /// from an explicit zero.
        /// </summary>
        private decimal _promPrice;

        public decimal promPrice
        {
            get
            {
                return _promPrice;
            }
            set
            {
                _promPrice = value;
            }
        }

        /// <summary>
        /// Either time can be null. Nothing checks that the begin time comes before the end time.
        /// </summary>
        private DateTime? _promBeginTime;


        public DateTime? promBeginTime
        {
            get
            {
                return _promBeginTime;
            }
            set
            {
                _promBeginTime = value;
            }
        }

        private DateTime? _promEndTime;


        /// <summary>
        /// Spelled with a capital P, unlike promPrice and promBeginTime. Code that finds members by
        /// name must use that exact spelling.
        /// </summary>
        public DateTime? PromEndTime
        {
            get
            {
                return _promEndTime;
            }
            set
            {
                _promEndTime = value;
            }
        }
    }
}
