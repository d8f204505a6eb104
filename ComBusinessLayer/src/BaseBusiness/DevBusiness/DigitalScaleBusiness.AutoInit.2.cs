/*
 * Opens and closes the configured electronic scale, choosing its connection path from settings
 * read through PConfig_Business. AutoInitElecDev uses one of two paths: a vendor driver call
 * picked by the exact model name, or a raw SerialPort whose framing and receive threshold depend
 * on the model. AutocloseElecDev undoes whichever path the same settings select. The fields
 * driver_status and close_driver are shared between the two methods and between calls.
 * driver_status keeps a driver from being opened twice or closed when it was never opened. The
 * shared fields also mean the settings should not change between opening and closing.
 */
using System;
using System.Linq;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using System.IO.Ports;
using AcsChargeDll;
using CyraTroAiFoodMachine.Common;
using SeviceLayer;
using ZYDeviceClassDll;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    public partial class DigitalScaleBusiness : IDigitalScaleBusiness
    {
        /// <summary>
        /// Returns true when the scale connection is open, or was already open from an earlier
        /// call. Returns false when the port is the placeholder, the model is the excluded entry,
        /// the port type is not "serial", or any step throws.
        /// </summary>
        public bool AutoInitElecDev()
        {
            
            // Keeps the model name in digitalScaleModel for the checks below and, presumably, for
            // code that reads it later.
            digitalScaleModel = PConfig_Business.ElecName;

            // The comparison with "COMX" ignores case. ElecPort and ElecName are dereferenced
            // here, outside the try, so a null setting throws out of the method instead of being
            // logged.
            if (!"COMX".ToLower().Equals(PConfig_Business.ElecPort.ToLower()))//通讯端口不为空时才注册
            {
                // When the model matches this literal, nothing is opened and the method falls
                // through to return false.
                if (!"没有模拟电子秤".ToLower().Equals(digitalScaleModel.ToLower()))
                {
                    // Every failure below is caught, logged with its message and turned into
                    // false, including a non-numeric ElecBaud passed to int.Parse or
                    // SerialPort.Open failing.
                    try
                    {
                        // Only the "serial" port type opens anything. The other types just set
                        // driver_status to false.
                        if (PConfig_Business.PortType == "serial")
                        {
                            // When ElecInitDLL is "Y", a vendor driver is used. Any other value
                            // opens a raw SerialPort and installs Sp_DataReceived.
                            if (PConfig_Business.ElecInitDLL == "Y")
                            {
                                // Case names must match ElecName exactly. An unmatched name opens
                                // nothing, leaves driver_status as it was and goes straight to the
                                // outcome log.
                                switch (PConfig_Business.ElecName)
                                {

                                    // These first three models share one sequence: create the PS1
                                    // comm object, then open the port at a fixed 9600 baud,
                                    // ignoring ElecBaud.
                                    case "PS1电子秤称量（称量大于40斤委托厂家在软件里写死增扣货逻辑）":
                                        // This guard makes a repeat call a no-op. If driver_status
                                        // is already true, nothing is reopened and the method
                                        // returns true.
                                        if (!driver_status)
                                        {
                                            createPS1Comm();
                                            driver_status = openPS1Port(PConfig_Business.ElecPort, 9600);
                                        }
                                        break;
                                    case "托利多PS1电子秤称量":
                                        if (!driver_status)
                                        {
                                            createPS1Comm();
                                            driver_status = openPS1Port(PConfig_Business.ElecPort, 9600);
                                        }
                                        break;
                                    case "雅斯扣 电子秤称量":
                                        if (!driver_status)
                                        {
                                            createPS1Comm();
                                            driver_status = openPS1Port(PConfig_Business.ElecPort, 9600);
                                        }
                                        break;
                                    case "钉剑薄膜电子秤称量":
                                        if (!driver_status)
                                        {
                                            // Both callback delegates are stored in fields, so
                                            // they stay referenced for as long as this object
                                            // does. They are registered under the ids "0" and
                                            // "65535" before __Open is called.
                                            msr_hHandle = new SeviceLayer.ServiceHelper.DingJianOS2New.SensorInfo(OSS2_SensorInformationCallback);
                                            SeviceLayer.ServiceHelper.DingJianOS2New.__SetCallBackFunc("0", msr_hHandle);
                                            mpar_hHandle = new SeviceLayer.ServiceHelper.DingJianOS2New.IS1Info(OSS2_IS1_UnitWeightCallback);
                                            SeviceLayer.ServiceHelper.DingJianOS2New.__SetCallBackFunc("65535", mpar_hHandle);
                                            // Unlike the fixed-rate cases, this driver takes its
                                            // baud rate from ElecBaud.
                                            driver_status = SeviceLayer.ServiceHelper.DingJianOS2New.__Open(PConfig_Business.ElecPort, Convert.ToInt32(PConfig_Business.ElecBaud));
                                        }
                                        break;
                                    case "怡通电子秤（BLM150D）":
                                        if (!driver_status)
                                        {
                                            int portNum;
                                            // The port number is made of the digits in the port
                                            // name: "COM12" gives "12" and portNum 12. If there
                                            // are no digits, TryParse leaves portNum at
                                            // 0.
                                            int.TryParse(new string(PConfig_Business.ElecPort.Where(char.IsDigit).ToArray()), out portNum);
                                            // The driver reports success as 1. Any other return
                                            // value leaves driver_status false.
                                            driver_status = pcbox_OpenComm(portNum, int.Parse(PConfig_Business.ElecBaud)) == 1;

                                        }
                                        break;
                                    case "爱康":
                                        if (!driver_status)
                                        {
                                            // Same port-number derivation as above, opened at a
                                            // fixed 9600 baud.
                                            int portNum;
                                            int.TryParse(new string(PConfig_Business.ElecPort.Where(char.IsDigit).ToArray()), out portNum);
                                            driver_status = OpenADCom(portNum, 9600);
                                            if (driver_status)
                                            {
                                                Log4NetService.NotesToFile("4444444444444");
                                            }
                                            else
                                            {
                                                Log4NetService.NotesToFile("55555555555555555555");
                                            }
                                        }
                                        break;
                                    case "JWT连接品川":
                                        if (!driver_status)
                                        {
                                            int portNum;
                                            int.TryParse(PConfig_Business.ElecPort.Substring(PConfig_Business.ElecPort.Length - 1), out portNum);
                                            // This driver takes the full port name, such as
                                            // "COM3", rather than the parsed number.
                                            driver_status = Connect_pc(PConfig_Business.ElecPort, 9600);
                                        }
                                        break;
                                    case "东芝称重EB-LC2秤（通饮模式）":
                                        if (!driver_status)
                                        {
                                            int portNum;
                                            int.TryParse(PConfig_Business.ElecPort.Substring(PConfig_Business.ElecPort.Length - 1), out portNum);
                                            // Also passes the full port name. Each outcome writes
                                            // one of two fixed marker strings to the general log.
                                            driver_status = EB_Connect(PConfig_Business.ElecPort, 9600);
                                            if (driver_status)
                                            {
                                                Log4NetService.NotesToFile("111111111");
                                            }
                                            else
                                            {
                                                Log4NetService.NotesToFile("1111111111112222222222222");
                                            }
                                        }
                                        break;
                                    case "双杰":
                                        if (!driver_status)
                                        {
                                            int portNum;
                                            int.TryParse(new string(PConfig_Business.ElecPort.Where(char.IsDigit).ToArray()), out portNum);
                                            driver_status = OpenADCom(portNum, 9600);
                                        }
                                        break;
                                    case "JWT连接":
                                        if (!driver_status)
                                        {
                                            int portNum;
                                            int.TryParse(new string(PConfig_Business.ElecPort.Where(char.IsDigit).ToArray()), out portNum);

                                            // Opens by port number at a fixed 9600 baud.
                                            driver_status = OpenDevice(portNum, 9600);
                                            if (driver_status)
                                            {
                                                // InitImplement runs only after OpenDevice has
                                                // succeeded, so a failed open skips that
                                                // initialisation.
                                                InitImplement();
                                            }
                                        }
                                        break;
                                    case "THD称":
                                        if (!driver_status)
                                        {
                                            int portNum;
                                            int.TryParse(new string(PConfig_Business.ElecPort.Where(char.IsDigit).ToArray()), out portNum);

                                            // The driver takes unsigned values. A failed parse
                                            // passes port 0.
                                            driver_status = OpenACSSCom((uint)portNum, (uint)9600);
                                        }
                                        break;
                                    case "pc连接联铭":
                                        if (!driver_status)
                                        {
                                            // No device call is made. The connection is simply
                                            // marked open, so the close side has nothing to
                                            // release either.
                                            driver_status = true;
                                        }
                                        break;
                                    case "THD称（芙一）":
                                        if (!driver_status)
                                        {
                                            int portNum;
                                            int.TryParse(new string(PConfig_Business.ElecPort.Where(char.IsDigit).ToArray()), out portNum);

                                            driver_status = OpenACS373Com((uint)portNum, (uint)9600);
                                        }
                                        break; case "OPO-OM检重":
                                        if (!driver_status)
                                        {
                                            // Port and baud go in as one comma-separated string,
                                            // for example "COM3" and "9600" become "COM3,9600".
                                            // Any non-zero return counts as success.
                                            driver_status = 0 != OPO_Open(PConfig_Business.ElecPort + "," + PConfig_Business.ElecBaud);
                                        }
                                        break;
                                    default:
                                        break;

                                }

                                // The outcome of the driver path goes to the file named by
                                // ElecComLog, prefixed with the model name. This also happens when
                                // no case matched.
                                if (!driver_status)
                                {
                                    Log4NetService.NotesToFile3(PConfig_Business.ElecName + "连接失败！", PConfig_Business.ElecComLog);
                                }
                                else
                                {
                                    Log4NetService.NotesToFile3(PConfig_Business.ElecName + "连接成功！", PConfig_Business.ElecComLog);
                                }
                            }

                            //农峰秤、默顿串口方式
                            else
                            {

                                // The SerialPort is created only once. Later calls reuse it, so
                                // port, baud or model changes made after the first creation do not
                                // affect it.
                                if (sp == null)
                                {
                                    // The chosen model, connection type, port and baud are logged
                                    // before the port object is built.
                                    Log4NetService.NotesToFile2("电子秤型号:" + PConfig_Business.ElecName + "连接方式： 串口" + "\r\n" + "电子秤端口:" + PConfig_Business.ElecPort + "\r\n" + "波特率" + PConfig_Business.ElecBaud);
                                    // This check uses Contains, not an exact match, so any model
                                    // name containing this text gets odd parity and 7 data bits.
                                    if (PConfig_Business.ElecName.Contains("泉州鑫恒默顿ACS-CB-01艾科秤"))
                                    {
                                        // With a threshold of 26, DataReceived is raised only once
                                        // at least 26 bytes are waiting in the receive buffer.
                                        sp = new SerialPort(PConfig_Business.ElecPort, int.Parse(PConfig_Business.ElecBaud), Parity.Odd, 7);
                                        sp.ReceivedBytesThreshold = 26;
                                    }
                                    else
                                    {
                                        // Every other model uses no parity and 8 data bits. Stop
                                        // bits keep the SerialPort default.
                                        sp = new SerialPort(PConfig_Business.ElecPort, int.Parse(PConfig_Business.ElecBaud), Parity.None, 8);
                                        // The threshold tells DataReceived how many bytes to wait
                                        // for, and differs per model. Unlisted models keep the
                                        // SerialPort default threshold of 1, so the handler fires
                                        // on every byte.
                                        switch (PConfig_Business.ElecName)
                                        {
                                            case "农峰ACS-TC计价秤":
                                                // For example, this model raises DataReceived only
                                                // after 5 bytes have arrived.
                                                sp.ReceivedBytesThreshold = 5;
                                                break;
                                            case "青岛华天TH-WP-3秤":
                                                sp.ReceivedBytesThreshold = 9;
                                                break;
                                            case "泉州鑫恒新牧泽OPO检重（爱康插件）":
                                                sp.ReceivedBytesThreshold = 12;
                                                break;
                                            case "日书ACS-_ELL(I)秤":
                                                sp.ReceivedBytesThreshold = 8;
                                                break;
                                            case "日书ACS-FL称（2019 - 6后新产品）":
                                                sp.ReceivedBytesThreshold = 16;
                                                break;
                                            case "诺咨澜JWT连接手工模式":
                                                sp.ReceivedBytesThreshold = 16;
                                                break;
                                            case "渝讯试两天连接浦纪":
                                                sp.ReceivedBytesThreshold = 31;
                                                break;
                                            case "YH-双杰称":
                                                sp.ReceivedBytesThreshold = 21;
                                                break;
                                            // This entry is listed but sets no threshold, so it
                                            // keeps the default like an unlisted model.
                                            case "请设置：默认进入本界面时无法打开电子秤连接onLoaded默认初始化会关闭前面打开的电子秤":
                                                break;
                                            case "户户通维尔康串口电子秤（狮子称）":
                                                sp.ReceivedBytesThreshold = 18;
                                                break;
                                        }
                                    }
                                }

                                // Open is skipped when the reused port is already open. A missing
                                // or busy port makes Open throw, which the catch turns into false.
                                if (!sp.IsOpen)
                                {
                                    sp.Open();
                                }
                                // If the port still is not open at this point, driver_status is
                                // left unchanged and is returned as it stands.
                                if (sp.IsOpen)
                                {
                                    Log4NetService.NotesToFile("串口已经打开");

                                    //读取初始化命令
                                    string balCMD = "";
                                    // The start command comes from GetBalCMD, which is passed an
                                    // empty string.
                                    balCMD = GetBalCMD(balCMD);

                                    // A null, empty or whitespace-only command is not sent. The
                                    // port is still treated as connected.
                                    if (!string.IsNullOrWhiteSpace(balCMD))
                                    {
                                        // SerialPort.Write(string) sends the text using the port's
                                        // Encoding.
                                        sp.Write(balCMD);
                                    }

                                    // The command is logged to the scale log even when it is
                                    // empty.
                                    Log4NetService.NotesToFile3("电子秤初始化命令：" + balCMD, PConfig_Business.ElecComLog);
                                    // Success is recorded only after the optional start command
                                    // has been written without throwing.
                                    driver_status = true;
                                    // The receive handler is attached after the start command is
                                    // written, so any reply to it goes through Sp_DataReceived
                                    // only if it arrives after this line.
                                    sp.DataReceived -= Sp_DataReceived;
                                    sp.DataReceived += Sp_DataReceived;
                                }
                            }


                        }
                        else if (PConfig_Business.PortType == "network")
                        {
                            // No network connection is implemented on this path. It always reports
                            // false.
                            driver_status = false;
                        }
                        else
                        {
                            driver_status = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("启动自动检测设备异常：" + ex.Message);
                        return false;
                    }

                    // Returns driver_status whether this call opened the connection or an earlier
                    // call already had.
                    return driver_status;
                }

            }

        // Reached when the port is the placeholder or the model is the excluded entry.
        // driver_status is not touched here.
        return false;

        }

        /// <summary>
        /// Closes whichever connection AutoInitElecDev opened, chosen by the same settings. Returns
        /// the close_driver field, or false if closing threw.
        /// </summary>
        public bool AutocloseElecDev()
        {
            try
            {
                // Port type and driver flag must still hold the values used when opening.
                // Otherwise the wrong path is taken and the open connection is left alone.
                if (PConfig_Business.PortType == "serial")
                {

                    if (PConfig_Business.ElecInitDLL == "Y")
                    {
                        // This mirrors the open switch. Each case acts only when driver_status is
                        // true, so closing twice or closing something never opened does nothing.
                        switch (PConfig_Business.ElecName)
                        {
                            case "PS1电子秤称量（称量大于40斤委托厂家在软件里写死增扣货逻辑）":
                                if (driver_status)
                                {
                                    // The port is closed before the comm object is destroyed, the
                                    // reverse of createPS1Comm followed by openPS1Port.
                                    closePS1Port();
                                    destoryPS1Comm();
                                    driver_status = false;
                                    close_driver = true;
                                }
                                break;

                            case "托利多PS1电子秤称量":
                                if (driver_status)
                                {
                                    closePS1Port();
                                    destoryPS1Comm();
                                    driver_status = false;
                                    close_driver = true;
                                }
                                break;
                            case "雅斯扣 电子秤称量":
                                if (driver_status)
                                {
                                    closePS1Port();
                                    destoryPS1Comm();
                                    driver_status = false;
                                    close_driver = true;
                                }
                                break;
                            case "钉剑薄膜电子秤称量":
                                if (driver_status)
                                {
                                    // No result is checked here. close_driver is set to true once
                                    // __Close returns without throwing.
                                    SeviceLayer.ServiceHelper.DingJianOS2New.__Close();
                                    driver_status = false;
                                    close_driver = true;
                                }
                                break;
                            case "爱康":
                                if (driver_status)
                                {
                                    // close_driver takes the driver's own close result, while
                                    // driver_status is cleared either way.
                                    close_driver = CloseADCom();
                                    driver_status = false;
                                }
                                break;
                            case "JWT连接品川":
                                if (driver_status)
                                {
                                    close_driver = Disconnect_pc();
                                    driver_status = false;
                                }
                                break;
                            case "东芝称重EB-LC2秤（通饮模式）":
                                if (driver_status)
                                {
                                    close_driver = EB_Disconnect();
                                    driver_status = false;
                                }
                                break;
                            case "怡通电子秤（BLM150D）":

                                if (driver_status)
                                {
                                    // As when opening, the driver reports success as 1.
                                    close_driver = pcbox_CloseComm() == 1;
                                    driver_status = false;
                                }
                                break;
                            case "双杰":
                                if (driver_status)
                                {
                                    close_driver = CloseADCom();
                                    driver_status = false;
                                }
                                break;
                            case "JWT连接":
                                //关闭串口
                                if (driver_status)
                                {
                                    // The result of CloseDevice becomes the method's return value.
                                    close_driver = CloseDevice();
                                    driver_status = false;
                                }
                                break;
                            case "THD称":
                                if (driver_status)
                                {
                                    // This close call returns nothing, so success is assumed once
                                    // it returns without throwing.
                                    CloseACSSCom();
                                    driver_status = false;
                                    close_driver = true;
                                }
                                break;
                            case "pc连接联铭":
                                if (driver_status)
                                {

                                    // Nothing was opened for this model, so closing only resets
                                    // the flags.
                                    driver_status = false;
                                    close_driver = true;
                                }
                                break;
                            case "THD称（芙一）":
                                if (driver_status)
                                {
                                    CloseACS373Com();
                                    driver_status = false;
                                    close_driver = true;
                                }
                                break;
                            case "OPO-OM检重":
                                if (driver_status)
                                {
                                    // OPO_Close's return value is not checked. close_driver is set
                                    // to true once the call returns without throwing.
                                    OPO_Close();
                                    driver_status = false;
                                    close_driver = true;
                                }
                                break;
                        }
                    }
                    else
                    {
                        // The raw serial path only acts on a port that exists and is open. The
                        // SerialPort object is kept, so AutoInitElecDev can reopen it later.
                        if (sp != null && sp.IsOpen)
                        {

                            if (sp != null && sp.IsOpen)
                            {
                                // Pending input and output bytes are thrown away before Close, so
                                // no partial scale frame is left for the next open.
                                sp.DiscardInBuffer();
                                sp.DiscardOutBuffer();
                                sp.Close();
                                driver_status = false;
                                close_driver = true;
                            }


                        }
                    }


                }
                else if (PConfig_Business.PortType == "network")
                {
                    // The network path has nothing to release. It clears both flags and reports
                    // false.
                    driver_status = false;
                    close_driver = false;
                }
                else
                {
                    driver_status = false;
                    close_driver = false;
                }
            }
            catch (Exception ex)
            {
                // An exception during closing is logged with its message and reported as false.
                // The flags keep whatever values they had when it was thrown.
                Log4NetService.NotesToFile("自动关闭设备异常：" + ex.Message);
                return false;
            }
            // The success message is logged on every path that did not throw, whatever
            // close_driver holds.
            Log4NetService.NotesToFile("设备关闭成功！");
            // close_driver is a field, so on paths that do not assign it, the value left by an
            // earlier call is returned.
            return close_driver;

        }

      
    }
}
