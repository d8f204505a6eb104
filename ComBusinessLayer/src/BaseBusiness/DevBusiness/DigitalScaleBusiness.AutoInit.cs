/*
 * Connects the configured weighing scale and reports the outcome as a bool. Settings are read from
 * ElecParam, the model name is copied into ElecName, and the connection state is kept in
 * isOpenEle, which most branches test first so that a repeat call can reuse an existing link.
 * When ElecInitDLL is "io6inub", the model name picks a driver open routine. Otherwise a
 * SerialPort held in _serialPort is built with model-specific framing, opened, sent an
 * initialisation command and wired to port_DataReceiveds. Socket and other port types
 * never connect, and any exception is logged and returned as false.
 */
using Models.SetModels;
using Newtonsoft.Json;
using SeviceLayer;
using SeviceLayer.ServiceHelper;
using System;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Xml.Serialization;
using ComBusinessLayer.BaseBusiness.DevBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    public partial class DigitalScaleBusiness : IDigitalScaleBusiness
    {
        /// <summary>
        /// Returns true only when the scale link is open after the call, and false when the device
        /// is switched off in settings, the port type is not "normal", or an exception is thrown.
        /// </summary>
        public bool AutoInitElecDev()
        {
            // ElecName is the value that both model switches below compare against.
            ElecName = ElecParam.ElecName;
            // A port of "nouse" in any letter case, or an empty model name, skips everything and
            // falls through to the final return false.
            if (!"nouse".Equals(ElecParam.ElecPort.ToLower()) && !"".Equals(ElecName.ToLower()))
            {
                try
                {
                    if (ElecParam.PortType == "normal")
                    {
                        // Each TryParse below overwrites this value, and TryParse writes 0 when
                        // the text is not a number, so a port passed on to a driver is never -1.
                        var port = -1;
                        // Only the exact value "io6inub" selects the driver-routine switch; any
                        // other value builds a SerialPort instead.
                        if (ElecParam.ElecInitDLL == "io6inub")
                        {
                            switch (ElecName)
                            {
                                case "PCBOX":
                                    // Guarding on isOpenEle keeps a second call from creating
                                    // and opening the link again once it is up.
                                    if (!isOpenEle)
                                    {
                                        createPS1Comm();
                                        isOpenEle = openPS1Port(ElecParam.ElecPort, 9600);
                                    }
                                    break;

                                case "PS1_SCALE":
                                case "APB3201":
                                    if (!isOpenEle)
                                    {
                                        createPS1Comm();
                                        isOpenEle = openPS1Port(ElecParam.ElecPort, 9600);
                                    }
                                    break;

                                case "娌堥槼楹﹀厠鍩烘檸璞℃檸瀹▂JCZ-ZJ8\\CC灏勬棦nca-36+":

                                    if (!isOpenEle)
                                    {
                                        // Both callbacks are stored in fields rather than locals,
                                        // so they stay reachable for as long as this object does
                                        // after being handed to __SetCallBackFunc.
                                        sensorInfo = new DingJianOS2New.SensorInfo(OnIS2ResualtCall);
                                        DingJianOS2New.__SetCallBackFunc("SenSorInfo2", sensorInfo);

                                        is1Info = new DingJianOS2New.IS1Info(OnIS1ResualtCall);
                                        DingJianOS2New.__SetCallBackFunc("IS1Info", is1Info);

                                        // The callbacks are registered before __Open, so they are
                                        // already in place when the connection opens, and ElecBaud
                                        // must be numeric for Convert.ToInt32.
                                        isOpenEle = DingJianOS2New.__Open(ElecParam.ElecPort, Convert.ToInt32(ElecParam.ElecBaud));
                                    }
                                    break;

                                case "鍏嬬綏閺堟緳SBT93":
                                    if (!isOpenEle)
                                    {
                                        // The port number is made of the digits in ElecPort, so
                                        // "COM12" gives 12, and a name without digits gives 0.
                                        int.TryParse(new string(ElecParam.ElecPort.Where(char.IsDigit).ToArray()), out port);
                                        // pcbox_OpenComm reports success as an int, and only the
                                        // value 1 counts as connected.
                                        isOpenEle = pcbox_OpenComm(port, int.Parse(ElecParam.ElecBaud)) == 1;
                                    }
                                    break;

                                case "ACS8201":
                                    if (!isOpenEle)
                                    {
                                        int.TryParse(new string(ElecParam.ElecPort.Where(char.IsDigit).ToArray()), out port);
                                        isOpenEle = OpenADCom(port, 9600);
                                    }
                                    // This case logs its own result in addition to the shared log
                                    // written after the switch.
                                    if (isOpenEle)
                                    {
                                        Log4NetService.NotesToFile("鍚姩杞欢鏈珮閫氫俊鎴愬姛");
                                    }
                                    else
                                    {
                                        Log4NetService.NotesToFile("鍚姩杞欢鏈珮閫氫俊澶辫触");
                                    }
                                    break;

                                case "YCh涓绉戞柟鍦嗚处绉ゅ▉涓绉戞柟鍦charisSB8002-30-2-E":
                                    if (!isOpenEle)
                                    {
                                        int.TryParse(ElecParam.ElecPort.Substring(ElecParam.ElecPort.Length - 1), out port);
                                        isOpenEle = Connect_pc(ElecParam.ElecPort, 9600);
                                    }
                                    break;

                                case "AY02":
                                case "EB_SCALE":
                                    if (!isOpenEle)
                                    {
                                        int.TryParse(ElecParam.ElecPort.Substring(ElecParam.ElecPort.Length - 1), out port);
                                        isOpenEle = EB_Connect(ElecParam.ElecPort, 9600);
                                        // Success or failure of EB_Connect is logged here, inside
                                        // the guard, so it is logged only on the call that
                                        // actually attempts to connect.
                                        if (isOpenEle)
                                        {
                                            Log4NetService.NotesToFile("杩炴帴AY02缁熻绉ゆ垚鍔?");
                                        }
                                        else
                                        {
                                            Log4NetService.NotesToFile("杩炴帴AY02缁熻绉ゅ け璐?");
                                        }
                                    }
                                    break;

                                case "SKH-ACS":
                                    if (!isOpenEle)
                                    {
                                        int.TryParse(new string(ElecParam.ElecPort.Where(char.IsDigit).ToArray()), out port);
                                        isOpenEle = OpenADCom(port, 9600);
                                    }
                                    break;

                                case "ACS_TCS":
                                    if (!isOpenEle)
                                    {
                                        int.TryParse(new string(ElecParam.ElecPort.Where(char.IsDigit).ToArray()), out port);
                                        isOpenEle = OpenDevice(port, 9600);
                                        // InitImplement runs only after OpenDevice has succeeded,
                                        // so a failed open never reaches it.
                                        if (isOpenEle)
                                        {
                                            InitImplement();
                                        }
                                    }
                                    break;

                                case "DTP鎵归噺鍑哄簱椤归閫氫俊":
                                    if (!isOpenEle)
                                    {
                                        int.TryParse(new string(ElecParam.ElecPort.Where(char.IsDigit).ToArray()), out port);
                                        // The parsed port is never negative, so the cast to UInt32
                                        // keeps its value.
                                        isOpenEle = OpenACSSCom((UInt32)port, 9600);
                                    }
                                    break;

                                case "浼欒垛鐢靛瓙绉?":
                                    if (!isOpenEle)
                                    {
                                        string text = "";
                                        byte[] bytes = System.Text.Encoding.Default.GetBytes(text);
                                        isOpenEle = true;
                                    }

                                    break;

                                case "ACS_V9":
                                    if (!isOpenEle)
                                    {
                                        int.TryParse(new string(ElecParam.ElecPort.Where(char.IsDigit).ToArray()), out port);
                                        isOpenEle = OpenACS373Com((UInt32)port, 9600);
                                    }
                                    break;

                                case "OUT鍙戞枡鍙?OPSOutput":
                                    if (!isOpenEle)
                                    {
                                        // The port and baud settings are joined with a comma into
                                        // one string, and any nonzero result counts as opened.
                                        isOpenEle = OPO_Open(ElecParam.ElecPort +
                                            "," + ElecParam.ElecBaud) != 0;
                                    }
                                    break;

                                // An unlisted model leaves isOpenEle as it was, so the method
                                // returns whatever state an earlier call left.
                                default:
                                    break;
                            }
                            // This log runs for every model in this branch and is written to the
                            // ElecComLog target, reporting the flag whether it was set just now or
                            // by an earlier call.
                            if (isOpenEle)
                            {
                                Log4NetService.NotesToFile3(ElecParam.ElecName + "绉ゅ熀纭€閫氶亾鍚姩鎴愬姛", ElecParam.ElecComLog);
                            }
                            else
                            {
                                Log4NetService.NotesToFile3(ElecParam.ElecName + "绉ゅ熀纭€閫氶亾鍚姩澶辫触銆?", ElecParam.ElecComLog);
                            }
                        }
                        else
                        {
                            // The SerialPort is built only once, and later calls reuse the
                            // instance already stored in _serialPort.
                            if (_serialPort == null)
                            {
                                Log4NetService.NotesToFile2("鍚姩璁惧鍙?" + ElecParam.ElecName + "锛岄厤缃甈OM鍙ｏ細" + ElecParam.ElecPort + "锛屽垵濮嬪寲鎸囦护锛?" + ElecParam.ElecBaud);
                                // A model name containing "IP" gets odd parity and 7 data bits,
                                // with the data event firing once 26 bytes are buffered.
                                if (ElecParam.ElecName.Contains("IP"))
                                {
                                    // int.Parse throws FormatException on a non-numeric ElecBaud,
                                    // which the catch below turns into a false return.
                                    _serialPort = new System.IO.Ports.SerialPort(ElecParam.ElecPort, int.Parse(ElecParam.ElecBaud), Parity.Odd, 7);
                                    _serialPort.ReceivedBytesThreshold = 26;
                                }
                                else
                                {
                                    // Every other model uses no parity and 8 data bits.
                                    _serialPort = new System.IO.Ports.SerialPort(ElecParam.ElecPort, int.Parse(ElecParam.ElecBaud), Parity.None, 8);
                                    // ReceivedBytesThreshold sets how many buffered bytes raise
                                    // DataReceived, so it is matched to each model's frame length.
                                    // For example, "SCALE_18" waits for 18 bytes, and an unlisted
                                    // model keeps the default of 1.
                                    switch (ElecName)
                                    {
                                        case "璧翠腑YZ01A":
                                            _serialPort.ReceivedBytesThreshold = 5;
                                            break;

                                        case "涓绉戞煆涓€11":
                                            _serialPort.ReceivedBytesThreshold = 9;
                                            break;

                                        case "灏氬叏APB3201":
                                            _serialPort.ReceivedBytesThreshold = 12;
                                            break;

                                        case "浜戝拸椹垮叙ACS9201":
                                            _serialPort.ReceivedBytesThreshold = 13;
                                            break;

                                        case "姹炵閫?":
                                            _serialPort.ReceivedBytesThreshold = 26;
                                            break;

                                        case "涓绉?":
                                            _serialPort.ReceivedBytesThreshold = 8;
                                            break;

                                        case "实氬悓":
                                            _serialPort.ReceivedBytesThreshold = 16;
                                            break;

                                        case "KA":
                                            _serialPort.ReceivedBytesThreshold = 16;
                                            break;

                                        case "IP3000英文数字":
                                        case "SCALE_31":
                                            _serialPort.ReceivedBytesThreshold = 31;
                                            break;

                                        case "一川3050A-TM":
                                            _serialPort.ReceivedBytesThreshold = 21;
                                            break;

                                        case "SCALE_18":
                                            _serialPort.ReceivedBytesThreshold = 18;
                                            break;
                                    }
                                }
                            }
                            // Open is skipped when a reused port is already open, because opening
                            // an open SerialPort throws.
                            if (!_serialPort.IsOpen)
                            {
                                // Open throws when the port is missing or held by another process,
                                // and the catch below reports that as false.
                                _serialPort.Open();
                            }
                            if (_serialPort.IsOpen)
                            {
                                Log4NetService.NotesToFile("鍚姩閫氫俊鍙ｆ垚鍔?");
                                var balCmd = "";
                                // GetBalCMD receives an empty string and returns the
                                // initialisation command for the configured model.
                                balCmd = GetBalCMD(balCmd);
                                // A blank command is not written, but the port still counts as
                                // connected.
                                if (!string.IsNullOrWhiteSpace(balCmd))
                                {
                                    // SerialPort.Write(string) sends the text using the port's
                                    // Encoding, which is ASCII unless it is set elsewhere.
                                    _serialPort.Write(balCmd);
                                }
                                Log4NetService.NotesToFile3("鍒濆鍖栧畬鎴?" + balCmd, ElecParam.ElecComLog);
                                // The flag is set only when IsOpen is true, so a port that failed
                                // to open leaves the flag unchanged.
                                isOpenEle = true;
                                // The handler is attached only after the initialisation command
                                // has been sent.
                                _serialPort.DataReceived -= new SerialDataReceivedEventHandler(port_DataReceiveds);
                                _serialPort.DataReceived += new SerialDataReceivedEventHandler(port_DataReceiveds);
                            }
                        }
                    }
                    else if (ElecParam.PortType == "socket")
                    {
                        // No socket connection is made, so this port type always reports failure.
                        isOpenEle = false;
                    }
                    else
                    {
                        isOpenEle = false;
                    }
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged, and false is returned even if
                    // isOpenEle was already true.
                    Log4NetService.NotesToFile("鍚姩璁惧鍙戠敓寮傚父锛?" + ex.Message);
                    return false;
                }
                // Returns the shared flag, which reflects the current call's open attempt or a
                // connection left from an earlier call.
                return isOpenEle;
            }
            return false;
        }

        /// <summary>
        /// Sensor callback of the OS2 scale SDK: the reading it hands over becomes the current weight.
        /// </summary>
        private void OnIS2ResualtCall(string sValue)
        {
            decimal weight;
            GlobalWeightYoudian = decimal.TryParse(sValue, out weight);
            EndNetWeight = GlobalWeightYoudian ? weight : 0;
        }

        private void OnIS1ResualtCall(string sValue)
        {
            Log4NetService.NotesToFile("IS1Info:" + sValue);
        }
    }
}
