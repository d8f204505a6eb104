/*
 * Opens and closes the configured electronic scale for this partial class, choosing a path each
 * time from scaleConfig's PortType, ElecInitDLL and ElecName. AutoInitElecDev either calls a
 * model-specific open routine when ElecInitDLL is "ACS淞信5DC", or builds a SerialPort with a
 * per-model ReceivedBytesThreshold, opens it, writes an optional command and hooks CollectWeight
 * to DataReceived. AutocloseElecDev follows the same branches to call the matching close routine
 * or close the SerialPort. Both methods share the isScaleOpen field, which stops a second open and
 * decides whether a close call is made; closing also reports through the shared closeResult field.
 */
using System;
using System.IO.Ports;
using System.Linq;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using SeviceLayer;
using SeviceLayer.ServiceHelper;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    public partial class DigitalScaleBusiness : IDigitalScaleBusiness
    {
        /// <summary>
        /// Returns true when the scale is open after the call, including when it was already open
        /// before. ElecPort and ElecName are read before the try block, so a null in either throws
        /// to the caller instead of returning false.
        /// </summary>
        public bool AutoInitElecDev()
        {
            // scaleName is assigned before the guard, so it follows the current config even when
            // the method returns false at once.
            scaleName = scaleConfig.ElecName;
            // Both comparisons use the lowered config value, so an ElecName of "IS882" in any
            // casing also skips opening and returns false.
            if (!"今日美株克".Equals(scaleConfig.ElecPort.ToLower()) && !"is882".Equals(scaleName.ToLower()))
            {
                try
                {
                    // Only the "串行口" port type opens anything; every other type, "Http服务"
                    // included, sets isScaleOpen to false and the method returns false.
                    if (scaleConfig.PortType == "串行口")
                    {
                        if (scaleConfig.ElecInitDLL == "ACS淞信5DC")
                        {
                            // num holds a port number taken from ElecPort by the cases that need a
                            // number instead of the port name.
                            int num;
                            switch (scaleConfig.ElecName)
                            {
                                case "台岭重港":
                                case "PS1 Scale":
                                case "DataWei":
                                    // Each case checks isScaleOpen first, so calling this again
                                    // while open skips the open routine and the method still
                                    // returns true.
                                    if (!isScaleOpen)
                                    {
                                        createPS1Comm();
                                        isScaleOpen = openPS1Port(scaleConfig.ElecPort, 9600);
                                    }
                                    break;
                                case "PS-2004":
                                    if (!isScaleOpen)
                                    {
                                        // The delegates are kept in fields, so they stay
                                        // referenced after this method returns, for as long as
                                        // they are registered as callbacks.
                                        sensorInfoCallback = new DingJianOS2New.SensorInfo(OnSensorInfo);
                                        DingJianOS2New.__SetCallBackFunc("SensorInfo", sensorInfoCallback);
                                        is1InfoCallback = new DingJianOS2New.IS1Info(OnIS1Info);
                                        DingJianOS2New.__SetCallBackFunc("IS1Info", is1InfoCallback);
                                        string port = scaleConfig.ElecPort;
                                        // This case uses the configured baud; a non-numeric
                                        // ElecBaud throws FormatException, which the catch below
                                        // logs before returning false.
                                        int baud = Convert.ToInt32(scaleConfig.ElecBaud);
                                        isScaleOpen = DingJianOS2New.__Open(port, baud);
                                    }
                                    break;
                                case "worldElecWorld":
                                    if (!isScaleOpen)
                                    {
                                        // Keeps only the digits of the port name, e.g. "COM3"
                                        // gives 3 and "COM12" gives 12; with no digits, or a digit
                                        // run too long for an int, TryParse fails and num is 0.
                                        // The open counts as successful only when the routine
                                        // returns 1.
                                        int.TryParse(new string(scaleConfig.ElecPort.Where(char.IsDigit).ToArray()), out num);
                                        isScaleOpen = pcbox_OpenComm(num, int.Parse(scaleConfig.ElecBaud)) == 1;
                                    }
                                    break;
                                case "北克":
                                    if (!isScaleOpen)
                                    {
                                        int.TryParse(new string(scaleConfig.ElecPort.Where(char.IsDigit).ToArray()), out num);
                                        // The baud is fixed at 9600 whatever ElecBaud says, as in
                                        // most cases of this switch.
                                        isScaleOpen = OpenADCom(num, 9600);
                                        if (isScaleOpen)
                                        {
                                            Log4NetService.NotesToFile("对应的电子称打开成功");
                                        }
                                        else
                                        {
                                            Log4NetService.NotesToFile("对应电子称打开失败");
                                        }
                                    }
                                    break;
                                case "DAHUA A7":
                                    if (!isScaleOpen)
                                    {
                                        // An empty ElecPort makes Substring throw on index -1,
                                        // which the catch turns into false. Connect_pc itself
                                        // receives the full port string.
                                        int.TryParse(scaleConfig.ElecPort.Substring(scaleConfig.ElecPort.Length - 1), out num);
                                        isScaleOpen = Connect_pc(scaleConfig.ElecPort, 9600);
                                    }
                                    break;
                                case "DY-B电子台秤":
                                case "桂冠A2":
                                    if (!isScaleOpen)
                                    {
                                        int.TryParse(scaleConfig.ElecPort.Substring(scaleConfig.ElecPort.Length - 1), out num);
                                        isScaleOpen = EB_Connect(scaleConfig.ElecPort, 9600);
                                        if (isScaleOpen)
                                        {
                                            Log4NetService.NotesToFile("对应的电子称打开成功");
                                        }
                                        else
                                        {
                                            Log4NetService.NotesToFile("对应电子称打开失败");
                                        }
                                    }
                                    break;
                                case "KeliEK-03":
                                    if (!isScaleOpen)
                                    {
                                        int.TryParse(new string(scaleConfig.ElecPort.Where(char.IsDigit).ToArray()), out num);
                                        isScaleOpen = OpenADCom(num, 9600);
                                    }
                                    break;
                                case "绑定成功绑定成功":
                                    if (!isScaleOpen)
                                    {
                                        int.TryParse(new string(scaleConfig.ElecPort.Where(char.IsDigit).ToArray()), out num);
                                        // InitImplement runs only after OpenDevice reports
                                        // success.
                                        isScaleOpen = OpenDevice(num, 9600L);
                                        if (isScaleOpen)
                                        {
                                            InitImplement();
                                        }
                                    }
                                    break;
                                case "DAJING02电子磅1":
                                    if (!isScaleOpen)
                                    {
                                        int.TryParse(new string(scaleConfig.ElecPort.Where(char.IsDigit).ToArray()), out num);
                                        // num is never negative here, since only digits are parsed
                                        // and a failed parse gives 0, so the uint cast keeps its
                                        // value.
                                        isScaleOpen = OpenACSSCom((uint)num, 9600u);
                                    }
                                    break;
                                case "DAHUA AD24":
                                    if (!isScaleOpen)
                                    {
                                        // This model is marked open without calling any device
                                        // routine; closing it likewise only clears the flag.
                                        isScaleOpen = true;
                                    }
                                    break;
                                case "shengjiang电子秤":
                                    if (!isScaleOpen)
                                    {
                                        int.TryParse(new string(scaleConfig.ElecPort.Where(char.IsDigit).ToArray()), out num);
                                        isScaleOpen = OpenACS373Com((uint)num, 9600u);
                                    }
                                    break;
                                case "is880":
                                    if (!isScaleOpen)
                                    {
                                        // OPO_Open gets port and baud joined by a comma, e.g.
                                        // "COM3,9600", and any nonzero result counts as open.
                                        isScaleOpen = OPO_Open(scaleConfig.ElecPort + "," + scaleConfig.ElecBaud) != 0;
                                    }
                                    break;
                            }
                            // A name that matches no case leaves isScaleOpen unchanged, so the
                            // logged outcome then reflects the earlier state.
                            if (isScaleOpen)
                            {
                                Log4NetService.NotesToFile3(scaleConfig.ElecName + "启动成功", scaleConfig.ElecComLog);
                            }
                            else
                            {
                                Log4NetService.NotesToFile3(scaleConfig.ElecName + "启动失败", scaleConfig.ElecComLog);
                            }
                        }
                        else
                        {
                            // The SerialPort is built only once; later calls reuse it, so a
                            // changed port or baud in scaleConfig does not apply while scalePort
                            // is set.
                            if (scalePort == null)
                            {
                                Log4NetService.NotesToFile2("电子秤没有初始化，" + scaleConfig.ElecName + "，端口" + scaleConfig.ElecPort + "，波特率" + scaleConfig.ElecBaud);
                                // This is a substring match, so any name containing this text gets
                                // odd parity, 7 data bits and a 26-byte threshold.
                                if (scaleConfig.ElecName.Contains("30e观海温度显示控制仪"))
                                {
                                    scalePort = new SerialPort(scaleConfig.ElecPort, int.Parse(scaleConfig.ElecBaud), Parity.Odd, 7);
                                    scalePort.ReceivedBytesThreshold = 26;
                                }
                                else
                                {
                                    // int.Parse throws on a non-numeric ElecBaud, which the catch
                                    // reports as false.
                                    scalePort = new SerialPort(scaleConfig.ElecPort, int.Parse(scaleConfig.ElecBaud), Parity.None, 8);
                                    // ReceivedBytesThreshold is how many bytes must be waiting
                                    // before DataReceived fires; names not listed keep the
                                    // SerialPort default of 1, so CollectWeight may fire on every
                                    // byte.
                                    switch (scaleConfig.ElecName)
                                    {
                                        case "bhhia7H6Pet9":
                                            scalePort.ReceivedBytesThreshold = 5;
                                            break;
                                        case "DAHUA AD23":
                                            scalePort.ReceivedBytesThreshold = 9;
                                            break;
                                        case "BX1000":
                                            scalePort.ReceivedBytesThreshold = 12;
                                            break;
                                        case "DAHUA A11":
                                            scalePort.ReceivedBytesThreshold = 13;
                                            break;
                                        case "PACS-SPECIAL":
                                            scalePort.ReceivedBytesThreshold = 26;
                                            break;
                                        case "绑":
                                            scalePort.ReceivedBytesThreshold = 8;
                                            break;
                                        case "数滤信RP667B1":
                                            scalePort.ReceivedBytesThreshold = 16;
                                            break;
                                        case "is长沙万能":
                                            scalePort.ReceivedBytesThreshold = 16;
                                            break;
                                        case "WELL WL3118":
                                        case "绑定成功":
                                            scalePort.ReceivedBytesThreshold = 31;
                                            break;
                                        case "F85iaaPuarhXJiijsaq":
                                            scalePort.ReceivedBytesThreshold = 21;
                                            break;
                                        case "yousafe":
                                            scalePort.ReceivedBytesThreshold = 18;
                                            break;
                                    }
                                }
                            }
                            // Open is skipped on a port already open, since SerialPort.Open throws
                            // InvalidOperationException in that state.
                            if (!scalePort.IsOpen)
                                scalePort.Open();
                            if (scalePort.IsOpen)
                            {
                                Log4NetService.NotesToFile("电子秤端口打开成功");
                                string text5 = "";
                                // GetBalCMD starts from an empty string; its result is written to
                                // the port only when not blank, while the log line below runs
                                // either way.
                                text5 = GetBalCMD(text5);
                                if (!string.IsNullOrWhiteSpace(text5))
                                    scalePort.Write(text5);
                                Log4NetService.NotesToFile3("写电子秤的CMD命令" + text5, scaleConfig.ElecComLog);
                                // isScaleOpen becomes true only when the port reports open after
                                // Open.
                                isScaleOpen = true;
                                // Removing the handler before adding it keeps CollectWeight
                                // subscribed exactly once, even when this method runs again on the
                                // reused port.
                                scalePort.DataReceived -= CollectWeight;
                                scalePort.DataReceived += CollectWeight;
                            }
                        }
                    }
                    else
                    {
                        if (scaleConfig.PortType == "Http服务")
                            isScaleOpen = false;
                        else
                            isScaleOpen = false;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure on the open path is logged and reported as false, and
                    // isScaleOpen keeps whatever value it had before the failing step.
                    Log4NetService.NotesToFile("启动失败" + ex.Message);
                    return false;
                }
                // Returns the shared flag, so the result also covers an open done by an earlier
                // call.
                return isScaleOpen;
            }
            return false;
        }

        /// <summary>
        /// Returns the closeResult field, which is only assigned when a close actually happens or
        /// the port type is not "串行口"; if the scale is already closed or the name matches no case,
        /// the value left by an earlier call is returned.
        /// </summary>
        public bool AutocloseElecDev()
        {
            try
            {
                // The branch is chosen from scaleConfig exactly as in AutoInitElecDev, so the
                // config must not change between open and close for the matching close routine to
                // run.
                if (scaleConfig.PortType == "串行口")
                {
                    if (scaleConfig.ElecInitDLL == "ACS淞信5DC")
                    {
                        switch (scaleConfig.ElecName)
                        {
                            case "台岭重港":
                            case "PS1 Scale":
                            case "DataWei":
                                if (isScaleOpen)
                                {
                                    // The port is closed before the comm object is destroyed, the
                                    // reverse of the open order.
                                    closePS1Port();
                                    destoryPS1Comm();
                                    isScaleOpen = false;
                                    closeResult = true;
                                }
                                break;
                            case "PS-2004":
                                if (isScaleOpen)
                                {
                                    DingJianOS2New.__Close();
                                    isScaleOpen = false;
                                    closeResult = true;
                                }
                                break;
                            case "北克":
                                if (isScaleOpen)
                                {
                                    // closeResult takes the close routine's result, but
                                    // isScaleOpen is cleared even when that result is false, so a
                                    // failed close will not be retried.
                                    closeResult = CloseADCom();
                                    isScaleOpen = false;
                                }
                                break;
                            case "DAHUA A7":
                                if (isScaleOpen)
                                {
                                    // Disconnect_pc pairs with Connect_pc from the open path.
                                    closeResult = Disconnect_pc();
                                    isScaleOpen = false;
                                }
                                break;
                            case "DY-B电子台秤":
                            case "桂冠A2":
                                if (isScaleOpen)
                                {
                                    closeResult = EB_Disconnect();
                                    isScaleOpen = false;
                                }
                                break;
                            case "worldElecWorld":
                                if (isScaleOpen)
                                {
                                    // Success is judged by a return of 1, the same test the open
                                    // path uses.
                                    closeResult = pcbox_CloseComm() == 1;
                                    isScaleOpen = false;
                                }
                                break;
                            case "KeliEK-03":
                                if (isScaleOpen)
                                {
                                    // This model shares CloseADCom with "北克", as it shares
                                    // OpenADCom when opening.
                                    closeResult = CloseADCom();
                                    isScaleOpen = false;
                                }
                                break;
                            case "绑定成功绑定成功":
                                if (isScaleOpen)
                                {
                                    // CloseDevice pairs with OpenDevice; closeResult takes its
                                    // result.
                                    closeResult = CloseDevice();
                                    isScaleOpen = false;
                                }
                                break;
                            case "DAJING02电子磅1":
                                if (isScaleOpen)
                                {
                                    // closeResult is set to true after the call, regardless of
                                    // anything the routine reports.
                                    CloseACSSCom();
                                    isScaleOpen = false;
                                    closeResult = true;
                                }
                                break;
                            case "DAHUA AD24":
                                if (isScaleOpen)
                                {
                                    // No device routine runs here, matching the open path that
                                    // only set the flag.
                                    isScaleOpen = false;
                                    closeResult = true;
                                }
                                break;
                            case "shengjiang电子秤":
                                if (isScaleOpen)
                                {
                                    // As with the other ACS routine, closeResult is set to true
                                    // after the call.
                                    CloseACS373Com();
                                    isScaleOpen = false;
                                    closeResult = true;
                                }
                                break;
                            case "is880":
                                if (isScaleOpen)
                                {
                                    // OPO_Close pairs with OPO_Open; closeResult is set to true
                                    // afterwards.
                                    OPO_Close();
                                    isScaleOpen = false;
                                    closeResult = true;
                                }
                                break;
                        }
                    }
                    else
                    {
                        // The SerialPort is closed only if it exists and is open; pending input
                        // and output are discarded first. The port object is kept, so the next
                        // open reuses it and its threshold.
                        if (scalePort != null && scalePort.IsOpen)
                        {
                            scalePort.DiscardInBuffer();
                            scalePort.DiscardOutBuffer();
                            scalePort.Close();
                            isScaleOpen = false;
                            closeResult = true;
                        }
                    }
                }
                else if (scaleConfig.PortType == "Http服务")
                {
                    // A non-serial port type never opened anything, so closing reports false.
                    isScaleOpen = false;
                    closeResult = false;
                }
                else
                {
                    isScaleOpen = false;
                    closeResult = false;
                }
            }
            catch (Exception e)
            {
                // If a close call throws, isScaleOpen may still be true, so a later call will try
                // to close again.
                Log4NetService.NotesToFile("关闭电子秤端口出错" + e.Message);
                return false;
            }
            Log4NetService.NotesToFile("scale.user@mail.example");
            return closeResult;
        }
    }
}
