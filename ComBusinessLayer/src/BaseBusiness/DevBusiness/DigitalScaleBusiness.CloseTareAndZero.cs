/*
 * Sends close, tare and zero commands to whichever scale model is configured. For each model it
 * either writes fixed frames to a shared serial port or calls native driver functions. All three
 * operations read the same static settings object. Closing also updates static open and success
 * flags, which every instance of the class shares. The serial port and the settings must be set up
 * elsewhere before tare or zero is called, and a port named com0 in any letter case turns every
 * operation into a no-op. Two small wrappers pass drawer-open calls straight through to the driver
 * and return its integer code.
 */
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using Models.DeviceModels;


using Models.SetModels;
using System;
using System.IO.Ports;
using System.Management;
using System.Net.Sockets;
using System.Speech.Synthesis;
using System.Text;

using System.Windows;
using System.Windows.Threading;


namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    public partial class DigitalScaleBusiness : IDigitalScaleBusiness
    {

        /// <summary>
        /// Callback shape that receives a result string together with its length as a separate int.
        /// </summary>
        public delegate void OnResultCallBack(string sResult, int sResultLength);

        #region 添加电子秤
        /// <summary>
        /// 关闭电子秤端口
        /// </summary>
        /// <returns></returns>
        public bool closeElecDev()
        {
            // The port check lowercases the configured value, so both COM0 and com0 skip closing
            // and fall through to return false.
            if (!"com0".Equals(ElecParam.ElecPort.ToLower()) && !"nolinkscale".Equals(ElecParam.ElecName.ToLower()))
            {
                try
                {
                    // Only port type "normal" (the one AutoInitElecDev opens) runs the per-model close. Any other type takes the else
                    // branch, which clears both flags so the method returns false.
                    if (ElecParam.PortType == "normal")
                    {
                        // When ElecInitDLL is anything but "1", no model is closed and the method
                        // returns whatever ElecPortOk already held.
                        if ("1".Equals(ElecParam.ElecInitDLL))
                        {
                            switch (ElecParam.ElecName)
                            {
                                // The three cases here share one teardown: close the port, then
                                // destroy the communication object, in that order, then mark the
                                // scale closed and the close as successful. Each acts only while
                                // isOpenEle says the scale is open, so a second call changes
                                // nothing and returns the earlier ElecPortOk, which is still true.
                                case "LWC PS1":
                                    if (isOpenEle == true)
                                    {
                                        closePS1Port();
                                        destoryPS1Comm();
                                        isOpenEle = false;
                                        ElecPortOk = true;
                                    }
                                    break;
                                case "LWC PS1（数据线）":
                                    if (isOpenEle == true)
                                    {
                                        closePS1Port();
                                        destoryPS1Comm();
                                        isOpenEle = false;
                                        ElecPortOk = true;
                                    }
                                    break;
                                case "LWC PSA（数据线）":
                                    if (isOpenEle == true)
                                    {
                                        closePS1Port();
                                        destoryPS1Comm();
                                        isOpenEle = false;
                                        ElecPortOk = true;
                                    }
                                    break;
                                case "UOTEC(优浦)":
                                    if (isOpenEle == true)
                                    {
                                         SeviceLayer.ServiceHelper.DingJianOS2New.__Close();
                                        isOpenEle = false;
                                        ElecPortOk = true;
                                    }
                                    break;

                                // Here the driver's close result becomes the return value, so a
                                // failed close yields false while isOpenEle is still cleared.
                                case "ZQ电子秤(5.3M)":
                                    if (isOpenEle == true)
                                    {
                                        ElecPortOk = CloseADCom();
                                        isOpenEle = false;
                                    }
                                    break;
                                case "PC标准电子秤":
                                    if (isOpenEle == true)
                                    {
                                        ElecPortOk = Disconnect_pc();
                                        isOpenEle = false;
                                    }
                                    break;
                                case "EB标准电子秤":
                                    if (isOpenEle == true)
                                    {
                                        ElecPortOk = EB_Disconnect();
                                        isOpenEle = false;
                                    }
                                    break;

                                case "ZQ13.3英寸":
                                    if (isOpenEle == true)
                                    {
                                        ElecPortOk = CloseADCom();
                                        isOpenEle = false;
                                    }
                                    break;
                                case "bx电子秤5.3M":
                                     if (isOpenEle)
                                    {
                                        ElecPortOk = CloseDevice();
                                        isOpenEle = false;
                                    }
                                    break;
                                case "惠侨DM-D":
                                    if (isOpenEle)
                                    {
                                        CloseACSSCom();
                                        isOpenEle = false;
                                        ElecPortOk = true;
                                    }
                                    break;
                                case "惠侨ISmartEvo":
                                    if (isOpenEle)
                                    {
                                        isOpenEle = false;
                                        ElecPortOk = true;
                                    }
                                    break;
                                case "舜蕾科技(静默)":
                                    if (isOpenEle)
                                    {
                                        CloseACS373Com();
                                        isOpenEle = false;
                                        ElecPortOk = true;
                                    }
                                    break;
                            }

                        }
                    }
                    else
                    {
                        isOpenEle = false;
                        ElecPortOk = false;
                    }
                }
                catch (Exception ex)
                {
                    // On any exception the flags keep the values they had at the point of failure
                    // and the caller gets false; only the message is logged.
                    SeviceLayer.Log4NetService.NotesToFile("读取数据失败：原因为" + ex.Message);
                    return false;
                }

                SeviceLayer.Log4NetService.NotesToFile("关闭端口成功");
                // The success text is logged on every path that reaches here, including the
                // non-zero port type branch, so the return value, not the log, tells whether
                // closing worked.
                return ElecPortOk;
            }

            return false;
        }
        #endregion


        #region 去皮
        /// <summary>
        /// Tares the configured scale. ElecName is refreshed from ElecParam first, so a changed
        /// model setting takes effect on the next call. Serial models write a fixed command only
        /// when the port is already open; otherwise nothing is sent and no error is raised. Driver
        /// models are called regardless of the port state.
        /// </summary>
        public void ElecDecTare()
        {
            ElecName = ElecParam.ElecName;
            string OpenOrder = "";
            // Command bytes for tare in the framed protocol. They reappear as bytes 3 and 4 of the
            // frame and are what SumCheck receives for the last byte.
            byte[] b1 = new byte[] { 0x02, 0x03 };
            if (!"com0".Equals(ElecParam.ElecPort.ToLower()))
            {
                switch (ElecName)
                {
                    case "LWC PS1":
                        // Precondition: _serialPort has been assigned elsewhere, because IsOpen is
                        // read directly on the static field.
                        if (_serialPort.IsOpen)
                        {
                            // All bytes are below 0x80, so the ASCII conversion keeps each one
                            // unchanged as a single character of the string.
                            OpenOrder = Encoding.ASCII.GetString(new byte[] { 0x3C, 0x54, 0x4B, 0x3E, 0x09 });
                            if (!string.IsNullOrWhiteSpace(OpenOrder))
                            {
                                _serialPort.Write(OpenOrder);
                            }

                        }
                        break;

                    case "LWC PS1（数据线）":
                        if (_serialPort.IsOpen)
                        {
                            OpenOrder = Encoding.ASCII.GetString(new byte[] { 0x3C, 0x54, 0x4B, 0x3E, 0x09 });
                            if (!string.IsNullOrWhiteSpace(OpenOrder))
                            {
                                _serialPort.Write(OpenOrder);
                            }

                        }
                        break;

                    case "LWC PSA（数据线）":
                        if (_serialPort.IsOpen)
                        {
                            byte unm = SumCheck(b1);
                            // Five-byte frame: two fixed leading bytes, the two command bytes from
                            // b1, then the byte computed from them by SumCheck.
                            byte[] buf = new byte[5] { 0x55, 0xAA, 0x02, 0x03, unm };
                            _serialPort.Write(buf, 0, 5);
                        }
                        break;

                    case "ZQ电子秤(5.3M)":
                        if (_serialPort.IsOpen)
                        {
                            OpenOrder = new string(new char[] { '\u00FF', '\v' });
                            if (!string.IsNullOrWhiteSpace(OpenOrder))
                            {
                                _serialPort.Write(OpenOrder);
                            }

                        }
                        break;

                    case "惠侨DM-D":
                        // The same text command is sent to both driver models and to the
                        // dual-display model. It is plain ASCII, so Encoding.Default yields the
                        // same bytes on any ANSI code page.
                        string Bkey3 = "KEY 31";
                        DecTareACSSWeight(Encoding.Default.GetBytes(Bkey3));
                        break;
                    case "惠侨ISmartEvo":
                        string Bkey1 = "KEY 31";
                        DecTareISmartEvoWeight(Encoding.Default.GetBytes(Bkey1));
                        break;
                    case "盘扣PCB":
                        pcbox_tare();
                        break;
                    case "称多多":
                        OPO_Tare();
                        break;
                    case "lfPOS双显示类型1":
                        string Bkey2 = "KEY 31";
                        LFclear_tare(Encoding.Default.GetBytes(Bkey2));
                        break;
                }
            }
        }
        #endregion

        #region 惠侨ISmartEvo换种开钱箱方式
        /// <summary>
        /// Passes the driver's integer result back unchanged; its meaning is defined by the driver
        /// call, not here.
        /// </summary>
        public int NewISmartEvoOpenDrawer()
        {
            return ISmartEvoOpenDrawer();
        }
        #endregion

        #region 惠侨DM-D换种开钱箱方式
        /// <summary>
        /// Same pass-through as the other drawer wrapper, but routed to the other driver's drawer
        /// function.
        /// </summary>
        public int NewACSOpenDrawer()
        {
            return ACSOpenDrawer();
        }
        #endregion

        #region 根据电子秤类型置零
        /// <summary>
        /// 电子秤置零
        /// </summary>
        public void ElecZero()
        {
            // Same dispatch as tare, but with zero commands. ElecName is again refreshed from the
            // settings before the switch.
            ElecName = ElecParam.ElecName;
            string OpenOrder = "";
            // Zero differs from tare here only in the second command byte, so SumCheck also
            // gets a different input and the last frame byte may change with it.
            byte[] b1 = new byte[] { 0x02, 0x04 };
            if (!"com0".Equals(ElecParam.ElecPort.ToLower()))
            {
                switch (ElecName)
                {
                    case "LWC PS1":
                        if (_serialPort.IsOpen)
                        {
                            // This text command differs from the tare one only in its second byte;
                            // the trailing byte is the same.
                            OpenOrder = Encoding.ASCII.GetString(new byte[] { 0x3C, 0x5A, 0x4B, 0x3E, 0x09 });
                            if (!string.IsNullOrWhiteSpace(OpenOrder))
                            {
                                _serialPort.Write(OpenOrder);
                            }
                        }
                        break;
                    case "LWC PS1（数据线）":
                        if (_serialPort.IsOpen)
                        {
                            OpenOrder = Encoding.ASCII.GetString(new byte[] { 0x3C, 0x5A, 0x4B, 0x3E, 0x09 });
                            if (!string.IsNullOrWhiteSpace(OpenOrder))
                            {
                                _serialPort.Write(OpenOrder);
                            }
                        }
                        break;
                    case "LWC PSA（数据线）":
                        if (_serialPort.IsOpen)
                        {
                            byte unm = SumCheck(b1);
                            byte[] buf = new byte[5] { 0x55, 0xAA, 0x02, 0x04, unm };
                            _serialPort.Write(buf, 0, 5);
                        }
                        break;

                    case "ZQ电子秤(5.3M)":
                        if (_serialPort.IsOpen)
                        {
                            OpenOrder = new string(new char[] { '\u00FF', '\n' });
                            if (!string.IsNullOrWhiteSpace(OpenOrder))
                            {
                                _serialPort.Write(OpenOrder);
                            }
                        }
                        break;
                    // The driver zero calls take no arguments, unlike the driver tare calls, which
                    // pass the encoded KEY text.
                    case "惠侨DM-D":
                        ZeroACSSWeight();
                        break;
                    case "惠侨ISmartEvo":
                        ZeroISmartEvoWeight();
                        break;
                    case "盘扣PCB":
                        pcbox_zero();
                        break;
                    case "称多多":
                        OPO_Zero();
                        break;
                    case "lfPOS双显示类型1":
                        LFsend_zero();
                        break;
                }
            }
        }
        #endregion

        #region 声明数据变量

        /// <summary>
        /// Static fields are shared by every instance in the process, so all DigitalScaleBusiness
        /// objects see one port, one settings object and one open state.
        /// </summary>
        private static string ElecName = "";
        private static bool isReadingEle = false;
        /// <summary>
        /// Set false after every close branch runs; closeElecDev acts on several models only while
        /// this is true.
        /// </summary>
        private static bool isOpenEle = false;
        /// <summary>
        /// Return value of closeElecDev. It is changed only inside close branches and the non-zero
        /// port type branch, so it can carry over from an earlier call.
        /// </summary>
        private static bool ElecPortOk = false;
        private static SerialPort _serialPort = null;
        private static string receiveStr = "";
        private static decimal EndNetWeight = 0;
        private static WeightData WeightDataTarget = new WeightData();
        private static WeightData WeightDataTarget1 = new WeightData();
        /// <summary>
        /// Read by close, tare and zero for the model name, port name, port type and driver flag.
        /// It starts as an empty settings object until assigned elsewhere.
        /// </summary>
        private static DigitalScaleParamDto ElecParam = new DigitalScaleParamDto();
        private static decimal Unm = 0;
        private static decimal GlobalLastWeight = 0;
        private static bool GlobalWeightYoudian = false;
        private static bool isElecShow = false;

        #endregion
    }
}
