/*
 * Turns bytes from a serial-port scale into a product weight and builds the query command each
 * scale brand expects. The data-received handler reads the port buffer and decodes it either as
 * text or as a hex string, depending on IsPack. It then scales the value by the configured unit
 * and checks whether two consecutive readings match. The result goes into wLWjeUO4hBW, FWmjelvTU30
 * and jfjjeYCymCg, and gbije28Zopx keeps the previous reading between events.
 */
using Models.DeviceModels;
using Models.SetModels;
using SeviceLayer;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    public partial class DigitalScaleBusiness : IBaseBusiness.IDevBusiness.IDigitalScaleBusiness
    {
        /// <summary>
        /// Returns true only when elecName exactly equals the JZYJ or JZDX enum name. A null or a
        /// longer name containing either one gives false, unlike the Contains checks used
        /// elsewhere.
        /// </summary>
        bool IsPack(String elecName) {

            bool blIsPack = false;
            //电子品牌
            var packList = new List<string>()
            {
                ElecNameEnum.JZYJ.ToString(),
                ElecNameEnum.JZDX.ToString(),
            };

            if (packList.IndexOf(elecName) >= 0)
            {
                blIsPack = true;
            }
            else {
                blIsPack = false;
            }

            return blIsPack;
        }
        //获取重量方法
        private void SerialPortRecFunc(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // The buffer size is taken once from BytesToRead, so bytes that arrive after this
                // line wait for the next event.
                byte[] bytes = new byte[EhEjeLOhOct.BytesToRead];
                string weight = "";
                string weightHex = "";
                //读取串口缓存数据内存中
                EhEjeLOhOct.Read(bytes, 0, bytes.Length);
                //数据编码转换
                weight = Encoding.Default.GetString(bytes);

                //读取不到重量数据
                if (bytes.Count()<1)
                {
                    // The empty check comes after the read and decode, so an empty buffer only
                    // returns early and leaves all shared state unchanged.
                    return; //结束方法
                }
                //新增判断不是串口秤情况
                if (WEijeJOaoam.ElecName.Contains(ElecNameEnum.POSEN.ToString()) || WEijeJOaoam.ElecName.Contains(ElecNameEnum.JIEER.ToString()))
                {
                    //dd格式串口秤 需要处理重量开头空格
                    weight = weight.TrimStart(' ');
                }

                // Each byte becomes uppercase hex without zero padding, so 0x0A gives "A" and 0x3F
                // gives "3F"; the packed-format parser receives this string.
                foreach (byte c in bytes)
                {
                    weightHex += c.ToString("X");
                }

                //判断串口秤日志是否需要记录
                if (WEijeJOaoam.ElecComLog == YesOrNo.YES.ToInt().ToString())
                {
                    Log4NetService.NotesToFile("串口秤原始数据--" + weightHex);
                }

                // The parsers report a match with a positive return value, and only then are the
                // unit conversion and stability checks run.
                decimal rWeight = 0;
                //匹配正确返回数字
                int ret1 = 0;
                if (IsPack(WEijeJOaoam.ElecName))
                {
                    ret1 = GetPackBalWeight(weightHex, out rWeight);
                }
                else
                {
                    ret1 = GetBalWeight(weight, out rWeight);
                }
                //匹配的结果
                if (ret1 > 0)
                {
                    //重量处理
                    if (WEijeJOaoam.ElecName.Contains(ElecNameEnum.JIEER.ToString()))
                    {
                        //dd格式串口秤重量单位转换需要
                        if (WEijeJOaoam.WeightUnit == WeightUnitEnum.lb.ToString())
                        {
                            // For lb the parsed value is doubled; for kg it is multiplied by 1000,
                            // so 1.25 becomes 1250.
                            rWeight = rWeight * 2;
                        }
                        else if (WEijeJOaoam.WeightUnit == WeightUnitEnum.kg.ToString())
                        {
                            rWeight = rWeight * 1000;
                        }
                    }
                    else
                    //北峰杰中、小称华联需要乘以2才是归堆重量 全部使用中小称方案了
                    {
                        // Scales outside JIEER are converted only for lb; any other unit keeps the
                        // parsed value.
                        if (WEijeJOaoam.WeightUnit == WeightUnitEnum.lb.ToString())
                        {
                            rWeight = rWeight * 2;
                        }
                    }


                    //小称归堆重量判断相等 释放电子秤 JZYJ讯展电子秤自动归堆不用判断相等
                    if (WEijeJOaoam.WeightAuto.Contains(YesOrNo.YES.ToInt().ToString()))//归堆
                    {
                        // 发生的重量 和 上一次稳定的相等 大于0
                        if (rWeight == gbije28Zopx && rWeight>0)
                        {
                            wLWjeUO4hBW.ProductsWeight = rWeight;
                            wLWjeUO4hBW.WeightSuccess = true;
                            FWmjelvTU30 = rWeight;
                            jfjjeYCymCg = true;
                        }
                        else
                        {
                            // Storing the new reading means the next event compares against it, so
                            // a changing load keeps WeightSuccess false.
                            gbije28Zopx = rWeight;
                            wLWjeUO4hBW.WeightSuccess = false;
                            wLWjeUO4hBW.ProductsWeight = 0;
                            FWmjelvTU30 = rWeight;
                            jfjjeYCymCg = false;
                        }
                    }
                    else
                    {
                        wLWjeUO4hBW.ProductsWeight = rWeight;
                        // JZYJ readings are accepted right away without the repeat check, and
                        // gbije28Zopx is not updated for them.
                        if (WEijeJOaoam.ElecName.Contains(ElecNameEnum.JZYJ.ToString()))
                        {
                            wLWjeUO4hBW.WeightSuccess = true;
                            FWmjelvTU30 = rWeight;
                        }
                        else
                        {
                            if (rWeight == gbije28Zopx)
                            {
                                FWmjelvTU30 = rWeight;
                                wLWjeUO4hBW.WeightSuccess = true;
                                Log4NetService.NotesToFile2("称重过程"+rWeight.ToString());
                            }
                            else
                            {
                                gbije28Zopx = rWeight;
                                FWmjelvTU30 = rWeight;
                                wLWjeUO4hBW.WeightSuccess = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception clears the weight and success flags and empties both port buffers,
                // so the next event parses fresh bytes rather than a partial frame.
                wLWjeUO4hBW.WeightSuccess = false;
                wLWjeUO4hBW.ProductsWeight = 0;
                FWmjelvTU30 = 0;
                jfjjeYCymCg = false;
                if (EhEjeLOhOct != null && EhEjeLOhOct.IsOpen)
                {
                    EhEjeLOhOct.DiscardInBuffer();//丢弃来自串口驱动程序的接收缓冲区的数据
                    EhEjeLOhOct.DiscardOutBuffer();//丢弃来自串行驱动程序的传输缓冲区数据
                }
                Log4NetService.NotesToFile2("电子称硬件异常" + ex.Message);
            }
        }

        #region 根据设备型号获取不同电子称取重量所需的命令
        /// <summary>
        /// 根据设备型号获取不同电子称取重量所需的命令
        /// </summary>
        public  string GetBalCMD(string cmd)
        {
            // Picks the command by the brand string in GQKje78VNfi; for an unknown brand the
            // caller's cmd is returned unchanged.
            switch (GQKje78VNfi)
            {
                case "凌科": cmd = new string(new char[] { (char)0x04, (char)0x02, (char)0x31, (char)0x30, (char)0x03 }); break;
                case "托利多": cmd = new string(new char[] { (char)0x02, (char)0x31, (char)0x30, (char)0x03, (char)0x0D, (char)0x0A }); break;
                case "怡力浦": cmd = "rp"; break;
                case "珂路德": cmd = new string(new char[] { (char)'P' }); break;
                case "优乐": cmd = new string(new char[] { (char)0x80 }); break;
                case "应华": cmd = new string(new char[] { (char)0x37 }); break;
                default: break;
            }
            return cmd;
        }

        //获取实时命令
        private byte GetBytCmd(byte[] bytes)
        {
            // The byte sum wraps modulo 256: bytes 200 and 100 give 44.
            byte ret = 0;
            foreach (byte b in bytes)
            {
                ret += b;
            }
            ret = Convert.ToByte(int.Parse(ret.ToString("X8").Substring(6, 2), System.Globalization.NumberStyles.HexNumber));
            return ret;
        }

        //命令字符串转命令值
        private byte GetCmd(string cmd)
        {
            // Reads cmd as hex, so "1A" gives 26. Text that isn't hex throws FormatException, and
            // a value above FF throws OverflowException.
            return (Convert.ToByte(int.Parse(cmd, System.Globalization.NumberStyles.HexNumber)));
        }
        #endregion

    }


}
