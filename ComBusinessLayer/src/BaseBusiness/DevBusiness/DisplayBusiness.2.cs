/*
 * Sends an amount text and a numeric display type to a customer price display, picking a command
 * format from the model name in CommBusiness.displayCashboxParam. DisplayHandle is the guarded
 * entry point: it skips everything when the type is 禁用 and discards any exception thrown by
 * Display. For 桦升, Display goes through HSDisplay.dll and opens, writes and closes the port on
 * every call. Every other model gets escape sequences through one static SerialPort that stays
 * open across calls and instances. GetDisplayPattern and AddSpaceToEnd shape the type code and the
 * text before sending.
 */
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using SeviceLayer;
using System;
using System.IO.Ports;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    public class DisplayBusiness : IDisplayBusiness
    {
        /// <summary>
        /// HSDisplay.dll entry points, used only on the 桦升 path of Display, which calls them in the
        /// order open, initialise, clear, display, close.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("HSDisplay.dll")]
        public static extern bool HSOpenDComm(int nport, int nparity);

        [System.Runtime.InteropServices.DllImport("HSDisplay.dll")]
        public static extern bool HSCloseDComm();

        [System.Runtime.InteropServices.DllImport("HSDisplay.dll")]
        public static extern bool HSSendStr(string pstr, int nlength);

        [System.Runtime.InteropServices.DllImport("HSDisplay.dll")]
        public static extern bool VC110_Init();

        [System.Runtime.InteropServices.DllImport("HSDisplay.dll")]
        public static extern bool VC110_Cls();

        [System.Runtime.InteropServices.DllImport("HSDisplay.dll")]
        public static extern bool VC110_Display(int ntranstype, string pamount, int namountlen);

        /// <summary>
        /// Shared by every DisplayBusiness instance; it is created on the first non-桦升 call and
        /// left open, so later calls reuse the connection.
        /// </summary>
        private static SerialPort COMPORT = null;

        /// <summary>
        /// 构造
        /// </summary>
        public DisplayBusiness()
        {
        }

        /// <summary>
        /// Any exception from Display, such as int.Parse on a non-numeric baud rate or a port write
        /// error, is swallowed here, so callers get no error signal.
        /// </summary>
        public void DisplayHandle(string sDisplayContent, DisplayInfoType iDisplayType)
        {
            if (CommBusiness.displayCashboxParam.DisplayType != "禁用")
            {
                try
                {
                    this.Display(sDisplayContent, iDisplayType);
                }
                catch { }
            }
        }

        /// <summary>
        /// 显示屏
        /// </summary>
        /// <param name="sDisplayContent"></param>
        /// <param name="iDisplayType"></param>
        public void Display(string sDisplayContent, DisplayInfoType iDisplayType)
        {
            char charESC = (char)27;
            // A port setting that is null, empty or 无 means nothing is sent for any model.
            if (CommBusiness.displayCashboxParam.DisplayPort != null && !string.IsNullOrEmpty(CommBusiness.displayCashboxParam.DisplayPort) && "无".Equals(CommBusiness.displayCashboxParam.DisplayPort) == false)
            {
                if (CommBusiness.displayCashboxParam.DisplayType == "桦升")
                {
                    int port = 1;
                    // All digits of the port name are parsed, so "COM3" gives 3 and "COM12" gives
                    // 12; when the name has no digit, TryParse writes 0 over the initial 1.
                    int.TryParse(new string(CommBusiness.displayCashboxParam.DisplayPort.Where(char.IsDigit).ToArray()), out port);
                    int baudrate = 9600;
                    // A non-numeric setting makes TryParse leave 0, not 9600.
                    int.TryParse(CommBusiness.displayCashboxParam.DisplayBaudRate, out baudrate);
                    // Everything below runs only when the port opens; init and clear results are
                    // only logged, and the display step runs either way.
                    if (HSOpenDComm(port, baudrate))
                    {
                        Log4NetService.NotesToFile("打开显示屏成功 波特率：" + baudrate);
                        if (VC110_Init())
                        {
                            Log4NetService.NotesToFile("显示屏初始化成功");
                        }
                        if (VC110_Cls())
                        {
                            Log4NetService.NotesToFile("显示屏清屏成功");
                        }
                        // A failed parse sets lowTime to 0, which the range check turns into 100,
                        // so the pause is always 1 to 200 ms; "250" also becomes 100.
                        int lowTime = 100;
                        int.TryParse(CommBusiness.displayCashboxParam.SendIntevel, out lowTime);
                        if (lowTime <= 0 || lowTime > 200)
                        {
                            lowTime = 100;
                        }
                        System.Threading.Thread.Sleep(lowTime);
                        // The text is sent whenever it is not null, whatever digits it holds.
                        if (sDisplayContent != null)
                        {
                            if (VC110_Display(Convert.ToInt32(iDisplayType), sDisplayContent, sDisplayContent.Length))
                            {
                                Log4NetService.NotesToFile("显示屏内容：" + sDisplayContent);
                            }
                        }
                        // Pausing before the close keeps the library connection for this one call
                        // only.
                        System.Threading.Thread.Sleep(lowTime);
                        HSCloseDComm();
                        Log4NetService.NotesToFile("关闭显示屏成功");
                    }
                }
                else
                {
                    // int.Parse throws on a non-numeric baud rate; DisplayHandle swallows that
                    // exception.
                    if (COMPORT == null)
                    {
                        COMPORT = new SerialPort(CommBusiness.displayCashboxParam.DisplayPort, int.Parse(CommBusiness.displayCashboxParam.DisplayBaudRate), Parity.None, 8);
                    }
                    if (!COMPORT.IsOpen)
                    {
                        try
                        {
                            // The settings are copied before each reopen, so a changed port or
                            // baud rate takes effect only while the port is closed.
                            COMPORT.PortName = CommBusiness.displayCashboxParam.DisplayPort;
                            COMPORT.BaudRate = int.Parse(CommBusiness.displayCashboxParam.DisplayBaudRate);
                            COMPORT.Open();
                        }
                        catch (Exception ex)
                        {
                            // An open failure is only logged; the IsOpen check below then skips
                            // all writes.
                            Log4NetService.NotesToFile("打开显示屏COM" + ex.Message);
                        }
                    }
                    if (COMPORT.IsOpen)
                    {

                        try
                        {
                            Log4NetService.NotesToFile("显示屏开关命令:" + sDisplayContent + "显示类型：" + Convert.ToInt32(iDisplayType));
                        }
                        catch { }

                        if (CommBusiness.displayCashboxParam.DisplayType == "中星")
                        {
                            // 中星 takes one plain line: the pattern digit, a comma and the text.
                            // For example, type 3 with "8.00" gives "2,8.00" plus the port's
                            // NewLine.
                            COMPORT.WriteLine(GetDisplayPattern(Convert.ToInt32(iDisplayType)) + "," + sDisplayContent);
                        }
                        else
                        {
                            string strSelect = "";
                            // The voice prefix is skipped for 藏宝屏 and when the voice setting is
                            // 选配语音.
                            if (CommBusiness.displayCashboxParam.DisplayVoice != "选配语音" && CommBusiness.displayCashboxParam.DisplayType != "藏宝屏")
                            {
                                switch (CommBusiness.displayCashboxParam.DisplayVoice)
                                {
                                    case "普通话男声":
                                        // Each voice choice is 0x1F, '#' and a six-digit code; an
                                        // unlisted voice leaves strSelect empty, so the Write
                                        // sends nothing, but the pause below still runs.
                                        strSelect = ((char)0x1F).ToString() + "#" + "000000";
                                        break;

                                    case "普通话女声":
                                        strSelect = ((char)0x1F).ToString() + "#" + "100231";
                                        break;

                                    case "英语女声":
                                        strSelect = ((char)0x1F).ToString() + "#" + "101231";
                                        break;
                                }
                                COMPORT.Write(strSelect);

                                // SendIntevel must not be null because Trim is called on it; a
                                // blank value or 不设置 means no pause.
                                if (!string.IsNullOrWhiteSpace(CommBusiness.displayCashboxParam.SendIntevel.Trim()) && CommBusiness.displayCashboxParam.SendIntevel != "不设置")
                                {
                                    int lowTime = 100;
                                    int.TryParse(CommBusiness.displayCashboxParam.SendIntevel, out lowTime);
                                    if (lowTime <= 0 || lowTime > 200)
                                    {
                                        lowTime = 100;
                                    }
                                    System.Threading.Thread.Sleep(lowTime);
                                }
                            }
                            if (CommBusiness.displayCashboxParam.DisplayType == "文天3014")
                            {
                                // 文天3014 sends nothing at all when the text is empty.
                                if (!string.IsNullOrEmpty(sDisplayContent))
                                {
                                    sDisplayContent = AddSpaceToEnd(sDisplayContent);
                                    // The text is framed as ESC Q A, the padded text and a
                                    // carriage return; then ESC s carries the type in decimal, so
                                    // type 2 sends ESC s 2.
                                    COMPORT.Write(charESC + "Q" + "A" + sDisplayContent + '\r');
                                    COMPORT.Write(charESC.ToString() + "s" + Convert.ToInt32(iDisplayType));
                                }
                            }
                            else if (CommBusiness.displayCashboxParam.DisplayType == "德佳AFT")
                            {
                                // This ESC ( prefix is the only difference from 文天3014, and it is
                                // sent even when the text is empty.
                                COMPORT.Write(charESC + "(");
                                if (!string.IsNullOrEmpty(sDisplayContent))
                                {
                                    sDisplayContent = AddSpaceToEnd(sDisplayContent);
                                    COMPORT.Write(charESC + "Q" + "A" + sDisplayContent + '\r');
                                    COMPORT.Write(charESC.ToString() + "s" + Convert.ToInt32(iDisplayType));
                                }
                            }
                            else if (CommBusiness.displayCashboxParam.DisplayType == "藏宝屏")//格式1
                            {
                                // The ESC I 0 and ESC R type commands go out before the text
                                // check, so the type is set even with empty text.
                                COMPORT.Write(charESC + "I" + '0');
                                COMPORT.Write(charESC + "R" + Convert.ToInt32(iDisplayType));

                                if (!string.IsNullOrEmpty(sDisplayContent))
                                {
                                    if (!string.IsNullOrWhiteSpace(CommBusiness.displayCashboxParam.SendIntevel.Trim()) && CommBusiness.displayCashboxParam.SendIntevel != "不设置")
                                    {
                                        int lowTime = 100;
                                        int.TryParse(CommBusiness.displayCashboxParam.SendIntevel, out lowTime);
                                        if (lowTime <= 0 || lowTime > 200)
                                        {
                                            lowTime = 100;
                                        }
                                        System.Threading.Thread.Sleep(lowTime);
                                    }
                                    // WriteLine appends the port's NewLine after the carriage
                                    // return, unlike the Write calls of the 文天3014 and 德佳AFT
                                    // branches.
                                    COMPORT.WriteLine(charESC + "Q" + "A" + AddSpaceToEnd(sDisplayContent) + '\r');
                                }
                            }
                            else//格式2
                            {
                                // Every model not named above gets this format: ESC @, ESC R with
                                // the type, then the optional pause and the framed text.
                                COMPORT.Write(charESC + "@");

                                COMPORT.Write(charESC.ToString() + "R" + Convert.ToInt32(iDisplayType));
                                if (!string.IsNullOrEmpty(sDisplayContent))
                                {
                                    if (!string.IsNullOrWhiteSpace(CommBusiness.displayCashboxParam.SendIntevel.Trim()) && CommBusiness.displayCashboxParam.SendIntevel != "不设置")
                                    {
                                        int lowTime = 100;
                                        int.TryParse(CommBusiness.displayCashboxParam.SendIntevel, out lowTime);
                                        if (lowTime <= 0 || lowTime > 200)
                                        {
                                            lowTime = 100;
                                        }
                                        System.Threading.Thread.Sleep(lowTime);
                                    }
                                    COMPORT.WriteLine(charESC + "Q" + "A" + AddSpaceToEnd(sDisplayContent) + '\r');
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends one space to text under seven characters that has no space, so "12.50" becomes
        /// "12.50 " while "1234567" stays as it is. The second branch is reached only by
        /// three-character text that already holds a space, so "1. " becomes "1.  ". Null throws on
        /// Length, but both callers check for empty first.
        /// </summary>
        private string AddSpaceToEnd(string a)
        {
            if (a.Length < 7 && a.IndexOf(' ') < 0)
            {
                a += " ";
            }
            else if ((a.Length == 3 && a.IndexOf('.') > 0))
            {
                a += " ";
            }
            return a;
        }

        /// <summary>
        /// Maps display types 1 to 4 to "0" to "3", one less; any other value, including 0, gives
        /// an empty string.
        /// </summary>
        private string GetDisplayPattern(int iDisplayType)
        {
            string strReturn = "";
            switch (iDisplayType)
            {
                case 1:
                    strReturn = "0";
                    break;

                case 2:
                    strReturn = "1";
                    break;

                case 3:
                    strReturn = "2";
                    break;

                case 4:
                    strReturn = "3";
                    break;
            }
            return strReturn;
        }
    }
}
