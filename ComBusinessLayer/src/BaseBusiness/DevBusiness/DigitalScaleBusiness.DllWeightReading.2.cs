/*
 * Polls the scale named in the configuration once per call and writes the result into a shared
 * weight record. A switch on that name picks a branch that calls the matching driver entry point.
 * The branch turns the driver's raw text or numbers into a decimal weight in kilograms, rounded to
 * three places, and sets a success flag. Several branches count a reading as good only when it
 * equals the previous one kept in TemporaryWeight, so the method must be polled repeatedly before
 * it reports success. After the switch, a successful weight is logged, the value is scaled to the
 * configured unit, and the record is returned.
 */
using System;
using System.Linq;
using System.Web;
using System.Runtime.InteropServices;
using System.IO.Ports;
using System.Management;
using System.Text;
using System.Net.Sockets;
using SeviceLayer.ServiceHelper;
using Models.DeviceModels;
using SeviceLayer;
using ComBusinessLayer.IBaseBusiness.IDevBusiness;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    public partial class DigitalScaleBusiness: IDigitalScaleBusiness
    {
        private decimal lastKgWeight;
        private decimal lastUnitWeight;

        #region 获取电子秤重量

        /// <summary>
        /// 串口连接电子秤
        /// </summary>
        public WeightData ElecGetWeightDll()
        {
            // These work variables are shared by all branches, and each branch resets the ones it
            // uses before calling its driver. The only state that lasts between calls is
            // ScaleWeightData and TemporaryWeight.
            string buffer = "";
            var exactData = "";
            string TempData = "";
            decimal lsWeight = 0;
            double echoWeight = 0;
            int iRetVal = -1; // 返回值
            // SN holds the first character of the driver output parsed as a number, and the odd
            // test in the ACS-style branches depends on it.
            int SN = 0;
            var ProductsWeight = 0M;
            long weighGang = 0;

            // The configured scale name is logged on every poll, before dispatch, so the log shows
            // which branch handled each reading.
            SeviceLayer.Log4NetService.NotesToFile3("电子称=" + ElecConfig.ElecName, ElecConfig.ElecComLog);
            if (ScaleWeightData.ProductsWeight == lastUnitWeight)
            {
                ScaleWeightData.ProductsWeight = lastKgWeight;
            }
            // The name must match a case exactly, including letter case. An unknown name falls to
            // default, which leaves the weight and flag as the switch found them.
            switch (ElecConfig.ElecName)
            {
                case "cosmos":
                    try
                    {
                        // GetAllValue supplies the raw reading, and the code takes the second
                        // semicolon-separated field, so "x;1.250kg" gives "1.250kg". With fewer
                        // than two fields exactData stays empty, and the record is not changed.
                        buffer = GetAllValue();
                        exactData = "";
                        TempData = "";
                        ProductsWeight = 0;
                        // A blank buffer skips parsing entirely, so the weight and flag from the
                        // previous call remain in the record.
                        if (!string.IsNullOrWhiteSpace(buffer))
                        {
                            string[] arrBuf = buffer.Split(';');
                            if (arrBuf.Length >= 2)
                            {
                                exactData = arrBuf[1];
                            }
                            SeviceLayer.Log4NetService.NotesToFile2("exactData1=" + exactData);
                            // "kg" is removed first and any remaining "g" second, so both
                            // "1.250kg" and "1250g" reduce to the bare number. Stripping "g" first
                            // would turn "1.250kg" into "1.250k", which would not parse.
                            if (exactData.IndexOf("kg") >= 0)
                            {
                                exactData = exactData.Replace("kg", "");
                            }
                            if (exactData.IndexOf("g") >= 0)
                            {
                                exactData = exactData.Replace("g", "");
                            }
                            // Because TempData was cleared just above, this test passes for any
                            // non-blank value.
                            if (!string.IsNullOrWhiteSpace(exactData) && exactData != TempData)
                            {
                                TempData = exactData;
                                // If the text does not parse, TryParse sets ProductsWeight to 0.
                                // That value then fails the positive check below and is recorded
                                // as an unstable zero.
                                decimal.TryParse(TempData, out ProductsWeight);
                                ProductsWeight = Math.Round(ProductsWeight, 3);
                                // Stability rule: success requires that this reading equals the
                                // one stored by the previous call and is above zero. Example: the
                                // first poll reads 1.250, stores it in TemporaryWeight and reports
                                // false. A second poll that also reads 1.250 reports true. If the
                                // second poll reads 1.255 instead, that value becomes the new
                                // reference and success stays false.
                                if (ProductsWeight == TemporaryWeight && ProductsWeight > decimal.Zero)
                                {
                                    ScaleWeightData.ProductsWeight = ProductsWeight;
                                    ScaleWeightData.WeightSuccess = true;
                                }
                                else
                                {
                                    // The unsettled weight is still written to the record with the
                                    // flag false, and it becomes the reference for the next
                                    // comparison.
                                    ScaleWeightData.ProductsWeight = ProductsWeight;
                                    ScaleWeightData.WeightSuccess = false;
                                    TemporaryWeight = ProductsWeight;
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any exception from the driver call or from parsing resets the record to
                        // zero with no success, so a failed poll is not reported as a stable
                        // weight. The message goes to the log.
                        ScaleWeightData.ProductsWeight = decimal.Zero;
                        ScaleWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("cosmos=" + ex.Message);
                    }
                    break;
                // Uses the same parsing and stability check as cosmos, and the "KG" in this name
                // also enables gram output at the end.
                case "cosmosKG":
                    try
                    {
                        buffer = GetAllValue();
                        exactData = "";
                        TempData = "";
                        ProductsWeight = 0;
                        if (!string.IsNullOrWhiteSpace(buffer))
                        {
                            string[] arrBuf = buffer.Split(';');
                            if (arrBuf.Length >= 2)
                            {
                                exactData = arrBuf[1];
                            }
                            SeviceLayer.Log4NetService.NotesToFile2("exactData1=" + exactData);
                            if (exactData.IndexOf("kg") >= 0)
                            {
                                exactData = exactData.Replace("kg", "");
                            }
                            if (exactData.IndexOf("g") >= 0)
                            {
                                exactData = exactData.Replace("g", "");
                            }
                            if (!string.IsNullOrWhiteSpace(exactData) && exactData != TempData)
                            {
                                TempData = exactData;
                                decimal.TryParse(TempData, out ProductsWeight);
                                // The parsed number is divided by 1000 before rounding, so "1250g"
                                // becomes 1250 and then 1.250 kg.
                                ProductsWeight = Math.Round(ProductsWeight / 1000, 3);
                                if (ProductsWeight == TemporaryWeight && ProductsWeight > decimal.Zero)
                                {
                                    ScaleWeightData.ProductsWeight = ProductsWeight;
                                    ScaleWeightData.WeightSuccess = true;
                                }
                                else
                                {
                                    ScaleWeightData.ProductsWeight = ProductsWeight;
                                    ScaleWeightData.WeightSuccess = false;
                                    TemporaryWeight = ProductsWeight;
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        ScaleWeightData.ProductsWeight = decimal.Zero;
                        ScaleWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("cosmos=" + ex.Message);
                    }
                    break;
                case "DingJianOS2":
                    try
                    {
                        // The driver returns a pointer to an ANSI string, which is copied into a
                        // managed string. The whole text is parsed as the weight with no unit
                        // stripping, then goes through the same two-read stability check as
                        // cosmos.
                        buffer = Marshal.PtrToStringAnsi(DingJianOS2New.GetWeight());
                        exactData = "";
                        TempData = "";
                        ProductsWeight = 0;
                        if (!string.IsNullOrWhiteSpace(buffer))
                        {
                            exactData = buffer;
                            if (!string.IsNullOrWhiteSpace(exactData) && exactData != TempData)
                            {
                                TempData = exactData;
                                decimal.TryParse(TempData, out ProductsWeight);
                                ProductsWeight = Math.Round(ProductsWeight, 3);
                                if (ProductsWeight == TemporaryWeight && ProductsWeight > decimal.Zero)
                                {
                                    ScaleWeightData.ProductsWeight = ProductsWeight;
                                    ScaleWeightData.WeightSuccess = true;
                                }
                                else
                                {
                                    ScaleWeightData.ProductsWeight = ProductsWeight;
                                    ScaleWeightData.WeightSuccess = false;
                                    TemporaryWeight = ProductsWeight;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ScaleWeightData.ProductsWeight = decimal.Zero;
                        ScaleWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("cosmos=" + ex.Message);
                    }
                    break;
                case "DingJianOS2KG":
                    try
                    {
                        // Reads through GetAllValue rather than the DingJianOS2New driver and
                        // parses like cosmosKG, so a field of "2500g" yields 2.500 kg.
                        buffer = GetAllValue();
                        exactData = "";
                        TempData = "";
                        ProductsWeight = 0;
                        if (!string.IsNullOrWhiteSpace(buffer))
                        {
                            string[] arrBuf = buffer.Split(';');
                            if (arrBuf.Length >= 2)
                            {
                                exactData = arrBuf[1];
                            }
                            SeviceLayer.Log4NetService.NotesToFile2("exactData1=" + exactData);
                            if (exactData.IndexOf("kg") >= 0)
                            {
                                exactData = exactData.Replace("kg", "");
                            }
                            if (exactData.IndexOf("g") >= 0)
                            {
                                exactData = exactData.Replace("g", "");
                            }
                            if (!string.IsNullOrWhiteSpace(exactData) && exactData != TempData)
                            {
                                TempData = exactData;
                                decimal.TryParse(TempData, out ProductsWeight);
                                ProductsWeight = Math.Round(ProductsWeight / 1000, 3);
                                if (ProductsWeight == TemporaryWeight && ProductsWeight > decimal.Zero)
                                {
                                    ScaleWeightData.ProductsWeight = ProductsWeight;
                                    ScaleWeightData.WeightSuccess = true;
                                }
                                else
                                {
                                    ScaleWeightData.ProductsWeight = ProductsWeight;
                                    ScaleWeightData.WeightSuccess = false;
                                    TemporaryWeight = ProductsWeight;
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        ScaleWeightData.ProductsWeight = decimal.Zero;
                        ScaleWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile("DingJianOS2KG" + ex.Message);
                    }
                    break;
                case "DingJianRM5800":
                    // 读取电子秤数据
                    buffer = "";
                    lsWeight = 0;
                    try
                    {
                        lsWeight = 0;
                        // The reading counts as successful as soon as the text parses, with no
                        // comparison against the previous reading. Text that does not parse leaves
                        // the previous call's record in place.
                        buffer = Marshal.PtrToStringAnsi(DelphiCallDll.RM5800GetWeight());
                        SeviceLayer.Log4NetService.NotesToFile3("电子称5800buffer=" + buffer, ElecConfig.ElecComLog);
                        if (decimal.TryParse(buffer, out lsWeight))
                        {
                            ScaleWeightData.ProductsWeight = Math.Round(lsWeight, 3);
                            ScaleWeightData.WeightSuccess = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        ScaleWeightData.ProductsWeight = decimal.Zero;
                        ScaleWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("cosmos=" + ex.Message);
                    }
                    break;
                case "DingJianEB":
                    // 读取电子秤数据
                    buffer = "";
                    lsWeight = 0;
                    try
                    {
                        // The driver fills bufferArray in place, and the bytes are decoded back
                        // with the system default ANSI code page. Success requires a return value
                        // of 0 and a "kg" marker in the text.
                        byte[] bufferArray = new byte[1024];
                        lsWeight = 0;
                        int resultLength = EB_GetWeight(true, bufferArray);
                        buffer = System.Text.Encoding.Default.GetString(bufferArray);
                        SeviceLayer.Log4NetService.NotesToFile3("电子称5800buffer=" + buffer, ElecConfig.ElecComLog);
                        // The number is taken from the start of the text up to one character
                        // before "kg", which drops a separator. For "1.250 kg", "kg" sits at index
                        // 6, so Substring(0, 5) gives "1.250". If "kg" were at index 0, the length
                        // would be -1 and Substring would throw into the catch.
                        if (resultLength == 0 && buffer.Contains("kg") && decimal.TryParse(buffer.Substring(0, buffer.IndexOf("kg") - 1), out lsWeight))
                        {
                            var showWeight = Math.Round(lsWeight, 3);
                            // A negative reading is clamped to zero before it is stored, and it
                            // still counts as successful.
                            if (showWeight < 0)
                            {
                                showWeight = 0;
                            }
                            ScaleWeightData.ProductsWeight = showWeight;
                            ScaleWeightData.WeightSuccess = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        ScaleWeightData.ProductsWeight = decimal.Zero;
                        ScaleWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("cosmos=" + ex.Message);
                    }
                    break;
                case "ZQALCSS":
                    // 读取电子秤数据
                    buffer = "";
                    lsWeight = 0;
                    try
                    {
                        byte[] bufferArray = new byte[1024];
                        lsWeight = 0;
                        // Follows the same flow as DingJianEB but through ZQGetWeight, except that
                        // the number runs right up to "kg". "1.250kg" parses directly, and "1.250
                        // kg" also parses because decimal.TryParse accepts trailing white space by
                        // default.
                        int resultLength = ZQGetWeight(true, bufferArray);
                        buffer = System.Text.Encoding.Default.GetString(bufferArray);
                        SeviceLayer.Log4NetService.NotesToFile3("电子称5800buffer=" + buffer, ElecConfig.ElecComLog);
                        if (resultLength == 0 && buffer.Contains("kg") && decimal.TryParse(buffer.Substring(0, buffer.IndexOf("kg")), out lsWeight))
                        {
                            var showWeight = Math.Round(lsWeight, 3);
                            if (showWeight < 0)
                            {
                                showWeight = 0;
                            }
                            ScaleWeightData.ProductsWeight = showWeight;
                            ScaleWeightData.WeightSuccess = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        ScaleWeightData.ProductsWeight = decimal.Zero;
                        ScaleWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("cosmos=" + ex.Message);
                    }
                    break;
                case "ZhiQiOne":
                    // 读取电子秤数据
                    buffer = "";
                    lsWeight = 0;
                    try
                    {
                        byte[] bufferArray = new byte[1024];
                        byte[] bufferArray1 = new byte[1024];
                        lsWeight = 0;
                        // ZhiQiGetWeightOne receives two buffers, but only the first is decoded
                        // and parsed. The parsing, clamping and success rules match ZQALCSS.
                        int resultLength = ZhiQiGetWeightOne(bufferArray, bufferArray1);
                        buffer = System.Text.Encoding.Default.GetString(bufferArray);
                        SeviceLayer.Log4NetService.NotesToFile3("电子称5800buffer=" + buffer, ElecConfig.ElecComLog);
                        if (resultLength == 0 && buffer.Contains("kg") && decimal.TryParse(buffer.Substring(0, buffer.IndexOf("kg")), out lsWeight))
                        {
                            var showWeight = Math.Round(lsWeight, 3);
                            if (showWeight < 0)
                            {
                                showWeight = 0;
                            }
                            ScaleWeightData.ProductsWeight = showWeight;
                            ScaleWeightData.WeightSuccess = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        ScaleWeightData.ProductsWeight = decimal.Zero;
                        ScaleWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("cosmos=" + ex.Message);
                    }
                    break;
                case "ZhiQiOneKG":
                    // 读取电子秤数据
                    try
                    {
                        buffer = "";
                        lsWeight = 0;
                    }
                    catch (Exception ex)
                    {
                        ScaleWeightData.ProductsWeight = decimal.Zero;
                        ScaleWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("cosmos=" + ex.Message);
                    }
                    break;
                case "pcbox":
                    int lodNum = 0;
                    int lnDecDigits = 0;
                    int lnScaleResult = 0;
                    int lnUnit = 0;
                    int lgCapacity = 0;

                    // 读取电子秤数据
                    buffer = "";
                    lsWeight = 0;
                    try
                    {
                        // The driver reports through ref parameters, and the weight comes back in
                        // lodNum as an integer. The return value decides whether the reading is
                        // examined at all.
                        iRetVal = pcbox_GetWeight(ref lodNum, ref lnDecDigits, ref lnScaleResult, ref lnUnit, ref lgCapacity);

                        buffer = lodNum.ToString();
                        SeviceLayer.Log4NetService.NotesToFile3("电子称5800buffer=" + buffer + ",结果=" + iRetVal, ElecConfig.ElecComLog);
                        // Only return codes 3 and 1 are examined, and the weight is accepted only
                        // when lnScaleResult is also 1. Any other result leaves the record
                        // unchanged.
                        if (iRetVal == 3 || iRetVal == 1)
                        {
                            if (lnScaleResult == 1 && decimal.TryParse(buffer, out lsWeight)) // 数据正确，解析成功
                            {
                                // lodNum is read as thousandths of a kilogram, so 1250 becomes
                                // 1.250. Because "pcbox" has no "KG" in its name, the gram
                                // conversion at the end does not apply to it.
                                ScaleWeightData.ProductsWeight = Math.Round(lsWeight / 1000, 3);
                                ScaleWeightData.WeightSuccess = true;
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        ScaleWeightData.ProductsWeight = decimal.Zero;
                        ScaleWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("cosmos=" + ex.Message);
                    }
                    break;
                case "ISmartEvo":
                    // 读取电子秤数据
                    try
                    {
                        // The buffer is preset with a fixed 22-character string whose bytes become
                        // the array handed to the driver, so the string fixes the array's size.
                        // The driver overwrites that array in place.
                        buffer = "0164010000000000000008";
                        lsWeight = 0;
                        byte[] bufferArray = System.Text.Encoding.Default.GetBytes(buffer);
                        iRetVal = ReadISmartEvoWeight(bufferArray);
                        buffer = System.Text.Encoding.Default.GetString(bufferArray);
                        SeviceLayer.Log4NetService.NotesToFile3("酒石达称→" + buffer + ",结果=" + iRetVal.ToString(), ElecConfig.ElecComLog);
                        SN = 0;
                        if (!string.IsNullOrWhiteSpace(buffer))
                        {
                            // SN is fixed at 1 here, so the odd test always passes. Acceptance
                            // then depends on return code 240 and on "kg" appearing after the
                            // first character.
                            SN = 1;
                            if (iRetVal == 240 && SN % 2 == 1 && buffer.IndexOf("kg") > 0)
                            {
                                // Seven characters from index 1 are parsed as the weight, so for a
                                // buffer such as "1001.250kg" the slice is "001.250", giving
                                // 1.250. A failed parse leaves the record unchanged, while any
                                // other return code or a missing "kg" zeroes it.
                                if (decimal.TryParse(buffer.Substring(1, 7), out lsWeight))
                                {
                                    ScaleWeightData.ProductsWeight = Math.Round(lsWeight, 3);
                                    ScaleWeightData.WeightSuccess = true;
                                }
                            }
                            else
                            {
                                ScaleWeightData.ProductsWeight = decimal.Zero;
                                ScaleWeightData.WeightSuccess = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ScaleWeightData.ProductsWeight = decimal.Zero;
                        ScaleWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("cosmos=" + ex.Message);
                    }
                    break;
                case "JSD":
                    try
                    {
                        echoWeight = 0;
                        weighGang = 0;
                        // ReadWeight returns the weight as a double through echoWeight and a
                        // second value through weighGang, which must be positive. The double is
                        // converted to decimal before rounding.
                        iRetVal = ReadWeight(ref echoWeight, ref weighGang);
                        SeviceLayer.Log4NetService.NotesToFile2("酒石达称→" + iRetVal.ToString() + ",结果=" + echoWeight.ToString() + ",weighGang=" + weighGang.ToString());
                        if (iRetVal == 0 && weighGang > 0)
                        {
                            lsWeight = Convert.ToDecimal(echoWeight);
                            // This branch sets only the weight, so WeightSuccess keeps whatever
                            // value the record already had.
                            ScaleWeightData.ProductsWeight = Math.Round(lsWeight, 3);
                        }
                    }
                    catch (Exception ex)
                    {
                        ScaleWeightData.ProductsWeight = decimal.Zero;
                        ScaleWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("cosmos=" + ex.Message);
                    }
                    break;
                case "Boshi":
                    try
                    {
                        buffer = "0164010000000000000008";
                        lsWeight = 0;
                        byte[] bufferArray = System.Text.Encoding.Default.GetBytes(buffer);
                        // ReadACSSWeight fills the preset buffer in place, and the result is
                        // decoded with the default ANSI code page before parsing.
                        iRetVal = ReadACSSWeight(bufferArray);
                        buffer = System.Text.Encoding.Default.GetString(bufferArray);
                        SN = 0;
                        if (!string.IsNullOrWhiteSpace(buffer))
                        {
                            // The first character of the output is parsed as a number and must be
                            // odd. For "3001.250kg", SN is 3 and the weight text "001.250" gives
                            // 1.250. A non-digit first character makes int.Parse throw, and the
                            // catch turns that into a zeroed, failed reading.
                            SN = int.Parse(buffer.Substring(0, 1));
                            if (iRetVal == 240 && SN % 2 == 1 && buffer.IndexOf("kg") > 0)
                            {
                                if (decimal.TryParse(buffer.Substring(1, 7), out lsWeight))
                                {
                                    ScaleWeightData.ProductsWeight = Math.Round(lsWeight, 3);
                                    ScaleWeightData.WeightSuccess = true;
                                }
                            }
                            else
                            {
                                ScaleWeightData.ProductsWeight = decimal.Zero;
                                ScaleWeightData.WeightSuccess = false;
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        ScaleWeightData.ProductsWeight = decimal.Zero;
                        ScaleWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("cosmos=" + ex.Message);
                    }
                    break;
                case "Boshi3":
                    try
                    {
                        buffer = "0164010000000000000008";
                        lsWeight = 0;
                        byte[] bufferArray = System.Text.Encoding.Default.GetBytes(buffer);
                        // Works like Boshi but through ReadACS373Weight, with 18 passed as the
                        // second argument. The SN parity, return code 240 and seven-character
                        // slice rules are identical.
                        iRetVal = ReadACS373Weight(bufferArray, 18);
                        buffer = System.Text.Encoding.Default.GetString(bufferArray);
                        SeviceLayer.Log4NetService.NotesToFile2("酒石达称→" + buffer);
                        SN = 0;
                        if (!string.IsNullOrWhiteSpace(buffer))
                        {
                            SN = int.Parse(buffer.Substring(0, 1));
                            if (iRetVal == 240 && SN % 2 == 1 && buffer.IndexOf("kg") > 0)
                            {
                                if (decimal.TryParse(buffer.Substring(1, 7), out lsWeight))
                                {
                                    ScaleWeightData.ProductsWeight = Math.Round(lsWeight, 3);
                                    ScaleWeightData.WeightSuccess = true;
                                }
                            }
                            else
                            {
                                ScaleWeightData.ProductsWeight = decimal.Zero;
                                ScaleWeightData.WeightSuccess = false;
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        ScaleWeightData.ProductsWeight = decimal.Zero;
                        ScaleWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("cosmos=" + ex.Message);
                    }
                    break;
                case "SDKITEC":
                    buffer = "";
                    lsWeight = 0;
                    try
                    {
                        // OPO_GetResult writes into a StringBuilder with capacity 1024, and only a
                        // nonzero return is processed. A zero return leaves the record unchanged.
                        StringBuilder wc = new StringBuilder(1024);
                        if (OPO_GetResult(wc) != 0)
                        {
                            buffer = wc.ToString();
                            // The result is comma-separated, and the field at index 4 holds the
                            // weight. More than five fields are required, so "a,b,c,d,1.250,f"
                            // yields 1.250, while a shorter line zeroes the record.
                            var tempData = buffer.Split(',');
                            if (tempData.Count() > 5)
                            {
                                SeviceLayer.Log4NetService.NotesToFile2("电子称5800buffer=" + tempData[4]);
                                if (decimal.TryParse(tempData[4], out lsWeight))
                                {
                                    ScaleWeightData.ProductsWeight = Math.Round(lsWeight, 3);
                                    ScaleWeightData.WeightSuccess = true;
                                }
                            }
                            else
                            {
                                ScaleWeightData.ProductsWeight = decimal.Zero;
                                ScaleWeightData.WeightSuccess = false;
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        ScaleWeightData.ProductsWeight = decimal.Zero;
                        ScaleWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile2("cosmos=" + ex.Message);
                    }
                    break;
                case "QAHZRQAHZRSN":
                    buffer = "";
                    lsWeight = 0;
                    try
                    {
                        buffer = "0164010000000000000008";
                        lsWeight = 0;
                        byte[] bufferArray = System.Text.Encoding.Default.GetBytes(buffer);
                        // LFread_standard fills the preset buffer in place, and the decoded text
                        // is then split by position.
                        iRetVal = LFread_standard(bufferArray);
                        buffer = System.Text.Encoding.Default.GetString(bufferArray);
                        // The first character decides the success flag, and the next six
                        // characters hold the weight. For a buffer starting "11.2500", the flag
                        // character is "1" and the weight text is "1.2500".
                        var showWeight = buffer.Substring(1, 6);
                        var poiName = buffer.Substring(0, 1);
                        SeviceLayer.Log4NetService.NotesToFile3("电子称5800buffer=" + buffer, ElecConfig.ElecComLog);
                        // A leading "1" publishes the weight as successful. Any other leading
                        // character publishes it with the flag false, unless the buffer still
                        // equals the preset string, in which case the previous call's record is
                        // kept.
                        if (poiName == "1")
                        {
                            if (decimal.TryParse(showWeight, out lsWeight))
                            {
                                ScaleWeightData.ProductsWeight = Math.Round(lsWeight, 3);
                                ScaleWeightData.WeightSuccess = true;
                            }
                        }
                        else if (buffer != "0164010000000000000008")
                        {
                            if (decimal.TryParse(showWeight, out lsWeight))
                            {
                                ScaleWeightData.ProductsWeight = Math.Round(lsWeight, 3);
                                ScaleWeightData.WeightSuccess = false;
                            }
                            else
                            {
                                ScaleWeightData.ProductsWeight = decimal.Zero;
                                ScaleWeightData.WeightSuccess = false;
                            }
                        }


                    }
                    catch (Exception ex)
                    {
                        ScaleWeightData.ProductsWeight = decimal.Zero;
                        ScaleWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile3("cosmos=" + ex.Message, ElecConfig.ElecComLog);
                    }
                    break;
                case "QAHZR":
                    buffer = "";
                    lsWeight = 0;
                    try
                    {
                        // Repeats the QAHZRQAHZRSN branch step for step: it uses the same preset
                        // buffer, the same driver call, the same slicing and the same rule for the
                        // leading "1".
                        buffer = "0164010000000000000008";
                        lsWeight = 0;
                        byte[] bufferArray = System.Text.Encoding.Default.GetBytes(buffer);
                        iRetVal = LFread_standard(bufferArray);
                        buffer = System.Text.Encoding.Default.GetString(bufferArray);
                        var showWeight = buffer.Substring(1, 6);
                        var poiName = buffer.Substring(0, 1);
                        SeviceLayer.Log4NetService.NotesToFile3("电子称5800buffer=" + buffer, ElecConfig.ElecComLog);
                        if (poiName == "1")
                        {
                            if (decimal.TryParse(showWeight, out lsWeight))
                            {
                                ScaleWeightData.ProductsWeight = Math.Round(lsWeight, 3);
                                ScaleWeightData.WeightSuccess = true;
                            }
                        }
                        else if (buffer != "0164010000000000000008")
                        {
                            if (decimal.TryParse(showWeight, out lsWeight))
                            {
                                ScaleWeightData.ProductsWeight = Math.Round(lsWeight, 3);
                                ScaleWeightData.WeightSuccess = false;
                            }
                            else
                            {
                                ScaleWeightData.ProductsWeight = decimal.Zero;
                                ScaleWeightData.WeightSuccess = false;
                            }
                        }


                    }
                    catch (Exception ex)
                    {
                        ScaleWeightData.ProductsWeight = decimal.Zero;
                        ScaleWeightData.WeightSuccess = false;
                        SeviceLayer.Log4NetService.NotesToFile3("cosmos=" + ex.Message, ElecConfig.ElecComLog);
                    }
                    break;
                default:
                    // An unknown scale name only clears the local buffer, and the switch leaves
                    // ScaleWeightData as it was.
                    buffer = "";
                    break;
            }
            // Only successful readings are logged, and they are logged in kilograms, before the
            // unit conversion below.
            if (ScaleWeightData.WeightSuccess)
            {
                SeviceLayer.Log4NetService.NotesToFile2("重量=" + ScaleWeightData.ProductsWeight.ToString());
            }
            lastKgWeight = ScaleWeightData.ProductsWeight;
            // Converts from kilograms. 斤 doubles the value for every scale, so 1.250 kg becomes
            // 2.500. 克 multiplies by 1000 only for names containing "KG", so 1.250 becomes 1250
            // for cosmosKG but stays 1.250 for cosmos. Any other unit keeps the kilogram value.
            if (ElecConfig.ElecName.Contains("KG"))
            {
                if (ElecConfig.WeightUnit == "斤")
                {
                    ScaleWeightData.ProductsWeight = ScaleWeightData.ProductsWeight * 2;
                }
                else if (ElecConfig.WeightUnit == "克")
                {
                    ScaleWeightData.ProductsWeight = ScaleWeightData.ProductsWeight * 1000;
                }
            }
            else
            {
                if (ElecConfig.WeightUnit == "斤")
                {
                    ScaleWeightData.ProductsWeight = ScaleWeightData.ProductsWeight * 2;
                }
            }

            lastUnitWeight = ScaleWeightData.ProductsWeight;
            // The shared record is returned after being updated in place. Callers see the
            // converted value, while TemporaryWeight keeps the unconverted kilogram figure that
            // the next stability check compares against.
            return ScaleWeightData;
        }

        #endregion
    }
}
