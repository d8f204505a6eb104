/*
 * Turns hex-text chunks read from an electronic scale into a decimal weight. GetPackBalWeight
 * restarts or extends the shared DigitalScaleBalData buffer with each chunk, picks a frame layout
 * from the UnitType string, finds a marker, turns runs of hex pairs into bytes, reads those bytes
 * back as text with the default encoding and parses the text as a number. The buffer carries
 * partial frames from one call to the next, so chunks must be passed in the order they arrive.
 * Each branch trims the buffer, keeps a tail of it or empties it once a frame has been read. A
 * return of 1 tells the caller to take the out weight, 0 means no reading yet, and exceptions are
 * logged rather than thrown.
 */
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using System;
using System.Linq;
using System.Management;
using System.Text;
using System.Windows.Threading;
using YY.Models;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    /// <summary>
    /// 电子秤业务类，重量数据处理
    /// </summary>
    public partial class DigitalScaleBusiness : IDigitalScaleBusiness
    {
        /// <summary>
        /// 获取电子秤重量
        /// </summary>
        /// <param name="balancehexstr"></param>
        /// <param name="weight"></param>
        /// <returns></returns>
        public int GetPackBalWeight(string balancehexstr, out decimal weight)
        {
            // weight and num both start at 0, so any path that ends without setting them reports
            // no reading; this includes a null or unlisted UnitType. num becomes 1 when a branch
            // wants the caller to use weight. Several branches also set it to 1 with weight 0 when
            // their marker is missing or the text will not parse, so a 1 alone does not prove a
            // real weight was read.
            weight = 0M;
            int num = 0;
            string text = "";
            string str = "+";
            bool flag = false;
            byte[] weiBytes = new byte[5];
            string hexNum = "";
            int num2 = 0;
            decimal num4 = 0M;
            try
            {
                // UnitType picks the frame layout. The string comparisons below are exact and
                // case-sensitive, so a value that is not listed falls through with num still 0.
                string comName = UnitType;
                if (comName != null)
                {
                    if (comName == "ScaleTypeA")
                    {
                        // A chunk holding the marker starts a new frame and drops whatever partial
                        // data was buffered; any other chunk is appended to the tail.
                        if (balancehexstr.Contains("FRAME_HEAD"))
                        {
                            DigitalScaleBalData = balancehexstr;
                        }
                        else
                        {
                            DigitalScaleBalData = DigitalScaleBalData + balancehexstr;
                        }

                        // Nothing is parsed until at least 50 characters have gathered, so earlier
                        // calls return 0 and leave the buffer growing.
                        if (DigitalScaleBalData.Length >= 50)
                        {
                            int num3 = DigitalScaleBalData.IndexOf("FRAME_HEAD");
                            // The weight field ends 22 characters past the marker start (10 hex
                            // characters from offset 12). If the marker is missing the buffer is
                            // emptied. If the frame is short, the buffer is cut to begin at the
                            // marker so the next chunk can complete it, and the call returns 0.
                            if (num3 < 0 || DigitalScaleBalData.Length < num3 + 22)
                            {
                                DigitalScaleBalData = num3 < 0 ? "" : DigitalScaleBalData.Substring(num3);
                                return num;
                            }

                            // Five hex pairs become five bytes, which are read back as text and
                            // parsed as a decimal number.
                            text = DigitalScaleBalData.Substring(num3 + 12, 10);
                            weiBytes[0] = byte.Parse(text.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                            weiBytes[1] = byte.Parse(text.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                            weiBytes[2] = byte.Parse(text.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                            weiBytes[3] = byte.Parse(text.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                            weiBytes[4] = byte.Parse(text.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                            if (Decimal.TryParse(Encoding.Default.GetString(weiBytes), out weight))
                            {
                                // The parsed value is divided by 1000 and rounded to three places;
                                // for example, text 12345 gives 12.345. If the text does not
                                // parse, TryParse leaves weight at 0 and num stays 0.
                                weight = Math.Round(weight / new Decimal(1000), 3);
                                num = 1;
                            }

                            // The buffer is emptied after every attempt, whether or not it parsed,
                            // so the next frame must start fresh.
                            DigitalScaleBalData = "";
                        }
                    }
                    else if (comName == "托利多G3")
                    {
                        // Once the buffer reaches 200 characters it is cleared before appending,
                        // which bounds its growth when no frame is found.
                        if (DigitalScaleBalData.Length >= 200)
                        {
                            DigitalScaleBalData = "";
                        }

                        DigitalScaleBalData += balancehexstr;
                        // At 16 characters the buffer is logged and searched. Unlike the first
                        // layout, a missing marker here still returns 1, with weight 0.
                        if (DigitalScaleBalData.Length >= 16)
                        {
                            SeviceLayer.Log4NetService.NotesToFile3("electronic scale tolyG1:" + DigitalScaleBalData, GlobalBaseData.ElecComLog);
                            int num3 = DigitalScaleBalData.IndexOf("FRAME_HEAD");
                            if (num3 < 0)
                            {
                                weight = 0M;
                                num = 1;
                            }
                            else
                            {
                                // A frame needs 16 characters from the marker start. When fewer
                                // have arrived, the buffer is kept and the call returns 0 so the
                                // next chunk can complete it.
                                if (DigitalScaleBalData.Length >= num3 + 16)
                                {
                                    // Seven hex pairs starting two characters after the marker
                                    // become seven bytes of text. The parsed number is used as is,
                                    // with no scaling. Text that does not parse gives weight 0,
                                    // and both outcomes return 1.
                                    text = DigitalScaleBalData.Substring(num3 + 2, 14);
                                    byte[] array = new byte[7];
                                    array[0] = byte.Parse(text.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                                    array[1] = byte.Parse(text.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                                    array[2] = byte.Parse(text.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                                    array[3] = byte.Parse(text.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                                    array[4] = byte.Parse(text.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                                    array[5] = byte.Parse(text.Substring(10, 2), System.Globalization.NumberStyles.HexNumber);
                                    array[6] = byte.Parse(text.Substring(12, 2), System.Globalization.NumberStyles.HexNumber);
                                    if (Decimal.TryParse(Encoding.Default.GetString(array), out weight))
                                    {
                                        weight = weight * 1M;
                                        num = 1;
                                    }
                                    else
                                    {
                                        weight = 0M;
                                        num = 1;
                                    }

                                    // Only the text after this 16-character frame is kept, so a
                                    // following frame already in the buffer is read on the next
                                    // call.
                                    DigitalScaleBalData = DigitalScaleBalData.Substring(num3 + 16);
                                }
                            }
                        }
                    }
                    else if (comName == "托利多G")
                    {
                        // This uses the same 200-character cap as above. Here a frame spans 30
                        // characters from the marker, and nothing is searched until 32 are
                        // buffered.
                        if (DigitalScaleBalData.Length >= 200)
                        {
                            DigitalScaleBalData = "";
                        }

                        DigitalScaleBalData += balancehexstr;
                        if (DigitalScaleBalData.Length >= 32)
                        {
                            int num3 = DigitalScaleBalData.IndexOf("FRAME_HEAD");
                            if (num3 < 0)
                            {
                                weight = 0M;
                                num = 1;
                            }
                            else
                            {
                                // flag decides whether this reading is reported. It is true when
                                // the stabilize mode setting equals "是", or else when the two
                                // characters after the marker start are "05". When it is false,
                                // the value is still parsed but num stays 0.
                                if (GlobalBaseData.GetWeightStabilizeMode != "是" && DigitalScaleBalData.Substring(num3 + 2, 2) != "05")
                                {
                                    flag = false;
                                }
                                else
                                {
                                    flag = true;
                                }

                                if (DigitalScaleBalData.Length >= num3 + 30)
                                {
                                    // Seven bytes from offset 4 hold the number text. The hex
                                    // pairs at offsets 18 and 20 then choose the scaling below.
                                    text = DigitalScaleBalData.Substring(num3 + 4, 14);
                                    byte[] array = new byte[7];
                                    array[0] = byte.Parse(text.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                                    array[1] = byte.Parse(text.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                                    array[2] = byte.Parse(text.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                                    array[3] = byte.Parse(text.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                                    array[4] = byte.Parse(text.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                                    array[5] = byte.Parse(text.Substring(10, 2), System.Globalization.NumberStyles.HexNumber);
                                    array[6] = byte.Parse(text.Substring(12, 2), System.Globalization.NumberStyles.HexNumber);
                                    string text2 = Encoding.Default.GetString(array);
                                    string text3 = DigitalScaleBalData.Substring(num3 + 18, 2);
                                    string text4 = DigitalScaleBalData.Substring(num3 + 20, 2);
                                    Decimal result;
                                    // Every "-" and "E" is stripped before parsing, so a minus
                                    // sign in the text does not make the weight negative. Text
                                    // that still fails to parse gives weight 0 with num 1.
                                    if (Decimal.TryParse(text2.Replace("-", "").Replace("E", ""), out result))
                                    {
                                        if (flag)
                                        {
                                            // When the pair at offsets 18/20 is 03/12, 06/12,
                                            // 05/12 or 04/12, the value is kept as parsed. Any
                                            // other pair divides it by 1000 and rounds to three
                                            // places. For example, 2500 with 01/12 becomes 2.5,
                                            // while 2500 with 03/12 stays 2500.
                                            if (!((text3 == "03" && text4 == "12") || (text3 == "06" && text4 == "12") || (text3 == "05" && text4 == "12") || (text3 == "04" && text4 == "12")))
                                            {
                                                result = Math.Round(result / new Decimal(1000), 3);
                                            }

                                            weight = result;
                                            num = 1;
                                        }
                                        else
                                        {
                                            // Without flag the unscaled value is still written to
                                            // weight, but num stays 0, so the caller is told there
                                            // is no reading.
                                            weight = result;
                                        }
                                    }
                                    else
                                    {
                                        weight = 0M;
                                        num = 1;
                                    }

                                    // The 30-character frame is dropped and anything after it is
                                    // kept for the next call.
                                    DigitalScaleBalData = DigitalScaleBalData.Substring(num3 + 30);
                                }
                            }
                        }
                    }
                    else if (comName == "DFSH7")
                    {
                        // This layout parses like the one above but has no length cap; instead it
                        // restarts the buffer on any chunk holding the marker.
                        if (balancehexstr.Contains("FRAME_HEAD"))
                        {
                            DigitalScaleBalData = balancehexstr;
                        }
                        else
                        {
                            DigitalScaleBalData = DigitalScaleBalData + balancehexstr;
                        }

                        if (DigitalScaleBalData.Length >= 32)
                        {
                            int num3 = DigitalScaleBalData.IndexOf("FRAME_HEAD");
                            if (num3 < 0)
                            {
                                weight = 0M;
                                num = 1;
                            }
                            else
                            {
                                // flag is set the same way as in the layout above, from the
                                // stabilize mode setting or the "05" pair after the marker.
                                if (GlobalBaseData.GetWeightStabilizeMode != "是" && DigitalScaleBalData.Substring(num3 + 2, 2) != "05")
                                {
                                    flag = false;
                                }
                                else
                                {
                                    flag = true;
                                }

                                if (DigitalScaleBalData.Length >= num3 + 30)
                                {
                                    text = DigitalScaleBalData.Substring(num3 + 4, 14);
                                    byte[] array = new byte[7];
                                    array[0] = byte.Parse(text.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                                    array[1] = byte.Parse(text.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                                    array[2] = byte.Parse(text.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                                    array[3] = byte.Parse(text.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                                    array[4] = byte.Parse(text.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                                    array[5] = byte.Parse(text.Substring(10, 2), System.Globalization.NumberStyles.HexNumber);
                                    array[6] = byte.Parse(text.Substring(12, 2), System.Globalization.NumberStyles.HexNumber);
                                    string text2 = Encoding.Default.GetString(array);
                                    string text3 = DigitalScaleBalData.Substring(num3 + 18, 2);
                                    string text4 = DigitalScaleBalData.Substring(num3 + 20, 2);
                                    Decimal result;
                                    // Here "-" and "n" are stripped before parsing, so a minus
                                    // sign in the text does not make the weight negative.
                                    if (Decimal.TryParse(text2.Replace("-", "").Replace("n", ""), out result))
                                    {
                                        if (flag)
                                        {
                                            // The unscaled pairs differ from the previous layout:
                                            // 01/12, 06/12, 03/12 and 04/12 keep the parsed value,
                                            // and any other pair divides it by 1000 and rounds to
                                            // three places.
                                            if (!((text3 == "01" && text4 == "12") || (text3 == "06" && text4 == "12") || (text3 == "03" && text4 == "12") || (text3 == "04" && text4 == "12")))
                                            {
                                                result = Math.Round(result / new Decimal(1000), 3);
                                            }

                                            weight = result;
                                            num = 1;
                                        }
                                        else
                                        {
                                            weight = result;
                                        }
                                    }
                                    else
                                    {
                                        weight = 0M;
                                        num = 1;
                                    }
                                    // As before, only text past the 30-character frame survives
                                    // into the next call.
                                    DigitalScaleBalData = DigitalScaleBalData.Substring(num3 + 30);
                                }
                            }
                        }
                    }
                    else if (comName == "托利多S")
                    {
                        // The cap is 100 characters here, and nothing is parsed until 62 have
                        // gathered.
                        if (DigitalScaleBalData.Length >= 100)
                        {
                            DigitalScaleBalData = "";
                        }

                        DigitalScaleBalData += balancehexstr;
                        if (DigitalScaleBalData.Length >= 62)
                        {
                            int num3 = DigitalScaleBalData.IndexOf("FRAME_HEAD");
                            if (num3 < 0)
                            {
                                weight = 0M;
                                num = 1;
                            }
                            else if (DigitalScaleBalData.Length >= num3 + 20)
                            {
                                // Seven bytes from offset 4 are parsed as the weight with no sign
                                // handling or scaling. The frame only has to reach 20 characters
                                // past the marker for this read.
                                text = DigitalScaleBalData.Substring(num3 + 4, 14);
                                byte[] array = new byte[7];
                                array[0] = byte.Parse(text.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                                array[1] = byte.Parse(text.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                                array[2] = byte.Parse(text.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                                array[3] = byte.Parse(text.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                                array[4] = byte.Parse(text.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                                array[5] = byte.Parse(text.Substring(10, 2), System.Globalization.NumberStyles.HexNumber);
                                array[6] = byte.Parse(text.Substring(12, 2), System.Globalization.NumberStyles.HexNumber);
                                if (Decimal.TryParse(Encoding.Default.GetString(array), out num4))
                                {
                                    weight = num4;
                                    num = 1;
                                }
                                else
                                {
                                    weight = 0M;
                                    num = 1;
                                }

                                // The buffer keeps only what follows 58 characters past the
                                // marker. If fewer than that are buffered, it is emptied rather
                                // than cut.
                                DigitalScaleBalData = DigitalScaleBalData.Length >= num3 + 58 ? DigitalScaleBalData.Substring(num3 + 58) : "";
                            }
                        }
                    }
                    else if (comName == "托利多S2")
                    {
                        // The buffer restarts on a chunk holding "FRAME_HEAD" and is logged on
                        // every call.
                        if (balancehexstr.Contains("FRAME_HEAD"))
                        {
                            DigitalScaleBalData = balancehexstr;
                        }
                        else
                        {
                            DigitalScaleBalData = DigitalScaleBalData + balancehexstr;
                        }

                        SeviceLayer.Log4NetService.NotesToFile3("electronic scale tolyS2:" + DigitalScaleBalData, GlobalBaseData.ElecComLog);
                        if (DigitalScaleBalData.Length >= 62)
                        {
                            // Two markers are searched. num3, the shorter prefix, decides whether
                            // any frame is present at all; num5, the longer full marker, is where
                            // the fields are read. A missing prefix returns 1 with weight 0. A
                            // prefix without the full marker, or a frame shorter than 36
                            // characters past it, returns 0.
                            int num5 = DigitalScaleBalData.IndexOf("AA06A10D010000000006A");
                            int num3 = DigitalScaleBalData.IndexOf("AA06A10D");
                            if (num3 < 0)
                            {
                                weight = 0M;
                                num = 1;
                            }
                            else
                            {
                                if (num5 >= 0 && DigitalScaleBalData.Length >= num5 + 36)
                                {
                                    try
                                    {
                                        // Seven bytes starting 22 characters after the full marker
                                        // hold the number text. The pair at offset 20 sets the
                                        // sign: "FD" keeps the value positive and anything else
                                        // negates it, so 1.25 with another pair gives -1.25.
                                        text = DigitalScaleBalData.Substring(num5 + 22, 14);
                                        byte[] array = new byte[7];
                                        array[0] = byte.Parse(text.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                                        array[1] = byte.Parse(text.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                                        array[2] = byte.Parse(text.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                                        array[3] = byte.Parse(text.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                                        array[4] = byte.Parse(text.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                                        array[5] = byte.Parse(text.Substring(10, 2), System.Globalization.NumberStyles.HexNumber);
                                        array[6] = byte.Parse(text.Substring(12, 2), System.Globalization.NumberStyles.HexNumber);
                                        string s = Encoding.Default.GetString(array);
                                        if (DigitalScaleBalData.Substring(num5 + 20, 2) == "FD")
                                        {
                                            str = "+";
                                        }
                                        else
                                        {
                                            str = "-";
                                        }

                                        if (Decimal.TryParse(s, out num4))
                                        {
                                            if (str == "+")
                                            {
                                                weight = num4;
                                            }
                                            else
                                            {
                                                weight = 0M - num4;
                                            }

                                            num = 1;
                                        }
                                        else
                                        {
                                            weight = 0M;
                                            num = 1;
                                        }

                                        // After a read the buffer is emptied. Any exception from
                                        // the hex parsing is caught just below and reported as
                                        // weight 0 with num 1, instead of reaching the outer
                                        // handler.
                                        DigitalScaleBalData = "";
                                    }
                                    catch
                                    {
                                        weight = 0M;
                                        num = 1;
                                    }
                                }
                            }
                        }

                        // Whenever the incoming chunk itself contains the full marker, the buffer
                        // is empty on return, even if that frame was too short to parse in this
                        // call.
                        if (balancehexstr.Contains("AA06A10D010000000006A"))
                        {
                            DigitalScaleBalData = "";
                        }
                    }
                    else if (comName == "钢琴")
                    {
                        // The buffer is cleared before appending once it holds 50 characters, and
                        // parsing waits until 42 have gathered.
                        if (DigitalScaleBalData.Length >= 50)
                        {
                            DigitalScaleBalData = "";
                        }

                        DigitalScaleBalData += balancehexstr;
                        SeviceLayer.Log4NetService.NotesToFile3("electronic scale QP:" + DigitalScaleBalData, GlobalBaseData.ElecComLog);
                        if (DigitalScaleBalData.Length >= 42)
                        {
                            // The marker only has to be somewhere in the buffer; the fields below
                            // are read from fixed offsets at the start of the buffer, not from the
                            // marker position.
                            int num3 = DigitalScaleBalData.IndexOf("3D B4 00");
                            if (num3 < 0)
                            {
                                weight = 0M;
                                num = 1;
                            }
                            else
                            {
                                if (DigitalScaleBalData.Length >= 42)
                                {
                                    try
                                    {
                                        // Seven bytes from offset 2 give the number text. The sign
                                        // is positive only when the buffer's first two characters
                                        // are "3D"; otherwise the parsed value is negated.
                                        text = DigitalScaleBalData.Substring(2, 14);
                                        byte[] array = new byte[7];
                                        array[0] = byte.Parse(text.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                                        array[1] = byte.Parse(text.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                                        array[2] = byte.Parse(text.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                                        array[3] = byte.Parse(text.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                                        array[4] = byte.Parse(text.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                                        array[5] = byte.Parse(text.Substring(10, 2), System.Globalization.NumberStyles.HexNumber);
                                        array[6] = byte.Parse(text.Substring(12, 2), System.Globalization.NumberStyles.HexNumber);
                                        string s2 = Encoding.Default.GetString(array);
                                        if (DigitalScaleBalData.Substring(0, 2) == "3D")
                                        {
                                            str = "+";
                                        }
                                        else
                                        {
                                            str = "-";
                                        }

                                        if (Decimal.TryParse(s2, out num4))
                                        {
                                            if (str == "+")
                                            {
                                                weight = num4;
                                            }
                                            else
                                            {
                                                weight = 0M - num4;
                                            }

                                            num = 1;
                                        }
                                        else
                                        {
                                            weight = 0M;
                                            num = 1;
                                        }

                                        // The buffer is emptied after a read. A parsing exception
                                        // is caught below and gives weight 0 with num 1.
                                        DigitalScaleBalData = "";
                                    }
                                    catch
                                    {
                                        weight = 0M;
                                        num = 1;
                                    }
                                }
                            }
                        }

                        // A chunk containing the marker leaves the buffer empty on return, whether
                        // or not it was parsed.
                        if (balancehexstr.Contains("3D B4 00"))
                        {
                            DigitalScaleBalData = "";
                        }
                    }
                    else if (comName == "YUHKVAS2000A")
                    {
                        // The buffer restarts on a chunk holding "FRAME_HEAD", is logged, and
                        // waits until 36 characters have gathered.
                        if (balancehexstr.Contains("FRAME_HEAD"))
                        {
                            DigitalScaleBalData = balancehexstr;
                        }
                        else
                        {
                            DigitalScaleBalData = DigitalScaleBalData + balancehexstr;
                        }

                        SeviceLayer.Log4NetService.NotesToFile3("electronic scale VAS2000A:" + DigitalScaleBalData, GlobalBaseData.ElecComLog);
                        if (DigitalScaleBalData.Length >= 36)
                        {
                            // Fields are read relative to this marker: a sign pair at offset 12
                            // and seven number bytes at offset 14. A frame therefore needs 28
                            // characters from the marker.
                            int num3 = DigitalScaleBalData.IndexOf("5D 0D 0A ");
                            if (num3 < 0)
                            {
                                weight = 0M;
                                num = 1;
                            }
                            else
                            {
                                if (DigitalScaleBalData.Length >= num3 + 28)
                                {
                                    try
                                    {
                                        text = DigitalScaleBalData.Substring(num3 + 14, 14);
                                        byte[] array = new byte[7];
                                        array[0] = byte.Parse(text.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                                        array[1] = byte.Parse(text.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                                        array[2] = byte.Parse(text.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                                        array[3] = byte.Parse(text.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                                        array[4] = byte.Parse(text.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                                        array[5] = byte.Parse(text.Substring(10, 2), System.Globalization.NumberStyles.HexNumber);
                                        array[6] = byte.Parse(text.Substring(12, 2), System.Globalization.NumberStyles.HexNumber);
                                        string s3 = Encoding.Default.GetString(array);
                                        // Only "2B" keeps the value positive; any other pair
                                        // negates it.
                                        if (DigitalScaleBalData.Substring(num3 + 12, 2) == "2B")
                                        {
                                            str = "+";
                                        }
                                        else
                                        {
                                            str = "-";
                                        }

                                        if (Decimal.TryParse(s3, out num4))
                                        {
                                            if (str == "+")
                                            {
                                                weight = num4;
                                            }
                                            else
                                            {
                                                weight = 0M - num4;
                                            }

                                            num = 1;
                                        }
                                        else
                                        {
                                            weight = 0M;
                                            num = 1;
                                        }

                                        DigitalScaleBalData = "";
                                    }
                                    catch
                                    {
                                        weight = 0M;
                                        num = 1;
                                    }
                                }
                            }
                        }

                        // As in the layouts above, a chunk containing the marker leaves the buffer
                        // empty on return.
                        if (balancehexstr.Contains("5D 0D 0A "))
                        {
                            DigitalScaleBalData = "";
                        }
                    }
                    else if (comName == "YUHKVAS2000B")
                    {
                        // A chunk starting with "5E" starts a new frame and anything else is
                        // appended, so a frame start in the middle of a chunk is not detected.
                        if (balancehexstr.StartsWith("5E"))
                        {
                            DigitalScaleBalData = balancehexstr;
                        }
                        else
                        {
                            DigitalScaleBalData = DigitalScaleBalData + balancehexstr;
                        }

                        SeviceLayer.Log4NetService.NotesToFile3("electronic scale yujunB:" + DigitalScaleBalData, GlobalBaseData.ElecComLog);
                        if (DigitalScaleBalData.Length >= 20)
                        {
                            // The hex pair at offsets 4-5 is read as a byte count. The whole frame
                            // is taken to be that count plus three bytes, i.e. num2*2+6 hex
                            // characters; for example, a count of 0x07 needs 20 characters.
                            num2 = int.Parse(DigitalScaleBalData.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                            if (DigitalScaleBalData.Length >= num2 * 2 + 6)
                            {
                                // Type pair "05" at offsets 6-7 selects the short frame. The seven
                                // bytes from offset 4 are passed to GetCheckCS and compared with
                                // the byte at offset 18, and the weight is set only when they
                                // match.
                                if (DigitalScaleBalData.Substring(6, 2) == "05")
                                {
                                    weiBytes = new byte[7];
                                    weiBytes[0] = HexToByte(DigitalScaleBalData.Substring(0 + 4, 2));
                                    weiBytes[1] = HexToByte(DigitalScaleBalData.Substring(2 + 4, 2));
                                    weiBytes[2] = HexToByte(DigitalScaleBalData.Substring(4 + 4, 2));
                                    weiBytes[3] = HexToByte(DigitalScaleBalData.Substring(6 + 4, 2));
                                    weiBytes[4] = HexToByte(DigitalScaleBalData.Substring(8 + 4, 2));
                                    weiBytes[5] = HexToByte(DigitalScaleBalData.Substring(10 + 4, 2));
                                    weiBytes[6] = HexToByte(DigitalScaleBalData.Substring(12 + 4, 2));
                                    byte b = HexToByte(DigitalScaleBalData.Substring(14 + 4, 2));
                                    if (GetCheckCS(weiBytes) == b)
                                    {
                                        // The weight is the six hex characters at offset 12, read
                                        // as an integer and divided by 1000, and negated when the
                                        // pair at offset 10 is "2D". For example, 0030D4 is 12500
                                        // and gives 12.5.
                                        hexNum = DigitalScaleBalData.Substring(6 + 6, 6);
                                        if (DigitalScaleBalData.Substring(6 + 4, 2) == "2D")
                                        {
                                            weight = 0M - (decimal)int.Parse(hexNum, System.Globalization.NumberStyles.HexNumber) / 1000M;
                                        }
                                        else
                                        {
                                            weight = (decimal)int.Parse(hexNum, System.Globalization.NumberStyles.HexNumber) / 1000M;
                                        }

                                        num = 1;
                                    }
                                }

                                // Type pair "15" selects the long frame: fifteen bytes from offset
                                // 4 are checked against the byte at offset 34. The weight comes
                                // from the same six-character field at offset 12, but here a pair
                                // at offset 10 equal to "05" makes it negative.
                                if (DigitalScaleBalData.Substring(6, 2) == "15" && DigitalScaleBalData.Length >= num2 * 2 + 6)
                                {
                                    weiBytes = new byte[15];
                                    weiBytes[0] = HexToByte(DigitalScaleBalData.Substring(0 + 4, 2));
                                    weiBytes[1] = HexToByte(DigitalScaleBalData.Substring(2 + 4, 2));
                                    weiBytes[2] = HexToByte(DigitalScaleBalData.Substring(4 + 4, 2));
                                    weiBytes[3] = HexToByte(DigitalScaleBalData.Substring(6 + 4, 2));
                                    weiBytes[4] = HexToByte(DigitalScaleBalData.Substring(8 + 4, 2));
                                    weiBytes[5] = HexToByte(DigitalScaleBalData.Substring(10 + 4, 2));
                                    weiBytes[6] = HexToByte(DigitalScaleBalData.Substring(12 + 4, 2));
                                    weiBytes[7] = HexToByte(DigitalScaleBalData.Substring(14 + 4, 2));
                                    weiBytes[8] = HexToByte(DigitalScaleBalData.Substring(16 + 4, 2));
                                    weiBytes[9] = HexToByte(DigitalScaleBalData.Substring(18 + 4, 2));
                                    weiBytes[10] = HexToByte(DigitalScaleBalData.Substring(20 + 4, 2));
                                    weiBytes[11] = HexToByte(DigitalScaleBalData.Substring(22 + 4, 2));
                                    weiBytes[12] = HexToByte(DigitalScaleBalData.Substring(24 + 4, 2));
                                    weiBytes[13] = HexToByte(DigitalScaleBalData.Substring(26 + 4, 2));
                                    weiBytes[14] = HexToByte(DigitalScaleBalData.Substring(28 + 4, 2));
                                    byte b2 = HexToByte(DigitalScaleBalData.Substring(30 + 4, 2));
                                    if (GetCheckCS(weiBytes) == b2)
                                    {
                                        hexNum = DigitalScaleBalData.Substring(6 + 6, 6);
                                        if (DigitalScaleBalData.Substring(6 + 4, 2) == "05")
                                        {
                                            weight = 0M - (decimal)int.Parse(hexNum, System.Globalization.NumberStyles.HexNumber) / 1000M;
                                        }
                                        else
                                        {
                                            weight = (decimal)int.Parse(hexNum, System.Globalization.NumberStyles.HexNumber) / 1000M;
                                        }

                                        num = 1;
                                    }
                                }

                                // Once the counted length is reached, the buffer is emptied in
                                // every case. A frame with a failed check or an unknown type pair
                                // therefore returns 0 and is dropped.
                                DigitalScaleBalData = "";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception that escapes a branch, such as a non-hex pair in byte.Parse or
                // int.Parse or a Substring past the buffer end, is logged with its message only.
                // The method then returns num as it stood, and the buffer keeps whatever it held.
                SeviceLayer.Log4NetService.NotesToFile("explain HexToBalanceNum exception:" + ex.Message);
            }

            return num;
        }
    }
}
