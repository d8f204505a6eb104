/*
 * Sends an amount to the customer pole display in one of several device formats, chosen by the
 * settings in CommBusiness.displayCashboxParam. DisplayHandle runs Display on a background task,
 * and Display picks a path from DisplayType. The TOPCHOPE type goes through the HSDisplay.dll
 * functions and opens and closes its port on every call. Every other type goes through one shared
 * SerialPort that stays open between calls. On that serial path, some types first write a
 * voice-prompt command, and NumberAutofill and GetDisplayType shape the text that is sent.
 */
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using SeviceLayer;
using System;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    /// <summary>
    /// 顾客显示器
    /// </summary>
    public class DisplayBusiness : IDisplayBusiness
    {
        /// <summary>
        /// Shared by every instance and every background task. It is created on first use and never
        /// closed here, so later calls reuse the open port. Changes to the port or baud setting are
        /// applied only while the port is closed.
        /// </summary>
        static SerialPort serialPort;

        static readonly object serialPortLock = new object();

        #region 旧的顶尖

        [DllImport("HSDisplay.dll", EntryPoint = "HSOpenDComm")]
        public static extern bool HSOpenDComm(int nport, int nparity);

        [DllImport("HSDisplay.dll", EntryPoint = "HSCloseDComm")]
        public static extern bool HSCloseDComm();

        [DllImport("HSDisplay.dll", EntryPoint = "HSSendStr")]
        public static extern bool HSSendStr(string pstr, int nlength);

        [DllImport("HSDisplay.dll", EntryPoint = "VC110_Init")]
        public static extern bool VC110_Init();

        [DllImport("HSDisplay.dll", EntryPoint = "VC110_Cls")]
        public static extern bool VC110_Cls();

        [DllImport("HSDisplay.dll", EntryPoint = "VC110_Display")]
        public static extern bool VC110_Display(int ntranstype, string pamount, int namountlen);

        #endregion

        /// <summary>
        /// 异步显示
        /// </summary>
        /// <param name="sDisplayContent">显示内容</param>
        /// <param name="iDisplayType">显示类型</param>
        public void DisplayHandle(string sDisplayContent, DisplayInfoType iDisplayType)
        {
            // Runs on the thread pool and is not awaited, so the caller returns at once. Any
            // exception from Display, such as a non-numeric baud rate, is swallowed here.
            Task.Run(() =>
             {
                 // When DisplayType is "storestretch", nothing is shown at all.
                 if (CommBusiness.displayCashboxParam.DisplayType != "storestretch")
                 {
                     try
                     {
                         Display(sDisplayContent, iDisplayType);
                     }
                     catch { }
                 }
             });
        }

        /// <summary>
        /// 顾客显示器
        /// </summary>
        /// <param name="sDisplayContent">显示内容</param>
        /// <param name="iDisplayType">显示类型</param>
        public void Display(string sDisplayContent, DisplayInfoType iDisplayType)
        {
            char cStart = (char)27;
            // An empty port setting or "COM0" turns the display off, and the method then ends
            // without writing anything.
            if (!string.IsNullOrEmpty(CommBusiness.displayCashboxParam.DisplayPort) && !"COM0".Equals(CommBusiness.displayCashboxParam.DisplayPort))
            {
                if (CommBusiness.displayCashboxParam.DisplayType == "TOPCHOPE")  //顶尖顾客显示器二线制
                {
                    int nPort = 1;
                    // Takes the digits of the port name as the port number, so "COM3" gives 3 and
                    // "COM12" gives 12.
                    int.TryParse(new string(CommBusiness.displayCashboxParam.DisplayPort.Where(char.IsDigit).ToArray()), out nPort);
                    int nBaud = 9600;
                    int.TryParse(CommBusiness.displayCashboxParam.DisplayBaudRate, out nBaud);
                    // If the DLL fails to open the port, nothing else in the method runs. The
                    // serial branch lies in the else, so the call just ends.
                    if (HSOpenDComm(nPort, nBaud))
                    {
                        Log4NetService.NotesToFile("顾客显示，顶尖：打开端口：" + nBaud.ToString());

                        if (VC110_Init())
                        {
                            Log4NetService.NotesToFile("顾客显示，顶尖：初始化成功");
                        }

                        if (VC110_Cls())
                        {
                            Log4NetService.NotesToFile("顾客显示，顶尖：清除成功");
                        }
                        // The configured interval is kept only within 1–200 ms. For example, 150
                        // stays 150, while 0, 500 or text that won't parse (TryParse gives 0) all
                        // become 100.
                        int iSendIntvl = 100;
                        int.TryParse(CommBusiness.displayCashboxParam.SendIntevel, out iSendIntvl);
                        if (iSendIntvl <= 0 || iSendIntvl > 200)
                            iSendIntvl = 100;
                        Thread.Sleep(iSendIntvl);
                        // Sends only when the content contains the label that GetDisplayType gives
                        // for this type. For a type outside 1–4 the label is "", and
                        // String.Contains("") is always true, so the text is sent.
                        if (sDisplayContent.Contains(GetDisplayType(Convert.ToInt32(iDisplayType))))
                        {
                            if (VC110_Display(Convert.ToInt32(iDisplayType), sDisplayContent, sDisplayContent.Length))
                            {
                                Log4NetService.NotesToFile("顾客显示，顶尖：成功，显示类型：" + sDisplayContent);
                            }
                        }
                        // Pauses again before closing, so the device gets time to handle the
                        // display command.
                        Thread.Sleep(iSendIntvl);

                        HSCloseDComm();
                        Log4NetService.NotesToFile("顾客显示，顶尖：关闭端口");
                        return;
                    }
                }
                else
                {
                    lock (serialPortLock)
                    {
                    if (serialPort == null)
                    {
                        // int.Parse throws on a missing or non-numeric baud setting. The exception
                        // leaves Display, and DisplayHandle swallows it.
                        serialPort = new SerialPort(CommBusiness.displayCashboxParam.DisplayPort, int.Parse(CommBusiness.displayCashboxParam.DisplayBaudRate), Parity.None, 8);
                    }
                    if (!serialPort.IsOpen)
                    {
                        try
                        {
                            // The name and baud are reapplied before each open, so a port that
                            // failed to open, or that was closed, picks up the current settings on
                            // the next call.
                            serialPort.PortName = CommBusiness.displayCashboxParam.DisplayPort;
                            serialPort.BaudRate = int.Parse(CommBusiness.displayCashboxParam.DisplayBaudRate);
                            serialPort.Open();
                        }
                        catch (Exception e)
                        {
                            Log4NetService.NotesToFile("打开显示器串口时异常：" + e.Message);
                        }
                    }
                    // If the open failed above, the exception was only logged and this check skips
                    // all output.
                    if (serialPort.IsOpen)
                    {
                        try
                        {
                            Log4NetService.NotesToFile("显示：" + sDisplayContent + "，内容类型=" + Convert.ToInt32(iDisplayType));
                        }
                        catch { }
                        #region "通用款式"
                        // This type writes the type label, a space and the content as one line. It
                        // sends no voice command and no escape sequences.
                        if (CommBusiness.displayCashboxParam.DisplayType == "STANDARD") //通用
                        {
                            serialPort.WriteLine(GetDisplayType(Convert.ToInt32(iDisplayType)) + " " + sDisplayContent);
                            return;
                        }
                        #endregion

                        //客显声音处理
                        string displaySound = "";
                        // A voice command is written only when DisplayVoice is not "N" and the
                        // type is not SNOWFLAKE. An unrecognised DisplayVoice leaves displaySound
                        // empty, so the Write below sends nothing.
                        if (!(CommBusiness.displayCashboxParam.DisplayVoice == "N" || CommBusiness.displayCashboxParam.DisplayType == "SNOWFLAKE"))//无，或雪花款式，不需要发生声音命令
                        {
                            switch (CommBusiness.displayCashboxParam.DisplayVoice)
                            {
                                case "当班统计":
                                    displaySound = (char)0x1f + "#" + "000000";
                                    break;
                                case "感谢及欢迎":
                                    displaySound = (char)0x1f + "#" + "1002" + "3" + "1";
                                    break;
                                case "标准收款":
                                    displaySound = (char)0x1f + "#" + "1012" + "3" + "1";
                                    break;
                                default:
                                    break;
                            }

                            serialPort.Write(displaySound);
                            // Pauses after the voice command only when SendIntevel is non-blank
                            // and differs from the value looked up for key
                            // NULL_AD_MAC_ADDRESS_MAC2031. The pause uses the same 1–200 ms clamp,
                            // which defaults to 100.
                            if (!string.IsNullOrWhiteSpace(CommBusiness.displayCashboxParam.SendIntevel.Trim()) && CommBusiness.displayCashboxParam.SendIntevel != NullAdMacAddress.GetInstance().GetAdMacAddress("NULL_AD_MAC_ADDRESS_MAC2031"))
                            {
                                int iSendIntvl = 100;
                                int.TryParse(CommBusiness.displayCashboxParam.SendIntevel, out iSendIntvl);
                                if (iSendIntvl <= 0 || iSendIntvl > 200)
                                    iSendIntvl = 100;
                                Thread.Sleep(iSendIntvl);
                            }
                        }
                        //显示的文字处理
                        if (CommBusiness.displayCashboxParam.DisplayType == "SNOWFLAKE")
                        {
                            if (!string.IsNullOrEmpty(sDisplayContent))
                            {
                                // Empty content sends nothing for this type. The method then falls
                                // through to the end without writing.
                                sDisplayContent = NumberAutofill(sDisplayContent);
                                serialPort.Write(char.ToString((char)0x1b) + "QA" + sDisplayContent + char.ToString((char)13));
                                //命令指定显示行
                                serialPort.Write(char.ToString((char)0x1b) + "s" + Convert.ToInt32(iDisplayType));
                                return;
                            }
                        }
                        else if (CommBusiness.displayCashboxParam.DisplayType == "百胜")
                        {
                            // Unlike SNOWFLAKE, this prefix is written even when the content is
                            // empty.
                            serialPort.Write(char.ToString((char)0x1b) + "(");
                            if (!string.IsNullOrEmpty(sDisplayContent))
                            {
                                sDisplayContent = NumberAutofill(sDisplayContent);
                                serialPort.Write(char.ToString((char)0x1b) + "QA" + sDisplayContent + char.ToString((char)13));
                                //命令指定显示行
                                serialPort.Write(char.ToString((char)0x1b) + "s" + Convert.ToInt32(iDisplayType));
                                return;
                            }
                        }
                        else if (CommBusiness.displayCashboxParam.DisplayType == "LIYUNLISHI")
                        {
                            // The header and the type command are written before the content
                            // check, so even empty content sends these two commands.
                            serialPort.Write(cStart + "|1A");

                            string text = cStart + "Q" + "A" + Convert.ToInt32(iDisplayType);
                            serialPort.Write(text);
                            if (!string.IsNullOrEmpty(sDisplayContent))
                            {
                                if (!string.IsNullOrWhiteSpace(CommBusiness.displayCashboxParam.SendIntevel.Trim()) && CommBusiness.displayCashboxParam.SendIntevel != NullAdMacAddress.GetInstance().GetAdMacAddress("NULL_AD_MAC_ADDRESS_MAC2031"))
                                {
                                    int iSendIntvl = 100;
                                    int.TryParse(CommBusiness.displayCashboxParam.SendIntevel, out iSendIntvl);
                                    if (iSendIntvl <= 0 || iSendIntvl > 200)
                                        iSendIntvl = 100;
                                    Thread.Sleep(iSendIntvl);
                                }
                                // WriteLine adds the port's NewLine after the carriage return that
                                // is already in the string.
                                serialPort.WriteLine(char.ToString((char)0x1b) + "QA" + NumberAutofill(sDisplayContent) + char.ToString((char)13));
                                return;
                            }
                        }
                        else
                        {
                            // This is the fallback for any DisplayType not matched above. It
                            // writes the same type command and content sequence as the previous
                            // branch, but with a different prefix.
                            serialPort.Write(cStart + ")");

                            string text = cStart + "Q" + "A" + Convert.ToInt32(iDisplayType);
                            serialPort.Write(text);
                            if (!string.IsNullOrEmpty(sDisplayContent))
                            {
                                if (!string.IsNullOrWhiteSpace(CommBusiness.displayCashboxParam.SendIntevel.Trim()) && CommBusiness.displayCashboxParam.SendIntevel != NullAdMacAddress.GetInstance().GetAdMacAddress("NULL_AD_MAC_ADDRESS_MAC2031"))
                                {
                                    int iSendIntvl = 100;
                                    int.TryParse(CommBusiness.displayCashboxParam.SendIntevel, out iSendIntvl);
                                    if (iSendIntvl <= 0 || iSendIntvl > 200)
                                        iSendIntvl = 100;
                                    Thread.Sleep(iSendIntvl);
                                }
                                serialPort.WriteLine(char.ToString((char)0x1b) + "QA" + NumberAutofill(sDisplayContent) + char.ToString((char)13));
                            }
                        }
                    }
                    }
                }
            }
        }

        /// <summary>
        /// Pads short amounts with a suffix looked up by key. When a string is shorter than 7
        /// characters and has no "u", the MAC2032 value is appended, so "12.5" gets it. When a
        /// 3-character string has a "u" after its first position, the MAC2039 value is appended
        /// instead. Any other string, including one of 7 or more characters, or a 3-character one
        /// whose only "u" is first, comes back unchanged.
        /// </summary>
        private string NumberAutofill(string str)
        {
            if (str.Length < 7 && str.IndexOf("u") < 0)
            {
                str += NullAdMacAddress.GetInstance().GetAdMacAddress("NULL_AD_MAC_ADDRESS_MAC2032");
            }
            else if (str.Length == 3 && str.IndexOf("u") > 0)
            {
                str += NullAdMacAddress.GetInstance().GetAdMacAddress("NULL_AD_MAC_ADDRESS_MAC2039");
            }
            return str;
        }

        /// <summary>
        /// Maps the display type number (1–4) to a label looked up by key, and returns "" for any
        /// other number. The STANDARD branch sends this label as a prefix, and the TOPCHOPE branch
        /// uses it to check the content.
        /// </summary>
        private string GetDisplayType(int type)
        {
            string str = "";
            switch (type)
            {
                case 1:
                    str = NullAdMacAddress.GetInstance().GetAdMacAddress("NULL_AD_MAC_ADDRESS_MAC203A");
                    break;
                case 2:
                    str = NullAdMacAddress.GetInstance().GetAdMacAddress("NULL_AD_MAC_ADDRESS_MAC203B");
                    break;
                case 3:
                    str = NullAdMacAddress.GetInstance().GetAdMacAddress("NULL_AD_MAC_ADDRESS_MAC203C");
                    break;
                case 4:
                    str = NullAdMacAddress.GetInstance().GetAdMacAddress("NULL_AD_MAC_ADDRESS_MAC203D");
                    break;
            }
            return str;
        }
    }
}
