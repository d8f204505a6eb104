/*
 * Option lists of the settings screen's device page (SettingViewModel): cash drawer, customer
 * display, card reader and electronic scale. Written from how the device classes of
 * ComBusinessLayer read those settings: "NoPort" means no drawer and a port name holding "COM",
 * "LPT1", "打印机" or "USB" picks the drawer route (CashBoxBusiness); "禁用" and the display names
 * are the ones DisplayBusiness compares; "NONE" means no card reader (ICCardBusiness); the scale
 * names are the ones DigitalScaleBusiness switches on, its units the ones it converts and its
 * modes the GetWeightStabilizeMode values it tests. Serial ports are the machine's own.
 * The drawer command, the currency symbol and the baud rates are not named in the device classes:
 * the drawer command is the "27,112" the printer route splits, the symbol the display
 * settings' default "￥", the rates the usual serial rates, 9600 being the one the drawer opens at.
 */
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Linq;

namespace SeviceLayer
{
    public static class DeviceService
    {
        private static ObservableCollection<string> WithSerialPorts(params string[] first)
        {
            var list = new ObservableCollection<string>(first);
            foreach (var port in SerialPort.GetPortNames().Distinct().OrderBy(p => p.Length).ThenBy(p => p))
            {
                list.Add(port);
            }
            return list;
        }

        private static ObservableCollection<string> BaudRates()
        {
            return new ObservableCollection<string> { "2400", "4800", "9600", "19200", "38400", "57600", "115200" };
        }

        public static ObservableCollection<string> GetDrawerPorts()
        {
            var list = WithSerialPorts("NoPort");
            list.Add("LPT1");
            list.Add("打印机");
            list.Add("USB");
            return list;
        }

        public static ObservableCollection<string> GetOpenCashierBoxCmds()
        {
            return new ObservableCollection<string> { "27,112" };
        }

        public static ObservableCollection<string> GetDisplayTypes()
        {
            return new ObservableCollection<string> { "禁用", "桦升", "中星", "文天3014", "德佳AFT", "藏宝屏" };
        }

        public static ObservableCollection<string> GetDisplayShowAmtTypes()
        {
            return new ObservableCollection<string> { "￥" };
        }

        public static ObservableCollection<string> GetDisplayBaudRates()
        {
            return BaudRates();
        }

        public static ObservableCollection<string> GetCardReaderPorts()
        {
            return WithSerialPorts("NONE");
        }

        public static ObservableCollection<string> GetBaudRate()
        {
            return BaudRates();
        }

        public static ObservableCollection<string> GetDisplayPorts()
        {
            return WithSerialPorts();
        }

        public static ObservableCollection<string> GetDigitalScalePorts()
        {
            return WithSerialPorts();
        }

        public static ObservableCollection<string> GetDigitalScaleTypes()
        {
            return new ObservableCollection<string>
            {
                "PCBOX",
                "PS1_SCALE",
                "APB3201",
                "娌堥槼楹﹀厠鍩烘檸璞℃檸瀹▂JCZ-ZJ8\\CC灏勬棦nca-36+",
                "鍏嬬綏閺堟緳SBT93",
                "ACS8201",
                "YCh涓绉戞柟鍦嗚处绉ゅ▉涓绉戞柟鍦charisSB8002-30-2-E",
                "AY02",
                "EB_SCALE",
                "SKH-ACS",
                "ACS_TCS",
                "DTP鎵归噺鍑哄簱椤归閫氫俊",
                "浼欒垛鐢靛瓙绉?",
                "ACS_V9",
                "OUT鍙戞枡鍙?OPSOutput",
                "璧翠腑YZ01A",
                "涓绉戞煆涓€11",
                "灏氬叏APB3201",
                "浜戝拸椹垮叙ACS9201",
                "姹炵閫?",
                "涓绉?",
                "实氬悓",
                "KA",
                "IP3000英文数字",
                "SCALE_31",
                "一川3050A-TM",
                "SCALE_18",
                "YT130全自动智能电子秤",
                "禾衡称重",
                "未知型号1",
                "其它定制型号",
                "上海三民",
                "EB3068视算电子秤",
                "视算系列称重电子秤(PC)",
                "未知型号2",
                "新视觉",
                "未知型号3",
                "AICS3260智能电子秤",
                "天瑞AD-DA转换器-标准型(Demo)",
                "天瑞AD-DA转换器-带透传(Demo)",
                "天瑞AD-DA转换器-标准型电子秤",
                "未知型号4",
                "二维电子秤",
                "科尚电子秤",
                "兆骐电子秤",
                "金馨电子秤",
                "华枫电子秤",
                "亿联电子秤",
                "太和TCS-150P电子秤",
                "友声TCS-150P电子秤",
                "志启TCS150P电子秤",
                "PCSCALE好运电子秤",
                "东馨电子秤",
                "OPOSCALE电子秤",
                "艾创ACS电子秤",
                "艾创ISmartEvo电子秤",
                "柯托ACS373电子秤",
                "精慧达JHD06C电子秤",
                "使用积慧达手机耳机串口",
                "6509",
                "4FB0",
                "3E61",
                "69A6",
                "DAS",
                "DA",
                "6C04",
                "77A0",
                "82B1",
                "KSi_510",
                "KSiAV4",
                "KSi_510RS",
                "KSi_510_RS",
                "KSi_51V_RS",
                "7TN",
                "KSI_500RS",
                "KSiR6_3",
                "KSiALL",
                "KSiR6_5",
                "KSI_500",
                "KSiR6_5C",
                "751912V",
                "GenericType1-电子秤通用连续输出",
                "GenericType2-电子秤通用请求输出",
                "APollo116",
                "SomnetSM800",
                "SomnetSM803",
                "SomnetSM804",
                "SomnetSM812",
                "SomnetSM813",
                "SomnetSM814",
                "SomnetSM835",
                "SomnetSM837",
                "SomnetSM838",
                "SomnetSM839",
                "SomnetSM830",
                "SomnetSM895",
                "PBIS50",
                "CA80",
                "SomnetSM898",
                "DefenderC",
                "YASAA",
                "QS3600",
                "VFXD06c",
                "ZS4500",
                "XK3118",
                "XK3118-XT2",
                "XK3118-XT3",
                "XK3118-XT4",
                "XK3118-XT5",
                "XK3118-XT6",
                "XK3118-XT7",
                "XK3118-XT8",
                "LWC PS1",
                "LWC PS1（数据线）",
                "LWC PSA（数据线）",
                "UOTEC(优浦)",
                "ZQ电子秤(5.3M)",
                "PC标准电子秤",
                "EB标准电子秤",
                "ZQ13.3英寸",
                "bx电子秤5.3M",
                "惠侨DM-D",
                "惠侨ISmartEvo",
                "舜蕾科技(静默)",
                "盘扣PCB",
                "称多多",
                "lfPOS双显示类型1"
            };
        }

        public static ObservableCollection<string> GetDigitalScaleBaudRates()
        {
            return BaudRates();
        }

        public static ObservableCollection<string> GetDigitalScaleUnits()
        {
            return new ObservableCollection<string> { "kg", "千克", "斤", "克", "g" };
        }

        public static ObservableCollection<string> GetDigitalScaleModes()
        {
            return new ObservableCollection<string> { "0", "1" };
        }
    }
}
