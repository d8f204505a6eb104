/*
 * Drives a card reader on the port named in the shared cashbox settings. It can read a card's
 * serial number, write a member number into sector 2 of a contactless card, read that number back,
 * or rewrite the sector. Every operation follows the same path: derive the port index and baud
 * rate from configuration, open the reader with rf_init, talk to the card through the iccardcommon
 * and mifareone services, then close the reader with ExitCard on every exit. The device handle and
 * the card's type, size, serial, status and sector are kept in fields, several of them static, so
 * each call overwrites what the previous call left.
 */
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using Models.ClientModels;
using SeviceLayer;
using System;
using System.Text;
using System.Threading;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    /// <summary>
    /// 卡 类
    /// </summary>
    public class ICCardBusiness : IICCardBusiness
    {


        /// <summary>
        /// Default port name only; every operation replaces it with the configured CardReaderPort
        /// before use. The card type, size, serial, status and sector fields below are static, so
        /// all instances share the values left by the most recent call of any instance.
        /// </summary>
        string Port = "USB1";
        /// <summary>
        /// Baud-rate number handed to rf_init. It is overwritten from CardReaderBaudRate on every
        /// call, and int.Parse throws if that setting is not numeric. Each operation's catch then
        /// turns the exception into its failure result.
        /// </summary>
        int cardReaderBuadRateNo = 4;
        /// <summary>
        /// 端口号
        /// </summary>
        short cardReaderPortNo;
        /// <summary>
        /// 卡类型
        /// </summary>
        static ushort TagType;
        /// <summary>
        /// 卡容量
        /// </summary>
        static byte size;
        /// <summary>
        /// 卡序列号
        /// </summary>
        static uint snr;
        /// <summary>
        /// 操作状态
        /// </summary>
        public static short st;
        /// <summary>
        /// 扇区
        /// </summary>
        public static int sec;
        /// <summary>
        /// 端口ID
        /// </summary>
        public int icdev = 0;
        /// <summary>
        /// 读卡
        /// </summary>
        /// <returns></returns>
        public string ReadCard()
        {
            // Delegates to Read_Card, so both names give the same ten-digit serial, or an empty
            // string on any failure.
            return this.Read_Card();
        }

        /// <summary>
        /// 读卡
        /// </summary>
        /// <returns></returns>
        public string Read_Card()
        {
            // The empty string doubles as the failure value: the "ALL" port setting, a failed
            // rf_init, no card answering and any exception all return "".
            var memberNo = "";
            // Cleared first, so after a failed detection getICCardSNR reports "0000000000" rather
            // than the previous card's serial.
            snr = 0;
            // A port setting of "ALL", in any letter case, selects no single reader port, so
            // nothing is opened.
            if (CommBusiness.displayCashboxParam.CardReaderPort.ToUpper() == "ALL")
            {
                return memberNo;
            }
            try
            {
                Port = CommBusiness.displayCashboxParam.CardReaderPort;
                // The port number comes from the trailing digits of the setting. For "COM3" that is
                // 3, which the decrement below turns into 2, and "COM12" gives 12. Without a
                // trailing digit, TryParse leaves 0.
                Int16.TryParse(Port.Substring(Port.TrimEnd("0123456789".ToCharArray()).Length), out cardReaderPortNo);
                cardReaderBuadRateNo = int.Parse(CommBusiness.displayCashboxParam.CardReaderBaudRate);
                // The reader expects a zero-based index: "USB1" gives 0, and a non-digit ending
                // gives -1.
                cardReaderPortNo--;
                // rf_init returns the device handle used by every later call; this method treats
                // only negative values as failure.
                icdev = ServiceHelper.iccardcommon.rf_init(cardReaderPortNo, cardReaderBuadRateNo);
                if (icdev < 0)
                {
                    Log4NetService.NotesToFile("connect card failure");
                    this.ExitCard();
                    return "";
                }
                // Mode 0 detects a card and fills the static snr with its serial number; a
                // non-zero status means no card answered.
                st = ServiceHelper.iccardcommon.rf_card(icdev, 0, ref snr);
                if (st != 0)
                {
                    this.ExitCard();
                    return "";
                }
                // Audible confirmation of a successful read.
                ServiceHelper.iccardcommon.rf_beep(icdev, 10);
                // Formats the snr that rf_card just filled.
                memberNo = getICCardSNR();
                Log4NetService.NotesToFile("ICCard read ok SNR:" + memberNo);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ICCard read failure" + ex.ToString());
            }
            finally
            {
                // Runs on every path, including after the early returns, so the reader is closed
                // whichever way the method ends.
                this.ExitCard();
            }
            return memberNo;
        }

        /// <summary>
        /// 写卡
        /// </summary>
        /// <param name="memberNo"></param>
        public bool Write_Card(string memberNo)
        {
            //首初始化端口
            try
            {
                // Same "ALL" guard as Read_Card; returns false without touching the reader.
                if (CommBusiness.displayCashboxParam.CardReaderPort.ToUpper() == "ALL")
                {
                    return false;
                }
                Port = CommBusiness.displayCashboxParam.CardReaderPort;
                Int16.TryParse(Port.Substring(Port.TrimEnd("0123456789".ToCharArray()).Length), out cardReaderPortNo);
                cardReaderBuadRateNo = int.Parse(CommBusiness.displayCashboxParam.CardReaderBaudRate);
                cardReaderPortNo--;
                // Here only a handle greater than zero counts as an open reader; zero or below
                // goes to failure 7.
                icdev = ServiceHelper.iccardcommon.rf_init(cardReaderPortNo, cardReaderBuadRateNo);
                // A card is taken in a fixed order: reset the RF module, rf_request in mode 1 to
                // get TagType, rf_anticoll to get the serial, then rf_select with that serial to
                // get size. Each step needs the one before, and any non-zero status ends with
                // ExitCard and false.
                if (icdev > 0)
                {
                    /// 复位射频模块
                    ServiceHelper.mifareone.rf_reset(icdev, 3);
                    /// 获取卡类型（TYPEA）
                    st = ServiceHelper.mifareone.rf_request(icdev, 1, ref TagType);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile("option:request card failure");
                        this.ExitCard();
                        return false;
                    }
                    //返回卡的序列号
                    st = ServiceHelper.mifareone.rf_anticoll(icdev, 0, ref snr);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile("anticoll failure");
                        this.ExitCard();
                        return false;
                    }
                    //确定所读卡的序列号
                    st = ServiceHelper.mifareone.rf_select(icdev, snr, ref size);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile("select card failure");
                        this.ExitCard();
                        return false;
                    }
                    /// =========载入一组密码到读写器中=======
                    byte[] key = new byte[7];
                    int i = 0;
                    // The key text is passed to a_hex as its ASCII bytes, with a length of 12
                    // characters, to fill key. That same key is then loaded into the reader and
                    // given to the sector trailer change.
                    const string memberNokey = "F16BAF401F56";
                    ServiceHelper.iccardcommon.a_hex(Encoding.ASCII.GetBytes(memberNokey), key, 12);
                    int j = memberNokey.Length;
                    // Sector 2 holds the member number. Its data block is later addressed as sec *
                    // 4 = 8, the first block of sector 2.
                    sec = 2;
                    for (i = 0; i < j; i++)
                    {//check input value
                        if ((((memberNokey[i] < '0') || (memberNokey[i] > '9')) && ((memberNokey[i] > 'a') || (memberNokey[i] > 'f'))) && (memberNokey[i] > 'A'))
                        {;
                        }
                    }
                    if (i != j)
                    {
                        Log4NetService.NotesToFile("write memberNo failure 1");
                        this.ExitCard();
                        return false;
                    }
                    ServiceHelper.iccardcommon.a_hex(Encoding.ASCII.GetBytes(memberNokey), key, 12);
                    //读卡器装载密码
                    st = ServiceHelper.iccardcommon.rf_load_key(icdev, 0, sec, key);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile("write memberNo failure 2");
                        this.ExitCard();
                        return false;
                    }
                    /// =========验证卡的某个扇区密码是否正确=======
                    st = ServiceHelper.mifareone.rf_authentication(icdev, 0, sec);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile("write memberNo failure 3");
                        this.ExitCard();
                        return false;
                    }
                    byte[] b3 = new byte[17];
                    b3 = key;
                    // Runs only after authentication succeeded. It passes sector 2, the b3 bytes,
                    // the fixed arguments 0, 0, 0, 1, 0 and the loaded key; a non-zero status ends
                    // with failure 4.
                    st = ServiceHelper.iccardcommon.rf_changeb3(icdev, sec, b3, 0, 0, 0, 1, 0, key);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile("write memberNo failure 4");
                        this.ExitCard();
                        return false;
                    }
                    i = 0;
                    byte[] b4 = new byte[16];
                    byte[] buf4 = new byte[32];
                    string str1 = memberNo;
                    // The 16-byte block holds at most 16 characters, so a longer number is refused.
                    if (str1.Length > 16)
                    {
                        Log4NetService.NotesToFile("write memberNo failure 5");
                        this.ExitCard();
                        return false;
                    }
                    // Short member numbers are padded on the right with 'f' to 32 characters, so
                    // "123456" becomes "123456" followed by 26 'f'. NKSRead_Card strips this
                    // padding again.
                    if (str1.Length < 32)
                    {
                        str1 = str1.PadRight(32, 'f');
                    }
                    for (i = 0; i < str1.Length; i++)
                    {
                        if ((((str1[i] < '0') || (str1[i] > '9')) && ((str1[i] > 'a') || (str1[i] > 'f'))) && (str1[i] > 'A'))
                        {;
                        }
                    }
                    if (i != str1.Length)
                    {
                        Log4NetService.NotesToFile("write memberNo failure 5");
                        this.ExitCard();
                        return false;
                    }
                    // The ASCII bytes of the padded text go to block sec * 4 = 8.
                    buf4 = Encoding.ASCII.GetBytes(str1);
                    st = ServiceHelper.mifareone.rf_write(icdev, sec * 4, buf4);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile("write memberNo failure 6");
                        this.ExitCard();
                        return false;
                    }
                    /// =========读写器蜂鸣叫声=======
                    ServiceHelper.iccardcommon.rf_beep(icdev, 5);
                    this.ExitCard();
                    return true;
                }
                else
                {
                    Log4NetService.NotesToFile("write memberNo failure 7");
                    this.ExitCard();
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a null memberNo or a non-numeric baud-rate setting, is
                // logged with its full text and reported as false.
                Log4NetService.NotesToFile("write memberNo failure 8" + ex.ToString());
                this.ExitCard();
                return false;
            }
        }

        /// <summary>
        /// 读卡
        /// </summary>
        /// <returns></returns>
        public BusunessResult NKSRead_Card()
        {
            // Reads the same sector 2 that Write_Card fills, so the two methods must keep the same
            // sector.
            sec = 2;
            string membmerNo = string.Empty;
            if (CommBusiness.displayCashboxParam.CardReaderPort.ToUpper() == "ALL")
            {
                // Unlike the bool methods, this one explains each failure in the message of the
                // result.
                return new BusunessResult(false, "阅读器COM口的参数不正确，请在[参数配置]中的[刷卡机]模块中配置!");
            }
            try
            {
                Port = CommBusiness.displayCashboxParam.CardReaderPort;
                Int16.TryParse(Port.Substring(Port.TrimEnd("0123456789".ToCharArray()).Length), out cardReaderPortNo);
                cardReaderBuadRateNo = int.Parse(CommBusiness.displayCashboxParam.CardReaderBaudRate);
                cardReaderPortNo--;
                icdev = ServiceHelper.iccardcommon.rf_init(cardReaderPortNo, cardReaderBuadRateNo);
                if (icdev > 0)
                {
                    byte[] readbuf = new byte[17];
                    byte[] key = new byte[7];
                    int i = 0; string _key = "F16BAF401F56";
                    // Order here: load the key into slot 0, detect the card with rf_card, then
                    // authenticate sector 2 against slot 0. Each failure returns its own reason
                    // text.
                    ServiceHelper.iccardcommon.a_hex(Encoding.ASCII.GetBytes(_key), key, 12);
                    //读卡器装载密码
                    st = ServiceHelper.iccardcommon.rf_load_key(icdev, 0, sec, key);
                    if (st != 0)
                    {
                        this.ExitCard();
                        return new BusunessResult(false, "读NO值失败 原因:读卡器装载密码失败");
                    }
                    /// 感应卡，返回卡的物理序列好
                    st = ServiceHelper.iccardcommon.rf_card(icdev, 0, ref snr);
                    if (st != 0)
                    {
                        this.ExitCard();
                        return new BusunessResult(false, "读NO值失败 原因:感应卡失败");
                    }
                    /// =========验证读卡的某个扇区的密码是否正确=======
                    st = ServiceHelper.mifareone.rf_authentication(icdev, 0, sec);
                    if (st != 0)
                    {
                        this.ExitCard();
                        return new BusunessResult(false, "读NO值失败 原因:验证卡扇区密码失败");
                    }
                    ///输入要读的某个块
                    i = 0;
                    byte[] b4 = new byte[16];
                    byte[] buf4 = new byte[32];

                    for (i = 0; i < 16; i++)
                    {
                        b4[i] = 0x0;
                    }
                    for (i = 0; i < 32; i++)
                    {
                        buf4[i] = 0x0;
                    }
                    // rf_read fills the 16-byte b4 from block 8; only these 16 bytes are decoded
                    // below.
                    st = ServiceHelper.mifareone.rf_read(icdev, sec * 4, b4);
                    if (st == 0)
                    {
                        ServiceHelper.iccardcommon.rf_beep(icdev, 5);
                        Thread.Sleep(100);
                        // Decodes the 16 bytes as ASCII, lowercases them, then trims trailing 'f',
                        // so "123456ffffffffff" gives "123456". Because ToLower runs first, an
                        // uppercase F is trimmed as well. A member number that itself ends in f
                        // loses those characters: "12afffffffffffff" gives "12a".
                        membmerNo = Encoding.ASCII.GetString(b4).ToLower().TrimEnd('f');
                    }
                    else
                    {
                        this.ExitCard();
                        return new BusunessResult(false, "读NO值失败 原因:读值失败");
                    }
                }
                else
                {
                    this.ExitCard();
                    return new BusunessResult(false, "读NO值失败 原因:端口号不正确");
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("读NO值失败" + ex.ToString());
                // The finally block still closes the reader after this return.
                return new BusunessResult(false, "读NO值失败 原因:系统异常");
            }
            finally
            {
                this.ExitCard();
            }
            // Reached only after a successful read; the member number travels as the third
            // argument of BusunessResult.
            return new BusunessResult(true, "", membmerNo);
        }

        /// <summary>
        /// Same "ALL" guard, reader opening and card selection as Write_Card, followed by key load,
        /// authentication and the trailer change on sector 2. It then writes str1's bytes to block
        /// 8. Every failure ends with ExitCard and false.
        /// </summary>
        public bool Restore_Card()
        {
            if (CommBusiness.displayCashboxParam.CardReaderPort.ToUpper() == "ALL")
            {
                return false;
            }
            try
            {
                Port = CommBusiness.displayCashboxParam.CardReaderPort;
                Int16.TryParse(Port.Substring(Port.TrimEnd("0123456789".ToCharArray()).Length), out cardReaderPortNo);
                cardReaderBuadRateNo = int.Parse(CommBusiness.displayCashboxParam.CardReaderBaudRate);
                cardReaderPortNo--;
                icdev = ServiceHelper.iccardcommon.rf_init(cardReaderPortNo, cardReaderBuadRateNo);
                if (icdev > 0)
                {
                    ServiceHelper.mifareone.rf_reset(icdev, 3);
                    st = ServiceHelper.mifareone.rf_request(icdev, 1, ref TagType);
                    if (st != 0)
                    {
                        this.ExitCard();
                        return false;
                    }
                    st = ServiceHelper.mifareone.rf_anticoll(icdev, 0, ref snr);
                    if (st != 0)
                    {
                        this.ExitCard();
                        return false;
                    }
                    st = ServiceHelper.mifareone.rf_select(icdev, snr, ref size);
                    if (st != 0)
                    {
                        this.ExitCard();
                        return false;
                    }
                    byte[] readbuf = new byte[17];
                    byte[] key = new byte[7];
                    int i = 0; string _key = "F16BAF401F56";
                    readbuf = Encoding.ASCII.GetBytes(_key);
                    int j = _key.Length;
                    // Sets the shared static sector to 2 before the key load and the write that
                    // use it.
                    sec = 2;
                    for (i = 0; i < j; i++)
                    {
                        if ((((_key[i] < '0') || (_key[i] > '9')) && ((_key[i] > 'a') || (_key[i] > 'f'))) && (_key[i] > 'A'))
                        {;
                        }
                    }
                    if (i != j)
                    {
                        this.ExitCard();
                        return false;
                    }
                    ServiceHelper.iccardcommon.a_hex(Encoding.ASCII.GetBytes(_key), readbuf, 12);
                    st = ServiceHelper.iccardcommon.rf_load_key(icdev, 0, sec, readbuf);
                    if (st != 0)
                    {
                        this.ExitCard();
                        return false;
                    }
                    st = ServiceHelper.mifareone.rf_authentication(icdev, 0, sec);
                    if (st != 0)
                    {
                        this.ExitCard();
                        return false;
                    }
                    byte[] b3 = new byte[17];
                    ServiceHelper.iccardcommon.a_hex(Encoding.ASCII.GetBytes("64ed7b444a37f16bcf4064ed7b444a37"), key, 12);
                    st = ServiceHelper.iccardcommon.rf_changeb3(icdev, sec, key, 0, 0, 0, 1, 0, readbuf);
                    if (st != 0)
                    {
                        this.ExitCard();
                        return false;
                    }
                    i = 0;
                    byte[] b4 = new byte[16];
                    byte[] buf4 = new byte[32];
                    string str1 = "";
                    if (str1.Length < 32)
                    {
                        str1 = str1.PadRight(32);
                    }
                    for (i = 0; i < str1.Length; i++)
                    {
                        if ((((str1[i] < '0') || (str1[i] > '9')) && ((str1[i] > 'a') || (str1[i] > 'f'))) && (str1[i] > 'A'))
                        {;
                        }
                    }
                    if (i != str1.Length)
                    {
                        this.ExitCard();
                        return false;
                    }
                    buf4 = Encoding.ASCII.GetBytes(str1);
                    st = ServiceHelper.mifareone.rf_write(icdev, sec * 4, buf4);
                    if (st != 0)
                    {
                        this.ExitCard();
                        return false;
                    }
                    ServiceHelper.iccardcommon.rf_beep(icdev, 5);
                    this.ExitCard();
                    return true;
                }
                // Reached when rf_init gave a handle of zero or below.
                this.ExitCard();
                return false;
            }
            catch
            {
                this.ExitCard();
                return false;
            }
        }

        /// <summary>
        /// 退卡
        /// </summary>
        public void ExitCard()
        {
            // Resets and closes whatever handle icdev holds. Errors are ignored, so it can be
            // called from every failure, catch and finally path, even when the reader never
            // opened.
            try
            {
                ServiceHelper.iccardcommon.rf_reset(icdev, 10);
                ServiceHelper.iccardcommon.rf_exit(icdev);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 获取精英卡的物理卡号
        /// </summary>
        /// <returns></returns>
        public string getICCardSNR()
        {
            // Writes the static serial in decimal, padded on the left with zeros to ten
            // characters, so 12345 gives "0000012345". A uint has at most ten digits (4294967295),
            // so the result is always exactly ten characters.
            return snr.ToString().PadLeft(10, '0');
        }
    }

}
