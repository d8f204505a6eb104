/*
 * Keeps one static state for the checkout scale. The shared scaleParam selects the vendor routine
 * through its port name, port type, init mode and scale name, and the flags isPortOpen and
 * isReleased record whether the driver is held. closeElecDev releases the driver and reports
 * whether that worked. ElecDecTare and ElecZero send tare and zero commands, either as raw frames
 * over the shared serialPort or through native vendor routines, and the drawer methods pass
 * straight through to driver calls. Every field is static, so all instances share one port, one
 * parameter set and one set of flags.
 */
using System;
using System.IO.Ports;
using System.Text;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using Models.DeviceModels;
using Models.SetModels;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    public partial class DigitalScaleBusiness : IDigitalScaleBusiness
    {
        public delegate void OnCallBack(string sResult, int sResultLength);

        private static string receivedData = "";
        private static decimal currentWeight = 0;

        /// <summary>
        /// 控制数字标签秤的串口资源
        /// </summary>
        private static SerialPort serialPort = null;
        private static WeightData weightData = new WeightData();
        private static WeightData lastWeightData = new WeightData();

        /// <summary>
        /// Every branch below is chosen from this object: ElecPort and ElecName are lowered before
        /// comparison, so they must be non-null or ToLower throws, and PortType and ElecInitDLL
        /// gate the release path.
        /// </summary>
        private static DigitalScaleParamDto scaleParam = new DigitalScaleParamDto();
        private static decimal tareWeight = 0M;

        static bool isReading = false;
        /// <summary>
        /// closeElecDev reads and writes these two flags and returns isReleased on its normal path,
        /// so a branch that leaves isReleased alone returns whatever an earlier call stored there.
        /// </summary>
        static bool isPortOpen = false;
        static bool isReleased = false;
        private static bool isStable = false;

        private static string scaleName = "";

        #region 关闭设备

        /// <summary>
        /// Returns false straight away when the guard on port and scale name fails, false when a
        /// driver call throws, and otherwise the current isReleased value.
        /// </summary>
        public bool closeElecDev()
        {
            if (!"comb".Equals(scaleParam.ElecPort.ToLower()) && !"shuzicheng".Equals(scaleParam.ElecName.ToLower()))
            {
                try
                {
                    // Only the COM port type reaches the driver calls; any other type clears both
                    // flags, so the method then returns false.
                    if (scaleParam.PortType == "COM")
                    {
                        // With COM but an init mode other than DLL, no branch runs and the stored
                        // isReleased value is returned unchanged.
                        if (scaleParam.ElecInitDLL == "DLL")
                            switch (scaleParam.ElecName)
                            {
                                case "印象":
                                    {
                                        // The release runs only while the port is marked open, so
                                        // a second call finds isPortOpen false, does nothing and
                                        // returns the isReleased value left by the first call.
                                        if (isPortOpen)
                                        {
                                            closePS1Port();
                                            destoryPS1Comm();
                                            isPortOpen = false;
                                            isReleased = true;
                                        }
                                        break;
                                    }
                                case "印象秤2":
                                    {
                                        if (isPortOpen)
                                        {
                                            closePS1Port();
                                            destoryPS1Comm();
                                            isPortOpen = false;
                                            isReleased = true;
                                        }
                                        break;
                                    }
                                case "双安":
                                    {
                                        if (isPortOpen)
                                        {
                                            SeviceLayer.ServiceHelper.DingJianOS2New.__Close();
                                            isPortOpen = false;
                                            isReleased = true;
                                        }
                                        break;
                                    }
                                case "精博":
                                    {
                                        if (isPortOpen)
                                        {
                                            // Here isReleased takes the driver call's own result
                                            // instead of being forced true, so a failed close
                                            // makes the method return false.
                                            isReleased = CloseADCom();
                                            isPortOpen = false;
                                        }

                                        break;
                                    }

                                case "精博2":
                                    {
                                        if (isPortOpen)
                                        {
                                            isReleased = Disconnect_pc();
                                            isPortOpen = false;
                                        }
                                        break;
                                    }

                                case "精博3":
                                    {
                                        if (isPortOpen)
                                        {
                                            isReleased = EB_Disconnect();
                                            isPortOpen = false;
                                        }
                                        break;
                                    }

                                case "盟霸3":
                                    {
                                        if (isPortOpen)
                                        {
                                            isReleased = CloseADCom();
                                            isPortOpen = false;
                                        }
                                        break;
                                    }

                                case "数字度量":
                                    {
                                        if (isPortOpen)
                                        {
                                            isReleased = CloseDevice();
                                            isPortOpen = false;
                                        }
                                        break;
                                    }

                                case "计通":
                                    {
                                        if (isPortOpen)
                                        {
                                            CloseACSSCom();
                                            isPortOpen = false;
                                            isReleased = true;
                                        }
                                        break;
                                    }

                                case "计通2":
                                    {
                                        // This branch changes only the flags and makes no driver
                                        // call.
                                        if (isPortOpen)
                                        {
                                            isPortOpen = false;
                                            isReleased = true;
                                        }
                                        break;
                                    }

                                case "艾慧精工":
                                    {
                                        if (isPortOpen)
                                        {
                                            CloseACS373Com();
                                            isPortOpen = false;
                                            isReleased = true;
                                        }
                                        break;
                                    }
                            }
                    }
                    else
                    {
                        isPortOpen = false;
                        isReleased = false;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from a vendor call is logged with its message and becomes a
                    // false result; flags changed before the throw keep their new values.
                    SeviceLayer.Log4NetService.NotesToFile("释放称重资源出错：" + ex.Message);
                    return false;
                }
                // The success line is logged even when the branch taken left isReleased false.
                SeviceLayer.Log4NetService.NotesToFile("已经释放称重资源");
                return isReleased;
            }
            return false;
        }
        #endregion
        /// <summary>
        /// Sends a tare command for the configured scale. It first copies the scale name from
        /// scaleParam into the static scaleName, and a name that matches no case falls to the
        /// default branch and sends nothing.
        /// </summary>
        public void ElecDecTare()
        {
            scaleName = scaleParam.ElecName;
            string req = "";

            byte[] buf;

            byte checkcode = 0;
            if (!"comb".Equals(scaleParam.ElecPort.ToLower()))
            {
                string elecName = scaleName;
                switch (elecName)
                {
                    case "双安":
                        // The serial-frame branches write only when the shared port is already
                        // open; otherwise they silently send nothing. serialPort must be assigned
                        // beforehand, because IsOpen is read on it directly.
                        if (!serialPort.IsOpen)
                            break;
                        // A five-character text frame ending in character code 9 (tab);
                        // SerialPort.Write(string) converts it to bytes with the port's Encoding
                        // property.
                        req = new string(new char[] { '<', 'T', 'K', '>', (char)9 });
                        if (string.IsNullOrWhiteSpace(req))
                            break;
                        serialPort.Write(req);
                        break;

                    case "卡芙曼":
                        if (!serialPort.IsOpen)
                            break;
                        req = new string(new char[] { 'ÿ', (char)11 });
                        if (string.IsNullOrWhiteSpace(req))
                            break;
                        serialPort.Write(req);
                        break;

                    case "天霸901":
                        if (!serialPort.IsOpen)
                            break;
                        // The two command bytes go through wQIj5p1jJ6K, whose one-byte result
                        // becomes the fifth byte sent. The same two bytes are repeated as the
                        // third and fourth bytes of the frame, so changing the command means
                        // changing both places.
                        byte[] cmd = new byte[2] { 2, 3 };
                        checkcode = wQIj5p1jJ6K(cmd);
                        buf = new byte[5] { 0x55, 0xaa, 0x02, 0x03, checkcode };
                        // Exactly five bytes are written, starting at offset 0 of the frame.
                        serialPort.Write(buf, 0, 5);
                        break;

                    case "计通":
                        // Encoding.Default is the system ANSI code page under .NET Framework; each
                        // of these four ASCII characters becomes one byte, so a four-byte array is
                        // passed to the native call.
                        req = "A321";
                        DecTareACSSWeight(Encoding.Default.GetBytes(req));
                        break;


                    case "计通2":
                        req = "A321";
                        DecTareISmartEvoWeight(Encoding.Default.GetBytes(req));
                        break;

                    case "C20":
                        // These branches hand the command to native routines and never check the
                        // serial port, so they run whether or not serialPort is open.
                        pcbox_tare();
                        break;

                    case "数字度量":
                        OPO_Tare();
                        break;

                    case "润科力丰":
                        // Encoded the same way as above, these three characters give a three-byte
                        // array.
                        string buf1 = "13F";
                        LFclear_tare(Encoding.Default.GetBytes(buf1));
                        break;

                    default:
                        break;
                }

            }
        }
        #region 开钱箱(艾慧)
        /// <summary>
        /// Returns the native drawer routine's integer result unchanged; no scale parameter or flag
        /// is checked first.
        /// </summary>
        public int NewISmartEvoOpenDrawer()
        {
            return ISmartEvoOpenDrawer();
        }

        /// <summary>
        /// Same pass-through as above, for the other drawer routine.
        /// </summary>
        public int NewACSOpenDrawer()
        {
            return ACSOpenDrawer();
        }
        #endregion
        /// <summary>
        /// Mirrors ElecDecTare with zero commands. It uses the same guard, the same case names and
        /// the same requirement that serialPort be assigned, and the serial branches differ only in
        /// the command character or byte.
        /// </summary>
        public void ElecZero()
        {
            scaleName = scaleParam.ElecName;
            byte[] buf;
            string req = "";
            byte checkcode = 0;
            if (!"comb".Equals(scaleParam.ElecPort.ToLower()))
            {
                switch (scaleName)
                {
                    case "双安":
                        if (!serialPort.IsOpen) break;
                        // The same five-character frame as the tare command, with Z in place of T.
                        req = new string(new char[] { '<', 'Z', 'K', '>', (char)9 });
                        if (string.IsNullOrWhiteSpace(req)) break;
                        serialPort.Write(req);
                        break;
                    case "卡芙曼":
                        if (!serialPort.IsOpen) break;
                        // The second character is code 10 here, where the tare command uses 11.
                        req = new string(new char[] { 'ÿ', (char)10 });
                        if (string.IsNullOrWhiteSpace(req)) break;
                        serialPort.Write(req);
                        break;
                    case "天霸901":
                        if (!serialPort.IsOpen) break;
                        // The second command byte is 4, where the tare command uses 3. The check
                        // byte is recomputed from this pair, and the frame repeats the 4 in its
                        // fourth position.
                        byte[] cmd = new byte[2] { 2, 4 };
                        checkcode = wQIj5p1jJ6K(cmd);
                        buf = new byte[5] { 0x55, 0xaa, 0x02, 0x04, checkcode };
                        serialPort.Write(buf, 0, 5);
                        break;
                    case "计通":
                        // Unlike the tare branches, these native zero routines take no argument,
                        // so no command bytes are built here.
                        ZeroACSSWeight();
                        break;

                    case "计通2":
                        ZeroISmartEvoWeight();
                        break;

                    case "C20":
                        pcbox_zero();
                        break;

                    case "数字度量":
                        OPO_Zero();
                        break;

                    case "润科力丰":
                        LFsend_zero();
                        break;

                    default:
                        break;
                }

            }
        }
    }
}
