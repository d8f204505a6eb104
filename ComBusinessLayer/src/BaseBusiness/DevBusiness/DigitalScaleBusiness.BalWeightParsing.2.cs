/*
 * Converts each chunk of serial text from a weighing scale into a decimal weight, using a frame
 * format chosen by the BalManuName string. Most formats collect chunks in the WeightBuffer member
 * across calls until a marker character or line break is present with enough characters after it.
 * They then cut out a fixed-width field, parse it with decimal.TryParse, divide by 1000 or 100
 * where the format needs it, and clear the buffer. Other formats parse the current chunk alone.
 * WeightBuffer carries state between calls, so chunks must arrive in order and one scale's stream
 * should own the instance.
 */
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using Models.DeviceModel;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.IO.Ports;
using System.Linq;
using System.Web;
using System.Windows;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    public partial class DigitalScaleBusiness: IDigitalScaleBusiness
    {
        /// <summary>
        /// Called once per received chunk in balanceinput; the int result, not weight, tells
        /// whether a reading was taken, because some paths leave a nonzero weight with result 0 and
        /// others return 1 with weight 0. In the buffered formats the checks run on WeightBuffer
        /// before the new chunk is added, so the chunk that completes a frame is parsed on the
        /// following call, and when parsing happens the current chunk is dropped with the cleared
        /// buffer.
        /// </summary>
        public int GetBalWeight(string balanceinput, out decimal weight)
        {
            // Holds the text cut out for parsing; every case overwrites it before use.
            string myString = "";
            // Receives the TryParse result, which TryParse sets to 0 when parsing fails.
            decimal temweight16 = 0;
            // In the stability-checked cases this decides whether a parsed value is accepted; each
            // of those cases assigns it before reading it.
            Boolean stable;//稳定标志
            // Return code: stays 0 until a case accepts a reading, or until a case reports a
            // failed parse as a zero reading.
            int e = 0;
            // Marker positions found with IndexOf, where -1 means the marker is absent.
            int startIndex3, startIndex;
            // b4a2 followed by b4a1 forms the two-character start pair of the first formats; b4a1
            // alone also serves as the start marker in several later single-chunk cases.
            char b4a1 = '\x02';
            char b4a2 = '\x01';
            // i2 followed by i3 forms the end pair; i2 alone ends frames in the later cases that
            // split the buffer on it.
            char i2 = '\x03';
            char i3 = '\x04';
            // CR and LF are searched for in both orders: some formats end frames with CR LF,
            // others start them with LF CR.
            char stxCR = '\r';
            char stxLF = '\n';
            // 'S' acts as a stable flag or a frame anchor in several formats; stxSpeSpe is a
            // single space.
            char stxS = 'S';
            char stxSpeSpe = ' ';
            // Zeroed first so every early return, and every branch that finds no complete frame,
            // reports 0.
            weight = 0;
            // The configured scale name picks the frame format; an unrecognised name falls to
            // default and returns 0 without touching WeightBuffer.
            switch (BalManuName)
            {
                // These three names share one parser: the frame is found by the start pair
                // \x01\x02 and the end pair \x03\x04 anywhere in WeightBuffer.
                case "奥豪斯":
                case "思科赛":
                case "耀华B":
                    // Once 50 or more characters pile up without a frame being taken, the buffer
                    // is emptied and 0 returned; the current chunk is discarded too, so collection
                    // restarts with the next call.
                    if (WeightBuffer.Length >= 50)
                    {
                        WeightBuffer = "";//电子秤数据过长，人工异常
                        return e;
                    }
                    // Both pairs must already be in the buffer; their relative order is not
                    // checked, and only the start pair's position is used for cutting.
                    startIndex3 = WeightBuffer.IndexOf(b4a2.ToString() + b4a1.ToString());
                    startIndex = WeightBuffer.IndexOf(i2.ToString() + i3.ToString());
                    if (startIndex >= 0 && startIndex3 >= 0)
                    {
                        // Seven characters must remain after skipping three from the start pair.
                        // Example: pair at index 2 and buffer length 12 gives 12 - 2 - 3 = 7, so
                        // Substring(5, 7) reads indexes 5 to 11.
                        if (WeightBuffer.Length - startIndex3 - 3 >= 7)
                        {
                            myString = WeightBuffer.Substring(startIndex3 + 3, 7);
                            // Mode "1" accepts every reading; otherwise an 'S' anywhere in the
                            // buffer counts as the stable flag.
                            if (P_COM.GetWeightStabilizeMode == "1")
                            {
                                stable = true;
                            }
                            else if (WeightBuffer.IndexOf('S') >= 0)
                            {
                                stable = true;
                            }
                            else
                            {
                                stable = false;
                            }
                            // The raw seven characters are logged before parsing, so rejected text
                            // still shows in the port log.
                            Log4NetService.NotesToFile3("称重值：" + myString, P_COM.ElecComLog);
                            // decimal.TryParse with no style argument accepts surrounding spaces,
                            // a leading sign and a decimal point in the current culture; for
                            // example "012.345" parses to 12.345.
                            if (decimal.TryParse(myString, out temweight16))
                            {
                                if (stable)
                                {
                                    if (WeightBuffer.IndexOf("kg") < 0 && WeightBuffer.IndexOf("g") >= 0)
                                    {
                                        // Math.Round defaults to banker's rounding: 1234.5 / 1000
                                        // = 1.2345 rounds to 1.234.
                                        temweight16 = Math.Round(temweight16 / 1000, 3);
                                    }
                                    // A stable value is accepted and the buffer emptied, so the
                                    // next frame is searched for from scratch.
                                    weight = temweight16;
                                    e = 1;
                                    WeightBuffer = "";
                                }
                                else
                                {
                                    // An unstable reading is thrown away together with the buffer
                                    // instead of waiting for a later flag, and the call returns 0.
                                    WeightBuffer = "";
                                }
                            }
                            else
                            {
                                // Text that is not a number empties the buffer and reports 0.
                                WeightBuffer = "";
                                weight = 0;
                            }
                        }
                        else
                        {
                            // Both pairs are present but fewer than seven characters follow the
                            // start pair, so the chunk is kept and collection continues.
                            WeightBuffer = WeightBuffer + balanceinput;
                        }
                    }
                    else
                    {
                        // One of the pairs is still missing, so the chunk is added and the next
                        // call checks again.
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // Same frame layout, length limit and cutting as the case above, with two
                // differences: the setting value that skips the stability check is "2", and the
                // parsed number is used without any unit conversion.
                case "耀华":
                    if (WeightBuffer.Length >= 50)
                    {
                        WeightBuffer = "";//电子秤数据过长，人工异常
                        return e;
                    }
                    startIndex3 = WeightBuffer.IndexOf(b4a2.ToString() + b4a1.ToString());
                    startIndex = WeightBuffer.IndexOf(i2.ToString() + i3.ToString());
                    if (startIndex >= 0 && startIndex3 >= 0)
                    {
                        if (WeightBuffer.Length - startIndex3 - 3 >= 7)
                        {
                            myString = WeightBuffer.Substring(startIndex3 + 3, 7);
                            // Mode "2" accepts every reading; other modes need an 'S' somewhere in
                            // the buffer.
                            if (P_COM.GetWeightStabilizeMode == "2")
                            {
                                stable = true;
                            }
                            else if (WeightBuffer.IndexOf('S') >= 0)
                            {
                                stable = true;
                            }
                            else
                            {
                                stable = false;
                            }
                            Log4NetService.NotesToFile3("称重值：" + myString, P_COM.ElecComLog);
                            if (decimal.TryParse(myString, out temweight16))
                            {
                                // Only a stable reading sets weight and result 1; either way the
                                // buffer is emptied once a number has been parsed.
                                if (stable)
                                {
                                    weight = temweight16;
                                    e = 1;
                                    WeightBuffer = "";
                                }
                                else
                                {
                                    WeightBuffer = "";
                                }
                            }
                            else
                            {
                                WeightBuffer = "";
                                weight = 0;
                            }
                        }
                        else
                        {
                            // Not enough characters after the start pair yet, so the chunk is
                            // appended.
                            WeightBuffer = WeightBuffer + balanceinput;
                        }
                    }
                    else
                    {
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // Frames here are fixed at 16 characters and end with CR LF. Parsing waits until
                // the buffer holds the pair and at least 16 characters, then reads the first 16
                // characters from the start of the buffer, not from the pair.
                case "XS": //XS-205电子秤对接程序
                    if (WeightBuffer.IndexOf(stxCR.ToString() + stxLF.ToString()) >= 0 && WeightBuffer.Length >= 16)
                    {
                        if (P_COM.GetWeightStabilizeMode == "1")
                        {
                            stable = true;
                        }
                        else
                        {
                            stable = true;
                        }
                        if (stable)
                        {
                            // Holds the character in front of the digits; it starts as "×" and is
                            // overwritten once the field is cut.
                            string jidian = "×";
                            myString = WeightBuffer.Substring(0, 16);
                            if (!string.IsNullOrWhiteSpace(myString))
                            {
                                // Indexes 6 to 13 of the frame hold one sign character followed by
                                // a seven-character number; a frame with "×" at index 6 and
                                // "0012.50" at indexes 7 to 13 gives 12.50 and result 1.
                                myString = myString.Substring(6, 8);
                                jidian = myString.Substring(0, 1);
                                myString = myString.Substring(1, 7);
                                if (myString.Length == 7 && jidian == "×" && decimal.TryParse(myString, out temweight16))
                                {
                                    weight = temweight16;
                                    e = 1;
                                }
                                else
                                {
                                    // Any other leading character, or a number that fails to
                                    // parse, sets weight to the negated parsed value (0 if parsing
                                    // failed) while the result stays 0.
                                    decimal.TryParse(myString, out temweight16);
                                    weight = 0-temweight16;
                                    e = 0;
                                }
                            }
                        }
                        // Once the end condition is met the buffer is always emptied, whether or
                        // not a value was accepted.
                        WeightBuffer = "";
                    }
                    else
                    {
                        WeightBuffer = WeightBuffer + balanceinput;
                        // Each partial chunk is logged together with the whole buffer collected so
                        // far.
                        Log4NetService.NotesToFile3("西屯3-" + WeightBuffer.ToString(), P_COM.ElecComLog);
                    }
                    break;
                // A single \x02 marks the start of the field; the five characters after it are
                // divided by 1000, so "12345" yields 12.345.
                case "华兴":
                    if (WeightBuffer.Length >= 50)
                    {
                        WeightBuffer = "";//电子秤数据过长，人工异常
                        return e;
                    }
                    startIndex3 = WeightBuffer.IndexOf('\x02');
                    if (startIndex3 >= 0)
                    {
                        // The whole buffer is logged on every call that sees a marker, including
                        // calls still waiting for digits.
                        Log4NetService.NotesToFile3("所有称重数据：" + WeightBuffer, P_COM.ElecComLog);
                        // Five characters must follow the marker: with the marker at index 0 and a
                        // buffer length of 6, the check gives 6 - 0 - 1 = 5.
                        if (WeightBuffer.Length - startIndex3 - 1 >= 5)
                        {
                            myString = WeightBuffer.Substring(startIndex3 + 1, 5);
                            Log4NetService.NotesToFile2("称重数据：" + myString);
                            if (decimal.TryParse(myString, out temweight16))
                            {
                                weight = temweight16 / 1000;
                                e = 1;
                                WeightBuffer = "";
                            }
                            else
                            {
                                // Unparsable text empties the buffer and returns 0.
                                WeightBuffer = "";
                            }
                        }
                        else
                        {
                            // Marker seen but the field is still short, so the chunk is appended.
                            WeightBuffer += balanceinput;
                        }
                    }
                    else
                    {
                        // IndexOf gives -1 when the chunk has no \x02 and 0 when the chunk starts
                        // with one; in both cases a \x02 is appended to the end of the chunk, so
                        // the buffer then holds a marker and digits arriving in later chunks
                        // follow it.
                        if (balanceinput.IndexOf('\x02') <= 0)
                        {
                            balanceinput += "\x02";//兼容友声大法
                        }
                        WeightBuffer += balanceinput;
                    }
                    break;
                // Same scheme as the case above but keyed on \x04, with seven characters taken and
                // used without division; for example "0012.50" gives 12.50.
                case "凯丰":
                    if (WeightBuffer.Length >= 50)
                    {
                        WeightBuffer = "";//电子秤数据过长，人工异常
                        return e;
                    }
                    startIndex3 = WeightBuffer.IndexOf('\x04');
                    if (startIndex3 >= 0)
                    {
                        Log4NetService.NotesToFile3("所有称重数据：" + WeightBuffer, P_COM.ElecComLog);
                        // Seven characters must follow the \x04 marker before parsing is
                        // attempted.
                        if (WeightBuffer.Length - startIndex3 - 1 >= 7)
                        {
                            myString = WeightBuffer.Substring(startIndex3 + 1, 7);
                            Log4NetService.NotesToFile2("称重数据：" + myString);
                            if (decimal.TryParse(myString, out temweight16))
                            {
                                weight = temweight16;
                                e = 1;
                                WeightBuffer = "";
                            }
                            else
                            {
                                WeightBuffer = "";
                            }
                        }
                        else
                        {
                            WeightBuffer += balanceinput;
                        }
                    }
                    else
                    {
                        // A \x04 is appended to any chunk that has none after its first character,
                        // so later chunks are read as the field after it.
                        if (balanceinput.IndexOf('\x04') <= 0)
                        {
                            balanceinput += "\x04";//兼容友声大法
                        }
                        WeightBuffer += balanceinput;
                    }
                    break;
                // Works on the current chunk alone and never uses WeightBuffer: a decimal point is
                // inserted before the last three characters, so "12345" becomes "12.345".
                case "友声":
                    balanceinput = balanceinput.PadLeft(3, '0');
                    myString = balanceinput.Substring(0, balanceinput.Length - 3) + "." + balanceinput.Substring(balanceinput.Length - 3);
                    Log4NetService.NotesToFile2("称重数据：" + myString);
                    if (decimal.TryParse(myString, out temweight16))
                    {
                        weight = temweight16;
                        e = 1;
                    }
                    else
                    {
                        // Text that still does not parse returns 1 with weight 0, so callers see a
                        // zero reading rather than no reading.
                        weight = 0;
                        e = 1;
                    }
                    break;
                case "裕依达":
                    // The buffer restarts from the current chunk when it already held an 'S';
                    // otherwise the chunk is appended.
                    startIndex3 = WeightBuffer.IndexOf(stxS);
                    if (startIndex3 >= 0)
                    {
                        WeightBuffer = balanceinput;
                    }
                    else
                    {
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    // A frame is read only when both an 'S' and a space are present in the buffer.
                    if (WeightBuffer.IndexOf(stxS) >= 0 && WeightBuffer.IndexOf(stxSpeSpe) >= 0)
                    {
                        startIndex = WeightBuffer.IndexOf(stxS);
                        // The 12-character minimum counts the whole buffer, and eight characters
                        // must also start at the 'S'; other buffers are emptied rather than kept.
                        if (WeightBuffer.Length >= 12 && WeightBuffer.Length - startIndex >= 8)
                        {
                            //S S      +0  2 5     g  03020 f
                            myString = WeightBuffer.Substring(startIndex + 3, 5);
                            // Five characters starting three past the 'S' are parsed as they are;
                            // success gives result 1 and an empty buffer.
                            if (decimal.TryParse(myString, out temweight16))
                            {
                                weight = temweight16;
                                e = 1;
                                WeightBuffer = "";
                            }
                            else
                            {
                                WeightBuffer = "";
                            }
                        }
                        else
                        {
                            WeightBuffer = "";
                        }
                    }
                    break;
                // A \x08 marks the start of the field; the five characters after it are divided by
                // 1000, so "00500" gives 0.5.
                case "京通":
                    if (WeightBuffer.Length >= 50)
                    {
                        WeightBuffer = "";//电子秤数据过长，人工异常
                        return e;
                    }
                    startIndex = WeightBuffer.IndexOf('\x08');
                    if (startIndex >= 0)
                    {
                        Log4NetService.NotesToFile3("所有称重数据：" + WeightBuffer, P_COM.ElecComLog);
                        if (WeightBuffer.Length - startIndex - 1 >= 5)
                        {
                            myString = WeightBuffer.Substring(startIndex + 1, 5);
                            Log4NetService.NotesToFile2("称重数据：" + myString);
                            if (decimal.TryParse(myString, out temweight16))
                            {
                                weight = temweight16 / 1000;
                                e = 1;
                                WeightBuffer = "";
                            }
                            else
                            {
                                WeightBuffer = "";
                            }
                        }
                        else
                        {
                            WeightBuffer = WeightBuffer + balanceinput;
                        }
                    }
                    else
                    {
                        // A chunk with no \x08 after its first character gets one appended, so the
                        // buffer gains a marker for the digits that arrive later.
                        if (balanceinput.IndexOf('\x08') <= 0)
                        {
                            balanceinput = balanceinput + "\x08";
                        }
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // The eight characters after the \x02 marker are cut once the check finds that
                // many after it. A parsed value is divided by 100.
                case "双杰A":
                    if (WeightBuffer.Length >= 50)
                    {
                        WeightBuffer = "";
                        return e;
                    }
                    startIndex3 = WeightBuffer.IndexOf('\x02');
                    if (startIndex3 >= 0)
                    {
                        if (WeightBuffer.Length - startIndex3 - 1 >= 8)
                        {
                            myString = WeightBuffer.Substring(startIndex3 + 1, 8);
                            Log4NetService.NotesToFile3("称重数据：" + myString, P_COM.ElecComLog);
                            if (decimal.TryParse(myString, out temweight16))
                            {
                                weight = temweight16 / 100;
                                e = 1;
                                WeightBuffer = "";
                            }
                            else
                            {
                                // Here and in several later cases a failed parse still returns 1
                                // with weight 0 and an empty buffer.
                                weight = 0;
                                e = 1;
                                WeightBuffer = "";
                            }
                        }
                        else
                        {
                            WeightBuffer = WeightBuffer + balanceinput;
                        }
                    }
                    else
                    {
                        if (balanceinput.IndexOf('\x02') <= 0)
                        {
                            balanceinput = balanceinput + "\x02";
                        }
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // Six characters after \x02 are divided by 1000, so "012500" gives 12.5.
                case "熊猫牌24V":
                    if (WeightBuffer.Length >= 50)
                    {
                        WeightBuffer = "";
                        return e;
                    }
                    startIndex3 = WeightBuffer.IndexOf('\x02');
                    if (startIndex3 >= 0)
                    {
                        if (WeightBuffer.Length - startIndex3 - 1 >= 6)
                        {
                            myString = WeightBuffer.Substring(startIndex3 + 1, 6);
                            Log4NetService.NotesToFile3("称重数据：" + myString, P_COM.ElecComLog);
                            if (decimal.TryParse(myString, out temweight16))
                            {
                                weight = temweight16 / 1000;
                                e = 1;
                                WeightBuffer = "";
                            }
                            else
                            {
                                weight = 0;
                                e = 1;
                                WeightBuffer = "";
                            }
                        }
                        else
                        {
                            WeightBuffer = WeightBuffer + balanceinput;
                        }
                    }
                    else
                    {
                        if (balanceinput.IndexOf('\x02') <= 0)
                        {
                            balanceinput = balanceinput + "\x02";
                        }
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // Same as the case above except the divisor is 100, so "012500" gives 125.
                case "熊猫牌12V":
                    if (WeightBuffer.Length >= 50)
                    {
                        WeightBuffer = "";
                        return e;
                    }
                    startIndex3 = WeightBuffer.IndexOf('\x02');
                    if (startIndex3 >= 0)
                    {
                        if (WeightBuffer.Length - startIndex3 - 1 >= 6)
                        {
                            myString = WeightBuffer.Substring(startIndex3 + 1, 6);
                            Log4NetService.NotesToFile3("称重数据：" + myString, P_COM.ElecComLog);
                            if (decimal.TryParse(myString, out temweight16))
                            {
                                weight = temweight16 / 100;
                                e = 1;
                                WeightBuffer = "";
                            }
                            else
                            {
                                weight = 0;
                                e = 1;
                                WeightBuffer = "";
                            }
                        }
                        else
                        {
                            WeightBuffer = WeightBuffer + balanceinput;
                        }
                    }
                    else
                    {
                        if (balanceinput.IndexOf('\x02') <= 0)
                        {
                            balanceinput = balanceinput + "\x02";
                        }
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // An overlong buffer is emptied, but unlike the other cases processing continues
                // with this call's chunk. An empty buffer takes the chunk directly.
                case "A铭琦":
                    if (WeightBuffer.Length >= 50)
                    {
                        WeightBuffer = "";
                    }
                    bool bufferWasEmpty = string.IsNullOrWhiteSpace(WeightBuffer);
                    if (bufferWasEmpty)
                    {
                        WeightBuffer = balanceinput;
                    }
                    // Once a '+' appears anywhere in the buffer, everything from index 2 on is
                    // parsed and divided by 100; for example "+ 1250" gives "1250" and 12.50.
                    if (WeightBuffer.IndexOf('+') >= 0)
                    {
                        myString = WeightBuffer.Substring(2);
                        Log4NetService.NotesToFile3("称重数据：" + myString, P_COM.ElecComLog);
                        if (decimal.TryParse(myString, out temweight16))
                        {
                            weight = temweight16 / 100;
                            e = 1;
                            WeightBuffer = "";
                        }
                        else
                        {
                            weight = 0;
                            e = 1;
                            WeightBuffer = "";
                        }
                    }
                    else
                    {
                        // Without a '+', an '=' is appended to a chunk that has none after its
                        // first character, and the chunk is then buffered.
                        if (balanceinput.IndexOf('=') <= 0)
                        {
                            balanceinput = balanceinput + "=";
                        }
                        WeightBuffer = (bufferWasEmpty ? "" : WeightBuffer) + balanceinput;
                    }
                    break;
                // A \x08 marker with five characters after it, divided by 1000; for example
                // "01250" gives 1.25.
                case "铭琦":
                    if (WeightBuffer.Length >= 50)
                    {
                        WeightBuffer = "";
                        return e;
                    }
                    startIndex3 = WeightBuffer.IndexOf('\x08');
                    if (startIndex3 >= 0)
                    {
                        if (WeightBuffer.Length - startIndex3 - 1 >= 5)
                        {
                            myString = WeightBuffer.Substring(startIndex3 + 1, 5);
                            Log4NetService.NotesToFile3("称重数据：" + myString, P_COM.ElecComLog);
                            if (decimal.TryParse(myString, out temweight16))
                            {
                                weight = temweight16 / 1000;
                                e = 1;
                                WeightBuffer = "";
                            }
                            else
                            {
                                weight = 0;
                                e = 1;
                                WeightBuffer = "";
                            }
                        }
                        else
                        {
                            WeightBuffer = WeightBuffer + balanceinput;
                        }
                    }
                    else
                    {
                        if (balanceinput.IndexOf('\x08') <= 0)
                        {
                            balanceinput = balanceinput + "\x08";
                        }
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // A \x18 marker with six characters after it, divided by 1000; the marker appended
                // to chunks further down is the same \x18 that is searched for here.
                case "瑞典":
                    if (WeightBuffer.Length >= 50)
                    {
                        WeightBuffer = "";
                        return e;
                    }
                    startIndex3 = WeightBuffer.IndexOf('\x18');
                    if (startIndex3 >= 0)
                    {
                        if (WeightBuffer.Length - startIndex3 - 1 >= 6)
                        {
                            myString = WeightBuffer.Substring(startIndex3 + 1, 6);
                            Log4NetService.NotesToFile3("称重数据：" + myString, P_COM.ElecComLog);
                            if (decimal.TryParse(myString, out temweight16))
                            {
                                weight = temweight16 / 1000;
                                e = 1;
                                WeightBuffer = "";
                            }
                            else
                            {
                                weight = 0;
                                e = 1;
                                WeightBuffer = "";
                            }
                        }
                        else
                        {
                            WeightBuffer = WeightBuffer + balanceinput;
                        }
                    }
                    else
                    {
                        if (balanceinput.IndexOf('\x18') <= 0)
                        {
                            balanceinput = balanceinput + "\x18";
                        }
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // Seven characters are cut after the \x08 marker once seven or more
                // characters follow it; the parsed value is divided by 1000.
                case "汉信BC-8Dz":
                    if (WeightBuffer.Length >= 50)
                    {
                        WeightBuffer = "";//电子秤数据过长，人工异常
                        return e;
                    }
                    startIndex3 = WeightBuffer.IndexOf('\x08');
                    if (startIndex3 >= 0)
                    {
                        if (WeightBuffer.Length - startIndex3 - 1 >= 7)
                        {
                            myString = WeightBuffer.Substring(startIndex3 + 1, 7);
                            Log4NetService.NotesToFile3("称重数据：" + myString, P_COM.ElecComLog);
                            if (decimal.TryParse(myString, out temweight16))
                            {
                                weight = temweight16 / 1000;
                                e = 1;
                                WeightBuffer = "";
                            }
                            else
                            {
                                weight = 0;
                                e = 1;
                                WeightBuffer = "";
                            }
                        }
                        else
                        {
                            WeightBuffer = WeightBuffer + balanceinput;
                        }
                    }
                    else
                    {
                        if (balanceinput.IndexOf('\x08') <= 0)
                        {
                            balanceinput = balanceinput + "\x08";
                        }
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // WeightBuffer is replaced by the current chunk on every call, so this case works
                // on single chunks. With a \x08 present, the text before the first CR is tried
                // first and, if that fails, the first seven characters; both are divided by 1000.
                case "大昌华嘉":
                    if (WeightBuffer.Length >= 50)
                    {
                        WeightBuffer = "";//电子秤数据过长，人工异常
                    }
                    WeightBuffer = balanceinput;
                    if (WeightBuffer.IndexOf('\x08') >= 0)
                    {
                        startIndex3 = WeightBuffer.IndexOf('\r');
                        if (startIndex3 < 0)
                        {
                            // No CR yet: return 0 and keep the chunk as the buffer.
                            break;
                        }
                        myString = WeightBuffer.Substring(0, startIndex3);
                        Log4NetService.NotesToFile3("称重数据：" + myString, P_COM.ElecComLog);
                        if (decimal.TryParse(myString, out temweight16))
                        {
                            weight = temweight16 / 1000;
                            e = 1;
                            WeightBuffer = "";
                            break;
                        }
                        // Fewer than seven characters: return 0 without trying the fallback.
                        if (WeightBuffer.Length < 7)
                        {
                            break;
                        }
                        myString = WeightBuffer.Substring(0, 7);
                        Log4NetService.NotesToFile3("称重数据：" + myString, P_COM.ElecComLog);
                        if (decimal.TryParse(myString, out temweight16))
                        {
                            weight = temweight16 / 1000;
                            e = 1;
                            WeightBuffer = "";
                        }
                        else
                        {
                            // A failed fallback parse returns 1 with weight 0.
                            weight = 0;
                            e = 1;
                            WeightBuffer = "";
                        }
                    }
                    else
                    {
                        if (balanceinput.IndexOf('\x08') <= 0)
                        {
                            balanceinput = balanceinput + "\x08";
                        }
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // Works on the current chunk alone and needs a '.'. The text is rebuilt as
                // everything before the point, the point, and exactly three characters after it,
                // so "0012.3456" becomes "0012.345".
                case "大陆":
                    startIndex3 = balanceinput.IndexOf(".");
                    if (startIndex3 < 0)
                    {
                        break;
                    }
                    balanceinput = balanceinput.Substring(0, startIndex3) + "." + balanceinput.Substring(startIndex3 + 1, 3);
                    Log4NetService.NotesToFile2("称重数据：" + balanceinput);
                    // Leading zeros are stripped one at a time, stopping at a zero that sits right
                    // before the point: "0012.345" becomes "12.345" and "000.500" becomes "0.500".
                    while (balanceinput.Substring(0, 1) == "0")
                    {
                        if (balanceinput.Substring(1, 1) == ".")
                        {
                            break;
                        }
                        balanceinput = balanceinput.Substring(1);
                    }
                    myString = balanceinput;
                    Log4NetService.NotesToFile2("称重数据：" + myString);
                    // A parse failure leaves result 0; WeightBuffer is not touched in this case.
                    if (decimal.TryParse(myString, out temweight16))
                    {
                        weight = temweight16;
                        e = 1;
                    }
                    break;
                // Needs a '-' anywhere in the chunk. Characters 1 to 7 are trimmed and reversed,
                // and the character at index 7 is placed in front of them before parsing.
                case "大正":
                    startIndex3 = balanceinput.IndexOf('-');
                    if (startIndex3 < 0)
                    {
                        break;
                    }
                    char[] digits = balanceinput.Substring(1, 7).Trim().ToCharArray();
                    Array.Reverse(digits);
                    myString = new string(digits);
                    myString = balanceinput.Substring(7, 1) + myString;
                    Log4NetService.NotesToFile2("称重数据：" + myString);
                    if (decimal.TryParse(myString, out temweight16))
                    {
                        weight = temweight16;
                        e = 1;
                    }
                    break;
                case "思计硕":
                    startIndex3 = balanceinput.IndexOf('-');
                    if (startIndex3 >= 0 && balanceinput.Length - startIndex3 - 1 >= 8)
                    {
                        // The eight characters after the first '-' are reversed. A leading '-'
                        // after reversal makes the weight negative, and the first character is
                        // then dropped. Example: "00.25000" reverses to "00052.00", starts with
                        // '0' so the sign stays positive, and "0052.00" parses to 52.00.
                        myString = balanceinput.Substring(startIndex3 + 1, 8);
                        char[] oArray;
                        oArray = myString.ToCharArray();
                        Array.Reverse(oArray);
                        myString = new string(oArray);
                        Log4NetService.NotesToFile3("反转后称重数据：" + myString, P_COM.ElecComLog);
                        decimal i = 1;
                        if (myString.Substring(0, 1) == "-")
                        {
                            i = -1;
                        }
                        myString = myString.Substring(1);
                        if (decimal.TryParse(myString, out temweight16))
                        {
                            weight = temweight16 * i;
                            e = 1;
                        }
                    }
                    // The buffer is set to this chunk whatever the outcome.
                    WeightBuffer = balanceinput;
                    break;
                // Frames start with LF CR; the last such pair in the buffer is used, so a newer
                // frame wins over an older one.
                case "计诚":
                    if (WeightBuffer.Length >= 50)
                    {
                        WeightBuffer = "";//电子秤数据过长，人工异常
                        return e;
                    }
                    startIndex3 = WeightBuffer.LastIndexOf(stxLF.ToString() + stxCR.ToString());
                    if (startIndex3 >= 0)
                    {
                        // Eight characters from the pair cover the two pair characters plus six
                        // digits: "\n\r012345" gives 12.345 after dividing by 1000 and rounding to
                        // three places.
                        if (WeightBuffer.Length - startIndex3 >= 8)
                        {
                            myString = WeightBuffer.Substring(startIndex3 + 2, 6);
                            Log4NetService.NotesToFile3("计诚称重数据：" + myString, P_COM.ElecComLog);
                            if (decimal.TryParse(myString, out temweight16))
                            {
                                weight = Math.Round(temweight16 / 1000, 3);
                                e = 1;
                                WeightBuffer = "";
                            }
                            else
                            {
                                WeightBuffer = "";
                                // A parse failure also goes to the general log together with the
                                // rejected text.
                                Log4NetService.NotesToFile("称重数据错误：" + myString);
                            }
                        }
                        else
                        {
                            WeightBuffer = WeightBuffer + balanceinput;
                        }
                    }
                    else
                    {
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                case "酷势1":
                    if (WeightBuffer.Length >= 50)
                    {
                        WeightBuffer = "";//电子秤数据过长，人工异常
                        return e;
                    }
                    // Waits for a chunk containing LF CR, appends it, and reads the eight
                    // characters after the first LF CR in the whole buffer.
                    if (balanceinput.IndexOf(stxLF.ToString() + stxCR.ToString()) >= 0)
                    {
                        WeightBuffer = WeightBuffer + balanceinput;
                        startIndex3 = WeightBuffer.IndexOf(stxLF.ToString() + stxCR.ToString());
                        if (WeightBuffer.Length - startIndex3 - 2 < 8)
                        {
                            break;
                        }
                        myString = WeightBuffer.Substring(startIndex3 + 2, 8);
                        Log4NetService.NotesToFile3("称重数据：" + myString, P_COM.ElecComLog);
                        if (decimal.TryParse(myString, out temweight16))
                        {
                            // When WeightUnit is "克" or "G" the number is divided by 1000 and
                            // rounded to three places, so "00012345" gives 12.345.
                            if (P_COM.WeightUnit == "克" || P_COM.WeightUnit == "G")
                            {
                                temweight16 = Math.Round(temweight16 / 1000, 3);
                            }
                            weight = temweight16;
                            e = 1;
                            WeightBuffer = "";
                        }
                    }
                    else
                    {
                        // A chunk without the pair is appended. After a failed parse the buffer is
                        // also kept, so it grows until the 50-character limit empties it.
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // Same trigger as the case above but with no length limit; the first four
                // characters of the buffer are parsed, so "1250" gives 1250, or 1.25 with a gram
                // WeightUnit.
                case "蜂贝":
                    if (balanceinput.IndexOf(stxLF.ToString() + stxCR.ToString()) >= 0)
                    {
                        WeightBuffer = WeightBuffer + balanceinput;
                        myString = WeightBuffer.Substring(0, 4);
                        Log4NetService.NotesToFile2("称重数据：" + myString);
                        if (decimal.TryParse(myString, out temweight16))
                        {
                            if (P_COM.WeightUnit == "克" || P_COM.WeightUnit == "G")
                            {
                                temweight16 = Math.Round(temweight16 / 1000, 3);
                            }
                            weight = temweight16;
                            e = 1;
                            WeightBuffer = "";
                        }
                        else
                        {
                            WeightBuffer = "";
                        }
                    }
                    else
                    {
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // Same as the case above with five characters, so "12500" gives 12500, or 12.5
                // with a gram WeightUnit.
                case "大富":
                    if (balanceinput.IndexOf(stxLF.ToString() + stxCR.ToString()) >= 0)
                    {
                        WeightBuffer = WeightBuffer + balanceinput;
                        myString = WeightBuffer.Substring(0, 5);
                        Log4NetService.NotesToFile2("称重数据：" + myString);
                        if (decimal.TryParse(myString, out temweight16))
                        {
                            if (P_COM.WeightUnit == "克" || P_COM.WeightUnit == "G")
                            {
                                temweight16 = Math.Round(temweight16 / 1000, 3);
                            }
                            weight = temweight16;
                            e = 1;
                            WeightBuffer = "";
                        }
                        else
                        {
                            WeightBuffer = "";
                        }
                    }
                    else
                    {
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // Works on the current chunk: a 'g' must appear after index 0. The characters from
                // index 1 up to the 'g' are joined with the three characters after it, so
                // "+12g345" becomes "12345".
                case "士林":
                    startIndex3 = balanceinput.IndexOf('g');
                    // No 'g', or a 'g' as the first character, returns 0 at once.
                    if (startIndex3 <= 0)
                    {
                        return e;
                    }
                    myString = balanceinput.Substring(1, startIndex3 - 1);
                    myString = myString + balanceinput.Substring(startIndex3 + 1, 3);
                    Log4NetService.NotesToFile2("称重数据：" + myString);
                    if (decimal.TryParse(myString, out temweight16))
                    {
                        weight = temweight16;
                        e = 1;
                        break;
                    }
                    else
                    {
                        break;
                    }
                case "凯士威电子秤(佳能条码A9)":
                    // The frame starts at the first 'S', or at \x06 when no 'S' is found and
                    // WeightAuto contains "ACK".
                    startIndex3 = balanceinput.IndexOf("S");
                    if (startIndex3 < 0 && P_COM.WeightAuto.Contains("ACK"))
                    {
                        startIndex3 = balanceinput.IndexOf("\x06");
                    }
                    if (startIndex3 < 0)
                    {
                        break;
                    }
                    myString = balanceinput.Substring(startIndex3);
                    if (string.IsNullOrWhiteSpace(myString) || myString.Length < 14)
                    {
                        break;
                    }
                    // Eight characters from index 6 of the frame are parsed; only a full
                    // eight-character field that parses is accepted, and the buffer is never used
                    // here.
                    myString = myString.Substring(6, 8);
                    Log4NetService.NotesToFile2("称重数据：" + myString);
                    if (myString.Length != 8 || !decimal.TryParse(myString, out temweight16))
                    {
                        break;
                    }
                    weight = temweight16;
                    e = 1;
                    break;
                // Waits for an 'S' or \x06 and at least 11 characters in the buffer, then parses
                // six characters from index 4 of the first 11 when the stable flag is present.
                case "XS205":
                    if ((WeightBuffer.IndexOf(stxS.ToString()) >= 0 || WeightBuffer.IndexOf('\x06') >= 0) && WeightBuffer.Length >= 11)
                    {
                        if (P_COM.GetWeightStabilizeMode == "1")
                        {
                            startIndex3 = WeightBuffer.IndexOf('S');
                            if (startIndex3 < 0)
                            {
                                startIndex3 = WeightBuffer.IndexOf('\x06');
                            }
                            if (startIndex3 >= 0)
                            {
                                stable = true;
                            }
                            else
                            {
                                stable = false;
                            }
                        }
                        else
                        {
                            startIndex3 = WeightBuffer.IndexOf('S');
                            if (startIndex3 >= 0)
                            {
                                stable = true;
                            }
                            else
                            {
                                stable = false;
                            }
                        }
                        if (stable)
                        {
                            myString = WeightBuffer.Substring(0, 11);
                            if (!string.IsNullOrWhiteSpace(myString))
                            {
                                myString = myString.Substring(4, 6);
                                if (myString.Length == 6 && decimal.TryParse(myString, out temweight16))
                                {
                                    weight = temweight16;
                                    e = 1;
                                    SeviceLayer.Log4NetService.NotesToFile3("模拟电子秤-结果：" + weight.ToString(), P_COM.ElecComLog);
                                }
                            }
                        }
                        // The buffer is emptied after each complete frame whether or not a value
                        // was accepted.
                        WeightBuffer = "";
                    }
                    else
                    {
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // Needs an 'S' or \x06 and at least 19 buffered characters; eight characters from
                // index 6 of the first 17 are parsed.
                case "A9Zi":
                    if ((WeightBuffer.IndexOf(stxS.ToString()) >= 0 || WeightBuffer.IndexOf('\x06') >= 0) && WeightBuffer.Length >= 19)
                    {
                        if (P_COM.GetWeightStabilizeMode == "1")
                        {
                            //S_S,+,00000091,g,9f
                            startIndex3 = WeightBuffer.IndexOf('S');
                            if (startIndex3 < 0)
                            {
                                startIndex3 = WeightBuffer.IndexOf('\x06');
                            }
                            if (startIndex3 >= 0)
                            {
                                stable = true;
                            }
                            else
                            {
                                stable = false;
                            }
                        }
                        else
                        {
                            startIndex3 = WeightBuffer.IndexOf('S');
                            if (startIndex3 >= 0)
                            {
                                stable = true;
                            }
                            else
                            {
                                stable = false;
                            }
                        }
                        if (stable)
                        {
                            myString = WeightBuffer.Substring(0, 17);
                            if (!string.IsNullOrWhiteSpace(myString))
                            {
                                // With the sample frame above, indexes 6 to 13 are "00000091",
                                // which gives 91.
                                myString = myString.Substring(6, 8);
                                if (myString.Length >= 6 && decimal.TryParse(myString, out temweight16))
                                {
                                    weight = temweight16;
                                    e = 1;
                                    SeviceLayer.Log4NetService.NotesToFile3("A9Zi称重结果：" + weight.ToString(), P_COM.ElecComLog);
                                }
                            }
                        }
                        WeightBuffer = "";
                    }
                    else
                    {
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // Waits for a CR and 16 characters. Mode "1" treats \x06 or 'S' as stable and
                // other modes only \x06; a stable frame yields seven characters from index 6.
                case "XS-205":
                    if (WeightBuffer.IndexOf(stxCR.ToString()) >= 0 && WeightBuffer.Length >= 16)
                    {
                        Log4NetService.NotesToFile3("所有称重数据：" + WeightBuffer, P_COM.ElecComLog);
                        if (P_COM.GetWeightStabilizeMode == "1")
                        {
                            startIndex3 = WeightBuffer.IndexOf('\x06');
                            if (startIndex3 < 0)
                            {
                                startIndex3 = WeightBuffer.IndexOf('S');
                            }
                            if (startIndex3 >= 0)
                            {
                                stable = true;
                            }
                            else
                            {
                                stable = false;
                            }
                        }
                        else
                        {
                            startIndex3 = WeightBuffer.IndexOf('\x06');
                            if (startIndex3 >= 0)
                            {
                                stable = true;
                            }
                            else
                            {
                                stable = false;
                            }
                        }
                        if (stable)
                        {
                            myString = WeightBuffer.Substring(0, 16);
                            if (!string.IsNullOrWhiteSpace(myString))
                            {
                                myString = myString.Substring(6, 7);
                                if (myString.Length == 7 && decimal.TryParse(myString, out temweight16))
                                {
                                    weight = temweight16;
                                    e = 1;
                                }
                            }
                        }
                        WeightBuffer = "";
                    }
                    else
                    {
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // Like the case above but needs CR LF and 18 characters, and reads eight
                // characters from index 6 of the first 16.
                case "XS-2051":
                    if (WeightBuffer.IndexOf(stxCR.ToString() + stxLF.ToString()) >= 0 && WeightBuffer.Length >= 18)
                    {
                        if (P_COM.GetWeightStabilizeMode == "1")
                        {
                            startIndex3 = WeightBuffer.IndexOf('\x06');
                            if (startIndex3 < 0)
                            {
                                startIndex3 = WeightBuffer.IndexOf('S');
                            }
                            if (startIndex3 >= 0)
                            {
                                stable = true;
                            }
                            else
                            {
                                stable = false;
                            }
                        }
                        else
                        {
                            startIndex3 = WeightBuffer.IndexOf('\x06');
                            if (startIndex3 >= 0)
                            {
                                stable = true;
                            }
                            else
                            {
                                stable = false;
                            }
                        }
                        if (stable)
                        {
                            myString = WeightBuffer.Substring(0, 16);
                            if (!string.IsNullOrWhiteSpace(myString))
                            {
                                myString = myString.Substring(6, 8);
                                if (myString.Length == 8 && decimal.TryParse(myString, out temweight16))
                                {
                                    weight = temweight16;
                                    e = 1;
                                }
                            }
                        }
                        WeightBuffer = "";
                    }
                    else
                    {
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // Works on the current chunk, which must contain \x02 and \x03. The text after the
                // first \x02 is split on commas and the first field is parsed, so
                // "\x0212.50,kg\x03" gives 12.50.
                case "HLY":
                    startIndex3 = balanceinput.IndexOf(b4a1.ToString());
                    if (startIndex3 < 0 || balanceinput.IndexOf(i2.ToString()) < 0)
                        return e;
                    myString = balanceinput.Substring(startIndex3 + 1);
                    string[] sArr = myString.Split(new char[] { ',' });
                    if (sArr.Length == 0)
                    {
                        return e;
                    }
                    myString = sArr[0];
                    Log4NetService.NotesToFile2("称重数据：" + myString);
                    if (!decimal.TryParse(myString, out temweight16))
                    {
                        return e;
                    }
                    weight = temweight16;
                    e = 1;
                    // Success also empties WeightBuffer.
                    WeightBuffer = "";
                    break;
                // Seven characters after the first \x02 are trimmed and divided by 1000, so
                // "0012345" gives 12.345.
                case "PTION":
                    Log4NetService.NotesToFile3("所有称重数据：" + balanceinput, P_COM.ElecComLog);
                    startIndex3 = balanceinput.IndexOf(b4a1.ToString());
                    if (startIndex3 < 0)
                    {
                        return e;
                    }
                    try
                    {
                        myString = balanceinput.Substring(startIndex3 + 1, 7).Trim();
                    }
                    catch
                    {
                        // If fewer than seven characters follow the marker, Substring throws and a
                        // zero string is parsed instead, so the call returns 1 with weight 0.
                        myString = "000.000";
                    }
                    if (!decimal.TryParse(myString, out temweight16))
                    {
                        return e;
                    }
                    weight = temweight16 / 1000;
                    e = 1;
                    WeightBuffer = "";
                    break;
                // A \x03 in the chunk ends a frame: the chunk is appended and the five characters
                // at index 6 of the combined buffer are divided by 1000.
                case "MC/AASSII":
                    startIndex3 = balanceinput.IndexOf(i2.ToString());
                    if (startIndex3 >= 0)
                    {
                        WeightBuffer = WeightBuffer + balanceinput;
                        myString = WeightBuffer.Length >= 11 ? WeightBuffer.Substring(6, 5) : "";
                        Log4NetService.NotesToFile3("称重数据：" + myString, P_COM.ElecComLog);
                        if (decimal.TryParse(myString, out temweight16))
                        {
                            weight = temweight16 / 1000;
                            e = 1;
                        }
                        // The buffer then keeps only what followed the \x03 in this chunk, which
                        // becomes the start of the next frame.
                        WeightBuffer = balanceinput.Substring(startIndex3 + 1);
                    }
                    else
                    {
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // Identical to the case above.
                case "07930703":
                    startIndex3 = balanceinput.IndexOf(i2.ToString());
                    if (startIndex3 >= 0)
                    {
                        WeightBuffer = WeightBuffer + balanceinput;
                        myString = WeightBuffer.Length >= 11 ? WeightBuffer.Substring(6, 5) : "";
                        Log4NetService.NotesToFile3("称重数据：" + myString, P_COM.ElecComLog);
                        if (decimal.TryParse(myString, out temweight16))
                        {
                            weight = temweight16 / 1000;
                            e = 1;
                        }
                        WeightBuffer = balanceinput.Substring(startIndex3 + 1);
                    }
                    else
                    {
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // Like the case above, but a value is read only when index 4 of the current chunk
                // is "1", and it is used without division.
                case "0792A3":
                    startIndex3 = balanceinput.IndexOf(i2.ToString());
                    if (startIndex3 >= 0)
                    {
                        WeightBuffer = WeightBuffer + balanceinput;
                        if (balanceinput.Length > 4 && balanceinput.Substring(4, 1) == "1")
                        {
                            myString = WeightBuffer.Length >= 11 ? WeightBuffer.Substring(6, 5) : "";
                            Log4NetService.NotesToFile2("称重数据：" + myString);
                            if (decimal.TryParse(myString, out temweight16))
                            {
                                weight = temweight16;
                                e = 1;
                            }
                        }
                        WeightBuffer = balanceinput.Substring(startIndex3 + 1);
                    }
                    else
                    {
                        WeightBuffer = WeightBuffer + balanceinput;
                    }
                    break;
                // Works on the current chunk: it needs an 'S' and 10 characters, and the eight
                // characters from index 2 must parse; the buffer is always emptied afterwards.
                case "BeiJiCheng":
                    WeightBuffer = balanceinput;
                    startIndex3 = WeightBuffer.IndexOf(stxS.ToString());
                    if (startIndex3 >= 0 && WeightBuffer.Length >= 10)
                    {
                        myString = WeightBuffer.Substring(2, 8);
                        if (!string.IsNullOrWhiteSpace(myString) && myString.Length == 8 && decimal.TryParse(myString, out temweight16))
                        {
                            weight = temweight16;
                            e = 1;
                            SeviceLayer.Log4NetService.NotesToFile3("称重数据：" + weight.ToString(), P_COM.ElecComLog);
                        }
                    }
                    WeightBuffer = "";
                    break;
                // Same steps as the earlier \x02 case with seven characters and a divisor of 1000,
                // with a different zero string for the short-chunk fallback.
                case "MC/AASSII-8B2":
                    Log4NetService.NotesToFile3("所有称重数据：" + balanceinput, P_COM.ElecComLog);
                    startIndex3 = balanceinput.IndexOf(b4a1.ToString());
                    if (startIndex3 < 0)
                    {
                        return e;
                    }
                    try
                    {
                        myString = balanceinput.Substring(startIndex3 + 1, 7).Trim();
                    }
                    catch
                    {
                        myString = "0000.00";
                    }
                    if (!decimal.TryParse(myString, out temweight16))
                    {
                        return e;
                    }
                    weight = temweight16 / 1000;
                    e = 1;
                    WeightBuffer = "";
                    break;
                // Like the single-chunk 'S' case above but reads seven characters from index 2.
                case "07930701":
                    WeightBuffer = balanceinput;
                    startIndex3 = WeightBuffer.IndexOf(stxS.ToString());
                    if (startIndex3 >= 0 && WeightBuffer.Length >= 10)
                    {
                        myString = WeightBuffer.Substring(2, 7);
                        if (!string.IsNullOrWhiteSpace(myString) && myString.Length == 7 && decimal.TryParse(myString, out temweight16))
                        {
                            weight = temweight16;
                            e = 1;
                            SeviceLayer.Log4NetService.NotesToFile3("称重数据：" + weight.ToString(), P_COM.ElecComLog);
                        }
                    }
                    WeightBuffer = "";
                    break;
                // An unknown scale name reads nothing.
                default:
                    e = 0;
                    break;
            }
            return e;
        }
    }
}
