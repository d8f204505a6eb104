/*
 * Reads one weight from the scale selected by ElecBasicConfigInfo.ElecName and returns it as a
 * WeightData in the configured unit. Each switch case reaches its device in its own way: through
 * GetAllValue, through a native call that returns a string pointer, or through a native call that
 * fills a byte buffer or ref arguments. The case then parses the reply into a weight value. Every
 * case reports through the shared RealTimeInfo object by setting ProductsWeight and WeightSuccess,
 * and a case that gets nothing usable leaves both as an earlier call set them. Several socket and
 * OYS cases also keep ProductsWeightJudge between calls, so their weight only counts as successful
 * when it matches the value stored by an earlier call.
 */
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using Models.DeviceModels;
using Models.SystemModels;
using SeviceLayer;
using System;
using System.Linq;
using System.Text;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    public partial class DigitalScaleBusiness : IDigitalScaleBusiness
    {
        /// <summary>
        /// One call makes one read. In the cases that use ProductsWeightJudge, WeightSuccess can
        /// only become true on a call whose reading matches the value stored by an earlier call, so
        /// a single call after a change always reports false.
        /// </summary>
        public WeightData ElecGetWeightDll()
        {
            // These locals are declared once for the whole switch because all its case sections
            // share one scope. Most cases reset the ones they use before reading, so starting
            // values matter little.
            string receData = "";
            string weightStr = "";
            string oldWeightStr = "";
            decimal weightDec = 0;
            double weightDouble = 0.0;
            // result holds the return code of the native calls in the PCBOX, ZLWT, ACSS,
            // ISmart-EVO, ACS-373 and BYT cases. The -1 only stands until one of those cases
            // assigns it.
            int result = -1;
            int index = 0;
            long sacleStatus = 0;

            // This log line is written on every call, before the device is touched, with
            // ElecComLog passed as the second argument.
            Log4NetService.NotesToFile3($"电子秤{ElecBasicConfigInfo.ElecName}数据获取开始", ElecBasicConfigInfo.ElecComLog);

            // Matching is exact and case-sensitive. An ElecName with no case goes to default and
            // reads nothing.
            switch (ElecBasicConfigInfo.ElecName)
            {
                #region 扣盘仪器获取方法

                case "HTW_SOCKET_DLL_Electron":

                    //HTW自定义socket通讯
                    try
                    {
                        // The reply from GetAllValue is treated as ';'-separated fields.
                        receData = GetAllValue();

                        weightStr = "";
                        oldWeightStr = "";
                        weightDec = 0;

                        if (!string.IsNullOrWhiteSpace(receData))
                        {
                            // Only the second field carries the weight. With fewer than two fields
                            // weightStr stays empty, the blank check below skips the update, and
                            // RealTimeInfo keeps its previous values.
                            string[] returnData = receData.Split(';');
                            if (returnData.Length >= 2)
                            {
                                weightStr = returnData[1];
                            }

                            // This logs the raw field before the unit is stripped.
                            Log4NetService.NotesToFile2($"获取到电子秤数据为：" + weightStr);

                            // Lowercase and capitalised kg suffixes are removed so that only the
                            // number is parsed. Other spellings such as "KG" stay in the text,
                            // TryParse then fails, and the reading becomes 0.
                            if (weightStr.IndexOf("kg") >= 0)
                            {
                                weightStr = weightStr.Replace("kg", "");
                            }
                            if (weightStr.IndexOf("Kg") >= 0)
                            {
                                weightStr = weightStr.Replace("Kg", "");
                            }

                            if (!string.IsNullOrWhiteSpace(weightStr) && weightStr != oldWeightStr)
                            {
                                oldWeightStr = weightStr;
                                // When parsing fails, TryParse sets weightDec to 0. That value
                                // takes the else branch below and records 0 as both the weight and
                                // the new judge value.
                                decimal.TryParse(oldWeightStr, out weightDec);
                                // The value is rounded to three decimal places before the
                                // comparison, so readings that differ only beyond the third place
                                // count as equal.
                                weightDec = Math.Round(weightDec, 3);
                                // Success needs this reading to equal ProductsWeightJudge, the
                                // value stored by an earlier unmatched read, and to be above zero.
                                // For example, with a judge of 0, a read of 1.250 gives false and
                                // sets the judge to 1.250. A second read of 1.250 gives true. A
                                // following read of 1.260 gives false and becomes the new judge.
                                if (weightDec == ProductsWeightJudge && weightDec > 0)
                                {
                                    RealTimeInfo.ProductsWeight = weightDec;
                                    RealTimeInfo.WeightSuccess = true;
                                }
                                else
                                {
                                    // A changing or zero reading is still published as the weight
                                    // but flagged unsuccessful, and it becomes the value the next
                                    // read must match.
                                    RealTimeInfo.ProductsWeight = weightDec;
                                    RealTimeInfo.WeightSuccess = false;
                                    ProductsWeightJudge = weightDec;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception during the read zeroes the weight and clears success, so
                        // an earlier success is not kept after a failed read.
                        RealTimeInfo.ProductsWeight = 0;
                        RealTimeInfo.WeightSuccess = false;
                        Log4NetService.NotesToFile2($"电子秤数据获取异常:" + ex.Message);
                    }

                    break;

                #endregion

                // This case follows the same flow as HTW_SOCKET_DLL_Electron, except that the
                // reply value is divided by 1000.
                case "HTW_SOCKET_ELECTRON001":

                    //HTW自定义socket通讯
                    try
                    {
                        receData = GetAllValue();

                        weightStr = "";
                        oldWeightStr = "";
                        weightDec = 0;

                        if (!string.IsNullOrWhiteSpace(receData))
                        {
                            // The reply is split and cleaned the same way as in the first case.
                            string[] returnData = receData.Split(';');
                            if (returnData.Length >= 2)
                            {
                                weightStr = returnData[1];
                            }

                            Log4NetService.NotesToFile2($"获取到电子秤数据为：" + weightStr);

                            if (weightStr.IndexOf("kg") >= 0)
                            {
                                weightStr = weightStr.Replace("kg", "");
                            }
                            if (weightStr.IndexOf("Kg") >= 0)
                            {
                                weightStr = weightStr.Replace("Kg", "");
                            }

                            if (!string.IsNullOrWhiteSpace(weightStr) && weightStr != oldWeightStr)
                            {
                                oldWeightStr = weightStr;
                                decimal.TryParse(oldWeightStr, out weightDec);
                                // The value is divided by 1000 before rounding. For example,
                                // "1250" becomes 1.25, "1" becomes 0.001, and "0.4" rounds to 0,
                                // which then fails the greater-than-zero test.
                                weightDec = Math.Round(weightDec / 1000, 3);
                                if (weightDec == ProductsWeightJudge && weightDec > 0)
                                {
                                    RealTimeInfo.ProductsWeight = weightDec;
                                    RealTimeInfo.WeightSuccess = true;
                                }
                                else
                                {
                                    RealTimeInfo.ProductsWeight = weightDec;
                                    RealTimeInfo.WeightSuccess = false;
                                    ProductsWeightJudge = weightDec;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        RealTimeInfo.ProductsWeight = 0;
                        RealTimeInfo.WeightSuccess = false;
                        Log4NetService.NotesToFile2($"电子秤数据获取异常:" + ex.Message);
                    }

                    break;


                // This case reads straight from a native library instead of GetAllValue.
                case "OYS220_ELECTRON001":

                    //OYS2.0
                    try
                    {
                        // The native GetWeight returns a pointer that is read as an ANSI string.
                        // PtrToStringAnsi gives null for a zero pointer, and the blank check below
                        // treats that as no data.
                        receData = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ServiceHelper.LantaNoOS2New.GetWeight());
            
                        weightStr = "";
                        oldWeightStr = "";
                        weightDec = 0;

                        if (!string.IsNullOrWhiteSpace(receData))
                        {
                            // The whole reply is taken as the number, with no field split, unit
                            // stripping or scaling. Any unit text in the reply makes the parse
                            // fail and records 0.
                            weightStr = receData;
                            if (!string.IsNullOrWhiteSpace(weightStr) && weightStr != oldWeightStr)
                            {
                                oldWeightStr = weightStr;
                                decimal.TryParse(oldWeightStr, out weightDec);
                                weightDec = Math.Round(weightDec, 3);
                                if (weightDec == ProductsWeightJudge && weightDec > 0)
                                {
                                    RealTimeInfo.ProductsWeight = weightDec;
                                    RealTimeInfo.WeightSuccess = true;
                                }
                                else
                                {
                                    RealTimeInfo.ProductsWeight = weightDec;
                                    RealTimeInfo.WeightSuccess = false;
                                    ProductsWeightJudge = weightDec;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        RealTimeInfo.ProductsWeight = 0;
                        RealTimeInfo.WeightSuccess = false;
                        Log4NetService.NotesToFile2($"电子秤数据获取异常:" + ex.Message);
                    }

                    break;


                #region 开拓OYS2.0

                // This case works like HTW_SOCKET_ELECTRON001, dividing the second field by 1000,
                // but logs the raw field with different text.
                case "OYS2_ELECTRON001":

                    try
                    {

                        receData = GetAllValue();

                        weightStr = "";
                        oldWeightStr = "";
                        weightDec = 0;

                        if (!string.IsNullOrWhiteSpace(receData))
                        {
                            string[] returnData = receData.Split(';');
                            if (returnData.Length >= 2)
                            {
                                weightStr = returnData[1];
                            }

                            Log4NetService.NotesToFile2($"电子秤数据为:" + weightStr);

                            if (weightStr.IndexOf("kg") >= 0)
                            {
                                weightStr = weightStr.Replace("kg", "");
                            }
                            if (weightStr.IndexOf("Kg") >= 0)
                            {
                                weightStr = weightStr.Replace("Kg", "");
                            }

                            if (!string.IsNullOrWhiteSpace(weightStr) && weightStr != oldWeightStr)
                            {
                                oldWeightStr = weightStr;
                                decimal.TryParse(oldWeightStr, out weightDec);
                                // For example, "500" becomes 0.5 here, which is then checked
                                // against the judge value like the other socket cases.
                                weightDec = Math.Round(weightDec / 1000, 3);
                                if (weightDec == ProductsWeightJudge && weightDec > 0)
                                {
                                    RealTimeInfo.ProductsWeight = weightDec;
                                    RealTimeInfo.WeightSuccess = true;
                                }
                                else
                                {
                                    RealTimeInfo.ProductsWeight = weightDec;
                                    RealTimeInfo.WeightSuccess = false;
                                    ProductsWeightJudge = weightDec;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        RealTimeInfo.ProductsWeight = 0;
                        RealTimeInfo.WeightSuccess = false;
                        // Exceptions in this case go through NotesToFile rather than NotesToFile2.
                        Log4NetService.NotesToFile($"电子秤数据获取异常:" + ex.Message);
                    }

                    break;

                #endregion

                #region RM5800

                // Only the RM5800 native call is used, and its pointer is read as an ANSI string.
                case "RM5800_ELECTRON001":

                    receData = "";
                    weightDec = 0;

                    try
                    {
                        weightDec = 0;
                        receData = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(DelphiCallDll.RM5800GetWeight());
            
                        Log4NetService.NotesToFile3("电子秤数据获取为：" + receData, ElecBasicConfigInfo.ElecComLog);
                        // Any reply that parses counts as success at once, with no matching check.
                        // A reply that does not parse writes nothing, so RealTimeInfo keeps the
                        // previous call's values.
                        if (decimal.TryParse(receData, out weightDec))
                        {
                            RealTimeInfo.ProductsWeight = Math.Round(weightDec, 3);
                            RealTimeInfo.WeightSuccess = true;
                        }
                        
                    }
                    catch (Exception ex)
                    {
                        RealTimeInfo.ProductsWeight = 0;
                        RealTimeInfo.WeightSuccess = false;
                        Log4NetService.NotesToFile2($"电子秤数据获取异常:" + ex.Message);
                    }

                    break;

                #endregion

                #region 大京串口通讯

                case "DJ_ELECTRON001":

                    // The seed string only sizes the buffer: its 20 ASCII characters give a
                    // 20-byte array with Encoding.Default.
                    receData = "05050000000000000E6D";
                    weightDec = 0;
                    

                    try
                    {
                        byte[] buffer1 = System.Text.Encoding.Default.GetBytes(receData);

                        weightDec = 0;
                        
                        // The reply is read back from the same array passed to ZQGetWeight, and
                        // true is passed as the first argument.
                        int resultCode = ZQGetWeight(true, buffer1);
            
                        // Any bytes the call leaves untouched still hold seed characters and
                        // appear in the decoded text.
                        receData = System.Text.Encoding.Default.GetString(buffer1);
                        
                        Log4NetService.NotesToFile3("电子秤数据获取为：" + receData, ElecBasicConfigInfo.ElecComLog);
                        // A reading counts only when the return code is zero and the text contains
                        // "uPALH". The number is everything before the first 'u', so "1.234uPALH"
                        // gives 1.234. Otherwise nothing is written.
                        if (resultCode == 0 && receData.Contains("uPALH"))
                        {
                            //上秤状态
                            if (decimal.TryParse(receData.Substring(0, receData.IndexOf('u')), out weightDec))
                            {
                                weightDec = Math.Round(weightDec, 3);
                                // Negative readings are clamped to 0 but are still flagged as
                                // success.
                                if (weightDec < 0)
                                {
                                    weightDec = 0;
                                }
                                RealTimeInfo.ProductsWeight = weightDec;
                                RealTimeInfo.WeightSuccess = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        RealTimeInfo.ProductsWeight = 0;
                        RealTimeInfo.WeightSuccess = false;
                        Log4NetService.NotesToFile2($"电子秤数据获取异常:" + ex.Message);
                    }

                    break;

                #endregion

                #region 大京串口通讯

                case "DJ_ELECTRON002":

                    // The spaced seed is 29 characters long, so the buffer passed to EB_GetWeight
                    // is 29 bytes.
                    receData = "05 05 00 00 00 00 00 00 0E 6D";
                    weightDec = 0;


                    try
                    {
                        byte[] buffer1 = System.Text.Encoding.Default.GetBytes(receData);
                        byte[] buffer2 = System.Text.Encoding.Default.GetBytes(receData);

                        weightDec = 0;

                        // EB_GetWeight fills buffer1, which is decoded on the next line.
                        int resultCode = EB_GetWeight(true, buffer1);

                       receData = System.Text.Encoding.Default.GetString(buffer1);

                        Log4NetService.NotesToFile3("电子秤数据获取为：" + receData, ElecBasicConfigInfo.ElecComLog);
                        if (resultCode == 0 && receData.Contains("kg"))
                        {
                            //上秤状态
                            if (decimal.TryParse(receData.Substring(0, receData.IndexOf('k') - 1), out weightDec))
                            {
                                weightDec = Math.Round(weightDec, 3);
                                if (weightDec < 0)
                                {
                                    weightDec = 0;
                                }
                                RealTimeInfo.ProductsWeight = weightDec;
                                RealTimeInfo.WeightSuccess = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        RealTimeInfo.ProductsWeight = 0;
                        RealTimeInfo.WeightSuccess = false;
                        Log4NetService.NotesToFile2($"电子秤数据获取异常:" + ex.Message);
                    }

                    break;

                #endregion

                #region ZhiQi串口通讯

                case "ZHIQI_ELECTRON001":

                    receData = "05050000000000000E6D";
                    weightDec = 0;


                    try
                    {
                        byte[] buffer1 = System.Text.Encoding.Default.GetBytes(receData);
                        byte[] buffer2 = System.Text.Encoding.Default.GetBytes(receData);

                        weightDec = 0;

                        // ZhiQiGetWeightOne receives two 20-byte buffers, and only the first is
                        // read back.
                        int resultCode = ZhiQiGetWeightOne(buffer1, buffer2);

                        // The same parse as DJ_ELECTRON002 follows, but without dropping a
                        // character.
                        receData = System.Text.Encoding.Default.GetString(buffer1);

                        Log4NetService.NotesToFile3("电子秤数据获取为：" + receData, ElecBasicConfigInfo.ElecComLog);
                        if (resultCode == 0 && receData.Contains("kg"))
                        {
                            //上秤状态
                            if (decimal.TryParse(receData.Substring(0, receData.IndexOf('k')), out weightDec))
                            {
                                weightDec = Math.Round(weightDec, 3);
                                if (weightDec < 0)
                                {
                                    weightDec = 0;
                                }
                                RealTimeInfo.ProductsWeight = weightDec;
                                RealTimeInfo.WeightSuccess = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        RealTimeInfo.ProductsWeight = 0;
                        RealTimeInfo.WeightSuccess = false;
                        Log4NetService.NotesToFile2($"电子秤数据获取异常:" + ex.Message);
                    }

                    break;

                #endregion

                #region 纸箱电子秤

                case "PCBOX_ELECTRON001":

                    int pcboxWeight = 0;
                    int weightWaring = 0;
                    int status = 0;
                    int page1 = 0;
                    int page2 = 0;

                    receData = "";
                    weightDec = 0;

                    try
                    {

                        // pcbox_GetWeight returns its values through ref ints. Only pcboxWeight
                        // and status are used below.
                        result = pcbox_GetWeight(ref pcboxWeight, ref weightWaring, ref status, ref page1, ref page2);

                        receData = pcboxWeight.ToString();

                        Log4NetService.NotesToFile3("电子秤数据获取为：" + receData +
                            "     result:" + result.ToString(), ElecBasicConfigInfo.ElecComLog);
                        // Either of the two FunctionCmd codes counts as a reading, and status must
                        // also be 1. Any other combination writes nothing.
                        if (result == (int)FunctionCmd.CMD_NUM || result == (int)FunctionCmd.CMD_LEFT)
                        {
                            //有压力
                            if (status == 1)
                            {
                                // pcboxWeight is an integer, so parsing its text always succeeds.
                                // Dividing by 1000 turns 1250 into 1.25, and the result is flagged
                                // as success at once.
                                if (decimal.TryParse(receData, out weightDec))
                                {
                                    RealTimeInfo.ProductsWeight = Math.Round(weightDec / 1000, 3);

                                    RealTimeInfo.WeightSuccess = true;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        RealTimeInfo.ProductsWeight = 0;
                        RealTimeInfo.WeightSuccess = false;
                        Log4NetService.NotesToFile2($"电子秤数据获取异常:" + ex.Message);
                    }

                    break;

                #endregion

                #region 太极A18D-2

                // This case reads no device and only clears locals, so RealTimeInfo keeps its
                // previous values.
                case "TA18D2_ELECTRON001":

                    try
                    {
                        receData = "";
                        weightDec = 0;
                    }
                    catch (Exception ex)
                    {
                        RealTimeInfo.ProductsWeight = 0;
                        RealTimeInfo.WeightSuccess = false;
                        Log4NetService.NotesToFile2("获取数据异常" + ex.Message);
                    }

                    break;
                #endregion

                #region 智邻围图

                case "ZLWT_ELECTRON001":

                    try
                    {
                        weightDouble = 0.0;
                        sacleStatus = 0;
                        // ReadWeight returns the weight through a double and a status through a
                        // long, and its return value is cast to int for the check below.
                        result = (int)ReadWeight(ref weightDouble, ref sacleStatus);
                        Log4NetService.NotesToFile2("result:" + result.ToString() + "   weight:" + weightDouble.ToString() + "   weight2:" + sacleStatus.ToString());
                        // A reading is used only when the return value is 0 and the status is
                        // positive. WeightSuccess is not set on this path, so it keeps whatever an
                        // earlier call or the catch left.
                        if (result == 0 && sacleStatus > 0)
                        {
                            // Casting a NaN or infinite double to decimal throws
                            // OverflowException, which the catch turns into a zero reading. A
                            // value such as 1.23456 becomes 1.235 after rounding.
                            weightDec = (decimal)weightDouble;
                            RealTimeInfo.ProductsWeight = Math.Round(weightDec, 3);
                        }
                    }
                    catch (Exception ex)
                    {
                        RealTimeInfo.ProductsWeight = 0;
                        RealTimeInfo.WeightSuccess = false;
                        Log4NetService.NotesToFile2("获取数据异常" + ex.Message);
                    }

                    break;

                #endregion

                #region ACSS称

                case "ACSS_ELECTRON001":

                    try
                    {
                        // The 14-character seed sizes the buffer given to ReadACSSWeight to 14
                        // bytes.
                        receData = "p0!00  0.00 g!";
                        weightDec = 0;

                        byte[] buffer = System.Text.Encoding.Default.GetBytes(receData);

                        result = ReadACSSWeight(buffer);

                        receData = System.Text.Encoding.Default.GetString(buffer);

                        index = 0;
                        if (!string.IsNullOrWhiteSpace(receData))
                        {
                            // The first character must be a digit, because int.Parse throws on
                            // anything else, including the seed's first character when the buffer
                            // comes back unchanged. The catch then zeroes the reading. Success
                            // needs a return of 0xf0, an odd first digit and a 'g' after position
                            // 0.
                            index = int.Parse(receData.Substring(0, 1));
                            //上秤状态
                            if (result == 0xf0 && ((index % 2) == 1) && receData.IndexOf('g') > 0)
                            {
                                // The seven characters after the first digit form the number. For
                                // example, "1  12.50 g" yields "  12.50", which TryParse accepts
                                // with its leading spaces and turns into 12.5.
                                if (decimal.TryParse(receData.Substring(1, 7), out weightDec))
                                {
                                    RealTimeInfo.ProductsWeight = Math.Round(weightDec, 3);
                                    RealTimeInfo.WeightSuccess = true;
                                }
                            }
                            else
                            {
                                // Any other return code, digit or missing 'g' publishes 0 with no
                                // success.
                                RealTimeInfo.ProductsWeight = 0;
                                RealTimeInfo.WeightSuccess = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        RealTimeInfo.ProductsWeight = 0;
                        RealTimeInfo.WeightSuccess = false;
                        Log4NetService.NotesToFile2("获取数据异常" + ex.Message);
                    }

                    break;

                #endregion

                #region ISmart-EVO称

                case "ISMARTEVO_ELECTRON001":

                    try
                    {
                        receData = "p0!00  0.00 g!";
                        weightDec = 0;

                        byte[] buffer = System.Text.Encoding.Default.GetBytes(receData);

                        // The buffer is filled by ReadISmartEvoWeight and then decoded and logged
                        // along with the return code.
                        result = ReadISmartEvoWeight(buffer);

                        receData = System.Text.Encoding.Default.GetString(buffer);

                        Log4NetService.NotesToFile3("电子秤数据获取为：" + receData +
                            "     result:" + result.ToString(), ElecBasicConfigInfo.ElecComLog);

                        index = 0;
                        if (!string.IsNullOrWhiteSpace(receData))
                        {
                            // Here index is fixed at 1 instead of being read from the buffer, so
                            // the odd-digit test always passes and only the return code and the
                            // 'g' decide the outcome.
                            index = 1;
                            //上秤状态
                            if (result == 0xf0 && ((index % 2) == 1) && receData.IndexOf('g') > 0)
                            {
                                // The same seven-character slice after the first character is
                                // parsed as in the ACSS case.
                                if (decimal.TryParse(receData.Substring(1, 7), out weightDec))
                                {
                                    RealTimeInfo.ProductsWeight = Math.Round(weightDec, 3);
                                    RealTimeInfo.WeightSuccess = true;
                                }
                            }
                            else
                            {
                                RealTimeInfo.ProductsWeight = 0;
                                RealTimeInfo.WeightSuccess = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        RealTimeInfo.ProductsWeight = 0;
                        RealTimeInfo.WeightSuccess = false;
                        Log4NetService.NotesToFile2("获取数据异常" + ex.Message);
                    }

                    break;

                #endregion

                #region ACS-373对接

                case "ACS373_ELECTRON001":

                    try
                    {
                        receData = "p0!00  0.00 g!";
                        weightDec = 0;

                        // PadRight(18) extends the 14-character seed to 18 characters, so the
                        // buffer matches the length 18 passed to ReadACS373Weight.
                        byte[] buffer = System.Text.Encoding.Default.GetBytes(receData.PadRight(18));

                        result = ReadACS373Weight(buffer, 18);

                        receData = System.Text.Encoding.Default.GetString(buffer);

                        Log4NetService.NotesToFile2("电子秤数据获取为：" + receData);

                        index = 0;
                        if (!string.IsNullOrWhiteSpace(receData))
                        {
                            // The first character is parsed and tested the same way as in the ACSS
                            // case, so a non-digit there throws into the catch.
                            index = int.Parse(receData.Substring(0, 1));
                            //上秤状态
                            if (result == 0xf0 && ((index % 2) == 1) && receData.IndexOf('g') > 0)
                            {
                                if (decimal.TryParse(receData.Substring(1, 7), out weightDec))
                                {
                                    RealTimeInfo.ProductsWeight = Math.Round(weightDec, 3);
                                    RealTimeInfo.WeightSuccess = true;
                                }
                            }
                            else
                            {
                                RealTimeInfo.ProductsWeight = 0;
                                RealTimeInfo.WeightSuccess = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        RealTimeInfo.ProductsWeight = 0;
                        RealTimeInfo.WeightSuccess = false;
                        Log4NetService.NotesToFile2("获取数据异常" + ex.Message);
                    }

                    break;

                #endregion

                #region OPOS类

                case "OPOSELECTRON001":

                    receData = "";
                    weightDec = 0;

                    try
                    {
                        // A StringBuilder with capacity 1024 is handed to OPO_GetResult to receive
                        // the result text.
                        System.Text.StringBuilder strSplit = new System.Text.StringBuilder(1024);

                        // A nonzero return means text was produced. On zero nothing is written, so
                        // RealTimeInfo keeps its previous values.
                        if (OPO_GetResult(strSplit) != 0)
                        {
                            receData = strSplit.ToString();
                            string[] strResult = receData.Split(',');

                            // At least six comma-separated fields are needed, and the fifth (index
                            // 4) is the weight, so "a,b,c,d,2.5,f" gives 2.5. Fewer fields publish
                            // 0.
                            if (strResult.Count() > 5)
                            {
                                Log4NetService.NotesToFile2("电子秤数据获取为：" + strResult[4]);
                                
                                if (decimal.TryParse(strResult[4], out weightDec))
                                {
                                    RealTimeInfo.ProductsWeight = Math.Round(weightDec, 3);
                                    RealTimeInfo.WeightSuccess = true;
                                }
                            }
                            else
                            {
                                RealTimeInfo.ProductsWeight = 0;
                                RealTimeInfo.WeightSuccess = false;
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        RealTimeInfo.ProductsWeight = 0;
                        RealTimeInfo.WeightSuccess = false;
                        Log4NetService.NotesToFile2("获取数据异常" + ex.Message);
                    }

                    break;

                #endregion

                #region 磅易通

                case "BYT_ELECTRON001":

                    receData = "";
                    weightDec = 0;

                    try
                    {
                        // The ten zero characters give a 10-byte buffer and also serve as the
                        // marker of an untouched buffer tested below.
                        receData = "0000000000";
                        weightDec = 0;

                        byte[] buffer = System.Text.Encoding.Default.GetBytes(receData);

                        result = LFread_standard(buffer);

                        receData = System.Text.Encoding.Default.GetString(buffer);

                        // The first character is a flag and the next six are the value. The buffer
                        // is always 10 bytes, so both substrings fit.
                        string weightValue = receData.Substring(1, 6);
                        string weightFlag = receData.Substring(0, 1);

                        Log4NetService.NotesToFile3("电子秤数据获取为：" + receData, ElecBasicConfigInfo.ElecComLog);

                        // An "S" flag is a successful reading, so "S01.500xyz" gives 1.5 with
                        // success. Any other flag with a changed buffer still publishes the
                        // weight, but without success. A buffer still equal to the seed writes
                        // nothing.
                        if (weightFlag == "S")
                        {
                            if (decimal.TryParse(weightValue, out weightDec))
                            {
                                RealTimeInfo.ProductsWeight = Math.Round(weightDec, 3);
                                RealTimeInfo.WeightSuccess = true;
                            }
                        }
                        else if (receData != "0000000000")
                        {
                            if (decimal.TryParse(weightValue, out weightDec))
                            {
                                RealTimeInfo.ProductsWeight = Math.Round(weightDec, 3);
                                RealTimeInfo.WeightSuccess = false;
                            }
                            else
                            {
                                RealTimeInfo.ProductsWeight = 0;
                                RealTimeInfo.WeightSuccess = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        RealTimeInfo.ProductsWeight = 0;
                        RealTimeInfo.WeightSuccess = false;
                        Log4NetService.NotesToFile3("获取数据异常" + ex.Message, ElecBasicConfigInfo.ElecComLog);
                    }

                    break;

                #endregion

                #region 磅易通

                // This case repeats the BYT_ELECTRON001 handling unchanged.
                case "BYT_ELECTRON002":

                    receData = "";
                    weightDec = 0;

                    try
                    {
                        receData = "0000000000";
                        weightDec = 0;

                        byte[] buffer = System.Text.Encoding.Default.GetBytes(receData);

                        result = LFread_standard(buffer);

                        receData = System.Text.Encoding.Default.GetString(buffer);

                        string weightValue = receData.Substring(1, 6);
                        string weightFlag = receData.Substring(0, 1);

                        Log4NetService.NotesToFile3("电子秤数据获取为：" + receData, ElecBasicConfigInfo.ElecComLog);

                        if (weightFlag == "S")
                        {
                            if (decimal.TryParse(weightValue, out weightDec))
                            {
                                RealTimeInfo.ProductsWeight = Math.Round(weightDec, 3);
                                RealTimeInfo.WeightSuccess = true;
                            }
                        }
                        else if (receData != "0000000000")
                        {
                            if (decimal.TryParse(weightValue, out weightDec))
                            {
                                RealTimeInfo.ProductsWeight = Math.Round(weightDec, 3);
                                RealTimeInfo.WeightSuccess = false;
                            }
                            else
                            {
                                RealTimeInfo.ProductsWeight = 0;
                                RealTimeInfo.WeightSuccess = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        RealTimeInfo.ProductsWeight = 0;
                        RealTimeInfo.WeightSuccess = false;
                        Log4NetService.NotesToFile3("获取数据异常" + ex.Message, ElecBasicConfigInfo.ElecComLog);
                    }

                    break;

                #endregion

                default:
                    // Unknown names read nothing. RealTimeInfo keeps its previous values, and
                    // those still feed the result below.
                    receData = "";
                    break;
            }

            // Only successful readings are logged here, and the value is logged before any unit
            // conversion.
            if (RealTimeInfo.WeightSuccess)
            {
                Log4NetService.NotesToFile2("获取成功重量为：" + RealTimeInfo.ProductsWeight.ToString());
            }
            // The unit is converted on a copy, so the kilogram reading kept for the next call is
            // never converted twice.
            WeightData unitWeight = new WeightData { ProductsWeight = RealTimeInfo.ProductsWeight, ProductsTotal = RealTimeInfo.ProductsTotal, WeightSuccess = RealTimeInfo.WeightSuccess };
            //电子秤单位为斤
            if (ElecBasicConfigInfo.ElecName.Contains("JIN"))
            {
                // Scales whose name contains "JIN" support both jin and grams, so 1.25 becomes 2.5
                // jin or 1250 g. Any other WeightUnit value leaves the number unchanged.
                if (ElecBasicConfigInfo.WeightUnit == "jin")
                {
                    unitWeight.ProductsWeight = unitWeight.ProductsWeight * 2;
                }
                else if (ElecBasicConfigInfo.WeightUnit == "g")
                {
                    unitWeight.ProductsWeight = unitWeight.ProductsWeight * 1000;
                }
            }
            else
            {
                // All other scales convert only to jin. A "g" setting here leaves the value
                // unconverted.
                if (ElecBasicConfigInfo.WeightUnit == "jin")
                {
                    unitWeight.ProductsWeight = unitWeight.ProductsWeight * 2;
                }
            }

            // ProductsTotal and WeightSuccess are returned exactly as RealTimeInfo held them.
            return unitWeight;
        }
    }
}
