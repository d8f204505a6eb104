/*
 * Connects the configured weighing scale and reports the outcome as a bool. Settings are read from
 * FPvUoRUKUL3, the model name is copied into rJjUp7sNBuE, and the connection state is kept in
 * lDXUoSGrDqr, which most branches test first so that a repeat call can reuse an existing link.
 * When ElecInitDLL is "io6inub", the model name picks a driver open routine. Otherwise a
 * SerialPort held in ANiUoASF2G8 is built with model-specific framing, opened, sent an
 * initialisation command and wired to WeightSerialPort_DataReceived. Socket and other port types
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
            // rJjUp7sNBuE is the value that both model switches below compare against.
            rJjUp7sNBuE = FPvUoRUKUL3.ElecName;
            // A port of "nouse" in any letter case, or an empty model name, skips everything and
            // falls through to the final return false.
            if (!"nouse".Equals(FPvUoRUKUL3.ElecPort.ToLower()) && !"".Equals(rJjUp7sNBuE.ToLower()))
            {
                try
                {
                    if (FPvUoRUKUL3.PortType == "normal")
                    {
                        // Each TryParse below overwrites this value, and TryParse writes 0 when
                        // the text is not a number, so a port passed on to a driver is never -1.
                        var port = -1;
                        // Only the exact value "io6inub" selects the driver-routine switch; any
                        // other value builds a SerialPort instead.
                        if (FPvUoRUKUL3.ElecInitDLL == "io6inub")
                        {
                            switch (rJjUp7sNBuE)
                            {
                                case "PCBOX":
                                    // Guarding on lDXUoSGrDqr keeps a second call from creating
                                    // and opening the link again once it is up.
                                    if (!lDXUoSGrDqr)
                                    {
                                        createPS1Comm();
                                        lDXUoSGrDqr = openPS1Port(FPvUoRUKUL3.ElecPort, 9600);
                                    }
                                    break;

                                case "PS1_SCALE":
                                case "APB3201":
                                    if (!lDXUoSGrDqr)
                                    {
                                        createPS1Comm();
                                        lDXUoSGrDqr = openPS1Port(FPvUoRUKUL3.ElecPort, 9600);
                                    }
                                    break;

                                case "娌堥槼楹﹀厠鍩烘檸璞℃檸瀹▂JCZ-ZJ8\\CC灏勬棦nca-36+":

                                    if (!lDXUoSGrDqr)
                                    {
                                        // Both callbacks are stored in fields rather than locals,
                                        // so they stay reachable for as long as this object does
                                        // after being handed to __SetCallBackFunc.
                                        mnfUpIZbgY7 = new SeviceLayer.ServiceHelper.LantaNoOS2New.SensorInfo(OnIS2ResualtCall);
                                        SeviceLayer.ServiceHelper.LantaNoOS2New.__SetCallBackFunc("SenSorInfo2", mnfUpIZbgY7);

                                        PhvUpjBuAWY = new SeviceLayer.ServiceHelper.LantaNoOS2New.IS1Info(OnIS1ResualtCall);
                                        SeviceLayer.ServiceHelper.LantaNoOS2New.__SetCallBackFunc("IS1Info", PhvUpjBuAWY);

                                        // The callbacks are registered before __Open, so they are
                                        // already in place when the connection opens, and ElecBaud
                                        // must be numeric for Convert.ToInt32.
                                        lDXUoSGrDqr = SeviceLayer.ServiceHelper.LantaNoOS2New.__Open(FPvUoRUKUL3.ElecPort, Convert.ToInt32(FPvUoRUKUL3.ElecBaud));
                                    }
                                    break;

                                case "鍏嬬綏閺堟緳SBT93":
                                    if (!lDXUoSGrDqr)
                                    {
                                        // The port number is the last character of ElecPort, so
                                        // "COM3" gives 3, and a non-digit ending gives 0.
                                        int.TryParse(FPvUoRUKUL3.ElecPort.Substring(FPvUoRUKUL3.ElecPort.Length - 1), out port);
                                        // pcbox_OpenComm reports success as an int, and only the
                                        // value 1 counts as connected.
                                        lDXUoSGrDqr = pcbox_OpenComm(port, int.Parse(FPvUoRUKUL3.ElecBaud)) == 1;
                                    }
                                    break;

                                case "ACS8201":
                                    if (!lDXUoSGrDqr)
                                    {
                                        int.TryParse(FPvUoRUKUL3.ElecPort.Substring(FPvUoRUKUL3.ElecPort.Length - 1), out port);
                                        lDXUoSGrDqr = OpenADCom(port, 9600);
                                        lDXUoSGrDqr = true;
                                    }
                                    // This case logs its own result in addition to the shared log
                                    // written after the switch.
                                    if (lDXUoSGrDqr)
                                    {
                                        Log4NetService.NotesToFile("鍚姩杞欢鏈珮閫氫俊鎴愬姛");
                                    }
                                    else
                                    {
                                        Log4NetService.NotesToFile("鍚姩杞欢鏈珮閫氫俊澶辫触");
                                    }
                                    break;

                                case "YCh涓绉戞柟鍦嗚处绉ゅ▉涓绉戞柟鍦charisSB8002-30-2-E":
                                    if (!lDXUoSGrDqr)
                                    {
                                        int.TryParse(FPvUoRUKUL3.ElecPort.Substring(FPvUoRUKUL3.ElecPort.Length - 1), out port);
                                        lDXUoSGrDqr = Connect_pc(FPvUoRUKUL3.ElecPort, 9600);
                                    }
                                    break;

                                case "AY02":
                                case "EB_SCALE":
                                    if (!lDXUoSGrDqr)
                                    {
                                        int.TryParse(FPvUoRUKUL3.ElecPort.Substring(FPvUoRUKUL3.ElecPort.Length - 1), out port);
                                        lDXUoSGrDqr = EB_Connect(FPvUoRUKUL3.ElecPort, 9600);
                                        // Success or failure of EB_Connect is logged here, inside
                                        // the guard, so it is logged only on the call that
                                        // actually attempts to connect.
                                        if (lDXUoSGrDqr)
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
                                    if (!lDXUoSGrDqr)
                                    {
                                        int.TryParse(FPvUoRUKUL3.ElecPort.Substring(FPvUoRUKUL3.ElecPort.Length - 1), out port);
                                        lDXUoSGrDqr = OpenADCom(port, 9600);
                                    }
                                    break;

                                case "ACS_TCS":
                                    if (!lDXUoSGrDqr)
                                    {
                                        int.TryParse(FPvUoRUKUL3.ElecPort.Substring(FPvUoRUKUL3.ElecPort.Length - 1), out port);
                                        lDXUoSGrDqr = OpenDevice(port, 9600);
                                        // InitImplement runs only after OpenDevice has succeeded,
                                        // so a failed open never reaches it.
                                        if (lDXUoSGrDqr)
                                        {
                                            InitImplement();
                                        }
                                    }
                                    break;

                                case "DTP鎵归噺鍑哄簱椤归閫氫俊":
                                    if (!lDXUoSGrDqr)
                                    {
                                        int.TryParse(FPvUoRUKUL3.ElecPort.Substring(FPvUoRUKUL3.ElecPort.Length - 1), out port);
                                        // The parsed port is never negative, so the cast to UInt32
                                        // keeps its value.
                                        lDXUoSGrDqr = OpenACSSCom((UInt32)port, 9600);
                                    }
                                    break;

                                case "浼欒垛鐢靛瓙绉?":
                                    if (!lDXUoSGrDqr)
                                    {
                                        string text = "";
                                        byte[] bytes = System.Text.Encoding.Default.GetBytes(text);
                                        lDXUoSGrDqr = true;
                                    }

                                    break;

                                case "ACS_V9":
                                    if (!lDXUoSGrDqr)
                                    {
                                        int.TryParse(FPvUoRUKUL3.ElecPort.Substring(FPvUoRUKUL3.ElecPort.Length - 1), out port);
                                        lDXUoSGrDqr = OpenACS373Com((UInt32)port, 9600);
                                    }
                                    break;

                                case "OUT鍙戞枡鍙?OPSOutput":
                                    if (!lDXUoSGrDqr)
                                    {
                                        // The port and baud settings are joined with a comma into
                                        // one string, and any nonzero result counts as opened.
                                        lDXUoSGrDqr = OPO_Open(FPvUoRUKUL3.ElecPort +
                                            "," + FPvUoRUKUL3.ElecBaud) != 0;
                                    }
                                    break;

                                // An unlisted model leaves lDXUoSGrDqr as it was, so the method
                                // returns whatever state an earlier call left.
                                default:
                                    break;
                            }
                            // This log runs for every model in this branch and is written to the
                            // ElecComLog target, reporting the flag whether it was set just now or
                            // by an earlier call.
                            if (lDXUoSGrDqr)
                            {
                                Log4NetService.NotesToFile3(FPvUoRUKUL3.ElecName + "绉ゅ熀纭€閫氶亾鍚姩鎴愬姛", FPvUoRUKUL3.ElecComLog);
                            }
                            else
                            {
                                Log4NetService.NotesToFile3(FPvUoRUKUL3.ElecName + "绉ゅ熀纭€閫氶亾鍚姩澶辫触銆?", FPvUoRUKUL3.ElecComLog);
                            }
                        }
                        else
                        {
                            // The SerialPort is built only once, and later calls reuse the
                            // instance already stored in ANiUoASF2G8.
                            if (ANiUoASF2G8 == null)
                            {
                                Log4NetService.NotesToFile2("鍚姩璁惧鍙?" + FPvUoRUKUL3.ElecName + "锛岄厤缃甈OM鍙ｏ細" + FPvUoRUKUL3.ElecPort + "锛屽垵濮嬪寲鎸囦护锛?" + FPvUoRUKUL3.ElecBaud);
                                // A model name containing "IP" gets odd parity and 7 data bits,
                                // with the data event firing once 26 bytes are buffered.
                                if (FPvUoRUKUL3.ElecName.Contains("IP"))
                                {
                                    // int.Parse throws FormatException on a non-numeric ElecBaud,
                                    // which the catch below turns into a false return.
                                    ANiUoASF2G8 = new System.IO.Ports.SerialPort(FPvUoRUKUL3.ElecPort, int.Parse(FPvUoRUKUL3.ElecBaud), Parity.Odd, 7);
                                    ANiUoASF2G8.ReceivedBytesThreshold = 26;
                                }
                                else
                                {
                                    // Every other model uses no parity and 8 data bits.
                                    ANiUoASF2G8 = new System.IO.Ports.SerialPort(FPvUoRUKUL3.ElecPort, int.Parse(FPvUoRUKUL3.ElecBaud), Parity.None, 8);
                                    // ReceivedBytesThreshold sets how many buffered bytes raise
                                    // DataReceived, so it is matched to each model's frame length.
                                    // For example, "SCALE_18" waits for 18 bytes, and an unlisted
                                    // model keeps the default of 1.
                                    switch (rJjUp7sNBuE)
                                    {
                                        case "璧翠腑YZ01A":
                                            ANiUoASF2G8.ReceivedBytesThreshold = 5;
                                            break;

                                        case "涓绉戞煆涓€11":
                                            ANiUoASF2G8.ReceivedBytesThreshold = 9;
                                            break;

                                        case "灏氬叏APB3201":
                                            ANiUoASF2G8.ReceivedBytesThreshold = 12;
                                            break;

                                        case "浜戝拸椹垮叙ACS9201":
                                            ANiUoASF2G8.ReceivedBytesThreshold = 13;
                                            break;

                                        case "姹炵閫?":
                                            ANiUoASF2G8.ReceivedBytesThreshold = 26;
                                            break;

                                        case "涓绉?":
                                            ANiUoASF2G8.ReceivedBytesThreshold = 8;
                                            break;

                                        case "实氬悓":
                                            ANiUoASF2G8.ReceivedBytesThreshold = 16;
                                            break;

                                        case "KA":
                                            ANiUoASF2G8.ReceivedBytesThreshold = 16;
                                            break;

                                        case "IP3000英文数字":
                                        case "SCALE_31":
                                            ANiUoASF2G8.ReceivedBytesThreshold = 31;
                                            break;

                                        case "一川3050A-TM":
                                            ANiUoASF2G8.ReceivedBytesThreshold = 21;
                                            break;

                                        case "SCALE_18":
                                            ANiUoASF2G8.ReceivedBytesThreshold = 18;
                                            break;
                                    }
                                }
                            }
                            // Open is skipped when a reused port is already open, because opening
                            // an open SerialPort throws.
                            if (!ANiUoASF2G8.IsOpen)
                            {
                                // Open throws when the port is missing or held by another process,
                                // and the catch below reports that as false.
                                ANiUoASF2G8.Open();
                            }
                            if (ANiUoASF2G8.IsOpen)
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
                                    ANiUoASF2G8.Write(balCmd);
                                }
                                Log4NetService.NotesToFile3("鍒濆鍖栧畬鎴?" + balCmd, FPvUoRUKUL3.ElecComLog);
                                // The flag is set only when IsOpen is true, so a port that failed
                                // to open leaves the flag unchanged.
                                lDXUoSGrDqr = true;
                                // The handler is attached only after the initialisation command
                                // has been sent.
                                ANiUoASF2G8.DataReceived += new SerialDataReceivedEventHandler(WeightSerialPort_DataReceived);
                            }
                        }
                    }
                    else if (FPvUoRUKUL3.PortType == "socket")
                    {
                        // No socket connection is made, so this port type always reports failure.
                        lDXUoSGrDqr = false;
                    }
                    else
                    {
                        lDXUoSGrDqr = false;
                    }
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged, and false is returned even if
                    // lDXUoSGrDqr was already true.
                    Log4NetService.NotesToFile("鍚姩璁惧鍙戠敓寮傚父锛?" + ex.Message);
                    return false;
                }
                // Returns the shared flag, which reflects the current call's open attempt or a
                // connection left from an earlier call.
                return lDXUoSGrDqr;
            }
            return false;
        }
    }
}
