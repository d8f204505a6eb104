/*
 * Drives a contactless card reader: it reads a card's serial number, writes a member number into a
 * card, reads that number back, and resets a card to blank data. Each operation takes the reader
 * port and baud rate from CommBusiness.displayCashboxParam and opens the reader with rf_init. It
 * then works on sector 2 (sec = 2) and block sec * 4 = 8. Every path closes the reader through
 * ExitCard before returning. Write_Card and Restore_Card run reset, request, anticollision and
 * select. They then load and authenticate the sector key, rewrite the sector trailer through
 * rf_changeb3, and write 32 ASCII hex characters. NKSRead_Card authenticates and reads the same
 * block.
 */
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using SeviceLayer;
using System;
using System.Text;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    public class ICCardBusiness : IICCardBusiness
    {
        /// <summary>
        /// Holds the configured port text, for example "COM3". _DevPort holds the zero-based number
        /// parsed from it.
        /// </summary>
        private  string _DevPortStr = "";
        private  short _DevPort = 0;
        /// <summary>
        /// This is the reader handle returned by rf_init. Every later reader call and ExitCard use
        /// it, so it must be set before those calls.
        /// </summary>
        public int icdev;
        /// <summary>
        /// These statics are shared by all instances, so concurrent use of two instances would
        /// overwrite each other's tag type, size and serial.
        /// </summary>
        private static ushort _TagType = 0;
        private static byte _Size = 0;

        private static UInt32 _Snr = 0;

        /// <summary>
        /// The default of 4 is overwritten by every operation with the configured baud rate before
        /// rf_init is called.
        /// </summary>
        private int _Baud = 4;
        /// <summary>
        /// st holds the status of the latest reader call, where 0 means success. sec is the sector
        /// number, set to 2 before use. Both are public statics shared across instances.
        /// </summary>
        public static short st;
        public static int sec;

        /// <summary>
        /// 上传时读卡获取SNR编号
        /// </summary>
        /// <returns></returns>
        public string ReadCard()
        {
            // Returns the zero-padded decimal serial from Read_Card, or "" when no card could be
            // read.
            return Read_Card();
        }

        /// <summary>
        /// 读取IC卡
        /// </summary>
        /// <returns></returns>
        //低版本SDK读卡
        public string Read_Card()
        {
            string strData = "";

            // Cleared so that this call never reports a serial left in the shared static by an
            // earlier call.
            _Snr = 0;

            // 未打开读卡器则直接返回
            if (CommBusiness.displayCashboxParam.CardReaderPort.ToUpper() == "NONE")
            {
                return strData;
            }

            try
            {
                _DevPortStr = CommBusiness.displayCashboxParam.CardReaderPort;
                // The digits are taken after the trailing-digit-trimmed prefix. "COM3" trims to
                // "COM" (length 3), and Substring(3) gives "3". With no trailing digits the
                // substring is empty, TryParse fails, and _DevPort becomes 0.
                short.TryParse(_DevPortStr.Substring(_DevPortStr.TrimEnd("0123456789".ToCharArray()).Length), out _DevPort);
                // int.Parse throws on a non-numeric baud setting; the catch below logs the
                // exception.
                _Baud = int.Parse(CommBusiness.displayCashboxParam.CardReaderBaudRate);
                // Converts the 1-based port number to the value passed to rf_init. "COM3" becomes
                // 2, while a port with no digits becomes -1.
                _DevPort--;
                //先进行初始化初始化
                icdev = ServiceHelper.iccardcommon.rf_init(_DevPort, _Baud);
                // Only a negative handle counts as failure here; the other operations require
                // icdev > 0.
                if (icdev < 0)
                {
                    Log4NetService.NotesToFile("RFID无法建立连接!");
                    ExitCard();
                    return "";
                }

                // rf_card with mode 0 finds a card and fills _Snr with its serial number. A
                // nonzero status means no card was read.
                st = ServiceHelper.iccardcommon.rf_card(icdev, 0, ref _Snr);
                if (st != 0)
                {
                    ExitCard();
                    return "";
                }

                ServiceHelper.iccardcommon.rf_beep(icdev, 10);

                //计算机连接读取的卡号
                strData = getICCardSNR();

                Log4NetService.NotesToFile("当前卡片编号为：" + strData);

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("系统异常：" + ex);
            }
            finally
            {
                // Runs after every path, including the early returns above, so the reader is
                // closed even when ExitCard was already called.
                ExitCard();
            }

            return strData;
        }

        //对卡片进行写入
        //高版本SDK写卡
        public bool Write_Card(string memberNo)
        {
            try
            {
                if (CommBusiness.displayCashboxParam.CardReaderPort.ToUpper() == "NONE")
                {
                    return false;
                }
                _DevPortStr = CommBusiness.displayCashboxParam.CardReaderPort;
                // Uses the same port and baud parsing as Read_Card, so an invalid baud string
                // throws into the catch below.
                short.TryParse(_DevPortStr.Substring(_DevPortStr.TrimEnd("0123456789".ToCharArray()).Length), out _DevPort);
                _Baud = int.Parse(CommBusiness.displayCashboxParam.CardReaderBaudRate);
                _DevPort--;
                //先进行初始化初始化
                icdev = ServiceHelper.iccardcommon.rf_init(_DevPort, _Baud);
                // Any handle of zero or below is treated as a failed connection.
                if (icdev > 0)
                {
                    // The order reset, request, anticoll, select must hold. anticoll produces the
                    // _Snr that rf_select needs to pick the card.
                    ServiceHelper.mifareone.rf_reset(icdev, 3);

                    st = ServiceHelper.mifareone.rf_request(icdev, 1, ref _TagType);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile("读卡失败!");
                        ExitCard();
                        return false;
                    }

                    //防碰撞
                    st = ServiceHelper.mifareone.rf_anticoll(icdev, 0, ref _Snr);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile("防碰撞读取失败!");
                        ExitCard();
                        return false;
                    }

                    //选卡
                    st = ServiceHelper.mifareone.rf_select(icdev, _Snr, ref _Size);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile("选中卡片失败!");
                        ExitCard();
                        return false;
                    }

                    byte[] snr = new byte[17];
                    byte[] B3 = new byte[7];
                    int i = 0;
                    string str = "123123123123";//初始密码务必不要改动
                    // a_hex fills B3 from the 12 ASCII characters of the key string. B3 is the key
                    // used for load and authentication.
                    ServiceHelper.iccardcommon.a_hex(Encoding.ASCII.GetBytes(str), B3, 12);

                    int l = str.Length;

                    sec = 2;
                    // The loop leaves i equal to l only if every character is 0-9, a-f or A-F. For
                    // "12g4" it stops at i = 2.
                    for (i = 0; i < l; i++)
                    {
                        if ((str[i] >= 48) && (str[i] <= 57))        //char:0-9
                            continue;
                        else if ((str[i] >= 97) && (str[i] <= 102))   //char:a-f
                            continue;
                        else if ((str[i] >= 65) && (str[i] <= 70))   //char:A-F
                            continue;
                        else
                            break;
                    }
                    // A non-hex key is rejected before any key is loaded into the reader.
                    if (i != l)
                    {
                        Log4NetService.NotesToFile("密码不符合规则");
                        ExitCard();
                        return false;
                    }

                    ServiceHelper.iccardcommon.a_hex(Encoding.ASCII.GetBytes(str), B3, 12);
                    //进行初始化（装载密码）
                    st = ServiceHelper.iccardcommon.rf_load_key(icdev, 0, sec, B3);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile("下载密码失败!");
                        ExitCard();
                        return false;
                    }
                    // Authentication with the loaded key (mode 0) must succeed before the trailer
                    // or block 8 can be changed.
                    st = ServiceHelper.mifareone.rf_authentication(icdev, 0, sec);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile("密码校验失败!");
                        ExitCard();
                        return false;
                    }


                    byte[] BackData = new byte[17];
                    byte[] pkeya = new byte[7];

                    // BackData is filled from the same key string. It is passed with B3 to
                    // rf_changeb3 to rewrite sector 2's trailer block.
                    ServiceHelper.iccardcommon.a_hex(Encoding.ASCII.GetBytes(str), BackData, 12);

                    //设置密码
                    st = ServiceHelper.iccardcommon.rf_changeb3(icdev, sec, BackData, 0, 0, 0, 1, 0, B3);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile("复位块3密码失败");
                        ExitCard();
                        return false;
                    }

                    //检查并写入字符

                    i = 0;
                    byte[] buffer = new byte[16];
                    byte[] snr1 = new byte[32];
                    string straa = memberNo;
                    // Member numbers longer than 16 characters are refused. NKSRead_Card reads
                    // back only 16 bytes, so longer ones could not be recovered.
                    if (straa.Length > 16)
                    {
                        Log4NetService.NotesToFile("卡号不符合规则");
                        ExitCard();
                        return false;
                    }
                    // Pads with 'f' to 32 characters. For example, "12345" becomes "12345"
                    // followed by 27 'f' characters.
                    if (straa.Length < 32)//保证是32，写入到卡片中
                    {
                        straa = straa.PadRight(32, 'f');
                    }

                    // The padded number must be all hex digits, so a member number with any other
                    // character is rejected.
                    for (i = 0; i < straa.Length; i++)
                    {
                        if ((straa[i] >= 48) && (straa[i] <= 57))        //char:0-9
                            continue;
                        else if ((straa[i] >= 97) && (straa[i] <= 102))   //char:a-f
                            continue;
                        else if ((straa[i] >= 65) && (straa[i] <= 70))   //char:A-F
                            continue;
                        else
                            break;
                    }
                    if (i != straa.Length)
                    {
                        Log4NetService.NotesToFile("卡号不符合规则");
                        ExitCard();
                        return false;
                    }

                    snr1 = System.Text.Encoding.ASCII.GetBytes(straa);
                    // Writes the ASCII bytes of the padded number to block 8, which is the first
                    // block of sector 2 at four blocks per sector.
                    st = ServiceHelper.mifareone.rf_write(icdev, sec * 4, snr1);

                    if (st != 0)
                    {
                        Log4NetService.NotesToFile("写入失败!");
                        ExitCard();
                        return false;
                    }

                    // The beep is reached only after a successful write.
                    ServiceHelper.iccardcommon.rf_beep(icdev, 5);

                    ExitCard();

                    return true;
                }
                else
                {
                    Log4NetService.NotesToFile("无法建立连接！");
                    ExitCard();
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("系统异常：" + ex);

                ExitCard();

                return false;
            }
        }

        /// <summary>
        /// 高版本SDK读卡
        /// </summary>
        /// <returns></returns>
        public Models.ClientModels.BusunessResult NKSRead_Card()
        {
            // Uses the same sector and block as Write_Card, so this reads back what Write_Card
            // stored.
            sec = 2;
            string straa = string.Empty;
            // 未打开读卡器则直接返回
            if (CommBusiness.displayCashboxParam.CardReaderPort.ToUpper() == "NONE")
            {
                // Unlike the string-returning methods, failures come back as a BusunessResult with
                // false and a message.
                return new Models.ClientModels.BusunessResult(false, "参数未设置!");
            }

            try
            {
                _DevPortStr = CommBusiness.displayCashboxParam.CardReaderPort;
                short.TryParse(_DevPortStr.Substring(_DevPortStr.TrimEnd("0123456789".ToCharArray()).Length), out _DevPort);
                _Baud = int.Parse(CommBusiness.displayCashboxParam.CardReaderBaudRate);
                _DevPort--;
                //先进行初始化初始化
                icdev = ServiceHelper.iccardcommon.rf_init(_DevPort, _Baud);
                if (icdev > 0)
                {
                    byte[] snr = new byte[17];
                    byte[] B3 = new byte[7];

                    int i = 0;

                    string str = "123123123123";

                    // The key string goes into snr, which is loaded as the sector 2 key before any
                    // card is selected.
                    ServiceHelper.iccardcommon.a_hex(Encoding.ASCII.GetBytes(str), snr, 12);

                    // The key is loaded before rf_card. Authentication below uses this key once
                    // rf_card has selected a card.
                    st = ServiceHelper.iccardcommon.rf_load_key(icdev, 0, sec, snr);
                    if (st != 0)
                    {
                        ExitCard();
                        return new Models.ClientModels.BusunessResult(false, "写入密码失败!");
                    }

                    //防碰撞
                    st = ServiceHelper.iccardcommon.rf_card(icdev, 0, ref _Snr);
                    if (st != 0)
                    {
                        ExitCard();
                        return new Models.ClientModels.BusunessResult(false, "防碰撞读取失败!");
                    }


                    // This needs both the loaded key and the card selected by rf_card. A card
                    // whose trailer holds a different key fails here.
                    st = ServiceHelper.mifareone.rf_authentication(icdev, 0, sec);
                    if (st != 0)
                    {
                        ExitCard();
                        return new Models.ClientModels.BusunessResult(false, "密码验证失败!");
                    }

                    i = 0;
                    byte[] buffer = new byte[16];
                    byte[] snr1 = new byte[32];
                    for (i = 0; i < 16; i++)
                    {
                        buffer[i] = 0;
                    }
                    for (i = 0; i < 32; i++)
                    {
                        snr1[i] = 0;
                    }

                    //读卡
                    st = ServiceHelper.mifareone.rf_read(icdev, sec * 4, buffer);

                    // rf_read fills the 16-byte buffer from block 8, so only the first 16 of the
                    // 32 written characters come back.
                    if (st == 0)
                    {
                        ServiceHelper.iccardcommon.rf_beep(icdev, 5);
                        System.Threading.Thread.Sleep(100);
                        // Decodes the ASCII, lowercases it and strips the 'f' padding. "12345fff…"
                        // gives "12345", and a number ending in f or F also loses those
                        // characters. The 100 ms pause follows the beep.
                        straa = Encoding.ASCII.GetString(buffer).ToLower().TrimEnd('f');
                    }
                    else
                    {
                        ExitCard();
                        return new Models.ClientModels.BusunessResult(false, "读卡失败!");
                    }
                }
                else
                {
                    ExitCard();
                    return new Models.ClientModels.BusunessResult(false, "未连接读卡器!");
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("系统异常：" + ex);

                // The finally block below still closes the reader after this failure result.
                return new Models.ClientModels.BusunessResult(false, "读卡失败!");
            }
            finally
            {
                ExitCard();
            }

            // On success the message is empty and straa holds the member number. A block of
            // padding alone, as left by Restore_Card, gives "".
            return new Models.ClientModels.BusunessResult(true, "", straa);
        }

        /// <summary>
        /// 恢复IC卡片
        /// </summary>
        public bool Restore_Card()
        {
            // Returns false on every failure path without logging. It uses the same connect and
            // authentication sequence as Write_Card.
            if (CommBusiness.displayCashboxParam.CardReaderPort.ToUpper() == "NONE")
            {
                return false;
            }

            try
            {
                _DevPortStr = CommBusiness.displayCashboxParam.CardReaderPort;
                short.TryParse(_DevPortStr.Substring(_DevPortStr.TrimEnd("0123456789".ToCharArray()).Length), out _DevPort);
                _Baud = int.Parse(CommBusiness.displayCashboxParam.CardReaderBaudRate);

                _DevPort--;

                //先进行初始化初始化
                icdev = ServiceHelper.iccardcommon.rf_init(_DevPort, _Baud);
                if (icdev > 0)
                {
                    ServiceHelper.mifareone.rf_reset(icdev, 3);

                    st = ServiceHelper.mifareone.rf_request(icdev, 1, ref _TagType);
                    if (st != 0)
                    {
                        ExitCard();
                        return false;
                    }


                    //防碰撞
                    st = ServiceHelper.mifareone.rf_anticoll(icdev, 0, ref _Snr);
                    if (st != 0)
                    {
                        ExitCard(); return false;
                    }


                    //选卡
                    st = ServiceHelper.mifareone.rf_select(icdev, _Snr, ref _Size);
                    if (st != 0)
                    {
                        ExitCard();
                        return false;
                    }

                    byte[] snr = new byte[17];
                    byte[] B3 = new byte[7];

                    int i = 0;

                    string str = "123123123123";//初始密码

                    // snr now holds the 12 ASCII bytes of the key string. a_hex then fills it as
                    // the key to load and authenticate with.
                    snr = Encoding.ASCII.GetBytes(str);

                    int l = str.Length;

                    sec = 2;
                    for (i = 0; i < l; i++)
                    {
                        if ((str[i] >= 48) && (str[i] <= 57))        //char:0-9
                            continue;
                        else if ((str[i] >= 97) && (str[i] <= 102))   //char:a-f
                            continue;
                        else if ((str[i] >= 65) && (str[i] <= 70))   //char:A-F
                            continue;
                        else
                            break;
                    }
                    if (i != l)
                    {
                        ExitCard();
                        return false;
                    }


                    ServiceHelper.iccardcommon.a_hex(Encoding.ASCII.GetBytes(str), snr, 12);

                    //进行初始化（装载密码）
                    st = ServiceHelper.iccardcommon.rf_load_key(icdev, 0, sec, snr);
                    if (st != 0)
                    {
                        ExitCard();
                        return false;
                    }

                    st = ServiceHelper.mifareone.rf_authentication(icdev, 0, sec);
                    if (st != 0)
                    {
                        ExitCard();
                        return false;
                    }

                    byte[] BackData = new byte[17];
                    byte[] pkeya = new byte[7];

                    // pkeya is built from a different fixed string and passed to rf_changeb3 with
                    // snr to rewrite the sector 2 trailer.
                    ServiceHelper.iccardcommon.a_hex(Encoding.ASCII.GetBytes("000000000000"), pkeya, 12);
                    //设置密码
                    st = ServiceHelper.iccardcommon.rf_changeb3(icdev, sec, pkeya, 0, 0, 0, 1, 0, snr);
                    if (st != 0)
                    {
                        ExitCard();
                        return false;
                    }

                    //检查并写入字符

                    i = 0;
                    byte[] buffer = new byte[16];
                    byte[] snr1 = new byte[32];
                    string straa = "";
                    // The empty string pads to 32 'f' characters. NKSRead_Card trims that to "",
                    // so a restored card reads as having no member number.
                    if (straa.Length < 32) straa = straa.PadRight(32, 'f');

                    for (i = 0; i < straa.Length; i++)
                    {
                        if ((straa[i] >= 48) && (straa[i] <= 57))        //char:0-9
                            continue;
                        else if ((straa[i] >= 97) && (straa[i] <= 102))   //char:a-f
                            continue;
                        else if ((straa[i] >= 65) && (straa[i] <= 70))   //char:A-F
                            continue;
                        else
                            break;
                    }
                    if (i != straa.Length)
                    {
                        ExitCard();
                        return false;
                    }
                    snr1 = Encoding.ASCII.GetBytes(straa);
                    // Overwrites block 8 with the padding bytes, clearing any member number stored
                    // there by Write_Card.
                    st = ServiceHelper.mifareone.rf_write(icdev, sec * 4, snr1);

                    if (st != 0)
                    {
                        ExitCard();
                        return false;
                    }

                    ServiceHelper.iccardcommon.rf_beep(icdev, 5);

                    ExitCard();

                    return true;
                }
                else
                {
                    ExitCard();
                    return false;
                }
            }
            catch
            {
                ExitCard();
                return false;
            }
        }

        //关闭与读卡器的连接
        public void ExitCard()
        {
            try
            {
                // Resets and exits the reader using the current icdev. Exceptions from either call
                // are discarded, so this can run on failure and finally paths without replacing
                // the result.
                ServiceHelper.iccardcommon.rf_reset(icdev, 10);
                ServiceHelper.iccardcommon.rf_exit(icdev);
            }
            catch { }
        }

        /// <summary>
        /// 获取IC卡的号
        /// </summary>
        /// <returns></returns>
        public string getICCardSNR()
        {
            // Formats the serial as decimal padded to 10 digits, so 12345 becomes "0000012345".
            // UInt32's largest value has 10 digits, so no serial is longer.
            return _Snr.ToString().PadLeft(10, '0');
        }
    }
}
