/*
 * Sends prepared print lines to a printer and supplies the text helpers that shape those lines.
 * AllPrnContent is the entry point: it repeats the job printnums times and, by PrnPortType and
 * port name, hands the lines to the Windows-driver path (label or receipt) or to the COM, LPT or
 * USB writers, returning the status of the last copy. The driver paths build a PrintDocument whose
 * PrintPage handler belongs to the PrnSendDrvInfo model, so pages are drawn there while this class
 * sets printer name, paper size and controller. Width helpers measure text with Encoding.Default,
 * so a double-byte character takes two columns. Static CommBusiness fields hold shared settings
 * and the bprnbusy flag.
 */
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Text;
using System.IO.Ports;
using System.Windows;
using System.Net.Http;
using System.Net.Http.Headers;
using System;
using System.Collections.Generic;
using System.Linq;
using SeviceLayer.ServiceHelper;
using System.Drawing.Printing;
using System.Speech.Synthesis;
using SeviceLayer;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using Models.PrintModels;
using Models;
using System.Windows.Documents;
using System.Diagnostics.CodeAnalysis;

namespace ComBusinessLayer.BaseBusiness
{
   public partial class PrnModelBusiness:IPrnModelBusiness
   {
       private SerialPort curPrnSerialPort;
       // the driver print job that DriverPrint draws, its page size, and the QR code it adds
       private PrnSendDrvInfo curPrnSendDrvInfo;
       private string curRepWidth, curRepHeight;
       private string sTicketQrcodeURI = "", sTicketQrcodeText = "";
       private PrintDocument defaultPrintDocument = new PrintDocument();
       int INVALID_HANDLE_VALUE;
       /// <summary>
       /// Win32 file APIs with handles passed as int: CreateFile opens a device or file name,
       /// WriteFile sends a byte buffer to it, and CloseHandle releases the handle.
       /// </summary>
       [DllImport("kernel32.dll")]
       private static extern int CreateFile(string lpFileName, uint dwDesiredAccess, int dwShareMode, int attr1, int attr2, int attr3, int attr4);
       [DllImport("kernel32.dll")]
       private static extern bool WriteFile(int hFile, byte[] lpBuffer, int nNumberOfBytesToWrite, ref int lpNumberOfBytesWritten, ref NativeOverlapped lpOverlapped);
       [DllImport("kernel32.dll")]
       private static extern bool CloseHandle(int hObject);
       /// <summary>
       /// Binds ISmartEvoOpenDrawer to the stdcall entry point OpenCashDrawerEx_stdcall exported by
       /// pos_ad_dll_tld.dll; the native call returns an int.
       /// </summary>
       [DllImport("pos_ad_dll_tld.dll", EntryPoint = "OpenCashDrawerEx_stdcall", CallingConvention = CallingConvention.StdCall)]
       public static extern int ISmartEvoOpenDrawer();
       /// <summary>
       /// DefineDosDevice defines, redefines or removes an MS-DOS device name, and ReadFile reads
       /// bytes from an open handle into a buffer.
       /// </summary>
       [DllImport("kernel32.dll ")]
       private static extern bool DefineDosDevice(int flags, string deviceName, string path);
       [DllImport("kernel32.dll ")]
       private static extern bool ReadFile(int hFile, byte[] lpBuffer, int nNumberOfBytesToRead, ref int lpNumberOfBytesRead, int attr1);
       /// <summary>
       /// SetDefaultPrinter from winspool changes the Windows default printer by name.
       /// </summary>
       [DllImport("winspool.drv")]
       private static extern bool SetDefaultPrinter(string Name);

       /// <summary>
       /// 自动转换 
       /// </summary>
       /// <param name="iMode"></param>
       /// <param name="sValue"></param>
       /// <returns></returns>
       string AutoConvertAmount(int iMode, string sValue)
        {
            // Builds four composite formats from CommBusiness.iPrintDotCnt to iPrintDotCnt+3
            // decimals; with iPrintDotCnt 2 they are {0:F2}, {0:F3}, {0:F4} and {0:F5}.
            string sResult = "";
            double dFraction = 0;
            string sFmtDot ="{0:F"+CommBusiness.iPrintDotCnt+"}";
            string sFmtDot1 ="{0:F" + (CommBusiness.iPrintDotCnt + 1) + "}";
            string sFmtDot2 ="{0:F" + (CommBusiness.iPrintDotCnt + 2) + "}";
            string sFmtDot3 ="{0:F" + (CommBusiness.iPrintDotCnt + 3) + "}";
            // Blank input is treated as zero, so it prints with the configured decimals and does
            // not reach the catch.
            if (string.IsNullOrWhiteSpace(sValue))
            {
                sValue = "0";
            }
            try
            {
                // The value is parsed as float and widened to double. dFraction = value -
                // Floor(value) decides whether it has a decimal part: "12.5" gives 0.5 and "12"
                // gives 0.
                double dTmpVal = float.Parse(sValue);
                dFraction = dTmpVal - Math.Floor(dTmpVal);
                switch (iMode)
                {
                    // Mode 0 prints fractional values with exactly two decimals whatever
                    // iPrintDotCnt is, and whole values with iPrintDotCnt decimals. With
                    // iPrintDotCnt 0, "12.5" gives "12.50" and "12" gives "12".
                    case 0:
                        if (dFraction > 0)
                        {
                            sResult = float.Parse(sValue).ToString(@"F2");
                        }
                        else
                        {
                            sResult = String.Format(sFmtDot, float.Parse(sValue));
                        }
                        break;
                    // Modes 1 to 3 add that many decimals to iPrintDotCnt, whether or not there is
                    // a fraction.
                    case 1:
                        sResult = String.Format(sFmtDot1, float.Parse(sValue));
                        break;
                    case 2:
                        sResult = String.Format(sFmtDot2, float.Parse(sValue));
                        break;
                    case 3:
                        sResult = String.Format(sFmtDot3, float.Parse(sValue));
                        break;
                    // Any other mode gives fractional values iPrintDotCnt+2 decimals and whole
                    // values iPrintDotCnt decimals.
                    default:
                        if (dFraction > 0)
                        {
                            sResult = String.Format(sFmtDot2, float.Parse(sValue));
                        }
                        else
                        {
                            sResult = String.Format(sFmtDot, float.Parse(sValue));
                        }
                        break;
                }

                return sResult;
            }
            catch
            {
                // Text that does not parse as a number is returned unchanged, so it prints as
                // given.
                return sValue;
            }

        }

       /// <summary>
       /// 是否需要特殊转换
       /// </summary>
       /// <param name="sLine"></param>
       /// <returns></returns>
       bool IsSpecialConvert(string sLine)
        {
            // Contains is ordinal and case-sensitive, so only these exact markers or "unitcode"
            // make the line special. sLine must not be null, because Contains would throw.
            bool bResult = false;
            if (sLine.Contains("unitcode") || sLine.Contains("\\fx") || sLine.Contains("\\fw") || sLine.Contains("\\fb") || sLine.Contains("\\XW") || sLine.Contains("\\fs") || sLine.Contains("\\XB"))
            {
                bResult = true;
            }
            return bResult;
        }

        /// <summary>
        /// Returns 0 for any text that Convert.ToDecimal rejects, such as "abc". Parsing uses the
        /// current culture.
        /// </summary>
        private decimal ToDecimalDef(string sValue)
        {
            decimal dResult;
            dResult = 0;
            try
            {
                dResult = Convert.ToDecimal(sValue);
            }
            catch
            {
                dResult = 0;
            }
            return dResult;
        }

        /// <summary>
        /// 字符串从字符串右边开始截取length长度(判断asicii码来计算长度)
        /// </summary>
        /// <param name="str">需要截取的字符串</param>
        /// <param name="length">截取的长度</param>
        /// <returns>截取的字符串</returns>
        public string cutRightSubstring(string str, int length)
        {
            // Null, empty or negative length returns an empty string before any measuring.
            if (str == null || (str.Length == 0) || length < 0)
            {
                return "";
            }

            //将字符串转换成char[]
            byte[] chars = System.Text.Encoding.Unicode.GetBytes(str);
            

            //len代表总长度，chars.GetLength(0)是chars这个数组的长度
            int i = 0;
            int len = 0;
            // The string is read as UTF-16 bytes, two per character. Each low byte adds one
            // column, and each high byte adds one more only when it is non-zero. So ASCII counts
            // one column and a CJK character two. The loop stops once length columns are counted.
            for (; i < chars.GetLength(0) && len < (length); i++)
            {
                if (i % 2 == 0)
                {
                    len = len + 1;
                }
                //汉字是大于0的，这个对于所有语言的汉字都适用
                else if (chars[i] > 0)
                {
                    len = len + 1;
                }
            }
            
            // Ending on a high byte means a character was only partly counted. If that character
            // is wide, the cut moves back before it so it stays in the result; otherwise the cut
            // moves past it. Example: "a你" with length 2 counts "a" and the low byte of 你, then
            // steps back, keeps the prefix "a" and returns "你".
            if (i % 2 == 1)
            {

                if (chars[i] > 0)
                {
                    i = i - 1;
                }
                else
                {
                    i = i + 1;
                }

            }
            
            // The first i bytes are decoded as a prefix and only that leading prefix is removed,
            // so the method drops the leading length columns and keeps the rest. Examples:
            // "ab你好" with length 2 returns "你好"; "你好ab" with length 2 returns "好ab". A length
            // that covers the whole width returns an empty string.
            if (i > 0)
            {
                //将char[]转换成字符串
                string result = System.Text.Encoding.Unicode.GetString(chars, 0, i);
                return str.Substring(result.Length);
            }
            else
            {
                return "";
            }
            
        }

        /// <summary>
        /// 计算一项项目打印宽度和打印行数
        /// </summary>
        /// <param name="sItemStr">打印字符串</param>
        /// <param name="iItemWidth">打印项目宽度</param>
        /// <param name="iItemCutType">打印项目截取类别:0:不截取 ，1:从左边截取iItemWidth字符数，2:从右边截取iItemWidth字符数</param>
        /// <param name="sActStr">实际打印内容</param>
        /// <param name="iActLine">打印行数</param>
        public void PrnItemWordCutAndLine(string sItemStr, int iItemWidth, int iItemCutType, ref string sActStr, ref int iActLine)
        {
            // Width is the Encoding.Default byte count, so a double-byte character takes two
            // columns. Null or whitespace-only text counts as zero width and always fits.
            int iItemLen = 0;
            int iPrnCutLen = 0;
            int i_len = 1;
            string s_str = "";
            if (sItemStr == null || string.IsNullOrEmpty(sItemStr) || string.IsNullOrWhiteSpace(sItemStr))
            {
                iItemLen = 0;
            }
            else
            {
                iItemLen = Encoding.Default.GetBytes(sItemStr).Length;
            }

            // iPrnCutLen is the number of bytes beyond the item width. Only a positive overflow
            // triggers cutting or wrapping.
            iPrnCutLen = iItemLen - iItemWidth;
            //打印内容的Byte长度超出打印项宽度，计算打印行数及截取需打印的内容（默认按右截取）
            if (iPrnCutLen > 0)
            {
                // Cut type 1 drops the leading overflow columns through cutRightSubstring and
                // keeps the trailing part on one line. Example: "ABCDEFGHIJ" with width 6 drops 4
                // columns and keeps "EFGHIJ".
                if (iItemCutType == 1)
                {
                    i_len = 1;
                    s_str = sItemStr;
                    s_str = cutRightSubstring(s_str, iPrnCutLen);
                }
                else if (iItemCutType == 2)
                {
                    // Cut type 2 keeps one line built by SubStringByCharLeft with the item width.
                    i_len = 1;
                    s_str = sItemStr;
                    s_str = s_str.SubStringByCharLeft(iItemWidth, "");
                }
                else
                {
                    // Any other cut type keeps the full text and reports the line count as the
                    // ceiling of bytes over width: 25 bytes at width 10 gives 3 lines, and 20
                    // bytes gives 2. iItemWidth must be above zero here because it is the divisor.
                    s_str = sItemStr;
                    if (iItemLen % iItemWidth == 0)
                    {
                        i_len = iItemLen / iItemWidth;
                    }
                    else
                    {
                        i_len = iItemLen / iItemWidth + 1;
                    }
                }
            }
            else
            {
                // Text that fits is passed through unchanged and counts as one line.
                s_str = sItemStr;
                i_len = 1;
            }
            sActStr = s_str;
            iActLine = i_len;

        }

        public List<string> SplitStrByLen(string str, int iLen, int iAlign)
        {
            string s_str = str;
            string t_str = "";
            string t_str_1 = "";
            // Length is measured in Encoding.Default bytes. str must not be null.
            int s_len = Encoding.Default.GetBytes(s_str).Length;
            // The width is clamped to at least 1 so it can safely be used as the divisor below.
            if (iLen < 1)
            {
                iLen = 1;
            }
            // i_len is the number of output lines, the ceiling of bytes over width. For example,
            // 70 bytes at width 32 gives 3.
            int i_len = 1;
            if (s_len % iLen == 0)
            {
                i_len = s_len / iLen;
            }
            else
            {
                i_len = s_len / iLen + 1;
            }
            List<string> as_str = new List<string>();
            // Text that fits gives a single line, aligned by iAlign: 1 uses SubStringByCharLeft, 2
            // uses SubStringByCharCenter, and 0 or any other value uses SubStringByCharRight.
            if (s_len <= iLen)
            {
                switch (iAlign)
                {
                    case 0:
                        t_str_1 = s_str.SubStringByCharRight(iLen, "");
                        if (Encoding.Default.GetBytes(t_str_1).Length < iLen)
                        {
                            t_str_1 += "";
                        }
                        as_str.Add(t_str_1);
                        break;
                    case 1:
                        as_str.Add(s_str.SubStringByCharLeft(iLen, ""));
                        break;
                    case 2:
                        as_str.Add(s_str.SubStringByCharCenter(iLen, "", 1));
                        break;
                    default:
                        as_str.Add(s_str.SubStringByCharRight(iLen, ""));
                        break;
                }
                return as_str;
            }
            // Each pass takes the piece SubStringByCharRight returns for width iLen, trims
            // trailing spaces, adds an aligned copy, then removes the first occurrence of that
            // piece from the remainder. The number of passes is fixed by the original byte length.
            for (int i = 0; i < i_len; i++)
            {
                t_str = s_str.SubStringByCharRight(iLen, "");
                t_str = t_str.TrimEnd();
                switch (iAlign)
                {
                    case 0:
                        as_str.Add(t_str.SubStringByCharRight(iLen, ""));
                        break;
                    case 1:
                        as_str.Add(t_str.SubStringByCharLeft(iLen, ""));
                        break;
                    case 2:
                        as_str.Add(t_str.SubStringByCharCenter(iLen, "", 1));
                        break;
                    default:
                        as_str.Add(t_str.SubStringByCharRight(iLen, ""));
                        break;
                }
                if (t_str.Length > 0)
                {
                    int iCut = s_str.IndexOf(t_str, StringComparison.Ordinal);
                    if (iCut >= 0) s_str = s_str.Remove(iCut, t_str.Length);
                }
            }
            return as_str;

        }



        public string SubStringNew(string toSub,int startIndex,int length)
        {

            // startIndex and length are byte offsets into the Encoding.Default bytes, not
            // character positions. A range outside the bytes throws ArgumentOutOfRangeException.
            byte[] d = System.Text.Encoding.Default.GetBytes(toSub);

            string res = System.Text.Encoding.Default.GetString(d, startIndex, length);

            return res;
        }


        /// <summary>
        /// 按字节截取字符串并在末尾追加省略号
        /// </summary>
        /// <param name="sStr">要截取的字符串</param>
        /// <param name="iStart">起始字节位置</param>
        /// <param name="iLen">截取的字节长度</param>
        /// <returns></returns>
        string CutStrWithEllipsis(string sStr, int iStart, int iLen)
        {

            // The byte count to keep is capped at the string's total byte count. iStart plus that
            // count must still lie within the byte array.
            int c_iStartPos = iLen;
            int c_iByteCount = Encoding.Default.GetByteCount(sStr);
            if (c_iStartPos > c_iByteCount)
            {
                c_iStartPos = c_iByteCount;
            }
            //计算出字符串第整数GB2312个字符占用的字节
            //假设字符串为"hel你好啊lo",遍历字符串，得到"你"的字库编码为        0xC4E3
            //GB2312字符串的字节数组编码为'h','e','l',(byte)0xC4,(byte)0xE3,'l','o'
            //也就是说一个中文字符，占两个位置
            byte[] bts = Encoding.Default.GetBytes(sStr);
            String c_iRetStr = Encoding.Default.GetString(bts, iStart, c_iStartPos);
            //如果指定的长度，在截取GB2312编码字符串时，造成半个中文字符被截取
            //则向后移位，包含这个字符
            if (c_iRetStr.EndsWith("?") && !(sStr.Substring(c_iRetStr.Length-1,1).Equals("?")))
            {
                c_iRetStr = c_iRetStr.Substring(0, c_iRetStr.Length - 1);
            }
            // "..." is always appended, even when nothing was cut: "abc" with iLen 10 gives
            // "abc...".
            return c_iRetStr+"...";
        }

        /// <summary>
        /// 按指定的特殊字符分割字符串，并返回每行字符串行集合
        /// </summary>
        /// <param name="str">要分割的字符串</param>
        /// <param name="splitor">分割的特殊字符</param>
        /// <param name="sfieldtext">不要显示的字符串，传到分割后的字符中则把他删除；一般情况下都是指：“¤”</param>
        /// <param name="alignlen">默认为O，否则为要靠右打印的字符个数，右边留出这个长度用于打印特殊字符或数字居右打印</param>
        /// <param name="lineword">每行需要打印的字符串个数，默认为32</param>
        /// <returns>返回每行字符串行集合</returns>
        public List<string> SplitStrBySpecItem(string str,string splitor,string sfieldtext,int alignlen=0, int lineword=32,int alignmode=1)
        {
            string s_str = str;
            List<string> s_list = new List<string>();
            // Pieces are split by splitor, and empty pieces are discarded. Whitespace-only pieces
            // are skipped by the check in the loop.
            s_list = s_str.Split(new string[] { splitor }, StringSplitOptions.RemoveEmptyEntries).ToList();
            int s_count = 1;
            s_count = s_list.Count();
            List<string> sh_list = new List<string>();
            int prnindx = 0;
            try
            {
                for (int i = 0; i < s_count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(s_list[i]))
                    {
                        // With no reserved column width, each piece is wrapped to lineword bytes
                        // and aligned by alignmode.
                        if (alignlen == 0)
                        {
                            List<string> ss_list = new List<string>();
                            ss_list = SplitStrByLen(s_list[i], lineword, alignmode);
                            if (ss_list != null && ss_list.Count() > 0)
                            {
                                sh_list.AddRange(ss_list);
                            }
                        }
                        else
                        {

                            List<string> ss_list = new List<string>();
                            // With alignlen reserved, sfieldtext is removed and the text wraps to
                            // lineword-alignlen bytes; lineword 32 with alignlen 8 wraps at 24.
                            // prnindx counts across all pieces, so only the very first line gets
                            // sfieldtext in front. Every later line gets
                            // SubStringByCharRight(alignlen + 1) of an empty string as its prefix.
                            if (lineword - alignlen > 0)
                            {
                                ss_list = SplitStrByLen(s_list[i].Replace(sfieldtext, ""), lineword - alignlen, alignmode);
                                if (ss_list != null && ss_list.Count() > 0)
                                {
                                    foreach (string ssp in ss_list)
                                    {
                                        if (prnindx == 0)
                                        {
                                            sh_list.Add(sfieldtext + ssp.Replace(sfieldtext, ""));
                                        }
                                        else
                                        {
                                            sh_list.Add("".SubStringByCharRight(alignlen + 1, "") + ssp);
                                        }
                                        prnindx++;
                                    }
                                }
                            }
                            else
                            {
                                // When alignlen is not smaller than lineword, the piece wraps at
                                // full width and gets no prefix.
                                ss_list = SplitStrByLen(s_list[i].Replace(sfieldtext, ""), lineword, alignmode);
                                if (ss_list != null && ss_list.Count() > 0)
                                {
                                    sh_list.AddRange(ss_list);
                                }
                            }

                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // On an exception the error is logged and the lines built so far are returned.
                Log4NetService.NotesToFile("SplitStrBySpecItem:" + ex.Message);
            }
            return sh_list;

        }

        public string DefaultPrinter()
       {
           // The printer name is read once from defaultPrintDocument's PrinterSettings and cached in the
           // static CommBusiness.sCurrDefaultPrinter. Later calls return the cached name even if
           // the Windows default changes.
           if (string.IsNullOrWhiteSpace(CommBusiness.sCurrDefaultPrinter))
           {
               CommBusiness.sCurrDefaultPrinter = defaultPrintDocument.PrinterSettings.PrinterName;
           }
           return CommBusiness.sCurrDefaultPrinter;
       }

        /// <summary>
        /// 根据小票字宽和打印机字符宽度，计算并返回一行打印字符个数
        /// </summary>
        /// <param name="mm">小票长度</param>
        /// <param name="Ascii">打印机每行展开字符个数</param>
        /// <param name="prnmode">打印模式</param>
        /// <param name="Queryword">查询</param>
        /// <param name="byPass_PrnPortType">不查询串口打印</param>
        /// <returns></returns>
        private int GetPrnLineWordCount(int mm, int Ascii, int prnmode, int Queryword, bool byPass_PrnPortType)
        {
            int wordint = 6;
            bool b_byPass_PrnPortType = false;
            b_byPass_PrnPortType = byPass_PrnPortType;
            // For bypass mode, or a serial-type port (PrnPortType "2") not driven as USB,
            // characters per line are mm*8/Ascii with integer truncation. Queryword 1 subtracts 2.
            // Example: mm 80 and Ascii 12 give 640/12 = 53, or 51 with Queryword 1. Ascii must not
            // be zero.
            if (b_byPass_PrnPortType)
            {
                if (Queryword == 1)
                {
                    wordint = Decimal.ToInt32((mm * 8) / Ascii) - 2;
                }
                else
                {
                    wordint = Decimal.ToInt32((mm * 8) / Ascii);
                }
                return wordint;
            }
            else
            {
                if (CommBusiness.sysPrnParam.PrnPortType == "2" && CommBusiness.sysPrnParam.PrnDrvByUSB!="1")
                {
                    if (Queryword == 1)
                    {
                        wordint = Decimal.ToInt32((mm * 8) / Ascii) - 2;
                    }
                    else
                    {
                        wordint = Decimal.ToInt32((mm * 8) / Ascii);
                    }
                    return wordint;
                }

                // Otherwise prnmode scales mm with integer division: modes 0, 1 and others keep
                // mm, mode 2 halves it and mode 3 quarters it. For example, 48 in mode 2 gives 24.
                switch (prnmode)
                {
                    case 0:
                        wordint = Decimal.ToInt32(mm);
                        break;
                    case 1:
                        wordint = Decimal.ToInt32(mm);
                        break;
                    case 2:
                        wordint = Decimal.ToInt32(mm / 2);
                        break;
                    case 3:
                        wordint = Decimal.ToInt32(mm / 4);
                        break;
                    default:
                        wordint = Decimal.ToInt32(mm);
                        break;
                }
                return wordint;
            }
        }



        /// <summary>
        /// 获取打单VIP
        /// </summary>
        /// <param name="paywayList">付款方式明细</param>
        /// <returns></returns>
        private List<PrnVipInfo> GetPrnVipInfoList(List<t_sale_paywayDto> paywayList)
        {
            List<PrnVipInfo> vipsaleInfo = new List<PrnVipInfo>();
            if (paywayList != null)
            {
                try
                {
                    foreach (t_sale_paywayDto it in paywayList)
                    {
                        // Only payment rows with a card number produce an entry. A null list gives
                        // an empty result.
                        if (!string.IsNullOrWhiteSpace(it.vipno))
                        {
                            PrnVipInfo prinfo = new PrnVipInfo();
                            prinfo.VipCardNo = it.vipno;
                            prinfo.VipSaleMoney = it.payamt;
                            prinfo.VipID = it.vipid;
                            // For the 储值卡 pay name, the balance after the sale is vipnowmoney
                            // minus payamt; for other pay names it stays vipnowmoney.
                            // PriorVipCardYe always holds vipnowmoney. Example: 100 and 30 give 70
                            // or 100.
                            if (it.payname == "储值卡")
                            {
                                prinfo.VipCardYe = it.vipnowmoney - it.payamt;
                            }
                            else
                            {
                                prinfo.VipCardYe = it.vipnowmoney;
                            }
                            prinfo.PriorVipCardYe = it.vipnowmoney;
                            vipsaleInfo.Add(prinfo);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On an exception the error is logged and the entries collected so far are
                    // returned.
                    Log4NetService.NotesToFile("获取VIP信息失败：" + ex.Message);
                }
            }
            return vipsaleInfo;
        }
        /// <summary>
        /// 根据订单明细打印小票
        /// </summary>
        /// <param name="SendPrnInfo">打印明细</param>
        /// <param name="PrnReceipt">打印机信息</param>
        /// <param name="PrnSendParam">打印参数</param>
        /// <param name="printnums">打印份数</param>
        /// <param name="prndishflag"></param>
        /// <param name="testflag"></param>
        public EnumPrinterStatus AllPrnContent(List<PrnTicketInfo> SendPrnInfo, PrinterParam PrnReceipt,PrnSendModel PrnSendParam, int printnums = 1, int prndishflag = 0,bool testflag = false)
        {
            #region 厨打
            // For RepType 10, the "\SC" marker is removed from every line once before the copy
            // loop. This changes the caller's line objects.
            if(SendPrnInfo!=null && SendPrnInfo.Count()>0 && PrnSendParam.RepType==10)
            {
                foreach(var it in SendPrnInfo)
                {
                    it.sPrnLineStr = it.sPrnLineStr.Replace("\\SC", "");
                }
            }
            #endregion
            // Every copy before the last ignores its print result; the last copy returns its
            // status. CommBusiness.bprnbusy is cleared only when the loop ends without returning,
            // which happens through a break or when printnums is zero or less.
            for (int i = 0; i < printnums; i++)
            {
                try
                {
                    //打印明细不为空
                    if (SendPrnInfo != null&&SendPrnInfo.Count>0)
                    {
                        //如果打印机信息不为空（如果打印机为空则需要系统设置一个默认打印机）
                        if (PrnReceipt != null)
                        {
                            // PrnPortType "1" prints through the Windows driver. PrnDrvByUSB "3"
                            // selects the label layout, and any other value uses the receipt
                            // layout.
                            if (PrnReceipt.PrnPortType == "1")
                            {
                                //又分为串口打印和USB打印的驱动格式
                                if (PrnReceipt.PrnDrvByUSB == "3") //标签打印
                                {
                                    Models.PrintModels.PrnSendDrvInfo SendDrvLabelInfo = new Models.PrintModels.PrnSendDrvInfo();
                                    // The label job carries a fixed ReceiptLength of "40" and
                                    // takes its page width and height from PrnSendParam.
                                    SendDrvLabelInfo.ReceiptLength = "40";
                                    foreach (var itc in SendPrnInfo)
                                        SendDrvLabelInfo.PrnTicketInfoList.Add(itc.DeepClone());

                                    SendDrvLabelInfo.TicketQrcodeURI = sTicketQrcodeURI;
                                    SendDrvLabelInfo.TicketQrcodeText = sTicketQrcodeText;
                                    SendDrvLabelInfo.RepHeight = PrnSendParam.RepHeight;
                                    SendDrvLabelInfo.RepWidth = PrnSendParam.RepWidth;
                                    // A PrnBlodFont value of "0" sets bold; any other value clears
                                    // it.
                                    if (PrnReceipt.PrnBlodFont == "0") //加粗
                                    {
                                        SendDrvLabelInfo.bPrnBlodFont = true;

                                    }
                                    else
                                    {
                                        SendDrvLabelInfo.bPrnBlodFont = false;
                                    }
                                    // RepType 14 logs each line and prints with the custom label
                                    // size in PrintToDriverData. Other label types use the fixed
                                    // paper size in PrintDriverData.
                                    if (PrnSendParam.RepType == 14)
                                    {
                                        if (SendDrvLabelInfo.PrnTicketInfoList != null)
                                        {
                                            foreach (var itx in SendDrvLabelInfo.PrnTicketInfoList)
                                            {
                                                Log4NetService.NotesToFile("DriverPrintHandle:" + itx.sPrnLineStr);
                                            }
                                        }
                                        if (i >= (printnums - 1))
                                        {
                                            return PrintToDriverData(SendDrvLabelInfo, PrnReceipt);
                                        }
                                        else
                                        {
                                            PrintToDriverData(SendDrvLabelInfo, PrnReceipt);
                                        }
                                    }
                                    else
                                    {

                                        if (i >= (printnums - 1))
                                        {

                                            return PrintDriverData(SendDrvLabelInfo, PrnReceipt);
                                        }
                                        else
                                        {
                                            PrintDriverData(SendDrvLabelInfo, PrnReceipt);
                                        }

                                    }

                                }
                                else
                                {//小票打印
                                    // Receipts use RePrintDriver, which takes the
                                    // line list directly along with sTicketQrcodeURI and sTicketQrcodeText.
                                    if (i >= (printnums - 1))
                                    {
                                        return RePrintDriver(SendPrnInfo, PrnReceipt, sTicketQrcodeURI, sTicketQrcodeText);
                                    }
                                    else
                                    {
                                        RePrintDriver(SendPrnInfo, PrnReceipt, sTicketQrcodeURI, sTicketQrcodeText);
                                    }

                                }
                            }
                            else if (PrnReceipt.PrnPortType == "2")
                            {
                                // A port named "noport" in any letter case leaves the loop without
                                // printing. The method then clears the busy flag and returns
                                // Normal. A null PrnPort throws here, and the catch turns that
                                // into PrnSetError.
                                if ("noport".Equals(PrnReceipt.PrnPort.ToLower()))
                                {
                                    break;
                                }
                                // Port names are matched case-sensitively in the order COM, 9100
                                // (the network printer's port), USB, and the first match wins.
                                if (PrnReceipt.PrnPort.Contains("COM"))
                                {
                                    if (i >= (printnums - 1))
                                    {
                                        return RePrintInfoDetail(SendPrnInfo, PrnReceipt);
                                    }
                                    else
                                    {
                                        RePrintInfoDetail(SendPrnInfo, PrnReceipt);
                                    }
                                }
                                else if (PrnReceipt.PrnPort.Contains("9100")) //网口
                                {
                                    // Each network copy gets a new, empty t_print_infoDto.
                                    Models.PrintModels.t_print_infoDto pms = new Models.PrintModels.t_print_infoDto();
                                    if (i >= (printnums - 1))
                                    {

                                        return RePrintInfoDetailIP(SendPrnInfo, PrnReceipt, pms);
                                    }
                                    else
                                    {
                                        RePrintInfoDetailIP(SendPrnInfo, PrnReceipt, pms);
                                    }
                                }
                                else if (PrnReceipt.PrnPort.Contains("USB")) //usb
                                {
                                    if (i >= (printnums - 1))
                                    {
                                        return PrintUSBData(SendPrnInfo, PrnReceipt);
                                    }
                                    else
                                    {
                                        PrintUSBData(SendPrnInfo, PrnReceipt);
                                    }
                                }
                                else {
                                    // An unrecognised port name also leaves the loop and reports
                                    // Normal without printing.
                                    break;
                                }
                            }
                            else
                            {
                                // A port type other than "1" or "2" returns Normal without
                                // printing and without clearing the busy flag.
                                return EnumPrinterStatus.Normal;
                            }
                        }
                        else
                        {
                            // A null printer returns PrnError on the first copy.
                            return EnumPrinterStatus.PrnError;
                        }

                    }
                    else
                    {
                        // A null or empty line list returns PrnRepError before any port is chosen.
                        return EnumPrinterStatus.PrnRepError;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, including one thrown by the print paths, is logged. It ends
                    // all remaining copies with PrnSetError.
                    Log4NetService.NotesToFile("打印数据出错(AllPrnContent)" + "\n" + ex.Message);
                    return EnumPrinterStatus.PrnSetError;
                }

            }
            CommBusiness.bprnbusy = false;
            return EnumPrinterStatus.Normal;
        }

        /// <summary>
        /// 微软驱动打印Lable
        /// </summary>
        /// <param name="PrnSendInfo">打印内容</param>
        /// <param name="PrnReceipt">打印机信息</param>
        /// <returns></returns>
        private EnumPrinterStatus PrintToDriverData(Models.PrintModels.PrnSendDrvInfo PrnSendInfo, Models.PrintModels.PrinterParam PrnReceipt)
        {
            // A blank printer name or "无" returns SetInfoError before any document is built.
            if (string.IsNullOrWhiteSpace(PrnReceipt.PrnName) || PrnReceipt.PrnName == "无")
            {
                return EnumPrinterStatus.SetInfoError;
            }
            curPrnSendDrvInfo = PrnSendInfo.DeepClone();
            PrintDocument documents = new PrintDocument();
            float width = 40;
            float height = 30;
            // RepWidth and RepHeight are multiplied by 10, so 4 and 3 become 40 and 30. A value
            // Convert.ToSingle cannot read throws to the caller's catch.
            width = Convert.ToSingle(PrnSendInfo.RepWidth) * 10;
            height = Convert.ToSingle(PrnSendInfo.RepHeight) * 10;
            curRepWidth = PrnSendInfo.RepWidth;
            curRepHeight = PrnSendInfo.RepHeight;
            MyPageSize MyPagerSize = new MyPageSize();
            string sze = "";
            // A form with the empty name sze is set up at that size on the target printer, read
            // back as a PaperSize and made the page size.
            MyPagerSize.SetPrintForm(PrnReceipt.PrnName, sze, width, height);
            PaperSize pkpaperSize = MyPagerSize.GetPrintForm(PrnReceipt.PrnName, sze);
            documents.DefaultPageSettings.PaperSize = pkpaperSize;
            documents.PrinterSettings.PrinterName = PrnReceipt.PrnName;
            // If the printer lists a paper size named TLDLABEL0100300 that passes the size test,
            // it replaces the form just set.
            foreach (PaperSize ps in documents.PrinterSettings.PaperSizes)
            {
                if (ps.PaperName == "TLDLABEL0100300" && ps.Width == width && ps.Height == height)
                {
                    documents.DefaultPageSettings.PaperSize = ps;
                    break;
                }
            }

            // StandardPrintController prints without the progress dialog that PrintDocument shows
            // by default.
            documents.PrintController = new StandardPrintController();
            documents.BeginPrint += new PrintEventHandler(BeginPrintHandle);
            // Page drawing is done by the job's own DriverLabelPrintHandle. BeginPrintHandle and
            // EndPrintHandle do nothing.
            documents.PrintPage += new PrintPageEventHandler(PrnSendInfo.DriverLabelPrintHandle);
            documents.EndPrint += new PrintEventHandler(EndPrintHandle);
            // Print runs its Begin, Page and End events on the calling thread before returning.
            // Normal therefore means only that Print returned without throwing.
            documents.Print();
            return EnumPrinterStatus.Normal;
        }

        /// <summary>
        /// 微软驱动打印
        /// </summary>
        /// <param name="PrnSendInfo">打印内容</param>
        /// <param name="PrnReceipt">打印机信息</param>
        /// <returns></returns>
        private EnumPrinterStatus PrintDriverData(Models.PrintModels.PrnSendDrvInfo PrnSendInfo, Models.PrintModels.PrinterParam PrnReceipt)
        {
            if (string.IsNullOrWhiteSpace(PrnReceipt.PrnName) || PrnReceipt.PrnName == "无")
            {
                return EnumPrinterStatus.SetInfoError;
            }
            PrintDocument documents = new PrintDocument();
            // PrnWordWidth on the caller's printer object is overwritten with "1066.8", so the
            // width expression cancels to about 100*80 = 8000 whatever value was there before. The
            // height is fixed at 12897.
            PrnReceipt.PrnWordWidth = "1066.8";
            documents.DefaultPageSettings.PaperSize = new PaperSize("TLD80", (int)(double.Parse(PrnReceipt.PrnWordWidth) * 100 * 80 / 1066.8), 12897);

            documents.PrinterSettings.PrinterName = PrnReceipt.PrnName;
            documents.PrintController = new StandardPrintController();
            documents.BeginPrint += new PrintEventHandler(BeginPrintHandle);
            // Receipt lines are drawn by the job's DriverPrintHandle, and the default controller's
            // dialog is suppressed as on the label path.
            documents.PrintPage += new PrintPageEventHandler(PrnSendInfo.DriverPrintHandle);
            documents.EndPrint += new PrintEventHandler(EndPrintHandle);
            documents.Print();

            return EnumPrinterStatus.Normal;
        }

        /// <summary>
        /// 微软驱动打印开始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BeginPrintHandle(object sender, PrintEventArgs e)
        {

        }
        /// <summary>
        /// 微软驱动打印结束
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EndPrintHandle(object sender, PrintEventArgs e)
        {

        }

    }
}
