/*
 * Handles weight readings from a serial-port scale and builds the request commands and checksums
 * used to talk to it. When data arrives, all pending bytes are read and turned into two forms:
 * decoded text and a string of hex digits. A parser is chosen by the configured device name, and
 * its value is scaled by the unit setting. A reading is marked successful once the same value
 * arrives twice in a row, using lSaia22DfFC as the previous reading. Results go to VhjiaM1y8He,
 * hYaia4uEw6l and KgFiarkKJPS.
 */
namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Linq;
    using System.Text;
    using ComBusinessLayer.IBaseBusiness.IDevBusiness;
    using Models.DeviceModels;
    using Models.SetModels;
    using SeviceLayer;

    /// <summary>
    /// 数显电子秤业务
    /// </summary>
    public partial class DigitalScaleBusiness
            : IDigitalScaleBusiness
    {
        /// <summary>
        /// Returns true only when the name exactly matches one of the listed codes; the match is
        /// case-sensitive and has no partial matching.
        /// </summary>
        private bool IsVkel(string name)
        {
            bool flag = false;
            List<string> strings = new List<string>()
            {
                "D70","D71","D66","D67","D60","D65","D64","D68","D69"
            };
            if (strings.IndexOf(name) >= 0)
            {
                flag = true;
            }
            else
            {
                flag = false;
            }
            return flag;
        }
        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // The buffer is sized from the bytes waiting when the event fires, so one read
                // takes everything queued at that moment.
                byte[] data = new byte[qjOiahx6WEM.BytesToRead];

                string strReceiveData = string.Empty;
                string strReceiveData2 = string.Empty;
                qjOiahx6WEM.Read(data, 0, data.Length);
                strReceiveData = Encoding.Default.GetString(data);
                // The empty check runs after the read; zero waiting bytes leaves both strings
                // empty and ends the handler with no state change.
                if (data.Count() < 1)
                {
                    return;
                }
                if (cGVia1KweLv.ElecName.Contains("咏创KP-40B-R") || cGVia1KweLv.ElecName.Contains("TRIM_MODEL_2"))
                {
                    // For these models only, leading spaces are removed before the text parser
                    // sees the frame.
                    strReceiveData = strReceiveData.TrimStart(' ');
                }
                foreach (byte d in data)
                {
                    // Each byte is written with no padding, so 0x05 becomes "5" and 0x4A becomes
                    // "4A".
                    strReceiveData2 += d.ToString("X");
                }
                if (cGVia1KweLv.ElecComLog == "1")
                {
                    Log4NetService.NotesToFile("设备原始：" + strReceiveData2);
                }

                decimal adJustedValue;
                int iif = 0;
                // Names in the IsVkel list are parsed from the hex-digit string, and all other
                // names from the decoded text.
                if (IsVkel(cGVia1KweLv.ElecName))
                {
                    iif = GetPackBalWeight(strReceiveData2, out adJustedValue);
                }
                else
                {
                    iif = GetBalWeight(strReceiveData, out adJustedValue);
                }

                // Only a positive parser result continues; zero or negative leaves every stored
                // value untouched.
                if (iif > 0)
                {
                    if (cGVia1KweLv.ElecName.Contains("酷猫"))
                    {
                        if (cGVia1KweLv.WeightUnit == "1")
                        {
                            // Unit "1" doubles the value, so 1.25 becomes 2.5. For names
                            // containing 酷猫, unit "2" instead multiplies by 1000, so 0.5 becomes
                            // 500.
                            adJustedValue = adJustedValue * 2;
                        }
                        else if (cGVia1KweLv.WeightUnit == "2")
                        {

                            adJustedValue = adJustedValue * 1000;
                        }
                    }
                    else
                    {
                        if (cGVia1KweLv.WeightUnit == "1")
                        {
                            adJustedValue = adJustedValue * 2;
                        }
                    }

                    if (cGVia1KweLv.WeightAuto.Contains("启用"))
                    {
                        // In auto mode success needs a positive value equal to the previous
                        // reading. A first reading of 2.0 is stored and reports weight 0; a second
                        // 2.0 reports 2.0 with success.
                        if (adJustedValue == lSaia22DfFC && adJustedValue > 0m)
                        {
                            //返回结果
                            VhjiaM1y8He.ProductsWeight = adJustedValue;
                            VhjiaM1y8He.WeightSuccess = true;
                            hYaia4uEw6l = adJustedValue;
                            KgFiarkKJPS = true;
                        }
                        else
                        {
                            lSaia22DfFC = adJustedValue;
                            VhjiaM1y8He.WeightSuccess = false;
                            VhjiaM1y8He.ProductsWeight = 0;
                            hYaia4uEw6l = adJustedValue;
                            KgFiarkKJPS = false;
                        }
                    }
                    else
                    {
                        VhjiaM1y8He.ProductsWeight = adJustedValue;

                        // Names containing D62_ count every parsed reading as successful, with no
                        // comparison.
                        if (cGVia1KweLv.ElecName.Contains("D62_"))
                        {
                            VhjiaM1y8He.WeightSuccess = true;
                            hYaia4uEw6l = adJustedValue;
                        }
                        else
                        {
                            // Readings of 3.2 then 3.2 succeed on the second one. Readings of 3.2
                            // then 3.3 store 3.3 and fail, and the next reading is compared
                            // against 3.3.
                            if (adJustedValue == lSaia22DfFC)
                            {
                                hYaia4uEw6l = adJustedValue;
                                VhjiaM1y8He.WeightSuccess = true;
                                Log4NetService.NotesToFile2("连续两次相同重量：" + adJustedValue.ToString());
                            }
                            else
                            {
                                lSaia22DfFC = adJustedValue;
                                hYaia4uEw6l = adJustedValue;
                                VhjiaM1y8He.WeightSuccess = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure clears the result and the flags and empties both port buffers if the
                // port is open, so the next event starts from fresh data.
                VhjiaM1y8He.WeightSuccess = false;
                VhjiaM1y8He.ProductsWeight = 0;
                hYaia4uEw6l = 0m;
                KgFiarkKJPS = false;
                if (qjOiahx6WEM != null && qjOiahx6WEM.IsOpen)
                {
                    qjOiahx6WEM.DiscardInBuffer();
                    qjOiahx6WEM.DiscardOutBuffer();
                }
                Log4NetService.NotesToFile2("异常码" + ex.Message);
            }
        }

        /// <summary>
        /// 获取秤命令
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public string GetBalCMD(string cmd)
        {
            string rs = cmd;
            // The switch is on nLUia74ooPf, not on cmd; an unmatched model returns cmd unchanged.
            switch (nLUia74ooPf)
            {
                case "伏而康FX-3201-1k 秤":
                case "BAL_MODEL_2":
                case "BAL_MODEL_3":
                    //再返回指令
                    byte[] cmdV = new byte[] { 0x04, 0x02, (byte)'1', (byte)'0', 0x03 };
                    // Each byte is cast to one char, giving a five-char string made of control
                    // codes around "10".
                    rs = new string(cmdV.Select(x => (char)x).ToArray());
                    break;
                case "上邦-电子秤仪表读头":
                    cmdV = new byte[] { 0x02, (byte)'1', (byte)'0', 0x03, 0x0D, 0x0A };
                    rs = new string(cmdV.Select(x => (char)x).ToArray());
                    break;
                case "（纳天-ND3000AS）电子秤，支持接收器串口上报优先优化":
                case "BAL_MODEL_4":
                    rs = "STPRN";
                    break;
                case "酷猫电子秤":
                    cmdV = new byte[] { (byte)'P' };
                    rs = new string(cmdV.Select(x => (char)x).ToArray());
                    break;
                case "酷猫电子秤-发送结束集符-修改无法读取问题":
                    // The char 0x80 becomes byte value 128 in the resulting one-char string.
                    cmdV = new byte[] { (byte)'\x80' };
                    rs = new string(cmdV.Select(x => (char)x).ToArray());
                    break;
                case "(宏乔梅特勒秤-M202-15KG-2电子称)电子秤的USB模式只有在手动打印时才发送信号，而在串口模式中重量稳定会自动向外发送信号":
                    cmdV = new byte[] { (byte)'7' };
                    rs = new string(cmdV.Select(x => (char)x).ToArray());
                    break;
            }
            return rs;
        }
        private byte GetSnbcBcc(byte[] bytes)
        {
            byte bcc = 0;
            foreach (byte b in bytes)
            {
                // The byte sum wraps modulo 256, so bytes 0xF0 and 0x20 sum to 0x10.
                bcc += b;
            }
            // X8 pads the byte to eight hex digits, and the last two digits are the byte itself.
            // For example, 0x3C gives "0000003C", then "3C", then 60, so the value is unchanged.
            bcc = Convert.ToByte(int.Parse(bcc.ToString("X8").Substring(6, 2), System.Globalization.NumberStyles.HexNumber));
            return bcc;
        }

        /// <param name="text">HEX形式字符串</param>
        /// <returns></returns>
        private byte BCC(string text)
        {
            Byte A;
            // Hex text is parsed to an int and then to a byte, so "1A" gives 26; a value above FF
            // makes Convert.ToByte throw.
            A = Convert.ToByte(System.Int32.Parse(text, System.Globalization.NumberStyles.HexNumber));
            return A;

        }

    }

}
