/*
 * Lays out receipt lines by width and routes them to the configured printer. AllPrnContent reads
 * the port type, port name and driver name from PrinterParam. It then hands the lines to a driver,
 * bitmap, serial, label or USB routine, repeating the job once per copy and returning the status
 * of the last copy. PrnHandOverInfo strips tags from shift-handover lines and feeds them to
 * AllPrnContent. Most widths are counted in bytes of the system default code page, so a character
 * that encodes to two bytes takes two columns. The default printer name is cached in
 * CommBusiness.sCurrDefaultPrinter, and CommBusiness.bprnbusy is cleared at the start and end of
 * each job.
 */
using CommBusiness;
using Models;
using Models.PosModels;
using ServiceHelper;
using ServiceHelper.Extensions;
using SeviceLayer;
using SeviceLayer.ServiceHelper;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.RegularExpressions;
using Models.PrintModels;
using System.IO.Ports;
using ComBusinessLayer.IBaseBusiness;
using QRCoder;
using Models.DtoModels;
using static Models.ClientModels.ConfigModel;
using ZXing;
using PubModels;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness: IPrnModelBusiness
    {

        SerialPort spDetail;   //波特率设置
        int iHan;
        /// <summary>
        /// 创建文件
        /// </summary>
        /// <param name="lpFileName"></param>
        /// <param name="dwDesiredAccess"></param>
        /// <param name="dwShareMode"></param>
        /// <param name="lpSecurityAttributes"></param>
        /// <param name="dwCreationDisposition"></param>
        /// <param name="dwFlagsAndAttributes"></param>
        /// <param name="hTemplateFile"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll")]
        static extern int CreateFile(
            string lpFileName,
            uint dwDesiredAccess,
            int dwShareMode,
            int lpSecurityAttributes,
            int dwCreationDisposition,
            int dwFlagsAndAttributes,
            int hTemplateFile
            );

        /// <summary>
        /// 写入数据
        /// </summary>
        /// <param name="hFile"></param>
        /// <param name="lpBuffer"></param>
        /// <param name="nNumberOfBytesToWrite"></param>
        /// <param name="lpNumberOfBytesWritten"></param>
        /// <param name="lpOverlapped"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll")]
        static extern bool WriteFile(
            int hFile,  //文件句柄
            byte[] lpBuffer, //写入的数据
            int nNumberOfBytesToWrite,
            ref int lpNumberOfBytesWritten,
            ref Hal lpOverlapped
            );



        /// <summary>
        // 关闭文件句柄
        /// </summary>
        /// <param name="hObject"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll")]
        static extern bool CloseHandle(int hObject);
        //打开钱箱
        //驱动
        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "OpenCashDrawerEx_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int ISmartEvoOpenDrawer();

        /// <summary>
        ///  定义 DOS 设备名
        /// </summary>
        /// <param name="dwFlags"></param>
        /// <param name="lpDeviceName"></param>
        /// <param name="lpTargetPath"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll ")]
        static extern bool DefineDosDevice(
              int dwFlags,
              string lpDeviceName,
              string lpTargetPath
              );

        //读取数据
        [DllImport("kernel32.dll ")]
        static extern bool ReadFile(
            int hFile,      //文件句柄 
            byte[] pBuffer,  // 数据缓冲区指针
            int NumberOfBytesToRead,  // 欲读入的字节数
            ref int pNumberOfBytesRead,  // 实际读出的字节数
            int pOverlapped     // 异步I/O将使用该参数
            );
        /// <summary>
        /// SetDefaultPrinter changes the Windows default printer for the current user, so its
        /// effect reaches every application of that user, not only this process.
        /// </summary>
        [DllImport("winspool.drv")]
        static extern bool SetDefaultPrinter(string Name);   //设置系统默认打印机方法

        /// <summary>
        /// 字符串条件截取
        /// </summary>
        /// <param name="a">输入字符串</param>
        /// <param name="c">0:菜品数量，1：菜品名称，2：菜品加料，3：菜品做法，otherwise 输入字符串 </param>
        /// <returns></returns>
        private string fnDishItemStr(int a, string c)
        {
            // Templates for the four item kinds: 0 and the default give the bare number, 1
            // prefixes "x", 2 prefixes "+", and 3 puts the number in parentheses after two spaces.
            string sReturn = "";
            string atemp = "{0}";
            string btemp = "x{0}";
            string ctemp = "+{0}";
            string dtemp = "  ({0})";     //常用于做法

            // Blank or null input becomes an empty string. float.Parse then throws on it, so the
            // catch returns "" rather than null.
            if (string.IsNullOrWhiteSpace(c)) c = "";
            try
            {
                switch (a)
                {
                    // float.Parse uses the current culture and default float formatting, so
                    // trailing zeros are dropped: a = 1 and c = "2.50" gives "x2.5".
                    case 0: sReturn = string.Format(atemp, float.Parse(c)); break; //数量
                    case 1: sReturn = string.Format(btemp, float.Parse(c)); break;
                    case 2: sReturn = string.Format(ctemp, float.Parse(c)); break;
                    case 3: sReturn = string.Format(dtemp, float.Parse(c)); break;
                    default: sReturn = string.Format(atemp, float.Parse(c)); break;
                }

                return sReturn;
            }
            catch
            {
                // Any text that does not parse as a float is returned exactly as passed in, so
                // names and notes pass through unformatted.
                return c;
            }

        }

        /// <summary>
        /// 判断打印内容是否需要自动换行
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private bool AutoChangeLine(string a)
        {
            // True when the line carries any of the seven marker strings. "$*$" and "^*^" are the
            // total and paid markers that SplitStrBySpecItem turns into summary lines.
            bool bReturn = false;
            if (a.Contains("$*$") || a.Contains("^*^") || a.Contains("#&#")
                || a.Contains("@*@")|| a.Contains("~*~")|| a.Contains("[XZ]") || a.Contains("[FDISHSAUCE]"))
            {
                bReturn = true;
            }
            return bReturn;
        }

        /// <summary>
        /// Converts with Convert.ToDecimal under the current culture. Null gives 0, and text that
        /// is malformed or too large for decimal is caught and also gives 0, so callers never see
        /// an exception.
        /// </summary>
        private decimal SToDecimal(string a)
        {
            decimal c = 0;
            try
            {
                c = Convert.ToDecimal(a);
            }
            catch
            {
                c = 0;
            }
            return c;
        }
        /// <summary>
        /// 字符串截取超过指定字符的部分
        /// </summary>
        /// <param name="str"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public string cutRightSubstring(string str, int length)
        {
            // A null or empty string, or a negative length, yields "". A length of 0 also ends
            // with "", because the loop below never runs and i stays 0.
            if ((str == null) || (str.Length == 0) || (length < 0))
            {
                return "";
            }
            // UTF-16 little-endian bytes: each character is two bytes, low byte first. A non-zero
            // high byte is taken to mean a double-width character that counts as 2 toward length;
            // otherwise it counts as 1.
            byte[] bytes = Encoding.Unicode.GetBytes(str);
            int n = 0;  // 表示当前的字节数
            int i = 0;  // 要截取的字节数
            string sClr = ""; // 要截取的字符
            // Walks bytes until n reaches length, adding 1 per character and 1 more for a
            // double-width one. For "ab中" and length 3, n reaches 3 on the first byte of 中, and
            // the loop stops with i = 5.
            for (; i < bytes.GetLength(0) && n < length; i++)
            {
                // 偶数位置，如0、2、4等，为UCS2编码中两个字节的第一个字节   
                if (i % 2 == 0)
                {
                    n++;      // 在UCS2第一个字节时n加1   
                }
                else
                {
                    // 当UCS2编码的第二个字节大于0时，该UCS2字符为汉字，一个汉字算两个字节   
                    if (bytes[i] > 0)
                    {
                        n++;
                    }
                }
            }
            // 如果i为奇数时，处理成偶数   
            if (i % 2 == 1)
            {
                // 该UCS2字符是汉字时，去掉这个截一半的汉字   
                if (bytes[i] > 0)
                {
                    // i = 5 is odd, and bytes[5] is the non-zero high byte of 中, so i drops back
                    // to 4. The half-counted wide character is left out of the prefix, which
                    // becomes "ab".
                    i = i - 1;
                }
                // 该UCS2字符是字母或数字，则保留该字符   
                else
                {
                    // A single-width character whose first byte was counted is kept whole by
                    // stepping past its zero high byte.
                    i = i + 1;
                }
            }

            if (i > 0)
            {
                sClr = Encoding.Unicode.GetString(bytes, 0, i);
                // Only the leading prefix is removed. For "ab中" the result is "中", the part to
                // the right of the cut.
                return str.Substring(sClr.Length);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 打印子项分行及求出输出项的实际输出字符长度
        /// </summary>
        /// <param name="sItemStr"></param>
        /// <param name="iItemWidth"></param>
        /// <param name="iItemCutType"></param>
        /// <param name="sActStr"></param>
        /// <param name="iActLine"></param>
        public void PrnItemWordCutAndLine(string sItemStr, int iItemWidth, int iItemCutType, ref string sActStr, ref int iActLine)
        {
            // Returns through the ref parameters the text to print and the number of printed lines
            // it needs at width iItemWidth. iItemCutType picks whether to trim (1 or 2) or to let
            // the item wrap (any other value).
            int iLength = 0;
            int iDiv = 0;
            int iActLines = 1;
            string actStr = "";
            //求去掉前后空格的长度
            if (string.IsNullOrEmpty(sItemStr) || string.IsNullOrWhiteSpace(sItemStr))
            {
                iLength = 0;
            }
            else
            {
                // Width is the byte count in the default code page, so a character that encodes to
                // two bytes counts twice against iItemWidth.
                iLength = System.Text.Encoding.Default.GetBytes(sItemStr).Length;
            }
            // iDiv is how many bytes the item overflows. Zero or less means it fits, and it is
            // passed through unchanged on one line.
            iDiv = iLength - iItemWidth;

            if (iDiv > 0)
            {
                if (iItemCutType == 1)  //自动截取大的字符串
                {
                    iActLines = 1;
                    actStr = sItemStr;
                    // Type 1 cuts iDiv columns off the front through cutRightSubstring, keeping
                    // the right-hand part. For 20 bytes at width 12, iDiv is 8, and about 12
                    // columns remain.
                    actStr = cutRightSubstring(actStr, iDiv);
                }
                else if (iItemCutType == 2)   //标志截取左边多余的字符
                {
                    iActLines = 1;
                    actStr = sItemStr;
                    // Type 2 keeps one line and passes the width and "..." to the
                    // SubStringByCharLeft extension.
                    actStr = actStr.SubStringByCharLeft(iItemWidth, "...");
                }
                else    //子项分行
                {
                    actStr = sItemStr;
                    // Any other type keeps the whole text and returns the ceiling of iLength /
                    // iItemWidth as the line count. For example, 25 bytes at width 12 gives 3
                    // lines. iItemWidth must be non-zero here because it is the divisor.
                    if (iLength % iItemWidth == 0)
                    {
                        iActLines = iLength / iItemWidth;
                    }
                    else
                    {
                        iActLines = iLength / iItemWidth + 1;
                    }
                }
            }
            else
            {
                // Text that fits, including blank text whose length was taken as 0, is returned
                // unchanged on a single line.
                actStr = sItemStr;
                iActLines = 1;
            }

            sActStr = actStr;
            iActLine = iActLines;
        }

        /// <summary>
        /// 以标志为段落分割符的字符串分割成行
        /// </summary>
        /// <param name="str">待分割的字符串</param>
        /// <param name="iLen">每行输出字符的长度</param>
        /// <param name="iAlign">输出字符串的对齐方式 0：右对齐 1：左对齐 2：居中对齐</param>
        /// <returns>分割后字符串的List</returns>
        public List<string> SplitStrByLen(string str, int iLen, int iAlign)
        {
            // s is consumed as chunks are cut from it. The result always holds at least one entry,
            // even for an empty string.
            string s = str;
            string detailstrsplit = "";


            //返回值集合
            List<string> lReturn = new List<string>();

            // Length is measured in default code page bytes, matching the byte-based
            // SubStringByChar extensions used below.
            int detailstrlen = System.Text.Encoding.Default.GetBytes(s).Length;

            // A width below 1 is raised to 1 so the line count division below cannot divide by
            // zero.
            if (iLen < 1)
            {
                iLen = 1;
            }

            int lines = 1;  //分割得的行数

            // The line count is the ceiling of bytes over width and is fixed before cutting
            // starts. For example, 30 bytes at width 12 gives 3 iterations of the loop below.
            if (detailstrlen % iLen == 0)
            {
                lines = detailstrlen / iLen;
            }
            else
            {
                lines = detailstrlen / iLen + 1;
            }

            // Short text takes this path and is returned as one aligned entry without the trimming
            // done in the loop.
            if (detailstrlen <= iLen)
            {
                switch (iAlign)
                {
                    case 0: //左对齐
                        detailstrsplit = s.SubStringByCharRight(iLen, "");
                        // In case 0 a text shorter than the width gets one trailing space,
                        // whatever the shortfall. Text that exactly fills the width gets none.
                        if (System.Text.Encoding.Default.GetBytes(detailstrsplit).Length < iLen)
                        {
                            detailstrsplit = detailstrsplit + " ";
                        }
                        //绘制时，na厂家自己会进行换行处理
                        lReturn.Add(detailstrsplit);
                        break;

                    case 1: //右对齐
                        lReturn.Add(s.SubStringByCharLeft(iLen, ""));
                        break;

                    case 2: //居中对齐
                        lReturn.Add(s.SubStringByCharCenter(iLen, " ", 1));
                        break;

                    default:
                        lReturn.Add(s.SubStringByCharRight(iLen, ""));
                        break;
                }

                return lReturn;

            }

            // Each pass cuts the next width-sized chunk from the front of what remains, trims
            // trailing spaces, and then aligns it.
            for (int i = 0; i < lines; i++)
            {
                //需要Trim掉后面空字符
                detailstrsplit = s.SubStringByCharRight(iLen, "");
                // Trailing spaces are trimmed before alignment so a chunk ending in blanks is
                // padded only by the alignment step.
                detailstrsplit = detailstrsplit.TrimEnd();

                switch (iAlign)
                {
                    case 0: //左对齐
                        lReturn.Add(detailstrsplit.SubStringByCharRight(iLen, ""));
                        break;

                    case 1: //右对齐
                        lReturn.Add(detailstrsplit.SubStringByCharLeft(iLen, ""));
                        break;

                    case 2: //居中对齐
                        lReturn.Add(detailstrsplit.SubStringByCharCenter(iLen, " ", 1));
                        break;

                    default:
                        lReturn.Add(detailstrsplit.SubStringByCharRight(iLen, ""));
                        break;
                }

                // An empty chunk leaves s unchanged, so later passes see the same text. The loop
                // still runs exactly lines times.
                if (detailstrsplit.Length > 0)
                {
                    // Only the first occurrence of the chunk is removed from the remainder.
                    int iCut = s.IndexOf(detailstrsplit, StringComparison.Ordinal);
                    if (iCut >= 0) s = s.Remove(iCut, detailstrsplit.Length);
                }

            }

            return lReturn;
        }

        public string SubStringNew(string toSub, int startIndex, int length)
        {
            // startIndex and length are byte offsets in the default code page, not character
            // positions. Encoding.GetString throws ArgumentOutOfRangeException when they run past
            // the end of the bytes.
            byte[] myByte = System.Text.Encoding.Default.GetBytes(toSub);

            string returnString = System.Text.Encoding.Default.GetString(myByte, startIndex, length);

            return returnString;
        }

        /// <summary>
        /// 针对中文字符串不乱码问题截取字符串
        /// </summary>
        /// <param name="a"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private string cutstr(string a, int startIndex, int length)
        {
            // length is clamped to the string's byte count so the GetString call does not read
            // past the end of the buffer.
            int td = length;
            int tlen = Encoding.Default.GetByteCount(a);
            if (length > tlen)
            {
                td = tlen;
            }
            // The cut may split a two-byte character. The default code page decoder then produces
            // a trailing "?" in place of the partial bytes.
            byte[] bs = Encoding.Default.GetBytes(a);

            //截取指定2个字节数后的新字符串s
            string s = Encoding.Default.GetString(bs, startIndex, td);

            //如果s是以？(半个汉字)结尾，且a的新位置的上个字符也不是半个汉字
            //则往前截一个字符
            if (s.EndsWith("?") && !a.Substring(s.Length - 1, 1).Equals("?"))
            {
                // A trailing "?" is dropped only when the source character at that position is not
                // a real question mark, so the split half-character does not print.
                s = s.Substring(0, s.Length - 1);
            }

            // "..." is appended on every call, including when nothing was cut.
            return s +  "...";
        }

        /// <summary>
        /// 以指定字符原形分割成段落
        /// </summary>
        /// <param name="str"></param>
        /// <param name="splitor"></param>
        /// <returns></returns>
        public List<string> SplitStrBySpecItem(string str, string splitor)
        {
            // Empty segments are removed by the split. Segments with "$*$" or "^*^" are taken out
            // of the output and replaced by summary lines at the end.
            string s = str;
            List<string> lReturn = new List<string>();
            //返回需打印的字符串集合
            lReturn = s.Split(new string[] { splitor }, StringSplitOptions.RemoveEmptyEntries).ToList();

            int lsCnt = 1;
            lsCnt = lReturn.Count();

            // -1 means the marker was not seen. Only the index of the last matching segment is
            // kept.
            int iIndexTotal = -1;  //合计内容所在的List下标
            int iIndexPay = -1;    //实付内容所在的List下标
            decimal totalnum = 0;  //保存合计打印数值
            decimal paynum = 0;    //保存实付打印数值
            decimal promotenum = 0;//优惠金额
            List<string> lReturnnew = new List<string>();
            for (int i = 0; i < lsCnt; i++)
            {
                // Contains finds the marker anywhere, but Substring(3) drops only the first three
                // characters. The amount must therefore follow the marker at the start of the
                // segment to parse.
                if (lReturn[i].Contains("$*$"))
                {
                    iIndexTotal = i;
                    // TryParse sets totalnum to 0 on failure, so a malformed total adds nothing.
                    decimal.TryParse(lReturn[i].Substring(3), out totalnum);
                    // All total segments are summed. Two "$*$" segments of 60 and 40 give
                    // promotenum = 100.
                    promotenum += totalnum;
                }
                else if (lReturn[i].Contains("^*^"))
                {
                    iIndexPay = i;
                    // Each paid segment overwrites paynum, so only the last one counts. A
                    // malformed amount gives 0.
                    decimal.TryParse(lReturn[i].Substring(3), out paynum);
                }
                else
                {
                    lReturnnew.Add(lReturn[i]);
                }
            }

            // Summary lines are added only when a total marker was present. A paid marker alone is
            // dropped without any summary.
            if (iIndexTotal >= 0)   //如果存在优惠金额，则添加优惠金额说明
            {
                // TicketLanguage "1" selects traditional-character labels. "2" and every other
                // value give the same simplified-character lines.
                if (CommBusiness.sysPrnParam.TicketLanguage == "1")
                {
                    // The first line is total minus paid in N2 format: a total of 120 and a paid
                    // amount of 100 prints 20.00.
                    lReturnnew.Add("* 買單減 " + string.Format("{0:N2}", promotenum - paynum));
                    if (iIndexPay >= 0)
                    {
                        // The paid figure here is the parsed paynum in N2 format.
                        lReturnnew.Add("* 應收 " + string.Format("{0:N2}", promotenum) + "; 實收 " + string.Format("{0:N2}", paynum));
                    }
                    else //实付未录入付款方式
                    {
                        // Without a paid segment, paynum is 0, so this prints the full total with
                        // decimal ToString rather than N2 formatting.
                        lReturnnew.Add("* 實收  " + (promotenum - paynum).ToString() + " 元");
                    }
                }
                else if (CommBusiness.sysPrnParam.TicketLanguage == "2")
                {
                    lReturnnew.Add("* 买单减 " + string.Format("{0:N2}", promotenum - paynum));
                    if (iIndexPay >= 0)
                    {
                        lReturnnew.Add("* 应收 " + string.Format("{0:N2}", promotenum) + "; 实收 " + string.Format("{0:N2}", paynum));
                    }
                    else //实付未录入付款方式
                    {
                        lReturnnew.Add("* 实收  " + (promotenum - paynum).ToString() + " 元");
                    }
                }
                else
                {
                    lReturnnew.Add("* 买单减 " + string.Format("{0:N2}", promotenum - paynum));
                    if (iIndexPay >= 0)
                    {
                        lReturnnew.Add("* 应收 " + string.Format("{0:N2}", promotenum) + "; 实收 " + string.Format("{0:N2}", paynum));
                    }
                    else //实付未录入付款方式
                    {
                        lReturnnew.Add("* 实收  " + (promotenum - paynum).ToString() + " 元");
                    }
                }
            }
            return lReturnnew;
        }

        /// <summary>
        /// 返回当前系统默认打印机名
        /// </summary>
        /// <returns></returns>
        public string DefaultPrinter()
        {
            // The name is looked up once and cached in the shared
            // CommBusiness.sCurrDefaultPrinter. Later calls return the cached value until that
            // field is cleared.
            if (string.IsNullOrWhiteSpace(CommBusiness.sCurrDefaultPrinter))
            {
                CommBusiness.sCurrDefaultPrinter = IPnjR7OWZoY.PrinterSettings.PrinterName;
            }
            return CommBusiness.sCurrDefaultPrinter;
        }

        //计算每行字符个数
        private int GetPrintFontlen(int PrinterWidth, int iprnzoom, int iprnfontno, int prnport, bool stortprint)
        {
            // Returns the number of characters per printed line. Every branch below overwrites
            // this starting value.
            int iPrintFontlen = 6;
            // Stored printing, and USB port type "3" with any driver other than the "USB-SERIAL
            // CH340" name, derive the count from dot width. The other configurations scale
            // PrinterWidth by the zoom level.
            if (stortprint == true)
            {
                if (prnport == 1)
                {
                    // Integer arithmetic: PrinterWidth 48 with font 12 gives 48 × 8 / 12 = 32,
                    // less 2 for prnport 1, so 30. iprnfontno must be non-zero.
                    iPrintFontlen = decimal.ToInt32(PrinterWidth* 8 / iprnfontno) - 2;
                }
                else
                {
                    iPrintFontlen = decimal.ToInt32(PrinterWidth * 8 / iprnfontno);
                }
                    
            }
            else
            {
                if (CommBusiness.sysPrnParam.PrnPortType == "3" && CommBusiness.sysPrnParam.PrnDrvByUSB != "USB-SERIAL CH340")
                {
                    if (prnport == 1)
                    {
                        iPrintFontlen = decimal.ToInt32(PrinterWidth * 8 / iprnfontno) - 2;
                    }
                    else
                    {
                        iPrintFontlen = decimal.ToInt32(PrinterWidth * 8 / iprnfontno);
                    }


                }
                else
                {
                    // Zoom 0 and 1 keep PrinterWidth, 2 halves it and 3 quarters it with integer
                    // division, so 48 at zoom 3 gives 12. Any other value keeps the full width.
                    switch (iprnzoom)
                    {
                        case 0: iPrintFontlen = decimal.ToInt32(PrinterWidth); break;
                        case 1: iPrintFontlen = decimal.ToInt32(PrinterWidth); break;
                        case 2: iPrintFontlen = decimal.ToInt32(PrinterWidth / 2); break;
                        case 3: iPrintFontlen = decimal.ToInt32(PrinterWidth / 4); break;
                        default: iPrintFontlen = decimal.ToInt32(PrinterWidth); break;
                    }
                }
            }
            return iPrintFontlen;
        }

        /// <summary>
        /// 取出会员实付数据
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private List<PrnVipInfo> fnGetVIPPayInfo(List<t_sale_paywayDto> a)
        {
            // Builds one PrnVipInfo per payment row that carries a member card number. Null input
            // gives an empty list.
            var prnVipInfo = new List<PrnVipInfo>();
            if (a != null )
            {
                try
                {
                    foreach (var PayWayList in a)
                    {
                        // Rows with a blank vipno are not member payments and are skipped.
                        if (!string.IsNullOrWhiteSpace(PayWayList.vipno))
                        {
                            var PrnVipList = new PrnVipInfo();
                            PrnVipList.VipCardNo = PayWayList.vipno;
                            PrnVipList.VipSaleMoney = PayWayList.payamt;
                            PrnVipList.VipID = PayWayList.vipid;
                            // Only stored-value payments reduce the printed balance: vipnowmoney
                            // 200 and payamt 50 give VipCardYe 150 and PriorVipCardYe 200. Other
                            // member payments show 200 for both.
                            if (PayWayList.payname == "会员储值")
                            {
                                PrnVipList.VipCardYe = PayWayList.vipnowmoney - PayWayList.payamt;
                            }
                            else
                            {
                                PrnVipList.VipCardYe = PayWayList.vipnowmoney;
                            }
                            PrnVipList.PriorVipCardYe = PayWayList.vipnowmoney;
                            prnVipInfo.Add(PrnVipList);
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failure part-way is logged, and the rows collected before it are still
                    // returned.
                    Log4NetService.NotesToFile("取以储值会员付款方式出错！" + e.Message);
                }
                
            }
            return prnVipInfo;
        }

        /// <summary>
        /// printnums is the number of copies. Every copy but the last discards its status, and the
        /// last copy's status is returned. A printnums of 0 or less prints nothing and returns
        /// Normal.
        /// </summary>
        public EnumPrinterStatus AllPrnContent(List<PrnTicketInfo> SendPrnInfo, PrinterParam PrnReceipt
            , PrnSendModel PrnSendParam, int printnums = 1, int prndishflag = 0)
        {
            // The busy flag is cleared on entry and again on the normal exit. Early returns leave
            // it as it was set here.
            CommBusiness.bprnbusy = false;
            if (SendPrnInfo != null)
            {
                if (SendPrnInfo.Count() > 0)
                {
                    // For RepType 10 the "<斜体字>" tag is removed from every line in place. This
                    // changes the caller's objects and is done once, before the copies are
                    // printed.
                    if (PrnSendParam.RepType == 10)
                    {
                        foreach (var prnInfo in SendPrnInfo)
                        {
                            prnInfo.sPrnLineStr = prnInfo.sPrnLineStr.Replace("<斜体字>", "");
                        }

                    }

                }
            }
            // The routing below runs again for each copy, so per-copy objects such as the cloned
            // driver payload are rebuilt every time.
            for (int i = 0; i < printnums; i++)
            {
                try
                {
                    if (SendPrnInfo != null)
                    {
                        if (SendPrnInfo.Count() > 0)
                        {
                            if (PrnReceipt != null)   //直接打印
                            {
                                // Port type "1" prints through a Windows driver. An empty
                                // PrnDrvByUSB selects the document-based path, and any other value
                                // selects PrnStoreDocument.
                                if (PrnReceipt.PrnPortType == "1")   //驱动打印
                                {
                                    if (PrnReceipt.PrnDrvByUSB == string.Empty)
                                    {
                                        //标准格式
                                        #region 发送驱动报表模式打印
                                        PrnSendDrvInfo prnSendDrvInfo = new PrnSendDrvInfo();
                                        // The lines are deep-cloned into the driver payload, so
                                        // the rendering code cannot alter the caller's list. The
                                        // QR fields come from RiujfTn1c1W and DHgjf8DVNmi.
                                        prnSendDrvInfo.ReceiptLength = "42";
                                        foreach (var prnInfo in SendPrnInfo)
                                        {
                                            prnSendDrvInfo.PrnTicketInfoList.Add(prnInfo.DeepClone());
                                        }
                                        prnSendDrvInfo.TicketQrcodeURI = RiujfTn1c1W;
                                        prnSendDrvInfo.TicketQrcodeText = DHgjf8DVNmi;
                                        prnSendDrvInfo.RepHeight = PrnSendParam.RepHeight;
                                        prnSendDrvInfo.RepWidth = PrnSendParam.RepWidth;

                                        // Bold applies only when PrnBlodFont is exactly "YES". Any
                                        // other value, including lower case, prints normal weight.
                                        if (PrnReceipt.PrnBlodFont == "YES")
                                        {
                                            prnSendDrvInfo.bPrnBlodFont = true;
                                        }
                                        else
                                        {
                                            prnSendDrvInfo.bPrnBlodFont = false;
                                        }
                                        // RepType 14 is rendered as an image through
                                        // PrnBitmapDocument, with each line written to the log
                                        // first. Every other type goes through PrnGDIDocument.
                                        if (PrnSendParam.RepType == 14)//小票类型为帐户充值录入指纹
                                        {
                                            if(prnSendDrvInfo.PrnTicketInfoList != null)
                                            {
                                                foreach (var prn in prnSendDrvInfo.PrnTicketInfoList)
                                                {
                                                    Log4NetService.NotesToFile("指纹打印请求：" + prn.sPrnLineStr);
                                                }
                                                   
                                            }
                                            // Only the last copy returns, carrying the printer
                                            // status back. Earlier copies print and continue the
                                            // loop.
                                            if (i >= printnums - 1)
                                            {
                                                return PrnBitmapDocument(prnSendDrvInfo, PrnReceipt);
                                            }
                                            else
                                            {
                                                PrnBitmapDocument(prnSendDrvInfo, PrnReceipt);
                                            }
                                        }
                                        else
                                        {
                                            if (i >= printnums - 1)
                                            {
                                                return PrnGDIDocument(prnSendDrvInfo, PrnReceipt);
                                            }
                                            else
                                            {
                                                PrnGDIDocument(prnSendDrvInfo, PrnReceipt);
                                            }
                                        }
                                        
                                        #endregion
                                    }
                                    else    //非标准驱动
                                    {
                                        // Non-standard drivers receive the original line list, not
                                        // a clone, together with the same two QR values.
                                        if (i >= printnums - 1)
                                        {
                                            return PrnStoreDocument(SendPrnInfo, PrnReceipt, RiujfTn1c1W, DHgjf8DVNmi);
                                        }
                                        else
                                        {
                                            PrnStoreDocument(SendPrnInfo, PrnReceipt, RiujfTn1c1W, DHgjf8DVNmi);
                                        }

                                    }

                                }
                                else if (PrnReceipt.PrnPortType == "2")//打印端口
                                {
                                    // Port type "2" sends directly to a port. A port named "lpt",
                                    // in any case, matches no branch, so nothing is printed and
                                    // the loop ends with Normal.
                                    if (!PrnReceipt.PrnPort.ToLower().Equals("lpt"))
                                    {
                                        // The checks use Contains in this order, so a port name
                                        // containing both "COM" and "USB" is treated as serial.
                                        if (PrnReceipt.PrnPort.Contains("COM"))//串口打印机
                                        {
                                            if (i >= printnums - 1)
                                            {
                                                return PrnCOMDocument(SendPrnInfo, PrnReceipt);
                                            }
                                            else
                                            {
                                                PrnCOMDocument(SendPrnInfo, PrnReceipt);
                                            }

                                        }
                                        else if (PrnReceipt.PrnPort.Contains("POSTEK"))
                                        {
                                            // Port names containing "POSTEK" go to PrnPosDocument
                                            // with a new, empty t_print_infoDto for each copy.
                                            t_print_infoDto model = new t_print_infoDto();
                                            if (i >= printnums - 1)
                                            {
                                                return PrnPosDocument(SendPrnInfo, PrnReceipt, model);
                                            }
                                            else
                                            {
                                                PrnPosDocument(SendPrnInfo, PrnReceipt, model);
                                            }
                                        }
                                        else if (PrnReceipt.PrnPort.Contains("USB"))//USB打印机
                                        {
                                            if (i >= printnums - 1)
                                            {
                                                return PrnUSBDocument(SendPrnInfo, PrnReceipt);
                                            }
                                            else
                                            {
                                                PrnUSBDocument(SendPrnInfo, PrnReceipt);
                                            }

                                        }
                                    }
                                }
                                else    //其他类型打印机
                                {
                                    // Port types other than "1" and "2" print nothing and report
                                    // Normal.
                                    return EnumPrinterStatus.Normal;
                                }
                            }
                            else   //打印机类型未设置或参数错误
                            {
                                // A null PrinterParam with lines to print is reported as a printer
                                // error before anything is sent.
                                return EnumPrinterStatus.PrnError;
                            }
                        }
                        else    //报表项未设置
                        {
                            // An empty line list is reported as a report error. A null list skips
                            // all branches and ends with Normal.
                            return EnumPrinterStatus.PrnRepError;
                        }
                    }


                }
                catch (Exception e)
                {
                    // The first exception from any copy is logged and ends the job with
                    // PrnSetError. Remaining copies are not printed.
                    Log4NetService.NotesToFile("打印设置出错：" + e.Message);
                    return EnumPrinterStatus.PrnSetError;
                }

           
            }

            CommBusiness.bprnbusy = false;
            return EnumPrinterStatus.Normal;
        }

        /// <summary>
        /// 交班打印
        /// </summary>
        /// <param name="sWorkListStr"></param>
        /// <param name="PrnReceipt"></param>
        /// <param name="PrnSendParam"></param>
        /// <returns></returns>
        public EnumPrinterStatus PrnHandOverInfo(List<string> sWorkListStr, PrinterParam PrnReceipt
            , PrnSendModel PrnSendParam)
        {
            // An empty handover list prints nothing and returns Normal. Otherwise each string
            // becomes one ticket line.
            if (sWorkListStr.Count > 0)
            {
                try
                {
                    var prnTicketInfoList = new List<PrnTicketInfo>();
                    foreach (var workstr in sWorkListStr)
                    {
                        var workprn = new PrnTicketInfo();

                        // Everything between angle brackets is removed, so "<斜体字>合计 12" prints as
                        // "合计 12".
                        workprn.sPrnLineStr = System.Text.RegularExpressions.Regex.Replace(workstr, "<([^>]*)>", string.Empty, System.Text.RegularExpressions.RegexOptions.Compiled);
                        workprn.iUnderLine = 0;
                        // Handover lines all use font 8, with no underline, bold or height
                        // scaling.
                        workprn.iPrnFontNo = 8;
                        workprn.iSolid = 0;
                        workprn.iHeigtTimes = 0;
                        prnTicketInfoList.Add(workprn);
                    }

                    // Sent as a single copy through the normal dispatcher. Any exception while
                    // building the lines returns PrnSetError.
                    return AllPrnContent(prnTicketInfoList, PrnReceipt, PrnSendParam);
                }
                catch
                {
                    return EnumPrinterStatus.PrnSetError;
                }
            } 
            else   //报表项未设置
            {
                return EnumPrinterStatus.Normal;
            }
        }


        /// <summary>
        /// 发送缓冲打印内容，图像模式
        /// </summary>
        /// <param name="prnSendDrvInfo"></param>
        /// <param name="PrnReceipt"></param>
        private EnumPrinterStatus PrnBitmapDocument(PrnSendDrvInfo prnSendDrvInfo, PrinterParam PrnReceipt)
        {
            // A blank printer name, or the "未选择" placeholder, is rejected before a PrintDocument
            // is created.
            if (string.IsNullOrWhiteSpace(PrnReceipt.PrnName) 
                || PrnReceipt.PrnName == "未选择")
            {
                return EnumPrinterStatus.SetInfoError;
            }

            // A deep copy of the payload is kept in s2yjfzEjaWo, so the caller's object is not
            // shared with printing.
            s2yjfzEjaWo = prnSendDrvInfo.DeepClone();

            PrintDocument pd = new PrintDocument();
            //设置小票纸张尺寸
            float m_Width = 40;
            float m_Height = 30;
            // Report dimensions are scaled by 10, so a RepWidth of 58 gives a form width of 580.
            // The 40 and 30 set above are always replaced.
            m_Width = Convert.ToSingle(prnSendDrvInfo.RepWidth) * 10;
            m_Height = Convert.ToSingle(prnSendDrvInfo.RepHeight) * 10;

            // The raw, unscaled width and height are also stored in xv2jfmD0pky and aayjfpDqykK.
            xv2jfmD0pky = prnSendDrvInfo.RepWidth;
            aayjfpDqykK = prnSendDrvInfo.RepHeight;

            MyPageSize MyPrnSize = new MyPageSize();
            string formName = "ReceiptFrom";
            // A form named "ReceiptFrom" is set on the chosen printer with the scaled size, and
            // its PaperSize is read back as the first choice.
            MyPrnSize.SetPrintForm(PrnReceipt.PrnName, formName, m_Width, m_Height);
            PaperSize PjPaperSize = MyPrnSize.GetPrintForm(PrnReceipt.PrnName, formName);

            pd.DefaultPageSettings.PaperSize = PjPaperSize;
            pd.PrinterSettings.PrinterName = PrnReceipt.PrnName;
            //设置对应的纸张大小
            foreach (PaperSize item in pd.PrinterSettings.PaperSizes)//遍历PrinterSettings的PaperSizes集合，找到我们定义的那个名称
            {
                // The printer's own paper list is then searched for the same name and exact size.
                // If one matches, that entry replaces the size read back above; otherwise that
                // size stays.
                if (item.PaperName == formName && item.Width == m_Width && item.Height == m_Height)
                {
                    pd.DefaultPageSettings.PaperSize = item;//将找到的PaperSize类，赋值给打印设置中的纸张大小
                    break;
                }
            }

            // StandardPrintController sends the job without showing the print status dialog.
            pd.PrintController = new StandardPrintController();//隐藏打印进度条

            // A new PrintDocument is made on each call, so these handlers are attached once per
            // job and do not pile up.
            pd.BeginPrint += new PrintEventHandler(PrintDoc_BeginPrint);
            pd.PrintPage += new PrintPageEventHandler(PrintDoc_PrintImage);
            pd.EndPrint += new PrintEventHandler(PrintDoc_EndPrinting);
            // Print runs the begin, page and end handlers before returning. Exceptions are not
            // caught here and reach AllPrnContent, which reports PrnSetError.
            pd.Print();
            // Normal means the job was handed to the spooler, not that the paper came out.
            return EnumPrinterStatus.Normal;
        }

        
    }
}
