/*
 * Decodes a scale weight from hex text that arrives in chunks, and keeps partial data in the
 * shared balanceHexstr buffer between calls. GetPackBalWeight picks a frame layout from
 * balanceMode and either appends the new chunk to the buffer or restarts the buffer with it. Once
 * enough characters are buffered, it finds a marker, turns two-character hex pairs into bytes,
 * decodes them as text with the system default code page and parses that text as a decimal. Some
 * layouts divide by 1000 or take the sign from a separate pair. Callers must pass chunks in
 * arrival order, because each call may trim, clear or keep the buffer for the next call.
 */
using System;
using System.Runtime.CompilerServices;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    /// <summary>
    /// 电子秤获取重量业务类
    /// 修改记录：2024年10月30日：20241030-0036-001 add
    /// </summary>
    
    public partial class DigitalScaleBusiness : IDigitalScaleBusiness
    {
        #region 获取包配重量


        /// <summary>
        /// Returns 1 when it reports a weight in the out value. Returns 0 when the buffer is too
        /// short, the frame is incomplete, a checksum fails, the reading is unstable, or
        /// balanceMode matches no case (such as "3", which has no branch). Several branches return
        /// 1 with a weight of 0 when the marker is missing or the text won't parse, so 1 does not
        /// guarantee a real reading. In modes that call Contains or StartsWith on the chunk first,
        /// a null chunk throws; the exception is logged and 0 is returned.
        /// </summary>
        public int GetPackBalWeight(string balancehexstr, out decimal weight)
        {
            // The out value must be assigned on every path, so it starts at 0. Branches that take
            // no reading leave it at 0, except the unstable-frame branches of modes 4 and 5, which
            // set it without setting result.
            weight = 0;
            // 0 means no reading. Only the active case sets it to 1, and the catch block returns
            // it unchanged.
            int result = 0;
            string str = "";
            // Compared in modes 4 and 5 with the pair right after the marker, to decide whether
            // the frame counts as a stable reading.
            const string weightStabilize = "55";		// 标准重量
            // Sign flag for modes 6, 8 and 9: "30" keeps the parsed value positive and "31"
            // negates it. Each of those modes overwrites it before use.
            string zero = "30";
            // Used only in modes 4 and 5, where it decides whether result becomes 1. An unstable
            // frame still writes the weight but leaves result at 0.
            bool bwStabilize = false;                   // 重量类型 false：动态重量  true:标准重量
            // Holds the five weight bytes of a mode 1 frame until they are decoded as text.
            byte[] strtmp = new byte[5];                // 临时字符串用于存储ASCII码

            string weightStr = "";
            // Start of the marker in the buffer. In mode 10 it holds the frame's byte count
            // instead.
            int nBeginIndex = 0;
            // Position of the first "2B" pair in mode 6, where it serves as the anchor for the
            // weight and sign offsets.
            int nEndIndex = 0;
            //（电子秤返回的数据格式为06 55 24 30 30 31 30 30 31 34 35 31 03 07 0D 0A）
            string totalString = balancehexstr;
            // szHead and szLast are the two pairs that follow the weight field in modes 4 and 5;
            // together they decide whether the parsed value is divided by 1000.
            string szHead = "";
            string szLast = "";
            // Holds the parsed value before scaling or sign is applied, so weight is written only
            // after the branch decides how to treat it.
            decimal w = 0;
            // An out-of-range Substring, a non-hex pair in byte.Parse or Int32.Parse, and a null
            // chunk all land in the catch below. That catch logs and returns result as it stood
            // when the exception was thrown.
            try
            {
                // balanceMode is a string field of the class. Each case has its own rule for when
                // to reset, append to and trim balanceHexstr.
                switch (balanceMode)
                {
                    // Mode 1 reads a five-character weight and divides it by 1000.
                    case ("1"):                     //RS232-格式一(返回重量原值)
                        //每次收到的数据可能是几次合起来的，要处理
                        //返回数值格式如下所示：
                        //订阅过来的值  2B23333330322E39333336230D2B23333330322E39333336230D 
                        if (totalString.Contains("+#"))
                        {
                            // A chunk that contains the marker starts a new frame, so earlier
                            // partial text is dropped instead of being joined to it.
                            balanceHexstr = totalString;
                        }
                        else
                        {
                            // Chunks without the marker are treated as the continuation of the
                            // current frame.
                            balanceHexstr += totalString;
                        }
                        // Nothing is decoded until 50 hex characters (25 bytes) are buffered.
                        // Until then result stays 0 and the buffer keeps growing.
                        if (balanceHexstr.Length >= 50)
                        {
                            nBeginIndex = balanceHexstr.IndexOf("+#");
                            // The weight field starts 12 characters (six bytes) past the marker
                            // and spans 10 characters, which is five bytes.
                            str = balanceHexstr.Substring(nBeginIndex + 12, 10);
                            // Each two-character pair is parsed as one hex byte. A non-hex pair
                            // throws, and the outer catch logs it with result still 0.
                            strtmp[0] = byte.Parse(str.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                            strtmp[1] = byte.Parse(str.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                            strtmp[2] = byte.Parse(str.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                            strtmp[3] = byte.Parse(str.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                            strtmp[4] = byte.Parse(str.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                            // The five bytes are decoded with the system default code page and
                            // parsed with the current culture. On failure TryParse sets weight to
                            // 0 and result stays 0.
                            if (decimal.TryParse(System.Text.Encoding.Default.GetString(strtmp), out weight) == true)
                            {
                                // The text counts thousandths, so "12345" becomes 12.345. Rounding
                                // to three places keeps the frame's precision.
                                weight = Math.Round(weight / 1000, 3); 
                                result = 1;
                            }
                            // The buffer is emptied after every decode attempt, successful or not,
                            // so the next chunk starts a fresh frame.
                            balanceHexstr = "";
                        }
                        break;
                    // Mode 2 finds a frame by the first "00" pair and uses the seven bytes after
                    // it as the unscaled weight text.
                    case ("2"):                 //RS232-格式二
                        // Emptying the buffer once it reaches 200 characters, before appending,
                        // stops unmatched text from growing without bound.
                        if (balanceHexstr.Length >= 200)
                        {
                            balanceHexstr = "";
                        }
                        balanceHexstr += totalString;
                        // 16 characters is one frame: the two-character "00" start plus 14
                        // characters of weight.
                        if (balanceHexstr.Length >= 16)
                        {
                            // Logs the whole buffer, tagged with the mode, before any decoding,
                            // each time the size threshold is met.
                            SeviceLayer.Log4NetService.NotesToFile3("电子秤模式二" + balanceHexstr, GlobalParams.ElecComLog);
                            // IndexOf searches characters, not byte pairs, so matches at odd
                            // offsets are skipped and the first pair-aligned "00" is used.
                            nBeginIndex = balanceHexstr.IndexOf("00");
                            while (nBeginIndex > 0 && nBeginIndex % 2 != 0)
                            {
                                nBeginIndex = balanceHexstr.IndexOf("00", nBeginIndex + 1);
                            }
                            // With no start found, the call returns 1 with a weight of 0 and keeps
                            // the buffer. Only the 200-character cap then clears it.
                            if (nBeginIndex < 0)
                            {
                                weight = 0;
                                result = 1;
                            }
                            else
                            {
                                // The frame after the start must be complete. If it is not,
                                // nothing is decoded and result stays 0 until more chunks arrive.
                                if (balanceHexstr.Length >= nBeginIndex + 16)
                                {
                                    // Skips the two-character start and takes the next 14
                                    // characters, the seven weight bytes.
                                    str = balanceHexstr.Substring(nBeginIndex + 2, 14);//14;字符
                                    Byte[] tmp2= new Byte[7];
                                    tmp2[0] = byte.Parse(str.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp2[1] = byte.Parse(str.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp2[2] = byte.Parse(str.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp2[3] = byte.Parse(str.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp2[4] = byte.Parse(str.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp2[5] = byte.Parse(str.Substring(10, 2), System.Globalization.NumberStyles.HexNumber);              
                                    tmp2[6] = byte.Parse(str.Substring(12, 2), System.Globalization.NumberStyles.HexNumber);              
                                    // Unlike mode 1, the value is used exactly as parsed, with no
                                    // division by 1000.
                                    if (decimal.TryParse(System.Text.Encoding.Default.GetString(tmp2), out weight))
                                    {
                                        weight = weight * 1;
                                        result = 1;
                                    }
                                    else
                                    {
                                        // A weight that won't parse still returns 1, with a weight
                                        // of 0.
                                        weight = 0;
                                        result = 1;
                                    }
                                    // Drops everything up to the end of this frame and keeps what
                                    // follows. For example, a start at index 4 keeps the buffer
                                    // from index 20 on.
                                    balanceHexstr = balanceHexstr.Substring(nBeginIndex + 16);
                                }
                            }
                        }
                        break;
                    // Mode 4 reads a marked frame holding a stability pair, a seven-byte weight
                    // and two pairs that select the scaling.
                    case ("4"):             //RS232-格式四                   
                        // Same 200-character cap as mode 2, applied before appending.
                        if (balanceHexstr.Length >= 200)
                        {
                            balanceHexstr = "";
                        }
                        balanceHexstr += totalString;
                        // At least 32 characters must be buffered before searching, a little more
                        // than the 30-character frame read below.
                        if (balanceHexstr.Length >= 32)
                        {
                            nBeginIndex = balanceHexstr.IndexOf("+#");
                            // A buffer with no marker returns 1 with weight 0 and is kept; only
                            // the cap clears it later.
                            if (nBeginIndex < 0)
                            {
                                weight = 0;
                                result = 1;
                            }
                            else
                            {
                                // With the setting "0" every frame counts as stable. With any
                                // other setting, only a frame whose pair right after the marker is
                                // "55" does.
                                if (GlobalParams.GetWeightStabilizeMode == "0")      // 0-取动态和标准重量  1-取动态重量  2-取标准重量
                                {
                                    bwStabilize = true;
                                }
                                else if (balanceHexstr.Substring(nBeginIndex + 2, 2) == weightStabilize)
                                {
                                    bwStabilize = true;
                                }
                                else
                                {
                                    bwStabilize = false;
                                }
                                // The 30 characters from the marker cover the marker, the
                                // stability pair, 14 weight characters, the two selector pairs and
                                // 8 skipped characters. A shorter tail waits for more data with
                                // result 0.
                                if (balanceHexstr.Length >= nBeginIndex + 30)
                                {
                                    // The weight starts 4 characters past the marker, after the
                                    // marker and the stability pair.
                                    str = balanceHexstr.Substring(nBeginIndex + 4, 14);
                                    Byte[] tmp3=new Byte[7];
                                    tmp3[0]=byte.Parse(str.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp3[1] = byte.Parse(str.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp3[2] = byte.Parse(str.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp3[3] = byte.Parse(str.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp3[4] = byte.Parse(str.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp3[5] = byte.Parse(str.Substring(10, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp3[6] = byte.Parse(str.Substring(12, 2), System.Globalization.NumberStyles.HexNumber);                                
                                    string balweight = System.Text.Encoding.Default.GetString(tmp3);
                                    // szHead and szLast are the pairs at marker offsets 18 and 20,
                                    // directly after the 14-character weight field.
                                    szHead = balanceHexstr.Substring(nBeginIndex + 18, 2);
                                    szLast = balanceHexstr.Substring(nBeginIndex + 20, 2);
                                    // Plus signs and spaces are removed first, so padded or signed
                                    // text such as "+  1500" parses as 1500.
                                    if (decimal.TryParse(balweight.Replace("+", "").Replace(" ", ""), out w))
                                    {
                                        if (bwStabilize)
                                        {
                                            // Unless the selector pairs match one of the four
                                            // listed combinations, the value is treated as
                                            // thousandths. So 1500 becomes 1.5, but with szHead
                                            // "00" and szLast "55" it stays 1500.
                                            if (!(szHead == "00" && szLast == "55")
                                                && !(szHead == "21" && szLast == "55")
                                                && !(szHead == "00" && szLast == "45")
                                                && !(szHead == "41" && szLast == "45"))
                                            {
                                                w = Math.Round(w / 1000, 3);
                                            }
                                            // A stable reading is the only successful parse in
                                            // this mode that sets result to 1.
                                            weight = w;
                                            result = 1;
                                        }
                                        else
                                        {
                                            // An unstable frame writes the unscaled value but
                                            // leaves result at 0. A caller that checks the return
                                            // value therefore ignores it.
                                            weight = w;

                                        }

                                    }
                                    else
                                    {
                                        // Text that won't parse returns 1 with a weight of 0,
                                        // whatever the stability.
                                        weight = 0;
                                        result = 1;
                                    }
                                    // Keeps only the text after this 30-character frame, so a
                                    // partial next frame carries over to the next call.
                                    balanceHexstr = balanceHexstr.Substring(nBeginIndex + 30);
                                }                           
                            }
                        }
                       
                        break;
                    // Mode 5 uses the same frame layout as mode 4. It differs in that a chunk with
                    // the marker restarts the buffer, and it uses different selector pairs for
                    // scaling.
                    case ("5"):                     //RS232-格式五：字符型数据格式为ASCII码
                        // A chunk with the marker replaces the buffer, so there is no size cap as
                        // in mode 4. Chunks without the marker keep being appended.
                        if (totalString.Contains("+#"))
                        {
                            balanceHexstr = totalString;
                        }
                        else
                        {
                            balanceHexstr += totalString;
                        }
                        // Same 32-character threshold as mode 4 before the marker is searched.
                        if (balanceHexstr.Length >= 32)
                        {
                            nBeginIndex = balanceHexstr.IndexOf("+#");
                            if (nBeginIndex < 0)
                            {
                                weight = 0;
                                result = 1;
                            }
                            else
                            {
                                // Same stability rule as mode 4: the setting "0" accepts every
                                // frame; otherwise the pair right after the marker must be "55".
                                if (GlobalParams.GetWeightStabilizeMode == "0")      // 0-取动态和标准重量  1-取动态重量  2-取标准重量
                                {
                                    bwStabilize = true;
                                }
                                else if (balanceHexstr.Substring(nBeginIndex + 2, 2) == weightStabilize)
                                {
                                    bwStabilize = true;
                                }
                                else
                                {
                                    bwStabilize = false;
                                }
                                // The 30 characters from the marker must be present. If not,
                                // result stays 0 and the buffer is kept for the next chunk.
                                if (balanceHexstr.Length >= nBeginIndex + 30)
                                {
                                    str = balanceHexstr.Substring(nBeginIndex + 4, 14);
                                    Byte[] tmp5=new Byte[7];
                                    tmp5[0]=byte.Parse(str.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp5[1] = byte.Parse(str.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp5[2] = byte.Parse(str.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp5[3] = byte.Parse(str.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp5[4] = byte.Parse(str.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp5[5] = byte.Parse(str.Substring(10, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp5[6] = byte.Parse(str.Substring(12, 2), System.Globalization.NumberStyles.HexNumber);
                                    string balweight = System.Text.Encoding.Default.GetString(tmp5);
                                    szHead = balanceHexstr.Substring(nBeginIndex + 18, 2);
                                    szLast = balanceHexstr.Substring(nBeginIndex + 20, 2);
                                    // Plus signs and spaces are stripped before parsing, as in
                                    // mode 4.
                                    if (decimal.TryParse(balweight.Replace("+", "").Replace(" ", ""), out w))
                                    {
                                        if (bwStabilize)
                                        {
                                            // Only the selector pairs differ from mode 4. With
                                            // szHead "55" and szLast "55", "53" or "45", or with
                                            // "56" and "55", the value is used as parsed. Any
                                            // other combination divides by 1000, so 2500 becomes
                                            // 2.5.
                                            if (!(szHead == "55" && szLast == "55")
                                                && !(szHead == "55" && szLast == "53")
                                                && !(szHead == "55" && szLast == "45")
                                                && !(szHead == "56" && szLast == "55"))
                                            {
                                                w = Math.Round(w / 1000, 3);
                                            }
                                            weight = w;
                                            result = 1;
                                        }
                                        else
                                        {
                                            // As in mode 4, an unstable frame sets weight without
                                            // setting result.
                                            weight = w;
                                        }

                                    }
                                    else
                                    {
                                        weight = 0;
                                        result = 1;
                                    }
                                    // Trims past the 30-character frame. A later chunk containing
                                    // the marker would replace the buffer anyway.
                                    balanceHexstr = balanceHexstr.Substring(nBeginIndex + 30);
                                }
                            }
                        }
                        break;
                    // Mode 6 anchors on the first "2B" pair and takes the sign from a pair just
                    // before the weight.
                    case ("6"):                 //RS232-格式六
                        // This mode restarts the buffer on "2B", not on the "+#" marker checked
                        // further down.
                        if (totalString.Contains("2B"))
                        {
                            balanceHexstr = totalString;
                        }
                        else
                        {
                            balanceHexstr += totalString;
                        }
                        // Logs the buffer, tagged with the mode, on every call before the size
                        // check.
                        SeviceLayer.Log4NetService.NotesToFile3("电子秤模式六" + balanceHexstr, GlobalParams.ElecComLog);
                        // Nothing is decoded until 62 characters are buffered.
                        if (balanceHexstr.Length >= 62)
                        {
                            // The weight and sign offsets are measured from this "2B" position.
                            // The "+#" marker found next only decides whether decoding is
                            // attempted.
                            nEndIndex = balanceHexstr.IndexOf("2B");
                            nBeginIndex = balanceHexstr.IndexOf("+#");
                            // With no marker, the call returns 1 with a weight of 0.
                            if (nBeginIndex < 0)
                            {
                                weight = 0;
                                result = 1;
                            }
                            else if (nEndIndex >= 0 && balanceHexstr.Length >= nEndIndex + 36)
                            {
                                // This inner try turns any substring or hex failure into a weight
                                // of 0 with result 1, so these errors never reach the logging
                                // catch.
                                try
                                {
                                    // The weight is the 14 characters starting 22 past the anchor.
                                    str = balanceHexstr.Substring(nEndIndex + 22, 14);
                                    Byte[] tmp6=new Byte[7];
                                    tmp6[0]=byte.Parse(str.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp6[1] = byte.Parse(str.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp6[2] = byte.Parse(str.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp6[3] = byte.Parse(str.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp6[4] = byte.Parse(str.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp6[5] = byte.Parse(str.Substring(10, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp6[6] = byte.Parse(str.Substring(12, 2), System.Globalization.NumberStyles.HexNumber);
                                    string balweight = System.Text.Encoding.Default.GetString(tmp6);
                                    // The sign pair sits right before the weight: "7B" keeps the
                                    // value positive, and any other pair makes it negative.
                                    if (balanceHexstr.Substring(nEndIndex + 20, 2) == "7B")
                                    {
                                        zero = "30";
                                    }
                                    else
                                    {
                                        zero = "31";
                                    }
                                    // The text is parsed without stripping; the sign flag chosen
                                    // above is applied afterwards.
                                    if (decimal.TryParse(balweight, out w))
                                    {
                                        if (zero == "30")
                                        {
                                            weight = w;
                                        }
                                        else
                                        {
                                            // For example, a parsed 12.5 with a sign pair other
                                            // than "7B" gives -12.5.
                                            weight = 0 - w;
                                        }
                                        result = 1;
                                    }
                                    else
                                    {
                                        weight = 0;
                                        result = 1;
                                    }
                                    // The buffer is cleared after each decode, so the next frame
                                    // starts empty.
                                    balanceHexstr = "";
                                }
                                catch
                                {
                                    weight = 0;
                                    result = 1;
                                }
                            }
                        }
                        // Whatever happened above, a chunk containing the marker leaves the buffer
                        // empty at the end of the call, so that chunk is never carried into the
                        // next frame.
                        if (totalString.Contains("+#"))
                        {
                            balanceHexstr = "";
                        }
                         
                        break;
                    // Mode 7 anchors on the first "2B" pair and reads a weight with no scaling and
                    // no separate sign pair.
                    case ("7"):                     //RS232-格式七
                        // The buffer is emptied at 100 characters, before appending, to bound its
                        // size.
                        if (balanceHexstr.Length >= 100)
                        {
                            balanceHexstr = "";
                        }
                        balanceHexstr += totalString;
                        // At least 62 characters must be buffered before the anchor is searched.
                        if (balanceHexstr.Length >= 62)
                        {
                            nBeginIndex = balanceHexstr.IndexOf("2B");
                            // With no anchor, the call returns 1 with a weight of 0 and keeps the
                            // buffer until the cap clears it.
                            if (nBeginIndex < 0)
                            {
                                weight = 0;
                                result = 1;
                            }
                            else
                            {
                                // Only the 20 characters up to the end of the weight field are
                                // required before decoding.
                                if (balanceHexstr.Length >= nBeginIndex + 20)
                                {
                                    // The weight starts 4 characters past the anchor and spans 14
                                    // characters, seven bytes.
                                    str = balanceHexstr.Substring(nBeginIndex + 4, 14);
                                    Byte[] tmp7=new Byte[7];
                                    tmp7[0]=byte.Parse(str.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp7[1] = byte.Parse(str.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp7[2] = byte.Parse(str.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp7[3] = byte.Parse(str.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp7[4] = byte.Parse(str.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp7[5] = byte.Parse(str.Substring(10, 2), System.Globalization.NumberStyles.HexNumber);
                                    tmp7[6] = byte.Parse(str.Substring(12, 2), System.Globalization.NumberStyles.HexNumber);

                                    // The decoded text is used exactly as parsed; a failed parse
                                    // returns 1 with a weight of 0.
                                    if (decimal.TryParse(System.Text.Encoding.Default.GetString(tmp7), out w))
                                    {
                                        weight = w;
                                        result = 1;
                                    }
                                    else
                                    {
                                        weight = 0;
                                        result = 1;
                                    }
                                    // Keeps the text from 58 characters past the anchor on,
                                    // discarding the rest of this frame.
                                    balanceHexstr=balanceHexstr.Substring(Math.Min(nBeginIndex + 58, balanceHexstr.Length));
                                }
                            }
                        }
                        break;
                    // Mode 8 reads the weight and sign from fixed offsets at the start of the
                    // buffer, not relative to the marker.
                    case ("8"):                 //RS232-格式八
                        // The buffer is emptied at 50 characters, before appending.
                        if (balanceHexstr.Length >= 50)
                        {
                            balanceHexstr = "";
                        }
                        balanceHexstr += totalString;
                        // Logs the buffer, tagged with the mode, before the size check.
                        SeviceLayer.Log4NetService.NotesToFile3("电子秤模式八" + balanceHexstr, GlobalParams.ElecComLog);
                        // Nothing is decoded until 42 characters are buffered.
                        if (balanceHexstr.Length >= 42)
                        {
                            // The marker's position is not used for offsets; it only decides
                            // whether decoding is attempted.
                            nBeginIndex = balanceHexstr.IndexOf("+#");
                            if (nBeginIndex < 0)
                            {
                                weight = 0;
                                result = 1;
                            }
                            else
                            {
                                if (balanceHexstr.Length >= 42)
                                {
                                    // As in mode 6, failures inside give a weight of 0 with result
                                    // 1 instead of being logged.
                                    try
                                    {
                                        // The weight is the 14 characters after the buffer's first
                                        // pair, wherever the marker lies.
                                        str = balanceHexstr.Substring(2, 14);
                                        Byte[] tmp8=new Byte[7];
                                        tmp8[0]=byte.Parse(str.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                                        tmp8[1] = byte.Parse(str.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                                        tmp8[2] = byte.Parse(str.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                                        tmp8[3] = byte.Parse(str.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                                        tmp8[4] = byte.Parse(str.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                                        tmp8[5] = byte.Parse(str.Substring(10, 2), System.Globalization.NumberStyles.HexNumber);
                                        tmp8[6] = byte.Parse(str.Substring(12, 2), System.Globalization.NumberStyles.HexNumber);
                                        string balweight = System.Text.Encoding.Default.GetString(tmp8);
                                        // The buffer's first pair is the sign: "7B" is positive,
                                        // and anything else is negative.
                                        if (balanceHexstr.Substring(0, 2) == "7B")
                                        {
                                            zero = "30";
                                        }
                                        else
                                        {
                                            zero = "31";
                                        }
                                        if (decimal.TryParse(balweight, out w))
                                        {
                                            if (zero == "30")
                                            {
                                                weight = w;
                                            }
                                            else
                                            {
                                                weight = 0 - w;
                                            }
                                            result = 1;
                                        }
                                        else
                                        {
                                            weight = 0;
                                            result = 1;
                                        }
                                        // Cleared after decoding, so the next frame starts empty.
                                        balanceHexstr = "";
                                    }
                                    catch
                                    {
                                        weight = 0;
                                        result = 1;
                                    }
                                }
                            }
                        }
                        // Same rule as mode 6: a chunk with the marker leaves the buffer empty
                        // when the call ends.
                        if (totalString.Contains("+#"))
                        {
                            balanceHexstr = "";
                        }
                        
                        break;
                    // Mode 9 reads a signed weight at fixed offsets from the marker.
                    case ("9"):                 //RS232-格式九
                        // A chunk with the marker starts a new buffer; other chunks are appended.
                        if (totalString.Contains("+#"))
                        {
                            balanceHexstr = totalString;
                        }
                        else
                        {
                            balanceHexstr += totalString;
                        }
                        // Logs the buffer, tagged with the mode, before the size check.
                        SeviceLayer.Log4NetService.NotesToFile3("电子秤模式九" + balanceHexstr, GlobalParams.ElecComLog);
                        // Nothing is decoded until 36 characters are buffered.
                        if (balanceHexstr.Length >= 36)
                        {
                            nBeginIndex = balanceHexstr.IndexOf("+#");
                            if (nBeginIndex < 0)
                            {
                                weight = 0;
                                result = 1;
                            }
                            else
                            {
                                if (balanceHexstr.Length >= nBeginIndex + 28)
                                {
                                    try
                                    {
                                        // The weight is the 14 characters starting 14 past the
                                        // marker.
                                        str = balanceHexstr.Substring(nBeginIndex + 14, 14);
                                        Byte[] tmp9=new Byte[7];
                                        tmp9[0]=byte.Parse(str.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                                        tmp9[1] = byte.Parse(str.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                                        tmp9[2] = byte.Parse(str.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                                        tmp9[3] = byte.Parse(str.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                                        tmp9[4] = byte.Parse(str.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                                        tmp9[5] = byte.Parse(str.Substring(10, 2), System.Globalization.NumberStyles.HexNumber);
                                        tmp9[6] = byte.Parse(str.Substring(12, 2), System.Globalization.NumberStyles.HexNumber);   
                                        string balweight = System.Text.Encoding.Default.GetString(tmp9);
                                        // The sign pair is at marker offset 12, just before the
                                        // weight: "7B" is positive, and anything else is negative.
                                        if (balanceHexstr.Substring(nBeginIndex + 12, 2) == "7B")
                                        {
                                            zero = "30";
                                        }
                                        else
                                        {
                                            zero = "31";
                                        }
                                        // A parse failure returns 1 with a weight of 0, the same
                                        // as the catch below.
                                        if (decimal.TryParse(balweight, out w))
                                        {
                                            if (zero == "30")
                                            {
                                                weight = w;
                                            }
                                            else
                                            {
                                                weight = 0 - w;
                                            }
                                            result = 1;
                                        }
                                        else
                                        {
                                            weight = 0;
                                            result = 1;
                                        }

                                        // Cleared after decoding.
                                        balanceHexstr = "";
                                    }
                                    catch
                                    {
                                        weight = 0;
                                        result = 1;
                                    }
                                }
                            }
                        }
                        // A chunk with the marker leaves the buffer empty when the call ends, as
                        // in modes 6 and 8.
                        if (totalString.Contains("+#"))
                        {
                            balanceHexstr = "";
                        }
                        
                         
                        break;
                    // Mode 10 reads a length-prefixed binary frame whose weight is a three-byte
                    // integer, checked against a checksum byte.
                    case ("10"):                //RS232-格式十
                        // Only a chunk that begins with the marker restarts the buffer. A marker
                        // elsewhere in a chunk is appended like any other data.
                        if (totalString.StartsWith("+#"))
                        {
                            balanceHexstr = totalString;
                        }
                        else
                        {
                            balanceHexstr += totalString;
                        }
                        SeviceLayer.Log4NetService.NotesToFile3("电子秤模式十" + balanceHexstr, GlobalParams.ElecComLog);
                        // 20 characters is the size of the short frame read below.
                        if (balanceHexstr.Length >= 20)
                        {
                            // The pair at offset 4 is a byte count n. The frame is complete once
                            // the buffer holds 2n + 6 characters; for example, n = 7 needs 20.
                            nBeginIndex = Int32.Parse(balanceHexstr.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                            if (balanceHexstr.Length >= 2 * nBeginIndex + 6)
                            {
                                // The type pair "A1" at offset 6 selects the short frame.
                                if (balanceHexstr.Substring(6, 2) == "A1")
                                {
                                    byte[] bytes = new byte[7];
                                    // Seven bytes, from the count pair through offset 17, are
                                    // collected for the checksum.
                                    bytes[0] = HexToByte(balanceHexstr.Substring(4, 2));
                                    bytes[1] = HexToByte(balanceHexstr.Substring(6, 2));
                                    bytes[2] = HexToByte(balanceHexstr.Substring(8, 2));
                                    bytes[3] = HexToByte(balanceHexstr.Substring(10, 2));
                                    bytes[4] = HexToByte(balanceHexstr.Substring(12, 2));
                                    bytes[5] = HexToByte(balanceHexstr.Substring(14, 2));
                                    bytes[6] = HexToByte(balanceHexstr.Substring(16, 2));
                                    // The byte at offset 18 must equal CalSum of those seven
                                    // bytes. Otherwise no weight is reported and result stays 0.
                                    byte sumvalue = HexToByte(balanceHexstr.Substring(18, 2));
                                    if (CalSum(bytes) ==sumvalue)
                                    {
                                        // The weight is the three bytes at offsets 12 to 17, read
                                        // as one big-endian integer in thousandths. For example,
                                        // "0030D4" is 12500, which gives 12.5.
                                        weightStr = balanceHexstr.Substring(12, 6);
                                        // A pair "FF" at offset 10 makes the value negative; any
                                        // other pair leaves it positive.
                                        if (balanceHexstr.Substring(10,2) == "FF")
                                            weight = Convert.ToDecimal(Convert.ToInt32(weightStr, 16)) /1000 * -1;
                                        else
                                            weight = Convert.ToDecimal(Convert.ToInt32(weightStr, 16)) /1000;
                                        result = 1;
                                    }
                                }

                                // The type pair "C1" selects the long frame. Both type checks run,
                                // but only one can match the same pair.
                                if (balanceHexstr.Substring(6, 2) == "C1" && balanceHexstr.Length >= 2 * nBeginIndex + 6)
                                {

                                    // Fifteen bytes, offsets 4 to 33, are collected for the
                                    // checksum.
                                    byte[] bytes = new byte[15];
                                    bytes[0] = HexToByte(balanceHexstr.Substring(4, 2));
                                    bytes[1] = HexToByte(balanceHexstr.Substring(6, 2));
                                    bytes[2] = HexToByte(balanceHexstr.Substring(8, 2));
                                    bytes[3] = HexToByte(balanceHexstr.Substring(10, 2));
                                    bytes[4] = HexToByte(balanceHexstr.Substring(12, 2));
                                    bytes[5] = HexToByte(balanceHexstr.Substring(14, 2));
                                    bytes[6] = HexToByte(balanceHexstr.Substring(16, 2));

                                    bytes[7] = HexToByte(balanceHexstr.Substring(18, 2));
                                    bytes[8] = HexToByte(balanceHexstr.Substring(20, 2));
                                    bytes[9] = HexToByte(balanceHexstr.Substring(22, 2));
                                    bytes[10] = HexToByte(balanceHexstr.Substring(24, 2));
                                    bytes[11] = HexToByte(balanceHexstr.Substring(26, 2));
                                    bytes[12] = HexToByte(balanceHexstr.Substring(28, 2));
                                    bytes[13] = HexToByte(balanceHexstr.Substring(30, 2));
                                    bytes[14] = HexToByte(balanceHexstr.Substring(32, 2));


                                    // For this frame the checksum byte is at offset 34.
                                    byte sumvalue = HexToByte(balanceHexstr.Substring(34, 2));
                                    if (CalSum(bytes) == sumvalue)
                                    {
                                        // The weight and sign fields sit at the same offsets as in
                                        // the short frame.
                                        weightStr = balanceHexstr.Substring(12, 6);
                                        if (balanceHexstr.Substring(10, 2) == "FF")
                                            weight = Convert.ToDecimal(Convert.ToInt32(weightStr, 16)) / 1000 * -1;
                                        else
                                            weight = Convert.ToDecimal(Convert.ToInt32(weightStr, 16)) / 1000;
                                        result = 1;
                                    }
                                }
                            }
                        }
                        // This mode never trims the buffer, so it keeps growing until a chunk
                        // starting with the marker replaces it.
                        break;
                }
            }
            catch (Exception ex)
            {
                // Logs only the exception message. Result and weight keep whatever values they had
                // when the exception was thrown.
                SeviceLayer.Log4NetService.NotesToFile("获取电子秤重量异常：" + ex.Message);
            }
            // 1 if the active case produced or defaulted a weight, otherwise 0.
            return result;
        }
        #endregion
    }
}
