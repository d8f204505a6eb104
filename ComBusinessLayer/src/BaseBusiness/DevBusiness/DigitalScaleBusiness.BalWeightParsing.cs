/*
 * Turns chunks of serial-port text from an electronic scale into a decimal weight and a result
 * code, using the parsing rules of the scale model named in ElecName. Each call adds one
 * received chunk; many models keep unfinished text in the shared pendingData field so that a
 * frame split across several reads can be put back together on later calls. When a frame is
 * complete, the case cuts a fixed-position slice, checks a stability marker where ElecParam
 * asks for one, scales the number (often by 1000 or 100) and clears the buffer. The method returns
 * 1 only when a reading was accepted, and sets weight through the out parameter.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using Models;
using SeviceLayer;
using System;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Windows;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    /// <summary>
    /// 设备管理Business层
    /// </summary>
    public partial class DigitalScaleBusiness : IDigitalScaleBusiness
    {
        #region 方法
        #region GetBalWeight(解析电子秤读取结果)
        /// <summary>
        /// 解析电子秤读取结果
        /// </summary>
        /// <param name="balanceinput"></param>
        /// <returns></returns>
        public int GetBalWeight(string balanceinput, out decimal weight)
        {
            // Holds only the slice of text passed to decimal.TryParse; most cases log it to the
            // file named by ElecParam.ElecComLog before or after parsing.
            string weightInput = "";
            decimal weightValue;
            bool isStable = false;
            // The return value: it stays 0 unless a case accepts a reading and sets it to 1, so
            // callers can tell "no reading yet" apart from a real weight of zero.
            int isResult = 0;
            // Preset so the out parameter has a value on every path, including early breaks,
            // unstable frames, parse failures and the default case; the caller then sees 0 with a
            // result of 0.
            weight = 0m;
            int nIndex;
            int nIndex2;
            // Control characters that make up the frame markers below: the generic formats need
            // both the 01H 02H pair and the 03H 04H pair, the XK3118 family looks for a single 02H
            // or 03H, SM830, SM895, PBIS50 and CA80 look for 0AH followed by 0DH, and ZS4500 looks
            // for 0DH followed by 0AH.
            char chSTX = '\x01';//01H
            char chSTX2 = '\x02';//02H
            char chSTX3 = '\x03';//03H
            char chSTX4 = '\x04';//04H
            char ch0d = (char)13;//回车0DH
            char ch0a = (char)10;//换行0AH
            char ch53 = (char)0x53;//对应字符S
            char ch20 = (char)0x20;//字符空格
            // One case per supported model. Each case either parses from pendingData, which
            // holds text kept from earlier calls, or from balanceinput alone, and decides for
            // itself when to append, replace or clear the buffer; that shared buffer is the only
            // state kept between calls.
            switch (ElecName)
            {
                #region GenericType1-电子秤通用连续输出
                // Frame parsing here reads pendingData before the current chunk is appended, so
                // text completed by this chunk is only parsed on the next call, and a chunk that
                // arrives while a frame is being parsed is discarded when the buffer is cleared.
                case "GenericType1-电子秤通用连续输出":
                    //以GenericType1-电子秤通用连续输出格式解析重量信息
                    if (pendingData.Length >= 50)
                    {
                        pendingData = "";
                        break;
                    }
                    // Both marker pairs only have to appear somewhere in the buffer; their order
                    // and the distance between them are not checked.
                    nIndex = pendingData.IndexOf(chSTX.ToString() + chSTX2.ToString());
                    nIndex2 = pendingData.IndexOf(chSTX3.ToString() + chSTX4.ToString());
                    if (nIndex >= 0 && nIndex2 >= 0)
                    {
                        // The weight starts three characters after the start of the 01H 02H pair
                        // (the pair plus one more character) and is seven characters long. For
                        // example, with the pair at index 0 in a 15-character buffer, 15 - 0 - 3 =
                        // 12 >= 7, and characters 3 to 9 are read.
                        if (pendingData.Length - nIndex - 3 >= 7)
                        {
                            weightInput = pendingData.Substring(nIndex + 3, 7);
                            // A GetWeightStabilizeMode of "0" accepts every frame; any other
                            // setting requires the text "ST,GS," somewhere in the buffer before a
                            // reading counts.
                            if (ElecParam.GetWeightStabilizeMode == "0")
                            {
                                isStable = true;
                            }
                            else
                            {
                                if (pendingData.IndexOf("ST,GS,") >= 0)
                                {
                                    isStable = true;
                                }
                                else
                                {
                                    isStable = false;
                                }
                            }

                            Log4NetService.NotesToFile3("weighteStr:" + weightInput, ElecParam.ElecComLog);
                            if (decimal.TryParse(weightInput, out weightValue))
                            {
                                if (isStable)
                                {
                                    // Turns grams into kilograms when the buffer says "kg" but not
                                    // "10kg": a slice of "0001250" parses to 1250 and becomes
                                    // 1.250. Any text containing "10kg" keeps the raw value.
                                    if (pendingData.IndexOf("kg") >= 0 && pendingData.IndexOf("10kg") < 0)
                                    {
                                        weightValue = Math.Round(weightValue / 1000, 3);
                                    }
                                    weight = weightValue;
                                    isResult = 1;
                                    // Clearing after success means the next frame has to be built
                                    // from scratch, beginning with the chunk of the next call.
                                    pendingData = "";
                                }
                                else
                                {
                                    // An unstable frame is dropped completely, not kept, so the
                                    // method returns 0 and waits for a fresh frame.
                                    pendingData = "";
                                    break;
                                }
                                break;
                            }
                            else
                            {
                                // A slice that does not parse, for example one with spaces inside
                                // or a marker character, clears the buffer and returns 0 with
                                // weight 0.
                                pendingData = "";
                                weight = 0m;
                            }
                            break;
                        }
                        else
                        {
                            // Both markers are present but fewer than seven characters follow the
                            // weight offset, so the chunk is appended and the frame is tried again
                            // on the next call.
                            pendingData += balanceinput;
                            break;
                        }
                    }
                    else
                    {
                        // Without both marker pairs the chunk is simply stored; the 50-character
                        // cap above is the only thing that throws away text that never forms a
                        // frame.
                        pendingData += balanceinput;
                        break;
                    }
                #endregion

                #region GenericType2-电子秤通用请求输出
                // Uses the same markers, offsets, stability rule and buffering as GenericType1,
                // but takes the parsed number as it is, with no "kg" division.
                case "GenericType2-电子秤通用请求输出":
                    //以GenericType1-电子秤通用连续输出格式解析重量信息
                    if (pendingData.Length >= 50)
                    {
                        pendingData = "";
                        break;
                    }
                    nIndex = pendingData.IndexOf(chSTX.ToString() + chSTX2.ToString());
                    nIndex2 = pendingData.IndexOf(chSTX3.ToString() + chSTX4.ToString());
                    if (nIndex >= 0 && nIndex2 >= 0)
                    {
                        if (pendingData.Length - nIndex - 3 >= 7)
                        {
                            weightInput = pendingData.Substring(nIndex + 3, 7);
                            if (ElecParam.GetWeightStabilizeMode == "0")
                            {
                                isStable = true;
                            }
                            else
                            {
                                if (pendingData.IndexOf("ST,GS,") >= 0)
                                {
                                    isStable = true;
                                }
                                else
                                {
                                    isStable = false;
                                }
                            }
                            Log4NetService.NotesToFile3("weighteStr:" + weightInput, ElecParam.ElecComLog);
                            if (decimal.TryParse(weightInput, out weightValue))
                            {
                                if (isStable)
                                {
                                    weight = weightValue;
                                    isResult = 1;
                                    pendingData = "";
                                }
                                else
                                {
                                    pendingData = "";
                                    break;
                                }
                                break;
                            }
                            else
                            {
                                pendingData = "";
                                weight = 0m;
                            }
                            break;
                        }
                        else
                        {
                            pendingData += balanceinput;
                            break;
                        }
                    }
                    else
                    {
                        pendingData += balanceinput;
                        break;
                    }
                #endregion

                #region APollo116
                case "APollo116":
                    // Works on the chunk alone, with no buffering: it puts a decimal point before the
                    // last three characters, so "12345" becomes "12.345". decimal.TryParse reads
                    // that point with the invariant culture, whatever the thread's current culture.
                    balanceinput = balanceinput.PadLeft(3, '0');
                    weightInput = balanceinput.Substring(0, balanceinput.Length - 3) + "." + balanceinput.Substring(balanceinput.Length - 3);
                    Log4NetService.NotesToFile2("weight:" + weightInput);
                    // Every chunk counts as a success here: text that does not parse still returns
                    // 1, with a weight of 0, as the existing comment describes.
                    if (decimal.TryParse(weightInput, NumberStyles.Number, CultureInfo.InvariantCulture, out weightValue))
                    {
                        weight = weightValue;
                        isResult = 1;
                    }
                    else//电子秤连接成功但重量获取为空时，返回重量为0
                    {
                        weight = 0m;
                        isResult = 1;
                    }
                    break;
                #endregion

                #region SomnetSM800
                // Keeps at most one frame that starts with 'S' (0x53): if the buffer already holds
                // an 'S', the new chunk replaces it; otherwise the chunk is appended, so text
                // before the first 'S' gathers with no size cap.
                case "SomnetSM800":
                    nIndex = pendingData.IndexOf(ch53);
                    if (nIndex >= 0)
                    {
                        pendingData = balanceinput;
                    }
                    else
                    {
                        pendingData += balanceinput;
                    }
                    // A frame is only tried once the buffer holds both an 'S' and a space (0x20);
                    // until then the chunk stays buffered and the method returns 0.
                    if (pendingData.IndexOf(ch53) >= 0 && pendingData.IndexOf(ch20) >= 0)
                    {
                        nIndex = pendingData.IndexOf(ch53);
                        // The buffer must hold 12 characters, and eight must start at the 'S'. The
                        // weight is the five characters starting three past the 'S': with 'S' at
                        // index 0, characters 3 to 7 are parsed as the raw value.
                        if (pendingData.Length >= 12 && pendingData.Length - nIndex >= 8)
                        {
                            weightInput = pendingData.Substring(nIndex + 3, 5);
                            if (decimal.TryParse(weightInput, out weightValue))
                            {
                                weight = weightValue;
                                isResult = 1;
                                pendingData = "";
                                break;
                            }
                            else
                            {
                                pendingData = "";
                                break;
                            }
                        }
                        else
                        {
                            // A buffer too short for the frame is thrown away even though it
                            // contains the 'S' and the space, so this model needs the whole frame
                            // within the buffered text.
                            pendingData = "";
                            break;
                        }
                    }
                    else
                        break;
                #endregion

                #region SomnetSM803
                // The SomnetSM8xx cases that search for "kg,gu" share one pattern: the
                // 50-character cap, a search of the buffer from earlier calls, a fixed-length
                // slice at a fixed offset from the match, and a model-specific divisor. They
                // differ only in slice length, offset and divisor.
                case "SomnetSM803":
                    //以SomnetSM803格式解析重量信息
                    if (pendingData.Length >= 50)
                    {
                        pendingData = "";
                        break;
                    }
                    nIndex = pendingData.IndexOf("kg,gu");
                    if (nIndex >= 0)
                    {
                        Log4NetService.NotesToFile3("weightStr:" + pendingData, ElecParam.ElecComLog);
                        // Makes sure five characters exist from one past the start of the match.
                        // With the match at index 10 in a 20-character buffer, 20 - 10 - 1 = 9 >=
                        // 5, and characters 11 to 15 form the slice.
                        if (pendingData.Length - nIndex - 1 >= 5)
                        {
                            weightInput = pendingData.Substring(nIndex + 1, 5);
                            Log4NetService.NotesToFile2("weight:" + weightInput);
                            if (decimal.TryParse(weightInput, out weightValue))
                            {
                                // Divides by 1000 with no rounding, so a parsed 2500 becomes 2.5.
                                weight = weightValue / 1000;
                                isResult = 1;
                                pendingData = "";
                                break;
                            }
                            else
                            {
                                pendingData = "";
                                break;
                            }
                        }
                        // The match was found but the slice would run past the end of the buffer,
                        // so the chunk is appended and the read is tried again on the next call.
                        pendingData += balanceinput;
                        break;
                    }
                    else
                    {
                        // IndexOf returns -1 when '!' is absent and 0 when it is the first
                        // character, so both cases add a '!' at the end of the chunk before it is
                        // buffered; a chunk with '!' anywhere after its first character is stored
                        // unchanged.
                        if (balanceinput.IndexOf('!') <= 0)
                        {
                            balanceinput += '!';
                        }
                        pendingData += balanceinput;
                        break;
                    }
                #endregion

                #region SomnetSM804
                // Same flow as SomnetSM803, but it reads seven characters from one past the match
                // and keeps the parsed value with no division; a slice that does not parse clears
                // the buffer and returns 0.
                case "SomnetSM804":
                    //以SomnetSM804格式解析重量信息
                    if (pendingData.Length >= 50)
                    {
                        pendingData = "";
                        break;
                    }
                    nIndex = pendingData.IndexOf("kg,gu");
                    if (nIndex >= 0)
                    {
                        Log4NetService.NotesToFile3("weightStr:" + pendingData, ElecParam.ElecComLog);
                        if (pendingData.Length - nIndex - 1 >= 7)
                        {
                            weightInput = pendingData.Substring(nIndex + 1, 7);
                            Log4NetService.NotesToFile2("weight:" + weightInput);
                            if (decimal.TryParse(weightInput, out weightValue))
                            {
                                weight = weightValue;
                                isResult = 1;
                                pendingData = "";
                                break;
                            }
                            else
                            {
                                pendingData = "";
                                break;
                            }
                        }
                        pendingData += balanceinput;
                        break;
                    }
                    else
                    {
                        if (balanceinput.IndexOf('!') <= 0)
                        {
                            balanceinput += '!';
                        }
                        pendingData += balanceinput;
                        break;
                    }
                #endregion

                #region SomnetSM812
                // Unlike its neighbours, the slice starts at the match itself and is nine
                // characters long; the check Length - nIndex - 1 >= 8 is the same as needing nine
                // characters from nIndex on.
                case "SomnetSM812"://SomnetSM812新型号电子秤
                    if (pendingData.Length >= 50)
                    {
                        pendingData = "";
                        break;
                    }
                    nIndex = pendingData.IndexOf("kg,gu");
                    if (nIndex >= 0)
                    {
                        if (pendingData.Length - nIndex - 1 >= 8)
                        {
                            weightInput = pendingData.Substring(nIndex, 9);
                            Log4NetService.NotesToFile3("weight:" + weightInput, ElecParam.ElecComLog);
                            if (decimal.TryParse(weightInput, out weightValue))
                            {
                                // The divisor of 100 puts two decimals on the raw value: a parsed
                                // 1234 becomes 12.34.
                                weight = weightValue / 100;
                                isResult = 1;
                                pendingData = "";
                                break;
                            }
                            else
                            {
                                // From this model on, a slice that does not parse still counts as
                                // a reading, returning 1 with a weight of 0, where SM803 and SM804
                                // return 0 in the same situation.
                                weight = 0m;
                                isResult = 1;
                                pendingData = "";
                                break;
                            }
                        }
                        pendingData += balanceinput;
                        break;
                    }
                    else//如果电子秤的数据不包含重量单位，使用!分割，为确保数据完整性，手动补齐!
                    {
                        if (balanceinput.IndexOf('!') <= 0)
                        {
                            balanceinput += '!';
                        }
                        pendingData += balanceinput;
                        break;
                    }
                #endregion

                #region SomnetSM813
                // Reads six characters from one past the match and divides by 1000; for example,
                // 001500 becomes 1.5. A parse failure returns 1 with a weight of 0.
                case "SomnetSM813"://SomnetSM813新型号电子秤
                    if (pendingData.Length >= 50)
                    {
                        pendingData = "";
                        break;
                    }
                    nIndex = pendingData.IndexOf("kg,gu");
                    if (nIndex >= 0)
                    {
                        if (pendingData.Length - nIndex - 1 >= 6)
                        {
                            weightInput = pendingData.Substring(nIndex + 1, 6);
                            Log4NetService.NotesToFile3("weight:" + weightInput, ElecParam.ElecComLog);
                            if (decimal.TryParse(weightInput, out weightValue))
                            {
                                weight = weightValue / 1000;
                                isResult = 1;
                                pendingData = "";
                                break;
                            }
                            else
                            {
                                weight = 0m;
                                isResult = 1;
                                pendingData = "";
                                break;
                            }
                        }
                        pendingData += balanceinput;
                        break;
                    }
                    else//如果电子秤的数据不包含重量单位，使用!分割，为确保数据完整性，手动补齐!
                    {
                        if (balanceinput.IndexOf('!') <= 0)
                        {
                            balanceinput += '!';
                        }
                        pendingData += balanceinput;
                        break;
                    }
                #endregion

                #region SomnetSM814
                // Same slice as SomnetSM813, six characters from one past the match, but divides
                // by 100, so 001500 becomes 15.
                case "SomnetSM814"://SomnetSM814新型号电子秤
                    if (pendingData.Length >= 50)
                    {
                        pendingData = "";
                        break;
                    }
                    nIndex = pendingData.IndexOf("kg,gu");
                    if (nIndex >= 0)
                    {
                        if (pendingData.Length - nIndex - 1 >= 6)
                        {
                            weightInput = pendingData.Substring(nIndex + 1, 6);
                            Log4NetService.NotesToFile3("weight:" + weightInput, ElecParam.ElecComLog);
                            if (decimal.TryParse(weightInput, out weightValue))
                            {
                                weight = weightValue / 100;
                                isResult = 1;
                                pendingData = "";
                                break;
                            }
                            else
                            {
                                weight = 0m;
                                isResult = 1;
                                pendingData = "";
                                break;
                            }
                        }
                        pendingData += balanceinput;
                        break;
                    }
                    else//如果电子秤的数据不包含重量单位，使用!分割，为确保数据完整性，手动补齐!
                    {
                        if (balanceinput.IndexOf('!') <= 0)
                        {
                            balanceinput += '!';
                        }
                        pendingData += balanceinput;
                        break;
                    }
                #endregion

                #region SomnetSM835
                // Unlike the other capped cases, hitting 50 characters only empties the buffer and
                // does not leave the case, so the current chunk is still handled below.
                case "SomnetSM835"://SomnetSM835新型号电子秤
                    if (pendingData.Length >= 50)
                    {
                        pendingData = "";
                    }
                    // An empty or whitespace-only buffer is seeded with the current chunk, so a
                    // one-chunk frame can be parsed on the same call.
                    bool bufferWasEmpty = string.IsNullOrWhiteSpace(pendingData);
                    if (bufferWasEmpty)
                    {
                        pendingData = balanceinput;
                    }
                    // A '?' anywhere in the buffer marks a complete frame; everything after the
                    // first two characters is parsed and divided by 100, so a buffer whose tail
                    // after those two characters is "1234" gives 12.34. A parse failure returns 1
                    // with weight 0.
                    if (pendingData.IndexOf("?") >= 0)
                    {
                        weightInput = pendingData.Substring(2);
                        Log4NetService.NotesToFile3("weight:" + weightInput, ElecParam.ElecComLog);
                        if (decimal.TryParse(weightInput, out weightValue))
                        {
                            weight = weightValue / 100;
                            isResult = 1;
                            pendingData = "";
                            break;
                        }
                        else
                        {
                            weight = 0m;
                            isResult = 1;
                            pendingData = "";
                            break;
                        }
                    }
                    else//如果电子秤的数据不包含重量单位，使用!分割，为确保数据完整性，手动补齐!
                    {
                        if (balanceinput.IndexOf('!') <= 0)
                        {
                            balanceinput += '!';
                        }
                        pendingData = (bufferWasEmpty ? "" : pendingData) + balanceinput;
                        break;
                    }
                #endregion

                #region SomnetSM837
                // Reads five characters from one past the match and divides by 1000, so a parsed
                // 12345 becomes 12.345; a parse failure returns 1 with weight 0.
                case "SomnetSM837"://SomnetSM837新型号电子秤
                    if (pendingData.Length >= 50)
                    {
                        pendingData = "";
                        break;
                    }
                    nIndex = pendingData.IndexOf("kg,gu");
                    if (nIndex >= 0)
                    {
                        if (pendingData.Length - nIndex - 1 >= 5)
                        {
                            weightInput = pendingData.Substring(nIndex + 1, 5);
                            Log4NetService.NotesToFile3("weight:" + weightInput, ElecParam.ElecComLog);
                            if (decimal.TryParse(weightInput, out weightValue))
                            {
                                weight = weightValue / 1000;
                                isResult = 1;
                                pendingData = "";
                                break;
                            }
                            else
                            {
                                weight = 0m;
                                isResult = 1;
                                pendingData = "";
                                break;
                            }
                        }
                        pendingData += balanceinput;
                        break;
                    }
                    else//如果电子秤的数据不包含重量单位，使用!分割，为确保数据完整性，手动补齐!
                    {
                        if (balanceinput.IndexOf('!') <= 0)
                        {
                            balanceinput += '!';
                        }
                        pendingData += balanceinput;
                        break;
                    }
                #endregion

                #region SomnetSM838
                // Six characters after the match start are taken once the buffer holds them; the
                // parsed value is divided by 1000, and a parse failure returns 1 with weight 0.
                case "SomnetSM838"://SomnetSM838新型号电子秤
                    if (pendingData.Length >= 50)
                    {
                        pendingData = "";
                        break;
                    }
                    nIndex = pendingData.IndexOf("kg,gu");
                    if (nIndex >= 0)
                    {
                        if (pendingData.Length - nIndex - 1 >= 6)
                        {
                            weightInput = pendingData.Substring(nIndex + 1, 6);
                            Log4NetService.NotesToFile3("weight:" + weightInput, ElecParam.ElecComLog);
                            if (decimal.TryParse(weightInput, out weightValue))
                            {
                                weight = weightValue / 1000;
                                isResult = 1;
                                pendingData = "";
                                break;
                            }
                            else
                            {
                                weight = 0m;
                                isResult = 1;
                                pendingData = "";
                                break;
                            }
                        }
                        pendingData += balanceinput;
                        break;
                    }
                    else//如果电子秤的数据不包含重量单位，使用!分割，为确保数据完整性，手动补齐!
                    {
                        if (balanceinput.IndexOf('!') <= 0)
                        {
                            balanceinput += '!';
                        }
                        pendingData += balanceinput;
                        break;
                    }
                #endregion

                #region SomnetSM839
                // Parses the chunk alone: the eight characters after the first 'G' arrive in
                // reverse order and are flipped before anything is read from them.
                case "SomnetSM839"://SomnetSM839新型号电子秤
                    nIndex = balanceinput.IndexOf("G");
                    decimal dir;
                    if (nIndex >= 0 && balanceinput.Length - nIndex - 1 >= 8)
                    {
                        weightInput = balanceinput.Substring(nIndex + 1, 8);
                        char[] arrChar = weightInput.ToCharArray();
                        // Trace: raw "5.210000" reverses to "000012.5"; the first character is not
                        // '-', so dir stays 1, and "00012.5" parses to 12.5. Raw "5.21000-"
                        // reverses to "-00012.5", which gives -12.5.
                        Array.Reverse(arrChar);
                        weightInput = new string(arrChar);
                        Log4NetService.NotesToFile3("weightStr:" + weightInput, ElecParam.ElecComLog);
                        dir = 1;
                        if (weightInput.Substring(0, 1) == "-")
                        {
                            dir = -1;
                        }
                        // The first character of the reversed text is always dropped, whether or
                        // not it was the sign, so only seven characters reach TryParse.
                        weightInput = weightInput.Substring(1);
                        if (decimal.TryParse(weightInput, out weightValue))
                        {
                            weight = weightValue * dir;
                            isResult = 1;
                        }
                    }
                    // The buffer only mirrors the latest chunk for this model; a parse failure, a
                    // missing 'G' or fewer than eight characters after it leaves isResult at 0 and
                    // weight at 0.
                    pendingData = balanceinput;
                    break;
                #endregion

                #region SomnetSM830
                // Looks for the last 0AH 0DH pair in the buffer, so when several frames have
                // gathered, the most recent one is used.
                case "SomnetSM830":
                    if (pendingData.Length >= 50)
                    {
                        pendingData = "";
                        break;
                    }
                    nIndex = pendingData.LastIndexOf(ch0a.ToString() + ch0d.ToString());
                    if (nIndex >= 0)
                    {
                        // Needs the two-character pair plus six digits: with the pair at index 4
                        // in a 12-character buffer, 12 - 4 = 8, and characters 6 to 11 are parsed.
                        // A parsed 1250 is rounded to three places as 1.250.
                        if (pendingData.Length - nIndex >= 8)
                        {
                            weightInput = pendingData.Substring(nIndex + 2, 6);
                            Log4NetService.NotesToFile3("weightStr:" + weightInput, ElecParam.ElecComLog);
                            if (decimal.TryParse(weightInput, out weightValue))
                            {
                                weight = Math.Round(weightValue / 1000, 3);
                                isResult = 1;
                                pendingData = "";
                                break;
                            }
                            else
                            {
                                // A slice that does not parse also goes to the general log, and
                                // the buffer is cleared so the next frame starts fresh.
                                pendingData = "";
                                Log4NetService.NotesToFile("weightStr:" + weightInput);
                            }

                            break;
                        }
                        else
                        {
                            pendingData += balanceinput;
                            break;
                        }
                    }
                    else
                    {
                        pendingData += balanceinput;
                        break;
                    }
                #endregion

                #region SomnetSM895
                // Unlike the buffer-first cases, the 0AH 0DH test is run on the new chunk, so a
                // frame is handled on the call that completes it.
                case "SomnetSM895":
                    if (pendingData.Length >= 50)
                    {
                        pendingData = "";
                        break;
                    }
                    if (balanceinput.IndexOf(ch0a.ToString() + ch0d.ToString()) >= 0)
                    {
                        pendingData += balanceinput;
                        // The first pair in the combined buffer is used, and the eight characters
                        // after it are the weight; with the pair at index 0, characters 2 to 9 are
                        // read.
                        nIndex = pendingData.IndexOf(ch0a.ToString() + ch0d.ToString());
                        if (pendingData.Length - nIndex - 2 < 8)
                        {
                            break;
                        }
                        weightInput = pendingData.Substring(nIndex + 2, 8);
                        Log4NetService.NotesToFile3("weightStr:" + weightInput, ElecParam.ElecComLog);

                        if (decimal.TryParse(weightInput, out weightValue))
                        {
                            // The unit comes from configuration, not from the frame: "kg" or "千克"
                            // turns grams into kilograms with three-place rounding, so 1250
                            // becomes 1.250, and any other unit keeps the raw value.
                            if (ElecParam.WeightUnit == "kg" || ElecParam.WeightUnit == "千克")
                            {
                                weightValue = Math.Round(weightValue / 1000, 3);
                            }
                            weight = weightValue;
                            isResult = 1;
                            pendingData = "";
                        }
                        // A parse failure leaves the buffer as it is, so the next call starts from
                        // that text; only the 50-character cap above ever clears it in that case.
                        break;
                    }
                    else
                    {
                        pendingData += balanceinput;
                        break;
                    }
                #endregion

                #region PBIS50
                // Once the chunk holds a 0AH 0DH pair, the weight is always the first four
                // characters of the buffer, so leftover text at the start of the buffer moves the
                // slice; there is no size cap for this model.
                case "PBIS50":
                    if (balanceinput.IndexOf(ch0a.ToString() + ch0d.ToString()) >= 0)
                    {
                        pendingData += balanceinput;
                        weightInput = pendingData.Substring(0, 4);
                        Log4NetService.NotesToFile2("weightStr:" + weightInput);
                        if (decimal.TryParse(weightInput, out weightValue))
                        {
                            if (ElecParam.WeightUnit == "kg" || ElecParam.WeightUnit == "千克")
                            {
                                // Same configured-unit rule as SomnetSM895: a parsed 1250 with a
                                // unit of kg becomes 1.250.
                                weightValue = Math.Round(weightValue / 1000, 3);
                            }
                            weight = weightValue;
                            isResult = 1;
                            pendingData = "";
                        }
                        else
                        {
                            pendingData = "";
                        }
                        break;
                    }
                    else
                    {
                        pendingData += balanceinput;
                        break;
                    }
                #endregion

                #region CA80
                // Same flow as PBIS50, except that the weight is the first five characters of the
                // buffer.
                case "CA80":
                    if (balanceinput.IndexOf(ch0a.ToString() + ch0d.ToString()) >= 0)
                    {
                        pendingData += balanceinput;
                        weightInput = pendingData.Substring(0, 5);
                        Log4NetService.NotesToFile2("weightStr:" + weightInput);
                        if (decimal.TryParse(weightInput, out weightValue))
                        {
                            if (ElecParam.WeightUnit == "kg" || ElecParam.WeightUnit == "千克")
                            {
                                weightValue = Math.Round(weightValue / 1000, 3);
                            }
                            weight = weightValue;
                            isResult = 1;
                            pendingData = "";
                        }
                        else
                        {
                            pendingData = "";
                        }
                        break;
                    }
                    else
                    {
                        pendingData += balanceinput;
                        break;
                    }
                #endregion

                #region SomnetSM898
                // Parses the chunk alone. The "S S" marker must be found past index 0, because the
                // weight's leading part is taken from index 1 up to the marker.
                case "SomnetSM898":
                    nIndex = balanceinput.IndexOf("S S");
                    if (nIndex > 0)
                    {
                        // The parsed text is two joined pieces: the characters between index 1 and
                        // the marker, then the three characters that start one past the marker's
                        // first 'S'.
                        weightInput = balanceinput.Substring(1, nIndex - 1);
                        weightInput += balanceinput.Substring(nIndex + 1, 3);
                        Log4NetService.NotesToFile2("weightStr:" + weightInput);
                        if (decimal.TryParse(weightInput, out weightValue))
                        {
                            weight = weightValue;
                            isResult = 1;
                        }
                    }
                    break;
                #endregion

                #region DefenderC
                // Parses the chunk alone: the eight characters right after the six-character
                // marker make up the weight, which is kept without scaling.
                case "DefenderC":
                    //00000000 010200
                    nIndex = balanceinput.IndexOf("010200");
                    // The "010300" marker is only accepted as a fallback when the configured
                    // WeightAuto text contains "SomnetSM818I".
                    if (nIndex < 0 && ElecParam.WeightAuto.Contains("SomnetSM818I"))
                    {
                        nIndex = balanceinput.IndexOf("010300");
                    }
                    if (nIndex >= 0)
                    {
                        weightInput = balanceinput.Substring(nIndex);
                        // A marker near the end of the chunk gives fewer than 14 characters after
                        // nIndex, six for the marker plus eight for the weight, and is skipped.
                        if (!string.IsNullOrWhiteSpace(weightInput) && weightInput.Length >= 14)
                        {
                            weightInput = weightInput.Substring(6, 8);
                            Log4NetService.NotesToFile2("weightStr:" + weightInput);
                            if (weightInput.Length == 8 && decimal.TryParse(weightInput, out weightValue))
                            {
                                weight = weightValue;
                                isResult = 1;
                            }
                        }
                    }
                    break;
                #endregion

                #region YASAA
                // Tests the text buffered by earlier calls, before this chunk is added. A frame
                // needs "010200" or "010300" somewhere and at least 11 characters in all.
                case "YASAA":
                    if ((pendingData.IndexOf("010200") >= 0 || pendingData.IndexOf("010300") >= 0) && pendingData.Length >= 11)
                    {
                        // Stabilize mode "0" also takes a "010300" frame; any other mode takes
                        // only "010200".
                        if (ElecParam.GetWeightStabilizeMode == "0")
                        {
                            nIndex = pendingData.IndexOf("010200");
                            if (nIndex < 0)
                            {
                                nIndex = pendingData.IndexOf("010300");
                            }
                            if (nIndex >= 0)
                            {
                                isStable = true;
                            }
                            else
                            {
                                isStable = false;
                            }
                        }
                        else
                        {
                            nIndex = pendingData.IndexOf("010200");
                            if (nIndex >= 0)
                            {
                                isStable = true;
                            }
                            else
                            {
                                isStable = false;
                            }
                        }
                        if (isStable)
                        {
                            // The weight is taken from the start of the buffer, not from the
                            // marker: characters 4 to 9 of the first 11. For example, "0001234"
                            // starting at index 4 would give 001234 parsed as 1234.
                            weightInput = pendingData.Substring(0, 11);
                            if (!string.IsNullOrWhiteSpace(weightInput))
                            {
                                weightInput = weightInput.Substring(4, 6);
                                if (weightInput.Length == 6 && decimal.TryParse(weightInput, out weightValue))
                                {
                                    weight = weightValue;
                                    isResult = 1;
                                    Log4NetService.NotesToFile3("weightStr:" + weight.ToString(), ElecParam.ElecComLog);
                                }
                            }
                        }
                        // Once a frame is recognised, the buffer is cleared whether or not the
                        // slice parsed, so a bad frame is dropped and not retried.
                        pendingData = "";
                    }
                    else
                    {
                        pendingData += balanceinput;
                    }
                    break;
                #endregion

                #region QS3600
                // Same structure as YASAA, with a 19-character minimum.
                case "QS3600":
                    if ((pendingData.IndexOf("010200") >= 0 || pendingData.IndexOf("010300") >= 0) && pendingData.Length >= 19)
                    {
                        if (ElecParam.GetWeightStabilizeMode == "0")
                        {
                            nIndex = pendingData.IndexOf("010200");
                            if (nIndex < 0)
                            {
                                nIndex = pendingData.IndexOf("010300");
                            }
                            if (nIndex >= 0)
                            {
                                isStable = true;
                            }
                            else
                            {
                                isStable = false;
                            }
                        }
                        else
                        {
                            nIndex = pendingData.IndexOf("010200");
                            if (nIndex >= 0)
                            {
                                isStable = true;
                            }
                            else
                            {
                                isStable = false;
                            }
                        }
                        if (isStable)
                        {
                            weightInput = pendingData.Substring(0, 17);
                            if (!string.IsNullOrWhiteSpace(weightInput))
                            {
                                // The weight is characters 6 to 13 of the buffer's first 17.
                                // Substring(6, 8) always yields eight characters, so the length
                                // test passes whenever TryParse is reached.
                                weightInput = weightInput.Substring(6, 8);
                                if (weightInput.Length >= 6 && decimal.TryParse(weightInput, out weightValue))
                                {
                                    weight = weightValue;
                                    isResult = 1;
                                    Log4NetService.NotesToFile3("weightStr:" + weight.ToString(), ElecParam.ElecComLog);
                                }
                            }
                        }
                        pendingData = "";
                    }
                    else
                    {
                        pendingData += balanceinput;
                    }
                    break;
                #endregion

                #region VFXD06c
                // Frames are recognised by a 0DH in the buffer and a length of at least 16. Unlike
                // YASAA, no marker is required to get this far, so the stability check below can
                // reject a frame.
                case "VFXD06c":
                    if (pendingData.IndexOf(ch0d.ToString()) >= 0 && pendingData.Length >= 16)
                    {
                        Log4NetService.NotesToFile3("weightStr:" + pendingData, ElecParam.ElecComLog);
                        // Mode "0" accepts a frame with either "010200" or "010300"; any other
                        // mode accepts only "010200". A frame with neither marker is dropped with
                        // a result of 0.
                        if (ElecParam.GetWeightStabilizeMode == "0")
                        {
                            nIndex = pendingData.IndexOf("010200");
                            if (nIndex < 0)
                            {
                                nIndex = pendingData.IndexOf("010300");
                            }
                            if (nIndex >= 0)
                            {
                                isStable = true;
                            }
                            else
                            {
                                isStable = false;
                            }
                        }
                        else
                        {
                            nIndex = pendingData.IndexOf("010200");
                            if (nIndex >= 0)
                            {
                                isStable = true;
                            }
                            else
                            {
                                isStable = false;
                            }
                        }
                        if (isStable)
                        {
                            weightInput = pendingData.Substring(0, 16);
                            if (!string.IsNullOrWhiteSpace(weightInput))
                            {
                                // The weight is the seven characters from index 6 of the buffer's
                                // first 16, taken from the buffer start, not from the marker.
                                weightInput = weightInput.Substring(6, 7);
                                if (weightInput.Length == 7 && decimal.TryParse(weightInput, out weightValue))
                                {
                                    weight = weightValue;
                                    isResult = 1;
                                }
                            }
                        }
                        pendingData = "";
                    }
                    else
                    {
                        pendingData += balanceinput;
                    }
                    break;
                #endregion

                #region ZS4500
                // Needs 0DH followed by 0AH and at least 18 characters; the stability rule matches
                // VFXD06c, with "010300" accepted only in mode "0".
                case "ZS4500":
                    if (pendingData.IndexOf(ch0d.ToString() + ch0a.ToString()) >= 0 && pendingData.Length >= 18)
                    {
                        if (ElecParam.GetWeightStabilizeMode == "0")
                        {
                            nIndex = pendingData.IndexOf("010200");
                            if (nIndex < 0)
                            {
                                nIndex = pendingData.IndexOf("010300");
                            }
                            if (nIndex >= 0)
                            {
                                isStable = true;
                            }
                            else
                            {
                                isStable = false;
                            }
                        }
                        else
                        {
                            nIndex = pendingData.IndexOf("010200");
                            if (nIndex >= 0)
                            {
                                isStable = true;
                            }
                            else
                            {
                                isStable = false;
                            }
                        }
                        if (isStable)
                        {
                            weightInput = pendingData.Substring(0, 16);
                            if (!string.IsNullOrWhiteSpace(weightInput))
                            {
                                // The weight is the eight characters from index 6 of the first 16,
                                // kept without scaling; the buffer is cleared below whatever the
                                // outcome.
                                weightInput = weightInput.Substring(6, 8);
                                if (weightInput.Length == 8 && decimal.TryParse(weightInput, out weightValue))
                                {
                                    weight = weightValue;
                                    isResult = 1;
                                }
                            }
                        }
                        pendingData = "";
                    }
                    else
                    {
                        pendingData += balanceinput;
                    }
                    break;
                #endregion

                #region XK3118
                // Parses the chunk alone, but only when it contains both 02H and 03H. The text
                // after the first 02H is split on commas, and the first field is the weight.
                case "XK3118":
                    nIndex = balanceinput.IndexOf(chSTX2.ToString());
                    if (nIndex >= 0 && balanceinput.IndexOf(chSTX3.ToString()) >= 0)
                    {
                        weightInput = balanceinput.Substring(nIndex + 1);
                        string[] arr = weightInput.Split(',');
                        if (arr.Length == 0)
                        {
                            break;
                        }
                        weightInput = arr[0];
                        Log4NetService.NotesToFile2("weightStr:" + weightInput);
                        if (decimal.TryParse(weightInput, out weightValue))
                        {
                            weight = weightValue;
                            isResult = 1;
                            // Clearing the buffer here only matters to code outside this case,
                            // because this case never reads pendingData.
                            pendingData = "";
                        }
                    }
                    break;
                #endregion

                #region XK3118-XT2
                // Parses the chunk alone: the seven characters after the first 02H, with
                // surrounding spaces trimmed, form the weight in grams.
                case "XK3118-XT2":
                    Log4NetService.NotesToFile3("weightStr:" + balanceinput, ElecParam.ElecComLog);
                    nIndex = balanceinput.IndexOf(chSTX2.ToString());
                    if (nIndex >= 0)
                    {
                        try
                        {
                            weightInput = balanceinput.Substring(nIndex + 1, 7).Trim();
                        }
                        catch
                        {
                            // When fewer than seven characters follow 02H, Substring throws and
                            // the fallback "0" parses to a weight of 0 with a result of 1.
                            weightInput = "0";
                        }
                        if (decimal.TryParse(weightInput, out weightValue))
                        {
                            // Turns grams into kilograms without rounding: 1250 becomes 1.25.
                            weight = weightValue / 1000;
                            isResult = 1;
                            pendingData = "";
                        }
                    }
                    break;
                #endregion

                #region XK3118-XT3
                // Gathers chunks until one contains 03H. The weight is always characters 6 to 10
                // of the buffer, divided by 1000, so 12345 becomes 12.345.
                case "XK3118-XT3":
                    nIndex = balanceinput.IndexOf(chSTX3.ToString());
                    if (nIndex >= 0)
                    {
                        pendingData += balanceinput;
                        weightInput = pendingData.Length >= 11 ? pendingData.Substring(6, 5) : "";
                        Log4NetService.NotesToFile3("weightStr:" + weightInput, ElecParam.ElecComLog);
                        if (decimal.TryParse(weightInput, out weightValue))
                        {
                            weight = weightValue / 1000;
                            isResult = 1;
                        }
                        // Whatever comes after the 03H in this chunk is kept as the start of the
                        // next frame, so the buffer does not have to be empty for the next frame
                        // to begin.
                        pendingData = balanceinput.Substring(nIndex + 1);
                        break;
                    }
                    else
                    {
                        pendingData += balanceinput;
                    }
                    break;
                #endregion

                #region XK3118-XT4
                // Same handling as XK3118-XT3: five characters at index 6, divided by 1000, with
                // the text after 03H carried into the next frame.
                case "XK3118-XT4":
                    nIndex = balanceinput.IndexOf(chSTX3.ToString());
                    if (nIndex >= 0)
                    {
                        pendingData += balanceinput;
                        weightInput = pendingData.Length >= 11 ? pendingData.Substring(6, 5) : "";
                        Log4NetService.NotesToFile3("weightStr:" + weightInput, ElecParam.ElecComLog);
                        if (decimal.TryParse(weightInput, out weightValue))
                        {
                            weight = weightValue / 1000;
                            isResult = 1;
                        }
                        pendingData = balanceinput.Substring(nIndex + 1);
                        break;
                    }
                    else
                    {
                        pendingData += balanceinput;
                    }
                    break;
                #endregion

                #region XK3118-XT5
                // Works like XK3118-XT3, except that a reading is only taken when character 4 of
                // the current chunk, not of the buffer, is "w", and the value is kept without
                // scaling.
                case "XK3118-XT5":
                    nIndex = balanceinput.IndexOf(chSTX3.ToString());
                    if (nIndex >= 0)
                    {
                        pendingData += balanceinput;
                        if (balanceinput.Length > 4 && balanceinput.Substring(4, 1) == "w")
                        {
                            weightInput = pendingData.Length >= 11 ? pendingData.Substring(6, 5) : "";
                            Log4NetService.NotesToFile2("weightStr:" + weightInput);
                            if (decimal.TryParse(weightInput, out weightValue))
                            {
                                weight = weightValue;
                                isResult = 1;
                            }
                        }
                        // The remainder after 03H is carried over even when the "w" test fails, so
                        // the frame is only skipped and the stream stays in step.
                        pendingData = balanceinput.Substring(nIndex + 1);
                        break;
                    }
                    else
                    {
                        pendingData += balanceinput;
                    }
                    break;
                #endregion

                #region XK3118-XT6
                // Each chunk replaces the buffer, so the frame must arrive whole in one read,
                // contain "kg" and be at least ten characters long.
                case "XK3118-XT6":
                    pendingData = balanceinput;
                    nIndex = pendingData.IndexOf("kg");
                    if (nIndex >= 0 && pendingData.Length >= 10)
                    {
                        // The weight is the eight characters starting at index 2; for example, a
                        // chunk whose characters 2 to 9 are "0012.500" gives 12.5.
                        weightInput = pendingData.Substring(2, 8);
                        if (!string.IsNullOrWhiteSpace(weightInput) && weightInput.Length == 8 && decimal.TryParse(weightInput, out weightValue))
                        {
                            weight = weightValue;
                            isResult = 1;
                            Log4NetService.NotesToFile3("weightStr:" + weight.ToString(), ElecParam.ElecComLog);
                        }
                    }
                    // The buffer is cleared after every chunk, parsed or not, so nothing carries
                    // over for this model.
                    pendingData = "";
                    break;
                #endregion

                #region XK3118-XT7
                // Same as XK3118-XT2: seven characters after 02H, trimmed and divided by 1000.
                // Only the fallback text differs, and it also parses to 0 with a result of 1.
                case "XK3118-XT7":
                    Log4NetService.NotesToFile3("weightStr:" + balanceinput, ElecParam.ElecComLog);
                    nIndex = balanceinput.IndexOf(chSTX2.ToString());
                    if (nIndex >= 0)
                    {
                        try
                        {
                            weightInput = balanceinput.Substring(nIndex + 1, 7).Trim();
                        }
                        catch
                        {
                            weightInput = "00000.000";
                        }
                        if (decimal.TryParse(weightInput, out weightValue))
                        {
                            weight = weightValue / 1000;
                            isResult = 1;
                            pendingData = "";
                        }
                    }
                    break;
                #endregion

                #region XK3118-XT8
                // Same as XK3118-XT6, but the slice at index 2 is seven characters long instead of
                // eight.
                case "XK3118-XT8":
                    pendingData = balanceinput;
                    nIndex = pendingData.IndexOf("kg");
                    if (nIndex >= 0 && pendingData.Length >= 10)
                    {
                        weightInput = pendingData.Substring(2, 7);
                        if (!string.IsNullOrWhiteSpace(weightInput) && weightInput.Length == 7 && decimal.TryParse(weightInput, out weightValue))
                        {
                            weight = weightValue;
                            isResult = 1;
                            Log4NetService.NotesToFile3("weightStr:" + weight.ToString(), ElecParam.ElecComLog);
                        }
                    }
                    pendingData = "";
                    break;
                #endregion
                default:
                    // An unrecognised model name returns 0 and leaves the buffer untouched, so
                    // calls with an unknown ElecName never produce a weight.
                    isResult = 0;
                    break;
            }

            // Returns 1 for an accepted reading, which for some models also covers frames that did
            // not parse and were reported as weight 0, and returns 0 for frames that are buffered,
            // unstable, rejected or not yet complete.
            return isResult;

        }
        #endregion
        #endregion
    }
}
