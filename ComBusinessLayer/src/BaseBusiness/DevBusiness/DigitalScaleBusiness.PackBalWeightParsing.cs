/*
 * Decodes the hex text that a serial weighing scale sends into a weight, choosing the frame layout
 * by the scale model named in ElecName. Each call adds the new chunk to pendingData, which
 * keeps its content between calls, so a frame split across several reads is joined before parsing.
 * Each model either starts a fresh buffer when a chunk carries its start marker or caps the buffer
 * length, and it drops or trims the consumed text once a frame is read. Two-character hex pairs at
 * fixed offsets from a marker become bytes, which are then read as digit text or, in the default
 * layout, checksummed and read as a hex number. The call returns 1 once it has decided on a
 * weight, including a decided zero, and 0 while more data is needed or after a logged exception.
 */
using System;
using System.Linq;
using System.Text;

using System.Windows.Controls;
using System.Windows;

using System.Web;
using System.IO.Ports;

using SeviceLayer;
using Models;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using Newtonsoft.Json;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    public partial class DigitalScaleBusiness : IDigitalScaleBusiness
    {
        /// <summary>
        /// Call this once per received chunk, in arrival order, because the result depends on the
        /// text left in pendingData by earlier calls. A return of 1 means weight is final. A return
        /// of 0 means the caller should keep feeding data. The KSiR6_3 and KSiALL unstable path
        /// assigns weight but still returns 0.
        /// </summary>
        public int GetPackBalWeight(string balancehexstr, out decimal weight)
        {
            // The out parameter must be assigned on every path, and 0 is also the value reported
            // for a missing or unreadable frame.
            weight = 0;
            // This is the result flag. It stays 0 until some branch decides on a reading, and it
            // is returned unchanged after the catch block logs an exception.
            int e = 0;

            string hexStr = "";
            // Only the KSI_500, KSiR6_5C and 751912V branches set and test this value.
            string unit = "kg";

            // Only the KSiR6_3 and KSiALL branches use this flag, to decide whether a parsed value
            // ends the read.
            bool IsStable = false;


            // In the first case group, this holds the five bytes decoded from ten hex characters,
            // which are then read as digit text.
            byte[] currw = new byte[5];

            int i = 0;

            string recestr = balancehexstr;
            string stable1 = "";
            string stable2 = "";
            decimal ww1 = 0;
            try
            {
                // Model names are matched exactly and with case, so "KSI_500" and "KSi_510RS" go
                // to different branches. Any name not listed falls to the default checksum-based
                // layout.
                switch (ElecName)
                {
                    case "KSi_510":
                    case "KSiAV4":
                    case "KSi_510RS":
                    case "KSi_510_RS":
                    case "KSi_51V_RS":
                    case "7TN":
                        // A chunk containing "ST" starts a new buffer and discards any partial
                        // text. Any other chunk is appended to what is already buffered.
                        if (recestr.Contains("ST"))
                        {
                            this.pendingData = recestr;
                        }
                        else
                        {
                            this.pendingData = this.pendingData + recestr;
                        }
                        // Nothing is parsed until at least 50 characters have gathered. Until then
                        // 0 is returned and the buffer is kept.
                        if (this.pendingData.Length >= 50)
                        {
                            i = this.pendingData.IndexOf("ST");
                            // The ten hex characters start 12 characters after "ST". For example,
                            // "3031323334" gives the text "01234", which parses to 1234 and is
                            // scaled by 1/1000 to 1.234.
                            hexStr = this.pendingData.Substring(i + 12, 10);
                            currw[0] = Convert.ToByte(hexStr.Substring(0, 2), 16);
                            currw[1] = Convert.ToByte(hexStr.Substring(2, 2), 16);
                            currw[2] = Convert.ToByte(hexStr.Substring(4, 2), 16);
                            currw[3] = Convert.ToByte(hexStr.Substring(6, 2), 16);
                            currw[4] = Convert.ToByte(hexStr.Substring(8, 2), 16);
                            // If the text does not parse, e stays 0, but the buffer is still
                            // cleared below, so the next call starts over.
                            if (decimal.TryParse(System.Text.Encoding.Default.GetString(currw), out weight))
                            {
                                weight = Math.Round(weight / 1000, 3);
                                e = 1;
                            }
                            this.pendingData = "";
                        }
                        break;
                    case "KSI_500RS":
                        // Text over 200 characters is dropped before appending, so a stream that
                        // never shows a start marker cannot grow the buffer without bound.
                        if (this.pendingData.Length >= 200)
                            this.pendingData = "";
                        this.pendingData = this.pendingData + recestr;

                        if (this.pendingData.Length >= 16)
                        {
                            // The whole buffer is logged with a fixed prefix to the log target in
                            // ElecParam.ElecComLog before any parsing.
                            Log4NetService.NotesToFile3("通讯日志：" + this.pendingData, ElecParam.ElecComLog);
                            i = this.pendingData.IndexOf("\x02");
                            // If 16 or more characters hold no \x02 marker, the call reports a
                            // decided zero rather than waiting for more data.
                            if (i < 0)
                            {
                                weight = 0;
                                e = 1;
                            }
                            else if (this.pendingData.Length >= i + 16)
                            {
                                // This is reached only when all 16 characters from the marker are
                                // present; otherwise the partial frame stays buffered and 0 is
                                // returned. Characters i+2 to i+15 hold seven hex pairs.
                                hexStr = this.pendingData.Substring(i + 2, 14);
                                byte[] bytes = new byte[7];
                                bytes[0] = Convert.ToByte(hexStr.Substring(0, 2), 16);
                                bytes[1] = Convert.ToByte(hexStr.Substring(2, 2), 16);
                                bytes[2] = Convert.ToByte(hexStr.Substring(4, 2), 16);
                                bytes[3] = Convert.ToByte(hexStr.Substring(6, 2), 16);
                                bytes[4] = Convert.ToByte(hexStr.Substring(8, 2), 16);
                                bytes[5] = Convert.ToByte(hexStr.Substring(10, 2), 16);
                                bytes[6] = Convert.ToByte(hexStr.Substring(12, 2), 16);
                    
                                // The seven bytes are read as text and taken as the weight with no
                                // scaling, unlike the first case group.
                                if (decimal.TryParse(System.Text.Encoding.Default.GetString(bytes), out weight))
                                {
                                    weight = weight*decimal.One;
                                    e = 1;
                                }
                                else
                                {
                                    // A frame whose digits cannot be parsed still ends the read,
                                    // with a weight of zero.
                                    weight = 0;
                                    e = 1;
                                }
                                // Only the consumed 16-character frame is removed. Any text after
                                // it stays for the next call.
                                this.pendingData = this.pendingData.Substring(i + 16);
                            }

                        }


                        break;
                    case "KSiR6_3":
                        // This branch uses the same 200-character cap as KSI_500RS, but it needs
                        // 32 characters before it looks for a frame.
                        if (this.pendingData.Length >= 200)
                            this.pendingData = "";
                        this.pendingData = this.pendingData + recestr;

                        if (this.pendingData.Length >= 32)
                        {
                            i = this.pendingData.IndexOf("\x02");
                            if (i < 0)
                            {
                                weight = 0;
                                e = 1;
                            }
                            else
                            {
                                // A setting of "1" treats every frame as stable and skips the "ST"
                                // check two characters after the marker.
                                if (ElecParam.GetWeightStabilizeMode == "1")
                                {
                                    IsStable = true;
                                }
                                else
                                if (this.pendingData.Substring(i + 2, 2) == "ST")
                                {
                                    IsStable = true;
                                }
                                else
                                {
                                    IsStable = false;
                                }

                                // A frame spans 30 characters from the marker. Until all of them
                                // are present, the buffer is kept and 0 is returned.
                                if (this.pendingData.Length >= i + 30)
                                {
                                    // The digits occupy characters i+4 to i+17, as seven hex pairs
                                    // read as text.
                                    hexStr = this.pendingData.Substring(i + 4, 14);
                                    byte[] bytes = new byte[7];
                                    bytes[0] = Convert.ToByte(hexStr.Substring(0, 2), 16);
                                    bytes[1] = Convert.ToByte(hexStr.Substring(2, 2), 16);
                                    bytes[2] = Convert.ToByte(hexStr.Substring(4, 2), 16);
                                    bytes[3] = Convert.ToByte(hexStr.Substring(6, 2), 16);
                                    bytes[4] = Convert.ToByte(hexStr.Substring(8, 2), 16);
                                    bytes[5] = Convert.ToByte(hexStr.Substring(10, 2), 16);
                                    bytes[6] = Convert.ToByte(hexStr.Substring(12, 2), 16);

                                    string kk = System.Text.Encoding.Default.GetString(bytes);
                                    // Two flag pairs follow the digits. Note the naming order:
                                    // stable2 is read at i+18 and stable1 at i+20.
                                    stable2 = this.pendingData.Substring(i + 18, 2);
                                    stable1 = this.pendingData.Substring(i + 20, 2);
                                    // Sign and decimal-point characters are removed before
                                    // parsing. For example, "+012.34" becomes "01234", which
                                    // parses to 1234.
                                    if (decimal.TryParse(kk.Replace("+", "").Replace(".", ""), out ww1))
                                    {
                                        if (IsStable)
                                        {
                                            // The four flag combinations listed here keep the
                                            // parsed integer as it is. Any other pair divides it
                                            // by 1000 and rounds to three places, so 1234 becomes
                                            // 1.234.
                                            if ((stable1 == "00") && (stable2 == "04"))
                                            {
                                            }
                                            else if ((stable1 == "01") && (stable2 == "00"))
                                            {
                                            }
                                            else if ((stable1 == "02") && (stable2 == "00"))
                                            {
                                            }
                                            else if ((stable1 == "08") && (stable2 == "00"))
                                            {
                                            }
                                            else
                                            {
                                                ww1 = Math.Round(ww1 / 1000, 3);
                                            }
                                            weight = ww1;
                                            e = 1;
                                        }
                                        else
                                        {
                                            // For an unstable frame the value is exposed through
                                            // weight, but e stays 0, so the caller keeps reading.
                                            // The frame is still trimmed below.
                                            weight = ww1;
                                        }
                                    }
                                    else
                                    {
                                        // Digits that cannot be parsed give a decided zero,
                                        // whether or not the frame was stable.
                                        weight = 0;
                                        e = 1;
                                    }
                                    // Removes the 30-character frame and keeps any text after it
                                    // for the next call.
                                    this.pendingData = this.pendingData.Substring(i + 30);
                                }
                            }
                        }
                        break;
                    case "KSiALL":
                        // This branch parses frames the same way as KSiR6_3. The difference is
                        // that the buffer restarts whenever a chunk contains the \x02 character,
                        // instead of using a length cap.
                        if (recestr.Contains("\x02"))
                        {
                            this.pendingData = recestr;
                        }
                        else
                        {
                            this.pendingData = this.pendingData + recestr;
                        }

                        if (this.pendingData.Length >= 32)
                        {
                            i = this.pendingData.IndexOf("\x02");
                            if (i < 0)
                            {
                                weight = 0;
                                e = 1;
                            }
                            else
                            {
                                if (ElecParam.GetWeightStabilizeMode == "1")
                                {
                                    IsStable = true;
                                }
                                else
                                if (this.pendingData.Substring(i + 2, 2) == "ST")
                                {
                                    IsStable = true;
                                }
                                else
                                {
                                    IsStable = false;
                                }

                                if (this.pendingData.Length >= i + 30)
                                {
                                    hexStr = this.pendingData.Substring(i + 4, 14);
                                    byte[] bytes = new byte[7];
                                    bytes[0] = Convert.ToByte(hexStr.Substring(0, 2), 16);
                                    bytes[1] = Convert.ToByte(hexStr.Substring(2, 2), 16);
                                    bytes[2] = Convert.ToByte(hexStr.Substring(4, 2), 16);
                                    bytes[3] = Convert.ToByte(hexStr.Substring(6, 2), 16);
                                    bytes[4] = Convert.ToByte(hexStr.Substring(8, 2), 16);
                                    bytes[5] = Convert.ToByte(hexStr.Substring(10, 2), 16);
                                    bytes[6] = Convert.ToByte(hexStr.Substring(12, 2), 16);

                                    string kk = System.Text.Encoding.Default.GetString(bytes);
                                    stable2 = this.pendingData.Substring(i + 18, 2);
                                    stable1 = this.pendingData.Substring(i + 20, 2);
                                    if (decimal.TryParse(kk.Replace("+", "").Replace(".", ""), out ww1))
                                    {
                                        if (IsStable)
                                        {
                                            if ((stable1 == "00") && (stable2 == "04"))
                                            {
                                            }
                                            else if ((stable1 == "01") && (stable2 == "00"))
                                            {
                                            }
                                            else if ((stable1 == "02") && (stable2 == "00"))
                                            {
                                            }
                                            else if ((stable1 == "08") && (stable2 == "00"))
                                            {
                                            }
                                            else
                                            {
                                                ww1 = Math.Round(ww1 / 1000, 3);
                                            }
                                            weight = ww1;
                                            e = 1;
                                        }
                                        else
                                        {
                                            weight = ww1;
                                        }
                                    }
                                    else
                                    {
                                        weight = 0;
                                        e = 1;
                                    }
                                    this.pendingData = this.pendingData.Substring(i + 30);
                                }
                            }
                        }
                        break;
                    case "KSiR6_5":
                        // This branch caps the buffer at 100 characters and waits for 62 before
                        // searching for "ST".
                        if (this.pendingData.Length >= 100)
                            this.pendingData = "";
                        this.pendingData = this.pendingData + recestr;
                        if (this.pendingData.Length >= 62)
                        {
                            i = this.pendingData.IndexOf("ST");
                            if (i < 0)
                            {
                                weight = 0;
                                e = 1;
                            }
                            else if (this.pendingData.Length >= i + 20)
                            {
                                // Seven hex pairs starting four characters after "ST" are read as
                                // text and used unscaled. There is no stability or flag check in
                                // this branch.
                                hexStr = this.pendingData.Substring(i + 4, 14);
                                byte[] bytes = new byte[7];
                                bytes[0] = Convert.ToByte(hexStr.Substring(0, 2), 16);
                                bytes[1] = Convert.ToByte(hexStr.Substring(2, 2), 16);
                                bytes[2] = Convert.ToByte(hexStr.Substring(4, 2), 16);
                                bytes[3] = Convert.ToByte(hexStr.Substring(6, 2), 16);
                                bytes[4] = Convert.ToByte(hexStr.Substring(8, 2), 16);
                                bytes[5] = Convert.ToByte(hexStr.Substring(10, 2), 16);
                                bytes[6] = Convert.ToByte(hexStr.Substring(12, 2), 16);
                                if (decimal.TryParse(System.Text.Encoding.Default.GetString(bytes), out ww1))
                                {
                                    weight = ww1;
                                    e = 1;
                                }
                                else
                                {
                                    weight = 0;
                                    e = 1;
                                }
                                this.pendingData = this.pendingData.Substring(Math.Min(i + 58, this.pendingData.Length));
                            }

                        }
                        break;
                    case "KSI_500":
                        // A chunk containing "ST" replaces the buffer. Other chunks are appended
                        // to it.
                        if (recestr.Contains("ST"))
                        {
                            this.pendingData = recestr;
                        }
                        else
                        {
                            this.pendingData = this.pendingData + recestr;
                        }
                        Log4NetService.NotesToFile3("通讯日志：" + this.pendingData, ElecParam.ElecComLog);

                        if (this.pendingData.Length >= 62)
                        {
                            // The weight is located from the "wn" marker. "ST" only has to be
                            // present somewhere, and with no "wn" the call returns 0 and waits.
                            int n = this.pendingData.IndexOf("wn");
                            i = this.pendingData.IndexOf("ST");
                            if (i < 0)
                            {
                                weight = 0;
                                e = 1;
                            }
                            else
                            {
                                if (n >= 0 && this.pendingData.Length >= n + 36)
                                {
                                    // This inner try turns any substring or hex-conversion failure
                                    // into a decided zero, so the exception never reaches the
                                    // outer catch.
                                    try
                                    {
                                        // The digits are seven hex pairs at n+22 to n+35, and the
                                        // unit flag sits just before them at n+20.
                                        hexStr = this.pendingData.Substring(n +  22, 14);
                                        byte[] bytes = new byte[7];
                                        bytes[0] = Convert.ToByte(hexStr.Substring(0, 2), 16);
                                        bytes[1] = Convert.ToByte(hexStr.Substring(2, 2), 16);
                                        bytes[2] = Convert.ToByte(hexStr.Substring(4, 2), 16);
                                        bytes[3] = Convert.ToByte(hexStr.Substring(6, 2), 16);
                                        bytes[4] = Convert.ToByte(hexStr.Substring(8, 2), 16);
                                        bytes[5] = Convert.ToByte(hexStr.Substring(10, 2), 16);
                                        bytes[6] = Convert.ToByte(hexStr.Substring(12, 2), 16);

                                        string kk = System.Text.Encoding.Default.GetString(bytes);
                                       
                                        if (this.pendingData.Substring(n + 20, 2) == "00")
                                        {
                                            unit = "kg";
                                        }
                                        else
                                        {
                                            unit = "lb";
                                        }
                                        // The digit text is parsed as it is, with no sign or
                                        // decimal-point stripping and no scaling.
                                        if (decimal.TryParse(kk, out ww1))
                                        {
                                           
                                            if (unit == "kg")
                                            {
                                                weight = ww1;
                                            }
                                            else
                                            {
                                                weight = 0 - ww1;
                                            }
                                            e = 1;
                                        }
                                        else
                                        {
                                            weight = 0;
                                            e = 1;
                                        }

                                        // The buffer is emptied after any decided frame, so no
                                        // leftover text carries into the next call.
                                        this.pendingData = "";
                                    }
                                    catch
                                    {
                                        weight = 0;
                                        e = 1;
                                    }
                                }
                            }
                        }
                        // After the switch logic, a chunk containing "ST" empties the buffer only
                        // when a frame was decided on this call, so a frame start waits for its rest.
                        if (recestr.Contains("ST") && e == 1)
                        {
                            this.pendingData = "";
                        }
                        break;
                    case "KSiR6_5C":
                        // This branch caps the buffer at 50 characters and needs 42 before
                        // parsing.
                        if (this.pendingData.Length >= 50)
                            this.pendingData = "";
                        this.pendingData = this.pendingData + recestr;
                        Log4NetService.NotesToFile3("通讯日志：" + this.pendingData, ElecParam.ElecComLog);

                        if (this.pendingData.Length >= 42)
                        {
                            i = this.pendingData.IndexOf("ST");
                            if (i < 0)
                            {
                                weight = 0;
                                e = 1;
                            }
                            else
                            {
                                if (this.pendingData.Length >= 42)
                                {
                                    try
                                    {
                                        // The digits are read from fixed offsets at the start of
                                        // the buffer, not relative to the "ST" position. "ST" only
                                        // needs to appear somewhere in the buffer.
                                        hexStr = this.pendingData.Substring(2, 14);
                                        byte[] bytes = new byte[7];
                                        bytes[0] = Convert.ToByte(hexStr.Substring(0, 2), 16);
                                        bytes[1] = Convert.ToByte(hexStr.Substring(2, 2), 16);
                                        bytes[2] = Convert.ToByte(hexStr.Substring(4, 2), 16);
                                        bytes[3] = Convert.ToByte(hexStr.Substring(6, 2), 16);
                                        bytes[4] = Convert.ToByte(hexStr.Substring(8, 2), 16);
                                        bytes[5] = Convert.ToByte(hexStr.Substring(10, 2), 16);
                                        bytes[6] = Convert.ToByte(hexStr.Substring(12, 2), 16);

                                        string kk = System.Text.Encoding.Default.GetString(bytes);

                                        if (this.pendingData.Substring(0, 2) == "OL")
                                        {
                                            unit = "kg";
                                        }
                                        else
                                        {
                                            unit = "lb";
                                        }
                                        // The decoded text is parsed without scaling. A failed
                                        // parse ends the read with zero.
                                        if (decimal.TryParse(kk, out ww1))
                                        {

                                            if (unit == "kg")
                                            {
                                                weight = ww1;
                                            }
                                            else
                                            {
                                                weight = 0 - ww1;
                                            }
                                            e = 1;
                                        }
                                        else
                                        {
                                            weight = 0;
                                            e = 1;
                                        }

                                        // The buffer is cleared after every decided frame in this
                                        // branch.
                                        this.pendingData = "";
                                    }
                                    catch
                                    {
                                        weight = 0;
                                        e = 1;
                                    }
                                }
                            }
                        }
                        if (recestr.Contains("ST"))
                        {
                            this.pendingData = "";
                        }
                        break;
                    case "751912V":

                        // A chunk containing "HD" starts a new buffer, and the later search for
                        // "HD" anchors the frame.
                        if (recestr.Contains("HD"))
                        {
                            this.pendingData = recestr;
                        }
                        else
                        {
                            this.pendingData = this.pendingData + recestr;
                        }
                        Log4NetService.NotesToFile3("通讯日志：" + this.pendingData, ElecParam.ElecComLog);

                        if (this.pendingData.Length >= 36)
                        {
                            i = this.pendingData.IndexOf("HD");
                            if (i < 0)
                            {
                                weight = 0;
                                e = 1;
                            }
                            else
                            {
                                if (this.pendingData.Length >= i + 28)
                                {
                                    try
                                    {
                                        // Seven hex pairs starting 14 characters after "HD" hold
                                        // the digit text.
                                        hexStr = this.pendingData.Substring(i +14, 14);
                                        byte[] bytes = new byte[7];
                                        bytes[0] = Convert.ToByte(hexStr.Substring(0, 2), 16);
                                        bytes[1] = Convert.ToByte(hexStr.Substring(2, 2), 16);
                                        bytes[2] = Convert.ToByte(hexStr.Substring(4, 2), 16);
                                        bytes[3] = Convert.ToByte(hexStr.Substring(6, 2), 16);
                                        bytes[4] = Convert.ToByte(hexStr.Substring(8, 2), 16);
                                        bytes[5] = Convert.ToByte(hexStr.Substring(10, 2), 16);
                                        bytes[6] = Convert.ToByte(hexStr.Substring(12, 2), 16);

                                        string kk = System.Text.Encoding.Default.GetString(bytes);

                                        // The pair before the digits is the sign: "2D" (a minus) makes the weight negative.
                                        if (this.pendingData.Substring(i+12, 2) != "2D")
                                        {
                                            unit = "kg";
                                        }
                                        else
                                        {
                                            unit = "lb";
                                        }
                                        if (decimal.TryParse(kk, out ww1))
                                        {

                                            if (unit == "kg")
                                            {
                                                weight = ww1;
                                            }
                                            else
                                            {
                                                weight = 0 - ww1;
                                            }
                                            e = 1;
                                        }
                                        else
                                        {
                                            weight = 0;
                                            e = 1;
                                        }

                                        // The buffer is emptied once a reading or a zero has been
                                        // decided.
                                        this.pendingData = "";
                                    }
                                    catch
                                    {
                                        weight = 0;
                                        e = 1;
                                    }
                                }
                            }
                        }
                        // The buffer is also cleared at the end whenever the raw chunk contains
                        // "ST", independent of the "HD" marker.
                        if (recestr.Contains("ST"))
                        {
                            this.pendingData = "";
                        }
                        break;


                    default:

                        // In the default layout, only a chunk that begins with "ST" starts a new
                        // buffer. A chunk with "ST" elsewhere is appended.
                        if (recestr.StartsWith("ST"))
                        {
                            this.pendingData = recestr;
                        }
                        else
                        {
                            this.pendingData = this.pendingData + recestr;
                        }
                        Log4NetService.NotesToFile3("通讯日志：" + this.pendingData, ElecParam.ElecComLog);
                        // Twenty characters is the shortest frame this layout reads, so shorter
                        // buffers return 0 and wait.
                        if (this.pendingData.Length >= 20)
                        {
                            // Characters 4 and 5 hold the length byte, and a full frame needs
                            // 2*lengthByte+6 characters. For example, lengthByte 0x07 needs 20 characters and
                            // lengthByte 0x0F needs 36.
                            int lengthByte = Int32.Parse(this.pendingData.Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                            if (this.pendingData.Length >= (2 * lengthByte + 6))
                            {
                                // Characters 6 and 7 select the frame type: "00" is the short
                                // seven-byte form and "10" is the long fifteen-byte form.
                                if (this.pendingData.Substring(6, 2) == "00")
                                {
                                    // The seven bytes from the length byte up to character 17 are
                                    // checksummed and compared with the byte at characters 18 and
                                    // 19. On a mismatch, e stays 0.
                                    byte[] bytes ={
              GetHexValue(this.pendingData.Substring(4, 2)),
              GetHexValue(this.pendingData.Substring(6, 2)),
              GetHexValue(this.pendingData.Substring(8, 2)),
              GetHexValue(this.pendingData.Substring(10, 2)),
              GetHexValue(this.pendingData.Substring(12, 2)),
              GetHexValue(this.pendingData.Substring(14, 2)),
              GetHexValue(this.pendingData.Substring(16, 2))
                    };
                                    byte b = GetHexValue(this.pendingData.Substring(18, 2));
                                    if (SumCheck(bytes) == b)
                                    {
                                        // The weight is a three-byte hex number at characters 12
                                        // to 17, divided by 1000. "0004D2" is 1234, giving 1.234,
                                        // or -1.234 when characters 10 and 11 read "2D". The
                                        // largest value, FFFFFF, gives 16777.215.
                                        hexStr = this.pendingData.Substring(12, 6);
                                        if (this.pendingData.Substring(10, 2) == "2D")
                                        {
                                            weight = 0 - (decimal)Int32.Parse(hexStr, System.Globalization.NumberStyles.AllowHexSpecifier) / 1000;
                                        }
                                        else
                                        {
                                            weight = (decimal)Int32.Parse(hexStr, System.Globalization.NumberStyles.AllowHexSpecifier) / 1000;
                                        }
                                        e = 1;
                                    }
                                }
                                // The long frame checksums the fifteen bytes at characters 4 to 33
                                // against the byte at 34 and 35. The weight sits at the same
                                // offsets as in the short form.
                                if (this.pendingData.Substring(6, 2) == "10" && this.pendingData.Length >= (2 * lengthByte + 6))
                                {
                                    byte[] bytes ={
              GetHexValue(this.pendingData.Substring(4, 2)),
              GetHexValue(this.pendingData.Substring(6, 2)),
              GetHexValue(this.pendingData.Substring(8, 2)),
              GetHexValue(this.pendingData.Substring(10, 2)),
              GetHexValue(this.pendingData.Substring(12, 2)),
              GetHexValue(this.pendingData.Substring(14, 2)),
              GetHexValue(this.pendingData.Substring(16, 2)),
              GetHexValue(this.pendingData.Substring(18, 2)),
              GetHexValue(this.pendingData.Substring(20, 2)),
              GetHexValue(this.pendingData.Substring(22, 2)),
              GetHexValue(this.pendingData.Substring(24, 2)),
              GetHexValue(this.pendingData.Substring(26, 2)),
              GetHexValue(this.pendingData.Substring(28, 2)),
              GetHexValue(this.pendingData.Substring(30, 2)),
              GetHexValue(this.pendingData.Substring(32, 2))
                    };
                                    byte b = GetHexValue(this.pendingData.Substring(34, 2));
                                    if (SumCheck(bytes) == b)
                                    {
                                        hexStr = this.pendingData.Substring(12, 6);
                                        if (this.pendingData.Substring(10, 2) == "2D")
                                        {
                                            weight = 0 - (decimal)Int32.Parse(hexStr, System.Globalization.NumberStyles.AllowHexSpecifier) / 1000;
                                        }
                                        else
                                        {
                                            weight = (decimal)Int32.Parse(hexStr, System.Globalization.NumberStyles.AllowHexSpecifier) / 1000;
                                        }
                                        e = 1;
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with its message under a fixed prefix, for example bad
                // hex, a substring past the buffer end, or a failed Int32.Parse. The method then
                // returns e as it stood at that point.
                Log4NetService.NotesToFile("称重异常" + ex.Message);

            }
            // The buffer state left by this call carries into the next one, so callers should not
            // reset it between reads of the same stream.
            return e;
        }
    }

}
