/*
 * Drives a serial card reader through ServiceHelper's iccardcommon and mifareone calls to read a
 * card's serial, read a member number from a card block, write a member number to that block, or
 * reset the sector. Every operation starts the same way: it gives up when the configured port is
 * "NONE", takes the port index and baud setting from CommBusiness.displayCashboxParam, and opens
 * the device with rf_init. It then runs the card steps, checks each returned status for zero, and
 * always closes the device through ExitCard. The handle, serial, status and sector are kept in
 * fields, and SNR, st and sec are static, so overlapping calls from several instances would
 * overwrite each other's values.
 */
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using Models.ClientModels;
using SeviceLayer;
using System;
using System.Text;
using System.Threading;
using ComBusinessLayer.BaseBusiness;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    /// <summary>
    /// IC卡
    /// </summary>
    public class ICCardBusiness : IICCardBusiness
    {
        /// <summary>
        /// 串口号
        /// </summary>
        string port;
        /// <summary>
        /// 波特率
        /// </summary>
        int rate = 4;
        /// <summary>
        /// Zero-based port index, taken from the trailing digits of the port name minus one; for
        /// example "COM3" gives 3-1=2 and "COM12" gives 11. A name without trailing digits
        /// leaves 0, which becomes -1.
        /// </summary>
        short pN;
        /// <summary>
        /// 设备句柄
        /// </summary>
        public int icdev;
        /// <summary>
        /// CardType and Card_Vol are filled by ref through rf_request and rf_select and are not
        /// read anywhere else here.
        /// </summary>
        static ushort CardType;
        static byte Card_Vol;
        /// <summary>
        /// Serial of the last card found, filled by rf_card or rf_anticoll; getICCardSNR formats
        /// it.
        /// </summary>
        static uint SNR;
        /// <summary>
        /// Status of the last reader call; in this class zero means success and any other value
        /// aborts the operation.
        /// </summary>
        public static short st;
        /// <summary>
        /// 扇区
        /// </summary>
        public static int sec;
        /// <summary>
        /// 读卡，返回为空不成功
        /// </summary>
        /// <returns></returns>
        public string ReadCard()
        {
            // Same result as Read_Card: the padded serial, or an empty string on any failure.
            return Read_Card();
        }
        /// <summary>
        /// 读取IC卡信息
        /// </summary>
        /// <returns></returns>
        public string Read_Card()
        {
            string membertno = "";
            // Cleared so a serial left over from an earlier card cannot be returned.
            SNR = 0;
            // The "NONE" check ignores case and returns before any device call, so the result is
            // an empty string.
            if (CommBusiness.displayCashboxParam.CardReaderPort.ToUpper() == "NONE")
            {
                return membertno;
            }
            try
            {
                port = CommBusiness.displayCashboxParam.CardReaderPort;
                short.TryParse(port.Substring(port.TrimEnd("0123456789".ToCharArray()).Length), out pN);
                // A baud setting that is not a number makes int.Parse throw; the catch logs it
                // and the empty membertno is returned.
                rate = int.Parse(CommBusiness.displayCashboxParam.CardReaderBaudRate);
                pN -= 1;
                // Here only a negative handle counts as an open failure; the other operations
                // require a handle greater than zero.
                icdev = ServiceHelper.iccardcommon.rf_init(pN, rate);
                if (icdev < 0)
                {
                    Log4NetService.NotesToFile("连接读卡设备失败");
                    ExitCard();
                    return "";
                }
                // Finds a card in mode 0 and writes its serial into SNR; any nonzero status
                // returns an empty string.
                st = ServiceHelper.iccardcommon.rf_card(icdev, 0, ref SNR);
                if (st != 0)
                {
                    ExitCard();
                    return "";
                }
                ServiceHelper.iccardcommon.rf_beep(icdev, 10);
                // The serial is the decimal text of SNR, so SNR 12345 gives "0000012345".
                membertno = getICCardSNR();
                Log4NetService.NotesToFile($"读卡成功{membertno}");
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile($"读卡失败{ex.ToString()}");
            }
            finally
            {
                // Runs on every path, including the early returns above, so the device is always
                // closed after a read.
                ExitCard();
            }
            return membertno;
        }
        /// <summary>
        /// Returns true only when every reader call returns 0. The steps run in order: open the
        /// reader, select the card, load the key and authenticate sector sec, change the sector
        /// key, then write memberNo padded with 'f' into block sec*4. Each failure logs, closes the
        /// device and returns false.
        /// </summary>
        public bool Write_Card(string memberNo)
        {
            try
            {
                if (CommBusiness.displayCashboxParam.CardReaderPort.ToUpper() == "NONE")
                {
                    return false;
                }
                port = CommBusiness.displayCashboxParam.CardReaderPort;
                short.TryParse(port.Substring(port.TrimEnd("0123456789".ToCharArray()).Length), out pN);
                rate = int.Parse(CommBusiness.displayCashboxParam.CardReaderBaudRate);
                pN -= 1;
                icdev = ServiceHelper.iccardcommon.rf_init(pN, rate);
                if (icdev > 0)
                {
                    // The request, anticoll and select steps detect the card, fill SNR and select
                    // that card. Each failure logs a different bNo number, so the log shows which
                    // step failed.
                    ServiceHelper.mifareone.rf_reset(icdev, 3);
                    st = ServiceHelper.mifareone.rf_request(icdev, 1, ref CardType);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile($"bNo:{2}寻卡失败！");
                        ExitCard();
                        return false;
                    }
                    st = ServiceHelper.mifareone.rf_anticoll(icdev, 0, ref SNR);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile($"bNo:{3}寻卡失败！");
                        ExitCard();
                        return false;
                    }
                    st = ServiceHelper.mifareone.rf_select(icdev, SNR, ref Card_Vol);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile($"bNo:{4}寻卡失败！");
                        ExitCard();
                        return false;
                    }
                    // a_hex turns the 12 hex characters of the password into 6 binary bytes, which
                    // fit in this 7-byte buffer.
                    byte[] lKey = new byte[7];
                    int i;
                    string password = "715D7ABBBF99";
                    ServiceHelper.iccardcommon.a_hex(Encoding.ASCII.GetBytes(password), lKey, 12);
                    sec = 2;
                    int len = password.Length;
                    // The loop stops at the first character that is not hex, so i equals len only
                    // when every character passed.
                    for (i = 0; i < len; i++)
                    {
                        if (!(password[i] >= '0' && password[i] <= '9' ||
                        password[i] >= 'a' && password[i] <= 'f' ||
                        password[i] >= 'A' && password[i] <= 'F' ))
                        {
                            break;
                        }
                    }
                    if (i != len)
                    {
                        Log4NetService.NotesToFile($"密码格式有误");
                        ExitCard();
                        return false;
                    }
                    ServiceHelper.iccardcommon.a_hex(Encoding.ASCII.GetBytes(password), lKey, 12);
                    
                    // The key has to be loaded into the reader and the sector authenticated before
                    // its key settings can be changed or its blocks written.
                    st = ServiceHelper.iccardcommon.rf_load_key(icdev, 0, sec, lKey);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile($"bNo:{5}密钥错误！");
                        ExitCard();
                        return false;
                    }
                    st = ServiceHelper.mifareone.rf_authentication(icdev, 0, sec);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile($"bNo:{6}密钥错误！");
                        ExitCard();
                        return false;
                    }
                    byte[] FCCkey = new byte[17];
                    FCCkey = lKey;//这里写入的是扇区密钥
                    // Rewrites the key settings of sector sec using FCCkey and lKey; a failure
                    // stops the operation before any member data is written.
                    st = ServiceHelper.iccardcommon.rf_changeb3(icdev, sec, FCCkey, 0, 0, 0, 1, 0, lKey);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile($"bNo:{9}修改扇区{sec}密钥错误！");
                        ExitCard();
                        return false;
                    }
                    //写入IC卡
                    i = 0;
                    byte[] writeStr = new byte[32];
                    string txt=memberNo;
                    // The 16-byte block holds at most 16 characters, so a longer number is refused.
                    if (txt.Length > 16)
                    {
                        Log4NetService.NotesToFile("写入卡号格式有误");
                        ExitCard();
                        return false;
                    }
                    // Pads short numbers with 'f' up to 32 characters, so "123" becomes "123"
                    // followed by 29 'f'.
                    if (txt.Length < writeStr.Length)
                    {
                        txt= txt.PadRight(writeStr.Length, 'f');
                    }
                    // Every character must be hex; for example "12g4" stops the loop at 'g' and is
                    // rejected before any write.
                    for (i = 0; i < txt.Length; i++)
                    {
                        if ( !(txt[i] >= '0' && txt[i] <= '9' 
                            || txt[i] >= 'a' && txt[i] <= 'f' || txt[i] >= 'A' && txt[i] <= 'F'))
                        {
                            break;
                        }
                    }
                    if (i != txt.Length)
                    {
                        Log4NetService.NotesToFile("写入卡号格式有误");
                        ExitCard();
                        return false;
                    }
                    // The padded text gives 32 ASCII bytes, which are written to block sec*4
                    // (block 8).
                    writeStr = Encoding.ASCII.GetBytes(txt);                   
                    st = ServiceHelper.mifareone.rf_write(icdev, sec * 4, writeStr);
                    if (st != 0)
                    {
                        Log4NetService.NotesToFile($"写入卡号错误！");
                        ExitCard();
                        return false;
                    }
                    ServiceHelper.iccardcommon.rf_beep(icdev, 5);
                    ExitCard();
                    return true;
                }
                else
                {
                    Log4NetService.NotesToFile("连接读卡设备失败");
                    ExitCard();
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception from parsing or the reader is logged, the device is closed, and
                // the method returns false.
                Log4NetService.NotesToFile($"写卡失败{ex.ToString()}");
                ExitCard();
                return false;
            }
        }
        /// <summary>
        /// 读取IC卡信息
        /// </summary>
        /// <returns></returns>
        public BusunessResult NKSRead_Card()
        {
            sec = 2;
            string memberno = string.Empty;
            if (CommBusiness.displayCashboxParam.CardReaderPort.ToUpper() == "NONE")
            {
                return new BusunessResult(false,"读卡器串口未配置");
            }
            try
            {
                port = CommBusiness.displayCashboxParam.CardReaderPort;
                short.TryParse(port.Substring(port.TrimEnd("0123456789".ToCharArray()).Length), out pN);
                rate = int.Parse(CommBusiness.displayCashboxParam.CardReaderBaudRate);
                pN -= 1;
                icdev = ServiceHelper.iccardcommon.rf_init(pN, rate);
                if (icdev > 0)
                {
                    byte[] lKey = new byte[17];//密匙
                    int i;

                    string password = "715D7ABBBF99";
                    ServiceHelper.iccardcommon.a_hex(Encoding.ASCII.GetBytes(password), lKey, 12);
                    st = ServiceHelper.iccardcommon.rf_load_key(icdev, 0, sec, lKey);
                    if (st != 0)
                    {
                        ExitCard();
                        return new BusunessResult(false, "设备密钥有误");
                    }
                    st = ServiceHelper.iccardcommon.rf_card(icdev, 0, ref SNR);
                    if (st != 0)
                    {
                        ExitCard();
                        return new BusunessResult(false, "读卡故障");
                    }
                    st = ServiceHelper.mifareone.rf_authentication(icdev, 0, sec);
                    if (st != 0)
                    {
                        ExitCard();
                        return new BusunessResult(false, "密钥与卡上数据不符或卡被移动");
                    }
                    i = 0;
                    byte[] writebuff = new byte[16];
                    byte[] BlockData1 = new byte[32];

                    for (i = 0; i < 16; i++)
                    {
                        writebuff[i] = 0;
                    }
                    for (i = 0; i < 32; i++)
                    {
                        BlockData1[i] = 0;
                    }
                    // Reads the 16 bytes of block sec*4 (block 8) into writebuff.
                    st = ServiceHelper.mifareone.rf_read(icdev, sec * 4, writebuff);
                    if (st == 0)
                    {
                        ServiceHelper.iccardcommon.rf_beep(icdev, 5);
                        Thread.Sleep(100);
                        // Example: the bytes "123fffffffffffff" become "123". TrimEnd also removes
                        // any trailing 'f' or 'F' that belonged to the number itself, so "12ff"
                        // reads back as "12".
                        memberno = Encoding.ASCII.GetString(writebuff).ToLower().TrimEnd('f');
                    }
                    else
                    {
                        ExitCard();
                        return new BusunessResult(false, "读取数据失败");
                    }

                }
                else
                {
                    ExitCard();
                    return new BusunessResult(false, "连接读卡器失败");
                }
            }
            catch (Exception ex)
            {
                // The finally block still runs after this return, so the device is closed on the
                // exception path too.
                Log4NetService.NotesToFile($"读卡失败{ex.ToString()}");
                return new BusunessResult(false, "读卡失败");
            }
            finally
            {
                ExitCard();
            }
            return new BusunessResult(true, "", memberno);
        }
        /// <summary>
        /// 复位
        /// </summary>
        /// <returns></returns>
        public bool Restore_Card()
        {
            #region
            // Returns false when no reader is configured. Otherwise it repeats Write_Card's
            // select, key check and authentication steps, changes the sector key using a fixed hex
            // string, and writes txt to block sec*4.
            if (CommBusiness.displayCashboxParam.CardReaderPort.ToUpper() == "NONE")
            {
                return false;
            }
            try
            {
                port = CommBusiness.displayCashboxParam.CardReaderPort;
                short.TryParse(port.Substring(port.TrimEnd("0123456789".ToCharArray()).Length), out pN);
                rate = int.Parse(CommBusiness.displayCashboxParam.CardReaderBaudRate);
                pN -= 1;
                icdev = ServiceHelper.iccardcommon.rf_init(pN, rate);
                if (icdev > 0)
                {
                    ServiceHelper.mifareone.rf_reset(icdev, 3);
                    st = ServiceHelper.mifareone.rf_request(icdev, 1, ref CardType);
                    if (st != 0)
                    {
                        ExitCard();
                        return false;
                    }
                    st = ServiceHelper.mifareone.rf_anticoll(icdev, 0, ref SNR);
                    if (st != 0)
                    {
                        ExitCard();
                        return false;
                    }
                    st = ServiceHelper.mifareone.rf_select(icdev, SNR, ref Card_Vol);
                    if (st != 0)
                    {
                        ExitCard();
                        return false;
                    }
                    byte[] _Buffer = new byte[17];
                    int i;
                    string password = "715D7ABBBF99";
                    _Buffer = Encoding.ASCII.GetBytes(password);
                    int len = password.Length;
                    sec = 2;
                    for (i = 0; i < len; i++)
                    {
                        if (!(password[i] >= '0' && password[i] <= '9' ||
                        password[i] >= 'a' && password[i] <= 'f' ||
                        password[i] >= 'A' && password[i] <= 'F' ))
                        {
                            break;
                        }
                    }
                    if (i != len)
                    {
                        ExitCard();
                        return false;
                    }
                    ServiceHelper.iccardcommon.a_hex(Encoding.ASCII.GetBytes(password), _Buffer, 12);
                    // Like Write_Card, this converts the password with a_hex before loading the
                    // key.
                    st = ServiceHelper.iccardcommon.rf_load_key(icdev, 0, sec, _Buffer);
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
                    byte[] BlockData = new byte[7];
                    // a_hex turns 12 hex characters into 6 bytes in BlockData; rf_changeb3
                    // receives these bytes along with the authenticated key _Buffer.
                    ServiceHelper.iccardcommon.a_hex(Encoding.ASCII.GetBytes("FFFFFFFFFFFF"), BlockData, 12);
                    st = ServiceHelper.iccardcommon.rf_changeb3(icdev, sec, BlockData, 0, 0, 0, 1, 0, _Buffer);
                    if (st != 0)
                    {
                        ExitCard();
                        return false;
                    }
                    //写入IC卡
                    i = 0;
                    byte[] writeStr = new byte[32];
                    string txt = "";
                    if (txt.Length < 32)
                    {
                        txt = txt.PadRight(32, 'f');
                    }
                    for (i = 0; i < txt.Length; i++)
                    {
                        if (!(txt[i] >= '0' && txt[i] <= '9'
                            || txt[i] >= 'a' && txt[i] <= 'f' || txt[i] >= 'A' && txt[i] <= 'F'))
                        {
                            break;
                        }
                    }
                    if (i != txt.Length)
                    {
                        ExitCard();
                        return false;
                    }
                    writeStr = Encoding.ASCII.GetBytes(txt);
                    st = ServiceHelper.mifareone.rf_write(icdev, sec * 4, writeStr);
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
            #endregion
        }
        /// <summary>
        /// 蜂鸣，退出卡
        /// </summary>
        public void ExitCard()
        {
            // Resets and then exits the handle in icdev. Every exception is swallowed, so calls
            // from catch and finally blocks, and repeated calls on a path, never throw to the
            // caller.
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
        /// 读到的IC卡序列号
        /// </summary>
        /// <returns></returns>
        public string getICCardSNR()
        {
            // The largest uint, 4294967295, has ten digits, so this is always exactly ten
            // characters; for example SNR 0 gives "0000000000".
            return SNR.ToString().PadLeft(10, '0');
        }
    }
}
