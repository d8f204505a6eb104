/*
 * Turns text received from an electronic scale into a decimal weight, using a separate parsing
 * routine for each scale model named by the balanceModel field. GetBalWeight is meant to be called
 * repeatedly, once per received chunk. Most models keep partial frames in the shared balanceBuffer
 * field between calls and wait for a start marker, an end marker, unit text or a minimum length.
 * They then cut the number out at a fixed offset and scale it. A call returns 1 and sets weight
 * once a value is read, and returns 0 while more data is needed or a frame is rejected. Settings
 * read from sysConfig decide whether only stable readings count, which unit is reported and where
 * log lines go.
 */
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using System;
using System.IO.Ports;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    /// <summary>
    /// 电子秤处理
    /// </summary>
    public partial class DigitalScaleBusiness : IDigitalScaleBusiness
    {
        /// <summary>
        /// 获取电子秤重量
        /// </summary>
        /// <param name="balanceinput"></param>
        /// <param name="weight"></param>
        /// <returns></returns>
        public int GetBalWeight(string balanceinput, out decimal weight)
        {
            #region 全局变量初始化

            // weights holds the text slice that gets parsed. result stays 0 unless a case accepts
            // a reading, and weight is cleared so that a call that reads nothing reports 0.
            // Several cases below still return 1 with weight 0 when the slice fails to parse, and
            // CP2202S-(1) can return 0 together with a nonzero weight.
            string weights = "";
            decimal r = 0;
            bool statu = false;
            int result = 0;
            int idx = 0;
            int endIdx = 0;
            weight = 0;

            // Framing characters. The first two model groups frame data between the two-character
            // start STX1 STX and the end ETX ETX1. Later models look for a single STX or ETX, or
            // for CR and LF pairs. unit and kg are used only by XFCP-A.
            char STX = (char)2;
            char STX1 = (char)1;
            char ETX = (char)3;
            char ETX1 = (char)4;
            char CR = (char)13;
            char LF = (char)10;
            char unit = (char)83;
            char kg = (char)32;
            #endregion

            // Every case reads or writes balanceBuffer, which keeps its content across calls. Data
            // left by one model's case is therefore seen by whichever case runs next. An unlisted
            // model reaches default and returns 0.
            switch (balanceModel)
            {
                case "CPA324s-(1)":
                case "SQP-(1)":
                case "SQP-(2)":

                    #region CPA324s-(1)/SQP

                    // A buffer of 50 or more characters is treated as runaway data. It is emptied,
                    // and the call returns 0 without keeping the current chunk.
                    if (balanceBuffer.Length >= 50)
                    {
                        balanceBuffer = "";
                        break;
                    }

                    // Both markers are searched in what earlier calls buffered, not in
                    // balanceinput. The chunk is appended only when no frame is complete. So a
                    // frame finished by this chunk is parsed on the next call, and a chunk that
                    // arrives while a complete frame is buffered is dropped.
                    idx = balanceBuffer.IndexOf(STX1.ToString() + STX.ToString());
                    endIdx = balanceBuffer.IndexOf(ETX.ToString() + ETX1.ToString());

                    if (idx >= 0 && endIdx >= 0)
                    {
                        // The reading is the 7 characters that start 3 past the start marker's
                        // position: the two marker characters plus one more. With the marker at 0,
                        // the buffer needs at least 10 characters and positions 3 to 9 are read.
                        // endIdx is only tested for presence and does not bound the slice.
                        if (balanceBuffer.Length - idx - 3 >= 7)
                        {
                            weights = balanceBuffer.Substring(idx + 3, 7);

                            // With the stabilize mode set to "否", every frame is accepted.
                            // Otherwise "ST" must appear anywhere in the buffer, and a frame
                            // without it is thrown away with no reading.
                            if (sysConfig.GetWeightStabilizeMode == "否")
                            {
                                statu = true;
                            }
                            else if (balanceBuffer.IndexOf("ST") >= 0)
                            {
                                statu = true;
                            }
                            else
                            {
                                statu = false;
                            }

                            SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-原重量{weights}", sysConfig.ElecComLog);

                            // decimal.TryParse uses the default number style, so leading or
                            // trailing spaces and a sign inside the 7-character slice are
                            // accepted.
                            if (decimal.TryParse(weights, out r))
                            {
                                if (statu)
                                {
                                    // When the buffer contains "g" but not "kg", the value is
                                    // treated as grams and converted to kilograms rounded to 3
                                    // decimals. For example, a slice "1234.56" becomes 1.23456 and
                                    // then 1.235.
                                    if (balanceBuffer.IndexOf("g") >= 0 && balanceBuffer.IndexOf("kg") < 0)
                                    {
                                        r = Math.Round(r / 1000, 3);
                                    }
                                    weight = r;
                                    result = 1;
                                    // Emptying the buffer after a reading makes the next frame
                                    // start from a clean buffer.
                                    balanceBuffer = "";
                                }
                                else
                                {
                                    // An unstable frame is discarded, so the next reading must
                                    // come from a later frame.
                                    balanceBuffer = "";
                                }
                            }
                            else
                            {
                                // A slice that does not parse drops the whole frame, and result
                                // stays 0.
                                balanceBuffer = "";
                                weight = 0;
                            }
                        }
                        else
                        {
                            // The start marker is present but the 7 digits have not all arrived
                            // yet, so the chunk is collected.
                            balanceBuffer += balanceinput;
                        }
                    }
                    else
                    {
                        balanceBuffer += balanceinput;
                    }
                    #endregion

                    break;

                //梅特勒-托利多(新)
                case "梅特勒-托利多(新)":

                    #region 梅特勒-托利多(新)

                    // Same size limit, framing, offsets and stabilize test as the group above. The
                    // only difference is that the value is returned as parsed, with no
                    // gram-to-kilogram conversion.
                    if (balanceBuffer.Length >= 50)
                    {
                        balanceBuffer = "";
                        break;
                    }

                    idx = balanceBuffer.IndexOf(STX1.ToString() + STX.ToString());
                    endIdx = balanceBuffer.IndexOf(ETX.ToString() + ETX1.ToString());

                    if (idx >= 0 && endIdx >= 0)
                    {
                        if (balanceBuffer.Length - idx - 3 >= 7)
                        {
                            weights = balanceBuffer.Substring(idx + 3, 7);

                            if (sysConfig.GetWeightStabilizeMode == "否")
                            {
                                statu = true;
                            }
                            else if (balanceBuffer.IndexOf("ST") >= 0)
                            {
                                statu = true;
                            }
                            else
                            {
                                statu = false;
                            }

                            SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-原重量{weights}", sysConfig.ElecComLog);

                            if (decimal.TryParse(weights, out r))
                            {
                                if (statu)
                                {
                                    weight = r;
                                    result = 1;
                                    balanceBuffer = "";
                                }
                                else
                                {
                                    balanceBuffer = "";
                                }
                            }
                            else
                            {
                                balanceBuffer = "";
                                weight = 0;
                            }
                        }
                        else
                        {
                            balanceBuffer += balanceinput;
                        }
                    }
                    else
                    {
                        balanceBuffer += balanceinput;
                    }
                    #endregion

                    break;
                case "CP2202S-(1)":

                    #region CP2202S-(1)
                    // A frame is ready once the buffer holds a CR LF pair and at least 16
                    // characters. As in the first groups, this tests data buffered by earlier
                    // calls, and the current chunk is discarded whenever a frame is processed.
                    // This model has no 50-character reset.
                    if (balanceBuffer.IndexOf(CR.ToString() + LF.ToString()) >= 0 && balanceBuffer.Length >= 16)
                    {
                        // Both branches set statu to true, so the stabilize setting has no effect
                        // here. Stability is judged by the status character read below instead.
                        if (sysConfig.GetWeightStabilizeMode == "否")
                        {
                            statu = true;
                        }
                        else
                        {
                            statu = true;
                        }

                        if (statu)
                        {
                            string bt = "S";
                            // Fields are counted from the start of the buffer, not from the CR LF.
                            // Positions 6 to 13 are cut; position 6 is the status character bt and
                            // positions 7 to 13 are the number. Example: "xxxxxxS  12.34\r\n"
                            // gives bt "S" and "  12.34", read as 12.34.
                            string weight1 = balanceBuffer.Substring(0, 16);
                            if (!string.IsNullOrWhiteSpace(weight1))
                            {
                                weight1 = weight1.Substring(6, 8);

                                bt = weight1.Substring(0, 1);
                                weight1 = weight1.Substring(1, 7);

                                if (weight1.Length == 7 && bt == "S" && decimal.TryParse(weight1, out r))
                                {
                                    weight = r;
                                    result = 1;
                                }
                                else
                                {
                                    // A status other than "S" still parses the number and reports
                                    // its negation with result 0. For example, status "U" with "
                                    // 12.34" gives weight -12.34. If the text does not parse, r is
                                    // 0 and weight is 0.
                                    decimal.TryParse(weight1, out r);
                                    weight = decimal.Zero - r;
                                    result = 0;
                                }
                            }
                        }

                        // The buffer is emptied after every processed frame, whether accepted or
                        // not.
                        balanceBuffer = "";
                    }
                    else
                    {
                        balanceBuffer += balanceinput;
                        // This logs the buffer after the chunk was added, that is, the partial
                        // frame collected so far.
                        SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-原重量{balanceBuffer.ToString()}", sysConfig.ElecComLog);
                    }
                    #endregion

                    break;
                case "TAOP-1002SCN":

                    #region TAOP-1002SCN

                    if (balanceBuffer.Length >= 50)
                    {
                        balanceBuffer = "";
                        break;
                    }

                    // "\x0002" is the same character as the local STX. The number is the 5
                    // characters right after the first STX, divided by 1000. For example, STX
                    // followed by "12345" gives 12.345.
                    idx = balanceBuffer.IndexOf("\x0002");

                    if (idx >= 0)
                    {
                        SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-COMDATA:{balanceBuffer}", sysConfig.ElecComLog);
                        // At least 5 characters must follow the STX. Until they do, chunks are
                        // appended exactly as received, without the extra line break added below.
                        if (balanceBuffer.Length - idx - 1 >= 5)
                        {
                            weights = balanceBuffer.Substring(idx + 1, 5);
                            SeviceLayer.Log4NetService.NotesToFile2(" weights:" + weights);
                            if (decimal.TryParse(weights, out r))
                            {
                                // A parse failure here clears the buffer and returns 0, unlike
                                // some later models that return 1 with weight 0.
                                weight = r / 1000;

                                result = 1;
                                balanceBuffer = "";
                            }
                            else
                            {
                                balanceBuffer = "";
                            }
                        }
                        else
                        {
                            balanceBuffer += balanceinput;
                        }
                    }
                    else
                    {
                        // IndexOf returning either -1 or 0 passes this test. So "\r\n" is added to
                        // any chunk that does not already contain it after its first character,
                        // and the chunk is then buffered.
                        if (balanceinput.IndexOf("\r\n") <= 0)
                        {
                            balanceinput += "\r\n";
                        }
                        balanceBuffer += balanceinput;
                    }

                    #endregion

                    break;
                // Same STX framing as TAOP-1002SCN, but the slice is 7 characters and the value is
                // used as parsed, with no division.
                case "TAOP-200D":

                    #region TAOP-200D

                    if (balanceBuffer.Length >= 50)
                    {
                        balanceBuffer = "";
                        break;
                    }

                    idx = balanceBuffer.IndexOf("\x0002");

                    if (idx >= 0)
                    {
                        SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-COMDATA(TAOP-200D):{balanceBuffer}", sysConfig.ElecComLog);
                        if (balanceBuffer.Length - idx - 1 >= 7)
                        {
                            weights = balanceBuffer.Substring(idx + 1, 7);
                            SeviceLayer.Log4NetService.NotesToFile2(" weights(TAOP-200D):" + weights);
                            if (decimal.TryParse(weights, out r))
                            {
                                weight = r;

                                result = 1;
                                balanceBuffer = "";
                            }
                            else
                            {
                                balanceBuffer = "";
                            }
                        }
                        else
                        {
                            balanceBuffer += balanceinput;
                        }
                    }
                    else
                    {
                        if (balanceinput.IndexOf("\r\n") <= 0)
                        {
                            balanceinput += "\r\n";
                        }
                        balanceBuffer += balanceinput;
                    }

                    #endregion

                    break;

                //佑工坊
                case "DCB808-01-A":

                    #region DCB808-01-A
                    // This model works on the current chunk alone and never uses balanceBuffer.
                    // The input is left-padded with '0' to at least 3 characters, and a decimal
                    // point is inserted before its last 3 characters. So "1234" becomes "1.234",
                    // and "5" becomes "005" and then ".005", which is 0.005.
                    balanceinput = balanceinput.PadLeft(3, '0');
                    weights = balanceinput.Substring(0, balanceinput.Length - 3) + "." + balanceinput.Substring(balanceinput.Length - 3);
                    SeviceLayer.Log4NetService.NotesToFile2(" weights:" + weights);
                    if (decimal.TryParse(weights, out r))
                    {
                        weight = r;
                        result = 1;
                    }
                    else
                    {
                        // Unparsable input still reports result 1 with weight 0, so the caller
                        // receives a zero reading.
                        weight = 0;
                        result = 1;
                    }
                    #endregion

                    break;
                case "XFCP-A":

                    #region XFCP-A

                    // If the previous buffer already contained the unit character, it is replaced
                    // by the new chunk; otherwise the chunk is appended. The frame test then runs
                    // on the updated buffer, so unlike most models the current chunk is parsed in
                    // this same call.
                    idx = balanceBuffer.IndexOf(unit);
                    if (idx >= 0)
                    {
                        balanceBuffer = balanceinput;
                    }
                    else
                    {
                        balanceBuffer += balanceinput;
                    }

                    // A frame needs both the unit and kg characters, and the buffer must be at
                    // least 12 long. The number is the 5 characters starting 3 past the first unit
                    // character; with unit at position 1, positions 4 to 8 are parsed. Any frame
                    // that fails these checks or the parse is discarded.
                    if (balanceBuffer.IndexOf(unit) >= 0 && balanceBuffer.IndexOf(kg) >= 0)
                    {
                        endIdx = balanceBuffer.IndexOf(unit);
                        if (balanceBuffer.Length >= 12 && balanceBuffer.Length - endIdx - 3 >= 5)
                        {
                            weights = balanceBuffer.Substring(endIdx + 3, 5);
                            if (decimal.TryParse(weights, out r))
                            {
                                weight = r;

                                result = 1;
                                balanceBuffer = "";
                            }
                            else
                            {
                                balanceBuffer = "";
                            }
                        }
                        else
                        {
                            balanceBuffer = "";

                        }
                    }

                    #endregion

                    break;
                case "XK-A":

                    #region XK-A

                    // Identical to TAOP-1002SCN: 5 characters after STX, divided by 1000, with
                    // extra log lines tagged XK-A.
                    if (balanceBuffer.Length >= 50)
                    {
                        balanceBuffer = "";
                        break;
                    }

                    idx = balanceBuffer.IndexOf("\x0002");

                    if (idx >= 0)
                    {
                        SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-COMDATA(XK-A):{balanceBuffer}", sysConfig.ElecComLog);
                        if (balanceBuffer.Length - idx - 1 >= 5)
                        {
                            weights = balanceBuffer.Substring(idx + 1, 5);
                            SeviceLayer.Log4NetService.NotesToFile2(" weights(XK-A):" + weights);
                            if (decimal.TryParse(weights, out r))
                            {
                                weight = r / 1000;

                                result = 1;
                                balanceBuffer = "";
                            }
                            else
                            {
                                balanceBuffer = "";
                            }
                        }
                        else
                        {
                            balanceBuffer += balanceinput;
                        }
                    }
                    else
                    {
                        if (balanceinput.IndexOf("\r\n") <= 0)
                        {
                            balanceinput += "\r\n";
                        }
                        balanceBuffer += balanceinput;
                    }

                    #endregion

                    break;
                // The 8 characters after STX are divided by 100. For example, "00012345" gives
                // 123.45.
                case "CP2202S-(2)":

                    #region CP2202S-(2)

                    if (balanceBuffer.Length >= 50)
                    {
                        balanceBuffer = "";
                        break;
                    }

                    idx = balanceBuffer.IndexOf("\x0002");

                    if (idx >= 0)
                    {
                        if (balanceBuffer.Length - idx - 1 >= 8)
                        {
                            weights = balanceBuffer.Substring(idx + 1, 8);
                            SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-{weights}", sysConfig.ElecComLog);
                            if (decimal.TryParse(weights, out r))
                            {

                                weight = r / 100;

                                result = 1;
                                balanceBuffer = "";
                            }
                            else
                            {
                                // Here a failed parse still returns 1 with weight 0 and clears the
                                // buffer, whereas the TAOP and XK-A cases return 0.
                                weight = 0;
                                result = 1;
                                balanceBuffer = "";
                            }
                        }
                        else
                        {
                            balanceBuffer += balanceinput;
                        }
                    }
                    else
                    {
                        if (balanceinput.IndexOf("\r\n") <= 0)
                        {
                            balanceinput += "\r\n";
                        }
                        balanceBuffer += balanceinput;
                    }
                    #endregion

                    break;
                case "HY":

                    #region HY

                    // The 6 characters after STX are divided by 1000, so "012345" gives 12.345. A
                    // failed parse reports weight 0 with result 1.
                    if (balanceBuffer.Length >= 50)
                    {
                        balanceBuffer = "";
                        break;
                    }

                    idx = balanceBuffer.IndexOf("\x0002");

                    if (idx >= 0)
                    {
                        if (balanceBuffer.Length - idx - 1 >= 6)
                        {
                            weights = balanceBuffer.Substring(idx + 1, 6);
                            SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-HY原重量{weights}", sysConfig.ElecComLog);

                            if (decimal.TryParse(weights, out r))
                            {

                                weight = r / 1000;

                                result = 1;
                                balanceBuffer = "";

                            }
                            else
                            {
                                weight = 0;
                                result = 1;
                                balanceBuffer = "";
                            }
                        }
                        else
                        {
                            balanceBuffer += balanceinput;
                        }
                    }
                    else
                    {
                        if (balanceinput.IndexOf("\r\n") <= 0)
                        {
                            balanceinput += "\r\n";
                        }
                        balanceBuffer += balanceinput;
                    }

                    #endregion

                    break;
                // Same as HY except that the divisor is 100, so "012345" gives 123.45.
                case "JSC":

                    #region JSC

                    if (balanceBuffer.Length >= 50)
                    {
                        balanceBuffer = "";
                        break;
                    }

                    idx = balanceBuffer.IndexOf("\x0002");

                    if (idx >= 0)
                    {
                        if (balanceBuffer.Length - idx - 1 >= 6)
                        {
                            weights = balanceBuffer.Substring(idx + 1, 6);
                            SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-JSC原重量{weights}", sysConfig.ElecComLog);

                            if (decimal.TryParse(weights, out r))
                            {

                                weight = r / 100;

                                result = 1;
                                balanceBuffer = "";

                            }
                            else
                            {
                                weight = 0;
                                result = 1;
                                balanceBuffer = "";
                            }
                        }
                        else
                        {
                            balanceBuffer += balanceinput;
                        }
                    }
                    else
                    {
                        if (balanceinput.IndexOf("\r\n") <= 0)
                        {
                            balanceinput += "\r\n";
                        }
                        balanceBuffer += balanceinput;
                    }

                    #endregion
                    break;
                case "WHY-A":

                    #region WHY-A

                    // An oversized buffer is emptied but, unlike the other models, processing
                    // continues in the same call. The current chunk is then treated as the first
                    // chunk.
                    if (balanceBuffer.Length >= 50)
                    {
                        balanceBuffer = "";
                    }

                    // whyFirstChunk records that the buffer was just seeded with this chunk, so
                    // that the chunk is not appended a second time below.
                    bool whyFirstChunk = false;
                    if (string.IsNullOrWhiteSpace(balanceBuffer))
                    {
                        balanceBuffer = balanceinput;
                        whyFirstChunk = true;
                    }

                    // A reading is complete once "OL\r\n" appears in the buffer. Everything from
                    // position 2 to the end is parsed as one number and divided by 100. For
                    // example, "OL\r\n12345" leaves "\r\n12345", which parses as 12345 because
                    // leading line breaks count as white space, giving 123.45. Text that does not
                    // parse gives weight 0 with result 1.
                    if (balanceBuffer.IndexOf("OL\r\n") >= 0)
                    {
                        string temp = balanceBuffer.Substring(2);
                        SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-原重量{temp}", sysConfig.ElecComLog);

                        if (decimal.TryParse(temp, out r))
                        {

                            weight = r / 100;

                            result = 1;
                            balanceBuffer = "";

                        }
                        else
                        {
                            weight = 0;
                            result = 1;
                            balanceBuffer = "";
                        }

                    }
                    else
                    {
                        // Without the marker, the seeded chunk is removed again. It is then
                        // appended with "\r\n" added when it lacks one inside, the same way as the
                        // STX models.
                        if (whyFirstChunk)
                        {
                            balanceBuffer = "";
                        }
                        if (balanceinput.IndexOf("\r\n") <= 0)
                        {
                            balanceinput += "\r\n";
                        }
                        balanceBuffer += balanceinput;
                    }

                    #endregion

                    break;
                case "XJC-EHA":

                    #region XJC-EHA

                    // The 5 characters after STX are divided by 1000. A failed parse gives weight
                    // 0 with result 1.
                    if (balanceBuffer.Length >= 50)
                    {
                        balanceBuffer = "";
                        break;
                    }

                    idx = balanceBuffer.IndexOf("\x0002");

                    if (idx >= 0)
                    {
                        if (balanceBuffer.Length - idx - 1 >= 5)
                        {
                            weights = balanceBuffer.Substring(idx + 1, 5);
                            SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-XJC-EHA原重量{weights}", sysConfig.ElecComLog);

                            if (decimal.TryParse(weights, out r))
                            {
                                weight = r / 1000;

                                result = 1;
                                balanceBuffer = "";
                            }
                            else
                            {
                                weight = 0;
                                result = 1;
                                balanceBuffer = "";
                            }
                        }
                        else
                        {
                            balanceBuffer += balanceinput;
                        }
                    }
                    else
                    {
                        if (balanceinput.IndexOf("\r\n") <= 0)
                        {
                            balanceinput += "\r\n";
                        }
                        balanceBuffer += balanceinput;
                    }

                    #endregion

                    break;
                case "CP2202S-C":

                    #region CP2202S-C

                    // The 6 characters after STX are divided by 1000. A failed parse gives weight
                    // 0 with result 1.
                    if (balanceBuffer.Length >= 50)
                    {
                        balanceBuffer = "";
                        break;
                    }

                    idx = balanceBuffer.IndexOf("\x0002");

                    if (idx >= 0)
                    {
                        if (balanceBuffer.Length - idx - 1 >= 6)
                        {
                            weights = balanceBuffer.Substring(idx + 1, 6);
                            SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-CP2202S-C原重量{weights}", sysConfig.ElecComLog);

                            if (decimal.TryParse(weights, out r))
                            {
                                weight = r / 1000;

                                result = 1;
                                balanceBuffer = "";
                            }
                            else
                            {
                                weight = 0;
                                result = 1;
                                balanceBuffer = "";
                            }
                        }
                        else
                        {
                            balanceBuffer += balanceinput;
                        }
                    }
                    else
                    {
                        if (balanceinput.IndexOf("\r\n") <= 0)
                        {
                            balanceinput += "\r\n";
                        }
                        balanceBuffer += balanceinput;
                    }

                    #endregion

                    break;
                case "CP2202S-D":

                    #region CP2202S-D

                    // The 7 characters after STX are divided by 1000, so "0012345" gives 12.345. A
                    // failed parse gives weight 0 with result 1.
                    if (balanceBuffer.Length >= 50)
                    {
                        balanceBuffer = "";
                        break;
                    }

                    idx = balanceBuffer.IndexOf("\x0002");

                    if (idx >= 0)
                    {
                        if (balanceBuffer.Length - idx - 1 >= 7)
                        {
                            weights = balanceBuffer.Substring(idx + 1, 7);
                            SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-CP2202S-D原重量{weights}", sysConfig.ElecComLog);

                            if (decimal.TryParse(weights, out r))
                            {
                                weight = r / 1000;

                                result = 1;
                                balanceBuffer = "";
                            }
                            else
                            {
                                weight = 0;
                                result = 1;
                                balanceBuffer = "";
                            }
                        }
                        else
                        {
                            balanceBuffer += balanceinput;
                        }
                    }
                    else
                    {
                        if (balanceinput.IndexOf("\r\n") <= 0)
                        {
                            balanceinput += "\r\n";
                        }
                        balanceBuffer += balanceinput;
                    }

                    #endregion

                    break;

                //雄风
                case "XFCP-RA":

                    #region XFCP-RA

                    // The buffer is overwritten with the current chunk on every call, so nothing
                    // carries over between calls. A reading must arrive whole in a single chunk.
                    balanceBuffer = balanceinput;

                    // A chunk that contains "g" and a "\r\n" is parsed from its start up to the
                    // first "\r\n" and divided by 1000. If that text fails, the first 7 characters
                    // are tried instead. For example, " 1234.5 g\r\n" fails as a whole, then "
                    // 1234.5" parses and gives 1.2345. A chunk with "g" but no "\r\n" yields
                    // nothing.
                    if (balanceBuffer.IndexOf("g") >= 0)
                    {
                        idx = balanceBuffer.IndexOf("\r\n");

                        if (idx >= 0)
                        {
                            weights = balanceBuffer.Substring(0, idx);
                            SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-XFCP-RA原重量{weights}", sysConfig.ElecComLog);

                            if (decimal.TryParse(weights, out r))
                            {
                                weight = r / 1000;

                                result = 1;
                                balanceBuffer = "";
                            }
                            else if (balanceBuffer.Length >= 7)
                            {
                                weights = balanceBuffer.Substring(0, 7);
                                SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-XFCP-RA截取后重量{weights}", sysConfig.ElecComLog);

                                if (decimal.TryParse(weights, out r))
                                {
                                    weight = r / 1000;

                                    result = 1;
                                    balanceBuffer = "";
                                }
                                else
                                {
                                    weight = 0;
                                    result = 1;
                                    balanceBuffer = "";
                                }
                            }
                        }
                    }
                    else
                    {
                        // This appends to a buffer that the next call overwrites, so it has no
                        // effect on later calls.
                        if (balanceinput.IndexOf("\r\n") <= 0)
                        {
                            balanceinput += "\r\n";
                        }
                        balanceBuffer += balanceinput;
                    }

                    #endregion

                    break;

                //英展
                case "YZ-IBA80A-Pro":

                    #region YZ-IBA80A-Pro

                    // This model works on the current chunk only. The comma is taken as the
                    // decimal separator, and exactly three characters after it are kept. Leading
                    // zeros are then removed, but one is kept before the point. For example,
                    // "0012,345kg" becomes "0012.345" and then "12.345", and "000,500" becomes
                    // "0.500".
                    idx = balanceinput.IndexOf(",");

                    if (idx >= 0)
                    {
                        balanceinput = balanceinput.Substring(0, idx) + "." + balanceinput.Substring(idx + 1, 3);
                        SeviceLayer.Log4NetService.NotesToFile2("读取电子秤到的初始重量:" + balanceinput);

                        while (balanceinput.Substring(0, 1) == "0")
                        {
                            if (balanceinput.Substring(1, 1) == ".")
                            {
                                break;
                            }
                            balanceinput = balanceinput.Substring(1);
                        }

                        weights = balanceinput;
                        SeviceLayer.Log4NetService.NotesToFile2("读取电子秤到的weights(YZ-IBA80A-Pro):" + weights);
                        // A value that does not parse leaves result at 0 and weight at 0.
                        if (decimal.TryParse(weights, out r))
                        {
                            weight = r;
                            result = 1;
                        }
                    }

                    #endregion

                    break;

                //新光华
                case "XGH-A":

                    #region XGH-A
                    char[] wch;
                    // The ':' only has to appear somewhere; its position is not used. Positions 1
                    // to 7 are cut, trimmed and reversed, and the character at position 7 is put
                    // in front. For example, ":12.3400" gives "12.3400", reversed to "0043.21",
                    // then prefixed with '0' to "00043.21", which is 43.21.
                    idx = balanceinput.IndexOf(":");
                    if (idx >= 0)
                    {
                        weights = balanceinput.Substring(1, 7).Trim();
                        wch = weights.ToCharArray();
                        Array.Reverse(wch);
                        weights = new string(wch);
                        weights = balanceinput.Substring(7, 1) + weights;
                        SeviceLayer.Log4NetService.NotesToFile2("读取电子秤到的weights(XGH-A):" + weights);
                        if (decimal.TryParse(weights, out r))
                        {
                            weight = r;
                            result = 1;
                        }
                        else
                        {
                            result = 0;
                        }
                    }
                    #endregion

                    break;

                //雄风红绿灯
                case "XFCP-RAA":

                    #region XFCP-RAA

                    // The 8 characters after the first ':' are reversed, and the first reversed
                    // character is always dropped. If that character was '-', the value is
                    // negated. For example, "00.1234-" reverses to "-4321.00" and gives -4321.00,
                    // while "00.12340" reverses to "04321.00" and gives 4321.00.
                    idx = balanceinput.IndexOf(":");
                    if (idx >= 0)
                    {
                        weights = balanceinput.Substring(idx + 1, 8);

                        char[] rgch = weights.ToCharArray();
                        Array.Reverse(rgch);
                        weights = new string(rgch);
                        SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-原重量{weights}", sysConfig.ElecComLog);

                        decimal weightnum = 1;

                        if (weights.Substring(0, 1) == "-")
                        {
                            weightnum = -1;

                        }

                        weights = weights.Substring(1);


                        if (decimal.TryParse(weights, out r))
                        {

                            weight = r * weightnum;

                            result = 1;

                        }
                    }
                    // The buffer ends up holding the last chunk for this model, whether or not a
                    // reading was taken.
                    balanceBuffer = balanceinput;

                    #endregion
                    break;

                //千足金
                case "WS-11A-1011-1":

                    #region WS-11A-1011-1

                    if (balanceBuffer.Length >= 50)
                    {
                        balanceBuffer = "";
                        break;
                    }

                    // This uses the last LF CR pair in the buffer, with LF before CR. The 6
                    // characters after the pair are read as grams, divided by 1000 and rounded to
                    // 3 decimals. At least 8 characters from the pair onward are required, so
                    // "...\n\r012345" gives 12.345. As in the first groups, the check uses earlier
                    // data and a processed frame drops the current chunk.
                    idx = balanceBuffer.LastIndexOf(LF.ToString() + CR.ToString());

                    if (idx >= 0)
                    {
                        if (balanceBuffer.Length - idx >= 8)
                        {
                            weights = balanceBuffer.Substring(idx + 2, 6);

                            SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-千足金电子秤处理:{weights}", sysConfig.ElecComLog);

                            if (decimal.TryParse(weights, out r))
                            {
                                weight = Math.Round(r / 1000, 3);

                                result = 1;
                                balanceBuffer = "";
                            }
                            else
                            {
                                balanceBuffer = "";
                                // This failure is written through NotesToFile rather than to the
                                // ElecComLog channel.
                                SeviceLayer.Log4NetService.NotesToFile($"[GetBalWeight]-千足金电子秤处理失败:{weights}");
                            }
                        }
                        else
                        {
                            balanceBuffer += balanceinput;
                        }
                    }
                    else
                    {
                        balanceBuffer += balanceinput;
                    }


                    #endregion

                    break;
                case "WS-11A-1011-2":

                    #region WS-11A-1011-2

                    if (balanceBuffer.Length >= 50)
                    {
                        balanceBuffer = "";
                        break;
                    }

                    // Here the current chunk is checked for LF CR and appended before parsing, so
                    // a frame finished by this chunk is read in this call. The 8 characters after
                    // the first LF CR in the buffer are parsed. If fewer are available, the empty
                    // slice fails to parse.
                    if (balanceinput.IndexOf(LF.ToString() + CR.ToString()) >= 0)
                    {
                        balanceBuffer += balanceinput;

                        idx = balanceBuffer.IndexOf(LF.ToString() + CR.ToString());

                        weights = balanceBuffer.Length - idx - 2 >= 8 ? balanceBuffer.Substring(idx + 2, 8) : "";

                        SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-weights:{weights}", sysConfig.ElecComLog);
                        // A slice that does not parse leaves the buffer as it is. The buffer keeps
                        // growing until the 50-character reset empties it.
                        if (decimal.TryParse(weights, out r))
                        {

                            // The value is divided by 1000 and rounded to 3 places only when
                            // WeightUnit is "kg" or "千克". Any other setting returns the raw
                            // number.
                            if (sysConfig.WeightUnit == "kg" || sysConfig.WeightUnit == "千克")
                            {
                                r = Math.Round(r / 1000, 3);
                            }
                            weight = r;
                            result = 1;
                            balanceBuffer = "";
                        }

                    }
                    else
                    {
                        balanceBuffer += balanceinput;
                    }

                    #endregion

                    break;
                case "WS-11A-1011-3":

                    #region WS-11A-1011-3

                    // This model has no size limit. When the chunk contains LF CR, it is appended
                    // and the first 4 characters of the buffer form the number. For example,
                    // buffer "1234\n\r" gives 1234, or 1.234 with a kilogram unit setting. The
                    // buffer is cleared whether or not the number parses.
                    if (balanceinput.IndexOf(LF.ToString() + CR.ToString()) >= 0)
                    {
                        balanceBuffer += balanceinput;
                        weights = balanceBuffer.Substring(0, 4);

                        SeviceLayer.Log4NetService.NotesToFile2("读取电子秤到的weights(WS-11A-1011-3):" + weights);
                        if (decimal.TryParse(weights, out r))
                        {

                            if (sysConfig.WeightUnit == "kg" || sysConfig.WeightUnit == "千克")
                            {
                                r = Math.Round(r / 1000, 3);
                            }
                            weight = r;
                            result = 1;
                            balanceBuffer = "";
                        }
                        else
                        {
                            balanceBuffer = "";
                        }

                    }
                    else
                    {
                        balanceBuffer += balanceinput;
                    }

                    #endregion

                    break;
                case "WS-11A-1011-5":

                    #region WS-11A-1011-5

                    // Same as WS-11A-1011-3 but reads the first 5 characters. For example,
                    // "12345\n\r" gives 12345, or 12.345 in kilograms.
                    if (balanceinput.IndexOf(LF.ToString() + CR.ToString()) >= 0)
                    {
                        balanceBuffer += balanceinput;
                        weights = balanceBuffer.Substring(0, 5);

                        SeviceLayer.Log4NetService.NotesToFile2("读取电子秤到的weights(WS-11A-1011-5):" + weights);
                        if (decimal.TryParse(weights, out r))
                        {

                            if (sysConfig.WeightUnit == "kg" || sysConfig.WeightUnit == "千克")
                            {
                                r = Math.Round(r / 1000, 3);
                            }
                            weight = r;
                            result = 1;
                            balanceBuffer = "";
                        }
                        else
                        {
                            balanceBuffer = "";
                        }

                    }
                    else
                    {
                        balanceBuffer += balanceinput;
                    }

                    #endregion

                    break;

                //金时代
                case "3KG-XLA":

                    #region 3KG-XLA

                    // This model works on the current chunk only. The character at position 0 is
                    // skipped. The digits before the '.' and exactly three after it are joined
                    // without the point, so "+012.345" gives "012345", which is 12345. A '.' at
                    // position 0 fails the idx > 0 test and yields nothing.
                    idx = balanceinput.IndexOf(".");

                    if (idx > 0)
                    {
                        weights = balanceinput.Substring(1, idx - 1);

                        weights += balanceinput.Substring(idx + 1, 3);

                        SeviceLayer.Log4NetService.NotesToFile2("读取电子秤到的weights3:" + weights);

                        if (decimal.TryParse(weights, out r))
                        {

                            weight = r;
                            result = 1;

                        }
                    }
                    #endregion

                    break;

                //友升
                case "DDS-1-A":

                    #region DDS-1-A

                    // This model works on the current chunk only. A frame starts at "NS"; when the
                    // WeightAuto setting contains "自动", a frame starting "N " is accepted too.
                    idx = balanceinput.IndexOf("NS");

                    if (idx < 0 && sysConfig.WeightAuto.Contains("自动"))
                    {
                        idx = balanceinput.IndexOf("N ");
                    }

                    if (idx >= 0)
                    {
                        // At least 14 characters must follow from the marker, and positions 6 to
                        // 13 counted from the marker are the number. With the marker at position
                        // 3, chunk positions 9 to 16 are read.
                        weights = balanceinput.Substring(idx);
                        if (!string.IsNullOrWhiteSpace(weights) && weights.Length >= 14)
                        {
                            weights = weights.Substring(6, 8);

                            SeviceLayer.Log4NetService.NotesToFile2("读取电子秤到的weights(DDS-1-A):" + weights);
                            // The parse accepts a leading or trailing space or sign inside the 8
                            // characters.
                            if (weights.Length == 8 && decimal.TryParse(weights, out r))
                            {
                                weight = r;
                                result = 1;
                            }
                        }
                    }

                    #endregion

                    break;

                //金溢玉
                case "2008-V11-ZR5P6A-01-A":

                    #region 2008-V11-ZR5P6A-01-A

                    // This checks the buffered data, not this chunk, for "NS" or "N " and at least
                    // 11 characters. With the stabilize mode "否", either marker passes; otherwise
                    // only "NS" passes, and a frame marked "N " is discarded with no reading. The
                    // buffer is cleared after any frame that reaches this step, and the current
                    // chunk is dropped with it.
                    if ((balanceBuffer.IndexOf("NS") >= 0 || balanceBuffer.IndexOf("N ") >= 0) && balanceBuffer.Length >= 11)
                    {
                        if (sysConfig.GetWeightStabilizeMode == "否")
                        {
                            idx = balanceBuffer.IndexOf("NS");
                            if (idx < 0)
                            {
                                idx = balanceBuffer.IndexOf("N ");
                            }

                            if (idx >= 0)
                            {
                                statu = true;
                            }
                            else
                            {
                                statu = false;
                            }
                        }
                        else
                        {
                            idx = balanceBuffer.IndexOf("NS");
                            if (idx >= 0)
                            {
                                statu = true;
                            }
                            else
                            {
                                statu = false;
                            }
                        }
                        if (statu)
                        {
                            // The marker position is not used for slicing. Positions 4 to 9 from
                            // the start of the buffer are read, so "NS, 0012.3\r\n" gives
                            // "0012.3", which is 12.3.
                            weights = balanceBuffer.Substring(0, 11);
                            if (!string.IsNullOrWhiteSpace(weights))
                            {
                                weights = weights.Substring(4, 6);
                                if (weights.Length == 6 && decimal.TryParse(weights, out r))
                                {
                                    weight = r;
                                    result = 1;
                                    SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-2008-V11-ZR5P6A-01-A读取电子秤总重量:{weight.ToString()}", sysConfig.ElecComLog);
                                }
                            }
                        }
                        balanceBuffer = "";
                    }
                    else
                    {
                        balanceBuffer += balanceinput;
                    }

                    #endregion

                    break;
                case "DDSI-A":

                    #region DDSI-A

                    // Same marker and stabilize rules as the case above, but the buffer must hold
                    // at least 19 characters.
                    if ((balanceBuffer.IndexOf("NS") >= 0 || balanceBuffer.IndexOf("N ") >= 0) && balanceBuffer.Length >= 19)
                    {
                        if (sysConfig.GetWeightStabilizeMode == "否")
                        {
                            idx = balanceBuffer.IndexOf("NS");

                            if (idx < 0)
                            {
                                idx = balanceBuffer.IndexOf("N ");
                            }

                            if (idx >= 0)
                            {
                                statu = true;
                            }
                            else
                            {
                                statu = false;
                            }
                        }
                        else
                        {
                            idx = balanceBuffer.IndexOf("NS");
                            if (idx >= 0)
                            {
                                statu = true;
                            }
                            else
                            {
                                statu = false;
                            }
                        }

                        if (statu)
                        {
                            // Positions 6 to 13 from the start of the buffer hold the number, read
                            // from its first 17 characters.
                            weights = balanceBuffer.Substring(0, 17);
                            if (!string.IsNullOrWhiteSpace(weights))
                            {
                                weights = weights.Substring(6, 8);

                                if (weights.Length >= 6 && decimal.TryParse(weights, out r))
                                {
                                    weight = r;
                                    result = 1;
                                    SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-DDSI-1-A读取电子秤总重量:{weight.ToString()}", sysConfig.ElecComLog);
                                }
                            }
                        }

                        balanceBuffer = "";
                    }
                    else
                    {
                        balanceBuffer += balanceinput;
                    }

                    #endregion
                    break;
                case "3B3PLUS-A":

                    #region 3B3PLUS-A

                    // A frame is ready when a CR is present and at least 16 characters are
                    // buffered. The marker and stabilize rules match the cases above.
                    if (balanceBuffer.IndexOf(CR.ToString()) >= 0 && balanceBuffer.Length >= 16)
                    {
                        SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]3B3PLUS-A: {balanceBuffer}", sysConfig.ElecComLog);
                        if (sysConfig.GetWeightStabilizeMode == "否")
                        {
                            idx = balanceBuffer.IndexOf("NS");

                            if (idx < 0)
                            {
                                idx = balanceBuffer.IndexOf("N ");
                            }

                            if (idx >= 0)
                            {
                                statu = true;
                            }
                            else
                            {
                                statu = false;
                            }
                        }
                        else
                        {
                            idx = balanceBuffer.IndexOf("NS");
                            if (idx >= 0)
                            {
                                statu = true;
                            }
                            else
                            {
                                statu = false;
                            }
                        }

                        if (statu)
                        {
                            // The number is the 7 characters at positions 6 to 12 from the start
                            // of the buffer.
                            weights = balanceBuffer.Substring(0, 16);
                            if (!string.IsNullOrWhiteSpace(weights))
                            {
                                weights = weights.Substring(6, 7);
                                if (weights.Length == 7 && decimal.TryParse(weights, out r))
                                {
                                    weight = r;
                                    result = 1;
                                }
                            }
                        }
                        balanceBuffer = "";
                    }
                    else
                    {
                        balanceBuffer += balanceinput;
                    }

                    #endregion

                    break;
                case "2008-V11-ZR5P6A-01-B":

                    #region 2008-V11-ZR5P6A-01-B

                    // A frame needs a CR LF pair and at least 18 buffered characters, yet only the
                    // first 16 are used. Positions 6 to 13 hold the number.
                    if (balanceBuffer.IndexOf(CR.ToString() + LF.ToString()) >= 0 && balanceBuffer.Length >= 18)
                    {
                        if (sysConfig.GetWeightStabilizeMode == "否")
                        {
                            idx = balanceBuffer.IndexOf("NS");
                            if (idx < 0)
                            {
                                idx = balanceBuffer.IndexOf("N ");
                            }

                            if (idx >= 0)
                            {
                                statu = true;
                            }
                            else
                            {
                                statu = false;
                            }
                        }
                        else
                        {
                            idx = balanceBuffer.IndexOf("NS");
                            if (idx >= 0)
                            {
                                statu = true;
                            }
                            else
                            {
                                statu = false;
                            }
                        }
                        if (statu)
                        {
                            weights = balanceBuffer.Substring(0, 16);
                            if (!string.IsNullOrWhiteSpace(weights))
                            {
                                weights = weights.Substring(6, 8);
                                if (weights.Length == 8 && decimal.TryParse(weights, out r))
                                {
                                    weight = r;
                                    result = 1;
                                }
                            }
                        }
                        balanceBuffer = "";
                    }
                    else
                    {
                        balanceBuffer += balanceinput;
                    }

                    #endregion

                    break;

                //扬州三威
                case "C1CS-A":

                    #region C1CS-A

                    // This model works on the current chunk only and needs both STX and ETX in it.
                    // Everything after the STX is split on ','; the first field is the number, so
                    // STX "12.345,g" ETX gives 12.345. Split always returns at least one element.
                    idx = balanceinput.IndexOf(STX.ToString());
                    if (idx >= 0 && balanceinput.IndexOf(ETX.ToString()) >= 0)
                    {
                        weights = balanceinput.Substring(idx + 1);

                        string[] sxList = weights.Split(',');

                        if (sxList.Length > 0)
                        {
                            weights = sxList[0];
                            SeviceLayer.Log4NetService.NotesToFile2($"[GetBalWeight]-{weights}");
                            if (decimal.TryParse(weights, out r))
                            {
                                weight = r;
                                result = 1;
                                // This model never fills balanceBuffer. Clearing it only discards
                                // data left by another model.
                                balanceBuffer = "";
                            }
                        }
                    }

                    #endregion

                    break;
                case "M300-V3-ZTP-D1-A":

                    #region M300-V3-ZTP-D1-A

                    // This model works on the current chunk only. The 7 characters after the first
                    // STX are trimmed and divided by 1000, so STX " 012345" gives 12.345. If fewer
                    // than 7 characters follow, Substring throws, the catch substitutes "0", and
                    // the call returns 1 with weight 0.
                    SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-{balanceinput}", sysConfig.ElecComLog);
                    idx = balanceinput.IndexOf(STX.ToString());
                    if (idx >= 0)
                    {
                        try
                        {
                            weights = balanceinput.Substring(idx + 1, 7).Trim();
                        }
                        catch
                        {

                            weights = "0";

                        }
                        if (decimal.TryParse(weights, out r))
                        {
                            weight = r / 1000;
                            result = 1;
                            balanceBuffer = "";
                        }
                    }

                    #endregion

                    break;

                //金天宇
                case "DS606-1-A":

                    #region DS606-1-A

                    // Chunks are collected until one containing ETX arrives. That chunk is
                    // appended, and the 5 characters at positions 6 to 10 of the whole buffer are
                    // divided by 1000; "12345" there gives 12.345.
                    idx = balanceinput.IndexOf(ETX.ToString());
                    if (idx >= 0)
                    {
                        balanceBuffer += balanceinput;
                        // With fewer than 11 characters, the slice is empty and fails to parse.
                        weights = balanceBuffer.Length >= 11 ? balanceBuffer.Substring(6, 5) : "";
                        SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-{weights}", sysConfig.ElecComLog);
                        if (decimal.TryParse(weights, out r))
                        {
                            weight = r / 1000;
                            result = 1;
                        }
                        // The buffer restarts with whatever followed the ETX in this chunk, so the
                        // start of the next frame is kept.
                        balanceBuffer = balanceinput.Substring(idx + 1);
                    }
                    else
                    {
                        balanceBuffer += balanceinput;
                    }

                    #endregion

                    break;
                case "TY-9B":

                    #region TY-9B

                    // Same as DS606-1-A, logged under the TY-9B tag.
                    idx = balanceinput.IndexOf(ETX.ToString());
                    if (idx >= 0)
                    {
                        balanceBuffer += balanceinput;
                        weights = balanceBuffer.Length >= 11 ? balanceBuffer.Substring(6, 5) : "";
                        SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-TY-9B:{weights}", sysConfig.ElecComLog);
                        if (decimal.TryParse(weights, out r))
                        {
                            weight = r / 1000;
                            result = 1;
                        }
                        balanceBuffer = balanceinput.Substring(idx + 1);
                    }
                    else
                    {
                        balanceBuffer += balanceinput;
                    }

                    #endregion

                    break;
                case "YHL-1":

                    #region YHL-1

                    // Same ETX framing, slice and carry-over as DS606-1-A. The value is not
                    // divided, and a reading is taken only when position 4 of this chunk (not of
                    // the buffer) is '0'.
                    idx = balanceinput.IndexOf(ETX.ToString());
                    if (idx >= 0)
                    {
                        balanceBuffer += balanceinput;
                        if (balanceinput.Length > 4 && balanceinput.Substring(4, 1) == "0")
                        {
                            weights = balanceBuffer.Length >= 11 ? balanceBuffer.Substring(6, 5) : "";
                            SeviceLayer.Log4NetService.NotesToFile2("读取电子秤到的weights(YHL-1):" + weights);
                            if (decimal.TryParse(weights, out r))
                            {
                                weight = r;
                                result = 1;
                            }
                        }
                        balanceBuffer = balanceinput.Substring(idx + 1);
                    }
                    else
                    {
                        balanceBuffer += balanceinput;
                    }

                    #endregion

                    break;
                case "DS606-1-B":

                    #region DS606-1-B

                    // This model works on the current chunk only. It needs "kg" and at least 10
                    // characters, and positions 2 to 9 are the number. For example, "S, 012.345kg"
                    // gives " 012.345", which is 12.345.
                    balanceBuffer = balanceinput;
                    idx = balanceBuffer.IndexOf("kg");
                    if (idx >= 0 && balanceBuffer.Length >= 10)
                    {
                        weights = balanceBuffer.Substring(2, 8);
                        if (!string.IsNullOrWhiteSpace(weights) && weights.Length == 8 && decimal.TryParse(weights, out r))
                        {
                            weight = r;
                            result = 1;
                            SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-DS606-1-B读取电子秤总重量:{weight.ToString()}", sysConfig.ElecComLog);
                        }
                    }
                    // Cleared on every call for this model, so nothing carries over.
                    balanceBuffer = "";

                    #endregion

                    break;

                //凯宏祥
                case "KHX-A":

                    #region KHX-A

                    // Same parsing as M300-V3-ZTP-D1-A, including the fallback to weight 0 with
                    // result 1 when fewer than 7 characters follow the STX.
                    SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-KHX-A:{balanceinput}", sysConfig.ElecComLog);
                    idx = balanceinput.IndexOf(STX.ToString());
                    if (idx >= 0)
                    {
                        try
                        {
                            weights = balanceinput.Substring(idx + 1, 7).Trim();
                        }
                        catch
                        {

                            weights = "0";

                        }
                        if (decimal.TryParse(weights, out r))
                        {
                            weight = r / 1000;
                            result = 1;
                            balanceBuffer = "";
                        }
                    }

                    #endregion

                    break;
                case "JTY":

                    #region JTY

                    // Like DS606-1-B, but reads 7 characters at positions 2 to 8. For example, "S,
                    // 12.345kg" gives " 12.345", which is 12.345.
                    balanceBuffer = balanceinput;
                    idx = balanceBuffer.IndexOf("kg");
                    if (idx >= 0 && balanceBuffer.Length >= 10)
                    {
                        weights = balanceBuffer.Substring(2, 7);
                        if (!string.IsNullOrWhiteSpace(weights) && weights.Length == 7 && decimal.TryParse(weights, out r))
                        {
                            weight = r;
                            result = 1;
                            SeviceLayer.Log4NetService.NotesToFile3($"[GetBalWeight]-JTY读取电子秤总重量:{weight.ToString()}", sysConfig.ElecComLog);
                        }
                    }
                    balanceBuffer = "";

                    #endregion

                    break;
                default:
                    // Models not listed above are not parsed, and the buffer is left as it was.
                    result = 0;
                    break;
            }
            // Each case has already set weight; the return value is the only sign of whether it
            // holds a fresh reading.
            return result;
        }
    }
}
