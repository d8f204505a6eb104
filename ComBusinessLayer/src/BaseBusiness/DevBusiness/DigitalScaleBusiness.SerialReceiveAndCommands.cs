/*
 * Reads weight frames from a serial scale, turns them into a decimal weight, and updates the
 * shared weight state that the rest of the point-of-sale code reads. When data arrives, the
 * handler reads the bytes, logs them in hex when logging is on, and passes them to one of two
 * parsers depending on the configured model name. It then scales the value by the configured unit
 * and marks the weight as stable when a reading equals the one before it. Separately, GetBalCMD
 * picks the poll command to send, based on the device type.
 */
using Models.DeviceModels;
using Models.SetModels;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Security.Policy;
using System.Text;

using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    /// <summary>
    /// 数字示值电子称
    /// </summary>
    public partial class DigitalScaleBusiness : IDigitalScaleBusiness
    {
        /// <summary>
        /// 是否包含数据判断
        /// </summary>
        /// <returns></returns>
        private bool IsContainDa(string sareName)
        {
            bool result = false;

            List<string> dalist = new List<string>();
            // Matching is exact and case-sensitive through IndexOf, so a model name that differs
            // from a listed entry only in case or spacing goes to the text parser instead.
            dalist.AddRange(new string[] { "DA-0.6S", "DA-1.5S", "DA.06s", "DA.15s", "DA-0.6saice", "DA-1.5saice", "DA-0.6Saice", "DA-1.5Saice", "DA-150s-P", "DA-030s" });

            if (dalist.IndexOf(sareName) >= 0)
                result = true;
            else
                result = false;

            return result;
        }


        /// <summary>
        /// Runs on the serial port's receive thread for each chunk of bytes. The first parse result
        /// updates WeightDataTarget, EndNetWeight and GlobalLastWeight, and some branches also update
        /// GlobalWeightYoudian.
        /// </summary>
        private void port_DataReceiveds(object sender, SerialDataReceivedEventArgs e)
        {
            //此处不能使用e.EvenType == SerialData.Chars来判断，否则SerialPort类无法获取到COM口数据
            //当出现("DAS-1.5kg") 数据带两个空格时，前面加1个空格，以此判断

            try
            {
                // The array is sized from BytesToRead at this moment, so bytes that arrive later
                // are handled by the next event.
                Byte[] ArrecData = new Byte[_serialPort.BytesToRead]; //定义一个与当前缓冲区字节数相同的字节数组 
                string ReceivedData = "";
                string hhh = "";
                _serialPort.Read(ArrecData, 0, ArrecData.Length); //读取缓冲区字节数据 
                ReceivedData = Encoding.Default.GetString(ArrecData); //将接收到的字节数据转化成字符串

                if (ArrecData.Count() < 1) return;

                // Only the model-name markers checked here get leading spaces removed from the
                // text form; the hex form built below is left unchanged.
                if (ElecParam.ElecName.Contains("DI-000") || ElecParam.ElecName.Contains("DA-150s-"))//衢州金信
                {
                    ReceivedData = ReceivedData.TrimStart(' ');//去掉数据前面的空格
                }

                // Each byte is written with "X" and no padding, so bytes 0x05 and 0x1A give "51A"
                // rather than "051A".
                foreach (var a in ArrecData)
                {
                    hhh += a.ToString("X");
                }

                // Raw frames are logged only when ElecComLog is exactly "1".
                if (ElecParam.ElecComLog == "1")
                { 
                    Log4NetService.NotesToFile("======原始交易数据: " + hhh);
                }

                decimal jbrValue;//从秤体接收到的数据

                int fff = 0;
                // Models in the DA list are parsed from the hex string, and all others are parsed
                // from the decoded text. Nothing below runs unless the parser returns a positive
                // value.
                if (IsContainDa(ElecParam.ElecName))
                {
                    fff = GetPackBalWeight(hhh, out jbrValue);
                }
                else
                {
                    fff = GetBalWeight(ReceivedData, out jbrValue);
                }


                if (fff > 0)
                {
                    // For the first branch, a "kg" reading of 1.25 becomes 2.50 and a "g" reading
                    // of 1.25 becomes 1250. For other models, only "kg" is doubled, and any other
                    // unit is left as is.
                    if (ElecParam.ElecName.Contains("DI-000"))//衢州金信===京恒  中文精密
                    {
                        if (ElecParam.WeightUnit == "kg")
                        { jbrValue *= 2; }
                        else if (ElecParam.WeightUnit == "g")
                        {
                            jbrValue *= 1000;
                        }
                    }
                    else if (ElecParam.WeightUnit == "kg")
                    {
                        jbrValue *= 2;
                    }

                    CommBusiness.GlobalCurrWeightUnit = ElecParam.WeightUnit;//称体单位

                    // In stable mode, a weight is accepted only when it is positive and equals the
                    // previous differing reading. For example, 2.50 then 2.50 succeeds, but 2.50
                    // then 2.40 resets and waits.
                    if (ElecParam.WeightAuto.Contains("0"))//需要判断是否称重稳定
                    {
                        if (jbrValue == GlobalLastWeight && jbrValue > 0)//两次重量一致
                        {
                            WeightDataTarget.ProductsWeight = jbrValue;
                            WeightDataTarget.WeightSuccess = true;
                            EndNetWeight = jbrValue;
                            GlobalWeightYoudian = true;
                        }
                        else
                        {
                            // GlobalLastWeight changes only when a reading differs from it, so a run of
                            // equal readings keeps succeeding.
                            GlobalLastWeight = jbrValue;
                            WeightDataTarget.WeightSuccess = false;
                            WeightDataTarget.ProductsWeight = decimal.Zero;
                            EndNetWeight = jbrValue;
                            GlobalWeightYoudian = false;
                        }
                    }
                    else
                    {
                        // In this mode, ProductsWeight is always set to the current value, and
                        // only WeightSuccess depends on the comparison below.
                        WeightDataTarget.ProductsWeight = jbrValue;
                        

                        // This model is treated as stable on every reading, with no comparison
                        // against the previous value.
                        if (ElecParam.ElecName.Contains("DA-150s-P"))
                        {
                            WeightDataTarget.WeightSuccess = true;
                            EndNetWeight = jbrValue;
                        }
                        else if (jbrValue == GlobalLastWeight)
                        {
                            EndNetWeight = jbrValue;
                            WeightDataTarget.WeightSuccess = true;
                            Log4NetService.NotesToFile2("=1= " + jbrValue.ToString());
                        }
                        else
                        {
                            GlobalLastWeight = jbrValue;
                            EndNetWeight = jbrValue;
                            WeightDataTarget.WeightSuccess = false;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Any failure clears the weight state and empties both port buffers when the port
                // is open, so stale partial frames are not parsed later.
                WeightDataTarget.WeightSuccess = false;
                WeightDataTarget.ProductsWeight = 0;
                EndNetWeight = 0;
                GlobalWeightYoudian = false;
                if (_serialPort != null && _serialPort.IsOpen)
                {
                    _serialPort.DiscardInBuffer();
                    _serialPort.DiscardOutBuffer();
                }
                Log4NetService.NotesToFile2("⑭======警告串口关闭: " + exp.Message);
            }
        }


        /// <summary>
        /// 根据电子称类型获取向称体发送的获取重量指令
        /// </summary>
        /// <param name="cmd">默认指令</param>
        /// <returns></returns>
        public string GetBalCMD(string cmd)
        {
            // Device types not listed here return the caller's default command unchanged.
            string strresult = cmd;

            switch (ElecName)
            {
                case "6509"://DAS-ABCD-15kg 
                case "4FB0"://DAS-ABCD-6kg
                case "3E61"://易普森电子称
                    // Builds the command as five characters: three control characters around the
                    // text "10".
                    strresult = new string(new char[] { (char)4, (char)2, '1', '0', (char)3 });
                    break;

                case "69A6"://DI-000H2C-HM30k(b) 
                    strresult = new string(new char[] { (char)2, '1', '0', (char)3, '\r', '\n' });
                    break;

                case "DAS"://DA-0.6S 
                case "DA"://DA.6:
                    // These types get an empty command.
                    strresult = "";
                    break;

                case "6C04"://DA-XX01S
                    strresult = new string(new char[] { 'P' });
                    break;

                case "77A0"://DA-150S-P
                    strresult = new string(new char[] { (char)128 });
                    break;

                case "82B1"://DAS-ABCD-6kg(DA)
                    strresult = new string(new char[] { (char)55 });
                    break;
            }

            return strresult;
        }

        #region 和校验方法
        private byte SumCheck(byte[] bt1)
        {
            // The sum wraps modulo 256 because checkout is a byte, so bytes 0xF0 and 0x20 add up
            // to 0x10.
            Byte checkout = 0;
            foreach (Byte bt in bt1)
            {
                checkout += bt;
            }
            checkout = Convert.ToByte(int.Parse(checkout.ToString("X8").Substring(6, 2), System.Globalization.NumberStyles.HexNumber));
            return checkout;
        }

        private byte GetHexValue(string strChar)
        {
            // Parses a hex string such as "1A" into the byte 26. Values above 255 make
            // Convert.ToByte throw.
            return Convert.ToByte(int.Parse(strChar, System.Globalization.NumberStyles.HexNumber));
        }
        #endregion


    }
}
