/*
 * Sends a transaction message (amount, option, balance or error text) to a customer display. The
 * message goes over a serial port, or through a native display library for one device type.
 * DisplayHandle is the guarded entry point: it skips all work when the display type is NoDisplay
 * and swallows any exception from Display. Display reads port, baud, send interval, voice and
 * device type from CommBusiness.displayCashboxParam on every call. It then builds a
 * device-specific escape-code frame, using FerboField51 to terminate short values and GetRxjStr to
 * get the marker for each message kind. The serial port is kept in one static field, so every
 * instance shares it and it stays open between calls.
 */
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using SeviceLayer;
using SeviceLayer.Protol;

using System;
using System.Linq;
using System.IO.Ports;
using System.Security.Cryptography;
using System.Threading;
using System.Runtime.InteropServices;



namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    /// <summary>
    /// Each call is independent except for the shared static serial port. Configuration is read
    /// fresh each time, so changed settings apply on the next call, though the serial port's name
    /// and baud only change while it is closed.
    /// </summary>
    public class DisplayBusiness : IDisplayBusiness
    {
        #region  公共方法

        /// <summary>
        /// 处理显示信息
        /// </summary>
        /// <param name="sDisplayContent">要分号</param>
        /// <param name="iDisplayType">样式是1，2，3，4</param>
        public void DisplayHandle(string sDisplayContent, DisplayInfoType iDisplayType)
        {
            // With NoDisplay configured, Display is never reached, so no port is opened and
            // nothing is logged.
            if (CommBusiness.displayCashboxParam.DisplayType != DisplayType.NoDisplay)
            {
                try
                {
                    // Every exception from Display is discarded here, including a FormatException
                    // from a non-numeric baud rate, so display trouble never interrupts the
                    // caller's transaction flow.
                    this.Display(sDisplayContent, iDisplayType); 
                }
                catch{ }
            }       
        }

        

        /// <summary>
        /// 显示客显信息
        /// </summary>
        /// <param name="sDisplayContent"></param>
        public void Display(string sDisplayContent, DisplayInfoType iDisplayType)
        {
            // 0x1b is the ASCII escape character that prefixes every command sent to the serial
            // displays below.
            char ch = (char)0x1b;
            //先判断是否存在端口号
            if (!string.IsNullOrEmpty(CommBusiness.displayCashboxParam.DisplayPort) && !CommBusiness.displayCashboxParam.DisplayPort.Equals("NoCom"))
            {
                //HD五洲通500用过渡
                if (CommBusiness.displayCashboxParam.DisplayType == DisplayType.HsDisplay)
                {
                    int iCom = 1;
                    // Only the digits of the port name are kept, so "COM3" becomes 3 for the
                    // native open call.
                    int.TryParse(new string(CommBusiness.displayCashboxParam.DisplayPort.Where(char.IsDigit).ToArray()), out iCom);
                    int iBaud = 9600;
                    int.TryParse(CommBusiness.displayCashboxParam.DisplayBaudRate, out iBaud);
                    // The HS path opens, writes and closes the native port within a single call.
                    // If opening fails, the method ends with nothing sent and nothing logged.
                    if (HSOpenDComm(iCom, iBaud))             //打开VFD通讯端口
                    {                                           //COM端口号，波特率
                        Log4NetService.NotesToFile("打开下位机通讯端口成功，波特率：" + iBaud.ToString());
                        //VC110 initialize and clean
                        if (VC110_Init())
                        {
                            Log4NetService.NotesToFile("初始化VFD参数成功。");
                        }
                        if (VC110_Cls())
                        {
                            Log4NetService.NotesToFile("清除VFD显示内容成功.");
                        }
                        int iSend100 = 100;
                        // A non-numeric interval makes TryParse yield 0, which the range check
                        // below turns into 100 ms; "150" stays 150, "300" becomes 100.
                        int.TryParse(CommBusiness.displayCashboxParam.SendIntevel, out iSend100);
                        if (iSend100 <= 0 || iSend100 > 200)
                        {
                            iSend100 = 100;
                        }
                        // The same delay is applied after init/clear and again before closing.
                        Thread.Sleep(iSend100);
                        //开始显示客显信息
                        if (sDisplayContent.Contains(this.GetRxjStr(Convert.ToInt32(iDisplayType))))            //交易类型
                        {
                            // The whole string, marker included, is passed with its length and the
                            // numeric value of the message kind.
                            if (VC110_Display(Convert.ToInt32(iDisplayType), sDisplayContent, sDisplayContent.Length))       //联网类型，金额显示信息，金额长度
                            {
                                Log4NetService.NotesToFile("显示VFD客显信息成功,sDisplayContent=" + sDisplayContent);
                                
                            }
                        }

                        Thread.Sleep(iSend100);
                        HSCloseDComm();              //关闭客显端口通讯
                        Log4NetService.NotesToFile("关闭端口通讯成功.");
                        return;
                    }
                }
                else
                {
                    if (vfsaFre == null)
                    {
                        // The port is built once with 8 data bits and no parity. int.Parse here
                        // throws on a non-numeric baud rate, and that exception escapes to
                        // DisplayHandle.
                        vfsaFre = new SerialPort(CommBusiness.displayCashboxParam.DisplayPort, int.Parse(CommBusiness.displayCashboxParam.DisplayBaudRate), System.IO.Ports.Parity.None, 8);
                    }
                    if (!vfsaFre.IsOpen)                                      
                    {
                        try
                        {
                            // Port name and baud may only be changed while the port is closed, so
                            // settings are reapplied here before every open attempt.
                            vfsaFre.PortName = CommBusiness.displayCashboxParam.DisplayPort;
                            vfsaFre.BaudRate = int.Parse(CommBusiness.displayCashboxParam.DisplayBaudRate);
                            vfsaFre.Open();
                        }
                        catch (Exception ex)
                        {
                            Log4NetService.NotesToFile("打开VFD端口" + ex.Message);
                        }
                    }
                    // If opening failed, the error was only logged and nothing is written.
                    if (vfsaFre.IsOpen)
                    {
                        try
                        {
                            Log4NetService.NotesToFile("发给VFD金额sDisplayContent=" + sDisplayContent + ",iDisplayType=" + Convert.ToInt32(iDisplayType).ToString());
                        }
                        catch{}
                        if (CommBusiness.displayCashboxParam.DisplayType == DisplayType.ATC)    //通讯新规
                        {
                            // The ATC format is the marker, a tab, then the raw content. WriteLine
                            // appends the port's NewLine. This format sends no voice prefix and
                            // waits no delay.
                            vfsaFre.WriteLine(this.GetRxjStr(Convert.ToInt32(iDisplayType)) + '\u0009' + sDisplayContent);

                        }
                        else
                        {
                            string voicestr = "";
                            // The voice prefix is skipped for Zhaot devices. An unrecognised voice
                            // name leaves voicestr empty, so an empty write is made.
                            if (CommBusiness.displayCashboxParam.DisplayVoice != "NoVoice" && CommBusiness.displayCashboxParam.DisplayType != DisplayType.Zhaot)
                            {
                                switch (CommBusiness.displayCashboxParam.DisplayVoice)
                                {

                                    case "mannan":
                                        voicestr = '\x001F'+"#"+'0'+'0'+'0'+'0'+'0'+'0';
                                        break;
                                    case "xiaoyun":
                                        voicestr = '\x001F'+"#"+'1'+'0'+'0'+'2'+'3'+'1';
                                        break;
                                    case "junge":
                                        voicestr = '\x001F'+"#"+'1'+'0'+'1'+'2'+'3'+'1';
                                        break;
                                
                                }
                                vfsaFre.Write(voicestr);
                                //在发送客显信息之前需要先 send intervel
                                if (!string.IsNullOrWhiteSpace(CommBusiness.displayCashboxParam.SendIntevel.Trim()) && CommBusiness.displayCashboxParam.SendIntevel != "NoAway")
                                {
                                    int iSend100 =100;
                                    int.TryParse( CommBusiness.displayCashboxParam.SendIntevel,out iSend100);
                                    if (iSend100 <=0 || iSend100>200)
                                    {
                                        iSend100 = 100;
                                    }
                                    Thread.Sleep(iSend100);
                                }

                            }
                            // DisplayType
                            if (CommBusiness.displayCashboxParam.DisplayType == DisplayType.ZiDingYi)       //自规范
                            {
                                // Nothing is sent for empty content in this format, not even the
                                // message-kind command.
                                if (!string.IsNullOrEmpty(sDisplayContent))
                                {
                                    // Content is wrapped as ESC 'Q' 'A' + value + carriage return.
                                    // The message kind then follows as ESC 's' plus its enum
                                    // number in decimal, e.g. ESC "s0" for the first kind.
                                    sDisplayContent = FerboField51(sDisplayContent);
                                    vfsaFre.Write(ch.ToString() + 'Q' + 'A' + sDisplayContent + '\x000D');
                                    vfsaFre.Write(ch.ToString() + 's'+Convert.ToInt32(iDisplayType).ToString());
                                }

                            }
                            else if (CommBusiness.displayCashboxParam.DisplayType == DisplayType.Five) // 五洲
                            {
                                // Same frame as ZiDingYi, preceded by ESC '('. That prefix is sent
                                // even when the content is empty.
                                vfsaFre.Write(ch.ToString() +'(');
                                if (!string.IsNullOrEmpty(sDisplayContent))
                                {
                                    sDisplayContent = FerboField51(sDisplayContent);
                                    vfsaFre.Write(ch.ToString() + 'Q' + 'A' + sDisplayContent + '\x000D');
                                    vfsaFre.Write(ch.ToString() + 's' + Convert.ToInt32(iDisplayType).ToString());
                                }
                            }
                            else if (CommBusiness.displayCashboxParam.DisplayType == DisplayType.Zhaot)     // 兆讯
                            {
                                // Zhaot sends ESC "$f" and the ESC "$w"+kind command before the
                                // content, so the kind is set even when no value follows.
                                vfsaFre.Write(ch + "$f");
                                string str = ch + "$w" + Convert.ToInt32(iDisplayType).ToString();
                                vfsaFre.Write(str);
                                if (!string.IsNullOrEmpty(sDisplayContent))   //交易金额需要显示
                                {
                                    //在发送客显信息之前需要先 send intervel
                                    if (!string.IsNullOrWhiteSpace(CommBusiness.displayCashboxParam.SendIntevel.Trim()) && CommBusiness.displayCashboxParam.SendIntevel !="NoAway")
                                    {
                                        int iSend100 = 100;
                                        int.TryParse(CommBusiness.displayCashboxParam.SendIntevel, out iSend100);
                                        if (iSend100 <= 0 || iSend100 > 200)
                                        {
                                            iSend100 = 100;
                                        }
                                        Thread.Sleep(iSend100);
                                    }

                                    // Unlike the ZiDingYi/Five writes, WriteLine adds the port's
                                    // NewLine after the carriage return.
                                    vfsaFre.WriteLine(ch + "Q" + 'A' + this.FerboField51(sDisplayContent) + '\x000D');
                                    
                                }
                            }
                            else                                                                             // IBM
                            {
                                // Default branch for any other display type: ESC "_" and ESC
                                // "d"+kind go first, then the optional pause, then the value.
                                vfsaFre.Write(ch + "_");
                                string str = ch + "d" + Convert.ToInt32(iDisplayType).ToString();
                                vfsaFre.Write(str);
                                if (!string.IsNullOrEmpty(sDisplayContent))   //交易金额需要显示
                                {
                                    //在发送客显信息之前需要先 send intervel
                                    if (!string.IsNullOrWhiteSpace(CommBusiness.displayCashboxParam.SendIntevel.Trim()) && CommBusiness.displayCashboxParam.SendIntevel != "NoAway")
                                    {
                                        int iSend100 = 100;
                                        int.TryParse(CommBusiness.displayCashboxParam.SendIntevel, out iSend100);
                                        if (iSend100 <= 0 || iSend100 > 200)
                                        {
                                            iSend100 = 100;
                                        }
                                        Thread.Sleep(iSend100);
                                    }
                                    vfsaFre.WriteLine(ch + "Q" + 'A' + this.FerboField51(sDisplayContent) + '\x000D');
                                    
                                }
                                
                            }
                        }
                        
                    }
                }
            }
        }

        #endregion

        #region 工具方法
        /// <summary>
        /// 替代 field 51
        /// </summary>
        /// <param name="sField51Source"></param>
        /// <returns></returns>
        private string FerboField51(string sField51Source)
        {
            // Short values without a dot get a carriage return and BEL appended: "1234" becomes
            // "1234\r\a", while "12345.67" and "1234567" pass through unchanged.
            if (sField51Source.Length < 7 && sField51Source.IndexOf('.') < 0)    //是交易金额
            {
                sField51Source = sField51Source + "\x000d" + '\u0007';
            }
            else if (sField51Source.Length == 3 && sField51Source.IndexOf('.') > 0)      //是交易选项
            {
                sField51Source = sField51Source + '\x000d' + '\u0007';
            }
            // A null argument would throw at Length. Every call site in Display first checks
            // IsNullOrEmpty.
            return sField51Source;
        }
        

        /// <summary>
        /// 获得关键字
        /// </summary>
        /// <param name="iDisplayType"></param>
        /// <returns></returns>
        private string GetRxjStr(int iDisplayType)
        {
            // Returns "" for any message kind not listed, which Display treats as matching all
            // content on the HS path and as an empty prefix in ATC mode.
            string rxjStr = "";
            switch (iDisplayType)
            {
                case (int)DisplayInfoType.TransAmount:
                    rxjStr = "^0^";
                    break;
                case (int)DisplayInfoType.TransOption:
                    rxjStr = "^1^";
                    break;
                case (int)DisplayInfoType.TransBalance:
                    rxjStr = "^2^";
                    break;
                case (int)DisplayInfoType.TransErrMsg:
                    rxjStr = "^9^";
                    break;
                default:
                    break;
            }
            return rxjStr;
        }     



        #endregion



        #region 500HS显示用到dll 备用

        /// <summary>
        /// Native entry points of HSDisplay.dll, used only by the HsDisplay branch of Display. The
        /// bool results use the default Win32 BOOL marshalling.
        /// </summary>
        [DllImport("HSDisplay.dll", EntryPoint = "HSOpenDComm")]
        public static extern bool HSOpenDComm(int nport, int nparity);
        [DllImport("HSDisplay.dll", EntryPoint = "HSCloseDComm")]
        public static extern bool HSCloseDComm();
        [DllImport("HSDisplay.dll", EntryPoint = "HSSendStr")]
        public static extern bool HSSendStr(string pstr, int nlength);

        /// <summary>
        /// VC110_Init and VC110_Cls are called after the port opens and before VC110_Display. Their
        /// results are only logged, so a failure there does not stop the display attempt.
        /// </summary>
        [DllImport("HSDisplay.dll", EntryPoint = "VC110_Init")]
        public static extern bool VC110_Init();
        [DllImport("HSDisplay.dll", EntryPoint = "VC110_Cls")]
        public static extern bool VC110_Cls();
        [DllImport("HSDisplay.dll", EntryPoint = "VC110_Display")]
        public static extern bool VC110_Display(int ntranstype, string pamount, int namountlen);
        #endregion


        #region  私有变量
        int iTimerCount = 0;
        /// <summary>
        /// Static, so all DisplayBusiness instances share one port. It is created lazily on the
        /// first non-HS display and is not closed anywhere in this class.
        /// </summary>
        static SerialPort vfsaFre;
        #endregion
    }
}
