/*
 * Closes the electronic scale connection and sends tare and zero commands to it, choosing the
 * action by the scale name held in the shared static scaleParamDto. All three operations first
 * skip the device when its lowercased port equals the excluded-port value, and closing also skips
 * it when the lowercased name equals strMiddleStr. Closing calls per-model close helpers when the
 * DLL port type and DLL initialisation are configured; otherwise it closes the shared serialObj
 * port. Tare and zero either write a model-specific command straight to serialObj, hand the work
 * to a model helper, or return without sending anything. State lives in static fields, so every
 * instance shares one open flag, one result flag and one serial port.
 */
using Models.Constant;
using Models.DeviceModels;
using Models.SetModels;
using SeviceLayer;
using SeviceLayer.ServiceHelper;
using System;
using System.IO.Ports;
using System.Management;
using System.Text;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    public partial class DigitalScaleBusiness : IBaseBusiness.IDevBusiness.IDigitalScaleBusiness
    {
        /// <summary>
        /// Overwritten with ElecName at the start of ElecDecTare and ElecZero, so after either runs
        /// it holds the scale name that drives their switch.
        /// </summary>
        private static string strPortName = "";
        private static bool bIsCCScaleOpen = false;
        /// <summary>
        /// Each DLL-model branch of closeElecDev acts only while this is true and sets it to false
        /// once its close call returns.
        /// </summary>
        private static bool bIsElecScaleOpen = false;
        /// <summary>
        /// Returned by closeElecDev on every path that does not throw. Because it is static and is
        /// only assigned on branches that actually close something, a call that matches no model,
        /// or finds the scale already closed, returns whatever an earlier call left here (false at
        /// start).
        /// </summary>
        private static bool bCloseResult = false;
        /// <summary>
        /// Shared port used by the non-DLL close path and by the direct-write tare and zero
        /// commands; the guoya, xinye and JMX branches read its IsOpen directly, so it has to be
        /// non-null before those branches run.
        /// </summary>
        private static SerialPort serialObj = null;
        private static string strWeightRecv = "";
        private static decimal decAccum = 0;
        private static WeightData elecWeightData = new WeightData();

        private static WeightData ccWeightData = new WeightData();

        /// <summary>
        /// Configuration read by all three operations: ElecPort and ElecName pick the device, while
        /// PortType and ElecInitDLL pick how closeElecDev closes it.
        /// </summary>
        private static DigitalScaleParamDto scaleParamDto = new DigitalScaleParamDto();
        private static decimal fltWeight = 0;
        private static bool bOldOPOVersion = false;
        /// <summary>
        /// Closes the electronic scale and returns false when the device is excluded or an
        /// exception is caught, otherwise the value of bCloseResult.
        /// </summary>
        public bool closeElecDev()
        {
            
            // Both checks must pass to close anything. ElecPort and ElecName are lowercased here,
            // outside the try block, so a null value throws to the caller instead of being logged.
            if (scaleParamDto.ElecPort.ToLower()!=GetString.Instance.excluPort && scaleParamDto.ElecName.ToLower()!=GetString.Instance.strMiddleStr)
            {
                try
                {
                    // Only the DLL port type closes anything; any other port type clears the open
                    // flag and makes the result false.
                    if (scaleParamDto.PortType == GetString.Instance.DLLPORT)
                    {

                        // An ElecInitDLL value of exactly "1" routes to model-specific close
                        // calls; any other value treats the scale as a plain serial device on
                        // serialObj.
                        if (scaleParamDto.ElecInitDLL == "1")
                        {
                            string strElec = scaleParamDto.ElecName;
                            // The guards are checked from top to bottom against scaleName entries
                            // by index, so if two entries hold the same name the lower index wins.
                            // A name that matches no case does nothing and leaves both flags as
                            // they were.
                            switch (strElec)
                            {
                                case string s when s == GetString.Instance.scaleName[0]:
                                    {
                                         
                                        if (bIsElecScaleOpen)
                                        {

                                            // The first three models share this sequence: the port
                                            // is closed first and the communication object is
                                            // released after it. The result is then set to true
                                            // without checking either call.
                                            closePS1Port();
                                            destoryPS1Comm();
                                            bIsElecScaleOpen = false;
                                            bCloseResult = true;
                                        }
                                        break;
                                    }
                                case string s when s == GetString.Instance.scaleName[1]:
                                    {
                                        if (bIsElecScaleOpen)
                                        {
                                            closePS1Port();
                                            destoryPS1Comm();
                                            bIsElecScaleOpen = false;
                                            bCloseResult = true;
                                        }
                                        break;
                                    }
                                case string s when s == GetString.Instance.scaleName[2]:
                                    {
                                        if (bIsElecScaleOpen)
                                        {
                                            closePS1Port();
                                            destoryPS1Comm();
                                            bIsElecScaleOpen = false;
                                            bCloseResult = true;
                                        }
                                        break;
                                    }
                                case string s when s == GetString.Instance.scaleName[3]:
                                    {
                                        if (bIsElecScaleOpen)
                                        {
                                            // This model closes through a static call whose
                                            // outcome is not checked, so the result is reported as
                                            // true once it returns.
                                            DingJianOS2New.__Close();
                                            bIsElecScaleOpen = false;
                                            bCloseResult = true;
                                        }
                                        break;
                                    }
                                case string s when s == GetString.Instance.scaleName[4]:
                                    {
                                        if (bIsElecScaleOpen)
                                        {
                                            // Here the helper's own return value becomes the
                                            // result, so a failed close reports false even though
                                            // the open flag is still cleared on the next line.
                                            bCloseResult = CloseADCom();
                                            bIsElecScaleOpen = false;
                                        }
                                        break;
                                    }
                                case string s when s == GetString.Instance.scaleName[5]:
                                    {
                                        if (bIsElecScaleOpen)
                                        {
                                            // As above, the disconnect call's return value is
                                            // passed through as the result.
                                            bCloseResult = Disconnect_pc();
                                            bIsElecScaleOpen = false;
                                        }
                                        break;
                                    }
                                case string s when s == GetString.Instance.scaleName[6]:
                                    {
                                        if (bIsElecScaleOpen)
                                        {
                                            // The result again comes from the disconnect call.
                                            bCloseResult = EB_Disconnect();
                                            bIsElecScaleOpen = false;
                                        }
                                        break;
                                    }
                                case string s when s == GetString.Instance.scaleName[7]:
                                    {
                                        if (bIsElecScaleOpen)
                                        {
                                            // Same close helper and result handling as the
                                            // scaleName[4] case.
                                            bCloseResult = CloseADCom();
                                            bIsElecScaleOpen = false;
                                        }
                                        break;
                                    }

                                case string s when s == GetString.Instance.scaleName[9]:
                                    {
                                        if (bIsElecScaleOpen)
                                        {
                                            // The result comes from CloseDevice.
                                            bCloseResult = CloseDevice();
                                            bIsElecScaleOpen = false;
                                        }
                                        break;
                                    }
                                case string s when s == GetString.Instance.scaleName[10]:
                                    {
                                        if (bIsElecScaleOpen)
                                        {
                                            // The return of this close call is not used, so the
                                            // result is true once it returns.
                                            CloseACSSCom();
                                            bIsElecScaleOpen = false;
                                            bCloseResult = true;
                                        }
                                        break;
                                    }
                                case string s when s == GetString.Instance.scaleName[11]:
                                    {
                                        if (bIsElecScaleOpen)
                                        {
                                            // No device call is made for this model; only the
                                            // flags change, and the close counts as successful.
                                            bIsElecScaleOpen = false;
                                            bCloseResult = true;
                                        }
                                        break;
                                    }
                                case string s when s == GetString.Instance.scaleName[12]:
                                    {
                                        if (bIsElecScaleOpen)
                                        {
                                            // Like the scaleName[10] case, the close call's
                                            // outcome is ignored and the result is set to true.
                                            CloseACS373Com();
                                            bIsElecScaleOpen = false;
                                            bCloseResult = true;
                                        }
                                        break;
                                    }

                            }
                        }
                        else
                        {
                            // Serial fallback: the port is closed only when it exists and is open.
                            // A null or already closed port leaves bCloseResult at its previous
                            // value.
                            if (serialObj != null && serialObj.IsOpen)
                            {
                                serialObj?.Close();
                                bIsElecScaleOpen = false;
                                bCloseResult = true;
                            }
                        }

                        
                    }
                    else
                    {
                        // Non-DLL port types mark the scale closed but report failure.
                        bIsElecScaleOpen = false;
                        bCloseResult = false;
                    }
                }
                catch (Exception ex)
                {
                    // Logs the exception message and returns false. If a close helper threw,
                    // bIsElecScaleOpen was never reset and is still true.
                    Log4NetService.NotesToFile("调用"+GetString.Instance.elecClassName+$"类异常：{ex.Message}");
                    return false;
                }
                // The same message is logged whatever bCloseResult holds, including the non-DLL
                // branch that returns false.
                Log4NetService.NotesToFile(GetString.Instance.strCloseScaleSucc);
                return bCloseResult;
            }


            // Reached when the port is excluded or the name matches strMiddleStr; no device is
            // touched.
            return false;
        }

        /// <summary>
        /// Sends a tare command for the configured scale. Nothing is returned, so callers cannot
        /// tell whether a command was sent.
        /// </summary>
        public void ElecDecTare()
        {
            // Copies the scale name into the shared field that the switch below reads.
            strPortName = scaleParamDto.ElecName;
            string strAT = "";
            byte[] buff51AA2energy ;
            byte bytecrc=0;


            // The excluded-port value is compared against the lowercased ElecPort, so the check
            // ignores case in the configured port.
            if(!GetString.Instance.excluPort.Equals(scaleParamDto.ElecPort.ToLower()))
            {
                // Names are matched exactly and case-sensitively. The models listed first return
                // without sending anything, and a name not listed here ends the method without
                // doing anything.
                switch (strPortName)
                {
                    case "eblb":
                        {
                            
                            return;
                        }
                    case "teller_scan":
                        {
                            
                            return;
                        }
                    case "teller_scan_new":
                        {
                            return;
                        }
                    case "滢宝6824":
                        {
                           
                            return;
                        }
                    case "yb6824":
                        {
                            return;
                        }
                    case "acs":
                        {
                         
                            return;
                        }
                    case "ACS373":
                        {
                        
                            return;
                        }
                    case "ACS_373":
                        {
                            return;
                        }

                    case "SDS-440GB":
                        {
                       
                            return;
                        }
                    case "SDS-440P-CH":
                        {
                            
                            return;
                        }
                    case "xda1585_s6":
                        {
                   
                            return;
                        }
                    case "tld_pos":
                        {
                          
                            return;
                        }
                    case "Electron-YB-10/15kg":
                        {

                            return;
                        }
                    case "DS2":
                        {

                            return;
                        }
                    case "NewDS1":
                        {

                            return;
                        }



                    case "guoya":
                        {
                            // If the port is closed the case breaks and the method ends without
                            // sending.
                            if (serialObj.IsOpen)
                            {
                                strAT = "\xFF\x0B";
                                if (!string.IsNullOrWhiteSpace(strAT))
                                {
                                    // SerialPort.Write(string) encodes the command with the port's
                                    // Encoding before sending.
                                    serialObj.Write(strAT);
                                    return;
                                }
                            }
                            break;
                        }
                    case "xinye":
                        {
                            if (serialObj.IsOpen)
                            {
                                // The checksum is computed over just the two payload bytes. The
                                // five-byte frame is then the two fixed leading bytes, the same
                                // two payload bytes and the CRC8 result. The zero command in
                                // ElecZero differs only in the second payload byte, 0x04 instead
                                // of 0x03.
                                buff51AA2energy = new byte[2] { 0x02, 0x03 };
                                bytecrc = CRC8(buff51AA2energy);
                                buff51AA2energy = new byte[5] { 0x55, 0xAA, 0x02, 0x03, bytecrc };
                                // The whole frame, offset 0 and length 5, is written in one call.
                                serialObj.Write(buff51AA2energy, 0, 5);
                                return;
                            }
                            break;
                        }
                    // These three model names share one case and send the same text command.
                    case "JMX58":
                    case "JMX-58-D3":
                    case "JMX-60-D3":
                        {
                            if (serialObj.IsOpen)
                            {
                                strAT = "<TK>\t";
                                if (!string.IsNullOrWhiteSpace(strAT))
                                {
                                    serialObj.Write(strAT);
                                    return;
                                }
                            }
                            break;
                        }
                    case "ACS51":
                        {
                            strAT = "AT+TARE\x0D\x0A";
                            // The command text is converted with Encoding.Default and the
                            // resulting bytes go to the ACS51 tare helper, which does the sending.
                            DecTareACSSWeight(Encoding.Default.GetBytes(strAT));
                            return;
                        }
                    case "iSmartEvo-6":
                        {
                            strAT = "AT+TARE\x0D\x0A";
                            // The same command text as ACS51 is sent, but through the iSmartEvo
                            // helper.
                            DecTareISmartEvoWeight(Encoding.Default.GetBytes(strAT));
                            return;
                        }
                    case "PCBOX":
                        {

                            // PCBOX, OPO and lf_pos have their own tare helpers, and no command is
                            // built here except the lf_pos text.
                            pcbox_tare();
                            return;
                        }
                    case "OPO":
                        {
                            OPO_Tare();
                            return;
                        }
                    case "lf_pos":
                        {
                            strAT = "#DE_TARA!";
                            // The lf_pos text is turned into bytes with Encoding.Default and
                            // handed to LFclear_tare.
                            LFclear_tare(Encoding.Default.GetBytes(strAT));
                            return;
                        }
                }
            }


        }

        /// <summary>
        /// Public wrapper that returns the integer result of the iSmartEvo drawer helper unchanged.
        /// </summary>
        public int NewISmartEvoOpenDrawer()
        {
            return ISmartEvoOpenDrawer();
        }

        /// <summary>
        /// Public wrapper that returns the integer result of the ACS drawer helper unchanged.
        /// </summary>
        public int NewACSOpenDrawer()
        {
            return ACSOpenDrawer();
        }

        /// <summary>
        /// Sends a zero command for the configured scale. It follows the same structure and
        /// exclusion rule as ElecDecTare, but uses zero commands and helpers.
        /// </summary>
        public void ElecZero()
        {
            // Refreshes the shared scale name before the switch, so the value set by an earlier
            // tare call does not matter.
            strPortName = scaleParamDto.ElecName;
            string strAT = "";
            byte[]buff51AA4zero ;
            byte bytecrc=0;

            if (!GetString.Instance.excluPort.Equals(scaleParamDto.ElecPort.ToLower()))
            {
                // The same exact, case-sensitive matching applies here. The models listed first
                // return without sending, and any unlisted name does nothing.
                switch (strPortName)
                {
                    case "eblb":
                        {
                           
                            return;
                        }
                    case "teller_scan":
                        {
                          
                            return;
                        }
                    case "teller_scan_new":                        
                        {
                            return;
                        }
                    case "滢宝6824":
                        {
               
                            return;
                        }
                    case "yb6824":
                        {
                            
                            return;
                        }
                    case "ACS":
                        {
                          
                            return;
                        }
                    case "ACS373":
                        {
                        
                            return;
                        }
                    case "ACS_373":
                        {

                            return;
                        }
                    case "SDS-440GB":
                        {
                          
                            return;
                        }
                    case "SDS-440P-CH":
                        {

                            return;
                        }
                    case "xda1585_s6":
                        {
                         
                            return;
                        }
                    case "tld_pos":
                        {
                           
                            return;
                        }
                    case "Electron-YB-10/15kg":
                        {

                            return;
                        }
                    case "DS2":
                        {

                            return;
                        }
                    case "NewDS1":
                        {

                            return;
                        }
                    case "guoya":
                        {
                            if (serialObj.IsOpen)
                            {
                                // Sent only while serialObj is open; otherwise the case breaks
                                // without sending.
                                strAT = "\xFF\n";
                                if (!string.IsNullOrWhiteSpace(strAT))
                                {
                                    serialObj.Write(strAT);
                                    return;
                                }
                            }
                            break;
                        }
                    case "xinye":
                        {
                            if (serialObj.IsOpen)
                            {
                                // The frame is built like the tare frame: CRC8 over the two
                                // payload bytes, then the fixed leading bytes, the payload and the
                                // checksum, five bytes in all.
                                buff51AA4zero = new byte[2]{0x02,0x04};
                                bytecrc = CRC8(buff51AA4zero);
                                buff51AA4zero = new byte[5] { 0x55, 0xAA, 0x02, 0x04, bytecrc };
                                serialObj.Write(buff51AA4zero, 0, 5);
                                return;
                            }
                            break;
                        }
                    case "JMX58":
                    case "JMX-58-D3":
                    case "JMX-60-D3":
                        {
                            if (serialObj.IsOpen)
                            {
                                // The three JMX names share this zero command, written as text
                                // through serialObj.
                                strAT = "<ZK>\t";
                                if (!string.IsNullOrWhiteSpace(strAT))
                                {
                                    serialObj.Write(strAT);
                                    return;
                                }
                            }
                            break;
                        }
                    case "ACS51":
                        {
                            // The ACS51 and iSmartEvo zero helpers take no arguments, unlike their
                            // tare counterparts, so any command they send is built inside them.
                            ZeroACSSWeight();
                            return;
                        }
                    case "iSmartEvo-6":
                        {
                            ZeroISmartEvoWeight();
                            return;
                        }
                    case "PCBOX":
                        {

                            // After pcbox_zero the case breaks and the switch ends the method, so
                            // control ends the same way as in the cases that return.
                            pcbox_zero();
                            break;
                        }
                    case "OPO":
                        {
                            OPO_Zero();
                            return;
                        }
                    case "lf_pos":
                        {
                            // lf_pos zeroing is left entirely to LFsend_zero, with no command text
                            // passed in.
                            LFsend_zero();
                            return;
                        }
                }
            }
        }

        /// <summary>
        /// Callback signature that receives a result string together with an integer length value.
        /// </summary>
        public delegate void OnCallBack(string sResult, int sResultLength);
       
    }
}
